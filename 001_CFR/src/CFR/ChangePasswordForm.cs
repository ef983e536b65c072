/*
 * Dialog that takes an old, new and confirmation password, checks them when OK is clicked and, if
 * they pass, closes with DialogResult.OK so the caller can read the new password through
 * GetNewPassword. Both constructors lead into InitializeForm, which stores the minimum length and
 * the current password before the controls are built. An empty current password hides the
 * old-password row. When a database was supplied and a current password exists, a reason dialog
 * runs before closing and the change is recorded as an action.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

namespace CFR
{
    class ChangePasswordForm : Form
    {

        #region INITIALIZE THE FORM

        /// <summary>
        /// Without a database, OK never asks for a reason and records nothing.
        /// </summary>
        internal ChangePasswordForm(int MinPasswordLength, string OldPassword)
        {
            InitializeForm(MinPasswordLength, OldPassword);
        }

        /// <summary>
        /// A database turns on the reason prompt and the action record in FormOKButton_Click, but
        /// only while OldPassword is not empty.
        /// </summary>
        internal ChangePasswordForm(CFRDataBase CFRDB, int MinPasswordLength, string OldPassword)
        {
            this.CFRDB = CFRDB;
            InitializeForm(MinPasswordLength, OldPassword);
        }

        /// <summary>Initialize the components of this form</summary>
        internal void InitializeForm(int MinPasswordLength, string OldPassword)
        {
            this.MinPasswordLength = MinPasswordLength;
            this.OldPassword = OldPassword;
            InitializeComponent();

            Icon = CFRSettingsFile.SoftwareIcon;

            // The hidden box keeps empty text, so on OK the old-password check compares empty with
            // empty and passes.
            if (OldPassword == "") OldPasswordLabel.Visible = OldPasswordTextBox.Visible = false;
        }

        #endregion INITIALIZE THE FORM

        #region GENERAL FORM EVENTS

        /// <summary>Ocurrs when text in old password text box is changed or when a character in the box is changed.</summary>
        private void OldPasswordTextBox_TextChanged(object sender, EventArgs e)
        {
            CheckIfInputIsValid();
        }

        /// <summary>Ocurrs when text in new password text box is changed or when a character in the box is changed.</summary>
        private void NewPasswordTextBox_TextChanged(object sender, EventArgs e)
        {
            CheckIfInputIsValid();
        }

        /// <summary>Ocurrs when text in confirm password text box is changed or when a character in the box is changed.</summary>
        private void ConfirmPasswordTextBox_TextChanged(object sender, EventArgs e)
        {
            CheckIfInputIsValid();
        }

        #endregion GENERAL FORM EVENTS

        private void CheckIfInputIsValid()
        {
        }

        /// <summary>Tries to change the password in the settings file based on the input from the user.</summary>
        private void FormOKButton_Click(object sender, EventArgs e)
        {
            // Checks run in this order and the first failure shows a message and returns, leaving
            // the dialog open; e.g. old "abc" with new "abc" fails the second check even when the
            // confirmation matches.
            if (OldPassword != OldPasswordTextBox.Text)
            {
                DialogResult dialogResult = MessageBox.Show(CFRSettingsFile.DatPassSettings.GetString("Old password is not correct."), CFRSettingsFile.ProductName);
                return;
            }
            if (OldPasswordTextBox.Text == NewPasswordTextBox.Text)
            {
                DialogResult dialogResult = MessageBox.Show(CFRSettingsFile.DatPassSettings.GetString("Old password and new password must be different."), CFRSettingsFile.ProductName);
                return;
            }
            if (NewPasswordTextBox.Text != ConfirmPasswordTextBox.Text)
            {
                DialogResult dialogResult = MessageBox.Show(CFRSettingsFile.DatPassSettings.GetString("New password and confirmed password must be equal."), CFRSettingsFile.ProductName);
                return;
            }
            // With MinPasswordLength 8, a 7-character new password is rejected, and the message
            // joins the two translated pieces around the number 8.
            if (NewPasswordTextBox.Text.Length < MinPasswordLength)
            {
                string MessageString = CFRSettingsFile.DatPassSettings.GetString("New passord must be at least ") + @" " + MinPasswordLength + @" " + CFRSettingsFile.DatPassSettings.GetString("characters long.");
                DialogResult dialogResult = MessageBox.Show(MessageString, CFRSettingsFile.ProductName); return;
            }

            //Enter reason for changing part 11 password
            //******************************************
            if ((CFRDB != null) && (OldPassword != ""))
            {
                // Cancelling the reason dialog cancels the whole change, so the caller gets Cancel
                // rather than OK.
                ReasonForm SystemPasswordForm = new ReasonForm();
                if (SystemPasswordForm.ShowDialog() == DialogResult.Cancel)
                {
                    DialogResult = DialogResult.Cancel;
                    Close();
                    return;
                }
                //Add action part 11 password to database
                bool SuccessWritingToDataBase = CFRDB.AddActionToDataBase(DataBaseActions.ActionChangedSystemPassword, SystemPasswordForm.GetReason(), -1, "", "");
            }
            // Reaching this point means every check passed, or the reason was given when one was
            // needed.
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>Return the new password to the program</summary>
        internal string GetNewPassword()
        {
            // Reads the text box directly, so it returns whatever was typed even after a cancel;
            // callers rely on DialogResult being OK first.
            return NewPasswordTextBox.Text;
        }

        #region RESOURCES

        /// <summary>Clean up resources</summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>Define the form and its controls</summary>
        void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChangePasswordForm));
            FormCancelButton = new System.Windows.Forms.Button();
            FormOKButton = new System.Windows.Forms.Button();
            NewPasswordTextBox = new System.Windows.Forms.TextBox();
            NewPasswordLabel = new System.Windows.Forms.Label();
            ConfirmPasswordTextBox = new System.Windows.Forms.TextBox();
            OldPasswordLabel = new System.Windows.Forms.Label();
            OldPasswordTextBox = new System.Windows.Forms.TextBox();
            ConfirmPasswordLabel = new System.Windows.Forms.Label();
            SuspendLayout();
            // 
            // FormCancelButton
            // 
            FormCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(FormCancelButton, "FormCancelButton");
            FormCancelButton.Name = "FormCancelButton";
            FormCancelButton.UseVisualStyleBackColor = true;
            // 
            // FormOKButton
            // 
            resources.ApplyResources(FormOKButton, "FormOKButton");
            FormOKButton.Name = "FormOKButton";
            FormOKButton.UseVisualStyleBackColor = true;
            FormOKButton.Click += new System.EventHandler(FormOKButton_Click);
            // 
            // NewPasswordTextBox
            // 
            resources.ApplyResources(NewPasswordTextBox, "NewPasswordTextBox");
            NewPasswordTextBox.Name = "NewPasswordTextBox";
            NewPasswordTextBox.TextChanged += new System.EventHandler(this.NewPasswordTextBox_TextChanged);
            // 
            // NewPasswordLabel
            // 
            resources.ApplyResources(NewPasswordLabel, "NewPasswordLabel");
            NewPasswordLabel.Name = "NewPasswordLabel";
            // 
            // ConfirmPasswordTextBox
            // 
            resources.ApplyResources(ConfirmPasswordTextBox, "ConfirmPasswordTextBox");
            ConfirmPasswordTextBox.Name = "ConfirmPasswordTextBox";
            ConfirmPasswordTextBox.TextChanged += new System.EventHandler(ConfirmPasswordTextBox_TextChanged);
            // 
            // OldPasswordLabel
            // 
            resources.ApplyResources(OldPasswordLabel, "OldPasswordLabel");
            OldPasswordLabel.Name = "OldPasswordLabel";
            // 
            // OldPasswordTextBox
            // 
            resources.ApplyResources(OldPasswordTextBox, "OldPasswordTextBox");
            OldPasswordTextBox.Name = "OldPasswordTextBox";
            OldPasswordTextBox.TextChanged += new System.EventHandler(OldPasswordTextBox_TextChanged);
            // 
            // ConfirmPasswordLabel
            // 
            resources.ApplyResources(ConfirmPasswordLabel, "ConfirmPasswordLabel");
            ConfirmPasswordLabel.Name = "ConfirmPasswordLabel";
            // 
            // ChangePasswordForm
            // 
            AcceptButton = FormOKButton;
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = FormCancelButton;
            Controls.Add(OldPasswordTextBox);
            Controls.Add(ConfirmPasswordLabel);
            Controls.Add(ConfirmPasswordTextBox);
            Controls.Add(OldPasswordLabel);
            Controls.Add(NewPasswordTextBox);
            Controls.Add(NewPasswordLabel);
            Controls.Add(FormCancelButton);
            Controls.Add(FormOKButton);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ChangePasswordForm";
            ShowInTaskbar = false;
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// Lower bound compared with the new password's Text.Length on OK.
        /// </summary>
        private int MinPasswordLength;
        /// <summary>
        /// Value the old-password box must equal; empty hides that box and skips the reason prompt.
        /// </summary>
        private string OldPassword;
        /// <summary>
        /// Null when the first constructor is used, which disables the reason prompt and the action
        /// record.
        /// </summary>
        private CFRDataBase CFRDB;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Its DialogResult is Cancel and it is the form's CancelButton, so it closes the dialog
        /// without running any check.
        /// </summary>
        private System.Windows.Forms.Button FormCancelButton;
        private System.Windows.Forms.Button FormOKButton;
        private System.Windows.Forms.TextBox NewPasswordTextBox;
        private System.Windows.Forms.Label NewPasswordLabel;
        private System.Windows.Forms.TextBox ConfirmPasswordTextBox;
        private System.Windows.Forms.Label OldPasswordLabel;
        private System.Windows.Forms.TextBox OldPasswordTextBox;
        private System.Windows.Forms.Label ConfirmPasswordLabel;

        #endregion RESOURCES
    }
}
