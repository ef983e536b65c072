/*
 * Takes a bool Value and returns nothing, the same shape as CommandBoolDelegate.
 */
namespace DorbeRio.Devices
{
    public delegate void CommandOpCodeListDelegate(bool Value);
}
