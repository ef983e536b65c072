/*
 * Holds a logger clock value whose byte layout each subclass defines through the abstract Parse,
 * Populate and Set; the base class checks validity, converts to DateTime and compares. Ordering
 * goes through ticks, with every invalid time counting as zero. Equality compares the six fields,
 * so two different invalid times are neither less nor greater than each other, yet not equal.
 */
using System;

namespace DorbeRio.OpCodes
{
    /// <summary>
    /// A logger clock value: two-digit year (2000 based) down to seconds. Each protocol packs it in
    /// its own layout (Parse/Populate); comparisons and arithmetic go through DateTime.
    /// </summary>
    [Serializable]
    public abstract class Time : ICloneable
    {
        /// <summary>
        /// Year counts from 2000: 24 stands for 2024.
        /// </summary>
        public byte Year, Month, Day, Hour, Minute;
        public int Second;

        public Time() { }
        public Time(Time TimeObject)
        {
            // Copying null leaves all fields zero, which Valid rejects because Month is 0.
            if (TimeObject == null) return;
            Year = TimeObject.Year; Month = TimeObject.Month; Day = TimeObject.Day;
            Hour = TimeObject.Hour; Minute = TimeObject.Minute; Second = TimeObject.Second;
        }
        public Time(DateTime TimeObject) { Set(TimeObject); }

        public abstract void Parse(byte[] Report, ref long Index);
        public abstract void Set(DateTime dateTime);
        public abstract bool ParseDataPacketTime(byte[] Report, ref long Index, Time StartingTime);
        public abstract void Populate(ref byte[] Report, ref long Index);
        public abstract object Clone();

        /// <summary>
        /// The int overloads copy Index into a long, call the abstract version and write the moved
        /// position back.
        /// </summary>
        public void Parse(byte[] Report, ref int Index) { long i = Index; Parse(Report, ref i); Index = (int)i; }
        public bool ParseDataPacketTime(byte[] Report, ref int Index, Time StartingTime) { long i = Index; bool result = ParseDataPacketTime(Report, ref i, StartingTime); Index = (int)i; return result; }
        public void Populate(ref byte[] Report, ref int Index) { long i = Index; Populate(ref Report, ref i); Index = (int)i; }
        /// <summary>
        /// DateTime.Parse uses the current culture and throws FormatException on text it cannot
        /// read.
        /// </summary>
        public void Set(string dateTime) { Set(DateTime.Parse(dateTime)); }

        /// <summary>A time whose month or day is out of range (see Invalidate) is not valid.</summary>
        public bool Valid { get { return Month >= 1 && Month <= 12 && Day >= 1 && Day <= DateTime.DaysInMonth(2000 + Year, Month) && Hour < 24 && Minute < 60 && Second < 60; } }

        public void Invalidate() { Year = Month = Day = Hour = Minute = 0; Second = 0; }

        public DateTime ToDateTime() { return Valid ? new DateTime(2000 + Year, Month, Day, Hour, Minute, Second) : DateTime.MinValue; }

        /// <summary>
        /// The arithmetic goes through DateTime, so carries roll over: 23:59:00 increased by 90
        /// gives 00:00:30 the next day.
        /// </summary>
        public void Increase(long Seconds) { Set(ToDateTime().AddSeconds(Seconds)); }
        public void Decrease(long Seconds) { Set(ToDateTime().AddSeconds(-Seconds)); }

        /// <summary>
        /// A null argument throws NullReferenceException here, and invalid times sort before every
        /// valid one.
        /// </summary>
        static long Ticks(Time t) { return t.Valid ? t.ToDateTime().Ticks : 0; }
        public static bool operator <(Time a, Time b) { return Ticks(a) < Ticks(b); }
        public static bool operator >(Time a, Time b) { return Ticks(a) > Ticks(b); }
        public static bool operator <=(Time a, Time b) { return Ticks(a) <= Ticks(b); }
        public static bool operator >=(Time a, Time b) { return Ticks(a) >= Ticks(b); }
        public static bool operator ==(Time a, Time b) { return ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b); }
        public static bool operator !=(Time a, Time b) { return !(a == b); }
        public override bool Equals(object obj)
        {
            Time t = obj as Time;
            return !ReferenceEquals(t, null) && Year == t.Year && Month == t.Month && Day == t.Day && Hour == t.Hour && Minute == t.Minute && Second == t.Second;
        }
        /// <summary>
        /// Built from the same six fields as Equals, so equal times hash alike.
        /// </summary>
        public override int GetHashCode() { return ((((Year * 13 + Month) * 32 + Day) * 24 + Hour) * 60 + Minute) * 60 + Second; }

        /// <summary>
        /// An invalid time shows its raw fields, so after Invalidate it prints 00-00-00 00:00:00; a
        /// valid one uses the current culture's format.
        /// </summary>
        public override string ToString() { return Valid ? ToDateTime().ToString() : string.Format("{0:00}-{1:00}-{2:00} {3:00}:{4:00}:{5:00}", Year, Month, Day, Hour, Minute, Second); }
    }
}
