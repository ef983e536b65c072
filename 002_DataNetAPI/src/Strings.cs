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

    internal static class StringTable
    {
        static readonly Dictionary<int, string> Table = new Dictionary<int, string> { { 20050, "On" }, { 20037, "Off" }, { 38131, "Invalid value" } };
        internal static string Get(int ID) { string s; return Table.TryGetValue(ID, out s) ? s : ID.ToString(); }
    }
}
