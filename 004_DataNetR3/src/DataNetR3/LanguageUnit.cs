/*
 * Lists the languages the program can show and builds one clickable tile per language.
 * GetLanguages always puts English first, then adds a culture for each Words.<culture>.resx file
 * in the program folder, and reports which entry matches the current UI culture. LanguageUnit
 * tiles share a static SelectedDisplayName, so the last tile clicked, or the tile created as
 * selected, decides the choice that the language window reads.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace DataNetR3
{
    internal class CultureInfoDisplayItem
    {
        internal readonly CultureInfo CultureInfo;
        internal readonly string DisplayName;
        internal CultureInfoDisplayItem(CultureInfo CultureInfo, string DisplayName) { this.CultureInfo = CultureInfo; this.DisplayName = DisplayName; }
    }

    /// <summary>The languages the program has strings for: English and each Words.&lt;culture&gt;.resx beside it.</summary>
    internal class LanguageCollector
    {
        internal enum LanguageNameDisplay { NativeName, EnglishName }

        internal CultureInfoDisplayItem[] GetLanguages(LanguageNameDisplay NameDisplay, out int CurrentIndex)
        {
            // English is always present, even when no resource files exist.
            List<CultureInfo> Cultures = new List<CultureInfo> { new CultureInfo("en-US") };
            foreach (string File in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "Words.*.resx"))
                try { Cultures.Add(new CultureInfo(Path.GetFileNameWithoutExtension(File).Substring("Words.".Length))); } catch (CultureNotFoundException) { }
            // Distinct drops a second en-US when a Words.en-US.resx also exists.
            CultureInfoDisplayItem[] Items = Cultures.Distinct().Select(c => new CultureInfoDisplayItem(c, NameDisplay == LanguageNameDisplay.NativeName ? c.NativeName : c.EnglishName)).ToArray();
            // CurrentIndex is -1 when the current UI culture has no entry in the list.
            CurrentIndex = Array.FindIndex(Items, i => i.CultureInfo.Name == CultureInfo.CurrentUICulture.Name);
            return Items;
        }
    }

    /// <summary>One language's tile in the language window; a click chooses it.</summary>
    internal class LanguageUnit : Button
    {
        /// <summary>
        /// Static and shared by every tile, so it holds one choice for the whole window.
        /// </summary>
        internal static string SelectedDisplayName;
        internal LanguageForm.discardCall userDiscardPointer;

        internal LanguageUnit(int ImageIndex, string DisplayName, string SavedDisplayName, bool IsSelected)
        {
            Text = DisplayName;
            Size = new Size(140, 40);
            // The tile created as selected stores SavedDisplayName, which can differ from the text
            // it shows.
            if (IsSelected) { BackColor = Color.LightSteelBlue; SelectedDisplayName = SavedDisplayName; }
            // userDiscardPointer is read at click time, so it can be assigned after the tile is
            // constructed.
            Click += (s, e) => { SelectedDisplayName = DisplayName; if (userDiscardPointer != null) userDiscardPointer(); };
        }
    }
}
