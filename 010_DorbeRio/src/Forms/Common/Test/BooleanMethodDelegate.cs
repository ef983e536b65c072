/*
 * Void callback taking one bool value and returning nothing to callers.
 */
namespace DorbeRio.Forms.Common.Test
{
    public delegate void BooleanMethodDelegate(bool value);
}
