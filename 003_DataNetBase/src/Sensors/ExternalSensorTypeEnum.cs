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
        /// <summary>
        /// Numbered from zero with no gaps; None is zero.
        /// </summary>
        None = 0,
        Current4_20mA = 1,
        Voltage0_10V = 2,
        NTC = 3,
        PT100 = 4
    }
}
