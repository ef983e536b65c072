/*
 * Parses the logger's status reply into the fields inherited from Setup and copies several of them
 * to the device object: UTC, firmware version, flash-erased state, alarm values and calibration.
 * ParseAck walks one fixed layout with a single Index, and each Populate method reads its field
 * and advances Index, so every step depends on the byte counts before it. The request carries only
 * the opcode. OnStatusArrived is raised after a matched reply. The MemoryFull value set here is
 * the one Download reads to pick the end address.
 */
using System;

namespace DorbeRio.OpCodes.PicoLite2
{
    using Devices;
    using Definitions.EC8xx;
    using DataNetBase.Sensors;
    using AuxiliaryLibrary.MathLib;
    using Generic;

    [Serializable]
    public class Status : Setup
    {
        public Status(MicroXDevice deviceInfo)
            : base(deviceInfo)
        {
            // Stays invalid until a status reply with an enabled, unexpired timer fills it.
            TimerRunTime = new Time();
            TimerRunTime.Invalidate(); 
        }

        #region "Override methods"
        protected override void InitializeOpCodeSend()
        {
            OpCodeSend = OpCodes.Send.Status;
        }
        protected override void InitializeOpCodeAck()
        {
            OpCodeAck = OpCodes.Ack.Status;
        }

        public override bool ParseAck(ref byte[] data)
        {
            bool result = base.ParseAck(ref data);
            // Uses the device's StartByte, while PopulateReport uses OpCodes.StartByte.
            int Index = deviceInfo.StartByte;
            if (VerifyAck(ref Index))
            {
                // Fields change only when the ack code matches. Otherwise the previous values stay
                // and only the base result is returned.
                UnitRequiresSetup = false;
                PopulateStatus(ref Index);          // 1 byte
                PopulateTime(ref Index);            // 6 bytes
                FWRevision = InReport[Index++];  // 1 byte
                PopulateUTC(ref Index);//1
                PopulateInterval(ref Index);        // 2 bytes
                PopulateAlarms(ref Index);          // 2 bytes
                Index += 3; // Device Descriptor
                PopulateBatteryLevel(ref Index);    // 4 bytes
                PopulateCycleCompleted(ref Index);  // 1 byte
                PopulateTimerStatus(ref Index);     // 5 bytes
                PopulatePushRunDelay(ref Index);    // 2 bytes                
                Index += 3; // Skips McuSettingPPM, CurrentRunDelay, Firmware State
                // The device type byte is still read here so Index stays aligned, then it is
                // overwritten below.
                DeviceType = (DeviceTypes.Enums)InReport[Index++];
                PopulateFirmwareVersion(ref Index);  // 2
                DeviceType = DeviceTypes.Enums.PicoLite2; // Forçando PicoLite 2 para não dar problema no DownloadMulti
                PCBVersion = InReport[Index++];      // 1
                PopulateSerialNumber(ref Index);     // 12
                PopulateGainOffset(ref Index);       // 4
                PopulateStringIn(ref Index, MicroLogDevice.CommentLength, ref _Comment);
                // Set to true after every matched status reply.
                InternalTemperatureSensorActive = true;
                OnStatusArrived(this);
            }
            return result;
        }
        protected override void PopulateReport()
        {
            // Does not call base.PopulateReport, so the request holds only the opcode and no setup
            // fields.
            OpCode.InitializeArray(ref OutReport);
            int Index = OpCodes.StartByte;
            PopulateOpCodeSend(ref Index);
        }
        protected override void PopulateStatus(ref int Index)
        {
            RunMode = Convert.ToBoolean((Byte)((InReport[Index] & 0x1)));
            CyclicMode = Convert.ToBoolean((Byte)((InReport[Index] & 0x2)));
            PushRun = Convert.ToBoolean((Byte)((InReport[Index] & 0x4)));
            Fahrenheit = Convert.ToBoolean((Byte)((InReport[Index] & 0x8)));
            BoomerangActive = Convert.ToBoolean((Byte)((InReport[Index] & 0x10)));
            StopOnKeyPress = Convert.ToBoolean((Byte)((InReport[Index] & 0x20)));
            TimeDifference = Convert.ToBoolean((Byte)((InReport[Index] & 0x40)));
            // Both flags are cleared here. PopulateTimerStatus, called later in ParseAck, sets
            // TimerRunEnabled from the reply.
            TimerRunEnabled = false;
            StopOnDisconnect = false;
            Index++;
        }
        private void PopulateCycleCompleted(ref int Index)
        {
            // Only 0xAA marks the memory as full; any other value clears MemoryFull.
            MemoryFull = InReport[Index++] == 0xAA;
        }
        protected override void PopulateTime(ref int Index)
        {
            // ToDateTime is called only to test the parsed value. An invalid time is written to
            // the console, and CurrentTime keeps the parsed fields.
            CurrentTime.Parse(InReport, ref Index);
            try
            {

                CurrentTime.ToDateTime();
            }
            catch (Exception Err)
            {
                Console.Write(Err.Message);
            }
        }
        protected override void PopulateLCDnLEDConfiguration(ref int Index)
        {
            byte Bits = 3;
            // Bits 0-2 select the red LED mode, bit 3 is the blink flag and bit 4 is the green LED
            // mode.
            RedLEDConfiguration = (Generic.Setup.RedLEDConfigurationEnum)(InReport[Index] & 0x7);
            RedLEDBlinkOnNormalized = Convert.ToBoolean((Byte)((InReport[Index] & 0x8) >> Bits));
            GreenLEDConfiguration = (Generic.Setup.GreenLEDConfigurationEnum)((InReport[Index] & 0x10) >> 4);
            Index++;
        }
        protected override void PopulateExternalSensorStatus(ref int Index)
        {
            // The low nibble is the type. The high nibble is masked but not shifted, so 0x23 gives
            // type 3 and unit code 0x20.
            ExternalSensorType = (ExternalSensorTypeEnum)(InReport[Index] & 0xF);
            deviceInfo.Log("Status on ExternalSensorType: " + ExternalSensorType.ToString());
            ExternalSensorUnitCode = (ExternalSensorUnitEnum)(InReport[Index] & 0xF0);
            ExternalSensorActive = ExternalSensorType != ExternalSensorTypeEnum.None;
            Index++;
        }
        protected override void PopulateInterval(ref int Index)
        {
            // A little-endian count of IntervalUnits: bytes 3C 00 give 60 times the device's
            // IntervalUnits.
            Interval = InReport[Index++];
            Interval += (ushort)(InReport[Index++] << 8);
            Interval *= ((PicoLiteDevice)deviceInfo).IntervalUnits;
        }
        protected void PopulateUTC(ref int Index)
        {
            UTC = InReport[Index++];
            // Copied to the device so other code sees the same UTC byte.
            deviceInfo.UTC = UTC;
        }
        protected override void PopulateAlarms(ref int Index)
        {
            PopulateAlarmsAux(ref Index, ref InternalTemperatureAlarm, 0, true);
        }

        protected void PopulateAlarmsAux(ref int index, ref Alarm alarmValue, int sensorIndex, bool isTemperatureSensor)
        {
            // The high byte comes first, then the low one. Both digital values are converted by
            // the sensor at sensorIndex.
            alarmValue.Fahrenheit = false;
            alarmValue.TemperatureSensor = isTemperatureSensor;
            alarmValue.High = (IntegerFraction)deviceInfo.SensorInfoList[sensorIndex].GetSensorValueFromDigitalValue(InReport[index++], true);
            alarmValue.Low = (IntegerFraction)deviceInfo.SensorInfoList[sensorIndex].GetSensorValueFromDigitalValue(InReport[index++], true);

            float Minimum = deviceInfo.SensorInfoList[sensorIndex].SensorMinimum;
            float Maximum = deviceInfo.SensorInfoList[sensorIndex].SensorMaximum;
            float Low = alarmValue.CorrectedLow.ToFloat();
            float High = alarmValue.CorrectedHigh.ToFloat();

            // The alarm counts as active only inside the sensor range, with Low < High and a span
            // other than the full range. For a -40..80 sensor, -40/80 is inactive and 2/8 is
            // active.
            alarmValue.Active = Low >= Minimum && High <= Maximum && (High - Low) != (Maximum - Minimum) && Low < High;

            // The sensor info gets High and Low, not the corrected values used for the check
            // above.
            deviceInfo.SensorInfoList[sensorIndex].HighAlarmValue = alarmValue.High.ToFloat();
            deviceInfo.SensorInfoList[sensorIndex].LowAlarmValue = alarmValue.Low.ToFloat();
        
        }
        protected void PopulateSerialNumber(ref int Index)
        {
            PopulateStringIn(ref Index, MicroLogDevice.SNLength, ref _SN);

            // The erased check runs before the numeric check, so "????????" marks the flash erased
            // and then becomes "0". Any serial that does not parse as UInt32, including one above
            // 4294967295, is replaced by "0".
            if (_SN.Equals("????????"))
                ((PicoLiteIIDevice)deviceInfo).IsFlashErased = true;
            else
                ((PicoLiteIIDevice)deviceInfo).IsFlashErased = false;

            try
            {
                Convert.ToUInt32(_SN);
            }
            catch
            {
                _SN = "0";
            }

        }

        protected override void PopulateFirmwareVersion(ref int Index)
        {
            // Two bytes, the integer part then the fractional part, are combined by
            // IntegerFraction.ToFloat and copied to the device.
            IntegerFraction part;
            part = new IntegerFraction();
            part.IntegerPart = Convert.ToInt16(InReport[Index++]);
            part.FractionalPartBaseMinus2 = Convert.ToUInt16(InReport[Index++]);
            FirmwareVersion = part.ToFloat();
            deviceInfo.FirmwareVersion = FirmwareVersion;
        }
        protected override void PopulatePushRunDelay(ref int Index)
        {
            // Little-endian, and each assignment passes through the setter's clamp: A0 05 is 1440,
            // stored as 1439.
            PushRunDelay = InReport[Index++];
            PushRunDelay += (ushort)(InReport[Index++] << 8);
        }
        protected override void PopulateTimerStatus(ref int Index)
        {
            // Five bytes: a 4-byte seconds count in BitConverter order, then an enable byte at
            // offset 4 where only 1 enables the timer.
            TimerRunEnabled = InReport[Index + 4] == 0x1;
            try
            {
                if (TimerRunEnabled)
                {
                    int SecondsUntilRun = BitConverter.ToInt32(InReport, Index);
                    deviceInfo.Log(String.Format("[Status] Timer run set for: {0} seconds [{1}, {2}, {3}, {4}]", SecondsUntilRun, InReport[Index].ToString("X"), InReport[Index + 1].ToString("X"), InReport[Index + 2].ToString("X"), InReport[Index + 3].ToString("X")));
                    TimeSpan timeSpan = TimeSpan.FromSeconds(SecondsUntilRun);
                    // Run time is CurrentTime plus the seconds, so 3600 seconds at 10:00 gives
                    // 11:00. A result earlier than the host's local clock counts as expired.
                    TimerRunTime = new Time(CurrentTime.ToDateTime().AddSeconds(timeSpan.TotalSeconds));
                    if (TimerRunTime.ToDateTime() < DateTime.Now)
                        throw new Exception("Timer expired");
                }
                else
                    throw new Exception("Timer run disabled");
            }
            catch (Exception)
            {
                // A disabled, expired or unreadable timer ends as an empty Time with
                // TimerRunEnabled false.
                TimerRunTime = new Time();
                TimerRunEnabled = false;
            }
            // All five bytes are skipped in every case.
            Index += 5;
        }

        protected override void PopulateBatteryLevel(ref int Index)
        {
            // Two big-endian 16-bit readings, unlike the little-endian interval and push-run
            // delay.
            UInt32 roadLoadSensorReading = (UInt32)((InReport[Index] << 8) + InReport[Index + 1]);
            Index += 2;
            UInt32 batteryChargingReading = (UInt32)((InReport[Index] << 8) + InReport[Index + 1]);
            Index += 2;

            // The second reading is divided by the first, scaled by the OpCodes constants and
            // clamped to 0..100. The byte cast truncates, so 51.546 becomes 51. A first reading of
            // 0 makes the decimal division throw DivideByZeroException.
            decimal Pressure = (decimal)batteryChargingReading / roadLoadSensorReading * OpCodes.newBatteryScalar - OpCodes.newBatteryOffset;
            // Force 0-100% only
            if (Pressure > 100)
                Pressure = 100;
            else if (Pressure < 0)
                Pressure = 0;

            BatteryLevel = (byte)Pressure;
        }
        protected override void PopulateGainOffset(ref int Index)
        {
            // Reading calibration from a status reply turns off IncludeCalibration on the device's
            // Setup object.
            deviceInfo.OpCodes.Setup.IncludeCalibration = false;

            deviceInfo.OpCodes.GetCalibration.InternalTemperatureGain = (UInt16)(InReport[Index++] << 8);
            deviceInfo.OpCodes.GetCalibration.InternalTemperatureGain += InReport[Index++];
            // Both values are big-endian. The offset is signed, so FF F6 gives -256 + 246 = -10.
            deviceInfo.OpCodes.GetCalibration.InternalTemperatureOffset = (Int16)(InReport[Index++] << 8);
            deviceInfo.OpCodes.GetCalibration.InternalTemperatureOffset += InReport[Index++];
        }
        #endregion
    }
}
