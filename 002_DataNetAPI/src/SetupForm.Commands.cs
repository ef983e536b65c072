/*
 * Turns the setup form's controls into the command entries sent to a data logger, and keeps each
 * external sensor's controls in a consistent enabled state. The send button first checks that the
 * device has at least one suitable sensor checked. It then asks for confirmation and calls
 * CreateSetupCommands, which fills CommandList[0] with the comment, sampling interval, internal
 * sensor states, alarm limits, mode bytes and delays. External channels 1–4 go into entries 0–3,
 * and entries 4 and 5 are built from copies of entry 0 for NTC10K and current sensors. Any failed
 * validation returns false, so the form stays open. The per-channel check-box handlers all route
 * to one shared routine, which re-enables controls, adapts the layout for CO2 sensors and
 * recomputes sampling limits.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using System;
using AuxiliaryLibrary.Tools;
using DataNetBase.Sensors;
using System.Collections.Generic;

namespace DataNetAPI
{
    internal partial class SetupForm : Form
    {
      #region Private Methods
      /// <summary>
      /// Returns true when the device's relevant sensor check boxes are all unchecked. With no
      /// DataNetDeviceInfoList, it decides from the single device's DeviceType. Otherwise it tests
      /// each per-type device field that is set and returns true as soon as one present type has
      /// nothing checked.
      /// </summary>
      private bool NoSensorIsSelected()
      {
        // Single-device path. The set of check boxes that counts depends on the model family: the
        // 910 family has no humidity box, while the 920 family adds one.
        if (DataNetDeviceInfoList == null)
        {
          if (DataNetDeviceInfo.DeviceType == DeviceTypeEnum.DNL910 || DataNetDeviceInfo.DeviceType == DeviceTypeEnum.DNL910PA || DataNetDeviceInfo.DeviceType == DeviceTypeEnum.USB910)
          {
            if (!TemperatureCheckBox.Checked
              && !External1CheckBox.Checked
              && !External2CheckBox.Checked
              && !External3CheckBox.Checked
              && !External4CheckBox.Checked)
              return true;

            return false;
          }
          else if (DataNetDeviceInfo.DeviceType == DeviceTypeEnum.DNL920 || DataNetDeviceInfo.DeviceType == DeviceTypeEnum.DNL920PA || DataNetDeviceInfo.DeviceType == DeviceTypeEnum.USB920)
          {
            if (!TemperatureCheckBox.Checked
              && !HumidityCheckBox.Checked
              && !External1CheckBox.Checked
              && !External2CheckBox.Checked
              && !External3CheckBox.Checked
              && !External4CheckBox.Checked)
              return true;

            return false;
          }
          else if (DataNetDeviceInfo.DeviceType == DeviceTypeEnum.DNL804)
          {
            if (!ExternalCurrentCheckBox.Checked)
              return true;

            return false;
          }
          else if (DataNetDeviceInfo.DeviceType == DeviceTypeEnum.DNL808)
          {
            if (!ExternalNTC10KCheckBox.Checked)
              return true;

            return false;
          }
          else if (DataNetDeviceInfo.DeviceType == DeviceTypeEnum.DNL810)
          {
            if (!TemperatureCheckBox.Checked && !HumidityCheckBox.Checked)
              return true;

            return false;
          }

          // Device types not listed here, such as receivers, have no sensor requirement, so the
          // check passes.
          return false;
        }

        // Multi-device path. The check boxes are shared by every device type. For example, if
        // DNL910Device and DNL810Device are both set and only External1 is checked, the 910 test
        // passes but the 810 test returns true.
        if (DNL910Device != null)
        { 
          if (!TemperatureCheckBox.Checked
            && !External1CheckBox.Checked
            && !External2CheckBox.Checked
            && !External3CheckBox.Checked
            && !External4CheckBox.Checked)
            return true;
        }

        if (DNL920Device != null)
        {
          if (!TemperatureCheckBox.Checked
            && !HumidityCheckBox.Checked
            && !External1CheckBox.Checked
            && !External2CheckBox.Checked
            && !External3CheckBox.Checked
            && !External4CheckBox.Checked)
            return true;
        }

        if (DNL804Device != null)
        {
          if (!ExternalCurrentCheckBox.Checked)
            return true;
        }

        if (DNL808Device != null)
        {
          if (!ExternalNTC10KCheckBox.Checked)
            return true;
        }

        if (DNL810Device != null)
        {
          if (!TemperatureCheckBox.Checked && !HumidityCheckBox.Checked)
            return true;
        }

        return false;
      }

      private void SendSetupAndRunButton_Click(object sender, EventArgs e)
      {
        // Blocks the upload before any confirmation is shown when no sensor would be logged.
        if (NoSensorIsSelected())
        {
          DialogResult MRes = MessageBox.Show(SettingsFile.BaseSettings.GetString("You must check at least one sensor!"), SettingsFile.BaseSettings.ProductName);
          return;
        }

        // The form closes with OK only if the user answers Yes and CreateSetupCommands succeeds.
        // Passing true sets the run bit (1) in DataLoggerMode.
        if (MessageBox.Show(SettingsFile.BaseSettings.GetString("Clicking Yes will download the settings to the device."), SettingsFile.BaseSettings.ProductName, MessageBoxButtons.YesNo) == DialogResult.Yes) 
          if (CreateSetupCommands(true))
          {
            DialogResult = DialogResult.OK;
            Close();
          }
      }

      /// <summary>
      /// Fills CommandList in a fixed order and returns false on the first failed validation. The
      /// entries already written at that point keep their new values. Some device kinds return true
      /// early with only the leading fields filled: receivers without network-name support, ZigBee
      /// coordinators and DNR800.
      /// </summary>
      private bool CreateSetupCommands(bool RunMode)
      {
        CommandList[0].DataNetDeviceInfo = DataNetDeviceInfo;
        CommandList[0].SerialNumber = GetSerialNumberFromTextBox();

        // A coordinator or substitute receiver that does not support a network name gets only
        // device info and serial number. The comment is not taken.
        if (DataNetDeviceInfo.IsCoordinatorOrSubstituteReceiver() && DataNetDeviceInfo is DataNetReceiverDevice)
          if (!((DataNetReceiverDevice)DataNetDeviceInfo).SupportsNetworkName)
            return true;

        // In production mode with auto-comment enabled, the comment and the Celsius/Fahrenheit
        // choice come from two parallel lists at AutoCommentIndex. Only AutoCommentList's length
        // is tested, so ProductionAutoCelsiusList must be at least as long. The radio buttons are
        // set here because the Fahrenheit bit is read from them further down.
        if (SettingsFile.BaseSettings.ProductionMode
          && SettingsFile.DataNetAPISettings.UseAutoComment
          && SettingsFile.DataNetAPISettings.AutoCommentList != null
          && SettingsFile.DataNetAPISettings.AutoCommentList.Count > 0
          && SettingsFile.DataNetAPISettings.AutoCommentList.Count > SettingsFile.DataNetAPISettings.AutoCommentIndex)
        {
          CommandList[0].Comment = SettingsFile.DataNetAPISettings.AutoCommentList[SettingsFile.DataNetAPISettings.AutoCommentIndex];
          CelsiusRadioButton.Checked = SettingsFile.DataNetAPISettings.ProductionAutoCelsiusList[SettingsFile.DataNetAPISettings.AutoCommentIndex];
          FahrenheitRadioButton.Checked = !CelsiusRadioButton.Checked;
        }
        else
          CommandList[0].Comment = CommentTextBox.Text;

        if (!Validation.ValidateString(CommandList[0].Comment))
          return false;

        // A ZigBee coordinator needs nothing beyond the validated comment.
        if (DataNetDeviceInfo.DeviceType == DeviceTypeEnum.ZigBeeCoordinator)
          return true;

        // All five external sensor names are validated whether or not their sensors are checked or
        // shown.
        if (!Validation.ValidateString(External1NameTextBox.Text) ||
          !Validation.ValidateString(External2NameTextBox.Text) ||
          !Validation.ValidateString(External3NameTextBox.Text) ||
          !Validation.ValidateString(External4NameTextBox.Text) ||
          !Validation.ValidateString(ExternalCurrentNameTextBox.Text))
          return false;

        // Of these two types, only DNR800 can reach this test, because the coordinator returned
        // above. DNR800 stops after name validation.
        if (DataNetDeviceInfo.DeviceType == DeviceTypeEnum.ZigBeeCoordinator || DataNetDeviceInfo.DeviceType == DeviceTypeEnum.DNR800)
          return true;

        // Converts the picker's time of day to seconds; for example, 01:02:03 gives 3 + 2·60 +
        // 1·3600 = 3723. Under the unchecked cast, values above 65535 seconds (later than
        // 18:12:15) wrap around.
        CommandList[0].TimeBetweenSamples = (ushort)(TimeBetweenSamplesDateTimePicker.Value.Second + TimeBetweenSamplesDateTimePicker.Value.Minute * 60 + TimeBetweenSamplesDateTimePicker.Value.Hour * 3600);
       
        if (TemperatureCheckBox.Checked)
          CommandList[0].InternalTemperatureState = InternalTemperatureStateEnum.InternalTemperatureOnSendData;
        else
          CommandList[0].InternalTemperatureState = InternalTemperatureStateEnum.InternalTemperatureOff;

        if (HumidityCheckBox.Checked)
          CommandList[0].InternalHumidityState = InternalHumidityStateEnum.InternalHumidityOnSendData;
        else
          CommandList[0].InternalHumidityState = InternalHumidityStateEnum.InternalHumidityOff;

        // The transmission count comes from the value the form last stored, not from a control
        // read here.
        CommandList[0].NumberOfSamplesBetweenTransmissions = LastNumberOfSamplesBetweenTransmissions;

        // The DNL808 has no internal sensors; its NTC10K probe's alarm flags and limits are stored
        // in the internal-temperature fields.
        if (DataNetDeviceInfo.DeviceType == DeviceTypeEnum.DNL808)
        {
          CommandList[0].InternalTemperatureActiveHighAlarm = ExternalNTC10KHighAlarmCheckBox.Checked;
          CommandList[0].InternalTemperatureActiveHighWarning = ExternalNTC10KHighWarningCheckBox.Checked;
          CommandList[0].InternalTemperatureActiveLowAlarm = ExternalNTC10KLowAlarmCheckBox.Checked;
          CommandList[0].InternalTemperatureActiveLowWarning = ExternalNTC10KLowWarningCheckBox.Checked;

          // ValidateAlarmLevels writes the four limits by ref straight into the command fields,
          // checked against element 14 of the system sensor list.
          if (!ValidateAlarmLevels(((List<SystemSensorInformation>)SensorInformation.SystemSensorInfoList)[14], ExternalNTC10KHighAlarmCheckBox, ExternalNTC10KHighAlarmTextBox, ExternalNTC10KHighWarningCheckBox, ExternalNTC10KHighWarningTextBox, ExternalNTC10KLowAlarmCheckBox, ExternalNTC10KLowAlarmTextBox, ExternalNTC10KLowWarningCheckBox, ExternalNTC10KLowWarningTextBox, ref CommandList[0].InternalTemperatureHighAlarmValue, ref CommandList[0].InternalTemperatureHighWarningValue, ref CommandList[0].InternalTemperatureLowAlarmValue, ref CommandList[0].InternalTemperatureLowWarningValue))
            return false;
        }
        else
        {
          // All other devices take both temperature and humidity alarm flags from the
          // internal-sensor check boxes.
          CommandList[0].InternalTemperatureActiveHighAlarm = TemperatureHighAlarmCheckBox.Checked;
          CommandList[0].InternalTemperatureActiveHighWarning = TemperatureHighWarningCheckBox.Checked;
          CommandList[0].InternalTemperatureActiveLowAlarm = TemperatureLowAlarmCheckBox.Checked;
          CommandList[0].InternalTemperatureActiveLowWarning = TemperatureLowWarningCheckBox.Checked;

          CommandList[0].InternalHumidityActiveHighAlarm = HumidityHighAlarmCheckBox.Checked;
          CommandList[0].InternalHumidityActiveHighWarning = HumidityHighWarningCheckBox.Checked;
          CommandList[0].InternalHumidityActiveLowAlarm = HumidityLowAlarmCheckBox.Checked;
          CommandList[0].InternalHumidityActiveLowWarning = HumidityLowWarningCheckBox.Checked;

          // The range used to validate the temperature limits depends on whether the device has a
          // digital or an analog internal temperature sensor.
          if (DataNetDeviceInfo.DigitalInternalTemperatureExists)
          {
            if (!ValidateAlarmLevels(SensorInformation.SystemSensorInfoList[SensorTypeEnum.TemperatureInternalSensor], TemperatureHighAlarmCheckBox, TemperatureHighAlarmTextBox, TemperatureHighWarningCheckBox, TemperatureHighWarningTextBox, TemperatureLowAlarmCheckBox, TemperatureLowAlarmTextBox, TemperatureLowWarningCheckBox, TemperatureLowWarningTextBox, ref CommandList[0].InternalTemperatureHighAlarmValue, ref CommandList[0].InternalTemperatureHighWarningValue, ref CommandList[0].InternalTemperatureLowAlarmValue, ref CommandList[0].InternalTemperatureLowWarningValue))
              return false;
          }
          else
          {
            if (!ValidateAlarmLevels(SensorInformation.SystemSensorInfoList[SensorTypeEnum.AnalogInternalTemperatureSensor], TemperatureHighAlarmCheckBox, TemperatureHighAlarmTextBox, TemperatureHighWarningCheckBox, TemperatureHighWarningTextBox, TemperatureLowAlarmCheckBox, TemperatureLowAlarmTextBox, TemperatureLowWarningCheckBox, TemperatureLowWarningTextBox, ref CommandList[0].InternalTemperatureHighAlarmValue, ref CommandList[0].InternalTemperatureHighWarningValue, ref CommandList[0].InternalTemperatureLowAlarmValue, ref CommandList[0].InternalTemperatureLowWarningValue))
              return false;
          }

          // Humidity limits are validated for every non-DNL808 device, including models with no
          // humidity check box.
          if (!ValidateAlarmLevels(SensorInformation.SystemSensorInfoList[SensorTypeEnum.HumidityInternalSensor], HumidityHighAlarmCheckBox, HumidityHighAlarmTextBox, HumidityHighWarningCheckBox, HumidityHighWarningTextBox, HumidityLowAlarmCheckBox, HumidityLowAlarmTextBox, HumidityLowWarningCheckBox, HumidityLowWarningTextBox, ref CommandList[0].InternalHumidityHighAlarmValue, ref CommandList[0].InternalHumidityHighWarningValue, ref CommandList[0].InternalHumidityLowAlarmValue, ref CommandList[0].InternalHumidityLowWarningValue))
            return false;
        }

        // For the 910/920 families, external channels 1–4 map to command entries 0–3 and to device
        // SensorInfoList entries 2–5.
        if (DataNetDeviceInfo.DeviceType == DeviceTypeEnum.DNL910 || DataNetDeviceInfo.DeviceType == DeviceTypeEnum.DNL920 || DataNetDeviceInfo.DeviceType == DeviceTypeEnum.DNL910PA || DataNetDeviceInfo.DeviceType == DeviceTypeEnum.DNL920PA || DataNetDeviceInfo.DeviceType == DeviceTypeEnum.USB910 || DataNetDeviceInfo.DeviceType == DeviceTypeEnum.USB920)
        {
          if (!UpdateSensorInfoInCommand(0, 0, DataNetDeviceInfo.SensorInfoList[2], External1CheckBox, External1ComboBox, External1NameTextBox, External1HighAlarmCheckBox, External1HighAlarmTextBox, External1HighWarningCheckBox, External1HighWarningTextBox, External1LowAlarmCheckBox, External1LowAlarmTextBox, External1LowWarningCheckBox, External1LowWarningTextBox))
            return false;

          if (!UpdateSensorInfoInCommand(1, 1, DataNetDeviceInfo.SensorInfoList[3], External2CheckBox, External2ComboBox, External2NameTextBox, External2HighAlarmCheckBox, External2HighAlarmTextBox, External2HighWarningCheckBox, External2HighWarningTextBox, External2LowAlarmCheckBox, External2LowAlarmTextBox, External2LowWarningCheckBox, External2LowWarningTextBox))
            return false;

          if (!UpdateSensorInfoInCommand(2, 2, DataNetDeviceInfo.SensorInfoList[4], External3CheckBox, External3ComboBox, External3NameTextBox, External3HighAlarmCheckBox, External3HighAlarmTextBox, External3HighWarningCheckBox, External3HighWarningTextBox, External3LowAlarmCheckBox, External3LowAlarmTextBox, External3LowWarningCheckBox, External3LowWarningTextBox))
            return false;

          if (!UpdateSensorInfoInCommand(3, 3, DataNetDeviceInfo.SensorInfoList[5], External4CheckBox, External4ComboBox, External4NameTextBox, External4HighAlarmCheckBox, External4HighAlarmTextBox, External4HighWarningCheckBox, External4HighWarningTextBox, External4LowAlarmCheckBox, External4LowAlarmTextBox, External4LowWarningCheckBox, External4LowWarningTextBox))
            return false;
        }

        // Builds the mode byte from zero: 0x20 for Fahrenheit, 0x01 for run mode and 0x40 for
        // sounding the alarm on warnings. For example, Fahrenheit + run + sound gives 0x61, which
        // becomes 0x69 after 0x08 is added below.
        CommandList[0].DataLoggerMode = 0;

        if (FahrenheitRadioButton.Checked)
          CommandList[0].DataLoggerMode += 32;

        if (RunMode)
          CommandList[0].DataLoggerMode += 1;

        if (SoundAlarmOnWarningCheckBox.Checked)
          CommandList[0].DataLoggerMode += (byte)0x40;

        // Bits 0x10, 0x04 and 0x08 are cleared. Because 0x08 is cleared first, the later += 0x08
        // sets that bit without carrying into the next one.
        CommandList[0].DataLoggerMode = (byte)(CommandList[0].DataLoggerMode & 0xef); // ~0x10
        CommandList[0].DataLoggerMode = (byte)(CommandList[0].DataLoggerMode & 0xfb); // ~0x04
        CommandList[0].DataLoggerMode = (byte)(CommandList[0].DataLoggerMode & 0xf7); // ~0x08

        // The second mode byte holds 0x02 for cyclic logging and 0x01 for anti-tamper. Anti-tamper
        // is taken only when its check box is visible.
        CommandList[0].DataLoggerMode2 = 0;

        if (CyclicCheckBox.Checked)
          CommandList[0].DataLoggerMode2 += 0x02;

        if (AntiTamperModeCheckBox.Visible)
          if (AntiTamperModeCheckBox.Checked)
            CommandList[0].DataLoggerMode2 += 0x01;

        // Each delay is the picker's time of day in whole seconds, with fractions dropped by the
        // cast. Totals above 65535 wrap, as with the sampling interval.
        CommandList[0].AlarmDelay = (ushort)AlarmDelayDateTimePicker.Value.TimeOfDay.TotalSeconds;
        CommandList[0].PreAlarmDelay = (ushort)PreAlarmDelayDateTimePicker.Value.TimeOfDay.TotalSeconds;
        CommandList[0].AlarmDuration = (ushort)AlarmDurationDateTimePicker.Value.TimeOfDay.TotalSeconds;

        // Stores the combo box's selected index as the averaging count. An index of -1 (no
        // selection) becomes 255 under the unchecked cast.
        CommandList[0].NumberOfSamplesToAverage = (byte)AveragingComboBox.SelectedIndex;
        CommandList[0].TCCompensationOn = true;
        // Temperature compensation is always switched on here, and bit 0x08 records it in the mode
        // byte.
        CommandList[0].DataLoggerMode += 0x08;
        CommandList[0].CalibrationRunMode = false;

        // For the NTC10K device, entry 4 starts as a copy of entry 0 with internal sensors marked
        // inactive. It then receives the NTC10K alarm flags and limits again.
        if (DNL808Device != null)
        {
          CommandList[4] = new CommandParameters(CommandList[0]);

          CommandList[4].InternalTemperatureActive = CommandList[4].InternalHumidityActive = false;
          CommandList[4].InternalTemperatureActiveHighAlarm = ExternalNTC10KHighAlarmCheckBox.Checked;
          CommandList[4].InternalTemperatureActiveHighWarning = ExternalNTC10KHighWarningCheckBox.Checked;
          CommandList[4].InternalTemperatureActiveLowAlarm = ExternalNTC10KLowAlarmCheckBox.Checked;
          CommandList[4].InternalTemperatureActiveLowWarning = ExternalNTC10KLowWarningCheckBox.Checked;

          if (!ValidateAlarmLevels(((List<SystemSensorInformation>)SensorInformation.SystemSensorInfoList)[14], ExternalNTC10KHighAlarmCheckBox, ExternalNTC10KHighAlarmTextBox, ExternalNTC10KHighWarningCheckBox, ExternalNTC10KHighWarningTextBox, ExternalNTC10KLowAlarmCheckBox, ExternalNTC10KLowAlarmTextBox, ExternalNTC10KLowWarningCheckBox, ExternalNTC10KLowWarningTextBox, ref CommandList[4].InternalTemperatureHighAlarmValue, ref CommandList[4].InternalTemperatureHighWarningValue, ref CommandList[4].InternalTemperatureLowAlarmValue, ref CommandList[4].InternalTemperatureLowWarningValue))
            return false;
        }

        // Entry 5 carries the current sensor, either from a device list that includes a DNL804 or
        // from a single DNL804. It is filled from element 5 of the system sensor list, which also
        // decides through its SensorExists flag whether the entry is sent.
        if (DNL804Device != null || DataNetDeviceInfo.DeviceType == DeviceTypeEnum.DNL804)
        {
          CommandList[5] = new CommandParameters(CommandList[0]);

          CommandList[5].InternalTemperatureActive = CommandList[5].InternalHumidityActive = false;

          if (!UpdateSensorInfoInCommand(5, 0, ((List<SystemSensorInformation>)SensorInformation.SystemSensorInfoList)[5], ExternalCurrentCheckBox, ExternalCurrentComboBox, ExternalCurrentNameTextBox, ExternalCurrentHighAlarmCheckBox, ExternalCurrentHighAlarmTextBox, ExternalCurrentHighWarningCheckBox, ExternalCurrentHighWarningTextBox, ExternalCurrentLowAlarmCheckBox, ExternalCurrentLowAlarmTextBox, ExternalCurrentLowWarningCheckBox, ExternalCurrentLowWarningTextBox))
            return false;
        }

        return true;
      }

      /// <summary>
      /// Shared handler for the four external channels. Every control of the channel follows the
      /// channel check box, and the limit text boxes additionally follow their own alarm or warning
      /// check box.
      /// </summary>
      private void ExternalCheckBox_CheckedChanged(CheckBox ExternalCheckBox, ComboBox ExternalComboBox, Label ExternalLabel, TextBox ExternalNameTextBox, CheckBox ExternalHighAlarmCheckBox, TextBox ExternalHighAlarmTextBox, CheckBox ExternalHighWarningCheckBox, TextBox ExternalHighWarningTextBox, CheckBox ExternalLowAlarmCheckBox, TextBox ExternalLowAlarmTextBox, CheckBox ExternalLowWarningCheckBox, TextBox ExternalLowWarningTextBox)
      {        
        ExternalLabel.Enabled = ExternalComboBox.Enabled = ExternalNameTextBox.Enabled = ExternalHighAlarmCheckBox.Enabled = ExternalHighWarningCheckBox.Enabled = ExternalLowAlarmCheckBox.Enabled = ExternalLowWarningCheckBox.Enabled = ExternalCheckBox.Checked;

        if (ExternalCheckBox.Checked)
        {
          ExternalHighAlarmTextBox.Enabled = ExternalHighAlarmCheckBox.Checked;
          ExternalHighWarningTextBox.Enabled = ExternalHighWarningCheckBox.Checked;
          ExternalLowAlarmTextBox.Enabled = ExternalLowAlarmCheckBox.Checked;
          ExternalLowWarningTextBox.Enabled = ExternalLowWarningCheckBox.Checked;

          // When the channel is checked, a sensor type must be selected in the combo box, because
          // Items is indexed with SelectedIndex directly.
          SystemSensorInformation SensorInfo = (SystemSensorInformation)ExternalComboBox.Items[ExternalComboBox.SelectedIndex];
          // Current and NTC10K sensors leave the layout as it is. A CO2 sensor makes both alarm
          // limits read-only and hides and unchecks both warnings. Any other type restores them.
          if (SensorInfo.SensorType != SensorTypeEnum.ExternalCurrentSensor && SensorInfo.SensorType != SensorTypeEnum.TemperatureExternalNTC10KSensor)
            if (SensorInfo.SensorType == SensorTypeEnum.CO2Sensor)
            {
              ExternalHighAlarmTextBox.ReadOnly = true;
              ExternalHighWarningTextBox.Visible = ExternalHighWarningTextBox.Enabled = false;
              ExternalHighWarningCheckBox.Visible = ExternalHighWarningCheckBox.Enabled = ExternalHighWarningCheckBox.Checked = false;
              ExternalLowWarningTextBox.Visible = ExternalLowWarningTextBox.Enabled = false;
              ExternalLowWarningCheckBox.Visible = ExternalLowWarningCheckBox.Enabled = ExternalLowWarningCheckBox.Checked = false;
              ExternalLowAlarmTextBox.ReadOnly = true;
            }
            else
            {
              ExternalHighAlarmTextBox.ReadOnly = false;

              ExternalHighWarningTextBox.Visible = true;
              ExternalHighWarningCheckBox.Visible = ExternalHighWarningCheckBox.Enabled = true;
              ExternalLowWarningTextBox.Visible = true;
              ExternalLowWarningCheckBox.Visible = ExternalLowWarningCheckBox.Enabled = true;
              ExternalLowAlarmTextBox.ReadOnly = false;
            }
        }
        else
          ExternalHighAlarmTextBox.Enabled = ExternalHighWarningTextBox.Enabled = ExternalLowAlarmTextBox.Enabled = ExternalLowWarningTextBox.Enabled = false;

        // Checking or unchecking a channel changes the set of active sensors, so the minimum
        // sampling interval and the transmission timing are recomputed.
        UpdateMinimumTimeBetweenSamples();
        InitializeTimeBetweenTransmissions();
      }

      /// <summary>
      /// Each channel's CheckedChanged event forwards its own controls to the shared handler.
      /// </summary>
      private void External1CheckBox_CheckedChanged(object sender, EventArgs e)
      {
        ExternalCheckBox_CheckedChanged(External1CheckBox, External1ComboBox, External1Label, External1NameTextBox, External1HighAlarmCheckBox, External1HighAlarmTextBox, External1HighWarningCheckBox, External1HighWarningTextBox, External1LowAlarmCheckBox, External1LowAlarmTextBox, External1LowWarningCheckBox, External1LowWarningTextBox);
      }

      private void External2CheckBox_CheckedChanged(object sender, EventArgs e)
      {
        ExternalCheckBox_CheckedChanged(External2CheckBox, External2ComboBox, External2Label, External2NameTextBox, External2HighAlarmCheckBox, External2HighAlarmTextBox, External2HighWarningCheckBox, External2HighWarningTextBox, External2LowAlarmCheckBox, External2LowAlarmTextBox, External2LowWarningCheckBox, External2LowWarningTextBox);
      }

      private void External3CheckBox_CheckedChanged(object sender, EventArgs e)
      {
        ExternalCheckBox_CheckedChanged(External3CheckBox, External3ComboBox, External3Label, External3NameTextBox, External3HighAlarmCheckBox, External3HighAlarmTextBox, External3HighWarningCheckBox, External3HighWarningTextBox, External3LowAlarmCheckBox, External3LowAlarmTextBox, External3LowWarningCheckBox, External3LowWarningTextBox);
      }

      private void External4CheckBox_CheckedChanged(object sender, EventArgs e)
      {
        ExternalCheckBox_CheckedChanged(External4CheckBox, External4ComboBox, External4Label, External4NameTextBox, External4HighAlarmCheckBox, External4HighAlarmTextBox, External4HighWarningCheckBox, External4HighWarningTextBox, External4LowAlarmCheckBox, External4LowAlarmTextBox, External4LowWarningCheckBox, External4LowWarningTextBox);
      }

      /// <summary>
      /// Writes one sensor's settings into CommandList[ListSensorIndex] and returns false only when
      /// alarm validation fails. SensorInfo is the sensor's current description and serves both as
      /// the reset source and as the baseline for change detection. If the sensor does not exist,
      /// or nothing changed, SendCommand is cleared so the entry is not sent.
      /// </summary>
      private bool UpdateSensorInfoInCommand(byte ListSensorIndex, byte ExternalSensorIndex, SensorInformation SensorInfo, CheckBox SensorCheckBox, ComboBox SensorComboBox, TextBox SensorNameTextBox, CheckBox SensorHighAlarmCheckBox, TextBox SensorHighAlarmTextBox, CheckBox SensorHighWarningCheckBox, TextBox SensorHighWarningTextBox, CheckBox SensorLowAlarmCheckBox, TextBox SensorLowAlarmTextBox, CheckBox SensorLowWarningCheckBox, TextBox SensorLowWarningTextBox)
      {
        if (SensorInfo.SensorExists)
        {
          CommandList[ListSensorIndex].DataNetDeviceInfo = DataNetDeviceInfo;
          // The index is stored on CommandList[ExternalSensorIndex], not on the target entry. When
          // the two arguments differ, as in the entry 5 call with 0, it lands on entry 0.
          CommandList[ExternalSensorIndex].ExternalSensorIndex = ExternalSensorIndex;

          SensorInformation NewSensorInfo = CommandList[ListSensorIndex].SensorInfo;
          NewSensorInfo.ActiveSensor = SensorCheckBox.Checked;

          // When the sensor is checked and a type is selected, the descriptor and limits come from
          // that type. When it is unchecked or no type is selected, ResetSensorCommand restores
          // the values from SensorInfo instead.
          if (SensorCheckBox.Checked)
          {
            if (SensorComboBox.SelectedIndex >= 0)
            {
              SystemSensorInformation ARent = (SystemSensorInformation)SensorComboBox.Items[SensorComboBox.SelectedIndex];

              NewSensorInfo.SensorMinimum = ARent.SensorMinimum;
              NewSensorInfo.SensorMaximum = ARent.SensorMaximum;
              NewSensorInfo.SensorName = SensorNameTextBox.Text;
              NewSensorInfo.SensorUnit = ARent.SensorUnit;
              NewSensorInfo.SensorType = ARent.SensorType;
              NewSensorInfo.UserDefinedSensor = ARent.UserDefinedSensor;
              NewSensorInfo.StartValue = ARent.StartValue;
              NewSensorInfo.StepValue = ARent.StepValue;                // Just copy
              NewSensorInfo.DefinedSensorDecimalPointLocation = ARent.DefinedSensorDecimalPointLocation;
              NewSensorInfo.DefinedFirstValue = ARent.DefinedFirstValue;
              NewSensorInfo.DefinedSecondValue = ARent.DefinedSecondValue;

              // The limits start from the entry's current values and are passed by ref. Whatever
              // ValidateAlarmLevels leaves in them is written back, whether it succeeds or fails.
              float HighAlarmValue = NewSensorInfo.HighAlarmValue, LowAlarmValue = NewSensorInfo.LowAlarmValue, HighWarningValue = NewSensorInfo.HighWarningValue, LowWarningValue = NewSensorInfo.LowWarningValue;
              
              if (!ValidateAlarmLevels(ARent, SensorHighAlarmCheckBox, SensorHighAlarmTextBox, SensorHighWarningCheckBox, SensorHighWarningTextBox, SensorLowAlarmCheckBox, SensorLowAlarmTextBox, SensorLowWarningCheckBox, SensorLowWarningTextBox, ref HighAlarmValue, ref HighWarningValue, ref LowAlarmValue, ref LowWarningValue))
              {
                NewSensorInfo.LowAlarmValue = LowAlarmValue;
                NewSensorInfo.HighAlarmValue = HighAlarmValue;
                NewSensorInfo.LowWarningValue = LowWarningValue;
                NewSensorInfo.HighWarningValue = HighWarningValue;

                return false;
              }

              NewSensorInfo.LowAlarmValue = LowAlarmValue;
              NewSensorInfo.HighAlarmValue = HighAlarmValue;
              NewSensorInfo.LowWarningValue = LowWarningValue;
              NewSensorInfo.HighWarningValue = HighWarningValue;

              // The active flags are set only after validation succeeds. On failure the previous
              // flags stay in the entry.
              NewSensorInfo.ActiveHighAlarm = SensorHighAlarmCheckBox.Checked;
              NewSensorInfo.ActiveHighWarning = SensorHighWarningCheckBox.Checked;
              NewSensorInfo.ActiveLowAlarm = SensorLowAlarmCheckBox.Checked;
              NewSensorInfo.ActiveLowWarning = SensorLowWarningCheckBox.Checked;
            }
            else
              ResetSensorCommand(ListSensorIndex, SensorInfo);
          }
          else
            ResetSensorCommand(ListSensorIndex, SensorInfo);

          // An entry whose settings match the sensor's current description is not sent, which
          // avoids rewriting an unchanged sensor.
          if (!CheckIfSensorSettingsWereChanged(NewSensorInfo, SensorInfo))
            CommandList[ListSensorIndex].SendCommand = false;
        }
        else
          CommandList[ListSensorIndex].SendCommand = false;

        return true;
      }

      /// <summary>
      /// Copies name, unit, type, user-defined scaling and the four limits from SensorInfo into the
      /// command entry. It does not touch ActiveSensor, the active alarm flags or the minimum and
      /// maximum, so those keep whatever was set before the call.
      /// </summary>
      private void ResetSensorCommand(byte SensorIndex, SensorInformation SensorInfo)
      {
        CommandList[SensorIndex].SensorInfo.SensorName = SensorInfo.SensorName;
        CommandList[SensorIndex].SensorInfo.SensorUnit = SensorInfo.SensorUnit;
        CommandList[SensorIndex].SensorInfo.SensorType = SensorInfo.SensorType;

        CommandList[SensorIndex].SensorInfo.UserDefinedSensor = SensorInfo.UserDefinedSensor;
        CommandList[SensorIndex].SensorInfo.StartValue = SensorInfo.StartValue;
        CommandList[SensorIndex].SensorInfo.StepValue = SensorInfo.StepValue;

        CommandList[SensorIndex].SensorInfo.DefinedSensorDecimalPointLocation = SensorInfo.DefinedSensorDecimalPointLocation;
        CommandList[SensorIndex].SensorInfo.DefinedFirstValue = SensorInfo.DefinedFirstValue;
        CommandList[SensorIndex].SensorInfo.DefinedSecondValue = SensorInfo.DefinedSecondValue;

        CommandList[SensorIndex].SensorInfo.HighAlarmValue = SensorInfo.HighAlarmValue;
        CommandList[SensorIndex].SensorInfo.HighWarningValue = SensorInfo.HighWarningValue;
        CommandList[SensorIndex].SensorInfo.LowAlarmValue = SensorInfo.LowAlarmValue;
        CommandList[SensorIndex].SensorInfo.LowWarningValue = SensorInfo.LowWarningValue;
      }
      #endregion
    }
}
