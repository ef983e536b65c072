namespace DataNetBase
{
    /// <summary>
    /// Serialization keys, event file names and the fixed texts the code passes to GetString.
    /// </summary>
    internal static class s
    {
        internal const string EventTime = "EventTime";
        internal const string EventType = "EventType";
        internal const string EventDescription = "EventDescription";
        internal const string Success = "Success";
        internal const string Failure = "Failure";
        internal const string Recipients = "Recipients";
        internal const string EventsV278 = "Events";
        internal const string EventsV279 = @"\Events\";
        internal const string hypen = "-";
        internal const string space = " ";
        internal const string CRLF = "\r\n";
        internal const string OK = "OK";
        internal const string Run = "Run";
        internal const string Stopped = "Stopped";
        internal const string EventInformationStringsV272 = "Setup";
        internal const string EventInformationStringsV273 = "Setup and Run";
        internal const string EventInformationStringsV042 = "Online";
        internal const string EventInformationStringsV043 = "Offline";
        internal const string EventInformationStringsV274 = "Firmware Update";
        internal const string EventInformationStringsV275 = "Email Sent";
        internal const string EventInformationStringsV276 = "SMS Sent";
        internal const string EventInformationStringsV277 = "SMS Received";
        internal const string EventInformationStringsV278 = "Stack Update";
        internal const string EventInformationStringsV279 = "Leave Network";
        internal const string EventInformationStringsV280 = "Battery Alarm";
        internal const string EventInformationStringsV281 = "Pause";
        internal const string EventInformationStringsV282 = "UnPause";
        internal const string EventInformationV283 = "EventInformation Serializer: ";
        internal const string EventInformationV284 = "EventInformation Deserializer: ";
        internal const string EmailEventInformationV284 = "EmailEventInformation Serializer: ";
        internal const string EmailEventInformationV284B = "EmailEventInformation Deserializer: ";
        internal const string SMSEventInformationV637 = "SMSEventInformation Serializer: ";
        internal const string SMSEventInformationV637B = "SMSEventInformation Deserializer: ";
        internal const string ExceptionV201 = "Exception: ";
    }
}
