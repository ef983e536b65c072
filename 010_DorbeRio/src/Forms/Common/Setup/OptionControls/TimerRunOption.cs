/*
 * Provides two option controls for the setup pages: a timed start with its date and time, and a
 * deep-sleep switch. Both implement IOptionControl explicitly, so pages reach them only through
 * that interface; the timer's parent must be set by Initialize before its checkbox can refresh the
 * page.
 */
using System;
using System.Windows.Forms;
using DorbeRio.Devices;
using DataNetBase.Settings;

namespace DorbeRio.Forms.Common.Setup.OptionControls
{
    /// <summary>Starts the logger at a chosen time: a check box and the start time beside it.</summary>
    public class TimerRunOption : FlowLayoutPanel, IOptionControl
    {
        readonly CheckBox TimerRunCheckBox = new CheckBox { AutoSize = true };
        readonly DateTimePicker TimerRunTimeBox = new DateTimePicker { Format = DateTimePickerFormat.Custom, CustomFormat = "dd/MM/yyyy HH:mm", Enabled = false };
        IWin32Window parent;

        public TimerRunOption()
        {
            Name = "TimerRunOption";
            AutoSize = true;
            TimerRunCheckBox.Text = SettingsFile.BaseSettings.GetString("MSG1916");
            // Ticking enables the picker and asks the hosting page to refresh; before Initialize,
            // or under a host that is not a GenericSetupPage, only the picker changes.
            TimerRunCheckBox.CheckedChanged += (sender, e) =>
            {
                TimerRunTimeBox.Enabled = TimerRunCheckBox.Checked;
                if (parent is GenericSetupPage) (parent as GenericSetupPage).RefreshControls();
            };
            Controls.Add(TimerRunCheckBox);
            Controls.Add(TimerRunTimeBox);
        }

        public DateTime TimerRunTime
        {
            get { return TimerRunTimeBox.Value; }
            // DateTimePicker rejects values outside its MinDate and MaxDate, so an impossible time
            // falls back to the current time instead of failing.
            set { try { TimerRunTimeBox.Value = value; } catch (ArgumentOutOfRangeException) { TimerRunTimeBox.Value = DateTime.Now; } }
        }

        /// <summary>Shows Text in place of the time while the logger's own timer time is not known.</summary>
        public void ToggleIndeterminateTimerTime(bool Indeterminate, string Text)
        {
            // Single quotes make Text literal in the custom format, so the box shows it in place
            // of the date while Value stays unchanged.
            TimerRunTimeBox.CustomFormat = Indeterminate ? "'" + Text + "'" : "dd/MM/yyyy HH:mm";
        }

        MicroXDevice.UnitFunctionalityEnum IOptionControl.Type { get { return MicroXDevice.UnitFunctionalityEnum.TimerRun; } }
        bool IOptionControl.Checked { get { return TimerRunCheckBox.Checked; } set { TimerRunCheckBox.Checked = value; } }
        bool IOptionControl.Enabled { get { return Enabled; } set { Enabled = value; } }

        bool IOptionControl.Validate(out string errorMsg)
        {
            errorMsg = string.Empty;
            // A timed start must lie in the future. An unticked box always passes, and an empty
            // message doubles as the success flag.
            if (TimerRunCheckBox.Checked && TimerRunTimeBox.Value <= DateTime.Now) errorMsg = SettingsFile.BaseSettings.GetString("MSG1353");
            return errorMsg == string.Empty;
        }

        /// <summary>
        /// Only the parent is kept; the device is not used.
        /// </summary>
        void IOptionControl.Initialize(MicroXDevice device, IWin32Window parent) { this.parent = parent; }
    }

    /// <summary>Lets the logger sleep between samples.</summary>
    public class DeepSleepCheckBox : CheckBox, IOptionControl
    {
        public DeepSleepCheckBox()
        {
            Text = SettingsFile.BaseSettings.GetString("MSG1918");
            Name = "DeepSleepCheckBox";
            AutoSize = true;
        }

        MicroXDevice.UnitFunctionalityEnum IOptionControl.Type { get { return MicroXDevice.UnitFunctionalityEnum.DeepSleep; } }
        bool IOptionControl.Checked { get { return Checked; } set { Checked = value; } }
        bool IOptionControl.Enabled { get { return Enabled; } set { Enabled = value; } }
        /// <summary>
        /// Deep sleep needs no checks and no setup.
        /// </summary>
        bool IOptionControl.Validate(out string errorMsg) { errorMsg = string.Empty; return true; }
        void IOptionControl.Initialize(MicroXDevice device, IWin32Window parent) { }
    }
}
