/*
 * Line-based communication with a meter over TCP or a serial port. InterfaceParam carries the
 * connection settings and can be cloned or stored in a binary stream. CreateInterface picks the
 * transport, and callers then Connect with the parameters, Write command text, read replies with
 * ReadLine or ReadToEnd, and Close. Replies are ASCII lines ended by CRLF, and a reply is complete
 * at a line starting with END or ERR-.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Net.Sockets;
using System.Text;
using Extensions;

namespace ZalviVo
{
    /// <summary>
    /// 通讯接口类型
    /// </summary>
    public enum InterfaceType : short
    {
        /// <summary>RS-232C</summary>
        RS232C,
        /// <summary>LAN</summary>
        LAN,
    }

    /// <summary>
    /// 通讯接口参数类
    /// </summary>
    public class InterfaceParam : ICloneable, IStreamRW
    {
        /// <summary>获取或设置 LAN 的 IP 地址</summary>
        public string IpAddress { get; set; }
        /// <summary>获取或设置 LAN 的端口号码</summary>
        public int IpPort { get; set; }
        /// <summary>获取或设置 RS-232C 的端口名称</summary>
        public string ComPort { get; set; }
        /// <summary>获取或设置 RS-232C 的波特率</summary>
        public int BaudRate { get; set; }

        /// <summary>
        /// 初始化 InterfaceParam 类的新实例。
        /// </summary>
        public InterfaceParam()
        {
            // These defaults stay in force until ReadStream or the caller replaces them.
            this.IpAddress = "127.0.0.1";
            this.IpPort = 7000;
            this.ComPort = "COM1";
            this.BaudRate = 9600;
        }

        /// <summary>
        /// 复制此实例方法
        /// </summary>
        public object Clone()
        {
            // A shallow copy is enough because every field is either an int or an immutable
            // string.
            return MemberwiseClone();
        }

        /// <summary>
        /// 将本身写到文件流机能
        /// </summary>
        /// <param name="stream">输出文件流</param>
        public void WriteStream(Stream stream)
        {
            // leaveOpen is true, so disposing the writer flushes it without closing the stream and
            // other objects can write after this one. ReadStream must read the fields back in this
            // same order.
            using (BinaryWriter writer = new BinaryWriter(stream, Encoding.Unicode, true))
            {
                writer.Write(this.IpAddress);
                writer.Write(this.IpPort);
                writer.Write(this.ComPort);
                writer.Write(this.BaudRate);
            }
        }

        /// <summary>
        /// 从文件流读取本身机能
        /// </summary>
        /// <param name="stream">输入文件流</param>
        /// <param name="version">文件流对应数据版本</param>
        public void ReadStream(Stream stream, Version version)
        {
            using (BinaryReader reader = new BinaryReader(stream, Encoding.Unicode, true))
            {
                this.IpAddress = reader.ReadString();
                this.IpPort = reader.ReadInt32();
                this.ComPort = reader.ReadString();
                this.BaudRate = reader.ReadInt32();
            }
        }
    }

    /// <summary>
    /// 通讯接口基类, 指令与回应都是以 CRLF 结束的文字行
    /// </summary>
    public abstract class InterfaceBase
    {
        /// <summary>获取或设置读取超时 (毫秒)</summary>
        public abstract int Timeout { get; set; }

        /// <summary>
        /// 生成指定类型的通讯接口
        /// </summary>
        /// <param name="type">通讯接口类型</param>
        public static InterfaceBase CreateInterface(InterfaceType type)
        {
            if (type == InterfaceType.RS232C)
            {
                return new InterfaceRS232C();
            }
            // Any value other than RS232C, not only LAN, yields the TCP interface.
            return new InterfaceLAN();
        }

        /// <summary>与测量器取得连线</summary>
        public abstract void Connect(InterfaceParam param);
        /// <summary>写入文字</summary>
        public abstract void Write(string text);
        /// <summary>读取一行 (不含 CRLF)</summary>
        public abstract string ReadLine();
        /// <summary>关闭连线</summary>
        public abstract void Close();

        /// <summary>
        /// 读取回应到 END 行为止, 被拒绝的指令为 ERR- 行
        /// </summary>
        /// <returns>各行都带 CRLF 的回应</returns>
        public string ReadToEnd()
        {
            StringBuilder response = new StringBuilder();
            string line;
            do
            {
                line = this.ReadLine();
                // ReadLine strips the terminator, so it is put back on each line: the lines A and
                // END give "A\r\nEND\r\n". The stop check is a prefix test, so a line such as ENDX
                // also ends the loop.
                response.Append(line).Append("\r\n");
            } while (!line.StartsWith("END") && !line.StartsWith("ERR-"));
            return response.ToString();
        }
    }

    /// <summary>
    /// LAN (TCP) 通讯接口
    /// </summary>
    public class InterfaceLAN : InterfaceBase
    {
        private TcpClient m_client;
        private StreamReader m_reader;
        private int m_timeout = 5000;

        /// <summary>获取或设置读取超时 (毫秒)</summary>
        public override int Timeout
        {
            get { return m_timeout; }
            set
            {
                // The value is kept even when not connected, because Connect applies it to each
                // new client, so setting it before or after Connect both take effect.
                m_timeout = value;
                if (m_client != null)
                {
                    m_client.ReceiveTimeout = value;
                }
            }
        }

        /// <summary>与测量器取得连线</summary>
        public override void Connect(InterfaceParam param)
        {
            m_client = new TcpClient();
            // Each call makes a new client. The reader decodes its network stream as ASCII, so
            // ReadLine below splits on CR, LF or CRLF.
            m_client.Connect(param.IpAddress, param.IpPort);
            m_client.ReceiveTimeout = m_timeout;
            m_reader = new StreamReader(m_client.GetStream(), Encoding.ASCII);
        }

        /// <summary>写入文字</summary>
        public override void Write(string text)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(text);
            // Sends the bytes straight to the network stream with no terminator, so the caller's
            // text must already end with CRLF.
            m_client.GetStream().Write(bytes, 0, bytes.Length);
        }

        /// <summary>读取一行 (不含 CRLF)</summary>
        public override string ReadLine()
        {
            string line = m_reader.ReadLine();
            // A null line means the remote side closed the stream, and turning it into an
            // IOException gives ReadToEnd an exception instead of a null line.
            if (line == null)
            {
                throw new IOException(string.Format(ZalviVo.Properties.Resources.ErrNotConnectProcess, "LAN"));
            }
            return line;
        }

        /// <summary>关闭连线</summary>
        public override void Close()
        {
            m_client?.Close();
            m_client = null;
        }
    }

    /// <summary>
    /// RS-232C 通讯接口
    /// </summary>
    public class InterfaceRS232C : InterfaceBase
    {
        private SerialPort m_port = new SerialPort();

        /// <summary>获取或设置读取超时 (毫秒)</summary>
        public override int Timeout
        {
            get { return m_port.ReadTimeout; }
            // Maps straight to SerialPort.ReadTimeout, so a read that runs out of time raises
            // TimeoutException; the port's default is infinite.
            set { m_port.ReadTimeout = value; }
        }

        /// <summary>与测量器取得连线</summary>
        public override void Connect(InterfaceParam param)
        {
            m_port.PortName = param.ComPort;
            m_port.BaudRate = param.BaudRate;
            // With NewLine set to CRLF, ReadLine returns text without the terminator, as the LAN
            // version does; Write does not add it.
            m_port.NewLine = "\r\n";
            m_port.Encoding = Encoding.ASCII;
            m_port.Open();
        }

        /// <summary>写入文字</summary>
        public override void Write(string text)
        {
            m_port.Write(text);
        }

        /// <summary>读取一行 (不含 CRLF)</summary>
        public override string ReadLine()
        {
            return m_port.ReadLine();
        }

        /// <summary>关闭连线</summary>
        public override void Close()
        {
            m_port.Close();
        }
    }
}
