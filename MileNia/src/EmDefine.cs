using System.Timers;
using System.Windows.Forms;

namespace MileNia
{
	public enum MeasResultType
	{
		Normal ,
		PlusOver ,
		MinusOver ,
		Open ,
		BoxSignal ,
		InitialOver ,
		DigitOver ,
	}

	/// <summary> エラーコード </summary>
	public enum ErrCode
	{
		/// <summary>
		/// Numeric values are fixed explicitly, so they must not be renumbered.
		/// </summary>
		UnknownCommand			= 51 ,
		ParamOver				= 52 ,
		RunError				= 92 ,
	}

	/// <summary> ジョブ判定結果 </summary>
	public enum JobResult
	{
		/// <summary> 正常終了 </summary>
		Normal ,
		/// <summary> 継続 </summary>
		Continue ,
		/// <summary> クローズ要求 </summary>
		Destroy ,
	}
}
