/*
 * Event handler signature: a sender object plus OpCodeReturnEventArgs, in the sender/args pattern.
 */
namespace DorbeRio.OpCodes.ReturnOpCodeEvent
{
    public delegate void OnOperationCompletedDelegate(object sender, OpCodeReturnEventArgs e);
}
