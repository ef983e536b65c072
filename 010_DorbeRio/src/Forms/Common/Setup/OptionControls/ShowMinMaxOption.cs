/*
 * Pair of check boxes for showing min/max values. The 24-hour box is enabled only while the main
 * box is checked, and it is cleared whenever it becomes disabled. Initialize applies this rule
 * once, so the starting state matches it.
 */
using System.Windows.Forms;

namespace DorbeRio.Forms.Common.Setup.OptionControls
{
    public partial class ShowMinMaxOption : UserControl, IOptionControl
    {
        protected System.Windows.Forms.CheckBox showMinMaxCheckBox;
        protected System.Windows.Forms.CheckBox showMinMax24HRCheckBox;

        private System.Windows.Forms.ToolTip toolTip = new System.Windows.Forms.ToolTip();

		/// <summary>
		/// Reads and writes the 24-hour box directly, bypassing the enable rule.
		/// </summary>
		public bool ShowPast24HR { get { return this.showMinMax24HRCheckBox.Checked; } set { this.showMinMax24HRCheckBox.Checked = value; } }

		private System.ComponentModel.IContainer components = null;

        public ShowMinMaxOption()
        {
            this.InitializeComponent();
			this.Name = "ShowMinMaxOption";
			this.AutoSize = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ShowMinMaxOption));
			this.showMinMaxCheckBox = new System.Windows.Forms.CheckBox();
			this.showMinMax24HRCheckBox = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// showMinMaxCheckBox
			// 
			resources.ApplyResources(this.showMinMaxCheckBox, "showMinMaxCheckBox");
			this.showMinMaxCheckBox.Name = "showMinMaxCheckBox";
			this.showMinMaxCheckBox.Tag = "ShowMinMax";
			this.showMinMaxCheckBox.UseVisualStyleBackColor = true;
			this.showMinMaxCheckBox.CheckedChanged += new System.EventHandler(this.ShowMinMaxCheckBox_CheckedChanged);
			// 
			// showMinMax24HRCheckBox
			// 
			resources.ApplyResources(this.showMinMax24HRCheckBox, "showMinMax24HRCheckBox");
			this.showMinMax24HRCheckBox.Name = "showMinMax24HRCheckBox";
			this.showMinMax24HRCheckBox.Tag = "";
			this.showMinMax24HRCheckBox.UseVisualStyleBackColor = true;
			// 
			// ShowMinMaxOption
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.showMinMax24HRCheckBox);
			this.Controls.Add(this.showMinMaxCheckBox);
			this.Name = "ShowMinMaxOption";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
