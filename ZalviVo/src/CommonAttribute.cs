using System;
using System.Reflection;

namespace ZalviVo
{
    /// <summary>
    /// 列举成员送给测量器的号码
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class ParamIntAttribute : Attribute
    {
        /// <summary>获取送给测量器的号码</summary>
        public int Value { get; }

        /// <summary>
        /// 初始化 ParamIntAttribute 类的新实例。
        /// </summary>
        /// <param name="value">号码</param>
        public ParamIntAttribute(int value)
        {
            this.Value = value;
        }
    }

    /// <summary>
    /// 列举成员的显示文字
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class StringValueAttribute : Attribute
    {
        /// <summary>获取显示文字</summary>
        public string Value { get; }

        /// <summary>
        /// 初始化 StringValueAttribute 类的新实例。
        /// </summary>
        /// <param name="value">显示文字</param>
        public StringValueAttribute(string value)
        {
            this.Value = value;
        }
    }

    /// <summary>
    /// 读取列举成员属性的共同机能
    /// </summary>
    public static class CommonAttribute
    {
        /// <summary>
        /// 获取列举成员送给测量器的号码
        /// </summary>
        /// <param name="value">列举成员</param>
        /// <returns>号码, 没有号码的成员为 -1</returns>
        public static int GetParamInt(Enum value)
        {
            ParamIntAttribute attr = GetAttribute<ParamIntAttribute>(value);
            return (attr != null) ? attr.Value : -1;
        }

        /// <summary>
        /// 获取列举成员的显示文字
        /// </summary>
        /// <param name="value">列举成员</param>
        /// <returns>属性的文字, 没有属性时为成员名称</returns>
        public static string GetStringValue(Enum value)
        {
            StringValueAttribute attr = GetAttribute<StringValueAttribute>(value);
            return (attr != null) ? attr.Value : value.ToString();
        }

        private static TAttr GetAttribute<TAttr>(Enum value) where TAttr : Attribute
        {
            FieldInfo field = value.GetType().GetField(value.ToString());
            return (field != null) ? field.GetCustomAttribute<TAttr>() : null;
        }
    }
}
