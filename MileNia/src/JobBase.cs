/*
 * A unit of work run by ThreadBase's loop: Initial stays true until the base DoInitial runs once,
 * then DoJob is called on every pass. The default DoJob returns Destroy, so a job that doesn't
 * override it is removed.
 */
namespace MileNia
{
	#region JobBase

	public class JobBase
	{
		#region 멤버변수

		private bool		m_firstAction;

		protected ThreadBase	m_owner;

		#endregion

		#region Public 멤버변수 & 메서드

		public bool	Initial
		{
			get
			{
				return m_firstAction;
			}
		}

		#endregion

		#region Contructor / Destructor
		public JobBase(ThreadBase owner)
		{
			m_firstAction	= true;
			m_owner			= owner;
		}

		#endregion

		#region Public Function

		public virtual JobResult	DoInitial()
		{
			m_firstAction		= false;
			return JobResult.Normal;
		}

		public virtual JobResult	DoJob()		{ return JobResult.Destroy; }

		#endregion
	}

	#endregion

} 
