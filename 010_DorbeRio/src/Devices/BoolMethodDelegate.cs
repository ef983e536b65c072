/*
 * Parameterless callback type that returns a bool to its caller.
 */
namespace DorbeRio.Devices
{
    public delegate bool BoolMethodDelegate();
}
