namespace DorbeRio.Forms.Common.Setup.OptionControls
{
    using System;
    using System.Windows.Forms;        

    public partial class ShowMinMaxOption
    {
        #region Constructors
        #endregion

        #region Implementation of the interface IOptionControl
		DorbeRio.Devices.MicroXDevice.UnitFunctionalityEnum IOptionControl.Type => Devices.MicroXDevice.UnitFunctionalityEnum.ShowMinMax;

		bool IOptionControl.Checked { get => this.showMinMaxCheckBox.Checked; set => this.showMinMaxCheckBox.Checked = value; }

        bool IOptionControl.Validate(out string errorMsg)
        {
            errorMsg = string.Empty;
            return true;
        }

		bool IOptionControl.Enabled { get => this.Enabled; set => this.Enabled = value; }


		void IOptionControl.Initialize(DorbeRio.Devices.MicroXDevice device, IWin32Window parent)
        {
            this.parent = parent;
			this.ShowMinMaxCheckBox_CheckedChanged(null, null);
		}
        #endregion

        #region Event Handlers

        private void ShowMinMaxCheckBox_CheckedChanged(object sender, EventArgs e)
        {
			this.showMinMax24HRCheckBox.Enabled = this.showMinMaxCheckBox.Checked;
			if (!this.showMinMax24HRCheckBox.Enabled)
            {
				this.showMinMax24HRCheckBox.Checked = false;
			}
        }
        #endregion

        #region Private - variables
        private IWin32Window parent;
        #endregion
    }
}
