/*
 * Stores objects of type T inside SerializableDataItem wrappers while letting callers add and
 * enumerate plain T values. Add and AddRange wrap each item before storing it, and the hiding
 * GetEnumerator unwraps them, so foreach over this list, including the one in ToList, yields T
 * rather than the wrappers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using DataNetBase.Defintions;
using System.ComponentModel;
using DataNetBase.Sensors;

namespace DataNetBase.Devices
{
    /// <summary>
    /// For internal use only - Used to serialize a collection of a single object type, this list assumes that you must have at one item serialized.
    /// </summary>
    [Serializable]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public class SerializableList<T> : SList<SerializableDataItem<T>> where T : ISerializable , IDeserializationCallback, new()
    {
        #region Constructors
        public SerializableList() : base()
        {
        }

        public SerializableList(SerializationInfo info, StreamingContext ctxt)
            : base(info, ctxt)
        {
        }

        #endregion

        #region Methods
        /// <summary>
        /// Hides the base Add so callers pass a bare T; each call creates a fresh wrapper even if
        /// the item is already in the list.
        /// </summary>
        public new void Add(T item)
        {
            SerializableDataItem<T> sdi = new SerializableDataItem<T>();
            sdi.Instance = item;
            base.Add(sdi);            
        }


        public void AddRange(IEnumerable<T> collection)
        {
            foreach (T item in collection)
            {
                SerializableDataItem<T> sdi = new SerializableDataItem<T>();
                sdi.Instance = item;
                base.Add(sdi);
            }
        }
        #endregion

        #region Properties
        public Type Type
        {
            get { return typeof(T); }
        }
        #endregion

        new public IEnumerator<T> GetEnumerator()
        {
            // Enumerates a snapshot array of the wrappers, so the list can change during
            // enumeration without breaking the loop.
            foreach (SerializableDataItem<T> sdi in this.ToArray())
                yield return sdi.Instance;
        }

        public List<T> ToList()
        {
            List<T> TList = new List<T>();

            foreach (T Instance in this)
                TList.Add(Instance);

            return TList;
        }

        /// <summary>
        /// Called when class is being serialized
        /// </summary>
        /// <param name="info"></param>
        /// <param name="ctxt"></param>
        public override void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {

            // Adds nothing beyond the base list's data.
            base.GetObjectData(info, ctxt);

        }
    }


}
