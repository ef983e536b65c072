/*
 * Holds an event payload and the queued SMS and e-mail message records that carry a text, a sender
 * device and a list of target contacts. Both message constructors that take a mixed list flatten
 * single contacts and group members into one list, skipping contacts already present.
 * SMSMessageInformation then walks its list with a cursor (CurrentContactIndex) and a per-contact
 * retry budget through GetNextContact. After a pass, CheckAndUpdateIfMoreResends rewinds the
 * cursor, schedules the next pass and drops contacts whose NumberOfResend is below Resends. Both
 * message types serialize through named entries that their deserialization constructors read back
 * by the same keys.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;

using Dart.PowerTCP.Mail;

using System.Collections.Generic;


using System.Runtime.Serialization;

using DataNetBase.Devices;
using System.Xml.Serialization;

namespace DataNetBase
{
   /// <summary>
   /// Carries a text message and an APILog flag to event handlers; the attributes hide the type
   /// from the designer property grid and from IntelliSense.
   /// </summary>
   [System.ComponentModel.Browsable(false)]
   [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
   internal class InfoMessageEventArgs : EventArgs
   {

      public string InfoMessage;
      public bool APILog;

      public InfoMessageEventArgs(string InfoMessage, bool APILog)
      {
         this.InfoMessage = InfoMessage;
         this.APILog = APILog;
      }
   }

   [Serializable]
   [System.ComponentModel.Browsable(false)]
   [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
   internal class SMSMessageInformation : ISerializable
   {
      /// <summary>
      /// Four minutes and fifty-nine seconds, added to DateTime.Now when a resend pass is
      /// scheduled.
      /// </summary>
      private static readonly TimeSpan ResendInterval = new TimeSpan(0, 4, 59);
      /// <summary>
      /// Retry budget that is restored each time the cursor moves on to a new contact.
      /// </summary>
      private static readonly byte MaxRetries = 3;
      public GenericDevice GenericDeviceInfo;
      public SList<ContactInformation> SMSContactList;
      public string SMSMessage = "";
      /// <summary>
      /// -1 means no contact has been handed out yet, so the first advance lands on index 0.
      /// </summary>
      public short CurrentContactIndex = -1;
      public byte RetriesIfFailedToSend = MaxRetries;
      /// <summary>
      /// Compared against each contact's NumberOfResend when pruning for the next pass; it starts
      /// at 0 and nothing in this class changes it.
      /// </summary>
      public short Resends;
      /// <summary>
      /// Defaults to the moment of construction, so a new message is due at once.
      /// </summary>
      public DateTime NextSendingTime = DateTime.Now;

      public byte MessageType;
      public bool CancelResends;

      public SMSMessageInformation(SList<ContactInformation> SMSContactList, string SMSMessage, byte MessageType)
      {
         CancelResends = false;
         // Takes the full range of the passed list; this constructor leaves GenericDeviceInfo
         // unset.
         this.SMSContactList = SMSContactList.GetRange(0, SMSContactList.Count);
         this.SMSMessage = SMSMessage;
         this.MessageType = MessageType;
      }

      public SMSMessageInformation(GenericDevice GenericDeviceInfo, SList<BaseContactInformation> SMSContactGroupList, string SMSMessage, byte MessageType)
      {
         CancelResends = false;
         this.GenericDeviceInfo = GenericDeviceInfo;
         this.SMSMessage = SMSMessage;
         this.MessageType = MessageType;

         SMSContactList = new SList<ContactInformation>();
         // A ContactInformation item is added only if no entry compares equal with ==; any other
         // item is cast to GroupContactsInformation, and that cast throws if the item is neither
         // type.
         for (int Index = 0; Index < SMSContactGroupList.Count; Index++)
         {
            if (SMSContactGroupList[Index] is ContactInformation)
            {
               ContactInformation CurrentContactInfo = (ContactInformation)SMSContactGroupList[Index];
               if (SMSContactList.Find(ContactInfo => (ContactInfo == CurrentContactInfo)) == null) SMSContactList.Add(CurrentContactInfo);
            }
            else
            {
               GroupContactsInformation CurrentGroupContact = (GroupContactsInformation)SMSContactGroupList[Index];
               if (CurrentGroupContact.ContactList.Count > 0)
               {
                  // While the list is still empty, group members are added without the duplicate
                  // check, so a first group holding A twice yields [A, A].
                  if (SMSContactList.Count > 0)
                  {
                     foreach (ContactInformation CurrentContactInfoOfGroup in CurrentGroupContact.ContactList)
                     {
                        if (SMSContactList.Find(ContactInfo => (ContactInfo == CurrentContactInfoOfGroup)) == null) SMSContactList.Add(CurrentContactInfoOfGroup);
                     }
                  }
                  else foreach (ContactInformation CurrentContactInfoOfGroup in CurrentGroupContact.ContactList) SMSContactList.Add(CurrentContactInfoOfGroup);
               }
            }
         }
      }

      /// <summary>
      /// Reads the entries in a fixed order; a missing or mistyped entry is logged and stops the
      /// reads after it, leaving those fields at their initializers, for example 3 retries and a
      /// send time of now. GenericDeviceInfo is not among the entries and stays null.
      /// </summary>
      public SMSMessageInformation(SerializationInfo info, StreamingContext ctxt)
      {
         try
         {
            SMSMessage = (string)info.GetValue("SMSMessage", typeof(string));
            SMSContactList = (SList<ContactInformation>)info.GetValue("SMSContactList", typeof(SList<ContactInformation>));
            CurrentContactIndex = (short)info.GetValue("CurrentContactIndex", typeof(short));
            RetriesIfFailedToSend = (byte)info.GetValue("RetriesIfFailedToSend", typeof(byte));
            Resends = (short)info.GetValue("Resends", typeof(short));
            NextSendingTime = (DateTime)info.GetValue("NextSendingTime", typeof(DateTime));
            MessageType = (byte)info.GetValue("MessageType", typeof(byte));
            CancelResends = (bool)info.GetValue("CancelResends", typeof(bool));
         }
         catch (Exception ex) { GenericDevice.WriteToLog("SMSMessageInformation Deserializer: " + ex.Message); }
      }

      /// <summary>
      /// Advances the cursor and resets the retry budget; returns null past the end of the list, or
      /// when any exception occurs, such as a null list.
      /// </summary>
      private ContactInformation GetNextContact()
      {
         try
         {
            CurrentContactIndex++;
            if (CurrentContactIndex < SMSContactList.Count)
            {
               RetriesIfFailedToSend = MaxRetries;
               return SMSContactList[CurrentContactIndex];
            }
            else return null;
         }
         catch (Exception) { return null; }
      }

      /// <summary>
      /// On success it moves to the next contact. On failure it retries the current contact while
      /// the budget lasts and then moves on. Example from a fresh record: three calls with false
      /// return contact 0 as retries go 3, 2, 1, 0. A fourth call with false moves to contact 1 and
      /// restores 3.
      /// </summary>
      public ContactInformation GetNextContact(bool LastMessageWasSentSuccessfully)
      {
         if (LastMessageWasSentSuccessfully) return GetNextContact();
         else if (CurrentContactIndex < 0) CurrentContactIndex = 0;

         if (RetriesIfFailedToSend > 0)
         {
            RetriesIfFailedToSend--;
            if (CurrentContactIndex < SMSContactList.Count) return SMSContactList[CurrentContactIndex];
            else return null;
         }
         else return GetNextContact();
      }

      public bool CheckAndUpdateIfMoreResends()
      {
         // Type 8 never resends, and the list, cursor and schedule are left untouched.
         if (MessageType == 8) return false;

         int X = 0;
         try
         {
            // Rewinds the cursor so the next GetNextContact(true) starts again at index 0.
            CurrentContactIndex = -1;
            NextSendingTime = DateTime.Now + ResendInterval;

            // Walks backwards so that RemoveAt does not shift unvisited items. Example: Resends 1
            // and NumberOfResend values [0, 2, 1] remove only the first contact and leave two.
            for (X = (SMSContactList.Count - 1); X >= 0; X--)
            {
               if (SMSContactList[X].NumberOfResend < Resends) SMSContactList.RemoveAt(X);
            }

            return (SMSContactList.Count > 0);
         }
         catch { return false; }
      }

      /// <summary>
      /// The Remove result is discarded; a contact that is not in the list causes no change.
      /// </summary>
      public void RemoveFromResends(ContactInformation ContactInfo)
      {
         bool RemoveResult = SMSContactList.Remove(ContactInfo);
      }

      /// <summary>
      /// Checks only that contacts remain; NextSendingTime is not consulted.
      /// </summary>
      public bool AnyMoreResends()
      {
         return (SMSContactList.Count > 0);
      }

      [OnDeserialized]
      public void OnDeserialization(StreamingContext ctxt) { }

      /// <summary>
      /// Keys and types must match those read by the deserialization constructor. A failure is
      /// logged and leaves the entries after it unwritten.
      /// </summary>
      public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
      {
         try
         {
            info.AddValue("SMSMessage", SMSMessage, typeof(string));
            info.AddValue("SMSContactList", SMSContactList, typeof(SList<ContactInformation>));
            info.AddValue("CurrentContactIndex", CurrentContactIndex, typeof(short));
            info.AddValue("RetriesIfFailedToSend", RetriesIfFailedToSend, typeof(byte));
            info.AddValue("Resends", Resends, typeof(short));
            info.AddValue("NextSendingTime", NextSendingTime, typeof(DateTime));
            info.AddValue("MessageType", MessageType, typeof(byte));
            info.AddValue("CancelResends", CancelResends, typeof(bool));
         }
         catch (Exception ex) { GenericDevice.WriteToLog("SMSMessageInformation Serializer: " + ex.Message); }
      }
   }

   [Serializable]
   internal class EMailMessageInformation : ISerializable
   {
      public GenericDevice GenericDeviceInfo;
      public string Subject = "";
      public string TextMessage = "";
      public SList<ContactInformation> ContactList;
      /// <summary>
      /// Paths of files to attach, stored as given.
      /// </summary>
      public List<string> AttachmentFilePathList;
      /// <summary>
      /// Empty by default, and after deserialization, since it is not among the serialized entries.
      /// </summary>
      public string FromAddress = string.Empty;

      /// <summary>
      /// Stores the given list as is, without duplicate removal or the working-contact filter.
      /// </summary>
      public EMailMessageInformation(GenericDevice GenericDeviceInfo, SList<ContactInformation> ContactList, string Subject, string TextMessage, List<string> AttachmentFilePathList, string FromAddress)
      {
         this.GenericDeviceInfo = GenericDeviceInfo;
         this.ContactList = ContactList;
         this.Subject = Subject;
         this.TextMessage = TextMessage;
         this.AttachmentFilePathList = AttachmentFilePathList;
         this.FromAddress = FromAddress;
      }

      /// <summary>
      /// Flattens contacts and groups with the same rules as the SMS constructor, including the
      /// unchecked first group.
      /// </summary>
      public EMailMessageInformation(GenericDevice GenericDeviceInfo, List<BaseContactInformation> ContactGroupList, string Subject, string TextMessage, List<string> AttachmentFilePathList, string FromAddress)
      {
         this.GenericDeviceInfo = GenericDeviceInfo;
         this.Subject = Subject;
         this.TextMessage = TextMessage;
         this.AttachmentFilePathList = AttachmentFilePathList;
         this.FromAddress = FromAddress;

         ContactList = new SList<ContactInformation>();
         for (int Index = 0; Index < ContactGroupList.Count; Index++)
         {
            if (ContactGroupList[Index] is ContactInformation)
            {
               ContactInformation CurrentContactInfo = (ContactInformation)ContactGroupList[Index];
               if (ContactList.Find(ContactInfo => (ContactInfo == CurrentContactInfo)) == null) ContactList.Add(CurrentContactInfo);
            }
            else
            {
               GroupContactsInformation CurrentGroupContact = (GroupContactsInformation)ContactGroupList[Index];
               if (CurrentGroupContact.ContactList.Count > 0)
               {
                  if (ContactList.Count > 0)
                  {
                     foreach (ContactInformation CurrentContactInfoOfGroup in CurrentGroupContact.ContactList)
                     {
                        if (ContactList.Find(ContactInfo => (ContactInfo == CurrentContactInfoOfGroup)) == null) ContactList.Add(CurrentContactInfoOfGroup);
                     }
                  }
                  else foreach (ContactInformation CurrentContactInfoOfGroup in CurrentGroupContact.ContactList) ContactList.Add(CurrentContactInfoOfGroup);
               }
            }
         }
         // Removes, walking backwards, every contact whose ConatctIsWorking returns false, so the
         // list can end up empty.
         if (ContactList.Count > 0) for (int i = (ContactList.Count - 1); i >= 0; i--) if (!ContactList[i].ConatctIsWorking()) ContactList.RemoveAt(i);
      }

      /// <summary>
      /// Restores only subject, text, contacts and attachments. GenericDeviceInfo stays null and
      /// FromAddress keeps its empty default.
      /// </summary>
      public EMailMessageInformation(SerializationInfo info, StreamingContext ctxt)
      {
         try
         {
            Subject = (string)info.GetValue("Subject", typeof(string));
            TextMessage = (string)info.GetValue("TextMessage", typeof(string));
            ContactList = (SList<ContactInformation>)info.GetValue("ContactList", typeof(SList<ContactInformation>));
            AttachmentFilePathList = (List<string>)info.GetValue("AttachmentFilePathList", typeof(List<string>));
         }
         catch (Exception ex) { GenericDevice.WriteToLog("EMailMessageInformation Deserializer: " + ex.Message); }
      }

      [OnDeserialized]
      public void OnDeserialization(StreamingContext ctxt) { }

      /// <summary>
      /// Writes the four entries the deserialization constructor expects; a failure is logged
      /// instead of thrown.
      /// </summary>
      public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
      {
         try
         {
            info.AddValue("Subject", Subject, typeof(string));
            info.AddValue("TextMessage", TextMessage, typeof(string));
            info.AddValue("ContactList", ContactList, typeof(SList<ContactInformation>));
            info.AddValue("AttachmentFilePathList", AttachmentFilePathList, typeof(List<string>));
         }
         catch (Exception ex) { GenericDevice.WriteToLog("EMailMessageInformation Serializer: " + ex.Message); }
      }
   }
}
