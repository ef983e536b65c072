/*
 * Void callback taking a single enable flag and returning nothing.
 */
namespace DorbeRio.Forms.Common.Test
{
    public delegate void EnableDelegate(bool enable);
}
