using System;
using System.Collections.Generic;
using AuxiliaryLibrary.Tools;
using System.Runtime.Serialization;
using System.Windows.Forms;
using DataNetBase.Settings;
using DataNetBase.Defintions;
using DataNetBase.Devices;

namespace DataNetBase.Sensors
{
    /// <summary>
    /// Holds a SensorInformation object and all variables that need to
    /// be saved to a file to define a user defined sensor.
    /// </summary>
    [Serializable]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.ComponentModel.Browsable(false)]
    internal partial class SystemSensorInformation: SensorInformation
    {
        /// <summary>
        /// The number of printable steps when moving the mouse over the graph area.
        /// </summary>
        internal int _NumberOfSteps = 0;
        /// <summary>
        /// The number of decimal places when printing values.
        /// </summary>
        internal byte _NumberOfDecimalPlaces = 0;
        /// <summary>
        /// The lowest allowable value for scrolling when printing graph values.
        /// </summary>
        internal double _MinimumRangeToDisplay = 0;

        /// <summary>
        /// The index that was assigned to this sensor.
        /// </summary>
        internal short _Index = 0;
        /// <summary>
        /// A constructor that initializes all variables
        /// </summary>
        public SystemSensorInformation()
            : base(0)
        {
        }
        /// <summary>
        /// A deSerializer
        /// </summary>
        /// <param name="info"></param>
        /// <param name="ctxt"></param>
        internal SystemSensorInformation(SerializationInfo info, StreamingContext ctxt)
            : base(info, ctxt)
        {
            // A missing or mistyped key stops the reads at that point: fields after it keep their
            // defaults, fields before it keep the stored values, and the message box shows the
            // error on the UI.
            try
            {
                // Keys and types here must match GetObjectData exactly; renaming either side makes
                // older files fail at that key.
                this.SystemGain = (float)info.GetValue("SystemGain", typeof(float));
                this.SystemOffset = (float)info.GetValue("SystemOffset", typeof(float));
                this.NumberOfSteps = (int)info.GetValue("NumberOfSteps", typeof(int));
                this.NumberOfDecimalPlaces = (byte)info.GetValue("NumberOfDecimalPlaces", typeof(byte));
                this.MinimumRangeToDisplay = (double)info.GetValue("MinimumRangeToDisplay", typeof(double));
                this.Index = (short)info.GetValue("Index", typeof(short));
           }
            catch (Exception E)
            {
                DialogResult Result = MessageBox.Show(E.Message);
            }
        }
        /// <summary>
        /// Get and set the number of printable steps when moving the mouse over the graph area.
        /// </summary>
        internal int NumberOfSteps
        {
            get
            {
                return this._NumberOfSteps;
            }
            set
            {
                this._NumberOfSteps = value;
            }
        }
        /// <summary>
        /// Get and set the number of decimal places when printing values.
        /// </summary>
        internal byte NumberOfDecimalPlaces
        {
            get
            {
                return this._NumberOfDecimalPlaces;
            }
            set
            {
                this._NumberOfDecimalPlaces = value;
            }
        }
        /// <summary>
        /// Get and set the lowest allowable value for scrolling when printing graph values.
        /// </summary>
        internal double MinimumRangeToDisplay
        {
            get
            {
                return this._MinimumRangeToDisplay;
            }
            set
            {
                this._MinimumRangeToDisplay = value;
            }
        }
        /// <summary>
        /// Get and set the index that was assigned to this sensor.
        /// </summary>
        internal short Index
        {
            get
            {
                return this._Index;
            }
            set
            {
                this._Index = value;
            }
        }
        /// <summary>
        /// Create a new system sensor information from the sensor information.
        /// </summary>
        /// <param name="SensorInfo">The sensor information to copy settings from.</param>
        /// <returns>A new system sensor information.</returns>
        internal static SystemSensorInformation Create(SensorInformation SensorInfo)
        {
            try
            {
                // Merge builds a SystemSensorInformation from the given sensor; the sample, time
                // and tree fields are then replaced so the new entry shares no per-sample data
                // with the source.
                SystemSensorInformation TempSensorInfo = Transformation.Merge<SystemSensorInformation>(SensorInfo);

                // Both lists are given the same property name and differ only in the offset
                // callback, so one holds display time and the other report time.
                TempSensorInfo.ProcessedSampleTimeArray = new UTCProcessedList(TempSensorInfo, "ProcessedSampleTimeArray", GetUTCOffsetTotalMinutes);
                TempSensorInfo.ProcessedSampleTimeArrayForReport = new UTCProcessedList(TempSensorInfo, "ProcessedSampleTimeArray", GetReportUTCOffsetTotalMinutes);

                TempSensorInfo.SampleTimeArray = new List<DateTime>();
                TempSensorInfo.SampleValueArray = new List<float>();
                TempSensorInfo.TimeStampArray = new SList<AnnotatedTimeStamp>();
                TempSensorInfo.SensorTreeNode = null;

                // The two defined values are assigned again after the merge; the defined-sensor
                // list treats an entry whose two values are equal as invalid and drops it.
                TempSensorInfo.DefinedFirstValue = SensorInfo.DefinedFirstValue;
                TempSensorInfo.DefinedSecondValue = SensorInfo.DefinedSecondValue;

                return TempSensorInfo;
            }
            catch (Exception E)
            {
                // Rethrowing with "throw E" resets the stack trace to this method.
                throw E;
            }
        }
        /// <summary>
        /// A callback function DeSerialization.
        /// </summary>
        /// <param name="ctxt"></param>
        [OnDeserialized()]
        new public void OnDeserialization(StreamingContext ctxt)
        {
            // This indexes the system list by SensorType; a type missing from that list throws
            // here, during deserialization.
            int NumberOfSteps = SensorInformation.SystemSensorInfoList[this.SensorType].NumberOfSteps;

            // these are maintained by user's system setup, so they need to be updated.
            if (this.UserDefinedSensor)
            {
                // Example: StartValue 10, StepValue 0.5 and 40 steps give a minimum of 10 and a
                // maximum of 30.
                this.SensorMinimum = this.StartValue;
                this.SensorMaximum = this.StartValue + NumberOfSteps * this.StepValue;

                SortOutMinMax();

            }
        }
        /// <summary>
        /// The Serializer
        /// </summary>
        /// <param name="info"></param>
        /// <param name="ctxt"></param>
        public override void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            // Failures are only logged, so the stream can end up missing keys that the
            // deserializer then reads as a partial object.
            try
            {
                // base first
                base.GetObjectData(info, ctxt);

                info.AddValue("SystemGain", this.SystemGain, typeof(float));
                info.AddValue("SystemOffset", this.SystemOffset, typeof(float));
                info.AddValue("NumberOfSteps", this.NumberOfSteps, typeof(int));
                info.AddValue("NumberOfDecimalPlaces", this.NumberOfDecimalPlaces, typeof(byte));
                info.AddValue("MinimumRangeToDisplay", this.MinimumRangeToDisplay, typeof(double));
                info.AddValue("Index", this.Index, typeof(short));
            }
            catch (Exception E)
            {
                Devices.GenericDevice.WriteToLog("Error Saving Sensor Information" + "\r\n" + E.Message);
            }
        }
    }
}
