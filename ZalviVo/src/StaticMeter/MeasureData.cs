/*
 * Models static meter configuration and drives a meter through text commands. MeterSwitch holds a
 * meter's switch settings and MeasureResponse holds one monitoring read-out. MeterStaticBase owns
 * the interface, the channel lists and the channel ranges; its two subclasses add a model check on
 * connect, fixed setting commands, and switching of memory, card and printer output. A caller
 * connects with DoConnect, writes settings with DoWriteSetting, then switches between
 * DoPreMeasurement and DoMonitor. These share m_doMonitor and NowChArea to track whether the meter
 * is measuring or monitoring and which range array was last sent. Every command goes out with CR
 * LF appended.
 */
using System;
using System.Text;
using System.IO;
using System.Diagnostics;
using Extensions;
using System.Threading;

namespace ZalviVo.StaticMeter
{
    #region [MeterSwitch]
    /// <summary>
    /// 测量器切换器类
    /// </summary>
    public class MeterSwitch : ICloneable
    {
        /// <summary>对象以下型号用</summary>
        public int PowerFreq;
        /// <summary>对象以下型号用</summary>
        public int Comet;
        /// <summary>对象以下型号用</summary>
        public int FileType;
        /// <summary>对象以下型号用</summary>
        public int SimpleMeas;
        /// <summary>对象以下型号用</summary>
        public int DataMem;
        /// <summary>对象以下型号用</summary>
        public int MemCard;
        /// <summary>对象以下型号用</summary>
        public int Monitor;
        /// <summary>对象以下型号用</summary>
        public int Printer;

        /// <summary>
        /// 复制此实例
        /// </summary>
        /// <returns>复制所得到的实例</returns>
        public object Clone()
        {
            // All the fields are ints, so the memberwise copy is a fully independent copy.
            return this.MemberwiseClone();
        }
    }
    #endregion

    #region [MeasureResponse]
    /// <summary>
    /// 测量器 AD 资料读取值类
    /// </summary>
    public class MeasureResponse : ICloneable
    {
        /// <summary>资料取得时间</summary>
        public DateTime Time;
        /// <summary>主通道配列</summary>
        public double[] MainChArray;
        /// <summary>副通道配列</summary>
        public double[] SubChArray;
        /// <summary>外部通道配列</summary>
        public double[] ExtChArray;

        /// <summary>
        /// 初始化 MeasureResponse 类的新实例
        /// </summary>
        /// <param name="countMain">主通道个数</param>
        /// <param name="countSub">副通道个数</param>
        /// <param name="countExt">外部通道个数</param>
        public MeasureResponse(int countMain, int countSub, int countExt)
        {
            // The three arrays are indexed by channel number when a monitor reply is parsed, so
            // each count must exceed the highest channel number of its kind that the meter
            // reports.
            MainChArray = new double[countMain];
            SubChArray = new double[countSub];
            ExtChArray = new double[countExt];
            // Fills every slot with Double.MinValue so that an unread channel can be told apart
            // from a measured value.
            Initial();
        }

        /// <summary>
        /// 复制此实例
        /// </summary>
        /// <returns>复制所得到的实例</returns>
        public object Clone()
        {
            // MemberwiseClone would share the three arrays, so each one is cloned. Filling the
            // copy later cannot then change the original's values.
            MeasureResponse mar = this.MemberwiseClone() as MeasureResponse;
            mar.MainChArray = (double[])MainChArray.Clone();
            mar.SubChArray = (double[])SubChArray.Clone();
            mar.ExtChArray = (double[])ExtChArray.Clone();

            return mar;
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public void Initial()
        {
            // DateTime.MinValue in Time and Double.MinValue in every slot mark the response as not
            // yet filled. DoMonitor calls this before each parse, so a channel missing from a
            // reply keeps this marker.
            Time = DateTime.MinValue;
            for (int i = 0; i < MainChArray.Length; i++)
            {
                MainChArray[i] = Double.MinValue;
            }
            for (int j = 0; j < SubChArray.Length; j++)
            {
                SubChArray[j] = Double.MinValue;
            }
            for (int k = 0; k < ExtChArray.Length; k++)
            {
                ExtChArray[k] = Double.MinValue;
            }
        }
    }
    #endregion

    #region [MeterStaticBase]
    /// <summary>
    /// 静态数据记录器基类
    /// </summary>
    public class MeterStaticBase : ICloneable, IStreamRW
    {
        /// <summary>获取或设置通讯接口类型</summary>
        public InterfaceType IFType;
        /// <summary>获取或设置通讯接口参数</summary>
        public InterfaceParam IFParam;
        /// <summary>获取或设置主通道配置集合</summary>
        public ListEx<ChMain> MainChs;
        /// <summary>获取或设置副通道配置集合</summary>
        public ListEx<ChSub> SubChs;
        /// <summary>获取或设置外部通道配置集合</summary>
        public ListEx<ChStatic> ExtChs;
        /// <summary>获取或设置测量器切换器集合</summary>
        public MeterSwitch Switch;

        /// <summary>获取或设置目前记录通道范围</summary>
        public int[] RecodeChArea;
        /// <summary>获取或设置目前测量通道范围</summary>
        public int[] NowChArea;

        /// <summary>获取测量器名称</summary>
        public virtual string Name
        {
            get { return "MeterStaticBase"; }
        }

        /// <summary>获取产品测量通道编号最小值</summary>
        public virtual int MinMainCh
        {
            get { return 0; }
        }
        /// <summary>获取产品测量通道编号最大值</summary>
        public virtual int MaxMainCh
        {
            get { return 999; }
        }
        /// <summary>获取可使用测量仪的种类</summary>
        public virtual MeterType UseMeter
        {
            get { return MeterType.Static; }
        }
        /// <summary>获取是否已与测量器连线中机能</summary>
        public bool IsEnableInterface
        {
            get { return m_enableInterface; }
        }
        /// <summary>获取或设置是否在监视用</summary>
        protected bool m_doMonitor;
        /// <summary>获取或设置通讯接口类</summary>
        protected InterfaceBase Interface;
        /// <summary>获取或设置固件版本</summary>
        public Version RomVersion;
        /// <summary>获取或设置是否能连线</summary>
        protected bool m_enableInterface;

        #region [クラスを初期化]
        /// <summary>
        /// 初始化 MeterStaticBase 类的新实例。
        /// </summary>
        public MeterStaticBase()
        {
            // Starts on LAN with a fresh InterfaceParam and no channel lists, switch settings,
            // ranges or interface. The lists and Switch must be assigned, for example through
            // CloneChObject and CloneMeterSwitch, before AddUse or DoWriteSetting can run.
            this.IFType = InterfaceType.LAN;
            this.IFParam = new InterfaceParam();
            this.MainChs = null;
            this.SubChs = null;
            this.ExtChs = null;
            this.Switch = null;
            this.RecodeChArea = null;
            this.NowChArea = null;

            this.m_doMonitor = false;
            this.Interface = null;
            this.RomVersion = null;
            this.m_enableInterface = false;

        }
        #endregion

        #region [複製此實例方法]
        /// <summary>
        /// 复制此实例方法
        /// </summary>
        public virtual object Clone()
        {
            // The memberwise copy shares Interface with the original, and this clone keeps that
            // shared connection. IFParam, the channel lists, Switch and RomVersion are cloned
            // again, and any of the latter four that is null stays null.
            MeterStaticBase msb = this.MemberwiseClone() as MeterStaticBase;
            msb.IFParam = (InterfaceParam)this.IFParam.Clone();
            msb.MainChs = (this.MainChs != null ) ? this.MainChs.Clone() as ListEx<ChMain> : null;
            msb.SubChs = (this.SubChs != null) ? this.SubChs.Clone() as ListEx<ChSub> : null;
            msb.ExtChs = (this.ExtChs != null) ? this.ExtChs.Clone() as ListEx<ChStatic> : null;
            msb.Switch = (this.Switch != null) ? this.Switch.Clone() as MeterSwitch : null;
            msb.RomVersion = (this.RomVersion != null) ? (Version)this.RomVersion.Clone() : null;
            return msb;
        }

        /// <summary>
        /// 复制对方机能
        /// </summary>
        /// <param name="sur">复制源</param>
        public virtual void Copy(object sur)
        {
            // Any source that is not a MeterStaticBase is ignored.
            MeterStaticBase msb = sur as MeterStaticBase;
            if (msb == null)
            {
                return;
            }
            // Interface is taken by reference, so both objects then drive the same connection.
            // RecodeChArea, NowChArea, m_doMonitor and m_enableInterface are not copied and keep
            // this object's values.
            this.IFType  = msb.IFType;
            this.IFParam = (InterfaceParam)msb.IFParam.Clone();
            this.MainChs = (msb.MainChs != null) ? msb.MainChs.Clone() as ListEx<ChMain> : null;
            this.SubChs = (msb.SubChs != null) ? msb.SubChs.Clone() as ListEx<ChSub> : null;
            this.ExtChs = (msb.ExtChs != null) ? msb.ExtChs.Clone() as ListEx<ChStatic> : null;
            this.Switch = (msb.Switch != null) ? msb.Switch.Clone() as MeterSwitch : null;
            this.Interface = msb.Interface;
            this.RomVersion = (msb.RomVersion != null) ? (Version)msb.RomVersion.Clone() : null;
        }

        /// <summary>
        /// 复制通道实例
        /// </summary>
        /// <param name="main">主通道</param>
        /// <param name="sub">副通道</param>
        /// <param name="ext">外部通道</param>
        public void CloneChObject(ListEx<ChMain> main, ListEx<ChSub> sub, ListEx<ChStatic> ext)
        {
            // Each argument must be non-null, because Clone is called on it directly.
            this.MainChs = main.Clone() as ListEx<ChMain>;
            this.SubChs = sub.Clone() as ListEx<ChSub>;
            this.ExtChs = ext.Clone() as ListEx<ChStatic>;
        }

        /// <summary>
        /// 复制测量器切换实例
        /// </summary>
        /// <param name="sw">测量器切换</param>
        public void CloneMeterSwitch(MeterSwitch sw)
        {
            this.Switch = sw.Clone() as MeterSwitch;
        }

        /// <summary>
        /// 按指定的通道个数添加
        /// </summary>
        /// <param name="arMain">主通道</param>
        /// <param name="arSub">副通道</param>
        /// <param name="arExt">外部通道</param>
        public void AddUse(int[] arMain, int[] arSub, int[] arExt)
        {
            // Only sets Use to true for the listed channel numbers. Numbers that match no channel
            // are skipped, and channels already in use are never cleared. All three lists and all
            // three arrays must be non-null.
            ChMain chm;
            ChSub chs;
            ChStatic che;

            for (int i = 0; i < arMain.Length; i++)
            {
                // Find runs the delegate at once, while i still holds the current index, so each
                // lookup compares against the intended number.
                chm = this.MainChs.Find(delegate(ChMain item) { return item.Ch == arMain[i]; });
                if (chm != null)
                {
                    chm.Use = true;
                }
            }
            for (int i = 0; i < arSub.Length; i++)
            {
                chs = this.SubChs.Find(delegate(ChSub item) { return item.Ch == arSub[i]; });
                if (chs != null)
                {
                    chs.Use = true;
                }
            }
            for (int i = 0; i < arExt.Length; i++)
            {
                che = this.ExtChs.Find(delegate(ChStatic item) { return item.Ch == arExt[i]; });
                if (che != null)
                {
                    che.Use = true;
                }
            }
        }
        #endregion

        #region [ストリームに書き込む]
        /// <summary>
        /// 将本身写到文件流机能
        /// </summary>
        /// <param name="stream">输出文件流</param>
        public void WriteStream(Stream stream)
        {
            // Only the interface type, as a 16-bit value, and the interface parameters are stored.
            // The channel lists, switch settings and ranges are not part of this stream.
            using (BinaryWriter writer = new BinaryWriter(stream, Encoding.Unicode, true))
            {
                writer.Write((short)this.IFType);
                // IFParam writes to the same stream right after the type value. This works because
                // this writer leaves the stream open.
                this.IFParam.WriteStream(stream);
            }
        }
        #endregion

        #region [ストリームから読み込む]
        /// <summary>
        /// 从文件流读取本身机能
        /// </summary>
        /// <param name="stream">输入文件流</param>
        /// <param name="version">文件流对应数据版本</param>
        public void ReadStream(Stream stream, Version version)
        {
            using (BinaryReader reader = new BinaryReader(stream, Encoding.Unicode, true))
            {
                // Reads the 16-bit type and then lets IFParam read its own part, in the same order
                // WriteStream used.
                this.IFType = (InterfaceType)reader.ReadInt16();
                this.IFParam.ReadStream(stream,version);
            }
        }
        #endregion

        #region [指令系]
        /// <summary>
        /// 通讯端口向测量器写入指令后, 从通讯端口读达一行
        /// </summary>
        /// <param name="command">传送指令</param>
        protected void WriteReadLine(in string command)
        {
            // Sends the command with CR LF appended and consumes one reply line without looking at
            // it, so the next read starts at the next reply.
            this.Interface.Write(command + "\r\n");
            this.Interface.ReadLine();
        }

        /// <summary>
        /// 通讯端口向测量器写入指令后, 从通讯端口读达到最后
        /// </summary>
        /// <param name="command">传送指令</param>
        protected string WriteReadEnd(in string command)
        {
            // Sends the command and returns everything the interface reads until it reports the
            // end. The status and version commands use this to get their multi-line replies.
            this.Interface.Write(command + "\r\n");
            return this.Interface.ReadToEnd();
        }
        #endregion

        #region [通信功能]
        /// <summary>
        /// 与测量器取得连线
        /// </summary>
        public virtual void DoConnect()
        {
            try
            {
                // Any earlier interface is closed first, so reconnecting never leaves two open
                // links.
                this.DoClose();
                this.Interface = InterfaceBase.CreateInterface(this.IFType);
                this.Interface.Connect(this.IFParam);
                // The flag is raised only once Connect has returned without throwing.
                this.m_enableInterface = true;
            }
            catch (Exception)
            {
                // On failure the partial interface is closed, which leaves the flag false and
                // Interface null, and the exception is rethrown to the caller.
                this.DoClose();
                throw;
            }
        }

        /// <summary>
        /// 关闭与测量器的通讯连接
        /// </summary>
        public virtual void DoClose()
        {
            // RomVersion is cleared only when an interface existed. Calling this with no interface
            // just clears the flag.
            this.m_enableInterface = false;
            if (this.Interface != null)
            {
                this.Interface.Close();
                this.Interface = null;
                this.RomVersion = null;
            }
        }

        #endregion

        //-------------------------------------------------------------------------------
        #region 测量器设置写入
        /// <summary>
        /// 测量器设置写入
        /// </summary>
        public virtual void DoWriteSetting()
        {
            // The range is written first, then the switch settings, static sensor types, switch
            // boxes, major mode and net IDs. This needs MainChs and SubChs to be non-null.
            this.DoRecodeChArea();
            this.DoMeterSwitch();
            this.DoSensorType();
            this.DoBoxType();
            this.DoMajorType();
            this.DoRenreniaNetID();
        }

        /// <summary>
        /// 测量器切换装置设置
        /// </summary>
        public virtual void DoMeterSwitch()
        {
        }

        /// <summary>
        /// 使用通道范围向测量器写入
        /// </summary>
        public virtual void DoRecodeChArea()
        {
            if (this.RecodeChArea == null)
            {
                // The range starts as {Int32.MaxValue, Int32.MinValue} and then takes the smallest
                // and largest numbers among the used main and sub channels. With main channels 3
                // and 8 and sub channel 1 in use, it becomes {1, 8}. With no channel in use, the
                // starting pair is what gets sent.
                this.RecodeChArea = new int[2] { Int32.MaxValue, Int32.MinValue };
                foreach (ChMain cm in this.MainChs)
                {
                    if (cm.Use)
                    {
                        this.RecodeChArea[0] = Math.Min(this.RecodeChArea[0], cm.Ch);
                        this.RecodeChArea[1] = Math.Max(this.RecodeChArea[1], cm.Ch);
                    }
                }
                foreach (ChSub cs in this.SubChs)
                {
                    if (cs.Use)
                    {
                        this.RecodeChArea[0] = Math.Min(this.RecodeChArea[0], cs.Ch);
                        this.RecodeChArea[1] = Math.Max(this.RecodeChArea[1], cs.Ch);
                    }
                }
            }
            // A range computed once is cached in RecodeChArea and reused by later calls.
            string command = string.Format("FH{0}",this.RecodeChArea[0]);
            this.WriteReadLine(in command);
            command = string.Format("LH{0}",this.RecodeChArea[1]);
            this.WriteReadLine(command);
            // NowChArea is set to the same array reference. Later checks compare references, so
            // this counts as the range already present on the meter.
            this.NowChArea = this.RecodeChArea;
        }

        private void DoSensorType()
        {
            // Groups consecutive used main channels that share a sensor type into runs and sends
            // one range per run. For example, with channel 0 and 1 type A, channel 2 type B,
            // channel 3 unused and channel 4 type A, it sends 0–1 as A, 2–2 as B and 4–4 as A.
            int ls = 0;
            int le = 0;
            StaticSensor ss = StaticSensor.Nothing;
            for (int i = 0; i < this.MainChs.Count; i++)
            {
                if (this.MainChs[i].Use)
                {
                    if (ss != this.MainChs[i].SensorTypeS)
                    {
                        // On the first used channel, ss is still Nothing, so this call returns
                        // without sending and only closes an empty run.
                        this.DoSensorType(ls, le, ss);
                        ss = this.MainChs[i].SensorTypeS;
                        ls = le = this.MainChs[i].Ch;
                    }
                    else
                    {
                        // A used channel of the same type extends the run. A used channel whose
                        // type is Nothing forms runs that the overload ignores.
                        le = this.MainChs[i].Ch;
                    }
                }
                else if (ss != StaticSensor.Nothing)
                {
                    // An unused channel ends the current run, so the next used channel starts a
                    // new run even if it has the same type.
                    this.DoSensorType(ls, le, ss);
                    ss = StaticSensor.Nothing;
                }
            }
            // Sends the run that is still open when the list ends.
            if (ss != StaticSensor.Nothing)
            {
                this.DoSensorType(ls, le, ss);
            }
        }
        /// <summary>
        /// Sends the first channel, the last channel and then the sensor code, as the integer that
        /// CommonAttribute.GetParamInt returns for the type. Runs typed Nothing send nothing.
        /// </summary>
        private void DoSensorType(int from, int to, StaticSensor ssm)
        {
            if (ssm == StaticSensor.Nothing)
            {
                return;
            }
            //测量通道指定
            string command = string.Format("FM{0}",from);
            this.WriteReadLine(in command);
            command = string.Format("TO{0}",to);
            this.WriteReadLine(in command);
            command = string.Format("SS{0}",CommonAttribute.GetParamInt(ssm));
            this.WriteReadLine(in command);
        }

        private void DoBoxType()
        {
            for (int i = 0; i < this.MainChs.Count; i++)
            {
                if ((this.MainChs[i].Use) && (this.MainChs[i].BoxType != SwitchBox.Nothing))
                {
                    // The integer division rounds down to a block of ten, so channel 23 gives the
                    // range 20 to 29, and the box type of that channel is sent for the whole
                    // block.
                    int cf = this.MainChs[i].Ch / 10 * 10;
                    int ct = cf + 9;
                    string command = string.Format("FM{0}",cf);
                    this.WriteReadLine(in command);
                    command = string.Format("TO{0}",ct);
                    this.WriteReadLine(in command);
                    command =string.Format("BX{0}",CommonAttribute.GetParamInt(this.MainChs[i].BoxType));
                    this.WriteReadLine(in command);
                    i = ct;
                }
            }
        }

        private void DoMajorType()
        {
            // Scans the used channels first. Any Major channel leads to ME followed by one range
            // command per run, and those runs include any Direct channels. Only Direct channels
            // lead to a single DR. No Major or Direct channel means nothing is sent.
            bool limitedInput      = false;
            bool directMeasurement = false;
            foreach (ChMain cm in this.MainChs)
            {
                if ( cm.Use )
                {
                    if ( cm.MajorType == MajorMode.Major )
                    {
                        limitedInput = true;
                    }
                    if (cm.MajorType == MajorMode.Direct )
                    {
                        directMeasurement = true;
                    }
                }
            }
            if ((limitedInput == false)&&(directMeasurement==false))
                return;

            if ( limitedInput )
            {
                string command = "ME";
                this.WriteReadLine(in command);
                //限制输入
                int ls = 0;
                int le = 0;
                // Builds runs in the same way as DoSensorType: a type change or an unused channel
                // closes the current run, and runs typed Nothing are ignored by DoLimitedDirect.
                MajorMode mm = MajorMode.Nothing;
                for (int i = 0; i < this.MainChs.Count; i++)
                {
                    if (this.MainChs[i].Use)
                    {
                        if (mm != this.MainChs[i].MajorType)
                        {
                            this.DoLimitedDirect(ls, le, mm);
                            mm = this.MainChs[i].MajorType;
                            ls = le = this.MainChs[i].Ch;
                        }
                        else
                        {
                            le = this.MainChs[i].Ch;
                        }
                    }
                    else if (mm != MajorMode.Nothing)
                    {
                        this.DoLimitedDirect(ls, le, mm);
                        mm = MajorMode.Nothing;
                    }
                }
                if (mm != MajorMode.Nothing)
                {
                    this.DoLimitedDirect(ls, le, mm);
                    return;
                }
            }
            else
            {
                // Reached only when at least one used channel is Direct and none is Major.
                string command = "DR";
                this.WriteReadLine(in command);
            }
        }
        /// <summary>
        /// Sends the first and last channel of the run, followed by LD with the mode's integer from
        /// CommonAttribute.GetParamInt.
        /// </summary>
        private void DoLimitedDirect(int from, int to, MajorMode type)
        {
            if (type == MajorMode.Nothing)
            {
                return;
            }
            //测量通道指定
            string command = string.Format("FM{0}",from);
            this.WriteReadLine(in command);
            command = string.Format("TO{0}",to);
            this.WriteReadLine(in command);
            command = string.Format("LD{0}",CommonAttribute.GetParamInt(type));
            this.WriteReadLine(in command);
        }

        private void DoRenreniaNetID()
        {
            for (int i = 0; i < this.MainChs.Count; i++)
            {
                if ((this.MainChs[i].Use)&&(Function.IsValid(this.MainChs[i].RenreniaNetID)))
                {
                    // The channel is zero-padded to three digits and the net ID to seven. Channel
                    // 5 with ID 1234 sends SI005,0001234.
                    string command = string.Format("SI{0:D3},{1:D7}",this.MainChs[i].Ch,this.MainChs[i].RenreniaNetID);
                    this.WriteReadLine(in command);
                }
            }
        }
        #endregion

        /// <summary>
        /// 准备测量前
        /// </summary>
        public virtual void DoPreMeasurement()
        {
            // The base version sends nothing. It only marks the measurement state and points
            // NowChArea at the recording range.
            this.m_doMonitor = false;
            this.NowChArea   = this.RecodeChArea;
        }

        /// <summary>
        /// 准备监视前
        /// </summary>
        /// <param name="chArea">范围</param>
        protected virtual void DoPreMonitor(int[] chArea)
        {
            // Records the monitor state and the range array. DoMonitor compares that array by
            // reference on its next call.
            this.m_doMonitor = true;
            this.NowChArea   = chArea;
        }

        #region [測定処理]
        /// <summary>
        /// 监视测量
        /// </summary>
        /// <param name="chArea">范围</param>
        /// <param name="value">测量值</param>
        public virtual void DoMonitor(int[] chArea, MeasureResponse value)
        {
            // The first monitor call, after a measurement or on a fresh instance, switches the
            // instrument into monitor mode; a later call with another range array sends that range.
            if(!m_doMonitor || this.NowChArea != chArea)
            {
                DoPreMonitor(chArea);
            }

            string   response;
            double[] target;
            int      itemch;
            int      pos;

            //---------------------------------------------
            string command = "ST";
            // ST returns the whole reply. Its first line is skipped, and each later line holds one
            // channel reading until a line that starts with E.
            response = this.WriteReadEnd(in command);
            // Resets the target before parsing, so channels absent from this reply read
            // Double.MinValue rather than older values.
            value.Initial();
            // pos starts just after the first CR LF. Each record is read at fixed offsets, and the
            // search for the next CR begins 14 characters in, past the record body. A record
            // x012y0+01.2345 gives channel 12, flag 0 and value text +01.2345.
            for (pos = response.IndexOf('\r') + 2; response[pos] != 'E'; pos = response.IndexOf('\r', pos + 14) + 2)
            {
                // The channel number is used directly as an array index, so the arrays must be
                // long enough for it.
                itemch = int.Parse(response.Substring(pos + 1, 3));

                // A flag character of 1 routes the value to the sub-channel array. Any other
                // character routes it to the main-channel array.
                if (response[pos + 5] == '1')
                {
                    target = value.SubChArray;
                }
                else
                {
                    target = value.MainChArray;
                }
                // The eight-character value is parsed with the current culture. Text that cannot
                // be parsed, such as a non-numeric field, stores Double.MaxValue, so a failed
                // reading is distinct from an unread channel.
                if (!Double.TryParse(response.Substring(pos + 6, 8), out target[itemch]))
                    target[itemch] = Double.MaxValue;
            }
            // The timestamp is the local time after parsing, not the time the meter took the
            // reading.
            value.Time = DateTime.Now;
        }
        #endregion
    }
    #endregion

    #region [MeterTds530]
    /// <summary>
    /// 温度測定器
    /// </summary>
    public class MeterTds530 : MeterStaticBase
    {
        /// <summary>获取测量器名称</summary>
        public override string Name
        {
            get { return "TDS-530"; }
        }

        #region [構築・解放]
        /// <summary>
        /// 与测量器取得连线
        /// </summary>
        public override void DoConnect()
        {
            // The base connect opens the interface first. Any failure below closes it again and
            // rethrows, so a wrong model or a malformed reply never leaves a live connection.
            base.DoConnect();
            try
            {
                //VS指令特别操作
                this.Interface.Timeout = 10000;
                string command = "VS";
                string receive = this.WriteReadEnd(in command);
                // The VS reply has to contain this model's Name, or the connection is refused with
                // the localized wrong-meter message.
                if (receive.IndexOf(this.Name) < 0)
                {
                    throw new Exception(string.Format(ZalviVo.Properties.Resources.ErrUseMeter, this.Name));
                }
                // The version text runs from "Main" to the next CR LF. The other model looks for
                // "MAIN" in upper case, so the match is case-sensitive and differs by model.
                int sp = receive.IndexOf("Main");
                if (sp < 0)
                {
                    throw new Exception(string.Format(ZalviVo.Properties.Resources.ErrResFormat, "VS", receive));
                }
                int ep = receive.IndexOf("\r\n", sp);
                this.RomVersion = Function.ConvertFWVersion(receive.Substring(sp, ep - sp));
            }
            catch (Exception)
            {
                this.DoClose();
                throw;
            }
        }
        #endregion

        #region [設定]
        /// <summary>
        /// 测量器设置写入
        /// </summary>
        public override void DoWriteSetting()
        {
            // Five fixed setup commands go out before the shared sequence, so these settings are
            // in place before ranges, switches and channel types are written.
            string command = "SEA1-1"; //Initial
            this.WriteReadLine(in command);
            command = "SEB2-1"; //Time Print
            this.WriteReadLine(in command);
            command = "SEC1-1"; //I/F Header
            this.WriteReadLine(in command);
            command = "SEC7-1"; //Manual Data
            this.WriteReadLine(in command);
            command = "SEC8-1"; //I/F Format
            this.WriteReadLine(in command);
            base.DoWriteSetting();
        }
        /// <summary>
        /// 测量器切换装置设置
        /// </summary>
        public override void DoMeterSwitch()
        {
            // This assumes Switch is non-null. The fields are sent as plain integers, except
            // FileType, which goes out one higher, so FileType 0 sends SED4-1.
            string command = string.Format("SEA5-{0}",this.Switch.PowerFreq);
            this.WriteReadLine(in command); //PowerFreq
            command = string.Format("SED1-{0}",this.Switch.Comet);
            this.WriteReadLine(command);      //Comet
            command = string.Format("SED4-{0}",this.Switch.FileType + 1);
            this.WriteReadLine(command);      //FileType
            command = string.Format("SP{0}",this.Switch.SimpleMeas);
            this.WriteReadLine(command);      //SimpleMeas
            command = string.Format("MN{0}",this.Switch.Monitor );
            this.WriteReadLine(command);      //Monitor
            // Data memory, card and printer output are set only in measurement state. In monitor
            // state DoPreMonitor turns them off, and they are not switched back here.
            if (!this.m_doMonitor)
            {
                command = string.Format("DM{0}",this.Switch.DataMem );
                this.WriteReadLine(command);  //DataMem
                command = string.Format("CF{0}",this.Switch.MemCard );
                this.WriteReadLine(command);  //MemCard
                command = string.Format("PS{0}",this.Switch.Printer );
                this.WriteReadLine(command);  //Printer
            }
        }
        #endregion

        //-------------------------------------------------------------------------------
        #region [測定]
        /// <summary>
        /// 准备测量前
        /// </summary>
        public override void DoPreMeasurement()
        {
            // The range is resent only when NowChArea is a different array from RecodeChArea,
            // because the test compares references. This needs RecodeChArea to be set, as
            // DoRecodeChArea does.
            if (this.NowChArea != this.RecodeChArea)
            {
                string command = string.Format("FH{0}",this.RecodeChArea[0]);
                this.WriteReadLine(in command); //ChFrom
                command = string.Format("LH{0}",this.RecodeChArea[1]);
                this.WriteReadLine(in command); //ChTo
                this.NowChArea = this.RecodeChArea;
            }
            // Only outputs enabled in Switch, with the value 1, are turned back on for
            // measurement. Outputs set to 0 get no command.
            if (this.Switch.DataMem == 1)
            {
                string command = "DM1";
                this.WriteReadLine(in command);
            }
            if (this.Switch.MemCard == 1)
            {
                string command = "CF1";
                this.WriteReadLine(in command);
            }
            if (this.Switch.Printer == 1)
            {
                string command = "PS1";
                this.WriteReadLine(in command);
            }
            this.m_doMonitor = false;
        }

        /// <summary>
        /// 监视测量前
        /// </summary>
        /// <param name="chArea">范围</param>
        protected override void DoPreMonitor(int[] chArea)
        {
            // A new range array is sent and remembered. Passing the same array again skips the two
            // range commands.
            if (this.NowChArea != chArea)
            {
                string command = string.Format("FH{0}",chArea[0]);
                this.WriteReadLine(in command); //ChFrom
                command = string.Format("LH{0}",chArea[1]);
                this.WriteReadLine(in command); //ChTo
                this.NowChArea = chArea;
            }
            // Each output that is enabled in Switch is turned off while monitoring, so monitor
            // readings are not stored or printed. DoPreMeasurement turns them back on.
            if (this.Switch.DataMem == 1)
            {
                string command = "DM0";
                this.WriteReadLine(in command);
            }
            if (this.Switch.MemCard == 1)
            {
                string command = "CF0";
                this.WriteReadLine(in command);
            }
            if (this.Switch.Printer == 1)
            {
                string command = "PS0";
                this.WriteReadLine(in command);
            }
            this.m_doMonitor = true;
        }
        #endregion
    }
    #endregion

    #region [MeterTds540]
    /// <summary>
    /// 温度測定器
    /// </summary>
    public class MeterTds540 : MeterStaticBase
    {
        /// <summary>获取测量器名称</summary>
        public override string Name
        {
            get { return "TDS-540"; }
        }

        #region [構築・解放]
        /// <summary>
        /// 与测量器取得连线
        /// </summary>
        public override void DoConnect()
        {
            base.DoConnect();
            try
            {
                //VS指令特别操作
                this.Interface.Timeout = 10000;
                String command = "VS";
                string receive = this.WriteReadEnd(in command);
                if (receive.IndexOf(this.Name) < 0)
                {
                    throw new Exception(string.Format(ZalviVo.Properties.Resources.ErrUseMeter, this.Name));
                }
                // This model reports its version after "MAIN" in upper case. If no CR LF follows,
                // Substring throws, and the catch below closes the link.
                int sp = receive.IndexOf("MAIN");
                if (sp < 0)
                {
                    throw new Exception(string.Format(ZalviVo.Properties.Resources.ErrResFormat, "VS", receive));
                }
                int ep = receive.IndexOf("\r\n", sp);
                this.RomVersion = Function.ConvertFWVersion(receive.Substring(sp, ep - sp));
            }
            catch (Exception)
            {
                this.DoClose();
                throw;
            }
        }
        #endregion

        #region [設定]
        /// <summary>
        /// 测量器设置写入
        /// </summary>
        public override void DoWriteSetting()
        {
            // The fixed setup is four commands, plus a fifth whose value depends on the interface
            // type.
            string command = "SEC1-1"; //I/F Header
            this.WriteReadLine(in command);
            command = "SEC7-1"; //I/F Out
            this.WriteReadLine(in command);
            command = "SEC8-1"; //I/F Format
            this.WriteReadLine(in command);
            command = "SEC9-1"; //I/F Date Out
            this.WriteReadLine(in command);
            // The I/F data output is set only for RS232C and LAN. No command is sent for any
            // other interface type.
            if (this.IFType == InterfaceType.RS232C)
            {
                command = "SEC10-1"; //I/F Data Out
                this.WriteReadLine(command);
            }
            else if (this.IFType == InterfaceType.LAN)
            {
                command = "SEC10-2"; //I/F Data Out
                this.WriteReadLine(command);
            }
            base.DoWriteSetting();
        }

        /// <summary>
        /// 测量器切换装置设置
        /// </summary>
        public override void DoMeterSwitch()
        {
            // Same sequence as the other model, except that card output uses SD instead of CF.
            // FileType is still sent one higher.
            string command = string.Format("SEA5-{0}",this.Switch.PowerFreq);
            this.WriteReadLine(in command); //PowerFreq
            command = string.Format("SED1-{0}",this.Switch.Comet);
            this.WriteReadLine(command);      //Comet
            command = string.Format("SED4-{0}",this.Switch.FileType + 1);
            this.WriteReadLine(command);      //FileType
            command = string.Format("SP{0}",this.Switch.SimpleMeas);
            this.WriteReadLine(command);      //SimpleMeas
            command = string.Format("MN{0}",this.Switch.Monitor);
            this.WriteReadLine(command);      //Monitor
            if (!this.m_doMonitor)
            {
                command = string.Format("DM{0}",this.Switch.DataMem);
                this.WriteReadLine(command);  //DataMem
                command =  string.Format("SD{0}",this.Switch.MemCard);
                this.WriteReadLine(command);  //MemCard
                command = string.Format("PS{0}",this.Switch.Printer);
                this.WriteReadLine(command);  //Printer
            }
        }
        #endregion

        //-------------------------------------------------------------------------------
        #region [測定]
        /// <summary>
        /// 准备测量前
        /// </summary>
        public override void DoPreMeasurement()
        {
            // Mirrors the other model's measurement preparation, with SD1 in place of CF1 for card
            // output.
            if (this.NowChArea != this.RecodeChArea)
            {
                string command = string.Format("FH{0}",this.RecodeChArea[0]);
                this.WriteReadLine(in command); //ChFrom
                command = string.Format("LH{0}",this.RecodeChArea[1]);
                this.WriteReadLine(command); //ChTo
                this.NowChArea = this.RecodeChArea;
            }
            if (this.Switch.DataMem == 1)
            {
                string command = "DM1";
                this.WriteReadLine(in command);
            }
            if (this.Switch.MemCard == 1)
            {
                string command = "SD1";
                this.WriteReadLine(in command);
            }
            if (this.Switch.Printer == 1)
            {
                string command = "PS1";
                this.WriteReadLine(in command);
            }
            this.m_doMonitor = false;
        }

        /// <summary>
        /// 监视测量前
        /// </summary>
        /// <param name="chArea">范围</param>
        protected override void DoPreMonitor(int[] chArea)
        {
            // Mirrors the other model's monitor preparation, with SD0 in place of CF0 for card
            // output.
            if (this.NowChArea != chArea)
            {
                string command = string.Format("FH{0}",chArea[0]);
                this.WriteReadLine(command); //ChFrom
                command = string.Format("LH{0}",chArea[1]);
                this.WriteReadLine(command); //ChTo
                this.NowChArea = chArea;
            }
            if (this.Switch.DataMem == 1)
            {
                string command = "DM0";
                this.WriteReadLine(in command);
            }
            if (this.Switch.MemCard == 1)
            {
                string command = "SD0";
                this.WriteReadLine(in command);
            }
            if (this.Switch.Printer == 1)
            {
                string command = "PS0";
                this.WriteReadLine(in command);
            }
            this.m_doMonitor = true;
        }

        #endregion
    }
    #endregion
}
