/*
 * Stands in for a Bluetooth-connected logger inside the EC850_16Bit device hierarchy, keeping the
 * Bluetooth address in btAddress and the inherited UID equal at all times. The constructor, every
 * Initialize path and deserialization copy one into the other, and the Initialize paths also
 * install no-op alarm handlers before anything can raise them. Menu state comes from
 * WhatCanDeviceDo, which reads the inherited Offline, Downloading, UpdatingFirmware and Running
 * flags. Many base operations return fixed results here, such as Success or None, or throw
 * NotSupportedException; a few forward to opcode Run calls. Removal goes through RequestLeave or
 * TurnOff, and TurnOff stops the device before it removes it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

using DataNetBase.Settings;
using DataNetBase.Forms;
using DataNetBase.Defintions;
using DataNetBase.Devices;
using DataNetBase;
using DataNetBase.Sensors;

using DorbeRio.Settings;
using DorbeRio.OpCodes;
using DorbeRio.Devices;
using DorbeRio.SetupInformation;
using DorbeRio.Sensors;
using DorbeRio.Devices.SubTypes;

using AuxiliaryLibrary;

using System.Drawing.Drawing2D;
using System.Runtime.Serialization;

namespace DorbeRio.Devices
{
    /// <summary>
    /// Serialization relies on the SerializationInfo constructor and the OnDeserialized hook
    /// together. This class writes nothing extra to the stream, so the hook rebuilds btAddress from
    /// UID.
    /// </summary>
    public class BluetoothLogger :  EC850_16Bit,ISerializable, IDisposable
    {
        public delegate void ApoptoseDelegate(BluetoothLogger Device);
       

        /// <summary>
        /// Should be set when device enters the handling circle
        /// for example only AutoDownloadHandler should set it for download handling
        /// </summary>
        private bool _Downloading;
        /// <summary>
        /// Always holds the same string as UID. The address constructor, InitializeDevice, both
        /// protected Initialize overloads and OnDeserialization each copy UID into it.
        /// </summary>
        public string btAddress;
        /// <summary>
        /// Only the BluetoothConnected property reads or writes this flag here; the address
        /// constructor resets it to false.
        /// </summary>
        private bool _btConnected = false;

        #region Properties

        public bool BluetoothConnected
        {
            get
            {
                return _btConnected;
            }
            set
            {
                _btConnected = value;
            }
 
        }

        /// <summary>
        /// Returning false here lets setup pages such as the BT06 Properties page hide their
        /// averaging controls.
        /// </summary>
        public override bool SupportsAveraging
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// minimum firmware version for Boomerang mode
        /// </summary>
        public override Version MinimumFirmwareForBoomerang
        {
            get
            {
                throw new NotSupportedException();
            }
        }


        /// <summary>
        /// UID has to be set first, by the address constructor or by deserialization, or this
        /// throws. It then forwards to the protected overload, which copies UID into btAddress
        /// again.
        /// </summary>
        public override void Initialize(SetDeviceDelegate SetDeviceMethod, Coordinator ParentCoordinator)
        {
            if (UID == null)
                throw new InvalidOperationException("Unable to initialize empty object");

            Initialize(UID, SetDeviceMethod, ParentCoordinator);
        }

     

        public override ProtocolTypeEnum Protocol { get { return ProtocolTypeEnum.None; } }

        public override Version ThresholdOldestFW { get { throw new NotSupportedException(); } }
        public override Type GetOpCodeListClass { get { return typeof(DorbeRio.OpCodes.ML1.OpCodeList); } }
        /// <summary>
        /// Builds a new two-entry array on every read, so the caller owns the array it gets. The
        /// entries are 32K with 8000 and 128K with 32000.
        /// </summary>
        public override MemorySizeInfo[] AvailableMemorySizes { get { List<MemorySizeInfo> lst = new List<MemorySizeInfo>(); lst.Add(new MemorySizeInfo(MemorySizeEnum.Size32K, MemorySizeEnum.Size32K.ToString(), 8000)); lst.Add(new MemorySizeInfo(MemorySizeEnum.Size128K, MemorySizeEnum.Size128K.ToString(), 32000)); return lst.ToArray(); } }
        #endregion

        #region Creator Functions

        static BluetoothLogger()
        {
        }

        public BluetoothLogger()
        {
            // A Bluetooth address is required, so a logger has to be built with the string
            // constructor or by deserialization.
            throw new NotSupportedException();
        }

        /// <summary>
        /// The address becomes both btAddress and UID, so a device is identified by its Bluetooth
        /// address.
        /// </summary>
        public BluetoothLogger(string abtAddress)
        {
            _btConnected = false;
            btAddress = abtAddress;
            UID = btAddress;
            IsDeviceIconBoxLoadable = true;
        }

        /// <summary>
        /// Installs empty delegates when nothing is subscribed, so later invocations of the alarm
        /// events always have a target.
        /// </summary>
        protected override void InitializeDevice(string UID)
        {
            IsDeviceIconBoxLoadable = true;
            btAddress = UID;
            if (SensorAlarmStatusChanged == null)
                SensorAlarmStatusChanged = new SensorAlarmStatusChangedEventHandler(delegate { });
            if (DeviceAlarmStatusChanged == null)
                DeviceAlarmStatusChanged = new DeviceAlarmStatusChangedEventHandler(delegate { });
        }

        /// <summary>
        /// Uses the same no-op handler setup as InitializeDevice, then makes UID and btAddress
        /// match.
        /// </summary>
        protected override void Initialize(string UID, SetDeviceDelegate SetDeviceMethod, Coordinator ParentCoordinator)
        {
            if (SensorAlarmStatusChanged == null)
                SensorAlarmStatusChanged = new SensorAlarmStatusChangedEventHandler(delegate { });
            if (DeviceAlarmStatusChanged == null)
                DeviceAlarmStatusChanged = new DeviceAlarmStatusChangedEventHandler(delegate { });

            this.UID = UID;
            btAddress = UID;
        }

        /// <summary>
        /// Only sets the identity; unlike the other overload, it leaves the alarm event handlers
        /// unchanged.
        /// </summary>
        protected override void Initialize(string UID, DorbeRio.OpCodes.SendDelegate SendMethod, Coordinator ParentCoordinator, DorbeRio.Settings.ProtocolTypeEnum ProtocolType)
        {
            this.UID = UID;
            btAddress = UID;
        }

        public BluetoothLogger(SerializationInfo info, StreamingContext ctxt)
            : base(info, ctxt)
        {
        }

        #endregion

        #region ISerializable Members

        /// <summary>
        /// Only the base fields are written, so btAddress is not stored and has to be rebuilt after
        /// loading.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            base.GetObjectData(info, ctxt);
        }

        /// <summary>
        /// Runs after deserialization is complete, once UID has been restored by the base
        /// constructor.
        /// </summary>
        [System.Runtime.Serialization.OnDeserialized()]
        public void OnDeserialization(StreamingContext ctxt)
        {        
            btAddress = UID;
        }

        #endregion

        #region GenericDevice Members

        protected override APIResult DefaultSetup()
        {
            throw new NotImplementedException();
        }

        protected override void OpenMultiSetupDialog(DeviceList<GenericDevice> DeviceInfoList, GenericDevice ClickedDevice)
        {
        }

        protected override void CustomInitialization()
        {
        }

        internal override SensorInformation GetBySensorType(ExternalSensorTypeEnum value)
        {
            throw new NotImplementedException();
        }
    
        /// <summary>
        /// Runs the Setup opcode and reports Success no matter what that call does.
        /// </summary>
        public override APIResult AutoSetup(bool Autorun, bool RunAfterSetup, SensorInformation sensorInformation)
        {
            OpCodes.Setup.Run();
            return APIResult.Success;
        }

        internal override bool IsDownloading()
        {
            return false;
        }

        public override OpCodeList LoadSetupFile(string FileName)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Leaving the network is treated as removing the device.
        /// </summary>
        internal override APIResult RequestLeave()
        {
            return Remove();
        }

        /// <summary>
        /// A double-click on the icon raises a Download menu command, but only when something is
        /// subscribed to DeviceMenuEvent.
        /// </summary>
        internal override void DeviceIconDoubleClick()
        {
            if (DeviceManagerClient.DeviceMenuEvent != null)
                DeviceManagerClient.DeviceMenuEvent(this, new DeviceMenuEventArgs(this, MenuCommandEnum.Download));
        }

        internal override bool LegalSetup()
        {
            throw new NotSupportedException();
        }

        internal override bool LoadCalibration(CalibrationParameterList CalibrationParametersArray)
        {
            throw new NotSupportedException();
        }

        protected override APIResult AuxCancelDownload()
        {
            return APIResult.Success; 
        }

        #endregion

        #region Abstract MicroXDevice Members

        internal override string GetDeviceTypeName()
        {
            return DeviceTypeName;
        }
        

        internal override bool CanGenerateReport()
        {
            return true;
        }

        internal override bool BatteryAlarmCapable()
        {
            return false;
        }

        internal override bool ConnectivityAlarmCapable()
        {
            return false;
        }

        internal override bool ShowBatteryLevelInReport()
        {
            return true;
        }

        internal override bool ShowFirmwareVersionInReport()
        {
            return true;
            
        }

        internal override bool ShowLeftNetworkInReport()
        {
            return false;
        }

        internal override bool ShowOnSensorView()
        {
            return true;
        }

        internal override bool ShowOnReports()
        {
            return true;
        }

        public override APIResult DownloadAll()
        {
            return APIResult.Success;
        }

        internal override void LoadDeviceConfiguration()
        {

        }

        /// <summary>
        /// The offline branch offers only delete-from-database and right-click. Online, every menu
        /// item is listed, and the third argument sets whether it is enabled. Example: Running true
        /// and Downloading false enables Stop, Remove and Download (when no firmware update is
        /// running) and disables Setup and TurnOff.
        /// </summary>
        internal override DeviceCapabilityList WhatCanDeviceDo()
        {
            DeviceCapabilityList WhatCan = new DeviceCapabilityList();

            if (Offline)
            {
                WhatCan.Add(DeviceCapabilitiesEnum.DeleteFromDB);
                WhatCan.Add(DeviceCapabilitiesEnum.RightClick, true, true);
            }
            else
            {
                WhatCan.Add(DeviceCapabilitiesEnum.LeftClick);
                
                // Download and DownloadAbort are mutually exclusive: exactly one of them is
                // enabled, depending on Downloading.
                WhatCan.Add(DeviceCapabilitiesEnum.Menu_Download, true, !Downloading && !UpdatingFirmware);
                WhatCan.Add(DeviceCapabilitiesEnum.Menu_DownloadAbort, true, Downloading);
                WhatCan.Add(DeviceCapabilitiesEnum.Menu_DetailedProperties, true, !Downloading && !UpdatingFirmware);
                WhatCan.Add(DeviceCapabilitiesEnum.Menu_Stop, true, Running && !Downloading);
                WhatCan.Add(DeviceCapabilitiesEnum.Menu_Setup, true, !Downloading && !UpdatingFirmware && !Running);
                WhatCan.Add(DeviceCapabilitiesEnum.Menu_TurnOff, true, !Downloading && !Running && !UpdatingFirmware);
                WhatCan.Add(DeviceCapabilitiesEnum.Menu_Remove, true, !Running && !UpdatingFirmware);
            }

            return WhatCan;
        }
        internal override void Log(string str)
        {
            // Each log line is prefixed with the type name and the serial number in brackets, for
            // example "Name [1234]: message".
            DorbeRio.Devices.MicroXDevice.WriteToLog(DeviceTypeName + " [" + SerialNumber.ToString() + "]: " + str);
        }

        internal override void Log(Exception e)
        {
            // Only the exception message is logged; the stack trace is dropped.
            Log(e.Message);
        }
        #endregion

        public override bool AlarmStatus
        {
            get
            {
                return base.AlarmStatus;
            }
            internal set
            {
                // Changes take effect only while Ready and when the value really differs. Setting
                // the same value again raises no event and does not touch the sensors.
                if (Ready)
                    if (!base.AlarmStatus.Equals(value))
                    {
                        base.AlarmStatus = value;
                        // Turning the device alarm off disables the alarm on every sensor in
                        // SensorInfoList. Turning it on leaves the sensors' states as they are.
                        if (!value)
                        {
                            foreach(SensorInformation sensor in SensorInfoList)
                            {
                                sensor.AlarmStatus = AlarmStatusEnum.Disabled;
                            }
                        }                            
                        UpdateImage();
                        // The image is updated before listeners are told, so handlers see the new
                        // state.
                        if(DeviceAlarmStatusChanged != null)
                            DeviceAlarmStatusChanged(this, value);
                    }                   
            }
        }

        internal override APIResult Reset(bool DoOnlyIfLogger)
        {
            // Resetting needs a Yes in the dialog; any other answer returns Success without
            // calling Reset().
            if (MessageBox.Show("Are you sure you wish to reset unit?", "Unit Reset", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                return Reset();

            return APIResult.Success;
        }

        public override Version FullFirmwareVersion
        {
          get
            {
                // The firmware number is split into major and minor parts. Example: 1.25 gives
                // fwRev about 0.25, then 0.251, and (int)(0.251*100) gives 25, so the result is
                // Version(AssemblyVersion, 1, 25, FWRevision).
                AuxiliaryLibrary.MathLib.IntegerFraction version = new AuxiliaryLibrary.MathLib.IntegerFraction(base.FirmwareVersion);
                float fwRev = base.FirmwareVersion - (int)base.FirmwareVersion;
                // adding 0.001 to deal with version 1.0 returning .99999 !
                fwRev += 0.001F;
                
                return new Version(
                    (int)base.AssemblyVersion,
                    (int)base.FirmwareVersion,
                    (int)(fwRev*100),
                    (int)FWRevision
                );
            }
        }

        
        internal override int TreeViewImageIndex
        {
            get { return TreeViewImageKey.Key; }
        }

        public static ImageKey TreeViewImageKey
        {
            get 
            { 
                // A new ImageKey and a new bitmap are built on every read, including each read of
                // TreeViewImageIndex.
                return new ImageKey(
                    (int)DeviceTypes.Enums.MicroLite,
                    Properties.Resources.BluLiteTreeView.ToBitmap()); 
            }
        }

        internal override void HandleSoftwareCrash()
        {
        }

        #region Physical specifications
        /// <summary>
        /// Unlike most members here, this property is virtual rather than an override. It stores
        /// the value in the inherited _DeviceType field.
        /// </summary>
        virtual public DeviceTypes.Enums DeviceType
        {
            get { return _DeviceType; }
            set { _DeviceType = value; }
        }
        #endregion

        public override APIResult CallDevice()
        {
            throw new NotSupportedException();
        }

        internal override string QueueProgressString
        {
            get
            {
                // Appends a percent sign to the raw queue progress, for example 42 becomes "42%".
                return QueueProgress.ToString() + "%";
            }
        }

        internal override bool IsDeviceIconBoxLoadable
        {
            get
            {
                // The icon box can be loaded while online, or while offline when the flag is set.
                // Both constructor paths set the flag to true.
                return 
                    _IsDeviceIconBoxLoadable 
                    || !Offline;
            }
            set { _IsDeviceIconBoxLoadable = value; }
        }

        internal override Byte GetMaximumNumberOfSensors()
        {
            return 0;
        }

        internal override bool DebugCommand(Byte DebugOpCodeByte, string DebugCommandParametersString)
        {
            throw new NotSupportedException();
        }

        public override APIResult EraseEprom()
        {
            return APIResult.None;
        }

        public override APIResult ResetCalibration()
        {
            return APIResult.None;
        }

        public override APIResult SetDFU()
        {
            return APIResult.None;
        }

        internal override DeviceCapabilityList WhatCanDeviceDo(bool multiDevice)
        {
            // Starts from the single-device capabilities and only changes the Enabled flags of
            // entries that are already present.
            DeviceCapabilityList WhatCan = WhatCanDeviceDo();
            if (multiDevice)
            {
                // In multi-device mode, Setup and Stop stay enabled even when this device's own
                // state would disable them, so a batch action can include it.
                if (WhatCan.Contains(DeviceCapabilitiesEnum.Menu_Setup))
                    WhatCan[DeviceCapabilitiesEnum.Menu_Setup].Enabled = true;
                if (WhatCan.Contains(DeviceCapabilitiesEnum.Menu_Stop))
                    WhatCan[DeviceCapabilitiesEnum.Menu_Stop].Enabled = true;
            }
            return WhatCan;
        }

        internal override bool IsAlarmNotificationEnabled()
        {
            // Alarm notifications are off only for the MicroLite1 type when the settings mark a
            // Jalneria version.
            if (DorbeRio.Settings.SettingsFile.BaseSettings.JalneriaVersion && DeviceType == DeviceTypes.Enums.MicroLite1)
                return false;
            else
                return true;
        }

        public override APIResult TurnOff()
        {
           // Goes to the internal overload, which stops the device and then removes it.
           return TurnOff(false);
        }

        public override string SerialNumberString
        {
            get
            {
                // Pads the serial number to at least eight digits, for example 1234 becomes
                // "00001234". Longer numbers are left as they are.
                return SerialNumber.ToString().PadLeft(8, '0');
            }
        }

        internal override bool SupportsMultipleSetupInfos
        {
            get { return false; }
        }

        internal override void SaveDeviceConfiguration()
        {
        }

        internal override void OpenCalibrationDialog()
        {

        }

        internal override bool Save(DateTime FileDate, string ErrorString, bool DataFile)
        {
            // Uses this class as the type argument so the base generic save works with
            // BluetoothLogger.
            return base.Save<BluetoothLogger>(FileDate, ErrorString, DataFile);
        }

        internal override void PopulateSensorInfo()
        {
            throw new NotImplementedException();

        }

        internal override TimeSpan CalculateRecordingTime()
        {
            // The largest possible TimeSpan is returned no matter what the setup or memory size
            // is.
            TimeSpan dt = TimeSpan.MaxValue;

            return dt; 
        }

        /// <summary>
        /// Save critical data as device level calibration.
        /// for example: MicroLiteDevice should save NTC temperature calibration and CO2 calibration
        /// </summary>
        /// <returns></returns>
        internal override bool SaveCalibrationInformationAsFactoryDefault()
        {
            return false;
        }

        internal override void UpdateImage()
        {
        }


        internal override GenericDeviceSetupInformation CreateSetupInformationInstance()
        {
            // Setup information for this device always uses the Bluetooth-specific type, tied to
            // this instance.
            return new BluetoothSetupInformation(this);
        }

        public override APIResult ResetAlarm()
        {
            // Resetting the alarm is reported as a failed setup send, not as success.
            return APIResult.SavedSetupSendFailed;
        }

        internal override void StartInitialSetupWizard()
        {
        }

        public override APIResult Run()
        {
            return APIResult.Success;
        }

        public override APIResult Stop()
        {
            return APIResult.Success;
        }

        public override APIResult Stop(bool DownloadUnsentData)
        {
            return APIResult.Success;
        }

        internal override APIResult Download()
        {
            return APIResult.Success;
        }

        public override MemorySizeInfo MemorySize
        {
            get { return memorySize; }
            protected set { memorySize = value; }
        }

        public override APIResult Reset()
        {
            throw new NotSupportedException();
        }

        internal override void SetFirmwareAutoUpdateMode(bool EnableAutoUpdate)
        {
        }

        internal override APIResult TurnOff(bool DoOnlyIfLogger)
        {
            // The device is removed only when Stop(false) reports Success; any other result
            // becomes UnknownError and the device stays.
            if (Stop(false) == APIResult.Success)
                return Remove();
            else
                return APIResult.UnknownError;
        }


        internal override void UpdateIconState()
        {
            // Goes through UpdateImage, which does nothing in this class.
            UpdateImage();
        }

        internal override bool AddOrCancelUpdateFirmware(bool AddUpdate)
        {
            return true;
        }

        internal override bool UploadFirmware(bool SilentMode)
        {
            return false;
        }

        internal override void OpenSetupDialog()
        {
            // Both flags of the two-argument overload are passed as false.
            OpenSetupDialog(false, false);
        }

        protected override DataNetBase.Devices.APIResult DefaultSetup(DataNetBase.Sensors.SensorInformation SensorInfo)
        {
            throw new NotImplementedException();
        }

        internal override GenericLogger LoadDataFromTo(DateTime StartDateTime, DateTime EndDateTime)
        {
            // Uses this class as the type argument so the base generic loader returns data for a
            // BluetoothLogger.
            return base.LoadDataFromTo<BluetoothLogger>(StartDateTime,EndDateTime);
        }

        public override APIResult DownloadTimeStamps()
        {
            throw new NotSupportedException();
        }

        internal override SensorTypeEnum ConvertFromLocalSensorTypeEnum(ExternalSensorTypeEnum SensorType)
        {
            throw new NotSupportedException();
        }

        #region Calibration
        protected override DataNetBase.Devices.APIResult CreateCalibrationCommands(DataNetBase.CalibrationParameters calibrationParameterInfo, bool run, System.Windows.Forms.Form parent, DataNetBase.Forms.ProcessingRequestMessages msgs)
        {
            throw new NotImplementedException();
        }

        protected override APIResult UpdateCalibration()
        {
            return APIResult.Success;
        }

        public override APIResult RestoreFactoryDefaultCalibrationData()
        {
            return APIResult.Success;
        }


        public override APIResult GetCalibration()
        {
            // Runs the GetCalibration opcode and reports Success no matter what that call does.
            OpCodes.GetCalibration.Run();
            return APIResult.Success;
        }


        public override APIResult SetCalibration(System.Windows.Forms.Form parent, DataNetBase.Forms.ProcessingRequestMessages msgs)
        {
            return APIResult.Success;
        }

        public override APIResult GetDefaultCalibrationMode()
        {
            throw new NotImplementedException();
        }

        public override APIResult SetDefaultCalibrationMode(bool enabled)
        {
            throw new NotImplementedException();
        }
        #endregion



        #region Firmware Update
        internal override string[] FirmwareUpdateCenterStringCollection
        {
            get 
            {
                // An empty array means there are no firmware update center entries for this
                // device.
                string[] temp = new String[0];
                return temp;
            }
        }

        public override APIResult FirmwareUpload()
        {
            // Starts the FirmwareUpload opcode and reports Success straight away.
            OpCodes.FirmwareUpload.Run();
            return APIResult.Success;
        }

        internal override string FirmwareDeviceName
        {
            get { return ""; }
        }
        #endregion

        internal override bool CanDeviceSaveData()
        {
            return true;
        }

        internal override Size GetDeviceBoxSize()
        {
            // The icon box is square, with GenericDevice.IconBoxSize on both sides.
            return new Size(GenericDevice.IconBoxSize, GenericDevice.IconBoxSize);
        }

        internal override bool IsSetupEnabled()
        {
            return true;
        }

        internal override string CreateStringInfoWithData(bool ForCalibration)
        {
            // ForCalibration is not used; the text is the same for both kinds of call.
            string str = "Bluetooth device " + btAddress;

            return str;
        }

        public override MicroXDevice.UnitFunctionalityEnum[] UnitFunctionalities
        {
            get
            {
                // Lists three or four modes: CyclicRun, TestMode only in production mode, then
                // PushToRun and TimerRun.
                List<MicroXDevice.UnitFunctionalityEnum> lst = new List<MicroXDevice.UnitFunctionalityEnum>();
                //logging mode:
                lst.Add(MicroXDevice.UnitFunctionalityEnum.CyclicRun);
                if (DorbeRio.Settings.SettingsFile.BaseSettings.ProductionMode)
                    lst.Add(MicroXDevice.UnitFunctionalityEnum.TestMode);
                //starting mode:
                lst.Add(MicroXDevice.UnitFunctionalityEnum.PushToRun);
                lst.Add(MicroXDevice.UnitFunctionalityEnum.TimerRun);

                return lst.ToArray();
            }
        }

        protected override APIResult RunStarted(OpCodeInvokerArgs args)
        {
            return APIResult.Success;
        }

        protected override void StartAutoFirmwareUpload(bool checkPassword, bool requireStopMode)
        {
            throw new NotImplementedException(); 
        }

        protected override void RegisterFirmwareForm(DorbeRio.Forms.Common.Firmware.FirmwareForm FWForm)
        {
            throw new NotImplementedException();
        }

        public override APIResult FirmwareUploadDone()
        {
            return APIResult.None;
        }

        protected override void AddInternalNTCSensor()
        {
            throw new NotImplementedException();
        }

        public override APIResult GetBoomerangInfo()
        {
            throw new NotImplementedException();
        }

        protected override APIResult GetBoomerangInfo(OpCodeInvokerArgs args)
        {
            throw new NotImplementedException();
        }

        protected override APIResult SetBoomerangNextStep(OpCodeInvokerArgs args)
        {
            throw new NotImplementedException();
        }

        public override APIResult GetBoomerangFinish()
        {
            throw new NotImplementedException();
        }

        public override APIResult SetBoomerangInfo()
        {
            throw new NotImplementedException();
        }

        protected override APIResult SetBoomerangInfo(OpCodeInvokerArgs args)
        {
            throw new NotImplementedException();
        }

        #region Device Status 

        public override Image BatteryImage
        {
            get
            {
                // Offline devices show no battery icon. At or below LOW_BATTERY_LEVEL the first
                // image is shown, at or below MED_BATTERY_LEVEL the second, and above that none.
                if (Offline)
                    return null;
                else if (BatteryLevel <= LOW_BATTERY_LEVEL)
                    return Properties.Resources.status_battery_1_map;
                else if (BatteryLevel <= MED_BATTERY_LEVEL)
                    return Properties.Resources.status_battery_2_map;
                else return null;
            }
        }

        public override Image DeviceOfflineImage
        {
            get
            {
                return Properties.Resources.EC6xxOffline;
            }
        }

        public override Image DeviceOnlineImage
        {
            get
            {
                return Properties.Resources.EC6xxOnline;
            }
        }

        #endregion

        public override void Send(byte[] Report)
        {
        }

        public virtual void ConnectLogger()
        {
            
        }

        protected override void AddInternalDigitalTemperatureSensor()
        {
            // Puts a new internal temperature sensor in slot 0, replacing whatever was there. It
            // uses this device's alarm-delay worker.
            SensorInfoList[0] = SensorInformation.Create(SensorInformation.SystemSensorInfoList[SensorTypeEnum.InternalNTCTemperature], AlarmDelayWorker_DoWork);
            SensorInfoList[0].SensorInput = 0;
            SensorInfoList[0].SensorType = SensorTypeEnum.InternalNTCTemperature;
            SensorInfoList[0].SensorExists = true;
            // The sensor holds a link back to this device only when the device supports
            // MivaraV2.
            SensorInfoList[0].deviceInfo = SupportsMivaraV2 ? this : null;
            // When OpCodes is null, the sensor starts inactive, so Status is never read.
            SensorInfoList[0].ActiveSensor = OpCodes != null && OpCodes.Status.InternalTemperatureAlarm.Active;
            SensorInfoList[0].Name = "Temperature";
            // Sets a sensor range of -20 to 60, in the same units as the base sensor information.
            SensorInfoList[0].SensorMinimum = -20F;
            SensorInfoList[0].SensorMaximum = 60F;


            // Alarms are initialized for slot 0 only after the sensor is fully configured.
            InitializeAlarms(0);
        }



        internal override void AddExternalVoltage0_10VSensor(out SensorInformation SensorInfo, bool ExternalSensorActive, DataNetBase.Sensors.WorkerDelegate AlarmDelayWorker_DoWork)
        {
            throw new NotImplementedException();
        }

        internal override void AddExternalCurrent4_20mASensor(out SensorInformation SensorInfo, bool ExternalSensorActive, DataNetBase.Sensors.WorkerDelegate AlarmDelayWorker_DoWork)
        {
            throw new NotImplementedException();
        }
 
        public override void AddExternalCurrent4_20mASensor(out SensorInformation SensorInfo)
        {
            throw new NotImplementedException();
           
        }

        public override void AddExternalNTCSensor(out SensorInformation SensorInfo)
        {
            throw new NotImplementedException();
        }

        internal override void AddExternalNTCSensor(out SensorInformation SensorInfo, bool ExternalSensorActive, WorkerDelegate AlarmDelayWorker_DoWork)
        {
            throw new NotImplementedException();
        }

        public override void AddExternalVoltage0_10VSensor(out SensorInformation SensorInfo)
        {
            throw new NotImplementedException();
        }

        public override bool LegitExternalSensorType(SensorTypeEnum sensorTypeEnum)
        {
            throw new NotImplementedException();
        }

        internal override ExternalSensorTypeEnum GetExternalSensorType(SensorTypeEnum value)
        {
            throw new NotImplementedException();
        }

        public override SensorInformation[] GetStaticSensors()
        {            
            throw new NotSupportedException();            
        }
    }
}
