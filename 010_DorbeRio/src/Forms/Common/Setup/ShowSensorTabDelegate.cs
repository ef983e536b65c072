/*
 * Parameterless void callback type that takes and returns nothing at all.
 */
namespace DorbeRio.Forms.Common.Setup
{
    public delegate void ShowSensorTabDelegate();
}
