using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace AuxiliaryLibrary.Tools
{
    /// <summary>
    /// A read-only view of an owner's list of UTC times, each shifted by the offset (in minutes) that
    /// the callback gives at the time of reading. PropertyName names this view on the owner, e.g.
    /// "ProcessedSampleTimeArray"; the source is the owner's member of that name without "Processed"
    /// ("SampleTimeArray"), read afresh on every access, so a list put there later is seen too.
    /// </summary>
    [Serializable]
    public partial class UTCProcessedList : IEnumerable<DateTime>
    {
        readonly object Owner;
        readonly string SourceName;
        readonly Func<int> OffsetTotalMinutes;

        public UTCProcessedList(object Owner, string PropertyName, Func<int> OffsetTotalMinutes)
        {
            this.Owner = Owner;
            this.SourceName = PropertyName.Replace("Processed", "");
            this.OffsetTotalMinutes = OffsetTotalMinutes;
        }

        IList<DateTime> Source
        {
            get
            {
                const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
                for (Type t = Owner.GetType(); t != null; t = t.BaseType)
                {
                    PropertyInfo Property = t.GetProperty(SourceName, Flags | BindingFlags.DeclaredOnly);
                    if (Property != null)
                        return (IList<DateTime>)Property.GetValue(Owner, null) ?? new DateTime[0];
                    FieldInfo Field = t.GetField(SourceName, Flags | BindingFlags.DeclaredOnly);
                    if (Field != null)
                        return (IList<DateTime>)Field.GetValue(Owner) ?? new DateTime[0];
                }
                throw new MissingMemberException(Owner.GetType().Name, SourceName);
            }
        }

        public int Count { get { return Source.Count; } }

        public DateTime this[int Index] { get { return Source[Index].AddMinutes(OffsetTotalMinutes()); } }

        public int FindIndex(Predicate<DateTime> Match)
        {
            IList<DateTime> List = Source;
            int Offset = OffsetTotalMinutes();
            for (int i = 0; i < List.Count; i++)
                if (Match(List[i].AddMinutes(Offset)))
                    return i;
            return -1;
        }

        public IEnumerator<DateTime> GetEnumerator()
        {
            int Offset = OffsetTotalMinutes();
            foreach (DateTime Time in Source)
                yield return Time.AddMinutes(Offset);
        }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
