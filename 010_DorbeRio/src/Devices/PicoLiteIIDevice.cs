/*
 * Adapts the base PicoLite logger to a second model that has its own opcode list, a Status2
 * request and a device clock the application corrects. Each Status packet reaches OnStatusArrived.
 * That handler may send SetTimeDifference, always requests Status2, and then mirrors the
 * calibration read from the device into slot 31 of CalibrationParametersArray[0] and into
 * SensorInfoList[0]. InvokeOpCodeAux routes Status2 and SetTimeDifference to local handlers, and
 * OpCodeAckArrivedFor maps acknowledgements back to generic opcodes by name in order to end them.
 * RunTime is the one extra value carried through serialization and appended to the Excel and PDF
 * device reports.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using DataNetBase;
using System.Runtime.Serialization;
using DataNetBase.Sensors;
using DorbeRio.OpCodes;
using UsbLibrary;
using DataNetBase.Devices;
using DorbeRio.OpCodes.PicoLite2;
using DorbeRio.Forms.PicoLite2;
using DorbeRio.OpCodes.Generic;
using DorbeRio.Forms.Common.Calibration;

namespace DorbeRio.Devices
{
    /// <summary>
    /// Represents a PicoLite II device type
    /// </summary>
    [Serializable]
    class PicoLiteIIDevice : PicoLiteDevice, ISerializable, ICalibration
    {
        /// <summary>
        /// GetDeviceType matches the USB vendor and product ids reported at enumeration against
        /// this pair.
        /// </summary>
        protected static readonly DeviceDescription _DeviceID = new DeviceDescription(0x2999, 0x0001, Win32Usb.HIDGuid);

        /// <summary>
        /// Public backing field for RunTime, so it can be set without going through the property.
        /// </summary>
        public DateTime _RunTime;
        /// <summary>
        /// Backing field for TimeDifferenceInSeconds; writing it directly skips the RunTime
        /// adjustment that the property setter applies.
        /// </summary>
        public int _TimeDifferenceInSeconds;

        public static new Type Type
        {
            get { return typeof(PicoLiteIIDevice); }
        }

        public static string staticFirmwareDeviceName
        {
            get { return "PicoLite II"; }
        }



        public static UsbLibrary.DeviceDescription DeviceID
        {
            get { return _DeviceID; }
        }
        protected override bool HasFirmwareBuild
        {
            get
            {
                return true;
            }
        }



        public DateTime RunTime
        {
            get
            {
                return _RunTime;
            }
            set
            {
                _RunTime = value;
            }
        }

        public int TimeDifferenceInSeconds
        {
            get
            {
                return _TimeDifferenceInSeconds;
            }
            set
            {
                // Only positive differences move RunTime forward: 30 moves 10:00:00 to 10:00:30.
                // Zero or negative values are stored but leave RunTime unchanged.
                if (value > 0)
                {
                    RunTime = RunTime.AddSeconds(value);
                }
                _TimeDifferenceInSeconds = value;
            }
        }




        internal override string FirmwareDeviceName
        {
            get
            {
                return PicoLiteIIDevice.staticFirmwareDeviceName;
            }
        }
        /// <summary>
        /// Gets whether the device's flash has already been erased once and therefore no further downloads should occur.
        /// </summary>
        public bool IsFlashErased { get; set; }

        public PicoLiteIIDevice()
        {
            // Parameterless construction is refused; instances come from a UID, a UID with a
            // coordinator, or deserialization.
            throw new NotSupportedException();
        }

        public PicoLiteIIDevice(string UID)
            : base(UID)
        {
        }

        public PicoLiteIIDevice(string UID, SetDeviceDelegate SetDeviceMethod, Coordinator ParentCoordinator)
            : base(UID, SetDeviceMethod, ParentCoordinator)
        {
        }

        /// <summary>
        /// Inserts a setuup form for the device.
        /// </summary>
        protected override void CustomInitialization()
        {
            SetupForm = new SetupWrapper(UID, this);
        }

        protected override void Initialize()
        {
            // Push-to-run delay is enabled on every call, ahead of the Initialized check.
            this.SupportsPushToRunDelay = true;

            // Only on the first initialization is the gain factor of SensorInfoList[0] stored at
            // slot 31 of the raw factors. Convert.ToUInt16 throws OverflowException for values
            // outside 0..65535.
            if (!Initialized)
            {
                this.CalibrationParametersArray[0].FactorArray[31] = Convert.ToUInt16(SensorInfoList[0].CalibrationInfo.GainFactor);
            }

            base.Initialize();
        }

        protected override void Initialize(string UID, SetDeviceDelegate SetDeviceMethod, Coordinator ParentCoordinator)
        {
            // The model's own opcode list replaces the base one before the status handler is
            // attached, so OnStatusArrived is hooked to this list's Status opcode. The
            // parameterless Initialize runs last.
            SetDevice = SetDeviceMethod;
            this.InitializeDevice(UID);
            OpCodes = new DorbeRio.OpCodes.PicoLite2.OpCodeList(this);
            // The opcode list and its download opcode get random names in the ranges 0..99 and
            // 100..199.
            OpCodes.Name = new Random().Next(100).ToString();
            OpCodes.Download.Name = new Random().Next(100, 200).ToString();
            OpCodes.Status.OnStatusArrivedEvent += new DorbeRio.OpCodes.Generic.OnStatusArrivedDelegate(OnStatusArrived);
            // Send is passed as the transport delegate, together with the protocol type.
            Initialize(UID, new SendDelegate(Send), ParentCoordinator, ProtocolType);
            Initialize();
        }


        public static Type GetDeviceType(UInt32 VID, UInt32 PID)
        {
            if (DeviceID.Matches(VID, PID))
                return MethodBase.GetCurrentMethod().DeclaringType;
            else
                return null;
        }


        /// <summary>
        /// timestamps should not be repaired upon disconnect.
        /// </summary>
        public override void OnDeviceReconnect()
        {
        }

        public override DeviceTypes.Enums ClassTypeToDeviceType()
        {
            return DeviceTypes.Enums.PicoLite2;
        }
        /// <summary>
        /// Get device status.
        /// </summary>
        /// <returns>Was the operation successful.</returns>
        public override APIResult GetStatus()
        {
            // skip GetStatus if we're already waiting for status 2
            if (!OpCodes.OpCodeQueue.Contains(GenericOpCodeEnum.Status2))
                return base.GetStatus();
            else
                return APIResult.OK;

        }

        public APIResult GetStatus2()
        {
            // Queues Status2 through InvokeOpCode; GetStatus skips its own request while Status2
            // is still in the queue.
            return this.InvokeOpCode(GenericOpCodeEnum.Status2);
        }



        /// <summary>
        /// Download device's data.
        /// </summary>
        /// <returns>If not succesfull, returns an error message.</returns>
        internal override APIResult Download()
        {
            // Once the flash is marked erased, the download is refused with FlashAlreadyErased.
            // Otherwise IgnoreDownload is cleared and the download opcode's current generic
            // command is invoked.
            if (!IsFlashErased)
            {
                this.IgnoreDownload = false;
                return InvokeOpCode(this.OpCodes.Download.GenericCommand);
            }
            else
                return APIResult.FlashAlreadyErased;
        }


        /// <summary>
        /// This command is for setting the time difference between device running time to PC run time.
        /// </summary>
        /// <returns>APIResult code.</returns>
        public APIResult SetTimeDifference()
        {
            int timediff;
            // The difference is PC UTC time shifted by UTCInt hours, minus the device's current
            // time, truncated to whole seconds. With UTCInt 2, UTC 10:00:00 and a device reading
            // 11:59:30, the result is 30; a device ahead of the PC gives a negative value.
            DateTime temp = DateTime.Now;
            temp = temp.ToUniversalTime();
            timediff = (int)(temp.AddMinutes(UTCInt * 60) - OpCodes.Status.CurrentTime.ToDateTime()).TotalSeconds;

            // DataNet sequencer log start
            Log(String.Format("API ==> Fixing time difference of {0} seconds.", timediff));
            // DataNet sequencer log end
            ((DorbeRio.OpCodes.PicoLite2.OpCodeList)OpCodes).SetTimeDifference.TimeDifference = timediff;

            // The difference is stored on the model's SetTimeDifference opcode before invoking it,
            // so the command carries this value.
            return InvokeOpCode(GenericOpCodeEnum.SetTimeDifference);
        }

        /// <summary>
        /// Function called when status packet arrive, used to perfom time difference update.
        /// </summary>
        protected override void OnStatusArrived()
        {
            // The correction is sent only when the Status packet's TimeDifference flag is set, and
            // never once the flash is erased.
            if (((DorbeRio.OpCodes.PicoLite2.Status)OpCodes.Status).TimeDifference
                && !IsFlashErased)
            {
                SetTimeDifference();
            }

            // Status2 is requested after every Status packet, before the base handler runs.
            GetStatus2();

            base.OnStatusArrived();


            // update the internal calibration parameters to reflect the current status
            // CalibrationParametersArray[0] - raw values; CalibrationParametersArray[1] - calibrated values
            // SensorInfoList[0] - raw values; SensorInfoList[1] - calibrated values

            // gain calibration
            CalibrationParametersArray[0].FactorArray[31] = OpCodes.SetCalibration.InternalTemperatureGain = OpCodes.GetCalibration.InternalTemperatureGain;
            // Each value read by GetCalibration is copied in one chain to SetCalibration, to the
            // raw parameter array and to the sensor, so all three match what the device reported.
            SensorInfoList[0].CalibrationInfo.Gain = OpCodes.GetCalibration.InternalTemperatureGain;

            // zero calibration
            CalibrationParametersArray[0].ZeroArray[31] = OpCodes.SetCalibration.InternalTemperatureOffset = OpCodes.GetCalibration.InternalTemperatureOffset;
            // The offset follows the same chain as the gain above.
            SensorInfoList[0].CalibrationInfo.Offset = OpCodes.GetCalibration.InternalTemperatureOffset;

        }

        /// <summary>
        /// since PL has NTC internal on 31, must add the sensor information on index 0, for native calibration
        /// </summary>
        protected override void AddInternalNTCSensor()
        {
            // Slot 0 is replaced with a fresh PicoLiteTemp sensor wired to this device's
            // alarm-delay worker; its input, type and existence flags are then set explicitly.
            this.SensorInfoList[0] = SensorInformation.Create(
                (SensorInformation)SensorInformation.SystemSensorInfoList[SensorTypeEnum.PicoLiteTemp],
                new WorkerDelegate(this.AlarmDelayWorker_DoWork)
            );
            SensorInfoList[0].SensorInput = 0;
            SensorInfoList[0].SensorType = SensorTypeEnum.PicoLiteTemp;
            SensorInfoList[0].SensorExists = true;
            // Device info is linked only when SupportsMivaraV2 is true; otherwise it is null.
            SensorInfoList[0].deviceInfo = this.SupportsMivaraV2 ? this : null;

            // from this point on, device has active internal NTC
            SensorInfoList[0].ActiveSensor = true;
            // Alarms for input 0 are initialized only after the sensor has been marked active.
            InitializeAlarms(0);
        }


        public override CalibrationParameters CreateResetedCalibrationParameters(SensorTypeEnum sensorType, bool allInputs)
        {
            // The gain factor is read from SensorInfoList[0] before the base reset and then
            // written to slot 31 of the new parameters, so reset parameters carry this sensor's
            // gain factor there.
            DataNetBase.Sensors.CalibrationInformation orgGainFactor = this.SensorInfoList[0].CalibrationInfo;
            CalibrationParameters parameters = base.CreateResetedCalibrationParameters(sensorType, allInputs);
            parameters.FactorArray[31] = Convert.ToUInt16(orgGainFactor.GainFactor);

            return parameters;
        }
        
        internal override DeviceCapabilityList WhatCanDeviceDo ()
        {
            DeviceCapabilityList unitFunctionList = base.WhatCanDeviceDo();
            // The base capabilities apply, except TakeIISerialNumber.
            unitFunctionList.Remove(DeviceCapabilitiesEnum.TakeIISerialNumber);

            return unitFunctionList;
        }

        public override UnitFunctionalityEnum[] UnitFunctionalities
        {
            get
            {
                // Built from scratch rather than from the base list: four functions always, plus
                // DeepSleep in production mode.
                List<UnitFunctionalityEnum> unitFunctionList = new List<UnitFunctionalityEnum>();
                unitFunctionList.Add(UnitFunctionalityEnum.CyclicRun);
                unitFunctionList.Add(UnitFunctionalityEnum.PushToRunDelay);
                unitFunctionList.Add(UnitFunctionalityEnum.TimerRun);
                unitFunctionList.Add(UnitFunctionalityEnum.StopOnKeyPress);
                if (DataNetBase.Settings.SettingsFile.BaseSettings.ProductionMode)
                    unitFunctionList.Add(UnitFunctionalityEnum.DeepSleep);

                return unitFunctionList.ToArray();
            }
        }

        /// <summary>
        /// Invoke a pre-defined operation which is carried out asynchronously.
        /// </summary>
        /// <param name="GenericOpCode">Operation code.</param>
        /// <returns>In sync mode, operation process result, in async returns ProcessingRequest.</returns>
        public override APIResult InvokeOpCodeAux(GenericOpCodeEnum GenericOpCode)
        {
            APICommandDelegate commandDelegate;
            // Only Status2 and SetTimeDifference are handled here, both with the status-failed
            // handlers and a null argument; every other opcode goes to the base implementation.
            switch (GenericOpCode)
            {
                case GenericOpCodeEnum.Status2:
                    commandDelegate = new APICommandDelegate(this.GetStatus2);
                    return this.OpCodes.InvokeOpCode(GenericOpCode, commandDelegate, null, this.OnStatusFailedMethodArray);
                case GenericOpCodeEnum.SetTimeDifference:
                    commandDelegate = new APICommandDelegate(this.SetTimeDifference);
                    return this.OpCodes.InvokeOpCode(GenericOpCode, commandDelegate, null, this.OnStatusFailedMethodArray);
                default:
                    return base.InvokeOpCodeAux(GenericOpCode);
            }
        }

        protected APIResult GetStatus2(OpCodeInvokerArgs args)
        {
            OpCodes.Status2.Run();

            return APIResult.OK;
        }

        protected APIResult SetTimeDifference(OpCodeInvokerArgs args)
        {
            ((DorbeRio.OpCodes.PicoLite2.OpCodeList)OpCodes).SetTimeDifference.Run();

            return APIResult.OK;
        }

        /// <summary>
        /// Handles acknowledge operation code arrived from the device.
        /// This is a overriden function, which knows how to handle special OpCodes needed for device.
        /// </summary>
        /// <param name="data">Data of operation with acknowdlegded.</param>
        /// <param name="OpCodeAcknowledged">Byte array with the operation code needed to be acknowledged.</param>
        public override void OpCodeAckArrivedFor(byte[] data, params byte[] OpCodeAcknowledged)
        {
            try
            {
                // The acknowledged byte is cast to the model's send enum, and its name is parsed
                // as a GenericOpCodeEnum, so the two enums must share member names. A byte with no
                // matching name makes the lookup throw, and the catch below only logs it without
                // ending any opcode.
                DorbeRio.OpCodes.PicoLite2.OpCodeSendEnum opCododesendEnum = (DorbeRio.OpCodes.PicoLite2.OpCodeSendEnum)OpCodeAcknowledged[0];
                string commandName = Enum.GetName(opCododesendEnum.GetType(), opCododesendEnum);
                GenericOpCodeEnum genericOpCodeEnum = (GenericOpCodeEnum)Enum.Parse(typeof(GenericOpCodeEnum), commandName);

                switch (opCododesendEnum)
                {

                    // Status acknowledgements return without ending any opcode.
                    case DorbeRio.OpCodes.PicoLite2.OpCodeSendEnum.Status:
                        return;
                    case DorbeRio.OpCodes.PicoLite2.OpCodeSendEnum.Download:
                        // A download acknowledgement ends DownloadNext instead of Download when
                        // the opcode's current command is Next; First and any other value keep the
                        // parsed name.
                        switch (OpCodes.Download.Command) // determine whether it's first or next downloads
                        {
                            case DorbeRio.OpCodes.Generic.Download.DownloadCommandEnum.First: // first download
                                break;
                            case DorbeRio.OpCodes.Generic.Download.DownloadCommandEnum.Next: // next download
                                genericOpCodeEnum = GenericOpCodeEnum.DownloadNext;
                                break;
                            default:
                                break;
                        }
                        break;
                    case DorbeRio.OpCodes.PicoLite2.OpCodeSendEnum.DownloadTimeStamp:
                        // Timestamp downloads follow the same rule, mapping Next to
                        // DownloadTimeStampNext.
                        switch (OpCodes.DownloadTimeStamp.Command) // determine whether it's first or next downloads
                        {
                            case DorbeRio.OpCodes.Generic.Download.DownloadCommandEnum.First: // first download
                                break;
                            case DorbeRio.OpCodes.Generic.Download.DownloadCommandEnum.Next: // next download
                                genericOpCodeEnum = GenericOpCodeEnum.DownloadTimeStampNext;
                                break;
                            default:
                                break;
                        }
                        break;
                    default:
                        break;
                }
                // Ends the opcode the acknowledgement resolved to.
                EndInvokeOpCode(genericOpCodeEnum);
            }
            catch (Exception ex)
            {
                // Any failure, including an empty OpCodeAcknowledged array, is only written to the
                // log with this device's text.
                MicroLogDevice.WriteToLog("Ack error for [ " + this.ToString() + " ]: " + ex.Message);
            }


        }

        /// <summary>
        /// piolite unique export, add run time to residue of data
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override System.Collections.Generic.List<string> CreateDeviceInfoExcelReportStrings(DateTime StartDateTime, string ListSeparator)
        {
            List<string> temp = base.CreateDeviceInfoExcelReportStrings(StartDateTime, ListSeparator);
            // Only when the base produced at least two lines does the label go on the first line
            // and the formatted RunTime on the second, each followed by ListSeparator.
            if (temp.Count > 1)
            {
                temp[0] += DorbeRio.Settings.SettingsFile.BaseSettings.GetString("MSG2142") + ListSeparator;
                temp[1] += RunTime.ToString(DataNetBase.Settings.SettingsFile.BaseSettings.DateTimeFormat) + ListSeparator;
            }

            return temp;
        }

        /// <summary>
        /// piolite unique export, add run time to residue of data
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override List<string> CreateDeviceInfoPDFReportStrings(DateTime StartDateTime, string ListSeparator)
        {
            List<string> temp = base.CreateDeviceInfoPDFReportStrings(StartDateTime, ListSeparator);
            // The PDF list gets one extra line, led by a newline and holding the label and
            // RunTime, again only when the base returned at least two lines.
            if (temp.Count > 1)
                temp.Add("\n" + DorbeRio.Settings.SettingsFile.BaseSettings.GetString("MSG2142") + " " + RunTime.ToString(DataNetBase.Settings.SettingsFile.BaseSettings.DateTimeFormat));
            return temp;
        }


        /// <summary>
        /// For cloning purposes.
        /// </summary>
        public PicoLiteIIDevice(SerializationInfo info, StreamingContext ctxt)
            : base(info, ctxt)
        {
            try
            {
                // A stream without a RunTime entry makes GetValue throw; the message is logged and
                // RunTime keeps its default value.
                RunTime = (DateTime)info.GetValue("RunTime", typeof(System.DateTime));
            }
            catch (System.Exception ex)
            {
                Log(ex.Message);
            }
        }

        /// <summary>
        /// Empty handler; the attribute makes it run once deserialization completes.
        /// </summary>
        [OnDeserialized()]
        public void OnDeserialization(StreamingContext ctxt)
        {
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            // Base data is written first, then RunTime under the same key the deserialization
            // constructor reads.
            base.GetObjectData(info, ctxt);

            try
            {
                info.AddValue("RunTime", RunTime, typeof(System.DateTime));
            }
            catch (System.Exception ex)
            {
                Log("GetObjectData error" + ex.Message);
            }
        }

    }
}
