/*
 * Sensor units; UserDefinedUnit and None are aliases of Custom, all equal zero.
 */
namespace DorbeRio.Definitions.EC8xx
{
    public enum ExternalSensorUnitEnum { Custom, mS, V, mA, pH, RH, C, F, UserDefinedUnit = Custom, None = Custom };
}
