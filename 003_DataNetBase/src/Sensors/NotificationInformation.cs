using System;
using System.Runtime.Serialization;
using System.Windows.Forms;
using DataNetBase.Devices;

namespace DataNetBase.Sensors
{
    /// <summary>
    /// A class for Serializing and DeSerializing Sensor notifications issued
    /// when a sensor is crossing a threshold.
    /// </summary>
    [Serializable]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.ComponentModel.Browsable(false)]
    internal class NotificationInformation : ISerializable, IDeserializationCallback
    {
        /// <summary>
        /// A list of all contacts list for the sensor being monotored
        /// </summary>
        public SList<BaseContactInformation> ContactList = null;
        /// <summary>
        /// Gets or sets whether to send notefication for High Alarm.
        /// </summary>
        public bool HighAlarm = false;
        /// <summary>
        /// Gets or sets whether to send notefication for Low Alarm.
        /// </summary>
        public bool LowAlarm = false;
        /// <summary>
        /// Gets or sets whether to send notefication for High Warning.
        /// </summary>
        public bool HighWarning = false;
        /// <summary>
        /// Gets or sets whether to send notefication for Low Warning.
        /// </summary>
        public bool LowWarning = false;
        /// <summary>
        /// Gets or sets whether to send notefication when the value reachs normal status.
        /// </summary>
        public bool Normalized = false;
        /// <summary>
        /// A constructor that initializes variables.
        /// </summary>
        public NotificationInformation()
        {
            // The list is created here so that callers can add contacts at once; Normalized keeps
            // its field default of false.
            this.ContactList = new SList<BaseContactInformation>();
            this.HighAlarm = false;
            this.LowAlarm = false;
            this.HighWarning = false;
            this.LowWarning = false;
            this.LowWarning = false;
        }
        /// <summary>
        /// A deserializer
        /// </summary>
        /// <param name="info"></param>
        /// <param name="ctxt"></param>
        public NotificationInformation(SerializationInfo info, StreamingContext ctxt)
        {
            try
            {
                // The contact list is read first; if it is missing, the flags after it keep false
                // and the error is only logged, with no message box.
                this.ContactList = (SList<BaseContactInformation>)info.GetValue("ContactList", typeof(SList<BaseContactInformation>));
                // Each flag chooses whether a crossing of that threshold sends a notification to
                // the contacts in the list.
                this.HighAlarm = (bool)info.GetValue("HighAlarm", typeof(bool));
                this.LowAlarm = (bool)info.GetValue("LowAlarm", typeof(bool));
                this.HighWarning = (bool)info.GetValue("HighWarning", typeof(bool));
                this.LowWarning = (bool)info.GetValue("LowWarning", typeof(bool));
                // Normalized chooses whether a notification is sent when the value returns to
                // normal status.
                this.Normalized = (bool)info.GetValue("Normalized", typeof(bool));
            }
            catch (Exception E)
            {
                GenericDevice.WriteToLog("Error Getting Notification Settings" + "\r\n" + E.Message);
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
                // The key names must stay identical to those read by the deserializing
                // constructor, or older files stop loading from that key onward.
                info.AddValue("ContactList", this.ContactList, typeof(SList<BaseContactInformation>));
                info.AddValue("HighAlarm", this.HighAlarm, typeof(bool));
                info.AddValue("LowAlarm", this.LowAlarm, typeof(bool));
                info.AddValue("HighWarning", this.HighWarning, typeof(bool));
                info.AddValue("LowWarning", this.LowWarning, typeof(bool));
                info.AddValue("Normalized", this.Normalized, typeof(bool));
            }
            catch (Exception E)
            {
                GenericDevice.WriteToLog("Error Getting Notification Settings" + "\r\n" + E.Message);
            }
        }

    }
}
