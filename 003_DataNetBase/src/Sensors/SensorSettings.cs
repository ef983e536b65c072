namespace DataNetBase.Sensors
{
    using System;
    using System.Runtime.Serialization;
    using System.Text.RegularExpressions;

    using DataNetBase.Devices;

    [Serializable]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.ComponentModel.Browsable(false)]
    internal class SensorSettings : ISerializable, IDeserializationCallback
    {
        /// <summary>
        /// Sets the default number of decimal places to 2
        /// </summary>
        public Byte DecimalPlaces = 2;

        /// <summary>
        /// Initializes a new instance of the SensorSettings class.
        /// </summary>
        public SensorSettings()
        {
        }

        public SensorSettings(SensorInformation sensor)
        {
            this.SensorType = sensor.SensorType;
            string regexExpression = @"(?<=F)[0-9]+(?=$)";
            // The format string must end in F followed by digits, for example "F3" gives 3; with
            // no match the value is empty and Convert.ToByte throws, and a number above 255
            // overflows.
            DecimalPlaces = Convert.ToByte(Regex.Match(sensor.FormatString, regexExpression).Value);
        }

        public SensorSettings(Byte decimalPlaces, SensorTypeEnum sensorType)
        {
            this.DecimalPlaces = decimalPlaces;
            this.SensorType = sensorType;
        }

        /// <summary>
        /// Gets or sets SensorType.
        /// </summary>
        public SensorTypeEnum SensorType { get; set; }

        /// <summary>
        /// Initializes a new instance of the SensorSettings class.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="ctxt"></param>
        public SensorSettings(SerializationInfo info, StreamingContext ctxt)
        {
            // DecimalPlaces is read outside the try block, so a missing key fails the whole
            // deserialization.
            this.DecimalPlaces = (Byte)info.GetValue("DecimalPlaces", typeof(Byte));
            try
            {
                // Streams written without SensorType fall back to None instead of failing.
                this.SensorType = (SensorTypeEnum)info.GetValue("SensorType", typeof(SensorTypeEnum));
            }
            catch
            {
                SensorType = SensorTypeEnum.None;
            }
        }

        /// <summary>
        /// A callback function.
        /// </summary>
        /// <param name="sender"></param>
        public void OnDeserialization(object sender)
        {
        }

        /// <summary>
        /// A serializer
        /// </summary>
        /// <param name="info"></param>
        /// <param name="ctxt"></param>
        public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            try
            {
                // DecimalPlaces is required when reading, so it has to be written on every save.
                info.AddValue("DecimalPlaces", this.DecimalPlaces, typeof(Byte));
                info.AddValue("SensorType", this.SensorType, typeof(SensorTypeEnum));
            }
            catch (Exception E)
            {
                GenericDevice.WriteToLog("Error Saving Sensor Information" + "\r\n" + E.Message);
            }
        }
    }
}
