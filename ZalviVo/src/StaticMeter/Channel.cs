/*
 * Holds the settings of one channel of a static meter. ChStatic carries the fields every channel
 * shares; ChSub adds a correction coefficient and offset; ChMain adds sensor, switch-box, range
 * and filter settings; ChDataNo adds a function string. At each level, Copy, WriteStream and
 * ReadStream first call the base version and then handle only that level's own fields, so a
 * derived record is the base record followed by its extra fields. Each writer and reader is opened
 * with leaveOpen set, so successive levels can wrap the same stream without closing it. UniqueName
 * and UniqueNumber give each kind its own resource label and its own number range.
 */
using System;
using System.Text;
using System.IO;
using Extensions;

namespace ZalviVo.StaticMeter
{
    /// <summary>
    /// 外部通道类
    /// </summary>
    public class ChStatic : ICloneable, IStreamRW
    {
        /// <summary>
        /// 主通道名称前缀
        /// </summary>
        public const string NameMain = "CH";
        /// <summary>
        /// 副通道名称前缀
        /// </summary>
        public const string NameSub = "CS";
        /// <summary>
        /// 外部通道名称前缀
        /// </summary>
        public const string NameExt = "CE";
        /// <summary>
        /// 数据 NO 名称前缀
        /// </summary>
        public const string NameNo = "NO";

        /// <summary>获取或设置通道编号</summary>
        public int Ch { get; set; }
        /// <summary>获取或设置是否为使用频道</summary>
        public bool Use { get; set; }
        /// <summary>获取或设置通道名称</summary>
        public string Name { get; set; }
        /// <summary>获取或设置通道单位</summary>
        public string Unit { get; set; }
        /// <summary>获取或设置通道小数点位置</summary>
        public int Point { get; set; }
        /// <summary>获取或设置通道上限</summary>
        public double LimitUp { get; set; }
        /// <summary>获取或设置通道下限</summary>
        public double LimitLow { get; set; }
        /// <summary>
        /// 获取唯一的名称
        /// </summary>
        public virtual string UniqueName
        {
            // Joins the localized external-channel label and the channel number with no separator,
            // so Ch 7 gives the label text followed directly by 7.
            get { return string.Format("{0}{1}", ZalviVo.Properties.Resources.StrExtCh, Ch); }
        }
        /// <summary>
        /// 获取唯一的号码
        /// </summary>
        public virtual int UniqueNumber
        {
            // Each kind of channel adds its own offset to Ch: main 0, sub 2000, external 3000,
            // data number 4000. For Ch 5 that gives 5, 2005, 3005 and 4005, so for channel numbers
            // 0 to 999 the kinds never collide.
            get { return 3000 + Ch; }
        }

        /// <summary>
        /// 初始化 ChStatic 类的新实例。
        /// </summary>
        public ChStatic()
        {
            // Point, LimitUp and LimitLow start at the extreme values of their types. LimitLow
            // takes double.MinValue, the most negative double, so the default limits span the
            // whole finite range.
            Ch = 0;
            Use = false;
            Name = string.Empty;
            Unit = string.Empty;
            Point = int.MaxValue;
            LimitUp = double.MaxValue;
            LimitLow = double.MinValue;
        }

        /// <summary>
        /// 复制此实例方法
        /// </summary>
        public virtual object Clone()
        {
            // Every field at every level is a value type, an enum or an immutable string, so the
            // memberwise copy shares nothing that can be changed in place. It also keeps the
            // runtime type, so cloning a ChMain yields a ChMain.
            return MemberwiseClone();
        }

        /// <summary>
        /// 复制对方机能
        /// </summary>
        /// <param name="source">复制源</param>
        public virtual void Copy(object source)
        {
            // Any source that is not a ChStatic leaves this instance unchanged and raises no
            // error.
            ChStatic cs = source as ChStatic;
            if (cs == null)
            {
                return;
            }
            // Only the fields declared on ChStatic are copied here. Each override copies its own
            // fields after this call, and only when the source is of that override's type.
            this.Ch = cs.Ch;
            this.Use = cs.Use;
            this.Name = cs.Name;
            this.Unit = cs.Unit;
            this.Point = cs.Point;
            this.LimitUp = cs.LimitUp;
            this.LimitLow = cs.LimitLow;

        }

        /// <summary>
        /// 将本身写到文件流机能
        /// </summary>
        /// <param name="stream">输出文件流</param>
        public virtual void WriteStream(Stream stream)
        {
            // The writer is opened with leaveOpen true, so disposing it flushes its output but
            // leaves the stream open for the derived classes' fields and for whatever the caller
            // writes next.
            using (BinaryWriter writer = new BinaryWriter(stream, Encoding.Unicode, true))
            {
                // Field order defines the binary layout: Int32, Boolean (one byte), two
                // length-prefixed UTF-16 strings, Int32, then two doubles. ReadStream has to read
                // the fields back in this exact order.
                writer.Write(this.Ch);
                writer.Write(this.Use);
                // BinaryWriter writes a string with a 7-bit encoded length prefix, and
                // Encoding.Unicode stores the characters as UTF-16. A null Name or Unit throws
                // here, which the constructor avoids by starting both as empty strings.
                writer.Write(this.Name);
                writer.Write(this.Unit);
                writer.Write(this.Point);
                writer.Write(this.LimitUp);
                writer.Write(this.LimitLow);

            }
        }

        /// <summary>
        /// 从文件流读取本身机能
        /// </summary>
        /// <param name="stream">输入文件流</param>
        /// <param name="version">文件流对应数据版本</param>
        public virtual void ReadStream(Stream stream, Version version)
        {
            // The reader uses the same encoding as WriteStream, so the string lengths and
            // characters decode the same way they were written. It leaves the stream open so
            // derived classes can keep reading from the next byte.
            using (BinaryReader reader = new BinaryReader(stream, Encoding.Unicode, true))
            {
                // Each read consumes exactly what the matching write produced. The stream position
                // ends just past LimitLow, where ChSub's fields begin.
                this.Ch = reader.ReadInt32();
                this.Use = reader.ReadBoolean();
                this.Name = reader.ReadString();
                this.Unit = reader.ReadString();
                this.Point = reader.ReadInt32();
                this.LimitUp = reader.ReadDouble();
                this.LimitLow = reader.ReadDouble();
            }
        }
    }

    /// <summary>
    /// 子通道类
    /// </summary>
    public class ChSub : ChStatic
    {
        /// <summary>获取或设置修正式系数值</summary>
        public double Coeff { get; set; }
        /// <summary>获取或设置修正式常数值</summary>
        public double Offset { get; set; }
        /// <summary>
        /// 获取唯一的名称
        /// </summary>
        public override string UniqueName
        {
            get { return string.Format("{0}{1}", ZalviVo.Properties.Resources.StrSubCh, Ch); }
        }
        /// <summary>
        /// 获取唯一的号码
        /// </summary>
        public override int UniqueNumber
        {
            // Sub channels occupy the 2000 block, so sub channel 3 becomes 2003.
            get { return 2000 + Ch; }
        }

        /// <summary>
        /// 初始化 ChSub 类的新实例。
        /// </summary>
        public ChSub()
        {
            // A new sub channel starts with coefficient 1 and the largest possible double as its
            // offset.
            this.Coeff = 1;
            this.Offset = double.MaxValue;
        }
        /// <summary>
        /// 复制对方机能
        /// </summary>
        /// <param name="source">复制源</param>
        public override void Copy(object source)
        {
            // The base copy runs first, so a plain ChStatic source still updates the shared fields
            // while Coeff and Offset keep their current values.
            base.Copy(source);
            ChSub cs = source as ChSub;
            if (cs == null)
            {
                return;
            }
            this.Coeff = cs.Coeff;
            this.Offset = cs.Offset;
        }
        /// <summary>
        /// 将本身写到文件流机能
        /// </summary>
        /// <param name="stream">输出文件流</param>
        public override void WriteStream(Stream stream)
        {
            // The base record has to come first so that the layout matches ReadStream: ChStatic
            // fields, then Coeff and Offset as two doubles.
            base.WriteStream(stream);
            using (BinaryWriter writer = new BinaryWriter(stream, Encoding.Unicode, true))
            {
                writer.Write(this.Coeff);
                writer.Write(this.Offset);
            }
        }
        /// <summary>
        /// 从文件流读取本身机能
        /// </summary>
        /// <param name="stream">输入文件流</param>
        /// <param name="version">文件流对应数据版本</param>
        public override void ReadStream(Stream stream, Version version)
        {
            // The base fields are read before Coeff and Offset, the reverse path of WriteStream.
            base.ReadStream(stream, version);
            using (BinaryReader reader = new BinaryReader(stream, Encoding.Unicode, true))
            {
                this.Coeff = reader.ReadDouble();
                this.Offset = reader.ReadDouble();
            }
        }
    }

    /// <summary>
    /// 测量通道类
    /// </summary>
    public class ChMain : ChSub
    {
        /// <summary>获取或设置测量通道切换器类型</summary>
        public SwitchBox BoxType { get; set; }
        /// <summary>获取或设置测量通道的静态传感器类型</summary>
        public StaticSensor SensorTypeS { get; set; }
        /// <summary>获取或设置测量通道给热电偶的 NID</summary>
        public int RenreniaNetID { get; set; }
        /// <summary>获取或设置测量通道测量模式</summary>
        public MajorMode MajorType { get; set; }
        /// <summary>获取或设置测量通道的动态传感器类型</summary>
        public DynamicSensor SensorTypeD { get; set; }
        /// <summary>获取或设置测量通道的输入范围</summary>
        public InputRange RangeType { get; set; }
        /// <summary>获取或设置测量通道的 LPF 值</summary>
        public float LPFVal { get; set; }
        /// <summary>获取或设置测量通道的低通过滤器类型</summary>
        public LowPassFilter LPFType { get; set; }
        /// <summary>获取或设置测量通道的 HPF 值</summary>
        public float HPFVal { get; set; }
        /// <summary>获取或设置内冷补强是否为使用中</summary>
        public bool IntRJC { get; set; }

        /// <summary>
        /// 获取唯一的名称
        /// </summary>
        public override string UniqueName
        {
            get { return string.Format("{0}{1}", ZalviVo.Properties.Resources.StrMainCh, Ch); }
        }
        /// <summary>
        /// 获取唯一的号码
        /// </summary>
        public override int UniqueNumber
        {
            // A main channel's unique number is its channel number itself, with no offset.
            get { return Ch; }
        }

        /// <summary>
        /// 初始化 ChMain 类的新实例。
        /// </summary>
        public ChMain()
        {
            // Defaults for a new main channel. The switch box, static sensor and major mode start
            // as Nothing, and the net ID starts at int.MaxValue. For the dynamic settings it takes
            // a 2 V bridge sensor, the R20000 range, a second-order Bessel filter, zero filter
            // values and internal RJC on.
            this.BoxType = SwitchBox.Nothing;
            this.SensorTypeS = StaticSensor.Nothing;
            this.RenreniaNetID = int.MaxValue;
            this.MajorType = MajorMode.Nothing;
            this.SensorTypeD = DynamicSensor.Bridge2V;
            this.RangeType = InputRange.R20000;
            this.LPFVal = 0.0F;
            this.LPFType = LowPassFilter.Bessel2;
            this.HPFVal = 0.0F;
            this.IntRJC = true;
        }

        /// <summary>
        /// 复制对方机能
        /// </summary>
        /// <param name="source">复制源</param>
        public override void Copy(object source)
        {
            // After ChSub.Copy, a ChMain source also supplies the fields below. Given a ChSub or
            // ChStatic source, this instance keeps its own main-channel settings.
            base.Copy(source);
            ChMain cm = source as ChMain;
            if (cm == null)
            {
                return;
            }
            this.BoxType = cm.BoxType;
            this.SensorTypeS = cm.SensorTypeS;
            this.RenreniaNetID = cm.RenreniaNetID;
            this.MajorType = cm.MajorType;
            this.SensorTypeD = cm.SensorTypeD;
            this.RangeType = cm.RangeType;
            this.LPFVal = cm.LPFVal;
            this.LPFType = cm.LPFType;
            this.HPFVal = cm.HPFVal;
            this.IntRJC = cm.IntRJC;

        }

        /// <summary>
        /// 将本身写到文件流机能
        /// </summary>
        /// <param name="stream">输出文件流</param>
        public override void WriteStream(Stream stream)
        {
            // The ChStatic and ChSub fields come first, followed by the ChMain fields.
            base.WriteStream(stream);
            using (BinaryWriter writer = new BinaryWriter(stream, Encoding.Unicode, true))
            {
                // The enums are written at fixed widths: BoxType and MajorType as 16 bits,
                // SensorTypeS as 64 bits, and SensorTypeD, RangeType and LPFType as 32 bits.
                // ReadStream reads each one back at the same width.
                writer.Write((ushort)this.BoxType);
                writer.Write((ulong)this.SensorTypeS);
                writer.Write(this.RenreniaNetID);
                writer.Write((ushort)this.MajorType);
                writer.Write((uint)this.SensorTypeD);
                writer.Write((uint)this.RangeType);
                writer.Write(this.LPFVal);
                writer.Write((uint)this.LPFType);
                writer.Write(this.HPFVal);
                writer.Write(this.IntRJC);
            }
        }

        /// <summary>
        /// 从文件流读取本身机能
        /// </summary>
        /// <param name="stream">输入文件流</param>
        /// <param name="version">文件流对应数据版本</param>
        public override void ReadStream(Stream stream, Version version)
        {
            // Reads the main-channel fields after the base fields, matching WriteStream's order
            // and widths field by field.
            base.ReadStream(stream, version);
            using (BinaryReader reader = new BinaryReader(stream, Encoding.Unicode, true))
            {
                // The cast back to the enum does not check the value, so any number read from the
                // stream is kept even if it names no enum member.
                this.BoxType = (SwitchBox)reader.ReadUInt16();
                this.SensorTypeS = (StaticSensor)reader.ReadUInt64();
                this.RenreniaNetID = reader.ReadInt32();
                this.MajorType = (MajorMode)reader.ReadUInt16();
                this.SensorTypeD = (DynamicSensor)reader.ReadUInt32();
                this.RangeType = (InputRange)reader.ReadUInt32();
                this.LPFVal = reader.ReadSingle();
                this.LPFType = (LowPassFilter)reader.ReadUInt32();
                this.HPFVal = reader.ReadSingle();
                this.IntRJC = reader.ReadBoolean();
            }
        }

    }

    /// <summary>
    /// 资料编号类
    /// </summary>
    public class ChDataNo : ChStatic 
    {
        /// <summary>获取或设置资料编辑功能</summary>
        public string Function { get; set; }

        /// <summary>
        /// 获取唯一的名称
        /// </summary>
        public override string UniqueName
        {
            // Uses the localized data-number label as the prefix, followed by the channel number.
            get { return string.Format("{0}{1}", ZalviVo.Properties.Resources.StrDataNo, Ch); }
        }
        /// <summary>
        /// 获取唯一的号码
        /// </summary>
        public override int UniqueNumber
        {
            // Data numbers occupy the 4000 block, so data number 12 becomes 4012.
            get { return 4000 + Ch; }
        }

        /// <summary>
        /// 初始化 ChDataNo 类的新实例。
        /// </summary>
        public ChDataNo()
        {
            this.Function = string.Empty;
        }

        /// <summary>
        /// 复制对方机能
        /// </summary>
        /// <param name="source">复制源</param>
        public override void Copy( object source)
        {
            // ChDataNo derives from ChStatic only, so the base copy covers just the shared fields
            // before Function is taken from a ChDataNo source.
            base.Copy(source);
            ChDataNo cdn = source as ChDataNo;
            if (cdn == null)
            {
                return;
            }

            this.Function = cdn.Function;
        }

        /// <summary>
        /// 将本身写到文件流机能
        /// </summary>
        /// <param name="stream">输出文件流</param>
        public override void WriteStream(Stream stream)
        {
            // The layout is the ChStatic record followed by one length-prefixed UTF-16 string for
            // Function.
            base.WriteStream(stream);
            using (BinaryWriter writer = new BinaryWriter(stream, Encoding.Unicode, true))
            {
                writer.Write(this.Function);
            }
        }

        /// <summary>
        /// 从文件流读取本身机能
        /// </summary>
        /// <param name="stream">输入文件流</param>
        /// <param name="version">文件流对应数据版本</param>
        public override void ReadStream(Stream stream, Version version)
        {
            base.ReadStream(stream,version);
            using (BinaryReader reader = new BinaryReader(stream, Encoding.Unicode, true))
            {
                // Reads the Function string that WriteStream appended after the shared channel
                // fields.
                this.Function = reader.ReadString();
            }
        }
    }
}
