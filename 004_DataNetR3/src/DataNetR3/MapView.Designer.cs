namespace DataNetR3
{
    public partial class MapView : System.Windows.Forms.Form
    {
        #region Methods (1) 

        // Private Methods (1) 

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MapView));
			this.myOpenFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.DeviceStatesImageList = new System.Windows.Forms.ImageList(this.components);
			this.LoggerContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.DisplayDataLoggerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.DownloadDataLoggerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.CancelDownloadLoggerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.ResetAlarmLoggerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.CallDeviceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.CalibrationLoggerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.CalibrateLoggerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.SaveCalibrationLoggerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.LoadCalibrationLoggerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.ResetCalibrationLoggerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.RestoreFactoryDefaultCalibrationLoggerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.SaveCalibrationDataAsFactoryDefaultLoggerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.UpdateFirmwareLoggerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.CancelFirmwareUpdateLoggerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.LeaveNetworkLoggerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.SetupLoggerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
			this.saveSetupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.loadSetupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.TemplateSetupLoggerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.saveDeviceConfigurationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.launchSetupWizardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.resendSetupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.resetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.testToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.setReferenceDeviceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.debugModeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.eraseEpromToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.StopLoggerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.RunLoggerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.RemoveLoggerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.MarkTimeStampToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.ShowPathLoggerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.DebugStatusLoggerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.SignalTestDataLoggerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.EnableRepeaterModeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.ResetDeviceLoggerStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.TurnOffLoggertToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.DownloadMaintenanceLogLoggerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.TransmissionLevelTestLoggerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.ClearCommunicationCountersLoggerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.CoolTrakModemSettingsLoggerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.LeaveNetworkAndTurnOffLoggerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.connectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.activateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.deactivateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.powerSavingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.ResistorValueToolStripTextBox = new System.Windows.Forms.ToolStripTextBox();
			this.MapViewContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.DebugModeMapViewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.ShowStrikeMessageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.LoadWallpaperMapViewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.ResetWallpaperMapViewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.DisplayDeviceNameToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.loadTestResultsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.BackgroundpictureBox = new System.Windows.Forms.PictureBox();
			this.CoordinatorContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.SetupCoordinatorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.UpdateFirmwareCoordinatorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.CancelFirmwareUpdateReceiverToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.LockNetworkCoordinatorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.FormNewNetworkCoordinatorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.RefreshNetworkConnectionsCoordinatorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.ShowNetworkConnectionsCoordinatorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.MiniDataNetDeviceFilterCoordinatorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.ChangeDNR900ToRepeaterCoordinatorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.SendClockCoordinatorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.SetExternalAlarmToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.ClearExternalAlarmToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.RemoveCoordinatorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.LogFileCoordinatorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.RepeaterContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.SetupRepeaterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.BeepRepeaterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.LeaveNetworkRepeaterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.RemoveRepeaterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.UpdateFirmwareRepeaterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.CancelFirmwareUpdateRepeaterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.ShowPathRepeaterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.SignalTestRepeaterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.DebugStatusRepeaterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.ResetRepeaterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.TurnOffRepeaterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.DownloadMaintenanceLogRepeaterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.TransmissionLevelTestRepeaterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.ChangeDNR900ToReceiverRepeaterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.ChangeDNR900ToSubstituteReceiverRepeaterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.LeaveNetworkAndTurnOffRepeaterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.MicrologKryptonButton = new Krypton.Toolkit.KryptonButton();
			this.BlueliteKryptonButton = new Krypton.Toolkit.KryptonButton();
			this.PicoliteKryptonButton = new Krypton.Toolkit.KryptonButton();
			this.MicroliteKryptonButton = new Krypton.Toolkit.KryptonButton();
			this.DatanetKryptonButton = new Krypton.Toolkit.KryptonButton();
			this.DatanetKryptonButtonLabel = new Krypton.Toolkit.KryptonLabel();
			this.BlueliteKryptonButtonLabel = new Krypton.Toolkit.KryptonLabel();
			this.MicrologKryptonButtonLabel = new Krypton.Toolkit.KryptonLabel();
			this.PicoliteKryptonButtonLabel = new Krypton.Toolkit.KryptonLabel();
			this.MicroliteKryptonButtonLabel = new Krypton.Toolkit.KryptonLabel();
			this.SToolTip = new DataNetBase.Controls.SimpleToolTip();
			this.LoggerContextMenuStrip.SuspendLayout();
			this.MapViewContextMenuStrip.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.BackgroundpictureBox)).BeginInit();
			this.CoordinatorContextMenuStrip.SuspendLayout();
			this.RepeaterContextMenuStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// DeviceStatesImageList
			// 
			this.DeviceStatesImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("DeviceStatesImageList.ImageStream")));
			this.DeviceStatesImageList.TransparentColor = System.Drawing.Color.Transparent;
			this.DeviceStatesImageList.Images.SetKeyName(0, "Battery3.bmp");
			this.DeviceStatesImageList.Images.SetKeyName(1, "Alarm3.bmp");
			this.DeviceStatesImageList.Images.SetKeyName(2, "Gray1.bmp");
			this.DeviceStatesImageList.Images.SetKeyName(3, "Green3.bmp");
			this.DeviceStatesImageList.Images.SetKeyName(4, "Alarm1.bmp");
			this.DeviceStatesImageList.Images.SetKeyName(5, "Alarm2.bmp");
			this.DeviceStatesImageList.Images.SetKeyName(6, "Battery1.bmp");
			this.DeviceStatesImageList.Images.SetKeyName(7, "Battery2.bmp");
			this.DeviceStatesImageList.Images.SetKeyName(8, "Green1.bmp");
			this.DeviceStatesImageList.Images.SetKeyName(9, "Green2.bmp");
			this.DeviceStatesImageList.Images.SetKeyName(10, "Coordinator.bmp");
			// 
			// LoggerContextMenuStrip
			// 
			resources.ApplyResources(this.LoggerContextMenuStrip, "LoggerContextMenuStrip");
			this.LoggerContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.DisplayDataLoggerToolStripMenuItem,
            this.DownloadDataLoggerToolStripMenuItem,
            this.CancelDownloadLoggerToolStripMenuItem,
            this.ResetAlarmLoggerToolStripMenuItem,
            this.CallDeviceToolStripMenuItem,
            this.CalibrationLoggerToolStripMenuItem,
            this.UpdateFirmwareLoggerToolStripMenuItem,
            this.CancelFirmwareUpdateLoggerToolStripMenuItem,
            this.LeaveNetworkLoggerToolStripMenuItem,
            this.SetupLoggerToolStripMenuItem,
            this.toolStripMenuItem1,
            this.TemplateSetupLoggerToolStripMenuItem,
            this.StopLoggerToolStripMenuItem,
            this.RunLoggerToolStripMenuItem,
            this.RemoveLoggerToolStripMenuItem,
            this.MarkTimeStampToolStripMenuItem,
            this.ShowPathLoggerToolStripMenuItem,
            this.DebugStatusLoggerToolStripMenuItem,
            this.SignalTestDataLoggerToolStripMenuItem,
            this.EnableRepeaterModeToolStripMenuItem,
            this.ResetDeviceLoggerStripMenuItem,
            this.TurnOffLoggertToolStripMenuItem,
            this.DownloadMaintenanceLogLoggerToolStripMenuItem,
            this.TransmissionLevelTestLoggerToolStripMenuItem,
            this.ClearCommunicationCountersLoggerToolStripMenuItem,
            this.CoolTrakModemSettingsLoggerToolStripMenuItem,
            this.LeaveNetworkAndTurnOffLoggerToolStripMenuItem,
            this.connectToolStripMenuItem,
            this.activateToolStripMenuItem,
            this.deactivateToolStripMenuItem,
            this.powerSavingToolStripMenuItem});
			this.LoggerContextMenuStrip.Name = "DeviceIconContextMenuStrip";
			this.LoggerContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.LoggerContextMenuStrip_Opening);
			// 
			// DisplayDataLoggerToolStripMenuItem
			// 
			this.DisplayDataLoggerToolStripMenuItem.Name = "DisplayDataLoggerToolStripMenuItem";
			resources.ApplyResources(this.DisplayDataLoggerToolStripMenuItem, "DisplayDataLoggerToolStripMenuItem");
			this.DisplayDataLoggerToolStripMenuItem.Tag = "DisplayData";
			this.DisplayDataLoggerToolStripMenuItem.Click += new System.EventHandler(this.DisplayDataLoggerToolStripMenuItem_Click);
			// 
			// DownloadDataLoggerToolStripMenuItem
			// 
			this.DownloadDataLoggerToolStripMenuItem.Name = "DownloadDataLoggerToolStripMenuItem";
			resources.ApplyResources(this.DownloadDataLoggerToolStripMenuItem, "DownloadDataLoggerToolStripMenuItem");
			this.DownloadDataLoggerToolStripMenuItem.Tag = "Download";
			this.DownloadDataLoggerToolStripMenuItem.Click += new System.EventHandler(this.DownloadDataLoggerToolStripMenuItem_Click);
			// 
			// CancelDownloadLoggerToolStripMenuItem
			// 
			this.CancelDownloadLoggerToolStripMenuItem.Name = "CancelDownloadLoggerToolStripMenuItem";
			resources.ApplyResources(this.CancelDownloadLoggerToolStripMenuItem, "CancelDownloadLoggerToolStripMenuItem");
			this.CancelDownloadLoggerToolStripMenuItem.Tag = "CancelDownload";
			this.CancelDownloadLoggerToolStripMenuItem.Click += new System.EventHandler(this.CancelDownloadLoggerToolStripMenuItem_Click);
			// 
			// ResetAlarmLoggerToolStripMenuItem
			// 
			this.ResetAlarmLoggerToolStripMenuItem.Name = "ResetAlarmLoggerToolStripMenuItem";
			resources.ApplyResources(this.ResetAlarmLoggerToolStripMenuItem, "ResetAlarmLoggerToolStripMenuItem");
			this.ResetAlarmLoggerToolStripMenuItem.Tag = "ResetAlarm";
			this.ResetAlarmLoggerToolStripMenuItem.Click += new System.EventHandler(this.ResetAlarmLoggerToolStripMenuItem_Click);
			// 
			// CallDeviceToolStripMenuItem
			// 
			this.CallDeviceToolStripMenuItem.Name = "CallDeviceToolStripMenuItem";
			resources.ApplyResources(this.CallDeviceToolStripMenuItem, "CallDeviceToolStripMenuItem");
			this.CallDeviceToolStripMenuItem.Tag = "CallDevice";
			this.CallDeviceToolStripMenuItem.Click += new System.EventHandler(this.CallDeviceToolStripMenuItem_Click);
			// 
			// CalibrationLoggerToolStripMenuItem
			// 
			this.CalibrationLoggerToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.CalibrateLoggerToolStripMenuItem,
            this.SaveCalibrationLoggerToolStripMenuItem,
            this.LoadCalibrationLoggerToolStripMenuItem,
            this.ResetCalibrationLoggerToolStripMenuItem,
            this.RestoreFactoryDefaultCalibrationLoggerToolStripMenuItem,
            this.SaveCalibrationDataAsFactoryDefaultLoggerToolStripMenuItem});
			this.CalibrationLoggerToolStripMenuItem.Name = "CalibrationLoggerToolStripMenuItem";
			resources.ApplyResources(this.CalibrationLoggerToolStripMenuItem, "CalibrationLoggerToolStripMenuItem");
			this.CalibrationLoggerToolStripMenuItem.Tag = "Calibration";
			// 
			// CalibrateLoggerToolStripMenuItem
			// 
			this.CalibrateLoggerToolStripMenuItem.Name = "CalibrateLoggerToolStripMenuItem";
			resources.ApplyResources(this.CalibrateLoggerToolStripMenuItem, "CalibrateLoggerToolStripMenuItem");
			this.CalibrateLoggerToolStripMenuItem.Click += new System.EventHandler(this.CalibrateLoggerToolStripMenuItem_Click);
			// 
			// SaveCalibrationLoggerToolStripMenuItem
			// 
			this.SaveCalibrationLoggerToolStripMenuItem.Name = "SaveCalibrationLoggerToolStripMenuItem";
			resources.ApplyResources(this.SaveCalibrationLoggerToolStripMenuItem, "SaveCalibrationLoggerToolStripMenuItem");
			this.SaveCalibrationLoggerToolStripMenuItem.Tag = "CalibrationSave";
			this.SaveCalibrationLoggerToolStripMenuItem.Click += new System.EventHandler(this.SaveCalibrationLoggerToolStripMenuItem_Click);
			// 
			// LoadCalibrationLoggerToolStripMenuItem
			// 
			this.LoadCalibrationLoggerToolStripMenuItem.Name = "LoadCalibrationLoggerToolStripMenuItem";
			resources.ApplyResources(this.LoadCalibrationLoggerToolStripMenuItem, "LoadCalibrationLoggerToolStripMenuItem");
			this.LoadCalibrationLoggerToolStripMenuItem.Tag = "CalibrationLoad";
			this.LoadCalibrationLoggerToolStripMenuItem.Click += new System.EventHandler(this.LoadCalibrationLoggerToolStripMenuItem_Click);
			// 
			// ResetCalibrationLoggerToolStripMenuItem
			// 
			this.ResetCalibrationLoggerToolStripMenuItem.Name = "ResetCalibrationLoggerToolStripMenuItem";
			resources.ApplyResources(this.ResetCalibrationLoggerToolStripMenuItem, "ResetCalibrationLoggerToolStripMenuItem");
			this.ResetCalibrationLoggerToolStripMenuItem.Tag = "CalibrationReset";
			this.ResetCalibrationLoggerToolStripMenuItem.Click += new System.EventHandler(this.ResetCalibrationLoggerToolStripMenuItem_Click);
			// 
			// RestoreFactoryDefaultCalibrationLoggerToolStripMenuItem
			// 
			this.RestoreFactoryDefaultCalibrationLoggerToolStripMenuItem.Name = "RestoreFactoryDefaultCalibrationLoggerToolStripMenuItem";
			resources.ApplyResources(this.RestoreFactoryDefaultCalibrationLoggerToolStripMenuItem, "RestoreFactoryDefaultCalibrationLoggerToolStripMenuItem");
			this.RestoreFactoryDefaultCalibrationLoggerToolStripMenuItem.Tag = "CalibrationDefaultRestore";
			this.RestoreFactoryDefaultCalibrationLoggerToolStripMenuItem.Click += new System.EventHandler(this.RestoreFactoryDefaultCalibrationLoggerToolStripMenuItem_Click);
			// 
			// SaveCalibrationDataAsFactoryDefaultLoggerToolStripMenuItem
			// 
			this.SaveCalibrationDataAsFactoryDefaultLoggerToolStripMenuItem.Name = "SaveCalibrationDataAsFactoryDefaultLoggerToolStripMenuItem";
			resources.ApplyResources(this.SaveCalibrationDataAsFactoryDefaultLoggerToolStripMenuItem, "SaveCalibrationDataAsFactoryDefaultLoggerToolStripMenuItem");
			this.SaveCalibrationDataAsFactoryDefaultLoggerToolStripMenuItem.Tag = "CalibrationDefaultSave";
			this.SaveCalibrationDataAsFactoryDefaultLoggerToolStripMenuItem.Click += new System.EventHandler(this.SaveCalibrationDataAsFactoryDefaultLoggerToolStripMenuItem_Click);
			// 
			// UpdateFirmwareLoggerToolStripMenuItem
			// 
			this.UpdateFirmwareLoggerToolStripMenuItem.Name = "UpdateFirmwareLoggerToolStripMenuItem";
			resources.ApplyResources(this.UpdateFirmwareLoggerToolStripMenuItem, "UpdateFirmwareLoggerToolStripMenuItem");
			this.UpdateFirmwareLoggerToolStripMenuItem.Tag = "UpdateFirmware";
			this.UpdateFirmwareLoggerToolStripMenuItem.Click += new System.EventHandler(this.UpdateFirmwareLoggerToolStripMenuItem_Click);
			// 
			// CancelFirmwareUpdateLoggerToolStripMenuItem
			// 
			this.CancelFirmwareUpdateLoggerToolStripMenuItem.Name = "CancelFirmwareUpdateLoggerToolStripMenuItem";
			resources.ApplyResources(this.CancelFirmwareUpdateLoggerToolStripMenuItem, "CancelFirmwareUpdateLoggerToolStripMenuItem");
			this.CancelFirmwareUpdateLoggerToolStripMenuItem.Tag = "CancelFirmwareUpdate";
			this.CancelFirmwareUpdateLoggerToolStripMenuItem.Click += new System.EventHandler(this.CancelFirmwareUpdateToolStripMenuItem_Click);
			// 
			// LeaveNetworkLoggerToolStripMenuItem
			// 
			this.LeaveNetworkLoggerToolStripMenuItem.Name = "LeaveNetworkLoggerToolStripMenuItem";
			resources.ApplyResources(this.LeaveNetworkLoggerToolStripMenuItem, "LeaveNetworkLoggerToolStripMenuItem");
			this.LeaveNetworkLoggerToolStripMenuItem.Tag = "LeaveNetwork";
			this.LeaveNetworkLoggerToolStripMenuItem.Click += new System.EventHandler(this.LeaveNetworkLoggerToolStripMenuItem_Click);
			// 
			// SetupLoggerToolStripMenuItem
			// 
			this.SetupLoggerToolStripMenuItem.Name = "SetupLoggerToolStripMenuItem";
			resources.ApplyResources(this.SetupLoggerToolStripMenuItem, "SetupLoggerToolStripMenuItem");
			this.SetupLoggerToolStripMenuItem.Tag = "Setup";
			this.SetupLoggerToolStripMenuItem.Click += new System.EventHandler(this.SetupLoggerToolStripMenuItem_Click);
			// 
			// toolStripMenuItem1
			// 
			this.toolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.saveSetupToolStripMenuItem,
            this.loadSetupToolStripMenuItem});
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
			this.toolStripMenuItem1.Tag = "SetupFile";
			// 
			// saveSetupToolStripMenuItem
			// 
			this.saveSetupToolStripMenuItem.Name = "saveSetupToolStripMenuItem";
			resources.ApplyResources(this.saveSetupToolStripMenuItem, "saveSetupToolStripMenuItem");
			this.saveSetupToolStripMenuItem.Click += new System.EventHandler(this.SaveDeviceConfigurationLoggerToolStripMenuItem_Click);
			// 
			// loadSetupToolStripMenuItem
			// 
			this.loadSetupToolStripMenuItem.Name = "loadSetupToolStripMenuItem";
			resources.ApplyResources(this.loadSetupToolStripMenuItem, "loadSetupToolStripMenuItem");
			this.loadSetupToolStripMenuItem.Click += new System.EventHandler(this.LoadDeviceConfigurationLoggerToolStripMenuItem_Click);
			// 
			// TemplateSetupLoggerToolStripMenuItem
			// 
			this.TemplateSetupLoggerToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.saveDeviceConfigurationToolStripMenuItem,
            this.launchSetupWizardToolStripMenuItem,
            this.resendSetupToolStripMenuItem,
            this.resetToolStripMenuItem,
            this.testToolStripMenuItem,
            this.setReferenceDeviceToolStripMenuItem,
            this.debugModeToolStripMenuItem,
            this.eraseEpromToolStripMenuItem});
			this.TemplateSetupLoggerToolStripMenuItem.Name = "TemplateSetupLoggerToolStripMenuItem";
			resources.ApplyResources(this.TemplateSetupLoggerToolStripMenuItem, "TemplateSetupLoggerToolStripMenuItem");
			this.TemplateSetupLoggerToolStripMenuItem.Tag = "TemplateSetup";
			// 
			// saveDeviceConfigurationToolStripMenuItem
			// 
			this.saveDeviceConfigurationToolStripMenuItem.Name = "saveDeviceConfigurationToolStripMenuItem";
			resources.ApplyResources(this.saveDeviceConfigurationToolStripMenuItem, "saveDeviceConfigurationToolStripMenuItem");
			this.saveDeviceConfigurationToolStripMenuItem.Click += new System.EventHandler(this.SaveDeviceConfigurationLoggerToolStripMenuItem_Click);
			// 
			// launchSetupWizardToolStripMenuItem
			// 
			this.launchSetupWizardToolStripMenuItem.Name = "launchSetupWizardToolStripMenuItem";
			resources.ApplyResources(this.launchSetupWizardToolStripMenuItem, "launchSetupWizardToolStripMenuItem");
			this.launchSetupWizardToolStripMenuItem.Click += new System.EventHandler(this.TemplateSetupLoggerToolStripMenuItem_Click);
			// 
			// resendSetupToolStripMenuItem
			// 
			this.resendSetupToolStripMenuItem.Name = "resendSetupToolStripMenuItem";
			resources.ApplyResources(this.resendSetupToolStripMenuItem, "resendSetupToolStripMenuItem");
			this.resendSetupToolStripMenuItem.Click += new System.EventHandler(this.ResendSetupLoggerStripMenuItem_Click);
			// 
			// resetToolStripMenuItem
			// 
			this.resetToolStripMenuItem.Name = "resetToolStripMenuItem";
			resources.ApplyResources(this.resetToolStripMenuItem, "resetToolStripMenuItem");
			this.resetToolStripMenuItem.Click += new System.EventHandler(this.ResetDeviceLoggerStripMenuItem_Click);
			// 
			// testToolStripMenuItem
			// 
			this.testToolStripMenuItem.Name = "testToolStripMenuItem";
			resources.ApplyResources(this.testToolStripMenuItem, "testToolStripMenuItem");
			this.testToolStripMenuItem.Tag = "Test";
			// 
			// setReferenceDeviceToolStripMenuItem
			// 
			this.setReferenceDeviceToolStripMenuItem.CheckOnClick = true;
			this.setReferenceDeviceToolStripMenuItem.Name = "setReferenceDeviceToolStripMenuItem";
			resources.ApplyResources(this.setReferenceDeviceToolStripMenuItem, "setReferenceDeviceToolStripMenuItem");
			this.setReferenceDeviceToolStripMenuItem.Tag = "SetReferenceDevice";
			this.setReferenceDeviceToolStripMenuItem.Click += new System.EventHandler(this.setReferenceDeviceToolStripMenuItem_Click);
			// 
			// debugModeToolStripMenuItem
			// 
			this.debugModeToolStripMenuItem.Name = "debugModeToolStripMenuItem";
			resources.ApplyResources(this.debugModeToolStripMenuItem, "debugModeToolStripMenuItem");
			this.debugModeToolStripMenuItem.Tag = "DebugMode";
			this.debugModeToolStripMenuItem.Click += new System.EventHandler(this.debugModeToolStripMenuItem_Click);
			// 
			// eraseEpromToolStripMenuItem
			// 
			this.eraseEpromToolStripMenuItem.Name = "eraseEpromToolStripMenuItem";
			resources.ApplyResources(this.eraseEpromToolStripMenuItem, "eraseEpromToolStripMenuItem");
			this.eraseEpromToolStripMenuItem.Click += new System.EventHandler(this.EraseEpromLoggerStripMenuItem_Click);
			// 
			// StopLoggerToolStripMenuItem
			// 
			this.StopLoggerToolStripMenuItem.Name = "StopLoggerToolStripMenuItem";
			resources.ApplyResources(this.StopLoggerToolStripMenuItem, "StopLoggerToolStripMenuItem");
			this.StopLoggerToolStripMenuItem.Tag = "Stop";
			this.StopLoggerToolStripMenuItem.Click += new System.EventHandler(this.StopLoggerToolStripMenuItem_Click);
			// 
			// RunLoggerToolStripMenuItem
			// 
			this.RunLoggerToolStripMenuItem.Name = "RunLoggerToolStripMenuItem";
			resources.ApplyResources(this.RunLoggerToolStripMenuItem, "RunLoggerToolStripMenuItem");
			this.RunLoggerToolStripMenuItem.Tag = "Run";
			this.RunLoggerToolStripMenuItem.Click += new System.EventHandler(this.RunLoggerToolStripMenuItem_Click);
			// 
			// RemoveLoggerToolStripMenuItem
			// 
			this.RemoveLoggerToolStripMenuItem.Name = "RemoveLoggerToolStripMenuItem";
			resources.ApplyResources(this.RemoveLoggerToolStripMenuItem, "RemoveLoggerToolStripMenuItem");
			this.RemoveLoggerToolStripMenuItem.Tag = "RemoveFromMap";
			this.RemoveLoggerToolStripMenuItem.Click += new System.EventHandler(this.RemoveLoggerToolStripMenuItem_Click);
			// 
			// MarkTimeStampToolStripMenuItem
			// 
			this.MarkTimeStampToolStripMenuItem.Name = "MarkTimeStampToolStripMenuItem";
			resources.ApplyResources(this.MarkTimeStampToolStripMenuItem, "MarkTimeStampToolStripMenuItem");
			this.MarkTimeStampToolStripMenuItem.Tag = "MarkTimeStamp";
			this.MarkTimeStampToolStripMenuItem.Click += new System.EventHandler(this.MarkTimeStampToolStripMenuItem_Click);
			// 
			// ShowPathLoggerToolStripMenuItem
			// 
			this.ShowPathLoggerToolStripMenuItem.Name = "ShowPathLoggerToolStripMenuItem";
			resources.ApplyResources(this.ShowPathLoggerToolStripMenuItem, "ShowPathLoggerToolStripMenuItem");
			this.ShowPathLoggerToolStripMenuItem.Tag = "ShowPath";
			this.ShowPathLoggerToolStripMenuItem.Click += new System.EventHandler(this.ShowPathLoggerToolStripMenuItem_Click);
			// 
			// DebugStatusLoggerToolStripMenuItem
			// 
			this.DebugStatusLoggerToolStripMenuItem.Name = "DebugStatusLoggerToolStripMenuItem";
			resources.ApplyResources(this.DebugStatusLoggerToolStripMenuItem, "DebugStatusLoggerToolStripMenuItem");
			this.DebugStatusLoggerToolStripMenuItem.Tag = "DebugStatus";
			this.DebugStatusLoggerToolStripMenuItem.Click += new System.EventHandler(this.DebugStatusLoggerToolStripMenuItem_Click);
			// 
			// SignalTestDataLoggerToolStripMenuItem
			// 
			this.SignalTestDataLoggerToolStripMenuItem.Name = "SignalTestDataLoggerToolStripMenuItem";
			resources.ApplyResources(this.SignalTestDataLoggerToolStripMenuItem, "SignalTestDataLoggerToolStripMenuItem");
			this.SignalTestDataLoggerToolStripMenuItem.Tag = "SignalTest";
			this.SignalTestDataLoggerToolStripMenuItem.Click += new System.EventHandler(this.SignalTestDataLoggerToolStripMenuItem_Click);
			// 
			// EnableRepeaterModeToolStripMenuItem
			// 
			this.EnableRepeaterModeToolStripMenuItem.Name = "EnableRepeaterModeToolStripMenuItem";
			resources.ApplyResources(this.EnableRepeaterModeToolStripMenuItem, "EnableRepeaterModeToolStripMenuItem");
			this.EnableRepeaterModeToolStripMenuItem.Tag = "RepeaterMode";
			this.EnableRepeaterModeToolStripMenuItem.Click += new System.EventHandler(this.EnableRepeaterModeToolStripMenuItem_Click);
			// 
			// ResetDeviceLoggerStripMenuItem
			// 
			this.ResetDeviceLoggerStripMenuItem.Name = "ResetDeviceLoggerStripMenuItem";
			resources.ApplyResources(this.ResetDeviceLoggerStripMenuItem, "ResetDeviceLoggerStripMenuItem");
			this.ResetDeviceLoggerStripMenuItem.Tag = "Reset";
			this.ResetDeviceLoggerStripMenuItem.Click += new System.EventHandler(this.ResetDeviceLoggerStripMenuItem_Click);
			// 
			// TurnOffLoggertToolStripMenuItem
			// 
			this.TurnOffLoggertToolStripMenuItem.Name = "TurnOffLoggertToolStripMenuItem";
			resources.ApplyResources(this.TurnOffLoggertToolStripMenuItem, "TurnOffLoggertToolStripMenuItem");
			this.TurnOffLoggertToolStripMenuItem.Tag = "TurnOff";
			this.TurnOffLoggertToolStripMenuItem.Click += new System.EventHandler(this.TurnOffLoggertToolStripMenuItem_Click);
			// 
			// DownloadMaintenanceLogLoggerToolStripMenuItem
			// 
			this.DownloadMaintenanceLogLoggerToolStripMenuItem.Name = "DownloadMaintenanceLogLoggerToolStripMenuItem";
			resources.ApplyResources(this.DownloadMaintenanceLogLoggerToolStripMenuItem, "DownloadMaintenanceLogLoggerToolStripMenuItem");
			this.DownloadMaintenanceLogLoggerToolStripMenuItem.Tag = "DownloadMaintenanceLog";
			this.DownloadMaintenanceLogLoggerToolStripMenuItem.Click += new System.EventHandler(this.DownloadMaintenanceLogLoggerToolStripMenuItem_Click);
			// 
			// TransmissionLevelTestLoggerToolStripMenuItem
			// 
			this.TransmissionLevelTestLoggerToolStripMenuItem.Name = "TransmissionLevelTestLoggerToolStripMenuItem";
			resources.ApplyResources(this.TransmissionLevelTestLoggerToolStripMenuItem, "TransmissionLevelTestLoggerToolStripMenuItem");
			this.TransmissionLevelTestLoggerToolStripMenuItem.Tag = "TransmissionLevelTest";
			this.TransmissionLevelTestLoggerToolStripMenuItem.Click += new System.EventHandler(this.TransmissionLevelTestLoggerToolStripMenuItem_Click);
			// 
			// ClearCommunicationCountersLoggerToolStripMenuItem
			// 
			this.ClearCommunicationCountersLoggerToolStripMenuItem.Name = "ClearCommunicationCountersLoggerToolStripMenuItem";
			resources.ApplyResources(this.ClearCommunicationCountersLoggerToolStripMenuItem, "ClearCommunicationCountersLoggerToolStripMenuItem");
			this.ClearCommunicationCountersLoggerToolStripMenuItem.Tag = "ClearCommunicationCounters";
			this.ClearCommunicationCountersLoggerToolStripMenuItem.Click += new System.EventHandler(this.ClearCommunicationCountersLoggerToolStripMenuItem_Click);
			// 
			// CoolTrakModemSettingsLoggerToolStripMenuItem
			// 
			this.CoolTrakModemSettingsLoggerToolStripMenuItem.Name = "CoolTrakModemSettingsLoggerToolStripMenuItem";
			resources.ApplyResources(this.CoolTrakModemSettingsLoggerToolStripMenuItem, "CoolTrakModemSettingsLoggerToolStripMenuItem");
			this.CoolTrakModemSettingsLoggerToolStripMenuItem.Tag = "CoolTrakModemSettings";
			this.CoolTrakModemSettingsLoggerToolStripMenuItem.Click += new System.EventHandler(this.CoolTrakModemSettingsLoggerToolStripMenuItem_Click);
			// 
			// LeaveNetworkAndTurnOffLoggerToolStripMenuItem
			// 
			this.LeaveNetworkAndTurnOffLoggerToolStripMenuItem.Name = "LeaveNetworkAndTurnOffLoggerToolStripMenuItem";
			resources.ApplyResources(this.LeaveNetworkAndTurnOffLoggerToolStripMenuItem, "LeaveNetworkAndTurnOffLoggerToolStripMenuItem");
			this.LeaveNetworkAndTurnOffLoggerToolStripMenuItem.Tag = "LeaveNetworkAndTurnOff";
			this.LeaveNetworkAndTurnOffLoggerToolStripMenuItem.Click += new System.EventHandler(this.LeaveNetworkAndTurnOffLoggerToolStripMenuItem_Click);
			// 
			// connectToolStripMenuItem
			// 
			this.connectToolStripMenuItem.Name = "connectToolStripMenuItem";
			resources.ApplyResources(this.connectToolStripMenuItem, "connectToolStripMenuItem");
			this.connectToolStripMenuItem.Tag = "Connect";
			this.connectToolStripMenuItem.Click += new System.EventHandler(this.connectToolStripMenuItem_Click);
			// 
			// activateToolStripMenuItem
			// 
			this.activateToolStripMenuItem.Name = "activateToolStripMenuItem";
			resources.ApplyResources(this.activateToolStripMenuItem, "activateToolStripMenuItem");
			this.activateToolStripMenuItem.Tag = "ActivateDevice";
			this.activateToolStripMenuItem.Click += new System.EventHandler(this.activateToolStripMenuItem_Click);
			// 
			// deactivateToolStripMenuItem
			// 
			this.deactivateToolStripMenuItem.Name = "deactivateToolStripMenuItem";
			resources.ApplyResources(this.deactivateToolStripMenuItem, "deactivateToolStripMenuItem");
			this.deactivateToolStripMenuItem.Tag = "DeactivateDevice";
			this.deactivateToolStripMenuItem.Click += new System.EventHandler(this.deactivateToolStripMenuItem_Click);
			// 
			// powerSavingToolStripMenuItem
			// 
			this.powerSavingToolStripMenuItem.Name = "powerSavingToolStripMenuItem";
			resources.ApplyResources(this.powerSavingToolStripMenuItem, "powerSavingToolStripMenuItem");
			this.powerSavingToolStripMenuItem.Tag = "PowerSaving";
			this.powerSavingToolStripMenuItem.Click += new System.EventHandler(this.powerSavingToolStripMenuItem_Click);
			// 
			// ResistorValueToolStripTextBox
			// 
			resources.ApplyResources(this.ResistorValueToolStripTextBox, "ResistorValueToolStripTextBox");
			this.ResistorValueToolStripTextBox.Name = "ResistorValueToolStripTextBox";
			// 
			// MapViewContextMenuStrip
			// 
			this.MapViewContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.DebugModeMapViewToolStripMenuItem,
            this.ShowStrikeMessageToolStripMenuItem,
            this.LoadWallpaperMapViewToolStripMenuItem,
            this.ResetWallpaperMapViewToolStripMenuItem,
            this.DisplayDeviceNameToolStripMenuItem,
            this.loadTestResultsMenuItem});
			this.MapViewContextMenuStrip.Name = "MapViewContextMenuStrip";
			resources.ApplyResources(this.MapViewContextMenuStrip, "MapViewContextMenuStrip");
			this.MapViewContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.MapViewContextMenuStrip_Opening);
			// 
			// DebugModeMapViewToolStripMenuItem
			// 
			this.DebugModeMapViewToolStripMenuItem.CheckOnClick = true;
			this.DebugModeMapViewToolStripMenuItem.Name = "DebugModeMapViewToolStripMenuItem";
			resources.ApplyResources(this.DebugModeMapViewToolStripMenuItem, "DebugModeMapViewToolStripMenuItem");
			this.DebugModeMapViewToolStripMenuItem.CheckStateChanged += new System.EventHandler(this.DebugModeMapViewToolStripMenuItem_CheckStateChanged);
			// 
			// ShowStrikeMessageToolStripMenuItem
			// 
			this.ShowStrikeMessageToolStripMenuItem.CheckOnClick = true;
			this.ShowStrikeMessageToolStripMenuItem.Name = "ShowStrikeMessageToolStripMenuItem";
			resources.ApplyResources(this.ShowStrikeMessageToolStripMenuItem, "ShowStrikeMessageToolStripMenuItem");
			// 
			// LoadWallpaperMapViewToolStripMenuItem
			// 
			this.LoadWallpaperMapViewToolStripMenuItem.Name = "LoadWallpaperMapViewToolStripMenuItem";
			resources.ApplyResources(this.LoadWallpaperMapViewToolStripMenuItem, "LoadWallpaperMapViewToolStripMenuItem");
			this.LoadWallpaperMapViewToolStripMenuItem.Click += new System.EventHandler(this.LoadWallpaperMapViewToolStripMenuItem_Click);
			// 
			// ResetWallpaperMapViewToolStripMenuItem
			// 
			this.ResetWallpaperMapViewToolStripMenuItem.Name = "ResetWallpaperMapViewToolStripMenuItem";
			resources.ApplyResources(this.ResetWallpaperMapViewToolStripMenuItem, "ResetWallpaperMapViewToolStripMenuItem");
			this.ResetWallpaperMapViewToolStripMenuItem.Click += new System.EventHandler(this.ResetWallpaperMapViewToolStripMenuItem_Click);
			// 
			// DisplayDeviceNameToolStripMenuItem
			// 
			this.DisplayDeviceNameToolStripMenuItem.Name = "DisplayDeviceNameToolStripMenuItem";
			resources.ApplyResources(this.DisplayDeviceNameToolStripMenuItem, "DisplayDeviceNameToolStripMenuItem");
			this.DisplayDeviceNameToolStripMenuItem.Click += new System.EventHandler(this.DisplayDeviceNameToolStripMenuItem_Click);
			// 
			// loadTestResultsMenuItem
			// 
			this.loadTestResultsMenuItem.Name = "loadTestResultsMenuItem";
			resources.ApplyResources(this.loadTestResultsMenuItem, "loadTestResultsMenuItem");
			// 
			// BackgroundpictureBox
			// 
			this.BackgroundpictureBox.BackColor = System.Drawing.SystemColors.ButtonHighlight;
			resources.ApplyResources(this.BackgroundpictureBox, "BackgroundpictureBox");
			this.BackgroundpictureBox.Name = "BackgroundpictureBox";
			this.BackgroundpictureBox.TabStop = false;
			this.BackgroundpictureBox.Click += new System.EventHandler(this.BackgroundpictureBox_Click);
			this.BackgroundpictureBox.Paint += new System.Windows.Forms.PaintEventHandler(this.BackgroundpictureBox_Paint);
			this.BackgroundpictureBox.DoubleClick += new System.EventHandler(this.BackgroundpictureBox_DoubleClick);
			this.BackgroundpictureBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.BackgroundpictureBox_MouseDown);
			this.BackgroundpictureBox.MouseMove += new System.Windows.Forms.MouseEventHandler(this.BackgroundpictureBox_MouseMove);
			this.BackgroundpictureBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this.BackgroundpictureBox_MouseUp);
			// 
			// CoordinatorContextMenuStrip
			// 
			this.CoordinatorContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.SetupCoordinatorToolStripMenuItem,
            this.UpdateFirmwareCoordinatorToolStripMenuItem,
            this.CancelFirmwareUpdateReceiverToolStripMenuItem,
            this.LockNetworkCoordinatorToolStripMenuItem,
            this.FormNewNetworkCoordinatorToolStripMenuItem,
            this.RefreshNetworkConnectionsCoordinatorToolStripMenuItem,
            this.ShowNetworkConnectionsCoordinatorToolStripMenuItem,
            this.MiniDataNetDeviceFilterCoordinatorToolStripMenuItem,
            this.ChangeDNR900ToRepeaterCoordinatorToolStripMenuItem,
            this.SendClockCoordinatorToolStripMenuItem,
            this.SetExternalAlarmToolStripMenuItem,
            this.ClearExternalAlarmToolStripMenuItem,
            this.RemoveCoordinatorToolStripMenuItem,
            this.LogFileCoordinatorToolStripMenuItem});
			this.CoordinatorContextMenuStrip.Name = "CoordinatorContextMenuStrip";
			resources.ApplyResources(this.CoordinatorContextMenuStrip, "CoordinatorContextMenuStrip");
			this.CoordinatorContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.CoordinatorContextMenuStrip_Opening);
			// 
			// SetupCoordinatorToolStripMenuItem
			// 
			this.SetupCoordinatorToolStripMenuItem.Name = "SetupCoordinatorToolStripMenuItem";
			resources.ApplyResources(this.SetupCoordinatorToolStripMenuItem, "SetupCoordinatorToolStripMenuItem");
			this.SetupCoordinatorToolStripMenuItem.Tag = "Setup";
			this.SetupCoordinatorToolStripMenuItem.Click += new System.EventHandler(this.SetupCoordinatorToolStripMenuItem_Click);
			// 
			// UpdateFirmwareCoordinatorToolStripMenuItem
			// 
			this.UpdateFirmwareCoordinatorToolStripMenuItem.Name = "UpdateFirmwareCoordinatorToolStripMenuItem";
			resources.ApplyResources(this.UpdateFirmwareCoordinatorToolStripMenuItem, "UpdateFirmwareCoordinatorToolStripMenuItem");
			this.UpdateFirmwareCoordinatorToolStripMenuItem.Tag = "UpdateFirmware";
			this.UpdateFirmwareCoordinatorToolStripMenuItem.Click += new System.EventHandler(this.UpdateFirmwareCoordinatorToolStripMenuItem_Click);
			// 
			// CancelFirmwareUpdateReceiverToolStripMenuItem
			// 
			this.CancelFirmwareUpdateReceiverToolStripMenuItem.Name = "CancelFirmwareUpdateReceiverToolStripMenuItem";
			resources.ApplyResources(this.CancelFirmwareUpdateReceiverToolStripMenuItem, "CancelFirmwareUpdateReceiverToolStripMenuItem");
			this.CancelFirmwareUpdateReceiverToolStripMenuItem.Tag = "CancelFirmwareUpdate";
			this.CancelFirmwareUpdateReceiverToolStripMenuItem.Click += new System.EventHandler(this.CancelFirmwareUpdateReceiverToolStripMenuItem_Click);
			// 
			// LockNetworkCoordinatorToolStripMenuItem
			// 
			this.LockNetworkCoordinatorToolStripMenuItem.Name = "LockNetworkCoordinatorToolStripMenuItem";
			resources.ApplyResources(this.LockNetworkCoordinatorToolStripMenuItem, "LockNetworkCoordinatorToolStripMenuItem");
			this.LockNetworkCoordinatorToolStripMenuItem.Tag = "LockNetwork";
			this.LockNetworkCoordinatorToolStripMenuItem.Click += new System.EventHandler(this.LockNetworkCoordinatorToolStripMenuItem_Click);
			// 
			// FormNewNetworkCoordinatorToolStripMenuItem
			// 
			this.FormNewNetworkCoordinatorToolStripMenuItem.Name = "FormNewNetworkCoordinatorToolStripMenuItem";
			resources.ApplyResources(this.FormNewNetworkCoordinatorToolStripMenuItem, "FormNewNetworkCoordinatorToolStripMenuItem");
			this.FormNewNetworkCoordinatorToolStripMenuItem.Tag = "FormNewNetwork";
			this.FormNewNetworkCoordinatorToolStripMenuItem.Click += new System.EventHandler(this.FormNewNetworkCoordinatorToolStripMenuItem_Click);
			// 
			// RefreshNetworkConnectionsCoordinatorToolStripMenuItem
			// 
			this.RefreshNetworkConnectionsCoordinatorToolStripMenuItem.Name = "RefreshNetworkConnectionsCoordinatorToolStripMenuItem";
			resources.ApplyResources(this.RefreshNetworkConnectionsCoordinatorToolStripMenuItem, "RefreshNetworkConnectionsCoordinatorToolStripMenuItem");
			this.RefreshNetworkConnectionsCoordinatorToolStripMenuItem.Tag = "RefreshNetworkConnections";
			this.RefreshNetworkConnectionsCoordinatorToolStripMenuItem.Click += new System.EventHandler(this.RefreshNetworkConnectionsCoordinatorToolStripMenuItem_Click);
			// 
			// ShowNetworkConnectionsCoordinatorToolStripMenuItem
			// 
			this.ShowNetworkConnectionsCoordinatorToolStripMenuItem.Name = "ShowNetworkConnectionsCoordinatorToolStripMenuItem";
			resources.ApplyResources(this.ShowNetworkConnectionsCoordinatorToolStripMenuItem, "ShowNetworkConnectionsCoordinatorToolStripMenuItem");
			this.ShowNetworkConnectionsCoordinatorToolStripMenuItem.Tag = "ShowNetworkPaths";
			this.ShowNetworkConnectionsCoordinatorToolStripMenuItem.Click += new System.EventHandler(this.ShowNetworkConnectionsCoordinatorToolStripMenuItem_Click);
			// 
			// MiniDataNetDeviceFilterCoordinatorToolStripMenuItem
			// 
			this.MiniDataNetDeviceFilterCoordinatorToolStripMenuItem.Name = "MiniDataNetDeviceFilterCoordinatorToolStripMenuItem";
			resources.ApplyResources(this.MiniDataNetDeviceFilterCoordinatorToolStripMenuItem, "MiniDataNetDeviceFilterCoordinatorToolStripMenuItem");
			this.MiniDataNetDeviceFilterCoordinatorToolStripMenuItem.Tag = "DataNetDeviceFilter";
			this.MiniDataNetDeviceFilterCoordinatorToolStripMenuItem.Click += new System.EventHandler(this.MiniDataNetDeviceFilterCoordinatorToolStripMenuItem_Click);
			// 
			// ChangeDNR900ToRepeaterCoordinatorToolStripMenuItem
			// 
			this.ChangeDNR900ToRepeaterCoordinatorToolStripMenuItem.Name = "ChangeDNR900ToRepeaterCoordinatorToolStripMenuItem";
			resources.ApplyResources(this.ChangeDNR900ToRepeaterCoordinatorToolStripMenuItem, "ChangeDNR900ToRepeaterCoordinatorToolStripMenuItem");
			this.ChangeDNR900ToRepeaterCoordinatorToolStripMenuItem.Tag = "ChangeToRepeater";
			this.ChangeDNR900ToRepeaterCoordinatorToolStripMenuItem.Click += new System.EventHandler(this.ChangeDNR900ToRepeaterCoordinatorToolStripMenuItem_Click);
			// 
			// SendClockCoordinatorToolStripMenuItem
			// 
			this.SendClockCoordinatorToolStripMenuItem.Name = "SendClockCoordinatorToolStripMenuItem";
			resources.ApplyResources(this.SendClockCoordinatorToolStripMenuItem, "SendClockCoordinatorToolStripMenuItem");
			this.SendClockCoordinatorToolStripMenuItem.Tag = "UpdateLoggersClock";
			this.SendClockCoordinatorToolStripMenuItem.Click += new System.EventHandler(this.SendClockCoordinatorToolStripMenuItem_Click);
			// 
			// SetExternalAlarmToolStripMenuItem
			// 
			this.SetExternalAlarmToolStripMenuItem.Name = "SetExternalAlarmToolStripMenuItem";
			resources.ApplyResources(this.SetExternalAlarmToolStripMenuItem, "SetExternalAlarmToolStripMenuItem");
			this.SetExternalAlarmToolStripMenuItem.Tag = "SetExternalAlarm";
			this.SetExternalAlarmToolStripMenuItem.Click += new System.EventHandler(this.SetExternalAlarmToolStripMenuItem_Click);
			// 
			// ClearExternalAlarmToolStripMenuItem
			// 
			this.ClearExternalAlarmToolStripMenuItem.Name = "ClearExternalAlarmToolStripMenuItem";
			resources.ApplyResources(this.ClearExternalAlarmToolStripMenuItem, "ClearExternalAlarmToolStripMenuItem");
			this.ClearExternalAlarmToolStripMenuItem.Tag = "ClearExternalAlarm";
			this.ClearExternalAlarmToolStripMenuItem.Click += new System.EventHandler(this.ClearExternalAlarmToolStripMenuItem_Click);
			// 
			// RemoveCoordinatorToolStripMenuItem
			// 
			this.RemoveCoordinatorToolStripMenuItem.Name = "RemoveCoordinatorToolStripMenuItem";
			resources.ApplyResources(this.RemoveCoordinatorToolStripMenuItem, "RemoveCoordinatorToolStripMenuItem");
			this.RemoveCoordinatorToolStripMenuItem.Tag = "RemoveFromMap";
			this.RemoveCoordinatorToolStripMenuItem.Click += new System.EventHandler(this.RemoveCoordinatorToolStripMenuItem_Click);
			// 
			// LogFileCoordinatorToolStripMenuItem
			// 
			resources.ApplyResources(this.LogFileCoordinatorToolStripMenuItem, "LogFileCoordinatorToolStripMenuItem");
			this.LogFileCoordinatorToolStripMenuItem.Name = "LogFileCoordinatorToolStripMenuItem";
			this.LogFileCoordinatorToolStripMenuItem.Click += new System.EventHandler(this.LogFileCoordinatorToolStripMenuItem_Click);
			// 
			// RepeaterContextMenuStrip
			// 
			this.RepeaterContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.SetupRepeaterToolStripMenuItem,
            this.BeepRepeaterToolStripMenuItem,
            this.LeaveNetworkRepeaterToolStripMenuItem,
            this.RemoveRepeaterToolStripMenuItem,
            this.UpdateFirmwareRepeaterToolStripMenuItem,
            this.CancelFirmwareUpdateRepeaterToolStripMenuItem,
            this.ShowPathRepeaterToolStripMenuItem,
            this.SignalTestRepeaterToolStripMenuItem,
            this.DebugStatusRepeaterToolStripMenuItem,
            this.ResetRepeaterToolStripMenuItem,
            this.TurnOffRepeaterToolStripMenuItem,
            this.DownloadMaintenanceLogRepeaterToolStripMenuItem,
            this.TransmissionLevelTestRepeaterToolStripMenuItem,
            this.ChangeDNR900ToReceiverRepeaterToolStripMenuItem,
            this.ChangeDNR900ToSubstituteReceiverRepeaterToolStripMenuItem,
            this.LeaveNetworkAndTurnOffRepeaterToolStripMenuItem});
			this.RepeaterContextMenuStrip.Name = "RouterContextMenuStrip";
			resources.ApplyResources(this.RepeaterContextMenuStrip, "RepeaterContextMenuStrip");
			this.RepeaterContextMenuStrip.Tag = "UpdateFirmware";
			this.RepeaterContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.RouterContextMenuStrip_Opening);
			// 
			// SetupRepeaterToolStripMenuItem
			// 
			this.SetupRepeaterToolStripMenuItem.Name = "SetupRepeaterToolStripMenuItem";
			resources.ApplyResources(this.SetupRepeaterToolStripMenuItem, "SetupRepeaterToolStripMenuItem");
			this.SetupRepeaterToolStripMenuItem.Tag = "Setup";
			this.SetupRepeaterToolStripMenuItem.Click += new System.EventHandler(this.SetupRepeaterToolStripMenuItem_Click);
			// 
			// BeepRepeaterToolStripMenuItem
			// 
			this.BeepRepeaterToolStripMenuItem.Name = "BeepRepeaterToolStripMenuItem";
			resources.ApplyResources(this.BeepRepeaterToolStripMenuItem, "BeepRepeaterToolStripMenuItem");
			this.BeepRepeaterToolStripMenuItem.Tag = "CallDevice";
			this.BeepRepeaterToolStripMenuItem.Click += new System.EventHandler(this.BeepRepeaterToolStripMenuItem_Click);
			// 
			// LeaveNetworkRepeaterToolStripMenuItem
			// 
			this.LeaveNetworkRepeaterToolStripMenuItem.Name = "LeaveNetworkRepeaterToolStripMenuItem";
			resources.ApplyResources(this.LeaveNetworkRepeaterToolStripMenuItem, "LeaveNetworkRepeaterToolStripMenuItem");
			this.LeaveNetworkRepeaterToolStripMenuItem.Tag = "LeaveNetwork";
			this.LeaveNetworkRepeaterToolStripMenuItem.Click += new System.EventHandler(this.LeaveNetworkRepeaterToolStripMenuItem_Click);
			// 
			// RemoveRepeaterToolStripMenuItem
			// 
			this.RemoveRepeaterToolStripMenuItem.Name = "RemoveRepeaterToolStripMenuItem";
			resources.ApplyResources(this.RemoveRepeaterToolStripMenuItem, "RemoveRepeaterToolStripMenuItem");
			this.RemoveRepeaterToolStripMenuItem.Tag = "RemoveFromMap";
			this.RemoveRepeaterToolStripMenuItem.Click += new System.EventHandler(this.RemoveRepeaterToolStripMenuItem_Click);
			// 
			// UpdateFirmwareRepeaterToolStripMenuItem
			// 
			this.UpdateFirmwareRepeaterToolStripMenuItem.Name = "UpdateFirmwareRepeaterToolStripMenuItem";
			resources.ApplyResources(this.UpdateFirmwareRepeaterToolStripMenuItem, "UpdateFirmwareRepeaterToolStripMenuItem");
			this.UpdateFirmwareRepeaterToolStripMenuItem.Tag = "UpdateFirmware";
			this.UpdateFirmwareRepeaterToolStripMenuItem.Click += new System.EventHandler(this.UpdateFirmwareRepeaterToolStripMenuItem_Click);
			// 
			// CancelFirmwareUpdateRepeaterToolStripMenuItem
			// 
			this.CancelFirmwareUpdateRepeaterToolStripMenuItem.Name = "CancelFirmwareUpdateRepeaterToolStripMenuItem";
			resources.ApplyResources(this.CancelFirmwareUpdateRepeaterToolStripMenuItem, "CancelFirmwareUpdateRepeaterToolStripMenuItem");
			this.CancelFirmwareUpdateRepeaterToolStripMenuItem.Tag = "CancelFirmwareUpdate";
			this.CancelFirmwareUpdateRepeaterToolStripMenuItem.Click += new System.EventHandler(this.CancelFirmwareUpdateRepeaterToolStripMenuItem_Click_1);
			// 
			// ShowPathRepeaterToolStripMenuItem
			// 
			this.ShowPathRepeaterToolStripMenuItem.Name = "ShowPathRepeaterToolStripMenuItem";
			resources.ApplyResources(this.ShowPathRepeaterToolStripMenuItem, "ShowPathRepeaterToolStripMenuItem");
			this.ShowPathRepeaterToolStripMenuItem.Tag = "ShowPath";
			this.ShowPathRepeaterToolStripMenuItem.Click += new System.EventHandler(this.ShowPathRepeaterToolStripMenuItem_Click);
			// 
			// SignalTestRepeaterToolStripMenuItem
			// 
			this.SignalTestRepeaterToolStripMenuItem.Name = "SignalTestRepeaterToolStripMenuItem";
			resources.ApplyResources(this.SignalTestRepeaterToolStripMenuItem, "SignalTestRepeaterToolStripMenuItem");
			this.SignalTestRepeaterToolStripMenuItem.Tag = "SignalTest";
			this.SignalTestRepeaterToolStripMenuItem.Click += new System.EventHandler(this.SignalTestRepeaterToolStripMenuItem_Click);
			// 
			// DebugStatusRepeaterToolStripMenuItem
			// 
			this.DebugStatusRepeaterToolStripMenuItem.Name = "DebugStatusRepeaterToolStripMenuItem";
			resources.ApplyResources(this.DebugStatusRepeaterToolStripMenuItem, "DebugStatusRepeaterToolStripMenuItem");
			this.DebugStatusRepeaterToolStripMenuItem.Tag = "DebugStatus";
			this.DebugStatusRepeaterToolStripMenuItem.Click += new System.EventHandler(this.DebugStatusRepeaterToolStripMenuItem_Click);
			// 
			// ResetRepeaterToolStripMenuItem
			// 
			this.ResetRepeaterToolStripMenuItem.Name = "ResetRepeaterToolStripMenuItem";
			resources.ApplyResources(this.ResetRepeaterToolStripMenuItem, "ResetRepeaterToolStripMenuItem");
			this.ResetRepeaterToolStripMenuItem.Tag = "Reset";
			this.ResetRepeaterToolStripMenuItem.Click += new System.EventHandler(this.ResetRepeaterToolStripMenuItem_Click);
			// 
			// TurnOffRepeaterToolStripMenuItem
			// 
			this.TurnOffRepeaterToolStripMenuItem.Name = "TurnOffRepeaterToolStripMenuItem";
			resources.ApplyResources(this.TurnOffRepeaterToolStripMenuItem, "TurnOffRepeaterToolStripMenuItem");
			this.TurnOffRepeaterToolStripMenuItem.Tag = "TurnOff";
			this.TurnOffRepeaterToolStripMenuItem.Click += new System.EventHandler(this.TurnOffRepeaterToolStripMenuItem_Click);
			// 
			// DownloadMaintenanceLogRepeaterToolStripMenuItem
			// 
			this.DownloadMaintenanceLogRepeaterToolStripMenuItem.Name = "DownloadMaintenanceLogRepeaterToolStripMenuItem";
			resources.ApplyResources(this.DownloadMaintenanceLogRepeaterToolStripMenuItem, "DownloadMaintenanceLogRepeaterToolStripMenuItem");
			this.DownloadMaintenanceLogRepeaterToolStripMenuItem.Tag = "DownloadMaintenanceLog";
			this.DownloadMaintenanceLogRepeaterToolStripMenuItem.Click += new System.EventHandler(this.DownloadMaintenanceLogRepeaterToolStripMenuItem_Click);
			// 
			// TransmissionLevelTestRepeaterToolStripMenuItem
			// 
			this.TransmissionLevelTestRepeaterToolStripMenuItem.Name = "TransmissionLevelTestRepeaterToolStripMenuItem";
			resources.ApplyResources(this.TransmissionLevelTestRepeaterToolStripMenuItem, "TransmissionLevelTestRepeaterToolStripMenuItem");
			this.TransmissionLevelTestRepeaterToolStripMenuItem.Tag = "TransmissionLevelTest";
			this.TransmissionLevelTestRepeaterToolStripMenuItem.Click += new System.EventHandler(this.TransmissionLevelTestRepeaterToolStripMenuItem_Click);
			// 
			// ChangeDNR900ToReceiverRepeaterToolStripMenuItem
			// 
			this.ChangeDNR900ToReceiverRepeaterToolStripMenuItem.Name = "ChangeDNR900ToReceiverRepeaterToolStripMenuItem";
			resources.ApplyResources(this.ChangeDNR900ToReceiverRepeaterToolStripMenuItem, "ChangeDNR900ToReceiverRepeaterToolStripMenuItem");
			this.ChangeDNR900ToReceiverRepeaterToolStripMenuItem.Tag = "ChangeToReceiver";
			this.ChangeDNR900ToReceiverRepeaterToolStripMenuItem.Click += new System.EventHandler(this.ChangeDNR900ToReceiverRepeaterToolStripMenuItem_Click);
			// 
			// ChangeDNR900ToSubstituteReceiverRepeaterToolStripMenuItem
			// 
			this.ChangeDNR900ToSubstituteReceiverRepeaterToolStripMenuItem.Name = "ChangeDNR900ToSubstituteReceiverRepeaterToolStripMenuItem";
			resources.ApplyResources(this.ChangeDNR900ToSubstituteReceiverRepeaterToolStripMenuItem, "ChangeDNR900ToSubstituteReceiverRepeaterToolStripMenuItem");
			this.ChangeDNR900ToSubstituteReceiverRepeaterToolStripMenuItem.Tag = "ChangeToSubstituteReceiver";
			this.ChangeDNR900ToSubstituteReceiverRepeaterToolStripMenuItem.Click += new System.EventHandler(this.ChangeDNR900ToSubstituteReceiverRepeaterToolStripMenuItem_Click);
			// 
			// LeaveNetworkAndTurnOffRepeaterToolStripMenuItem
			// 
			this.LeaveNetworkAndTurnOffRepeaterToolStripMenuItem.Name = "LeaveNetworkAndTurnOffRepeaterToolStripMenuItem";
			resources.ApplyResources(this.LeaveNetworkAndTurnOffRepeaterToolStripMenuItem, "LeaveNetworkAndTurnOffRepeaterToolStripMenuItem");
			this.LeaveNetworkAndTurnOffRepeaterToolStripMenuItem.Tag = "LeaveNetworkAndTurnOff";
			this.LeaveNetworkAndTurnOffRepeaterToolStripMenuItem.Click += new System.EventHandler(this.LeaveNetworkAndTurnOffRepeaterToolStripMenuItem_Click);
			// 
			// MicrologKryptonButton
			// 
			resources.ApplyResources(this.MicrologKryptonButton, "MicrologKryptonButton");
			this.MicrologKryptonButton.Name = "MicrologKryptonButton";
			this.MicrologKryptonButton.OverrideDefault.Back.Draw = Krypton.Toolkit.InheritBool.False;
			this.MicrologKryptonButton.OverrideFocus.Back.Draw = Krypton.Toolkit.InheritBool.False;
			this.MicrologKryptonButton.StateNormal.Back.Draw = Krypton.Toolkit.InheritBool.False;
			this.MicrologKryptonButton.StateNormal.Border.Draw = Krypton.Toolkit.InheritBool.False;
			this.MicrologKryptonButton.StateNormal.Border.DrawBorders = Krypton.Toolkit.PaletteDrawBorders.All;
			this.MicrologKryptonButton.StatePressed.Back.Draw = Krypton.Toolkit.InheritBool.False;
			this.MicrologKryptonButton.StatePressed.Border.Draw = Krypton.Toolkit.InheritBool.False;
			this.MicrologKryptonButton.StatePressed.Border.DrawBorders = Krypton.Toolkit.PaletteDrawBorders.All;
			this.MicrologKryptonButton.StateTracking.Back.Draw = Krypton.Toolkit.InheritBool.False;
			this.MicrologKryptonButton.StateTracking.Border.Draw = Krypton.Toolkit.InheritBool.False;
			this.MicrologKryptonButton.StateTracking.Border.DrawBorders = Krypton.Toolkit.PaletteDrawBorders.All;
			this.MicrologKryptonButton.Values.DropDownArrowColor = System.Drawing.Color.Empty;
			this.MicrologKryptonButton.Values.Image = ((System.Drawing.Image)(resources.GetObject("MicrologKryptonButton.Values.Image")));
			this.MicrologKryptonButton.Values.ImageStates.ImageCheckedNormal = null;
			this.MicrologKryptonButton.Values.ImageStates.ImageCheckedPressed = null;
			this.MicrologKryptonButton.Values.ImageStates.ImageCheckedTracking = null;
			this.MicrologKryptonButton.Values.ImageStates.ImagePressed = ((System.Drawing.Image)(resources.GetObject("MicrologKryptonButton.Values.ImageStates.ImagePressed")));
			this.MicrologKryptonButton.Values.Text = resources.GetString("MicrologKryptonButton.Values.Text");
			this.MicrologKryptonButton.Click += new System.EventHandler(this.MicrologKryptonButton_Click);
			// 
			// BlueliteKryptonButton
			// 
			resources.ApplyResources(this.BlueliteKryptonButton, "BlueliteKryptonButton");
			this.BlueliteKryptonButton.Name = "BlueliteKryptonButton";
			this.BlueliteKryptonButton.StateNormal.Back.Draw = Krypton.Toolkit.InheritBool.False;
			this.BlueliteKryptonButton.StateNormal.Border.Draw = Krypton.Toolkit.InheritBool.False;
			this.BlueliteKryptonButton.StateNormal.Border.DrawBorders = Krypton.Toolkit.PaletteDrawBorders.All;
			this.BlueliteKryptonButton.StatePressed.Back.Draw = Krypton.Toolkit.InheritBool.False;
			this.BlueliteKryptonButton.StatePressed.Border.Draw = Krypton.Toolkit.InheritBool.False;
			this.BlueliteKryptonButton.StatePressed.Border.DrawBorders = Krypton.Toolkit.PaletteDrawBorders.All;
			this.BlueliteKryptonButton.StateTracking.Back.Draw = Krypton.Toolkit.InheritBool.False;
			this.BlueliteKryptonButton.StateTracking.Border.Draw = Krypton.Toolkit.InheritBool.False;
			this.BlueliteKryptonButton.StateTracking.Border.DrawBorders = Krypton.Toolkit.PaletteDrawBorders.All;
			this.BlueliteKryptonButton.Values.DropDownArrowColor = System.Drawing.Color.Empty;
			this.BlueliteKryptonButton.Values.Image = ((System.Drawing.Image)(resources.GetObject("BlueliteKryptonButton.Values.Image")));
			this.BlueliteKryptonButton.Values.ImageStates.ImageCheckedNormal = null;
			this.BlueliteKryptonButton.Values.ImageStates.ImageCheckedPressed = null;
			this.BlueliteKryptonButton.Values.ImageStates.ImageCheckedTracking = null;
			this.BlueliteKryptonButton.Values.ImageStates.ImagePressed = ((System.Drawing.Image)(resources.GetObject("BlueliteKryptonButton.Values.ImageStates.ImagePressed")));
			this.BlueliteKryptonButton.Values.Text = resources.GetString("BlueliteKryptonButton.Values.Text");
			this.BlueliteKryptonButton.Click += new System.EventHandler(this.BlueliteKryptonButton_Click);
			// 
			// PicoliteKryptonButton
			// 
			this.PicoliteKryptonButton.ButtonStyle = Krypton.Toolkit.ButtonStyle.LowProfile;
			resources.ApplyResources(this.PicoliteKryptonButton, "PicoliteKryptonButton");
			this.PicoliteKryptonButton.Name = "PicoliteKryptonButton";
			this.PicoliteKryptonButton.StateCommon.Back.Color1 = System.Drawing.Color.Transparent;
			this.PicoliteKryptonButton.StateCommon.Back.Color2 = System.Drawing.Color.Transparent;
			this.PicoliteKryptonButton.StateCommon.Back.Draw = Krypton.Toolkit.InheritBool.False;
			this.PicoliteKryptonButton.StateCommon.Border.Draw = Krypton.Toolkit.InheritBool.False;
			this.PicoliteKryptonButton.StateCommon.Border.DrawBorders = Krypton.Toolkit.PaletteDrawBorders.All;
			this.PicoliteKryptonButton.StatePressed.Back.Draw = Krypton.Toolkit.InheritBool.False;
			this.PicoliteKryptonButton.StatePressed.Border.Draw = Krypton.Toolkit.InheritBool.False;
			this.PicoliteKryptonButton.StatePressed.Border.DrawBorders = Krypton.Toolkit.PaletteDrawBorders.All;
			this.PicoliteKryptonButton.StateTracking.Border.Draw = Krypton.Toolkit.InheritBool.False;
			this.PicoliteKryptonButton.StateTracking.Border.DrawBorders = Krypton.Toolkit.PaletteDrawBorders.All;
			this.PicoliteKryptonButton.Values.DropDownArrowColor = System.Drawing.Color.Empty;
			this.PicoliteKryptonButton.Values.Image = ((System.Drawing.Image)(resources.GetObject("PicoliteKryptonButton.Values.Image")));
			this.PicoliteKryptonButton.Values.ImageStates.ImageCheckedNormal = null;
			this.PicoliteKryptonButton.Values.ImageStates.ImageCheckedPressed = null;
			this.PicoliteKryptonButton.Values.ImageStates.ImageCheckedTracking = null;
			this.PicoliteKryptonButton.Values.ImageStates.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("PicoliteKryptonButton.Values.ImageStates.ImageDisabled")));
			this.PicoliteKryptonButton.Values.ImageStates.ImageNormal = ((System.Drawing.Image)(resources.GetObject("PicoliteKryptonButton.Values.ImageStates.ImageNormal")));
			this.PicoliteKryptonButton.Values.ImageStates.ImagePressed = ((System.Drawing.Image)(resources.GetObject("PicoliteKryptonButton.Values.ImageStates.ImagePressed")));
			this.PicoliteKryptonButton.Values.ImageStates.ImageTracking = ((System.Drawing.Image)(resources.GetObject("PicoliteKryptonButton.Values.ImageStates.ImageTracking")));
			this.PicoliteKryptonButton.Values.Text = resources.GetString("PicoliteKryptonButton.Values.Text");
			this.PicoliteKryptonButton.Click += new System.EventHandler(this.PicoliteKryptonButton_Click);
			// 
			// MicroliteKryptonButton
			// 
			this.MicroliteKryptonButton.ButtonStyle = Krypton.Toolkit.ButtonStyle.LowProfile;
			resources.ApplyResources(this.MicroliteKryptonButton, "MicroliteKryptonButton");
			this.MicroliteKryptonButton.Name = "MicroliteKryptonButton";
			this.MicroliteKryptonButton.OverrideDefault.Back.Color1 = System.Drawing.Color.Transparent;
			this.MicroliteKryptonButton.OverrideDefault.Back.Color2 = System.Drawing.Color.Transparent;
			this.MicroliteKryptonButton.OverrideFocus.Back.Color1 = System.Drawing.Color.Transparent;
			this.MicroliteKryptonButton.OverrideFocus.Back.Color2 = System.Drawing.Color.Transparent;
			this.MicroliteKryptonButton.OverrideFocus.Back.Image = ((System.Drawing.Image)(resources.GetObject("MicroliteKryptonButton.OverrideFocus.Back.Image")));
			this.MicroliteKryptonButton.StateCommon.Back.Color1 = System.Drawing.Color.Transparent;
			this.MicroliteKryptonButton.StateCommon.Back.Color2 = System.Drawing.Color.Transparent;
			this.MicroliteKryptonButton.StateNormal.Back.Color1 = System.Drawing.Color.Transparent;
			this.MicroliteKryptonButton.StateNormal.Back.Color2 = System.Drawing.Color.Transparent;
			this.MicroliteKryptonButton.StateNormal.Border.Draw = Krypton.Toolkit.InheritBool.False;
			this.MicroliteKryptonButton.StateNormal.Border.DrawBorders = Krypton.Toolkit.PaletteDrawBorders.All;
			this.MicroliteKryptonButton.StateNormal.Content.ShortText.Color1 = System.Drawing.Color.White;
			this.MicroliteKryptonButton.StateNormal.Content.ShortText.Color2 = System.Drawing.Color.White;
			this.MicroliteKryptonButton.StatePressed.Back.Color1 = System.Drawing.Color.Transparent;
			this.MicroliteKryptonButton.StatePressed.Back.Color2 = System.Drawing.Color.Transparent;
			this.MicroliteKryptonButton.StatePressed.Back.Draw = Krypton.Toolkit.InheritBool.False;
			this.MicroliteKryptonButton.StatePressed.Border.Draw = Krypton.Toolkit.InheritBool.False;
			this.MicroliteKryptonButton.StatePressed.Border.DrawBorders = Krypton.Toolkit.PaletteDrawBorders.All;
			this.MicroliteKryptonButton.StateTracking.Back.Draw = Krypton.Toolkit.InheritBool.False;
			this.MicroliteKryptonButton.StateTracking.Border.Draw = Krypton.Toolkit.InheritBool.False;
			this.MicroliteKryptonButton.StateTracking.Border.DrawBorders = Krypton.Toolkit.PaletteDrawBorders.All;
			this.MicroliteKryptonButton.Values.DropDownArrowColor = System.Drawing.Color.Empty;
			this.MicroliteKryptonButton.Values.Image = ((System.Drawing.Image)(resources.GetObject("MicroliteKryptonButton.Values.Image")));
			this.MicroliteKryptonButton.Values.ImageStates.ImageCheckedNormal = null;
			this.MicroliteKryptonButton.Values.ImageStates.ImageCheckedPressed = null;
			this.MicroliteKryptonButton.Values.ImageStates.ImageCheckedTracking = null;
			this.MicroliteKryptonButton.Values.ImageStates.ImagePressed = ((System.Drawing.Image)(resources.GetObject("MicroliteKryptonButton.Values.ImageStates.ImagePressed")));
			this.MicroliteKryptonButton.Values.Text = resources.GetString("MicroliteKryptonButton.Values.Text");
			this.MicroliteKryptonButton.Click += new System.EventHandler(this.MicroliteKryptonButton_Click);
			// 
			// DatanetKryptonButton
			// 
			resources.ApplyResources(this.DatanetKryptonButton, "DatanetKryptonButton");
			this.DatanetKryptonButton.Name = "DatanetKryptonButton";
			this.DatanetKryptonButton.StateNormal.Back.Draw = Krypton.Toolkit.InheritBool.False;
			this.DatanetKryptonButton.StateNormal.Border.Draw = Krypton.Toolkit.InheritBool.False;
			this.DatanetKryptonButton.StateNormal.Border.DrawBorders = Krypton.Toolkit.PaletteDrawBorders.All;
			this.DatanetKryptonButton.StatePressed.Back.Draw = Krypton.Toolkit.InheritBool.False;
			this.DatanetKryptonButton.StatePressed.Border.Draw = Krypton.Toolkit.InheritBool.False;
			this.DatanetKryptonButton.StatePressed.Border.DrawBorders = Krypton.Toolkit.PaletteDrawBorders.All;
			this.DatanetKryptonButton.StateTracking.Back.Draw = Krypton.Toolkit.InheritBool.False;
			this.DatanetKryptonButton.StateTracking.Border.Draw = Krypton.Toolkit.InheritBool.False;
			this.DatanetKryptonButton.StateTracking.Border.DrawBorders = Krypton.Toolkit.PaletteDrawBorders.All;
			this.DatanetKryptonButton.Values.DropDownArrowColor = System.Drawing.Color.Empty;
			this.DatanetKryptonButton.Values.Image = ((System.Drawing.Image)(resources.GetObject("DatanetKryptonButton.Values.Image")));
			this.DatanetKryptonButton.Values.ImageStates.ImageCheckedNormal = null;
			this.DatanetKryptonButton.Values.ImageStates.ImageCheckedPressed = null;
			this.DatanetKryptonButton.Values.ImageStates.ImageCheckedTracking = null;
			this.DatanetKryptonButton.Values.ImageStates.ImagePressed = ((System.Drawing.Image)(resources.GetObject("DatanetKryptonButton.Values.ImageStates.ImagePressed")));
			this.DatanetKryptonButton.Values.Text = resources.GetString("DatanetKryptonButton.Values.Text");
			this.DatanetKryptonButton.Click += new System.EventHandler(this.DatanetKryptonButton_Click);
			// 
			// DatanetKryptonButtonLabel
			// 
			resources.ApplyResources(this.DatanetKryptonButtonLabel, "DatanetKryptonButtonLabel");
			this.DatanetKryptonButtonLabel.LabelStyle = Krypton.Toolkit.LabelStyle.TitlePanel;
			this.DatanetKryptonButtonLabel.Name = "DatanetKryptonButtonLabel";
			this.DatanetKryptonButtonLabel.StateCommon.ShortText.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.DatanetKryptonButtonLabel.StateNormal.ShortText.Color1 = System.Drawing.Color.White;
			this.DatanetKryptonButtonLabel.Values.Text = resources.GetString("DatanetKryptonButtonLabel.Values.Text");
			this.DatanetKryptonButtonLabel.Click += new System.EventHandler(this.kryptonLabel5_Click);
			// 
			// BlueliteKryptonButtonLabel
			// 
			resources.ApplyResources(this.BlueliteKryptonButtonLabel, "BlueliteKryptonButtonLabel");
			this.BlueliteKryptonButtonLabel.LabelStyle = Krypton.Toolkit.LabelStyle.TitlePanel;
			this.BlueliteKryptonButtonLabel.Name = "BlueliteKryptonButtonLabel";
			this.BlueliteKryptonButtonLabel.StateCommon.ShortText.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.BlueliteKryptonButtonLabel.StateNormal.ShortText.Color1 = System.Drawing.Color.White;
			this.BlueliteKryptonButtonLabel.Values.Text = resources.GetString("BlueliteKryptonButtonLabel.Values.Text");
			// 
			// MicrologKryptonButtonLabel
			// 
			resources.ApplyResources(this.MicrologKryptonButtonLabel, "MicrologKryptonButtonLabel");
			this.MicrologKryptonButtonLabel.LabelStyle = Krypton.Toolkit.LabelStyle.TitlePanel;
			this.MicrologKryptonButtonLabel.Name = "MicrologKryptonButtonLabel";
			this.MicrologKryptonButtonLabel.StateCommon.ShortText.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.MicrologKryptonButtonLabel.StateCommon.ShortText.TextH = Krypton.Toolkit.PaletteRelativeAlign.Center;
			this.MicrologKryptonButtonLabel.StateNormal.ShortText.Color1 = System.Drawing.Color.White;
			this.MicrologKryptonButtonLabel.Values.Text = resources.GetString("MicrologKryptonButtonLabel.Values.Text");
			// 
			// PicoliteKryptonButtonLabel
			// 
			resources.ApplyResources(this.PicoliteKryptonButtonLabel, "PicoliteKryptonButtonLabel");
			this.PicoliteKryptonButtonLabel.LabelStyle = Krypton.Toolkit.LabelStyle.TitlePanel;
			this.PicoliteKryptonButtonLabel.Name = "PicoliteKryptonButtonLabel";
			this.PicoliteKryptonButtonLabel.StateCommon.ShortText.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.PicoliteKryptonButtonLabel.StateNormal.ShortText.Color1 = System.Drawing.Color.White;
			this.PicoliteKryptonButtonLabel.Values.Text = resources.GetString("PicoliteKryptonButtonLabel.Values.Text");
			// 
			// MicroliteKryptonButtonLabel
			// 
			resources.ApplyResources(this.MicroliteKryptonButtonLabel, "MicroliteKryptonButtonLabel");
			this.MicroliteKryptonButtonLabel.LabelStyle = Krypton.Toolkit.LabelStyle.TitlePanel;
			this.MicroliteKryptonButtonLabel.Name = "MicroliteKryptonButtonLabel";
			this.MicroliteKryptonButtonLabel.StateCommon.ShortText.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.MicroliteKryptonButtonLabel.StateCommon.ShortText.TextH = Krypton.Toolkit.PaletteRelativeAlign.Center;
			this.MicroliteKryptonButtonLabel.StateNormal.ShortText.Color1 = System.Drawing.Color.White;
			this.MicroliteKryptonButtonLabel.Values.Text = resources.GetString("MicroliteKryptonButtonLabel.Values.Text");
			// 
			// SToolTip
			// 
			resources.ApplyResources(this.SToolTip, "SToolTip");
			this.SToolTip.BackColor = System.Drawing.SystemColors.Info;
			this.SToolTip.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.SToolTip.Name = "SToolTip";
			// 
			// MapView
			// 
			this.AllowDrop = true;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.DimGray;
			this.ContextMenuStrip = this.MapViewContextMenuStrip;
			this.ControlBox = false;
			this.Controls.Add(this.DatanetKryptonButtonLabel);
			this.Controls.Add(this.MicroliteKryptonButtonLabel);
			this.Controls.Add(this.BlueliteKryptonButtonLabel);
			this.Controls.Add(this.PicoliteKryptonButtonLabel);
			this.Controls.Add(this.MicrologKryptonButtonLabel);
			this.Controls.Add(this.DatanetKryptonButton);
			this.Controls.Add(this.MicroliteKryptonButton);
			this.Controls.Add(this.BlueliteKryptonButton);
			this.Controls.Add(this.MicrologKryptonButton);
			this.Controls.Add(this.PicoliteKryptonButton);
			this.Controls.Add(this.SToolTip);
			this.Controls.Add(this.BackgroundpictureBox);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "MapView";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MapViewFormClosing);
			this.Load += new System.EventHandler(this.MapView_Load);
			this.SizeChanged += new System.EventHandler(this.MapViewSizeChanged);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.MapView_Paint);
			this.LoggerContextMenuStrip.ResumeLayout(false);
			this.MapViewContextMenuStrip.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.BackgroundpictureBox)).EndInit();
			this.CoordinatorContextMenuStrip.ResumeLayout(false);
			this.RepeaterContextMenuStrip.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

        }

        #endregion Methods
	}
}
