/*
 * Edits one sensor input: an enable check box, a sensor-type drop-down or a read-only text box, an
 * alarm check box, and low/high alarm boxes inside a panel. The constructor stores the device and
 * the owner's callbacks, then runs UpdateStatus, which chains the units, checked-state and alarm
 * refreshes. Changing the enable box calls UpdateSensorCheckBox and OnSensorSelected back into the
 * owner, and a failed ValidateContent calls ShowSensorTab. Alarm values in SensorInfo are in
 * Celsius; the boxes show Fahrenheit when that flag is set. ControlException carries the control
 * that a validation message is anchored to.
 */
namespace DorbeRio.Forms.Common.Setup
{
    using System;
    using System.Linq;
    using System.Globalization;
    using System.Windows.Forms;

    using DataNetBase;
    using DataNetBase.Sensors;
    using AuxiliaryLibrary.Tools;
    using DorbeRio.Devices;
    using DorbeRio.Settings;

    public partial class SensorControl : UserControl, ISetupControl
    {
        /// <summary>
        /// Invoked with this control each time the enable check box's handler runs, including the
        /// explicit runs from UpdateStatus.
        /// </summary>
        protected OnSensorSelectedDelegate OnSensorSelected;
        /// <summary>
        /// Replaced by the selected drop-down item whenever the selection changes, so it can differ
        /// from OriginalSensorInfo.
        /// </summary>
        private SensorInformation _SensorInfo;
        public SensorInformation SensorInfo
        {
            get
            {
                return this._SensorInfo;
            }
            set
            {
                this._SensorInfo = value;
            }
        }
        /// <summary>
        /// Set once in the constructor and never follows the drop-down.
        /// </summary>
        public readonly SensorInformation OriginalSensorInfo;
        /// <summary>
        /// Assigned only when the drop-down is shown; otherwise it keeps the enum's default value.
        /// </summary>
        internal readonly ExternalSensorTypeEnum OriginalSensorType;
        public bool Fahrenheit
        {
            get;
            protected set;
        }

        public bool CheckBoxEnabled
        {
            get { return this.SensorName.Enabled; }
        }

        /// <summary>
        /// Set to NoSensor in the constructor when the drop-down is shown.
        /// </summary>
        internal ExternalSensorTypeEnum PreviousSensorType
        {
            get;
            set;
        }

        /// <summary>
        /// ValidateContent invokes this before showing its tooltip.
        /// </summary>
        public ShowSensorTabDelegate ShowSensorTab;


        public bool Checked
        {
            get
            {
                return this.SensorName.Checked;
            }
            set
            {
                this.SensorName.Checked = value;
            }
        }

        /// <summary>
        /// The constructor sets this to string.Empty, and the Units setter tests for that value.
        /// </summary>
        protected string _Units;

        public string Units
        {
            get
            {
                return this._Units;
            }
            set
            {
                // While units are empty, any value is accepted; after that, "None" is ignored. For
                // example, "%" followed by "None" keeps "%", while "None" on an empty value shows
                // "[None]" on both labels.
                if (this._Units == string.Empty || value != "None")
                {
                    this._Units = value;
                    this.UnitsLabel.Text = this.AlarmUnitLabel.Text = this.FormattedUnits;
                }
            }
        }

        public string DisplayName
        {
            get
            {
                return this.SensorName.Text;
            }
            set
            {
                this.SensorName.Text = value;
                // Moves the units label to the right edge of the check box at its current width,
                // keeping the label's vertical position.
                this.UnitsLabel.Location = new System.Drawing.Point(this.SensorName.Location.X + this.SensorName.Width, this.UnitsLabel.Location.Y);
            }
        }

        /// <summary>
        /// The flag is kept in Tag because Visible is also toggled by ComboBoxSelectable and
        /// InitializeSensorTypeSelection; a null Tag converts to false.
        /// </summary>
        public bool ShowSensorComboBox
        {
            get
            {
                return Convert.ToBoolean(this.SensorTypeComboBox.Tag);
            }
            set
            {
                this.SensorTypeComboBox.Visible = value;
                this.SensorTypeComboBox.Tag = value;
            }
        }

        protected bool ComboBoxSelectable
        {
            get
            {
                return this.SensorTypeComboBox.Visible;
            }
            set
            {
                // Does nothing when no drop-down is shown; otherwise it swaps the drop-down with
                // the read-only text box, which shows the selected sensor's Text.
                if (!this.ShowSensorComboBox) return;
                this.SensorTypeComboBox.Visible = value;
                this.SingleSensorTextBox.Visible = !value;
                if (this.SensorTypeComboBox.SelectedItem != null)
                    this.SingleSensorTextBox.Text = (this.SensorTypeComboBox.SelectedItem as SensorInformation).Text;
            }
        }

        public string FormattedUnits
        {
            get
            {
                return this.Units != string.Empty ? ("[" + this.Units + "]") : string.Empty;
            }
        }

        protected MicroXDevice deviceInfo;

        /// <summary>
        /// Kept so that the Load handler can apply the constructor's value again.
        /// </summary>
        private bool _ComboBoxSelectable;

        internal ExternalSensorTypeEnum SelectedSensorType
        {
            get
            {
                // Returns 0 when no drop-down is shown; otherwise the getter expects an item to be
                // selected.
                if (this.ShowSensorComboBox)
                    return this.deviceInfo.GetExternalSensorType(((SensorInformation)this.SensorTypeComboBox.SelectedItem).SensorType);
                else return 0;
            }
            set
            {
                if (this.ShowSensorComboBox)
                {
                    // The device maps the type to a SensorInformation, and Select then finds the
                    // matching drop-down item.
                    SensorInformation SensorInfo = this.deviceInfo.GetBySensorType(value);
                    this.Select(SensorInfo);
                }
            }
        }

        internal SystemSensorInformation SelectedSensor
        {
            get
            {
                if (this.ShowSensorComboBox)
                    return (SystemSensorInformation)this.SensorTypeComboBox.SelectedItem;
                else
                    return null;
            }
            set
            {
                if (this.ShowSensorComboBox)
                {
                    // Every drop-down item must be a SystemSensorInformation for this cast; if
                    // Find returns no match, the selection stays as it is.
                    SystemSensorInformation Info = (SystemSensorInformation)SensorInformation.Find(value, this.SensorTypeComboBox.Items.Cast<SystemSensorInformation>().ToArray());
                    if (Info != null)
                    {
                        this.Select(Info);
                    }
                }
            }
        }

        public string LowAlarm
        {
            get
            {
                return this.AlarmLowBox.Text;
            }
            set
            {
                try
                {
                    // For temperature sensors the value is read as Celsius, converted when
                    // Fahrenheit is set, and formatted with up to six decimals. For example, "0"
                    // shows "32" in Fahrenheit and "20.50" shows "20.5" in Celsius. Other sensors
                    // show the text unchanged, and any conversion error leaves the box as it was.
                    if (this.SensorInfo.IsTemperatureSensor())
                        this.AlarmLowBox.Text = (this.Fahrenheit && this.SensorInfo.IsTemperatureSensor()) ? TemperatureConverter.CelsiusToFahrenheit(value).ToString("0.######") : Convert.ToDouble(value).ToString("0.######");
                    else
                        this.AlarmLowBox.Text = value;
                }
                catch (Exception)
                {
                }
            }
        }

        public string HighAlarm
        {
            get
            {
                return this.AlarmHighBox.Text;
            }
            set
            {
                try
                {
                    // Uses the same Celsius-input rules as LowAlarm.
                    if (this.SensorInfo.IsTemperatureSensor())
                        this.AlarmHighBox.Text = (this.Fahrenheit && this.SensorInfo.IsTemperatureSensor()) ? TemperatureConverter.CelsiusToFahrenheit(value).ToString("0.######") : Convert.ToDouble(value).ToString("0.######");
                    else
                        this.AlarmHighBox.Text = value;
                }
                catch (Exception)
                {
                }
            }
        }

        public bool AlarmActivated
        {
            get
            {
                return this.AlarmCheckBox.Checked;
            }
            set
            {
                this.AlarmCheckBox.Checked = value;
            }
        }

        public SensorControl(MicroXDevice deviceInfo, SensorInformation SensorInfo, OnSensorSelectedDelegate OnSensorSelected, ShowSensorTabDelegate ShowSensorTab, bool Fahrenheit, bool ShowSensorComboBox, bool ComboBoxSelectable, UpdateSensorCheckBoxDelegate UpdateSensorCheckBox)
        {
            this._Units = string.Empty;
            this.InitializeComponent();
            // This must be assigned before Checked is set below, because the enable box's handler
            // invokes it.
            this.UpdateSensorCheckBox = UpdateSensorCheckBox;
            this.deviceInfo = deviceInfo;
            this.Fahrenheit = Fahrenheit;
            this.ShowSensorComboBox = ShowSensorComboBox;
            this._ComboBoxSelectable = ComboBoxSelectable;
            this.SensorInfo = SensorInfo;
            this.OriginalSensorInfo = SensorInfo;
            if (ShowSensorComboBox)
            {
                DisplayName = SettingsFile.BaseSettings.GetString("MSG068");
                PreviousSensorType = ExternalSensorTypeEnum.NoSensor;
                // The device maps the initial sensor's type to an external sensor type.
                OriginalSensorType = deviceInfo.GetExternalSensorType(SensorInfo.SensorType);
            }
            else
                this.DisplayName = SensorInfo.Text;
            this.Name = ((SensorIndexEnum)SensorInfo.SensorInput).ToString();
            this.OnSensorSelected = OnSensorSelected;
            this.Checked = SensorInfo.ActiveSensor;
            this.ShowSensorTab = ShowSensorTab;
            // Refreshes the alarm state, units, checked state and alarm boxes from the initial
            // SensorInfo.
            this.UpdateStatus();
            this.ComboBoxSelectable = ComboBoxSelectable;
            // When this flag is set, the drop-down and alarm refresh runs here; otherwise the Load
            // handler runs it, so it happens once either way.
            if (DataNetBase.Settings.SettingsFile.BaseSettings.JalneriaVersion)
            {
                if (ShowSensorComboBox && this.SensorTypeComboBox.SelectedItem != null) this.SensorTypeComboBox_SelectedIndexChanged(null, null);
                this.AlarmCheckBox_CheckedChanged(null, null);
                this.ComboBoxSelectable = ComboBoxSelectable;
            }
        }

        private void SensorControl_Load(object sender, EventArgs e)
        {
            if (!DataNetBase.Settings.SettingsFile.BaseSettings.JalneriaVersion)
            {
                // This is the same refresh as the constructor's flagged branch, here deferred
                // until the control loads.
                if (ShowSensorComboBox && this.SensorTypeComboBox.SelectedItem != null) this.SensorTypeComboBox_SelectedIndexChanged(null, null);
                this.AlarmCheckBox_CheckedChanged(null, null);
                this.ComboBoxSelectable = this._ComboBoxSelectable;
            }
        }

        private void UpdateStatus()
        {
            // Setting this first may already raise the alarm handler; the explicit UpdateAlarm at
            // the end repeats it once the units and checked state are current.
            this.AlarmActivated = this.SensorInfo.AlarmEnabled;
            this.UpdateUnits();
            this.UpdateCheckedState();
            this.UpdateAlarm();
        }

        private void UpdateAlarm()
        {
            this.AlarmCheckBox_CheckedChanged(null, null);
        }

        private void UpdateCheckedState()
        {
            this.SensorName_CheckedChanged(null, null);
        }

        private void UpdateUnits()
        {
            // Temperature sensors use the Celsius or Fahrenheit symbol for the current flag; other
            // sensors use their own unit.
            if (this.SensorInfo.IsTemperatureSensor())
                this.Units = this.Fahrenheit ? SensorInformation.Fahrenheit : SensorInformation.Celsius;
            else this.Units = this.SensorInfo.SensorUnit;
        }
        public void AddSensorType(SensorInformation sensor, bool selected)
        {
            // A user-defined sensor is a duplicate if it matches by SameUserDefinedSensorType, and
            // any other sensor if it matches by SameNonDefinedSensorType. A duplicate returns
            // early and is not selected, even when selected is true.
            foreach (SensorInformation SensorInfo in this.SensorTypeComboBox.Items)
                if (sensor.UserDefinedSensor)
                {
                    if (sensor.SameUserDefinedSensorType(SensorInfo))
                        return;
                }
                else if (sensor.SameNonDefinedSensorType(SensorInfo))
                    return;

            SensorTypeComboBox.Items.Add(sensor);
            if (selected)
            {
                this.SensorTypeComboBox.SelectedItem = sensor;
            }
        }

        public void InitializeSensorTypeSelection()
        {
            if (ShowSensorComboBox && SensorTypeComboBox.Items.Count > 0)
            {
                // Starts at index 0 and moves to the last NotConnectedSensor item; for example,
                // items [A, NotConnected, B] end on index 1.
                SensorTypeComboBox.SelectedIndex = 0;
                int i = 0;
                foreach (SensorInformation SensorInfo in SensorTypeComboBox.Items)
                {
                    if (SensorInfo.SensorType == SensorTypeEnum.NotConnectedSensor)
                        SensorTypeComboBox.SelectedIndex = i;
                    i++;
                }
            }
            // Hides the drop-down in every case, but Tag is unchanged, so ShowSensorComboBox keeps
            // its value.
            SensorTypeComboBox.Visible = false;
        }

        public void UpdateTemperatureUnit(bool Fahrenheit)
        {
            // The flag is stored first so that the alarm setters below already use the new unit.
            this.Fahrenheit = Fahrenheit;
            if (this.SensorInfo.IsTemperatureSensor())
            {
                string NewUnits = Fahrenheit ? SensorInformation.Fahrenheit : SensorInformation.Celsius;
                if (NewUnits != this.Units)
                {
                    Units = NewUnits;
                    // Switching to Fahrenheit passes the text back into the setter, which reads it
                    // as Celsius, so "20" becomes "68". Switching to Celsius converts first, so
                    // "68" becomes "20".
                    LowAlarm = Fahrenheit ? LowAlarm : TemperatureConverter.FahrenheitToCelsius(LowAlarm).ToString();
                    HighAlarm = Fahrenheit ? HighAlarm : TemperatureConverter.FahrenheitToCelsius(HighAlarm).ToString();
                }
            }
        }

        public void EnableCheckBox(bool Enable)
        {
            this.SensorName.Enabled = Enable;
        }

        private void InitializeAlarms(bool AlarmEnabled)
        {
            if (AlarmEnabled)
            {
                float HighAlarmValue = this.SensorInfo.HighAlarmValue;
                float LowAlarmValue = this.SensorInfo.LowAlarmValue;
                // Equal limits mean no alarm range was set, so the sensor's full range is used.
                // Then each bound is clamped on its own. With a minimum of -40, a maximum of 100,
                // a high of 10 and a low of 20, high becomes 100 because 10 <= 20, and low stays
                // 20 because it is now below high.
                if (HighAlarmValue == LowAlarmValue)
                {
                    HighAlarmValue = this.SensorInfo.SensorMaximum;
                    LowAlarmValue = this.SensorInfo.SensorMinimum;
                }
                if (HighAlarmValue > this.SensorInfo.SensorMaximum || HighAlarmValue <= LowAlarmValue)
                    HighAlarmValue = this.SensorInfo.SensorMaximum;
                if (LowAlarmValue < this.SensorInfo.SensorMinimum || HighAlarmValue <= LowAlarmValue)
                    LowAlarmValue = this.SensorInfo.SensorMinimum;
                this.HighAlarm = HighAlarmValue.ToString("0.######");
                this.LowAlarm = LowAlarmValue.ToString("0.######");
            }

            else
            {
                // AlarmEnabled is false in this branch, so Range is always applied. With a minimum
                // of -40, a maximum of 100 and a range of 140, the boxes get -180 and 240, passed
                // through the Celsius-input setters.
                this.LowAlarm = (this.SensorInfo.SensorMinimum - (AlarmEnabled ? 0 : this.SensorInfo.Range)).ToString();
                this.HighAlarm = (this.SensorInfo.SensorMaximum + (AlarmEnabled ? 0 : this.SensorInfo.Range)).ToString();
            }
        }

        private UpdateSensorCheckBoxDelegate UpdateSensorCheckBox;
        private void SensorName_CheckedChanged(object sender, EventArgs e)
        {
            this.UpdateSensorCheckBox.Invoke();
            // The owner callback runs first, then the alarm box and drop-down are enabled to match
            // the check box. Unchecking clears the alarm box, which hides the panel through its
            // own handler.
            this.AlarmCheckBox.Enabled = this.SensorTypeComboBox.Enabled = this.SensorName.Checked;
            if (!this.SensorName.Checked)
                this.AlarmActivated = false;
            this.OnSensorSelected.Invoke(this);
        }

        private void AlarmCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Each run resets both alarm boxes from SensorInfo, replacing anything the user typed.
            this.AlarmPanel.Visible = this.AlarmActivated;
            this.InitializeAlarms(this.AlarmActivated);
        }

        private void AlarmBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            this.ValidateKey(ref e);
        }
        private void ValidateKey(ref KeyPressEventArgs e)
        {
            string Char = e.KeyChar.ToString();
            // A key is suppressed unless it is the current negative sign, the current or invariant
            // decimal separator, Escape, Return, or a character that Validation.ValidateKey
            // accepts.
            if (Char != NumberFormatInfo.CurrentInfo.NegativeSign && Char != NumberFormatInfo.CurrentInfo.NumberDecimalSeparator && Char != NumberFormatInfo.InvariantInfo.NumberDecimalSeparator && e.KeyChar != Convert.ToChar(Keys.Escape) && e.KeyChar != Convert.ToChar(Keys.Return) && !AuxiliaryLibrary.Tools.Validation.ValidateKey((byte)e.KeyChar))
            {
                e.Handled = true;
            }
        }

        private void AlarmLowBox_Leave(object sender, EventArgs e)
        {
            // The text is passed in the displayed unit, which is Fahrenheit when that flag is set.
            this.SensorInfo.VerifyLowAlarm(this.AlarmLowBox.Text);
        }

        private void AlarmHighBox_Leave(object sender, EventArgs e)
        {
            this.SensorInfo.VerifyHighAlarm(this.AlarmHighBox.Text);
        }

        private void SensorTypeComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A null selection sets SensorInfo to null and skips the refresh.
            this.SensorInfo = this.SensorTypeComboBox.SelectedItem as SensorInformation;
            if (this.SensorInfo != null)
            {
                this.UpdateUnits();
                this.UpdateAlarm();
            }
        }

        public void Select(SensorInformation SensorInfo)
        {
            // Only the first matching item is selected. Setting SelectedItem raises the selection
            // handler, which replaces SensorInfo before UpdateStatus runs. With no match, nothing
            // changes.
            foreach (SensorInformation Sensor in this.SensorTypeComboBox.Items)
                if (SensorInfo.UserDefinedSensor)
                {
                    if (SensorInfo.SameUserDefinedSensorType(Sensor))
                    {
                        this.SensorTypeComboBox.SelectedItem = Sensor;
                        this.UpdateStatus();
                        break;
                    }
                }
                else if (SensorInfo.SameNonDefinedSensorType(Sensor))
                {
                    this.SensorTypeComboBox.SelectedItem = Sensor;
                    this.UpdateStatus();
                    break;
                }
        }

        public bool ValidateContent()
        {
            try
            {
                // Limits are stored in Celsius and converted to the displayed unit, so a maximum
                // of 100 becomes 212 in Fahrenheit.
                decimal MaximumTemperature = (this.Fahrenheit && this.SensorInfo.IsTemperatureSensor()) ? (decimal)TemperatureConverter.CelsiusToFahrenheit(SensorInfo.SensorMaximum) : (decimal)this.SensorInfo.SensorMaximum;
                decimal MinimumTemperature = (this.Fahrenheit && this.SensorInfo.IsTemperatureSensor()) ? (decimal)TemperatureConverter.CelsiusToFahrenheit(SensorInfo.SensorMinimum) : (decimal)this.SensorInfo.SensorMinimum;
                if (this.AlarmActivated)
                {
                    decimal LowAlarm;
                    try
                    {
                        // Parsing uses the current culture.
                        LowAlarm = Convert.ToDecimal(this.AlarmLowBox.Text);
                    }
                    catch (Exception)
                    {
                        throw new ControlException("Invalid value", this.AlarmLowBox);
                    }
                    decimal HighAlarm;
                    try
                    {
                        HighAlarm = Convert.ToDecimal(this.AlarmHighBox.Text);
                    }
                    catch (Exception)
                    {
                        throw new ControlException("Invalid value", this.AlarmHighBox);
                    }
                    // Checks run in a fixed order: maximum, then minimum, then high above low.
                    // Only the first failure is reported.
                    if (HighAlarm > MaximumTemperature)
                        throw new ControlException("Value cannot exceed the maximum for this sensor (" + MaximumTemperature.ToString() + ")", this.AlarmHighBox);
                    else if (LowAlarm < MinimumTemperature)
                        throw new ControlException("Value cannot be less than the minimum for this sensor (" + MinimumTemperature.ToString() + ")", this.AlarmLowBox);
                    else if (HighAlarm <= LowAlarm)
                        throw new ControlException("Value must be lower than the alarm high", this.AlarmLowBox);
                }

                if (this.ShowSensorComboBox)
                    if (this.SensorTypeComboBox.SelectedItem == null)
                        throw new ControlException("Please select a sensor", this.SensorTypeComboBox);
                return true;
            }
            catch (ControlException exp)
            {
                // The tab is shown before the message, which appears beside the offending control
                // for three seconds.
                this.ShowSensorTab.Invoke();
                this.ToolTipInfo.Show(exp.Message, exp.Control, 3 * 1000);
                return false;
            }
        }
    }

    /// <summary>
    /// Carries the control that a validation message belongs to.
    /// </summary>
    public class ControlException : Exception
    {
        public Control Control
        {
            get;
            private set;
        }

        public ControlException(string ExceptionString, Control Control) : base(ExceptionString)
        {
            this.Control = Control;
        }
    }
}
