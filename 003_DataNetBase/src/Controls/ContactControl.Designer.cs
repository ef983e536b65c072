namespace DataNetBase.Controls
{
    public partial class ContactControl : System.Windows.Forms.UserControl
    {
        ///
        /// Required designer variable.
        ///
        private System.ComponentModel.IContainer components = null;

        ///
        /// Clean up any resources being used.
        ///
        /// true if managed resources should be disposed; otherwise, false.
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        ///
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        ///
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.FieldLabel = new System.Windows.Forms.Label();
            this.NameLabel = new System.Windows.Forms.Label();
            this.RemovePic = new System.Windows.Forms.PictureBox();
            this.ContactPic = new System.Windows.Forms.PictureBox();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.RemovePic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ContactPic)).BeginInit();
            this.SuspendLayout();
            // 
            // FieldLabel
            // 
            this.FieldLabel.AutoSize = true;
            this.FieldLabel.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(186)));
            this.FieldLabel.ForeColor = System.Drawing.Color.Gray;
            this.FieldLabel.Location = new System.Drawing.Point(57, 3);
            this.FieldLabel.Name = "FieldLabel";
            this.FieldLabel.Size = new System.Drawing.Size(41, 13);
            this.FieldLabel.TabIndex = 1;
            this.FieldLabel.Text = "[Field]";
            // 
            // NameLabel
            // 
            this.NameLabel.AutoEllipsis = true;
            this.NameLabel.AutoSize = true;
            this.NameLabel.Font = new System.Drawing.Font("Arial", 7.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(186)));
            this.NameLabel.Location = new System.Drawing.Point(57, 18);
            this.NameLabel.Name = "NameLabel";
            this.NameLabel.Size = new System.Drawing.Size(41, 13);
            this.NameLabel.TabIndex = 2;
            this.NameLabel.Text = "[Name]";
            this.NameLabel.MouseHover += new System.EventHandler(this.NameLabel_MouseHover);
            // 
            // RemovePic
            // 
            this.RemovePic.Image = global::DataNetBase.Properties.Resources.Remove;
            this.RemovePic.Location = new System.Drawing.Point(3, 6);
            this.RemovePic.Name = "RemovePic";
            this.RemovePic.Size = new System.Drawing.Size(21, 21);
            this.RemovePic.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.RemovePic.TabIndex = 3;
            this.RemovePic.TabStop = false;
            this.RemovePic.Click += new System.EventHandler(this.RemovePic_Click);
            // 
            // ContactPic
            // 
            this.ContactPic.Image = global::DataNetBase.Properties.Resources.user;
            this.ContactPic.Location = new System.Drawing.Point(30, 6);
            this.ContactPic.Name = "ContactPic";
            this.ContactPic.Size = new System.Drawing.Size(21, 21);
            this.ContactPic.TabIndex = 0;
            this.ContactPic.TabStop = false;
            // 
            // ContactControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.RemovePic);
            this.Controls.Add(this.NameLabel);
            this.Controls.Add(this.FieldLabel);
            this.Controls.Add(this.ContactPic);
            this.Name = "ContactControl";
            this.Size = new System.Drawing.Size(221, 33);
            ((System.ComponentModel.ISupportInitialize)(this.RemovePic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ContactPic)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.PictureBox ContactPic;
        private System.Windows.Forms.Label FieldLabel;
        private System.Windows.Forms.Label NameLabel;
        private System.Windows.Forms.PictureBox RemovePic;
        private System.Windows.Forms.ToolTip toolTip;
    }
}
