namespace DorbeRio.Forms.Common.Setup
{
    using System.Windows.Forms;
    using static OpCodes.Generic.Setup;

    public partial class Display
    {
        protected System.Windows.Forms.GroupBox LEDConfigurationGroup;
        protected System.Windows.Forms.CheckBox LEDInternalHumidityAlarm;
        protected System.Windows.Forms.CheckBox LEDExternalSensorAlarm;
        protected System.Windows.Forms.CheckBox LEDNormalized;
        protected System.Windows.Forms.CheckBox LEDInternalTemperatureAlarm;
        protected System.Windows.Forms.GroupBox LCDConfigurationGroup;
        protected System.Windows.Forms.Label label1;
        protected System.Windows.Forms.ComboBox LCDComboBox;

        #region Windows Form Designer

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Display));
            this.LEDConfigurationGroup = new System.Windows.Forms.GroupBox();
            this.LEDInternalHumidityAlarm = new System.Windows.Forms.CheckBox();
            this.LEDExternalSensorAlarm = new System.Windows.Forms.CheckBox();
            this.LEDNormalized = new System.Windows.Forms.CheckBox();
            this.LEDInternalTemperatureAlarm = new System.Windows.Forms.CheckBox();
            this.LCDConfigurationGroup = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.LCDComboBox = new System.Windows.Forms.ComboBox();
            this.LEDConfigurationGroup.SuspendLayout();
            this.LCDConfigurationGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // LEDConfigurationGroup
            // 
            this.LEDConfigurationGroup.Controls.Add(this.LEDInternalHumidityAlarm);
            this.LEDConfigurationGroup.Controls.Add(this.LEDExternalSensorAlarm);
            this.LEDConfigurationGroup.Controls.Add(this.LEDNormalized);
            this.LEDConfigurationGroup.Controls.Add(this.LEDInternalTemperatureAlarm);
            resources.ApplyResources(this.LEDConfigurationGroup, "LEDConfigurationGroup");
            this.LEDConfigurationGroup.Name = "LEDConfigurationGroup";
            this.LEDConfigurationGroup.TabStop = false;
            // 
            // LEDInternalHumidityAlarm
            // 
            resources.ApplyResources(this.LEDInternalHumidityAlarm, "LEDInternalHumidityAlarm");
            this.LEDInternalHumidityAlarm.Name = "LEDInternalHumidityAlarm";
            this.LEDInternalHumidityAlarm.UseVisualStyleBackColor = true;
            // 
            // LEDExternalSensorAlarm
            // 
            resources.ApplyResources(this.LEDExternalSensorAlarm, "LEDExternalSensorAlarm");
            this.LEDExternalSensorAlarm.Name = "LEDExternalSensorAlarm";
            this.LEDExternalSensorAlarm.UseVisualStyleBackColor = true;
            // 
            // LEDNormalized
            // 
            resources.ApplyResources(this.LEDNormalized, "LEDNormalized");
            this.LEDNormalized.Name = "LEDNormalized";
            this.LEDNormalized.UseVisualStyleBackColor = true;
            // 
            // LEDInternalTemperatureAlarm
            // 
            resources.ApplyResources(this.LEDInternalTemperatureAlarm, "LEDInternalTemperatureAlarm");
            this.LEDInternalTemperatureAlarm.Name = "LEDInternalTemperatureAlarm";
            this.LEDInternalTemperatureAlarm.UseVisualStyleBackColor = true;
            // 
            // LCDConfigurationGroup
            // 
            this.LCDConfigurationGroup.Controls.Add(this.label1);
            this.LCDConfigurationGroup.Controls.Add(this.LCDComboBox);
            resources.ApplyResources(this.LCDConfigurationGroup, "LCDConfigurationGroup");
            this.LCDConfigurationGroup.Name = "LCDConfigurationGroup";
            this.LCDConfigurationGroup.TabStop = false;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // LCDComboBox
            // 
            this.LCDComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.LCDComboBox.FormattingEnabled = true;
            this.LCDComboBox.Items.AddRange(new object[] {
            resources.GetString("LCDComboBox.Items"),
            resources.GetString("LCDComboBox.Items1"),
            resources.GetString("LCDComboBox.Items2"),
            resources.GetString("LCDComboBox.Items3")});
            resources.ApplyResources(this.LCDComboBox, "LCDComboBox");
            this.LCDComboBox.Name = "LCDComboBox";
            // 
            // Display
            // 
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.LEDConfigurationGroup);
            this.Controls.Add(this.LCDConfigurationGroup);
            this.Name = "Display";
            this.LEDConfigurationGroup.ResumeLayout(false);
            this.LEDConfigurationGroup.PerformLayout();
            this.LCDConfigurationGroup.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private enum LCDOptionsEnum
        {
            AlwaysOn,
            OnFor30s,
            OnFor60s,
            OnFor120s,
        }

        private static readonly string[] LCDOptions = new string[]
                                                    {
                                                        DataNetBase.Settings.SettingsFile.BaseSettings.GetString("MSG1370"),
                                                        DataNetBase.Settings.SettingsFile.BaseSettings.GetString("MSG1371"),
                                                        DataNetBase.Settings.SettingsFile.BaseSettings.GetString("MSG1372"),
                                                        DataNetBase.Settings.SettingsFile.BaseSettings.GetString("MSG1373")
                                                    };


        public bool LEDInternalHumidityAlarmChecked
        {
            get
            {
                return this.LEDInternalHumidityAlarm.Checked;
            }
            set
            {
                this.LEDInternalHumidityAlarm.Checked = value;
            }
        }

        public bool LEDExternalSensorAlarmChecked
        {
            get
            {
                return this.LEDExternalSensorAlarm.Checked;
            }
            set
            {
                this.LEDExternalSensorAlarm.Checked = value;
            }
        }

        public bool LEDNormalizedChecked
        {
            get
            {
                return this.LEDNormalized.Checked;
            }
            set
            {
                this.LEDNormalized.Checked = value;
            }
        }

        public bool LEDInternalTemperatureAlarmChecked
        {
            get
            {
                return this.LEDInternalTemperatureAlarm.Checked;
            }
            set
            {
                this.LEDInternalTemperatureAlarm.Checked = value;
            }
        }

        public bool AlwaysOnChecked
        {
            get
            {
                return this.LCDComboBox.SelectedIndex == (int)LCDOptionsEnum.AlwaysOn;
            }
            set
            {
                if (value) this.LCDComboBox.SelectedIndex = (int)LCDOptionsEnum.AlwaysOn;
            }
        }

        public bool OnFor30sChecked
        {
            get
            {
                return this.LCDComboBox.SelectedIndex == (int)LCDOptionsEnum.OnFor30s;
            }
            set
            {
                if (value) this.LCDComboBox.SelectedIndex = (int)LCDOptionsEnum.OnFor30s;

            }
        }

        public bool OnFor60sChecked
        {
            get
            {
                return this.LCDComboBox.SelectedIndex == (int)LCDOptionsEnum.OnFor60s;
            }
            set
            {
                if (value) this.LCDComboBox.SelectedIndex = (int)LCDOptionsEnum.OnFor60s;
            }
        }

        public bool OnFor120sChecked
        {
            get
            {
                return this.LCDComboBox.SelectedIndex == (int)LCDOptionsEnum.OnFor120s;
            }
            set
            {
                if (value) this.LCDComboBox.SelectedIndex = (int)LCDOptionsEnum.OnFor120s;
            }
        }

    }
}
