/*
 * Event argument and helper types that carry a DataNet device, a received byte frame, or a
 * discovered child's network ID with the time its search runs out.
 */
using System;

namespace DataNetAPI
{
    public class DataNetDeviceEventArgs : EventArgs
    {
        public DataNetDevice DataNetDeviceInfo;
        public DataNetDeviceEventArgs(DataNetDevice DataNetDeviceInfo) { this.DataNetDeviceInfo = DataNetDeviceInfo; }
        /// <summary>
        /// Returns the same object as the DataNetDeviceInfo field.
        /// </summary>
        public DataNetDevice DeviceInfo { get { return DataNetDeviceInfo; } }
    }

    internal class DataReceivedEventArgs : EventArgs
    {
        public byte[] DataReceived;
        public DataReceivedEventArgs(byte[] DataReceived) { this.DataReceived = DataReceived; }
    }

    internal class DiscoveredChildInformation
    {
        public ushort NetworkID;
        public DateTime SearchTimeOut;
        public DiscoveredChildInformation(ushort NetworkID, DateTime SearchTimeOut)
        {
            this.NetworkID = NetworkID;
            this.SearchTimeOut = SearchTimeOut;
        }
    }
}
