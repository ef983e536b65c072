/*
 * Decodes PicoLite2 download packets into sensor readings. After VerifyAck, ParseData reads a
 * two-byte packet address and then up to 61 one-byte readings. Each reading is stamped with
 * CurrentTime, which advances by TimeBetweenSamples per sample, converted through sensor 0,
 * adjusted for calibration and added to the data. Download addresses, Status.MemoryFull and
 * TimeBetweenSamples are shared state on deviceInfo. InitializeTime must set CurrentTime before
 * parsing. Bytes 248, 249, 253 and 254 are handled specially.
 */
namespace DorbeRio.OpCodes.PicoLite2
{
	using System;
	using Generic = DorbeRio.OpCodes.Generic;
    using Devices;
	using DataNetBase.Defintions;
    using DataNetBase.Devices;
    using DataNetBase.Sensors;
    using DataNetBase;
	using Definitions.EC8xx;

    [Serializable]
    public class DataPacket : PicoLite.DataPacket
    {
		protected const byte MAXIMUM_DIGITAL_VALUE = 240;
		/// <summary>
		/// A DUMMY byte yields no reading, but its sample time is still counted.
		/// </summary>
		public const byte DUMMY = 249;

		/// <summary>
		/// This holds the first packet's start time, set once alongside FirstPacketDateTime.
		/// </summary>
		private DateTime startTime;

        public DataPacket(MicroXDevice deviceInfo) : base(deviceInfo) { }

        protected override void InitializeOpCodeSend() {}
        protected override void InitializeOpCodeAck()
        {
			OpCodeAck = OpCodes.Ack.DataPacket;
        }

		public override bool ParseAck(ref byte[] data)
        {
            return base.ParseAck(ref data);
		}

		public override Result ParseAck(Byte[] InReport) { throw new NotSupportedException(); }

        public override Result ParseAck(Byte[] data, ref DateTime FirstPacketDateTime)
		{
			bool returnValue = base.ParseAck(ref data);
			int Index = StartByte;

			if (VerifyAck(ref Index))
			{
				// Once CurrentAddress reaches AbsEndAddress, no more data is parsed. An ack that
				// fails verification reports NextPacketAvailable.
				if (CurrentAddress >= deviceInfo.OpCodes.Download.AbsEndAddress) return Result.EndOfPackets;
				else
				{
					Result result = ParseData(ref Index, ref FirstPacketDateTime);
					return result;
				}
			}
			else return Result.NextPacketAvailable;
		}

		private void DecreaseCurrentTimeByCycleStartTime()
		{
			// Time is moved back by TimeBetweenSamples × (AbsEndAddress − EndAddress). For
			// example, 1000 − 400 at interval 60 gives 60 × 600, and CurrentTime restarts from the
			// result.
			int count = (deviceInfo.OpCodes.Download.AbsEndAddress - deviceInfo.OpCodes.Download.EndAddress);
			deviceInfo.OpCodes.Download.StartTimeDate.Decrease(deviceInfo.TimeBetweenSamples * count);
			CurrentTime = new Time(deviceInfo.OpCodes.Download.StartTimeDate);
		}

		private Boolean IsReportFilledWith0xFFs(int Index)
		{
			// The method returns true when every byte from Index to ReportSize is 0xFF, including
			// when that range is empty.
			for (int i = Index; i < ReportSize; i++) if (InReport[i] != 0xFF) return false;
			return true;
		}

		protected override Result ParseData(ref int Index, ref DateTime FirstPacketDateTime)
		{
			int TotalReadingsInOnePackage = 61;

			try
			{
				PacketAddress = BitConverter.ToUInt16(InReport, Index);
				Index += 2; // PacketAddress (2 byte size)

				// Only the first packet sets this, one second before CurrentTime, and the ref
				// carries it back so later packets skip this step.
				if (FirstPacketDateTime == DateTime.MinValue)
				{
					FirstPacketDateTime = CurrentTime.ToDateTime().AddSeconds(-1);
					startTime = FirstPacketDateTime;
				}

				CurrentAddress = PacketAddress;

				if (CurrentAddress < deviceInfo.OpCodes.Download.StartAddress)
				{
					return Result.Error;
				}

				// With memory full, reading runs to AbsEndAddress; otherwise it stops at
				// EndAddress.
				int AbsoluteEndAddress = deviceInfo.OpCodes.Status.MemoryFull ? deviceInfo.OpCodes.Download.AbsEndAddress : deviceInfo.OpCodes.Download.EndAddress;

				int Count = 0;
				while (Count < TotalReadingsInOnePackage && CurrentAddress < AbsoluteEndAddress)
				{
					if (CurrentAddress == deviceInfo.OpCodes.Download.AbsEndAddress - 1) Console.Write("ALRIGHT!!");

					// Byte 248 is skipped without advancing time. DUMMY is skipped but advances
					// time. Byte 254 is read as 240 and 253 as 0.
					if (InReport[Index] != 248)
					{
						if (InReport[Index] == DUMMY) Index++;
						else
						{
							if (InReport[Index] == 254) InReport[Index] = 240;
							else if (InReport[Index] == 253) InReport[Index] = 00;
							// Progress is a percentage of the address range; start 0, end 1000 and
							// current 250 give 25.
							deviceInfo.QueueProgress = Convert.ToByte((100 * (CurrentAddress - deviceInfo.OpCodes.Download.StartAddress)) / (AbsoluteEndAddress - deviceInfo.OpCodes.Download.StartAddress));

							UInt16 Reading = GetDigitalReading(ref Index);
							if (Reading < 32) Console.Write("");

							AddReading(ref Index, Reading, CurrentTime, false, PicoLite2TimeStampTypeEnum.NONE);
						}
						CurrentTime.Increase((Int64)deviceInfo.TimeBetweenSamples);
					}
					else
					{
						Index++;
					}

					// When memory is full and the address just before EndAddress is reached, the
					// clock is rewound through DecreaseCurrentTimeByCycleStartTime.
					if ((CurrentAddress + 1) == deviceInfo.OpCodes.Download.EndAddress && deviceInfo.OpCodes.Status.MemoryFull)
					{
						DecreaseCurrentTimeByCycleStartTime();
					}
					// Address and count advance once per byte, whatever the byte held.
					CurrentAddress++;
					Count++;
				}
				return CurrentAddress < AbsoluteEndAddress ? Result.NextPacketAvailable : Result.EndOfPackets;
			}
			catch (Exception)
			{
				// ExpectedPacketTime is cleared before the exception is rethrown.
				ExpectedPacketTime = null;
				throw;
			}
		}

		protected virtual UInt16 GetDigitalReading(ref int Index)
		{
			// A DUMMY byte returns UInt16.MaxValue; any other byte is returned as its value.
			if (InReport[Index] == DUMMY)
			{
				Index++;
				return UInt16.MaxValue;
			}
			return Convert.ToUInt16(InReport[Index++]);
		}

		/// <summary>
		///     Add a single reading to the reading list for a specific sensor. Also, include the
		///     timestamp if the user requested it.
		/// </summary>
		protected virtual void AddReading(ref int Index, ushort Reading, DorbeRio.OpCodes.Time StampTime, bool IncludeTimeStamp, PicoLite2TimeStampTypeEnum PicoLite2TimeStampType)
		{
			// With a timestamp, StampTime is advanced in place before use, and deviceInfo must be
			// a PicoLiteIIDevice.
			if (IncludeTimeStamp) StampTime.Increase(((PicoLiteIIDevice)deviceInfo).TimeDifferenceInSeconds);

			// get the sensor reading
			float value = deviceInfo.SensorInfoList[0].GetSensorValueFromDigitalValue(Reading,true,false);

			// Adjust the value to the device's calibration settings.
			(deviceInfo as PicoLiteDevice).IncorporateCalibrationIntoReading(ref value);

			// Add the reading to the data list.
			AddSensorReading((SensorIndexEnum)0, value, StampTime.ToDateTime());

			if (IncludeTimeStamp)
			{
				var ats = new AnnotatedTimeStamp(StampTime.ToDateTime(), value, (TimeStampTypeEnum)PicoLite2TimeStampType);
				addTimeStamp(ats);

				// END_OF_EVENT is recorded as TimeAboveTemp and START_OF_EVENT as TimeBelowTemp.
				if (PicoLite2TimeStampType == PicoLite2TimeStampTypeEnum.END_OF_EVENT)
				    deviceInfo.EventList.AddTimeStamp(ats, DataNetBase.EventTypeEnum.TimeAboveTemp);
				else if (PicoLite2TimeStampType == PicoLite2TimeStampTypeEnum.START_OF_EVENT)
				    deviceInfo.EventList.AddTimeStamp(ats, DataNetBase.EventTypeEnum.TimeBelowTemp);
			}
		}

		/// <summary>
		///     Add a time stamp to the list.
		/// </summary>
		/// <param name="ats">Annotated time stamp to add.</param>
		protected virtual void addTimeStamp(AnnotatedTimeStamp ats)
		{
            AddTimeStamp((SensorIndexEnum)0, ats);
		}

		protected override void PopulateReport()
		{
			// This packet is only received, so building an outgoing report throws.
			throw new Exception("Illegal function call PopulateReport");
		}

		public override void InitializeTime(DorbeRio.OpCodes.Time time)
		{
			// A new Time is made from the given time before parsing starts.
			CurrentTime = new Time(time);
		}
	}
}
