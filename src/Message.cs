/*
 * A modal-looking box whose buttons only set public flags, for the code showing it to poll.
 * Btn_Exit and Btn_Cancel sit at the same spot and share one handler, so whoever shows the box
 * makes one of them visible.
 */
namespace BT60RSSI
{
	/// <summary>
	/// Bluetoothリンク切れ時に残り秒数を表示し，再接続か終了を選ばせるFormクラス
	/// </summary>
	public class Message : System.Windows.Forms.Form
	{
		/// <summary>
		/// Nothing in this class clears these flags, so the code that shows the box must reset them
		/// before reuse.
		/// </summary>
		public bool fConnect;
		public bool fCancel;
		public System.Windows.Forms.TextBox Txt_Message;
		public System.Windows.Forms.Button Btn_Connect;
		public System.Windows.Forms.Button Btn_Exit;
		public System.Windows.Forms.Button Btn_Cancel;
		public Message()
		{
			InitializeComponent();
		}

		private void Btn_Connect_Click(object sender, System.EventArgs e)
		{
			// Unlike the exit handler, this leaves the box on screen.
			fConnect = true;
		}

		/// <summary>
		/// 終了／キャンセル：再測定をあきらめる
		/// </summary>
		private void Btn_Exit_Click(object sender, System.EventArgs e)
		{
			fCancel = true;
			Hide();
		}

		#region Windows フォーム デザイナで生成されたコード 
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.Txt_Message = new System.Windows.Forms.TextBox();
			this.Btn_Connect = new System.Windows.Forms.Button();
			this.Btn_Exit = new System.Windows.Forms.Button();
			this.Btn_Cancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// Txt_Message
			// 
			this.Txt_Message.Location = new System.Drawing.Point(12, 12);
			this.Txt_Message.Multiline = true;
			this.Txt_Message.Name = "Txt_Message";
			this.Txt_Message.ReadOnly = true;
			this.Txt_Message.Size = new System.Drawing.Size(235, 60);
			this.Txt_Message.TabIndex = 0;
			// 
			// Btn_Connect
			// 
			this.Btn_Connect.Location = new System.Drawing.Point(12, 80);
			this.Btn_Connect.Name = "Btn_Connect";
			this.Btn_Connect.Size = new System.Drawing.Size(75, 30);
			this.Btn_Connect.TabIndex = 1;
			this.Btn_Connect.Text = "再接続";
			this.Btn_Connect.UseVisualStyleBackColor = true;
			this.Btn_Connect.Click += new System.EventHandler(this.Btn_Connect_Click);
			// 
			// Btn_Exit
			// 
			this.Btn_Exit.Location = new System.Drawing.Point(172, 80);
			this.Btn_Exit.Name = "Btn_Exit";
			this.Btn_Exit.Size = new System.Drawing.Size(75, 30);
			this.Btn_Exit.TabIndex = 2;
			this.Btn_Exit.Text = "終了";
			this.Btn_Exit.UseVisualStyleBackColor = true;
			this.Btn_Exit.Click += new System.EventHandler(this.Btn_Exit_Click);
			// 
			// Btn_Cancel
			// 
			this.Btn_Cancel.Location = new System.Drawing.Point(172, 80);
			this.Btn_Cancel.Name = "Btn_Cancel";
			this.Btn_Cancel.Size = new System.Drawing.Size(75, 30);
			this.Btn_Cancel.TabIndex = 3;
			this.Btn_Cancel.Text = "キャンセル";
			this.Btn_Cancel.UseVisualStyleBackColor = true;
			this.Btn_Cancel.Click += new System.EventHandler(this.Btn_Exit_Click);
			// 
			// Message
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(259, 122);
			this.ControlBox = false;
			this.Controls.Add(this.Btn_Cancel);
			this.Controls.Add(this.Btn_Exit);
			this.Controls.Add(this.Btn_Connect);
			this.Controls.Add(this.Txt_Message);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Name = "Message";
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "Bluetoothリンク切れ";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
