/*
 * List of cloneable, stream-storable items whose copying and storage both go item by item. The
 * stream layout is a 32-bit count followed by each item's own data, so ReadStream must read
 * exactly what WriteStream produced.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Extensions;

namespace ZalviVo
{
    /// <summary>
    /// 可复制并可写入文件流的列表类
    /// </summary>
    public class ListEx<T> : List<T>, ICloneable, IStreamRW where T : ICloneable, IStreamRW, new()
    {
        /// <summary>
        /// 初始化 ListEx 类的新实例, 并加入指定个数的新项目
        /// </summary>
        /// <param name="count">项目个数</param>
        public ListEx(int count)
        {
            for (int i = 0; i < count; i++)
            {
                // Each slot gets its own new default item: ListEx(3) holds three separate
                // instances, not one shared instance.
                this.Add(new T());
            }
        }

        /// <summary>
        /// 复制此实例方法, 各项目也被复制
        /// </summary>
        public object Clone()
        {
            ListEx<T> list = new ListEx<T>(0);
            foreach (T item in this)
            {
                list.Add((T)item.Clone());
            }
            return list;
        }

        /// <summary>
        /// 将本身写到文件流机能
        /// </summary>
        /// <param name="stream">输出文件流</param>
        public void WriteStream(Stream stream)
        {
            using (BinaryWriter writer = new BinaryWriter(stream, Encoding.Unicode, true))
            {
                // Disposing the writer flushes the count before the items write to the same stream
                // after it.
                writer.Write(this.Count);
            }
            foreach (T item in this)
            {
                item.WriteStream(stream);
            }
        }

        /// <summary>
        /// 从文件流读取本身机能, 现有项目被替换
        /// </summary>
        /// <param name="stream">输入文件流</param>
        /// <param name="version">文件流对应数据版本</param>
        public void ReadStream(Stream stream, Version version)
        {
            int count;
            using (BinaryReader reader = new BinaryReader(stream, Encoding.Unicode, true))
            {
                count = reader.ReadInt32();
            }
            // Existing items are dropped only after the count has been read, and a count of zero
            // or less leaves the list empty.
            this.Clear();
            for (int i = 0; i < count; i++)
            {
                T item = new T();
                item.ReadStream(stream, version);
                this.Add(item);
            }
        }
    }
}
