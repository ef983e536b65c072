/*
 * Parameterless void callback; distinct from other no-argument delegate types despite matching
 * shape.
 */
namespace DorbeRio.Forms.Common.Setup
{
    public delegate void UpdateLoggingTimeDelegate();
}
