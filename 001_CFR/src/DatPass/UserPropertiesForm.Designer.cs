using System.Windows.Forms;
namespace DatPass {
    partial class UserPropertiesForm : Form
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserPropertiesForm));
            UserNameLabel = new System.Windows.Forms.Label();
            UserIDMinLengthLabel = new System.Windows.Forms.Label();
            PasswordMinLengthLabel = new System.Windows.Forms.Label();
            InactivityTimeoutLabel = new System.Windows.Forms.Label();
            PasswordExpirationTimeLabel = new System.Windows.Forms.Label();
            GroupLabel = new System.Windows.Forms.Label();
            groupBox1 = new System.Windows.Forms.GroupBox();
            InactivityTimeoutComboBox = new System.Windows.Forms.ComboBox();
            PasswordExpirationTimeTextBox = new System.Windows.Forms.TextBox();
            UserIDMinLengthTextBox = new System.Windows.Forms.TextBox();
            PasswordMinLengthTextBox = new System.Windows.Forms.TextBox();
            UserNameTextBox = new System.Windows.Forms.TextBox();
            GroupComboBox = new System.Windows.Forms.ComboBox();
            OKFormButton = new System.Windows.Forms.Button();
            CancelFormButton = new System.Windows.Forms.Button();
            groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // UserNameLabel
            // 
            resources.ApplyResources(UserNameLabel, "UserNameLabel");
            UserNameLabel.Name = "UserNameLabel";
            // 
            // UserIDMinLengthLabel
            // 
            resources.ApplyResources(UserIDMinLengthLabel, "UserIDMinLengthLabel");
            UserIDMinLengthLabel.Name = "UserIDMinLengthLabel";
            // 
            // PasswordMinLengthLabel
            // 
            resources.ApplyResources(PasswordMinLengthLabel, "PasswordMinLengthLabel");
            PasswordMinLengthLabel.Name = "PasswordMinLengthLabel";
            // 
            // InactivityTimeoutLabel
            // 
            resources.ApplyResources(InactivityTimeoutLabel, "InactivityTimeoutLabel");
            InactivityTimeoutLabel.Name = "InactivityTimeoutLabel";
            // 
            // PasswordExpirationTimeLabel
            // 
            resources.ApplyResources(PasswordExpirationTimeLabel, "PasswordExpirationTimeLabel");
            PasswordExpirationTimeLabel.Name = "PasswordExpirationTimeLabel";
            // 
            // GroupLabel
            // 
            resources.ApplyResources(GroupLabel, "GroupLabel");
            GroupLabel.Name = "GroupLabel";
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(InactivityTimeoutComboBox);
            groupBox1.Controls.Add(PasswordExpirationTimeTextBox);
            groupBox1.Controls.Add(UserIDMinLengthTextBox);
            groupBox1.Controls.Add(PasswordMinLengthTextBox);
            groupBox1.Controls.Add(PasswordExpirationTimeLabel);
            groupBox1.Controls.Add(UserIDMinLengthLabel);
            groupBox1.Controls.Add(PasswordMinLengthLabel);
            groupBox1.Controls.Add(InactivityTimeoutLabel);
            resources.ApplyResources(groupBox1, "groupBox1");
            groupBox1.Name = "groupBox1";
            groupBox1.TabStop = false;
            // 
            // InactivityTimeoutComboBox
            // 
            InactivityTimeoutComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            InactivityTimeoutComboBox.FormattingEnabled = true;
            InactivityTimeoutComboBox.Items.AddRange(new object[] { resources.GetString("InactivityTimeoutComboBox.Items"), resources.GetString("InactivityTimeoutComboBox.Items1"), resources.GetString("InactivityTimeoutComboBox.Items2"), resources.GetString("InactivityTimeoutComboBox.Items3"), resources.GetString("InactivityTimeoutComboBox.Items4") });
            resources.ApplyResources(InactivityTimeoutComboBox, "InactivityTimeoutComboBox");
            InactivityTimeoutComboBox.Name = "InactivityTimeoutComboBox";
            // 
            // PasswordExpirationTimeTextBox
            // 
            resources.ApplyResources(PasswordExpirationTimeTextBox, "PasswordExpirationTimeTextBox");
            PasswordExpirationTimeTextBox.Name = "PasswordExpirationTimeTextBox";
            PasswordExpirationTimeTextBox.Leave += new System.EventHandler(PasswordExpirationTimeTextBox_Leave);
            // 
            // UserIDMinLengthTextBox
            // 
            resources.ApplyResources(UserIDMinLengthTextBox, "UserIDMinLengthTextBox");
            UserIDMinLengthTextBox.Name = "UserIDMinLengthTextBox";
            UserIDMinLengthTextBox.Leave += new System.EventHandler(UserIDMinLengthTextBox_Leave);
            // 
            // PasswordMinLengthTextBox
            // 
            resources.ApplyResources(PasswordMinLengthTextBox, "PasswordMinLengthTextBox");
            PasswordMinLengthTextBox.Name = "PasswordMinLengthTextBox";
            PasswordMinLengthTextBox.Leave += new System.EventHandler(PasswordMinLengthTextBox_Leave);
            // 
            // UserNameTextBox
            // 
            resources.ApplyResources(UserNameTextBox, "UserNameTextBox");
            UserNameTextBox.Name = "UserNameTextBox";
            UserNameTextBox.Leave += new System.EventHandler(UserNameTextBox_Leave);
            // 
            // GroupComboBox
            // 
            GroupComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            GroupComboBox.FormattingEnabled = true;
            resources.ApplyResources(GroupComboBox, "GroupComboBox");
            GroupComboBox.Name = "GroupComboBox";
            // 
            // OKFormButton
            // 
            resources.ApplyResources(OKFormButton, "OKFormButton");
            OKFormButton.Name = "OKFormButton";
            OKFormButton.UseVisualStyleBackColor = true;
            OKFormButton.Click += new System.EventHandler(OKFormButton_Click);
            // 
            // CancelFormButton
            // 
            resources.ApplyResources(CancelFormButton, "CancelFormButton");
            CancelFormButton.Name = "CancelFormButton";
            CancelFormButton.UseVisualStyleBackColor = true;
            CancelFormButton.Click += new System.EventHandler(CancelFormButton_Click);
            // 
            // UserPropertiesForm
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(CancelFormButton);
            Controls.Add(OKFormButton);
            Controls.Add(GroupComboBox);
            Controls.Add(UserNameTextBox);
            Controls.Add(groupBox1);
            Controls.Add(GroupLabel);
            Controls.Add(UserNameLabel);
            Name = "UserPropertiesForm";
            Load += new System.EventHandler(UserPropertiesForm_Load);
            FormClosing += new System.Windows.Forms.FormClosingEventHandler(UserPropertiesForm_FormClosing);
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private Label UserNameLabel;
        private Label UserIDMinLengthLabel;
        private Label PasswordMinLengthLabel;
        private Label InactivityTimeoutLabel;
        private Label PasswordExpirationTimeLabel;
        private Label GroupLabel;
        private GroupBox groupBox1;
        private TextBox PasswordMinLengthTextBox;
        private TextBox UserNameTextBox;
        private ComboBox GroupComboBox;
        private TextBox PasswordExpirationTimeTextBox;
        private TextBox UserIDMinLengthTextBox;
        private ComboBox InactivityTimeoutComboBox;
        private Button OKFormButton;
        private Button CancelFormButton;
    }
} //end namespace
