/*
 * Int-backed codes 0 to 14 for external sensor kinds, hidden from designers and IntelliSense by
 * the Browsable and EditorBrowsable attributes.
 */
using System.Diagnostics.Contracts;

namespace DataNetBase.Sensors
{
    /// <summary>
    /// External Sensor types on DataNet/PicoLite
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.ComponentModel.Browsable(false)]
    internal enum ExternalSensorTypeEnum
    {
        None = 0,
        Current4_20mA = 1,
        Voltage0_10V = 2,
        NTC = 3,
        PT100 = 4,
        // Names other parts use.
        EXT_AlarmOUT = 5,
        EXT_TEMP = 6,
        EXT_TEMP_HUMIDITY = 7,
        EXT_USER_DEFINED = 8,
        INVALID = 9,
        MBITCurrent = 10,
        MBITVoltage = 11,
        /// <summary>
        /// None, NONE, NULL and NoSensor all equal 0, so any of them compares equal to a field left
        /// at its default.
        /// </summary>
        NONE = None,
        NULL = None,
        NoSensor = None,
        THERMO_COUPLE = 12,
        T_1_K_Type = 13,
        T_1_K_Type_ITS_90 = 14
    }
}
