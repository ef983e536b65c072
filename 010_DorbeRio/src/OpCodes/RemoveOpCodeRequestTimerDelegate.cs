/*
 * Void callback receiving a GenericOpCodeEnum; same shape as EndInvokeOpCodeDelegate.
 */
namespace DorbeRio.OpCodes
{
    public delegate void RemoveOpCodeRequestTimerDelegate(GenericOpCodeEnum GenericOpCode);
}
