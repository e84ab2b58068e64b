/*
 * Declares the thread event delegate, the thread state and event type enumerations, and a
 * monitored-channel record holding channel number, use count and a sub-channel flag.
 */
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;

namespace MileNia
{
	public delegate void ThrEventHandle( object sender , ThrEventArgs e );

	public enum ThreadState
	{
		Run ,
		Pause ,
		Ending ,
		Dispose
	}

	public enum EventType
	{
		Error ,
		Connecting ,
		Connected ,
		JobDoing ,
		JobCancel ,
		JobComplete ,
	}

	/// <summary>
	/// 監視CH情報
	/// </summary>
	public struct MonitorCh
	{
		public int Ch;		// 測定CH
		public int Use;		// 使用回数
		public bool Sub;	// サブCH?
	}
}
