/*
 * Implements a modal dialog that asks for a free-text reason and returns it through GetReason
 * after an OK result. Typed characters are filtered as they are entered. The OK button closes the
 * dialog only when Validation.ValidateString accepts the whole text and it has at least 3
 * characters. The Cancel button is wired as the form's CancelButton, so pressing Esc also closes
 * the dialog with a Cancel result.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using AuxiliaryLibrary.Tools;

namespace CFR
{
class ReasonForm : Form
{
	// User interface -----------------------------------------------------------
	private System.ComponentModel.IContainer components;
	private Button FormCancelButton;
	private Button FormOKButton;
	private Label ReasonLabel;
	private TextBox ReasonTextBox;
	
	// Public methods -----------------------------------------------------------
	internal ReasonForm()
	{
		InitializeComponent();

		this.Icon = CFRSettingsFile.SoftwareIcon;
	}
	
	internal string GetReason()
	{
		return this.ReasonTextBox.Text;
	}
	
	private void ValidateKeyPress(object sender, KeyPressEventArgs e)
	{
		if(!Validation.ValidateKey((byte)e.KeyChar))
		{
			e.Handled = true;
			System.Windows.Forms.MessageBox.Show("Key (ASCII " + e.KeyChar + ") " + CFRSettingsFile.DatPassSettings.GetString("InvalidKeyForField"), CFRSettingsFile.ProductName);
		}
	}	
	
	private void FormOKButton_Click(object sender, EventArgs e)
	{
		if(!Validation.ValidateString(this.ReasonTextBox.Text))
		{
			return;
		}
		
		// For example, "ok" (2 characters) shows the message and keeps the dialog open, while
		// "fix" (3 characters) is accepted.
		if(this.ReasonTextBox.Text.Length < 3)
		{
			System.Windows.Forms.DialogResult DR
				= System.Windows.Forms.MessageBox.Show(CFRSettingsFile.DatPassSettings.GetString("PleaseEnterReasonLongerThan"), CFRSettingsFile.ProductName);
			return;
		}
		
		this.DialogResult = DialogResult.OK;
		Close();
	}
	
	// Windows Form Designer Code -----------------------------------------------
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
		System.ComponentModel.ComponentResourceManager resources 
			= new System.ComponentModel.ComponentResourceManager(typeof(ReasonForm));
		this.FormCancelButton = new System.Windows.Forms.Button();
		this.FormOKButton = new System.Windows.Forms.Button();
		this.ReasonLabel = new System.Windows.Forms.Label();
		this.ReasonTextBox = new System.Windows.Forms.TextBox();
		this.SuspendLayout();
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
		// ReasonLabel
		// 
		resources.ApplyResources(this.ReasonLabel, "ReasonLabel");
		this.ReasonLabel.Name = "ReasonLabel";
		// 
		// ReasonTextBox
		// 
		resources.ApplyResources(this.ReasonTextBox, "ReasonTextBox");
		this.ReasonTextBox.Name = "ReasonTextBox";
		this.ReasonTextBox.KeyPress += new KeyPressEventHandler(ValidateKeyPress);
		// 
		// ReasonForm
		// 
		this.AcceptButton = this.FormOKButton;
		resources.ApplyResources(this, "$this");
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.CancelButton = this.FormCancelButton;
		this.Controls.Add(this.ReasonTextBox);
		this.Controls.Add(this.ReasonLabel);
		this.Controls.Add(this.FormCancelButton);
		this.Controls.Add(this.FormOKButton);
		this.Name = "ReasonForm";
		this.ResumeLayout(false);
		this.PerformLayout();
	}
}
} // End of namespace CFR
