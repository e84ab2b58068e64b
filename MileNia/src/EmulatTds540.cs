/*
 * Emulates the text replies of a TDS-540 meter by building each response string from the shared
 * MeterParam settings in m_param: channel range FCH..LCH, the MainChs and MonitChs tables, and the
 * SEA..SED switch arrays. It also uses the base class's CommentEnd terminator and MeasString
 * value. Except for CK21, every CK, MQ, ST and IT reply calls SwitchCheck first, so an SEC[7] of
 * zero fails them with RunError. An SEC[7] of one gives one CRLF-terminated line per item with a
 * channel header, and any other value gives comma-separated values with no headers. SEC[8] can
 * prepend a timestamp and SEC[0] a one-letter header prefix, and IsSupportSE, IsSupportCF and
 * IsSupportSD report which settings and simulations this model accepts.
 */
using System;
using ZalviVo;
using ZalviVo.StaticMeter;

namespace MileNia
{
    /// <summary>
    /// TDS-530および、TDS-540をエミュレートするクラス
    /// </summary>
    public class EmulatTds540 : EmulatBase
    {
        /// <summary>
        /// Passes the parameter set straight to the base class; every reply below reads its
        /// settings through m_param at call time, so changes to that set show up in the next
        /// response.
        /// </summary>
        public EmulatTds540(MeterParam param) : base(param) { }

        public override string ToString()
        {
            return "TDS-540";
        }

        /// <summary>
        /// スイッチ有効化チェック
        /// </summary>
        private void SwitchCheck()
        {
            // SEC[7] is the C-8 I/F FORMAT item, and ResponseLS16 shows its zero value as "ERR",
            // so the output commands refuse to run until a format is chosen.
            if(m_param.SEC[7] == 0)
            {
                throw new ErrCodeException(ErrCode.RunError);
            }
        }

        #region I/F Supports

        /// <summary>
        /// 指定されたSE設定が利用可能か調べる
        /// </summary>
        /// <param name="group">SE項目(A～D)</param>
        /// <param name="num">番号</param>
        /// <returns>設定可能な場合 true</returns>
        public override bool IsSupportSE(char group, int num)
        {
            // Each table is indexed by item number minus one, and its true entries are exactly the
            // items ResponseLS16 prints with a value (A-2, A-3, A-5; B-1 to B-4, B-7, B-8; C-1,
            // C-7 to C-10; D-1, D-4), so the two must be changed together.
            bool[] se_A = { false, true, true, false, true };
            bool[] se_B = { true, true, true, true, false, false, true, true };
            bool[] se_C = { true, false, false, false, false, false, true, true, true, true };
            bool[] se_D = { true, false, false, true };

            bool[] src = null;
            switch (group)
            {
                case 'A':
                    src = se_A;
                    break;
                case 'B':
                    src = se_B;
                    break;
                case 'C':
                    src = se_C;
                    break;
                case 'D':
                    src = se_D;
                    break;
            }
            // A group letter outside A to D leaves src null and is reported as unsupported.
            if (src == null) { return false; }
            // num is 1-based, so only values above the table length are rejected here; for example
            // ('C', 11) is false because se_C has 10 entries, while ('B', 5) reads se_B[4] and is
            // false because that entry is false.
            if (src.Length < num) { return false; }
            return src[num - 1];
        }
        /// <summary>
        /// CF シミュレーションに対応しているかどうか調べる
        /// </summary>
        /// <returns></returns>
        public override bool IsSupportCF()
        {
            return false;
        }
        /// <summary>
        /// SD シミュレーションに対応しているか調べる
        /// </summary>
        /// <returns></returns>
        public override bool IsSupportSD()
        {
            return true;
        }
        #endregion

        #region response
        /// <summary>
        /// VSコマンドの応答
        /// </summary>
        /// <returns></returns>
        public override string ResponseVS()
        {
            // A fixed block that does not depend on m_param, so every call returns the same
            // identification text.
            string buff = $"TDS-540 Version.\r\n" +
                    $"\r\n" +
                    $"  Serial No. C0W0000000\r\n" +
                    $"  MAIN Ver1.2A 2016.10.27\r\n" +
                    $"  BOOT Ver1.0B 2016.09.23\r\n" +
                    $"\r\n" +
                    $"END       \r\n";
            return buff;
        }
        /// <summary>
        /// LS0コマンドの応答
        /// </summary>
        /// <returns></returns>
        public override string ResponseLS0()
        {
            // Both range limits are zero-padded to three digits, for example FCH 1 gives "FCH
            // 001".
            string buff = string.Format("FCH {0:D3}\r\n", m_param.FCH);
            buff += string.Format("LCH {0:D3}\r\n", m_param.LCH);
            for (int i = 0; i < m_param.MonitChs.Length; ++i)
            {
                // Adds one line per monitor slot, numbered from MH0, where a sub channel gets ":1"
                // and any other gets two spaces so the column width stays the same; only Use == 1
                // prints "ON ", and any other value prints "OFF". For example, Ch 5 with Sub set
                // and Use 1 gives "MH0 005:1 ON ".
                buff += $"MH{i} {m_param.MonitChs[i].Ch:D3}{(m_param.MonitChs[i].Sub ? ":1" : "  ")} {(m_param.MonitChs[i].Use == 1 ? "ON " : "OFF")}\r\n";
            }

            buff += CommentEnd;

            return buff;
        }
        /// <summary>
        /// LS00,16コマンド応答
        /// </summary>
        /// <returns></returns>
        public override string ResponseLS16()
        {
            // Each row is the SE item label followed by its current value padded to a fixed width,
            // read from index item-number-minus-one of the matching array; rows for items this
            // model does not support are blank. Multi-way items map 0 to the first word, 1 to the
            // second and any larger value to the last, so C-8 shows ERR, TDS or CSV and D-1 shows
            // NONE, A or B.
            string buff = string.Empty +
$"A-1                   \r\n" +
$"A-2 LONG CABLE    {(m_param.SEA[1] == 0 ? "NOR " : "LONG")}\r\n" +
$"A-3 {(m_param.SEA[2] == 0 ? "FAST MODE  " : "NORMAL MODE")}       \r\n" +
$"A-4                   \r\n" +
$"A-5 SYNC Hz       {(m_param.SEA[4] == 0 ? "60Hz" : "50Hz")}\r\n" +
$"A-6                   \r\n" +
$"A-7                   \r\n" +
$"A-8                   \r\n" +
$"B-1 POWER-ON PRT  {(m_param.SEB[0] == 0 ? "OFF " : "ON  ")}\r\n" +
$"B-2 TIME PRINT    {(m_param.SEB[1] == 0 ? "OFF " : "ON  ")}\r\n" +
$"B-3 START COMMENT {(m_param.SEB[2] == 0 ? "OFF " : "ON  ")}\r\n" +
$"B-4 FILE NAME PRT {(m_param.SEB[3] == 0 ? "OFF " : "ON  ")}\r\n" +
$"B-5                   \r\n" +
$"B-6                   \r\n" +
$"B-7 PRT TIMEOUT   {(m_param.SEB[6] == 0 ? "OFF " : "ON  ")}\r\n" +
$"B-8 FEED LINE     {(m_param.SEB[7] == 0 ? "1   " : "7   ")}\r\n" +
$"C-1 I/F HEADER    {(m_param.SEC[0] == 0 ? "OFF " : "ON  ")}\r\n" +
$"C-2                   \r\n" +
$"C-3                   \r\n" +
$"C-4                   \r\n" +
$"C-5                   \r\n" +
$"C-6                   \r\n" +
$"C-7 I/F OUT       {(m_param.SEC[6] == 0 ? "OFF " : "ON  ")}\r\n" +
$"C-8 I/F FORMAT    {(m_param.SEC[7] == 0 ? "ERR " : m_param.SEC[7] == 1 ? "TDS " : "CSV ")}\r\n" +
$"C-9 I/F DATE OUT  {(m_param.SEC[8] == 0 ? "OFF " : "ON  ")}\r\n" +
$"C-10 I/F DATA OUT  {(m_param.SEC[9] == 0 ? "ERR" : m_param.SEC[9] == 1 ? "RS " : "LAN")}\r\n" +
$"D-1 COMET         {(m_param.SED[0] == 0 ? "NONE" : (m_param.SED[0] == 1 ? "A   " : "B   "))}\r\n" +
$"D-2                   \r\n" +
$"D-3                   \r\n" +
$"D-4 FILE FORMAT   {(m_param.SED[3] == 0 ? "ERR " : m_param.SED[3] == 1 ? "TDS " : m_param.SED[3] == 2 ? "CSV " : "540 ")}\r\n" +
$"D-5                   \r\n" +
$"D-6                   \r\n" +
$"D-7                   \r\n" +
$"D-8                   \r\n" +
$"{CommentEnd}";
            return buff;
        }
        /// <summary>
        /// CK0,1〜,.... の応答
        /// </summary>
        /// <returns></returns>
        public override string ResponseCK0()
        {
            SwitchCheck();

            // Every data reply follows the same pattern: sep is CRLF when SEC[7] is 1 and a comma
            // otherwise, and when SEC[8] is 1 the local date and time is added as the first item,
            // followed by one item per channel and then CommentEnd.
            string responseLine = string.Empty;

            string sep = (m_param.SEC[7] == 1 ? "\r\n" : ",");
            if (m_param.SEC[8] == 1)
            {
                responseLine += $"{DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss")}{sep}";
            }

            bool isSub = false;
            // The index advances only when isSub is false, so a vector channel (SCINTI_TLTS, SCINTI_TLTM, SCINTI_TLTL)
            // is emitted twice: first as ":0", then as ":1" on the same channel number. With
            // FCH=3, LCH=4 and channel 3 a vector type, the output is 003:0, 003:1, 004.
            for (int i = m_param.FCH; i <= m_param.LCH;)
            {
                string lineHeader = string.Empty;
                // Headers and the vector check only run when SEC[7] is 1; in CSV mode isSub never
                // becomes true, so each channel yields exactly one value and vector channels are
                // not doubled.
                if (m_param.SEC[7] == 1)
                {
                    if (m_param.SEC[0] != 0)
                    {
                        lineHeader += "Z";
                    }
                    // MainChs is indexed directly by channel number, so it must have an entry for
                    // every channel up to LCH.
                    lineHeader += string.Format("{0:D3}", i);
                    bool isVector = (m_param.MainChs[i].SensorTypeS == StaticSensor.SCINTI_TLTS || m_param.MainChs[i].SensorTypeS == StaticSensor.SCINTI_TLTM || m_param.MainChs[i].SensorTypeS == StaticSensor.SCINTI_TLTL);
                    if (isVector)
                    {
                        lineHeader += isSub ? ":1" : ":0";
                        isSub = !isSub;
                    }
                    else
                    {
                        lineHeader += "  ";
                    }
                }

                // Each reading is the fixed value "+0000160", whatever sensor is set on the
                // channel.
                responseLine += $"{lineHeader}+0000160{sep}";
                if (!isSub)
                {
                    ++i;
                }
            }

            responseLine += CommentEnd;

            return responseLine;
        }

        /// <summary>
        /// Same channel walk and vector doubling as ResponseCK0, but the header prefix is "S" and
        /// each value is the fixed "+0000000".
        /// </summary>
        public override string ResponseCK1()
        {
            SwitchCheck();

            string responseLine = string.Empty;

            string sep = (m_param.SEC[7] == 1 ? "\r\n" : ",");
            if (m_param.SEC[8] == 1)
            {
                responseLine += $"{DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss")}{sep}";
            }

            bool isSub = false;
            for (int i = m_param.FCH; i <= m_param.LCH;)
            {
                string lineHeader = string.Empty;
                if (m_param.SEC[7] == 1)
                {
                    if (m_param.SEC[0] != 0)
                    {
                        lineHeader += "S";
                    }
                    lineHeader += string.Format("{0:D3}", i);
                    bool isVector = (m_param.MainChs[i].SensorTypeS == StaticSensor.SCINTI_TLTS || m_param.MainChs[i].SensorTypeS == StaticSensor.SCINTI_TLTM || m_param.MainChs[i].SensorTypeS == StaticSensor.SCINTI_TLTL);
                    if (isVector)
                    {
                        lineHeader += isSub ? ":1" : ":0";
                        isSub = !isSub;
                    }
                    else
                    {
                        lineHeader += "  ";
                    }
                }

                responseLine += $"{lineHeader}+0000000{sep}";
                if (!isSub)
                {
                    ++i;
                }
            }

            responseLine += CommentEnd;

            return responseLine;
        }
        /// <summary>
        /// Replies per group of ten channels rather than per channel, using SwitchCheck, sep and
        /// the optional timestamp the same way as the other CK replies.
        /// </summary>
        public override string ResponseCK2()
        {
            SwitchCheck();

            string responseLine = string.Empty;

            string sep = (m_param.SEC[7] == 1 ? "\r\n" : ",");
            if (m_param.SEC[8] == 1)
            {
                responseLine += $"{DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss")}{sep}";
            }

            // Integer division gives the group range; with FCH 5 and LCH 23 the loop runs for 0, 1
            // and 2 and prints the headers "00X  ", "01X  " and "02X  ", each followed by " OK".
            for (int i = (m_param.FCH / 10); i <= (m_param.LCH / 10); ++i)
            {
                string lineHeader = string.Empty;
                if (m_param.SEC[7] == 1)
                {
                    if (m_param.SEC[0] != 0)
                    {
                        lineHeader += "K";
                    }
                    lineHeader += $"{i:D2}X  ";
                }

                responseLine += $"{lineHeader} OK     {sep}";
            }
            responseLine += CommentEnd;
            return responseLine;
        }
        /// <summary>
        /// Reports only channels whose sensor type appears in the list below; all other channels
        /// produce nothing, so a range with no such channel yields just the optional timestamp and
        /// CommentEnd.
        /// </summary>
        public override string ResponseCK6()
        {
            SwitchCheck();

            string responseLine = string.Empty;

            string sep = (m_param.SEC[7] == 1 ? "\r\n" : ",");
            if (m_param.SEC[8] == 1)
            {
                responseLine += $"{DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss")}{sep}";
            }

            for (int i = m_param.FCH; i <= m_param.LCH; ++i)
            {
                bool isMemory = (m_param.MainChs[i].SensorTypeS == StaticSensor.NAIS ||
                                    m_param.MainChs[i].SensorTypeS == StaticSensor.NAIB ||
                                    m_param.MainChs[i].SensorTypeS == StaticSensor.NW ||
                                    m_param.MainChs[i].SensorTypeS == StaticSensor.NK ||
                                    m_param.MainChs[i].SensorTypeS == StaticSensor.NGM ||
                                    m_param.MainChs[i].SensorTypeS == StaticSensor.ND ||
                                    m_param.MainChs[i].SensorTypeS == StaticSensor.NH ||
                                    m_param.MainChs[i].SensorTypeS == StaticSensor.NT ||
                                    m_param.MainChs[i].SensorTypeS == StaticSensor.SCINTI_TLTS ||
                                    m_param.MainChs[i].SensorTypeS == StaticSensor.SCINTI_TLTM ||
                                    m_param.MainChs[i].SensorTypeS == StaticSensor.SCINTI_TLTL);

                if (isMemory)
                {
                    string lineHeader = string.Empty;
                    if (m_param.SEC[7] == 1)
                    {
                        if (m_param.SEC[0] != 0)
                        {
                            lineHeader += "B";
                        }
                        lineHeader += $"{i:D3}";
                        // Unlike the CK0 walk, a vector channel is reported once here and always
                        // with ":1", never ":0".
                        if (m_param.MainChs[i].SensorTypeS == StaticSensor.SCINTI_TLTS || m_param.MainChs[i].SensorTypeS == StaticSensor.SCINTI_TLTM || m_param.MainChs[i].SensorTypeS == StaticSensor.SCINTI_TLTL)
                        {
                            lineHeader += ":1";
                        }
                        else
                        {
                            lineHeader += "  ";
                        }
                    }
                    responseLine += $"{lineHeader} OK     {sep}";
                }
            }
            responseLine += CommentEnd;
            return responseLine;
        }
        /// <summary>
        /// Lists only the channels whose sensor type is ILD, APD, PCF, PCS or S0F, each with the
        /// same fixed CAP, UNIT and RO values.
        /// </summary>
        public override string ResponseCK14()
        {
            SwitchCheck();

            string responseLine = string.Empty;

            string sep = (m_param.SEC[7] == 1 ? "\r\n" : ",");
            if (m_param.SEC[8] == 1)
            {
                responseLine += $"{DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss")}{sep}";
            }

            for (int i = m_param.FCH; i <= m_param.LCH; ++i)
            {
                bool isTH = (
                    m_param.MainChs[i].SensorTypeS == StaticSensor.ILD ||
                    m_param.MainChs[i].SensorTypeS == StaticSensor.APD ||
                    m_param.MainChs[i].SensorTypeS == StaticSensor.PCF ||
                    m_param.MainChs[i].SensorTypeS == StaticSensor.PCS ||
                    m_param.MainChs[i].SensorTypeS == StaticSensor.S0F
                    );

                if (isTH)
                {
                    string lineHeader = string.Empty;
                    if (m_param.SEC[7] == 1)
                    {
                        // This header always starts with "T", whatever SEC[0] holds, and is padded
                        // with three spaces before the values.
                        lineHeader += $"T{i:D3}   ";
                    }

                    responseLine += $"{lineHeader}CAP +0000100 UNIT 00 RO +0003000{sep}";
                }
            }

            responseLine += CommentEnd;
            return responseLine;
        }
        /// <summary>
        /// Lists the RENRENIA channels with their network IDs; the header has no prefix letter even
        /// when SEC[0] is set.
        /// </summary>
        public override string ResponseCK20()
        {
            SwitchCheck();

            string responseLine = string.Empty;

            string sep = (m_param.SEC[7] == 1 ? "\r\n" : ",");
            if (m_param.SEC[8] == 1)
            {
                responseLine += $"{DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss")}{sep}";
            }

            for (int i = m_param.FCH; i <= m_param.LCH; ++i)
            {
                bool isRenreniaNet = (m_param.MainChs[i].SensorTypeS == StaticSensor.RENRENIA);
                if (isRenreniaNet)
                {
                    string lineHeader = string.Empty;
                    if (m_param.SEC[7] == 1)
                    {
                        lineHeader = $"{i:D3}   ";
                    }

                    //決められたチャンネルのみ id を出力し、その他は *
                    if (Function.IsValid(m_param.MainChs[i].RenreniaNetID))
                    {
                        // A valid ID is printed as a space plus seven zero-padded digits, for
                        // example 123 becomes " 0000123", which keeps it the same eight-character
                        // width as the asterisk placeholder.
                        lineHeader += " " + m_param.MainChs[i].RenreniaNetID.ToString("D7");
                    }
                    else
                    {
                        lineHeader += "********";
                    }

                    responseLine += $"{lineHeader}{sep}";
                }
            }
            responseLine += CommentEnd;
            return responseLine;
        }
        /// <summary>
        /// Rejects the command with UnknownCommand before any switch check, so this model refuses
        /// CK21 whatever the settings.
        /// </summary>
        public override string ResponseCK21()
        {
            throw new ErrCodeException(ErrCode.UnknownCommand);
        }
        /// <summary>
        /// Covers the same RENRENIA channels as ResponseCK20 but prints the fixed value "+0010000"
        /// for a valid ID and asterisks otherwise.
        /// </summary>
        public override string ResponseCK23()
        {
            SwitchCheck();

            string responseLine = string.Empty;

            string sep = (m_param.SEC[7] == 1 ? "\r\n" : ",");
            if (m_param.SEC[8] == 1)
            {
                responseLine += $"{DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss")}{sep}";
            }

            for (int i = m_param.FCH; i <= m_param.LCH; ++i)
            {
                bool isRenreniaNet = (m_param.MainChs[i].SensorTypeS == StaticSensor.RENRENIA);
                if (isRenreniaNet)
                {
                    string lineHeader = string.Empty;
                    if (m_param.SEC[7] == 1)
                    {
                        // This header always starts with "K", whatever SEC[0] holds.
                        lineHeader = $"K{i:D3}  ";
                    }

                    if (Function.IsValid(m_param.MainChs[i].RenreniaNetID))
                    {
                        lineHeader += "+0010000";
                    }
                    else
                    {
                        lineHeader += "********";
                    }

                    responseLine += $"{lineHeader}{sep}";
                }
            }
            responseLine += CommentEnd;
            return responseLine;
        }
        /// <summary>
        /// MQ1,2,... の応答
        /// </summary>
        /// <param name="command"></param>
        /// <returns></returns>
        public override string ResponseMQ(in string command)
        {
            SwitchCheck();

            // Reads the monitor number from after the two-letter command, so "MQ" alone means
            // monitor 0 and "MQ2" means monitor 2; int.Parse throws a FormatException when the
            // rest is not a number.
            int monitorNum = 0;
            if (command.Length > 2)
            {
                monitorNum = int.Parse(command.Substring(2));
            }
            // An out-of-range monitor number is answered with the base class's error reply instead
            // of an exception, for example "MQ9" when only four monitor slots exist.
            if (monitorNum >= m_param.MonitChs.Length)
            {
                return ResponseErr(ErrCode.ParamOver);
            }

            string responseLine = string.Empty;
            if (m_param.SEC[7] == 1)
            {
                int ch = m_param.MonitChs[monitorNum].Ch;
                bool isSub = m_param.MonitChs[monitorNum].Sub;

                if (m_param.SEC[0] != 0)
                {
                    // The prefix letter is "D" when ME is 0 or the channel's MajorType is Count;
                    // otherwise it is "M" when the D-1 COMET setting is NONE and "m" when it is A
                    // or B.
                    if (m_param.ME == 0 || m_param.MainChs[ch].MajorType == MajorMode.Count)
                    {
                        responseLine += "D";
                    }
                    else if (m_param.SED[0] == 0)
                    {
                        responseLine += "M";
                    }
                    else
                    {
                        responseLine += "m";
                    }
                }
                responseLine += $"{ch:D3}";

                bool isVector = (m_param.MainChs[ch].SensorTypeS == StaticSensor.SCINTI_TLTS || m_param.MainChs[ch].SensorTypeS == StaticSensor.SCINTI_TLTM || m_param.MainChs[ch].SensorTypeS == StaticSensor.SCINTI_TLTL);
                if (isVector)
                {
                    // Uses the monitor slot's own Sub flag instead of toggling, so a vector
                    // channel gets either ":0" or ":1", never both.
                    responseLine += isSub ? ":1" : ":0";
                }
                else
                {
                    responseLine += "  ";
                }

            }

            // Only one value is sent, ended by a bare CRLF instead of CommentEnd and with no
            // timestamp, even when SEC[8] is 1.
            responseLine += MeasString();
            responseLine += "\r\n";
            return responseLine;
        }
        public override string ResponseST(in string command)
        {
            SwitchCheck();

            string responseLine = string.Empty;

            string sep = (m_param.SEC[7] == 1 ? "\r\n" : ",");
            if (m_param.SEC[8] == 1)
            {
                responseLine += $"{DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss")}{sep}";
            }

            bool isSub = false;
            // MeasString is called once and the same value is reused for every channel and both
            // halves of a vector channel.
            string suffix = MeasString();

            for (int i = m_param.FCH; i <= m_param.LCH;)
            {
                string lineHeader = string.Empty;

                if (m_param.SEC[7] == 1)
                {
                    if (m_param.SEC[0] != 0)
                    {
                        // Picks the same D, M or m prefix as ResponseMQ, but from each channel's
                        // own MajorType as the loop moves along the range.
                        if (m_param.ME == 0 || m_param.MainChs[i].MajorType == MajorMode.Count)
                        {
                            lineHeader += "D";
                        }
                        else if (m_param.SED[0] == 0)
                        {
                            lineHeader += "M";
                        }
                        else
                        {
                            lineHeader += "m";
                        }
                    }

                    lineHeader += $"{i:D3}";
                    bool isVector = (m_param.MainChs[i].SensorTypeS == StaticSensor.SCINTI_TLTS || m_param.MainChs[i].SensorTypeS == StaticSensor.SCINTI_TLTM || m_param.MainChs[i].SensorTypeS == StaticSensor.SCINTI_TLTL);
                    if (isVector)
                    {
                        lineHeader += isSub ? ":1" : ":0";
                        isSub = !isSub;
                    }
                    else
                    {
                        lineHeader += "  ";
                    }
                }

                responseLine += $"{lineHeader}{suffix}{sep}";
                if (!isSub)
                {
                    ++i;
                }
            }
            responseLine += CommentEnd;

            return responseLine;
        }
        /// <summary>
        /// Matches ResponseST except that the header prefix is always "I" when SEC[0] is set, with
        /// no choice based on ME or the channel mode.
        /// </summary>
        public override string ResponseIT(in string command)
        {
            SwitchCheck();

            string responseLine = string.Empty;

            string sep = (m_param.SEC[7] == 1 ? "\r\n" : ",");
            if (m_param.SEC[8] == 1)
            {
                responseLine += $"{DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss")}{sep}";
            }

            bool isSub = false;
            string suffix = MeasString();

            // Advances the same way as ResponseCK0: a vector channel repeats with ":0" then ":1"
            // when SEC[7] is 1.
            for (int i = m_param.FCH; i <= m_param.LCH;)
            {
                string lineHeader = string.Empty;

                if (m_param.SEC[7] == 1)
                {
                    if (m_param.SEC[0] != 0)
                    {
                        lineHeader += "I";
                    }

                    lineHeader += $"{i:D3}";
                    bool isVector = (m_param.MainChs[i].SensorTypeS == StaticSensor.SCINTI_TLTS || m_param.MainChs[i].SensorTypeS == StaticSensor.SCINTI_TLTM || m_param.MainChs[i].SensorTypeS == StaticSensor.SCINTI_TLTL);
                    if (isVector)
                    {
                        lineHeader += isSub ? ":1" : ":0";
                        isSub = !isSub;
                    }
                    else
                    {
                        lineHeader += "  ";
                    }
                }

                responseLine += $"{lineHeader}{suffix}{sep}";
                if (!isSub)
                {
                    ++i;
                }
            }
            responseLine += CommentEnd;

            return responseLine;
        }
        #endregion
    }
}
