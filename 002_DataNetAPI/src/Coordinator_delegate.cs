/*
 * Decodes packets that arrive from the coordinator over the serial link and routes each one by
 * opcode to the Coordinator's per-message handlers. AnalyzeArrivedData reads the opcode from byte
 * 1 and optionally traces the packet. It drops most traffic until a USB-connected device is known,
 * acknowledges some opcodes before handing them on, and logs any exception instead of letting it
 * leave the receive path. The header helpers find which DataNetDevice a packet belongs to, from
 * either an 8-byte serial number or a 2-byte network ID, and update that device's network ID,
 * reception and online state. They return through NextIndex the offset where the payload starts,
 * from which GetNextShortValue and GetNextUShortValue read big-endian 16-bit fields and advance
 * the offset.
 */
using System;
using DataNetBase;
using DataNetBase.Devices;
using System.Windows.Forms;
using AuxiliaryLibrary;
using System.Diagnostics;
using System.ComponentModel;
using System.IO.Ports;

namespace DataNetAPI
{
	public partial class Coordinator
	{
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void AnalyzeArrivedData(object sender, DataReceivedEventArgs e)
        {
            // Starting value only: the opcode that is dispatched always comes from byte 1 below,
            // and if reading it throws, the catch just logs.
            OpCodeEnum OpCode = OpCodeEnum.AckMSG;
            try
            {
                // The byte is cast straight to the enum without a range check, so a value with no
                // matching case ends in the default branch; a packet shorter than two bytes throws
                // here and is only logged.
                OpCode = (OpCodeEnum)e.DataReceived[1];
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    // When debug output is on, every packet is traced with a "<--" prefix and its
                    // opcode name, except CoordinatorEcho, which gets its own debug print in its
                    // case further down.
                    switch (OpCode)
                    {
                        case OpCodeEnum.CoordinatorEcho:
                            {

                            }
                            break;

                        default:
                            {
                                PrintSentCommandToBuffer(e.DataReceived, "<--" + OpCode.ToString());
                            }
                            break;
                    }
                }

                // Until a USB-connected device is known, only the two hello messages and
                // LoggerRepeaterGoodMorning get through; every other opcode is logged and dropped
                // here, so no ACK or NACK is sent for it.
                if ((USBConnectedDeviceInfo == null) &&
                    (OpCode != OpCodeEnum.DeviceHelloMSG) &&
                    (OpCode != OpCodeEnum.CoordinatorHelloMSG) &&
                    (OpCode != OpCodeEnum.LoggerRepeaterGoodMorning))
                {
                    // we are discarding packet to prevent error. should not happen under normal situations
                    this.WriteToLog("received packet when USBConnectedDeviceInfo = null");
                    return;
                }

                // Cases that call SendAck do so before their handler, so the acknowledgement goes
                // out even if parsing then throws into the catch; cases without that call send no
                // ACK from this method.
                switch (OpCode)
                {
                    case OpCodeEnum.DeviceHelloMSG:
                        DeviceHelloMSGFunc(e.DataReceived);
                        break;

                    case OpCodeEnum.DeviceTurnsOffMSG:
                        DeviceTurnsOffMSGFunc();
                        break;

                    case OpCodeEnum.CoordinatorHelloMSG:
                        CoordinatorHelloMSGFunc(e.DataReceived);
                        break;

                    case OpCodeEnum.LoggerRepeaterGoodMorning:
                        LoggerRepeaterGoodMorningMSGFunc(e.DataReceived);
                        break;

                    // On a strike report an optional maintenance log is saved,
                    // CoordinatorStrikeEvent is raised, the waiting-for-ACK state of the queued
                    // commands is cleared and a fresh PC hello is queued; the reset comes first,
                    // so the hello joins a queue no longer marked as waiting.
                    case OpCodeEnum.CoordinatorOnStrikeMSG:
                        {
                            if (SettingsFile.BaseSettings.StrikeLog) SaveMaintenanceLog("Strike Log");
                            if (CoordinatorStrikeEvent != null)
                                CoordinatorStrikeEvent(this, new EventArgs());
                            MyDeviceCommandQueueEntitiesList.ResetWaitingForAck();
                            AddCommandToQueue(CreatePCHelloMSGCommand());
                        }
                        break;
                    case OpCodeEnum.ZigBeeDeviceFound:
                        ZigBeeDeviceFoundFunc(e.DataReceived);
                        break;

                    case OpCodeEnum.ZigBeeReceivedMSG:
                        SendAck();
                        ZigBeeReceivedMSGFunc(e.DataReceived);
                        break;

                    // Network up, down and failed notices are only acknowledged; no device or
                    // network state is changed here.
                    case OpCodeEnum.ZigBeeNetworkUp:
                        SendAck();
                        break;                    

                    case OpCodeEnum.ZigBeeNetworkDown:
                        SendAck();
                        break;

                    case OpCodeEnum.ZigBeeNetworkFailed:
                        SendAck();
                        break;

                    // AckMSGFunc runs for every ACK first; what else happens depends on the type
                    // of the USB-connected device, and nothing more runs while that device is
                    // null.
                    case OpCodeEnum.AckMSG:
                        AckMSGFunc(e.DataReceived);
                        //are we pretending that this is a ZigBeeReceived
                        if (USBConnectedDeviceInfo != null)
                        {
                                // For the USB dongles, the DNL loggers and Unknown, the ACK is
                                // treated as a received ZigBee message: byte 2 of the ACK is
                                // copied into byte 4 of the class-level DataReceived buffer, not
                                // the event's array, and that buffer is passed to
                                // ZigBeeReceivedMSGFunc.
                                if ((USBConnectedDeviceInfo.DeviceType == DeviceTypeEnum.USB910) ||
                                (USBConnectedDeviceInfo.DeviceType == DeviceTypeEnum.USB920) ||
                                (USBConnectedDeviceInfo.DeviceType == DeviceTypeEnum.DNL910) ||
                                (USBConnectedDeviceInfo.DeviceType == DeviceTypeEnum.DNL920) ||
                                (USBConnectedDeviceInfo.DeviceType == DeviceTypeEnum.DNL910PA) ||
                                (USBConnectedDeviceInfo.DeviceType == DeviceTypeEnum.DNL920PA) ||
                                (USBConnectedDeviceInfo.DeviceType == DeviceTypeEnum.Unknown))
                            {
                                DataReceived[4] = e.DataReceived[2];
                                ZigBeeReceivedMSGFunc(DataReceived);
                            }
                            else //in devices we allow AckMSG with Running and GSM State
                            {
                                // For other connected devices that support GSM, the ACK counts as
                                // a keep-alive status only when the device's current queued
                                // command is KeepGSMConnectionAlive; a null current command or any
                                // other opcode leaves it at AckMSGFunc.
                                if (USBConnectedDeviceInfo.GSMSupported)
                                {
                                    CommandParameters CurrentCommand;
                                    CurrentCommand = USBConnectedDeviceInfo.CommandQueue.GetCurrentCommand();

                                    if ((CurrentCommand != null) &&
                                    (CurrentCommand.CommandOpCode == OpCodeEnum.KeepGSMConnectionAlive))
                                        GSMKeepAliveStatusFunc();
                                }
                            }
                        }
                        break;

                    // Both NACK kinds are accepted and ignored; no resend is started from here.
                    case OpCodeEnum.NackMSGCheckSumError:
                        break;

                    case OpCodeEnum.NackMSGOpCodeError:
                        break;


                    case OpCodeEnum.ZigBeeDataLoggerStatus:
                        ZigBeeDataLoggerStatusFunc(e.DataReceived);
                        break;

                    case OpCodeEnum.ZigBeeDataLoggerSensorStatus:
                        ZigBeeSensorStatusFunc(e.DataReceived);
                        break;

                    case OpCodeEnum.ZigBeeOnlineData:
                        // Parsed for its effect on the device; the returned device is not used in
                        // this case.
                        DataNetDevice MyExternalSensor = ZigBeeOnlineDataFunc(e.DataReceived);
                        break;

                    case OpCodeEnum.ZigBeeCalibrationData1:
                        ZigBeeCalibrationData1Func(e.DataReceived);
                        break;

                    case OpCodeEnum.ZigBeeCalibrationData2:
                        ZigBeeCalibrationData2Func(e.DataReceived);
                        break;

                    case OpCodeEnum.ZigBeeMarkDeviceOnScreen:
                        ZigBeeMarkDeviceOnScreenFunc(e.DataReceived);
                        break;

                    case OpCodeEnum.ZigBeeBatteryLevelChanged:
                        ZigBeeBatteryLevelChangedFunc(e.DataReceived);
                        break;

                    case OpCodeEnum.ZigBeeOutputStatusChanged:
                        ZigBeeOutputStatusChangedFunc(e.DataReceived);
                        break;

                    case OpCodeEnum.ZigBeeResetAlarm:
                        ZigBeeResetAlarmFunc(e.DataReceived);
                        break;

                    case OpCodeEnum.ZigBeeAlarmStatusChange:
                        ZigBeeAlarmStatusChangeFunc(e.DataReceived);
                        break;

                    case OpCodeEnum.ZigBeeTurnOff:
                        ZigBeeTurnOffFunc(e.DataReceived);
                        break;
                    
                    case OpCodeEnum.ZigBeeFinishedDownloading:
                        {
                            // Null means the packet could not be tied to a device, and the case
                            // ends without logging or any state change.
                            DataNetDevice NewLogger = ZigBeeOnlineDataFunc(e.DataReceived);
                            if (NewLogger == null)
                                break;
                            WriteToLog(NewLogger.GetLogInfoStampStr() + ": device finished downloading");
                            // Clears bit 0x80 of LoggerMode by subtraction only when it is set,
                            // e.g. 0x83 becomes 0x03, while 0x03 stays 0x03.
                            if ((NewLogger.LoggerMode & 0x80) != 0) NewLogger.LoggerMode -= 0x80;
                            // true marks the last packet of a download, while ZigBeeDownloadData
                            // passes false for the packets in between.
                            DownloadDataPacketWasReceived(NewLogger, true);                            
                            // The alarm check runs only if a handler is attached and a download
                            // start time was recorded, that is DownloadStartTime is not
                            // DateTime.MinValue.
                            if ((CheckDownloadedDataForAlarmEvent != null)  && (NewLogger.DownloadStartTime != DateTime.MinValue))
                                CheckDownloadedDataForAlarmEvent(this, new GenericLoggerEventArgs(NewLogger));
                            // A device left in WriteConfiguration goes back to Idle once its
                            // download finishes; every other state is kept.
                            if (NewLogger.DeviceState == DeviceStateEnum.WriteConfiguration) NewLogger.DeviceState = DeviceStateEnum.Idle;
                        }
                        break;					
					
					case OpCodeEnum.ZigBeeDownloadData:
                        // Each intermediate download packet is tied to its device the same way,
                        // and packets from unknown devices are skipped.
                        DataNetDevice DataNetDevice = ZigBeeOnlineDataFunc(e.DataReceived);
                        if (DataNetDevice == null)
                            break;
                        DownloadDataPacketWasReceived(DataNetDevice, false);
                        break;

                    case OpCodeEnum.ZigBeeDeviceAskForDataDownload:
                        ZigBeeDeviceAskForDataDownloadFunc(e.DataReceived);
                        break;

                    case OpCodeEnum.PacketWasProcessed:
                        ZigBeePacketWasProcessedFunc(e.DataReceived);
                        break;

                    // The coordinator asks for the time and the clock message is sent at once,
                    // with no ACK first.
                    case OpCodeEnum.CoordinatorAsksForClock:
                        SendClockMessage();
                        break;

                    case OpCodeEnum.GSMKeepAliveStatus:
                        GSMKeepAliveStatusFunc();
                        break;

                    case OpCodeEnum.GSMContactInformation:
                        GSMContactInformationFunc(e.DataReceived);
                        break;

                    case OpCodeEnum.GSMDNSAddressPort:
                        GSMDNSAddressPortFunc(e.DataReceived);
                        break;

                    case OpCodeEnum.RepeaterTransmissionLevelTestReply:
                        ZigBeeRepeaterTransmissionLevelTestReplyFunc(e.DataReceived);
                        break;

                    // FA, FD and FF are printed as error debug messages and FB, FC and FE as
                    // firmware event log entries; the two-letter tag passed along tells which
                    // opcode produced the output.
                    case OpCodeEnum.SendErrorDebugMessageFA:
                        ZigBeePrintErrorDebugMessage(e.DataReceived, "FA");
                        break;
                    case OpCodeEnum.SendErrorDebugMessageFB:
                        ZigBeePrintFWEventLog(e.DataReceived, "FB");
                        break;
                    case OpCodeEnum.SendErrorDebugMessageFC:
                        ZigBeePrintFWEventLog(e.DataReceived, "FC");
                        break;
                    case OpCodeEnum.SendErrorDebugMessageFD:
                        ZigBeePrintErrorDebugMessage(e.DataReceived, "FD");
                        break;
                    case OpCodeEnum.SendErrorDebugMessageFE:
                        ZigBeePrintFWEventLog(e.DataReceived, "FE");
                        break;
                    case OpCodeEnum.SendErrorDebugMessageFF:
                        ZigBeePrintErrorDebugMessage(e.DataReceived, "FF");
                        break;

                    case OpCodeEnum.DebugMSG1:
                        DebugMSG1Func(e.DataReceived);
                        break;

                    case OpCodeEnum.DebugMSG2:
                        DebugMSG2Func(e.DataReceived);
                        break;

                    case OpCodeEnum.DebugMSG3:
                        DebugMSG3Func(e.DataReceived);
                        break;

                    case OpCodeEnum.DebugMSG4:
                        DebugMSG4Func(e.DataReceived);
                        break;

                    case OpCodeEnum.DebugMSG5:
                        DebugMSG4Func(e.DataReceived);
                        break;

                    // These diagnostic opcodes are only written out with a fixed label and change
                    // no device state.
                    case OpCodeEnum.LoggerClockError:
                        PrintSentCommandWithoutOpCodeChecksum(e.DataReceived, "External Device Clock Error");
                        break;

                    case OpCodeEnum.LoggerWriteToMemoryError:
                        PrintSentCommandWithoutOpCodeChecksum(e.DataReceived, "External Device Writing to Flash Error");
                        break;

                    case OpCodeEnum.ReceiverInitiatesReset:
                        WriteToLog("Coordinator/Repeater is initiating a Reset, Data returned earlier might be invalid");
                        // The reset is always logged; only in production mode is a modal
                        // MessageBox also shown, and MessageBox.Show does not return until the
                        // user closes it.
                        if (SettingsFile.BaseSettings.ProductionMode)
                        {
                            DialogResult dr = MessageBox.Show("Coordinator/Repeater is initiating a Reset, Data returned earlier might be invalid", SettingsFile.BaseSettings.ProductName);
                        }
                        break;

                    case OpCodeEnum.DebugUnexpectedACKMSG:
                        PrintSentCommandWithoutOpCodeChecksum(e.DataReceived, "Unexpected ACK message received");
                        break;

                    case OpCodeEnum.CoordinatorEcho:
                        // Echo traffic is printed only with debug messages on and is otherwise
                        // accepted silently; the general trace above skips it so it is not printed
                        // twice.
                        if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                            PrintSentCommandWithoutOpCodeChecksum(e.DataReceived, "Echo send back and forth between coordinator and server");
                        break;

                    case OpCodeEnum.CoordinatorSendsTheMessageThatDidntReceivedAck:
                        PrintSentCommandWithoutOpCodeChecksum(e.DataReceived, "The coordinator is sending the last PC command again because it didn't receive the ACK the first time");
                        break;

                    // MiniDataNet status packets reuse the generic logger and sensor status
                    // parsers, as the temperature and humidity cases below do.
                    case OpCodeEnum.MiniDataNetExternalSensorLoggerStatus:
                        ZigBeeDataLoggerStatusFunc(e.DataReceived);
                        break;

                    case OpCodeEnum.MiniDataNetExternalSensorSensorStatus:
                        ZigBeeSensorStatusFunc(e.DataReceived);
                        break;

                    // Network parameters, counters, route tables and direct-processed notices are
                    // acknowledged before they are parsed.
                    case OpCodeEnum.NetworkParameters:
                        SendAck();
                        NetworkParametersFunc(e.DataReceived);
                        break;

                    case OpCodeEnum.NetworkCounters:
                        SendAck();
                        NetworkCountersFunc(e.DataReceived);
                        break;

                    case OpCodeEnum.NotifyLeaveNetwork:
                        DeviceLeavesNetwork(e.DataReceived);
                        break;

                    case OpCodeEnum.IncomingRouteTable:
                        SendAck();
                        ZigBeeIncomingRouteTable(e.DataReceived);
                        break;

                    case OpCodeEnum.DirectPacketWasProcessed:
                        SendAck();
                        ZigBeeDirectPacketWasProcessedFunc(e.DataReceived);
                        break;

                    case OpCodeEnum.SignalLevelRequest:
                        SignalLevelRequestFunc(e.DataReceived);
                        break;

                    case OpCodeEnum.MiniDataNetTemperatureHumiditySensorStatus:
                        ZigBeeDataLoggerStatusFunc(e.DataReceived);
                        break;

                   case OpCodeEnum.MiniDataNetCalibration:
                        ZigBeeMiniDataNetCalibrationDataFunc(e.DataReceived);
                        break;

                    case OpCodeEnum.MiniDataNetTemperatureSensorStatus:
                        ZigBeeDataLoggerStatusFunc(e.DataReceived);
                        break;

                    case OpCodeEnum.IncomingChildrenTable:
                        ZigBeeIncomingChildrenTableFunc(e.DataReceived);
                        break;

                    // Accepted without action so that it does not reach the default branch and
                    // draw a NACK.
                    case OpCodeEnum.DebugByteOverloadMSG:
                        // do nothing
                        break;


                    default:
                        // Any opcode without a case here is answered with an opcode NACK through
                        // the serial port wrapper.
                        SerialPortM.SendNACKOpCode();
                        break;
                }
            }
            catch (Exception ex)
            {
                // Exceptions from parsing or from any handler are written to both the shared
                // device log and the coordinator log and are not rethrown, so the event source
                // sees a normal return.
                DataNetBase.Devices.GenericDevice.WriteToLog("Coordinator.AnalyzeArrivedData(): " + ex.Message);
                WriteToLog("Coordinator.AnalyzeArrivedData(): " + ex.Message + "\r\n");
            }
        }

        /// <summary>
        /// Reads a route table header: an 8-byte big-endian serial number at bytes 2 to 9 and the
        /// network ID at bytes 10 and 11. A device not in the settings list is created as a DNA120
        /// and added, so null comes back only when an exception stops the method before a device is
        /// found or made. NextIndex is set to 12, where the table entries begin, on both the normal
        /// and the error path.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        private DataNetDevice AnalyzeIncomingRouteTableHeader(byte[] DataMessage, out byte NextIndex)
        {
            DataNetDevice DataNetDeviceInfo = null;

            ulong SerialNumber;

            try
            {
                // Bytes 2 to 9 are folded most significant first, e.g. bytes 00 00 00 00 00 01 02
                // 03 give 0x010203; casting the first byte to ulong keeps all eight bytes within
                // 64 bits.
                SerialNumber = (((((((((ulong)DataMessage[2] * 256) + DataMessage[3]) * 256) + DataMessage[4]) * 256) + DataMessage[5]) * 256) + DataMessage[6]) * 256 + DataMessage[7];
                SerialNumber = (SerialNumber * 256 + DataMessage[8]) * 256 + DataMessage[9];

                // X12 pads the value with zeros to at least 12 hex digits; larger serial numbers
                // print in full.
                WriteToLog("Looking for Device with SerialNumber = " + SerialNumber.ToString("X12") + " in DataNetAPISettings.DataNetDeviceInfoList");
                DataNetDeviceInfo = SettingsFile.DataNetAPISettings.DataNetDeviceInfoList.FindDevice(SerialNumber);
                if (DataNetDeviceInfo == null)
                {
                    DataNetDeviceInfo = new DataNetDevice(DeviceTypeEnum.DNA120, this);
                    DataNetDeviceInfo.Address = SerialNumber;
                    // The network ID is big-endian in bytes 10 and 11, e.g. 0x12 and 0x34 give
                    // 0x1234.
                    DataNetDeviceInfo.NetworkID = (ushort)(DataMessage[10] * 256 + DataMessage[11]);
                    WriteToLog("Device with SerialNumber = " + DataNetDeviceInfo.NetworkID.ToString("X4") + " was not found. Creating new one.");
                    SettingsFile.DataNetAPISettings.DataNetDeviceInfoList.Add(DataNetDeviceInfo);
                }
                else
                {
                    // A listed device keeps its entry but takes the network ID from this packet.
                    DataNetDeviceInfo.NetworkID = (ushort)(DataMessage[10] * 256 + DataMessage[11]);
                    WriteToLog("Device with SerialNumber = " + DataNetDeviceInfo.NetworkID.ToString("X4") + " WAS FOUND");
                }
                NextIndex = 12;
            }
            catch (Exception ex)
            {
                DataNetBase.Devices.GenericDevice.WriteToLog("Coordinator.AnalyzeIncomingRouteTableHeader(): " + ex.Message);
                string s = "Coordinator.AnalyzeIncomingRouteTableHeader(): " + ex.Message + "\r\n" +
                    "Exception type = " + ex.GetType().ToString() + "\r\n";
                WriteToLog(s);
                // Assigned here as well because an out parameter must be set on every path out of
                // the method; the caller may still get null.
                NextIndex = 12;
            }
            return DataNetDeviceInfo;
        }

        /// <summary>
        /// Reads a short header where the sender is named only by its 2-byte network ID at bytes 2
        /// and 3 and its reception level at byte 4; the payload starts at index 5. When the
        /// USB-connected device is a USB dongle, a DNL logger or Unknown, that device is taken as
        /// the sender without a lookup; otherwise the settings list is searched by network ID, and
        /// null is returned when nothing matches.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        private DataNetDevice AnalyzeShortHeader(byte[] DataMessage, out byte NextIndex)
        {
            DataNetDevice DataNetDeviceInfo = null;

            ushort NetworkID;

            try
            {
                NetworkID = (ushort)(DataMessage[2] * 256 + DataMessage[3]);
                if (USBConnectedDeviceInfo != null)
                {
                    if ((USBConnectedDeviceInfo.DeviceType == DeviceTypeEnum.USB910) ||
                            (USBConnectedDeviceInfo.DeviceType == DeviceTypeEnum.USB920) ||
                            (USBConnectedDeviceInfo.DeviceType == DeviceTypeEnum.DNL910) ||
                            (USBConnectedDeviceInfo.DeviceType == DeviceTypeEnum.DNL920) ||
                            (USBConnectedDeviceInfo.DeviceType == DeviceTypeEnum.DNL910PA) ||
                            (USBConnectedDeviceInfo.DeviceType == DeviceTypeEnum.DNL920PA) ||
                            (USBConnectedDeviceInfo.DeviceType == DeviceTypeEnum.Unknown))
                        DataNetDeviceInfo = USBConnectedDeviceInfo;
                    else
                        DataNetDeviceInfo = SettingsFile.DataNetAPISettings.DataNetDeviceInfoList.FindDevice(NetworkID);
                }
                else
                    DataNetDeviceInfo = SettingsFile.DataNetAPISettings.DataNetDeviceInfoList.FindDevice(NetworkID);

                if (DataNetDeviceInfo == null)
                    WriteToLog("Device with this NetworkID is not found");
                else
                {
                    WriteToLog("Found Device with NetworkID =  " + DataNetDeviceInfo.SerialNumber.ToString());
                    // The directly connected device always gets 250 instead of the reception byte
                    // from the packet.
                    if (USBConnectedDeviceInfo == DataNetDeviceInfo)
                        DataNetDeviceInfo.Reception = 250;
                    else
                        DataNetDeviceInfo.Reception = DataMessage[4];

                    // A device marked offline that is heard from again is set back online, and the
                    // SMS and e-mail connectivity handlers are called if attached, once per
                    // offline-to-online change.
                    if (DataNetDeviceInfo.Offline)
                    {
                        DataNetDeviceInfo.Offline = false;
                        if (SendConnectivityAlarmSMS != null)
                           SendConnectivityAlarmSMS(DataNetDeviceInfo);
                        if (SendConnectivityAlarmEMail != null)
                            SendConnectivityAlarmEMail(DataNetDeviceInfo);
                    }
                    // The antenna state is refreshed on every packet from a known device, using
                    // the reception value just set.
                    DataNetDeviceInfo.UpdateAntennaState(DataNetDeviceInfo.Reception, true);
                }
                NextIndex = 5;
            }
            catch (Exception ex)
            {
                DataNetBase.Devices.GenericDevice.WriteToLog("Coordinator.AnalyzeShortHeader(): " + ex.Message);
                string s = "Coordinator.AnalyzeShortHeader(): " + ex.Message + "\r\n" +
                    "Exception type = " + ex.GetType().ToString() + "\r\n";
                WriteToLog(s);
                // Still set to 5 after an error so the out parameter is assigned; the caller may
                // then get null or a device updated only up to the failing step.
                NextIndex = 5;
            }

            return DataNetDeviceInfo;
        }

        /// <summary>
        /// Reads a full header: serial number at bytes 2 to 9, network ID at bytes 10 and 11 and
        /// reception at byte 12, with the payload from index 13. A connected device of the listed
        /// types is taken as the sender without reading the serial number; otherwise the serial
        /// number is looked up, and no device is ever created. There is no catch here, so an array
        /// too short for these indexes throws to the caller.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        private DataNetDevice AnalyzeHeader(byte[] DataMessage, out byte NextIndex)
        {
            DataNetDevice DataNetDeviceInfo = null;
            //check if USBConnected

            if (USBConnectedDeviceInfo != null)
            {
                if ((USBConnectedDeviceInfo.DeviceType == DeviceTypeEnum.USB910) ||
                        (USBConnectedDeviceInfo.DeviceType == DeviceTypeEnum.USB920) ||
                        (USBConnectedDeviceInfo.DeviceType == DeviceTypeEnum.DNL910) ||
                        (USBConnectedDeviceInfo.DeviceType == DeviceTypeEnum.DNL920) ||
                        (USBConnectedDeviceInfo.DeviceType == DeviceTypeEnum.DNL910PA) ||
                        (USBConnectedDeviceInfo.DeviceType == DeviceTypeEnum.DNL920PA) ||
                        (USBConnectedDeviceInfo.DeviceType == DeviceTypeEnum.Unknown))
                    DataNetDeviceInfo = USBConnectedDeviceInfo;
            }

            // The serial lookup runs only when the connected device was not taken as the sender.
            if (DataNetDeviceInfo == null)
            {
                ulong SerialNumber;

                SerialNumber = (((((((((ulong)DataMessage[2] * 256) + DataMessage[3]) * 256) + DataMessage[4]) * 256) + DataMessage[5]) * 256) + DataMessage[6]) * 256 + DataMessage[7];
                SerialNumber = (SerialNumber * 256 + DataMessage[8]) * 256 + DataMessage[9];
                DataNetDeviceInfo = SettingsFile.DataNetAPISettings.DataNetDeviceInfoList.FindDevice(SerialNumber);
            }
            if (DataNetDeviceInfo == null)
                WriteToLog("Device with this NetworkID is not found");
            else
            {
                // The found device's network ID is overwritten from bytes 10 and 11 on every
                // packet, so the stored value always matches the latest header.
                DataNetDeviceInfo.NetworkID = (ushort)(DataMessage[10] * 256 + DataMessage[11]);
                // Reception is fixed at 250 for the connected device, as in AnalyzeShortHeader.
                if (USBConnectedDeviceInfo == DataNetDeviceInfo)
                    DataNetDeviceInfo.Reception = 250;
                else
                    DataNetDeviceInfo.Reception = DataMessage[12];

                if (DataNetDeviceInfo.Offline)
                {
                    DataNetDeviceInfo.Offline = false;
                    if (SendConnectivityAlarmSMS != null)
                        SendConnectivityAlarmSMS(DataNetDeviceInfo);
                    if(SendConnectivityAlarmEMail != null)
                        SendConnectivityAlarmEMail(DataNetDeviceInfo);
                }
                DataNetDeviceInfo.UpdateAntennaState(DataNetDeviceInfo.Reception, true);
            }
            // Set to 13 whether or not a device was found.
            NextIndex = 13;

            return DataNetDeviceInfo;
        }

        /// <summary>
        /// Reads a big-endian signed 16-bit value at NextIndex and advances it by two. C# evaluates
        /// operands left to right, so the first increment reads the high byte. In the default
        /// unchecked context the sum is cast with wrap-around, so bytes 0xFF and 0xFE give 65534,
        /// which becomes -2; NextIndex, being a byte, likewise wraps from 255 to 0.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        private Int16 GetNextShortValue(
            byte[] DataMessage,
            ref byte NextIndex)
        {
            return ((Int16)(DataMessage[NextIndex++] * 256 + DataMessage[NextIndex++]));
        }

        /// <summary>
        /// Same reading as GetNextShortValue without the sign: bytes 0xFF and 0xFE give 65534, and
        /// NextIndex again moves by two.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        private UInt16 GetNextUShortValue(
            byte[] DataMessage,
            ref byte NextIndex)
        {
            return ((UInt16)(DataMessage[NextIndex++] * 256 + DataMessage[NextIndex++]));
        }

        /// <summary>
        /// The DebugMSG handlers print the raw packet with a fixed label through
        /// PrintSentCommandWithoutOpCodeChecksum and change no state.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void DebugMSG1Func(byte[] DataMessage)
        {
            PrintSentCommandWithoutOpCodeChecksum(DataMessage, "Debug MSG 1");
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void DebugMSG2Func(byte[] DataMessage)
        {
            PrintSentCommandWithoutOpCodeChecksum(DataMessage, "Debug MSG 2");
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void DebugMSG3Func(byte[] DataMessage)
        {
            PrintSentCommandWithoutOpCodeChecksum(DataMessage, "Debug MSG 3");
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void DebugMSG4Func(byte[] DataMessage)
        {
            PrintSentCommandWithoutOpCodeChecksum(DataMessage, "Debug MSG 4");
        }
	}
}
