/*
 * Records an SMS event, sent or received according to the type passed in, with the message text as
 * its description and a recipients string. The recipients are added to the base serialization data
 * under their own key and read back in the deserializing constructor. GetAsString renders the
 * time, the message and the recipients as one separator-terminated row.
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
    internal class SMSEventInformation : EventInformation
    {
        public string RecipientsString;

        public SMSEventInformation(EventTypeEnum SMSEventType, string MessageText, string eRecipientsString) : base(SMSEventType)
        {
            // The base call has already set this type and the current time; the message text
            // replaces the empty base description.
            EventType = SMSEventType;
            EventDescription = MessageText;
            RecipientsString = eRecipientsString;
        }

        public SMSEventInformation(SerializationInfo info, StreamingContext ctxt) : base(info, ctxt)
        {
            try
            {
                // On failure the error is logged and RecipientsString stays null.
                RecipientsString = (string)info.GetValue(StringConstants.Recipients, typeof(string));
            }
            catch (Exception e) { GenericDevice.WriteToLog(StringConstants.SMSEventInformationDeserializer + e.Message); }
        }

        /// <summary>
        /// This hides the base GetAsString rather than overriding it, so a call through an
        /// EventInformation reference gives the base row with the event type and no recipients.
        /// </summary>
        public string GetAsString(string ListSeparator)
        {
            var Out = EventTime.ToString(SettingsFile.BaseSettings.DateTimeFormat) + ListSeparator;
            Out += EventDescription + ListSeparator;
            Out += RecipientsString + ListSeparator;
            return Out;
        }

        [OnDeserialized]
        public void OnDeserialization(StreamingContext ctxt) { }

        public override void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            try
            {
                // The base keys are written first so the base deserializing constructor finds
                // them.
                base.GetObjectData(info, ctxt);
                info.AddValue(StringConstants.Recipients, RecipientsString, typeof(string));
            }
            catch (Exception e) { GenericDevice.WriteToLog(StringConstants.SMSEventInformationSerializer + e.Message); }
        }
    }
}
