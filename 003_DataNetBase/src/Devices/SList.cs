using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DataNetBase.Devices
{
    /// <summary>
    /// A List that serializes through ISerializable, so the lists derived from it can add their own keys.
    /// </summary>
    [Serializable]
    public partial class SList<T> : List<T>, ISerializable
    {
        public SList() { }
        public SList(int capacity) : base(capacity) { }
        public SList(IEnumerable<T> collection) : base(collection) { }
        public SList(ArrayList collection) : base(collection.Count) { foreach (object item in collection) Add((T)item); }
        public SList(IEnumerable collection) { foreach (object item in collection) Add((T)item); }

        [NonSerialized] T[] SerializedItems;

        /// <summary>
        /// The items are taken in once the whole graph is read, when every one of them is complete.
        /// </summary>
        protected SList(SerializationInfo info, StreamingContext ctxt)
        {
            SerializedItems = (T[])info.GetValue("Items", typeof(T[]));
        }

        [OnDeserialized]
        void AddSerializedItems(StreamingContext ctxt)
        {
            if (SerializedItems != null) AddRange(SerializedItems);
            SerializedItems = null;
        }

        public new SList<T> GetRange(int index, int count) { return new SList<T>(base.GetRange(index, count)); }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            info.AddValue("Items", ToArray(), typeof(T[]));
        }
    }
}
