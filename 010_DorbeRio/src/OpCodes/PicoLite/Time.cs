/*
 * Encodes PicoLite times. Parse and Populate use six BCD bytes: two-digit year, month, day, hour,
 * minute and second. Data packet times take the date from a starting time and read hour, minute
 * and second as plain binary bytes. ParseTimeStamp reads a packed form whose single year digit is
 * resolved against a starting time.
 */
namespace DorbeRio.OpCodes.PicoLite
{
	using System;
	using AuxiliaryLibrary.Tools;
	using DataNetBase;
	using Definitions;
	using Generic = DorbeRio.OpCodes.Generic;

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

		public Time() : base() { }
        public Time(DorbeRio.OpCodes.Time TimeObject) : base(TimeObject) { }
		public Time(DateTime TimeObject) : base(TimeObject) { }

		public override void Parse(byte[] Report, ref long Index)
		{
			Year = Report[Index++].BCD2Byte();
			Month = Report[Index++].BCD2Byte();
			Day = Report[Index++].BCD2Byte();
			Hour = Report[Index++].BCD2Byte();
			Minute = Report[Index++].BCD2Byte();

			// Minute and second values above 59 are clamped to 59 with a console message; the
			// other fields are not checked.
			if (Minute >= 60)
			{
				Console.Write("Incorrect Minute format");
				Minute = 59;
			}

			Second = Report[Index++].BCD2Byte();

			if (Second >= 60)
			{
				Console.Write("Incorrect Second format");
                Second = 59;
			}
		}

		public void ParseAux(byte[] Report, ref long Index)
		{
		}


		public override void Set(DateTime dateTime)
		{
			// Only the last two digits of the year are kept, matching the two-digit BCD year that
			// Populate writes.
			Year = Convert.ToByte(dateTime.Year % 100);
			Month = Convert.ToByte(dateTime.Month);
			Day = Convert.ToByte(dateTime.Day);
			Hour = Convert.ToByte(dateTime.Hour);
			Minute = Convert.ToByte(dateTime.Minute);
			Second = dateTime.Second;
		}

		public override Boolean ParseDataPacketTime(
			Byte[] Report, ref long Index, DorbeRio.OpCodes.Time StartingTime)
		{
			// The date comes from StartingTime, the three bytes are not BCD-decoded, and the
			// method always returns true.
			Year = StartingTime.Year;
			Month = StartingTime.Month;
			Day = StartingTime.Day;
			Hour = Report[Index++];
			Minute = Report[Index++];
			Second = Report[Index++];

			return (true);
		}

		public override void Populate(ref byte[] Report, ref long Index)
		{
			// Each field becomes one BCD byte, so minute 45 is written as 0x45.
			Report[Index++] = Transformation.IntToBCD(Year);
			Report[Index++] = Transformation.IntToBCD(Month);
			Report[Index++] = Transformation.IntToBCD(Day);
			Report[Index++] = Transformation.IntToBCD(Hour);
			Report[Index++] = Transformation.IntToBCD(Minute);
			Report[Index++] = Transformation.IntToBCD(Second);
		}

		public void ParseTimeStamp(Byte[] Report, ref int Index, DorbeRio.OpCodes.Time StartingTime)
		{
			// The first byte holds a year digit in the high nibble and the binary month in the low
			// nibble. Day is masked to 6 bits before BCD decoding.
			Year = Convert.ToByte(Report[Index] >> 4);
			Month = Convert.ToByte(Report[Index++] & 15);

			FindCorrectYear(StartingTime);

			Day = Convert.ToByte(Report[Index++] & 63).BCD2Byte();
			Hour = Report[Index++].BCD2Byte();
			Minute = Report[Index++].BCD2Byte();
			Second = Report[Index++].BCD2Byte();
		}

		private void FindCorrectYear(DorbeRio.OpCodes.Time StartingTime)
		{
			// If the digit matches the last digit of StartingTime.Year, that year is kept;
			// otherwise StartingTime.Year + 1 is used. For example, a starting year of 47 with
			// digit 7 gives 47, and digit 8 gives 48.
			int FirstPacketTimeYearBaseZeroLastDigit = StartingTime.Year % 10;

			if (FirstPacketTimeYearBaseZeroLastDigit > Year)
				Year = Convert.ToByte(StartingTime.Year + 1);
			else if (FirstPacketTimeYearBaseZeroLastDigit < Year)
				Year = Convert.ToByte(StartingTime.Year + 1);
			else //equal
				Year = StartingTime.Year;
		}

		/// <summary>
		/// Clone builds a new Time through the copy constructor.
		/// </summary>
		public override Object Clone()
		{
			return new Time(this);
		}
	}
}
