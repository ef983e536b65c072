/*
 * Extends the base contact with phone, email, title, working hours, a vacation range, a resend
 * count and an alert flag, all carried through the same keyed serialization as the base.
 * ConatctIsWorking combines a vacation check with a working-hours check to decide whether the
 * contact can be reached now, reading the local clock on each call. Static helpers compare
 * contacts by phone number, treating leading '+' and '0' specially, and compare arrays of contacts
 * by email.
 */
namespace DataNetBase
{
    using System;
    using System.ComponentModel;
    using System.Runtime.Serialization;
    using System.Linq;

    [Serializable]
    [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
    internal class ContactInformation : BaseContactInformation
    {
        private string _PhoneNumber;
        private string _Title;
        private string _Email;
        private DateTime _StartWorkingTime;
        private DateTime _StopWorkingTime;
        private DateTime _VacationFromDate;
        private DateTime _VacationToDate;
        private byte _NumberOfResend;

        public ContactInformation()
            : base()
        {
            // Start and stop both at midnight have equal times of day, which CheckWorkingTime
            // treats as available all day; MinValue for both vacation dates keeps today outside
            // the vacation range.
            this.StartWorkingTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0);
            this.StopWorkingTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0);
            this.VacationFromDate = this.VacationToDate = DateTime.MinValue;
        }
        
        public ContactInformation(SerializationInfo info, StreamingContext ctxt)
            : base(info, ctxt)
        {
            // Keys are read in order inside one try, so the first missing or mistyped key stops
            // the rest; a stream without ReceiveDisconnectionAlerts still fills every other field
            // and leaves the flag false.
            try
            {
                this.PhoneNumber = (string)info.GetValue("PhoneNumber", typeof(string));
                this.Title = (string)info.GetValue("Title", typeof(string));
                this.Email = (string)info.GetValue("Email", typeof(string));
                this.StartWorkingTime = (DateTime)info.GetValue("StartWorkingTime", typeof(DateTime));
                this.StopWorkingTime = (DateTime)info.GetValue("StopWorkingTime", typeof(DateTime));
                this.VacationFromDate = (DateTime)info.GetValue("VacationFromDate", typeof(DateTime));
                this.VacationToDate = (DateTime)info.GetValue("VacationToDate", typeof(DateTime));
                this.NumberOfResend = (byte)info.GetValue("NumberOfResend", typeof(byte));
                this.ReceiveDisconnectionAlerts = info.GetBoolean("ReceiveDisconnectionAlerts");
            }
            catch (Exception ex)
            {
                DataNetBase.Devices.GenericDevice.WriteToLog("Error when trying to deserialize Contact\n" + ex.Message);
            }
        }

        public bool ValidEmail
        {
            get
            {
                // Only checks that the address is non-empty and contains both '@' and '.',
                // anywhere and in any order.
                if (!string.IsNullOrEmpty(this.Email))
                    if (this.Email.Contains('@'))
                        if (this.Email.Contains('.'))
                            return true;
                return false;
            }
        }

        public string PhoneNumber
        {
            get { return this._PhoneNumber; }
            set { this._PhoneNumber = value; }
        }

        public string Title
        {
            get { return this._Title; }
            set { this._Title = value; }
        }

        public string Email
        {
            get { return this._Email; }
            set { this._Email = value; }
        }


        public DateTime StartWorkingTime
        {
            get { return this._StartWorkingTime; }
            set { this._StartWorkingTime = value; }
        }

        public DateTime StopWorkingTime
        {
            get { return this._StopWorkingTime; }
            set { this._StopWorkingTime = value; }
        }

        public DateTime VacationFromDate
        {
            get { return this._VacationFromDate; }
            set { this._VacationFromDate = value; }
        }

        public DateTime VacationToDate
        {
            get { return this._VacationToDate; }
            set { this._VacationToDate = value; }
        }

        public bool ReceiveDisconnectionAlerts { get; set; }

        public byte NumberOfResend
        {
            get { return this._NumberOfResend; }
            set { this._NumberOfResend = value; }
        }

        /// <summary>
        /// Returns false when today's date lies between VacationFromDate and VacationToDate, both
        /// ends included, comparing dates only; with both set to MinValue it returns true.
        /// </summary>
        private bool CheckVacationDates()
        {
            if (this.VacationFromDate.Date <= DateTime.Now.Date && DateTime.Now.Date <= this.VacationToDate.Date)
                return false;
            return true;
        }

        private bool CheckWorkingTime()
        {
            // Equal start and stop times mean no hour restriction.
            if (this.StartWorkingTime.TimeOfDay == this.StopWorkingTime.TimeOfDay)
                return true;
            // Stop earlier than start is a shift across midnight: with start 22:00 and stop 06:00,
            // 23:00 and 03:00 give true while 12:00 gives false, 03:00 matching neither inner test
            // and reaching the final return. Otherwise the time must lie from start to stop
            // inclusive, so 08:00 to 17:00 rejects 17:30.
            if (this.StopWorkingTime.TimeOfDay < this.StartWorkingTime.TimeOfDay)
            {
                if (DateTime.Now.TimeOfDay > this.StartWorkingTime.TimeOfDay)
                    return true;
                else if (this.StopWorkingTime.TimeOfDay < DateTime.Now.TimeOfDay && DateTime.Now.TimeOfDay < this.StartWorkingTime.TimeOfDay)
                    return false;
            }
            else
                if (!(this.StartWorkingTime.TimeOfDay <= DateTime.Now.TimeOfDay && DateTime.Now.TimeOfDay <= this.StopWorkingTime.TimeOfDay))
                return false;
            return true;
        }

        /// <summary>
        /// Vacation is checked first, so a contact on vacation counts as not working whatever the
        /// hours.
        /// </summary>
        public bool ConatctIsWorking()
        {
            if (this.CheckVacationDates())
                return this.CheckWorkingTime();
            return false;
        }

        public bool SamePhoneNumber(string PhoneNum)
        {
            // The stored number must be set and both numbers need at least seven characters;
            // anything shorter never matches.
            if (this.PhoneNumber == null || this.PhoneNumber.Length < 7 || PhoneNum.Length < 7)
                return false;
            // When both start with '+' or both with '0' they must be identical. If only one has
            // '+', the other loses its first character and must be a suffix: stored
            // "+441234567890" and given "01234567890" check for the ending "1234567890" and match.
            // Any other mix falls to exact equality.
            if (this.PhoneNumber[0] == '+' && PhoneNum[0] == '+' || this.PhoneNumber[0] == '0' && PhoneNum[0] == '0')
                return this.PhoneNumber == PhoneNum;
            else if (this.PhoneNumber[0] == '+')
                return this.PhoneNumber.EndsWith(PhoneNum.Substring(1, PhoneNum.Length - 1));
            else if (PhoneNum[0] == '+')
                return PhoneNum.EndsWith(this.PhoneNumber.Substring(1, this.PhoneNumber.Length - 1));
            return this.PhoneNumber == PhoneNum;
        }

        public static bool ContainsEmail(ContactInformation contactInfo, ContactInformation[] contactInfos)
        {
            // Uses string equality on Email, so the match is case-sensitive and two null emails
            // count as equal.
            return contactInfos.Where(contact => contact.Email == contactInfo.Email).Count() > 0;
        }

        /// <summary>
        /// Needs equal lengths and every email of list1 present in list2; duplicates are not
        /// counted, so {a, a} and {a, b} compare equal.
        /// </summary>
        public static bool CompareEmailList(ContactInformation[] list1, ContactInformation[] list2)
        {
            if (list1.Count() == list2.Count())
                return list1.Where(contact => ContactInformation.ContainsEmail(contact, list2)).Count() == list1.Count();
            return false;
        }

        #region # Serialization #

        [OnDeserialized]
        public void OnDeserialization(StreamingContext ctxt)
        {
        }

        /// <summary>
        /// Base values are added first, then each key the deserialization constructor reads;
        /// ReceiveDisconnectionAlerts is stored without an explicit type and read back with
        /// GetBoolean.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            try
            {
                base.GetObjectData(info, ctxt);

                info.AddValue("PhoneNumber", this.PhoneNumber, typeof(string));
                info.AddValue("Title", this.Title, typeof(string));
                info.AddValue("Email", this.Email, typeof(string));
                info.AddValue("StartWorkingTime", this.StartWorkingTime, typeof(DateTime));
                info.AddValue("StopWorkingTime", this.StopWorkingTime, typeof(DateTime));
                info.AddValue("VacationFromDate", this.VacationFromDate, typeof(DateTime));
                info.AddValue("VacationToDate", this.VacationToDate, typeof(DateTime));
                info.AddValue("NumberOfResend", this.NumberOfResend, typeof(byte));
                info.AddValue("ReceiveDisconnectionAlerts", this.ReceiveDisconnectionAlerts);
            }
            catch (Exception ex)
            {
                DataNetBase.Devices.GenericDevice.WriteToLog("Error when trying to serialize Contact\n" + ex.Message);
            }
        }
        #endregion
    }
}
