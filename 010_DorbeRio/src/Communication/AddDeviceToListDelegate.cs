/*
 * Device-found callback; RegisterAddDevice hands one instance to the HID, COM and Wi-Fi managers.
 */
namespace DorbeRio.Communication
{
    public delegate void AddDeviceToListDelegate(string UID, uint VID, uint PID);
}
