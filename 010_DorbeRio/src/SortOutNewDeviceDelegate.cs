/*
 * Void callback receiving a MicroXDevice; same shape as ApoptoseDelegate, but a distinct type.
 */
using DorbeRio.Devices;

namespace DorbeRio
{
    public delegate void SortOutNewDeviceDelegate(MicroXDevice Device);
}
