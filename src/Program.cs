/*
 * Starts the Windows Forms message loop on an STA thread and shows the port-selection window.
 */
using System;
using System.Windows.Forms;

namespace BT60RSSI
{
	/// <summary>
	/// アプリケーションの開始
	/// </summary>
	static class Program
	{
		/// <summary>
		/// メイン画面を表示する
		/// </summary>
		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			Application.Run(new BT62RSSI());
		}
	}
}
