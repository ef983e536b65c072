/*
 * Decodes two kinds of incoming device messages; both read the short header and acknowledge the
 * sender first, and both log each step through WriteToLog. The sensor status handler parses one
 * external sensor's type, name, unit, scaling and alarm thresholds into slots 2 to 5 of the
 * device, registers it as a defined sensor and completes a matching status request. The data
 * handler checks that the device has reported its status and, for downloads, that the message
 * belongs to the current download command. It then walks records of timestamped samples, converts
 * each active sensor's raw value, appends it to that sensor's history, and raises
 * DeviceDataArrivedEvent once for the whole message.
 */
using System;
using DataNetBase.Communication;
using System.ComponentModel;



namespace DataNetAPI
{
    public partial class Coordinator
    {
        #region Private Methods
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        private void ZigBeeSensorStatusFunc(byte[] DataMessage)
        {
            try
            {
                // AnalyzeShortHeader sets index to the first byte after the header. Every read
                // below advances it, so the order of the field reads must follow the message
                // layout.
                byte index;
                DataNetDevice device = AnalyzeShortHeader(DataMessage, out index);
                // The acknowledgement is sent before the null check, so it goes out even when the
                // header matches no known device.
                SendAckAndSetRouteTableCommand(device);
                if (device == null)
                    return;

                // Bits 4 to 6 give the external sensor number. For example, 0xA5 gives 0x20 / 16 =
                // 2. Bit 7 is the active flag and bits 0 to 3 are the type, both read below.
                byte sensorIndex = (byte)((DataMessage[index] & 0x70) / 16);
                WriteToLog(device.GetLogInfoStampStr() + A.cb09d2970b05760a4a0d6530aeb33f471.c5630e6076528ee55953960262aae22c0(10610) + sensorIndex.ToString(A.cb09d2970b05760a4a0d6530aeb33f471.c5630e6076528ee55953960262aae22c0(10725)) + A.cb09d2970b05760a4a0d6530aeb33f471.c5630e6076528ee55953960262aae22c0(2655));
                // Sensor numbers 4 to 7 are logged and then ignored.
                if (sensorIndex > 3)
                    return;

                // External sensors 0 to 3 live in SensorInfoList slots 2 to 5, so the 2 from the
                // example lands in slot 4.
                sensorIndex += 2;
                DataNetBase.Sensors.SensorInformation sensor = device.SensorInfoList[sensorIndex];
                // Type codes are offset by 3, so the 5 from 0xA5 becomes enum value 8.
                sensor.SensorType = (DataNetBase.Sensors.SensorTypeEnum)((DataMessage[index] & 0x0F) + 3);
                sensor.ActiveSensor = (DataMessage[index] & 0x80) != 0;
                // DNL804 sensors are treated as active whatever the flag says.
                if (device.DeviceType == DeviceTypeEnum.DNL804)
                    sensor.ActiveSensor = true;
                index++;

                sensor.SensorName = "";
                // This is a fixed-width field of SENSOR_NAME_SIZE bytes. Zero bytes are dropped
                // rather than ending the string, and index always advances by the full width; the
                // unit field below works the same way.
                for (byte i = 0; i < DataNetBase.Sensors.SensorInformation.SENSOR_NAME_SIZE; i++)
                {
                    if (DataMessage[index] != 0)
                        sensor.SensorName += Convert.ToChar(DataMessage[index]);
                    index++;
                }

                sensor.SensorUnit = "";
                for (byte i = 0; i < DataNetBase.Sensors.SensorInformation.SENSOR_UNIT_SIZE; i++)
                {
                    if (DataMessage[index] != 0)
                        sensor.SensorUnit += Convert.ToChar(DataMessage[index]);
                    index++;
                }

                // The value is a 31-bit big-endian magnitude with its sign in bit 7 of the first
                // byte; bytes 80 00 01 2C give -300.
                sensor.StartValue = (DataMessage[index] & 0x7F) * 256 * 256 * 256 + DataMessage[index + 1] * 256 * 256 + DataMessage[index + 2] * 256 + DataMessage[index + 3];
                if ((DataMessage[index] & 0x80) != 0)
                    sensor.StartValue *= -1f;
                index += 4;

                // The upper nibble holds the number of decimal places. The step value uses only
                // the low three bits of this byte plus the next three bytes, with bit 3 as its
                // sign.
                sensor.DefinedSensorDecimalPointLocation = (byte)(DataMessage[index] / 16);
                sensor.StepValue = (float)((DataMessage[index] & 0x07) * 256 * 256 * 256 + DataMessage[index + 1] * 256 * 256 + DataMessage[index + 2] * 256 + DataMessage[index + 3]);
                if ((DataMessage[index] & 0x08) != 0)
                    sensor.StepValue *= -1f;
                index += 4;

                // With one decimal place, the -300 above becomes -30.0.
                sensor.StartValue = (float)(sensor.StartValue / Math.Pow(10d, sensor.DefinedSensorDecimalPointLocation));
                sensor.StepValue = (float)(sensor.StepValue / Math.Pow(10d, sensor.DefinedSensorDecimalPointLocation));

                // Only bit 7 of this byte is used.
                sensor.UserDefinedSensor = (DataMessage[index++] & 0x80) != 0;
                sensor.DefinedFirstValue = GetNextUShortValue(DataMessage, ref index);
                sensor.DefinedSecondValue = GetNextUShortValue(DataMessage, ref index);

                // Bits 0 to 3 flag high alarm, high warning, low warning and low alarm, so 0x05
                // enables the high alarm and the low warning.
                byte alarmFlags = DataMessage[index++];
                sensor.ActiveHighAlarm = (alarmFlags & 0x01) != 0;
                sensor.ActiveHighWarning = (alarmFlags & 0x02) != 0;
                sensor.ActiveLowWarning = (alarmFlags & 0x04) != 0;
                sensor.ActiveLowAlarm = (alarmFlags & 0x08) != 0;

                string activeAlarms = "";
                if (sensor.ActiveHighAlarm)
                    activeAlarms += A.cb09d2970b05760a4a0d6530aeb33f471.c5630e6076528ee55953960262aae22c0(10728);
                if (sensor.ActiveHighWarning)
                    activeAlarms += A.cb09d2970b05760a4a0d6530aeb33f471.c5630e6076528ee55953960262aae22c0(10763);
                if (sensor.ActiveLowWarning)
                    activeAlarms += A.cb09d2970b05760a4a0d6530aeb33f471.c5630e6076528ee55953960262aae22c0(10802);
                if (sensor.ActiveLowAlarm)
                    activeAlarms += A.cb09d2970b05760a4a0d6530aeb33f471.c5630e6076528ee55953960262aae22c0(10839);
                WriteToLog(A.cb09d2970b05760a4a0d6530aeb33f471.c5630e6076528ee55953960262aae22c0(10872) + alarmFlags.ToString(A.cb09d2970b05760a4a0d6530aeb33f471.c5630e6076528ee55953960262aae22c0(6481)) + A.cb09d2970b05760a4a0d6530aeb33f471.c5630e6076528ee55953960262aae22c0(5185) + activeAlarms + A.cb09d2970b05760a4a0d6530aeb33f471.c5630e6076528ee55953960262aae22c0(2655));

                // These raw threshold values come in the order high alarm, high warning, low
                // alarm, low warning, and they are converted only after the sensor setup below is
                // complete.
                ushort highAlarmDigital = GetNextUShortValue(DataMessage, ref index);
                ushort highWarningDigital = GetNextUShortValue(DataMessage, ref index);
                ushort lowAlarmDigital = GetNextUShortValue(DataMessage, ref index);
                ushort lowWarningDigital = GetNextUShortValue(DataMessage, ref index);

                // These two floats are read with BitConverter in the machine's byte order, and
                // they replace the start and step values computed from the integer fields above.
                sensor.StartValue = BitConverter.ToSingle(DataMessage, index);
                index += 4;
                sensor.StepValue = BitConverter.ToSingle(DataMessage, index);
                index += 4;

                // The sensor is registered and its range updated before the thresholds are
                // converted. A false result from UpdateSensorMinMax is only logged.
                SettingsFile.BaseSettings.DefinedSensorList.AddDefinedSensor(sensor);
                if (!sensor.UpdateSensorMinMax())
                    WriteToLog(A.cb09d2970b05760a4a0d6530aeb33f471.c5630e6076528ee55953960262aae22c0(10931) + sensor.SensorType.ToString() + A.cb09d2970b05760a4a0d6530aeb33f471.c5630e6076528ee55953960262aae22c0(2655));

                sensor.HighAlarmValue = sensor.GetSensorValueFromDigitalValue(highAlarmDigital, true, false);
                sensor.HighWarningValue = sensor.GetSensorValueFromDigitalValue(highWarningDigital, true, false);
                sensor.LowAlarmValue = sensor.GetSensorValueFromDigitalValue(lowAlarmDigital, true, false);
                sensor.LowWarningValue = sensor.GetSensorValueFromDigitalValue(lowWarningDigital, true, false);

                WriteToLog(A.cb09d2970b05760a4a0d6530aeb33f471.c5630e6076528ee55953960262aae22c0(11099) + sensor.HighAlarmValue.ToString() + A.cb09d2970b05760a4a0d6530aeb33f471.c5630e6076528ee55953960262aae22c0(5185) + highAlarmDigital.ToString(A.cb09d2970b05760a4a0d6530aeb33f471.c5630e6076528ee55953960262aae22c0(4422)) + A.cb09d2970b05760a4a0d6530aeb33f471.c5630e6076528ee55953960262aae22c0(2655));
                WriteToLog(A.cb09d2970b05760a4a0d6530aeb33f471.c5630e6076528ee55953960262aae22c0(11150) + sensor.HighWarningValue.ToString() + A.cb09d2970b05760a4a0d6530aeb33f471.c5630e6076528ee55953960262aae22c0(5185) + highWarningDigital.ToString(A.cb09d2970b05760a4a0d6530aeb33f471.c5630e6076528ee55953960262aae22c0(4422)) + A.cb09d2970b05760a4a0d6530aeb33f471.c5630e6076528ee55953960262aae22c0(2655));
                WriteToLog(A.cb09d2970b05760a4a0d6530aeb33f471.c5630e6076528ee55953960262aae22c0(11205) + sensor.LowAlarmValue.ToString() + A.cb09d2970b05760a4a0d6530aeb33f471.c5630e6076528ee55953960262aae22c0(5185) + lowAlarmDigital.ToString(A.cb09d2970b05760a4a0d6530aeb33f471.c5630e6076528ee55953960262aae22c0(4422)) + A.cb09d2970b05760a4a0d6530aeb33f471.c5630e6076528ee55953960262aae22c0(2655));
                WriteToLog(A.cb09d2970b05760a4a0d6530aeb33f471.c5630e6076528ee55953960262aae22c0(11254) + sensor.LowWarningValue.ToString() + A.cb09d2970b05760a4a0d6530aeb33f471.c5630e6076528ee55953960262aae22c0(5185) + lowWarningDigital.ToString(A.cb09d2970b05760a4a0d6530aeb33f471.c5630e6076528ee55953960262aae22c0(4422)) + A.cb09d2970b05760a4a0d6530aeb33f471.c5630e6076528ee55953960262aae22c0(2655));

                if (device.CommandQueue != null)
                {
                    CommandParameters command = device.CommandQueue.GetCurrentCommand();
                    // Subtracting 2 maps the slot back to the external number, so only a pending
                    // status request for this same sensor is answered.
                    if (command != null && command.CommandOpCode == OpCodeEnum.RequestZigBeeSensorStatus && command.ExternalSensorIndex == sensorIndex - 2)
                        AnswerReceived(device);
                }

                // Setup history is recorded only while the device has not yet received its status,
                // and only when a setup list exists for that slot.
                if (!device.ReceivedStatus)
                {
                    if (device.SensorsSetupInfoList[sensorIndex] != null)
                        device.SensorsSetupInfoList[sensorIndex].AddSensorSetupInfoIfSetupWasChanged(new DataNetSensorSetupInformation(sensor));
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        private DataNetDevice ZigBeeOnlineDataFunc(byte[] DataMessage)
        {
            try
            {
                byte index;
                DataNetDevice device = AnalyzeShortHeader(DataMessage, out index);
                // DataMessage[10] is passed to the acknowledgement, which goes out before the
                // device is known to be valid.
                SendAckAndSetRouteTableCommand(device, DataMessage[10]);
                if (device == null)
                    return device;

                // Data from a device that has not yet sent its status is logged and dropped, but
                // the device is still returned.
                if (!device.ReceivedStatus)
                {
                    WriteToLog(A.cb09d2970b05760a4a0d6530aeb33f471.c5630e6076528ee55953960262aae22c0(11307));
                }
                else
                {
                    DataNetDeviceDataEventArgs eventArgs = new DataNetDeviceDataEventArgs(device);
                    device.Offline = false;
                    OpCodeEnum opCode = (OpCodeEnum)DataMessage[1];
                    // The payload layout is queue progress, record count, samples per record and
                    // the sample interval in seconds, followed by a sequence byte only from
                    // firmware above 2.33.
                    byte queueProgress = DataMessage[index++];
                    byte recordCount = DataMessage[index++];
                    byte samplesPerRecord = DataMessage[index++];
                    ushort sampleInterval = GetNextUShortValue(DataMessage, ref index);
                    byte messageSequence = 0;
                    if (device.FirmwareVersion > 2.33)
                        messageSequence = DataMessage[index++];

                    bool isDownload = opCode == OpCodeEnum.ZigBeeDownloadData || opCode == OpCodeEnum.ZigBeeFinishedDownloading;

                    // Apart from online data, only the two download opcodes are accepted. Any
                    // other opcode, a missing command queue or no current command makes the method
                    // return null.
                    if (opCode != OpCodeEnum.ZigBeeOnlineData)
                    {
                        if (!isDownload)
                        {
                            WriteToLog(A.cb09d2970b05760a4a0d6530aeb33f471.c5630e6076528ee55953960262aae22c0(11344));
                            device.UpdateIconState();
                            return null;
                        }
                        if (device.CommandQueue == null)
                        {
                            WriteToLog(A.cb09d2970b05760a4a0d6530aeb33f471.c5630e6076528ee55953960262aae22c0(11602));
                            device.UpdateIconState();
                            return null;
                        }
                        CommandParameters command = device.CommandQueue.GetCurrentCommand();
                        if (command == null)
                        {
                            WriteToLog(A.cb09d2970b05760a4a0d6530aeb33f471.c5630e6076528ee55953960262aae22c0(11725));
                            device.UpdateIconState();
                            return null;
                        }
                        // The packet is rejected here only when it is ZigBeeFinishedDownloading
                        // and the current command is not DownloadUnsentData.
                        if (command.CommandOpCode != OpCodeEnum.DownloadUnsentData && opCode != OpCodeEnum.ZigBeeDownloadData)
                        {
                            WriteToLog(A.cb09d2970b05760a4a0d6530aeb33f471.c5630e6076528ee55953960262aae22c0(11802));
                            device.UpdateIconState();
                            return null;
                        }
                        // The packet is accepted when the queue is waiting for a full answer.
                        // Otherwise it gets through only with firmware above 2.33 and a sequence
                        // number that matches the command's. This rejection path returns without
                        // updating the icon.
                        if (device.CommandQueue.GetCommandQueueStatus() != CommandQueueStatusEnum.WaitingForFullAnswer
                            && (device.FirmwareVersion <= 2.33 || command.MessageSequence != messageSequence))
                        {
                            WriteToLog(A.cb09d2970b05760a4a0d6530aeb33f471.c5630e6076528ee55953960262aae22c0(11925));
                            return null;
                        }
                    }

                    WriteToLog(device.GetLogInfoStampStr() + A.cb09d2970b05760a4a0d6530aeb33f471.c5630e6076528ee55953960262aae22c0(8000) + queueProgress.ToString() + A.cb09d2970b05760a4a0d6530aeb33f471.c5630e6076528ee55953960262aae22c0(5374));

                    // Counts the sensors that exist and are active across all six slots, which is
                    // the number of two-byte values each sample carries.
                    byte activeSensorCount = 0;
                    for (byte sensorIdx = 0; sensorIdx < 6; sensorIdx++)
                    {
                        if (device.SensorInfoList[sensorIdx].SensorExists && device.SensorInfoList[sensorIdx].ActiveSensor)
                            activeSensorCount++;
                    }

                    // Checks that the sample values fit after index. For example, 3 records of 4
                    // samples with 2 active sensors need 3*4*2*2 = 48 bytes. A samples-per-record
                    // value of zero is also rejected.
                    if (samplesPerRecord == 0 || index + recordCount * samplesPerRecord * activeSensorCount * 2 > DataMessage.Length)
                    {
                        WriteToLog(A.cb09d2970b05760a4a0d6530aeb33f471.c5630e6076528ee55953960262aae22c0(12077) + device.GetLogInfoStampStr() + A.cb09d2970b05760a4a0d6530aeb33f471.c5630e6076528ee55953960262aae22c0(2655));
                        if (samplesPerRecord == 0)
                        {
                            WriteToLog(A.cb09d2970b05760a4a0d6530aeb33f471.c5630e6076528ee55953960262aae22c0(12120));
                        }
                        else
                        {
                            WriteToLog(A.cb09d2970b05760a4a0d6530aeb33f471.c5630e6076528ee55953960262aae22c0(12187) + (recordCount * samplesPerRecord * activeSensorCount * 2).ToString() + A.cb09d2970b05760a4a0d6530aeb33f471.c5630e6076528ee55953960262aae22c0(12206) + index.ToString() + A.cb09d2970b05760a4a0d6530aeb33f471.c5630e6076528ee55953960262aae22c0(12257) + DataMessage.Length.ToString() + A.cb09d2970b05760a4a0d6530aeb33f471.c5630e6076528ee55953960262aae22c0(12298));
                            WriteToLog(A.cb09d2970b05760a4a0d6530aeb33f471.c5630e6076528ee55953960262aae22c0(12311) + samplesPerRecord.ToString());
                            WriteToLog(A.cb09d2970b05760a4a0d6530aeb33f471.c5630e6076528ee55953960262aae22c0(12374) + recordCount.ToString());
                            WriteToLog(A.cb09d2970b05760a4a0d6530aeb33f471.c5630e6076528ee55953960262aae22c0(12409) + activeSensorCount.ToString());
                        }
                        device.UpdateIconState();
                        return device;
                    }

                    // Download progress is shown on the icon and stored on the device;
                    // QueueProgress is set only when the device has a command queue.
                    if (isDownload)
                    {
                        if (device.DeviceIconBox != null)
                            device.DeviceIconBox.UpdateQueueProgress(queueProgress, true);
                        if (device.CommandQueue != null)
                            device.QueueProgress = queueProgress;
                    }

                    // Holds the last temperature decoded in this message, with float.MinValue
                    // meaning none yet, in which case humidity falls back to plain conversion. The
                    // value carries across samples and records, so a humidity slot placed before
                    // the temperature slot uses the previous sample's temperature.
                    float lastTemperature = float.MinValue;
                    // A sample stamped later than now plus the tolerance, or earlier than
                    // MinimumSampleTime, stops processing of the whole message.
                    MaximumSampleTime = DateTime.Now + TolerableDeviationInSampleTime;

                    for (int record = 0; record < recordCount; record++)
                    {
                        bool firstSensor = true;
                        DateTime sampleTime;
                        /// <summary>
                        /// Arguments are evaluated left to right, so the four timestamp bytes are
                        /// taken in order. A timestamp that cannot be converted ends processing,
                        /// and the records already stored are kept.
                        /// </summary>
                        if (!Hex2DateTime(DataMessage[index++], DataMessage[index++], DataMessage[index++], DataMessage[index++], out sampleTime))
                        {
                            device.UpdateIconState();
                            return device;
                        }
                        if (sampleTime > MaximumSampleTime || sampleTime < MinimumSampleTime)
                        {
                            WriteToLog(device.GetLogInfoStampStr() + A.cb09d2970b05760a4a0d6530aeb33f471.c5630e6076528ee55953960262aae22c0(12458) + sampleTime.ToString() + A.cb09d2970b05760a4a0d6530aeb33f471.c5630e6076528ee55953960262aae22c0(2655));
                            device.UpdateIconState();
                            return device;
                        }

                        /// <summary>
                        /// The interval spaces the samples inside a record; a value of 60 puts one
                        /// minute between them.
                        /// </summary>
                        TimeSpan interval = new TimeSpan(0, 0, sampleInterval);
                        for (int sample = 0; sample < samplesPerRecord; sample++)
                        {
                            WriteToLog(sampleTime.ToString() + A.cb09d2970b05760a4a0d6530aeb33f471.c5630e6076528ee55953960262aae22c0(2655));
                            for (byte sensorIdx = 0; sensorIdx < 6; sensorIdx++)
                            {
                                DataNetBase.Sensors.SensorInformation sensor = device.SensorInfoList[sensorIdx];
                                if (!sensor.SensorExists || !sensor.ActiveSensor)
                                    continue;

                                // The archive check below runs once per record, on the first
                                // active sensor of the record's first sample.
                                if (firstSensor)
                                {
                                    firstSensor = false;
                                    if (device.DownloadStartTime == DateTime.MinValue && isDownload)
                                        device.DownloadStartTime = sampleTime;

                                    if (sensor.SampleTimeArray.Count > 0)
                                    {
                                        TimeSpan gap = sampleTime - sensor.SampleTimeArray[sensor.SampleTimeArray.Count - 1];
                                        // For example, with TimeBetweenSamples at 60, a stored
                                        // 10:00:00 followed by a new 10:02:30 leaves 150 % 60 =
                                        // 30, so the stored online data is archived first.
                                        if ((int)gap.TotalSeconds % device.TimeBetweenSamples != 0)
                                        {
                                            device.ArchiveOnlineData();
                                        }
                                        else
                                        {
                                            // If the new gap is a whole multiple, the gap between
                                            // the last two stored samples is checked the same way.
                                            if (sensor.SampleTimeArray.Count > 1)
                                                gap = sensor.SampleTimeArray[sensor.SampleTimeArray.Count - 1] - sensor.SampleTimeArray[sensor.SampleTimeArray.Count - 2];
                                            if ((int)gap.TotalSeconds % device.TimeBetweenSamples != 0)
                                                device.ArchiveOnlineData();
                                        }
                                    }
                                }

                                // Gap filling happens only on a record's first sample, and only
                                // with existing history, a positive interval and a RunTime before
                                // the last stored sample.
                                if (SettingsFile.DataNetAPISettings.FillMissingData && sample == 0 && sensor.SampleTimeArray.Count > 0 && interval > TimeSpan.Zero)
                                {
                                    DateTime lastSampleTime = sensor.SampleTimeArray[sensor.SampleTimeArray.Count - 1];
                                    if (device.RunTime < lastSampleTime)
                                    {
                                        // With a last sample at 10:00, a 60 s interval and a new
                                        // sample at 10:04, copies of the last value are added at
                                        // 10:01, 10:02 and 10:03.
                                        DateTime fillTime = lastSampleTime + interval;
                                        if (fillTime < sampleTime)
                                        {
                                            float fillValue = sensor.SampleValueArray[sensor.SampleTimeArray.Count - 1];
                                            WriteToLog(A.cb09d2970b05760a4a0d6530aeb33f471.c5630e6076528ee55953960262aae22c0(12513) + device.GetLogInfoStampStr() + A.cb09d2970b05760a4a0d6530aeb33f471.c5630e6076528ee55953960262aae22c0(12556) + lastSampleTime.ToString() + A.cb09d2970b05760a4a0d6530aeb33f471.c5630e6076528ee55953960262aae22c0(12571) + sampleTime.ToString() + A.cb09d2970b05760a4a0d6530aeb33f471.c5630e6076528ee55953960262aae22c0(2655));
                                            for (; fillTime < sampleTime; fillTime += interval)
                                            {
                                                WriteToLog(A.cb09d2970b05760a4a0d6530aeb33f471.c5630e6076528ee55953960262aae22c0(12584) + fillTime.ToString() + A.cb09d2970b05760a4a0d6530aeb33f471.c5630e6076528ee55953960262aae22c0(2655));
                                                sensor.SampleTimeArray.Add(fillTime);
                                                sensor.SampleValueArray.Add(fillValue);
                                            }
                                        }
                                    }
                                }

                                // The first downloaded sample archives the current online data
                                // once, and then the flag is cleared.
                                if (isDownload && device.MoveDataBeforeDownload)
                                {
                                    device.MoveDataBeforeDownload = false;
                                    device.ArchiveOnlineData();
                                }

                                // Samples that are not newer than the last stored one are skipped,
                                // but index still moves past their two bytes so the values that
                                // follow stay aligned.
                                if (sensor.SampleTimeArray.Count == 0 || sensor.SampleTimeArray[sensor.SampleTimeArray.Count - 1] < sampleTime)
                                {
                                    // The raw value is big-endian, high byte first.
                                    ushort digitalValue = (ushort)(DataMessage[index] * 256 + DataMessage[index + 1]);
                                    float value;
                                    if (lastTemperature > float.MinValue && sensor.SensorType == DataNetBase.Sensors.SensorTypeEnum.Humidity && !device.CalibrationRunMode)
                                        value = sensor.GetCompensatedHumidityValueFromDigitalAndTemperature(digitalValue, lastTemperature);
                                    else
                                        value = sensor.GetSensorValueFromDigitalValue(digitalValue, true, device.CalibrationRunMode);

                                    WriteToLog(sensorIdx.ToString() + A.cb09d2970b05760a4a0d6530aeb33f471.c5630e6076528ee55953960262aae22c0(12589) + digitalValue.ToString(A.cb09d2970b05760a4a0d6530aeb33f471.c5630e6076528ee55953960262aae22c0(4422)) + A.cb09d2970b05760a4a0d6530aeb33f471.c5630e6076528ee55953960262aae22c0(3312) + value.ToString(A.cb09d2970b05760a4a0d6530aeb33f471.c5630e6076528ee55953960262aae22c0(10725)) + A.cb09d2970b05760a4a0d6530aeb33f471.c5630e6076528ee55953960262aae22c0(2655));
                                    if (sensor.SensorType == DataNetBase.Sensors.SensorTypeEnum.Temperature)
                                        lastTemperature = value;

                                    sensor.SampleTimeArray.Add(sampleTime);
                                    sensor.SampleValueArray.Add(value);
                                    eventArgs.SensorsDataArray[sensorIdx].Add(new SampleInfo(sampleTime, value));
                                }
                                index += 2;
                            }
                            // After this loop, sampleTime is one interval past the record's last
                            // sample.
                            device.LastOnlineArrivalTime = sampleTime;
                            sampleTime += interval;
                        }
                        /// <summary>
                        /// When RunTime is unset, it takes this record's last sample time. For
                        /// example, a record at 10:00 with 3 samples every 60 s ends with
                        /// sampleTime at 10:03, so RunTime becomes 10:02.
                        /// </summary>
                        if (device.RunTime == DateTime.MinValue)
                            device.RunTime = sampleTime - interval;
                    }

                    // The event fires once per message with the values collected for each slot,
                    // even when every sample was skipped as old.
                    if (recordCount > 0)
                    {
                        device.NewDataWasAddedSinceLastSave = true;
                        if (DeviceDataArrivedEvent != null)
                            DeviceDataArrivedEvent(this, eventArgs);
                    }
                    // Download packets skip the call below.
                    if (opCode == OpCodeEnum.ZigBeeOnlineData)
                        TimeDriftTemporaryFix(device);
                }
                device.UpdateIconState();
                return device;
            }
            catch (Exception ex)
            {
                // Any exception, such as reading past the end of a short message, is logged to
                // both logs and results in a null return.
                DataNetBase.Devices.GenericDevice.WriteToLog(A.cb09d2970b05760a4a0d6530aeb33f471.c5630e6076528ee55953960262aae22c0(12602) + ex.Message);
                WriteToLog(A.cb09d2970b05760a4a0d6530aeb33f471.c5630e6076528ee55953960262aae22c0(12707) + ex.Message + A.cb09d2970b05760a4a0d6530aeb33f471.c5630e6076528ee55953960262aae22c0(2655));
                return null;
            }
        }
        #endregion

    }
}
