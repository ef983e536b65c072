/*
 * Turns coordinator operations into radio commands. The private Send methods build a byte frame
 * from an opcode, network ID, route table and message sequence, add length and CRC, and write it
 * straight to the serial port. The public and internal methods check a device's state and put
 * commands from the Create...Command helpers on the command queue. Alarm handling keeps a cached
 * network-wide flag, MinimumOneDeviceIsInAlarmOn, which DeviceAlarmStatusChange and
 * UpdateNetworkAlarmStatus recompute from this coordinator's devices, raising events and driving
 * the external output when it changes. Shutdown sends a closing message, stops the timers,
 * releases the serial port and saves the log, in that order.
 */
using System;
using System.Collections.Generic;
using AuxiliaryLibrary;
using DataNetBase;
using DataNetBase.Sensors;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using SysInfo;
using DataNetBase.Devices;

namespace DataNetAPI
{
    public partial class Coordinator
    {
        #region Methods

        /// <summary>
        /// Takes the next sequence number from the command queue list, so each acknowledgement gets
        /// a fresh sequence without the caller tracking one.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SendAckAndSetRouteTableCommand(DataNetDevice DataNetDeviceInfo)
        {
            this.SendAckAndSetRouteTableCommand(DataNetDeviceInfo, this.MyDeviceCommandQueueEntitiesList.GetNewMessageSequence());
        }

        /// <summary>
        /// Frame layout here is opcode, sequence, network ID high byte, network ID low byte, then
        /// the route table. The sequence comes second, unlike SendBasicCommandByteList, where it
        /// follows the route table. Nothing is queued: the frame is written to the serial port at
        /// once.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]

        private void SendAckAndSetRouteTableCommand(DataNetDevice DataNetDeviceInfo, byte MessageSequence)
        {
            // With no device to acknowledge, a NACK opcode is sent instead, but only when the
            // USB-connected device is a ZigBee coordinator; in every other case the call does
            // nothing.
            if (DataNetDeviceInfo == null)
            {
                if (this.USBConnectedDeviceInfo != null)
                {
                    if (this.USBConnectedDeviceInfo.DeviceType == DeviceTypeEnum.ZigBeeCoordinator)
                    {
                        SerialPortM.SendNACKOpCode();
                    }
                }
                return;
            }
 
            List<byte> ByteList = new List<byte>();

            ByteList.Add((byte)OpCodeEnum.AckAndSetRouteTable);
            ByteList.Add(MessageSequence);
            // Network ID is split big-endian: for 0x1A2B (6699), 6699 / 256 = 26 (0x1A) goes first
            // and 6699 % 256 = 43 (0x2B) goes second.
            ByteList.Add((byte)(DataNetDeviceInfo.NetworkID / 256));
            ByteList.Add((byte)(DataNetDeviceInfo.NetworkID % 256));
            
            // Insert Route table if it is possible.
            if (InsertRouteTable(DataNetDeviceInfo, ref ByteList) == false)
            {
                // A failed route table insert is only logged; the frame is still finished and sent
                // with whatever InsertRouteTable left in the list.
                WriteToLog("Error inserting Route table.");
            }

            // Must come after every payload byte has been added to the list.
            AddLengthAndCRC(ByteList);

            bool CommandWritten = this.SerialPortM.WriteData(ByteList);
        }


        /// <summary>
        /// Builds and writes a frame of opcode, network ID (high, low), route table and then
        /// message sequence. Returns false only when the command has no device; every other path
        /// returns true, including one where an exception was caught and logged.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        private bool SendBasicCommandByteList(CommandParameters CommandP)
        {
            // CodePath records the last step reached, so the log entry from the catch block shows
            // where an exception arose; a failure while adding the route table, for example, is
            // logged with Code Path: 6.
            int CodePath = 0;

            try
            {
                CodePath = 1;
                // If CommandP itself is null this line throws, and the catch logs it with Code
                // Path 1 and the opcode shown as "null".
                if (CommandP.DataNetDeviceInfo == null)
                {
                    return false;
                }

                CodePath = 2;
                List<byte> ByteList = new List<byte>();

                CodePath = 3;
                ByteList.Add((byte)CommandP.CommandOpCode);
                CodePath = 4;
                ByteList.Add((byte)(CommandP.DataNetDeviceInfo.NetworkID / 256));
                CodePath = 5;
                ByteList.Add((byte)(CommandP.DataNetDeviceInfo.NetworkID % 256));

                CodePath = 6;
                // Insert Route table if it is possible.
                if (InsertRouteTable(CommandP.DataNetDeviceInfo, ref ByteList) == false)
                {
                    WriteToLog("Error inserting Route table.");
                }

                CodePath = 7;
                // Sequence sits after the route table here, not straight after the opcode as in
                // SendAckAndSetRouteTableCommand.
                ByteList.Add(CommandP.MessageSequence);

                CodePath = 8;
                AddLengthAndCRC(ByteList);

                CodePath = 9;
                bool CommandWritten = this.SerialPortM.WriteData(ByteList);
                CodePath = 10;
                
            }
            catch (Exception eX)
            {
                string Error = "Error in SendBasicCommandByteList Code Path: " + CodePath.ToString() + " Command Opcode: " +
                                (CommandP == null ?  "null" : CommandP.CommandOpCode.ToString()) + " Message: " + eX.Message;
                WriteToLog(Error);
            }
            return true;
        }

        /// <summary>
        /// Same frame as the single-argument overload, with ParametersByteList appended after the
        /// message sequence and before length and CRC. A null parameter list sends the bare
        /// command. Exceptions are swallowed without logging, and the result is true unless the
        /// device is null.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        private bool SendBasicCommandByteList(CommandParameters CommandP, List<byte> ParametersByteList)
        {
            try
            {
                if (CommandP.DataNetDeviceInfo == null)
                {
                    return false;
                }
                List<byte> ByteList = new List<byte>();

                ByteList.Add((byte)CommandP.CommandOpCode);
                ByteList.Add((byte)(CommandP.DataNetDeviceInfo.NetworkID / 256));
                ByteList.Add((byte)(CommandP.DataNetDeviceInfo.NetworkID % 256));


                // Insert Route table if it is possible.
                if (InsertRouteTable(CommandP.DataNetDeviceInfo, ref ByteList) == false)
                {
                    WriteToLog("Error inserting Route table.");
                }
                ByteList.Add(CommandP.MessageSequence);

                if (ParametersByteList != null)
                {
                    // Parameters are the last payload bytes, placed before length and CRC are
                    // added.
                    ByteList.AddRange(ParametersByteList);
                }

                AddLengthAndCRC(ByteList);

                bool CommandWritten = this.SerialPortM.WriteData(ByteList);
            }
            catch (Exception)
            {
            }
            return true;
        }


        /// <summary>
        /// Starts from the standard end-device frame, swaps in a debug opcode, and appends bytes
        /// parsed from a hex string before framing and writing it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        private void SendDebugCommand(CommandParameters CommandP)
        {
            List<byte> ByteList = this.CreateEndDeviceBasicCommandByteList(CommandP);
            // Null means the command has no device, so nothing is sent.
            if (ByteList == null)
            {
                return;
            }

            // Replace the first element with the DebugOpCodeByte.
            ByteList[0] = CommandP.DebugOpCodeByte;

            // Reads the hex string two characters at a time: "0A1F" adds 0x0A then 0x1F. With an
            // odd length the last character is dropped; for length 5 the loop runs at i = 0 and 2
            // and stops when i + 1 = 5. A pair that is not hex makes byte.Parse throw, and nothing
            // here catches it.
            int i = 0;
            while ((i + 1) < CommandP.DebugCommandParametersString.Length)
            {
                string NextByte = CommandP.DebugCommandParametersString.Substring(i, 2);
                ByteList.Add(byte.Parse(NextByte, NumberStyles.HexNumber));
                i = i + 2;
            }

            // Length and CRC are added here because CreateEndDeviceBasicCommandByteList returns
            // the frame without them.
            AddLengthAndCRC(ByteList);

            WriteToLog("SendDebugCommand: The " + CommandP.DebugOpCodeByte.ToString("X") + " commmand sent.");

            bool CommandWritten = this.SerialPortM.WriteData(ByteList);

        }


        /// <summary>
        /// Returns the open frame of opcode, network ID (high, low), route table and sequence,
        /// without length or CRC, so callers can change or extend it and must call AddLengthAndCRC
        /// themselves. Returns null when the command has no device.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal List<byte> CreateEndDeviceBasicCommandByteList(CommandParameters CommandP)
        {
            if (CommandP.DataNetDeviceInfo == null)
            {
                return null;
            }

            List<byte> ByteList = new List<byte>();

            ByteList.Add((byte)CommandP.CommandOpCode);
            ByteList.Add((byte)(CommandP.DataNetDeviceInfo.NetworkID / 256));
            ByteList.Add((byte)(CommandP.DataNetDeviceInfo.NetworkID % 256));

            // Insert Route table if it is possible.
            bool RouteTableOK = InsertRouteTable(CommandP.DataNetDeviceInfo, ref ByteList);

            ByteList.Add(CommandP.MessageSequence);

            return ByteList;
        }

        

        /// <summary>
        /// Logs the route of each device belonging to this coordinator, taken from the shared
        /// settings list; the coordinator entry itself is skipped.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        internal void PrintALLTableRoute()
        {
            // The settings list is cast to List<DataNetDevice>, and each entry is checked against
            // MyCoordinator so devices of other coordinators are left out.
            foreach (DataNetDevice NextCommandRouteTable in (List<DataNetDevice>)SettingsFile.DataNetAPISettings.DataNetDeviceInfoList)
            {
                if (NextCommandRouteTable.MyCoordinator == this)
                {
                    if (NextCommandRouteTable.DeviceType == DeviceTypeEnum.ZigBeeCoordinator)
                    {
                        continue;
                    }

                    this.PrintTableRoute(NextCommandRouteTable);
                }
            }
        }

        /// <summary>
        /// Walks ParentDataNetDeviceInfo links upward and logs the path as four-digit hex network
        /// IDs.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void PrintTableRoute(DataNetDevice DataNetDeviceInfo)
        {
            if (DataNetDeviceInfo == null)
            {
                return;
            }

            // A device with no parent gets a marker line instead of a route.
            if (DataNetDeviceInfo.ParentDataNetDeviceInfo == null)
            {
                this.WriteToLog(DataNetDeviceInfo.GetLogInfoStampStr() + " Test  Parent=null End");
                return;
            }

            // Example: device 0x0012 whose parent 0x0034 has the coordinator as parent logs
            // "0012->0034->0000". The walk stops at the coordinator, and "0000" is appended as
            // text rather than read from the coordinator.
            string RouteString = DataNetDeviceInfo.NetworkID.ToString("X4") + "->";
            DataNetDevice ParentDataNetDeviceInfo = DataNetDeviceInfo.ParentDataNetDeviceInfo;
            int k = 0;
            while ((ParentDataNetDeviceInfo != null) && (ParentDataNetDeviceInfo.DeviceType != DeviceTypeEnum.ZigBeeCoordinator))
            {
                RouteString = RouteString + ParentDataNetDeviceInfo.NetworkID.ToString("X4") + "->";
                ParentDataNetDeviceInfo = ParentDataNetDeviceInfo.ParentDataNetDeviceInfo;
                k++;
                // The hop limit also ends the walk if parent links form a loop. k > 10 is reached
                // after 11 parents have been appended; the route is then not written, and the
                // partial route is logged only when debug messages are on.
                if (k > 10)
                {
                    if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                    {
                        this.WriteToLog("PrintTableRoute too many hops SN=" + DataNetDeviceInfo.GetLogInfoStampStr() + " Route=" + RouteString);
                    }
                    return;
                }
            }
            // Also appended when the chain ends at a null parent rather than at the coordinator.
            RouteString += "0000";

            // The route is logged under the device's Comment, not its network ID.
            this.WriteToLog(DataNetDeviceInfo.Comment + " Route=" + RouteString);

        }

        #endregion

        /// <summary>
        /// Initializes the DataNetAPI. Most users do not use this API. This call sets the mAllowManualOperation to 
        /// true or false based on the Argumnet, and automatically searches for a Coordinator in case the user did not specify
        /// a SerialPortParms argument before.
        /// </summary>
        /// <param name="AllowManualOperation">When set to true, Coordinator will search and
        /// configure non-configured devices that are connected via the Coordinator. Most users do not use this feature.</param>
        /// <param name="ScanForDevices">When set to false, it is the responsibility of the user to update the 
        /// Coordinator with currently configured devices.</param>
        /// <returns>Returns a DataNetAPIResult status.</returns>
        public DataNetBase.Devices.APIResult InitilizeDataNetAPI(bool AllowManualOperation, bool ScanForDevices)
        {
            this.AllowManualOperation = AllowManualOperation;

            if (ScanForDevices)
            {
                // A null argument is passed to AutoDetectConnectedDevice. When ScanForDevices is
                // false no detection runs here, and the caller must supply the devices.
                AutoDetectConnectedDevice((string)null);
            }
            // Always OK; the outcome of the scan is not reflected in the result.
            return APIResult.OK;
        }

        /// <summary>
        /// Shuts down the DataNetAPI. 
        /// </summary>
        /// <returns>Returns a DataNetAPIResult status.</returns>
        public APIResult ShutdownDataNetAPI()
        {
            // If Coordinator is connected send a command telling it that the DataNet Application is about to shutdown.
            if (this.USBConnectedDeviceInfo != null)
            {
                // The shutdown message goes only to a ZigBee coordinator, USB910 or USB920, and it
                // is sent before the serial port is disposed below.
                if (this.USBConnectedDeviceInfo.DeviceType == DeviceTypeEnum.ZigBeeCoordinator ||
                    this.USBConnectedDeviceInfo.DeviceType == DeviceTypeEnum.USB910 || this.USBConnectedDeviceInfo.DeviceType == DeviceTypeEnum.USB920)
                {
                    this.SendPCShutDownMSGCommand();
                }
            }

            // Change(-1, -1) sets both due time and period to Timeout.Infinite, which stops each
            // timer from firing again.
            bool Changed  = NetworkDiscoveryTimer.Change(-1, -1);
            bool Changed2 = SendCommandsTimer.Change(-1, -1);
            CheckConnectionTimer.Change(-1, -1);

            // The serial port is released only after all three timers are stopped.
            if (SerialPortM != null)
            {
                SerialPortM.Dispose();
                SerialPortM.Close(true);
            }

            if (this.myLogFileForm != null)
            {
                myLogFileForm.SaveLogArray(true);
            }

            // Always OK.
            return APIResult.OK;
        }

        /// <summary>
        /// Updates Device Firmware.
        /// </summary>
        /// <param name="DataNetDeviceInfo">Specifies the Device to update firmware.</param>
        /// <returns>OK if Command was succesfully added to the queue.</returns>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal bool UpdateFirmware(DataNetDevice DataNetDeviceInfo)
        {
            // Returns false for a null device, or when its queue already holds firmware update
            // commands, so a second call cannot queue a second image.
            if (DataNetDeviceInfo == null)
            {
                return false;
            }

            if (DataNetDeviceInfo.CommandQueue != null)
            {
                if (DataNetDeviceInfo.CommandQueue.ContainFirmwareUpdateCommands())
                {
                    return false;
                }
            }

            // With no firmware wrapper loaded nothing is queued, and the method still returns
            // true.
            AuxiliaryLibrary.FirmwareWrapperFile FirmwareWrapperF = SettingsFile.BaseSettings.FirmwareWrapper;        

            if (FirmwareWrapperF != null)
            {
                byte[] FirmwareByteArray = null;
                int FirmwareMemOffset = 0;
                // Stack updates take the stack image at offset 0. Other updates look up the image
                // and its first memory address by the device's FirmwareDeviceName.
                if (DataNetDeviceInfo.UpdateDevice == DeviceUpdateEnum.Stack)
                {
                    FirmwareByteArray = FirmwareWrapperF.StackByteArray;
                    FirmwareMemOffset = 0;
                }
                else
                {
                    String FirmwareDeviceName = DataNetDeviceInfo.FirmwareDeviceName;
                    FirmwareByteArray = FirmwareWrapperF.DeviceFirmwareList[FirmwareDeviceName].FirmwareByteArray;
                    FirmwareMemOffset = FirmwareWrapperF.DeviceFirmwareList[FirmwareDeviceName].FirmwareFirstMemoryAddress;
                }

                int k = 0;
                short MessageSequence = 0;

                // A running end device is flagged with RunDeviceAfterDeviceIsFound and stopped
                // first; the stop command is queued ahead of every upload packet.
                if (DataNetDeviceInfo.IsRepeaterOrCoordinator() == false && DataNetDeviceInfo.StatusRun == true)
                {
                    DataNetDeviceInfo.RunDeviceAfterDeviceIsFound = true;
                    this.AddCommandToQueue(CreateStopLoggerCommand(DataNetDeviceInfo));
                }
                // Device state becomes Updating before any packet is queued.
                DataNetDeviceInfo.DeviceState = DeviceStateEnum.Updating;
                // The image is queued in 0x40 (64) byte steps, each command carrying the target
                // address FirmwareMemOffset + k and the position k. A 200-byte image gives k = 0,
                // 64, 128 and 192, so four packets are queued and MessageSequence ends at 4.
                for (; k < FirmwareByteArray.Length; k = k + 0x40)
                {
                    this.AddCommandToQueue(CreateFileUploadPacketCommand(DataNetDeviceInfo, (FirmwareMemOffset + k), k, FirmwareByteArray));
                    MessageSequence++;
                }
                // The packet count goes only to the stack bootload command; the device bootload
                // command gets none. Either command is queued after all packets.
                if (DataNetDeviceInfo.UpdateDevice == DeviceUpdateEnum.Stack)
                {
                    this.AddCommandToQueue(CreateStartStackBootloadProcessCommand(DataNetDeviceInfo, MessageSequence));
                }
                else
                {
                    this.AddCommandToQueue(CreateStartBootloadProcessCommand(DataNetDeviceInfo));
                }   
            }
            return true;
        }

        /// <summary>
        /// Locks or unlock Coordinator's network.
        /// </summary>
        /// <param name="LockNetwork">Specifies whether to lock or unlock network.</param>
        /// <returns>OK if Command was succesfully executed.</returns>
        public DataNetBase.Devices.APIResult LockUnlockNetwork(bool LockNetwork)
        {
            // Requires only a USB-connected device of any type, unlike FormNewNetwork and
            // RefreshNetwork, which also require a ZigBee coordinator.
            if (this.USBConnectedDeviceInfo != null)
            {
                this.AddCommandToQueue(CreateLockUnlockNetworkCommand(LockNetwork));

                return APIResult.OK;
            }
            return APIResult.InvalidParametersOrDeviceIsUnpluggedOrLeftNetwork;
        }

        /// <summary>
        /// Forms a new network.
        /// </summary>
        /// <returns>OK if Command was succesfully executed.</returns> 
        public DataNetBase.Devices.APIResult FormNewNetwork()
        {
            if (this.USBConnectedDeviceInfo != null)
            {
                if (this.USBConnectedDeviceInfo.DeviceType == DeviceTypeEnum.ZigBeeCoordinator)
                {
                    // OK means the command was queued, not that a network has been formed.
                    this.AddCommandToQueue(CreateFormNewNetworkCommand());
                    return APIResult.OK;
                }
            }
            return APIResult.InvalidParametersOrDeviceIsUnpluggedOrLeftNetwork;
        }

        /// <summary>
        /// Refreshes the Coordinator's network. This forces all Coordinator's repeater children to update their
        /// routing tables.
        /// </summary>
        /// <returns>OK if Command was succesfully executed.</returns> 
        public DataNetBase.Devices.APIResult RefreshNetwork()
        {
            if (this.USBConnectedDeviceInfo != null)
            {
                if (this.USBConnectedDeviceInfo.DeviceType == DeviceTypeEnum.ZigBeeCoordinator)
                {
                    WriteToLog("RefreshNetwork event called.");
                    this.AddCommandToQueue(CreateRefreshNetworkRoutingTablesCommand());
                    return APIResult.OK;
                }
            }
            return APIResult.InvalidParametersOrDeviceIsUnpluggedOrLeftNetwork;
        }

        /// <summary>
        /// Sets the Coordinator's output is a determinator of current alarm status of the end point devices.
        /// </summary>
        /// <returns>OK if Command was succesfully executed.</returns>
        public DataNetBase.Devices.APIResult SetExternalAlarmStatus(bool ExternalAlarmStatus)
        {
            // OK or failure follows directly from the boolean that ChangeExternalAlarmStatus
            // returns.
            if (this.ChangeExternalAlarmStatus(ExternalAlarmStatus))
            {
                return APIResult.OK;
            }
            return APIResult.InvalidParametersOrDeviceIsUnpluggedOrLeftNetwork;
        }

        /// <summary>
        /// Updates Network's alarm status. This function by default is call when a device alarm status information is 
        /// received. In addition, this function is called whenever a device that was in an alarm status disconnects
        /// or leave the network.
        /// </summary>
        public void UpdateNetworkAlarmStatus()
        {
            try
            {
                // Network alarm is the OR of the alarm flags of the devices that count. The
                // coordinator itself, type 0, DNR800, devices that left the network, stopped
                // devices and unknown devices are all skipped, and the loop breaks at the first
                // device in alarm.
                bool NetworkAlarmStatus = false;

                // Only entries that are DataNetDevice and belong to this coordinator are examined.
                foreach (GenericLogger CurrentGenericLogger in SettingsFile.BaseSettings.DeviceInfoList.Get<GenericLogger>())
                {
                    if (CurrentGenericLogger is DataNetDevice)
                    {
                        DataNetDevice CurrentDataNetDeviceInfo = (DataNetDevice)CurrentGenericLogger;

                        if (CurrentDataNetDeviceInfo.MyCoordinator == this)
                        {
                            if (CurrentDataNetDeviceInfo.DeviceType == DeviceTypeEnum.ZigBeeCoordinator || CurrentDataNetDeviceInfo.DeviceType == 0)
                            {
                                continue;
                            }
                            if (CurrentDataNetDeviceInfo.DeviceType == DeviceTypeEnum.DNR800)
                            {
                                continue;
                            }

                            if (CurrentDataNetDeviceInfo.LeftNetwork == true)
                            {
                                continue;
                            }

                            if (CurrentDataNetDeviceInfo.StatusRun == false)
                            {
                                continue;
                            }

                            if (CurrentDataNetDeviceInfo.UnknownDevice == true)
                            {
                                continue;
                            }

                            if (CurrentDataNetDeviceInfo.AlarmStatus == true)
                            {
                                NetworkAlarmStatus = true;
                                break;
                            }
                        }
                    }
                }
                // The cached MinimumOneDeviceIsInAlarmOn makes this edge-triggered: when the new
                // result matches it, nothing else happens. On a change the cache is updated first,
                // then the external output is switched if OnAlarmEnableCoordinatorsExternalOutput
                // is set, and then NetworkAlarmStatusChangedEvent is raised with the new value.
                if (MinimumOneDeviceIsInAlarmOn == NetworkAlarmStatus)
                {
                    return;
                }
                else
                {
                    MinimumOneDeviceIsInAlarmOn = NetworkAlarmStatus;
                    if (OnAlarmEnableCoordinatorsExternalOutput)
                    {
                        bool ExternalAlarmToggledOK = ChangeExternalAlarmStatus(NetworkAlarmStatus);
                    }

                    if (this.NetworkAlarmStatusChangedEvent != null)
                    {
                        NetworkAlarmStatusChangedEvent(NetworkAlarmStatus);
                    }
                }
            }
            catch (Exception ec)
            {
                // Exceptions raised anywhere in the try block, including in event handlers, are
                // logged. A message box is shown only when debug messages are on.
                WriteToLog("Exception in UpdateNetworkAlarmStatus Raise: " + ec.Message + "\r\n");
                if (SettingsFile.BaseSettings.PrintDEBUGMessages == true)
                {
                    DialogResult Result = MessageBox.Show("Exception in UpdateNetworkAlarmStatus Raise: " + ec.Message, SettingsFile.BaseSettings.ProductName);
                }
            } 
        }

        /// <summary>
        /// Raises an event when one of the devices changes its alarm status.
        /// </summary>
        private void DeviceAlarmStatusChange(DataNetDevice CurrentDataNetDeviceInfo, bool AlarmStatus)
        {
            try
            {
                // Icon state and the per-device event are updated for every change, before the
                // network state is looked at.
                CurrentDataNetDeviceInfo.UpdateIconState();
                if (DeviceAlarmStatusChangeEvent != null)
                {
                    DeviceAlarmStatusChangeEvent(CurrentDataNetDeviceInfo, AlarmStatus);
                }

                // If the device is moving from no alarm state to alarm on state, you have to update the Network alarm state, because it might have changed.
                if (AlarmStatus == false || AlarmStatus != this.MinimumOneDeviceIsInAlarmOn)
                {
                    // Recomputes only when the result could differ: when an alarm clears, the
                    // network may now be clear, and when an alarm arrives, the network flag may
                    // still be off. A device going into alarm while MinimumOneDeviceIsInAlarmOn is
                    // already true skips the scan, since one more alarm leaves the OR true.
                    UpdateNetworkAlarmStatus();
                }
            }
            catch (Exception ec)
            {
                WriteToLog("Exception in DeviceAlarmStatusChange Raise: " + ec.Message + "\r\n");
                if (SettingsFile.BaseSettings.PrintDEBUGMessages == true)
                {
                    MessageBox.Show("Exception in DeviceAlarmStatusChange Raise: " + ec.Message, SettingsFile.BaseSettings.ProductName);
                }
            }
        }


        /// <summary>
        /// Queues, in order, a stop, an unsent-data download and the leave request. Coordinators,
        /// substitute receivers and offline devices are refused.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        // Sends E_REQUEST_LEAVE_DATALOGGER command.
        internal DataNetBase.Devices.APIResult LeaveNetwork(DataNetDevice DataNetDeviceInfo)
        {
            if (DataNetDeviceInfo != null)
            {
                if (DataNetDeviceInfo.IsCoordinatorOrSubstituteReceiver() == false && DataNetDeviceInfo.Offline == false)
                {
                    // if device is running first stop it and then download unsent data.
                    if (DataNetDeviceInfo.StatusRun == true)
                    {
                        // Stop and download are queued only for a running non-repeater; a repeater
                        // or a stopped device goes straight to the leave request.
                        if (!DataNetDeviceInfo.IsRepeater)
                        {
                            this.AddCommandToQueue(CreateStopLoggerCommand(DataNetDeviceInfo));
                            // Unsent-data download needs firmware above 1.32: version 1.33 gets
                            // it, 1.32 does not.
                            if (!DataNetDeviceInfo.IsRepeater && DataNetDeviceInfo.FirmwareVersion > 1.32)
                            {
                                this.AddCommandToQueue(CreateDownloadUnsentDataCommand(DataNetDeviceInfo));
                            }
                        }
                    }

                    this.AddCommandToQueue(CreateRequestLeaveNetworkCommand(DataNetDeviceInfo));
                    return APIResult.OK;
                }
            }
            return APIResult.InvalidParametersOrDeviceIsUnpluggedOrLeftNetwork;
        }

        /// <summary>
        /// Same sequence as LeaveNetwork, but it ends with the leave-and-turn-off command instead
        /// of the plain leave request.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        // Sends L_REQUEST_LEAVE_DATALOGGER command.
        internal DataNetBase.Devices.APIResult LeaveNetworkAndTurnOff(DataNetDevice DataNetDeviceInfo)
        {
            if (DataNetDeviceInfo != null)
            {
                if (DataNetDeviceInfo.IsCoordinatorOrSubstituteReceiver() == false && DataNetDeviceInfo.Offline == false)
                {
                    // if device is running first stop it and then download unsent data.
                    if (DataNetDeviceInfo.StatusRun == true)
                    {
                        if (!DataNetDeviceInfo.IsRepeater)
                        {
                            this.AddCommandToQueue(CreateStopLoggerCommand(DataNetDeviceInfo));

                            if (!DataNetDeviceInfo.IsRepeater)
                            {
                                if (DataNetDeviceInfo.FirmwareVersion > 1.32)
                                {
                                    this.AddCommandToQueue(CreateDownloadUnsentDataCommand(DataNetDeviceInfo));
                                }
                            }
                        }
                    }

                    this.AddCommandToQueue(CreateLeaveNetworkAndTurnOffCommand(DataNetDeviceInfo));
                    return APIResult.OK;
                }
            }
            return APIResult.InvalidParametersOrDeviceIsUnpluggedOrLeftNetwork;
        }

        /// <summary>
        /// Saves current calibration coefficients as a factory default. When performing a factory calibration 
        /// then you can select to calibrate a certain channel, or a group of channels, however its highly not recommended
        /// that you apply to all channels after a factory calibration, because you risk loosing your calibration information
        /// if you call the LoadCalibrationInformationFromFactoryDefault to restore the calibration coefficients.
        /// </summary>

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal bool SaveCalibrationInformationAsFactoryDefault(DataNetDevice DataNetDeviceInfo)
        {
            // Returns a bool instead of APIResult. True means the command was queued for an online
            // end device; false covers a null device, a repeater or coordinator, and an offline
            // device.
            if (DataNetDeviceInfo != null)
            {
                if (DataNetDeviceInfo.IsRepeaterOrCoordinator() == false)
                {
                    if (DataNetDeviceInfo.Offline == false)
                    {
                        this.AddCommandToQueue(CreateSaveCalibrationDataAsFactoryDefaultCommand(DataNetDeviceInfo));
                        return true;
                    }
                }
            }
            return false;
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal DataNetBase.Devices.APIResult SetSerialNumber(DataNetDevice DataNetDeviceInfo, UInt32 NewSerialNumber)
        {
            // Set this network's serial number. Serial number is used to set this network's encryption key.
            if (DataNetDeviceInfo != null)
            {
                if (DataNetDeviceInfo.Offline == false)
                {
                    // Any online device except a ZigBee coordinator is accepted; the coordinator's
                    // own serial number goes through SetReceiverNetworkNameSerialNumber.
                    if (DataNetDeviceInfo.DeviceType != DeviceTypeEnum.ZigBeeCoordinator)
                    {
                        this.AddCommandToQueue(CreateSetSerialNumberCommand(DataNetDeviceInfo, NewSerialNumber));
                        return APIResult.OK;
                    }
                }
            }
            return APIResult.InvalidParametersOrDeviceIsUnpluggedOrLeftNetwork;
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal DataNetBase.Devices.APIResult SetReceiverNetworkNameSerialNumber(DataNetDevice DataNetDeviceInfo,
                                        UInt32 NewSerialNumber, String NewComment)
        {
            // Set this network's serial number and network name. Serial number is used to set this network's encryption key.
            if (DataNetDeviceInfo != null)
            {
                if (DataNetDeviceInfo.Offline == false)
                {
                    // Accepted only for the device on USB, and only when it is a ZigBee
                    // coordinator; any other device is refused even if online.
                    if (DataNetDeviceInfo == this.USBConnectedDeviceInfo && DataNetDeviceInfo.DeviceType == DeviceTypeEnum.ZigBeeCoordinator)
                    {
                        this.AddCommandToQueue(CreateSetCoordinatorSerialNumberCommand(NewSerialNumber, NewComment));
                        return APIResult.OK;
                    }
                }
            }
            return APIResult.InvalidParametersOrDeviceIsUnpluggedOrLeftNetwork;
        }


        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        // Sends E_REQUEST_RUN_DATALOGGER command.
        internal DataNetBase.Devices.APIResult RunLogger(DataNetDevice DataNetDeviceInfo)
        {
            if (DataNetDeviceInfo != null)
            {
                if (DataNetDeviceInfo.IsRepeaterOrCoordinator() == false)
                {
                    if (DataNetDeviceInfo.Offline == false)
                    {
                        // Only a stopped, known device gets a run command; a device that is
                        // already running gets the failure result.
                        if (DataNetDeviceInfo.StatusRun == false  && DataNetDeviceInfo.UnknownDevice == false)
                        {
                            this.AddCommandToQueue(CreateRunLoggerCommand(DataNetDeviceInfo));
                            return APIResult.OK;
                        }
                    }
                }
            }
            return APIResult.InvalidParametersOrDeviceIsUnpluggedOrLeftNetwork;
        }


        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        // Sends E_REQUEST_STOP_DATALOGGER or L_REQUEST_STOP_DATALOGGER command.
        internal DataNetBase.Devices.APIResult StopLogger(DataNetDevice DataNetDeviceInfo, bool DownloadUnsentData)
        {
            if (DataNetDeviceInfo != null)
            {
                if (DataNetDeviceInfo.IsRepeaterOrCoordinator() == false)
                {
                    if (DataNetDeviceInfo.Offline == false)
                    {
                        // A device that is not running gets the failure result and nothing is
                        // queued, even when DownloadUnsentData is true. When requested, the
                        // download follows the stop, and only for firmware above 1.32.
                        if (DataNetDeviceInfo.StatusRun == true)
                        {
                            this.AddCommandToQueue(CreateStopLoggerCommand(DataNetDeviceInfo));
                            if (DownloadUnsentData)
                            {
                                if (!DataNetDeviceInfo.IsRepeater)
                                {
                                    if (DataNetDeviceInfo.FirmwareVersion > 1.32)
                                    {
                                        this.AddCommandToQueue(CreateDownloadUnsentDataCommand(DataNetDeviceInfo));
                                    }
                                }
                            }
                            return APIResult.OK;
                        }
                    }
                }
            }
            return APIResult.InvalidParametersOrDeviceIsUnpluggedOrLeftNetwork;
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        // Sends E_REQUEST_DOWNLOAD_ALL_DATA command.
        internal DataNetBase.Devices.APIResult DownloadAll(DataNetDevice DataNetDeviceInfo)
        {
            if (DataNetDeviceInfo != null)
            {
                if (DataNetDeviceInfo.IsRepeaterOrCoordinator() == false)
                {
                    if (DataNetDeviceInfo.Offline == false)
                    {
                        // All-data download is queued before unsent-data download, with no
                        // firmware check here. A device connected through USB also gets a status
                        // request after both.
                        this.AddCommandToQueue(CreateDownloadAllDataCommand(DataNetDeviceInfo));
                        this.AddCommandToQueue(CreateDownloadUnsentDataCommand(DataNetDeviceInfo));

                        if (DataNetDeviceInfo.ConnectedThroughUSB)
                        {
                            this.AddCommandToQueue(CreateDataLoggerStatusRequestCommand(DataNetDeviceInfo, false));
                        }

                        return APIResult.OK;
                    }
                }
            }
            return APIResult.InvalidParametersOrDeviceIsUnpluggedOrLeftNetwork;
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        // Sends E_REQUEST_DOWNLOAD_UNSENT_DATA command.
        internal DataNetBase.Devices.APIResult DownloadUnsentData(DataNetDevice DataNetDeviceInfo)
        {
            if (DataNetDeviceInfo != null)
            {
                if (DataNetDeviceInfo.IsRepeaterOrCoordinator() == false)
                {
                    if (DataNetDeviceInfo.Offline == false)
                    {
                        // Unlike StopLogger and LeaveNetwork, this queues the unsent-data download
                        // without a firmware version check.
                        this.AddCommandToQueue(CreateDownloadUnsentDataCommand(DataNetDeviceInfo));
                        return APIResult.OK;
                    }
                }
            }
            return APIResult.InvalidParametersOrDeviceIsUnpluggedOrLeftNetwork;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        // Sends E_REQUEST_CANCEL_DOWNLOAD_DATALOGGER command.
        internal DataNetBase.Devices.APIResult CancelDownload(DataNetDevice DataNetDeviceInfo)
        {
            if (DataNetDeviceInfo != null)
            {
                // Exclusions are listed one by one here: repeaters, substitute receivers and
                // ZigBee coordinators are refused, as is any device below firmware 1.25.
                if (DataNetDeviceInfo.IsRepeater == false && DataNetDeviceInfo.DeviceType != DeviceTypeEnum.SubstituteReceiver
                    && DataNetDeviceInfo.DeviceType != DeviceTypeEnum.ZigBeeCoordinator)
                {
                    if (DataNetDeviceInfo.Offline == false)
                    {
                        if (DataNetDeviceInfo.FirmwareVersion >= 1.25F)
                        {
                            // After the cancel is queued, the pending download commands are
                            // removed from the device's own command queue.
                            this.AddCommandToQueue(CreateCancelDownloadCommand(DataNetDeviceInfo));

                            if (DataNetDeviceInfo.CommandQueue != null)
                            {
                                // Clear devices all downloading commands.
                                DataNetDeviceInfo.CommandQueue.RemoveDownloadCommands();
                            }
                            return APIResult.OK;
                        }
                    }
                }
            }
            return APIResult.InvalidParametersOrDeviceIsUnpluggedOrLeftNetwork;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        // Sends E_RESET_ALARM_DATALOGGER command.
        internal DataNetBase.Devices.APIResult ResetAlarm(DataNetDevice DataNetDeviceInfo)
        {
            if (DataNetDeviceInfo != null)
            {
                if (DataNetDeviceInfo.IsRepeaterOrCoordinator() == false && DataNetDeviceInfo.Offline == false)
                {
                    // Accepted for any online end device, whether it is running or not.
                    this.AddCommandToQueue(CreateResetAlarmCommand(DataNetDeviceInfo));
                    return APIResult.OK;
                }
            }
            return APIResult.InvalidParametersOrDeviceIsUnpluggedOrLeftNetwork;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        // Sends E_REQUEST_UPDATE_SENSOR_OFFSET command.
        internal DataNetBase.Devices.APIResult CalibrateSensorOffset(DataNetDevice DataNetDeviceInfo, SensorTypeEnum SensorType,
                                                bool AllInputs, byte InputNumber, float NewOffset, bool ApplyToAllTC)
        {
            if (DataNetDeviceInfo != null)
            {
                // Fill offset parameters which is the most common calibration command used by most users.
                if (DataNetDeviceInfo.IsRepeaterOrCoordinator() == false && DataNetDeviceInfo.Offline == false)
                {
                    // Only the offset changes: gain is fixed at 1.0F and NewOffset is passed on,
                    // for one input or all inputs as AllInputs chooses. CreateCalibrationCommands
                    // turns the list into queued commands, and its result is returned.
                    List<CalibrationParameters> CalibrationParametersList = DataNetDeviceInfo.CreateNewCalibrationParameters(SensorType, AllInputs, InputNumber, true, 1.0F, NewOffset, ApplyToAllTC);
                    return this.CreateCalibrationCommands(DataNetDeviceInfo, SensorType, CalibrationParametersList);
                }
            }
            return APIResult.InvalidParametersOrDeviceIsUnpluggedOrLeftNetwork;
        }

    }
}
