/*
 * Abstract base that stores a sensor's calibration coefficients A, B and C as decimals and applies
 * one of two models. The model is chosen on each call from Parent.Supports3PointCalibration:
 * either a linear one where A is the gain and B the offset, or a thermistor one where 1/T = A +
 * B·ln R + C·(ln R)³ with T in kelvin. Create picks the subclass from the sensor type, and each
 * subclass supplies default coefficients. Calculate fits new coefficients from reference and
 * measured values and logs them through the parent's device. Parent must be set, through the
 * constructor or Initialize, before any member that reads it is used.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using AuxiliaryLibrary.MathLib;

namespace DataNetBase.Sensors
{
    [Serializable]
    public abstract class CalibrationInformation
    {
        public CalibrationInformation()
            : this(null)
        {
        }

        public CalibrationInformation(SensorInformation parent)
        {
            // Gain and Offset are aliases of A and B, so this sets all three coefficients to zero,
            // and Valid reports false until they are set.
            A = B = C = Gain = 0;
            Offset = 0;

            this.Initialize(parent);
        }

        public enum DefaultCalibrationEnum
        {
            SET,
            UNSET,
            UNKNOWN
        }

        /// <summary>
        /// Never assigned in this class, so it stays SET, the enum's zero value, unless code in
        /// this assembly sets it.
        /// </summary>
        public DefaultCalibrationEnum DefaultCalibrationState { get; internal set; }

        public SensorInformation Parent { get; private set; }

        public decimal A { get; set; }
        public decimal B { get; set; }
        public decimal C { get; set; }


        public float Af 
        { 
			get { return Convert.ToSingle(A); } 
		}

        public float Bf 
        { 
			get { return Convert.ToSingle(B); } 
		}

        public float Cf 
        { 
			get { return Convert.ToSingle(C); } 
		}

        public float GainFactor
        {
            get { return 1000.0f; }
        }

        public decimal Gain
        {
            get { return A; }
            set { A = value; }
        }
        public decimal Offset
        {
            get { return B; }
            set { B = value; }
        }

        public bool Valid
        {
            get
            {
                if (Parent.Supports3PointCalibration)
                    return (B != 0 || C != 0);      // B and C can never be simultaneously zero on 3-point calibration from factory
                else
                    return Gain != 0;               // gain cannot be zero for 2-point calibration
            }
        }

        public void Initialize(SensorInformation parent)
        {
            Parent = parent;
        }

        /// <summary>
        /// Both EC8xx external types share one class; every type not listed falls to Generic, whose
        /// Points is TWO_POINT.
        /// </summary>
        internal static CalibrationInformation Create(SensorInformation sensorInformation)
        {
            switch (sensorInformation.SensorType)
            {
                case SensorTypeEnum.ExternalNTC_EC8xx:
                case SensorTypeEnum.ExternalNTC_EC8xx_16Bit:
					return new Calibrations.EC8xx.ExternalNTC(sensorInformation);
				case SensorTypeEnum.InternalNTC_EC800_16Bit:
					return new Calibrations.EC8xx.InternalNTC(sensorInformation);

                case SensorTypeEnum.ExternalNTC_MicroLiteII:
                    return new Calibrations.MicroLiteII.ExternalNTC(sensorInformation);
                case SensorTypeEnum.InternalNTC_MicroLiteII:
                    return new Calibrations.MicroLiteII.InternalNTC(sensorInformation);
                default:
                    return new Calibrations.Generic(sensorInformation);
            }
		}

		/// <summary>
		/// Takes the first three entries in A, B, C order. Fewer than three throws
		/// IndexOutOfRangeException, and any extra entries are ignored.
		/// </summary>
		internal void UpdateCoefficients(decimal[] coeffs)
		{
			int i = 0;
			A = coeffs[i++];
			B = coeffs[i++];
			C = coeffs[i++];
		}

		/// <summary>
		/// In three-point mode readings pass through unchanged; otherwise, with Gain 1.02 and
		/// Offset -0.5, a reading of 20 becomes 19.9.
		/// </summary>
		internal decimal Calibrate(decimal SensorValue)
        {
            if (Parent.Supports3PointCalibration)
            {
                return SensorValue;
            }
            else
            {
                return SensorValue * Gain + Offset;
            }
        }

		/// <summary>
		/// Undoes Calibrate: (19.9 + 0.5) / 1.02 gives back 20. A zero Gain makes the decimal
		/// division throw DivideByZeroException.
		/// </summary>
		internal decimal Decalibrate(decimal SensorValue)
        {
            if (Parent.Supports3PointCalibration)
            {
                return SensorValue;
            }   
            else
            {
                return (SensorValue - Offset) / Gain;
            }
        }

        internal void Calculate(decimal[] refs, decimal[] values)
        {
            if (Parent.Supports3PointCalibration)
            {
                this.Calculate3PointCalibration(refs, values);
            }
            else
            {
                this.Calculate2PointCalibration(refs, values);
            }

            this.Parent.deviceInfo.Log("Calibration " + this.Parent.SensorName + ": coefficients updated a=" + this.A + "  b=" + this.B + "  c=" + this.C);
        }

        internal void Reset()
        {
            if (Parent.Supports3PointCalibration)
            {
                Reset3Point();
            }
            else
            {
                Reset2Point();
            }
        }

        private void Reset3Point()
        {
            this.A = DEFAULT_COEFF_A;
            this.B = DEFAULT_COEFF_B;
            this.C = DEFAULT_COEFF_C;
        }


        /// <summary>
        /// Gain 1 and offset 0 make Calibrate return its input unchanged.
        /// </summary>
        private void Reset2Point()
        {
            this.A = 1m;
            this.B = 0m;
            this.C = 0m;
        }

		private void Calculate2PointCalibration(decimal[] refs, decimal[] values)
		{
			// Fits the line through the first two (value, reference) pairs, and equal values make
			// the decimal division throw. For example, refs 0 and 100 with values 2 and 98 give
			// slope 100/96 ≈ 1.0417 and offset ≈ -2.0833, so 2 maps to 0 and 98 maps to 100.
			var slope = (refs[0] - refs[1]) / (values[0] - values[1]);
			var offset = slope * -values[0] + refs[0];

            this.A = slope;
            this.B = offset;
            this.C = 0;
        }

        private void Calculate3PointCalibration(decimal[] refs, decimal[] values)
        {
            // The measured values are treated as Celsius temperatures produced with the current
            // coefficients. They are turned back into resistances before A, B and C are replaced,
            // because doing it after the fit would use the new coefficients.
            decimal[] Rs = ExtractRValues(values);
            double[] KInvertedFromCelsius = Array.ConvertAll(Celsius2InvertedKelvin(refs), new Converter<decimal, double>(x => (double)x));

            this.RecalculateCoefficients(Rs, KInvertedFromCelsius);
        }

        /// <summary>
        /// Converts each Celsius value to the reciprocal of its kelvin value; for example, 25
        /// becomes 1/298.15 ≈ 0.003354.
        /// </summary>
        private decimal[] Celsius2InvertedKelvin(decimal[] values)
        {
            var values2 = new List<decimal>();
            foreach (var value in values)
            {
                values2.Add(1m / (value + 273.15m));
            }
            return values2.ToArray();
        }

        /// <summary>
        /// Despite the parameter name, Calculate3PointCalibration passes the measured values here.
        /// </summary>
        private decimal[] ExtractRValues(decimal[] refs)
        {
            var refs2 = new List<decimal>();
            foreach (var refValue in refs)
                refs2.Add(Convert.ToDecimal(InverseFunction(refValue, false)));
            return refs2.ToArray();
        }

		/// <summary>
		/// Reads a resistance R as a temperature. It builds [1, ln R, (ln R)³], takes the dot
		/// product with the chosen coefficients as 1/T in kelvin, and subtracts 273.15 to return
		/// Celsius. R must be positive for the logarithm.
		/// </summary>
		public decimal Function(decimal R, bool defaultCoefficients)
		{
			// Thermistor calibration model
			decimal a2_ = defaultCoefficients ? DEFAULT_COEFF_A : A;
			decimal b2_ = defaultCoefficients ? DEFAULT_COEFF_B : B;
			decimal c2_ = defaultCoefficients ? DEFAULT_COEFF_C : C;

            decimal[] RFunction = GetFunctionVector(R).Select(x => Convert.ToDecimal(x)).ToArray();

            decimal calibratedT = ((1m) / (a2_ * RFunction[0] + b2_ * RFunction[1] + c2_ * RFunction[2])) -
								 273.15m;

			return calibratedT;
		}

		/// <summary>
		/// Inverts Function. With x = ln R, the model gives the cubic C·x³ + B·x + (A − 1/T) = 0,
		/// which is divided by C and solved with the cube-root formula for a cubic without a square
		/// term. Here aux is the constant term, aux2 is the square-root part, and the result is
		/// e^x. C must not be zero.
		/// </summary>
		public decimal InverseFunction(decimal celsiusTemperature, bool defaultCoefficients)
		{
			decimal a1 = defaultCoefficients ? DEFAULT_COEFF_A : A;
			decimal a2 = defaultCoefficients ? DEFAULT_COEFF_B : B;
			decimal a3 = defaultCoefficients ? DEFAULT_COEFF_C : C;

			decimal temp = 273.15m + celsiusTemperature;
			decimal aux = ((a1 - (1m) / (temp)) / a3);
			decimal aux2 = MathEx.Sqrt(MathEx.Pow((a2 / ((3m) * a3)), (3m)) + MathEx.Pow((aux / (2m)), (2m)));
			decimal resistance = MathEx.Exp(MathEx.Pow(aux2 - aux / (2m), (1m / 3m)) - MathEx.Pow(aux2 + aux / (2m), (1m / 3m)));
			return resistance;
		}

        private void RecalculateCoefficients(decimal[] Rs, double[] refs)
		{
			var eqns = new List<double[]>();
			// Each row is [1, ln R, (ln R)³] for one resistance, so solving the 3×3 system against
			// the 1/K targets yields A, B and C. Only the first three entries are used, and equal
			// resistances give two identical rows.
			eqns.Add(GetFunctionVector(Rs[0]));
			eqns.Add(GetFunctionVector(Rs[1]));
			eqns.Add(GetFunctionVector(Rs[2]));

			var m = new Matrix(eqns.ToArray());

			var v = new Vector(refs);

			var s = m.Solve(v);

			// The solution comes back as a column and is read as s[row, 0].
			this.A = Convert.ToDecimal(s[0, 0]);
			this.B = Convert.ToDecimal(s[1, 0]);
			this.C = Convert.ToDecimal(s[2, 0]);
		}

		private double[] GetFunctionVector(decimal r)
		{
			return new double[] { 1, Math.Log(Convert.ToDouble(r)), Math.Pow(Math.Log(Convert.ToDouble(r)), 3) };
		}

        #region ABSTRACT METHODS

		/// <summary>
		/// These defaults are used by Reset3Point, and by Function and InverseFunction when asked
		/// for default coefficients.
		/// </summary>
		public abstract decimal DEFAULT_COEFF_A { get; }
		public abstract decimal DEFAULT_COEFF_B { get; }
		public abstract decimal DEFAULT_COEFF_C { get; }
        public abstract PointCountEnum Points { get; }

        #endregion
	}
}
