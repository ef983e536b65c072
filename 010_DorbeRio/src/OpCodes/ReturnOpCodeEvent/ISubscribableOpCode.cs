/*
 * Implemented by op codes exposing OnOpCodeReturnEvent to completion subscribers.
 */
namespace DorbeRio.OpCodes.ReturnOpCodeEvent
{
    public interface ISubscribableOpCode
    {
        event OnOperationCompletedDelegate OnOpCodeReturnEvent;
    }
}
