/*
 * Lets the user edit one ContactInformation object in a dialog. ContactForm_Load copies its fields
 * into the controls. FormOKButton_Click validates the input, writes every field back and closes
 * with DialogResult.OK, so cancelling leaves the object unchanged. The phone text and the country
 * combo box are kept in step: typing re-runs UpdateCountryComboBox, and picking a country replaces
 * the dialing code on the current number.
 */
using AuxiliaryLibrary.Tools;
using DataNetBase;
using DataNetBase.Defintions;
using DataNetBase.Forms;
using Validation = AuxiliaryLibrary.Tools.Validation;
using System;
using System.Windows.Forms;

namespace DataNetR3
{
    internal class ContactForm : CustomForm
    {
        /// <summary>
        /// This is the caller's object, changed in place and only by FormOKButton_Click.
        /// </summary>
        private ContactInformation ContactInfo;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label NameLabel;
        private Label PhoneNumberlabel;
        private Label EMailLabel;
        private Label StopWorkingTime;
        private Label StartWorkingTimeLabel;
        private DateTimePicker StartWorkingDateTimePicker;
        private DateTimePicker StopWorkingDateTimePicker;
        private TextBox EMailTextBox;
        private TextBox PhoneNumberTextBox;
        private TextBox NameTextBox;
        private Button FormCancelButton;
        private Button FormOKButton;
        private CheckBox VacationCheckBox;
        private DateTimePicker VacationToDateTimePicker;
        private DateTimePicker VacationFromDateTimePicker;
        private Label VacationFromLabel;
        private Label VacationToLabel;
        private TextBox TitleTextBox;
        private Label TitleLabel;
        private Label ResendLabel;
        private ComboBox ResendComboBox;
        private Label label1;
        private ComboBox CountryCodeComboBox;
        private CheckBox ReceiveDisconnectAlert;

        public ContactForm(ContactInformation ContactInfo)
        {
            this.ContactInfo = ContactInfo;

            this.InitializeComponent();
            this.CancelButton = this.FormCancelButton;

            this.Icon = SettingsFile.BaseSettings.GetIcon();

            this.ApplyCustomForm(this);
        }

        private void ContactForm_Load(object sender, EventArgs e)
        {
            // The country list is bound before the phone text is assigned below, because that
            // assignment raises TextChanged, which selects an item in this combo box.
            this.CountryCodeComboBox.DataSource = CountryInfo.Profiles;
            this.CountryCodeComboBox.DisplayMember = "Country";

            this.NameTextBox.Text = ContactInfo.Name;
            this.TitleTextBox.Text = ContactInfo.Title;
            this.PhoneNumberTextBox.Text = ContactInfo.PhoneNumber;
            this.EMailTextBox.Text = ContactInfo.Email;
            this.StartWorkingDateTimePicker.Value = ContactInfo.StartWorkingTime;
            this.StopWorkingDateTimePicker.Value = ContactInfo.StopWorkingTime;

            this.VacationFromDateTimePicker.CustomFormat = SettingsFile.BaseSettings.DateFormat;
            this.VacationToDateTimePicker.CustomFormat = SettingsFile.BaseSettings.DateFormat;

            // A contact counts as on vacation while today is on or before the end date. The
            // MinValue that OK stores for "no vacation" is always in the past, so the box then
            // starts unchecked and both pickers show today.
            if (DateTime.Now.Date <= ContactInfo.VacationToDate.Date)
            {
                this.VacationCheckBox.Checked = true;
                this.VacationFromDateTimePicker.Value = ContactInfo.VacationFromDate;
                this.VacationToDateTimePicker.Value = ContactInfo.VacationToDate;
            }
            else
            {
                this.VacationCheckBox.Checked = false;
                this.VacationFromDateTimePicker.Value = DateTime.Now.Date;
                this.VacationToDateTimePicker.Value = DateTime.Now.Date;
            }

            // This is set directly because assigning Checked raises CheckedChanged only when the
            // value changes, so false to false would not run VacationCheckBox_CheckedChanged.
            this.VacationFromLabel.Enabled = this.VacationToLabel.Enabled = this.VacationToDateTimePicker.Enabled = this.VacationFromDateTimePicker.Enabled = this.VacationCheckBox.Checked;

            this.ResendComboBox.Items.Clear();
            // The items are the numbers 0 to 9, so each item's index equals its value and doubles
            // as the resend count; a stored count of 10 or more falls back to 0.
            for(int loop = 0;loop < 10;++loop)
            {
                ResendComboBox.Items.Add(loop);
            }
            if (ContactInfo.NumberOfResend < this.ResendComboBox.Items.Count)
            {
                this.ResendComboBox.SelectedIndex = ContactInfo.NumberOfResend;
            }
            else
            {
                this.ResendComboBox.SelectedIndex = 0;
            }

            this.ReceiveDisconnectAlert.Checked = ContactInfo.ReceiveDisconnectionAlerts;

            UpdateCountryComboBox();
        }

        private void FormOKButton_Click(object sender, EventArgs e)
        {
            // The checks run in order, and the first failure returns with nothing written. An
            // empty name shows MSG697, and a name rejected by Validation.ValidateString returns
            // without a message here. When the box is checked, a start date later than the end
            // date shows MSG698.
            if (this.NameTextBox.Text == "")
            {
                MessageBox.Show(SettingsFile.BaseSettings.GetString("MSG697"), SettingsFile.BaseSettings.ProductName);
                return;
            }
            else if (!Validation.ValidateString(this.NameTextBox.Text))
            {
                return;
            }
            else if (this.VacationCheckBox.Checked && this.VacationFromDateTimePicker.Value > this.VacationToDateTimePicker.Value)
            {
                MessageBox.Show(SettingsFile.BaseSettings.GetString("MSG698"), SettingsFile.BaseSettings.ProductName);
                return;
            }

            ContactInfo.Name = this.NameTextBox.Text;
            ContactInfo.Title = this.TitleTextBox.Text;
            ContactInfo.PhoneNumber = this.PhoneNumberTextBox.Text;
            ContactInfo.Email = this.EMailTextBox.Text;
            ContactInfo.StartWorkingTime = this.StartWorkingDateTimePicker.Value;
            ContactInfo.StopWorkingTime = this.StopWorkingDateTimePicker.Value;
            if (this.VacationCheckBox.Checked)
            {
                ContactInfo.VacationFromDate = this.VacationFromDateTimePicker.Value;
                ContactInfo.VacationToDate = this.VacationToDateTimePicker.Value;
            }
            else
            {
                ContactInfo.VacationFromDate = ContactInfo.VacationToDate = DateTime.MinValue;
            }

            // Load always selects one of the ten items of this DropDownList, so the index is 0 to
            // 9 and fits the byte.
            ContactInfo.NumberOfResend = (byte)this.ResendComboBox.SelectedIndex;

            ContactInfo.ReceiveDisconnectionAlerts = this.ReceiveDisconnectAlert.Checked;

            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void VacationCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            this.VacationFromLabel.Enabled = this.VacationToLabel.Enabled = this.VacationToDateTimePicker.Enabled = this.VacationFromDateTimePicker.Enabled = this.VacationCheckBox.Checked;
        }

        private void PhoneNumberTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Digits, '+' and control keys such as Backspace pass, and any other key is swallowed.
            if (!Char.IsDigit(e.KeyChar) && (e.KeyChar != '+') && !Char.IsControl(e.KeyChar))
            {    
                e.Handled = true;
            }
        }

        private void PhoneNumberTextBox_KeyUp(object sender, KeyEventArgs e)
        {
            // Removes each '+' after the first character, e.g. "+1+2+3" becomes "+12+3", then
            // "+123". The length guard keeps IndexOf from getting a start index past the end of an
            // empty string.
            if (this.PhoneNumberTextBox.Text.Length > 1)
            {
                int index;

                do
                {
                    index = PhoneNumberTextBox.Text.IndexOf('+', 1);
                    if (index > 0)
                    {
                        PhoneNumberTextBox.Text = PhoneNumberTextBox.Text.Remove(index, 1);
                    }
                }
                while (index > 0);
            }
        }

        private void ValidateKeyPress(object sender, KeyPressEventArgs e)
        {
            // A rejected key is swallowed, and a message shows the character followed by the
            // MSG414 text.
            if (!Validation.ValidateKey((byte)e.KeyChar))
            {
                e.Handled = true;

                MessageBox.Show("'" + e.KeyChar + "': " + SettingsFile.BaseSettings.GetString("MSG414"), SettingsFile.BaseSettings.ProductName);
            }
        }

        private void CountryCodeComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // PhoneNumber starts as the full text and is passed by ref; whatever RemoveDialingCode
            // leaves in it goes after the selected country's dialing code.
            string PhoneNumber = this.PhoneNumberTextBox.Text;
            CountryInfo.RemoveDialingCode(this.PhoneNumberTextBox.Text, ref PhoneNumber);

            this.PhoneNumberTextBox.Text = (CountryCodeComboBox.SelectedItem as CountryInfo).DialingCode + PhoneNumber;
        }

        /// <summary>
        /// Setting SelectedItem can raise CountryCodeComboBox_SelectedIndexChanged, and setting
        /// Text raises TextChanged whenever the text differs, which re-enters this method.
        /// </summary>
        private void UpdateCountryComboBox()
        {
            string PhoneNumber = this.PhoneNumberTextBox.Text;
            CountryInfo foundCountry = CountryInfo.RemoveDialingCode(this.PhoneNumberTextBox.Text, ref PhoneNumber);

            this.CountryCodeComboBox.SelectedItem = foundCountry;

            this.PhoneNumberTextBox.Text = foundCountry.DialingCode + PhoneNumber;
        }

        private void PhoneNumberTextBox_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Any exception while matching the number as the user types is discarded, leaving
                // the text and selection as they stand.
                UpdateCountryComboBox();
            }
            catch (Exception)
            {
            }
        }

        #region Designer code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the controls, applies their text and layout from resources and wires the
        /// handlers, so it must run before any handler touches a control.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ContactForm));
            this.NameLabel = new System.Windows.Forms.Label();
            this.PhoneNumberlabel = new System.Windows.Forms.Label();
            this.EMailLabel = new System.Windows.Forms.Label();
            this.StopWorkingTime = new System.Windows.Forms.Label();
            this.StartWorkingTimeLabel = new System.Windows.Forms.Label();
            this.StartWorkingDateTimePicker = new System.Windows.Forms.DateTimePicker();
            this.StopWorkingDateTimePicker = new System.Windows.Forms.DateTimePicker();
            this.EMailTextBox = new System.Windows.Forms.TextBox();
            this.PhoneNumberTextBox = new System.Windows.Forms.TextBox();
            this.NameTextBox = new System.Windows.Forms.TextBox();
            this.FormCancelButton = new System.Windows.Forms.Button();
            this.FormOKButton = new System.Windows.Forms.Button();
            this.VacationCheckBox = new System.Windows.Forms.CheckBox();
            this.VacationToDateTimePicker = new System.Windows.Forms.DateTimePicker();
            this.VacationFromDateTimePicker = new System.Windows.Forms.DateTimePicker();
            this.VacationFromLabel = new System.Windows.Forms.Label();
            this.VacationToLabel = new System.Windows.Forms.Label();
            this.TitleTextBox = new System.Windows.Forms.TextBox();
            this.TitleLabel = new System.Windows.Forms.Label();
            this.ResendLabel = new System.Windows.Forms.Label();
            this.ResendComboBox = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.CountryCodeComboBox = new System.Windows.Forms.ComboBox();
            this.ReceiveDisconnectAlert = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // NameLabel
            // 
            resources.ApplyResources(this.NameLabel, "NameLabel");
            this.NameLabel.Name = "NameLabel";
            // 
            // PhoneNumberlabel
            // 
            resources.ApplyResources(this.PhoneNumberlabel, "PhoneNumberlabel");
            this.PhoneNumberlabel.Name = "PhoneNumberlabel";
            // 
            // EMailLabel
            // 
            resources.ApplyResources(this.EMailLabel, "EMailLabel");
            this.EMailLabel.Name = "EMailLabel";
            // 
            // StopWorkingTime
            // 
            resources.ApplyResources(this.StopWorkingTime, "StopWorkingTime");
            this.StopWorkingTime.Name = "StopWorkingTime";
            // 
            // StartWorkingTimeLabel
            // 
            resources.ApplyResources(this.StartWorkingTimeLabel, "StartWorkingTimeLabel");
            this.StartWorkingTimeLabel.Name = "StartWorkingTimeLabel";
            // 
            // StartWorkingDateTimePicker
            // 
            resources.ApplyResources(this.StartWorkingDateTimePicker, "StartWorkingDateTimePicker");
            this.StartWorkingDateTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.StartWorkingDateTimePicker.Name = "StartWorkingDateTimePicker";
            this.StartWorkingDateTimePicker.ShowUpDown = true;
            // 
            // StopWorkingDateTimePicker
            // 
            resources.ApplyResources(this.StopWorkingDateTimePicker, "StopWorkingDateTimePicker");
            this.StopWorkingDateTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.StopWorkingDateTimePicker.Name = "StopWorkingDateTimePicker";
            this.StopWorkingDateTimePicker.ShowUpDown = true;
            // 
            // EMailTextBox
            // 
            resources.ApplyResources(this.EMailTextBox, "EMailTextBox");
            this.EMailTextBox.Name = "EMailTextBox";
            // 
            // PhoneNumberTextBox
            // 
            resources.ApplyResources(this.PhoneNumberTextBox, "PhoneNumberTextBox");
            this.PhoneNumberTextBox.Name = "PhoneNumberTextBox";
            this.PhoneNumberTextBox.TextChanged += new System.EventHandler(this.PhoneNumberTextBox_TextChanged);
            this.PhoneNumberTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.PhoneNumberTextBox_KeyPress);
            this.PhoneNumberTextBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.PhoneNumberTextBox_KeyUp);
            // 
            // NameTextBox
            // 
            resources.ApplyResources(this.NameTextBox, "NameTextBox");
            this.NameTextBox.Name = "NameTextBox";
            this.NameTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ValidateKeyPress);
            // 
            // FormCancelButton
            // 
            this.FormCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.FormCancelButton, "FormCancelButton");
            this.FormCancelButton.Name = "FormCancelButton";
            this.FormCancelButton.UseVisualStyleBackColor = true;
            // 
            // FormOKButton
            // 
            resources.ApplyResources(this.FormOKButton, "FormOKButton");
            this.FormOKButton.Name = "FormOKButton";
            this.FormOKButton.UseVisualStyleBackColor = true;
            this.FormOKButton.Click += new System.EventHandler(this.FormOKButton_Click);
            // 
            // VacationCheckBox
            // 
            resources.ApplyResources(this.VacationCheckBox, "VacationCheckBox");
            this.VacationCheckBox.Name = "VacationCheckBox";
            this.VacationCheckBox.UseVisualStyleBackColor = true;
            this.VacationCheckBox.CheckedChanged += new System.EventHandler(this.VacationCheckBox_CheckedChanged);
            // 
            // VacationToDateTimePicker
            // 
            resources.ApplyResources(this.VacationToDateTimePicker, "VacationToDateTimePicker");
            this.VacationToDateTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.VacationToDateTimePicker.Name = "VacationToDateTimePicker";
            // 
            // VacationFromDateTimePicker
            // 
            resources.ApplyResources(this.VacationFromDateTimePicker, "VacationFromDateTimePicker");
            this.VacationFromDateTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.VacationFromDateTimePicker.Name = "VacationFromDateTimePicker";
            // 
            // VacationFromLabel
            // 
            resources.ApplyResources(this.VacationFromLabel, "VacationFromLabel");
            this.VacationFromLabel.Name = "VacationFromLabel";
            // 
            // VacationToLabel
            // 
            resources.ApplyResources(this.VacationToLabel, "VacationToLabel");
            this.VacationToLabel.Name = "VacationToLabel";
            // 
            // TitleTextBox
            // 
            resources.ApplyResources(this.TitleTextBox, "TitleTextBox");
            this.TitleTextBox.Name = "TitleTextBox";
            // 
            // TitleLabel
            // 
            resources.ApplyResources(this.TitleLabel, "TitleLabel");
            this.TitleLabel.Name = "TitleLabel";
            // 
            // ResendLabel
            // 
            resources.ApplyResources(this.ResendLabel, "ResendLabel");
            this.ResendLabel.Name = "ResendLabel";
            // 
            // ResendComboBox
            // 
            this.ResendComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ResendComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.ResendComboBox, "ResendComboBox");
            this.ResendComboBox.Name = "ResendComboBox";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = System.Drawing.Color.Red;
            this.label1.Name = "label1";
            // 
            // CountryCodeComboBox
            // 
            this.CountryCodeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CountryCodeComboBox.DropDownWidth = 180;
            this.CountryCodeComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.CountryCodeComboBox, "CountryCodeComboBox");
            this.CountryCodeComboBox.Name = "CountryCodeComboBox";
            this.CountryCodeComboBox.SelectedIndexChanged += new System.EventHandler(this.CountryCodeComboBox_SelectedIndexChanged);
            // 
            // ReceiveDisconnectAlert
            // 
            resources.ApplyResources(this.ReceiveDisconnectAlert, "ReceiveDisconnectAlert");
            this.ReceiveDisconnectAlert.Name = "ReceiveDisconnectAlert";
            this.ReceiveDisconnectAlert.UseVisualStyleBackColor = true;
            // 
            // ContactForm
            // 
            this.AcceptButton = this.FormOKButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.FormCancelButton;
            this.Controls.Add(this.ReceiveDisconnectAlert);
            this.Controls.Add(this.CountryCodeComboBox);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.ResendComboBox);
            this.Controls.Add(this.ResendLabel);
            this.Controls.Add(this.TitleTextBox);
            this.Controls.Add(this.TitleLabel);
            this.Controls.Add(this.VacationToDateTimePicker);
            this.Controls.Add(this.VacationFromDateTimePicker);
            this.Controls.Add(this.VacationFromLabel);
            this.Controls.Add(this.VacationToLabel);
            this.Controls.Add(this.VacationCheckBox);
            this.Controls.Add(this.FormCancelButton);
            this.Controls.Add(this.FormOKButton);
            this.Controls.Add(this.NameTextBox);
            this.Controls.Add(this.PhoneNumberTextBox);
            this.Controls.Add(this.EMailTextBox);
            this.Controls.Add(this.StopWorkingDateTimePicker);
            this.Controls.Add(this.StartWorkingDateTimePicker);
            this.Controls.Add(this.StartWorkingTimeLabel);
            this.Controls.Add(this.StopWorkingTime);
            this.Controls.Add(this.EMailLabel);
            this.Controls.Add(this.PhoneNumberlabel);
            this.Controls.Add(this.NameLabel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ContactForm";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.ContactForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
