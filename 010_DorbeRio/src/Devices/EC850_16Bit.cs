using System;
using System.Runtime.Serialization;
using DorbeRio.Settings;

namespace DorbeRio.Devices
{
    /// <summary>
    /// An EC850 logger with 16-bit samples, the base of MicroAir and the Bluetooth loggers.
    /// </summary>
    [Serializable]
    public class EC850_16Bit : MicroLogDevice, ISerializable
    {
        public EC850_16Bit() : base() { }
        public EC850_16Bit(string UID) : base(UID) { }
        public EC850_16Bit(string UID, SetDeviceDelegate SetDeviceMethod, Coordinator ParentCoordinator) : base(UID, SetDeviceMethod, ParentCoordinator) { }
        public EC850_16Bit(SerializationInfo info, StreamingContext ctxt) : base(info, ctxt) { }

        public override ProtocolTypeEnum Protocol { get { return ProtocolTypeEnum.EC8xx_16Bit; } }
        public override DeviceTypes.Enums ClassTypeToDeviceType() { return DeviceTypes.Enums.EC850_16Bit; }
    }
}
