/*
 * Links a coordinator to its serial or GSM connection and to the per-device command queue, and
 * reacts to connect, disconnect and queue-finished notifications. InitializeCoordinator creates
 * the SerialPortManager and the DeviceCommandQueueEntitiesList, wires their events to the handlers
 * here, and starts three thread timers; until it runs, SerialPortM is null and the port methods do
 * nothing. When a device's queue has been sent, a handler picks the device's next state and queues
 * follow-up commands such as downloads, stop/run or a firmware update. Loss of the USB-connected
 * receiver is first retried with hello commands and then handled as a full disconnection. Debug
 * text goes to a log form created on first use, and only when debug printing is on.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using System.ComponentModel;
using System.Reflection;
using AuxiliaryLibrary;
using DataNetBase.Devices;
using DataNetBase.Settings;
using DataNetBase;
using DataNetBase.Communication;


namespace DataNetAPI
{
    public partial class Coordinator
    {
        /// <summary>
        /// Re-raised with this coordinator as sender, passing the queue list's event arguments
        /// through unchanged.
        /// </summary>
        public event GeneralDataNetDeviceEventHandler UpdateQueueProgressEvent;
        public event GeneralDataNetDeviceEventHandler DeviceOfflineEvent;
        /// <summary>
        /// Raised when the queue list reports a lock change; the arguments always carry the
        /// USB-connected device, not the device that caused the change.
        /// </summary>
        public event GeneralDataNetDeviceEventHandler UpdateNetworkLockStatusEvent;
        public event NetworkAlarmStatusChangedEventHandler NetworkAlarmStatusChangedEvent;


        /// <summary>
        /// Built with ToArray from the device list held in settings, so callers get an array rather
        /// than the settings list itself.
        /// </summary>
        public DataNetDevice[] Devices //* Connected LOGGERs
        {
            get
            {
                return SettingsFile.DataNetAPISettings.DataNetDeviceInfoList.ToArray();
            }
        }


        /// <summary>
        /// False when nothing is connected over USB or the USB device is not a receiver; otherwise
        /// the receiver's own network lock flag.
        /// </summary>
        public bool NetworkLock
        {
            get
            {
                //True if lock alarm is triggered and not reset.

                DataNetReceiverDevice CurrentTestDataNetReceiver = ConnectedDataNetReceiver;
                if (ConnectedDataNetReceiver == null)
                    return false;
                return CurrentTestDataNetReceiver.DataNetNetworkInfo.NetworkLockStatus;
            }
        }


        /// <summary>
        /// Only a change of value does anything. Switching it on re-evaluates the alarm status at
        /// once through UpdateNetworkAlarmStatus, while switching it off only stores the flag. The
        /// field is assigned before that call, so if the update throws, the new value stays and the
        /// error only goes to the debug log.
        /// </summary>
        public bool OnAlarmEnableCoordinatorsExternalOutput
        {
            get
            {
                return _OnAlarmEnableCoordinatorsExternalOutput;
            }
            set
            {
                try
                {
                    if (_OnAlarmEnableCoordinatorsExternalOutput != value)
                    {
                        _OnAlarmEnableCoordinatorsExternalOutput = value;
                        if (value == true)
                        {
                            UpdateNetworkAlarmStatus();
                        }
                    }
                }
                catch (Exception Ex)
                {
                    WriteToLog("Set connectivity Alarm Failed: " + Ex.Message + "\n");
                }
            }
        }


        /// <summary>
        /// The log form's ID string is refreshed only when the value really changes and debug
        /// printing is on. LastUSBConnectedDeviceInfo keeps the most recent non-null device, so
        /// setting null on disconnection leaves the last known device in place.
        /// </summary>
        public DataNetDevice USBConnectedDeviceInfo
        {
            set
            {
                if (_USBConnectedDeviceInfo != value)
                {
                    if (SettingsFile.BaseSettings.PrintDEBUGMessages && myLogFileForm != null)
                    {
                        if (value != null)
                            myLogFileForm.UpdateLogIDString(value.GetLogInfoStampStr());
                        else
                            myLogFileForm.UpdateLogIDString("No Device");
                    }
                }
                _USBConnectedDeviceInfo = value;
                if (_USBConnectedDeviceInfo != null)
                {
                    LastUSBConnectedDeviceInfo = _USBConnectedDeviceInfo;
                }
            }
            get
            {
                return _USBConnectedDeviceInfo;
            }
        }

        /// <summary>
        /// Null unless the USB-connected device is a DataNetReceiverDevice; other USB devices give
        /// null here even though USBConnectedDeviceInfo is set.
        /// </summary>
        public DataNetReceiverDevice ConnectedDataNetReceiver
        {
            get
            {
                if ((USBConnectedDeviceInfo != null) && (USBConnectedDeviceInfo is DataNetReceiverDevice))
                {
                    return (DataNetReceiverDevice)USBConnectedDeviceInfo;
                }
                else
                    return null;
            }
        }

        /// <summary>
        /// Read from the assembly that holds this code, not from the calling application.
        /// </summary>
        public Version Version
        {
            get
            {
                return Assembly.GetExecutingAssembly().GetName().Version;
            }
        }


        public bool AutoFilterDevices
        {
            get
            {
                return SettingsFile.DataNetAPISettings.FilterLoggersBySerialNumber;
            }
            set
            {
                _AutoFilterDevices = value;
            }
        }


        /// <summary>
        /// False before InitializeCoordinator has created the manager; afterwards it mirrors the
        /// manager's GSM flag.
        /// </summary>
        internal bool ConnectedThroughGSM
        {
            get
            {
                if (SerialPortM != null)
                    return SerialPortM.GSMDeviceActive;
                else
                    return false;
            }
        }

        #region Methods

        /// <summary>
        /// In OEM API mode the trial is started and the license checked before anything else is
        /// built, so a failed check throws and leaves the serial manager, queue list and timers
        /// uncreated.
        /// </summary>
        internal void InitializeCoordinator() // All the activity starts here
        {
            if (OEMAPIMode)
            {
                SettingsFile.DataNetAPISettings.DataNetSoftwareInfo.StartTrial();

                if (!SettingsFile.DataNetAPISettings.DataNetSoftwareInfo.Valid)
                {
                    throw new Exception("No Valid License");
                }
            }

            DataReceived = new byte[7]; //Fake data generated on erroneous test packet to re-establish connection.
            DataReceived[0] = 7;
            DataReceived[1] = 36;
            DataReceived[2] = 0;
            DataReceived[3] = 0;
            DataReceived[4] = 0;
            DataReceived[5] = 1;
            DataReceived[6] = 0;

            TolerableDeviationInSampleTime = new TimeSpan(2, 0, 0);
            MinimumSampleTime = new DateTime(2007, 1, 1);

            // Both flags start false before the timers below can fire.
            inGetNextCommandInfofunc = false;
            inLoadDataFileFunc = false;

            // The manager starts in coordinator mode; its info, data, connection-status and
            // scan-finished events are routed into this class right after creation.
            SerialPortM = new SerialPortManager(SerialModeEnum.Coordinator);
            SerialPortM.InfoMessageEvent += DispalyInfoMessage;

            SerialPortM.DataReceivedEvent += AnalyzeArrivedData;
            SerialPortM.ConnectionStatusEvent += ConnectionStatusChanged;
            SerialPortM.FinishedScanningComPortEvent += FinishedScanningComPort;


            // Queue-list events are forwarded to the private handlers below, which turn them into
            // this coordinator's public events and queue decisions.
            MyDeviceCommandQueueEntitiesList = new DeviceCommandQueueEntitiesList();
            MyDeviceCommandQueueEntitiesList.InfoMessageEvent += DispalyInfoMessage;
            MyDeviceCommandQueueEntitiesList.QueueWasSentEvent += MyDeviceCommandQueueEntitiesList_QueueWasSentEvent;
            MyDeviceCommandQueueEntitiesList.UpdateQueueProgressEvent += MyDeviceCommandQueueEntitiesList_UpdateQueueProgressEvent;
            MyDeviceCommandQueueEntitiesList.DeviceOfflineEvent += MyDeviceCommandQueueEntitiesList_DeviceOfflineEvent;
            MyDeviceCommandQueueEntitiesList.NetworkLockChangedEvent += MyDeviceCommandQueueEntitiesList_NetworkLockChangedEvent;
            MyDeviceCommandQueueEntitiesList.CheckDownloadedDataForAlarmEvent += MyDeviceCommandQueueEntitiesList_CheckDownloadedDataForAlarmEvent;

            //setup timer events

            NetworkDiscoveryTimer = new System.Threading.Timer(new TimerCallback(NetworkDiscoveryTimerProcess), null, 0, NetworkDiscoveryTimerInterval);
            // Each System.Threading.Timer here has due time 0, so its callback runs at once on a
            // thread-pool thread and then every interval; callbacks may run at the same time as
            // each other and as UI-thread code.
            SendCommandsTimer = new System.Threading.Timer(new TimerCallback(SendCommandsTimerEventProcessor), null, 0, SendTimerInterval);
            CheckConnectionTimer = new System.Threading.Timer(new TimerCallback(CheckConnectionTimerProcess), null, 0, ConnectivityTimerInterval);

        }





        /// <summary>
        /// Like the other port methods in this class, this is a no-op until InitializeCoordinator
        /// has created SerialPortM.
        /// </summary>
        internal void SetGSMMode(TCPToComDevice TCPIPDevice)
        {
            if (SerialPortM != null)
            {
                SerialPortM.SetGSMMode(TCPIPDevice);
            }
        }



        /// <summary>
        /// Passes an explicit retry count to the manager; the public overload below leaves the
        /// count to the manager.
        /// </summary>
        internal void AutoDetectConnectedDevice(string PortName, int NumberOfRetries)
        {
            if (SerialPortM != null)
            {
                SerialPortM.AutoDetectConnectedDevice(PortName, NumberOfRetries);
            }
        }


        public void AutoDetectConnectedDevice(string PortName)
        {
            if (SerialPortM != null)
            {
                SerialPortM.AutoDetectConnectedDevice(PortName);
            }
        }

        public void CancelAutoDetectTimer()
        {
            if (SerialPortM != null)
            {
                SerialPortM.CancelAutoDetectTimer();
            }
        }


        /// <summary>
        /// Auto-detection starts only when no USB device is assigned yet, so plugging in a second
        /// dongle does not replace the current one.
        /// </summary>
        internal void USBWasConnected(string PortName)
        {
            if (USBConnectedDeviceInfo == null) //make sure there is not connected USB dongle
            {
                if (SerialPortM != null)
                {
                    SerialPortM.AutoDetectConnectedDevice(PortName);
                }
            }
        }

        /// <summary>
        /// Try to reconenct USB Dongle 
        /// </summary>
        internal void TryToReconnect()
        {
            if (null != SerialPortM)
            {
                SerialPortM.TryToReconnect();
            }

        }

        /// <summary>
        /// The unplug is written to the disconnections log before the manager is told, and nothing
        /// is logged if the manager does not exist.
        /// </summary>
        internal void USBWasDisconnected(string PortName)
        {
            if (SerialPortM != null)
            {
                SettingsFile.WriteToDisconnectionsLog("Port was Unplugged: " + PortName);

                SerialPortM.USBWasDisconnected(PortName);
            }
        }

        /// <summary>
        /// GSM counterpart of the port overload above: same logging order, keyed by the TCP device
        /// instead of a port name.
        /// </summary>
        internal void USBWasDisconnected(TCPToComDevice TCPIPDevice)
        {
            if (SerialPortM != null)
            {
                SettingsFile.WriteToDisconnectionsLog("GSM Device was Unplugged");

                SerialPortM.USBWasDisconnected(TCPIPDevice);
            }
        }

        /// <summary>
        /// True - Coordinator mode, False - Logger mode.
        /// </summary>
        internal void SetDeviceMode(bool CoordinatorMode)
        {
            // Does nothing before initialization; otherwise switches the manager between
            // coordinator and logger communication.
            if (SerialPortM != null)
            {
                if (CoordinatorMode)
                {
                    SerialPortM.SetCommunicationToCoordinator();
                }
                else
                {
                    SerialPortM.SetCommunicationToLogger();

                }
            }

        }

        /// <summary>
        /// Checks only the manager's mode, not whether a device was actually found on the port.
        /// </summary>
        internal bool IsCoordinatorConnected()
        {
            return (SerialPortM != null) && (SerialPortM.SerialMode == SerialModeEnum.Coordinator);
        }


        /// <summary>
        /// Re-raised as CheckDownloadedDataForAlarmEvent with the device wrapped in
        /// GenericLoggerEventArgs, keeping the original sender.
        /// </summary>
        private void MyDeviceCommandQueueEntitiesList_CheckDownloadedDataForAlarmEvent(object sender, DataNetDeviceEventArgs e)
        {
            if (CheckDownloadedDataForAlarmEvent != null)
                CheckDownloadedDataForAlarmEvent(sender, new GenericLoggerEventArgs(e.DataNetDeviceInfo));
        }



        /// <summary>
        /// The queue event carries no device, so the USB-connected device is attached to the
        /// outgoing arguments.
        /// </summary>
        private void MyDeviceCommandQueueEntitiesList_NetworkLockChangedEvent(object sender, EventArgs e)
        {
            if (UpdateNetworkLockStatusEvent != null)
                UpdateNetworkLockStatusEvent(sender, new DataNetDeviceEventArgs(USBConnectedDeviceInfo));
        }

        /// <summary>
        /// Offline reports for the USB-connected device itself are treated as lost contact with the
        /// coordinator; any other device goes to DataNetDeviceIsOffline.
        /// </summary>
        private void MyDeviceCommandQueueEntitiesList_DeviceOfflineEvent(object sender, DataNetDeviceEventArgs e)
        {
            if (e.DataNetDeviceInfo == USBConnectedDeviceInfo) //coordinator disconnected. (a USB was also disconnected or on loss of comunication retry to reconnect
            {
                // The counter is reset to 0 in ActOnUSBDeviceDetection. It is raised before the
                // test, so after a detection the reports numbered 1 to 9 each queue a hello
                // command and the tenth report runs full disconnection handling.
                RetryToReconnectAfterReceiverDisconnectionCounter++;
                string CoordinatorLogIDStr = "null";
                // Guards the log text; the stamp falls back to "null" when no device is assigned.
                if (USBConnectedDeviceInfo != null)
                {
                    CoordinatorLogIDStr = USBConnectedDeviceInfo.GetLogInfoStampStr();
                }
                SettingsFile.WriteToDisconnectionsLog("Attempt to reconnect Receiver#:" + RetryToReconnectAfterReceiverDisconnectionCounter.ToString() + " - not USB but connection was lost: " + CoordinatorLogIDStr);

                if (RetryToReconnectAfterReceiverDisconnectionCounter < 10)
                {
                    // The disconnection email is sent only when debug printing and both lab
                    // process settings are on.
                    if (SettingsFile.BaseSettings.PrintDEBUGMessages && SettingsFile.LabProcessDataFilesSaveEveryMinute && SettingsFile.LabProcessDisconnectionEmails)
                        SettingsFile.BaseSettings.EmailSettings.SendEmail("reports@lab.example", "Coordinator Disconnected Email", "Coordinator will attempt to reconnect: " + RetryToReconnectAfterReceiverDisconnectionCounter.ToString() + ", " + CoordinatorLogIDStr + ", Coordinator: " + CoordinatorLogIDStr);

                    // A hello command is queued as the reconnection attempt instead of dropping
                    // the device.
                    AddCommandToQueue(CreatePCHelloMSGCommand());
                }
                else
                {
                    ActOnUSBDeviceDisconnection();
                }

            }
            else
            {
                DataNetDeviceIsOffline(e.DataNetDeviceInfo);
            }
        }

        private void MyDeviceCommandQueueEntitiesList_UpdateQueueProgressEvent(object sender, DataNetDeviceEventArgs e)
        {
            if (UpdateQueueProgressEvent != null)
                UpdateQueueProgressEvent(this, e);
        }




        /// <summary>
        /// Decides what a device does next after its queue has been sent. The checks run in order
        /// and the first match wins, so an earlier branch hides later ones for the same call.
        /// </summary>
        private void MyDeviceCommandQueueEntitiesList_QueueWasSentEvent(object sender, DataNetDeviceEventArgs e)
        {
            // Events without a device are ignored.
            if (e.DataNetDeviceInfo == null)
                return;
            // Devices flagged to download everything on discovery, other than repeaters, archive
            // their online data and get full then unsent downloads; nothing else is decided on
            // this call.
            if (e.DataNetDeviceInfo.DownloadAllDataUponDiscovery)
            {
                if (!e.DataNetDeviceInfo.IsRepeater)
                {
                    e.DataNetDeviceInfo.ArchiveOnlineData();
                    AddCommandToQueue(CreateDownloadAllDataCommand(e.DataNetDeviceInfo));
                    AddCommandToQueue(CreateDownloadUnsentDataCommand(e.DataNetDeviceInfo));
                    return;
                }
            }
            if (e.DataNetDeviceInfo.ReceivedStatus && e.DataNetDeviceInfo.DeviceState == DeviceStateEnum.Communicating)
            {
                // A communicating device that has reported status and whose target version is
                // above its firmware version is marked NeedsUpdate with the update armed, and only
                // a status request is queued; the update branches below act on that state when
                // this handler next runs for the device.
                if (e.DataNetDeviceInfo.TargetVersion > e.DataNetDeviceInfo.FirmwareVersion)
                {
                    e.DataNetDeviceInfo.DeviceState = DeviceStateEnum.NeedsUpdate;
                    e.DataNetDeviceInfo.UpdateDevice = DeviceUpdateEnum.UpdateArmed;
                    AddCommandToQueue(CreateDataLoggerStatusRequestCommand(e.DataNetDeviceInfo));
                    return;
                }
            }
            // Bit 0x80 of LoggerMode selects this branch for devices that are neither repeater nor
            // coordinator; for example LoggerMode 0x81 enters it, while 0x01 falls through to the
            // else-if chain.
            if ((e.DataNetDeviceInfo.LoggerMode & 0x80) != 0 && !e.DataNetDeviceInfo.IsRepeaterOrCoordinator())
            {
                if (e.DataNetDeviceInfo.DeviceState == DeviceStateEnum.NeedsUpdate || e.DataNetDeviceInfo.UpdateDevice != DeviceUpdateEnum.Idle) //Logger has new FW
                {
                    // A running logger is stopped first and flagged to run again once found; a
                    // later call, with StatusRun false, reaches the branch that updates the
                    // firmware.
                    if (e.DataNetDeviceInfo.StatusRun)
                    {
                        e.DataNetDeviceInfo.RunDeviceAfterDeviceIsFound = true;
                        e.DataNetDeviceInfo.DeviceState = DeviceStateEnum.Stopping;
                        AddCommandToQueue(CreateStopLoggerCommand(e.DataNetDeviceInfo));
                        AddCommandToQueue(CreateDataLoggerStatusRequestCommand(e.DataNetDeviceInfo));
                    }
                    else
                    {
                        // DaqLink devices also get a full download; every logger gets its unsent
                        // data downloaded before UpdateFirmware is called.
                        e.DataNetDeviceInfo.DeviceState = DeviceStateEnum.Updating;
                        if (e.DataNetDeviceInfo.IsDaqLink)
                        {
                            AddCommandToQueue(CreateDownloadAllDataCommand(e.DataNetDeviceInfo));
                        }
                        AddCommandToQueue(CreateDownloadUnsentDataCommand(e.DataNetDeviceInfo));
                        UpdateFirmware(e.DataNetDeviceInfo);
                    }
                }
                else
                {
                    // No update pending: the logger is marked Stopped and its data is downloaded.
                    e.DataNetDeviceInfo.DeviceState = DeviceStateEnum.Stopped;
                    if (e.DataNetDeviceInfo.IsDaqLink)
                    {
                        AddCommandToQueue(CreateDownloadAllDataCommand(e.DataNetDeviceInfo));
                    }
                    AddCommandToQueue(CreateDownloadUnsentDataCommand(e.DataNetDeviceInfo));
                }
            }
            else if (e.DataNetDeviceInfo.DeviceState == DeviceStateEnum.NeedsUpdate || e.DataNetDeviceInfo.UpdateDevice != DeviceUpdateEnum.Idle) //Repeater has new FW
            {
                // A repeater or coordinator with a pending update goes straight to UpdateFirmware,
                // without stop or download commands.
                e.DataNetDeviceInfo.DeviceState = DeviceStateEnum.UpdatingRepeater;
                bool Success = UpdateFirmware(e.DataNetDeviceInfo);
            }
            else if (e.DataNetDeviceInfo.DeviceState == DeviceStateEnum.Updating)
            {
                // Same stop-then-status sequence as for a running logger above, but the stop is
                // queued whatever StatusRun is, and only a running device is flagged to run again.
                if (e.DataNetDeviceInfo.StatusRun)
                {
                    e.DataNetDeviceInfo.RunDeviceAfterDeviceIsFound = true;
                }
                e.DataNetDeviceInfo.DeviceState = DeviceStateEnum.Stopping;
                AddCommandToQueue(CreateStopLoggerCommand(e.DataNetDeviceInfo));
                AddCommandToQueue(CreateDataLoggerStatusRequestCommand(e.DataNetDeviceInfo));
            }
            else if (e.DataNetDeviceInfo.DeviceState == DeviceStateEnum.Stopped)
            {
                // A Stopped device with nothing else pending returns to Communicating.
                e.DataNetDeviceInfo.DeviceState = DeviceStateEnum.Communicating;
            }
            else
            {
                // Every other state falls to the time-drift check.
                TimeDriftTemporaryFix(e.DataNetDeviceInfo);
            }
        }

        /// <summary>
        /// Acts only when the setting is on and the device is a running data logger whose last
        /// setup is older than MinimumTimeBetweenSetupForTimeDrift. For example, with a 24-hour
        /// minimum and a setup 30 hours ago, it queues stop, unsent-data download and run, in that
        /// order. If the queue already holds a run or stop command, the fix is skipped and only
        /// logged. The stop is queued with a second argument of true, unlike the two commands after
        /// it.
        /// </summary>
        private void TimeDriftTemporaryFix(DataNetDevice DataNetDeviceInfo)
        {
            if (SettingsFile.DataNetAPISettings.TimeDriftTemporaryFix)
            {
                if (DataNetDeviceInfo.IsDataLogger)
                {
                    if (DataNetDeviceInfo.StatusRun) //Logger is Running
                    {
                        WriteToLog("TimeDriftTemporaryFix for Logger: " + DataNetDeviceInfo.GetLogInfoStampStr() + " Last Setup Time: " + DataNetDeviceInfo.LastSetupTime.ToString());
                        if (DateTime.Now - DataNetDeviceInfo.LastSetupTime > SettingsFile.DataNetAPISettings.MinimumTimeBetweenSetupForTimeDrift)
                        {
                            if (DataNetDeviceInfo.CommandQueue != null)
                            {
                                if (DataNetDeviceInfo.CommandQueue.ContainRunCommand() || DataNetDeviceInfo.CommandQueue.ContainStopCommand())
                                {
                                    WriteToLog("TimeDriftTemporaryFix for Logger: " + DataNetDeviceInfo.GetLogInfoStampStr() + " - Cancel FIX A Stop/Run Command in Queue");
                                    return; //Time Drift Fix Not Needed
                                }
                            }
                            WriteToLog("TimeDriftTemporaryFix for Logger: " + DataNetDeviceInfo.GetLogInfoStampStr() + " - Performed FIX - Stop/Run");
                            DataNetDeviceInfo.RunDeviceAfterDeviceIsFound = true;
                            AddCommandToQueue(CreateStopLoggerCommand(DataNetDeviceInfo), true);
                            AddCommandToQueue(CreateDownloadUnsentDataCommand(DataNetDeviceInfo));
                            AddCommandToQueue(CreateRunLoggerCommand(DataNetDeviceInfo));
                        }
                    }
                }
            }
        }

        private void UpdateEmberStack()
        {
        }

        /// <summary>
        /// Resets the reconnection counter, marks the port as found, records the detection time and
        /// calls the email and SMS alarm callbacks before raising DeviceIsConnectedEvent.
        /// </summary>
        private void ActOnUSBDeviceDetection()
        {
            RetryToReconnectAfterReceiverDisconnectionCounter = 0;

            if (SerialPortM.ConnectionStatus != AutoConnectStates.DeviceWasFound)
            {
                SerialPortM.ConnectionStatus = AutoConnectStates.DeviceWasFound;
            }

            WriteToLog("\nUSB Device Found\n");
            ReceiverDetectionTime = DateTime.Now;

            if (SendConnectivityAlarmEMail != null)
                SendConnectivityAlarmEMail(this.USBConnectedDeviceInfo);
            if (SendConnectivityAlarmSMS != null)
                SendConnectivityAlarmSMS(this.USBConnectedDeviceInfo);

            if (DeviceIsConnectedEvent != null)
                DeviceIsConnectedEvent(this, new DataNetDeviceEventArgs(USBConnectedDeviceInfo));
        }

        /// <summary>
        /// Ordering matters: the log, status, detection time and device states are reset, then
        /// alarms and DeviceIsDisconnectedEvent run while the device is still assigned, so their
        /// arguments carry it, and only then is the USB device cleared.
        /// </summary>
        private void ActOnUSBDeviceDisconnection()
        {
            try
            {
                string CoordinatorLogIDStr = "null";
                if (USBConnectedDeviceInfo != null)
                {
                    CoordinatorLogIDStr = USBConnectedDeviceInfo.GetLogInfoStampStr();
                }
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    if (SettingsFile.LabProcessDataFilesSaveEveryMinute && SettingsFile.LabProcessDisconnectionEmails)
                        SettingsFile.BaseSettings.EmailSettings.SendEmail("reports@lab.example", "Coordinator Disconnected Email", "Loss of Connection, Coordinator: " + CoordinatorLogIDStr);
                }
                SettingsFile.WriteToDisconnectionsLog("Device was disconnected: " + CoordinatorLogIDStr);

                WriteToLog("\nUSB Device Disconnected\n");
                // Marks the port as not found and sets the detection time back to
                // DateTime.MinValue.
                SerialPortM.ConnectionStatus = AutoConnectStates.DeviceWasNotFound;
                ReceiverDetectionTime = DateTime.MinValue;
                // Called with true for every disconnection, before any alarm is sent.
                TurnAllDevicesOff(true);


                if (USBConnectedDeviceInfo != null) //Was an additional USB dongle without an actual Receiver?
                {
                    // Email and SMS alarms are skipped for a ZigBeeCoordinator-type device and
                    // when no device is assigned.
                    if (USBConnectedDeviceInfo.DeviceType != DeviceTypeEnum.ZigBeeCoordinator)
                    {

                        if (SendConnectivityAlarmEMail != null)
                            SendConnectivityAlarmEMail(this.USBConnectedDeviceInfo);
                        if (SendConnectivityAlarmSMS != null)
                            SendConnectivityAlarmSMS(this.USBConnectedDeviceInfo);
                    }
                }

                if (DeviceIsDisconnectedEvent != null)
                {
                    DeviceIsDisconnectedEvent(this, new DataNetDeviceEventArgs(USBConnectedDeviceInfo));
                }

                // Setting null here leaves LastUSBConnectedDeviceInfo holding the departed device.
                USBConnectedDeviceInfo = null;
            }
            catch (Exception Ex)
            {
                WriteToLog("Device ActOnUSBDeviceDisconnection FAILED: " + Ex.Message + "\n");
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                    MessageBox.Show("Device ActOnUSBDeviceDisconnection FAILED: " + Ex.Message, SettingsFile.BaseSettings.ProductName);
            }
        }


        /// <summary>
        /// A no-op unless debug printing is on; the log form is created on first use and named
        /// after CoordinatorID, so each coordinator writes to its own form.
        /// </summary>
        internal void WriteToLog(string str)
        {
            if (SettingsFile.BaseSettings.PrintDEBUGMessages)
            {
                if (myLogFileForm == null)
                    myLogFileForm = new LogFileForm("SerialLog" + CoordinatorID.ToString(), true);
                myLogFileForm.SetInfoText(str);
            }
        }



        /// <summary>
        /// In debug mode every message is written to the log form. It is also re-raised as
        /// InfoMessageEvent only when API log mode is on and the message itself is flagged for the
        /// API log.
        /// </summary>
        internal void DispalyInfoMessage(object sender, InfoMessageEventArgs e)
        {
            if (SettingsFile.BaseSettings.PrintDEBUGMessages)
            {
                if (SettingsFile.BaseSettings.APILogMode && e.APILog)
                {
                    if (InfoMessageEvent != null)
                        InfoMessageEvent(sender, e);
                }


                if (myLogFileForm == null)
                    myLogFileForm = new LogFileForm("SerialLog" + CoordinatorID.ToString(), true);
                myLogFileForm.SetInfoText(e.InfoMessage);
            }
        }

        #endregion


    }
}
