/*
 * Shows a dialog for choosing a database folder, with a password check unless the caller is moving
 * the database. On Load the text box shows the path given to the constructor. On key release in
 * the password box, OK and Browse are enabled only while the typed text matches Password. OK
 * copies the text box back into CFRDBPath and closes with DialogResult.OK.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using AuxiliaryLibrary;
using SysInfo;
using LocalizationLibrary;
using System.Media;
using System.Security.Cryptography;

namespace CFR
{
    internal class CFRDBPathForm : Form
    {
        public string CFRDBPath;
        string Password = "CFRT";
        private IContainer components;
        private Label DBPasswordLabel;
        private TextBox DBPasswordTextBox;
        private TextBox DBPathTextBox;
        private Button FormCancelButton;
        private Button FormOKButton;
        private Button BrowseButton;
        private Button SuspendTrialButton;

        internal CFRDBPathForm(string CFRDBPath, bool DatabaseMove)
        {
            InitializeComponent();
            this.CFRDBPath = CFRDBPath;
            Icon = CFRSettingsFile.SoftwareIcon;
            // In a move, the password box is pre-filled and hidden so the user goes straight to
            // choosing the path.
            if (DatabaseMove)
            {
                DBPasswordTextBox.Text      = Password;
                DBPasswordTextBox.Visible   = false;
                DBPasswordLabel.Visible     = false;
                FormOKButton.Enabled = BrowseButton.Enabled = true;
            }
        }

        private void CFRDBPathForm_Load(object sender, EventArgs e)
        {
            DBPathTextBox.Text = CFRDBPath;
        }

        private void BrowseButton_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog FBD = new FolderBrowserDialog();
            FBD.SelectedPath = DBPathTextBox.Text;
            FBD.ShowNewFolderButton = false;
            if (FBD.ShowDialog() == DialogResult.OK)
            {
                // A trailing backslash is added, so a chosen folder C:\Data becomes C:\Data\; a
                // path typed by hand gets no such suffix.
                DBPathTextBox.Text = FBD.SelectedPath + "\\";
            }
        }

        private void DBPasswordTextBox_KeyUp(object sender, KeyEventArgs e)
        {
            // This check runs on every key release, so deleting a character disables both buttons
            // again.
            FormOKButton.Enabled = BrowseButton.Enabled = (DBPasswordTextBox.Text == Password);
        }

        private void FormOKButton_Click(object sender, EventArgs e)
        {
            // The caller reads this field after the dialog closes; Cancel leaves it at the value
            // given to the constructor.
            CFRDBPath       = DBPathTextBox.Text;
            DialogResult    = System.Windows.Forms.DialogResult.OK;
            Close();
        }

        private void SuspendTrialButton_Click(object sender, EventArgs e)
        {
            CFRSettingsFile.OpenValidata();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(CFRDBPathForm));
            this.DBPasswordLabel        = new Label();
            this.DBPasswordTextBox      = new TextBox();
            this.DBPathTextBox          = new TextBox();
            this.FormCancelButton       = new Button();
            this.FormOKButton           = new Button();
            this.BrowseButton           = new Button();
            this.SuspendTrialButton     = new Button();
            this.SuspendLayout();

            resources.ApplyResources(this.DBPasswordLabel, "DBPasswordLabel");
            this.DBPasswordLabel.Name       = "DBPasswordLabel";

            resources.ApplyResources(this.DBPasswordTextBox, "DBPasswordTextBox");
            this.DBPasswordTextBox.Name     = "DBPasswordTextBox";
            this.DBPasswordTextBox.UseSystemPasswordChar = true;
            this.DBPasswordTextBox.KeyUp    += new KeyEventHandler(this.DBPasswordTextBox_KeyUp);

            resources.ApplyResources(this.DBPathTextBox, "DBPathTextBox");
            this.DBPathTextBox.Name         = "DBPathTextBox";

            this.FormCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.FormCancelButton, "FormCancelButton");
            this.FormCancelButton.Name      = "FormCancelButton";
            this.FormCancelButton.UseVisualStyleBackColor = true;

            resources.ApplyResources(this.FormOKButton, "FormOKButton");
            this.FormOKButton.Name          = "FormOKButton";
            this.FormOKButton.UseVisualStyleBackColor = true;
            this.FormOKButton.Click         += new EventHandler(this.FormOKButton_Click);

            resources.ApplyResources(this.BrowseButton, "BrowseButton");
            this.BrowseButton.Name          = "BrowseButton";
            this.BrowseButton.UseVisualStyleBackColor = true;
            this.BrowseButton.Click         += new EventHandler(this.BrowseButton_Click);

            this.SuspendTrialButton.BackColor= SystemColors.Info;
            resources.ApplyResources(this.SuspendTrialButton, "SuspendTrialButton");
            this.SuspendTrialButton.Name    = "SuspendTrialButton";
            this.SuspendTrialButton.UseVisualStyleBackColor = false;
            this.SuspendTrialButton.Click   += new EventHandler(this.SuspendTrialButton_Click);

            this.AcceptButton               = this.FormOKButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode              = AutoScaleMode.Font;
            this.CancelButton               = this.FormCancelButton;
            this.Controls.Add(this.SuspendTrialButton);
            this.Controls.Add(this.BrowseButton);
            this.Controls.Add(this.FormCancelButton);
            this.Controls.Add(this.FormOKButton);
            this.Controls.Add(this.DBPathTextBox);
            this.Controls.Add(this.DBPasswordTextBox);
            this.Controls.Add(this.DBPasswordLabel);
            this.Name                       = "CFRDBPathForm";
            this.Load                       += new EventHandler(this.CFRDBPathForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
