using System;
using DataNetBase.Settings;
using DataNetBase.Devices;

namespace DataNetBase
{
    /// <summary>
    /// This class performs conversions between Celsius and Fahrenheit
    /// temperatures.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.ComponentModel.Browsable(false)]
    public static class TemperatureConverter
    {
        //
        // Methods with string parameter
        //

        /// <SUMMARY>
        /// Converts a Celsius temperature to a Fahrenheit temperature.
        /// </SUMMARY>
        /// <PARAM name="temperatureCelsius">
        /// Celsius temperature passed in as string to be converted to Fahrenheit.
        /// </PARAM>
        /// <RETURNS>
        /// Fahrenheit temperature as double.
        /// </RETURNS>
        public static double CelsiusToFahrenheit(string temperatureCelsius)
        {
            // Convert argument to double for calculations.
            double celsius = Double.Parse(temperatureCelsius);

            // Convert Celsius to Fahrenheit.
            double fahrenheit = (celsius * 9 / 5) + 32;

            // Double.Parse uses the current culture, so the decimal separator in the string must
            // match it; empty or null input throws.
            return fahrenheit;
        } // CelsiusToFahrenheit(string temperatureCelsius)


        /// <SUMMARY>
        /// Converts a Fahrenheit temperature to a Celsius temperature.
        /// </SUMMARY>
        /// <PARAM name="temperatureFahrenheit">
        /// Fahrenheit temperature passed in as a string to be converted to Celsius.
        /// </PARAM>
        /// <RETURNS>
        /// Celsius temperature as a double.
        /// </RETURNS>
        public static double FahrenheitToCelsius(string temperatureFahrenheit)
        {
            // Convert argument to double for calculations.
            double fahrenheit = Double.Parse(temperatureFahrenheit);

            // Convert Fahrenheit to Celsius.
            double celsius = ((fahrenheit - 32) * 5) / 9;

            return celsius;
        } // FahrenheitToCelsius(string)


        
        
        /// <SUMMARY>
        /// Converts a Celsius temperature to a Fahrenheit temperature.
        /// </SUMMARY>
        /// <PARAM name="Celsius">
        /// Celsius temperature passed in as decimal to be converted to Fahrenheit.
        /// </PARAM>
        /// <RETURNS>
        /// Fahrenheit temperature as decimal.
        /// </RETURNS>
        public static decimal CelsiusToFahrenheit(decimal Celsius)
        {
            // Decimal arithmetic keeps exact values at the common fixed points. For example 100 *
            // 9 / 5 + 32 = 212, and -40 maps to -40.
            decimal Fahrenheit = Celsius * (decimal)9 / (decimal)5 + 32;
            return Fahrenheit;
        } // CelsiusToFahrenheit(decimal Celsius)


        /// <SUMMARY>
        /// Converts a Celsius temperature to a Fahrenheit temperature.
        /// </SUMMARY>
        /// <PARAM name="Celsius">
        /// Celsius temperature passed in as double to be converted to Fahrenheit.
        /// </PARAM>
        /// <RETURNS>
        /// Fahrenheit temperature as double.
        /// </RETURNS>
        public static double CelsiusToFahrenheit(double Celsius)
        {
            // Routed through the decimal overload. Convert.ToDecimal throws OverflowException for
            // NaN, infinity or magnitudes beyond decimal's range, so such inputs cannot be
            // converted here.
            return Convert.ToDouble(TemperatureConverter.CelsiusToFahrenheit(Convert.ToDecimal(Celsius)));
        } // CelsiusToFahrenheit(double Celsius)


        /// <SUMMARY>
        /// Converts a Celsius temperature to a Fahrenheit temperature.
        /// </SUMMARY>
        /// <PARAM name="Celsius">
        /// Celsius temperature passed in as float to be converted to Fahrenheit.
        /// </PARAM>
        /// <RETURNS>
        /// Fahrenheit temperature as float.
        /// </RETURNS>
        public static float CelsiusToFahrenheit(float Celsius)
        {
            // Same decimal path as the double overload; the result is rounded back to single
            // precision.
            return Convert.ToSingle(TemperatureConverter.CelsiusToFahrenheit(Convert.ToDecimal(Celsius)));
        } // CelsiusToFahrenheit(float Celsius)
            


        /// <SUMMARY>
        /// Converts a Fahrenheit temperature to a Celsius temperature.
        /// </SUMMARY>
        /// <PARAM name="Fahrenheit">
        /// Fahrenheit temperature passed in as decimal to be converted to Celsius.
        /// </PARAM>
        /// <RETURNS>
        /// Celsius temperature as decimal.
        /// </RETURNS>
        public static decimal FahrenheitToCelsius(decimal Fahrenheit)
        {
            // The 32 offset is subtracted before scaling. For example (212 - 32) * 5 / 9 = 100.
            // 5/9 does not terminate, so most results are rounded to decimal precision.
            decimal Celsius = (Fahrenheit - 32) * (decimal)5 / (decimal)9;
            return Celsius;
        } // FahrenheitToCelsius(decimal Fahrenheit)


        /// <SUMMARY>
        /// Converts a Fahrenheit temperature to a Celsius temperature.
        /// </SUMMARY>
        /// <PARAM name="Fahrenheit">
        /// Fahrenheit temperature passed in as double to be converted to Celsius.
        /// </PARAM>
        /// <RETURNS>
        /// Celsius temperature as double.
        /// </RETURNS>
        public static double FahrenheitToCelsius(double Fahrenheit)
        {
            // Same overflow limits as the double Celsius-to-Fahrenheit overload apply to
            // non-finite input.
            return Convert.ToDouble(TemperatureConverter.FahrenheitToCelsius(Convert.ToDecimal(Fahrenheit)));
        } // FahrenheitToCelsius(double Fahrenheit)
            

     
        /// <SUMMARY>
        /// Converts a Fahrenheit temperature to a Celsius temperature.
        /// </SUMMARY>
        /// <PARAM name="Fahrenheit">
        /// Fahrenheit temperature passed in as float to be converted to Celsius.
        /// </PARAM>
        /// <RETURNS>
        /// Celsius temperature as float.
        /// </RETURNS>
        public static float FahrenheitToCelsius(float Fahrenheit)
        {
            return Convert.ToSingle(TemperatureConverter.FahrenheitToCelsius(Convert.ToDecimal(Fahrenheit)));
        } // FahrenheitToCelsius(float Fahrenheit)


        /// <SUMMARY>
        /// Converts a Fahrenheit temperature difference to a Celsius temperature difference.
        /// </SUMMARY>
        /// <PARAM name="NewOffset">
        /// Fahrenheit temperature difference passed in as float.
        /// </PARAM>
        /// <RETURNS>
        /// Celsius temperature difference as a boxed float.
        /// </RETURNS>
        public static object FahrenheitToCelsiusAbs(float NewOffset)
            {
            // This converts a difference, so no 32 offset applies. A 9 °F difference becomes 5 °C.
            // Callers receive a boxed float and must unbox it as float.
            return NewOffset / 1.8f;
            } // FahrenheitToCelsiusAbs(float NewOffset)


    } // public static class TemperatureConverter
} // namespace DataNetBase
