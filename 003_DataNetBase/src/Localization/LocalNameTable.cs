namespace DataNetBase.Localization
{
    /// <summary>
    /// Texts looked up through SettingsFile.GetString; each is its own fallback when no translation exists.
    /// </summary>
    internal static class LocalNameTable
    {
        internal const string Alarm_BatteryAlarm_External = "External";
        internal const string Alarm_MESSAGE_HEADER = "Alarm Message";
        internal const string Battery_Battery = "Battery";
        internal const string Comment = "Comment";
        internal const string HiddenBox_Version = "Version";
        internal const string SerialNumber = "Serial Number";
    }
}

namespace DataNetBase
{
    internal static class StringsEnum
    {
        internal const string COMMON_MESSAGE__UNITS_TOTAL = "Units total: ";
    }
}
