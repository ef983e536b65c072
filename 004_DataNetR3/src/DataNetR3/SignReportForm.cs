/*
 * Modal dialog that collects a comment for signing a report. Keys typed into the comment box are
 * filtered, and Enter acts as the OK button. The caller reads the text through GetComment once the
 * dialog returns OK.
 */
using AuxiliaryLibrary.Tools;
using DataNetBase.Forms;
using System;
using System.Windows.Forms;

namespace DataNetR3
{
    public class SignReportForm : CustomForm
    {
        private System.ComponentModel.IContainer components;
        private Label MessageLabel;
        private Button CancelBtn;
        private Button OKButton;
        private Label CommentLabel;
        private TextBox CommentTextBox;

        public SignReportForm()
        {
            InitializeComponent();
            Icon = SettingsFile.BaseSettings.GetIcon();
            ApplyCustomForm(this);
        }

        /// <summary>
        /// Enter is swallowed and forwarded to the OK button's click. Any other key that the
        /// validator rejects is suppressed and reported in a message naming the character.
        /// </summary>
        private void CommentTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)Keys.Return)
            {
                e.Handled = true;
                OKButton.PerformClick();
            }
            else if (!Validation.ValidateKey((byte)e.KeyChar))
            {
                e.Handled = true;
                MessageBox.Show("'" + e.KeyChar + "': " + SettingsFile.BaseSettings.GetString("MSG414"), SettingsFile.BaseSettings.ProductName);
            }
        }

        /// <summary>
        /// The whole text is checked again here because pasted text does not pass through the key
        /// filter. Only text that passes sets DialogResult to OK.
        /// </summary>
        private void OKButton_Click(object sender, EventArgs e)
        {
            if (!Validation.ValidateString(CommentTextBox.Text))
                return;
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Returns the raw text box contents, so callers should read it after the dialog has
        /// returned OK.
        /// </summary>
        public string GetComment() => CommentTextBox.Text;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SignReportForm));
            MessageLabel = new Label();
            CancelBtn = new Button();
            OKButton = new Button();
            CommentLabel = new Label();
            CommentTextBox = new TextBox();
            SuspendLayout();
            resources.ApplyResources(MessageLabel, "MessageLabel");
            MessageLabel.Name = "MessageLabel";
            CancelBtn.DialogResult = DialogResult.Cancel;
            resources.ApplyResources(CancelBtn, "CancelBtn");
            CancelBtn.Name = "CancelBtn";
            CancelBtn.UseVisualStyleBackColor = true;
            OKButton.DialogResult = DialogResult.Cancel;
            resources.ApplyResources(OKButton, "OKButton");
            OKButton.Name = "OKButton";
            OKButton.UseVisualStyleBackColor = true;
            OKButton.Click += new EventHandler(OKButton_Click);
            resources.ApplyResources(CommentLabel, "CommentLabel");
            CommentLabel.Name = "CommentLabel";
            resources.ApplyResources(CommentTextBox, "CommentTextBox");
            CommentTextBox.Name = "CommentTextBox";
            CommentTextBox.KeyPress += new KeyPressEventHandler(CommentTextBox_KeyPress);
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(CommentTextBox);
            Controls.Add(CommentLabel);
            Controls.Add(OKButton);
            Controls.Add(CancelBtn);
            Controls.Add(MessageLabel);
            Name = "SignReportForm";
            ShowInTaskbar = false;
            Controls.SetChildIndex(MessageLabel, 0);
            Controls.SetChildIndex(CancelBtn, 0);
            Controls.SetChildIndex(OKButton, 0);
            Controls.SetChildIndex(CommentLabel, 0);
            Controls.SetChildIndex(CommentTextBox, 0);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
