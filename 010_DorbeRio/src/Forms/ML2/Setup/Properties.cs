/*
 * ML2 properties page. Initialize copies status opcodes into the page's fields, with fallbacks for
 * memory size and timer start. The validators check serial number, comment, averaging and
 * interval. A failed check brings this page forward and shows a two-second tooltip at the control
 * at fault.
 */
using DataNetBase.Devices;
using DataNetBase.Settings;
using DorbeRio.Devices;
using DorbeRio.Forms.Common.Setup;
using DorbeRio.OpCodes;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace DorbeRio.Forms.ML2.Setup
{
    public class Properties : Common.Setup.Properties
    {
        public Properties(bool MultiSetup, EnableSetupDelegate EnableSetupAndRun, GetNumberOfActiveSensorsDelegate GetNumberOfActiveSensors)
            : base(MultiSetup, EnableSetupAndRun, GetNumberOfActiveSensors)
        {
            // On a multi-setup page, the serial number and comment cannot be edited.
            if (MultiSetup)
            {
                SNTextBox.Enabled = CommentTextBox.Enabled = false;
            }
        }

        public override void Initialize(MicroXDevice deviceInfo)
        {
            base.Initialize(deviceInfo);
            // The overload takes the opcode list separately; here it is the device's own.
            Initialize(deviceInfo, deviceInfo.OpCodes);
        }

        public virtual void Initialize(MicroXDevice deviceInfo, OpCodeList OpCodes)
        {
            UTC = OpCodes.Status.UTCString;
            Time = DateTimeStamp.ToString();
            Comment = OpCodes.Status.Comment;
            SN = OpCodes.Status.SN;
            UID = OpCodes.UID;
            Interval = OpCodes.Status.Interval.ToString();
            // Both unit flags come from one status bit, so exactly one is set.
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
                // A zero memory size goes to the catch like any failure reading Status2; the catch
                // falls back to the device's memory size and clears MemorySize.
                if (OpCodes.Status2.MemorySizeObject.Size == 0)
                    throw new System.NullReferenceException();

                SelectedMemorySize = OpCodes.Status2.MemorySizeObject;
                MemorySize = true;
            }
            catch (Exception)
            {
                MemorySize = false;
                SelectedMemorySize = deviceInfo.MemorySize;
            }

            TimerRun = OpCodes.Status.TimerRunEnabled;

            try
            {
                // With JalneriaVersion the timer start is preset to one hour from now; otherwise
                // the stored start is used, and a conversion failure falls back to now.
                if (SettingsFile.BaseSettings.JalneriaVersion)
                    TimerRunTime = DateTime.Now + (new TimeSpan(0, 1, 0, 0));

                else
                    TimerRunTime = OpCodes.Status.TimerRunTime.ToDateTime();
            }
            catch (Exception)
            {
                TimerRunTime = DateTime.Now;
            }

            BatteryLevel = deviceInfo.BatteryLevelPercentageString;

            FirmwareVersion = OpCodes.Status.FirmwareVersion.ToString();
            DeviceType = deviceInfo.DeviceTypeNameStripped;
            Averaging = OpCodes.Status.AveragePoints;
            // Logging duration is recomputed after interval and averaging are loaded.
            UpdateLoggingDuration();

            // Averaging controls are shown only for devices that support averaging.
            AveragingBox.Visible = AvaragingSpanUnitLabel.Visible = AvaragingSpanLabel.Visible = deviceInfo.SupportsAveraging;
        }

        protected override bool ValidateSN()
        {
            // Outside production and support mode, the serial number is not checked.
            if (!DorbeRio.Settings.SettingsFile.BaseSettings.ProductionMode && !DorbeRio.Settings.SettingsFile.BaseSettings.SupportMode)
                return true;

            bool fOK = false;

            try
            {
                // Any parse failure, including non-digits and values above UInt32.MaxValue, leaves
                // fOK false.
                UInt32 tmp = Convert.ToUInt32(SN);
                fOK = true;
            }
            catch (Exception)
            { }

            if (!fOK)
            {
                SetupView.Show(this);

                ToolTipInfo.Show(SettingsFile.BaseSettings.GetString("MSG1348") + MicroLogDevice.SNLength,
                    SNTextBox, 2000);

                return false;
            }
            else if (SN.Length > MicroLogDevice.SNLength && fOK)
            {
                SetupView.Show(this);

                ToolTipInfo.Show(SettingsFile.BaseSettings.GetString("MSG1345") + MicroLogDevice.SNLength,
                    SNTextBox, 2000);

                return false;
            }

            return true;
        }

        protected override bool ValidateComment()
        {
            if (Comment.Length > MicroLogDevice.CommentLength)
            {
                SetupView.Show(this);

                ToolTipInfo.Show(SettingsFile.BaseSettings.GetString("MSG1346") + MicroLogDevice.CommentLength,
                    CommentTextBox, 2000);

                return false;
            }
            return true;
        }

        protected override bool ValidateAveraging()
        {
            if (AveragingBox.SelectedItem == null)
            {
                SetupView.Show(this);

                ToolTipInfo.Show(SettingsFile.BaseSettings.GetString("MSG1349"),
                    AveragingBox, 2000);

                return false;
            }
            return true;
        }

        protected override bool ValidateInterval()
        {
            // Non-numeric text or values above 65535 make Convert.ToUInt16 throw out of this
            // method; "30" against a minimum of 60 returns false.
            if (Convert.ToUInt16(Interval) < deviceInfo.MinimumInterval)
            {
                SetupView.Show(this);

                ToolTipInfo.Show(SettingsFile.BaseSettings.GetString("MSG1350"),
                    IntervalTimeBox, 2000);

                return false;
            }
            return true;
        }

        public void JalneriaRestoreDefaults()
        {
            // Sets timer run on with a start one hour ahead, cyclic mode, Celsius and an interval
            // of 1800.
            TimerRun = false;
            TimerRun = true;
            TimerRunTime = DateTime.Now + (new TimeSpan(0, 1, 0, 0));
            CyclicRun = true;
            Celsius = true;
            Fahrenheit = false;
            Interval = "1800";
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Properties));
            SuspendLayout();
            // 
            // Properties
            // 
            resources.ApplyResources(this, "$this");
            Name = "Properties";
            ResumeLayout(false);
        }
    }
}
