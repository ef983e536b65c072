/*
 * Parameterless void callback; same shape as OnStatusArrivedDelegate, not interchangeable with it.
 */
namespace DorbeRio.OpCodes.Generic
{
    public delegate void OnStatusProcessedDelegate();
}
