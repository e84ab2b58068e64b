/*
 * Defines the two jobs a client session runs on its thread. On each pass the receive job gathers
 * whatever bytes are waiting as ASCII text, stores it as the session's ReceiveData and posts a
 * JobDoing event that carries the thread ID. The send job writes any pending data and then clears
 * it. Both jobs take the session's send lock, and the receive job skips its pass while data waits,
 * so replies go out before more input is read. A closed connection or an I/O error closes the
 * client and removes the job.
 */
using System;
using System.Text;
using System.Threading;
using System.Net.Sockets;

namespace MileNia
{
	#region TcpReceiveJob

	public class TcpReceiveJob : JobBase
	{
		#region 멤버변수
		private byte[]		m_buff;
		/// <summary>
		/// Time of the last read or probe, used for the 60-second idle check.
		/// </summary>
		private DateTime	m_timeCheck;
		#endregion

		#region Constructor / Destructor

		public TcpReceiveJob(ThreadBase owner)
			: base(owner)
		{
			m_buff				= new byte[1024];
			m_timeCheck			= DateTime.Now;
		}
		#endregion

		#region Public Function
		public override JobResult DoJob()
		{
			ThrServerTrans	owner	= m_owner as ThrServerTrans;
			if ( !owner.m_client.Connected)
			{
				return JobResult.Destroy;
			}

			try
			{
				lock(owner.m_lockSend)
				{
					// 전송을 우선한다.
					if(owner.m_sendData != null)
					{
						return JobResult.Continue;
					}

					string data			= GetReadData();
					if (string.IsNullOrEmpty(data))
					{
						return JobResult.Continue;
					}

					// ReceiveData is overwritten, not appended, so text that isn't fetched before
					// the next read is lost.
					owner.ReceiveData	= data;
					owner.PostEvent(new ThrEventArgs(EventType.JobDoing, owner.ThreadID));
				}

				return JobResult.Continue;
			}
			catch (System.Exception)
			{
				owner.m_client.Close();
				return JobResult.Destroy;
			}
		}
		#endregion

		#region Private Function

		// Like Synchronous Read
		private string GetReadData()
		{
			ThrServerTrans	owner	= m_owner as ThrServerTrans;
			NetworkStream	stream	= owner.m_client.GetStream();
			int				reads	= 0;
			string			rs		= string.Empty;

			if (!stream.DataAvailable)
			{
				// 60초 마다 연결상태 확인
				if ((DateTime.Now - m_timeCheck).TotalSeconds > 60)
				{
					m_timeCheck		= DateTime.Now;

					// After 60 idle seconds, a read with a 1 ms timeout probes the socket. 0 bytes
					// means the peer closed, so the caller closes the client and drops the job. A
					// timeout gives -1 and an empty result, and any bytes read are kept.
					owner.m_client.ReceiveTimeout	= 1;
					try
					{
						reads		= stream.Read(m_buff, 0, m_buff.Length);
					}
					catch (System.Exception)
					{
						reads		= -1;
					}
					owner.m_client.ReceiveTimeout	= 0;
					if (reads == 0)
					{
						throw new Exception();
					}
					else if (reads < 0)
					{
						return string.Empty;
					}

					rs			+= Encoding.ASCII.GetString(m_buff, 0, reads);
					// Slave에서 응답을 빨리 대응하지 못 하는 경우가 발생 할 수 있음.
					Thread.Sleep(10);
				}
				else
				{
					return string.Empty;
				}
			}

			// Reads everything already buffered in 1024-byte chunks. The loop stops once nothing
			// is available, so a message still arriving can be split across passes.
			m_timeCheck			= DateTime.Now;
			while (stream.DataAvailable)
			{
				reads			= stream.Read(m_buff, 0, m_buff.Length);
				if (reads <= 0)
				{
					throw new Exception();
				}

				rs				+= Encoding.ASCII.GetString(m_buff, 0, reads);
			}

			return rs;
		}

		#endregion
	}

	#endregion

	#region TcpSendJob

	public class TcpSendJob : JobBase
	{
		#region Constructor / Destructor

		public TcpSendJob(ThreadBase owner)
			: base(owner)
		{
		}
		#endregion

		#region Public Function

		public override JobResult DoJob()
		{
			ThrServerTrans	owner	= m_owner as ThrServerTrans;
			if ( !owner.m_client.Connected)
			{
				return JobResult.Destroy;
			}

			try
			{
				lock(owner.m_lockSend)
				{
					if(owner.m_sendData == null)
					{
						return JobResult.Continue;
					}

					NetworkStream	stream	= owner.m_client.GetStream();
					if (owner.m_sendData is string)
					{
						byte[]		bytes	= Encoding.ASCII.GetBytes((string)owner.m_sendData);
						stream.Write(bytes, 0, bytes.Length);
					}
					else if (owner.m_sendData is byte[])
					{
						// A byte payload is preceded by its length as an 8-byte long in the
						// machine's byte order and then sent in 128-byte chunks, e.g. 300 bytes go
						// as 128, 128 and 44. Strings are sent as plain ASCII with no length.
						stream.Write(BitConverter.GetBytes(owner.m_sendSize), 0, 8);

						var buffer	= new byte[128];
						// 배열 128바이트씩 넣는다.
						for (long offset = 0; offset < owner.m_sendSize; offset += 128)
						{
							var length	= Math.Min(owner.m_sendSize - offset, 128);
							Array.Copy((byte[])owner.m_sendData, offset, buffer, 0, length);
							stream.Write(buffer, 0, (int)length);
						}
					}
					// Clearing the pending data lets the receive job run again. Holding the lock
					// also makes SetSendData wait until the write ends.
					owner.m_sendData = null;
				}

				return JobResult.Continue;
			}
			catch (System.Exception)
			{
				owner.m_client.Close();
				return JobResult.Destroy;
			}
		}

		#endregion
	}

	#endregion

} 
