using System;
using AuxiliaryLibrary.MathLib;
using DataNetBase;

namespace DorbeRio.OpCodes
{
    [Serializable]
    public struct Alarm
    {
        public bool Fahrenheit { get; set; }
        public bool TemperatureSensor { get; set; }
        public bool Active { get; set; }
        public IntegerFraction Low;
        public IntegerFraction High;

        /// <summary>
        /// Returns a copy of this.Low that is unchanged if the hardware is not in Fahrenheit mode or is not a temperature sensor.
        /// But if the hardware is in Fahrenheit mode and it is a temperature sensor, it will return this.Low with the
        /// value converted to Celsius so it can be set for the hardware.
        /// </summary>
        public IntegerFraction CorrectedLow
        {
            // Only Fahrenheit temperature alarms are converted to Celsius. All other alarms return
            // Low unchanged.
            get { return TemperatureSensor && Fahrenheit ? new IntegerFraction(TemperatureConverter.FahrenheitToCelsius(Low.ToFloat())) : Low; }
        }

        /// <summary>
        /// Returns a copy of this.High that is unchanged if the hardware is not in Fahrenheit mode or is not a temperature sensor.
        /// But if the hardware is in Fahrenheit mode and it is a temperature sensor, it will return this.High with the
        /// value converted to Celsius so it can be set for the hardware.
        /// </summary>
        public IntegerFraction CorrectedHigh
        {
            // Only Fahrenheit temperature alarms are converted to Celsius. All other alarms return
            // High unchanged.
            get { return TemperatureSensor && Fahrenheit ? new IntegerFraction(TemperatureConverter.FahrenheitToCelsius(High.ToFloat())) : High; }
        }
    }
}
