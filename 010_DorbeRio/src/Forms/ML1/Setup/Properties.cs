/*
 * Loads the ML1 properties page from a device's status and checks the page's fields. Initialize
 * runs the base initialization, copies status values into the page's properties, and ends by
 * recomputing the logging duration from interval, active sensors and sample capacity. Each
 * Validate override shows the page and a 2000 ms tooltip at the offending control, then returns
 * false on the first problem. JalneriaRestoreDefaults writes a fixed profile into the page, and
 * the setup wrapper's restore-defaults button calls it.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using DorbeRio.Forms.Common.Setup;
using DorbeRio.Settings;
using DorbeRio.Devices;
using DorbeRio.Forms.Common.Setup.OptionControls;
using DataNetBase.Settings;
using DorbeRio.Forms.Common;

namespace DorbeRio.Forms.ML1.Setup
{
    public class Properties : Common.Setup.Properties
    {
        public Properties(bool MultiSetup, EnableSetupDelegate EnableSetupAndRun, GetNumberOfActiveSensorsDelegate GetNumberOfActiveSensors)
            : base(MultiSetup, EnableSetupAndRun, GetNumberOfActiveSensors)
        {
            // The UID label is hidden on this page in both single and multi setup.
            UIDLabel.Visible = false;

            // With several devices set up at once, the serial number and comment boxes are
            // disabled; MultiDetails checks those values per grid row instead.
            if (MultiSetup)
            {
                SNTextBox.Enabled = CommentTextBox.Enabled = false;
            }
        }
       
        /// <summary>
        /// Does nothing until Initialize has stored deviceInfo; Interval must be text
        /// Convert.ToUInt32 accepts, or this throws.
        /// </summary>
        public override void UpdateLoggingDuration()
        {
            if (deviceInfo != null)
                RecordingTime = deviceInfo.GetLoggingDuration(Convert.ToUInt32(Interval), GetNumberOfActiveSensors(), deviceInfo.SampleCapacity).ToString(); 
        }

        #region Initialization
        public override void Initialize(MicroXDevice deviceInfo)
        {
            // The base initialization runs first; the assignments below then set the page from
            // this device's status.
            base.Initialize(deviceInfo);

            #region Properties
            this.deviceInfo = deviceInfo;
            UTC = deviceInfo.OpCodes.Status.UTCString;
            Time = DateTimeStamp.ToString();
            Comment = deviceInfo.OpCodes.Status.Comment;
            SN = deviceInfo.OpCodes.Status.SN;
            UID = deviceInfo.OpCodes.UID;
            Interval = deviceInfo.OpCodes.Status.Interval.ToString();
            // Celsius and Fahrenheit are always set as opposites from the single Fahrenheit flag.
            Celsius = !deviceInfo.OpCodes.Status.Fahrenheit;
            Fahrenheit = deviceInfo.OpCodes.Status.Fahrenheit;
            CyclicRun = deviceInfo.OpCodes.Status.CyclicMode;
            PushToRun = deviceInfo.OpCodes.Status.PushRun;
            PushToRun = deviceInfo.OpCodes.Status.PushRun;
			StopOnKeyPress = deviceInfo.OpCodes.Status.StopOnKeyPress;
            TimerRun = deviceInfo.OpCodes.Status.TimerRunEnabled;
            // The TIMER_RUN slot must hold the TimerRunOption; a timer that is already set is shown
            // as indeterminate with MSG1353.
            if (TimerRun)
                ((TimerRunOption)optionControls[(int)OptionsEnum.TIMER_RUN]).ToggleIndeterminateTimerTime(true, DataNetBase.Settings.SettingsFile.BaseSettings.GetString("MSG1353"));
			try
			{
                // With JalneriaVersion on, the start time suggested is one hour from now instead of
                // the time stored on the device.
                if (DataNetBase.Settings.SettingsFile.BaseSettings.JalneriaVersion)
                    TimerRunTime = DateTime.Now + new TimeSpan(0, 1, 0, 0);
                else
				    TimerRunTime = deviceInfo.OpCodes.Status.TimerRunTime.ToDateTime();
			}
			catch (Exception)
			{
				// Any failure reading or converting the stored start time falls back to the
				// current time instead of stopping Initialize.
				TimerRunTime = DateTime.Now;
			}
			BatteryLevel = deviceInfo.OpCodes.Status.BatteryLevel.ToString();
			// The status must be the ML1 Status type for this cast; a K16 capacity appends " 16K"
			// to the firmware text, and every other capacity appends " 8K".
			FirmwareVersion = deviceInfo.OpCodes.Status.FirmwareVersion.ToString()+
				" "+ (((DorbeRio.OpCodes.ML1.Status)deviceInfo.OpCodes.Status).SampleCapacityK == SampleCapacityKEnum.K16?"16K":"8K");
			// DeviceTypes.Names must hold an entry for this device type, or the lookup throws.
			DeviceType = DeviceTypes.Names[deviceInfo.DeviceType];
			Averaging = deviceInfo.OpCodes.Status.AveragePoints;
            // Runs last because it reads Interval, which is set above.
            UpdateLoggingDuration();

            #endregion
        }

        /// <summary>
        /// Fills in timer run on with a start one hour from now, cyclic mode, Celsius, and an
        /// interval of "1800".
        /// </summary>
        public void JalneriaRestoreDefaults()
        {
            // Setting TimerRun false and then true makes the property pass through both states,
            // whatever its starting value.
            TimerRun = false;
            TimerRun = true;
            TimerRunTime = DateTime.Now + new TimeSpan(0, 1, 0, 0);
            CyclicRun = true;
            Celsius = true;
            Fahrenheit = false;
            Interval = "1800";
        }
        #endregion
        #region Validation

        protected override bool ValidateSN()
        {
            #region Validate S.N
            // Serial numbers are only checked in production or support mode; otherwise any text
            // passes.
            if (!DorbeRio.Settings.SettingsFile.BaseSettings.ProductionMode && !DorbeRio.Settings.SettingsFile.BaseSettings.SupportMode)
                return true;
            else
            {
                bool SNCut = false;
                try
                {
                    UInt32 t = Convert.ToUInt32(SN);
                    SNCut = true;
                }
                catch (Exception e) { }

                // Only numeric text longer than SNLength fails; text that is not a UInt32 passes
                // at any length.
                if (SN.Length > MicroLogDevice.SNLength
                    & SNCut)
                {
                    SetupView.Show(this);

                    ToolTipInfo.Show(DataNetBase.Settings.SettingsFile.BaseSettings.GetString("MSG1345") + MicroLogDevice.SNLength.ToString(), SNTextBox, 2000);

                    return false;
                }
            }
            #endregion

            return true;
        }

        protected override bool ValidateComment()
        {
            // A comment of exactly MicroLiteIDevice.CommentLength characters still passes.
            if (Comment.Length > MicroLiteIDevice.CommentLength)
            {
                SetupView.Show(this); ToolTipInfo.Show(DataNetBase.Settings.SettingsFile.BaseSettings.GetString("MSG1346") + MicroLiteIDevice.CommentLength.ToString(), CommentTextBox, 2000);
                return false;
            }

            return true;
        }

        protected override bool ValidateAveraging()
        {
            // Fails only when nothing is selected; any selected item is accepted.
            if (AveragingBox.SelectedItem == null)
            {
                SetupView.Show(this);
                ToolTipInfo.Show(DataNetBase.Settings.SettingsFile.BaseSettings.GetString("MSG1349"), AveragingBox, 2000);
                return false;
            }

            return true;
        }

        protected override bool ValidateInterval()
        {
            // Parsed as UInt16, so only 0 fails here; non-numeric text or a value above 65535
            // throws out of the method instead of returning false.
            if (Convert.ToUInt16(Interval) < 1)
            {
                SetupView.Show(this);
                ToolTipInfo.Show(DataNetBase.Settings.SettingsFile.BaseSettings.GetString("MSG1350"), IntervalTimeBox, 2000);
                return false;
            }

            return true;
        }
        #endregion

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Properties));
            this.SuspendLayout();
            // 
            // Properties
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "Properties";
            this.ResumeLayout(false);
        }
    }
}
