using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;

namespace AuxiliaryLibrary.Tools
{
    public static partial class Transformation
    {
        /// <summary>
        /// A new T holding the values of every field that Source's type shares with T (base classes
        /// included), e.g. a derived sensor built from a base sensor.
        /// </summary>
        public static T Merge<T>(object Source)
        {
            T Target = (T)Activator.CreateInstance(typeof(T), true);
            for (Type t = Source.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                if (!t.IsAssignableFrom(typeof(T)))
                    continue;
                foreach (FieldInfo Field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    Field.SetValue(Target, Field.GetValue(Source));
            }
            return Target;
        }

        /// <summary>A deep copy made by serializing Source; an ICloneableEx source knows it is being cloned meanwhile.</summary>
        public static T Clone<T>(T Source)
        {
            ICloneableEx Cloneable = Source as ICloneableEx;
            if (Cloneable != null)
                Cloneable.Cloning = true;
            try
            {
                using (MemoryStream Stream = new MemoryStream())
                {
                    BinaryFormatter Formatter = new BinaryFormatter();
                    Formatter.Serialize(Stream, Source);
                    Stream.Position = 0;
                    T Copy = (T)Formatter.Deserialize(Stream);
                    if (Copy is ICloneableEx)
                        ((ICloneableEx)Copy).Cloning = false;
                    return Copy;
                }
            }
            finally
            {
                if (Cloneable != null)
                    Cloneable.Cloning = false;
            }
        }

        /// <summary>Writes the 4 bytes of Value (machine order, as BitConverter.ToSingle reads them) at Index and moves Index on.</summary>
        public static void ConvertSingleToBytes(ref byte[] Report, ref int Index, float Value)
        {
            byte[] Bytes = BitConverter.GetBytes(Value);
            Array.Copy(Bytes, 0, Report, Index, Bytes.Length);
            Index += Bytes.Length;
        }

        /// <summary>0..99 as packed BCD, e.g. 59 gives 0x59.</summary>
        public static byte IntToBCD(int Value)
        {
            return (byte)(((Value / 10) % 10) << 4 | (Value % 10));
        }

        /// <summary>Packed BCD to its value, e.g. 0x59 gives 59.</summary>
        public static byte BCD2Byte(this byte Value)
        {
            return (byte)((Value >> 4) * 10 + (Value & 0x0F));
        }

        /// <summary>Two hex digits per byte, no separators, e.g. {0x0A, 0xFF} gives "0AFF".</summary>
        public static string ByteArrayToHexString(byte[] Bytes)
        {
            StringBuilder Hex = new StringBuilder(Bytes.Length * 2);
            foreach (byte b in Bytes)
                Hex.Append(b.ToString("X2"));
            return Hex.ToString();
        }

        /// <summary>The reverse of ByteArrayToHexString; a trailing odd digit is ignored.</summary>
        public static byte[] HexStringToByteArray(string Hex)
        {
            byte[] Bytes = new byte[Hex.Length / 2];
            for (int i = 0; i < Bytes.Length; i++)
                Bytes[i] = Convert.ToByte(Hex.Substring(i * 2, 2), 16);
            return Bytes;
        }

        /// <summary>A number typed plainly or in exponential notation ("1.5E-3") as decimal, in the current culture.</summary>
        public static decimal ConvertFromExponentialNotationToDecimal(string Text)
        {
            return decimal.Parse(Text.Trim(), NumberStyles.Float, CultureInfo.CurrentCulture);
        }
    }
}
