/*
 * Abstract base for every tracked device: it holds identity, version, battery, map-placement and
 * alarm-notification state, and leaves device commands, firmware upload, setup, imaging and
 * logging to subclasses through abstract members. Persistence goes through ISerializable:
 * GetObjectData writes each field under a fixed string key, the protected deserialization
 * constructor reads the same keys back, and OnDeserialization then merges side lists into the live
 * lists and resolves contact lists through the settings. The OnSerializing and OnDeserialized
 * hooks copy the icon box's placement into the fields before writing and mark the device offline
 * after reading. UI work such as tooltips and progress bars goes through DeviceIconBox and
 * ParentForm and is skipped when DeviceIconBox is null, except in Blink.
 */
using System;
using DataNetBase.DeviceIconBox;
using DataNetBase.OpCodes;
using DataNetBase.Production;
using DataNetBase.Settings;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Reflection;
using System.Drawing;
using System.Media;
using DataNetBase.Localization;
using System.ComponentModel;

namespace DataNetBase.Devices
{
    [Serializable]
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract partial class GenericDevice : System.Runtime.Serialization.ISerializable, System.Runtime.Serialization.IDeserializationCallback
    {
        /// <summary>
        /// Backing fields for the properties below. Because they are protected, a subclass can
        /// assign them directly, which bypasses any setter logic such as the redraw and event in
        /// Offline or the latch in BrandNew.
        /// </summary>
        protected string _Tag = string.Empty;
        protected string _UID = string.Empty;
        protected string _Comment;
        protected UInt64 _Address;
        protected UInt32 _SerialNumber;
        protected byte _AssemblyVersion;
        protected byte _PCBVersion;
        protected byte _FWRevision;
        protected byte _BatteryLevel;
        /// <summary>
        /// Set once BrandNew is assigned false; from then on the BrandNew setter refuses to turn
        /// the flag back on.
        /// </summary>
        protected Boolean AlreadyIDed;
        protected Boolean _BrandNew;
        protected Point _IconLocationOnMap;
        /// <summary>
        /// Relative icon position, 0.5 on each axis until set; OnSerializing refreshes both from
        /// DeviceIconBox before the device is written.
        /// </summary>
        protected float _IconRelativeXLocationOnMap = 0.5f;
        protected float _IconRelativeYLocationOnMap = 0.5f;
        protected float _FirmwareVersion;
        protected float _StackVersion;
        /// <summary>
        /// Battery readings above this value are not shown as a percentage;
        /// BatteryLevelPercentageString shows the localized external-battery text instead.
        /// </summary>
        protected const int MAX_BATTERY_PERCENTAGE = 100;
        protected Boolean _UnknownDevice = true;
        internal DeviceUpdateEnum _UpdateDevice;
        protected float _LabelRelativeXLocationOnMap;
        protected float _LabelRelativeYLocationOnMap;
        /// <summary>
        /// Chooses which key pair and which lists GetObjectData writes: when true, the Serialized*
        /// setup and event lists; otherwise SetupInfoList and EventList.
        /// </summary>
        protected Boolean _SerializableDataFile;
        /// <summary>
        /// Alarm enable flags are written to the stream; the matching WasSent flags are not, so
        /// after a reload every WasSent flag reads false.
        /// </summary>
        protected Boolean _SMSBatteryAlarm;
        protected Boolean _EMailBatteryAlarm;
        protected Boolean _SMSBatteryAlarmWasSent;
        protected Boolean _EMailBatteryAlarmWasSent;
        protected Boolean _SMSConnectivityAlarm;
        protected Boolean _EMailConnectivityAlarm;
        protected Boolean _SMSConnectivityAlarmWasSent;
        protected Boolean _EMailConnectivityAlarmWasSent;
        /// <summary>
        /// Not written to the stream; both constructors leave it false.
        /// </summary>
        protected Boolean _NewDataWasAddedSinceLastSave;
        protected Boolean _ReceivedStatus;
        protected Boolean _Offline;
        protected Boolean _ManualFirmwareUpdate;
        protected float _TargetVersion;
        protected Boolean _GSMSupported;
        /// <summary>
        /// Stored as an unsigned byte; UTCInt turns it into a signed offset by subtracting 12.
        /// </summary>
        protected byte _UTC;

        /// <summary>
        /// Replaced by a new ToolTip on every ShowMessage call on the UI thread.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        internal ToolTip MessageToolTip;

        protected Boolean _Processing;
        internal DataNetBase.DeviceIconBox.DeviceBox DeviceIconBox = null;
        /// <summary>
        /// One contact list per alarm kind and channel. They are deserialized as stored, then
        /// OnDeserialization replaces each with what SettingsFile.BaseSettings.GetRealContactList
        /// returns for it.
        /// </summary>
        internal SList<BaseContactInformation> BatterySMSContactList = new SList<BaseContactInformation>();
        internal SList<BaseContactInformation> BatteryEMailContactList = new SList<BaseContactInformation>();
        internal SList<BaseContactInformation> ConnectivitySMSContactList = new SList<BaseContactInformation>();
        internal SList<BaseContactInformation> ConnectivityEMailContactList = new SList<BaseContactInformation>();

        /// <summary>
        /// Created empty by the parameterless constructor and read from the stream by the
        /// deserialization constructor.
        /// </summary>
        internal List<DateTime> DataFilesDatesArray;
        internal DeviceAlarmInformation DeviceAlarmInfo = null;
        /// <summary>
        /// Two pairs of setup and event lists: SetupInfoList and EventList are the live ones, while
        /// the Serialized* pair is written when SerializableDataFile is true. OnDeserialization
        /// appends the Serialized* contents to the live lists, so entries read under either key
        /// pair end up in SetupInfoList and EventList.
        /// </summary>
        internal GenericDeviceSetupInformationListWrapper SetupInfoList = new GenericDeviceSetupInformationListWrapper();
        internal GenericDeviceSetupInformationListWrapper SerializedSetupInfoList = new GenericDeviceSetupInformationListWrapper();
        internal EventInformationList EventList = new EventInformationList();
        internal EventInformationList SerializedEventList = new EventInformationList();
        protected Boolean _ChosenAmongSelected = false;
        protected Int32 _UpdateCenterRowIndex;
        /// <summary>
        /// Not written by GetObjectData; field initializers also run for the deserialization
        /// constructor, so a restored device starts at DeviceStateEnum.None.
        /// </summary>
        [NonSerialized]
        internal DeviceStateEnum _DeviceState = DeviceStateEnum.None;

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal static object LoggerStatesResourceLock = new object();
        /// <summary>
        /// Per-instance lock held by the deserialization constructor while it reads the stream; the
        /// initializer runs before that constructor body, so it is never null there.
        /// </summary>
        private object GenericDeviceLock = new object();

        protected byte _StackVersionBuild;
        /// <summary>
        /// A span of exactly one day.
        /// </summary>
        internal static readonly TimeSpan DayTimeSpan = new TimeSpan(1, 0, 0, 0);
        private bool _BoomerangActive;

        /// <summary>
        /// Starts a device with an empty comment, zero battery level and firmware version, an empty
        /// data-file date list and a fixed default icon location, with ReceivedStatus and
        /// NewDataWasAddedSinceLastSave false.
        /// </summary>
        internal GenericDevice()
        {
            Comment = "";
            BatteryLevel = 0;
            FirmwareVersion = 0f;
            DataFilesDatesArray = new List<DateTime>();
            IconLocationOnMap = new Point(519, 266);
            ReceivedStatus = false;
            NewDataWasAddedSinceLastSave = false;
        }

        /// <summary>
        /// Reads fields under the same keys GetObjectData writes; a key changed in only one of the
        /// two places silently loses that value. Keys read outside an inner try are required: if
        /// one is absent, GetValue throws, the outer catch shows the message in a MessageBox, and
        /// every field after it keeps its initializer default. The inner tries accept streams
        /// lacking some keys: setup and event lists fall back to the other key pair,
        /// IsDeviceIconBoxLoadable defaults to true, and FWRevision with MemorySize are optional.
        /// </summary>
        internal GenericDevice(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext ctxt)
        {
            lock (GenericDeviceLock)
            {
                try
                {
                    Tag = (string)info.GetValue("_7a8301cce1f8e478731c1bb979fbfd312417", typeof(string));
                    UID = (string)info.GetValue("_31a96d7ec0c487a33cf333024e76e79f2431", typeof(string));
                    SerialNumber = (UInt32)info.GetValue("serialNumber", typeof(UInt32));
                    FirmwareVersion = (float)info.GetValue("_116d4bec5d2308e67f6723130e5e89ff", typeof(float));
                    AssemblyVersion = (byte)info.GetValue("_79265efa2ef303f57ea77e9bd3c34879", typeof(byte));
                    PCBVersion = (byte)info.GetValue("_f9fde2a60b4010de48802edef957fffb", typeof(byte));
                    Comment = (string)info.GetValue("_471e7ea36c06efaa60f5e29a784ec707", typeof(string));
                    BatteryLevel = (byte)info.GetValue("_bf63ebb6f48f7b6313726b4100c51f5b", typeof(byte));
                    DataFilesDatesArray = (List<DateTime>)info.GetValue("_a4a84f5066a10495c05b744b73b6eeda", typeof(List<DateTime>));
                    IconLocationOnMap = (Point)info.GetValue("_ec57b3356fook309fac17b70bd1522c9", typeof(Point));
                    IconRelativeXLocationOnMap = (float)info.GetValue("_6041c2a545cf4c176ab14ecb7d466d92481a", typeof(float));
                    IconRelativeYLocationOnMap = (float)info.GetValue("_aabf861cf34f8c7bdcfc472d6e0b3bc9481a", typeof(float));
                    LabelRelativeXLocationOnMap = (float)info.GetValue("_dd6df7c0a3c88dbfed59666d0f7e412481a", typeof(float));
                    LabelRelativeYLocationOnMap = (float)info.GetValue("_26f67b847ce0d169fe739eb26e7874d4481a", typeof(float));

                    // Tries the key pair written when SerializableDataFile was true; if either key
                    // is absent, it reads the other pair straight into SetupInfoList and
                    // EventList. If the first key reads and the second fails,
                    // SerializedSetupInfoList keeps what was read and the fallback still runs.
                    try
                    {
                        SerializedSetupInfoList = (GenericDeviceSetupInformationListWrapper)info.GetValue("_b2d0b80ca4c8499f72ac54618f4d720419f0", typeof(GenericDeviceSetupInformationListWrapper));
                        SerializedEventList = (EventInformationList)info.GetValue("_d14620a1b241c6437d220cc05c92b87119f0", typeof(EventInformationList));
                    }
                    catch (Exception)
                    {
                        try
                        {
                            SetupInfoList = (GenericDeviceSetupInformationListWrapper)info.GetValue("_8372aacfb64f02c5008c16e62ef2613619f0", typeof(GenericDeviceSetupInformationListWrapper));
                            EventList = (EventInformationList)info.GetValue("_cbab50a309a60d4b53273e4ebfdba48619f0", typeof(EventInformationList));
                        }
                        catch (Exception e)
                        {
                            WriteToLog("Exception when reading setup info from stream = " + e.Message);
                        }
                    }

                    // Read as stored here; OnDeserialization later swaps each list for the
                    // settings' version.
                    BatterySMSContactList = (SList<BaseContactInformation>)info.GetValue("_773c96bb1af840b2275afe3994da8c49c24f", typeof(SList<BaseContactInformation>));
                    BatteryEMailContactList = (SList<BaseContactInformation>)info.GetValue("_b5d7bfaaba03e2aa5ab20eb6432a0509c24f", typeof(SList<BaseContactInformation>));
                    ConnectivitySMSContactList = (SList<BaseContactInformation>)info.GetValue("_f452eb94bcaeb5a712ae118fd84954f6c24f", typeof(SList<BaseContactInformation>));
                    ConnectivityEMailContactList = (SList<BaseContactInformation>)info.GetValue("_d81c980c1692d7fb34d5a87d8023a7d7c24f", typeof(SList<BaseContactInformation>));

                    SMSBatteryAlarm = (Boolean)info.GetValue("_dd6220f9d9ec098b177f49d328bbbdc0", typeof(Boolean));
                    EMailBatteryAlarm = (Boolean)info.GetValue("_60a17b1e666e1d97ebf7da4a77488fde", typeof(Boolean));
                    SMSConnectivityAlarm = (Boolean)info.GetValue("_8d7d6d5fa8cbdf30c5abb7ba7c61a7dd", typeof(Boolean));
                    EMailConnectivityAlarm = (Boolean)info.GetValue("_224cbb1ffe70cc5b6407c88cea9ce7bd", typeof(Boolean));
                    UnknownDevice = (Boolean)info.GetValue("_7c34d224095ba663ac13122959ffd262", typeof(Boolean));
                    ManualFirmwareUpdate = (Boolean)info.GetValue("_678b3a64a1cbb631be13074c9cffd881", typeof(Boolean));
                    TargetVersion = (float)info.GetValue("_7527e72b20e5b9d8819dfd4c2a7178e2", typeof(float));
                    LeftNetwork = (bool)info.GetValue("_198ed16bac5f1ad5dfd1fbfe69b734f8", typeof(bool));
                    StackVersion = (float)info.GetValue("_a056cef3ec7a0fec7ab30cc41f6d0c32", typeof(float));

                    // A stream without this key leaves the icon box loadable.
                    try
                    {
                        IsDeviceIconBoxLoadable = (bool)info.GetValue("_a669de1c51eee10353dd88283c5a2f0f", typeof(bool));
                    }
                    catch
                    {
                        // The setter is abstract, so whatever a subclass does on assignment is
                        // guarded here; a throw is swallowed and the value stays as the subclass
                        // left it.
                        try
                        {
                            IsDeviceIconBoxLoadable = true;
                        }
                        catch
                        {
                        }
                    }

                    // FWRevision and MemorySize share one try, so a stream lacking the FWRevision
                    // key also skips MemorySize, and a failing MemorySize read keeps the
                    // FWRevision already read.
                    try
                    {
                        FWRevision = (byte)info.GetValue("_d15e8026eaf0772b8918356248d83e29", typeof(byte));
                        MemorySize = (DataNetBase.Defintions.MemorySizeInfo)info.GetValue("_c08a68d7fceed861d3c8b2f35649d3b444de", typeof(DataNetBase.Defintions.MemorySizeInfo));
                    }
                    catch
                    {
                    }
                }
                catch (Exception e)
                {
                    // Any failure among the required keys surfaces only as a message box; the
                    // object is still constructed with the fields read so far.
                    MessageBox.Show(e.Message);
                }
            }
        }

        public abstract DataNetBase.Defintions.MemorySizeInfo MemorySize { get; protected set; }
        public abstract System.Version FullFirmwareVersion { get; }

        public virtual System.Version ShortenedFirmwareVersion
        {
            get
            {
                System.Version fw = FullFirmwareVersion;
                return new System.Version(fw.Major, fw.Minor, fw.Revision);
            }
            
        }


        /// <summary>
        /// Built fresh on each read from the full firmware version and the type name;
        /// CompatibleWith compares it with an opcode list's ID.
        /// </summary>
        public SetupFileID ID
        {
            get { return new SetupFileID(FullFirmwareVersion, DeviceTypeName); }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract string DeviceTypeName { get; }

        internal virtual bool Searchable
        {
            get { return true; }
        }

        internal bool BoomerangActive
        {
            get
            {
                return _BoomerangActive;
            }
            set { _BoomerangActive = value; }
        }

        internal byte UTC
        {
            get { return _UTC; }
            set { _UTC = value; }
        }

        /// <summary>
        /// Subtracts 12 from the stored byte: 0 gives -12, 12 gives 0, 26 gives 14. Byte minus int
        /// is an int, so values below 12 go negative rather than wrapping.
        /// </summary>
        public int UTCInt
        {
            get
            {
                try
                {
                    return UTC - 12;
                }
                catch (Exception)
                {

                }

                return 0;
            }
        }

        internal virtual ContextMenuStripOpeningDelegate ContextMenuStripOpening
        {
            get { return SettingsFile.DeviceManager.LoggerContextMenuStripOpening; }
        }

        #region Form
        /// <summary>
        /// Used by ShowMessage both to marshal onto the UI thread and to anchor the tooltip;
        /// ShowMessage does nothing while it is null.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal System.Windows.Forms.Form ParentForm { get; set; }
        #endregion

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual Boolean SupportsFirmwareUpdate
        {
            get
            {
                return true;
            }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual Boolean Processing
        {
            get;
            set;
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual Boolean TimeStampEnabled
        {
            get { return false; }
        }

        internal byte StackVersionBuild
        {
            get { return _StackVersionBuild; }
            set { _StackVersionBuild = value; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        internal virtual Boolean ZigBeeCoordinator
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Written to and read from the stream; the setter is internal, so only code in this
        /// assembly changes it.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual Boolean LeftNetwork { get; internal set; }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual Boolean Removed { get; protected set; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        internal DeviceStateEnum DeviceState
        {
            get
            { return _DeviceState; }
            set { _DeviceState = value; }
        }

        public UInt64 Address
        {
            get { return _Address; }
            internal set { _Address = value; }
        }


        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal bool ChosenAmongSelected
        {
            get { return _ChosenAmongSelected; }
            set { _ChosenAmongSelected = value; }
        }

        /// <summary>
        /// One-way latch: assigning false clears the flag and sets AlreadyIDed, after which
        /// assigning true still leaves it false. On a fresh device, true gives true; true, then
        /// false, then true ends false.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal Boolean BrandNew
        {
            get { return _BrandNew; }
            set
            {
                if (value)
                {
                    if (!AlreadyIDed)
                    {
                        _BrandNew = value;
                    }
                    else
                    {
                        _BrandNew = false;
                    }
                }
                else
                {
                    _BrandNew = false;
                    AlreadyIDed = true;
                }

            }
        }

        /// <summary>
        /// Serialized under a plain key, unlike most fields here.
        /// </summary>
        public UInt32 SerialNumber
        {
            get { return _SerialNumber; }
            internal set { _SerialNumber = value; }
        }

        internal Boolean SerializableDataFile
        {
            get { return _SerializableDataFile; }
            set { _SerializableDataFile = value; }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal string Tag
        {
            get { return _Tag; }
            set { _Tag = value; }
        }

        public string Comment
        {
            get { return _Comment; }
            internal set { _Comment = value; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        internal string UID
        {
            get { return _UID; }
            set { _UID = value; }
        }

        public byte AssemblyVersion
        {
            get { return _AssemblyVersion; }
            internal set { _AssemblyVersion = value; }
        }

        /// <summary>The PCB version that marks a MicroLite III among the MicroLite units.</summary>
        internal readonly byte MicroLiteIIIPCBVersion = 3;

        public virtual byte PCBVersion
        {
            get { return _PCBVersion; }
            internal set { _PCBVersion = value; }
        }

        public virtual byte FWRevision
        {
            get { return _FWRevision; }
            internal set { _FWRevision = value; }
        }

        /// <summary>
        /// Values 0 to 100 are shown as a percentage; values 101 to 255 are shown as external power
        /// by BatteryLevelPercentageString.
        /// </summary>
        public byte BatteryLevel
        {
            get { return _BatteryLevel; }
            internal set { _BatteryLevel = value; }
        }

        internal Point IconLocationOnMap
        {
            get { return _IconLocationOnMap; }
            set { _IconLocationOnMap = value; }
        }



        /// <summary>
        /// Shown with one decimal by FirmawareVersionString and GetVersionString.
        /// </summary>
        public float FirmwareVersion
        {
            get { return _FirmwareVersion; }
            internal set { _FirmwareVersion = value; }
        }

        internal float StackVersion
        {
            get { return _StackVersion; }
            set { _StackVersion = value; }
        }

        internal virtual DeviceUpdateEnum UpdateDevice
        {
            get { return _UpdateDevice; }
            set { _UpdateDevice = value; }
        }

        /// <summary>
        /// Icon and label relative positions are refreshed from DeviceIconBox in OnSerializing;
        /// OnDeserialization moves a label left at (0,0) onto the icon.
        /// </summary>
        internal float IconRelativeXLocationOnMap
        {
            get { return _IconRelativeXLocationOnMap; }
            set { _IconRelativeXLocationOnMap = value; }
        }

        internal float IconRelativeYLocationOnMap
        {
            get { return _IconRelativeYLocationOnMap; }
            set { _IconRelativeYLocationOnMap = value; }
        }

        internal float LabelRelativeXLocationOnMap
        {
            get { return _LabelRelativeXLocationOnMap; }
            set { _LabelRelativeXLocationOnMap = value; }
        }

        internal float LabelRelativeYLocationOnMap
        {
            get { return _LabelRelativeYLocationOnMap; }
            set { _LabelRelativeYLocationOnMap = value; }
        }

        internal Boolean SMSBatteryAlarm
        {
            get { return _SMSBatteryAlarm; }
            set { _SMSBatteryAlarm = value; }
        }

        internal Boolean EMailBatteryAlarm
        {
            get { return _EMailBatteryAlarm; }
            set { _EMailBatteryAlarm = value; }
        }

        /// <summary>
        /// WasSent flags are kept only in memory; GetObjectData does not write them.
        /// </summary>
        internal Boolean SMSBatteryAlarmWasSent
        {
            get { return _SMSBatteryAlarmWasSent; }
            set { _SMSBatteryAlarmWasSent = value; }
        }

        internal Boolean EMailBatteryAlarmWasSent
        {
            get { return _EMailBatteryAlarmWasSent; }
            set { _EMailBatteryAlarmWasSent = value; }
        }

        internal Boolean SMSConnectivityAlarm
        {
            get { return _SMSConnectivityAlarm; }
            set { _SMSConnectivityAlarm = value; }
        }

        internal Boolean EMailConnectivityAlarm
        {
            get { return _EMailConnectivityAlarm; }
            set { _EMailConnectivityAlarm = value; }
        }

        internal Boolean SMSConnectivityAlarmWasSent
        {
            get { return _SMSConnectivityAlarmWasSent; }
            set { _SMSConnectivityAlarmWasSent = value; }
        }

        internal Boolean EMailConnectivityAlarmWasSent
        {
            get { return _EMailConnectivityAlarmWasSent; }
            set { _EMailConnectivityAlarmWasSent = value; }
        }

        internal Boolean NewDataWasAddedSinceLastSave
        {
            get { return _NewDataWasAddedSinceLastSave; }
            set { _NewDataWasAddedSinceLastSave = value; }
        }

        public Boolean ReceivedStatus
        {
            get { return _ReceivedStatus; }
            internal set { _ReceivedStatus = value; }
        }

        /// <summary>
        /// Redraws the icon only when the value really changes, but on every assignment, including
        /// a repeated one, it clears queue progress when going offline, raises
        /// OnDeviceOfflineStateChange and recounts devices. Any exception from these steps is
        /// swallowed after _Offline is already stored, so the new state stays. OnDeserialized
        /// writes the field directly and so skips all of this.
        /// </summary>
        public virtual Boolean Offline
        {
            get { return _Offline; }
            internal set
            {
                // Compared before the assignment, since afterwards the two values would always
                // match.
                Boolean DifferentState = _Offline != value;
                _Offline = value;
                try
                {
                    if (DifferentState)
                    {
                        UpdateImage();
                    }
                    if (DeviceIconBox != null)
                    {
                        // Only going offline resets queue progress; coming back online leaves it
                        // as it was.
                        if (value)
                        {
                            DeviceIconBox.QueueProgress = 0;
                        }
                    }


                    if (OnDeviceOfflineStateChange != null)
                    {
                        OnDeviceOfflineStateChange(this, value);
                    }
                    // Runs on every assignment, so listeners of the device count are notified even
                    // when the value did not change.
                    SettingsFile.BaseSettings.DeviceInfoList.InvokeDeviceCount();
                }
                catch (Exception)
                {
                    
                }
            }
        }

        internal Boolean ManualFirmwareUpdate
        {
            get { return _ManualFirmwareUpdate; }
            set { _ManualFirmwareUpdate = value; }
        }

        internal Boolean UnknownDevice
        {
            get { return _UnknownDevice; }
            set { _UnknownDevice = value; }
        }

        /// <summary>
        /// One decimal place, using the current culture's decimal separator: 2f gives "2.0" and
        /// 1.5f gives "1.5".
        /// </summary>
        internal string FirmawareVersionString
        {
            get
            {
                float tmp = FirmwareVersion;
                return tmp.ToString("0.0");
            }
        }

        /// <summary>
        /// Empty unless a subclass overrides it.
        /// </summary>
        internal virtual string StackVersionString
        {
            get
            {
                return string.Empty;
            }
        }

        internal Int32 UpdateCenterRowIndex
        {
            get { return _UpdateCenterRowIndex; }
            set { _UpdateCenterRowIndex = value; }
        }

        /// <summary>
        /// A BatteryLevel of 87 gives "87%", 100 gives "100%", and 101 gives the localized
        /// external-battery string.
        /// </summary>
        internal virtual string BatteryLevelPercentageString
        {
            get
            {
                if (BatteryLevel <= MAX_BATTERY_PERCENTAGE)
                {
                    return BatteryLevel.ToString() + "%";
                }
                else
                {
                    return SettingsFile.BaseSettings.GetString(LocalNameTable.Alarm_BatteryAlarm_External);
                }
            }
        }

        internal abstract string QueueProgressString { get; }

        internal abstract bool IsDeviceIconBoxLoadable { get; set; }

        internal abstract string[] FirmwareUpdateCenterStringCollection { get; }

        internal abstract string FirmwareDeviceName { get; }

        internal virtual Boolean IsDataNet
        {
            get { return false; }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual float TargetVersion
        {
            get { return _TargetVersion; }
            set { _TargetVersion = value; }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual Boolean GSMSupported
        {
            get { return _GSMSupported; }
            set { _GSMSupported = value; }
        }

        /// <summary>
        /// String concatenation treats a null Comment as empty, giving "Comment: ".
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual string DeviceNameInformationStringForDB
        {
            get
            {
                return "Comment: " + Comment;
            }
        }

        public abstract string SerialNumberString { get; }



        /// <summary>
        /// Call only while DeviceIconBox is set; unlike the other UI helpers here, it dereferences
        /// the box without checking for null.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void Blink()
        {
            DeviceIconBox.StartBlinking();
        }

        /// <summary>
        /// Off the UI thread, it re-enters itself through ParentForm.Invoke, which blocks until the
        /// UI thread has run it. On the UI thread it shows a balloon tooltip at the icon box for
        /// 4000 ms and logs the text; with a null DeviceIconBox it neither shows nor logs. Errors,
        /// including a null icon-box parent, are logged and not rethrown.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        internal void ShowMessage(string Text)
        {
            if (ParentForm != null)
            {
                if (ParentForm.InvokeRequired)
                {
                    CallbackFunction c = new CallbackFunction(ShowMessage);
                    var v = ParentForm.Invoke(c, new object[] { Text });
                }
                else
                {
                    try
                    {
                        if (DeviceIconBox != null)
                        {
                            MessageToolTip = new ToolTip();
                            MessageToolTip.ShowAlways = true;
                            MessageToolTip.IsBalloon = true;
                            // PointToScreen converts the icon's location from its parent's client
                            // coordinates to screen coordinates, which the tooltip then places
                            // relative to ParentForm.
                            MessageToolTip.Show(Text, ParentForm, DeviceIconBox.Parent.PointToScreen(DeviceIconBox.Location), 4000);
                            Log(Text);
                        }
                    }
                    catch (Exception e)
                    {
                        Log(e);
                    }
                }
            }
        }

        /// <summary>
        /// XOR of all bytes in order: {0x01, 0x02, 0x04} gives 0x07, {0x0F, 0x0F} gives 0x00, and a
        /// one-byte report returns that byte. The report needs at least one byte; an empty array
        /// throws IndexOutOfRangeException at Report[0].
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        internal byte GenerateXorCheckSum(byte[] Report)
        {
            byte checkSum;

            checkSum = Report[0];

            for (int Index = 1; (Index < Report.Length); Index++)
            {
                checkSum = (byte)(checkSum ^ Report[Index]);
            }

            return checkSum;
        }

        internal virtual void Predispose()
        {
        }

        internal virtual void RunTests()
        {
        }

        internal virtual string GetVersionString()
        {
            string versionString = PCBVersion.ToString() + "." + AssemblyVersion.ToString() + "." + FirmwareVersion.ToString("0.0");

            return versionString;
        }

        /// <summary>
        /// Localized version label, the settings' SPACE string, the version string and a CRLF, so
        /// callers can append it as a whole line.
        /// </summary>
        internal virtual string GetFullVersionString()
        {
            return (SettingsFile.BaseSettings.GetString(LocalNameTable.HiddenBox_Version) + SettingsFile.BaseSettings.SPACE + GetVersionString() + "\r\n");
        }

        /// <summary>
        /// Multi-line header, each line ending in CRLF: product name with the localized alarm title
        /// when ShowAlarmString is true, then comment, serial number, and MessageTime in the
        /// settings' date format.
        /// </summary>
        internal virtual string CreateMessageHeader(DateTime MessageTime, bool ShowAlarmString)
        {
            string tmp = SettingsFile.BaseSettings.ProductName + " ";
            if (ShowAlarmString)
            {
                tmp += SettingsFile.BaseSettings.GetString(LocalNameTable.Alarm_MESSAGE_HEADER);
            }
            tmp += "\r\n";
            tmp = tmp + SettingsFile.BaseSettings.GetString(LocalNameTable.Comment) + ": " + Comment + "\r\n";
            tmp = tmp + SettingsFile.BaseSettings.GetString(LocalNameTable.SerialNumber) + ": " + _SerialNumber.ToString() + "\r\n";
            tmp = tmp + MessageTime.ToString(SettingsFile.BaseSettings.DateTimeFormat) + "\r\n";

            return tmp;
        }

        /// <summary>
        /// Single-line variant for SMS with no trailing line break, such as "Product: Lab - SN:
        /// 1234 - " followed by the formatted time.
        /// </summary>
        internal virtual string CreateSMSMessageHeader(DateTime MessageTime)
        {
            string tmp = SettingsFile.BaseSettings.ProductName + ": ";
            tmp = tmp + Comment + " - ";
            tmp += "SN: " + _SerialNumber.ToString() + " - ";
            tmp += MessageTime.ToString(SettingsFile.BaseSettings.DateTimeFormat);
            return tmp;
        }

        internal abstract string CreateStringInfoWithData(Boolean ForCalibration);

        internal abstract APIResult RequestLeave();

        internal abstract string GetDeviceTypeName();

        internal abstract DeviceCapabilityList WhatCanDeviceDo();

        internal abstract DeviceCapabilityList WhatCanDeviceDo(bool multiDevice);

        internal abstract Size GetDeviceBoxSize();

        internal static void WriteToLog(string str)
        {
        }

        /// <summary>
        /// Wraps comment and serial in slashes: comment "Lab" and serial 1234 give "/Lab-1234/".
        /// </summary>
        internal virtual string GetLogInfoStampStr()
        {
            string tmp1 = "" + "/" + Comment + "-" + _SerialNumber.ToString() + "/";

            return tmp1;
        }

        /// <summary>
        /// Localized battery label, the value from BatteryLevelPercentageString and a CRLF;
        /// GetBatteryStringForReport returns the value alone.
        /// </summary>
        internal virtual string GetBatteryString()
        {
            return SettingsFile.BaseSettings.GetString(LocalNameTable.Battery_Battery) + ": " + BatteryLevelPercentageString + "\r\n";
        }

        internal virtual string GetBatteryStringForReport()
        {
            return BatteryLevelPercentageString;
        }

        public abstract APIResult Stop(bool DownloadUnsentData);

        public abstract APIResult Run();

        public abstract APIResult Reset();
        public abstract APIResult TurnOff();

        internal abstract APIResult Reset(bool DoOnlyIfLogger);

        internal abstract APIResult TurnOff(bool DoOnlyIfLogger);

        internal virtual void DeviceIconDoubleClick()
        {
            Boolean Offline = this.Offline;
        }

        /// <summary>
        /// A device counts as selectable only while it has an icon box.
        /// </summary>
        internal virtual bool IsSelectable()
        {
            if(DeviceIconBox != null)
                return true;

            return false;
        }

        public abstract APIResult CancelFirmwareUpdate();

        public abstract APIResult UpdateFirmware();

        public abstract APIResult ResetAlarm();

        internal abstract bool UploadFirmware(bool SilentMode);

        internal virtual void Destroy()
        {
            throw new NotSupportedException(" Generic device method not yet implemented");
        }

        internal virtual GenericDevice GetDevice()
        {
            return this;
        }

        /// <summary>
        /// For comment "Lab" and serial 1234 this gives "Lab-1234 &lt;Not Assigned&gt;".
        /// </summary>
        internal virtual string GetAlarmNotificationTreeNodeName()
        {
            return Comment + "-" + SerialNumber.ToString() + " <Not Assigned>";
        }

        internal virtual void ToggleReferenceDevice()
        {
        }

        /// <summary>
        /// Compares only DeviceTypeName, so two devices with different serials but the same type
        /// match; other must not be null.
        /// </summary>
        internal virtual bool IsSameType(GenericDevice other)
        {
            return DeviceTypeName == other.DeviceTypeName;
        }

        /// <summary>
        /// Unlike SetDFU and EraseEprom, which return APIResult.NotSupported, this and
        /// MarkTimeStamp throw NotSupportedException unless a subclass overrides them.
        /// </summary>
        public virtual APIResult SetDebugMode()
        {
            throw new NotSupportedException();
        }

        public virtual APIResult MarkTimeStamp()
        {
            throw new NotSupportedException();
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected enum ProgressModeEnum
        {
            Marquee,
        }

        /// <summary>
        /// Only Marquee is handled, which shows the icon box's progress bar; with no icon box
        /// nothing happens, and UI errors are logged rather than thrown.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected void ReportProgress(ProgressModeEnum ProgressMode)
        {
            if ((DeviceIconBox != null))
            {
                try
                {
                    switch (ProgressMode)
                    {
                        case ProgressModeEnum.Marquee:
                            DeviceIconBox.ShowProgressBar(1500);
                            break;
                    }
                }
                catch (Exception e)
                {
                    Log(e);
                }
            }
        }

        /// <summary>
        /// Lists each byte as hex with its index: {0x0A, 0xFF} gives "0A:0 FF:1 ".
        /// BitConverter.ToString joins the pairs with hyphens, which the split undoes; the loop
        /// reads l[i] before the post-increment, so each pair gets its own index. An empty array
        /// yields one empty element and so returns ":0 ".
        /// </summary>
        protected string ProcessReport(Byte[] Report)
        {
            string temp = BitConverter.ToString(Report);
            string[] list = temp.Split('-');
            string[] l;
            l = list;
            string report = "";

            int i = 0;
            foreach (string s in l)
            {
                report += l[i] + ":" + i++ + " ";
            }

            return report;
        }

        internal abstract bool IsSetupEnabled();

        /// <summary>
        /// Compatibility depends only on how SetupFileID.Equals compares the full firmware version
        /// and device type name.
        /// </summary>
        internal virtual Boolean CompatibleWith(GenericOpCodeList opCodes)
        {
            return ID.Equals(opCodes.ID);
        }

        internal abstract bool IsAlarmNotificationEnabled();

        internal abstract bool CanDeviceSaveData();

        internal abstract void SetFirmwareAutoUpdateMode(bool EnableAutoUpdate);

        public abstract APIResult CallDevice();

        internal abstract bool DebugCommand(byte DebugOpCodeByte, string DebugCommandParametersString);

        /// <summary>
        /// Raised by the Offline setter with the new value on every assignment that reaches it
        /// without an earlier exception.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal event OnDeviceOfflineStateChangeDelegate OnDeviceOfflineStateChange;

        internal abstract void UpdateImage();

        public abstract APIResult Remove();

        internal abstract void OpenSetupDialog();

        /// <summary>
        /// Type name and serial joined by a hyphen, for example "Logger-1234" for a type named
        /// Logger.
        /// </summary>
        public override string ToString()
        {
            return DeviceTypeName + "-" + SerialNumber;
        }

        internal abstract void StartInitialSetupWizard();

        internal abstract void SaveDeviceConfiguration();

        internal abstract void LoadDeviceConfiguration();

        internal abstract GenericDeviceSetupInformation CreateSetupInformationInstance();

        internal abstract bool AddOrCancelUpdateFirmware(bool AddUpdate);

        internal abstract void HandleSoftwareCrash();

        internal abstract void SaveDataFile();

        internal abstract void UpdateIconState();

        internal abstract void Log(string str);

        internal abstract void Log(Exception e);

        /// <summary>
        /// Device commands only some families have; the others refuse them.
        /// </summary>
        public virtual APIResult SetDFU() { return APIResult.NotSupported; }

        public virtual APIResult EraseEprom() { return APIResult.NotSupported; }

        internal int saveDataFilesCounter;

        #region ISerializable members
        /// <summary>
        /// Runs after deserialization and sets the backing field directly, so a restored device
        /// starts offline without the redraw, event and device recount that the Offline setter
        /// would trigger.
        /// </summary>
        [System.Runtime.Serialization.OnDeserialized]
        public void OnDeserialized(System.Runtime.Serialization.StreamingContext context)
        {
            _Offline = true;
        }

        /// <summary>
        /// Runs before the device is written and pulls the current placement from the icon box into
        /// the fields GetObjectData stores, so moves on the map are saved; without an icon box the
        /// stored values are written unchanged.
        /// </summary>
        [System.Runtime.Serialization.OnSerializing]
        internal void OnSerializingMethod(System.Runtime.Serialization.StreamingContext context)
        {

            if (DeviceIconBox != null)
            {
                IconLocationOnMap = DeviceIconBox.Location;
                IconRelativeXLocationOnMap = DeviceIconBox.RelativeX;
                IconRelativeYLocationOnMap = DeviceIconBox.RelativeY;
                LabelRelativeXLocationOnMap = DeviceIconBox.DeviceLabelRelativeX;
                LabelRelativeYLocationOnMap = DeviceIconBox.DeviceLabelRelativeY;
            }
        }

        /// <summary>
        /// Appends the Serialized* event and setup entries to the live lists, gives an unset label
        /// a position, and swaps each contact list for the settings' version. The live lists are
        /// the ones the initializers created, or the lists the fallback read.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void OnDeserialization(System.Object sender)
        {
            if( SerializedEventList != null )
            {
                if (SerializedEventList.Count > 0)
                {
                    EventList.AddRange(SerializedEventList.ToArray());
                }
            }

            if (SerializedSetupInfoList != null)
            {
                if ((SerializedSetupInfoList.DeviceSetupInfoList != null) && (SerializedSetupInfoList.DeviceSetupInfoList.Count > 0))
                {
                    SetupInfoList.DeviceSetupInfoList.AddRange(SerializedSetupInfoList.DeviceSetupInfoList.ToArray());
                }
            }

            // A label at exactly (0,0) is treated as never placed and put on the icon's relative
            // position; a label at 0 on one axis only is left alone.
            if (LabelRelativeXLocationOnMap == 0)
            {
                if (LabelRelativeYLocationOnMap == 0)
                {
                    LabelRelativeXLocationOnMap = IconRelativeXLocationOnMap;
                    LabelRelativeYLocationOnMap = IconRelativeYLocationOnMap;
                }
            }

            // The four calls run in order, so if one throws, the lists before it are already
            // replaced and the rest stay as deserialized.
            try
            {
                BatterySMSContactList = SettingsFile.BaseSettings.GetRealContactList(BatterySMSContactList);
                BatteryEMailContactList = SettingsFile.BaseSettings.GetRealContactList(BatteryEMailContactList);
                ConnectivitySMSContactList = SettingsFile.BaseSettings.GetRealContactList(ConnectivitySMSContactList);
                ConnectivityEMailContactList = SettingsFile.BaseSettings.GetRealContactList(ConnectivityEMailContactList);
            }
            catch (Exception e)
            {
                WriteToLog("Exception when reading device info from stream = " + e.Message);
            }
        }

        /// <summary>
        /// Writes every persisted field under the key the deserialization constructor reads; both
        /// places must change together. Neither this method nor that constructor handles Address,
        /// UTC, DeviceState or the WasSent flags. An exception stops writing, and whatever was
        /// added to info before it stays there.
        /// </summary>
        public virtual void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext ctxt)
        {
            try
            {
                info.AddValue("_7a8301cce1f8e478731c1bb979fbfd312417", Tag, typeof(string));
                info.AddValue("_31a96d7ec0c487a33cf333024e76e79f2431", UID, typeof(string));
                info.AddValue("serialNumber", SerialNumber, typeof(UInt32));
                info.AddValue("_116d4bec5d2308e67f6723130e5e89ff", FirmwareVersion, typeof(float));
                info.AddValue("_79265efa2ef303f57ea77e9bd3c34879", AssemblyVersion, typeof(byte));
                info.AddValue("_f9fde2a60b4010de48802edef957fffb", PCBVersion, typeof(byte));
                info.AddValue("_d15e8026eaf0772b8918356248d83e29", FWRevision, typeof(byte));
                info.AddValue("_471e7ea36c06efaa60f5e29a784ec707", Comment, typeof(string));
                info.AddValue("_bf63ebb6f48f7b6313726b4100c51f5b", BatteryLevel, typeof(byte));
                info.AddValue("_a4a84f5066a10495c05b744b73b6eeda", DataFilesDatesArray, typeof(List<DateTime>));

                info.AddValue("_ec57b3356fook309fac17b70bd1522c9", IconLocationOnMap, typeof(Point));
                info.AddValue("_6041c2a545cf4c176ab14ecb7d466d92481a", IconRelativeXLocationOnMap, typeof(float));
                info.AddValue("_aabf861cf34f8c7bdcfc472d6e0b3bc9481a", IconRelativeYLocationOnMap, typeof(float));
                info.AddValue("_dd6df7c0a3c88dbfed59666d0f7e412481a", LabelRelativeXLocationOnMap, typeof(float));
                info.AddValue("_26f67b847ce0d169fe739eb26e7874d4481a", LabelRelativeYLocationOnMap, typeof(float));

                // The deserialization constructor tries this first pair of keys and falls back to
                // the second, so either choice reads back.
                if (SerializableDataFile)
                {
                    info.AddValue("_b2d0b80ca4c8499f72ac54618f4d720419f0", SerializedSetupInfoList, typeof(GenericDeviceSetupInformationListWrapper));
                    info.AddValue("_d14620a1b241c6437d220cc05c92b87119f0", SerializedEventList, typeof(EventInformationList));
                }
                else
                {
                    info.AddValue("_8372aacfb64f02c5008c16e62ef2613619f0", SetupInfoList, typeof(GenericDeviceSetupInformationListWrapper));
                    info.AddValue("_cbab50a309a60d4b53273e4ebfdba48619f0", EventList, typeof(EventInformationList));
                }

                info.AddValue("_773c96bb1af840b2275afe3994da8c49c24f", BatterySMSContactList, typeof(SList<BaseContactInformation>));
                info.AddValue("_b5d7bfaaba03e2aa5ab20eb6432a0509c24f", BatteryEMailContactList, typeof(SList<BaseContactInformation>));
                info.AddValue("_f452eb94bcaeb5a712ae118fd84954f6c24f", ConnectivitySMSContactList, typeof(SList<BaseContactInformation>));
                info.AddValue("_d81c980c1692d7fb34d5a87d8023a7d7c24f", ConnectivityEMailContactList, typeof(SList<BaseContactInformation>));

                info.AddValue("_dd6220f9d9ec098b177f49d328bbbdc0", SMSBatteryAlarm, typeof(Boolean));
                info.AddValue("_60a17b1e666e1d97ebf7da4a77488fde", EMailBatteryAlarm, typeof(Boolean));
                info.AddValue("_8d7d6d5fa8cbdf30c5abb7ba7c61a7dd", SMSConnectivityAlarm, typeof(Boolean));
                info.AddValue("_224cbb1ffe70cc5b6407c88cea9ce7bd", EMailConnectivityAlarm, typeof(Boolean));
                info.AddValue("_7c34d224095ba663ac13122959ffd262", UnknownDevice, typeof(Boolean));
                info.AddValue("_678b3a64a1cbb631be13074c9cffd881", ManualFirmwareUpdate, typeof(Boolean));
                info.AddValue("_7527e72b20e5b9d8819dfd4c2a7178e2", TargetVersion, typeof(float));
                info.AddValue("_198ed16bac5f1ad5dfd1fbfe69b734f8", LeftNetwork, typeof(bool));
                info.AddValue("_a056cef3ec7a0fec7ab30cc41f6d0c32", StackVersion, typeof(float));
                // Always written, but read back inside a try that defaults it to true when the key
                // is absent.
                info.AddValue("_a669de1c51eee10353dd88283c5a2f0f", IsDeviceIconBoxLoadable, typeof(bool));

                // Written on every save, though the constructor treats it as optional together
                // with FWRevision.
                info.AddValue("_c08a68d7fceed861d3c8b2f35649d3b444de", MemorySize, typeof(DataNetBase.Defintions.MemorySizeInfo));
            }
            catch (Exception e)
            {
                WriteToLog("Exception when writing device info into stream = " + e.Message);
            }
        }
        #endregion
    }
}
