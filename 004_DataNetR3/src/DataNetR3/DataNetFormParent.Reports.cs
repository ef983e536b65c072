/*
 * Handles the main form's menu and toolbar actions for pulling logger data from a phone, recording
 * alarm reasons, building and emailing reports, periodic housekeeping, help, registration and map
 * printing. Reports come from three paths: the profile manager dialog, the report timer and the
 * single-logger emailed report in SendReportByEMail. All three share one in-progress flag through
 * TryEnterReportGeneration and ExitReportGeneration, so a path that finds the flag set is turned
 * away instead of building a second report. Before a report is built, device data files are saved
 * so the engine works from data that includes the latest samples. Most handlers catch every
 * exception and log or show it only when PrintDEBUGMessages is on; otherwise the error is dropped
 * silently.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Security.Permissions;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Threading;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Net.Mail;
using System.Net.Mime;
using System.Web;
using SoftwareSpace;

using AuxiliaryLibrary.Settings;
using AuxiliaryLibrary.Security;
using DataNetBase;
using DataNetBase.Settings;
using DataNetBase.Devices;
using DataNetBase.Report;
using static DataNetBase.AlarmDB;

using DorbeRio.Devices;
using DorbeRio.Devices.SubTypes;

using Registration;

using CFR.UI;

namespace DataNetR3
{
    public partial class DataNetFormParent : Krypton.Toolkit.KryptonForm
    {
        /// <summary>
        /// Runs an external import program from the application folder, waits for it to exit, then
        /// reads the .ds3 files it leaves in the tempimport folder under the alternative data
        /// folder. A positive exit code is read as success. Zero and negative codes map to the
        /// messages in the else branch; for example, -2 means no phone is connected. Each file that
        /// loads is merged into every registered device with the same serial number, or becomes a
        /// new offline device when none matches.
        /// </summary>
        private void importFromMobileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            WriteToLog("Import from Mobile \n");
            DorbeRio.Devices.MicroXDevice.WriteToLogFile("Import from Mobile \n");

            // Cancel aborts before anything is started; OK only confirms that the user prepared
            // the phone and does not check the connection.
            if (MessageBox.Show("Please connect the mobile device to the PC using a USB cable, and ensure that \"File Transfer\" mode is enabled on the mobile device.", "", MessageBoxButtons.OKCancel) == System.Windows.Forms.DialogResult.Cancel)
            {
                return;
            }
            // Resolved against the AppDomain base directory, so the program is found whatever the
            // process's current directory is.
            string ImportProgramName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "getmobile.exe");
            System.Diagnostics.ProcessStartInfo ImportStartInfo = new System.Diagnostics.ProcessStartInfo();
            ImportStartInfo.FileName = ImportProgramName;
            ImportStartInfo.Arguments = "";
            ImportStartInfo.UseShellExecute = false;
            // Redirecting output requires UseShellExecute to be false, and CreateNoWindow keeps a
            // console window from appearing; the output lines are copied into the log below.
            ImportStartInfo.RedirectStandardOutput = true;
            ImportStartInfo.CreateNoWindow = true;
            using (Process ImportProcess = Process.Start(ImportStartInfo))
            {
                // Each pass reads one output line, which blocks until the program writes a line or
                // closes its output; at the end ReadLine returns null and an empty "Import proc: "
                // entry is logged. WaitForExit(1000) then waits up to a second, so the loop ends
                // on the first pass after the program has exited.
                do
                {
                    string output = ImportProcess.StandardOutput.ReadLine();
                    // Display in the console window.
                    Console.WriteLine("Import proc: " + output);
                    DorbeRio.Devices.MicroXDevice.WriteToLogFile("Import proc: " + output);
                    

                    // Limit resource use by checking whether the application has exited. Must refresh 
                    // first.
                    if (!ImportProcess.HasExited)
                    {
                        ImportProcess.Refresh();
                        if (ImportProcess.Responding)
                        {
                            Console.WriteLine("importFromMobile  Status = Running");
                        }
                        else
                        {
                            Console.WriteLine("importFromMobile  Status = Not Responding");
                        }
                    }
                }
                while (!ImportProcess.WaitForExit(1000));
                // ExitCode can only be read after exit, which the loop above guarantees.
                if (ImportProcess.ExitCode > 0)
                {
                    try
                    {
                        // Only the top level of the folder is scanned. GetFiles throws if the
                        // folder is missing, and the catch below then logs the error without
                        // showing the user any message.
                        string[] AllDataFiles = Directory.GetFiles(
                            SettingsFile.BaseSettings.AlternativDataFilesFolderPath + "\\tempimport", 
                            "*.ds3");

                        // Counts files merged into existing devices plus files turned into new
                        // devices; a file whose serial matches two devices counts twice. Only this
                        // count decides which message is shown.
                        int ImportExports = 0;
                        foreach (string DataFileName in AllDataFiles)
                        {
                            MobileDataFile MobileDataFileObj = new MobileDataFile();
                            // loadFile returns 0 on success; any other result skips the file
                            // without a message or count.
                            if (MobileDataFileObj.loadFile(DataFileName) == 0)
                            {
                                bool SerialNumberFound = false;
                                
                                // There is no break, so every device whose serial matches receives
                                // the data and each match counts.
                                foreach (GenericLogger Device_i in SettingsFile.BaseSettings.DeviceInfoList)
                                {
                                    // Compared as text, so a device with serial 12345 matches only
                                    // a file whose SerialNumber string is exactly "12345".
                                    if (Device_i.SerialNumber.ToString() == MobileDataFileObj.SerialNumber)
                                    {
                                        Device_i.SaveMobileToDataFile(MobileDataFileObj);
                                        ImportExports++;
                                        SerialNumberFound = true;
                                    }
                                }
                                //Create new device
                                if (!SerialNumberFound)
                                {
                                    MicroLogDevice NewMicroLogDevice;
                                    // The logger type number from the file is cast straight to the
                                    // enum; numbers not listed in the switch fall to the default
                                    // case.
                                    DorbeRio.Devices.DeviceTypes.Enums DeviceType = (DorbeRio.Devices.DeviceTypes.Enums)MobileDataFileObj.LoggerType;
                                    switch (DeviceType)
                                    {
                                        case (DorbeRio.Devices.DeviceTypes.Enums)DorbeRio.Devices.DeviceTypes.Enums.ML2_T:
                                            NewMicroLogDevice = new MicroLite2_Temp(MobileDataFileObj.SerialNumber);
                                            break;

                                        case (DorbeRio.Devices.DeviceTypes.Enums)DorbeRio.Devices.DeviceTypes.Enums.ML2_T_H:
                                            NewMicroLogDevice = new MicroLite2_Temp_RH(MobileDataFileObj.SerialNumber);
                                            break;

                                        case (DorbeRio.Devices.DeviceTypes.Enums)DorbeRio.Devices.DeviceTypes.Enums.ML2_NTC10k:
                                            NewMicroLogDevice = new MicroLite2_NTC10k(MobileDataFileObj.SerialNumber);
                                            break;

                                        case (DorbeRio.Devices.DeviceTypes.Enums)DorbeRio.Devices.DeviceTypes.Enums.ML2_PT100:
                                            NewMicroLogDevice = new MicroLite2_PT100(MobileDataFileObj.SerialNumber);
                                            break;

                                        case (DorbeRio.Devices.DeviceTypes.Enums)DorbeRio.Devices.DeviceTypes.Enums.ML2_4TO20mA:
                                            NewMicroLogDevice = new MicroLite2_4to20mA(MobileDataFileObj.SerialNumber);
                                            break;

                                        case (DorbeRio.Devices.DeviceTypes.Enums)DorbeRio.Devices.DeviceTypes.Enums.MicroLite2_0to10V:
                                            NewMicroLogDevice = new MicroLite2_0to10V(MobileDataFileObj.SerialNumber);
                                            break;

                                        case (DorbeRio.Devices.DeviceTypes.Enums)DorbeRio.Devices.DeviceTypes.Enums.MicroLite_BigT_7:
                                            NewMicroLogDevice = new EC800(MobileDataFileObj.SerialNumber);
                                            break;

                                        case (DorbeRio.Devices.DeviceTypes.Enums)DorbeRio.Devices.DeviceTypes.Enums.MicroLite_BigT_85:
                                            NewMicroLogDevice = new EC850(MobileDataFileObj.SerialNumber);
                                            break;

                                        case (DorbeRio.Devices.DeviceTypes.Enums)DorbeRio.Devices.DeviceTypes.Enums.MicroLite_BigT_7_16Bit:
                                            NewMicroLogDevice = new EC800_16Bit(MobileDataFileObj.SerialNumber);
                                            break;

                                        case (DorbeRio.Devices.DeviceTypes.Enums)DorbeRio.Devices.DeviceTypes.Enums.MicroLite_BigT_85_16Bit:
                                            NewMicroLogDevice = new EC850_16Bit(MobileDataFileObj.SerialNumber);
                                            break;

                                        case (DorbeRio.Devices.DeviceTypes.Enums)DorbeRio.Devices.DeviceTypes.Enums.MicroAir:
                                            NewMicroLogDevice = new MicroAir(MobileDataFileObj.SerialNumber);
                                            break;

                                        // WIFI loggers are built as BT06Device and their type is
                                        // rewritten to BT06, so the new entry is stored as a BT06
                                        // device.
                                        case (DorbeRio.Devices.DeviceTypes.Enums)DorbeRio.Devices.DeviceTypes.Enums.WIFI:
                                        case (DorbeRio.Devices.DeviceTypes.Enums)DorbeRio.Devices.DeviceTypes.Enums.BT06:
                                            NewMicroLogDevice = new BT06Device(MobileDataFileObj.SerialNumber);
                                            DeviceType = DorbeRio.Devices.DeviceTypes.Enums.BT06;
                                            break;

                                        // Any other type number is created as MicroLite2_Temp_RH,
                                        // while DeviceType keeps the unlisted value read from the
                                        // file.
                                        default:
                                            NewMicroLogDevice = new MicroLite2_Temp_RH(MobileDataFileObj.SerialNumber);
                                            break;
                                    }

                                    // Convert.ToUInt32 throws on a non-numeric or out-of-range
                                    // serial; the outer catch then ends the import, so later files
                                    // in the folder are not processed.
                                    NewMicroLogDevice.SerialNumber = Convert.ToUInt32(MobileDataFileObj.SerialNumber);
                                    NewMicroLogDevice.Comment = MobileDataFileObj.Comment;
                                    NewMicroLogDevice.DeviceType = DeviceType;
                                    NewMicroLogDevice.IsDeviceIconBoxLoadable = true;
                                    // Its sensors, as a found logger gets them, before the samples go into them.
                                    NewMicroLogDevice.SetDeviceSensors();
                                    NewMicroLogDevice.SaveMobileToDataFile(MobileDataFileObj);
                                    // The device is given this form as parent and marked offline
                                    // before it is registered in the device list.
                                    NewMicroLogDevice.ParentForm = this;
                                    NewMicroLogDevice.Offline = true;

                                    // The device is added and the settings saved at once, so the
                                    // new device is kept even if a later file throws.
                                    SettingsFile.BaseSettings.DeviceInfoList.AddDevice(NewMicroLogDevice);
                                    
                                    SettingsFile.BaseSettings.SaveSettings();

                                    //show in listbox
                                    DeviceWasFound(NewMicroLogDevice);

                                    ImportExports++;
                                }
                                // Data files are saved after each loaded file, matched or new, not
                                // once at the end.
                                SaveAllDevicesDataFiles();
                            }                            
                        }

                        // A file that failed to load does not change the count, so a folder of
                        // unreadable files gives the not-found message.
                        if (ImportExports > 0)
                        {
                            MessageBox.Show("Data imported successfully.", SettingsFile.BaseSettings.ProductName);
                        }
                        else
                        {
                            MessageBox.Show("Data to import was not found on the mobile device.", SettingsFile.BaseSettings.ProductName);
                        }
                    }
                    catch (Exception ex)
                    {                        
                        WriteToLog("importFromMobile error: " + ex.Message + "\n");
                    }
                }
                else
                {
                    Console.WriteLine("Importing from mobile failed code: " + ImportProcess.ExitCode);

                    // Reached only for zero and negative exit codes; any negative code other than
                    // -1 and -2 gets the generic failure text.
                    switch (ImportProcess.ExitCode)
                    {
                        case 0:                            
                            MessageBox.Show("There is no data to import from this mobile device.", SettingsFile.BaseSettings.ProductName);                            
                            break;

                        case -1:                            
                            MessageBox.Show("Data could not be located on mobile device.", SettingsFile.BaseSettings.ProductName);                            
                            break;

                        case -2:                            
                            MessageBox.Show("Mobile device is not connected.\nMake sure that the mobile device is connected with the USB cable and the mobile device is in the USB File Transfer mode.", SettingsFile.BaseSettings.ProductName);
                            break;

                        default:                            
                            MessageBox.Show("Importing data from the mobile device failed.", SettingsFile.BaseSettings.ProductName);                            
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// The form decides at construction whether any alarm is pending; with none, MSG413 is
        /// shown and the dialog never opens. Confirming with OK stops the alarm icon timer, while
        /// cancelling leaves it running.
        /// </summary>
        private void AddAlarmReason()
        {
            try
            {
                UpdateAlarmReasonForm UpdateReason = new UpdateAlarmReasonForm();
                if (UpdateReason.NoAlarm)
                {
                    MessageBox.Show(SettingsFile.BaseSettings.GetString("MSG413"), SettingsFile.BaseSettings.ProductName);
                    return;
                }
                if (UpdateReason.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                {
                    AlarmIconTimer.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    WriteToLog("ERROR AddAlarmReason \n" + ex.Message + "\n");
                    MessageBox.Show("ERROR AddAlarmReason\n" + ex.Message, SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        private void AlarmReasonToolStripButton_Click(object sender, EventArgs e)
        {
            try
            {
                AddAlarmReason();
            }
            catch (Exception ex)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    WriteToLog("ERROR AlarmReasonToolStripButton_Click \n" + ex.Message + "\n");
                    MessageBox.Show("ERROR AlarmReasonToolStripButton_Click\n" + ex.Message, SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        /// <summary>
        /// Clears the menu strip's text and repaints it; it is public so other code can ask for the
        /// redraw.
        /// </summary>
        public void UpdateForm()
        {
            try
            {
                menuStrip.ResetText();
                menuStrip.Refresh();

                menuStrip.Refresh();
            }
            catch (Exception ex)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    WriteToLog("ERROR UpdateForm \n" + ex.Message + "\n");
                    MessageBox.Show("ERROR UpdateForm\n" + ex.Message, SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        /// <summary>
        /// Raises StopAllMeasurements with no device attached; the DeviceMenuEvent handler decides
        /// which devices are stopped.
        /// </summary>
        private void StopAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                DeviceMenuEvent(this, new DeviceMenuEventArgs(null, MenuCommandEnum.StopAllMeasurements));
            }
            catch (Exception ex)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    WriteToLog("ERROR StopAllToolStripMenuItem_Click \n" + ex.Message + "\n");
                    MessageBox.Show("ERROR StopAllToolStripMenuItem_Click\n" + ex.Message, SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        /// <summary>
        /// Same pattern as StopAll: RunAllMeasurements is raised with no device, leaving the choice
        /// of devices to the DeviceMenuEvent handler.
        /// </summary>
        private void RunAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                DeviceMenuEvent(this, new DeviceMenuEventArgs(null, MenuCommandEnum.RunAllMeasurements));
            }
            catch (Exception ex)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    WriteToLog("ERROR RunAllToolStripMenuItem_Click \n" + ex.Message + "\n");
                    MessageBox.Show("ERROR RunAllToolStripMenuItem_Click\n" + ex.Message, SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        /// <summary>
        /// The toolbar button reuses the report setup menu handler, so it goes through the same
        /// privilege and password checks.
        /// </summary>
        private void ReportToolStripButton_Click(object sender, EventArgs e)
        {
            try
            {
                ReportProfileSetupToolStripMenuItem_Click(this, new EventArgs());
            }
            catch (Exception ex)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    WriteToLog("ERROR ReportToolStripButton_Click \n" + ex.Message + "\n");
                    MessageBox.Show("ERROR ReportToolStripButton_Click\n" + ex.Message, SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        /// <summary>
        /// The report timer runs while at least one profile is enabled and not of the Boomerang
        /// type; Boomerang reports go through SendReportByEMail instead. Removed profiles and due
        /// times are not checked here, because the timer tick filters those. Example: with one
        /// disabled profile and one enabled Boomerang profile the timer is stopped; enabling any
        /// scheduled profile starts it.
        /// </summary>
        private void StartReportTimerIfAutoReportGenerationIsPending()
        {
            try
            {
                bool StartTimer = false;
                foreach (ReportProfileInformation ReportInfo_i in ReportsInfoFile.DataNetReportsInfoFile.ReportProfileList)
                {
                    if ((ReportInfo_i.EnableProfile) && (ReportInfo_i.ReportType != ReportTypeEnum.Boomerang))
                    {
                        StartTimer = true;
                        break;
                    }
                }
                if (StartTimer)
                {
                    ReportTimer.Start();
                }
                else
                {
                    ReportTimer.Stop();
                }
            }
            catch (Exception ex)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    WriteToLog("ERROR StartReportTimerIfAutoReportGenerationIsPending \n" + ex.Message + "\n");
                    MessageBox.Show("ERROR StartReportTimerIfAutoReportGenerationIsPending\n" + ex.Message, SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        /// <summary>
        /// Sets the shared flag and returns true only when no other path holds it. A caller that
        /// gets true must call ExitReportGeneration, normally from a finally block, or every later
        /// report request is refused.
        /// </summary>
        private bool TryEnterReportGeneration()
        {
            if (ReportGenerationInProgress)
            {
                return false;
            }

            ReportGenerationInProgress = true;
            return true;
        }

        /// <summary>
        /// Clears the flag whatever its state, so only the caller that entered should call it.
        /// </summary>
        private void ExitReportGeneration()
        {
            ReportGenerationInProgress = false;
        }

        /// <summary>
        /// Builds a PDF for one logger over its whole recorded range and emails it to the profile's
        /// contacts through the first email profile. Returns true on success; on false,
        /// ErrorSuccess holds the reason. boomerangLock lets only one caller run this method at a
        /// time, and the shared flag turns it away while a manual or timed report is running.
        /// </summary>
        private bool SendReportByEMail(BaseReportProfileInformation BoomerangReportProfile, GenericLogger LoggerInfo, out string ErrorSuccess)
        {

            lock(boomerangLock)
            {
                ErrorSuccess = String.Empty;
                // This return is outside the try, so the finally block does not run and the flag
                // held by the other path stays set.
                if (!TryEnterReportGeneration())
                {
                    ErrorSuccess = "Report generation is already in progress.";
                    return false;
                }

                try
                {
                    ReportProfileInformation BoomerangProfile = SettingsFile.DataNetSettings.BoomerangProfileInfo;

                    // Cast takes the passed profile and the settings' Boomerang profile by ref;
                    // the resulting BoomerangProfile is what drives the report.
                    ReportProfileInformation.Cast(BoomerangReportProfile, ref BoomerangProfile);

                    // The range is the logger's whole recorded data, from DataStartDateTime to
                    // DataEndDateTime.
                    BoomerangProfile.ManualFromDateTime = LoggerInfo.DataStartDateTime;
                    BoomerangProfile.ManualToDateTime = LoggerInfo.DataEndDateTime;

                    // Saved before the engine is created so the report includes the latest
                    // samples.
                    SaveAllDevicesDataFiles();

                    ReportEngine ReportReportEngine = new ReportEngine(BoomerangProfile, BoomerangProfile.ManualFromDateTime, BoomerangProfile.ManualToDateTime);
                    ReportReportEngine.Parent = this;
                    // The timestamp uses dots instead of colons, which Windows does not allow in
                    // file names; a report made at 14:07:09 ends in "14.07.09.pdf".
                    string ReportPDFFileName = "Report " + DateTime.Now.ToString("dd.MM.yyyy HH.mm.ss") + ".pdf";
                    string ReportExcelFileName = "";
                    // The file name is passed by ref, so the engine can replace it with the path
                    // it wrote; the existence check below uses whatever name comes back.
                    ReportReportEngine.CreateReport(false, true, ref ReportPDFFileName, ref ReportExcelFileName, LoggerInfo, false);

                    // A missing file becomes an exception, so the catch reports a failure instead
                    // of sending a mail without the attachment.
                    if (new FileInfo(ReportPDFFileName).Exists == false)
                        throw new Exception("Failed to attached PDF file");

                    // always use first profile
                    SettingsFile.BaseSettings.EmailSettings.SelectedIndex = 0; 
                    // The selected index is written into the shared EmailSettings and is not
                    // restored after this call.
                    SettingsFile.BaseSettings.EmailSettings.SendEmail(
                        LoggerInfo, 
                        BoomerangProfile.ContactList, 
                        new List<string>(new string[] {ReportPDFFileName}),                         
                        false
                    );
                    ErrorSuccess = String.Empty;
                    return true;
                }
                catch (Exception ex)
                {
                    // The error text is the fixed sentence, a space and the exception message,
                    // with ex.Source appended directly with no separator. The exception is also
                    // logged through the logger.
                    ErrorSuccess = "Boomerang process encountered an error. Check your email profile settings or contact support.";
                    LoggerInfo.Log(ex);
                    string ExceptionMessage = ex.Message;
                    ErrorSuccess = ErrorSuccess + " " + ExceptionMessage + ex.Source;
                    return false;
                }
                finally
                {
                    ExitReportGeneration();
                }
            }
        }

        /// <summary>
        /// In CFR mode the ManageReports privilege is required, and CheckPassword must pass. Then
        /// the profile manager is shown. If OK returns a profile to generate, the report is built
        /// over either the profile's stored range or the picker dates and emailed. Settings are
        /// saved and the report timer is re-checked however the dialog ends.
        /// </summary>
        private void ReportProfileSetupToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (SettingsFile.BaseSettings.CFRMode && !SettingsFile.CFRDB.UserHasPrivilege(CFR.DataBasePrivileges.ManageReports))
                {
                    MessageBox.Show(this, SettingsFile.BaseSettings.GetString("MSG588"), SettingsFile.BaseSettings.ProductName);
                    return;
                }

                if (CheckPassword() == false)
                {
                    return;
                }

                // Called before the manager form is created, so the form is built from the updated
                // settings.
                SettingsFile.DataNetSettings.AddUnknownDevices();

                ReportsProfileManagerForm ReportForm = new ReportsProfileManagerForm();

                if (ReportForm.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                {
                    // generate report
                    ReportProfileInformation ReportProfileInfo = ReportForm.GetReportProfileInfoToGenerate();

                    // Null means no profile was chosen for generation; only the settings save and
                    // timer check below then run.
                    if (ReportProfileInfo != null)
                    {
                        SaveAllDevicesDataFiles();

                        ReportEngine ReportReportEngine;

                        DateTime ManualFromDateTime = ReportProfileInfo.ManualFromDateTime;
                        DateTime ManualToDateTime = ReportProfileInfo.ManualToDateTime;

                        // With the manual option checked, the picker values replace the profile's
                        // stored manual range for this run only; the profile's own fields are not
                        // changed here.
                        if (ReportForm.ManualReportRadioButton.Checked)
                        {
                            ManualFromDateTime = ReportForm.ManualReportFromDateTimePicker.Value;
                            ManualToDateTime = ReportForm.ManualReportToDateTimePicker.Value;
                        }

                        ReportProfileInfo.AllLoggers = ReportForm.AllUnitsCheckBox.Checked;

                        //Update
                        ReportForm.UpdatedAndGetUnitList();

                        ReportReportEngine = new ReportEngine(ReportProfileInfo, ManualFromDateTime, ManualToDateTime);
                        ReportReportEngine.Parent = this;
                        // The manager form is hidden before generation starts, so it is not on
                        // screen while the report is built.
                        ReportForm.Hide();
                        string ReportPDFFileName = "";
                        string ReportExcelFileName = "";
                        // If the timer or a Boomerang send holds the flag, the user is told and no
                        // report is made; nothing retries it later.
                        if(!TryEnterReportGeneration())
                        {
                            MessageBox.Show(this, "Report generation is already in progress.", SettingsFile.BaseSettings.ProductName);
                        }
                        else
                        {
                            try
                            {
                                // The email is sent only if CreateReport returns without throwing.
                                // An exception skips the email, still clears the flag in finally,
                                // and reaches the outer catch.
                                ReportReportEngine.CreateReport(true, ref ReportPDFFileName, ref ReportExcelFileName);

                                //email report
                                SendReportEmail(ReportProfileInfo, ReportPDFFileName, ReportExcelFileName);
                            } finally
                            {
                                ExitReportGeneration();
                            }
                        }
                    }
                }

                // Runs whether or not the dialog returned OK, because profiles may have been
                // enabled, disabled or edited; the timer is then started or stopped to match.
                SettingsFile.DataNetSettings.SaveSettings();
                StartReportTimerIfAutoReportGenerationIsPending();
            }
            catch (Exception ex)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    WriteToLog("ERROR ReportProfileSetupToolStripMenuItem_Click \n" + ex.Message + "\n");
                    MessageBox.Show("ERROR ReportProfileSetupToolStripMenuItem_Click\n" + ex.Message, SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        /// <summary>
        /// Does nothing unless the profile has EmailGenerated set. An empty file name means that
        /// output was not produced; when both names are empty, the attachment list stays null and
        /// null is passed to SendEmail. The subject and body are both "&lt;ProductName&gt; Report -
        /// &lt;profile name&gt;".
        /// </summary>
        private void SendReportEmail(ReportProfileInformation ReportProfileInfo, string ReportPDFFileName, string ReportExcelFileName)
        {
            try
            {
                if (ReportProfileInfo.EmailGenerated)
                {
                    //add files to e-mail
                    List<string> AttachedFiles = null;
                    if ((ReportPDFFileName != "") || (ReportExcelFileName != ""))
                    {
                        AttachedFiles = new List<string>();
                    }
                    if (ReportPDFFileName != "")
                    {
                        AttachedFiles.Add(ReportPDFFileName);
                    }
                    if (ReportExcelFileName != "")
                    {
                        AttachedFiles.Add(ReportExcelFileName);
                    }

                    //email file
                    SettingsFile.BaseSettings.EmailSettings.SendEmail(
                        null,
                        SettingsFile.BaseSettings.ProductName + " Report - " + ReportProfileInfo.Name,
                        SettingsFile.BaseSettings.ProductName + " Report - " + ReportProfileInfo.Name,
                        ReportProfileInfo.ContactList,
                        AttachedFiles,
                        false
                    );
                }
            }
            catch (Exception ex)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    WriteToLog("ERROR SendReportEmail \n" + ex.Message + "\n");
                    MessageBox.Show("ERROR SendReportEmail\n" + ex.Message, SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        public void SaveSettingsFileTimerEventProcessor(Object myObject, EventArgs myEventArgs)
        {
            try
            {
                // Lets pending window messages run before the save, so the UI stays responsive.
                Application.DoEvents();

                SettingsFile.DataNetSettings.SaveSettings();

                // Recomputed on every tick: true while SupportModeTimeout is later than now, so
                // support mode turns off on the first tick after the timeout.
                SettingsFile.BaseSettings.SupportMode = SupportModeTimeout > DateTime.Now;
            }
            catch (Exception ex)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    WriteToLog("ERROR SaveSettingsFileTimerEventProcessor \n" + ex.Message + "\n");
                    MessageBox.Show("ERROR SaveSettingsFileTimerEventProcessor\n" + ex.Message, SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        /// <summary>
        /// Alarm cleanup runs only once more than DayTimeSpan has passed since the last clean,
        /// while the settings save runs on every tick. recOrderID records the last step reached,
        /// and its value is logged on error; for example, 3 means a logger's CleanOldAlarms threw,
        /// and 6 means the settings save failed.
        /// </summary>
        public void CleanAlarmDBTimerEventProcessor(Object myObject, EventArgs myEventArgs)
        {
            int recOrderID = 0;
            try
            {
                if ((DateTime.Now - DataNetAlarmDB.LastCleanTime) > DayTimeSpan)
                {
                    recOrderID = 1;
                    foreach (GenericLogger LoggerInfo in SettingsFile.BaseSettings.DeviceInfoList.Get<GenericLogger>())
                    {
                        recOrderID = 2;
                        if (LoggerInfo.DeviceAlarmInfo != null)
                        {
                            recOrderID = 3;
                            // Each logger's cutoff is now minus its own recording time, so alarms
                            // older than one full recording span of that logger are removed.
                            // Loggers without alarm info are skipped.
                            LoggerInfo.DeviceAlarmInfo.CleanOldAlarms(DateTime.Now - LoggerInfo.CalculateRecordingTime());
                        }
                    }
                    recOrderID = 4;
                    // Stamped only after every logger has been cleaned; if one throws,
                    // LastCleanTime keeps its old value and the whole clean is tried again on the
                    // next tick.
                    DataNetAlarmDB.LastCleanTime = DateTime.Now;
                }
                recOrderID = 5;
                Application.DoEvents();

                recOrderID = 6;
                SettingsFile.DataNetSettings.SaveSettings();

                recOrderID = 7;
            }
            catch (Exception ex)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    Log("ERROR CleanAlarmDBTimerEventProcessor \n" + ex.Message + "\n" + recOrderID.ToString());
                }
            }
        }

        /// <summary>
        /// On each timer tick, every enabled, not removed, non-Boomerang profile whose time is due
        /// gets a report. The report is built, the profile's next time is advanced, and the report
        /// is emailed when the profile asks for it.
        /// </summary>
        private void ReportTimerEventProcessor(Object myObject, EventArgs myEventArgs)
        {
            bool ReportGenerationInitialized = false;
            try
            {
                // Returns at once while an earlier tick is still preparing reports; neither flag
                // is touched on this path.
                if (BusyPreparingReports)
                    return;

                if (!TryEnterReportGeneration())
                {
                    return;
                }
                // Set only after the shared flag is taken, so finally clears both flags only when
                // this tick owns them; a tick that was turned away leaves the other path's flag in
                // place.
                ReportGenerationInitialized = true;

                BusyPreparingReports = true;

                foreach (ReportProfileInformation ReportInfo_i in ReportsInfoFile.DataNetReportsInfoFile.ReportProfileList)
                {
                    // A profile is due once its next time plus DelayTimeBeforeGeneratingReport has
                    // passed. For example, with a next time of 08:00 and a delay D, it fires on
                    // the first tick after 08:00 + D.
                    if ((ReportInfo_i.EnableProfile) && !ReportInfo_i.RemovedProfile && (ReportInfo_i.ReportType != ReportTypeEnum.Boomerang) && (ReportInfo_i.NextTimeToGenerateReport + DelayTimeBeforeGeneratingReport < DateTime.Now))
                    {
                        //update devices to report list
                        ReportInfo_i.UpdateDeviceLists();

                        // The report covers GetStartReportTime up to the scheduled next time, not
                        // up to the moment of the tick.
                        ReportEngine ReportReportEngine = new ReportEngine(ReportInfo_i, ReportInfo_i.GetStartReportTime(), ReportInfo_i.NextTimeToGenerateReport);
                        ReportReportEngine.Parent = this;
                        string ReportPDFFileName = "";
                        string ReportExcelFileName = "";
                        ReportReportEngine.CreateReport(false, ref ReportPDFFileName, ref ReportExcelFileName);
                        
                        // Advanced only after CreateReport returns. If creation throws, the loop
                        // stops, the time is left unchanged, and the profile is tried again on the
                        // next tick.
                        ReportInfo_i.UpdateNextTimeToGenerateReport();

                        //email report
                        if (ReportInfo_i.EmailGenerated)
                        {
                            SendReportEmail(ReportInfo_i, ReportPDFFileName, ReportExcelFileName);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    Log("ERROR ReportTimerEventProcessor \n" + ex.Message + "\n");
                }
            }
            finally
            {
                if (ReportGenerationInitialized)
                {
                    BusyPreparingReports = false;
                    ExitReportGeneration();
                }
            }
        }

        /// <summary>
        /// The toolbar button reuses the menu handler, so both open the browser the same way.
        /// </summary>
        private void ReportBrowsertoolStripButton_Click(object sender, EventArgs e)
        {
            try
            {
                ReportBrowserToolStripMenuItem_Click(this, new EventArgs());
            }
            catch (Exception ex)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    Log("ERROR ReportBrowsertoolStripButton_Click \n" + ex.Message + "\n");
                }
            }
        }

        /// <summary>
        /// A new browser is created on each call and the email handler is subscribed on that
        /// instance only; the browser is shown modally.
        /// </summary>
        private void ReportBrowserToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                ReportBrowserForm ReportBrowser = new ReportBrowserForm();
                ReportBrowser.SendReportByEmailEvent += new ReportBrowserForm.SendReportByEmailEventHandler(ReportBrowser_SendReportByEmailEvent);
                ReportBrowser.ShowDialog(this);
            }
            catch (Exception ex)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    Log("ERROR ReportBrowserToolStripMenuItem_Click \n" + ex.Message + "\n");
                }
            }
        }

        /// <summary>
        /// Mail requested from the browser goes through SendReportEmail, so the EmailGenerated
        /// setting of the event's profile still decides whether anything is sent.
        /// </summary>
        void ReportBrowser_SendReportByEmailEvent(Object sender, SendReportByEmailEventArgs e)
        {
            try
            {
                //email report
                SendReportEmail(e.ReportProfileInfo, e.ReportPDFFileName, e.ReportExcelFileName);
            }
            catch (Exception ex)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    Log("ERROR ReportBrowser_SendReportByEmailEvent \n" + ex.Message + "\n");
                }
            }
        }

        private void DataNetFormParent_FormClosed(object sender, FormClosedEventArgs e)
        {
          
            try
            {
                // Disposes the form once it has closed.
                Dispose();
            }
            catch (Exception ex)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    Log("ERROR DataNetFormParent_FormClosed \n" + ex.Message + "\n");
                }
            }
        }

        /// <summary>
        /// Only menu items whose Tag is a HelpFile do anything. The relative path is appended to
        /// the executable's folder by plain concatenation, so it must begin with a path separator.
        /// A missing file opens the reader dialog with true; an existing file with no .pdf key
        /// registered opens it with false.
        /// </summary>
        private void helpToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                object Temp = ((ToolStripMenuItem)sender).Tag;
                if (Temp as HelpFile != null)
                {
                    HelpFile SoftwareHelp = Temp as HelpFile;
                    FileInfo AcrobatReaderFile = new FileInfo(Path.GetDirectoryName(Application.ExecutablePath) + SoftwareHelp.DefaultHelpFileRelativePath);
                    if ((AcrobatReaderFile == null) || !AcrobatReaderFile.Exists)
                    {
                        AcrobatReader NoAcrobatReader = new AcrobatReader(true);
                        NoAcrobatReader.ShowDialog(this);
                    }
                    else
                    {
                        // A .pdf subkey under HKEY_CLASSES_ROOT is taken to mean that some program
                        // is registered to open PDF files; Process.Start then hands the file to
                        // that registration.
                        List<string> RegKeys = new List<string>(Registry.ClassesRoot.GetSubKeyNames());
                        if (RegKeys.Contains(".pdf"))
                        {
                            //open adobe
                            Process.Start(AcrobatReaderFile.FullName);
                        }
                        else
                        {
                            AcrobatReader AcrobatReaderIsInstalled = new AcrobatReader(false);
                            AcrobatReaderIsInstalled.ShowDialog(this); ;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    Log("ERROR helpToolStripMenuItem_Click \n" + ex.Message + "\n");
                }
            }
        }

        #region Registration

        private void RegisterMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // The return value of OpenRegistrationWindow is not used here.
                OpenRegistrationWindow();
            }
            catch (Exception ex)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    Log("ERROR RegisterMenuItem_Click \n" + ex.Message + "\n");
                }
            }
        }

        public static bool OpenRegistrationWindow()
        {
            // Passes null, so the window opens without a specific software entry and the call
            // returns false.
            return OpenRegistrationWindow(null);
        }

        /// <summary>
        /// The registration window runs on the main window's thread (Mono's X11 driver is not safe
        /// with a second UI thread); the caller waits until it is closed. A null SoftwareInfo always
        /// returns false.
        /// </summary>
        public static bool OpenRegistrationWindow(SoftwareSpace.Software SoftwareInfo)
        {
            // Invoke runs the window code on hInst's thread and blocks until it returns; without a
            // created handle, the code runs directly on the calling thread.
            if (hInst != null && hInst.IsHandleCreated)
                hInst.Invoke(new ParameterizedThreadStart(OpenRegistrationWindowInSTAMode), SoftwareInfo);
            else
                OpenRegistrationWindowInSTAMode(SoftwareInfo);
            return (SoftwareInfo != null) && SoftwareInfo.Valid;

        }




        /// <summary>
        /// Takes object so it matches the ParameterizedThreadStart delegate used with Invoke. A
        /// null argument is allowed, but any non-null object that is not a Software returns without
        /// opening a window.
        /// </summary>
        private static void OpenRegistrationWindowInSTAMode(object SoftwareInfoObject)
        {

            SoftwareSpace.Software SoftwareInfo = SoftwareInfoObject as SoftwareSpace.Software;

            if ((SoftwareInfoObject != null) && (SoftwareInfo == null))
            {
                //Error
                return;
            }

            ValidataWindow FindWindow;
            System.Object LockThis;
            // If a window already exists for this SoftwareInfo, the method returns without opening
            // a second window (the window's own thread holds the lock, so the empty lock does not
            // wait).
            if ((FindWindow = ValidataWindow.GetObject(SoftwareInfo)) != null)
            {
                lock (LockThis = FindWindow)
                {
                }
                return;
            }

            // Restart is handed to the window as its exit delegate; the using block disposes the
            // window when this method leaves.
            using (ValidataWindow RegDlg = new ValidataWindow(SettingsFile.SoftwarePackage, SoftwareInfo, new ExitDelegate(Restart)))
            {
                try
                {
                    RegDlg.TopMost = true;
                    if (SoftwareInfo != null)
                    {
                        // The window is shown while holding the lock on the object that GetObject
                        // returns for this SoftwareInfo, the same object that the early-return
                        // check above locks.
                        lock (LockThis = ValidataWindow.GetObject(SoftwareInfo))
                        {
                            // Create the window
                            RegDlg.Show();
                        }
                    }
                    else
                    {
                        RegDlg.Show();
                    }
                }
                catch
                {
                    // Unexpected error
                }
            }
        }

        /// <summary>
        /// Application.Restart starts a new instance. ExitNow is then set, and Environment.Exit(0)
        /// ends this process at once with exit code 0.
        /// </summary>
        public static void Restart()
        {
            Application.Restart();
            ExitNow = true;
            Environment.Exit(0);
        }

        public void CloseApplication()
        {
            // When called from another thread, the call is marshalled to the form's thread with
            // Invoke, which waits. The re-entered call sees InvokeRequired false and runs
            // CloseDataNet.
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(CloseApplication));
                return;
            }
            CloseDataNet();
        }

        #endregion

        /// <summary>
        /// Acts only for the Administrator level: if the .Highest manifest exists beside the
        /// executable, it is copied over the manifest, overwriting the existing one. Other levels
        /// and a missing source file do nothing.
        /// </summary>
        private static void ChangePrivileges(PrivilegesLevelEnum PrivilegesLevel)
        {
            if (PrivilegesLevel == PrivilegesLevelEnum.Administrator)
            {
                FileInfo HightestFileName = new FileInfo(Path.GetDirectoryName(Application.ExecutablePath) + @"\DataSuite.exe.manifest.Highest");
                if (HightestFileName.Exists)
                {
                    HightestFileName.CopyTo("DataSuite.exe.manifest", true);
                }
            }
        }

        

        private void MKTToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // The MKT calculation itself is done by the offline view.
                OfflineViewChildForm.CalculateMKT();
            }
            catch (Exception ex)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    Log("ERROR MKTToolStripMenuItem_Click \n" + ex.Message + "\n");
                }
            }
        }

        private void printToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Printing needs an open map view; without one, nothing happens and no message is
                // shown.
                if (MapViewChildForm != null)
                {
                    if (SettingsFile.BaseSettings.CFRMode)
                        SettingsFile.CFRDB.AddActionToDataBase(CFR.DataBaseActions.ExportMapPrint, "", -1, "", "");
                    MapViewChildForm.Print();
                }
            }
            catch (Exception ex)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    Log("ERROR printToolStripMenuItem_Click \n" + ex.Message + "\n");
                }
            }
        }
    }



}
