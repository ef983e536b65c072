using System;

namespace DorbeRio.OpCodes.ML1
{
    /// <summary>
    /// This class holds a timestamp's parsing and population functions.
    /// </summary>
    public class Time : DorbeRio.OpCodes.Time
    {
        /// <summary>
        /// Empty constructor.
        /// </summary>
        public Time() 
        {
        }
         
        /// <summary>
        /// Constructor. It takes another timestamp as input.
        /// </summary>
        /// <param name="TimeObject">Timestamp to copy.</param>
        public Time(Time TimeObject):base(TimeObject)
        {
        }

        /// <summary>
        /// Constructor. It takes .Net timestamp as input.
        /// </summary>
        /// <param name="TimeObject">Timestamp to copy.</param>
        public Time(DateTime TimeObject):base(TimeObject)
        {
        }

        /// <summary>
        /// Parsing function to be used with the status ack.
        /// </summary>
        /// <param name="Report">Report.</param>
        /// <param name="Index">Index from which the parsing should begin at.</param>
        public override void Parse(byte[] Report, ref long Index)
        {
            // The status form takes six bytes, one per field with the year as two digits, and
            // leaves Index just after them.
            Year = Report[Index++];
            Month = Report[Index++];
            Day = Report[Index++];
            Hour = Report[Index++];
            Minute = Report[Index++];
            Second = Report[Index++];
        }

        /// <summary>
        /// Parsing function to be used with the download ack.
        /// </summary>
        /// <param name="Report">Report.</param>
        /// <param name="Index">Index from which the parsing should begin at.</param>
        public void ParseAux(byte[] Report, ref long Index)
        {
            // Month is added to and not assigned, so the caller must set its upper bits first;
            // this reads the low two month bits, day, hour, minute and second from three bytes.
            Month += (byte)((Report[Index] & 0xC0) >> 6);
            Day = (byte)((Report[Index] & 0x3E) >> 1);

            // Hour is split across bytes, with its top bit at the end of the first byte and its
            // low four bits at the top of the next byte.
            Hour = (byte)((Report[Index++] & 0x01) << 4);
            Hour += (byte)((Report[Index] & 0xF0) >> 4);

            Minute = (byte)((Report[Index++] & 0x0F) << 2);
            Minute += (byte)((Report[Index] & 0xC0) >> 6);
            
            Second = (byte)(Report[Index++] & 0x3F);
        }

        /// <summary>
        /// Sets the timestamp.
        /// </summary>
        /// <param name="dateTime">.Net timestamp.</param>
        public override void Set(DateTime dateTime)
        {
            // For example, year 2024 is stored as 24.
            Year = Convert.ToByte(dateTime.Year % 100); // this only keeps the last 2 digits (e.g. 2010Y is 10Y)
            Month = Convert.ToByte(dateTime.Month);
            Day = Convert.ToByte(dateTime.Day);
            Hour = Convert.ToByte(dateTime.Hour);
            Minute = Convert.ToByte(dateTime.Minute);
            Second = dateTime.Second;
        }

        /// <summary>
        /// Parses a data packet's timestamp.
        /// </summary>
        /// <param name="Report">Report.</param>
        /// <param name="Index">Index from which the parsing should begin at.</param>
        /// <param name="StartingTime">Previous time stamp.</param>
        /// <returns>Always false.</returns>
        public override bool ParseDataPacketTime(byte[] Report, ref long Index, DorbeRio.OpCodes.Time StartingTime)
        {
            try
            {
                // Four bytes hold 6 year bits, 4 month bits, 5 day bits, 5 hour bits, 6 minute
                // bits and 6 second bits. For example, bytes 0x60 0x4A 0xA7 0xAD give year 24,
                // month 1, day 5, hour 10, minute 30 and second 45.
                Year = Convert.ToByte(Report[Index] / 0x04);
                Month = Convert.ToByte((((Report[Index]) & 0x03) * 0x04) + ((Report[Index + 1]) / 0x40));
                Day = Convert.ToByte(((Report[Index + 1]) & 0x3E) / 0x02);
                Hour = Convert.ToByte((((Report[Index + 1]) & 0x01) * 0x10) + (((Report[Index + 2]) & 0xF0) / 0x10));
                Minute = Convert.ToByte((((Report[Index + 2]) & 0x0F) * 0x04) + ((Report[Index + 3]) / 0x40));
                Second = Convert.ToByte((Report[Index + 3]) & 0x3F);
                // Index moves past the four packed bytes even though StartingTime is not used.
                Index += 0x04;

                return false;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Populates the timestamp in a report.
        /// </summary>
        /// <param name="Report">Report.</param>
        /// <param name="Index">Index from which the population should begin at.</param>
        public override void Populate(ref byte[] Report, ref long Index)
        {
            // This writes the same six-byte layout that Parse reads, and Report must have room for
            // six bytes from Index.
            Report[Index++] = Year;
            Report[Index++] = Month;
            Report[Index++] = Day;
            Report[Index++] = Hour;
            Report[Index++] = Minute;
            Report[Index++] = Convert.ToByte(Second);
        }

        /// <summary>
        /// Creates a copy of the timestamp.
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            return new Time(this);
        }
    }
}
