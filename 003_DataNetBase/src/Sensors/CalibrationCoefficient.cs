/*
 * Holds three calibration coefficients as floats with read-only decimal views, and treats two
 * instances as equal when all three floats are equal.
 */
using System;

namespace DataNetBase.Sensors
{
	[Serializable]
	public class CalibrationCoefficient
    {
        public CalibrationCoefficient()
        {

        }

        public float A;
        public float B;
        public float C;

        public decimal Am
        {
            // Convert.ToDecimal on a float keeps at most seven significant digits, so the decimal
            // views are rounded values.
            get { return Convert.ToDecimal(A); }
        }

        public decimal Bm
        {
            get { return Convert.ToDecimal(B); }
        }

        public decimal Cm
        {
            get { return Convert.ToDecimal(C); }
        }

        public override bool Equals(object obj)
        {
            CalibrationCoefficient otherObj = obj as CalibrationCoefficient;

            if (otherObj == null)
                return false;

            return (A == otherObj.A &&
                    B == otherObj.B &&
                    C == otherObj.C);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
