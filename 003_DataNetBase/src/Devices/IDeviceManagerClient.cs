using System.Collections.Generic;

namespace DataNetBase.Devices
{
    /// <summary>
    /// Interface that represents client only properties for the VMinerDeviceManager class.
    /// </summary>
    internal interface IDeviceManagerClient : IEnumerable<GenericDevice>
    {
        /// <summary>
        /// Gets DeviceList class.
        /// </summary>
        /// <returns>DeviceList class</returns>
        DeviceList<GenericDevice> GetDeviceList();
        /// <summary>
        /// Add GenericDevice to the list.
        /// </summary>
        /// <param name="DeviceInfo"></param>
        void AddDevice(GenericDevice DeviceInfo);

        /// <summary>
        /// Remove Device from the list.
        /// </summary>
        /// <param name="DeviceInfo"></param>
        void RemoveDevice(GenericDevice DeviceInfo);

        /// <summary>
        /// Open Multi Setup Dialog.
        /// </summary>
        /// <param name="DeviceInfoList"></param>
        /// <param name="ClickedDevice"></param>
        void OpenMultiSetupDialog(DeviceList<GenericDevice> DeviceInfoList, GenericDevice ClickedDevice);

        /// <summary>
        /// Gets device name list.
        /// </summary>
        /// <returns>DeviceName[]</returns>
        string[] GetDeviceNameList();

        /// <summary>
        /// Gets bool value which indicates the validation.
        /// </summary>
        bool Valid { get; }
    }    
}
