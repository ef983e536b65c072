/*
 * Lets a user calibrate one sensor of a connected data logger, by a single offset or by two
 * reference points, and reset or save that calibration. The constructor snapshots the device
 * setup, fills the sensor list from the system sensor list filtered by device type, and starts
 * with the calibration controls disabled. Choosing a sensor rebuilds the input list, and choosing
 * an input rebuilds the offset and point fields. UpdateOnlineData receives live device text and
 * enables sending only when the matching device sensor slot is active and of the chosen type.
 * SetupButton_Click sends a temporary logger setup for the chosen sensor, and closing the form
 * sends the snapshot back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Text;
using DataNetAPI;
using DataNetBase.Devices;
using DataNetBase.Sensors;
using DataNetBase.Settings;
using SettingsFile = DataNetBase.Settings.SettingsFile;
using DataNetBase.Forms;
using CFR;

namespace DataNetBase
{
    /// <summary>
    /// Summary description for CalibrationForm.
    /// </summary>
    public partial class CalibrationForm : CustomForm
    {
        /// <summary>
        /// Text of the "all inputs" entry. InitializeInputList puts it first in the input list, and
        /// InputComboBox_SelectedIndexChanged compares the selected item against it to set
        /// AllInputs, so both must use this same string.
        /// </summary>
        private string AllText = SettingsFile.BaseSettings.GetString("MSG680");

        /// <summary>
        /// Device being calibrated. Every calibration, setup, reset and restore call goes through
        /// it.
        /// </summary>
        public DataNetDevice CurrentDataNetDeviceInfo;

        /// <summary>
        /// True while the input list shows the AllText entry. Clearing the input list for
        /// single-channel sensors leaves this and SelectedInputIndex at the values from the last
        /// input selection.
        /// </summary>
        private bool AllInputs;
        private int SelectedSensorIndex;
        /// <summary>
        /// Zero-based input number, 0 to 3, taken from the input list; it is 0 when AllInputs is
        /// set.
        /// </summary>
        private int SelectedInputIndex;
        /// <summary>
        /// Offset read from the offset box in GoCalibrate, converted to Celsius for temperature
        /// sensors shown in Fahrenheit.
        /// </summary>
        private float NewOffset;

        /// <summary>
        /// Sensor chosen in the sensor list. It is null until UpdateByChosenSensor runs, and
        /// several methods re-read it from the list before using it.
        /// </summary>
        public SensorInformation ComboSensorInfo;

        public List<CalibrationParameters> NewCalibrationParameters;

        /// <summary>
        /// Device setup captured at construction; RestoreDeviceInfoSetup sends it back when the
        /// form closes.
        /// </summary>
        public SetupCommandParameters SetupCommandParametersBackup;

        /// <summary>
        /// Raised only from SetupButton_Click, and only when PrintDEBUGMessages is on, to pass
        /// debug text to listeners.
        /// </summary>
        internal delegate void InfoMessageEventHandler(object sender, InfoMessageEventArgs e);
        internal event InfoMessageEventHandler InfoMessageEvent;

        public CalibrationForm(DataNetDevice DataNetDeviceInfo)
        {
            CurrentDataNetDeviceInfo = DataNetDeviceInfo;

            InitializeComponent();

            this.CancelButton = FormCloseButton;

            // Devices that are not DaqLink get their full network name appended to the window
            // title.
            if (!DataNetDeviceInfo.IsDaqLink)
            {
                this.Text = this.Text + "                         " + DataNetDeviceInfo.NetworkNameFullString;
            }

            this.Icon = SettingsFile.BaseSettings.GetIcon();

            if (CurrentDataNetDeviceInfo != null)
            {
                ComboSensorInfo = null;
                NewCalibrationParameters = null;

                // The snapshot is taken before the user can press Setup, so it holds the device
                // state as it was when the form opened.
                BackupDeviceInfoSetup();

                // Filling the list selects its first sensor, which fires the selection handlers
                // and builds the input list and calibration fields.
                InitializeSensorsList();

                // Sending stays off until UpdateOnlineData sees an active device sensor that
                // matches the chosen one.
                SendButton.Enabled = CalibrationGroupBox.Enabled = false;
                ApplyCustomForm(this);

                // Both top group boxes are placed 5 pixels below the custom title bar, after
                // ApplyCustomForm has set up the form.
                groupBox2.Top = TitleBarHeight + 5;

                LoggerDataGroupBox.Top = TitleBarHeight + 5;
            }
        }

        /// <summary>
        /// Builds the setup that is restored on close. It clears bit 0 of DataLoggerMode, which
        /// SetupButton_Click sets, forces TC compensation on and calibration run mode off, then
        /// copies the existing sensors at device list positions 2 to 5 into setup slots 0 to 3.
        /// </summary>
        private void BackupDeviceInfoSetup()
        {
            SetupCommandParametersBackup = new SetupCommandParameters(CurrentDataNetDeviceInfo);
            SetupCommandParametersBackup.DataLoggerMode = (byte)(SetupCommandParametersBackup.DataLoggerMode & 0xfe);
            SetupCommandParametersBackup.TCCompensationOn = true;
            SetupCommandParametersBackup.CalibrationRunMode = false;

            if (CurrentDataNetDeviceInfo.SensorInfoList != null)
            {
                // Device positions 0 and 1 hold the single-channel sensors (internal temperature
                // or DO1, and internal humidity) and are not copied. For example,
                // SensorInfoList[3] goes to slot 1.
                for (byte i = 2; i < 6; i++)
                {
                    // A shorter device list copies only the positions it has. A list of 4 entries
                    // fills slots 0 and 1.
                    if (i < CurrentDataNetDeviceInfo.SensorInfoList.Count)
                    {
                        if (CurrentDataNetDeviceInfo.SensorInfoList[i].SensorExists)
                        {
                            SetupCommandParametersBackup.UpdateSensorParameters(CurrentDataNetDeviceInfo.SensorInfoList[i], (byte)(i - 2));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Called from CalibrationForm_FormClosing to undo setups sent by SetupButton_Click.
        /// </summary>
        private void RestoreDeviceInfoSetup()
        {
            CurrentDataNetDeviceInfo.Setup(SetupCommandParametersBackup);
        }

        /// <summary>
        /// Fills the sensor list with entries from SensorInformation.SystemSensorInfoList that the
        /// current device type can calibrate. The entries are kept as SystemSensorInformation
        /// objects, because every handler casts list items back to that type.
        /// </summary>
        private void InitializeSensorsList()
        {
            SensorListComboBox.Items.Clear();

            int k = 0;
            ArrayList ComboDataSource = new ArrayList();
            for (int i = 0; i < SensorInformation.SystemSensorInfoList.Count; i++)
            {
                // The DNL910/DNL920 loggers are served like these families: their internal
                // humidity is offered when they have one.
                if (CurrentDataNetDeviceInfo.DeviceType == DataNetAPI.DeviceTypeEnum.Gx || CurrentDataNetDeviceInfo.DeviceType == DataNetAPI.DeviceTypeEnum.G2 || CurrentDataNetDeviceInfo.DeviceType == DataNetAPI.DeviceTypeEnum.Gx1 || CurrentDataNetDeviceInfo.DeviceType == DataNetAPI.DeviceTypeEnum.VarioLog || CurrentDataNetDeviceInfo.DeviceType == DataNetAPI.DeviceTypeEnum.TTC || (CurrentDataNetDeviceInfo.DeviceType == DataNetAPI.DeviceTypeEnum.G22)
                    || CurrentDataNetDeviceInfo.DeviceType == DataNetAPI.DeviceTypeEnum.DNL910 || CurrentDataNetDeviceInfo.DeviceType == DataNetAPI.DeviceTypeEnum.DNL920 || CurrentDataNetDeviceInfo.DeviceType == DataNetAPI.DeviceTypeEnum.DNL910PA || CurrentDataNetDeviceInfo.DeviceType == DataNetAPI.DeviceTypeEnum.DNL920PA || CurrentDataNetDeviceInfo.IsDaqLink)
                {
						// In this family, external humidity, temperature, current, AI, RTD, Iout
						// and thermocouple types are always offered. Internal temperature is
						// offered only with a digital internal sensor, and internal humidity only
						// on G2, Gx and TTC or when the device reports one. Pressure and DO1 are
						// never offered here.
						if (SensorInformation.SystemSensorInfoList[i].SensorType == SensorTypeEnum.Humidity || SensorInformation.SystemSensorInfoList[i].SensorType == SensorTypeEnum.Temperature || SensorInformation.SystemSensorInfoList[i].SensorType == SensorTypeEnum.Current || SensorInformation.SystemSensorInfoList[i].SensorType == SensorTypeEnum.AI || SensorInformation.SystemSensorInfoList[i].SensorType == SensorTypeEnum.RTD || SensorInformation.SystemSensorInfoList[i].SensorType == SensorTypeEnum.Iout || SensorInformation.SystemSensorInfoList[i].SensorType == SensorTypeEnum.Thermocouple || (CurrentDataNetDeviceInfo.DigitalInternalTemperatureExists && SensorInformation.SystemSensorInfoList[i].SensorType == SensorTypeEnum.InternalTemperature) || ((CurrentDataNetDeviceInfo.DeviceType == DataNetAPI.DeviceTypeEnum.G2 || CurrentDataNetDeviceInfo.DeviceType == DataNetAPI.DeviceTypeEnum.Gx || CurrentDataNetDeviceInfo.DeviceType == DataNetAPI.DeviceTypeEnum.TTC || CurrentDataNetDeviceInfo.InternalHumidityExists) && SensorInformation.SystemSensorInfoList[i].SensorType == SensorTypeEnum.InternalHumidity))
						{
							ComboDataSource.Add(SensorInformation.SystemSensorInfoList[i]);
							k++;
						}
                }
                else if (CurrentDataNetDeviceInfo.DeviceType == DataNetAPI.DeviceTypeEnum.Mini100ExtTemperature)
                {
                    // Mini100ExtTemperature offers only its internal temperature and internal
                    // humidity.
                    if (SensorInformation.SystemSensorInfoList[i].SensorType == SensorTypeEnum.InternalTemperature || SensorInformation.SystemSensorInfoList[i].SensorType == SensorTypeEnum.InternalHumidity)
                    {
                        ComboDataSource.Add(SensorInformation.SystemSensorInfoList[i]);
                        k++;
                    }
                }
                else if (CurrentDataNetDeviceInfo.DeviceType == DataNetAPI.DeviceTypeEnum.Mini100ExtPressure)
                {
                    // Mini100ExtPressure offers only pressure.
                    if (SensorInformation.SystemSensorInfoList[i].SensorType == SensorTypeEnum.Pressure)
                    {
                        ComboDataSource.Add(SensorInformation.SystemSensorInfoList[i]);
                        k++;
                    }
                }
                else if (CurrentDataNetDeviceInfo.DeviceType == DataNetAPI.DeviceTypeEnum.Mini100ExtCurrent)
                {
                    // Mini100ExtCurrent offers only current.
                    if (SensorInformation.SystemSensorInfoList[i].SensorType == SensorTypeEnum.Current)
                    {
                        ComboDataSource.Add(SensorInformation.SystemSensorInfoList[i]);
                        k++;
                    }
                }
            }

            // Binding the list replaces the items cleared above. DisplayMember shows each entry's
            // Name property.
            SensorListComboBox.DataSource = ComboDataSource;
            SensorListComboBox.DisplayMember = "Name";
            // Selecting the first entry raises SelectedIndexChanged, which runs
            // UpdateByChosenSensor for that sensor.
            SensorListComboBox.SelectedIndex = 0;
        }

        /// <summary>
        /// Rebuilds the input choices. With both flags true the list is [AllText, "1", "2", "3",
        /// "4"], so list index 0 means all inputs and index n means input n. The sensor-slot
        /// mapping in GetLastSampleString and the related methods relies on that layout.
        /// </summary>
        private void InitializeInputList(bool AllInputsTogether, bool SeperateInputs)
        {
            InputComboBox.Items.Clear();
            // Single-channel sensors get an empty, disabled list. No selection event fires in that
            // case, so callers must run UpdateCalibrationFields themselves.
            if (!AllInputsTogether && !SeperateInputs)
            {
                InputLabel.Enabled = false;
                InputComboBox.Enabled = false;
            }
            else
            {
                InputLabel.Enabled = true;
                InputComboBox.Enabled = true;

                if (AllInputsTogether)
                {
                    InputComboBox.Items.Add(AllText);
                }

                if (SeperateInputs)
                {
                    for (int i = 1; i <= 4; i++)
                    {
                        InputComboBox.Items.Add(i.ToString());
                    }
                }

                // Selecting the first entry raises InputComboBox_SelectedIndexChanged, which sets
                // AllInputs and SelectedInputIndex and rebuilds the calibration fields.
                InputComboBox.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Turns the offset label and box on or off. RadioButtonToo decides whether the one-point
        /// radio button follows. The radio handlers pass false when they disable this mode, so the
        /// user can still switch back to it.
        /// </summary>
        public void EnableOffsetCalibration(bool Enable, bool RadioButtonToo)
        {
            OffsetLabel.Enabled = Enable;
            OffsetTextBox.Enabled = Enable;
            if (RadioButtonToo)
            {
                OnePointsCalibrationRadioButton.Enabled = Enable;
            }
        }

        /// <summary>
        /// Two-point counterpart of EnableOffsetCalibration. The copy buttons always follow Enable,
        /// because they fill the logger point boxes.
        /// </summary>
        public void Enable2PointsCalibration(bool Enable, bool RadioButtonToo)
        {
            ReferenceValueLabel.Enabled = Enable;
            LoggerValueLabel.Enabled = Enable;
            Point1Label.Enabled = Enable;
            Point2Label.Enabled = Enable;
            Point1RefTextBox.Enabled = Enable;
            Point2RefTextBox.Enabled = Enable;
            Point1LoggerTextBox.Enabled = Enable;
            Point2LoggerTextBox.Enabled = Enable;
            if (RadioButtonToo)
            {
                TwoPointsCalibrationRadioButton.Enabled = Enable;
            }

            CopyPoint1Button.Enabled = CopyPoint2Button.Enabled = Enable;
        }

        /// <summary>
        /// Reads the chosen sensor and decides whether it has selectable inputs. Single-channel
        /// types get no input list and call UpdateCalibrationFields directly. Multi-input types get
        /// the full input list, whose selection event updates the fields. Sensor types missing from
        /// the switch change nothing.
        /// </summary>
        public void UpdateByChosenSensor()
        {
            ComboSensorInfo = (SystemSensorInformation)SensorListComboBox.Items[SensorListComboBox.SelectedIndex];

            switch (ComboSensorInfo.SensorType)
            {
                case SensorTypeEnum.DO1:
                    {
                        InitializeInputList(false, false);
                        UpdateCalibrationFields();
                        break;
                    }

                case SensorTypeEnum.InternalTemperature:
                    {
                        InitializeInputList(false, false);
                        UpdateCalibrationFields();
                        break;
                    }

                case SensorTypeEnum.Pressure:
                    {
                        InitializeInputList(false, false);
                        UpdateCalibrationFields();
                        break;
                    }

                case SensorTypeEnum.InternalHumidity:
                    {
                        InitializeInputList(false, false);
                        UpdateCalibrationFields();
                        break;
                    }

                case SensorTypeEnum.Humidity:
                    {
                        InitializeInputList(true, true);
                        break;
                    }

                case SensorTypeEnum.Temperature:
                    {
                        InitializeInputList(true, true);
                        break;
                    }

                case SensorTypeEnum.Current:
                    {
                        // Mini100ExtCurrent has a single current channel. Current on other loggers
                        // gets the full input list and also refreshes the fields directly.
                        if (CurrentDataNetDeviceInfo.DeviceType == DataNetAPI.DeviceTypeEnum.Mini100ExtCurrent)
                        {
                            InitializeInputList(false, false);
                        }
                        else
                        {
                            InitializeInputList(true, true);
                        }
                        UpdateCalibrationFields();
                        break;
                    }

                case SensorTypeEnum.AI:
                    InitializeInputList(true, true);
                    break;

                case SensorTypeEnum.Iout:
                    InitializeInputList(true, true);
                    break;

                case SensorTypeEnum.RTD:
                    InitializeInputList(true, true);
                    break;

                case SensorTypeEnum.Thermocouple:
                    InitializeInputList(true, true);
                    break;
            }
        }

        /// <summary>
        /// Any change of sensor disables sending until the next UpdateOnlineData confirms the
        /// device slot for the new choice.
        /// </summary>
        private void SensorListComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            SendButton.Enabled = CalibrationGroupBox.Enabled = false;
            SelectedSensorIndex = SensorListComboBox.SelectedIndex;
            SystemSensorInformation NewSensorInfo = (SystemSensorInformation)SensorListComboBox.SelectedValue;

            UpdateByChosenSensor();
        }

        private void InputComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            SendButton.Enabled = CalibrationGroupBox.Enabled = false;
            // AllInputs is set by text comparison. Otherwise the item is "1" to "4", and
            // subtracting 1 gives the zero-based input; for example, "3" gives 2.
            AllInputs = (InputComboBox.SelectedItem.ToString() == AllText);
            if (AllInputs)
            {
                SelectedInputIndex = 0;
            }
            else
            {
                SelectedInputIndex = (Convert.ToInt32(InputComboBox.SelectedItem.ToString()) - 1);
            }

            UpdateCalibrationFields();
        }

        /// <summary>
        /// Resets the offset to 0 and chooses the calibration mode and default points from
        /// ComboSensorInfo and AllInputs. Any values the user typed are lost, and the final step
        /// reformats every box with the sensor's FormatString.
        /// </summary>
        private void UpdateCalibrationFields()
        {
            // The TC compensation box applies only to Thermocouple, RTD and Iout.
            // ApplyToAllTCCheckBox also requires the all-inputs entry, and GoCalibrate passes that
            // flag only while the box is enabled.
            if (ComboSensorInfo.SensorType == SensorTypeEnum.Thermocouple || ComboSensorInfo.SensorType == SensorTypeEnum.RTD || ComboSensorInfo.SensorType == SensorTypeEnum.Iout)
            {
                EnableTCCompensationCheckBox.Enabled = true;
            }
            else
            {
                EnableTCCompensationCheckBox.Enabled = false;
            }

            if (ComboSensorInfo.SensorType == SensorTypeEnum.RTD || ComboSensorInfo.SensorType == SensorTypeEnum.Thermocouple || ComboSensorInfo.SensorType == SensorTypeEnum.Iout)
            {
                ApplyToAllTCCheckBox.Enabled = AllInputs;
            }
            else
            {
                ApplyToAllTCCheckBox.Enabled = false;
            }

            OffsetTextBox.Text = "0";

        
            // Two-point mode is used for AI, InternalHumidity, DO1, Current and Pressure, and for
            // other types only when all inputs are chosen. Thermocouple, RTD, Iout and
            // InternalTemperature are excluded from that. For example, Temperature with "All" gets
            // two points, Temperature with input "2" gets offset only, and Thermocouple always
            // gets offset only.
            if ((AllInputs && ComboSensorInfo.SensorType != SensorTypeEnum.Thermocouple && ComboSensorInfo.SensorType != SensorTypeEnum.RTD && ComboSensorInfo.SensorType != SensorTypeEnum.Iout && ComboSensorInfo.SensorType != SensorTypeEnum.InternalTemperature) || (ComboSensorInfo.SensorType == SensorTypeEnum.AI || ComboSensorInfo.SensorType == SensorTypeEnum.InternalHumidity || ComboSensorInfo.SensorType == SensorTypeEnum.DO1 || ComboSensorInfo.SensorType == SensorTypeEnum.Current || ComboSensorInfo.SensorType == SensorTypeEnum.Pressure))
            {
				// Reference and logger boxes get the same default value, so the two points start
				// identical and the user edits one side.
				if (ComboSensorInfo.SensorType == SensorTypeEnum.InternalHumidity)
				{
					Point1LoggerTextBox.Text = Point1RefTextBox.Text = "33";
					Point2LoggerTextBox.Text = Point2RefTextBox.Text = "76";
				}
				else if (ComboSensorInfo.SensorType == SensorTypeEnum.Current)
				{
					Point1LoggerTextBox.Text = Point1RefTextBox.Text = ((float)5.13).ToString();
					Point2LoggerTextBox.Text = Point2RefTextBox.Text = (15.38).ToString();
				}
				else if (SettingsFile.BaseSettings.ProductionMode && ComboSensorInfo.SensorType == SensorTypeEnum.Pressure)
				{
					// When Celsius mode is off, these defaults are shown converted to Fahrenheit,
					// as for temperature sensors.
					if (!SettingsFile.BaseSettings.CelsiusMode)
					{
                        Point1LoggerTextBox.Text = Point1RefTextBox.Text = TemperatureConverter.CelsiusToFahrenheit(10.0).ToString();
                        Point2LoggerTextBox.Text = Point2RefTextBox.Text = TemperatureConverter.CelsiusToFahrenheit(110.0).ToString();
					}
					else
					{
						Point1LoggerTextBox.Text = Point1RefTextBox.Text = "10";
						Point2LoggerTextBox.Text = Point2RefTextBox.Text = "110";
					}
				}
				else if (ComboSensorInfo.SensorType == SensorTypeEnum.DO1 || ComboSensorInfo.SensorType == SensorTypeEnum.Pressure)
				{
					if (!SettingsFile.BaseSettings.CelsiusMode)
					{
                        Point1LoggerTextBox.Text = Point1RefTextBox.Text = TemperatureConverter.CelsiusToFahrenheit(0.0).ToString();
                        Point2LoggerTextBox.Text = Point2RefTextBox.Text = TemperatureConverter.CelsiusToFahrenheit(50.0).ToString();
					}
					else
					{
						Point1LoggerTextBox.Text = Point1RefTextBox.Text = "0";
						Point2LoggerTextBox.Text = Point2RefTextBox.Text = "50";
					}
				}
				else if (ComboSensorInfo.SensorType == SensorTypeEnum.AI)
				{
					if (!SettingsFile.BaseSettings.CelsiusMode)
					{
                        Point1LoggerTextBox.Text = Point1RefTextBox.Text = TemperatureConverter.CelsiusToFahrenheit(0.0).ToString();
                        Point2LoggerTextBox.Text = Point2RefTextBox.Text = TemperatureConverter.CelsiusToFahrenheit(350.0).ToString();
					}
					else
					{
						Point1LoggerTextBox.Text = Point1RefTextBox.Text = "0";
						Point2LoggerTextBox.Text = Point2RefTextBox.Text = "350";
					}
				}
                else if ((ComboSensorInfo.IsTemperatureSensor()) && (!SettingsFile.BaseSettings.CelsiusMode))
                {
                    Point1LoggerTextBox.Text = Point1RefTextBox.Text = TemperatureConverter.CelsiusToFahrenheit(ComboSensorInfo.SensorMinimum).ToString();
                    Point2LoggerTextBox.Text = Point2RefTextBox.Text = TemperatureConverter.CelsiusToFahrenheit(ComboSensorInfo.SensorMaximum).ToString();
				}
				else
				{
					Point1LoggerTextBox.Text = Point1RefTextBox.Text = ComboSensorInfo.SensorMinimum.ToString();
					Point2LoggerTextBox.Text = Point2RefTextBox.Text = ComboSensorInfo.SensorMaximum.ToString();
				}
                
                TwoPointsCalibrationRadioButton.Enabled = true;
                OnePointsCalibrationRadioButton.Enabled = true;
                TwoPointsCalibrationRadioButton.Checked = true;
                // Setting Checked raises CheckedChanged only if the value changes, so the handler
                // is called directly to make sure the enabled controls match the mode.
                TwoPointsCalibrationRadioButton_CheckedChanged(this, new EventArgs());              
            }
            else
            {
                OnePointsCalibrationRadioButton.Enabled = true;
                OnePointsCalibrationRadioButton.Checked = true;
                TwoPointsCalibrationRadioButton.Enabled = false;
                // Same reason as above: the one-point handler is called directly so the offset
                // fields are enabled even if the button was already checked.
                OnePointsCalibrationRadioButton_CheckedChanged(this, new EventArgs());
            }

            // Reformats every box through the sensor's format string, after the values above are
            // set.
            UpdateTextBoxValue(Point1RefTextBox, ComboSensorInfo);
            UpdateTextBoxValue(Point2RefTextBox, ComboSensorInfo);
            UpdateTextBoxValue(Point1LoggerTextBox, ComboSensorInfo);
            UpdateTextBoxValue(Point2LoggerTextBox, ComboSensorInfo);
            UpdateTextBoxValue(OffsetTextBox, ComboSensorInfo);
        }

        /// <summary>
        /// Checking two-point disables the offset box but leaves the one-point radio usable.
        /// </summary>
        private void TwoPointsCalibrationRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            EnableOffsetCalibration(false, false);
            Enable2PointsCalibration(true, true);
        }

        private void OnePointsCalibrationRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            Enable2PointsCalibration(false, false);
            EnableOffsetCalibration(true, true);
        }

        private bool ReadParameters(out float Point1Ref, out float Point2Ref, out float Point1Logger, out float Point2Logger)
        {
            try
            {
                Point1Ref = (float)Convert.ToDouble(Point1RefTextBox.Text);
                Point2Ref = (float)Convert.ToDouble(Point2RefTextBox.Text);

                Point1Logger = (float)Convert.ToDouble(Point1LoggerTextBox.Text);
                Point2Logger = (float)Convert.ToDouble(Point2LoggerTextBox.Text);
            }
            catch
            {
                Point1Ref = 0;
                Point2Ref = 0;
                Point1Logger = 0;
                Point2Logger = 0;
                MessageBox.Show(SettingsFile.BaseSettings.GetString("MSG426"), SettingsFile.BaseSettings.ProductName);
                return (false);
            }

            return (true);
        }

        /// <summary>
        /// Sends the calibration chosen on the form to the device. True means the input was
        /// accepted and the reason dialog was not cancelled; the device's result only decides
        /// whether an audit record is written.
        /// </summary>
        private bool GoCalibrate()
        {
            if (OnePointsCalibrationRadioButton.Checked)
            {
                // Offsets are converted with FahrenheitToCelsiusAbs, unlike the four point values
                // below, which use FahrenheitToCelsius.
                NewOffset = float.Parse(OffsetTextBox.Text);
                if ((ComboSensorInfo.IsTemperatureSensor()) && (!SettingsFile.BaseSettings.CelsiusMode))
                {
                    NewOffset = (float)TemperatureConverter.FahrenheitToCelsiusAbs(NewOffset);
                }

                string Reason = "";

                // In CFR mode a reason must be entered. Cancelling aborts before the device is
                // contacted.
                if (SettingsFile.BaseSettings.CFRMode)
                {
                    ReasonForm ReasonForm = new ReasonForm();
                    if (ReasonForm.ShowDialog(this) == DialogResult.Cancel)
                        return false;
                    else
                        Reason = ReasonForm.GetReason();
                }
                // The apply-to-all flag counts only while its box is enabled, so a box left
                // checked from an earlier sensor has no effect.
                if (CurrentDataNetDeviceInfo.CalibrateSensorOffset(ComboSensorInfo.SensorType, AllInputs, (byte)SelectedInputIndex, NewOffset, ApplyToAllTCCheckBox.Enabled && ApplyToAllTCCheckBox.Checked) == APIResult.Success)
                {
                    if (SettingsFile.BaseSettings.CFRMode) SettingsFile.CFRDB.AddActionToDataBase(DataBaseActions.SensorCalibration, Reason, CurrentDataNetDeviceInfo.SerialNumber, "",
                        CurrentDataNetDeviceInfo.DeviceNameInformationStringForDB);
                }
            }
            else
            {
                float Point1Ref, Point2Ref, Point1Logger, Point2Logger;
                if (!ReadParameters(out Point1Ref, out Point2Ref, out Point1Logger, out Point2Logger))
                {
                    return false;
                }

                // Equal logger readings cannot define two distinct points and are rejected. For
                // example, logger values 20 and 20 fail here whatever the reference values are.
                if (Point2Logger - Point1Logger == 0)
                {
                    MessageBox.Show(SettingsFile.BaseSettings.GetString("MSG426"), SettingsFile.BaseSettings.ProductName);
                    return false;
                }

                // Values are entered in the display unit, and the device call receives them in
                // Celsius.
                if ((ComboSensorInfo.IsTemperatureSensor()) && (!SettingsFile.BaseSettings.CelsiusMode))
                {
                    Point1Ref = TemperatureConverter.FahrenheitToCelsius(Point1Ref);
                    Point2Ref = TemperatureConverter.FahrenheitToCelsius(Point2Ref);
                    Point1Logger = TemperatureConverter.FahrenheitToCelsius(Point1Logger);
                    Point2Logger = TemperatureConverter.FahrenheitToCelsius(Point2Logger);
                }

                // Internal humidity can be calibrated only while the stored Humidity1 calibration
                // in CalibrationParametersArray[0] still has factor FactorMultiplier and zero 0.
                // Otherwise the user is warned and nothing is sent. When it passes, a further
                // message is shown before the reason dialog.
                if (ComboSensorInfo.SensorType == SensorTypeEnum.InternalHumidity)
                {
                    if (CurrentDataNetDeviceInfo.CalibrationParametersArray[0].FactorArray[(int)SensorIndexEnum.Humidity1] != CalibrationParameters.FactorMultiplier || CurrentDataNetDeviceInfo.CalibrationParametersArray[0].ZeroArray[(int)SensorIndexEnum.Humidity1] != 0)
                    {
                        MessageBox.Show(SettingsFile.BaseSettings.GetString("MSG682"), SettingsFile.BaseSettings.ProductName);
                        return false;
                    }

                    MessageBox.Show(SettingsFile.BaseSettings.GetString("MSG943"), SettingsFile.BaseSettings.ProductName);
                }

                string Reason = "";
                if (SettingsFile.BaseSettings.CFRMode)
                {
                    ReasonForm RForm = new ReasonForm();
                    if (RForm.ShowDialog(this) == DialogResult.Cancel)
                        return false;
                    else
                        Reason = RForm.GetReason();
                }
                // In this branch SelectedInputIndex is cast to SensorIndexEnum, while the offset
                // branch casts it to byte.
                if (CurrentDataNetDeviceInfo.CalibrateSensor2Points(ComboSensorInfo.SensorType, AllInputs, (SensorIndexEnum)SelectedInputIndex, Point1Ref, Point2Ref, Point1Logger, Point2Logger, ApplyToAllTCCheckBox.Enabled && ApplyToAllTCCheckBox.Checked) == APIResult.Success)
                {
                    if (SettingsFile.BaseSettings.CFRMode) SettingsFile.CFRDB.AddActionToDataBase(DataBaseActions.SensorCalibration, Reason, CurrentDataNetDeviceInfo.SerialNumber, "",
                        CurrentDataNetDeviceInfo.DeviceNameInformationStringForDB);
                }
            }

            return true;
        }

        private void SendButton_Click(object sender, EventArgs e)
        {
            // Nothing is sent until a sensor has been chosen. The result of GoCalibrate is not
            // used here.
            if (ComboSensorInfo != null)
            {
                GoCalibrate();
            }
        }

        /// <summary>
        /// Each point and offset box is normalized when it loses focus, so its text is a formatted
        /// number.
        /// </summary>
        private void Point1RefTextBox_Leave(object sender, EventArgs e)
        {
            UpdateTextBoxValue(Point1RefTextBox, ComboSensorInfo);
        }

        private void Point2RefTextBox_Leave(object sender, EventArgs e)
        {
            UpdateTextBoxValue(Point2RefTextBox, ComboSensorInfo);
        }

        private void Point1LoggerTextBox_Leave(object sender, EventArgs e)
        {
            UpdateTextBoxValue(Point1LoggerTextBox, ComboSensorInfo);
        }

        private void Point2LoggerTextBox_Leave(object sender, EventArgs e)
        {
            UpdateTextBoxValue(Point2LoggerTextBox, ComboSensorInfo);
        }

        private void OffsetTextBox_Leave(object sender, EventArgs e)
        {
            UpdateTextBoxValue(OffsetTextBox, ComboSensorInfo);
        }

        /// <summary>
        /// Parses a box and writes it back in the sensor's FormatString. An empty box becomes 0
        /// without a message. Unparsable text shows an error and also becomes 0, because the
        /// finally block always rewrites the box. Returns the parsed value.
        /// </summary>
        private float UpdateTextBoxValue(TextBox myTextBox, SensorInformation SensorInfo)
        {
            float MyFloat = 0;
            try
            {
                if (myTextBox.Text != "")
                {
                    MyFloat = float.Parse(myTextBox.Text);
                }
            }
            catch
            {
                MessageBox.Show(SettingsFile.BaseSettings.GetString("MSG426"), SettingsFile.BaseSettings.ProductName);
            }
            finally
            {
                myTextBox.Text = MyFloat.ToString(SensorInfo.FormatString);
            }

            return MyFloat;
        }

        /// <summary>
        /// Copies the device's latest reading of the chosen sensor into the point 1 logger box, or
        /// clears the box when there is none.
        /// </summary>
        private void CopyPoint1Button_Click(object sender, EventArgs e)
        {
            Point1LoggerTextBox.Text = GetLastSampleString();
        }

        private void CopyPoint2Button_Click(object sender, EventArgs e)
        {
            Point2LoggerTextBox.Text = GetLastSampleString();
        }

        /// <summary>
        /// Maps the chosen sensor to a device list position: InternalTemperature and DO1 go to 0,
        /// InternalHumidity to 1, and others to 2 plus the input. For example, list index 0 (All)
        /// or 1 gives 2, and index 4 gives 5. An empty input list (index -1) also gives 2.
        /// </summary>
        private string GetLastSampleString()
        {
            ComboSensorInfo = (SystemSensorInformation)SensorListComboBox.Items[SensorListComboBox.SelectedIndex];

            int SensorIndex;
            if (ComboSensorInfo.SensorType == SensorTypeEnum.InternalTemperature || ComboSensorInfo.SensorType == SensorTypeEnum.DO1)
            {
                SensorIndex = 0;
            }
            else
            {
                if (ComboSensorInfo.SensorType == SensorTypeEnum.InternalHumidity)
                {
                    SensorIndex = 1;
                }
                else
                {
                    SensorIndex = Math.Max(0, InputComboBox.SelectedIndex - 1) + 2;
                }
            }

            // Returns an empty string unless that position exists, is active, holds the same
            // sensor type and has at least one sample.
            if (CurrentDataNetDeviceInfo.SensorInfoList != null && CurrentDataNetDeviceInfo.SensorInfoList.Count > SensorIndex)
            {
                if (CurrentDataNetDeviceInfo.SensorInfoList[SensorIndex].ActiveSensor)
                {
                    if (CurrentDataNetDeviceInfo.SensorInfoList[SensorIndex].SensorType == ComboSensorInfo.SensorType)
                    {
                        if (CurrentDataNetDeviceInfo.SensorInfoList[SensorIndex].SampleValueArray != null && CurrentDataNetDeviceInfo.SensorInfoList[SensorIndex].SampleValueArray.Count > 0)
                        {
                            // Formats the reading with the device sensor's own FormatString, not
                            // the chosen sensor's.
                            return (CurrentDataNetDeviceInfo.SensorInfoList[SensorIndex].GetLastSample().ToString(CurrentDataNetDeviceInfo.SensorInfoList[SensorIndex].FormatString));
                        }
                    }
                }
            }
            return "";
        }

        /// <summary>
        /// Same position mapping and checks as GetLastSampleString, returning the raw reading. The
        /// 0 returned when no reading is available cannot be told apart from a real zero.
        /// </summary>
        private float GetLastSampleValue()
        {
            ComboSensorInfo = (SystemSensorInformation)SensorListComboBox.Items[SensorListComboBox.SelectedIndex];

            int SensorIndex;
            if (ComboSensorInfo.SensorType == SensorTypeEnum.InternalTemperature || ComboSensorInfo.SensorType == SensorTypeEnum.DO1)
            {
                SensorIndex = 0;
            }
            else
            {
                if (ComboSensorInfo.SensorType == SensorTypeEnum.InternalHumidity)
                {
                    SensorIndex = 1;
                }
                else
                {
                    SensorIndex = Math.Max(0, InputComboBox.SelectedIndex - 1) + 2;
                }
            }

            if (CurrentDataNetDeviceInfo.SensorInfoList != null && CurrentDataNetDeviceInfo.SensorInfoList.Count > SensorIndex)
            {
                if (CurrentDataNetDeviceInfo.SensorInfoList[SensorIndex].ActiveSensor)
                {
                    if (CurrentDataNetDeviceInfo.SensorInfoList[SensorIndex].SensorType == ComboSensorInfo.SensorType)
                    {
                        if (CurrentDataNetDeviceInfo.SensorInfoList[SensorIndex].SampleValueArray != null && CurrentDataNetDeviceInfo.SensorInfoList[SensorIndex].SampleValueArray.Count > 0)
                        {
                            return (CurrentDataNetDeviceInfo.SensorInfoList[SensorIndex].GetLastSample());
                        }
                    }
                }
            }

            return 0;
        }

        /// <summary>
        /// Same mapping plus an explicit Pressure case at position 2, which is also what an empty
        /// input list gives. The device sensor converts Offset through its GetDigitalOffsetValue,
        /// and 0 is returned when no matching sensor has samples.
        /// </summary>
        private short GetDigitalOffsetValue(float Offset)
        {
            ComboSensorInfo = (SystemSensorInformation)SensorListComboBox.Items[SensorListComboBox.SelectedIndex];

            int SensorIndex;
            if (ComboSensorInfo.SensorType == SensorTypeEnum.InternalTemperature || ComboSensorInfo.SensorType == SensorTypeEnum.DO1)
            {
                SensorIndex = 0;
            }
            else if (ComboSensorInfo.SensorType == SensorTypeEnum.InternalHumidity)
            {
                SensorIndex = 1;
            }
            else if (ComboSensorInfo.SensorType == SensorTypeEnum.Pressure)
            {
                SensorIndex = 2;
            }
            else
            {
                SensorIndex = Math.Max(0, InputComboBox.SelectedIndex - 1) + 2;
            }

            if (CurrentDataNetDeviceInfo.SensorInfoList != null && CurrentDataNetDeviceInfo.SensorInfoList.Count > SensorIndex)
            {
                if (CurrentDataNetDeviceInfo.SensorInfoList[SensorIndex].ActiveSensor)
                {
                    if (CurrentDataNetDeviceInfo.SensorInfoList[SensorIndex].SensorType == ComboSensorInfo.SensorType)
                    {
                        if (CurrentDataNetDeviceInfo.SensorInfoList[SensorIndex].SampleValueArray != null && CurrentDataNetDeviceInfo.SensorInfoList[SensorIndex].SampleValueArray.Count > 0)
                        {
                            return (CurrentDataNetDeviceInfo.SensorInfoList[SensorIndex].GetDigitalOffsetValue(Offset));
                        }
                    }
                }
            }
            return 0;
        }

        private delegate void UpdateOnlineDataCallback(string DeviceString);

        /// <summary>
        /// Receives live device text from any thread. Invoke runs the update on the form's thread
        /// and blocks the caller until it finishes.
        /// </summary>
        public void UpdateOnlineData(string DeviceString)
        {
            if (this.InvokeRequired)
            {
                UpdateOnlineDataCallback MyDelegate = new UpdateOnlineDataCallback(UpdateOnlineData);
                this.Invoke(MyDelegate, new Object[] { DeviceString });
            }
            else
            {
                LoggerDataRichTextBox.Text = DeviceString;

                // Recomputes the device position with the mapping used by GetLastSampleString.
                ComboSensorInfo = (SystemSensorInformation)SensorListComboBox.Items[SensorListComboBox.SelectedIndex];

                int SensorIndex;
                if (ComboSensorInfo.SensorType == SensorTypeEnum.InternalTemperature || ComboSensorInfo.SensorType == SensorTypeEnum.DO1)
                {
                    SensorIndex = 0;
                }
                else
                {
                    if (ComboSensorInfo.SensorType == SensorTypeEnum.InternalHumidity)
                    {
                        SensorIndex = 1;
                    }
                    else
                    {
                        SensorIndex = Math.Max(0, InputComboBox.SelectedIndex - 1) + 2;
                    }
                }

                // For Thermocouple, RTD and Iout, sending stays off while the compensation box
                // differs from the device's TCCompensationOn. SetupButton_Click is where the box's
                // state goes to the device, as bit 0x08.
                if (ComboSensorInfo.SensorType == SensorTypeEnum.Thermocouple || ComboSensorInfo.SensorType == SensorTypeEnum.RTD || ComboSensorInfo.SensorType == SensorTypeEnum.Iout)
                {
                    if (EnableTCCompensationCheckBox.Checked != CurrentDataNetDeviceInfo.TCCompensationOn)
                    {
                        SendButton.Enabled = CalibrationGroupBox.Enabled = false;
                        return;
                    }
                }

                // Sending and the calibration fields are enabled only here, when the mapped
                // position holds an active sensor of the chosen type. Every handler that changes
                // the selection disables them again until the next update.
                if (CurrentDataNetDeviceInfo.SensorInfoList != null && CurrentDataNetDeviceInfo.SensorInfoList.Count > SensorIndex)
                {
                    if (CurrentDataNetDeviceInfo.SensorInfoList[SensorIndex].ActiveSensor)
                    {
                        if (CurrentDataNetDeviceInfo.SensorInfoList[SensorIndex].SensorType == ComboSensorInfo.SensorType)
                        {
                            SendButton.Enabled = CalibrationGroupBox.Enabled = true;
                            return;
                        }
                    }
                }

                SendButton.Enabled = CalibrationGroupBox.Enabled = false;
            }
        }

        /// <summary>
        /// Sends a fresh setup made for calibrating the chosen sensor. Bits 0x01 and 0x04 of
        /// DataLoggerMode are set, 0x08 follows the compensation box, and 0x10 is set for DO1 but
        /// cleared for internal temperature and humidity. Closing the form restores the snapshot.
        /// </summary>
        private void SetupButton_Click(object sender, EventArgs e)
        {
            SetupCommandParameters SetupCommandParametersTemp = new SetupCommandParameters(CurrentDataNetDeviceInfo);
            SetupCommandParametersTemp.ResetSetupCommandParameters();

            if (CurrentDataNetDeviceInfo.ConnectedThroughGSM)
            {
                SetupCommandParametersTemp.TimeBetweenSamples = 30; // avoid using GSM a lot in a short period of time
            }
  
            ComboSensorInfo = (SystemSensorInformation)SensorListComboBox.Items[SensorListComboBox.SelectedIndex];
            // Only the external-sensor branch below uses this, and it recomputes it with an upper
            // bound.
            int SensorIndex = Math.Max(0, InputComboBox.SelectedIndex - 1);

            SetupCommandParametersTemp.DataLoggerMode = (byte)(SetupCommandParametersTemp.DataLoggerMode | 0x01);
            SetupCommandParametersTemp.DataLoggerMode = (byte)(SetupCommandParametersTemp.DataLoggerMode | 0x04);

            if (EnableTCCompensationCheckBox.Checked)
                SetupCommandParametersTemp.DataLoggerMode = (byte)(SetupCommandParametersTemp.DataLoggerMode | 0x08);
            else
                SetupCommandParametersTemp.DataLoggerMode = (byte)(SetupCommandParametersTemp.DataLoggerMode & (~0x08));

            if (ComboSensorInfo.SensorType == SensorTypeEnum.InternalTemperature)
            {
                SetupCommandParametersTemp.InternalTemperatureState = InternalTemperatureStateEnum.TemperatureComputedByDigitalOnly;
                SetupCommandParametersTemp.DataLoggerMode = (byte)(SetupCommandParametersTemp.DataLoggerMode & (~0x10));
                CurrentDataNetDeviceInfo.Setup(SetupCommandParametersTemp);
            }
            else if (ComboSensorInfo.SensorType == SensorTypeEnum.DO1)
            {
                SetupCommandParametersTemp.InternalTemperatureState = InternalTemperatureStateEnum.TemperatureComputedByDigitalOnly;
                SetupCommandParametersTemp.DataLoggerMode = (byte)(SetupCommandParametersTemp.DataLoggerMode | 0x10);
                CurrentDataNetDeviceInfo.Setup(SetupCommandParametersTemp);
            }
            else if (ComboSensorInfo.SensorType == SensorTypeEnum.InternalHumidity)
            {
                SetupCommandParametersTemp.InternalTemperatureState = InternalTemperatureStateEnum.TemperatureComputedByDigitalOnly;
                SetupCommandParametersTemp.DataLoggerMode = (byte)(SetupCommandParametersTemp.DataLoggerMode & (~0x10));
                SetupCommandParametersTemp.InternalHumidityState = InternalHumidityStateEnum.HumidityPlusTemperature;
                CurrentDataNetDeviceInfo.Setup(SetupCommandParametersTemp);
            }
            else
            {
                // Clamped to the four setup slots 0 to 3. The AllText entry (index 0) and input 1
                // both use slot 0, input 3 (index 3) uses slot 2, and an empty list uses slot 0.
                SensorIndex = Math.Min(3, Math.Max(0, InputComboBox.SelectedIndex - 1));

                // Only the chosen slot is filled and made active; the other slots keep the values
                // left by ResetSetupCommandParameters.
                SetupCommandParametersTemp.SensorInfoArray[SensorIndex].SensorType = ComboSensorInfo.SensorType;
                SetupCommandParametersTemp.SensorInfoArray[SensorIndex].SensorName = ComboSensorInfo.SensorName;
                SetupCommandParametersTemp.SensorInfoArray[SensorIndex].SensorUnit = ComboSensorInfo.SensorUnit;
                SetupCommandParametersTemp.SensorInfoArray[SensorIndex].ActiveSensor = true;
                
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
			    {
                    InfoMessageEvent(this, new InfoMessageEventArgs("\r\n++++++++++ " + SensorIndex.ToString() + "SetupButton - ComboSensorInfo.SensorType = " + ComboSensorInfo.SensorType.ToString(), false));
                }
                CurrentDataNetDeviceInfo.Setup(SetupCommandParametersTemp);
            }
        }

        /// <summary>
        /// Closing comes from the button's Cancel DialogResult, and the form also uses the button
        /// as its CancelButton; this handler adds nothing.
        /// </summary>
        private void FormCloseButton_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Resets the device calibration for the chosen sensor and input, or for all inputs when
        /// AllInputs is set. In CFR mode a cancelled reason dialog aborts, and an audit record is
        /// written only when the device reports success.
        /// </summary>
        private void ResetCalibration()
        {
            ComboSensorInfo = (SystemSensorInformation)SensorListComboBox.Items[SensorListComboBox.SelectedIndex];
            if (ComboSensorInfo != null)
            {
                string Reason = "";

                if (SettingsFile.BaseSettings.CFRMode)
                {
                    ReasonForm ReasonForm = new ReasonForm();
                    if (ReasonForm.ShowDialog(this) == DialogResult.Cancel)
                        return;
                    else
                        Reason = ReasonForm.GetReason();
                }
                if (CurrentDataNetDeviceInfo.ResetCalibration(ComboSensorInfo.SensorType, (SensorIndexEnum)SelectedInputIndex, AllInputs) == APIResult.Success)
                {
                    if (SettingsFile.BaseSettings.CFRMode) SettingsFile.CFRDB.AddActionToDataBase(DataBaseActions.CalibrationReset, Reason, CurrentDataNetDeviceInfo.SerialNumber, "",
                        CurrentDataNetDeviceInfo.DeviceNameInformationStringForDB);
                }
            }
        }

        private void ResetCalibrationButton_Click(object sender, EventArgs e)
        {
            ResetCalibration();
        }

        /// <summary>
        /// Changing compensation disables sending until UpdateOnlineData sees the device match the
        /// box. It also rebuilds the fields, so entered values are lost.
        /// </summary>
        private void EnableTCCompensationCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            SendButton.Enabled = CalibrationGroupBox.Enabled = false;

            UpdateCalibrationFields();
        }

        /// <summary>
        /// Same body as the compensation handler: it disables sending and rebuilds the fields.
        /// </summary>
        private void Input1AsNTCCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            SendButton.Enabled = CalibrationGroupBox.Enabled = false;

            UpdateCalibrationFields();
        }

        /// <summary>
        /// Runs on every close, whichever way the form is closed, and never cancels it. The top bit
        /// of LoggerMode is cleared first, then the snapshot setup is sent back. Only after that
        /// does production mode offer to save the calibration as the factory default.
        /// </summary>
        private void CalibrationForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            CurrentDataNetDeviceInfo.LoggerMode = (byte)(CurrentDataNetDeviceInfo.LoggerMode & 0x7F);
            RestoreDeviceInfoSetup();

            if (SettingsFile.BaseSettings.ProductionMode)
            {
                if (MessageBox.Show(SettingsFile.BaseSettings.GetString("MSG684"), SettingsFile.BaseSettings.ProductName, MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    CurrentDataNetDeviceInfo.SaveCalibrationInformationAsFactoryDefault();
                }
            }                
        }

    }
}
