/*
 * Internal contract exposing a read-only firmware validity flag and a device name array.
 */
namespace DataNetBase.Settings
{
    internal interface ISettings
    {
        bool FirmwareValid { get; }
        string[] GetDeviceNameList();
    }
}
