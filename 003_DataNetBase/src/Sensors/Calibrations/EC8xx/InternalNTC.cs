/*
 * Supplies fixed default thermistor coefficients for EC8xx internal NTC sensors, equal to those of
 * the MicroLiteII internal class, and reports three-point calibration.
 */
using System;

namespace DataNetBase.Sensors.Calibrations.EC8xx
{
    [Serializable]
	public class InternalNTC : CalibrationInformation
	{
		public InternalNTC(SensorInformation parent)
			: base(parent)
		{

		}

		/// <summary>
		/// Leaves Parent null, which is enough for reading the defaults.
		/// </summary>
		public InternalNTC()
		{
		}

        public override decimal DEFAULT_COEFF_A { get { return 0.0008832357m; } }
        public override decimal DEFAULT_COEFF_B { get { return 0.0002524509m; } }
        public override decimal DEFAULT_COEFF_C { get { return 0.0000001867763m; } }
        public override PointCountEnum Points { get { return PointCountEnum.THREE_POINT; } }
    }
}
