namespace DataNetR3
{
    partial class DebugButtonInfoForm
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DebugButtonInfoForm));
            this.label1 = new System.Windows.Forms.Label();
            this.NameTextBox = new System.Windows.Forms.TextBox();
            this.OpCodeTextBox = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.ParametersTextBox = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.FormCancelButton = new System.Windows.Forms.Button();
            this.FormOKButton = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // NameTextBox
            // 
            resources.ApplyResources(this.NameTextBox, "NameTextBox");
            this.NameTextBox.Name = "NameTextBox";
            // 
            // OpCodeTextBox
            // 
            resources.ApplyResources(this.OpCodeTextBox, "OpCodeTextBox");
            this.OpCodeTextBox.Name = "OpCodeTextBox";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // ParametersTextBox
            // 
            resources.ApplyResources(this.ParametersTextBox, "ParametersTextBox");
            this.ParametersTextBox.Name = "ParametersTextBox";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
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
            this.FormOKButton.Click += new System.EventHandler(this.FormOKButton_Click);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // DebugButtonInfoForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label4);
            this.Controls.Add(this.FormCancelButton);
            this.Controls.Add(this.FormOKButton);
            this.Controls.Add(this.ParametersTextBox);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.OpCodeTextBox);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.NameTextBox);
            this.Controls.Add(this.label1);
            this.Name = "DebugButtonInfoForm";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox NameTextBox;
        private System.Windows.Forms.TextBox OpCodeTextBox;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox ParametersTextBox;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button FormCancelButton;
        private System.Windows.Forms.Button FormOKButton;
        private System.Windows.Forms.Label label4;
    }
}
