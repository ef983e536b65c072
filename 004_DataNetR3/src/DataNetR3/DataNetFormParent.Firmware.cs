/*
 * Drives device maintenance for the main DataNet window: firmware updates, DFU driver
 * installation, alarm reset, calibration defaults and leaving the network. It also handles saving
 * and opening projects, window and view handling, and the options dialog. Several device actions
 * follow one pattern: a password check unless silent, then a CFR reason dialog in CFRMode where
 * Cancel aborts, then the device call, then a CFR audit record when the call succeeds. The three
 * DFU update methods share static state on MicroXDevice: inDfuFwUpdate short-circuits them, and
 * activeUpdateDevice is created once and then reused by all of them. Saving and opening cooperate
 * through CurrentProjectFileName and the LastProjectSaveSucceeded flag, which SaveProjectFile sets
 * and SaveCurrentlyOpenOfflineProject reads. Most methods catch every exception and only log and
 * show it when PrintDEBUGMessages is on, so otherwise failures pass silently.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Text;
using DataNetBase;
using DataNetBase.Communication;
using DataNetBase.Devices;
using DataNetBase.DeviceIconBox;
using DataNetBase.Settings;
using System.Runtime.InteropServices;
using LocalizationLibrary;
using System.Diagnostics;
using DorbeRio.Devices;

namespace DataNetR3
{
    public partial class DataNetFormParent : Krypton.Toolkit.KryptonForm, IDisposable
    {
        /// <summary>
        /// Makes sure the DFU driver installer is in the temp folder, runs it and waits for it to
        /// finish. It returns true unless copying fails, launching fails or the installer exits
        /// with a nonzero code. A copy already present in the temp folder is run as it is, without
        /// comparing it to the one beside the executable.
        /// </summary>
        public bool installDFUDriver()
        {
            // GetTempPath ends with a directory separator, so plain concatenation yields a file
            // path inside the temp folder.
            string targetPath= System.IO.Path.GetTempPath();
            targetPath += "wdi-driver-microlite.exe";
            // The source installer is expected next to the application executable; if it is
            // missing there and no temp copy exists, the method returns false before anything
            // runs.
            string exePath = System.Windows.Forms.Application.StartupPath + @"\wdi-driver-microlite.exe";

            // Copying happens only when no temp copy exists; File.Copy without an overwrite flag
            // would throw if the target were already there.
            if (!System.IO.File.Exists(targetPath))
            {
                try
                {
                    if (System.IO.File.Exists(exePath))
                    {
                        // Copy driver installer from exe folder to temporary directory
                        System.IO.File.Copy(exePath, targetPath);
                    }
                    else
                    {
                        return false;
                    }
                }
                catch(Exception)
                {
                    // Any copy failure, such as an access error, is reported only as false, with
                    // no log entry.
                    return false;
                }
            }

            Process proc = new Process();

            // The installer is started through the shell with its own window; its output is not
            // captured, so only the exit code reports the result.
            proc.StartInfo = new ProcessStartInfo
            {
                FileName = targetPath,
                Arguments = "",
                UseShellExecute = true,
                RedirectStandardOutput =  false,
                CreateNoWindow = false
            };
            WriteToLog("[Start install DFU Driver]");
            try
            {
                if (proc.Start())
                {
                    // Blocks the caller until the installer exits; only a zero exit code counts as
                    // success.
                    proc.WaitForExit();
                    if (proc.ExitCode != 0)
                    {
                        // Installation failured
                        proc.Dispose();
                        return false;
                    }
                }
            }
            catch (Exception x)
            {
                // Errors from Start or WaitForExit land here, for example when the file cannot be
                // launched; the message is logged and false is returned.
                WriteToLog(" install DFU Driver [ " + this.ToString() + " ]: " + x.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Starts a firmware update for one device, choosing between the DFU route and the device's
        /// own upload. SilentMode skips the password check and is passed on to the direct upload,
        /// but the CFR reason dialog still appears in CFRMode. It returns true once either route
        /// has run without exception, whatever the direct upload returned. False means a cancelled
        /// prompt or an exception.
        /// </summary>
        private bool UploadFirmware(GenericDevice DeviceInfo, bool SilentMode)
        {
            try
            {
                if (!SilentMode)
                {
                    if (!CheckPassword())
                        return false;
                }
                string CFRReason = "";
                if (SettingsFile.BaseSettings.CFRMode)
                {

                    CFR.ReasonForm f = new CFR.ReasonForm();
                    if (f.ShowDialog(this) == DialogResult.Cancel)
                        return false;
                    CFRReason = f.GetReason();
                }

                WriteToLog("UploadFirmware PCB " + DeviceInfo.PCBVersion.ToString() + "\n");
                // The DFU route is taken by any device on the MicroLite III PCB, or by an EC800,
                // EC850 or MicroAir with firmware 3.0 or later. For example, an EC850 at firmware
                // 2.9 takes the direct upload below, while at 3.0 it takes this branch.
                if (DeviceInfo.PCBVersion == DeviceInfo.MicroLiteIIIPCBVersion
                    || ((DeviceInfo.DeviceTypeName == "EC800" || DeviceInfo.DeviceTypeName == "EC850" || DeviceInfo.DeviceTypeName == "MicroAir") && (DeviceInfo.FirmwareVersion >= 3.0)))
                {

                    // The device family is recorded in shared settings before SetDFU is called. A
                    // MicroAir at firmware 3.1 first gets DFU_DEVICE_MICROLOG here and then has it
                    // overwritten with DFU_DEVICE_MICROAIR below.
                    if (DeviceInfo.PCBVersion == DeviceInfo.MicroLiteIIIPCBVersion)
                        SettingsFile.BaseSettings.updatedDFUDevice = SettingsFile.BaseSettings.DFU_DEVICE_MICROLITE;
                    else
                        SettingsFile.BaseSettings.updatedDFUDevice = SettingsFile.BaseSettings.DFU_DEVICE_MICROLOG;

                    if (DeviceInfo.DeviceTypeName == "MicroAir")
                        SettingsFile.BaseSettings.updatedDFUDevice = SettingsFile.BaseSettings.DFU_DEVICE_MICROAIR;

                    // No CFR record is written on this route, unlike the direct upload.
                    DeviceInfo.SetDFU();
                }
                else
                {
                    // On the direct upload the audit entry is added only when the upload reports
                    // success, but the method returns true either way.
                    if (DeviceInfo.UploadFirmware(SilentMode))
                    {
                        if (SettingsFile.BaseSettings.CFRMode)
                            SettingsFile.CFRDB.AddActionToDataBase(CFR.DataBaseActions.DeviceUpdate, CFRReason, DeviceInfo.SerialNumber, "", DeviceInfo.DeviceNameInformationStringForDB);
                    }
                }
                return true;
            }
            catch (Exception e)
            {
                // Exceptions end as false; the log line and message box appear only with debug
                // messages on.
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    DataNetR3.DataNetFormParent.WriteToLog("ERROR UploadFirmware# \n" + e.Message + "\n");
                    MessageBox.Show("ERROR UploadFirmware#\n" + e.Message, SettingsFile.BaseSettings.ProductName);
                }
                return false;
            }
        }

        /// <summary>
        /// Runs the MicroLite III firmware update on the shared static update device. While
        /// inDfuFwUpdate is set it returns true at once and does nothing. An existing
        /// activeUpdateDevice is reused and called with false; otherwise a new MicroLiteIIIDevice
        /// is stored there first and called with true, so only the call that creates the device
        /// passes true.
        /// </summary>
        private bool UploadFirmware_ML3()
        {
            bool result = false;
            if ((DorbeRio.Devices.MicroXDevice.inDfuFwUpdate))
                return true;
            // The (object) cast makes the null check a plain reference comparison, bypassing any
            // == operator the device type may define.
            if ((object)DorbeRio.Devices.MicroXDevice.activeUpdateDevice != null)
                result = DorbeRio.Devices.MicroXDevice.activeUpdateDevice.UpdateML3Firmware(false);
            else
            {
                DorbeRio.Devices.MicroXDevice.activeUpdateDevice = new DorbeRio.Devices.MicroLiteIIIDevice();
                result = DorbeRio.Devices.MicroXDevice.activeUpdateDevice.UpdateML3Firmware(true);
            }

            return result;

        }
        /// <summary>
        /// Same flow as UploadFirmware_ML3, but for the Microlog PRO3 update, creating a
        /// MicroLogDevice when no update device exists yet. Because activeUpdateDevice is shared, a
        /// device created by one of these three methods is the one the others reuse.
        /// </summary>
        private bool UploadFirmware_MicrologPRO3()
        {
            bool result = false;
            if ((DorbeRio.Devices.MicroXDevice.inDfuFwUpdate))
                return true;
            if ((object)DorbeRio.Devices.MicroXDevice.activeUpdateDevice != null)
                result = DorbeRio.Devices.MicroXDevice.activeUpdateDevice.UpdateMicrologPRO3Firmware(false);
            else
            {
                DorbeRio.Devices.MicroXDevice.activeUpdateDevice = new DorbeRio.Devices.MicroLogDevice();
                result = DorbeRio.Devices.MicroXDevice.activeUpdateDevice.UpdateMicrologPRO3Firmware(true);
            }

            return result;

        }

        /// <summary>
        /// Same flow again for the MicroAir update; a new update device here is also a
        /// MicroLogDevice, and the call made is UpdateMicroAirFirmware.
        /// </summary>
        private bool UploadFirmwareMicroAirWifi()
        {
            bool result = false;
            if ((DorbeRio.Devices.MicroXDevice.inDfuFwUpdate))
                return true;
            if ((object)DorbeRio.Devices.MicroXDevice.activeUpdateDevice != null)
                result = DorbeRio.Devices.MicroXDevice.activeUpdateDevice.UpdateMicroAirFirmware(false);
            else
            {
                DorbeRio.Devices.MicroXDevice.activeUpdateDevice = new DorbeRio.Devices.MicroLogDevice();
                result = DorbeRio.Devices.MicroXDevice.activeUpdateDevice.UpdateMicroAirFirmware(true);
            }

            return result;

        }

        /// <summary>
        /// Asks the device to reset its alarm; no password, CFR reason or audit record is involved,
        /// and errors are swallowed unless debug messages are on.
        /// </summary>
        private void ResetDeviceAlarm(GenericDevice DeviceInfo)
        {
            try
            {
                DeviceInfo.ResetAlarm();
            }
            catch (Exception e)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    DataNetR3.DataNetFormParent.WriteToLog("ERROR ResetDeviceAlarm \n" + e.Message + "\n");
                    MessageBox.Show("ERROR ResetDeviceAlarm\n" + e.Message, SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        /// <summary>
        /// Stores the logger's current calibration as its factory default, with no password or
        /// audit record; errors are swallowed unless debug messages are on.
        /// </summary>
        private void SaveCalibrationDataAsFactoryDefault(GenericLogger LoggerInfo)
        {
            try
            {
                LoggerInfo.SaveCalibrationDataAsFactoryDefault();
            }
            catch (Exception e)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    DataNetR3.DataNetFormParent.WriteToLog("ERROR SaveCalibrationDataAsFactoryDefault \n" + e.Message + "\n");
                    MessageBox.Show("ERROR SaveCalibrationDataAsFactoryDefault\n" + e.Message, SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        /// <summary>
        /// Restores the factory default calibration. Only when the logger reports a stored default
        /// does it ask for the password, a Yes to MSG592 and, in CFRMode, a reason; a refusal at
        /// any of these steps stops before the restore call.
        /// </summary>
        private void RestoreFactoryDefaultCalibrationData(GenericLogger LoggerInfo)
        {
            try
            {
                if (LoggerInfo.HasDefaultCalibration)
                {
                    if (!CheckPassword())
                        return;
                    if (MessageBox.Show(this, SettingsFile.BaseSettings.GetString("MSG592"), SettingsFile.BaseSettings.ProductName, MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        string CFRReason = "";
                        if (SettingsFile.BaseSettings.CFRMode)
                        {
                            CFR.ReasonForm f = new CFR.ReasonForm();
                            if (f.ShowDialog(this) == DialogResult.Cancel)
                                return;
                            CFRReason = f.GetReason();
                        }

                        // The audit record needs both an OK result and CFRMode, so a failed
                        // restore leaves no entry in the CFR database.
                        if (LoggerInfo.RestoreFactoryDefaultCalibrationData() == APIResult.OK && SettingsFile.BaseSettings.CFRMode)
                            SettingsFile.CFRDB.AddActionToDataBase(CFR.DataBaseActions.ChangeCalibrationSettings, CFRReason, LoggerInfo.SerialNumber, "", LoggerInfo.DeviceNameInformationStringForDB);
                    }
                }
                else
                {
                    // Without a stored default the restore call is made directly, with no prompts
                    // and no audit record, and its result is ignored.
                    LoggerInfo.RestoreFactoryDefaultCalibrationData();
                }
            }
            catch (Exception e)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    DataNetR3.DataNetFormParent.WriteToLog("ERROR RestoreFactoryDefaultCalibrationData \n" + e.Message + "\n");
                    MessageBox.Show("ERROR RestoreFactoryDefaultCalibrationData\n" + e.Message, SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        /// <summary>
        /// Asks the logger to leave the network after the password check and, in CFRMode, a reason;
        /// a failed check or a Cancel on the reason dialog stops before the request is sent. The
        /// LeaveNetwork action is logged only when RequestLeave returns OK.
        /// </summary>
        private void RequestLeaveNetwork(GenericLogger LoggerInfo)
        {
            try
            {
                if (!CheckPassword())
                    return;
                string CFRReason = "";
                if (SettingsFile.BaseSettings.CFRMode)
                {
                    CFR.ReasonForm f = new CFR.ReasonForm();
                    if (f.ShowDialog(this) == DialogResult.Cancel)
                        return;
                    CFRReason = f.GetReason();
                }

                if (LoggerInfo.RequestLeave() == APIResult.OK && SettingsFile.BaseSettings.CFRMode)
                    SettingsFile.CFRDB.AddActionToDataBase(CFR.DataBaseActions.LeaveNetwork, CFRReason, LoggerInfo.SerialNumber, "", LoggerInfo.DeviceNameInformationStringForDB);
            }
            catch (Exception e)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    DataNetR3.DataNetFormParent.WriteToLog("ERROR RequestLeaveNetwork \n" + e.Message + "\n");
                    MessageBox.Show("ERROR RequestLeaveNetwork\n" + e.Message, SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        /// <summary>
        /// Intercepts window messages to watch serial port arrival and removal and to link them to
        /// the configured GSM modem port; everything else goes to the base class unchanged.
        /// </summary>
        protected override void WndProc(ref Message aMessage)
        {
            try
            {
                // Message 16 is dropped while SoftwareTimedOutMode is set, so the base class never
                // handles it in that state.
                if (aMessage.Msg == 16 && this.SoftwareTimedOutMode)
                {
                    return;
                }
                // Base handling runs first; the device-change checks below only read the message.
                base.WndProc(ref aMessage);
                // For message 0x219, WParam carries the DeviceEvent; only arrival and
                // remove-complete events are handled further.
                if (aMessage.Msg == 0x219)
                {
                    DeviceEvent Event = (DeviceEvent)aMessage.WParam.ToInt32();
                    if (Event == DeviceEvent.DeviceArrival || Event == DeviceEvent.DeviceRemoveComplete)
                    {
                        // LParam is first read as the common header to learn the device type; only
                        // when it is a port is it read again as the larger DEV_BROADCAST_PORT
                        // structure, whose name field gives the port name.
                        BroadcastHeader Header = (BroadcastHeader)Marshal.PtrToStructure(aMessage.LParam, typeof(BroadcastHeader));
                        if (Header.Type == DeviceType.Port)
                        {
                            DEV_BROADCAST_PORT Port = (DEV_BROADCAST_PORT)Marshal.PtrToStructure(aMessage.LParam, typeof(DEV_BROADCAST_PORT));
                            string Name = Port.dbcp_name;

                            if (Event == DeviceEvent.DeviceArrival)
                            {
                                // The port name is lowered and compared with "com" plus the
                                // configured GSM port number; with port number 3, a port reported
                                // as COM3 matches.
                                if (SettingsFile.BaseSettings.GSMInfo.GSMEnabled && "com" + SettingsFile.BaseSettings.GSMInfo.PortNumber == Name.ToLower())
                                {
                                    // Arrival of the GSM port triggers a reconnect attempt, but
                                    // only when a GSM manager exists.
                                    if (GSMManager != null)
                                        GSMManager.TryToConnect();
                                }
                            }
                            else if (Event == DeviceEvent.DeviceRemoveComplete)
                            {
                                // Every removed port is reported to the settings, whether or not
                                // it is the GSM port.
                                SettingsFile.BaseSettings.OnDeviceDisconnected(Name);
                                if (SettingsFile.BaseSettings.GSMInfo.GSMEnabled && "com" + SettingsFile.BaseSettings.GSMInfo.PortNumber == Name.ToLower())
                                {
                                    GSMManager_GSMConnectionStatusChangedEvent(this, new DataNetBase.GSMConnectionStatusEventArgs(false));
                                    GSMManager.DisconnectGSM();
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    DataNetR3.DataNetFormParent.WriteToLog("ERROR WndProc \n" + e.Message + "\n");
                    MessageBox.Show("ERROR WndProc\n" + e.Message, SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        /// <summary>
        /// Toggles the sensor view between full and slim mode, then refreshes its buttons to match
        /// the new mode.
        /// </summary>
        private void changeSensorViewModeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (SensorViewChildForm.SensorViewMode == SensorViewModeEnum.FullMode)
                    SensorViewChildForm.SensorViewMode = SensorViewModeEnum.SlimMode;
                else
                    SensorViewChildForm.SensorViewMode = SensorViewModeEnum.FullMode;
                SensorViewChildForm.UpdateButtonsMode();
            }
            catch (Exception ex)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    DataNetR3.DataNetFormParent.WriteToLog("ERROR changeSensorViewModeToolStripMenuItem_Click \n" + ex.Message + "\n");
                    MessageBox.Show("ERROR changeSensorViewModeToolStripMenuItem_Click\n" + ex.Message, SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        /// <summary>
        /// Saves to the current project file, or prompts for a name when there is none yet.
        /// </summary>
        private void SaveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                SaveProjectFile(false);
            }
            catch (Exception ex)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    DataNetR3.DataNetFormParent.WriteToLog("ERROR SaveToolStripMenuItem_Click \n" + ex.Message + "\n");
                    MessageBox.Show("ERROR SaveToolStripMenuItem_Click\n" + ex.Message, SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        /// <summary>
        /// Holds the result of the most recent SaveProjectFile call. It is cleared at the start and
        /// set only after OfflineViewChildForm.SaveProject returns, so a cancelled dialog, a
        /// missing device list or an exception all leave it false. SaveCurrentlyOpenOfflineProject
        /// reads it right after calling SaveProjectFile.
        /// </summary>
        private bool LastProjectSaveSucceeded;

        /// <summary>
        /// Saves the offline project. It prompts with the save dialog when no file name is set or
        /// ForceSaveAs is true; otherwise it writes over CurrentProjectFileName without asking.
        /// </summary>
        private void SaveProjectFile(bool ForceSaveAs)
        {
            LastProjectSaveSucceeded = false;
            try
            {
                // Without a device list there is nothing to save; the user sees MSG595 and the
                // flag stays false.
                if (OfflineViewChildForm.DataDeviceList == null)
                {
                    MessageBox.Show(this, SettingsFile.BaseSettings.GetString("MSG595"), SettingsFile.BaseSettings.ProductName);
                    return;
                }
                // The non-short-circuit | evaluates both sides, which here gives the same result
                // as ||.
                if (CurrentProjectFileName == "" | ForceSaveAs)
                {
                    mySaveFileDialog.Filter = ProjectFilesFilter;
                    mySaveFileDialog.InitialDirectory = SettingsFile.BaseSettings.DataFilesFolderPath;
                    // The dialog opens prefilled with the current name, which is empty unless
                    // ForceSaveAs led here.
                    mySaveFileDialog.FileName = CurrentProjectFileName;
                    if (mySaveFileDialog.ShowDialog(this) == DialogResult.OK)
                    {
                        // The CFR action is written before the save itself, so it is recorded even
                        // if SaveProject then throws.
                        if (SettingsFile.BaseSettings.CFRMode)
                            SettingsFile.CFRDB.AddActionToDataBase(CFR.DataBaseActions.SaveProject, "", -1, mySaveFileDialog.FileName, "");
                        // The new name is adopted before saving; if SaveProject throws,
                        // CurrentProjectFileName already points at the chosen file.
                        CurrentProjectFileName = mySaveFileDialog.FileName;
                        OfflineViewChildForm.SaveProject(CurrentProjectFileName);
                        LastProjectSaveSucceeded = true;
                    }
                }
                else
                {
                    if (SettingsFile.BaseSettings.CFRMode)
                        SettingsFile.CFRDB.AddActionToDataBase(CFR.DataBaseActions.SaveOpenedProject, "", -1, CurrentProjectFileName, "");
                    OfflineViewChildForm.SaveProject(CurrentProjectFileName);
                    LastProjectSaveSucceeded = true;
                }

                // The title is refreshed even when the save dialog was cancelled.
                UpdateSoftwareTitle();

            }
            catch (Exception ex)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    DataNetR3.DataNetFormParent.WriteToLog("ERROR SaveProjectFile \n" + ex.Message + "\n");
                    MessageBox.Show("ERROR SaveProjectFile\n" + ex.Message, SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        /// <summary>
        /// Returns true when the caller may go on and replace the current project. It returns false
        /// only on Cancel, a No to the privilege prompt, a save that did not complete, or an exception.
        /// </summary>
        private bool SaveCurrentlyOpenOfflineProject()
        {
            try
            {
                // With no unsaved changes nothing is asked and the method returns true.
                if (OfflineViewChildForm.NeedsToBeSaved)
                {
                    // A CFR user without the CreateProject privilege is not offered a save: Yes to
                    // MSG1800 lets the caller continue without saving, and No returns false.
                    if (SettingsFile.BaseSettings.CFRMode && !SettingsFile.CFRDB.UserHasPrivilege(CFR.DataBasePrivileges.CreateProject))
                    {
                        if (MessageBox.Show(this, SettingsFile.BaseSettings.GetString("MSG1800"), SettingsFile.BaseSettings.ProductName, System.Windows.Forms.MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.No)
                        {
                            return false;
                        }
                        return true;
                    }
                    // Other users choose Yes to save first, No to continue without saving, or
                    // Cancel to stop.
                    DialogResult Result = MessageBox.Show(this, SettingsFile.BaseSettings.GetString("MSG596"), SettingsFile.BaseSettings.ProductName, MessageBoxButtons.YesNoCancel);
                    if (Result == DialogResult.Cancel)
                        return false;
                    // If the user answers Yes but the save does not complete, this returns false
                    // and the unsaved data is kept.
                    if (Result == DialogResult.Yes)
                    {
                        SaveProjectFile(false);
                        if (!LastProjectSaveSucceeded)
                            return false;
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    DataNetR3.DataNetFormParent.WriteToLog("ERROR SaveCurrentlyOpenOfflineProject \n" + ex.Message + "\n");
                    MessageBox.Show("ERROR SaveCurrentlyOpenOfflineProject\n" + ex.Message, SettingsFile.BaseSettings.ProductName);
                }
                return false;
            }
        }

        /// <summary>
        /// Opens a project file after giving the user the chance to save the current one; a false
        /// from that step stops before the open dialog.
        /// </summary>
        private void OpenProjectToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (!SaveCurrentlyOpenOfflineProject())
                    return;

                // The name is cleared before the dialog, so after a cancelled open the loaded data
                // stays in place but the next plain Save asks for a file name.
                CurrentProjectFileName = "";

                myOpenFileDialog.Filter = ProjectFilesFilter;
                myOpenFileDialog.InitialDirectory = SettingsFile.BaseSettings.DataFilesFolderPath;
                if (myOpenFileDialog.ShowDialog(this) == DialogResult.OK)
                {
                    // Existing data is removed from the controls before loading, and the CFR
                    // action is logged before LoadProject runs.
                    OfflineViewChildForm.RemoveAllDataFromControls();
                    if (SettingsFile.BaseSettings.CFRMode)
                        SettingsFile.CFRDB.AddActionToDataBase(CFR.DataBaseActions.OpenProject, "", -1, myOpenFileDialog.FileName, "");
                    OfflineViewChildForm.LoadProject(myOpenFileDialog.FileName);
                    // The name is set only after LoadProject returns; if loading throws, the name
                    // stays empty while the controls have already been cleared.
                    CurrentProjectFileName = myOpenFileDialog.FileName;
                }

                UpdateSoftwareTitle();
            }
            catch (Exception ex)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    DataNetR3.DataNetFormParent.WriteToLog("ERROR OpenProjectToolStripMenuItem_Click \n" + ex.Message + "\n");
                    MessageBox.Show("ERROR OpenProjectToolStripMenuItem_Click\n" + ex.Message, SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        /// <summary>
        /// This and the next four menu handlers each forward to one OfflineViewChildForm method;
        /// their exceptions are swallowed unless debug messages are on.
        /// </summary>
        private void DewPointToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                OfflineViewChildForm.CreatDewPointPlot();
            }
            catch (Exception ex)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    DataNetR3.DataNetFormParent.WriteToLog("ERROR DewPointToolStripMenuItem_Click \n" + ex.Message + "\n");
                    MessageBox.Show("ERROR DewPointToolStripMenuItem_Click\n" + ex.Message, SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        private void FOPasteurizationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                OfflineViewChildForm.CreatFOPasteurizationPlot();
            }
            catch (Exception ex)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    DataNetR3.DataNetFormParent.WriteToLog("ERROR FOPasteurizationToolStripMenuItem_Click \n" + ex.Message + "\n");
                    MessageBox.Show("ERROR FOPasteurizationToolStripMenuItem_Click\n" + ex.Message, SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        private void HistogramToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                OfflineViewChildForm.CreatHistogramPlot();
            }
            catch (Exception ex)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    DataNetR3.DataNetFormParent.WriteToLog("ERROR HistogramToolStripMenuItem_Click \n" + ex.Message + "\n");
                    MessageBox.Show("ERROR HistogramToolStripMenuItem_Click\n" + ex.Message, SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        private void ExportToCSVToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // true selects CSV; ExportToExcelToolStripMenuItem_Click passes false for Excel.
                OfflineViewChildForm.ExportToExcelOrCSV(true);
            }
            catch (Exception ex)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    DataNetR3.DataNetFormParent.WriteToLog("ERROR ExportToCSVToolStripMenuItem_Click \n" + ex.Message + "\n");
                    MessageBox.Show("ERROR ExportToCSVToolStripMenuItem_Click\n" + ex.Message, SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        private void ExportToExcelToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                OfflineViewChildForm.ExportToExcelOrCSV(false);
            }
            catch (Exception ex)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    DataNetR3.DataNetFormParent.WriteToLog("ERROR ExportToExcelToolStripMenuItem_Click \n" + ex.Message + "\n");
                    MessageBox.Show("ERROR ExportToExcelToolStripMenuItem_Click\n" + ex.Message, SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        /// <summary>
        /// Recomputes the child view size on every resize. Once the form is loaded, it also stores
        /// the window state and size in the settings and resizes the three views.
        /// </summary>
        private void DataNetFormParent_Resize(object sender, System.EventArgs e)
        {
            try
            {
                // ViewSize is the window bounds minus fixed margins and the status strip height;
                // for a 1024 x 768 window with a 22-pixel status strip it is 1002 x 590.
                ViewSize = new Size(this.Bounds.Width - 22, this.Bounds.Height - 156 - statusStrip.Size.Height);
                if (FormLoaded)
                {
                    // The minimized state is never stored, so the saved state is the last normal
                    // or maximized one; the size, however, is saved in every state.
                    if (this.WindowState != FormWindowState.Minimized)
                        SettingsFile.DataNetSettings.WindowState = this.WindowState;
                    SettingsFile.DataNetSettings.WindowSize = this.Size;

                    MapViewChildForm.Size = ViewSize;
                    SensorViewChildForm.Size = ViewSize;
                    OfflineViewChildForm.Size = ViewSize;
                    // The active view is then redrawn: the map through ShowMapView and history
                    // through ShowOfflineView; the sensor view only gets its size again.
                    if (CurrentViewType == ViewTypes.Map)
                        ShowMapView();
                    else if (CurrentViewType == ViewTypes.Sensors)
                        SensorViewChildForm.Size = ViewSize;
                    else if (CurrentViewType == ViewTypes.History)
                    {
                        OfflineViewChildForm.Size = ViewSize;
                        ShowOfflineView();
                    }
                }

                // Minimizing with MinimizeToTaskbarIcon on remembers the active MDI child and
                // hides the form from the taskbar. The ShowInTaskbar check means later resize
                // events while hidden do not overwrite the remembered child.
                if (WindowState == FormWindowState.Minimized)
                {
                    if (ShowInTaskbar && SettingsFile.DataNetSettings.MinimizeToTaskbarIcon)
                    {
                        CurrentActiveMdiChild = this.ActiveMdiChild;
                        this.ShowInTaskbar = false;
                    }
                }
            }
            catch (Exception ex)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    DataNetR3.DataNetFormParent.WriteToLog("ERROR DataNetFormParent_Resize \n" + ex.Message + "\n");
                    MessageBox.Show("ERROR DataNetFormParent_Resize\n" + ex.Message, SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        /// <summary>
        /// Puts the form back on the taskbar and reactivates the view remembered when it was
        /// minimized.
        /// </summary>
        private void TaskbarIcon_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            try
            {
                this.ShowInTaskbar = true;
                UpdateViews();
            }
            catch (Exception ex)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    DataNetR3.DataNetFormParent.WriteToLog("ERROR TaskbarIcon_MouseDoubleClick \n" + ex.Message + "\n");
                    MessageBox.Show("ERROR TaskbarIcon_MouseDoubleClick\n" + ex.Message, SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        /// <summary>
        /// After a display change, activates the map, sensor and history views in turn. It then
        /// restores CurrentActiveMdiChild from the copy taken beforehand, so UpdateViews returns to
        /// the view that was active before rather than the last one activated.
        /// </summary>
        private void SystemEvents_DisplaySettingsChanged(object sender, EventArgs e)
        {
            try
            {
                Form OriginalActiveMDIChild = CurrentActiveMdiChild;
                MainToolStripMapViewButton_Click(this, new EventArgs());
                MainToolStripSensorViewButton_Click(this, new EventArgs());
                MainToolStripOfflineViewButton_Click(this, new EventArgs());
                CurrentActiveMdiChild = OriginalActiveMDIChild;
                UpdateViews();
            }
            catch (Exception ex)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    DataNetR3.DataNetFormParent.WriteToLog("ERROR SystemEvents_DisplaySettingsChanged \n" + ex.Message + "\n");
                    MessageBox.Show("ERROR SystemEvents_DisplaySettingsChanged\n" + ex.Message, SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        /// <summary>
        /// Reactivates whichever of the three views CurrentActiveMdiChild refers to by calling that
        /// view's toolbar button handler; any other value, including null, does nothing.
        /// </summary>
        private void UpdateViews()
        {
            try
            {
                if (CurrentActiveMdiChild == MapViewChildForm)
                    MainToolStripMapViewButton_Click(this, new EventArgs());
                else if (CurrentActiveMdiChild == SensorViewChildForm)
                    MainToolStripSensorViewButton_Click(this, new EventArgs());
                else if (CurrentActiveMdiChild == OfflineViewChildForm)
                    MainToolStripOfflineViewButton_Click(this, new EventArgs());
            }
            catch (Exception ex)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    DataNetR3.DataNetFormParent.WriteToLog("ERROR UpdateViews \n" + ex.Message + "\n");
                    MessageBox.Show("ERROR UpdateViews\n" + ex.Message, SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        /// <summary>
        /// Applies the ribbon lock toggle to device icon movement and swaps the lock image to
        /// match.
        /// </summary>
        private void LockMapViewToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                DeviceBox.LockMovement = RibbonLockMapView.Checked;
                if (RibbonLockMapView.Checked)
                    RibbonLockMapView.ImageSmall = DataNetBase.Properties.Resources.lock_close;
                else
                    RibbonLockMapView.ImageSmall = DataNetBase.Properties.Resources.lock_open;
                // The audit text is taken from LockMapViewToolStripMenuItem.Checked: MSG599 when
                // checked, MSG600 otherwise.
                if (SettingsFile.BaseSettings.CFRMode)
                    SettingsFile.CFRDB.AddActionToDataBase(CFR.DataBaseActions.ToggleMapViewLock, "", -1, "", LockMapViewToolStripMenuItem.Checked ? SettingsFile.BaseSettings.GetString("MSG599") : SettingsFile.BaseSettings.GetString("MSG600"));

            }
            catch (Exception ex)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    DataNetR3.DataNetFormParent.WriteToLog("ERROR LockMapViewToolStripMenuItem_Click \n" + ex.Message + "\n");
                    MessageBox.Show("ERROR LockMapViewToolStripMenuItem_Click\n" + ex.Message, SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        private void MainToolStripOfflineViewButton_CheckedChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Shows a new options dialog built over the offline device list. The dialog is wired to
        /// the test and apply events and told the current GSM connection state before it opens.
        /// </summary>
        private void optionsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                DataNetOptions = new DataNetOptionsForm(OfflineViewChildForm.DataDeviceList);
                DataNetOptions.TestEvent += new DataNetOptionsForm.TestEventHandler(DataNetOptions_TestEvent);
                DataNetOptions.ApplyChangesEvent += new DataNetOptionsForm.ApplyChangesEventHandler(DataNetOptions_ApplyChangesEvent);
                DataNetOptions.GSMConnectionStateChange(GSMIsConnected);
                if (DataNetOptions.ShowDialog(this) == DialogResult.OK)
                {
                    // On OK the changes are applied once more through the same handler the
                    // dialog's apply event uses.
                    DataNetOptions_ApplyChangesEvent(sender, e);
                    // A new reports folder path that differs from the current one is only
                    // announced with MSG954; this method does not switch folders.
                    if (ReportsInfoFile.DataNetReportsInfoFile.NewReportsFolderPath != ReportsInfoFile.DataNetReportsInfoFile.ReportsFolderPath)
                    {
                        MessageBox.Show(this, SettingsFile.BaseSettings.GetString("MSG954"), SettingsFile.BaseSettings.ProductName);
                    }
                }
                // DataNetOptions stays set while the dialog is open because ApplyChangesEvent
                // reads GetGSMSettingsWereChanged from it; the field is cleared only after the OK
                // path has run.
                DataNetOptions = null;
            }
            catch (Exception ex)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    DataNetR3.DataNetFormParent.WriteToLog("ERROR optionsToolStripMenuItem_Click \n" + ex.Message + "\n");
                    MessageBox.Show("ERROR optionsToolStripMenuItem_Click\n" + ex.Message, SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        /// <summary>
        /// Applies options changes. When raised off the form's thread it re-invokes itself on that
        /// thread through Invoke, which waits until the call completes.
        /// </summary>
        private void DataNetOptions_ApplyChangesEvent(object sender, EventArgs e)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    GeneralEventCallback accessGeneralEventCallback = new GeneralEventCallback(DataNetOptions_ApplyChangesEvent);
                    this.Invoke(accessGeneralEventCallback, new Object[] { sender, e });
                }
                else
                {
                    // GSM is reinitialized only when the dialog reports changed GSM settings and a
                    // manager exists; the offline and map views are updated every time.
                    if (DataNetOptions.GetGSMSettingsWereChanged() && GSMManager != null)
                    {
                        GSMManager.InitializeGSM(SettingsFile.BaseSettings.GSMInfo);
                    }
                    OfflineViewChildForm.UpdateAffectedComponentsFromOptionsChanges();
                    MapViewChildForm.UpdateBackgroundSizeModeFromSettings();
                    MapViewChildForm.Refresh();
                }
            }
            catch (Exception ex)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    DataNetR3.DataNetFormParent.WriteToLog("ERROR DataNetOptions_ApplyChangesEvent \n" + ex.Message + "\n");
                    MessageBox.Show("ERROR DataNetOptions_ApplyChangesEvent\n" + ex.Message, SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        /// <summary>
        /// Only non-email tests are handled, by sending a test SMS to the given contact; email
        /// tests cause no action here.
        /// </summary>
        private void DataNetOptions_TestEvent(object sender, DataNetBase.TestEventArgs e)
        {
            try
            {
                if (!e.Email)
                    GSMManager.SendTestSMS(e.ContactInfo);
            }
            catch (Exception ex)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    DataNetR3.DataNetFormParent.WriteToLog("ERROR DataNetOptions_TestEvent \n" + ex.Message + "\n");
                    MessageBox.Show("ERROR DataNetOptions_TestEvent\n" + ex.Message, SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        /// <summary>
        /// Saves the window location once the form is loaded, except while minimized, so a
        /// minimized position is never stored.
        /// </summary>
        private void DataNetFormParent_Move(object sender, EventArgs e)
        {
            try
            {
                if (FormLoaded)
                {
                    if (this.WindowState != FormWindowState.Minimized)
                        SettingsFile.DataNetSettings.WindowLocation = this.Location;
                }
            }
            catch (Exception ex)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    DataNetR3.DataNetFormParent.WriteToLog("ERROR DataNetFormParent_Move \n" + ex.Message + "\n");
                    MessageBox.Show("ERROR DataNetFormParent_Move\n" + ex.Message, SettingsFile.BaseSettings.ProductName);
                }
            }
        }
    }
}
