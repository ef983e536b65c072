/*
 * Properties page for EC8xx loggers, used for single or multi-device setup: it loads the device's
 * current status into the form fields and checks the user's edits before setup is written.
 * Initialize copies values from the device's status op-codes and falls back to device defaults
 * when the memory size or timer run time can't be read. Each Validate override that fails brings
 * the setup view forward and shows a two-second tooltip beside the offending control.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using DataNetBase.Sensors;

namespace DorbeRio.Forms.EC8xx.Setup
{
    public class Properties : Common.Setup.Properties
    {
        public Properties(bool MultiSetup, Common.Setup.EnableSetupDelegate EnableSetupAndRun, Common.Setup.GetNumberOfActiveSensorsDelegate GetNumberOfActiveSensors)
            : base(MultiSetup, EnableSetupAndRun, GetNumberOfActiveSensors)
        {
            // In multi-setup the serial number and comment are per device, so the shared page
            // disables both boxes.
            if (MultiSetup)
            {
                // disable SN & Comment on MultiSetup
                SNTextBox.Enabled = CommentTextBox.Enabled = false;
            }
        }

        public override void Initialize(Devices.MicroXDevice deviceInfo)
        {
            // The base initialization runs first; then the overload fills the fields from the
            // device's own op-code list.
            base.Initialize(deviceInfo);
            Initialize(deviceInfo, deviceInfo.OpCodes);
        }

        /// <summary>
        /// The op-code list can differ from the device's own, but deviceInfo still supplies the
        /// battery level, device type, averaging support and fallback memory size.
        /// </summary>
        public void Initialize(Devices.MicroXDevice deviceInfo, OpCodes.OpCodeList OpCodes)
        {
            UTC = OpCodes.Status.UTCString;
            Time = DateTimeStamp.ToString();
            Comment = OpCodes.Status.Comment;
            SN = OpCodes.Status.SN;
            UID = OpCodes.UID;
            Interval = OpCodes.Status.Interval.ToString();
            // Both unit flags come from one status bit, so exactly one of them is selected.
            Celsius = !OpCodes.Status.Fahrenheit;
            Fahrenheit = OpCodes.Status.Fahrenheit;
            CyclicRun = OpCodes.Status.CyclicMode;
            PushToRun = OpCodes.Status.PushRun;
            StopOnKeyPress = OpCodes.Status.StopOnKeyPress;
            StopOnDisconnect = OpCodes.Status.StopOnDisconnect;
            DeepSleepMode = OpCodes.Status.DeepSleepMode;
            ShowMinMax = OpCodes.Status.ShowMinMax;
            ShowPast24HMinMax = OpCodes.Status.ShowPast24HMinMax;
            try
            {
                // A zero memory size is handled like a missing one: the throw sends it into the
                // catch, which clears MemorySize and uses the device's default size.
                if (OpCodes.Status2.MemorySizeObject.Size == 0) throw new NullReferenceException();
                SelectedMemorySize = OpCodes.Status2.MemorySizeObject;
                MemorySize = true;
            }
            catch (Exception)
            {
                MemorySize = false;
                SelectedMemorySize = deviceInfo.MemorySize;
            }
            TimerRun = OpCodes.Status.TimerRunEnabled;
            // If the stored timer-run time can't be converted, the current local time is shown
            // instead.
            try { TimerRunTime = OpCodes.Status.TimerRunTime.ToDateTime(); }
            catch (Exception) { TimerRunTime = System.DateTime.Now; }
            BatteryLevel = deviceInfo.BatteryLevelPercentageString;
            FirmwareVersion = OpCodes.Status.FirmwareVersion.ToString();
            DeviceType = deviceInfo.DeviceTypeNameStripped;
            Averaging = OpCodes.Status.AveragePoints;
            UpdateLoggingDuration();
            // The averaging box and its labels appear only for devices that support averaging.
            AveragingBox.Visible = AvaragingSpanUnitLabel.Visible = AvaragingSpanLabel.Visible =  deviceInfo.SupportsAveraging;
        }

        protected override bool ValidateSN()
        {
            // Same mode gate as the multi-details page: outside production and support modes any
            // serial number passes.
            if (!Settings.SettingsFile.BaseSettings.ProductionMode && !Settings.SettingsFile.BaseSettings.SupportMode) return true;

            bool Result = false;
            try
            {
                // Result becomes true only when the text parses as a UInt32, so non-digits or
                // values above 4294967295 leave it false.
                UInt32 temp = Convert.ToUInt32(SN);
                Result = true;
            }
            catch (Exception) { }

            if (!Result)
            {
                SetupView.Show(this);
                // The format error text also has the maximum serial length appended.
                ToolTipInfo.Show(DataNetBase.Settings.SettingsFile.BaseSettings.GetString("MSG1348") + Devices.MicroLogDevice.SNLength.ToString(), SNTextBox, 2000);
                return false;
            }
            else if (SN.Length > Devices.MicroLogDevice.SNLength && Result)
            {
                SetupView.Show(this);
                ToolTipInfo.Show(DataNetBase.Settings.SettingsFile.BaseSettings.GetString("MSG1345") + Devices.MicroLogDevice.SNLength.ToString(), SNTextBox, 2000);
                return false;
            }

            return true;
        }

        protected override bool ValidateComment()
        {
            if (Comment.Length > Devices.MicroLogDevice.CommentLength)
            {
                SetupView.Show(this);
                ToolTipInfo.Show(DataNetBase.Settings.SettingsFile.BaseSettings.GetString("MSG1346") + Devices.MicroLogDevice.CommentLength.ToString(), CommentTextBox, 2000);
                return false;
            }

            return true;
        }

        protected override bool ValidateAveraging()
        {
            // With no averaging entry selected, validation fails.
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
            // The interval text must be at least the device minimum; Convert.ToUInt16 throws,
            // rather than returning false, for non-numeric text or values above 65535.
            if (Convert.ToUInt16(Interval) < deviceInfo.MinimumInterval)
            {
                SetupView.Show(this);
                ToolTipInfo.Show(DataNetBase.Settings.SettingsFile.BaseSettings.GetString("MSG1350"), IntervalTimeBox, 2000);
                return false;
            }
            return true;
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Properties));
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
