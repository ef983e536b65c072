/*
 * Parameterless callback that supplies a GenericDevice from DataNetBase.
 */
using DataNetBase.Devices;

namespace DorbeRio.Forms.Common.Setup
{
    public delegate GenericDevice GetDeviceDelegate();
}
