 using System;
using System.Globalization;
using System.Text;
using LocalizationLibrary;

namespace SysInfo
{
	public class Strings
	{
		public Strings() { }

		/// <summary>Format of the module codes: hex digits, as SoftwareSuite.Get looks them up.</summary>
		internal static readonly string i_invariant = "X";
		internal static readonly CultureInfo EnglishCulture = new CultureInfo("en-US");

		public static string GetString(string str)
		{
			string str1 = LocalizationStrings.GetString(str);

			// Untranslated keys come back unchanged, carets included.
			if (str1 == null)
				return str;

			// Strips the caret marker: "^Peldenor Logger" becomes "Peldenor Logger".
			str1 = str1.Replace("^Peldenor", "Peldenor");
			str1 = str1.Replace("^PELDENOR", "PELDENOR");

			return str1;
		}
	}
}
