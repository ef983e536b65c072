namespace AuxiliaryLibrary.Tools
{
    /// <summary>Characters allowed in names, comments and reasons typed by the user.</summary>
    public static partial class Validation
    {
        /// <summary>
        /// Printable ASCII (space included: reasons, comments and names are sentences) except double
        /// quote, ampersand, single quote, backslash and tilde;
        /// below/above it only Esc, Enter, Ctrl-C, Backspace, Ctrl-V, Ctrl-X and 176 (degree).
        /// </summary>
        public static bool ValidateKey(byte AsciiChar)
        {
            if ((AsciiChar < 32) || (AsciiChar > 127))
                return AsciiChar == 27 || AsciiChar == 13 || AsciiChar == 3 || AsciiChar == 8 ||
                       AsciiChar == 22 || AsciiChar == 24 || AsciiChar == 176;
            return AsciiChar != 34 && AsciiChar != 38 && AsciiChar != 39 && AsciiChar != 92 &&
                   AsciiChar != 126;
        }

        /// <summary>False when one character of Str fails ValidateKey (callers report it).</summary>
        public static bool ValidateString(string Str)
        {
            foreach (char c in Str)
                if (!ValidateKey((byte)c))
                    return false;
            return true;
        }
    }
}
