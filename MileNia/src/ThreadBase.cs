/*
 * Gives each subclass a background task that runs its job list. On each pass, every job whose
 * Initial is set gets DoInitial first, then DoJob. A job that returns Destroy is removed. The loop
 * sleeps 1 ms between passes and waits on the event while the list is empty. Events reach the UI
 * through BeginInvoke on the control given at construction.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;
using System.Threading.Tasks;

namespace MileNia
{
	#region ThreadBase

	public class ThreadBase : IDisposable
	{
		#region 멤버변수

		// Thread
		protected Control				m_mainThread;		// 송수신할 화면 제어

		private ThreadState				m_thrState;
		private Task<ThreadState>		m_task;				// Thread
		private AutoResetEvent			m_autoReset;

		protected int					m_id;
		protected List<JobBase>			m_listJob;

		// External Call : UI와 연계
		protected object				m_lockProc;
		public event ThrEventHandle		ThreadEvent;

		#endregion

		#region Contructor / Destructor
		public ThreadBase(Control main)
		{
			m_mainThread	= main;

			m_thrState	= ThreadState.Run;
			m_task		= null;
			m_autoReset	= new AutoResetEvent(false);
			m_listJob	= new List<JobBase>();
			m_lockProc	= new object();

			// The task starts in this constructor, so ThreadID reads 0 until the task's first line
			// runs.
			ThreadAsync();
		}

		private async void ThreadAsync()
		{
			m_task	= Task.Run(ThreadProc);
			await m_task;
		}

		/// <summary>
		/// Setting Ending and the event wakes a loop blocked in WaitOne. Result then blocks until
		/// the loop returns Dispose.
		/// </summary>
		public virtual void Dispose()
		{
			m_thrState	= ThreadState.Ending;
			m_autoReset.Set();

			while(m_task == null || m_task.Result != ThreadState.Dispose)
			{
				Thread.Sleep(1);
			}

			m_thrState	= ThreadState.Dispose;
			m_autoReset.Dispose();
		}

		#endregion

		#region Public 멤버변수 & 함수

		public ThreadState		GetThreadState	{ get { return m_thrState; } }
		public int				ThreadID		{ get { return m_id; } }

		/// <summary>
		/// Copies the other object's current handler list; handlers added to it later don't reach
		/// this one.
		/// </summary>
		public void	SetEventHandle(ThreadBase obj)
		{
			ThreadEvent	= obj.ThreadEvent;
		}

		//////////////////////////////////////////////////////////////////////////

		public void	PostEvent(ThrEventArgs args)
		{
			if (m_mainThread.IsDisposed || ThreadEvent == null)
			{
				return;
			}
			
			m_mainThread.BeginInvoke(ThreadEvent, this, args);
		}

		//////////////////////////////////////////////////////////////////////////

		public void AddJob(JobBase job)
		{
			// Every queued job of the same type is removed first, so each type appears at most
			// once, and Set wakes a waiting loop.
			lock(m_lockProc)
			{
				int index	= 0;
				while ((index = FindJob(index, job)) >= 0)
				{
					m_listJob.RemoveAt(index);
				}

				m_autoReset.Set();
				m_listJob.Add(job);
			}
		}

		public int	FindJob(int index, JobBase job)
		{
			return FindJob(index, job.GetType());
		}

		public int	FindJob(int index, Type job)
		{
			lock(m_lockProc)
			{
				for (; index < m_listJob.Count(); index++)
				{
					// Only type names are compared, so same-named classes from different
					// namespaces count as one type.
					if (m_listJob[index].GetType().Name == job.Name)
					{
						return index;
					}
				}

				return -1;
			}
		}

		#endregion

		#region Thread Function

		private ThreadState ThreadProc()
		{
			m_id	= Thread.CurrentThread.ManagedThreadId;

			// Release	: Program를 종료해야 한다.
			while (m_thrState != ThreadState.Ending)
			{
				lock (m_lockProc)
				{
				}

				if (m_listJob.Count() <= 0)
				{
					m_autoReset.WaitOne();
				}
				else
				{
					// i advances only when the job stays. The lock is taken per job, so AddJob can
					// run between jobs.
					for (int i = 0; i < m_listJob.Count();)
					{
						lock (m_lockProc)
						{
							var job		= m_listJob[i];
							if (job.Initial)
							{
								if (job.DoInitial() == JobResult.Destroy)
								{
									m_listJob.RemoveAt(i);
									continue;
								}
							}

							if (job.DoJob() == JobResult.Destroy)
							{
								m_listJob.RemoveAt(i);
								continue;
							}

							i++;
						}
					}

					Thread.Sleep(1);
				}
			}

			return ThreadState.Dispose;
		}

		#endregion
	}

	#endregion

} 
