/*
 * Records an email-sent event. The base constructor stamps the current time and the EmailSent
 * type, and this class adds two recipient strings, one for successful deliveries and one for
 * failed ones. Both strings are written after the base fields during serialization and read back
 * the same way. GetAsString renders the time, the description and the successful recipients as one
 * separator-terminated row.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using AuxiliaryLibrary.Tools;
using DataNetBase.Devices;
using DataNetBase.Settings;

namespace DataNetBase
{
    [Serializable, EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
    internal class EmailEventInformation : EventInformation
    {
        public string SuccessRecipientsString, FailRecipientsString;

        public EmailEventInformation(string eDescription, string eSuccessRecipientsString, string eFailRecipientsString) : base(EventTypeEnum.EmailSent)
        {
            // The base constructor leaves the description empty, so it is set here after the base
            // call.
            EventDescription = eDescription;
            SuccessRecipientsString = eSuccessRecipientsString;
            FailRecipientsString = eFailRecipientsString;
        }

        public EmailEventInformation(SerializationInfo info, StreamingContext ctxt) : base(info, ctxt)
        {
            try
            {
                // Read errors are logged, not thrown, so a stream that lacks these keys still
                // gives an object; any recipient string not read stays null.
                SuccessRecipientsString = (string)info.GetValue(StringConstants.Success, typeof(string));
                FailRecipientsString = (string)info.GetValue(StringConstants.Failure, typeof(string));
            }
            catch (Exception e) { GenericDevice.WriteToLog(StringConstants.EmailEventInformationDeserializer + e.Message); }
        }

        /// <summary>
        /// This hides the base GetAsString rather than overriding it, so a caller holding an
        /// EventInformation reference gets the base layout with the event type instead. This row
        /// leaves out the type and the failed recipients.
        /// </summary>
        public string GetAsString(string ListSeparator)
        {
            var Out = EventTime.ToString(SettingsFile.BaseSettings.DateTimeFormat) + ListSeparator;
            Out += EventDescription + ListSeparator;
            Out += SuccessRecipientsString + ListSeparator;
            return Out;
        }

        [OnDeserialized]
        public void OnDeserialization(StreamingContext ctxt) { }

        public override void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            try
            {
                // The base fields must be written first so the stream carries time, type and
                // description under the same keys the base deserializing constructor reads.
                base.GetObjectData(info, ctxt);
                info.AddValue(StringConstants.Success, SuccessRecipientsString, typeof(string));
                info.AddValue(StringConstants.Failure, FailRecipientsString, typeof(string));
            }
            catch (Exception e) { GenericDevice.WriteToLog(StringConstants.EmailEventInformationSerializer + e.Message); }
        }
    }
}
