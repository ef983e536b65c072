/*
 * Holds the application-wide settings of the logger software in one shared instance, BaseSettings,
 * which the static constructor builds and RestoreDefault replaces. LoadSettings decrypts the
 * settings file through FileIO. The deserialization constructor copies each stored value into
 * BaseSettings rather than into the object being built, and OnDeserialization then repairs sensor
 * types and contact IDs. LoadSettings then bumps the run counter and calls the load subscribers.
 * SaveSettings writes BaseSettings back through GetObjectData, whose keys must match the ones the
 * deserialization constructor reads, and then calls the save subscribers. Host code injects UI
 * callbacks through InitializeDelegate, and folder paths are resolved lazily by GetFile, which may
 * create folders or open dialogs.
 */
using System;
using System.Runtime.Serialization;
using System.IO;
using System.Reflection;
using System.Security.Principal;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;


using System.Collections.ObjectModel;
using CFR;
using SoftwareSpace;
using SysInfo;

using AuxiliaryLibrary.Tools;
using AuxiliaryLibrary.Security;

#region Setup Messages/Dialogs

#endregion

namespace DataNetBase.Settings
{
    /// <summary>
    /// This class defines the settings that do not depend of the serial number of the data logger device
    /// </summary>
    [Serializable]
    internal sealed class SettingsFile : ISerializable, IDeserializationCallback
    {
        #region Private types
        //Serves to identify which method is being delegated, and needed to sync to the appropiate thread
        public enum DelegateEnum
        {
            /// <summary>
            /// Each value selects which delegate field InitializeDelegate fills; the method passed
            /// with it must be of that field's delegate type.
            /// </summary>
            CheckPassword,
            /// <summary>
            /// GetAssemblyVersion below is an alias with the same underlying value, so a switch can
            /// only have one case for the two names, and both reach the AssemblyVersion branch.
            /// </summary>
            AssemblyVersion,
            RequiresSWUpdateDialog,
            // Names other parts use.
            GetAssemblyVersion = AssemblyVersion
        }

        /// <summary>
        /// Looked up per instance from the shared suite by the DataNet product code; GetString,
        /// Initialize and FirmwareFilePath read the OEM string rules, default e-mail accounts and
        /// firmware file name from it.
        /// </summary>
        internal readonly SoftwareSpace.Software SoftwareInfo = SoftwarePackage.Get((Byte)SysInfo.OEMInfo.Products.MelvetiaDataNet);
        #endregion
        #region Public/internal constants
        public const int UniversalSerialNumberLength = 8;

        /// <summary>
        /// Static field initializers run in textual order before the static constructor body, so
        /// this suite is set before the default path fields further down call AllUsersPath, which
        /// reads its OEM and product names.
        /// </summary>
        public static SoftwareSpace.SoftwareSuite SoftwarePackage = SysInfo.OEMInfo.melvetiaDataSuiteSuite;
        #endregion
        #region Public fields
        /// <summary>
        /// The internal variable that will contain all of our settings since the application started.
        /// </summary>
        public static SettingsFile BaseSettings;

        public static readonly object Lock = null;

        #region Events/Delegates
        /// <summary>
        ///The event is raised when the data is needed to be saved
        /// </summary>
        public event SaveSettingsDelegate SaveSettingsEvent;
        /// <summary>
        /// The event is raised when the data is needed to be loaded
        /// </summary>
        public event LoadSettingsDelegate LoadSettingsEvent;
        #endregion
        #endregion
        #region Internal fields
        /// <summary>
        /// Per-instance flag that is false on every new object, so each instance built by the
        /// private constructor subscribes its own ConvertFrom; the deserialization constructor
        /// leaves it false and subscribes nothing.
        /// </summary>
        readonly bool Subscribed;

        /// <summary>
        /// Serialized under the key TCPToComDeviceList; it may be null, which SomeGSMDeviceActive
        /// treats as having no active device.
        /// </summary>
        public Communication.TCPDeviceList TCPToComDeviceList;

        #region BOOLEAN SETTINGS
        /// <summary>
        /// Boolean value that defines if we are on a production environment  
        /// </summary>
        public bool ProductionMode = false;
        /// <summary>
        /// Boolean value that defines if we are recording DEBUG messages
        /// </summary>
        public bool PrintDEBUGMessages = false;
        public bool SupportMode = false;
        public bool APILogMode = false;
        /// <summary>
        ///Boolean value that defines if we are recording STRIKE's error related messages
        /// </summary>
        public bool StrikeLog = false;
        /// <summary>
        /// Read only in OnDeserialization: when true, the data files folder is created there if it
        /// does not exist.
        /// </summary>
        public bool PromptLocateFolder = false;
        #endregion

        #region DOUBLE SETTINGS
        #endregion

        #region STRING SETTINGS
        #endregion

        #region STRING VARIABLE SETTINGS
        ///<summary>
        ///The serial number of the device is stored in this string.
        ///</summary>
        public static readonly Production.SerialNumberCoordinator SerialNumber = new Production.SerialNumberCoordinator();
        #endregion

        #region SPECIAL SITES
        public static bool LabProcessDataFilesSaveEveryMinute = false;
        internal static bool LabProcessDisconnectionEmails = false;
        internal static bool DisableDataNet = false;

        bool _JalneriaVersion;
        internal bool JalneriaVersion
        {
            get { return _JalneriaVersion; }
            // Setting true also turns on the static DisableDataNet flag and MicroLiteIEnabled;
            // setting false changes only the backing field and leaves those two as they were.
            set
            {
                _JalneriaVersion = value;
                if (value)
                {
                    DisableDataNet = true;
                    MicroLiteIEnabled = true;
                }
            }
        }
        #endregion

        #region OTHER SETTINGS
        public EventInformationList GeneralEventInformationList;
        #endregion

        internal string LabProcessInternalVersionString = "";
        internal bool ZallanexVersion { get; set; }
        internal bool DataSuiteClosing;

        /// <summary>
        /// The device family last put into firmware-update (DFU) mode.
        /// </summary>
        internal byte updatedDFUDevice;
        /// <summary>
        /// Named codes for updatedDFUDevice, which as an unassigned byte field starts at
        /// DFU_DEVICE_NONE (0).
        /// </summary>
        internal readonly byte DFU_DEVICE_NONE = 0, DFU_DEVICE_MICROLITE = 1, DFU_DEVICE_MICROLOG = 2, DFU_DEVICE_MICROAIR = 3;

        /// <summary>
        /// Shared device registry; DeviceInfoList and AddDeviceToDeviceInfoList both go through
        /// this one static instance, whichever SettingsFile they are called on.
        /// </summary>
        internal static Devices.DeviceManager DeviceManager = new Devices.DeviceManager();
        /// <summary>
        /// Stays null until set elsewhere; CFRMode is false while it is null, even with a valid CFR
        /// registration.
        /// </summary>
        internal static global::CFR.CFRDataBase CFRDB = null;
        internal Communication.EmailProfileInformationManager EmailSettings;
        #endregion
        #region Private fields
        /// <summary>
        /// Default folder paths, fixed once at type initialization from AllUsersPath; the path
        /// getters fall back to them when their field is null.
        /// </summary>
        static string static__DataNetDataFilesFolderPath = AllUsersPath + @"\DataNetData\";
        static string static__TextDataFilesFolderPath = AllUsersPath + @"\TextDataFiles\";

        string _DataFilesFolderPath = static__DataNetDataFilesFolderPath; // the object still belongs to the fiole when being deserealized, and binary serialization mechanism assigns value Directly to field skipping Propery
        string _TextDataFilesFolderPath = static__TextDataFilesFolderPath; // the object still belongs to the fiole when being deserealized, and binary serialization mechanism assigns value Directly to field skipping Propery

        string _AlternativDataFilesFolderPath;

        public bool DisplayedErrorRegardingDataFilesPath = false;
        public bool DisplayedErrorRegardingTextFilesPath = false;

        AuxiliaryLibrary.FirmwareWrapperFile _FirmwareWrapper;
        /// <summary>
        /// Built at type initialization with BaseSettingsFileName, so the settings file location is
        /// fixed from that moment on; SaveSettings and LoadSettings both go through it.
        /// </summary>
        static readonly AuxiliaryLibrary.Tools.IO FileIO = new AuxiliaryLibrary.Tools.IO(BaseSettingsFileName);
        public AddActionToDataBaseDelegate AddActionToDataBase;
        public global::CFR.UserHasPrivilegeDelegate UserHasPrivilege;
        public global::CFR.GetIconDelegate GetIcon;

        #region METHOD DELEGATES
        /// <summary>
        /// Filled through InitializeDelegate; PasswordCheck is public, while the other two are
        /// private and reached only through AssemblyVersion and OpenRequiresSWUpdateDialog.
        /// </summary>
        public BoolMethodDelegate PasswordCheck;
        StringMethodDelegate GetAssemblyVersion;
        MethodTwoStringParamDelegate OpenRequiresSWUpdateDialogHandler;
        #endregion

        #region Messagebox managenment
        /// <summary>
        /// Created lazily by WriteToDisconnectionsLog on the first debug message and reused
        /// afterwards.
        /// </summary>
        internal static LogFileForm DisconnectionsLogFileForm = null;
        #endregion

        #region CFR SPECIFIC
        string _CFRDBPath;
        #endregion

        /// <summary>
        /// Serialized under _RunNumber and raised by one on every LoadSettings.
        /// </summary>
        int _RunNumber;
        #endregion
        #region Public properties
        /// <summary>
        /// Joins the localized message fragments in RunUACChecks, since GetString returns each
        /// fragment without surrounding spaces.
        /// </summary>
        public readonly String SPACE = @" ";
        public Boolean Valid = true;

        //The Regional Setting of the PC
        public bool _SaveTextDataFiles = false;
        public string _DateTimeFormat;
        public bool _IgnoreRegionalSettingsWhenExportingToCSV = false;
        /// <summary>
        /// Snapshot of the system time zones taken when the instance is built.
        /// </summary>
        public ReadOnlyCollection<TimeZoneInfo> TimeZoneCollection = TimeZoneInfo.GetSystemTimeZones();
        /// <summary>
        /// "d" is the .NET short date pattern and "H:mm" a 24-hour time without seconds;
        /// SetDateTimeFormat joins them with a space into "d H:mm".
        /// </summary>
        public string _DateFormat = "d";
        public string _TimeFormat = "H:mm";
        public bool _CelsiusMode = true;
        /// <summary>
        /// Last number handed out to a defined sensor; InitializeDefinedSensorList pre-increments
        /// it for each sensor whose Index is still 0.
        /// </summary>
        public short _DefinedSensorIndexer = 0;
        public bool _DisplayDeviceLabelOnMapView;
        public bool _AutoUpdateCurrentlyUnknownDevices;
        public bool _BoomerangEnabled = true;
        public Autosetup AutosetupCheck = new Autosetup();
        /// <summary>
        /// Loading replaces these objects in BaseSettings with the stored ones, and Initialize then
        /// pads or numbers their entries.
        /// </summary>
        public Devices.SList<Sensors.SensorSettings> SensorSettingsArray = new Devices.SList<Sensors.SensorSettings>();
        public Sensors.DefinedSensorListClass DefinedSensorList = new Sensors.DefinedSensorListClass();
        public Devices.SList<ContactInformation> ContactsInfoList = new Devices.SList<ContactInformation>();
        public Devices.SList<GroupContactsInformation> GroupContactsInfoList = new Devices.SList<GroupContactsInformation>();
        public SearchEngine.Search SearchMechanism = new SearchEngine.Search();

        TimeSpan _UTCOffset = new TimeSpan(0);
        /// <summary>
        /// Starts as the local zone's id; the TimeZoneId getter returns it only when UTC0 is true.
        /// </summary>
        string _TimeZoneId = TimeZoneInfo.Local.Id;

        /// <summary>
        /// Default GSM settings, replaced by the stored _GSMInfo value when a settings file is
        /// loaded.
        /// </summary>
        internal GSMInformation GSMInfo = new GSMInformation(false, 0, 9600, 300);

        #region SOFTWARE PROPERTIES
        /// <summary>
        /// Either entry can be null if the suite has no product with that code; CFRModeRegistered
        /// checks for that case.
        /// </summary>
        public SoftwareSpace.Software CFR = SoftwarePackage.Get((Byte)SysInfo.OEMInfo.Products.CFR);
        public SoftwareSpace.Software CoolTrak = SoftwarePackage.Get((Byte)SysInfo.OEMInfo.Products.CoolTrak);
        #endregion
        #endregion
        #region Constructors
        /// <summary>
        /// Runs once, after all static field initializers, and creates the single shared instance
        /// through the private constructor.
        /// </summary>
        static SettingsFile()
        {
            BaseSettings = new SettingsFile();
            // PicoLite is taken out of the shared suite only if the fresh instance reports it
            // disabled; the private constructor sets PicoLiteEnabled to true before this check is
            // reached.
            if (!BaseSettings.PicoLiteEnabled)
                SoftwarePackage.Remove(SoftwarePackage.Get((Byte)SysInfo.OEMInfo.Products.PicoLite));
        }

        /// <summary>
        /// Creates a new instance of the SettingsFile class
        /// </summary>
        private SettingsFile()
        {
            PicoLiteEnabled = true;
                IgnoreRegionalSettingsWhenExportingToCSV = false;

            // Needs DateFormat and TimeFormat already set, which their field initializers have
            // done by the time this constructor body runs.
            SetDateTimeFormat();
            if (!Subscribed)
            {
                // Registers ConvertFrom with the conversion mechanism, so a conversion whose
                // source type name contains SettingsClass can fill BaseSettings.
                Conversion.Subscribe(new ClassConversionDelegate(ConvertFrom));
                Subscribed = true;
            }
        }

        #region DESERIALIZATION SAVE METHOD
        /// <summary>
        /// Constructor needed for the deserializing process
        /// This method can be executed many times, Therefore the Log file can have multiple entries. This is expected.
        /// </summary>
        /// <param name="ctxt"></param>
        /// <param name="info"></param>
        public SettingsFile(SerializationInfo info, StreamingContext ctxt)
        {
            // Every value is written into the shared BaseSettings, not into the object under
            // construction, so loading a file updates the live settings in place while the new
            // object keeps its field defaults. GetValue throws when a key is missing, so a missing
            // key in this first group skips every later assignment and ends in the log call at the
            // bottom.
            try
            {
                BaseSettings.SensorSettingsArray = (Devices.SList<Sensors.SensorSettings>)info.GetValue("_SensorSettingsArray", typeof(Devices.SList<Sensors.SensorSettings>));
                BaseSettings.TCPToComDeviceList = (Communication.TCPDeviceList)info.GetValue("TCPToComDeviceList", typeof(Communication.TCPDeviceList));
                BaseSettings.SaveTextDataFiles = (bool)info.GetValue("_SaveTextDataFiles", typeof(bool));
                BaseSettings.DateFormat = (string)info.GetValue("_DateFormat", typeof(string));
                BaseSettings.TimeFormat = (string)info.GetValue("_TimeFormat", typeof(string));
                BaseSettings.DateTimeFormat = (string)info.GetValue("_DateTimeFormat", typeof(string));
                BaseSettings.IgnoreRegionalSettingsWhenExportingToCSV = (bool)info.GetValue("_IgnoreRegionalSettingsWhenExportingToCSV", typeof(bool));
                BaseSettings.CelsiusMode = (bool)info.GetValue("_CelsiusMode", typeof(bool));
                BaseSettings.DefinedSensorIndexer = (short)info.GetValue("_DefinedSensorIndexer", typeof(short));
                BaseSettings.DisplayDeviceLabelOnMapView = (bool)info.GetValue("_DisplayDeviceLabelOnMapView", typeof(bool));
                BaseSettings.AutoUpdateCurrentlyUnknownDevices = (bool)info.GetValue("_AutoUpdateCurrentlyUnknownDevices", typeof(bool));
                BaseSettings.ContactsInfoList = (Devices.SList<ContactInformation>)info.GetValue("_ContactsInfoList", typeof(Devices.SList<ContactInformation>));
                BaseSettings.GroupContactsInfoList = (Devices.SList<GroupContactsInformation>)info.GetValue("_GroupContactsInfoList", typeof(Devices.SList<GroupContactsInformation>));
                BaseSettings.DefinedSensorList = (Sensors.DefinedSensorListClass)info.GetValue("_DefinedSensorList", typeof(Sensors.DefinedSensorListClass));
                BaseSettings.GSMInfo = (GSMInformation)info.GetValue("_GSMInfo", typeof(GSMInformation));
                try
                {
                    // Kept in its own try because the key is written only when a user was
                    // registered; a missing key or a string that is not a valid SID leaves
                    // UACRegisteredUser unchanged and logs nothing.
                    BaseSettings.UACRegisteredUser = new SecurityIdentifier((string)info.GetValue("_UACRegisteredUser", typeof(string)));
                }
                catch (System.Exception) { }
                // These five are read in order in one try, so the first missing key leaves it and
                // every later one in this group at their previous values, and only the message
                // goes to the console.
                try
                {
                    BaseSettings.RunNumber = (Int32)info.GetValue("_RunNumber", typeof(Int32));
                    BaseSettings.EmailSettings = (Communication.EmailProfileInformationManager)info.GetValue("_EmailSettings", typeof(Communication.EmailProfileInformationManager));
                    BaseSettings.BoomerangEnabled = (bool)info.GetValue("_BoomerangEnabled", typeof(bool));
                    BaseSettings.TimeZoneId = (String)info.GetValue("_TimeZoneId", typeof(String));
                    // The folder path is stored under the key _PathForTheFiles; the setter stores
                    // it as is, without the existence check the getter performs.
                    BaseSettings.DataFilesFolderPath = (String)info.GetValue("_PathForTheFiles", typeof(string));
                }
                catch (System.Exception ex)
                {
                    System.Console.Write(ex.Message);
                }

                #region Manual added settings
                // Read separately so that a file without this key still gets every value above.
                try
                {
                    BaseSettings.TextDataFilesFolderPath = (String)info.GetValue("_TextDataFilesFolderPath", typeof(string));
                }
                catch (System.Exception ex)
                {

                    System.Console.Write(ex.Message);
                }

                #endregion
            }
            catch (System.Exception ex)
            {
                // Only errors from the first group reach this handler; the nested groups catch
                // their own.
                Devices.GenericDevice.WriteToLog("Excepcion en al constructor deserealizador de Settings File" + ex.Message);
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// Initializes the sensor, contact and e-mail settings
        /// </summary>
        #region Public methods
        public void Initialize()
        {
            // Brings this instance's lists in line with the current system sensor catalog and
            // gives contacts valid IDs before the e-mail profiles are rebuilt.
            InitializeSensorSettingsArray();
            InitializeDefinedSensorList();
            InitializeContactsInfoList();
            InitializeGroupContactsInfoList();

            // Replaces any existing manager, so profiles held by this instance are dropped and
            // only this product's default accounts remain.
            EmailSettings = new Communication.EmailProfileInformationManager();
            foreach (SoftwareSpace.SMTPSettings setting in SoftwareInfo.DefaultEmailAccounts)
            {
                Communication.EmailProfileInformation tempEmailProfile = new Communication.EmailProfileInformation(setting);
                EmailSettings.Add(tempEmailProfile);
            }
        }

        private void SetDateTimeFormat()
        {
            DateTimeFormat = DateFormat + @" " + TimeFormat;
        }

        private void InitializeSensorSettingsArray() // this is executed to support upgrades!!!!
        {
            // Pads the array with default settings for each system sensor past its current length;
            // for example, 10 stored entries and 12 system sensors add entries for sensors 10 and
            // 11. Stored entries beyond the system list are left alone.
            int count = SensorSettingsArray.Count;
            while (count < Sensors.SensorInformation.SystemSensorInfoList.Count)
            {
                SensorSettingsArray.Add(new Sensors.SensorSettings(Sensors.SensorInformation.SystemSensorInfoList[count]));
                count++;
            }
            // Each system sensor's display format comes from the settings entry at the same index,
            // so 2 decimal places gives "F2"; the padding above guarantees an entry exists for
            // each index.
            for (int i = 0; i < Sensors.SensorInformation.SystemSensorInfoList.Count; i++)
                Sensors.SensorInformation.SystemSensorInfoList[i].FormatString = "F" + SensorSettingsArray[i].DecimalPlaces.ToString();
        }

        public void InitializeDefinedSensorList()
        {
            for (int i = 0; i < DefinedSensorList.Count; i++)
            {
                // Builds the numeric format from the sensor's decimal places; for example, 3 gives
                // "F3".
                DefinedSensorList[i].FormatString = "F" + DefinedSensorList[i].NumberOfDecimalPlaces.ToString();
                // A zero Index means no number has been assigned yet: with the shared indexer at
                // 4, the sensor gets 5 and the indexer stays at 5. The shared BaseSettings counter
                // is used whichever instance runs this.
                if (DefinedSensorList[i].Index == 0)
                    DefinedSensorList[i].Index = ++BaseSettings.DefinedSensorIndexer; // this is executed when the base settings file is being initialized not when is deserealized.
            }
            // Publishes this instance's list as the one the sensor code reads.
            Sensors.SensorInformation.DefinedSensorList = DefinedSensorList;
        }

        #region EVENTS
        /// <summary>
        /// The subscribed method is envoked when the 0xEA60 hid is needed to be scanned
        /// </summary>
        internal event ScanFor0xEA60Delegate ScanFor0xEA60Event;
        /// <summary>
        /// Raised by OnDeviceDisconnected and OnDeviceConnected with the port name.
        /// </summary>
        internal event DeviceConnectionChangeDelegate DeviceDisconnectedEvent;
        internal event DeviceConnectionChangeDelegate DeviceConnectedEvent;
        #endregion

        #region PROPERTIES

        private bool UACUserRegisterable
        {
            get
            {
                // With no settings file yet, registration is allowed; once the file exists, it is
                // allowed only with write permission on the shared settings folder.
                FileInfo tempFileInfo = new FileInfo(SettingsFile.BaseSettingsFileName);
                if (tempFileInfo.Exists)
                {
                    bool result = Privileges.HasWritePermissionOnDir(SettingsFile.AllUsersPath);
                    return result;
                }
                else
                    return true;
            }
        }

        public string TimeZoneId
        {
            get
            {
                // UTC0 is false unless set, so by default the getter returns the UTC zone id and
                // the stored id is used only when UTC0 is true. GetObjectData saves this getter's
                // value, so with UTC0 false the file receives the UTC id.
                if (UTC0) // default behavior
                    return _TimeZoneId;
                else
                    return TimeZoneInfo.Utc.Id;
            }
            internal set
            {
                _TimeZoneId = value;
            }
        }

        public TimeSpan UTCOffset
        {
            get
            {
                // FindSystemTimeZoneById throws for an id the system does not know; BaseUtcOffset
                // is the standard offset and ignores daylight saving.
                TimeZoneInfo timeZone = TimeZoneInfo.FindSystemTimeZoneById(TimeZoneId);
                return timeZone.BaseUtcOffset;
            }
        }

        /// <summary>
        /// This is the UTC offset of the device used to download data from the licensed version of Datanet. 
        /// In short, IT's the local timezone.
        /// </summary>
        public TimeSpan ReportUTCOffset
        {
            get;
            set;
        }

        internal bool UTC0
        {
            get;
            set;
        }

        /// <summary>
        /// The file containing the new firmware to be used in the logger
        /// </summary>
        public AuxiliaryLibrary.FirmwareWrapperFile FirmwareWrapper
        {
            get
            {
                // Every read reloads the wrapper through ReloadFirmwareWrapper from
                // FirmwareFilePath before returning it.
                ReloadFirmwareWrapper();
                return _FirmwareWrapper;
            }
        }

        public SecurityIdentifier UACRegisteredUser
        {
            get;
            // Set only by RunUACChecks and the deserialization constructor; null means no user has
            // been recorded yet.
            private set; 
        }

        public Devices.DeviceManager DeviceInfoList
        {
            get { return DeviceManager; }
        }

        internal bool VoltageIntoBatterySensor
        {
            get;
            set;
        }

        public bool SomeGSMDeviceActive
        {
            get
            {
                // True as soon as one device keeps its connection alive; a null list counts as
                // having none.
                if (TCPToComDeviceList != null)
                {
                    foreach (Communication.TCPToComDevice tempDevice in TCPToComDeviceList)
                    {
                        if (tempDevice.KeepConnectionAlive)
                            return true;
                    }
                }
                return false;
            }
        }

        #region PROPERTIES REGARDING SOFTWARE

        #region CFR SPECIFIC

        internal string CFRDBPath
        {
            get { return _CFRDBPath; }
            set { _CFRDBPath = value; }
        }
        #endregion

        #endregion
        public string AlternativDataFilesFolderPath
        {
            get { return _AlternativDataFilesFolderPath; }
            set { _AlternativDataFilesFolderPath = value; }
        }

        /// <summary>
        /// Contains the path selected by the user where the application will save the data and text files of the device
        /// </summary>
        public string DataFilesFolderPath
        {
            get
            {
                // A null field falls back to the default folder and is returned without any
                // existence check. Otherwise GetFile checks the folder and may create it, open a
                // folder dialog, or replace the field with the user's choice or with an empty
                // string.
                if (_DataFilesFolderPath == null)
                {
                    this._DataFilesFolderPath = static__DataNetDataFilesFolderPath;
                    return _DataFilesFolderPath;
                }
                else
                    return GetFile(ref _DataFilesFolderPath, ItemType.Folder, true, "Data Files Path");
            }
            set
            {
                _DataFilesFolderPath = value;
            }
        }
        /// <summary>
        /// Contains the path selected by the user where the application will save the data and text files of the device
        /// </summary>
        public string TextDataFilesFolderPath
        {
            get
            {
                // Resolved the same way as DataFilesFolderPath, with the text files default and
                // "Text Files Path" as the dialog description.
                if (_TextDataFilesFolderPath == null)
                {
                    this._TextDataFilesFolderPath = static__TextDataFilesFolderPath;
                    return _TextDataFilesFolderPath;
                }
                else
                    return GetFile(ref _TextDataFilesFolderPath, ItemType.Folder, true, "Text Files Path");
            }
            set
            {
                _TextDataFilesFolderPath = value;
            }
        }
        /// <summary>
        /// Contains a boolean value that defines if the software will also save the readmeasurement files to text files
        /// </summary>
        public bool SaveTextDataFiles
        {
            get
            {
                return _SaveTextDataFiles;
            }
            set
            {
                _SaveTextDataFiles = value;
            }
        }

        public string DateFormat
        {
            get { return _DateFormat; }
            set { _DateFormat = value; }
        }

        public string TimeFormat
        {
            get { return _TimeFormat; }
            set { _TimeFormat = value; }
        }

        public string DateTimeFormat
        {
            get { return _DateTimeFormat; }
            set { _DateTimeFormat = value; }
        }

        public bool IgnoreRegionalSettingsWhenExportingToCSV
        {
            get { return _IgnoreRegionalSettingsWhenExportingToCSV; }
            set { _IgnoreRegionalSettingsWhenExportingToCSV = value; }
        }

        public bool CelsiusMode
        {
            get { return _CelsiusMode; }
            set { _CelsiusMode = value; }
        }

        public short DefinedSensorIndexer
        {
            get { return _DefinedSensorIndexer; }
            set { _DefinedSensorIndexer = value; }
        }

        public bool DisplayDeviceLabelOnMapView
        {
            get { return _DisplayDeviceLabelOnMapView; }
            set { _DisplayDeviceLabelOnMapView = value; }
        }

        public bool AutoUpdateCurrentlyUnknownDevices
        {
            get { return _AutoUpdateCurrentlyUnknownDevices; }
            set { _AutoUpdateCurrentlyUnknownDevices = value; }
        }

        public bool BoomerangEnabled
        {
            get { return _BoomerangEnabled; }
            set { _BoomerangEnabled = value; }
        }

        public string ProductName
        {
            get
            {
                return SettingsFile.SoftwarePackage.Product.Name;
            }
        }

        #region SOFTWARE PROPERTIES

        public string CompanyName
        {
            get
            {
                return SettingsFile.SoftwarePackage.OEM.Name;
            }
        }

        #region CFR SPECIFIC
        /// <summary>
        /// Defines if the DataNetMultilite is registered in CFR mode
        /// </summary>
        public bool CFRModeRegistered
        {
            get
            {
                // A null CFR entry means the product is not in the suite, which counts as not
                // registered.
                if (CFR == null)
                    return false;
                else
                    return CFR.Valid;
            }
        }

        /// <summary>
        /// Defines if the DataNetMultilite is running in CFR mode
        /// </summary>
        public bool CFRMode
        {
            get
            {
                // Needs both a valid registration and a CFR database object.
                return CFRModeRegistered && CFRDB != null;
            }
        }
        #endregion

        #region CoolTrak SPECIFIC

        /// <summary>
        /// Defines if the DataNetMultilite is CoolTrak mode
        /// </summary>
        public bool CoolTrakEnabled
        {
            get
            {
                // Always false, whatever the CoolTrak entry in the suite holds.
                return false;
            }
        }

        #endregion
        #endregion

        /// <summary>
        /// Defines if some feature of the package has been activated that requires elevated permissions.
        /// </summary>
        public bool SomeModuleRequiresElevatedPermissions
        {
            get
            {
                // True if any valid package entry needs elevation; invalid entries are skipped
                // even when they would need it.
                foreach (SoftwareSpace.Software tempSoftware in SettingsFile.SoftwarePackage)
                {
                    if(tempSoftware.Valid)
                        if (tempSoftware.RequiresElevatedPermissions == true)
                            return true;
                }

                return false;
            }
        }

        public static string AllUsersPath
        {
            get
            {
                // The shared application-data root, then the OEM name, then the product full name,
                // joined with backslashes and with no trailing separator; BaseSettingsFileName and
                // the default folders append to it.
                string absolutePath = AuxiliaryLibrary.Utilities.AllUsersPath + @"\" + SettingsFile.SoftwarePackage.OEM.Name + @"\" + SettingsFile.SoftwarePackage.Product.FullName;
                return absolutePath;
            }
        }

        public string AssemblyVersion
        {
            get
            {
                // Null until a delegate is injected through InitializeDelegate with
                // DelegateEnum.AssemblyVersion.
                if (GetAssemblyVersion != null)
                    return GetAssemblyVersion();
                else
                    return null;
            }
        }

        /// <summary>
        /// Contains the path selected by the user where the application will make a copy of the firmware file to be included in the device.
        /// </summary>
        internal static string BackupDestinationFolder
        {
            get { return SoftwarePackage.Product.FullName; }
        }

        public string FirmwareFilePath
        {
            // The executable's folder plus this product's firmware file name.
            get { return Path.GetDirectoryName(Application.ExecutablePath) + @"\" + SoftwareInfo.FirmwareFileName; }
        }

        public bool PicoLiteEnabled
        { get; set; }

        public bool MicroLiteIEnabled
        { get; set; }

        internal int RunNumber
        {
            get { return _RunNumber; }
            set { _RunNumber = value; }
        }
        #endregion
        #region Self-conversion mechanism

        /// <summary>
        /// Gets called when a new Settings class is being created, to populate the new settings from a base version of the settings file.
        /// </summary>
        /// <param name="SrcField">The field of the source class being converted to This (new) one</param>
        /// <param name="Source">The instance of the souce class whose values will be converted to populate this new object.</param>
        /// <param name="Target">The new object. NOT HERE!</param>
        /// <param name="SourceBaseType"></param>
        /// <param name="OnGoingConversion">The object that control the ongoing conversion of the settings file. NOT USED.</param>
        public void ConvertFrom(FieldInfo SrcField, object Source, ref object Target, Type SourceBaseType, Conversion OnGoingConversion)
        {
            // Acts only when the source type's full name contains SettingsClass; for such fields
            // Find is given the shared BaseSettings by ref to fill from the source.
            if (!SourceBaseType.FullName.Contains("SettingsClass"))
                return;

            bool SS = OnGoingConversion.Find<SettingsFile>(SrcField, Source, ref BaseSettings);
        }
        #endregion
        #region Public methods

        public void InitializeDelegate(Delegate method, SettingsFile.DelegateEnum type)
        {
            // The delegate must be of the type named in each case, or the cast throws
            // InvalidCastException; an enum value with no case changes nothing.
            switch (type)
            {
                case DelegateEnum.CheckPassword:
                    PasswordCheck = (BoolMethodDelegate)method;
                    break;
                case DelegateEnum.AssemblyVersion:
                    GetAssemblyVersion = (StringMethodDelegate)method;
                    break;
                case DelegateEnum.RequiresSWUpdateDialog:
                    OpenRequiresSWUpdateDialogHandler = (MethodTwoStringParamDelegate)method;
                    break;
            }
        }

        private bool requiresSWUpdateDialog_OPENED = false;
        public bool OpenRequiresSWUpdateDialog(string sn, string requiredSWVersion)
        {
            // Guards against nested calls: while the handler runs, any further call returns false
            // at once, and finally clears the flag even if the handler throws.
            if (!requiresSWUpdateDialog_OPENED)
            {
                requiresSWUpdateDialog_OPENED = true;
                try
                {
                    if (OpenRequiresSWUpdateDialogHandler != null)
                        return OpenRequiresSWUpdateDialogHandler(sn, requiredSWVersion);
                    else
                        return false;
                }
                catch
                {
                    // Any exception from the handler is reported as false instead of being passed
                    // on.
                    return false;
                }
                finally
                {
                    requiresSWUpdateDialog_OPENED = false;
                }
            }
            else
                return false;
        }

        public bool RunUACChecks()
        {
            // With UAC on, the first run records the current user if the settings folder allows
            // it. Later runs pass only for that same user or an elevated process; otherwise a
            // localized message is shown and false is returned.
            if (Privileges.UACActivated)
            {
                if (UACRegisteredUser == null)
                {
                    if (UACUserRegisterable)
                    {
                        UACRegisteredUser = WindowsIdentity.GetCurrent().User;
                        return true;
                    }
                    else
                    {
                        #region MessageBox
                        // The message is built from localized fragments joined by SPACE; each
                        // fragment falls back to its key when no translation exists.
                        String messageBoxText = BaseSettings.GetString("Se detectó compatibilidad con UAC (Control de Cuentas") + BaseSettings.SPACE + BaseSettings.GetString("de Usuario") + BaseSettings.SPACE + BaseSettings.GetString("esta activado")
                     + BaseSettings.SPACE + BaseSettings.GetString("por favor cierrela y hagalo con derechos de administrador");
                        MessageBox.Show(messageBoxText);
                        #endregion
                        return false;
                    }
                }
                // Compares the stored SID with the current user's SID; an elevated process passes
                // even under another account.
                if (UACRegisteredUser.Equals(WindowsIdentity.GetCurrent().User) || Privileges.ProcessElevated)
                {
                    return true;
                }
                else
                {
                    #region MessageBox
                    String messageBoxText = BaseSettings.GetString("Este ordenador tiene el UAC habilitado") + BaseSettings.SPACE + BaseSettings.GetString("de Usuario") + BaseSettings.SPACE + BaseSettings.GetString("esta activado")
                     + BaseSettings.SPACE + BaseSettings.GetString("por favor cierrela y hagalo con derechos de administrador");
                    DialogResult boton = MessageBox.Show(messageBoxText);
                    #endregion
                    return false;
                }
            }
            else
            {
                // With UAC off, every run passes, and the first run only records the user (a
                // Windows account; other hosts have no SID to record).
                if (UACRegisteredUser == null && Environment.OSVersion.Platform == PlatformID.Win32NT)
                {
                    UACRegisteredUser = WindowsIdentity.GetCurrent().User;
                    return true;
                }
                else
                    return true;
            }
        }

        public void OnDeviceDisconnected(string PortName)
        {
            // Checked for null first, since invoking an event with no subscribers would throw.
            if (DeviceDisconnectedEvent != null)
                DeviceDisconnectedEvent.Invoke(PortName);
        }

        public void OnDeviceConnected(string PortName)
        {
            if (DeviceConnectedEvent != null)
                DeviceConnectedEvent.Invoke(PortName);
        }

        public void FinishedScanningForDataNet()
        {
            #region DataNet related invokations
            // BeginInvoke runs the subscribed handler on a thread pool thread and returns at once;
            // it needs exactly one subscriber, because BeginInvoke on a delegate with several
            // targets throws ArgumentException.
            if (ScanFor0xEA60Event != null)
                ScanFor0xEA60Event.BeginInvoke(null, null);
            #endregion
        }
        
        /// <summary>
        /// Retrives the localized and OEMized string from the localized strings file
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public string GetString(string str)
        {
            // When no translation exists, the key itself comes back unchanged, skipping the
            // replacements and OEM substitution below.
            string tempString = LocalizationLibrary.LocalizationStrings.GetString(str);

            if (tempString == null)
                return str;
            // Two fixed text substitutions run on every translated string, then OEMizeString
            // applies the product's OEM rules to it in place.
            tempString = tempString.Replace("Decimal Point", ".");
            tempString = tempString.Replace("Data FilesFolder", "Data Files Path");
            SoftwareInfo.OEMizeString(ref tempString);
            return tempString;
        }

        internal enum ItemType { File, Folder }

        /// <summary>
        /// Resolves a file or folder path held by the caller and updates it through ref. An
        /// existing item is returned as is; otherwise a file gets an open dialog, while a folder is
        /// created, with a folder dialog only if creation fails. A cancelled dialog sets the path
        /// to an empty string.
        /// </summary>
        public string GetFile(ref string FileName, ItemType type, bool Create, string Description)
        {
            try
            {
                switch (type)
                {
                    case ItemType.File:
                        if (FileName != string.Empty && FileName != null)
                        {
                            if (new FileInfo(FileName).Exists)
                                return FileName;
                        }

                        OpenFileDialog dlgOpenFile = new OpenFileDialog();
                        dlgOpenFile.Title = Description;
                        dlgOpenFile.FileName = FileName;

                        if (dlgOpenFile.ShowDialog() == DialogResult.OK)
                            FileName = dlgOpenFile.FileName;
                        else
                            FileName = "";
                        break;
                    case ItemType.Folder:
                        // Starts at AllUsersPath but is replaced by the requested folder whenever
                        // a name is given, so only that folder is ever created below.
                        DirectoryInfo tempDir = new DirectoryInfo(AllUsersPath);
                        if(FileName != null)
                            if (FileName != string.Empty)
                            {
                                tempDir = new DirectoryInfo(FileName);
                                if (tempDir.Exists)
                                    return FileName;
                            }
                        // A null or empty name comes back as an empty string without creating
                        // anything or asking the user.
                        if (FileName == null)
                            FileName = string.Empty;
                        if (FileName == string.Empty)
                            return FileName;

                        try
                        {
                            // Creates any missing folders along the path; on success the caller's
                            // name is returned unchanged.
                            tempDir.Create();
                        }
                        catch (Exception)
                        {
                            FolderBrowserDialog FolderDialog = new FolderBrowserDialog();
                            FolderDialog.SelectedPath = tempDir.FullName;
                            // The chosen path gets a trailing backslash, so callers can append
                            // file names directly.
                            if (FolderDialog.ShowDialog() == DialogResult.OK)
                                FileName = FolderDialog.SelectedPath + @"\";
                            else
                                FileName = "";
                        }
                        break;
                }
                return FileName;
            }
            catch (Exception ex)
            {
                // Any other failure is shown to the user and ends in an empty string, while the
                // caller's variable keeps whatever value it had at that point.
                MessageBox.Show(ex.Message);
            }
            return string.Empty;
        }

        public CultureInfo GetLanguage()
        {
            try
            {
                // An empty or unknown culture name in the application settings makes the
                // constructor throw, and the code falls back to new CultureInfo(1).
                return new CultureInfo(Properties.Settings.Default.Language);
            }
            catch (Exception)
            {
                return new CultureInfo(1);
            }
        }

        public void AddDeviceToDeviceInfoList(Devices.GenericDevice NewDeviceInfo)
        {
            DeviceInfoList.AddDevice(NewDeviceInfo);
        }

        public void RestoreDefault()
        {
            // Replaces the shared instance with fresh defaults. Code still holding the old object
            // keeps seeing the old values, and the new instance subscribes its own ConvertFrom.
            BaseSettings = new SettingsFile();
        }
        
        public void ReloadFirmwareWrapper()
        {
            lock (FirmwareFilePath)
            {
                // Replaces the cached wrapper with a fresh load from FirmwareFilePath.
                _FirmwareWrapper = AuxiliaryLibrary.FirmwareWrapperFile.LoadFirmwareWrapperFile(FirmwareFilePath);
            }
        }

        private void InitializeContactsInfoList()
        {
            foreach (ContactInformation tempContact in ContactsInfoList)
            {
                // IDs below 1 mark contacts without a valid ID, which get a new one here; existing
                // positive IDs are kept, so GetRealContactList can match entries by ID.
                if (tempContact.ContactID < 1)
                    tempContact.GenerateNewID();
            }
        }

        private void InitializeGroupContactsInfoList()
        {
            foreach (GroupContactsInformation tempContact in GroupContactsInfoList)
            {
                if (tempContact.ContactID < 1)
                    tempContact.GenerateNewID();
            }
        }

        /// <summary>
        /// Swaps each entry for the live instance with the same ContactID in BaseSettings:
        /// ContactInformation entries search the contact list, and every other type searches the
        /// group list. Entries with no match are dropped, so two entries with one match give a
        /// one-item list. A null input or any exception gives null.
        /// </summary>
        internal Devices.SList<BaseContactInformation> GetRealContactList(Devices.SList<BaseContactInformation> ContactInfoList)
        {
            try
            {
                if (ContactInfoList != null)
                {
                    Devices.SList<BaseContactInformation> RealContactInfoList = new Devices.SList<BaseContactInformation>();

                    foreach (BaseContactInformation BaseContactInfo in ContactInfoList)
                    {
                        BaseContactInformation tempContact;
                        if (BaseContactInfo is ContactInformation)
                            tempContact = SettingsFile.BaseSettings.ContactsInfoList.Find(tempContactInfo => tempContactInfo.ContactID == BaseContactInfo.ContactID);
                        else
                            tempContact = SettingsFile.BaseSettings.GroupContactsInfoList.Find(tempContactInfo => tempContactInfo.ContactID == BaseContactInfo.ContactID);

                        if (tempContact != null)
                            RealContactInfoList.Add(tempContact);
                    }
                    return RealContactInfoList;
                }
            }
            catch (Exception ex)
            {
                Devices.GenericDevice.WriteToLog("GetRealContactList" + ex.Message);
            }
            return null;
        }
        #endregion
        #region Private methods

        /// <summary>
        /// Called by the formatter after the whole object graph is rebuilt, so the lists already
        /// copied into BaseSettings are complete by the time it runs.
        /// </summary>
        public void OnDeserialization(object sender)
        {
            int index = 0;
            foreach (Sensors.SensorSettings tempSensor in BaseSettings.SensorSettingsArray)
            {
                // A sensor stored without a type takes the type of the system sensor at the same
                // position.
                if (tempSensor.SensorType == Sensors.SensorTypeEnum.None)
                    tempSensor.SensorType = Sensors.SensorInformation.SystemSensorInfoList[index].SensorType;
                index++;
            }
            // Acts on this object, the one the formatter built, not on BaseSettings.
            SetDateTimeFormat();

            // PromptLocateFolder is read from this object; reading DataFilesFolderPath may itself
            // create the folder or open a dialog through GetFile before the existence check.
            if (PromptLocateFolder)
            {
                DirectoryInfo dataFilesFolder = new DirectoryInfo(DataFilesFolderPath);
                if (!dataFilesFolder.Exists)
                {
                    dataFilesFolder.Create();
                }
            }
            // Contacts in the loaded lists get IDs here, before anything looks them up by ID.
            BaseSettings.InitializeContactsInfoList();
            BaseSettings.InitializeGroupContactsInfoList();
        }
        #endregion
        /// <summary>
        /// Serializes the instance of this class in the same way than XmlSerializer in a Base64 encoded text for additional encryption
        /// </summary>
        /// <param name="ctxt"></param>
        /// <param name="info"></param>
        public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            // Each key here must match the one the deserialization constructor reads, with the
            // same type. Reading DataFilesFolderPath and TextDataFilesFolderPath goes through
            // GetFile, so saving can create folders or show a dialog.
            try
            {
                info.AddValue("_SensorSettingsArray", SensorSettingsArray, typeof(Devices.SList<Sensors.SensorSettings>));
                info.AddValue("TCPToComDeviceList", TCPToComDeviceList, typeof(Communication.TCPDeviceList));
                info.AddValue("_SaveTextDataFiles", SaveTextDataFiles, typeof(bool));
                info.AddValue("_DateFormat", DateFormat, typeof(string));
                info.AddValue("_TimeFormat", TimeFormat, typeof(string));
                info.AddValue("_DateTimeFormat", DateTimeFormat, typeof(string));
                info.AddValue("_IgnoreRegionalSettingsWhenExportingToCSV", IgnoreRegionalSettingsWhenExportingToCSV, typeof(bool));
                info.AddValue("_CelsiusMode", CelsiusMode, typeof(bool));
                info.AddValue("_DefinedSensorIndexer", DefinedSensorIndexer, typeof(short));
                info.AddValue("_DisplayDeviceLabelOnMapView", DisplayDeviceLabelOnMapView, typeof(bool));
                info.AddValue("_AutoUpdateCurrentlyUnknownDevices", AutoUpdateCurrentlyUnknownDevices, typeof(bool));
                info.AddValue("_RunNumber", RunNumber, typeof(Int32));
                info.AddValue("_ContactsInfoList", ContactsInfoList, typeof(Devices.SList<ContactInformation>));
                info.AddValue("_GroupContactsInfoList", GroupContactsInfoList, typeof(Devices.SList<GroupContactsInformation>));
                info.AddValue("_DefinedSensorList", DefinedSensorList, typeof(Sensors.DefinedSensorListClass));
                info.AddValue("_GSMInfo", GSMInfo, typeof(GSMInformation));
                // Written only when a user is registered; the reader tolerates the key's absence.
                if(UACRegisteredUser != null)
                    info.AddValue("_UACRegisteredUser", UACRegisteredUser.Value, typeof(string));
                info.AddValue("_EmailSettings", EmailSettings, typeof(Communication.EmailProfileInformationManager));
                info.AddValue("_BoomerangEnabled", BoomerangEnabled, typeof(bool));
                // Goes through the TimeZoneId getter, so the UTC id is written unless UTC0 is set.
                info.AddValue("_TimeZoneId", TimeZoneId, typeof(String));
                info.AddValue("_PathForTheFiles", DataFilesFolderPath, typeof(String));
                info.AddValue("_TextDataFilesFolderPath", TextDataFilesFolderPath, typeof(String));
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so a failing value leaves the later keys
                // unwritten and only the keys added so far are saved; on load, the readers' catch
                // blocks then leave the missing values unchanged.
                Devices.GenericDevice.WriteToLog("SettingsFile GetObjd: " + ex.Message);
            }
        }
        public void SubscribeToSaveSettings(SaveSettingsDelegate SaveSettings)
        {
            // Adds to the event, so the same delegate added twice runs twice.
            SaveSettingsEvent += SaveSettings;
        }
        public void SubscribeToLoadSettings(LoadSettingsDelegate LoadSettings)
        {
            LoadSettingsEvent += LoadSettings;
        }

        public void SaveSettings()
        {
            // Locks on the type object, the same lock LoadSettings takes, so a save and a load
            // never run at the same time.
            lock (typeof(SettingsFile))
            {
                try
                {
                    #region File Report Save operation file UI - SettingsFile.Save
                    // Always writes the shared BaseSettings, whichever instance this is called on.
                    FileIO.EncryptAndSerialize(BaseSettings);
                    // Subscribers run inside the lock after the file is written; with no
                    // subscriber the event is null, GetInvocationList throws, and the catch logs
                    // it after the file has already been saved.
                    foreach (SaveSettingsDelegate tempDelegate in SaveSettingsEvent.GetInvocationList())
                        tempDelegate();
                    #endregion
                }
                catch (Exception anEx)
                {
                    Devices.GenericDevice.WriteToLog("SavingSettings: " + anEx.Message);
                }
            }
        }

        public void LoadSettings()
        {
            try
            {
                lock (typeof(SettingsFile))
                {
                    // The returned object is not kept: the deserialization constructor writes the
                    // loaded values into BaseSettings, and that is the effect used here.
                    FileIO.DecryptAndDeserialize<SettingsFile>();
                    // Counts program runs: a stored 7 becomes 8 in memory, and the next save
                    // writes 8.
                    BaseSettings.RunNumber++;
                }
                // Load subscribers run outside the lock; as with saving, having no subscriber
                // makes GetInvocationList throw, and the exception is logged.
                foreach (LoadSettingsDelegate tempDelegate in LoadSettingsEvent.GetInvocationList())
                    tempDelegate();
            }
            catch (Exception anEx)
            {
                Devices.GenericDevice.WriteToLog("LoadingSettings " + anEx.Message);
            }
        }

        #region PATHS
        public string DataFilesExtension { get { return ".dat"; } }
        public string TextDataFilesExtension { get { return ".txt"; } }

        public static string BaseSettingsFileName
        {
            get
            {
                return SettingsFile.AllUsersPath + "\\SettingsFile.txt"; // Change if encription changes
            }
        }
        #endregion
        #region CFR FILES

        #endregion

        #region LOGGING
        public static void WriteToDisconnectionsLog(string str)
        {
            // Runs only when debug messages are on; the form is created on first use, then each
            // line is set and saved.
            if (BaseSettings.PrintDEBUGMessages)
            {
                if (DisconnectionsLogFileForm == null)
                    DisconnectionsLogFileForm = new LogFileForm("Disconnections.log", true);

                DisconnectionsLogFileForm.SetInfoText(str);
                DisconnectionsLogFileForm.SaveLogArray(true);
            }
        }
        #endregion
        #endregion
    }
}
