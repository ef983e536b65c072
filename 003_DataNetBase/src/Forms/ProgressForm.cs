/*
 * Small fixed tool window that shows a title, a status line and a progress bar; the caller creates
 * it with a title, then drives the bar with UpdateProgress and the text with UpdateProgressString.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using DataNetBase.Settings;

namespace DataNetBase.Forms {
	[BrowsableAttribute(false), EditorBrowsableAttribute(EditorBrowsableState.Never)]
	public class ProgressForm : Form {
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ProgressBar progressBar1;

		public ProgressForm(System.Windows.Forms.Form parent, string title) {
			InitializeComponent();
			Icon = SettingsFile.BaseSettings.GetIcon();
			this.Text = title;
			label1.Text = "";
			// Overrides the designer's starting value of 10 so every new form starts at 0.
			UpdateProgress(0);
		}

		/// <summary>
		/// ProgressBar throws ArgumentOutOfRangeException when the value is outside its Minimum and
		/// Maximum.
		/// </summary>
		public void UpdateProgress(int Progress) {
			progressBar1.Value = Progress;
		}

		public void UpdateProgressString(string ProgressStr) {
			label1.Text = ProgressStr;
		}

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProgressForm));
			this.label1 = new System.Windows.Forms.Label();
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.SuspendLayout();
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// progressBar1
			// 
			resources.ApplyResources(this.progressBar1, "progressBar1");
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
			this.progressBar1.Value = 10;
			// 
			// ProgressForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.progressBar1);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ProgressForm";
			this.ShowInTaskbar = false;
			this.ResumeLayout(false);
			this.PerformLayout();
		}

	} // End Class ProgressForm
} // End Namespace DataNetBase.Forms
