using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Windows.Forms;
using DataNetBase.Devices;

namespace DataNetBase.Sensors
{
    /// <summary>
    /// A class for Serializing and DeSerializing histogram information.
    /// </summary>
    [Serializable]
    [System.ComponentModel.Browsable(false)]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal class HistogramInformation : ISerializable
    {
        /// <summary>
        /// The start index in the sample array where the Histogram starts.
        /// </summary>
        public int StartIndex = 0;
        /// <summary>
        /// The end index in the sample array where the Histogram end.
        /// </summary>
        public int EndIndex = 0;
        /// <summary>
        /// The start value where the Histogram begins.
        /// </summary>
        public float StartValue = 0;
        /// <summary>
        /// The end value where the Histogram ends.
        /// </summary>
        public float EndValue = 50;
        /// <summary>
        /// The width of the Histogram bin.
        /// </summary>
        public float BinWidth = 5;
        /// <summary>
        /// The Histogram X axis values.
        /// </summary>
        public List<float> SampleXArray = null;
        /// <summary>
        /// The Histogram Y axis values.
        /// </summary>
        public List<float> SampleYArray = null;
        /// <summary>
        /// A constructor that initializes the arrays.
        /// </summary>
        public HistogramInformation()
        {
            SampleXArray = new List<float>();
            SampleYArray = new List<float>();
        }
        /// <summary>
        /// A deserializer
        /// </summary>
        /// <param name="info"></param>
        /// <param name="ctxt"></param>
        public HistogramInformation(SerializationInfo info, StreamingContext ctxt)
        {
            try
            {
                // Keys must match those written in GetObjectData; the read order differs from the
                // write order, which is harmless because lookup is by name.
                this.StartIndex = (int)info.GetValue("StartIndex", typeof(int));
                this.EndIndex = (int)info.GetValue("EndIndex", typeof(int));
                this.StartValue = (float)info.GetValue("StartValue", typeof(float));
                this.BinWidth = (float)info.GetValue("BinWidth", typeof(float));
                this.EndValue = (float)info.GetValue("EndValue", typeof(float));
                // The arrays come back as stored, so a stream that saved null lists restores null
                // instead of the empty lists the default constructor creates.
                this.SampleXArray = (List<float>)info.GetValue("SampleXArray", typeof(List<float>));
                this.SampleYArray = (List<float>)info.GetValue("SampleYArray", typeof(List<float>));
            }
            catch (Exception E)
            {
                // On a failed read the fields not yet read keep their initial values, for example
                // EndValue 50 and BinWidth 5, and the error is shown in a message box.
                DialogResult Result = MessageBox.Show(E.Message);
            }
        }
        /// <summary>
        /// A callback function DeSerialization.
        /// </summary>
        /// <param name="ctxt"></param>
        [OnDeserialized()]
        public void OnDeserialization(StreamingContext ctxt)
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
                // A failure part way through is only logged, so some keys may be missing from the
                // stream and the constructor will then stop at the first one.
                info.AddValue("StartIndex", this.StartIndex, typeof(int));
                info.AddValue("EndIndex", this.EndIndex, typeof(int));
                info.AddValue("StartValue", this.StartValue, typeof(float));
                info.AddValue("BinWidth", this.BinWidth, typeof(float));
                info.AddValue("EndValue", this.EndValue, typeof(float));
                info.AddValue("SampleXArray", this.SampleXArray, typeof(List<float>));
                info.AddValue("SampleYArray", this.SampleYArray, typeof(List<float>));
            }
            catch (Exception E)
            {
                GenericDevice.WriteToLog("Error Saving Histogram Information" + "\r\n" + E.Message);
            }

        }
    }
}
