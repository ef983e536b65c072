/*
 * Drives a notifications setup form in which each sensor of the device chosen in a tree gets one
 * row of controls: a label, four threshold check boxes with text boxes, a normalized check box and
 * a contacts button. UpdateSensorInfo shows, hides, enables and fills one row from the sensor's
 * thresholds and the saved notification flags. Tree selection or a click saves the current
 * choices, by email or SMS mode, before UpdateAllFields refreshes the rows. Closing the form
 * clears each logger's tree node reference, and the helpers keep the contacts button enabled only
 * while a box in the row is ticked.
 */
using System;
using System.Text;
using System.Windows.Forms;

using DataNetBase;
using DataNetBase.Forms;
using DataNetBase.Devices;
using DataNetBase.Sensors;
using DataNetAPI;

namespace DataNetR3
{
    public partial class NotificationsSetupForm : CustomForm
    {
        #region  Methods

        /// <summary>
        /// Takes one of three paths. A missing sensor hides the whole row. A Digital or Status
        /// sensor keeps only its label, greyed out. Any other type shows the row and fills it from
        /// the thresholds if the sensor is active, or shows it blank and disabled if not. The
        /// contacts button state is worked out last, from the final check states.
        /// </summary>
        private void UpdateSensorInfo(SensorInformation SensorInfo, NotificationInformation NotificationInfo, Label SensorLabel, CheckBox SensorHighAlarmCheckBox, TextBox SensorHighAlarmTextBox, CheckBox SensorHighWarningCheckBox, TextBox SensorHighWarningTextBox, CheckBox SensorLowAlarmCheckBox, TextBox SensorLowAlarmTextBox, CheckBox SensorLowWarningCheckBox, TextBox SensorLowWarningTextBox, CheckBox SensorNormalizedCheckBox, Button ContactsButton)
        {
            // Enabled is set from existence here, but the Digital/Status and inactive branches set
            // it back to false afterwards.
            SensorLabel.Enabled = SensorInfo.SensorExists;
            SensorLabel.Text = SensorInfo.SensorName;
            if (SensorInfo.SensorExists)
            {
                // These types have no thresholds, so every box is cleared, disabled and hidden,
                // including the contacts button. Only the label stays visible, through the
                // assignment after this if/else.
                if ((SensorInfo.SensorType == SensorTypeEnum.Digital) || (SensorInfo.SensorType == SensorTypeEnum.Status))
                {
                    SensorHighAlarmCheckBox.Checked = SensorHighWarningCheckBox.Checked = SensorLowAlarmCheckBox.Checked = SensorLowWarningCheckBox.Checked = SensorNormalizedCheckBox.Checked = false;
                    SensorNormalizedCheckBox.Enabled = SensorLabel.Enabled = SensorHighAlarmCheckBox.Enabled = SensorHighAlarmTextBox.Enabled = SensorHighWarningCheckBox.Enabled = SensorHighWarningTextBox.Enabled = SensorLowAlarmCheckBox.Enabled = SensorLowAlarmTextBox.Enabled = SensorLowWarningCheckBox.Enabled = SensorLowWarningTextBox.Enabled = false;
                    SensorNormalizedCheckBox.Visible = ContactsButton.Visible = SensorHighAlarmCheckBox.Visible = SensorHighAlarmTextBox.Visible = SensorHighWarningCheckBox.Visible = SensorHighWarningTextBox.Visible = SensorLowAlarmCheckBox.Visible = SensorLowAlarmTextBox.Visible = SensorLowWarningCheckBox.Visible = SensorLowWarningTextBox.Visible = false;
                }
                else
                {
                    // Every control in the row is made visible first. The VibWarning branch below
                    // then hides the two warning rows again.
                    SensorHighAlarmCheckBox.Visible = SensorHighAlarmTextBox.Visible = SensorHighWarningCheckBox.Visible = SensorHighWarningTextBox.Visible = SensorLowAlarmCheckBox.Visible = SensorLowAlarmTextBox.Visible = SensorLowWarningCheckBox.Visible = SensorLowWarningTextBox.Visible = SensorNormalizedCheckBox.Visible = ContactsButton.Visible = true;
                    if (SensorInfo.ActiveSensor)
                    {
                        // VibWarning rows keep only the two alarm thresholds. Their text boxes
                        // show a fixed message from the settings strings when the alarm is active,
                        // not a number.
                        if (SensorInfo.SensorType == SensorTypeEnum.VibWarning)
                        {
                            SensorHighWarningCheckBox.Visible = SensorHighWarningTextBox.Visible = SensorHighWarningCheckBox.Enabled = SensorHighWarningTextBox.Enabled = SensorHighWarningCheckBox.Checked = false;
                            SensorLowWarningCheckBox.Visible = SensorLowWarningTextBox.Visible = SensorLowWarningCheckBox.Enabled = SensorLowWarningTextBox.Enabled = SensorLowWarningCheckBox.Checked = false;
                            if (SensorInfo.ActiveHighAlarm)
                            {
                                SensorHighAlarmTextBox.Text = SettingsFile.BaseSettings.GetString("MSG072");
                            }
                            else
                            {
                                SensorHighAlarmTextBox.Text = "";
                            }
                            if (SensorInfo.ActiveLowAlarm)
                            {
                                SensorLowAlarmTextBox.Text = SettingsFile.BaseSettings.GetString("MSG427");
                            }
                            else
                            {
                                SensorLowAlarmTextBox.Text = "";
                            }
                        }
                        else
                        {
                            SensorHighWarningCheckBox.Visible = SensorHighWarningTextBox.Visible = SensorLowWarningCheckBox.Visible = SensorLowWarningTextBox.Visible = true;
                            // When the sensor is a temperature sensor and the settings are not in
                            // Celsius mode, each active threshold goes through CelsiusToFahrenheit
                            // before FormatString formats it. Otherwise, in the else branch, the
                            // value is formatted as it is. Inactive thresholds get an empty text
                            // box in both branches.
                            if (SensorInfo.IsTemperatureSensor() && (!SettingsFile.BaseSettings.CelsiusMode))
                            {
                                if (SensorInfo.ActiveHighAlarm)
                                {
                                    SensorHighAlarmTextBox.Text = TemperatureConverter.CelsiusToFahrenheit(SensorInfo.HighAlarmValue).ToString(SensorInfo.FormatString);
                                }
                                else
                                {
                                    SensorHighAlarmTextBox.Text = "";
                                }
                                if (SensorInfo.ActiveHighWarning)
                                {
                                    SensorHighWarningTextBox.Text = TemperatureConverter.CelsiusToFahrenheit(SensorInfo.HighWarningValue).ToString(SensorInfo.FormatString);
                                }
                                else
                                {
                                    SensorHighWarningTextBox.Text = "";
                                }
                                if (SensorInfo.ActiveLowAlarm)
                                {
                                    SensorLowAlarmTextBox.Text = TemperatureConverter.CelsiusToFahrenheit(SensorInfo.LowAlarmValue).ToString(SensorInfo.FormatString);
                                }
                                else
                                {
                                    SensorLowAlarmTextBox.Text = "";
                                }
                                if (SensorInfo.ActiveLowWarning)
                                {
                                    SensorLowWarningTextBox.Text = TemperatureConverter.CelsiusToFahrenheit(SensorInfo.LowWarningValue).ToString(SensorInfo.FormatString);
                                }
                                else
                                {
                                    SensorLowWarningTextBox.Text = "";
                                }
                            }
                            else
                            {
                                if (SensorInfo.ActiveHighAlarm)
                                {
                                    SensorHighAlarmTextBox.Text = SensorInfo.HighAlarmValue.ToString(SensorInfo.FormatString);
                                }
                                else
                                {
                                    SensorHighAlarmTextBox.Text = "";
                                }
                                if (SensorInfo.ActiveHighWarning)
                                {
                                    SensorHighWarningTextBox.Text = SensorInfo.HighWarningValue.ToString(SensorInfo.FormatString);
                                }
                                else
                                {
                                    SensorHighWarningTextBox.Text = "";
                                }
                                if (SensorInfo.ActiveLowAlarm)
                                {
                                    SensorLowAlarmTextBox.Text = SensorInfo.LowAlarmValue.ToString(SensorInfo.FormatString);
                                }
                                else
                                {
                                    SensorLowAlarmTextBox.Text = "";
                                }
                                if (SensorInfo.ActiveLowWarning)
                                {
                                    SensorLowWarningTextBox.Text = SensorInfo.LowWarningValue.ToString(SensorInfo.FormatString);
                                }
                                else
                                {
                                    SensorLowWarningTextBox.Text = "";
                                }
                            }
                        }
                        // Each threshold row is enabled, and checked for now, exactly when that
                        // threshold is active. Visibility set above is not changed here, so
                        // VibWarning warning rows stay hidden even if enabled.
                        SensorHighAlarmCheckBox.Enabled = SensorHighAlarmTextBox.Enabled = SensorHighAlarmCheckBox.Checked = SensorInfo.ActiveHighAlarm;
                        SensorHighWarningCheckBox.Enabled = SensorHighWarningTextBox.Enabled = SensorHighWarningCheckBox.Checked = SensorInfo.ActiveHighWarning;
                        SensorLowAlarmCheckBox.Enabled = SensorLowAlarmTextBox.Enabled = SensorLowAlarmCheckBox.Checked = SensorInfo.ActiveLowAlarm;
                        SensorLowWarningCheckBox.Enabled = SensorLowWarningTextBox.Enabled = SensorLowWarningCheckBox.Checked = SensorInfo.ActiveLowWarning;
                        // The normalized option only makes sense if at least one threshold can
                        // fire, so it is enabled only then.
                        SensorNormalizedCheckBox.Enabled = SensorInfo.ActiveHighAlarm || SensorInfo.ActiveHighWarning || SensorInfo.ActiveLowAlarm || SensorInfo.ActiveLowWarning;

                        // These overwrite the provisional checks with the saved flags, masked by
                        // activity. For example, with HighAlarm true and ActiveHighAlarm false the
                        // box ends up unchecked. Bitwise & on bools gives the same result as &&.
                        SensorHighAlarmCheckBox.Checked = NotificationInfo.HighAlarm & SensorInfo.ActiveHighAlarm;
                        SensorHighWarningCheckBox.Checked = NotificationInfo.HighWarning & SensorInfo.ActiveHighWarning;
                        SensorLowAlarmCheckBox.Checked = NotificationInfo.LowAlarm & SensorInfo.ActiveLowAlarm;
                        SensorLowWarningCheckBox.Checked = NotificationInfo.LowWarning & SensorInfo.ActiveLowWarning;
                        // Normalized is not masked by activity, so it can show checked while
                        // disabled when no threshold is active.
                        SensorNormalizedCheckBox.Checked = NotificationInfo.Normalized;
                    }
                    else
                    {
                        // An inactive sensor keeps its row visible but disables everything, label
                        // included, and clears all checks and texts.
                        SensorLabel.Enabled = SensorHighAlarmCheckBox.Enabled = SensorHighAlarmTextBox.Enabled = SensorHighWarningCheckBox.Enabled = SensorHighWarningTextBox.Enabled = SensorLowAlarmCheckBox.Enabled = SensorLowAlarmTextBox.Enabled = SensorLowWarningCheckBox.Enabled = SensorLowWarningTextBox.Enabled = SensorNormalizedCheckBox.Enabled = false;
                        SensorHighAlarmCheckBox.Checked = SensorHighWarningCheckBox.Checked = SensorLowAlarmCheckBox.Checked = SensorLowWarningCheckBox.Checked = SensorNormalizedCheckBox.Checked = false;
                        SensorHighAlarmTextBox.Text = SensorHighWarningTextBox.Text = SensorLowAlarmTextBox.Text = SensorLowWarningTextBox.Text = "";
                    }
                }
                // Runs for every existing sensor, including Digital and Status ones whose other
                // controls were hidden.
                SensorLabel.Visible = true;
            }
            else
            {
                // A missing sensor has its checks and texts cleared as well as hidden. This keeps
                // stale values from an earlier device from staying in hidden controls.
                SensorHighAlarmCheckBox.Checked = SensorHighWarningCheckBox.Checked = SensorLowAlarmCheckBox.Checked = SensorLowWarningCheckBox.Checked = SensorNormalizedCheckBox.Checked = false;
                SensorHighAlarmTextBox.Text = SensorHighWarningTextBox.Text = SensorLowAlarmTextBox.Text = SensorLowWarningTextBox.Text = "";
                SensorNormalizedCheckBox.Visible = ContactsButton.Visible = SensorHighAlarmCheckBox.Visible = SensorHighAlarmTextBox.Visible = SensorHighWarningCheckBox.Visible = SensorHighWarningTextBox.Visible = SensorLowAlarmCheckBox.Visible = SensorLowAlarmTextBox.Visible = SensorLowWarningCheckBox.Visible = SensorLowWarningTextBox.Visible = SensorLabel.Visible = false;
            }
            // The same rule as UpdateContactsButton, applied after all checks are settled.
            // Digital, Status, missing and inactive sensors end with every box unchecked, so their
            // button ends up disabled.
            ContactsButton.Enabled = SensorHighAlarmCheckBox.Checked || SensorHighWarningCheckBox.Checked || SensorLowAlarmCheckBox.Checked || SensorLowWarningCheckBox.Checked || SensorNormalizedCheckBox.Checked;
        }
        /// <summary>
        /// Acts only when the tree has exactly one node, saving and then refreshing. Changes of
        /// selection reach the same save-and-refresh pair through DeviceTreeView_AfterSelect.
        /// </summary>
        private void DeviceTreeView_Click(object sender, EventArgs e)
        {
            if (DeviceTreeView.Nodes.Count == 1)
            {
                SaveNotificationInfo();
                UpdateAllFields();
            }
        }
        /// <summary>
        /// Sets DeviceTreeNode to null on every GenericLogger in the settings device list, so none
        /// keeps a node of this form's tree after it closes.
        /// </summary>
        private void NotificationsSetupForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            foreach (GenericLogger GL in SettingsFile.BaseSettings.DeviceInfoList.Get<GenericLogger>())
            {
                GL.DeviceTreeNode = null;
            }
        }
        /// <summary>
        /// The save runs before the refresh, so the choices now on screen are stored before
        /// UpdateAllFields fills the controls for the new selection.
        /// </summary>
        private void DeviceTreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            SaveNotificationInfo();
            UpdateAllFields();
        }
        /// <summary>
        /// Only stores the current choices. This handler does not close the form itself.
        /// </summary>
        private void CloseButton_Click(object sender, EventArgs e)
        {
            SaveNotificationInfo();
        }
        private void SaveNotificationInfo()
        {
            // Email mode saves through the email tab and SMS mode through the SMS tab. Any other
            // FormMode saves nothing.
            if (FormMode == (FormModeEnum.Email))
            {
                EMailTabSaveDeviceSMSInfo();
            }
            else if (FormMode == (FormModeEnum.SMS))
            {
                SMSTabSaveDeviceSMSInfo();
            }
        }
        /// <summary>
        /// Returns true only when the dialog ends with OK and reports that the list changed.
        /// Because &amp;&amp; short-circuits, ListWasUpdated is read only after OK; cancelling, or
        /// OK with no change, gives false.
        /// </summary>
        private bool SelectContacts(SList<BaseContactInformation> ContactList)
        {
            SelectContactsForm scform = new SelectContactsForm(ContactList);
            return scform.ShowDialog() == DialogResult.OK && scform.ListWasUpdated;
        }
        /// <summary>
        /// Call this after any check box in the row changes, so the button is enabled exactly while
        /// at least one of the five boxes is ticked.
        /// </summary>
        private void UpdateContactsButton(Button ContactsButton, CheckBox SensorHighAlarmCheckBox, CheckBox SensorHighWarningCheckBox, CheckBox SensorLowAlarmCheckBox, CheckBox SensorLowWarningCheckBox, CheckBox SensorNormalizedCheckBox)
        {
            ContactsButton.Enabled = SensorHighAlarmCheckBox.Checked || SensorHighWarningCheckBox.Checked || SensorLowAlarmCheckBox.Checked || SensorLowWarningCheckBox.Checked || SensorNormalizedCheckBox.Checked;
        }
        /// <summary>
        /// Sets every enabled box to CheckIt and leaves disabled boxes as they were. For example,
        /// the disabled box of an inactive threshold stays unchecked even when CheckIt is true. The
        /// contacts button is not updated here; UpdateContactsButton does that.
        /// </summary>
        private void CheckUncheck(bool CheckIt, CheckBox SensorHighAlarmCheckBox, CheckBox SensorHighWarningCheckBox, CheckBox SensorLowAlarmCheckBox, CheckBox SensorLowWarningCheckBox, CheckBox SensorNormalizedCheckBox)
        {
            SensorHighAlarmCheckBox.Checked = (SensorHighAlarmCheckBox.Enabled ? CheckIt : SensorHighAlarmCheckBox.Checked);
            SensorHighWarningCheckBox.Checked = (SensorHighWarningCheckBox.Enabled ? CheckIt : SensorHighWarningCheckBox.Checked);
            SensorLowAlarmCheckBox.Checked = (SensorLowAlarmCheckBox.Enabled ? CheckIt : SensorLowAlarmCheckBox.Checked);
            SensorLowWarningCheckBox.Checked = (SensorLowWarningCheckBox.Enabled ? CheckIt : SensorLowWarningCheckBox.Checked);
            SensorNormalizedCheckBox.Checked = (SensorNormalizedCheckBox.Enabled ? CheckIt : SensorNormalizedCheckBox.Checked);
        }
        #endregion
    }
}
