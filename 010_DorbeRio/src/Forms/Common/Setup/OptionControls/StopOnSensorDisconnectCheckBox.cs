/*
 * Auto-sizing check box for the StopOnDisconnect option, captioned from the settings string
 * MSG1917. Validation always passes, and Initialize only keeps the parent.
 */
using System.Windows.Forms;

using DataNetBase.Settings;

namespace DorbeRio.Forms.Common.Setup.OptionControls
{
    public partial class StopOnSensorDisconnectCheckBox : CheckBox, IOptionControl
    {
        public StopOnSensorDisconnectCheckBox()
        {
            this.Text = SettingsFile.BaseSettings.GetString("MSG1917");
            this.Name = "StopOnSensorDisconnectCheckBox";
            this.AutoSize = true;
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.ResumeLayout(false);
        }
    }
}
