/*
 * ML2 display page: adds an LED group whose checkbox holds the inverse of EnableLEDOnAlarm, loaded
 * from device status in Initialize and read back by the ML2 setup wrapper.
 */
using DataNetBase.Settings;
using DorbeRio.Devices;
using System.ComponentModel;
using System.Windows.Forms;

namespace DorbeRio.Forms.ML2.Setup
{
    public class Display : Common.Setup.Display
    {
        public Display()
        {
            InitializeComponent();
            // The caption comes from the shared settings strings.
            Text = SettingsFile.BaseSettings.GetString("MSG1904");
        }

        /// <summary>
        /// Checked means the LED is disabled, so the property is the checkbox's negation.
        /// </summary>
        public bool EnableLEDOnAlarm
        {
            get { return !(DisableLEDInRunModeCheckBox.Checked); }
            set { DisableLEDInRunModeCheckBox.Checked = !(value); }
        }

        public override void Initialize(MicroXDevice deviceInfo)
        {
            base.Initialize(deviceInfo);

            // The LED group is shown only for devices with SupportsMivaraV2, but the value is
            // loaded from status either way.
            ML2LEDConfigurationGroup.Visible = deviceInfo.SupportsMivaraV2;
            EnableLEDOnAlarm = deviceInfo.OpCodes.Status.EnableLEDOnAlarm;
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Display));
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

        private GroupBox ML2LEDConfigurationGroup;
        private CheckBox DisableLEDInRunModeCheckBox;
        private Label explanationLabel;
    }
}
