/*
 * Fills and maintains the sensor rows and timing controls of the device setup form, and handles
 * its sensor checkboxes and its Cancel and Send buttons. For each sensor row, UpdateSensorInfo
 * builds the sensor-type combo box from the system sensor list and the user-defined sensor list.
 * It selects the entry matching the current sensor, then sets that row's alarm and warning
 * controls. The timing code bounds the sample-interval picker to the device limits. It then
 * derives the transmission choices from how many sensors are checked, and
 * LastNumberOfSamplesBetweenTransmissions carries the user's last choice across rebuilds. Checkbox
 * handlers recompute those choices whenever the active sensor count changes.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using DataNetBase;
using DataNetBase.Sensors;

namespace DataNetAPI
{
    internal partial class SetupForm : Form
    {
        /// <summary>
        /// A null SensorInfo hides the whole row. A sensor that does not exist leaves the row
        /// visible but disabled. An existing sensor gets a freshly built type list, and its alarm
        /// and warning controls are refreshed according to whether it is active and which type is
        /// selected.
        /// </summary>
        private void UpdateSensorInfo(byte SensorIndex, SensorInformation SensorInfo, Label SensorLabel,
                CheckBox SensorCheckBox, ComboBox SensorComboBox, TextBox SensorNameTextBox, CheckBox SensorHighAlarmCheckBox, TextBox SensorHighAlarmTextBox, CheckBox SensorHighWarningCheckBox, TextBox SensorHighWarningTextBox,
                CheckBox SensorLowAlarmCheckBox, TextBox SensorLowAlarmTextBox, CheckBox SensorLowWarningCheckBox, TextBox SensorLowWarningTextBox)
        {
            if (SensorInfo != null)
            {
                SensorCheckBox.Enabled = SensorInfo.SensorExists;
                SensorComboBox.Enabled = SensorInfo.SensorExists;
                SensorNameTextBox.Enabled = SensorInfo.SensorExists;

                if (SensorInfo.SensorExists)
                {
                    SensorComboBox.Items.Clear();

                    //add the sensors to the combo box
                    int position = -1;
                    // position records where in DataSource the entry matching SensorInfo's type
                    // lands, and stays -1 if nothing matches. count rises only when an item is
                    // added, so it always equals the index of the next added item. When several
                    // entries match, the last one wins.
                    int count = 0;
                    ArrayList DataSource = new ArrayList();
                    for (int i = 0; i < SensorInformation.SystemSensorInfoList.Count; i++)
                    {
                        //external sensors only take the external sensor types, pulse sensors only go on the first or the fourth sensor
                        //and the current combo box only takes current sensors
                        if (SensorComboBox != ExternalCurrentComboBox &&
                            !(SensorInformation.SystemSensorInfoList[i].SensorType == SensorTypeEnum.ExternalTemperature ||
                              SensorInformation.SystemSensorInfoList[i].SensorType == SensorTypeEnum.Voltage ||
                              SensorInformation.SystemSensorInfoList[i].SensorType == SensorTypeEnum.Current ||
                              SensorInformation.SystemSensorInfoList[i].SensorType == SensorTypeEnum.Light ||
                              SensorInformation.SystemSensorInfoList[i].SensorType == SensorTypeEnum.Thermocouple ||
                              SensorInformation.SystemSensorInfoList[i].SensorType == SensorTypeEnum.Pressure ||
                              SensorInformation.SystemSensorInfoList[i].SensorType == SensorTypeEnum.Thermistor ||
                              (SensorInformation.SystemSensorInfoList[i].SensorType == SensorTypeEnum.Pulse && SensorIndex == 0) ||
                              (SensorInformation.SystemSensorInfoList[i].SensorType == SensorTypeEnum.DualPulse && SensorIndex == 0) ||
                              (SensorInformation.SystemSensorInfoList[i].SensorType == SensorTypeEnum.PulseCounter && SensorIndex == 3) ||
                              (SensorInformation.SystemSensorInfoList[i].SensorType == SensorTypeEnum.DualPulseCounter && SensorIndex == 3) ||
                              (SensorInformation.SystemSensorInfoList[i].SensorType == SensorTypeEnum.Modbus16BitSingleOutputXSensor && DataNetDeviceInfo.FirmwareVersion >= 1.48))) continue;
                        else if (SensorComboBox == ExternalCurrentComboBox && SensorInformation.SystemSensorInfoList[i].SensorType != SensorTypeEnum.Current) continue;

                        int selectedIndex = DataSource.Add(SensorInformation.SystemSensorInfoList[i]);
                        // SameSensorType compares the candidate entry against the sensor's current
                        // configuration to find which list entry to preselect.
                        if (SensorInfo.SameSensorType(SensorInformation.SystemSensorInfoList[i]))
                            position = count;

                        count++;
                    }

                    // User-defined sensors are appended after the system sensors, so count carries
                    // on from where the first loop stopped and position stays a valid DataSource
                    // index.
                    for (int i = 0; i < SettingsFile.BaseSettings.DefinedSensorList.Count; i++)
                    {
                        //the defined pulse counter sensors only go on the fourth sensor and the current combo box only takes current sensors
                        if (SensorComboBox != ExternalCurrentComboBox && 
                            ((SettingsFile.BaseSettings.DefinedSensorList[i].SensorType == SensorTypeEnum.PulseCounter && SensorIndex != 3) ||
                            (SettingsFile.BaseSettings.DefinedSensorList[i].SensorType == SensorTypeEnum.DualPulseCounter && SensorIndex != 3)) ||
                            (SensorComboBox == ExternalCurrentComboBox && SettingsFile.BaseSettings.DefinedSensorList[i].SensorType != SensorTypeEnum.Current))
                        {
                            continue;
                        }

                        int selectedIndex = DataSource.Add(SettingsFile.BaseSettings.DefinedSensorList[i]);
                        if (SensorInfo.SameSensorType((SensorInformation)SettingsFile.BaseSettings.DefinedSensorList[i]))
                            position = count;

                        count++;
                    }

                    // Binding DataSource replaces the items cleared earlier, and DisplayMember
                    // makes the list show each entry's Name property.
                    SensorComboBox.DataSource = DataSource;
                    SensorComboBox.DisplayMember = "Name";
                    // A match at index 0 and no match at all (-1) both end with the first item
                    // selected, so only matches further down the list need the explicit
                    // assignment.
                    if (position > 0)
                        SensorComboBox.SelectedIndex = position;
                    else if (SensorComboBox.Items.Count > 0)
                        SensorComboBox.SelectedIndex = 0;

                    // The selected list entry, not SensorInfo, supplies the type checks below and
                    // the FormatString used to print the alarm and warning values.
                    SystemSensorInformation tempSensorInfo = (SystemSensorInformation)SensorComboBox.Items[SensorComboBox.SelectedIndex];
                    //update the controls

                    if (SensorInfo.ActiveSensor)
                    {
                        SensorCheckBox.Checked = true;
                        SensorNameTextBox.Text = SensorInfo.Name;
                       
                        // Pulse types have no alarms, so External1's alarms are switched off and
                        // the method returns before any alarm or warning box of this row is
                        // touched.
                        if (tempSensorInfo.SensorType == SensorTypeEnum.Pulse ||
                            tempSensorInfo.SensorType == SensorTypeEnum.DualPulse)
                        {
                            EnableExternal1Alarms(false);
                            return;
                        }
                        else if (SensorIndex == 0 /*first sensor*/ && SensorComboBox != ExternalCurrentComboBox)
                        {
                            EnableExternal1Alarms(true);
                        }

                        // For the Modbus type only high and low alarm flags apply. The alarm boxes
                        // become read-only and show the localized words High and Low instead of
                        // numbers, and both warning controls are hidden and unchecked.
                        if (tempSensorInfo.SensorType == SensorTypeEnum.Modbus16BitSingleOutputXSensor)
                        {
                            SensorHighAlarmTextBox.ReadOnly = true;
                            SensorHighWarningTextBox.Visible = SensorHighWarningTextBox.Enabled = false;
                            SensorHighWarningCheckBox.Visible = SensorHighWarningCheckBox.Enabled = SensorHighWarningCheckBox.Checked = false;
                            SensorLowWarningTextBox.Visible = SensorLowWarningTextBox.Enabled = false;
                            SensorLowWarningCheckBox.Visible = SensorLowWarningCheckBox.Enabled = SensorLowWarningCheckBox.Checked = false;
                            SensorLowAlarmTextBox.ReadOnly = true;

                            SensorHighAlarmTextBox.Text = SettingsFile.BaseSettings.GetString("High");
                            SensorLowAlarmTextBox.Text = SettingsFile.BaseSettings.GetString("Low");

                            SensorHighAlarmTextBox.Enabled = SensorHighAlarmCheckBox.Checked = SensorInfo.ActiveHighAlarm;
                            SensorLowAlarmTextBox.Enabled = SensorLowAlarmCheckBox.Checked = SensorInfo.ActiveLowAlarm;
                        }
                        else
                        {
                            // Restores the visibility and editability that a previous Modbus
                            // selection on this row may have removed.
                            SensorHighAlarmTextBox.ReadOnly = false;
                            SensorHighWarningTextBox.Visible = true;
                            SensorHighWarningCheckBox.Visible = SensorHighWarningCheckBox.Enabled = true;
                            SensorLowWarningTextBox.Visible = SensorLowWarningTextBox.Enabled = true;
                            SensorLowWarningCheckBox.Visible = SensorLowWarningCheckBox.Enabled = true;
                            SensorLowAlarmTextBox.ReadOnly = false;

                            // Each text box is enabled exactly when its checkbox is checked, and
                            // both come from the sensor's active flags.
                            SensorHighAlarmTextBox.Enabled = SensorHighAlarmCheckBox.Checked = SensorInfo.ActiveHighAlarm;
                            SensorHighWarningTextBox.Enabled = SensorHighWarningCheckBox.Checked = SensorInfo.ActiveHighWarning;
                            SensorLowAlarmTextBox.Enabled = SensorLowAlarmCheckBox.Checked = SensorInfo.ActiveLowAlarm;
                            SensorLowWarningTextBox.Enabled = SensorLowWarningCheckBox.Checked = SensorInfo.ActiveLowWarning;
                            if (SensorInfo.IsTemperatureSensor())
                            {
                                // Temperature limits are held in Celsius and are converted to
                                // Fahrenheit for display only when the settings are not in Celsius
                                // mode. Other sensors print their values unchanged.
                                if (!SettingsFile.BaseSettings.CelsiusMode)
                                {
                                    SensorHighAlarmTextBox.Text = TemperatureConverter.CelsiusToFahrenheit(SensorInfo.HighAlarmValue).ToString(tempSensorInfo.FormatString);
                                    SensorHighWarningTextBox.Text = TemperatureConverter.CelsiusToFahrenheit(SensorInfo.HighWarningValue).ToString(tempSensorInfo.FormatString);
                                    SensorLowAlarmTextBox.Text = TemperatureConverter.CelsiusToFahrenheit(SensorInfo.LowAlarmValue).ToString(tempSensorInfo.FormatString);
                                    SensorLowWarningTextBox.Text = TemperatureConverter.CelsiusToFahrenheit(SensorInfo.LowWarningValue).ToString(tempSensorInfo.FormatString);
                                }
                                else
                                {
                                    SensorHighAlarmTextBox.Text = SensorInfo.HighAlarmValue.ToString(tempSensorInfo.FormatString);
                                    SensorHighWarningTextBox.Text = SensorInfo.HighWarningValue.ToString(tempSensorInfo.FormatString);
                                    SensorLowAlarmTextBox.Text = SensorInfo.LowAlarmValue.ToString(tempSensorInfo.FormatString);
                                    SensorLowWarningTextBox.Text = SensorInfo.LowWarningValue.ToString(tempSensorInfo.FormatString);
                                }
                            }
                            else
                            {
                                SensorHighAlarmTextBox.Text = SensorInfo.HighAlarmValue.ToString(tempSensorInfo.FormatString);
                                SensorHighWarningTextBox.Text = SensorInfo.HighWarningValue.ToString(tempSensorInfo.FormatString);
                                SensorLowAlarmTextBox.Text = SensorInfo.LowAlarmValue.ToString(tempSensorInfo.FormatString);
                                SensorLowWarningTextBox.Text = SensorInfo.LowWarningValue.ToString(tempSensorInfo.FormatString);
                            }

                            // Runs after all four texts are set, so UpdateTextBoxValue sees the
                            // formatted value of each box together with SensorInfo.
                            float tempFloat = UpdateTextBoxValue(SensorHighAlarmTextBox, SensorInfo);
                            tempFloat = UpdateTextBoxValue(SensorHighWarningTextBox, SensorInfo);
                            tempFloat = UpdateTextBoxValue(SensorLowAlarmTextBox, SensorInfo);
                            tempFloat = UpdateTextBoxValue(SensorLowWarningTextBox, SensorInfo);
                        }
                    }
                    else
                    {
                        // An inactive but existing sensor still gets its type list built and
                        // selected above, so checking it again starts from the right type. Its
                        // whole row is disabled except the checkbox itself.
                        SensorCheckBox.Checked = false;
                        SensorComboBox.Enabled = false;
                        SensorNameTextBox.Enabled = false;
                        SensorLabel.Enabled = SensorHighAlarmCheckBox.Enabled =
                            SensorHighAlarmTextBox.Enabled = SensorHighWarningCheckBox.Enabled = SensorHighWarningTextBox.Enabled =
                            SensorLowAlarmCheckBox.Enabled = SensorLowAlarmTextBox.Enabled = SensorLowWarningCheckBox.Enabled = SensorLowWarningTextBox.Enabled = false;
                    }
                }
                else
                {
                    // A sensor that does not exist already had its checkbox, combo box and name
                    // box disabled, so only the label and the limit controls remain to disable.
                    SensorLabel.Enabled = SensorHighAlarmCheckBox.Enabled =
                        SensorHighAlarmTextBox.Enabled = SensorHighWarningCheckBox.Enabled = SensorHighWarningTextBox.Enabled =
                        SensorLowAlarmCheckBox.Enabled = SensorLowAlarmTextBox.Enabled = SensorLowWarningCheckBox.Enabled = SensorLowWarningTextBox.Enabled = false;
                }
            }
            else
            {
                // With no sensor information, every control of the row is hidden rather than
                // disabled.
                SensorLabel.Visible = false;
                SensorCheckBox.Visible = false;
                SensorComboBox.Visible = false;
                SensorNameTextBox.Visible = false;
                SensorHighAlarmCheckBox.Visible = false;
                SensorHighAlarmTextBox.Visible = false;
                SensorHighWarningCheckBox.Visible = false;
                SensorHighWarningTextBox.Visible = false;
                SensorLowAlarmCheckBox.Visible = false;
                SensorLowAlarmTextBox.Visible = false;
                SensorLowWarningCheckBox.Visible = false;
                SensorLowWarningTextBox.Visible = false;
            }
        }

        /// <summary>
        /// The picker holds the sampling interval as a DateTime shown as dd:HH:mm:ss, with its
        /// limits taken from the device. MinDate and MaxDate are set before Value so the value is
        /// checked against the device's range. A stored rate below the minimum is raised to the
        /// minimum, and the recording time is then recomputed from the new interval.
        /// </summary>
        private void InitializeTimeBetweenSamples()
        {
            DateTime MinimumTime = DataNetDeviceInfo.MinimumInterval;
            DateTime MaximumTime = DataNetDeviceInfo.MaximumInterval;
            DateTime timeBetweenSamples = DataNetDeviceInfo.GetRateAsDateTime();

            TimeBetweenSamplesDateTimePicker.Format = DateTimePickerFormat.Custom;
            TimeBetweenSamplesDateTimePicker.CustomFormat = "dd:HH:mm:ss";
            TimeBetweenSamplesDateTimePicker.MinDate = MinimumTime;
            TimeBetweenSamplesDateTimePicker.MaxDate = MaximumTime;

            if (timeBetweenSamples < MinimumTime)
                TimeBetweenSamplesDateTimePicker.Value = MinimumTime;
            else
                TimeBetweenSamplesDateTimePicker.Value = timeBetweenSamples;

            // updates the recording time
            UpdateRecordingTime();
        }

        /// <summary>
        /// DNL804 and DNL808 devices always count as one sensor whatever the checkboxes show.
        /// Otherwise the result is the number of the six sensor checkboxes that are checked, from 0
        /// to 6.
        /// </summary>
        private byte GetNumberOfActiveSensors()
        {
            if (DataNetDeviceInfo.DeviceType == DeviceTypeEnum.DNL804 || DataNetDeviceInfo.DeviceType == DeviceTypeEnum.DNL808) 
                return 1;

            byte activeSensors = 0;

            if (TemperatureCheckBox.Checked)
                activeSensors++;
            if (HumidityCheckBox.Checked)
                activeSensors++;
            if (External1CheckBox.Checked)
                activeSensors++;
            if (External2CheckBox.Checked)
                activeSensors++;
            if (External3CheckBox.Checked)
                activeSensors++;
            if (External4CheckBox.Checked)
                activeSensors++;

            return activeSensors;
        }

        /// <summary>
        /// Splits the packet's sample capacity among the active sensors using integer division. For
        /// example, a maximum of 60 with 4 active sensors gives 15. With no active sensors the
        /// division is skipped and 1 is returned.
        /// </summary>
        private byte GetMaxSamplesInOneTransmission()
        {
            byte ActiveSensors = GetNumberOfActiveSensors();

            byte SamplesInPacket = 1;
            if (ActiveSensors > 0) 
                SamplesInPacket = (byte)(SettingsFile.DataNetAPISettings.MaximumNumberOfSamplesInDataPacket / ActiveSensors);

            return SamplesInPacket;
        }

        /// <summary>
        /// Converts only the hour, minute and second parts of the picker value to seconds, so the
        /// day part of the interval is not counted.
        /// </summary>
        private byte GetGSMDaqLinkMinimumSamplesInOneTransmission(DateTime IntervalTime)
        {
            ushort Interval = (ushort)((IntervalTime.Second) + (IntervalTime.Minute * 60) + (IntervalTime.Hour * 3600));

            return GetGSMDaqLinkMinimumSamplesInOneTransmission(Interval);
        }

        /// <summary>
        /// Gives the fewest samples per transmission needed for a transmission to span at least 30
        /// seconds. For example, a 7-second interval gives Ceiling(4.29) = 5, and 45 seconds gives
        /// 1.
        /// </summary>
        private byte GetGSMDaqLinkMinimumSamplesInOneTransmission(ushort Interval)
        {
            return (byte)Math.Ceiling(30.0 / Interval);
        }

        /// <summary>
        /// Only DAQLink devices without GSM get a computed interval. When no sensor is active, the
        /// label keeps its previous text. Every other device shows a fixed message, because its
        /// transmission timing is not derived here.
        /// </summary>
        private void InitializeTimeBetweenTransmissionsLabel()
        {

            #region DAQLink
            if (DataNetDeviceInfo.IsDaqLink && !DataNetDeviceInfo.GSMSupported) 
            {
                byte ActiveSensors = GetNumberOfActiveSensors();

                if (ActiveSensors > 0)
                {
                    // recordingTime is midnight of the picker's date, so its TimeOfDay is zero and
                    // samplingInterval is the picker's time of day. The dd part is left out here
                    // as well.
                    DateTime recordingTime = new DateTime(TimeBetweenSamplesDateTimePicker.Value.Year, TimeBetweenSamplesDateTimePicker.Value.Month, TimeBetweenSamplesDateTimePicker.Value.Day);
                    TimeSpan samplingInterval = TimeBetweenSamplesDateTimePicker.Value.TimeOfDay - recordingTime.TimeOfDay;
                    if (ActiveSensors > 0)
                    {
                        TimeSpan TransmissionIntervalTimeSpan = samplingInterval;

                        // Index 0 means one sample per transmission, so the interval stays one
                        // sampling interval. Otherwise it is multiplied by the remembered sample
                        // count.
                        if (TimeBetweenTransmissionsComboBox.SelectedIndex > 0)
                        {
                            // Adds the interval LastNumberOfSamplesBetweenTransmissions - 1 more
                            // times. For example, 00:00:10 with 15 samples gives 0:00:02:30.
                            for (int i = 1; i < LastNumberOfSamplesBetweenTransmissions; i++)
                            {
                                TransmissionIntervalTimeSpan += samplingInterval;
                            }
                        }

                        TransmissionsIntervalLabel.Text = SettingsFile.BaseSettings.GetString("Approximate Transmission Interval ") +
                            TransmissionIntervalTimeSpan.Days + ":" + TransmissionIntervalTimeSpan.Hours.ToString(@"00") + ":" +
                            TransmissionIntervalTimeSpan.Minutes.ToString(@"00") + ":" + TransmissionIntervalTimeSpan.Seconds.ToString(@"00");
                    }
                }
            }
            else
                TransmissionsIntervalLabel.Text = SettingsFile.BaseSettings.GetString("Transmission Interval Will Vary");
            #endregion

            UpdateRecordingTime();
        }

        /// <summary>
        /// Rebuilds the transmission combo box whenever the interval or the active sensors change.
        /// It then tries to reselect the sample count remembered in
        /// LastNumberOfSamplesBetweenTransmissions, and finally refreshes the label and the
        /// recording time.
        /// </summary>
        private void InitializeTimeBetweenTransmissions()
        {
            byte ActiveSensors = GetNumberOfActiveSensors();

            DateTime recordingTime = new DateTime(TimeBetweenSamplesDateTimePicker.Value.Year, TimeBetweenSamplesDateTimePicker.Value.Month, TimeBetweenSamplesDateTimePicker.Value.Day);

            TimeSpan samplingInterval = TimeBetweenSamplesDateTimePicker.Value.TimeOfDay - recordingTime.TimeOfDay;

            if (ActiveSensors > 0)
            {
                TimeBetweenTransmissionsComboBox.Enabled = true;
                byte SamplesInPacket = GetMaxSamplesInOneTransmission();

                byte comboBoxSelectedIndex = 0;

                ArrayList DataSource = new ArrayList();

                if (DataNetDeviceInfo.IsDaqLink && !DataNetDeviceInfo.GSMSupported)
                {
                    // Widens the combo box to the comment box's width so the longer descriptive
                    // choices fit.
                    TimeBetweenTransmissionsComboBox.Size = new Size(CommentTextBox.Size.Width, TimeBetweenTransmissionsComboBox.Size.Height);
                    // Only two choices are offered here: one sample per transmission, or as many
                    // samples as a packet holds. Any remembered count other than 1 therefore maps
                    // to the second choice.
                    int selectedIndex = DataSource.Add(new TransmissionComboItem(1, SettingsFile.BaseSettings.GetString("One Sample Per Transmission")));

                    selectedIndex = DataSource.Add(new TransmissionComboItem(SamplesInPacket, SettingsFile.BaseSettings.GetString("One Transmission Per Device Transmit Time")));

                    if (LastNumberOfSamplesBetweenTransmissions == 1)
                        comboBoxSelectedIndex = 0;
                    else
                        comboBoxSelectedIndex = 1;

                }
                else
                {
                    // tempInterval grows by one sampling interval per loop pass, so at count i it
                    // equals i times the interval. Each item is labelled with the time one
                    // transmission of that many samples spans.
                    TimeSpan tempInterval = samplingInterval;

                    byte MinimumSamples = 1;
                    // On GSM devices, counts below the 30-second minimum are left out. For
                    // example, with a 10-second interval the minimum is 3.
                    if (DataNetDeviceInfo.GSMSupported) MinimumSamples = GetGSMDaqLinkMinimumSamplesInOneTransmission(TimeBetweenSamplesDateTimePicker.Value);

                    for (byte i = 1; i <= SamplesInPacket; ++i)
                    {
                        // The full packet count is always offered even when it is below the
                        // minimum, so the list is never empty. For example, with a 10-second
                        // interval, a packet size of 2 and a minimum of 3, only the item for 2
                        // samples, labelled 0:00:00:20, is added.
                        if (i >= MinimumSamples || i == SamplesInPacket)
                        {
                            int selectedIndex = DataSource.Add(new TransmissionComboItem(i, tempInterval.Days + ":" + tempInterval.Hours.ToString(@"00") + ":" +
                                tempInterval.Minutes.ToString(@"00") + ":" + tempInterval.Seconds.ToString(@"00")));

                            if (LastNumberOfSamplesBetweenTransmissions == i)
                                comboBoxSelectedIndex = (byte)(DataSource.Count - 1);
                        }

                        tempInterval += samplingInterval;
                    }
                }

                TimeBetweenTransmissionsComboBox.DataSource = DataSource;
                TimeBetweenTransmissionsComboBox.DisplayMember = "Name";

                // If the remembered count was not found, or sits at index 0, the first item is
                // selected and the remembered count is reset to 1.
                if (comboBoxSelectedIndex < TimeBetweenTransmissionsComboBox.Items.Count && comboBoxSelectedIndex > 0)
                    TimeBetweenTransmissionsComboBox.SelectedIndex = comboBoxSelectedIndex;
                else
                {
                    TimeBetweenTransmissionsComboBox.SelectedIndex = 0;
                    LastNumberOfSamplesBetweenTransmissions = 1;
                }
            }
            else
            {
                // With no active sensor there is nothing to transmit, so the combo box is disabled
                // and its previous items are left in place.
                TimeBetweenTransmissionsComboBox.Enabled = false;
            }

            // The computed label is refreshed only for DAQLink devices without GSM, and other
            // devices keep their existing label text.
            if(DataNetDeviceInfo.IsDaqLink && !DataNetDeviceInfo.GSMSupported)
                InitializeTimeBetweenTransmissionsLabel();
            UpdateRecordingTime();
        }

        private void TemperatureCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // The row's label and limit checkboxes follow the sensor checkbox. A limit text box is
            // enabled only when both the row and its own limit checkbox are checked.
            InternalTemperatureLabel.Enabled = TemperatureHighAlarmCheckBox.Enabled = TemperatureHighWarningCheckBox.Enabled =
                TemperatureLowAlarmCheckBox.Enabled = TemperatureLowWarningCheckBox.Enabled = TemperatureCheckBox.Checked;

            if (TemperatureCheckBox.Checked)
            {
                TemperatureHighAlarmTextBox.Enabled = TemperatureHighAlarmCheckBox.Checked;
                TemperatureHighWarningTextBox.Enabled = TemperatureHighWarningCheckBox.Checked;
                TemperatureLowAlarmTextBox.Enabled = TemperatureLowAlarmCheckBox.Checked;
                TemperatureLowWarningTextBox.Enabled = TemperatureLowWarningCheckBox.Checked;
            }
            else
                TemperatureHighAlarmTextBox.Enabled = TemperatureHighWarningTextBox.Enabled = TemperatureLowAlarmTextBox.Enabled =
                    TemperatureLowWarningTextBox.Enabled = false;

            // The minimum sample interval is updated first, and the transmission choices are
            // rebuilt afterwards because the active sensor count has changed.
            UpdateMinimumTimeBetweenSamples();
            InitializeTimeBetweenTransmissions();
        }

        private void HumidityCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            InternalHumidityLabel.Enabled = HumidityHighAlarmCheckBox.Enabled = HumidityHighWarningCheckBox.Enabled =
                HumidityLowAlarmCheckBox.Enabled = HumidityLowWarningCheckBox.Enabled = HumidityCheckBox.Checked;
            if (HumidityCheckBox.Checked)
            {

                // Humidity cannot be recorded without temperature, so temperature is forced on and
                // locked. Setting Checked raises no CheckedChanged when the box was already
                // checked, so the handler is called directly to refresh the temperature row and
                // the timing either way.
                TemperatureCheckBox.Checked = true;
                TemperatureCheckBox.Enabled = false;
                TemperatureCheckBox_CheckedChanged(TemperatureCheckBox, new EventArgs());

                HumidityHighAlarmTextBox.Enabled = HumidityHighAlarmCheckBox.Checked;
                HumidityHighWarningTextBox.Enabled = HumidityHighWarningCheckBox.Checked;
                HumidityLowAlarmTextBox.Enabled = HumidityLowAlarmCheckBox.Checked;
                HumidityLowWarningTextBox.Enabled = HumidityLowWarningCheckBox.Checked;
            }
            else
            {
                HumidityHighAlarmTextBox.Enabled = HumidityHighWarningTextBox.Enabled = HumidityLowAlarmTextBox.Enabled =
                    HumidityLowWarningTextBox.Enabled = false;

                // Unchecking humidity unlocks temperature again, except on DNL810 devices, where
                // it stays disabled.
                if (DataNetDeviceInfo.DeviceType != DeviceTypeEnum.DNL810)
                    TemperatureCheckBox.Enabled = true;
            }

            InitializeTimeBetweenTransmissions();
        }

        private void TheCancelButton_Click(object sender, EventArgs e)
        {
            // Closes the dialog with a Cancel result so the caller skips applying any setup.
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void SendSetupButton_Click(object sender, EventArgs e)
        {
            // A setup with no sensor selected is refused with a message, and the form stays open.
            if (NoSensorIsSelected())
            {
                DialogResult warningResult = MessageBox.Show(SettingsFile.BaseSettings.GetString("You must select at least one Sensor to record data.  Please update the setup."), SettingsFile.BaseSettings.ProductName);
                return;
            }

            // Device types other than 0 and DNR800 need the user to confirm, because the setup is
            // only sent when the device is reset. Any answer but Yes leaves the form open.
            if (DataNetDeviceInfo.DeviceType != 0 && DataNetDeviceInfo.DeviceType != DeviceTypeEnum.DNR800)
            {
                DialogResult continueResult = MessageBox.Show(SettingsFile.BaseSettings.GetString("A DataNet Recorder must be connected to the computer in order to setup the device.  This setup will be sent when the device is reset.  Are you sure you want to continue?"),
                    SettingsFile.BaseSettings.ProductName, MessageBoxButtons.YesNo);

                if (continueResult != DialogResult.Yes)
                    return;
            }

            // The dialog closes with OK only when CreateSetupCommands(false) reports success.
            // Otherwise the form stays open so the setup can be corrected.
            if (CreateSetupCommands(false))
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }
    }
}
