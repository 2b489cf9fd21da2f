/*
 * Runs every user job through the real windows on the test's own STA thread, pumping messages in
 * WaitFor. A Windows Forms timer closes message boxes and the save dialog as they appear and
 * records their text in shared fields. Adapter writes the file named by ADAPTER_RSSI, which
 * supplies one reading a second on COM3, and an empty line drops the link.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using NUnit.Framework;

namespace BT60RSSI.Tests
{
	/// <summary>
	/// Each job run from the main window, as Program starts it, against the adapter stand-in
	/// in stubs/. Message boxes and the save dialog are answered by the test.
	/// </summary>
	[TestFixture, RequiresSTA]
	public class JobsTest
	{
		private BT62RSSI main;
		/// <summary>
		/// Text of the last message box, set by AnswerDialogs; null means none has appeared since
		/// it was last reset.
		/// </summary>
		private string message;
		/// <summary>
		/// The result given to the next message box; tests change it before the click that raises
		/// the box.
		/// </summary>
		private DialogResult answer;
		/// <summary>
		/// Path typed into the save dialog; only the save test sets it.
		/// </summary>
		private string file;
		/// <summary>
		/// A Windows Forms timer ticks on the UI thread, even inside a modal box's own loop, so it
		/// can close boxes that would otherwise block the test.
		/// </summary>
		private System.Windows.Forms.Timer dialogs;

		[SetUp]
		public void SetUp()
		{
			message = null;
			answer = DialogResult.OK;
			// As under a debugger on Windows: a control touched off its own thread throws.
			Control.CheckForIllegalCrossThreadCalls = true;
			dialogs = new System.Windows.Forms.Timer();
			dialogs.Interval = 100;
			dialogs.Tick += AnswerDialogs;
			dialogs.Start();
			// With the variable cleared, the adapter replies "BT62 Ver 1.00", which the connect
			// tests expect.
			Environment.SetEnvironmentVariable("ADAPTER_VERSION", null);
			// These three readings repeat every three seconds, and none is empty, so the link
			// never drops.
			Adapter("-30", "-50", "-45");
		}

		[TearDown]
		public void TearDown()
		{
			dialogs.Dispose();
			// The collection is copied first because disposing a form removes it from
			// Application.OpenForms during the loop.
			foreach (Form form in new ArrayList(Application.OpenForms))
				form.Dispose();
		}

		[Test]
		public void StartOpensTheMeasuringWindowWithTheChosenSettings()
		{
			Result result = Start("COM3", 2, 5);
			Assert.IsFalse(main.Visible);
			Assert.IsTrue(result.Visible);
			Assert.AreEqual("通信ポート (COM3)", result.strComPort);
			// strComPort keeps the display label, while strDataPort holds only the port name.
			Assert.AreEqual("COM3", main.strDataPort);
			Assert.AreEqual(2, result.MaxTime);
			Assert.AreEqual(5, result.MaxCount);
		}

		[Test]
		public void ConnectShowsTheAdaptersNameAddressAndVersion()
		{
			Result result = Start("COM3", 1, 0);
			StringAssert.StartsWith("デバイス名    : SerialAdapter", Find<TextBox>(result, "Txt_Device").Text);
			StringAssert.StartsWith("BTアドレス    : 0012F3A4B5C6", Find<TextBox>(result, "Txt_Adrs").Text);
			StringAssert.StartsWith("F/Wバージョン : 1.00", Find<TextBox>(result, "Txt_Version").Text);
			// Firmware "1.00" is expected as 100.
			Assert.AreEqual(100, main.fVersion);
			Assert.IsTrue(Find<Button>(result, "Btn_Stop").Enabled);
		}

		[Test]
		public void WrongPortAsksToCheckThePortAndReturnsToTheMainWindow()
		{
			// COM1 opens but nothing answers there, so the connect fails and no Result window
			// stays open.
			Result result = Start("COM1", 1, 0);
			StringAssert.StartsWith("選択しているCOMポートが正しいか", message);
			Assert.IsNull(result);
			Assert.IsTrue(main.Visible);
		}

		[Test]
		public void OtherFirmwareIsRefused()
		{
			Environment.SetEnvironmentVariable("ADAPTER_VERSION", "Ver 6.15");
			Result result = Start("COM3", 1, 0);
			StringAssert.StartsWith("RS-BT62専用アプリケーションです。", message);
			Assert.IsNull(result);
			Assert.IsTrue(main.Visible);
		}

		[Test]
		public void MeasureLogsARowPerIntervalMarksWeakOnesAndStopsAtTheCount()
		{
			Result result = Start("COM3", 2, 3);
			DateTime started = DateTime.Now;
			// With interval 2 and count 3, the test expects three rows and at least 5.5 s before
			// the finish message.
			WaitFor(() => message != null, 20);
			Assert.AreEqual("指定回数終了しました", message);
			Assert.GreaterOrEqual((DateTime.Now - started).TotalSeconds, 5.5);
			ListView rows = Find<ListView>(result, "Lst_Cmd");
			Assert.AreEqual(3, rows.Items.Count);
			// These starting values are replaced by any negative reading, and every reading here
			// is negative.
			int max = -999, min = 0;
			foreach (ListViewItem row in rows.Items) {
				int value = int.Parse(row.Text);
				max = Math.Max(max, value);
				min = Math.Min(min, value);
				StringAssert.IsMatch(@"^\d\d:\d\d:\d\d$", row.SubItems[1].Text);
				// Readings below -40 are red, so -50 and -45 are marked and -30 is not.
				Assert.AreEqual(value < -40, row.ForeColor == Color.Red, row.Text);
			}
			StringAssert.StartsWith(max + "(dB) ", Find<TextBox>(result, "Txt_Max").Text);
			StringAssert.StartsWith(min + "(dB) ", Find<TextBox>(result, "Txt_Min").Text);
			Assert.IsFalse(Find<Button>(result, "Btn_Stop").Enabled);
		}

		[Test]
		public void StopEndsMeasuringAndFreesSaveAndClose()
		{
			Result result = Start("COM3", 1, 0);
			ListView rows = Find<ListView>(result, "Lst_Cmd");
			WaitFor(() => rows.Items.Count > 0, 10);
			Find<Button>(result, "Btn_Stop").PerformClick();
			int count = rows.Items.Count;
			// At interval 1, two seconds would add rows if measuring had gone on.
			Wait(2);
			Assert.AreEqual(count, rows.Items.Count);
			Assert.IsFalse(Find<Button>(result, "Btn_Stop").Enabled);
			Assert.IsTrue(Find<Button>(result, "Btn_Save").Enabled);
			Assert.IsTrue(Find<Button>(result, "Btn_Close").Enabled);
		}

		[Test]
		public void SaveWritesTheRowsThenTheAdapterLinesAndCloseNeedsNoAnswer()
		{
			// Count 2 makes measuring end by itself, which raises the message the next line waits
			// for.
			Result result = Start("COM3", 1, 2);
			WaitFor(() => message != null, 15);
			file = Path.Combine(Path.GetTempPath(), "bt62rssi-test.csv");
			// The file is deleted first so that a file from an earlier run cannot pass the
			// comparison.
			File.Delete(file);
			Find<Button>(result, "Btn_Save").PerformClick();
			StringBuilder expected = new StringBuilder();
			foreach (ListViewItem row in Find<ListView>(result, "Lst_Cmd").Items)
				expected.Append(row.Text + "," + row.SubItems[1].Text + "\r\n");
			expected.Append("デバイス名    : SerialAdapter\r\nBTアドレス    : 0012F3A4B5C6\r\nF/Wバージョン : 1.00\r\n");
			// Code page 932 is Shift_JIS; each row is written as "value,time" with CRLF, followed
			// by the three adapter lines.
			Assert.AreEqual(expected.ToString(), File.ReadAllText(file, Encoding.GetEncoding(932)));
			message = null;
			Find<Button>(result, "Btn_Close").PerformClick();
			Assert.IsNull(message);
			Assert.IsTrue(main.Visible);
		}

		[Test]
		public void CloseAsksFirstWhenNothingWasSaved()
		{
			Result result = Start("COM3", 1, 0);
			Find<Button>(result, "Btn_Stop").PerformClick();
			// No keeps the window open; Yes then closes it and shows the main window again.
			answer = DialogResult.No;
			Find<Button>(result, "Btn_Close").PerformClick();
			StringAssert.StartsWith("ファイル保存していませんが", message);
			Assert.IsTrue(result.Visible);
			answer = DialogResult.Yes;
			Find<Button>(result, "Btn_Close").PerformClick();
			Assert.IsTrue(result.IsDisposed);
			Assert.IsTrue(main.Visible);
		}

		[Test]
		public void LinkLossByHandCountsDownThenReconnectsOnRequest()
		{
			Adapter(LinkDrop());
			Result result = Start("COM3", 1, 0);
			Message box = LinkLost();
			StringAssert.Contains("秒後に再測定可能です", box.Txt_Message.Text);
			Assert.IsTrue(box.Btn_Exit.Visible);
			// Waits through the countdown until reconnecting is allowed.
			WaitFor(() => box.Btn_Connect.Enabled, 40);
			Assert.AreEqual("測定可能です", box.Txt_Message.Text);
			ListView rows = Find<ListView>(result, "Lst_Cmd");
			int count = rows.Items.Count;
			box.Btn_Connect.PerformClick();
			WaitFor(() => !box.Visible && rows.Items.Count > count, 15);
			Assert.IsTrue(Find<Button>(result, "Btn_Stop").Enabled);
		}

		[Test]
		public void LinkLossGivenUpLeavesSaveAndCloseUsable()
		{
			Adapter(LinkDrop());
			Result result = Start("COM3", 1, 0);
			Message box = LinkLost();
			box.Btn_Exit.PerformClick();
			string text = box.Txt_Message.Text;
			// If the text stays the same for two seconds, the countdown stopped when the user gave
			// up.
			Wait(2);
			Assert.IsFalse(box.Visible);
			Assert.AreEqual(text, box.Txt_Message.Text);
			Assert.IsTrue(Find<Button>(result, "Btn_Save").Enabled);
			Assert.IsTrue(Find<Button>(result, "Btn_Close").Enabled);
		}

		[Test]
		public void LinkLossInAutoModeReconnectsByItself()
		{
			Adapter(LinkDrop());
			Result result = Start("COM3", 1, 0);
			// Auto mode is set before the loss, so the box counts down to a reconnect with no
			// click.
			Find<CheckBox>(result, "Chk_Auto").Checked = true;
			Message box = LinkLost();
			StringAssert.Contains("秒後に再測定します", box.Txt_Message.Text);
			Assert.IsTrue(box.Btn_Cancel.Visible);
			Assert.IsFalse(box.Btn_Connect.Visible);
			ListView rows = Find<ListView>(result, "Lst_Cmd");
			int count = rows.Items.Count;
			WaitFor(() => !box.Visible && rows.Items.Count > count, 40);
			Assert.IsTrue(Find<Button>(result, "Btn_Stop").Enabled);
		}

		/// <summary>Readings for a few seconds, then the link drops; it can be made again later.</summary>
		private static string[] LinkDrop()
		{
			// Seconds 0 to 5 give readings and second 6 drops the link. Open recomputes the link
			// from the current second, so reopening at second 7 or later succeeds until the file
			// wraps at 70 and second 76 drops it again.
			string[] lines = new string[70];
			for (int i = 0; i < lines.Length; i++)
				lines[i] = i == 6 ? "" : "-45";
			return lines;
		}

		/// <summary>The adapter's readings, one a second; an empty one takes the link down.</summary>
		private static void Adapter(params string[] lines)
		{
			string path = Path.Combine(Path.GetTempPath(), "bt62rssi-test.txt");
			File.WriteAllLines(path, lines);
			Environment.SetEnvironmentVariable("ADAPTER_RSSI", path);
		}

		/// <summary>Opens the main window, picks the port, interval and count, presses 測定開始, lets the window update.</summary>
		private Result Start(string port, int interval, int count)
		{
			main = new BT62RSSI();
			main.Show();
			ComboBox ports = Find<ComboBox>(main, "Cmb_Port");
			ports.SelectedIndex = ports.FindStringExact("通信ポート (" + port + ")");
			Find<NumericUpDown>(main, "Num_Interval").Value = interval;
			Find<NumericUpDown>(main, "Num_Count").Value = count;
			Find<Button>(main, "Btn_Start").PerformClick();
			// Pumps pending messages so the newly shown window can process them before it is
			// looked up.
			Application.DoEvents();
			return Open<Result>();
		}

		/// <summary>Waits for the link-loss box, which shows 15 s after the last data.</summary>
		private static Message LinkLost()
		{
			// A hidden Message form can already exist, so the wait is for a visible one.
			WaitFor(() => Open<Message>() != null && Open<Message>().Visible, 40);
			return Open<Message>();
		}

		/// <summary>
		/// Answers every message box with the answer set and notes its text; fills in the save
		/// dialog with the file set.
		/// </summary>
		private void AnswerDialogs(object sender, EventArgs e)
		{
			foreach (Form form in Application.OpenForms) {
				// Mono's message box form keeps its text in the private field msgbox_text, which
				// is read here by reflection.
				if (form.GetType().Name == "MessageBoxForm") {
					message = (string)form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
					form.DialogResult = answer;
					return;
				}
				// The editable ComboBox in Mono's file dialog is the file name box.
				if (form.GetType().Name == "DialogForm") {
					foreach (Control control in form.Controls)
						if (control.GetType() == typeof(ComboBox) && ((ComboBox)control).DropDownStyle == ComboBoxStyle.DropDown)
							control.Text = file;
					// Presses the dialog's default button to accept the typed path.
					form.AcceptButton.PerformClick();
					return;
				}
			}
		}

		private static T Open<T>() where T : Form
		{
			foreach (Form form in Application.OpenForms)
				if (form is T && !form.IsDisposed)
					return (T)form;
			return null;
		}

		private static T Find<T>(Control parent, string name) where T : Control
		{
			// A name with no match throws, because the empty result is indexed at [0].
			return (T)parent.Controls.Find(name, true)[0];
		}

		private static void WaitFor(Func<bool> condition, int seconds)
		{
			DateTime end = DateTime.Now.AddSeconds(seconds);
			while (!condition()) {
				// The condition is checked before the deadline, so a true condition passes even
				// when it is late.
				Assert.Less(DateTime.Now, end, "timed out");
				Application.DoEvents();
				Thread.Sleep(20);
			}
		}

		private static void Wait(int seconds)
		{
			DateTime end = DateTime.Now.AddSeconds(seconds);
			// The outer limit is one second longer so this wait cannot time out before it ends.
			WaitFor(() => DateTime.Now > end, seconds + 1);
		}
	}
}
