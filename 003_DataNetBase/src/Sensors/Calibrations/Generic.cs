/*
 * Two-point (linear) calibration for every sensor type that Create does not map to a thermistor
 * class. Its default coefficients come from the thermistor class that matches the parent's sensor
 * type, read from a throwaway instance built with that class's parameterless constructor. They are
 * 0 for any other type. Each getter reads Parent.SensorType, so Parent must be set first.
 */
using System;

namespace DataNetBase.Sensors.Calibrations
{
    [Serializable]
    public class Generic : CalibrationInformation
    {
        public Generic(SensorInformation parent) :
            base(parent)
        {

        }


        public override decimal DEFAULT_COEFF_A
        {
            get
            {
                // Only these four types have defaults; the 8-bit EC8xx external type and every
                // other type return 0.
                switch (Parent.SensorType)
                {
				case SensorTypeEnum.ExternalNTC_EC8xx_16Bit:
                    return new EC8xx.ExternalNTC().DEFAULT_COEFF_A;
				case SensorTypeEnum.InternalNTC_EC800_16Bit:
                    return new EC8xx.InternalNTC().DEFAULT_COEFF_A;

                case SensorTypeEnum.ExternalNTC_MicroLiteII:
                    return new MicroLiteII.ExternalNTC().DEFAULT_COEFF_A;
                case SensorTypeEnum.InternalNTC_MicroLiteII:
                    return new MicroLiteII.InternalNTC().DEFAULT_COEFF_A;
                default:
                    return (0m);
                }
            }
        }

        public override decimal DEFAULT_COEFF_B
        {
            get
            {
                // Same lookup as DEFAULT_COEFF_A, for the B coefficient.
                switch (Parent.SensorType)
                {
				case SensorTypeEnum.ExternalNTC_EC8xx_16Bit:
                    return new EC8xx.ExternalNTC().DEFAULT_COEFF_B;
				case SensorTypeEnum.InternalNTC_EC800_16Bit:
                    return new EC8xx.InternalNTC().DEFAULT_COEFF_B;

                case SensorTypeEnum.ExternalNTC_MicroLiteII:
                    return new MicroLiteII.ExternalNTC().DEFAULT_COEFF_B;
                case SensorTypeEnum.InternalNTC_MicroLiteII:
                    return new MicroLiteII.InternalNTC().DEFAULT_COEFF_B;
                default:
                    return (0m);
                }
            }
        }

        public override decimal DEFAULT_COEFF_C
        {
            get
            {
                // Same lookup again, for the C coefficient.
                switch (Parent.SensorType)
                {
				case SensorTypeEnum.ExternalNTC_EC8xx_16Bit:
                    return new EC8xx.ExternalNTC().DEFAULT_COEFF_C;
				case SensorTypeEnum.InternalNTC_EC800_16Bit:
                    return new EC8xx.InternalNTC().DEFAULT_COEFF_C;

                case SensorTypeEnum.ExternalNTC_MicroLiteII:
                    return new MicroLiteII.ExternalNTC().DEFAULT_COEFF_C;
                case SensorTypeEnum.InternalNTC_MicroLiteII:
                    return new MicroLiteII.InternalNTC().DEFAULT_COEFF_C;
                default:
                    return (0m);
                }
            }
        }

        /// <summary>
        /// Reports two-point calibration, though Calibrate and Calculate choose their model from
        /// Parent.Supports3PointCalibration rather than from Points.
        /// </summary>
        public override PointCountEnum Points { get { return PointCountEnum.TWO_POINT; } }
    }
}
