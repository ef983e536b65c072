/*
 * Holds one logged event: its time, its type and a description. It serializes through
 * ISerializable, using a deserializing constructor and GetObjectData that must agree on the same
 * keys. Constructors that take only a type stamp the current clock, UTC or local depending on a
 * setting; the internal constructor keeps a caller-supplied time. GetAsString and
 * GetEventTypeString build a localized, separator-terminated row for display or export.
 * Serialization errors are logged rather than thrown, so a partly read object can result.
 */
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
    /// Because the type implements ISerializable, the formatter calls GetObjectData and the
    /// (SerializationInfo, StreamingContext) constructor instead of copying fields. Subclasses must
    /// override GetObjectData and supply that constructor to persist their own fields.
    /// </summary>
    [Serializable, EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
    internal class EventInformation : ISerializable
    {
        public DateTime EventTime;
        public EventTypeEnum EventType;
        public string EventDescription;

        /// <summary>
        /// Leaves the time at DateTime.MinValue, the type at the enum's default value and the
        /// description null.
        /// </summary>
        public EventInformation() { }

        public EventInformation(EventTypeEnum eType)
        {
            // The time is never converted later, so the UTC0 setting in effect when the event is
            // created decides whether it is stored as UTC or local time.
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
        /// Keeps the caller's time unchanged, which lets EventInformationList.AddTimeStamp detect
        /// duplicates by exact time.
        /// </summary>
        internal EventInformation(DateTime eTime, EventTypeEnum eType, string eDescription)
        {
            EventTime = eTime;
            EventType = eType;
            EventDescription = eDescription;
        }

        public EventInformation(SerializationInfo info, StreamingContext ctxt)
        {
            try
            {
                // The keys must match those in GetObjectData. If one read throws, the fields after
                // it keep their default values.
                EventTime = (DateTime)info.GetValue(StringConstants.EventTime, typeof(DateTime));
                EventType = (EventTypeEnum)info.GetValue(StringConstants.EventType, typeof(EventTypeEnum));
                EventDescription = (string)info.GetValue(StringConstants.EventDescription, typeof(string));
            }
            catch (Exception e)
            {
                GenericDevice.WriteToLog(StringConstants.EventInformationDeserializer + e.Message);
            }
        }

        public string GetAsString(string ListSeparator)
        {
            // Each field is followed by the separator, so the row also ends with one; with a comma
            // it reads time,type,description, in that order.
            var Out = EventTime.ToString(SettingsFile.BaseSettings.DateTimeFormat) + ListSeparator;
            Out += GetEventTypeString() + ListSeparator;
            Out += EventDescription + ListSeparator;
            return Out;
        }

        /// <summary>
        /// Maps each enum value to a localized label through the settings string lookup. A value
        /// with no case here gives an empty string, so the type column of GetAsString stays blank.
        /// </summary>
        public string GetEventTypeString()
        {
            switch (EventType)
            {
                case EventTypeEnum.Run:
                    return SettingsFile.BaseSettings.GetString(StringConstants.Run);
                case EventTypeEnum.Stop:
                    return SettingsFile.BaseSettings.GetString(StringConstants.Stopped);
                case EventTypeEnum.SetupOnly:
                    return SettingsFile.BaseSettings.GetString(StringConstants.Setup);
                case EventTypeEnum.SetupRun:
                    return SettingsFile.BaseSettings.GetString(StringConstants.SetupAndRun);
                case EventTypeEnum.Online:
                    return SettingsFile.BaseSettings.GetString(StringConstants.Online);
                case EventTypeEnum.Offline:
                    return SettingsFile.BaseSettings.GetString(StringConstants.Offline);
                case EventTypeEnum.FirmwareUpdate:
                    return SettingsFile.BaseSettings.GetString(StringConstants.FirmwareUpdate);
                case EventTypeEnum.EmailSent:
                    return SettingsFile.BaseSettings.GetString(StringConstants.EmailSent);
                case EventTypeEnum.SMSSent:
                    return SettingsFile.BaseSettings.GetString(StringConstants.SMSSent);
                case EventTypeEnum.SMSReceived:
                    return SettingsFile.BaseSettings.GetString(StringConstants.SMSReceived);
                case EventTypeEnum.StackUpdate:
                    return SettingsFile.BaseSettings.GetString(StringConstants.StackUpdate);
                case EventTypeEnum.LeaveNetwork:
                    return SettingsFile.BaseSettings.GetString(StringConstants.LeaveNetwork);
                case EventTypeEnum.BatteryAlarm:
                    return SettingsFile.BaseSettings.GetString(StringConstants.BatteryAlarm);
                case EventTypeEnum.Pause:
                    return SettingsFile.BaseSettings.GetString(StringConstants.Pause);
                case EventTypeEnum.UnPause:
                    return SettingsFile.BaseSettings.GetString(StringConstants.UnPause);
                default:
                    return "";
            }
        }

        [OnDeserialized]
        public void OnDeserialization(StreamingContext ctxt) { }

        /// <summary>
        /// Virtual so that subclasses can call this first and then add their own keys to the same
        /// SerializationInfo.
        /// </summary>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            try
            {
                info.AddValue(StringConstants.EventTime, EventTime, typeof(DateTime));
                info.AddValue(StringConstants.EventType, EventType, typeof(EventTypeEnum));
                info.AddValue(StringConstants.EventDescription, EventDescription, typeof(string));
            }
            catch (Exception e)
            {
                GenericDevice.WriteToLog(StringConstants.EventInformationSerializer + e.Message);
            }
        }

    }
}
