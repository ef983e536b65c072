/*
 * Shows a small borderless window centered on screen, with a logger identifier above a "Waiting
 * for connection..." message. SetID fills the identifier label with the serial number, a space and
 * the comment. The components container is disposed together with the form.
 */
using System;
using System.Windows.Forms;

using DorbeRio.Devices.SubTypes;
using DorbeRio.Settings;
using DataNetBase;

namespace DorbeRio.Forms
{
    public class WifiConnectForm : Form
    {
        private System.Windows.Forms.Label label2;
        private Label LoggerID;
        public string SerialNum;
        public string Comment;

        private System.ComponentModel.IContainer components;
        private Label WiFiConnectText;

        public WifiConnectForm()
        {
            InitializeComponent();
            this.FormBorderStyle = FormBorderStyle.None;
            this.CenterToScreen();
        }

        private void label1_Click(object sender, EventArgs e)
        {

        }

        private void InitializeComponent()
        {
            this.label2 = new System.Windows.Forms.Label();
            this.LoggerID = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(40, 39);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(123, 13);
            this.label2.TabIndex = 0;
            this.label2.Text = "Waiting for connection...";
            // 
            // LoggerID
            // 
            this.LoggerID.AutoSize = true;
            this.LoggerID.Location = new System.Drawing.Point(40, 15);
            this.LoggerID.Name = "LoggerID";
            this.LoggerID.Size = new System.Drawing.Size(25, 13);
            this.LoggerID.TabIndex = 1;
            this.LoggerID.Text = "123";
            // 
            // WifiConnectForm
            // 
            this.ClientSize = new System.Drawing.Size(245, 80);
            this.Controls.Add(this.LoggerID);
            this.Controls.Add(this.label2);
            this.Name = "WifiConnectForm";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        public void SetID(string _serial, string _comment)
        {
            SerialNum = _serial;
            Comment = _comment;
            // Replaces the placeholder "123" set in InitializeComponent.
            LoggerID.Text = SerialNum + (" ") + Comment;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
