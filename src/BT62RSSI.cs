/*
 * Lets the user pick a serial port, a measuring interval and a count, then hands them to a new
 * Result window and hides itself. The Load handler fills the port list from
 * SerialPort.GetPortNames, and the start button copies the chosen values into Result before
 * showing it.
 */
using System.Windows.Forms;
using System.IO.Ports;

namespace BT60RSSI
{
	/// <summary>
	/// COMポート，測定間隔，測定回数を選んで測定を開始するメイン画面
	/// </summary>
	public class BT62RSSI : System.Windows.Forms.Form
	{
		public string strDataPort;
		public long fVersion;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ComboBox Cmb_Port;
		private System.Windows.Forms.NumericUpDown Num_Interval;
		private System.Windows.Forms.NumericUpDown Num_Count;
		private System.Windows.Forms.Button Btn_Start;
		public BT62RSSI()
		{
			InitializeComponent();
		}

		/// <summary>
		/// 通信ポートの一覧を「名前 (COMx)」の形で並べる
		/// </summary>
		private void BT62RSSI_Load(object sender, System.EventArgs e)
		{
			foreach(string port in SerialPort.GetPortNames()){
				Cmb_Port.Items.Add("通信ポート (" + port + ")");
			}
			// With no ports the list stays empty, so Cmb_Port.Text is "" when start is pressed.
			if(Cmb_Port.Items.Count > 0){
				Cmb_Port.SelectedIndex = 0;
			}
		}

		/// <summary>
		/// 測定画面を開き，閉じられるまでメイン画面を隠す
		/// 入力途中の間隔・回数はValidateChildrenで確定させてから読む
		/// </summary>
		private void Btn_Start_Click(object sender, System.EventArgs e)
		{
			ValidateChildren();
			Result result = new Result();
			result.ParentForm = this;
			// The whole display label is passed, for example "通信ポート (COM3)", not the bare port
			// name.
			result.strComPort = Cmb_Port.Text;
			// The designer ranges keep the interval at 1..3600 and the count at 0..99999, so
			// neither int cast can overflow.
			result.MaxTime = (int)Num_Interval.Value;
			result.MaxCount = (int)Num_Count.Value;
			// The main window is hidden, not closed; Result holds it in ParentForm.
			Hide();
			result.Show();
		}

		#region Windows フォーム デザイナで生成されたコード 
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.Cmb_Port = new System.Windows.Forms.ComboBox();
			this.Num_Interval = new System.Windows.Forms.NumericUpDown();
			this.Num_Count = new System.Windows.Forms.NumericUpDown();
			this.Btn_Start = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.Num_Interval)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Num_Count)).BeginInit();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(12, 15);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(53, 12);
			this.label1.TabIndex = 0;
			this.label1.Text = "COMポート";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(12, 45);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(77, 12);
			this.label2.TabIndex = 2;
			this.label2.Text = "測定間隔(秒)";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(12, 75);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(113, 12);
			this.label3.TabIndex = 4;
			this.label3.Text = "測定回数(0:停止まで)";
			// 
			// Cmb_Port
			// 
			this.Cmb_Port.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.Cmb_Port.Location = new System.Drawing.Point(131, 12);
			this.Cmb_Port.Name = "Cmb_Port";
			this.Cmb_Port.Size = new System.Drawing.Size(140, 20);
			this.Cmb_Port.TabIndex = 1;
			// 
			// Num_Interval
			// 
			this.Num_Interval.Location = new System.Drawing.Point(131, 43);
			this.Num_Interval.Maximum = new decimal(new int[] {3600, 0, 0, 0});
			this.Num_Interval.Minimum = new decimal(new int[] {1, 0, 0, 0});
			this.Num_Interval.Name = "Num_Interval";
			this.Num_Interval.Size = new System.Drawing.Size(80, 19);
			this.Num_Interval.TabIndex = 3;
			this.Num_Interval.Value = new decimal(new int[] {1, 0, 0, 0});
			// 
			// Num_Count
			// 
			this.Num_Count.Location = new System.Drawing.Point(131, 73);
			this.Num_Count.Maximum = new decimal(new int[] {99999, 0, 0, 0});
			this.Num_Count.Name = "Num_Count";
			this.Num_Count.Size = new System.Drawing.Size(80, 19);
			this.Num_Count.TabIndex = 5;
			// 
			// Btn_Start
			// 
			this.Btn_Start.Location = new System.Drawing.Point(96, 106);
			this.Btn_Start.Name = "Btn_Start";
			this.Btn_Start.Size = new System.Drawing.Size(90, 40);
			this.Btn_Start.TabIndex = 6;
			this.Btn_Start.Text = "測定開始";
			this.Btn_Start.UseVisualStyleBackColor = true;
			this.Btn_Start.Click += new System.EventHandler(this.Btn_Start_Click);
			// 
			// BT62RSSI
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(283, 158);
			this.Controls.Add(this.Btn_Start);
			this.Controls.Add(this.Num_Count);
			this.Controls.Add(this.Num_Interval);
			this.Controls.Add(this.Cmb_Port);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.Name = "BT62RSSI";
			this.Text = "RS-BT62 電波強度測定ツール";
			this.Load += new System.EventHandler(this.BT62RSSI_Load);
			((System.ComponentModel.ISupportInitialize)(this.Num_Interval)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Num_Count)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
