// Stand-in for Measurement Studio's DataConverter: a DateTime on a graph axis is its number of seconds since 1 January 0001.
using System;

namespace NationalInstruments
{
    public static class DataConverter
    {
        public static object Convert(object value, Type conversionType)
        {
            if (value is DateTime time && conversionType == typeof(double)) return time.Ticks / (double)TimeSpan.TicksPerSecond;
            if (conversionType == typeof(DateTime) && !(value is DateTime)) return new DateTime((long)(System.Convert.ToDouble(value) * TimeSpan.TicksPerSecond));
            return System.Convert.ChangeType(value, conversionType);
        }
    }
}
