/*
 * Implements a modal dialog for choosing a new user ID and password, in one of two modes set by
 * the constructor used. One mode gets the old ID and fixed length limits and hides the user list.
 * The other mode gets a list of NewUserInformation entries, shows them in a combo box, and takes
 * the limits from the selected entry. FormOKButton_Click runs every check in order and stops at
 * the first failure with a message. In list mode it also writes the change to the database before
 * closing with OK.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using AuxiliaryLibrary.Tools;

namespace CFR
{
class NewUserLoginForm : Form
{
	// Private data members -----------------------------------------------------
	private CFRDataBase CFRDB = null;
	/// <summary>
	/// An empty string marks list mode; FormOKButton_Click branches on this value.
	/// </summary>
	private string OldUserID = "";
	/// <summary>
	/// Defaults of -1 mean the minimum-length checks can never fail until a real limit is stored,
	/// either by the first constructor or from the selected list entry.
	/// </summary>
	private int MinimumUserIDLength = -1;
	private int MinimumPasswordLength = -1;
	
	// User interface -----------------------------------------------------------
	private System.ComponentModel.IContainer components;
	private TextBox ConfirmUserIDTextBox;
	private Label ConfirmPasswordLabel;
	private TextBox ConfirmPasswordTextBox;
	private Label OldPasswordLabel;
	private TextBox NewPasswordTextBox;
	private Label NewPasswordLabel;
	private Button FormCancelButton;
	private Button FormOKButton;
	private TextBox NewUserIDTextBox;
	private Label UserIDLabel;
	private Label NewUserLabel;
	private ComboBox UserListComboBox;

	// Public methods -----------------------------------------------------------
	internal NewUserLoginForm(CFRDataBase CFRDB, string OldUserID, int MinimumUserIDLength, int MinimumPasswordLength)
	{
		this.OldUserID = OldUserID;
		this.MinimumUserIDLength = MinimumUserIDLength;
		this.MinimumPasswordLength = MinimumPasswordLength;
		
		InitializeComponent();
		
		this.CFRDB = CFRDB;

		this.Icon = CFRSettingsFile.SoftwareIcon;
		
		// In this mode there is no user to pick, so the list and its label are hidden.
		this.UserListComboBox.Visible = this.NewUserLabel.Visible = false;
	}

	/// <summary>
	/// Leaves OldUserID empty, which makes FormOKButton_Click read its limits and target user from
	/// the combo box.
	/// </summary>
	internal NewUserLoginForm(CFRDataBase CFRDB, ArrayList UserInfoList)
	{
		InitializeComponent();
		
		this.Icon = CFRSettingsFile.SoftwareIcon;
		
		this.CFRDB = CFRDB;

		InitUserNameList(UserInfoList);
	}
	
	/// <summary>
	/// Binding through DataSource with DisplayMember "GetName" shows each entry's GetName property.
	/// The items must therefore be NewUserInformation objects, because FormOKButton_Click casts
	/// SelectedItem to that type.
	/// </summary>
	private void InitUserNameList(ArrayList UserInfoList)
	{
		this.UserListComboBox.Items.Clear();
		this.UserListComboBox.DataSource = UserInfoList;
		this.UserListComboBox.DisplayMember = "GetName";
		this.UserListComboBox.SelectedIndex = 0;
	}

	/// <summary>
	/// The getters return the raw text as typed. After an OK result they hold values that passed
	/// every check in FormOKButton_Click.
	/// </summary>
	internal string GetNewPassword()
	{
		return this.NewPasswordTextBox.Text;
	}

	internal string GetNewUserID()
	{
		return this.NewUserIDTextBox.Text;
	}

	private void FormOKButton_Click(object sender, EventArgs e)
	{
		NewUserInformation NewUserInfo = new NewUserInformation("", 0, 0);
		
		// In list mode the selected entry replaces both limits, so each user on the list can carry
		// its own minimums.
		if(this.OldUserID == "")
		{
			NewUserInfo = (NewUserInformation)this.UserListComboBox.SelectedItem;
			
			this.MinimumUserIDLength = NewUserInfo.MinimumUserIDLength;
			this.MinimumPasswordLength = NewUserInfo.MinimumPasswordLength;
		}
		
		if(!CFRSettingsFile.ValidateString(this.NewUserIDTextBox.Text))
		{
			return;
		}
		
		if(!CFRSettingsFile.ValidateString(this.NewPasswordTextBox.Text))
		{
			return;
		}
		
		// For example, with a minimum of 6, an ID of "abc" (3 characters) fails here, the message
		// names the limit 6, and focus returns to the ID box.
		if(this.NewUserIDTextBox.Text.Length < this.MinimumUserIDLength)
		{
			System.Windows.Forms.DialogResult DR
				= System.Windows.Forms.MessageBox.Show(CFRSettingsFile.DatPassSettings.GetString("UserIDShorterThanMinimum") + " " + this.MinimumUserIDLength.ToString() + " " + CFRSettingsFile.DatPassSettings.GetString("Characters"), CFRSettingsFile.ProductName);
			this.NewUserIDTextBox.Focus();
			return;
		}
		
		if(this.NewUserIDTextBox.Text.Length > 32)
		{
			System.Windows.Forms.DialogResult DR
				= System.Windows.Forms.MessageBox.Show(CFRSettingsFile.DatPassSettings.GetString("UserIDLongerThan") + " 32 " + CFRSettingsFile.DatPassSettings.GetString("Characters"), CFRSettingsFile.ProductName);
			this.NewUserIDTextBox.Focus();
			return;
		}
		
		// IDs are compared without regard to case, so "Admin" confirms "admin". Passwords further
		// down must match exactly.
		if(this.NewUserIDTextBox.Text.ToLowerInvariant() != this.ConfirmUserIDTextBox.Text.ToLowerInvariant())
		{
			System.Windows.Forms.DialogResult DR
				= System.Windows.Forms.MessageBox.Show(CFRSettingsFile.DatPassSettings.GetString("UserIDDoesNotMatch"), CFRSettingsFile.ProductName);
			this.ConfirmUserIDTextBox.Focus();
			return;
		}
		
		if(this.NewPasswordTextBox.Text.Length < this.MinimumPasswordLength)
		{
			System.Windows.Forms.DialogResult DR
				= System.Windows.Forms.MessageBox.Show(CFRSettingsFile.DatPassSettings.GetString("PasswordShorterThanMinimum") + " " + this.MinimumPasswordLength.ToString() + " " + CFRSettingsFile.DatPassSettings.GetString("Characters"), CFRSettingsFile.ProductName);
			this.NewPasswordTextBox.Focus();
			return;
		}
		
		if(this.NewPasswordTextBox.Text.Length > 32)
		{
			System.Windows.Forms.DialogResult DR
				= System.Windows.Forms.MessageBox.Show(CFRSettingsFile.DatPassSettings.GetString("PasswordLongerThan") + " 32 " + CFRSettingsFile.DatPassSettings.GetString("Characters"), CFRSettingsFile.ProductName);
			this.NewPasswordTextBox.Focus();
			return;
		}
		
		if(this.NewPasswordTextBox.Text != this.ConfirmPasswordTextBox.Text)
		{
			System.Windows.Forms.DialogResult DR
				= System.Windows.Forms.MessageBox.Show(CFRSettingsFile.DatPassSettings.GetString("PasswordDoesNotMatch"), CFRSettingsFile.ProductName);
			this.ConfirmPasswordTextBox.Focus();
			return;
		}

		// This comparison is case-sensitive, so a password that differs from the ID only in letter
		// case gets past it.
		if(this.NewPasswordTextBox.Text == this.NewUserIDTextBox.Text)
		{
			System.Windows.Forms.DialogResult DR
				= System.Windows.Forms.MessageBox.Show(CFRSettingsFile.DatPassSettings.GetString("PasswordSameAsUserID"), this.ProductName);
			this.NewPasswordTextBox.Focus();
			return;
		}

		// The duplicate check runs last, so the database is queried only after every local check
		// has passed.
		if(CFRDB.UserExists(this.NewUserIDTextBox.Text))
		{
			this.NewUserIDTextBox.Focus();
			System.Windows.Forms.DialogResult DR
			= System.Windows.Forms.MessageBox.Show(CFRSettingsFile.DatPassSettings.GetString("UserIDAlreadyExists"), this.ProductName);
			return;
		}
		
	  	if(this.OldUserID == "")
		{
			// The database gets the selected entry's name with a fixed string in front, the plain
			// name, and the new ID and password. In the other mode nothing is written here.
			CFRDB.UpdateNewUserUser("[||\\||\\||]" + NewUserInfo.UserName, NewUserInfo.UserName, this.NewUserIDTextBox.Text, this.NewPasswordTextBox.Text);
		}
		
	  	this.DialogResult = DialogResult.OK;
		Close();
	}

	/// <summary>
	/// Setting Handled keeps the rejected character out of the text box. The key code is cast to a
	/// byte before Validation.ValidateKey checks it.
	/// </summary>
	private void ValidateKeyPress(object sender, KeyPressEventArgs e)
	{
		if(!Validation.ValidateKey((byte)e.KeyChar))
		{
			e.Handled = true;
			System.Windows.Forms.MessageBox.Show("Key (ASCII " + e.KeyChar + ") " + CFRSettingsFile.DatPassSettings.GetString("InvalidKeyForField"), CFRSettingsFile.ProductName);
		}
	}
	
	// Windows Form Designer code ---------------------------------------
	protected override void Dispose(bool disposing)
	{
		if(disposing)
		{
			if(components != null)
			{
				components.Dispose();
			}
		}
		
		base.Dispose(disposing);
	}
	
	private void InitializeComponent()
	{
		System.ComponentModel.ComponentResourceManager resources = 
			new System.ComponentModel.ComponentResourceManager(typeof(NewUserLoginForm));
		this.ConfirmUserIDTextBox = new System.Windows.Forms.TextBox();
		this.ConfirmPasswordLabel = new System.Windows.Forms.Label();
		this.ConfirmPasswordTextBox = new System.Windows.Forms.TextBox();
		this.OldPasswordLabel = new System.Windows.Forms.Label();
		this.NewPasswordTextBox = new System.Windows.Forms.TextBox();
		this.NewPasswordLabel = new System.Windows.Forms.Label();
		this.FormCancelButton = new System.Windows.Forms.Button();
		this.FormOKButton = new System.Windows.Forms.Button();
		this.NewUserIDTextBox = new System.Windows.Forms.TextBox();
		this.UserIDLabel = new System.Windows.Forms.Label();
		this.NewUserLabel = new System.Windows.Forms.Label();
		this.UserListComboBox = new System.Windows.Forms.ComboBox();
		this.SuspendLayout();
		// 
		// ConfirmUserIDTextBox
		// 
		resources.ApplyResources(this.ConfirmUserIDTextBox, "ConfirmUserIDTextBox");
		this.ConfirmUserIDTextBox.Name = "ConfirmUserIDTextBox";
		this.ConfirmUserIDTextBox.KeyPress += new KeyPressEventHandler(ValidateKeyPress);
		// 
		// ConfirmPasswordLabel
		// 
		resources.ApplyResources(this.ConfirmPasswordLabel, "ConfirmPasswordLabel");
		this.ConfirmPasswordLabel.Name = "ConfirmPasswordLabel";
		// 
		// ConfirmPasswordTextBox
		// 
		resources.ApplyResources(this.ConfirmPasswordTextBox, "ConfirmPasswordTextBox");
		this.ConfirmPasswordTextBox.Name = "ConfirmPasswordTextBox";
		this.ConfirmPasswordTextBox.KeyPress += new KeyPressEventHandler(ValidateKeyPress);
		// 
		// OldPasswordLabel
		// 
		resources.ApplyResources(this.OldPasswordLabel, "OldPasswordLabel");
		this.OldPasswordLabel.Name = "OldPasswordLabel";
		// 
		// NewPasswordTextBox
		// 
		resources.ApplyResources(this.NewPasswordTextBox, "NewPasswordTextBox");
		this.NewPasswordTextBox.Name = "NewPasswordTextBox";
		this.NewPasswordTextBox.KeyPress += new KeyPressEventHandler(ValidateKeyPress);
		// 
		// NewPasswordLabel
		// 
		resources.ApplyResources(this.NewPasswordLabel, "NewPasswordLabel");
		this.NewPasswordLabel.Name = "NewPasswordLabel";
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
		this.FormOKButton.Click += new EventHandler(FormOKButton_Click);
		// 
		// NewUserIDTextBox
		// 
		resources.ApplyResources(this.NewUserIDTextBox, "NewUserIDTextBox");
		this.NewUserIDTextBox.Name = "NewUserIDTextBox";
		this.NewUserIDTextBox.KeyPress += new KeyPressEventHandler(ValidateKeyPress);
		// 
		// UserIDLabel
		// 
		resources.ApplyResources(this.UserIDLabel, "UserIDLabel");
		this.UserIDLabel.Name = "UserIDLabel";
		// 
		// NewUserLabel
		// 
		resources.ApplyResources(this.NewUserLabel, "NewUserLabel");
		this.NewUserLabel.Name = "NewUserLabel";
		// 
		// UserListComboBox
		// 
		this.UserListComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		this.UserListComboBox.FormattingEnabled = true;
		resources.ApplyResources(this.UserListComboBox, "UserListComboBox");
		this.UserListComboBox.Name = "UserListComboBox";
		// 
		// NewUserLoginForm
		// 
		this.AcceptButton = this.FormOKButton;
		resources.ApplyResources(this, "$this");
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.Controls.Add(this.UserListComboBox);
		this.Controls.Add(this.NewUserLabel);
		this.Controls.Add(this.NewUserIDTextBox);
		this.Controls.Add(this.UserIDLabel);
		this.Controls.Add(this.ConfirmUserIDTextBox);
		this.Controls.Add(this.ConfirmPasswordLabel);
		this.Controls.Add(this.ConfirmPasswordTextBox);
		this.Controls.Add(this.OldPasswordLabel);
		this.Controls.Add(this.NewPasswordTextBox);
		this.Controls.Add(this.NewPasswordLabel);
		this.Controls.Add(this.FormCancelButton);
		this.Controls.Add(this.FormOKButton);
		this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = "NewUserLoginForm";
		this.ShowInTaskbar = false;
		this.ResumeLayout(false);
		this.PerformLayout();
	}
}

// Data holders ------------------------------------------------------
class NewUserInformation
{
	/// <summary>
	/// GetName exposes this field so that the combo box can display it.
	/// </summary>
	internal string UserName;
	internal int MinimumUserIDLength;
	internal int MinimumPasswordLength;
	
	internal NewUserInformation(string UserName, int MinimumUserIDLength, int MinimumPasswordLength)
	{
		this.UserName = UserName;
		this.MinimumUserIDLength = MinimumUserIDLength;
		this.MinimumPasswordLength = MinimumPasswordLength;
	}
	
	public string GetName
	{
		get
		{
			return this.UserName;
		}
	}
}
} // End of namespace CFR
