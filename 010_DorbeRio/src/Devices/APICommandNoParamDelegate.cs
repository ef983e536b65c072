/*
 * Command callback with no arguments that reports its outcome as APIResult.
 */
using DataNetBase.Devices;

namespace DorbeRio.Devices
{
    public delegate APIResult APICommandNoParamDelegate();
}
