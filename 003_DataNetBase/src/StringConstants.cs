/*
 * Holds the fixed strings shared across DataNetBase: field names for event records, the prefix and
 * folder used for event files, status and event-type texts, and the labels put in front of
 * serializer and exception messages. All are internal constants, so only this assembly can use
 * them.
 */
namespace DataNetBase
{
    /// <summary>
    /// Serialization keys, event file names and the fixed texts the code passes to GetString.
    /// </summary>
    internal static class StringConstants
    {
        /// <summary>
        /// Keys for an event record's time, type and description; changing one changes the key text
        /// itself.
        /// </summary>
        internal const string EventTime = "EventTime";
        internal const string EventType = "EventType";
        internal const string EventDescription = "EventDescription";
        internal const string Success = "Success";
        internal const string Failure = "Failure";
        internal const string Recipients = "Recipients";
        internal const string EventsFilePrefix = "Events";
        /// <summary>
        /// The leading and trailing backslashes let this sit between a directory path and a file
        /// name when concatenated, with no separators added.
        /// </summary>
        internal const string EventsFolder = @"\Events\";
        /// <summary>
        /// Separator texts kept as constants; CRLF is a carriage return followed by a line feed.
        /// </summary>
        internal const string hypen = "-";
        internal const string space = " ";
        internal const string CRLF = "\r\n";
        /// <summary>
        /// Status and event-type texts; the spaces inside multi-word values such as Setup and Run
        /// are part of the text.
        /// </summary>
        internal const string OK = "OK";
        internal const string Run = "Run";
        internal const string Stopped = "Stopped";
        internal const string Setup = "Setup";
        internal const string SetupAndRun = "Setup and Run";
        internal const string Online = "Online";
        internal const string Offline = "Offline";
        internal const string FirmwareUpdate = "Firmware Update";
        internal const string EmailSent = "Email Sent";
        internal const string SMSSent = "SMS Sent";
        internal const string SMSReceived = "SMS Received";
        internal const string StackUpdate = "Stack Update";
        internal const string LeaveNetwork = "Leave Network";
        internal const string BatteryAlarm = "Battery Alarm";
        internal const string Pause = "Pause";
        internal const string UnPause = "UnPause";
        /// <summary>
        /// Each of these prefixes ends with a colon and a space, so the message appended after it
        /// reads as one line.
        /// </summary>
        internal const string EventInformationSerializer = "EventInformation Serializer: ";
        internal const string EventInformationDeserializer = "EventInformation Deserializer: ";
        internal const string EmailEventInformationSerializer = "EmailEventInformation Serializer: ";
        internal const string EmailEventInformationDeserializer = "EmailEventInformation Deserializer: ";
        internal const string SMSEventInformationSerializer = "SMSEventInformation Serializer: ";
        internal const string SMSEventInformationDeserializer = "SMSEventInformation Deserializer: ";
        internal const string ExceptionPrefix = "Exception: ";
    }
}
