using System;

namespace DataNetBase.Defintions
{
    /// <summary>
    /// A logger memory size: its kind, the name shown for it and its capacity.
    /// </summary>
    [Serializable]
    public class MemorySizeInfo
    {
        public MemorySizeEnum Type;
        public string Name;
        public long Size;

        public MemorySizeInfo(MemorySizeEnum Type) : this(Type, Type.ToString(), (long)Type) { }
        public MemorySizeInfo(MemorySizeEnum Type, string Name, long Size) { this.Type = Type; this.Name = Name; this.Size = Size; }

        public override bool Equals(object obj) { return obj is MemorySizeInfo && ((MemorySizeInfo)obj).Type == Type; }
        public override int GetHashCode() { return Type.GetHashCode(); }
        public override string ToString() { return Name; }
    }
}
