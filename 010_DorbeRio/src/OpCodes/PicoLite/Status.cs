/*
 * Requests and decodes the PicoLite status. PopulateReport sends only the opcode. When VerifyAck
 * accepts the reply, ParseAck walks InReport from deviceInfo.StartByte through helpers that Setup
 * uses for writing, overridden here to read. The reply layout mirrors the setup report and adds
 * battery, a cycle flag, device type, firmware, PCB version and serial number. Decoded values go
 * to this object and, for firmware, alarm limits and calibration, to deviceInfo. OnStatusArrived
 * is raised after the last field.
 */
namespace DorbeRio.OpCodes.PicoLite
{
    using System;
    using Generic = DorbeRio.OpCodes.Generic;
    using AuxiliaryLibrary;
    using AuxiliaryLibrary.MathLib;
    using DataNetBase.Defintions;
    using DataNetBase.Sensors;
    using DorbeRio.Definitions;
    using DorbeRio.Definitions.EC8xx;
    using Devices;
    using Settings;

    [Serializable]
    public class Status : Setup
    {
        /// <summary>
        /// TimerRunTime starts invalidated so that it holds no deadline until a running timer is
        /// decoded.
        /// </summary>
        public Status(MicroXDevice deviceInfo) 
            : base(deviceInfo)
        {
            TimerRunTime = new Time();
            TimerRunTime.Invalidate();
        }

		protected override void InitializeOpCodeSend()
		{
			OpCodeSend = OpCodes.Send.Status;
		}

		protected override void InitializeOpCodeAck()
		{
			OpCodeAck = OpCodes.Ack.Status;
		}

		/// <summary>
		/// The base result is returned whether or not VerifyAck passes, but fields are decoded only
		/// for a verified ack.
		/// </summary>
		public override bool ParseAck(ref byte[] data)
		{
			bool returnValue = base.ParseAck(ref data);
			int Index = deviceInfo.StartByte;

			if (VerifyAck(ref Index))
			{
                UnitRequiresSetup = false;

				PopulateStatus(ref Index);
				// This must come before PopulateTimerStatus, because the timer deadline is
				// computed from CurrentTime.
				PopulateTime(ref Index);
				PopulateLCDnLEDConfiguration(ref Index);
                PopulateUTC(ref Index);
				PopulateInterval(ref Index);
				PopulateAlarms(ref Index); 
                Index += 3; // Reserved
                PopulateBatteryLevel(ref Index);
                PopulateCycleCompleted(ref Index);
				PopulateTimerStatus(ref Index);
				PopulateAlarmInfo(ref Index);
				Index += 3; // Reserved
                // The device type byte is cast straight to the enum without a range check.
                DeviceType = (DorbeRio.Devices.DeviceTypes.Enums)InReport[Index++];
                PopulateFirmwareVersion(ref Index);
                // Firmware below 0.59 forces the PicoLite type whatever the byte said.
                if(FirmwareVersion < 0.59f) DeviceType = DorbeRio.Devices.DeviceTypes.Enums.PicoLite; //Older versions did not have ECN_31_040_08
				PCBVersion = InReport[Index++];
				PopulateSerialNumber(ref Index);
                PopulateGainOffset(ref Index);
                PopulateStringIn(ref Index, MicroLogDevice.CommentLength, ref _Comment);
				// The internal temperature sensor is always marked active once a status is
				// decoded.
				InternalTemperatureSensorActive = true;

                OnStatusArrived(this);
			}

			return returnValue;
        }


		/// <summary>
		/// Unlike Setup, no settings are written: OutReport is cleared and only the opcode is
		/// placed at StartByte.
		/// </summary>
		protected override void PopulateReport()
		{
            OpCode.InitializeArray(ref OutReport);
            int Index = StartByte;
			PopulateOpCodeSend(ref Index);
		}

        protected override void PopulateStatus(ref int Index)
		{
			// These masks match the bit positions that Setup.PopulateSetup writes.
			RunMode = Convert.ToBoolean(InReport[Index] & 0x01);
			CyclicMode = Convert.ToBoolean(InReport[Index] & 0x02);
			PushRun = Convert.ToBoolean(InReport[Index] & 0x04);
			Fahrenheit = Convert.ToBoolean(InReport[Index] & 0x08);
			BoomerangActive = Convert.ToBoolean(InReport[Index] & 0x10);

			// These flags are reset on every status, and TimerRunEnabled is set again later by
			// PopulateTimerStatus.
			TimerRunEnabled = false;
			StopOnDisconnect = false;
			StopOnKeyPress = false;

			Index++;
		}

		protected override void PopulateTime(ref int Index)
		{
			// A time that fails to convert is only printed to the console and does not stop
			// parsing.
			CurrentTime.Parse(InReport, ref Index);
			
			try
			{
				CurrentTime.ToDateTime();
			}
			catch (Exception e)
			{
				Console.Write(e.Message);
			}
		}

		protected override void PopulateLCDnLEDConfiguration(ref int Index)
		{
			int shiftingBits = 3;

			// Bits 0–2 hold red, bit 3 the blink flag and bit 4 green, so 0x1A gives red 2, blink
			// true and green 1.
			RedLEDConfiguration = ((RedLEDConfigurationEnum)(InReport[Index] & 7));
			RedLEDBlinkOnNormalized = Convert.ToBoolean((InReport[Index] & 8) >> shiftingBits);
			// Bit 4 is shifted back down, matching Setup's shift.
			GreenLEDConfiguration = ((GreenLEDConfigurationEnum)((InReport[Index] & 16) >> 4));

			Index++;
		}

        protected override void PopulateExternalSensorStatus(ref int Index)
        {
            // The low nibble is the type, and the high nibble is kept unshifted as the unit code,
            // so units read as multiples of 0x10.
            ExternalSensorType = (ExternalSensorTypeEnum)(InReport[Index] & 0x0F);
            deviceInfo.Log("Status on ExternalSensorType: " + ExternalSensorType.ToString());
            ExternalSensorUnitCode = (ExternalSensorUnitEnum)(InReport[Index] & 0xF0);
            ExternalSensorActive = (ExternalSensorType != ExternalSensorTypeEnum.NONE);
            Index++;
        }


		protected override void PopulateInterval(ref int Index)
		{
			// The interval is read little-endian and scaled by IntervalUnits, so 0x3C, 0x00 with
			// units 10 gives 600.
			Interval = (ushort)InReport[Index++];
			Interval += (ushort)(InReport[Index++] << 8);
            Interval *= (ushort)((deviceInfo as PicoLiteDevice).IntervalUnits);
		}

        protected void PopulateUTC(ref int Index)
        {
            UTC = (byte)InReport[Index++];
        }

		protected override void PopulateAlarms(ref int Index)
		{
            PopulateAlarmsAux(ref Index,ref InternalTemperatureAlarm, 0, true);
		}

        protected void PopulateAlarmsAux(ref int index, ref Alarm alarmValue, int sensorIndex, bool isTemperatureSensor)
        {  
			// Limits are decoded in the sensor's own scale, so Fahrenheit is cleared.
			alarmValue.Fahrenheit = false;
			alarmValue.TemperatureSensor = isTemperatureSensor;
            
			// There is one digital byte per limit, high then low, mirroring
			// Setup.PopulateAlarmsAux.
			alarmValue.High = (IntegerFraction)deviceInfo.SensorInfoList[sensorIndex].GetSensorValueFromDigitalValue(Convert.ToUInt32(InReport[index++]), true, false);
			alarmValue.Low = (IntegerFraction)deviceInfo.SensorInfoList[sensorIndex].GetSensorValueFromDigitalValue(Convert.ToUInt32(InReport[index++]), true, false);
			float sensorMaximum = deviceInfo.SensorInfoList[sensorIndex].SensorMaximum;
			float sensorMinimum = deviceInfo.SensorInfoList[sensorIndex].SensorMinimum;
			float correctedLowLimit = alarmValue.CorrectedLow.ToFloat();
			float correctedHighLimit = alarmValue.CorrectedHigh.ToFloat();

			// The alarm is active only when both corrected limits lie within the sensor range, low
			// is below high, and the span is not the full range. For example, limits at exactly
			// the sensor minimum and maximum read as inactive.
			alarmValue.Active = (correctedLowLimit >= sensorMinimum) && (correctedHighLimit <= sensorMaximum) 
					&& (correctedHighLimit - correctedLowLimit != sensorMaximum - sensorMinimum)
					&& (correctedLowLimit < correctedHighLimit);
			
			// Sensor info receives the uncorrected High and Low values, not the corrected ones
			// used for Active.
			deviceInfo.SensorInfoList[sensorIndex].HighAlarmValue = alarmValue.High.ToFloat();
			deviceInfo.SensorInfoList[sensorIndex].LowAlarmValue = alarmValue.Low.ToFloat();
        }

        protected void PopulateSerialNumber(ref int Index)
		{
			// A serial number that does not parse as UInt32 is replaced by "0".
			PopulateStringIn(ref Index, MicroLogDevice.SNLength, ref _SN);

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
			IntegerFraction firmwareIntegerFraction = new IntegerFraction();

			// Firmware is two bytes, integer part then fractional part, combined by
			// IntegerFraction.ToFloat and copied to deviceInfo.
			firmwareIntegerFraction.IntegerPart = Convert.ToInt16(InReport[Index++]);
			firmwareIntegerFraction.FractionalPartBaseMinus2 = Convert.ToUInt16(InReport[Index++]);;
			FirmwareVersion = firmwareIntegerFraction.ToFloat();
			deviceInfo.FirmwareVersion = FirmwareVersion;
		}

		protected override void PopulateAlarmInfo(ref int Index)
		{
			// The pair 0xFF, 0xFF means no delay; any other pair is big-endian.
			if ((InReport[Index] == 255) && (InReport[Index + 1] == 255))
			{
				AlarmDelay = 0;
				Index += 2;
			}
			else
			{
				AlarmDelay = (ushort)(InReport[Index++] << 8);
				AlarmDelay += (ushort)InReport[Index++];
			}
		}

		protected override void PopulateTimerStatus(ref int Index)
		{
			// The flag sits after the four count bytes. When it is set, the deadline is
			// CurrentTime plus the count in seconds. A cleared flag or a deadline already past
			// goes through the catch, which empties TimerRunTime and clears the flag.
			TimerRunEnabled = (InReport[Index + 4] == 0x01);

			try
			{
				if (TimerRunEnabled)
				{
					int tempInt = BitConverter.ToInt32(InReport, Index);
					deviceInfo.Log("[Status] Timer run set for: " + tempInt.ToString() + " seconds [" + InReport[Index].ToString("X") + 
						", " + InReport[Index + 1].ToString("X") + ", " + InReport[Index + 2].ToString("X") + ", " + InReport[Index + 3].ToString("X") + "]");

                    TimeSpan timeSpan = TimeSpan.FromSeconds(tempInt);
					TimerRunTime = new Time(CurrentTime.ToDateTime().AddSeconds(timeSpan.TotalSeconds));

					if (TimerRunTime.ToDateTime() < DateTime.Now) throw new Exception("Timer expired");
				}
				else throw new Exception("Timer run disabled");
			}
			catch (Exception)
			{
				TimerRunTime = new Time();
				TimerRunEnabled = false;
			}

			// All five timer bytes are skipped on every path.
			Index += 5; //skip the bytes
		}

        protected override void PopulateBatteryLevel(ref int Index)
        {
            // Both voltages are big-endian. The level is ((vBat − 4) / vRef) × 1522.26 − 252.94,
            // clamped to 0–100 and truncated. For example, vRef 1000 and vBat 204 give 51.512,
            // stored as 51.
            decimal vRef = (InReport[Index] << 8) + InReport[Index + 1];
            Index += 2;
            decimal vBat = (InReport[Index] << 8) + InReport[Index + 1];
            Index += 2;

            decimal batteryLevel = (((vBat - 4) / vRef) * 1522.26M) - 252.94M;

            //Battery level cannot exceed 100% nor be less than 0%
            if (batteryLevel > 100M)
                batteryLevel = 100M;
            else if (batteryLevel < 0M)
                batteryLevel = 0M;

            BatteryLevel = (byte)batteryLevel;
        }

        protected override void PopulateGainOffset(ref int Index)
		{
			// Reading calibration clears Setup.IncludeCalibration and stores the values in
			// GetCalibration, whereas Setup sends them from SetCalibration.
			deviceInfo.OpCodes.Setup.IncludeCalibration = false;
            deviceInfo.OpCodes.GetCalibration.InternalTemperatureGain = (ushort)(InReport[Index++] << 8);
            deviceInfo.OpCodes.GetCalibration.InternalTemperatureGain += (byte)InReport[Index++];
            // The signed offset is the shifted high byte plus the low byte, so 0xFF, 0xFE gives
            // −256 + 254 = −2.
            deviceInfo.OpCodes.GetCalibration.InternalTemperatureOffset = (short)(InReport[Index++] << 8);
			deviceInfo.OpCodes.GetCalibration.InternalTemperatureOffset += (byte)InReport[Index++];
		}

        private void PopulateCycleCompleted(ref int Index)
        {
            // Only the value 170 counts as memory full, and DataPacket uses that flag to choose
            // how far a download reads.
            MemoryFull = (InReport[Index++] == 170);
        }
    }
}
