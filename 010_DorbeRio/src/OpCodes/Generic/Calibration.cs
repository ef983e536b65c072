/*
 * Carries one calibration request: Method says whether values are saved, restored, read or
 * written, and SetMode and SaveMode test it. The values exist twice, as three coefficient objects
 * built in the constructor and as six raw gain and offset fields with pass-through properties.
 * Equals picks one of the two sets depending on the device's MivaraV2 support. Writing the values
 * into a report is left to subclasses through three abstract populate methods.
 */
using System;
using DorbeRio.Settings;
using DataNetBase.Sensors;
using DorbeRio.Devices;

namespace DorbeRio.OpCodes.Generic
{
    /// <summary>
    /// Gain and offset calibration for the internal temperature, internal humidity and external
    /// sensors. MivaraV2 devices use coefficient objects; other devices use the raw gain and
    /// offset fields.
    /// </summary>
    [Serializable]
    public abstract class Calibration : OpCode
    {
        /// <summary>
        /// Method holds one of these values; only Set and Save have shortcut properties below.
        /// </summary>
        public enum DefaultCalibrationMethodEnum
        {
            Save, Restore,
            Get, Set,
        }

        /// <summary>
        /// Gains are unsigned and offsets signed 16-bit values. The fields are protected, so
        /// subclasses can fill them directly without going through the properties.
        /// </summary>
        protected ushort _InternalTemperatureGain;
        protected short _InternalTemperatureOffset;
        protected ushort _InternalHumidityGain;
        protected short _InternalHumidityOffset;
        protected ushort _ExternalSensorGain;
        protected short _ExternalSensorOffset;

        /// <summary>
        /// Assigned only in the constructor and exposed read-only, so after construction these
        /// three are never null.
        /// </summary>
        private CalibrationCoefficient temperature;
        private CalibrationCoefficient external;
        private CalibrationCoefficient humidity;

        /// <summary>
        /// True only when Method is Set; SaveMode below does the same for Save.
        /// </summary>
        public bool SetMode
        {
            get { return this.Method == DefaultCalibrationMethodEnum.Set; }
        }

        public bool SaveMode
        {
            get { return this.Method == DefaultCalibrationMethodEnum.Save; }
        }

        public DefaultCalibrationMethodEnum Method
        {
            get;
            set;
        }

        public CalibrationCoefficient Temperature
        {
            get { return this.temperature; }
        }

        public CalibrationCoefficient External
        {
            get { return this.external; }
        }

        public CalibrationCoefficient Humidity
        {
            get { return this.humidity; }
        }

        public ushort InternalTemperatureGain
        {
            get
            {
                return this._InternalTemperatureGain;
            }
            set
            {
                this._InternalTemperatureGain = value;
            }
        }

        public short InternalTemperatureOffset
        {
            get
            {
                return this._InternalTemperatureOffset;
            }
            set
            {
                this._InternalTemperatureOffset = value;
            }
        }

        public ushort InternalHumidityGain
        {
            get
            {
                return this._InternalHumidityGain;
            }
            set
            {
                this._InternalHumidityGain = value;
            }
        }

        public short InternalHumidityOffset
        {
            get
            {
                return this._InternalHumidityOffset;
            }
            set
            {
                this._InternalHumidityOffset = value;
            }
        }

        public ushort ExternalSensorGain
        {
            get
            {
                return this._ExternalSensorGain;
            }
            set
            {
                this._ExternalSensorGain = value;
            }
        }

        public short ExternalSensorOffset
        {
            get
            {
                return this._ExternalSensorOffset;
            }
            set
            {
                this._ExternalSensorOffset = value;
            }
        }

        /// <summary>
        /// Creates fresh coefficients for all three sensors; the six raw gain and offset fields
        /// keep their default of zero.
        /// </summary>
        public Calibration(MicroXDevice deviceInfo, ProtocolTypeEnum ProtocolType)
            : base(deviceInfo, ProtocolType)
        {
            this.temperature = new CalibrationCoefficient();
            this.external = new CalibrationCoefficient();
            this.humidity = new CalibrationCoefficient();
        }

        public override bool Equals(object obj)
        {
            Calibration calibration = obj as Calibration;
            if (calibration == null)
                return false;

            // For MivaraV2, only the External and Temperature coefficients are compared, and the
            // humidity and raw fields are ignored. Otherwise all six raw values must match, and
            // the coefficients are ignored.
            if (deviceInfo.SupportsMivaraV2)
            {
                return this.External.Equals(calibration.External) &&
                       this.Temperature.Equals(calibration.Temperature);
            }
            else
            {
                return this.InternalTemperatureGain == calibration.InternalTemperatureGain &&
                       this.InternalTemperatureOffset == calibration.InternalTemperatureOffset &&
                       this.InternalHumidityGain == calibration.InternalHumidityGain &&
                       this.InternalHumidityOffset == calibration.InternalHumidityOffset &&
                       this.ExternalSensorGain == calibration.ExternalSensorGain &&
                       this.ExternalSensorOffset == calibration.ExternalSensorOffset;
            }
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// The report index is passed by reference, so every populate step works on one shared
        /// write position; Gain and Offset are passed by reference as well.
        /// </summary>
        protected abstract void PopulateGainOffset(ref int Index);
        protected abstract void PopulateGainAux(ref int Index, ref ushort Gain);
        protected abstract void PopulateOffsetAux(ref int Index, ref short Offset);
    }
}
