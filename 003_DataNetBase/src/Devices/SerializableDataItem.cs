/*
 * Wraps one serializable object together with lists of sample times, sample values and annotated
 * timestamps, so they can be written and read through custom ISerializable code. GetObjectData
 * stores the four parts under fixed keys and the serialization constructor reads the same keys
 * back. Once the whole object graph is restored, the deserialization callback appends the three
 * lists into the wrapped object when it is a SensorInformation.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using DataNetBase.Defintions;
using System.ComponentModel;
using DataNetBase.Sensors;

namespace DataNetBase.Devices
{
    /// <summary>
    /// For internal purposes only - used to serialize a list of objects that use datetime and float values in the same list
    /// </summary>
    [Serializable]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public class SerializableDataItem<T> : ISerializable, IDeserializationCallback where T : ISerializable, new()
    {
        #region Variables
        public List<DateTime> SerializedTimeArray;
        public List<float> SerializedValueArray;
        public SList<AnnotatedTimeStamp> SerializedTimeStampArray;
        T _Instance;
        #endregion

        #region Constructors
        /// <summary>
        /// The parameterless constructor starts with empty lists and no instance; the serialization
        /// constructor does not call it and takes its lists from the stream instead.
        /// </summary>
        public SerializableDataItem() : base()
        {
            SerializedTimeArray = new List<DateTime>();
            SerializedValueArray = new List<float>();
            SerializedTimeStampArray = new SList<AnnotatedTimeStamp>();
        }

        public SerializableDataItem(SerializationInfo info, StreamingContext ctxt)
        {
            // Any failure is only logged, so any field not yet read stays null and the constructor
            // does not throw.
            try
            {
                SerializedTimeArray = (List<DateTime>)info.GetValue("TimeArrayData", typeof(List<DateTime>));
                SerializedValueArray = (List<float>)info.GetValue("ValueArrayData", typeof(List<float>));
                SerializedTimeStampArray = (SList<AnnotatedTimeStamp>)info.GetValue("SerializedTimeStampArray", typeof(SList<AnnotatedTimeStamp>));
                this.Instance = (T)info.GetValue("Instance", typeof(T));
            }
            catch (Exception ex)
            {
                GenericDevice.WriteToLog("DataNetBase:Utililty:SerializableDataItem:GetObjectData:" + ex.Message);
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Called when class is being serialized
        /// </summary>
        /// <param name="info"></param>
        /// <param name="ctxt"></param>
        public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            try
            {
                // These key names must stay identical to the ones the serialization constructor
                // reads, or deserialization will not find the values.
                info.AddValue("TimeArrayData", SerializedTimeArray, typeof(List<DateTime>));
                info.AddValue("ValueArrayData", SerializedValueArray, typeof(List<float>));
                info.AddValue("SerializedTimeStampArray", SerializedTimeStampArray, typeof(SList<AnnotatedTimeStamp>));
                info.AddValue("Instance", Instance, typeof(T));
            }
            catch (Exception ex)
            {
                GenericDevice.WriteToLog("DataNetBase:Utililty:SerializableDataItem:GetObjectData:" + ex.Message);
            }

        }

        /// <summary>
        /// Called both when the class has been deserialized, re-populate both arrays by calling this method
        /// </summary>
        /// <param name="sender"></param>
        void IDeserializationCallback.OnDeserialization(object sender)
        {

            // This runs here rather than in the constructor because the callback comes after the
            // whole graph, including Instance and its arrays, has been deserialized; items are
            // appended, not replacing what the instance already holds.
            if (Instance is SensorInformation)
            {
                (Instance as SensorInformation).SampleTimeArray.AddRange(SerializedTimeArray);
                (Instance as SensorInformation).SampleValueArray.AddRange(SerializedValueArray);
                (Instance as SensorInformation).TimeStampArray.AddRange(SerializedTimeStampArray);
            }

        }
        #endregion

        #region Properties
        public T Instance
        {
            get { return _Instance; }
            set { _Instance = value; }
        }
        #endregion

    }

}
