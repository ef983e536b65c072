/*
 * Looks up by UID and returns object, so callers cast before using type-specific members.
 */
namespace DorbeRio.Devices
{
    public delegate object SetDeviceDelegate(string UID);
}
