using System;
using System.ComponentModel;
using System.Text;
using System.Runtime.Serialization;
using AuxiliaryLibrary.Tools;
using DataNetBase.Devices;
using DataNetBase.Settings;

namespace DataNetBase
{
    /// <summary>
    /// One logged event: when it happened, its kind and free text. Serialized by field name, so
    /// renaming the name constants breaks reading older monthly files.
    /// </summary>
    [Serializable, EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
    internal class EventInformation : ISerializable
    {
        public DateTime EventTime;
        public EventTypeEnum EventType;
        public string EventDescription;

        public EventInformation() { }

        public EventInformation(EventTypeEnum eType)
        {
            // Time is taken in UTC or local time depending on the UTC0 setting, so a file can hold
            // either kind and entries are compared as stored.
            EventTime = SettingsFile.BaseSettings.UTC0 ? DateTime.UtcNow : DateTime.Now;
            EventType = eType;
            EventDescription = "";
        }

        public EventInformation(EventTypeEnum eType, string eDescription)
        {
            EventTime = SettingsFile.BaseSettings.UTC0 ? DateTime.UtcNow : DateTime.Now;
            EventType = eType;
            EventDescription = eDescription;
        }

        /// <summary>
        /// Keeps a given timestamp, used when copying annotated time stamps into the log instead of
        /// stamping the current time.
        /// </summary>
        internal EventInformation(DateTime eTime, EventTypeEnum eType, string eDescription)
        {
            EventTime = eTime;
            EventType = eType;
            EventDescription = eDescription;
        }

        /// <summary>
        /// Deserialization constructor; a missing or mistyped field is logged and the remaining
        /// fields keep their defaults, so a partly read entry still loads.
        /// </summary>
        public EventInformation(SerializationInfo info, StreamingContext ctxt)
        {
            try
            {
                EventTime = (DateTime)info.GetValue(s.EventTime, typeof(DateTime));
                EventType = (EventTypeEnum)info.GetValue(s.EventType, typeof(EventTypeEnum));
                EventDescription = (string)info.GetValue(s.EventDescription, typeof(string));
            }
            catch (Exception e)
            {
                GenericDevice.WriteToLog(s.EventInformationV284 + e.Message);
            }
        }

        /// <summary>
        /// Produces time, type text and description, each followed by the separator, so the line
        /// ends with a trailing separator.
        /// </summary>
        public string GetAsString(string ListSeparator)
        {
            var Out = EventTime.ToString(SettingsFile.BaseSettings.DateTimeFormat) + ListSeparator;
            Out += GetEventTypeString() + ListSeparator;
            Out += EventDescription + ListSeparator;
            return Out;
        }

        /// <summary>
        /// Maps the event kind to its localized display text; kinds without a case, including any
        /// added later, show as an empty string.
        /// </summary>
        public string GetEventTypeString()
        {
            switch (EventType)
            {
                case EventTypeEnum.Run:
                    return SettingsFile.BaseSettings.GetString(s.Run);
                case EventTypeEnum.Stop:
                    return SettingsFile.BaseSettings.GetString(s.Stopped);
                case EventTypeEnum.SetupOnly:
                    return SettingsFile.BaseSettings.GetString(s.EventInformationStringsV272);
                case EventTypeEnum.SetupRun:
                    return SettingsFile.BaseSettings.GetString(s.EventInformationStringsV273);
                case EventTypeEnum.Online:
                    return SettingsFile.BaseSettings.GetString(s.EventInformationStringsV042);
                case EventTypeEnum.Offline:
                    return SettingsFile.BaseSettings.GetString(s.EventInformationStringsV043);
                case EventTypeEnum.FirmwareUpdate:
                    return SettingsFile.BaseSettings.GetString(s.EventInformationStringsV274);
                case EventTypeEnum.EmailSent:
                    return SettingsFile.BaseSettings.GetString(s.EventInformationStringsV275);
                case EventTypeEnum.SMSSent:
                    return SettingsFile.BaseSettings.GetString(s.EventInformationStringsV276);
                case EventTypeEnum.SMSReceived:
                    return SettingsFile.BaseSettings.GetString(s.EventInformationStringsV277);
                case EventTypeEnum.StackUpdate:
                    return SettingsFile.BaseSettings.GetString(s.EventInformationStringsV278);
                case EventTypeEnum.LeaveNetwork:
                    return SettingsFile.BaseSettings.GetString(s.EventInformationStringsV279);
                case EventTypeEnum.BatteryAlarm:
                    return SettingsFile.BaseSettings.GetString(s.EventInformationStringsV280);
                case EventTypeEnum.Pause:
                    return SettingsFile.BaseSettings.GetString(s.EventInformationStringsV281);
                case EventTypeEnum.UnPause:
                    return SettingsFile.BaseSettings.GetString(s.EventInformationStringsV282);
                default:
                    return "";
            }
        }

        [OnDeserialized]
        public void OnDeserialization(StreamingContext ctxt) { }

        /// <summary>
        /// Field names written here must match those read in the deserialization constructor.
        /// </summary>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            try
            {
                info.AddValue(s.EventTime, EventTime, typeof(DateTime));
                info.AddValue(s.EventType, EventType, typeof(EventTypeEnum));
                info.AddValue(s.EventDescription, EventDescription, typeof(string));
            }
            catch (Exception e)
            {
                GenericDevice.WriteToLog(s.EventInformationV283 + e.Message);
            }
        }

    }
}
