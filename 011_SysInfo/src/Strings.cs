 using System;
using System.Text;
using LocalizationLibrary;

namespace SysInfo
{
	public class Strings
	{
		public Strings() { }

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
