using System;
using System.Windows.Forms;

using DataNetBase.Settings;                

namespace DorbeRio.Forms.Common.Setup.OptionControls
{
	public partial class StopOnSensorDisconnectCheckBox
    {
        #region Constructors
        #endregion

        #region Implementation of the interface IOptionControl
		DorbeRio.Devices.MicroXDevice.UnitFunctionalityEnum IOptionControl.Type => Devices.MicroXDevice.UnitFunctionalityEnum.StopOnDisconnect;

		bool IOptionControl.Checked { get => this.Checked; set => this.Checked = value; }

        bool IOptionControl.Validate(out string errorMsg)
        {
            errorMsg = string.Empty;
            return true;
        }

		bool IOptionControl.Enabled { get => this.Enabled; set => this.Enabled = value; }


		void IOptionControl.Initialize(DorbeRio.Devices.MicroXDevice device, IWin32Window parent)
        {
            this.parent = parent;
        }
        #endregion

        #region Event Handlers

        #endregion

        #region Private - variables
        private IWin32Window parent;
        #endregion
    }
}
