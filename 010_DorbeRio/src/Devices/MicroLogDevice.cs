/*
 * Drives a MicroLog logger: it attaches a transport, builds the opcode list for its protocol, and
 * routes every incoming report through that list's analysis. Initialize stores the SetDevice
 * delegate, attaches the device, creates the list with this device as argument, and subscribes to
 * both status replies. Only then does it hand Send to the base as the outgoing path. Commands
 * queue through InvokeOpCodeAux, which pairs each generic opcode with the method that sends it
 * and, for some, a follow-up step. Analyze drives the packet-by-packet download, and firmware
 * upload advances one echoed segment at a time. Subclasses hide the static identity members with
 * new.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using DataNetBase;
using DataNetBase.Defintions;
using DataNetBase.Devices;
using DataNetBase.Forms;
using DataNetBase.Sensors;
using DorbeRio.Forms.Common.Firmware;
using DorbeRio.OpCodes;
using DorbeRio.Settings;
using UsbLibrary;
using static DorbeRio.Settings.SettingsFile;

namespace DorbeRio.Devices
{
    /// <summary>
    /// A MicroLog (EC8xx protocol) logger on USB HID: temperature, humidity, dew point and one
    /// external input. Reports go out through the HID device of its UID and come back through
    /// Device_DataRecieved, which hands them to the opcode list's analysis.
    /// </summary>
    [Serializable]
    public class MicroLogDevice : MicroXDevice, ISerializable
    {
        /// <summary>
        /// Subclasses hide these with static new to use their own lengths.
        /// </summary>
        public const int CommentLength = 16, SNLength = 8;
        /// <summary>
        /// Matched in GetDeviceType. Subclasses declare their own pair with new.
        /// </summary>
        protected static readonly DeviceDescription _DeviceID = new DeviceDescription(0x10C4, 0xEA61, Win32Usb.HIDGuid);
        protected static readonly ProtocolTypeEnum _ProtocolType = ProtocolTypeEnum.EC8xx;
        public static Type Type { get { return typeof(MicroLogDevice); } }
        public static DeviceDescription DeviceID { get { return _DeviceID; } }
        public static ProtocolTypeEnum ProtocolType { get { return _ProtocolType; } }
        public static string staticFirmwareDeviceName { get { return "MicroLog"; } }
        public static ImageKey TreeViewImageKey { get { return new ImageKey(13, Properties.Resources.MicrologTree); } }

        /// <summary>The HID device this logger talks through.</summary>
        [NonSerialized]
        public SpecifiedDevice Device;

        public MicroLogDevice() : base() { }
        /// <summary>
        /// Only stores the UID. No device is attached and no opcode list exists until Initialize
        /// runs.
        /// </summary>
        public MicroLogDevice(string UID) : base() { this.UID = UID; }
        /// <summary>
        /// Attaches the device and builds the opcode list at once.
        /// </summary>
        public MicroLogDevice(string UID, SetDeviceDelegate SetDeviceMethod, Coordinator ParentCoordinator) : base() { Initialize(UID, SetDeviceMethod, ParentCoordinator); }
        /// <summary>
        /// The NonSerialized Device field comes back null and needs Initialize again.
        /// </summary>
        public MicroLogDevice(SerializationInfo info, StreamingContext ctxt) : base(info, ctxt) { }

        #region Identity
        /// <summary>
        /// DeclaringType is MicroLogDevice, so subclasses must redeclare this method with new to
        /// answer for their own pair.
        /// </summary>
        public static Type GetDeviceType(uint VID, uint PID) { return DeviceID.Matches(VID, PID) ? MethodBase.GetCurrentMethod().DeclaringType : null; }
        public override ProtocolTypeEnum Protocol { get { return _ProtocolType; } }
        public override Type GetOpCodeListClass { get { return typeof(DorbeRio.OpCodes.EC8xx.OpCodeList); } }
        public override Version ThresholdOldestFW { get { return new Version(0, 0); } }
        public override bool SupportsAveraging { get { return true; } }
        public override Version MinimumFirmwareForBoomerang { get { return new Version(0, 0, 67); } }
        protected virtual bool HasFirmwareBuild { get { return false; } }
        internal override string FirmwareDeviceName { get { return staticFirmwareDeviceName; } }
        internal override string[] FirmwareUpdateCenterStringCollection { get { return new[] { FirmwareDeviceName }; } }
        internal override int TreeViewImageIndex { get { return TreeViewImageKey.Key; } }
        /// <summary>
        /// Plain decimal form of the numeric serial number, for example 12345678.
        /// </summary>
        public override string SerialNumberString { get { return SerialNumber.ToString(); } }
        /// <summary>
        /// No icon is shown while offline or above MED_BATTERY_LEVEL. Above LOW_BATTERY_LEVEL up to
        /// MED the middle icon is shown, and at or below LOW the lowest icon is shown.
        /// </summary>
        public override Image BatteryImage { get { return Offline || BatteryLevel > MED_BATTERY_LEVEL ? null : BatteryLevel > LOW_BATTERY_LEVEL ? Properties.Resources.status_battery_2_map : Properties.Resources.status_battery_1_map; } }
        public override Image DeviceOfflineImage { get { return Properties.Resources.Microlog_map_new_dis; } }
        public override Image DeviceOnlineImage { get { return Properties.Resources.Microlog_map_new; } }
        public override MemorySizeInfo[] AvailableMemorySizes { get { return new[] { new MemorySizeInfo(MemorySizeEnum.K16), new MemorySizeInfo(MemorySizeEnum.K52) }; } }
        public override UnitFunctionalityEnum[] UnitFunctionalities { get { return new[] { UnitFunctionalityEnum.CyclicRun, UnitFunctionalityEnum.PushToRun, UnitFunctionalityEnum.TimerRun, UnitFunctionalityEnum.StopOnDisconnect, UnitFunctionalityEnum.DeepSleep }; } }
        /// <summary>
        /// Matches the four sensors SetDeviceSensors adds: internal temperature, humidity, external
        /// input and dew point.
        /// </summary>
        internal override byte GetMaximumNumberOfSensors() { return 4; }
        #endregion

        #region Initialization
        /// <summary>
        /// Reuses the stored UID, so the UID must have been set before this overload is called.
        /// </summary>
        public override void Initialize(SetDeviceDelegate SetDeviceMethod, Coordinator ParentCoordinator) { Initialize(UID, SetDeviceMethod, ParentCoordinator); }

        protected override void Initialize(string UID, SetDeviceDelegate SetDeviceMethod, Coordinator ParentCoordinator)
        {
            // Must come before InitializeDevice, which looks the device up through SetDevice.
            SetDevice = SetDeviceMethod;
            InitializeDevice(UID);
            // GetOpCodeListClass is virtual, so MicroLiteIDevice gets its ML1 list here. Reports
            // that arrive before this line are dropped by OnDataReceived, because OpCodes is still
            // null.
            OpCodes = (OpCodeList)Activator.CreateInstance(GetOpCodeListClass, new object[] { this });
            // Status and Status2 replies both fill the device in the same way.
            OpCodes.Status.OnStatusArrivedEvent += OnStatusArrived;
            OpCodes.Status2.OnStatusArrivedEvent += OnStatusArrived;
            // Send becomes the path the base uses for outgoing reports.
            Initialize(UID, Send, ParentCoordinator, Protocol);
            Initialize();
        }

        /// <summary>Attaches the HID device of this UID and listens to its reports.</summary>
        protected override void InitializeDevice(string UID)
        {
            this.UID = UID;
            // Detaching first keeps a repeated initialization from handling each report twice.
            if (Device != null) Device.DataRecieved -= Device_DataRecieved;
            // A missing SetDevice, or a result that is not a SpecifiedDevice, leaves Device null,
            // and Send then throws.
            Device = SetDevice == null ? null : SetDevice(UID) as SpecifiedDevice;
            if (Device != null) Device.DataRecieved += Device_DataRecieved;
        }

        protected override void CustomInitialization() { SetupForm = new DorbeRio.Forms.EC8xx.SetupWrapper(UID, this); }

        public override void SetDeviceSensors()
        {
            // The base runs first. The four sensors are then added under SetSensorLock so
            // PopulateSensorInfo cannot interleave with the rebuild.
            base.SetDeviceSensors();
            lock (SetSensorLock)
            {
                try
                {
                    AddInternalDigitalTemperatureSensor();
                    AddInternalHumiditySensor();
                    AddExternalSensor();
                    AddDewPointSensor();
                }
                catch (Exception e) { Log(e.Message); }
            }
        }

        public override void Dispose()
        {
            if (Device != null) Device.DataRecieved -= Device_DataRecieved;
            base.Dispose();
        }
        #endregion

        #region Communication
        public override void Send(byte[] report)
        {
            // Throws both when no device is attached and when the unit is marked offline. The
            // report is logged before it is written.
            if (Device == null || Offline) throw new Exception("Device interface not set");
            LogOutgoing(report);
            Device.SendData(report);
        }

        /// <summary>
        /// A virtual hook shared by both transports: MicroLiteIDevice subscribes this same handler
        /// to its COM port.
        /// </summary>
        protected virtual void Device_DataRecieved(object sender, USBDataReceivedEventArgs args) { OnDataReceived(sender, args); }

        protected virtual void OnDataReceived(object sender, USBDataReceivedEventArgs args)
        {
            // Ignores reports until Initialize has built the opcode list.
            if (OpCodes == null) return;
            LogIncoming(args.data);
            // Every report, even one the analysis rejects, refreshes the last communication time.
            LastCommunicationTime = DateTime.Now;
            ErrorCodeEnum errorCode;
            // The opcode list parses the report and reports what it was. Analyze decides what to
            // do next from that.
            Analyze(OpCodes.Analyze(args.data, out errorCode), errorCode);
        }

        /// <summary>Carries a download on from what the last report told.</summary>
        protected virtual void Analyze(AnalysisResultEnum analysisResultEnum, ErrorCodeEnum errorCode)
        {
            switch (analysisResultEnum)
            {
                // Example: info announcing 40 packets resets the counter to 0, marks the download
                // running and asks for the first packet. An EndOfPackets message, or 0 packets,
                // finishes at once as a success with nothing to fetch.
                case AnalysisResultEnum.DownloadInfoReceived:
                    NumberOfDownloadPackets = (int)OpCodes.Download.NumberOfPackets;
                    CurrentDownloadPacketNumber = 0;
                    if (OpCodes.Download.MessageType == DorbeRio.OpCodes.Generic.Download.MessageTypeEnum.EndOfPackets) DownloadFinished(true);
                    else if (NumberOfDownloadPackets > 0) { Downloading = true; OpCodes.Download.Next(); }
                    else DownloadFinished(true);
                    break;
                case AnalysisResultEnum.DownloadNextPacket:
                    CurrentDownloadPacketNumber++;
                    // Example: packet 10 of 40 gives 10 * 100 / 40 = 25 in integer math. Min caps
                    // the value at 100 if more packets arrive than were announced, and the guard
                    // avoids dividing by zero.
                    if (NumberOfDownloadPackets > 0) QueueProgress = (byte)Math.Min(100, CurrentDownloadPacketNumber * 100 / NumberOfDownloadPackets);
                    // Cancellation is only honoured between packets. The flag is cleared so the
                    // next download starts clean, and the download ends as a failure.
                    if (DownloadPendingCancellation) { DownloadPendingCancellation = false; DownloadFinished(false); }
                    else DownloadNext();
                    break;
                case AnalysisResultEnum.FinishedDownloading:
                    DownloadFinished(true);
                    break;
                case AnalysisResultEnum.Calibration:
                    // Releases the getCalibrationMRE wait handle for whoever waits on the
                    // calibration reply.
                    getCalibrationMRE.Set();
                    break;
                case AnalysisResultEnum.Error:
                    Log("Analysis error: " + errorCode);
                    // An error ends a download in progress as a failure. Outside a download it is
                    // only logged. Analysis results not listed here are ignored.
                    if (Downloading) DownloadFinished(false);
                    break;
            }
        }

        /// <summary>Ends a download: the data is saved and checked for alarms when it succeeded.</summary>
        protected virtual void DownloadFinished(bool success)
        {
            // Downloading is cleared on both outcomes. A failure leaves Downloaded unset and saves
            // nothing.
            Downloading = false;
            FinishedDownloading = success;
            if (!success) return;
            Downloaded = true;
            // Alarms are checked before the file is saved and the tooltip refreshed.
            CheckForDownloadAlarm();
            SaveDataFile();
            UpdateToolTip();
        }

        /// <summary>After a finished download the opcode still holds Next: a download anew sets Anew before it goes out.</summary>
        public override APIResult DownloadAnew()
        {
            // Because the command lives on the shared opcode, OpCodeAckArrivedFor then sees Anew
            // and does not treat the acknowledgement as a DownloadNext.
            OpCodes.Download.Command = DorbeRio.OpCodes.Generic.Download.DownloadCommandEnum.Anew;
            return base.DownloadAnew();
        }

        public override void OpCodeAckArrivedFor(byte[] data, params byte[] OpCodeAcknowledged)
        {
            // Reads only the first acknowledged opcode byte, so at least one byte must be passed.
            // A Download acknowledgement while the command is Next closes the pending
            // DownloadNext. Everything else goes to the base handling.
            if (OpCodeAcknowledged[0] == (byte)DorbeRio.OpCodes.EC8xx.OpCodeSendEnum.Download && OpCodes.Download.Command == DorbeRio.OpCodes.Generic.Download.DownloadCommandEnum.Next)
                EndInvokeOpCode(GenericOpCodeEnum.DownloadNext);
            else base.OpCodeAckArrivedFor(data, OpCodeAcknowledged);
        }

        /// <summary>
        /// A status reply fills the device from the logger; the first one of a new unit hands it to
        /// the coordinator to be sorted out.
        /// </summary>
        protected override void OnStatusArrived()
        {
            lock (StatusReceivedLock)
            {
                DorbeRio.OpCodes.Generic.Setup status = OpCodes.Status;
                uint sn;
                // A serial such as "12345678" is stored as 12345678. A text that does not parse as
                // uint, such as an empty one, keeps the previous serial number.
                if (uint.TryParse(status.SN, out sn)) SerialNumber = sn;
                // A null comment keeps the current one.
                if (status.Comment != null) Comment = status.Comment;
                FirmwareVersion = status.FirmwareVersion;
                PCBVersion = status.PCBVersion;
                FWRevision = status.FWRevision;
                // A battery reading of 0 is ignored, so the last known level stays.
                if (status.BatteryLevel != 0) BatteryLevel = status.BatteryLevel;
                DeviceType = status.DeviceType;
                TimeBetweenSamples = status.Interval;
                AlarmDelay = status.AlarmDelay;
                // Any status reply marks the unit online and ready.
                Offline = false;
                Ready = true;
                Running = status.RunMode;
                // Sensor info is filled from this status before the base handling and the
                // new-device check run.
                PopulateSensorInfo();
                base.OnStatusArrived();
                // Only a unit still in the NewDeviceFound stage is handed on, and only when a
                // handler is set.
                if (IdentificationStage == IdentificationStages.NewDeviceFound && SortOutNewDevice != null)
                    SortOutNewDevice(this);
                UpdateImage();
                UpdateToolTip();
            }
            // The status itself answers the status request (a PicoLite's plain acknowledgement of it is ignored):
            // the queue goes on instead of waiting for the request's retries to run out.
            EndInvokeOpCode(GenericOpCodeEnum.Status);
        }

        internal override void PopulateSensorInfo()
        {
            // Uses the same lock as SetDeviceSensors, so values are never written into a sensor
            // list that is being rebuilt.
            lock (SetSensorLock)
            {
                PopulateInternalTemperature();
                PopulateInternalHumidity();
                PopulateExternalSensor();
                PopulateDewPoint();
            }
        }
        #endregion

        #region Commands
        public override APIResult InvokeOpCodeAux(GenericOpCodeEnum GenericOpCode)
        {
            // Each case pairs the opcode with the method that sends it. Where a second delegate is
            // given (CalibrationSet, FirmwareUploadDoneAcked, SetBoomerangNextStep, SetDFUAcked),
            // it is the follow-up step, and null means none. Unlisted opcodes fall through to the
            // base dispatch.
            switch (GenericOpCode)
            {
                case GenericOpCodeEnum.Status2: return OpCodes.InvokeOpCode(GenericOpCode, new APICommandDelegate(GetStatus2), null, DefaultOnFailedMethodArray);
                case GenericOpCodeEnum.SetCalibration: return OpCodes.InvokeOpCode(GenericOpCode, new APICommandDelegate(SetCalibration), new APICommandDelegate(CalibrationSet), DefaultOnFailedMethodArray);
                case GenericOpCodeEnum.GetCalibration: return OpCodes.InvokeOpCode(GenericOpCode, new APICommandDelegate(GetCalibration), null, DefaultOnFailedMethodArray);
                case GenericOpCodeEnum.DefaultCalibration: return OpCodes.InvokeOpCode(GenericOpCode, new APICommandDelegate(DefaultCalibration), null, DefaultOnFailedMethodArray);
                case GenericOpCodeEnum.FirmwareUpload: return OpCodes.InvokeOpCode(GenericOpCode, new APICommandDelegate(FirmwareUpload), null, DefaultOnFailedMethodArray);
                case GenericOpCodeEnum.FirmwareUploadDone: return OpCodes.InvokeOpCode(GenericOpCode, new APICommandDelegate(FirmwareUploadDone), new APICommandDelegate(FirmwareUploadDoneAcked), DefaultOnFailedMethodArray);
                case GenericOpCodeEnum.GetBoomerang: return OpCodes.InvokeOpCode(GenericOpCode, new APICommandDelegate(GetBoomerangInfo), null, DefaultOnFailedMethodArray);
                case GenericOpCodeEnum.SetBoomerang: return OpCodes.InvokeOpCode(GenericOpCode, new APICommandDelegate(SetBoomerangInfo), new APICommandDelegate(SetBoomerangNextStep), DefaultOnFailedMethodArray);
                case GenericOpCodeEnum.MarkTimeStamp: return OpCodes.InvokeOpCode(GenericOpCode, new APICommandDelegate(MarkTimeStamp), null, DefaultOnFailedMethodArray);
                case GenericOpCodeEnum.SetDFU: return OpCodes.InvokeOpCode(GenericOpCode, new APICommandDelegate(SetDFU), new APICommandDelegate(SetDFUAcked), DefaultOnFailedMethodArray);
                case GenericOpCodeEnum.SetDefinedSensor: return OpCodes.InvokeOpCode(GenericOpCode, new APICommandDelegate(SetDefinedSensor), null, DefaultOnFailedMethodArray);
                default: return base.InvokeOpCodeAux(GenericOpCode);
            }
        }

        /// <summary>
        /// The public overload queues the request, and the OpCodeInvokerArgs overload below is what
        /// sends it.
        /// </summary>
        public APIResult GetStatus2() { return InvokeOpCode(GenericOpCodeEnum.Status2); }
        public virtual APIResult MarkTimeStamp(OpCodeInvokerArgs args) { OpCodes.MarkTimeStamp.Run(); return APIResult.OK; }
        public override APIResult SetDFU() { return InvokeOpCode(GenericOpCodeEnum.SetDFU); }
        public override APIResult EraseEprom() { return InvokeOpCode(GenericOpCodeEnum.EraseEprom); }
        /// <summary>Whether the production test can start on this unit; the families with a tester say what is missing.</summary>
        public virtual bool IsReadyToRunTest(out string errorSuccess) { errorSuccess = null; return true; }
        protected APIResult GetStatus2(OpCodeInvokerArgs args) { OpCodes.Status2.Run(); return APIResult.OK; }


        /// <summary>A user-defined external sensor is sent to the logger after the setup.</summary>
        public override APIResult Setup()
        {
            // Only the base setup's result is returned. The queued SetDefinedSensor is sent only
            // when the setup enables the external input and a defined sensor is present.
            APIResult result = base.Setup();
            if (OpCodes.Setup.ExternalSensorActive && OpCodes.SetDefinedSensor.ExternalSensorInfo != null) InvokeOpCode(GenericOpCodeEnum.SetDefinedSensor);
            return result;
        }
        protected APIResult SetDefinedSensor(OpCodeInvokerArgs args) { OpCodes.SetDefinedSensor.Run(); return APIResult.OK; }

        protected override APIResult RunStarted(OpCodeInvokerArgs args)
        {
            // Marked running at once. The queued status request then confirms or corrects this
            // from the logger.
            Running = true;
            GetStatus();
            return APIResult.OK;
        }

        protected override APIResult SetUp(OpCodeInvokerArgs args)
        {
            APIResult result = base.SetUp(args);
            // Runs only when a run was requested and the unit is runnable. The flag is cleared
            // before Run is queued, so a later setup does not start another run.
            if (RunAfterSetup && Runnable) { RunAfterSetup = false; InvokeOpCode(GenericOpCodeEnum.Run); }
            return result;
        }

        public override APIResult AutoSetup(bool Autorun, bool RunAfterSetup, SensorInformation sensorInformation)
        {
            // Example: Autorun true with RunAfterSetup false still sets the flag to true, so the
            // run follows the setup.
            this.RunAfterSetup = RunAfterSetup || Autorun;
            return sensorInformation == null ? DefaultSetup() : DefaultSetup(sensorInformation);
        }

        /// <summary>Sends the setup the logger reported last, so it restarts unchanged.</summary>
        protected override APIResult DefaultSetup()
        {
            DorbeRio.OpCodes.Generic.Setup setup = OpCodes.Setup;
            // Rebuilds the setup from the values the opcode already holds.
            ConstructSetup(ref setup);
            return Setup();
        }

        protected override APIResult DefaultSetup(SensorInformation SensorInfo)
        {
            DorbeRio.OpCodes.Generic.Setup setup = OpCodes.Setup;
            ConstructSetup(ref setup);
            // The external input is enabled only when a sensor is given. Its type is mapped
            // through GetExternalSensorType, which yields NULL for a sensor type with no local
            // match.
            OpCodes.Setup.ExternalSensorActive = SensorInfo != null;
            if (SensorInfo != null) OpCodes.Setup.ExternalSensorType = GetExternalSensorType(SensorInfo.SensorType);
            return Setup();
        }

        /// <summary>
        /// Sends the packet request directly, without the command queue. Its acknowledgement is
        /// matched in OpCodeAckArrivedFor.
        /// </summary>
        public override APIResult DownloadNext() { OpCodes.Download.Next(); return APIResult.Success; }
        public override APIResult DownloadTimeStamps() { return InvokeOpCode(GenericOpCodeEnum.DownloadTimeStamp); }

        /// <summary>
        /// Reads the file with the EC8xx opcode list type.
        /// </summary>
        public override OpCodeList LoadSetupFile(string FileName) { return LoadSetupFile<DorbeRio.OpCodes.EC8xx.OpCodeList>(FileName); }

        protected override void OpenMultiSetupDialog(DeviceList<GenericDevice> deviceInfoList, GenericDevice clickedDevice)
        {
            // Only the clicked device opens the dialog, so a multi-selection opens it once.
            if (clickedDevice != this) return;
            List<DorbeRio.Forms.Common.GenericSetup> setups = new List<DorbeRio.Forms.Common.GenericSetup>();
            foreach (GenericDevice device in deviceInfoList)
                if (device is MicroLogDevice && device.GetType() == GetType() && device != this) setups.Add((device as MicroLogDevice).SetupForm);
            OpenSetupDialog(setups.ToArray(), false, false);
        }
        #endregion

        #region Calibration
        public override APIResult GetCalibration() { return InvokeOpCode(GenericOpCodeEnum.GetCalibration); }
        protected APIResult GetCalibration(OpCodeInvokerArgs args) { OpCodes.GetCalibration.Run(); return APIResult.OK; }
        public override APIResult SetCalibration(Form parent, ProcessingRequestMessages msgs)
        {
            // The processing request is shown only when a parent form is given. The command is
            // queued either way.
            if (parent != null) ProcessCalibrationRequest(parent, msgs);
            return InvokeOpCode(GenericOpCodeEnum.SetCalibration);
        }
        protected APIResult SetCalibration(OpCodeInvokerArgs args) { OpCodes.SetCalibration.Run(); return APIResult.OK; }
        protected APIResult CalibrationSet(OpCodeInvokerArgs args)
        {
            // After the logger confirms, the calibration is reported as done and read back from
            // the logger.
            OnDeviceCalibrated(true);
            GetCalibration();
            return APIResult.OK;
        }
        protected override APIResult UpdateCalibration() { return GetCalibration(); }

        /// <summary>Copies the new factors of the internal and external inputs into the calibration command.</summary>
        protected override APIResult CreateCalibrationCommands(CalibrationParameters calibrationParameterInfo, bool run, Form parent, ProcessingRequestMessages msgs)
        {
            if (calibrationParameterInfo != null)
            {
                // Factors and zeros are indexed by the sensor types in slots 0, 1 and 2, so those
                // three sensors must exist. A null parameter set sends the values the command
                // already holds.
                OpCodes.SetCalibration.InternalTemperatureGain = calibrationParameterInfo.FactorArray[(int)SensorInfoList[0].SensorType];
                OpCodes.SetCalibration.InternalTemperatureOffset = calibrationParameterInfo.ZeroArray[(int)SensorInfoList[0].SensorType];
                OpCodes.SetCalibration.InternalHumidityGain = calibrationParameterInfo.FactorArray[(int)SensorInfoList[1].SensorType];
                OpCodes.SetCalibration.InternalHumidityOffset = calibrationParameterInfo.ZeroArray[(int)SensorInfoList[1].SensorType];
                OpCodes.SetCalibration.ExternalSensorGain = calibrationParameterInfo.FactorArray[(int)SensorInfoList[2].SensorType];
                OpCodes.SetCalibration.ExternalSensorOffset = calibrationParameterInfo.ZeroArray[(int)SensorInfoList[2].SensorType];
                CalibrationParametersArray[0] = calibrationParameterInfo;
            }
            APIResult result = SetCalibration(parent, msgs);
            // Set after the command is queued. SetUp consumes the flag on a later setup.
            if (run) RunAfterSetup = true;
            return result;
        }

        public override APIResult GetDefaultCalibrationMode() { return DefaultCalibration(DorbeRio.OpCodes.Generic.Calibration.DefaultCalibrationMethodEnum.Get); }
        /// <summary>
        /// Passing false maps to Get, so it only queries the current mode.
        /// </summary>
        public override APIResult SetDefaultCalibrationMode(bool enabled) { return DefaultCalibration(enabled ? DorbeRio.OpCodes.Generic.Calibration.DefaultCalibrationMethodEnum.Set : DorbeRio.OpCodes.Generic.Calibration.DefaultCalibrationMethodEnum.Get); }
        public override APIResult RestoreFactoryDefaultCalibrationData() { return DefaultCalibration(DorbeRio.OpCodes.Generic.Calibration.DefaultCalibrationMethodEnum.Restore); }
        /// <summary>
        /// True only when the Save request is accepted with OK.
        /// </summary>
        internal override bool SaveCalibrationInformationAsFactoryDefault() { return DefaultCalibration(DorbeRio.OpCodes.Generic.Calibration.DefaultCalibrationMethodEnum.Save) == APIResult.OK; }
        APIResult DefaultCalibration(DorbeRio.OpCodes.Generic.Calibration.DefaultCalibrationMethodEnum Method)
        {
            // The method is stored on the shared opcode before the request is queued, so the
            // sender reads it when the queue runs it.
            OpCodes.DefaultCalibration.Method = Method;
            return InvokeOpCode(GenericOpCodeEnum.DefaultCalibration);
        }
        protected APIResult DefaultCalibration(OpCodeInvokerArgs args) { OpCodes.DefaultCalibration.Run(); return APIResult.OK; }
        #endregion

        #region Firmware
        protected override void StartAutoFirmwareUpload(bool checkPassword, bool requireStopMode)
        {
            // With stop mode required, a running unit gets a message and no upload starts.
            if (requireStopMode && Running) { ShowMessage(BaseSettings.GetString("MSG1465")); return; }
            // Without a loaded firmware image the request is only logged.
            if (!OpCodes.FirmwareUpload.Initialized) { Log("No firmware image for " + FirmwareDeviceName); return; }
            lock (FirmwareUploadLock)
            {
                // Clears an old cancellation and rewinds the image, so every start begins at the
                // first segment.
                FirmwareUpdatePendingCancellation = false;
                OpCodes.FirmwareUpload.Reset();
                DorbeRio.OpCodes.EC8xx.FirmwareSegmentUploaded segments = OpCodes.FirmwareSegmentUploaded as DorbeRio.OpCodes.EC8xx.FirmwareSegmentUploaded;
                // Removing the handler before adding it keeps exactly one subscription across
                // repeated starts. A list that is not EC8xx yields null, and no handler is
                // attached.
                if (segments != null) { segments.PacketReceivedEvent -= FirmwareSegmentUploaded; segments.PacketReceivedEvent += FirmwareSegmentUploaded; }
                DeviceState = DeviceStateEnum.UPDATE_FIRMWARE;
                // Sends the first segment. Each echo then drives the next one through
                // FirmwareSegmentUploaded.
                AutoFirmwareUpload();
            }
        }

        /// <summary>
        /// A virtual hook for families that start the upload differently.
        /// </summary>
        protected virtual void AutoFirmwareUpload() { FirmwareUpload(); }

        /// <summary>The logger echoed a segment: the next one goes out, or the upload is closed.</summary>
        void FirmwareSegmentUploaded(string Address, byte[] data)
        {
            // Cancellation and a mismatched echo both stop the loop without sending another
            // segment.
            if (FirmwareUpdatePendingCancellation) { UpdatingFirmware = false; return; }
            if (!OpCodes.FirmwareSegmentUploaded.VerifyContents(OpCodes.FirmwareUpload)) { Log("Firmware segment " + Address + " came back different"); UpdatingFirmware = false; return; }
            // The echoed segment is done: the next one goes to the address after it.
            OpCodes.FirmwareUpload.ShiftIndex();
            // The progress value comes from the upload opcode itself, taken after the index has
            // moved.
            QueueProgress = (byte)OpCodes.FirmwareUpload.ProgressPercent;
            if (OpCodes.FirmwareUpload.FinishedUploading) FinishFirmwareUpload();
            else FirmwareUpload();
        }

        public override APIResult FirmwareUpload() { return InvokeOpCode(GenericOpCodeEnum.FirmwareUpload); }
        public virtual APIResult FirmwareUpload(OpCodeInvokerArgs args) { OpCodes.FirmwareUpload.Run(); return APIResult.OK; }
        public virtual APIResult FinishFirmwareUpload() { return FirmwareUploadDone(); }
        /// <summary>
        /// The state switches to installing before the closing command is queued.
        /// </summary>
        public override APIResult FirmwareUploadDone() { DeviceState = DeviceStateEnum.INSTALLING_FIRMWARE; return InvokeOpCode(GenericOpCodeEnum.FirmwareUploadDone); }
        protected APIResult FirmwareUploadDone(OpCodeInvokerArgs args) { OpCodes.FirmwareUploadDone.Run(); return APIResult.OK; }
        public virtual APIResult FirmwareUploadDoneAcked(OpCodeInvokerArgs args)
        {
            // After the closing acknowledgement the upload flag and progress are cleared, and the
            // update is logged when a coordinator exists.
            UpdatingFirmware = false;
            QueueProgress = 0;
            if (ParentCoordinator != null) ParentCoordinator.LogFirmwareUpdate(this);
            return APIResult.OK;
        }

        protected override void RegisterFirmwareForm(FirmwareForm FWForm)
        {
            // Hooks the form onto segment echoes and completion. Lists that are not EC8xx yield
            // null here, and the form then gets no events.
            DorbeRio.OpCodes.EC8xx.FirmwareSegmentUploaded segments = OpCodes.FirmwareSegmentUploaded as DorbeRio.OpCodes.EC8xx.FirmwareSegmentUploaded;
            if (segments != null) segments.PacketReceivedEvent += FWForm.PacketReceivedByDevice;
            DorbeRio.OpCodes.EC8xx.FirmwareUploadDone done = OpCodes.FirmwareUploadDone as DorbeRio.OpCodes.EC8xx.FirmwareUploadDone;
            if (done != null) done.FinishedUploadingFileEvent += FWForm.FirmwareUploadComplete;
        }

        /// <summary>
        /// Starts only when auto update is being enabled and an update is available. It skips the
        /// password check and requires stop mode.
        /// </summary>
        internal override void SetFirmwareAutoUpdateMode(bool EnableAutoUpdate) { if (EnableAutoUpdate && UpdateDevice == DeviceUpdateEnum.UpdateAvailable) StartAutoFirmwareUpload(false, true); }
        #endregion

        #region Boomerang
        /// <summary>
        /// Resets the action type so the read starts from the first part of the record.
        /// </summary>
        public override APIResult GetBoomerangInfo() { OpCodes.GetBoomerang.ResetActionType(); return InvokeOpCode(GenericOpCodeEnum.GetBoomerang); }
        protected override APIResult GetBoomerangInfo(OpCodeInvokerArgs args) { OpCodes.GetBoomerang.Run(); return APIResult.OK; }
        /// <summary>Asks for the next part of the record until Bank1 has come in.</summary>
        public override APIResult GetBoomerangFinish()
        {
            if (OpCodes.GetBoomerang.Finished) return APIResult.OK;
            OpCodes.GetBoomerang.NextActionType();
            return InvokeOpCode(GenericOpCodeEnum.GetBoomerang);
        }
        /// <summary>
        /// The flag stays set until SetBoomerangNextStep runs out of parts.
        /// </summary>
        public override APIResult SetBoomerangInfo() { SettingBoomerang = true; return InvokeOpCode(GenericOpCodeEnum.SetBoomerang); }
        protected override APIResult SetBoomerangInfo(OpCodeInvokerArgs args) { OpCodes.SetBoomerang.Run(); return APIResult.OK; }
        /// <summary>Each acknowledged part is followed by the next, Info, Bank0 then Bank1.</summary>
        protected override APIResult SetBoomerangNextStep(OpCodeInvokerArgs args)
        {
            // NextActionType is true while parts remain. The reset at the end makes the next write
            // start again from Info.
            if (OpCodes.SetBoomerang.NextActionType()) return InvokeOpCode(GenericOpCodeEnum.SetBoomerang);
            OpCodes.SetBoomerang.ResetActionType();
            SettingBoomerang = false;
            return APIResult.OK;
        }
        #endregion

        #region Sensors
        /// <summary>
        /// A type counts as valid only when the reverse lookup finds a local type for it.
        /// </summary>
        public override bool LegitExternalSensorType(SensorTypeEnum sensorTypeEnum) { return GetExternalSensorType(sensorTypeEnum) != ExternalSensorTypeEnum.NULL; }
        internal override SensorTypeEnum ConvertFromLocalSensorTypeEnum(ExternalSensorTypeEnum sensorType)
        {
            // The mapping the rest of this region relies on. Unlisted types give UnknownSensor.
            switch (sensorType)
            {
                case ExternalSensorTypeEnum.MBITCurrent: return SensorTypeEnum.Current4_20mA_EC8xx;
                case ExternalSensorTypeEnum.MBITVoltage: return SensorTypeEnum.VOLTAGE_0_5V;
                case ExternalSensorTypeEnum.THERMO_COUPLE: return SensorTypeEnum.NTC103AT;
                case ExternalSensorTypeEnum.PT100: return SensorTypeEnum.THERMO_COUPLE;
                default: return SensorTypeEnum.UnknownSensor;
            }
        }
        internal override ExternalSensorTypeEnum GetExternalSensorType(SensorTypeEnum value)
        {
            // The reverse of the mapping, found by linear search, and the first match wins.
            // Example: VOLTAGE_0_5V gives MBITVoltage, and a type no entry converts to gives NULL.
            foreach (ExternalSensorTypeEnum type in new[] { ExternalSensorTypeEnum.MBITCurrent, ExternalSensorTypeEnum.MBITVoltage, ExternalSensorTypeEnum.THERMO_COUPLE, ExternalSensorTypeEnum.PT100 })
                if (ConvertFromLocalSensorTypeEnum(type) == value) return type;
            return ExternalSensorTypeEnum.NULL;
        }
        /// <summary>
        /// Looks up the system template by the converted type. A type that converts to
        /// UnknownSensor uses that key.
        /// </summary>
        internal override SensorInformation GetBySensorType(ExternalSensorTypeEnum value) { return SensorInformation.SystemSensorInfoList[ConvertFromLocalSensorTypeEnum(value)]; }
        public override SensorInformation[] GetStaticSensors()
        {
            List<SensorInformation> sensors = new List<SensorInformation>();
            // Offers three of the four mapped types; PT100 is not included.
            foreach (ExternalSensorTypeEnum type in new[] { ExternalSensorTypeEnum.MBITCurrent, ExternalSensorTypeEnum.MBITVoltage, ExternalSensorTypeEnum.THERMO_COUPLE }) sensors.Add(GetBySensorType(type));
            return sensors.ToArray();
        }

        void AddExternal(SensorTypeEnum type, out SensorInformation SensorInfo, bool ExternalSensorActive, WorkerDelegate AlarmDelayWorker_DoWork)
        {
            // A fresh sensor built from the system template, then filled in for this device and
            // the given active flag.
            SensorInfo = SensorInformation.Create(SensorInformation.SystemSensorInfoList[type], AlarmDelayWorker_DoWork);
            FillInExternalSensor(this, ref SensorInfo, ExternalSensorActive);
        }
        /// <summary>
        /// False until the opcode list exists. After that it follows the external flag in the last
        /// status.
        /// </summary>
        bool ExternalActive { get { return OpCodes != null && OpCodes.Status.ExternalSensorActive; } }
        public override void AddExternalVoltage0_10VSensor(out SensorInformation SensorInfo) { AddExternalVoltage0_10VSensor(out SensorInfo, ExternalActive, AlarmDelayWorker_DoWork); }
        /// <summary>
        /// Builds from the template that MBITVoltage converts to.
        /// </summary>
        internal override void AddExternalVoltage0_10VSensor(out SensorInformation SensorInfo, bool ExternalSensorActive, WorkerDelegate AlarmDelayWorker_DoWork) { AddExternal(ConvertFromLocalSensorTypeEnum(ExternalSensorTypeEnum.MBITVoltage), out SensorInfo, ExternalSensorActive, AlarmDelayWorker_DoWork); }
        public override void AddExternalCurrent4_20mASensor(out SensorInformation SensorInfo) { AddExternalCurrent4_20mASensor(out SensorInfo, ExternalActive, AlarmDelayWorker_DoWork); }
        internal override void AddExternalCurrent4_20mASensor(out SensorInformation SensorInfo, bool ExternalSensorActive, WorkerDelegate AlarmDelayWorker_DoWork) { AddExternal(ConvertFromLocalSensorTypeEnum(ExternalSensorTypeEnum.MBITCurrent), out SensorInfo, ExternalSensorActive, AlarmDelayWorker_DoWork); }
        public override void AddExternalNTCSensor(out SensorInformation SensorInfo) { AddExternalNTCSensor(out SensorInfo, ExternalActive, AlarmDelayWorker_DoWork); }
        /// <summary>
        /// Builds from the template that THERMO_COUPLE converts to.
        /// </summary>
        internal override void AddExternalNTCSensor(out SensorInformation SensorInfo, bool ExternalSensorActive, WorkerDelegate AlarmDelayWorker_DoWork) { AddExternal(ConvertFromLocalSensorTypeEnum(ExternalSensorTypeEnum.THERMO_COUPLE), out SensorInfo, ExternalSensorActive, AlarmDelayWorker_DoWork); }

        protected void AddInternalSensor(SensorTypeEnum type, bool active)
        {
            // Always replaces slot 0, so the internal temperature sensor must be added before the
            // sensors that fill the later slots.
            SensorInfoList[0] = SensorInformation.Create(SensorInformation.SystemSensorInfoList[type], AlarmDelayWorker_DoWork);
            SensorInfoList[0].SensorInput = 0;
            SensorInfoList[0].SensorType = type;
            SensorInfoList[0].SensorExists = true;
            // The device link is kept only when SupportsMivaraV2 is true.
            SensorInfoList[0].deviceInfo = SupportsMivaraV2 ? this : null;
            SensorInfoList[0].ActiveSensor = active;
            // Alarms are set up after every field of the slot is filled.
            InitializeAlarms(0);
        }
        /// <summary>
        /// Counts as active when no opcode list exists yet, otherwise it follows the last status.
        /// </summary>
        protected override void AddInternalNTCSensor() { AddInternalSensor(SensorTypeEnum.INTERNAL_NTC, OpCodes == null || OpCodes.Status.InternalTemperatureSensorActive); }
        protected override void AddInternalDigitalTemperatureSensor() { AddInternalSensor(SensorTypeEnum.INTERNAL_TC, OpCodes == null || OpCodes.Status.InternalTemperatureSensorActive); }
        #endregion

        #region Device information
        /// <summary>
        /// Uses MicroLogDevice as the type argument, for subclasses too.
        /// </summary>
        internal override bool Save(DateTime FileDate, string ErrorString, bool DataFile) { return Save<MicroLogDevice>(FileDate, ErrorString, DataFile); }
        internal override GenericLogger LoadDataFromTo(DateTime StartDateTime, DateTime EndDateTime) { return LoadDataFromTo<MicroLogDevice>(StartDateTime, EndDateTime); }
        /// <summary>
        /// No-ops that return OK. Subclasses override them where activation applies.
        /// </summary>
        public virtual APIResult ActivateDevice() { return APIResult.OK; }
        public virtual APIResult DeactivateDevice() { return APIResult.OK; }
        #endregion
    }
}
