/*
 * Void callback receiving one MicroXDevice; a distinct type from SortOutNewDeviceDelegate despite
 * matching signature.
 */
namespace DorbeRio.Devices
{
    public delegate void ApoptoseDelegate(MicroXDevice Device);
}
