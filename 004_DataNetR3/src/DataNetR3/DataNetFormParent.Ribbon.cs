/*
 * Connects the ribbon and quick-access buttons of the main form to the work the hidden menu items
 * already do. Most handlers pass their sender and arguments straight on to a menu handler. Checked
 * ribbon buttons first copy their state onto the matching menu item, then call that item's
 * handler, so ribbon and menu stay in step. Buttons that pick one of two modes, such as the sensor
 * view or the temperature unit, run the shared handler only when a change is needed, then re-sync
 * their checks from the current setting.
 */
using System;
using System.Windows.Forms;
using DataNetBase.Devices;
using Krypton.Toolkit;

namespace DataNetR3
{
    // The ribbon and QAT handlers the designer wires: each hands on to the hidden-menu handler
    // or method that does the job.
    public partial class DataNetFormParent
    {
        private void OnRibbonOpenData(object sender, EventArgs e) { OpenToolStripMenuItem_Click(sender, e); }
        private void OnRibbonOpenProject(object sender, EventArgs e) { OpenProjectToolStripMenuItem_Click(sender, e); }
        private void OnRibbonSave(object sender, EventArgs e) { SaveToolStripMenuItem_Click(sender, e); }
        private void OnRibbonSaveProject(object sender, EventArgs e) { SaveAsToolStripMenuItem_Click(sender, e); }
        private void OnRibbonMapView(object sender, EventArgs e) { MainToolStripMapViewButton_Click(sender, e); }
        private void OnRibbonHistoryView(object sender, EventArgs e) { MainToolStripOfflineViewButton_Click(sender, e); }
        private void OnRibbonSensorsView(object sender, EventArgs e) { MainToolStripSensorViewButton_Click(sender, e); }
        /// <summary>
        /// The menu item takes the ribbon's checked state before its handler runs, because the
        /// handler reads the menu item and not the ribbon.
        /// </summary>
        private void OnRibbonLockMapView(object sender, EventArgs e) { LockMapViewToolStripMenuItem.Checked = RibbonLockMapView.Checked; LockMapViewToolStripMenuItem_Click(sender, e); }
        private void OnRibbonLoadWallpaper(object sender, EventArgs e) { MapViewChildForm.LoadWallpaper(); }
        private void OnRibbonResetWallpaper(object sender, EventArgs e) { MapViewChildForm.ResetWallpaper(); }
        /// <summary>
        /// Passes the opposite of the stored flag, so each press flips the device labels;
        /// UpdateRibbon then shows the new state.
        /// </summary>
        private void OnRibbonDisplayNames(object sender, EventArgs e) { MapViewChildForm.DisplayDeviceNames(!SettingsFile.BaseSettings.DisplayDeviceLabelOnMapView); UpdateRibbon(); }
        private void OnRibbonImportMobile(object sender, EventArgs e) { importFromMobileToolStripMenuItem_Click(sender, e); }
        /// <summary>
        /// This button and the Excel item below both lead to the Excel export.
        /// </summary>
        private void OnRibbonExportButton_Click(object sender, EventArgs e) { ExportToExcelToolStripMenuItem_Click(sender, e); }
        private void OnRibbonExportExcel(object sender, EventArgs e) { ExportToExcelToolStripMenuItem_Click(sender, e); }
        private void OnRibbonExportCSV(object sender, EventArgs e) { ExportToCSVToolStripMenuItem_Click(sender, e); }
        private void OnRibbonPrintButton(object sender, EventArgs e) { printToolStripMenuItem_Click(sender, e); }
        private void OnRibbonEmailAlarm(object sender, EventArgs e) { EmailAlarmNotification(sender, e); }
        private void OnRibbonSMSAlarm(object sender, EventArgs e) { SMSAlarmNotification(sender, e); }
        private void OnRibbonManageContacts(object sender, EventArgs e) { ManageContactsToolStripMenuItem_Click(sender, e); }
        private void RibbonAlarmReason_Click(object sender, EventArgs e) { AddAlarmReasonToolStripMenuItem_Click(sender, e); }
        private void OnRibbonOptions(object sender, EventArgs e) { optionsToolStripMenuItem_Click(sender, e); }
        private void OnRibbonLanguage(object sender, EventArgs e) { languageToolStripMenuItem_Click(sender, e); }
        private void OnRibbonActivation(object sender, EventArgs e) { RegisterMenuItem_Click(sender, e); }
        private void OnRibbonRunAll(object sender, EventArgs e) { RunAllToolStripMenuItem_Click(sender, e); }
        private void OnRibbonStopAll(object sender, EventArgs e) { StopAllToolStripMenuItem_Click(sender, e); }
        /// <summary>
        /// Raises the device menu event with the form as sender and the map view's selected device,
        /// the same route a device menu command takes.
        /// </summary>
        private void OnRibbonCalibration(object sender, EventArgs e) { DeviceMenuEvent(this, new DeviceMenuEventArgs(MapViewChildForm.SelectedDevice, MenuCommandEnum.DEVICE_CALIBRATE)); }
        private void OnRibbonDetectDevices(object sender, EventArgs e) { DetectDeviceToolStripMenuItem_Click(sender, e); }
        private void OnRibbonDefineSensors(object sender, EventArgs e) { DefineSensorToolStripMenuItem_Click(sender, e); }
        private void OnRibbonFirmwareUpdate(object sender, EventArgs e) { UpdateCenterToolStripMenuItem_Click(sender, e); }
        private void OnRibbonFirmwareWrapper(object sender, EventArgs e) { FirmwareWrapperToolStripMenuItem_Click(sender, e); }
        private void OnRibbonRefreshNetwork(object sender, EventArgs e) { RefreshAllNetworkConnectionsToolStripMenuItem_Click(sender, e); }
        private void OnRibbonShowNetworksPaths(object sender, EventArgs e) { ShowAllNetworkPathsToolStripMenuItem_Click(sender, e); }
        private void OnRibbonMiniDataNetFilter(object sender, EventArgs e) { DeviceMenuEvent(this, new DeviceMenuEventArgs(MapViewChildForm.SelectedDevice, MenuCommandEnum.UPDATE_RECEIVER_FILTER)); }
        private void OnRibbonDewPoint(object sender, EventArgs e) { DewPointToolStripMenuItem_Click(sender, e); }
        private void OnRibbonMKT(object sender, EventArgs e) { MKTToolStripMenuItem_Click(sender, e); }
        private void OnRibbonHistogram(object sender, EventArgs e) { HistogramToolStripMenuItem_Click(sender, e); }
        private void OnRibbonFunctionParams(object sender, EventArgs e) { functionsParametersToolStripMenuItem_Click(sender, e); }
        private void OnRibbonCalculateFO(object sender, EventArgs e) { FOPasteurizationToolStripMenuItem_Click(sender, e); }
        private void OnRibbonReportsManager(object sender, EventArgs e) { ReportProfileSetupToolStripMenuItem_Click(sender, e); }
        private void OnRibbonReportsBrowser(object sender, EventArgs e) { ReportBrowserToolStripMenuItem_Click(sender, e); }
        /// <summary>
        /// Sends the first Help drop-down item as the sender instead of the ribbon button; when the
        /// Help menu has no items, nothing happens.
        /// </summary>
        private void OnRibbonUserGuide(object sender, EventArgs e) { if (helpToolStripMenuItem.DropDownItems.Count > 0) helpToolStripMenuItem_Click(helpToolStripMenuItem.DropDownItems[0], e); }
        private void OnRibbonCheckUpdates(object sender, EventArgs e) { CheckForUpdatesToolStripMenuItem_Click(sender, e); }
        private void OnRibbonAbout(object sender, EventArgs e) { aboutToolStripMenuItem_Click(sender, e); }
        private void OnRibbonDebugButtonsSettings(object sender, EventArgs e) { DebugButtonsSettingsToolStripMenuItem_Click(sender, e); }
        /// <summary>
        /// The menu item takes the ribbon's state first, and its handler is then called directly,
        /// which stores the setting.
        /// </summary>
        private void OnRibbonAutoCorrectSampleTime(object sender, EventArgs e) { autocorrectSampleTimeToolStripMenuItem.Checked = RibbonAutoCorrectSampleTime.Checked; autocorrectSampleTimeToolStripMenuItem_CheckedChanged(sender, e); }
        /// <summary>
        /// Both view buttons call the same handler, so it runs only when the mode is not already
        /// slim; a press on the active mode just re-syncs the checks.
        /// </summary>
        private void OnRibbonSensorsViewSmall(object sender, EventArgs e) { if (SensorViewChildForm.SensorViewMode != SensorViewModeEnum.SlimMode) changeSensorViewModeToolStripMenuItem_Click(sender, e); UpdateRibbonSensorsViewCheck(); }
        private void OnRibbonSensorsViewExpand(object sender, EventArgs e) { if (SensorViewChildForm.SensorViewMode != SensorViewModeEnum.FullMode) changeSensorViewModeToolStripMenuItem_Click(sender, e); UpdateRibbonSensorsViewCheck(); }
        /// <summary>
        /// Calls the Celsius handler only when the setting is not already Celsius, then sets the
        /// unit checks from the setting.
        /// </summary>
        private void OnRibbonUnitsC(object sender, EventArgs e) { if (!SettingsFile.BaseSettings.CelsiusMode) MainToolStripCelsiusButton_Click(sender, e); UpdateRibbonUnitCheck(); }
        private void OnRibbonUnitsF(object sender, EventArgs e) { if (SettingsFile.BaseSettings.CelsiusMode) MainToolStripFahrenheitButton_Click(sender, e); UpdateRibbonUnitCheck(); }
        private void OnMinimizedModeChanged(object sender, EventArgs e) { UpdateViews(); }

        // The GSM button and the CoolTrak menu item open the CoolTrak (TCP/IP) devices.
        private void GSMDeviceToolStripMenuItem_Click(object sender, EventArgs e) { using (CoolTrakDevicesForm Form = new CoolTrakDevicesForm()) Form.ShowDialog(this); }

        // Ribbon buttons whose job has no code anywhere in the tree: the handlers do nothing.
        private void OnRibbonBackup(object sender, EventArgs e) { }
        private void OnRibbonRestore(object sender, EventArgs e) { }
        private void OnRibbonBluetooth(object sender, EventArgs e) { }
        private void OnRibbonSupport(object sender, EventArgs e) { }
        private void OnRibbonResistorValue(object sender, EventArgs e) { }
        private void OnRibbonProdcutionViewReports(object sender, EventArgs e) { }
        private void BackupToolStripMenuItem_Click(object sender, EventArgs e) { }
        private void RestoreToolStripMenuItem_Click(object sender, EventArgs e) { }
        private void bluetoothDevicesStrip_ItemClicked(object sender, EventArgs e) { }
        private void resistorValueConverterToolStripMenuItem_Click(object sender, EventArgs e) { }
        private void viewReportsToolStripMenuItem_Click(object sender, EventArgs e) { }
        /// <summary>
        /// Menu clicks and drop-down openings are received here without doing anything.
        /// </summary>
        private void menuStrip_ItemClicked(object sender, ToolStripItemClickedEventArgs e) { }
        private void kryptonContextMenu1_Opening(object sender, System.ComponentModel.CancelEventArgs e) { }
        private void AnalysisToolStripMenuItem_DropDownOpening(object sender, EventArgs e) { }
        private void DataNetNetworkToolStripMenuItem_DropDownOpening(object sender, EventArgs e) { }
        private void DeviceToolStripMenuItem_DropDownOpening(object sender, EventArgs e) { }

        // User administration of the CFR login (DatPass).
        private void OnRibbonManageAccess(object sender, EventArgs e)
        {
            // Only in CFR mode does this open the user administration dialog; otherwise the button
            // does nothing.
            if (SettingsFile.BaseSettings.CFRMode)
                using (DatPass.UserAdministrationForm UserAdministration = new DatPass.UserAdministrationForm())
                    UserAdministration.ShowDialog(this);
        }

        private void autocorrectSampleTimeToolStripMenuItem_CheckedChanged(object sender, EventArgs e)
        {
            // Stores the menu item's state in the DorbeRio settings, then mirrors it onto the
            // ribbon button. When the ribbon started the change, the ribbon already has this value
            // and is left as it is.
            DorbeRio.Settings.SettingsFile.DorbeRioSettings.AutocorrectSampleTime = autocorrectSampleTimeToolStripMenuItem.Checked;
            RibbonAutoCorrectSampleTime.Checked = autocorrectSampleTimeToolStripMenuItem.Checked;
        }

        private void CheckForUpdatesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SoftwareUpdateChecker.CheckForUpdate(true);
        }

        private void RefreshAllNetworkConnectionsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The predicate accepts every entry, so this visits every receiver device in the
            // device list; null entries are skipped, and an empty list refreshes nothing.
            foreach (DataNetAPI.DataNetReceiverDevice Receiver in SettingsFile.BaseSettings.DeviceInfoList.Find<DataNetAPI.DataNetReceiverDevice>(d => true))
                if (Receiver != null) RefreshNetworkConnections(Receiver);
        }

        private void ShowAllNetworkPathsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The stored setting is flipped first, so the map view, the redraw and UpdateRibbon
            // all read the new value.
            SettingsFile.DataNetSettings.ShowNetworkPaths = !SettingsFile.DataNetSettings.ShowNetworkPaths;
            MapViewChildForm.ShowAllNetworkConnections = SettingsFile.DataNetSettings.ShowNetworkPaths;
            MapViewChildForm.DrawAllNetworkConnections(null);
            UpdateRibbon();
        }

        private void UpdateRibbonSensorsViewCheck()
        {
            // A sensor view form that does not exist yet counts as slim, and exactly one of the
            // two view checks is ever set.
            bool Slim = SensorViewChildForm == null || SensorViewChildForm.SensorViewMode == SensorViewModeEnum.SlimMode;
            SensorsViewMenuSlimView.Checked = Slim;
            SensorsViewMenuExpandView.Checked = !Slim;
        }

        private void UpdateRibbonUnitCheck()
        {
            // The two unit checks always mirror the single CelsiusMode flag, so exactly one is
            // set.
            RiboonMenuUnitsC.Checked = SettingsFile.BaseSettings.CelsiusMode;
            RiboonMenuUnitsF.Checked = !SettingsFile.BaseSettings.CelsiusMode;
        }
    }
}
