/*
 * Handlers and helpers for the main parent form's menus, toolbar buttons and legends. Most
 * handlers open a modal dialog owned by this form, change flags in SettingsFile, or call an
 * operation on a receiver device, then refresh the sensor, offline or map child views so they
 * match the new state. In CFR mode, locking, unlocking and forming a network first ask for a
 * reason and write an audit entry to SettingsFile.CFRDB only after the device call returns
 * success. Menu enabling is driven by UpdateMenuByUserPrivileges, which finishes with the
 * online-device checks in UpdateMenuByOnlineDeviceCount. Each non-empty method catches its own
 * exceptions, and logs and shows them only while PrintDEBUGMessages is on.
 */
using System;
using System.Windows.Forms;
using System.IO;
using Krypton.Toolkit;
using Krypton.Ribbon;
using System.Data;
using System.Text;
using DataNetR3.Properties;

using CFR;
using SysInfo;
using DataNetAPI;
using DataNetBase.Devices;

using DataNetBase.Settings;

namespace DataNetR3
{
    public partial class DataNetFormParent : KryptonForm
    {
        /// <summary>
        /// Lets the user edit the defined sensors, then brings dependent state up to date. The
        /// dialog gets the live DefinedSensorList from the settings rather than a new list.
        /// </summary>
        private void DefineSensorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // The result of ShowDialog is not checked, so the steps after it run whether the
                // user confirmed or cancelled.
                DefineSensorsForm SensorsForm = new DefineSensorsForm(SettingsFile.BaseSettings.DefinedSensorList);
                SensorsForm.ShowDialog(this);

                // Rebuilds the networks manager's sensor format string from the current sensor
                // definitions. It runs before the sensor view refresh so the view works from the
                // updated definitions.
                DataNetNetworksManager.UpdateDefinedSensorsFormatString();

                // The sensor view child may not have been created yet, so it is refreshed only
                // when present.
                if (SensorViewChildForm != null)
                {
                    SensorViewChildForm.UpdateButtonsMode();
                }
            }
            catch (Exception Ex)
            {
                // When PrintDEBUGMessages is off, the exception is swallowed with no log or
                // message. Every catch block in this file follows the same rule.
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    WriteToLog("ERROR DefineSensorToolStripMenuItem_Click \n" + Ex.Message + "\n");
                    MessageBox.Show("ERROR DefineSensorToolStripMenuItem_Click\n" + Ex.Message, SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        /// <summary>
        /// Switches the display to Celsius, then refreshes the temperature-unit button, the sensor
        /// view buttons and the offline view's option-dependent components so they all show the new
        /// unit.
        /// </summary>
        private void MainToolStripCelsiusButton_Click(object sender, EventArgs e)
        {
            try
            {
                // The Celsius button always selects Celsius, whatever the current unit is.
                SettingsFile.BaseSettings.CelsiusMode = true;
                UpdateTempUnitsButton();
                SensorViewChildForm.UpdateButtonsMode();

                // The offline view holds components affected by option changes, so it has to be
                // told after CelsiusMode changes or it keeps showing the old unit.
                OfflineViewChildForm.UpdateAffectedComponentsFromOptionsChanges();
            }
            catch (Exception Ex)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    WriteToLog("ERROR MainToolStripCelsiusButton_Click \n" + Ex.Message + "\n");
                    MessageBox.Show("ERROR MainToolStripCelsiusButton_Click\n" + Ex.Message, SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        /// <summary>
        /// Mirrors the Celsius handler with CelsiusMode set to false. The refresh steps run in the
        /// same order.
        /// </summary>
        private void MainToolStripFahrenheitButton_Click(object sender, EventArgs e)
        {
            try
            {
                SettingsFile.BaseSettings.CelsiusMode = false;
                UpdateTempUnitsButton();
                SensorViewChildForm.UpdateButtonsMode();

                OfflineViewChildForm.UpdateAffectedComponentsFromOptionsChanges();
            }
            catch (Exception Ex)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    WriteToLog("ERROR MainToolStripFahrenheitButton_Click \n" + Ex.Message + "\n");
                    MessageBox.Show("ERROR MainToolStripFahrenheitButton_Click\n" + Ex.Message, SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        private void UpdateTempUnitsButton()
        {
        }

        /// <summary>
        /// Opens the functions parameters dialog modally with this form as owner. Nothing is
        /// refreshed after it closes.
        /// </summary>
        private void functionsParametersToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                FunctionsParametersForm Form = new FunctionsParametersForm();

                Form.ShowDialog(this);
            }
            catch (Exception Ex)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    WriteToLog("ERROR functionsParametersToolStripMenuItem_Click \n" + Ex.Message + "\n");
                    MessageBox.Show("ERROR functionsParametersToolStripMenuItem_Click\n" + Ex.Message, SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        private void DataNetFormParent_MdiChildActivate(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Shows the about box. After it closes, the box's two flags decide whether debug logging
        /// is turned on and whether support mode is on.
        /// </summary>
        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                AboutBoxTalvelia AboutBoxForm = new AboutBoxTalvelia();
                AboutBoxForm.ShowDialog(this);

                // Logging is only ever switched on here, never off. If the box returns false for
                // EnableLogFile, the current logging settings stay as they are.
                if (AboutBoxForm.EnableLogFile)
                {
                    SettingsFile.BaseSettings.PrintDEBUGMessages = true;             // Do not change to false once is turned on
                    SettingsFile.DataNetSettings.EnableLogFile = true;
                    // Loads the device manager's debug view against this form once logging has
                    // been enabled.
                    DeviceManagerInst.LoadDebugView(this);
                }

                // Support mode is set from the box on every close, so closing it without the
                // option turns support mode off again.
                SettingsFile.BaseSettings.SupportMode = AboutBoxForm.EnableSupportMode;

                // The timeout is a wall-clock time computed from the moment the box closes. If it
                // closes at time T, SupportModeTimeout becomes T plus ten minutes. With support
                // mode off it is reset to DateTime.MinValue.
                if (SettingsFile.BaseSettings.SupportMode)
                {
                    SupportModeTimeout = DateTime.Now + new TimeSpan(0, 10, 0); // Use a 10 min timeout
                }
                else
                {
                    SupportModeTimeout = DateTime.MinValue;
                }
            }
            catch (Exception Ex)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    WriteToLog("ERROR aboutToolStripMenuItem_Click \n" + Ex.Message + "\n");
                    MessageBox.Show("ERROR aboutToolStripMenuItem_Click\n" + Ex.Message, SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        /// <summary>
        /// Opens the firmware wrapper dialog modally with this form as owner.
        /// </summary>
        private void FirmwareWrapperToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                FirmwareWrapperForm Form = new FirmwareWrapperForm();
                Form.ShowDialog(this);
            }
            catch (Exception Ex)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    WriteToLog("ERROR FirmwareWrapperToolStripMenuItem_Click \n" + Ex.Message + "\n");
                    MessageBox.Show("ERROR FirmwareWrapperToolStripMenuItem_Click\n" + Ex.Message, SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        /// <summary>
        /// Delegates to OpenFromToLoadDataDialog. Any exception it lets through is handled by this
        /// handler's catch.
        /// </summary>
        private void OpenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFromToLoadDataDialog();
            }
            catch (Exception Ex)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    WriteToLog("ERROR OpenToolStripMenuItem_Click \n" + Ex.Message + "\n");
                    MessageBox.Show("ERROR OpenToolStripMenuItem_Click\n" + Ex.Message, SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        private void MainToolStripMuteAlarmButton_CheckedChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Toggles the lock on the receiver's network. The requested state is the inverse of the
        /// current NetworkLockStatus, so if the network is locked now, the call asks to unlock it.
        /// </summary>
        private void LockUnlockNetwork(DataNetReceiverDevice DataNetReceiver)
        {
            try
            {
                bool NetworkLock = !DataNetReceiver.DataNetNetworkInfo.NetworkLockStatus;
                string Reason = "";

                // In CFR mode a reason is required before the device is contacted. Cancelling the
                // reason dialog returns at once, so no lock change is sent and no audit entry is
                // written.
                if (SettingsFile.BaseSettings.CFRMode)
                {
                    ReasonForm ReasonDialog = new ReasonForm();

                    if (ReasonDialog.ShowDialog(this) == DialogResult.Cancel)
                    {
                        return;
                    }

                    Reason = ReasonDialog.GetReason();
                }

                // The audit entry is written only when LockNetwork returns APIResult.Success. A
                // failed call leaves no record and shows no message.
                if (DataNetReceiver.LockNetwork(NetworkLock) == APIResult.Success)
                {
                    if (SettingsFile.BaseSettings.CFRMode)
                    {
                        // The action recorded follows the requested state. For example, if
                        // NetworkLockStatus was true, NetworkLock is false and UnlockNetwork is
                        // logged together with the reason, serial number and device name string.
                        if (NetworkLock)
                        {
                            SettingsFile.CFRDB.AddActionToDataBase(DataBaseActions.LockNetwork, Reason, DataNetReceiver.SerialNumber, "", DataNetReceiver.DeviceNameInformationStringForDB);
                        }
                        else
                        {
                            SettingsFile.CFRDB.AddActionToDataBase(DataBaseActions.UnlockNetwork, Reason, DataNetReceiver.SerialNumber, "", DataNetReceiver.DeviceNameInformationStringForDB);
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    WriteToLog("ERROR LockUnlockNetwork \n" + Ex.Message + "\n");
                    MessageBox.Show("ERROR LockUnlockNetwork\n" + Ex.Message, SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        /// <summary>
        /// Forms a new network on the receiver after three gates in order: the password check, a
        /// Yes/No confirmation using the MSG601 text, and in CFR mode a reason. Failing any gate
        /// returns before FormNewNetwork is called.
        /// </summary>
        private void FormNewNetwork(DataNetReceiverDevice DataNetReceiver)
        {
            try
            {
                if (!CheckPassword())
                {
                    return;
                }

                if (MessageBox.Show(this, SettingsFile.BaseSettings.GetString("MSG601"),
                    SettingsFile.BaseSettings.ProductName, MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    string Reason = "";

                    if (SettingsFile.BaseSettings.CFRMode)
                    {
                        ReasonForm ReasonDialog = new ReasonForm();

                        if (ReasonDialog.ShowDialog(this) == DialogResult.Cancel)
                        {
                            return;
                        }

                        Reason = ReasonDialog.GetReason();
                    }

                    // As with lock and unlock, the CFR audit entry depends on the device call
                    // returning APIResult.Success.
                    if (DataNetReceiver.FormNewNetwork() == APIResult.Success)
                    {
                        if (SettingsFile.BaseSettings.CFRMode)
                        {
                            SettingsFile.CFRDB.AddActionToDataBase(DataBaseActions.FormNewNetwork, Reason, DataNetReceiver.SerialNumber, "", DataNetReceiver.DeviceNameInformationStringForDB);
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    WriteToLog("ERROR FormNewNetwork \n" + Ex.Message + "\n");
                    MessageBox.Show("ERROR FormNewNetwork\n" + Ex.Message, SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        /// <summary>
        /// Opens the notifications setup dialog in the given mode. The e-mail, SMS and contacts
        /// handlers below share it and differ only in the FormModeEnum value they pass.
        /// </summary>
        private void OpenAlarmNotificationsSetup(FormModeEnum FormMode)
        {
            try
            {
                NotificationsSetupForm NotificationsSetupDlg = new NotificationsSetupForm(FormMode);
                NotificationsSetupDlg.ShowDialog(this);
            }
            catch (Exception Ex)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    WriteToLog("ERROR OpenAlarmNotificationsSetup \n" + Ex.Message + "\n");
                    MessageBox.Show("ERROR OpenAlarmNotificationsSetup\n" + Ex.Message, SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        /// <summary>
        /// Opens notifications setup in e-mail mode. Because OpenAlarmNotificationsSetup catches
        /// its own exceptions, this handler's catch is reached only by exceptions thrown outside
        /// that call.
        /// </summary>
        private void EmailAlarmNotification(object sender, EventArgs e)
        {
            try
            {
                OpenAlarmNotificationsSetup(FormModeEnum.EMail);
            }
            catch (Exception Ex)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    WriteToLog("ERROR EmailAlarmNotification \n" + Ex.Message + "\n");
                    MessageBox.Show("ERROR EmailAlarmNotification\n" + Ex.Message, SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        private void SMSAlarmNotification(object sender, EventArgs e)
        {
            try
            {
                OpenAlarmNotificationsSetup(FormModeEnum.SMS);
            }
            catch (Exception Ex)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    WriteToLog("ERROR SMSAlarmNotification \n" + Ex.Message + "\n");
                    MessageBox.Show("ERROR SMSAlarmNotification\n" + Ex.Message, SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        private void ManageContactsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                OpenAlarmNotificationsSetup(FormModeEnum.Contacts);
            }
            catch (Exception Ex)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    WriteToLog("ERROR ManageContactsToolStripMenuItem_Click \n" + Ex.Message + "\n");
                    MessageBox.Show("ERROR ManageContactsToolStripMenuItem_Click\n" + Ex.Message, SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        /// <summary>
        /// Opens the firmware update center after the password check. The form is kept in the
        /// UpdateCenterDialog field while it is shown, so other code in the class can reach it
        /// during that time.
        /// </summary>
        private void OpenUpdateCenter()
        {
            try
            {
                if (!CheckPassword())
                {
                    return;
                }

                // The update center is given a callback that calls UploadFirmware on the chosen
                // device with true as its second argument. The firmware upload itself is carried
                // out by this form, not by the dialog.
                UpdateCenterDialog = new UpdateCenterForm(Device => UploadFirmware(Device, true));
                UpdateCenterDialog.ShowDialog(this);
                // Once ShowDialog returns, the dialog is disposed and the field is cleared, so a
                // null UpdateCenterDialog means no update center is open.
                UpdateCenterDialog.Dispose();
                UpdateCenterDialog = null;
            }
            catch (Exception Ex)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    WriteToLog("ERROR OpenUpdateCenter \n" + Ex.Message + "\n");
                    MessageBox.Show("ERROR OpenUpdateCenter\n" + Ex.Message, SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        /// <summary>
        /// The queue management toolbar button opens a modal TestForm owned by this form.
        /// </summary>
        private void MainToolStripDataNetQueueManagementButton_Click(object sender, EventArgs e)
        {
            try
            {
                TestForm TestF = new TestForm();
                TestF.ShowDialog(this);
            }
            catch (Exception Ex)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    WriteToLog("ERROR MainToolStripDataNetQueueManagementButton_Click \n" + Ex.Message + "\n");
                    MessageBox.Show("ERROR MainToolStripDataNetQueueManagementButton_Click\n" + Ex.Message, SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        /// <summary>
        /// Asks the receiver to refresh its network. The APIResult is not inspected, so a failed
        /// refresh is not reported here.
        /// </summary>
        private void RefreshNetworkConnections(DataNetReceiverDevice DataNetReceiver)
        {
            try
            {
                DataNetReceiver.RefreshNetwork();
            }
            catch (Exception Ex)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    WriteToLog("ERROR RefreshNetworkConnections \n" + Ex.Message + "\n");
                    MessageBox.Show("ERROR RefreshNetworkConnections\n" + Ex.Message, SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        /// <summary>
        /// Passes the requested external alarm state straight to the receiver, without a reason
        /// prompt or an audit entry even in CFR mode.
        /// </summary>
        private void ChangeExternalAlarmStatus(DataNetReceiverDevice DataNetReceiver, bool Enable)
        {
            try
            {
                DataNetReceiver.SetExternalAlarmStatus(Enable);
            }
            catch (Exception Ex)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    WriteToLog("ERROR UpdateDrawnNetworkConnections \n" + Ex.Message + "\n");
                    MessageBox.Show("ERROR UpdateDrawnNetworkConnections\n" + Ex.Message, SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        /// <summary>
        /// Opens the modem settings form from the API library for the given device. ShowDialog is
        /// called without an owner here, unlike the other dialogs in this file.
        /// </summary>
        private void CoolTrakModemSettings(DataNetDevice DataNetDeviceInfo)
        {
            try
            {
                DataNetAPI.Forms.CoolTrakModemSettingsForm SettingsForm = new DataNetAPI.Forms.CoolTrakModemSettingsForm(DataNetDeviceInfo);
                SettingsForm.ShowDialog();
            }
            catch (Exception Ex)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    WriteToLog("ERROR CoolTrakModemSettings \n" + Ex.Message + "\n");
                    MessageBox.Show("ERROR CoolTrakModemSettings\n" + Ex.Message, SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        /// <summary>
        /// Shows or hides the alarm color legend labels. The low, high, normal and title labels
        /// always follow Show.
        /// </summary>
        private void ShowAlarmColorLegend(bool Show)
        {
            try
            {
                // With ZallanexVersion set, the pre-low and pre-high labels stay hidden whatever
                // Show is.
                if (SettingsFile.BaseSettings.ZallanexVersion)
                {
                    AlarmPreLowLabel.Visible = AlarmPreHighLabel.Visible = false;
                }
                else
                {
                    AlarmPreLowLabel.Visible = AlarmPreHighLabel.Visible = Show;
                }

                // Chained assignment gives the same Show value to all four labels in one
                // statement.
                AlarmLowLabel.Visible = AlarmHighLabel.Visible = AlarmColorsLabel.Visible = AlarmNormalLabel.Visible = Show;
            }
            catch (Exception Ex)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    WriteToLog("ERROR ShowAlarmColorLegend \n" + Ex.Message + "\n");
                    MessageBox.Show("ERROR ShowAlarmColorLegend\n" + Ex.Message, SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        /// <summary>
        /// Shows or hides the three transmission strength labels and their title together.
        /// </summary>
        private void ShowTransmissionStrengthLegend(bool Show)
        {
            try
            {
                TransmissionStrengthMediumLabel.Visible = TransmissionStrengthHighLabel.Visible = TransmissionStrengthLowLabel.Visible = TransmissionStrengthLabel.Visible = Show;
            }
            catch (Exception Ex)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    WriteToLog("ERROR ShowTransmissionStrengthLegend \n" + Ex.Message + "\n");
                    MessageBox.Show("ERROR ShowTransmissionStrengthLegend\n" + Ex.Message, SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        /// <summary>
        /// Works out whether the transmission strength legend is needed. It is shown when network
        /// paths are on globally, or when the map view has a device path object whose ShowPath is
        /// true. Otherwise it is hidden.
        /// </summary>
        private void UpdateTransmissionStrengthLegend()
        {
            try
            {
                if (SettingsFile.DataNetSettings.ShowNetworkPaths)
                {
                    ShowTransmissionStrengthLegend(true);
                }
                else if ((MapViewChildForm.DrawDevicesPath != null) && MapViewChildForm.DrawDevicesPath.ShowPath)
                {
                    ShowTransmissionStrengthLegend(true);
                }
                else
                {
                    ShowTransmissionStrengthLegend(false);
                }
            }
            catch (Exception Ex)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    WriteToLog("ERROR UpdateTransmissionStrengthLegend \n" + Ex.Message + "\n");
                    MessageBox.Show("ERROR UpdateTransmissionStrengthLegend\n" + Ex.Message, SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        /// <summary>
        /// Menu entry for the update center. The password check and dialog handling are in
        /// OpenUpdateCenter, shared with the toolbar button below.
        /// </summary>
        private void UpdateCenterToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                OpenUpdateCenter();
            }
            catch (Exception Ex)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    WriteToLog("ERROR UpdateCenterToolStripMenuItem_Click \n" + Ex.Message + "\n");
                    MessageBox.Show("ERROR UpdateCenterToolStripMenuItem_Click\n" + Ex.Message, SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        private void DebugButtonsSettingsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                OpenDebugButtonsSettingsForm();
            }
            catch (Exception Ex)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    WriteToLog("ERROR DebugButtonsSettingsToolStripMenuItem_Click \n" + Ex.Message + "\n");
                    MessageBox.Show("ERROR DebugButtonsSettingsToolStripMenuItem_Click\n" + Ex.Message, SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        /// <summary>
        /// Opens the debug buttons dialog only when ProductionMode is true. Otherwise it returns
        /// with nothing shown.
        /// </summary>
        private void OpenDebugButtonsSettingsForm()
        {
            try
            {
                if (!SettingsFile.BaseSettings.ProductionMode)
                {
                    return;
                }

                DebugButtonsForm DebugButtonsDialog = new DebugButtonsForm();
                DebugButtonsDialog.ShowDialog(this);

                // After the dialog closes, the map view rebuilds its debug menu so it reflects any
                // changed debug button settings.
                MapViewChildForm.UpdateDebugMenu();
            }
            catch (Exception Ex)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    WriteToLog("ERROR OpenDebugButtonsSettingsForm \n" + Ex.Message + "\n");
                    MessageBox.Show("ERROR OpenDebugButtonsSettingsForm\n" + Ex.Message, SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        private void DataNetFormParent_KeyPress(object sender, KeyPressEventArgs e)
        {
        }

        /// <summary>
        /// Toolbar shortcut to the same update center flow as the menu item, including the password
        /// check.
        /// </summary>
        private void FirmwareUpdateCenterToolStripButton_Click(object sender, EventArgs e)
        {
            try
            {
                OpenUpdateCenter();
            }
            catch (Exception Ex)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    WriteToLog("ERROR FirmwareUpdateCenterToolStripButton_Click \n" + Ex.Message + "\n");
                    MessageBox.Show("ERROR FirmwareUpdateCenterToolStripButton_Click\n" + Ex.Message, SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        /// <summary>
        /// Opens the loggers filter dialog for the given receiver, modal and owned by this form.
        /// </summary>
        private void UpdateDataNetDeviceFilter(DataNetReceiverDevice DataNetReceiver)
        {
            try
            {
                LoggersFilterForm LoggersFilterDlg = new LoggersFilterForm(DataNetReceiver);
                LoggersFilterDlg.ShowDialog(this);
            }
            catch (Exception Ex)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    WriteToLog("ERROR UpdateMiniDataNetDeviceFilter \n" + Ex.Message + "\n");
                    MessageBox.Show("ERROR UpdateMiniDataNetDeviceFilter\n" + Ex.Message, SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        /// <summary>
        /// Log off is active only in CFR mode. Outside it, the click does nothing.
        /// SoftwareTimedOut(true) runs before the CFR database logs the user off.
        /// </summary>
        private void LogOffToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (SettingsFile.BaseSettings.CFRMode)
                {
                    SoftwareTimedOut(true);
                    SettingsFile.CFRDB.LogOff();
                }
            }
            catch (Exception Ex)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    WriteToLog("ERROR LogOffToolStripMenuItem_Click \n" + Ex.Message + "\n");
                    MessageBox.Show("ERROR LogOffToolStripMenuItem_Click\n" + Ex.Message, SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        /// <summary>
        /// Recomputes which menus are enabled. First each existing child view's menus are enabled
        /// or disabled according to that view's visibility. Then individual items are set from the
        /// current user's CFR privileges, the online-device rules follow, and the offline view's
        /// own privilege handling runs last.
        /// </summary>
        private void UpdateMenuByUserPrivileges()
        {
            try
            {
                // Each child view is checked for null, since the views may not have been created
                // yet when privileges change.
                if (OfflineViewChildForm != null)
                {
                    EnableOfflineViewMenus(OfflineViewChildForm.Visible);
                }

                if (SensorViewChildForm != null)
                {
                    EnableSensorViewMenus(SensorViewChildForm.Visible);
                }
                if (MapViewChildForm != null)
                {
                    EnableMapViewMenus(MapViewChildForm.Visible);
                }

                // File menus -- work
                OpenToolStripMenuItem.Enabled = SettingsFile.CFRDB.UserHasPrivilege(DataBasePrivileges.OpenMenu);

                OpenProjectToolStripMenuItem.Enabled = SettingsFile.CFRDB.UserHasPrivilege(DataBasePrivileges.OpenProjectMenu);
                SaveToolStripMenuItem.Enabled = SettingsFile.CFRDB.UserHasPrivilege(DataBasePrivileges.SaveMenu);
                SaveProjectAsToolStripMenuItem.Enabled = SettingsFile.CFRDB.UserHasPrivilege(DataBasePrivileges.SaveProjectAsMenu);

                BackupToolStripMenuItem.Enabled = SettingsFile.CFRDB.UserHasPrivilege(DataBasePrivileges.BackupMenu);
                RestoreToolStripMenuItem.Enabled = SettingsFile.CFRDB.UserHasPrivilege(DataBasePrivileges.RestoreMenu);

                exitToolStripMenuItem.Enabled = SettingsFile.CFRDB.UserHasPrivilege(DataBasePrivileges.ExitMenu);

                // Network menus
                ShowAllNetworkPathsToolStripMenuItem.Enabled = SettingsFile.CFRDB.UserHasPrivilege(DataBasePrivileges.ShowPathMenu);
                RefreshAllNetworkConnectionsToolStripMenuItem.Enabled = SettingsFile.CFRDB.UserHasPrivilege(DataBasePrivileges.RefreshAllMenu);

                // Map view menus
                DefineSensorToolStripMenuItem.Enabled = SettingsFile.CFRDB.UserHasPrivilege(DataBasePrivileges.DefineSensorMenu);
                LockMapViewToolStripMenuItem.Enabled = SettingsFile.CFRDB.UserHasPrivilege(DataBasePrivileges.LockMapMenu);

                // Communication menus
                DetectDeviceToolStripMenuItem.Enabled = SettingsFile.CFRDB.UserHasPrivilege(DataBasePrivileges.DetectDeviceMenu);
                CoolTrakToolStripMenuItem.Enabled = SettingsFile.CFRDB.UserHasPrivilege(DataBasePrivileges.CoolTrakWifiMenu);
                // The GSMQAT button is tied to the same privilege as the modem menu item, so the
                // two are always enabled or disabled together.
                GSMQATButton.Enabled = SettingsFile.CFRDB.UserHasPrivilege(DataBasePrivileges.CoolTrakWifiMenu);

                // Report menus
                ReportProfileSetupToolStripMenuItem.Enabled = SettingsFile.CFRDB.UserHasPrivilege(DataBasePrivileges.ReportProfileMenu);

                // Alarm menus
                ManageContactsToolStripMenuItem.Enabled = SettingsFile.CFRDB.UserHasPrivilege(DataBasePrivileges.ManageContactsMenu);
                SettingsFile.CFRDB.UserHasPrivilege(DataBasePrivileges.AlarmNotificationsMenu);

                // Extended options
                languageToolStripMenuItem.Enabled = SettingsFile.CFRDB.UserHasPrivilege(DataBasePrivileges.LanguageMenu);
                RegisterMenuItem.Enabled = SettingsFile.CFRDB.UserHasPrivilege(DataBasePrivileges.RegisterMenu);
                CheckForUpdatesToolStripMenuItem.Enabled = SettingsFile.CFRDB.UserHasPrivilege(DataBasePrivileges.CheckForUpdatesMenu);
                optionsToolStripMenuItem.Enabled = SettingsFile.CFRDB.UserHasPrivilege(DataBasePrivileges.OptionsMenu);

                // Some menus depend on the number of online devices
                UpdateMenuByOnlineDeviceCount();

                if (OfflineViewChildForm != null)
                {
                    // The offline view applies its own CFR privilege rules to its controls after
                    // the parent's menus are set.
                    OfflineViewChildForm.UpdateCFRModePrivileges();
                }
            }
            catch (Exception Ex)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    WriteToLog("ERROR UpdateMenuByUserPrivileges() \n" + Ex.Message + "\n");
                    MessageBox.Show("ERROR UpdateMenuByUserPrivileges()\n" + Ex.Message, SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        /// <summary>
        /// Each item here follows the same rule: it is enabled only when OnlineDeviceCount is above
        /// zero and, in CFR mode, the user also holds that item's privilege. Outside CFR mode the
        /// count alone decides.
        /// </summary>
        private void UpdateMenuByOnlineDeviceCount()
        {
            try
            {
                // If no online device, disable the Start-All, Stop-All, update center and alarm notification menus
                RunAllToolStripMenuItem.Enabled = ((OnlineDeviceCount > 0) &&
                    (!SettingsFile.BaseSettings.CFRMode ||
                    (SettingsFile.BaseSettings.CFRMode && SettingsFile.CFRDB.UserHasPrivilege(DataBasePrivileges.StartAllMenu))));

                StopAllToolStripMenuItem.Enabled = (OnlineDeviceCount > 0) &&
                        (!SettingsFile.BaseSettings.CFRMode ||
                        (SettingsFile.BaseSettings.CFRMode && SettingsFile.CFRDB.UserHasPrivilege(DataBasePrivileges.StopAllMenu)));

                UpdateCenterToolStripMenuItem.Enabled = ((OnlineDeviceCount > 0) &&
                        (!SettingsFile.BaseSettings.CFRMode ||
                        (SettingsFile.BaseSettings.CFRMode && SettingsFile.CFRDB.UserHasPrivilege(DataBasePrivileges.FirmwareMenu))));

                // The e-mail and SMS notification items share one privilege check and one chained
                // assignment, so they always have the same enabled state.
                EmailAlarmNotificationToolStripMenuItem.Enabled = SMSAlarmNotificationToolStripMenuItem.Enabled = (OnlineDeviceCount > 0) &&
                        (!SettingsFile.BaseSettings.CFRMode ||
                        (SettingsFile.BaseSettings.CFRMode && SettingsFile.CFRDB.UserHasPrivilege(DataBasePrivileges.AlarmNotificationSettingMenu)));
            }
            catch (Exception Ex)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    WriteToLog("ERROR UpdateMenuByOnlineDeviceCount() \n" + Ex.Message + "\n");
                    MessageBox.Show("ERROR UpdateMenuByOnlineDeviceCount()\n" + Ex.Message, SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        private void MainToolStripSensorViewButton_CheckedChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Delegates to AddAlarmReason, which is outside this file. Exceptions it lets through
        /// reach this handler's catch.
        /// </summary>
        private void AddAlarmReasonToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                AddAlarmReason();
            }
            catch (Exception Ex)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    WriteToLog("ERROR AddAlarmReasonToolStripMenuItem_Click \n" + Ex.Message + "\n");
                    MessageBox.Show("ERROR AddAlarmReasonToolStripMenuItem_Click\n" + Ex.Message, SettingsFile.BaseSettings.ProductName);
                }
            }
        }
    }
}
