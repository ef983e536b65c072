/*
 * Typed list of SensorInformation items that adds a lookup by sensor type on top of SList; the
 * constructors only pass their arguments through to the matching SList constructors, including the
 * one used for deserialization.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections;
using System.Runtime.Serialization;
using DataNetBase.Lists;
using DataNetBase.Settings;
using DataNetBase.Defintions;
using DataNetBase.Sensors;
using System.ComponentModel;

namespace DataNetBase.Devices
{
    /// <summary>
    /// List to hold SensorInformation items. Derived from SList
    /// </summary>
    /// <typeparam name="T">SensorINformation</typeparam>
    [Serializable]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public class SensorList<T> : SList<T> where T : SensorInformation
    {
        #region Constructors

        public SensorList()
            : base()
        {
        }

        public SensorList(ArrayList collection)
            : base(collection)
        {
        }

        public SensorList(SensorList<T> collection)
            :base(collection)
        {
        }

        public SensorList(List<T> collection)
            : base(collection)
        {
        }

        public SensorList(SList<T> collection)
            :base(collection)
        {
        }

        public SensorList(IEnumerable<T> collection)
            :base(collection)
        {
        }

        public SensorList(SerializationInfo info, StreamingContext ctxt) : base(info, ctxt)
        {
        }
        #endregion

        #region Properties

        public T this[SensorTypeEnum type]
        {
            get
            {
                // Reading returns the first item whose SensorType prints the same name as type;
                // with no match the empty array's index 0 throws IndexOutOfRangeException.
                return this.Cast<T>().Where(sensorinfo => sensorinfo.SensorType.ToString() == type.ToString()).ToArray()[0];
            }
            set
            {
                // Writing replaces only the first item whose SensorType equals type and throws if
                // none matches, so it never adds a new sensor.
                for (int i = 0; i < this.Count; i++)
                {
                    T s = base[i];

                    if (s.SensorType == type)
                    {
                        // Assigns through the base indexer, so the new item takes the old one's
                        // position in the list.
                        base[i] = value;
                        return;
                    }
                }

                throw new Exception("No sensor found with matching type");
            }
        }

        #endregion
    }
}
