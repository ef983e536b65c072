using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Resources;
using System.Threading;

namespace LocalizationLibrary
{
    /// <summary>
    /// Translated strings, read from Words.resx (neutral) and Words.&lt;culture&gt;.resx beside the program.
    /// </summary>
    public static class LocalizationStrings
    {
        static readonly Dictionary<string, Dictionary<string, string>> Tables = new Dictionary<string, Dictionary<string, string>>();

        /// <summary>The string for Key in the current UI culture (then its parents); null where there is none.</summary>
        public static string GetString(string Key)
        {
            if (Key == null) return null;
            for (CultureInfo c = Thread.CurrentThread.CurrentUICulture; ; c = c.Parent)
            {
                string value;
                if (Table(c.Name).TryGetValue(Key, out value)) return value;
                if (c.Name == string.Empty) return null;
            }
        }

        static Dictionary<string, string> Table(string cultureName)
        {
            lock (Tables)
            {
                Dictionary<string, string> table;
                if (Tables.TryGetValue(cultureName, out table)) return table;
                table = new Dictionary<string, string>();
                string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, cultureName == string.Empty ? "Words.resx" : "Words." + cultureName + ".resx");
                if (File.Exists(file))
                    using (ResXResourceReader reader = new ResXResourceReader(file))
                        foreach (DictionaryEntry entry in reader)
                            table[(string)entry.Key] = entry.Value as string;
                return Tables[cultureName] = table;
            }
        }
    }

    /// <summary>Switches the UI culture of the calling thread (the one that builds the forms).</summary>
    public sealed class FormLanguageSwitchSingleton
    {
        public static readonly FormLanguageSwitchSingleton Instance = new FormLanguageSwitchSingleton();

        FormLanguageSwitchSingleton() { }

        public void ChangeCurrentThreadUICulture(CultureInfo culture)
        {
            Thread.CurrentThread.CurrentUICulture = culture;
        }
    }
}
