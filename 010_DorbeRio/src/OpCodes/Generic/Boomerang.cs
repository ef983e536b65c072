using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DataNetBase;
using DorbeRio.Devices;
using DorbeRio.Settings;

namespace DorbeRio.OpCodes.Generic
{
    /// <summary>
    /// The Boomerang record kept on a logger: who set it up, the comment, report options and the
    /// e-mail contacts a report goes to after download. It travels as an Info packet, then the
    /// contacts in two banks (Bank0, Bank1).
    /// </summary>
    [Serializable]
    public abstract class Boomerang : OpCode
    {
        public enum MethodEnum : byte { Get = 0, Set = 1 }
        public enum ActionTypeEnum : byte { Info = 0, Bank0 = 1, Bank1 = 2 }

        public MethodEnum Method { get; protected set; }
        public ActionTypeEnum ActionType { get; set; }
        public bool Finished { get; protected set; }

        public string Author = string.Empty;
        public string Comment = string.Empty;
        public bool PredefinedTimeZone;
        public byte UTC;
        public bool ShowTemperatureInCelsius = true;
        public bool DisplayAlarmLevels;
        internal List<ContactInformation> Contacts = new List<ContactInformation>();
        public List<string> Emails = new List<string>();
        protected string ContactsStr = string.Empty;

        protected Boomerang(MicroXDevice deviceInfo, ProtocolTypeEnum ProtocolType) : base(deviceInfo, ProtocolType) { }

        /// <summary>Author and comment may not carry the ';' field separator of the Info packet.</summary>
        public bool Valid { get { return Author != null && Comment != null && !Author.Contains(";") && !Comment.Contains(";"); } }

        /// <summary>The contacts' addresses separated by 0xFF bytes, as the banks carry them.</summary>
        public byte[] ContactsInBytes
        {
            get
            {
                List<byte> bytes = new List<byte>();
                foreach (ContactInformation contact in Contacts)
                {
                    bytes.AddRange(Encoding.ASCII.GetBytes(contact.Email ?? string.Empty));
                    bytes.Add(0xFF);
                }
                return bytes.ToArray();
            }
        }

        internal List<ContactInformation> GetEmailContacts()
        {
            return Emails.Select(email => new ContactInformation { Name = email, Email = email }).ToList();
        }

        public void ResetActionType() { ActionType = ActionTypeEnum.Info; }

        public void Reset()
        {
            ResetActionType();
            Finished = false;
            Author = Comment = ContactsStr = string.Empty;
            PredefinedTimeZone = DisplayAlarmLevels = false;
            ShowTemperatureInCelsius = true;
            UTC = 0;
            Contacts = new List<ContactInformation>();
            Emails.Clear();
        }

        /// <summary>Moves to the next packet of the sequence; false once Bank1 was the last one.</summary>
        public bool NextActionType()
        {
            if (ActionType == ActionTypeEnum.Bank1) return false;
            ActionType++;
            return true;
        }

        public abstract GenericOpCodeEnum GetOpCode(byte[] data);
    }
}
