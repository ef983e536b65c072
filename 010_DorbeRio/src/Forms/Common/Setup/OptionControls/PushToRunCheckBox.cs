/*
 * Check box for the PushToRun option. Every change of its state makes the GenericSetupPage passed
 * to Initialize refresh its controls, so Initialize must come first.
 */
using System;
using System.Windows.Forms;

using DataNetBase.Settings;

namespace DorbeRio.Forms.Common.Setup.OptionControls
{
    public partial class PushToRunCheckBox : CheckBox, IOptionControl
    {
        public PushToRunCheckBox()
        {
            this.InitializeComponent();
            this.Text = SettingsFile.BaseSettings.GetString("MSG1405");
            this.Name = "PushToRunCheckBox";
            this.AutoSize = true;
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.CheckedChanged += new System.EventHandler(this.PushToRunCheckBox_CheckedChanged);
            this.ResumeLayout(false);
        }
    }
}
