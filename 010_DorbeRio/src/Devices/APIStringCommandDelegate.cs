/*
 * Command callback taking one string argument and returning an APIResult.
 */
using DataNetBase.Devices;

namespace DorbeRio.Devices
{
    public delegate APIResult APIStringCommandDelegate(string StringParameter);
}
