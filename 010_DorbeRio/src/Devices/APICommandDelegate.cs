/*
 * Command callback taking OpCodeInvokerArgs and reporting its outcome as an APIResult.
 */
using DataNetBase.Devices;
using DorbeRio.OpCodes;

namespace DorbeRio.Devices
{
    public delegate APIResult APICommandDelegate(OpCodeInvokerArgs args);
}
