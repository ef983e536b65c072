using System;
using System.IO;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Timers;
using System.Reflection;
using System.Diagnostics;
using System.Xml.Serialization;
using System.Web;
using System.Threading;
using DataNetBase.Devices;
using DataNetBase;
using DataNetBase.Settings;
using Krypton.Ribbon;
using Krypton.Toolkit;
using Newtonsoft.Json;

namespace DataNetR3
{
    /// <summary>
    /// Main form for the DataNet 3000 Program.
    /// </summary>
    public partial class DataNetFormParent : KryptonForm
    {
        #region Constants

        /// <summary>
        ///  Timer Interval for the ShowNetworkConnectionsTimer.
        /// </summary>
        private readonly int ShowNetworkConnectionsTimerInterval = 1000;

        /// <summary>
        /// Timer Interval for the GenerateAutoReportTimer.
        /// </summary>
        private readonly int GenerateAutoReportTimerInterval = 30000; // 30 Seconds

        /// <summary>
        /// Timer interval for the UpdateIconsOnMapViewTimer.
        /// </summary>
        private readonly int UpdateIconsOnMapViewTimerInterval = 1000;

        /// <summary>
        /// Used to wait for the GSM device to reply with data after the unlock notification.
        /// </summary>
        private readonly int WaitForGSMTimerInterval = 100;

        /// <summary>
        /// Timer used to display the reason for ending the alarm on the device.
        /// </summary>
        private readonly int AlarmReasonIconTimerInterval = 300;

        /// <summary>
        /// Interval to call the alarm CleanAlarmDBTimer_Tick method.
        /// </summary>
        private readonly int CleanAlarmDBInterval = 3600000;

        /// <summary>
        /// Interval for the SaveSettingsFileTimer.
        /// </summary>
        private readonly int SaveSettingsFileInterval = 60000;

        /// <summary>
        /// Requires to check for Quick Start data in the sd folder (msg64456) when the time has change between samples
        /// because of a manual time change.
        /// </summary>
      private readonly TimeSpan DelayTimeBeforeGeneratingReport = new System.TimeSpan(0, 0, 0);// Hours minutes secs;

        #endregion

        #region Timers

        /// <summary>
        /// Saves our datafiles at a specified interval.
        /// </summary>
        private System.Timers.Timer SaveDataFilesTimer = new System.Timers.Timer();

        /// <summary>
        /// Controls the full connection check on our Network devices.
        /// </summary>
        private System.Windows.Forms.Timer ShowNetworkConnectionsTimer = new System.Windows.Forms.Timer();

        /// <summary>
        /// Updates the icons in the mapview.
        /// </summary>
        private System.Windows.Forms.Timer UpdateIconsOnMapViewTimer = new System.Windows.Forms.Timer();

        /// <summary>
        /// Report generation on timer tick.
        /// </summary>
        private System.Windows.Forms.Timer ReportTimer = new System.Windows.Forms.Timer();

        /// <summary>
        /// Wait for GSM response for the unlocking message.
        /// </summary>
        private System.Windows.Forms.Timer WaitForGSMTimer = new System.Windows.Forms.Timer();

        /// <summary>
        /// Timer used to change the dial "image" from a clock with a number representing
        /// the alarm reason to a questionmark and back.
        /// </summary>
        private System.Windows.Forms.Timer AlarmIconTimer = new System.Windows.Forms.Timer();

        /// <summary>
        /// Clean resets or QS that failed to generate reports.
        /// </summary>
        private System.Windows.Forms.Timer CleanAlarmDBTimer = new System.Windows.Forms.Timer();

        /// <summary>
        /// Timer for Saving the Setting file at an interval
        /// </summary>
        private System.Windows.Forms.Timer SaveSettingsFileTimer = new System.Windows.Forms.Timer();

        /// <summary>
        /// Timer for checking if the updater needs to update
        /// </summary>
        private System.Windows.Forms.Timer AutoUpdateTimer = new System.Windows.Forms.Timer();

        #endregion

        #region Control file names

        /// <summary>
        /// The text shown in the calibration dialog when choosing a file.
        /// </summary>
        private readonly string CalibrationFilesFilter = SettingsFile.BaseSettings.ProductName + SettingsFile.BaseSettings.GetString("MSG719");

        /// <summary>
        /// The text for the Dialog when Saving a project.
        /// </summary>
        private readonly string ProjectFilesFilter = SettingsFile.BaseSettings.ProductName + SettingsFile.BaseSettings.GetString("MSG720");

        /// <summary>
        /// The name of the currently open project.
        /// </summary>
        private string CurrentProjectFileName = "";

        #endregion

        /// <summary>
        /// Show support form when pressing ctrl+F12 and in this mode, some elements can only display for 24 hours.
        /// </summary>
        private DateTime SupportModeTimeout = DateTime.MinValue;

        /// <summary>
        /// One dialog instance is made with the main form and reused. A form shown with ShowDialog
        /// is hidden, not disposed, on close, so its state carries over between openings.
        /// </summary>
        private DataNetR3.Dialogs.SerialNumberGenerator m_SerialNumberGenerator = new DataNetR3.Dialogs.SerialNumberGenerator();

        /// <summary>
        /// Defines the amount of time that is not more than 1 Day to roll over the time difference between a report being generated
        /// today and the QS time and add 24 hours to it ie report created onTime is tomorrow of the QS time.
        /// We add the 15 hours to avoid the case where the report is created tomorrow like in the following case:
        /// QS time 27-11-2015 23:30 and on the device time 29-11-2015 00:30 :
        ///
        /// QS Time                     = 27-11-2015 23:30        
        /// 
        /// ReportCreatedTime               Diff =
        /// 29-11-2015 00:30            1.01:00:00
        /// 29-11-2015 00:15            -1.15:45:00    
        /// 27-11-2015 23:45             
        /// 
        /// </summary>
        readonly TimeSpan DayTimeSpan = new TimeSpan(1, 0, 0, 0);

        /// <summary>
        /// The time to wait before starting Auto Detect after all saved devices are closed (ms)
        /// </summary>
        private readonly int AutoDetectDelayTimeInMili = 15000; // 15 Seconds delay after auto-closing ports

        #region ConstructorDriver Zone

        private string DefaultSearchBoxText = "";
        public int isCheckForUpdates = -1;

        /// <summary>
        /// CTor. sets the title of this application, adds the menustrip, adds the about screen.
        /// and reads the application settings.
        /// </summary>
        public DataNetFormParent()
        {
            // Everything below runs inside one try. Any exception leaves the form partly set up
            // and still constructed, and the error is shown only when PrintDEBUGMessages is on.
            try
            {
                // Elevated privlages required for certain modules
                if (SettingsFile.BaseSettings.SomeModuleRequiresElevatedPermissions &&
                    !AuxiliaryLibrary.Security.Privileges.CheckPrivileges(this, Restart, true))
                {
                    // Returning here happens before InitializeComponent, so no control exists yet.
                    // The caller has to check ExitNow and must not show this form.
                    ExitNow = true;
                    return;
                }

                // Assigned before the later early exits, so hInst refers to this instance even
                // when construction stops with ExitNow set.
                hInst = this;

                // Reset to -1 on every construction, the same as its initializer.
                isCheckForUpdates = -1;
		InitializeComponent();
                // Must come after InitializeComponent because it touches the designer-created
                // ribbon, menus and QAT buttons.
                InitRibbon();

                // Writes a separator line so each start of the program can be told apart in the
                // general log.
                AuxiliaryLibrary.GeneralLog.Log("-----------------------------------------------------------------------");

                // Set the Icon. This tells event viewer who sent the event.
                this.Icon = SettingsFile.BaseSettings.GetIcon();

                // Setup notification icon
                TaskbarIcon.BalloonTipText = SettingsFile.BaseSettings.CompanyName + " " + SettingsFile.BaseSettings.ProductName;
                TaskbarIcon.BalloonTipTitle = SettingsFile.BaseSettings.CompanyName + " " + SettingsFile.BaseSettings.ProductName;
                TaskbarIcon.Text = SettingsFile.BaseSettings.CompanyName + " " + SettingsFile.BaseSettings.ProductName;
                // Must follow the assignment of this.Icon above, or the tray icon would get the
                // old icon.
                TaskbarIcon.Icon = this.Icon;

                // Add delegates
                DeviceAddedMethod = typeof(DataNetFormParent).GetMethod("DeviceWasFound",
                    BindingFlags.Instance | BindingFlags.NonPublic);
                // Same rule as above applies to RemoveDevice: the name string and the delegate
                // signature must be kept in step with the method.
                DeviceRemovedMethod = typeof(DataNetFormParent).GetMethod("RemoveDevice",
                    BindingFlags.Instance | BindingFlags.NonPublic);

                DeviceManagerInst.InitializeDelegates(Delegate.CreateDelegate(typeof(GenericDeviceMethodDelegate), this, DeviceAddedMethod), DeviceManager.SubscriptionType.DeviceAdded);
                DeviceManagerInst.InitializeDelegates(Delegate.CreateDelegate(typeof(GenericDeviceMethodDelegate), this, DeviceRemovedMethod), DeviceManager.SubscriptionType.DeviceRemoved);
                // The tooltip is refreshed each time a networked device connects.
                DeviceManagerInst.InitializeDelegates(new GenericDeviceMethodDelegate(UpdateToolTip), DeviceManager.SubscriptionType.NetworkDeviceConnected);
                DeviceManagerInst.InitializeDelegates(new SendReportByEmailDelegate(SendReportByEMail), DeviceManager.SubscriptionType.SendReportByEmail);
		
                DeviceManagerInst.InitializeDelegates(new CheckDownloadedDataForAlarmEventHandler(CheckDownloadedDataForAlarmEvent), DeviceManager.SubscriptionType.CheckDataForAlarmEvent);
                DeviceManagerInst.InitializeDelegates(new SensorAlarmStatusChangedEventHandler(SensorAlarmStatusChangedEvent), DeviceManager.SubscriptionType.SensorAlarmStatusChange);
                DeviceManagerInst.InitializeDelegates(new DeviceAlarmStatusChangedEventHandler(DeviceAlarmStatusChangeEvent), DeviceManager.SubscriptionType.DeviceAlarmStatusChange);

                DeviceManagerInst.Subscribe(new DeviceDataArrivedEventHandler(OnDeviceDataArrivedEvent), DeviceManager.SubscriptionType.DataArrived);
                DeviceManagerInst.Subscribe(new OnOnlineDeviceCountChangeDelegate(OnOnlineDeviceCountChange), DeviceManager.SubscriptionType.OnOnlineDeviceCountChange);

                // 1000 * 60 * 60 * 24 = 86,400,000 ms, which is one day. The timer is only
                // configured here and is not started.
                AutoUpdateTimer.Interval = 1000 * 60 * 60 * 24;//24 hr
                AutoUpdateTimer.Tick += new EventHandler(AutoUpdateTimer_Tick);

                //
                // Load the DataNet settings.
                //
                SettingsFile.DataNetSettings.LoadSettings();

                // The UAC check runs only outside production mode, and only when the elevation
                // check at the top did not already apply.
                if (!SettingsFile.BaseSettings.ProductionMode &&
                    !SettingsFile.BaseSettings.SomeModuleRequiresElevatedPermissions &&
                    !SettingsFile.BaseSettings.RunUACChecks())
                {
                    ExitNow = true;
                    return;
                }

                // The general event list is loaded for the current local date at startup.
                DataNetBase.EventInformationList.LoadGeneralEventList(DateTime.Now);

                //
                // Start CFR if needed.
                //
                if(SettingsFile.BaseSettings.CFRModeRegistered)
                {
                    AuxiliaryLibrary.GeneralLog.Log("CFRModeRegistered");
                    //Init CFR library
                    SettingsFile.CFRDB = new CFR.CFRDataBase(this, CFR.DataBaseApplications.DataNet, SettingsFile.BaseSettings.SoftwareInfo, new CFR.SoftwareTimedOutDelegate(SoftwareTimedOut));
                    SettingsFile.CFRDB.AlarmWasAddedEvent += new CFR.CFRDataBase.AlarmWasAddedEventHandler(CFRDB_AlarmWasAddedEvent);
                    SettingsFile.CFRDB.UserLoggedInEvent += new CFR.CFRDataBase.UserLoggedInEventHandler(CFRDB_UserLoggedInEvent);
                    // On failure the form closes from inside its own constructor with ExitNow set,
                    // and the remaining setup is skipped.
                    if (!SettingsFile.CFRDB.Initialize())
                    {
                        ExitNow = true;
                        this.Close();
                        return;
                    }
                    // The alarm-reason and access-management buttons are available only when the
                    // audit mode is registered. SettingsFile.CFRDB is created only on this branch.
                    RibbonAlarmReason.Enabled = true;
                    RibbonManageAccess.Enabled = true;
                }
                else
                {
                    RibbonAlarmReason.Enabled = false;
                    RibbonManageAccess.Enabled = false;
                    AuxiliaryLibrary.GeneralLog.Log("Not CFRModeRegistered");
                }

                UpdateSoftwareTitle();

                CheckForUpdatesToolStripMenuItem.Visible = true;

                // Built at runtime because the production menu has no designer entry for it. The
                // text comes from the language strings.
                ToolStripMenuItem serialNumber = new ToolStripMenuItem(SettingsFile.BaseSettings.GetString("MSG1824"));
                serialNumber.Click += new EventHandler(serialNumber_Click);
                productionToolStripMenuItem.DropDownItems.Add(serialNumber);
                // Disabled for all versions. The Jalneria version goes further and hides both this
                // item and the update check.
                DataNetNetworkToolStripMenuItem.Enabled = false;

                if (SettingsFile.BaseSettings.JalneriaVersion)
                {
                    DataNetNetworkToolStripMenuItem.Visible = false;
                    CheckForUpdatesToolStripMenuItem.Visible = false;
                }

                // LOck device box. It is true by default.
                DataNetBase.DeviceIconBox.DeviceBox.LockMovement = LockMapViewToolStripMenuItem.Checked;
                //
                // Initialize the Report Generator.
                //
                ReportEngine.Initialize();

                //
                // New Files Paths, if new location is specified BEFORE defaults file was created the folder will be moved.
                //
                if (ReportsInfoFile.DataNetReportsInfoFile.NewReportsFolderPath !=
                        ReportsInfoFile.DataNetReportsInfoFile.ReportsFolderPath)
                {
                    MoveReportsFolder();
                }

                //
                // Hide Viewing Reports, this is a Special thing
                //
                viewReportsToolStripMenuItem.Visible = SettingsFile.BaseSettings.ProductionMode;

                //
                // Delete old log files
                //


                DeleteOlLogFilesTimer = new System.Threading.Timer(DeleteOldLogFiles,
                        null, 30000, 86400000); // 30 secs delay & 24 hours interval

            }
            catch (Exception Error)
            {
                // Without PrintDEBUGMessages the error is not shown or logged here, and the form
                // opens with whatever parts were set up.
                if(SettingsFile.BaseSettings.PrintDEBUGMessages)
                    MessageBox.Show("ERROR DataNetFormParent\n" + Error.Message, SettingsFile.BaseSettings.ProductName);
            }
        }

        #region Ribbon
        private void InitRibbon()
        {       // -------------------------------------------------------------------
            //                               MENU
            // -------------------------------------------------------------------
            menuStrip.Visible = false;
            toolsMenu.Visible = false;
            // Stops users from adding or removing quick access toolbar buttons. The QAT set stays
            // the one wired below.
            Ribbon1.QATUserChange = false;
            Ribbon1.SelectedTab = HomeTab;
            Ribbon1.QATLocation = QATLocation.Above;
            this.CloseBox = true;

            //for better visibility on the surface tablet

            MainFormKryptonPalette.ButtonStyles.ButtonForm.StateCommon.Content.ShortText.Font = new Font("Segoe UI", 20);         
            // Both short and long button text get the large font so that form buttons match.
            MainFormKryptonPalette.ButtonStyles.ButtonForm.StateCommon.Content.LongText.Font = new Font("Segoe UI", 20);

            // Chosen by position, so reordering the ribbon tabs changes which tab production mode
            // reveals.
            if (SettingsFile.BaseSettings.ProductionMode)
                Ribbon1.RibbonTabs[5].Visible = true;

            // Relies on the designer layout: entry 0 must be a KryptonContextMenuItems whose first
            // two items are, in order, the slim and the expanded view. Any other shape throws an
            // InvalidCastException.
            KryptonContextMenuItems ribbonMapView = (KryptonContextMenuItems)SensorsViewContextMenu.Items[0];
            ((KryptonContextMenuItem)ribbonMapView.Items[0]).Click += OnRibbonSensorsViewSmall;
            ((KryptonContextMenuItem)ribbonMapView.Items[1]).Click += OnRibbonSensorsViewExpand;
            // Called after the handlers are wired, so the check marks match the current setting
            // from the start.
            UpdateRibbonSensorsViewCheck();

            // Ribbon Units
            KryptonContextMenuItems ribbonUnits = (KryptonContextMenuItems)UnitsContectMenu.Items[0];
            ((KryptonContextMenuItem)ribbonUnits.Items[0]).Click += OnRibbonUnitsC;
            ((KryptonContextMenuItem)ribbonUnits.Items[1]).Click += OnRibbonUnitsF;
            UpdateRibbonUnitCheck();

            // Ribbon Export
            KryptonContextMenuItems ribboExportExcel = (KryptonContextMenuItems)RibbonExportContextMenu.Items[0];
            ((KryptonContextMenuItem)ribboExportExcel.Items[0]).Click += OnRibbonExportExcel;
            ((KryptonContextMenuItem)ribboExportExcel.Items[1]).Click += OnRibbonExportCSV;

            //AutoSetup
            KryptonContextMenuItems ribboAutoSetup = (KryptonContextMenuItems)AutoSetupContextMenu.Items[0];
            ((KryptonContextMenuItem)ribboAutoSetup.Items[0]).Click += OnRibbonAutoSetupOn;
            ((KryptonContextMenuItem)ribboAutoSetup.Items[1]).Click += OnRibbonAutoSetupOff;

            // -------------------------------------------------------------------
            //                               QAT
            // -------------------------------------------------------------------
            //USER CONTROL QAT
            this.RunALLQATButton.Click += new System.EventHandler(this.RunALLQATButton_Click);
            // The QAT click handlers are attached here rather than in the designer. Running
            // InitRibbon a second time would make each button fire twice.
            this.StopAllQATButton.Click += new System.EventHandler(this.StopAllQATButton_Click);
            this.OpenQATButton.Click += new System.EventHandler(this.OpenQATButton_Click);
            this.SaveQATButton.Click += new System.EventHandler(this.SaveQATButton_Click);
            this.MelvetiaQAButton.Click += new System.EventHandler(this.MelvetiaQAButton_Click);
            this.EmailAlarmQATButton.Click += new System.EventHandler(this.EmailAlarmQATButton_Click);
            this.SMSAlarmQATButton.Click += new System.EventHandler(this.SMSAlarmQATButton_Click);
            this.ReportManagerQATButton.Click += new System.EventHandler(this.ReportManagerQATButton_Click);
            this.ReportBrowserQATButton.Click += new System.EventHandler(this.ReportBrowserQATButton_Click);
            this.MuteAlramQATButton.Click += new System.EventHandler(this.MuteAlarmQATButton_Click);
            this.BLuetoothQATButton.Click += new System.EventHandler(this.BLuetoothQATButton_Click);
            this.GSMQATButton.Click += new System.EventHandler(this.GSMQATButton_Click);

            // This English default stays only if UpdateRibbonLanguage cannot load a translation.
            this.RunALLQATButton.ToolTipTitle = "Run All";
            // The GSM shortcut opens the CoolTrak devices and is enabled with the CoolTrak menu item.
            this.GSMQATButton.Enabled = CoolTrakToolStripMenuItem.Enabled;

            //
            // Lock MapView
            //

            RibbonLockMapView.Checked = true;

            // Sets the lock icon to match the check state, so the image and the state agree.
            if (RibbonLockMapView.Checked)
            {
                RibbonLockMapView.ImageSmall = DataNetBase.Properties.Resources.lock_close;
            }
            else
            {
                RibbonLockMapView.ImageSmall = DataNetBase.Properties.Resources.lock_open;
            }

            // Runs last so the translated text replaces the defaults set above, including the "Run
            // All" tooltip.
            UpdateRibbonLanguage();
        }

        public void UpdateRibbonLanguage()
        {
            // Any failure is swallowed by the empty catch. Labels assigned before the failure keep
            // the new language and the rest keep their old text.
            try
            {
                int language = DataNetR3.Properties.Settings.Default.Language;
                // A negative setting leaves all ribbon and QAT text as set by the designer and by
                // InitRibbon.
                if (language < 0)
                    return;
                // The setting is taken as a culture identifier, and an unknown one throws here.
                // For example 1033 gives the name "en-US", which selects the resource
                // "DataNetBase.Translations.ribbon_en-US.json".
                System.Globalization.CultureInfo culture = new System.Globalization.CultureInfo(language);

                //load json resource for language
                RibbonStrings rs = Newtonsoft.Json.JsonConvert.DeserializeObject<RibbonStrings>(ReadEmbeddedJsonFile("DataNetBase.Translations.ribbon_" + culture.Name + ".json"));

                //QAT
                this.MelvetiaQAButton.ToolTipTitle = rs.MelvetiaQAButton;
                this.SaveQATButton.ToolTipTitle = rs.SaveQATButton;
                this.OpenQATButton.ToolTipTitle = rs.OpenQATButton;
                this.RunALLQATButton.ToolTipTitle = rs.RunALLQATButton;
                this.StopAllQATButton.ToolTipTitle = rs.StopAllQATButton;
                this.EmailAlarmQATButton.ToolTipTitle = rs.EmailAlarmQATButton;
                this.SMSAlarmQATButton.ToolTipTitle = rs.SMSAlarmQATButton;
                this.GSMQATButton.ToolTipTitle = rs.GSMQATButton;
                this.ReportBrowserQATButton.ToolTipTitle = rs.ReportBrowserQATButton;
                this.ReportManagerQATButton.ToolTipTitle = rs.ReportManagerQATButton;
                this.MuteAlramQATButton.ToolTipTitle = rs.MuteAlramQATButton;
                this.BLuetoothQATButton.ToolTipTitle = rs.BLuetoothQATButton;

                //RIBBON

                //TABS
                this.HomeTab.Text = rs.HomeTab;
                this.SeetingsTab.Text = rs.SettingsTab;
                this.DevicesTab.Text = rs.DevicesTab;
                this.AnalysisTab.Text = rs.AnalysisTab;
                this.HelpTab.Text = rs.HelpTab;

                //Home > File
                this.FileGroup.TextLine1 = rs.FileGroup;
                this.RibbonOpenData.TextLine1 = rs.RibbonOpenData;
                this.RibbonSaveProject.TextLine1 = rs.RibbonSaveProject;
                this.RibbonSave.TextLine1 = rs.RibbonSave;
                this.RibbonOpenProject.TextLine1 = rs.RibbonOpenProject;

                //Home > View
                this.ViewGroup.TextLine1 = rs.ViewGroup;
                this.RibbonMapView.TextLine1 = rs.RibbonMapView;
                this.RibbonHistoryView.TextLine1 = rs.RibbonHistoryView;
                this.RibbonSensorsView.TextLine1 = rs.RibbonSensorsView;
                this.RibbonLockMapView.TextLine1 = rs.RibbonLockMapView;
                this.SensorsViewMenuSlimView.Text = rs.SensorsViewMenuSlimView;
                this.SensorsViewMenuExpandView.Text = rs.SensorsViewMenuExpandView;
                
                //Home > Backup
                this.BackupGroup.TextLine1 = rs.BackupGroup;
                this.RibbonBackup.TextLine1 = rs.RibbonBackup;
                this.RibbonRestore.TextLine1 = rs.RibbonRestore;
                
                //Home > Wallpaper
                this.WallpaperGroup.TextLine1 = rs.WallpaperGroup;
                this.RibbonLoadWallpaper.TextLine1 = rs.RibbonLoadWallpaper;
                this.RibbonResetWallpaper.TextLine1 = rs.RibbonResetWallpaper;
                this.RibbonDisplayNames.TextLine1 = rs.RibbonDisplayNames;
                
                //Home > Import
                this.ImportGroup.TextLine1 = rs.ImportGroup;
                this.RibbonImportMobile.TextLine1 = rs.RibbonImportMobile;
                
                //Home > Export
                this.ExportGroup.TextLine1 = rs.ExportGroup;
                this.RibbonExportButton.TextLine1 = rs.RibbonExportButton;
                this.RibbonExportMenuExcel.Text = rs.RibbonExportMenuExcel;
                this.RibbonExportMenuCSV.Text = rs.RibbonExportMenuCSV;
                
                //Home > Print
                this.PrintGroup.TextLine1 = rs.PrintGroup;
                this.RibbonPrintButton.TextLine1 = rs.RibbonPrintButton;

                //Home > Alarm
                this.AlarmGroup.TextLine1 = rs.AlarmGroup;
                this.RibbonEmailAlarm.TextLine1 = rs.RibbonEmailAlarm;
                this.RibbonSMSAlarm.TextLine1 = rs.RibbonSMSAlarm;

                //Home > Contact & CFR
                this.ContactsCFRGroup.TextLine1 = rs.ContactsCFRGroup;
                this.RibbonManageContacts.TextLine1 = rs.RibbonManageContacts;
                this.RibbonManageAccess.TextLine1 = rs.RibbonManageAccess;
                this.RibbonAlarmReason.TextLine1 = rs.RibbonAlarmReason;

                //Settings > Options
                this.PreferencesGroup.TextLine1 = rs.PreferencesGroup;
                this.RibbonOptions.TextLine1 = rs.RibbonOptions;

                //Settings > Units
                this.RibbonUnits.TextLine1 = rs.RibbonUnits;
                this.RiboonMenuUnitsC.Text = rs.RiboonMenuUnitsC;
                this.RiboonMenuUnitsF.Text = rs.RiboonMenuUnitsF;

                //Settings > Language
                this.LanguageGroup.TextLine1 = rs.LanguageGroup;
                this.RibbonLanguage.TextLine1 = rs.RibbonLanguage;

                //Settings > Activation
                this.ActivationGroup.TextLine1 = rs.ActivationGroup;
                this.RibbonActivation.TextLine1 = rs.RibbonActivation;

                //Settings > Actions
                this.ActionsGroup.TextLine1 = rs.ActionsGroup;
                this.RibbonRunAll.TextLine1 = rs.RibbonRunAll;
                this.RibbonStopAll.TextLine1 = rs.RibbonStopAll;

                //Settings > Setup
                this.SettingsGroup.TextLine1 = rs.SettingsGroup;
                this.RibbonCalibration.TextLine1 = rs.RibbonCalibration;
                this.RibbonAutoSetup.TextLine1 = rs.RibbonAutoSetup;
                this.RibbonAutoSetupMenuOn.Text = rs.RibbonAutoSetupMenuOn;
                this.RibbonAutoSetupMenuOff.Text = rs.RibbonAutoSetupMenuOff;
                this.RibbonAddSetup.TextLine1 = rs.RibbonAddSetup;

                //Settings > Devices
                this.DevicesGroup.TextLine1 = rs.DevicesGroup;
                this.RibbonDetectDevices.TextLine1 = rs.RibbonDetectDevices;
                this.RibbonDefineSensors.TextLine1 = rs.RibbonDefineSensors;
                this.RibbonFirmwareUpdate.TextLine1 = rs.RibbonFirmwareUpdate;
                this.RibbonBluetooth.TextLine1 = rs.RibbonBluetooth;

                //Settings > DataNet
                this.DataNetGroup.TextLine1 = rs.DataNetGroup;
                this.RibbonRefreshNetwork.TextLine1 = rs.RibbonRefreshNetwork;
                this.RibbonShowNetworksPaths.TextLine1 = rs.RibbonShowNetworksPaths;
                this.RibbonMiniDataNetFilter.TextLine1 = rs.RibbonMiniDataNetFilter;

                //Settings > search
                this.SearchGroup.TextLine1 = rs.SearchGroup;
                this.RibbonSearchBox.Text = rs.RibbonSearchBox;
                // Holds the translated placeholder currently shown in the search box. It stays
                // empty when no translation is loaded.
                DefaultSearchBoxText = rs.RibbonSearchBox;
                this.RibbonSearchBox.TextChanged += RibbonSearchBox_TextChanged;

                //Analysis
                this.AnalysisGroup.TextLine1 = rs.AnalysisGroup;
                this.RibbonDewPoint.TextLine1 = rs.RibbonDewPoint;
                this.RibbonMKT.TextLine1 = rs.RibbonMKT;
                this.RibbonHistogram.TextLine1 = rs.RibbonHistogram;

                //pasteurization
                this.PasteurizationGroup.TextLine1 = rs.PasteurizationGroup;
                this.RibbonFunctionParams.TextLine1 = rs.RibbonFunctionParams;
                this.RibbonCalculateFO.TextLine1 = rs.RibbonCalculateFO;

                //Reports
                this.ReportsGroup.TextLine1 = rs.ReportsGroup;
                this.RibbonReportsManager.TextLine1 = rs.RibbonReportsManager;
                this.RibbonReportsBrowser.TextLine1 = rs.RibbonReportsBrowser;

                //guid
                this.GuideGroup.TextLine1 = rs.GuideGroup;
                this.RibbonUserGuide.TextLine1 = rs.RibbonUserGuide;

                //updates
                this.UpdatesGroup.TextLine1 = rs.UpdatesGroup;
                this.RibbonCheckUpdates.TextLine1 = rs.RibbonCheckUpdates;

                //support
                this.SupportGroup.TextLine1 = rs.SupportGroup;
                this.RibbonSupport.TextLine1 = rs.RibbonSupport;


                //about
                this.AboutGroup.TextLine1 = rs.AboutGroup;
                this.RibbonAbout.TextLine1 = rs.RibbonAbout;
                     
            }
            catch (Exception)
            {
            }
        }

        public static string ReadEmbeddedJsonFile(string resourceName)
        {
            Assembly assembly = Assembly.GetExecutingAssembly();
            var resources = assembly.GetManifestResourceNames(); //Print the name of the resources to Debug output.
            foreach (string s in resources)
                Console.WriteLine(s);

            // GetManifestResourceStream returns null for an unknown name, and the StreamReader
            // constructor then throws ArgumentNullException. The only caller shown relies on its
            // own catch for this.
            using (Stream stream = assembly.GetManifestResourceStream(resourceName))
            using (StreamReader reader = new StreamReader(stream))
            {
                return reader.ReadToEnd();
            }
        }

        /// <summary>
        /// Copies the map-label and network-path settings into the ribbon check states. Call it
        /// after either setting changes.
        /// </summary>
        private void UpdateRibbon()
        {
            RibbonDisplayNames.Checked = SettingsFile.BaseSettings.DisplayDeviceLabelOnMapView;
            RibbonShowNetworksPaths.Checked = SettingsFile.DataNetSettings.ShowNetworkPaths;
        }

        /// <summary>
        /// Each click flips the mute state. In audit mode the change is logged before the icon and
        /// sound are updated.
        /// </summary>
        private void MuteAlarmQATButton_Click(object sender, EventArgs e)
        {
            AlarmMuted = !AlarmMuted;
            if (AlarmMuted)
            {
                
                if(SettingsFile.BaseSettings.CFRMode)
                    SettingsFile.CFRDB.AddActionToDataBase(CFR.DataBaseActions.OtherActions, "", -1, "", SettingsFile.BaseSettings.GetString("MSG1801"));
                MuteAlramQATButton.Image = DataNetBase.Properties.Resources.muted;
                // Muting stops the sound at once, even while devices are still in alarm.
                PlayAlarm(false);
            }
            else
            {
                if(SettingsFile.BaseSettings.CFRMode)
                    SettingsFile.CFRDB.AddActionToDataBase(CFR.DataBaseActions.OtherActions, "", -1, "", SettingsFile.BaseSettings.GetString("MSG1802"));
                MuteAlramQATButton.Image = DataNetBase.Properties.Resources.unmuted;
                // Unmuting restarts the sound only while at least one device is in alarm.
                // Otherwise the alarm stays silent until a device alarms.
                PlayAlarm(MinimumOneDeviceIsInAlarmOn);
            }
        }

        private void BLuetoothQATButton_Click(object sender, EventArgs e)
        {
            OnRibbonBluetooth(sender, e);
        }

        private void GSMQATButton_Click(object sender, EventArgs e)
        {
            GSMDeviceToolStripMenuItem_Click(sender, e);
        }

        private void ReportBrowserQATButton_Click(object sender, EventArgs e)
        {
            OnRibbonReportsBrowser(sender, e);
        }

        private void ReportManagerQATButton_Click(object sender, EventArgs e)
        {
            OnRibbonReportsManager(sender, e);
        }

        private void EmailAlarmQATButton_Click(object sender, EventArgs e)
        {
            OnRibbonEmailAlarm(sender, e);
        }

        private void SaveQATButton_Click(object sender, EventArgs e)
        {
            OnRibbonSave(sender, e);
        }
        private void SMSAlarmQATButton_Click(object sender, EventArgs e)
        {
            OnRibbonSMSAlarm(sender, e);
        }

        private void MelvetiaQAButton_Click(object sender, EventArgs e)
        {
            // On .NET Framework, Process.Start with a URL goes through the shell and opens the
            // default browser.
            Process.Start("http://www.vendor.example");
        }

        private void OpenQATButton_Click(object sender, EventArgs e)
        {
            OnRibbonOpenData(sender, e);
        }

        private void RunALLQATButton_Click(object sender, EventArgs e)
        {
            OnRibbonRunAll(sender, e);
        }

        private void StopAllQATButton_Click(object sender, EventArgs e)
        {
            OnRibbonStopAll(sender, e);
        }

        #endregion

        /// <summary>
        /// Blocks the calling thread for 15 seconds (15000 ms). If this runs on the UI thread the
        /// window freezes for that long, so it belongs on a worker thread.
        /// </summary>
        private void StartDetecDeviceInDelay()
        {
            Thread.Sleep(AutoDetectDelayTimeInMili);
            DetectDevice(false);
        }

        private void serialNumber_Click(object sender, EventArgs e)
        {
            // Modal, so the main window is blocked until the generator dialog closes.
            m_SerialNumberGenerator.ShowDialog();
        }

        /// <summary>
        /// Callback given to the audit database. It can arrive on another thread, so it marshals to
        /// the UI thread. True hides the main form and its owned forms, and false shows them again.
        /// Windows not owned by this form are not affected.
        /// </summary>
        private void SoftwareTimedOut(bool TimedOut)
        {
            if (this.InvokeRequired)
            {
                BooleanCallBack BC = new BooleanCallBack(SoftwareTimedOut);
                // Invoke is synchronous, so the caller waits until the UI thread has changed the
                // visibility.
                this.Invoke(BC, new object[] { TimedOut });
            }
            else
            {
                SoftwareTimedOutMode = TimedOut;
                this.Visible = !TimedOut;
                foreach (Form form in this.OwnedForms)
                {
                    form.Visible = !TimedOut;
                }
            }
        }

        #endregion

    }

}
