/*
 * Packs and unpacks EC8xx timestamps as four bytes holding a two-digit year in 6 bits, month 4,
 * day 5, hour 5, minute 6 and second 6. Populate and Parse mirror each other, with the month and
 * hour each split across two bytes. ParseDataPacketTime reads sample timestamps that carry no year
 * bits and takes the year from a starting time.
 */
using System;
using DorbeRio;

namespace DorbeRio.OpCodes.EC8xx
{
	[Serializable]
	public class Time : DorbeRio.OpCodes.Time
	{
		public static Time Now
		{
			get
			{
				return new Time(DateTime.Now);
			}
		}

		public Time()
			: base()
		{
		}

		public Time(DorbeRio.OpCodes.Time TimeObject)
			: base(TimeObject)
		{
		}

		public Time(DateTime TimeObject)
			: base(TimeObject)
		{
		}

		public override void Parse(byte[] Report, ref long Index)
		{
			Year = (byte)((Report[Index] & 0xFC) >> 2);
			Month = (byte)((Report[Index++] & 0x03) << 2);

			ParseAux(Report, ref Index);
		}

		public void ParseAux(byte[] Report, ref long Index)
		{
			Month += (byte)((Report[Index] & 0xC0) >> 6);
			Day = (byte)((Report[Index] & 0x3E) >> 1);
			Hour = (byte)((Report[Index++] & 0x01) << 4);
			Hour = (byte)(Hour + (byte)((Report[Index] & 0xF0) >> 4));
			Minute = (byte)((Report[Index++] & 0x0F) << 2);
			Minute = (byte)(Minute + (byte)((Report[Index] & 0xC0) >> 6));
			Second = (byte)(Report[Index++] & 0x3F);
		}

		public override void Set(DateTime dateTime)
		{
			// Only the last two digits of the year are kept, so 2024 becomes 24, which fits the
			// 6-bit field.
			Year = Convert.ToByte(dateTime.Year % 100);
			Month = Convert.ToByte(dateTime.Month);
			Day = Convert.ToByte(dateTime.Day);
			Hour = Convert.ToByte(dateTime.Hour);
			Minute = Convert.ToByte(dateTime.Minute);
			Second = dateTime.Second;
		}

		public override bool ParseDataPacketTime(byte[] Report, ref long Index, DorbeRio.OpCodes.Time StartingTime)
		{
			// Bit 6 of the first byte marks a time-stamp record and is returned to the caller.
			byte HighBit = (byte)((Report[Index] & 0x40) >> 6);
			if (HighBit == 1)
				Devices.MicroXDevice.WriteToLog("Found time stamp");

			if (Day == 29 && Month == 2 && StartingTime.Year % 4 != 0)
			{
				Devices.MicroXDevice.WriteToLog("Fixing Found time stamp for leap year.");
				if (Year == 14 || Year == 15) 	Year = 16;
			}
			else
				Year = StartingTime.Year;

			Month = (byte)((Report[Index++] & 0x03) << 2);

			ParseAux(Report, ref Index);

			// A rebuilt time earlier than the start means the samples crossed a year end, so the
			// year moves forward one; a start in December 23 with a sample reading January gives
			// year 24.
			if (this < StartingTime)
				Year++;

			return (HighBit == 1);
		}
		public override void Populate(ref byte[] Report, ref long Index)
		{
			// Year 24 and month 11 (0b1011) give a first byte of 0x60 | 0x02 = 0x62, and the
			// month's low bits 0b11 go to the top of the second byte.
			Report[Index++] = (byte)((Year << 2) | ((Month & 0x0C) >> 2));
			Report[Index++] = (byte)(((Month & 0x03) << 6) | (this.Day & 0x1F) << 1 | ((Hour & 0x10) >> 4));
			Report[Index++] = (byte)(((Hour & 0x0F) << 4) | (this.Minute & 0x3C) >> 2);
			Report[Index++] = (byte)((Minute & 0x03) << 6 | (Second & 0x3F));
		}

		public override object Clone()
		{
			return new Time(this);
		}
	}
}
