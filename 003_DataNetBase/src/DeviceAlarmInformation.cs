/*
 * Keeps the alarm history of one device, identified by its address, as a serializable list of
 * AlarmInformation entries. A new alarm is appended unless one with the same time and sensor
 * already exists. Callers detach SMS or e-mail records from alarms through the two Remove methods.
 * CleanOldAlarms then drops old alarms that no longer carry any message. Serialization writes and
 * reads the address and the list under fixed keys.
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;
using DataNetBase.Devices;

namespace DataNetBase
{
    [Serializable()]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.ComponentModel.Browsable(false)]
    class DeviceAlarmInformation :
        ISerializable,
        IDeserializationCallback
    {
        public UInt64 DeviceAddress;
        /// <summary>
        /// The initializer runs in every constructor, including the serialization one. If reading
        /// the address throws before this field is assigned, it stays an empty list.
        /// </summary>
        public SList<AlarmInformation> AlarmInfoArray = new SList<AlarmInformation>();
                                    
                
        public DeviceAlarmInformation()
        {
        }


        public DeviceAlarmInformation(UInt64 DeviceAddress)
        {
            this.DeviceAddress = DeviceAddress;
        }

        
        /// <summary>
        /// A failing read is only logged. If the address read fails, DeviceAddress stays 0.
        /// </summary>
        public DeviceAlarmInformation(SerializationInfo info, StreamingContext ctxt)
        {
            try
            {
                this.DeviceAddress = (UInt64)info.GetValue("DeviceAddress", typeof(UInt64));
                this.AlarmInfoArray = (SList<AlarmInformation>)info.GetValue("AlarmInfoArray", typeof(SList<AlarmInformation>));
            }
            catch (Exception ex)
            {
                GenericDevice.WriteToLog("DeviceAlarmInformation constructor: " + ex.Message);
            }
        } // DeviceAlarmInformation(SerializationInfo info, StreamingContext ctxt)


        /// <summary>
        /// Returns false and adds nothing when an alarm with the same AlarmDateTime and SensorIndex
        /// is already present; status and value are not compared. New alarms go to the end of the
        /// list. CleanOldAlarms stops at the first alarm that is not older than its cutoff, so the
        /// order in which alarms are added matters there.
        /// </summary>
        public bool AddNewAlarm(AlarmInformation NewAlarmInfo)
        {
            if (AlarmInfoArray.Find(delegate(AlarmInformation AlarmInfo)
                                    { return AlarmInfo.AlarmDateTime == NewAlarmInfo.AlarmDateTime &&
                                             AlarmInfo.SensorIndex == NewAlarmInfo.SensorIndex;
                                    }) != null)
            {
                return false;
            } // if ...

            this.AlarmInfoArray.Add(NewAlarmInfo);
            return true;
        } // AddNewAlarm(...)


        /// <summary>
        /// Only the last alarm whose EMailMessageInfo equals the argument under == is cleared;
        /// earlier alarms holding the same record keep it. Nothing happens when no alarm matches.
        /// </summary>
        public void RemoveAlarmEmailMessage(EMailMessageInformation EMailMessageInfo)
        {
            // Find the last alarm which holds this Email message:
            AlarmInformation tmpAlarmInfo = this.AlarmInfoArray.FindLast(delegate(AlarmInformation tmpInfo)
                                                                         { return tmpInfo.EMailMessageInfo == EMailMessageInfo;
                                                                         } );
            if (tmpAlarmInfo != null)
            {
                // ... remove the Email message info from the alarm
                tmpAlarmInfo.EMailMessageInfo = null;
            } // if ...
        } // RemoveAlarmEmailMessage(EMailMessageInformation EMailMessageInfo)


        /// <summary>
        /// Works like RemoveAlarmEmailMessage, but for the SMS field: only the last match is
        /// cleared and earlier ones are left.
        /// </summary>
        public void RemoveAlarmSMSMessage(SMSMessageInformation SMSMessageInfo)
        {
            // Find the last alarm which holds this SMS message:
            AlarmInformation tmpAlarmInfo = this.AlarmInfoArray.FindLast(delegate(AlarmInformation tmpInfo)
                                                                         {
                                                                             return tmpInfo.SMSMessageInfo == SMSMessageInfo;
                                                                         });
            if (tmpAlarmInfo != null)
            {
                // ... remove the SMS message info from the alarm
                tmpAlarmInfo.SMSMessageInfo = null;
            } // if ...
        } // RemoveAlarmSMSMessage(SMSMessageInformation SMSMessageInfo)
            


        /// <summary>
        /// Scans from the front and stops at the first alarm not older than OldestAllowedTime, so
        /// old alarms placed after a newer one are never reached. In the scanned run, alarms still
        /// holding a message are skipped and the rest are removed. i is not advanced after RemoveAt
        /// because the next entry moves into slot i. With a cutoff of 05:00, [01:00 sent, 02:00
        /// pending, 03:00 sent, 09:00] becomes [02:00 pending, 09:00].
        /// </summary>
        public void CleanOldAlarms(DateTime OldestAllowedTime)
        {
           int i = 0;
           while (i < this.AlarmInfoArray.Count &&
                  this.AlarmInfoArray[i].AlarmDateTime < OldestAllowedTime)
            {
                if (this.AlarmInfoArray[i].EMailMessageInfo != null ||
                    this.AlarmInfoArray[i].SMSMessageInfo != null)
                {
                    // The alarm has not yet been sent - don't remove it (for now)
                    ++i;
                } // if ...
                else
                {
                    // The alarm has been sent - remove it
                    this.AlarmInfoArray.RemoveAt(i);
                } // else ...
            } // while ...
        } // CleanOldAlarms(DateTime OldestAllowedTime)
       
        

        /// <summary>
        /// Required by IDeserializationCallback. It has no body, so nothing is checked or rebuilt
        /// after the object graph is restored.
        /// </summary>
        public void OnDeserialization(Object sender)
        {
        }


        /// <summary>
        /// Uses the same two keys and types that the serialization constructor reads; any error is
        /// logged and not rethrown.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            try
            {
                info.AddValue("DeviceAddress", this.DeviceAddress, typeof(UInt64));
                info.AddValue("AlarmInfoArray", this.AlarmInfoArray, typeof(SList<AlarmInformation>));
            }
            catch (Exception ex)
            {
                GenericDevice.WriteToLog("GetObjectData: " + ex.Message);
            }
        } // GetObjectData(SerializationInfo info, StreamingContext ctxt)

    } // class DeviceAlarmInformation
} // namespace DataNetBase
