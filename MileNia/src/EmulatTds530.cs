/*
 * Builds the text replies a TDS-530 meter emulator gives to the version, settings-list, check,
 * monitor and measurement commands, reading every setting from the m_param object passed to the
 * constructor. Most replies follow one pattern. SEC[7] picks the separator: line breaks for values
 * below 2, commas otherwise. A timestamp row is added first when SEB[1] is 1. The code then walks
 * channels FCH to LCH inclusive, writing an optional header and a value, and appends CommentEnd.
 * SEC[7] also sets the header layout, and SEC[0] switches on a one-letter prefix; measured values
 * come from MeasString.
 */
using System;
using ZalviVo;
using ZalviVo.StaticMeter;

namespace MileNia
{
    /// <summary>
    /// TDS-530モードのエミュレート
    /// </summary>
    public class EmulatTds530 : EmulatBase
    {
        /// <summary>
        /// 生成
        /// </summary>
        /// <param name="param">エミュレータパラメータ</param>
        public EmulatTds530(MeterParam param): base(param)
        {
        }

        /// <summary>
        /// 文字列表現を返す
        /// </summary>
        /// <returns>文字列表現</returns>
        public override string ToString()
        {
            return "TDS-530";
        }

        /// <summary>
        /// システムパラメータ有効・無効状態取得
        /// </summary>
        /// <param name="group">グループ名('A'～'D')</param>
        /// <param name="num">パラメータ番号(1～8)</param>
        /// <returns>true=有効 false=無効</returns>
        public override bool IsSupportSE(char group, Int32 num)
        {
            // Each table marks which system parameters of one group are supported, with index 0
            // holding parameter 1. The tables differ in length (A has five entries, D four), so a
            // parameter number past a table's end counts as unsupported through the length check
            // below.
            bool[] valA = { true, true, true, false, true };
            bool[] valB = { true, true, true, true, false, false, false, true };
            bool[] valC = { true, false, false, false, false, false, true, true };
            bool[] valD = { true, false, false, true };
            bool[] val = null;
            switch (group) {
            case 'A':
                val = valA;
                break;
            case 'B':
                val = valB;
                break;
            case 'C':
                val = valC;
                break;
            case 'D':
                val = valD;
                break;
            }
            // A group letter outside 'A'–'D' leaves val null and returns false, and a number above
            // the table length also returns false: group 'D' with num 5 gives false. Parameter
            // numbers start at 1, so num 4 in group 'B' reads valB[3], which is true.
            if (val == null || val.Length < num) return false;
            return val[num - 1];
        }

        /// <summary>
        /// カード式対応の有無を返す
        /// </summary>
        /// <returns>カード式対応の有無(true=有効 false=無効)</returns>
        public override bool IsSupportCF()
        {
            // Card support is fixed for this model: card form is on and SD card form is off
            // (below), and neither depends on m_param.
            return true;
        }
        
        /// <summary>
        /// SDカード式対応の有無を返す
        /// </summary>
        /// <returns>SDカード式対応の有無(true=有効 false=無効)</returns>
        public override bool IsSupportSD()
        {
            return false;
        }

        /// <summary>
        /// VS コマンドのレスポンス作成
        /// </summary>
        /// <returns>VSコマンドのレスポンス</returns>
        public override string ResponseVS()
        {
            // The version reply is a fixed block of CRLF-terminated lines ending with an "END"
            // line; none of it comes from m_param.
            string res;
            res = "TDS-530 Version.\r\n";
            res += "\r\n";
            res += "  Main        Ver1.3E     2007/11/07\r\n";
            res += "  Serial No.  0010001\r\n";
            res += "  Driver                  2006/07/03\r\n";
            res += "  FPGA                    2006/07/11\r\n";
            res += "  USB                     2006/09/11\r\n";
            res += "  OS                      2006/05/20\r\n";
            res += "\r\n";
            res += "END       \r\n";
            return res;
        }

        /// <summary>
        /// LS16 コマンドのレスポンス作成
        /// </summary>
        /// <returns>LS16コマンドのレスポンス</returns>
        public override string ResponseLS16()
        {
            // Each line shows one system parameter, and a stored 0 selects the first label while
            // any other value selects the second. Parameters that IsSupportSE reports as
            // unsupported, or that lie past its tables, print only their code and blank padding,
            // so the listing always has eight lines per group. Labels are padded to four
            // characters so the value column keeps its width.
            string res = string.Empty;

            res += string.Format("A-1 INITIAL       {0}\r\n", m_param.SEA[0] == 0 ? "DIS " : "ENA ");
            res += string.Format("A-2 LONG CABLE    {0}\r\n", m_param.SEA[1] == 0 ? "NOR " : "LONG");
            res += string.Format("A-3 A/D SPEED     {0}\r\n", m_param.SEA[2] == 0 ? "60ms" : "80ms");
            res += string.Format("A-4                   \r\n");
            res += string.Format("A-5 SYNC Hz       {0}\r\n", m_param.SEA[4] == 0 ? "60Hz" : "50Hz");
            res += string.Format("A-6                   \r\n");
            res += string.Format("A-7                   \r\n");
            res += string.Format("A-8                   \r\n");
            res += string.Format("B-1 POWER-ON PRT  {0}\r\n", m_param.SEB[0] == 0 ? "OFF " : "ON  ");
            res += string.Format("B-2 TIME PRINT    {0}\r\n", m_param.SEB[1] == 0 ? "OFF " : "ON  ");
            res += string.Format("B-3 START COMMENT {0}\r\n", m_param.SEB[2] == 0 ? "OFF " : "ON  ");
            res += string.Format("B-4 FILE NAME PRT {0}\r\n", m_param.SEB[3] == 0 ? "OFF " : "ON  ");
            res += string.Format("B-5                   \r\n");
            res += string.Format("B-6                   \r\n");
            res += string.Format("B-7                   \r\n");
            res += string.Format("B-8 FEED LINE     {0}\r\n", m_param.SEB[7] == 0 ? "1   " : "7   ");
            res += string.Format("C-1 I/F HEADER    {0}\r\n", m_param.SEC[0] == 0 ? "OFF " : "ON  ");
            res += string.Format("C-2                   \r\n");
            res += string.Format("C-3                   \r\n");
            res += string.Format("C-4                   \r\n");
            res += string.Format("C-5                   \r\n");
            res += string.Format("C-6                   \r\n");
            res += string.Format("C-7 MANUAL DATA   {0}\r\n", m_param.SEC[6] == 0 ? "OFF " : "ON  ");
            // C-8 and D-1 have three cases: 0, 1, and any other value, so SEC[7] = 2 shows "CSV ".
            // This same SEC[7] chooses the row layout in every CK, ST and IT reply below.
            res += string.Format("C-8 I/F FORMAT    {0}\r\n", m_param.SEC[7] == 0 ? "303 " : m_param.SEC[7] == 1 ? "530 " : "CSV ");
            res += string.Format("D-1 COMET         {0}\r\n", m_param.SED[0] == 0 ? "NONE" : m_param.SED[0] == 1 ? "A   " : "B   ");
            res += string.Format("D-2                   \r\n");
            res += string.Format("D-3                   \r\n");
            // D-4 adds a fourth case, so a stored value above 2 prints "ERR " rather than falling
            // into the last named label.
            res += string.Format("D-4 FILE FORMAT    {0}\r\n", m_param.SED[3] == 0 ? "303 " : m_param.SED[3] == 1 ? "530 " : m_param.SED[3] == 2 ? "CSV " : "ERR ");
            res += string.Format("D-5                   \r\n");
            res += string.Format("D-6                   \r\n");
            res += string.Format("D-7                   \r\n");
            res += string.Format("D-8                   \r\n");

            // CommentEnd closes the listing, as it closes every multi-row reply in this class.
            res += CommentEnd;

            return res;
        }

        /// <summary>
        /// CK0 コマンドのレスポンス作成
        /// </summary>
        /// <returns>CK0コマンドのレスポンス</returns>
        public override string ResponseCK0()
        {
            string res = string.Empty;

            string sep;
            // SEC[7] values 0 and 1 put each row on its own line. Values 2 and above join the rows
            // with commas, which matches the CSV label shown for C-8 in the LS16 listing.
            if (m_param.SEC[7] < 2)
                sep = "\r\n";
            else
                sep = ",";

            // Only a SEB[1] of exactly 1 adds the timestamp. It uses local time in a fixed
            // year/month/day layout and is followed by the same separator as the data rows.
            if (m_param.SEB[1] == 1) {
                res += System.DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + sep;
            }

            string lineHeader;
            bool isSub = false;
            // The counter advances only when isSub is false after the row, so a SCINTI_TLT channel in 530
            // format is emitted twice, once as ":0" and once as ":1", before moving on. In 303 and
            // CSV format isSub never flips, so each channel gives one row.
            for (int ch = m_param.FCH; ch <= m_param.LCH; ) {
                lineHeader = string.Empty;
                // Headers are built only for SEC[7] 0 or 1. With any larger value the row is just
                // the value, so CSV output carries no channel numbers.
                if (m_param.SEC[7] <= 1) {
                    if (m_param.SEC[0] != 0) {
                        // A non-zero SEC[0] adds the prefix letter, and D3 pads the channel to
                        // three digits: channel 7 with SEC[0] = 1 gives "Z007".
                        lineHeader += "Z";
                    }

                    lineHeader += string.Format("{0:D3}", ch);
                    // Format 1 adds a two-character suffix after the number: ":0" or ":1" for
                    // SCINTI_TLT channels, two spaces for all others, so labels keep the same width.
                    if (m_param.SEC[7] == 1) {
                        if (m_param.MainChs[ch].SensorTypeS ==  StaticSensor.SCINTI_TLTS || m_param.MainChs[ch].SensorTypeS ==  StaticSensor.SCINTI_TLTM || m_param.MainChs[ch].SensorTypeS ==  StaticSensor.SCINTI_TLTL) {
                            lineHeader += isSub ? ":1" : ":0";
                            isSub = !isSub;
                        }
                        else {
                            lineHeader += "  ";
                        }
                    }
                }

                // Every row of this reply carries the same fixed value. Only the header differs
                // from row to row.
                res += lineHeader + "+0000160" + sep;

                // After a SCINTI_TLT channel's ":0" row isSub is true and ch stays put; after its ":1" row
                // isSub is false again and ch moves on. Example: FCH=1, LCH=2 with channel 1 SCINTI_TLTS
                // gives rows 001:0, 001:1, 002.
                if (!isSub) ch++;
            }

            res += CommentEnd;

            return res;
        }
        
        /// <summary>
        /// CK1 コマンドのレスポンス作成
        /// </summary>
        /// <returns>CK1コマンドのレスポンス</returns>
        public override string ResponseCK1()
        {
            string res = string.Empty;

            string sep;
            if (m_param.SEC[7] < 2)
                sep = "\r\n";
            else
                sep = ",";

            if (m_param.SEB[1] == 1) {
                res += System.DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + sep;
            }

            string lineHeader;
            bool isSub = false;
            // This loop walks channels exactly as CK0 does, doubling SCINTI_TLT rows in format 1.
            // Only the prefix letter "S" and the fixed value differ.
            for (int ch = m_param.FCH; ch <= m_param.LCH; ) {
                lineHeader = string.Empty;
                if (m_param.SEC[7] <= 1) {
                    if (m_param.SEC[0] != 0) {
                        lineHeader += "S";
                    }

                    lineHeader += string.Format("{0:D3}", ch);
                    if (m_param.SEC[7] == 1) {
                        if (m_param.MainChs[ch].SensorTypeS == StaticSensor.SCINTI_TLTS || m_param.MainChs[ch].SensorTypeS == StaticSensor.SCINTI_TLTM || m_param.MainChs[ch].SensorTypeS == StaticSensor.SCINTI_TLTL) {
                            lineHeader += isSub ? ":1" : ":0";
                            isSub = !isSub;
                        }
                        else {
                            lineHeader += "  ";
                        }
                    }
                }

                res += lineHeader + "+0000000" + sep;

                if (!isSub) ch++;
            }

            res += CommentEnd;

            return res;
        }
        
        /// <summary>
        /// CK2 コマンドのレスポンス作成
        /// </summary>
        /// <returns>CK2コマンドのレスポンス</returns>
        public override string ResponseCK2()
        {
            string res = string.Empty;

            string sep;
            if (m_param.SEC[7] < 2)
                sep = "\r\n";
            else
                sep = ",";

            if (m_param.SEB[1] == 1) {
                res += System.DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + sep;
            }

            string lineHeader;
            // The loop runs over groups of ten channels, since integer division turns FCH and LCH
            // into group numbers. FCH = 5 and LCH = 23 give groups 0, 1 and 2, with headers "00X",
            // "01X" and "02X". There is one row per group, with no SEC[0] prefix and no SCINTI_TLT
            // handling.
            for (int exCh = m_param.FCH / 10; exCh <= m_param.LCH / 10; exCh++) {
                lineHeader = string.Empty;
                if (m_param.SEC[7] <= 1) {
                    lineHeader += string.Format("{0:D2}X", exCh);
                }

                // In CSV the header stays empty, so each group yields only its fixed status text.
                res += lineHeader + "      OK" + sep;
            }

            res += CommentEnd;

            return res;
        }
        
        /// <summary>
        /// CK6 コマンドのレスポンス作成
        /// </summary>
        /// <returns>CK6コマンドのレスポンス</returns>
        public override string ResponseCK6()
        {
            string res = string.Empty;

            string sep;
            if (m_param.SEC[7] < 2)
                sep = "\r\n";
            else
                sep = ",";

            if (m_param.SEB[1] == 1) {
                res += System.DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + sep;
            }

            string lineHeader;
            // This loop always moves on by one channel, so no isSub state is needed, unlike CK0.
            for (int ch = m_param.FCH; ch <= m_param.LCH; ch++) {
                // Only the listed sensor types produce a row; other channels in the
                // range are skipped.
                if (m_param.MainChs[ch].SensorTypeS == StaticSensor.NAIS || m_param.MainChs[ch].SensorTypeS == StaticSensor.NAIB || 
                    m_param.MainChs[ch].SensorTypeS == StaticSensor.NW || m_param.MainChs[ch].SensorTypeS == StaticSensor.NK || 
                    m_param.MainChs[ch].SensorTypeS == StaticSensor.NGM || m_param.MainChs[ch].SensorTypeS == StaticSensor.ND || 
                    m_param.MainChs[ch].SensorTypeS == StaticSensor.NH || m_param.MainChs[ch].SensorTypeS == StaticSensor.NT || 
                    m_param.MainChs[ch].SensorTypeS == StaticSensor.SCINTI_TLTS || m_param.MainChs[ch].SensorTypeS == StaticSensor.SCINTI_TLTM || m_param.MainChs[ch].SensorTypeS == StaticSensor.SCINTI_TLTL) {

                    lineHeader = string.Empty;
                    if (m_param.SEC[7] <= 1) {
                        if (m_param.SEC[0] != 0) {
                            // The "B" prefix depends only on SEC[0], as the letters do in the
                            // other CK replies.
                            lineHeader += "B";
                        }

                        lineHeader += string.Format("{0:D3}", ch);
                        // Unlike CK0, a SCINTI_TLT channel gives just one row here, always labelled ":1".
                        // In format 0 the continue drops its row completely; in CSV this branch
                        // is not reached, so its rows are still emitted.
                        if (m_param.MainChs[ch].SensorTypeS == StaticSensor.SCINTI_TLTS || m_param.MainChs[ch].SensorTypeS == StaticSensor.SCINTI_TLTM || m_param.MainChs[ch].SensorTypeS == StaticSensor.SCINTI_TLTL) {
                            if (m_param.SEC[7] == 1) {
                                lineHeader += ":1";
                            }
                            else {
                                continue;
                            }
                        }
                        else {
                            lineHeader += "  ";
                        }
                    }

                    // Non-SCINTI_TLT rows get two spaces after the number in both formats 0 and 1,
                    // so their labels are wider than the bare number in CK0 format 0.
                    res += lineHeader + "     OK " + sep;
                }
            }
            res += CommentEnd;

            return res;
        }
        
        /// <summary>
        /// CK14 コマンドのレスポンス作成
        /// </summary>
        /// <returns>CK14コマンドのレスポンス</returns>
        public override string ResponseCK14()
        {
            string res = string.Empty;

            string sep;
            if (m_param.SEC[7] < 2)
                sep = "\r\n";
            else
                sep = ",";

            if (m_param.SEB[1] == 1) {
                res += System.DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + sep;
            }

            string line;
            for (int ch = m_param.FCH; ch <= m_param.LCH; ch++) {
                // Only these five sensor types produce a row, and channels of any other type are
                // skipped with no placeholder.
                if (m_param.MainChs[ch].SensorTypeS == StaticSensor.ILD || m_param.MainChs[ch].SensorTypeS == StaticSensor.APD || m_param.MainChs[ch].SensorTypeS == StaticSensor.PCF ||
                    m_param.MainChs[ch].SensorTypeS == StaticSensor.PCS || m_param.MainChs[ch].SensorTypeS == StaticSensor.S0F) {

                    // All three layouts carry the same fixed fields. Format 0 is compact, format 1
                    // spells out field labels, and other values drop the channel number. This
                    // reply has no SEC[0] prefix letter.
                    if (m_param.SEC[7] == 0) {
                        line = string.Format("{0:D3} +0000100 U00 +0003000", ch);
                    }
                    else if (m_param.SEC[7] == 1) {
                        line = string.Format("{0:D3}   CAP +0000100 UNIT 00 RO +0003000", ch);
                    }
                    else {
                        line = "CAP +0000100 UNIT 00 RO +0003000";
                    }

                    res += line + sep;
                }
            }
            res += CommentEnd;

            return res;
        }
        
        /// <summary>
        /// CK20 コマンドのレスポンス作成
        /// </summary>
        /// <returns>CK20コマンドのレスポンス</returns>
        public override string ResponseCK20()
        {
            string res = string.Empty;

            string sep;
            if (m_param.SEC[7] < 2)
                sep = "\r\n";
            else
                sep = ",";

            if (m_param.SEB[1] == 1) {
                res += System.DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + sep;
            }
            
            string line;
            for (int ch = m_param.FCH; ch <= m_param.LCH; ch++) {
                // Only RENRENIA channels are listed. Other channels in the range add no row.
                if (m_param.MainChs[ch].SensorTypeS == StaticSensor.RENRENIA) {

                    // Format 0 puts one space after the channel number. Format 1 puts one space
                    // before it and three after. CSV leaves the channel out, so rows hold only the
                    // ID column.
                    if (m_param.SEC[7] == 0) {
                        line = string.Format("{0:D3} ", ch);
                    }
                    else if (m_param.SEC[7] == 1) {
                        line = string.Format(" {0:D3}   ", ch);
                    }
                    else {
                        line = string.Empty;
                    }

                    // A valid RenreniaNetID is printed as seven zero-padded digits; otherwise seven
                    // asterisks fill the same width.
                    if (Function.IsValid(m_param.MainChs[ch].RenreniaNetID)) {
                        // Example: channel 12 with a valid ID of 345 in format 0 gives "012
                        // 0000345".
                        line += m_param.MainChs[ch].RenreniaNetID.ToString("D7");
                    }
                    else {
                        line += "*******";
                    }

                    res += line + sep;
                }
            }
            res += CommentEnd;

            return res;
        }

        /// <summary>
        /// CK21 コマンドのレスポンス作成
        /// </summary>
        /// <returns>CK21コマンドのレスポンス</returns>
        public override string ResponseCK21()
        {
            string res = string.Empty;

            string sep;
            if (m_param.SEC[7] < 2)
                sep = "\r\n";
            else
                sep = ",";

            if (m_param.SEB[1] == 1) {
                res += System.DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + sep;
            }

            string line;
            for (int ch = m_param.FCH; ch <= m_param.LCH; ch++) {
                // This reply uses the same RENRENIA filter as CK20 and the same fixed fields as
                // CK14, except that format 1 puts a leading space before the channel number.
                if (m_param.MainChs[ch].SensorTypeS == StaticSensor.RENRENIA) {

                    if (m_param.SEC[7] == 0) {
                        line = string.Format("{0:D3} +0000100 U00 +0003000", ch);
                    }
                    else if (m_param.SEC[7] == 1) {
                        line = string.Format(" {0:D3}   CAP +0000100 UNIT 00 RO +0003000", ch);
                    }
                    else {
                        line = "CAP +0000100 UNIT 00 RO +0003000";
                    }

                    res += line + sep;
                }
            }
            res += CommentEnd;

            return res;
        }
        
        /// <summary>
        /// CK23 コマンドのレスポンス作成
        /// </summary>
        /// <returns>CK23コマンドのレスポンス</returns>
        public override string ResponseCK23()
        {
            string res = string.Empty;

            string sep;
            if (m_param.SEC[7] < 2)
                sep = "\r\n";
            else
                sep = ",";

            if (m_param.SEB[1] == 1) {
                res += System.DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + sep;
            }

            string line;
            for (int ch = m_param.FCH; ch <= m_param.LCH; ch++) {
                if (m_param.MainChs[ch].SensorTypeS == StaticSensor.RENRENIA) {

                    // Format 1 always puts "K" before the number, whatever SEC[0] holds. Format 0
                    // uses only a trailing space after the number.
                    if (m_param.SEC[7] == 0) {
                        line = string.Format("{0:D3} ", ch);
                    }
                    else if (m_param.SEC[7] == 1) {
                        line = string.Format("K{0:D3}   ", ch);
                    }
                    else {
                        line = string.Empty;
                    }

                    // This prints a fixed value when the channel has a valid RenreniaNetID and eight
                    // asterisks when it does not, which matches the width of the signed value.
                    if (Function.IsValid(m_param.MainChs[ch].RenreniaNetID)) {
                        line += "+0010000";
                    }
                    else {
                        line += "********";
                    }

                    res += line + sep;
                }
            }
            res += CommentEnd;

            return res;
        }

        /// <summary>
        /// MONIT/MQコマンドのレスポンス作成
        /// </summary>
        /// <param name="command">コマンド文字列</param>
        /// <returns>MONIT/MQコマンドのレスポンス</returns>
        /// <remarks>"MONIT"を使用しない場合は引数は単なる数値となる。</remarks>
        public override string ResponseMQ(in string command)
        {
            // A command of two characters or fewer leaves num at 0, which selects the first
            // monitor entry. Otherwise the text after the first two characters is parsed, so "MQ3"
            // gives 3, and text that is not a number makes Int32.Parse throw a FormatException.
            int num = 0;
            if (command.Length > 2)
                num = Int32.Parse(command.Substring(2));
            // An index equal to or above the number of monitor entries returns the ParamOver error
            // reply and builds no row.
            if (num >= m_param.MonitChs.Length)
                return ResponseErr(ErrCode.ParamOver);
            
            string res = string.Empty;

            // Unlike the other replies, this one has no separator choice and no timestamp. It
            // always returns one row ending in CRLF, even in CSV format, where the row is only the
            // measured value.
            if (m_param.SEC[7] <= 1) {
                int ch = m_param.MonitChs[num].Ch;
                // For monitoring, the sub-row comes from the monitor entry's Sub flag rather
                // than from toggling, so exactly one row is returned.
                bool isSub = m_param.MonitChs[num].Sub;
                if (m_param.SEC[0] != 0) {
                    // In the header letter, "D" is used when ME is 0 or the channel is Count.
                    // Otherwise SED[0] picks "M" (0) or "m" (any other value). ResponseST uses the
                    // same rule.
                    if (m_param.ME == 0 || m_param.MainChs[ch].MajorType == MajorMode.Count) {
                        res += "D";
                    }
                    else if (m_param.SED[0] == 0) {
                        res += "M";
                    }
                    else {
                        res += "m";
                    }
                }

                res += string.Format("{0:D3}", ch);
                if (m_param.SEC[7] == 1) {
                    if (m_param.MainChs[ch].SensorTypeS == StaticSensor.SCINTI_TLTS || m_param.MainChs[ch].SensorTypeS == StaticSensor.SCINTI_TLTM || m_param.MainChs[ch].SensorTypeS == StaticSensor.SCINTI_TLTL) {
                        res += isSub ? ":1" : ":0";
                    }
                    else {
                        res += "  ";
                    }
                }
            }
            // MeasString from the base class supplies the value text that follows the header.
            res += MeasString();
            res += "\r\n";

            return res;
        }

        /// <summary>
        /// STコマンドのレスポンス作成
        /// </summary>
        /// <param name="command">コマンド文字列</param>
        /// <returns>STコマンドのレスポンス</returns>
        public override string ResponseST(in string command)
        {
            string res = string.Empty;

            string sep;
            if (m_param.SEC[7] < 2)
                sep = "\r\n";
            else
                sep = ",";

            if (m_param.SEB[1] == 1) {
                res += System.DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + sep;
            }
            string lineHeader;
            bool isSub = false;
            // MeasString is called once before the loop, so every row in this reply shows the same
            // value string.
            string meas = MeasString();

            // The channel walk is the same as in CK0: in format 1 a SCINTI_TLT channel gives a
            // ":0" row and a ":1" row before ch moves on.
            for (int ch = m_param.FCH; ch <= m_param.LCH; ) {
                lineHeader = string.Empty;
                if (m_param.SEC[7] <= 1) {
                    if (m_param.SEC[0] != 0) {
                        // This header-letter rule is the same as in ResponseMQ. It is checked for
                        // each channel, so rows in one reply can mix "D" with "M" or "m".
                        if (m_param.ME == 0 || m_param.MainChs[ch].MajorType == MajorMode.Count) {
                            lineHeader += "D";
                        }
                        else if (m_param.SED[0] == 0) {
                            lineHeader += "M";
                        }
                        else {
                            lineHeader += "m";
                        }
                    }

                    lineHeader += string.Format("{0:D3}", ch);
                    if (m_param.SEC[7] == 1) {
                        if (m_param.MainChs[ch].SensorTypeS == StaticSensor.SCINTI_TLTS || m_param.MainChs[ch].SensorTypeS == StaticSensor.SCINTI_TLTM || m_param.MainChs[ch].SensorTypeS == StaticSensor.SCINTI_TLTL) {
                            lineHeader += isSub ? ":1" : ":0";
                            isSub = !isSub;
                        }
                        else {
                            lineHeader += "  ";
                        }
                    }
                }

                res += lineHeader + meas + sep;

                if (!isSub) ch++;
            }

            res += CommentEnd;

            return res;
        }

        /// <summary>
        /// ITコマンドのレスポンス作成
        /// </summary>
        /// <param name="command">コマンド文字列</param>
        /// <returns>ITコマンドのレスポンス</returns>
        public override string ResponseIT(in string command)
        {
            string res = string.Empty;

            string sep;
            if (m_param.SEC[7] < 2)
                sep = "\r\n";
            else
                sep = ",";

            if (m_param.SEB[1] == 1) {
                res += System.DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + sep;
            }
            
            string lineHeader;
            bool isSub = false;
            // The measured value is read once for all rows, as in ResponseST.
            string meas = MeasString();

            // This reply builds rows the same way as ResponseST, except the prefix letter is
            // always "I" and no ME or SED[0] check is made.
            for (int ch = m_param.FCH; ch <= m_param.LCH; ) {
                lineHeader = string.Empty;
                if (m_param.SEC[7] <= 1) {
                    if (m_param.SEC[0] != 0) {
                        lineHeader += "I";
                    }

                    lineHeader += string.Format("{0:D3}", ch);
                    if (m_param.SEC[7] == 1) {
                        if (m_param.MainChs[ch].SensorTypeS == StaticSensor.SCINTI_TLTS || m_param.MainChs[ch].SensorTypeS == StaticSensor.SCINTI_TLTM || m_param.MainChs[ch].SensorTypeS == StaticSensor.SCINTI_TLTL) {
                            lineHeader += isSub ? ":1" : ":0";
                            isSub = !isSub;
                        }
                        else {
                            lineHeader += "  ";
                        }
                    }
                }

                res += lineHeader + meas + sep;

                if (!isSub) ch++;
            }

            // CommentEnd closes the reply, as it does in ResponseST and the CK replies.
            res += CommentEnd;

            return res;
        }
    }
}
