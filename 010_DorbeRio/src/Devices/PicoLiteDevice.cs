/*
 * Drives a USB HID logger with one internal NTC temperature sensor by specializing the
 * MicroLiteIIDevice base. It builds its own op-code list, and InvokeOpCodeAux routes generic
 * op-codes to local handler methods. OpCodeAckArrivedFor ends each pending op-code when the device
 * acknowledges it. Status replies pass through OnStatusArrived, which copies the device's
 * calibration gain and offset into CalibrationParametersArray, the SetCalibration op-code and
 * SensorInfoList[0] before the base handling runs. A download fetches data packets first and then
 * timestamp packets, and the base is told the download finished only after the timestamp phase
 * ends. Static reference-device state is shared by all instances and drives production setup, the
 * setup wizard and tests.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Text;
using System.Management;
using UsbLibrary;
using DataNetBase;
using DataNetBase.Devices;
using System.Threading;
using System.Drawing;
using DataNetBase.OpCodes;
using DorbeRio.OpCodes;
using DorbeRio.OpCodes.PicoLite;
using DorbeRio.OpCodes.Generic;
using DorbeRio.Settings;
using DorbeRio.Forms.Common;
using DorbeRio.Forms.PicoLite;
using DataNetBase.Forms;
using DataNetBase.Defintions;
using AuxiliaryLibrary;
using AuxiliaryLibrary.Tools;
using DataNetBase.Sensors;
using DorbeRio.Forms.Common.Calibration;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Reflection;
using System.IO;
using DorbeRio.Testers.PicoLite;
using Setup = DorbeRio.OpCodes.PicoLite.Setup;
using Download = DorbeRio.OpCodes.PicoLite.Download;
using DataPacket = DorbeRio.OpCodes.PicoLite.DataPacket;
using MarkTimeStamp = DorbeRio.OpCodes.PicoLite.MarkTimeStamp;
using Reset = DorbeRio.OpCodes.PicoLite.Reset;
using SetBoomerang = DorbeRio.OpCodes.EC8xx.SetBoomerang;
using FirmwareUpload = DorbeRio.OpCodes.EC8xx.FirmwareUpload;
using FirmwareSegmentUploaded = DorbeRio.OpCodes.EC8xx.FirmwareSegmentUploaded;
using SetCalibration = DorbeRio.OpCodes.EC8xx.SetCalibration;
using GetCalibration = DorbeRio.OpCodes.EC8xx.GetCalibration;


namespace DorbeRio.Devices
{
    /// <summary>
    /// Serialized instances are rebuilt through the SerializationInfo constructor near the end of
    /// the class, which only forwards to the base.
    /// </summary>
    [Serializable]
    class PicoLiteDevice : MicroLiteIIDevice, ICalibration
    {

        #region PROPERTIES.

        public static Type Type { get { return typeof(PicoLiteDevice); } }

        /// <summary>
        /// Matched against incoming vendor and product IDs in GetDeviceType, together with the HID
        /// interface GUID from the USB library.
        /// </summary>
        protected static readonly DeviceDescription _DeviceID = new DeviceDescription(0x1F0C, 0x2000, UsbLibrary.Win32Usb.HIDGuid);
        /// <summary>
        /// Declared with new, so it hides the base field: the static ProtocolType and the Protocol
        /// override read this copy, while base code that reads its own field still sees the base
        /// value.
        /// </summary>
        protected static new readonly ProtocolTypeEnum _ProtocolType = ProtocolTypeEnum.PicoLite;

        protected override bool requiresFWUpdateNotification { get { return false; } }
        public override bool SupportsMivaraV2 { get { return false; } }
        public static string staticFirmwareDeviceName { get { return "PicoLite"; } }

        public override bool DeviceSupportsBoomerang { get { return true; } }
        public override Version MinimumFirmwareForBoomerang { get { return new Version(0, 0, 65); } }

        /// <summary>
        /// A level above 100 is not shown as a percentage but as a localized message, so 101 gives
        /// that text while 100 gives "100%".
        /// </summary>
        internal override string BatteryLevelPercentageString { get { return BatteryLevel > 100 ? SettingsFile.BaseSettings.GetString("MSG397") : BatteryLevel + "%"; } }

        public override string DeviceTypeName
        {
            get
            {
                try
                {
                    // A DeviceType missing from Names, or any failure in the in-place OEM rewrite,
                    // falls through to the catch and returns a localized fallback name.
                    string tmpString = DeviceTypes.Names[DeviceType];
                    SettingsFile.BaseSettings.SoftwareInfo.OEMizeString(ref tmpString);
                    return tmpString;
                }
                catch { return SettingsFile.BaseSettings.GetString("MSG1715"); }
            }
        }

        public override IdentificationStages IdentificationStage
        {
            get
            {
                return _IdentificationStage;
            }
            set
            {
                _IdentificationStage = value;

                // On reaching Identified, the setup wizard worker starts when autosetup applies to
                // this device, or in production mode when the serial number is 0 or a reference
                // device is online. The IsBusy check keeps a second start from being issued while
                // a run is still in progress.
                if (value == IdentificationStages.Identified)
                    if (SettingsFile.BaseSettings.AutosetupCheck.IsActive(this) ||
                        (SettingsFile.BaseSettings.ProductionMode && (SerialNumber == 0 || ReferenceDeviceExists)))
                        if (!StartInitalSetupWizardWorker.IsBusy) StartInitalSetupWizardWorker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Calibration offsets are kept in half units: GetAbsDigitalValue multiplies by this factor
        /// and IncorporateCalibrationIntoReading divides by it, so 1.5 is stored as 3 and a stored
        /// 3 reads back as 1.5.
        /// </summary>
        protected static readonly float OFFSET_FACTOR = 2.0f;

        public static string _ReferenceSetupFilePath = string.Empty;
        /// <summary>
        /// Returns null unless the stored path names an existing file. Any exception, including one
        /// from a malformed path, is caught and also yields null, so callers only ever test for
        /// null.
        /// </summary>
        public static string ReferenceSetupFilePath { get { try { if (new System.IO.FileInfo(_ReferenceSetupFilePath).Exists) return _ReferenceSetupFilePath; else throw new System.IO.IOException(); } catch (Exception) { return null; } } set { _ReferenceSetupFilePath = value; } }

        public override float SupportedFirmwareVersion { get { return 0f; } }

        protected static PicoLiteDevice _ReferenceDevice;
        public static PicoLiteDevice ReferenceDevice
        {
            get
            {
                // An offline reference device reads as null, so ReferenceDeviceExists turns false
                // even though _ReferenceDevice and ReferenceDeviceSN still hold it.
                return (_ReferenceDevice != null && !_ReferenceDevice.Offline) ? _ReferenceDevice : null;
            }
            protected set
            {
                // A newly chosen device is started with Run before it is stored. Re-assigning the
                // current device does not run it again.
                if ((value != null) && (_ReferenceDevice != value)) { value.Run(); }

                // Clearing the reference also zeroes ReferenceDeviceSN, which stops
                // OnStatusArrived from re-electing the device when it reconnects.
                ReferenceDeviceSN = (value == null) ? 0 : value.SerialNumber;

                _ReferenceDevice = value;
            }
        }
        public static bool ReferenceDeviceExists { get { return (ReferenceDevice != null); } }
        /// <summary>
        /// Requires an online reference device, an existing reference setup file and a matching
        /// serial number.
        /// </summary>
        protected bool IsPresetReferenceDevice { get { return ((ReferenceDevice != null) && (ReferenceSetupFilePath != null) && (ReferenceDevice.SerialNumber == SerialNumber)); } }
        /// <summary>
        /// Additionally requires the stored ReferenceDeviceSN to match. The two checks can differ
        /// because SNSet rewrites ReferenceDeviceSN on its own.
        /// </summary>
        public bool IsReferenceDevice { get { return IsPresetReferenceDevice && (ReferenceDeviceSN == SerialNumber); } }

        /// <summary>
        /// 0 means no reference. The value outlives the device going offline, and OnStatusArrived
        /// uses it to toggle a reconnecting device with this serial back to reference.
        /// </summary>
        public static uint ReferenceDeviceSN { get; set; }

        protected APICommandDelegate[] OnStatusFailedMethodArray
        {
            get
            {
                // A new array is built on each read: the default failure handlers first, then
                // StatusFailed last. It is used only for the Status op-code.
                List<APICommandDelegate> tmpList = new List<APICommandDelegate>();
                if (DefaultOnFailedMethodArray != null) tmpList.AddRange(DefaultOnFailedMethodArray);

                //Add other methods
                tmpList.Add(StatusFailed);

                return tmpList.ToArray();
            }
        }

        public override UInt16 MinimumInterval { get { return IntervalUnits; } }
        /// <summary>
        /// 1 while the device reports debug mode on and 60 otherwise; IntervalCustomFormat switches
        /// to a seconds-bearing format under the same condition.
        /// </summary>
        public UInt16 IntervalUnits { get { return (UInt16)((OpCodes.GetDebugMode as GetDebugMode).State == DebugMode.StateEnum.On ? 1 : 60); } }

        public override bool SupportsAveraging { get { return false; } }
        internal override bool TimeStampEnabled { get { return true; } }

        internal override Int32 TreeViewImageIndex { get { return TreeViewImageKey.Key; } }
        /// <summary>
        /// Builds a new ImageKey on every read, with index 15 paired with the tree icon resource.
        /// </summary>
        public static ImageKey TreeViewImageKey { get { return new ImageKey(15, Properties.Resources.PicoliteTree); } }

        public override Image DeviceOfflineImage { get { return DorbeRio.Properties.Resources.PicoLite_map_new_dis; } }
        public override Image DeviceOnlineImage { get { return DorbeRio.Properties.Resources.PicoLite_map_new; } }

        public static DeviceDescription DeviceID { get { return _DeviceID; } }

        internal override string FirmwareDeviceName { get { return staticFirmwareDeviceName; } }

        public static ProtocolTypeEnum ProtocolType { get { return _ProtocolType; } }
        public override ProtocolTypeEnum Protocol { get { return _ProtocolType; } }

        public override Image BatteryImage
        {
            get
            {
                if (Offline) return null;

                // No icon above 75 or when offline. For example, 60 shows the two-bar image, 30
                // the one-bar image, and exactly 10 the empty image, because each test is a strict
                // greater-than.
                if (BatteryLevel > 75) return null;
                else if (BatteryLevel > 50) return Properties.Resources.status_battery_2_map;
                else if (BatteryLevel > 10) return Properties.Resources.status_battery_1_map;
                else return Properties.Resources.status_battery_empty_map;
            }
        }

        public override Type GetOpCodeListClass { get { return typeof(DorbeRio.OpCodes.PicoLite.OpCodeList); } }

        /// <summary>
        /// Return the largest logger size, in bytes
        /// </summary>
        public override MemorySizeInfo MemorySize { get { return new MemorySizeInfo(MemorySizeEnum.Bytes16K); } protected set { base.MemorySize = value; } }

        /// <summary>
        /// Return only one predefined memory here
        /// </summary>
        public override MemorySizeInfo[] AvailableMemorySizes
        {
            get
            {
                List<MemorySizeInfo> retVal = new List<MemorySizeInfo>();
                // The list always holds exactly one 16K entry, matching the fixed MemorySize
                // above.
                retVal.Add(new MemorySizeInfo(MemorySizeEnum.Bytes16K, MemorySizeEnum.Bytes16K.ToString(), (long)MemorySizeEnum.Bytes16K));

                return retVal.ToArray();
            }
        }

        /// <summary>
        /// True means the next report with second byte 0x31 starts a new running XOR. It starts
        /// true and is set again after each 0x33 report in Send.
        /// </summary>
        private bool CumulativeChecksumInitialized = true;
        /// <summary>
        /// Running XOR of the checksums of 0x31 reports sent since the last reset. Send writes it
        /// into a 0x33 report.
        /// </summary>
        byte CumulativeChecksum = 0;
        public static uint SerialNumberProductionIndex = 0;

        #endregion

        #region PUBLIC.

        /// <summary>
        /// Denies the use of this constructor
        /// </summary>
        public PicoLiteDevice() : base() { throw new NotSupportedException(); }

        public PicoLiteDevice(string UID) : base(UID) { }

        public PicoLiteDevice(string UID, SetDeviceDelegate SetDeviceMethod, Coordinator ParentCoordinator) : base(UID, SetDeviceMethod, ParentCoordinator) { }

        protected override void CustomInitialization()
        {
            // The setup form wrapper is bound to this device's UID and instance.
            SetupForm = new SetupWrapper(UID, this);
        }

        protected override void Initialize()
        {
            if (!Initialized)
            {
                // Only while Initialized is false, slot 20 of the first factor array is seeded
                // with the sensor's gain factor. CreateResetedCalibrationParameters uses this same
                // slot as the reset gain. Convert.ToUInt16 throws if the value does not fit.
                CalibrationParametersArray[0].FactorArray[20] = Convert.ToUInt16(SensorInfoList[0].CalibrationInfo.GainFactor);
            }

            base.Initialize();
        }

        /// <summary>
        /// Gets the device type and sub type from the passed VID and PID
        /// </summary>
        /// <param name="VID">Vendor ID</param>
        /// <param name="PID">Product ID</param>
        /// <returns>DeviceType</returns>
        public static Type GetDeviceType(uint VID, uint PID) { if (DeviceID.Matches(VID, PID)) return MethodInfo.GetCurrentMethod().DeclaringType; else return null; }

        protected override void AutoFirmwareUpload()
        {
            // The progress shown in the queue starts from the upload op-code's current percentage.
            QueueProgress = Convert.ToByte(OpCodes.FirmwareUpload.ProgressPercent);

            // While DoNotDispose is set, Dispose returns early and Predispose only schedules
            // DisposeIfOffline. FirmwareUploadDoneAcked later clears the flag and starts the
            // actual upload.
            DoNotDispose = true;
            FirmwareUploadDone(true);
        }

        public override void OnDeviceReconnect()
        {
        }

        public override DeviceTypes.Enums ClassTypeToDeviceType()
        {
            return DeviceTypes.Enums.PicoLite;
        }

        public override APIResult FinishFirmwareUpload()
        {
            return FirmwareUploadDone(false);
        }

        private APIResult FirmwareUploadDone(bool start)
        {
            (OpCodes.FirmwareUploadDone as DorbeRio.OpCodes.PicoLite.FirmwareUploadDone).State = (start ? DorbeRio.OpCodes.PicoLite.FirmwareUploadDone.StateEnum.Start : DorbeRio.OpCodes.PicoLite.FirmwareUploadDone.StateEnum.Finish);
            // The Start state is used before an automatic upload and Finish by
            // FinishFirmwareUpload. In both cases the base method sends the op-code with the state
            // set on the line above.
            return base.FirmwareUploadDone();
        }

        public override APIResult GetStatus()
        {
            // A Status already waiting in the queue is not queued again; the call reports OK
            // without sending anything.
            if (!OpCodes.OpCodeQueue.Contains(GenericOpCodeEnum.Status))
            {
                APIResult result = base.GetStatus();
                // Each status request also refreshes the debug state, which IntervalUnits,
                // IntervalCustomFormat and WhatCanDeviceDo read.
                GetDebugMode();

                return result;
            }
            else return APIResult.OK;

        }


        protected override APIResult Stopped(OpCodeInvokerArgs args)
        {
            // When the reference device stops, listeners get the Stopped state and the reference
            // is cleared, which also zeroes ReferenceDeviceSN.
            if (IsReferenceDevice)
            {
                InvokeOnChangedReferenceDeviceStateEvent(ReferenceDeviceState.Stopped);
                ReferenceDevice = null;
            }

            return base.Stopped(args);
        }

        protected override APIResult SetUp(OpCodeInvokerArgs args)
        {
            // Boomerang info is sent first only when the pending setup has boomerang active;
            // otherwise this step counts as OK.
            APIResult result = ((OpCodes.Setup as DorbeRio.OpCodes.PicoLite.Setup).BoomerangActive ? base.SetBoomerangInfo() : APIResult.OK);

            // The two results are combined with a bitwise AND and compared to OK. Any other
            // outcome is logged and reported as Error.
            if ((base.SetUp(args) & result) == APIResult.OK) return APIResult.OK;
            else
            {
                Log("SetUp returned ERROR");
                return APIResult.Error;
            }
        }

        public override APIResult SetSN()
        {
            // Writing the serial number is skipped in calibration mode and outside production or
            // support mode; both skips still report OK.
            if (CalibrationMode) return APIResult.OK;

            else if (SettingsFile.BaseSettings.ProductionMode || SettingsFile.BaseSettings.SupportMode)
            {
                // A running device is stopped before the base sends the new serial number.
                if (Running) Stop();
                return base.SetSN();
            }
            else return APIResult.OK;
        }

        protected override APIResult SNSet(OpCodeInvokerArgs args)
        {
            // For a preset reference device, the stored reference serial follows the number being
            // written, before the base handles the acknowledgement.
            if (IsPresetReferenceDevice) ReferenceDeviceSN = Convert.ToUInt32((OpCodes.SetSN as SetSN).SerialNumber);

            return base.SNSet(args);
        }


        protected APIResult StatusFailed(OpCodeInvokerArgs args)
        {
            // OnDeviceReconnect has an empty body in this class. Returning OK keeps a failed
            // status request from being reported as an error by this handler.
            OnDeviceReconnect();
            return APIResult.OK;
        }

        internal override APIResult Reset(bool DoOnlyIfLogger)
        {
            // The DoOnlyIfLogger argument is ignored. Answering No returns OK without sending a
            // reset.
            if (DialogResult.Yes == MessageBox.Show("Are you sure you wish to reset unit?", "Unit Reset", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                return Reset();
            else return APIResult.OK;
        }

        public override APIResult GetDefaultCalibrationMode()
        {
            return APIResult.OK;
        }

        public override APIResult SetDefaultCalibrationMode(bool enabled)
        {
            return APIResult.OK;
        }

        public override APIResult Reset()
        {
            return InvokeOpCode(GenericOpCodeEnum.Reset);
        }

        public override APIResult SetDebugMode()
        {
            (OpCodes.SetDebugMode as SetDebugMode).Toggle();
            return InvokeOpCode(GenericOpCodeEnum.SetDebugMode);
        }

        public override APIResult MarkTimeStamp()
        {
            return InvokeOpCode(GenericOpCodeEnum.MarkTimeStamp);
        }

        public override APIResult MarkTimeStamp(OpCodeInvokerArgs args)
        {
            (OpCodes.MarkTimeStamp as MarkTimeStamp).Run();
            return APIResult.OK;
        }

        public APIResult GetDebugMode()
        {
            return InvokeOpCode(GenericOpCodeEnum.GetDebugMode);
        }

        protected APIResult Reset(OpCodeInvokerArgs args)
        {
            (OpCodes.Reset as Reset).Run();
            return APIResult.OK;
        }

        protected APIResult SetDebugMode(OpCodeInvokerArgs args)
        {
            (OpCodes.SetDebugMode as SetDebugMode).Run();
            return APIResult.OK;
        }

        protected APIResult GetDebugMode(OpCodeInvokerArgs args)
        {
            (OpCodes.GetDebugMode as GetDebugMode).Run();
            return APIResult.OK;
        }

        public override APIResult Setup() { return Setup(false); }

        public APIResult Setup(bool runAfterSetup)
        {
            // RunAfterSetup is only ever set here, never cleared, so a later Setup(false) leaves
            // an earlier true in place.
            if (runAfterSetup) RunAfterSetup = runAfterSetup;
            // A running device is stopped before the Setup op-code is invoked.
            if (Running) Stop();

            return InvokeOpCode(GenericOpCodeEnum.Setup);
        }

        public override APIResult GetCalibration()
        {
            // Nothing is requested here. Calibration values arrive with status replies and are
            // copied in OnStatusArrived.
            return APIResult.OK;
        }

        public override APIResult DownloadAnew()
        {
            (OpCodes.Download as Download).GetDownloadInfo();

            return APIResult.OK;
        }

        public override APIResult SetBoomerangInfo()
        {
            // An Info action sends nothing and reports OK; every other action type goes to the
            // base.
            if ((OpCodes.SetBoomerang as SetBoomerang).ActionType != Boomerang.ActionTypeEnum.Info) return base.SetBoomerangInfo();
            else return APIResult.OK;
        }

        public override APIResult FirmwareUploadDoneAcked(OpCodeInvokerArgs args)
        {
            // The first acknowledgement after AutoFirmwareUpload's Start clears the flag and
            // begins the upload itself. Later acknowledgements go to the base.
            if (DoNotDispose)
            {
                DoNotDispose = false;
                return FirmwareUpload();
            }
            else return base.FirmwareUploadDoneAcked(args);
        }

        public override APIResult FirmwareUpload(OpCodeInvokerArgs args)
        {
            if ((base.FirmwareUpload(args) == APIResult.OK))
            {
                // After the base succeeds, an acknowledgement packet built by the op-code is fed
                // into OnDataReceived, so the normal acknowledgement path runs without a reply
                // from the device.
                SendFictiveFWUploadAck();
                return APIResult.OK;
            }
            else return APIResult.Error;
        }

        public void SendFictiveFWUploadAck()
        {
            USBDataReceivedEventArgs args = new USBDataReceivedEventArgs((OpCodes.FirmwareUpload as FirmwareUpload).CreateFictiveAckPacket());
            OnDataReceived(this, args);
        }

        private void SendFictiveFWPacketReceivedSuccessfully()
        {
            USBDataReceivedEventArgs args = new USBDataReceivedEventArgs((OpCodes.FirmwareSegmentUploaded as FirmwareSegmentUploaded).CreateFictivePacket());
            OnDataReceived(this, args);
        }

        protected override APIResult Download(OpCodeInvokerArgs args)
        {
            return base.Download(args);
        }

        internal override APIResult CancelDownload(bool Prompt)
        {
            // The Prompt flag is ignored, and no confirmation is asked.
            return AuxCancelDownload();
        }

        protected override APIResult AuxCancelDownload()
        {
            // Only marks the cancellation. The download is actually finished the next time the
            // timestamp handler runs.
            DownloadPendingCancellation = true;
            Downloading = false;

            return APIResult.OK;
        }

        public override APIResult DownloadTimeStamps()
        {
            // Timestamp downloads are refused while firmware is being updated.
            if (UpdatingFirmware) return APIResult.Error;

            // The op-code's Command picks which generic op-code is invoked. Any command other than
            // Next or Cancel, such as the GetDownloadInfo set in Analyze, uses the plain
            // DownloadTimeStamp op-code.
            switch ((OpCodes.DownloadTimeStamp as DownloadTimeStamp).Command)
            {
                case DorbeRio.OpCodes.Generic.Download.DownloadCommandEnum.Next: return InvokeOpCode(GenericOpCodeEnum.DownloadTimeStampNext);
                case DorbeRio.OpCodes.Generic.Download.DownloadCommandEnum.Cancel: return InvokeOpCode(GenericOpCodeEnum.DownloadTimeStampCancel);
                default: return InvokeOpCode(GenericOpCodeEnum.DownloadTimeStamp);
            }
        }

        protected APIResult DownloadTimeStamps(OpCodeInvokerArgs args)
        {
            try
            {
                // With a pending cancellation, the download is finished as failed. If the flag is
                // still set afterwards, it is cleared and the op-code is not run.
                if (DownloadPendingCancellation) DownloadFinished(false);
                if (!DownloadPendingCancellation) (OpCodes.DownloadTimeStamp as DownloadTimeStamp).Run();
                else { DownloadPendingCancellation = false; return APIResult.OK; }

                return APIResult.OK;
            }
            catch (Exception) { return APIResult.Error; }
        }

        protected APIResult DownloadTimeStampAcked(OpCodeInvokerArgs args)
        {
            return APIResult.OK;
        }

        public APIResult TestHardware() { return InvokeOpCode(GenericOpCodeEnum.TestHardware); }

        protected APIResult TestHardware(OpCodeInvokerArgs args)
        {
            (OpCodes.Test as DorbeRio.OpCodes.PicoLite.TestHardware).Run();

            return APIResult.OK;
        }

        public APIResult HardwareTestComplete()
        {
            // The result passed on is the test op-code's Passed value.
            InvokeHardwareTestComplete(OpCodes.Test.Passed);

            return APIResult.OK;
        }

        public override bool EndInvokeOpCode(GenericOpCodeEnum GenericOpCode)
        {
            // Any exception while ending an op-code is turned into false.
            try { return OpCodes.EndInvokeOpCode(GenericOpCode); }
            catch (Exception) { return false; }
        }

        public override APIResult InvokeOpCodeAux(GenericOpCodeEnum GenericOpCode)
        {
            switch (GenericOpCode)
            {
                // Each case pairs a generic op-code with the local handler that runs it. A second
                // delegate, where given, is the follow-up handler, and a trailing array lists
                // failure handlers.
                case GenericOpCodeEnum.Reset: return OpCodes.InvokeOpCode(GenericOpCode, new APICommandDelegate(Reset));
                case GenericOpCodeEnum.SetDebugMode: return OpCodes.InvokeOpCode(GenericOpCode, new APICommandDelegate(SetDebugMode), new APICommandDelegate(GetDebugMode));
                case GenericOpCodeEnum.GetDebugMode: return OpCodes.InvokeOpCode(GenericOpCode, new APICommandDelegate(GetDebugMode));
                case GenericOpCodeEnum.DownloadTimeStamp:
                // The first request and the Next request share one handler, which picks its action
                // from the op-code's Command.
                case GenericOpCodeEnum.DownloadTimeStampNext: return OpCodes.InvokeOpCode(GenericOpCode, new APICommandDelegate(DownloadTimeStamps), new APICommandDelegate(DownloadTimeStampAcked), DefaultOnFailedMethodArray);
                // Status gets no follow-up handler but does get the extended failure list that
                // ends with StatusFailed.
                case GenericOpCodeEnum.Status: return OpCodes.InvokeOpCode(GenericOpCode, new APICommandDelegate(GetStatus), null, OnStatusFailedMethodArray);
                case GenericOpCodeEnum.TestHardware: return OpCodes.InvokeOpCode(GenericOpCode, new APICommandDelegate(TestHardware));
                // Every other op-code, including DownloadTimeStampCancel, is handled by the base.
                default: return base.InvokeOpCodeAux(GenericOpCode);
            }
        }

        public override void OpCodeAckArrivedFor(byte[] data, params byte[] OpCodeAcknowledged)
        {
            try
            {
                // The first acknowledged byte is read as a sent op-code. It is then mapped by enum
                // name to the generic op-code, so the two enums must share member names. An empty
                // array, an undefined value or an unmatched name throws and is only logged.
                OpCodeSendEnum temp = (OpCodeSendEnum)OpCodeAcknowledged[0];
                string str = Enum.GetName(temp.GetType(), temp);
                GenericOpCodeEnum C = ((GenericOpCodeEnum)Enum.Parse(typeof(GenericOpCodeEnum), str));
                switch (temp)
                {

                    // Status acknowledgements return at once, so no pending op-code is ended for
                    // them here.
                    case OpCodeSendEnum.Status: return;
                    case OpCodeSendEnum.Download:
                        switch ((OpCodes.Download as Download).Command)
                        {
                            // A download acknowledged while the command is Next ends DownloadNext
                            // rather than the plain Download op-code, matching what was invoked.
                            case DorbeRio.OpCodes.Generic.Download.DownloadCommandEnum.Next: C = GenericOpCodeEnum.DownloadNext; break;
                        }
                        break;
                    case OpCodeSendEnum.DownloadTimeStamp:
                        switch ((OpCodes.DownloadTimeStamp as DownloadTimeStamp).Command)
                        {
                            // The same mapping applies to timestamp downloads, so a Next request
                            // ends DownloadTimeStampNext.
                            case DorbeRio.OpCodes.Generic.Download.DownloadCommandEnum.Next: C = GenericOpCodeEnum.DownloadTimeStampNext; break;
                        }
                        break;

                }
                EndInvokeOpCode(C);
            }
            catch (Exception ex) { MicroLogDevice.WriteToLog("Ack error for [ " + this.ToString() + " ]: " + ex.Message); }
        }

        public override bool IsReadyToRunTest(out string errorSuccess)
        {
            errorSuccess = null;

            // The only readiness check is that the firmware upload op-code has been initialized.
            // On success errorSuccess stays null.
            if (!OpCodes.FirmwareUpload.Initialized)
            {
                errorSuccess = "Firmware file is missing or corrupt";
            }

            return (errorSuccess == null);
        }

        /// <summary>
        /// Adds pulse counters, alarm-in and other device-to-API specific sensor code
        /// </summary>
        public override void SetDeviceSensors()
        {
            base.SetDeviceSensors();
            // The lock serializes sensor changes with PopulateSensorInfo. A failure adding the NTC
            // sensor is logged, not thrown.
            lock (SetSensorLock)
            {
                try
                {
                    AddInternalNTCSensor();
                }
                catch (Exception e) { Log(e.Message); }
            }
        }
        #endregion

        #region PROTECTED.

        protected override void Initialize(string UID, SetDeviceDelegate SetDeviceMethod, Coordinator ParentCoordinator)
        {
            // Order matters: the op-code list must exist before the status event can be hooked up
            // and before the base initialization uses Send.
            SetDevice = SetDeviceMethod;

            InitializeDevice(UID);

            //OpCode Initiation
            OpCodes = new DorbeRio.OpCodes.PicoLite.OpCodeList(this);
            // The list and download op-code get random names in the ranges 0 to 99 and 100 to 199.
            OpCodes.Name = new Random().Next(100).ToString();
            OpCodes.Download.Name = new Random().Next(100, 200).ToString();
            (OpCodes.Status as Status).OnStatusArrivedEvent += OnStatusArrived;
            //End of OpCode Initiation

            Initialize(UID, Send, ParentCoordinator, ProtocolType);
            // Runs last, so the calibration slot is seeded after the sensors and op-codes exist.
            Initialize();
        }

        protected override void OnStatusArrived()
        {
            // A status that disagrees with the pending setup is dropped entirely; none of the
            // steps below run for it.
            if (!VerifyStatusAgainstSetup()) return;

            // Signals getCalibrationMRE before the values are copied below.
            getCalibrationMRE.Set();
            OpCodes.Status2.ExternalSensorInfo = null;

            // The chained assignment runs right to left: the device's gain goes into the
            // SetCalibration op-code and then into slot 20 of the factor array. A later
            // SetCalibration therefore starts from the values the device reported.
            CalibrationParametersArray[0].FactorArray[20] =
                (OpCodes.SetCalibration as SetCalibration).InternalTemperatureGain =
                (OpCodes.GetCalibration as GetCalibration).InternalTemperatureGain;
            SensorInfoList[0].CalibrationInfo.Gain = (decimal)(OpCodes.GetCalibration as GetCalibration).InternalTemperatureGain;

            // The offset follows the same chain into the zero array, and it also becomes the
            // sensor's calibration offset.
            CalibrationParametersArray[0].ZeroArray[20] =
                (OpCodes.SetCalibration as SetCalibration).InternalTemperatureOffset =
                (OpCodes.GetCalibration as GetCalibration).InternalTemperatureOffset;
            SensorInfoList[0].CalibrationInfo.Offset = (decimal)(OpCodes.GetCalibration as GetCalibration).InternalTemperatureOffset;

            base.OnStatusArrived();

            // The battery level is taken after the base status handling.
            BatteryLevel = (OpCodes.Status as Status).BatteryLevel;

            // A device that reconnects with the stored reference serial number is made the
            // reference again through ToggleReferenceDevice.
            if (IdentificationStage == IdentificationStages.Identified)
                if ((ReferenceDeviceSN != 0) && (ReferenceDeviceSN == SerialNumber) && !IsReferenceDevice)
                {
                    ToggleReferenceDevice();
                }
        }

        private bool VerifyStatusAgainstSetup()
        {
            // The check runs only when the setup op-code already holds values. If the boomerang
            // flag from the device differs from the setup, the setup is sent again and this status
            // is rejected.
            if (OpCodes.Setup.HasValues && (OpCodes.Setup as Setup).BoomerangActive != (OpCodes.Status as Status).BoomerangActive)
            {
                Log("BOOMERANG VALUE IN STATUS CORRUPT!");
                Setup();

                return false;
            }

            return true;
        }

        public override MicroXDevice CastToSubDeviceType()
        {
            return this;
        }

        internal override void Predispose()
        {
            // During a firmware update, disposal is deferred to a timer thread instead of
            // happening at once.
            if (DoNotDispose) StartDisposeTimer();

            // Removing the reference device notifies listeners and clears the reference and its
            // stored serial.
            if (IsReferenceDevice)
            {
                InvokeOnChangedReferenceDeviceStateEvent(ReferenceDeviceState.Removed);
                ReferenceDevice = null;
            }
        }

        public override void Dispose()
        {
            // While DoNotDispose is set, Dispose does nothing. DisposeIfOffline clears the flag
            // before calling it.
            if (DoNotDispose) return;

            base.Dispose();
        }

        private void StartDisposeTimer()
        {
            Thread tempThread = new Thread(new ThreadStart(DisposeIfOffline));
            tempThread.Start();
        }

        private void DisposeIfOffline()
        {
            // Waits 5 seconds. If the flag is still set and the device is not disposed, the flag
            // is cleared first so the Dispose call is not skipped.
            Thread.Sleep(5000);

            if (DoNotDispose && !Disposed) { DoNotDispose = false; Dispose(); }
        }


        internal override DeviceCapabilityList WhatCanDeviceDo()
        {
            DeviceCapabilityList dcl = base.WhatCanDeviceDo();

            // Time is added, with Running passed as its state.
            dcl.Add(DeviceCapabilitiesEnum.Time, true, Running);

            dcl.Remove(DeviceCapabilitiesEnum.GetFirmwareVersion);
            dcl.Remove(DeviceCapabilitiesEnum.GetGSMRegistration);

            if (SettingsFile.BaseSettings.ProductionMode)
            {
                // The extra production entries below appear only in production mode.
                dcl.Add(DeviceCapabilitiesEnum.KeepDevice);
                if (OpCodes != null)
                {
                    // The toggle's final flag mirrors whether the device reports debug mode on; it
                    // is skipped when the op-code list does not exist yet.
                    dcl.Add(DeviceCapabilitiesEnum.ToggleTimeFormat, true, true, (OpCodes.GetDebugMode as GetDebugMode).State == DebugMode.StateEnum.On);
                }

                bool fileCommandsCondition = (ReferenceSetupFilePath != null) && ReferenceDeviceExists;
                // Choosing a reference needs this device not to be the reference, not running, and
                // either no online reference or this one being it. IsReferenceDevice is passed as
                // the final flag.
                dcl.Add(DeviceCapabilitiesEnum.SetReferenceDevice, true, (!IsReferenceDevice && !Running && (!ReferenceDeviceExists || (ReferenceDevice == this))), IsReferenceDevice);
                // Creating a reference setup file needs an existing setup file and an online
                // reference device, and is enabled only while not running.
                dcl.Add(DeviceCapabilitiesEnum.CreateReferenceSetupFile, fileCommandsCondition, !Running);
            }

            return dcl;
        }

        internal override DeviceCapabilityList WhatCanDeviceDo(bool multiDevice) { return base.WhatCanDeviceDo(multiDevice); }

        internal override void ToggleReferenceDevice()
        {
            // If a setup file exists and the stored serial matches, the device becomes the
            // reference directly, which is the reconnect path from OnStatusArrived. Otherwise the
            // wizard writes the chosen path into _ReferenceSetupFilePath, and the device becomes
            // the reference only when the wizard returns OK.
            if (!IsReferenceDevice)
                if ((ReferenceSetupFilePath != null) && (ReferenceDeviceSN == SerialNumber)) { ReferenceDevice = this; }
                else { if (StartInitialSetupWizard(ref _ReferenceSetupFilePath) == DialogResult.OK) ReferenceDevice = this; }
            else
                ReferenceDevice = null;
        }

        internal override void StartInitialSetupWizard()
        {
            // When called off the parent form's thread, the base version handles the call.
            if (ParentForm.InvokeRequired) { base.StartInitialSetupWizard(); return; }

            {
                // Without an online reference, or with autosetup active, the normal wizard runs.
                // The reference device itself gets the reference-file wizard. Any other device
                // that is not already testing runs the tester.
                if (!ReferenceDeviceExists || (SettingsFile.BaseSettings.AutosetupCheck.Active))
                {
                    base.StartInitialSetupWizard();
                }
                else if (ReferenceDevice.SerialNumber == SerialNumber)
                {
                    StartInitialSetupWizard(ref _ReferenceSetupFilePath);
                }
                else if (!Testing)
                {
                    RunTests();
                }
            }
        }

        internal override void RunTests()
        {
            // The tester dialog is shown modally on the coordinator parent's thread, using the
            // reference setup file.
            ParentCoordinator.Parent.Invoke(new MethodInvoker(delegate ()
            {
            Tester test = new Tester(this, ReferenceSetupFilePath);
            test.ShowDialog(ParentCoordinator.Parent);
        }));
        }

    public override APIResult Remove()
        {
            // Removing the reference device notifies listeners and clears both the reference and
            // its serial before the base removal.
            if (IsReferenceDevice)
            {
                InvokeOnChangedReferenceDeviceStateEvent(ReferenceDeviceState.Removed);
                ReferenceDevice = null;
            }

            return base.Remove();
        }

        internal override void PopulateSensorInfo()
        {
            // Taken under the same lock as SetDeviceSensors.
            lock (SetSensorLock)
            {
                PopulateInternalTemperature();
            }
        }

        public override UnitFunctionalityEnum[] UnitFunctionalities { get { return new UnitFunctionalityEnum[] { UnitFunctionalityEnum.CyclicRun, UnitFunctionalityEnum.PushToRun, UnitFunctionalityEnum.TimerRun }; } }


        public override void Send(byte[] report)
        {
            // Every report gets an XOR checksum in its last byte, at ReportSize - 1.
            byte CheckSum = GenerateXorCheckSum(report);

            report[DorbeRio.OpCodes.PicoLite.OpCodes.ReportSize - 1] = CheckSum;

            switch (report[1])
            {
                case 0x31:
                    // For 0x31 reports, the checksum is folded into the running value, and the
                    // first one after a reset replaces it. For example, checksums 0x12 then 0x30
                    // leave 0x22.
                    if (!CumulativeChecksumInitialized) CumulativeChecksum ^= CheckSum;
                    else
                    {
                        CumulativeChecksum = CheckSum;
                        CumulativeChecksumInitialized = false;
                    }
                    break;
                case 0x33:
                    // A 0x33 report carries the running value in byte 2, and the next 0x31 report
                    // starts a fresh run.
                    report[2] = CumulativeChecksum;
                    CumulativeChecksumInitialized = true;
                    break;
            }

            base.Send(report);
        }

        public override string IntervalCustomFormat { get { return (OpCodes.GetDebugMode as GetDebugMode).State == DebugMode.StateEnum.On ? "HH:mm:ss" : "HH:mm"; } }

        #endregion

        #region PRIVATE.

        protected override void AddInternalNTCSensor()
        {
            // Slot 0 is replaced with a new internal NTC sensor bound to the alarm delay worker.
            // deviceInfo stays null because SupportsMivaraV2 is false here.
            SensorInfoList[0] = SensorInformation.Create(SensorInformation.SystemSensorInfoList[SensorTypeEnum.InternalNTCTemperature], AlarmDelayWorker_DoWork);
            SensorInfoList[0].SensorInput = 0;
            SensorInfoList[0].SensorType = SensorTypeEnum.InternalNTCTemperature;
            SensorInfoList[0].SensorExists = true;
            SensorInfoList[0].deviceInfo = (SupportsMivaraV2 ? this : null);
            SensorInfoList[0].ActiveSensor = true;

            // Alarms for input 0 are set up after the sensor exists.
            InitializeAlarms(0);
        }

        protected override void Analyze(AnalysisResultEnum analysisResultEnum, ErrorCodeEnum errorCode)
        {
            switch (analysisResultEnum)
            {
                case AnalysisResultEnum.DataPacketDownloadInfoReceived:
                    (OpCodes.DataPacket as DataPacket).InitializeTime((OpCodes.Download as Download).StartTimeDate);
                    break;
                case AnalysisResultEnum.DownloadNextTimeStampPacket:
                    (OpCodes.DownloadTimeStamp as DownloadTimeStamp).Next();
                    break;
                case AnalysisResultEnum.TimeStampDownloadInfoReceived:
                    (OpCodes.TimeStampPacket as TimeStampPacket).ExpectedNumberOfPackets = (OpCodes.DownloadTimeStamp as DownloadTimeStamp).NumberOfPackets;

                    // Zero timestamp packets skip the transfer and go straight to the timestamp
                    // finish below, through a recursive call.
                    if ((OpCodes.TimeStampPacket as TimeStampPacket).ExpectedNumberOfPackets != 0) (OpCodes.DownloadTimeStamp as DownloadTimeStamp).Anew();
                    else Analyze(AnalysisResultEnum.FinishedDownloadingTimeStamps, errorCode);
                    break;
                case AnalysisResultEnum.DownloadInfoReceived:
                    (OpCodes.DataPacket as DataPacket).ExpectedNumberOfPackets = (OpCodes.Download as Download).NumberOfPackets;
                    (OpCodes.DataPacket as DataPacket).SetCurrentTime((OpCodes.Download as Download).StartTimeDate);
                    Log((OpCodes.Download as Download).MessageType + " received with " + (OpCodes.Download as Download).NumberOfPackets + " packets");

                    // Progress restarts at 0. With zero data packets, nothing is requested here.
                    QueueProgress = 0;
                    if ((OpCodes.DataPacket as DataPacket).ExpectedNumberOfPackets != 0) (OpCodes.Download as Download).Anew();
                    break;
                case AnalysisResultEnum.FinishedDownloading:
                    (OpCodes.DownloadTimeStamp as DownloadTimeStamp).Command = DorbeRio.OpCodes.Generic.Download.DownloadCommandEnum.GetDownloadInfo;
                    DownloadTimeStamps();
                    break;
                case AnalysisResultEnum.FinishedDownloadingTimeStamps:
                    // The timestamp check runs first, then device initialization, then the base
                    // completion for the whole download.
                    CheckForBug1328();

                    OnDeviceInitialized();
                    base.Analyze(AnalysisResultEnum.FinishedDownloading, errorCode);
                    break;
                default:
                    base.Analyze(analysisResultEnum, errorCode);
                    break;
            }
        }

        protected override void Device_DataRecieved(object sender, USBDataReceivedEventArgs args)
        {
            // Passes received data to the base unchanged.
            base.Device_DataRecieved(sender, args);
        }

#endregion

        #region SERIALIZATION METHODS.

        public PicoLiteDevice(SerializationInfo info, StreamingContext ctxt) : base(info, ctxt) { }

        #endregion

        #region Interface Implementations

        public ArrayList GetSetupSensorList()
        {
            // Holds a single entry built from sensor 0 through Transformation.Clone.
            ArrayList list = new ArrayList();

            list.Add(Transformation.Clone(SensorInfoList[0]));

            return list;
        }

        protected override APIResult CreateCalibrationCommands(CalibrationParameters calibrationParameterInfo, bool run, Form parent, ProcessingRequestMessages msgs)
        {
            try
            {
                //Internal NTC
                SensorInformation si = SensorInfoList[0];

                (OpCodes.SetCalibration as SetCalibration).InternalTemperatureGain = calibrationParameterInfo.FactorArray[(int)si.SensorType];
                (OpCodes.SetCalibration as SetCalibration).InternalTemperatureOffset = calibrationParameterInfo.ZeroArray[(int)si.SensorType];

                (OpCodes.Setup as Setup).IncludeCalibration = true;

                APIResult retVal = Setup(run);

                return retVal;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// The cast truncates toward zero: 1.3 becomes 2.6 and then 2, while -1.3 becomes -2.
        /// </summary>
        protected override int GetAbsDigitalValue(double val) { return (int)(val * OFFSET_FACTOR); }
        #endregion

        #region OTHER METHODS

        public void IncorporateCalibrationIntoReading(ref float reading)
        {
            CalibrationInformation calib = SensorInfoList[0].CalibrationInfo;

            if (calib.Valid)
            {
                // Applied only when the calibration is valid. For example, with Gain 1010,
                // GainFactor 1000 and Offset 4, a reading of 20 becomes 20 × 1.01 + 2 = 22.2.
                reading = (reading * ((float)calib.Gain / calib.GainFactor)) + (((float)calib.Offset / OFFSET_FACTOR));
            }
        }

        public override CalibrationParameters CreateResetedCalibrationParameters(SensorTypeEnum sensorType, bool allInputs)
        {
            CalibrationInformation calibInfo = SensorInfoList[0].CalibrationInfo;
            CalibrationParameters calibrationParameters = base.CreateResetedCalibrationParameters(sensorType, allInputs);

            // Setting the reset gain to GainFactor makes the multiplier in
            // IncorporateCalibrationIntoReading exactly 1.
            calibrationParameters.FactorArray[20] = Convert.ToUInt16(calibInfo.GainFactor);

            return calibrationParameters;
        }




        #endregion

        /// <summary>
        /// This method is used in order to check whether the device is affected by BUG#1328 or not.
        /// In addition, if it is affected by the bug, it shows a message box with the time of the affected timestamp.
        /// </summary>
        private void CheckForBug1328()
        {
            // Runs only when debug messages are enabled.
            if (!SettingsFile.BaseSettings.PrintDEBUGMessages) return;

            AnnotatedTimeStamp hasBug1328 = null;
            // Find is used for its side effect: it scans each sensor's timestamps for one exactly
            // TimeBetweenSamples after sensor 0's first timestamp, and stops at the first sensor
            // that has such an entry.
            SensorInfoList.Find(x => (hasBug1328 = x.TimeStampArray.Find(y => y.Time == this.SensorInfoList[0].TimeStampArray[0].Time.AddSeconds(TimeBetweenSamples))) != null);

            // The message names the device by its comment and serial number and shows the matching
            // time.
            if (hasBug1328 != null)
                MessageBox.Show("Device " + Comment + " [" + SerialNumber.ToString() + "] is BUG#1328 positive\r\nTimestamp: " + hasBug1328.Time.ToString());
        }
    }
}
