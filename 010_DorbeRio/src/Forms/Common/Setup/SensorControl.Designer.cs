namespace DorbeRio.Forms.Common.Setup
{
    using System.Windows.Forms;

    public partial class SensorControl : System.Windows.Forms.UserControl
    {
        /// <summary> 
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary> 
        /// Nettoyage des ressources utilisées.
        /// </summary>
        /// <param name="disposing">true si les ressources managées doivent être supprimées ; sinon, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur de composants

        /// <summary> 
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SensorControl));
            this.SensorName = new System.Windows.Forms.CheckBox();
            this.UnitsLabel = new System.Windows.Forms.Label();
            this.AlarmHighBox = new System.Windows.Forms.TextBox();
            this.AlarmLowBox = new System.Windows.Forms.TextBox();
            this.SensorTypeComboBox = new System.Windows.Forms.ComboBox();
            this.AlarmCheckBox = new System.Windows.Forms.CheckBox();
            this.AlarmPanel = new System.Windows.Forms.Panel();
            this.AlarmUnitLabel = new System.Windows.Forms.Label();
            this.hyphenLabel = new System.Windows.Forms.Label();
            this.ToolTipInfo = new System.Windows.Forms.ToolTip(this.components);
            this.SingleSensorTextBox = new System.Windows.Forms.TextBox();
            this.AlarmPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // SensorName
            // 
            resources.ApplyResources(this.SensorName, "SensorName");
            this.SensorName.Name = "SensorName";
            this.SensorName.UseVisualStyleBackColor = true;
            this.SensorName.CheckedChanged += new System.EventHandler(this.SensorName_CheckedChanged);
            // 
            // UnitsLabel
            // 
            resources.ApplyResources(this.UnitsLabel, "UnitsLabel");
            this.UnitsLabel.ForeColor = System.Drawing.Color.Gray;
            this.UnitsLabel.Name = "UnitsLabel";
            // 
            // AlarmHighBox
            // 
            resources.ApplyResources(this.AlarmHighBox, "AlarmHighBox");
            this.AlarmHighBox.Name = "AlarmHighBox";
            this.AlarmHighBox.Leave += new System.EventHandler(this.AlarmHighBox_Leave);
            this.AlarmHighBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.AlarmBox_KeyPress);
            // 
            // AlarmLowBox
            // 
            resources.ApplyResources(this.AlarmLowBox, "AlarmLowBox");
            this.AlarmLowBox.Name = "AlarmLowBox";
            this.AlarmLowBox.Leave += new System.EventHandler(this.AlarmLowBox_Leave);
            this.AlarmLowBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.AlarmBox_KeyPress);
            // 
            // SensorTypeComboBox
            // 
            this.SensorTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.SensorTypeComboBox, "SensorTypeComboBox");
            this.SensorTypeComboBox.FormattingEnabled = true;
            this.SensorTypeComboBox.Name = "SensorTypeComboBox";
            this.SensorTypeComboBox.SelectedIndexChanged += new System.EventHandler(this.SensorTypeComboBox_SelectedIndexChanged);
            // 
            // AlarmCheckBox
            // 
            resources.ApplyResources(this.AlarmCheckBox, "AlarmCheckBox");
            this.AlarmCheckBox.Name = "AlarmCheckBox";
            this.AlarmCheckBox.UseVisualStyleBackColor = true;
            this.AlarmCheckBox.CheckedChanged += new System.EventHandler(this.AlarmCheckBox_CheckedChanged);
            // 
            // AlarmPanel
            // 
            this.AlarmPanel.Controls.Add(this.AlarmUnitLabel);
            this.AlarmPanel.Controls.Add(this.hyphenLabel);
            this.AlarmPanel.Controls.Add(this.AlarmLowBox);
            this.AlarmPanel.Controls.Add(this.AlarmHighBox);
            resources.ApplyResources(this.AlarmPanel, "AlarmPanel");
            this.AlarmPanel.Name = "AlarmPanel";
            // 
            // AlarmUnitLabel
            // 
            resources.ApplyResources(this.AlarmUnitLabel, "AlarmUnitLabel");
            this.AlarmUnitLabel.ForeColor = System.Drawing.Color.Gray;
            this.AlarmUnitLabel.Name = "AlarmUnitLabel";
            // 
            // hyphenLabel
            // 
            resources.ApplyResources(this.hyphenLabel, "hyphenLabel");
            this.hyphenLabel.Name = "hyphenLabel";
            // 
            // SingleSensorTextBox
            // 
            this.SingleSensorTextBox.BackColor = System.Drawing.Color.White;
            this.SingleSensorTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.SingleSensorTextBox, "SingleSensorTextBox");
            this.SingleSensorTextBox.Name = "SingleSensorTextBox";
            this.SingleSensorTextBox.ReadOnly = true;
            // 
            // SensorControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.SingleSensorTextBox);
            this.Controls.Add(this.AlarmPanel);
            this.Controls.Add(this.AlarmCheckBox);
            this.Controls.Add(this.SensorTypeComboBox);
            this.Controls.Add(this.UnitsLabel);
            this.Controls.Add(this.SensorName);
            this.Name = "SensorControl";
            this.Load += new System.EventHandler(this.SensorControl_Load);
            this.AlarmPanel.ResumeLayout(false);
            this.AlarmPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.CheckBox SensorName;
        private System.Windows.Forms.Label UnitsLabel;
        private System.Windows.Forms.TextBox AlarmHighBox;
        private System.Windows.Forms.TextBox AlarmLowBox;
        private System.Windows.Forms.ComboBox SensorTypeComboBox;
        private System.Windows.Forms.CheckBox AlarmCheckBox;
        private System.Windows.Forms.Panel AlarmPanel;
        private System.Windows.Forms.ToolTip ToolTipInfo;
        private System.Windows.Forms.Label AlarmUnitLabel;
        private System.Windows.Forms.Label hyphenLabel;
        private System.Windows.Forms.TextBox SingleSensorTextBox;
    }
}
