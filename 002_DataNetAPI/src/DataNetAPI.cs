/*
 * Models a receiver device with its network identity, a list of allowed loggers and a network
 * name, and saves and loads these through ISerializable keyed values. The Zigbee control methods
 * first check the device type, then check whether a Coordinator is attached, and only then pass
 * the call to that Coordinator and return its APIResult unchanged. For a substitute receiver,
 * FilterDeviceList looks through the device list in the shared settings for a non-substitute
 * receiver whose network is equal (same channel and both ID bytes) and uses that receiver's list.
 * The header builders assemble alarm and SMS text from settings, translations and the device's
 * name, serial number and time. CoordinatorExtraInformation holds the same network fields under
 * the same serialization keys, and the event args class carries six per-sensor sample lists.
 */
using AuxiliaryLibrary;
using AuxiliaryLibrary.Tools;
using DataNetBase;
using DataNetBase.Devices;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace DataNetAPI
{
    /// <summary>
    /// Adds network information, a logger filter list and a network name to DataNetDevice. The keys
    /// "DataNetNetworkInfo", "AllowedLoggerList" and "NetworkName" are written in GetObjectData and
    /// read back in the serialization constructor, so renaming a key on one side stops saved data
    /// from loading into that field.
    /// </summary>
    [Serializable]
    public class DataNetReceiverDevice : DataNetDevice, ISerializable
    {
        #region Constructor

        /// <summary>
        /// Starts as UnknownDevice bound to the given coordinator. It creates a default network
        /// info (channel 0, ID 0:0, unlocked), so DataNetNetworkInfo is not null when
        /// FilterDeviceList later compares networks.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        internal DataNetReceiverDevice(Coordinator MyCoordinator)
            : base(DeviceTypeEnum.UnknownDevice, MyCoordinator)
        {
            DataNetNetworkInfo = new DataNetNetworkInformation();
            DataNetAPI.DataNetDevice.WriteToLog(Translation.CreatingDataNetReceiverDevice);
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        internal DataNetReceiverDevice(SerializationInfo info, StreamingContext ctxt)
            : base(info, ctxt)
        {
            // The base constructor has already restored the common fields. If a key is missing,
            // GetValue throws and the error is only logged. Fields after the failing key keep
            // their initializers: for example, a missing "DataNetNetworkInfo" leaves
            // _AllowedLoggerList empty, _NetworkName as "" and _DataNetNetworkInfo null.
            try
            {
                DataNetNetworkInfo = (DataNetNetworkInformation)info.GetValue("DataNetNetworkInfo", typeof(DataNetNetworkInformation));
                _AllowedLoggerList = (List<uint>)info.GetValue("AllowedLoggerList", typeof(List<uint>));
                NetworkName = (string)info.GetValue("NetworkName", typeof(string));
            }
            catch (Exception ex)
            {
                DataNetAPI.DataNetDevice.WriteToLog(Translation.CreatingDataNetReceiverDevice2 + ex.Message);
            }
        }
        /// <summary>
        /// Passes a null coordinator. On an instance made this way, the Zigbee control methods
        /// return NotSupported or NotASubstituteReceiver and never reach a coordinator.
        /// </summary>
        public DataNetReceiverDevice()
            : base(DeviceTypeEnum.UnknownDevice, null)
        {
            DataNetNetworkInfo = new DataNetNetworkInformation();
            DataNetAPI.DataNetDevice.WriteToLog(Translation.CreatingDataNetReceiverDevice);
        }
        #endregion

        #region Fields
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        internal DataNetNetworkInformation _DataNetNetworkInfo;
        /// <summary>
        /// The loggers this receiver accepts. For a substitute receiver, FilterDeviceList normally
        /// returns another receiver's list instead, and this one is only the fallback.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        internal List<uint> _AllowedLoggerList = new List<uint>();

        /// <summary>
        /// Written into message headers only when SupportsNetworkName is true; otherwise the
        /// headers show "-".
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        internal string _NetworkName = "";

        /// <summary>
        /// Taken only by GetObjectData. Property reads and writes do not use it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        private object DataNetReceiverDeviceLock = new object();
        #endregion

        #region Methods

        public DataNetNetworkInformation DataNetNetworkInfo
        {
            get
            {
                return _DataNetNetworkInfo;
            }
            internal set
            {
                _DataNetNetworkInfo = value;
            }
        }
        public List<uint> FilterDeviceList
        {
            get
            {
                // A receiver that is not a substitute returns its own list directly. That can be
                // null if deserialization restored a null list, because null is only replaced on
                // the substitute path and in the setter.
                if (!IsSubstituteReceiver)
                {
                    return this._AllowedLoggerList;
                }
                //======================================================
                //this is a substitute receiver copy the filter list from the
                //receiver with the same network
                foreach (DataNetDevice DataNetDeviceInfo in SettingsFile.DataNetAPISettings.DataNetDeviceInfoList)
                {
                    if (DataNetDeviceInfo is DataNetReceiverDevice)
                    {
                        DataNetReceiverDevice tempReceiver = (DataNetReceiverDevice)DataNetDeviceInfo;
                        if (!tempReceiver.IsSubstituteReceiver)
                        {
                            // Uses DataNetNetworkInformation.Equals, which compares the channel
                            // and both ID bytes but ignores lock status and time. For example,
                            // 15:18:52 locked matches 15:18:52 unlocked.
                            if (DataNetNetworkInfo.Equals(tempReceiver.DataNetNetworkInfo))
                            {
                                // Returns the other receiver's live list, so a caller that adds to
                                // it changes that receiver's filter.
                                return tempReceiver._AllowedLoggerList;
                            }
                        }
                    }
                }
                // No matching receiver was found, so the substitute falls back to its own list,
                // creating an empty one if it is null.
                if (_AllowedLoggerList == null)
                {
                    _AllowedLoggerList = new List<uint>();
                }
                return _AllowedLoggerList;
                //======================================================
            }
            // Null is turned into an empty list, so later reads on the substitute path never see
            // null.
            set
            {
                _AllowedLoggerList = value;
                if (_AllowedLoggerList == null)
                {
                    _AllowedLoggerList = new List<uint>();
                }
            }
        }
        public string NetworkName { get { return _NetworkName; } internal set { _NetworkName = value; } }
        /// <summary>
        /// True only when the firmware version is strictly above 2.400. For example, 2.4 gives
        /// false and 2.41 gives true.
        /// </summary>
        public bool SupportsNetworkName { get { return FirmwareVersion > 2.400F; } }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        internal override string DeviceNameInformationStringForDB
        {
            get
            {
                // Coordinators and substitute receivers are identified in the database by the
                // network name and ID strings from the base class, joined by a space; every other
                // type uses the base text.
                if ((DeviceType == DeviceTypeEnum.ZigBeeCoordinator)
                   || (DeviceType == DeviceTypeEnum.SubstituteReceiver))
                {
                    return NetworkNameFullString + " " + NetworkIDFullString;
                }
                return base.DeviceNameInformationStringForDB;
            }
        }
        #region Creation
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        internal static DataNetReceiverDevice Create(DataNetDevice DataNetDeviceInfo)
        {
            try
            {
                // Builds the new receiver from the given device with Transformation.Merge and
                // passes any exception on to the caller.
                DataNetReceiverDevice CreatedDataNetDeviceInfo = AuxiliaryLibrary.Tools.Transformation
                    .Merge<DataNetReceiverDevice>(DataNetDeviceInfo);
                // The network info is then replaced with a fresh default, so the result always
                // starts at channel 0, ID 0:0 and unlocked, whatever Merge produced.
                CreatedDataNetDeviceInfo.DataNetNetworkInfo = new DataNetNetworkInformation();
                return CreatedDataNetDeviceInfo;

            }
            catch (Exception Ex)
            {
                throw Ex;
            }
        }
        #endregion

        #region Zigbee control methods
        public APIResult LockNetwork(bool Enable)
        {
            // The type check runs before the coordinator check, so a substitute receiver type gets
            // NotSupported, not NotASubstituteReceiver. The other three control methods use the
            // same order.
            if (this.DeviceType != DeviceTypeEnum.ZigBeeCoordinator)
            {
                return APIResult.NotSupported;
            }
            // When there is no coordinator, nothing is sent and this code is returned.
            if (this.MyCoordinator == null)
            {
                return APIResult.NotASubstituteReceiver;
            }
            // Passes Enable straight to the coordinator; the lock state stored in
            // DataNetNetworkInfo is not changed here.
            return this.MyCoordinator.LockUnlockNetwork(Enable);
        }
        public APIResult FormNewNetwork()
        {
            if (this.DeviceType != DeviceTypeEnum.ZigBeeCoordinator)
            {
                return APIResult.NotSupported;
            }
            if (this.MyCoordinator == null)
            {
                return APIResult.NotASubstituteReceiver;
            }
            // Same guards as LockNetwork; the result comes from the coordinator without any
            // change.
            return this.MyCoordinator.FormNewNetwork();
        }
        public APIResult RefreshNetwork()
        {
            if (this.DeviceType != DeviceTypeEnum.ZigBeeCoordinator)
            {
                return APIResult.NotSupported;
            }
            if (this.MyCoordinator == null)
            {
                return APIResult.NotASubstituteReceiver;
            }
            // Same guards as LockNetwork; the coordinator does the refresh and its result is
            // returned as is.
            return this.MyCoordinator.RefreshNetwork();
        }

        public APIResult SetExternalAlarmStatus(bool ExternalAlarmStatus)
        {
            if (this.DeviceType != DeviceTypeEnum.ZigBeeCoordinator)
            {
                return APIResult.NotSupported;
            }
            if (this.MyCoordinator == null)
            {
                return APIResult.NotASubstituteReceiver;
            }
            // Same guards as LockNetwork; the flag is passed through unchanged.
            return this.MyCoordinator.SetExternalAlarmStatus(ExternalAlarmStatus);
        }
        #endregion

        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        internal override string CreateMessageHeader(DateTime MessageTime,
            bool ShowAlarmString)
        {
            // Builds a multi-line header: the product name, the localized alarm label when
            // requested, a line break, then the network name for receivers or the logger name with
            // Comment for other devices, then the serial number and the message time.
            string MessageString = SettingsFile.BaseSettings.ProductName + "\n";

            if (ShowAlarmString)
            {
                MessageString += SettingsFile.BaseSettings.GetString(Translation.AlarmColon);
            }
            MessageString += Translation.NewLineString;

            if (this.IsReceiver)
            {
                if (SupportsNetworkName)
                {
                    // The network-name label is used directly from Translation, while the
                    // logger-name and serial labels go through GetString.
                    MessageString += Translation.NetworkName + ": " + NetworkName + Translation.NewLineString;
                }
                else
                {
                    MessageString += Translation.NetworkName + ": -" + Translation.NewLineString;
                }
            }
            else
            {
                // Label, ": ", then "\n", so the Comment appears on the line after its label; the
                // serial number below follows the same layout.
                MessageString +=
                    SettingsFile.BaseSettings.GetString(Translation.LoggerName)//"Logger Name"
                    + ": " + "\n" + this.Comment + Translation.NewLineString;
            }
            MessageString +=
                SettingsFile.BaseSettings.GetString(Translation.SLNumber)//"SL#"
                + ": " + "\n" + this.SerialNumber.ToString() + Translation.NewLineString;

            // The time is formatted with the DateTimeFormat from settings, so its layout changes
            // with that setting.
            MessageString += MessageTime.ToString(SettingsFile.BaseSettings.DateTimeFormat) + Translation.NewLineString;
            return MessageString;
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        internal override string CreateSMSMessageHeader(DateTime MessageTime)
        {
            // Builds a single-line SMS form separated by commas, for example "<product> <name
            // label>: Net1, <serial label>: 1234, <time>", with no line breaks.
            string MessageString = SettingsFile.BaseSettings.ProductName + " ";
            if (IsReceiver)
            {
                if (SupportsNetworkName)
                {
                    MessageString += Translation.NetworkName + ": " + NetworkName + ", ";
                }
                else
                {
                    MessageString += Translation.NetworkName + ": -" + ", ";
                }
            }
            else
            {
                // Non-receivers show only their Comment, with no label, to keep the SMS short.
                MessageString += this.Comment + ", ";
            }
            MessageString +=
                Translation.SLNumber
                + ": " + this.SerialNumber.ToString() + ", ";
            MessageString += MessageTime.ToString(SettingsFile.BaseSettings.DateTimeFormat);
            return MessageString;
        }

        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        internal override DeviceCapabilityList WhatCanDeviceDo()
        {
            // Starts from the base capability list and adds at most one entry.
            DeviceCapabilityList ReturnValue = base.WhatCanDeviceDo();
            if (!Offline)
            {
                if (ReceivedStatus)
                {
                    if (DeviceType == DeviceTypeEnum.ZigBeeCoordinator)
                    {
                        // Added only for an online ZigBeeCoordinator whose status has been
                        // received. The third argument is true when the firmware supports network
                        // names or production mode is on.
                        ReturnValue.Add(DeviceCapabilitiesEnum.SetReceiverNetworkName
                            , true, SupportsNetworkName || SettingsFile.BaseSettings.ProductionMode
                            , SettingsFile.BaseSettings.GetString(Translation.SetReceiverNetworkName));
                    }
                }
            }
            return ReturnValue;
        }

        /// <summary>
        /// Keeps the current serial number, so only the name changes. The coordinator method takes
        /// the device, then the serial number, then the name.
        /// </summary>
        public APIResult SetReceiverNetworkName(string NewNetworkName)
        {
            if (MyCoordinator == null)
            {
                //this must be a substitute receiver the coordinator is not available
                return APIResult.NotASubstituteReceiver;
            }
            return MyCoordinator.SetReceiverNetworkNameSerialNumber(
                            this, this.SerialNumber, NewNetworkName);
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        internal APIResult SetReceiverNetworkNameSerialNumber(string NewComment, uint NewSerialNumber)
        {
            if (MyCoordinator == null)
            {
                //this must be a substitute receiver the coordinator is not available
                return APIResult.NotASubstituteReceiver;
            }
            return MyCoordinator.SetReceiverNetworkNameSerialNumber(
                            this, NewSerialNumber, NewComment);
        }
        #endregion

        #region Serialization
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public override void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            // Holds the lock while the values are written, so two calls on the same device do not
            // write at the same time.
            lock (DataNetReceiverDeviceLock)
            {
                try
                {
                    // The base data is written first, and any exception is logged without being
                    // rethrown, so a failure can leave the info only partly filled.
                    base.GetObjectData(info, ctxt);
                    info.AddValue("DataNetNetworkInfo", DataNetNetworkInfo, typeof(DataNetNetworkInformation));
                    // Saves the raw _AllowedLoggerList, not FilterDeviceList, so a substitute
                    // receiver stores its own list rather than the one it borrows.
                    info.AddValue("AllowedLoggerList", _AllowedLoggerList, typeof(List<uint>));
                    info.AddValue("NetworkName", NetworkName, typeof(string));
                }
                catch (Exception ex)
                {
                    DataNetAPI.DataNetDevice.WriteToLog(Translation.ErrorSavingDeviceDataString + ex.Message);
                }
            }
        }
        #endregion
    }

    [Serializable]
    public class DataNetNetworkInformation : ISerializable
    {
        #region Constructor
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        internal DataNetNetworkInformation()
        {
            this._NetworkChannel = 0x00;
            this._NetworkID[0] = 0x00;
            this._NetworkID[1] = 0x00;
            this._NetworkLockStatus = false;
            // MinValue means the lock state has not changed since the object was created.
            this._TimeOfLockUnlockChange = DateTime.MinValue;
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public DataNetNetworkInformation(SerializationInfo info, StreamingContext ctxt)
        {
            // A missing key is logged, and the fields after it keep their initializers. Because
            // the stored array replaces _NetworkID, its length comes from the saved data.
            try
            {
                _NetworkChannel = (byte)info.GetValue("NetworkChannel", typeof(byte));
                _NetworkID = (byte[])info.GetValue("NetworkID", typeof(byte[]));
                _NetworkLockStatus = (bool)info.GetValue("NetworkLockStatus", typeof(bool));
                _TimeOfLockUnlockChange = (DateTime)info.GetValue("TimeOfLockUnlockChange", typeof(DateTime));
            }
            catch (Exception ex)
            {
                DataNetAPI.DataNetDevice.WriteToLog(Translation.CreatingRegisteredData + ex.Message);
            }
        }
        #endregion

        #region Fields
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        internal byte _NetworkChannel;
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        internal bool _NetworkLockStatus;
        /// <summary>
        /// Equals, NetworkString and SetNetworkParameters read indexes 0 and 1, so the array needs
        /// at least two bytes.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        internal byte[] _NetworkID = new byte[2];
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        internal DateTime _TimeOfLockUnlockChange = DateTime.MinValue;
        #endregion

        #region Properties
        public byte NetworkChannel { get { return _NetworkChannel; } internal set { _NetworkChannel = value; } }
        public string NetworkString
        {
            get
            {
                // Shows the channel and both ID bytes in decimal, for example channel 15 with ID
                // {0x12,0x34} gives "15:18:52".
                string ReturnString = NetworkChannel + ":" + this._NetworkID[0] + ":" + this._NetworkID[1];
                if (SettingsFile.BaseSettings.ProductionMode)
                {
                    // In production mode the ID is also appended as hex with the dashes removed,
                    // giving "15:18:52 (1234)".
                    ReturnString = ReturnString + " (" + BitConverter.ToString(this._NetworkID).Replace("-", "") + ")";
                }
                return ReturnString;
            }
        }
        /// <summary>
        /// This property is true if the network is currently locked or false if it is currently unlocked.
        /// If the network is locked then any other Zigbee device that attempts to join the network will not be allowed
        /// and the device will fail to associate.
        /// </summary>
        public bool NetworkLockStatus
        {
            get { return _NetworkLockStatus; }
            internal set
            {
                // The timestamp is updated with local time only when the value really changes, so
                // setting the same state again keeps the old time.
                if (_NetworkLockStatus != value)
                {
                    _NetworkLockStatus = value;
                    _TimeOfLockUnlockChange = System.DateTime.Now;
                }
            }
        }
        /// <summary>
        /// Gets the time and date of the last change in the network lock status.
        /// </summary>
        public DateTime TimeOfLockUnlockChange { get { return _TimeOfLockUnlockChange; } }
        #endregion

        #region Methods
        /// <summary>
        /// Two objects are equal when the channel and both ID bytes match; lock status and change
        /// time are ignored.
        /// </summary>
        public override bool Equals(object oObject)
        {
            if (!(oObject is DataNetNetworkInformation))
            {
                return false;
            }
            DataNetNetworkInformation DataNetNetworkInformationObject = (DataNetNetworkInformation)oObject;
            if (this._NetworkChannel != DataNetNetworkInformationObject._NetworkChannel)
            {
                return false;
            }
            if (this._NetworkID[0] != DataNetNetworkInformationObject._NetworkID[0])
            {
                return false;
            }
            if (this._NetworkID[1] != DataNetNetworkInformationObject._NetworkID[1])
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Returns true only if the channel or either ID byte changed. A change in the lock state
        /// alone returns false, but it still updates NetworkLockStatus and its timestamp.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        internal bool SetNetworkParameters(byte TempNetworkChannel, byte NetworkIDByte1, byte NetworkIDByte2, bool TempNetworkIsLocked)
        {
            // The comparison runs before the assignments below, so it compares the old values with
            // the new ones.
            bool ReturnValue = (this.NetworkChannel != TempNetworkChannel) ||
                (this._NetworkID[0] != NetworkIDByte1) || (this._NetworkID[1] != NetworkIDByte2);
            this.NetworkChannel = TempNetworkChannel;
            this._NetworkID[0] = NetworkIDByte1;
            this._NetworkID[1] = NetworkIDByte2;
            this.NetworkLockStatus = TempNetworkIsLocked;
            return ReturnValue;
        }
        #endregion

        #region Serialization
        /// <summary>
        /// Called after deserialization completes; the body is empty, so it changes nothing.
        /// </summary>
        [OnDeserialized]
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public void OnDeserialization(StreamingContext ctxt)
        {
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            // Uses the same four keys the serialization constructor reads; an exception is logged
            // and not rethrown.
            try
            {
                info.AddValue("NetworkChannel", _NetworkChannel, typeof(byte));
                info.AddValue("NetworkID", _NetworkID, typeof(byte[]));
                info.AddValue("NetworkLockStatus", _NetworkLockStatus, typeof(bool));
                info.AddValue("TimeOfLockUnlockChange", _TimeOfLockUnlockChange, typeof(DateTime));
            }
            catch (Exception ex)
            {
                DataNetAPI.DataNetDevice.WriteToLog("Error Saving Registered Data: " + ex.Message);
            }
        }
        #endregion
    }

    /// <summary>
    /// One sensor reading: its time and its value.
    /// </summary>
    public struct SampleInfo
    {
        #region Constructor
        public SampleInfo(DateTime SampleTime, float SampleValue)
        {
            this.SampleTime = SampleTime;
            this.SampleValue = SampleValue;
        }

        #endregion

        #region Fields
        /// <summary>
        /// The Sample time.
        /// </summary>
        public DateTime SampleTime;
        /// <summary>
        /// The Sample Value.
        /// </summary>
        public float SampleValue;
        #endregion
    }

    /// <summary>
    /// Public class used by DataNetAPI to pass parameters to subscribers when events are raised.<br />
    /// Please see the appropriate class/method documentation for appropriate values to ue with this class.
    /// </summary>
    public class DataNetDeviceDataEventArgs : DataNetDeviceEventArgs
    {
        #region Constructor
        /// <summary>
        /// The field initializer creates the six-slot array, and this loop fills every slot with an
        /// empty list. Handlers can then add samples for sensor indexes 0 to 5 without null checks.
        /// </summary>
        public DataNetDeviceDataEventArgs(DataNetDevice DataNetDeviceInfo) : base(DataNetDeviceInfo)
        {
            for (int Index = 0; Index < 6; Index++)
            {
                SensorsDataArray[Index] = new List<SampleInfo>();
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// One list of samples per sensor; index 6 or higher is out of range.
        /// </summary>
        public List<SampleInfo>[] SensorsDataArray = new List<SampleInfo>[6];
        #endregion
    }
    /// <summary>
    /// This class is a private class used internally by DataNetAPI to save extra information
    /// that is not just the device information. This is stored as an extra object within
    /// the devices information.
    /// </summary>
    [Serializable]
    [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
    internal class CoordinatorExtraInformation : ISerializable
    {
        #region Constructor
        /// <summary>
        /// Only the two ID bytes are set here; the channel starts at 0 and the lock state at false
        /// from their defaults.
        /// </summary>
        public CoordinatorExtraInformation()
        {
            this._NetworkID[0] = 0x00;
            this._NetworkID[1] = 0x00;
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public CoordinatorExtraInformation(SerializationInfo info, StreamingContext ctxt)
        {
            // Reads the same four keys as DataNetNetworkInformation. A failure is logged, and the
            // remaining fields keep their initializers.
            try
            {
                _NetworkChannel = (byte)info.GetValue("NetworkChannel", typeof(byte));
                _NetworkID = (byte[])info.GetValue("NetworkID", typeof(byte[]));
                _NetworkLockStatus = (bool)info.GetValue("NetworkLockStatus", typeof(bool));
                _TimeOfLockUnlockChange = (DateTime)info.GetValue("TimeOfLockUnlockChange", typeof(DateTime));
            }
            catch (Exception ex)
            {
                DataNetAPI.DataNetDevice.WriteToLog("Error Loading Extra coordinator information. : " + ex.Message);
            }
        }
        #endregion

        #region Fields
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        internal byte _NetworkChannel;
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        internal bool _NetworkLockStatus;
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        internal byte[] _NetworkID = new byte[2];
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        internal DateTime _TimeOfLockUnlockChange = DateTime.MinValue;
        #endregion

        #region Properties
        public byte NetworkChannel { get { return _NetworkChannel; } internal set { _NetworkChannel = value; } }
        public string NetworkString
        {
            get
            {
                // Same layout as DataNetNetworkInformation.NetworkString, but without the hex
                // suffix used in production mode.
                string ReturnString = NetworkChannel + ":" + this._NetworkID[0] + ":" + this._NetworkID[1];
                return ReturnString;
            }
        }

        /// <summary>
        /// This property is true if the network is currently locked or false if it is currently unlocked.
        /// If the network is locked then any other Zigbee device that attempts to join the network will not be allowed
        /// and the device will fail to associate.
        /// </summary>
        public bool NetworkLockStatus
        {
            get { return _NetworkLockStatus; }
            internal set
            {
                // As in DataNetNetworkInformation, the timestamp changes only when the lock state
                // actually changes.
                if (_NetworkLockStatus != value)
                {
                    _NetworkLockStatus = value;
                    _TimeOfLockUnlockChange = System.DateTime.Now;
                }
            }
        }
        /// <summary>
        /// Gets the time and date of the last change in the network lock status.
        /// </summary>
        public DateTime TimeOfLockUnlockChange { get { return _TimeOfLockUnlockChange; } }
        #endregion

        #region Methods
        public bool SetNetworkParameters(byte NetworkChannel, byte NetworkIDByte1, byte NetworkIDByte2, bool NetworkIsLocked)
        {
            // The NetworkChannel parameter hides the property, so this.NetworkChannel is needed to
            // reach the stored channel. The result is true only when the channel or an ID byte
            // differs.
            bool ReturnValue = (this.NetworkChannel != NetworkChannel) ||
                (this._NetworkID[0] != NetworkIDByte1) || (this._NetworkID[1] != NetworkIDByte2);
            this.NetworkChannel = NetworkChannel;
            this._NetworkID[0] = NetworkIDByte1;
            this._NetworkID[1] = NetworkIDByte2;
            this.NetworkLockStatus = NetworkIsLocked;
            return ReturnValue;
        }
        #endregion

        #region Serialization

        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        [OnDeserialized]
        public void OnDeserialization(StreamingContext ctxt)
        {
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            try
            {
                // These keys must match the serialization constructor above, or the fields will
                // not load back.
                info.AddValue("NetworkChannel", _NetworkChannel, typeof(byte));
                info.AddValue("NetworkID", _NetworkID, typeof(byte[]));
                info.AddValue("NetworkLockStatus", _NetworkLockStatus, typeof(bool));
                info.AddValue("TimeOfLockUnlockChange", _TimeOfLockUnlockChange, typeof(DateTime));
            }
            catch (Exception ex)
            {
                DataNetAPI.DataNetDevice.WriteToLog("Error Saving Coordinator Extra Information: " + ex.Message);
            }
        }
        #endregion
    }
}
