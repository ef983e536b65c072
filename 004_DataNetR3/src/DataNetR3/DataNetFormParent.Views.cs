/*
 * Runs the main MDI window's view switching, alarm sound, periodic saving of data files and device
 * commands. The map, sensor and offline/history child forms are each created once and kept open.
 * Switching views sets CurrentViewType, sizes the chosen form to ViewSize and activates it, then
 * shrinks or covers the others and adjusts the ribbon menus; in CFRMode, menu enablement follows
 * the user's privileges. A timer handler saves changed device files and the alarm database, and
 * alarm state is gathered from loggers and the DataNet networks so the looping sound starts or
 * stops only when that state changes. Device commands ask for a password outside CFRMode or for a
 * reason inside it, and write an audit entry only for devices whose command returns Success.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Remoting.Channels.Ipc;
using System.Security.Cryptography;
using System.Reflection.Emit;
using System.Text;
using System.Windows.Forms;
using DataNetAPI;
using DataNetBase;
using DataNetBase.Devices;
using DataNetBase.Settings;
using Krypton.Ribbon;
using Krypton.Toolkit;
using LocalizationLibrary;
using DorbeRio.Devices;
using CFR;
using Newtonsoft.Json;
using NationalInstruments.UI.WindowsForms;
using System.Security.Principal;
using System.DirectoryServices;
using System.Windows.Interop;
using NationalInstruments.UI;
using static Krypton.Toolkit.KryptonTaskDialog;
using Isopoh.Cryptography.Argon2;
using Isopoh.Cryptography.SecureArray;

#endregion


namespace DataNetR3
{
    public partial class DataNetFormParent : KryptonForm, IDisposable
    {
        #region MainForm

        /// <summary>
        /// Timer handler that saves device data files and then the alarm database. The timer is
        /// paused for the whole save and restarted in finally, so an exception never leaves
        /// periodic saving switched off.
        /// </summary>
        private void SaveDataFilesTimerEventProcessor(Object myObject, EventArgs myEventArgs)
        {

            // Stopping first means the next interval is counted from the end of this save rather
            // than running alongside it.
            SaveDataFilesTimer.Stop();

            try
            {
                SaveAllDevicesDataFiles();

                // The alarm database is saved on every tick, whether or not any device had new
                // data to write.
                DataNetBase.AlarmDB.SaveAlarmDB();
            }
            catch (Exception ex)
            {
                // Errors here, as in nearly every method below, are silent unless
                // PrintDEBUGMessages is set; then they are written to the log and also shown in a
                // message box.
                if (DataNetBase.Settings.SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    WriteToLog("ERROR SaveDataFilesTimerEventProcessor \n" + ex.Message + "\n");
                    MessageBox.Show("ERROR SaveDataFilesTimerEventProcessor\n" + ex.Message, DataNetBase.Settings.SettingsFile.BaseSettings.ProductName);
                }

            }
            finally
            {
                // Runs after a successful save and after a caught error alike.
                SaveDataFilesTimer.Start();
            }

        }

        /// <summary>
        /// Walks every configured device and saves only those flagged as having new data. Each
        /// device has its own try, so one device whose save throws does not stop the devices after
        /// it; the outer catch only covers failures of the enumeration itself.
        /// </summary>
        private void SaveAllDevicesDataFiles()
        {
            try
            {
                foreach (GenericDevice DeviceInfo in DataNetBase.Settings.SettingsFile.BaseSettings.DeviceInfoList)
                {
                    try
                    {
                        if (DeviceInfo.NewDataWasAddedSinceLastSave)
                        {
                            DeviceInfo.SaveDataFile();
                        }

                        // For a device's first two calls (counter 0 and 1), the flag is logged and
                        // forced to true. The flag is therefore true on entry to calls 2 and 3, so
                        // those calls save even without new samples. From call 4 on, only real new
                        // data triggers a save.
                        if (DeviceInfo.saveDataFilesCounter < 2)
                        {
                            WriteToLogAlways("SaveAllDevicesDataFiles" + DeviceInfo.saveDataFilesCounter.ToString());

                            DeviceInfo.NewDataWasAddedSinceLastSave = true;
                        }
                        // Counted on every call, including calls that saved nothing; it is never
                        // reset in this method.
                        DeviceInfo.saveDataFilesCounter = DeviceInfo.saveDataFilesCounter + 1;

                    }
                    catch (Exception ex)
                    {
                        if (DataNetBase.Settings.SettingsFile.BaseSettings.PrintDEBUGMessages)
                        {
                            WriteToLog("ERROR SaveAllDevicesDataFiles \n" + ex.Message + "\n");
                            MessageBox.Show("ERROR SaveAllDevicesDataFiles\n" + ex.Message, DataNetBase.Settings.SettingsFile.BaseSettings.ProductName);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                if (DataNetBase.Settings.SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    WriteToLog("ERROR SaveAllDevicesDataFiles \n" + ex.Message + "\n");
                    MessageBox.Show("ERROR SaveAllDevicesDataFiles\n" + ex.Message, DataNetBase.Settings.SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        /// <summary>
        /// One-shot playback of a given sound file. It replaces AlarmPlayer's SoundLocation, so a
        /// later looping alarm uses this file.
        /// </summary>
        private void PlayAlarm(string FileName)
        {
            try
            {
                AlarmPlayer.SoundLocation = FileName;
                AlarmPlayer.Play();
            }
            catch (Exception ex)
            {
                if (DataNetBase.Settings.SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    WriteToLog("ERROR PlayAlarm \n" + ex.Message + "\n");
                    MessageBox.Show("ERROR PlayAlarm\n" + ex.Message, DataNetBase.Settings.SettingsFile.BaseSettings.ProductName);
                }
            }
        }
        /// <summary>
        /// Starts or stops the looping alarm sound. Play=true loops unless AlarmMuted is set, in
        /// which case the sound is stopped, so muting wins over an active alarm. Play=false always
        /// stops. A null AlarmPlayer makes the call do nothing.
        /// </summary>
        private void PlayAlarm(bool Play)
        {
            try
            {
                if (AlarmPlayer != null)
                {
                    if (Play)
                    {
                        if (AlarmMuted)
                        {
                            AlarmPlayer.Stop();
                        }
                        else
                        {
                            AlarmPlayer.PlayLooping();
                        }
                    }
                    else
                    {
                        AlarmPlayer.Stop();
                    }

                }
            }
            catch (Exception ex)
            {
                if (DataNetBase.Settings.SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    WriteToLog("ERROR PlayAlarm bool\n" + ex.Message + "\n");
                    MessageBox.Show("ERROR Alarm sound file cannot be found\n" + ex.Message, DataNetBase.Settings.SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        /// <summary>
        /// Works out whether at least one device is in alarm and touches the sound only when that
        /// answer differs from the stored MinimumOneDeviceIsInAlarmOn.
        /// </summary>
        private void UpdateAlarmStatus()
        {
            try
            {
                bool AlarmStatus = false;
                // DataNetDevice loggers are skipped because their alarm state comes from
                // DataNetNetworksManager below. The loop ends at the first other logger that is in
                // alarm.
                foreach (GenericLogger DeviceInfo in DataNetBase.Settings.SettingsFile.BaseSettings.DeviceInfoList.Get<GenericLogger>())
                {
                    if (!(DeviceInfo is DataNetDevice) && DeviceInfo.AlarmStatus)
                    {
                        AlarmStatus = true;
                        break;
                    }
                }

                if (!AlarmStatus) // if alarm is not blinking from DataSuite devices check if there is something from DataNet Devices
                {
                    AlarmStatus = DataNetNetworksManager.AlarmStatus();
                }

                // Comparing against the stored value keeps the loop from being restarted on every
                // call. For example, if the status stays true across ten calls, PlayAlarm runs
                // only once, on the first.
                if (MinimumOneDeviceIsInAlarmOn != AlarmStatus)
                {
                    MinimumOneDeviceIsInAlarmOn = AlarmStatus;
                    PlayAlarm(AlarmStatus);
                }
            }
            catch (Exception ex)
            {
                if (DataNetBase.Settings.SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    WriteToLog("ERROR UpdateAlarmStatus \n" + ex.Message + "\n");
                    MessageBox.Show("ERROR UpdateAlarmStatus\n" + ex.Message, DataNetBase.Settings.SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        /// <summary>
        /// Builds the map child form, routes its device menu event to DeviceMenuEvent, attaches it
        /// to this MDI parent and keeps it hidden until ShowMapView makes it visible.
        /// </summary>
        private void CreateMapView()
        {
            try
            {
                // Create a new instance of the child form.
                MapViewChildForm = new MapView(this);

                // The handler is subscribed before SetDeviceMenuEvent is called on the new form.
                MapViewChildForm.DeviceMenuEvent += new DeviceMenuEventHandler(DeviceMenuEvent);
                MapViewChildForm.SetDeviceMenuEvent();
                // Make it a child of this MDI form before showing it.
                MapViewChildForm.MdiParent = this;

                MapViewChildForm.Hide();

                // Only in ProductionMode is the debug buttons file loaded and the map's debug menu
                // rebuilt from it.
                if (DataNetBase.Settings.SettingsFile.BaseSettings.ProductionMode)
                {
                    DebugButtonsFileClass.LoadDebugButtonsFile();
                    MapViewChildForm.UpdateDebugMenu();

                }
            }
            catch (Exception ex)
            {
                if (DataNetBase.Settings.SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    WriteToLog("ERROR CreateMapView \n" + ex.Message + "\n");
                    MessageBox.Show("ERROR CreateMapView\n" + ex.Message, DataNetBase.Settings.SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        /// <summary>
        /// Same pattern as CreateMapView for the sensor form: wire the menu event, attach to the
        /// MDI parent, keep hidden. The ribbon's sensor view check state is refreshed afterwards.
        /// </summary>
        private void CreateSensorView()
        {
            try
            {
                // Create a new instance of the child form.

                SensorViewChildForm = new SensorView();

                SensorViewChildForm.DeviceMenuEvent += new SensorView.DeviceMenuEventHandler(DeviceMenuEvent);
                // Make it a child of this MDI form before showing it.
                SensorViewChildForm.MdiParent = this;

                SensorViewChildForm.Hide();
                UpdateRibbonSensorsViewCheck();
            }
            catch (Exception ex)
            {
                if (DataNetBase.Settings.SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    WriteToLog("ERROR CreateSensorView \n" + ex.Message + "\n");
                    MessageBox.Show("ERROR CreateSensorView\n" + ex.Message, DataNetBase.Settings.SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        /// <summary>
        /// The offline/history form receives CelsiusMode as it stands at creation time. It is
        /// pinned to the top-left of the MDI client area through a Manual start position, and its
        /// info messages go to the log. Its menus start disabled because no data is loaded yet.
        /// </summary>
        private void CreateOfflineView()
        {
            try
            {
                OfflineViewChildForm = new DataViewForm(DataNetBase.Settings.SettingsFile.BaseSettings.CelsiusMode);

                OfflineViewChildForm.MdiParent = this;
                OfflineViewChildForm.WindowState = FormWindowState.Normal;
                OfflineViewChildForm.StartPosition = FormStartPosition.Manual;
                OfflineViewChildForm.Location = new Point(0, 0);

                OfflineViewChildForm.InfoMessageEvent += new DataViewForm.InfoMessageEventHandler(WriteToLogInfoMessage);

                EnableOfflineViewMenus(false);
            }
            catch (Exception ex)
            {
                if (DataNetBase.Settings.SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    WriteToLog("ERROR CreateOfflineView \n" + ex.Message + "\n");
                    MessageBox.Show("ERROR CreateOfflineView\n" + ex.Message, DataNetBase.Settings.SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        /// <summary>
        /// Switches to the map view. inShowMapView turns away a nested call while a switch is in
        /// progress. The flag is cleared both at the normal end and in the catch, so an exception
        /// cannot lock the map view out for good.
        /// </summary>
        private void ShowMapView()
        {
            if (inShowMapView)
            {
                return;
            }

            try
            {
                CurrentViewType = ViewTypes.Map;
                inShowMapView = true;
                ShowAlarmColorLegend(false);
                // The sensor view's tooltip is closed before the map is raised so it does not stay
                // over the map.
                SensorViewChildForm.CloseToolTip();
                MapViewChildForm.Size = ViewSize;
                MapViewChildForm.Activate();
                if (!MapViewChildForm.Visible)
                {
                    MapViewChildForm.Visible = true;
                }


                UpdateTransmissionStrengthLegend();
                // The sensor form is shrunk to 0×0 instead of being hidden. ShowSensorsView does
                // the matching step to the map form.
                SensorViewChildForm.Size = new Size(0, 0);

                HideOfflineView();

                UpdateSoftwareTitle();
                inShowMapView = false;
                // Runs after the guard flag is cleared. In CFRMode it applies the print privilege
                // because the map is visible by now.
                EnableMapViewMenus(true);
            }
            catch (Exception ex)
            {
                inShowMapView = false;
                if (DataNetBase.Settings.SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    WriteToLog("ERROR ShowMapView \n" + ex.Message + "\n");
                    MessageBox.Show("ERROR ShowMapView\n" + ex.Message, DataNetBase.Settings.SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        /// <summary>
        /// Sets the print menu item. In CFRMode, when enabling while the map is visible, the item
        /// follows the Event106_CheckPrintLogs privilege instead of Enable. For example, with
        /// CFRMode on, Enable true and no privilege, the item ends up disabled. Passing false
        /// always disables it.
        /// </summary>
        private void EnableMapViewMenus(bool Enable)
        {
            try
            {
                if (DataNetBase.Settings.SettingsFile.BaseSettings.CFRMode && Enable && MapViewChildForm.Visible)
                {
                    printToolStripMenuItem.Enabled = DataNetBase.Settings.SettingsFile.CFRDB.UserHasPrivilege(DataBasePrivileges.Event106_CheckPrintLogs);
                }
                else
                {
                    printToolStripMenuItem.Enabled = Enable;
                }

            }
            catch (Exception ex)
            {
                if (DataNetBase.Settings.SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    WriteToLog("ERROR EnableSensorViewMenus \n" + ex.Message + "\n");
                    MessageBox.Show("ERROR EnableSensorViewMenus\n" + ex.Message, DataNetBase.Settings.SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        /// <summary>
        /// Leaving the map only disables its menus; the form itself is shrunk away by
        /// ShowSensorsView.
        /// </summary>
        private void HideMapView()
        {
            try
            {
                EnableMapViewMenus(false);
            }
            catch (Exception ex)
            {
                if (DataNetBase.Settings.SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    WriteToLog("ERROR HideMapView \n" + ex.Message + "\n");
                    MessageBox.Show("ERROR HideMapView\n" + ex.Message, DataNetBase.Settings.SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        /// <summary>
        /// Switches to the sensor view. It sizes and activates the sensor form, closes the map
        /// tooltip and shrinks the map form to 0×0. The alarm color legend is shown here, while the
        /// map and history views hide it. The view is then refreshed from every running logger
        /// before its menus are enabled.
        /// </summary>
        private void ShowSensorsView()
        {
            try
            {
                CurrentViewType = ViewTypes.Sensors;
                SensorViewChildForm.Size = ViewSize;
                SensorViewChildForm.Activate();
                if (!SensorViewChildForm.Visible)
                {
                    SensorViewChildForm.Visible = true;
                }
                MapViewChildForm.CloseDeviceToolTip();
                MapViewChildForm.Size = new Size(0, 0);

                ShowAlarmColorLegend(true);
                UpdateTransmissionStrengthLegend();

                // Only loggers with StatusRun set are pushed to the sensor view; stopped loggers
                // are not refreshed here.
                foreach (GenericLogger DeviceInfo in DataNetBase.Settings.SettingsFile.BaseSettings.DeviceInfoList.Get<GenericLogger>())
                {
                    if (DeviceInfo.StatusRun)
                    {
                        SensorViewChildForm.UpdateDeviceSensors(DeviceInfo, false);
                    }
                }


                EnableSensorViewMenus(true);

                HideOfflineView();
                UpdateSoftwareTitle();
            }
            catch (Exception ex)
            {
                if (DataNetBase.Settings.SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    WriteToLog("ERROR ShowSensorsView \n" + ex.Message + "\n");
                    MessageBox.Show("ERROR ShowSensorsView\n" + ex.Message, DataNetBase.Settings.SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        /// <summary>
        /// Same privilege rule as EnableMapViewMenus, applied to the change-sensor-view-mode item
        /// with the Event111 privilege. Passing false, or calling this outside CFRMode, sets the
        /// item straight from Enable.
        /// </summary>
        private void EnableSensorViewMenus(bool Enable)
        {
            try
            {

                if (DataNetBase.Settings.SettingsFile.BaseSettings.CFRMode && Enable && SensorViewChildForm.Visible)
                {
                    bool en = DataNetBase.Settings.SettingsFile.CFRDB.UserHasPrivilege(DataBasePrivileges.Event111_Change_case_Sensor_view);

                    ChangeSensorViewModeToolStripMenuItem.Enabled = en;
                }
                else
                {
                    ChangeSensorViewModeToolStripMenuItem.Enabled = Enable;
                }
            }
            catch (Exception ex)
            {
                if (DataNetBase.Settings.SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    WriteToLog("ERROR EnableSensorViewMenus \n" + ex.Message + "\n");
                    MessageBox.Show("ERROR EnableSensorViewMenus\n" + ex.Message, DataNetBase.Settings.SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        /// <summary>
        /// Leaving the sensor view only disables its mode item, without checking privileges.
        /// </summary>
        private void HideSensorsView()
        {
            try
            {
                ChangeSensorViewModeToolStripMenuItem.Enabled = false;
            }
            catch (Exception ex)
            {
                if (DataNetBase.Settings.SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    WriteToLog("ERROR HideSensorsView \n" + ex.Message + "\n");
                    MessageBox.Show("ERROR HideSensorsView\n" + ex.Message, DataNetBase.Settings.SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        /// <summary>
        /// Switches to the history view. Unlike the other two views, it does not shrink the map or
        /// sensor forms: the offline form is made visible, sized to ViewSize and activated over
        /// them. Both tooltips are closed and the grid state is refreshed.
        /// </summary>
        private void ShowOfflineView()
        {
            try
            {
                CurrentViewType = ViewTypes.History;
                ShowAlarmColorLegend(false);
                UpdateTransmissionStrengthLegend();
                if (!OfflineViewChildForm.Visible)
                {
                    OfflineViewChildForm.Visible = true;
                }
                OfflineViewChildForm.Size = ViewSize;
                OfflineViewChildForm.Activate();
                MapViewChildForm.CloseDeviceToolTip();
                SensorViewChildForm.CloseToolTip();
                OfflineViewChildForm.UpdateGridState();

                UpdateSoftwareTitle();
            }
            catch (Exception ex)
            {
                if (DataNetBase.Settings.SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    WriteToLog("ERROR ShowOfflineView \n" + ex.Message + "\n");
                    MessageBox.Show("ERROR ShowOfflineView\n" + ex.Message, DataNetBase.Settings.SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        /// <summary>
        /// Replaces the window title only when ZallanexVersion is set and JalneriaVersion is not;
        /// in every other case Text is left as it is.
        /// </summary>
        private void UpdateSoftwareTitle()
        {
            try
            {
                // The title is replaced only for ZallanexVersion without JalneriaVersion. In every
                // other case Text is left as it is.
                if (!DataNetBase.Settings.SettingsFile.BaseSettings.JalneriaVersion && DataNetBase.Settings.SettingsFile.BaseSettings.ZallanexVersion)
                {
                    Text = "EffiClima Software";//EffiClima
                }
            }
            catch (Exception ex)
            {
                if (DataNetBase.Settings.SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    WriteToLog("ERROR UpdateSoftwareTitle \n" + ex.Message + "\n");
                    MessageBox.Show("ERROR UpdateSoftwareTitle\n" + ex.Message, DataNetBase.Settings.SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        private void HideOfflineView()
        {
        }

        #endregion

        #region Ribbon Menu

        /// <summary>
        /// Each view button shows its own view and calls the other views' hide methods, which only
        /// disable their menus. In this handler ShowMapView runs before HideSensorsView, so the
        /// sensor mode item ends disabled.
        /// </summary>
        private void MainToolStripMapViewButton_Click(object sender, EventArgs e)
        {
            try
            {
                ShowMapView();
                HideSensorsView();
                HideOfflineView();
            }
            catch (Exception ex)
            {
                if (DataNetBase.Settings.SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    WriteToLog("ERROR MainToolStripMapViewButton_Click \n" + ex.Message + "\n");
                    MessageBox.Show("ERROR MainToolStripMapViewButton_Click\n" + ex.Message, DataNetBase.Settings.SettingsFile.BaseSettings.ProductName);
                }
            }

        }

        /// <summary>
        /// HideMapView runs first, so the print item is disabled before ShowSensorsView enables the
        /// sensor mode item.
        /// </summary>
        private void MainToolStripSensorViewButton_Click(object sender, EventArgs e)
        {
            try
            {
                HideMapView();
                ShowSensorsView();
                HideOfflineView();
            }
            catch (Exception ex)
            {
                if (DataNetBase.Settings.SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    WriteToLog("ERROR MainToolStripSensorViewButton_Click \n" + ex.Message + "\n");
                    MessageBox.Show("ERROR MainToolStripSensorViewButton_Click\n" + ex.Message, DataNetBase.Settings.SettingsFile.BaseSettings.ProductName);
                }
            }

        }

        /// <summary>
        /// Both other views' menus are disabled before the history form is brought forward.
        /// </summary>
        private void MainToolStripOfflineViewButton_Click(object sender, EventArgs e)
        {
            try
            {
                HideMapView();
                HideSensorsView();
                ShowOfflineView();
            }
            catch (Exception ex)
            {
                if (DataNetBase.Settings.SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    WriteToLog("ERROR MainToolStripOfflineViewButton_Click \n" + ex.Message + "\n");
                    MessageBox.Show("ERROR MainToolStripOfflineViewButton_Click\n" + ex.Message, DataNetBase.Settings.SettingsFile.BaseSettings.ProductName);
                }
            }

        }

        /// <summary>
        /// Loads logger data for a date range into the history view. The current offline project
        /// must be handled first, the user picks devices and dates, each picked logger is loaded,
        /// and the loggers that returned samples are synced and shown.
        /// </summary>
        private void OpenFromToLoadDataDialog()
        {
            try
            {
                // A false result from the save step ends the whole operation before any dialog is
                // opened.
                if (!SaveCurrentlyOpenOfflineProject())
                {
                    return;
                }
                // Runs before OpenDataFileForm is created. CurrentProjectFileName is cleared even
                // if the dialog is then cancelled.
                SettingsFile.DataNetSettings.AddUnknownDevices();
                CurrentProjectFileName = "";
                OpenDataFileForm OpenDataFile = new OpenDataFileForm();
                if (OpenDataFile.ShowDialog(this) == DialogResult.OK)
                {
                    DateTime FromDate;
                    DateTime ToDate;
                    DeviceList<GenericDevice> LoggersList = OpenDataFile.GetSelectedDevices();
                    DeviceList<GenericLogger> LoggersWithDataList = new DeviceList<GenericLogger>();
                    GenericLogger LoggerWithData;

                    OpenDataFile.GetFromToDates(out FromDate, out ToDate);

                    // Only GenericLogger entries of the selection are loaded; other device types
                    // are skipped by Get<GenericLogger>. In CFRMode each load attempt is audited
                    // before loading, so attempts that yield no data are recorded too.
                    foreach (GenericLogger DeviceInfo in LoggersList.Get<GenericLogger>())
                    {
                        if (DataNetBase.Settings.SettingsFile.BaseSettings.CFRMode)
                        {
                            DataNetBase.Settings.SettingsFile.CFRDB.AddActionToDataBase(DataBaseActions.Event20_LoadLoggerDataFromToDate, "", (long)DeviceInfo.SerialNumber, "", DataNetBase.Settings.SettingsFile.BaseSettings.GetString("MSG1798") + " " + DeviceInfo.Comment + " ; " + FromDate.ToString() + " - " + ToDate.ToString());
                        }
                        LoggerWithData = DeviceInfo.LoadDataFromTo(FromDate, ToDate);
                        // A logger that returns null, or has no sampled data in the range, gets a
                        // message naming its comment and serial number and is left out of the
                        // list.
                        if ((LoggerWithData != null) && (LoggerWithData.ContainsSampledData()))
                        {
                            LoggersWithDataList.Add(LoggerWithData);
                        }
                        else
                        {
                            MessageBox.Show(this, DataNetBase.Settings.SettingsFile.BaseSettings.GetString("MSG1492")
                                + DeviceInfo.Comment + DataNetBase.Settings.SettingsFile.BaseSettings.GetString("MSG2174")
                                + DeviceInfo.SerialNumber + DataNetBase.Settings.SettingsFile.BaseSettings.GetString("MSG1493"),
                                DataNetBase.Settings.SettingsFile.BaseSettings.ProductName);
                        }
                    }
                    // With at least one logger holding data, the sync dialog is shown and its
                    // result is not checked. The offline view is then cleared, refilled from
                    // FromDate and shown. With none, the offline view keeps whatever it held.
                    if (LoggersWithDataList.Count > 0)
                    {
                        SyncLoadedDataDialog SyncLoadedDataDialogWindow = new SyncLoadedDataDialog(LoggersWithDataList, FromDate);
                        SyncLoadedDataDialogWindow.ShowDialog(this);
                        OfflineViewChildForm.RemoveAllDataFromControls();
                        OfflineViewChildForm.ShowHistoryData(LoggersWithDataList, null, FromDate);
                        ShowOfflineView();
                    }
                }
                // Also runs when the dialog was cancelled or no data was found.
                UpdateSoftwareTitle();
            }
            catch (Exception ex)
            {
                if (DataNetBase.Settings.SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    WriteToLog("ERROR OpenFromToLoadDataDialog \n" + ex.Message + "\n");
                    MessageBox.Show("ERROR OpenFromToLoadDataDialog\n" + ex.Message,
                        DataNetBase.Settings.SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        /// <summary>
        /// The ribbon's open button only delegates; this catch sees only what escapes
        /// OpenFromToLoadDataDialog's own handler.
        /// </summary>
        private void MainToolStripOpenFileButton_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFromToLoadDataDialog();
            }
            catch (Exception ex)
            {
                if (DataNetBase.Settings.SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    WriteToLog("ERROR MainToolStripOpenFileButton_Click \n" + ex.Message + "\n");
                    MessageBox.Show("ERROR MainToolStripOpenFileButton_Click\n" + ex.Message, DataNetBase.Settings.SettingsFile.BaseSettings.ProductName);
                }
            }
        }
        #endregion

        #region Device Menus

        /// <summary>
        /// Opens the multi-setup dialog through the map's selected device list. When
        /// JalneriaVersion is set and the clicked device is a MicroLiteI or MicroLiteII device, the
        /// password form must return OK first; any other result aborts. All other devices go
        /// straight through.
        /// </summary>
        public void OpenMultiSetupDialog(GenericDevice ClickedDevice)
        {
            try
            {

                if (DataNetBase.Settings.SettingsFile.BaseSettings.JalneriaVersion)
                {
                    if (ClickedDevice is MicroLiteIDevice || ClickedDevice is MicroLiteIIDevice)
                    {
                        PasswordForm passforms = new PasswordForm("jalneria", false);
                        var showpass = passforms.ShowDialog();
                        if (DialogResult.OK != showpass)
                        {
                            return;
                        }
                    }
                }

                MapViewChildForm.SelectedDeviceList.OpenMultiSetupDialog(ClickedDevice);
            }
            catch (Exception ex)
            {
                if (DataNetBase.Settings.SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    WriteToLog("ERROR OpenMultiSetupDialog \n" + ex.Message + "\n");
                    MessageBox.Show("ERROR OpenMultiSetupDialog\n" + ex.Message, DataNetBase.Settings.SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        /// <summary>
        /// Stops one device. In CFRMode a reason is required, and Cancel aborts before any command
        /// is sent. The audit entry is written only when Stop returns Success. Outside CFRMode no
        /// password is asked here, unlike reset and turn-off.
        /// </summary>
        private void StopLogger(GenericDevice DeviceInfo)
        {
            try
            {
                string MemoText = "";
                if (DataNetBase.Settings.SettingsFile.BaseSettings.CFRMode)
                {
                    ReasonForm Form = new ReasonForm();
                    if (Form.ShowDialog(this) == DialogResult.Cancel)
                    {
                        return;
                    }
                    MemoText = Form.GetReason();
                }

                if (DeviceInfo.Stop(true) == APIResult.Success)
                {

                    if (DataNetBase.Settings.SettingsFile.BaseSettings.CFRMode)
                    {
                        DataNetBase.Settings.SettingsFile.CFRDB.AddActionToDataBase(DataBaseActions.Event11_StopLogger, MemoText, (long)DeviceInfo.SerialNumber, "", DeviceInfo.DeviceNameInformationStringForDB);
                    }
                }
            }
            catch (Exception ex)
            {
                if (DataNetBase.Settings.SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    WriteToLog("ERROR StopLogger \n" + ex.Message + "\n");
                    MessageBox.Show("ERROR StopLogger\n" + ex.Message, DataNetBase.Settings.SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        /// <summary>
        /// Runs one logger. MicroXDevice loggers skip the Yes/No confirmation; because of
        /// short-circuit evaluation the box is not even shown for them. Other loggers need Yes.
        /// </summary>
        private void RunLogger(GenericLogger LoggerInfo)
        {
            try
            {
                if ((LoggerInfo is MicroXDevice) || (MessageBox.Show(this, DataNetBase.Settings.SettingsFile.BaseSettings.GetString("MSG428"), DataNetBase.Settings.SettingsFile.BaseSettings.ProductName, MessageBoxButtons.YesNo) == DialogResult.Yes))
                {
                    string MemoText = "";
                    if (DataNetBase.Settings.SettingsFile.BaseSettings.CFRMode)
                    {
                        ReasonForm Form = new ReasonForm();
                        if (Form.ShowDialog(this) == DialogResult.Cancel)
                        {
                            return;
                        }
                        MemoText = Form.GetReason();
                    }

                    // Set before Run is called, and not cleared here, whether Run succeeds or not.
                    LoggerInfo.RunFromContextMenu = true;
                    if (LoggerInfo.Run() == APIResult.Success)
                    {
                        if (DataNetBase.Settings.SettingsFile.BaseSettings.CFRMode)
                        {
                            DataNetBase.Settings.SettingsFile.CFRDB.AddActionToDataBase(DataBaseActions.Event10_RunLogger, MemoText, (long)LoggerInfo.SerialNumber, "", LoggerInfo.DeviceNameInformationStringForDB);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                if (DataNetBase.Settings.SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    WriteToLog("ERROR RunLogger \n" + ex.Message + "\n");
                    MessageBox.Show("ERROR RunLogger\n" + ex.Message, DataNetBase.Settings.SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        /// <summary>
        /// Picks the devices a command applies to. A null device means every configured device. If
        /// more than one device is selected on the map, that selection is returned as it is,
        /// whether or not it contains DeviceInfo. Otherwise the list holds only the clicked device.
        /// For example, right-clicking one of three selected devices returns all three. After a
        /// reported error the result is null.
        /// </summary>
        private List<GenericDevice> GetDeviceListForCommand(GenericDevice DeviceInfo)
        {
            try
            {
                if (DeviceInfo == null) // use all devices
                {
                    return SettingsFile.BaseSettings.DeviceInfoList.ToDeviceList();
                }

                if ((MapViewChildForm.SelectedDeviceList != null) && (MapViewChildForm.SelectedDeviceList.Count > 1))
                {
                    return MapViewChildForm.SelectedDeviceList;
                }

                return new DeviceList<GenericDevice>() { DeviceInfo };
            }
            catch (Exception ex)
            {
                if (DataNetBase.Settings.SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    WriteToLog("ERROR GetDeviceListForCommand \n" + ex.Message + "\n");
                    MessageBox.Show("ERROR GetDeviceListForCommand\n" + ex.Message, DataNetBase.Settings.SettingsFile.BaseSettings.ProductName);
                }
                return null;
            }
        }

        /// <summary>
        /// Resets the given device. Outside CFRMode a password is required; in CFRMode a reason is
        /// asked instead. The list always holds just this one device, so Reset is passed false. An
        /// audit entry follows only a Success result.
        /// </summary>
        private void ResetDataNetDevice(GenericDevice DeviceInfo)
        {
            try
            {
                if (!DataNetBase.Settings.SettingsFile.BaseSettings.CFRMode)
                {
                    if (CheckPassword() == false)
                    {
                        return;
                    }
                }
                DeviceList<GenericDevice> SelectedDeviceList = new DeviceList<GenericDevice>();
                SelectedDeviceList.Add(DeviceInfo);

                string MemoText = "";
                if (DataNetBase.Settings.SettingsFile.BaseSettings.CFRMode)
                {
                    ReasonForm Form = new ReasonForm();
                    if (Form.ShowDialog(this) == DialogResult.Cancel)
                    {
                        return;
                    }
                    MemoText = Form.GetReason();
                }

                foreach (GenericDevice Device in SelectedDeviceList)
                {
                    if (Device.Reset(SelectedDeviceList.Count > 1) == APIResult.Success)
                    {
                        if (DataNetBase.Settings.SettingsFile.BaseSettings.CFRMode)
                        {
                            DataNetBase.Settings.SettingsFile.CFRDB.AddActionToDataBase(DataBaseActions.Event68_ResetDevice, MemoText, (long)Device.SerialNumber, "", Device.DeviceNameInformationStringForDB);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                if (DataNetBase.Settings.SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    WriteToLog("ERROR ResetDataNetDevice \n" + ex.Message + "\n");
                    MessageBox.Show("ERROR ResetDataNetDevice\n" + ex.Message, DataNetBase.Settings.SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        /// <summary>
        /// Turns off the devices chosen by GetDeviceListForCommand. A password is needed outside
        /// CFRMode. The MSG1224 confirmation appears only when more than one device is affected. In
        /// CFRMode a reason is asked once and reused for every device's audit entry. TurnOff is
        /// told whether the device is part of a multi-device command.
        /// </summary>
        private void TurnOffDevice(GenericDevice DeviceInfo)
        {
            try
            {
                if (!DataNetBase.Settings.SettingsFile.BaseSettings.CFRMode)
                {
                    if (CheckPassword() == false)
                    {
                        return;
                    }
                }
                List<GenericDevice> DevicesToBeTurnedOff = GetDeviceListForCommand(DeviceInfo);

                if (DevicesToBeTurnedOff.Count > 1)
                {
                    if (MessageBox.Show(this, DataNetBase.Settings.SettingsFile.BaseSettings.GetString("MSG1224"),
                             DataNetBase.Settings.SettingsFile.BaseSettings.ProductName,
                             MessageBoxButtons.YesNo) != DialogResult.Yes)
                    {
                        return;
                    }
                }

                string MemoText = "";
                if (DataNetBase.Settings.SettingsFile.BaseSettings.CFRMode)
                {
                    ReasonForm Form = new ReasonForm();
                    if (Form.ShowDialog(this) == DialogResult.Cancel)
                    {
                        return;
                    }
                    MemoText = Form.GetReason();
                }

                foreach (GenericDevice Device in DevicesToBeTurnedOff)
                {
                    if (Device.TurnOff(DevicesToBeTurnedOff.Count > 1) == APIResult.Success)
                    {



                        if (DataNetBase.Settings.SettingsFile.BaseSettings.CFRMode)
                        {
                            DataNetBase.Settings.SettingsFile.CFRDB.AddActionToDataBase(DataBaseActions.Event67_TurnOff, MemoText, (long)Device.SerialNumber, "", Device.DeviceNameInformationStringForDB);
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                if (DataNetBase.Settings.SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    WriteToLog("ERROR TurnOffDevice \n" + ex.Message + "\n");
                    MessageBox.Show("ERROR TurnOffDevice\n" + ex.Message, DataNetBase.Settings.SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        /// <summary>
        /// Erases a device's EPROM after a warning whose default button is No, so pressing Enter
        /// does not erase. It has no try/catch, so exceptions reach the caller.
        /// </summary>
        private void EraseDeviceEprom(GenericDevice DeviceInfo)
        {

            if (MessageBox.Show("Are you sure you want to erase the Eprom of this device?",
                "Erase Eprom", MessageBoxButtons.YesNo,
                MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
            {
                DeviceInfo.EraseEprom();
            }
        }

        #endregion

        #region Map Menus

        /// <summary>
        /// Null stands for every configured device in the overload below.
        /// </summary>
        private void StopAll()
        {
            StopAll(null);
        }

        /// <summary>
        /// Stops a list of devices, or all devices when the list is null. In CFRMode a reason is
        /// required and a summary audit entry is written with serial -1 before any device is
        /// stopped. Outside CFRMode a password is required. Each device that then stops with
        /// Success gets its own audit entry in CFRMode.
        /// </summary>
        private void StopAll(List<GenericDevice> SelectedDeviceList)
        {
            try
            {
                string MemoText = "";
                if (DataNetBase.Settings.SettingsFile.BaseSettings.CFRMode)
                {
                    ReasonForm Form = new ReasonForm();
                    if (Form.ShowDialog(this) == DialogResult.Cancel)
                    {
                        return;
                    }
                    MemoText = Form.GetReason();
                    // Stopping all devices records Event98, while a selection records Event11 with
                    // the MSG951 text. Both are logged even if later stops fail.
                    if (SelectedDeviceList == null)
                    {
                        DataNetBase.Settings.SettingsFile.CFRDB.AddActionToDataBase(DataBaseActions.Event98_StopAllLoggers, MemoText, -1, "", "");
                    }
                    else
                    {
                        DataNetBase.Settings.SettingsFile.CFRDB.AddActionToDataBase(DataBaseActions.Event11_StopLogger, MemoText, -1, "", DataNetBase.Settings.SettingsFile.BaseSettings.GetString("MSG951"));
                    }
                }
                else
                {
                    if (CheckPassword() == false)
                    {
                        return;
                    }
                }
                // The null check comes after the audit step so the summary entry can tell stopping
                // all devices apart from stopping a selection.
                if (SelectedDeviceList == null)
                {
                    SelectedDeviceList = SettingsFile.BaseSettings.DeviceInfoList.ToDeviceList();
                }

                foreach (GenericDevice Device in SelectedDeviceList)
                {
                    if (Device.Stop(true) == APIResult.Success)
                    {
                        if (DataNetBase.Settings.SettingsFile.BaseSettings.CFRMode)
                        {
                            DataNetBase.Settings.SettingsFile.CFRDB.AddActionToDataBase(DataBaseActions.Event11_StopLogger, MemoText, (long)Device.SerialNumber, "", Device.DeviceNameInformationStringForDB);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                if (DataNetBase.Settings.SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    WriteToLog("ERROR StopAll\n" + ex.Message + "\n");
                    MessageBox.Show("ERROR StopAll\n" + ex.Message, DataNetBase.Settings.SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        /// <summary>
        /// Forwards null to the overload that takes a device list, the same convention StopAll
        /// uses.
        /// </summary>
        private void RunAll()
        {
            RunAll(null);
        }
        #endregion
    }
}
