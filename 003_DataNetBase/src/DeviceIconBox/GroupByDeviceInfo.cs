/*
 * Keeps a grouped plot's unit string, autoscale flag and value range through ISerializable.
 * GetObjectData writes the four values under fixed names, and the deserialization constructor
 * reads them back under the same names. GroupsMainPlotIndex is never written, so it comes back as
 * 0.
 */
using System;
using System.Runtime.Serialization;
using System.ComponentModel;

namespace DataNetBase.DeviceIconBox
{
    [Serializable]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    internal class GroupByDeviceInfo : ISerializable
    {
        public string UnitString;
        public bool Autoscale;
        public double Minimum;
        public double Maximum;
        [NonSerialized]
        public int GroupsMainPlotIndex;

        /// <summary>
        /// Create new Object to preserve settings of grouped plot
        /// </summary>
        public GroupByDeviceInfo(string UnitString, bool Autoscale, double Minimum, double Maximum)
        {
            this.UnitString = UnitString;
            this.Autoscale = Autoscale;
            this.Minimum = Minimum;
            this.Maximum = Maximum;
        }

        /// <summary>
        ///Deserialization.
        /// </summary> 
        public GroupByDeviceInfo(SerializationInfo info, StreamingContext ctxt)
        {
            try
            {
                // Key names must match those written in GetObjectData; a missing key throws and is
                // handled by the catch below.
                UnitString = (string)info.GetValue("UnitString", typeof(string));
                Autoscale = (bool)info.GetValue("Autoscale", typeof(bool));
                Minimum = (double)info.GetValue("Minimum", typeof(double));
                Maximum = (double)info.GetValue("Maximum", typeof(double));
            }
            catch (System.Exception e)
            {
                // Reading stops at the first failure. Fields read before it keep their values,
                // later ones stay null, false or 0, and the object is still constructed.
                DataNetBase.Devices.GenericDevice.WriteToLog("Couldn't read GroupByDeviceInfo" + e.Message);
            }
        }

        [OnDeserialized()]
        public void OnDeserialization(StreamingContext ctxt)
        {
            //Currently not used.
        }
    

        /// <summary>
        /// Serialization.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            try
            {
                // Errors are logged and not rethrown, so the exception never reaches the caller.
                // Only the values added before the failure are stored.
                info.AddValue("UnitString", this.UnitString, typeof(string));
                info.AddValue("Autoscale", this.Autoscale, typeof(bool));
                info.AddValue("Minimum", this.Minimum, typeof(double));
                info.AddValue("Maximum", this.Maximum, typeof(double));
            }
            catch (System.Exception e)
            {
                DataNetBase.Devices.GenericDevice.WriteToLog("Couldn't save metadata of group" + e.Message);
            }
        }

    }
}
