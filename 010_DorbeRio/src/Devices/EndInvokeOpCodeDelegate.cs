/*
 * Void callback receiving one GenericOpCodeEnum; same shape as RemoveOpCodeRequestTimerDelegate.
 */
using DorbeRio.OpCodes;

namespace DorbeRio.Devices
{
    public delegate void EndInvokeOpCodeDelegate(GenericOpCodeEnum GenericOpCode);
}
