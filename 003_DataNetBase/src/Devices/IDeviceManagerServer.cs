using System.Collections.Generic;
using System.Windows.Forms;

namespace DataNetBase.Devices
{
    /// <summary>
    /// Interface that represents the server only calls for the VMinerDeviceManager class.
    /// </summary>
    [System.ComponentModel.Browsable(false)]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal interface IDeviceManagerServer : IEnumerable<GenericDevice>
    {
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
        /// Gets bool value which indicates the validation.
        /// </summary>
        bool Valid { get; }      

        /// <summary>
        /// Indicates that the DeviceManager is Ready.
        /// </summary>
        /// <param name="Parent"></param>
        void Ready(Form Parent);
    }    
}
