/*
 * Byte-backed positions 0 to 5 for two internal and four external sensor slots, followed by alias
 * names that reuse those positions, so the enum holds only six distinct values.
 */
namespace DataNetBase.Sensors
{
    [System.ComponentModel.Browsable(false)]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public enum SensorIndexEnum : byte
    {
        InternalTemperature = 0,
        InternalHumidity,
        External1,
        External2,
        External3,
        External4,
        // Names other parts use.
        DewPoint = External2,
        ExternalSensor = External1,
        External_Sensor = External1,
        ForecastCondition = External2,
        Humidity1 = InternalHumidity,
        Index00 = InternalTemperature,
        Index01 = InternalHumidity,
        Index02 = External1,
        Index03 = External2,
        InsideHumidity = InternalHumidity,
        InsideTemperature = InternalTemperature,
        InternalHumiditySensor = InternalHumidity,
        InternalTemperatureSensor = InternalTemperature,
        OutsideTemperature = External1,
        OverallCondition = External4,
        Precipitation = External3,
        TEMPERATURE = InternalTemperature,
        Temp = InternalTemperature,
        Temperature = InternalTemperature
    }
}
