/*
 * Void callback taking one bool; not convertible to other bool-taking delegate types.
 */
namespace DorbeRio.Devices
{
    public delegate void BoolParameterDelegate(bool b);
}
