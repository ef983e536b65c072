/*
 * Handles a device-found message from the radio network by decoding the device's address, type and
 * network ID, then either creating a new device record or refreshing the stored one. After the
 * record is merged, the handler sends an acknowledgement and route-table command, clears offline
 * state, and may queue run, status, setup or download commands. For non-USB devices with firmware
 * 2 or above, it also reads a status block from byte 22 onward: logger mode, reception, battery,
 * setup signature, alarm bytes and, for repeaters or router-mode loggers, a children table. The
 * helper methods decode that children table, the logger-mode bits and packed serial digits, and
 * update a repeater's child-discovery progress icon.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;
using System.Text;
using System.Xml.Serialization;

using DataNetBase;
using DataNetBase.Devices;
using DataNetBase.Communication;

using AuxiliaryLibrary;

using LoggerModeEnums = DataNetAPI.DataLoggerModeEnum;
using LoggerMode2Enum = DataNetAPI.DataLoggerMode2Enum;
namespace DataNetAPI
{
    public partial class Coordinator
    {

        /// <summary>
        /// Reads a device-found message whose bytes 2-9 hold the 64-bit address, byte 10 the device
        /// type, bytes 11-12 the network ID, and bytes 13 onward optional version and status data.
        /// All failures are caught and logged here, so no exception reaches the caller.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        private void ZigBeeDeviceFoundFunc(byte[] DataMessage)
        {
            // Checkpoint value that is updated before each step, so the catch block can report how
            // far processing got; several values repeat, so one value can point to more than one
            // place.
            byte DebugLable = 0;

            try
            {
                ulong DevID;
                DataNetDevice CurrentDataNetDeviceInfo = null;

                // Builds the address big-endian from bytes 2..9; for example, bytes 00 00 00 00 00
                // 00 01 02 give 0x102 (258).
                DevID = (((((((ulong)DataMessage[2] * 256 + (ulong)DataMessage[3]) * 256
                                + (ulong)DataMessage[4]) * 256 + (ulong)DataMessage[5]) * 256
                                + (ulong)DataMessage[6]) * 256 + (ulong)DataMessage[7]) * 256
                                + (ulong)DataMessage[8]) * 256 + (ulong)DataMessage[9];

                DebugLable = 100;
                WriteToLog("DevID:" + DevID.ToString("X8") + "\r\n");

                DebugLable = 101;
                // A null result means no device with this address is stored yet, and the
                // new-device branch below creates one.
                CurrentDataNetDeviceInfo = SettingsFile.DataNetAPISettings.DataNetDeviceInfoList.FindDevice(DevID);

                DebugLable = 102;
                // Only the listed type codes are accepted; any other value in byte 10 makes the
                // handler stop here without creating or updating a record.
                if ((DataMessage[10] != 2) && (DataMessage[10] != 1) && (DataMessage[10] != 4) && (DataMessage[10] != 3) && (DataMessage[10] != 110) && (DataMessage[10] != 108) && (DataMessage[10] != 104) && (DataMessage[10] != 255) && (DataMessage[10] != 0) && (DataMessage[10] != 100))
                {
                    DebugLable = 103;
                    if (CurrentDataNetDeviceInfo != null)
                    {
                        // A device that is already stored still gets its acknowledgement and route
                        // table even though its reported type is rejected.
                        SendAckAndSetRouteTableCommand(CurrentDataNetDeviceInfo);
                    }
                    DebugLable = 104;

                    WriteToLog("Device type is unknown - not adding to devices list\r\n");
                    DebugLable = 105;
                    if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                    {
                        MessageBox.Show(SettingsFile.BaseSettings.GetString("UnspportedDeviceFoundMsg"), SettingsFile.BaseSettings.ProductName);
                    }

                    return;
                }

                DebugLable = 100;
                // New-device path: the record is filled in from the message before the permission
                // check, but it is only added to the stored list if that check passes.
                if (CurrentDataNetDeviceInfo == null)
                {
                    DebugLable = 106;
                    CurrentDataNetDeviceInfo = new DataNetDevice((DeviceTypeEnum)DataMessage[10], this);

                    // Only devices other than the USB-connected one are given the current receiver
                    // device.
                    if (CurrentDataNetDeviceInfo != USBConnectedDeviceInfo)
                    {
                        CurrentDataNetDeviceInfo.CurrentDataNetReceiverDevice = ConnectedDataNetReceiver;
                    }

                    DebugLable = 107;
                    CurrentDataNetDeviceInfo.LeftNetwork = false;
                    DebugLable = 108;
                    CurrentDataNetDeviceInfo.Address = DevID;
                    DebugLable = 109;
                    // Network ID is big-endian from bytes 11 and 12; for example, 0x12 and 0x34
                    // give 0x1234.
                    CurrentDataNetDeviceInfo.NetworkID = (ushort)((DataMessage[11] << 8) + DataMessage[12]);
                    DebugLable = 110;

                    // Version data is parsed only when the message is at least 20 bytes long; the
                    // index starts at 13 and is advanced by reference.
                    if (DataMessage.Length >= 20)
                    {
                        byte DataMessageIndex = 13;
                        //Device version
                        UpdateDeviceVersionAndSN(CurrentDataNetDeviceInfo, DataMessage, ref DataMessageIndex);
                    }

                    DebugLable = 111;
                    WriteToLog("Added device " + CurrentDataNetDeviceInfo.NetworkID.ToString("X4") + "\r\n");
                    DebugLable = 112;
                    SetDeviceSensors(CurrentDataNetDeviceInfo);

                    DebugLable = 113;
                    // If the logger is not allowed, the handler returns before the record is
                    // stored, so no acknowledgement is sent and no event is raised.
                    if (!CheckIfLoggerIsAllowed(CurrentDataNetDeviceInfo))
                    {
                        return;
                    }

                    DebugLable = 114;
                    // The device is added to the list before the event fires, so handlers can
                    // already find it in the stored list.
                    SettingsFile.DataNetAPISettings.DataNetDeviceInfoList.Add(CurrentDataNetDeviceInfo);

                    //To add customer code (sensors also) - before refreshing device icon state
                    DebugLable = 115;
                    if (NewDeviceWasFoundEvent != null)
                    {
                        NewDeviceWasFoundEvent(this, new DataNetDeviceEventArgs(CurrentDataNetDeviceInfo));
                    }

                    DebugLable = 116;
                }
                else
                {
                    // Known-device path: the stored record is re-bound to this coordinator and
                    // receiver, and fields from the message overwrite the stored ones.
                    DebugLable = 117;
                    //Update information
                    CurrentDataNetDeviceInfo.MyCoordinator = this;
                    if (CurrentDataNetDeviceInfo != USBConnectedDeviceInfo)
                    {
                        CurrentDataNetDeviceInfo.CurrentDataNetReceiverDevice = ConnectedDataNetReceiver;
                    }
                    DebugLable = 118;
                    CurrentDataNetDeviceInfo.LeftNetwork = false;

                    DebugLable = 1;
                    // The stored type is replaced with the reported type, and sensors are rebuilt,
                    // only while no status has been received from the device yet.
                    if (!CurrentDataNetDeviceInfo.ReceivedStatus)
                    {
                        CurrentDataNetDeviceInfo.DeviceType = (DeviceTypeEnum)DataMessage[10];
                        DebugLable = 2;
                        SetDeviceSensors(CurrentDataNetDeviceInfo);

                    }

                    DebugLable = 222;
                    //Some devices identify themselves as DeviceTypeEnum.ZigBeeCoordinator at the time of device discovery
                    if ((DataMessage[10] == 0) && (CurrentDataNetDeviceInfo.DeviceType == DeviceTypeEnum.ZigBeeCoordinator))
                    {
                        CurrentDataNetDeviceInfo.DeviceType = (DeviceTypeEnum)DataMessage[10];
                    }

                    DebugLable = 3;
                    CurrentDataNetDeviceInfo.NetworkID = (ushort)((DataMessage[11] << 8) + DataMessage[12]);

                    DebugLable = 4;
                    if (DataMessage.Length >= 20)
                    {
                        byte DataMessageIndex = 13;
                        //Device version
                        UpdateDeviceVersionAndSN(CurrentDataNetDeviceInfo, DataMessage, ref DataMessageIndex);
                    }

                    // A disallowed device stops here, after its fields were refreshed but before
                    // the acknowledgement or any command is sent.
                    if (!CheckIfLoggerIsAllowed(CurrentDataNetDeviceInfo))
                    {
                        return;
                    }

                    WriteToLog(CurrentDataNetDeviceInfo.GetLogInfoStampStr() + "Device " + CurrentDataNetDeviceInfo.NetworkID.ToString("X4") + " that was not found, was found again.\r\n");

                    DebugLable = 5;
                    // Internal sensor types are set again only for devices that have not yet
                    // delivered their status.
                    if (!CurrentDataNetDeviceInfo.ReceivedStatus)
                    {
                        CurrentDataNetDeviceInfo.SetInternalSensorsTypes();
                    }

                    //To add customer code - before refreshing device icon state
                    DebugLable = 6;
                    if (NewDeviceWasFoundEvent != null)
                    {
                        NewDeviceWasFoundEvent(this, new DataNetDeviceEventArgs(CurrentDataNetDeviceInfo));
                    }

                }

                DebugLable = 7;
                // Both the new-device and known-device paths reach this point, so every accepted
                // and allowed device gets an acknowledgement and route-table command.
                SendAckAndSetRouteTableCommand(CurrentDataNetDeviceInfo);

                DebugLable = 8;
                // The connectivity alarm delegates run only when the device moves from offline to
                // online; the flag is cleared first, so a later message does not repeat the alarm.
                if (CurrentDataNetDeviceInfo.Offline)
                {
                    DebugLable = 9;
                    CurrentDataNetDeviceInfo.Offline = false;
                    if (SendConnectivityAlarmSMS != null)
                    {
                        SendConnectivityAlarmSMS(CurrentDataNetDeviceInfo);
                    }
                    if (SendConnectivityAlarmEMail != null)
                    {
                        SendConnectivityAlarmEMail(CurrentDataNetDeviceInfo);
                    }
                }

                DebugLable = 10;
                CurrentDataNetDeviceInfo.LeftNetwork = false;

                DebugLable = 11;
                CurrentDataNetDeviceInfo.Offline = false;

                DebugLable = 12;
                if (CurrentDataNetDeviceInfo.CommandQueue != null)
                {
                    // The device's command queue state is reset on rediscovery, when the device
                    // has a queue.
                    CurrentDataNetDeviceInfo.CommandQueue.DeviceFoundResetQueueState();
                }

                DebugLable = 13;
                // Only the not-connected state is promoted; any other state is left unchanged.
                if (CurrentDataNetDeviceInfo.DeviceState == DeviceStateEnum.STATE_NOT_CONNECTED)
                {
                    CurrentDataNetDeviceInfo.DeviceState = DeviceStateEnum.STATE_CONNECTED_AND_COMMUNICATING;
                }

                DebugLable = 14;
                DebugLable = 15;
                // Queues a run command when the device should run after discovery, is not running
                // yet, and its target version equals its firmware version or is 0 or 1.
                if (CurrentDataNetDeviceInfo.RunDeviceAfterDeviceIsFound && !CurrentDataNetDeviceInfo.StatusRun)
                {
                    if ((((float)CurrentDataNetDeviceInfo.TargetVersion == CurrentDataNetDeviceInfo.FirmwareVersion) || (CurrentDataNetDeviceInfo.TargetVersion == 0) || (CurrentDataNetDeviceInfo.TargetVersion == 1)))
                    {
                        AddCommandToQueue(CreateRunLoggerCommand(CurrentDataNetDeviceInfo));
                    }
                }

                DebugLable = 16;
                DebugLable = 160;
                // When auto-update is enabled and a firmware list exists, a device older than the
                // listed firmware for its device name gets that listed version as its target.
                if (SettingsFile.BaseSettings.AutoUpdateCurrentlyUnknownDevices)
                {
                    DebugLable = 161;
                    if (SettingsFile.BaseSettings.FirmwareWrapper != null)
                    {
                        DebugLable = 162;
                        string FirmwareDeviceName = CurrentDataNetDeviceInfo.FirmwareDeviceName;
                        DebugLable = 163;
                        if ((CurrentDataNetDeviceInfo.FirmwareVersion) < SettingsFile.BaseSettings.FirmwareWrapper.DeviceFirmwareList[FirmwareDeviceName].FirmwareVersion)
                        {
                            DebugLable = 164;
                            CurrentDataNetDeviceInfo.TargetVersion = SettingsFile.BaseSettings.FirmwareWrapper.DeviceFirmwareList[FirmwareDeviceName].FirmwareVersion;
                            DebugLable = 165;
                        }
                    }
                    DebugLable = 166;
                }
                DebugLable = 17;
                // The status block is read only for devices other than the USB-connected one whose
                // firmware is 2 or above; all other devices take the else branch at the end.
                if ((USBConnectedDeviceInfo != CurrentDataNetDeviceInfo) &&
                    // Phase:2, XRF-S or above
                    (CurrentDataNetDeviceInfo.FirmwareVersion >= 2))
                {
                    // Status fields begin at byte 22: logger mode at 22, reception at 23, battery
                    // at 24 and setup signature at 25, with the index advancing after each read.
                    byte DataMessageIndex = 22;
                    DebugLable = 18;


                    //Update the logger mode for printing purpose!
                    CurrentDataNetDeviceInfo.LoggerMode = DataMessage[DataMessageIndex++];
                    // Decodes the mode bits, including StatusRun, which the check below relies on;
                    // the decode may also clear the download bit and queue a cancel-download
                    // command.
                    UpdateLoggerMode(CurrentDataNetDeviceInfo);

                    DebugLable = 19;
                    if (CurrentDataNetDeviceInfo.StatusRun)
                    {
                        if (CurrentDataNetDeviceInfo.DeviceState == DeviceStateEnum.STATE_CONNECTED_AND_COMMUNICATING)
                        {
                            // A device that is running and communicating no longer needs the
                            // auto-run, so the run command above is not queued again on later
                            // discoveries.
                            CurrentDataNetDeviceInfo.RunDeviceAfterDeviceIsFound = false;
                        }
                    }
                    DebugLable = 191;

                    // Update the parameters that are needed, so to know the status of the logger, even when the setup file is corrupted.
                    CurrentDataNetDeviceInfo.Reception = DataMessage[DataMessageIndex++];
                    CurrentDataNetDeviceInfo.BatteryLevel = DataMessage[DataMessageIndex++];

                    DebugLable = 20;
                    // Both battery alarm delegates are called on every status-bearing discovery,
                    // with the newly stored battery level.
                    if (SendBatteryAlarmEMail != null)
                    {
                        SendBatteryAlarmEMail(CurrentDataNetDeviceInfo);
                    }

                    if (SendBatteryAlarmSMS != null)
                    {
                        SendBatteryAlarmSMS(CurrentDataNetDeviceInfo);
                    }
                    DebugLable = 21;
                    // A stored signature that differs from byte 25, or a stored signature of 0, is
                    // treated as stale setup and triggers a setup status request instead of alarm
                    // parsing.
                    if ((CurrentDataNetDeviceInfo.SetupSignature != DataMessage[DataMessageIndex++]) || (CurrentDataNetDeviceInfo.SetupSignature == 0))
                    {
                        DebugLable = 22;
                        // The request is skipped when the queue already holds a load-data-file
                        // command, so the same setup load is not queued twice.
                        if ((CurrentDataNetDeviceInfo.CommandQueue == null) || ((CurrentDataNetDeviceInfo.CommandQueue != null) && (!CurrentDataNetDeviceInfo.CommandQueue.ContainLoadDataFileCommand())))
                        {
                            DebugLable = 23;
                            GetDeviceSetupStatus(CurrentDataNetDeviceInfo);
                            DebugLable = 24;
                        }
                        DebugLable = 25;
                        // Skipping the three alarm bytes keeps the index where the matching branch
                        // leaves it, so the children table is read from the same offset (from 26
                        // to 29).
                        DataMessageIndex += 3;	// Skip in case of Signature mismatch, which aren't meaningful
                        DebugLable = 26;
                    }
                    else
                    {
                        DebugLable = 27;
                        // When the signature matches, a non-repeater without status loads its data
                        // file; a repeater, or a device that already has status, is just marked as
                        // having received status.
                        if (!CurrentDataNetDeviceInfo.IsRepeater && !CurrentDataNetDeviceInfo.ReceivedStatus)
                        {
                            //Device is not a repeater
                            DebugLable = 28;
                            LoadDeviceDataFile(CurrentDataNetDeviceInfo);
                            DebugLable = 29;
                        }
                        else
                        {
                            DebugLable = 30;
                            CurrentDataNetDeviceInfo.ReceivedStatus = true;
                            DebugLable = 31;
                        }

                        DebugLable = 32;
                        // Alarm bytes are parsed from the current index, which is passed by
                        // reference so the children table that follows starts after them.
                        UpdateAlarmStatus(CurrentDataNetDeviceInfo, DataMessage, ref DataMessageIndex, System.DateTime.Now, 0);

                        DebugLable = 33;
                        if (!CurrentDataNetDeviceInfo.IsRepeater)
                        {
                            if (!CurrentDataNetDeviceInfo.LoggerRouterMode)
                            {
                                DebugLable = 34;
                                //Device is not a repeater
                                if (CurrentDataNetDeviceInfo.WaitForDeviceFoundMessage && CurrentDataNetDeviceInfo.ParentDataNetDeviceInfo != null)
                                {
                                    CurrentDataNetDeviceInfo.ParentDataNetDeviceInfo.NumberOfChildrenThatWereFound++;
                                    UpdateCurrentRefreshRepeaterIcon();
                                }
                                CurrentDataNetDeviceInfo.WaitForDeviceFoundMessage = false;
                                DebugLable = 35;
                                // The child is removed from the list of network IDs still pending.
                                RemoveChildNetworkIDFromList(CurrentDataNetDeviceInfo.NetworkID);
                                DebugLable = 36;
                            }
                        }
                        DebugLable = 37;

                        /////////////////////////////////////////////////////////////////////////////
                        //If the device is not a repeater, and the logger mode requests a data download - then queue the download commands
                        DebugLable = 38;
                        if (!CurrentDataNetDeviceInfo.IsRepeater)
                        {
                            // When the download bit survives UpdateLoggerMode, unsent data is
                            // always queued, and a full download is archived and queued first if
                            // download-all-on-discovery is set.
                            if ((CurrentDataNetDeviceInfo.LoggerMode & ((byte)LoggerModeEnums.DOWNLOAD_DATA)) != 0)
                            {
                                DebugLable = 39;
                                //Device is not a repeater, and download all data
                                if (CurrentDataNetDeviceInfo.DownloadAllDataUponDiscovery)
                                {
                                    CurrentDataNetDeviceInfo.ArchiveOnlineData();
                                    AddCommandToQueue(CreateDownloadAllDataCommand(CurrentDataNetDeviceInfo));
                                }
                                AddCommandToQueue(CreateDownloadUnsentDataCommand(CurrentDataNetDeviceInfo));
                                DebugLable = 40;
                            }

                        }
                        DebugLable = 41;
                        // Without a command queue, the queue-sent handler is called directly with
                        // this device.
                        if (CurrentDataNetDeviceInfo.CommandQueue == null)
                        {
                            MyDeviceCommandQueueEntitiesList_QueueWasSentEvent(this, new DataNetDeviceEventArgs(CurrentDataNetDeviceInfo));
                        }
                        /////////////////////////////////////////////////////////////////////////////
                    }

                    DebugLable = 42;
                    // Battery and antenna state are pushed to the icon only when the device has an
                    // icon box.
                    if (CurrentDataNetDeviceInfo.DeviceIconBox != null)
                    {
                        DebugLable = 43;
                        CurrentDataNetDeviceInfo.DeviceIconBox.UpdateBatteryState(CurrentDataNetDeviceInfo.BatteryLevel, false);

                        DebugLable = 44;
                        CurrentDataNetDeviceInfo.UpdateAntennaState(CurrentDataNetDeviceInfo.Reception, true);

                        DebugLable = 45;
                    }

                    // Repeaters and router-mode loggers append a children table after the status
                    // bytes, parsed from the current index.
                    if ((CurrentDataNetDeviceInfo.IsRepeater) || (CurrentDataNetDeviceInfo.LoggerRouterMode))
                    {
                        DebugLable = 46;
                        AnalyzeChildrenTable(CurrentDataNetDeviceInfo, DataMessage, ref DataMessageIndex);

                        DebugLable = 47;
                        if (CurrentDataNetDeviceInfo.ChildrenNetworkIDList.Count > 0)
                        {
                            DebugLable = 48;
                            // The first repeater with children sets the discovery timers; for
                            // example, a 10 s wait and a 60 s timeout give a start at now+10 s and
                            // an end at now+70 s.
                            if (DiscoveredRepeatersList.Count == 0)
                            {
                                DebugLable = 49;
                                DiscoveryWaitUntilTime = System.DateTime.Now + WaitTimeToStartAskingStatusFromRepeaters + ChildrenSearchTimeOut;
                                DebugLable = 50;

                                StartDevicesDiscovery = System.DateTime.Now + WaitTimeToStartAskingStatusFromRepeaters;
                                DebugLable = 51;
                            }
                            DebugLable = 52;
                            // The repeater is added to the discovered list only when no entry with
                            // the same network ID is found.
                            if (DiscoveredRepeatersList.Find<DataNetDevice>(item => item.NetworkID == CurrentDataNetDeviceInfo.NetworkID)[0] == null)
                            {
                                DebugLable = 53;
                                DiscoveredRepeatersList.Add(CurrentDataNetDeviceInfo);
                                DebugLable = 54;
                            }
                            DebugLable = 55;
                        }

                        DebugLable = 56;
                    }

                    DebugLable = 57;
                }
                else
                {
                    // USB-connected or older-firmware devices carry no status block, so status is
                    // requested by command: a setup status request if none has been received yet,
                    // otherwise a status request.
                    DebugLable = 58;
                    if (!CurrentDataNetDeviceInfo.ReceivedStatus)
                    {
                        DebugLable = 14;
                        if ((CurrentDataNetDeviceInfo.CommandQueue == null) || ((CurrentDataNetDeviceInfo.CommandQueue != null) && (!CurrentDataNetDeviceInfo.CommandQueue.ContainLoadDataFileCommand())))
                        {
                            GetDeviceSetupStatus(CurrentDataNetDeviceInfo);
                        }
                        DebugLable = 15;
                    }
                    else
                    {
                        DebugLable = 16;
                        AddCommandToQueue(CreateDataLoggerStatusRequestCommand(CurrentDataNetDeviceInfo, false));
                    }
                    DebugLable = 17;
                }

                // Reached on every path that did not return early, so the icon reflects all the
                // changes made above.
                CurrentDataNetDeviceInfo.UpdateIconState();
            }
            catch (Exception e1)
            {
                // The exception is written to both logs with the last checkpoint, shown in a
                // message box only when debug messages are enabled, and then swallowed.
                DataNetDevice.WriteToLog("DEBUG!!! Error in ZigBeeDeviceFoundFunc\r\n" + e1.Message);
                string ErrorText = "DebugLable!!! ZigBeeDeviceFoundFunc=" + DebugLable.ToString() + "\r\n" + e1.Message + "\r\n";
                WriteToLog(ErrorText);
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    DialogResult result = MessageBox.Show("DebugLable!!! ZigBeeDeviceFoundFunc=" + DebugLable.ToString() + ": " + e1.Message, SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        private void UpdateCurrentRefreshRepeaterIcon()
        {
            // Each level is checked for null because there may be no repeater under refresh, no
            // child list, or no icon box.
            if (CurrentRefreshRepeater != null)
            {
                if (CurrentRefreshRepeater.ChildrenNetworkIDList != null)
                {
                    if (CurrentRefreshRepeater.DeviceIconBox != null)
                    {
                        // Progress is found children as a percentage of listed children; for
                        // example, 3 of 4 gives 75.
                        CurrentRefreshRepeater.DeviceIconBox.RefreshChildrenConnectionsProgress = (byte)(CurrentRefreshRepeater.NumberOfChildrenThatWereFound * 100.0d / CurrentRefreshRepeater.ChildrenNetworkIDList.Count);
                        // Marks the icon image for redraw before UpdateIcon runs.
                        CurrentRefreshRepeater.DeviceIconBox.IconImageMustBeUpdated = true;

                        CurrentRefreshRepeater.DeviceIconBox.UpdateIcon();
                    }
                }
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        private void AnalyzeChildrenTable(DataNetDevice CurrentDataNetDeviceInfo, byte[] ChildrenTableByteArray, ref byte ByteIndex)
        {
            try
            {
                List<UInt16> TempChildrenNetworkIDList = new List<UInt16>();

                UInt16 ChildNetworkID;
                DataNetDevice TempRepeaterSubDeviceInfo;

                for (byte i = 0; i < 48; i += 2)
                {
                    // Pairs that run past the end of the message are skipped, so a short message
                    // gives a shorter list instead of an error.
                    if ((ByteIndex + 1) < ChildrenTableByteArray.Length)
                    {
                        // Each child ID is little-endian, with the low byte first; for example,
                        // bytes 0x34 and 0x12 give 0x1234.
                        ChildNetworkID = (UInt16)(ChildrenTableByteArray[ByteIndex + 1] * 256 + ChildrenTableByteArray[ByteIndex]);
                        ByteIndex += 2;

                        // The value 0xFFFF is excluded, so padded table slots add nothing to the
                        // list.
                        if (ChildNetworkID < 0xFFFF)
                        {
                            // Duplicate IDs in the table are stored only once.
                            if (TempChildrenNetworkIDList.FindIndex(item => item == ChildNetworkID) < 0)
                            {
                                TempChildrenNetworkIDList.Add(ChildNetworkID);
                            }

                            // Update the last communication time of the child now
                            TempRepeaterSubDeviceInfo = SettingsFile.DataNetAPISettings.DataNetDeviceInfoList.FindDevice(ChildNetworkID);
                            if (TempRepeaterSubDeviceInfo != null)
                            {
                                TempRepeaterSubDeviceInfo.LastCommunicationTime = DateTime.Now;
                            }
                        }
                    }
                }
                // The list is replaced as a whole, so children missing from this table drop out of
                // the device's list.
                CurrentDataNetDeviceInfo.ChildrenNetworkIDList = TempChildrenNetworkIDList;
                PrintChildList(CurrentDataNetDeviceInfo);
            }
            catch (Exception ex)
            {
                DataNetDevice.WriteToLog("DEBUG!!! Error in AnalyzeChildrenTable function\r\n" + ex.Message);
                WriteToLog("DEBUG!!! Error in AnalyzeChildrenTable\r\n" + ex.Message + "\r\n");
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        private void PrintChildList(DataNetDevice RepeaterDataNetDeviceInfo)
        {
            if (SettingsFile.BaseSettings.PrintDEBUGMessages)
            {
                // The log line is built only when debug messages are enabled, listing the child
                // count and each ID as four hex digits.
                string ChildList = RepeaterDataNetDeviceInfo.GetLogInfoStampStr() + "Network " + RepeaterDataNetDeviceInfo.ChildrenNetworkIDList.Count.ToString() + " children: ";
                foreach (UInt16 Child in RepeaterDataNetDeviceInfo.ChildrenNetworkIDList)
                {
                    ChildList += "ID-" + Child.ToString("X4") + ",";
                }
                ChildList += "\r\n";
                WriteToLog(ChildList);
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        private uint DecodeSerialNumber(byte[] SerialNumberArray, ref byte ArrayIndex)
        {
            uint TempDeviceSerialNumber = 0;
            //Decode serial number
            for (int SerialIndex = ArrayIndex; SerialIndex < ArrayIndex + 4; SerialIndex++)
            {
                //Move two decimal digits before doing the addition
                TempDeviceSerialNumber = (uint)(TempDeviceSerialNumber * 100 + ((SerialNumberArray[SerialIndex] & 0xF0) >> 4) * 10 + (SerialNumberArray[SerialIndex] & 0x0F));
            }

            ArrayIndex += 4;
            return TempDeviceSerialNumber;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        private void UpdateLoggerMode(DataNetDevice CurrentDataNetDeviceInfo)
        {
            // XRFS logger mode information
            CurrentDataNetDeviceInfo.StatusRun = !(((byte)(CurrentDataNetDeviceInfo.LoggerMode & ((byte)LoggerModeEnums.DATA_LOGGER_RUN))) == 0x00);
            //Firmware versions older than 1.35 do not support router mode
            if (CurrentDataNetDeviceInfo.FirmwareVersion < 1.35)
            {
                // Firmware below 1.35 is treated as never in router mode, whatever the mode bit
                // says.
                CurrentDataNetDeviceInfo.LoggerRouterMode = false;
            }
            else
            {
                // Router mode needs all bits of DEVICE_IS_ROUTER_MODE set, not just one of them.
                CurrentDataNetDeviceInfo.LoggerRouterMode = ((CurrentDataNetDeviceInfo.LoggerMode & ((byte)LoggerModeEnums.DEVICE_IS_ROUTER_MODE)) == ((byte)LoggerModeEnums.DEVICE_IS_ROUTER_MODE));
            }
            CurrentDataNetDeviceInfo.TCCompensationOn = !(((byte)(CurrentDataNetDeviceInfo.LoggerMode & ((byte)LoggerModeEnums.TEMPERATURE_COMPENSATION))) == 0x00);
            CurrentDataNetDeviceInfo.CalibrationRunMode = !(((byte)(CurrentDataNetDeviceInfo.LoggerMode & ((byte)LoggerModeEnums.CALIBRATION_RUN))) == 0x00);
            // Celsius is the default: the flag is true whenever the Fahrenheit bit is clear.
            CurrentDataNetDeviceInfo.ShowTemperatureInCelsius = ((byte)(CurrentDataNetDeviceInfo.LoggerMode & ((byte)LoggerModeEnums.SHOW_TEMPERATURE_IN_FAHRENHEIT))) == 0x00;
            CurrentDataNetDeviceInfo.IndicateAlarmOnPreAlarm = !(((byte)(CurrentDataNetDeviceInfo.LoggerMode & ((byte)LoggerModeEnums.INDICATE_ALARM_ON_PRE_ALARM))) == 0x00);

            // Applies only when the target version does not exceed the firmware, that is, when no
            // upgrade is pending, and only before the first status.
            if (CurrentDataNetDeviceInfo.TargetVersion <= CurrentDataNetDeviceInfo.FirmwareVersion)
            {
                if (!CurrentDataNetDeviceInfo.ReceivedStatus)
                {
                    if (!SettingsFile.DataNetAPISettings.AutomaticDownloadOnStartup)
                    {
                        if ((CurrentDataNetDeviceInfo.LoggerMode & ((byte)LoggerModeEnums.DOWNLOAD_DATA)) != 0x00)
                        {
                            //Clear the flag of downloading all data upon startup
                            CurrentDataNetDeviceInfo.LoggerMode -= (byte)LoggerModeEnums.DOWNLOAD_DATA;
                        }
                        // The cancel-download command is queued only for firmware 1.25 or later.
                        if (CurrentDataNetDeviceInfo.FirmwareVersion >= (float)1.25)
                        {
                            AddCommandToQueue(CreateCancelDownloadCommand(CurrentDataNetDeviceInfo));
                        }
                    }
                }
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        private void UpdateLoggerMode2(DataNetDevice CurrentDataNetDeviceInfo)
        {
            // XRFS logger mode2 information
            CurrentDataNetDeviceInfo.CyclicMode = !(((byte)(CurrentDataNetDeviceInfo.LoggerMode2 & ((byte)LoggerMode2Enum.CYCLIC_MODE))) == 0x00);
            CurrentDataNetDeviceInfo.AntiTamperMode = !(((byte)(CurrentDataNetDeviceInfo.LoggerMode2 & ((byte)LoggerMode2Enum.ANTI_TAMPER_MODE))) == 0x00);
        }

    }
}
