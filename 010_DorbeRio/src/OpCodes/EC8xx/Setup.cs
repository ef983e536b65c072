/*
 * Serializes the EC8xx setup command into OutReport. After the base header, PopulateReport writes
 * the opcode, two flag bytes, the current clock, the external sensor byte, the LCD/LED byte, the
 * interval, four alarm blocks, the UTC byte, the alarm delay, a second flag byte, nine skipped
 * bytes and the comment. All steps share one index passed by ref, so changing the size or order of
 * any step shifts every later field.
 */
using System;
using System.Text;
using DataNetBase.Defintions;
using AuxiliaryLibrary;
using AuxiliaryLibrary.MathLib;
using DataNetBase;

namespace DorbeRio.OpCodes.EC8xx
{
	[Serializable]
	public class Setup : Generic.Setup, ICloneableEx
	{
		public Setup(Devices.MicroXDevice deviceInfo)
			: base(deviceInfo, deviceInfo.Protocol)
		{
			CurrentTime = new Time();
		}

		protected override void InitializeOpCodeSend()
		{
			OpCodeSend = OpCodes.Send.Setup;
		}

		protected override void InitializeOpCodeAck()
		{

		}

		/// <summary>
		/// Hides the base Cloning property with a separate auto-property, so code reaching this
		/// object through the base type sees the base value.
		/// </summary>
		public new bool Cloning
		{
			get;
			set;
		}

		public override bool ParseAck(ref byte[] data)
		{
			bool retValue = base.ParseAck(ref data);
			return retValue;
		}

		protected override bool VerifyAck(ref int Index)
		{
			return base.VerifyAck(ref Index);
		}

		protected override void PopulateReport()
		{
			base.PopulateReport();

			int tmpIndex = StartByte;
			PopulateOpCodeSend(ref tmpIndex);
			PopulateSetup(ref tmpIndex);
			PopulateTime(ref tmpIndex);
			PopulateExternalSensorStatus(ref tmpIndex);
			PopulateLCDnLEDConfiguration(ref tmpIndex);
			PopulateInterval(ref tmpIndex);
			PopulateAlarms(ref tmpIndex);
			// The UTC byte is written inline, between the alarm blocks and the alarm delay.
			OutReport[tmpIndex++] = UTC;
			PopulateAlarmInfo(ref tmpIndex);
			PopulateSetup2(ref tmpIndex);
			// Nine bytes are stepped over without being written, leaving whatever OutReport
			// already held there.
			tmpIndex += 9;
			PopulateStringOut(ref tmpIndex, Comment, Devices.MicroLogDevice.CommentLength);
		}

		protected override void PopulateExternalSensorStatus(ref int Index)
		{
			if (ExternalSensorActive)
			{
				deviceInfo.Log("Setting up ExternalSensorType: " + ExternalSensorType);
				// Sensor type goes in the low bits, unit code from bit 4 and the user-defined flag
				// in bit 7; type 3, unit 2 and user-defined give 0x03 | 0x20 | 0x80 = 0xA3.
				OutReport[Index++] = (byte)((byte)ExternalSensorType | ((byte)ExternalSensorUnitCode << 4) | Convert.ToByte(UserDefined) << 7);
			}
			else
				OutReport[Index++] = 0;
		}

		protected override void PopulateStatus(ref int Index)
		{
			throw new NotSupportedException();
		}

		protected override void PopulateSetup(ref int Index)
		{
			bool MemorySizeBit;

			// Firmware 0.53 or older takes the top bit of the first flag byte from the
			// SetMemorySize opcode, and later firmware takes it from the device setup's boomerang
			// flag.
			MemorySizeBit = deviceInfo.FirmwareVersion <= 0.53 ? ((SetMemorySize)deviceInfo.OpCodes.SetMemorySize).MemorySizeBit : deviceInfo.OpCodes.Setup.BoomerangActive;

			int offset = 0;
			// Bits 0 to 7 are filled in the order listed, with the memory-size or boomerang bit
			// last.
			OutReport[Index++] =
				(byte)((Convert.ToByte(RunMode) << offset++) |
							(Convert.ToByte(CyclicMode) << offset++) |
							(Convert.ToByte(PushRun) << offset++) |
							(Convert.ToByte(Fahrenheit) << offset++) |
							(Convert.ToByte(StopOnKeyPress) << offset++) |
							(Convert.ToByte(TestMode) << offset++) |
							(Convert.ToByte(StopOnDisconnect) << offset++) |
							(Convert.ToByte(MemorySizeBit) << offset++));
			offset = 0;
			int averagePointOffset = getAverageOffset();
			// Bits 0 to 2 hold the sensor and dew point flags, and the average points are shifted
			// left by 3; AveragePoints 2 with offset 1 puts 3 there, giving 0x18.
			OutReport[Index++] =
				(byte)((Convert.ToByte(InternalTemperatureSensorActive) << offset++) |
							(Convert.ToByte(InternalHumiditySensorActive) << offset++) |
							(Convert.ToByte(DisplayDewPoint) << offset++) |
							((AveragePoints + averagePointOffset) << offset++));
		}
		protected int getAverageOffset()
		{  // if device was read, but does not have the new upper average point, then need to use offset on V2 devices.
			return ((deviceInfo.IdentificationStage == IdentificationStages.Identified) 
				&& (!deviceInfo.SupportsMivaraV2)
				) ? 1 : 0;
		}
		protected override void PopulateTime(ref int Index)
		{
			// The PC's local time at send time is always sent, replacing any CurrentTime set
			// earlier, and is written as four packed bytes.
			CurrentTime =  new Time(DateTime.Now);
			CurrentTime.Populate(ref OutReport, ref Index);
		}

		protected override void PopulateLCDnLEDConfiguration(ref int Index)
		{
			// LCDConfiguration fills the low four bits and the four LED flags fill bits 4 to 7.
			int offset = 4;
			OutReport[Index++] =
				(byte)(((byte)LCDConfiguration) |
					(Convert.ToByte(LEDBlinkOnInternalTemperatureAlarm) << offset++) |
					(Convert.ToByte(LEDBlinkOnInternalHumidityAlarm) << offset++) |
					(Convert.ToByte(LEDBlinkOnExternalSensorAlarm) << offset++) |
					(Convert.ToByte(RedLEDBlinkOnNormalized) << offset++));
		}
		protected override void PopulateInterval(ref int Index)
		{
			// Interval is little-endian: 300 (0x012C) goes out as 0x2C, then 0x01.
			OutReport[Index++] = (byte)(Interval & 0x00FF);
			OutReport[Index++] = (byte)((Interval & 0xFF00) >> 8);
		}
		protected override void PopulateAlarms(ref int Index)
		{
			// There are four 6-byte blocks, and only index 2 triggers the user-defined conversion,
			// so the dew point alarm sharing index 0 is harmless.
			PopulateAlarmsAux(ref Index, ref InternalTemperatureAlarm, 0);
			PopulateAlarmsAux(ref Index, ref InternalHumidityAlarm, 1);
			PopulateAlarmsAux(ref Index, ref DewPointAlarm, 0);
			PopulateAlarmsAux(ref Index, ref ExternalSensorAlarm, 2);
		}
		protected override void PopulateAlarmInfo(ref int Index)
		{
			// Alarm delay is big-endian, unlike Interval: 300 goes out as 0x01, then 0x2C.
			OutReport[Index++] = (byte)((AlarmDelay & 0xFF00) >> 8);
			OutReport[Index++] = (byte)(AlarmDelay & 0x00FF);
		}
		protected override void PopulateAlarmsAux(ref int Index, ref Alarm AlarmValue, int SensorIndex)
		{
			byte[] bytes;

			// For a user-defined external sensor, the displayed limits are converted to raw values
			// and stored back into the alarm, so serializing changes the alarm object itself.
			if ((SensorIndex == 2) && (UserDefined))
			{
				var tmp = deviceInfo.OpCodes.SetDefinedSensor.ExternalSensorInfo.FromUserDefinedValue(AlarmValue.High.ToFloat(), deviceInfo.SupportsMivaraV1);
				AlarmValue.High = new IntegerFraction(tmp);

				tmp = deviceInfo.OpCodes.SetDefinedSensor.ExternalSensorInfo.FromUserDefinedValue(AlarmValue.Low.ToFloat(), deviceInfo.SupportsMivaraV1);
				AlarmValue.Low = new IntegerFraction(tmp);
			}

			// Each limit is written high first, then low, as the first two bytes of the integer
			// part in BitConverter order plus one fraction byte, and a fraction above 255 throws.
			if (AlarmValue.High.FractionalPartBaseMinus2 > 255)
				throw new Exception("Fractional part of AlarmValue exceeds expected value");
			else
				bytes = BitConverter.GetBytes(AlarmValue.High.IntegerPart);

			OutReport[Index++] = bytes[0];
			OutReport[Index++] = bytes[1];
			OutReport[Index++] = Convert.ToByte(AlarmValue.High.FractionalPartBaseMinus2);

			if (AlarmValue.Low.FractionalPartBaseMinus2 > 255)
				throw new Exception("Fractional part of AlarmValue exceeds expected value");
			else
				bytes = BitConverter.GetBytes(AlarmValue.Low.IntegerPart);

			OutReport[Index++] = bytes[0];
			OutReport[Index++] = bytes[1];
			OutReport[Index++] = Convert.ToByte(AlarmValue.Low.FractionalPartBaseMinus2);
		}
		/// <summary>
		/// The second flag byte holds the display options, deep sleep, the four alarm Active flags
		/// and LED on alarm, bits 0 to 7.
		/// </summary>
		protected virtual void PopulateSetup2(ref int Index)
		{
			int offset = 0;
			OutReport[Index++] =
				(byte)((Convert.ToByte(ShowMinMax) << offset++) |
							(Convert.ToByte(ShowPast24HMinMax) << offset++) |
							(Convert.ToByte(DeepSleepMode) << offset++) |
							(Convert.ToByte(InternalTemperatureAlarm.Active) << offset++) |
							(Convert.ToByte(InternalHumidityAlarm.Active) << offset++) |
							(Convert.ToByte(ExternalSensorAlarm.Active) << offset++) |
							(Convert.ToByte(DewPointAlarm.Active) << offset++) |
							(Convert.ToByte(EnableLEDOnAlarm) << offset++));
		}
	}
}
