// Stand-in for System.IO.Ports.SerialPort and the Bluetooth serial adapter behind it, compiled
// in place of System.dll's class on non-Windows builds only: Mono cannot open a pty as a port
// and never raises DataReceived, and no adapter is attached. COM1 opens but nothing answers
// there; the adapter is on COM3. ADAPTER_RSSI names a text file whose line k holds the dB value
// for second k since this port first opened COM3, or is empty while the Bluetooth link is down;
// the file starts over after its last line. ADAPTER_VERSION is the firmware reply.
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Threading;

namespace System.IO.Ports
{
	public class SerialPort : Component
	{
		// The adapter keeps its echo and reporting settings for the whole process.
		private static bool echo;
		private static bool reporting;
		private readonly List<byte> input = new List<byte>();
		private string[] lines;
		private DateTime start;
		private DateTime lastCommand;
		private bool linkUp;
		private bool commandMode;
		private volatile int session;

		public SerialPort(IContainer container)
		{
			container.Add(this);
		}

		public int BaudRate { get; set; }
		public int DataBits { get; set; }
		public Parity Parity { get; set; }
		public StopBits StopBits { get; set; }
		public Handshake Handshake { get; set; }
		public int WriteTimeout { get; set; }
		public string PortName { get; set; }
		public event SerialDataReceivedEventHandler DataReceived;
		public event SerialErrorReceivedEventHandler ErrorReceived;

		public static string[] GetPortNames()
		{
			return new string[] { "COM1", "COM3" };
		}

		public int BytesToRead
		{
			get { lock (input) return input.Count; }
		}

		public void Open()
		{
			if (PortName != "COM1" && PortName != "COM3")
				throw new IOException("The port '" + PortName + "' does not exist.");
			if (PortName != "COM3")
				return;
			if (start == DateTime.MinValue) {
				start = DateTime.Now;
				string path = Environment.GetEnvironmentVariable("ADAPTER_RSSI");
				if (!string.IsNullOrEmpty(path))
					lines = File.ReadAllLines(path);
			}
			// Opening the port makes the link again, if the radio allows it this second; a new link
			// starts in data mode.
			linkUp = Reading(Second()) != "";
			commandMode = false;
			int mine = ++session;
			Thread thread = new Thread(() => Run(mine));
			thread.IsBackground = true;
			thread.Start();
		}

		public void Close()
		{
			session++;
			DiscardInBuffer();
		}

		protected override void Dispose(bool disposing)
		{
			Close();
			base.Dispose(disposing);
		}

		public void DiscardInBuffer()
		{
			lock (input) input.Clear();
		}

		public void DiscardOutBuffer()
		{
		}

		/// <summary>The adapter answers each command at once; it ignores writes while the link is down.</summary>
		public void Write(byte[] buffer, int offset, int count)
		{
			if (PortName != "COM3" || !linkUp)
				return;
			lastCommand = DateTime.Now;
			string command = Encoding.ASCII.GetString(buffer, offset, count);
			string reply = echo ? command : "";
			switch (command) {
			case "$$$":
				commandMode = true;
				reply += "CMD\r\n";
				break;
			case "---\r\n":
				commandMode = false;
				reply += "END\r\n";
				break;
			case "+\r\n":
				echo = !echo;
				reply += echo ? "ECHO ON\r\n" : "ECHO OFF\r\n";
				break;
			case "V,\r\n":
				reply += (Environment.GetEnvironmentVariable("ADAPTER_VERSION") ?? "BT62 Ver 1.00") + "\r\n";
				break;
			case "GN\r\n":
				reply += "SerialAdapter\r\n";
				break;
			case "GB\r\n":
				reply += "0012F3A4B5C6\r\n";
				break;
			case "L\r\n":
				reporting = !reporting;
				reply += reporting ? "RSSI ON\r\n" : "RSSI OFF\r\n";
				break;
			default:
				reply += "?\r\n";
				break;
			}
			Send(reply);
		}

		public int Read(byte[] buffer, int offset, int count)
		{
			lock (input) {
				count = Math.Min(count, input.Count);
				input.CopyTo(0, buffer, offset, count);
				input.RemoveRange(0, count);
				return count;
			}
		}

		private void Send(string text)
		{
			lock (input) input.AddRange(Encoding.ASCII.GetBytes(text));
		}

		private int Second()
		{
			return (int)(DateTime.Now - start).TotalSeconds;
		}

		/// <summary>The value for second k, "" while the link is down, null without ADAPTER_RSSI.</summary>
		private string Reading(int k)
		{
			if (lines == null || lines.Length == 0)
				return null;
			return lines[k % lines.Length].Trim();
		}

		/// <summary>
		/// Sends a reading once a second in command mode while reporting is on and the link is up,
		/// except within a second of a command, while the adapter is busy answering; raises
		/// DataReceived, one event at a time, whenever bytes wait to be read.
		/// </summary>
		private void Run(int mine)
		{
			int second = -1;
			while (session == mine) {
				int now = Second();
				if (now != second) {
					second = now;
					string reading = Reading(second);
					if (reading == "")
						linkUp = false;
					else if (reading != null && linkUp && commandMode && reporting && (DateTime.Now - lastCommand).TotalSeconds >= 1)
						Send("=" + reading + ",T\r\n");
				}
				if (BytesToRead > 0 && DataReceived != null)
					DataReceived(this, null);
				Thread.Sleep(10);
			}
		}
	}
}
