/*
 * Turns device and sensor state into SMS and email notifications, and keeps the main form's
 * periodic UI work running. PublishAlarm sends one sensor alarm to SendAlarmSMS and
 * SendAlarmEMail. Those two filter by the sensor's subscription flags and contact lists, and
 * PublishAlarm then records the alarm in the CFR database when that mode is on. The battery and
 * connectivity senders act only on state changes: per-device WasSent flags remember that an alarm
 * state was entered, so each transition sends at most once per channel. Timer handlers react to
 * USB changes that show a device in DFU mode, redraw map connections, refresh the title bar in
 * production mode and repaint device icons.
 */
#define USEALARMSENGINE
#define TRACKNONSTOPPING
#define ENABLEPDFPERIODICALLY
#define USEEMAILIMAGES
#define SAVESTATEINFO
#define USEGMAPSAPI
using System;
using System.Text;
using System.Data;
using System.Security.Cryptography.X509Certificates;
using System.Reflection;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Diagnostics;
using System.Net.Sockets;
using AuxiliaryLibrary;
using CFR;
using DataNetAPI;
using DataNetBase;
using DataNetBase.Settings;
using DataNetBase.Properties;
using DataNetBase.Sensors;
using DataNetBase.Devices;
using Isopoh.Cryptography.SecureArray;
using Debugging = System.Diagnostics.Debug;

namespace DataNetR3
{
    public partial class DataNetFormParent : Krypton.Toolkit.KryptonForm
    {
        /// <summary>
        /// Sends the SMS and the email for one sensor alarm and, in CFR mode, adds an audit entry.
        /// Both senders read the status from DeviceInfo.SensorInfoList[SensorIndex], but the CFR
        /// entry uses SensorInfo, so the two agree only when SensorInfo is that same list entry.
        /// When AlarmInfo is given, each sender's result is stored on it, and that result is null
        /// when nothing was sent. When AlarmInfo is null the results are discarded.
        /// </summary>
        private void PublishAlarm(GenericLogger DeviceInfo, AlarmInformation AlarmInfo, SensorInformation SensorInfo, int SensorIndex, DateTime AlarmTime, string SampleString)
        {
            try
            {
                // SMS goes before email. Each sender catches its own exceptions, so a failed SMS
                // still lets the email and CFR steps run. An out-of-range SensorIndex, however,
                // throws here in PublishAlarm and skips everything after it.
                if (AlarmInfo != null)
                {
                    AlarmInfo.SMSMessageInfo = SendAlarmSMS(DeviceInfo, SensorIndex, DeviceInfo.SensorInfoList[SensorIndex].AlarmStatus, AlarmTime, SampleString); //sends only relevant SMS and saves the SMS Information
                }
                else
                {
                    SendAlarmSMS(DeviceInfo, SensorIndex, DeviceInfo.SensorInfoList[SensorIndex].AlarmStatus, AlarmTime, SampleString); //sends only relevant SMS, doesn't save SMS info
                }
                if (AlarmInfo != null)
                {
                    AlarmInfo.EMailMessageInfo = SendAlarmEMail(DeviceInfo, SensorIndex, DeviceInfo.SensorInfoList[SensorIndex].AlarmStatus, AlarmTime, SampleString); //sends only relevant Email and saves the Email Information
                }
                else
                {
                    SendAlarmEMail(DeviceInfo, SensorIndex, DeviceInfo.SensorInfoList[SensorIndex].AlarmStatus, AlarmTime, SampleString); //sends only relevant Email, doesn't save Email info
                }

                // CFR mode adds an audit action keyed by the device serial number. A Normalized
                // status gets its own action type with only the sensor name and sample. Every
                // other status is logged as triggered, with the enum name of the status inserted
                // between the name and the sample.
                if (SettingsFile.BaseSettings.CFRMode)
                {
                    if (SensorInfo.AlarmStatus == AlarmStatusEnum.Normalized)
                    {
                        SettingsFile.CFRDB.AddActionToDataBase(DataBaseActions.CFR_AlarmNormalized, "", (long) DeviceInfo.SerialNumber, "", SensorInfo.SensorName + " " + SampleString);
                    }
                    else
                    {
                        SettingsFile.CFRDB.AddActionToDataBase(DataBaseActions.CFR_AlarmTriggered, "", (long) DeviceInfo.SerialNumber, "", SensorInfo.SensorName + " " + SensorInfo.AlarmStatus + " " + SampleString);
                    }
                }
            }
            catch (Exception Err)
            {
                // Errors are swallowed. Nothing is logged or shown unless PrintDEBUGMessages is
                // set, and in that case a modal message box blocks until it is dismissed.
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    WriteToLog("ERROR PublishAlarm \n" + Err.Message + "\n");

                    MessageBox.Show("ERROR PublishAlarm\n" + Err.Message, SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        /// <summary>
        /// Sends one SMS when the battery level crosses into or out of the alarm band, using
        /// SMSBatteryAlarmWasSent as a latch. The thresholds form a hysteresis: the alarm is
        /// entered at a level of 10 or less and cleared only at 200 or more. So a reading of 50
        /// after an alarm changes nothing, and neither does a second reading of 5. A null device or
        /// disabled GSM returns at once and leaves the latch untouched.
        /// </summary>
        private void SendBatteryAlarmSMS(GenericDevice CurrentDeviceInfo)
        {
            try
            {
                if ((CurrentDeviceInfo == null) || !SettingsFile.BaseSettings.GSMInfo.GSMEnabled) return;

                string SMSMessage = "";
                // The latch is set even when no text is built because the alarm isn't subscribed
                // or has no contacts. Turning the subscription on later therefore won't send for
                // the current low-battery episode.
                if ((CurrentDeviceInfo.BatteryLevel <= 10) && !CurrentDeviceInfo.SMSBatteryAlarmWasSent) //Do we get into battery alarm status?
                {
                    if (CurrentDeviceInfo.SMSBatteryAlarm && (CurrentDeviceInfo.BatterySMSContactList != null) && (CurrentDeviceInfo.BatterySMSContactList.Count > 0))
                    {
                        SMSMessage = CurrentDeviceInfo.CreateSMSMessageHeader(DateTime.Now) + " - " + SettingsFile.BaseSettings.GetString("MSG707"); // Battery Low, Replace soon!
                    }
                    CurrentDeviceInfo.SMSBatteryAlarmWasSent = true;
                }
                else if ((CurrentDeviceInfo.BatteryLevel >= 200) && CurrentDeviceInfo.SMSBatteryAlarmWasSent) //Do we get out of battery alarm status?
                {
                    if (CurrentDeviceInfo.SMSBatteryAlarm && (CurrentDeviceInfo.BatterySMSContactList != null) && (CurrentDeviceInfo.BatterySMSContactList.Count > 0))
                    {
                        SMSMessage = CurrentDeviceInfo.CreateSMSMessageHeader(DateTime.Now) + " - " + SettingsFile.BaseSettings.GetString("MSG708"); // Battery back to normal
                    }
                    CurrentDeviceInfo.SMSBatteryAlarmWasSent = false;
                }
                // SMSMessage stays empty when no transition happened or when the transition wasn't
                // subscribed, and in both cases nothing is sent.
                if (SMSMessage != "")
                {
                    // Message type 2 differs from the connectivity type 1 and from every
                    // sensor-alarm type, whose low nibble is always 3 to 7. Sending depends on the
                    // contact count held by the constructed object, not on the list passed in.
                    SMSMessageInformation Infos = new SMSMessageInformation(CurrentDeviceInfo, CurrentDeviceInfo.BatterySMSContactList, SMSMessage, 2);
                    if (Infos.SMSContactList.Count > 0)
                        GSMManager.SendSMS(Infos);
                }
            }
            catch (Exception Err)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    WriteToLog("ERROR SendBatteryAlarmSMS \n" + Err.Message + "\n");

                    MessageBox.Show("ERROR SendBatteryAlarmSMS\n" + Err.Message, SettingsFile.BaseSettings.ProductName);
                }
            }

        }

        /// <summary>
        /// Uses the same latch pattern as the battery SMS, driven by Offline and
        /// SMSConnectivityAlarmWasSent. Going offline sends once and coming back online sends once.
        /// Repeated calls in an unchanged state do nothing.
        /// </summary>
        private void SendConnectivityAlarmSMS(GenericDevice CurrentDeviceInfo) //OR Alarm
        {
            try
            {
                if ((CurrentDeviceInfo == null) || !SettingsFile.BaseSettings.GSMInfo.GSMEnabled) return;

                string SMSMessage = "";
                if (CurrentDeviceInfo.Offline && !CurrentDeviceInfo.SMSConnectivityAlarmWasSent) //Do we get into connectivity alarm status?
                {
                    if (CurrentDeviceInfo.SMSConnectivityAlarm && (CurrentDeviceInfo.ConnectivitySMSContactList != null) && (CurrentDeviceInfo.ConnectivitySMSContactList.Count > 0))
                    {
                        SMSMessage = CurrentDeviceInfo.CreateSMSMessageHeader(DateTime.Now) + " - " + SettingsFile.BaseSettings.GetString("MSG709"); // Device is off-line, wireless communication error!
                        // For a DataNetDevice connected through USB whose DeviceType casts to 255,
                        // an extra localized string is appended with no separator. The back-online
                        // branch below puts ", " before its extra string.
                        if (CurrentDeviceInfo is DataNetDevice && (CurrentDeviceInfo as DataNetDevice).ConnectedThroughUSB && (int)(CurrentDeviceInfo as DataNetDevice).DeviceType == 255)
                            SMSMessage += SettingsFile.BaseSettings.GetString("MSG1104"); // Wireless gateway communication error!
                    }
                    CurrentDeviceInfo.SMSConnectivityAlarmWasSent = true;
                }
                else if (!CurrentDeviceInfo.Offline && CurrentDeviceInfo.SMSConnectivityAlarmWasSent) //Do we get out of connectivity alarm status?
                {
                    if (CurrentDeviceInfo.SMSConnectivityAlarm && (CurrentDeviceInfo.ConnectivitySMSContactList != null) && (CurrentDeviceInfo.ConnectivitySMSContactList.Count > 0))
                    {
                        SMSMessage = CurrentDeviceInfo.CreateSMSMessageHeader(DateTime.Now) + " - " + SettingsFile.BaseSettings.GetString("MSG710"); // Device back on-line
                        if (CurrentDeviceInfo is DataNetDevice && (CurrentDeviceInfo as DataNetDevice).ConnectedThroughUSB && (int)(CurrentDeviceInfo as DataNetDevice).DeviceType == 255)
                            SMSMessage += ", " + SettingsFile.BaseSettings.GetString("MSG1491"); // Wireless gateway communication back on-line!
                    }
                    CurrentDeviceInfo.SMSConnectivityAlarmWasSent = false;
                }
                if (SMSMessage != "")
                {
                    // Connectivity messages use message type 1, which no sensor-alarm type can
                    // equal.
                    SMSMessageInformation Infos = new SMSMessageInformation(CurrentDeviceInfo, CurrentDeviceInfo.ConnectivitySMSContactList, SMSMessage, 1);
                    if (Infos.SMSContactList.Count > 0)
                        GSMManager.SendSMS(Infos);
                }
            }
            catch (Exception Err)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    WriteToLog("ERROR SendConnectivityAlarmSMS \n" + Err.Message + "\n");

                    MessageBox.Show("ERROR SendConnectivityAlarmSMS\n" + Err.Message, SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        /// <summary>
        /// Static, so it can be called without a form instance. This method and WriteToLogAlways
        /// both forward to SettingsFile.DataNetSettings.
        /// </summary>
        public static void WriteToLog(string str)
        {
            SettingsFile.DataNetSettings.WriteToLog(str);
        }
        public void WriteToLogAlways(string str)
        {
            SettingsFile.DataNetSettings.WriteToLogAlways(str);
        }
        /// <summary>
        /// Adapter with an event-handler signature, so InfoMessage events can be routed straight
        /// into WriteToLog.
        /// </summary>
        internal void WriteToLogInfoMessage(object sender, InfoMessageEventArgs e)
        {
            WriteToLog(e.InfoMessage);
        }

        /// <summary>
        /// Builds and sends the SMS for one sensor status and returns what was sent. It returns
        /// null when GSM is off, the sensor has no SMS contacts, the status isn't subscribed, the
        /// built contact list is empty, or an exception occurs. The returned object is what
        /// PublishAlarm stores on the alarm record.
        /// </summary>
        internal SMSMessageInformation SendAlarmSMS(GenericLogger DeviceInfo, int SensorIndex, AlarmStatusEnum AlarmStatus, DateTime AlarmTime, string AlarmValueStr)
        {
            try
            {
                // MessageType puts the sensor index in the high nibble and the condition in the
                // low nibble, so sensor 2 in LowAlarm gives 2*16+7 = 39. The byte cast keeps only
                // the low 8 bits in an unchecked context, so index 16 produces the same types as
                // index 0.
                const int SMS_BUFFER_SIZE = 16, SMS_LOWALARM_BASE_INDEX = 7, SMS_LOWWARN_BASE_INDEX = 6, SMS_NORMALIZED_BASE_INDEX = 5, SMS_HIGHWARN_BASE_INDEX = 4, SMS_HIGHALARM_BASE_INDEX = 3;
                if (!(SettingsFile.BaseSettings.GSMInfo.GSMEnabled)) return null;
                // An out-of-range SensorIndex throws here, and the catch below turns that into a
                // null return.
                SensorSettingsInformation SensorSettingsInfo = DeviceInfo.SensorSettingsList[SensorIndex];
                if ((SensorSettingsInfo.SMSNotificationInfo.ContactList == null) || (SensorSettingsInfo.SMSNotificationInfo.ContactList.Count < 1)) return null;
                bool SendSMS = false;
                string ConditionStr = "";
                byte MessageType = (byte)(SensorIndex * SMS_BUFFER_SIZE);
                // Each status sends only when its flag in SMSNotificationInfo is set. Any status
                // not listed falls to default and sends nothing.
                switch (AlarmStatus)
                {
                    case AlarmStatusEnum.Normalized:
                        if (SensorSettingsInfo.SMSNotificationInfo.Normalized)
                        {
                            MessageType += SMS_NORMALIZED_BASE_INDEX;
                            SendSMS = true;
                            ConditionStr = SettingsFile.BaseSettings.GetString("MSG702");
                        }
                        else
                            SendSMS = false;
                        break;
                    // A HighAlarm also sends when only HighWarning is subscribed. It then uses the
                    // warning text but keeps the high-alarm type (base 3), not the warning base 4.
                    // LowAlarm below falls back to LowWarning in the same way, keeping base 7.
                    case AlarmStatusEnum.HighAlarm:
                        if (SensorSettingsInfo.SMSNotificationInfo.HighAlarm)
                        {
                            MessageType += SMS_HIGHALARM_BASE_INDEX;
                            SendSMS = true;
                            ConditionStr = SettingsFile.BaseSettings.GetString("MSG108");
                        }
                        else if (SensorSettingsInfo.SMSNotificationInfo.HighWarning)
                        {
                            MessageType += SMS_HIGHALARM_BASE_INDEX;
                            SendSMS = true;
                            ConditionStr = SettingsFile.BaseSettings.GetString("MSG703");
                        }
                        else
                            SendSMS = false;
                        break;
                    case AlarmStatusEnum.HighWarning:
                        if (SensorSettingsInfo.SMSNotificationInfo.HighWarning)
                        {
                            MessageType += SMS_HIGHWARN_BASE_INDEX;
                            SendSMS = true;
                            ConditionStr = SettingsFile.BaseSettings.GetString("MSG703");
                        }
                        else
                            SendSMS = false;
                        break;
                    case AlarmStatusEnum.LowWarning:
                        if (SensorSettingsInfo.SMSNotificationInfo.LowWarning)
                        {
                            MessageType += SMS_LOWWARN_BASE_INDEX;
                            SendSMS = true;
                            ConditionStr = SettingsFile.BaseSettings.GetString("MSG704");
                        }
                        else
                            SendSMS = false;
                        break;
                    case AlarmStatusEnum.LowAlarm:
                        if (SensorSettingsInfo.SMSNotificationInfo.LowAlarm)
                        {
                            MessageType += SMS_LOWALARM_BASE_INDEX;
                            SendSMS = true;
                            ConditionStr = SettingsFile.BaseSettings.GetString("MSG109");
                        }
                        else if (SensorSettingsInfo.SMSNotificationInfo.LowWarning)
                        {
                            MessageType += SMS_LOWALARM_BASE_INDEX;
                            SendSMS = true;
                            ConditionStr = SettingsFile.BaseSettings.GetString("MSG704");
                        }
                        else
                            SendSMS = false;
                        break;
                    default:
                        SendSMS = false;
                        break;
                }

                if (SendSMS)
                {
                    string SMSMessage = "";
                    // The text is the header for AlarmTime, the sensor label and the condition,
                    // followed by either the no-reading text or the reading. A null AlarmValueStr
                    // is not equal to "", so it takes the reading branch, where concatenation
                    // renders it as nothing.
                    SMSMessage = DeviceInfo.CreateSMSMessageHeader(AlarmTime) + ", " + SettingsFile.BaseSettings.GetString("MSG058") + DeviceInfo.SensorInfoList[SensorIndex].SensorName + " - " + ConditionStr;
                    if (AlarmValueStr == "")
                        SMSMessage += SettingsFile.BaseSettings.GetString("MSG1233"); // \nNo alarm reading.
                    else
                        SMSMessage += ", " + SettingsFile.BaseSettings.GetString("MSG1234") + ": " + AlarmValueStr;

                    // Logged before the contact check, so the text is logged even when the built
                    // list turns out empty and nothing is sent.
                    WriteToLog("::: " + SMSMessage + " \n");

                    SMSMessageInformation alarmInfo = new SMSMessageInformation(DeviceInfo, DeviceInfo.SensorSettingsList[SensorIndex].SMSNotificationInfo.ContactList, SMSMessage, MessageType);
                    if (alarmInfo.SMSContactList.Count > 0)
                    {
                        // A null GSMManager skips the send, but the info is still returned, so
                        // PublishAlarm records it either way.
                        if (GSMManager != null)
                            GSMManager.SendSMS(alarmInfo);
                        return alarmInfo;
                    }
                }
            }
            catch (Exception Err)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    WriteToLog("ERROR SendAlarmSMS \n" + Err.Message + "\n");

                    MessageBox.Show("ERROR SendAlarmSMS\n" + Err.Message, SettingsFile.BaseSettings.ProductName);
                }
            }
            return null;
        }

        /// <summary>
        /// Email counterpart of SendBatteryAlarmSMS, with its own latch EMailBatteryAlarmWasSent
        /// and the same 10/200 thresholds. Because the latches are separate, the SMS and email
        /// paths can be in different states for one device.
        /// </summary>
        private void SendBatteryAlarmEMail(GenericDevice CurrentDeviceInfo)
        {
            try
            {
                if (CurrentDeviceInfo == null) return;
                string EMailMessage = "";
                bool Subscribed = true;

                if ((CurrentDeviceInfo.BatteryLevel <= 10) && !CurrentDeviceInfo.EMailBatteryAlarmWasSent) //Do we get into battery alarm status?
                {
                    if (CurrentDeviceInfo.EMailBatteryAlarm && (CurrentDeviceInfo.BatteryEMailContactList != null) && (CurrentDeviceInfo.BatteryEMailContactList.Count > 0))
                    { 
                        EMailMessage = SettingsFile.BaseSettings.GetString("MSG707"); // Battery Low, Replace soon!
                    }
                    // Entering the alarm also records a BatteryAlarm event on the device and marks
                    // it as having unsaved data, whether or not an email goes out. Leaving the
                    // alarm records no event.
                    CurrentDeviceInfo.EventList.Add(new EventInformation(EventTypeEnum.BatteryAlarm));
                    CurrentDeviceInfo.NewDataWasAddedSinceLastSave = true;

                    WriteToLog("EventTypeEnum.BatteryAlarm\n");

                    CurrentDeviceInfo.EMailBatteryAlarmWasSent = true;
                }
                else if ((CurrentDeviceInfo.BatteryLevel >= 200) && CurrentDeviceInfo.EMailBatteryAlarmWasSent) //Do we get out of battery alarm status?
                {
                    if (CurrentDeviceInfo.EMailBatteryAlarm && (CurrentDeviceInfo.BatteryEMailContactList != null) && (CurrentDeviceInfo.BatteryEMailContactList.Count > 0))
                    { 
                        EMailMessage = SettingsFile.BaseSettings.GetString("MSG708"); // Battery back to normal
                    }
                    CurrentDeviceInfo.EMailBatteryAlarmWasSent = false;
                    // With Subscribed false, the subscription marker is left out of the subject
                    // and false is passed to CreateMessageHeader for the body.
                    Subscribed = false;
                }
                if (EMailMessage != "")
                {
                    // The subject is the product name, a space, the subscription marker when
                    // Subscribed, then the message. The body is the device header for the current
                    // time followed by the same message.
                    string Subject = SettingsFile.BaseSettings.ProductName + " ";
                    if (Subscribed) Subject += SettingsFile.BaseSettings.GetString("MSG714");
                    Subject += EMailMessage;
                    string Body = CurrentDeviceInfo.CreateMessageHeader(DateTime.Now, Subscribed) + EMailMessage; // Report Subscribed EMail
                    EMailMessageInformation alarmInfo = new EMailMessageInformation(CurrentDeviceInfo, CurrentDeviceInfo.BatteryEMailContactList, Subject, Body, null, null);
                    if (alarmInfo.ContactList.Count > 0)
                        SettingsFile.DataNetSettings.SendEmail(alarmInfo);
                }
            }
            catch (Exception Err)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    WriteToLog("ERROR SendBatteryAlarmEMail \n" + Err.Message + "\n");

                    MessageBox.Show("ERROR SendBatteryAlarmEMail\n" + Err.Message, SettingsFile.BaseSettings.ProductName);
                }
            }

        }

        /// <summary>
        /// Email counterpart of SendConnectivityAlarmSMS with its own latch. It marks the device as
        /// having unsaved data only when a message is actually built. For the USB case it appends a
        /// different localized string on entry, and it puts a newline rather than a comma before
        /// the back-online string.
        /// </summary>
        private void SendConnectivityAlarmEMail(GenericDevice CurrentDeviceInfo)
        {
            try
            {
                if (CurrentDeviceInfo == null) return;
                string EMailMessage = "";
                bool Subscribed = true;
                if (CurrentDeviceInfo.Offline && !CurrentDeviceInfo.EMailConnectivityAlarmWasSent) //Do we get into connectivity alarm status?
                {
                    if (CurrentDeviceInfo.EMailConnectivityAlarm && (CurrentDeviceInfo.ConnectivityEMailContactList != null) && (CurrentDeviceInfo.ConnectivityEMailContactList.Count > 0))
                    {
                        EMailMessage = SettingsFile.BaseSettings.GetString("MSG709"); // Device is off-line, wireless communication error!
                        string str = "";
                        if (CurrentDeviceInfo is DataNetDevice && (CurrentDeviceInfo as DataNetDevice).ConnectedThroughUSB && (int)(CurrentDeviceInfo as DataNetDevice).DeviceType == 255)
                            str = SettingsFile.BaseSettings.GetString("MSG1221"); // Wireless gateway communication error!
                        EMailMessage += str;
                        CurrentDeviceInfo.NewDataWasAddedSinceLastSave = true;
                    }
                    CurrentDeviceInfo.EMailConnectivityAlarmWasSent = true;
                }
                else if (!CurrentDeviceInfo.Offline && CurrentDeviceInfo.EMailConnectivityAlarmWasSent) //Do we get out of connectivity alarm status?
                {
                    if (CurrentDeviceInfo.EMailConnectivityAlarm && (CurrentDeviceInfo.ConnectivityEMailContactList != null) && (CurrentDeviceInfo.ConnectivityEMailContactList.Count > 0))
                    {
                        EMailMessage = SettingsFile.BaseSettings.GetString("MSG710"); // Device back on-line
                        // Subscribed is cleared only inside this block. When there are no contacts
                        // the message stays empty, so the flag has no effect.
                        Subscribed = false;
                        string str = "";
                        if (CurrentDeviceInfo is DataNetDevice && (CurrentDeviceInfo as DataNetDevice).ConnectedThroughUSB && (int)(CurrentDeviceInfo as DataNetDevice).DeviceType == 255)
                            str = "\n" + SettingsFile.BaseSettings.GetString("MSG1491"); // Wireless gateway communication back on-line!
                        EMailMessage += str;
                        CurrentDeviceInfo.NewDataWasAddedSinceLastSave = true;
                    }
                    CurrentDeviceInfo.EMailConnectivityAlarmWasSent = false;
                }
                if (EMailMessage != "")
                {
                    string Subject = SettingsFile.BaseSettings.ProductName + " ";
                    if (Subscribed) Subject += SettingsFile.BaseSettings.GetString("MSG714");
                    Subject += EMailMessage;
                    string Body = CurrentDeviceInfo.CreateMessageHeader(DateTime.Now, Subscribed) + EMailMessage; // Report Subscribed EMail
                    EMailMessageInformation alarmInfo = new EMailMessageInformation(CurrentDeviceInfo, CurrentDeviceInfo.ConnectivityEMailContactList, Subject, Body, null, null);
                    if (alarmInfo.ContactList.Count > 0)
                        SettingsFile.DataNetSettings.SendEmail(alarmInfo);
                }
            }
            catch (Exception Err)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    WriteToLog("ERROR SendConnectivityAlarmEMail \n" + Err.Message + "\n");

                    MessageBox.Show("ERROR SendConnectivityAlarmEMail\n" + Err.Message, SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        /// <summary>
        /// Email version of SendAlarmSMS with the same subscription rules, including the HighAlarm
        /// and LowAlarm fallbacks to the warning flags. It builds the subject and body separately
        /// and uses no message type. It returns the sent info, or null under the same conditions,
        /// with EmailSettings.Active as the global switch.
        /// </summary>
        internal EMailMessageInformation SendAlarmEMail(GenericLogger DeviceInfo, int SensorIndex, AlarmStatusEnum AlarmStatus, DateTime AlarmTime, string AlarmValueStr)
        {
            try
            {
                if (!(SettingsFile.BaseSettings.EmailSettings.Active)) return null;
                
                SensorSettingsInformation SensorSettingsInfo = DeviceInfo.SensorSettingsList[SensorIndex];
                if ((SensorSettingsInfo.EMailNotificationInfo.ContactList == null) || (SensorSettingsInfo.EMailNotificationInfo.ContactList.Count < 1)) return null;
                bool SendEmail = false;
                string ConditionStr = "";
                // Only a Normalized status clears Subscribed, so every alarm and warning email
                // carries the subscription marker in both the subject and the header.
                bool Subscribed = true;
                switch (AlarmStatus)
                {
                    case AlarmStatusEnum.Normalized:
                        if (SensorSettingsInfo.EMailNotificationInfo.Normalized)
                        {
                            Subscribed = false;
                            SendEmail = true;
                            ConditionStr = SettingsFile.BaseSettings.GetString("MSG702");
                        }
                        else
                            SendEmail = false;
                        break;
                    case AlarmStatusEnum.HighAlarm:
                        if (SensorSettingsInfo.EMailNotificationInfo.HighAlarm)
                        {
                            SendEmail = true;
                            ConditionStr = SettingsFile.BaseSettings.GetString("MSG108");
                        }
                        else if (SensorSettingsInfo.EMailNotificationInfo.HighWarning)
                        {
                            SendEmail = true;
                            ConditionStr = SettingsFile.BaseSettings.GetString("MSG703");
                        }
                        else
                            SendEmail = false;
                        break;
                    case AlarmStatusEnum.HighWarning:
                        if (SensorSettingsInfo.EMailNotificationInfo.HighWarning)
                        {
                            SendEmail = true;
                            ConditionStr = SettingsFile.BaseSettings.GetString("MSG703");
                        }
                        else
                            SendEmail = false;
                        break;
                    case AlarmStatusEnum.LowWarning:
                        if (SensorSettingsInfo.EMailNotificationInfo.LowWarning)
                        {
                            SendEmail = true;
                            ConditionStr = SettingsFile.BaseSettings.GetString("MSG704");
                        }
                        else
                            SendEmail = false;
                        break;
                    case AlarmStatusEnum.LowAlarm:
                        if (SensorSettingsInfo.EMailNotificationInfo.LowAlarm)
                        {
                            SendEmail = true;
                            ConditionStr = SettingsFile.BaseSettings.GetString("MSG109");
                        }
                        else if (SensorSettingsInfo.EMailNotificationInfo.LowWarning)
                        {
                            SendEmail = true;
                            ConditionStr = SettingsFile.BaseSettings.GetString("MSG704");
                        }
                        else
                            SendEmail = false;
                        break;
                    default:
                        SendEmail = false;
                        break;
                }

                if (SendEmail)
                {
                    string EMailBody = "";                    
                    string EMailSubject = "";
                    EMailSubject += SettingsFile.BaseSettings.ProductName + " ";
                    if (Subscribed) EMailSubject += SettingsFile.BaseSettings.GetString("MSG1235") + // * Subscribed EMail! *
                    " ";
                    // External sensors are labelled with SensorIndex - 1, so index 2 is shown as
                    // number 1. The same label is repeated in the body below.
                    if (DeviceInfo.IsExternalSensor(SensorIndex))
                        EMailSubject += SettingsFile.BaseSettings.GetString("MSG510") + " " + (SensorIndex - 1) + ": ";
                    // The subject and body use different no-reading strings. The subject appends
                    // MSG1233 directly, while the body adds a space and MSG1236.
                    if (AlarmValueStr == "")
                        EMailSubject += DeviceInfo.SensorInfoList[SensorIndex].SensorName + " " + ConditionStr + SettingsFile.BaseSettings.GetString("MSG1233"); // \nNo alarm reading.
                    else
                        EMailSubject += DeviceInfo.SensorInfoList[SensorIndex].SensorName + " " + ConditionStr + ", " + SettingsFile.BaseSettings.GetString("MSG1234") + ": " + AlarmValueStr;

                    EMailBody = DeviceInfo.CreateMessageHeader(AlarmTime, Subscribed);
                    // Only the body adds the sensor type name for external sensors.
                    if (DeviceInfo.IsExternalSensor(SensorIndex))
                    {
                        EMailBody += SettingsFile.BaseSettings.GetString("MSG510") + " " + (SensorIndex - 1) + ": ";
                        EMailBody += DeviceInfo.SensorInfoList[SensorIndex].GetSensorTypeName() + " ";
                    }
                    EMailBody += DeviceInfo.SensorInfoList[SensorIndex].SensorName + " " + ConditionStr;
                    if (AlarmValueStr == "")
                        EMailBody += " " + SettingsFile.BaseSettings.GetString("MSG1236"); // No alarm reading.
                    else
                        EMailBody += ", " + SettingsFile.BaseSettings.GetString("MSG1234") + ": " + AlarmValueStr;

                    // The body is logged only when PrintDEBUGMessages is set, whereas the SMS path
                    // passes its text to WriteToLog every time.
                    if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                        WriteToLog("::: " + EMailBody + " \n");
                    EMailMessageInformation alarmInfo = new EMailMessageInformation(DeviceInfo, DeviceInfo.SensorSettingsList[SensorIndex].EMailNotificationInfo.ContactList, EMailSubject, EMailBody, null, null);
                    // The info is returned whenever the built contact list is non-empty. Whether
                    // the email was actually delivered plays no part in the result.
                    if (alarmInfo.ContactList.Count > 0)
                    {
                        SettingsFile.DataNetSettings.SendEmail(alarmInfo);
                        return alarmInfo;
                    }
                }
                return null;
            }
            catch (Exception Err)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    WriteToLog("ERROR SendAlarmEMail \n" + Err.Message + "\n");

                    MessageBox.Show("ERROR SendAlarmEMail\n" + Err.Message, SettingsFile.BaseSettings.ProductName);
                }
            }
            return null;
        }

        /// <summary>
        /// On Windows session end, records a breadcrumb with the reason and then closes the form,
        /// so shutdown goes through the form's normal Close path.
        /// </summary>
        private void SystemEvents_SessionEnding(object sender, Microsoft.Win32.SessionEndingEventArgs e)
        {
            try
            {
                CrashBreadcrumb.Record("SystemEvents_SessionEnding Reason=" + e.Reason.ToString());
                Close();
            }
            catch (Exception Err)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    WriteToLog("ERROR SystemEvents_SessionEnding \n" + Err.Message + "\n");

                    MessageBox.Show("ERROR SystemEvents_SessionEnding\n" + Err.Message, SettingsFile.BaseSettings.ProductName);
                }

            }
        }

        #region ShowNetworkConnectionsTimer()

        /// <summary>
        /// Timer tick that first handles a pending USB node change, then redraws map connections
        /// and refreshes the title. The change flag is cleared before acting, so one change is
        /// handled only once, even when the DFU dialog stays open across later ticks.
        /// </summary>
        private void ShowNetworkConnectionsTimerEventProcessor(Object myObject, EventArgs myEventArgs)
        {
            // This block sits outside the try below, so an exception thrown here is not caught by
            // this handler.
            if (DataNetNetworksManager.USBCOMDetection.usbUtils.usbNodeChangeDetected)
            {
                DataNetNetworksManager.USBCOMDetection.usbUtils.usbNodeChangeDetected = false;

                // When updatedDFUDevice holds no remembered device, a DFU device being present
                // opens a dialog asking for its type. When a type is remembered, that type's check
                // runs directly without a prompt.
                if (SettingsFile.BaseSettings.updatedDFUDevice == SettingsFile.BaseSettings.DFU_DEVICE_NONE)
                {
                    if(DataNetNetworksManager.USBCOMDetection.usbUtils.DeviceInDFUModePresent())
                    {
                        DFUDeviceTypeForm devicesSelector = new DFUDeviceTypeForm();
                        if(devicesSelector.ShowDialog() == DialogResult.OK)
                        {
                            // A selection other than 1 to 3 returns from the whole handler, which
                            // skips the map and title refresh for this tick. A dialog closed
                            // without OK falls through to them instead.
                            switch (devicesSelector.deviceSelection)
                            {
                                case 1: // MicroLite
                                    CheckMicroliteInDFU(null);
                                    break;
                                case 2: // MicroLogPRO
                                    CheckMicrologPROInDFU(null);
                                    break;
                                case 3: // MicroAir WiFi
                                    CheckMicroAirWiFiInDFU(null);
                                    break;
                                default:
                                    return;
                            }                         
                        }
                    }
                }
                else if (SettingsFile.BaseSettings.updatedDFUDevice == SettingsFile.BaseSettings.DFU_DEVICE_MICROLITE)
                {
                    CheckMicroliteInDFU(null);
                }
                else if (SettingsFile.BaseSettings.updatedDFUDevice == SettingsFile.BaseSettings.DFU_DEVICE_MICROLOG)
                {
                    CheckMicrologPROInDFU(null);
                }
                else if (SettingsFile.BaseSettings.updatedDFUDevice == SettingsFile.BaseSettings.DFU_DEVICE_MICROAIR)
                {
                    CheckMicroAirWiFiInDFU(null);
                }
            }
            try
            {
                // Connections are redrawn only while the map child form exists.
                if (MapViewChildForm != null)
                    UpdateDrawnNetworkConnections(MapViewChildForm.DrawDevicesPath);
                ShowDataNetDebugInformationonAppTitle();
            }
            catch (Exception Err)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    WriteToLog("ERROR ShowNetworkConnectionsTimerEventProcessor \n" + Err.Message + "\n");

                    MessageBox.Show("ERROR ShowNetworkConnectionsTimerEventProcessor\n" + Err.Message, SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        /// <summary>
        /// Only production mode rewrites the window title, and other modes leave it unchanged. Of
        /// the three title variants, only the last one appends the coordinator debug information.
        /// </summary>
        void ShowDataNetDebugInformationonAppTitle()
        {
            try
            {
                if (SettingsFile.BaseSettings.ProductionMode)
                {
                    if (SettingsFile.BaseSettings.JalneriaVersion)
                        this.Text = SettingsFile.BaseSettings.ProductName + SettingsFile.BaseSettings.GetString("MSG2172") + Assembly.GetExecutingAssembly().GetName().Version.ToString() + " - Production Mode ";
                    else if (SettingsFile.BaseSettings.ZallanexVersion)
                        this.Text = "EffiClima Software - Production Mode ";
                    else
                        this.Text = SettingsFile.BaseSettings.ProductName + " " + Assembly.GetExecutingAssembly().GetName().Version.ToString() + " - Production Mode " + DataNetNetworksManager.DataNetCoordinatorDebugInformation();
                }

            }
            catch (Exception Err)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    WriteToLog("ERROR ShowDataNetDebugInformationonAppTitle \n" + Err.Message + "\n");

                    MessageBox.Show("ERROR ShowDataNetDebugInformationonAppTitle\n" + Err.Message, SettingsFile.BaseSettings.ProductName);
                }

            }

        }


        /// <summary>
        /// This Function update all Icons that are ready to be updated
        /// </summary>
        private void UpdateIconsOnMapViewTimerEventProcessor(Object myObject, EventArgs myEventArgs)
        {
            try
            {
                // inUpdateIconsOnMapViewTimer guards against re-entry: a tick arriving while
                // another is still running returns at once. The flag is cleared on both the normal
                // and the exception path, because leaving it set would stop every later icon
                // update.
                if (inUpdateIconsOnMapViewTimer)
                    return;
                inUpdateIconsOnMapViewTimer = true;

                // Every10Sec is true on ticks whose clock second is 0, 10, 20, 30, 40 or 50, and
                // it forces every icon to refresh. How many ticks land on such a second depends on
                // the timer interval. The non-short-circuit | evaluates both operands, which
                // causes no side effect here.
                bool Every10Sec = (DateTime.Now.Second % 10) == 0;
                foreach (GenericDevice tmpDevice in SettingsFile.BaseSettings.DeviceInfoList)
                {
                    // Null entries and devices without an icon box are skipped. Other devices
                    // refresh only when flagged or on a ten-second tick.
                    if (tmpDevice == null)
                        continue;
                    if (tmpDevice.DeviceIconBox == null)
                        continue;
                    if (tmpDevice.DeviceIconBox.IconImageMustBeUpdated | Every10Sec)
                    {
                        tmpDevice.UpdateImage();
                    }
                }
                inUpdateIconsOnMapViewTimer = false;
            }
            catch (Exception Err)
            {
                inUpdateIconsOnMapViewTimer = false;
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    WriteToLog("ERROR UpdateIconsOnMapViewTimerEventProcessor \n" + Err.Message + "\n");

                    MessageBox.Show("ERROR UpdateIconsOnMapViewTimerEventProcessor\n" + Err.Message, SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        #endregion
    }

}
