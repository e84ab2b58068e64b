/*
 * Records the executing assembly in Function and creates the application data folder before the
 * main form runs.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using ZalviVo;

namespace MileNia
{
	static class Program
	{
		/// <summary>
		/// 해당 응용 프로그램의 주 진입점입니다.
		/// </summary>
		[STAThread]
		static void Main()
		{
			Function.AppAssembly = Assembly.GetExecutingAssembly();
			Directory.CreateDirectory(Function.PathAppData);

			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			Application.Run(new FormMain());
		}
	}
}
