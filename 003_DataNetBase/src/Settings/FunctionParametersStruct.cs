/*
 * Serializable value type grouping five float parameters. The two MKT limit fields are in degrees
 * Celsius, and a default instance holds zero in every field.
 */
using System;

namespace DataNetBase.Settings
{
    /// <summary>
    /// Structure holding function parameters
    /// </summary>
    [System.Serializable]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.ComponentModel.Browsable(false)]
    public struct FunctionParametersStruct
    {
        public float ReferenceTemperature;

        public float TemperatureOfBacteriumDeath;

        public float MKTActivationEnergy;

        public float MKTLowLimit; // deg C

        public float MKTHighLimit;// deg C
    }
}
