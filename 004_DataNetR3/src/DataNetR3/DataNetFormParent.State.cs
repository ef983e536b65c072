/*
 * Keeps the main window's references to its child views, dialogs, managers and timers, and handles
 * the device and network events raised by DataNetAPI. Several of these events arrive on threads
 * other than the form's own. Their handlers re-post themselves with BeginInvoke before they touch
 * any control. The handlers then refresh device icons through UpdateIconState and update the
 * sensor view, the map's network lines and the alarm status. The rest are helpers: a log
 * forwarder, the removal of old log files, and device commands that pass straight through to the
 * device object.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using DataNetAPI;
using DataNetBase.Devices;
using UptodataClient;

namespace DataNetR3
{
    // The main window's state and the members that the other pieces call but none defines.
    public partial class DataNetFormParent
    {
        internal static DataNetFormParent hInst = null;
        /// <summary>
        /// Taken from the settings file when the form is built; OnlineDeviceCount reads through
        /// this reference on every call, so it must be set before any handler asks for the count.
        /// </summary>
        private DeviceManager DeviceManagerInst = DataNetBase.Settings.SettingsFile.DeviceManager;
        private MapView MapViewChildForm = null;
        private SensorView SensorViewChildForm = null;
        private DataViewForm OfflineViewChildForm = null;
        private Form CurrentActiveMdiChild = null;
        private ViewTypes CurrentViewType = ViewTypes.Map;
        private DeviceDetectionForm myDeviceDetectionForm = null;
        private FormConnector MainFormConnector = null;
        private DataNetOptionsForm DataNetOptions = null;
        private GsmCommManager GSMManager = null;
        private bool GSMIsConnected = false;
        private UptodataEmbedded Uptodata = null;
        private SoftwareUpdate SoftwareUpdateChecker = null;
        private System.Media.SoundPlayer AlarmPlayer = null;
        private bool AlarmMuted = false;
        private bool MinimumOneDeviceIsInAlarmOn = false;
        private bool FormLoaded = false;
        private int FlashAlarmIconTimerCounter = 0;
        private MethodInfo DeviceAddedMethod = null;
        private MethodInfo DeviceRemovedMethod = null;
        private System.Threading.Timer DeleteOlLogFilesTimer = null;
        private System.Threading.Timer checkMicroliteInDFUTimer = null;
        private bool inShowMapView = false;
        private bool inUpdateIconsOnMapViewTimer = false;
        private bool ReportGenerationInProgress = false;
        private bool BusyPreparingReports = false;
        private DateTime WaitForGSMTimeout = DateTime.MinValue;
        private bool SoftwareTimedOutMode = false;
        private DataNetBase.CalibrationForm CalibrationDialog = null;
        private DataViewForm DeviceDataView = null;
        private UpdateCenterForm UpdateCenterDialog = null;

        private int OnlineDeviceCount { get { return DeviceManagerInst.OnlineDeviceCount; } }

        /// <summary>The size a view takes, kept up to date on resizing.</summary>
        private System.Drawing.Size ViewSize;

        // The WM_DEVICECHANGE parts read in WndProc, laid out as Win32 defines them.
        private enum DeviceEvent { DeviceArrival = 0x8000, DeviceRemoveComplete = 0x8004 }
        /// <summary>
        /// The device type value in the broadcast header that marks a port (DBT_DEVTYP_PORT); the
        /// header is checked against it before it is treated as a port notification.
        /// </summary>
        private enum DeviceType { Port = 3 }

        /// <summary>
        /// Sequential layout keeps the fields in declaration order so the header can be marshalled
        /// from the message's lParam; DeviceType has int as its underlying type, so all three
        /// fields are four bytes as in DEV_BROADCAST_HDR.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential)]
        private struct BroadcastHeader
        {
            public int Size;
            public DeviceType Type;
            public int Reserved;
        }

        /// <summary>
        /// Designer components are disposed only on an explicit Dispose call (disposing true), not
        /// on the finalizer path; the base form then releases its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Forwards to WriteToLog with the message unchanged.
        /// </summary>
        private void Log(string Message)
        {
            WriteToLog(Message);
        }

        /// <summary>
        /// Deletes the log files (named by LogFileForm: run number, date and time) older than 30 days.
        /// </summary>
        private void DeleteOldLogFiles(object State)
        {
            // The (object State) signature fits System.Threading.TimerCallback; every failure is
            // caught and logged, because an exception escaping a thread-pool timer callback would
            // end the process.
            try
            {
                DirectoryInfo LogFolder = new DirectoryInfo(SettingsFile.AllUsersPath);
                // A missing folder means there is nothing to delete, so the method returns
                // quietly.
                if (!LogFolder.Exists) return;
                // Only names that fit the wildcard pattern are looked at, each ? matching exactly
                // one character; such a file is deleted when its last write time is over 30 days
                // before now, e.g. one written 31 days ago goes and one written 29 days ago stays.
                foreach (FileInfo LogFile in LogFolder.GetFiles("???? ???? ?? ?? ?? ?? ?? ?? *.txt"))
                    if (LogFile.LastWriteTime < DateTime.Now.AddDays(-30)) LogFile.Delete();
            }
            catch (Exception ex)
            {
                WriteToLog("ERROR DeleteOldLogFiles \n" + ex.Message + "\n");
            }
        }

        private void UpdateToolTip(GenericDevice DeviceInfo)
        {
            // A null device is ignored; otherwise the refresh goes through the device's own icon
            // state.
            if (DeviceInfo != null) DeviceInfo.UpdateIconState();
        }

        private void OnOnlineDeviceCountChange(object sender, EventArgs e)
        {
            // When called from another thread, the handler re-posts itself on the form's thread
            // with the same arguments and returns, so the menu and map are only changed on the
            // thread that owns them.
            if (InvokeRequired) { BeginInvoke(new GeneralEventCallback(OnOnlineDeviceCountChange), sender, e); return; }
            UpdateMenuByOnlineDeviceCount();
            // Passing null redraws the lines of all networks; this happens only when the map view
            // exists and is in show-all mode.
            if (MapViewChildForm != null && MapViewChildForm.ShowAllNetworkConnections) MapViewChildForm.DrawAllNetworkConnections(null);
        }

        private void OnDeviceDataArrivedEvent(object sender, GenericLoggerEventArgs e)
        {
            if (InvokeRequired) { BeginInvoke(new Action<object, GenericLoggerEventArgs>(OnDeviceDataArrivedEvent), sender, e); return; }
            // Events without a logger carry nothing to show.
            if (e.GenericLoggerInfo == null) return;
            // The sensor view may not be open; the icon is refreshed in either case.
            if (SensorViewChildForm != null) SensorViewChildForm.UpdateDeviceSensors(e.GenericLoggerInfo, false);
            e.GenericLoggerInfo.UpdateIconState();
        }

        private void CheckDownloadedDataForAlarmEvent(object sender, GenericLoggerEventArgs e)
        {
            // Runs without marshalling; the alarm status is recomputed even when the event carries
            // no logger.
            if (e.GenericLoggerInfo != null) e.GenericLoggerInfo.UpdateIconState();
            UpdateAlarmStatus();
        }

        #region DataNet networks manager events
        private void NewDeviceWasFoundEvent(object sender, DataNetDeviceEventArgs e)
        {
            if (e.DataNetDeviceInfo != null) DeviceWasFound(e.DataNetDeviceInfo);
        }

        private void DeviceDataArrivedEvent(object sender, DataNetDeviceDataEventArgs e)
        {
            // The DataNet device is wrapped as a GenericLoggerEventArgs so the generic handler
            // does the thread marshalling and the view updates.
            OnDeviceDataArrivedEvent(sender, new GenericLoggerEventArgs(e.DataNetDeviceInfo));
            // An open calibration dialog enables Send from its logger's live data.
            DataNetBase.CalibrationForm Dialog = CalibrationDialog;
            // The field is read once into a local so the null check and the call use the same
            // dialog even if the field is cleared in between; the dialog is matched by reference
            // to the very same device object.
            if (Dialog != null && Dialog.CurrentDataNetDeviceInfo == e.DataNetDeviceInfo) Dialog.UpdateOnlineData(e.DataNetDeviceInfo.CreateStringInfoWithData(true));
        }

        private void MarkOnScreenEvent(object sender, DataNetDeviceEventArgs e)
        {
            // Only a device that has an icon box on the map can be highlighted.
            if (e.DataNetDeviceInfo != null && e.DataNetDeviceInfo.DeviceIconBox != null) e.DataNetDeviceInfo.DeviceIconBox.HighlightSelected(true);
        }

        private void DeviceIsConnectedEvent(object sender, DataNetDeviceEventArgs e)
        {
            // Raised on the link's timer thread: the network lines are drawn on the form's thread.
            if (InvokeRequired) { BeginInvoke(new DataNetAPI.GeneralDataNetDeviceEventHandler(DeviceIsConnectedEvent), sender, e); return; }
            UpdateToolTip(e.DataNetDeviceInfo);
            UpdateDrawnNetworkConnections(e.DataNetDeviceInfo);
        }

        private void DeviceIsDisconnectedEvent(object sender, DataNetDeviceEventArgs e)
        {
            // Raised on the link's timer thread: the network lines are drawn on the form's thread.
            if (InvokeRequired) { BeginInvoke(new DataNetAPI.GeneralDataNetDeviceEventHandler(DeviceIsDisconnectedEvent), sender, e); return; }
            UpdateToolTip(e.DataNetDeviceInfo);
            UpdateDrawnNetworkConnections(e.DataNetDeviceInfo);
        }

        private void DeviceOfflineEvent(object sender, DataNetDeviceEventArgs e)
        {
            UpdateToolTip(e.DataNetDeviceInfo);
        }

        private void UpdateNetworkLockStatusEvent(object sender, DataNetDeviceEventArgs e)
        {
            UpdateToolTip(e.DataNetDeviceInfo);
        }

        private void UpdateQueueProgressEvent(object sender, DataNetDeviceEventArgs e)
        {
            // Devices without an icon box have no progress to show.
            if (e.DataNetDeviceInfo != null && e.DataNetDeviceInfo.DeviceIconBox != null) e.DataNetDeviceInfo.DeviceIconBox.UpdateQueueProgress();
        }

        private void RemoveFromSensorViewEvent(object sender, DataNetDeviceEventArgs e)
        {
            // Both the sensor view and the device must be present before sensors are removed.
            if (SensorViewChildForm != null && e.DataNetDeviceInfo != null) SensorViewChildForm.RemoveAllSensorsFromSensorView(e.DataNetDeviceInfo);
        }

        private void CoordinatorStrikeEvent(object sender, EventArgs e)
        {
            WriteToLog("Coordinator strike\n");
        }
        #endregion

        #region DataNet device commands
        private void ShowReceiversNetworkConnections(DataNetReceiverDevice DataNetReceiver)
        {
            // Show-all is switched off first so that only this receiver's connections are drawn;
            // the map view must already exist.
            MapViewChildForm.ShowAllNetworkConnections = false;
            MapViewChildForm.DrawAllNetworkConnections(DataNetReceiver);
        }

        private void SignalTest(DataNetDevice DataNetDeviceInfo)
        {
            // Unlike the other commands here, this one expects a non-null device.
            DataNetDeviceInfo.SignalTest();
        }

        private void ChangeLoggerRepeaterMode(DataNetDevice DataNetDeviceInfo)
        {
            // A null device is ignored; the device toggles its own mode.
            if (DataNetDeviceInfo != null) DataNetDeviceInfo.ToggleLoggerRepeaterMode();
        }

        private void ChangeDNR900Mode(DataNetDevice DataNetDeviceInfo, DeviceTypeEnum NewDeviceType)
        {
            // A null device is ignored; the requested type is passed to the device unchanged.
            if (DataNetDeviceInfo != null) DataNetDeviceInfo.ChangeDNR900Mode(NewDeviceType);
        }
        #endregion
    }
}
