/*
 * Measures the signal strength of a Bluetooth link through a serial-attached module and shows the
 * readings in a form. On load, serialPort_Start opens the port and runs a fixed command sequence:
 * command mode, echo, firmware version, name, address, then RSSI. Each step waits on events that
 * serialPort_DataReceived sets from another thread after it parses the reply into the shared
 * fields fSend, fRecv, fEcho, fRSSI, fVersion and strCurrentRSSI. A one-second timer logs
 * strCurrentRSSI every MaxTime ticks and tracks the max and min. After more than 15 ticks with no
 * data, the timer runs a countdown that reopens the port.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.IO.Ports;
using System.Media;
using System.Threading;

namespace BT60RSSI
{
	/// <summary>
	/// RS-BT62との通信＆表示を行うFormクラス
	/// </summary>
	public class Result : System.Windows.Forms.Form
	{
		//  制御コード	16進表記	機能
		public const byte Recv_OK						= 0x00;	//	0	        OK
		public const byte Recv_NG						= 0x01;	//  1       	NG
		public const byte Send_CmdModeStart				= 0x00;	//	0	ctrl-A		コマンドモード開始＆Timeout
		public const byte Send_CmdModeStop				= 0x01;	//	1	ctrl-B		コマンドモード終了
		public const byte Send_GetBaudRate				= 0x05;	//	5	ESC-D		ボーレート取得
		public const byte Send_GetDataBits				= 0x06;	//	6	ESC-DAT		データビット取得
		public const byte Send_GetParity				= 0x07;	//	7	ESC-P		パリティ取得
		public const byte Send_GetStopBits				= 0x08;	//	8	ESC-STOP	ストップビット取得
		public const byte Send_SetMode					= 0x0A;	//	10	ESC-A		モード設定/変更/参照
		public const byte Send_GetFirmVersion			= 0x11;	//  17      ESC-V(J)
		public const byte Send_ECHO						= 0x12;	//  18      ESC-(+)
		public const byte Send_RSSI						= 0x13;	//  19      ESC-L
		public const byte Send_GetBluetoothName			= 0x14;	//  20      ESC GN
		public const byte Send_GetBluetoothAdrs			= 0x15;	//  21      ESC GB(I)
		public const byte Send_GetOther 				= 0x16;	//  22      ESC Egr
		public const byte Recv_OtherVersion 			= 0x17;	//  23      ESC VJ
		/// <summary>
		/// The read loop in serialPort_DataReceived keeps reading until fSend equals this value or
		/// a read returns no bytes.
		/// </summary>
		public const byte Send_xxxxx					= 0xff;	//	-1	xxxxx		無応答チェック
		/// <summary>
		/// Holds 1 while this form has the port open and 0 otherwise; serialPort_Stop talks to the
		/// device only when it is 1.
		/// </summary>
		private byte fopen;
		private byte fSend;
		/// <summary>
		/// Outcome of the latest reply: each step sets it to Recv_NG before sending, and the
		/// handler switches it to Recv_OK only when the reply matches.
		/// </summary>
		private byte fRecv;
		/// <summary>
		/// Set to 1 when a reply reports ECHO ON and 2 for ECHO OFF; Result_Load sets it to 0.
		/// </summary>
		private byte fEcho;
		/// <summary>
		/// Set to 1 when the L command reply reports RSSI ON and 2 for RSSI OFF; a 2 makes
		/// serialPort_Start send L again.
		/// </summary>
		private byte fRSSI;
		/// <summary>
		/// Set to 100, 477, 615 or 630 by whichever firmware reply prefix matched; only 100 lets
		/// serialPort_Start go on past the version step.
		/// </summary>
		private long fVersion;
		/// <summary>
		/// Both hold readings shifted by +255 into a byte. MinRSSI starts at 0xff, so any logged
		/// reading below 0 dB replaces it.
		/// </summary>
		private byte MaxRSSI;
		private byte MinRSSI;
		public bool f630Close;
		private bool fSave;
		public byte fProfile;
		/// <summary>
		/// Counts timer ticks since the last successful start and drives the MaxTime logging
		/// interval.
		/// </summary>
		public long TimeCount;
		/// <summary>
		/// Counts ticks of the link-lost countdown; it is reset to 0 when the countdown reconnects.
		/// </summary>
		public long TimeErrCount;
		/// <summary>
		/// Counts ticks since data last arrived. serialPort_DataReceived resets it to 0, and once
		/// it passes 15 the timer treats the link as lost.
		/// </summary>
		public long TimeRecvCount;
		/// <summary>
		/// Logging interval in ticks, used as TimeCount % MaxTime, so it must be nonzero or the
		/// modulo throws DivideByZeroException.
		/// </summary>
		public int MaxTime;
		public int MaxCount;
		/// <summary>
		/// Number of rows in Lst_Cmd, so Count - 1 always indexes the newest row.
		/// </summary>
		public int Count;
		public string strComPort;
        public BT62RSSI ParentForm;
		/// <summary>
		/// Static, so they are shared by every Result instance; each Result_Load replaces them.
		/// </summary>
		private static ManualResetEvent hEvent;
		private static ManualResetEvent hReceiveEvent;
		public string strCurrentRSSI;
		/// <summary>
		/// With no CharSet, the String argument is marshalled as ANSI, so Length bytes of the
		/// system code-page text are copied into Destination.
		/// </summary>
		[DllImport("kernel32", EntryPoint="RtlMoveMemory", SetLastError=true)]
		public static extern UInt32 CopyMemory (
			Byte[] Destination,
			String Source,
			Int32 Length);
		/// <summary>
		/// Link-lost dialog; the timer reads its fCancel and fConnect flags and writes its
		/// countdown text.
		/// </summary>
		private Message MessageForm;
		/// <summary>
		/// Result.cs 内でのみ利用している，コンポーネント管理用のコード
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox Txt_Max;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.TextBox Txt_Min;
		private System.Windows.Forms.TextBox Txt_Device;
        private System.Windows.Forms.TextBox Txt_Adrs;
        private System.Windows.Forms.TextBox Txt_Version;
		private System.Windows.Forms.Button Btn_Save;
		private System.Windows.Forms.Button Btn_Stop;
        private System.Windows.Forms.Button Btn_Close;
		private System.Windows.Forms.Button Btn_Clear;
		private System.IO.Ports.SerialPort serialPort;
		private System.Windows.Forms.ListView Lst_Cmd;
		private System.Windows.Forms.SaveFileDialog saveFileDialog;
		private System.Windows.Forms.Timer timer;
		private System.Windows.Forms.CheckBox Chk_Auto;
		public Result()
		{
			InitializeComponent();
		}

		/// <summary>
		/// 初期化処理
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Result_Load(object sender, System.EventArgs e)
		{
			// Resets the measurement state, then creates the dialog hidden with the Connect and
			// Exit buttons, to match Chk_Auto starting unchecked.
			TimeRecvCount = 0;
			MaxRSSI = 0;
			MinRSSI = 0xff;
			f630Close = false;
			fSave = false;
			fopen = 0;
			fVersion = 0;
			fProfile = 0;			
			Btn_Stop.Enabled = false;
			Btn_Clear.Enabled = true;
			Btn_Save.Enabled = true;
			Btn_Close.Enabled = true;
			Chk_Auto.Checked = false;
			ActiveControl = Chk_Auto;
			MessageForm = new Message();				
			MessageForm.Hide();  
			MessageForm.Btn_Cancel.Hide();
			MessageForm.Btn_Connect.Show();
			MessageForm.Btn_Exit.Show();

			// The events must exist before serialPort_Start, because its waits and the data
			// handler both use them.
			hEvent = new ManualResetEvent(false);
			hReceiveEvent = new ManualResetEvent(false);
			Lst_Cmd.Columns.Add("Value(dB)");
			Lst_Cmd.Columns.Add("Time");
			Lst_Cmd.AutoResizeColumns(ColumnHeaderAutoResizeStyle.HeaderSize);
			fEcho = 0;
			fRSSI = 0;
			Count = 0;
			Lst_Cmd.Items.Clear();
			// The timer starts only when serialPort_Start returns true. That includes the
			// exception path, which sets TimeRecvCount to 15, so the first tick makes it 16 and
			// enters link-lost handling.
			if(serialPort_Start(false)){
				timer.Start();
			}
		}

		private void Btn_Clear_Click(object sender, System.EventArgs e)
		{
			// MaxRSSI, MinRSSI and the Max/Min text boxes are left as they were; only counters and
			// rows are cleared.
			TimeCount = 0;
			TimeErrCount = 0;
			TimeRecvCount = 0;
			Count = 0;
			Lst_Cmd.Items.Clear();
		}

		private void Btn_Save_Click(object sender, System.EventArgs e)
		{
			// Set Save Dialog Status
			saveFileDialog.Filter = "CSV files{*.csv}|*.csv"; 
			saveFileDialog.InitialDirectory = System.Windows.Forms.Application.StartupPath;

			if(saveFileDialog.ShowDialog() == DialogResult.Cancel){
				return;
			}

			Stream st = saveFileDialog.OpenFile();
			// Returning here leaves fSave false, so Close still asks before discarding.
			if (st == null) return;

			try{
				int i;
				ListViewItem LstItem;
				Byte[] data;
				int dataLength;
				// Each row is written as value, comma, time and CRLF, using SubItems[1] for the
				// time column.
				for (i=0;i<Lst_Cmd.Items.Count;i++)
				{
					LstItem = Lst_Cmd.Items[i];

					dataLength = LstItem.Text.Length;
					data = new Byte[dataLength];
					Result.CopyMemory(data, LstItem.Text, dataLength);
					st.Write(data, 0, dataLength);
				
					dataLength = 1;
					data = new Byte[dataLength];
					Result.CopyMemory(data, ",", dataLength);
					st.Write(data, 0, dataLength);
				
					dataLength = Lst_Cmd.Items[i].SubItems[1].Text.Length;
					data = new Byte[dataLength];
					Result.CopyMemory(data, Lst_Cmd.Items[i].SubItems[1].Text, dataLength);
					st.Write(data, 0, dataLength);

					dataLength = 2;
					data = new Byte[dataLength];
					Result.CopyMemory(data, "\r\n", dataLength);
					st.Write(data, 0, dataLength);
				}

				// The device name, address and firmware text boxes follow the rows. Each copy
				// length is the text length plus a fixed extra count of bytes.
				dataLength = Txt_Device.Text.Length;
				data = new Byte[dataLength + 5];
				Result.CopyMemory(data, Txt_Device.Text, dataLength + 5);
				st.Write(data, 0, dataLength + 5);

				dataLength = Txt_Adrs.Text.Length;
				data = new Byte[dataLength + 4];
				Result.CopyMemory(data, Txt_Adrs.Text, dataLength + 4);
				st.Write(data, 0, dataLength + 4);

				dataLength = Txt_Version.Text.Length;
				data = new Byte[dataLength + 5];
				Result.CopyMemory(data, Txt_Version.Text, dataLength + 5);
				st.Write(data, 0, dataLength + 5);
			}
			finally{
				// The stream is closed even if a write throws; in that case fSave stays false
				// because the exception skips the next line.
				st.Close();
			}
			fSave = true;
		}
		
		private void Btn_Stop_Click(object sender, System.EventArgs e)
		{
			// The timer stops before serialPort_Stop, which can block for up to 2 seconds, so no
			// tick runs against a port that is closing.
			f630Close = true;
			timer.Stop();

			serialPort_Stop(true);
		}

		private void Btn_Close_Click(object sender, System.EventArgs e)
		{
			if(fSave == false){
				DialogResult ret = MessageBox.Show("ファイル保存していませんが\r\nよろしいですか？","",MessageBoxButtons.YesNo,MessageBoxIcon.Question);

				if(ret == DialogResult.No){
					return;
				}
			}

			// Order matters: stop ticks, release the device and the port, then show the parent and
			// close the dialog and this form.
			f630Close = true;
			timer.Stop();
			serialPort_Stop(true);
			ParentForm.Show();
			MessageForm.Close();
			Close();
		}//Btn_Close_Click

		/// <summary>
		/// fClose true is the reconnect path from timer_Tick: an already open port is closed before
		/// it is reconfigured and reopened.
		/// </summary>
		private bool serialPort_Start(bool fClose)
		{
			string com_num;
			int len;
			int pos;			
			// The 300 ms limit applies only to the first byte after "$$$"; every parsed reply may
			// take up to 2 seconds.
			int receiveTimeout = 300;//300ms timeout
			int receiveCmdTimeout = 2000;//2sec timeout

			if(fClose == true){
				if(fopen == 1){
					fopen = 0;
					serialPort.Close();
				}
			}

			// COMポート番号を決定する
			com_num = "COM1";
			
			// The port name is the text between the first "(" and ")". For "Bluetooth (COM5)", len
			// is 10 and pos is 15, giving Substring(11, 4) = "COM5". Without a "(" after index 0,
			// it stays COM1.
			len = strComPort.IndexOf("(");
			if(len > 0){
				pos = strComPort.IndexOf(")");
				com_num = strComPort.Substring(len + 1,(pos - len - 1));
			}
			
			// シリアルポートを初期化
			serialPort.BaudRate = 115200;
			serialPort.DataBits = 8;
			serialPort.Parity = System.IO.Ports.Parity.None;
			serialPort.StopBits = System.IO.Ports.StopBits.One;
 			serialPort.Handshake = System.IO.Ports.Handshake.None;
			serialPort.WriteTimeout = 1000;
			serialPort.PortName = com_num;
			ParentForm.strDataPort = com_num;

			try{
				serialPort.Open();
				// Waits one second after opening before any command is sent.
				Thread.Sleep(1000);
				fopen = 1;
				
				Btn_Stop.Enabled = true;
				Btn_Clear.Enabled = false;
				Btn_Save.Enabled = false;
				Btn_Close.Enabled = false;

				// do/while(false) lets each failed step break to the error report below with fSend
				// naming that step; the only success exit is the return true at the end.
				do{
					// fRecv is set to Recv_NG before each send, so a missing reply counts as failure.
					// The handler clears it on success.
					fRecv = Recv_NG;
					// Buffers are cleared before each send so the handler, which parses from the
					// start of its buffer, doesn't see leftover bytes.
					serialPort.DiscardInBuffer();
					serialPort.DiscardOutBuffer();
					Thread.Sleep(100);
					fSend = Send_CmdModeStart;
					byte [] data =System.Text.Encoding.GetEncoding("shift_jis").GetBytes("$$$");
					// Both events are reset before the write so that a set left over from an
					// earlier reply can't satisfy this wait.
					hEvent.Reset();
					hReceiveEvent.Reset();
					serialPort.Write(data,0,3);//$$$
					if(!hReceiveEvent.WaitOne(receiveTimeout)){
						// Each failure path pauses up to 50 ms on hEvent before breaking, and
						// returns early if a late reply sets it.
						hEvent.WaitOne(50);
						break;
					}
					if(!hEvent.WaitOne(receiveCmdTimeout)){
						hEvent.WaitOne(50);
						break;
					}
					else{
						if(fRecv == Recv_NG){
							hEvent.WaitOne(50);
							break;
						}
					}

					fRecv = Recv_NG;
					serialPort.DiscardInBuffer();
					serialPort.DiscardOutBuffer();
					Thread.Sleep(100);
					//RS-BT62 ECHOはデフォでOFFであるので，ありであってもOK
					fSend = Send_ECHO;
					data =System.Text.Encoding.GetEncoding("shift_jis").GetBytes("+\r\n");
					hEvent.Reset();
					serialPort.Write(data,0,3);//+CR
					if(!hEvent.WaitOne(receiveCmdTimeout)){
						hEvent.WaitOne(50);
						break;
					}
					else{
						if(fRecv == Recv_NG){
							hEvent.WaitOne(50);
							break;
						}
					}

					// If the first reply reported ECHO ON, "+" is sent once more, and that reply
					// must also parse before the sequence goes on.
					if(fEcho == 1){//ECHO ON設定済みのとき	
						fRecv = Recv_NG;
						serialPort.DiscardInBuffer();
						serialPort.DiscardOutBuffer();
						Thread.Sleep(100);
						fSend = Send_ECHO;
						data =System.Text.Encoding.GetEncoding("shift_jis").GetBytes("+\r\n");
						hEvent.Reset();
						serialPort.Write(data,0,3);//+CR
						if(!hEvent.WaitOne(receiveCmdTimeout)){
							hEvent.WaitOne(50);
							break;
						}
						else{
							if(fRecv == Recv_NG){
								hEvent.WaitOne(50);
								break;
							}
						}
					}

					fRecv = Recv_NG;
					serialPort.DiscardInBuffer();
					serialPort.DiscardOutBuffer();
					Thread.Sleep(100);
					fSend = Send_GetFirmVersion;
					data =System.Text.Encoding.GetEncoding("shift_jis").GetBytes("V,\r\n");
					hEvent.Reset();
					serialPort.Write(data,0,4);//V,CR
					if(!hEvent.WaitOne(receiveCmdTimeout)){
						hEvent.WaitOne(50);
						break;
					}
					else{
						if(fRecv == Recv_NG){
							hEvent.WaitOne(50);
							break;
						}
					}

					// A recognised version other than 100 ends the run: the device leaves command
					// mode, the port closes, and both forms close after a message. The false
					// return keeps Result_Load from starting the timer.
					if(fVersion != 100){
						serialPort.DiscardInBuffer();
						serialPort.DiscardOutBuffer();
						Thread.Sleep(100);
						
						fSend = Send_CmdModeStop;
						data =System.Text.Encoding.GetEncoding("shift_jis").GetBytes("---\r\n");
						hEvent.Reset();
						serialPort.Write(data,0,5);//---CR
						hEvent.WaitOne(receiveCmdTimeout);

						serialPort.Close();
						fopen = 0;
						fVersion = 0;
						
						Btn_Stop.Enabled = false;
						Btn_Clear.Enabled = true;
						Btn_Save.Enabled = true;
						Btn_Close.Enabled = true;

						f630Close = true;
						timer.Stop();

						serialPort_Stop(true);
						MessageBox.Show("RS-BT62専用アプリケーションです。\nREX-BT60では動作しません。");
						ParentForm.Show();
						MessageForm.Close();
						Close();
						return false;
					}

					fRecv = Recv_NG;
					serialPort.DiscardInBuffer();
					serialPort.DiscardOutBuffer();
					Thread.Sleep(100);
					// The name and address replies are put in the text boxes by the handler; a
					// timeout or Recv_NG still aborts here.
					fSend = Send_GetBluetoothName;
					data =System.Text.Encoding.GetEncoding("shift_jis").GetBytes("GN\r\n");
					hEvent.Reset();
					serialPort.Write(data,0,4);//GN
					if(!hEvent.WaitOne(receiveCmdTimeout)){
						hEvent.WaitOne(50);
						break;
					}

					if(fRecv == Recv_NG){
						hEvent.WaitOne(50);
						break;
					}

					fRecv = Recv_NG;
					serialPort.DiscardInBuffer();
					serialPort.DiscardOutBuffer();
					Thread.Sleep(100);
					fSend = Send_GetBluetoothAdrs;
					data =System.Text.Encoding.GetEncoding("shift_jis").GetBytes("GB\r\n");
					hEvent.Reset();
					serialPort.Write(data,0,4);//GB
					if(!hEvent.WaitOne(receiveCmdTimeout)){
						hEvent.WaitOne(50);
						break;
					}

					if(fRecv == Recv_NG){
						hEvent.WaitOne(50);
						break;
					}

					// "-*-" makes timer_Tick skip logging until an actual reading has been parsed
					// into strCurrentRSSI.
					strCurrentRSSI = "-*-";
					fRecv = Recv_NG;
					serialPort.DiscardInBuffer();
					serialPort.DiscardOutBuffer();
					Thread.Sleep(100);
					fSend = Send_RSSI;
					data =System.Text.Encoding.GetEncoding("shift_jis").GetBytes("L\r\n");
					hEvent.Reset();
					serialPort.Write(data,0,3);//L
					if(!hEvent.WaitOne(receiveCmdTimeout)){
						hEvent.WaitOne(50);
						break;
					}

					if(fRecv == Recv_NG){
						hEvent.WaitOne(50);
						break;
					}

					// When the reply reported RSSI OFF, L is sent a second time after about 1.1
					// seconds, and its reply must also parse.
					if(fRSSI == 2){
						fRecv = Recv_NG;
						serialPort.DiscardInBuffer();
						serialPort.DiscardOutBuffer();
						Thread.Sleep(100);
						Thread.Sleep(1000);
						fSend = Send_RSSI;
						data =System.Text.Encoding.GetEncoding("shift_jis").GetBytes("L\r\n");
						hEvent.Reset();
						serialPort.Write(data,0,3);//L
						if(!hEvent.WaitOne(receiveCmdTimeout)){
							hEvent.WaitOne(50);
							break;
						}

						if(fRecv == Recv_NG){
							hEvent.WaitOne(50);
							break;
						}
					}

					// fSend is left as Send_RSSI, so data that arrives afterwards is parsed by the
					// RSSI case of the handler.
					TimeCount = 0;
					TimeErrCount = 0;
					TimeRecvCount = 0;
					timer.Interval = 1000;
					return true;
				}while(false);
			}
			catch(System.Exception){
				// Any exception counts as a lost link instead of a failure: 15 makes the next tick
				// exceed the limit and start the reconnect countdown.
				TimeRecvCount = 15;
				return true;
			}

			if(fRecv == Recv_NG){
				string str;
				// Count is increased before the row is added, so Count - 1 indexes the error row
				// when the time is attached below.
				Count ++;
				if(fSend == Send_CmdModeStart){
					str = string.Format("モード変更エラー");
				}
				else{
					if(fSend == Send_ECHO){
						str = string.Format("ECHO設定エラー");
					}
					else{
						if(fSend == Send_GetFirmVersion){
							str = string.Format("Version取得エラー");
						}
						else{
							if(fSend == Send_GetBluetoothName){
							str = string.Format("Bluetooth名取得エラー");
							}
							else{
								if(fSend == Send_GetBluetoothAdrs){
									str = string.Format("Bluetoothアドレス取得エラー");
								}
								else{
									if(fSend == Send_RSSI){
									str = string.Format("RSSI取得エラー");
									}
									else{
										str = string.Format("通信エラー : {0:D}",fSend);
									}
								}
							}
						}
					}
				}

				Lst_Cmd.Items.Add(str);
				// A failure to enter command mode is taken to mean the wrong COM port was chosen,
				// so the form closes instead of logging a time.
				if(fSend == Send_CmdModeStart){
				MessageBox.Show("選択しているCOMポートが正しいか\n確認してください","通信エラー",MessageBoxButtons.OK,MessageBoxIcon.Error);
					f630Close = true;
					timer.Stop();					
					serialPort_Stop(true);
					ParentForm.Show();
					MessageForm.Close();
					Close();
					return false;
				}
				DateTime dt = DateTime.Now;
				str = string.Format("{0:D2}:{1:D2}:{2:D2}",dt.Hour,dt.Minute,dt.Second);
				Lst_Cmd.Items[Count - 1].SubItems.Add(str);
				Lst_Cmd.AutoResizeColumns(ColumnHeaderAutoResizeStyle.HeaderSize);
				
				serialPort.DiscardInBuffer();
				serialPort.DiscardOutBuffer();
				Thread.Sleep(100);
				
				// For other failed steps, the device is asked to leave command mode, the port is
				// closed and the buttons are restored; the method then returns false.
				fSend = Send_CmdModeStop;
				byte [] data =System.Text.Encoding.GetEncoding("shift_jis").GetBytes("---\r\n");
				hEvent.Reset();
				serialPort.Write(data,0,5);//---CR
				hEvent.WaitOne(receiveCmdTimeout);

				serialPort.Close();
				fopen = 0;
				fVersion = 0;	
				Btn_Stop.Enabled = false;
				Btn_Clear.Enabled = true;
				Btn_Save.Enabled = true;
				Btn_Close.Enabled = true;
			}
			return false;
		}

		/// <summary>
		/// If the port is open, L is sent and a reply awaited for up to 2 seconds. fClose false
		/// keeps the port open for the timer's later serialPort_Start(true).
		/// </summary>
		private void serialPort_Stop(bool fClose)
		{
			int receiveCmdTimeout = 2000;//2sec timeout

			try{
				if(fopen == 1){
					serialPort.DiscardInBuffer();
					serialPort.DiscardOutBuffer();
					Thread.Sleep(100);
					
					fSend = Send_RSSI;
					byte [] data =System.Text.Encoding.GetEncoding("shift_jis").GetBytes("L\r\n");
					hEvent.Reset();
					serialPort.Write(data,0,3);//L
					hEvent.WaitOne(receiveCmdTimeout);

					if(fClose == true){
						serialPort.Close();
						fopen = 0;
					}
					
					Btn_Stop.Enabled = false;
					Btn_Clear.Enabled = true;
					Btn_Save.Enabled = true;
					Btn_Close.Enabled = true;
				}
			}
		
			catch(System.Exception){
				// On any exception, the state and buttons are reset as if the port had closed
				// normally.
				fopen = 0;
				Btn_Stop.Enabled = false;
				Btn_Clear.Enabled = true;
				Btn_Save.Enabled = true;
				Btn_Close.Enabled = true;
				serialPort.Close();
			}
		}

		/// <summary>
		/// Runs on a thread-pool thread, not the UI thread. It only hands results back through
		/// fSend/fRecv/fEcho/fRSSI/fVersion/strCurrentRSSI and the two events, and it hands its
		/// text box and check box changes to the UI thread through BeginInvoke.
		/// </summary>
		private void serialPort_DataReceived(object sender, System.IO.Ports.SerialDataReceivedEventArgs e)
		{
			// Any arriving data counts as link activity, so the timeout counter and hReceiveEvent
			// are updated before the bytes are read.
			TimeRecvCount = 0;
			hReceiveEvent.Set();
			try{
				byte[] bytBuffer = new byte[4096];
				byte intLength =0;
				byte intReadLength =0;
				string strRecv,strErr;
				int pos =0;
				int len = 0;
				// Chunks are appended until a read finds nothing, after a 50 ms pause between
				// reads. A reply arriving as 6 then 3 bytes gives reads of 6, 3 and 0, so
				// intLength ends at 9.
				do{
					// 受信したデータの長さを取得
					intReadLength = (byte)serialPort.BytesToRead;
					serialPort.Read(bytBuffer, intLength, intReadLength);
					// 受信したデータを元データに足す
					intLength += intReadLength;
					Thread.Sleep(50);
					if(intReadLength <= 0){
						break;
					}
				}while(fSend != Send_xxxxx);
				fRecv = Recv_NG;
				// The whole 4096-byte buffer is decoded, so strRecv is never empty and its tail
				// past the received bytes is NUL characters.
				strRecv = System.Text.Encoding.GetEncoding("shift_jis").GetString(bytBuffer);
				// A reply of exactly "?\r\n" returns without setting hEvent, so the waiting step
				// times out and fails.
				if(intLength >= 3 && strRecv.Substring(0,3) == "?\r\n" && intLength == 3){
					return;
				}
				switch(fSend)
				{
					case Send_CmdModeStart://0	ctrl-A		コマンドモード開始
						// "CMD\r\n" is accepted at the start or after leading text, found by
						// searching for "CMD".
						if(strRecv.Substring(0,5) == "CMD\r\n"){//Recv_OK
							fRecv = Recv_OK;
						}
						else{
							fRecv = Recv_NG;
							pos = strRecv.IndexOf("CMD");
							if(pos > 0){
								strErr = strRecv.Substring(pos,(strRecv.Length - pos));
								if(strErr.Substring(0,5) == "CMD\r\n"){//Recv_OK
									fRecv = Recv_OK;
								}
							}
						}
						hEvent.Set();
						break;
					case Send_ECHO://18	ESC-(+)
						// The four forms cover replies with and without the echoed "+\r\n" in
						// front; the final search also accepts the status after other leading
						// text.
						if(strRecv.Length >= 9 && strRecv.Substring(0,9) == "ECHO ON\r\n"){//Recv_OK
							fRecv = Recv_OK;
							fEcho = 1;
						}
						else if(strRecv.Length >= 10 && strRecv.Substring(0,10) == "ECHO OFF\r\n"){//Recv_OK
							fRecv = Recv_OK;
							fEcho = 2;
						}
						else if(strRecv.Length >= 12 && strRecv.Substring(0,12) == "+\r\nECHO ON\r\n"){//Recv_OK
							fRecv = Recv_OK;
							fEcho = 1;
						}
						else if(strRecv.Length >= 13 && strRecv.Substring(0,13) == "+\r\nECHO OFF\r\n"){//Recv_OK
							fRecv = Recv_OK;
							fEcho = 2;
						}
						else{
							fRecv = Recv_NG;
							pos = strRecv.IndexOf("ECHO");
							if(pos > 0){
								strErr = strRecv.Substring(pos,(strRecv.Length - pos));
								if(strRecv.Length >= 9 && strErr.Substring(0,9) == "ECHO ON\r\n"){//Recv_OK
									fRecv = Recv_OK;
									fEcho = 1;
								}
								else if(strRecv.Length >= 10 && strErr.Substring(0,10) == "ECHO OFF\r\n"){//Recv_OK
									fRecv = Recv_OK;
									fEcho = 2;
								}
							}
						}
						hEvent.Set();
						break;
					case Send_CmdModeStop://1	ctrl-B		コマンドモード終了
						if(strRecv.Substring(0,5) == "END\r\n"){//Recv_OK
							fRecv = Recv_OK;
						}
						else{
							fRecv = Recv_NG;
						}
						hEvent.Set();
						break;
					case Send_SetMode://10	ESC-A		モード設定/変更/参照
						if(strRecv.Substring(0,5) == "AOK\r\n"){//Recv_OK
							fRecv = Recv_OK;
						}
						else{
							fRecv = Recv_NG;
						}
						hEvent.Set();
						break;
					case Send_GetFirmVersion://17	ESC-V(J)
						len = 0;
						if(strRecv.Length > len){
							if(strRecv.Length > 8){
								// Version replies are matched by prefix. The four-character model
								// prefix gives 100 and shows the text from index 9 onward. "Ver
								// 4.77" also unchecks and disables Chk_Auto.
								if(strRecv.Substring(0,4) == "BT62"){
									fRecv = Recv_OK;
									fVersion = 100;
									// Control changes go through BeginInvoke because this handler
									// is not on the UI thread; ParentForm.fVersion is assigned
									// directly.
									BeginInvoke((MethodInvoker)delegate{ Txt_Version.Text = "F/Wバージョン : " + strRecv.Substring(9,(strRecv.Length - 9)); });
									ParentForm.fVersion = 100;
								}
								else if(strRecv.Substring(0,8) == "Ver 4.77"){
									fRecv = Recv_OK;
									fVersion = 477;
									BeginInvoke((MethodInvoker)delegate{ Txt_Version.Text = "F/Wバージョン : 4.77"; });
									BeginInvoke((MethodInvoker)delegate{ Chk_Auto.Checked = false; Chk_Auto.Enabled = false; });
									ParentForm.fVersion = 477;
								}
								else if(strRecv.Substring(0,8) == "Ver 6.15"){
									fRecv = Recv_OK;
									fVersion = 615;
									BeginInvoke((MethodInvoker)delegate{ Txt_Version.Text = "F/Wバージョン : 6.15"; });
									ParentForm.fVersion = 615;
								}
								else if(strRecv.Substring(0,8) == "Ver 6.30"){
									fRecv = Recv_OK;
									fVersion = 630;
									BeginInvoke((MethodInvoker)delegate{ Txt_Version.Text = "F/Wバージョン : 6.30"; });
									ParentForm.fVersion = 630;
								}
							}
						}
						hEvent.Set();
						break;
					case Send_GetBluetoothName://20	ESC GN
						len = 0;
						if(strRecv.Length > len){
							BeginInvoke((MethodInvoker)delegate{ Txt_Device.Text = "デバイス名    : " + strRecv; });
							fRecv = Recv_OK;
						}
						hEvent.Set();
						break;
					case Send_GetBluetoothAdrs://21	ESC GB(I)
						len = 0;
						if(strRecv.Length > len){
							BeginInvoke((MethodInvoker)delegate{ Txt_Adrs.Text = "BTアドレス    : " + strRecv; });
							fRecv = Recv_OK;
						}
						hEvent.Set();
						break;
					case Send_GetOther://22	ESC Egr
						len = 0;
						if(strRecv.Length > len){
							fProfile = 0;
							pos = strRecv.IndexOf("SPP");
							if(pos > 0){
								fProfile = 1;
								fRecv = Recv_OK;
							}
							pos = strRecv.IndexOf("HOD");
							if(pos > 0){
								fProfile = 2;
								fRecv = Recv_OK;
							}
						}
						hEvent.Set();
						break;
					case Send_RSSI://19	ESC-L
						len = 0;
						if(strRecv.Length > len){
							// Besides the ON/OFF status, a reply is a reading between "=" and the
							// first ",". With fVersion 100 it is decimal: "=-75,T" gives -75.
							// Otherwise it is hex: "=4B," gives 75.
							if(strRecv.Length >= 9 && strRecv.Substring(0,9) == "RSSI ON\r\n"){
								fRecv = Recv_OK;
								fRSSI = 1;
							}
							else if(strRecv.Length >= 10 && strRecv.Substring(0,10) == "RSSI OFF\r\n"){
								fRecv = Recv_OK;
								fRSSI = 2;
							}
							else{
								string strW = "-";
								strCurrentRSSI = "-*-";
								len = strRecv.IndexOf("=");
								if(len >= 0){
									//X60 =-75,T1,DT
									//X62 =75,T
									if(fVersion == 100){
										pos = strRecv.IndexOf(",");
										strW = strRecv.Substring((len + 1),(pos - len - 1));
										int digit = Int32.Parse(strW,System.Globalization.NumberStyles.Integer);
										strCurrentRSSI = string.Format("{0:D}",digit);
									}
									else{
										pos = strRecv.IndexOf(",");
										strW = strRecv.Substring((len + 1),(pos - len - 1));
										strCurrentRSSI = string.Format("{0:D}",Byte.Parse(strW,System.Globalization.NumberStyles.HexNumber));
									}
								}
								// The reply counts as OK even without an "=", in which case
								// strCurrentRSSI stays "-*-" and no row is logged.
								fRecv = Recv_OK;
							}
						}
						if(fRecv == Recv_NG){
							strCurrentRSSI = "-*-";
						}
						hEvent.Set();
						break;
				}
			}
			catch (System.TimeoutException ex){
				//シリアルポート受信でタイムアウトした場合には、そのことを表示する。
                MessageBox.Show( ex.Message , "タイムアウトエラー" ,MessageBoxButtons.OK ,MessageBoxIcon.Error );
			}
			catch (System.Exception){
			}
		}

		private void timer_Tick(object sender, System.EventArgs e)
		{
			ActiveControl = Chk_Auto;

			// TimeRecvCount keeps growing while no data arrives, so once past 15 it stays past 15
			// for the whole countdown.
			TimeCount++;
			TimeRecvCount ++;
			DateTime dt = DateTime.Now;
			if(MessageForm.fCancel == true){
				return;
			}
			if(Chk_Auto.Checked == true){
				// Auto mode countdown: the first error tick stops the device, keeps the port open
				// and shows 20 seconds. Tick 21 shows that the link is being made, and tick 22
				// reconnects.
				if(TimeRecvCount > 15){
					MessageForm.Show();
					TimeErrCount++;
					if(TimeErrCount == 1){
						Btn_Stop.Enabled = false;
						Btn_Clear.Enabled = true;
						Btn_Save.Enabled = true;
						Btn_Close.Enabled = true;
						MessageForm.DesktopLocation = new Point(this.DesktopLocation.X, this.DesktopLocation.Y + groupBox2.Location.Y);
						if(fVersion != 477){
							MessageForm.Txt_Message.Text = string.Format("Bluetoothリンクが\r\n切れています\r\n{0:D}秒後に再測定します",(21 - TimeErrCount));
						}
						serialPort_Stop(false);
					}
					else if(TimeErrCount == 21){
						MessageForm.Txt_Message.Text = string.Format("Bluetoothリンク中...");
					}
					else if(TimeErrCount >= 22){
						TimeErrCount = 0;	
						// The timer stops during serialPort_Start because that call blocks for
						// seconds. The timer restarts only if the form still exists, since a
						// failed start can close it.
						timer.Stop();
						serialPort_Start(true);
						if(this.IsDisposed == false){
							timer.Start();
						}
						if(MessageForm.IsDisposed == false){
							MessageForm.Hide();
						}
						return;
					}
					else{
						if(fVersion != 477){
							MessageForm.Txt_Message.Text = string.Format("\r\n{0:D}秒後に再測定します",(21 - TimeErrCount));
						}
					}	
					return;
				}
			}
			else{
				// Manual mode runs the same countdown, but tick 21 enables Connect. At tick 22 the
				// count is held back until the user presses it, and the reconnect then happens at
				// tick 23.
				if(TimeRecvCount > 15){
					if(MessageForm.fConnect == false){
						MessageForm.Show();
					}
					TimeErrCount ++;
					if(TimeErrCount == 1){
						//測定点を外すことだけでは、タイムアウトエラー後に再測定できなかったために追加
						Btn_Stop.Enabled = false;
						Btn_Clear.Enabled = true;
						Btn_Save.Enabled = true;
						Btn_Close.Enabled = true;
						MessageForm.DesktopLocation = new Point(this.DesktopLocation.X, this.DesktopLocation.Y + groupBox2.Location.Y);
						if(fVersion == 477){
							MessageForm.Txt_Message.Text = string.Format("Bluetoothリンクが\r\n切れています\r\n{0:D}秒後に再測定可能です",(21 - TimeErrCount));
						}
						else{
							MessageForm.Txt_Message.Text = string.Format("Bluetoothリンクが\r\n切れています\r\n{0:D}秒後に再測定可能です",(21 - TimeErrCount));
						}
						MessageForm.Btn_Connect.Enabled = false;
						serialPort_Stop(false);						
					}
					else if(TimeErrCount == 21){
						//21sec
						if(fVersion == 477){
							MessageForm.Txt_Message.Text = string.Format("REX-BT60の電源を\r\n再投入してください\r\n測定可能です");
						}
						else{
							MessageForm.Txt_Message.Text = string.Format("測定可能です");
						}
						MessageForm.Btn_Connect.Enabled = true;	
					}
					else if(TimeErrCount == 22){
						if(MessageForm.fConnect == true){
							MessageForm.Txt_Message.Text = string.Format("Bluetoothリンク中...");
							MessageForm.Btn_Connect.Enabled = false;	
							MessageForm.Show();
						}
						else{
							// Stepping back to 21 means the next tick reaches 22 again, so the
							// countdown waits here until fConnect is set.
							TimeErrCount--;
						}
					}
					else if(TimeErrCount >= 23){
						TimeErrCount = 0;	
						timer.Stop();
						serialPort_Start(true);
						if(this.IsDisposed == false){
							timer.Start();
						}
						if(MessageForm.IsDisposed == false){
							MessageForm.Hide();
							MessageForm.fConnect = false;
						}
						return;
					}
					else{
						if(fVersion == 477){
							MessageForm.Txt_Message.Text = string.Format("REX-BT60の電源を\r\n再投入してください\r\n{0:D}秒後に再測定可能です",(21 - TimeErrCount));
						}
						else{
							MessageForm.Txt_Message.Text = string.Format("\r\n{0:D}秒後に再測定可能です",(21 - TimeErrCount));
						}
					}	
					return;
				}
			}
			if(MessageForm.IsDisposed == false){
				MessageForm.fConnect = false;
			}
			// Skips logging while no reading is available: in "-*-" the "*" is at index 1.
			if(strCurrentRSSI.IndexOf("*") > 0){
				return;
			}
			// Logs one row every MaxTime ticks; with MaxTime 5, rows are added at ticks 5, 10, 15
			// and so on.
			if(TimeCount % MaxTime == 0){
				Count ++;
				Lst_Cmd.Items.Add(strCurrentRSSI);
				string str = string.Format("{0:D2}:{1:D2}:{2:D2}",dt.Hour,dt.Minute,dt.Second);
				Lst_Cmd.Items[Count - 1].SubItems.Add(str);
				// Adding 255 moves readings from -255 to 0 dB into 0 to 255 for byte comparison:
				// -75 becomes 180.
				int RSSI = Int32.Parse(strCurrentRSSI,System.Globalization.NumberStyles.Integer);
				RSSI += 255;
				byte digit = (byte)RSSI;
				// <= lets an equal reading move the max time to the latest tick.
				if(MaxRSSI <= digit){
					MaxRSSI = digit;
					Txt_Max.Text = strCurrentRSSI + "(dB)" + string.Format(" {0:D2}:{1:D2}:{2:D2}",dt.Hour,dt.Minute,dt.Second);
				}
				// digit < 0xff keeps a 0 dB reading, which maps to 255, from ever becoming the
				// minimum.
				if(MinRSSI >= digit && digit < 0xff){
					MinRSSI = digit;
					Txt_Min.Text = strCurrentRSSI + "(dB)" + string.Format(" {0:D2}:{1:D2}:{2:D2}",dt.Hour,dt.Minute,dt.Second);
					Txt_Min.ForeColor= Color.Black;
					Txt_Min.BackColor= SystemColors.Control;
				}
				// Below 215, that is, a reading under -40 dB, the row and the min box turn red.
				if(digit < 215){
					Txt_Min.ForeColor= Color.Red;
					Txt_Min.BackColor= SystemColors.Control;
					Lst_Cmd.Items[Count - 1].ForeColor = Color.Red;
					Lst_Cmd.Items[Count - 1].BackColor = SystemColors.Control;
				}	
				// When Count reaches MaxCount, or passes it through an error row added on a reconnect,
				// the measurement stops. A MaxCount of 0 or less never matches, so the run continues until stopped.
				if(MaxCount > 0 && Count >= MaxCount){
					f630Close = true;
					timer.Stop();
					MessageBox.Show("指定回数終了しました");
					serialPort_Stop(true);
				}
				Lst_Cmd.AutoResizeColumns(ColumnHeaderAutoResizeStyle.HeaderSize);
				if(Count > 0){
					Lst_Cmd.EnsureVisible(Count - 1);
				}
			}			
		}

		private void serialPort_ErrorReceived(object sender, System.IO.Ports.SerialErrorReceivedEventArgs e)
		{
		}

		private void Chk_Auto_CheckedChanged(object sender, System.EventArgs e)
		{
			// Auto mode offers only Cancel; manual mode offers Connect and Exit, matching the two
			// countdown paths in timer_Tick.
			if(Chk_Auto.Checked == true){
				MessageForm.Btn_Cancel.Show();
				MessageForm.Btn_Connect.Hide();	
				MessageForm.Btn_Exit.Hide();	
			}
			else{
				MessageForm.Btn_Cancel.Hide();
				MessageForm.Btn_Connect.Show();	
				MessageForm.Btn_Exit.Show();				
			}
			// Setting TopMost true then false brings the dialog to the front without leaving it
			// always on top.
			MessageForm.TopMost = true;
			MessageForm.TopMost = false;
		}


		/// <summary>
		/// 使用中のリソースをすべてクリーンアップします。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// The container disposes serialPort and timer, because InitializeComponent creates
				// both with it.
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows フォーム デザイナで生成されたコード 
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Result));
			this.label1 = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.Txt_Max = new System.Windows.Forms.TextBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.Txt_Min = new System.Windows.Forms.TextBox();
			this.Txt_Device = new System.Windows.Forms.TextBox();
			this.Txt_Adrs = new System.Windows.Forms.TextBox();
			this.Txt_Version = new System.Windows.Forms.TextBox();
			this.Btn_Save = new System.Windows.Forms.Button();
			this.Btn_Stop = new System.Windows.Forms.Button();
			this.Btn_Close = new System.Windows.Forms.Button();
			this.Btn_Clear = new System.Windows.Forms.Button();
			this.serialPort = new System.IO.Ports.SerialPort(this.components);
			this.Lst_Cmd = new System.Windows.Forms.ListView();
			this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
			this.timer = new System.Windows.Forms.Timer(this.components);
			this.Chk_Auto = new System.Windows.Forms.CheckBox();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(15, 32);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(137, 12);
			this.label1.TabIndex = 0;
			this.label1.Text = "測定値(推奨-40(dB)以上)";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.Txt_Max);
			this.groupBox1.Location = new System.Drawing.Point(14, 239);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(237, 52);
			this.groupBox1.TabIndex = 1;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Max";
			// 
			// Txt_Max
			// 
			this.Txt_Max.Font = new System.Drawing.Font("MS UI Gothic", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.Txt_Max.Location = new System.Drawing.Point(23, 18);
			this.Txt_Max.Name = "Txt_Max";
			this.Txt_Max.ReadOnly = true;
			this.Txt_Max.Size = new System.Drawing.Size(198, 28);
			this.Txt_Max.TabIndex = 0;
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.Txt_Min);
			this.groupBox2.Location = new System.Drawing.Point(14, 297);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(237, 52);
			this.groupBox2.TabIndex = 1;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Min";
			// 
			// Txt_Min
			// 
			this.Txt_Min.Font = new System.Drawing.Font("MS UI Gothic", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.Txt_Min.ForeColor = System.Drawing.Color.Red;
			this.Txt_Min.Location = new System.Drawing.Point(23, 18);
			this.Txt_Min.Name = "Txt_Min";
			this.Txt_Min.ReadOnly = true;
			this.Txt_Min.Size = new System.Drawing.Size(198, 28);
			this.Txt_Min.TabIndex = 0;
			// 
			// Txt_Device
			// 
			this.Txt_Device.Location = new System.Drawing.Point(14, 425);
			this.Txt_Device.Name = "Txt_Device";
			this.Txt_Device.ReadOnly = true;
			this.Txt_Device.Size = new System.Drawing.Size(200, 19);
			this.Txt_Device.TabIndex = 2;
			// 
			// Txt_Adrs
			// 
			this.Txt_Adrs.Location = new System.Drawing.Point(14, 454);
			this.Txt_Adrs.Name = "Txt_Adrs";
			this.Txt_Adrs.ReadOnly = true;
			this.Txt_Adrs.Size = new System.Drawing.Size(200, 19);
			this.Txt_Adrs.TabIndex = 2;
			// 
			// Txt_Version
			// 
			this.Txt_Version.Location = new System.Drawing.Point(12, 483);
			this.Txt_Version.Name = "Txt_Version";
			this.Txt_Version.ReadOnly = true;
			this.Txt_Version.Size = new System.Drawing.Size(200, 19);
			this.Txt_Version.TabIndex = 2;
			// 
			// Btn_Save
			// 
			this.Btn_Save.Location = new System.Drawing.Point(14, 358);
			this.Btn_Save.Name = "Btn_Save";
			this.Btn_Save.Size = new System.Drawing.Size(75, 52);
			this.Btn_Save.TabIndex = 3;
			this.Btn_Save.Text = "保存";
			this.Btn_Save.UseVisualStyleBackColor = true;
			this.Btn_Save.Click += new System.EventHandler(this.Btn_Save_Click);
			// 
			// Btn_Stop
			// 
			this.Btn_Stop.Location = new System.Drawing.Point(95, 358);
			this.Btn_Stop.Name = "Btn_Stop";
			this.Btn_Stop.Size = new System.Drawing.Size(75, 52);
			this.Btn_Stop.TabIndex = 3;
			this.Btn_Stop.Text = "停止";
			this.Btn_Stop.UseVisualStyleBackColor = true;
			this.Btn_Stop.Click += new System.EventHandler(this.Btn_Stop_Click);
			// 
			// Btn_Close
			// 
			this.Btn_Close.Location = new System.Drawing.Point(176, 358);
			this.Btn_Close.Name = "Btn_Close";
			this.Btn_Close.Size = new System.Drawing.Size(75, 52);
			this.Btn_Close.TabIndex = 3;
			this.Btn_Close.Text = "閉じる";
			this.Btn_Close.UseVisualStyleBackColor = true;
			this.Btn_Close.Click += new System.EventHandler(this.Btn_Close_Click);
			// 
			// Btn_Clear
			// 
			this.Btn_Clear.Location = new System.Drawing.Point(187, 230);
			this.Btn_Clear.Name = "Btn_Clear";
			this.Btn_Clear.Size = new System.Drawing.Size(67, 23);
			this.Btn_Clear.TabIndex = 4;
			this.Btn_Clear.Text = "表示クリア";
			this.Btn_Clear.UseVisualStyleBackColor = true;
			this.Btn_Clear.Visible = false;
			this.Btn_Clear.Click += new System.EventHandler(this.Btn_Clear_Click);
			// 
			// serialPort
			// 
			this.serialPort.ErrorReceived += new System.IO.Ports.SerialErrorReceivedEventHandler(this.serialPort_ErrorReceived);
			this.serialPort.DataReceived += new System.IO.Ports.SerialDataReceivedEventHandler(this.serialPort_DataReceived);
			// 
			// Lst_Cmd
			// 
			this.Lst_Cmd.Font = new System.Drawing.Font("MS UI Gothic", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.Lst_Cmd.FullRowSelect = true;
			this.Lst_Cmd.Location = new System.Drawing.Point(14, 46);
			this.Lst_Cmd.Name = "Lst_Cmd";
			this.Lst_Cmd.Size = new System.Drawing.Size(237, 187);
			this.Lst_Cmd.TabIndex = 5;
			this.Lst_Cmd.UseCompatibleStateImageBehavior = false;
			this.Lst_Cmd.View = System.Windows.Forms.View.Details;
			// 
			// timer
			// 
			this.timer.Interval = 1000;
			this.timer.Tick += new System.EventHandler(this.timer_Tick);
			// 
			// Chk_Auto
			// 
			this.Chk_Auto.AutoSize = true;
			this.Chk_Auto.Location = new System.Drawing.Point(12, 5);
			this.Chk_Auto.Name = "Chk_Auto";
			this.Chk_Auto.Size = new System.Drawing.Size(250, 16);
			this.Chk_Auto.TabIndex = 6;
			this.Chk_Auto.Text = "Bluetoothリンク切れ時に自動的に再測定を行う";
			this.Chk_Auto.UseVisualStyleBackColor = true;
			this.Chk_Auto.CheckedChanged += new System.EventHandler(this.Chk_Auto_CheckedChanged);
			// 
			// Result
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(259, 517);
			this.ControlBox = false;
			this.Controls.Add(this.Chk_Auto);
			this.Controls.Add(this.Lst_Cmd);
			this.Controls.Add(this.Btn_Clear);
			this.Controls.Add(this.Btn_Close);
			this.Controls.Add(this.Btn_Stop);
			this.Controls.Add(this.Btn_Save);
			this.Controls.Add(this.Txt_Version);
			this.Controls.Add(this.Txt_Adrs);
			this.Controls.Add(this.Txt_Device);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Result";
			this.Text = "RS-BT62 電波強度測定ツール";
			this.Load += new System.EventHandler(this.Result_Load);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
