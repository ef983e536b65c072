/*
 * Parameterless void callback type; not interchangeable with similar no-argument delegates here.
 */
namespace DorbeRio.Forms.Common.Setup
{
    public delegate void UpdateSensorCheckBoxDelegate();
}
