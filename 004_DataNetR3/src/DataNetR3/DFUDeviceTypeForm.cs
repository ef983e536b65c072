/*
 * Asks the user for the type of an unidentified device in recovery mode, using a combo box whose
 * first entry is a placeholder. Choosing an entry stores its index in deviceSelection, shows the
 * matching picture and enables the recover button. That button's DialogResult is OK and the cancel
 * button's is Cancel, so a modal caller can read the result and deviceSelection once the dialog
 * closes.
 */
namespace DataNetR3  
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using System.ComponentModel;
    using DataNetBase.Properties;

    public class DFUDeviceTypeForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Holds the index of the chosen entry: 0 is the placeholder, and 1 to 3 follow the order
        /// in which the constructor adds the items.
        /// </summary>
        public int deviceSelection;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.ComboBox deviceTypesCombo;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.PictureBox pictureBox1;

        // Constructor
        // -----------

        public DFUDeviceTypeForm()
        {
            this.InitializeComponent();

            this.Icon = SettingsFile.BaseSettings.GetIcon();

            this.deviceTypesCombo.Items.Add("Select Device");
            this.deviceTypesCombo.Items.Add("Microlite III");
            this.deviceTypesCombo.Items.Add("Microlog PRO");
            this.deviceTypesCombo.Items.Add("MicroAir WiFi");

            // Moving from -1 to index 0 raises comboBox1_SelectedIndexChanged, which disables the
            // button and clears the picture; the next line disables the button as well.
            this.deviceTypesCombo.SelectedIndex = 0;
            this.button1.Enabled = false;
        }

        #region Dispose

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Designer code

        private void InitializeComponent()
        {
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.deviceTypesCombo = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // button1
            // 
            this.button1.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button1.Location = new System.Drawing.Point(54, 125);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(109, 23);
            this.button1.TabIndex = 0;
            this.button1.Text = "Recover Firmware";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // button2
            // 
            this.button2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button2.Location = new System.Drawing.Point(185, 125);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(109, 23);
            this.button2.TabIndex = 1;
            this.button2.Text = "Cancel";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // deviceTypesCombo
            // 
            this.deviceTypesCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.deviceTypesCombo.FormattingEnabled = true;
            this.deviceTypesCombo.Location = new System.Drawing.Point(28, 60);
            this.deviceTypesCombo.Name = "deviceTypesCombo";
            this.deviceTypesCombo.Size = new System.Drawing.Size(168, 21);
            this.deviceTypesCombo.TabIndex = 2;
            this.deviceTypesCombo.SelectedIndexChanged += new System.EventHandler(this.comboBox1_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(28, 13);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(262, 44);
            this.label2.TabIndex = 4;
            this.label2.Text = "An unknown device in recovery mode was detected. Please select its type.";
            this.label2.Click += new System.EventHandler(this.label2_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Location = new System.Drawing.Point(231, 50);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(48, 48);
            this.pictureBox1.TabIndex = 5;
            this.pictureBox1.TabStop = false;
            // 
            // DFUDeviceTypeForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(348, 170);
            this.ControlBox = false;
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.deviceTypesCombo);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "DFUDeviceTypeForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Select Device";
            this.Load += new System.EventHandler(this.DFUDeviceTypeForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        // Event handler
        // -------------

        private void DFUDeviceTypeForm_Load(object sender, System.EventArgs e)
        {
        }

        private void button1_Click(object sender, System.EventArgs e)
        {
        }

        private void comboBox1_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            deviceSelection = this.deviceTypesCombo.SelectedIndex;

            switch (deviceSelection)
            {
                // The placeholder cannot be confirmed, so the recover button stays disabled and no
                // picture is shown.
                case 0:
                    this.button1.Enabled = false;
                    pictureBox1.Image = null;
                    break;

                case 1:
                    this.button1.Enabled = true;
                    pictureBox1.Image = DataNetBase.Properties.Resources.MicroLite;
                    break;

                case 2:
                    this.button1.Enabled = true;
                    this.pictureBox1.Image = DataNetBase.Properties.Resources.MicroLog;
                    break;

                case 3:
                    this.button1.Enabled = true;
                    this.pictureBox1.Image = DataNetBase.Properties.Resources.MicroAir;
                    break;

                // Any other index, such as -1 when nothing is selected, leaves the button and the
                // picture as they were.
                default:
                    break;
            }
        }

        private void button2_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        private void label1_Click(object sender, System.EventArgs e)
        {
        
        }

        private void label2_Click(object sender, System.EventArgs e)
        {
        
        }
    }
}
