namespace DorbeRio.Forms
{
	partial class FirmwareProgressForm
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.RecoveringLabel = new System.Windows.Forms.Label();
			this.RecoveryProgressBar = new System.Windows.Forms.ProgressBar();
			this.SuspendLayout();
			// 
			// RecoveringLabel
			// 
			this.RecoveringLabel.AutoSize = true;
			this.RecoveringLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.RecoveringLabel.ForeColor = System.Drawing.Color.DarkRed;
			this.RecoveringLabel.Location = new System.Drawing.Point(21, 9);
			this.RecoveringLabel.Name = "RecoveringLabel";
			this.RecoveringLabel.Size = new System.Drawing.Size(326, 15);
			this.RecoveringLabel.TabIndex = 0;
			this.RecoveringLabel.Text = "Recovering Firmware... please don't disconnect the device.";
			this.RecoveringLabel.Click += new System.EventHandler(this.label1_Click);
			// 
			// RecoveryProgressBar
			// 
			this.RecoveryProgressBar.ForeColor = System.Drawing.Color.Red;
			this.RecoveryProgressBar.Location = new System.Drawing.Point(63, 47);
			this.RecoveryProgressBar.Name = "RecoveryProgressBar";
			this.RecoveryProgressBar.Size = new System.Drawing.Size(245, 30);
			this.RecoveryProgressBar.TabIndex = 1;
			this.RecoveryProgressBar.UseWaitCursor = true;
			// 
			// FirmwareProgressForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(366, 121);
			this.ControlBox = false;
			this.Controls.Add(this.RecoveringLabel);
			this.Controls.Add(this.RecoveryProgressBar);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FirmwareProgressForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Firmware Recovery";
			this.TopMost = true;
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.Label RecoveringLabel;
		private System.Windows.Forms.ProgressBar RecoveryProgressBar;
	}
}
