/*
 * Builds the outgoing PicoLite setup report by writing this object's settings into OutReport,
 * starting at StartByte after the base class's PopulateReport runs. Each Populate helper writes
 * its bytes and advances the shared Index, so the call order in PopulateReport fixes every field's
 * offset. Moving or resizing one step shifts every field after it. PopulateTime must run before
 * PopulateTimerStatus, because the timer countdown is measured from the CurrentTime it sets.
 * Status derives from this class and overrides the same helpers to read the reply instead of
 * writing, and here PopulateStatus and PopulateExternalSensorStatus only throw.
 */
namespace DorbeRio.OpCodes.PicoLite
{
    using System;
    using Generic = DorbeRio.OpCodes.Generic;
    using AuxiliaryLibrary;
    using AuxiliaryLibrary.Tools;
	using DataNetBase.Defintions;
	using DataNetBase.Sensors;
	using DorbeRio.Definitions;
	using DorbeRio.Definitions.EC8xx;
	using Devices;
	using Settings;

	[Serializable]
    public class Setup : Generic.Setup, ICloneableEx
    {
        /// <summary>
        /// CurrentTime starts as an empty Time and is replaced with the local clock each time the
        /// report is built.
        /// </summary>
        public Setup(MicroXDevice deviceInfo)
            : base(deviceInfo, ProtocolTypeEnum.PicoLite)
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

		public override bool ParseAck(ref byte[] data)
        {
            bool returnValue = base.ParseAck(ref data);
            return returnValue;
        }

		protected override bool VerifyAck(ref int Index)
		{
			return base.VerifyAck(ref Index);
		}

		protected override void PopulateReport()
		{
			base.PopulateReport();
            int Index = StartByte;

            PopulateOpCodeSend(ref Index);
            PopulateSetup(ref Index);
            PopulateTime(ref Index);
            PopulateLCDnLEDConfiguration(ref Index);
            // UTC is one raw byte between the LED byte and the interval; Status.PopulateUTC reads
            // it from the same position.
            OutReport[Index++] = UTC;
            PopulateInterval(ref Index);
            PopulateAlarms(ref Index);
            PopulateTimerStatus(ref Index);
            PopulateAlarmInfo(ref Index);
            Index += 3; // RESERVED 3 bytes
            PopulateGainOffset(ref Index);

            // These 20 bytes are skipped without being written, and the comment string starts
            // after them.
            Index += 20;
            PopulateStringOut(ref Index, Comment, MicroLogDevice.CommentLength);
		}

        protected override void PopulateStatus(ref int Index)
		{
			throw new NotSupportedException();
		}

		protected override void PopulateSetup(ref int Index)
		{
			int shiftingBits = 0;

			// The bits are RunMode 0, CyclicMode 1, PushRun 2, Fahrenheit 3 and BoomerangActive 4,
			// so RunMode plus Fahrenheit gives 0x09. Status.PopulateStatus decodes the same masks.
			OutReport[Index++] =
				(byte)((Convert.ToByte(RunMode) << shiftingBits) |
						(Convert.ToByte(CyclicMode) << (shiftingBits + 1)) |
						(Convert.ToByte(PushRun) << (shiftingBits + 2)) |
						(Convert.ToByte(Fahrenheit) << (shiftingBits + 3)) |
						(Convert.ToByte(BoomerangActive) << (shiftingBits + 4)));
		}

		protected override void PopulateTime(ref int Index)
		{
			// The time written is taken when the report is built, not when the settings were
			// chosen.
			CurrentTime = new Time(DateTime.Now);
			CurrentTime.Populate(ref OutReport, ref Index);

			try
			{
				CurrentTime.ToDateTime();
			}
			catch (Exception e)
			{
				throw e;
			}
		}

        protected virtual void PopulateGainOffset(ref int Index)
		{
            // Calibration comes from the SetCalibration opcode and is written big-endian, high
            // byte first: gain 0x1234 becomes 0x12, 0x34, and offset -2 becomes 0xFF, 0xFE.
            ushort _gain = deviceInfo.OpCodes.SetCalibration.InternalTemperatureGain;
            short _offset = deviceInfo.OpCodes.SetCalibration.InternalTemperatureOffset;

            OutReport[Index++] = (byte)((_gain & 0xFF00) >> 8);
            OutReport[Index++] = (byte)(_gain & 0x00FF);
            OutReport[Index++] = (byte)((_offset & 0xFF00) >> 8);
            OutReport[Index++] = (byte)(_offset & 0x00FF);
        }

		protected override void PopulateLCDnLEDConfiguration(ref int Index)
		{
			int shiftingBits = 3;

			// Red configuration fills bits 0–2 (cast, not masked), the blink flag is bit 3, and
			// green configuration starts at bit 4.
			OutReport[Index++] =
				(byte)((byte)RedLEDConfiguration |
						(Convert.ToByte(RedLEDBlinkOnNormalized) << shiftingBits) |
						((byte)GreenLEDConfiguration << (shiftingBits + 1)));
		}

        protected override void PopulateInterval(ref int Index)
        {
            // Interval is sent in device units and little-endian, which is the reverse of the gain
            // bytes. For example, 600 with IntervalUnits 10 gives 60, written 0x3C, 0x00, and
            // integer division drops any remainder. deviceInfo must be a PicoLiteDevice.
            int tempValue = Interval / (deviceInfo as PicoLiteDevice).IntervalUnits;
            
            OutReport[Index++] = (byte)(tempValue & 0x00FF);
            OutReport[Index++] = (byte)((tempValue & 0xFF00) >> 8);
        }

		protected override void PopulateAlarms(ref int Index)
		{
            // The internal temperature alarm is the only alarm, and it maps to sensor index 0.
            PopulateAlarmsAux(ref Index, ref InternalTemperatureAlarm, 0);
		}

		protected override void PopulateAlarmInfo(ref int Index)
		{
			// Alarm delay is big-endian; Status.PopulateAlarmInfo reads it back in the same order.
			OutReport[Index++] = (byte)((AlarmDelay & 0xFF00) >> 8);
			OutReport[Index++] = (byte)(AlarmDelay & 0x00FF);
		}

		protected override void PopulateAlarmsAux(ref int index, ref Alarm alarmValue, int sensorIndex)
		{
			// Each limit is converted to the sensor's digital value, and only the first byte that
			// BitConverter returns is kept, high limit first and then low limit. A fractional part
			// above 255 throws before anything is written.
			if (alarmValue.CorrectedHigh.FractionalPartBaseMinus2 > 255) throw new Exception("Fractional part of AlarmValue exceeds expected value");
			float float32HighLimit = alarmValue.CorrectedHigh.ToFloat();
			float float32LowLimit = alarmValue.CorrectedLow.ToFloat();

			byte[] bytes = BitConverter.GetBytes(deviceInfo.SensorInfoList[sensorIndex].GetDigitalValueFromSensorValue(float32HighLimit, true, false));
			OutReport[index++] = bytes[0];

			bytes = BitConverter.GetBytes(deviceInfo.SensorInfoList[sensorIndex].GetDigitalValueFromSensorValue(float32LowLimit, true, false));
			OutReport[index++] = bytes[0];
		}

		protected override void PopulateTimerStatus(ref int Index)
		{
			// The four count bytes start as zeros and are written unchanged when the timer is off
			// or its times cannot be converted.
			Byte[] bytes = new Byte[4];

			if (TimerRunEnabled)
			{
				int tempInt = -1;

				try
				{
					// The value is the seconds from CurrentTime to TimerRunTime, rounded up, so
					// 90.2 s becomes 91. If either time cannot be converted, TimerRunEnabled is
					// cleared and the count bytes stay zero.
					tempInt = Convert.ToInt32(Math.Ceiling((TimerRunTime.ToDateTime() - CurrentTime.ToDateTime()).TotalSeconds));
					bytes = BitConverter.GetBytes(tempInt);
				}
				catch (Exception)
				{
					TimerRunEnabled = false;
				}

				// The layout is a four-byte count followed by a flag byte;
				// Status.PopulateTimerStatus tests the flag at Index + 4.
				Array.Copy(bytes, 0, OutReport, Index, 4);
				Index += 4;
				OutReport[Index++] = 0x01;

				deviceInfo.Log("[Setup] Timer run set for: " + tempInt.ToString() + " seconds [" +
						bytes[0].ToString("X") + ", " + bytes[1].ToString("X") + ", " + bytes[2].ToString("X") + ", " + bytes[3].ToString("X") + "]");
			}
			else
			{
				// A disabled timer still takes five bytes: four zero count bytes and a flag of
				// 0x00.
				Array.Copy(bytes, 0, OutReport, Index, 4);
				Index += 4;
				OutReport[Index++] = 0x00;
			}
		}

		protected override void PopulateExternalSensorStatus(ref int Index)
		{
			throw new NotSupportedException();
		}

        #region ICloneableEx Members

        /// <summary>
        /// This property satisfies ICloneableEx and is only stored here.
        /// </summary>
        public bool Cloning { get; set; }
        #endregion
    }
}
