/*
 * Exception that carries an ErrCode value for catch blocks to read back.
 */
using System;

namespace MileNia
{
    public class ErrCodeException : Exception
    {
        public ErrCode errCode;

        /// <summary>
        /// The base message is left at its default; only errCode is set.
        /// </summary>
        public ErrCodeException( ErrCode code )
        {
            errCode = code;
        }
    }
}
