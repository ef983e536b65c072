using System;
using System.Text;
using System.Xml.Serialization;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using LocalizationLibrary;
using Strings = CFR.Resources.Strings.Strings;

using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using SoftwareSpace;
using SysInfo;

namespace CFR
{
    /// <summary>
    /// Settings are stored as one encrypted, serialized instance per application. The custom
    /// ISerializable pair below fixes which fields are written and read back.
    /// </summary>
    [Serializable()]
    sealed internal class CFRSettingsFile : IDeserializationCallback, ISerializable
    {

        // --------------------------------------------------------------------
        //
        //                               Definitions
        //
        // --------------------------------------------------------------------

        //
        // --------- Static Fields

        /// <summary>
        /// Initialize to null, because client apps will be dynamically setting this.
        /// This DatPass object belongs to the client software that has been loaded.
        /// One way to initialize this object, is that when AuditConfig loads a project,
        /// it sets its DatPassSettings.CFRDB to point to the Project CFRDB object.
        /// And any other object that utilizes DatPass for security, can automatically
        /// 
        /// Therefore, at some point in the application's life, it is necessary to set this 
        /// CFRDB.  Most often this will be a Project.CFRDB.  All users of CFRSettingsFile.CFRDB
        /// 
        /// Later versions may require that client applications load CFRDB databases explicitly,
        /// but this will require an unnatural client interface.
        /// </summary>
        internal static CFRDataBase CFRDB = null;


        /// <summary>
        /// These suite and software lookups are static initializers. They run in textual order
        /// before the static constructor, so DatPassSoftware can use DatPassSuite only because
        /// DatPassSuite is declared above it.
        /// </summary>
        internal static SoftwareSuite DataSuiteSuite    = SysInfo.OEMInfo.melvetiaDataSuiteSuite;
        internal static SoftwareSuite DatPassSuite      = SysInfo.OEMInfo.melvetiaDatPassSuite;
        internal static Software      DatPassSoftware   = DatPassSuite.Get(Convert.ToByte(SysInfo.OEMInfo.Products.Prod_DatPassSuite));

        /// <summary>
        /// If this software is run from within another software (such as a client software), then
        /// it is not necessary for DatPass to display any authentication dialog.
        /// All validation is already done, but it is necessary to display an specific Icon
        /// for the software.  In this case, the ProductName and Icon will be shared with the 
        /// ValidatedSoftware information.
        /// </summary>
        internal static Software ClientSoftwareInfo = null;
        /// <summary>
        /// SoftwareInfo supplies the registration dialog and the string OEM substitution used by
        /// GetString.
        /// </summary>
        internal static Software SoftwareInfo       = DataSuiteSuite.Get(Convert.ToByte(SysInfo.OEMInfo.Products.Prod_DatPass));
        
        /// <summary>
        /// This is one of the instances where SINGLE INSTANCE pays off.  Only static instance
        /// will be created for each application.
        /// Multiple instances, such as another application instance would create conflicts when
        /// accessing shared resources. 
        /// </summary>
        public static CFRSettingsFile DatPassSettings = new CFRSettingsFile();


        /// <summary>
        /// Multi-Threading: The lock is for SERIALIZATION/DESERIALIZATION, resources to the file
        /// must be regulated.
        /// </summary>
        public static readonly Object Lock = null;

        /// <summary>
        /// Serialization in Settings must be STATIC... there can never be two instance of the Settings file
        /// regulated in the same software.   
        /// </summary>
        private static AuxiliaryLibrary.Tools.IO FileIO      = new AuxiliaryLibrary.Tools.IO(DatPassCFRSettingsFileName);



        // --------- Dynamic Fields
        /// <summary>
        /// externally accessible settings are limited.
        /// </summary>
        internal FormWindowState _WindowState = FormWindowState.Maximized;
        /// <summary>
        /// These are the layout defaults used until deserialization overwrites them: maximized,
        /// 1024 by 768 at the origin.
        /// </summary>
        internal Size _WindowSize = new Size(1024, 768);
        internal Point _WindowLocation = new Point(0, 0);

        //
        // --------- Private Members
        //


        /// <summary>
        /// Live Set = CFRApplication is running
        /// Inert Set = CFRApplication is NOT running
        /// </summary>
        public event SaveSettingsDelegate SaveSettingsEvent;
        /// <summary>
        /// Subscribers are added through SubscribeToLoadSettings. LoadSettings and SaveSettings
        /// never raise either event.
        /// </summary>
        public event LoadSettingsDelegate LoadSettingsEvent;


        // -------- Path where CFRDB will reside
        internal string CFRDBPath               { get { return _CFRDBPath; } set { _CFRDBPath = value; } }

        /// <summary>
        /// Returns the InactivityTimeOutInMinutes
        /// </summary>
        internal int    InactivityTimeOutInMinutes { get { return _InactivityTimeOutInMinutes; } set { _InactivityTimeOutInMinutes = value; } }
                                                                                                                                                            
        /// <summary>
        /// Returns the UserIDMinimumLength
        /// </summary>
        internal int    UserIDMinimumLength     { get { return _UserIDMinimumLength; } set { _UserIDMinimumLength = value; } }

        /// <summary>
        /// Returns the PasswordMinimumLength
        /// </summary>
        internal int    PasswordMinimumLength   { get { return _PasswordMinimumLength; } set { _PasswordMinimumLength = value; } }

        /// <summary>
        /// Returns the PasswordExpirationTime
        /// </summary>
        internal int    PasswordExpirationTime  { get { return _PasswordExpirationTime; } set { _PasswordExpirationTime = value; } }


        /// <summary>
        /// AllUsersPath points to the directory that contains data that any user of this
        /// machine can access.
        /// </summary>
        public static string    AllUsersPath            { get { return AuxiliaryLibrary.Utilities.AllUsersPath + @"\" + "DatPass"; } }

        static internal string  ProductName             { get { return _ProductName; } set { _ProductName = value; } }
        /// <summary>
        /// Name of the group whose members administer DatPass (the user administration form uses it too).
        /// </summary>
        static internal string  AdminGroupName          { get { return "Administrator"; } }
        /// <summary>
        /// With no client software attached there is no icon, so forms receive null and show the
        /// default icon.
        /// </summary>
        static internal Icon    SoftwareIcon            { get { if (ClientSoftwareInfo != null) return ClientSoftwareInfo.Icon; else return null; } }


        internal FormWindowState WindowState { get { return _WindowState; } set { _WindowState = value; } }
        internal Size WindowSize { get { return _WindowSize; }  set { _WindowSize = value; } }
        internal Point WindowLocation { get { return _WindowLocation; } set { _WindowLocation = value; } }


        // -------- Path where CFRDB will reside
        private string _CFRDBPath;
        /// <summary>
        /// These four policy values are zero until InitializeSettings sets them. That happens only
        /// while CFRDBPath is still null or empty.
        /// </summary>
        private int _InactivityTimeOutInMinutes;
        private int _UserIDMinimumLength;
        private int _PasswordMinimumLength;
        private int _PasswordExpirationTime;

        private static string _ProductName;

        /// <summary>
        /// Neither flag is written by GetObjectData, so both revert to false on every load.
        /// </summary>
        public bool ProductionMode =false;    // very main, switches between production and debugging modes
        public bool PrintDEBUGMessages = false;   // user of this object can force application specific debug messages to display
        
        
        
        // --------------------------------------------------------------------
        //
        //                          Public Methods
        //
        // --------------------------------------------------------------------

        static CFRSettingsFile()
        {
            // Register file type for de-serialization
            try
            {
                // This replaces the instance created by the field initializer, which already ran.
                // A failure is shown in a dialog rather than thrown, because a throw here would
                // make the type unusable for the rest of the process.
                DatPassSettings = new CFRSettingsFile();
            }
            catch (Exception ex)
            {
                DialogResult DR = MessageBox.Show(ex.Message + Strings.ExceptionOccurrred + ex.StackTrace);
            }
        }

        //
        // CONSTRUCTOR
        // Since this object need to be serializeable, there CANNOT be redundant constructors.  Only one constructor is possible or another
        // setting will be lost.
        // 
        private CFRSettingsFile()
        {
            // A new instance gets default policy values because its CFRDBPath starts empty.
            InitializeSettings();
        }

        //
        // DESERIALIZATION CONSTRUCTOR        -- Used by the binary serializer
        public CFRSettingsFile(SerializationInfo info, StreamingContext ctxt)
        {
            // Values are copied into the static DatPassSettings, not into the object being built.
            // Loading therefore updates the live settings, and the deserialized object itself
            // stays at its defaults.
            try
            {
                // Any missing key or wrong type leaves the remaining fields unread and is
                // swallowed. A partly written or older file loads only the values before the
                // failing key.
                DatPassSettings.CFRDBPath = (String)info.GetValue("CFRDBPath", typeof(String));
                DatPassSettings.InactivityTimeOutInMinutes = (int)info.GetValue("InactivityTimeOutInMinutes", typeof(int));
                DatPassSettings.UserIDMinimumLength = (int)info.GetValue("UserIDMinimumLength", typeof(int));
                DatPassSettings.PasswordMinimumLength = (int)info.GetValue("PasswordMinimumLength", typeof(int));
                DatPassSettings.PasswordExpirationTime = (int)info.GetValue("PasswordExpirationTime", typeof(int));

                // Window fields are read after the policy fields. A file lacking a policy key
                // therefore keeps the current layout too.
                DatPassSettings.WindowState = (FormWindowState)info.GetValue("WindowState", typeof(FormWindowState));
                DatPassSettings.WindowSize = (Size)info.GetValue("WindowSize", typeof(Size));
                DatPassSettings.WindowLocation = (Point)info.GetValue("WindowLocation", typeof(Point));
            }
            catch (Exception)
            {
            }
        }

        public void InitializeSettings()
        {
            // Defaults apply only when no path is set. Once a path exists, policy values that are
            // zero are left as they are.
            if (CFRDBPath == null || CFRDBPath == "")
            {
                CFRDBPath = CFRSettingsFile.AllUsersPath + @"\";

                // Default policy is a user ID and password of at least 4 characters, passwords
                // expiring after 30, and a 5 minute inactivity timeout.
                UserIDMinimumLength = 4;
                PasswordMinimumLength = 4;
                PasswordExpirationTime = 30;
                InactivityTimeOutInMinutes = 5;
            }
        }

        /// <summary>
        /// This returns the result of the registration dialog of the DatPass software entry.
        /// </summary>
        internal static bool OpenValidata()
        {
            return SoftwareInfo.OpenRegistrationDialog();
        }

        //
        //
        //
        public static bool ValidateKey(byte AsciiChar)
        {
            // Printable ASCII is 32 to 127. Outside that range only the listed editing and
            // clipboard control codes and 176 are accepted.
            if ((AsciiChar < 32) || (AsciiChar > 127))
            {
                // Allow Only a few special keys
                if ((AsciiChar != 27) &&        // Esc
                    (AsciiChar != 13) &&        // Enter
                    (AsciiChar != 3) &&         // Ctrl-C
                    (AsciiChar != 8) &&         // Back Space
                    (AsciiChar != 22) &&        // Ctrl-V
                    (AsciiChar != 24) &&        // Ctrl-X
                    (AsciiChar != 176)) // Old Handling of substitute degree symbol
                    return false;
            }
            // Quotes, ampersand, backslash, tilde, space
            else if ((AsciiChar == 34) || (AsciiChar == 38) || (AsciiChar == 39) || (AsciiChar == 92) || (AsciiChar == 126) || (AsciiChar == ' '))
                return false;

            // Inside the printable range everything is accepted except double quote (34),
            // ampersand (38), single quote (39), backslash (92), tilde (126) and space.
            return true;
        }


        /// <summary>
        /// A null Str throws. An empty string returns true. Each char is cast to a byte, so
        /// characters above 255 keep only their low byte: U+0141 becomes 0x41, 'A', and passes.
        /// </summary>
        public static bool ValidateString(string Str)
        {
            for (int i = 0; i < Str.Length; i++)
            {
                if (!ValidateKey((byte)Str[i]))
                {
                    // Only the first rejected character is reported, and the user is told in a
                    // message box.
                    DialogResult DR = MessageBox.Show(Strings.ErrChar + " \"" + Str[i] + Strings.ErrCharMustBe + Strings.ErrCharType + DatPassSettings.GetString(Strings.ErrNumOnlyType), CFRSettingsFile.ProductName);
                    return false;
                }
            }
            return true;

        }

        /// <summary>
        /// Lookup falls back to the key itself. Product-name placeholders are removed, then the
        /// software's OEM substitution is applied to the text.
        /// </summary>
        public string GetString(string str)
        {
            string s = LocalizationStrings.GetString(str);

            // This behavior is protective, since a string that does not exist could cause this to crash... 
            if (s == null)
                return str;

            s = s.Replace(Resources.Strings.Strings.PDF_Name_ReplaceString, "");
            s = s.Replace(Resources.Strings.Strings.PDF_FullName_ReplaceString, "");

            SoftwareInfo.OEMizeString(ref s);

            return s;
        }

        /// <summary>
        /// Re-initialize Settings when deserialization occurs.  Accoridng to the IDeserializationCallback interface specification, it is possible
        /// that CFRDB will be a valid object, even though its references have not been restored.
        /// </summary>
        /// <param name="sender"></param>
        public void OnDeserialization(Object sender)
        {
            // After the binary formatter finishes, any default policy is reapplied to this
            // instance, not to the static one.
            InitializeSettings();
        }

        //
        // SERIALIZAITON, do not name variables the same as the member variables private to CFRDB. 
        //
        public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            // The key names must match the ones read in the deserialization constructor exactly. A
            // renamed key silently drops that value on the next load.
            try
            {
                info.AddValue("CFRDBPath", CFRDBPath, typeof(string));
                info.AddValue("InactivityTimeOutInMinutes", InactivityTimeOutInMinutes, typeof(int));
                info.AddValue("UserIDMinimumLength", UserIDMinimumLength, typeof(int));
                info.AddValue("PasswordMinimumLength", PasswordMinimumLength, typeof(int));
                info.AddValue("PasswordExpirationTime", PasswordExpirationTime, typeof(int));

                info.AddValue("WindowState", WindowState, typeof(FormWindowState));
                info.AddValue("WindowSize", WindowSize, typeof(Size));
                info.AddValue("WindowLocation", WindowLocation, typeof(Point));
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// SubscribeToSettingConnect, will trigger connection of all settings everytime the connection event occurs.
        /// 
        /// ** The events arrive at all subscribing objects in the order they were added **
        /// </summary>
        /// <param name="SettingLoadAll"></param>
        public void SubscribeToSaveSettings(SaveSettingsDelegate SaveSettings)
        {
                // Handlers run in subscription order. Subscribing the same delegate twice runs it
                // twice.
                SaveSettingsEvent += new SaveSettingsDelegate(SaveSettings);
        }

        public void SubscribeToLoadSettings(LoadSettingsDelegate LoadSettings)
        {
                LoadSettingsEvent += new LoadSettingsDelegate(LoadSettings);
        }

        public void SaveSettings()
        {
            try
            {
                // The lock is on the Type object, shared with LoadSettings, so a save and a load
                // never overlap within the process. The static Lock field is null and cannot be
                // used.
                lock (typeof(CFRSettingsFile))
                {

                    //
                    // Writing the static instance of the file
                    if (FileIO.Valid)
                    {
                        // The static instance is always written, whichever instance this method is
                        // called on.
                        FileIO.EncryptAndSerialize<CFRSettingsFile>(CFRSettingsFile.DatPassSettings);
                    }
                    else
                        throw new Exception("Writing DatPassSettings to Serialized file failed. " + FileIO.FileName);
                }
            }
            catch(Exception)
            {
                // No one to report this problem to
            }
        }

        /// <summary>
        /// The result is discarded. The loaded values reach the app only through the
        /// deserialization constructor writing into DatPassSettings.
        /// </summary>
        public void LoadSettings()
        {
            try
            {
                // Must not de-serialize while settings are still in use below
                lock (typeof(CFRSettingsFile))
                {
                    CFRSettingsFile casfTestSettings = FileIO.DecryptAndDeserialize<CFRSettingsFile>();
                }
            }
            catch(Exception)
            {
                // No one to report this problem to
            }
        }

        //
        //
        //
        public static string DatPassCFRSettingsFileName { get { return AllUsersPath + "\\DatPass.ss"; } }
    }
}
