/*
 * Handles incoming device reports for the Coordinator: calibration data in three message layouts,
 * mark-on-screen requests, debug and firmware event-log dumps, and battery-level changes. Every
 * handler first parses the header with AnalyzeHeader or AnalyzeShortHeader to find the sending
 * device and the start of the payload. It then calls SendAckAndSetRouteTableCommand before
 * checking whether the device was found. Payload fields are read in wire order through a shared
 * position cursor and written into the device's CalibrationParametersArray or other device state.
 * The calibration handlers complete a pending RequestCalibrationData command through
 * AnswerReceived when the device's current queued command matches. The other handlers raise
 * events, write logs, save a maintenance log or call alarm delegates.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using DataNetBase;
using DataNetBase.Devices;

namespace DataNetAPI
{
    /// <summary>
    /// A class of the main object of the DataNet library.
    /// Through this class all software communicates with DataNet devices.
    /// </summary>
    public partial class Coordinator
    {
        /// <summary>
        /// Stores the calibration factor and zero offset from a short calibration message into the
        /// first calibration set of the sending device, then completes a pending calibration
        /// request. Which slots are written depends on the device type, so the payload layout
        /// differs between DNL810 and other devices.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void ZigBeeMiniDataNetCalibrationDataFunc(byte[] DataMessage)
        {
            byte pos;
            // AnalyzeHeader returns the device matching the message header, or null, and sets pos
            // to the first payload byte. Every GetNext call below reads from pos and advances it,
            // so the reads must stay in wire order.
            DataNetDevice dn = AnalyzeHeader(DataMessage, out pos);
            // The acknowledgement is sent before the null check, with whatever AnalyzeHeader
            // returned.
            SendAckAndSetRouteTableCommand(dn);

            if (null != dn)
            {
                // The DNL810 payload holds two factor/zero pairs for slots 1 and 2 of set 0, and
                // slot 0 is left untouched. Example: a payload F1, Z1, F2, Z2 sets
                // FactorArray[1]=F1, ZeroArray[1]=Z1, FactorArray[2]=F2 and ZeroArray[2]=Z2.
                if (DeviceTypeEnum.DNL810 == dn.DeviceType)
                {
                    dn.CalibrationParametersArray[0].FactorArray[1] = GetNextUShortValue(DataMessage, ref pos);
                    dn.CalibrationParametersArray[0].ZeroArray[1] = GetNextShortValue(DataMessage, ref pos);

                    dn.CalibrationParametersArray[0].FactorArray[2] = GetNextUShortValue(DataMessage, ref pos);
                    dn.CalibrationParametersArray[0].ZeroArray[2] = GetNextShortValue(DataMessage, ref pos);
                }
                else
                {
                    // Other devices send a single unsigned factor and a signed zero for slot 0,
                    // and each is written to the log as soon as it is parsed.
                    dn.CalibrationParametersArray[0].FactorArray[0] = GetNextUShortValue(DataMessage, ref pos);
                    WriteToLog(dn.GetLogInfoStampStr() + ", Calibration Factor Message 0 = " + dn.CalibrationParametersArray[0].FactorArray[0].ToString() + "\r\n");

                    dn.CalibrationParametersArray[0].ZeroArray[0] = GetNextShortValue(DataMessage, ref pos);
                    WriteToLog(dn.GetLogInfoStampStr() + ", Calibration Zero Message 0 = " + dn.CalibrationParametersArray[0].ZeroArray[0].ToString() + "\r\n");
                }

                // Only the current command in the device's queue is checked. This handler
                // completes any RequestCalibrationData command whatever its
                // CalibrationMessageIndex, unlike the two numbered calibration handlers.
                if (null != dn.CommandQueue)
                {
                    CommandParameters cp = dn.CommandQueue.GetCurrentCommand();
                    if (cp != null)
                    {
                        if (OpCodeEnum.RequestCalibrationData == cp.CommandOpCode)
                        {
                            AnswerReceived(dn);
                        }
                    }
                }

            }//if (null != dn)

            // The receipt line is written only for a known device, after the queue has been
            // checked.
            if (null != dn)
            {
                WriteToLog(dn.GetLogInfoStampStr() + ", Calibration data was received from node\r\n");
            }
        }//ZigBeeMiniDataNetCalibrationDataFunc(byte[] DataMessage)

        /// <summary>
        /// Parses calibration message 1, which fills several slots across all four calibration
        /// sets, CalibrationParametersArray[0..3]. Some factors are sent once and copied into all
        /// four sets, while zero offsets are sent separately for each set. The slot-0 factor is
        /// read only for firmware at or above 1.18. Message 2 is parsed by
        /// ZigBeeCalibrationData2Func.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void ZigBeeCalibrationData1Func(byte[] DataMessage)
        {
            byte pos;
            DataNetDevice dn = AnalyzeHeader(DataMessage, out pos);
            SendAckAndSetRouteTableCommand(dn);       
    
            if (null != dn)
            {
                // Slots 0 and 1 get only a zero offset in set 0, and slot 2 gets a factor and a
                // zero. Sets 1 to 3 are not written for these slots.
                dn.CalibrationParametersArray[0].ZeroArray[0] = GetNextShortValue(DataMessage, ref pos);
                dn.CalibrationParametersArray[0].ZeroArray[1] = GetNextShortValue(DataMessage, ref pos);
                dn.CalibrationParametersArray[0].FactorArray[2] = GetNextUShortValue(DataMessage, ref pos);
                dn.CalibrationParametersArray[0].ZeroArray[2] = GetNextShortValue(DataMessage, ref pos);

                // The chained assignment reads one value and stores it as FactorArray[3] in all
                // four sets. Four zeros follow, one per set in the order 0 to 3.
                dn.CalibrationParametersArray[0].FactorArray[3] = dn.CalibrationParametersArray[1].FactorArray[3] =
                   dn.CalibrationParametersArray[2].FactorArray[3] = dn.CalibrationParametersArray[3].FactorArray[3] = GetNextUShortValue(DataMessage, ref pos);
                dn.CalibrationParametersArray[0].ZeroArray[3] = GetNextShortValue(DataMessage, ref pos);
                dn.CalibrationParametersArray[1].ZeroArray[3] = GetNextShortValue(DataMessage, ref pos);
                dn.CalibrationParametersArray[2].ZeroArray[3] = GetNextShortValue(DataMessage, ref pos);
                dn.CalibrationParametersArray[3].ZeroArray[3] = GetNextShortValue(DataMessage, ref pos);

                // Slot 5 follows the same pattern: one shared factor, then four per-set zeros.
                dn.CalibrationParametersArray[0].FactorArray[5] = dn.CalibrationParametersArray[1].FactorArray[5] =
                    dn.CalibrationParametersArray[2].FactorArray[5] = dn.CalibrationParametersArray[3].FactorArray[5] = GetNextUShortValue(DataMessage, ref pos);
                dn.CalibrationParametersArray[0].ZeroArray[5] = GetNextShortValue(DataMessage, ref pos);
                dn.CalibrationParametersArray[1].ZeroArray[5] = GetNextShortValue(DataMessage, ref pos);
                dn.CalibrationParametersArray[2].ZeroArray[5] = GetNextShortValue(DataMessage, ref pos);
                dn.CalibrationParametersArray[3].ZeroArray[5] = GetNextShortValue(DataMessage, ref pos);

                // Slot 6 is different: four per-set factors come first and then four per-set
                // zeros, so this block reads eight values.
                dn.CalibrationParametersArray[0].FactorArray[6] = GetNextUShortValue(DataMessage, ref pos);
                dn.CalibrationParametersArray[1].FactorArray[6] = GetNextUShortValue(DataMessage, ref pos);
                dn.CalibrationParametersArray[2].FactorArray[6] = GetNextUShortValue(DataMessage, ref pos);
                dn.CalibrationParametersArray[3].FactorArray[6] = GetNextUShortValue(DataMessage, ref pos);
                dn.CalibrationParametersArray[0].ZeroArray[6] = GetNextShortValue(DataMessage, ref pos);
                dn.CalibrationParametersArray[1].ZeroArray[6] = GetNextShortValue(DataMessage, ref pos);
                dn.CalibrationParametersArray[2].ZeroArray[6] = GetNextShortValue(DataMessage, ref pos);
                dn.CalibrationParametersArray[3].ZeroArray[6] = GetNextShortValue(DataMessage, ref pos);

                // When FirmwareVersion is at or above 1.18, the message carries set 0's slot-0
                // factor at its end. For older firmware, FactorArray[0] keeps its previous value.
                if (dn.FirmwareVersion >= (float)1.18)
                {
                    dn.CalibrationParametersArray[0].FactorArray[0] = GetNextUShortValue(DataMessage, ref pos);
                }    

                // The request is completed only when the queued command asked for calibration
                // message 1. A message 1 that arrives while message 2 is awaited still updates the
                // arrays but leaves the command pending.
                if (null != dn.CommandQueue)
                {
                    CommandParameters cp = dn.CommandQueue.GetCurrentCommand();
                    if (null != cp)
                    {
                        if (cp.CommandOpCode == OpCodeEnum.RequestCalibrationData &&
                            cp.CalibrationMessageIndex == 1)
                        {
                            AnswerReceived(dn);
                        }
                    }
                }

                WriteToLog(dn.GetLogInfoStampStr() + ", Calibration data 1 for xdms was received from node\r\n");
            }//if (null != dn)
        }// ZigBeeCalibrationData1Func(byte[] DataMessage)

        /// <summary>
        /// Parses calibration message 2, which covers slots 4 and 7 to 9 across all four
        /// calibration sets. Only one factor is transmitted, for slot 4, and slots 7, 8 and 9 reuse
        /// it, while every slot gets four per-set zero offsets. Unlike message 1, this handler has
        /// no firmware check and writes no receipt log line.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        private void ZigBeeCalibrationData2Func(byte[] DataMessage)
        {
            byte pos;
            DataNetDevice dn = AnalyzeHeader(DataMessage, out pos);
            SendAckAndSetRouteTableCommand(dn);       
        
            if (null != dn)
            {
                // The only factor in this message is read here and stored in slot 4 of all four
                // sets.
                dn.CalibrationParametersArray[0].FactorArray[4] = dn.CalibrationParametersArray[1].FactorArray[4] =
                   dn.CalibrationParametersArray[2].FactorArray[4] = dn.CalibrationParametersArray[3].FactorArray[4] = GetNextUShortValue(DataMessage, ref pos);
                dn.CalibrationParametersArray[0].ZeroArray[4] = GetNextShortValue(DataMessage, ref pos);
                dn.CalibrationParametersArray[1].ZeroArray[4] = GetNextShortValue(DataMessage, ref pos);
                dn.CalibrationParametersArray[2].ZeroArray[4] = GetNextShortValue(DataMessage, ref pos);
                dn.CalibrationParametersArray[3].ZeroArray[4] = GetNextShortValue(DataMessage, ref pos);

                // Slot 7's factor does not come from the payload: it is copied from set 0's slot
                // 4, so only the next four zeros consume bytes. Example: if slot 4's factor parsed
                // as 1000, slots 7, 8 and 9 of every set also get 1000.
                dn.CalibrationParametersArray[0].FactorArray[7] = dn.CalibrationParametersArray[1].FactorArray[7] =
                    dn.CalibrationParametersArray[2].FactorArray[7] = dn.CalibrationParametersArray[3].FactorArray[7] =
                        dn.CalibrationParametersArray[0].FactorArray[4];
                dn.CalibrationParametersArray[0].ZeroArray[7] = GetNextShortValue(DataMessage, ref pos);
                dn.CalibrationParametersArray[1].ZeroArray[7] = GetNextShortValue(DataMessage, ref pos);
                dn.CalibrationParametersArray[2].ZeroArray[7] = GetNextShortValue(DataMessage, ref pos);
                dn.CalibrationParametersArray[3].ZeroArray[7] = GetNextShortValue(DataMessage, ref pos);

                // Slot 8 copies the slot-4 factor in the same way.
                dn.CalibrationParametersArray[0].FactorArray[8] = dn.CalibrationParametersArray[1].FactorArray[8] =
                   dn.CalibrationParametersArray[2].FactorArray[8] = dn.CalibrationParametersArray[3].FactorArray[8] =
                     dn.CalibrationParametersArray[0].FactorArray[4];
                dn.CalibrationParametersArray[0].ZeroArray[8] = GetNextShortValue(DataMessage, ref pos);
                dn.CalibrationParametersArray[1].ZeroArray[8] = GetNextShortValue(DataMessage, ref pos);
                dn.CalibrationParametersArray[2].ZeroArray[8] = GetNextShortValue(DataMessage, ref pos);
                dn.CalibrationParametersArray[3].ZeroArray[8] = GetNextShortValue(DataMessage, ref pos);

                // Slot 9 does the same. After this block the message has yielded one factor and
                // sixteen zeros.
                dn.CalibrationParametersArray[0].FactorArray[9] = dn.CalibrationParametersArray[1].FactorArray[9] =
                  dn.CalibrationParametersArray[2].FactorArray[9] = dn.CalibrationParametersArray[3].FactorArray[9] =
                     dn.CalibrationParametersArray[0].FactorArray[4];
                dn.CalibrationParametersArray[0].ZeroArray[9] = GetNextShortValue(DataMessage, ref pos);
                dn.CalibrationParametersArray[1].ZeroArray[9] = GetNextShortValue(DataMessage, ref pos);
                dn.CalibrationParametersArray[2].ZeroArray[9] = GetNextShortValue(DataMessage, ref pos);
                dn.CalibrationParametersArray[3].ZeroArray[9] = GetNextShortValue(DataMessage, ref pos);


                if (null != dn.CommandQueue)
                {
                    CommandParameters cp = dn.CommandQueue.GetCurrentCommand();
                    if (null != cp)
                    {
                        // Completes only a calibration request that is waiting for message index
                        // 2.
                        if (cp.CommandOpCode == OpCodeEnum.RequestCalibrationData &&
                            cp.CalibrationMessageIndex == 2)
                        {
                            AnswerReceived(dn);
                        }
                    }
                }
            }//if (null != dn)

        }// ZigBeeCalibrationData2Func(byte[] DataMessage)

        /// <summary>
        /// Handles a device's request to be highlighted: it marks the device online, refreshes its
        /// icon and raises MarkOnScreenEvent with the device. It uses the short header form, and
        /// the payload position is set but never read.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void ZigBeeMarkDeviceOnScreenFunc(byte[] DataMessage)
        {
            byte pos;
            DataNetDevice dn = AnalyzeShortHeader(DataMessage, out pos);
            SendAckAndSetRouteTableCommand(dn);

            if (null != dn)
            {
                // Offline is cleared before UpdateIconState, so the icon refresh sees the device
                // as online.
                dn.Offline = false;
                dn.UpdateIconState();

                if (null != MarkOnScreenEvent)
                {
                    MarkOnScreenEvent(this, new DataNetDeviceEventArgs(dn));
                }
            }

            // This second null check puts the log line after the event, so it is written once
            // subscribers have returned.
            if (null != dn)
            {
                WriteToLog(dn.GetLogInfoStampStr() + ", Mark Device On Screen message was received\r\n");
            }
        }//ZigBeeMarkDeviceOnScreenFunc(byte[] DataMessage)


        /// <summary>
        /// Function for Print Sent Command to Buffer procedure
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void ZigBeePrintErrorDebugMessage(byte[] DataMessage, string str)
        {
            // Acknowledges the sender, then passes the raw message and the caller's text to
            // PrintSentCommandToBuffer. The device that was found and the payload position are not
            // used any further here.
            byte pos;
            DataNetDevice dn = AnalyzeShortHeader(DataMessage, out pos);
            SendAckAndSetRouteTableCommand(dn);

            PrintSentCommandToBuffer(DataMessage, str);
        }//ZigBeePrintErrorDebugMessage

        /// <summary>
        /// Decodes the firmware's built-in event log from a node message into readable lines and
        /// saves them with SaveMaintenanceLog. The byte at index 1 sets how many records are
        /// decoded. Each record begins with a hex dump of its six bytes, followed by its decoded
        /// timestamp and event. Any exception, such as an index past the end of a short message, is
        /// caught and logged, and in that case nothing is saved.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void ZigBeePrintFWEventLog(byte[] DataMessage, string str)
        {
            try
            {
                byte pos;
                DataNetDevice dn = AnalyzeShortHeader(DataMessage, out pos);
                SendAckAndSetRouteTableCommand(dn);

                // Adds a line identifying the device. If the device is unknown, only the leading
                // line break is written.
                string logInfo = "\r\n";

                if (null != dn)
                {
                    logInfo += dn.Comment + ", SN " + dn.SerialNumber.ToString() + ", type " +
                        dn.DeviceType.ToString() + ", battery " + dn.GetBatteryStringForReport() +
                            ", nid " + dn.NetworkID.ToString("X") + "\r\n";
                }

                byte endPos;

                // Byte 1 sets the number of records: 251 gives 11, 252 gives 10 and 254 gives 1.
                // Any other value gives none, so only the device line is saved.
                if (DataMessage[1] == 251)
                {
                    endPos = 11;
                }
                else if (DataMessage[1] == 252)
                {
                    endPos = 10;
                }
                else if (DataMessage[1] == 254)
                {
                    endPos = 1;
                }
                else
                {
                    endPos = 0;
                }

                // The loop stops when the count is used up or when fewer than seven bytes remain
                // from pos, so a record needs at least one byte after its six. Example: with pos
                // 10 and a 17-byte message the loop runs (16 < 17), but with a 16-byte message it
                // stops.
                while ((pos + 6 < DataMessage.Length) && (endPos > 0))
                {
                    endPos--;

                    // The str parameter is reused as the per-record buffer, so the value passed in
                    // never reaches the log.
                    str = "";
                    for (int i = pos; i < pos + 6; i++)
                    {
                        str += DataMessage[i].ToString("X") + ",";
                    }
                    str += "  ";

                    // If the four timestamp bytes are all 0xFF, the whole six-byte record is
                    // skipped and no event is decoded.
                    if (DataMessage[pos] == 0xFF && DataMessage[pos + 1] == 0xFF &&
                        DataMessage[pos + 2] == 0xFF && DataMessage[pos + 3] == 0xFF)
                    {
                        str += "Time not set";
                        pos += 6;
                    }
                    else
                    {
                        // If the four timestamp bytes are all zero, only the timestamp is skipped,
                        // and the event code that follows is still decoded.
                        if (DataMessage[pos] == 0x00 && DataMessage[pos + 1] == 0x00 &&
                            DataMessage[pos + 2] == 0x00 && DataMessage[pos + 3] == 0x00)
                        {
                            str += "No previous timestamp";
                            pos += 4;
                        }
                        else
                        {
                            DateTime dt;

                            // The four pos++ arguments are evaluated left to right. They pass the
                            // timestamp bytes in message order and advance pos by 4, whether or
                            // not the conversion succeeds.
                            if (Hex2DateTime(DataMessage[pos++], DataMessage[pos++], DataMessage[pos++], DataMessage[pos++], out dt))
                            {
                                str += dt.ToString("yyyy MMMM, dd, ddd, HH:mm:ss") + "  ";
                            }
                            else
                            {
                                str += "Failed to convert timestamp  ";
                            }
                        }

                        // pos now points at the event code. Every branch below consumes the code
                        // plus one detail byte, so a decoded record always takes six bytes. Code 3
                        // is the only branch whose text ends with a line break.
                        if (DataMessage[pos] == 3)
                        {
                            str += "red configuration error" + "\r\n";
                            pos += 2;
                        }
                        else if (DataMessage[pos] == 4)
                        {
                            // The next detail byte gives the reset cause, and 255 and unmapped
                            // values are reported as invalid or unknown.
                            str += "Event: Device Boot-up ";
                            pos++;

                            if (DataMessage[pos] == 1)
                            {
                                str += "after low power reset";
                            }
                            else if (DataMessage[pos] == 2)
                            {
                                str += "after watchdog reset";
                            }
                            else if (DataMessage[pos] == 3)
                            {
                                str += "after software download";
                            }
                            else if (DataMessage[pos] == 4)
                            {
                                str += "after power on reset";
                            }
                            else if (DataMessage[pos] == 5)
                            {
                                str += "after external reset";
                            }
                            else if (DataMessage[pos] == 6)
                            {
                                str += "after reset due to software bug";
                            }
                            else if (DataMessage[pos] == 7)
                            {
                                str += "after in debug mode";
                            }
                            else if (DataMessage[pos] == 255)
                            {
                                str += "Invalid reset reason";
                            }
                            else
                            {
                                str += "Unknown";
                            }
                            pos++;
                        }
                        else if (DataMessage[pos] == 5)
                        {
                            // The detail byte gives the step at which the search failed.
                            str += "Event: Search Error ";
                            pos++;
                            if (DataMessage[pos] == 1)
                            {
                                str += "during init process";
                            }
                            else if (DataMessage[pos] == 2)
                            {
                                str += "during green's channel selection";
                            }
                            else if (DataMessage[pos] == 3)
                            {
                                str += "during search flow";
                            }
                            else if (DataMessage[pos] == 4)
                            {
                                str += "during init search process after receiving left search app call";
                            }
                            else if (DataMessage[pos] == 5)
                            {
                                str += "while trying to join a new network";
                            }
                            else if (DataMessage[pos] == 6)
                            {
                                str += "after receiving left search app call";
                            }
                            else if (DataMessage[pos] == 7)
                            {
                                str += "while receiving left search app call";
                            }
                            else if (DataMessage[pos] == 8)
                            {
                                str += "while trying to repeat sending a message";
                            }
                            else if (DataMessage[pos] == 9)
                            {
                                str += "during lost network process";
                            }
                            else
                            {
                                str += "Unknown";
                            }
                            pos++;
                        }
                        else if (DataMessage[pos] == 6)
                        {
                            // The detail byte gives the network-error context, and 255 is reported
                            // as invalid.
                            str += "Event: Network Error ";
                            pos++;

                            if (DataMessage[pos] == 1)
                            {
                                str += "during repeater update";
                            }
                            else if (DataMessage[pos] == 2)
                            {
                                str += "during green's channel selection";
                            }
                            else if (DataMessage[pos] == 3)
                            {
                                str += "after resetting radio";
                            }
                            else if (DataMessage[pos] == 255)
                            {
                                str += "Invalid network error";
                            }
                            else
                            {
                                str += "Unknown";
                            }
                            pos++;
                        }
                        else if (DataMessage[pos] == 7)
                        {
                            str += "Event: Type 7 Error ";
                            pos++;

                            if (DataMessage[pos] == 1)
                            {
                                str += "reason 1";
                            }
                            else if (DataMessage[pos] == 2)
                            {
                                str += "reason 2";
                            }
                            else if (DataMessage[pos] == 3)
                            {
                                str += "reason 3";
                            }
                            else
                            {
                                str += "Unknown";
                            }
                            pos++;
                        }
                        else if (DataMessage[pos] == 8)
                        {
                            str += "Event: Type 8 Error";
                            pos += 2;
                        }
                        else
                        {
                            str += "Unknown Node Error";
                            pos += 2;
                        }
                    }

                    // Records are joined with no separator, except where a branch adds its own
                    // line break.
                    logInfo += str;
                }// while

                // Reached only if every record decoded without an exception.
                SaveMaintenanceLog(logInfo);
            }//try
            catch (Exception e)
            {
                // The exception message is logged and the partially built log is discarded.
                DataNetDevice.WriteToLog("Print FW builtin log: error occured " + e.Message);
            }
        }//ZigBeePrintFWEventLog

        /// <summary>
        /// Records a new battery level reported by a device and refreshes its icon. It then raises
        /// BatteryLevelChangedEvent and calls the optional email and SMS alarm delegates. This runs
        /// only for a known device whose ReceivedStatus is set; otherwise the message is
        /// acknowledged and then ignored.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void ZigBeeBatteryLevelChangedFunc(byte[] DataMessage)
        {
            byte pos;
            DataNetDevice dn = AnalyzeShortHeader(DataMessage, out pos);
            SendAckAndSetRouteTableCommand(dn);

            // ReceivedStatus gates the whole update, including clearing Offline.
            if (null != dn && dn.ReceivedStatus)
            {
                dn.Offline = false;

                if (null != dn.DeviceIconBox)
                {
                    // This refresh runs with the previous BatteryLevel, before the new byte is
                    // stored. The second refresh, after the event, uses the new value.
                    dn.DeviceIconBox.UpdateBatteryState(dn.BatteryLevel, true);
                }

                // The new level is a single payload byte that follows the short header.
                dn.BatteryLevel = DataMessage[pos++];

                // Subscribers see the new level, because it is stored before the event is raised.
                if (null != BatteryLevelChangedEvent)
                {
                    BatteryLevelChangedEvent(this, new DataNetDeviceEventArgs(dn));
                }

                if (null != dn.DeviceIconBox)
                {
                    dn.DeviceIconBox.UpdateBatteryState(dn.BatteryLevel, true);
                }

                WriteToLog(dn.GetLogInfoStampStr() + ", Battery Level Changed to " + dn.BatteryLevel.ToString() + "\r\n");

                // This method applies no threshold: both alarm delegates are called on every
                // reported level change for a device that passed the check.
                if (null != SendBatteryAlarmEMail)
                {
                    SendBatteryAlarmEMail(dn);
                }

                if (null != SendBatteryAlarmSMS)
                {
                    SendBatteryAlarmSMS(dn);
                }
            }//if (null != dn && dn.ReceivedStatus)
        }//ZigBeeBatteryLevelChangedFunc
    }//public partial class Coordinator
}//namespace DataNetAPI
