/*
 * A serializable snapshot of a device's identity, firmware, battery level and detail text, copied
 * from a live device by Set.
 */
using System;
using DorbeRio.Devices;

namespace DorbeRio.Testers.Generic
{
    [Serializable]
    public class DeviceDescription
    {
        /// <summary>
        /// Built on each read, so type "X" with serial "123" gives "X: 123".
        /// </summary>
        public string Name { get { return DeviceType + ": " + SerialNumber; } }
        public string SerialNumber { get; protected set; }
        public string DeviceType { get; protected set; }
        public string Comment { get; protected set; }
        public Version FirmwareVersion { get; protected set; }
        public int BatteryLevel { get; protected set; }
        public string Details { get; protected set; }

        /// <summary>
        /// Values are copied at call time, and later changes on the device do not show here until
        /// Set runs again.
        /// </summary>
        public void Set(MicroXDevice deviceInfo)
        {
            SerialNumber = deviceInfo.SerialNumberString;
            DeviceType = deviceInfo.DeviceTypeName;
            Comment = deviceInfo.Comment;
            FirmwareVersion = deviceInfo.FullFirmwareVersion;
            BatteryLevel = deviceInfo.BatteryLevel;
            Details = deviceInfo.CreateStringInfoWithData(false);
        }
    }
}
