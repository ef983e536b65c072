/*
 * Defines the device classes a phone import builds, one per logger family. Each class ties the
 * shared MicroLogDevice behaviour to a DeviceTypes value and, for most, to a protocol. Every class
 * has a UID constructor for a new device and a serialization constructor that hands the stored
 * state to the base class, adding no fields of its own. The MicroLite II families with an external
 * input take their protocol from MicroLite2_Ext, so each differs only in the device type it
 * reports.
 */
using System;
using System.Runtime.Serialization;
using DorbeRio.Settings;

namespace DorbeRio.Devices.SubTypes
{
    // The logger families a phone import can create (by the logger type the phone file names):
    // each is a MicroLog-family logger with its own protocol and device type.
    [Serializable] public class EC800 : MicroLogDevice, ISerializable
    {
        /// <summary>
        /// The serialization constructor is the one the runtime calls when a saved EC800 is read
        /// back, so it must keep this signature even though it only forwards to the base.
        /// </summary>
        public EC800(string UID) : base(UID) { }
        public EC800(SerializationInfo info, StreamingContext ctxt) : base(info, ctxt) { }
        /// <summary>
        /// EC800 and EC850 override no Protocol, so they use whatever protocol MicroLogDevice
        /// reports; only the device type sets them apart.
        /// </summary>
        public override DeviceTypes.Enums ClassTypeToDeviceType() { return DeviceTypes.Enums.MicroLite_BigT_7; }
    }

    [Serializable] public class EC850 : MicroLogDevice, ISerializable
    {
        public EC850(string UID) : base(UID) { }
        public EC850(SerializationInfo info, StreamingContext ctxt) : base(info, ctxt) { }
        public override DeviceTypes.Enums ClassTypeToDeviceType() { return DeviceTypes.Enums.MicroLite_BigT_85; }
    }

    [Serializable] public class EC800_16Bit : MicroLogDevice, ISerializable
    {
        public EC800_16Bit(string UID) : base(UID) { }
        public EC800_16Bit(SerializationInfo info, StreamingContext ctxt) : base(info, ctxt) { }
        /// <summary>
        /// Unlike EC800, this class fixes its own protocol, so Protocol always returns the 16-bit
        /// protocol for it whatever the base reports.
        /// </summary>
        public override ProtocolTypeEnum Protocol { get { return ProtocolTypeEnum.EC8xx_16Bit; } }
        public override DeviceTypes.Enums ClassTypeToDeviceType() { return DeviceTypes.Enums.EC800_16Bit; }
    }

    [Serializable] public class MicroLite2_Temp : MicroLogDevice, ISerializable
    {
        public MicroLite2_Temp(string UID) : base(UID) { }
        public MicroLite2_Temp(SerializationInfo info, StreamingContext ctxt) : base(info, ctxt) { }
        public override ProtocolTypeEnum Protocol { get { return ProtocolTypeEnum.MicroLiteIITemp; } }
        public override DeviceTypes.Enums ClassTypeToDeviceType() { return DeviceTypes.Enums.ML2_T; }
    }

    [Serializable] public class MicroLite2_Temp_RH : MicroLogDevice, ISerializable
    {
        public MicroLite2_Temp_RH(string UID) : base(UID) { }
        public MicroLite2_Temp_RH(SerializationInfo info, StreamingContext ctxt) : base(info, ctxt) { }
        public override ProtocolTypeEnum Protocol { get { return ProtocolTypeEnum.MicroLiteIITempRH; } }
        public override DeviceTypes.Enums ClassTypeToDeviceType() { return DeviceTypes.Enums.ML2_T_H; }
    }

    /// <summary>The MicroLite II families with an external input share one protocol.</summary>
    [Serializable] public abstract class MicroLite2_Ext : MicroLogDevice, ISerializable
    {
        /// <summary>
        /// The constructors are protected because the class is abstract; only the external-input
        /// subclasses below call them.
        /// </summary>
        protected MicroLite2_Ext(string UID) : base(UID) { }
        protected MicroLite2_Ext(SerializationInfo info, StreamingContext ctxt) : base(info, ctxt) { }
        /// <summary>
        /// The protocol is defined once here, so a new external-input family needs only a subclass
        /// that overrides ClassTypeToDeviceType.
        /// </summary>
        public override ProtocolTypeEnum Protocol { get { return ProtocolTypeEnum.MicroLiteIIExt; } }
    }

    [Serializable] public class MicroLite2_NTC10k : MicroLite2_Ext
    {
        public MicroLite2_NTC10k(string UID) : base(UID) { }
        public MicroLite2_NTC10k(SerializationInfo info, StreamingContext ctxt) : base(info, ctxt) { }
        /// <summary>
        /// Each subclass supplies only its device type; the protocol comes from MicroLite2_Ext.
        /// </summary>
        public override DeviceTypes.Enums ClassTypeToDeviceType() { return DeviceTypes.Enums.ML2_NTC10k; }
    }

    [Serializable] public class MicroLite2_PT100 : MicroLite2_Ext
    {
        public MicroLite2_PT100(string UID) : base(UID) { }
        public MicroLite2_PT100(SerializationInfo info, StreamingContext ctxt) : base(info, ctxt) { }
        public override DeviceTypes.Enums ClassTypeToDeviceType() { return DeviceTypes.Enums.ML2_PT100; }
    }

    [Serializable] public class MicroLite2_4to20mA : MicroLite2_Ext
    {
        public MicroLite2_4to20mA(string UID) : base(UID) { }
        public MicroLite2_4to20mA(SerializationInfo info, StreamingContext ctxt) : base(info, ctxt) { }
        public override DeviceTypes.Enums ClassTypeToDeviceType() { return DeviceTypes.Enums.ML2_4TO20mA; }
    }

    [Serializable] public class MicroLite2_0to10V : MicroLite2_Ext
    {
        public MicroLite2_0to10V(string UID) : base(UID) { }
        public MicroLite2_0to10V(SerializationInfo info, StreamingContext ctxt) : base(info, ctxt) { }
        public override DeviceTypes.Enums ClassTypeToDeviceType() { return DeviceTypes.Enums.MicroLite2_0to10V; }
    }
}
