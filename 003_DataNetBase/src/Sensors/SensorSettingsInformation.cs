using System;
using System.Runtime.Serialization;
using System.Drawing;
using DataNetBase.Devices;

namespace DataNetBase.Sensors
{
    /// <summary>
    /// A class for Serializing and DeSerializing a SensorSettingsInformation.
    /// </summary>
    [Serializable]
    [System.ComponentModel.Browsable(false)]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal class SensorSettingsInformation : ISerializable, IDeserializationCallback
    {
        /// <summary>
        /// The SMS notification Information.
        /// </summary>
        public NotificationInformation SMSNotificationInfo = null;
        /// <summary>
        /// The e-mail notification Information.
        /// </summary>
        public NotificationInformation EMailNotificationInfo = null;
        /// <summary>
        /// Get or sets the sensor location when placed on the full view.
        /// </summary>
        public Point SensorButtonFullLocation;
        /// <summary>
        /// Get or sets the sensor location when placed on the slim view.
        /// </summary>
        public Point SensorButtonSlimLocation;
        /// <summary>
        /// A constructor that allocates memory for the SMS and e-mail notification information.
        /// </summary>
        public SensorSettingsInformation()
        {
            // Both notification objects always exist after default construction, so callers can
            // set flags without a null check.
            this.SMSNotificationInfo = new NotificationInformation();
            this.EMailNotificationInfo = new NotificationInformation();
        }
        /// <summary>
        /// A deserializer
        /// </summary>
        /// <param name="info"></param>
        /// <param name="ctxt"></param>
        public SensorSettingsInformation(SerializationInfo info, StreamingContext ctxt)
        {
            try
            {
                // The SMS and e-mail settings are stored as separate nested objects under their
                // own keys, each serialized by NotificationInformation itself.
                this.SMSNotificationInfo = (NotificationInformation)info.GetValue("SMSNotificationInfo", typeof(NotificationInformation));
                this.EMailNotificationInfo = (NotificationInformation)info.GetValue("EMailNotificationInfo", typeof(NotificationInformation));
                // A point missing from the stream leaves that location at its default of (0,0);
                // the error is only logged.
                this.SensorButtonFullLocation = (Point)info.GetValue("SensorButtonFullLocation", typeof(Point));
                this.SensorButtonSlimLocation = (Point)info.GetValue("SensorButtonSlimLocation", typeof(Point));
            }
            catch (Exception E)
            {
                GenericDevice.WriteToLog("Error Getting Sensor Notification Information" + "\r\n" + E.Message);
            }
        }

        /// <summary>
        /// A callback function.
        /// </summary>
        /// <param name="sender"></param>
        public void OnDeserialization(object sender)
        {
        }
        /// <summary>
        /// A serializer
        /// </summary>
        /// <param name="info"></param>
        /// <param name="ctxt"></param>
        public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            try
            {
                // These keys must match the names read in the deserializing constructor.
                info.AddValue("SMSNotificationInfo", this.SMSNotificationInfo, typeof(NotificationInformation));
                info.AddValue("EMailNotificationInfo", this.EMailNotificationInfo, typeof(NotificationInformation));
                info.AddValue("SensorButtonFullLocation", this.SensorButtonFullLocation, typeof(Point));
                info.AddValue("SensorButtonSlimLocation", this.SensorButtonSlimLocation, typeof(Point));
            }
            catch (Exception E)
            {
                GenericDevice.WriteToLog("Error Saving Sensor Information" + "\r\n" + E.Message);
            }
        }
    }
}
