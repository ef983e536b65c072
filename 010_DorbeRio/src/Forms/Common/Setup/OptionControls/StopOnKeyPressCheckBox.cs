/*
 * Auto-sizing check box for the StopOnKeyPress option, captioned from the settings string MSG1399.
 * Validation always passes.
 */
using System.Windows.Forms;

using DataNetBase.Settings;

namespace DorbeRio.Forms.Common.Setup.OptionControls
{
	public partial class StopOnKeyPressCheckBox : CheckBox, IOptionControl
	{
		public StopOnKeyPressCheckBox()
		{
			this.Text = SettingsFile.BaseSettings.GetString("MSG1399");
			this.Name = "StopOnKeyPressCheckBox";
			this.AutoSize = true;
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.ResumeLayout(false);
		}
	}
}
