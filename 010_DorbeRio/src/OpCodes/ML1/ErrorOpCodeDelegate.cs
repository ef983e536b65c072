/*
 * Internal parameterless void callback type; code outside this assembly cannot use it.
 */
namespace DorbeRio.OpCodes.ML1
{
    internal delegate void ErrorOpCodeDelegate();
}
