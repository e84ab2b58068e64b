using System;
using System.IO;

namespace Extensions
{
    /// <summary>
    /// 可以写入文件流并从文件流读取的对象
    /// </summary>
    public interface IStreamRW
    {
        /// <summary>
        /// 将本身写到文件流机能
        /// </summary>
        /// <param name="stream">输出文件流</param>
        void WriteStream(Stream stream);

        /// <summary>
        /// 从文件流读取本身机能
        /// </summary>
        /// <param name="stream">输入文件流</param>
        /// <param name="version">文件流对应数据版本</param>
        void ReadStream(Stream stream, Version version);
    }
}
