/*
 * Enumerations for meter settings. A ParamInt attribute holds the number sent to the meter and
 * StringValue overrides the display text, both read through CommonAttribute. Members without
 * ParamInt give -1 from GetParamInt.
 */
namespace ZalviVo.StaticMeter
{
    /// <summary>
    /// 测量仪的种类
    /// </summary>
    public enum MeterType
    {
        /// <summary>静态数据记录器</summary>
        Static,
    }

    /// <summary>
    /// 切换器类型 (BX 指令的号码)
    /// </summary>
    public enum SwitchBox : ushort
    {
        [StringValue("")] Nothing,
        /// <summary>
        /// The number sent is one less than the member's own value because Nothing takes 0, so code
        /// must use GetParamInt and not a cast.
        /// </summary>
        [ParamInt(0)] BoxNH,
        [ParamInt(1)] BoxNK,
        [ParamInt(2)] BoxNANGX,
        [StringValue("")] yobi0,
    }

    /// <summary>
    /// 静态传感器类型 (SS 指令的号码), NONE 为默认值
    /// </summary>
    public enum StaticSensor : ulong
    {
        /// <summary>
        /// ulong.MaxValue puts Nothing last in Enum.GetValues order, so StringToEnum of an empty
        /// string finds yobi0 first.
        /// </summary>
        [StringValue("")] Nothing = ulong.MaxValue,
        [ParamInt(0)] NONE = 0,
        [StringValue("")] yobi0,
        [ParamInt(2)] SCINTI_TLTS,
        [ParamInt(3)] SCINTI_TLTM,
        [ParamInt(4)] SCINTI_TLTL,
        [ParamInt(5)] NAIS,
        [ParamInt(6)] NAIB,
        [ParamInt(7)] NW,
        [ParamInt(8)] NK,
        [ParamInt(9)] NGM,
        [ParamInt(10)] ND,
        [ParamInt(11)] NH,
        [ParamInt(12)] NT,
        [ParamInt(13)] ILD,
        [ParamInt(14)] APD,
        [ParamInt(15)] PCF,
        [ParamInt(16)] PCS,
        [ParamInt(17)] S0F,
        [ParamInt(18)] RENRENIA,
    }

    /// <summary>
    /// 测量模式 (LD 指令的号码)
    /// </summary>
    public enum MajorMode : ushort
    {
        Nothing,
        /// <summary>
        /// Several members share the numbers 0 and 1, so the number sent alone does not tell them
        /// apart; Nothing has no attribute and gives -1.
        /// </summary>
        [ParamInt(0)] Major,
        [ParamInt(1)] Direct,
        [ParamInt(1)] DirectMain,
        [ParamInt(0)] SwitchBoxMain,
        [ParamInt(0)] Analog,
        [ParamInt(1)] Count,
    }

    /// <summary>
    /// 动态传感器类型
    /// </summary>
    public enum DynamicSensor : uint
    {
        Bridge2V,
    }

    /// <summary>
    /// 输入范围
    /// </summary>
    public enum InputRange : uint
    {
        R20000,
    }

    /// <summary>
    /// 低通过滤器类型
    /// </summary>
    public enum LowPassFilter : uint
    {
        Bessel2,
    }
}
