/*
 * Supplies fixed default thermistor coefficients for EC8xx external NTC sensors and reports
 * three-point calibration.
 */
using System;

namespace DataNetBase.Sensors.Calibrations.EC8xx
{
    [Serializable]
	public class ExternalNTC : CalibrationInformation
	{
		public ExternalNTC(SensorInformation parent)
			: base(parent)
		{

		}

		/// <summary>
		/// Leaves Parent null; Generic builds one this way only to read the defaults.
		/// </summary>
		public ExternalNTC()
		{
		}

        public override decimal DEFAULT_COEFF_A { get { return 0.001163229m; } }
        public override decimal DEFAULT_COEFF_B { get { return 0.0002284257m; } }
        public override decimal DEFAULT_COEFF_C { get { return 0.0000001060476m; } }
        public override PointCountEnum Points { get { return PointCountEnum.THREE_POINT; } }
    }
}
