/*
 * Builds the Boomerang setup page, which shows the logger's report settings and lets the user pick
 * recipients from the host's contact list. LoadBoomerangPage fills the controls from
 * deviceInfo.OpCodes, the public properties then read the user's edits straight from the controls,
 * and ValidateContent checks them against the logger's address bank. In CFR mode, toggling the
 * active box asks for a reason and keeps it in CFRActionInfo, which each load resets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DataNetBase;
using DataNetBase.Settings;
using DorbeRio.Devices;

namespace DorbeRio.Forms.Common.Setup
{
    /// <summary>
    /// The Boomerang page: whether the logger mails a report after each download, to whom (the
    /// host's contacts, as many as fit the logger's bank), who set it up, and how the report looks.
    /// </summary>
    public class Boomerang : GenericSetupPage, ISetupControl
    {
        /// <summary>Bytes the logger keeps for the contacts' addresses.</summary>
        protected virtual ushort BankSize { get { return 122; } }

        /// <summary>In CFR mode a change of the Boomerang setting is recorded with its reason.</summary>
        public class CFRAction { public bool Active; public string CFRReason = string.Empty; }
        /// <summary>
        /// Active is true only when the reason dialog was confirmed after the last
        /// LoadBoomerangPage; a cancelled dialog clears it but leaves the earlier reason text.
        /// </summary>
        public CFRAction CFRActionInfo = new CFRAction();

        protected CheckBox ActiveCheckBox = new CheckBox { AutoSize = true };
        protected GroupBox SettingsGroup = new GroupBox { Dock = DockStyle.Top, Height = 150 };
        protected GroupBox ContactsGroup = new GroupBox { Dock = DockStyle.Fill };
        protected Panel SettingsPanel = new Panel { Dock = DockStyle.Fill };
        protected TextBox CommentTextBox = new TextBox { Width = 250 }, AuthorTextBox = new TextBox { Width = 250 };
        protected RadioButton CRadioButton = new RadioButton { AutoSize = true, Text = "°C", Checked = true }, FRadioButton = new RadioButton { AutoSize = true, Text = "°F" };
        protected CheckBox DisplayAlarmLevelsCheckBox = new CheckBox { AutoSize = true }, TimeZoneCheckBox = new CheckBox { AutoSize = true };
        protected NumericUpDown UTCBox = new NumericUpDown { Minimum = -12, Maximum = 14 };
        protected CheckedListBox ContactsList = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };
        protected Button AddButton = new Button { Dock = DockStyle.Bottom };

        public Boomerang()
        {
            Text = "Boomerang";
            Name = "Boomerang";
            ActiveCheckBox.Text = "Boomerang";
            DisplayAlarmLevelsCheckBox.Text = SettingsFile.BaseSettings.GetString("MSG1921");
            TimeZoneCheckBox.Text = "UTC";
            AddButton.Text = SettingsFile.BaseSettings.GetString("MSG1922");
            FlowLayoutPanel fields = new FlowLayoutPanel { Dock = DockStyle.Fill };
            fields.Controls.AddRange(new Control[] { ActiveCheckBox, new Label { Text = SettingsFile.BaseSettings.GetString("MSG124"), AutoSize = true }, CommentTextBox,
                new Label { Text = SettingsFile.BaseSettings.GetString("MSG1923"), AutoSize = true }, AuthorTextBox, CRadioButton, FRadioButton, DisplayAlarmLevelsCheckBox, TimeZoneCheckBox, UTCBox });
            SettingsPanel.Controls.Add(fields);
            SettingsGroup.Controls.Add(SettingsPanel);
            ContactsGroup.Controls.Add(ContactsList);
            ContactsGroup.Controls.Add(AddButton);
            // Fill controls go in before their docked siblings because WinForms docks from the
            // last control in the collection back to the first. The settings group therefore takes
            // its 150 pixels at the top and the contacts group gets the rest; the list and the Add
            // button follow the same rule.
            Controls.Add(ContactsGroup);
            Controls.Add(SettingsGroup);
            ActiveCheckBox.CheckedChanged += (sender, e) => OnActiveChanged();
            AddButton.Click += (sender, e) => AddContact();
        }

        public bool BoomerangActive { get { return ActiveCheckBox.Checked; } set { ActiveCheckBox.Checked = value; } }
        public string Author { get { return AuthorTextBox.Text; } set { AuthorTextBox.Text = value; } }
        public string Comment { get { return CommentTextBox.Text; } set { CommentTextBox.Text = value; } }
        /// <summary>
        /// °C is set explicitly because for false, unchecking °F alone would leave neither button
        /// selected.
        /// </summary>
        public bool Fahrenheit { get { return FRadioButton.Checked; } set { FRadioButton.Checked = value; CRadioButton.Checked = !value; } }
        public bool DisplayAlarmLevels { get { return DisplayAlarmLevelsCheckBox.Checked; } set { DisplayAlarmLevelsCheckBox.Checked = value; } }
        public bool PredefinedTimeZoneEnabled { get { return TimeZoneCheckBox.Checked; } set { TimeZoneCheckBox.Checked = value; } }
        public int UTC { get { return (int)UTCBox.Value; } set { UTCBox.Value = value; } }
        internal List<ContactInformation> ContactInfos { get { return ContactsList.CheckedItems.Cast<ContactItem>().Select(item => item.Contact).ToList(); } }

        class ContactItem
        {
            public ContactInformation Contact;
            public override string ToString() { return Contact.Name + " <" + Contact.Email + ">"; }
        }

        /// <summary>Lists the host's contacts and ticks the addresses the logger holds.</summary>
        public virtual void LoadBoomerangPage()
        {
            ContactsList.Items.Clear();
            List<string> emails = deviceInfo.OpCodes.GetBoomerang.Emails;
            // Contacts without an email are left out. A contact is ticked when its address appears
            // exactly, case included, in the logger's list. Addresses the logger holds that match
            // no host contact are not shown.
            foreach (ContactInformation contact in SettingsFile.BaseSettings.ContactsInfoList)
                if (!string.IsNullOrEmpty(contact.Email))
                    ContactsList.Items.Add(new ContactItem { Contact = contact }, emails.Contains(contact.Email));
            // Setting BoomerangActive can raise CheckedChanged, and so OnActiveChanged, during
            // loading; the reset of CFRActionInfo.Active at the end discards that, so only the
            // user's later changes count.
            BoomerangActive = deviceInfo.OpCodes.Status.BoomerangActive;
            Author = deviceInfo.OpCodes.GetBoomerang.Author;
            Comment = deviceInfo.OpCodes.GetBoomerang.Comment;
            Fahrenheit = !deviceInfo.OpCodes.GetBoomerang.ShowTemperatureInCelsius;
            DisplayAlarmLevels = deviceInfo.OpCodes.GetBoomerang.DisplayAlarmLevels;
            PredefinedTimeZoneEnabled = deviceInfo.OpCodes.GetBoomerang.PredefinedTimeZone;
            // The logger stores the offset shifted by 12, clamped to the box's range: a stored 15
            // shows as 3, 0 as -12, and 30 gives 18, shown as 14. The clamp keeps NumericUpDown
            // from throwing. When the predefined zone is off, the box keeps its previous value.
            if (PredefinedTimeZoneEnabled) UTC = Math.Max(-12, Math.Min(14, deviceInfo.OpCodes.GetBoomerang.UTC - 12));
            CFRActionInfo.Active = false;
        }

        /// <summary>Ticks the first contact not yet ticked.</summary>
        void AddContact()
        {
            // Does nothing once every contact is ticked; the byte limit is checked only later, by
            // ValidateContent.
            for (int i = 0; i < ContactsList.Items.Count; i++)
                if (!ContactsList.GetItemChecked(i)) { ContactsList.SetItemChecked(i, true); return; }
        }

        void OnActiveChanged()
        {
            // Outside CFR mode no reason is asked for and CFRActionInfo is left untouched.
            if (!SettingsFile.BaseSettings.CFRMode) return;
            using (CFR.ReasonForm reasonForm = new CFR.ReasonForm())
                if (CFRActionInfo.Active = reasonForm.ShowDialog(this) == DialogResult.OK) CFRActionInfo.CFRReason = reasonForm.GetReason();
        }

        /// <summary>The ticked addresses, each with its separator byte, must fit the bank.</summary>
        public bool ValidateContent()
        {
            if (!BoomerangActive) return true;
            // Each address costs its ASCII length plus one separator byte: addresses of 20 and 30
            // characters take 21 + 31 = 52 of 122 bytes.
            int bytes = ContactInfos.Sum(contact => Encoding.ASCII.GetByteCount(contact.Email) + 1);
            if (bytes <= BankSize && !Author.Contains(";") && !Comment.Contains(";")) return true;
            if (SetupView != null) SetupView.Show(this);
            // When both checks fail the size message wins. The semicolon message always points at
            // the comment box, even when the semicolon is in the author. The tip stays for three
            // seconds.
            ToolTipInfo.Show(bytes > BankSize ? "Contacts exceed " + BankSize + " bytes" : "';' is not allowed", bytes > BankSize ? (Control)ContactsList : CommentTextBox, 3000);
            return false;
        }
    }
}
