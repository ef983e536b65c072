/*
 * Decides the licence state of one module from its record in the licence file. A record holds
 * either an encrypted trial start or a return key that must match this machine's key. StartTrial,
 * AssignSerialNumber, FillUserDetails and Register create or replace that record through Store and
 * save the file. AssignSerialNumber must succeed before either Register call, since it sets the
 * serial number they use. The log path and the machine identifiers are static and shared by all
 * instances.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using AuxiliaryLibrary;
using SoftwareSpace;

namespace ValidataSpace
{
    /// <summary>
    /// The licence decision of one module: its record in the licence file (LicenseFile) and the activation key
    /// in it, checked with Crypt against this machine's key (Identifiers). Software attaches it in InitializeValidata.
    /// </summary>
    public class ValidataClass : IValidata
    {
        /// <summary>
        /// Stays null until InitLog succeeds, and WriteToLog writes nothing while it is null.
        /// </summary>
        static string LogFile = null;
        /// <summary>
        /// Created on first use and then kept for the process, even when it reports itself invalid.
        /// </summary>
        static Identifiers IDs = null;

        readonly Software SoftwareInfo;
        readonly KeyInformation KeyInfo;
        UserInformation User = null;

        public ValidataClass(Software SoftwareInfo)
        {
            this.SoftwareInfo = SoftwareInfo;
            SoftwareDescription d = SoftwareInfo.Description;
            // The record this instance reads and writes is keyed by this KeyInfo, which carries
            // the module's codes, version and serial number prefix.
            KeyInfo = new KeyInformation(d.OEM.Code, d.Product.Code, d.Module.Code, SoftwareInfo.Version, SoftwareInfo.SNPrefix);
        }

        #region Log
        internal static void InitLog()
        {
            try
            {
                // Any failure here turns logging off instead of stopping the program.
                Directory.CreateDirectory(Utilities.AllUsersPath + @"\Validata");
                LogFile = Utilities.AllUsersPath + @"\Validata\Validata.log";
            }
            catch (Exception) { LogFile = null; }
        }

        internal static void WriteToLog(string Text)
        {
            if (LogFile == null) return;
            // Each line starts with a sortable local timestamp; write errors are ignored.
            try { File.AppendAllText(LogFile, DateTime.Now.ToString("s") + " " + Text + Environment.NewLine); }
            catch (Exception) { }
        }
        #endregion

        /// <summary>This module's record in the licence file (Key and Value null when it has none).</summary>
        KeyValuePair<KeyInformation, UserInformation> Entry
        {
            // Records are matched by serial number prefix only, and a module without one gets the
            // default pair, so callers must test Value for null.
            get { return SettingsFile.LicenseFileInfo.LicenseInfo.FirstOrDefault(pair => pair.Key.SNPrefix == KeyInfo.SNPrefix); }
        }

        /// <summary>This machine's key for the module; serial numbers of the old series use the old algorithm.</summary>
        string MachineKey(string SN)
        {
            try
            {
                // When the identifiers are invalid, every machine key is null and no key check can
                // pass.
                if (IDs == null) IDs = new Identifiers();
                if (!IDs.Valid) return null;
                // A serial number starting with the old prefix uses the old key, under
                // OldModuleName when set and otherwise the module name.
                if (!string.IsNullOrEmpty(SoftwareInfo.OldSNPrefix) && (SN != null) && SN.StartsWith(SoftwareInfo.OldSNPrefix))
                    return IDs.GetOldKey(SoftwareInfo.OldModuleName ?? SoftwareInfo.Description.Module.Name);
                return IDs.GetKey(SoftwareInfo.Description.Module.Name);
            }
            catch (Exception) { return null; }
        }

        public Software.ValidationResult ActivationState
        {
            get
            {
                KeyValuePair<KeyInformation, UserInformation> entry = Entry;
                // No record at all means the module has never been used.
                if (entry.Value == null) return Software.ValidationResult.Welcome;
                if (entry.Value.ReturnKey != null)
                {
                    // The key is checked against this machine's key for the serial number stored
                    // in the record.
                    if (!Crypt.CheckKey(entry.Value.ReturnKey, MachineKey(entry.Key.SerialNumber))) return Software.ValidationResult.Invalid;
                    // A matching key counts as activated in both cases; Confirmed only tells
                    // whether the server acknowledged the registration.
                    return entry.Value.Confirmed ? Software.ValidationResult.Valid : Software.ValidationResult.ActivationCodeWasNotSentToManufacturer;
                }
                // A record with neither a key nor a trial start is treated like no record.
                if (entry.Value.TrialAnchor == null) return Software.ValidationResult.Welcome;
                return (TrialDaysLeft > 0) ? Software.ValidationResult.RunDemo : Software.ValidationResult.DemoFinished;
            }
        }

        public bool TrialStarted { get { return (Entry.Value != null) && (Entry.Value.TrialAnchor != null); } }

        public int TrialDaysLeft
        {
            get
            {
                UserInformation user = Entry.Value;
                if ((user == null) || (user.TrialAnchor == null)) return SoftwareInfo.TrialDays;
                DateTime anchor;
                string date = Crypt.Decrypt(user.TrialAnchor, Crypt.Password.TrialPeriod);
                // An anchor that does not decrypt, or lies after the clock (set back), leaves no days.
                if ((date == null) || !DateTime.TryParseExact(date, "o", CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out anchor) || (anchor > DateTime.Now)) return 0;
                // Partial days are cut off: with 30 trial days and an anchor 10.6 days ago, 30
                // minus 10 leaves 20; after 31 days the result is 0, never negative.
                return Math.Max(0, SoftwareInfo.TrialDays - (int)(DateTime.Now - anchor).TotalDays);
            }
        }

        public string Key8
        {
            get
            {
                // Built with new identifiers on each read instead of the shared ones, and null on
                // any failure.
                try { return new Identifiers().GetKey8Z(SoftwareInfo.Description.Module.Name); }
                catch (Exception) { return null; }
            }
        }

        /// <summary>Starts the trial once: false when the module already has a record (trial or licence).</summary>
        public bool StartTrial()
        {
            // Any record, whether a trial, a licence or a record without an anchor, prevents a new
            // trial.
            if (Entry.Value != null) return false;
            UserInformation record = new UserInformation();
            // The start time is stored encrypted in round-trip format, which is the form
            // TrialDaysLeft parses back.
            record.TrialAnchor = Crypt.Encrypt(DateTime.Now.ToString("o", CultureInfo.InvariantCulture), Crypt.Password.TrialPeriod);
            SettingsFile.LicenseFileInfo.AddReplace(KeyInfo, record);
            SettingsFile.LicenseFileInfo.SaveLicenseFile();
            return true;
        }

        /// <summary>Takes a serial number of this module's series (new or old prefix); Online asks the server whether it is active.</summary>
        public bool AssignSerialNumber(string SN, bool Online, out string ErrMsg)
        {
            ErrMsg = null;
            // The old prefix counts only when it is set; a null or empty serial number fails with
            // the message ending after "serial number ".
            if (string.IsNullOrEmpty(SN) || !(SN.StartsWith(SoftwareInfo.SNPrefix) || (!string.IsNullOrEmpty(SoftwareInfo.OldSNPrefix) && SN.StartsWith(SoftwareInfo.OldSNPrefix))))
                ErrMsg = "Invalid serial number " + SN;
            else if (Online)
            {
                // A server reply of 0 means not active; a failed call turns its exception message
                // into the error.
                try { if (new ValidataCommunication().Proxy.SNIsActive(SN) == 0) ErrMsg = "Serial number " + SN + " is not active"; }
                catch (Exception ex) { ErrMsg = ex.Message; }
            }
            if (ErrMsg != null) return false;
            // Only an accepted serial number is kept, so both Register calls use the last one that
            // passed.
            KeyInfo.SerialNumber = SN;
            return true;
        }

        public void FillUserDetails(string Company, string Name, string Email, string Phone, string Country, string State, string City, string Zip, string Street, string Industry, bool Subscribe, string Tag)
        {
            // Kept only in memory; it reaches the licence file when a registration succeeds.
            User = new UserInformation { Company = Company, Name = Name, Email = Email, Phone = Phone, Country = Country, State = State, City = City, Zip = Zip, Street = Street, Industry = Industry, Subscribe = Subscribe, Tag = Tag };
        }

        /// <summary>Online: sends the serial number, machine key and user details; the key the server returns must match this machine.</summary>
        public bool Register(out string ErrMsg)
        {
            ErrMsg = null;
            try
            {
                // The details come from FillUserDetails or, failing that, from the licence file;
                // when neither yields a record the call throws and the failure is reported through
                // ErrMsg.
                UserInformation user = Details();
                ValidataCommunication server = new ValidataCommunication();
                string key = MachineKey(KeyInfo.SerialNumber);
                ValidataCommunication.Response answer = server.Proxy.ProcessUserInfo(KeyInfo.SerialNumber, key, user.Company, user.Name, user.Email, user.Phone,
                    user.Country, user.State, user.City, user.Zip, user.Street, KeyInfo.Version, user.Industry, user.Subscribe ? 1 : 0, user.Tag);
                // A reply without an error code still fails if its key does not match this
                // machine; ErrMsg is then whatever message the reply carries.
                if ((answer.errorCode != 0) || !Crypt.CheckKey(answer.newKey, key))
                {
                    ErrMsg = answer.errorMsg;
                    return false;
                }
                // The licence is saved unconfirmed before the confirmation call, so it survives if
                // that call fails.
                Store(user, answer.newKey, false);
                try
                {
                    server.Proxy.UserRegistrationConfirmed(KeyInfo.SerialNumber, key);
                    // Only after a successful confirmation is the record saved again as confirmed;
                    // a failed confirmation still counts as registered.
                    Store(user, answer.newKey, true);
                }
                catch (Exception) { }
                return true;
            }
            catch (Exception ex)
            {
                ErrMsg = ex.Message;
                return false;
            }
        }

        /// <summary>Offline: the activation key the manufacturer gave must match this machine's key.</summary>
        public bool Register(string ActivationKey)
        {
            try
            {
                // Without an assigned serial number there is no machine key to check against, so
                // the key is refused.
                if ((KeyInfo.SerialNumber == null) || !Crypt.CheckKey(ActivationKey, MachineKey(KeyInfo.SerialNumber))) return false;
                Store(Details(), ActivationKey, false);
                return true;
            }
            catch (Exception) { return false; }
        }

        UserInformation Details()
        {
            UserInformation user = User;
            // Falls back to the details stored for this key in the licence file.
            if (user == null) SettingsFile.LicenseFileInfo.LoadUserInfo(KeyInfo, ref user);
            return user.Details();
        }

        void Store(UserInformation user, string ReturnKey, bool Confirmed)
        {
            // The record keeps the user details together with the key and confirmation flag, and
            // replaces any trial record of the module.
            UserInformation record = user.Details();
            record.ReturnKey = ReturnKey;
            record.Confirmed = Confirmed;
            SettingsFile.LicenseFileInfo.AddReplace(KeyInfo, record);
            // These details also become the defaults for later registrations.
            SettingsFile.LicenseFileInfo.DefaultUserInformation = user.Details();
            SettingsFile.LicenseFileInfo.SaveLicenseFile();
        }
    }
}
