/*
 * Declares the lookup contract for a device list: one predicate search, plus overloads that match
 * by serial number, network ID, address, device type, UID or a string tied to a PropertyMatchEnum.
 */
using System;
using System.Runtime.Serialization;

namespace DataNetBase.Devices
{
    /// <summary>
    /// Interface that represents the FindDevices for the DeviceList class.    
    /// </summary>    
    internal interface IDeviceList
    {
        TType[] Find<TType>(Predicate<TType> match) where TType : GenericDevice, ISerializable;// Finds devices based on match parameters
        TType[] FindDevices<TType>(string Value, PropertyMatchEnum MatchType) where TType : GenericDevice, ISerializable;
        TType[] FindDevices<TType>(uint SerialNumber) where TType : GenericDevice, ISerializable;
        TType[] FindDevices<TType>(ushort NetworkID) where TType : GenericDevice, ISerializable;
        TType[] FindDevices<TType>(ulong Address) where TType : GenericDevice, ISerializable;
        TType[] FindDevices<TType>(Enum DeviceType) where TType : GenericDevice, ISerializable;
        /// <summary>
        /// Differs from the string-and-PropertyMatchEnum overload only by parameter count, so a
        /// call with a single string argument resolves here.
        /// </summary>
        TType[] FindDevices<TType>(string UID) where TType : GenericDevice, ISerializable;      
    }
}
