namespace DataNetR3
{
    public partial class DataNetFormParent : Krypton.Toolkit.KryptonForm
    {
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataNetFormParent));
            this.Ribbon1 = new Krypton.Ribbon.KryptonRibbon();
            this.MelvetiaQAButton = new Krypton.Ribbon.KryptonRibbonQATButton();
            this.SaveQATButton = new Krypton.Ribbon.KryptonRibbonQATButton();
            this.OpenQATButton = new Krypton.Ribbon.KryptonRibbonQATButton();
            this.RunALLQATButton = new Krypton.Ribbon.KryptonRibbonQATButton();
            this.StopAllQATButton = new Krypton.Ribbon.KryptonRibbonQATButton();
            this.EmailAlarmQATButton = new Krypton.Ribbon.KryptonRibbonQATButton();
            this.SMSAlarmQATButton = new Krypton.Ribbon.KryptonRibbonQATButton();
            this.GSMQATButton = new Krypton.Ribbon.KryptonRibbonQATButton();
            this.ReportBrowserQATButton = new Krypton.Ribbon.KryptonRibbonQATButton();
            this.ReportManagerQATButton = new Krypton.Ribbon.KryptonRibbonQATButton();
            this.MuteAlramQATButton = new Krypton.Ribbon.KryptonRibbonQATButton();
            this.BLuetoothQATButton = new Krypton.Ribbon.KryptonRibbonQATButton();
            this.kryptonRibbonContext1 = new Krypton.Ribbon.KryptonRibbonContext();
            this.HomeTab = new Krypton.Ribbon.KryptonRibbonTab();
            this.FileGroup = new Krypton.Ribbon.KryptonRibbonGroup();
            this.kryptonRibbonGroupLines1 = new Krypton.Ribbon.KryptonRibbonGroupLines();
            this.RibbonOpenData = new Krypton.Ribbon.KryptonRibbonGroupButton();
            this.RibbonSaveProject = new Krypton.Ribbon.KryptonRibbonGroupButton();
            this.kryptonRibbonGroupLines4 = new Krypton.Ribbon.KryptonRibbonGroupLines();
            this.RibbonSave = new Krypton.Ribbon.KryptonRibbonGroupButton();
            this.RibbonOpenProject = new Krypton.Ribbon.KryptonRibbonGroupButton();
            this.ViewGroup = new Krypton.Ribbon.KryptonRibbonGroup();
            this.kryptonRibbonGroupLines33 = new Krypton.Ribbon.KryptonRibbonGroupLines();
            this.RibbonMapView = new Krypton.Ribbon.KryptonRibbonGroupButton();
            this.RibbonHistoryView = new Krypton.Ribbon.KryptonRibbonGroupButton();
            this.kryptonRibbonGroupLines34 = new Krypton.Ribbon.KryptonRibbonGroupLines();
            this.RibbonSensorsView = new Krypton.Ribbon.KryptonRibbonGroupButton();
            this.SensorsViewContextMenu = new Krypton.Toolkit.KryptonContextMenu();
            this.kryptonContextMenuItems2 = new Krypton.Toolkit.KryptonContextMenuItems();
            this.SensorsViewMenuSlimView = new Krypton.Toolkit.KryptonContextMenuItem();
            this.SensorsViewMenuExpandView = new Krypton.Toolkit.KryptonContextMenuItem();
            this.RibbonLockMapView = new Krypton.Ribbon.KryptonRibbonGroupButton();
            this.BackupGroup = new Krypton.Ribbon.KryptonRibbonGroup();
            this.kryptonRibbonGroupLines5 = new Krypton.Ribbon.KryptonRibbonGroupLines();
            this.RibbonBackup = new Krypton.Ribbon.KryptonRibbonGroupButton();
            this.RibbonRestore = new Krypton.Ribbon.KryptonRibbonGroupButton();
            this.WallpaperGroup = new Krypton.Ribbon.KryptonRibbonGroup();
            this.kryptonRibbonGroupLines7 = new Krypton.Ribbon.KryptonRibbonGroupLines();
            this.RibbonLoadWallpaper = new Krypton.Ribbon.KryptonRibbonGroupButton();
            this.RibbonResetWallpaper = new Krypton.Ribbon.KryptonRibbonGroupButton();
            this.kryptonRibbonGroupLines6 = new Krypton.Ribbon.KryptonRibbonGroupLines();
            this.RibbonDisplayNames = new Krypton.Ribbon.KryptonRibbonGroupButton();
            this.ImportGroup = new Krypton.Ribbon.KryptonRibbonGroup();
            this.kryptonRibbonGroupLines8 = new Krypton.Ribbon.KryptonRibbonGroupLines();
            this.RibbonImportMobile = new Krypton.Ribbon.KryptonRibbonGroupButton();
            this.ExportGroup = new Krypton.Ribbon.KryptonRibbonGroup();
            this.kryptonRibbonGroupLines9 = new Krypton.Ribbon.KryptonRibbonGroupLines();
            this.RibbonExportButton = new Krypton.Ribbon.KryptonRibbonGroupButton();
            this.RibbonExportContextMenu = new Krypton.Toolkit.KryptonContextMenu();
            this.kryptonContextMenuItems6 = new Krypton.Toolkit.KryptonContextMenuItems();
            this.RibbonExportMenuExcel = new Krypton.Toolkit.KryptonContextMenuItem();
            this.RibbonExportMenuCSV = new Krypton.Toolkit.KryptonContextMenuItem();
            this.PrintGroup = new Krypton.Ribbon.KryptonRibbonGroup();
            this.kryptonRibbonGroupLines10 = new Krypton.Ribbon.KryptonRibbonGroupLines();
            this.RibbonPrintButton = new Krypton.Ribbon.KryptonRibbonGroupButton();
            this.SeetingsTab = new Krypton.Ribbon.KryptonRibbonTab();
            this.AlarmGroup = new Krypton.Ribbon.KryptonRibbonGroup();
            this.kryptonRibbonGroupLines13 = new Krypton.Ribbon.KryptonRibbonGroupLines();
            this.RibbonEmailAlarm = new Krypton.Ribbon.KryptonRibbonGroupButton();
            this.RibbonSMSAlarm = new Krypton.Ribbon.KryptonRibbonGroupButton();
            this.ContactsCFRGroup = new Krypton.Ribbon.KryptonRibbonGroup();
            this.kryptonRibbonGroupLines14 = new Krypton.Ribbon.KryptonRibbonGroupLines();
            this.RibbonManageContacts = new Krypton.Ribbon.KryptonRibbonGroupButton();
            this.RibbonManageAccess = new Krypton.Ribbon.KryptonRibbonGroupButton();
            this.kryptonRibbonGroupLines11 = new Krypton.Ribbon.KryptonRibbonGroupLines();
            this.RibbonAlarmReason = new Krypton.Ribbon.KryptonRibbonGroupButton();
            this.PreferencesGroup = new Krypton.Ribbon.KryptonRibbonGroup();
            this.kryptonRibbonGroupLines15 = new Krypton.Ribbon.KryptonRibbonGroupLines();
            this.RibbonOptions = new Krypton.Ribbon.KryptonRibbonGroupButton();
            this.RibbonUnits = new Krypton.Ribbon.KryptonRibbonGroupButton();
            this.UnitsContectMenu = new Krypton.Toolkit.KryptonContextMenu();
            this.kryptonContextMenuItems3 = new Krypton.Toolkit.KryptonContextMenuItems();
            this.RiboonMenuUnitsC = new Krypton.Toolkit.KryptonContextMenuItem();
            this.RiboonMenuUnitsF = new Krypton.Toolkit.KryptonContextMenuItem();
            this.LanguageGroup = new Krypton.Ribbon.KryptonRibbonGroup();
            this.kryptonRibbonGroupLines16 = new Krypton.Ribbon.KryptonRibbonGroupLines();
            this.RibbonLanguage = new Krypton.Ribbon.KryptonRibbonGroupButton();
            this.ActivationGroup = new Krypton.Ribbon.KryptonRibbonGroup();
            this.kryptonRibbonGroupLines17 = new Krypton.Ribbon.KryptonRibbonGroupLines();
            this.RibbonActivation = new Krypton.Ribbon.KryptonRibbonGroupButton();
            this.DevicesTab = new Krypton.Ribbon.KryptonRibbonTab();
            this.ActionsGroup = new Krypton.Ribbon.KryptonRibbonGroup();
            this.kryptonRibbonGroupLines3 = new Krypton.Ribbon.KryptonRibbonGroupLines();
            this.RibbonRunAll = new Krypton.Ribbon.KryptonRibbonGroupButton();
            this.RibbonStopAll = new Krypton.Ribbon.KryptonRibbonGroupButton();
            this.SettingsGroup = new Krypton.Ribbon.KryptonRibbonGroup();
            this.kryptonRibbonGroupLines18 = new Krypton.Ribbon.KryptonRibbonGroupLines();
            this.RibbonCalibration = new Krypton.Ribbon.KryptonRibbonGroupButton();
            this.kryptonRibbonGroupLines22 = new Krypton.Ribbon.KryptonRibbonGroupLines();
            this.RibbonAutoSetup = new Krypton.Ribbon.KryptonRibbonGroupButton();
            this.AutoSetupContextMenu = new Krypton.Toolkit.KryptonContextMenu();
            this.kryptonContextMenuItems9 = new Krypton.Toolkit.KryptonContextMenuItems();
            this.RibbonAutoSetupMenuOn = new Krypton.Toolkit.KryptonContextMenuItem();
            this.RibbonAutoSetupMenuOff = new Krypton.Toolkit.KryptonContextMenuItem();
            this.RibbonAddSetup = new Krypton.Ribbon.KryptonRibbonGroupButton();
            this.DevicesGroup = new Krypton.Ribbon.KryptonRibbonGroup();
            this.kryptonRibbonGroupLines19 = new Krypton.Ribbon.KryptonRibbonGroupLines();
            this.RibbonDetectDevices = new Krypton.Ribbon.KryptonRibbonGroupButton();
            this.RibbonDefineSensors = new Krypton.Ribbon.KryptonRibbonGroupButton();
            this.kryptonRibbonGroupLines23 = new Krypton.Ribbon.KryptonRibbonGroupLines();
            this.RibbonFirmwareUpdate = new Krypton.Ribbon.KryptonRibbonGroupButton();
            this.RibbonBluetooth = new Krypton.Ribbon.KryptonRibbonGroupButton();
            this.DataNetGroup = new Krypton.Ribbon.KryptonRibbonGroup();
            this.kryptonRibbonGroupLines20 = new Krypton.Ribbon.KryptonRibbonGroupLines();
            this.RibbonRefreshNetwork = new Krypton.Ribbon.KryptonRibbonGroupButton();
            this.RibbonShowNetworksPaths = new Krypton.Ribbon.KryptonRibbonGroupButton();
            this.kryptonRibbonGroupLines24 = new Krypton.Ribbon.KryptonRibbonGroupLines();
            this.RibbonMiniDataNetFilter = new Krypton.Ribbon.KryptonRibbonGroupButton();
            this.SearchGroup = new Krypton.Ribbon.KryptonRibbonGroup();
            this.RibbonSearchGroup = new Krypton.Ribbon.KryptonRibbonGroupLines();
            this.RibbonSearchBox = new Krypton.Ribbon.KryptonRibbonGroupTextBox();
            this.kryptonRibbonGroupLines2 = new Krypton.Ribbon.KryptonRibbonGroupLines();
            this.RibbonSearch = new Krypton.Ribbon.KryptonRibbonGroupButton();
            this.AnalysisTab = new Krypton.Ribbon.KryptonRibbonTab();
            this.AnalysisGroup = new Krypton.Ribbon.KryptonRibbonGroup();
            this.kryptonRibbonGroupLines25 = new Krypton.Ribbon.KryptonRibbonGroupLines();
            this.RibbonDewPoint = new Krypton.Ribbon.KryptonRibbonGroupButton();
            this.RibbonMKT = new Krypton.Ribbon.KryptonRibbonGroupButton();
            this.kryptonRibbonGroupLines28 = new Krypton.Ribbon.KryptonRibbonGroupLines();
            this.RibbonHistogram = new Krypton.Ribbon.KryptonRibbonGroupButton();
            this.PasteurizationGroup = new Krypton.Ribbon.KryptonRibbonGroup();
            this.kryptonRibbonGroupLines26 = new Krypton.Ribbon.KryptonRibbonGroupLines();
            this.RibbonFunctionParams = new Krypton.Ribbon.KryptonRibbonGroupButton();
            this.RibbonCalculateFO = new Krypton.Ribbon.KryptonRibbonGroupButton();
            this.ReportsGroup = new Krypton.Ribbon.KryptonRibbonGroup();
            this.kryptonRibbonGroupLines27 = new Krypton.Ribbon.KryptonRibbonGroupLines();
            this.RibbonReportsManager = new Krypton.Ribbon.KryptonRibbonGroupButton();
            this.RibbonReportsBrowser = new Krypton.Ribbon.KryptonRibbonGroupButton();
            this.HelpTab = new Krypton.Ribbon.KryptonRibbonTab();
            this.GuideGroup = new Krypton.Ribbon.KryptonRibbonGroup();
            this.kryptonRibbonGroupLines29 = new Krypton.Ribbon.KryptonRibbonGroupLines();
            this.RibbonUserGuide = new Krypton.Ribbon.KryptonRibbonGroupButton();
            this.UpdatesGroup = new Krypton.Ribbon.KryptonRibbonGroup();
            this.kryptonRibbonGroupLines30 = new Krypton.Ribbon.KryptonRibbonGroupLines();
            this.RibbonCheckUpdates = new Krypton.Ribbon.KryptonRibbonGroupButton();
            this.SupportGroup = new Krypton.Ribbon.KryptonRibbonGroup();
            this.kryptonRibbonGroupLines31 = new Krypton.Ribbon.KryptonRibbonGroupLines();
            this.RibbonSupport = new Krypton.Ribbon.KryptonRibbonGroupButton();
            this.AboutGroup = new Krypton.Ribbon.KryptonRibbonGroup();
            this.kryptonRibbonGroupLines32 = new Krypton.Ribbon.KryptonRibbonGroupLines();
            this.RibbonAbout = new Krypton.Ribbon.KryptonRibbonGroupButton();
            this.RibbonProductionTab = new Krypton.Ribbon.KryptonRibbonTab();
            this.kryptonRibbonGroupProduction = new Krypton.Ribbon.KryptonRibbonGroup();
            this.kryptonRibbonGroupLines12 = new Krypton.Ribbon.KryptonRibbonGroupLines();
            this.RibbonFirmwareWrapper = new Krypton.Ribbon.KryptonRibbonGroupButton();
            this.RibbonProductionVewReports = new Krypton.Ribbon.KryptonRibbonGroupButton();
            this.kryptonRibbonGroupLines21 = new Krypton.Ribbon.KryptonRibbonGroupLines();
            this.RibbonDebugButtonsSettings = new Krypton.Ribbon.KryptonRibbonGroupButton();
            this.RibbonResistorValue = new Krypton.Ribbon.KryptonRibbonGroupButton();
            this.kryptonRibbonGroupLines35 = new Krypton.Ribbon.KryptonRibbonGroupLines();
            this.RibbonAutoCorrectSampleTime = new Krypton.Ribbon.KryptonRibbonGroupButton();
            this.kryptonRibbonGroupButton5 = new Krypton.Ribbon.KryptonRibbonGroupButton();
            this.MainFormKryptonPalette = new Krypton.Toolkit.KryptonCustomPaletteBase(this.components);
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.fileMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.OpenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.OpenProjectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.SaveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.SaveProjectAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.BackupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.RestoreToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.printToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.printPreviewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.printSetupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.LogOffToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolsMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.DefineSensorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ChangeSensorViewModeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.LockMapViewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.optionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ManageContactsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.EmailAlarmNotificationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.SMSAlarmNotificationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.UpdateCenterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.AddAlarmReasonToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.importFromMobileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.toolBarToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statusBarToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.DataNetNetworkToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ShowAllNetworkPathsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.RefreshAllNetworkConnectionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.DeviceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.DetectDeviceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.StopAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.RunAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.autosetupModeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addSetupFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.noneSetupFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator12 = new System.Windows.Forms.ToolStripSeparator();
            this.SpecialDevicesStripSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.CoolTrakToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.bluetoothDevicesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.AnalysisToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.DewPointToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.MKTToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.FOPasteurizationMainToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.FunctionsParametersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.FOPasteurizationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.HistogramToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.ExportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ExportToExcelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ExportToCSVToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ReportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ReportProfileSetupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ReportBrowserToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.productionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.DebugButtonsSettingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.FirmwareWrapperToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.resistorValueConverterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.autocorrectSampleTimeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.contentsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.CheckForUpdatesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.languageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.indexToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.searchToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.RegisterMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewReportsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.toolStripProgressBar = new System.Windows.Forms.ToolStripProgressBar();
            this.DataNetStatusConsole = new System.Windows.Forms.ToolStripStatusLabel();
            this.TransmissionStrengthLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.TransmissionStrengthLowLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.TransmissionStrengthMediumLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.TransmissionStrengthHighLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.AlarmColorsLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.AlarmLowLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.AlarmPreLowLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.AlarmNormalLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.AlarmPreHighLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.AlarmHighLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.ToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.mySaveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.myOpenFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.TaskbarIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.Worker = new System.ComponentModel.BackgroundWorker();
            this.ftpInst = new EnterpriseDT.Net.Ftp.FTPConnection(this.components);
            this.kryptonRibbonGroupButton9 = new Krypton.Ribbon.KryptonRibbonGroupButton();
            this.kryptonContextMenuItems1 = new Krypton.Toolkit.KryptonContextMenuItems();
            this.kryptonContextMenuItems4 = new Krypton.Toolkit.KryptonContextMenuItems();
            this.kryptonContextMenuItems5 = new Krypton.Toolkit.KryptonContextMenuItems();
            this.kryptonContextMenuItems7 = new Krypton.Toolkit.KryptonContextMenuItems();
            this.kryptonContextMenuItems8 = new Krypton.Toolkit.KryptonContextMenuItems();
            this.kryptonContextMenuCheckBox1 = new Krypton.Toolkit.KryptonContextMenuCheckBox();
            this.kryptonContextMenuItems10 = new Krypton.Toolkit.KryptonContextMenuItems();
            ((System.ComponentModel.ISupportInitialize)(this.Ribbon1)).BeginInit();
            this.menuStrip.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // Ribbon1
            // 
            this.Ribbon1.InDesignHelperMode = true;
            this.Ribbon1.Name = "Ribbon1";
            this.Ribbon1.PaletteMode = Krypton.Toolkit.PaletteMode.Global;
            this.Ribbon1.QATButtons.AddRange(new System.ComponentModel.Component[] {
            this.MelvetiaQAButton,
            this.SaveQATButton,
            this.OpenQATButton,
            this.RunALLQATButton,
            this.StopAllQATButton,
            this.EmailAlarmQATButton,
            this.SMSAlarmQATButton,
            this.GSMQATButton,
            this.ReportBrowserQATButton,
            this.ReportManagerQATButton,
            this.MuteAlramQATButton,
            this.BLuetoothQATButton});
            this.Ribbon1.QATUserChange = false;
            this.Ribbon1.RibbonContexts.AddRange(new Krypton.Ribbon.KryptonRibbonContext[] {
            this.kryptonRibbonContext1});
            this.Ribbon1.RibbonFileAppButton.AppButtonVisible = false;
            this.Ribbon1.RibbonFileAppButton.FormCloseBoxVisible = true;
            this.Ribbon1.RibbonStyles.BackInactiveStyle = (Krypton.Toolkit.PaletteBackStyle)19;
            this.Ribbon1.RibbonStyles.BackStyle = (Krypton.Toolkit.PaletteBackStyle)47;
            this.Ribbon1.RibbonTabs.AddRange(new Krypton.Ribbon.KryptonRibbonTab[] {
            this.HomeTab,
            this.SeetingsTab,
            this.DevicesTab,
            this.AnalysisTab,
            this.HelpTab,
            this.RibbonProductionTab});
            this.Ribbon1.SelectedTab = this.HomeTab;
            this.Ribbon1.ShowMinimizeButton = false;
            resources.ApplyResources(this.Ribbon1, "Ribbon1");
            this.Ribbon1.StateCommon.RibbonGeneral.GroupDialogDark = System.Drawing.Color.White;
            this.Ribbon1.StateCommon.RibbonGeneral.GroupDialogLight = System.Drawing.Color.White;
            this.Ribbon1.StateCommon.RibbonGeneral.GroupSeparatorDark = System.Drawing.Color.White;
            this.Ribbon1.StateCommon.RibbonGeneral.GroupSeparatorLight = System.Drawing.Color.White;
            this.Ribbon1.StateCommon.RibbonGeneral.QATButtonDarkColor = System.Drawing.Color.White;
            this.Ribbon1.StateCommon.RibbonGeneral.QATButtonLightColor = System.Drawing.Color.White;
            this.Ribbon1.StateCommon.RibbonGeneral.RibbonShape = (Krypton.Toolkit.PaletteRibbonShape)2;
            this.Ribbon1.StateCommon.RibbonGeneral.TabRowBackgroundGradientFirstColor = System.Drawing.Color.White;
            this.Ribbon1.StateCommon.RibbonGeneral.TabRowBackgroundGradientRaftingDarkColor = System.Drawing.Color.White;
            this.Ribbon1.StateCommon.RibbonGeneral.TabRowBackgroundGradientRaftingLightColor = System.Drawing.Color.White;
            this.Ribbon1.StateCommon.RibbonGeneral.TabRowBackgroundSolidColor = System.Drawing.Color.White;
            this.Ribbon1.StateCommon.RibbonGeneral.TextFont = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            this.Ribbon1.StateCommon.RibbonGroupBackArea.BackColor1 = System.Drawing.Color.White;
            this.Ribbon1.StateCommon.RibbonGroupBackArea.BackColor2 = System.Drawing.Color.White;
            this.Ribbon1.StateCommon.RibbonGroupBackArea.BackColor3 = System.Drawing.Color.White;
            this.Ribbon1.StateCommon.RibbonGroupBackArea.BackColor4 = System.Drawing.Color.White;
            this.Ribbon1.StateCommon.RibbonGroupBackArea.BackColor5 = System.Drawing.Color.White;
            this.Ribbon1.StateCommon.RibbonTab.BackColor1 = System.Drawing.Color.White;
            this.Ribbon1.StateCommon.RibbonTab.BackColor2 = System.Drawing.Color.White;
            this.Ribbon1.StateCommon.RibbonTab.BackColor3 = System.Drawing.Color.White;
            this.Ribbon1.StateCommon.RibbonTab.BackColor4 = System.Drawing.Color.FromArgb(((int)(((byte)(2)))), ((int)(((byte)(95)))), ((int)(((byte)(172)))));
            this.Ribbon1.StateCommon.RibbonTab.BackColor5 = System.Drawing.Color.White;
            this.Ribbon1.StateCommon.RibbonTab.TextColor = System.Drawing.Color.Empty;
            this.Ribbon1.StateNormal.RibbonGroupArea.BackColor1 = System.Drawing.Color.White;
            this.Ribbon1.StateNormal.RibbonGroupArea.BackColor2 = System.Drawing.Color.White;
            this.Ribbon1.StateNormal.RibbonGroupArea.BackColor3 = System.Drawing.Color.White;
            this.Ribbon1.StateNormal.RibbonGroupArea.BackColor4 = System.Drawing.Color.White;
            this.Ribbon1.StateNormal.RibbonGroupArea.BackColor5 = System.Drawing.Color.White;
            this.Ribbon1.StateTracking.RibbonTab.BackColor1 = System.Drawing.Color.FromArgb(((int)(((byte)(2)))), ((int)(((byte)(95)))), ((int)(((byte)(172)))));
            this.Ribbon1.StateTracking.RibbonTab.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(2)))), ((int)(((byte)(95)))), ((int)(((byte)(172)))));
            this.Ribbon1.StateTracking.RibbonTab.BackColor3 = System.Drawing.Color.FromArgb(((int)(((byte)(2)))), ((int)(((byte)(95)))), ((int)(((byte)(172)))));
            this.Ribbon1.StateTracking.RibbonTab.BackColor4 = System.Drawing.Color.FromArgb(((int)(((byte)(2)))), ((int)(((byte)(95)))), ((int)(((byte)(172)))));
            this.Ribbon1.StateTracking.RibbonTab.BackColor5 = System.Drawing.Color.Empty;
            this.Ribbon1.StateTracking.RibbonTab.TextColor = System.Drawing.Color.White;
            this.Ribbon1.MinimizedModeChanged += new System.EventHandler(this.OnMinimizedModeChanged);
            // 
            // MelvetiaQAButton
            // 
            resources.ApplyResources(this.MelvetiaQAButton, "MelvetiaQAButton");
            // 
            // SaveQATButton
            // 
            resources.ApplyResources(this.SaveQATButton, "SaveQATButton");
            // 
            // OpenQATButton
            // 
            resources.ApplyResources(this.OpenQATButton, "OpenQATButton");
            // 
            // RunALLQATButton
            // 
            resources.ApplyResources(this.RunALLQATButton, "RunALLQATButton");
            // 
            // StopAllQATButton
            // 
            resources.ApplyResources(this.StopAllQATButton, "StopAllQATButton");
            // 
            // EmailAlarmQATButton
            // 
            resources.ApplyResources(this.EmailAlarmQATButton, "EmailAlarmQATButton");
            // 
            // SMSAlarmQATButton
            // 
            resources.ApplyResources(this.SMSAlarmQATButton, "SMSAlarmQATButton");
            // 
            // GSMQATButton
            // 
            resources.ApplyResources(this.GSMQATButton, "GSMQATButton");
            // 
            // ReportBrowserQATButton
            // 
            resources.ApplyResources(this.ReportBrowserQATButton, "ReportBrowserQATButton");
            // 
            // ReportManagerQATButton
            // 
            resources.ApplyResources(this.ReportManagerQATButton, "ReportManagerQATButton");
            // 
            // MuteAlramQATButton
            // 
            resources.ApplyResources(this.MuteAlramQATButton, "MuteAlramQATButton");
            // 
            // BLuetoothQATButton
            // 
            resources.ApplyResources(this.BLuetoothQATButton, "BLuetoothQATButton");
            // 
            // kryptonRibbonContext1
            // 
            resources.ApplyResources(this.kryptonRibbonContext1, "kryptonRibbonContext1");
            // 
            // HomeTab
            // 
            this.HomeTab.Groups.AddRange(new Krypton.Ribbon.KryptonRibbonGroup[] {
            this.FileGroup,
            this.ViewGroup,
            this.BackupGroup,
            this.WallpaperGroup,
            this.ImportGroup,
            this.ExportGroup,
            this.PrintGroup});
            resources.ApplyResources(this.HomeTab, "HomeTab");
            // 
            // FileGroup
            // 
            this.FileGroup.Items.AddRange(new Krypton.Ribbon.KryptonRibbonGroupContainer[] {
            this.kryptonRibbonGroupLines1,
            this.kryptonRibbonGroupLines4});
            resources.ApplyResources(this.FileGroup, "FileGroup");
            // 
            // kryptonRibbonGroupLines1
            // 
            this.kryptonRibbonGroupLines1.Items.AddRange(new Krypton.Ribbon.KryptonRibbonGroupItem[] {
            this.RibbonOpenData,
            this.RibbonSaveProject});
            // 
            // RibbonOpenData
            // 
            resources.ApplyResources(this.RibbonOpenData, "RibbonOpenData");
            this.RibbonOpenData.Click += new System.EventHandler(this.OnRibbonOpenData);
            // 
            // RibbonSaveProject
            // 
            resources.ApplyResources(this.RibbonSaveProject, "RibbonSaveProject");
            this.RibbonSaveProject.Click += new System.EventHandler(this.OnRibbonSaveProject);
            // 
            // kryptonRibbonGroupLines4
            // 
            this.kryptonRibbonGroupLines4.Items.AddRange(new Krypton.Ribbon.KryptonRibbonGroupItem[] {
            this.RibbonSave,
            this.RibbonOpenProject});
            // 
            // RibbonSave
            // 
            resources.ApplyResources(this.RibbonSave, "RibbonSave");
            this.RibbonSave.Click += new System.EventHandler(this.OnRibbonSave);
            // 
            // RibbonOpenProject
            // 
            resources.ApplyResources(this.RibbonOpenProject, "RibbonOpenProject");
            this.RibbonOpenProject.Click += new System.EventHandler(this.OnRibbonOpenProject);
            // 
            // ViewGroup
            // 
            this.ViewGroup.Items.AddRange(new Krypton.Ribbon.KryptonRibbonGroupContainer[] {
            this.kryptonRibbonGroupLines33,
            this.kryptonRibbonGroupLines34});
            resources.ApplyResources(this.ViewGroup, "ViewGroup");
            // 
            // kryptonRibbonGroupLines33
            // 
            this.kryptonRibbonGroupLines33.Items.AddRange(new Krypton.Ribbon.KryptonRibbonGroupItem[] {
            this.RibbonMapView,
            this.RibbonHistoryView});
            // 
            // RibbonMapView
            // 
            resources.ApplyResources(this.RibbonMapView, "RibbonMapView");
            this.RibbonMapView.Click += new System.EventHandler(this.OnRibbonMapView);
            // 
            // RibbonHistoryView
            // 
            resources.ApplyResources(this.RibbonHistoryView, "RibbonHistoryView");
            this.RibbonHistoryView.Click += new System.EventHandler(this.OnRibbonHistoryView);
            // 
            // kryptonRibbonGroupLines34
            // 
            this.kryptonRibbonGroupLines34.Items.AddRange(new Krypton.Ribbon.KryptonRibbonGroupItem[] {
            this.RibbonSensorsView,
            this.RibbonLockMapView});
            // 
            // RibbonSensorsView
            // 
            this.RibbonSensorsView.ButtonType = Krypton.Ribbon.GroupButtonType.Split;
            resources.ApplyResources(this.RibbonSensorsView, "RibbonSensorsView");
            this.RibbonSensorsView.KryptonContextMenu = this.SensorsViewContextMenu;
            this.RibbonSensorsView.Click += new System.EventHandler(this.OnRibbonSensorsView);
            // 
            // SensorsViewContextMenu
            // 
            this.SensorsViewContextMenu.Items.AddRange(new Krypton.Toolkit.KryptonContextMenuItemBase[] {
            this.kryptonContextMenuItems2});
            this.SensorsViewContextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.kryptonContextMenu1_Opening);
            // 
            // kryptonContextMenuItems2
            // 
            this.kryptonContextMenuItems2.Items.AddRange(new Krypton.Toolkit.KryptonContextMenuItemBase[] {
            this.SensorsViewMenuSlimView,
            this.SensorsViewMenuExpandView});
            this.kryptonContextMenuItems2.Text = "";
            // 
            // SensorsViewMenuSlimView
            // 
            this.SensorsViewMenuSlimView.Tag = "RibbonSensorsViewSlimView";
            resources.ApplyResources(this.SensorsViewMenuSlimView, "SensorsViewMenuSlimView");
            // 
            // SensorsViewMenuExpandView
            // 
            this.SensorsViewMenuExpandView.Tag = "RibbonSensorsViewExpandView";
            resources.ApplyResources(this.SensorsViewMenuExpandView, "SensorsViewMenuExpandView");
            // 
            // RibbonLockMapView
            // 
            this.RibbonLockMapView.ButtonType = Krypton.Ribbon.GroupButtonType.Check;
            resources.ApplyResources(this.RibbonLockMapView, "RibbonLockMapView");
            this.RibbonLockMapView.Click += new System.EventHandler(this.OnRibbonLockMapView);
            // 
            // BackupGroup
            // 
            this.BackupGroup.Items.AddRange(new Krypton.Ribbon.KryptonRibbonGroupContainer[] {
            this.kryptonRibbonGroupLines5});
            resources.ApplyResources(this.BackupGroup, "BackupGroup");
            // 
            // kryptonRibbonGroupLines5
            // 
            this.kryptonRibbonGroupLines5.Items.AddRange(new Krypton.Ribbon.KryptonRibbonGroupItem[] {
            this.RibbonBackup,
            this.RibbonRestore});
            // 
            // RibbonBackup
            // 
            resources.ApplyResources(this.RibbonBackup, "RibbonBackup");
            this.RibbonBackup.Click += new System.EventHandler(this.OnRibbonBackup);
            // 
            // RibbonRestore
            // 
            resources.ApplyResources(this.RibbonRestore, "RibbonRestore");
            this.RibbonRestore.Click += new System.EventHandler(this.OnRibbonRestore);
            // 
            // WallpaperGroup
            // 
            this.WallpaperGroup.Items.AddRange(new Krypton.Ribbon.KryptonRibbonGroupContainer[] {
            this.kryptonRibbonGroupLines7,
            this.kryptonRibbonGroupLines6});
            resources.ApplyResources(this.WallpaperGroup, "WallpaperGroup");
            // 
            // kryptonRibbonGroupLines7
            // 
            this.kryptonRibbonGroupLines7.Items.AddRange(new Krypton.Ribbon.KryptonRibbonGroupItem[] {
            this.RibbonLoadWallpaper,
            this.RibbonResetWallpaper});
            // 
            // RibbonLoadWallpaper
            // 
            resources.ApplyResources(this.RibbonLoadWallpaper, "RibbonLoadWallpaper");
            this.RibbonLoadWallpaper.Click += new System.EventHandler(this.OnRibbonLoadWallpaper);
            // 
            // RibbonResetWallpaper
            // 
            resources.ApplyResources(this.RibbonResetWallpaper, "RibbonResetWallpaper");
            this.RibbonResetWallpaper.Click += new System.EventHandler(this.OnRibbonResetWallpaper);
            // 
            // kryptonRibbonGroupLines6
            // 
            this.kryptonRibbonGroupLines6.Items.AddRange(new Krypton.Ribbon.KryptonRibbonGroupItem[] {
            this.RibbonDisplayNames});
            // 
            // RibbonDisplayNames
            // 
            this.RibbonDisplayNames.ButtonType = Krypton.Ribbon.GroupButtonType.Check;
            resources.ApplyResources(this.RibbonDisplayNames, "RibbonDisplayNames");
            this.RibbonDisplayNames.Click += new System.EventHandler(this.OnRibbonDisplayNames);
            // 
            // ImportGroup
            // 
            this.ImportGroup.Items.AddRange(new Krypton.Ribbon.KryptonRibbonGroupContainer[] {
            this.kryptonRibbonGroupLines8});
            resources.ApplyResources(this.ImportGroup, "ImportGroup");
            // 
            // kryptonRibbonGroupLines8
            // 
            this.kryptonRibbonGroupLines8.Items.AddRange(new Krypton.Ribbon.KryptonRibbonGroupItem[] {
            this.RibbonImportMobile});
            // 
            // RibbonImportMobile
            // 
            resources.ApplyResources(this.RibbonImportMobile, "RibbonImportMobile");
            this.RibbonImportMobile.Click += new System.EventHandler(this.OnRibbonImportMobile);
            // 
            // ExportGroup
            // 
            this.ExportGroup.Items.AddRange(new Krypton.Ribbon.KryptonRibbonGroupContainer[] {
            this.kryptonRibbonGroupLines9});
            resources.ApplyResources(this.ExportGroup, "ExportGroup");
            // 
            // kryptonRibbonGroupLines9
            // 
            this.kryptonRibbonGroupLines9.Items.AddRange(new Krypton.Ribbon.KryptonRibbonGroupItem[] {
            this.RibbonExportButton});
            // 
            // RibbonExportButton
            // 
            this.RibbonExportButton.ButtonType = Krypton.Ribbon.GroupButtonType.DropDown;
            resources.ApplyResources(this.RibbonExportButton, "RibbonExportButton");
            this.RibbonExportButton.KryptonContextMenu = this.RibbonExportContextMenu;
            this.RibbonExportButton.Click += new System.EventHandler(this.OnRibbonExportButton_Click);
            // 
            // RibbonExportContextMenu
            // 
            this.RibbonExportContextMenu.Items.AddRange(new Krypton.Toolkit.KryptonContextMenuItemBase[] {
            this.kryptonContextMenuItems6});
            // 
            // kryptonContextMenuItems6
            // 
            this.kryptonContextMenuItems6.Items.AddRange(new Krypton.Toolkit.KryptonContextMenuItemBase[] {
            this.RibbonExportMenuExcel,
            this.RibbonExportMenuCSV});
            this.kryptonContextMenuItems6.Text = "";
            // 
            // RibbonExportMenuExcel
            // 
            this.RibbonExportMenuExcel.Tag = "RibbonExportToExcel";
            resources.ApplyResources(this.RibbonExportMenuExcel, "RibbonExportMenuExcel");
            // 
            // RibbonExportMenuCSV
            // 
            this.RibbonExportMenuCSV.CheckOnClick = true;
            this.RibbonExportMenuCSV.Tag = "RibbonExportToCSV";
            resources.ApplyResources(this.RibbonExportMenuCSV, "RibbonExportMenuCSV");
            // 
            // PrintGroup
            // 
            this.PrintGroup.Items.AddRange(new Krypton.Ribbon.KryptonRibbonGroupContainer[] {
            this.kryptonRibbonGroupLines10});
            resources.ApplyResources(this.PrintGroup, "PrintGroup");
            // 
            // kryptonRibbonGroupLines10
            // 
            this.kryptonRibbonGroupLines10.Items.AddRange(new Krypton.Ribbon.KryptonRibbonGroupItem[] {
            this.RibbonPrintButton});
            // 
            // RibbonPrintButton
            // 
            resources.ApplyResources(this.RibbonPrintButton, "RibbonPrintButton");
            this.RibbonPrintButton.Click += new System.EventHandler(this.OnRibbonPrintButton);
            // 
            // SeetingsTab
            // 
            this.SeetingsTab.Groups.AddRange(new Krypton.Ribbon.KryptonRibbonGroup[] {
            this.AlarmGroup,
            this.ContactsCFRGroup,
            this.PreferencesGroup,
            this.LanguageGroup,
            this.ActivationGroup});
            resources.ApplyResources(this.SeetingsTab, "SeetingsTab");
            // 
            // AlarmGroup
            // 
            this.AlarmGroup.Items.AddRange(new Krypton.Ribbon.KryptonRibbonGroupContainer[] {
            this.kryptonRibbonGroupLines13});
            resources.ApplyResources(this.AlarmGroup, "AlarmGroup");
            // 
            // kryptonRibbonGroupLines13
            // 
            this.kryptonRibbonGroupLines13.Items.AddRange(new Krypton.Ribbon.KryptonRibbonGroupItem[] {
            this.RibbonEmailAlarm,
            this.RibbonSMSAlarm});
            // 
            // RibbonEmailAlarm
            // 
            resources.ApplyResources(this.RibbonEmailAlarm, "RibbonEmailAlarm");
            this.RibbonEmailAlarm.Click += new System.EventHandler(this.OnRibbonEmailAlarm);
            // 
            // RibbonSMSAlarm
            // 
            resources.ApplyResources(this.RibbonSMSAlarm, "RibbonSMSAlarm");
            this.RibbonSMSAlarm.Click += new System.EventHandler(this.OnRibbonSMSAlarm);
            // 
            // ContactsCFRGroup
            // 
            this.ContactsCFRGroup.Items.AddRange(new Krypton.Ribbon.KryptonRibbonGroupContainer[] {
            this.kryptonRibbonGroupLines14,
            this.kryptonRibbonGroupLines11});
            resources.ApplyResources(this.ContactsCFRGroup, "ContactsCFRGroup");
            // 
            // kryptonRibbonGroupLines14
            // 
            this.kryptonRibbonGroupLines14.Items.AddRange(new Krypton.Ribbon.KryptonRibbonGroupItem[] {
            this.RibbonManageContacts,
            this.RibbonManageAccess});
            // 
            // RibbonManageContacts
            // 
            resources.ApplyResources(this.RibbonManageContacts, "RibbonManageContacts");
            this.RibbonManageContacts.Click += new System.EventHandler(this.OnRibbonManageContacts);
            // 
            // RibbonManageAccess
            // 
            resources.ApplyResources(this.RibbonManageAccess, "RibbonManageAccess");
            this.RibbonManageAccess.Click += new System.EventHandler(this.OnRibbonManageAccess);
            // 
            // kryptonRibbonGroupLines11
            // 
            this.kryptonRibbonGroupLines11.Items.AddRange(new Krypton.Ribbon.KryptonRibbonGroupItem[] {
            this.RibbonAlarmReason});
            // 
            // RibbonAlarmReason
            // 
            resources.ApplyResources(this.RibbonAlarmReason, "RibbonAlarmReason");
            this.RibbonAlarmReason.Click += new System.EventHandler(this.RibbonAlarmReason_Click);
            // 
            // PreferencesGroup
            // 
            this.PreferencesGroup.Items.AddRange(new Krypton.Ribbon.KryptonRibbonGroupContainer[] {
            this.kryptonRibbonGroupLines15});
            this.PreferencesGroup.MinimumWidth = 120;
            resources.ApplyResources(this.PreferencesGroup, "PreferencesGroup");
            // 
            // kryptonRibbonGroupLines15
            // 
            this.kryptonRibbonGroupLines15.Items.AddRange(new Krypton.Ribbon.KryptonRibbonGroupItem[] {
            this.RibbonOptions,
            this.RibbonUnits});
            // 
            // RibbonOptions
            // 
            resources.ApplyResources(this.RibbonOptions, "RibbonOptions");
            this.RibbonOptions.Click += new System.EventHandler(this.OnRibbonOptions);
            // 
            // RibbonUnits
            // 
            this.RibbonUnits.ButtonType = Krypton.Ribbon.GroupButtonType.DropDown;
            resources.ApplyResources(this.RibbonUnits, "RibbonUnits");
            this.RibbonUnits.KryptonContextMenu = this.UnitsContectMenu;
            // 
            // UnitsContectMenu
            // 
            this.UnitsContectMenu.Items.AddRange(new Krypton.Toolkit.KryptonContextMenuItemBase[] {
            this.kryptonContextMenuItems3});
            // 
            // kryptonContextMenuItems3
            // 
            this.kryptonContextMenuItems3.Items.AddRange(new Krypton.Toolkit.KryptonContextMenuItemBase[] {
            this.RiboonMenuUnitsC,
            this.RiboonMenuUnitsF});
            this.kryptonContextMenuItems3.Text = "";
            // 
            // RiboonMenuUnitsC
            // 
            this.RiboonMenuUnitsC.Tag = "RibbonUnitsMenuItemC";
            resources.ApplyResources(this.RiboonMenuUnitsC, "RiboonMenuUnitsC");
            // 
            // RiboonMenuUnitsF
            // 
            this.RiboonMenuUnitsF.Tag = "RibbonUnitsMenuItemF";
            resources.ApplyResources(this.RiboonMenuUnitsF, "RiboonMenuUnitsF");
            // 
            // LanguageGroup
            // 
            this.LanguageGroup.Items.AddRange(new Krypton.Ribbon.KryptonRibbonGroupContainer[] {
            this.kryptonRibbonGroupLines16});
            resources.ApplyResources(this.LanguageGroup, "LanguageGroup");
            // 
            // kryptonRibbonGroupLines16
            // 
            this.kryptonRibbonGroupLines16.Items.AddRange(new Krypton.Ribbon.KryptonRibbonGroupItem[] {
            this.RibbonLanguage});
            // 
            // RibbonLanguage
            // 
            resources.ApplyResources(this.RibbonLanguage, "RibbonLanguage");
            this.RibbonLanguage.Click += new System.EventHandler(this.OnRibbonLanguage);
            // 
            // ActivationGroup
            // 
            this.ActivationGroup.Items.AddRange(new Krypton.Ribbon.KryptonRibbonGroupContainer[] {
            this.kryptonRibbonGroupLines17});
            resources.ApplyResources(this.ActivationGroup, "ActivationGroup");
            // 
            // kryptonRibbonGroupLines17
            // 
            this.kryptonRibbonGroupLines17.Items.AddRange(new Krypton.Ribbon.KryptonRibbonGroupItem[] {
            this.RibbonActivation});
            // 
            // RibbonActivation
            // 
            resources.ApplyResources(this.RibbonActivation, "RibbonActivation");
            this.RibbonActivation.Click += new System.EventHandler(this.OnRibbonActivation);
            // 
            // DevicesTab
            // 
            this.DevicesTab.Groups.AddRange(new Krypton.Ribbon.KryptonRibbonGroup[] {
            this.ActionsGroup,
            this.SettingsGroup,
            this.DevicesGroup,
            this.DataNetGroup,
            this.SearchGroup});
            resources.ApplyResources(this.DevicesTab, "DevicesTab");
            // 
            // ActionsGroup
            // 
            this.ActionsGroup.Items.AddRange(new Krypton.Ribbon.KryptonRibbonGroupContainer[] {
            this.kryptonRibbonGroupLines3});
            resources.ApplyResources(this.ActionsGroup, "ActionsGroup");
            // 
            // kryptonRibbonGroupLines3
            // 
            this.kryptonRibbonGroupLines3.Items.AddRange(new Krypton.Ribbon.KryptonRibbonGroupItem[] {
            this.RibbonRunAll,
            this.RibbonStopAll});
            // 
            // RibbonRunAll
            // 
            resources.ApplyResources(this.RibbonRunAll, "RibbonRunAll");
            this.RibbonRunAll.Click += new System.EventHandler(this.OnRibbonRunAll);
            // 
            // RibbonStopAll
            // 
            resources.ApplyResources(this.RibbonStopAll, "RibbonStopAll");
            this.RibbonStopAll.Click += new System.EventHandler(this.OnRibbonStopAll);
            // 
            // SettingsGroup
            // 
            this.SettingsGroup.Items.AddRange(new Krypton.Ribbon.KryptonRibbonGroupContainer[] {
            this.kryptonRibbonGroupLines18,
            this.kryptonRibbonGroupLines22});
            resources.ApplyResources(this.SettingsGroup, "SettingsGroup");
            // 
            // kryptonRibbonGroupLines18
            // 
            this.kryptonRibbonGroupLines18.Items.AddRange(new Krypton.Ribbon.KryptonRibbonGroupItem[] {
            this.RibbonCalibration});
            // 
            // RibbonCalibration
            // 
            this.RibbonCalibration.ButtonType = Krypton.Ribbon.GroupButtonType.Check;
            resources.ApplyResources(this.RibbonCalibration, "RibbonCalibration");
            this.RibbonCalibration.Visible = false;
            this.RibbonCalibration.Click += new System.EventHandler(this.OnRibbonCalibration);
            // 
            // kryptonRibbonGroupLines22
            // 
            this.kryptonRibbonGroupLines22.Items.AddRange(new Krypton.Ribbon.KryptonRibbonGroupItem[] {
            this.RibbonAutoSetup,
            this.RibbonAddSetup});
            // 
            // RibbonAutoSetup
            // 
            this.RibbonAutoSetup.ButtonType = Krypton.Ribbon.GroupButtonType.DropDown;
            resources.ApplyResources(this.RibbonAutoSetup, "RibbonAutoSetup");
            this.RibbonAutoSetup.KryptonContextMenu = this.AutoSetupContextMenu;
            // 
            // AutoSetupContextMenu
            // 
            this.AutoSetupContextMenu.Items.AddRange(new Krypton.Toolkit.KryptonContextMenuItemBase[] {
            this.kryptonContextMenuItems9});
            // 
            // kryptonContextMenuItems9
            // 
            this.kryptonContextMenuItems9.Items.AddRange(new Krypton.Toolkit.KryptonContextMenuItemBase[] {
            this.RibbonAutoSetupMenuOn,
            this.RibbonAutoSetupMenuOff});
            this.kryptonContextMenuItems9.Text = "";
            // 
            // RibbonAutoSetupMenuOn
            // 
            resources.ApplyResources(this.RibbonAutoSetupMenuOn, "RibbonAutoSetupMenuOn");
            // 
            // RibbonAutoSetupMenuOff
            // 
            resources.ApplyResources(this.RibbonAutoSetupMenuOff, "RibbonAutoSetupMenuOff");
            // 
            // RibbonAddSetup
            // 
            resources.ApplyResources(this.RibbonAddSetup, "RibbonAddSetup");
            this.RibbonAddSetup.Click += new System.EventHandler(this.OnRibbonAddSetup);
            // 
            // DevicesGroup
            // 
            this.DevicesGroup.Items.AddRange(new Krypton.Ribbon.KryptonRibbonGroupContainer[] {
            this.kryptonRibbonGroupLines19,
            this.kryptonRibbonGroupLines23});
            resources.ApplyResources(this.DevicesGroup, "DevicesGroup");
            // 
            // kryptonRibbonGroupLines19
            // 
            this.kryptonRibbonGroupLines19.Items.AddRange(new Krypton.Ribbon.KryptonRibbonGroupItem[] {
            this.RibbonDetectDevices,
            this.RibbonDefineSensors});
            // 
            // RibbonDetectDevices
            // 
            resources.ApplyResources(this.RibbonDetectDevices, "RibbonDetectDevices");
            this.RibbonDetectDevices.Click += new System.EventHandler(this.OnRibbonDetectDevices);
            // 
            // RibbonDefineSensors
            // 
            resources.ApplyResources(this.RibbonDefineSensors, "RibbonDefineSensors");
            this.RibbonDefineSensors.Click += new System.EventHandler(this.OnRibbonDefineSensors);
            // 
            // kryptonRibbonGroupLines23
            // 
            this.kryptonRibbonGroupLines23.Items.AddRange(new Krypton.Ribbon.KryptonRibbonGroupItem[] {
            this.RibbonFirmwareUpdate,
            this.RibbonBluetooth});
            // 
            // RibbonFirmwareUpdate
            // 
            resources.ApplyResources(this.RibbonFirmwareUpdate, "RibbonFirmwareUpdate");
            this.RibbonFirmwareUpdate.Click += new System.EventHandler(this.OnRibbonFirmwareUpdate);
            // 
            // RibbonBluetooth
            // 
            resources.ApplyResources(this.RibbonBluetooth, "RibbonBluetooth");
            this.RibbonBluetooth.Click += new System.EventHandler(this.OnRibbonBluetooth);
            // 
            // DataNetGroup
            // 
            this.DataNetGroup.Items.AddRange(new Krypton.Ribbon.KryptonRibbonGroupContainer[] {
            this.kryptonRibbonGroupLines20,
            this.kryptonRibbonGroupLines24});
            resources.ApplyResources(this.DataNetGroup, "DataNetGroup");
            // 
            // kryptonRibbonGroupLines20
            // 
            this.kryptonRibbonGroupLines20.Items.AddRange(new Krypton.Ribbon.KryptonRibbonGroupItem[] {
            this.RibbonRefreshNetwork,
            this.RibbonShowNetworksPaths});
            // 
            // RibbonRefreshNetwork
            // 
            resources.ApplyResources(this.RibbonRefreshNetwork, "RibbonRefreshNetwork");
            this.RibbonRefreshNetwork.Click += new System.EventHandler(this.OnRibbonRefreshNetwork);
            // 
            // RibbonShowNetworksPaths
            // 
            this.RibbonShowNetworksPaths.ButtonType = Krypton.Ribbon.GroupButtonType.Check;
            resources.ApplyResources(this.RibbonShowNetworksPaths, "RibbonShowNetworksPaths");
            this.RibbonShowNetworksPaths.Click += new System.EventHandler(this.OnRibbonShowNetworksPaths);
            // 
            // kryptonRibbonGroupLines24
            // 
            this.kryptonRibbonGroupLines24.Items.AddRange(new Krypton.Ribbon.KryptonRibbonGroupItem[] {
            this.RibbonMiniDataNetFilter});
            this.kryptonRibbonGroupLines24.Visible = false;
            // 
            // RibbonMiniDataNetFilter
            // 
            resources.ApplyResources(this.RibbonMiniDataNetFilter, "RibbonMiniDataNetFilter");
            this.RibbonMiniDataNetFilter.Visible = false;
            this.RibbonMiniDataNetFilter.Click += new System.EventHandler(this.OnRibbonMiniDataNetFilter);
            // 
            // SearchGroup
            // 
            this.SearchGroup.Items.AddRange(new Krypton.Ribbon.KryptonRibbonGroupContainer[] {
            this.RibbonSearchGroup,
            this.kryptonRibbonGroupLines2});
            resources.ApplyResources(this.SearchGroup, "SearchGroup");
            // 
            // RibbonSearchGroup
            // 
            this.RibbonSearchGroup.Items.AddRange(new Krypton.Ribbon.KryptonRibbonGroupItem[] {
            this.RibbonSearchBox});
            // 
            // RibbonSearchBox
            // 
            this.RibbonSearchBox.AcceptsReturn = true;
            this.RibbonSearchBox.MinimumSize = new System.Drawing.Size(151, 24);
            this.RibbonSearchBox.Text = "Search...";
            this.RibbonSearchBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.RibbonSearchBox_KeyDown);
            // 
            // kryptonRibbonGroupLines2
            // 
            this.kryptonRibbonGroupLines2.Items.AddRange(new Krypton.Ribbon.KryptonRibbonGroupItem[] {
            this.RibbonSearch});
            // 
            // RibbonSearch
            // 
            resources.ApplyResources(this.RibbonSearch, "RibbonSearch");
            this.RibbonSearch.Click += new System.EventHandler(this.OnRibbonSearch);
            // 
            // AnalysisTab
            // 
            this.AnalysisTab.Groups.AddRange(new Krypton.Ribbon.KryptonRibbonGroup[] {
            this.AnalysisGroup,
            this.PasteurizationGroup,
            this.ReportsGroup});
            resources.ApplyResources(this.AnalysisTab, "AnalysisTab");
            // 
            // AnalysisGroup
            // 
            this.AnalysisGroup.Items.AddRange(new Krypton.Ribbon.KryptonRibbonGroupContainer[] {
            this.kryptonRibbonGroupLines25,
            this.kryptonRibbonGroupLines28});
            resources.ApplyResources(this.AnalysisGroup, "AnalysisGroup");
            // 
            // kryptonRibbonGroupLines25
            // 
            this.kryptonRibbonGroupLines25.Items.AddRange(new Krypton.Ribbon.KryptonRibbonGroupItem[] {
            this.RibbonDewPoint,
            this.RibbonMKT});
            // 
            // RibbonDewPoint
            // 
            resources.ApplyResources(this.RibbonDewPoint, "RibbonDewPoint");
            this.RibbonDewPoint.Click += new System.EventHandler(this.OnRibbonDewPoint);
            // 
            // RibbonMKT
            // 
            resources.ApplyResources(this.RibbonMKT, "RibbonMKT");
            this.RibbonMKT.Click += new System.EventHandler(this.OnRibbonMKT);
            // 
            // kryptonRibbonGroupLines28
            // 
            this.kryptonRibbonGroupLines28.Items.AddRange(new Krypton.Ribbon.KryptonRibbonGroupItem[] {
            this.RibbonHistogram});
            // 
            // RibbonHistogram
            // 
            resources.ApplyResources(this.RibbonHistogram, "RibbonHistogram");
            this.RibbonHistogram.Click += new System.EventHandler(this.OnRibbonHistogram);
            // 
            // PasteurizationGroup
            // 
            this.PasteurizationGroup.Items.AddRange(new Krypton.Ribbon.KryptonRibbonGroupContainer[] {
            this.kryptonRibbonGroupLines26});
            resources.ApplyResources(this.PasteurizationGroup, "PasteurizationGroup");
            // 
            // kryptonRibbonGroupLines26
            // 
            this.kryptonRibbonGroupLines26.Items.AddRange(new Krypton.Ribbon.KryptonRibbonGroupItem[] {
            this.RibbonFunctionParams,
            this.RibbonCalculateFO});
            // 
            // RibbonFunctionParams
            // 
            resources.ApplyResources(this.RibbonFunctionParams, "RibbonFunctionParams");
            this.RibbonFunctionParams.Click += new System.EventHandler(this.OnRibbonFunctionParams);
            // 
            // RibbonCalculateFO
            // 
            resources.ApplyResources(this.RibbonCalculateFO, "RibbonCalculateFO");
            this.RibbonCalculateFO.Click += new System.EventHandler(this.OnRibbonCalculateFO);
            // 
            // ReportsGroup
            // 
            this.ReportsGroup.Items.AddRange(new Krypton.Ribbon.KryptonRibbonGroupContainer[] {
            this.kryptonRibbonGroupLines27});
            resources.ApplyResources(this.ReportsGroup, "ReportsGroup");
            // 
            // kryptonRibbonGroupLines27
            // 
            this.kryptonRibbonGroupLines27.Items.AddRange(new Krypton.Ribbon.KryptonRibbonGroupItem[] {
            this.RibbonReportsManager,
            this.RibbonReportsBrowser});
            // 
            // RibbonReportsManager
            // 
            resources.ApplyResources(this.RibbonReportsManager, "RibbonReportsManager");
            this.RibbonReportsManager.Click += new System.EventHandler(this.OnRibbonReportsManager);
            // 
            // RibbonReportsBrowser
            // 
            resources.ApplyResources(this.RibbonReportsBrowser, "RibbonReportsBrowser");
            this.RibbonReportsBrowser.Click += new System.EventHandler(this.OnRibbonReportsBrowser);
            // 
            // HelpTab
            // 
            this.HelpTab.Groups.AddRange(new Krypton.Ribbon.KryptonRibbonGroup[] {
            this.GuideGroup,
            this.UpdatesGroup,
            this.SupportGroup,
            this.AboutGroup});
            resources.ApplyResources(this.HelpTab, "HelpTab");
            // 
            // GuideGroup
            // 
            this.GuideGroup.Items.AddRange(new Krypton.Ribbon.KryptonRibbonGroupContainer[] {
            this.kryptonRibbonGroupLines29});
            resources.ApplyResources(this.GuideGroup, "GuideGroup");
            // 
            // kryptonRibbonGroupLines29
            // 
            this.kryptonRibbonGroupLines29.Items.AddRange(new Krypton.Ribbon.KryptonRibbonGroupItem[] {
            this.RibbonUserGuide});
            // 
            // RibbonUserGuide
            // 
            resources.ApplyResources(this.RibbonUserGuide, "RibbonUserGuide");
            this.RibbonUserGuide.Click += new System.EventHandler(this.OnRibbonUserGuide);
            // 
            // UpdatesGroup
            // 
            this.UpdatesGroup.Items.AddRange(new Krypton.Ribbon.KryptonRibbonGroupContainer[] {
            this.kryptonRibbonGroupLines30});
            resources.ApplyResources(this.UpdatesGroup, "UpdatesGroup");
            // 
            // kryptonRibbonGroupLines30
            // 
            this.kryptonRibbonGroupLines30.Items.AddRange(new Krypton.Ribbon.KryptonRibbonGroupItem[] {
            this.RibbonCheckUpdates});
            // 
            // RibbonCheckUpdates
            // 
            resources.ApplyResources(this.RibbonCheckUpdates, "RibbonCheckUpdates");
            this.RibbonCheckUpdates.Click += new System.EventHandler(this.OnRibbonCheckUpdates);
            // 
            // SupportGroup
            // 
            this.SupportGroup.Items.AddRange(new Krypton.Ribbon.KryptonRibbonGroupContainer[] {
            this.kryptonRibbonGroupLines31});
            resources.ApplyResources(this.SupportGroup, "SupportGroup");
            // 
            // kryptonRibbonGroupLines31
            // 
            this.kryptonRibbonGroupLines31.Items.AddRange(new Krypton.Ribbon.KryptonRibbonGroupItem[] {
            this.RibbonSupport});
            // 
            // RibbonSupport
            // 
            resources.ApplyResources(this.RibbonSupport, "RibbonSupport");
            this.RibbonSupport.Click += new System.EventHandler(this.OnRibbonSupport);
            // 
            // AboutGroup
            // 
            this.AboutGroup.Items.AddRange(new Krypton.Ribbon.KryptonRibbonGroupContainer[] {
            this.kryptonRibbonGroupLines32});
            resources.ApplyResources(this.AboutGroup, "AboutGroup");
            // 
            // kryptonRibbonGroupLines32
            // 
            this.kryptonRibbonGroupLines32.Items.AddRange(new Krypton.Ribbon.KryptonRibbonGroupItem[] {
            this.RibbonAbout});
            // 
            // RibbonAbout
            // 
            resources.ApplyResources(this.RibbonAbout, "RibbonAbout");
            this.RibbonAbout.Click += new System.EventHandler(this.OnRibbonAbout);
            // 
            // RibbonProductionTab
            // 
            this.RibbonProductionTab.Groups.AddRange(new Krypton.Ribbon.KryptonRibbonGroup[] {
            this.kryptonRibbonGroupProduction});
            resources.ApplyResources(this.RibbonProductionTab, "RibbonProductionTab");
            this.RibbonProductionTab.Visible = false;
            // 
            // kryptonRibbonGroupProduction
            // 
            this.kryptonRibbonGroupProduction.Items.AddRange(new Krypton.Ribbon.KryptonRibbonGroupContainer[] {
            this.kryptonRibbonGroupLines12,
            this.kryptonRibbonGroupLines21,
            this.kryptonRibbonGroupLines35});
            resources.ApplyResources(this.kryptonRibbonGroupProduction, "kryptonRibbonGroupProduction");
            // 
            // kryptonRibbonGroupLines12
            // 
            this.kryptonRibbonGroupLines12.Items.AddRange(new Krypton.Ribbon.KryptonRibbonGroupItem[] {
            this.RibbonFirmwareWrapper,
            this.RibbonProductionVewReports});
            // 
            // RibbonFirmwareWrapper
            // 
            resources.ApplyResources(this.RibbonFirmwareWrapper, "RibbonFirmwareWrapper");
            this.RibbonFirmwareWrapper.Click += new System.EventHandler(this.OnRibbonFirmwareWrapper);
            // 
            // RibbonProductionVewReports
            // 
            resources.ApplyResources(this.RibbonProductionVewReports, "RibbonProductionVewReports");
            this.RibbonProductionVewReports.Click += new System.EventHandler(this.OnRibbonProdcutionViewReports);
            // 
            // kryptonRibbonGroupLines21
            // 
            this.kryptonRibbonGroupLines21.Items.AddRange(new Krypton.Ribbon.KryptonRibbonGroupItem[] {
            this.RibbonDebugButtonsSettings,
            this.RibbonResistorValue});
            // 
            // RibbonDebugButtonsSettings
            // 
            resources.ApplyResources(this.RibbonDebugButtonsSettings, "RibbonDebugButtonsSettings");
            this.RibbonDebugButtonsSettings.Click += new System.EventHandler(this.OnRibbonDebugButtonsSettings);
            // 
            // RibbonResistorValue
            // 
            resources.ApplyResources(this.RibbonResistorValue, "RibbonResistorValue");
            this.RibbonResistorValue.Click += new System.EventHandler(this.OnRibbonResistorValue);
            // 
            // kryptonRibbonGroupLines35
            // 
            this.kryptonRibbonGroupLines35.Items.AddRange(new Krypton.Ribbon.KryptonRibbonGroupItem[] {
            this.RibbonAutoCorrectSampleTime,
            this.kryptonRibbonGroupButton5});
            // 
            // RibbonAutoCorrectSampleTime
            // 
            resources.ApplyResources(this.RibbonAutoCorrectSampleTime, "RibbonAutoCorrectSampleTime");
            this.RibbonAutoCorrectSampleTime.Click += new System.EventHandler(this.OnRibbonAutoCorrectSampleTime);
            // 
            // kryptonRibbonGroupButton5
            // 
            this.kryptonRibbonGroupButton5.Visible = false;
            // 
            // MainFormKryptonPalette
            // 
            this.MainFormKryptonPalette.BasePaletteType = (Krypton.Toolkit.BasePaletteType)0;
            this.MainFormKryptonPalette.ButtonStyles.ButtonCommon.OverrideDefault.Border.DrawBorders = ((Krypton.Toolkit.PaletteDrawBorders)((((Krypton.Toolkit.PaletteDrawBorders.Top | Krypton.Toolkit.PaletteDrawBorders.Bottom) 
            | Krypton.Toolkit.PaletteDrawBorders.Left) 
            | Krypton.Toolkit.PaletteDrawBorders.Right)));
            this.MainFormKryptonPalette.ButtonStyles.ButtonCommon.OverrideFocus.Border.DrawBorders = ((Krypton.Toolkit.PaletteDrawBorders)((((Krypton.Toolkit.PaletteDrawBorders.Top | Krypton.Toolkit.PaletteDrawBorders.Bottom) 
            | Krypton.Toolkit.PaletteDrawBorders.Left) 
            | Krypton.Toolkit.PaletteDrawBorders.Right)));
            this.MainFormKryptonPalette.ButtonStyles.ButtonCommon.StateCheckedNormal.Back.Color1 = System.Drawing.Color.Gainsboro;
            this.MainFormKryptonPalette.ButtonStyles.ButtonCommon.StateCheckedNormal.Back.Color2 = System.Drawing.Color.White;
            this.MainFormKryptonPalette.ButtonStyles.ButtonCommon.StateCheckedNormal.Border.Color1 = System.Drawing.Color.Gainsboro;
            this.MainFormKryptonPalette.ButtonStyles.ButtonCommon.StateCheckedNormal.Border.Color2 = System.Drawing.Color.Gainsboro;
            this.MainFormKryptonPalette.ButtonStyles.ButtonCommon.StateCheckedNormal.Border.DrawBorders = ((Krypton.Toolkit.PaletteDrawBorders)((((Krypton.Toolkit.PaletteDrawBorders.Top | Krypton.Toolkit.PaletteDrawBorders.Bottom) 
            | Krypton.Toolkit.PaletteDrawBorders.Left) 
            | Krypton.Toolkit.PaletteDrawBorders.Right)));
            this.MainFormKryptonPalette.ButtonStyles.ButtonCommon.StateCheckedTracking.Back.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(231)))), ((int)(((byte)(243)))));
            this.MainFormKryptonPalette.ButtonStyles.ButtonCommon.StateCheckedTracking.Back.Color2 = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(231)))), ((int)(((byte)(243)))));
            this.MainFormKryptonPalette.ButtonStyles.ButtonCommon.StateCheckedTracking.Border.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(231)))), ((int)(((byte)(243)))));
            this.MainFormKryptonPalette.ButtonStyles.ButtonCommon.StateCheckedTracking.Border.Color2 = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(231)))), ((int)(((byte)(243)))));
            this.MainFormKryptonPalette.ButtonStyles.ButtonCommon.StateCheckedTracking.Border.DrawBorders = ((Krypton.Toolkit.PaletteDrawBorders)((((Krypton.Toolkit.PaletteDrawBorders.Top | Krypton.Toolkit.PaletteDrawBorders.Bottom) 
            | Krypton.Toolkit.PaletteDrawBorders.Left) 
            | Krypton.Toolkit.PaletteDrawBorders.Right)));
            this.MainFormKryptonPalette.ButtonStyles.ButtonCommon.StatePressed.Back.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(237)))), ((int)(((byte)(243)))));
            this.MainFormKryptonPalette.ButtonStyles.ButtonCommon.StatePressed.Back.Color2 = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(237)))), ((int)(((byte)(243)))));
            this.MainFormKryptonPalette.ButtonStyles.ButtonCommon.StatePressed.Border.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(237)))), ((int)(((byte)(243)))));
            this.MainFormKryptonPalette.ButtonStyles.ButtonCommon.StatePressed.Border.Color2 = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(237)))), ((int)(((byte)(243)))));
            this.MainFormKryptonPalette.ButtonStyles.ButtonCommon.StatePressed.Border.DrawBorders = ((Krypton.Toolkit.PaletteDrawBorders)((((Krypton.Toolkit.PaletteDrawBorders.Top | Krypton.Toolkit.PaletteDrawBorders.Bottom) 
            | Krypton.Toolkit.PaletteDrawBorders.Left) 
            | Krypton.Toolkit.PaletteDrawBorders.Right)));
            this.MainFormKryptonPalette.ButtonStyles.ButtonCommon.StateTracking.Back.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(231)))), ((int)(((byte)(243)))));
            this.MainFormKryptonPalette.ButtonStyles.ButtonCommon.StateTracking.Back.Color2 = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(231)))), ((int)(((byte)(243)))));
            this.MainFormKryptonPalette.ButtonStyles.ButtonCommon.StateTracking.Border.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(231)))), ((int)(((byte)(243)))));
            this.MainFormKryptonPalette.ButtonStyles.ButtonCommon.StateTracking.Border.Color2 = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(231)))), ((int)(((byte)(243)))));
            this.MainFormKryptonPalette.ButtonStyles.ButtonCommon.StateTracking.Border.DrawBorders = ((Krypton.Toolkit.PaletteDrawBorders)((((Krypton.Toolkit.PaletteDrawBorders.Top | Krypton.Toolkit.PaletteDrawBorders.Bottom) 
            | Krypton.Toolkit.PaletteDrawBorders.Left) 
            | Krypton.Toolkit.PaletteDrawBorders.Right)));
            this.MainFormKryptonPalette.ButtonStyles.ButtonForm.StateCommon.Content.ShortText.Font = new System.Drawing.Font("Microsoft Sans Serif", 36F);
            this.MainFormKryptonPalette.HeaderStyles.HeaderForm.StateCommon.Back.Color1 = System.Drawing.Color.White;
            this.MainFormKryptonPalette.HeaderStyles.HeaderForm.StateCommon.Back.Color2 = System.Drawing.Color.White;
            this.MainFormKryptonPalette.HeaderStyles.HeaderPrimary.StateCommon.Back.Color1 = System.Drawing.Color.White;
            this.MainFormKryptonPalette.HeaderStyles.HeaderPrimary.StateCommon.Back.Color2 = System.Drawing.Color.White;
            this.MainFormKryptonPalette.Ribbon.RibbonGeneral.GroupDialogLight = System.Drawing.Color.White;
            this.MainFormKryptonPalette.Ribbon.RibbonGeneral.GroupSeparatorLight = System.Drawing.Color.Empty;
            this.MainFormKryptonPalette.Ribbon.RibbonGeneral.TextFont = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            this.MainFormKryptonPalette.Ribbon.RibbonGroupArea.StateCommon.BackColor1 = System.Drawing.Color.White;
            this.MainFormKryptonPalette.Ribbon.RibbonGroupArea.StateCommon.BackColor2 = System.Drawing.Color.White;
            this.MainFormKryptonPalette.Ribbon.RibbonGroupArea.StateCommon.BackColor3 = System.Drawing.Color.White;
            this.MainFormKryptonPalette.Ribbon.RibbonGroupArea.StateCommon.BackColor4 = System.Drawing.Color.White;
            this.MainFormKryptonPalette.Ribbon.RibbonGroupArea.StateCommon.BackColor5 = System.Drawing.Color.White;
            this.MainFormKryptonPalette.Ribbon.RibbonQATFullbar.BackColor1 = System.Drawing.Color.White;
            this.MainFormKryptonPalette.Ribbon.RibbonQATFullbar.BackColor2 = System.Drawing.Color.White;
            this.MainFormKryptonPalette.Ribbon.RibbonQATFullbar.BackColor3 = System.Drawing.Color.White;
            this.MainFormKryptonPalette.Ribbon.RibbonQATFullbar.BackColor4 = System.Drawing.Color.White;
            this.MainFormKryptonPalette.Ribbon.RibbonQATFullbar.BackColor5 = System.Drawing.Color.White;
            this.MainFormKryptonPalette.Ribbon.RibbonQATOverflow.BackColor1 = System.Drawing.Color.White;
            this.MainFormKryptonPalette.Ribbon.RibbonQATOverflow.BackColor2 = System.Drawing.Color.White;
            this.MainFormKryptonPalette.Ribbon.RibbonQATOverflow.BackColor3 = System.Drawing.Color.White;
            this.MainFormKryptonPalette.Ribbon.RibbonQATOverflow.BackColor4 = System.Drawing.Color.White;
            this.MainFormKryptonPalette.Ribbon.RibbonQATOverflow.BackColor5 = System.Drawing.Color.White;
            this.MainFormKryptonPalette.Ribbon.RibbonTab.OverrideFocus.BackColor1 = System.Drawing.Color.Red;
            this.MainFormKryptonPalette.Ribbon.RibbonTab.OverrideFocus.BackColor2 = System.Drawing.Color.Empty;
            this.MainFormKryptonPalette.Ribbon.RibbonTab.OverrideFocus.BackColor3 = System.Drawing.Color.Empty;
            this.MainFormKryptonPalette.Ribbon.RibbonTab.OverrideFocus.BackColor4 = System.Drawing.Color.Empty;
            this.MainFormKryptonPalette.Ribbon.RibbonTab.OverrideFocus.BackColor5 = System.Drawing.Color.Empty;
            this.MainFormKryptonPalette.Ribbon.RibbonTab.OverrideFocus.TextColor = System.Drawing.Color.Empty;
            this.MainFormKryptonPalette.Ribbon.RibbonTab.StateCommon.BackColor1 = System.Drawing.Color.Green;
            this.MainFormKryptonPalette.Ribbon.RibbonTab.StateCommon.BackColor2 = System.Drawing.Color.Empty;
            this.MainFormKryptonPalette.Ribbon.RibbonTab.StateCommon.BackColor3 = System.Drawing.Color.Empty;
            this.MainFormKryptonPalette.Ribbon.RibbonTab.StateCommon.BackColor4 = System.Drawing.Color.Empty;
            this.MainFormKryptonPalette.Ribbon.RibbonTab.StateCommon.BackColor5 = System.Drawing.Color.Empty;
            this.MainFormKryptonPalette.Ribbon.RibbonTab.StateCommon.TextColor = System.Drawing.Color.Empty;
            this.MainFormKryptonPalette.Ribbon.RibbonTab.StateNormal.BackColor1 = System.Drawing.Color.Yellow;
            this.MainFormKryptonPalette.Ribbon.RibbonTab.StateNormal.BackColor2 = System.Drawing.Color.Empty;
            this.MainFormKryptonPalette.Ribbon.RibbonTab.StateNormal.BackColor3 = System.Drawing.Color.Empty;
            this.MainFormKryptonPalette.Ribbon.RibbonTab.StateNormal.BackColor4 = System.Drawing.Color.Empty;
            this.MainFormKryptonPalette.Ribbon.RibbonTab.StateNormal.BackColor5 = System.Drawing.Color.Empty;
            this.MainFormKryptonPalette.Ribbon.RibbonTab.StateNormal.TextColor = System.Drawing.Color.Empty;
            this.MainFormKryptonPalette.ThemeName = "";
            this.MainFormKryptonPalette.UseThemeFormChromeBorderWidth = Krypton.Toolkit.InheritBool.True;
            // 
            // menuStrip
            // 
            resources.ApplyResources(this.menuStrip, "menuStrip");
            this.menuStrip.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileMenu,
            this.toolsMenu,
            this.viewMenu,
            this.DataNetNetworkToolStripMenuItem,
            this.DeviceToolStripMenuItem,
            this.AnalysisToolStripMenuItem,
            this.ReportToolStripMenuItem,
            this.productionToolStripMenuItem,
            this.helpMenu,
            this.viewReportsToolStripMenuItem});
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.menuStrip_ItemClicked);
            // 
            // fileMenu
            // 
            this.fileMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.OpenToolStripMenuItem,
            this.OpenProjectToolStripMenuItem,
            this.toolStripSeparator3,
            this.SaveToolStripMenuItem,
            this.SaveProjectAsToolStripMenuItem,
            this.BackupToolStripMenuItem,
            this.RestoreToolStripMenuItem,
            this.toolStripSeparator4,
            this.printToolStripMenuItem,
            this.printPreviewToolStripMenuItem,
            this.printSetupToolStripMenuItem,
            this.toolStripSeparator5,
            this.LogOffToolStripMenuItem,
            this.exitToolStripMenuItem});
            resources.ApplyResources(this.fileMenu, "fileMenu");
            this.fileMenu.Name = "fileMenu";
            // 
            // OpenToolStripMenuItem
            // 
            resources.ApplyResources(this.OpenToolStripMenuItem, "OpenToolStripMenuItem");
            this.OpenToolStripMenuItem.Name = "OpenToolStripMenuItem";
            this.OpenToolStripMenuItem.Click += new System.EventHandler(this.OpenToolStripMenuItem_Click);
            // 
            // OpenProjectToolStripMenuItem
            // 
            resources.ApplyResources(this.OpenProjectToolStripMenuItem, "OpenProjectToolStripMenuItem");
            this.OpenProjectToolStripMenuItem.Name = "OpenProjectToolStripMenuItem";
            this.OpenProjectToolStripMenuItem.Click += new System.EventHandler(this.OpenProjectToolStripMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // SaveToolStripMenuItem
            // 
            resources.ApplyResources(this.SaveToolStripMenuItem, "SaveToolStripMenuItem");
            this.SaveToolStripMenuItem.Name = "SaveToolStripMenuItem";
            this.SaveToolStripMenuItem.Click += new System.EventHandler(this.SaveToolStripMenuItem_Click);
            // 
            // SaveProjectAsToolStripMenuItem
            // 
            this.SaveProjectAsToolStripMenuItem.Name = "SaveProjectAsToolStripMenuItem";
            resources.ApplyResources(this.SaveProjectAsToolStripMenuItem, "SaveProjectAsToolStripMenuItem");
            this.SaveProjectAsToolStripMenuItem.Click += new System.EventHandler(this.SaveAsToolStripMenuItem_Click);
            // 
            // BackupToolStripMenuItem
            // 
            this.BackupToolStripMenuItem.Name = "BackupToolStripMenuItem";
            resources.ApplyResources(this.BackupToolStripMenuItem, "BackupToolStripMenuItem");
            this.BackupToolStripMenuItem.Click += new System.EventHandler(this.BackupToolStripMenuItem_Click);
            // 
            // RestoreToolStripMenuItem
            // 
            this.RestoreToolStripMenuItem.Name = "RestoreToolStripMenuItem";
            resources.ApplyResources(this.RestoreToolStripMenuItem, "RestoreToolStripMenuItem");
            this.RestoreToolStripMenuItem.Click += new System.EventHandler(this.RestoreToolStripMenuItem_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            // 
            // printToolStripMenuItem
            // 
            resources.ApplyResources(this.printToolStripMenuItem, "printToolStripMenuItem");
            this.printToolStripMenuItem.Name = "printToolStripMenuItem";
            this.printToolStripMenuItem.Click += new System.EventHandler(this.printToolStripMenuItem_Click);
            // 
            // printPreviewToolStripMenuItem
            // 
            resources.ApplyResources(this.printPreviewToolStripMenuItem, "printPreviewToolStripMenuItem");
            this.printPreviewToolStripMenuItem.Name = "printPreviewToolStripMenuItem";
            // 
            // printSetupToolStripMenuItem
            // 
            this.printSetupToolStripMenuItem.Name = "printSetupToolStripMenuItem";
            resources.ApplyResources(this.printSetupToolStripMenuItem, "printSetupToolStripMenuItem");
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
            // 
            // LogOffToolStripMenuItem
            // 
            this.LogOffToolStripMenuItem.Name = "LogOffToolStripMenuItem";
            resources.ApplyResources(this.LogOffToolStripMenuItem, "LogOffToolStripMenuItem");
            this.LogOffToolStripMenuItem.Click += new System.EventHandler(this.LogOffToolStripMenuItem_Click);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            resources.ApplyResources(this.exitToolStripMenuItem, "exitToolStripMenuItem");
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.ExitToolStripMenuItem_Click);
            // 
            // toolsMenu
            // 
            this.toolsMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.DefineSensorToolStripMenuItem,
            this.ChangeSensorViewModeToolStripMenuItem,
            this.LockMapViewToolStripMenuItem,
            this.optionsToolStripMenuItem,
            this.ManageContactsToolStripMenuItem,
            this.EmailAlarmNotificationToolStripMenuItem,
            this.SMSAlarmNotificationToolStripMenuItem,
            this.UpdateCenterToolStripMenuItem,
            this.AddAlarmReasonToolStripMenuItem,
            this.importFromMobileToolStripMenuItem});
            this.toolsMenu.Name = "toolsMenu";
            resources.ApplyResources(this.toolsMenu, "toolsMenu");
            // 
            // DefineSensorToolStripMenuItem
            // 
            this.DefineSensorToolStripMenuItem.Name = "DefineSensorToolStripMenuItem";
            resources.ApplyResources(this.DefineSensorToolStripMenuItem, "DefineSensorToolStripMenuItem");
            this.DefineSensorToolStripMenuItem.Click += new System.EventHandler(this.DefineSensorToolStripMenuItem_Click);
            // 
            // ChangeSensorViewModeToolStripMenuItem
            // 
            this.ChangeSensorViewModeToolStripMenuItem.Name = "ChangeSensorViewModeToolStripMenuItem";
            resources.ApplyResources(this.ChangeSensorViewModeToolStripMenuItem, "ChangeSensorViewModeToolStripMenuItem");
            this.ChangeSensorViewModeToolStripMenuItem.Click += new System.EventHandler(this.changeSensorViewModeToolStripMenuItem_Click);
            // 
            // LockMapViewToolStripMenuItem
            // 
            this.LockMapViewToolStripMenuItem.Checked = true;
            this.LockMapViewToolStripMenuItem.CheckOnClick = true;
            this.LockMapViewToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.LockMapViewToolStripMenuItem.Name = "LockMapViewToolStripMenuItem";
            resources.ApplyResources(this.LockMapViewToolStripMenuItem, "LockMapViewToolStripMenuItem");
            this.LockMapViewToolStripMenuItem.Click += new System.EventHandler(this.LockMapViewToolStripMenuItem_Click);
            // 
            // optionsToolStripMenuItem
            // 
            this.optionsToolStripMenuItem.Name = "optionsToolStripMenuItem";
            resources.ApplyResources(this.optionsToolStripMenuItem, "optionsToolStripMenuItem");
            this.optionsToolStripMenuItem.Click += new System.EventHandler(this.optionsToolStripMenuItem_Click);
            // 
            // ManageContactsToolStripMenuItem
            // 
            this.ManageContactsToolStripMenuItem.Name = "ManageContactsToolStripMenuItem";
            resources.ApplyResources(this.ManageContactsToolStripMenuItem, "ManageContactsToolStripMenuItem");
            this.ManageContactsToolStripMenuItem.Click += new System.EventHandler(this.ManageContactsToolStripMenuItem_Click);
            // 
            // EmailAlarmNotificationToolStripMenuItem
            // 
            this.EmailAlarmNotificationToolStripMenuItem.Name = "EmailAlarmNotificationToolStripMenuItem";
            resources.ApplyResources(this.EmailAlarmNotificationToolStripMenuItem, "EmailAlarmNotificationToolStripMenuItem");
            this.EmailAlarmNotificationToolStripMenuItem.Click += new System.EventHandler(this.EmailAlarmNotification);
            // 
            // SMSAlarmNotificationToolStripMenuItem
            // 
            this.SMSAlarmNotificationToolStripMenuItem.Name = "SMSAlarmNotificationToolStripMenuItem";
            resources.ApplyResources(this.SMSAlarmNotificationToolStripMenuItem, "SMSAlarmNotificationToolStripMenuItem");
            this.SMSAlarmNotificationToolStripMenuItem.Click += new System.EventHandler(this.SMSAlarmNotification);
            // 
            // UpdateCenterToolStripMenuItem
            // 
            this.UpdateCenterToolStripMenuItem.Name = "UpdateCenterToolStripMenuItem";
            resources.ApplyResources(this.UpdateCenterToolStripMenuItem, "UpdateCenterToolStripMenuItem");
            this.UpdateCenterToolStripMenuItem.Click += new System.EventHandler(this.UpdateCenterToolStripMenuItem_Click);
            // 
            // AddAlarmReasonToolStripMenuItem
            // 
            this.AddAlarmReasonToolStripMenuItem.Name = "AddAlarmReasonToolStripMenuItem";
            resources.ApplyResources(this.AddAlarmReasonToolStripMenuItem, "AddAlarmReasonToolStripMenuItem");
            this.AddAlarmReasonToolStripMenuItem.Click += new System.EventHandler(this.AddAlarmReasonToolStripMenuItem_Click);
            // 
            // importFromMobileToolStripMenuItem
            // 
            this.importFromMobileToolStripMenuItem.Name = "importFromMobileToolStripMenuItem";
            resources.ApplyResources(this.importFromMobileToolStripMenuItem, "importFromMobileToolStripMenuItem");
            this.importFromMobileToolStripMenuItem.Click += new System.EventHandler(this.importFromMobileToolStripMenuItem_Click);
            // 
            // viewMenu
            // 
            this.viewMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolBarToolStripMenuItem,
            this.statusBarToolStripMenuItem});
            this.viewMenu.Name = "viewMenu";
            resources.ApplyResources(this.viewMenu, "viewMenu");
            // 
            // toolBarToolStripMenuItem
            // 
            this.toolBarToolStripMenuItem.Checked = true;
            this.toolBarToolStripMenuItem.CheckOnClick = true;
            this.toolBarToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.toolBarToolStripMenuItem.Name = "toolBarToolStripMenuItem";
            resources.ApplyResources(this.toolBarToolStripMenuItem, "toolBarToolStripMenuItem");
            this.toolBarToolStripMenuItem.Click += new System.EventHandler(this.ToolBarToolStripMenuItem_Click);
            // 
            // statusBarToolStripMenuItem
            // 
            this.statusBarToolStripMenuItem.Checked = true;
            this.statusBarToolStripMenuItem.CheckOnClick = true;
            this.statusBarToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.statusBarToolStripMenuItem.Name = "statusBarToolStripMenuItem";
            resources.ApplyResources(this.statusBarToolStripMenuItem, "statusBarToolStripMenuItem");
            this.statusBarToolStripMenuItem.Click += new System.EventHandler(this.StatusBarToolStripMenuItem_Click);
            // 
            // DataNetNetworkToolStripMenuItem
            // 
            this.DataNetNetworkToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ShowAllNetworkPathsToolStripMenuItem,
            this.RefreshAllNetworkConnectionsToolStripMenuItem});
            this.DataNetNetworkToolStripMenuItem.Name = "DataNetNetworkToolStripMenuItem";
            resources.ApplyResources(this.DataNetNetworkToolStripMenuItem, "DataNetNetworkToolStripMenuItem");
            this.DataNetNetworkToolStripMenuItem.DropDownOpening += new System.EventHandler(this.DataNetNetworkToolStripMenuItem_DropDownOpening);
            // 
            // ShowAllNetworkPathsToolStripMenuItem
            // 
            this.ShowAllNetworkPathsToolStripMenuItem.Name = "ShowAllNetworkPathsToolStripMenuItem";
            resources.ApplyResources(this.ShowAllNetworkPathsToolStripMenuItem, "ShowAllNetworkPathsToolStripMenuItem");
            this.ShowAllNetworkPathsToolStripMenuItem.Click += new System.EventHandler(this.ShowAllNetworkPathsToolStripMenuItem_Click);
            // 
            // RefreshAllNetworkConnectionsToolStripMenuItem
            // 
            this.RefreshAllNetworkConnectionsToolStripMenuItem.Name = "RefreshAllNetworkConnectionsToolStripMenuItem";
            resources.ApplyResources(this.RefreshAllNetworkConnectionsToolStripMenuItem, "RefreshAllNetworkConnectionsToolStripMenuItem");
            this.RefreshAllNetworkConnectionsToolStripMenuItem.Click += new System.EventHandler(this.RefreshAllNetworkConnectionsToolStripMenuItem_Click);
            // 
            // DeviceToolStripMenuItem
            // 
            this.DeviceToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.DetectDeviceToolStripMenuItem,
            this.StopAllToolStripMenuItem,
            this.RunAllToolStripMenuItem,
            this.autosetupModeToolStripMenuItem,
            this.SpecialDevicesStripSeparator,
            this.CoolTrakToolStripMenuItem,
            this.bluetoothDevicesToolStripMenuItem});
            this.DeviceToolStripMenuItem.Name = "DeviceToolStripMenuItem";
            resources.ApplyResources(this.DeviceToolStripMenuItem, "DeviceToolStripMenuItem");
            this.DeviceToolStripMenuItem.DropDownOpening += new System.EventHandler(this.DeviceToolStripMenuItem_DropDownOpening);
            // 
            // DetectDeviceToolStripMenuItem
            // 
            this.DetectDeviceToolStripMenuItem.Name = "DetectDeviceToolStripMenuItem";
            resources.ApplyResources(this.DetectDeviceToolStripMenuItem, "DetectDeviceToolStripMenuItem");
            this.DetectDeviceToolStripMenuItem.Click += new System.EventHandler(this.DetectDeviceToolStripMenuItem_Click);
            // 
            // StopAllToolStripMenuItem
            // 
            this.StopAllToolStripMenuItem.Name = "StopAllToolStripMenuItem";
            resources.ApplyResources(this.StopAllToolStripMenuItem, "StopAllToolStripMenuItem");
            this.StopAllToolStripMenuItem.Click += new System.EventHandler(this.StopAllToolStripMenuItem_Click);
            // 
            // RunAllToolStripMenuItem
            // 
            this.RunAllToolStripMenuItem.Name = "RunAllToolStripMenuItem";
            resources.ApplyResources(this.RunAllToolStripMenuItem, "RunAllToolStripMenuItem");
            this.RunAllToolStripMenuItem.Click += new System.EventHandler(this.RunAllToolStripMenuItem_Click);
            // 
            // autosetupModeToolStripMenuItem
            // 
            this.autosetupModeToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addSetupFileToolStripMenuItem,
            this.noneSetupFileToolStripMenuItem,
            this.toolStripSeparator12});
            this.autosetupModeToolStripMenuItem.Name = "autosetupModeToolStripMenuItem";
            resources.ApplyResources(this.autosetupModeToolStripMenuItem, "autosetupModeToolStripMenuItem");
            // 
            // addSetupFileToolStripMenuItem
            // 
            this.addSetupFileToolStripMenuItem.Name = "addSetupFileToolStripMenuItem";
            resources.ApplyResources(this.addSetupFileToolStripMenuItem, "addSetupFileToolStripMenuItem");
            this.addSetupFileToolStripMenuItem.Click += new System.EventHandler(this.addSetupFileToolStripMenuItem_Click);
            // 
            // noneSetupFileToolStripMenuItem
            // 
            this.noneSetupFileToolStripMenuItem.Checked = true;
            this.noneSetupFileToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.noneSetupFileToolStripMenuItem.Name = "noneSetupFileToolStripMenuItem";
            resources.ApplyResources(this.noneSetupFileToolStripMenuItem, "noneSetupFileToolStripMenuItem");
            this.noneSetupFileToolStripMenuItem.Click += new System.EventHandler(this.setupFileToolStripMenuItem_Click);
            // 
            // toolStripSeparator12
            // 
            this.toolStripSeparator12.Name = "toolStripSeparator12";
            resources.ApplyResources(this.toolStripSeparator12, "toolStripSeparator12");
            // 
            // SpecialDevicesStripSeparator
            // 
            this.SpecialDevicesStripSeparator.Name = "SpecialDevicesStripSeparator";
            resources.ApplyResources(this.SpecialDevicesStripSeparator, "SpecialDevicesStripSeparator");
            // 
            // CoolTrakToolStripMenuItem
            // 
            this.CoolTrakToolStripMenuItem.Name = "CoolTrakToolStripMenuItem";
            resources.ApplyResources(this.CoolTrakToolStripMenuItem, "CoolTrakToolStripMenuItem");
            this.CoolTrakToolStripMenuItem.Click += new System.EventHandler(this.GSMDeviceToolStripMenuItem_Click);
            // 
            // bluetoothDevicesToolStripMenuItem
            // 
            this.bluetoothDevicesToolStripMenuItem.Name = "bluetoothDevicesToolStripMenuItem";
            resources.ApplyResources(this.bluetoothDevicesToolStripMenuItem, "bluetoothDevicesToolStripMenuItem");
            this.bluetoothDevicesToolStripMenuItem.Click += new System.EventHandler(this.bluetoothDevicesStrip_ItemClicked);
            // 
            // AnalysisToolStripMenuItem
            // 
            this.AnalysisToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.DewPointToolStripMenuItem,
            this.MKTToolStripMenuItem,
            this.FOPasteurizationMainToolStripMenuItem,
            this.HistogramToolStripMenuItem,
            this.toolStripSeparator6,
            this.ExportToolStripMenuItem});
            this.AnalysisToolStripMenuItem.Name = "AnalysisToolStripMenuItem";
            resources.ApplyResources(this.AnalysisToolStripMenuItem, "AnalysisToolStripMenuItem");
            this.AnalysisToolStripMenuItem.DropDownOpening += new System.EventHandler(this.AnalysisToolStripMenuItem_DropDownOpening);
            // 
            // DewPointToolStripMenuItem
            // 
            this.DewPointToolStripMenuItem.Name = "DewPointToolStripMenuItem";
            resources.ApplyResources(this.DewPointToolStripMenuItem, "DewPointToolStripMenuItem");
            this.DewPointToolStripMenuItem.Click += new System.EventHandler(this.DewPointToolStripMenuItem_Click);
            // 
            // MKTToolStripMenuItem
            // 
            this.MKTToolStripMenuItem.Name = "MKTToolStripMenuItem";
            resources.ApplyResources(this.MKTToolStripMenuItem, "MKTToolStripMenuItem");
            this.MKTToolStripMenuItem.Click += new System.EventHandler(this.MKTToolStripMenuItem_Click);
            // 
            // FOPasteurizationMainToolStripMenuItem
            // 
            this.FOPasteurizationMainToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.FunctionsParametersToolStripMenuItem,
            this.FOPasteurizationToolStripMenuItem});
            this.FOPasteurizationMainToolStripMenuItem.Name = "FOPasteurizationMainToolStripMenuItem";
            resources.ApplyResources(this.FOPasteurizationMainToolStripMenuItem, "FOPasteurizationMainToolStripMenuItem");
            // 
            // FunctionsParametersToolStripMenuItem
            // 
            this.FunctionsParametersToolStripMenuItem.Name = "FunctionsParametersToolStripMenuItem";
            resources.ApplyResources(this.FunctionsParametersToolStripMenuItem, "FunctionsParametersToolStripMenuItem");
            this.FunctionsParametersToolStripMenuItem.Click += new System.EventHandler(this.functionsParametersToolStripMenuItem_Click);
            // 
            // FOPasteurizationToolStripMenuItem
            // 
            this.FOPasteurizationToolStripMenuItem.Name = "FOPasteurizationToolStripMenuItem";
            resources.ApplyResources(this.FOPasteurizationToolStripMenuItem, "FOPasteurizationToolStripMenuItem");
            this.FOPasteurizationToolStripMenuItem.Click += new System.EventHandler(this.FOPasteurizationToolStripMenuItem_Click);
            // 
            // HistogramToolStripMenuItem
            // 
            this.HistogramToolStripMenuItem.Name = "HistogramToolStripMenuItem";
            resources.ApplyResources(this.HistogramToolStripMenuItem, "HistogramToolStripMenuItem");
            this.HistogramToolStripMenuItem.Click += new System.EventHandler(this.HistogramToolStripMenuItem_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            resources.ApplyResources(this.toolStripSeparator6, "toolStripSeparator6");
            // 
            // ExportToolStripMenuItem
            // 
            this.ExportToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ExportToExcelToolStripMenuItem,
            this.ExportToCSVToolStripMenuItem});
            this.ExportToolStripMenuItem.Name = "ExportToolStripMenuItem";
            resources.ApplyResources(this.ExportToolStripMenuItem, "ExportToolStripMenuItem");
            // 
            // ExportToExcelToolStripMenuItem
            // 
            this.ExportToExcelToolStripMenuItem.Name = "ExportToExcelToolStripMenuItem";
            resources.ApplyResources(this.ExportToExcelToolStripMenuItem, "ExportToExcelToolStripMenuItem");
            this.ExportToExcelToolStripMenuItem.Click += new System.EventHandler(this.ExportToExcelToolStripMenuItem_Click);
            // 
            // ExportToCSVToolStripMenuItem
            // 
            this.ExportToCSVToolStripMenuItem.Name = "ExportToCSVToolStripMenuItem";
            resources.ApplyResources(this.ExportToCSVToolStripMenuItem, "ExportToCSVToolStripMenuItem");
            this.ExportToCSVToolStripMenuItem.Click += new System.EventHandler(this.ExportToCSVToolStripMenuItem_Click);
            // 
            // ReportToolStripMenuItem
            // 
            this.ReportToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ReportProfileSetupToolStripMenuItem,
            this.ReportBrowserToolStripMenuItem});
            this.ReportToolStripMenuItem.Name = "ReportToolStripMenuItem";
            resources.ApplyResources(this.ReportToolStripMenuItem, "ReportToolStripMenuItem");
            // 
            // ReportProfileSetupToolStripMenuItem
            // 
            this.ReportProfileSetupToolStripMenuItem.Name = "ReportProfileSetupToolStripMenuItem";
            resources.ApplyResources(this.ReportProfileSetupToolStripMenuItem, "ReportProfileSetupToolStripMenuItem");
            this.ReportProfileSetupToolStripMenuItem.Click += new System.EventHandler(this.ReportProfileSetupToolStripMenuItem_Click);
            // 
            // ReportBrowserToolStripMenuItem
            // 
            this.ReportBrowserToolStripMenuItem.Name = "ReportBrowserToolStripMenuItem";
            resources.ApplyResources(this.ReportBrowserToolStripMenuItem, "ReportBrowserToolStripMenuItem");
            this.ReportBrowserToolStripMenuItem.Click += new System.EventHandler(this.ReportBrowserToolStripMenuItem_Click);
            // 
            // productionToolStripMenuItem
            // 
            this.productionToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.DebugButtonsSettingsToolStripMenuItem,
            this.FirmwareWrapperToolStripMenuItem,
            this.resistorValueConverterToolStripMenuItem,
            this.autocorrectSampleTimeToolStripMenuItem});
            this.productionToolStripMenuItem.Name = "productionToolStripMenuItem";
            resources.ApplyResources(this.productionToolStripMenuItem, "productionToolStripMenuItem");
            // 
            // DebugButtonsSettingsToolStripMenuItem
            // 
            this.DebugButtonsSettingsToolStripMenuItem.Name = "DebugButtonsSettingsToolStripMenuItem";
            resources.ApplyResources(this.DebugButtonsSettingsToolStripMenuItem, "DebugButtonsSettingsToolStripMenuItem");
            this.DebugButtonsSettingsToolStripMenuItem.Click += new System.EventHandler(this.DebugButtonsSettingsToolStripMenuItem_Click);
            // 
            // FirmwareWrapperToolStripMenuItem
            // 
            this.FirmwareWrapperToolStripMenuItem.Name = "FirmwareWrapperToolStripMenuItem";
            resources.ApplyResources(this.FirmwareWrapperToolStripMenuItem, "FirmwareWrapperToolStripMenuItem");
            this.FirmwareWrapperToolStripMenuItem.Click += new System.EventHandler(this.FirmwareWrapperToolStripMenuItem_Click);
            // 
            // resistorValueConverterToolStripMenuItem
            // 
            this.resistorValueConverterToolStripMenuItem.Name = "resistorValueConverterToolStripMenuItem";
            resources.ApplyResources(this.resistorValueConverterToolStripMenuItem, "resistorValueConverterToolStripMenuItem");
            this.resistorValueConverterToolStripMenuItem.Click += new System.EventHandler(this.resistorValueConverterToolStripMenuItem_Click);
            // 
            // autocorrectSampleTimeToolStripMenuItem
            // 
            this.autocorrectSampleTimeToolStripMenuItem.CheckOnClick = true;
            this.autocorrectSampleTimeToolStripMenuItem.Name = "autocorrectSampleTimeToolStripMenuItem";
            resources.ApplyResources(this.autocorrectSampleTimeToolStripMenuItem, "autocorrectSampleTimeToolStripMenuItem");
            this.autocorrectSampleTimeToolStripMenuItem.CheckedChanged += new System.EventHandler(this.autocorrectSampleTimeToolStripMenuItem_CheckedChanged);
            // 
            // helpMenu
            // 
            this.helpMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.contentsToolStripMenuItem,
            this.helpToolStripMenuItem,
            this.CheckForUpdatesToolStripMenuItem,
            this.languageToolStripMenuItem,
            this.indexToolStripMenuItem,
            this.searchToolStripMenuItem,
            this.toolStripSeparator8,
            this.RegisterMenuItem,
            this.aboutToolStripMenuItem});
            this.helpMenu.Name = "helpMenu";
            resources.ApplyResources(this.helpMenu, "helpMenu");
            // 
            // contentsToolStripMenuItem
            // 
            this.contentsToolStripMenuItem.Name = "contentsToolStripMenuItem";
            resources.ApplyResources(this.contentsToolStripMenuItem, "contentsToolStripMenuItem");
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            resources.ApplyResources(this.helpToolStripMenuItem, "helpToolStripMenuItem");
            // 
            // CheckForUpdatesToolStripMenuItem
            // 
            this.CheckForUpdatesToolStripMenuItem.Name = "CheckForUpdatesToolStripMenuItem";
            resources.ApplyResources(this.CheckForUpdatesToolStripMenuItem, "CheckForUpdatesToolStripMenuItem");
            this.CheckForUpdatesToolStripMenuItem.Click += new System.EventHandler(this.CheckForUpdatesToolStripMenuItem_Click);
            // 
            // languageToolStripMenuItem
            // 
            this.languageToolStripMenuItem.Name = "languageToolStripMenuItem";
            resources.ApplyResources(this.languageToolStripMenuItem, "languageToolStripMenuItem");
            this.languageToolStripMenuItem.Click += new System.EventHandler(this.languageToolStripMenuItem_Click);
            // 
            // indexToolStripMenuItem
            // 
            resources.ApplyResources(this.indexToolStripMenuItem, "indexToolStripMenuItem");
            this.indexToolStripMenuItem.Name = "indexToolStripMenuItem";
            // 
            // searchToolStripMenuItem
            // 
            resources.ApplyResources(this.searchToolStripMenuItem, "searchToolStripMenuItem");
            this.searchToolStripMenuItem.Name = "searchToolStripMenuItem";
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            resources.ApplyResources(this.toolStripSeparator8, "toolStripSeparator8");
            // 
            // RegisterMenuItem
            // 
            this.RegisterMenuItem.Name = "RegisterMenuItem";
            resources.ApplyResources(this.RegisterMenuItem, "RegisterMenuItem");
            this.RegisterMenuItem.Click += new System.EventHandler(this.RegisterMenuItem_Click);
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            resources.ApplyResources(this.aboutToolStripMenuItem, "aboutToolStripMenuItem");
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // viewReportsToolStripMenuItem
            // 
            this.viewReportsToolStripMenuItem.Name = "viewReportsToolStripMenuItem";
            resources.ApplyResources(this.viewReportsToolStripMenuItem, "viewReportsToolStripMenuItem");
            this.viewReportsToolStripMenuItem.Click += new System.EventHandler(this.viewReportsToolStripMenuItem_Click);
            // 
            // toolStripSeparator11
            // 
            this.toolStripSeparator11.Name = "toolStripSeparator11";
            resources.ApplyResources(this.toolStripSeparator11, "toolStripSeparator11");
            // 
            // statusStrip
            // 
            resources.ApplyResources(this.statusStrip, "statusStrip");
            this.statusStrip.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripProgressBar,
            this.DataNetStatusConsole,
            this.TransmissionStrengthLabel,
            this.TransmissionStrengthLowLabel,
            this.TransmissionStrengthMediumLabel,
            this.TransmissionStrengthHighLabel,
            this.AlarmColorsLabel,
            this.AlarmLowLabel,
            this.AlarmPreLowLabel,
            this.AlarmNormalLabel,
            this.AlarmPreHighLabel,
            this.AlarmHighLabel});
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.SizingGrip = false;
            // 
            // toolStripProgressBar
            // 
            this.toolStripProgressBar.Name = "toolStripProgressBar";
            resources.ApplyResources(this.toolStripProgressBar, "toolStripProgressBar");
            this.toolStripProgressBar.Step = 1;
            this.toolStripProgressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            // 
            // DataNetStatusConsole
            // 
            resources.ApplyResources(this.DataNetStatusConsole, "DataNetStatusConsole");
            this.DataNetStatusConsole.Name = "DataNetStatusConsole";
            this.DataNetStatusConsole.Spring = true;
            // 
            // TransmissionStrengthLabel
            // 
            this.TransmissionStrengthLabel.Name = "TransmissionStrengthLabel";
            resources.ApplyResources(this.TransmissionStrengthLabel, "TransmissionStrengthLabel");
            // 
            // TransmissionStrengthLowLabel
            // 
            this.TransmissionStrengthLowLabel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(205)))), ((int)(((byte)(41)))), ((int)(((byte)(5)))));
            this.TransmissionStrengthLowLabel.ForeColor = System.Drawing.Color.White;
            this.TransmissionStrengthLowLabel.Name = "TransmissionStrengthLowLabel";
            resources.ApplyResources(this.TransmissionStrengthLowLabel, "TransmissionStrengthLowLabel");
            // 
            // TransmissionStrengthMediumLabel
            // 
            this.TransmissionStrengthMediumLabel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(200)))), ((int)(((byte)(55)))));
            this.TransmissionStrengthMediumLabel.ForeColor = System.Drawing.Color.White;
            this.TransmissionStrengthMediumLabel.Name = "TransmissionStrengthMediumLabel";
            resources.ApplyResources(this.TransmissionStrengthMediumLabel, "TransmissionStrengthMediumLabel");
            // 
            // TransmissionStrengthHighLabel
            // 
            this.TransmissionStrengthHighLabel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(166)))), ((int)(((byte)(199)))), ((int)(((byte)(55)))));
            this.TransmissionStrengthHighLabel.ForeColor = System.Drawing.Color.White;
            this.TransmissionStrengthHighLabel.Name = "TransmissionStrengthHighLabel";
            resources.ApplyResources(this.TransmissionStrengthHighLabel, "TransmissionStrengthHighLabel");
            // 
            // AlarmColorsLabel
            // 
            this.AlarmColorsLabel.Name = "AlarmColorsLabel";
            resources.ApplyResources(this.AlarmColorsLabel, "AlarmColorsLabel");
            // 
            // AlarmLowLabel
            // 
            this.AlarmLowLabel.ActiveLinkColor = System.Drawing.Color.RosyBrown;
            this.AlarmLowLabel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(131)))), ((int)(((byte)(252)))));
            this.AlarmLowLabel.ForeColor = System.Drawing.Color.White;
            this.AlarmLowLabel.Name = "AlarmLowLabel";
            resources.ApplyResources(this.AlarmLowLabel, "AlarmLowLabel");
            // 
            // AlarmPreLowLabel
            // 
            this.AlarmPreLowLabel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(131)))), ((int)(((byte)(195)))), ((int)(((byte)(255)))));
            this.AlarmPreLowLabel.ForeColor = System.Drawing.Color.White;
            this.AlarmPreLowLabel.Name = "AlarmPreLowLabel";
            resources.ApplyResources(this.AlarmPreLowLabel, "AlarmPreLowLabel");
            // 
            // AlarmNormalLabel
            // 
            this.AlarmNormalLabel.ActiveLinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(205)))), ((int)(((byte)(41)))), ((int)(((byte)(5)))));
            this.AlarmNormalLabel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(166)))), ((int)(((byte)(199)))), ((int)(((byte)(55)))));
            this.AlarmNormalLabel.ForeColor = System.Drawing.Color.White;
            this.AlarmNormalLabel.Name = "AlarmNormalLabel";
            resources.ApplyResources(this.AlarmNormalLabel, "AlarmNormalLabel");
            // 
            // AlarmPreHighLabel
            // 
            this.AlarmPreHighLabel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(153)))), ((int)(((byte)(0)))));
            this.AlarmPreHighLabel.ForeColor = System.Drawing.Color.White;
            this.AlarmPreHighLabel.Name = "AlarmPreHighLabel";
            resources.ApplyResources(this.AlarmPreHighLabel, "AlarmPreHighLabel");
            // 
            // AlarmHighLabel
            // 
            this.AlarmHighLabel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(205)))), ((int)(((byte)(41)))), ((int)(((byte)(5)))));
            this.AlarmHighLabel.ForeColor = System.Drawing.Color.White;
            this.AlarmHighLabel.Name = "AlarmHighLabel";
            resources.ApplyResources(this.AlarmHighLabel, "AlarmHighLabel");
            // 
            // toolStripStatusLabel
            // 
            this.toolStripStatusLabel.Name = "toolStripStatusLabel";
            resources.ApplyResources(this.toolStripStatusLabel, "toolStripStatusLabel");
            // 
            // TaskbarIcon
            // 
            this.TaskbarIcon.BalloonTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            resources.ApplyResources(this.TaskbarIcon, "TaskbarIcon");
            this.TaskbarIcon.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.TaskbarIcon_MouseDoubleClick);
            // 
            // ftpInst
            // 
            this.ftpInst.ParentControl = ((System.Windows.Forms.Control)(this));
            this.ftpInst.Timeout = 0;
            this.ftpInst.TransferNotifyInterval = ((long)(4096));
            // 
            // kryptonRibbonGroupButton9
            // 
            resources.ApplyResources(this.kryptonRibbonGroupButton9, "kryptonRibbonGroupButton9");
            // 
            // kryptonContextMenuItems1
            // 
            this.kryptonContextMenuItems1.Text = "";
            // 
            // kryptonContextMenuItems4
            // 
            this.kryptonContextMenuItems4.Text = "";
            // 
            // kryptonContextMenuItems5
            // 
            this.kryptonContextMenuItems5.Text = "";
            // 
            // kryptonContextMenuItems7
            // 
            this.kryptonContextMenuItems7.Text = "";
            // 
            // kryptonContextMenuItems8
            // 
            this.kryptonContextMenuItems8.Text = "";
            // 
            // kryptonContextMenuCheckBox1
            // 
            resources.ApplyResources(this.kryptonContextMenuCheckBox1, "kryptonContextMenuCheckBox1");
            // 
            // kryptonContextMenuItems10
            // 
            this.kryptonContextMenuItems10.Text = "";
            // 
            // DataNetFormParent
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.Ribbon1);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.menuStrip);
            this.IsMdiContainer = true;
            this.LocalCustomPalette = this.MainFormKryptonPalette;
            this.Name = "DataNetFormParent";
            this.PaletteMode = (Krypton.Toolkit.PaletteMode)44;
            this.ShowIcon = false;
            this.TransparencyKey = System.Drawing.Color.Empty;
            this.UseThemeFormChromeBorderWidth = false;
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DataNetFormParent_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.DataNetFormParent_FormClosed);
            this.Load += new System.EventHandler(this.DataNetFormParent_Load);
            this.MdiChildActivate += new System.EventHandler(this.DataNetFormParent_MdiChildActivate);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.DataNetFormParent_KeyPress);
            this.Move += new System.EventHandler(this.DataNetFormParent_Move);
            this.Resize += new System.EventHandler(this.DataNetFormParent_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.Ribbon1)).EndInit();
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
