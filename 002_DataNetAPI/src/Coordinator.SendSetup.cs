/*
 * Builds and sends the byte frames that configure a logger's recording, alarm thresholds and
 * comment, set up one external sensor, or ask a device for status, contact data, address,
 * calibration or a beep. Each sender either starts from the list returned by
 * CreateEndDeviceBasicCommandByteList or hands the whole job to SendBasicCommandByteList. It
 * appends its payload in a fixed field order, lets AddLengthAndCRC finish the frame and passes it
 * to SerialPortM.WriteData. Multi-byte numbers are written high byte first.
 * SettingsFile.DataNetAPISettings.ProtocolVersion decides whether a pre-alarm delay is included
 * and how far the comment is padded, so that setting must match what the receiver expects.
 */
using CFR;
using DataNetBase;
using SysInfo;
using DataNetBase.Devices;
using DataNetBase.Sensors;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace DataNetAPI
{
    public partial class Coordinator
    {
        #region Sending data

        /// <summary>
        /// Sends a setup frame that restarts the logger with the settings already held in
        /// DataNetDeviceInfo, not values from CommandP, and forces an immediate start. Sensor slots
        /// 0 and 1 are read directly, so SensorInfoList needs at least two entries or the index
        /// exception is rethrown.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        void SendDataLoggerRunAsSetupCommand(CommandParameters CommandP)
        {
            try
            {
                List<Byte> LogList = CreateEndDeviceBasicCommandByteList(CommandP);
                // A null list means no frame is built for this device, and the method returns
                // without sending or logging anything.
                if (LogList == null)
                {
                    return;//abbruch wenn io logger (hack)
                }
                // For the listed device families the first byte of the basic list is replaced with
                // a type code; any other type keeps the byte set by
                // CreateEndDeviceBasicCommandByteList.
                if (CommandP.DataNetDeviceInfo.DeviceType == DeviceTypeEnum.DNL910 ||
                    CommandP.DataNetDeviceInfo.DeviceType == DeviceTypeEnum.DNL920 ||
                    CommandP.DataNetDeviceInfo.DeviceType == DeviceTypeEnum.DNL910PA ||
                    CommandP.DataNetDeviceInfo.DeviceType == DeviceTypeEnum.DNL920PA ||
                    CommandP.DataNetDeviceInfo.DeviceType == DeviceTypeEnum.USB910 ||
                    CommandP.DataNetDeviceInfo.DeviceType == DeviceTypeEnum.USB920)
                    LogList[0] = 0x41;//Text "A" Two Sensor Logger with extern sensors
                else if (CommandP.DataNetDeviceInfo.DeviceType == DeviceTypeEnum.DNL810)
                    LogList[0] = 0xC1;//Text "Á" ext Dual sensor
                else if (CommandP.DataNetDeviceInfo.DeviceType == DeviceTypeEnum.DNL808)
                    LogList[0] = 0xB2;//Text "¤" PT100/100RH
                else if (CommandP.DataNetDeviceInfo.DeviceType == DeviceTypeEnum.DNL804)
                    LogList[0] = 0xB3;//Text "¦" mobilog RH
                // Stamps the frame with the PC's local time via DateTime2Hex, ahead of the mode
                // byte.
                DateTime2Hex(LogList, System.DateTime.Now);

                // Keeps the stored mode bits but forces the LogNow start mode and clears the three
                // other start-mode flags, so the logger starts at once whatever start condition
                // was saved.
                byte iMode = (byte)(CommandP.DataNetDeviceInfo.LoggerMode | (Byte)DataLoggerModeMaskEnum.StartMode.LogNow);
                iMode = (byte)(iMode & ~(Byte)DataLoggerModeMaskEnum.StartMode.StartButton); // just to be sure
                iMode = (byte)(iMode & ~(Byte)DataLoggerModeMaskEnum.StartMode.Alarm700); // just to be sure
                iMode = (byte)(iMode & ~(Byte)DataLoggerModeMaskEnum.StartMode.StopAt700); // just to be sure

                LogList.Add(iMode);
                // The interval is split high byte first, so 600 gives 2 then 88. Values above
                // 65535 lose their upper bits in the byte casts.
                LogList.Add((Byte)(CommandP.DataNetDeviceInfo.TimeBetweenSamples / 256));
                LogList.Add((Byte)(CommandP.DataNetDeviceInfo.TimeBetweenSamples % 256));
                LogList.Add(CommandP.DataNetDeviceInfo.NumberOfSamplesBetweenTransmissions);
                LogList.Add(CommandP.DataNetDeviceInfo.NumberOfSamplesToAverage);
                LogList.Add(CommandP.DataNetDeviceInfo.InternalSensorsStatus);
                
                // set sensor alarm flags
                Byte TempInfo = 0;
                // Bits 0-3 carry sensor 0's high alarm, high warning, low warning and low alarm
                // enables, and bits 4-7 the same for sensor 1. With sensor 0 high and low alarm
                // plus sensor 1 high warning on, the byte is 1+8+32 = 41.
                if (CommandP.DataNetDeviceInfo.SensorInfoList[0].ActiveHighAlarm)
                    TempInfo += 1; // bit 0
                if (CommandP.DataNetDeviceInfo.SensorInfoList[0].ActiveHighWarning)
                    TempInfo += 2; // bit 1
                if (CommandP.DataNetDeviceInfo.SensorInfoList[0].ActiveLowWarning)
                    TempInfo += 4; // bit 2
                if (CommandP.DataNetDeviceInfo.SensorInfoList[0].ActiveLowAlarm)
                    TempInfo += 8; // bit 3
                if (CommandP.DataNetDeviceInfo.SensorInfoList[1].ActiveHighAlarm)
                    TempInfo += 16; // bit 4
                if (CommandP.DataNetDeviceInfo.SensorInfoList[1].ActiveHighWarning)
                    TempInfo += 32; // bit 5
                if (CommandP.DataNetDeviceInfo.SensorInfoList[1].ActiveLowWarning)
                    TempInfo += 64; // bit 6
                if (CommandP.DataNetDeviceInfo.SensorInfoList[1].ActiveLowAlarm)
                    TempInfo += 128; // bit 7
                LogList.Add(TempInfo);

                // The frame carries the alarm delay, then the pre-alarm delay only from protocol
                // 1.38 on, then the alarm duration, each as two bytes high first. With an older
                // protocol the frame is two bytes shorter and every later field moves forward.
                LogList.Add((Byte)(CommandP.DataNetDeviceInfo.AlarmDelay / 256));
                LogList.Add((Byte)(CommandP.DataNetDeviceInfo.AlarmDelay % 256));

                if (SettingsFile.DataNetAPISettings.ProtocolVersion >= 1.38)
                {
                    LogList.Add((Byte)(CommandP.DataNetDeviceInfo.PreAlarmDelay / 256));
                    LogList.Add((Byte)(CommandP.DataNetDeviceInfo.PreAlarmDelay % 256));
                }

                LogList.Add((Byte)(CommandP.DataNetDeviceInfo.AlarmDuration / 256));
                LogList.Add((Byte)(CommandP.DataNetDeviceInfo.AlarmDuration % 256));

                // Temp
                UInt16 DigitalValue;
                // Each threshold is converted to the sensor's raw 16-bit reading by
                // GetDigitalValueFromSensorValue and sent high byte first. The order here is high
                // alarm, high warning, low alarm, low warning, unlike the flag byte, which puts
                // low warning before low alarm.
                DigitalValue = CommandP.DataNetDeviceInfo.SensorInfoList[0].GetDigitalValueFromSensorValue(CommandP.DataNetDeviceInfo.SensorInfoList[0].HighAlarmValue);
                LogList.Add((Byte)(DigitalValue / 256));
                LogList.Add((Byte)(DigitalValue % 256));
                DigitalValue = CommandP.DataNetDeviceInfo.SensorInfoList[0].GetDigitalValueFromSensorValue(CommandP.DataNetDeviceInfo.SensorInfoList[0].HighWarningValue);
                LogList.Add((Byte)(DigitalValue / 256));
                LogList.Add((Byte)(DigitalValue % 256));
                DigitalValue = CommandP.DataNetDeviceInfo.SensorInfoList[0].GetDigitalValueFromSensorValue(CommandP.DataNetDeviceInfo.SensorInfoList[0].LowAlarmValue);
                LogList.Add((Byte)(DigitalValue / 256));
                LogList.Add((Byte)(DigitalValue % 256));
                DigitalValue = CommandP.DataNetDeviceInfo.SensorInfoList[0].GetDigitalValueFromSensorValue(CommandP.DataNetDeviceInfo.SensorInfoList[0].LowWarningValue);
                LogList.Add((Byte)(DigitalValue / 256));
                LogList.Add((Byte)(DigitalValue % 256));

                // RH
                DigitalValue = CommandP.DataNetDeviceInfo.SensorInfoList[1].GetDigitalValueFromSensorValue(CommandP.DataNetDeviceInfo.SensorInfoList[1].HighAlarmValue);
                LogList.Add((Byte)(DigitalValue / 256));
                LogList.Add((Byte)(DigitalValue % 256));
                DigitalValue = CommandP.DataNetDeviceInfo.SensorInfoList[1].GetDigitalValueFromSensorValue(CommandP.DataNetDeviceInfo.SensorInfoList[1].HighWarningValue);
                LogList.Add((Byte)(DigitalValue / 256));
                LogList.Add((Byte)(DigitalValue % 256));
                DigitalValue = CommandP.DataNetDeviceInfo.SensorInfoList[1].GetDigitalValueFromSensorValue(CommandP.DataNetDeviceInfo.SensorInfoList[1].LowAlarmValue);
                LogList.Add((Byte)(DigitalValue / 256));
                LogList.Add((Byte)(DigitalValue % 256));
                DigitalValue = CommandP.DataNetDeviceInfo.SensorInfoList[1].GetDigitalValueFromSensorValue(CommandP.DataNetDeviceInfo.SensorInfoList[1].LowWarningValue);
                LogList.Add((Byte)(DigitalValue / 256));
                LogList.Add((Byte)(DigitalValue % 256));

                // DebugCnt counts the comment characters written and is reused below as the
                // padding start, so its value must carry over from the comment loop.
                short DebugCnt = 0;

                if (CommandP.DataNetDeviceInfo.Comment != null)
                {
                    // Each character becomes one byte; Convert.ToByte throws OverflowException for
                    // a character above 255, and that exception leaves the method through the
                    // catch.
                    while (DebugCnt < CommandP.DataNetDeviceInfo.Comment.Length)
                    {
                        LogList.Add(Convert.ToByte(CommandP.DataNetDeviceInfo.Comment[DebugCnt]));
                        DebugCnt++;
                    }

                }

                //fill comment with empty strings until byte 25 then configure Logger Modes
                if (SettingsFile.DataNetAPISettings.ProtocolVersion >= 1.38)
                {
                    // Pads with spaces (32) up to DataNetDevice.COMMENT_SIZE from protocol 1.38,
                    // and otherwise up to 25 characters. A comment already at or past the limit
                    // gets no padding and is sent at its full length.
                    for (; DebugCnt < DataNetDevice.COMMENT_SIZE; DebugCnt++)
                        LogList.Add(32);
                }
                else
                {
                    for (; DebugCnt < 25; DebugCnt++)
                        LogList.Add(32);
                }
                // LoggerMode2 and then the setup signature close the payload, after the padded
                // comment.
                LogList.Add(CommandP.DataNetDeviceInfo.LoggerMode2);

                LogList.Add(CommandP.SetupSignature);

                // Runs once the payload is complete and before the list goes to the serial port.
                AddLengthAndCRC(LogList);
                WriteToLog("Run as Logger Setup");
                SerialPortM.WriteData(LogList);
            }
            catch (Exception Exc)
            {
                throw Exc;
            }
        }

        /// <summary>
        /// Sends a logger setup built from the values in CommandP. For a RunLogger command the
        /// alarm enables and limits are first copied from DataNetDeviceInfo into CommandP,
        /// replacing what the caller set; other op codes use CommandP's values as given. The
        /// threshold conversion always uses DataNetDeviceInfo's sensor objects.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        void SendDataLoggerSetupCommand(CommandParameters CommandP)
        {
            try
            {
                List<Byte> LogList = CreateEndDeviceBasicCommandByteList(CommandP);
                if (LogList == null)
                    return;//abbruch wenn io logger (hack)

                // Offset picks the sensor slot used for temperature: slot 2 on a DNL808, slot 0
                // otherwise. Humidity always uses slot 1.
                int Offset;
                if (CommandP.DataNetDeviceInfo.DeviceType == DeviceTypeEnum.DNL808)
                    Offset = 2;  //bei Pt100 internal sensors at index 2
                else
                    Offset = 0;

                DateTime2Hex(LogList, System.DateTime.Now);

                // Here the time stamp is written before the first byte is replaced, and the first
                // byte changes only for RunLogger commands.
                if (CommandP.CommandOpCode == OpCodeEnum.RunLogger)
                {
                    if (CommandP.DataNetDeviceInfo.DeviceType == DeviceTypeEnum.DNL910 ||
                        CommandP.DataNetDeviceInfo.DeviceType == DeviceTypeEnum.DNL920 ||
                        CommandP.DataNetDeviceInfo.DeviceType == DeviceTypeEnum.DNL910PA ||
                        CommandP.DataNetDeviceInfo.DeviceType == DeviceTypeEnum.DNL920PA ||
                        CommandP.DataNetDeviceInfo.DeviceType == DeviceTypeEnum.USB910 ||
                        CommandP.DataNetDeviceInfo.DeviceType == DeviceTypeEnum.USB920)
                        LogList[0] = 0x41;//Text "A" Two Sensor Logger with extern sensors
                    else if (CommandP.DataNetDeviceInfo.DeviceType == DeviceTypeEnum.DNL810)
                        LogList[0] = 0xC1;//Text "Á" ext Dual sensor
                    else if (CommandP.DataNetDeviceInfo.DeviceType == DeviceTypeEnum.DNL808)
                        LogList[0] = 0xB2;//Text "¤" PT100/100RH

                    // From here on CommandP holds the device's stored alarm enables and limits,
                    // and the fields below read them from CommandP.
                    CommandP.InternalTemperatureActiveHighAlarm = CommandP.DataNetDeviceInfo.SensorInfoList[Offset].ActiveHighAlarm;
                    CommandP.InternalTemperatureActiveHighWarning = CommandP.DataNetDeviceInfo.SensorInfoList[Offset].ActiveHighWarning;
                    CommandP.InternalTemperatureActiveLowWarning = CommandP.DataNetDeviceInfo.SensorInfoList[Offset].ActiveLowWarning;
                    CommandP.InternalTemperatureActiveLowAlarm = CommandP.DataNetDeviceInfo.SensorInfoList[Offset].ActiveLowAlarm;
                    CommandP.InternalHumidityActiveHighAlarm = CommandP.DataNetDeviceInfo.SensorInfoList[1].ActiveHighAlarm;
                    CommandP.InternalHumidityActiveHighWarning = CommandP.DataNetDeviceInfo.SensorInfoList[1].ActiveHighWarning;
                    CommandP.InternalHumidityActiveLowWarning = CommandP.DataNetDeviceInfo.SensorInfoList[1].ActiveLowWarning;
                    CommandP.InternalHumidityActiveLowAlarm = CommandP.DataNetDeviceInfo.SensorInfoList[1].ActiveLowAlarm;

                    CommandP.InternalTemperatureHighAlarmValue = CommandP.DataNetDeviceInfo.SensorInfoList[Offset].HighAlarmValue;
                    CommandP.InternalTemperatureHighWarningValue = CommandP.DataNetDeviceInfo.SensorInfoList[Offset].HighWarningValue;
                    CommandP.InternalTemperatureLowWarningValue = CommandP.DataNetDeviceInfo.SensorInfoList[Offset].LowWarningValue;
                    CommandP.InternalTemperatureLowAlarmValue = CommandP.DataNetDeviceInfo.SensorInfoList[Offset].LowAlarmValue;
                    CommandP.InternalHumidityHighAlarmValue = CommandP.DataNetDeviceInfo.SensorInfoList[1].HighAlarmValue;
                    CommandP.InternalHumidityHighWarningValue = CommandP.DataNetDeviceInfo.SensorInfoList[1].HighWarningValue;
                    CommandP.InternalHumidityLowWarningValue = CommandP.DataNetDeviceInfo.SensorInfoList[1].LowWarningValue;
                    CommandP.InternalHumidityLowAlarmValue = CommandP.DataNetDeviceInfo.SensorInfoList[1].LowAlarmValue;
                }

                // DataLoggerMode goes out unchanged; unlike the run-as-setup path, no start-mode
                // bits are forced here.
                LogList.Add(CommandP.DataLoggerMode);//mode

                LogList.Add((Byte)(CommandP.TimeBetweenSamples / 256));
                LogList.Add((Byte)(CommandP.TimeBetweenSamples % 256));
                LogList.Add(CommandP.NumberOfSamplesBetweenTransmissions);
                LogList.Add(CommandP.NumberOfSamplesToAverage);
                // The two state values are added, not OR-ed, so the result equals their bitwise
                // union only while they occupy different bits.
                LogList.Add((Byte)((Byte)CommandP.InternalTemperatureState + (Byte)CommandP.InternalHumidityState));
                
                Byte TempInfo = 0;
                if (CommandP.InternalTemperatureActiveHighAlarm)
                    TempInfo += 1; // bit 0
                if (CommandP.InternalTemperatureActiveHighWarning)
                    TempInfo += 2; // bit 1
                if (CommandP.InternalTemperatureActiveLowWarning)
                    TempInfo += 4; // bit 2
                if (CommandP.InternalTemperatureActiveLowAlarm)
                    TempInfo += 8; // bit 3
                // On a DNL808 bits 4-7 stay zero whatever the humidity enables are.
                if (CommandP.DataNetDeviceInfo.DeviceType != DeviceTypeEnum.DNL808)
                {
                    if (CommandP.InternalHumidityActiveHighAlarm)
                        TempInfo += 16; // bit 4
                    if (CommandP.InternalHumidityActiveHighWarning)
                        TempInfo += 32; // bit 5
                    if (CommandP.InternalHumidityActiveLowWarning)
                        TempInfo += 64; // bit 6
                    if (CommandP.InternalHumidityActiveLowAlarm)
                        TempInfo += 128; // bit 7
                }
                LogList.Add(TempInfo);  //sensoren aktiv oder nicht

                LogList.Add((Byte)(CommandP.AlarmDelay / 256));
                LogList.Add((Byte)(CommandP.AlarmDelay % 256));

                if (SettingsFile.DataNetAPISettings.ProtocolVersion >= 1.38)
                {
                    LogList.Add((Byte)(CommandP.PreAlarmDelay / 256));
                    LogList.Add((Byte)(CommandP.PreAlarmDelay % 256));
                }

                LogList.Add((Byte)(CommandP.AlarmDuration / 256));
                LogList.Add((Byte)(CommandP.AlarmDuration % 256));

                UInt16 DigitalValue;

                DigitalValue = CommandP.DataNetDeviceInfo.SensorInfoList[Offset].GetDigitalValueFromSensorValue(CommandP.InternalTemperatureHighAlarmValue);
                LogList.Add((Byte)(DigitalValue / 256));
                LogList.Add((Byte)(DigitalValue % 256));
                DigitalValue = CommandP.DataNetDeviceInfo.SensorInfoList[Offset].GetDigitalValueFromSensorValue(CommandP.InternalTemperatureHighWarningValue);
                LogList.Add((Byte)(DigitalValue / 256));
                LogList.Add((Byte)(DigitalValue % 256));
                DigitalValue = CommandP.DataNetDeviceInfo.SensorInfoList[Offset].GetDigitalValueFromSensorValue(CommandP.InternalTemperatureLowAlarmValue);
                LogList.Add((Byte)(DigitalValue / 256));
                LogList.Add((Byte)(DigitalValue % 256));
                DigitalValue = CommandP.DataNetDeviceInfo.SensorInfoList[Offset].GetDigitalValueFromSensorValue(CommandP.InternalTemperatureLowWarningValue);
                LogList.Add((Byte)(DigitalValue / 256));
                LogList.Add((Byte)(DigitalValue % 256));

                // A DNL808 sends eight zero bytes in place of the humidity thresholds, so the
                // frame keeps the same length as for other types.
                if (CommandP.DataNetDeviceInfo.DeviceType == DeviceTypeEnum.DNL808)
                {
                    LogList.Add((Byte)(0));
                    LogList.Add((Byte)(0));
                    LogList.Add((Byte)(0));
                    LogList.Add((Byte)(0));
                    LogList.Add((Byte)(0));
                    LogList.Add((Byte)(0));
                    LogList.Add((Byte)(0));
                    LogList.Add((Byte)(0));
                }
                else
                {
                    DigitalValue = CommandP.DataNetDeviceInfo.SensorInfoList[1].GetDigitalValueFromSensorValue(CommandP.InternalHumidityHighAlarmValue);
                    LogList.Add((Byte)(DigitalValue / 256));
                    LogList.Add((Byte)(DigitalValue % 256));
                    DigitalValue = CommandP.DataNetDeviceInfo.SensorInfoList[1].GetDigitalValueFromSensorValue(CommandP.InternalHumidityHighWarningValue);
                    LogList.Add((Byte)(DigitalValue / 256));
                    LogList.Add((Byte)(DigitalValue % 256));
                    DigitalValue = CommandP.DataNetDeviceInfo.SensorInfoList[1].GetDigitalValueFromSensorValue(CommandP.InternalHumidityLowAlarmValue);
                    LogList.Add((Byte)(DigitalValue / 256));
                    LogList.Add((Byte)(DigitalValue % 256));
                    DigitalValue = CommandP.DataNetDeviceInfo.SensorInfoList[1].GetDigitalValueFromSensorValue(CommandP.InternalHumidityLowWarningValue);
                    LogList.Add((Byte)(DigitalValue / 256));
                    LogList.Add((Byte)(DigitalValue % 256));
                }

                short DebugCnt = 0;

                if (CommandP.Comment != null)
                {
                    while (DebugCnt < CommandP.Comment.Length)
                    {
                        // Characters above 255 are sent as byte 20 instead of being converted, so
                        // this loop cannot throw on wide characters.
                        if (CommandP.Comment[DebugCnt] > 255)
                            LogList.Add(20);
                        else
                            LogList.Add(Convert.ToByte(CommandP.Comment[DebugCnt]));
                        DebugCnt++;
                    }
                }

                //fill comment with empty strings until byte 25 then configure Logger Modes
                if (SettingsFile.DataNetAPISettings.ProtocolVersion >= 1.38)
                {
                    // The padding rule is the same as in the run-as-setup frame: spaces up to
                    // COMMENT_SIZE or 25, depending on the protocol version.
                    for (; DebugCnt < DataNetDevice.COMMENT_SIZE; DebugCnt++)
                        LogList.Add(32);
                }
                else
                {
                    for (; DebugCnt < 25; DebugCnt++)
                        LogList.Add(32);
                }

                // Mode 2 and the signature come from CommandP here, not from DataNetDeviceInfo.
                LogList.Add(CommandP.DataLoggerMode2);

                LogList.Add(CommandP.SetupSignature);

                AddLengthAndCRC(LogList);
                WriteToLog("Send LoggerSetup");
                SerialPortM.WriteData(LogList);
            }
            catch (Exception Exc)
            {
                throw Exc;
            }
        }
        /// <summary>
        /// Sends the configuration of one external sensor, chosen by CommandP.ExternalSensorIndex,
        /// from CommandP.SensorInfo. The frame holds the name, unit, scaling, user-defined points,
        /// alarm enables and thresholds, then the raw start and step values.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        void SendSensorSetupCommand(CommandParameters CommandP)
        {
            try
            {
                List<Byte> LogList = CreateEndDeviceBasicCommandByteList(CommandP);
                if (LogList == null)
                    return;//abbruch wenn io logger (hack)

                WriteToLog("Sensor message for Sensor: " + CommandP.SensorInfo.SensorType + "....");


                short DebugCnt = 0;

                // The first payload byte adds the sensor type minus 3 to the sensor index times 16
                // and sets bit 7 when the sensor is active. Type value 5 at index 2 gives 2 + 32 =
                // 34, or 162 when active; a sum above 255 wraps in the byte cast.
                byte iMode = (byte)((byte)CommandP.SensorInfo.SensorType - (byte)3 + (CommandP.ExternalSensorIndex) * 16);
                if (CommandP.SensorInfo.ActiveSensor) iMode = (Byte)(iMode | 0x80);

                LogList.Add(iMode);

                // The name is written one byte per character and zero-filled up to
                // SensorInformation.SENSOR_NAME_SIZE. A null name yields only zeros, and a longer
                // name is sent whole without fill.
                if (CommandP.SensorInfo.SensorName != null)
                {
                    for (DebugCnt = 0; DebugCnt < CommandP.SensorInfo.SensorName.Length; DebugCnt++)
                    {
                        LogList.Add(Convert.ToByte(CommandP.SensorInfo.SensorName[DebugCnt]));
                    }
                }
                for (; DebugCnt < SensorInformation.SENSOR_NAME_SIZE; DebugCnt++)
                {
                    LogList.Add(0);
                }

                // DebugCnt is reset so a null unit is padded with five zero bytes instead of
                // continuing from the name count.
                DebugCnt = 0;
                if (CommandP.SensorInfo.SensorUnit != null)
                {
                    for (DebugCnt = 0; DebugCnt < CommandP.SensorInfo.SensorUnit.Length; DebugCnt++)
                    {
                        LogList.Add(Convert.ToByte(CommandP.SensorInfo.SensorUnit[DebugCnt]));
                    }
                }
                for (; DebugCnt < 5; DebugCnt++)
                {
                    LogList.Add(0);
                }

                // The start value is scaled by ten to the power of the decimal point location, its
                // magnitude rounded by adding 0.5 and truncating, and sent as four bytes high
                // first with the sign in bit 7 of the top byte. With -12.5 and location 1: 125 +
                // 0.5 truncates to 125, giving 128, 0, 0, 125.
                Int64 Value64 = (Int64)(Math.Abs(CommandP.SensorInfo.StartValue * Math.Pow(10, CommandP.SensorInfo.DefinedSensorDecimalPointLocation)) + 0.5);
                iMode = (Byte)(Value64 / 256 / 256 / 256 % 256);
                if (CommandP.SensorInfo.StartValue < 0) iMode += 128;
                LogList.Add(iMode); // decpoint and sign
                LogList.Add((Byte)(Value64 / 256 / 256 % 256));
                LogList.Add((Byte)(Value64 / 256 % 256));
                LogList.Add((Byte)(Value64 % 256)); //start value

                // The step value uses the same scaling, but its sign goes to bit 3 of the top
                // byte, and the decimal location shifted left by four is added to that byte. Step
                // 0.1 at location 1 scales to 1, so the bytes are 16, 0, 0, 1.
                Value64 = (Int64)(Math.Abs(CommandP.SensorInfo.StepValue * Math.Pow(10, CommandP.SensorInfo.DefinedSensorDecimalPointLocation)) + 0.5);
                iMode = (Byte)(Value64 / 256 / 256 / 256 % 256);
                if (CommandP.SensorInfo.StepValue < 0) iMode += 8;
                iMode = (Byte)(iMode + (Byte)(CommandP.SensorInfo.DefinedSensorDecimalPointLocation << 4));  //wegen pt100
                LogList.Add(iMode); // decpoint and sign
                LogList.Add((Byte)(Value64 / 256 / 256 % 256));
                LogList.Add((Byte)(Value64 / 256 % 256));
                LogList.Add((Byte)(Value64 % 256));   // end of current resolution

                // One flag byte marks a user-defined sensor with 0x80. It is followed by the two
                // defined values, two bytes each, high first.
                if (CommandP.SensorInfo.UserDefinedSensor) iMode = 0x80; else iMode = 0;
                LogList.Add(iMode);
                LogList.Add((Byte)(CommandP.SensorInfo.DefinedFirstValue / 256));
                LogList.Add((Byte)(CommandP.SensorInfo.DefinedFirstValue % 256));
                LogList.Add((Byte)(CommandP.SensorInfo.DefinedSecondValue / 256));
                LogList.Add((Byte)(CommandP.SensorInfo.DefinedSecondValue % 256));

                UInt16 DigitalValue;

                // Only bits 0-3 are used here, in the same high alarm, high warning, low warning,
                // low alarm order as in the logger frames.
                Byte TempInfo = 0;
                if (CommandP.SensorInfo.ActiveHighAlarm)
                    TempInfo += 1; // bit 0
                if (CommandP.SensorInfo.ActiveHighWarning)
                    TempInfo += 2; // bit 1
                if (CommandP.SensorInfo.ActiveLowWarning)
                    TempInfo += 4; // bit 2
                if (CommandP.SensorInfo.ActiveLowAlarm)
                    TempInfo += 8; // bit 3
                LogList.Add(TempInfo);

                // Thresholds are converted with this sensor's own GetDigitalValueFromSensorValue
                // and sent in high alarm, high warning, low alarm, low warning order.
                DigitalValue = CommandP.SensorInfo.GetDigitalValueFromSensorValue(CommandP.SensorInfo.HighAlarmValue);
                LogList.Add((Byte)(DigitalValue / 256));
                LogList.Add((Byte)(DigitalValue % 256));
                DigitalValue = CommandP.SensorInfo.GetDigitalValueFromSensorValue(CommandP.SensorInfo.HighWarningValue);
                LogList.Add((Byte)(DigitalValue / 256));
                LogList.Add((Byte)(DigitalValue % 256));
                DigitalValue = CommandP.SensorInfo.GetDigitalValueFromSensorValue(CommandP.SensorInfo.LowAlarmValue);
                LogList.Add((Byte)(DigitalValue / 256));
                LogList.Add((Byte)(DigitalValue % 256));
                DigitalValue = CommandP.SensorInfo.GetDigitalValueFromSensorValue(CommandP.SensorInfo.LowWarningValue);
                LogList.Add((Byte)(DigitalValue / 256));
                LogList.Add((Byte)(DigitalValue % 256));


                // The start and step values are appended again in BitConverter's native form. That
                // form follows the machine's byte order, not the high-first order used above, and
                // its length depends on the values' type.
                byte[] startvalue = BitConverter.GetBytes(CommandP.SensorInfo.StartValue);
                byte[] stepvalue = BitConverter.GetBytes(CommandP.SensorInfo.StepValue);

                LogList.AddRange(startvalue);

                LogList.AddRange(stepvalue);

                AddLengthAndCRC(LogList);

                // This second log line follows the one written at the start, so each sensor setup
                // leaves two entries.
                WriteToLog("Sensor message for external sensor index: " + CommandP.ExternalSensorIndex + "....");

                bool boo = SerialPortM.WriteData(LogList);
            }
            catch (Exception Exc)
            {
                throw Exc;
            }
        }

        /// <summary>
        /// Asks a logger for its status with a payload-free frame, built and sent entirely by
        /// SendBasicCommandByteList.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        void SendDataLoggerStatusRequestCommand(CommandParameters CommandP)
        {
            bool boo = SendBasicCommandByteList(CommandP);
        }

        /// <summary>
        /// No payload is added; everything sent comes from CommandP through
        /// SendBasicCommandByteList.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        void SendRequestGSMContactInformationCommand(CommandParameters CommandP)
        {
            SendBasicCommandByteList(CommandP);
        }

        /// <summary>
        /// Like the other plain requests, this sends only what SendBasicCommandByteList builds from
        /// CommandP.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        void SendRequestDNSAddressPortCommand(CommandParameters CommandP)
        {
            SendBasicCommandByteList(CommandP);
        }

        /// <summary>
        /// Requests the status of one external sensor: the basic frame plus one byte with
        /// ExternalSensorIndex. The log line is prefixed with the device's GetLogInfoStampStr and
        /// shows the index in decimal.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        void SendSensorStatusRequestCommand(CommandParameters CommandP)
        {
            List<Byte> LogList = CreateEndDeviceBasicCommandByteList(CommandP);
            if (LogList == null)
                return;//abbruch wenn io logger (hack)

            LogList.Add(CommandP.ExternalSensorIndex);  //welcher sensor
            AddLengthAndCRC(LogList);

            WriteToLog(CommandP.DataNetDeviceInfo.GetLogInfoStampStr() + "Sensor status request for: " + CommandP.ExternalSensorIndex.ToString("D") + "....");

            bool boo = SerialPortM.WriteData(LogList);
        }

        /// <summary>
        /// Asks for one calibration message, chosen by CalibrationMessageIndex in the single
        /// payload byte. Unlike the other senders that build their own list, it writes no log line.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        void SendCalibrationDataRequestCommand(CommandParameters CommandP)
        {
            List<Byte> LogList = CreateEndDeviceBasicCommandByteList(CommandP);
            if (LogList == null)
                return;//abbruch wenn io logger (hack)

            LogList.Add(CommandP.CalibrationMessageIndex);
            AddLengthAndCRC(LogList);

            SerialPortM.WriteData(LogList);

        }

        /// <summary>
        /// Sends the beep request as a payload-free basic frame through SendBasicCommandByteList.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        void SendZigBeeBeepCommand(CommandParameters CommandP)
        {
            bool boo = SendBasicCommandByteList(CommandP);

        }
        #endregion
    }
}
