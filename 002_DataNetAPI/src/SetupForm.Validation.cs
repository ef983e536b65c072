/*
 * Validates the setup form's inputs and keeps related controls in step with them.
 * ValidateAlarmLevels reads a sensor's four alarm and warning limits into ref floats, converting
 * Fahrenheit to Celsius when needed, and checks that the enabled limits are in order. The Leave
 * handlers and UpdateMinimumTimeBetweenSamples react to user edits: the sampling picker's minimum
 * is recomputed from the checked external channels. The key, comment and contact handlers filter
 * keystrokes, mirror the comment into the LCD preview, and maintain the SMS contact list.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using AuxiliaryLibrary.Tools;
using DataNetBase.Controls;
using DataNetBase;
using DataNetBase.Devices;
using DataNetBase.Forms;
using DataNetBase.Sensors;
using Validation = AuxiliaryLibrary.Tools.Validation;

namespace DataNetAPI
{
    #region SetupForm
    partial class SetupForm : Form
    {
        /// <summary>
        /// Returns false, after showing one message box, when the limits are out of order. Example:
        /// a checked high alarm of 30 and a checked high warning of 30 fail, because each pair must
        /// be strictly decreasing.
        /// </summary>
        private bool ValidateAlarmLevels(SensorInformation SensorInfo, CheckBox SensorHighAlarmCheckBox, TextBox SensorHighAlarmTextBox,
            CheckBox SensorHighWarningCheckBox, TextBox SensorHighWarningTextBox, CheckBox SensorLowAlarmCheckBox, TextBox SensorLowAlarmTextBox,
            CheckBox SensorLowWarningCheckBox, TextBox SensorLowWarningTextBox, ref float SensorHighAlarm, ref float SensorHighWarning, ref float SensorLowAlarm, ref float SensorLowWarning)
        {
            bool AlarmsOK = true;

            // These two sensor types use no limits: all four boxes are unchecked and validation
            // passes. The ref values are left untouched.
            if (SensorInfo.SensorType == SensorTypeEnum.GIP18E || SensorInfo.SensorType == SensorTypeEnum.GIR)
            {
                SensorHighAlarmCheckBox.Checked = SensorHighWarningCheckBox.Checked = SensorLowWarningCheckBox.Checked = SensorLowAlarmCheckBox.Checked = false;

                return (true);
            }

            // For a Remote sensor the high and low alarms are fixed at 1 and 0. The warning ref
            // values are not assigned here. The only rule is that both alarms cannot be enabled
            // and checked together.
            if (SensorInfo.SensorType == SensorTypeEnum.Remote)
            {
                SensorHighAlarm = 1.00f;
                SensorLowAlarm = 0.00f;

                if (SensorHighAlarmCheckBox.Enabled == true)
                {
                    if (SensorHighAlarmCheckBox.Checked == true)
                    {
                        if (SensorLowAlarmCheckBox.Enabled == true)
                        {
                            if (SensorLowAlarmCheckBox.Checked == true)
                            {
                                AlarmsOK = false;
                            }
                        }
                    }
                }
            }
            else
            {
                // The text boxes show Fahrenheit when Celsius mode is off, so the values are
                // converted before they are stored. The conversion is increasing, so the order
                // checks below give the same result in either unit.
                if (SensorInfo.IsTemperatureSensor() && SettingsFile.BaseSettings.CelsiusMode == false)
                {
                    SensorHighAlarm = TemperatureConverter.FahrenheitToCelsius(UpdateTextBoxValue(SensorHighAlarmTextBox, SensorInfo));
                    SensorHighWarning = TemperatureConverter.FahrenheitToCelsius(UpdateTextBoxValue(SensorHighWarningTextBox, SensorInfo));

                    SensorLowAlarm = TemperatureConverter.FahrenheitToCelsius(UpdateTextBoxValue(SensorLowAlarmTextBox, SensorInfo));
                    SensorLowWarning = TemperatureConverter.FahrenheitToCelsius(UpdateTextBoxValue(SensorLowWarningTextBox, SensorInfo));
                }
                else
                {
                    SensorHighAlarm = UpdateTextBoxValue(SensorHighAlarmTextBox, SensorInfo);
                    SensorHighWarning = UpdateTextBoxValue(SensorHighWarningTextBox, SensorInfo);

                    SensorLowAlarm = UpdateTextBoxValue(SensorLowAlarmTextBox, SensorInfo);
                    SensorLowWarning = UpdateTextBoxValue(SensorLowWarningTextBox, SensorInfo);
                }

                // Each block compares one pair, and only when both of its check boxes are enabled
                // and checked. Together the blocks require HighAlarm > HighWarning > LowWarning >
                // LowAlarm over whichever limits are active. Unchecked limits are skipped, so a
                // high alarm of 10 with only a low alarm of 20 checked fails, but the same alarm
                // with nothing else checked passes.
                if (SensorHighAlarmCheckBox.Enabled == true)
                {
                    if (SensorHighAlarmCheckBox.Checked == true)
                    {
                        if (SensorHighWarningCheckBox.Enabled == true)
                        {
                            if (SensorHighWarningCheckBox.Checked == true)
                            {
                                if (SensorHighAlarm <= SensorHighWarning)
                                {
                                    AlarmsOK = false;
                                }
                            }
                        }

                        if (SensorLowWarningCheckBox.Enabled == true)
                        {
                            if (SensorLowWarningCheckBox.Checked == true)
                            {
                                if (SensorHighAlarm <= SensorLowWarning)
                                {
                                    AlarmsOK = false;
                                }
                            }
                        }

                        if (SensorLowAlarmCheckBox.Enabled == true)
                        {
                            if (SensorLowAlarmCheckBox.Checked == true)
                            {
                                if (SensorHighAlarm <= SensorLowAlarm)
                                {
                                    AlarmsOK = false;
                                }
                            }
                        }
                    }
                }

                if (SensorHighWarningCheckBox.Enabled == true)
                {
                    if (SensorHighWarningCheckBox.Checked == true)
                    {
                        if (SensorLowWarningCheckBox.Enabled == true)
                        {
                            if (SensorLowWarningCheckBox.Checked == true)
                            {
                                if (SensorHighWarning <= SensorLowWarning)
                                {
                                    AlarmsOK = false;
                                }
                            }
                        }

                        if (SensorLowAlarmCheckBox.Enabled == true)
                        {
                            if (SensorLowAlarmCheckBox.Checked == true)
                            {
                                if (SensorHighWarning <= SensorLowAlarm)
                                {
                                    AlarmsOK = false;
                                }
                            }
                        }
                    }
                }

                if (SensorLowWarningCheckBox.Enabled == true)
                {
                    if (SensorLowWarningCheckBox.Checked == true)
                    {
                        if (SensorLowAlarmCheckBox.Enabled == true)
                        {
                            if (SensorLowAlarmCheckBox.Checked == true)
                            {
                                if (SensorLowWarning <= SensorLowAlarm)
                                {
                                    AlarmsOK = false;
                                }
                            }
                        }
                    }
                }
            }

            // However many pairs failed, the user sees a single generic message.
            if (AlarmsOK == false)
            {
                DialogResult Result = MessageBox.Show(SettingsFile.BaseSettings.GetString(StringFileEnum.STRING_Check_Alarms), 
                    SettingsFile.BaseSettings.ProductName);
            }

            return (AlarmsOK);
        }
        /// <summary>
        /// All three Leave handlers run the same cross-check, so editing any one of these pickers
        /// re-validates them as a group.
        /// </summary>
        private void AlarmDelayDateTimePicker_Leave(object sender, EventArgs e)
        {
            ValidateAlarmPreAlarmDelay();
        }
        private void PreAlarmDelayDateTimePicker_Leave(object sender, EventArgs e)
        {
            ValidateAlarmPreAlarmDelay();
        }

        private void TimeBetweenSamplesDateTimePicker_Leave(object sender, EventArgs e)
        {
            ValidateAlarmPreAlarmDelay();
        }
        /// <summary>
        /// Sets the smallest sample interval the picker allows from the number of checked external
        /// channels whose selected sensor is TcT, TcJ, TcK or Pt100, plus whether the internal
        /// temperature is in use. The result is the larger of this table value and the device's own
        /// MinimumInterval.
        /// </summary>
        private void UpdateMinimumTimeBetweenSamples()
        {
            byte LocalExternalCount = 0;
            bool InternalExists = TemperatureCheckBox.Checked == true && DataNetDeviceInfo.DigitalInternalTemperatureExists == true;

            if (External1CheckBox.Checked == true)
            {
                if (IsExternalTCJKTPT100(External1ComboBox))
                {
                    LocalExternalCount++;
                }
            }
            if (External2CheckBox.Checked == true)
            {
                if (IsExternalTCJKTPT100(External2ComboBox))
                {
                    LocalExternalCount++;
                }
            }
            if (External3CheckBox.Checked == true)
            {
                if (IsExternalTCJKTPT100(External3ComboBox))
                {
                    LocalExternalCount++;
                }
            }
            if (External4CheckBox.Checked == true)
            {
                if (IsExternalTCJKTPT100(External4ComboBox))
                {
                    LocalExternalCount++;
                }
            }

            // Only the seconds of these values matter as intervals; the fixed date is shared by
            // every value set here.
            DateTime TempMin = new DateTime();

            // With internal temperature in use: 0 such externals gives 1 s, 1 gives 3 s, 2 or 3
            // give 4 s, and 4 give 5 s. Without it, fewer than 3 gives 1 s, otherwise 3 s.
            // Example: internal plus two Pt100 channels gives 4 s.
            if (InternalExists)
            {
                if (LocalExternalCount == 0)
                {
                    TempMin = new DateTime(2007, 1, 1, 0, 0, 1);
                }
                else if (LocalExternalCount == 1)
                {
                    TempMin = new DateTime(2007, 1, 1, 0, 0, 3);
                }
                else if (LocalExternalCount == 2 || LocalExternalCount == 3)
                {
                    TempMin = new DateTime(2007, 1, 1, 0, 0, 4);
                }
                else
                {
                    TempMin = new DateTime(2007, 1, 1, 0, 0, 5);
                }
            }
            else
            {
                if (LocalExternalCount < 3)
                {
                    TempMin = new DateTime(2007, 1, 1, 0, 0, 1);
                }
                else
                {
                    TempMin = new DateTime(2007, 1, 1, 0, 0, 3);
                }
            }

            // Whichever limit is stricter wins. Example: if the device minimum is 2 s and the
            // table gives 4 s, MinDate becomes 4 s.
            if (DataNetDeviceInfo.MinimumInterval < TempMin)
            {
                TimeBetweenSamplesDateTimePicker.MinDate = TempMin;
            }
            else
            {
                TimeBetweenSamplesDateTimePicker.MinDate = DataNetDeviceInfo.MinimumInterval;
            }
        }
        /// <summary>
        /// A combo box with no selection (SelectedIndex -1) counts as false. The selected item must
        /// be a SystemSensorInformation, or the cast throws InvalidCastException.
        /// </summary>
        private bool IsExternalTCJKTPT100(ComboBox ExternalComboBox)
        {
            if (ExternalComboBox.SelectedIndex >= 0)
            {
                SystemSensorInformation SensorInfo = (SystemSensorInformation)ExternalComboBox.Items[ExternalComboBox.SelectedIndex];

                if (SensorInfo.SensorType == SensorTypeEnum.TcT || SensorInfo.SensorType == SensorTypeEnum.TcJ ||
                    SensorInfo.SensorType == SensorTypeEnum.TcK || SensorInfo.SensorType == SensorTypeEnum.Pt100)
                {
                    return (true);
                }
            }

            return (false);
        }

        private void ValidateKeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter is swallowed without closing the form. Since Keys.Return is also '\r', only
            // Escape reaches the CloseButton click below.
            if (e.KeyChar == '\r')
            {
                e.Handled = true;

                return;
            }

            if (e.KeyChar == (char)Keys.Escape || e.KeyChar == (char)Keys.Return)
            {
                CloseButton.PerformClick();

                e.Handled = true;

                return;
            }

            // The character is cast to a byte, so only its low 8 bits are checked. A rejected key
            // is dropped, and the user is told which character was refused.
            if (Validation.ValidateKey((Byte)e.KeyChar) == false)
            {
                e.Handled = true;

                String MsgString = "" + e.KeyChar + 
                    "" + SettingsFile.BaseSettings.
                    GetString(StringFileEnum.STRING_Invalid);

                DialogResult Result = MessageBox.Show(MsgString, SettingsFile.BaseSettings.ProductName);
            }
        }

        private void CommentTextBox_TextChanged(object sender, EventArgs e)
        {
            // The LCD preview holds at most 16 characters, so longer comments are cut to their
            // first 16.
            if (CommentTextBox.Text.Length > 16)
            {
                CommentOnLCD.Text = CommentTextBox.Text.Substring(0, 16);
            }
            else
            {
                CommentOnLCD.Text = CommentTextBox.Text;
            }
        }

        private void ExternalCurrentComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The current channel reuses the shared external-channel handler with its own
            // controls. The sampling minimum is then refreshed, because the selected sensor type
            // may change the channel count.
            ExternalComboBox_SelectedIndexChanged(ExternalCurrentComboBox, ExternalCurrentNameTextBox, ExternalCurrentHighAlarmCheckBox,
                ExternalCurrentHighAlarmTextBox, ExternalCurrentHighWarningCheckBox, ExternalCurrentHighWarningTextBox, ExternalCurrentLowAlarmCheckBox,
                ExternalCurrentLowAlarmTextBox, ExternalCurrentLowWarningCheckBox, ExternalCurrentLowWarningTextBox);

            UpdateMinimumTimeBetweenSamples();
        }

        private void ExternalCurrentNameTextBox_TextChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// At form level Escape triggers CancelButton, while ValidateKeyPress on the wired text
        /// boxes maps Escape to CloseButton.
        /// </summary>
        private void SetupForm_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)Keys.Escape)
            {
                CancelButton.PerformClick();
            }
        }

        private void AddContactsButton_Click(object sender, EventArgs e)
        {
            // The contacts already stored for this device are looked up by serial number and
            // passed to the dialog as a new list. Nothing in settings changes unless the dialog
            // returns OK.
            SList<BaseContactInformation> ExistingContactsList = new SList<BaseContactInformation>(
                SettingsFile.BaseSettings.TCPToComDeviceList[DataNetDeviceInfo.SerialNumberString].GSMContactInfoList.ToArray());

            SelectContactsForm SelectContactsFormDialog = new SelectContactsForm(ExistingContactsList, true);

            if (SelectContactsFormDialog.ShowDialog() == DialogResult.OK)
            {
                UpdateContactList(SelectContactsFormDialog.ContactGroupList.ToArray(), 2);
            }
        }

        /// <summary>
        /// Every control in the flow layout must be a ContactControl, or the foreach cast throws.
        /// Matching uses ==, and without a break the last match is the one removed. Removal happens
        /// after the loop because changing Controls while enumerating it would invalidate the
        /// enumerator.
        /// </summary>
        private void RemoveContactControl(ContactInformation ContactInfo)
        {
            ContactControl RemoveContactControl = null;

            foreach (ContactControl CurrentContactControl in ContactInfoFlowLayout.Controls)
            {
                if (CurrentContactControl.ContactInfo == ContactInfo)
                {
                    RemoveContactControl = CurrentContactControl;
                }
            }

            if (RemoveContactControl != null)
            {
                ContactInfoFlowLayout.Controls.Remove(RemoveContactControl);
            }
        }
        private void SendSMSOnAlarmCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // The contact editing controls are usable only while SMS on alarm is checked.
            AddContactsButton.Enabled = ContactInfoFlowLayout.Enabled = SendSMSOnAlarmCheckBox.Checked;
        }

		protected override void Dispose(bool disposing)
		{
			// Designer components are released only on an explicit Dispose. Finalizer calls skip
			// them, but base.Dispose runs in both cases.
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}

			base.Dispose( disposing );
		}
    }
    #endregion SetupForm
}
