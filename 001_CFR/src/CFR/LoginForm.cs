/*
 * A login dialog that checks a user ID and password against the CFRDataBase it is given. The
 * constructor resets that database's current user. It also decides whether the dialog can be
 * closed and sets the caption. On load, the form prepares the controls and turns on the new-user
 * button only when the database reports pending new users. The OK click logs in through the
 * database and closes with DialogResult.OK. The new-user path runs NewUserLoginForm, then fills in
 * the returned credentials and triggers that same OK click. The Close button ends the whole
 * application.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Data;
using System.Windows.Forms;

using A = CFR;

namespace CFR
{
    internal class LoginForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Signature used by EnableNewUserButton to marshal itself back onto the button's UI
        /// thread.
        /// </summary>
        private delegate void BoolMethodDelegate(bool b);

        // GUI objects //////////////////////
        private CFRDataBase CFRDB;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label UserIDLabel;
        private System.Windows.Forms.TextBox UserIDTextBox;
        private System.Windows.Forms.Button NewUserButton;
        private System.Windows.Forms.Button CloseButton;
        private System.Windows.Forms.Button FormOKButton;
        private System.Windows.Forms.TextBox PasswordTextBox;
        private System.Windows.Forms.Label PasswordLabel;
        private System.Windows.Forms.PictureBox LogoPictureBox;
        private System.Windows.Forms.ToolTip AddUserToolTip;
        private System.Windows.Forms.Label InfoTextLabel;
        private System.Windows.Forms.Button SuspendTrialButton;

        /////// Methods ///////////////////////////////////////

        internal LoginForm(CFRDataBase CFRDB, bool EnableClose, string Caption)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            this.CFRDB = CFRDB;

            // Set icon
            Icon = CFRSettingsFile.SoftwareIcon;
            // The user is reset as soon as the form is built, before any login attempt through
            // this form.
            CFRDB.ResetUser();

            // One chained assignment drives both the window control box and the Close button, so
            // passing false leaves no on-form way to close the dialog.
            ControlBox = CloseButton.Enabled = EnableClose;

            this.Text = Caption;

            InfoText = "";
        }

        #region Properties

        /// <summary>
        /// Write-only. Any exception raised while setting the label text is caught and dropped, so
        /// callers never see it.
        /// </summary>
        internal string InfoText 
        {
            set 
            {
                try 
                {
                    InfoTextLabel.Text = value;
                }
                catch (System.Exception){}
            }
        }
        #endregion

        #region OOGP Control
        private void EnableNewUserButton(bool Enable)
        {
            // When called from another thread, it re-runs itself through Invoke on the button's
            // thread with the flag boxed in an object array. Otherwise it writes Enabled only when
            // the value actually changes.
            if (NewUserButton.InvokeRequired)
            {
                object[] ArgsArray = new object[]{Enable};
                this.NewUserButton.Invoke(new BoolMethodDelegate(EnableNewUserButton), ArgsArray);
            }
            else
            {
                if (NewUserButton.Enabled != Enable)
                {
                    NewUserButton.Enabled = Enable;
                }
            }
        }
        #endregion

        #region Control Events
        private void LoginForm_Load(object sender, System.EventArgs e)
        {
            if(CFRSettingsFile.SoftwareInfo.Trial)
            {
                if(CFRSettingsFile.SoftwareInfo.Suspendable)
                {
                    SuspendTrialButton.Visible = true;
                }
            }
            // Clear login form
            UserIDTextBox.Text = "";
            PasswordTextBox.Text = "";

            // Doubles the current height each time Load runs, for example 300x80 becomes 300x160,
            // and moves the box to the form's top-left corner.
            LogoPictureBox.Size = new Size(LogoPictureBox.Size.Width,LogoPictureBox.Size.Height*2);
            LogoPictureBox.Location = new Point(0,0);
            LogoPictureBox.Image = (Image)CFRSettingsFile.SoftwareInfo.Background;

            // The pending-user list is fetched fresh here and again in NewUserButton_Click, so the
            // two can differ if the database changes in between.
            if (CFRDB.GetNewUsersInfoList().Count > 0) // if there are users waiting, enable AddNew
            {
                EnableNewUserButton(true);
            }
            else
            {
                EnableNewUserButton(false);
            }

        }

        private void ValidateKeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // Casting KeyChar to byte keeps only the low 8 bits, so U+0100 is checked as 0. A
            // rejected key is marked Handled so it is not inserted, and a message box shows the
            // character.
            if (!AuxiliaryLibrary.Tools.Validation.ValidateKey((byte) e.KeyChar))
            {
                e.Handled = true;

                DialogResult ValidationWarningBoxResult = MessageBox.Show(A.Literal.L0800 + e.KeyChar + "'." + CFRSettingsFile.DatPassSettings.GetString(A.Literal.L0801), CFRSettingsFile.ProductName);
            }
        }

        private void FormOKButton_Click(object sender, System.EventArgs e)
        {
            // All four checks must pass. If any of them fails, the form stays open and this
            // handler shows nothing.
            if ( CFRSettingsFile.ValidateString(UserIDTextBox.Text) )
            {
                if ( CFRSettingsFile.ValidateString(PasswordTextBox.Text) )
                {
                    if ( this.CFRDB != null )
                    {
                        if ( CFRDB.LoginUser(UserIDTextBox.Text, PasswordTextBox.Text) )
                        {
                            DialogResult = DialogResult.OK;
                            this.Close();
                        }
                    }
                }
            }
        }

        private void CloseButton_Click(object sender, System.EventArgs e)
        {
            // Exits the application's message loops rather than returning a result, even though
            // the designer also gives this button DialogResult.Cancel.
            Application.Exit();
        }

        private void NewUserButton_Click(object sender, System.EventArgs e)
        {
            ArrayList NewUsers = CFRDB.GetNewUsersInfoList();
            if (NewUsers.Count > 0)
            {
                NewUserLoginForm newform = new NewUserLoginForm(CFRDB, NewUsers);
                if (newform.ShowDialog() == DialogResult.OK)  // if new password was set OK
                {
                    // Set UserID and password to log in with new password
                    this.UserIDTextBox.Text = newform.GetNewUserID();
                    this.PasswordTextBox.Text = newform.GetNewPassword();
                    // PerformClick runs FormOKButton_Click, so the new credentials go through the
                    // same validation and LoginUser call as typed ones.
                    this.FormOKButton.PerformClick();
                }
            }
            else
            {
                DialogResult NoNewUserResult = MessageBox.Show(CFRSettingsFile.DatPassSettings.GetString(A.Literal.L0802), CFRSettingsFile.ProductName);
            }
        }

        private void LogoPictureBox_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {     
            if (CFRSettingsFile.ClientSoftwareInfo.LoginImage != null)
            {
                Point DemoImageLocation;
                Point ParentLocation = LogoPictureBox.Location;
                // Offsets the overlay by a third of the box width and a tenth of its height. A
                // 300x200 box at (0,0) draws the image unscaled at (100,20).
                DemoImageLocation = new Point(ParentLocation.X + LogoPictureBox.Width/3, LogoPictureBox.Location.Y+LogoPictureBox.Height/10);
                e.Graphics.DrawImageUnscaled(CFRSettingsFile.ClientSoftwareInfo.LoginImage, DemoImageLocation);
            }
        }
        
        private void SuspendTrialButton_Click(object sender, System.EventArgs e)
        {
            bool RetVal = CFRSettingsFile.OpenValidata();
        }
        #endregion

        #region Windows generated methods

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                // The tooltip was created with this container, so disposing it also disposes the
                // tooltip.
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LoginForm));
            this.UserIDLabel = new System.Windows.Forms.Label();
            this.UserIDTextBox = new System.Windows.Forms.TextBox();
            this.NewUserButton = new System.Windows.Forms.Button();
            this.CloseButton = new System.Windows.Forms.Button();
            this.FormOKButton = new System.Windows.Forms.Button();
            this.PasswordTextBox = new System.Windows.Forms.TextBox();
            this.PasswordLabel = new System.Windows.Forms.Label();
            this.LogoPictureBox = new System.Windows.Forms.PictureBox();
            this.AddUserToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.InfoTextLabel = new System.Windows.Forms.Label();
            this.SuspendTrialButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.LogoPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // UserIDLabel
            // 
            resources.ApplyResources(this.UserIDLabel, "UserIDLabel");
            this.UserIDLabel.Name = "UserIDLabel";
            this.AddUserToolTip.SetToolTip(this.UserIDLabel, resources.GetString("UserIDLabel.ToolTip"));
            // 
            // UserIDTextBox
            // 
            resources.ApplyResources(this.UserIDTextBox, "UserIDTextBox");
            this.UserIDTextBox.Name = "UserIDTextBox";
            this.AddUserToolTip.SetToolTip(this.UserIDTextBox, resources.GetString("UserIDTextBox.ToolTip"));
            // 
            // NewUserButton
            // 
            resources.ApplyResources(this.NewUserButton, "NewUserButton");
            this.NewUserButton.Name = "NewUserButton";
            this.AddUserToolTip.SetToolTip(this.NewUserButton, resources.GetString("NewUserButton.ToolTip"));
            this.NewUserButton.UseVisualStyleBackColor = true;
            this.NewUserButton.Click += new System.EventHandler(this.NewUserButton_Click);
            // 
            // CloseButton
            // 
            resources.ApplyResources(this.CloseButton, "CloseButton");
            this.CloseButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CloseButton.Name = "CloseButton";
            this.AddUserToolTip.SetToolTip(this.CloseButton, resources.GetString("CloseButton.ToolTip"));
            this.CloseButton.UseVisualStyleBackColor = true;
            this.CloseButton.Click += new System.EventHandler(this.CloseButton_Click);
            // 
            // FormOKButton
            // 
            resources.ApplyResources(this.FormOKButton, "FormOKButton");
            this.FormOKButton.Name = "FormOKButton";
            this.AddUserToolTip.SetToolTip(this.FormOKButton, resources.GetString("FormOKButton.ToolTip"));
            this.FormOKButton.UseVisualStyleBackColor = true;
            this.FormOKButton.Click += new System.EventHandler(this.FormOKButton_Click);
            // 
            // PasswordTextBox
            // 
            resources.ApplyResources(this.PasswordTextBox, "PasswordTextBox");
            this.PasswordTextBox.Name = "PasswordTextBox";
            this.AddUserToolTip.SetToolTip(this.PasswordTextBox, resources.GetString("PasswordTextBox.ToolTip"));
            this.PasswordTextBox.UseSystemPasswordChar = true;
            // 
            // PasswordLabel
            // 
            resources.ApplyResources(this.PasswordLabel, "PasswordLabel");
            this.PasswordLabel.Name = "PasswordLabel";
            this.AddUserToolTip.SetToolTip(this.PasswordLabel, resources.GetString("PasswordLabel.ToolTip"));
            // 
            // LogoPictureBox
            // 
            resources.ApplyResources(this.LogoPictureBox, "LogoPictureBox");
            this.LogoPictureBox.Name = "LogoPictureBox";
            this.LogoPictureBox.TabStop = false;
            this.AddUserToolTip.SetToolTip(this.LogoPictureBox, resources.GetString("LogoPictureBox.ToolTip"));
            this.LogoPictureBox.Paint += new System.Windows.Forms.PaintEventHandler(this.LogoPictureBox_Paint);
            // 
            // AddUserToolTip
            // 
            this.AddUserToolTip.AutomaticDelay = 0;
            // 
            // InfoTextLabel
            // 
            resources.ApplyResources(this.InfoTextLabel, "InfoTextLabel");
            this.InfoTextLabel.AutoEllipsis = true;
            this.InfoTextLabel.Name = "InfoTextLabel";
            this.AddUserToolTip.SetToolTip(this.InfoTextLabel, resources.GetString("InfoTextLabel.ToolTip"));
            // 
            // SuspendTrialButton
            // 
            resources.ApplyResources(this.SuspendTrialButton, "SuspendTrialButton");
            this.SuspendTrialButton.BackColor = System.Drawing.SystemColors.Info;
            this.SuspendTrialButton.Name = "SuspendTrialButton";
            this.AddUserToolTip.SetToolTip(this.SuspendTrialButton, resources.GetString("SuspendTrialButton.ToolTip"));
            this.SuspendTrialButton.UseVisualStyleBackColor = false;
            this.SuspendTrialButton.Click += new System.EventHandler(this.SuspendTrialButton_Click);
            // 
            // LoginForm
            // 
            this.AcceptButton = this.FormOKButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.CancelButton = this.CloseButton;
            this.ControlBox = false;
            this.Controls.Add(this.SuspendTrialButton);
            this.Controls.Add(this.InfoTextLabel);
            this.Controls.Add(this.LogoPictureBox);
            this.Controls.Add(this.PasswordTextBox);
            this.Controls.Add(this.PasswordLabel);
            this.Controls.Add(this.NewUserButton);
            this.Controls.Add(this.CloseButton);
            this.Controls.Add(this.FormOKButton);
            this.Controls.Add(this.UserIDTextBox);
            this.Controls.Add(this.UserIDLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LoginForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.AddUserToolTip.SetToolTip(this, resources.GetString("$this.ToolTip"));
            this.Load += new System.EventHandler(this.LoginForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.LogoPictureBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        #endregion
    }
}
