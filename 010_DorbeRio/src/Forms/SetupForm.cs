/*
 * Hosts a setup control in a custom-styled form. SetSetupView adds the control, makes its close
 * button the cancel button and keeps its save and load methods as delegates for the menu.
 */
using System;
using System.Windows.Forms;
using DorbeRio.Settings;
using DorbeRio.Forms.Common;
using DorbeRio.Forms.Common.Setup;
using DorbeRio.Devices;
using DorbeRio.Definitions;
using System.Resources;
using DataNetBase;
using DataNetBase.Forms;

namespace DorbeRio.Forms
{
	public partial class SetupForm : CustomForm
	{

		FileActionDelegate save, load;
		public SetupForm()
			: base()
		{
			InitializeComponent();
			ApplyCustomForm(this);
		}

		private void saveToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// save stays null until SetSetupView has run, so this menu action needs a view set
			// first.
			this.save();
		}

		public void SetSetupView(Container setupControl)
		{
			Controls.Add(setupControl);
			Update();
			this.CancelButton = setupControl.CloseBtn;
			save = new FileActionDelegate(setupControl.SaveSetupFile);
			load = new FileActionDelegate(setupControl.LoadSetupFile);
		}

	}
}
