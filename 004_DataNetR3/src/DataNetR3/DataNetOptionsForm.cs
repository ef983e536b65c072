/*
 * Shows the program options, filled from the current settings, and writes them back when OK or
 * Apply is pressed. Apply also raises ApplyChangesEvent so the listener can act on the new values
 * at once. The GSM fields are written back only when one of them differs from the stored value,
 * and that sets a flag that the caller reads through GetGSMSettingsWereChanged. The owner reports
 * the modem state through GSMConnectionStateChange, and Test SMS raises TestEvent with the first
 * stored contact.
 */
using System;
using System.Windows.Forms;
using DataNetBase;
using DataNetBase.Devices;

namespace DataNetR3
{
    /// <summary>
    /// The program options: units, map background, data save interval, reports folder, log file
    /// and the GSM modem for SMS alarms.
    /// </summary>
    internal class DataNetOptionsForm : SimpleDialog
    {
        internal delegate void TestEventHandler(object sender, TestEventArgs e);
        internal delegate void ApplyChangesEventHandler(object sender, EventArgs e);
        internal event TestEventHandler TestEvent;
        internal event ApplyChangesEventHandler ApplyChangesEvent;
        /// <summary>
        /// Each control is created once with its fixed text and limits; the constructor only sets
        /// values and adds them to the body in display order.
        /// </summary>
        private readonly CheckBox CelsiusCheckBox = new CheckBox { Text = "°C", AutoSize = true }, LogFileCheckBox = new CheckBox { Text = "Log file", AutoSize = true };
        /// <summary>
        /// Bound to the values of PictureBoxSizeMode, so SelectedItem is a boxed enum value that
        /// Store casts back.
        /// </summary>
        private readonly ComboBox BackgroundComboBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, DataSource = Enum.GetValues(typeof(PictureBoxSizeMode)) };
        /// <summary>
        /// Minutes from 1 to 1440, i.e. at most one day between saves.
        /// </summary>
        private readonly NumericUpDown SaveMinutes = new NumericUpDown { Minimum = 1, Maximum = 1440 };
        private readonly TextBox ReportsFolderTextBox = new TextBox { Width = 300 };
        private readonly CheckBox GSMCheckBox = new CheckBox { Text = "GSM modem", AutoSize = true };
        /// <summary>
        /// Port 1 to 256 and baud rate 1200 to 921600, with 9600 until the settings supply a value.
        /// </summary>
        private readonly NumericUpDown GSMPort = new NumericUpDown { Minimum = 1, Maximum = 256 }, GSMBaudRate = new NumericUpDown { Minimum = 1200, Maximum = 921600, Value = 9600 };
        private readonly Label GSMStateLabel = new Label { AutoSize = true };
        /// <summary>
        /// Once set by Store, the flag stays true for the life of the dialog, even if a later Store
        /// finds no change.
        /// </summary>
        private bool GSMSettingsWereChanged;

        internal DataNetOptionsForm(DeviceList<GenericLogger> DataDeviceList) : base(SettingsFile.BaseSettings.ProductName, 380, 460)
        {
            CelsiusCheckBox.Checked = SettingsFile.BaseSettings.CelsiusMode;
            LogFileCheckBox.Checked = SettingsFile.DataNetSettings.EnableLogFile;
            // The stored interval is in milliseconds and is divided by 60000 with integer
            // division, e.g. 300000 gives 5 and 90000 gives 1; Math.Max lifts 0 to 1, because a
            // Value below the control's Minimum throws.
            SaveMinutes.Value = Math.Max(1, SettingsFile.DataNetSettings.SaveTimerInterval / 60000);
            ReportsFolderTextBox.Text = ReportsInfoFile.DataNetReportsInfoFile.NewReportsFolderPath;
            GSMInformation GSM = SettingsFile.BaseSettings.GSMInfo;
            // With no GSM settings object the GSM controls keep their defaults; the Math.Max calls
            // keep stored zeros inside the controls' minimums.
            if (GSM != null) { GSMCheckBox.Checked = GSM.GSMEnabled; GSMPort.Value = Math.Max(1, GSM.PortNumber); GSMBaudRate.Value = Math.Max(1200, GSM.BaudRate); }
            Button TestButton = new Button { Text = "Test SMS", AutoSize = true }, ApplyButton = new Button { Text = "Apply" };
            TestButton.Click += (s, e) =>
            {
                // The event is raised only when someone handles it and at least one contact
                // exists; the test goes to the first contact.
                if (TestEvent != null && SettingsFile.BaseSettings.ContactsInfoList.Count > 0)
                    TestEvent(this, new TestEventArgs(false, SettingsFile.BaseSettings.ContactsInfoList[0]));
            };
            ApplyButton.Click += (s, e) => Apply();
            // OKBtn comes from SimpleDialog; it stores the values, while Apply also notifies the
            // listener.
            OKBtn.Click += (s, e) => Store();
            Body.Controls.AddRange(new Control[] { CelsiusCheckBox, BackgroundComboBox, Caption("Save data every (minutes)"), SaveMinutes, Caption("Reports folder"), ReportsFolderTextBox,
                LogFileCheckBox, GSMCheckBox, Caption("COM port"), GSMPort, Caption("Baud rate"), GSMBaudRate, GSMStateLabel, TestButton, ApplyButton });
            // The stored background mode is selected when the form loads instead of in the
            // constructor, once the combo box shows its bound enum values.
            Load += (s, e) => BackgroundComboBox.SelectedItem = SettingsFile.DataNetSettings.MapViewBackgroundSizeMode;
        }

        private void Store()
        {
            SettingsFile.BaseSettings.CelsiusMode = CelsiusCheckBox.Checked;
            SettingsFile.DataNetSettings.EnableLogFile = LogFileCheckBox.Checked;
            // With nothing selected, the stored background mode is left as it was.
            if (BackgroundComboBox.SelectedItem != null) SettingsFile.DataNetSettings.MapViewBackgroundSizeMode = (PictureBoxSizeMode)BackgroundComboBox.SelectedItem;
            // Minutes back to milliseconds, e.g. 5 becomes 300000.
            SettingsFile.DataNetSettings.SaveTimerInterval = (int)SaveMinutes.Value * 60000;
            ReportsInfoFile.DataNetReportsInfoFile.NewReportsFolderPath = ReportsFolderTextBox.Text;
            GSMInformation GSM = SettingsFile.BaseSettings.GSMInfo;
            // The GSM fields are written, and the flag set, only when a settings object exists and
            // at least one of enabled, port or baud rate differs.
            if (GSM != null && (GSM.GSMEnabled != GSMCheckBox.Checked || GSM.PortNumber != (int)GSMPort.Value || GSM.BaudRate != (int)GSMBaudRate.Value))
            {
                GSM.GSMEnabled = GSMCheckBox.Checked;
                GSM.PortNumber = (int)GSMPort.Value;
                GSM.BaudRate = (int)GSMBaudRate.Value;
                GSMSettingsWereChanged = true;
            }
        }

        private void Apply()
        {
            // Store runs first so that the handlers of ApplyChangesEvent read the new settings.
            Store();
            if (ApplyChangesEvent != null) ApplyChangesEvent(this, EventArgs.Empty);
        }

        internal bool GetGSMSettingsWereChanged() { return GSMSettingsWereChanged; }

        internal void GSMConnectionStateChange(bool Connected)
        {
            // Only the label changes; the stored GSM settings are not touched.
            GSMStateLabel.Text = Connected ? "GSM modem connected" : "GSM modem not connected";
        }
    }
}
