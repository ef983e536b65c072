/*
 * Drives the part of the setup form that lists DataNet loggers and shows or hides fields for the
 * selected device kind. When a device list is set, the logger grid is filled and the detail fields
 * are set to placeholders and disabled. Router and coordinator devices share one hiding routine,
 * and coordinator mode runs it first and then hides more. Time values move between a UInt16 count
 * of seconds and DateTimePicker controls pinned to 1 January 2000. Delay pickers are rounded down
 * to whole multiples of the sample interval, and per-sensor alarm and warning limits are written
 * into text boxes, converted to Fahrenheit when the base settings are not in Celsius mode.
 */
#pragma warning disable 1591

using DataNetBase;
using DataNetBase.Devices;
using DataNetBase.Sensors;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DataNetAPI
{
    internal partial class SetupForm : Form
    {
        /// <summary>
        /// Datanet-lokiloggereiden listan näyttäminen
        /// </summary>
        private void InitializeLoggersList()
        {
            // With no device list there is nothing to show, so the method leaves the form
            // untouched.
            if (DataNetDeviceInfoList != null)
            {
                // The grid is filled first, then every detail field is set to a placeholder and
                // disabled, because no row is chosen yet.
                InitializeLoggerListPage();

                CommentLabel.Enabled = false;
                CommentTextBox.TextAlign = HorizontalAlignment.Center;
                // The comment, serial number and version boxes all get the same localized
                // placeholder string.
                CommentTextBox.Text = SettingsFile.BaseSettings.GetString("DataNetAPI_L_Ei_valittu");
                CommentOnLCDLabel.Enabled = CommentOnLCD.Enabled = CommentTextBox.Enabled = false;


                SerialNumberLabel.Enabled = false;
                SerialNumberTextBox.Text = SettingsFile.BaseSettings.GetString("DataNetAPI_L_Ei_valittu");
                SerialNumberTextBox.Enabled = false;
                FirmwareVersionLabel.Enabled = false;
                VersionTextBox.Text = SettingsFile.BaseSettings.GetString("DataNetAPI_L_Ei_valittu");
                VersionTextBox.Enabled = false;
                // The battery picture is hidden and the battery, reception and recording-time
                // labels keep only their localized captions.
                BatteryPictureBox.Visible = false;
                BatteryLabel.Text = SettingsFile.BaseSettings.GetString("DataNetAPI_L_Paristoaika");
                BatteryLabel.Enabled = false;
                ReceptionLabel.Text = SettingsFile.BaseSettings.GetString("DataNetAPI_L_Lähetysteho");
                ReceptionLabel.Enabled = false;
                RecordingTimeLabel.Text = SettingsFile.BaseSettings.GetString("DataNetAPI_L_Tallennusaika");
                RecordingTimeLabel.Enabled = false;
            }
        }

        /// <summary>
        /// Loggerin tallennusajan näyttäminen
        /// </summary>
        private void UpdateRecordingTime()
        {
            // The recording time is computed only when no device list is set, because it depends
            // on a single device's sensor and interval settings.
            if (DataNetDeviceInfoList != null)
                return;

            byte numberOfActiveSensors = GetNumberOfActiveSensors();
            // With zero active sensors, no time is computed and the label shows the no-recording
            // text.
            if (numberOfActiveSensors == 0)
            {
                RecordingTimeLabel.Text = SettingsFile.BaseSettings.GetString(SettingsFile.BaseSettings.GetString("DataNetAPI_L_Tallennusaika") + "DataNetAPI_L_Ei_tallenna");
                return;
            }
            // The caption is set first so the label still has text if the calculation below
            // throws.
            RecordingTimeLabel.Text = SettingsFile.BaseSettings.GetString("DataNetAPI_L_Tallennusaika");
            byte samples = LastNumberOfSamplesBetweenTransmissions;
            // The interval in seconds is read from the picker's time of day, so 00:05:30 gives
            // 5*60+30 = 330 seconds, which is passed with the sensor count and the samples per
            // transmission.
            TimeSpan recordingTime = DataNetDevice.CalculateRecordingTime(numberOfActiveSensors, samples, TimeBetweenSamplesDateTimePicker.Value.Hour * 3600 + TimeBetweenSamplesDateTimePicker.Value.Minute * 60 + TimeBetweenSamplesDateTimePicker.Value.Second);
            // The result is shown as days, then hours, minutes and seconds taken from the TimeSpan
            // parts.
            RecordingTimeLabel.Text = SettingsFile.BaseSettings.GetString("DataNetAPI_L_Tallennusaika") + "DataNetAPI_L_" + recordingTime.Days + "DataNetAPI_L_pv" + recordingTime.Hours.ToString("DataNetAPI_L_xx") + "DataNetAPI_L_:" + recordingTime.Minutes.ToString("DataNetAPI_L_xx") + "DataNetAPI_L_:" + recordingTime.Seconds.ToString("DataNetAPI_L_xx");
            // In production mode the maximum number of samples for the same sensor count and
            // samples value is added after the time.
            if (SettingsFile.BaseSettings.ProductionMode)
                RecordingTimeLabel.Text += "DataNetAPI_L_ (" + DataNetDevice.CalculateMaximumNumberOfSamples(numberOfActiveSensors, samples).ToString() + "DataNetAPI_L_ mittausta)";
        }

        /// <summary>
        /// DateTimePick-komponentin valikon alustaminen
        /// </summary>
        /// <param name="aDateTimePicker">Kehittynyt ajan valinta -komponentti joka pitää alustaa</param>
        private void InitializeDateTimePicker(DateTimePicker aDateTimePicker, UInt16 aValue)
        {
            // The picker shows only a time, and its value is midnight on 1 January 2000 plus
            // aValue seconds, so 90 gives 00:01:30. The UInt16 maximum of 65535 seconds is
            // 18:12:15, so the value never runs past that day.
            aDateTimePicker.Format = DateTimePickerFormat.Custom;
            aDateTimePicker.CustomFormat = "DataNetAPI_CB_HH:mm:ss";
            TimeSpan timeSpan = new TimeSpan(0, 0, 0, aValue);
            aDateTimePicker.Value = new DateTime(2000, 1, 1, 0, 0, 0) + timeSpan;
        }

        /// <summary>
        /// Muuttaa konfigurointilomaketta kokoomalaitteiden konfigurointilomakkeeksi
        /// </summary>
        private void ChangeToCoordinatorMode()
        {
            // Coordinator mode hides everything router mode hides, so the router routine runs
            // first and this method then hides the battery and reception fields as well.
            ChangeToRouterMode();
            BatteryLabel.Visible = BatteryPictureBox.Visible = ReceptionLabel.Visible = false;
            // Only a receiver device that supports a network name keeps the comment controls,
            // which are relabeled as the logger name and its LCD text. Every other coordinator
            // hides them.
            if (DataNetDeviceInfo is DataNetReceiverDevice && ((DataNetReceiverDevice)DataNetDeviceInfo).SupportsNetworkName)
            {
                CommentLabel.Text = SettingsFile.BaseSettings.GetString("DataNetAPI_L_Loggerin_nimi");
                CommentOnLCDLabel.Text = SettingsFile.BaseSettings.GetString("DataNetAPI_L_Lokiloggerin_nimi_LCD_näytolla");
            }
            else
                CommentLabel.Visible = CommentOnLCDLabel.Visible = CommentOnLCD.Visible = CommentTextBox.Visible = false;

            // The device's full network name is appended to the window title.
            Text += "DataNetAPI_L__-_" + DataNetDeviceInfo.NetworkNameFullString;
        }

        /// <summary>
        /// Muuttaa konfigurointilomaketta reititinlaitteiden konfigurointilomakkeeksi
        /// </summary>
        private void ChangeToRouterMode()
        {
            // Router-type devices do no measuring, so the run button, the alarm tab, the timing,
            // averaging, unit and sensor controls and the recording time are all hidden.
            SendSetupAndRunButton.Visible = false;
            SetupTabControl.TabPages.Remove(AlarmSetupPage);
            TimeBetweenTransmissionsLabel.Visible = TimeBetweenTransmissionsComboBox.Visible = false;
            TimeBetweenSamplesLabel.Visible = TimeBetweenSamplesDateTimePicker.Visible = false;
            AveragingLabel.Visible = AveragingComboBox.Visible = false;
            TemperatureUnitsLabel.Visible = CelsiusRadioButton.Visible = FahrenheitRadioButton.Visible = false;
            HumidityCheckBox.Visible = TemperatureCheckBox.Visible = false;
            External1CheckBox.Visible = External1ComboBox.Visible = External1NameTextBox.Visible = false;
            External2CheckBox.Visible = External2ComboBox.Visible = External2NameTextBox.Visible = false;
            External3CheckBox.Visible = External3ComboBox.Visible = External3NameTextBox.Visible = false;
            External4CheckBox.Visible = External4ComboBox.Visible = External4NameTextBox.Visible = false;
            // The send button is relabeled because here it only stores the settings.
            SendSetupButton.Text = SettingsFile.BaseSettings.GetString("DataNetAPI_L_Muista_asetukset");
            SensorTypeLabel.Visible = CustomSensorNameLabel.Visible = false;
            RecordingTimeLabel.Visible = false;
            ExternalCurrentComboBox.Visible = ExternalCurrentNameTextBox.Visible = false;
            // DNR800 devices also hide the LCD comment option and its label.
            if (DataNetDeviceInfo.DeviceType == DeviceTypeEnum.DNR800)
            {
                CommentOnLCD.Visible = CommentOnLCDLabel.Visible = false;
            }
        }

        private void InitializeLoggerListPage()
        {
            // The rows are cleared first, so calling this again does not add the same devices
            // twice.
            DeviceGridView.Rows.Clear();
            foreach (DataNetDevice device in DataNetDeviceInfoList)
            {
                // Each device in the list adds one row with its serial number and comment, in list
                // order.
                int i = DeviceGridView.Rows.Add(device.SerialNumber.ToString(), device.Comment);
            }
        }



        /// <summary>
        /// The alarm and pre-alarm delays are each rounded on their own, against the current sample
        /// interval.
        /// </summary>
        private void ValidateAlarmPreAlarmDelay()
        {
            //Validoi hälytysten viiveajat
            ValidateDelay(AlarmDelayDateTimePicker);
            ValidateDelay(PreAlarmDelayDateTimePicker);
        }

        /// <summary>
        /// The picker's value is turned into seconds since midnight of its own day and compared
        /// with the sample interval in seconds, read from the interval picker.
        /// </summary>
        private void ValidateDelay(DateTimePicker aDateTimePicker)
        {
            //Validoi viiveajan. Jos viiveaika ei ole mittausvälin monikerta, pyöristää valitsimen arvon alaspäin lähimpään monikertaan.
            DateTime dt = new DateTime(aDateTimePicker.Value.Year, aDateTimePicker.Value.Month, aDateTimePicker.Value.Day, 0, 0, 0);
            TimeSpan ts = aDateTimePicker.Value - dt;
            int i = (int)ts.TotalSeconds;
            ushort samplesAndTransmissionsTime = (UInt16)(TimeBetweenSamplesDateTimePicker.Value.Second + TimeBetweenSamplesDateTimePicker.Value.Minute * 60 + TimeBetweenSamplesDateTimePicker.Value.Hour * 3600);

            // The seconds are capped at 65535, the largest UInt16 value, matching the range the
            // pickers are set from.
            if (i > 65535)
                i = 65535;
            // Only a delay that is not a whole multiple of the interval is changed. With an
            // interval of 60 and a delay of 130, 130 % 60 = 10, so the delay becomes (130 / 60) *
            // 60 = 120, shown as 00:02:00.
            if ((i % samplesAndTransmissionsTime) != 0)
            {
                i = (i / samplesAndTransmissionsTime) * samplesAndTransmissionsTime;
                ts = new TimeSpan(0, 0, 0, i);
                // The new value is pinned to 1 January 2000 like the pickers set by
                // InitializeDateTimePicker.
                aDateTimePicker.Value = new DateTime(2000, 1, 1, 0, 0, 0) + ts;
            }
        }

        /// <summary>
        /// Sets one sensor's row of alarm and warning controls in one of three states: null info
        /// hides the row, a missing sensor disables it, and an existing sensor shows its limits.
        /// SensorLabel and SensorCheckBox may be null, but the four alarm check boxes and text
        /// boxes are used without checks.
        /// </summary>
        private void UpdateSensorInfo(SensorInformation SensorInfo, Label SensorLabel, CheckBox SensorCheckBox, CheckBox SensorHighAlarmCheckBox, TextBox SensorHighAlarmTextBox, CheckBox SensorHighWarningCheckBox, TextBox SensorHighWarningTextBox, CheckBox SensorLowAlarmCheckBox, TextBox SensorLowAlarmTextBox, CheckBox SensorLowWarningCheckBox, TextBox SensorLowWarningTextBox)
        {
            if (SensorInfo != null)
            {
                if (SensorInfo.SensorExists)
                {
                    // Limits of temperature sensors are converted to Fahrenheit when the base
                    // settings are not in Celsius mode. Other sensors always show their stored
                    // values with the sensor's format string.
                    if (SensorInfo.IsTemperatureSensor())
                    {
                        if (!SettingsFile.BaseSettings.CelsiusMode)
                        {
                            SensorHighAlarmTextBox.Text = TemperatureConverter.CelsiusToFahrenheit(SensorInfo.HighAlarmValue).ToString(SensorInfo.FormatString);
                            SensorHighWarningTextBox.Text = TemperatureConverter.CelsiusToFahrenheit(SensorInfo.HighWarningValue).ToString(SensorInfo.FormatString);
                            SensorLowAlarmTextBox.Text = TemperatureConverter.CelsiusToFahrenheit(SensorInfo.LowAlarmValue).ToString(SensorInfo.FormatString);
                            SensorLowWarningTextBox.Text = TemperatureConverter.CelsiusToFahrenheit(SensorInfo.LowWarningValue).ToString(SensorInfo.FormatString);
                        }
                        else
                        {
                            SensorHighAlarmTextBox.Text = SensorInfo.HighAlarmValue.ToString(SensorInfo.FormatString);
                            SensorHighWarningTextBox.Text = SensorInfo.HighWarningValue.ToString(SensorInfo.FormatString);
                            SensorLowAlarmTextBox.Text = SensorInfo.LowAlarmValue.ToString(SensorInfo.FormatString);
                            SensorLowWarningTextBox.Text = SensorInfo.LowWarningValue.ToString(SensorInfo.FormatString);
                        }
                    }
                    else
                    {
                        SensorHighAlarmTextBox.Text = SensorInfo.HighAlarmValue.ToString(SensorInfo.FormatString);
                        SensorHighWarningTextBox.Text = SensorInfo.HighWarningValue.ToString(SensorInfo.FormatString);
                        SensorLowAlarmTextBox.Text = SensorInfo.LowAlarmValue.ToString(SensorInfo.FormatString);
                        SensorLowWarningTextBox.Text = SensorInfo.LowWarningValue.ToString(SensorInfo.FormatString);
                    }
                    // UpdateTextBoxValue runs on each box only after its text has been set above.
                    UpdateTextBoxValue(SensorHighAlarmTextBox, SensorInfo);
                    UpdateTextBoxValue(SensorHighWarningTextBox, SensorInfo);
                    UpdateTextBoxValue(SensorLowAlarmTextBox, SensorInfo);
                    UpdateTextBoxValue(SensorLowWarningTextBox, SensorInfo);

                    // For an active sensor, each limit box is enabled exactly when its check box
                    // is checked, both taken from the matching Active flag.
                    if (SensorInfo.ActiveSensor)
                    {
                        if (SensorCheckBox != null)
                            SensorCheckBox.Visible = SensorCheckBox.Checked = true;
                        SensorHighAlarmTextBox.Enabled = SensorHighAlarmCheckBox.Checked = SensorInfo.ActiveHighAlarm;
                        SensorHighWarningTextBox.Enabled = SensorHighWarningCheckBox.Checked = SensorInfo.ActiveHighWarning;
                        SensorLowAlarmTextBox.Enabled = SensorLowAlarmCheckBox.Checked = SensorInfo.ActiveLowAlarm;
                        SensorLowWarningTextBox.Enabled = SensorLowWarningCheckBox.Checked = SensorInfo.ActiveLowWarning;
                    }
                    else
                    {
                        // An inactive sensor's check box stays visible but unchecked, so it can be
                        // switched on, while its label and all eight limit controls are disabled.
                        if (SensorCheckBox != null)
                        {
                            SensorCheckBox.Checked = false;
                            SensorCheckBox.Visible = true;
                        }
                        if (SensorLabel != null)
                            SensorLabel.Enabled = false;
                        SensorHighAlarmCheckBox.Enabled = SensorHighAlarmTextBox.Enabled = SensorHighWarningCheckBox.Enabled = SensorHighWarningTextBox.Enabled = SensorLowAlarmCheckBox.Enabled = SensorLowAlarmTextBox.Enabled = SensorLowWarningCheckBox.Enabled = SensorLowWarningTextBox.Enabled = false;
                    }
                }
                else
                {
                    // A sensor that does not exist has its check box disabled as well as its label
                    // and limit controls.
                    if (SensorCheckBox != null)
                        SensorCheckBox.Enabled = false;
                    if (SensorLabel != null)
                        SensorLabel.Enabled = false;
                    SensorHighAlarmCheckBox.Enabled = SensorHighAlarmTextBox.Enabled = SensorHighWarningCheckBox.Enabled = SensorHighWarningTextBox.Enabled = SensorLowAlarmCheckBox.Enabled = SensorLowAlarmTextBox.Enabled = SensorLowWarningCheckBox.Enabled = SensorLowWarningTextBox.Enabled = false;
                }
            }
            else
            {
                // With no sensor info at all, the whole row, label and check box included, is
                // hidden.
                if (SensorLabel != null)
                    SensorLabel.Visible = false;
                if (SensorCheckBox != null)
                    SensorCheckBox.Visible = false;
                SensorHighAlarmCheckBox.Visible = SensorHighAlarmTextBox.Visible = SensorHighWarningCheckBox.Visible = SensorHighWarningTextBox.Visible = SensorLowAlarmCheckBox.Visible = SensorLowAlarmTextBox.Visible = SensorLowWarningCheckBox.Visible = SensorLowWarningTextBox.Visible = false;
            }
        }
    }
}
#pragma warning restore 1591
