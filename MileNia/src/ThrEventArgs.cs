/*
 * Carries a thread event to the UI: a type, an optional payload object and the local time as text,
 * taken when the instance is built.
 */
using System;

namespace MileNia
{
	#region ThrEventArgs

	public class ThrEventArgs : EventArgs
	{
		#region 멤버변수

		public	string		Time;
		public	EventType	Type;
		public	object		Object;

		#endregion

		#region Constructor / Destructor

		public ThrEventArgs(EventType type, object obj)
		{
			Time		= DateTime.Now.ToString();
			Type		= type;
			Object		= obj;
		}

		public ThrEventArgs(EventType type)
		{
			Time		= DateTime.Now.ToString();
			Type		= type;
			Object		= null;
		}

		public ThrEventArgs(Exception ex, string convert)
		{
			Time		= DateTime.Now.ToString();
			Type		= EventType.Error;
			// The match counts only after position 0: "Failed: System.Exception" takes the convert
			// text, while a message that starts with it is kept as is.
			if (ex.Message.IndexOf("System.Exception") > 0)
			{
				Object	= convert;
			}
			else
			{
				Object	= ex.Message;
			}
		}

		#endregion
	}

	#endregion

} 
