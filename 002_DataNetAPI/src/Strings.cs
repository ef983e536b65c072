/*
 * Supplies the text the code looks up. English string constants are grouped under the class names
 * the code references them through, and a number-to-text table serves strings that are looked up
 * by ID.
 */
using System.Collections.Generic;

namespace DataNetAPI
{
    // The string resources the code looks up, in their plainest form (English text, passed through GetString).
    internal static class Translation
    {
        internal const string CreatingDataNetReceiverDevice = "Creating DataNet receiver device\r\n";
        internal const string CreatingDataNetReceiverDevice2 = "Error creating DataNet receiver device: ";
        internal const string CreatingRegisteredData = "Error creating registered data: ";
        internal const string ErrorSavingDeviceDataString = "Error saving device data: ";
        internal const string AlarmColon = "Alarm:";
        internal const string NewLineString = "\r\n";
        internal const string NetworkName = "Network Name";
        internal const string LoggerName = "Logger Name";
        internal const string SLNumber = "SL#";
        internal const string SetReceiverNetworkName = "Set Receiver Network Name";
    }

    internal static class StringID
    {
        internal const string SetupFormAveragingOff = "Off";
        internal const string SetupFormWarningLoggedNotReadTitle = " - Warning: logged data was not read";
        internal const string SetupFormNetworkName = " - Network: ";
        internal const string SetupFormMaxContacts = "Maximum number of contacts: ";
        internal const string SetupFormAvailable = " available";
        internal const string TSEND = "Time between transmissions";
    }

    internal static class StringFileEnum
    {
        internal const string STRING_Check_Alarms = "Please check the alarm levels";
        internal const string STRING_Invalid = " is invalid";
    }

    internal static class DataNetExceptions
    {
        internal const string SensorSetupError = "Sensor setup error";
    }

    /// <summary>
    /// Unlike the constant classes, StringTable resolves strings by number at run time. Its
    /// GetString extension chains that lookup into the base settings' own GetString, so an unknown
    /// ID reaches it as its digits.
    /// </summary>
    internal static class StringTable
    {
        /// <summary>
        /// Keys are the numeric IDs the code passes; each maps to its English text.
        /// </summary>
        static readonly Dictionary<int, string> Table = new Dictionary<int, string> { { 20050, "On" }, { 20037, "Off" }, { 38131, "Invalid value" },
            { 44745, "Date/Time" }, { 44758, "Comment" }, { 44771, "Time Between Samples" }, { 44784, "Time Between Transmissions" },
            { 44797, "High/Low Alarm Delay" }, { 44810, "Warning Delay" }, { 44823, "Alarm Duration" }, { 44836, "Logger Mode" },
            { 44849, "Transmission Mode" }, { 44864, "Simple Mode" }, { 20011, "Sensor Input" }, { 44879, "Sensor Type" }, { 44892, "Sensor Name" },
            { 44905, "Low Alarm Level" }, { 44918, "Low Warning Level" }, { 44931, "High Warning Level" }, { 44944, "High Alarm Level" },
            { 44957, "Input Unit" }, { 44970, "Input #" } };
        /// <summary>
        /// Falls back to the number as text: Get(20050) gives "On", while an ID not in the table,
        /// say 1, gives "1", so a missing entry shows its ID instead of throwing.
        /// </summary>
        internal static string Get(int ID) { string s; return Table.TryGetValue(ID, out s) ? s : ID.ToString(); }

        // The code also looks strings up by their number in the base settings.
        internal static string GetString(this DataNetBase.Settings.SettingsFile Settings, int ID) { return Settings.GetString(Get(ID)); }
    }
}
