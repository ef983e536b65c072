/*
 * Turns device context-menu commands, toolbar buttons and network-manager events into actions on
 * the main form. Menu clicks arrive as DeviceMenuEventArgs carrying a command plus device, logger
 * and sensor objects, and DeviceMenuEvent routes each command to a form helper or straight to a
 * device method. The map view's SelectedDeviceList decides whether some commands act on one device
 * or on the whole selection. The Run All and Stop All toolbar buttons build their own args and go
 * through the same dispatcher. Alarm handlers first update the logger or sensor state, then either
 * publish the alarm or call UpdateAlarmStatus, which is skipped when MinimumOneDeviceIsInAlarmOn
 * already holds.
 */
#region Imports

using System;
using System.Timers;
using Microsoft.Win32;
using Krypton.Toolkit;

#endregion

namespace DataNetR3
{
    public partial class DataNetFormParent : KryptonForm, IDisposable
    {
        /// <summary>
        /// Sets the nine offline-view menu items. In CFR mode, when enabling and the offline view
        /// is visible, each item follows the current user's privilege instead of the flag. For
        /// example, a user with the export privilege but not the calculate one gets both export
        /// items on and the five calculation items off. Disabling never takes the privilege branch,
        /// even in CFR mode, so every item goes off.
        /// </summary>
        private void EnableOfflineViewMenus(bool Enable)
        {
            try
            {
                if ((SettingsFile.BaseSettings.CFRMode) && (Enable) && (OfflineViewChildForm.Visible))
                {
                    // The chained assignment gives both export items the same privilege result.
                    ExportToExcelToolStripMenuItem.Enabled = ExportToCSVToolStripMenuItem.Enabled =
                        DataNetBase.Settings.SettingsFile.CFRDB.UserHasPrivilege(CFR.DataBasePrivileges.OFFLINE_VIEW_EXPORT);

                    SaveToolStripMenuItem.Enabled = DataNetBase.Settings.SettingsFile.CFRDB.UserHasPrivilege(CFR.DataBasePrivileges.OFFLINE_VIEW_SAVE_CURRENT_PROJECT);
                    SaveProjectAsToolStripMenuItem.Enabled = DataNetBase.Settings.SettingsFile.CFRDB.UserHasPrivilege(CFR.DataBasePrivileges.OFFLINE_VIEW_SAVE_CURRENT_PROJECT_AS);

                    DewPointToolStripMenuItem.Enabled = MKTToolStripMenuItem.Enabled = FOPasteurizationToolStripMenuItem.Enabled =
                        HistogramToolStripMenuItem.Enabled = FunctionsParametersToolStripMenuItem.Enabled = 
                        DataNetBase.Settings.SettingsFile.CFRDB.UserHasPrivilege(CFR.DataBasePrivileges.OFFLINE_VIEW_CALCULATE);
                    // The return keeps the plain flag assignments below from overwriting the
                    // privilege-based values.
                    return;
                }

                // Reached when CFR mode is off, Enable is false, or the offline view is hidden;
                // every item then simply takes Enable.
                DewPointToolStripMenuItem.Enabled = Enable; 
                FOPasteurizationToolStripMenuItem.Enabled = Enable;
                HistogramToolStripMenuItem.Enabled = Enable;
                FunctionsParametersToolStripMenuItem.Enabled = Enable;
                MKTToolStripMenuItem.Enabled = Enable; 
                SaveToolStripMenuItem.Enabled = Enable;
                SaveProjectAsToolStripMenuItem.Enabled = Enable;
                ExportToExcelToolStripMenuItem.Enabled = Enable;
                ExportToCSVToolStripMenuItem.Enabled = Enable;
            }
            catch (Exception ex)
            {
                // The exception is swallowed and logged only when debug messages are on, so items
                // set before the failure keep their new state.
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    Log("ERROR EnableOfflineViewMenus \n" + ex.Message + "\n");
                }
            }
        }
        /// <summary>
        /// Central dispatcher for device menu commands; args that are not Valid are ignored.
        /// Depending on the command it reads e.DeviceInfo, e.LoggerInfo or e.SensorInfo. When the
        /// map view has more than one device selected, configure, run and stop act on the
        /// selection. Initial configuration and saving or loading a configuration file are silently
        /// refused for a multi-selection. Any exception is logged whatever the debug setting.
        /// </summary>
        private void DeviceMenuEvent(object sender, DataNetBase.Devices.DeviceMenuEventArgs e)
        {
            try
            {
                if (!e.Valid) return;
                switch (e.MenuCommand)
                {
                    case DataNetBase.Devices.MenuCommandEnum.CONFIGURE:
                        // A null list or a selection of one falls back to the single device from
                        // the args. The multi dialog gets MapViewChildForm.SelectedDevice, not the
                        // list.
                        if (MapViewChildForm.SelectedDeviceList != null && MapViewChildForm.SelectedDeviceList.Count > 1)//Configuration of multiple devices
                        {
                            OpenMultiSetupDialog(MapViewChildForm.SelectedDevice);
                        }
                        else 
                            OpenSetupDialog(e.DeviceInfo); 
                        break;
                    case DataNetBase.Devices.MenuCommandEnum.INITIAL_CONFIGURATION:
                        if (MapViewChildForm.SelectedDeviceList!=null && MapViewChildForm.SelectedDeviceList.Count > 1)
                        {
                            // Returning here has the same effect as break, because nothing follows
                            // the switch inside the try.
                            return;//Initial configuration of multiple devices not allowed.
                        }
                        e.DeviceInfo.StartInitialSetupWizard();
                        break;
                    case DataNetBase.Devices.MenuCommandEnum.SAVE_CONFIGURATION_FILE:
                        if (MapViewChildForm.SelectedDeviceList != null && MapViewChildForm.SelectedDeviceList.Count > 1)
                        {
                            return;//Configuration of multiple devices not allowed.
                        }
                        e.DeviceInfo.SaveDeviceConfiguration();
                        break;
                    case DataNetBase.Devices.MenuCommandEnum.LOAD_CONFIGURATION_FILE:
                        if (MapViewChildForm.SelectedDeviceList != null && MapViewChildForm.SelectedDeviceList.Count > 1)
                        {
                            return;//Configuration of multiple devices not allowed.
                        }
                        e.DeviceInfo.LoadDeviceConfiguration();
                        break;
                    case DataNetBase.Devices.MenuCommandEnum.LOGGER_STOP:
                        if (MapViewChildForm.SelectedDeviceList != null && MapViewChildForm.SelectedDeviceList.Count > 1)//Configuration of multiple devices
                        {
                            // Stops every device in the current map selection rather than only the
                            // clicked one.
                            StopAll(MapViewChildForm.SelectedDeviceList); 
                        }
                        else StopLogger(e.DeviceInfo); 
                        break;
                    case DataNetBase.Devices.MenuCommandEnum.LOGGER_RUN:
                        if (MapViewChildForm.SelectedDeviceList != null && MapViewChildForm.SelectedDeviceList.Count > 1)//Configuration of multiple devices
                        {
                            RunAll(MapViewChildForm.SelectedDeviceList); 
                        }
                        else RunLogger(e.LoggerInfo); 
                        break;
                    case DataNetBase.Devices.MenuCommandEnum.SIMPLE_RESEND:
                        e.LoggerInfo.ResendSetupAndRun();
                        break;
                    case DataNetBase.Devices.MenuCommandEnum.DATANET_RESET:
                        ResetDataNetDevice(e.DeviceInfo);
                        break;
                    case DataNetBase.Devices.MenuCommandEnum.ERASE_EPROM: 
                        EraseDeviceEprom(e.DeviceInfo);
                        break;
                    case DataNetBase.Devices.MenuCommandEnum.DATANET_OFF:
                        TurnOffDevice(e.DeviceInfo);
                        break;
                    case DataNetBase.Devices.MenuCommandEnum.STOP_ALL:
                        // STOP_ALL and RUN_ALL read no device fields, which is why the toolbar
                        // buttons can send a null device.
                        StopAll();
                        break;
                    case DataNetBase.Devices.MenuCommandEnum.RUN_ALL:
                        RunAll();
                        break;
                    case DataNetBase.Devices.MenuCommandEnum.DEVICE_CALIBRATE:
                        CalibrateDevice(e.LoggerInfo);
                        break;
                    case DataNetBase.Devices.MenuCommandEnum.DEVICE_RESET_CALIBRATION:
                        ResetCalibration(e.LoggerInfo);
                        break;
                    case DataNetBase.Devices.MenuCommandEnum.DEVICE_SAVE_CALIBRATION:
                        SaveCalibration(e.LoggerInfo);
                        break;
                    case DataNetBase.Devices.MenuCommandEnum.DEVICE_LOAD_CALIBRATION:
                        LoadCalibration(e.LoggerInfo);
                        break;
                    case DataNetBase.Devices.MenuCommandEnum.OPEN:
                        DisplayDeviceOnlineData(e.LoggerInfo, e.SensorInfo); 
                        break;
                    case DataNetBase.Devices.MenuCommandEnum.DOWNLOAD:
                        DownloadDeviceData(e.LoggerInfo); 
                        break;
                    case DataNetBase.Devices.MenuCommandEnum.CANCEL_DOWNLOAD:
                        CancelDownload(e.LoggerInfo); 
                        break;
                    case DataNetBase.Devices.MenuCommandEnum.FIRMWARE_UPDATE:
                        // ManualFirmwareUpdate is cleared first and set back to true only when
                        // UploadFirmware reports success, so a failed or declined upload leaves it
                        // false.
                        e.LoggerInfo.ManualFirmwareUpdate = false;
                        if (UploadFirmware(e.DeviceInfo, false))
                        {
                            e.LoggerInfo.ManualFirmwareUpdate = true;
                        }
                        break;
                    case DataNetBase.Devices.MenuCommandEnum.FIRMWARE_INSTALLATION:
                        // Same steps as FIRMWARE_UPDATE, including the false argument to
                        // UploadFirmware.
                        e.LoggerInfo.ManualFirmwareUpdate = false;
                        if (UploadFirmware(e.DeviceInfo, false))
                        {
                            e.LoggerInfo.ManualFirmwareUpdate = true;
                        }
                        break;
                    case DataNetBase.Devices.MenuCommandEnum.FIRMWARE_CANCEL:
                        CancelFirmwareUpdate(e.DeviceInfo);
                        break;
                    case DataNetBase.Devices.MenuCommandEnum.RESET_ALARM:
                        ResetDeviceAlarm(e.DeviceInfo);
                        break;
                    case DataNetBase.Devices.MenuCommandEnum.SAVE_CALIBRATION_FACTORY_DEFAULT:
                        SaveCalibrationDataAsFactoryDefault(e.LoggerInfo);
                        break;
                    case DataNetBase.Devices.MenuCommandEnum.RESTORE_FACTORY_DEFAULT_CALIBRATION_DATA:
                        RestoreFactoryDefaultCalibrationData(e.LoggerInfo);
                        break;
                    case DataNetBase.Devices.MenuCommandEnum.LEAVE_NETWORK:
                        RequestLeaveNetwork(e.LoggerInfo);
                        break;
                    case DataNetBase.Devices.MenuCommandEnum.REMOVE_DEVICE:
                        RemoveDevice(e.DeviceInfo);
                        break;
                    case DataNetBase.Devices.MenuCommandEnum.REFRESH_DATANET_STATUS:
                        // The IsDataNet check guards the cast; for other devices this command does
                        // nothing.
                        if (e.DeviceInfo.IsDataNet)
                            ((DataNetAPI.DataNetDevice)e.DeviceInfo).RequestStatus();
                        break;
                    case DataNetBase.Devices.MenuCommandEnum.REFRESH_NETWORK_CONNECTIONS:
                        // The receiver-only commands test the type with "is", so choosing one on
                        // any other device does nothing.
                        if (e.DeviceInfo is DataNetAPI.DataNetReceiverDevice)
                            this.RefreshNetworkConnections((DataNetAPI.DataNetReceiverDevice)e.DeviceInfo);
                        break;
                    case DataNetBase.Devices.MenuCommandEnum.UPDATE_RECEIVER_FILTER:
                        if (e.DeviceInfo is DataNetAPI.DataNetReceiverDevice)
                            this.UpdateDataNetDeviceFilter((DataNetAPI.DataNetReceiverDevice)e.DeviceInfo);
                        break;
                    case DataNetBase.Devices.MenuCommandEnum.SHOW_NETWORK_CONNECTIONS:
                        if (e.DeviceInfo is DataNetAPI.DataNetReceiverDevice)
                        {
                            // The transmission strength legend is refreshed right after the
                            // connections are drawn, so it matches what is shown.
                            this.ShowReceiversNetworkConnections((DataNetAPI.DataNetReceiverDevice)e.DeviceInfo);
                            this.UpdateTransmissionStrengthLegend();
                        }
                        break;
                    case DataNetBase.Devices.MenuCommandEnum.NEW_NETWORK:
                        if (e.DeviceInfo is DataNetAPI.DataNetReceiverDevice)
                            this.FormNewNetwork((DataNetAPI.DataNetReceiverDevice)e.DeviceInfo);
                        break;
                    case DataNetBase.Devices.MenuCommandEnum.LOCK_UNLOCK_NETWORK:
                        if (e.DeviceInfo is DataNetAPI.DataNetReceiverDevice)
                            this.LockUnlockNetwork((DataNetAPI.DataNetReceiverDevice)e.DeviceInfo);
                        break;
                    case DataNetBase.Devices.MenuCommandEnum.CALCULATE_TRANSMITTION_STRENGTH_VALUES:
                        this.UpdateTransmissionStrengthLegend();
                        break;
                    case DataNetBase.Devices.MenuCommandEnum.NEW_NETWORK_SIGNAL_TEST:
                        if (e.DeviceInfo is DataNetAPI.DataNetDevice)
                            SignalTest(e.DeviceInfo as DataNetAPI.DataNetDevice);
                        break;
                    case DataNetBase.Devices.MenuCommandEnum.CHANGE_LOGGER_REPEATER_MODE:
                        // Unlike the cases around it there is no type check here, so a device that
                        // is not a DataNetDevice reaches ChangeLoggerRepeaterMode as null.
                        ChangeLoggerRepeaterMode(e.DeviceInfo as DataNetAPI.DataNetDevice);
                        break;
                    case DataNetBase.Devices.MenuCommandEnum.UPDATE_CLOCK:
                        if (e.DeviceInfo is DataNetAPI.DataNetDevice)
                            ((DataNetAPI.DataNetDevice)e.DeviceInfo).UpdateReceiversClock();
                        break;
                    case DataNetBase.Devices.MenuCommandEnum.TURN_ALARM_RELAY_ON:
                        if (e.DeviceInfo is DataNetAPI.DataNetReceiverDevice)
                            this.ChangeExternalAlarmStatus((DataNetAPI.DataNetReceiverDevice)e.DeviceInfo, true);
                        break;
                    case DataNetBase.Devices.MenuCommandEnum.TURN_ALARM_RELAY_OFF:
                        if (e.DeviceInfo is DataNetAPI.DataNetReceiverDevice)
                            this.ChangeExternalAlarmStatus((DataNetAPI.DataNetReceiverDevice)e.DeviceInfo, false);
                        break;
                    case DataNetBase.Devices.MenuCommandEnum.DOWNLOAD_MAINTENANCE_LOG:
                        if (e.DeviceInfo is DataNetAPI.DataNetDevice)
                            ((DataNetAPI.DataNetDevice)e.DeviceInfo).DownloadMaintenanceLog();
                        break;
                    case DataNetBase.Devices.MenuCommandEnum.TEST_REPEATER_LEVEL:
                        if (e.DeviceInfo is DataNetAPI.DataNetDevice)
                            ((DataNetAPI.DataNetDevice)e.DeviceInfo).RepeaterTransmissionLevelTest();
                        break;
                    case DataNetBase.Devices.MenuCommandEnum.DNR900_HOPTIMIZER:
                        // Each DNR900 command maps to one DeviceTypeEnum target; this one maps to
                        // AUTODETECT. These cases use "as" without a type check, so a non-DataNet
                        // device arrives as null.
                        ChangeDNR900Mode(e.DeviceInfo as DataNetAPI.DataNetDevice, DataNetAPI.DeviceTypeEnum.AUTODETECT);
                        break;
                    case DataNetBase.Devices.MenuCommandEnum.DNR900_FHSS:
                        ChangeDNR900Mode(e.DeviceInfo as DataNetAPI.DataNetDevice, DataNetAPI.DeviceTypeEnum.DNR900_FHSS);
                        break;
                    case DataNetBase.Devices.MenuCommandEnum.DNR900_NORMRATE:
                        ChangeDNR900Mode(e.DeviceInfo as DataNetAPI.DataNetDevice, DataNetAPI.DeviceTypeEnum.DNR900_NORMRATE);
                        break;
                    case DataNetBase.Devices.MenuCommandEnum.ChangeDNR900ToRepeater:
                        ChangeDNR900Mode(e.DeviceInfo as DataNetAPI.DataNetDevice, DataNetAPI.DeviceTypeEnum.ZigBeeRouter);
                        break;
                    case DataNetBase.Devices.MenuCommandEnum.ChangeDNR900ToReceiver:
                        ChangeDNR900Mode(e.DeviceInfo as DataNetAPI.DataNetDevice, DataNetAPI.DeviceTypeEnum.ZigBeeCoordinator);
                        break;
                    case DataNetBase.Devices.MenuCommandEnum.ChangeDNR900ToSubstituteReceiver:
                        ChangeDNR900Mode(e.DeviceInfo as DataNetAPI.DataNetDevice, DataNetAPI.DeviceTypeEnum.SubstituteReceiver);
                        break;
                    case DataNetBase.Devices.MenuCommandEnum.CallDevice:
                        e.DeviceInfo.CallDevice();
                        break;
                    case DataNetBase.Devices.MenuCommandEnum.CLEAR_COMMUNICATION_COUNTERS:
                        if (e.DeviceInfo is DataNetAPI.DataNetDevice)
                            ((DataNetAPI.DataNetDevice)e.DeviceInfo).ClearCommunicationCounters();
                        break;
                    case DataNetBase.Devices.MenuCommandEnum.COOLTRAK_MODEM_SETTINGS:
                        if (e.DeviceInfo is DataNetAPI.DataNetDevice)
                            CoolTrakModemSettings((DataNetAPI.DataNetDevice)e.DeviceInfo);
                        break;
                    case DataNetBase.Devices.MenuCommandEnum.CONNECT_BTLOGGER:
                        // Only a Bluetooth logger can be connected this way; for any other device
                        // the command is ignored.
                        if (e.DeviceInfo is DorbeRio.Devices.BluetoothLogger)
                        {
                            ((DorbeRio.Devices.BluetoothLogger)e.DeviceInfo).ConnectLogger();
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                // Unlike the other handlers in this file, this one logs without checking
                // PrintDEBUGMessages.
                Log("ERROR DeviceMenuEvent\n" + ex.Message + "\n");
            }
        }

        /// <summary>
        /// Run when user clicks DetectDevice button in Toolbar
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DetectDeviceToolStripMenuItem_Click(object sender, EventArgs e)
        {

            // true asks the detection form to show itself while it prepares for the scan.
            DetectDevice(true);
        }

        /// <summary>
        /// Recreates the dialog when it is null or disposed, because a form closed after Show is
        /// disposed and cannot be shown again. Autorun is set before Show so the dialog has it when
        /// it appears, and Show(this) makes this form its owner.
        /// </summary>
        public void OpenUptodataDialog(bool autorun)
        {
            if (Uptodata == null || Uptodata.IsDisposed)
                InitializeUptodata();
            Uptodata.Autorun = autorun;
            Uptodata.Show(this);
        }

        #region Detect Device

        /// <summary>
        /// Resets the detection form, then asks the device manager to scan. If no detection form
        /// exists yet, nothing is prepared but the scan still starts. A disposed form is replaced
        /// by a new one bound to this form before PrepareForANewScan is called.
        /// </summary>
        private void DetectDevice(bool show = false)
        {
            try
            {
                // Clear the view before detection and initialize those controls related to device information
                if (myDeviceDetectionForm != null)
                {
                    if (myDeviceDetectionForm.IsDisposed)
                    {
                        myDeviceDetectionForm.Dispose();
                        myDeviceDetectionForm = null;
                        // A fresh instance is needed because a disposed form cannot be shown or
                        // updated again.
                        myDeviceDetectionForm = new DeviceDetectionForm(this);
                    }
                    myDeviceDetectionForm.PrepareForANewScan(show);
                }
                // The scan is started even when the detection form could not be prepared.
                DeviceManagerInst.InvokeScanForDevice();
            }
            catch (Exception ex)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    Log("ERROR DetectDevice \n" + ex.Message + "\n");
                }
            }
        }

        /// <summary>
        /// Run when user clicks RunAll button in Toolbar
        /// </summary>
        private void RunAllToolStripButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Sends a RUN_ALL command through the same dispatcher as the device menu, with a
                // null device, since that case reads none of the device fields.
                DeviceMenuEvent(this, new DataNetBase.Devices.DeviceMenuEventArgs(null, DataNetBase.Devices.MenuCommandEnum.RUN_ALL));
            }
            catch (Exception ex)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    Log("ERROR RunAllToolStripButton_Click \n" + ex.Message + "\n");
                }
            }
        }

        /// <summary>
        /// Run when user clicks StopAll button in Toolbar
        /// </summary>
        private void StopAllToolStripButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Same path as Run All, with STOP_ALL and a null device.
                DeviceMenuEvent(this, new DataNetBase.Devices.DeviceMenuEventArgs(null, DataNetBase.Devices.MenuCommandEnum.STOP_ALL));
            }
            catch (Exception ex)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    WriteToLog("ERROR StopAllToolStripButton_Click \n" + ex.Message +"\n");
                }
            }
        }


        #endregion

        /// <summary>
        /// Attaches this form's handlers to the networks manager's events. Each += adds another
        /// handler, so calling this twice would make every event run its handler twice. If a
        /// subscription throws, the ones before it stay attached and the rest are skipped.
        /// </summary>
        private void RegisterDataNetNetworksManagerEvents()
        {
            try
            {
                DataNetNetworksManager.InfoMessageEvent += new DataNetBase.Settings.InfoMessageEventHandler(WriteToLogInfoMessage);
                DataNetNetworksManager.NewDeviceWasFoundEvent += new DataNetAPI.GeneralDataNetDeviceEventHandler(this.NewDeviceWasFoundEvent);
                DataNetNetworksManager.DeviceDataArrivedEvent += new DataNetAPI.DeviceDataArrivedEventHandler(this.DeviceDataArrivedEvent);
                DataNetNetworksManager.CheckDownloadedDataForAlarmEvent += new DataNetBase.Devices.CheckDownloadedDataForAlarmEventHandler(this.CheckDownloadedDataForAlarmEvent);
                DataNetNetworksManager.MarkOnScreenEvent += new DataNetAPI.GeneralDataNetDeviceEventHandler(this.MarkOnScreenEvent);
                DataNetNetworksManager.DeviceAlarmStatusChangeEvent += new DataNetBase.Devices.DeviceAlarmStatusChangedEventHandler(this.DeviceAlarmStatusChangeEvent);
                DataNetNetworksManager.DeviceIsConnectedEvent += new DataNetAPI.GeneralDataNetDeviceEventHandler(this.DeviceIsConnectedEvent);
                DataNetNetworksManager.DeviceIsDisconnectedEvent += new DataNetAPI.GeneralDataNetDeviceEventHandler(this.DeviceIsDisconnectedEvent);
                DataNetNetworksManager.UpdateQueueProgressEvent += new DataNetAPI.GeneralDataNetDeviceEventHandler(this.UpdateQueueProgressEvent);
                DataNetNetworksManager.DeviceOfflineEvent += new DataNetAPI.GeneralDataNetDeviceEventHandler(this.DeviceOfflineEvent);
                DataNetNetworksManager.CoordinatorStrikeEvent += new DataNetAPI.CoordinatorStrikeEventHandler(this.CoordinatorStrikeEvent);
                DataNetNetworksManager.UpdateNetworkLockStatusEvent += new DataNetAPI.GeneralDataNetDeviceEventHandler(this.UpdateNetworkLockStatusEvent);
                DataNetNetworksManager.RemoveFromSensorViewEvent += new DataNetAPI.GeneralDataNetDeviceEventHandler(this.RemoveFromSensorViewEvent);
                DataNetNetworksManager.SensorAlarmStatusChangedEvent += new DataNetAPI.SensorAlarmStatusChangedEventHandler(this.SensorAlarmStatusChangedEvent);
                DataNetNetworksManager.NetworkAlarmStatusChangedEvent += new DataNetAPI.NetworkAlarmStatusChangedEventHandler(this.DataNetNetworkAlarmStatusChangedEvent);
            }
            catch (Exception ex)
            {
                Log("ERROR RegisterDataNetNetworksManagerEvents - " + ex.Message + "\n");
            }
        }

        #region Alarm
        /// <summary>
        /// Adds the trailing newline that the other log calls in this file write out themselves.
        /// </summary>
        public void PrintToLog(string NewMessage)
        {
            WriteToLog(NewMessage + "\n");
        }

        /// <summary>
        /// Handles one sensor's alarm change: loads the device's alarm record if needed, stores the
        /// new status on the sensor, and records the alarm when a value comes with it. It then
        /// refreshes the device icon and publishes the alarm. A null device is ignored.
        /// </summary>
        private void SensorAlarmStatusChangedEvent(DataNetBase.Devices.GenericLogger DeviceInfo, DataNetBase.Sensors.SensorIndexEnum SensorIndexE, DateTime AlarmTime, DataNetBase.Sensors.AlarmStatusEnum AlarmStatus, float AlarmValue)
        {
            try
            {
                if (DeviceInfo != null)
                {
                    if (DeviceInfo.DeviceAlarmInfo == null)
                    {
                        // Alarm info is loaded from the alarm database by device address the first
                        // time it is needed, then kept on the device.
                        DeviceInfo.DeviceAlarmInfo = DataNetBase.AlarmDB.DataNetAlarmDB.GetDeviceAlarmInfo(DeviceInfo.Address);
                    }

                    int SensorIndex = (int)SensorIndexE;
                    // The enum value is used directly as the list index; an index outside the list
                    // throws and ends up in the log.
                    DataNetBase.Sensors.SensorInformation SensorInfo = DeviceInfo.SensorInfoList[SensorIndex];
                    SensorInfo.AlarmStatus = AlarmStatus;
                    string strAlarmValue;
                    DataNetBase.AlarmInformation NewAlarm;
                    // float.MinValue means no value came with the change. In that case no alarm
                    // record is added, the text is empty and PublishAlarm gets a null alarm.
                    if (AlarmValue != float.MinValue)
                    {
                        strAlarmValue = SensorInfo.GetSampleString(AlarmValue, SettingsFile.BaseSettings.CelsiusMode);
                        // The assignment inside the argument keeps the new alarm in NewAlarm so it
                        // can also be passed to PublishAlarm.
                        DeviceInfo.DeviceAlarmInfo.AddNewAlarm(NewAlarm = new DataNetBase.AlarmInformation(AlarmTime, SensorIndexE, SensorInfo.AlarmStatus, AlarmValue));
                    }
                    else
                    {
                        strAlarmValue = "";
                        NewAlarm = null;
                    }
                    // The icon is updated after the sensor status is set, so it shows the new
                    // state.
                    DeviceInfo.UpdateIconState();
                    this.PublishAlarm(DeviceInfo, NewAlarm, SensorInfo, SensorIndex, AlarmTime, strAlarmValue);
                }
            }
            catch (Exception ex)
            {
                Log("ERROR SensorAlarmStatusChangedEvent - " + ex.Message + "\n");
            }
        }

        /// <summary>
        /// Stores a logger-wide alarm flag and refreshes the global alarm display. DataNet loggers
        /// and null loggers are skipped. When the alarm turns on and MinimumOneDeviceIsInAlarmOn
        /// already holds, the refresh is skipped; turning an alarm off always calls
        /// UpdateAlarmStatus.
        /// </summary>
        private void DeviceAlarmStatusChangeEvent(DataNetBase.Devices.GenericLogger LoggerInfo, bool AlarmStatus)
        {
            try
            {
                if (LoggerInfo == null || LoggerInfo.IsDataNet) return;
                LoggerInfo.AlarmStatus = AlarmStatus;
                if (LoggerInfo.AlarmStatus && MinimumOneDeviceIsInAlarmOn)
                {
                    return;
                }
                UpdateAlarmStatus();
            }
            catch (Exception ex)
            {
                Log("ERROR DeviceAlarmStatusChangeEvent - " + ex.Message + "\n");
            }
        }
        # endregion

        /// <summary>
        /// Same shortcut for the network-wide alarm. There is no try/catch here, so an exception
        /// from UpdateAlarmStatus reaches the code that raised the event.
        /// </summary>
        private void DataNetNetworkAlarmStatusChangedEvent(bool NetworkAlarmStatus)
        {
            if (NetworkAlarmStatus && MinimumOneDeviceIsInAlarmOn)
            {
                return;
            }
            UpdateAlarmStatus();
        }

        
    }
}
