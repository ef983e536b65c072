using System;
using System.Text;

namespace AuxiliaryLibrary
{
    public static partial class Utilities
    {
        /// <summary>
        /// The folder shared by every user of the machine, the one getmobile writes its imports under:
        /// %public% (%allusersprofile% before Windows Vista); common application data where it is not set.
        /// </summary>
        public static string AllUsersPath
        {
            get { return Environment.GetEnvironmentVariable(Environment.OSVersion.Version.Major >= 6 ? "public" : "allusersprofile") ?? Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData); }
        }

        /// <summary>Keeps only the digits of Text, e.g. "+972 (3) 555-1234" gives "97235551234".</summary>
        public static string ExtractNumbers(string Text)
        {
            StringBuilder Digits = new StringBuilder();
            foreach (char c in Text ?? "")
                if (char.IsDigit(c))
                    Digits.Append(c);
            return Digits.ToString();
        }

        /// <summary>Type is BaseType or derives from it.</summary>
        public static bool OfType(Type Type, Type BaseType)
        {
            return Type == BaseType || Type.IsSubclassOf(BaseType);
        }

        public enum StringTypeEnum { Hexadecimal }

        static readonly Random Generator = new Random();

        /// <summary>A random string of Length characters of the given kind, e.g. "3FA0".</summary>
        public static string GenerateString(int Length, StringTypeEnum StringType)
        {
            const string HexDigits = "0123456789ABCDEF";
            StringBuilder Text = new StringBuilder(Length);
            lock (Generator)
                for (int i = 0; i < Length; i++)
                    Text.Append(HexDigits[Generator.Next(HexDigits.Length)]);
            return Text.ToString();
        }
    }
}
