namespace DataNetBase.Settings
{
    /// <summary>
    /// Names of the keys sensor setups are saved under.
    /// </summary>
    internal enum SettingsFileKey
    {
        SensorInput, DefinedSensorDecimalPointLocation, SensorName, SensorUnit, SensorType,
        HighAlarmValue, LowAlarmValue, HighWarningValue, LowWarningValue, StartValue, StepValue,
        UserDefinedSensor, ActiveSensor, ActiveHighAlarm, ActiveLowAlarm, ActiveHighWarning, ActiveLowWarning,
        DefinedFirstValue, DefinedSecondValue
    }
}
