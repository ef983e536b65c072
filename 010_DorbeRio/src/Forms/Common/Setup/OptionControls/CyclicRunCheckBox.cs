/*
 * Check box for the CyclicRun unit option, captioned from the settings string MSG1915. It always
 * validates, and Initialize only stores the parent.
 */
using System.Windows.Forms;

using DataNetBase.Settings;

namespace DorbeRio.Forms.Common.Setup.OptionControls
{
	public partial class CyclicRunCheckBox : CheckBox, IOptionControl
	{
		public CyclicRunCheckBox()
		{
			this.Text = SettingsFile.BaseSettings.GetString("MSG1915");
			this.Name = "CyclicRunCheckBox";
			this.AutoSize = true;

		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.ResumeLayout(false);
		}
	}
}
