namespace MileNia
{
	partial class FormMain
	{
		/// <summary>
		/// 必要なデザイナー変数です。
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// 使用中のリソースをすべてクリーンアップします。
		/// </summary>
		/// <param name="disposing">マネージド リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows フォーム デザイナーで生成されたコード

		/// <summary>
		/// デザイナー サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディターで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.pnlTop = new System.Windows.Forms.Panel();
			this.lblMeter = new System.Windows.Forms.Label();
			this.cmbMeter = new System.Windows.Forms.ComboBox();
			this.lblIpAddress = new System.Windows.Forms.Label();
			this.txtIpAddress = new System.Windows.Forms.TextBox();
			this.lblPort = new System.Windows.Forms.Label();
			this.numPort = new System.Windows.Forms.NumericUpDown();
			this.btnListen = new System.Windows.Forms.Button();
			this.lblMeasData = new System.Windows.Forms.Label();
			this.txtMeasData = new System.Windows.Forms.TextBox();
			this.cmbResultType = new System.Windows.Forms.ComboBox();
			this.lstEvent = new System.Windows.Forms.ListBox();
			this.pnlTop.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numPort)).BeginInit();
			this.SuspendLayout();
			// 
			// pnlTop
			// 
			this.pnlTop.Controls.Add(this.lblMeter);
			this.pnlTop.Controls.Add(this.cmbMeter);
			this.pnlTop.Controls.Add(this.lblIpAddress);
			this.pnlTop.Controls.Add(this.txtIpAddress);
			this.pnlTop.Controls.Add(this.lblPort);
			this.pnlTop.Controls.Add(this.numPort);
			this.pnlTop.Controls.Add(this.btnListen);
			this.pnlTop.Controls.Add(this.lblMeasData);
			this.pnlTop.Controls.Add(this.txtMeasData);
			this.pnlTop.Controls.Add(this.cmbResultType);
			this.pnlTop.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlTop.Location = new System.Drawing.Point(0, 0);
			this.pnlTop.Name = "pnlTop";
			this.pnlTop.Size = new System.Drawing.Size(800, 36);
			this.pnlTop.TabIndex = 0;
			// 
			// lblMeter
			// 
			this.lblMeter.AutoSize = true;
			this.lblMeter.Location = new System.Drawing.Point(6, 10);
			this.lblMeter.Name = "lblMeter";
			this.lblMeter.Size = new System.Drawing.Size(41, 12);
			this.lblMeter.TabIndex = 0;
			this.lblMeter.Text = "機種";
			// 
			// cmbMeter
			// 
			this.cmbMeter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbMeter.Location = new System.Drawing.Point(50, 6);
			this.cmbMeter.Name = "cmbMeter";
			this.cmbMeter.Size = new System.Drawing.Size(90, 20);
			this.cmbMeter.TabIndex = 1;
			// 
			// lblIpAddress
			// 
			this.lblIpAddress.AutoSize = true;
			this.lblIpAddress.Location = new System.Drawing.Point(150, 10);
			this.lblIpAddress.Name = "lblIpAddress";
			this.lblIpAddress.Size = new System.Drawing.Size(17, 12);
			this.lblIpAddress.TabIndex = 2;
			this.lblIpAddress.Text = "IP";
			// 
			// txtIpAddress
			// 
			this.txtIpAddress.Location = new System.Drawing.Point(170, 6);
			this.txtIpAddress.Name = "txtIpAddress";
			this.txtIpAddress.Size = new System.Drawing.Size(100, 19);
			this.txtIpAddress.TabIndex = 3;
			// 
			// lblPort
			// 
			this.lblPort.AutoSize = true;
			this.lblPort.Location = new System.Drawing.Point(276, 10);
			this.lblPort.Name = "lblPort";
			this.lblPort.Size = new System.Drawing.Size(35, 12);
			this.lblPort.TabIndex = 4;
			this.lblPort.Text = "ポート";
			// 
			// numPort
			// 
			this.numPort.Location = new System.Drawing.Point(316, 6);
			this.numPort.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
			this.numPort.Name = "numPort";
			this.numPort.Size = new System.Drawing.Size(64, 19);
			this.numPort.TabIndex = 5;
			// 
			// btnListen
			// 
			this.btnListen.Location = new System.Drawing.Point(386, 4);
			this.btnListen.Name = "btnListen";
			this.btnListen.Size = new System.Drawing.Size(70, 24);
			this.btnListen.TabIndex = 6;
			this.btnListen.Text = "待ち受け";
			this.btnListen.UseVisualStyleBackColor = true;
			this.btnListen.Click += new System.EventHandler(this.btnListen_Click);
			// 
			// lblMeasData
			// 
			this.lblMeasData.AutoSize = true;
			this.lblMeasData.Location = new System.Drawing.Point(470, 10);
			this.lblMeasData.Name = "lblMeasData";
			this.lblMeasData.Size = new System.Drawing.Size(41, 12);
			this.lblMeasData.TabIndex = 7;
			this.lblMeasData.Text = "測定値";
			// 
			// txtMeasData
			// 
			this.txtMeasData.Location = new System.Drawing.Point(516, 6);
			this.txtMeasData.Name = "txtMeasData";
			this.txtMeasData.Size = new System.Drawing.Size(80, 19);
			this.txtMeasData.TabIndex = 8;
			this.txtMeasData.TextChanged += new System.EventHandler(this.txtMeasData_TextChanged);
			// 
			// cmbResultType
			// 
			this.cmbResultType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbResultType.Location = new System.Drawing.Point(602, 6);
			this.cmbResultType.Name = "cmbResultType";
			this.cmbResultType.Size = new System.Drawing.Size(100, 20);
			this.cmbResultType.TabIndex = 9;
			this.cmbResultType.SelectedIndexChanged += new System.EventHandler(this.cmbResultType_SelectedIndexChanged);
			// 
			// lstEvent
			// 
			this.lstEvent.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.lstEvent.HorizontalScrollbar = true;
			this.lstEvent.Location = new System.Drawing.Point(0, 460);
			this.lstEvent.Name = "lstEvent";
			this.lstEvent.Size = new System.Drawing.Size(800, 100);
			this.lstEvent.TabIndex = 2;
			// 
			// FormMain
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(800, 560);
			this.Controls.Add(this.lstEvent);
			this.Controls.Add(this.pnlTop);
			this.Name = "FormMain";
			this.Text = "MileNia";
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormMain_FormClosed);
			this.Load += new System.EventHandler(this.FormMain_Load);
			this.pnlTop.ResumeLayout(false);
			this.pnlTop.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numPort)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.Panel pnlTop;
		private System.Windows.Forms.Label lblMeter;
		private System.Windows.Forms.ComboBox cmbMeter;
		private System.Windows.Forms.Label lblIpAddress;
		private System.Windows.Forms.TextBox txtIpAddress;
		private System.Windows.Forms.Label lblPort;
		private System.Windows.Forms.NumericUpDown numPort;
		private System.Windows.Forms.Button btnListen;
		private System.Windows.Forms.Label lblMeasData;
		private System.Windows.Forms.TextBox txtMeasData;
		private System.Windows.Forms.ComboBox cmbResultType;
		private System.Windows.Forms.ListBox lstEvent;
	}
}
