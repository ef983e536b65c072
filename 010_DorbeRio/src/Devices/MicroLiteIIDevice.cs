/*
 * Identifies a MicroLite II logger by its own HID product ID and opens the ML2 setup form. All
 * protocol handling, the EC8xx opcode list and the constants 16 and 8 come unchanged from
 * MicroLogDevice.
 */
using System;
using System.Reflection;
using System.Runtime.Serialization;
using DataNetBase.Defintions;
using UsbLibrary;

namespace DorbeRio.Devices
{
    /// <summary>
    /// A MicroLite II logger: the MicroLog protocol on its own HID identity, with the MicroLite II
    /// setup pages. The PicoLite family builds on it.
    /// </summary>
    [Serializable]
    public class MicroLiteIIDevice : MicroLogDevice, ISerializable
    {
        /// <summary>
        /// Same vendor ID as MicroLog but product ID 0xEA62, so GetDeviceType can tell the two
        /// apart.
        /// </summary>
        protected static new readonly DeviceDescription _DeviceID = new DeviceDescription(0x10C4, 0xEA62, Win32Usb.HIDGuid);
        public static new Type Type { get { return typeof(MicroLiteIIDevice); } }
        public static new DeviceDescription DeviceID { get { return _DeviceID; } }
        public static new string staticFirmwareDeviceName { get { return "MicroLite II"; } }
        public static new ImageKey TreeViewImageKey { get { return new ImageKey(14, Properties.Resources.MicroLiteTree); } }

        public MicroLiteIIDevice() : base() { }
        public MicroLiteIIDevice(string UID) : base(UID) { }
        public MicroLiteIIDevice(string UID, SetDeviceDelegate SetDeviceMethod, Coordinator ParentCoordinator) : base(UID, SetDeviceMethod, ParentCoordinator) { }
        public MicroLiteIIDevice(SerializationInfo info, StreamingContext ctxt) : base(info, ctxt) { }

        /// <summary>
        /// Inside this class DeviceID resolves to the hiding static above, and DeclaringType gives
        /// MicroLiteIIDevice.
        /// </summary>
        public static new Type GetDeviceType(uint VID, uint PID) { return DeviceID.Matches(VID, PID) ? MethodBase.GetCurrentMethod().DeclaringType : null; }
        internal override string FirmwareDeviceName { get { return staticFirmwareDeviceName; } }
        internal override int TreeViewImageIndex { get { return TreeViewImageKey.Key; } }
        public override System.Drawing.Image DeviceOfflineImage { get { return Properties.Resources.MicroLite_map_new_dis; } }
        public override System.Drawing.Image DeviceOnlineImage { get { return Properties.Resources.MicroLite_map_new; } }
        /// <summary>
        /// Only the setup form differs from the MicroLog base.
        /// </summary>
        protected override void CustomInitialization() { SetupForm = new DorbeRio.Forms.ML2.SetupWrapper(UID, this); }
    }
}
