using System;
using System.Reflection;
using System.Runtime.Serialization;
using DataNetBase.Defintions;
using DataNetBase.Devices;
using DorbeRio.Communication;
using DorbeRio.Settings;
using UsbLibrary;

namespace DorbeRio.Devices
{
    /// <summary>
    /// A MicroLite I logger: the ML1 protocol as a byte stream on a USB virtual COM port, so it
    /// attaches through the COM manager and sends through the port rather than a HID report.
    /// </summary>
    [Serializable]
    public class MicroLiteIDevice : MicroLogDevice, ISerializable
    {
        /// <summary>
        /// These hide the MicroLog constants 16 and 8 when they are read through this type.
        /// </summary>
        public static new readonly int CommentLength = 32, SNLength = 4;
        /// <summary>
        /// Guid.Empty is used because the unit is matched by the COM manager's VID and PID, not by
        /// a HID interface.
        /// </summary>
        protected static new readonly DeviceDescription _DeviceID = new DeviceDescription(UsbComManager.VID, UsbComManager.PID, Guid.Empty);
        public static new Type Type { get { return typeof(MicroLiteIDevice); } }
        public static new DeviceDescription DeviceID { get { return _DeviceID; } }
        public static new string staticFirmwareDeviceName { get { return "MicroLite"; } }
        public static new ImageKey TreeViewImageKey { get { return new ImageKey(12, Properties.Resources.TempTree); } }

        /// <summary>
        /// Not serialized, so a deserialized device has no port until InitializeDevice runs again,
        /// and Send throws until then.
        /// </summary>
        [NonSerialized]
        UsbComManager.ComDevice Port;

        public MicroLiteIDevice() : base() { }
        public MicroLiteIDevice(string UID) : base(UID) { }
        public MicroLiteIDevice(string UID, SetDeviceDelegate SetDeviceMethod, Coordinator ParentCoordinator) : base(UID, SetDeviceMethod, ParentCoordinator) { }
        public MicroLiteIDevice(SerializationInfo info, StreamingContext ctxt) : base(info, ctxt) { }

        /// <summary>
        /// DeclaringType here is MicroLiteIDevice, so this method answers only for the COM
        /// manager's VID and PID pair.
        /// </summary>
        public static new Type GetDeviceType(uint VID, uint PID) { return DeviceID.Matches(VID, PID) ? MethodBase.GetCurrentMethod().DeclaringType : null; }
        public override ProtocolTypeEnum Protocol { get { return ProtocolTypeEnum.ML1; } }
        /// <summary>
        /// The base Initialize creates this list type through Activator, so every command and reply
        /// of this unit goes through the ML1 list.
        /// </summary>
        public override Type GetOpCodeListClass { get { return typeof(DorbeRio.OpCodes.ML1.OpCodeList); } }
        public override int StartByte { get { return DorbeRio.OpCodes.ML1.OpCodes.StartByte; } }
        public override bool SupportsAveraging { get { return false; } }
        public override bool DeviceSupportsBoomerang { get { return false; } }
        internal override string FirmwareDeviceName { get { return staticFirmwareDeviceName; } }
        internal override int TreeViewImageIndex { get { return TreeViewImageKey.Key; } }
        /// <summary>
        /// Unlike MicroLog, StopOnKeyPress is offered and StopOnDisconnect and DeepSleep are not.
        /// </summary>
        public override UnitFunctionalityEnum[] UnitFunctionalities { get { return new[] { UnitFunctionalityEnum.CyclicRun, UnitFunctionalityEnum.PushToRun, UnitFunctionalityEnum.StopOnKeyPress, UnitFunctionalityEnum.TimerRun }; } }
        public override System.Drawing.Image DeviceOfflineImage { get { return Properties.Resources.MicroLite_map_new_dis; } }
        public override System.Drawing.Image DeviceOnlineImage { get { return Properties.Resources.MicroLite_map_new; } }
        protected override void CustomInitialization() { SetupForm = new DorbeRio.Forms.ML1.SetupWrapper(UID, this); }

        /// <summary>Attaches the COM port of this UID and listens to its bytes.</summary>
        protected override void InitializeDevice(string UID)
        {
            this.UID = UID;
            // Detaching the old port first keeps a re-initialization from handling each byte
            // twice. A SetDevice result that is not a ComDevice leaves Port null.
            if (Port != null) Port.DataRecieved -= Device_DataRecieved;
            Port = SetDevice == null ? null : SetDevice(UID) as UsbComManager.ComDevice;
            // Bytes from the port enter the MicroLog receive path, which passes them to the ML1
            // list's analysis.
            if (Port != null) Port.DataRecieved += Device_DataRecieved;
        }

        public override void Send(byte[] report)
        {
            if (Port == null || Offline) throw new Exception("Device interface not set");
            LogOutgoing(report);
            Port.SendData(report);
        }

        public override APIResult InvokeOpCodeAux(DorbeRio.OpCodes.GenericOpCodeEnum GenericOpCode)
        {
            if (GenericOpCode == DorbeRio.OpCodes.GenericOpCodeEnum.WakeUp)
                return OpCodes.InvokeOpCode(GenericOpCode, new APICommandDelegate(MicroLiteIWakeUp), null, DefaultOnFailedMethodArray);
            return base.InvokeOpCodeAux(GenericOpCode);
        }

        public override void Dispose()
        {
            // The base Dispose then detaches its own HID field, which stays null for this unit
            // because InitializeDevice is overridden here.
            if (Port != null) Port.DataRecieved -= Device_DataRecieved;
            base.Dispose();
        }
    }
}
