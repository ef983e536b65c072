/*
 * Holds one alarm event of a sensor: when it occurred, which sensor raised it, its status and the
 * measured value, plus optional SMS and e-mail message records attached to it. It serializes
 * itself through ISerializable, writing and reading each field under a fixed key. GetObjectData
 * and the serialization constructor must therefore keep the same key names and types, or stored
 * data will not round-trip.
 */
using System;

using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;

using DataNetBase.Sensors;
using DataNetBase.Devices;

namespace DataNetBase
{
    [Serializable()]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.ComponentModel.Browsable(false)]
    class AlarmInformation :
        ISerializable
    {
        /// <summary>
        /// Together with SensorIndex, this is what DeviceAlarmInformation.AddNewAlarm compares to
        /// reject a duplicate alarm.
        /// </summary>
        public DateTime AlarmDateTime;
        public SensorIndexEnum SensorIndex;
        public AlarmStatusEnum AlarmStatus;
        public Single AlarmValue;

        /// <summary>
        /// These fields are null when no message is attached. DeviceAlarmInformation sets them to
        /// null through its Remove methods, and CleanOldAlarms keeps an alarm while either field is
        /// non-null.
        /// </summary>
        public SMSMessageInformation SMSMessageInfo;
        public EMailMessageInformation EMailMessageInfo;


        //
        // Constructors:
        //
        public AlarmInformation()
        {
        }


        /// <summary>
        /// Leaves both message fields null; they are attached separately.
        /// </summary>
        public AlarmInformation(DateTime AlarmDateTime, 
                                SensorIndexEnum SensorIndex, 
                                AlarmStatusEnum AlarmStatus, 
                                Single AlarmValue)
        {
            this.AlarmDateTime = AlarmDateTime;
            this.SensorIndex = SensorIndex;
            this.AlarmStatus = AlarmStatus;
            this.AlarmValue = AlarmValue;
        }


        public AlarmInformation(SerializationInfo info, StreamingContext ctxt)
        {
            // A missing key or a value of the wrong type throws here. The exception is only
            // logged, so the field that failed and every field read after it keep their default
            // values.
            try
            {
                this.AlarmDateTime = (DateTime)info.GetValue("AlarmDateTime", typeof(DateTime));
                this.SensorIndex = (SensorIndexEnum)info.GetValue("SensorIndex", typeof(SensorIndexEnum));
                this.AlarmStatus = (AlarmStatusEnum)info.GetValue("AlarmStatus", typeof(AlarmStatusEnum));
                this.AlarmValue = (Single)info.GetValue("AlarmValue", typeof(Single));
                this.SMSMessageInfo = (SMSMessageInformation)info.GetValue("SMSMessageInfo", typeof(SMSMessageInformation));
                this.EMailMessageInfo = (EMailMessageInformation)info.GetValue("EMailMessageInfo", typeof(EMailMessageInformation));
            }
            catch (Exception ex)
            {
                GenericDevice.WriteToLog("GetObjectData: " + ex.Message);
            }
        } // AlarmInformation(SerializationInfo info, StreamingContext ctxt)
        

        /// <summary>
        /// Produces one line of the form "date, sensor, status, value" ending in a newline. The
        /// message fields are left out, and the date and number use the current culture's format.
        /// </summary>
        public override String ToString()
        {
            String s = this.AlarmDateTime.ToString() + ", "
                         + this.SensorIndex.ToString() + ", "
                         + this.AlarmStatus.ToString() + ", "
                         + this.AlarmValue.ToString() + "\n";
            return s;
        } // ToString()


        /// <summary>
        /// Runs after the whole object graph is rebuilt; it has no body, so no fields are adjusted
        /// after loading.
        /// </summary>
        [OnDeserialized()]
        public void OnDeserialization(StreamingContext ctxt)
        {
        } // OnDeserialization(StreamingContext ctxt)


        /// <summary>
        /// Null message fields are stored as null values under their keys, so reading them back
        /// yields null again.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            try
            {
                info.AddValue("AlarmDateTime", this.AlarmDateTime, typeof(DateTime));
                info.AddValue("SensorIndex", this.SensorIndex, typeof(SensorIndexEnum));
                info.AddValue("AlarmStatus", this.AlarmStatus, typeof(AlarmStatusEnum));
                info.AddValue("AlarmValue", this.AlarmValue, typeof(Single));
                info.AddValue("SMSMessageInfo", this.SMSMessageInfo, typeof(SMSMessageInformation));
                info.AddValue("EMailMessageInfo", this.EMailMessageInfo, typeof(EMailMessageInformation));
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so the stream may hold fewer keys than the
                // serialization constructor expects.
                GenericDevice.WriteToLog("GetObjectData: " + ex.Message);
            }
        }

    } // class AlarmInformation
} // namespace DataNetBase
