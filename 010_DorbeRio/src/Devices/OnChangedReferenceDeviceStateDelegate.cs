/*
 * Void callback receiving a ReferenceDeviceState, whose named values are Stopped and Removed.
 */
namespace DorbeRio.Devices
{
    public delegate void OnChangedReferenceDeviceStateDelegate(ReferenceDeviceState state);
}
