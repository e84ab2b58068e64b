/*
 * Represents one accepted client on its own worker thread. ClientJob stores the socket and queues
 * a receive job and a send job, which share this object's fields. m_lockReceive guards the
 * received text and m_lockSend guards the pending outgoing data. A new send replaces any data that
 * has not been sent yet.
 */
using System.Windows.Forms;
using System.Net.Sockets;

namespace MileNia
{
	#region ThrServerTrans

	public class ThrServerTrans : ThreadBase
	{
		#region 멤버변수

		public TcpClient	m_client;
		public object		m_lockReceive;
		public string		m_receive;
		public object		m_lockSend;
		public long			m_sendSize;
		public object		m_sendData;

		#endregion

		#region Constructor / Destructor

		public ThrServerTrans(Control main)
			: base(main)
		{
			m_lockReceive	= new object();
			m_lockSend		= new object();
		}

		#endregion

		#region Receive / Send Data
		public string ReceiveData
		{
			get
			{
				lock (m_lockReceive)
				{
					return m_receive;
				}
			}

			set
			{
				lock (m_lockReceive)
				{
					m_receive	= value;
				}
			}
		}

		public void	SetSendData(string data)
		{
			lock (m_lockSend)
			{
				m_sendData		= data;
			}
		}

		/// <summary>
		/// The stream is copied to a byte array, and its length is kept for the send job's length
		/// prefix.
		/// </summary>
		public void SetSendData(System.IO.MemoryStream stream)
		{
			lock (m_lockSend)
			{
				m_sendSize = stream.Length;
				m_sendData = stream.ToArray();
			}
		}
		#endregion

		#region Trans Client
		public void ClientJob(TcpClient client)
		{
			m_client		= client;

			lock (m_lockProc)
			{
				AddJob(new TcpReceiveJob(this));
				AddJob(new TcpSendJob(this));
			}
		}

		public override void Dispose()
		{
			m_client.Close();
			base.Dispose();
		}
		#endregion
	}

	#endregion

} 
