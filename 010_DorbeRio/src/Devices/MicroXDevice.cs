/*
 * Defines the shared base for logger devices that are driven through an OpCodeList command layer.
 * Public actions such as status, run, stop, setup, download, calibration, serial number and DFU go
 * through InvokeOpCode to OpCodes, and InvokeOpCodeAux pairs each command with a sending method
 * and an acknowledgement handler that updates device state. Incoming samples and time stamps reach
 * AddSensorReading and AddTimeStamp, which Initialize and Setup hand to OpCodes, and feed the
 * SensorInfoList slots, the alarm-delay checks and an open calibration dialog. Status replies run
 * OnStatusArrived, which moves an assimilated device from PerformDownload to Identified and may
 * start the setup wizard or a firmware prompt. Calibration code turns two reference and measured
 * pairs into a gain and offset and then into stored factor and zero entries, while firmware for
 * some models is written by running dfu-util as a child process.
 */
namespace DorbeRio.Devices {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Management;
    using System.Runtime.Serialization;
    using System.Threading;
    using System.Windows.Forms;
    using AuxiliaryLibrary.MathLib;
    using AuxiliaryLibrary.Tools;
    using DataNetBase;
    using DataNetBase.Defintions;
    using DataNetBase.Devices;
    using DataNetBase.Forms;
    using DataNetBase.OpCodes;
    using DataNetBase.Production;
    using DataNetBase.Sensors;
    using DataNetBase.Settings;
    using DorbeRio.Communication;
    using DorbeRio.Forms;
    using DorbeRio.Forms.Common;
    using DorbeRio.Forms.Common.Calibration;
    using DorbeRio.Forms.Common.Firmware;
    using DorbeRio.OpCodes;
    using DorbeRio.OpCodes.Generic;
    using DorbeRio.Sensors;
    using DorbeRio.Settings;
    using DorbeRio.SetupInformation;
    using SysInfo;
    using UsbLibrary;
    using static DorbeRio.Settings.SettingsFile;
    using Properties = DataNetBase.Properties.Settings;
    using Resources = DorbeRio.Properties.Resources;
    using SettingsFile = DorbeRio.Settings.SettingsFile;
    using DataNetBase.Report;
    #pragma warning disable 0219

    [Serializable]
    public abstract partial class MicroXDevice : GenericLogger, ISerializable, IDisposable {
        /// <summary>
        /// Raised with no arguments near the end of OnStatusArrived, after the identification stage
        /// has been advanced and before the calibration dialog is refreshed.
        /// </summary>
        public event StatusReceivedDelegate StatusReceivedEvent = null;
        public bool _IgnoreDownload = false;
        public bool _SupportsPushToRunDelay = false;
        public enum SetupStatusEnum { Idle, Valid, Corrupt, Missing, Incompatible };
        /// <summary>
        /// The 2000-01-01 value is both the initial value and the reset value; the Offline setter
        /// writes this same date back whenever the device is set offline.
        /// </summary>
        public DateTime _LastCommunicationTime = new DateTime(2000, 1, 1);
        /// <summary>
        /// The time to wait for empty communication queue
        /// </summary>
        public const int WAIT_FOR_EMPTY_QUEUE = 100;
        protected readonly ManualResetEvent getCalibrationMRE = new ManualResetEvent(false);
        protected bool onDeviceInitializedRan = false;
        protected bool Downloaded = false;
        public bool FirmwareUploadAckReceived = false;
        /// <summary>
        /// Assigned by the four-argument Initialize to the coordinator's RemoveOfflineDevice, or by
        /// InitializeApoptosis. Remove invokes it without a null test, so one of these must run
        /// before Remove is called.
        /// </summary>
        public ApoptoseDelegate Apoptose = null;
        #region Locks
        protected object StatusReceivedLock = new object();
        protected object SetSensorLock = new object();
        protected object FirmwareUploadLock = new object();
        /// <summary>
        /// AlarmDelayWorker_DoWork enters this lock with TryEnter. Per device, only one alarm delay
        /// is counted at a time, and a delay requested while another is running returns at once
        /// without evaluating anything.
        /// </summary>
        protected object AlarmDelayLock = new object();
        protected object WriteLogFileLock = new object();
        #endregion

        #region Communication
        public WirelessComParams ComParams = new WirelessComParams();
        public ConnectionTypeEnum SettingsConnectionType = ConnectionTypeEnum.WiFi;
        /// <summary>
        /// Starts as USB. Assimilate overwrites it with the value held by the device object it
        /// absorbs.
        /// </summary>
        public ConnectionTypeEnum CurrentConnectionType = ConnectionTypeEnum.USB;
        #endregion

        #region Single Threaded Queues
        protected Queue<AlarmData> AlarmDataQueue = new Queue<AlarmData>();
        /// <summary>
        /// Shared by every MicroXDevice. The background thread started in the static constructor
        /// dequeues one device at a time and, if the autosetup check passes, starts that device's
        /// PerformAutoSetupAfterInitialization on its own thread.
        /// </summary>
        private static Queue<MicroXDevice> autosetupQueue = new Queue<MicroXDevice>();
        #endregion

        #region Active devices
        /// <summary>
        /// Static, so it holds at most one device across all instances. SetDFUAcked stores the
        /// device whose SetDFU was acknowledged, and the three DFU update routines reset it to null
        /// when they begin.
        /// </summary>
        public static MicroXDevice activeUpdateDevice = null;
        bool _SetupInProcess = false;
        public bool ShouldPromptRun = true;
        /// <summary>
        /// Set by UpdateML3Firmware, BurnBANK2Firmware and UpdateMicrologPRO3Firmware and cleared
        /// by their Finish methods. Because it is static, it reflects a DFU write on any device.
        /// </summary>
        public static bool inDfuFwUpdate = false;
        public bool _microliteIII = false;
        #endregion

        #region Battery levels
        public const int LOW_BATTERY_LEVEL = 25;
        public static readonly string LOW_BATTERY_LEVEL_STRING = BaseSettings.GetString("MSG362");
        public const int MED_BATTERY_LEVEL = 50;
        public const int HIGH_BATTERY_LEVEL = 100;
        public static readonly string HIGH_BATTERY_LEVEL_STRING = BaseSettings.GetString("MSG364");
        public const int NAN_BATTERY_LEVEL = 255;
        #endregion

        #region Setup statuses
        public static string[] SetupStatuses = { BaseSettings.GetString("MSG1374"), BaseSettings.GetString("MSG1375"), BaseSettings.GetString("MSG1376"), BaseSettings.GetString("MSG1377"), BaseSettings.GetString("MSG1378") };
        #endregion

        #region Defines
        /// <summary>
        /// UnitHasFunctionality checks a member of this enum against the array that each subclass
        /// returns from UnitFunctionalities.
        /// </summary>
        public enum UnitFunctionalityEnum { CyclicRun, PushToRun, StopOnKeyPress, StopOnDisconnect, TimerRun, TestMode, MemorySize, ShowMinMax, DeepSleep, LEDOnAlarmMode, PushToRunDelay }
        #endregion

        /// <summary>
        /// The progress window opened by ProcessCalibrationRequest. waitForCalibrationToComplete
        /// reports success or failure to whichever window this field holds when the calibrated
        /// event fires.
        /// </summary>
        private ProcessingRequest processingRequest;
        private System.Windows.Forms.Timer firmwareUpdateTimer = null;

        protected DeviceTypes.Enums _DeviceType;
        public SortOutNewDeviceDelegate SortOutNewDevice;
        public CheckDownloadedDataForAlarmEventHandler CheckDownloadedDataForAlarm;
        public SensorAlarmStatusChangedEventHandler SensorAlarmStatusChanged;
        internal DeviceAlarmStatusChangedEventHandler DeviceAlarmStatusChanged;
        public static SubscribeToEventDelegate SubscribeToEvent;
        public static uint SerialNumberProductionIndex;
        protected IdentificationStages _IdentificationStage;
        /// <summary>
        /// Set once, on the first Initialize call, to OpenMultiSetupDialog. Initialize subscribes
        /// it through the static SubscribeToEvent delegate and Dispose unsubscribes it, so
        /// SubscribeToEvent must be assigned before either of them runs.
        /// </summary>
        protected OpenMultiSetupDialogDelegate OpenMultiSetupDialogHandler;

        /// <summary>
        /// Runs once per process, before the type is first used. The autosetup thread loops
        /// forever, so it is made a background thread, which lets the process exit without waiting
        /// for it.
        /// </summary>
        static MicroXDevice() {
            Thread autosetupQueueThread = new Thread(() => { processAutosetupQueue(); });
            autosetupQueueThread.IsBackground = true;
            autosetupQueueThread.Start();
        }

        /// <summary>
        /// Leaves all wiring to the Initialize overloads. OpCodes must be assigned before the
        /// four-argument Initialize is called, because that method throws NullReferenceException
        /// when OpCodes is null.
        /// </summary>
        public MicroXDevice() {
        }

        #region Abstructions
        /// <summary>
        /// Setup(serialNumber, setupPath, runAfterSetup) creates an instance of this type with
        /// Activator, passing the device as the only constructor argument.
        /// </summary>
        public abstract Type GetOpCodeListClass { get; }
        public abstract Version ThresholdOldestFW { get; }
        public abstract bool SupportsAveraging { get; }
        public abstract Version MinimumFirmwareForBoomerang { get; }
        public abstract ProtocolTypeEnum Protocol { get; }
        public abstract Image BatteryImage { get; }
        public abstract Image DeviceOfflineImage { get; }
        public abstract Image DeviceOnlineImage { get; }
        /// <summary>
        /// MemorySize falls back to element 0 of this array when no size has been set, so
        /// subclasses must return at least one entry.
        /// </summary>
        public abstract MemorySizeInfo[] AvailableMemorySizes { get; }

        /// <param name="report">The report buffer.</param>
        public abstract void Send(byte[] report);

        internal override bool IsDownloading() { return Downloading; }

        protected abstract APIResult UpdateCalibration();
        /// <summary>
        /// Called with null parameters by Calibrate and by the MivaraV2 branches of
        /// CalibrateSensor2Points and ResetCalibration. On the other paths it receives a computed
        /// or factory-reset parameter set.
        /// </summary>
        protected abstract APIResult CreateCalibrationCommands(CalibrationParameters calibrationParameterInfo, bool run, Form parent, ProcessingRequestMessages msgs);
        #endregion

        #region Abstractions
        public abstract bool LegitExternalSensorType(SensorTypeEnum sensorTypeEnum);
        public abstract void AddExternalVoltage0_10VSensor(out SensorInformation SensorInfo);
        internal abstract void AddExternalVoltage0_10VSensor(out SensorInformation SensorInfo, bool ExternalSensorActive, WorkerDelegate AlarmDelayWorker_DoWork);
        public abstract void AddExternalCurrent4_20mASensor(out SensorInformation SensorInfo);
        internal abstract void AddExternalCurrent4_20mASensor(out SensorInformation SensorInfo, bool ExternalSensorActive, WorkerDelegate AlarmDelayWorker_DoWork);
        public abstract void AddExternalNTCSensor(out SensorInformation SensorInfo);
        internal abstract void AddExternalNTCSensor(out SensorInformation SensorInfo, bool ExternalSensorActive, WorkerDelegate AlarmDelayWorker_DoWork);
        protected abstract void AddInternalNTCSensor();
        protected abstract void AddInternalDigitalTemperatureSensor();
        /// <summary>
        /// Converts from 16/17 sensor enum
        /// </summary>
        /// <param name="sensorType"></param>
        /// <returns></returns>
        internal abstract SensorTypeEnum ConvertFromLocalSensorTypeEnum(ExternalSensorTypeEnum sensorType);
        internal abstract SensorInformation GetBySensorType(ExternalSensorTypeEnum value);
        internal abstract ExternalSensorTypeEnum GetExternalSensorType(SensorTypeEnum value);
        public abstract SensorInformation[] GetStaticSensors();
        protected abstract void StartAutoFirmwareUpload(bool checkPassword, bool requireStopMode);
        protected abstract void CustomInitialization();
        protected abstract void Initialize(string UID, SetDeviceDelegate SetDeviceMethod, Coordinator ParentCoordinator);
        public abstract void Initialize(SetDeviceDelegate SetDeviceMethod, Coordinator ParentCoordinator);
        protected abstract void InitializeDevice(string UID);
        protected abstract void OpenMultiSetupDialog(DeviceList<GenericDevice> deviceInfoList, GenericDevice clickedDevice);
        public abstract APIResult GetDefaultCalibrationMode();
        public abstract APIResult SetDefaultCalibrationMode(bool enabled);
        protected abstract APIResult DefaultSetup();
        protected abstract APIResult DefaultSetup(SensorInformation SensorInfo);
        protected abstract void RegisterFirmwareForm(FirmwareForm FWForm);
        public abstract APIResult AutoSetup(bool Autorun, bool RunAfterSetup, SensorInformation sensorInformation);
        public abstract APIResult GetCalibration();
        public abstract APIResult SetCalibration(Form parent, ProcessingRequestMessages msgs);
        public abstract APIResult FirmwareUpload();
        public abstract APIResult FirmwareUploadDone();
        protected abstract APIResult RunStarted(OpCodeInvokerArgs args);
        public abstract APIResult GetBoomerangInfo();
        protected abstract APIResult GetBoomerangInfo(OpCodeInvokerArgs args);
        public abstract APIResult GetBoomerangFinish();
        public abstract APIResult SetBoomerangInfo();
        protected abstract APIResult SetBoomerangInfo(OpCodeInvokerArgs args);
        protected abstract APIResult SetBoomerangNextStep(OpCodeInvokerArgs args);
        public abstract APIResult DownloadTimeStamps();
        public abstract OpCodeList LoadSetupFile(string FileName);
        #endregion

        #region Properties
        public virtual IdentificationStages IdentificationStage {
            get {
                return _IdentificationStage;
            }
            set {
                _IdentificationStage = value;
                // Setting Identified starts the initial setup wizard worker in two cases: the
                // autosetup check is active for this device, or the program is in production mode
                // and the unit's serial number is still 0. Because && binds before ||, the serial
                // test applies only to production mode. The worker is created in the four-argument
                // Initialize, which must run first, and a worker that is already busy is not
                // restarted.
                if (value == IdentificationStages.Identified)
                    if (BaseSettings.AutosetupCheck.IsActive(this) || BaseSettings.ProductionMode && SerialNumber == 0) {
                        if (!StartInitalSetupWizardWorker.IsBusy) StartInitalSetupWizardWorker.RunWorkerAsync();
                    }
            }
        }

        public bool microliteIII {
            get { return _microliteIII; }
            set { _microliteIII = value; }
        }

        public bool IgnoreDownload {
            get { return _IgnoreDownload; }
            set { _IgnoreDownload = value; }
        }

        public bool SupportsPushToRunDelay {
            get { return _SupportsPushToRunDelay; }
            set { _SupportsPushToRunDelay = value; }
        }

        public DateTime LastCommunicationTime {
            get { return _LastCommunicationTime; }
            set { _LastCommunicationTime = value; }
        }

        protected virtual bool requiresFWUpdateNotification { get { return false; } }

        /// <summary>
        /// Subtracts one while slot 3, the dew point slot filled by AddDewPointSensor and
        /// PopulateDewPoint, is active, so that slot is left out of the count.
        /// CalculateRecordingTime divides the sample capacity by this count.
        /// </summary>
        internal override byte ActiveSensorCount {
            get {
                return (byte)(base.ActiveSensorCount - (SensorInfoList[3].ActiveSensor ? 1 : 0));
            }
        }

        /// <summary>
        /// Always reads false, and the setter discards any value written to it.
        /// </summary>
        public override bool LeftNetwork {
            get { return false; }
            internal set { }
        }

        public virtual DeviceTypes.Enums DeviceType {
            get { return _DeviceType; }
            set { _DeviceType = value; }
        }

        protected virtual APICommandDelegate[] DefaultOnFailedMethodArray { get { return null; } }

        public bool runIsMainCFRAction { get; set; }
        protected bool SendBoomerang { get; set; }
        public bool FinishedDownloading { get; set; }

        public bool Downloading {
            get {
                return _Downloading;
            }
            // Clearing the flag also sets QueueProgress to 0, which resets the progress shown in
            // the device icon box.
            set {
                _Downloading = value;
                if (!value) QueueProgress = 0;
            }
        }

        /// <summary>
        /// Works as a latch: a write is accepted only while _Ready is false. Once it is true, this
        /// property cannot set it back to false.
        /// </summary>
        public virtual bool Ready {
            get {
                return _Ready;
            }
            set {
                if (!_Ready) {
                    _Ready = value;
                }
            }
        }

        /// <summary>
        /// Subclasses with another capacity override the getter. The setter throws, so overriding
        /// is the only way to change the value.
        /// </summary>
        public virtual SampleCapacityKEnum SampleCapacityK {
            get { return SampleCapacityKEnum.K16; }
            protected set { throw new NotSupportedException(); }
        }

        /// <summary>
        /// The enum's numeric value is read as a byte and multiplied by 1000, so a member whose
        /// value is n gives n*1000 samples.
        /// </summary>
        public int SampleCapacity { get { return (byte)SampleCapacityK * 1000; } }

        public override bool Offline {
            get {
                // Also reports the device as offline once its owning form has been disposed, even
                // while the base flag is still false.
                return base.Offline || ParentForm != null && ParentForm.IsDisposed;
            }
            internal set {
                // Events and the log entry are written only when the base flag actually changes.
                if (base.Offline != value) {
                    base.Offline = value;
                    if (base.Offline) {
                        Log("Offline");
                    }
                    EventInformation eventInfo = new EventInformation(value ? EventTypeEnum.Disconnected : EventTypeEnum.Connected);
                    // A Connected event is always appended. A Disconnected event is appended only
                    // when the list already has entries and the last one is not Disconnected, so
                    // an empty history never starts with a disconnect.
                    if (eventInfo.EventType == EventTypeEnum.Connected || EventList.Count > 0 && EventList[EventList.Count - 1].EventType != eventInfo.EventType)
                        EventList.Add(eventInfo);
                }
                // Runs on every write of true, not only on a change. Clearing Running, Downloading
                // and UpdatingFirmware also zeroes QueueProgress and returns DeviceState to NONE.
                // The PDF generation worker is cancelled and dropped, so PDFGeneratedOnConnection
                // reads false afterwards.
                if (value) {
                    Running = Downloading = UpdatingFirmware = false;
                    LastCommunicationTime = new DateTime(2000, 1, 1);
                    if (StartPDFEMailAutoGenerationWorker != null) {
                        StartPDFEMailAutoGenerationWorker.CancelAsync();
                        StartPDFEMailAutoGenerationWorker = null;
                    }
                }
            }
        }

        internal override bool SupportsMultipleSetupInfos { get { return false; } }
        #endregion

        #region Device behaviour
        /// <summary>
        /// Leaving the network is handled as a full removal of the device.
        /// </summary>
        internal override APIResult RequestLeave() {
            return Remove();
        }

        internal override void DeviceIconDoubleClick() {
            if (DeviceManagerClient.DeviceMenuEvent != null)
                DeviceManagerClient.DeviceMenuEvent(this, new DeviceMenuEventArgs(this, MenuCommandEnum.Setup));
        }

        internal override bool LegalSetup() { throw new NotSupportedException(); }

        internal override bool LoadCalibration(CalibrationParameterList CalibrationParametersArray) { throw new NotSupportedException(); }

        /// <summary>
        /// The pending-cancellation flag makes the next Download(args) send nothing and clear the
        /// flag. IgnoreDownload stays set until Download() is called again.
        /// </summary>
        protected override APIResult AuxCancelDownload() {
            IgnoreDownload = true;
            DownloadPendingCancellation = true;
            OpCodes.Download.Cancel();
            return APIResult.Success;
        }

        internal override string GetDeviceTypeName() { return DeviceTypeName; }
        internal override bool CanGenerateReport() { return true; }
        internal override bool BatteryAlarmCapable() { return false; }
        internal override bool ConnectivityAlarmCapable() { return false; }
        internal override bool ShowBatteryLevelInReport() { return true; }
        internal override bool ShowFirmwareVersionInReport() { return true; }
        internal override bool ShowLeftNetworkInReport() { return false; }
        internal override bool ShowOnSensorView() { return true; }
        internal override bool ShowOnReports() { return true; }
        #endregion

        #region AlarmStatus
        public override bool AlarmStatus {
            get {
                return base.AlarmStatus;
            }
            // Ignored until Ready is true. On a change to false, every sensor slot's AlarmStatus
            // is reset to NONE; then the icon is redrawn and DeviceAlarmStatusChanged is raised
            // with the new value.
            internal set {
                if (Ready) {
                    if (base.AlarmStatus != value) {
                        base.AlarmStatus = value;
                        if (!value) {
                            // drop/reset all sensor alarm statuses
                            foreach (var item in SensorInfoList) {
                                item.AlarmStatus = AlarmStatusEnum.NONE;
                            }
                        }
                        UpdateImage();
                        if (DeviceAlarmStatusChanged != null) DeviceAlarmStatusChanged(this, value);
                    }
                }
            }
        }
        #endregion

        #region Calibration
        public event OnDeviceCalibratedDelegate OnDeviceCalibratedEvent;
        protected void OnDeviceCalibrated(bool success) { if (OnDeviceCalibratedEvent != null) OnDeviceCalibratedEvent(this, success); }
        /// <summary>
        /// Asks for the run confirmation first. While the device is online, it builds a Setup from
        /// the current status, switches to calibration mode and shows the calibration form modally.
        /// Whatever happens inside, the finally block leaves calibration mode, stops the logger,
        /// restores the backup as OpCodes.Setup and sends it.
        /// </summary>
        internal override void OpenCalibrationDialog() {
            if (!PreRun()) return;
            // Created through reflection with the runtime type of the current Setup, so a
            // subclass's own setup op-code type is kept. The object is created even when the
            // device then turns out to be offline.
            Setup opCodeBackup = (Setup)Activator.CreateInstance(OpCodes.Setup.GetType(), new object[] { this });
            if (!Offline) {
                try {
                    ConstructSetup<Setup>(ref opCodeBackup);
                    CalibrationMode = true;
                    CalibrationDialog = new CalibrationForm(this);
                    UpdateCalibrationDialog();
                    CalibrationDialog.ShowDialog();
                } catch (Exception e) {
                    WriteToLog("ERROR OpenCalibrationDialog - " + e.Message);
                } finally {
                    CalibrationDialog = null;
                    CalibrationMode = false;
                    Stop();
                    ReconstructSetup(opCodeBackup);
                    Setup();
                }
            }
        }

        /// <summary>
        /// Fills SetupBackup from the last status reply. Transformation.Merge merges OpCodes.Status
        /// into it, ReinitializeOpCodes rebuilds its op codes, Comment and SN are copied
        /// explicitly, and it is then initialized from the current OpCodes.Setup.
        /// SaveDeviceConfiguration passes OpCodes.Setup itself by ref, so there the live setup is
        /// refreshed in place.
        /// </summary>
        protected void ConstructSetup<T>(ref T SetupBackup) where T : Setup {
            Transformation.Merge(OpCodes.Status, SetupBackup);
            SetupBackup.ReinitializeOpCodes();

            SetupBackup.Comment = OpCodes.Status.Comment;
            SetupBackup.SN = OpCodes.Status.SN;

            SetupBackup.Initialize(OpCodes.Setup);
        }

        /// <summary>
        /// Makes the backup the live setup and re-initializes it from itself. It then sets the
        /// setup's memory size to the device's current MemorySize type when SetMemorySize is the
        /// EC8xx kind.
        /// </summary>
        private void ReconstructSetup(Setup setupBackup) {
            OpCodes.Setup = setupBackup;
            OpCodes.Setup.Initialize(setupBackup);

#pragma warning disable RCS1075 // Avoid empty catch clause that catches System.Exception.
            // With any other SetMemorySize type, the as cast yields null and the resulting
            // exception is swallowed, leaving the memory size unchanged.
            try {
                (OpCodes.SetMemorySize as DorbeRio.OpCodes.EC8xx.SetMemorySize).MemorySize = MemorySize.Type;
            } catch {
            }
#pragma warning restore RCS1075 // Avoid empty catch clause that catches System.Exception.
        }

        /// <summary>
        /// Derives a linear gain and offset from two reference values and the two readings measured
        /// at them, so that Ref = gain * Measured + offset holds at both points. The default and
        /// CUSTOM_MULTIPLIER_CURRENT branches return false when they cannot produce a result; on
        /// false, gain and offset keep their initial values of 1 and 0.
        /// </summary>
        public bool CalculateGainOffset(SensorTypeEnum sensorType, double Ref1, double Ref2, double Measured1, double Measured2, out float newGain, out float newOffset) {
            newGain = 1f;
            newOffset = 0f;
            double factor;
            int tempZero;
            switch (sensorType) {
                // Works in engineering units on the doubles. Example: Ref1=100, Ref2=0,
                // Measured1=102, Measured2=1 gives gain 100/101 = 0.990 and offset 100 - 0.990*102
                // = -0.99. This branch does not test for equal measurements; double division then
                // gives infinity or NaN instead of throwing.
                case SensorTypeEnum.PARTICLE_SENSOR:
                case SensorTypeEnum.PT1000:
                    newGain = (float)((Ref1 - Ref2) / (Measured1 - Measured2));
                    newOffset = (float)(Ref1 - (newGain * Measured1));
                    break;
                case SensorTypeEnum.CUSTOM_MULTIPLIER_CURRENT:
                    // Proceeds only when input 2's stored factor equals
                    // CalibrationParameters.FactorMultiplier and its stored zero is 0, that is,
                    // when the stored calibration is the unity default.
                    // CreateNewCalibrationParameters later writes this type's gain as an absolute
                    // factor rather than scaling the old one.
                    if (CalibrationParametersArray[0].FactorArray[2] != CalibrationParameters.FactorMultiplier || CalibrationParametersArray[0].ZeroArray[2] != 0) return false;

                    factor = CalibrationParametersArray[0].FactorArray[2] / CalibrationParameters.FactorMultiplier;
                    tempZero = CalibrationParametersArray[0].ZeroArray[2];                    

                    // The same reading at both points gives no slope, so the call fails here
                    // instead of dividing by zero.
                    if ((Measured2 - Measured1) == 0) return false;

                    // The same line as the PT1000 branch, written from point 2: gain =
                    // (Ref2-Ref1)/(Measured2-Measured1) and offset = Ref2 - Measured2*gain.
                    newGain = (float)((Ref2 - Ref1) / (Measured2 - Measured1));
                    newOffset = (float)(Ref2 - (Measured2 * newGain));
                    break;
                default:
                    SystemSensorInformation si;
                    // Convert.ToInt32 rounds half to even, so 2.5 becomes 2 and 3.5 becomes 4. For
                    // types outside the list below, these rounded values are used directly as
                    // digital counts.
                    int iRef1 = Convert.ToInt32(Ref1);
                    int iRef2 = Convert.ToInt32(Ref2);
                    int iMeasured1 = Convert.ToInt32(Measured1);
                    int iMeasured2 = Convert.ToInt32(Measured2);

                    // For these internal and thermocouple types, all four values are first
                    // converted from sensor units to digital counts with the system sensor's
                    // conversion, so gain and offset come out in counts.
                    if (sensorType == SensorTypeEnum.INTERNAL_RH ||
                        sensorType == SensorTypeEnum.INTERNAL_NTC ||
                        sensorType == SensorTypeEnum.INTERNAL_AMBIENTLIGHT ||
                        sensorType == SensorTypeEnum.INTERNAL_TC ||
                        sensorType == SensorTypeEnum.INTERNAL_DEWPOINT ||
                        sensorType == SensorTypeEnum.THERMO_COUPLE ||
                        sensorType == SensorTypeEnum.INTERNAL_NT) {
                        si = SensorInformation.GetSystemSensorInfo(sensorType);
                        iRef1 = si.GetDigitalValueFromSensorValue((float)Ref1, true, true);
                        iRef2 = si.GetDigitalValueFromSensorValue((float)Ref2, true, true);
                        iMeasured1 = si.GetDigitalValueFromSensorValue((float)Measured1, true, true);
                        iMeasured2 = si.GetDigitalValueFromSensorValue((float)Measured2, true, true);
                    }

                    // The zero test uses the original doubles, while the division below uses the
                    // converted integers.
                    if ((Measured1 - Measured2) == 0) return false;

                    // Example in counts: iRef1=1000, iRef2=200, iMeasured1=1010, iMeasured2=190
                    // gives gain 800/820 = 0.9756 and offset 1000 - 0.9756*1010 = 14.6.
                    newGain = (float)(iRef1 - iRef2) / (float)(iMeasured1 - iMeasured2);
                    newOffset = iRef1 - (float)(newGain * iMeasured1);
                    break;
            }

            return true;
        }
        protected virtual int GetAbsDigitalValue(double val) { throw new NotSupportedException(); }

        /// <summary>
        /// Turns a gain and offset into a new calibration parameter set. It copies
        /// CalibrationParametersArray[0] and rewrites only the FactorArray and ZeroArray entries at
        /// the index equal to the sensor type's numeric value. One-point calibration shifts only
        /// the zero, while two-point calibration replaces both factor and zero. Types with no case
        /// return the copy unchanged, and any exception is logged and yields null.
        /// </summary>
        public virtual CalibrationParameters CreateNewCalibrationParameters(SensorTypeEnum sensorType, byte sensorIndex, bool onePointsCalibration, float newGain, float newOffset) {
            try {

                ushort uTemp;
                short iTemp;
                SystemSensorInformation si = SensorInformation.GetSystemSensorInfo(sensorType);

                CalibrationParameters result = CalibrationParametersArray[0].GetCopy();

                switch (sensorType) {
                    case SensorTypeEnum.PARTICLE_SENSOR:
                    case SensorTypeEnum.PT1000:
                        // One point: the offset converted by GetAbsDigitalValue is subtracted from
                        // the existing zero. The base GetAbsDigitalValue throws
                        // NotSupportedException, which the catch turns into a null result unless a
                        // subclass overrides it.
                        if (onePointsCalibration) {
                            result.ZeroArray[(int)sensorType] -= Convert.ToInt16(GetAbsDigitalValue(newOffset));
                        } 
                        else {
                            // Two points: the old factor is scaled by the gain and converted with
                            // Convert.ToUInt16, which rounds and throws OverflowException for
                            // results above 65535 or below 0.
                            result.FactorArray[(int)sensorType] = Convert.ToUInt16(result.FactorArray[(int)sensorType] * newGain);
                            result.ZeroArray[(int)sensorType] = Convert.ToInt16(GetAbsDigitalValue(newOffset));
                        }

                        break;
                    case SensorTypeEnum.INTERNAL_TC:
                    case SensorTypeEnum.INTERNAL_AMBIENTLIGHT:
                        
                        if (onePointsCalibration) {
                            // One point: the offset is converted to a digital value for this
                            // sensor and subtracted from the stored zero.
                            iTemp = GetDigitalOffsetValue(sensorType, sensorIndex, newOffset);
                            result.ZeroArray[(int)sensorType] -= iTemp;
                        } else {
                            // The gain is applied relative to the stored factor: newGain *
                            // oldFactor / FactorMultiplier is multiplied back by FactorMultiplier,
                            // and adding 0.5 before truncation rounds it. With the old factor at
                            // FactorMultiplier (unity) and a gain of 0.98, the stored factor
                            // becomes 0.98 * FactorMultiplier rounded to an integer. The zero is
                            // replaced by the offset truncated toward zero.
                            newGain = newGain * result.FactorArray[(int)sensorType] * (1.0f / CalibrationParameters.FactorMultiplier);
                            uTemp = (ushort)((newGain * CalibrationParameters.FactorMultiplier) + 0.5);
                            result.FactorArray[(int)sensorType] = uTemp;
                            result.ZeroArray[(int)sensorType] = (short)newOffset;
                        }
                            break;

                    case SensorTypeEnum.INTERNAL_RH:
                    case SensorTypeEnum.INTERNAL_DEWPOINT:
                    case SensorTypeEnum.INTERNAL_NTC:
                        if (onePointsCalibration) {
                            iTemp = GetDigitalOffsetValue(sensorType, sensorIndex, newOffset);
                            result.ZeroArray[(int)sensorType] -= iTemp;
                        } else {
                            // Same factor scaling and zero replacement as the INTERNAL_TC case.
                            newGain = newGain * result.FactorArray[(int)sensorType] * (1.0f / CalibrationParameters.FactorMultiplier);
                            uTemp = (ushort)((newGain * CalibrationParameters.FactorMultiplier) + 0.5);
                            result.FactorArray[(int)sensorType] = uTemp;
                            result.ZeroArray[(int)sensorType] = (short)newOffset;
                        }

                        break;
                    case SensorTypeEnum.INTERNAL_NT:
                        if (onePointsCalibration) {
                            iTemp = GetDigitalOffsetValue(sensorType, sensorIndex, newOffset);
                            // Unlike the other one-point cases, this type adds the converted
                            // offset to the zero instead of subtracting it.
                            result.ZeroArray[(int)sensorType] += iTemp;
                        } else {
                            newGain = newGain * result.FactorArray[(int)sensorType] * (1.0f / CalibrationParameters.FactorMultiplier);
                            uTemp = (ushort)((newGain * CalibrationParameters.FactorMultiplier) + 0.5);
                            result.FactorArray[(int)sensorType] = uTemp;
                            result.ZeroArray[(int)sensorType] = (short)newOffset;
                        }
                        break;
                    case SensorTypeEnum.VOLTAGE_0_5V:
                        // One-point and two-point calls are handled alike, and only the zero
                        // changes. The offset's magnitude is converted to counts and its sign
                        // restored, so an offset of -0.2 subtracts a negative count and so raises
                        // the zero.
                        iTemp = (short)si.GetDigitalValueFromSensorValue(Math.Abs(newOffset), false, true);
                        if (newOffset < 0) iTemp *= -1;
                        result.ZeroArray[(int)sensorType] -= iTemp;
                        break;
                    case SensorTypeEnum.CUSTOM_MULTIPLIER_CURRENT:
                        if (onePointsCalibration) {
                            iTemp = GetDigitalOffsetValue(sensorType, sensorIndex, newOffset);
                            result.ZeroArray[(int)sensorType] -= iTemp;
                        } else {
                            if (newOffset < 0)
                                iTemp = (short)(newOffset - 0.5);
                            else
                                iTemp = (short)(newOffset + 0.5);

                            // The gain is written as an absolute factor, gain * FactorMultiplier
                            // rounded half away from zero; this relies on CalculateGainOffset
                            // having required the unity default for this type. The offset
                            // converted by GetDigitalOffsetValue is then added to the existing
                            // zero.
                            if (newGain < 0)
                                uTemp = (ushort)(newGain * CalibrationParameters.FactorMultiplier - 0.5); // change default gain
                            else
                                uTemp = (ushort)(newGain * CalibrationParameters.FactorMultiplier + 0.5);

                            result.FactorArray[(int)sensorType] = uTemp;
                            iTemp = GetDigitalOffsetValue(sensorType, sensorIndex, newOffset);
                            result.ZeroArray[(int)sensorType] += iTemp;
                        }
                        break;

                    case SensorTypeEnum.FLOW_SENSOR:
                    case SensorTypeEnum.DIFF_PRESSURE_PSI:
                    case SensorTypeEnum.PERCENTAGE_PRESSURE:
                        if (onePointsCalibration) {
                            // One point: the same signed conversion as VOLTAGE_0_5V, subtracted
                            // from the zero.
                            iTemp = (short)si.GetDigitalValueFromSensorValue(Math.Abs(newOffset), false, true);
                            if (newOffset < 0) iTemp *= -1;
                            result.ZeroArray[(int)sensorType] -= iTemp;
                        } else {
                            newGain = newGain * result.FactorArray[(int)sensorType] * (1.0f / CalibrationParameters.FactorMultiplier);
                            uTemp = (ushort)((newGain * CalibrationParameters.FactorMultiplier) + 0.5);
                            result.FactorArray[(int)sensorType] = uTemp;
                            // Two points: the zero is recomputed from offset / gain, using the
                            // scaled gain from the lines above. The quotient's magnitude is
                            // converted and its sign restored; for example, offset -3 with scaled
                            // gain 1.5 gives -2, whose count is stored negated.
                            result.ZeroArray[(int)sensorType] = (short)si.GetDigitalValueFromSensorValue(Math.Abs(newOffset / newGain), false, true);
                            if ((newOffset / newGain) < 0)
                                result.ZeroArray[(int)sensorType] *= -1;
                        }
                        break;
                    case SensorTypeEnum.DIFF_PRESSURE_PASCAL:
                    case SensorTypeEnum.DIFF_PRESSURE_INWC:
                    case SensorTypeEnum.DIFF_PRESSURE_MPA:
                        if (onePointsCalibration) {
                            iTemp = (short)si.GetDigitalValueFromSensorValue(Math.Abs(newOffset), false, true);
                            if (newOffset < 0) iTemp *= -1;
                            result.ZeroArray[(int)sensorType] -= iTemp;
                        } else {
                            newGain = newGain * result.FactorArray[(int)sensorType] * (1.0f / CalibrationParameters.FactorMultiplier);
                            uTemp = (ushort)((newGain * CalibrationParameters.FactorMultiplier) + 0.5);
                            result.FactorArray[(int)sensorType] = uTemp;
                            // Same conversion as the flow and PSI case above.
                            result.ZeroArray[(int)sensorType] = (short)si.GetDigitalValueFromSensorValue(Math.Abs(newOffset / newGain), false, true);
                            if ((newOffset / newGain) < 0)
                                result.ZeroArray[(int)sensorType] *= -1;
                        }
                        break;
                    case (SensorTypeEnum.THERMO_COUPLE):
                        if (onePointsCalibration) {
                            iTemp = GetDigitalOffsetValue(sensorType, sensorIndex, newOffset);
                            result.ZeroArray[(int)sensorType] -= iTemp;
                        } else {
                            newGain = newGain * result.FactorArray[(int)sensorType] * (1.0f / CalibrationParameters.FactorMultiplier);
                            uTemp = (ushort)((newGain * CalibrationParameters.FactorMultiplier) + 0.5);
                            result.FactorArray[(int)sensorType] = uTemp;
                            result.ZeroArray[(int)sensorType] = (short)newOffset;
                        }

                        break;
                }

                return result;
            } catch (Exception e) {
                Log("ERROR!!! " + e.Message);
                return null;
            }

        }

        /// <summary>
        /// With SupportsMivaraV2, the sensor's own CalibrationInfo computes the fit from all
        /// reference points. Otherwise only the first two refs/values pairs are used, and arrays
        /// shorter than 2 throw IndexOutOfRange.
        /// </summary>
        public APIResult CalibrateSensor2Points(SensorTypeEnum sensorType, byte sensorIndex, decimal[] refs, decimal[] values, Form parent, ProcessingRequestMessages msgs) {
            APIResult result;
            if (Offline) {
                result = APIResult.CommandFailed;
            } else if (SupportsMivaraV2) {

                // The fit is stored in the sensor's own CalibrationInfo, which is why null is
                // passed to CreateCalibrationCommands instead of a parameter set.
                SensorInfoList[sensorIndex].CalibrationInfo.Calculate(refs, values);
                result = CreateCalibrationCommands(null, true, parent, msgs);

            } else {
                float offset = 0;
                float gain = 1;
                // The decimal inputs are converted to double for CalculateGainOffset.
                double[] refsD = refs.Select(i => Convert.ToDouble(i))?.ToArray();
                double[] valuesD = values.Select(i => Convert.ToDouble(i))?.ToArray();

                try {
                    // CUSTOM_SENSOR_CURRENT has no case of its own in the gain and offset code.
                    // The slot and the local type are therefore switched to
                    // CUSTOM_MULTIPLIER_CURRENT for the calculation and switched back in finally,
                    // even when an exception escapes.
                    if (sensorType == SensorTypeEnum.CUSTOM_SENSOR_CURRENT) {
                        //workaround to enable 0-20mA calibration
                        SensorInfoList[sensorIndex].SensorType = SensorTypeEnum.CUSTOM_MULTIPLIER_CURRENT;
                        sensorType = SensorTypeEnum.CUSTOM_MULTIPLIER_CURRENT;
                    }

                    if (CalculateGainOffset(sensorType, refsD[0], refsD[1], valuesD[0], valuesD[1], out gain, out offset)) {
                        var newCalParams = CreateNewCalibrationParameters(sensorType, sensorIndex, false, gain, offset);
                        result = CreateCalibrationCommands(newCalParams, true, parent, msgs);
                    } else {
                        result = APIResult.CommandFailed;
                    }
                } finally {
                    // The test looks at the current type value, so a call that arrived with
                    // CUSTOM_MULTIPLIER_CURRENT also leaves the slot set to CUSTOM_SENSOR_CURRENT.
                    if (sensorType == SensorTypeEnum.CUSTOM_MULTIPLIER_CURRENT) {
                        //workaround to enable 0-20mA calibration
                        SensorInfoList[sensorIndex].SensorType = SensorTypeEnum.CUSTOM_SENSOR_CURRENT;
                        sensorType = SensorTypeEnum.CUSTOM_SENSOR_CURRENT;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Works only while the device is online. A running logger is stopped first; then either
        /// the MivaraV2 sensors' calibration infos are reset, or a factory parameter set is built
        /// and sent with the reset messages. When offline, it returns CommandFailed without doing
        /// anything.
        /// </summary>
        public virtual APIResult ResetCalibration(SensorTypeEnum sensorType, bool allInputs, bool run, Form parent) {
            if (!Offline) {

                if (Running)
                    Stop(false);

                if (SupportsMivaraV2) {
                    foreach (var sensor in SensorInfoList) {
                        // Walks the slots in order and stops at the first slot whose SensorInput
                        // is 5 or more, so sensors listed after that slot are not reset even if
                        // their input is below 5.
                        if (sensor.SensorInput < 5) {
                            sensor.CalibrationInfo.Reset();
                        } else {
                            break;
                        }
                    }
                    // The run argument is not forwarded on this path; true is always passed.
                    return CreateCalibrationCommands(null, true, parent, Messages.Calibration.ResetMsgs);
                } else {

                    CalibrationParameters factoryResetedCalibrationParameters = CreateResetedCalibrationParameters(sensorType, allInputs);

                    return CreateCalibrationCommands(factoryResetedCalibrationParameters, run, parent, Messages.Calibration.ResetMsgs);
                }
            } else return APIResult.CommandFailed;
        }

        /// <summary>
        /// Copies the current parameters and sets the factor to FactorMultiplier (unity) and the
        /// zero to 0. This is done for every index when allInputs is true, or only at the index
        /// equal to sensorType's numeric value otherwise; with allInputs set, sensorType is
        /// ignored.
        /// </summary>
        public virtual CalibrationParameters CreateResetedCalibrationParameters(SensorTypeEnum sensorType, bool allInputs) {
            CalibrationParameters factoryResetedCalibrationParameters = CalibrationParametersArray[0].GetCopy();

            if (allInputs) {
                for (int i = 0; i < factoryResetedCalibrationParameters.FactorArray.Count; i++) {
                    factoryResetedCalibrationParameters.FactorArray[i] = CalibrationParameters.FactorMultiplier;
                    factoryResetedCalibrationParameters.ZeroArray[i] = 0;
                }
            } else {
                factoryResetedCalibrationParameters.FactorArray[(int)sensorType] = CalibrationParameters.FactorMultiplier;
                factoryResetedCalibrationParameters.ZeroArray[(int)sensorType] = 0;
            }

            return factoryResetedCalibrationParameters;
        }

        /// <summary>
        /// Sends calibration commands without a parameter set and discards the result.
        /// </summary>
        public void Calibrate(Form parent, ProcessingRequestMessages msgs) {
            CreateCalibrationCommands(null, true, parent, msgs);
        }
        #endregion

        #region Sensors
        #region Populate Internal/External Sensors
        /// <summary>
        /// Copies the internal temperature settings from the last status: the active flag, the
        /// corrected high and low limits, and one enabled flag written to low alarm, high alarm and
        /// AlarmEnabled together. Before any status exists, the slot is only marked inactive.
        /// </summary>
        protected virtual void PopulateInternalTemperature() {
            SensorInformation temperatureSensorInfo = SensorInfoList[0];
            if (OpCodes.Status == null)
                SensorInfoList[0].ActiveSensor = false;
            else {
                temperatureSensorInfo.ActiveSensor = OpCodes.Status.InternalTemperatureSensorActive;
                temperatureSensorInfo.HighAlarmValue = OpCodes.Status.InternalTemperatureAlarm.CorrectedHigh.ToFloat();
                temperatureSensorInfo.LowAlarmValue = OpCodes.Status.InternalTemperatureAlarm.CorrectedLow.ToFloat();
                // MivaraV2 units report whether the alarm is on. Older units derive it from
                // CheckAlarmConsistency on the limits just copied, so the limits must be set
                // first.
                temperatureSensorInfo.ActiveLowAlarm = temperatureSensorInfo.ActiveHighAlarm = temperatureSensorInfo.AlarmEnabled = SupportsMivaraV2 ? OpCodes.Status.InternalTemperatureAlarm.Active : temperatureSensorInfo.CheckAlarmConsistency();
                // Adds the setup to the slot's history only when it changed, using a snapshot of
                // the updated sensor.
                if (SensorsSetupInfoList[0] != null)
                    SensorsSetupInfoList[0].AddSensorSetupInfoIfSetupWasChanged(new MicroXSensorSetupInformation(temperatureSensorInfo));
            }
        }

        /// <summary>
        /// Same steps as PopulateInternalTemperature, applied to slot 1.
        /// </summary>
        protected void PopulateInternalHumidity() {
            SensorInformation humiditySensorInfo = SensorInfoList[1];

            if (OpCodes.Status == null)
                SensorInfoList[1].ActiveSensor = false;
            else {
                humiditySensorInfo.ActiveSensor = OpCodes.Status.InternalHumiditySensorActive;
                humiditySensorInfo.HighAlarmValue = OpCodes.Status.InternalHumidityAlarm.CorrectedHigh.ToFloat();
                humiditySensorInfo.LowAlarmValue = OpCodes.Status.InternalHumidityAlarm.CorrectedLow.ToFloat();
                humiditySensorInfo.ActiveLowAlarm = humiditySensorInfo.ActiveHighAlarm = humiditySensorInfo.AlarmEnabled = SupportsMivaraV2 ? OpCodes.Status.InternalHumidityAlarm.Active : humiditySensorInfo.CheckAlarmConsistency();
                if (SensorsSetupInfoList[1] != null)
                    SensorsSetupInfoList[1].AddSensorSetupInfoIfSetupWasChanged(new MicroXSensorSetupInformation(humiditySensorInfo));
            }
        }

        /// <summary>
        /// Same steps for slot 3, whose active flag comes from the status's DisplayDewPoint
        /// setting.
        /// </summary>
        protected void PopulateDewPoint() {
            SensorInformation dewPointSensorInfo = SensorInfoList[3];
            if (OpCodes.Status == null)
                dewPointSensorInfo.ActiveSensor = false;
            else {
                dewPointSensorInfo.ActiveSensor = OpCodes.Status.DisplayDewPoint;
                dewPointSensorInfo.HighAlarmValue = OpCodes.Status.DewPointAlarm.CorrectedHigh.ToFloat();
                dewPointSensorInfo.LowAlarmValue = OpCodes.Status.DewPointAlarm.CorrectedLow.ToFloat();
                dewPointSensorInfo.ActiveLowAlarm = dewPointSensorInfo.ActiveHighAlarm = dewPointSensorInfo.AlarmEnabled = SupportsMivaraV2 ? OpCodes.Status.DewPointAlarm.Active : dewPointSensorInfo.CheckAlarmConsistency();
                if (SensorsSetupInfoList[3] != null)
                    SensorsSetupInfoList[3].AddSensorSetupInfoIfSetupWasChanged(new MicroXSensorSetupInformation(dewPointSensorInfo));
            }
        }

        /// <summary>
        /// Rebuilds slot 2 from the status's external sensor type. User-defined current or voltage
        /// sensors come from Status2, other known types are built by the matching Add method, and
        /// NULL or any other type returns early and leaves slot 2 as it was. The new object then
        /// receives the status's active flag, alarm limits and alarm-enabled state.
        /// </summary>
        public void PopulateExternalSensor() {
            try {
                if (OpCodes.Status == null)
                    SensorInfoList[2].ActiveSensor = false;
                else {
                    SensorInformation externalSensorInfo;

                    // The user-defined check comes first, so an MBIT type with UserDefined set
                    // never reaches the current or voltage builders below.
                    if ((OpCodes.Status.ExternalSensorType == ExternalSensorTypeEnum.MBITCurrent || OpCodes.Status.ExternalSensorType == ExternalSensorTypeEnum.MBITVoltage) && OpCodes.Status.UserDefined)
                        AddExternalUserDefinedSensor(out externalSensorInfo);
                    else
                        switch (OpCodes.Status.ExternalSensorType) {
                            case (ExternalSensorTypeEnum.MBITCurrent):
                                AddExternalCurrent4_20mASensor(out externalSensorInfo);
                                break;
                            // A THERMO_COUPLE on the external port is built through the subclass's
                            // NTC builder.
                            case (ExternalSensorTypeEnum.THERMO_COUPLE):
                                AddExternalNTCSensor(out externalSensorInfo);
                                break;
                            case (ExternalSensorTypeEnum.MBITVoltage):
                                AddExternalVoltage0_10VSensor(out externalSensorInfo);
                                break;
                            case (ExternalSensorTypeEnum.PT100):
                                AddExternalPT100Sensor(out externalSensorInfo);
                                break;
                            default:
                            case (ExternalSensorTypeEnum.NULL):
                                return;
                        }
                    // The slot is replaced before the limits are written, so the new object is the
                    // one that receives them.
                    SensorInfoList[2] = externalSensorInfo;
                    externalSensorInfo.ActiveSensor = OpCodes.Status.ExternalSensorActive;
                    externalSensorInfo.HighAlarmValue = OpCodes.Status.ExternalSensorAlarm.CorrectedHigh.ToFloat();
                    externalSensorInfo.LowAlarmValue = OpCodes.Status.ExternalSensorAlarm.CorrectedLow.ToFloat();

                    // For user-defined sensors, SortOutMinMax first applies the Status2 decimal
                    // places, and the limits from the status are then converted with
                    // GetUserDefinedValue.
                    if (externalSensorInfo.UserDefinedSensor) {
                        externalSensorInfo.SortOutMinMax(OpCodes.Status2.ExternalSensorInfo.NumberOfDecimalPlaces, SupportsMivaraV1);
                        externalSensorInfo.HighAlarmValue = externalSensorInfo.GetUserDefinedValue(externalSensorInfo.HighAlarmValue, SupportsMivaraV1);
                        externalSensorInfo.LowAlarmValue = externalSensorInfo.GetUserDefinedValue(externalSensorInfo.LowAlarmValue, SupportsMivaraV1);
                    }

                    externalSensorInfo.ActiveLowAlarm = externalSensorInfo.ActiveHighAlarm = externalSensorInfo.AlarmEnabled = SupportsMivaraV2 ? OpCodes.Status.ExternalSensorAlarm.Active : externalSensorInfo.CheckAlarmConsistency();
                    if (SensorsSetupInfoList[2] != null)
                        SensorsSetupInfoList[2].AddSensorSetupInfoIfSetupWasChanged(new MicroXSensorSetupInformation(externalSensorInfo));

                }
            } catch (Exception e) {
                throw e;
            }
        }

        /// <summary>
        /// Uses the SensorInformation already held in Status2 rather than creating a new one, then
        /// resets its port settings through FillInExternalSensor.
        /// </summary>
        public void AddExternalUserDefinedSensor(out SensorInformation SensorInfo) {
            SensorInfo = OpCodes.Status2.ExternalSensorInfo;
            FillInExternalSensor(this, ref SensorInfo, OpCodes.Status.ExternalSensorActive);
        }

        public void AddExternalPT100Sensor(out SensorInformation SensorInfo) {
            AddExternalPT100Sensor(this, out SensorInfo, OpCodes.Status.ExternalSensorActive, AlarmDelayWorker_DoWork);
        }

        /// <summary>
        /// Builds the PT100 slot from the THERMO_COUPLE system entry and then fills in the common
        /// external port settings.
        /// </summary>
        internal static void AddExternalPT100Sensor(MicroXDevice deviceInfo, out SensorInformation SensorInfo, bool ExternalSensorActive, WorkerDelegate AlarmDelayWorker_DoWork) {
            SensorInfo = SensorInformation.Create(SensorInformation.SystemSensorInfoList[SensorTypeEnum.THERMO_COUPLE], AlarmDelayWorker_DoWork);
            FillInExternalSensor(deviceInfo, ref SensorInfo, ExternalSensorActive);
        }

        /// <summary>
        /// Slot 1 is created from the CUSTOM_SENSOR_CURRENT system entry. ActiveSensor reads
        /// OpCodes.Status, and the guard covers only OpCodes being null.
        /// </summary>
        protected void AddInternalHumiditySensor() {
            SensorInfoList[1] = SensorInformation.Create(SensorInformation.SystemSensorInfoList[SensorTypeEnum.CUSTOM_SENSOR_CURRENT], AlarmDelayWorker_DoWork);
            SensorInfoList[1].SensorInput = 1;
            SensorInfoList[1].SensorExists = true;
            SensorInfoList[1].deviceInfo = SupportsMivaraV2 ? this : null;
            SensorInfoList[1].ActiveSensor = OpCodes != null && OpCodes.Status.InternalHumiditySensorActive;
            InitializeAlarms(1);
        }

        /// <summary>
        /// Slot 3 is the dew point channel; its active flag follows the status's DisplayDewPoint
        /// setting.
        /// </summary>
        protected void AddDewPointSensor() {
            SensorInfoList[3] = SensorInformation.Create(SensorInformation.SystemSensorInfoList[SensorTypeEnum.MICROLOG_SENSOR_DEWPOINT], AlarmDelayWorker_DoWork);
            SensorInfoList[3].SensorInput = 3;
            SensorInfoList[3].SensorExists = true;
            SensorInfoList[3].deviceInfo = SupportsMivaraV2 ? this : null;
            SensorInfoList[3].ActiveSensor = OpCodes != null && OpCodes.Status.DisplayDewPoint;
            InitializeAlarms(3);
        }

        /// <summary>
        /// The external slot starts as an NTC103AT sensor until PopulateExternalSensor replaces it
        /// from the status.
        /// </summary>
        protected void AddExternalSensor() {
            SensorInfoList[2] = SensorInformation.Create(SensorInformation.SystemSensorInfoList[SensorTypeEnum.NTC103AT], AlarmDelayWorker_DoWork);
            SensorInformation sensorInfo = SensorInfoList[2];
            FillInExternalSensor(this, ref sensorInfo, OpCodes != null && OpCodes.Status.ExternalSensorActive);
        }

        /// <summary>
        /// Applies the port-2 settings shared by every external sensor: input 2, present, the given
        /// active flag, both alarm directions off, status NONE and the delay worker stopped.
        /// deviceInfo is set only on MivaraV2 devices and is null otherwise.
        /// </summary>
        protected static void FillInExternalSensor(MicroXDevice device, ref SensorInformation SensorInfo, bool ExternalSensorActive) {
            SensorInfo.deviceInfo = device.SupportsMivaraV2 ? device : null;
            SensorInfo.SensorInput = 2;
            SensorInfo.SensorExists = true;
            SensorInfo.ActiveSensor = ExternalSensorActive;
            SensorInfo.ActiveHighAlarm = SensorInfo.ActiveLowAlarm = false;
            SensorInfo.AlarmStatus = AlarmStatusEnum.NONE;
            SensorInfo.AlarmDelayWorkerState = SensorInformation.AlarmDelayWorkerStateEnum.Stop;
        }

        /// <summary>
        /// Adds a voltage sensor, a current sensor and an NTC sensor to the given list, in that
        /// order, each active and without an alarm delay worker.
        /// </summary>
        protected void PopulateExternalSensorsForCalibration(ref ArrayList SensorList) {
            AddExternalVoltage0_10VSensor(out SensorInformation volterSensor, true, null);
            SensorList.Add(volterSensor);
            AddExternalCurrent4_20mASensor(out SensorInformation currentSensor, true, null);
            SensorList.Add(currentSensor);
            AddExternalNTCSensor(out SensorInformation ntcSensor, true, null);
            SensorList.Add(ntcSensor);
        }
        /// <summary>
        /// Clears both alarm directions, sets the status to NONE and stops the delay worker,
        /// leaving the limits untouched.
        /// </summary>
        protected void InitializeAlarms(int SensorIndex) {
            SensorInfoList[SensorIndex].ActiveHighAlarm = SensorInfoList[SensorIndex].ActiveLowAlarm = false;
            SensorInfoList[SensorIndex].AlarmStatus = AlarmStatusEnum.NONE;
            SensorInfoList[SensorIndex].AlarmDelayWorkerState = SensorInformation.AlarmDelayWorkerStateEnum.Stop;
        }
        #endregion

        #region Sensor monitoring
        /// <summary>
        /// Converts a raw digital value with the user-defined scaling of external slot 2.
        /// </summary>
        public float GetDefinedSensorValue(ushort digitalValue) {
            return SensorInfoList[2].GetUserDefinedValue(digitalValue, SupportsMivaraV1);
        }

        /// <summary>
        /// Two devices match only when both are MicroXDevice instances with the same DeviceType, an
        /// equal MemorySize and the same FullFirmwareVersion.
        /// </summary>
        internal override bool IsSameType(GenericDevice other) {
            return (other is MicroXDevice) ? (DeviceType == (other as MicroXDevice).DeviceType) && (MemorySize.Equals((other as MicroXDevice).MemorySize)) && (FullFirmwareVersion == other.FullFirmwareVersion) : false;
        }

        internal override void UpdateIconState() {
            UpdateImage();
        }

        /// <summary>
        /// Picks the subclass's online or offline picture; the Offline getter decides which one
        /// applies.
        /// </summary>
        internal override void UpdateImage() {
            if (Offline)
                UpdateImage(DeviceOfflineImage);
            else
                UpdateImage(DeviceOnlineImage);
        }
        #endregion
        #endregion

        #region API
        /// <summary>
        /// The DownloadUnsentData flag is ignored.
        /// </summary>
        override public APIResult Stop(bool DownloadUnsentData) { return Stop(); }
        override public APIResult ResendSetupAndRun() { return AutoSetup(true, true); }
        /// <summary>
        /// Sets the status interval to 60 before running auto setup without starting the logger, so
        /// the setup is sent with that interval.
        /// </summary>
        override internal APIResult Reset(bool doOnlyIfLogger) { OpCodes.Status.Interval = 60; return AutoSetup(true, false); }
        /// <summary>
        /// Removes the device only when the stop command was accepted; otherwise returns
        /// CommandFailed.
        /// </summary>
        override internal APIResult TurnOff(bool DoOnlyIfLogger) { if (Stop(false) == APIResult.Success) return Remove(); else return APIResult.CommandFailed; }
        /// <summary>
        /// Checks slots 0 to 2 only. Absent sensors are skipped, and any present sensor with
        /// invalid calibration makes the result false.
        /// </summary>
        protected bool ValidateCalibration() { for (int i = 0; i < 3; i++) { SensorInformation si = SensorInfoList[(byte)i]; if (si.SensorExists) if (!si.CalibrationInfo.Valid) return false; } return true; }
        override public APIResult ResetCalibration() { return ResetCalibration(null); }
        /// <summary>
        /// Rebuilds the setup from the current status and reinstates it, then resets every input
        /// with run set to false. On the non-MivaraV2 path the sensor type passed here has no
        /// effect, because allInputs is true.
        /// </summary>
        public APIResult ResetCalibration(Form parent) {
            Setup opCodeBackup = (Setup)Activator.CreateInstance(OpCodes.Setup.GetType(), new object[] { this });

            ConstructSetup(ref opCodeBackup);
            ReconstructSetup(opCodeBackup);

            var result = ResetCalibration(SensorTypeEnum.MICROLOG_SENSOR_INTERNAL_AMBIENTLIGHT, true, false, parent);

            return result;
        }

        /// <summary>
        /// Marshals itself onto the form's UI thread, then subscribes waitForCalibrationToComplete
        /// to the calibrated event and shows a non-modal ProcessingRequest owned by parent. Each
        /// call adds another subscription, and each handler updates whichever window
        /// processingRequest holds at that time.
        /// </summary>
        public void ProcessCalibrationRequest(Form parent, ProcessingRequestMessages msgs) {
            if (parent.InvokeRequired) {
                parent.Invoke((MethodInvoker)delegate () {
                    ProcessCalibrationRequest(parent, msgs);
                });
            } else {
                WaitForCalibrationToComplete(waitForCalibrationToComplete);
                this.processingRequest = new ProcessingRequest(msgs);
                this.processingRequest.StartPosition = FormStartPosition.Manual;
                this.processingRequest.Show(parent);
            }
        }

        /// <summary>
        /// Ignores events for other devices, and tells the window success or failure according to
        /// the flag.
        /// </summary>
        private void waitForCalibrationToComplete(GenericDevice device, bool success) {
            if (device.Equals(this)) {
                if (success) this.processingRequest.Succeeded();
                else this.processingRequest.Failed();
            }
        }
        override public APIResult UpdateFirmware() { return APIResult.CommandFailed; }
        override public APIResult CancelFirmwareUpdate() { FirmwareUpdatePendingCancellation = true; return APIResult.Success; }
        /// <summary>
        /// Without a firmware wrapper, an error box is shown and false is returned. Otherwise the
        /// upload is started only when DeviceState is NONE, but true is returned in both cases; an
        /// exception while starting yields false.
        /// </summary>
        override internal bool UploadFirmware(bool SilentMode) {
            if (BaseSettings.FirmwareWrapper == null) ErrorMessageBox(BaseSettings.GetString("MSG1457"), BaseSettings.GetString("MSG1458"));
            else {
                try {
                    if (DeviceState == DeviceStateEnum.NONE) StartAutoFirmwareUpload(false, false);
                    return true;
                }
                catch (Exception) { }
            }

            return false;
        }
        override public APIResult ResetAlarm() { return APIResult.CommandFailed; }
        override internal void HandleSoftwareCrash() {
        }
        #endregion

        #region Device Information
        /// <summary>
        /// Builds the multi-line device summary: type name, serial line and comment, then either
        /// the offline text or the battery and version lines. A firmware update or a download adds
        /// its progress. While running, the sensors whose last sample shares the newest time are
        /// listed with value, unit and alarm delay text.
        /// </summary>
        override internal string CreateStringInfoWithData(bool ForCalibration) {
            string strInfo = "";
            strInfo += GetDeviceTypeName() + "\r\n";
            strInfo += GetSerialNumberFullString();
            strInfo += Comment + "\r\n";
            if (Offline) strInfo += BaseSettings.GetString("MSG406") + "\r\n";
            else {
                strInfo += GetBatteryString();
                strInfo += GetFullVersionString();
            }
            // A firmware update takes precedence over download and run. The CONFIGURE state counts
            // as updating but adds no line here.
            if (UpdatingFirmware)
                switch (DeviceState) {
                    case (DeviceStateEnum.INSTALLING_FIRMWARE):
                        strInfo += BaseSettings.GetString("MSG1459") + this.OpCodes.FirmwareUpload.FirmwareVersion.ToString();
                        break;
                    case (DeviceStateEnum.UPDATE_FIRMWARE):
                        strInfo += BaseSettings.GetString("MSG1460") + this.OpCodes.FirmwareUpload.ProgressPercent.ToString() + "%";
                        break;
                }
            else if (Downloading)
                strInfo += BaseSettings.GetString("MSG1461") + QueueProgress.ToString() + "%";
            else if (Running) {
                // The first pass finds the newest last-sample time among the basic sensors. In
                // calibration mode, sensors are included even without stored samples, and their
                // calibration-mode samples are read.
                DateTime newestLastSample = DateTime.MinValue;
                SensorInformation si;
                for (int i = 0; i < NumberOfBasicSensors; i++) {
                    si = SensorInfoList[i];
                    if (si != null && (si.ContainsSamples || CalibrationMode))
                        if (si.GetLastSampleTime(CalibrationMode) > newestLastSample) {
                            newestLastSample = si.GetLastSampleTime(CalibrationMode);
                        }
                }
                if (newestLastSample > DateTime.MinValue) {
                    string strTemp = "";
                    // The second pass lists only sensors whose last sample time equals that newest
                    // time exactly, so a sensor one sample behind is left out.
                    for (int i = 0; i < NumberOfBasicSensors; i++) {
                        si = SensorInfoList[i];
                        if (si != null && (si.ContainsSamples || CalibrationMode))
                            if (si.GetLastSampleTime(CalibrationMode) == newestLastSample) {
                                strTemp += si.SensorName + ": ";
                                strTemp += si.GetLastSampleValue(CalibrationMode).ToString(si.FormatString) + si.SensorUnit;
                                strTemp += " " + si.GetAlarmDelayString(si.GetLastSampleValue(CalibrationMode));
                                strTemp += "\r\n";
                            }
                    }
                    if (strTemp != "") {
                        strInfo += BaseSettings.GetString("MSG531") + BaseSettings.SPACE + newestLastSample.ToString(BaseSettings.DateTimeFormat) + "\r\n";
                        strInfo += strTemp;
                    }
                    // In production mode, the active sensors among the first six slots are
                    // appended with their alarm status.
                    if (BaseSettings.ProductionMode) {
                        strInfo += "\r\n******* DEBUG ********\r\n";
                        for (int i = 0; i < 6; i++) {
                            si = SensorInfoList[i];
                            if (si.ActiveSensor) {
                                strInfo += si.SensorName + BaseSettings.GetString("MSG530") + si.AlarmStatus.ToString() + "\r\n";
                            }
                        }
                    }
                }
            }

            return strInfo;
        }

        override internal Size GetDeviceBoxSize() {
            return new Size(IconBoxSize, IconBoxSize);
        }

        /// <summary>
        /// An offline device offers only Remove. Online, each entry's last argument is computed
        /// from the current state: Download and the firmware entries are off during a download or
        /// update, and Setup, Save and Load are also off during a run. Calibrate, forced firmware
        /// upload and debug mode pass ProductionMode as their first flag.
        /// </summary>
        override internal DeviceCapabilityList WhatCanDeviceDo() {
            DeviceCapabilityList dcl = new DeviceCapabilityList();
            if (Offline) {
                dcl.Add(DeviceCapabilitiesEnum.Remove);
                dcl.Remove(DeviceCapabilitiesEnum.Download_By_Id);
            } else {
                dcl.Remove(DeviceCapabilitiesEnum.Download_By_Id);
                dcl.Add(DeviceCapabilitiesEnum.Calibrate, BaseSettings.ProductionMode, true);
                dcl.Add(DeviceCapabilitiesEnum.Disconnect);
                dcl.Add(DeviceCapabilitiesEnum.Download, true, !Downloading && !UpdatingFirmware);
                dcl.Add(DeviceCapabilitiesEnum.Cancel_Download, true, Downloading);
                dcl.Add(DeviceCapabilitiesEnum.Firmware_Upload, true, !Downloading && !UpdatingFirmware);
                dcl.Add(DeviceCapabilitiesEnum.Firmware_Review, true, !Downloading && !UpdatingFirmware);
                dcl.Add(DeviceCapabilitiesEnum.Force_Firmware_Upload, BaseSettings.ProductionMode, !Downloading && !UpdatingFirmware);
                dcl.Add(DeviceCapabilitiesEnum.Stop_Application, true, Running && !Downloading);
                // Start is also blocked when the status has push-to-run or timer run enabled, the
                // same test Runnable uses.
                dcl.Add(DeviceCapabilitiesEnum.Start_Application, true, !Downloading && !UpdatingFirmware && !Running && !OpCodes.Status.PushRun && !OpCodes.Status.TimerRunEnabled);
                dcl.Add(DeviceCapabilitiesEnum.Setup, true, !Downloading && !Running && !UpdatingFirmware);
                dcl.Add(DeviceCapabilitiesEnum.Impact_Setup, true, !Running && !UpdatingFirmware);
                dcl.Add(DeviceCapabilitiesEnum.Reset, true, !Running && !UpdatingFirmware);
                dcl.Add(DeviceCapabilitiesEnum.Set_Debug_Mode, BaseSettings.ProductionMode, !Running && !UpdatingFirmware);
                dcl.Add(DeviceCapabilitiesEnum.Save_Configuration, true, !Downloading && !Running && !UpdatingFirmware);
                dcl.Add(DeviceCapabilitiesEnum.Load_Configuration, true, !Downloading && !Running && !UpdatingFirmware);
            }
            return dcl;
        }

        /// <summary>
        /// For a multi-device selection, Start and Stop stay in the list and are set enabled
        /// whatever this device's own state is.
        /// </summary>
        override internal DeviceCapabilityList WhatCanDeviceDo(bool multiDevice) {
            DeviceCapabilityList dcl = WhatCanDeviceDo();
            if (multiDevice) {
                if (dcl.Contains(DeviceCapabilitiesEnum.Start_Application))
                    dcl[DeviceCapabilitiesEnum.Start_Application].Enabled = true;
                if (dcl.Contains(DeviceCapabilitiesEnum.Stop_Application))
                    dcl[DeviceCapabilitiesEnum.Stop_Application].Enabled = true;
            }
            return dcl;
        }

        override internal bool IsSetupEnabled() {
            return true;
        }

        override internal bool IsAlarmNotificationEnabled() {
            // Alarm notification is off only for a MicroLite1 when BaseSettings.JalneriaVersion is
            // set.
            if (BaseSettings.JalneriaVersion && DeviceType == DeviceTypes.Enums.MicroLite1) return false;
            else return true;
        }

        override internal bool CanDeviceSaveData() {
            return true;
        }

        override public APIResult CallDevice() { throw new NotSupportedException(); }
        override internal bool DebugCommand(byte DebugOpCodeByte, string DebugCommandParametersString) { throw new NotSupportedException(); }
        /// <summary>
        ///  Returns true if device properties are copied and loaded into DeviceIconBox, or if we can be sure this action will succeed.
        /// </summary>
        override internal bool IsDeviceIconBoxLoadable {
            // An online device always counts as loadable; the stored flag matters only while the
            // device is offline.
            get {
                return _IsDeviceIconBoxLoadable || !Offline;
            }
            set {
                _IsDeviceIconBoxLoadable = value;
            }
        }

        /// <summary>
        /// Selectable only when the base class allows it and the device is online.
        /// </summary>
        override internal bool IsSelectable() {
            if (!base.IsSelectable()) return false;
            else if (!Offline) return true;
            else return false;
        }
        override public APIResult Reset() { throw new NotSupportedException(); }
        override public APIResult SetDebugMode() { throw new NotSupportedException(); }
        override public APIResult TurnOff() { return TurnOff(false); }
        #endregion

        #region Setup
        override internal void OpenSetupDialog() { OpenSetupDialog(false, false); }
        public void OpenSetupDialog(bool Autorun, bool RunAfterSetup) { OpenSetupDialog(null, Autorun, RunAfterSetup, null); }
        public void OpenSetupDialog(bool Autorun, bool RunAfterSetup, SensorInformation SensorInfo) { OpenSetupDialog(null, Autorun, RunAfterSetup, SensorInfo); }
        public void OpenSetupDialog(GenericSetup[] GenericSetups, bool Autorun, bool RunAfterSetup) { OpenSetupDialog(GenericSetups, Autorun, RunAfterSetup, null); }
        /// <summary>
        /// Shows the setup form modally, and only while the device is online. Errors are logged,
        /// not rethrown.
        /// </summary>
        public void OpenSetupDialog(GenericSetup[] GenericSetups, bool Autorun, bool RunAfterSetup, SensorInformation SensorInfo) {
            if (!Offline) {
                try {
                    SetupForm.ShowDialog(GenericSetups, Autorun, RunAfterSetup, SensorInfo);
                } catch (Exception e) {
                    WriteToLog("ERROR OpenSetupDialog - " + e.Message);
                } finally {
                }
            }
        }
        #endregion

        #region Dialogs
        public void UpdateImage(Image LoggerImage) {
            if (DeviceIconBox == null) {
            } else if (Running) {
                DeviceIconBox.UpdateStateImage(LoggerImage, BatteryImage, null);
            } else
                DeviceIconBox.UpdateStateImage(LoggerImage, BatteryImage, null);
        }
        #endregion

        /// <summary>
        /// Marks the icon box not loadable, asks the coordinator through Apoptose to drop the
        /// device, then sets Removed. OnStatusArrived clears Removed again if a status arrives
        /// later.
        /// </summary>
        override public APIResult Remove() {
            IsDeviceIconBoxLoadable = false;
            Apoptose(this);
            Removed = true;
            return APIResult.Success;
        }

        override internal GenericDeviceSetupInformation CreateSetupInformationInstance() {
            return new MicroXDeviceSetupInformation(this);
        }

        /// <summary>
        /// Logs the incoming bytes to the LOG file
        /// </summary>
        /// <param name="bytes">the bytes</param>
        public void LogIncoming(byte[] bytes) {
            LogRaw("INCOMING", bytes);
        }

        /// <summary>
        /// Logs the outgoing bytes to the LOG file
        /// </summary>
        /// <param name="bytes">the bytes</param>
        public void LogOutgoing(byte[] bytes) {
            LogRaw("OUTGOING", bytes);
        }

        /// <summary>
        /// Logs the given bytes to the LOG file
        /// </summary>
        /// <param name="caption">the caption</param>
        /// <param name="bytes">the bytes</param>
        public void LogRaw(string caption, byte[] bytes) {
            // BitConverter.ToString writes the bytes as dash-separated hex, so {0x01, 0xAB}
            // becomes 01-AB. The line also carries the local time, the caption, the type name and
            // the serial number.
            string strData = BitConverter.ToString(bytes);
            WriteRawData(System.DateTime.Now.ToString() + " > " + caption + ": " + DeviceTypeName + " [" + SerialNumber + "]: " + strData + Environment.NewLine);
        }

        public static void WriteRawData(string str) {
            DorbeRioSettings.WriteRaw(str);
        }

        /// <summary>
        /// Writes the given debug message to the log
        /// </summary>
        /// <param name="str">the message</param>
        public static void WriteToLog(string str) {
            // Written only when debug printing is on. The overload that takes a device writes
            // unconditionally.
            if (BaseSettings.PrintDEBUGMessages)
                DorbeRioSettings.WriteLine(str);
        }

        public static void WriteSameLine(string str) {
            DorbeRioSettings.WriteSameLine(str);
        }

        /// <summary>
        /// Writes the given debug message of the given device to the log
        /// </summary>
        /// <param name="str">the message</param>
        /// <param name="deviceInfo">the device</param>
        public static void WriteToLog(string str, GenericDevice deviceInfo) {
            DorbeRioSettings.WriteLine(str, deviceInfo);
        }
        internal override void Log(string str) {
            WriteToLog(DeviceTypeName + " [" + SerialNumber + "]: " + str);
        }

        internal override void Log(Exception e) {
            Log(e.Message);
        }

        /// <summary>
        /// Updates the Firmware on the device
        /// </summary>
        /// <returns>whether the task succeeded/failed to initiate</returns>
        override internal bool AddOrCancelUpdateFirmware(bool AddUpdate) {
            // Refuses until Ready. Otherwise it either calls StartAutoFirmwareUpload with
            // checkPassword false and requireStopMode true, or raises the firmware cancellation
            // flag.
            if (!Ready)
                return false;
            if (AddUpdate)
                StartAutoFirmwareUpload(false, true);
            else
                CancelFirmwareUpdate();

            return true;
        }

        /// <summary>
        /// Uses the device's sample interval, the active count that leaves out the dew point slot,
        /// and SampleCapacity. A count of zero is replaced inside GetLoggingDuration.
        /// </summary>
        internal override TimeSpan CalculateRecordingTime() {
            return GetLoggingDuration(TimeBetweenSamples, ActiveSensorCount, SampleCapacity);
        }

        /// <summary>
        /// Indicates that the cup was (dis)connected
        /// </summary>
        /// <param name="connected">true if the cup was connected</param>
        public void CupConnected(bool connected) {
            // Adds an annotated time stamp to the external sensor at its last sample time and
            // value, with the connected or disconnected caption. Any failure is swallowed.
            try {
                string textValue = connected ? BaseSettings.GetString("MSG1927") : BaseSettings.GetString("MSG1928");
                SensorInformation externalSensor = SensorInfoList[2];
                AddTimeStamp(SensorIndexEnum.External_Sensor, new AnnotatedTimeStamp(externalSensor.LastSampleTime, externalSensor.LastSampleValue, textValue));
            } catch {
            }
        }

        public event BoolParameterDelegate HardwareTestCompleteEvent;
        protected void InvokeHardwareTestComplete(bool passed) { if (HardwareTestCompleteEvent != null) HardwareTestCompleteEvent(passed); }

        /// <summary>
        /// Subscribes to any sensors timestamp event
        /// </summary>
        public void SubscribeToTimeStampReceivedEvent(OnItemAddedToListDelegate callback, bool subscribe) {
            // Adds or removes the same callback on each basic sensor's time stamp list, so it must
            // be unsubscribed with the same delegate.
            for (int i = 0; i < NumberOfBasicSensors; i++) {
                if (subscribe)
                    SensorInfoList[i].TimeStampArray.OnItemAddedToListEvent += callback;
                else
                    SensorInfoList[i].TimeStampArray.OnItemAddedToListEvent -= callback;
            }
        }
        /// <summary>
        /// Gets the value of the last sample of the given sensor index
        /// </summary>
        /// <param name="sensorIndexEnum">the sensor</param>
        /// <returns>the value or float.NaN</returns>
        public float GetLastSampleValue(SensorIndexEnum sensorIndexEnum) {
            int sensor = (int)sensorIndexEnum;
            // Returns NaN when the list is missing, the sensor is inactive or it has no samples;
            // otherwise returns the sensor's last stored sample.
            if (SensorInfoList != null && SensorInfoList[sensor].ActiveSensor && SensorInfoList[sensor].SampleValueArray != null && SensorInfoList[sensor].SampleValueArray.Count > 0)
                return SensorInfoList[sensor].GetLastSample();
            else
                return float.NaN;
        }
        /// <summary>
        /// Gets the value of the last timestamp of the given sensor index
        /// </summary>
        /// <param name="sensorIndexEnum">the sensor</param>
        /// <returns>the value or float.NaN</returns>
        public float GetLastTimeStampValue(SensorIndexEnum sensorIndexEnum) {
            int sensor = (int)sensorIndexEnum;
            if (SensorInfoList != null && SensorInfoList[sensor].ActiveSensor && SensorInfoList[sensor] != null)
                return SensorInfoList[sensor].LastTimeStamp.Value;
            else
                return float.NaN;
        }

        /// <summary>
        /// Compares slot by slot up to this device's basic sensor count and stops at the first
        /// mismatch. The other device must have at least that many slots.
        /// </summary>
        public bool CompareClockAndSample(MicroXDevice deviceInfo, float resolution, bool timeStamp) {
            for (int i = 0; i < NumberOfBasicSensors; i++) {
                if (!deviceInfo.SensorInfoList[i].CompareClockAndSample(SensorInfoList[i], resolution, timeStamp))
                    return false;
            }
            return true;
        }

        internal override void SaveDeviceConfiguration() {
            // The default file name is the type name with / and \ replaced by _, so A/B becomes
            // A_B, followed by the setup extension.
            SaveFileDialog saveFileDialog = new SaveFileDialog { Filter = SettingsFile.SetupFileExtensionFullString, DefaultExt = SettingsFile.SetupFileExtensionFullString, FileName = OpCodes.ID.DeviceTypeName.Replace("/", "_").Replace("\\", "_") + SettingsFile.SetupFileExtension };
            if (saveFileDialog.ShowDialog(ParentForm) == DialogResult.OK) {
                try {
                    // Refreshes the live OpCodes.Setup from the status, then encrypts and writes
                    // the whole op code list. A list that is not the EC8xx type fails the cast,
                    // which lands in the catch and shows the error box.
                    ConstructSetup(ref OpCodes.Setup);
                    using (IO io = new IO(saveFileDialog.FileName, false)) {
                        io.EncryptAndSerialize((DorbeRio.OpCodes.EC8xx.OpCodeList)(object)OpCodes);
                    }
                } catch (Exception ex) {
                    Console.Write(ex.Message);
                    MessageBox.Show(ParentForm, BaseSettings.GetString("MSG1463"));
                }
            }
        }

        internal override void LoadDeviceConfiguration() {
            OpenFileDialog openFileDialog = new OpenFileDialog() { Filter = SettingsFile.SetupFileExtensionFullString, DefaultExt = SettingsFile.SetupFileExtensionFullString };
            if (openFileDialog.ShowDialog(ParentForm) == DialogResult.OK) {
                try {
                    // Loads, validates and sends the chosen file with the current serial number. A
                    // false result for an invalid file shows no message; only exceptions do.
                    Setup(SerialNumber.ToString(), openFileDialog.FileName);
                } catch (Exception) {
                    MessageBox.Show(ParentForm, BaseSettings.GetString("MSG1929"));
                }
            }
        }

        internal override void StartInitialSetupWizard() {
            string ExpectedParentForm = null;
            StartInitialSetupWizard(ref ExpectedParentForm);
        }

        /// <summary>
        /// Polls every 500 ms, forever, on the static background thread. A dequeued device whose
        /// autosetup check fails for its coordinator's parent is dropped from the queue without
        /// retry. Otherwise progress is reported as Started, and a named thread runs the setup.
        /// </summary>
        private static void processAutosetupQueue() {
            while (true) {
                if (autosetupQueue.Count < 1)
                    Thread.Sleep(500);
                else {
                    var device = autosetupQueue.Dequeue();
                    if (BaseSettings.AutosetupCheck.RunCheck(device.ParentCoordinator.Parent)) {
                        BaseSettings.AutosetupCheck.ReportProgress(device, Autosetup.StatusEnum.Started);
                        device.AutosetupThread = new Thread(device.PerformAutoSetupAfterInitialization);
                        device.AutosetupThread.Name = "Autosetup Thread";
                        device.AutosetupThread.Start();
                    }
                }
            }
        }

        public Thread AutosetupThread = null;
        /// <summary>
        /// Waits in 100 ms steps until the op-code queue is idle, stops a running logger and sends
        /// the autosetup file. It then sets AckAutosetupOnStatus, so the next OnStatusArrived shows
        /// the confirmation and reports Success.
        /// </summary>
        public void PerformAutoSetupAfterInitialization() {
            while (OpCodes.QueueIsBusy) Thread.Sleep(100);
            if (Running) Stop();
            Setup(BaseSettings.AutosetupCheck.File, BaseSettings.AutosetupCheck.RunAfterSetup);
            AckAutosetupOnStatus = true;
        }

        public void UpdateToolTip() {
            if (ParentCoordinator != null && ParentCoordinator.UpdateToolTip != null)
                ParentCoordinator.UpdateToolTip(this);
        }

        internal bool SendReportByEMail(BaseReportProfileInformation BoomerangReport, out string ErrorSuccess) {
            // Throws when the coordinator or its e-mail delegate is missing, instead of returning
            // false.
            if (ParentCoordinator != null && ParentCoordinator.SendReportByEMail != null)
                return ParentCoordinator.SendReportByEMail(BoomerangReport, this, out ErrorSuccess);
            else
                throw new Exception("Boomerang delegate is null");
        }

        /// <summary>
        /// Clears the data, closes an open setup form and disposes the device. Assimilate calls
        /// this on the device object it replaces.
        /// </summary>
        public virtual void Close() {
            InitializeData();
            if (SetupForm != null) SetupForm.Close();
            Dispose();
        }

        public bool AckAutosetupOnStatus { get; set; }
        public virtual bool ExternalSensorSelectable { get { return true; } }
        public override string DeviceTypeName {
            get {
                try {
                    // Any lookup failure, such as a DeviceType missing from DeviceTypes.Names,
                    // returns the generic resource string instead of throwing.
                    string TypeName = DeviceTypes.Names[DeviceType];
                    BaseSettings.SoftwareInfo.OEMizeString(ref TypeName);
                    return TypeName;
                } catch {
                    return BaseSettings.GetString("MSG1715");
                }
            }
        }
        public virtual string DeviceTypeNameStripped {
            get {
                try {
                    string TypeName = DeviceTypes.Names[DeviceType];
                    BaseSettings.SoftwareInfo.OEMizeString(ref TypeName);
                    // For the MicroLiteIII PCB, each II in the name becomes III, so "Name II"
                    // becomes "Name III".
                    if (PCBVersion == MicroLiteIIIPCBVersion) TypeName = TypeName.Replace("II", "III");
                    return TypeName;
                } catch {
                    return BaseSettings.GetString("MSG1715");
                }
            }
        }

        public bool Testing {
            get {
                // True while an open form exists whose name is AutoSetupAndTest followed by the
                // serial number, for example AutoSetupAndTest123 for serial 123.
                string formName = "AutoSetupAndTest" + SerialNumber;
                foreach (Form item in Application.OpenForms) {
                    if (item.Name == formName) {
                        return true;
                    }
                }
                return false;
            }
        }
        /// <summary>
        /// Is the device in the middle of the setup
        /// </summary>
        public bool SetupInProcess {
            get {
                return _SetupInProcess;
            }
            set {
                _SetupInProcess = value;
            }
        }
        public virtual float SupportedFirmwareVersion { get { return base.FirmwareVersion; } }
        public virtual ushort MinimumInterval { get { return 1; } }
        protected MemorySizeInfo memorySize;
        /// <summary>
        /// Memory size of device
        /// </summary>
        public override MemorySizeInfo MemorySize {
            get {
                // With no size set, the first available memory size is used.
                if (memorySize == null)
                    return AvailableMemorySizes[0];
                else
                    return memorySize;
            }
            protected set { memorySize = value; }
        }

        /// <summary>
        /// The running firmware version
        /// </summary>
        public override Version FullFirmwareVersion {
            get {
                // Builds a four-part version: the major part from AssemblyVersion, the minor part
                // from the integer part of FirmwareVersion, the build part from the first two
                // decimals, and the revision from FWRevision. The 0.001 absorbs float error before
                // truncation. For example, 4.02 is stored as about 4.0199999; 0.0199999 + 0.001 =
                // 0.0209999, and times 100 that is 2.09999, giving build 2 rather than 1.
                IntegerFraction asIntFrac = new IntegerFraction(base.FirmwareVersion);
                float decim3 = (base.FirmwareVersion - (int)base.FirmwareVersion) + 0.001f;
                return new Version((int)base.AssemblyVersion, (int)base.FirmwareVersion, (int)(decim3 * 100), (int)FWRevision);
            }
        }
        public virtual bool RunnableWhileConnected { get { return true; } }
        public virtual bool SupportsMivaraV1 { get { return false; } }
        public virtual bool SupportsMivaraV2 { get { return false; } }
        /// <summary>
        /// Reading reports whether a PDF worker exists. Writing any value, even false, creates a
        /// new cancellable worker. The Offline setter cancels and clears it.
        /// </summary>
        protected bool PDFGeneratedOnConnection { get { return StartPDFEMailAutoGenerationWorker != null; } set { StartPDFEMailAutoGenerationWorker = new System.ComponentModel.BackgroundWorker(); StartPDFEMailAutoGenerationWorker.WorkerSupportsCancellation = true; } }
        protected System.ComponentModel.BackgroundWorker StartInitalSetupWizardWorker;
        protected System.ComponentModel.BackgroundWorker StartPDFEMailAutoGenerationWorker;
        protected bool _Ready;
        bool _Downloading;
        protected bool SettingBoomerang { get; set; }
        /// <summary>
        /// Compares full four-part versions, so the build and revision parts from
        /// FullFirmwareVersion count.
        /// </summary>
        public virtual bool FWSupportsBoomerang { get { return MinimumFirmwareForBoomerang <= FullFirmwareVersion; } }
        public virtual bool DeviceSupportsBoomerang { get { return false; } }
        public virtual bool DevicehasCommSetup { get { return false; } }

        public bool RunAfterSetup { get; set; }
        public bool DoNotDispose { get; set; }
        /// <summary>
        /// Tied to SetupForm, which Dispose sets to null, so a device that never had a setup form
        /// also reads as disposed.
        /// </summary>
        public bool Disposed { get { return SetupForm == null; } }
        public virtual int StartByte { get { return DorbeRio.OpCodes.EC8xx.OpCodes.StartByte; } }
        public bool WaitingForNextPacket { get; set; }
        /// <summary>
        /// Blocks Run while the logger is running, or when the status has timer run or push-to-run
        /// enabled. OpCodes.Status must be present.
        /// </summary>
        public virtual bool Runnable {
            get {
                return !Running && !OpCodes.Status.TimerRunEnabled && !OpCodes.Status.PushRun;
            }
        }
        public bool AlarmDelayWorkPendingCancellation { get; set; }
        bool _StartLookingForHolesInData = false;
        protected bool _IsDeviceIconBoxLoadable = false;
        public bool CalibrationMode { get; protected set; }

        /// <summary>
        /// The downloading packet index
        /// </summary>
        public int CurrentDownloadPacketNumber;
        /// <summary>
        /// The total number of download packets
        /// </summary>
        public int NumberOfDownloadPackets;

        /// <summary>
        /// Capped both by the subclass's maximum and by the number of slots actually present.
        /// </summary>
        protected int NumberOfBasicSensors { get { return Math.Min(GetMaximumNumberOfSensors(), SensorInfoList.Count); } }

        public OpCodeList OpCodes;

        #region Forms
        private static StreamWriter LogFileWriter = null;
        /// <summary>
        /// The setup form object
        /// </summary>
        protected GenericSetup SetupForm;
        /// <summary>
        /// The device calibration dialog
        /// </summary>
        protected CalibrationForm CalibrationDialog;
        /// <summary>
        /// An open calibration dialog shows the logger's data as it comes: on opening, on each
        /// status and on each live sample.
        /// </summary>
        protected void UpdateCalibrationDialog() {
            // The field is read once into a local, so a concurrent reset to null by
            // OpenCalibrationDialog's finally cannot fall between the test and the call.
            CalibrationForm dialog = CalibrationDialog;
            if (dialog != null) dialog.UpdateOnlineData(CreateStringInfoWithData(true));
        }
        /// <summary>
        /// The delegate which invokes the set device method on the device manager which resides on another thread
        /// </summary>
        public SetDeviceDelegate SetDevice;
        /// <summary>
        /// The device coordinator who invoked the device creation
        /// </summary>
        public Coordinator ParentCoordinator { get; protected set; }
        #endregion
        protected bool DownloadPendingCancellation { get; set; }
        protected bool FirmwareUpdatePendingCancellation { get; set; }

        #region Updates
        /// <summary>
        /// Offers an update when the version held by the FirmwareUpload op code is higher than the
        /// running version. An offline device never offers one, and writing the property throws.
        /// </summary>
        override internal DeviceUpdateEnum UpdateDevice {
            get {
                if (Offline) return DeviceUpdateEnum.NoUpdate;
                else {
                    float value = OpCodes.FirmwareUpload.FirmwareVersion;
                    float currValue = FirmwareVersion;
                    if (value > currValue)
                        return DeviceUpdateEnum.UpdateAvailable;
                    else return DeviceUpdateEnum.NoUpdate;
                }
            }
            set {
                throw new Exception("Trying to set readonly property UpdateDevice");
            }
        }

        override internal string QueueProgressString { get { return QueueProgress.ToString() + "%"; } }
        /// <summary>
        /// The value lives in the device icon box. Without a box, reads return 0 and writes are
        /// dropped; a write with a box also refreshes the tool tip.
        /// </summary>
        public byte QueueProgress {
            get {
                if (DeviceIconBox != null)
                    return DeviceIconBox.QueueProgress;
                else return 0;
            }
            set {
                if (DeviceIconBox != null) {
                    DeviceIconBox.UpdateQueueProgress(value, Downloading);
                    UpdateToolTip();
                }
            }
        }
        #endregion

        /// <summary>
        /// Backed by StatusRun. The image is refreshed only once Ready is true.
        /// </summary>
        public virtual bool Running {
            get {
                return StatusRun;
            }
            set {
                StatusRun = value;
                if (Ready) UpdateImage();
            }
        }
        /// <summary>
        /// Default retries for an OpCode send
        /// </summary>
        public virtual int DefaultOpCodeRetries { get { return 3; } }
        /// <summary>
        /// Derived from DeviceState. Writing false returns the state to NONE; writing true changes
        /// nothing.
        /// </summary>
        public bool UpdatingFirmware {
            get {
                return (DeviceState == DeviceStateEnum.INSTALLING_FIRMWARE) || (DeviceState == DeviceStateEnum.UPDATE_FIRMWARE) || (DeviceState == DeviceStateEnum.CONFIGURE);
            }
            protected set {
                if (!value)
                    DeviceState = DeviceStateEnum.NONE;
            }

        }
        public bool StartLookingForHolesInData {
            get { return _StartLookingForHolesInData; }
            set { _StartLookingForHolesInData = value; }
        }

        /// <summary>
        /// Base orban initialize method setting communication and invoker methods on the minimal OpCodeList object and setting
        /// the parent coordinator.
        /// </summary>
        /// <param name="UID">The unique device ID</param>
        /// <param name="SendMethod">The send method of the parent coordinator</param>
        /// <param name="ParentCoordinator">The device parent coordinator</param>
        /// <param name="ProtocolType">The protocol of the device connected</param>
        protected virtual void Initialize(string UID, OpCodes.SendDelegate SendMethod, Coordinator ParentCoordinator, ProtocolTypeEnum ProtocolType) {
            if (this.OpCodes == null) throw new NullReferenceException();

            // The wizard worker is created here, so IdentificationStage may be set to Identified
            // only after this method has run. Dispose releases the worker.
            StartInitalSetupWizardWorker = new System.ComponentModel.BackgroundWorker();
            StartInitalSetupWizardWorker.DoWork += StartInitalSetupWizardWorker_DoWork;

            this.ParentCoordinator = ParentCoordinator;
            // Wires the send method and the reading and time stamp callbacks into the op-code
            // list, so incoming data reaches AddSensorReading and AddTimeStamp.
            OpCodes.Initialize(SendMethod, AddSensorReading, AddTimeStamp);
            this.UID = UID;
            DownloadPendingCancellation = false;

            // Replaces any earlier Apoptose with the coordinator's RemoveOfflineDevice, which
            // Remove calls.
            Apoptose = new ApoptoseDelegate(this.ParentCoordinator.RemoveOfflineDevice);

            Comment = null;
        }

        public virtual void OnDeviceReconnect() {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Runs on the worker thread and waits in 100 ms steps until the icon box exists, so the
        /// wizard never starts before the device has a box. It keeps waiting if no box is ever
        /// assigned.
        /// </summary>
        private void StartInitalSetupWizardWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e) {
            while (DeviceIconBox == null) Thread.Sleep(100);
            StartInitialSetupWizard();
        }

        /// <summary>
        /// The dialog handler is stored only once, but each call subscribes it again before
        /// CustomInitialization runs.
        /// </summary>
        protected virtual void Initialize() {
            if (!Initialized) {
                OpenMultiSetupDialogHandler = OpenMultiSetupDialog;
                Initialized = true;
            }
            SubscribeToEvent(OpenMultiSetupDialogHandler, true);
            CustomInitialization();
        }

        public void InitializeApoptosis(ApoptoseDelegate ApoptosisMethod) {
            this.Apoptose = ApoptosisMethod;
        }

        /// <summary>
        /// Archives the current online data first, then replaces every slot with a blank
        /// SensorInformation.
        /// </summary>
        public virtual void SetDeviceSensors() {
            ArchiveOnlineData(AlarmDelayWorker_DoWork);
            for (int i = 0; i < SensorInfoList.Count; i++) {
                SensorInfoList[i] = new SensorInformation();
            }
        }

        /// <summary>
        /// Adds a reading to the device sensor with the given reading and time stamp
        /// </summary>
        /// <param name="SensorIndex">The sensor index</param>
        /// <param name="TimeStamp"></param>
        /// <param name="Reading"></param>
        protected virtual bool AddSensorReading(SensorIndexEnum SensorIndex, float Reading, DateTime TimeStamp) {
            // In calibration mode, readings are kept apart from the log and an open calibration
            // dialog is refreshed. Otherwise the reading is stored, the unsaved-data flag is set
            // and, if the sensor's alarm is enabled, the reading is checked at once; during a
            // download that check is skipped. The method returns true unless an exception escapes.
            try {
                if (CalibrationMode) {
                    SensorInfoList[(int)SensorIndex].AddInCalibrationMode(TimeStamp, Reading);
                    UpdateCalibrationDialog();
                } else {
                    NewDataWasAddedSinceLastSave = true;
                    SensorInfoList[(int)SensorIndex].Add(TimeStamp, Reading);
                    if (SensorInfoList[(int)SensorIndex].AlarmEnabled && !Downloading) {
                        CheckForAlarm(SensorIndex, Reading);
                    }
                }

                return true;
            } catch (Exception ex) {
                throw ex;
            }
        }

        /// <summary>
        /// Checks whether the downloaded data has crossed minimum or maximum threshold and raises an AlarmTriggered event
        /// </summary>
        protected virtual void CheckForDownloadAlarm() {
            // The loop walks every basic sensor position from 0 and checks each active sensor.
            for (int sensorIndex = 0; sensorIndex < NumberOfBasicSensors; sensorIndex++)
                if (SensorInfoList[sensorIndex].ActiveSensor)
                    try {
                        // Only each sensor's last sample is tested. A failure on one sensor is
                        // swallowed, so the remaining sensors are still checked.
                        CheckForAlarm((SensorIndexEnum)(byte)sensorIndex, SensorInfoList[sensorIndex].LastSampleValue);
                    } catch (Exception) {
                    }
        }

        /// <summary>
        /// Checks whether the given sample has crossed minimum or maximum threshold and raises an AlarmTriggered event
        /// </summary>
        /// <param name="SensorIndex">index of sensor to be checked</param>
        /// <param name="Reading">value of last sample</param>
        protected virtual void CheckForAlarm(SensorIndexEnum SensorIndex, float Reading) {
            // Starts an alarm delay only when the side the reading falls on differs from the
            // current status. Example with limits 10 and 30: a reading of 31 while the status is
            // NONE starts a High delay, and a later 25 while the status is HIGH starts a Stop
            // delay. A reading equal to a limit counts as in range. The delay worker decides the
            // final status.
            if (Reading > SensorInfoList[(int)SensorIndex].HighAlarmValue) {
                if (SensorInfoList[(int)SensorIndex].AlarmStatus != AlarmStatusEnum.HIGH) {
                    SensorInfoList[(int)SensorIndex].AlarmDelayWorkerState = SensorInformation.AlarmDelayWorkerStateEnum.High;
                    SensorInfoList[(int)SensorIndex].StartAlarmDelay(SensorInfoList[(int)SensorIndex], SensorInformation.AlarmDelayWorkerStateEnum.High, AlarmDelayWorker_DoWork);
                }
            } else if (Reading < SensorInfoList[(int)SensorIndex].LowAlarmValue) {
                if (SensorInfoList[(int)SensorIndex].AlarmStatus != AlarmStatusEnum.LOW) {
                    SensorInfoList[(int)SensorIndex].AlarmDelayWorkerState = SensorInformation.AlarmDelayWorkerStateEnum.Low;
                    SensorInfoList[(int)SensorIndex].StartAlarmDelay(SensorInfoList[(int)SensorIndex], SensorInformation.AlarmDelayWorkerStateEnum.Low, AlarmDelayWorker_DoWork);
                }
            } else if ((int)SensorInfoList[(int)SensorIndex].AlarmStatus != (int)AlarmStatusEnum.NONE) {
                SensorInfoList[(int)SensorIndex].AlarmDelayWorkerState = SensorInformation.AlarmDelayWorkerStateEnum.Stop;
                SensorInfoList[(int)SensorIndex].StartAlarmDelay(SensorInfoList[(int)SensorIndex], SensorInformation.AlarmDelayWorkerStateEnum.Stop, AlarmDelayWorker_DoWork);
            }
        }

        /// <summary>
        /// Adds a timestamp to the device sensor with the given reading, time stamp and comment
        /// </summary>
        /// <param name="SensorIndex">The sensor index</param>
        /// <param name="annotatedTimeStamp">The annotated time stamp</param>
        protected virtual bool AddTimeStamp(SensorIndexEnum SensorIndex, AnnotatedTimeStamp annotatedTimeStamp) {
            // If any sensor already holds a stamp at the same time, that stamp object is reused,
            // so sensors share one instance; otherwise the given stamp is added. Repeating a time
            // on the same sensor adds the instance a second time.
            AnnotatedTimeStamp ats = null;
            SensorInfoList.Find(x => {
                return (ats = x.TimeStampArray.Find(y => y.Time == annotatedTimeStamp.Time)) != null;
            });
            if (ats == null)
                ats = annotatedTimeStamp;
            SensorInfoList[(int)SensorIndex].TimeStampArray.Add(ats);
            Log("Timestamp registered at (T,V,C): " + ats.Time.ToString() + ", " + ats.Value.ToString() + ", " + ats.Comment);
            return true;
        }

        /// <summary>
        /// Saves the data of the device, instead of discarding it
        /// </summary>
        internal override void ArchiveOnlineData() {
            ArchiveOnlineData(AlarmDelayWorker_DoWork);
        }

        /// <summary>
        /// Initializes the device sensors data
        /// </summary>
        public virtual void InitializeData() {
            // Archiving puts fresh copies in the live slots: whoever waits for a slot's time stamps
            // (the tester's Time Stamp step, which runs the unit) goes on listening to the copy.
            SList<AnnotatedTimeStamp>[] stamps = SensorInfoList.Take(6).Select(s => s.TimeStampArray).ToArray();
            ArchiveOnlineData(AlarmDelayWorker_DoWork);
            for (int i = 0; i < stamps.Length; i++) stamps[i].HandOnListeners(SensorInfoList[i].TimeStampArray);
            StartLookingForHolesInData = false;
            DownloadStartTime = DateTime.MinValue;
            if (OpCodes != null) OpCodes.DataPacket.InitializeData();
            // The fresh lists are cleared after the listeners have been moved onto them, so the
            // listeners stay attached while the stamps are emptied.
            InitializeTimeStampArray();
        }

        /// <summary>
        /// Clears the time stamp lists
        /// </summary>
        private void InitializeTimeStampArray() {
            for (int i = 0; i < 6 && i < SensorInfoList.Count; i++) {
                SensorInfoList[i].TimeStampArray.Clear();
            }
        }

        /// <summary>
        /// Assimilates the given device to this one
        /// </summary>
        /// <param name="deviceInfo">the device which gives his properties</param>
        /// <param name="setDeviceMethod">the set device delegate of the object initializing the deviceInfo</param>
        /// <param name="coordinator">the coordinator controlling this device</param>
        public virtual void Assimilate(MicroXDevice deviceInfo, SetDeviceDelegate setDeviceMethod, Coordinator coordinator) {
            // Takes over another device object for the same unit. It marks the device online and
            // sets PerformDownload, so the first status reply downloads all data and then marks
            // the device Identified. It copies firmware version, sensors, handlers, form, serial
            // and connection type, initializes through the subclass, closes the other object and
            // asks for a status.
            Offline = false;
            IdentificationStage = IdentificationStages.PerformDownload;
            FirmwareVersion = deviceInfo.FirmwareVersion;
            // With at least six slots, this device's own sensors are archived and blanked;
            // otherwise the other device's list object is taken over as it is.
            if (SensorInfoList.Count >= 6)
                SetDeviceSensors();
            else SensorInfoList = deviceInfo.SensorInfoList;
            Initialize(deviceInfo.UID, setDeviceMethod, coordinator);
            CheckDownloadedDataForAlarm = deviceInfo.CheckDownloadedDataForAlarm;
            SensorAlarmStatusChanged = deviceInfo.SensorAlarmStatusChanged;
            DeviceAlarmStatusChanged = deviceInfo.DeviceAlarmStatusChanged;

            ParentForm = deviceInfo.ParentForm;
            SerialNumber = deviceInfo.SerialNumber;
            CurrentConnectionType = deviceInfo.CurrentConnectionType;
            deviceInfo.Close();
            GetStatus();
        }
        /// <summary>
        /// Cast the instance of this device to the specific type of device (e.g. CastToSubDeviceType to MasterizerDevice)
        /// </summary>
        /// <returns>the instance as relevant type</returns>
        public virtual MicroXDevice CastToSubDeviceType() {
            return this;
        }
        /// <summary>
        /// Populates the setup form with the given serial number and comment
        /// </summary>
        /// <param name="SerialNumber">Permanent serial number of the device</param>
        /// <param name="Comment">User comment</param>
        public void PopulateSetupDetails(string SerialNumber, string Comment) {
            SetupForm.PopulateDetails(SerialNumber, Comment);
        }

        /// <summary>
        /// Calculates the logging duration in TimeSpan format of the given values
        /// </summary>
        /// <param name="SamplingInterval">Sampling interval</param>
        /// <param name="ActiveSensors">Number of Active sensors</param>
        /// <param name="SampleCapacity">Sampling capacity</param>
        /// <returns>logging time</returns>
        public TimeSpan GetLoggingDuration(uint SamplingInterval, int ActiveSensors, int SampleCapacity) {
            // A count of zero is replaced by GetNumberOfActiveSensors; GetLoggingDurationAux
            // itself makes no such substitution.
            if (ActiveSensors == 0)
                ActiveSensors = GetNumberOfActiveSensors();
            return GetLoggingDurationAux(SamplingInterval, ActiveSensors, SampleCapacity);
        }

        /// <summary>
        /// Calculates the logging duration in TimeSpan format of the given values
        /// </summary>
        /// <param name="SamplingInterval">Sampling interval</param>
        /// <param name="ActiveSensors">Number of Active sensors</param>
        /// <param name="SampleCapacity">Sampling capacity</param>
        /// <returns>logging time</returns>
        public TimeSpan GetLoggingDurationAux(uint SamplingInterval, int ActiveSensors, int SampleCapacity) {
            // interval * capacity / sensors is computed as a float, truncated to a whole number of
            // seconds, and then multiplied by ten million ticks per second. Example: interval 60,
            // capacity 16000 and 2 sensors give 480000 s, about 5.6 days.
            long ten_million = System.Convert.ToInt64(Math.Pow(10, 7));
            return new TimeSpan((long)((float)((long)SamplingInterval * SampleCapacity) / (float)ActiveSensors) * ten_million);
        }
        /// <summary>
        /// The device is in alarm when any slot up to the subclass's maximum sensor count has a
        /// status other than NONE. A change of AlarmStatus to false while Ready also clears every
        /// slot's status.
        /// </summary>
        protected void UpdateDeviceAlarmStatus() {
            for (int i = 0; i < GetMaximumNumberOfSensors(); i++)
                if (SensorInfoList[i].AlarmStatus != AlarmStatusEnum.NONE) {
                    AlarmStatus = true;
                    return;
                }
            AlarmStatus = false;
        }

        public virtual DeviceTypes.Enums ClassTypeToDeviceType() {
            return DeviceType;
        }

        /// <summary>
        /// Handles both Status and Status2 replies. The first reply after Assimilate downloads
        /// everything and promotes the device to Identified, which can start the setup wizard, and
        /// each reply while Identified rechecks the firmware version. Subscribers, the calibration
        /// dialog and a pending autosetup acknowledgement follow, and the op-code ID is updated
        /// last.
        /// </summary>
        protected virtual void OnStatusArrived() {
            ReceivedStatus = true;
            Removed = false;
            if (IdentificationStage == IdentificationStages.PerformDownload) {
                DownloadAll();
                IdentificationStage = IdentificationStages.Identified;
            }
            if (IdentificationStage == IdentificationStages.Identified)
                CheckFirmwareVersionCompatibility();

            if (StatusReceivedEvent != null) StatusReceivedEvent();
            UpdateCalibrationDialog();

            if (AckAutosetupOnStatus) {
                AckAutosetupOnStatus = false;
                ShowMessage(BaseSettings.GetString("MSG1930"));
                BaseSettings.AutosetupCheck.ReportProgress(this, Autosetup.StatusEnum.Success);
            }
            OpCodes.UpdateID();
        }

        /// <summary>
        /// Acts only in production mode, when the running firmware is older than
        /// SupportedFirmwareVersion. It marshals to the parent form's thread and starts an upload
        /// if the user answers Yes. The base SupportedFirmwareVersion equals FirmwareVersion, so
        /// only subclasses that override it can trigger the prompt.
        /// </summary>
        private void CheckFirmwareVersionCompatibility() {
            if (BaseSettings.ProductionMode)
                if (FirmwareVersion < SupportedFirmwareVersion) {
                    if (ParentForm.InvokeRequired) {
                        ParentForm.Invoke((MethodInvoker)delegate () { CheckFirmwareVersionCompatibility(); });
                    } else {
                        if (MessageBox.Show(ParentForm, BaseSettings.GetString("MSG1465"),
                            BaseSettings.GetString("MSG1466") + this.SerialNumber + BaseSettings.GetString("MSG1467"),
                            MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                            MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                            StartAutoFirmwareUpload(false, false);
                    }
                }
        }

        public virtual void ShutDownDevice() {

        }

        /// <summary>
        /// Each call adds the handler; it is not removed here.
        /// </summary>
        public void WaitForCalibrationToComplete(OnDeviceCalibratedDelegate onDeviceCalibrated) {
            this.OnDeviceCalibratedEvent += onDeviceCalibrated;
        }

        public event OnDeviceReconnectedDelegate OnDeviceDisconnectedEvent = null;
        public void WaitForDeviceToDisconnect(OnDeviceReconnectedDelegate onDeviceDisconnected) {
            this.OnDeviceDisconnectedEvent += onDeviceDisconnected;
        }

        public void WaitForDeviceToReconnect(OnDeviceReconnectedDelegate onDeviceReconnected) {
            this.ParentCoordinator.OnDeviceReconnectedEvent += onDeviceReconnected;
        }

        public void RemoveWaitForDeviceToReconnect(OnDeviceReconnectedDelegate onDeviceReconnected) {
            this.ParentCoordinator.OnDeviceReconnectedEvent -= onDeviceReconnected;
        }

        protected void InvokeOnChangedReferenceDeviceStateEvent(ReferenceDeviceState state) {
            if (MicroXDevice.OnChangedReferenceDeviceStateEvent != null)
                MicroXDevice.OnChangedReferenceDeviceStateEvent(state);
        }
        public static event OnChangedReferenceDeviceStateDelegate OnChangedReferenceDeviceStateEvent = null;
        protected bool Initialized = false;
        protected virtual void OnDeviceInitialized() { }
        /// <summary>
        /// Reads EC800.hex from the program folder line by line. On any error it shows the message
        /// and returns null.
        /// </summary>
        public string[] GetFirmwareFileContents() {
            string path = Path.GetDirectoryName(Application.ExecutablePath) + @"\EC800.hex";
            List<string> result = new List<string>();
            try {
                using (TextReader tr = new StreamReader(path)) {
                    string line;
                    while ((line = tr.ReadLine()) != null) {
                        result.Add(line);
                    }
                    tr.Close();
                }
                return result.ToArray();
            } catch (Exception ex) {
                MessageBox.Show(ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Runs the delay for an alarm change requested by CheckForAlarm; Parameters is an object
        /// array holding the sensor and a requested state. After AlarmDelay seconds, the sensor's
        /// current last sample, not the one that triggered the delay, is tested against its limits,
        /// so a value back in range by then ends with no alarm.
        /// </summary>
        public void AlarmDelayWorker_DoWork(Object Parameters) {
            #region Alarm Delay

            if (Monitor.TryEnter(AlarmDelayLock)) {
                try {
                    // Sleeps in one-second steps so that a disposed parent form ends the wait
                    // early. With AlarmDelay at 0, the check runs at once.
                    for (int i = 0; i < AlarmDelay; i++) {
                        Thread.Sleep(1000);
                        if (ParentCoordinator.Parent.IsDisposed) return;
                    }
                    // A stopped logger or a pending cancellation leaves the status untouched.
                    if (!Running) return;
                    SensorInformation sensor = (Parameters as object[])[0] as SensorInformation;
                    SensorInformation.AlarmDelayWorkerStateEnum AlarmDelayWorkerState = (SensorInformation.AlarmDelayWorkerStateEnum)(Parameters as object[])[1];
                    if (AlarmDelayWorkPendingCancellation) return;
                    AlarmStatusEnum priorStatus = sensor.AlarmStatus;
                    float lastSampleValue = sensor.LastSampleValue;
                    DateTime lastTimeValue = sensor.LastTimeValue;
                    // A disabled alarm always resolves to NONE.
                    if (sensor.AlarmEnabled) {
                        if (lastSampleValue > sensor.HighAlarmValue) {
                            sensor.AlarmStatus = AlarmStatusEnum.HIGH;
                        } else if (lastSampleValue < sensor.LowAlarmValue) {
                            sensor.AlarmStatus = AlarmStatusEnum.LOW;
                        } else {
                            sensor.AlarmStatus = AlarmStatusEnum.NONE;
                        }
                    } else {
                        sensor.AlarmStatus = AlarmStatusEnum.NONE;
                    }

                    // Only a real change is reported. SensorAlarmStatusChanged is called without a
                    // null test, so a missing handler ends in the catch and is logged, and the
                    // device status is then not recomputed.
                    if (priorStatus != sensor.AlarmStatus) {
                        SensorAlarmStatusChanged(this, (SensorIndexEnum)sensor.SensorInput, lastTimeValue, sensor.AlarmStatus, lastSampleValue);
                        UpdateDeviceAlarmStatus();
                    }
                } catch (Exception e) {
                    Log("Error in AlarmDelay: " + e.Message);
                } finally {
                    Monitor.Exit(AlarmDelayLock);
                }
            }

            #endregion
        }

        /// <summary>
        /// Gets the device status
        /// </summary>
        public virtual APIResult GetStatus() {
            return InvokeOpCode(GenericOpCodeEnum.Status);
        }

        /// <summary>
        /// Sends the AutoSetup command
        /// </summary>
        public APIResult AutoSetup() { return AutoSetup(false, false, null); }

        /// <summary>
        /// Sends the AutoSetup command
        /// </summary>
        /// <param name="Autorun"></param>
        public APIResult AutoSetup(bool Autorun, bool RunAfterSetup) { return AutoSetup(Autorun, RunAfterSetup, null); }

        public void AutoSetup(SensorInformation sensorInformation) {
            DefaultSetup(sensorInformation);
        }

        /// <summary>
        /// Clears IgnoreDownload so that data from this download is taken, then sends the download
        /// op code's generic command.
        /// </summary>
        override internal APIResult Download() {
            IgnoreDownload = false;
            return InvokeOpCode(OpCodes.Download.GenericCommand);
        }

        /// <summary>
        /// Clearing Downloading also zeroes QueueProgress.
        /// </summary>
        public APIResult OnFailedDownloadRequest(OpCodeInvokerArgs args) {
            Downloading = false;
            return APIResult.Success;
        }

        public virtual APIResult DownloadNext() {
            return InvokeOpCode(GenericOpCodeEnum.DownloadNext);
        }
        public virtual APIResult DownloadAnew() {
            FinishedDownloading = false; Log("Call DownloadAll");
            return InvokeOpCode(GenericOpCodeEnum.Download);
        }

        /// <summary>
        /// A pending cancellation is consumed here: the flag is cleared, nothing is sent, and
        /// Success is still returned.
        /// </summary>
        protected virtual APIResult Download(OpCodeInvokerArgs args) {
            try {
                if (!DownloadPendingCancellation)
                    OpCodes.Download.Run();
                else {
                    DownloadPendingCancellation = false;
                    return APIResult.Success;
                }
                return APIResult.Success;
            } catch (Exception) {
                return APIResult.CommandFailed;
            }
        }

        protected virtual APIResult DownloadAcked(OpCodeInvokerArgs args) {
            if (this is PicoLiteDevice)
                return APIResult.Success;
            else return APIResult.Success;
        }


        /// <summary>
        /// Refused while the status says the unit needs setup; otherwise the download restarts from
        /// the beginning.
        /// </summary>
        override public APIResult DownloadAll() {
            if (OpCodes.Status.UnitRequiresSetup) return APIResult.CommandFailed;
            else return DownloadAnew();
        }

        /// <summary>
        /// After the confirmation, runIsMainCFRAction is raised even if the device then proves to
        /// be offline. The run is sent only when the device is Ready and Runnable; every other
        /// online case returns None.
        /// </summary>
        override public APIResult Run() {
            if (PreRun()) {
                runIsMainCFRAction = true; if (Offline)
                    return APIResult.DeviceIsOrban;
                RunAfterSetup = false;
                if (Ready) if (Runnable) return InvokeOpCode(GenericOpCodeEnum.Run);
            }
            return APIResult.None;
        }

        /// <summary>
        /// Applies the saved UI language to the calling thread, then asks for confirmation.
        /// RunFromContextMenu is kept only for BT06 devices. A Yes clears ShouldPromptRun until
        /// Run(args) sets it again after sending; calibration mode never prompts.
        /// </summary>
        public bool PreRun() {
            if (Properties.Default.Language > 0) System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo(Properties.Default.Language);
            if (DeviceType != DeviceTypes.Enums.BT06) RunFromContextMenu = false;
            if ((RunFromContextMenu || ShouldPromptRun) && !CalibrationMode) {
                if (MessageBox.Show(new Form { TopMost = true }, BaseSettings.GetString("MSG428"), BaseSettings.ProductName, MessageBoxButtons.YesNo) != DialogResult.Yes)
                    return false;
                ShouldPromptRun = false;
            }
            return true;
        }
        /// <summary>
        /// Clears the sensor data before the run command is sent, so the new run starts with empty
        /// arrays. Failures become CommandFailed.
        /// </summary>
        protected virtual APIResult Run(OpCodeInvokerArgs args) {
            try {
                runIsMainCFRAction = false;
                InitializeData();
                OpCodes.Run.Run();
                ShouldPromptRun = true;
                return APIResult.Success;
            } catch (Exception) {
                return APIResult.CommandFailed;
            }
        }

        /// <summary>
        /// Sender for the Status command, which has no acknowledgement handler in InvokeOpCodeAux.
        /// </summary>
        protected APIResult GetStatus(OpCodeInvokerArgs args) {
            OpCodes.Status.Run();
            return APIResult.Success;
        }

        protected APIResult MicroLiteIWakeUp(OpCodeInvokerArgs args) {
            OpCodes.Status.WakeUp();
            return APIResult.Success;
        }

        /// <summary>
        /// Offline gives DeviceIsOrban. While Ready and downloading, it returns CommandFailed;
        /// while Ready otherwise, the stop is sent; before Ready, it returns DeviceStopped. Despite
        /// its indentation, the second if is a separate statement.
        /// </summary>
        virtual public APIResult Stop() {
            if (Offline)
                return APIResult.DeviceIsOrban;
            if (Ready) if (Downloading) return APIResult.CommandFailed;
                if (Ready)
                    return InvokeOpCode(GenericOpCodeEnum.Stop);
                else return APIResult.DeviceStopped;
        }

        protected virtual APIResult Stop(OpCodeInvokerArgs args) {
            try {
                OpCodes.Stop.Run();
                return APIResult.Success;
            } catch (Exception e) {
                WriteToLog("ERROR Stop - " + e.Message);
                return APIResult.CommandFailed;
            }
        }

        /// <summary>
        /// Acknowledgement of Stop. It clears the device alarm, which once Ready also resets each
        /// sensor's status, removes the sensor view buttons, marks the logger not running and
        /// requests a fresh status.
        /// </summary>
        protected virtual APIResult Stopped(OpCodeInvokerArgs args) {
            AlarmStatus = false;
            RemoveAllSensorViewButtons();
            Running = false;
            GetStatus();
            return APIResult.Success;
        }

        public virtual APIResult TimerRun() { return InvokeOpCode(GenericOpCodeEnum.TimerRun); }
        public virtual APIResult TimerRun(OpCodeInvokerArgs args) {
            OpCodes.TimerRun.Run();
            return APIResult.Success;
        }

        public virtual APIResult Setup() {
            return InvokeOpCode(GenericOpCodeEnum.Setup);
        }

        protected virtual APIResult Setup(OpCodeInvokerArgs args) {
            OpCodes.Setup.Run();
            return APIResult.Success;
        }

        /// <summary>
        /// Acknowledgement of Setup. Data is cleared only when the unit can be run manually, and
        /// then a status is requested.
        /// </summary>
        protected virtual APIResult SetUp(OpCodeInvokerArgs args) {
            if (Runnable)
                InitializeData();
            GetStatus();
            return APIResult.Success;
        }

        /// <summary>
        /// Acknowledgement of SetSN; it requests a fresh status.
        /// </summary>
        protected virtual APIResult SNSet(OpCodeInvokerArgs args) {
            GetStatus();
            return APIResult.Success;
        }

        /// <summary>
        /// A blank serial in the SetSN op code is filled from SerialNumber before sending; a
        /// non-blank serial is sent as it is.
        /// </summary>
        public virtual APIResult SetSN() {
            if (OpCodes.SetSN.SerialNumber == null || OpCodes.SetSN.SerialNumber == string.Empty)
                OpCodes.SetSN.SerialNumber = SerialNumber.ToString();
            return InvokeOpCode(GenericOpCodeEnum.SetSN);
        }

        protected virtual APIResult SetSN(OpCodeInvokerArgs args) {
            OpCodes.SetSN.Run();
            return APIResult.Success;
        }

        protected virtual APIResult EraseEprom(OpCodeInvokerArgs args) {
            try {
                OpCodes.EraseEprom.Run();
                return APIResult.Success;
            } catch (Exception e) {
                WriteToLog("ERROR SetDFU - " + e.Message);
                return APIResult.CommandFailed;
            }
        }

        protected virtual APIResult EraseEpromAcked(OpCodeInvokerArgs args) {
            WriteToLog("Erase Eprom ack");
            return APIResult.Success;
        }

        virtual public APIResult CommSetup() { return APIResult.None; }

        protected virtual APIResult MicroAirCommands(OpCodeInvokerArgs args) {
            try {
                OpCodes.MicroAirCommands.Run();
                return APIResult.Success;
            } catch (Exception e) {
                WriteToLog("ERROR SetDFU - " + e.Message);
                return APIResult.CommandFailed;
            }
        }

        protected virtual APIResult MicroAirCommandsAcked(OpCodeInvokerArgs args) {
            WriteToLog("MicroAirCommandsAcked ack");
            return APIResult.Success;
        }

        /// <summary>
        /// A missing WinUSB driver is only logged, and the DFU command is still sent. WMI failures
        /// from the driver check end in the catch as CommandFailed.
        /// </summary>
        protected virtual APIResult SetDFU(OpCodeInvokerArgs args) {
            try {
                bool isDriverInstalled = isDFUDriverInstalled();
                if (!isDriverInstalled) {
                    WriteToLog("STM BOOTLOADER (WinUSB) driver isn't installed.  ");
                    System.Diagnostics.Debug.WriteLine("STM BOOTLOADER (WinUSB) driver isn't installed.");
                }

                WriteToLog("Send SetDFU...  ");

                OpCodes.SetDFU.Run();
                return APIResult.Success;
            } catch (Exception e) {
                WriteToLog("ERROR SetDFU - " + e.Message);
                return APIResult.CommandFailed;
            }
        }

        /// <summary>
        /// Records this device as the one switching to DFU; the update routines clear it again.
        /// </summary>
        protected virtual APIResult SetDFUAcked(OpCodeInvokerArgs args) {
            activeUpdateDevice = this;

            return APIResult.Success;
        }

        /// <summary>
        /// Queries WMI for a system driver named WinUSB and reports whether any match exists.
        /// </summary>
        public bool isDFUDriverInstalled() {
            bool retVal = false;
            // Get ManagementObjectCollection instance with DriverInfo
            // as selection with given PNPClassName
            SelectQuery query = new SelectQuery("Win32_SystemDriver");
            query.Condition = "Name = 'WinUSB'";
            ManagementObjectSearcher wmies = new ManagementObjectSearcher(query);
            ManagementObjectCollection di = wmies.Get();

            if (di.Count > 0) retVal = true;

            return (retVal);
        }

        /// <summary>
        /// Update the ML3 microlite's firmware through the DFU utility.
        /// </summary>
        /// <returns>true if the firmware was burned successfully</returns>
        public bool UpdateML3Firmware(bool recoveryMode) {
            // Firmware below 4.01 first receives the bank-2 image. The dfu-util tool is then
            // polled with -l until the DFU device is listed or about ten seconds pass, and the
            // image is written with method 1 up to twice and then with method 2 once. Every exit
            // path calls FinishUpdateML3Firmware.
            long waitForDFUTimeoutSecs = 10;

            activeUpdateDevice = null;
            System.Diagnostics.Debug.WriteLine("UpdateML3Firmware");

            // BurnBANK2Firmware ends with its own finish step, which clears inDfuFwUpdate; the
            // flag is set again just below.
            if (FirmwareVersion < 4.01) {
                if (!BurnBANK2Firmware())
                    return false;
            }

            inDfuFwUpdate = true;
            WriteToLog("[DFU Ack] \n");

            if (recoveryMode) {
                ShowFirmwareProgress();
            }

            string progPath = System.Windows.Forms.Application.StartupPath;
            string updatePath = progPath + @"\dfu-util-static.exe";
            string firmwarePath = DataNetBase.Settings.SettingsFile.AllUsersPath + @"\Microlite_fw.bin";

            if (!File.Exists(updatePath)) {
                WriteToLog("[DFU file can't be found (" + updatePath + ")");
                FinishUpdateML3Firmware();
                return false;
            } else if (!File.Exists(firmwarePath)) {
                WriteToLog("[DFU Firmware file can't be found (" + firmwarePath + ")");
                FinishUpdateML3Firmware();
                return false;
            } else {
                bool dfuFound = false;
                bool timeoutExpired = false;
                DateTime start = System.DateTime.Now;

                System.Diagnostics.Debug.WriteLine("***********Waiting for Logger to get into DFU");
                WriteToLog("[Waiting for Logger to get into DFU]");
                // Each pass starts a new listing process and reads its output to the end. The
                // elapsed time is checked after each pass, so at least one listing always runs.
                while (!dfuFound && !timeoutExpired) {
                    Process checkDFUproc = new Process();
                    checkDFUproc.StartInfo = new ProcessStartInfo(updatePath);
                    checkDFUproc.StartInfo.Arguments = "-l";
                    checkDFUproc.StartInfo.UseShellExecute = false;
                    checkDFUproc.StartInfo.RedirectStandardOutput = true;
                    checkDFUproc.StartInfo.CreateNoWindow = true;
                    System.Diagnostics.Debug.WriteLine("**********Start wait DFU proc");
                    WriteToLog("[Start wait DFU proc]");
                    try {
                        if (checkDFUproc.Start()) {
                            while (!checkDFUproc.StandardOutput.EndOfStream) {
                                string curLine = checkDFUproc.StandardOutput.ReadLine();
                                System.Diagnostics.Debug.WriteLine(curLine);
                                WriteToLog(curLine);
                                // Detection depends on this exact text appearing in a listing
                                // line.
                                if (curLine.Contains("Found DFU: [0483:df11]"))
                                {
                                    System.Diagnostics.Debug.WriteLine("**********Found DFU");
                                    WriteToLog(curLine);
                                    WriteToLog("[Found DFU]");
                                    dfuFound = true;
                                }
                            }
                        }
                    } catch (Exception e) {
                        WriteToLog("checkDFUproc error for [ " + this.ToString() + " ]: " + e.Message);
                        ErrorMessageBox(BaseSettings.GetString("MSG1448") + " (e1000)", "");
                        FinishUpdateML3Firmware();
                        return false;
                    }

                    //wait for device become detectable
                    DateTime now = System.DateTime.Now;
                    // Whole seconds are compared with > 10, so the loop ends after the first pass
                    // that finishes 11 or more seconds after the start.
                    long totDiffSec = (long)(now - start).TotalSeconds;
                    if (totDiffSec > waitForDFUTimeoutSecs) {
                        timeoutExpired = true;
                        WriteToLog("[Wait for DFU timeout]");
                    }
                }

                if (!dfuFound) {
                    System.Diagnostics.Debug.WriteLine("[*DFU device not found]"); WriteToLog("[*DFU device not found]");
                    ErrorMessageBox(BaseSettings.GetString("MSG1448") + " (e1001)", "");
                    FinishUpdateML3Firmware();
                    return false;
                } else {
                    // Methods 1 and 2 differ in the alternate setting passed to dfu-util, as built
                    // in BurnFirmware. The message codes are e1000 when listing failed, e1001 when
                    // the device was not found, and e1003 when all three writes failed.
                    int burningMethod = 1;
                    if (BurnFirmware(updatePath, firmwarePath, burningMethod, false, false) == APIResult.CommandFailed) {
                        if (BurnFirmware(updatePath, firmwarePath, burningMethod, false, false) == APIResult.CommandFailed) {
                            burningMethod = 2;
                            if (BurnFirmware(updatePath, firmwarePath, burningMethod, false, false) == APIResult.CommandFailed) {
                                ErrorMessageBox(BaseSettings.GetString("MSG1448") + " (e1003) m"+ burningMethod.ToString(), "");
                                FinishUpdateML3Firmware();
                                return false;
                            }
                        }
                    }
                    FinishUpdateML3Firmware();
                    return true;
                }
            }
        }

        /// <summary>
        /// Closes the progress window, clears the static DFU flag and resets the settings' DFU
        /// device marker. FinishUpdateMicrologPRO3Firmware performs the same three steps.
        /// </summary>
        private void FinishUpdateML3Firmware() {
            HideFirmwareProgress();
            inDfuFwUpdate = false;
            BaseSettings.updatedDFUDevice = BaseSettings.DFU_DEVICE_NONE;
        }

        /// <summary>
        /// Uses the same polling and retry scheme as UpdateML3Firmware, but the image comes from
        /// the program folder and BurnFirmware is called with bank2 true. The listing process is
        /// disposed after each pass.
        /// </summary>
        public bool BurnBANK2Firmware() {
            System.Diagnostics.Debug.WriteLine("***********Burn BANK 2 Firmware");
            WriteToLog("[Burn BANK 2 Firmware]");
            long waitForDFUTimeoutSecs = 10;

            activeUpdateDevice = null;
            inDfuFwUpdate = true;

            string progPath = System.Windows.Forms.Application.StartupPath;
            string updatePath = progPath + @"\dfu-util-static.exe";
            string firmwarePath = progPath + @"\ML3_Bank2.bin";

            if (!File.Exists(updatePath)) {
                WriteToLog("[DFU file can't be found (" + updatePath + ")");
                FinishUpdateML3Firmware();
                return false;
            } else if (!File.Exists(firmwarePath)) {
                WriteToLog("[DFU Firmware file can't be found (" + firmwarePath + ")");
                FinishUpdateML3Firmware();
                return false;
            } else {
                bool dfuFound = false;
                bool timeoutExpired = false;
                DateTime start = System.DateTime.Now;
                System.Diagnostics.Debug.WriteLine("***********Waiting for Logger to get into DFU (BANK2)");
                WriteToLog("[Waiting for Logger to get into DFU(BANK2)]");
                while (!dfuFound && !timeoutExpired) {
                    Process checkDFUproc = new Process();
                    checkDFUproc.StartInfo = new ProcessStartInfo(updatePath);
                    checkDFUproc.StartInfo.Arguments = "-l";
                    checkDFUproc.StartInfo.UseShellExecute = false;
                    checkDFUproc.StartInfo.RedirectStandardOutput = true;
                    checkDFUproc.StartInfo.CreateNoWindow = true;
                    System.Diagnostics.Debug.WriteLine("**********Start wait DFU proc(BANK2)");
                    WriteToLog("[Start wait DFU proc(BANK2)]");
                    try {
                        if (checkDFUproc.Start()) {
                            while (!checkDFUproc.StandardOutput.EndOfStream) {
                                string curLine = checkDFUproc.StandardOutput.ReadLine();
                                System.Diagnostics.Debug.WriteLine(curLine);
                                WriteToLog(curLine);
                                if (curLine.Contains("Found DFU: [0483:df11]"))
                                {
                                    System.Diagnostics.Debug.WriteLine("**********Found DFU");
                                    WriteToLog(curLine);
                                    WriteToLog("[Found DFU]");
                                    dfuFound = true;
                                }
                            }
                            checkDFUproc.Dispose();
                        }
                    } catch (Exception e) {
                        WriteToLog("(BANK2) checkDFUproc error for [ " + this.ToString() + " ]: " + e.Message);
                        ErrorMessageBox(BaseSettings.GetString("MSG1448") + " (e1000)", "");
                        FinishUpdateML3Firmware();
                        checkDFUproc.Dispose();
                        return false;
                    }

                    //wait for device become detectable
                    DateTime now = System.DateTime.Now;
                    long totDiffSec = (long)(now - start).TotalSeconds;
                    if (totDiffSec > waitForDFUTimeoutSecs) {
                        timeoutExpired = true;
                        WriteToLog("[Wait for DFU timeout]");
                    }
                }

                if (!dfuFound) {
                    System.Diagnostics.Debug.WriteLine("[*DFU device not found]");
                    WriteToLog("[*DFU device not found]");
                    ErrorMessageBox(BaseSettings.GetString("MSG1448") + " (e1001)", "");
                    FinishUpdateML3Firmware();
                    return false;
                } else {
                    int burningMethod = 1;
                    if (BurnFirmware(updatePath, firmwarePath, burningMethod, false, true) == APIResult.CommandFailed) {
                        if (BurnFirmware(updatePath, firmwarePath, burningMethod, false, true) == APIResult.CommandFailed) {
                            burningMethod = 2;
                            if (BurnFirmware(updatePath, firmwarePath, burningMethod, false, true) == APIResult.CommandFailed) {
                                ErrorMessageBox(BaseSettings.GetString("MSG1448") + " (e1003) m" + burningMethod.ToString(), "");
                                FinishUpdateML3Firmware();
                                return false;
                            }
                        }
                    }
                    FinishUpdateML3Firmware();
                    return true;
                }
            }
        }

        /// <summary>
        /// Runs dfu-util with the chosen arguments and follows its output. Success needs at least
        /// one progress line and a last parsed value of 100. Anything else, including a process
        /// that does not start, gives CommandFailed.
        /// </summary>
        protected APIResult BurnFirmware(string command, string firmware, int method, bool shell, bool bank2) {
            // A fixed two-second pause comes before every attempt, retries included.
            Thread.Sleep(2000);

            byte upd = 0;
            System.Diagnostics.Debug.WriteLine("**********Start Burn DFU m" + method.ToString());
            WriteToLog("[Start Burn DFU] m" + method.ToString() + "shell " + shell.ToString());
            WriteToLog("Start Burn DFU" + command + " " + firmware);
            string Args;
            // Non-bank2 writes put :leave after the address; bank2 writes target another address
            // and omit it. Method 2 names the alternate setting by its flash description, while
            // method 1 uses setting 0.
            if (!bank2) {
                if (method == 2)
                    Args = "-d 0483:df11 -a \"@Internal Flash  /0x08000000/1536*128g\" -s 0x08000000:leave -D \"" + firmware + "\"";
                else Args = "-d 0483:df11 -a 0 -s 0x08000000:leave -D \"" + firmware + "\"";
            } else {
                if (method == 2)
                    Args = "-d 0483:df11 -a \"@Internal Flash  /0x08018000/1536*128g\" -s 0x08018000 -D \"" + firmware + "\"";
                else Args = "-d 0483:df11 -a 0 -s 0x08018000 -D \"" + firmware + "\"";
            }
            WriteToLog(command + " " + Args);
            Process burnProc = new Process();
            //-d [VID:]PID  Match device by vendor/product ID
            //-a            alternate setting
            //-s address[:force][:mass-erase][:unprotect]
            //-D            firmware file to download
            burnProc.StartInfo = new ProcessStartInfo(command);
            burnProc.StartInfo.Arguments = Args;
            burnProc.StartInfo.UseShellExecute = shell;
            burnProc.StartInfo.RedirectStandardOutput = true;
            burnProc.StartInfo.CreateNoWindow = true;
            //burn the firmware...
            try {
                if (burnProc.Start()) {
                    WriteToLog("[Burn DFU PRoc] method" + method.ToString());
                    bool foundPrefix = false;
                    while (!burnProc.StandardOutput.EndOfStream) {
                        System.Diagnostics.Debug.WriteLine("WAIT");
                        // Application.DoEvents keeps the UI responsive while this loop blocks the
                        // calling thread on the tool's output.
                        Application.DoEvents();
                        string curLine = burnProc.StandardOutput.ReadLine();
                        WriteToLog(curLine);
                        System.Diagnostics.Debug.WriteLine(curLine);
                        if (DeviceIconBox != null) {
                            DeviceIconBox.Downloading = true;
                            DeviceIconBox.UpdateQueueProgress(0, true);
                        }
                        // Progress lines contain a [= bar, and the four characters after the last
                        // ] are parsed as the percentage. A line ending "] 100%" yields " 100",
                        // which int.Parse accepts despite its leading space. A line too short for
                        // four characters throws, which ends the attempt as CommandFailed.
                        if (curLine.Contains("[=")) {
                            int lastPos = curLine.LastIndexOf("]");
                            if (lastPos > 0) {

                                foundPrefix = true;
                                string upgradeStr = curLine.Substring(lastPos + 1, 4);
                                WriteToLog("[Burn DFU " + upgradeStr + "% ]");
                                upd = (byte)int.Parse(upgradeStr);
                                if (DeviceIconBox != null) DeviceIconBox.UpdateQueueProgress(upd, true);
                                UpdateFirmwareProgress(upd);
                            }
                        }
                    }
                    burnProc.Dispose();
                    if (!foundPrefix) {
                        return APIResult.CommandFailed;
                    }
                    WriteToLog("[End Burn DFU]");
                } else {
                }
            } catch (Exception e) {
                WriteToLog("updateDFUproc error for [ " + this.ToString() + " ]: " + e.Message);
                burnProc.Dispose();
                return APIResult.CommandFailed;
            }

            // Also reached when Start returned false, with upd still at 0.
            if (upd != 100) return APIResult.CommandFailed;

            return APIResult.Success;
        }


        /// <summary>
        /// Shown only in recovery mode; a call while a window already exists does nothing.
        /// </summary>
        private void ShowFirmwareProgress() {
            if (firmwareProgressForm == null) {
                firmwareProgressForm = new FirmwareProgressForm();
                firmwareProgressForm.Show();
                firmwareProgressForm.Refresh();
            }
        }
        private void HideFirmwareProgress() {
            if (firmwareProgressForm != null) {
                firmwareProgressForm.Hide();
                firmwareProgressForm.Dispose();
                firmwareProgressForm = null;
            }
        }

        private FirmwareProgressForm firmwareProgressForm = null;
        private void UpdateFirmwareProgress(int progress) {
            if (firmwareProgressForm != null) {
                firmwareProgressForm.UppdateProgress(progress);
            }
        }

        /// <summary>
        /// Update the Microlog-PRO3 firmware from the file "Microlog_fw.bin" in the all users folder, through the DFU utility.
        /// </summary>
        /// <returns>true if the firmware was burned successfully</returns>
        public bool UpdateMicrologPRO3Firmware(bool recoveryMode) {
            // Same sequence as UpdateML3Firmware without the bank-2 step, using Microlog_fw.bin
            // from the all-users folder.
            long waitForDFUTimeoutSecs = 10;

            activeUpdateDevice = null;
            System.Diagnostics.Debug.WriteLine("UpdateMicrologPRO3Firmware");
            inDfuFwUpdate = true;

            WriteToLog("[DFU Ack] \n");

            if (recoveryMode) {
                ShowFirmwareProgress();
            }

            string progPath = System.Windows.Forms.Application.StartupPath;
            string updatePath = progPath + @"\dfu-util-static.exe";
            string firmwarePath = DataNetBase.Settings.SettingsFile.AllUsersPath + @"\Microlog_fw.bin";

            if (!File.Exists(updatePath)) {
                WriteToLog("[DFU file can't be found (" + updatePath + ")");
                FinishUpdateMicrologPRO3Firmware();
                return false;
            } else if (!File.Exists(firmwarePath)) {
                WriteToLog("[DFU Firmware file can't be found (" + firmwarePath + ")");
                FinishUpdateMicrologPRO3Firmware();
                return false;
            } else {
                bool dfuFound = false;
                bool timeoutExpired = false;
                DateTime start = System.DateTime.Now;

                System.Diagnostics.Debug.WriteLine("***********Waiting for Logger to get into DFU");
                WriteToLog("[Waiting for Logger to get into DFU]");
                while (!dfuFound && !timeoutExpired) {
                    Process checkDFUproc = new Process();
                    checkDFUproc.StartInfo = new ProcessStartInfo(updatePath);
                    checkDFUproc.StartInfo.Arguments = "-l";
                    checkDFUproc.StartInfo.UseShellExecute = false;
                    checkDFUproc.StartInfo.RedirectStandardOutput = true;
                    checkDFUproc.StartInfo.CreateNoWindow = true;
                    System.Diagnostics.Debug.WriteLine("**********Start wait DFU proc");
                    WriteToLog("[Start wait DFU proc]");
                    try {
                        if (checkDFUproc.Start()) {
                            while (!checkDFUproc.StandardOutput.EndOfStream) {
                                string curLine = checkDFUproc.StandardOutput.ReadLine();
                                System.Diagnostics.Debug.WriteLine(curLine);
                                WriteToLog(curLine);
                                if (curLine.Contains("Found DFU: [0483:df11]"))
                                {
                                    System.Diagnostics.Debug.WriteLine("**********Found DFU");
                                    WriteToLog(curLine);
                                    WriteToLog("[Found DFU]");
                                    dfuFound = true;
                                }
                            }
                        }
                    } catch (Exception e) {
                        WriteToLog("checkDFUproc error for [ " + this.ToString() + " ]: " + e.Message);
                        ErrorMessageBox(BaseSettings.GetString("MSG1448") + " (e1000)", "");
                        // FinishUpdateML3Firmware performs the same steps as
                        // FinishUpdateMicrologPRO3Firmware.
                        FinishUpdateML3Firmware();
                        return false;
                    }

                    //wait for device become detectable
                    DateTime now = System.DateTime.Now;
                    long totDiffSec = (long)(now - start).TotalSeconds;
                    if (totDiffSec > waitForDFUTimeoutSecs) {
                        timeoutExpired = true;
                        WriteToLog("[Wait for DFU timeout]");
                    }
                }

                if (!dfuFound) {
                    System.Diagnostics.Debug.WriteLine("[*DFU device not found]"); WriteToLog("[*DFU device not found]");
                    ErrorMessageBox(BaseSettings.GetString("MSG1448") + " (e1001)", "");
                    FinishUpdateMicrologPRO3Firmware();
                    return false;
                } else {
                    int burningMethod = 1;
                    if (BurnFirmware(updatePath, firmwarePath, burningMethod, false, false) == APIResult.CommandFailed) {
                        if (BurnFirmware(updatePath, firmwarePath, burningMethod, false, false) == APIResult.CommandFailed) {
                            burningMethod = 2;
                            if (BurnFirmware(updatePath, firmwarePath, burningMethod, false, false) == APIResult.CommandFailed) {
                                ErrorMessageBox(BaseSettings.GetString("MSG1448") + " (e1003) m" + burningMethod.ToString(), "");
                                FinishUpdateMicrologPRO3Firmware();
                                return false;
                            }
                        }
                    }
                    FinishUpdateMicrologPRO3Firmware();
                    return true;
                }
            }
        }
        private void FinishUpdateMicrologPRO3Firmware() {
            HideFirmwareProgress();
            inDfuFwUpdate = false;
            BaseSettings.updatedDFUDevice = BaseSettings.DFU_DEVICE_NONE;
        }

        virtual public bool EndInvokeOpCode(GenericOpCodeEnum GenericOpCode) {
            return OpCodes.EndInvokeOpCode(GenericOpCode);
        }

        /// <summary>
        /// Delegates to the op-code list; InvokeOpCodeAux supplies the sender and the
        /// acknowledgement handler for each generic command.
        /// </summary>
        virtual public APIResult InvokeOpCode(GenericOpCodeEnum GenericOpCode) {
            return OpCodes.InvokeOpCode(GenericOpCode);
        }

        /// <summary>
        /// Maps each supported command to its sending method and, where one exists, its
        /// acknowledgement handler; Status, TimerRun and SetMemorySize have none. The DownloadAll
        /// and time stamp commands fall through to CommandFailed, as any unmapped value does.
        /// </summary>
        virtual public APIResult InvokeOpCodeAux(GenericOpCodeEnum GenericOpCode) {
            switch (GenericOpCode) {
                case GenericOpCodeEnum.Status:
                    return OpCodes.InvokeOpCode(GenericOpCode, new APICommandDelegate(GetStatus), null, DefaultOnFailedMethodArray);
                case GenericOpCodeEnum.Run:
                    return OpCodes.InvokeOpCode(GenericOpCode, new APICommandDelegate(Run), new APICommandDelegate(RunStarted), DefaultOnFailedMethodArray);
                case GenericOpCodeEnum.Download:
                case GenericOpCodeEnum.DownloadNext:
                case GenericOpCodeEnum.DownloadCancel:
                    return OpCodes.InvokeOpCode(GenericOpCode, new APICommandDelegate(Download), new APICommandDelegate(DownloadAcked), DefaultOnFailedMethodArray);
                case GenericOpCodeEnum.SetSN:
                    return OpCodes.InvokeOpCode(GenericOpCode, new APICommandDelegate(SetSN), new APICommandDelegate(SNSet), DefaultOnFailedMethodArray);
                case GenericOpCodeEnum.Setup:
                    return OpCodes.InvokeOpCode(GenericOpCode, new APICommandDelegate(Setup), new APICommandDelegate(SetUp), DefaultOnFailedMethodArray);
                case GenericOpCodeEnum.Stop:
                    return OpCodes.InvokeOpCode(GenericOpCode, new APICommandDelegate(Stop), new APICommandDelegate(Stopped), DefaultOnFailedMethodArray);
                case GenericOpCodeEnum.TimerRun:
                    return OpCodes.InvokeOpCode(GenericOpCode, new APICommandDelegate(TimerRun), null, DefaultOnFailedMethodArray);
                case GenericOpCodeEnum.SetMemorySize:
                    return OpCodes.InvokeOpCode(GenericOpCode, new APICommandDelegate(SetMemorySize), null, DefaultOnFailedMethodArray);
                case GenericOpCodeEnum.SetDFU:
                    return OpCodes.InvokeOpCode(GenericOpCode, new APICommandDelegate(SetDFU), new APICommandDelegate(SetDFUAcked), DefaultOnFailedMethodArray);
                case GenericOpCodeEnum.EraseEprom:
                    return OpCodes.InvokeOpCode(GenericOpCode, new APICommandDelegate(EraseEprom), new APICommandDelegate(EraseEpromAcked), DefaultOnFailedMethodArray);
                case GenericOpCodeEnum.MicroAirCommands:
                    return OpCodes.InvokeOpCode(GenericOpCode, new APICommandDelegate(MicroAirCommands), new APICommandDelegate(MicroAirCommandsAcked), DefaultOnFailedMethodArray);
                case GenericOpCodeEnum.DownloadAll:
                case GenericOpCodeEnum.DownloadTimeStamp:
                case GenericOpCodeEnum.DownloadTimeStampNext:
                case GenericOpCodeEnum.DownloadTimeStampCancel:
                case GenericOpCodeEnum.DownloadTimeStampAll:
                    break;
            }
            return APIResult.CommandFailed;
        }

        /// <summary>
        /// Converts the first acknowledged byte to the EC8xx send enum, then to the
        /// GenericOpCodeEnum member with the same name, and ends that invocation. A byte with no
        /// matching name, or an empty array, is logged instead.
        /// </summary>
        virtual public void OpCodeAckArrivedFor(byte[] data, params Byte[] OpCodeAcknowledged) {
            try {
                DorbeRio.OpCodes.EC8xx.OpCodeSendEnum acked = (DorbeRio.OpCodes.EC8xx.OpCodeSendEnum)OpCodeAcknowledged[0];
                string opCodeStr = Enum.GetName(acked.GetType(), acked);
                var opcode = (GenericOpCodeEnum)Enum.Parse(typeof(GenericOpCodeEnum), opCodeStr);
                EndInvokeOpCode(opcode);
            } catch (Exception e) {
                WriteToLog("Ack error for [ " + this.ToString() + " ]: " + e.Message);
            }
        }

        /// <summary>
        /// Restores only what the base class deserializes.
        /// </summary>
        public MicroXDevice(SerializationInfo info, StreamingContext ctxt) : base(info, ctxt) {
            try {
            } catch (Exception e) {
                WriteToLog("ERROR MicroXDevice - " + e.Message);
            }
        }

        [OnDeserialized]
        public void OnDeserialization(StreamingContext ctxt) {
        }

        /// <summary>
        /// Serialization errors from the base class are logged and not rethrown.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext ctxt) {
            try {
                base.GetObjectData(info, ctxt);
            } catch (Exception e) {
                WriteToLog("ERROR GetObjectData - " + e.Message);
            }
        }

        public enum ConnectionTypeEnum { USB, BLE, WiFi };

        /// <summary>
        /// Runs in this order: marks the icon box loadable, clears alarms, drops the setup form so
        /// Disposed reads true, and goes offline with that setter's side effects. It then disposes
        /// the op codes, notifies and clears the disconnect listeners once, and unsubscribes the
        /// multi-setup handler through SubscribeToEvent.
        /// </summary>
        public virtual void Dispose() {
            IsDeviceIconBoxLoadable = true;
            onDeviceInitializedRan = false;
            if (StartInitalSetupWizardWorker != null) StartInitalSetupWizardWorker.Dispose();
            AlarmStatus = false;
            SetupForm = null;
            Offline = true;
            if (OpCodes != null) OpCodes.Dispose();
            if (OnDeviceDisconnectedEvent != null) OnDeviceDisconnectedEvent(this);
            OnDeviceDisconnectedEvent = null;
            SubscribeToEvent(OpenMultiSetupDialogHandler, false);
        }

        public bool Setup(string setupPath, bool runAfterSetup) { return Setup(SerialNumber.ToString(), setupPath, runAfterSetup); }
        public bool Setup(string serialNumber, string setupPath) { return Setup(serialNumber, setupPath, false); }
        /// <summary>
        /// Loads the file into a new op-code list, stamps it with the given serial and a memory
        /// size, and sends it only when the status is Valid. Incompatible, Corrupt and Missing all
        /// return false without sending anything.
        /// </summary>
        public bool Setup(string serialNumber, string setupPath, bool runAfterSetup) {
            OpCodeList newOpCodes = (OpCodeList)Activator.CreateInstance(GetOpCodeListClass, new object[] { this });
            // On Corrupt or Missing status newOpCodes is null, and false is returned.
            SetupStatusEnum status = LoadSetup(setupPath, this, out newOpCodes);
            if (newOpCodes == null) return false;
            newOpCodes.SetSN.SerialNumber = serialNumber;
            // For a type name containing 65535K, the memory size is taken from the file's Status2;
            // for any other type, the device's current MemorySize type is used.
            if (DeviceTypeName.Contains("65535K"))
                (newOpCodes.SetMemorySize as DorbeRio.OpCodes.EC8xx.SetMemorySize).MemorySize = newOpCodes.Status2.MemorySize;
            else (newOpCodes.SetMemorySize as DorbeRio.OpCodes.EC8xx.SetMemorySize).MemorySize = MemorySize.Type;
            if (status == SetupStatusEnum.Valid) {
                Setup(newOpCodes, runAfterSetup);
                return true;
            } else return false;
        }

        /// <summary>
        /// Decrypts and deserializes the file as T. Failures are logged with the stack trace and
        /// rethrown to the caller.
        /// </summary>
        public static OpCodeList LoadSetupFile<T>(string FileName) where T : OpCodeList {
            try {
                using (IO io = new IO(FileName, false))
                    return (OpCodeList)io.DecryptAndDeserialize<T>();
            } catch (Exception e) {
                WriteToLog("Loading Step failed return null: " + e.Message + "@@@" + e.StackTrace);
                throw e;
            }
        }

        /// <summary>
        /// Swaps in a new op-code list: stops a running logger, resets the boomerang action, wires
        /// the send and data callbacks, subscribes OnStatusArrived to both status op codes and
        /// disposes the old list. It then sends Setup followed by SetSN. runAfterSetup is only
        /// stored in RunAfterSetup here.
        /// </summary>
        public void Setup(OpCodeList newOpCodes, bool runAfterSetup) {
            if (Running) Stop();
            OpCodeList oldCodes = OpCodes; OpCodes = newOpCodes; OpCodes.SetBoomerang.ResetActionType();
            OpCodes.Initialize(this, Send, AddSensorReading, AddTimeStamp);
            OpCodes.Status2.OnStatusArrivedEvent += OnStatusArrived;
            OpCodes.Status.OnStatusArrivedEvent += OnStatusArrived;
            // The old list is disposed only after the new one is fully wired, so OpCodes never
            // refers to a disposed list.
            oldCodes.Dispose();
            RunAfterSetup = runAfterSetup;
            Setup();
            SetSN();
        }

        /// <summary>
        /// Static loader that returns the file's ID; exceptions from LoadSetupFile propagate to the
        /// caller.
        /// </summary>
        public static SetupFileID LoadSetup(string path, out OpCodeList opCodes) {
            opCodes = MicroXDevice.LoadSetupFile<DorbeRio.OpCodes.EC8xx.OpCodeList>(path);
            return opCodes.ID;
        }

        /// <summary>
        /// Classifies a setup file as Missing when it does not exist, Corrupt when loading gives
        /// null or throws, Incompatible when the device rejects it, and Valid otherwise. For a
        /// Valid file, the path is also remembered as the last template setup file.
        /// </summary>
        public static SetupStatusEnum LoadSetup(string path, MicroXDevice deviceInfo, out OpCodeList opCodes) {
            FileInfo fi = new FileInfo(path);
            SetupStatusEnum status = SetupStatusEnum.Idle;
            opCodes = null;
            try {
                if (fi.Exists) {
                    deviceInfo.Log("Loading setup file: " + path);
                    opCodes = deviceInfo.LoadSetupFile(path);
                    deviceInfo.Log("Setup file loaded successfully. Parsing...");
                    if (opCodes == null) status = SetupStatusEnum.Corrupt;
                    else if (deviceInfo.CompatibleWith(opCodes)) {
                        status = SetupStatusEnum.Valid;
                        DorbeRioSettings.LastTemplateSetupFile = path;
                    } else status = SetupStatusEnum.Incompatible;
                    deviceInfo.Log("Done parsing " + path);
                } else
                    status = SetupStatusEnum.Missing;
            } catch (Exception) {
                // Any exception, including one thrown by CompatibleWith after loading, is reported
                // as Corrupt.
                status = SetupStatusEnum.Corrupt;
            }

            return status;
        }

        public bool UnitHasFunctionality(UnitFunctionalityEnum functionality) {
            return UnitFunctionalities.Contains(functionality);
        }

        public abstract UnitFunctionalityEnum[] UnitFunctionalities { get; }

        public virtual string IntervalCustomFormat {
            get {
                return @"HH:mm:ss";
            }
        }

        /// <summary>
        /// A new topmost form is passed as owner, so the box appears in front of other windows.
        /// </summary>
        private void ErrorMessageBox(string error, string title) {
            MessageBox.Show(new Form { TopMost = true }, error, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Appends a time-stamped line to a per-run log file in the all-users folder. The file name
        /// is fixed on first use from the run number padded to four digits and the start time, so
        /// run 7 is written as 0007. The static writer is opened once in append mode with a version
        /// header and flushed after every line; errors go to the debug log.
        /// </summary>
        public static void WriteToLogFile(string str) {
            string defaultLogfileName = "";
            try {
                if (DorbeRioSettings.LogFileName == null)
                    DorbeRioSettings.LogFileName = DataNetBase.Settings.SettingsFile.AllUsersPath + @"\DataSuite " + BaseSettings.RunNumber.ToString("0000") + " " + System.DateTime.Now.ToString("dd.MM.yy HH.mm.ss") + @" - MicroX Log# .txt";
                defaultLogfileName = DorbeRioSettings.LogFileName;
                str = DateTime.Now.ToString() + " " + str;
                if (LogFileWriter == null) {
                    LogFileWriter = new StreamWriter(defaultLogfileName, true);
                    string title = "DataSuite Version: " + BaseSettings.AssemblyVersion + "\r\n";
                    LogFileWriter.WriteLine(title);
                }
                LogFileWriter.WriteLine(str);
                LogFileWriter.Flush();
            } catch (Exception e) {
                WriteToLog("LogFile Exception: " + defaultLogfileName + " " + e.Message);
            }
        }

    }
}
