/*
 * Void command callback taking a single bool named Value.
 */
namespace DorbeRio.Devices
{
    public delegate void CommandBoolDelegate(bool Value);
}
