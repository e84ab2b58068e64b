/*
 * A repeating job for the server manager's thread: each pass blocks until a TCP client connects,
 * then registers a new session to serve it. Any exception, such as the one AcceptTcpClient throws
 * after the listener is stopped, returns Destroy and ends accepting.
 */
using System;
using System.Net.Sockets;

namespace MileNia
{
	#region AcceptTcpClientJob

	public class AcceptTcpClientJob : JobBase
	{
		public AcceptTcpClientJob(ThreadBase owner)
			: base(owner)
		{
		}

		public override JobResult DoJob()
		{
			try
			{
				ThrServerManager	owner	= m_owner as ThrServerManager;
				TcpClient			client	= owner.m_listener.AcceptTcpClient();

				lock (owner.m_lockData)
				{
					// Remove disconnect client
					for (int i = 0; i < owner.m_trans.Count; )
					{
						if ( !owner.m_trans[i].m_client.Connected)
						{
							owner.m_trans[i].Dispose();
							owner.m_trans.RemoveAt(i);
						}
						else
						{
							i++;
						}
					}

					ThrServerTrans	trans	= new ThrServerTrans(owner.MainThread);
					trans.SetEventHandle(owner);
					trans.ClientJob(client);
					owner.m_trans.Add(trans);
				}

				return JobResult.Continue;
			}
			catch (System.Exception)
			{
				return JobResult.Destroy;
			}
		}
	}

	#endregion

} 
