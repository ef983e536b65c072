using System.Windows.Forms;
using System.Drawing;

using wclBluetooth;

namespace DorbeRio.Forms.Common.Setup
{
    partial class Communication
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
		private System.Windows.Forms.RadioButton WIFIRadioButton;
        private System.Windows.Forms.RadioButton BluetoothRadioButton;
        private System.Windows.Forms.GroupBox WIFIGroup;
        private System.Windows.Forms.Label PasswordLabel;
        private System.Windows.Forms.Label NetworkLabel;
        private System.Windows.Forms.TextBox PortTextBox;
        private System.Windows.Forms.TextBox IPTextBox;
        private System.Windows.Forms.TextBox PasswordTextBox;
        private System.Windows.Forms.TextBox NetworkTextBox;
        private System.Windows.Forms.Label PortLabel;
        private System.Windows.Forms.Label IPLabel;
        private System.Windows.Forms.Label commSelectLabel;

        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.WIFIRadioButton = new System.Windows.Forms.RadioButton();
            this.BluetoothRadioButton = new System.Windows.Forms.RadioButton();
            this.WIFIGroup = new System.Windows.Forms.GroupBox();
            this.PortTextBox = new System.Windows.Forms.TextBox();
            this.IPTextBox = new System.Windows.Forms.TextBox();
            this.PasswordTextBox = new System.Windows.Forms.TextBox();
            this.NetworkTextBox = new System.Windows.Forms.TextBox();
            this.PortLabel = new System.Windows.Forms.Label();
            this.IPLabel = new System.Windows.Forms.Label();
            this.PasswordLabel = new System.Windows.Forms.Label();
            this.NetworkLabel = new System.Windows.Forms.Label();
            this.commSelectLabel = new System.Windows.Forms.Label();
            this.WIFIGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // WIFIRadioButton
            // 
            this.WIFIRadioButton.AutoSize = true;
            this.WIFIRadioButton.Location = new System.Drawing.Point(51, 45);
            this.WIFIRadioButton.Name = "WIFIRadioButton";
            this.WIFIRadioButton.Size = new System.Drawing.Size(46, 17);
            this.WIFIRadioButton.TabIndex = 0;
            this.WIFIRadioButton.TabStop = true;
            this.WIFIRadioButton.Text = "WiFi";
            this.WIFIRadioButton.UseVisualStyleBackColor = true;
            this.WIFIRadioButton.Click += new System.EventHandler(this.WIFIRadioButton_Click);
            // 
            // BluetoothRadioButton
            // 
            this.BluetoothRadioButton.AutoSize = true;
            this.BluetoothRadioButton.Location = new System.Drawing.Point(51, 247);
            this.BluetoothRadioButton.Name = "BluetoothRadioButton";
            this.BluetoothRadioButton.Size = new System.Drawing.Size(70, 17);
            this.BluetoothRadioButton.TabIndex = 1;
            this.BluetoothRadioButton.TabStop = true;
            this.BluetoothRadioButton.Text = "Bluetooth";
            this.BluetoothRadioButton.UseVisualStyleBackColor = true;
            this.BluetoothRadioButton.Click += new System.EventHandler(this.BluetoothRadioButton_Click);
            // 
            // WIFIGroup
            // 
            this.WIFIGroup.Controls.Add(this.PortTextBox);
            this.WIFIGroup.Controls.Add(this.IPTextBox);
            this.WIFIGroup.Controls.Add(this.PasswordTextBox);
            this.WIFIGroup.Controls.Add(this.NetworkTextBox);
            this.WIFIGroup.Controls.Add(this.PortLabel);
            this.WIFIGroup.Controls.Add(this.IPLabel);
            this.WIFIGroup.Controls.Add(this.PasswordLabel);
            this.WIFIGroup.Controls.Add(this.NetworkLabel);
            this.WIFIGroup.Location = new System.Drawing.Point(65, 68);
            this.WIFIGroup.Name = "WIFIGroup";
            this.WIFIGroup.Size = new System.Drawing.Size(290, 150);
            this.WIFIGroup.TabIndex = 2;
            this.WIFIGroup.TabStop = false;
            // 
            // PortTextBox
            // 
            this.PortTextBox.Location = new System.Drawing.Point(91, 107);
            this.PortTextBox.Name = "PortTextBox";
            this.PortTextBox.Size = new System.Drawing.Size(169, 20);
            this.PortTextBox.TabIndex = 7;
            this.PortTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.PortTextBox_Validating);
            // 
            // IPTextBox
            // 
            this.IPTextBox.Location = new System.Drawing.Point(91, 80);
            this.IPTextBox.Name = "IPTextBox";
            this.IPTextBox.Size = new System.Drawing.Size(169, 20);
            this.IPTextBox.TabIndex = 6;
            this.IPTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.IPTextBox_Validating);
            this.IPTextBox.Validated += new System.EventHandler(this.IPTextBox_Validated);
            // 
            // PasswordTextBox
            // 
            this.PasswordTextBox.Location = new System.Drawing.Point(91, 54);
            this.PasswordTextBox.Name = "PasswordTextBox";
            this.PasswordTextBox.PasswordChar = '*';
            this.PasswordTextBox.Size = new System.Drawing.Size(169, 20);
            this.PasswordTextBox.TabIndex = 5;
            // 
            // NetworkTextBox
            // 
            this.NetworkTextBox.Location = new System.Drawing.Point(91, 28);
            this.NetworkTextBox.MaxLength = 32;
            this.NetworkTextBox.Name = "NetworkTextBox";
            this.NetworkTextBox.Size = new System.Drawing.Size(169, 20);
            this.NetworkTextBox.TabIndex = 4;
            // 
            // PortLabel
            // 
            this.PortLabel.AutoSize = true;
            this.PortLabel.Location = new System.Drawing.Point(6, 110);
            this.PortLabel.Name = "PortLabel";
            this.PortLabel.Size = new System.Drawing.Size(26, 13);
            this.PortLabel.TabIndex = 3;
            this.PortLabel.Text = "Port";
            // 
            // IPLabel
            // 
            this.IPLabel.AutoSize = true;
            this.IPLabel.Location = new System.Drawing.Point(6, 83);
            this.IPLabel.Name = "IPLabel";
            this.IPLabel.Size = new System.Drawing.Size(58, 13);
            this.IPLabel.TabIndex = 2;
            this.IPLabel.Text = "IP Address";
            // 
            // PasswordLabel
            // 
            this.PasswordLabel.AutoSize = true;
            this.PasswordLabel.Location = new System.Drawing.Point(6, 57);
            this.PasswordLabel.Name = "PasswordLabel";
            this.PasswordLabel.Size = new System.Drawing.Size(53, 13);
            this.PasswordLabel.TabIndex = 1;
            this.PasswordLabel.Text = "Password";
            // 
            // NetworkLabel
            // 
            this.NetworkLabel.AutoSize = true;
            this.NetworkLabel.Location = new System.Drawing.Point(6, 31);
            this.NetworkLabel.Name = "NetworkLabel";
            this.NetworkLabel.Size = new System.Drawing.Size(78, 13);
            this.NetworkLabel.TabIndex = 0;
            this.NetworkLabel.Text = "Network Name";
            // 
            // commSelectLabel
            // 
            this.commSelectLabel.AutoSize = true;
            this.commSelectLabel.Location = new System.Drawing.Point(27, 16);
            this.commSelectLabel.Name = "commSelectLabel";
            this.commSelectLabel.Size = new System.Drawing.Size(121, 13);
            this.commSelectLabel.TabIndex = 3;
            this.commSelectLabel.Text = "Select Connection Type";
            // 
            // Communication
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.commSelectLabel);
            this.Controls.Add(this.WIFIGroup);
            this.Controls.Add(this.BluetoothRadioButton);
            this.Controls.Add(this.WIFIRadioButton);
            this.Name = "Communication";
            this.Size = new System.Drawing.Size(440, 358);
            this.WIFIGroup.ResumeLayout(false);
            this.WIFIGroup.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
