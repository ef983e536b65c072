using System;

namespace DataNetBase.Defintions
{
    /// <summary>
    /// A time stamp a logger marked in its data: when, the reading at that moment, its kind and a comment.
    /// </summary>
    [Serializable]
    public class AnnotatedTimeStamp
    {
        public DateTime Time;
        public float Value;
        public string Comment = "";
        public TimeStampTypeEnum Type = TimeStampTypeEnum.NORMAL;

        public AnnotatedTimeStamp(DateTime Time, float Value) { this.Time = Time; this.Value = Value; }
        public AnnotatedTimeStamp(DateTime Time, float Value, string Comment) : this(Time, Value) { this.Comment = Comment; }
        public AnnotatedTimeStamp(DateTime Time, float Value, TimeStampTypeEnum Type) : this(Time, Value) { this.Type = Type; }

        public AnnotatedTimeStamp AddHours(double Hours) { return new AnnotatedTimeStamp(Time.AddHours(Hours), Value, Comment) { Type = Type }; }
    }
}
