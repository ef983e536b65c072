/*
 * Describes a USB HID logger model to the rest of the application by overriding MicroLogDevice
 * members. These members report which features this model offers, most of them gated on the
 * firmware version read from the device, and supply the model's sensor catalogue and memory sizes.
 * A static constructor builds the shared sensor templates once from the system sensor list, and
 * the lookup and Add methods hand out either these templates or fresh copies. Memory size flows
 * from the Status2 packet into MemorySize in OnStatusArrived, and from there into the
 * SetMemorySize opcode in DefaultSetup, which Setup invokes before running the base setup.
 */
using System;
using DataNetBase.Sensors;
using DataNetBase.Devices;
using DorbeRio.OpCodes;
using DorbeRio.Forms.ML2;
using UsbLibrary;
using DataNetBase.Defintions;
using System.Reflection;
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace DorbeRio.Devices
{
    /// <summary>
    /// Represents a Micro-lite III device type
    /// </summary>
    [Serializable]
    public class MicroLiteIIIDevice : MicroLogDevice, ISerializable
    {
        protected static readonly SensorInformation Current4_20mA;
        protected static readonly SensorInformation Voltage0_10V;
        protected static readonly SensorInformation NTC;
        protected static readonly SensorInformation PT100;
        protected static readonly SensorInformation[] Sensors;

        /// <summary>
        /// GetDeviceType matches USB enumeration results against this vendor and product id pair;
        /// one instance is shared by the whole type.
        /// </summary>
        protected static readonly DeviceDescription _DeviceID = new DeviceDescription(0x10C4, 0xEA70, Win32Usb.HIDGuid);
        public static uint SerialNumberProductionIndex;

        public static new Type Type
        {
            get { return typeof(MicroLiteIIIDevice); }
        }


        /// <summary>
        /// Special behaviour for this device type, a separated notification is required for this firmware version when loading a file only (this devices specific version of updating FW on open).
        /// </summary>
        protected override bool requiresFWUpdateNotification
        {
            get
            {
                try
                {
                    // True only when the device is still below firmware 1 while the firmware
                    // package the application holds is above 1: device 0.86 with package 1.01
                    // gives true, device 1.01 gives false. Any exception while reading either
                    // version makes the property false instead of propagating.
                    return FirmwareVersion < 1 && OpCodes.FirmwareUpload.FirmwareVersion > 1;
                }
                catch
                {
                    return false;
                }
            }
        }
        public override bool SupportsMivaraV1
        {
            get
            {
                return (FirmwareVersion >= 1);
            }
        }

        /// <summary>
        /// Firmware 1.01 or later reports 1.0 as the oldest threshold; anything older, including
        /// 1.0 itself, reports 0.0.
        /// </summary>
        public override Version ThresholdOldestFW => FirmwareVersion >= 1.01f ? new  Version(1, 0) : new Version(0, 0);


        public override bool SupportsMivaraV2
        {
            get
            {
                return (FirmwareVersion >= 1.01f);
            }
        }

        /// <summary>
        /// Gets the static firmware device name
        /// </summary>
        public static string staticFirmwareDeviceName
        {
            get { return "MicroLite III"; }
        }

        public override float SupportedFirmwareVersion
        {
            get { return 0.86f; }
        }

        public override bool SupportsAveraging
        {
            get
            {
                // Compares the full three-part version, so 0.0.80 and above qualify while 0.0.79
                // does not.
                return FullFirmwareVersion >= new Version(0, 0, 80);
            }
        }

        public override bool DeviceSupportsBoomerang
        {
            get
            {
                return true;
            }
        }
        protected override bool HasFirmwareBuild
        {
            get
            {
                return FirmwareVersion >= 1;
            }
        }


        /// <summary>
        /// function to return the minimum firmware for the device to support boomerang calibration.
        /// </summary>
        public override Version MinimumFirmwareForBoomerang
        {
            get
            {
                return new Version(0, 0, 67);
            }
        }

        public override bool ExternalSensorSelectable
        {
            get
            {
                // External sensor choice opens only in production or support mode, and this same
                // flag switches the rule used in LegitExternalSensorType.
                return Settings.SettingsFile.BaseSettings.ProductionMode || Settings.SettingsFile.BaseSettings.SupportMode;
            }
        }

        public override System.Drawing.Image DeviceOfflineImage
        {
            get { return Properties.Resources.MicroLite_map_new_dis; }
        }

        public override System.Drawing.Image DeviceOnlineImage
        {
            get { return Properties.Resources.MicroLite_map_new; }
        }

        internal override bool TimeStampEnabled
        {
            get
            {
                return true;
            }
        }

        internal override int TreeViewImageIndex
        {
            get
            {
                return TreeViewImageKey.Key;
            }
        }


        public static ImageKey TreeViewImageKey
        {
            get
            {
                return new ImageKey(14, Properties.Resources.MicroLiteTree);
            }
        }

        public static new DeviceDescription DeviceID
        {
            get { return _DeviceID; }
        }

        internal override string FirmwareDeviceName
        {
            get
            {
                string FWN = staticFirmwareDeviceName;
                return FWN;
            }
        }

        public override string DeviceTypeName
        {
            get
            {
                try
                {
                    // Joins the type name and the memory size name. If the lookup fails, or
                    // MemorySize has not been set yet, the catch returns a localized fallback
                    // string instead of throwing.
                    string s = DeviceTypes.Names[DeviceType] + " " + MemorySize.Name;
                    return s;
                }
                catch
                {
                    return Settings.SettingsFile.BaseSettings.GetString("MSG1715");
                }
            }
        }

        public override UnitFunctionalityEnum[] UnitFunctionalities
        {
            get
            {
                List<UnitFunctionalityEnum> unitFunctionList = new List<UnitFunctionalityEnum>();
                // Starts from the base list, so everything the base offers stays unless it is
                // removed below.
                unitFunctionList.AddRange(base.UnitFunctionalities);
                if (Settings.SettingsFile.BaseSettings.ProductionMode)
                    unitFunctionList.Add(UnitFunctionalityEnum.TestMode);
                unitFunctionList.Add(UnitFunctionalityEnum.StopOnKeyPress);
                unitFunctionList.Add(UnitFunctionalityEnum.MemorySize);
                // Min/max display and LED-on-alarm are offered only from firmware 1.01, the same
                // limit as SupportsMivaraV2.
                if (SupportsMivaraV2)
                {
                    unitFunctionList.Add(UnitFunctionalityEnum.ShowMinMax);
                    unitFunctionList.Add(UnitFunctionalityEnum.LEDOnAlarmMode);
                }
                // The removal runs after all additions, so DeepSleep is dropped even when the base
                // list supplies it; List.Remove drops only its first occurrence.
                unitFunctionList.Remove(UnitFunctionalityEnum.DeepSleep);
                return unitFunctionList.ToArray();
            }
        }

        public override MemorySizeInfo[] AvailableMemorySizes
        {
            get
            {
                List<MemorySizeInfo> info = new List<MemorySizeInfo>();
                // Only the 8k and 32k sizes are offered; each entry carries the enum value, its
                // name and its integer value.
                info.Add(new MemorySizeInfo(
                    MemorySizeEnum.MicroLiteIII8k, MemorySizeEnum.MicroLiteIII8k.ToString(), (int)MemorySizeEnum.MicroLiteIII8k
                    ));
                info.Add(new MemorySizeInfo(
                    MemorySizeEnum.MicroLiteIII32k, MemorySizeEnum.MicroLiteIII32k.ToString(), (int)MemorySizeEnum.MicroLiteIII32k
                    ));
                return info.ToArray();
            }
        }

        static MicroLiteIIIDevice()
        {
            // Each template is created once for the type from the system sensor list, so every
            // instance shares these same objects.
            Current4_20mA = SystemSensorInformation.Create((SensorInformation)SensorInformation.SystemSensorInfoList[SensorTypeEnum.Current4_20mA]);
            Voltage0_10V = SystemSensorInformation.Create((SensorInformation)SensorInformation.SystemSensorInfoList[SensorTypeEnum.Voltage0_10V]);
            NTC = SystemSensorInformation.Create((SensorInformation)SensorInformation.SystemSensorInfoList[SensorTypeEnum.NTC50X20CM]);
            PT100 = SystemSensorInformation.Create((SensorInformation)SensorInformation.SystemSensorInfoList[SensorTypeEnum.PT100]);
            // Only three of the four templates go into Sensors, which GetStaticSensors returns;
            // the PT100 template is reached through GetBySensorType.
            Sensors = new SensorInformation[]
            {
            Current4_20mA,
            Voltage0_10V,
            NTC,
            };
        }

        public MicroLiteIIIDevice()
            : base()
        {
        }

        public MicroLiteIIIDevice(string UID)
            : base(UID)
        {

        }

        protected override void CustomInitialization()
        {
            // The setup form is built per device and bound to this device's UID.
            SetupForm = new SetupWrapper(UID, this);
        }

        public MicroLiteIIIDevice(string UID, SetDeviceDelegate SetDeviceMethod, Coordinator ParentCoordinator)
            : base(UID, SetDeviceMethod, ParentCoordinator)
        {
        }

        public static Type GetDeviceType(UInt32 VID, UInt32 PID)
        {
            // Returns this class's type when the pair matches _DeviceID, otherwise null.
            if (DeviceID.Matches(VID, PID))
                return MethodBase.GetCurrentMethod().DeclaringType;
            else
                return null;
        }
        /// <summary>
        /// extend the onstatusarrived to load memory size information
        /// </summary>
        protected override void OnStatusArrived()
        {
            // MemorySize is taken from the Status2 opcode before the base handler runs, so
            // whatever the base triggers already sees the device's current memory size.
            MemorySize = this.OpCodes.Status2.MemorySizeObject;

            base.OnStatusArrived();
        }

        protected override APIResult DefaultSetup(SensorInformation SensorInfo)
        {
            (OpCodes.SetMemorySize as DorbeRio.OpCodes.EC8xx.SetMemorySize).MemorySize = MemorySize.Type;

            // incase the comment been changed? import updated comment.
            OpCodes.Setup.Comment = Comment;

            // The memory size type and the current comment are copied into their opcodes before
            // the base setup runs, so those opcodes hold current values when it proceeds.
            return base.DefaultSetup(SensorInfo);
        }

        public override APIResult Setup()
        {
            // The memory size command is invoked first; its result is discarded, and base.Setup
            // runs regardless.
            InvokeOpCode(GenericOpCodeEnum.SetMemorySize);

            return base.Setup();
        }

        /// <summary>
        /// override to set memory using correct channel
        /// </summary>
        public override APIResult SetMemorySize(OpCodeInvokerArgs args)
        {
            // Runs the memory size opcode directly and returns OK without inspecting any outcome
            // of Run.
            OpCodes.SetMemorySize.Run();

            return APIResult.OK;
        }

        internal override SensorTypeEnum ConvertFromLocalSensorTypeEnum(ExternalSensorTypeEnum SensorType)
        {
            // Maps local external sensor kinds onto system types. NTC becomes the NTC50X20CM
            // variant, and any unlisted value becomes UnknownSensor.
            switch (SensorType)
            {
                case ExternalSensorTypeEnum.Current4_20mA:
                    return SensorTypeEnum.Current4_20mA;
                case ExternalSensorTypeEnum.NTC:
                    return SensorTypeEnum.NTC50X20CM;
                case ExternalSensorTypeEnum.PT100:
                    return SensorTypeEnum.PT100;
                case ExternalSensorTypeEnum.Voltage0_10V:
                    return SensorTypeEnum.Voltage0_10V;
                default:
                    return SensorTypeEnum.UnknownSensor;
            }
        }

        internal override SensorInformation GetBySensorType(ExternalSensorTypeEnum value)
        {
            // Returns the shared static templates, not copies. An unrecognized value falls back to
            // the 4-20 mA template.
            switch (value)
            {
                case ExternalSensorTypeEnum.Current4_20mA:
                    return Current4_20mA;
                case ExternalSensorTypeEnum.NTC:
                    return NTC;
                case ExternalSensorTypeEnum.Voltage0_10V:
                    return Voltage0_10V;
                case ExternalSensorTypeEnum.PT100:
                    return PT100;
                default:
                    return Current4_20mA;
            }
        }

        internal override void AddExternalVoltage0_10VSensor(out SensorInformation SensorInfo, bool ExternalSensorActive, WorkerDelegate AlarmDelayWorker_DoWork)
        {
            // A fresh sensor object is created from the system template with the given alarm-delay
            // worker. FillInExternalSensor then completes it from this device and the active flag.
            SensorInfo = SensorInformation.Create(
                (SensorInformation)SensorInformation.SystemSensorInfoList[SensorTypeEnum.Voltage0_10V],
                AlarmDelayWorker_DoWork
                );
            MicroXDevice.FillInExternalSensor(this, ref SensorInfo, ExternalSensorActive);
        }

        internal override void AddExternalCurrent4_20mASensor(out SensorInformation SensorInfo, bool ExternalSensorActive, WorkerDelegate AlarmDelayWorker_DoWork)
        {
            SensorInfo = SensorInformation.Create(
                (SensorInformation)SensorInformation.SystemSensorInfoList[SensorTypeEnum.Current4_20mA],
                AlarmDelayWorker_DoWork
                );
            MicroXDevice.FillInExternalSensor(this, ref SensorInfo, ExternalSensorActive);
        }

        public override void AddExternalNTCSensor(out SensorInformation SensorInfo)
        {
            // Takes the active flag from the last Status packet and uses this device's own
            // alarm-delay worker.
            AddExternalNTCSensor(out SensorInfo, OpCodes.Status.ExternalSensorActive, new WorkerDelegate(AlarmDelayWorker_DoWork));
        }

        internal override void AddExternalNTCSensor(out SensorInformation SensorInfo, bool ExternalSensorActive, WorkerDelegate AlarmDelayWorker_DoWork)
        {
            SensorInfo = SensorInformation.Create(
                (SensorInformation)SensorInformation.SystemSensorInfoList[SensorTypeEnum.NTC50X20CM],
                AlarmDelayWorker_DoWork
                );
            MicroXDevice.FillInExternalSensor(this, ref SensorInfo, ExternalSensorActive);
        }

        public override SensorInformation[] GetStaticSensors()
        {
            return Sensors;
        }

        public override bool LegitExternalSensorType(SensorTypeEnum sensorTypeEnum)
        {
            // In production or support mode only 4-20 mA and 0-10 V are accepted. Otherwise the
            // only legal type is the one already at SensorInfoList[2]; for example, an NTC in that
            // slot allows NTC and nothing else.
            if (ExternalSensorSelectable)
            {
                return sensorTypeEnum == SensorTypeEnum.Current4_20mA
                     || sensorTypeEnum == SensorTypeEnum.Voltage0_10V;
            }
            else
            {
                return sensorTypeEnum == SensorInfoList[2].SensorType;
            }
        }

        /// <summary>
        /// Deserialization constructor; all state is restored by the base class.
        /// </summary>
        public MicroLiteIIIDevice(SerializationInfo info, StreamingContext ctxt)
            : base(info, ctxt)
        {

        }
    }
}
