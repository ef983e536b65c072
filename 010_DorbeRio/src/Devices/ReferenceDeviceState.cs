/*
 * Reference device states; Stopped is zero, so it is the default value.
 */
namespace DorbeRio.Devices
{
    public enum ReferenceDeviceState { Stopped, Removed };
}
