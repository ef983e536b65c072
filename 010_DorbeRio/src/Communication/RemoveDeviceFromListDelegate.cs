/*
 * Device-removed callback keyed by UID; RegisterRemoveDevice passes it to HID and COM only.
 */
namespace DorbeRio.Communication
{
    public delegate void RemoveDeviceFromListDelegate(string UID);
}
