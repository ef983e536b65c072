/*
 * Shows a top-most, non-closable firmware recovery window whose progress bar runs from 0 to 100
 * and is moved by callers through UppdateProgress.
 */
using System;
using System.Windows.Forms;

namespace DorbeRio.Forms
{
	public partial class FirmwareProgressForm : Form
	{
		public FirmwareProgressForm()
		{
			InitializeComponent();
			RecoveryProgressBar.Minimum = 0;
			RecoveryProgressBar.Maximum = 100;
			RecoveryProgressBar.Value = 0;
		}

		private void label1_Click(object sender, EventArgs e)
		{

		}
		public void UppdateProgress(int progress)
		{
			// The bar's range is 0 to 100, so ProgressBar throws ArgumentOutOfRangeException for
			// any value outside it.
			RecoveryProgressBar.Value = progress;
		}
	}
}
