/*
 * Static helpers shared by the library: paths and versions taken from AppAssembly, a sentinel
 * check for unset integers, parsing of firmware version replies, lookup of enum members by display
 * text and conversion of grid alignment to a drawing format. AppAssembly must be assigned before
 * any member that reads it, or a NullReferenceException follows.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace ZalviVo
{
    /// <summary>
    /// 共同机能
    /// </summary>
    public static class Function
    {
        /// <summary>获取或设置应用程序的组件 (程序启动时最先设置)</summary>
        public static Assembly AppAssembly { get; set; }

        /// <summary>获取应用程序在用户应用程序数据文件夹中的文件夹</summary>
        public static string PathAppData
        {
            get
            {
                // Folder named after the application assembly under the user's application data
                // folder; the settings file path below is built on it.
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), AppAssembly.GetName().Name);
            }
        }

        /// <summary>获取应用程序的设置文件</summary>
        public static string PathAppFile
        {
            get { return Path.Combine(PathAppData, AppAssembly.GetName().Name + ".dat"); }
        }

        /// <summary>
        /// 获取应用程序组件的文件路径
        /// </summary>
        public static string AssemblyPath()
        {
            return AppAssembly.Location;
        }

        /// <summary>
        /// 获取应用程序组件的版本
        /// </summary>
        public static Version AssemblyVersion()
        {
            return AssemblyVersion(AppAssembly);
        }

        /// <summary>
        /// 获取指定组件的版本
        /// </summary>
        /// <param name="assembly">组件</param>
        public static Version AssemblyVersion(Assembly assembly)
        {
            return assembly.GetName().Version;
        }

        /// <summary>
        /// 获取本程序库的组件
        /// </summary>
        public static Assembly AssemblyZalviVo()
        {
            return typeof(Function).Assembly;
        }

        /// <summary>
        /// 生成函数错误的例外 (派生类必须覆盖的函数被呼叫时)
        /// </summary>
        /// <param name="name">函数名称</param>
        public static Exception ErrFunction(string name)
        {
            // Only builds the exception; the caller still has to throw it.
            return new Exception(string.Format(ZalviVo.Properties.Resources.ErrFunction, name));
        }

        /// <summary>
        /// 获取值是否已设置 (int.MaxValue 为未设置)
        /// </summary>
        /// <param name="value">值</param>
        public static bool IsValid(int value)
        {
            // int.MaxValue marks an unset value, so any other number, zero and negatives included,
            // counts as set.
            return value != int.MaxValue;
        }

        /// <summary>
        /// 将 VS 回应的版本文字转换为版本, 例如 "Ver1.3E" 为 1.3.4
        /// </summary>
        /// <param name="text">版本文字</param>
        public static Version ConvertFWVersion(string text)
        {
            Match match = Regex.Match(text, @"Ver(\d+)\.(\d+)([A-Z])");
            if (!match.Success)
            {
                throw new Exception(string.Format(ZalviVo.Properties.Resources.ErrResFormat, "VS", text));
            }
            // The letter becomes the build number by its distance from 'A': for Ver1.3E, E minus A
            // is 4, giving 1.3.4, and A gives build 0. Lowercase letters do not match, and the
            // match may start anywhere in the reply.
            return new Version(int.Parse(match.Groups[1].Value), int.Parse(match.Groups[2].Value), match.Groups[3].Value[0] - 'A');
        }

        /// <summary>
        /// 获取显示文字相符的列举成员
        /// </summary>
        /// <param name="text">显示文字</param>
        /// <param name="type">列举类型</param>
        public static object StringToEnum(string text, Type type)
        {
            foreach (Enum value in Enum.GetValues(type))
            {
                // Members without a StringValue attribute are compared by name, and the first
                // member in Enum.GetValues order whose text matches is returned, so duplicate
                // display texts resolve to the earliest one.
                if (CommonAttribute.GetStringValue(value) == text)
                {
                    return value;
                }
            }
            throw new ArgumentException(text, nameof(text));
        }

        /// <summary>
        /// 获取与格子对齐方式相同的字串格式
        /// </summary>
        /// <param name="alignment">格子对齐方式</param>
        public static StringFormat GetStringFormat(DataGridViewContentAlignment alignment)
        {
            StringFormat format = new StringFormat();
            string name = alignment.ToString();
            // Relies on the enum names: MiddleRight gives Center vertically and Far horizontally,
            // and NotSet matches no prefix or suffix, so it gives Center on both axes.
            format.LineAlignment = name.StartsWith("Top") ? StringAlignment.Near : name.StartsWith("Bottom") ? StringAlignment.Far : StringAlignment.Center;
            format.Alignment = name.EndsWith("Left") ? StringAlignment.Near : name.EndsWith("Right") ? StringAlignment.Far : StringAlignment.Center;
            return format;
        }
    }
}
