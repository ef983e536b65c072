/*
 * Runs a coordinator's timer callbacks and connection events, which decide when each device it
 * owns is marked offline, polled again or reported for an alarm. A serial-port status change leads
 * either to detection handling or to disconnection handling. Device shutdown goes through
 * DataNetDeviceIsOffline, which CheckForSouthAfricaSyndrome can put off to a later call. The
 * discovery timer works through DiscoveredRepeatersList one repeater at a time and uses
 * DiscoveredChildrenNetworkIDList and DiscoveryWaitUntilTime as its state between ticks. The
 * connection-check timer queues status, keep-alive and route-table commands through
 * AddCommandToQueue and raises e-mail and SMS alarms once per offline period. Each timer body
 * holds its own lock, and every handler logs its errors instead of letting them escape, showing a
 * dialog only when debug messages are enabled.
 */
using System;
using System.ComponentModel;
using System.IO.Ports;
using System.Diagnostics;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Security.Cryptography;
using DataNetBase.Settings;
using DataNetBase.Devices;
using DataNetAPI;
using AuxiliaryLibrary;

namespace DataNetAPI
{
    public partial class Coordinator
    {
        //***********************************************************************
        //*                  E V E N T   H A N D L E R S                        *
        //***********************************************************************


        //=======================================================================
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.ComponentModel.Browsable(false)]
        private void FinishedScanningComPort(bool DataNetDeviceFound, string SearchedPortName)
        {
            // Any exception thrown by a subscriber comes back to this catch. It is logged here and
            // does not reach the scanning code that called this method.
            try
            {
                // The null check covers the case of no subscribers. Invoking a delegate that has
                // none would throw.
                if (FinishedScanningComPortCoordinatorEvent != null)
                {
                    FinishedScanningComPortCoordinatorEvent(this, DataNetDeviceFound, SearchedPortName);
                }
            }
            catch (Exception ex)
            {
                // The error is always logged. The message box below is shown only when debug
                // messages are enabled, so normal users never see a dialog for it.
                WriteToLog("Coordinator.FinishedScanningComPort: Unexpected error '" + ex.Message + "'.");
                if (SettingsFile.BaseSettings.PrintDEBUGMessages == true)
                {
                    DialogResult dr = MessageBox.Show("Coordinator.FinishedScanningComPort: Unexpected error '" + ex.Message, SettingsFile.BaseSettings.ProductName);
                }
            }
        }


        //=======================================================================
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.ComponentModel.Browsable(false)]
        private void ConnectionStatusChanged(object sender, EventArgs e)
        {
            int UnsafeSwitch = 0; //for some reason after (*)I've had exceptions being thrown that point to this function, but they give me incorrect line numbers (they point to the first line of it. This is a variable I set throughout the function to make it easier to know where I am when an exception is thrown
            try
            {
                // The sender is cast directly, so a sender that is not a SerialPortManager throws
                // and ends in the catch below. Events from any other manager are ignored.
                if ((SerialPortManager)sender == this.SerialPortM)
                {
                    DataNetBase.Settings.SettingsFile.WriteToDisconnectionsLog("Coordinator.ConnectionStatusChanged: " + this.SerialPortM.ConnectionStatus.ToString());


                    UnsafeSwitch = 1;
                    // Detection is handled only when both conditions hold: device info is already
                    // set and the status is DeviceWasFound. Any other status, or a missing
                    // USBConnectedDeviceInfo, takes the disconnection branch.
                    if (USBConnectedDeviceInfo != null && this.SerialPortM.ConnectionStatus == AutoConnectStates.DeviceWasFound)
                    {
                        ActOnUSBDeviceDetection();


                        UnsafeSwitch = 3;
                    }
                    else
                    {
                        UnsafeSwitch = 4;
                        ActOnUSBDeviceDisconnection();


                        UnsafeSwitch = 7;
                    }

                    UnsafeSwitch = 8;
                }

                UnsafeSwitch = 9;
            }
            catch (Exception ex)
            {
                // The catch reports the last UnsafeSwitch value that was reached. A value of 4,
                // for example, means the failure happened inside ActOnUSBDeviceDisconnection.
                string ErrorString = "Coordinator.ConnectionStatusChanged: Unexpected error. UnsafeSwitch=" + UnsafeSwitch.ToString() + ": '" + ex.Message + "'.";
                WriteToLog(ErrorString);
                if (SettingsFile.BaseSettings.PrintDEBUGMessages == true)
                {
                    MessageBox.Show("Coordinator.ConnectionStatusChanged: Unexpected error. UnsafeSwitch=" + UnsafeSwitch.ToString() + ": '" + ex.Message, SettingsFile.BaseSettings.ProductName);
                }
            }
        }


        //***********************************************************************
        //*                  M E T H O D S                                      *
        //***********************************************************************


        //=======================================================================
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.ComponentModel.Browsable(false)]
        internal void TurnAllDevicesOff(bool TurnOffUSBConnectedDeviceToo)
        {
            // Looping over a copy: a link's disconnection runs on a pool thread while the list may change (devices
            // found, the map cleared), and a broken enumeration left this coordinator holding its gone receiver.
            foreach (DataNetDevice device in SettingsFile.DataNetAPISettings.DataNetDeviceInfoList.ToArray())
            {
                // Only devices owned by this coordinator are touched. Devices belonging to other
                // coordinators in the shared list are left alone.
                if (device.MyCoordinator == this)
                {
                    // When the flag is false, the device on the USB link is skipped and every
                    // other owned device is still turned off.
                    if (TurnOffUSBConnectedDeviceToo == true || (TurnOffUSBConnectedDeviceToo == false && device != this.USBConnectedDeviceInfo))
                    {
                        if (device.DeviceIconBox != null)
                        {
                            // The queue progress on the icon is cleared even when the device is
                            // already offline.
                            device.DeviceIconBox.QueueProgress = 0;
                        }

                        // Only devices that are still online are passed on. DataNetDeviceIsOffline
                        // can still decline for a logger behind a repeater that has not been reset
                        // yet.
                        if (device.Offline == false)
                        {
                            DataNetDeviceIsOffline(device);
                        }
                    }
                }
            }
        }


        //=======================================================================
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.ComponentModel.Browsable(false)]
        internal void DataNetDeviceIsOffline(DataNetDevice DataNetDeviceInfo)
        {
            int UnsafeSwitch = 0; //for some reason after (*)I've had exceptions being thrown that point to this function, but they give me incorrect line numbers (they point to the first line of it. This is a variable I set throughout the function to make it easier to know where I am when an exception is thrown


            // When the check returns false, the call does nothing: the device keeps its state and
            // no event is raised. A later call, made after the repeater has been reset, marks it
            // offline.
            if (CheckForSouthAfricaSyndrome(DataNetDeviceInfo) == true)
            {
                try
                {
                    UnsafeSwitch = 1;
                    // The state changes happen only on the online-to-offline transition. The
                    // offline event and the alarm update below still run when the device was
                    // already offline.
                    if (DataNetDeviceInfo.Offline == false)
                    {
                        UnsafeSwitch = 2;
                        WriteToLog("Coordinator.DataNetDeviceIsOffline: Network ID " + DataNetDeviceInfo.NetworkID.ToString("X4") + ", LastCommunicationTime=" + DataNetDeviceInfo.LastCommunicationTime.ToString(SettingsFile.BaseSettings.DateTimeFormat) + ".");


                        UnsafeSwitch = 3;
                        DataNetDeviceInfo.Offline = true;


                        UnsafeSwitch = 4;
                        DataNetDeviceInfo.ResetAlarmStatus();


                        UnsafeSwitch = 5;
                        // A Disabled device keeps its Disabled state. Every other state falls back
                        // to Idle once the device goes offline.
                        if (DataNetDeviceInfo.DeviceState != DeviceStateEnum.Disabled)
                        {
                            DataNetDeviceInfo.DeviceState = DeviceStateEnum.Idle;
                        }


                        UnsafeSwitch = 6;
                    }


                    UnsafeSwitch = 7;
                    if (DeviceOfflineEvent != null)
                    {
                        // The device itself is passed as the sender, along with event arguments
                        // that wrap that same device.
                        DeviceOfflineEvent(DataNetDeviceInfo, new DataNetDeviceEventArgs(DataNetDeviceInfo));
                    }


                    UnsafeSwitch = 8;
                    // The network-wide alarm status is recomputed after every offline report,
                    // because the device's alarms were just reset.
                    UpdateNetworkAlarmStatus();


                    UnsafeSwitch = 9;
                }
                catch (Exception ex)
                {
                    String ErrorStr = "Coordinator.DataNetDeviceIsOffline: Unexpected error. UnsafeSwitch=" + UnsafeSwitch.ToString() + ": " + ex.Message + ".\n" + ex.StackTrace;
                    WriteToLog(ErrorStr);
                    if (SettingsFile.BaseSettings.PrintDEBUGMessages == true)
                    {
                        MessageBox.Show("Coordinator.DataNetDeviceIsOffline: Unexpected error. UnsafeSwitch=" + UnsafeSwitch.ToString() + ": " + ex.Message, SettingsFile.BaseSettings.ProductName);
                    }
                }
            }
        }


        //=======================================================================
        private bool CheckForSouthAfricaSyndrome(DataNetDevice device)
        {
            // Only data loggers under a repeater can be held back. Every other device, including a
            // logger with no parent, gets true and goes offline at once.
            if (device.IsDataLogger == true)
            {
                if (device.ParentDataNetDeviceInfo != null && device.ParentDataNetDeviceInfo.IsRepeater == true)
                {
                    // A first offline report for a logger whose repeater has not finished a reset
                    // starts a Reset(false) on that repeater. The method returns false so that the
                    // logger is not marked offline yet.
                    if (device.ParentDataNetDeviceInfo.ResetCompleted == false)
                    {
                        APIResult resetResult = device.ParentDataNetDeviceInfo.Reset(false);
                        WriteToLog("Coordinator.CheckForSouthAfricaSyndrome: " + device.SerialNumber + " is in Idle state. Resetting Repeater '" + device.ParentDataNetDeviceInfo.SerialNumber + "' before checking.");
                        return false;
                    }
                    else
                    {
                        WriteToLog("Coordinator.CheckForSouthAfricaSyndrome: " + device.SerialNumber + " is in Idle state. Repeater was reset before checking.");
                        // The completed-reset flag is used up here. If the logger goes offline
                        // again later, the repeater is reset again before the logger is accepted
                        // as offline.
                        device.ParentDataNetDeviceInfo.ResetCompleted = false;
                    }
                }
            }


            return true;
        }


        //=======================================================================
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.ComponentModel.Browsable(false)]
        internal void AddCommandToQueue(CommandParameters CommandP, bool HighPriority)
        {
            // Null commands are dropped silently, so a Create...Command call that yields null can
            // be passed in without a check.
            if (CommandP == null)
            {
                return;
            }
            this.MyDeviceCommandQueueEntitiesList.AddCommandToQueue(CommandP, HighPriority);
        }
        

        //=======================================================================
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.ComponentModel.Browsable(false)]
        internal void AddCommandToQueue(CommandParameters CommandP)
        {
            // Commands added through this overload always get normal priority.
            this.AddCommandToQueue(CommandP, false);
        }


        //=======================================================================
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.ComponentModel.Browsable(false)]
        internal void NetworkDiscoveryTimerProcess(Object stateInfo)
        {
            // The lock keeps ticks from running at the same time. A tick that starts while an
            // earlier one is still running waits for it, and the early returns below release the
            // lock.
            lock (NetworkDiscoveryLock)
            {
                int UnsafeSwitch = 0; //for some reason after (*)I've had exceptions being thrown that point to this function, but they give me incorrect line numbers (they point to the first line of it. This is a variable I set throughout the function to make it easier to know where I am when an exception is thrown
                try
                {
                    // Discovery does nothing until StartDevicesDiscovery has passed.
                    if (DateTime.Now < StartDevicesDiscovery)
                    {
                        return;
                    }

                    UnsafeSwitch = 1;
                    int i;
                    UnsafeSwitch = 2;
                    if (this.DiscoveredChildrenNetworkIDList.Count > 0)
                    {
                        // Expired child entries are pruned only on ticks whose wall-clock second
                        // is a multiple of 5. With a one-second timer, that is about every fifth
                        // tick.
                        if (DateTime.Now.Second % 5 == 0)
                        {
                            UnsafeSwitch = 3;
                            // The loop runs backwards so that RemoveAt does not shift entries that
                            // are still to be checked.
                            for (i = this.DiscoveredChildrenNetworkIDList.Count - 1; i >= 0; i--)
                            {
                                if (DiscoveredChildrenNetworkIDList[i].SearchTimeOut < DateTime.Now)
                                {
                                    DiscoveredChildrenNetworkIDList.RemoveAt(i);
                                }
                            }
                            UnsafeSwitch = 4;
                        }
                    }


                    if (DiscoveredRepeatersList.Count > 0 || CurrentRefreshRepeater != null)
                    {
                        UnsafeSwitch = 5;
                        // The next repeater is started when no children are still awaited, or when
                        // DiscoveryWaitUntilTime has passed. That time is set at the end of this
                        // block to now plus ChildrenSearchTimeOut.
                        if (DiscoveredChildrenNetworkIDList.Count < 1 || DateTime.Now > DiscoveryWaitUntilTime)
                        {
                            UnsafeSwitch = 6;
                            // The repeater handled on the previous round has its found-children
                            // count and progress cleared, and its icon redrawn, before the next
                            // one is chosen.
                            if (CurrentRefreshRepeater != null && CurrentRefreshRepeater.DeviceIconBox != null)
                            {
                                UnsafeSwitch = 7;


                                UnsafeSwitch = 71;
                                CurrentRefreshRepeater.NumberOfChildrenThatWereFound = 0;
                                CurrentRefreshRepeater.DeviceIconBox.RefreshChildrenConnectionsProgress = 0;
                                UnsafeSwitch = 72;
                                CurrentRefreshRepeater.DeviceIconBox.IconImageMustBeUpdated = true;


                                UnsafeSwitch = 73;
                                CurrentRefreshRepeater.DeviceIconBox.UpdateImage();


                                UnsafeSwitch = 8;
                            }

                            UnsafeSwitch = 9;
                            //In case multiple older DiscoveredRepeatersList enrties of the same Repeater are lingering around, remove them
                            while (DiscoveredRepeatersList.Count > 0 && DiscoveredRepeatersList[0].LastTimeAskedChildrenForDeviceFound + DeviceCommandQueueEntitiesList.MinimumTimeBetweenRefreshes > DateTime.Now)
                            {
                                DiscoveredRepeatersList.RemoveAt(0);
                            }

                            UnsafeSwitch = 10;
                            // With nothing left to ask, the current repeater is cleared. Later
                            // ticks then skip this block until a new repeater is queued.
                            if (DiscoveredRepeatersList.Count < 1)
                            {
                                UnsafeSwitch = 11;
                                CurrentRefreshRepeater = null;
                                return;
                            }

                            UnsafeSwitch = 12;
                            CurrentRefreshRepeater = DiscoveredRepeatersList[0];
                            

                            UnsafeSwitch = 13;
                            // The ask-children command is queued at normal priority. The time
                            // stamp that follows is what the loop above checks on later rounds.
                            CommandParameters CommandP = CreateAskChildrenForDeviceFoundCommand(CurrentRefreshRepeater);
                            AddCommandToQueue(CommandP);


                            UnsafeSwitch = 133;
                            CurrentRefreshRepeater.LastTimeAskedChildrenForDeviceFound = DateTime.Now;


                            UnsafeSwitch = 14;
                            foreach (UInt16 childNetworkID in CurrentRefreshRepeater.ChildrenNetworkIDList)
                            {
                                // Each child of the repeater gets its own timeout entry. A child
                                // counts as awaited until its entry expires and is pruned on a
                                // later tick.
                                DiscoveredChildrenNetworkIDList.Add(new DiscoveredChildInformation(childNetworkID, DateTime.Now + ChildrenSearchTimeOut));
                                DataNetDevice DataNetDeviceInfo = SettingsFile.DataNetAPISettings.DataNetDeviceInfoList.FindDevice(childNetworkID);
                                if (DataNetDeviceInfo != null)
                                {
                                    // Children that are not yet in the device list still get a
                                    // timeout entry, but there is no device to flag.
                                    DataNetDeviceInfo.WaitForDeviceFoundMessage = true;
                                }
                            }


                            UnsafeSwitch = 15;


                            UnsafeSwitch = 16;
                            if (CurrentRefreshRepeater.DeviceIconBox != null)
                            {
                                UnsafeSwitch = 17;
                                CurrentRefreshRepeater.DeviceIconBox.RefreshChildrenConnectionsProgress = 0;
                                UnsafeSwitch = 18;
                                CurrentRefreshRepeater.DeviceIconBox.UpdateIcon();
                                UnsafeSwitch = 19;
                            }


                            UnsafeSwitch = 20;
                            // The head entry is removed only after its command and child entries
                            // are set up. CurrentRefreshRepeater keeps a reference to it until the
                            // next round.
                            DiscoveredRepeatersList.RemoveAt(0);


                            UnsafeSwitch = 21;
                            // This wait time and the child timeouts above use the same
                            // ChildrenSearchTimeOut. The next repeater is taken once that time
                            // passes or once all child entries are gone.
                            DiscoveryWaitUntilTime = DateTime.Now + ChildrenSearchTimeOut;


                            UnsafeSwitch = 22;
                        }
                    }
                    else if (CurrentRefreshRepeater != null)
                    {
                        UnsafeSwitch = 23;
                        CurrentRefreshRepeater.NumberOfChildrenThatWereFound = 0;
                        CurrentRefreshRepeater.DeviceIconBox.RefreshChildrenConnectionsProgress = 0;
                        CurrentRefreshRepeater.DeviceIconBox.IconImageMustBeUpdated = true;
                        CurrentRefreshRepeater.DeviceIconBox.UpdateIcon();
                        CurrentRefreshRepeater = null;
                        UnsafeSwitch = 24;
                    }

                    UnsafeSwitch = 25;
                }
                catch (Exception ex)
                {
                    // The error goes to two logs: the device log and this coordinator's own log,
                    // which also records the UnsafeSwitch value.
                    DataNetDevice.WriteToLog("Coordinator.NetworkDiscoveryTimerProcess: (1) Unexpected error. " + ex.Message);


                    String ErrorStr = "Coordinator.NetworkDiscoveryTimerProcess: Unexpected error. UnsafeSwitch=" + UnsafeSwitch.ToString() + ": " + ex.Message + ".";
                    WriteToLog(ErrorStr);
                    if (SettingsFile.BaseSettings.PrintDEBUGMessages == true)
                    {
                        DialogResult dlgRes = MessageBox.Show("Coordinator.NetworkDiscoveryTimerProcess: Unexpected error. UnsafeSwitch=" + UnsafeSwitch.ToString() + ": " + ex.Message, SettingsFile.BaseSettings.ProductName);
                    }
                }
            }
        }


        //=======================================================================
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.ComponentModel.Browsable(false)]
        internal void CheckConnectionTimerProcess(Object stateInfo)
        {
            // The lock keeps connection checks from running at the same time. The early return
            // below releases it.
            lock (CheckConnectionLock)
            {
                try
                {
                    // A USB device that is neither a ZigBee coordinator nor GSM-capable ends the
                    // check here. When no USB device is set, the check goes on.
                    if (this.USBConnectedDeviceInfo != null && USBConnectedDeviceInfo.DeviceType != DeviceTypeEnum.ZigBeeCoordinator)
                    {
                        if (USBConnectedDeviceInfo.GSMSupported == false)
                        {
                            return;
                        }
                    }


                    // Offline alarms for individual devices are held back during the first minute
                    // after ReceiverDetectionTime. The alarm for the USB receiver itself is not
                    // held back.
                    Boolean AlarmInterval = (DateTime.Now > ReceiverDetectionTime + OneMinute);


                    if (this.USBConnectedDeviceInfo != null && USBConnectedDeviceInfo.DeviceType == DeviceTypeEnum.ZigBeeCoordinator)
                    {
                        // A route-table refresh is queued once RefreshRouteTablesInterval has
                        // passed since the last refresh. Only a ZigBee coordinator on the USB link
                        // gets one.
                        if (this.MyDeviceCommandQueueEntitiesList.TimeOfRouteTablesRefresh + RefreshRouteTablesInterval < DateTime.Now)
                        {
                            WriteToLog("Coordinator.CheckConnectionTimerProcess: Refreshing route tables.");
                            AddCommandToQueue(CreateRefreshNetworkRoutingTablesCommand());
                        }
                    }


                    TimeSpan TimeDifference;
                    if (this.LastUSBConnectedDeviceInfo != null)
                    {
                        if (this.LastUSBConnectedDeviceInfo.Offline == true)
                        {
                            // OfflineTime set to DateTime.MinValue means the alarm for this
                            // offline period has already been sent.
                            if (this.LastUSBConnectedDeviceInfo.OfflineTime != DateTime.MinValue)
                            {
                                TimeDifference = DateTime.Now - this.LastUSBConnectedDeviceInfo.OfflineTime;
                                if (TimeDifference.TotalMinutes >= SettingsFile.DataNetAPISettings.OfflineReceiverAlarmDelayInMinutes)
                                {
                                    // OfflineTime is cleared before the alarms are sent, so each
                                    // offline period raises at most one e-mail and one SMS.
                                    this.LastUSBConnectedDeviceInfo.OfflineTime = DateTime.MinValue;
                                    if (SendConnectivityAlarmEMail != null)
                                    {
                                        SendConnectivityAlarmEMail(this.LastUSBConnectedDeviceInfo);
                                    }
                                    if (SendConnectivityAlarmSMS != null)
                                    {
                                        SendConnectivityAlarmSMS(this.LastUSBConnectedDeviceInfo);
                                    }
                                }
                            }
                        }
                    }


                    DateTime ThresholdTime;
                    // The allowed silence grows with the number of devices. Fewer than 400 gives
                    // 10 min 10 s, 400 to 749 gives 15 min 15 s, and 750 or more gives 20 min 20
                    // s. With 500 devices, a device last heard 16 minutes ago is past the
                    // threshold.
                    if (SettingsFile.DataNetAPISettings.DataNetDeviceInfoList.Count < 400)
                    {
                        ThresholdTime = DateTime.Now - new TimeSpan(0, 10, 10);
                    }
                    else if (SettingsFile.DataNetAPISettings.DataNetDeviceInfoList.Count < 750)
                    {
                        ThresholdTime = DateTime.Now - new TimeSpan(0, 15, 15);
                    }
                    else
                    {
                        ThresholdTime = DateTime.Now - new TimeSpan(0, 20, 20);
                    }

                    // GSM devices get a keep-alive once they have been silent for 3 minutes.
                    DateTime GetAlarmStatusThresholdTime = DateTime.Now - new TimeSpan(0, 3, 00);
                    // Devices are polled only while the serial link reports DeviceWasFound. The
                    // USB receiver's own offline alarm above is checked no matter what the link
                    // status is.
                    if (SerialPortM.ConnectionStatus == AutoConnectStates.DeviceWasFound)
                    {
                        // The loop runs over a snapshot, so commands queued here, or changes made
                        // to the shared list by other threads, do not break the enumeration.
                        List<DataNetDevice> ListToProcess = new List<DataNetDevice>(SettingsFile.DataNetAPISettings.DataNetDeviceInfoList);
                        foreach (DataNetDevice DataNetDeviceInfo in ListToProcess)
                        {
                            if (DataNetDeviceInfo.MyCoordinator == this)
                            {
                                if (DataNetDeviceInfo.Offline == false)
                                {
                                    if (DataNetDeviceInfo.GSMSupported == true)
                                    {
                                        if (DataNetDeviceInfo.LastCommunicationTime < GetAlarmStatusThresholdTime)
                                        {
                                            // The GSM branch does not exclude the USB-connected
                                            // device, so it can also receive keep-alive commands.
                                            AddCommandToQueue(CreateKeepGSMConnectionAliveCommand(DataNetDeviceInfo));
                                        }
                                    }
                                    else if (DataNetDeviceInfo != USBConnectedDeviceInfo)
                                    {
                                        if (DataNetDeviceInfo.IsRepeater == false && DataNetDeviceInfo.ReceivedStatus == true && DataNetDeviceInfo.StatusRun == true)
                                        {
                                            // The window is one transmission interval plus 10
                                            // seconds, cut down to whole seconds. For example, 60
                                            // s between samples times 5 samples gives 310 s.
                                            TimeSpan ts = new TimeSpan(0, 0, 0, (int)(DataNetDeviceInfo.TimeBetweenSamples * DataNetDeviceInfo.NumberOfSamplesBetweenTransmissions + 10)); //10 seconds extra just to give it some time
                                            // No status request is sent while the logger is
                                            // expected to report by itself. That is the case
                                            // inside the window after its last online arrival, or
                                            // while a download is scheduled, and in both cases
                                            // only if it was heard since the threshold.
                                            if ((DateTime.Now <= (DataNetDeviceInfo.LastOnlineArrivalTime + ts) && DataNetDeviceInfo.LastCommunicationTime >= ThresholdTime) || (DataNetDeviceInfo.CommandQueue != null && (DataNetDeviceInfo.CommandQueue.DownloadIsScheduled() == true && DataNetDeviceInfo.LastCommunicationTime >= ThresholdTime))) //Give Logger some time to deliver BecameOnline message
                                            {
                                            }
                                            else
                                            {
                                                AddCommandToQueue(CreateDataLoggerStatusRequestCommand(DataNetDeviceInfo, true));
                                            }
                                        }
                                        else
                                        {
                                            // Repeaters, loggers without a received status and
                                            // loggers that are not running are polled only after
                                            // they have been silent past the size-based threshold.
                                            if (DataNetDeviceInfo.LastCommunicationTime < ThresholdTime)
                                            {
                                                AddCommandToQueue(CreateDataLoggerStatusRequestCommand(DataNetDeviceInfo, true));
                                            }
                                        }
                                    }
                                }

                                // Every device of this coordinator has its icon state refreshed,
                                // whether it is online or offline.
                                DataNetDeviceInfo.UpdateIconState();


                                if (AlarmInterval == true && DataNetDeviceInfo.Offline == true)
                                {
                                    if (DataNetDeviceInfo.OfflineTime != DateTime.MinValue)
                                    {
                                        TimeDifference = DateTime.Now - DataNetDeviceInfo.OfflineTime;
                                        // The per-device alarm uses ReceptionAlarmDelayInMinutes.
                                        // The USB receiver above uses
                                        // OfflineReceiverAlarmDelayInMinutes.
                                        if (TimeDifference.TotalMinutes >= SettingsFile.DataNetAPISettings.ReceptionAlarmDelayInMinutes)
                                        {
                                            DataNetDeviceInfo.OfflineTime = DateTime.MinValue;
                                            if (SendConnectivityAlarmEMail != null)
                                            {
                                                SendConnectivityAlarmEMail(DataNetDeviceInfo);
                                            }
                                            if (SendConnectivityAlarmSMS != null)
                                            {
                                                SendConnectivityAlarmSMS(DataNetDeviceInfo);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    DataNetBase.Devices.GenericDevice.WriteToLog("Coordinator.CheckConnectionTimerProcess: Unexpected error. " + ex.Message);


                    WriteToLog("Coordinator.CheckConnectionTimerProcess: Unexpected error. " + ex.Message + ".");
                    if (SettingsFile.BaseSettings.PrintDEBUGMessages == true)
                    {
                        DialogResult dlgRes = MessageBox.Show("Coordinator.CheckConnectionTimerProcess: Unexpected error. " + ex.Message, SettingsFile.BaseSettings.ProductName);
                    }
                }
            }
        }


        //=======================================================================
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.ComponentModel.Browsable(false)]
        private void SendCommandsTimerEventProcessor(Object stateInfo)
        {
            // This adapter fits the timer callback signature. The state object is ignored and the
            // work is done by SendCommandsTimerProcess.
            SendCommandsTimerProcess();
        }
    }
}
