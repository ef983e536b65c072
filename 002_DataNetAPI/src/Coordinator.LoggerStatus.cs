/*
 * Decodes three kinds of reply frames from network devices: a data logger status frame, a GSM
 * phone-number frame and a frame carrying a port, DNS address and APN. Each handler calls
 * AnalyzeShortHeader to find the sending device and the payload start. It sends the
 * acknowledgement, then walks the payload with one byte-sized cursor that every read advances, so
 * fields must be consumed in exactly the order the device sends them. Decoded values go into the
 * DataNetDevice, or into the TCPToComDevice entry matched by the device serial number. When the
 * device's current queued command is the matching request, AnswerReceived is called.
 * GetStringFromDataMessage is the length-prefixed string reader shared by the two GSM handlers.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using DataNetBase;
using DataNetBase.Communication;
using DataNetBase.Devices;
using DataNetBase.Sensors;

namespace DataNetAPI
{
    #region Coordinator class definition

    public partial class Coordinator
    {
        #region ZigBeeDataLoggerStatusFunc function definition

        /// <summary>
        /// Analyzes the zigbee data logger information, which is received from the data logger device.
        /// The information contains the basic settings of the data logger, and also
        /// the alarm and warning levels of the device.
        /// </summary>
        /// <param name="DataMessage">The byte array that was sent from the zigbee device.</param>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        private void ZigBeeDataLoggerStatusFunc(byte[] DataMessage)
        {
            // Any exception, such as an index running past the end of a short frame, is caught and
            // thrown again, so the caller sees every parsing failure.
            try
            {
                // The cursor is a byte, so every field this parser reads must lie within the first
                // 256 bytes of the message.
                byte CurrentIndex;
                DataNetDevice DataLoggerDevice = AnalyzeShortHeader(DataMessage, out CurrentIndex);
                // The acknowledgement is sent before the device is checked for null, so it goes
                // out even when no matching device is found.
                SendAckAndSetRouteTableCommand(DataLoggerDevice);

                if (DataLoggerDevice != null)
                {

                    WriteToLog(DataLoggerDevice.GetLogInfoStampStr() + "is analyzing the zigbee data logger information");
                    DateTime date;
                    // The first four payload bytes form a timestamp, and the four post-increments
                    // move the cursor past it.
                    Hex2DateTime(DataMessage[CurrentIndex++], DataMessage[CurrentIndex++],
                                DataMessage[CurrentIndex++], DataMessage[CurrentIndex++], out date);

                    // UpdateLoggerMode is called right after the byte is stored, so it works on
                    // the freshly received mode.
                    DataLoggerDevice.LoggerMode = DataMessage[CurrentIndex++];
                    UpdateLoggerMode(DataLoggerDevice);
                    DataLoggerDevice.LoggerMode2 = DataMessage[CurrentIndex++];
                    // The LoggerMode2 byte is always consumed, but firmware older than 2.0 has it
                    // forced to 0 before UpdateLoggerMode2 runs.
                    if (DataLoggerDevice.FirmwareVersion < 2.0f)
                        DataLoggerDevice.LoggerMode2 = 0;
                    UpdateLoggerMode2(DataLoggerDevice);

                    // The setup signature byte sits in the frame for every firmware, and older
                    // firmware only skips it, so the offsets of all later fields stay the same.
                    if (DataLoggerDevice.FirmwareVersion >= 2.0f)
                        DataLoggerDevice.SetupSignature = DataMessage[CurrentIndex++];
                    else
                        CurrentIndex++;
                    // GetNextUShortValue advances the cursor through its ref argument. The next
                    // three fields are one byte each.
                    DataLoggerDevice.TimeBetweenSamples = GetNextUShortValue(DataMessage, ref CurrentIndex);
                    DataLoggerDevice.NumberOfSamplesBetweenTransmissions = DataMessage[CurrentIndex++];
                    DataLoggerDevice.BatteryLevel = DataMessage[CurrentIndex++];
                    DataLoggerDevice.NumberOfSamplesToAverage = DataMessage[CurrentIndex++];
                    int SensorIndex = 0;
                    byte AlarmsWarningsStatus;
                    // DNL804 has neither an internal sensor status byte nor an alarm bitmask.
                    // DNL808 reads both but maps its alarm flags to sensor 2. Every other type
                    // configures sensor 0 as internal temperature and sensor 1 as humidity.
                    if (DataLoggerDevice.DeviceType != DeviceTypeEnum.DNL804)
                    {
                        DataLoggerDevice.InternalSensorsStatus = DataMessage[CurrentIndex++];
                        if (DataLoggerDevice.DeviceType != DeviceTypeEnum.DNL808)
                        {
                            // Bit 0x02 enables the temperature sensor and bit 0x20 enables
                            // humidity. For example, a status of 0x22 activates both, while 0x02
                            // activates only temperature.
                            DataLoggerDevice.SensorInfoList[0].ActiveSensor = (DataLoggerDevice.InternalSensorsStatus & 0x02) == 0x02;
                            DataLoggerDevice.SensorInfoList[0].SensorUnit = SettingsFile.BaseSettings.GetString("TemperatureUnit");
                            // The temperature unit comes from the base settings, while the name
                            // and sensor type depend on whether the digital or the analog internal
                            // sensor exists.
                            if (DataLoggerDevice.DigitalInternalTemperatureExists)
                            {
                                DataLoggerDevice.SensorInfoList[0].SensorName = SensorInformation.SystemSensorInfoList[SensorTypeEnum.DigitalInternalTemperatureSensor].SensorName;
                                DataLoggerDevice.SensorInfoList[0].SensorType = SensorTypeEnum.DigitalInternalTemperatureSensor;
                            }
                            else
                            {
                                DataLoggerDevice.SensorInfoList[0].SensorName = SensorInformation.SystemSensorInfoList[SensorTypeEnum.AnalogInternalTemperatureSensor].SensorName;
                                DataLoggerDevice.SensorInfoList[0].SensorType = SensorTypeEnum.AnalogInternalTemperatureSensor;
                            }

                            DataLoggerDevice.SensorInfoList[1].ActiveSensor = (DataLoggerDevice.InternalSensorsStatus & 0x20) == 0x20;
                            DataLoggerDevice.SensorInfoList[1].SensorName = "Humidity";
                            DataLoggerDevice.SensorInfoList[1].SensorUnit = "%";
                            DataLoggerDevice.SensorInfoList[1].SensorType = SensorTypeEnum.HumiditySensor;
                        }

                        // The low nibble holds the flags of the sensor at SensorIndex, and the
                        // high nibble holds the humidity flags in the same order. For example,
                        // 0x51 sets the humidity low warning (0x40) and high alarm (0x10), and the
                        // main sensor high alarm (0x01).
                        AlarmsWarningsStatus = DataMessage[CurrentIndex++];
                        if (DataLoggerDevice.DeviceType == DeviceTypeEnum.DNL808)
                            SensorIndex = 2;
                        else
                        {
                            // UpdateSensorMinMax runs on each affected sensor before its alarm
                            // flags and thresholds are written.
                            bool Changes = DataLoggerDevice.SensorInfoList[1].UpdateSensorMinMax();
                            DataLoggerDevice.SensorInfoList[1].ActiveHighAlarm = (AlarmsWarningsStatus & 0x10) != 0x00;
                            DataLoggerDevice.SensorInfoList[1].ActiveHighWarning = (AlarmsWarningsStatus & 0x20) != 0x00;
                            DataLoggerDevice.SensorInfoList[1].ActiveLowWarning = (AlarmsWarningsStatus & 0x40) != 0x00;
                            DataLoggerDevice.SensorInfoList[1].ActiveLowAlarm = (AlarmsWarningsStatus & 0x80) != 0x00;
                        }
                        // SensorIndex is 2 for DNL808 and 0 otherwise, so the low-nibble flags and
                        // the first threshold block land on that sensor.
                        DataLoggerDevice.SensorInfoList[SensorIndex].UpdateSensorMinMax();
                        DataLoggerDevice.SensorInfoList[SensorIndex].ActiveHighAlarm = (AlarmsWarningsStatus & 0x01) != 0x00;
                        DataLoggerDevice.SensorInfoList[SensorIndex].ActiveHighWarning = (AlarmsWarningsStatus & 0x02) != 0x00;
                        DataLoggerDevice.SensorInfoList[SensorIndex].ActiveLowWarning = (AlarmsWarningsStatus & 0x04) != 0x00;
                        DataLoggerDevice.SensorInfoList[SensorIndex].ActiveLowAlarm = (AlarmsWarningsStatus & 0x08) != 0x00;
                    }
                    else
                        CurrentIndex += 2; //Skip this parameter since it does not exist in DNL804.

                    // Each delay is a big-endian 16-bit value. C# evaluates operands left to
                    // right, so the first byte is the high byte; for example, 0x01 then 0x2C gives
                    // 300.
                    DataLoggerDevice.AlarmDelay = (ushort)(DataMessage[CurrentIndex++] * 256 + DataMessage[CurrentIndex++]);
                    DataLoggerDevice.PreAlarmDelay = (ushort)(DataMessage[CurrentIndex++] * 256 + DataMessage[CurrentIndex++]);
                    DataLoggerDevice.AlarmDuration = (ushort)(DataMessage[CurrentIndex++] * 256 + DataMessage[CurrentIndex++]);

                    // This block is 16 bytes long for every device type. DNL804 reads 2+2 bytes
                    // and skips 12, DNL808 reads 8+2+2 bytes and skips 4, and the others read 8+8
                    // bytes, so the comment field always starts at the same relative offset.
                    if (DataLoggerDevice.DeviceType == DeviceTypeEnum.DNL804)
                    {
                        DataLoggerDevice.CalibrationParametersArray[0].FactorArray[0] = GetNextUShortValue(DataMessage, ref CurrentIndex);
                        DataLoggerDevice.CalibrationParametersArray[0].ZeroArray[0] = GetNextShortValue(DataMessage, ref CurrentIndex);
                        CurrentIndex += 12; //Skip this parameter since it does not exist in DNL804.
                    }
                    else
                    {

                        // Each threshold is a big-endian raw 16-bit reading converted by
                        // GetSensorValueFromDigitalValue. The indexer does not advance the cursor,
                        // so the explicit += 2 after each read is required. The thresholds arrive
                        // as high alarm, high warning, low alarm, low warning, which differs from
                        // the order of the bits in the bitmask.
                        DataLoggerDevice.SensorInfoList[SensorIndex].HighAlarmValue = DataLoggerDevice.SensorInfoList[SensorIndex].GetSensorValueFromDigitalValue(
                                                                                        (uint)(DataMessage[CurrentIndex] * 256 + DataMessage[CurrentIndex + 1]), true, false);
                        CurrentIndex += 2;
                        DataLoggerDevice.SensorInfoList[SensorIndex].HighWarningValue = DataLoggerDevice.SensorInfoList[SensorIndex].GetSensorValueFromDigitalValue(
                                                                                        (uint)(DataMessage[CurrentIndex] * 256 + DataMessage[CurrentIndex + 1]), true, false);
                        CurrentIndex += 2;
                        DataLoggerDevice.SensorInfoList[SensorIndex].LowAlarmValue = DataLoggerDevice.SensorInfoList[SensorIndex].GetSensorValueFromDigitalValue(
                                                                                        (uint)(DataMessage[CurrentIndex] * 256 + DataMessage[CurrentIndex + 1]), true, false);
                        CurrentIndex += 2;
                        DataLoggerDevice.SensorInfoList[SensorIndex].LowWarningValue = DataLoggerDevice.SensorInfoList[SensorIndex].GetSensorValueFromDigitalValue(
                                                                                        (uint)(DataMessage[CurrentIndex] * 256 + DataMessage[CurrentIndex + 1]), true, false);
                        CurrentIndex += 2;

                        if (DataLoggerDevice.DeviceType == DeviceTypeEnum.DNL808)
                        {
                            DataLoggerDevice.CalibrationParametersArray[0].FactorArray[0] = GetNextUShortValue(DataMessage, ref CurrentIndex);
                            DataLoggerDevice.CalibrationParametersArray[0].ZeroArray[0] = GetNextShortValue(DataMessage, ref CurrentIndex);
                            CurrentIndex += 4; //Skip this parameter since it does not exist in DNL808.
                        }
                        else
                        {
                            // The humidity thresholds follow the main sensor's four thresholds in
                            // the same order and format.
                            DataLoggerDevice.SensorInfoList[1].HighAlarmValue = DataLoggerDevice.SensorInfoList[1].GetSensorValueFromDigitalValue(
                                                                                        (uint)(DataMessage[CurrentIndex] * 256 + DataMessage[CurrentIndex + 1]), true, false);
                            CurrentIndex += 2;
                            DataLoggerDevice.SensorInfoList[1].HighWarningValue = DataLoggerDevice.SensorInfoList[1].GetSensorValueFromDigitalValue(
                                                                                        (uint)(DataMessage[CurrentIndex] * 256 + DataMessage[CurrentIndex + 1]), true, false);
                            CurrentIndex += 2;
                            DataLoggerDevice.SensorInfoList[1].LowAlarmValue = DataLoggerDevice.SensorInfoList[1].GetSensorValueFromDigitalValue(
                                                                                        (uint)(DataMessage[CurrentIndex] * 256 + DataMessage[CurrentIndex + 1]), true, false);
                            CurrentIndex += 2;
                            DataLoggerDevice.SensorInfoList[1].LowWarningValue = DataLoggerDevice.SensorInfoList[1].GetSensorValueFromDigitalValue(
                                                                                        (uint)(DataMessage[CurrentIndex] * 256 + DataMessage[CurrentIndex + 1]), true, false);
                            CurrentIndex += 2;
                        }
                    }
                    // The comment occupies exactly COMMENT_SIZE bytes. Zero bytes are dropped
                    // instead of ending the string, and each other byte becomes the char with the
                    // same code value.
                    string comment = "";
                    for (byte i = 0; i < DataNetDevice.COMMENT_SIZE; i++)
                    {
                        if (DataMessage[CurrentIndex] != 0)
                            comment += Convert.ToChar(DataMessage[CurrentIndex]);
                        CurrentIndex++;
                    }
                    comment = comment.Trim();
                    // The icon label is rewritten only when the trimmed text differs from the
                    // stored comment and both the icon box and its label exist.
                    if ((DataLoggerDevice.Comment != comment) && (DataLoggerDevice.DeviceIconBox != null) &&
                        (DataLoggerDevice.DeviceIconBox.DeviceLabel != null))
                        DataLoggerDevice.DeviceIconBox.DeviceLabelText = comment;
                    DataLoggerDevice.Comment = comment;
                    // When a status frame has already been received, the trailing alarm bytes are
                    // applied at once with the current time. Otherwise the whole frame is kept so
                    // the alarm section can be processed later.
                    if (DataLoggerDevice.ReceivedStatus == true)  //Only if data logger status is triggered.
                    {
                        UpdateAlarmStatus(DataLoggerDevice, DataMessage, ref CurrentIndex, DateTime.Now, 0);
                        // The parent's found-children count goes up only while
                        // WaitForDeviceFoundMessage is true. The flag is cleared just after, so
                        // repeated status frames do not count the same child twice.
                        if ((DataLoggerDevice.WaitForDeviceFoundMessage == true) &&
                            (DataLoggerDevice.ParentDataNetDeviceInfo != null))
                        {
                            DataLoggerDevice.ParentDataNetDeviceInfo.NumberOfChildrenThatWereFound++;
                            UpdateCurrentRefreshRepeaterIcon();
                        }
                        DataLoggerDevice.WaitForDeviceFoundMessage = false;
                        RemoveChildNetworkIDFromList(DataLoggerDevice.NetworkID);
                    }
                    else
                    {
                        // The array reference and the offset of the alarm section are stored
                        // together so the alarm section can be decoded later. The cursor then
                        // moves past the three bytes of that section.
                        DataLoggerDevice.DataLoggerStatus = DataMessage;
                        DataLoggerDevice.AlarmIndex = CurrentIndex;
                        CurrentIndex += 3;
                    }
                    if (DataLoggerDevice.DeviceIconBox != null)
                        DataLoggerDevice.DeviceIconBox.UpdateBatteryState(DataLoggerDevice.BatteryLevel, true);
                    // Repeaters are marked as received here, so their next status frame takes the
                    // immediate alarm path above.
                    if (DataLoggerDevice.IsRepeater)
                        DataLoggerDevice.ReceivedStatus = true;
                    if (DataLoggerDevice.CommandQueue != null)
                    {
                        // AnswerReceived is called only when the pending command is
                        // RequestZigBeeStatus, so an unsolicited status frame does not complete
                        // some other queued command.
                        CommandParameters CurrentCommand = DataLoggerDevice.CommandQueue.GetCurrentCommand();
                        if ((CurrentCommand != null) && (CurrentCommand.CommandOpCode == OpCodeEnum.RequestZigBeeStatus))
                            AnswerReceived(DataLoggerDevice);
                    }


                    // The battery e-mail and SMS handlers run on every status frame that reaches
                    // this point, once a handler is attached.
                    if (SendBatteryAlarmEMail != null)
                        SendBatteryAlarmEMail(DataLoggerDevice);
                    if (SendBatteryAlarmSMS != null)
                        SendBatteryAlarmSMS(DataLoggerDevice);


                }
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }
        #endregion


        #region GetStringFromDataMessage function definition

        /// <summary>
        /// Retrieves a stirng from a byte array spanned from the given index (CurrentIndex)
        /// with the specified length (StringLength). The CurrentIndex is incremented with the
        /// length.
        /// </summary>
        /// <param name="DataMessage">The complet data message that contains the string.</param>
        /// <param name="CurrentIndex">Index in the byte array that defines where the string begins.</param>
        /// <param name="StringLength">Defines the length of the string.</param>
        /// <returns>The extracted string.</returns>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        private string GetStringFromDataMessage(byte[] DataMessage, ref byte CurrentIndex, byte StringLength)
        {
            // An empty string is returned, and the cursor left unchanged, when the length is zero
            // or when the message is not strictly longer than cursor plus length. For example, a
            // 20-byte message with cursor 10 and length 10 fails the check because 20 > 20 is
            // false.
            string MyStr = "";
            if (StringLength > 0)
            {
                if (DataMessage.Length > (StringLength + CurrentIndex))
                {
                    for (byte i = 0; i < StringLength; i++)
                    {
                        // As with the logger comment, zero bytes are skipped, but the cursor still
                        // moves forward by the full length.
                        if (DataMessage[CurrentIndex] != 0)
                            MyStr += Convert.ToChar(DataMessage[CurrentIndex]);
                        CurrentIndex++;
                    }
                }
            }
            return MyStr;
        }
        #endregion


        #region GSMContactInformationFunc function definition

        /// <summary>
        /// Analyzes the phone numbers, which is received from the zigbee device.
        /// </summary>
        /// <param name="DataMessage">The byte array that was sent from the zigbee device.</param>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        private void GSMContactInformationFunc(byte[] DataMessage)
        {
            try
            {

                byte CurrentIndex;
                DataNetDevice Device = AnalyzeShortHeader(DataMessage, out CurrentIndex);
                SendAckAndSetRouteTableCommand(Device);

                if (Device != null)
                {

                    WriteToLog(Device.GetLogInfoStampStr() + "is Analyzing the phone numbers");
                    byte StringLength;
                    // The payload holds two strings, each sent as one length byte followed by that
                    // many characters.
                    StringLength = DataMessage[CurrentIndex++];
                    string phoneNumber1 = GetStringFromDataMessage(DataMessage, ref CurrentIndex, StringLength);

                    StringLength = DataMessage[CurrentIndex++];
                    string phoneNumber2 = GetStringFromDataMessage(DataMessage, ref CurrentIndex, StringLength);
                    string MessageToLog = "Phone numbers are: " + phoneNumber1 + " and " + phoneNumber2 + ".";
                    WriteToLog(MessageToLog);
                    // The GSM gateway entry is found by the device serial number. Without a match,
                    // the numbers are only logged and not stored anywhere.
                    TCPToComDevice tcpToComDevice = SettingsFile.BaseSettings.TCPToComDeviceList.GetTCPToComDevice(Device.SerialNumber);
                    if (tcpToComDevice != null)
                        tcpToComDevice.PopulatePhoneNumbers(new string[] { phoneNumber1, phoneNumber2 });
                    else
                        WriteToLog("Received error in GSMContactInformationFunc, in the section where the GPRSClient is being updated.");
                    if (Device.CommandQueue != null)
                    {
                        CommandParameters CurrentCommand = Device.CommandQueue.GetCurrentCommand();
                        // The request is completed only when the pending command is
                        // RequestGSMContactInformation.
                        if ((CurrentCommand != null) && (CurrentCommand.CommandOpCode == OpCodeEnum.RequestGSMContactInformation))
                            AnswerReceived(Device);
                    }
                }
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }
        #endregion


        #region GSMDNSAddressPortFunc function definition

        /// <summary>
        /// Analyzes the DNS server address and IP port number, which is received from the data logger device.
        /// </summary>
        /// <param name="DataMessage">The byte array that was sent from the zigbee device.</param>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        private void GSMDNSAddressPortFunc(byte[] DataMessage)
        {
            try
            {

                byte CurrentIndex;
                DataNetDevice Device = AnalyzeShortHeader(DataMessage, out CurrentIndex);
                SendAckAndSetRouteTableCommand(Device);

                if (Device != null)
                {

                    WriteToLog(Device.GetLogInfoStampStr() + "is analyzing the DNS server address and port");
                    TCPToComDevice tcpToComDevice = SettingsFile.BaseSettings.TCPToComDeviceList.GetTCPToComDevice(Device.SerialNumber);
                    if (tcpToComDevice != null)
                    {
                        // The port comes first as a big-endian 16-bit value; for example, 0x1F
                        // then 0x90 gives 8080. The DNS address and the APN follow as
                        // length-prefixed strings.
                        tcpToComDevice.DevicePort = (uint)(DataMessage[CurrentIndex++] * 256 + DataMessage[CurrentIndex++]);
                        byte StringLength = DataMessage[CurrentIndex++];
                        tcpToComDevice.DeviceDNSAddress = GetStringFromDataMessage(DataMessage, ref CurrentIndex, StringLength);

                        // The APN length byte is read at wherever the cursor ended after the DNS
                        // string.
                        StringLength = DataMessage[CurrentIndex++];
                        tcpToComDevice.DeviceAPNAddress = GetStringFromDataMessage(DataMessage, ref CurrentIndex, StringLength);
                    }
                    else
                        WriteToLog("Received error in GSMContactInformationFunc, in the section where the GPRSClient is being updated.");
                    if (Device.CommandQueue != null)
                    {
                        CommandParameters CurrentCommand = Device.CommandQueue.GetCurrentCommand();
                        // The request is completed only when the pending command is
                        // RequestDNSAddressPort. Any reply that reaches this check does so, even
                        // when no gateway entry was found to update.
                        if ((CurrentCommand != null) && (CurrentCommand.CommandOpCode == OpCodeEnum.RequestDNSAddressPort))
                            AnswerReceived(Device);
                    }
                }
            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }
        #endregion
    }
}
#endregion
