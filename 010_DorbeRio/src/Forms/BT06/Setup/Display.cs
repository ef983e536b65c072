/*
 * Display setup page for BT06 devices that adds a group with one check box for the LED in run
 * mode. Initialize copies the device's status into that box, and EnableLEDOnAlarm exposes it to
 * callers.
 */
#define DEBUG

using System.Data;
using System.Text;
using System.ComponentModel;
using System.Windows.Forms;

using AuxiliaryLibrary;

using DataNetBase.Settings;
using DataNetBase.Devices;

using DorbeRio.Devices;
using DorbeRio.Settings;

namespace DorbeRio.Forms.BT06.Setup
{
	public partial class Display : DorbeRio.Forms.Common.Setup.Display
	{
		private System.Windows.Forms.GroupBox ML2LEDConfigurationGroup;
		private System.Windows.Forms.CheckBox DisableLEDInRunModeCheckBox;
		private System.Windows.Forms.Label explanationLabel;

		public Display()
		{
			InitializeComponent();
			this.Text = DataNetBase.Settings.SettingsFile.BaseSettings.GetString("MSG1904");
		}

		public override void Initialize(MicroXDevice deviceInfo)
		{
			base.Initialize(deviceInfo);
            // The LED group is shown only on devices that report SupportsMivaraV2. The initial
            // state is read from the device status.
            this.ML2LEDConfigurationGroup.Visible = deviceInfo.SupportsMivaraV2;
            this.EnableLEDOnAlarm = deviceInfo.OpCodes.Status.EnableLEDOnAlarm;
		}

        /// <summary>
        /// The mapping is inverted because the box reads as "disable": setting EnableLEDOnAlarm to
        /// true unchecks it, and a checked box reports false.
        /// </summary>
        public bool EnableLEDOnAlarm { get { return !this.DisableLEDInRunModeCheckBox.Checked; } set { this.DisableLEDInRunModeCheckBox.Checked = !value; } }

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Display));
			this.ML2LEDConfigurationGroup = new System.Windows.Forms.GroupBox();
			this.DisableLEDInRunModeCheckBox = new System.Windows.Forms.CheckBox();
			this.explanationLabel = new System.Windows.Forms.Label();
			this.LEDConfigurationGroup.SuspendLayout();
			this.LCDConfigurationGroup.SuspendLayout();
			this.ML2LEDConfigurationGroup.SuspendLayout();
			this.SuspendLayout();
			// 
			// LEDConfigurationGroup
			// 
			resources.ApplyResources(this.LEDConfigurationGroup, "LEDConfigurationGroup");
			// 
			// LCDConfigurationGroup
			// 
			resources.ApplyResources(this.LCDConfigurationGroup, "LCDConfigurationGroup");
			// 
			// ML2LEDConfigurationGroup
			// 
			this.ML2LEDConfigurationGroup.Controls.Add(this.DisableLEDInRunModeCheckBox);
			resources.ApplyResources(this.ML2LEDConfigurationGroup, "ML2LEDConfigurationGroup");
			this.ML2LEDConfigurationGroup.Name = "ML2LEDConfigurationGroup";
			this.ML2LEDConfigurationGroup.TabStop = false;
			// 
			// DisableLEDInRunModeCheckBox
			// 
			resources.ApplyResources(this.DisableLEDInRunModeCheckBox, "DisableLEDInRunModeCheckBox");
			this.DisableLEDInRunModeCheckBox.Name = "DisableLEDInRunModeCheckBox";
			this.DisableLEDInRunModeCheckBox.UseVisualStyleBackColor = true;
			// 
			// explanationLabel
			// 
			resources.ApplyResources(this.explanationLabel, "explanationLabel");
			this.explanationLabel.Name = "explanationLabel";
			// 
			// Display
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.ML2LEDConfigurationGroup);
			this.Controls.Add(this.explanationLabel);
			this.Name = "Display";
			this.Controls.SetChildIndex(this.LEDConfigurationGroup, 0);
			this.Controls.SetChildIndex(this.explanationLabel, 0);
			this.Controls.SetChildIndex(this.LCDConfigurationGroup, 0);
			this.Controls.SetChildIndex(this.ML2LEDConfigurationGroup, 0);
			this.LEDConfigurationGroup.ResumeLayout(false);
			this.LEDConfigurationGroup.PerformLayout();
			this.LCDConfigurationGroup.ResumeLayout(false);
			this.ML2LEDConfigurationGroup.ResumeLayout(false);
			this.ML2LEDConfigurationGroup.PerformLayout();
			this.ResumeLayout(false);

		}
	}
}
