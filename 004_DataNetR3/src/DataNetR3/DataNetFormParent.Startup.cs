/*
 * Startup and lifetime wiring for the main form. The Load handler builds the help menu, restores
 * the window, hooks system events and alarm callbacks, creates the map, sensor and offline views,
 * and starts the periodic timers. It then replays stored alarms, connects TCP-to-COM devices, sets
 * up updates and starts a delayed device scan, in that order. A step counter follows each stage so
 * that one catch block can report where loading stopped. The other methods handle later work on
 * the same shared state: the updater, device removal, moving the reports folder, the GSM link, CFR
 * database events and redrawing network lines. Handlers that can be raised off the UI thread call
 * Invoke before they touch controls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using DataNetR3.Properties;
using System.Timers;
using System.Reflection;
using CFR;
using DataNetBase;
using DataNetBase.Settings;
using DataNetBase.Communication;
using DataNetBase.Devices;
using DataNetBase.Sensors;
using DataNetBase.Forms;
using System.Diagnostics;
using DataNetAPI;
using SoftwareSpace;
using ValidataSpace;
using System.Globalization;
using System.Linq;
using DorbeRio.Devices;
using DorbeRio;
using System.Net.Sockets;
using UptodataAPI;
using UptodataClient;
using Krypton.Toolkit;
using LocalizationLibrary;


namespace DataNetR3
{
    public partial class DataNetFormParent : KryptonForm
    {
        #region DataNetFormParent_Load
        /// <summary>
        /// The whole startup runs inside one try block. i is raised between stages, from 1 up to 13
        /// with sub-steps such as 21 to 26 and 51 to 54, so the logged number shows which stage
        /// threw.
        /// </summary>
        private void DataNetFormParent_Load(object sender, EventArgs e)
        {
            // Starts at 0, so a failure before the first marker is reported as step 0.
            int i = 0;

            try
            {
                // Calls the checked-changed handler directly with null sender and args, so the
                // current state of that menu item takes effect at startup; the handler must not
                // rely on its arguments.
                autocorrectSampleTimeToolStripMenuItem_CheckedChanged(null, null);

                // The chained assignment gives the tray icon tooltip and the balloon title the
                // same full software name.
                TaskbarIcon.BalloonTipTitle = TaskbarIcon.Text = SettingsFile.BaseSettings.SoftwareInfo.FullName;
                TaskbarIcon.BalloonTipText = SettingsFile.BaseSettings.SoftwareInfo.FullName;

                // With these subscriptions, module registration and trial start reach the two
                // handlers further down, which write them to the CFR database only in CFR mode.
                DataNetBase.Settings.SettingsFile.SoftwarePackage.RegisterForEvent(SoftwareEventEnum.ValidataModuleRegistered, new RegisteredDelegate(onValidataModuleRegistered));
                DataNetBase.Settings.SettingsFile.SoftwarePackage.RegisterForEvent(SoftwareEventEnum.TrialStarted, new TrialStartedDelegate(onValidataTrialStarted));
                // Only package entries flagged Helpful get a help item. Sandbox modules supply an
                // Image, others an Icon converted to a bitmap. The Tag carries the help file
                // container for the shared click handler.
                List<ToolStripMenuItem> toolStripMenuItems = new List<ToolStripMenuItem>();
                foreach (Software software in DataNetBase.Settings.SettingsFile.SoftwarePackage)
                {
                    if (software.Helpful)
                    {
                        ToolStripMenuItem helpSubMenu = new ToolStripMenuItem(software.HelpName, software.SandBoxModule ? software.Image : software.Icon.ToBitmap());
                        helpSubMenu.Tag = software.HelpFileContainer;
                        helpSubMenu.Click += new EventHandler(helpToolStripMenuItem_Click);
                        toolStripMenuItems.Add(helpSubMenu);
                    }
                }
                // Sorting by Text before AddRange makes the new help items appear alphabetically,
                // after any items the help menu already holds.
                toolStripMenuItems.Sort((x, y) => x.Text.CompareTo(y.Text));
                helpToolStripMenuItem.DropDownItems.AddRange(toolStripMenuItems.ToArray());

                this.MainFormConnector = new FormConnector(this);
                myDeviceDetectionForm = new DeviceDetectionForm(this);

                this.SetStatusConsole(SettingsFile.BaseSettings.GetString("MSG724") + SettingsFile.BaseSettings.SPACE + SettingsFile.BaseSettings.ProductName + SettingsFile.BaseSettings.SPACE + "...");
                menuStrip.Enabled = false;

                TaskbarIcon.Visible = true;
                // The stored size is applied so that the width is always the larger side. A stored
                // 600x800 gives Width 800 and Height 600, and a square size gives the same result
                // in either branch.
                if (SettingsFile.DataNetSettings.WindowSize.Width > SettingsFile.DataNetSettings.WindowSize.Height)
                {
                    this.Width = SettingsFile.DataNetSettings.WindowSize.Width;
                    this.Height = SettingsFile.DataNetSettings.WindowSize.Height;
                }
                else
                {
                    this.Width = SettingsFile.DataNetSettings.WindowSize.Height;
                    this.Height = SettingsFile.DataNetSettings.WindowSize.Width;
                }
                this.Location = SettingsFile.DataNetSettings.WindowLocation;
                this.WindowState = SettingsFile.DataNetSettings.WindowState;

                i = 1;
                UpdateTempUnitsButton();

                // SessionEnding is a static system event, so the form stays referenced by it for
                // the rest of the process.
                Microsoft.Win32.SystemEvents.SessionEnding += new Microsoft.Win32.SessionEndingEventHandler(this.SystemEvents_SessionEnding);

                AlarmPlayer = new System.Media.SoundPlayer();
                // Only the path is set here; the wave file beside the executable is read when the
                // player loads or plays it.
                AlarmPlayer.SoundLocation = Path.GetDirectoryName(Application.ExecutablePath) + @"\siren1.wav";

                i = 2;

                // These static delegates let the coordinator layer call back into this form to
                // send connectivity and battery alarms by SMS and e-mail.
                DataNetAPI.Coordinator.SendConnectivityAlarmSMS = new SendConnectivityAlarmSMSDelegate(SendConnectivityAlarmSMS);
                DataNetAPI.Coordinator.SendBatteryAlarmSMS = new SendBatteryAlarmSMSDelegate(SendBatteryAlarmSMS);
                DataNetAPI.Coordinator.SendConnectivityAlarmEMail = new SendConnectivityAlarmEMailDelegate(SendConnectivityAlarmEMail);
                DataNetAPI.Coordinator.SendBatteryAlarmEMail = new SendBatteryAlarmEMailDelegate(SendBatteryAlarmEMail);

                // One manager instance is stored both in the API settings and in this field. The
                // cast is needed because the assignment expression has the type of the settings
                // property.
                DataNetNetworksManager = (DataNetNetworksManagerClass)(SettingsFile.DataNetAPISettings.DataNetNetworksManager = new DataNetNetworksManagerClass(false, this.Handle));

                if (this.myDeviceDetectionForm != null)
                {
                    // Resets the detection form for a fresh scan and keeps it hidden until a scan
                    // shows it.
                    myDeviceDetectionForm.PrepareForANewScan(true);
                    myDeviceDetectionForm.Hide();
                }

                i = 21;

                // The map view must exist before the context menus are set up, because their
                // Opening handlers belong to it. The sensor and offline views, the manager events
                // and DeviceManagerInst.Ready follow.
                this.CreateMapView();
                DeviceManagerInst.InitializeContextMenuStrips(MapViewChildForm.LoggerContextMenuStrip_Opening, MapViewChildForm.RouterContextMenuStrip_Opening, MapViewChildForm.CoordinatorContextMenuStrip_Opening);
                i = 22;
                this.CreateSensorView();
                i = 23;
                CreateOfflineView();
                i = 24;
                RegisterDataNetNetworksManagerEvents();
                i = 25;
                DeviceManagerInst.Ready(this);
                i = 26;
                // Info messages from sensors and the e-mail manager go to the same log writer.
                SensorInformation.InfoMessageEvent += new InfoMessageEventHandler(WriteToLogInfoMessage);
                EMailManager.InfoMessageEvent += new InfoMessageEventHandler(WriteToLogInfoMessage);

                i = 3;
                // The automatic firmware check runs only when neither of the two version flags is
                // set.
                if (!SettingsFile.BaseSettings.JalneriaVersion && !SettingsFile.BaseSettings.ZallanexVersion)
                {
                    SettingsFile.DataNetSettings.CheckForAutoFirmwareUpdate(false);
                }
                i = 4;

                // With the flag on, data files are saved every 60,000 ms (one minute); otherwise
                // the configured interval is used.
                if (DataNetBase.Settings.SettingsFile.LabProcessDataFilesSaveEveryMinute)
                {
                    SaveDataFilesTimer.Interval = 1000 * 60;
                }
                else
                {
                    SaveDataFilesTimer.Interval = SettingsFile.DataNetSettings.SaveTimerInterval;
                }
                // This timer raises Elapsed, the System.Timers event, so its handler runs on a
                // thread-pool thread, unlike the Tick timers below. With AutoReset false it fires
                // only once unless it is started again.
                SaveDataFilesTimer.Elapsed += new ElapsedEventHandler(this.SaveDataFilesTimerEventProcessor);
                SaveDataFilesTimer.AutoReset = false;
                SaveDataFilesTimer.Start();

                ShowNetworkConnectionsTimer.Interval = ShowNetworkConnectionsTimerInterval;
                ShowNetworkConnectionsTimer.Tick += new EventHandler(this.ShowNetworkConnectionsTimerEventProcessor);
                ShowNetworkConnectionsTimer.Start();

                UpdateIconsOnMapViewTimer.Interval = UpdateIconsOnMapViewTimerInterval;
                UpdateIconsOnMapViewTimer.Tick += new EventHandler(this.UpdateIconsOnMapViewTimerEventProcessor);
                UpdateIconsOnMapViewTimer.Start();

                // The GSM wait timer and the report timer are only configured here and not
                // started; the report timer starts only if an automatic report is pending.
                WaitForGSMTimer.Interval = WaitForGSMTimerInterval;
                WaitForGSMTimer.Tick += new EventHandler(this.WaitForGSMTimerEventProcessor);

                ReportTimer.Interval = GenerateAutoReportTimerInterval;
                ReportTimer.Tick += new EventHandler(this.ReportTimerEventProcessor);

                StartReportTimerIfAutoReportGenerationIsPending();

                CleanAlarmDBTimer.Interval = CleanAlarmDBInterval;
                CleanAlarmDBTimer.Tick += new EventHandler(this.CleanAlarmDBTimerEventProcessor);
                CleanAlarmDBTimer.Start();

                SaveSettingsFileTimer.Interval = SaveSettingsFileInterval;
                SaveSettingsFileTimer.Tick += new EventHandler(this.SaveSettingsFileTimerEventProcessor);
                SaveSettingsFileTimer.Start();

                // Step 5 is overwritten at once by 51, so it never shows up in a failure report.
                i = 5;

                i = 51;
                // The map view is the first view shown. FormLoaded is set only after the views are
                // in place.
                HideSensorsView();
                i = 52;
                HideOfflineView();
                i = 53;
                ShowMapView();
                i = 54;
                FormLoaded = true;

                // Logs the product name, a message text and the executing assembly's version.
                WriteToLog(SettingsFile.BaseSettings.ProductName + SettingsFile.BaseSettings.GetString("MSG699") + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString());

                i = 6;
                // The GSM manager must exist before the delegate below is bound to its
                // IsGSMCOMPort method.
                InitializeGSMManager();
                SerialPortManager.IsGSMCOMPort = new IsGSMCOMPortDelegate(GSMManager.IsGSMCOMPort);
                i = 7;

                // In CFR mode the alarm icon timer is wired up and the unexplained alarms stored
                // in the CFR database are counted. For example, a count of 1 shows MSG416 + "1" +
                // MSG578; any larger count uses the plural texts MSG418 and MSG579.
                if (SettingsFile.BaseSettings.CFRMode)
                {
                    FlashAlarmIconTimerCounter = 0;
                    this.AlarmIconTimer.Tick += new EventHandler(this.AlarmIconTimerEventProcessor);
                    this.AlarmIconTimer.Interval = AlarmReasonIconTimerInterval;

                    Int64 UnexplainedAlarmCounter = DataNetBase.Settings.SettingsFile.CFRDB.CheckUnexplainedAlarms();

                    if (UnexplainedAlarmCounter > 0)
                    {
                        if (UnexplainedAlarmCounter == 1)
                        {
                            MessageBox.Show(this, SettingsFile.BaseSettings.GetString("MSG416") + UnexplainedAlarmCounter.ToString() + SettingsFile.BaseSettings.GetString("MSG578"), SettingsFile.BaseSettings.ProductName);
                        }
                        else
                        {
                            MessageBox.Show(this, SettingsFile.BaseSettings.GetString("MSG418") + UnexplainedAlarmCounter.ToString() + SettingsFile.BaseSettings.GetString("MSG579"), SettingsFile.BaseSettings.ProductName);
                        }
                        // The alarm reason icon blinks only when at least one unexplained alarm
                        // was found.
                        StartAlarmReasonIconBlink();
                    }
                }

                i = 8;

                this.SetStatusConsole(SettingsFile.BaseSettings.GetString("MSG395"));
                // Loading is considered finished here: the status text changes and the menu is
                // usable again.
                menuStrip.Enabled = true;

                WriteToLog("ERROR DataNetFormParent_Load 9\n");

                GenericDevice[] DeviceInfoArray = null;
                GenericDevice DeviceInfo = null;
                WriteToLog("ERROR DataNetFormParent_Load 9_0 AlarmDB");

                // Replays stored alarms only when the alarm database file exists. Each stored
                // entry is matched to a known device by address, and the device gets its alarm
                // info back.
                if (File.Exists(DataNetBase.AlarmDB.AlarmDBFileName))
                {
                    WriteToLog("ERROR DataNetFormParent_Load 9_1 AlarmDB" + DataNetBase.AlarmDB.DataNetAlarmDB);
                    WriteToLog("ERROR DataNetFormParent_Load 9_1 AlarmDB DeviceAlarmInfoArray" + DataNetBase.AlarmDB.DataNetAlarmDB.DeviceAlarmInfoArray);

                    foreach (DeviceAlarmInformation DeviceAlarmInfo in DataNetBase.AlarmDB.DataNetAlarmDB.DeviceAlarmInfoArray)
                    {
                        WriteToLog("ERROR DataNetFormParent_Load 9_11\n" + DeviceAlarmInfo);
                        // Find returns an array, and only its first element is used as the
                        // matching device.
                        DeviceInfoArray = SettingsFile.BaseSettings.DeviceInfoList.Find<DataNetDevice>(tmpDataNetDeviceInfo => ((GenericDevice)tmpDataNetDeviceInfo).Address == DeviceAlarmInfo.DeviceAddress);
                        WriteToLog("ERROR DataNetFormParent_Load 9_2\n");
                        if (DeviceInfoArray[0] != null)
                        {
                            DeviceInfo = DeviceInfoArray[0];
                            DeviceInfo.DeviceAlarmInfo = DeviceAlarmInfo;

                            foreach (AlarmInformation alarmInformation in DeviceAlarmInfo.AlarmInfoArray)
                            {
                                if (alarmInformation.EMailMessageInfo != null)
                                {
                                    // Each pending e-mail and SMS gets the matched device attached
                                    // before it is sent again, by e-mail through the settings and
                                    // by SMS through the GSM manager.
                                    alarmInformation.EMailMessageInfo.GenericDeviceInfo = DeviceInfo;

                                    SettingsFile.DataNetSettings.SendEmail(alarmInformation.EMailMessageInfo);
                                }

                                if (alarmInformation.SMSMessageInfo != null)
                                {
                                    alarmInformation.SMSMessageInfo.GenericDeviceInfo = DeviceInfo;

                                    GSMManager.SendSMS(alarmInformation.SMSMessageInfo);
                                }

                            }
                        }

                    }
                }

                i = 9;

                // Display setting changes, such as resolution or monitor changes, reach this form
                // from now on.
                Microsoft.Win32.SystemEvents.DisplaySettingsChanged += new EventHandler(this.SystemEvents_DisplaySettingsChanged);

                i = 10;

                // Known devices and their map icons are loaded before the TCP-to-COM list and
                // device detection run.
                LoadKnownDevices();
 
                // A TCP-to-COM list kept in settings is given the network manager's connect and
                // disconnect callbacks again. Without one, a new list is created on port 50099
                // with the address from the application settings.
                if (SettingsFile.BaseSettings.TCPToComDeviceList != null)
                {
                    SettingsFile.BaseSettings.TCPToComDeviceList.Initialize(DataNetNetworksManager.TCPIPWasConnected, DataNetNetworksManager.TCPIPWasDisconnected);
                }
                else
                {
                    SettingsFile.BaseSettings.TCPToComDeviceList = new TCPDeviceList(50099, Properties.Settings.Default.TCPToComAddress, "", DataNetNetworksManager.TCPIPWasConnected, DataNetNetworksManager.TCPIPWasDisconnected);
                }
                
                // From now on every device added to the API device list is passed on to the
                // TCP-to-COM list.
                SettingsFile.DataNetAPISettings.DataNetDeviceInfoList.OnDeviceAddedToListEvent += new OnDeviceAddedToListDelegate(SettingsFile.BaseSettings.TCPToComDeviceList.OnDeviceAddedToList);

                // Connects all listed TCP devices at once when the auto-connect option is set.
                if (SettingsFile.DataNetSettings.AutoConnectCoolTrakDevices) SettingsFile.BaseSettings.TCPToComDeviceList.ConnectAll();

                SettingsFile.BaseSettings.TCPToComDeviceList.InfoMessageEvent += new InfoMessageEventHandler(WriteToLogInfoMessage);
                

                //Scan for device and add every device it finds
                this.DetectDevice(false);

                //Update and draw all the network diagram lines
                OnOnlineDeviceCountChange(null, null);


                // Also turns on AutoUpdateTimer; the next line enables it again.
                InitializeUptodata();

                AutoUpdateTimer.Enabled = true;
                
                if (!SettingsFile.BaseSettings.ProductionMode)
                {
                    // The debug view is loaded only outside production mode.
                    DeviceManagerInst.LoadDebugView(this);
                }

                SettingsFile.BaseSettings.DefinedSensorList.CleanListFromZaksBug();

                i = 11;
                UpdateRibbon();
                i = 12;
                // StartDetecDeviceInDelay runs on its own thread, so Load returns without waiting
                // for it. A new Thread is a foreground thread by default and keeps the process
                // alive until it finishes.
                Thread initializationWaitThread = new Thread(() => { StartDetecDeviceInDelay(); });
                initializationWaitThread.Start();
                i = 13;

                // The checker gets this form as its parent, and it checks for updates at once only
                // outside production mode.
                SoftwareUpdateChecker = new SoftwareUpdate();
                SoftwareUpdateChecker.ParentForm = this;
                if (!SettingsFile.BaseSettings.ProductionMode) SoftwareUpdateChecker.CheckForUpdate(false);

            }
            catch (Exception ex)
            {
                // Every failure during loading ends here, is logged with the last step marker and
                // shown to the user. The form still opens, and whatever came after the failing step
                // is skipped.
                Log("ERROR DataNetFormParent_Load " + i.ToString() + "\n" + ex.Message + "\n");
                MessageBox.Show(this, "ERROR DataNetFormParent_Load " + i.ToString() + "\n" + ex.Message, SettingsFile.BaseSettings.ProductName);
            }
        }
        #endregion

        /// <summary>
        /// Any earlier embedded updater is disposed first, so calling this again leaves one
        /// instance. ForceClose and SaveUptodataSettings are passed in as callbacks for the updater
        /// to call.
        /// </summary>
        private void InitializeUptodata()
        {
            if (Uptodata != null) Uptodata.Dispose();
            Uptodata = new UptodataEmbedded(
                SettingsFile.BaseSettings.SoftwareInfo.FullName, Path.GetDirectoryName(Application.ExecutablePath),
                DataNetBase.Settings.SettingsFile.SoftwarePackage.Editions, Process.GetCurrentProcess(), Properties.Settings.Default.AutoUpdate,
                SettingsFile.BaseSettings.SoftwareInfo.FtpAccount, ForceClose, SaveUptodataSettings);
            Uptodata.API.CheckingForUpdatesEvent += new UptodataActionDelegate(API_CheckingForUpdatesEvent);
            Uptodata.API.FinishedUpdatingEvent += new UptodataActionDelegate(API_FinishedUpdatingEvent);
            // The timer is enabled whatever AutoUpdate holds; its tick does the actual check.
            AutoUpdateTimer.Enabled = true;
        }

        /// <summary>
        /// The updater may call this from another thread, so Invoke runs the body on the UI thread.
        /// ExitNow is set before Close, so it is already true when the closing handlers run.
        /// </summary>
        private void ForceClose()
        {
            Invoke((MethodInvoker)delegate
            {
                ExitNow = true;
                Close();
            });
        }

        /// <summary>
        /// In CFR mode the outcome of an update is written to the audit database as success or
        /// failure; the error text is not stored.
        /// </summary>
        private void API_FinishedUpdatingEvent(bool Success, string ErrorSuccess)
        {
            if (SettingsFile.BaseSettings.CFRMode)
            {
                DataNetBase.Settings.SettingsFile.CFRDB.AddActionToDataBase(Success ? DataBaseActions.UpdateSoftwareSuccess : DataBaseActions.UpdateSoftwareFailure);
            }
        }

        private void API_CheckingForUpdatesEvent(bool Success, string ErrorSuccess)
        {

        }

        /// <summary>
        /// At start: the loggers known from their data files, so that discovery finds them again with
        /// their notification settings and map places, then the icons of the devices known.
        /// </summary>
        private void LoadKnownDevices()
        {
            // Devices are added to the settings first, so that MapView has them when it builds
            // their icon boxes.
            SettingsFile.DataNetSettings.AddUnknownDevices();
            //Add device icons to MapView's panel
            MapViewChildForm.LoadAllDeviceIconBoxes();
        }

        private void onValidataModuleRegistered(string snPrefix, string name, string sn)
        {
            // Registration is audited with the module name and serial number, using -1 and empty
            // strings for the fields that do not apply.
            if (SettingsFile.BaseSettings.CFRMode)
            {
                DataNetBase.Settings.SettingsFile.CFRDB.AddActionToDataBase(DataBaseActions.ValidataModuleRegister, "", -1, "", SettingsFile.BaseSettings.GetString("MSG1797") + " " + name + " ; " + SettingsFile.BaseSettings.GetString("MSG134") + " " + sn);
            }
        }

        private void onValidataTrialStarted(string snPrefix, string name)
        {
            if (SettingsFile.BaseSettings.CFRMode)
            {
                DataNetBase.Settings.SettingsFile.CFRDB.AddActionToDataBase(DataBaseActions.StartTrialVersionOfValidata, "", -1, "", SettingsFile.BaseSettings.GetString("MSG1797") + " " + name);
            }
        }

        /// <summary>
        /// Copies the updater's AutoUpdate choice into the application settings and saves them. The
        /// timer is only switched on here and never off.
        /// </summary>
        private void SaveUptodataSettings()
        {
            if (Uptodata != null && !Uptodata.IsDisposed)
            {
                Properties.Settings.Default.AutoUpdate = Uptodata.AutoUpdate;
                Properties.Settings.Default.Save();
                if (Uptodata.AutoUpdate) AutoUpdateTimer.Enabled = true;
            }
        }

        private void AutoUpdateTimer_Tick(object sender, EventArgs e)
        {
            // Uses SoftwareUpdateChecker, not the embedded updater, and does nothing in production
            // mode.
            if (!SettingsFile.BaseSettings.ProductionMode) SoftwareUpdateChecker.CheckForUpdate(false);
        }

        #region DeviceWasFound
        private void DeviceWasFound(GenericDevice DeviceInfo)
        {
            try
            {
                // Failures are swallowed and logged only when debug printing is on.
                MapViewChildForm.DeviceWasFound(DeviceInfo);
            }
            catch (Exception myException)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                    this.Log("ERROR DeviceWasFound \n" + myException.Message + "\n");
            }
        }
        #endregion

        #region RemoveDevice
        private void RemoveDevice(GenericDevice DeviceInfo)
        {
            try
            {
                if (DeviceInfo == null)
                {
                    return;
                }
                string ActionDescription = "";

                // Nothing else happens unless Remove returns Success. Because Remove runs before
                // the reason dialog, cancelling the dialog stops only the steps that follow: view
                // cleanup, icon removal and the audit entry.
                if (DeviceInfo.Remove() != APIResult.Success) return;

                if (SettingsFile.BaseSettings.CFRMode)
                {
                    ReasonForm f = new ReasonForm();
                    if (f.ShowDialog(this) == DialogResult.Cancel) return;
                    ActionDescription = f.GetReason();
                }

                // For a logger, its sensors are taken out of the sensor view when that view
                // exists.
                if(SensorViewChildForm != null && DeviceInfo is GenericLogger)
                {
                    SensorViewChildForm.RemoveAllSensorsFromSensorView(DeviceInfo as GenericLogger);
                }

                // A BT06 device is deactivated and removed from both device lists, and both
                // settings files are saved, so it does not come back on the next start.
                if (DeviceInfo is BT06Device)
                {
                    (DeviceInfo as BT06Device).ActiveDevice = false;
                    SettingsFile.BaseSettings.DeviceInfoList.RemoveDevice(DeviceInfo);
                    DorbeRio.Settings.SettingsFile.BaseSettings.DeviceInfoList.RemoveDevice(DeviceInfo);
                    SettingsFile.BaseSettings.SaveSettings();
                    DorbeRio.Settings.SettingsFile.BaseSettings.SaveSettings();
                }

                // The icon state is updated before the icon is taken off the map.
                DeviceInfo.UpdateIconState();
                // Delete the device icon from the MapViews device group (this is the actual removing).
                MapViewChildForm.RemoveDevice(DeviceInfo);

                if (SettingsFile.BaseSettings.CFRMode)
                {
                    // The audit entry holds the reason typed in CFR mode, which is empty
                    // otherwise, plus the serial number and the device name string.
                    DataNetBase.Settings.SettingsFile.CFRDB.AddActionToDataBase(DataBaseActions.DeleteDeviceFromNetworkDiagram, ActionDescription, DeviceInfo.SerialNumber, "", DeviceInfo.DeviceNameInformationStringForDB);
                }
            }
            catch (Exception myException)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                    this.Log("ERROR RemoveDevice \n" + myException.Message + "\n");
            }
        }
        #endregion

        private void MoveReportsFolder()
        {
            try
            {
                // Runs only when both the current and the new reports path are non-empty. The old
                // folder is copied to the new one, the current path is switched, and then the old
                // folder is deleted.
                if (ReportsInfoFile.DataNetReportsInfoFile.ReportsFolderPath != null && ReportsInfoFile.DataNetReportsInfoFile.ReportsFolderPath != "" &&
                    ReportsInfoFile.DataNetReportsInfoFile.NewReportsFolderPath != null && ReportsInfoFile.DataNetReportsInfoFile.NewReportsFolderPath != "")
                {

                    MessageBox.Show(this, SettingsFile.BaseSettings.GetString("MSG944"), SettingsFile.BaseSettings.ProductName);

                    DirectoryInfo OldReportsFolderDirInfo = new DirectoryInfo(ReportsInfoFile.DataNetReportsInfoFile.ReportsFolderPath);
                    DirectoryInfo NewReportsFolderDirInfo = new DirectoryInfo(ReportsInfoFile.DataNetReportsInfoFile.NewReportsFolderPath);

                    // If the old folder is missing, the user is told, and neither path changes.
                    if (!OldReportsFolderDirInfo.Exists)
                    {
                        MessageBox.Show(this, SettingsFile.BaseSettings.GetString("MSG945"), SettingsFile.BaseSettings.ProductName);
                    }
                    else
                    {
                        if (!NewReportsFolderDirInfo.Exists)
                        {
                            NewReportsFolderDirInfo.Create();
                        }

                        // All files and subdirectories are copied, and existing files are
                        // overwritten. The recursive delete below removes the old folder with
                        // everything in it.
                        CopyReportsFolderContents(OldReportsFolderDirInfo, NewReportsFolderDirInfo);

                        // The path is switched before the delete, so the catch below can tell
                        // whether the copy had finished.
                        ReportsInfoFile.DataNetReportsInfoFile.ReportsFolderPath = ReportsInfoFile.DataNetReportsInfoFile.NewReportsFolderPath;


                        OldReportsFolderDirInfo.Delete(true);

                    }

                }
            }
            catch (Exception myException)
            {

                // If the paths are already equal, the copy finished and a later step such as the
                // delete failed, giving MSG1222. Otherwise the copy failed, so the new path is set
                // back to the old one and MSG1223 is shown.
                if (ReportsInfoFile.DataNetReportsInfoFile.NewReportsFolderPath == ReportsInfoFile.DataNetReportsInfoFile.ReportsFolderPath)
                {
                    MessageBox.Show(this, SettingsFile.BaseSettings.GetString("MSG1222") + myException.Message, SettingsFile.BaseSettings.ProductName);
                }
                else
                {
                    ReportsInfoFile.DataNetReportsInfoFile.NewReportsFolderPath = ReportsInfoFile.DataNetReportsInfoFile.ReportsFolderPath;
                    MessageBox.Show(this, SettingsFile.BaseSettings.GetString("MSG1223") + myException.Message, SettingsFile.BaseSettings.ProductName);

                }

            }
        }

        /// <summary>
        /// Files are copied with overwrite to the target path joined by a backslash. Each subfolder
        /// is created under the target, and CreateSubdirectory returns an existing folder, before
        /// it is copied recursively.
        /// </summary>
        private static void CopyReportsFolderContents(DirectoryInfo SourceDirInfo, DirectoryInfo TargetDirInfo)
        {
            foreach (FileInfo TempFileInfo in SourceDirInfo.GetFiles())
            {
                TempFileInfo.CopyTo(TargetDirInfo.FullName + @"\" + TempFileInfo.Name, true);
            }
            foreach (DirectoryInfo SubDirectoryInfo in SourceDirInfo.GetDirectories())
            {
                CopyReportsFolderContents(SubDirectoryInfo, TargetDirInfo.CreateSubdirectory(SubDirectoryInfo.Name));
            }
        }

        #region InitializeGSMManager
        private void InitializeGSMManager()
        {
            try
            {
                // Both events are subscribed before TryToConnect, so a status change raised while
                // connecting is already received. Errors are reported only when debug printing is
                // on.
                GSMManager = new GsmCommManager();
                GSMManager.GSMConnectionStatusChangedEvent += new GsmCommManager.GSMConnectionStatusChangedEventHandler(GSMManager_GSMConnectionStatusChangedEvent);
                GSMManager.InfoMessageEvent += new GsmCommManager.InfoMessageEventHandler(WriteToLogInfoMessage);
                GSMManager.TryToConnect();
            }
            catch (Exception myException)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    WriteToLog("ERROR InitializeGSMManager \n" + myException.Message + "\n");
                    MessageBox.Show("ERROR InitializeGSMManager\n" + myException.Message, SettingsFile.BaseSettings.ProductName);
                }
            }
        }
        #endregion

        #region GSMConnectionStatusChangedEvent 
        private void GSMManager_GSMConnectionStatusChangedEvent(object sender, GSMConnectionStatusEventArgs e)
        {
            try
            {
                // The event can arrive off the UI thread; Invoke calls this method again on the UI
                // thread, where the else branch runs.
                if (this.InvokeRequired)
                {
                    GSMConnectionStatusChangedEventCallback CallbackObject = new GSMConnectionStatusChangedEventCallback(this.GSMManager_GSMConnectionStatusChangedEvent);
                    this.Invoke(CallbackObject, new object[] { sender, e });
                }
                else
                {
                    // The saved language is used as a culture identifier; 0 or less leaves the UI
                    // culture as it is.
                    if (DataNetBase.Properties.Settings.Default.Language > 0)
                    {
                        CultureInfo currentLang = new CultureInfo(DataNetBase.Properties.Settings.Default.Language);
                        FormLanguageSwitchSingleton.Instance.ChangeCurrentThreadUICulture(currentLang);
                    }
                    // The connected flag is stored for the form, and the options window is told
                    // only if it is open.
                    GSMIsConnected = e.Connected;
                    if (DataNetOptions != null)
                    {
                        DataNetOptions.GSMConnectionStateChange(e.Connected);
                    }
                }
            }
            catch (Exception myException)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    WriteToLog("ERROR GSMManager_GSMConnectionStatusChangedEvent \n" + myException.Message + "\n");
                    MessageBox.Show("ERROR GSMManager_GSMConnectionStatusChangedEvent\n" + myException.Message, SettingsFile.BaseSettings.ProductName);
                }
            }
        }
        #endregion

        #region SaveAsToolStripMenuItem_Click

        private void SaveAsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // true is passed to SaveProjectFile for this Save As command.
                SaveProjectFile(true);
            }
            catch (Exception myException)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    WriteToLog("ERROR SaveAsToolStripMenuItem_Click \n" + myException.Message + "\n");
                    MessageBox.Show("ERROR SaveAsToolStripMenuItem_Click\n" + myException.Message, SettingsFile.BaseSettings.ProductName);
                }
            }
        }
        #endregion

        #region ExitToolStripMenuItem_Click

        private void ExitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Application.Exit closes all open forms, which raises their closing events.
            Application.Exit();
        }
        #endregion

        #region ToolBarToolStripMenuItem_Click

        private void ToolBarToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }
        #endregion

        #region StatusBarToolStripMenuItem_Click

        private void StatusBarToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The status bar is shown or hidden to match the menu item's Checked state.
            statusStrip.Visible = statusBarToolStripMenuItem.Checked;
        }
        #endregion

        #region StartAlarmReasonIconBlink
        private void StartAlarmReasonIconBlink()
        {
            try
            {
                // Calling this again while the timer runs changes nothing. The flash counter is
                // reset only in Load, not here.
                if (!AlarmIconTimer.Enabled)
                {
                    AlarmIconTimer.Enabled = true;
                    RibbonAlarmReason.Enabled = true;
                }
            }
            catch (Exception myException)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    WriteToLog("ERROR StartAlarmReasonIconBlink \n" + myException.Message + "\n");
                    MessageBox.Show("ERROR StartAlarmReasonIconBlink\n" + myException.Message, SettingsFile.BaseSettings.ProductName);
                }
            }
        }
        #endregion

        #region CFRDB_AlarmWasAddedEvent

        private void CFRDB_AlarmWasAddedEvent(object sender, EventArgs e)
        {
            try
            {
                // Marshals to the UI thread like the GSM handler, then starts the alarm reason
                // blink.
                if (this.InvokeRequired)
                {
                    GeneralEventCallback CallbackObject = new GeneralEventCallback(this.CFRDB_AlarmWasAddedEvent);
                    this.Invoke(CallbackObject, new object[] { sender, e });
                }
                else
                {
                    this.StartAlarmReasonIconBlink();
                }
            }
            catch (Exception myException)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    WriteToLog("ERROR CFRDB_AlarmWasAddedEvent \n" + myException.Message + "\n");
                    MessageBox.Show("ERROR CFRDB_AlarmWasAddedEvent\n" + myException.Message, SettingsFile.BaseSettings.ProductName);
                }
            }
        }
        #endregion

        #region CFRDB_UserLoggedInEvent

        private void CFRDB_UserLoggedInEvent(object sender, EventArgs e)
        {
            try
            {
                // When a user logs in, the menu is updated on the UI thread to match that user's
                // privileges.
                if (this.InvokeRequired)
                {
                    GeneralEventCallback CallbackObject = new GeneralEventCallback(this.CFRDB_UserLoggedInEvent);
                    this.Invoke(CallbackObject, new object[] { sender, e });
                }
                else
                {
                    this.UpdateMenuByUserPrivileges();
                }
            }
            catch (Exception myException)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    WriteToLog("ERROR CFRDB_UserLoggedInEvent \n" + myException.Message + "\n");
                    MessageBox.Show("ERROR CFRDB_UserLoggedInEvent\n" + myException.Message, SettingsFile.BaseSettings.ProductName);
                }
            }
        }
        #endregion
        
        #region UpdateDrawnNetworkConnections
        void UpdateDrawnNetworkConnections(DataNetDevice DataNetDeviceInfo)
        {
            try
            {
                // The branches are tried in order. With show-all on, every connection is drawn,
                // whatever device is passed. A receiver device gets its own connections drawn. Any
                // other non-null device gets its path drawn only if ShowPath is set, and null
                // draws nothing.
                if (MapViewChildForm.ShowAllNetworkConnections)
                {
                    MapViewChildForm.DrawAllNetworkConnections(null);
                }
                else if (DataNetDeviceInfo is DataNetReceiverDevice)
                {
                    MapViewChildForm.DrawAllNetworkConnections((DataNetReceiverDevice)DataNetDeviceInfo);
                }
                else if (DataNetDeviceInfo != null && DataNetDeviceInfo.ShowPath)
                {
                    MapViewChildForm.DrawPath(DataNetDeviceInfo);
                }
            }
            catch (Exception myException)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    WriteToLog("ERROR UpdateDrawnNetworkConnections \n" + myException.Message + "\n");
                    MessageBox.Show("ERROR UpdateDrawnNetworkConnections\n" + myException.Message, SettingsFile.BaseSettings.ProductName);
                }
            }
        }
        #endregion
    }
}
