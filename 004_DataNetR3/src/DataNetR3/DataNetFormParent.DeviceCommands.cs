/*
 * Handles the main form's device commands and its shutdown sequence. Most device actions follow
 * one pattern: an optional password check, a reason dialog when CFRMode is on, the device call,
 * and an audit entry through SettingsFile.CFRDB that is usually added only when the call reports
 * success. Closing takes two passes. DataNetFormParent_FormClosing cancels the first user request
 * and starts WaitForGSMTimer. Its handler later calls CloseDataNet, which saves data, sets ExitNow
 * and calls Close again so the second pass goes through. The DFU check methods write a firmware
 * image to disk, make sure the DFU driver is registered, then upload it; most other methods catch
 * their own exceptions and report them only when PrintDEBUGMessages is set.
 */
#region Using directives

using System;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using System.Timers;
using DataNetBase;
using DataNetBase.Devices;
using DataNetBase.Sensors;
using DataNetBase.Settings;
using CFR;
using AuxiliaryLibrary;
using DorbeRio.Devices;
using DorbeRio.Communication;

using Krypton.Ribbon;

#endregion Using directives

namespace DataNetR3
{
    public partial class DataNetFormParent : Krypton.Toolkit.KryptonForm
    {
        /// <summary>
        /// Starts logging on a set of devices after a Yes/No confirmation. A null list means every
        /// device in SettingsFile.BaseSettings.DeviceInfoList. A non-null list, even an empty one,
        /// counts as a user selection, which picks a different prompt and a different CFR action
        /// for the batch audit entry.
        /// </summary>
        private void RunAll(DeviceList<GenericDevice> SelectedDeviceList)
        {
            try
            {
                Log("Run All");

                // Captured before the null list is replaced just below, so it still records
                // whether the caller passed a selection.
                bool MultipleDeviceSelected = SelectedDeviceList != null;

                string msgQuestion = "";

                if (SelectedDeviceList == null)
                {
                    SelectedDeviceList = SettingsFile.BaseSettings.DeviceInfoList.ToDeviceList();
                    msgQuestion = SettingsFile.BaseSettings.GetString("MSG1494");
                }
                else
                {
                    // The prompt is chosen from the first device only: a selection whose first
                    // entry IsDataNet gets MSG1960, and any other selection, including an empty
                    // one, gets MSG1961.
                    if (SelectedDeviceList.Count > 0 && SelectedDeviceList[0].IsDataNet)
                    {
                        msgQuestion = SettingsFile.BaseSettings.GetString("MSG1960");
                    }
                    else
                    {
                        msgQuestion = SettingsFile.BaseSettings.GetString("MSG1961");
                    }

                }

                // Answering No ends the command with no device run and nothing logged.
                if ((MessageBox.Show(msgQuestion, SettingsFile.BaseSettings.ProductName, MessageBoxButtons.YesNo) == DialogResult.Yes))
                {
                    string CFRReason = "";

                    // In CFR mode a reason is required instead of the password; cancelling the
                    // reason dialog returns before any device is touched.
                    if (SettingsFile.BaseSettings.CFRMode == true)
                    {
                        CFR.ReasonForm ReasonDialog = new CFR.ReasonForm();

                        if (ReasonDialog.ShowDialog(this) == DialogResult.Cancel)	// Show the dialog.
                        {
                            return;
                        }

                        CFRReason = ReasonDialog.GetReason();

                        // One batch-level audit entry with serial -1 is written before any device
                        // is run, so it is recorded whatever the individual Run calls return.
                        if (MultipleDeviceSelected == true)
                        {
                            DataNetBase.Settings.SettingsFile.CFRDB.AddActionToDataBase(CFR.DataBaseActions.Start, CFRReason, -1, "", SettingsFile.BaseSettings.GetString("MSG953"));
                        }
                        else
                        {
                            DataNetBase.Settings.SettingsFile.CFRDB.AddActionToDataBase(CFR.DataBaseActions.StartAll, CFRReason, -1, "", "");
                        }
                    }
                    else
                    {
                        // Check Password (only in non CFR mode!) - in CFR mode, the user is required to login when connecting
                        if (!CheckPassword())
                        {
                            return;
                        }
                    }

                    if (SelectedDeviceList == null)
                    {
                        SelectedDeviceList = SettingsFile.BaseSettings.DeviceInfoList.ToDeviceList();
                    }

                    // Each device is run independently. A device whose Run throws is skipped and
                    // the loop goes on, so with three devices where the second throws, the first
                    // and third are still started.
                    foreach (GenericDevice gd in SelectedDeviceList)
                    {
                        try
                        {
                            if (gd.Run() == APIResult.SUCCESS)
                            {
                                if (SettingsFile.BaseSettings.CFRMode == true)
                                {
                                    // The per-device audit entry carries the same reason as the
                                    // batch entry and is added only when Run returns SUCCESS.
                                    DataNetBase.Settings.SettingsFile.CFRDB.AddActionToDataBase(CFR.DataBaseActions.Start, CFRReason, gd.SerialNumber, "", gd.DeviceNameInformationStringForDB);
                                }
                            }
                        }
                        catch (Exception)
                        {
                            continue;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Errors outside the per-device loop, including those from the prompts and
                // dialogs, are swallowed silently unless PrintDEBUGMessages is set.
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    WriteToLog("ERROR RunAll \n" + e.Message + "\n");
                    MessageBox.Show("ERROR RunAll\n" + e.Message, SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        /// <summary>
        /// Does nothing when IsSetupEnabled reports false; otherwise it hands off to the device's
        /// own setup dialog.
        /// </summary>
        public void OpenSetupDialog(GenericDevice SetupDeviceInfo)
        {
            try
            {
                if (SetupDeviceInfo.IsSetupEnabled() == false)
                {
                    return;
                }

                // With JalneriaVersion set, the two device types checked below need an extra
                // password dialog first, and any result but OK aborts without opening setup. Other
                // device types, and every device when the flag is off, go straight to setup.
                if (SettingsFile.BaseSettings.JalneriaVersion == true)
                {
                    if (SetupDeviceInfo is MicroLiteIDevice || SetupDeviceInfo is MicroLiteIIDevice)
                    {
                        PasswordForm PasswordDialog = new PasswordForm("jalneria", false);

                        if (PasswordDialog.ShowDialog() != DialogResult.OK)
                        {
                            return;
                        }
                    }
                }

                SetupDeviceInfo.OpenSetupDialog();
            }


            catch (Exception e)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    WriteToLog("ERROR OpenSetupDialog \n" + e.Message + "\n");
                    MessageBox.Show("ERROR OpenSetupDialog\n" + e.Message, SettingsFile.BaseSettings.ProductName);
                }
            }

        }

        /// <summary>
        /// waits for GSM thread to end operation and then closes DataNet
        /// </summary>
        private void WaitForGSMTimerEventProcessor(Object myObject, EventArgs myEventArgs)
        {
            try
            {
                // Polled by WaitForGSMTimer after the first close request. Shutdown goes ahead
                // once GSMManager is idle or once WaitForGSMTimeout, set 21 seconds after that
                // request, has passed.
                if ((System.DateTime.Now > WaitForGSMTimeout) || (GSMManager.Busy == false))
                {
                    // The timer is stopped before CloseDataNet so later ticks don't start the
                    // shutdown a second time.
                    WaitForGSMTimer.Stop();
                    CloseDataNet();
                }
            }
            catch (Exception e)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    WriteToLog("ERROR WaitForGSMTimerEventProcessor \n" + e.Message + "\n");
                    MessageBox.Show("ERROR WaitForGSMTimerEventProcessor\n" + e.Message, SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        /// <summary>
        /// Does the actual shutdown work, then calls Close with ExitNow set so
        /// DataNetFormParent_FormClosing lets that second close through instead of cancelling it.
        /// </summary>
        private void CloseDataNet()
        {
            try
            { 
                CrashBreadcrumb.Record("CloseDataNet started");
                // The close action is logged while the CFR database connection is still open; that
                // connection is closed further down.
                if (SettingsFile.BaseSettings.CFRMode == true)
                {
                    DataNetBase.Settings.SettingsFile.CFRDB.AddActionToDataBase(CFR.DataBaseActions.CloseDataSuite);
                }

                // Raised first, before the networks manager is shut down and any timer is stopped.
                SettingsFile.BaseSettings.DataSuiteClosing = true;

                DataNetNetworksManager.Shutdown();

                // The periodic timers are stopped ahead of SaveAllDevicesDataFiles and the
                // settings save.
                SaveDataFilesTimer.Stop();
                ShowNetworkConnectionsTimer.Stop();
                UpdateIconsOnMapViewTimer.Stop();
                ReportTimer.Stop();

                if (SettingsFile.BaseSettings.CFRMode == true && DataNetBase.Settings.SettingsFile.CFRDB != null)
                {
                    DataNetBase.Settings.SettingsFile.CFRDB.CloseDBConnection();
                }

                SaveAllDevicesDataFiles();

                WriteToLog("SaveAllDevicesDataFiles\n");

                // Cleared only after the device data files have been saved. If
                // SaveAllDevicesDataFiles throws, the catch below exits without reaching this line
                // or SaveSettings.
                SettingsFile.DataNetSettings.DataWasNotSavedBeforeExit = false;

                DataNetBase.EventInformationList.SaveGeneralEventList();

                SettingsFile.DataNetSettings.SaveSettings();

                // From here on DataNetFormParent_FormClosing treats a close as confirmed: in CFR
                // mode it skips the alarm and privilege prompts, and it no longer cancels.
                ExitNow = true;
                CrashBreadcrumb.Record("CloseDataNet ExitNow=true");

                if (GSMManager != null)
                {
                    GSMManager.CloseGSM();
                }

                if (SettingsFile.BaseSettings.TCPToComDeviceList != null)
                {
                    SettingsFile.BaseSettings.TCPToComDeviceList.Close();
                }

                // Communication services are closed last, just before Close starts the second
                // FormClosing pass.
                CommunicationManager.BLEManager.Close();
                CommunicationManager.WifiDevicesServer.Close();
                this.Close();
            }
            catch (Exception e)
            {
                // Unlike the other handlers, a failure here is always shown. ExitNow is still set
                // so the form closes instead of being cancelled again.
                MessageBox.Show("ERROR DataNetFormParent on Closing\n" + e.Message, SettingsFile.BaseSettings.ProductName);
                ExitNow = true;
                this.Close();
            }
        }

        /// <summary>
        /// Decides whether a close request may proceed. Task-manager and Windows shutdowns count as
        /// forced and skip every question. Otherwise, while ExitNow is false, the request is
        /// cancelled and the shutdown is left to WaitForGSMTimer and CloseDataNet.
        /// </summary>
        private void DataNetFormParent_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                bool AskAreYouSure = true;

                bool ForceShutdown = (e.CloseReason == CloseReason.TaskManagerClosing || e.CloseReason == CloseReason.WindowsShutDown);

                CrashBreadcrumb.Record("FormClosing CloseReason=" + e.CloseReason.ToString()
                                     + " ExitNow=" + ExitNow
                                     + " ForceShutdown=" + ForceShutdown
                                     + " ChangeLanguage=" + ChangeLanguage);

                WriteToLog("ForceShutdown = " + ForceShutdown + "\n");
                // A language change closes without the final Yes/No question, as do forced
                // shutdowns.
                if (ForceShutdown == true || ChangeLanguage == true)
                {
                    AskAreYouSure = false;
                }

                WriteToLog("AskAreYouSure = " + AskAreYouSure + "\n");

                if (SettingsFile.BaseSettings.CFRMode == true)
                {
                    DialogResult UnexplainedAlarmResult = DialogResult.Yes;

                    // The count is read on every CFR close, but the prompt only appears on a user
                    // close with ExitNow false. In that case it replaces the later confirmation by
                    // clearing AskAreYouSure.
                    long UnexplainedAlarmsCounter = DataNetBase.Settings.SettingsFile.CFRDB.CheckUnexplainedAlarms();
                    if ((UnexplainedAlarmsCounter > 0) && (ForceShutdown == false) && (ExitNow == false))
                    {
                        AskAreYouSure = false;
                        if (UnexplainedAlarmsCounter == 1)
                        {
                            // 1 unexplained alarm found. Continue?
                            UnexplainedAlarmResult = MessageBox.Show(this, SettingsFile.BaseSettings.GetString("MSG416") + UnexplainedAlarmsCounter.ToString() + SettingsFile.BaseSettings.GetString("MSG586"), SettingsFile.BaseSettings.ProductName, MessageBoxButtons.YesNoCancel);
                        }
                        else
                        {
                            // %d unexplained alarms found. Continue?
                            UnexplainedAlarmResult = MessageBox.Show(this, SettingsFile.BaseSettings.GetString("MSG418") + UnexplainedAlarmsCounter.ToString() + SettingsFile.BaseSettings.GetString("MSG587"), SettingsFile.BaseSettings.ProductName, MessageBoxButtons.YesNoCancel);
                        }
                    }

                    // Cancel keeps the application open. No calls AddAlarmReason and then carries
                    // on closing. Yes, or no prompt at all, simply carries on.
                    if (UnexplainedAlarmResult == DialogResult.Cancel)
                    {
                        e.Cancel = true;
                        return;
                    }
                    else
                    {
                        if (UnexplainedAlarmResult == DialogResult.No)
                        {
                            AddAlarmReason();
                        }
                    }

                    // Check if user privilege is Close DataSuite
                    if (!DataNetBase.Settings.SettingsFile.CFRDB.UserHasPrivilege(CFR.DataBasePrivileges.CloseDataSuite) && (ForceShutdown == false) && (ExitNow == false))
                    {
                        e.Cancel = true;
                        // Only logged in users with administrator privileges can close DataSuite.
                        MessageBox.Show(this, SettingsFile.BaseSettings.GetString("MSG588"), SettingsFile.BaseSettings.ProductName);
                        return;
                    }
                }

                // A forced close runs CloseDataNet directly within this call, without cancelling,
                // without the offline-project save and without the GSM wait.
                if (ForceShutdown == true)
				{
		            CloseDataNet();
                    return;
				}
	            else
		        {
                    if (ExitNow == false)
                    {
                        // A user's first close is always cancelled here; the real exit happens
                        // when CloseDataNet sets ExitNow and calls Close again.
                        e.Cancel = true;

                        // If SaveCurrentlyOpenOfflineProject returns false, the close is abandoned
                        // and the form stays open.
                        if (!SaveCurrentlyOpenOfflineProject())
                        {
                            return;
                        }

                        // A running WaitForGSMTimer means an earlier request already started the
                        // shutdown. Past the deadline the close is finished now; before it, MSG733
                        // is shown again and the user has to wait.
                        if (WaitForGSMTimer.Enabled == true)
                        {
                            if (System.DateTime.Now > WaitForGSMTimeout)
                            {
                                WaitForGSMTimer.Stop();
                                CloseDataNet();
                            }
                            else
                            {
                                MessageBox.Show(this, SettingsFile.BaseSettings.GetString("MSG733"), SettingsFile.BaseSettings.ProductName);
                            }
                        }
                        else
                        {
                            // The question is only asked while AskAreYouSure is still true, so it
                            // is skipped after the CFR alarm prompt or on a language change.
                            if (AskAreYouSure == true && MessageBox.Show(this, SettingsFile.BaseSettings.GetString("MSG673"), SettingsFile.BaseSettings.ProductName, MessageBoxButtons.YesNo) == DialogResult.No)
                            {
                                // Cancel closing.
                                return;
                            }

                            // Close WiFi server even if there are devices connected.
                            // connected devices will move to MODE_IDLE
                            DorbeRio.Communication.WiFiServer.gWiFiServer.Close();

                            // Set time out waiting for GSM communication to end.
                            WaitForGSMTimeout = System.DateTime.Now + new System.TimeSpan(0, 0, 21);
                            // Example: a request at 10:00:00 sets the deadline to 10:00:21. The
                            // timer handler then closes as soon as GSMManager is no longer busy or
                            // that time passes, whichever comes first.
                            WaitForGSMTimer.Start();

                            // Check if GSM communication is active.
                            if (GSMManager.Busy == true)
                            {
                                MessageBox.Show(this, SettingsFile.BaseSettings.GetString("MSG733"), SettingsFile.BaseSettings.ProductName);
                            }
                        }
                    }
                }

                // Runs on every pass that reaches the end of the handler without an earlier
                // return.
                if (Uptodata != null)
                {
                    Uptodata.Dispose();
                }
                TaskbarIcon.Dispose();
            }
            catch (Exception ex)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    WriteToLog("ERROR DataNetFormParent_FormClosing \n" + ex.Message + "\n");
                    MessageBox.Show("ERROR DataNetFormParent_FormClosing\n" + ex.Message, SettingsFile.BaseSettings.ProductName); 
                }
            }
        }
        /// <summary>
        /// This routine is called by the Global Alarm Icon timer on the main screen.
        /// Every time it is triggered, the flash counter is toggled.
        /// </summary>
        private void AlarmIconTimerEventProcessor(Object myObject, EventArgs myEventArgs)
        {
            try
            {
                // The counter alternates between 0 and 1. From 0 the increment gives 1, which is
                // kept; from 1 it gives 2, which resets to 0. Any other starting value also lands
                // on 0.
                FlashAlarmIconTimerCounter++;

                if (FlashAlarmIconTimerCounter != 1)
                {
                    FlashAlarmIconTimerCounter = 0;
                }
            }
            catch (Exception e)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    WriteToLog("ERROR AlarmIconTimerEventProcessor \n" + e.Message + "\n");
                    MessageBox.Show("ERROR AlarmIconTimerEventProcessor\n" + e.Message, SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        /// <summary>
        /// Unlike RunAll, the password is checked here whatever CFRMode is, and no reason or audit
        /// entry is recorded.
        /// </summary>
        private void CalibrateDevice(GenericLogger DeviceInfo)
        {
            try
            {

                if (!CheckPassword())
                {
                    return;
                }

                if (DeviceInfo is DataNetAPI.DataNetDevice)
                {
                    {
                        // The dialog is held in the CalibrationDialog field while it is open and
                        // cleared once ShowDialog returns.
                        CalibrationDialog = new CalibrationForm((DataNetAPI.DataNetDevice)DeviceInfo);
                    }

                    if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                    {
                        // Info messages from the form are routed to the log only when debug
                        // messages are enabled.
                        CalibrationDialog.InfoMessageEvent += new CalibrationForm.InfoMessageEventHandler(WriteToLogInfoMessage);
                    }

                    CalibrationDialog.ShowDialog(this);
                    CalibrationDialog = null;

                }
                else
                {
                    // all MicroLab devices get an option to write their own calibration form
                    DeviceInfo.OpenCalibrationDialog();
                }

            }
            catch (Exception e)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    WriteToLog("ERROR CalibrateDevice \n" + e.Message + "\n");
                    MessageBox.Show("ERROR CalibrateDevice\n" + e.Message, SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        /// <summary>
        /// Builds AllUsersPath plus \Calibration\ with a trailing separator, creates the folder
        /// when it is missing and returns the path. On failure it returns null after the debug
        /// report.
        /// </summary>
        private string CreateCalibrationFilesFolder()
        {
            try
            {
                string CalibrationFolder = DataNetBase.Settings.SettingsFile.AllUsersPath + "\\Calibration\\";

                DirectoryInfo di = new DirectoryInfo(CalibrationFolder);
                if (!di.Exists)
                {
                    di.Create();
                }

                return CalibrationFolder;

            }
            catch (Exception e)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    WriteToLog("ERROR CreateCalibrationFilesFolder \n" + e.Message + "\n");
                    MessageBox.Show("ERROR CreateCalibrationFilesFolder\n" + e.Message, SettingsFile.BaseSettings.ProductName);
                }
                return null;
            }
        }

        /// <summary>
        /// Gives the command methods one shared password check; each one stops as soon as this
        /// returns false.
        /// </summary>
        private bool CheckPassword()
        {
            return SettingsFile.CheckPassword();
        }

        /// <summary>
        /// The password comes first, then the CFR reason, so cancelling either leaves the
        /// calibration untouched. The audit entry is written only when ResetCalibration returns
        /// SUCCESS.
        /// </summary>
        private void ResetCalibration(GenericLogger LoggerInfo)
        {
            try
            {
                if (!CheckPassword())
                {
                    return;
                }

                string CFRReason = "";

                if (SettingsFile.BaseSettings.CFRMode == true)
                {
                    CFR.ReasonForm ReasonDialog = new CFR.ReasonForm();

                    if (ReasonDialog.ShowDialog(this) == DialogResult.Cancel)	// Show the dialog.
                    {
                        return;
                    }

                    CFRReason = ReasonDialog.GetReason();
                }

                if (LoggerInfo.ResetCalibration() == APIResult.SUCCESS)
                {
                    if (SettingsFile.BaseSettings.CFRMode == true)
                    {
                        DataNetBase.Settings.SettingsFile.CFRDB.AddActionToDataBase(DataBaseActions.CalibrateReset, CFRReason, LoggerInfo.SerialNumber, "", LoggerInfo.DeviceNameInformationStringForDB);
                    }
                }
            }
            catch (Exception e)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    WriteToLog("ERROR ResetCalibration \n" + e.Message + "\n");
                    MessageBox.Show("ERROR ResetCalibration\n" + e.Message, SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        /// <summary>
        /// Writes the logger's CalibrationParametersArray to a file the user picks, with the
        /// logger's Comment as the default name and the calibration folder as the start folder.
        /// </summary>
        private void SaveCalibration(GenericLogger LoggerInfo)
        {
            try
            {
                if (!CheckPassword())
                {
                    return;
                }

                mySaveFileDialog.FileName = LoggerInfo.Comment;
                mySaveFileDialog.Filter = CalibrationFilesFilter;
                // Shared with LoadCalibration; this is null when the folder could not be created.
                mySaveFileDialog.InitialDirectory = CreateCalibrationFilesFolder();

                if (mySaveFileDialog.ShowDialog(this) == DialogResult.OK)
                {
                    // No reason is asked for a save. In CFR mode the audit entry with the chosen
                    // path is written before the Save call.
                    if (SettingsFile.BaseSettings.CFRMode == true)
                    {
                        DataNetBase.Settings.SettingsFile.CFRDB.AddActionToDataBase(DataBaseActions.SaveCalibrationFile, "", LoggerInfo.SerialNumber, mySaveFileDialog.FileName, LoggerInfo.DeviceNameInformationStringForDB);
                    }

                    CalibrationParameterList.Save(LoggerInfo.CalibrationParametersArray, mySaveFileDialog.FileName);
                }
            }
            catch (Exception e)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    WriteToLog("ERROR SaveCalibration \n" + e.Message + "\n");
                    MessageBox.Show("ERROR SaveCalibration\n" + e.Message, SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        /// <summary>
        /// The file is parsed before any reason is asked. If Load returns null, the method ends
        /// with no prompt and no audit entry.
        /// </summary>
        private void LoadCalibration(GenericLogger LoggerInfo)
        {
            try
            {
                if (!CheckPassword())
                {
                    return;
                }

                myOpenFileDialog.Filter = CalibrationFilesFilter;
                myOpenFileDialog.InitialDirectory = CreateCalibrationFilesFolder();

                if (myOpenFileDialog.ShowDialog(this) == DialogResult.OK)
                {
                    CalibrationParameterList CalParams = CalibrationParameterList.Load(myOpenFileDialog.FileName);

                    if (CalParams != null)
                    {
                        string CFRReason = "";

                        if (SettingsFile.BaseSettings.CFRMode == true)
                        {
                            CFR.ReasonForm ReasonDialog = new CFR.ReasonForm();

                            if (ReasonDialog.ShowDialog(this) == DialogResult.Cancel)	// Show the dialog.
                            {
                                return;
                            }

                            CFRReason = ReasonDialog.GetReason();
                        }

                        // The audit entry records the reason and file path only when the logger
                        // accepts the parameters.
                        if (LoggerInfo.LoadCalibration(CalParams) == true)
                        {
                            if (SettingsFile.BaseSettings.CFRMode == true)
                            {
                                DataNetBase.Settings.SettingsFile.CFRDB.AddActionToDataBase(DataBaseActions.LoadCalibrationFile, CFRReason, LoggerInfo.SerialNumber, myOpenFileDialog.FileName, LoggerInfo.DeviceNameInformationStringForDB);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    WriteToLog("ERROR LoadCalibration \n" + e.Message + "\n");
                    MessageBox.Show("ERROR LoadCalibration\n" + e.Message, SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        private void DisplayDeviceOnlineData(GenericLogger LoggerInfo, SensorInformation SensorInfo)
        {
            try
            {
                // Offline loggers return here, before DeviceDataView is assigned.
                if (LoggerInfo.Offline)
                {
                    return;
                }
                DeviceDataView = new DataViewForm(LoggerInfo, SensorInfo, SettingsFile.BaseSettings.CelsiusMode);
                DeviceDataView.InfoMessageEvent += new DataViewForm.InfoMessageEventHandler(WriteToLogInfoMessage);
                DeviceDataView.ShowDialog(this);
            }
            catch (Exception e)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    WriteToLog("ERROR DisplayDeviceOnlineData \n" + e.Message + "\n");
                    MessageBox.Show("ERROR DisplayDeviceOnlineData\n" + e.Message, SettingsFile.BaseSettings.ProductName);
                }
            }
            // Placed outside the try so the field is also cleared after an exception; the early
            // offline return skips it.
            DeviceDataView = null;
        }

        private void DownloadDeviceData(GenericLogger LoggerInfo)
        {
            try
            {
                // Online data is archived before the full download is requested. No password or
                // reason is needed, and the CFR entry has an empty reason and is added only on
                // SUCCESS.
                LoggerInfo.ArchiveOnlineData();
                if (LoggerInfo.DownloadAll() == APIResult.SUCCESS)
                {
                    if (SettingsFile.BaseSettings.CFRMode == true)
                    {
                        DataNetBase.Settings.SettingsFile.CFRDB.AddActionToDataBase(CFR.DataBaseActions.DownloadAll, "", LoggerInfo.SerialNumber, "", LoggerInfo.DeviceNameInformationStringForDB);
                    }
                }
            }
            catch (Exception e)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    WriteToLog("ERROR DownloadDeviceData \n" + e.Message + "\n");
                    MessageBox.Show("ERROR DownloadDeviceData\n" + e.Message, SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        private void CancelDownload(GenericLogger LoggerInfo)
        {
            try
            {
                // No password check here, only the CFR reason; cancelling that dialog returns
                // before CancelDownload is called.
                string CFRReason = "";

                if (SettingsFile.BaseSettings.CFRMode == true)
                {
                    CFR.ReasonForm ReasonDialog = new CFR.ReasonForm();

                    if (ReasonDialog.ShowDialog(this) == DialogResult.Cancel)	// Show the dialog.
                    {
                        return;
                    }

                    CFRReason = ReasonDialog.GetReason();
                }

                if (LoggerInfo.CancelDownload() == APIResult.SUCCESS)
                {
                    if (SettingsFile.BaseSettings.CFRMode == true)
                    {
                        DataNetBase.Settings.SettingsFile.CFRDB.AddActionToDataBase(DataBaseActions.CancelDownLoad, CFRReason, LoggerInfo.SerialNumber, "", LoggerInfo.DeviceNameInformationStringForDB);
                    }
                }
            }
            catch (Exception e)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    WriteToLog("ERROR CancelDownload \n" + e.Message + "\n");
                    MessageBox.Show("ERROR CancelDownload\n" + e.Message, SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        private void CancelFirmwareUpdate(GenericDevice DeviceInfo)
        {
            try
            {
                // Same flow as CancelDownload: a reason in CFR mode, then an audit entry only when
                // CancelFirmwareUpdate returns SUCCESS.
                string CFRReason = "";

                if (SettingsFile.BaseSettings.CFRMode == true)
                {
                    CFR.ReasonForm ReasonDialog = new CFR.ReasonForm();

                    if (ReasonDialog.ShowDialog(this) == DialogResult.Cancel)	// Show the dialog.
                    {
                        return;
                    }

                    CFRReason = ReasonDialog.GetReason();
                }

                if (DeviceInfo.CancelFirmwareUpdate() == APIResult.SUCCESS)
                {
                    if (SettingsFile.BaseSettings.CFRMode == true)
                    {
                        DataNetBase.Settings.SettingsFile.CFRDB.AddActionToDataBase(DataBaseActions.CancelFirmwareUpload, CFRReason, DeviceInfo.SerialNumber, "", DeviceInfo.DeviceNameInformationStringForDB);
                    }
                }
            }
            catch (Exception e)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    WriteToLog("ERROR CancelFirmwareUpdate \n" + e.Message + "\n");
                    MessageBox.Show("ERROR CancelFirmwareUpdate\n" + e.Message, SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        /// <summary>
        /// Has the shape of a System.Threading.TimerCallback; the state object is not used.
        /// checkMicroliteInDFUTimer is disposed first, and the other two DFU checks dispose the
        /// same field.
        /// </summary>
        public void CheckMicroliteInDFU(Object stateInfo)
        {
            if (checkMicroliteInDFUTimer != null)
            {
                checkMicroliteInDFUTimer.Dispose();
            }

            // Three steps in strict order, each ending the sequence on failure: write the firmware
            // image to disk, make sure the DFU driver is registered, then upload. The suffixes
            // e1100, e1101 and e1102 appended to MSG1448 show which step failed.
            if (DataNetNetworksManager.USBCOMDetection.usbUtils.MicroliteInDFUModePresent())
            {
                if (!ExtractML3FWFile())
                {
                    WriteToLog("[Error Extracting file]");
                    MessageBox.Show(SettingsFile.BaseSettings.GetString("MSG1448") + " (e1100)", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                if (!VerifyDFUDriver())
                {
                    WriteToLog("[Error with DFU driver]");
                    MessageBox.Show(SettingsFile.BaseSettings.GetString("MSG1448") + " (e1101)", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                //update the firmware
                if (!UploadFirmware_ML3())
                {
                    WriteToLog("[Error Updating Firmware]");
                    MessageBox.Show(SettingsFile.BaseSettings.GetString("MSG1448") + " (e1102)", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

            }

        }

        private bool ExtractML3FWFile()
        {
            bool success = false;

            // The firmware entry is looked up by its list key; a null entry returns false before
            // any file is touched.
            DeviceFirmwareInformation ML3FW = SettingsFile.BaseSettings.FirmwareWrapper.DeviceFirmwareList["MicroLite III"];

            if (ML3FW == null)
            {
                return false;
            }


            try
            {
                // File.Create creates or overwrites the image at this fixed path under
                // AllUsersPath, using a 2048-byte buffer.
                FileStream fs = File.Create(DataNetBase.Settings.SettingsFile.AllUsersPath + "\\Microlite_fw.bin", 2048, FileOptions.None);
                BinaryWriter bw = new BinaryWriter(fs);

                bw.Write(ML3FW.FirmwareByteArray);
                bw.Close();
                fs.Close();

                WriteToLog("ExtractML3FWFile   \n");
                success = true;
            }
            catch (Exception e3)
            {
                // Write errors are always logged and turned into a false result, which the caller
                // reports as e1100.
                WriteToLog("ERROR UploadFirmware MLIII\n" + e3.Message + "\n");
            }
            return success;

        }

        /// <summary>
        /// Same three-step sequence as CheckMicroliteInDFU, with its own firmware entry, image file
        /// and upload routine; the error suffixes mean the same steps.
        /// </summary>
        public void CheckMicrologPROInDFU(Object stateInfo)
        {
            if (checkMicroliteInDFUTimer != null)
            {
                checkMicroliteInDFUTimer.Dispose();
            }

            if (DataNetNetworksManager.USBCOMDetection.usbUtils.MicrologPROInDFUModePresent())
            {
                if (!ExtractMicrologPROFWFile())
                {
                    WriteToLog("[Error Extracting file]");
                    MessageBox.Show(SettingsFile.BaseSettings.GetString("MSG1448") + " (e1100)", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                if (!VerifyDFUDriver())
                {
                    WriteToLog("[Error with DFU driver]");
                    MessageBox.Show(SettingsFile.BaseSettings.GetString("MSG1448") + " (e1101)", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                //update the firmware
                if (!UploadFirmware_MicrologPRO3())
                {
                    WriteToLog("[Error Updating Firmware]");
                    MessageBox.Show(SettingsFile.BaseSettings.GetString("MSG1448") + " (e1102)", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

            }

        }

        private bool ExtractMicrologPROFWFile()
        {
            bool success = false;

            // Works like ExtractML3FWFile apart from the list key, the output file name and the
            // log text.
            DeviceFirmwareInformation ML3FW = SettingsFile.BaseSettings.FirmwareWrapper.DeviceFirmwareList["MicroLogPRO III Rev. C"];

            if (ML3FW == null)
            {
                return false;
            }


            try
            {
                FileStream fs = File.Create(DataNetBase.Settings.SettingsFile.AllUsersPath + "\\Microlog_fw.bin", 2048, FileOptions.None);
                BinaryWriter bw = new BinaryWriter(fs);

                bw.Write(ML3FW.FirmwareByteArray);
                bw.Close();
                fs.Close();

                WriteToLog("ExtractMicrologPROFWFile   \n");
                success = true;
            }
            catch (Exception e3)
            {
                WriteToLog("ERROR UploadFirmware MicrologPRO3\n" + e3.Message + "\n");
            }
            return success;
        }



        private bool ExtractMicroAirWifiFile()
        {
            bool success = false;
            // Same pattern again, with its own list key and output file.
            DeviceFirmwareInformation ML3FW = SettingsFile.BaseSettings.FirmwareWrapper.DeviceFirmwareList["MicroAir WiFi"];
            if (ML3FW == null)
            {
                return false;
            }


            try
            {
                FileStream fs = File.Create(DataNetBase.Settings.SettingsFile.AllUsersPath + "\\MicroAirWiFi_fw.bin", 2048, FileOptions.None);
                BinaryWriter bw = new BinaryWriter(fs);

                bw.Write(ML3FW.FirmwareByteArray);
                bw.Close();
                fs.Close();

                WriteToLog("MicroAirWiFi_fw   \n");
                success = true;
            }
            catch (Exception e3)
            {
                WriteToLog("ERROR UploadFirmware MicroAirWiFi_fw\n" + e3.Message + "\n");
            }
            return success;
        }

        /// <summary>
        /// Follows the same three steps, writing the image with ExtractMicroAirWifiFile and
        /// uploading with UploadFirmwareMicroAirWifi.
        /// </summary>
        public void CheckMicroAirWiFiInDFU(Object stateInfo)
        {
            if (checkMicroliteInDFUTimer != null)
            {
                checkMicroliteInDFUTimer.Dispose();
            }

            if (DataNetNetworksManager.USBCOMDetection.usbUtils.MicrologPROInDFUModePresent())
            {
                if (!ExtractMicroAirWifiFile())
                {
                    WriteToLog("[Error Extracting file]");
                    MessageBox.Show(SettingsFile.BaseSettings.GetString("MSG1448") + " (e1100)", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                if (!VerifyDFUDriver())
                {
                    WriteToLog("[Error with DFU driver]");
                    MessageBox.Show(SettingsFile.BaseSettings.GetString("MSG1448") + " (e1101)", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                //update the firmware
                if (!UploadFirmwareMicroAirWifi())
                {
                    WriteToLog("[Error Updating Firmware]");
                    MessageBox.Show(SettingsFile.BaseSettings.GetString("MSG1448") + " (e1102)", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

            }

        }



        /// <summary>
        /// Returns true at once when the registry already shows the driver. Otherwise it runs
        /// installDFUDriver and then keeps re-reading the registry for about 10 seconds, logging
        /// each pass. Example: if the value appears after 3 seconds the loop ends and the final
        /// check passes; if it never appears, the loop stops after 10 seconds and the user sees the
        /// error.
        /// </summary>
        private bool VerifyDFUDriver()
        {
            if (!microliteIII_DFU_DriverInstalled())
            {
                if (!installDFUDriver())
                {
                    return false;
                }

                System.DateTime now = System.DateTime.Now;
                bool timeout = false;
                while (!microliteIII_DFU_DriverInstalled() && !timeout)
                {
                    WriteToLog("DFU Driver not installed yet. \n");
                    if ((System.DateTime.Now - now).TotalSeconds > 10)
                    {
                        timeout = true;
                    }
                }

                // This last check decides the result, so a value that shows up just as the time
                // limit passes still counts.
                if (!microliteIII_DFU_DriverInstalled())
                {
                    WriteToLog("[*** DFU Driver not installed.*** ] \n");
                    MessageBox.Show("Error updating firmware. Driver not installed.", SettingsFile.BaseSettings.ProductName);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Looks for a marker value under HKLM that records the DFU driver install, opening the key
        /// read-only.
        /// </summary>
        private bool microliteIII_DFU_DriverInstalled()
        {
            WriteToLog("UploadFirmware III check DFU driver \n");

            bool DriverIsInstalled = false;

            //installed
            Microsoft.Win32.RegistryKey ChipCapLogger_RegKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\Melvetia", false);
            if (ChipCapLogger_RegKey == null)
            {
                // Falls back to the WOW6432Node path, where values written by 32-bit installers
                // appear on 64-bit Windows.
                ChipCapLogger_RegKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\WOW6432Node\\Melvetia", false);
            }

            if (ChipCapLogger_RegKey != null)
            {
                string InfoKeyName = "MicroliteIII_DFU";
                object pValue = ChipCapLogger_RegKey.GetValue(InfoKeyName);
                // The value must exist and its text must equal Installed exactly. The string
                // comparison is case-sensitive, so any other text counts as not installed.
                if (pValue != null && pValue.ToString() == "Installed")
                {
                    DriverIsInstalled = true;
                }
            }

            WriteToLog("UploadFirmware III check DFU driver installed: " + DriverIsInstalled + "\n");
            return DriverIsInstalled;
        }
    }


}
