/*
 * Keeps the whole license store and saves and loads it as one encrypted serialized file through
 * Tools.IO. The store is a dictionary from KeyInformation to UserInformation plus a default
 * UserInformation. Entries are matched by SNPrefix because KeyInformation has no value equality,
 * and AddReplace keeps at most one entry per prefix. LoadLicenseFile always hands back an object:
 * it removes duplicate prefixes after reading and falls back to an empty store when reading fails.
 * Saving and loading lock on the same type object, so they never overlap within a process.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ValidataSpace;
using AuxiliaryLibrary;
using Tools = AuxiliaryLibrary.Tools;
using System.Runtime.Serialization;

namespace ValidataSpace
{
    /// <summary>
    /// Represents the information contained in the licenseFile that represents the overall number of user licenses
    /// making a total for each several software components by which use the overall validata library
    /// </summary>
    [Serializable()]
    public class LicenseFile : ISerializable
    {
        #region Members
        /// <summary>
        /// Created once per process from the fixed path. Every save and load goes through this
        /// instance.
        /// </summary>
        private static Tools.IO FileIO = new Tools.IO(LicenseFilePath);
        /// <summary>
        /// Public and mutable, so entries added directly bypass the one-per-prefix rule that
        /// AddReplace and CleanUpLicenseFile keep.
        /// </summary>
        public Dictionary<KeyInformation, UserInformation> LicenseInfo;
        /// <summary>
        /// The fallback that LoadUserInfo uses when no entry matches a prefix.
        /// </summary>
        public UserInformation DefaultUserInformation;
        #endregion

        #region Members2
        private static string LicenseFilePath
        {
            get
            {
                // Utilities.AllUsersPath supplies the base folder, and the file's relative path is
                // appended to it.
                string d = Utilities.AllUsersPath;
                return d + @"\Validata\LicenseFile.Validata";
            }
        }


        /// <summary>
        /// Assume SNPrefix is unique. Return the keyinformation and user information objects associated with a serial number
        /// (i.e. the prefix). If this prefix is not found, then the function throws an exception
        /// </summary>
        /// <param name="SNPrefix">Serial number prefix for the product to be returned</param>
        /// <returns>Pair of keyinformation and user information objects for this key</returns>
        public KeyValuePair<KeyInformation,UserInformation> this[string SNPrefix]
        {
            get
            {
                // Returns the first entry whose prefix matches. With no match, indexing [0] on the
                // empty array is what throws, as IndexOutOfRangeException.
                return LicenseInfo.Where(item => item.Key.SNPrefix == SNPrefix).ToArray()[0];
            }
        }
        #endregion
        #region Constructors
        /// <summary>
        /// Private, so other code gets instances only from LoadLicenseFile or deserialization. A
        /// new instance starts with an empty dictionary and no default user information.
        /// </summary>
        private LicenseFile()
        {
            LicenseInfo = new Dictionary<KeyInformation, UserInformation>();
        }
        #endregion

        #region FunctionMembers
        /// <summary>
        /// Function that add or replace the key information in the license file. If the SNPrefix of the KeyInformation
        /// matches the one of am key already in the license file is it replaced with this KeyInformation object and 
        /// the UserInformation.
        /// NOTE: In theory there should only be 1 of these records for each prefix. Having more than 1 record would indicate
        /// presence of corruption for the license file.
        /// </summary>
        /// <param name="KeyInfo">New KeyInformation object to add to the license file</param>
        /// <param name="UserInfo">New UserInformation object to add to the license file</param>
        public void AddReplace(KeyInformation KeyInfo, UserInformation UserInfo)
        {
            // ToArray copies the matching keys first, because removing from a Dictionary while
            // enumerating it throws InvalidOperationException. After the loop no entry has this
            // prefix, so the Add cannot collide with one.
            foreach (KeyInformation k in LicenseInfo.Where(pair => pair.Key.SNPrefix == KeyInfo.SNPrefix).Select(pair => pair.Key).ToArray())
            {
                LicenseInfo.Remove(k);
            }

            LicenseInfo.Add(KeyInfo, UserInfo);
        }
        /// <summary>
        /// Gets the User Info in the License file by the prefix of the serial number
        /// </summary>
        /// <param name="KeyInfo">KeyInformation holding a single section of the license file</param>
        /// <param name="UserInfo">UserInformation reference to the object referenced to by the referece of the KeyInformation
        /// in KeyInfo</param>
        public void LoadUserInfo(KeyInformation KeyInfo, ref UserInformation UserInfo)
        {
            // Takes the first entry with a matching prefix and stops looking.
            foreach (KeyValuePair<KeyInformation, UserInformation> pair in LicenseInfo)
            {
                if (pair.Key.SNPrefix == KeyInfo.SNPrefix)
                {
                    UserInfo = pair.Value;
                    break;
                }
            }

            //If the user-specific info are null, then we use the user information generic to this license file
            if (UserInfo == null)
            {
                // The fallback runs only if no entry matched and the caller passed in null; a
                // non-null UserInfo passed by ref is kept. The default information is handed over
                // as the same object, so changes made through UserInfo also alter the default.
                if (this.DefaultUserInformation != null)
                {
                    UserInfo = this.DefaultUserInformation;
                }
                else
                {
                    UserInfo = new UserInformation();
                }
            }

        }

        /// <summary>
        /// Cleans up the user information file if used to add corrupted records: If there are duplicates in the
        /// same file they are eliminated here before we read the file
        /// </summary>
        private void CleanUpLicenseFile()
        {
            Dictionary<KeyInformation, UserInformation> t = new Dictionary<KeyInformation, UserInformation>();
            // Lists one prefix per entry, so duplicated prefixes appear more than once.
            List<string> SNCodes = LicenseInfo.Select(pair => pair.Key.SNPrefix).ToList();

            while (SNCodes.Count() > 0)
            {
                String SNCode = SNCodes[0];
                // Of the entries sharing this prefix, the one that enumerates last is kept, and
                // then every copy of the prefix leaves the list. The loop therefore runs once per
                // distinct prefix. Example: entries A1, B, A2 with prefixes A, B, A keep A2 and B.
                KeyValuePair<KeyInformation, UserInformation> Pair = LicenseInfo.Last(x => x.Key.SNPrefix == SNCode);
                t.Add(Pair.Key, Pair.Value);
                SNCodes.RemoveAll(x => x == SNCode);
            }

            // The rebuilt dictionary replaces the old one entirely.
            LicenseInfo.Clear();
            LicenseInfo = t;
        }
        #endregion

        #region StoringLoadSerializationStufff 
        /// <summary>
        /// Failures are swallowed, so a missing value leaves LicenseInfo or DefaultUserInformation
        /// null rather than stopping the load.
        /// </summary>
        internal LicenseFile(SerializationInfo info, StreamingContext ctxt)
        {
            try
            {
                this.LicenseInfo = (Dictionary<KeyInformation, UserInformation>)info.GetValue("LicenseInfo", typeof(Dictionary<KeyInformation, UserInformation>));
                this.DefaultUserInformation = (UserInformation)info.GetValue("DefaultUserInformation", typeof(UserInformation));
            }
            catch (System.Exception) { }
        }

		#region serialization/deserialiation stuff
        [OnSerializing()]
        internal void OnSerializingdMethod(StreamingContext context)
        {
			
        }
    
		[OnDeserializing()]
        internal void OnDeserializingdMethod(StreamingContext context)
        {
			
        }

        public void OnDeserialization(System.Object sender)
        {
            // Used if we use the method from the equvalent interface
        }
		#endregion
        public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            try
            {

                // The dictionary is stored as a single value, so its KeyInformation and
                // UserInformation objects go through their own serialization.
                info.AddValue("LicenseInfo", (object)this.LicenseInfo, typeof(Dictionary<KeyInformation, UserInformation>));
                info.AddValue("DefaultUserInformation", (object)this.DefaultUserInformation, typeof(UserInformation));

            }
            catch (System.Exception) { }
        }
        #endregion
        #region Load-Save

        /// <summary>
        /// Save the object by serialization
        /// </summary>
        internal void SaveLicenseFile()
        {
            // The lock is shared with LoadLicenseFile, so a save and a load in this process never
            // run at the same time.
            lock (typeof(LicenseFile))
            {
                LicenseFile.FileIO.EncryptAndSerialize<LicenseFile>(this);
            }
        }
                /// <summary>
        /// Loads the license file in case it exists, otherwise create a default Object which will be returned
        /// </summary>
        /// <param name="LicenseFileInfo">The license file might not exist, in this case a default object is returned to
        /// be written in the sucessive code that handles the creation of the OS file, i.e. the call to this method
        /// </param>
        internal static void LoadLicenseFile(ref LicenseFile LicenseFileInfo)
        {
            lock (typeof(LicenseFile))
            {
                try
                {
                    // Any exception from reading or decrypting is swallowed below, and the null
                    // check then supplies an empty store.
                    LicenseFileInfo = LicenseFile.FileIO.DecryptAndDeserialize<LicenseFile>();

                    // Duplicates are removed only in memory; the file keeps them until the next
                    // save.
                    if (LicenseFileInfo != null)
                    {
                        //May have corrupted records, eliminate them
                        LicenseFileInfo.CleanUpLicenseFile();
                    }
                }
                catch (System.Exception) { }

                // Reached after a failed read as well as a null one, so the caller always receives
                // an object. The empty store is not written to disk here.
                if (LicenseFileInfo == null)
                {
                    LicenseFileInfo = new LicenseFile();
                }
            }
        }
        #endregion
    }
}
