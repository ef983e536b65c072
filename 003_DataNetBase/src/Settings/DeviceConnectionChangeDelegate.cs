/*
 * Internal callback that is given a port name and returns a bool.
 */
namespace DataNetBase.Settings
{
    internal delegate bool DeviceConnectionChangeDelegate(string PortName);
}
