/*
 * Setup properties page for BluLite loggers, built on the shared setup properties control. In
 * multi-setup mode the constructor locks the serial number and comment fields, and it hooks the
 * Fahrenheit radio button so registered sensor controls can follow unit changes. Initialize runs
 * the base initialization first, then fills the fields from the device's opcode status. Each
 * validator shows the setup view and a two-second tooltip on the faulty control, then returns
 * false.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows.Forms;

using DorbeRio;
using DorbeRio.Devices;
using DorbeRio.Settings;
using DorbeRio.Forms.Common;
using DorbeRio.Forms.Common.Setup;
using DorbeRio.OpCodes;

using AuxiliaryLibrary;
using DorbeRio;
using DataNetBase.Settings;

namespace DorbeRio.Forms.BT06.Setup
{
    /// <summary>
    /// Summary description for Properties.
    /// </summary>
    public class Properties : DorbeRio.Forms.Common.Setup.Properties
    {
        /// <summary>
        /// Sensor controls subscribe through RegisterForUnitChange, and the event is raised with
        /// the current Fahrenheit value.
        /// </summary>
        private event UpdateTemperatureUnitDelegate TemperatureUnitChangeEvent;

        public Properties(bool MultiSetup, EnableSetupDelegate EnableSetupAndRun, GetNumberOfActiveSensorsDelegate GetNumberOfActiveSensors)
            : base(MultiSetup, EnableSetupAndRun, GetNumberOfActiveSensors)
		{
            if (MultiSetup)
            {
                // In multi-setup mode several devices are configured at once, so the serial number
                // and comment fields are locked.
                this.SNTextBox.Enabled = this.CommentTextBox.Enabled = false;
            }
            FahrenheitRadioButton.CheckedChanged += new EventHandler(FahrenheitRadioButton_CheckedChanged);
		}

        public override void Initialize(MicroXDevice deviceInfo)
        {
            base.Initialize(deviceInfo);
            // Runs after the base Initialize and passes the device's own opcode list to the
            // overload.
            Initialize(deviceInfo, deviceInfo.OpCodes);
        }

        public virtual void Initialize(MicroXDevice deviceInfo, OpCodeList OpCodes)
        {
            this.UTC = OpCodes.Status.UTCString;
            this.Time = this.DateTimeStamp.ToString();
            this.OptionsGroup.Hide();
            this.TemperatureGroup.Show();
            this.Comment = OpCodes.Status.Comment;
            this.SN = OpCodes.Status.SN;
            this.UID = OpCodes.UID;
            this.Interval = OpCodes.Status.Interval.ToString();

            // The two radio properties are set from the single Fahrenheit flag, so exactly one of
            // them ends up true.
            this.Celsius = !OpCodes.Status.Fahrenheit;
            this.Fahrenheit = OpCodes.Status.Fahrenheit;
            this.BatteryLevel = deviceInfo.BatteryLevelPercentageString;
            this.FirmwareVersion = OpCodes.Status.FirmwareVersion.ToString();
            this.DeviceType = "BluLite";

            UpdateLoggingDuration();

            // The averaging box and its two labels are shown only when the device supports
            // averaging.
            this.AveragingBox.Visible = this.AvaragingSpanUnitLabel.Visible = this.AvaragingSpanLabel.Visible = deviceInfo.SupportsAveraging; 
        }

        override protected bool ValidateSN()
        {
            // Serial number checks run only in production or support mode; otherwise any text is
            // accepted.
            if (!DorbeRio.Settings.SettingsFile.BaseSettings.ProductionMode && !DorbeRio.Settings.SettingsFile.BaseSettings.SupportMode) return true;
            else
            {
                bool ret = false;
                try
                {
                    // Any text that does not parse as a UInt32 makes the check fail, for example
                    // "12a" or an empty string.
                    uint temp = Convert.ToUInt32(this.SN);
                    ret = true;
                }
                catch (Exception) {
                }

                if (!ret)
                {
                    SetupView.Show(this);
                    ToolTipInfo.Show(DataNetBase.Settings.SettingsFile.BaseSettings.GetString("MSG1348") + MicroLogDevice.SNLength.ToString(), SNTextBox, 2000);
                    return false;
                }
                else if (this.SN.Length > MicroLogDevice.SNLength && ret)
                {
                    SetupView.Show(this);
                    ToolTipInfo.Show(DataNetBase.Settings.SettingsFile.BaseSettings.GetString("MSG1345") + MicroLogDevice.SNLength.ToString(), SNTextBox, 2000);
                    return false;
                }
                else
                    return true;
            }
        }

        override protected bool ValidateComment()
        {
            // The comment must be 1 to 15 characters long. A 16-character comment or an empty one
            // fails, each with its own message.
            if (Comment.Length > 15)
            {
                SetupView.Show(this);
                ToolTipInfo.Show(DataNetBase.Settings.SettingsFile.BaseSettings.GetString("MSG1346") + 15.ToString(), this.CommentTextBox, 2000);
                return false;
            }
            else if (Comment.Length == 0)
            {
                SetupView.Show(this);
                ToolTipInfo.Show(DataNetBase.Settings.SettingsFile.BaseSettings.GetString("MSG1456"), this.CommentTextBox, 2000);
                return false;
            }
            else
                return true;
        }

        override protected bool ValidateAveraging()
        {
            // Fails when nothing is selected in the averaging box.
            if (AveragingBox.SelectedItem == null)
            {
                SetupView.Show(this);
                ToolTipInfo.Show(DataNetBase.Settings.SettingsFile.BaseSettings.GetString("MSG1349"), this.AveragingBox, 2000);
                return false;
            }
            else
                return true;
        }

        override protected bool ValidateInterval()
        {
            // Text that is not a number, or is outside 0 to 65535, fails validation like an
            // interval below the minimum.
            ushort interval;
            if (!UInt16.TryParse(Interval, out interval) || interval < this.deviceInfo.MinimumInterval)
            {
                SetupView.Show(this);
                ToolTipInfo.Show(DataNetBase.Settings.SettingsFile.BaseSettings.GetString("MSG1350"), this.IntervalTimeBox, 2000);
                return false;
            }
            else
                return true;
        }

        public void JalneriaRestoreDefaults()
        {
            this.TimerRun = false;
            this.TimerRun = true;
            // The timer start is set to one hour after the current local time.
            this.TimerRunTime = DateTime.Now + new TimeSpan(0, 1, 0, 0);
            this.CyclicRun = true;
            this.Celsius = true;
            this.Fahrenheit = false;
            // The interval is restored as the string "1800".
            this.Interval = "1800";
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// Do not change the method contents inside the source code editor. The Forms designer might
        /// not be able to load this method if it was changed manually.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Properties));
            this.SuspendLayout();
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "Properties";
            this.ResumeLayout(false);

            FahrenheitRadioButton.CheckedChanged += new EventHandler(FahrenheitRadioButton_CheckedChanged);
        }
        #endregion

        void FahrenheitRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            // CheckedChanged fires both when the button is checked and when it is unchecked, and
            // each time the current Fahrenheit value is sent.
            if (TemperatureUnitChangeEvent != null)
                TemperatureUnitChangeEvent(Fahrenheit);
        }

        public void RegisterForUnitChange(SensorControl SensorCtrl)
        {
            // Every call adds another subscription, so registering the same control twice makes it
            // receive each change twice.
            TemperatureUnitChangeEvent += new UpdateTemperatureUnitDelegate(SensorCtrl.UpdateTemperatureUnit);
        }
    }
}
