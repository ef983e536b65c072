/*
 * Parameterless void callback type, declared here under the name StatusReceivedDelegate.
 */
namespace DorbeRio.Devices
{
    public delegate void StatusReceivedDelegate();
}
