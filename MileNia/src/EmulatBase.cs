/*
 * Emulates an instrument's command interface. CreateResponse takes one received command line,
 * removes CR/LF and spaces, and uses its first two letters to pick a Response method, which
 * returns the reply text. Setting commands write into the shared MeterParam and answer with the
 * CommentEnd terminator. Query commands (LS, CK, MQ, ST, IT, RD) read that state, and the files
 * under PathDM and PathMC, to build their replies. FM/TO must be set before BX, SS or LD, and
 * FH/LH before the channel listings, since those loops read them. Any exception is turned into an
 * "ERR-n" reply; the model name, VS and the support checks throw here and come from derived device
 * classes.
 */
using ZalviVo;
using ZalviVo.StaticMeter;
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace MileNia {
    /// <summary>
    /// エミュレータ対象機器の親クラス
    /// </summary>
    public class EmulatBase {

        #region 変数定義

        /// <summary>機器設定状態のデータ(親Formで読み込んだデータを共有する)</summary>
        protected MeterParam m_param;

        #endregion

        #region プロパティ

        /// <summary>
        /// 機器固有の終端型式を返す
        /// </summary>
        protected virtual string CommentEnd => "END       \r\n";

        /// <summary>機器設定状態のデータ(親Formで読み込んだデータを共有する)</summary>
        public MeterParam Param => m_param;

        /// <summary>機器の最小メインch数を返す</summary>
        public virtual int MinMainCh => 0;

        /// <summary>機器の最大メインch数を返す</summary>
        public virtual int MaxMainCh => 999;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public EmulatBase(MeterParam param) {
            // Keeps the given MeterParam as the one state object that every Response method reads
            // and writes, so settings from earlier commands (FM, TO, FH, LH, SE...) shape the
            // replies to later ones and are visible through Param.
            m_param = param;
        }

        #endregion

        /// <summary>
        /// 機種名を返す(各機器で定義する)
        /// </summary>
        public override string ToString() {
            // The base class has no model name: it throws the exception built by
            // Function.ErrFunction from this method's name, so a device class has to override
            // ToString before its name can be shown.
            throw Function.ErrFunction(MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// 測定値の文字列を返す
        /// </summary>
        protected string MeasString() {
            // Builds the measurement field used by MQ, ST and IT from m_param.ResultType and
            // MeasData. Every branch yields exactly 8 characters: a sign plus 7 digits, or a fixed
            // 8-character marker, so replies keep a constant column width.
            string meas;
            switch (m_param.ResultType) {
                case MeasResultType.Normal:
                    // A Normal result beyond seven digits is shown as an over-range marker with
                    // the matching sign, the same text as the PlusOver and MinusOver cases below,
                    // so the digits never spill past seven places.
                    if (m_param.MeasData >= 10000000)  // ＋オーバー
                    {
                        meas = "+*******";
                    }
                    else if (m_param.MeasData <= -10000000) // −オーバー
                    {
                        meas = "-*******";
                    }
                    else {
                        double data = m_param.MeasData;
                        if (data < 0) {
                            data *= -1;     // 絶対値化
                        }
                        // The absolute value is zero-padded on the left to at least 7 characters,
                        // then cut to 7. Example: 160 gives "160", then "0000160", and the sign
                        // step makes "+0000160". 9999999.5 gives "9999999.5", which the cut trims
                        // to "9999999".
                        meas = data.ToString().PadLeft(7, '0');
                        if (meas.Length > 7) {
                            meas = meas.Substring(0, 7);
                        }
                        // The sign is taken from the original MeasData because data was made
                        // non-negative above. For example, -25 gives "-0000025".
                        meas = meas.Insert(0, (m_param.MeasData >= 0) ? "+" : "-");
                    }
                    break;
                case MeasResultType.PlusOver:
                    meas = "+*******";
                    break;
                case MeasResultType.MinusOver:
                    meas = "-*******";
                    break;
                case MeasResultType.Open:
                    meas = "********";
                    break;
                case MeasResultType.BoxSignal:
                    meas = "--------";
                    break;
                case MeasResultType.InitialOver:
                    meas = "****I***";
                    break;
                case MeasResultType.DigitOver:
                // DigitOver, and any ResultType without its own case, fall through to the same
                // exclamation-mark field.
                default:
                    meas = "!!!!!!!!";
                    break;
            }
            return meas;
        }

        //==================================================
        // 機器仕様可否 取得
        //==================================================

        /// <summary>
        /// SE指定可否取得
        /// </summary>
        /// <param name="group">SEグループ文字</param>
        /// <param name="num">SE番号</param>
        public virtual bool IsSupportSE(char group, int num) {
            // The base throws, so every device class must supply its own answer for which SE
            // group/number pairs it accepts.
            throw Function.ErrFunction(MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// CF指定可否取得
        /// </summary>
        public virtual bool IsSupportCF() {
            // Like IsSupportSE, the base throws, and the answer comes from the device class.
            throw Function.ErrFunction(MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// SD指定可否取得
        /// </summary>
        public virtual bool IsSupportSD() {
            // Like IsSupportCF, the base throws, and the answer comes from the device class.
            throw Function.ErrFunction(MethodBase.GetCurrentMethod().Name);
        }

        //==================================================
        // レスポンス作成処理
        //==================================================

        /// <summary>
        /// コマンドに対するレスポンスを作成
        /// </summary>
        public virtual string CreateResponse(in string readData) {
            try {
                // CR and LF are stripped only at the ends, then every space is removed, so "FH
                // 005" and "FH005" reach the handlers as the same string. Handlers receive this
                // cleaned s, not readData.
                string s = readData.Trim(new char[] { '\r', '\n' });
                s = s.Replace(" ", "");
                // A command shorter than two characters makes Substring throw. That exception is
                // not an ErrCodeException, so the caller gets the RunError reply.
                string code = s.Substring(0, 2);

                // The two-letter code is matched case-sensitively; a lower-case "vs" falls to the
                // default branch.
                switch (code) {
                    case "VS":
                        return ResponseVS();

                    case "SE":
                        return ResponseSE(s);

                    case "DR":
                        return ResponseDR();

                    case "ME":
                        return ResponseME();

                    case "SP":
                        return ResponseSP(s);

                    case "DM":
                        return ResponseDM(s);

                    case "CF":
                        return ResponseCF(s);

                    case "SD":
                        return ResponseSD(s);

                    case "MN":
                        return ResponseMN(s);

                    case "PS":
                        return ResponsePS(s);

                    case "FH":
                        return ResponseFH(s);

                    case "LH":
                        return ResponseLH(s);

                    case "FM":
                        return ResponseFM(s);

                    case "TO":
                        return ResponseTO(s);

                    case "BX":
                        return ResponseBX(s);

                    case "SS":
                        return ResponseSS(s);

                    case "LD":
                        return ResponseLD(s);

                    case "MH":
                        return ResponseMH(s);

                    case "MS":
                        return ResponseMS(s);

                    case "SI":
                        return ResponseSI(s);

                    case "DE":
                        return ResponseDE(s);

                    case "LS":
                        return ResponseLS(s);

                    case "CK":
                        return ResponseCK(s);

                    case "MQ":
                        return ResponseMQ(s);

                    case "ST":
                        return ResponseST(s);

                    case "IT":
                        return ResponseIT(s);

                    case "RD":
                        return ResponseRD(s);

                    default:
                        throw new ErrCodeException(ErrCode.UnknownCommand);
                }
            }
            catch (ErrCodeException e) {
                // Handlers throw ErrCodeException for values they check themselves (mostly
                // ParamOver), and that code is sent back unchanged.
                return ResponseErr(e.errCode);
            }
            catch (Exception) {
                // Every other failure ends here and is reported as RunError: int.Parse format
                // errors, array indexes outside MainChs, MonitChs or the SE arrays, a missing file
                // or directory, or a command too short to slice.
                return ResponseErr(ErrCode.RunError);
            }
        }

        /// <summary>
        /// エラーのレスポンスを作成
        /// </summary>
        /// <param name="code"> エラーコード </param>
        protected string ResponseErr(ErrCode code) {
            // The reply carries the enum's numeric value, not its name: an ErrCode with value n
            // becomes "ERR-n" followed by CR/LF.
            return string.Format("ERR-{0}\r\n", (int)code);
        }

        /// <summary>
        /// VSのレスポンスを作成(各機器で定義する)
        /// </summary>
        /// <returns></returns>
        public virtual string ResponseVS() {
            // The base throws, so the VS reply text comes only from a device class that overrides
            // this method.
            throw Function.ErrFunction(MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// SEのレスポンスを作成
        /// </summary>
        /// <param name="command">SE文字列</param>
        /// <returns></returns>
        public virtual string ResponseSE(in string command) {
            // The command arrives without spaces, in the form "SE" + group letter + 1-based number
            // + "-" + value. Example: "SEB2-1" gives index 4, num = int.Parse("2") - 1 = 1 and
            // param = 1, so SEB[1] becomes 1, which LS16 shows as B-2 TIME PRINT ON.
            int index = command.IndexOf('-');
            // Without a '-', index is -1 and Substring gets a negative length and throws, which
            // ends as RunError.
            int num = int.Parse(command.Substring(3, index - 3)) - 1;
            int param = int.Parse(command.Substring(index + 1));

            // The group letter is checked only after both numbers have been parsed. A malformed
            // number therefore gives RunError even when the letter is also invalid; a number past
            // the end of the chosen array throws on the assignment and also gives RunError.
            switch (command[2]) {
                case 'A':
                    m_param.SEA[num] = param;
                    break;

                case 'B':
                    m_param.SEB[num] = param;
                    break;

                case 'C':
                    m_param.SEC[num] = param;
                    break;

                case 'D':
                    m_param.SED[num] = param;
                    break;

                case 'E':
                    m_param.SEE[num] = param;
                    break;

                case 'F':
                    m_param.SEF[num] = param;
                    break;

                default:
                    throw new ErrCodeException(ErrCode.ParamOver);
            }

            // Setting commands answer only with CommentEnd, the terminator line that a device
            // class may override through the virtual property.
            return CommentEnd;
        }

        /// <summary>
        /// DRのレスポンスを作成
        /// </summary>
        /// <returns></returns>
        public virtual string ResponseDR() {
            // ME = 0 makes MQ and ST label every channel with the 'D' header letter, whatever its
            // mode.
            m_param.ME = 0;
            return CommentEnd;
        }

        /// <summary>
        /// MEのレスポンスを作成
        /// </summary>
        /// <returns></returns>
        public virtual string ResponseME() {
            // With ME = 1, MQ and ST label Analog channels 'M' or 'm', chosen by SED[0]; Count
            // channels still get 'D'.
            m_param.ME = 1;
            return CommentEnd;
        }

        /// <summary>
        /// SPのレスポンスを作成
        /// </summary>
        /// <returns></returns>
        public virtual string ResponseSP(in string command) {
            // SP, DM, CF, SD, MN and PS store the parsed number as-is, with no range check.
            // int.Parse accepts a leading sign, so "SP-3" stores -3.
            m_param.SP = int.Parse(command.Substring(2));
            return CommentEnd;
        }

        /// <summary>
        /// DMのレスポンスを作成
        /// </summary>
        /// <returns></returns>
        public virtual string ResponseDM(in string command) {
            m_param.DM = int.Parse(command.Substring(2));
            return CommentEnd;
        }

        /// <summary>
        /// CFのレスポンスを作成
        /// </summary>
        /// <returns></returns>
        public virtual string ResponseCF(in string command) {
            m_param.CF = int.Parse(command.Substring(2));
            return CommentEnd;
        }

        /// <summary>
        /// SDのレスポンスを作成
        /// </summary>
        /// <returns></returns>
        public virtual string ResponseSD(in string command) {
            m_param.SD = int.Parse(command.Substring(2));
            return CommentEnd;
        }

        /// <summary>
        /// MNのレスポンスを作成
        /// </summary>
        /// <returns></returns>
        public virtual string ResponseMN(in string command) {
            m_param.MN = int.Parse(command.Substring(2));
            return CommentEnd;
        }

        /// <summary>
        /// PSのレスポンスを作成
        /// </summary>
        /// <returns></returns>
        public virtual string ResponsePS(in string command) {
            m_param.PS = int.Parse(command.Substring(2));
            return CommentEnd;
        }

        /// <summary>
        /// FHのレスポンスを作成
        /// </summary>
        public virtual string ResponseFH(in string command) {
            // FCH is the first channel printed by LS0 and walked by the CK, ST and IT loops.
            m_param.FCH = int.Parse(command.Substring(2));
            return CommentEnd;
        }

        /// <summary>
        /// LHのレスポンスを作成
        /// </summary>
        public virtual string ResponseLH(in string command) {
            // LCH is the last channel, inclusive, of those loops. When LCH is below FCH the loops
            // print nothing but the terminator.
            m_param.LCH = int.Parse(command.Substring(2));
            return CommentEnd;
        }

        /// <summary>
        /// FMのレスポンスを作成
        /// </summary>
        public virtual string ResponseFM(in string command) {
            // FM is where BX, SS and LD start writing per-channel settings.
            m_param.FM = int.Parse(command.Substring(2));
            return CommentEnd;
        }

        /// <summary>
        /// TOのレスポンスを作成
        /// </summary>
        public virtual string ResponseTO(in string command) {
            // TO is the inclusive end of the BX, SS and LD range.
            m_param.TO = int.Parse(command.Substring(2));
            return CommentEnd;
        }

        /// <summary>
        /// BOXのレスポンスを作成
        /// </summary>
        public virtual string ResponseBX(in string command) {
            // Codes come in pairs: 0 and 3 give BoxNH, 1 and 4 give BoxNK, 2 and 5 give BoxNANGX.
            // Any other number is answered with ParamOver before any channel is touched.
            int num = int.Parse(command.Substring(2));
            SwitchBox type;
            switch (num) {
                case 0:
                case 3:
                    type = SwitchBox.BoxNH;
                    break;

                case 1:
                case 4:
                    type = SwitchBox.BoxNK;
                    break;

                case 2:
                case 5:
                    type = SwitchBox.BoxNANGX;
                    break;

                default:
                    throw new ErrCodeException(ErrCode.ParamOver);
            }

            // FM and TO are used directly as MainChs indexes, inclusive on both ends. If FM > TO
            // no channel changes. If the range runs past MainChs, channels before the bad index
            // keep the new type and the reply is RunError.
            for (int mainCh = m_param.FM; mainCh <= m_param.TO; mainCh++) {
                m_param.MainChs[mainCh].BoxType = type;
            }

            return CommentEnd;
        }

        /// <summary>
        /// SSのレスポンスを作成
        /// </summary>
        public virtual string ResponseSS(in string command) {
            int num = int.Parse(command.Substring(2));
            // The number is matched against each StaticSensor member's parameter value from
            // CommonAttribute.GetParamInt, and the first member in enum order wins. When no member
            // matches, FirstOrDefault yields the enum's zero value.
            var types = (StaticSensor[])Enum.GetValues(typeof(StaticSensor));
            StaticSensor type = types.FirstOrDefault(t => CommonAttribute.GetParamInt(t) == num);
            // NONE is rejected only for codes other than 0 and 1. So "SS0" and "SS1" pass this
            // check and set the FM..TO range to whatever the lookup returned, even when that is
            // NONE.
            if ((type == StaticSensor.NONE) && ((num != 0) && (num != 1))) {
                throw new ErrCodeException(ErrCode.ParamOver);
            }

            // Same range rules as BX: inclusive FM..TO, nothing changes when FM > TO, and an index
            // past MainChs gives RunError after the earlier channels are set.
            for (int mainCh = m_param.FM; mainCh <= m_param.TO; mainCh++) {
                m_param.MainChs[mainCh].SensorTypeS = type;
            }

            return CommentEnd;
        }

        /// <summary>
        /// LDのレスポンスを作成
        /// </summary>
        public virtual string ResponseLD(in string command) {
            // Only 0 (Analog) and 1 (Count) are valid. Count channels are labelled 'D' in MQ and
            // ST even when ME is 1.
            int num = int.Parse(command.Substring(2));
            MajorMode majorMode;
            switch (num) {
                case 0:
                    majorMode = MajorMode.Analog;
                    break;

                case 1:
                    majorMode = MajorMode.Count;
                    break;

                default:
                    throw new ErrCodeException(ErrCode.ParamOver);
            }
            // Uses the same inclusive FM..TO walk as BX and SS.
            for (int mainCh = m_param.FM; mainCh <= m_param.TO; mainCh++) {
                m_param.MainChs[mainCh].MajorType = majorMode;
            }

            return CommentEnd;
        }

        /// <summary>
        /// MHのレスポンスを作成
        /// </summary>
        public virtual string ResponseMH(in string command) {
            // Fields are monitor number, main channel and an optional sub flag. Example:
            // "MH1,005,1" gives monNum 1, mainCh 5 and sub true. "MH1,005" or "MH1,005,0" give sub
            // false.
            string[] split = command.Substring(2).Split(new char[] { ',' });
            int monNum = int.Parse(split[0]);
            int mainCh = int.Parse(split[1]);
            bool sub;
            // The sub flag is true only when a third field exists and parses to exactly 1; a third
            // field that is not a number throws and ends as RunError.
            if (split.Length <= 2 || int.Parse(split[2]) != 1) {
                sub = false;
            }
            else {
                sub = true;
            }

            // monNum is not range-checked here; a number outside MonitChs throws and becomes
            // RunError. The channel number itself is stored unchecked and is only used as an index
            // later, by MQ.
            m_param.MonitChs[monNum].Ch = mainCh;
            m_param.MonitChs[monNum].Sub = sub;

            return CommentEnd;
        }

        /// <summary>
        /// MSのレスポンスを作成
        /// </summary>
        public virtual string ResponseMS(in string command) {
            string[] split = command.Substring(2).Split(new char[] { ',' });
            // The command must give one Use value for every monitor slot, no more and no fewer.
            // Otherwise ParamOver is returned.
            if (split.Length != m_param.MonitChs.Length) {
                throw new ErrCodeException(ErrCode.ParamOver);
            }
            for (int monNum = 0; monNum < split.Length; monNum++) {
                // Values are stored as parsed. LS0 shows ON only for exactly 1, and a parse
                // failure part-way leaves the earlier slots already updated.
                m_param.MonitChs[monNum].Use = int.Parse(split[monNum]);
            }

            return CommentEnd;
        }

        /// <summary>
        /// SIのレスポンスを作成
        /// </summary>
        public virtual string ResponseSI(in string command) {
            var split = command.Substring(2).Split(new char[] { ',' });
            // The channel field must be exactly 3 characters and the ID exactly 7. Example:
            // "SI005,0012345" sets MainChs[5].RenreniaNetID to 12345. With no comma, split[1] does
            // not exist and the reply is RunError; a 7-character field that is not a number also
            // ends in RunError.
            if ((split[0].Length != 3) || (split[1].Length != 7)) {
                throw new ErrCodeException(ErrCode.ParamOver);
            }

            int mainCh = int.Parse(split[0]);
            int renreniaNetID = int.Parse(split[1]);
            m_param.MainChs[mainCh].RenreniaNetID = renreniaNetID;

            return CommentEnd;
        }

        /// <summary>
        /// DEのレスポンスを作成
        /// </summary>
        public virtual string ResponseDE(in string command) {
            var split = command.Substring(2).Split(new char[] { ',' });
            string filepath;
            // "0" selects PathMC and "1" selects PathDM. RD and LS23/LS24 pick their folders by
            // their own numbers, so each command's mapping has to be read separately.
            if (split[0] == "0") {
                filepath = m_param.PathMC;
            }
            else if (split[0] == "1") {
                filepath = m_param.PathDM;
            }
            else {
                throw new ErrCodeException(ErrCode.ParamOver);
            }
            // The name is resolved inside the chosen folder. A name that resolves outside it is
            // answered with ParamOver before anything is deleted.
            filepath = FilePathInFolder(filepath, split[1]);
            // File.Delete does not throw for a file that is absent, so deleting a missing name
            // still returns the terminator. A missing folder throws and gives RunError.
            File.Delete(filepath);

            return CommentEnd;
        }

        /// <summary>
        /// LSのレスポンスを作成
        /// </summary>
        public virtual string ResponseLS(in string command) {
            // Selects a listing: 0 gives the channel and monitor settings, 16 the SE switch table,
            // 23 the PathDM files and 24 the PathMC files.
            int type = int.Parse(command.Substring(2));
            switch (type) {
                case 0:// 出力値設定状態
                    return ResponseLS0();

                case 16:// セットアップ状態
                    return ResponseLS16();

                case 23:// ドライブ内ファイル
                    return ResponseLS23();

                case 24:// メモリカード内ファイル
                    return ResponseLS24();

                default:
                    throw new ErrCodeException(ErrCode.ParamOver);
            }
        }

        /// <summary>
        /// LS0のレスポンスを作成
        /// </summary>
        public virtual string ResponseLS0() {
            // LS0 prints FCH and LCH with three digits, then one line per monitor slot. Example:
            // slot 0 with Ch 5, Sub true and Use 1 prints "MH0 005:1 ON ". Sub false prints two
            // spaces instead of ":1", so the columns stay aligned.
            string s = string.Format("FCH  {0:D3}\r\n", m_param.FCH);
            s += string.Format("LCH  {0:D3}\r\n", m_param.LCH);
            for (int i = 0; i < m_param.MonitChs.Length; i++) {
                s += string.Format("MH{0} {1:D3}{2} {3}\r\n",
                    i, m_param.MonitChs[i].Ch,
                    m_param.MonitChs[i].Sub ? ":1" : "  ",
                    m_param.MonitChs[i].Use == 1 ? "ON " : "OFF");
            }

            s += CommentEnd;
            return s;
        }

        /// <summary>
        /// LS16のレスポンスを作成
        /// </summary>
        public virtual string ResponseLS16() {
            string s = string.Empty;
            // Each SE array is read 0-based, so SEA[0] is switch A-1, matching the "- 1" in
            // ResponseSE. The table prints A-1 through D-8, so SEA to SED must each hold at least
            // 8 entries, or this reply becomes RunError.
            s += string.Format("A-1 INITIAL       {0}\r\n", m_param.SEA[0] == 0 ? "DIS " : "ENA ");
            s += string.Format("A-2 LONG CABLE    {0}\r\n", m_param.SEA[1] == 0 ? "NOR " : "LONG");
            s += string.Format("A-3 A/D SPEED     {0}\r\n", m_param.SEA[2] == 0 ? "60ms" : "80ms");
            s += string.Format("A-4                   \r\n");
            s += string.Format("A-5 SYNC Hz       {0}\r\n", m_param.SEA[4] == 0 ? "60Hz" : "50Hz");
            s += string.Format("A-6                   \r\n");
            s += string.Format("A-7                   \r\n");
            s += string.Format("A-8                   \r\n");
            s += string.Format("B-1 POWER-ON PRT  {0}\r\n", m_param.SEB[0] == 0 ? "OFF " : "ON  ");
            s += string.Format("B-2 TIME PRINT    {0}\r\n", m_param.SEB[1] == 0 ? "OFF " : "ON  ");
            s += string.Format("B-3 START COMMENT {0}\r\n", m_param.SEB[2] == 0 ? "OFF " : "ON  ");
            s += string.Format("B-4 FILE NAME PRT {0}\r\n", m_param.SEB[3] == 0 ? "OFF " : "ON  ");
            s += string.Format("B-5                   \r\n");
            s += string.Format("B-6                   \r\n");
            s += string.Format("B-7 PRT TIMEOUT   {0}\r\n", m_param.SEB[6] == 0 ? "OFF " : "ON  ");
            // For the two-way switches 0 selects the first text and any other value the second.
            // For example, SEB[7] = 2 still prints "7".
            s += string.Format("B-8 FEED LINE     {0}\r\n", m_param.SEB[7] == 0 ? "1   " : "7   ");
            s += string.Format("C-1 I/F HEADER    {0}\r\n", m_param.SEC[0] == 0 ? "OFF " : "ON  ");
            s += string.Format("C-2                   \r\n");
            s += string.Format("C-3                   \r\n");
            s += string.Format("C-4                   \r\n");
            s += string.Format("C-5                   \r\n");
            s += string.Format("C-6                   \r\n");
            s += string.Format("C-7 MANUAL DATA   {0}\r\n", m_param.SEC[6] == 0 ? "OFF " : "ON  ");
            // C-8 and D-4 have three outcomes: 0, 1, or "ERR " for any other value. SEC[7] is the
            // same switch that the CK, MQ, ST and IT replies read to choose text lines (0) or
            // comma-separated values.
            s += string.Format("C-8 I/F FORMAT    {0}\r\n", m_param.SEC[7] == 0 ? "TDS " : m_param.SEC[7] == 1 ? "CSV " : "ERR ");
            // D-1 prints "A" for 1 and "B" for every value other than 0 and 1. SED[0] = 0 is also
            // what makes MQ and ST use the upper-case 'M' header.
            s += string.Format("D-1 COMET         {0}\r\n", m_param.SED[0] == 0 ? "NONE" : m_param.SED[0] == 1 ? "A   " : "B   ");
            s += string.Format("D-2                   \r\n");
            s += string.Format("D-3                   \r\n");
            s += string.Format("D-4 FILE FORMAT   {0}\r\n", m_param.SED[3] == 0 ? "TDS " : m_param.SED[3] == 1 ? "CSV " : "ERR ");
            s += string.Format("D-5                   \r\n");
            s += string.Format("D-6                   \r\n");
            s += string.Format("D-7 MOVING AVG    {0}\r\n", m_param.SED[6] == 0 ? "OFF " : "ON  ");
            s += string.Format("D-8                   \r\n");
            s += CommentEnd;
            return s;
        }

        /// <summary>
        /// LS23のレスポンスを作成 ドライブ内ファイル
        /// </summary>
        public virtual string ResponseLS23() {
            return ResponseFileList(m_param.PathDM);
        }

        /// <summary>
        /// LS24のレスポンスを作成 メモリカード内ファイル
        /// </summary>
        public virtual string ResponseLS24() {
            return ResponseFileList(m_param.PathMC);
        }

        /// <summary>
        /// ディレクトリ内のファイルのリストを返す(LS23, 24処理の共通部分)
        /// </summary>
        public virtual string ResponseFileList(in string directory) {
            // Lists all .asc files first, then all .csv files, from the top level of the folder
            // only. Each line holds the name, the last write time in local time and the size in
            // bytes. An empty folder yields just the terminator.
            string s = string.Empty;
            string[] extensions = new string[] { "*.asc", "*.csv" };
            foreach (string extension in extensions) {
                // A missing or unreadable folder throws out of EnumerateFiles, which is outside
                // the per-file try, so the whole reply becomes RunError.
                foreach (string file in Directory.EnumerateFiles(directory, extension, SearchOption.TopDirectoryOnly)) {
                    try {
                        // A file whose details cannot be read is skipped silently and the listing
                        // continues with the rest.
                        FileInfo fileInfo = new FileInfo(file);
                        s += string.Format("{0} {1}  {2} bytes\r\n", fileInfo.Name, fileInfo.LastWriteTime.ToString("yyyy/MM/dd HH:mm:ss"), fileInfo.Length);
                    }
                    catch (Exception) {
                    }
                }
            }

            s += CommentEnd;
            return s;
        }

        /// <summary>
        /// CKのレスポンスを作成
        /// </summary>
        public virtual string ResponseCK(in string command) {
            // Selects a check report by number: 0, 1, 2, 6, 14, 20, 21 and 23. Any other number
            // gives ParamOver.
            int type = int.Parse(command.Substring(2));

            switch (type) {
                case 0:
                    return ResponseCK0();

                case 1:
                    return ResponseCK1();

                case 2:
                    return ResponseCK2();

                case 6:
                    return ResponseCK6();

                case 14:
                    return ResponseCK14();

                case 20:
                    return ResponseCK20();

                case 21:
                    return ResponseCK21();

                case 23:
                    return ResponseCK23();

                default:
                    throw new ErrCodeException(ErrCode.ParamOver);
            }
        }

        /// <summary>
        /// CK0のレスポンスを作成
        /// </summary>
        public virtual string ResponseCK0() {
            string s = string.Empty;
            // SEC[7] = 0 selects text output with one value per line; any other value joins the
            // values with commas. In comma mode the last value is also followed by a comma before
            // the terminator line.
            string end = m_param.SEC[7] == 0 ? "\r\n" : ",";
            // SEB[1] = 1 (B-2 TIME PRINT) prefixes the current local time as the first entry.
            if (m_param.SEB[1] == 1)// 時刻印字
            {
                s += DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + end;
            }
            string s1;
            bool sub = false;
            int mainCh = m_param.FCH;
            // Scintillator channels (SCINTI_TLTS/TLTM/TLTL) print two entries, ":0" then ":1": sub
            // flips on each pass and mainCh advances only once sub is back to false. Example: FCH
            // = 1 and LCH = 2, with channel 1 a scintillator, gives "001:0", "001:1", then "002
            // ".
            while (mainCh <= m_param.LCH) {
                s1 = string.Empty;
                // The flip happens only in text mode. In comma mode every channel, scintillator or
                // not, yields exactly one value.
                if (m_param.SEC[7] == 0)// テキスト形式
                {
                    if (m_param.SEC[0] != 0) {
                        // SEC[0] (C-1 I/F HEADER) adds the one-letter prefix. For this report the
                        // letter is "Z".
                        s1 += "Z";
                    }
                    s1 += string.Format("{0:D3}", mainCh);
                    if (m_param.MainChs[mainCh].SensorTypeS == StaticSensor.SCINTI_TLTS ||
                        m_param.MainChs[mainCh].SensorTypeS == StaticSensor.SCINTI_TLTM ||
                        m_param.MainChs[mainCh].SensorTypeS == StaticSensor.SCINTI_TLTL) {
                        s1 += sub ? ":1" : ":0";
                        sub = !sub;
                    }
                    else {
                        s1 += "  ";
                    }
                }
                // Every channel reports the same fixed reading, whatever its sensor or measured
                // value.
                s += s1 + "+0000160" + end;
                if (!sub) {
                    mainCh++;
                }
            }

            s += CommentEnd;
            return s;
        }

        /// <summary>
        /// CK1のレスポンスを作成
        /// </summary>
        public virtual string ResponseCK1() {
            // Walks the channels exactly like CK0, but uses header "S" and the fixed reading
            // "+0000000".
            string s = string.Empty;
            string end = m_param.SEC[7] == 0 ? "\r\n" : ",";
            if (m_param.SEB[1] == 1)// 時刻印字
            {
                s += DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + end;
            }
            string s1;
            bool sub = false;
            int mainCh = m_param.FCH;
            while (mainCh <= m_param.LCH) {
                s1 = string.Empty;
                if (m_param.SEC[7] == 0)// テキスト形式
                {
                    if (m_param.SEC[0] != 0) {
                        s1 += "S";
                    }
                    s1 += string.Format("{0:D3}", mainCh);
                    if (m_param.MainChs[mainCh].SensorTypeS == StaticSensor.SCINTI_TLTS ||
                        m_param.MainChs[mainCh].SensorTypeS == StaticSensor.SCINTI_TLTM ||
                        m_param.MainChs[mainCh].SensorTypeS == StaticSensor.SCINTI_TLTL) {
                        s1 += sub ? ":1" : ":0";
                        sub = !sub;
                    }
                    else {
                        s1 += "  ";
                    }
                }
                s += s1 + "+0000000" + end;
                if (!sub) {
                    mainCh++;
                }
            }

            s += CommentEnd;
            return s;
        }

        /// <summary>
        /// CK2のレスポンスを作成
        /// </summary>
        public virtual string ResponseCK2() {
            string s = string.Empty;
            string end = m_param.SEC[7] == 0 ? "\r\n" : ",";
            if (m_param.SEB[1] == 1)// 時刻印字
            {
                s += DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + end;
            }
            string s1;
            // Reports one line per group of ten channels by integer division. Example: FCH = 5 and
            // LCH = 23 give groups 0, 1 and 2, printed as "00X", "01X" and "02X" (with header "K"
            // when SEC[0] is set), each followed by " OK".
            for (int mainCh = m_param.FCH / 10; mainCh <= m_param.LCH / 10; mainCh++) {
                s1 = string.Empty;
                if (m_param.SEC[7] == 0)// テキスト形式
                {
                    if (m_param.SEC[0] != 0) {
                        s1 += "K";
                    }
                    s1 += string.Format("{0:D2}X  ", mainCh);
                }
                s += s1 + " OK     " + end;
            }

            s += CommentEnd;
            return s;
        }

        /// <summary>
        /// CK6のレスポンスを作成
        /// </summary>
        public virtual string ResponseCK6() {
            string s = string.Empty;
            string end = m_param.SEC[7] == 0 ? "\r\n" : ",";
            if (m_param.SEB[1] == 1)// 時刻印字
            {
                s += DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + end;
            }
            string s1;
            for (int mainCh = m_param.FCH; mainCh <= m_param.LCH; mainCh++) {
                // Only channels of the eleven sensor types listed here appear; all others are
                // skipped, so the report can be empty apart from the timestamp and terminator.
                if (m_param.MainChs[mainCh].SensorTypeS == StaticSensor.NAIS ||
                    m_param.MainChs[mainCh].SensorTypeS == StaticSensor.NAIB ||
                    m_param.MainChs[mainCh].SensorTypeS == StaticSensor.NW ||
                    m_param.MainChs[mainCh].SensorTypeS == StaticSensor.NK ||
                    m_param.MainChs[mainCh].SensorTypeS == StaticSensor.NGM ||
                    m_param.MainChs[mainCh].SensorTypeS == StaticSensor.ND ||
                    m_param.MainChs[mainCh].SensorTypeS == StaticSensor.NH ||
                    m_param.MainChs[mainCh].SensorTypeS == StaticSensor.NT ||
                    m_param.MainChs[mainCh].SensorTypeS == StaticSensor.SCINTI_TLTS ||
                    m_param.MainChs[mainCh].SensorTypeS == StaticSensor.SCINTI_TLTM ||
                    m_param.MainChs[mainCh].SensorTypeS == StaticSensor.SCINTI_TLTL) {
                    s1 = string.Empty;
                    if (m_param.SEC[7] == 0)// テキスト形式
                    {
                        if (m_param.SEC[0] != 0) {
                            s1 += "B";
                        }
                        s1 += string.Format("{0:D3}", mainCh);
                        if (m_param.MainChs[mainCh].SensorTypeS == StaticSensor.SCINTI_TLTS ||
                            m_param.MainChs[mainCh].SensorTypeS == StaticSensor.SCINTI_TLTM ||
                            m_param.MainChs[mainCh].SensorTypeS == StaticSensor.SCINTI_TLTL) {
                            // Unlike CK0, CK1, ST and IT, a scintillator channel gets a single
                            // ":1" entry here, not a ":0"/":1" pair.
                            s1 += ":1";
                        }
                        else {
                            s1 += "  ";
                        }
                    }
                    s += s1 + " OK     " + end;
                }
            }

            s += CommentEnd;
            return s;
        }

        /// <summary>
        /// CK14のレスポンスを作成
        /// </summary>
        public virtual string ResponseCK14() {
            string s = string.Empty;
            string end = m_param.SEC[7] == 0 ? "\r\n" : ",";
            if (m_param.SEB[1] == 1)// 時刻印字
            {
                s += DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + end;
            }
            string s1;
            for (int mainCh = m_param.FCH; mainCh <= m_param.LCH; mainCh++) {
                // Only the five listed sensor types appear. Each gets the same fixed capacity and
                // resistance text.
                if (m_param.MainChs[mainCh].SensorTypeS == StaticSensor.ILD ||
                    m_param.MainChs[mainCh].SensorTypeS == StaticSensor.APD ||
                    m_param.MainChs[mainCh].SensorTypeS == StaticSensor.PCF ||
                    m_param.MainChs[mainCh].SensorTypeS == StaticSensor.PCS ||
                    m_param.MainChs[mainCh].SensorTypeS == StaticSensor.S0F) {
                    if (m_param.SEC[7] == 0)// テキスト形式
                    {
                        // This report has no header letter: SEC[0] is ignored and text mode prints
                        // just the channel number and three spaces.
                        s1 = string.Format("{0:D3}   ", mainCh);
                    }
                    else {
                        s1 = string.Empty;
                    }
                    s += s1 + "CAP +0000100 UNIT 00 RO +0003000" + end;
                }
            }

            s += CommentEnd;
            return s;
        }

        /// <summary>
        /// CK20のレスポンスを作成
        /// </summary>
        public virtual string ResponseCK20() {
            string s = string.Empty;
            string end = m_param.SEC[7] == 0 ? "\r\n" : ",";
            if (m_param.SEB[1] == 1)// 時刻印字
            {
                s += DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + end;
            }
            string s1;
            for (int mainCh = m_param.FCH; mainCh <= m_param.LCH; mainCh++) {
                // Only RENRENIA channels are reported. Text mode prints a leading space, then the
                // channel number.
                if (m_param.MainChs[mainCh].SensorTypeS == StaticSensor.RENRENIA) {
                    if (m_param.SEC[7] == 0)// テキスト形式
                    {
                        s1 = string.Format(" {0:D3}   ", mainCh);
                    }
                    else {
                        s1 = string.Empty;
                    }
                    // A RenreniaNetID that Function.IsValid rejects is shown as asterisks instead of
                    // digits.
                    if (Function.IsValid(m_param.MainChs[mainCh].RenreniaNetID)) {
                        // The ID is padded to seven digits, so 12345 prints as "0012345", the same
                        // width SI requires when the ID is set.
                        s1 += m_param.MainChs[mainCh].RenreniaNetID.ToString("D7");
                    }
                    else {
                        s1 += "*******";
                    }
                    s += s1 + end;
                }
            }

            s += CommentEnd;
            return s;
        }

        /// <summary>
        /// CK21のレスポンスを作成
        /// </summary>
        public virtual string ResponseCK21() {
            string s = string.Empty;
            string end = m_param.SEC[7] == 0 ? "\r\n" : ",";
            if (m_param.SEB[1] == 1)// 時刻印字
            {
                s += DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + end;
            }
            string s1;
            for (int mainCh = m_param.FCH; mainCh <= m_param.LCH; mainCh++) {
                // Same channel filter and prefix as CK20, but each RENRENIA channel gets the fixed
                // capacity and resistance text instead of its ID.
                if (m_param.MainChs[mainCh].SensorTypeS == StaticSensor.RENRENIA) {
                    if (m_param.SEC[7] == 0)// テキスト形式
                    {
                        s1 = string.Format(" {0:D3}   ", mainCh);
                    }
                    else {
                        s1 = string.Empty;
                    }
                    s += s1 + "CAP +0000100 UNIT 00 RO +0003000" + end;
                }
            }

            s += CommentEnd;
            return s;
        }

        /// <summary>
        /// CK23のレスポンスを作成
        /// </summary>
        public virtual string ResponseCK23() {
            string s = string.Empty;
            string end = m_param.SEC[7] == 0 ? "\r\n" : ",";
            if (m_param.SEB[1] == 1)// 時刻印字
            {
                s += DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + end;
            }
            string s1;
            for (int mainCh = m_param.FCH; mainCh <= m_param.LCH; mainCh++) {
                if (m_param.MainChs[mainCh].SensorTypeS == StaticSensor.RENRENIA) {
                    if (m_param.SEC[7] == 0)// テキスト形式
                    {
                        // The "K" prefix is always written in text mode, whether or not SEC[0] is
                        // set.
                        s1 = string.Format("K{0:D3}   ", mainCh);
                    }
                    else {
                        s1 = string.Empty;
                    }
                    // Any ID that Function.IsValid accepts reports the same fixed reading;
                    // otherwise the 8-character asterisk field is printed, the same width as the
                    // reading.
                    if (Function.IsValid(m_param.MainChs[mainCh].RenreniaNetID)) {
                        s1 += "+0010000";
                    }
                    else {
                        s1 += "********";
                    }
                    s += s1 + end;
                }
            }

            s += CommentEnd;
            return s;
        }

        /// <summary>
        /// MQのレスポンスを作成
        /// </summary>
        public virtual string ResponseMQ(in string command) {
            // A bare "MQ" reads monitor slot 0. Only the upper bound is checked, so a negative
            // number passes here and then fails on the array index with RunError.
            int monitorNum = 0;
            if (command.Length > 2) {
                monitorNum = int.Parse(command.Substring(2));
            }
            if (monitorNum >= m_param.MonitChs.Length) {
                throw new ErrCodeException(ErrCode.ParamOver);
            }

            string s = string.Empty;
            if (m_param.SEC[7] == 0)//テキスト形式
            {
                // The channel comes from the monitor slot, set by MH, and is used unchecked as a
                // MainChs index; a channel outside the array gives RunError.
                int mainCh = m_param.MonitChs[monitorNum].Ch;
                bool sub = m_param.MonitChs[monitorNum].Sub;
                if (m_param.SEC[0] != 0)//ヘッダ付加
                {
                    // The header letter is 'D' when ME is 0 or the channel is in Count mode.
                    // Otherwise it is 'M' when SED[0] is 0 and 'm' when it is not. Example: ME =
                    // 1, an Analog channel 5 that is not a scintillator, SED[0] = 0 and MeasData
                    // 160 give "M005  +0000160".
                    if (m_param.ME == 0
                        || m_param.MainChs[mainCh].MajorType == MajorMode.Count)
                    {
                        s += "D";
                    }
                    else {
                        if (m_param.SED[0] == 0)
                        {
                            s += "M";
                        }
                        else {
                            s += "m";
                        }
                    }
                }
                s += string.Format("{0:D3}", mainCh);
                if (m_param.MainChs[mainCh].SensorTypeS == StaticSensor.SCINTI_TLTS ||
                    m_param.MainChs[mainCh].SensorTypeS == StaticSensor.SCINTI_TLTM ||
                    m_param.MainChs[mainCh].SensorTypeS == StaticSensor.SCINTI_TLTL) {
                    // The ":0"/":1" suffix comes from the slot's Sub flag, not from an alternating
                    // walk as in ST.
                    s += sub ? ":1" : ":0";
                }
                else {
                    s += "  ";
                }
            }
            // In comma mode (SEC[7] not 0) the reply is only the 8-character measurement field,
            // with no channel label.
            s += MeasString();
            // MQ is the one non-error reply here that ends with a bare CR/LF instead of
            // CommentEnd.
            s += "\r\n";

            return s;
        }

        /// <summary>
        /// STのレスポンスを作成
        /// </summary>
        public virtual string ResponseST(in string command) {
            string s = string.Empty;
            string end = m_param.SEC[7] == 0 ? "\r\n" : ",";
            if (m_param.SEB[1] == 1)//時刻印字
            {
                s += DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + end;
            }
            string s1;
            bool sub = false;
            // The measurement string is built once, so every channel and sub entry in this report
            // shows the same value.
            var meas = MeasString();
            int mainCh = m_param.FCH;
            while (mainCh <= m_param.LCH) {
                s1 = string.Empty;
                if (m_param.SEC[7] == 0)// テキスト形式
                {
                    if (m_param.SEC[0] != 0)// ヘッダ付加
                    {
                        // The header letter is chosen per channel by the same rule as MQ, so
                        // channels in Count mode show 'D' while Analog channels next to them show
                        // 'M' or 'm'.
                        if (m_param.ME == 0
                            || m_param.MainChs[mainCh].MajorType == MajorMode.Count)
                        {
                            s1 += "D";
                        }
                        else {
                            if (m_param.SED[0] == 0)
                            {
                                s1 += "M";
                            }
                            else {
                                s1 += "m";
                            }
                        }
                    }
                    s1 += string.Format("{0:D3}", mainCh);
                    if (m_param.MainChs[mainCh].SensorTypeS == StaticSensor.SCINTI_TLTS ||
                        m_param.MainChs[mainCh].SensorTypeS == StaticSensor.SCINTI_TLTM ||
                        m_param.MainChs[mainCh].SensorTypeS == StaticSensor.SCINTI_TLTL) {
                        s1 += sub ? ":1" : ":0";
                        sub = !sub;
                    }
                    else {
                        s1 += "  ";
                    }
                }
                // The channel walk and the scintillator ":0"/":1" pairing are the same as in CK0,
                // including one entry per channel in comma mode.
                s += s1 + meas + end;
                if (!sub) {
                    mainCh++;
                }
            }

            s += CommentEnd;
            return s;
        }

        /// <summary>
        /// ITのレスポンスを作成
        /// </summary>
        public virtual string ResponseIT(in string command) {
            string s = string.Empty;
            string end = m_param.SEC[7] == 0 ? "\r\n" : ",";
            if (m_param.SEB[1] == 1)// 時刻印字
            {
                s += DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + end;
            }
            string s1;
            bool sub = false;
            // Same walk and shared measurement value as ST. Only the header differs: always "I",
            // with no ME or mode check.
            var meas = MeasString();
            int mainCh = m_param.FCH;
            while (mainCh <= m_param.LCH) {
                s1 = string.Empty;
                if (m_param.SEC[7] == 0)// テキスト形式
                {
                    if (m_param.SEC[0] != 0)// ヘッダ付加
                    {
                        s1 += "I";
                    }
                    s1 += string.Format("{0:D3}", mainCh);
                    if (m_param.MainChs[mainCh].SensorTypeS == StaticSensor.SCINTI_TLTS ||
                        m_param.MainChs[mainCh].SensorTypeS == StaticSensor.SCINTI_TLTM ||
                        m_param.MainChs[mainCh].SensorTypeS == StaticSensor.SCINTI_TLTL) {
                        s1 += sub ? ":1" : ":0";
                        sub = !sub;
                    }
                    else {
                        s1 += "  ";
                    }
                }
                s += s1 + meas + end;
                if (!sub) {
                    mainCh++;
                }
            }

            s += CommentEnd;
            return s;
        }

        /// <summary>
        /// RDのレスポンスを作成
        /// </summary>
        public virtual string ResponseRD(in string command) {
            var split = command.Substring(2).Split(new char[] { ',' });
            // Expects a folder number and a file name, for example "RD0,data.csv". With no comma,
            // split[1] does not exist and the reply is RunError.
            int dir = int.Parse(split[0]);
            string filename = split[1];

            // Here 0 selects PathDM and any other number selects PathMC, which is the reverse of
            // DE's numbering. A name that resolves outside the folder is answered with ParamOver.
            string filepath = FilePathInFolder(dir == 0 ? m_param.PathDM : m_param.PathMC, filename);
            using (FileStream st = new FileStream(filepath, FileMode.Open, FileAccess.Read, FileShare.Read)) {
                using (StreamReader sr = new StreamReader(filepath, System.Text.Encoding.ASCII)) {
                    // The file's text is returned as-is, decoded as ASCII, with no CommentEnd
                    // appended. A missing file throws and gives RunError.
                    return sr.ReadToEnd();
                }
            }
        }

        /// <summary>
        /// フォルダ内のファイルのパスを返す(フォルダ外を指す場合はエラー)
        /// </summary>
        private static string FilePathInFolder(string directory, string filename) {
            // Both paths go through GetFullPath so ".." segments are resolved before comparing.
            // The root always ends in a directory separator, so a sibling folder whose name starts with the
            // same text (for example "data2" next to "data") fails the prefix test.
            string root = Path.GetFullPath(directory + "\\");
            // Adds the separator only if GetFullPath did not keep the one already appended, so
            // root ends in exactly one separator.
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString())) {
                root += Path.DirectorySeparatorChar;
            }
            string filepath = Path.GetFullPath(directory + "\\" + filename);
            // The length test also rejects an empty name or ".", which resolve to the folder
            // itself. Example: folder "C:\data" with "..\x.csv" resolves to "C:\x.csv", which does
            // not start with "C:\data\" and gets ParamOver. The comparison ignores case, like
            // Windows paths.
            if (filepath.Length <= root.Length || !filepath.StartsWith(root, StringComparison.OrdinalIgnoreCase)) {
                throw new ErrCodeException(ErrCode.ParamOver);
            }
            return filepath;
        }
    }
}
