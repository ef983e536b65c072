/*
 * Queues outgoing e-mails and sends them one at a time through the profile's Dart PowerTCP SMTP
 * component. Each SendEmail overload builds or accepts an EMailMessageInformation, appends it to
 * EMailMessageInfoList, and calls SendNextEMail when no send is in flight. SendNextEMail takes the
 * first valid list entry as CurrentEMailMessageInfo and starts an asynchronous BeginSend. The
 * EndSend handler records per-recipient results on the device, removes the entry and starts the
 * next one. The SendingEMails flag is the shared state that keeps these steps to one send at a
 * time, and Initialize must run first so the EndSend handler is attached.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Text;

using Dart.PowerTCP.Mail;

using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.ComponentModel;

using DataNetBase.Settings;
using DataNetBase.Devices;
using System.Linq;

#endregion

namespace DataNetBase.Communication
{
    /// <summary>
    /// Hidden from the designer and IntelliSense. One instance serves one EmailProfileInformation,
    /// and its queue, current message and flag are not shared with other instances.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
    internal class EMailManager
    {
        #region Variables

        /// <summary>
        /// The entry whose send is in progress. It stays at the head of EMailMessageInfoList until
        /// EndSend or a send failure removes it, and it is null while idle.
        /// </summary>
        private EMailMessageInformation CurrentEMailMessageInfo;
        /// <summary>
        /// FIFO queue: new messages are appended and GetNexMessageInfo always reads index 0.
        /// </summary>
        List<EMailMessageInformation> EMailMessageInfoList = new List<EMailMessageInformation>();
        /// <summary>
        /// Rebuilt for every send. EndSend reads its To list as the recipient set when the server
        /// reported an exception.
        /// </summary>
        private MessageStream msg = new MessageStream();
        /// <summary>
        /// True from the start of SendNextEMail until EndSend finishes or a failure clears it.
        /// While it is true, SendEmail calls only enqueue.
        /// </summary>
        private bool SendingEMails;
        private EmailProfileInformation EmailProfile;
        private string LogFileName;         
        private FileInfo LogFileInfo;
        private string TraceLogString = "";        
        /// <summary>
        /// A Windows Forms timer, so its Tick runs on the thread that owns the message loop.
        /// </summary>
        private System.Windows.Forms.Timer SaveTraceLogTimer = new System.Windows.Forms.Timer();
        /// <summary>
        /// Static, so every instance raises messages through the same subscribers. It is raised
        /// directly, so a subscriber must be attached before any debug message is produced.
        /// </summary>
        internal static event InfoMessageEventHandler InfoMessageEvent;
        
        #endregion

        #region Constructor

        /// <summary>
        /// Fixes the log file name for the current day and starts the five-second flush timer.
        /// Sending still needs Initialize.
        /// </summary>
        internal EMailManager(EmailProfileInformation EmailProfile)
        {        
            // Called before the timer starts, so LogFileInfo is set before the first Tick can call
            // SaveTraceLog.
            CreateNewLogFile();

            this.EmailProfile = EmailProfile;            

            // The handler is attached before Start, so no tick is missed.
            SaveTraceLogTimer.Tick += new EventHandler(SaveTraceLogTimer_Tick);
            SaveTraceLogTimer.Interval = 5000;
            SaveTraceLogTimer.Start();
        }

        #endregion
                        
        #region SaveTraceLogTimer_Tick

        /// <summary>
        /// Flushes the buffered trace text every 5000 ms. SaveTraceLog decides whether anything is
        /// written.
        /// </summary>
        private void SaveTraceLogTimer_Tick(object sender, EventArgs e)
        {
            SaveTraceLog();            
        }

        #endregion 

        #region Initialize

        /// <summary>
        /// Attaches the SMTP event handlers. Without them SmtpManager_EndSend never runs, so
        /// SendingEMails stays true after the first BeginSend and later messages only pile up in
        /// the list. With a null profile nothing is attached.
        /// </summary>
        internal void Initialize()
        {
            if (EmailProfile != null)
            {               
                EmailProfile.SmtpServer.Trace += new SegmentEventHandler(SmtpManager_Trace);
                // EndSend drives the queue forward. It is the only place in normal operation where
                // a sent message leaves the list and the next one starts.
                EmailProfile.SmtpServer.EndSend += new SendEventHandler(SmtpManager_EndSend);                
            }            
        }

        #endregion 

        #region SmtpManager_Trace

        /// <summary>
        /// Receives protocol trace segments but does nothing with them.
        /// </summary>
        private void SmtpManager_Trace(object sender, SegmentEventArgs e)
        {
        }
        
        #endregion


        #region CreateNewLogFile

        /// <summary>
        /// Clears the buffer and points LogFileInfo at a per-day file named "Log" plus the
        /// eight-digit year, month and day, under the all-users path. In this class it runs only
        /// from the constructor, so the name keeps the construction date.
        /// </summary>
        void CreateNewLogFile()
        {
            TraceLogString = "";                
            //Log File...            
            LogFileName = SettingsFile.AllUsersPath + @"\Log" + DateTime.Now.ToString("yyyyMMdd") + ".log";
            LogFileInfo = new FileInfo(LogFileName);
        }

        #endregion

        #region SaveTraceLog

        /// <summary>
        /// Appends the buffered trace text to the log file and empties the buffer. It does nothing
        /// unless debug messages are enabled and the buffer has text.
        /// </summary>
        void SaveTraceLog()
        {
            try
            {            
                if (SettingsFile.BaseSettings.PrintDEBUGMessages == false) return;

                if (TraceLogString.Length < 1) return;

                FileStream FS;

                // The FileInfo is refreshed after Create because a FileInfo caches its Exists
                // value; without the refresh, later calls would keep taking the Create branch.
                if (LogFileInfo.Exists == false)                
                {
                    FS = LogFileInfo.Create();
                    LogFileInfo = new FileInfo(LogFileName);
                }
                else
                {                
                    FS = LogFileInfo.OpenWrite();
                }
                // OpenWrite starts at offset zero, so the seek to the end makes each flush append
                // instead of overwriting the existing log.
                FS.Seek(0, SeekOrigin.End);
                // Encoded as UTF-7. The buffer is cleared before the write, so text is dropped
                // rather than written twice if the write throws.
                byte[] info = System.Text.Encoding.UTF7.GetBytes(TraceLogString); 
                TraceLogString = "";
                FS.Write(info, 0, info.Length);
                FS.Close();
            }
            catch (Exception ex)
            {                
                // Any I/O error is shown in a modal box, which appears on every tick while the
                // error persists.
                MessageBox.Show("Save Log - Error - " + ex.Message, SettingsFile.BaseSettings.ProductName);
            }
        }

        #endregion 
       
        #region SendEmail

        /// <summary>
        /// Enqueues a prebuilt message. A message with no contacts is silently ignored, and a null
        /// ContactList throws, which the catch below reports only in debug mode.
        /// </summary>
        internal void SendEmail(EMailMessageInformation EMailMessageInfo)
        {
            try
            {
                if (EMailMessageInfo.ContactList.Count > 0)
                {
                    if (SettingsFile.BaseSettings.PrintDEBUGMessages == true)
                    {
                        InfoMessageEvent(this, new InfoMessageEventArgs("SendEmail - added to list... Subject: " + EMailMessageInfo.Subject, false));
                    }
                    // Appending before the idle check means the message is picked up either now or
                    // by EndSend after the current send.
                    EMailMessageInfoList.Add(EMailMessageInfo);
                    if (!SendingEMails)
                    {
                        SendNextEMail(true);
                    }
                }
            }
            catch (Exception ex)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    InfoMessageEvent(this, new InfoMessageEventArgs(SettingsFile.BaseSettings.GetString("Sending Failed...") + ex.Message + " - " + ex.GetType().ToString() + System.Environment.NewLine, false));
                }
            }
        }

        /// <summary>
        /// Flattens single contacts and groups into one contact list, compared with ==, then queues
        /// one message for the device. Any list entry that is not a ContactInformation is cast to
        /// GroupContactsInformation, so another subtype throws and nothing is queued.
        /// </summary>
        internal void SendEmail(GenericDevice GenericDeviceInfo, string Subject, string TextMessage, List<BaseContactInformation> ContactGroupList, List<string> AttachmentFilePathList, bool CheckIfContactWorks)
        {
            try
            {
                SList<ContactInformation> ContactList = new SList<ContactInformation>();
                for (int i = 0; i < ContactGroupList.Count; i++)
                {
                    if (ContactGroupList[i] is ContactInformation)
                    {
                        ContactInformation CurrentContactInfo = (ContactInformation)ContactGroupList[i];
                        // A contact already gathered, directly or through an earlier group, is not
                        // added again.
                        if (ContactList.Find(a => a == CurrentContactInfo) == null)
                        {
                            ContactList.Add(CurrentContactInfo);
                        }
                    }
                    else
                    {
                        GroupContactsInformation GroupContactInfo = (GroupContactsInformation)ContactGroupList[i];
                        if (GroupContactInfo.ContactList.Count > 0)
                        {
                            // With an empty list, the group's members are copied without the
                            // lookup, so duplicates inside that first group are kept.
                            if (ContactList.Count > 0)
                            {
                                foreach (ContactInformation CurrentContactInfoOfGroup in GroupContactInfo.ContactList)
                                {
                                    if (ContactList.Find(a => a == CurrentContactInfoOfGroup) == null)
                                    {
                                        ContactList.Add(CurrentContactInfoOfGroup);
                                    }
                                }
                            }
                            else
                            {
                                foreach (ContactInformation CurrentContactInfoOfGroup in GroupContactInfo.ContactList)
                                {
                                    ContactList.Add(CurrentContactInfoOfGroup);
                                }
                            }
                        }
                    }
                }

                // When asked, contacts whose ConatctIsWorking returns false are removed before
                // queueing.
                if ((CheckIfContactWorks) && (ContactList.Count > 0))
                {
                    // Walks backwards so RemoveAt does not shift entries that have not been
                    // checked yet.
                    for (int i = (ContactList.Count - 1); i >= 0; i--)
                    {
                        if (ContactList[i].ConatctIsWorking() == false)
                        {
                            ContactList.RemoveAt(i);
                        }
                    }
                }

                // If every contact was filtered out, no message is queued.
                if (ContactList.Count > 0)
                {
                    // The profile's From is stored with the message, but SendNextEMail sets the
                    // sender from the profile again.
                    EMailMessageInfoList.Add(new EMailMessageInformation(GenericDeviceInfo, ContactList, Subject, TextMessage, AttachmentFilePathList, this.EmailProfile.From));

                    if (!SendingEMails)
                    {
                        SendNextEMail(true);
                    }
                }
            }
            catch (Exception ex)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    InfoMessageEvent(this, new InfoMessageEventArgs(SettingsFile.BaseSettings.GetString("Sending Failed...") + ex.Message + " - " + ex.GetType().ToString() + System.Environment.NewLine, false));
                }
            }
        }

        /// <summary>
        /// Sends to one address with no device and no attachments. Because of that, EndSend treats
        /// such a message as a plain one and shows an error box on failure.
        /// </summary>
        public void SendEmail(string emailAddress, string emailSubject, string emailMessage)
        {
            ContactInformation contact = new ContactInformation();
            contact.Email = emailAddress;

            try
            {                
                //Send Mail 
                SList<ContactInformation> contactList = new SList<ContactInformation>();
                contactList.Add(contact);
                
                string Subject = emailSubject;
                string TextMessage = emailMessage;
                              
                // The From address is left empty here; SendNextEMail still uses the profile's
                // From.
                this.EMailMessageInfoList.Add(new EMailMessageInformation(null, contactList, Subject, TextMessage, null, string.Empty));
                if (!this.SendingEMails)
                {
                    this.SendNextEMail(true);
                }
            }
            catch (Exception ex)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    InfoMessageEvent(this, new InfoMessageEventArgs(SettingsFile.BaseSettings.GetString("Sending Failed...") + ex.Message + " - " + ex.GetType().ToString() + System.Environment.NewLine, false));
                }
            }
        }

        /// <summary>
        /// Queues a localized test message to one contact, stamped with the current time in the
        /// configured format.
        /// </summary>
        internal void SendTestEmail(ContactInformation ContactInfo)
        {            
            try
            {                
                //Send Test Mail 
                SList<ContactInformation> ContactList = new SList<ContactInformation>();
                ContactList.Add(ContactInfo);
                string Subject = SettingsFile.BaseSettings.GetString("Test Message from") + SettingsFile.BaseSettings.SPACE + SettingsFile.BaseSettings.ProductName + SettingsFile.BaseSettings.SPACE + SettingsFile.BaseSettings.GetString("Application");
                string TextMessage = SettingsFile.BaseSettings.GetString("Test Message was sent on:") + "\r\n" + DateTime.Now.ToString(SettingsFile.BaseSettings.DateTimeFormat);                
                this.EMailMessageInfoList.Add(new EMailMessageInformation(null, ContactList, Subject, TextMessage, null, string.Empty));
                if (!this.SendingEMails)
                {
                    this.SendNextEMail(true);
                }
            }
            catch (Exception ex)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    InfoMessageEvent(this, new InfoMessageEventArgs(SettingsFile.BaseSettings.GetString("Sending Failed...") + ex.Message + " - " + ex.GetType().ToString() + Environment.NewLine, false));
                }
            }
        }

        #endregion
                      
        #region CheckNextMessageItem
        
        /// <summary>
        /// Drops head entries that are null or have no contacts until a usable one is found. If the
        /// list runs empty, CurrentEMailMessageInfo is left as it was, which is null on the normal
        /// paths that reach here.
        /// </summary>
        void GetNexMessageInfo()
        {
            //find next message...
            while (EMailMessageInfoList.Count > 0)
            {
                if (EMailMessageInfoList[0] != null)
                {
                    if (EMailMessageInfoList[0].ContactList != null)
                    {
                        if (EMailMessageInfoList[0].ContactList.Count > 0)
                        {
                            CurrentEMailMessageInfo = EMailMessageInfoList[0];
                            break;
                        }
                    }
                }
                // Removal goes through RemoveEMailMessageInfo so a discarded entry is also
                // detached from its device's alarm information.
                RemoveEMailMessageInfo(EMailMessageInfoList[0]);
            }
        }

        /// <summary>
        /// Detaches the entry from its device's alarm information, when there is one, and then
        /// removes it from the queue. Errors are only reported in debug mode.
        /// </summary>
        void RemoveEMailMessageInfo(EMailMessageInformation EMailMessageInfo)
        {
            try
            {
                if (EMailMessageInfo.GenericDeviceInfo != null)
                {
                    if (EMailMessageInfo.GenericDeviceInfo.DeviceAlarmInfo != null)
                    {
                        EMailMessageInfo.GenericDeviceInfo.DeviceAlarmInfo.RemoveAlarmEmailMessage(EMailMessageInfo);
                    }
                }

                // List.Remove removes the first matching entry, which is the head entry on the
                // paths in this class.
                EMailMessageInfoList.Remove(EMailMessageInfo);
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    InfoMessageEvent(this, new InfoMessageEventArgs("Email info removed from list - Pending messages:" + EMailMessageInfoList.Count + " : " + EMailMessageInfo.Subject, false));
                }
            }
            catch (Exception ex)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    InfoMessageEvent(this, new InfoMessageEventArgs("Remove email info exception: " + ex.Message, false));
                }
            }
        }

        #endregion

        #region EMails
        #region SendNextEMail

        /// <summary>
        /// Starts the asynchronous send of the next queued message, or clears SendingEMails when
        /// the queue holds nothing usable. The result arrives in SmtpManager_EndSend.
        /// </summary>
        private void SendNextEMail(bool LastMessageWasSentSuccessfully)
        {
            try
            {
                // Set first, so a SendEmail call made while this runs only enqueues and does not
                // start a second send.
                SendingEMails = true;

                GetNexMessageInfo();

                if (CurrentEMailMessageInfo != null)
                {                        
                    msg = new MessageStream();
                    
                    //To...
                    foreach(ContactInformation ContactInfo in CurrentEMailMessageInfo.ContactList)
                    {
                        // Each contact becomes a separate To recipient of a single message, not a
                        // separate e-mail.
                        msg.To.Add(new MailAddress(ContactInfo.Email));
                    }
                    msg.Charset     = "ISO-8859-1";
                    // The sender always comes from the profile, whatever From the queued entry
                    // holds.
                    msg.From        = new MailAddress(this.EmailProfile.From);
            
                    //Subject & Body...
                    msg.Subject = CurrentEMailMessageInfo.Subject;
                    msg.Text    = CurrentEMailMessageInfo.TextMessage;

                    //Attachments
                    if (CurrentEMailMessageInfo.AttachmentFilePathList != null)
                    {
                        foreach (string filename in CurrentEMailMessageInfo.AttachmentFilePathList)
                        {
                            // Empty paths are skipped. A path to a missing file is reported inside
                            // the body text instead of failing the send.
                            if (filename != "")
                            {
                                FileInfo TempFile = new FileInfo(filename);
                                if (TempFile.Exists)
                                {
                                    msg.Attachments.Add(filename);
                                }
                                else
                                {
                                    msg.Text += "\r\nAttachment not found: " + filename;
                                    if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                                    {
                                        InfoMessageEvent(this, new InfoMessageEventArgs("\r\nAttachment not found: " + filename, false));
                                    }
                                }
                            }
                        }
                    }

                    string logString = SettingsFile.BaseSettings.GetString("Sending Email to:") + CurrentEMailMessageInfo.TextMessage + Environment.NewLine;
                    if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                    {
                        InfoMessageEvent(this, new InfoMessageEventArgs(logString, false));
                    }

                    // Returns without waiting. SendingEMails stays true until EndSend runs.
                    this.EmailProfile.SmtpServer.BeginSend(msg, null);
                }
                else
                {
                    SendingEMails = false;
                }
            }
            catch (Exception ex)
            {
                // On a build or send error the current entry is discarded so it is not retried
                // forever. The rest of the queue waits until the next SendEmail call, because
                // nothing here starts another send.
                SendingEMails = false;
                if (CurrentEMailMessageInfo != null)
                {
                    this.RemoveEMailMessageInfo(CurrentEMailMessageInfo);
                    CurrentEMailMessageInfo = null;
                }
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    InfoMessageEvent(this, new InfoMessageEventArgs(SettingsFile.BaseSettings.GetString("Sending Failed...") + ex.Message + " - " + ex.GetType().ToString() + System.Environment.NewLine, false));
                }
            }
        }

        #endregion 
        
        #region SmtpManager_EndSend

        /// <summary>
        /// Completion handler for BeginSend. It closes the connection, records results for device
        /// messages, removes the finished entry and always moves on to the next message.
        /// </summary>
        void SmtpManager_EndSend(object sender, SmtpEventArgs e)
        {
            try
            {
                try
                {
                    // Errors while closing are ignored so they cannot stop the queue from
                    // advancing.
                    this.EmailProfile.SmtpServer.Close();
                }
                catch
                {
                }

                if (e.Exception != null)
                {
                    if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                    {
                        InfoMessageEvent(this, new InfoMessageEventArgs(e.Exception.Message, false));
                    }
                }

                if (CurrentEMailMessageInfo != null)
                {
                    // True only for messages with neither a device nor an attachment list, as
                    // queued by the address and test overloads. These get a user-facing error box
                    // on failure, and all others only get a debug message.
                    bool SendNextMessage = ((CurrentEMailMessageInfo.GenericDeviceInfo == null) && (CurrentEMailMessageInfo.AttachmentFilePathList == null));
                    if (CurrentEMailMessageInfo.GenericDeviceInfo != null)
                    {
                        MailAddresses SentMessageAdresses;
                        // On success the server's recipient list is used, and on failure the
                        // addresses put into the message.
                        if (e.Exception == null)
                        {
                            SentMessageAdresses = e.Response.Recipients;
                        }
                        else
                        {
                            SentMessageAdresses = msg.To;
                        }

                        string SentSuccessfullyTo = "";
                        string NotSentTo = "";
                        // 250 is the SMTP success reply. An address with another code or with no
                        // response at all is counted as not sent.
                        foreach (MailAddress CurrentMail in SentMessageAdresses)
                        {
                            //ServerResponse object reference is set to null unless explicity set...
                            if (CurrentMail.ServerResponse != null)
                            {
                                //Success: code = 250...                                    
                                if (CurrentMail.ServerResponse.Code == 250)
                                {
                                    SentSuccessfullyTo += CurrentMail.Address + Environment.NewLine;
                                }
                                else
                                {
                                    NotSentTo += CurrentMail.Address + Environment.NewLine;
                                }
                            }
                            else
                            {
                                NotSentTo += CurrentMail.Address + Environment.NewLine;
                            }
                        }
                        // The outcome is stored on the device's event list, and the device is
                        // flagged as changed so it gets saved.
                        CurrentEMailMessageInfo.GenericDeviceInfo.EventList.Add(new EmailEventInformation(CurrentEMailMessageInfo.TextMessage, SentSuccessfullyTo, NotSentTo));
                        CurrentEMailMessageInfo.GenericDeviceInfo.NewDataWasAddedSinceLastSave = true;                            
                    }

                    // The entry is removed and the flag cleared before the next send is started,
                    // so SendNextEMail sees a free queue head.
                    this.RemoveEMailMessageInfo(CurrentEMailMessageInfo);
                    CurrentEMailMessageInfo = null;
                    SendingEMails = false;
                    if (SendNextMessage)
                    {
                        // The next send is started before the error box, so the modal dialog does
                        // not hold back the queue.
                        this.SendNextEMail(true);

                        if (e.Exception != null)
                        {
                            //Show only one error message...
                            if (Properties.Settings.Default.Language > 0)
                            {
                                // The UI culture is switched to the configured language only when
                                // that setting is above zero, so the box text is localized.
                                Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(Properties.Settings.Default.Language);
                            }
                            
                            string ErrorMSg = SettingsFile.BaseSettings.GetString("Error - Email(s) not send!");
                                                           
                            DialogResult DResult = MessageBox.Show(ErrorMSg, SettingsFile.BaseSettings.ProductName);
                        }
                    }
                    else
                    {
                        if ((e.Exception != null) && (SettingsFile.BaseSettings.PrintDEBUGMessages))
                        {                                
                            InfoMessageEvent(this, new InfoMessageEventArgs("Email(s) not send - Error - " + e.Exception.Message, false));
                        }
                        // The argument only reports whether this send succeeded; the next message
                        // is sent either way.
                        this.SendNextEMail(e.Exception == null);
                    }
                }
            }
            catch
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    InfoMessageEvent(this, new InfoMessageEventArgs("Serious Email(s) error - restarting mail dispatching...", false));
                }
                // After an unexpected error the flag is cleared but no send is started, so the
                // queue resumes on the next SendEmail call.
                SendingEMails = false;
            }
        }

        #endregion

        #endregion        
    }
}
