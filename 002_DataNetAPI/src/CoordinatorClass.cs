/*
 * Decodes the alarm-status nibbles in a device reply, stores each sensor's new AlarmStatus, and
 * raises SensorAlarmStatusChangedEvent with a converted sample value whenever a sensor's status
 * differs from the stored one. ByteIndex is shared with the caller by ref and is advanced past the
 * alarm bytes this method consumes, so the caller's further parsing depends on how many bytes each
 * device type uses. Sensor values come from big-endian 16-bit samples starting at SamplesByteIndex
 * and are converted by each sensor's own SensorInformation methods, with humidity compensated by
 * the inside-temperature sample. After the sensors are handled, the device-level AlarmStatus flag
 * is recomputed from the sensors decoded here, and DeviceAlarmStatusChange is called when that
 * flag flips. Exceptions are logged and swallowed.
 */
using System;
using System.IO.Ports;
using System.ComponentModel;
using DataNetBase.Devices;
using DataNetBase.Sensors;

namespace DataNetAPI
{
    public partial class Coordinator
    {
        #region Message Handling

        /// <summary>
        /// These attributes keep the method out of editor IntelliSense listings and designer
        /// browsing.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        private void UpdateAlarmStatus(DataNetDevice CurrentDataNetDeviceInfo, byte[] DataMessage, ref byte ByteIndex, DateTime AlarmTime, byte SamplesByteIndex)
        {
            // Progress marker used only by the error log. It stays 0 on the DNL808/DNL804 path,
            // becomes 1 when the inside-sensor branch starts, and becomes 2 only after the
            // humidity status has changed.
            byte bytSensor = 0;

            try
            {
                // Repeaters and devices whose StatusRun is false get no sensor update. ByteIndex
                // still moves a fixed 3 bytes, the return skips the device-level flag update, and
                // the device's AlarmStatus is left as it was.
                if (CurrentDataNetDeviceInfo.IsRepeater || CurrentDataNetDeviceInfo.StatusRun == false)
                {
                    ByteIndex += 3;
                    return;
                }

                // ORed with each decoded sensor's status after its update. Because it starts
                // false, a device whose decoded sensors are all at None ends with the flag
                // cleared.
                bool blnAlarmSet = false;
                UInt16 sUnit;
                // float.MinValue marks "no sample value" in the event and the log when
                // SamplesByteIndex is 0.
                float fltValue = float.MinValue;

                // DNL808 and DNL804 carry one alarm nibble, the high nibble, for the outside
                // temperature sensor. The low nibble of that byte is not read.
                if (CurrentDataNetDeviceInfo.DeviceType == DeviceTypeEnum.DNL808 || CurrentDataNetDeviceInfo.DeviceType == DeviceTypeEnum.DNL804)
                {
                    SensorIndexEnum bytSensorIndex = SensorIndexEnum.OutsideTemperature;
                    // The enum value doubles as the position in SensorInfoList.
                    int _bytSensorIndex = (int) bytSensorIndex;

                    // A DNL804 reply has one extra byte ahead of its alarm byte, which is skipped
                    // here. The branch therefore consumes 2 bytes for DNL804 and 1 byte for
                    // DNL808.
                    if (CurrentDataNetDeviceInfo.DeviceType == DeviceTypeEnum.DNL804)
                        ByteIndex++;

                    SensorInformation CurrentSensorInfo = CurrentDataNetDeviceInfo.SensorInfoList[_bytSensorIndex];

                    // Integer division by 0x10 takes the high nibble; for example, 0x32 gives 3,
                    // which is cast to AlarmStatusEnum. Logging and the event happen only when
                    // this differs from the stored status.
                    if (CurrentSensorInfo.AlarmStatus != (AlarmStatusEnum)(DataMessage[ByteIndex] / 0x10))
                    {
                        CurrentSensorInfo.AlarmStatus = (AlarmStatusEnum)(DataMessage[ByteIndex] / 0x10);

                        // A SamplesByteIndex of 0 means no samples were supplied, so sample data
                        // can never start at offset 0 of DataMessage.
                        if (SamplesByteIndex != 0)
                        {
                            // The sample is big-endian: bytes 0x01 then 0x2C give 0x012C = 300,
                            // which the sensor converts to its engineering value.
                            sUnit = (UInt16)((DataMessage[SamplesByteIndex] * 0x100) + DataMessage[SamplesByteIndex + 1]);
                            fltValue = CurrentSensorInfo.GetSensorValueFromDigitalValue((UInt32)sUnit, true, false);
                        }
                        else
                        {
                            fltValue = float.MinValue;
                        }

                        // The first log line records which byte changed and the new status. The
                        // second records the converted value beside the four alarm and warning
                        // thresholds.
                        string strMessage = "Alarm bit change in Byte " + ByteIndex.ToString() + " in device response for " + bytSensorIndex.ToString() + ", " + CurrentSensorInfo.SensorName + ": " + CurrentSensorInfo.AlarmStatus;
                        WriteToLog(strMessage);
                        WriteToLog("    Found sensor value: " + fltValue.ToString() + ": More - " + CurrentSensorInfo.HighAlarmValue.ToString() +
                            ", High - " + CurrentSensorInfo.HighWarningValue.ToString() + ", Low - " + CurrentSensorInfo.LowWarningValue.ToString() + ", Less - " + CurrentSensorInfo.LowAlarmValue.ToString());

                        // Handlers run synchronously and receive the device, the sensor index
                        // label, the caller's AlarmTime, the new status and the value (or
                        // float.MinValue).
                        if (SensorAlarmStatusChangedEvent != null)
                            SensorAlarmStatusChangedEvent(CurrentDataNetDeviceInfo, bytSensorIndex, AlarmTime, CurrentSensorInfo.AlarmStatus, fltValue);
                    }

                    // The status after the update is used, so a sensor that stays in alarm without
                    // changing still keeps the device flag true.
                    blnAlarmSet |= (CurrentSensorInfo.AlarmStatus != AlarmStatusEnum.None);
                    // Moves past the single alarm byte.
                    ByteIndex++;
                }
                else
                {
                    // All other device types start with one byte whose high nibble is the inside
                    // temperature and whose low nibble is the inside humidity; their samples sit
                    // at offsets 0–1 and 2–3.
                    SensorIndexEnum bytSensorIndex = SensorIndexEnum.InsideTemperature;
                    int _bytSensorIndex = (int) bytSensorIndex;
                    bytSensor = 1;
                    SensorInformation CurrentSensorInfo = CurrentDataNetDeviceInfo.SensorInfoList[_bytSensorIndex];
                    if (CurrentDataNetDeviceInfo.SensorInfoList[_bytSensorIndex].AlarmStatus != (AlarmStatusEnum)(DataMessage[ByteIndex] / 0x10))
                    {
                        CurrentDataNetDeviceInfo.SensorInfoList[_bytSensorIndex].AlarmStatus = (AlarmStatusEnum)(DataMessage[ByteIndex] / 0x10);

                        if (SamplesByteIndex != 0)
                        {
                            sUnit = (UInt16)((DataMessage[SamplesByteIndex] * 0x100) + DataMessage[SamplesByteIndex + 1]);
                            fltValue = CurrentDataNetDeviceInfo.SensorInfoList[_bytSensorIndex].GetSensorValueFromDigitalValue((UInt32)sUnit, true, false);
                        }
                        else
                        {
                            fltValue = float.MinValue;
                        }

                        string strMessage = "Alarm bit change in Byte " + ByteIndex.ToString() + " in device response for " + bytSensorIndex.ToString() + ", " + CurrentSensorInfo.SensorName + ": " + CurrentSensorInfo.AlarmStatus;
                        WriteToLog(strMessage);
                        WriteToLog("    Found sensor value: " + fltValue.ToString() + ": More - " + CurrentSensorInfo.HighAlarmValue.ToString() +
                            ", High - " + CurrentSensorInfo.HighWarningValue.ToString() + ", Low - " + CurrentSensorInfo.LowWarningValue.ToString() + ", Less - " + CurrentSensorInfo.LowAlarmValue.ToString());

                        if (SensorAlarmStatusChangedEvent != null)
                            SensorAlarmStatusChangedEvent(CurrentDataNetDeviceInfo, bytSensorIndex, AlarmTime, CurrentSensorInfo.AlarmStatus, fltValue);
                    }

                    blnAlarmSet |= (CurrentDataNetDeviceInfo.SensorInfoList[_bytSensorIndex].AlarmStatus != AlarmStatusEnum.None);

                    bytSensorIndex = SensorIndexEnum.InsideHumidity;
                    _bytSensorIndex = (int)bytSensorIndex;
                    CurrentSensorInfo = CurrentDataNetDeviceInfo.SensorInfoList[_bytSensorIndex];
                    // The mask takes the low nibble of the same byte; for example, 0x32 & 0x0f
                    // gives 2.
                    if (CurrentDataNetDeviceInfo.SensorInfoList[_bytSensorIndex].AlarmStatus != (AlarmStatusEnum)(DataMessage[ByteIndex] & 0x0f))
                    {
                        CurrentDataNetDeviceInfo.SensorInfoList[_bytSensorIndex].AlarmStatus = (AlarmStatusEnum)(DataMessage[ByteIndex] & 0x0f);

                        if (SamplesByteIndex != 0)
                        {
                            sUnit = (UInt16)((DataMessage[SamplesByteIndex] * 0x100) + DataMessage[SamplesByteIndex + 1]);
                            // Humidity compensation needs the temperature, so the sample at
                            // offsets 0–1 is converted with the InsideTemperature sensor even when
                            // the temperature status itself did not change. That temperature is
                            // then passed along with the raw humidity at offsets 2–3.
                            float fltSensorValue = CurrentDataNetDeviceInfo.SensorInfoList[(int)SensorIndexEnum.InsideTemperature].GetSensorValueFromDigitalValue((UInt32)sUnit, true, false);
                            sUnit = (UInt16)((DataMessage[SamplesByteIndex + 2] * 0x100) + DataMessage[SamplesByteIndex + 3]);
                            fltValue = CurrentDataNetDeviceInfo.SensorInfoList[_bytSensorIndex].GetCompensatedHumidityValueFromDigitalAndTemperature(sUnit, fltSensorValue);
                        }
                        else
                        {
                            fltValue = float.MinValue;
                        }

                        // Reached only when the humidity status changed, so a later exception is
                        // reported against byte 2.
                        bytSensor = 2;

                        string strMessage = "Alarm bit change in Byte " + ByteIndex.ToString() + " in device response for " + bytSensorIndex.ToString() + ", " + CurrentSensorInfo.SensorName + ": " + CurrentSensorInfo.AlarmStatus;
                        WriteToLog(strMessage);
                        WriteToLog("    Found sensor value: " + fltValue.ToString() + ": More - " + CurrentSensorInfo.HighAlarmValue.ToString() +
                            ", High - " + CurrentSensorInfo.HighWarningValue.ToString() + ", Low - " + CurrentSensorInfo.LowWarningValue.ToString() + ", Less - " + CurrentSensorInfo.LowAlarmValue.ToString());

                        if (SensorAlarmStatusChangedEvent != null)
                            SensorAlarmStatusChangedEvent(CurrentDataNetDeviceInfo, bytSensorIndex, AlarmTime, CurrentSensorInfo.AlarmStatus, fltValue);
                    }

                    blnAlarmSet |= (CurrentDataNetDeviceInfo.SensorInfoList[_bytSensorIndex].AlarmStatus != AlarmStatusEnum.None);

                    // Moves past the first alarm byte. Device types outside the 910/920 family
                    // consume only this one byte.
                    ByteIndex++;

                    // The 910/920 family, including the PA and USB types, carries two more alarm
                    // bytes for SensorInfoList slots 2 to 5. Their samples are at offsets 4 to 11,
                    // two bytes per slot in slot order.
                    if (CurrentDataNetDeviceInfo.DeviceType == DeviceTypeEnum.DNL910 ||
                        CurrentDataNetDeviceInfo.DeviceType == DeviceTypeEnum.DNL920 ||
                        CurrentDataNetDeviceInfo.DeviceType == DeviceTypeEnum.DNL910PA ||
                        CurrentDataNetDeviceInfo.DeviceType == DeviceTypeEnum.DNL920PA ||
                        CurrentDataNetDeviceInfo.DeviceType == DeviceTypeEnum.USB910 ||
                        CurrentDataNetDeviceInfo.DeviceType == DeviceTypeEnum.USB920)
                    {
                        bytSensorIndex = SensorIndexEnum.OutsideTemperature;
                        // The slot is chosen by literal position 2, while logs and the event label
                        // it OutsideTemperature. The list order and these labels must stay in
                        // step.
                        CurrentSensorInfo = CurrentDataNetDeviceInfo.SensorInfoList[2];

                        if (CurrentSensorInfo.AlarmStatus != (AlarmStatusEnum)(DataMessage[ByteIndex] / 0x10))
                        {
                            CurrentSensorInfo.AlarmStatus = (AlarmStatusEnum)(DataMessage[ByteIndex] / 0x10);

                            if (SamplesByteIndex != 0)
                            {
                                // Slot 2's sample sits at offsets 4–5 from SamplesByteIndex.
                                sUnit = (UInt16)((DataMessage[SamplesByteIndex + 4] * 0x100) + DataMessage[SamplesByteIndex + 5]);
                                fltValue = CurrentSensorInfo.GetSensorValueFromDigitalValue((UInt32)sUnit, true, false);
                            }
                            else
                            {
                                fltValue = float.MinValue;
                            }

                            WriteToLog("Alarm bit change in Byte " + ByteIndex.ToString() + " in device response for " + bytSensorIndex.ToString() + ", " + CurrentSensorInfo.SensorName + ": " + CurrentSensorInfo.AlarmStatus);
                            string strMessage = "    Found sensor value: " + fltValue.ToString() + ": More - " + CurrentSensorInfo.HighAlarmValue.ToString() +
                                ", High - " + CurrentSensorInfo.HighWarningValue.ToString() + ", Low - " + CurrentSensorInfo.LowWarningValue.ToString() + ", Less - " + CurrentSensorInfo.LowAlarmValue.ToString();
                            WriteToLog(strMessage);

                            if (SensorAlarmStatusChangedEvent != null)
                                SensorAlarmStatusChangedEvent(CurrentDataNetDeviceInfo, bytSensorIndex, AlarmTime, CurrentSensorInfo.AlarmStatus, fltValue);
                        }

                        blnAlarmSet |= (CurrentSensorInfo.AlarmStatus != AlarmStatusEnum.None);

                        // The low nibble of the second alarm byte belongs to slot 3, with its
                        // sample at offsets 6–7.
                        bytSensorIndex = SensorIndexEnum.ForecastCondition;
                        CurrentSensorInfo = CurrentDataNetDeviceInfo.SensorInfoList[3];

                        if (CurrentSensorInfo.AlarmStatus != (AlarmStatusEnum)(DataMessage[ByteIndex] & 0x0f))
                        {
                            CurrentSensorInfo.AlarmStatus = (AlarmStatusEnum)(DataMessage[ByteIndex] & 0x0f);

                            if (SamplesByteIndex != 0)
                            {
                                sUnit = (UInt16)((DataMessage[SamplesByteIndex + 6] * 0x100) + DataMessage[SamplesByteIndex + 7]);
                                fltValue = CurrentSensorInfo.GetSensorValueFromDigitalValue((UInt32)sUnit, true, false);
                            }
                            else
                            {
                                fltValue = float.MinValue;
                            }

                            string strMessage = "Alarm bit change in Byte " + ByteIndex.ToString() + " in device response for " + bytSensorIndex.ToString() + ", " + CurrentSensorInfo.SensorName + ": " + CurrentSensorInfo.AlarmStatus;
                            WriteToLog(strMessage);
                            strMessage = "    Found sensor value: " + fltValue.ToString() + ": More - " + CurrentSensorInfo.HighAlarmValue.ToString() +
                                ", High - " + CurrentSensorInfo.HighWarningValue.ToString() + ", Low - " + CurrentSensorInfo.LowWarningValue.ToString() + ", Less - " + CurrentSensorInfo.LowAlarmValue.ToString();
                            WriteToLog(strMessage);

                            if (SensorAlarmStatusChangedEvent != null)
                                SensorAlarmStatusChangedEvent(CurrentDataNetDeviceInfo, bytSensorIndex, AlarmTime, CurrentSensorInfo.AlarmStatus, fltValue);
                        }

                        blnAlarmSet |= (CurrentSensorInfo.AlarmStatus != AlarmStatusEnum.None);
                        // Moves to the third alarm byte.
                        ByteIndex++;

                        // The high nibble of the third byte belongs to slot 4, with its sample at
                        // offsets 8–9.
                        bytSensorIndex = SensorIndexEnum.Precipitation;
                        CurrentSensorInfo = CurrentDataNetDeviceInfo.SensorInfoList[4];

                        if (CurrentSensorInfo.AlarmStatus != (AlarmStatusEnum)(DataMessage[ByteIndex] / 0x10))
                        {
                            CurrentSensorInfo.AlarmStatus = (AlarmStatusEnum)(DataMessage[ByteIndex] / 0x10);

                            if (SamplesByteIndex != 0)
                            {
                                sUnit = (UInt16)((DataMessage[SamplesByteIndex + 8] * 0x100) + DataMessage[SamplesByteIndex + 9]);
                                fltValue = CurrentSensorInfo.GetSensorValueFromDigitalValue((UInt32)sUnit, true, false);
                            }
                            else
                            {
                                fltValue = float.MinValue;
                            }

                            string strMessage = "Alarm bit change in Byte " + ByteIndex.ToString() + " in device response for " + bytSensorIndex.ToString() + ", " + CurrentSensorInfo.SensorName + ": " + CurrentSensorInfo.AlarmStatus;
                            WriteToLog(strMessage);
                            strMessage = "    Found sensor value: " + fltValue.ToString() + ": More - " + CurrentSensorInfo.HighAlarmValue.ToString() +
                                ", High - " + CurrentSensorInfo.HighWarningValue.ToString() + ", Low - " + CurrentSensorInfo.LowWarningValue.ToString() + ", Less - " + CurrentSensorInfo.LowAlarmValue.ToString();
                            WriteToLog(strMessage);

                            if (SensorAlarmStatusChangedEvent != null)
                                SensorAlarmStatusChangedEvent(CurrentDataNetDeviceInfo, bytSensorIndex, AlarmTime, CurrentSensorInfo.AlarmStatus, fltValue);
                        }

                        blnAlarmSet |= (CurrentSensorInfo.AlarmStatus != AlarmStatusEnum.None);

                        // The low nibble of the third byte belongs to slot 5, with its sample at
                        // offsets 10–11.
                        bytSensorIndex = SensorIndexEnum.OverallCondition;
                        CurrentSensorInfo = CurrentDataNetDeviceInfo.SensorInfoList[5];

                        if (CurrentSensorInfo.AlarmStatus != (AlarmStatusEnum)(DataMessage[ByteIndex] & 0x0f))
                        {
                            CurrentSensorInfo.AlarmStatus = (AlarmStatusEnum)(DataMessage[ByteIndex] & 0x0f);

                            if (SamplesByteIndex != 0)
                            {
                                sUnit = (UInt16)((DataMessage[SamplesByteIndex + 10] * 0x100) + DataMessage[SamplesByteIndex + 11]);
                                fltValue = CurrentSensorInfo.GetSensorValueFromDigitalValue((UInt32)sUnit, true, false);
                            }
                            else
                            {
                                fltValue = float.MinValue;
                            }

                            string strMessage = "Alarm bit change in Byte " + ByteIndex.ToString() + " in device response for " + bytSensorIndex.ToString() + ", " + CurrentSensorInfo.SensorName + ": " + CurrentSensorInfo.AlarmStatus;
                            WriteToLog(strMessage);
                            strMessage = "    Found sensor value: " + fltValue.ToString() + ": More - " + CurrentSensorInfo.HighAlarmValue.ToString() +
                                ", High - " + CurrentSensorInfo.HighWarningValue.ToString() + ", Low - " + CurrentSensorInfo.LowWarningValue.ToString() + ", Less - " + CurrentSensorInfo.LowAlarmValue.ToString();
                            WriteToLog(strMessage);

                            if (SensorAlarmStatusChangedEvent != null)
                                SensorAlarmStatusChangedEvent(CurrentDataNetDeviceInfo, bytSensorIndex, AlarmTime, CurrentSensorInfo.AlarmStatus, fltValue);
                        }

                        blnAlarmSet |= (CurrentSensorInfo.AlarmStatus != AlarmStatusEnum.None);
                        // The 910/920 family consumes three alarm bytes in all; for example,
                        // ByteIndex 10 on entry leaves at 13.
                        ByteIndex++;
                    }
                }

                // The device-level flag and its notification change only on a flip. For example,
                // if the one alarming sensor drops to None while the others are already None, the
                // flag goes from true to false and DeviceAlarmStatusChange receives false.
                if (CurrentDataNetDeviceInfo.AlarmStatus != blnAlarmSet)
                {
                    CurrentDataNetDeviceInfo.AlarmStatus = blnAlarmSet;
                    DeviceAlarmStatusChange(CurrentDataNetDeviceInfo, blnAlarmSet);
                }
            }
            catch (Exception e)
            {
                // Any exception, such as an index past the end of DataMessage or SensorInfoList,
                // ends up here and is not rethrown. Statuses already stored and events already
                // raised remain, ByteIndex keeps the increments made before the throw because it
                // is passed by ref, and the device-level flag is not recomputed.
                DataNetBase.Devices.GenericDevice.WriteToLog("Error reading Sensors Alarms: " + e.Message);
                // bytSensor shows how far decoding had reached when the error occurred.
                WriteToLog("Error reading Sensors Alarms (byte " + bytSensor.ToString() + ")\n");

            }
        }
        #endregion
    }
}
