// The room the stand-in loggers measure: temperature and humidity as smooth functions of the time of
// day, so that loggers side by side read the same values at the same moment.
using System;

namespace DorbeRioLoggers
{
    public static class Room
    {
        public static double Temperature(DateTime t) { return 22 + 3 * Math.Sin(2 * Math.PI * t.TimeOfDay.TotalSeconds / 86400); }
        public static double Humidity(DateTime t) { return 45 + 10 * Math.Cos(2 * Math.PI * t.TimeOfDay.TotalSeconds / 86400); }

        /// <summary>A PicoLite sample byte: half degrees from -40 (0 to 160).</summary>
        public static byte PicoLiteReading(DateTime t) { return (byte)Math.Max(0, Math.Min(160, Math.Round((Temperature(t) + 40) * 2))); }
    }
}
