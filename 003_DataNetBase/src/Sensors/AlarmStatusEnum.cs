// ReSharper disable InconsistentNaming
namespace DataNetBase.Sensors
{
    // ReSharper disable once CheckNamespace
    public enum AlarmStatusEnum : byte
    {
        /// <summary>
        /// Values are single bits (1, 2, 4, 8), so levels can be combined in one byte.
        /// </summary>
        None = 0,
        High = 1,
        PreHigh = 2,
        PreLow = 4,
        Low = 8,
        // Names other parts use.
        Disabled = 9,
        HIGH = High,
        HighAlarm = High,
        HighWarning = PreHigh,
        LOW = Low,
        LowAlarm = Low,
        LowWarning = PreLow,
        NONE = None,
        Normal = None,
        Normalized = None
    }
}
