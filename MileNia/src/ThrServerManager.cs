/*
 * Runs a TCP server on its own worker thread. ListenJob stops any previous listener, starts a new
 * one and queues the accept job, which adds one session per client to m_trans. Callers read each
 * session's last received text and queue outgoing data by the session's thread ID. Every use of
 * m_trans here and in the accept job takes m_lockData.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;

namespace MileNia
{
	#region ThrServerManager

	public class ThrServerManager : ThreadBase
	{
		#region 멤버변수

		public TcpListener			m_listener;
		public List<ThrServerTrans>	m_trans;
		public object				m_lockData;

		#endregion

		#region Constructor / Destructor

		public ThrServerManager(Control main)
			: base(main)
		{
			m_listener		= null;

			m_trans			= new List<ThrServerTrans>();
			m_lockData		= new object();
		}

		public Control MainThread
		{
			get { return m_mainThread; }
		}
		#endregion

		#region Release / Connect
		/// <summary>
		/// Stopping the listener makes a blocked AcceptTcpClient throw, which ends the accept job;
		/// every session is then disposed. Does nothing before the first ListenJob.
		/// </summary>
		private void ReleaseObj()
		{
			if(m_listener == null)
			{
				return;
			}

			lock (m_lockData)
			{
				m_listener.Stop();
				foreach (var item in m_trans)
				{
					item.Dispose();
				}
				m_trans.Clear();
			}
		}

		public override void Dispose()
		{
			ReleaseObj();
			base.Dispose();
		}

		/// <summary>
		/// A bad address string or a port already in use throws, and the error is shown in a
		/// message box instead of propagating.
		/// </summary>
		public void ListenJob(string ipAddress, int port)
		{
			try
			{
				ReleaseObj();

				m_listener	= new TcpListener(IPAddress.Parse(ipAddress), port);
				m_listener.Start();

				AcceptTcpClientJob	job	= new AcceptTcpClientJob(this);
				// AddJob replaces any queued job of the same type, so at most one accept job
				// exists.
				AddJob(job);
			}
			catch (System.Exception ex)
			{
				MessageBox.Show(ex.Message, "ListenJob", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		#endregion

		#region R/W Data
		/// <summary>
		/// Returns the latest text received by the session with that ID, null if it has received
		/// nothing yet, or empty when no session matches. Reading does not clear it.
		/// </summary>
		public string GetReadData(int id)
		{
			lock (m_lockData)
			{
				foreach(var item in m_trans)
				{
					if (item.ThreadID == id)
					{
						return item.ReceiveData;
					}
				}
			}

			return string.Empty;
		}

		public void SetSendData(int id, string data)
		{
			SetSendData(id, (object)data);
		}

		public void SetSendData(int id, MemoryStream data)
		{
			SetSendData(id, (object)data);
		}

		/// <summary>
		/// Data for an ID with no matching session is dropped.
		/// </summary>
		private void SetSendData(int id, object data)
		{
			lock (m_lockData)
			{
				foreach (var item in m_trans)
				{
					if (item.ThreadID == id)
					{
						if (data is string)
						{
							item.SetSendData((string)data);
						}
						else
						{
							item.SetSendData((MemoryStream)data);
						}
						return;
					}
				}
			}
		}
		#endregion

		#region Public Function

		/// <summary>
		/// Closed sessions stay in m_trans until the next client is accepted, so only sockets still
		/// reporting connected are counted.
		/// </summary>
		public int ConnectedCount
		{
			get
			{
				int count	= 0;
				lock (m_lockData)
				{
					foreach (var item in m_trans)
					{
						if (item.m_client.Connected)
						{
							count++;
						}
					}
				}

				return count;
			}
		}

		#endregion
	}

	#endregion

} 
