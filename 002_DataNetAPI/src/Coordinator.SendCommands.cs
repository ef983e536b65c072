/*
 * Builds the binary command frames that the coordinator sends over the serial port, either to
 * itself or to end devices through it. Most end-device commands start from the header returned by
 * CreateEndDeviceBasicCommandByteList. Each then appends its payload, calls AddLengthAndCRC and
 * passes the list to SerialPortM.WriteData, in that order. Direct and coordinator-level commands
 * build the list from scratch: a fixed opcode or CommandP.CommandOpCode, usually followed by a
 * message sequence from MyDeviceCommandQueueEntitiesList. Commands without a payload go through
 * SendBasicCommandByteList. Multi-byte values are written high byte first, except the network IDs
 * in InsertRouteTable.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using A;
using System.IO;
using System.Threading;
using System.Collections;
using DataNetBase.Devices;
namespace DataNetAPI
{
    public partial class Coordinator
    {
        /// <summary>
        /// Send Calibration Factors for the MiniDataNet to a DataNet Device.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        private void SendMiniDataNetCalibrationSetupCommand(CommandParameters CommandP)
        {
            // A null header means no frame can be built for this target, so the method returns
            // without logging or sending anything; the other header-based builders below follow
            // the same rule.
            List<byte> CommandByteList = CreateEndDeviceBasicCommandByteList(CommandP);
            if (CommandByteList == null)
            {
                return;
            }

            //-Calibration Factor
            if (CommandP.DataNetDeviceInfo.DeviceType == DeviceTypeEnum.DNL810)
            {
                // The DNL810 uses calibration slots 1 and 2 of the first parameter set, each as a
                // factor then a zero, high byte first. For example, a factor of 1000 is written as
                // 3, 232.
                CommandByteList.Add((byte)(CommandP.NewCalibrationParameters[0].FactorArray[1] / 256));
                CommandByteList.Add((byte)(CommandP.NewCalibrationParameters[0].FactorArray[1] % 256));
                // Zeros go through a ushort cast before the split, so both bytes come from that
                // 16-bit value. Factors are divided directly.
                ushort value = (ushort)CommandP.NewCalibrationParameters[0].ZeroArray[1];
                CommandByteList.Add((byte)(value / 256));
                CommandByteList.Add((byte)(value % 256));
                CommandByteList.Add((byte)(CommandP.NewCalibrationParameters[0].FactorArray[2] / 256));
                CommandByteList.Add((byte)(CommandP.NewCalibrationParameters[0].FactorArray[2] % 256));
                value = (ushort)CommandP.NewCalibrationParameters[0].ZeroArray[2];
                CommandByteList.Add((byte)(value / 256));
                CommandByteList.Add((byte)(value % 256));
            }
            else
            {
                // Only this branch logs the factor and zero being sent. The DNL810 branch writes
                // no value log.
                WriteToLog(A.Resources.GlobalParameters.GlobalRes.GetString("LabelSensorFactor") + CommandP.NewCalibrationParameters[0].FactorArray[0].ToString() + Environment.NewLine);
                WriteToLog(A.Resources.GlobalParameters.GlobalRes.GetString("LabelSensorZero") + CommandP.NewCalibrationParameters[0].ZeroArray[0].ToString() + Environment.NewLine);


                //-Sensor Factor 
                CommandByteList.Add((byte)(CommandP.NewCalibrationParameters[0].FactorArray[0] / 256));
                CommandByteList.Add((byte)(CommandP.NewCalibrationParameters[0].FactorArray[0] % 256));
                //-Sensor Zero
                ushort value = (ushort)CommandP.NewCalibrationParameters[0].ZeroArray[0];
                CommandByteList.Add((byte)(value / 256));
                CommandByteList.Add((byte)(value % 256));
                //-Battery Factor and zero = 0
                CommandByteList.Add((byte)0);
                CommandByteList.Add((byte)0);
                CommandByteList.Add((byte)0);
                CommandByteList.Add((byte)0);
            }
            // The length and CRC are added only after the last payload byte, and the frame is
            // written only after that. The status log line is written before sending.
            AddLengthAndCRC(CommandByteList);
            WriteToLog(A.Resources.GlobalParameters.GlobalRes.GetString("LabelNewCalibrationParameters") + Environment.NewLine);
            // The WriteData result is not checked here, and the method reports nothing back to its
            // caller.
            SerialPortM.WriteData(CommandByteList);
        }
        /// <summary>
        /// Send Calibration Data 1 Setup Command
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SendCalibrationData1SetupCommand(CommandParameters CommandP)
        {
            List<byte> CommandByteList = CreateEndDeviceBasicCommandByteList(CommandP);
            if (CommandByteList == null)
            {
                return;
            }

            //-Calibration Factor and Zero for Humidity, Temperature and average temperature only because they are common
            //-Humidity
            ushort value = (ushort)CommandP.NewCalibrationParameters[0].ZeroArray[0];
            // Humidity and temperature contribute only their zero values, taken from parameter set
            // 0. No factor is sent for either.
            CommandByteList.Add((byte)(value / 256));
            CommandByteList.Add((byte)(value % 256));
            //-Temperature
            value = (ushort)CommandP.NewCalibrationParameters[0].ZeroArray[1];
            CommandByteList.Add((byte)(value / 256));
            CommandByteList.Add((byte)(value % 256));
            //-B20k
            CommandByteList.Add((byte)(CommandP.NewCalibrationParameters[0].FactorArray[2] / 256));
            CommandByteList.Add((byte)(CommandP.NewCalibrationParameters[0].FactorArray[2] % 256));
            value = (ushort)CommandP.NewCalibrationParameters[0].ZeroArray[2];
            CommandByteList.Add((byte)(value / 256));
            CommandByteList.Add((byte)(value % 256));
            //-B1k
            CommandByteList.Add((byte)(CommandP.NewCalibrationParameters[0].FactorArray[3] / 256));
            CommandByteList.Add((byte)(CommandP.NewCalibrationParameters[0].FactorArray[3] % 256));
            // B1k has a single factor from set 0 but one zero from each of sets 0 to 3.
            // NewCalibrationParameters therefore needs at least four entries.
            for (byte i = 0; i < 4; i++)
            {
                value = (ushort)CommandP.NewCalibrationParameters[i].ZeroArray[3];
                CommandByteList.Add((byte)(value / 256));
                CommandByteList.Add((byte)(value % 256));
            }
            //-CO2 
            CommandByteList.Add((byte)(CommandP.NewCalibrationParameters[0].FactorArray[5] / 256));
            CommandByteList.Add((byte)(CommandP.NewCalibrationParameters[0].FactorArray[5] % 256));
            // CO2 follows the B1k pattern: factor index 5 from set 0, then four zeros, one from
            // each set.
            for (byte i = 0; i < 4; i++)
            {
                value = (ushort)CommandP.NewCalibrationParameters[i].ZeroArray[5];
                CommandByteList.Add((byte)(value / 256));
                CommandByteList.Add((byte)(value % 256));
            }
            //-Velocity
            for (byte i = 0; i < 4; i++)
            {
                // Velocity is the only channel that sends a separate factor for each of the four
                // sets. Index 6 is the highest index this method reads from FactorArray and
                // ZeroArray.
                CommandByteList.Add((byte)(CommandP.NewCalibrationParameters[i].FactorArray[6] / 256));
                CommandByteList.Add((byte)(CommandP.NewCalibrationParameters[i].FactorArray[6] % 256));
            }
            //-Velocity Zero
            for (byte i = 0; i < 4; i++)
            {
                value = (ushort)CommandP.NewCalibrationParameters[i].ZeroArray[6];
                CommandByteList.Add((byte)(value / 256));
                CommandByteList.Add((byte)(value % 256));
            }


            // Without this block the payload is 44 bytes: 2+2+4+2+8+2+8+8+8. Firmware 1.18 or
            // newer receives two more bytes, set 0's factor index 0, which gives 46.
            if (CommandP.DataNetDeviceInfo.FirmwareVersion >= 1.1800f)
            {
                CommandByteList.Add((byte)(CommandP.NewCalibrationParameters[0].FactorArray[0] / 256));
                CommandByteList.Add((byte)(CommandP.NewCalibrationParameters[0].FactorArray[0] % 256));
            }

            AddLengthAndCRC(CommandByteList);
            WriteToLog(A.Resources.GlobalParameters.GlobalRes.GetString("LabelNewCalibrationParameters") + Environment.NewLine);
            // The write result is stored in res but not used further.
            bool res = SerialPortM.WriteData(CommandByteList);
        }


        /// <summary>
        /// Send Calibration Data 2 Setup Command for the InClinoNet
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        private void SendCalibrationData2SetupCommand(CommandParameters CommandP)
        {
            List<byte> CommandByteList = CreateEndDeviceBasicCommandByteList(CommandP);
            if (CommandByteList == null)
            {
                return;
            }

            //-Inclinometer Factor
            CommandByteList.Add((byte)(CommandP.NewCalibrationParameters[0].FactorArray[4] / 256));
            CommandByteList.Add((byte)(CommandP.NewCalibrationParameters[0].FactorArray[4] % 256));
            //-Inclinometer Zero
            ushort value;
            for (byte i = 0; i < 4; i++)
            {
                value = (ushort)CommandP.NewCalibrationParameters[i].ZeroArray[4];
                CommandByteList.Add((byte)(value / 256));
                CommandByteList.Add((byte)(value % 256));
            }
            //Sensor 1 Signal Zero
            for (byte i = 0; i < 4; i++)
            {
                // Sensor signal zeros use ZeroArray indices 7, 8 and 9, four sets each, so every
                // ZeroArray needs at least ten entries. The payload is 2 + 8 + 24 = 34 bytes.
                value = (ushort)CommandP.NewCalibrationParameters[i].ZeroArray[7];
                CommandByteList.Add((byte)(value / 256));
                CommandByteList.Add((byte)(value % 256));
            }
            //Sensor 2 Signal Zero
            for (byte i = 0; i < 4; i++)
            {
                value = (ushort)CommandP.NewCalibrationParameters[i].ZeroArray[8];
                CommandByteList.Add((byte)(value / 256));
                CommandByteList.Add((byte)(value % 256));
            }
            //Sensor 3 Signal Zero
            for (byte i = 0; i < 4; i++)
            {
                value = (ushort)CommandP.NewCalibrationParameters[i].ZeroArray[9];
                CommandByteList.Add((byte)(value / 256));
                CommandByteList.Add((byte)(value % 256));
            }
            AddLengthAndCRC(CommandByteList);
            WriteToLog(A.Resources.GlobalParameters.GlobalRes.GetString("LabelNewCalibrationParameters") + Environment.NewLine);
            bool res = SerialPortM.WriteData(CommandByteList);
        }




        /// <summary>
        /// Send Download All Data Command
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SendDownloadAllDataCommand(CommandParameters CommandP)
        {
            // No payload is needed, so SendBasicCommandByteList builds and sends the whole frame.
            bool res = SendBasicCommandByteList(CommandP);
        }
        /// <summary>
        /// Send Download Unsent Data Command
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SendDownloadUnsentDataCommand(CommandParameters CommandP)
        {
            // Unlike the other basic commands, this one passes a one-byte extra list holding
            // CommandP.MessageSequence.
            List<byte> CommandByteList = new List<byte>();
            CommandByteList.Add(CommandP.MessageSequence);
            bool res = SendBasicCommandByteList(CommandP, CommandByteList);
        }
        /// <summary>
        /// Send Cancel Download Command
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SendCancelDownloadCommand(CommandParameters CommandP)
        {
            bool res = SendBasicCommandByteList(CommandP);
        }
        /// <summary>
        /// Encode Serial Number
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void EncodeSerialNumber(UInt32 SerialNumber, List<byte> CommandByteList)
        {
            // Packs the serial number as four bytes, two decimal digits per byte (packed BCD),
            // most significant pair first. Only eight decimal digits fit. A value of 100,000,000
            // or more makes the first pair exceed 99, and that byte no longer holds two BCD
            // digits.
            UInt32 tempSN = SerialNumber;
            int loopDivisor = 1000000;
            UInt32 tempValue, tempEncodedValue;
            for (int i = 0; i < 4; i++)
            {
                // Walking the divisor through 1000000, 10000, 100 and 1 takes two digits at a
                // time. For example, 12345678 gives 12, 34, 56 and 78, which are written as 0x12,
                // 0x34, 0x56 and 0x78.
                tempValue = tempSN / ((UInt32)loopDivisor);
                // The tens digit goes into the high nibble and the units digit into the low
                // nibble. For example, 56 gives 5*16+6 = 0x56.
                tempEncodedValue = (tempValue / 10) * 16;
                tempEncodedValue = tempEncodedValue + (tempValue % 10);
                CommandByteList.Add((byte)tempEncodedValue);
                // Removes the pair just written, so the next pass sees only the lower digits.
                tempSN = tempSN % ((UInt32)loopDivisor);
                loopDivisor = loopDivisor / 100;
            }
        }
        /// <summary>
        /// Send Set Serial Number Command
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SendSetSerialNumberCommand(CommandParameters CommandP)
        {
            List<byte> CommandByteList = CreateEndDeviceBasicCommandByteList(CommandP);
            if (CommandByteList == null)
            {
                return;
            }
            // The four BCD bytes follow the end-device header directly.
            EncodeSerialNumber(CommandP.SerialNumber, CommandByteList);
            AddLengthAndCRC(CommandByteList);
            // The frame is logged with the serial number message before it is written to the port.
            PrintSentCommandToBuffer(CommandByteList, A.Resources.Messages.DataNetMessages.GetString("MessageNewSerialNumber") + Environment.NewLine);
            SerialPortM.WriteData(CommandByteList);
        }

        /// <summary>
        /// Send Reset Alarm Command
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        private void SendResetAlarmCommand(CommandParameters CommandP)
        {
            bool res = SendBasicCommandByteList(CommandP);
        }
        /// <summary>
        /// Send Save Calibration Data as Factory Default Command
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        private void SendSaveCalibrationDataAsFactoryDefaultCommand(CommandParameters CommandP)
        {
            bool res = SendBasicCommandByteList(CommandP);
        }



        /// <summary>
        /// Send Restore Factory Default Calibration Data Command
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SendRestoreFactoryDefaultCalibrationDataCommand(CommandParameters CommandP)
        {
            bool res = SendBasicCommandByteList(CommandP);
        }
        /// <summary>
        /// Send File Upload Packet Command
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SendFileUploadPacketCommand(CommandParameters CommandP)
        {
            List<byte> CommandByteList = CreateEndDeviceBasicCommandByteList(CommandP);
            if (CommandByteList == null)
            {
                return;
            }

            // Each packet carries at most 64 firmware bytes from StartPacketIndex. The last packet
            // is cut at the array end. For example, a 200-byte array with start 192 ends at
            // min(256, 200) = 200, so 8 bytes are sent.
            int EndPacketIndex = Math.Min(CommandP.StartPacketIndex + 64, CommandP.FirmwareDataArray.Length);
            // The first payload byte is the number of data bytes in this packet, 1 to 64 when
            // StartPacketIndex is inside the array.
            CommandByteList.Add((byte)(EndPacketIndex - CommandP.StartPacketIndex));
            // Firmware above 1.3 takes a three-byte memory address, and older firmware takes two.
            // For example, address 0x012345 is sent as 0x01, 0x23, 0x45 on newer firmware and as
            // 0x23, 0x45 on older.
            if (CommandP.DataNetDeviceInfo.FirmwareVersion > 1.3)
            {
                CommandByteList.Add((byte)(CommandP.MemoryAddress / 256 / 256));
            }
            // The byte cast keeps only the low eight bits. For example, 0x012345 / 256 = 0x123
            // becomes 0x23.
            CommandByteList.Add((byte)(CommandP.MemoryAddress / 256));
            CommandByteList.Add((byte)(CommandP.MemoryAddress % 256));

            // The data bytes are copied unchanged after the address, in array order.
            for (int i = CommandP.StartPacketIndex; i < EndPacketIndex; i++)
            {
                CommandByteList.Add(CommandP.FirmwareDataArray[i]);
            }
            AddLengthAndCRC(CommandByteList);
            SerialPortM.WriteData(CommandByteList);
        }
        /// <summary>
        /// Send Direct File Upload Packet Command
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        private void SendDirectFileUploadPacketCommand(CommandParameters CommandP)
        {
            // The direct variant has no end-device header. It starts with CommandP.CommandOpCode
            // and CommandP.MessageSequence and otherwise uses the same packet size and address
            // layout as SendFileUploadPacketCommand.
            List<byte> CommandByteList = new List<byte>();

            int EndPacketIndex = Math.Min(CommandP.StartPacketIndex + 64, CommandP.FirmwareDataArray.Length);
            CommandByteList.Add((byte)CommandP.CommandOpCode);
            CommandByteList.Add(CommandP.MessageSequence);
            if (CommandP.DataNetDeviceInfo.FirmwareVersion > 1.3)
            {
                CommandByteList.Add((byte)(CommandP.MemoryAddress / 256 / 256));
            }
            CommandByteList.Add((byte)(CommandP.MemoryAddress / 256));
            CommandByteList.Add((byte)(CommandP.MemoryAddress % 256));

            for (int i = CommandP.StartPacketIndex; i < EndPacketIndex; i++)
            {
                CommandByteList.Add(CommandP.FirmwareDataArray[i]);
            }
            AddLengthAndCRC(CommandByteList);
            bool res = SerialPortM.WriteData(CommandByteList);
        }
        /// <summary>
        /// Send Direct Start Bootload Process Command
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        private void SendDirectStartBootloadProcessCommand(CommandParameters CommandP)
        {
            List<byte> CommandByteList = new List<byte>();

            // Only the opcode and the caller's sequence byte are sent, with no payload.
            CommandByteList.Add((byte)CommandP.CommandOpCode);
            CommandByteList.Add(CommandP.MessageSequence);
            AddLengthAndCRC(CommandByteList);
            SerialPortM.WriteData(CommandByteList);
        }

        /// <summary>
        /// Send Lock Unlock Network 
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        private void SendLockUnlockNetworkCommand(CommandParameters CommandP)
        { 
            List<byte> CommandByteList = new List<byte>();
            // The lock flag is 0 to lock and 0xFF to unlock. Unlike most frames here, the new
            // message sequence comes after the flag, not straight after the opcode.
            CommandByteList.Add((byte)0x92);
            if (CommandP.LockNetwork)
            {
                CommandByteList.Add(0);//-Lock
            }
            else
            {
                CommandByteList.Add(0xFF);//-Unlock
            }
            // A fresh sequence number is drawn here, and CommandP.MessageSequence is not used.
            CommandByteList.Add(MyDeviceCommandQueueEntitiesList.GetNewMessageSequence());
            AddLengthAndCRC(CommandByteList);
            SerialPortM.WriteData(CommandByteList);
        }

        /// <summary>
        /// Send Request Leaveing Netwotk
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        private void SendRequestLeaveNetworkCommand(CommandParameters CommandP)
        {
            bool res = SendBasicCommandByteList(CommandP);
        }
        /// <summary>
        /// Send Start Bootload Process Command
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SendStartBootloadProcessCommand(CommandParameters CommandP)
        {
            bool res = SendBasicCommandByteList(CommandP);
        }
        /// <summary>
        /// Send Direct Start Stack Bootload Process Command
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SendDirectStartStackBootloadProcessCommand(CommandParameters CommandP)
        {
            List<byte> CommandByteList = new List<byte>();

            CommandByteList.Add((byte)CommandP.CommandOpCode);
            CommandByteList.Add(CommandP.MessageSequence);
            // The block count is sent as 16 bits, high byte first. For example, 300 blocks are
            // sent as 1, 44.
            CommandByteList.Add((byte)(CommandP.NumberOfDataBlocks / 256));
            CommandByteList.Add((byte)(CommandP.NumberOfDataBlocks % 256));
            AddLengthAndCRC(CommandByteList);
            SerialPortM.WriteData(CommandByteList);
        }

        /// <summary>
        /// Send Start Stack Bootload Process Command
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        private void SendStartStackBootloadProcessCommand(CommandParameters CommandP)
        {
            List<byte> CommandByteList = CreateEndDeviceBasicCommandByteList(CommandP);
            if (CommandByteList == null)
            {
                return;
            }
            // Same block-count layout as the direct variant, but placed after the end-device
            // header.
            CommandByteList.Add((byte)(CommandP.NumberOfDataBlocks / 256));
            CommandByteList.Add((byte)(CommandP.NumberOfDataBlocks % 256));
            AddLengthAndCRC(CommandByteList);
            bool res = SerialPortM.WriteData(CommandByteList);
        }

        /// <summary>
        /// Send Form New Network Command
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SendFormNewNetworkCommand(CommandParameters CommandP)
        {
            List<byte> CommandByteList = new List<byte>();
            CommandByteList.Add((byte)0x14);
            // The new sequence number is stored back into CommandP, so the caller's parameter
            // object holds the value that was sent.
            CommandP.MessageSequence = MyDeviceCommandQueueEntitiesList.GetNewMessageSequence();
            CommandByteList.Add(CommandP.MessageSequence);
            AddLengthAndCRC(CommandByteList);
            bool res = SerialPortM.WriteData(CommandByteList);
        }
        /// <summary>
        /// Send PC Shutdown MSG Command
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        internal void SendPCShutDownMSGCommand()
        {
            // Nothing is sent when no USB device is known, or when it is not one of the three
            // listed types.
            if (USBConnectedDeviceInfo != null)
            {
                if (USBConnectedDeviceInfo.DeviceType == DeviceTypeEnum.ZigBeeCoordinator || USBConnectedDeviceInfo.DeviceType == DeviceTypeEnum.USB910 || USBConnectedDeviceInfo.DeviceType == DeviceTypeEnum.USB920)
                {
                    List<byte> CommandByteList = new List<byte>();
                    CommandByteList.Add((byte)0x15);
                    CommandByteList.Add(MyDeviceCommandQueueEntitiesList.GetNewMessageSequence());
                    AddLengthAndCRC(CommandByteList);
                    SerialPortM.WriteData(CommandByteList);
                }
            }
        }
        /// <summary>
        /// Send PC Hello MSG Command
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void SendPCHelloMSGCommand()
        {
            List<byte> CommandByteList = new List<byte>();
            // The hello frame is just an opcode and a new sequence number. The write result is
            // ignored.
            CommandByteList.Add((byte)0x11);
            CommandByteList.Add(MyDeviceCommandQueueEntitiesList.GetNewMessageSequence());
            AddLengthAndCRC(CommandByteList);
            bool res1 = SerialPortM.WriteData(CommandByteList);
        }
        /// <summary>
        /// Send Stop Logging Session Command
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        private void SendStopLoggerCommand(CommandParameters CommandP)
        {
            bool res = SendBasicCommandByteList(CommandP);
        }
        /// <summary>
        /// Send Ask Children For Device Found
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        private void SendAskChildrenForDeviceFoundCommand(CommandParameters CommandP)
        {
            bool res = SendBasicCommandByteList(CommandP);
        }
        /// <summary>
        /// Send Ask Repeater For Children Table
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        private void SendAskRepeaterForChildrenTableCommand(CommandParameters CommandP)
        {
            bool res = SendBasicCommandByteList(CommandP);
        }

        /// <summary>
        /// Send Run Logging Session Command
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        private void SendRunLoggerCommand(CommandParameters CommandP)
        {
            // Running a logger is sent as a data-logger run-as-setup command with the same
            // parameters.
            SendDataLoggerRunAsSetupCommand(CommandP);
        }



        /// <summary>
        /// Send MiniDataNet Start Signal Test Command
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        private void SendMiniDataNetStartSignalTestCommand(CommandParameters CommandP)
        {
            bool res = SendBasicCommandByteList(CommandP);
        }
        /// <summary>
        /// Send Request Repeater Transmission Level Test Command
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        private void SendRequestRepeaterTransmissionLevelTestCommand(CommandParameters CommandP)
        {
            List<byte> CommandByteList = CreateEndDeviceBasicCommandByteList(CommandP);
            if (CommandByteList == null)
            {
                return;
            }
            // One mode byte follows the header, taken as given from CommandP.
            CommandByteList.Add(CommandP.RepeaterTransmissionLevelTestMode);
            AddLengthAndCRC(CommandByteList);
            PrintSentCommandToBuffer(CommandByteList, A.Resources.Messages.DataNetMessages.GetString("MessageRequestRepeaterTransmissionLevelTest") + Environment.NewLine);
            bool res = SerialPortM.WriteData(CommandByteList);
        }

        /// <summary>
        /// Send Extra Developping Actions Commands
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        private void SendExtraDeveloppingActionsCommand(CommandParameters CommandP)
        {
            List<byte> CommandByteList = CreateEndDeviceBasicCommandByteList(CommandP);
            if (CommandByteList == null)
            {
                return;
            }
            // The single payload byte is passed through from CommandP.GeneralUsedByte unchanged.
            CommandByteList.Add(CommandP.GeneralUsedByte);
            AddLengthAndCRC(CommandByteList);
            PrintSentCommandToBuffer(CommandByteList, A.Resources.Messages.DataNetMessages.GetString("MessageExtraDeveloppingCommand") + Environment.NewLine);
            bool res = SerialPortM.WriteData(CommandByteList);
        }
        /// <summary>
        /// Send Refresh Network Routing Tables
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        private void SendRefreshNetworkRoutingTablesCommand(CommandParameters CommandP)
        {
            List<byte> CommandByteList = new List<byte>();
            // The frame is the opcode, a new sequence, and the current local time as encoded by
            // DateTime2Hex, plus an optional flag byte.
            CommandByteList.Add((byte)149);
            CommandByteList.Add(MyDeviceCommandQueueEntitiesList.GetNewMessageSequence());
            DateTime2Hex(CommandByteList, DateTime.Now);
            //-Only send AllowManualOperation if the USB Coordinator firmware is superior than 1.82
            if (USBConnectedDeviceInfo != null)
            {
                // The flag byte is added only when the USB device is known and its firmware is
                // above 1.82. Otherwise the frame ends after the time.
                if (USBConnectedDeviceInfo.FirmwareVersion > 1.82)
                {
                    // The flag is inverted: 0 when manual operation is allowed, 1 when it is not.
                    if (AllowManualOperation)
                    {
                        CommandByteList.Add(0x0);
                    }
                    else
                    {
                        CommandByteList.Add(0x1);
                    }
                }
            }
            AddLengthAndCRC(CommandByteList);
            PrintSentCommandToBuffer(CommandByteList, A.Resources.Messages.DataNetMessages.GetString("MessageRefreshNetworkRoutingTables") + Environment.NewLine);
            bool res = SerialPortM.WriteData(CommandByteList);
        }

        /// <summary>
        /// Send Clock Message
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void SendClockMessage()
        {
            List<byte> CommandByteList = new List<byte>();
            // The clock frame has no message sequence byte. The time follows the opcode directly.
            CommandByteList.Add((byte)24);
            DateTime2Hex(CommandByteList, DateTime.Now);
            //-Only send CFRMode if the USB Coordinator firmware is superior than 1.82
            if (USBConnectedDeviceInfo != null)
            {
                if (USBConnectedDeviceInfo.FirmwareVersion > 1.82)
                {
                    // Unlike the routing-table flag, this one is not inverted: CFR mode on sends
                    // 1.
                    if (SettingsFile.BaseSettings.CFRMode)
                    {
                        CommandByteList.Add(0x1);
                    }
                    else
                    {
                        CommandByteList.Add(0x0);
                    }
                }
            }

            AddLengthAndCRC(CommandByteList);
            SerialPortM.WriteData(CommandByteList);
        }




        /// <summary>
        /// Send Set Coordinator Serial Number Command
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        private void SendSetCoordinatorSerialNumberCommand(CommandParameters CommandP)
        {
            List<byte> CommandByteList = new List<byte>();
            CommandByteList.Add((byte)23);
            // After the opcode and sequence come the four BCD serial bytes, then the comment bytes
            // from AddCommentToList.
            CommandByteList.Add(MyDeviceCommandQueueEntitiesList.GetNewMessageSequence());
            EncodeSerialNumber(CommandP.SerialNumber, CommandByteList);
            AddCommentToList(CommandByteList, CommandP.Comment);
            AddLengthAndCRC(CommandByteList);
            bool res = SerialPortM.WriteData(CommandByteList);
        }

        /// <summary>
        /// Add Comment to List In ASCII format
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        private void AddCommentToList(List<byte> CommandByteList, string Comment)
        {

            // TotalCommentBytes is shared by both loops, so padding starts where the characters
            // ended. A null comment writes no characters and, on newer protocols, pads from zero.
            int TotalCommentBytes = 0;
            if (Comment != null)
            {
                for (TotalCommentBytes = 0; TotalCommentBytes < Comment.Length; TotalCommentBytes++)
                {
                    // Characters above 255 are replaced with byte 20. Every other character fits
                    // in a byte, so Convert.ToByte succeeds.
                    if (Comment[TotalCommentBytes] > 255)
                    {
                        CommandByteList.Add((byte)20);
                    }
                    else
                    {
                        CommandByteList.Add(Convert.ToByte(Comment[TotalCommentBytes]));
                    }
                }
            }
            // Padding is added only when ProtocolVersion is 1.38 or higher, and uses space bytes.
            // A comment longer than COMMENT_SIZE is not cut; all its characters are written and no
            // padding follows.
            if (SettingsFile.DataNetAPISettings.ProtocolVersion >= 1.38)
            {
                //-Pad to 22 bytes for latest versions
                for (; TotalCommentBytes < DataNetDevice.COMMENT_SIZE; TotalCommentBytes++)
                {
                    CommandByteList.Add((byte)32);
                }
            }
        }

        /// <summary>
        /// Send Set DNS Address Port Command
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        private void SendSetDNSAddressPortCommand(CommandParameters CommandP)
        {
            List<byte> CommandByteList = new List<byte>();
            CommandByteList.Add((byte)0x1A);
            CommandByteList.Add(MyDeviceCommandQueueEntitiesList.GetNewMessageSequence());
            // The port is sent as 16 bits, high byte first. For example, 8080 is sent as 31, 144.
            CommandByteList.Add((byte)(CommandP.PortNumber / 256));
            CommandByteList.Add((byte)(CommandP.PortNumber % 256));

            // Each string is sent as a length byte followed by one byte per character, with the
            // byte cast keeping each character's low eight bits. Both DNSString and APNString must
            // be non-null.
            CommandByteList.Add((byte)(CommandP.DNSString.Length));
            for (int i = 0; i < CommandP.DNSString.Length; i++)
            {
                CommandByteList.Add((byte)CommandP.DNSString[i]);
            }
            CommandByteList.Add((byte)(CommandP.APNString.Length));
            for (int i = 0; i < CommandP.APNString.Length; i++)
            {
                CommandByteList.Add((byte)CommandP.APNString[i]);
            }
            AddLengthAndCRC(CommandByteList);
            PrintSentCommandToBuffer(CommandByteList, A.Resources.Messages.DataNetMessages.GetString("MessageSetDNSAddress") + Environment.NewLine);
            SerialPortM.WriteData(CommandByteList);
        }

        /// <summary>
        /// Send Set GSM Contact Information Command
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        private void SendSetGSMContactInformationCommand(CommandParameters CommandP)
        {
            // Parameters that are not GSMContactsCommandParameters are dropped silently, and no
            // frame is sent.
            if (!(CommandP is GSMContactsCommandParameters))
            {
                return;
            }
            GSMContactsCommandParameters MyCommandP = (GSMContactsCommandParameters)CommandP;

            List<byte> CommandByteList = CreateEndDeviceBasicCommandByteList(CommandP);
            if (CommandByteList == null)
            {
                return;
            }

            // Always writes exactly two contact slots. A slot with a number is a length byte and
            // then the characters. A missing list, a missing entry or an empty number is written
            // as a single 0 byte.
            for (int i = 0; i < 2; i++)
            {
                if (MyCommandP.ContactInfoList != null)
                {
                    if (i < MyCommandP.ContactInfoList.Count)
                    {
                        if (MyCommandP.ContactInfoList[i].PhoneNumber.Length > 0)
                        {
                            if (MyCommandP.ContactInfoList[i].PhoneNumber[0] != '+')
                            {
                                // A number without a leading '+' gets one added, and the length
                                // counts it. For example, "4412345" is sent with length 8, then
                                // '+', then the seven digits.
                                CommandByteList.Add((byte)(MyCommandP.ContactInfoList[i].PhoneNumber.Length + 1));
                                CommandByteList.Add((byte)('+'));
                            }
                            else
                            {
                                CommandByteList.Add((byte)(MyCommandP.ContactInfoList[i].PhoneNumber.Length));
                            }
                            for (int j = 0; j < MyCommandP.ContactInfoList[i].PhoneNumber.Length; j++)
                            {
                                CommandByteList.Add((byte)MyCommandP.ContactInfoList[i].PhoneNumber[j]);
                            }
                        }
                        else
                        {
                            CommandByteList.Add((byte)(0x00));
                        }
                        continue;
                    }
                }
                // Reached when the list is null or has fewer entries than this slot index; the
                // slot is written as a single 0 byte.
                CommandByteList.Add((byte)(0x00));
            }

            AddLengthAndCRC(CommandByteList);
            PrintSentCommandToBuffer(CommandByteList, A.Resources.Messages.DataNetMessages.GetString("MessageSendSetGSMContactCommand") + Environment.NewLine);
            SerialPortM.WriteData(CommandByteList);
        }


        /// <summary>
        /// Send Keep GSM Connection Alive Command
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        private void SendKeepGSMConnectionAliveCommand(CommandParameters CommandP)
        {
            // Without device info the method returns and nothing is sent.
            if (CommandP.DataNetDeviceInfo == null)
            {
                return;
            }
            List<byte> CommandByteList = new List<byte>();

            // Opcode and sequence come from CommandP, with no header and no payload.
            CommandByteList.Add((byte)CommandP.CommandOpCode);
            CommandByteList.Add(CommandP.MessageSequence);
            AddLengthAndCRC(CommandByteList);
            SerialPortM.WriteData(CommandByteList); //-Do not change, always tell the gateway to stay connected
        }

        /// <summary>
        /// Send External Alarm Status
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        private void SendExternalAlarmStatusCommand(CommandParameters CommandP)
        {
            List<byte> CommandByteList = new List<byte>();
            CommandByteList.Add((byte)25);
            CommandByteList.Add(MyDeviceCommandQueueEntitiesList.GetNewMessageSequence());
            // The alarm status is sent as a single byte: 1 when active, 0 when not.
            if (CommandP.ExternalAlarmStatus)
            {
                CommandByteList.Add(0x1);
            }
            else
            {
                CommandByteList.Add(0x0);
            }
            AddLengthAndCRC(CommandByteList);
            SerialPortM.WriteData(CommandByteList);
        }

        /// <summary>
        /// Send Enable Disable Logger Router Mode command
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        private void SendEnableDisableLoggerRouterModeCommand(CommandParameters CommandP)
        {
            List<byte> CommandByteList = CreateEndDeviceBasicCommandByteList(CommandP);
            if (CommandByteList == null)
            {
                return;
            }
            // The router-mode flag is 1 to enable and 0 to disable, placed after the end-device
            // header.
            if (CommandP.Enable)
            {
                CommandByteList.Add(0x1);
            }
            else
            {
                CommandByteList.Add(0x0);
            }
            AddLengthAndCRC(CommandByteList);
            PrintSentCommandToBuffer(CommandByteList, A.Resources.Messages.DataNetMessages.GetString("MessageEnableDisableLoggerRouterCommand") + Environment.NewLine);
            bool res = SerialPortM.WriteData(CommandByteList);
        }

        /// <summary>
        /// Send Change Device Type Command
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        private void SendChangeDeviceTypeCommand(CommandParameters CommandP)
        {
            List<byte> CommandByteList = new List<byte>();
            CommandByteList.Add((byte)76);
            CommandByteList.Add(MyDeviceCommandQueueEntitiesList.GetNewMessageSequence());
            // The wanted device type byte is sent as given, after the opcode and a new sequence.
            CommandByteList.Add(CommandP.WantedDeviceType);
            AddLengthAndCRC(CommandByteList);
            PrintSentCommandToBuffer(CommandByteList, A.Resources.Messages.DataNetMessages.GetString("MessageChangeDeviceTypeCommand") + Environment.NewLine);
            SerialPortM.WriteData(CommandByteList);
        }

        /// <summary>
        /// Sends Acknowledge Message to Coordinator
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        private void SendAck()
        {
            List<byte> CommandByteList = new List<byte>();
            // The acknowledge frame is just the opcode and a new sequence number.
            CommandByteList.Add((byte)49);
            CommandByteList.Add(MyDeviceCommandQueueEntitiesList.GetNewMessageSequence());
            AddLengthAndCRC(CommandByteList);
            SerialPortM.WriteData(CommandByteList);
        }

        /// <summary>
        /// Insert Route Table
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        private bool InsertRouteTable(DataNetDevice DataNetDeviceInfo, ref List<byte> CommandByteList)
        {
            // MYTRY records the last step reached, so the catch block can log where the exception
            // occurred.
            int MYTRY = 0;
            try
            {
                DataNetDevice ParentDevice = DataNetDeviceInfo.ParentDataNetDeviceInfo;
                // Remembers the list length before the route is added. This marks where the hop
                // count belongs if the walk is abandoned.
                int TotalBytePos = CommandByteList.Count;
                int LoopProtector = 0;
                List<byte> RouteTableBytes = new List<byte>();

                MYTRY = 1;
                // Walks up the parent chain and stops at the coordinator or at a device with no
                // parent. The coordinator itself is never written into the route.
                while (ParentDevice != null && ParentDevice.DeviceType != DeviceTypeEnum.ZigBeeCoordinator)
                {
                    MYTRY = 2;
                    // Each hop's NetworkID is written low byte first, unlike the high-byte-first
                    // values elsewhere in this file. For example, ID 0x1234 is written as 0x34,
                    // 0x12.
                    RouteTableBytes.Add((byte)(ParentDevice.NetworkID % 256));
                    MYTRY = 3;
                    RouteTableBytes.Add((byte)(ParentDevice.NetworkID / 256));
                    MYTRY = 4;
                    ParentDevice = ParentDevice.ParentDataNetDeviceInfo;
                    MYTRY = 5;
                    LoopProtector++;
                    MYTRY = 6;
                    //-To avoid an infinite loop
                    if (LoopProtector > 10)
                    {                       
                        MYTRY = 7;
                        MYTRY = 8;
                        // The guard trips on the eleventh parent that is not the coordinator, so
                        // at most ten hops fit. A 0 hop count is inserted, none of the collected
                        // IDs are added, and the route is logged before returning false.
                        CommandByteList.Insert(TotalBytePos, (byte)0);
                        MYTRY = 9;
                        WriteToLog(A.Resources.Messages.DataNetMessages.GetString("MessageInfiniteLoopDetectedInDataBuffer") + DataNetDeviceInfo.GetLogInfoStampStr() + Environment.NewLine);
                        MYTRY = 91;
                        PrintTableRoute(DataNetDeviceInfo);                       
                        MYTRY = 10;
                        return false;
                    }
                }
                MYTRY = 11;
                // The hop count is half the collected bytes. For example, one repeater between the
                // device and the coordinator gives count 1, followed by its two ID bytes.
                CommandByteList.Add((byte)(RouteTableBytes.Count / 2));
                MYTRY = 12;
                CommandByteList.AddRange(RouteTableBytes);
                MYTRY = 13;
            }
            catch (Exception ex)
            {
                // The exception is logged with the step number and message. Any bytes already
                // added to CommandByteList stay in place.
                WriteToLog(A.Resources.Messages.DataNetMessages.GetString("MessageErrorInsertRouteTable") + MYTRY.ToString() + " " + ex.Message);
            }
            // False is returned only when the depth guard trips.
            return true;
        }       
    }
}
