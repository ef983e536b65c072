/*
 * Void callback receiving a bool named Fahrenheit for the temperature unit.
 */
namespace DorbeRio.Forms.Common.Setup
{
    public delegate void UpdateTemperatureUnitDelegate(bool Fahrenheit);
}
