/*
 * Parameterless void command callback; any method with that shape can be wrapped.
 */
namespace DorbeRio.Devices
{
    public delegate void CommandDelegate();
}
