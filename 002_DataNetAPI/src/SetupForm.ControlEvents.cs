/*
 * Handles the setup form's control events. It keeps each sensor's alarm and warning threshold
 * boxes in step with their checkboxes, the selected sensor type and the sensor's limits, and it
 * refreshes sampling and transmission settings when related controls change. Most threshold
 * handlers call UpdateTextBoxValue, which parses the typed value, rounds it through the sensor's
 * digital value, clamps it to the sensor's range and writes it back formatted, working in Celsius
 * when the settings are in Fahrenheit. The four external channels share one combo-box routine, fed
 * with each channel's own controls. The alarm handlers read the sensor from the channel's current
 * combo selection, so a selection must exist before they run.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows.Forms;


using DataNetBase;
using DataNetBase.Devices;


using DataNetBase.Sensors;

using System.IO.Ports;


namespace DataNetAPI
{
    /// <summary>
    /// Form used to setup the DAQLink and DAQPro EX and House Monitoring System dataloggers
    /// </summary>
    internal partial class SetupForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Decides whether SensorInfo differs from CommandListSensorInfo in any setting that
        /// matters, by checking fields in a fixed order and returning at the first difference. The
        /// order matters: existence and active state are tested before any detail. Only
        /// SensorInfo's SensorExists flag is consulted, not the other argument's.
        /// </summary>
        private bool CheckIfSensorSettingsWereChanged(SensorInformation CommandListSensorInfo, SensorInformation SensorInfo)
        {
            // A sensor that doesn't exist never counts as changed, whatever the other fields hold.
            if (SensorInfo.SensorExists == false)
                return false;
            // Switching a sensor on or off is a change in itself, tested before the details so
            // that it is caught even when every other field matches.
            if (CommandListSensorInfo.ActiveSensor != SensorInfo.ActiveSensor)
                return true;
            // Both sides are now equally active, so if SensorInfo is inactive, differing names,
            // units or thresholds are ignored. For example, two inactive sensors named differently
            // give false.
            if (SensorInfo.ActiveSensor == false)
                return false;
            if (CommandListSensorInfo.SensorName != SensorInfo.SensorName)
                return true;
            if (CommandListSensorInfo.SensorUnit != SensorInfo.SensorUnit)
                return true;
            if (CommandListSensorInfo.SensorType != SensorInfo.SensorType)
                return true; ;
            // Matching SensorType alone isn't enough; the user-defined type details must match
            // too, as judged by SameUserDefinedSensorType.
            if (CommandListSensorInfo.SameUserDefinedSensorType(SensorInfo) == false)
                return true;
            // From here on each threshold value, and then each threshold's on/off flag, is
            // compared; any single mismatch reports a change.
            if (CommandListSensorInfo.HighAlarmValue != SensorInfo.HighAlarmValue)
                return true;
            if (CommandListSensorInfo.HighWarningValue != SensorInfo.HighWarningValue)
                return true;
            if (CommandListSensorInfo.LowAlarmValue != SensorInfo.LowAlarmValue)
                return true;
            if (CommandListSensorInfo.LowWarningValue != SensorInfo.LowWarningValue)
                return true;
            if (CommandListSensorInfo.ActiveHighAlarm != SensorInfo.ActiveHighAlarm)
                return true;
            if (CommandListSensorInfo.ActiveHighWarning != SensorInfo.ActiveHighWarning)
                return true;
            if (CommandListSensorInfo.ActiveLowAlarm != SensorInfo.ActiveLowAlarm)
                return true;
            if (CommandListSensorInfo.ActiveLowWarning != SensorInfo.ActiveLowWarning)
                return true;
            // Every compared field matched, so the sensor counts as unchanged.
            return false;
        }

        /// <summary>
        /// A new sampling interval changes which transmission intervals can be offered, so the
        /// transmission choices are rebuilt from it.
        /// </summary>
        private void TimeBetweenSamplesDateTimePicker_ValueChanged(object sender, EventArgs e)
        {
            InitializeTimeBetweenTransmissions();
        }

        /// <summary>
        /// Stores the sample count of the chosen transmission interval and refreshes the dependent
        /// display. A null SelectedItem, which means no current selection, is ignored.
        /// </summary>
        private void TimeBetweenTransmissionsComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            TransmissionComboItem TCI = (TransmissionComboItem)TimeBetweenTransmissionsComboBox.SelectedItem;
            if (TCI != null)
            {
                // Remembered in a field so that later code can reuse the chosen sample count
                // without reading the combo box again.
                LastNumberOfSamplesBetweenTransmissions = TCI.NumberOfSamplesBetweenTransmissions;
                // A DaqLink without GSM support only has its transmission label refreshed. It
                // returns before UpdateRecordingTime, so the recording time isn't recalculated on
                // that path.
                if (DataNetDeviceInfo.IsDaqLink)
                {
                    if (!((GenericDevice)DataNetDeviceInfo).GSMSupported)
                    {
                        InitializeTimeBetweenTransmissionsLabel();
                        return;
                    }

                }
                // Every other device recalculates the recording time from the new transmission
                // choice.
                UpdateRecordingTime();
            }
        }

        private void CloseButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Putting the caret after the last character on entry means that typing adds to the
        /// existing comment instead of replacing or splitting it.
        /// </summary>
        private void CommentTextBox_Enter(object sender, EventArgs e)
        {
            CommentTextBox.SelectionStart = CommentTextBox.Text.Length;
        }

        private void TemperatureLowAlarmTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
        }


        private void TemperatureHighAlarmTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
        }
        private void HumidityLowAlarmTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
        }
        private void HumidityHighAlarmTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
        }
        //-------------------------------------------------------
        private void External1LowAlarmTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
        }
        private void External1HighAlarmTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
        }
        //-------------------------------------------------------
        private void External2LowAlarmTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
        }
        private void External2HighAlarmTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
        }
        //-------------------------------------------------------
        private void External3LowAlarmTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
        }
        private void External3HighAlarmTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
        }

        //-------------------------------------------------------
        private void External4LowAlarmTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
        }
        private void External4HighAlarmTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
        }

        /// <summary>
        /// Shared refresh for one external channel, called with that channel's controls whenever
        /// its sensor type changes. It copies the sensor's default name into the name box and sets
        /// the threshold fields to suit the type. A SelectedIndex of -1, meaning no selection,
        /// leaves every control untouched.
        /// </summary>
        private void ExternalComboBox_SelectedIndexChanged(ComboBox ExternalComboBox,
            TextBox ExternalNameTextBox,
            CheckBox ExternalHighAlarmCheckBox,
            TextBox ExternalHighAlarmTextBox,
            CheckBox ExternalHighWarningCheckBox,
            TextBox ExternalHighWarningTextBox,
            CheckBox ExternalLowAlarmCheckBox,
            TextBox ExternalLowAlarmTextBox,
            CheckBox ExternalLowWarningCheckBox,
            TextBox ExternalLowWarningTextBox)
        {
            if (ExternalComboBox.SelectedIndex >= 0)
            {
                // Combo items are expected to be SystemSensorInformation objects; the cast throws
                // if an item is of another type.
                SystemSensorInformation SysSensorInfo = (SystemSensorInformation)ExternalComboBox.Items[ExternalComboBox.SelectedIndex];
                // Overwrites any name the user typed. Through the name box's TextChanged handler
                // this also updates the channel's label.
                ExternalNameTextBox.Text = SysSensorInfo.SensorName;
                // Multiple pulse counter and flow rate totalizer types get no threshold setup
                // here. The method hides the External1 alarm block and leaves before any text box
                // is filled.
                if (SysSensorInfo.SensorType == SensorTypeEnum.ExternalMultiplePulseCounter || SysSensorInfo.SensorType == SensorTypeEnum.ExternalFlowRateTotalizer)
                {
                    EnableExternal1Alarms(false);
                    return;
                }
                // Only channel 1 has its alarm block shown again here; the other channels keep
                // whatever visibility they already had.
                if (ExternalComboBox == External1ComboBox)
                    EnableExternal1Alarms(true);
                // A switch counter has no numeric range, so the alarm boxes get fixed texts from
                // the string table and are made read-only. The warning controls are hidden,
                // disabled and unchecked.
                if (SysSensorInfo.SensorType == SensorTypeEnum.ExternalSwitchCounter)
                {
                    ExternalHighAlarmTextBox.Text = SettingsFile.BaseSettings.GetString(StringTable.Get(20050));
                    ExternalLowAlarmTextBox.Text = SettingsFile.BaseSettings.GetString(StringTable.Get(20037));
                    ExternalHighAlarmTextBox.ReadOnly = true;

                    // A chained assignment: false is stored in Checked and then passed leftward,
                    // so all five properties end up false.
                    ExternalHighWarningTextBox.Visible =
                    ExternalHighWarningTextBox.Enabled =
                    ExternalHighWarningCheckBox.Visible =
                    ExternalHighWarningCheckBox.Enabled =
                    ExternalHighWarningCheckBox.Checked = false;

                    ExternalLowWarningTextBox.Visible =
                    ExternalLowWarningTextBox.Enabled =
                    ExternalLowWarningCheckBox.Visible =
                    ExternalLowWarningCheckBox.Enabled =
                    ExternalLowWarningCheckBox.Checked = false;

                    

                    ExternalLowAlarmTextBox.ReadOnly = true;
                    
                    return;
                }
                // For a ranged sensor, both alarm and both warning boxes start at the sensor's
                // full range: the high boxes at SensorMaximum and the low boxes at SensorMinimum,
                // formatted with the sensor's FormatString.
                ExternalHighAlarmTextBox.Text = SysSensorInfo.SensorMaximum.ToString(SysSensorInfo.FormatString);
                ExternalHighWarningTextBox.Text = SysSensorInfo.SensorMaximum.ToString(SysSensorInfo.FormatString);
                ExternalLowAlarmTextBox.Text = SysSensorInfo.SensorMinimum.ToString(SysSensorInfo.FormatString);
                ExternalLowWarningTextBox.Text = SysSensorInfo.SensorMinimum.ToString(SysSensorInfo.FormatString);

                // Undoes the read-only state that a switch counter may have left on this channel.
                ExternalHighAlarmTextBox.ReadOnly = false;


                // Shows the warning controls again after a switch counter hid them. The warning
                // text boxes' Enabled state isn't set here; the checkbox handlers set it from
                // Checked.
                ExternalHighWarningTextBox.Visible =
                    ExternalHighWarningCheckBox.Visible =
                    ExternalHighWarningCheckBox.Enabled =
                    ExternalLowWarningTextBox.Visible =
                    ExternalLowWarningCheckBox.Visible =
                    ExternalLowWarningCheckBox.Enabled = true;

                ExternalLowAlarmTextBox.ReadOnly = false;
            }
        }

        /// <summary>
        /// Shows or hides all eight alarm and warning controls of channel 1. The checkboxes are
        /// cleared first, so hidden thresholds are never left switched on.
        /// </summary>
        private void EnableExternal1Alarms(bool Enable)
        {
            External1HighAlarmCheckBox.Checked =
               External1HighWarningCheckBox.Checked =
               External1LowAlarmCheckBox.Checked =
               External1LowWarningCheckBox.Checked = false;
            // Chained assignment, so every control gets the same Visible value, Enable.
            External1HighAlarmCheckBox.Visible = 
                External1HighAlarmTextBox.Visible =
                External1HighWarningCheckBox.Visible =
                External1HighWarningTextBox.Visible =
                External1LowAlarmCheckBox.Visible = 
                External1LowAlarmTextBox.Visible =
                External1LowWarningCheckBox.Visible =
                External1LowWarningTextBox.Visible =  Enable;
        }

        /// <summary>
        /// Passes channel 1's own controls to the shared refresh, then recomputes the minimum
        /// sample interval, since a sensor type change can affect it.
        /// </summary>
        private void External1ComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            ExternalComboBox_SelectedIndexChanged(External1ComboBox,
                External1NameTextBox,
                External1HighAlarmCheckBox,
                External1HighAlarmTextBox,
                External1HighWarningCheckBox,
                External1HighWarningTextBox,
                External1LowAlarmCheckBox,
                External1LowAlarmTextBox,
                External1LowWarningCheckBox,
                External1LowWarningTextBox);
            // Runs after the shared refresh, so it sees the controls already updated for the new
            // sensor.
            UpdateMinimumTimeBetweenSamples();
        }

        /// <summary>
        /// Same flow as channel 1, wired to channel 2's controls.
        /// </summary>
        private void External2ComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            ExternalComboBox_SelectedIndexChanged(External2ComboBox,
                External2NameTextBox,
                External2HighAlarmCheckBox,
                External2HighAlarmTextBox,
                External2HighWarningCheckBox,
                External2HighWarningTextBox,
                External2LowAlarmCheckBox,
                External2LowAlarmTextBox,
                External2LowWarningCheckBox,
                External2LowWarningTextBox);
            UpdateMinimumTimeBetweenSamples();
        }

        /// <summary>
        /// Same flow as channel 1, wired to channel 3's controls.
        /// </summary>
        private void External3ComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            ExternalComboBox_SelectedIndexChanged(External3ComboBox,
                External3NameTextBox,
                External3HighAlarmCheckBox,
                External3HighAlarmTextBox,
                External3HighWarningCheckBox,
                External3HighWarningTextBox,
                External3LowAlarmCheckBox,
                External3LowAlarmTextBox,
                External3LowWarningCheckBox,
                External3LowWarningTextBox);
            UpdateMinimumTimeBetweenSamples();
        }

        /// <summary>
        /// Same flow as channel 1, wired to channel 4's controls.
        /// </summary>
        private void External4ComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            ExternalComboBox_SelectedIndexChanged(External4ComboBox,
                External4NameTextBox,
                External4HighAlarmCheckBox,
                External4HighAlarmTextBox,
                External4HighWarningCheckBox,
                External4HighWarningTextBox,
                External4LowAlarmCheckBox,
                External4LowAlarmTextBox,
                External4LowWarningCheckBox,
                External4LowWarningTextBox);
            UpdateMinimumTimeBetweenSamples();
        }


        /// <summary>
        /// Mirrors the channel's name into its label on each keystroke, and also when the name is
        /// set by the combo-box refresh.
        /// </summary>
        private void External1NameTextBox_TextChanged(object sender, EventArgs e)
        {
            External1Label.Text = External1NameTextBox.Text;
        }

        /// <summary>
        /// Same mirroring for channel 2.
        /// </summary>
        private void External2NameTextBox_TextChanged(object sender, EventArgs e)
        {
            External2Label.Text = External2NameTextBox.Text;
        }

        /// <summary>
        /// Same mirroring for channel 3.
        /// </summary>
        private void External3NameTextBox_TextChanged(object sender, EventArgs e)
        {
            External3Label.Text = External3NameTextBox.Text;
        }

        /// <summary>
        /// Same mirroring for channel 4.
        /// </summary>
        private void External4NameTextBox_TextChanged(object sender, EventArgs e)
        {
            External4Label.Text = External4NameTextBox.Text;
        }
        //------------------------------------------------------
        private void CheckInternalTemperatureAlarmCheckBox(object sender, EventArgs e)
        {
            if (sender == TemperatureHighAlarmCheckBox)
            {
                TemperatureHighAlarmTextBox.Enabled = TemperatureHighAlarmCheckBox.Checked;
                // The digital internal sensor's limits and conversion are used when the device
                // reports one; otherwise the analog internal temperature sensor's are used.
                if (DataNetDeviceInfo.DigitalInternalTemperatureExists)
                    UpdateTextBoxValue(TemperatureHighAlarmTextBox, SensorInformation.SystemSensorInfoList[SensorTypeEnum.DigitalInternalTemperatureSensor]);
                else
                    UpdateTextBoxValue(TemperatureHighAlarmTextBox, SensorInformation.SystemSensorInfoList[SensorTypeEnum.InternalTemperatureSensor]);
                return;
            }
            if (sender == TemperatureHighWarningCheckBox)
            {
                TemperatureHighWarningTextBox.Enabled = TemperatureHighWarningCheckBox.Checked;
                if (DataNetDeviceInfo.DigitalInternalTemperatureExists)
                    UpdateTextBoxValue(TemperatureHighWarningTextBox, SensorInformation.SystemSensorInfoList[SensorTypeEnum.DigitalInternalTemperatureSensor]);
                else
                    UpdateTextBoxValue(TemperatureHighWarningTextBox, SensorInformation.SystemSensorInfoList[SensorTypeEnum.InternalTemperatureSensor]);
                return;
            }
            if (sender == TemperatureLowAlarmCheckBox)
            {
                TemperatureLowAlarmTextBox.Enabled = TemperatureLowAlarmCheckBox.Checked;
                if (DataNetDeviceInfo.DigitalInternalTemperatureExists)
                    UpdateTextBoxValue(TemperatureLowAlarmTextBox, SensorInformation.SystemSensorInfoList[SensorTypeEnum.DigitalInternalTemperatureSensor]);
                else
                    UpdateTextBoxValue(TemperatureLowAlarmTextBox, SensorInformation.SystemSensorInfoList[SensorTypeEnum.InternalTemperatureSensor]);
                return;
            }
            if (sender == TemperatureLowWarningCheckBox)
            {
                TemperatureLowWarningTextBox.Enabled = TemperatureLowWarningCheckBox.Checked;
                if (DataNetDeviceInfo.DigitalInternalTemperatureExists)
                    UpdateTextBoxValue(TemperatureLowWarningTextBox, SensorInformation.SystemSensorInfoList[SensorTypeEnum.DigitalInternalTemperatureSensor]);
                else
                    UpdateTextBoxValue(TemperatureLowWarningTextBox, SensorInformation.SystemSensorInfoList[SensorTypeEnum.InternalTemperatureSensor]);
                return;
            }
        }
        //--------------------------------------------
        private void CheckInternalHumidityAlarmCheckBox(object sender, EventArgs e)
        {

            if (sender == HumidityHighAlarmCheckBox)
            {
                HumidityHighAlarmTextBox.Enabled = HumidityHighAlarmCheckBox.Checked;
                UpdateTextBoxValue(HumidityHighAlarmTextBox, SensorInformation.SystemSensorInfoList[SensorTypeEnum.InternalHumiditySensor]);
                return;
            }
            if (sender == HumidityHighWarningCheckBox)
            {
                HumidityHighWarningTextBox.Enabled = HumidityHighWarningCheckBox.Checked;
                UpdateTextBoxValue(HumidityHighWarningTextBox, SensorInformation.SystemSensorInfoList[SensorTypeEnum.InternalHumiditySensor]);
                return;
            }
            if (sender == HumidityLowAlarmCheckBox)
            {
                HumidityLowAlarmTextBox.Enabled = HumidityLowAlarmCheckBox.Checked;
                UpdateTextBoxValue(HumidityLowAlarmTextBox, SensorInformation.SystemSensorInfoList[SensorTypeEnum.InternalHumiditySensor]);
                return;
            }
            if (sender == HumidityLowWarningCheckBox)
            {
                HumidityLowWarningTextBox.Enabled = HumidityLowWarningCheckBox.Checked;
                UpdateTextBoxValue(HumidityLowWarningTextBox, SensorInformation.SystemSensorInfoList[SensorTypeEnum.InternalHumiditySensor]);
                return;
            }
        }
        //----------------------------------------------------------
        private void CheckExternal1AlarmCheckBox(object sender, EventArgs e)
        {
            // Reads channel 1's sensor from the combo selection. With no selection, SelectedIndex
            // is -1 and the Items indexer throws, so a sensor must be selected before any of these
            // checkboxes change.
            SensorInformation SysSensorInfo = (SensorInformation)External1ComboBox.Items[External1ComboBox.SelectedIndex];
            // For a switch counter, the high and low alarms exclude each other. Toggling the high
            // box clears the low box and disables its text. The value isn't normalised, because
            // UpdateTextBoxValue ignores switch counters anyway.
            if (sender == External1HighAlarmCheckBox)
            {
                External1HighAlarmTextBox.Enabled = External1HighAlarmCheckBox.Checked;
                if (SysSensorInfo.SensorType != SensorTypeEnum.ExternalSwitchCounter)
                   UpdateTextBoxValue(External1HighAlarmTextBox, SysSensorInfo);
                else
                {
                    External1LowAlarmCheckBox.Checked = false;
                    External1LowAlarmTextBox.Enabled = false;
                }
                return;
            }
            // Warnings are normalised unconditionally; for a switch counter their controls are
            // hidden by the combo refresh.
            if (sender == External1HighWarningCheckBox)
            {
                External1HighWarningTextBox.Enabled = External1HighWarningCheckBox.Checked;
                UpdateTextBoxValue(External1HighWarningTextBox, SysSensorInfo);
                return;
            }
            // The mirror of the high branch: with a switch counter, toggling the low alarm clears
            // and disables the high alarm.
            if (sender == External1LowAlarmCheckBox)
            {
                External1LowAlarmTextBox.Enabled = External1LowAlarmCheckBox.Checked;
                if (SysSensorInfo.SensorType != SensorTypeEnum.ExternalSwitchCounter)
                   UpdateTextBoxValue(External1LowAlarmTextBox, SysSensorInfo);
                else
                {
                    External1HighAlarmCheckBox.Checked = false;
                    External1HighAlarmTextBox.Enabled = false;
                }
                return;
            }
            if (sender == External1LowWarningCheckBox)
            {
                External1LowWarningTextBox.Enabled = External1LowWarningCheckBox.Checked;
                UpdateTextBoxValue(External1LowWarningTextBox, SysSensorInfo);
                return;
            }
        }
        //----------------------------------------------------------
        private void CheckExternal2AlarmCheckBox(object sender, EventArgs e)
        {
            SensorInformation SysSensorInfo = (SensorInformation)External2ComboBox.Items[External2ComboBox.SelectedIndex];
            if (sender == External2HighAlarmCheckBox)
            {
                External2HighAlarmTextBox.Enabled = External2HighAlarmCheckBox.Checked;
                // Switch counters skip value normalisation and make the low alarm give way to the
                // high alarm.
                if (SysSensorInfo.SensorType != SensorTypeEnum.ExternalSwitchCounter)
                    UpdateTextBoxValue(External2HighAlarmTextBox, SysSensorInfo);
                else
                {
                    External2LowAlarmCheckBox.Checked = false;
                    External2LowAlarmTextBox.Enabled = false;
                }
                return;
            }
            if (sender == External2HighWarningCheckBox)
            {
                External2HighWarningTextBox.Enabled = External2HighWarningCheckBox.Checked;
                UpdateTextBoxValue(External2HighWarningTextBox, SysSensorInfo);
                return;
            }
            if (sender == External2LowAlarmCheckBox)
            {
                External2LowAlarmTextBox.Enabled = External2LowAlarmCheckBox.Checked;
                // Switch counters make the high alarm give way to the low alarm.
                if (SysSensorInfo.SensorType != SensorTypeEnum.ExternalSwitchCounter)
                    UpdateTextBoxValue(External2LowAlarmTextBox, SysSensorInfo);
                else
                {
                    External2HighAlarmCheckBox.Checked = false;
                    External2HighAlarmTextBox.Enabled = false;
                }
                return;
            }
            if (sender == External2LowWarningCheckBox)
            {
                External2LowWarningTextBox.Enabled = External2LowWarningCheckBox.Checked;
                UpdateTextBoxValue(External2LowWarningTextBox, SysSensorInfo);
                return;
            }
        }
        //--------------------------------------------------
        private void CheckExternal3AlarmCheckBox(object sender, EventArgs e)
        {
            SensorInformation SysSensorInfo = (SensorInformation)External3ComboBox.Items[External3ComboBox.SelectedIndex];
            if (sender == External3HighAlarmCheckBox)
            {
                External3HighAlarmTextBox.Enabled = External3HighAlarmCheckBox.Checked;
                // Switch counters skip normalisation and clear the opposite alarm.
                if (SysSensorInfo.SensorType != SensorTypeEnum.ExternalSwitchCounter)
                    UpdateTextBoxValue(External3HighAlarmTextBox, SysSensorInfo);
                else
                {
                    External3LowAlarmCheckBox.Checked = false;
                    External3LowAlarmTextBox.Enabled = false;
                }
                return;
            }
            if (sender == External3HighWarningCheckBox)
            {
                External3HighWarningTextBox.Enabled = External3HighWarningCheckBox.Checked;
                UpdateTextBoxValue(External3HighWarningTextBox, SysSensorInfo);
                return;
            }
            if (sender == External3LowAlarmCheckBox)
            {
                External3LowAlarmTextBox.Enabled = External3LowAlarmCheckBox.Checked;
                // Switch counters skip normalisation and clear the opposite alarm.
                if (SysSensorInfo.SensorType != SensorTypeEnum.ExternalSwitchCounter)
                    UpdateTextBoxValue(External3LowAlarmTextBox, SysSensorInfo);
                else
                {
                    External3HighAlarmCheckBox.Checked = false;
                    External3HighAlarmTextBox.Enabled = false;
                }
                return;
            }
            if (sender == External3LowWarningCheckBox)
            {
                External3LowWarningTextBox.Enabled = External3LowWarningCheckBox.Checked;
                UpdateTextBoxValue(External3LowWarningTextBox, SysSensorInfo);
                return;
            }
        }
        //--------------------------------------------------
        private void CheckExternal4AlarmCheckBox(object sender, EventArgs e)
        {
            SensorInformation SysSensorInfo = (SensorInformation)External4ComboBox.Items[External4ComboBox.SelectedIndex];
            if (sender == External4HighAlarmCheckBox)
            {
                External4HighAlarmTextBox.Enabled = External4HighAlarmCheckBox.Checked;
                // Switch counters skip normalisation and clear the opposite alarm.
                if (SysSensorInfo.SensorType != SensorTypeEnum.ExternalSwitchCounter)
                    UpdateTextBoxValue(External4HighAlarmTextBox, SysSensorInfo);
                else
                {
                    External4LowAlarmCheckBox.Checked = false;
                    External4LowAlarmTextBox.Enabled = false;
                }
                return;
            }
            if (sender == External4HighWarningCheckBox)
            {
                External4HighWarningTextBox.Enabled = External4HighWarningCheckBox.Checked;
                UpdateTextBoxValue(External4HighWarningTextBox, SysSensorInfo);
                return;
            }
            if (sender == External4LowAlarmCheckBox)
            {
                External4LowAlarmTextBox.Enabled = External4LowAlarmCheckBox.Checked;
                // Switch counters skip normalisation and clear the opposite alarm.
                if (SysSensorInfo.SensorType != SensorTypeEnum.ExternalSwitchCounter)
                    UpdateTextBoxValue(External4LowAlarmTextBox, SysSensorInfo);
                else
                {
                    External4HighAlarmCheckBox.Checked = false;
                    External4HighAlarmTextBox.Enabled = false;
                }
                return;
            }
            if (sender == External4LowWarningCheckBox)
            {
                External4LowWarningTextBox.Enabled = External4LowWarningCheckBox.Checked;
                UpdateTextBoxValue(External4LowWarningTextBox, SysSensorInfo);
                return;
            }
        }
        //-----------------------------------------------------
        private void CheckExternalNTC10KAlarmCheckBox(object sender, EventArgs e)
        {
            if (sender == ExternalNTC10KHighAlarmCheckBox)
            {
                ExternalNTC10KHighAlarmTextBox.Enabled = ExternalNTC10KHighAlarmCheckBox.Checked;
                UpdateTextBoxValue(ExternalNTC10KHighAlarmTextBox, SensorInformation.SystemSensorInfoList[14]);
                return;
            }
            if (sender == ExternalNTC10KHighWarningCheckBox)
            {
                ExternalNTC10KHighWarningTextBox.Enabled = ExternalNTC10KHighWarningCheckBox.Checked;
                UpdateTextBoxValue(ExternalNTC10KHighWarningTextBox, SensorInformation.SystemSensorInfoList[14]);
                return;
            }
            if (sender == ExternalNTC10KLowAlarmCheckBox)
            {
                ExternalNTC10KLowAlarmTextBox.Enabled = ExternalNTC10KLowAlarmCheckBox.Checked;
                UpdateTextBoxValue(ExternalNTC10KLowAlarmTextBox, SensorInformation.SystemSensorInfoList[14]);
                return;
            }
            if (sender == ExternalNTC10KLowWarningCheckBox)
            {
                ExternalNTC10KLowWarningTextBox.Enabled = ExternalNTC10KLowWarningCheckBox.Checked;
                UpdateTextBoxValue(ExternalNTC10KLowWarningTextBox, SensorInformation.SystemSensorInfoList[14]);
                return;
            }
        }
        //---------------------------------------------------

        private void CheckExternalCurrentAlarmCheckBox(object sender, EventArgs e)
        {
            // The current channel takes its sensor from ExternalCurrentComboBox, which must have a
            // selection, or the indexer throws.
            SensorInformation SysSensorInfo = (SensorInformation)ExternalCurrentComboBox.Items[ExternalCurrentComboBox.SelectedIndex]; 
            // No switch-counter case here: each branch just enables its box and normalises the
            // value against the selected current sensor.
            if (sender == ExternalCurrentHighAlarmCheckBox)
            {
                ExternalCurrentHighAlarmTextBox.Enabled = ExternalCurrentHighAlarmCheckBox.Checked;
                UpdateTextBoxValue(ExternalCurrentHighAlarmTextBox, SysSensorInfo);
                return;
            }
            if (sender == ExternalCurrentHighWarningCheckBox)
            {
                ExternalCurrentHighWarningTextBox.Enabled = ExternalCurrentHighWarningCheckBox.Checked;
                UpdateTextBoxValue(ExternalCurrentHighWarningTextBox, SysSensorInfo);
                return;
            }
            if (sender == ExternalCurrentLowAlarmCheckBox)
            {
                ExternalCurrentLowAlarmTextBox.Enabled = ExternalCurrentLowAlarmCheckBox.Checked;
                UpdateTextBoxValue(ExternalCurrentLowAlarmTextBox, SysSensorInfo);
                return;
            }
            if (sender == ExternalCurrentLowWarningCheckBox)
            {
                ExternalCurrentLowWarningTextBox.Enabled = ExternalCurrentLowWarningCheckBox.Checked;
                UpdateTextBoxValue(ExternalCurrentLowWarningTextBox, SysSensorInfo);
                return;
            }
        }

        //---------------------------------------------------------
        private void LeaveTemperatureAlarmTextBoxes(object sender, EventArgs e)
        {
            if (DataNetDeviceInfo.DigitalInternalTemperatureExists)
                UpdateTextBoxValue((TextBox)sender, SensorInformation.SystemSensorInfoList[SensorTypeEnum.DigitalInternalTemperatureSensor]);
            else
                UpdateTextBoxValue((TextBox)sender, SensorInformation.SystemSensorInfoList[SensorTypeEnum.InternalTemperatureSensor]);
            return;
        }
        //-------------------------------------------------------
        private void LeaveHumidityAlarmTextBoxes(object sender, EventArgs e)
        {
            UpdateTextBoxValue((TextBox)sender, SensorInformation.SystemSensorInfoList[SensorTypeEnum.InternalHumiditySensor]);
        }
        //--------------------------------
        private void LeaveExternal1AlarmTextBoxes(object sender, EventArgs e)
        {
            SensorInformation SysSensorInfo = (SensorInformation)External1ComboBox.Items[External1ComboBox.SelectedIndex];
            float Value = UpdateTextBoxValue((TextBox)sender, SysSensorInfo);

        }
        //-------------------------------
        private void LeaveExternal2AlarmTextBoxes(object sender, EventArgs e)
        {
            SensorInformation SysSensorInfo = (SensorInformation)External2ComboBox.Items[External2ComboBox.SelectedIndex];
           float Value = UpdateTextBoxValue((TextBox)sender, SysSensorInfo);

        }
        //-------------------------------
        private void LeaveExternal3AlarmTextBoxes(object sender, EventArgs e)
        {
            SensorInformation SysSensorInfo = (SensorInformation)External3ComboBox.Items[External3ComboBox.SelectedIndex];
            float Value = UpdateTextBoxValue((TextBox)sender, SysSensorInfo);
        }
        //---------------------------------
        private void LeaveExternal4AlarmTextBoxes(object sender, EventArgs e)
        {
            SensorInformation SysSensorInfo = (SensorInformation)External4ComboBox.Items[External4ComboBox.SelectedIndex];
            float Value = UpdateTextBoxValue((TextBox)sender, SysSensorInfo);
        }
        //------------------------------------------
        private void LeaveExternalNTC10KAlarmTextBoxes(object sender, EventArgs e)
        {
            UpdateTextBoxValue((TextBox)sender, SensorInformation.SystemSensorInfoList[14]);

        }
        //-------------------------------------------
        private void LeaveExternalCurrentAlarmTextBoxes(object sender, EventArgs e)
        {
            SensorInformation SysSensorInfo = (SensorInformation)ExternalCurrentComboBox.Items[ExternalCurrentComboBox.SelectedIndex]; 
            float Value = UpdateTextBoxValue((TextBox)sender, SysSensorInfo);
        }
        //--------------------------
        private uint GetSerialNumberFromTextBox()
        {
            uint NewSerialNumber = 0;
            try
            {
                if (SerialNumberTextBox.Text != "")
                    NewSerialNumber = (uint)Convert.ToInt32(SerialNumberTextBox.Text);
            }
            catch { } // if exception return 0
            return NewSerialNumber;
        }

        /// <summary>
        /// Normalises a threshold text box in place and returns the normalised value. The typed
        /// text is parsed, turned into the sensor's digital value and back, so it snaps to a value
        /// the sensor can represent, and then clamped to [SensorMinimum, SensorMaximum]. The
        /// finally block always rewrites the box with the result in the sensor's FormatString,
        /// including after a parse error or an empty box.
        /// </summary>
        private float UpdateTextBoxValue(TextBox myTextBox, SensorInformation SensorInfo)
        {
            // Switch-counter boxes hold fixed texts, not numbers, so they are left as they are;
            // returning before the try also skips the rewrite in finally.
            if (SensorInfo.SensorType == SensorTypeEnum.ExternalSwitchCounter)
                return 0; //doesn't apply to a pulse

            // Stays 0 for an empty box or a parse failure, so those cases leave "0" formatted in
            // the box.
            float Value = 0;
            try
            {
                if (myTextBox.Text != "")
                {
                    UInt16 DigitalValue;
                    if (SensorInfo.IsTemperatureSensor())
                    {
                        // In Fahrenheit mode the value is converted to Celsius first, and the
                        // digital round trip and range clamp are applied in Celsius. For example,
                        // if SensorMaximum were 80, typing 212 gives 100 °C, which clamps to 80 °C
                        // and returns as 176 °F.
                        if (SettingsFile.BaseSettings.CelsiusMode == false)
                        {
                            Value = float.Parse(myTextBox.Text);
                            Value = TemperatureConverter.FahrenheitToCelsius(Value);
                            DigitalValue = SensorInfo.GetDigitalValueFromSensorValue(Value, true);
                            Value = SensorInfo.GetSensorValueFromDigitalValue(DigitalValue, true);
                            if (Value < SensorInfo.SensorMinimum)
                                Value = SensorInfo.SensorMinimum;
                            else if (Value > SensorInfo.SensorMaximum)
                                Value = SensorInfo.SensorMaximum;
                            Value = TemperatureConverter.CelsiusToFahrenheit(Value);
                            // Returning from inside the try still runs the finally block, which
                            // writes this Fahrenheit value into the box.
                            return Value;
                        }

                    }
                    //-----------------------------------------
                    Value = float.Parse(myTextBox.Text);
                    DigitalValue = SensorInfo.GetDigitalValueFromSensorValue(Value, true);
                    Value = SensorInfo.GetSensorValueFromDigitalValue(DigitalValue, true);
                    // The clamp comes after the digital round trip, so the displayed value never
                    // lies outside the sensor's range, even when the conversion rounds past it.
                    if (Value < SensorInfo.SensorMinimum)
                        Value = SensorInfo.SensorMinimum;
                    else if (Value > SensorInfo.SensorMaximum)
                        Value = SensorInfo.SensorMaximum;
                    
                }
            }
            catch
            {
                // Any parse or conversion failure shows a message but does not stop the box from
                // being rewritten in finally.
                MessageBox.Show(SettingsFile.BaseSettings.GetString(StringTable.Get(38131)), SettingsFile.BaseSettings.ProductName);
            }
            finally
            {
                myTextBox.Text = Value.ToString(SensorInfo.FormatString);
            }
            return Value;
        }

        //---------------------
    }
}
