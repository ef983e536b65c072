using System;
using System.Text;
using System.Runtime.Serialization;

using AuxiliaryLibrary.Tools;
using DataNetBase.Settings;
using DataNetBase.Devices;

namespace DataNetBase.Sensors
{
    /// <summary>
    /// A list of sensors that contains device, channel and gain adjust information.
    /// </summary>
    [Serializable]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.ComponentModel.Browsable(false)]
    internal class DefinedSensorListClass : SList<SystemSensorInformation>
    {
        /// <summary>
        /// A lock object to ensure that at least this thread has published data
        /// </summary>
        private object AddLock = new object();
        #region Constructors
        public DefinedSensorListClass()
            : base()
        {

        }
        public DefinedSensorListClass(SerializationInfo info, StreamingContext ctxt)
            : base(info, ctxt)
        {

        }
        #endregion

        /// <summary>
        /// Checks if the sensor type is a user defined sensor and if so, finds
        /// out whether this type of sensor already exists in the list and returns
        /// an index to this type of sensor.
        /// </summary>
        /// <param name="SensorInfo">The sensor information to check.</param>
        /// <returns>The sensor index if the sensor is a user defined sensor already exists
        /// in the list otherwise, null.</returns>
        public SystemSensorInformation FindUserDefinedSensorIndex(SensorInformation SensorInfo, bool CheckUnit)
        {
            // The list is searched in order, so when several entries match, the first one wins.
            int index = this.FindIndex(
                delegate(SystemSensorInformation CurrentSensorInfo)
                {
                    return CurrentSensorInfo.SameUserDefinedSensorType(SensorInfo, CheckUnit);
                });

            if (index < 0)
            {
                return null;
            }
            else
            {
                return this[index];
            }
        }
        /// <summary>
        /// Checks if the sensor type is a user defined sensor and if so, finds
        /// out whether this type of sensor already exists in the list and returns
        /// an index to this type of sensor.
        /// </summary>
        /// <param name="SensorInfo">The sensor information to check.</param>
        /// <returns>The sensor index if the sensor is a user defined sensor already exists
        /// in the list otherwise, -1.</returns>
        public int FindUserDefinedSensorIndex(SystemSensorInformation SensorInfo)
        {
            return this.FindIndex(
                delegate(SystemSensorInformation CurrentSensorInfo)
                {
                    return CurrentSensorInfo.SameUserDefinedSensorType(SensorInfo);
                });

        }

        /// <summary>
        /// Returns the matching entry, or creates and adds one when none exists; it returns null if
        /// the two defined values are equal, so such a sensor is never stored.
        /// </summary>
        public SystemSensorInformation GetDefinedSensorInfo(SensorInformation SensorInfo)
        {
            SystemSensorInformation FoundedSensorInfo =
                 this.Find(delegate(SystemSensorInformation OneSensorInfo)
                     {
                         return OneSensorInfo.SameUserDefinedSensorType(SensorInfo);
                     });
            if (FoundedSensorInfo == null)
            {
                // An entry with equal defined values would later be removed by
                // CleanListFromZaksBug, so it is not added here.
                if (SensorInfo.DefinedFirstValue != SensorInfo.DefinedSecondValue)
                {
                    FoundedSensorInfo = SystemSensorInformation.Create(SensorInfo);
                    this.Add(FoundedSensorInfo);
                }
            }
            return FoundedSensorInfo;
        }
        /// <summary>
        /// Checks if the sensor type is a user defined sensor and if so, finds
        /// out whether this type of sensor already exists in the list and if 
        /// there is none, it adds this sensor.
        /// </summary>
        /// <param name="DefinedSensorInfo">The sensor to set or add (if not already exists).</param>
        internal void AddSetDefinedSensor(ref SystemSensorInformation DefinedSensorInfo, bool DefaultName)
        {
            // The public overload always sets the sensor and matches without comparing units.
            AddSetDefinedSensor(ref DefinedSensorInfo,  true,  false,  DefaultName);
        }
      /// <summary>
        /// Checks if the sensor type is a user defined sensor and if so, finds
        /// out whether this type of sensor already exists in the list and if 
        /// there is none, it adds this sensor.
        /// </summary>
        /// <param name="DefinedSensorInfo">The sensor to add if not already exists.</param>
        private void AddSetDefinedSensor(ref SystemSensorInformation DefinedSensorInfo,
                  bool SetSensor, bool CheckUnit, bool DefaultName)
        {
            int index = -1;
            // The lock makes the find and the add one step, so two threads cannot both add the
            // same sensor type.
            lock (this.AddLock)
            {

                // Sensors that are not user defined are left unchanged and never added.
                if (DefinedSensorInfo.UserDefinedSensor)
                {
                    SystemSensorInformation TempSensorInfo = DefinedSensorInfo;

                    index = this.FindIndex(
                        delegate(SystemSensorInformation SensorInfo)
                        {
                            return SensorInfo.SameUserDefinedSensorType(TempSensorInfo, CheckUnit);
                        });
                    if (index < 0)
                    {
                        if (SetSensor)
                        {
                            if (DefaultName)
                            {
                                // Unique naming starts from the base name; when "Sensor" is taken,
                                // the candidates become "Sensor 1 ", "Sensor 2 " and so on, each
                                // with a trailing space.
                                String name = DefinedSensorInfo.Name = SettingsFile.BaseSettings.GetString("Sensor");
                                int id = 1;
                                while (this.FindIndex(
                                    delegate(SystemSensorInformation SensorInfo)
                                    {
                                        return SensorInfo.Name == name;
                                    }) >= 0
                                    )
                                {
                                    name = DefinedSensorInfo.Name + " " + id++ + " ";
                                }
                                DefinedSensorInfo.Name = name;
                            }
                        }
                        // A copy is added rather than the caller's object, so later edits by the
                        // caller do not change the list.
                        this.Add(SystemSensorInformation.Create(DefinedSensorInfo));
                    }
                    else if (SetSensor)
                    {
                        // The caller's start and step values are kept, while the rest of its
                        // settings come from the existing entry; the caller's reference is
                        // replaced.
                        float StartValue = DefinedSensorInfo.StartValue;
                        float StepValue = DefinedSensorInfo.StepValue;
                        DefinedSensorInfo = SystemSensorInformation.Create(this[index]);
                        DefinedSensorInfo.StartValue = StartValue;
                        DefinedSensorInfo.StepValue = StepValue;
                    }
                }
            }
        }
        internal void AddDefinedSensor(SensorInformation SensorInfo)
        {
            SystemSensorInformation TempSensorInfo = SystemSensorInformation.Create(SensorInfo);
            // Adding without setting means that when a match exists nothing changes; the unit is
            // compared when looking for a match.
            AddSetDefinedSensor(ref TempSensorInfo, false,  true,  true);
        }
        /// <summary>
        /// A Compare delegate for comparing two sensors by their names.
        /// </summary>
        /// <param name="SensorInfo1">The first sensor information.</param>
        /// <param name="SensorInfo2">The second sensor information.</param>
        /// <returns>The comparison result.</returns>
        private static int CompareBySensorName(SystemSensorInformation SensorInfo1, SystemSensorInformation SensorInfo2)
        {
            // Throws if either SensorName is null.
            return SensorInfo1.SensorName.CompareTo(SensorInfo2.SensorName);
        }
        /// <summary>
        /// Sorts the list by sensor names in an ascending order.
        /// </summary>
        public void SortBySensorName()
        {
            this.Sort(CompareBySensorName);
        }
        /// <summary>
        /// This procedure remove sensor information containing min = max from the list.
        /// </summary>
        internal void CleanListFromZaksBug()
        {
            // The index only moves forward when nothing was removed, so the element that shifts
            // into a removed slot is still checked.
            int index = 0;
            while (index < this.Count)
            {
                if (this[index].DefinedFirstValue == this[index].DefinedSecondValue)
                {
                    this.RemoveAt(index);
                }
                else
                {
                    index++;
                }
            }
        }
    }
}
