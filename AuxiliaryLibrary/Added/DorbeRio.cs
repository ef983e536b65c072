// Members the DorbeRio loggers (010_DorbeRio) call.
using System;
using System.Reflection;

namespace AuxiliaryLibrary.MathLib
{
    public partial struct IntegerFraction
    {
        /// <summary>The value as a plain number, e.g. -5.25.</summary>
        public float Number { get { return ToFloat(); } }
    }
}

namespace AuxiliaryLibrary.Tools
{
    public static partial class Transformation
    {
        /// <summary>Copies into Target the values of every field that Source's type shares with Target's (base classes included).</summary>
        public static void Merge(object Source, object Target)
        {
            for (Type t = Source.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                if (!t.IsAssignableFrom(Target.GetType()))
                    continue;
                foreach (FieldInfo Field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    Field.SetValue(Target, Field.GetValue(Source));
            }
        }
    }
}
