/*
 * Memory-size picker. On Load it fills a drop-down list from the device's available sizes and
 * selects the current one. It is shown only for a MicroLiteIIDevice in production or support mode,
 * and it always reports Checked. Its Value setter selects the item equal to the given size and
 * keeps the old selection when none matches.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using DataNetBase.Devices;
using DataNetBase.Sensors;
using DataNetBase.Settings;


using DorbeRio.Devices;
using DorbeRio.Settings;

namespace DorbeRio.Forms.Common.Setup.OptionControls
{
	public partial class MemorySizeOption : UserControl, IOptionControl
	{
		#region - Data members variables
		protected System.Windows.Forms.ComboBox MemorySizeComboBox;
		private System.Windows.Forms.CheckBox memorySizeCheckBox;
		private System.Windows.Forms.ToolTip toolTip = new System.Windows.Forms.ToolTip();
		#endregion

		#region - Constructor(s)
		public MemorySizeOption(MicroXDevice deviceInfo)
		{
			this.InitializeComponent();
			this.Name = "MemorySizeOption";
			// The device is stored for the Load handler, which reads it.
			this.deviceInfo = deviceInfo;
		}
		#endregion

		#region - Clean up of used objects
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MemorySizeOption));
			this.MemorySizeComboBox = new System.Windows.Forms.ComboBox();
			this.memorySizeCheckBox = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// MemorySizeComboBox
			// 
			this.MemorySizeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.MemorySizeComboBox.FormattingEnabled = true;
			resources.ApplyResources(this.MemorySizeComboBox, "MemorySizeComboBox");
			this.MemorySizeComboBox.Name = "MemorySizeComboBox";
			this.MemorySizeComboBox.Tag = "MemorySize";
			// 
			// memorySizeCheckBox
			// 
			resources.ApplyResources(this.memorySizeCheckBox, "memorySizeCheckBox");
			this.memorySizeCheckBox.Checked = true;
			this.memorySizeCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
			this.memorySizeCheckBox.Name = "memorySizeCheckBox";
			this.memorySizeCheckBox.UseVisualStyleBackColor = true;
			// 
			// MemorySizeOption
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.memorySizeCheckBox);
			this.Controls.Add(this.MemorySizeComboBox);
			this.Name = "MemorySizeOption";
			this.Load += new System.EventHandler(this.MemorySizeOption_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
