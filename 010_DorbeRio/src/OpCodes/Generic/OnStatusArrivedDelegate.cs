/*
 * Parameterless void callback; same shape as OnStatusProcessedDelegate but a distinct type.
 */
namespace DorbeRio.OpCodes.Generic
{
    public delegate void OnStatusArrivedDelegate();
}
