/*
 * Decodes the device's status reply into setup fields. ParseAck verifies the ack opcode and then
 * reads fixed-size fields in a strict order, with each Populate method advancing the shared Index
 * past its bytes. Several steps also write to other opcodes or to device state: the time goes to
 * the Download opcode's start time, the serial number lives in Status2, and alarm limits and the
 * firmware version are copied into deviceInfo. Later steps depend on earlier ones, since the alarm
 * temperature flags need Fahrenheit and the version-dependent branches need FirmwareVersion.
 */
namespace DorbeRio.OpCodes.EC8xx
{
    using AuxiliaryLibrary.MathLib;
    using DataNetBase.Devices;
    using DataNetBase.Defintions;
    using DataNetBase.Sensors;
    using DorbeRio.Devices;
    using DorbeRio.Definitions.EC8xx;
    using DorbeRio.OpCodes.Generic;
    using System;

    [Serializable]
    public class Status : Setup
    {
        /// <summary>
        /// Stored on the Status2 opcode, so both opcodes read and write the same serial number.
        /// </summary>
        public override string SN
        {
            get
            {
                return this.deviceInfo.OpCodes.Status2.SN;
            }
            set
            {
                deviceInfo.OpCodes.Status2.SN = value;
            }
        }

        public Status(MicroXDevice deviceInfo)
            : base(deviceInfo)
        {
            this.TimerRunTime = new Time();
            // Stays invalid until PopulateTimerStatus finds a timer in a reply.
            this.TimerRunTime.Invalidate();
        }

        protected override void InitializeOpCodeSend()
        {
            this.OpCodeSend = OpCodes.Send.Status;
        }
        protected override void InitializeOpCodeAck()
        {
            this.OpCodeAck = OpCodes.Ack.Status;
        }

        public override bool ParseAck(ref byte[] data)
        {
            bool returnValue = base.ParseAck(ref data);

            int Index = OpCodes.StartByte;
            if (VerifyAck(ref Index))
            {
                // Cleared first, then set again by PopulateStatus from bit 7 of the second status
                // byte.
                this.UnitRequiresSetup = false;
                // The order of the calls below is the reply's byte layout; moving a call shifts
                // the offset of every later field.
                PopulateStatus(ref Index);
                PopulateTime(ref Index);
                PopulateExternalSensorStatus(ref Index);
                PopulateLCDnLEDConfiguration(ref Index);
                PopulateInterval(ref Index);
                PopulateAlarms(ref Index);
                PopulateUTC(ref Index);
                PopulateAlarmInfo(ref Index);
                this.DeviceType = (DeviceTypes.Enums)this.InReport[Index++];
                // Must run before PopulateFirmwareVersion2 and the version check below, because
                // both read FirmwareVersion.
                PopulateFirmwareVersion(ref Index);
                this.PCBAssembly = this.InReport[Index++];
                this.PopulateBatteryLevel(ref Index);
                this.PopulateTimerStatus(ref Index);
                // The Setup2 byte's alarm bits overwrite the Active flags that PopulateAlarms
                // computed from the limits.
                PopulateSetup2(ref Index);
                this.PopulateFirmwareVersion2(ref Index);

                // On these versions, bit 7 of the first status byte encodes memory size: set means
                // 32K and clear means 8K, and Boomerang is then reported as off.
                if (this.FirmwareVersion <= 0.53)
                {
                    /*
                     * BoomerangActive should be part of Setup 2, however it was being used 
                     * before the end of the macro part.
                     */
                    this.MemorySize = this.BoomerangActive ? MemorySizeEnum.MEMORY_32K : MemorySizeEnum.MEMORY_8K;
                    this.BoomerangActive = false;
                }
            }
            return returnValue;
        }

        protected override void PopulateReport()
        {
            // Clears OutReport and writes only the status opcode, because the request carries no
            // other data.
            OpCode.InitializeArray(ref OutReport);
            int Index = OpCodes.StartByte;
            PopulateOpCodeSend(ref Index); 
        }

        protected override void PopulateStatus(ref int Index)
        {
            RunMode = Convert.ToBoolean(this.InReport[Index] & 0x01); //1 bit
            CyclicMode = Convert.ToBoolean(this.InReport[Index] & 0x02); //2 bit
            PushRun = Convert.ToBoolean(this.InReport[Index] & 0x04); //3 bit
            Fahrenheit = Convert.ToBoolean(this.InReport[Index] & 0x08); //4 bit
            StopOnKeyPress = Convert.ToBoolean(this.InReport[Index] & 0x10); //5 bit
            TestMode = Convert.ToBoolean(this.InReport[Index] & 0x20); //6 bit
            StopOnDisconnect = Convert.ToBoolean(this.InReport[Index] & 0x40); //7 bit
            BoomerangActive = Convert.ToBoolean(this.InReport[Index] & 0x80); //8 bit
            ++Index;
            InternalTemperatureSensorActive = Convert.ToBoolean(this.InReport[Index] & 0x01); //1 bit
            InternalHumiditySensorActive = Convert.ToBoolean(this.InReport[Index] & 0x02); //2 bit
            DisplayDewPoint = Convert.ToBoolean(this.InReport[Index] & 0x04); //3 bit
            // Mask 0x38 keeps bits 3 to 5, so a byte of 0x18 gives 3 before the offset from
            // getAverageOffset is applied as an absolute difference.
            byte avgField = Convert.ToByte((this.InReport[Index] & 0x38) >> 3); //bits 4,5 and 6. 0 to 7.
            this.AveragePoints = Convert.ToByte(Math.Abs(avgField - this.getAverageOffset())); //bits 4,5 and 6. 1 to 8.
            UnitRequiresSetup = Convert.ToBoolean(this.InReport[Index] & 0x80);
            ++Index;
        }
        protected override void PopulateTime(ref int Index)
        {
            // CurrentTime takes the local clock, while the device time in the reply is stored as
            // the Download opcode's start time instead.
            CurrentTime = Time.Now;
            Time time = new Time();
            time.Parse(this.InReport, ref Index);
            this.deviceInfo.OpCodes.Download.StartTimeDate = time;
        }

        protected override void PopulateLCDnLEDConfiguration(ref int Index)
        {
            const Byte OFFSET = 4;
            LCDConfiguration = (LCDConfigurationEnum)(InReport[Index] & 0x0F); //Bits 0-3
            LEDBlinkOnInternalTemperatureAlarm = Convert.ToBoolean((InReport[Index] & 0x10) >> OFFSET);
            // The shift binds after the addition, so this is >> 5 and yields 0 or 1; the same
            // holds for the two lines below.
            LEDBlinkOnInternalHumidityAlarm    = Convert.ToBoolean((InReport[Index] & 0x20) >> OFFSET + 1);
            LEDBlinkOnExternalSensorAlarm      = Convert.ToBoolean((InReport[Index] & 0x40) >> OFFSET + 2);
            RedLEDBlinkOnNormalized            = Convert.ToBoolean((InReport[Index] & 0x80) >> OFFSET + 3);
            ++Index;
        }
        protected override void PopulateExternalSensorStatus(ref int Index)
        {
            ExternalSensorType     = (ExternalSensorTypeEnum)(InReport[Index] & 0x0F); //Bits 0-3
            this.deviceInfo.Log("Status on ExternalSensorType: " + ExternalSensorType.ToString());
            ExternalSensorUnitCode = (ExternalSensorUnitEnum)(InReport[Index] & 0x70);//Bits 4-6
            UserDefined            = Convert.ToBoolean(InReport[Index] & 0x80); //Bit 7
            // Any nonzero type code marks the external sensor as active.
            ExternalSensorActive   = ExternalSensorType != 0;
            ++Index;
        }
        protected override void PopulateInterval(ref int Index)
        {
            // The interval is little-endian: the bytes 0x2C then 0x01 give 300.
            this.Interval = this.InReport[Index++];
            this.Interval += (ushort)(this.InReport[Index++] << 8);
        }
        protected void PopulateUTC(ref int Index)
        {
            this.UTC = this.InReport[Index++];
        }
        protected override void PopulateAlarms(ref int Index)
        {
            // Each alarm takes six bytes, so the four alarms span 24 bytes; sensor indexes 0, 1
            // and 2 supply the range check and receive the limits.
            PopulateAlarmsAux(ref Index, ref this.InternalTemperatureAlarm, 0, true);
            PopulateAlarmsAux(ref Index, ref this.InternalHumidityAlarm, 1);
            var temperatureHighAlarm = this.deviceInfo.SensorInfoList[0].HighAlarmValue;
            var temperatureLowAlarm = this.deviceInfo.SensorInfoList[0].LowAlarmValue;
            PopulateAlarmsAux(ref Index, ref this.DewPointAlarm, 0, true);
            // The dew point shares the temperature sensor's range but keeps its stored limits.
            this.deviceInfo.SensorInfoList[0].HighAlarmValue = temperatureHighAlarm;
            this.deviceInfo.SensorInfoList[0].LowAlarmValue = temperatureLowAlarm;
            // Treated as a temperature alarm only when IsExternalSensorTemperature is true.
            PopulateAlarmsAux(ref Index, ref this.ExternalSensorAlarm, 2, this.IsExternalSensorTemperature);
        }
        protected override void PopulateAlarmsAux(ref int index, ref Alarm alarmValue, int sensorIndex)
        {
            PopulateAlarmsAux(ref index, ref alarmValue, sensorIndex, false);
        }
        protected void PopulateAlarmsAux(ref int index, ref Alarm alarmValue, int sensorIndex, bool isTemperatureSensor)
        {
            alarmValue.Fahrenheit = this.Fahrenheit;
            alarmValue.TemperatureSensor = isTemperatureSensor;

            // BitConverter reads in the machine's byte order, which is little-endian on common
            // hardware; one byte of fraction follows the two integer bytes.
            Int16 integerPart = BitConverter.ToInt16(this.InReport, index);
            index += 2;
            ushort fracPart = Convert.ToUInt16(this.InReport[index++]);
            try
            {
                alarmValue.High = new IntegerFraction(integerPart, fracPart);
            }
            catch (Exception)
            {
                // A value that IntegerFraction rejects becomes its default instead of stopping the
                // parse, and Index has already moved past it.
                alarmValue.High = default(IntegerFraction);
            }

            integerPart = BitConverter.ToInt16(this.InReport, index);
            index += 2;
            fracPart = Convert.ToUInt16(this.InReport[index++]);
            try
            {
                alarmValue.Low = new IntegerFraction(integerPart, fracPart);
            }
            catch (Exception)
            {
                alarmValue.Low = default(IntegerFraction);
            }
            // Active is computed only when the device is ready: the corrected low must be at least
            // the sensor minimum, the corrected high at most the sensor maximum, and the low
            // strictly below the high.
            if (base.deviceInfo.Ready)
                alarmValue.Active = alarmValue.CorrectedLow.ToFloat() >= base.deviceInfo.SensorInfoList[sensorIndex].SensorMinimum && alarmValue.CorrectedHigh.ToFloat() <= base.deviceInfo.SensorInfoList[sensorIndex].SensorMaximum && alarmValue.CorrectedLow.ToFloat() < alarmValue.CorrectedHigh.ToFloat();

            // The raw, uncorrected limits are copied to the sensor info.
            this.deviceInfo.SensorInfoList[sensorIndex].HighAlarmValue = alarmValue.High.ToFloat();
            this.deviceInfo.SensorInfoList[sensorIndex].LowAlarmValue = alarmValue.Low.ToFloat();
        }

        protected override void PopulateSetup2(ref int Index)
        {
            // Each bit of this byte is one flag, from bit 0 through bit 7 in the order below.
            ShowMinMax                          = Convert.ToBoolean(InReport[Index] & 0x01);
            ShowPast24HMinMax                   = Convert.ToBoolean(InReport[Index] & 0x02);
            DeepSleepMode                       = Convert.ToBoolean(InReport[Index] & 0x04);
            this.InternalTemperatureAlarm.Active = Convert.ToBoolean(InReport[Index] & 0x08);
            this.InternalHumidityAlarm.Active = Convert.ToBoolean(InReport[Index] & 0x10);
            this.ExternalSensorAlarm.Active = Convert.ToBoolean(InReport[Index] & 0x20);
            this.DewPointAlarm.Active = Convert.ToBoolean(InReport[Index] & 0x40);
            EnableLEDOnAlarm = Convert.ToBoolean(InReport[Index] & 0x80);
            ++Index;
        }
        protected void PopulateFirmwareVersion2(ref int Index)
        {
            if (this.FirmwareVersion >= 1)
            {
                // Only versions 1 and later send these extra bytes: the PCB version, the FW
                // revision and a four-byte minimum version field.
                this.PCBVersion = this.InReport[Index++];
                this.FWRevision = this.InReport[Index++];
                byte[] bytes = new byte[4];
                Array.Copy(this.InReport, Index, bytes, 0, 3); //No 4th byte should be used
                // The fourth byte stays zero, so the value comes from the first three bytes as
                // read by BitConverter.
                this.MinimumRequiredFWVersion = BitConverter.ToUInt32(bytes, 0);
                // Skips the full four-byte field even though only three bytes are copied.
                Index += 4;
            }
        }
        protected void PopulateSerialNumber(ref int Index)
        {
            // A serial number that does not parse as an unsigned 32-bit number is replaced with
            // "0".
            this.PopulateStringIn(ref Index, MicroLogDevice.SNLength, ref this._SN);
            try
            {
                Convert.ToUInt32(this._SN);
            }
            catch
            {
                this._SN = "0";
            }
        }
        protected override void PopulateFirmwareVersion(ref int Index)
        {
            IntegerFraction ifrPart = new IntegerFraction();
            ifrPart.IntegerPart = (Int16)this.InReport[Index++];
            // The integer part and the fractional part are one byte each, and the resulting float
            // is stored both here and on deviceInfo.
            ifrPart.FractionalPartBaseMinus2 = (UInt16)this.InReport[Index++]; //Base 1000
            FirmwareVersion = deviceInfo.FirmwareVersion = ifrPart.ToFloat();
        }
        protected override void PopulateAlarmInfo(ref int Index)
        {
            // The bytes 0xFF 0xFF mean no delay and give 0.
            if (this.InReport[Index] == 0xff && this.InReport[Index + 1] == 0xff)
            {
                this.AlarmDelay = 0;
                Index += 2;
            }
            else
            {
                // Big-endian, unlike the interval: the bytes 0x01, 0x2C give 300.
                this.AlarmDelay = (UInt16)(this.InReport[Index++] << 8);
                this.AlarmDelay = (UInt16)(this.AlarmDelay + this.InReport[Index++]);
            }
        }
        protected override void PopulateTimerStatus(ref int Index)
        {
            bool init = true;
            int Index2 = Index;
            // Four zero bytes mean there is no timer; if any of the four bytes is nonzero, they
            // are parsed as a Time.
            if ((this.InReport[Index] != 0x00 || this.InReport[Index + 1] != 0x00 || this.InReport[Index + 2] != 0x00) || this.InReport[Index + 3] != 0x00)
            {
                try
                {
                    this.TimerRunEnabled = true;
                    this.TimerRunTime.Parse(this.InReport, ref Index);

                    // A timer that is already in the past is discarded and disabled.
                    if (TimerRunTime.ToDateTime() < DateTime.Now)
                    {
                        TimerRunTime = new Time();
                        TimerRunEnabled = false;
                    }
                    init = false;
                }
                catch (Exception)
                {
                    // On a parse error, Index is restored so that the init branch skips exactly
                    // four bytes.
                    Index = Index2;
                }
            }
            if (init)
            {
                this.TimerRunTime = new Time();
                this.TimerRunEnabled = false;
                Index += 4;
            }
        }
        protected override void PopulateBatteryLevel(ref int Index)
        {
            this.BatteryLevel = this.InReport[Index++];
        }
    }
}
