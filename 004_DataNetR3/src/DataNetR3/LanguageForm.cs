/*
 * Builds a language picker dialog. The constructor asks LanguageCollector for the available
 * cultures by native name, adds one LanguageUnit per culture to the flow panel, and marks the one
 * whose LCID matches Settings.Default.Language. Each unit is handed the dc delegate. When a unit
 * invokes it, CloseDialog looks up LanguageUnit.SelectedDisplayName in Cultures, stores that
 * culture in CultureInfo and ends the dialog with OK. The Cancel path never sets CultureInfo.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using DataNetR3.Properties;

namespace DataNetR3
{
    internal partial class LanguageForm : Form
    {
        /// <summary>
        /// Keyed by display name, so two cultures with the same display name make Add throw; the
        /// constructor's catch then shows the message, and later units are not added.
        /// </summary>
        private readonly Dictionary<string, CultureInfoDisplayItem> Cultures;
        internal CultureInfo CultureInfo = null;

        internal delegate void discardCall();

        private discardCall dc;

        /// <summary>
        /// The event wraps dc in synchronized accessors, but the constructor assigns dc directly
        /// rather than through the event.
        /// </summary>
        private event discardCall formDiscardPointer
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                dc += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                dc -= value;
            }
        }

        internal LanguageForm()
        {
            try
            {

                InitializeComponent();

                // Pressing Escape clicks CloseBtn, whose DialogResult is Cancel.
                this.CancelButton = this.CloseBtn;

                this.dc += CloseDialog; //allocating method against delegate. each form is refering to CloseDialog

                this.flowLayoutPanel.WrapContents = true;

                this.Text = SettingsFile.BaseSettings.GetString("MSG665");

                this.Icon = null;

                this.Cultures = new Dictionary<string, CultureInfoDisplayItem>();

                LanguageCollector collector = new LanguageCollector();
                string savedString = null;

                int cultureIndex;
                CultureInfoDisplayItem[] cultures = collector.GetLanguages(LanguageCollector.LanguageNameDisplay.NativeName, out cultureIndex);

                foreach (CultureInfoDisplayItem item in cultures)
                {

                    // Matching is by LCID; if several items match, the last one's display name is
                    // kept.
                    if (Settings.Default.Language == item.CultureInfo.LCID)
                    {
                        savedString = item.DisplayName;
                    }
                }

                if (cultures == null)
                {
                    MessageBox.Show(SettingsFile.BaseSettings.GetString("MSG929"), SettingsFile.BaseSettings.ProductName);
                    return;
                }

                // With an empty array the label is shown and the loop below adds nothing.
                if (cultures.Length <= 0)
                {
                    this.NoLanguagesLabel.Visible = true;
                }

                foreach (CultureInfoDisplayItem item in cultures)
                {
                    bool isSelected = false;

                    if (savedString == item.DisplayName)
                    {
                        isSelected = true;
                    }

                    LanguageUnit frm = new LanguageUnit(GetImageIndex(item.CultureInfo), item.DisplayName, savedString, isSelected);
                    // Delegates are immutable, so each unit keeps dc as it is now, already holding
                    // CloseDialog; later subscriptions would not reach units created earlier.
                    frm.userDiscardPointer = this.dc;
                    this.flowLayoutPanel.Controls.Add(frm);

                    this.Cultures.Add(item.DisplayName, item);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, SettingsFile.BaseSettings.ProductName);
            }
        }

        /// <summary>
        /// Matches the exact culture name, so "fr-FR" gives 3, while "fr-CA" or any unlisted name
        /// gives 0.
        /// </summary>
        private int GetImageIndex(CultureInfo cultureInfo)
        {
            int result = 0;

            switch (cultureInfo.Name)
            {
                case "en-US":
                    result = 1;
                    break;
                case "es-ES":
                    result = 2;
                    break;
                case "fr-FR":
                    result = 3;
                    break;
                case "it-IT":
                    result = 4;
                    break;
                case "pt-BR":
                    result = 5;
                    break;
                case "ro-RO":
                    result = 6;
                    break;
                default:
                    break;
            }

            return result;
        }

        private void CloseDialog()
        {
             // The indexer throws if SelectedDisplayName is not one of the keys added in the
             // constructor.
             CultureInfoDisplayItem item = Cultures[LanguageUnit.SelectedDisplayName];

            this.CultureInfo = item.CultureInfo;

            // Setting DialogResult on a modally shown form closes it.
            this.DialogResult = DialogResult.OK;           
        }        
    }
}
