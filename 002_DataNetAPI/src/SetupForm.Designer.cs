namespace DataNetAPI
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Security.Cryptography;
    using AuxiliaryLibrary;

    /// <summary>
    /// Setup form class
    /// </summary>
    internal partial class SetupForm : Form
    {
        
        /// <summary>
        /// Initializes the graphical interface
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SetupForm));
            this.CommentLabel = new System.Windows.Forms.Label();
            this.CommentTextBox = new System.Windows.Forms.TextBox();
            this.TemperatureCheckBox = new System.Windows.Forms.CheckBox();
            this.HumidityCheckBox = new System.Windows.Forms.CheckBox();
            this.External1ComboBox = new System.Windows.Forms.ComboBox();
            this.External2ComboBox = new System.Windows.Forms.ComboBox();
            this.External3ComboBox = new System.Windows.Forms.ComboBox();
            this.External4ComboBox = new System.Windows.Forms.ComboBox();
            this.FirmwareVersionLabel = new System.Windows.Forms.Label();
            this.VersionTextBox = new System.Windows.Forms.TextBox();
            this.BatteryLabel = new System.Windows.Forms.Label();
            this.HighAlarmLabel = new System.Windows.Forms.Label();
            this.LowAlarmLabel = new System.Windows.Forms.Label();
            this.SendSetupButton = new System.Windows.Forms.Button();
            this.TimeBetweenSamplesDateTimePicker = new System.Windows.Forms.DateTimePicker();
            this.TimeBetweenSamplesLabel = new System.Windows.Forms.Label();
            this.TimeBetweenTransmissionsLabel = new System.Windows.Forms.Label();
            this.CelsiusRadioButton = new System.Windows.Forms.RadioButton();
            this.FahrenheitRadioButton = new System.Windows.Forms.RadioButton();
            this.TemperatureUnitsLabel = new System.Windows.Forms.Label();
            this.External1CheckBox = new System.Windows.Forms.CheckBox();
            this.External2CheckBox = new System.Windows.Forms.CheckBox();
            this.External3CheckBox = new System.Windows.Forms.CheckBox();
            this.External4CheckBox = new System.Windows.Forms.CheckBox();
            this.TemperatureLowAlarmTextBox = new System.Windows.Forms.TextBox();
            this.HumidityLowAlarmTextBox = new System.Windows.Forms.TextBox();
            this.External2LowAlarmTextBox = new System.Windows.Forms.TextBox();
            this.External3LowAlarmTextBox = new System.Windows.Forms.TextBox();
            this.External4LowAlarmTextBox = new System.Windows.Forms.TextBox();
            this.External1LowAlarmTextBox = new System.Windows.Forms.TextBox();
            this.External1HighAlarmTextBox = new System.Windows.Forms.TextBox();
            this.External4HighAlarmTextBox = new System.Windows.Forms.TextBox();
            this.External3HighAlarmTextBox = new System.Windows.Forms.TextBox();
            this.External2HighAlarmTextBox = new System.Windows.Forms.TextBox();
            this.HumidityHighAlarmTextBox = new System.Windows.Forms.TextBox();
            this.TemperatureHighAlarmTextBox = new System.Windows.Forms.TextBox();
            this.TimeBetweenTransmissionsComboBox = new System.Windows.Forms.ComboBox();
            this.CloseButton = new System.Windows.Forms.Button();
            this.External1NameTextBox = new System.Windows.Forms.TextBox();
            this.External2NameTextBox = new System.Windows.Forms.TextBox();
            this.External3NameTextBox = new System.Windows.Forms.TextBox();
            this.External4NameTextBox = new System.Windows.Forms.TextBox();
            this.ReceptionLabel = new System.Windows.Forms.Label();
            this.SendSetupAndRunButton = new System.Windows.Forms.Button();
            this.SetupTabControl = new System.Windows.Forms.TabControl();
            this.DeviceListPage = new System.Windows.Forms.TabPage();
            this.DeviceGridView = new System.Windows.Forms.DataGridView();
            this.SerialNumberColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CommentColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DeviceSetupPage = new System.Windows.Forms.TabPage();
            this.CommentOnLCD = new System.Windows.Forms.Label();
            this.TransmissionsIntervalLabel = new System.Windows.Forms.Label();
            this.AntiTamperModeCheckBox = new System.Windows.Forms.CheckBox();
            this.CyclicCheckBox = new System.Windows.Forms.CheckBox();
            this.ExternalCurrentNameTextBox = new System.Windows.Forms.TextBox();
            this.ExternalCurrentComboBox = new System.Windows.Forms.ComboBox();
            this.ExternalCurrentCheckBox = new System.Windows.Forms.CheckBox();
            this.ExternalNTC10KCheckBox = new System.Windows.Forms.CheckBox();
            this.CommentOnLCDLabel = new System.Windows.Forms.Label();
            this.RecordingTimeLabel = new System.Windows.Forms.Label();
            this.CustomSensorNameLabel = new System.Windows.Forms.Label();
            this.SensorTypeLabel = new System.Windows.Forms.Label();
            this.AveragingComboBox = new System.Windows.Forms.ComboBox();
            this.AveragingLabel = new System.Windows.Forms.Label();
            this.BatteryPictureBox = new System.Windows.Forms.PictureBox();
            this.SerialNumberTextBox = new System.Windows.Forms.TextBox();
            this.SerialNumberLabel = new System.Windows.Forms.Label();
            this.AlarmSetupPage = new System.Windows.Forms.TabPage();
            this.ExternalCurrentLabel = new System.Windows.Forms.Label();
            this.ExternalCurrentLowAlarmCheckBox = new System.Windows.Forms.CheckBox();
            this.ExternalCurrentHighAlarmCheckBox = new System.Windows.Forms.CheckBox();
            this.ExternalCurrentLowWarningCheckBox = new System.Windows.Forms.CheckBox();
            this.ExternalCurrentHighWarningCheckBox = new System.Windows.Forms.CheckBox();
            this.ExternalCurrentHighWarningTextBox = new System.Windows.Forms.TextBox();
            this.ExternalCurrentLowWarningTextBox = new System.Windows.Forms.TextBox();
            this.ExternalCurrentHighAlarmTextBox = new System.Windows.Forms.TextBox();
            this.ExternalCurrentLowAlarmTextBox = new System.Windows.Forms.TextBox();
            this.ExternalNTC10KLabel = new System.Windows.Forms.Label();
            this.ExternalNTC10KLowAlarmCheckBox = new System.Windows.Forms.CheckBox();
            this.ExternalNTC10KHighAlarmCheckBox = new System.Windows.Forms.CheckBox();
            this.ExternalNTC10KLowWarningCheckBox = new System.Windows.Forms.CheckBox();
            this.ExternalNTC10KHighWarningCheckBox = new System.Windows.Forms.CheckBox();
            this.ExternalNTC10KHighWarningTextBox = new System.Windows.Forms.TextBox();
            this.ExternalNTC10KLowWarningTextBox = new System.Windows.Forms.TextBox();
            this.ExternalNTC10KHighAlarmTextBox = new System.Windows.Forms.TextBox();
            this.ExternalNTC10KLowAlarmTextBox = new System.Windows.Forms.TextBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.label2 = new System.Windows.Forms.Label();
            this.PreAlarmDelayDateTimePicker = new System.Windows.Forms.DateTimePicker();
            this.PreAlarmDelayLabel = new System.Windows.Forms.Label();
            this.SoundAlarmOnWarningCheckBox = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.AlarmDurationDateTimePicker = new System.Windows.Forms.DateTimePicker();
            this.AlarmDelayDateTimePicker = new System.Windows.Forms.DateTimePicker();
            this.AlarmDurationLabel = new System.Windows.Forms.Label();
            this.AlarmDelayLabel = new System.Windows.Forms.Label();
            this.External4Label = new System.Windows.Forms.Label();
            this.External3Label = new System.Windows.Forms.Label();
            this.External2Label = new System.Windows.Forms.Label();
            this.External1Label = new System.Windows.Forms.Label();
            this.InternalHumidityLabel = new System.Windows.Forms.Label();
            this.InternalTemperatureLabel = new System.Windows.Forms.Label();
            this.HumidityLowAlarmCheckBox = new System.Windows.Forms.CheckBox();
            this.External1LowAlarmCheckBox = new System.Windows.Forms.CheckBox();
            this.External3LowAlarmCheckBox = new System.Windows.Forms.CheckBox();
            this.External2LowAlarmCheckBox = new System.Windows.Forms.CheckBox();
            this.External4LowAlarmCheckBox = new System.Windows.Forms.CheckBox();
            this.TemperatureLowAlarmCheckBox = new System.Windows.Forms.CheckBox();
            this.HumidityHighAlarmCheckBox = new System.Windows.Forms.CheckBox();
            this.External1HighAlarmCheckBox = new System.Windows.Forms.CheckBox();
            this.External3HighAlarmCheckBox = new System.Windows.Forms.CheckBox();
            this.External2HighAlarmCheckBox = new System.Windows.Forms.CheckBox();
            this.External4HighAlarmCheckBox = new System.Windows.Forms.CheckBox();
            this.TemperatureHighAlarmCheckBox = new System.Windows.Forms.CheckBox();
            this.HumidityLowWarningCheckBox = new System.Windows.Forms.CheckBox();
            this.External1LowWarningCheckBox = new System.Windows.Forms.CheckBox();
            this.External3LowWarningCheckBox = new System.Windows.Forms.CheckBox();
            this.External2LowWarningCheckBox = new System.Windows.Forms.CheckBox();
            this.External4LowWarningCheckBox = new System.Windows.Forms.CheckBox();
            this.TemperatureLowWarningCheckBox = new System.Windows.Forms.CheckBox();
            this.HumidityHighWarningCheckBox = new System.Windows.Forms.CheckBox();
            this.External1HighWarningCheckBox = new System.Windows.Forms.CheckBox();
            this.External3HighWarningCheckBox = new System.Windows.Forms.CheckBox();
            this.External2HighWarningCheckBox = new System.Windows.Forms.CheckBox();
            this.External4HighWarningCheckBox = new System.Windows.Forms.CheckBox();
            this.TemperatureHighWarningCheckBox = new System.Windows.Forms.CheckBox();
            this.LowWarningLabel = new System.Windows.Forms.Label();
            this.HighWarningLabel = new System.Windows.Forms.Label();
            this.TemperatureLowWarningTextBox = new System.Windows.Forms.TextBox();
            this.External1HighWarningTextBox = new System.Windows.Forms.TextBox();
            this.HumidityLowWarningTextBox = new System.Windows.Forms.TextBox();
            this.External4HighWarningTextBox = new System.Windows.Forms.TextBox();
            this.External2LowWarningTextBox = new System.Windows.Forms.TextBox();
            this.External3HighWarningTextBox = new System.Windows.Forms.TextBox();
            this.External3LowWarningTextBox = new System.Windows.Forms.TextBox();
            this.External2HighWarningTextBox = new System.Windows.Forms.TextBox();
            this.External4LowWarningTextBox = new System.Windows.Forms.TextBox();
            this.HumidityHighWarningTextBox = new System.Windows.Forms.TextBox();
            this.External1LowWarningTextBox = new System.Windows.Forms.TextBox();
            this.TemperatureHighWarningTextBox = new System.Windows.Forms.TextBox();
            this.GSMSettings = new System.Windows.Forms.TabPage();
            this.AlarmSettingsGroup = new System.Windows.Forms.GroupBox();
            this.label5 = new System.Windows.Forms.Label();
            this.AddContactsButton = new System.Windows.Forms.Button();
            this.ContactInfoFlowLayout = new System.Windows.Forms.FlowLayoutPanel();
            this.SendSMSOnAlarmCheckBox = new System.Windows.Forms.CheckBox();
            this.ConnectivitySettingsGroup = new System.Windows.Forms.GroupBox();
            this.DNSLabel = new System.Windows.Forms.Label();
            this.GSMPortTextBox = new System.Windows.Forms.TextBox();
            this.DNSTextBox = new System.Windows.Forms.TextBox();
            this.GSMPortLabel = new System.Windows.Forms.Label();
            this.SetupTabControl.SuspendLayout();
            this.DeviceListPage.SuspendLayout();
            ((ISupportInitialize)(this.DeviceGridView)).BeginInit();
            this.DeviceSetupPage.SuspendLayout();
            ((ISupportInitialize)(this.BatteryPictureBox)).BeginInit();
            this.AlarmSetupPage.SuspendLayout();
            ((ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.GSMSettings.SuspendLayout();
            this.AlarmSettingsGroup.SuspendLayout();
            this.ConnectivitySettingsGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // CommentLabel
            // 
            resources.ApplyResources(this.CommentLabel, "CommentLabel");
            this.CommentLabel.Name = "CommentLabel";
            // 
            // CommentTextBox
            // 
            resources.ApplyResources(this.CommentTextBox, "CommentTextBox");
            this.CommentTextBox.Name = "CommentTextBox";
            this.CommentTextBox.TextChanged += new System.EventHandler(this.CommentTextBox_TextChanged);
            this.CommentTextBox.Enter += new System.EventHandler(this.CommentTextBox_Enter);
            this.CommentTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ValidateKeyPress);
            // 
            // TemperatureCheckBox
            // 
            resources.ApplyResources(this.TemperatureCheckBox, "TemperatureCheckBox");
            this.TemperatureCheckBox.Name = "TemperatureCheckBox";
            this.TemperatureCheckBox.UseVisualStyleBackColor = true;
            this.TemperatureCheckBox.CheckedChanged += new System.EventHandler(this.TemperatureCheckBox_CheckedChanged);
            // 
            // HumidityCheckBox
            // 
            resources.ApplyResources(this.HumidityCheckBox, "HumidityCheckBox");
            this.HumidityCheckBox.Name = "HumidityCheckBox";
            this.HumidityCheckBox.UseVisualStyleBackColor = true;
            this.HumidityCheckBox.CheckedChanged += new System.EventHandler(this.HumidityCheckBox_CheckedChanged);
            // 
            // External1ComboBox
            // 
            this.External1ComboBox.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            this.External1ComboBox.AutoCompleteSource = AutoCompleteSource.ListItems;
            this.External1ComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.External1ComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.External1ComboBox, "External1ComboBox");
            this.External1ComboBox.Name = "External1ComboBox";
            this.External1ComboBox.SelectedIndexChanged += new System.EventHandler(this.External1ComboBox_SelectedIndexChanged);
            // 
            // External2ComboBox
            // 
            this.External2ComboBox.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            this.External2ComboBox.AutoCompleteSource = AutoCompleteSource.ListItems;
            this.External2ComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.External2ComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.External2ComboBox, "External2ComboBox");
            this.External2ComboBox.Name = "External2ComboBox";
            this.External2ComboBox.SelectedIndexChanged += new System.EventHandler(this.External2ComboBox_SelectedIndexChanged);
            // 
            // External3ComboBox
            // 
            this.External3ComboBox.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            this.External3ComboBox.AutoCompleteSource = AutoCompleteSource.ListItems;
            this.External3ComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.External3ComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.External3ComboBox, "External3ComboBox");
            this.External3ComboBox.Name = "External3ComboBox";
            this.External3ComboBox.SelectedIndexChanged += new System.EventHandler(this.External3ComboBox_SelectedIndexChanged);
            // 
            // External4ComboBox
            // 
            this.External4ComboBox.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            this.External4ComboBox.AutoCompleteSource = AutoCompleteSource.ListItems;
            this.External4ComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.External4ComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.External4ComboBox, "External4ComboBox");
            this.External4ComboBox.Name = "External4ComboBox";
            this.External4ComboBox.SelectedIndexChanged += new System.EventHandler(this.External4ComboBox_SelectedIndexChanged);
            // 
            // FirmwareVersionLabel
            // 
            resources.ApplyResources(this.FirmwareVersionLabel, "FirmwareVersionLabel");
            this.FirmwareVersionLabel.Name = "FirmwareVersionLabel";
            // 
            // VersionTextBox
            // 
            resources.ApplyResources(this.VersionTextBox, "VersionTextBox");
            this.VersionTextBox.Name = "VersionTextBox";
            // 
            // BatteryLabel
            // 
            resources.ApplyResources(this.BatteryLabel, "BatteryLabel");
            this.BatteryLabel.Name = "BatteryLabel";
            // 
            // HighAlarmLabel
            // 
            resources.ApplyResources(this.HighAlarmLabel, "HighAlarmLabel");
            this.HighAlarmLabel.Name = "HighAlarmLabel";
            // 
            // LowAlarmLabel
            // 
            resources.ApplyResources(this.LowAlarmLabel, "LowAlarmLabel");
            this.LowAlarmLabel.Name = "LowAlarmLabel";
            // 
            // SendSetupButton
            // 
            resources.ApplyResources(this.SendSetupButton, "SendSetupButton");
            this.SendSetupButton.Name = "SendSetupButton";
            this.SendSetupButton.UseVisualStyleBackColor = true;
            this.SendSetupButton.Click += new System.EventHandler(this.SendSetupButton_Click);
            // 
            // TimeBetweenSamplesDateTimePicker
            // 
            resources.ApplyResources(this.TimeBetweenSamplesDateTimePicker, "TimeBetweenSamplesDateTimePicker");
            this.TimeBetweenSamplesDateTimePicker.Format = DateTimePickerFormat.Time;
            this.TimeBetweenSamplesDateTimePicker.Name = "TimeBetweenSamplesDateTimePicker";
            this.TimeBetweenSamplesDateTimePicker.ShowUpDown = true;
            this.TimeBetweenSamplesDateTimePicker.ValueChanged += new System.EventHandler(this.TimeBetweenSamplesDateTimePicker_ValueChanged);
            this.TimeBetweenSamplesDateTimePicker.Leave += new System.EventHandler(this.TimeBetweenSamplesDateTimePicker_Leave);
            // 
            // TimeBetweenSamplesLabel
            // 
            resources.ApplyResources(this.TimeBetweenSamplesLabel, "TimeBetweenSamplesLabel");
            this.TimeBetweenSamplesLabel.Name = "TimeBetweenSamplesLabel";
            // 
            // TimeBetweenTransmissionsLabel
            // 
            resources.ApplyResources(this.TimeBetweenTransmissionsLabel, "TimeBetweenTransmissionsLabel");
            this.TimeBetweenTransmissionsLabel.Name = "TimeBetweenTransmissionsLabel";
            // 
            // CelsiusRadioButton
            // 
            resources.ApplyResources(this.CelsiusRadioButton, "CelsiusRadioButton");
            this.CelsiusRadioButton.Name = "CelsiusRadioButton";
            this.CelsiusRadioButton.TabStop = true;
            this.CelsiusRadioButton.UseVisualStyleBackColor = true;
            // 
            // FahrenheitRadioButton
            // 
            resources.ApplyResources(this.FahrenheitRadioButton, "FahrenheitRadioButton");
            this.FahrenheitRadioButton.Name = "FahrenheitRadioButton";
            this.FahrenheitRadioButton.TabStop = true;
            this.FahrenheitRadioButton.UseVisualStyleBackColor = true;
            // 
            // TemperatureUnitsLabel
            // 
            resources.ApplyResources(this.TemperatureUnitsLabel, "TemperatureUnitsLabel");
            this.TemperatureUnitsLabel.Name = "TemperatureUnitsLabel";
            // 
            // External1CheckBox
            // 
            resources.ApplyResources(this.External1CheckBox, "External1CheckBox");
            this.External1CheckBox.Name = "External1CheckBox";
            this.External1CheckBox.UseVisualStyleBackColor = true;
            this.External1CheckBox.CheckedChanged += new System.EventHandler(this.External1CheckBox_CheckedChanged);
            // 
            // External2CheckBox
            // 
            resources.ApplyResources(this.External2CheckBox, "External2CheckBox");
            this.External2CheckBox.Name = "External2CheckBox";
            this.External2CheckBox.UseVisualStyleBackColor = true;
            this.External2CheckBox.CheckedChanged += new System.EventHandler(this.External2CheckBox_CheckedChanged);
            // 
            // External3CheckBox
            // 
            resources.ApplyResources(this.External3CheckBox, "External3CheckBox");
            this.External3CheckBox.Name = "External3CheckBox";
            this.External3CheckBox.UseVisualStyleBackColor = true;
            this.External3CheckBox.CheckedChanged += new System.EventHandler(this.External3CheckBox_CheckedChanged);
            // 
            // External4CheckBox
            // 
            resources.ApplyResources(this.External4CheckBox, "External4CheckBox");
            this.External4CheckBox.Name = "External4CheckBox";
            this.External4CheckBox.UseVisualStyleBackColor = true;
            this.External4CheckBox.CheckedChanged += new System.EventHandler(this.External4CheckBox_CheckedChanged);
            // 
            // TemperatureLowAlarmTextBox
            // 
            resources.ApplyResources(this.TemperatureLowAlarmTextBox, "TemperatureLowAlarmTextBox");
            this.TemperatureLowAlarmTextBox.Name = "TemperatureLowAlarmTextBox";
            this.TemperatureLowAlarmTextBox.KeyPress += new KeyPressEventHandler(this.TemperatureLowAlarmTextBox_KeyPress);
            this.TemperatureLowAlarmTextBox.Leave += new EventHandler(this.LeaveTemperatureAlarmTextBoxes);
            // 
            // HumidityLowAlarmTextBox
            // 
            resources.ApplyResources(this.HumidityLowAlarmTextBox, "HumidityLowAlarmTextBox");
            this.HumidityLowAlarmTextBox.Name = "HumidityLowAlarmTextBox";
            this.HumidityLowAlarmTextBox.KeyPress += new KeyPressEventHandler(this.HumidityLowAlarmTextBox_KeyPress);
            this.HumidityLowAlarmTextBox.Leave += new EventHandler(this.LeaveHumidityAlarmTextBoxes);
            // 
            // External2LowAlarmTextBox
            // 
            resources.ApplyResources(this.External2LowAlarmTextBox, "External2LowAlarmTextBox");
            this.External2LowAlarmTextBox.Name = "External2LowAlarmTextBox";
            this.External2LowAlarmTextBox.KeyPress += new KeyPressEventHandler(this.External2LowAlarmTextBox_KeyPress);
            this.External2LowAlarmTextBox.Leave += new EventHandler(this.LeaveExternal2AlarmTextBoxes);
            // 
            // External3LowAlarmTextBox
            // 
            resources.ApplyResources(this.External3LowAlarmTextBox, "External3LowAlarmTextBox");
            this.External3LowAlarmTextBox.Name = "External3LowAlarmTextBox";
            this.External3LowAlarmTextBox.KeyPress += new KeyPressEventHandler(this.External3LowAlarmTextBox_KeyPress);
            this.External3LowAlarmTextBox.Leave += new EventHandler(this.LeaveExternal3AlarmTextBoxes);
            // 
            // External4LowAlarmTextBox
            // 
            resources.ApplyResources(this.External4LowAlarmTextBox, "External4LowAlarmTextBox");
            this.External4LowAlarmTextBox.Name = "External4LowAlarmTextBox";
            this.External4LowAlarmTextBox.KeyPress += new KeyPressEventHandler(this.External4LowAlarmTextBox_KeyPress);
            this.External4LowAlarmTextBox.Leave += new EventHandler(this.LeaveExternal4AlarmTextBoxes);
            // 
            // External1LowAlarmTextBox
            // 
            resources.ApplyResources(this.External1LowAlarmTextBox, "External1LowAlarmTextBox");
            this.External1LowAlarmTextBox.Name = "External1LowAlarmTextBox";
            this.External1LowAlarmTextBox.KeyPress += new KeyPressEventHandler(this.External1LowAlarmTextBox_KeyPress);
            this.External1LowAlarmTextBox.Leave += new EventHandler(this.LeaveExternal1AlarmTextBoxes);
            // 
            // External1HighAlarmTextBox
            // 
            resources.ApplyResources(this.External1HighAlarmTextBox, "External1HighAlarmTextBox");
            this.External1HighAlarmTextBox.Name = "External1HighAlarmTextBox";
            this.External1HighAlarmTextBox.KeyPress += new KeyPressEventHandler(this.External1HighAlarmTextBox_KeyPress);
            this.External1HighAlarmTextBox.Leave += new EventHandler(this.LeaveExternal1AlarmTextBoxes);
            // 
            // External4HighAlarmTextBox
            // 
            resources.ApplyResources(this.External4HighAlarmTextBox, "External4HighAlarmTextBox");
            this.External4HighAlarmTextBox.Name = "External4HighAlarmTextBox";
            this.External4HighAlarmTextBox.KeyPress += new KeyPressEventHandler(this.External4HighAlarmTextBox_KeyPress);
            this.External4HighAlarmTextBox.Leave += new EventHandler(this.LeaveExternal4AlarmTextBoxes);
            // 
            // External3HighAlarmTextBox
            // 
            resources.ApplyResources(this.External3HighAlarmTextBox, "External3HighAlarmTextBox");
            this.External3HighAlarmTextBox.Name = "External3HighAlarmTextBox";
            this.External3HighAlarmTextBox.KeyPress += new KeyPressEventHandler(this.External3HighAlarmTextBox_KeyPress);
            this.External3HighAlarmTextBox.Leave += new EventHandler(this.LeaveExternal3AlarmTextBoxes);
            // 
            // External2HighAlarmTextBox
            // 
            resources.ApplyResources(this.External2HighAlarmTextBox, "External2HighAlarmTextBox");
            this.External2HighAlarmTextBox.Name = "External2HighAlarmTextBox";
            this.External2HighAlarmTextBox.KeyPress += new KeyPressEventHandler(this.External2HighAlarmTextBox_KeyPress);
            this.External2HighAlarmTextBox.Leave += new EventHandler(this.LeaveExternal2AlarmTextBoxes);
            // 
            // HumidityHighAlarmTextBox
            // 
            resources.ApplyResources(this.HumidityHighAlarmTextBox, "HumidityHighAlarmTextBox");
            this.HumidityHighAlarmTextBox.Name = "HumidityHighAlarmTextBox";
            this.HumidityHighAlarmTextBox.KeyPress += new KeyPressEventHandler(this.HumidityHighAlarmTextBox_KeyPress);
            this.HumidityHighAlarmTextBox.Leave += new EventHandler(this.LeaveHumidityAlarmTextBoxes);
            // 
            // TemperatureHighAlarmTextBox
            // 
            resources.ApplyResources(this.TemperatureHighAlarmTextBox, "TemperatureHighAlarmTextBox");
            this.TemperatureHighAlarmTextBox.Name = "TemperatureHighAlarmTextBox";
            this.TemperatureHighAlarmTextBox.KeyPress += new KeyPressEventHandler(this.TemperatureHighAlarmTextBox_KeyPress);
            this.TemperatureHighAlarmTextBox.Leave += new EventHandler(this.LeaveTemperatureAlarmTextBoxes);
            // 
            // TimeBetweenTransmissionsComboBox
            // 
            this.TimeBetweenTransmissionsComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.TimeBetweenTransmissionsComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.TimeBetweenTransmissionsComboBox, "TimeBetweenTransmissionsComboBox");
            this.TimeBetweenTransmissionsComboBox.Name = "TimeBetweenTransmissionsComboBox";
            this.TimeBetweenTransmissionsComboBox.SelectedIndexChanged += new System.EventHandler(this.TimeBetweenTransmissionsComboBox_SelectedIndexChanged);
            // 
            // CloseButton
            // 
            this.CloseButton.DialogResult = DialogResult.Cancel;
            resources.ApplyResources(this.CloseButton, "CloseButton");
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.UseVisualStyleBackColor = true;
            this.CloseButton.Click += new System.EventHandler(this.CloseButton_Click);
            // 
            // External1NameTextBox
            // 
            resources.ApplyResources(this.External1NameTextBox, "External1NameTextBox");
            this.External1NameTextBox.Name = "External1NameTextBox";
            this.External1NameTextBox.TextChanged += new System.EventHandler(this.External1NameTextBox_TextChanged);
            this.External1NameTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ValidateKeyPress);
            // 
            // External2NameTextBox
            // 
            resources.ApplyResources(this.External2NameTextBox, "External2NameTextBox");
            this.External2NameTextBox.Name = "External2NameTextBox";
            this.External2NameTextBox.TextChanged += new System.EventHandler(this.External2NameTextBox_TextChanged);
            this.External2NameTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ValidateKeyPress);
            // 
            // External3NameTextBox
            // 
            resources.ApplyResources(this.External3NameTextBox, "External3NameTextBox");
            this.External3NameTextBox.Name = "External3NameTextBox";
            this.External3NameTextBox.TextChanged += new System.EventHandler(this.External3NameTextBox_TextChanged);
            this.External3NameTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ValidateKeyPress);
            // 
            // External4NameTextBox
            // 
            resources.ApplyResources(this.External4NameTextBox, "External4NameTextBox");
            this.External4NameTextBox.Name = "External4NameTextBox";
            this.External4NameTextBox.TextChanged += new System.EventHandler(this.External4NameTextBox_TextChanged);
            this.External4NameTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ValidateKeyPress);
            // 
            // ReceptionLabel
            // 
            resources.ApplyResources(this.ReceptionLabel, "ReceptionLabel");
            this.ReceptionLabel.Name = "ReceptionLabel";
            // 
            // SendSetupAndRunButton
            // 
            resources.ApplyResources(this.SendSetupAndRunButton, "SendSetupAndRunButton");
            this.SendSetupAndRunButton.Name = "SendSetupAndRunButton";
            this.SendSetupAndRunButton.UseVisualStyleBackColor = true;
            this.SendSetupAndRunButton.Click += new System.EventHandler(this.SendSetupAndRunButton_Click);
            // 
            // SetupTabControl
            // 
            this.SetupTabControl.Controls.Add(this.DeviceListPage);
            this.SetupTabControl.Controls.Add(this.DeviceSetupPage);
            this.SetupTabControl.Controls.Add(this.AlarmSetupPage);
            this.SetupTabControl.Controls.Add(this.GSMSettings);
            resources.ApplyResources(this.SetupTabControl, "SetupTabControl");
            this.SetupTabControl.Name = "SetupTabControl";
            this.SetupTabControl.SelectedIndex = 0;
            this.SetupTabControl.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ValidateKeyPress);
            // 
            // DeviceListPage
            // 
            this.DeviceListPage.Controls.Add(this.DeviceGridView);
            resources.ApplyResources(this.DeviceListPage, "DeviceListPage");
            this.DeviceListPage.Name = "DeviceListPage";
            this.DeviceListPage.UseVisualStyleBackColor = true;
            // 
            // DeviceGridView
            // 
            this.DeviceGridView.AllowUserToAddRows = false;
            this.DeviceGridView.AllowUserToDeleteRows = false;
            this.DeviceGridView.BackgroundColor = System.Drawing.SystemColors.ControlDark;
            this.DeviceGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DeviceGridView.Columns.AddRange(new DataGridViewColumn[] {
            this.SerialNumberColumn,
            this.CommentColumn});
            resources.ApplyResources(this.DeviceGridView, "DeviceGridView");
            this.DeviceGridView.Name = "DeviceGridView";
            // 
            // SerialNumberColumn
            // 
            resources.ApplyResources(this.SerialNumberColumn, "SerialNumberColumn");
            this.SerialNumberColumn.Name = "SerialNumberColumn";
            this.SerialNumberColumn.ReadOnly = true;
            this.SerialNumberColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // CommentColumn
            // 
            resources.ApplyResources(this.CommentColumn, "CommentColumn");
            this.CommentColumn.Name = "CommentColumn";
            this.CommentColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // DeviceSetupPage
            // 
            this.DeviceSetupPage.Controls.Add(this.BatteryLabel);
            this.DeviceSetupPage.Controls.Add(this.VersionTextBox);
            this.DeviceSetupPage.Controls.Add(this.TimeBetweenSamplesDateTimePicker);
            this.DeviceSetupPage.Controls.Add(this.CommentOnLCD);
            this.DeviceSetupPage.Controls.Add(this.TransmissionsIntervalLabel);
            this.DeviceSetupPage.Controls.Add(this.AntiTamperModeCheckBox);
            this.DeviceSetupPage.Controls.Add(this.CyclicCheckBox);
            this.DeviceSetupPage.Controls.Add(this.ExternalCurrentNameTextBox);
            this.DeviceSetupPage.Controls.Add(this.ExternalCurrentComboBox);
            this.DeviceSetupPage.Controls.Add(this.ExternalCurrentCheckBox);
            this.DeviceSetupPage.Controls.Add(this.ExternalNTC10KCheckBox);
            this.DeviceSetupPage.Controls.Add(this.CommentOnLCDLabel);
            this.DeviceSetupPage.Controls.Add(this.RecordingTimeLabel);
            this.DeviceSetupPage.Controls.Add(this.CustomSensorNameLabel);
            this.DeviceSetupPage.Controls.Add(this.SensorTypeLabel);
            this.DeviceSetupPage.Controls.Add(this.AveragingComboBox);
            this.DeviceSetupPage.Controls.Add(this.AveragingLabel);
            this.DeviceSetupPage.Controls.Add(this.BatteryPictureBox);
            this.DeviceSetupPage.Controls.Add(this.SerialNumberTextBox);
            this.DeviceSetupPage.Controls.Add(this.SerialNumberLabel);
            this.DeviceSetupPage.Controls.Add(this.CommentLabel);
            this.DeviceSetupPage.Controls.Add(this.CommentTextBox);
            this.DeviceSetupPage.Controls.Add(this.ReceptionLabel);
            this.DeviceSetupPage.Controls.Add(this.TemperatureCheckBox);
            this.DeviceSetupPage.Controls.Add(this.External4NameTextBox);
            this.DeviceSetupPage.Controls.Add(this.HumidityCheckBox);
            this.DeviceSetupPage.Controls.Add(this.External3NameTextBox);
            this.DeviceSetupPage.Controls.Add(this.External1ComboBox);
            this.DeviceSetupPage.Controls.Add(this.External2NameTextBox);
            this.DeviceSetupPage.Controls.Add(this.External2ComboBox);
            this.DeviceSetupPage.Controls.Add(this.External1NameTextBox);
            this.DeviceSetupPage.Controls.Add(this.External3ComboBox);
            this.DeviceSetupPage.Controls.Add(this.External4ComboBox);
            this.DeviceSetupPage.Controls.Add(this.TimeBetweenTransmissionsComboBox);
            this.DeviceSetupPage.Controls.Add(this.FirmwareVersionLabel);
            this.DeviceSetupPage.Controls.Add(this.TimeBetweenSamplesLabel);
            this.DeviceSetupPage.Controls.Add(this.TimeBetweenTransmissionsLabel);
            this.DeviceSetupPage.Controls.Add(this.CelsiusRadioButton);
            this.DeviceSetupPage.Controls.Add(this.FahrenheitRadioButton);
            this.DeviceSetupPage.Controls.Add(this.TemperatureUnitsLabel);
            this.DeviceSetupPage.Controls.Add(this.External1CheckBox);
            this.DeviceSetupPage.Controls.Add(this.External2CheckBox);
            this.DeviceSetupPage.Controls.Add(this.External3CheckBox);
            this.DeviceSetupPage.Controls.Add(this.External4CheckBox);
            resources.ApplyResources(this.DeviceSetupPage, "DeviceSetupPage");
            this.DeviceSetupPage.Name = "DeviceSetupPage";
            this.DeviceSetupPage.UseVisualStyleBackColor = true;
            // 
            // CommentOnLCD
            // 
            resources.ApplyResources(this.CommentOnLCD, "CommentOnLCD");
            this.CommentOnLCD.Name = "CommentOnLCD";
            // 
            // TransmissionsIntervalLabel
            // 
            resources.ApplyResources(this.TransmissionsIntervalLabel, "TransmissionsIntervalLabel");
            this.TransmissionsIntervalLabel.Name = "TransmissionsIntervalLabel";
            // 
            // AntiTamperModeCheckBox
            // 
            resources.ApplyResources(this.AntiTamperModeCheckBox, "AntiTamperModeCheckBox");
            this.AntiTamperModeCheckBox.Name = "AntiTamperModeCheckBox";
            this.AntiTamperModeCheckBox.UseVisualStyleBackColor = true;
            // 
            // CyclicCheckBox
            // 
            resources.ApplyResources(this.CyclicCheckBox, "CyclicCheckBox");
            this.CyclicCheckBox.Name = "CyclicCheckBox";
            this.CyclicCheckBox.UseVisualStyleBackColor = true;
            // 
            // ExternalCurrentNameTextBox
            // 
            resources.ApplyResources(this.ExternalCurrentNameTextBox, "ExternalCurrentNameTextBox");
            this.ExternalCurrentNameTextBox.Name = "ExternalCurrentNameTextBox";
            this.ExternalCurrentNameTextBox.TextChanged += new System.EventHandler(this.ExternalCurrentNameTextBox_TextChanged);
            this.ExternalCurrentNameTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ValidateKeyPress);
            // 
            // ExternalCurrentComboBox
            // 
            this.ExternalCurrentComboBox.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            this.ExternalCurrentComboBox.AutoCompleteSource = AutoCompleteSource.ListItems;
            this.ExternalCurrentComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.ExternalCurrentComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.ExternalCurrentComboBox, "ExternalCurrentComboBox");
            this.ExternalCurrentComboBox.Name = "ExternalCurrentComboBox";
            this.ExternalCurrentComboBox.SelectedIndexChanged += new System.EventHandler(this.ExternalCurrentComboBox_SelectedIndexChanged);
            // 
            // ExternalCurrentCheckBox
            // 
            resources.ApplyResources(this.ExternalCurrentCheckBox, "ExternalCurrentCheckBox");
            this.ExternalCurrentCheckBox.Name = "ExternalCurrentCheckBox";
            this.ExternalCurrentCheckBox.UseVisualStyleBackColor = true;
            // 
            // ExternalNTC10KCheckBox
            // 
            resources.ApplyResources(this.ExternalNTC10KCheckBox, "ExternalNTC10KCheckBox");
            this.ExternalNTC10KCheckBox.Name = "ExternalNTC10KCheckBox";
            this.ExternalNTC10KCheckBox.UseVisualStyleBackColor = true;
            // 
            // CommentOnLCDLabel
            // 
            resources.ApplyResources(this.CommentOnLCDLabel, "CommentOnLCDLabel");
            this.CommentOnLCDLabel.Name = "CommentOnLCDLabel";
            // 
            // RecordingTimeLabel
            // 
            resources.ApplyResources(this.RecordingTimeLabel, "RecordingTimeLabel");
            this.RecordingTimeLabel.Name = "RecordingTimeLabel";
            // 
            // CustomSensorNameLabel
            // 
            resources.ApplyResources(this.CustomSensorNameLabel, "CustomSensorNameLabel");
            this.CustomSensorNameLabel.Name = "CustomSensorNameLabel";
            // 
            // SensorTypeLabel
            // 
            resources.ApplyResources(this.SensorTypeLabel, "SensorTypeLabel");
            this.SensorTypeLabel.Name = "SensorTypeLabel";
            // 
            // AveragingComboBox
            // 
            this.AveragingComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.AveragingComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.AveragingComboBox, "AveragingComboBox");
            this.AveragingComboBox.Name = "AveragingComboBox";
            // 
            // AveragingLabel
            // 
            resources.ApplyResources(this.AveragingLabel, "AveragingLabel");
            this.AveragingLabel.Name = "AveragingLabel";
            // 
            // BatteryPictureBox
            // 
            resources.ApplyResources(this.BatteryPictureBox, "BatteryPictureBox");
            this.BatteryPictureBox.Name = "BatteryPictureBox";
            this.BatteryPictureBox.TabStop = false;
            // 
            // SerialNumberTextBox
            // 
            resources.ApplyResources(this.SerialNumberTextBox, "SerialNumberTextBox");
            this.SerialNumberTextBox.Name = "SerialNumberTextBox";
            // 
            // SerialNumberLabel
            // 
            resources.ApplyResources(this.SerialNumberLabel, "SerialNumberLabel");
            this.SerialNumberLabel.Name = "SerialNumberLabel";
            // 
            // AlarmSetupPage
            // 
            this.AlarmSetupPage.Controls.Add(this.TemperatureLowAlarmCheckBox);
            this.AlarmSetupPage.Controls.Add(this.TemperatureHighAlarmCheckBox);
            this.AlarmSetupPage.Controls.Add(this.TemperatureLowWarningCheckBox);
            this.AlarmSetupPage.Controls.Add(this.TemperatureHighWarningCheckBox);
            this.AlarmSetupPage.Controls.Add(this.TemperatureLowWarningTextBox);
            this.AlarmSetupPage.Controls.Add(this.TemperatureHighWarningTextBox);
            this.AlarmSetupPage.Controls.Add(this.TemperatureLowAlarmTextBox);
            this.AlarmSetupPage.Controls.Add(this.TemperatureHighAlarmTextBox);
            this.AlarmSetupPage.Controls.Add(this.ExternalCurrentLabel);
            this.AlarmSetupPage.Controls.Add(this.ExternalCurrentLowAlarmCheckBox);
            this.AlarmSetupPage.Controls.Add(this.ExternalCurrentHighAlarmCheckBox);
            this.AlarmSetupPage.Controls.Add(this.ExternalCurrentLowWarningCheckBox);
            this.AlarmSetupPage.Controls.Add(this.ExternalCurrentHighWarningCheckBox);
            this.AlarmSetupPage.Controls.Add(this.ExternalCurrentHighWarningTextBox);
            this.AlarmSetupPage.Controls.Add(this.ExternalCurrentLowWarningTextBox);
            this.AlarmSetupPage.Controls.Add(this.ExternalCurrentHighAlarmTextBox);
            this.AlarmSetupPage.Controls.Add(this.ExternalCurrentLowAlarmTextBox);
            this.AlarmSetupPage.Controls.Add(this.ExternalNTC10KLabel);
            this.AlarmSetupPage.Controls.Add(this.ExternalNTC10KLowAlarmCheckBox);
            this.AlarmSetupPage.Controls.Add(this.ExternalNTC10KHighAlarmCheckBox);
            this.AlarmSetupPage.Controls.Add(this.ExternalNTC10KLowWarningCheckBox);
            this.AlarmSetupPage.Controls.Add(this.ExternalNTC10KHighWarningCheckBox);
            this.AlarmSetupPage.Controls.Add(this.ExternalNTC10KHighWarningTextBox);
            this.AlarmSetupPage.Controls.Add(this.ExternalNTC10KLowWarningTextBox);
            this.AlarmSetupPage.Controls.Add(this.ExternalNTC10KHighAlarmTextBox);
            this.AlarmSetupPage.Controls.Add(this.ExternalNTC10KLowAlarmTextBox);
            this.AlarmSetupPage.Controls.Add(this.pictureBox1);
            this.AlarmSetupPage.Controls.Add(this.label2);
            this.AlarmSetupPage.Controls.Add(this.PreAlarmDelayDateTimePicker);
            this.AlarmSetupPage.Controls.Add(this.PreAlarmDelayLabel);
            this.AlarmSetupPage.Controls.Add(this.SoundAlarmOnWarningCheckBox);
            this.AlarmSetupPage.Controls.Add(this.label1);
            this.AlarmSetupPage.Controls.Add(this.AlarmDurationDateTimePicker);
            this.AlarmSetupPage.Controls.Add(this.AlarmDelayDateTimePicker);
            this.AlarmSetupPage.Controls.Add(this.AlarmDurationLabel);
            this.AlarmSetupPage.Controls.Add(this.AlarmDelayLabel);
            this.AlarmSetupPage.Controls.Add(this.External4Label);
            this.AlarmSetupPage.Controls.Add(this.External3Label);
            this.AlarmSetupPage.Controls.Add(this.External2Label);
            this.AlarmSetupPage.Controls.Add(this.External1Label);
            this.AlarmSetupPage.Controls.Add(this.InternalHumidityLabel);
            this.AlarmSetupPage.Controls.Add(this.InternalTemperatureLabel);
            this.AlarmSetupPage.Controls.Add(this.HumidityLowAlarmCheckBox);
            this.AlarmSetupPage.Controls.Add(this.External1LowAlarmCheckBox);
            this.AlarmSetupPage.Controls.Add(this.External3LowAlarmCheckBox);
            this.AlarmSetupPage.Controls.Add(this.External2LowAlarmCheckBox);
            this.AlarmSetupPage.Controls.Add(this.External4LowAlarmCheckBox);
            this.AlarmSetupPage.Controls.Add(this.HumidityHighAlarmCheckBox);
            this.AlarmSetupPage.Controls.Add(this.External1HighAlarmCheckBox);
            this.AlarmSetupPage.Controls.Add(this.External3HighAlarmCheckBox);
            this.AlarmSetupPage.Controls.Add(this.External2HighAlarmCheckBox);
            this.AlarmSetupPage.Controls.Add(this.External4HighAlarmCheckBox);
            this.AlarmSetupPage.Controls.Add(this.HumidityLowWarningCheckBox);
            this.AlarmSetupPage.Controls.Add(this.External1LowWarningCheckBox);
            this.AlarmSetupPage.Controls.Add(this.External3LowWarningCheckBox);
            this.AlarmSetupPage.Controls.Add(this.External2LowWarningCheckBox);
            this.AlarmSetupPage.Controls.Add(this.External4LowWarningCheckBox);
            this.AlarmSetupPage.Controls.Add(this.HumidityHighWarningCheckBox);
            this.AlarmSetupPage.Controls.Add(this.External1HighWarningCheckBox);
            this.AlarmSetupPage.Controls.Add(this.External3HighWarningCheckBox);
            this.AlarmSetupPage.Controls.Add(this.External2HighWarningCheckBox);
            this.AlarmSetupPage.Controls.Add(this.External4HighWarningCheckBox);
            this.AlarmSetupPage.Controls.Add(this.LowWarningLabel);
            this.AlarmSetupPage.Controls.Add(this.HighWarningLabel);
            this.AlarmSetupPage.Controls.Add(this.External1HighWarningTextBox);
            this.AlarmSetupPage.Controls.Add(this.HumidityLowWarningTextBox);
            this.AlarmSetupPage.Controls.Add(this.External4HighWarningTextBox);
            this.AlarmSetupPage.Controls.Add(this.External2LowWarningTextBox);
            this.AlarmSetupPage.Controls.Add(this.External3HighWarningTextBox);
            this.AlarmSetupPage.Controls.Add(this.External3LowWarningTextBox);
            this.AlarmSetupPage.Controls.Add(this.External2HighWarningTextBox);
            this.AlarmSetupPage.Controls.Add(this.External4LowWarningTextBox);
            this.AlarmSetupPage.Controls.Add(this.HumidityHighWarningTextBox);
            this.AlarmSetupPage.Controls.Add(this.External1LowWarningTextBox);
            this.AlarmSetupPage.Controls.Add(this.LowAlarmLabel);
            this.AlarmSetupPage.Controls.Add(this.HighAlarmLabel);
            this.AlarmSetupPage.Controls.Add(this.External1HighAlarmTextBox);
            this.AlarmSetupPage.Controls.Add(this.HumidityLowAlarmTextBox);
            this.AlarmSetupPage.Controls.Add(this.External4HighAlarmTextBox);
            this.AlarmSetupPage.Controls.Add(this.External2LowAlarmTextBox);
            this.AlarmSetupPage.Controls.Add(this.External3HighAlarmTextBox);
            this.AlarmSetupPage.Controls.Add(this.External3LowAlarmTextBox);
            this.AlarmSetupPage.Controls.Add(this.External2HighAlarmTextBox);
            this.AlarmSetupPage.Controls.Add(this.External4LowAlarmTextBox);
            this.AlarmSetupPage.Controls.Add(this.HumidityHighAlarmTextBox);
            this.AlarmSetupPage.Controls.Add(this.External1LowAlarmTextBox);
            resources.ApplyResources(this.AlarmSetupPage, "AlarmSetupPage");
            this.AlarmSetupPage.Name = "AlarmSetupPage";
            this.AlarmSetupPage.UseVisualStyleBackColor = true;
            // 
            // ExternalCurrentLabel
            // 
            resources.ApplyResources(this.ExternalCurrentLabel, "ExternalCurrentLabel");
            this.ExternalCurrentLabel.Name = "ExternalCurrentLabel";
            // 
            // ExternalCurrentLowAlarmCheckBox
            // 
            resources.ApplyResources(this.ExternalCurrentLowAlarmCheckBox, "ExternalCurrentLowAlarmCheckBox");
            this.ExternalCurrentLowAlarmCheckBox.Name = "ExternalCurrentLowAlarmCheckBox";
            this.ExternalCurrentLowAlarmCheckBox.UseVisualStyleBackColor = true;
            this.ExternalCurrentLowAlarmCheckBox.Click += new System.EventHandler(this.CheckExternalCurrentAlarmCheckBox);
            // 
            // ExternalCurrentHighAlarmCheckBox
            // 
            resources.ApplyResources(this.ExternalCurrentHighAlarmCheckBox, "ExternalCurrentHighAlarmCheckBox");
            this.ExternalCurrentHighAlarmCheckBox.Name = "ExternalCurrentHighAlarmCheckBox";
            this.ExternalCurrentHighAlarmCheckBox.UseVisualStyleBackColor = true;
            this.ExternalCurrentHighAlarmCheckBox.Click += new System.EventHandler(this.CheckExternalCurrentAlarmCheckBox);
            // 
            // ExternalCurrentLowWarningCheckBox
            // 
            resources.ApplyResources(this.ExternalCurrentLowWarningCheckBox, "ExternalCurrentLowWarningCheckBox");
            this.ExternalCurrentLowWarningCheckBox.Name = "ExternalCurrentLowWarningCheckBox";
            this.ExternalCurrentLowWarningCheckBox.UseVisualStyleBackColor = true;
            this.ExternalCurrentLowWarningCheckBox.Click += new System.EventHandler(this.CheckExternalCurrentAlarmCheckBox);
            // 
            // ExternalCurrentHighWarningCheckBox
            // 
            resources.ApplyResources(this.ExternalCurrentHighWarningCheckBox, "ExternalCurrentHighWarningCheckBox");
            this.ExternalCurrentHighWarningCheckBox.Name = "ExternalCurrentHighWarningCheckBox";
            this.ExternalCurrentHighWarningCheckBox.UseVisualStyleBackColor = true;
            this.ExternalCurrentHighWarningCheckBox.Click += new System.EventHandler(this.CheckExternalCurrentAlarmCheckBox);
            // 
            // ExternalCurrentHighWarningTextBox
            // 
            resources.ApplyResources(this.ExternalCurrentHighWarningTextBox, "ExternalCurrentHighWarningTextBox");
            this.ExternalCurrentHighWarningTextBox.Name = "ExternalCurrentHighWarningTextBox";
            this.ExternalCurrentHighWarningTextBox.Leave += new System.EventHandler(this.LeaveExternalCurrentAlarmTextBoxes);
            // 
            // ExternalCurrentLowWarningTextBox
            // 
            resources.ApplyResources(this.ExternalCurrentLowWarningTextBox, "ExternalCurrentLowWarningTextBox");
            this.ExternalCurrentLowWarningTextBox.Name = "ExternalCurrentLowWarningTextBox";
            this.ExternalCurrentLowWarningTextBox.Leave += new System.EventHandler(this.LeaveExternalCurrentAlarmTextBoxes);
            // 
            // ExternalCurrentHighAlarmTextBox
            // 
            resources.ApplyResources(this.ExternalCurrentHighAlarmTextBox, "ExternalCurrentHighAlarmTextBox");
            this.ExternalCurrentHighAlarmTextBox.Name = "ExternalCurrentHighAlarmTextBox";
            this.ExternalCurrentHighAlarmTextBox.Leave += new System.EventHandler(this.LeaveExternalCurrentAlarmTextBoxes);
            // 
            // ExternalCurrentLowAlarmTextBox
            // 
            resources.ApplyResources(this.ExternalCurrentLowAlarmTextBox, "ExternalCurrentLowAlarmTextBox");
            this.ExternalCurrentLowAlarmTextBox.Name = "ExternalCurrentLowAlarmTextBox";
            this.ExternalCurrentLowAlarmTextBox.Leave += new System.EventHandler(this.LeaveExternalCurrentAlarmTextBoxes);
            // 
            // ExternalNTC10KLabel
            // 
            resources.ApplyResources(this.ExternalNTC10KLabel, "ExternalNTC10KLabel");
            this.ExternalNTC10KLabel.Name = "ExternalNTC10KLabel";
            // 
            // ExternalNTC10KLowAlarmCheckBox
            // 
            resources.ApplyResources(this.ExternalNTC10KLowAlarmCheckBox, "ExternalNTC10KLowAlarmCheckBox");
            this.ExternalNTC10KLowAlarmCheckBox.Name = "ExternalNTC10KLowAlarmCheckBox";
            this.ExternalNTC10KLowAlarmCheckBox.UseVisualStyleBackColor = true;
            this.ExternalNTC10KLowAlarmCheckBox.Click += new System.EventHandler(this.CheckExternalNTC10KAlarmCheckBox);
            // 
            // ExternalNTC10KHighAlarmCheckBox
            // 
            resources.ApplyResources(this.ExternalNTC10KHighAlarmCheckBox, "ExternalNTC10KHighAlarmCheckBox");
            this.ExternalNTC10KHighAlarmCheckBox.Name = "ExternalNTC10KHighAlarmCheckBox";
            this.ExternalNTC10KHighAlarmCheckBox.UseVisualStyleBackColor = true;
            this.ExternalNTC10KHighAlarmCheckBox.Click += new System.EventHandler(this.CheckExternalNTC10KAlarmCheckBox);
            // 
            // ExternalNTC10KLowWarningCheckBox
            // 
            resources.ApplyResources(this.ExternalNTC10KLowWarningCheckBox, "ExternalNTC10KLowWarningCheckBox");
            this.ExternalNTC10KLowWarningCheckBox.Name = "ExternalNTC10KLowWarningCheckBox";
            this.ExternalNTC10KLowWarningCheckBox.UseVisualStyleBackColor = true;
            this.ExternalNTC10KLowWarningCheckBox.Click += new System.EventHandler(this.CheckExternalNTC10KAlarmCheckBox);
            // 
            // ExternalNTC10KHighWarningCheckBox
            // 
            resources.ApplyResources(this.ExternalNTC10KHighWarningCheckBox, "ExternalNTC10KHighWarningCheckBox");
            this.ExternalNTC10KHighWarningCheckBox.Name = "ExternalNTC10KHighWarningCheckBox";
            this.ExternalNTC10KHighWarningCheckBox.UseVisualStyleBackColor = true;
            this.ExternalNTC10KHighWarningCheckBox.Click += new System.EventHandler(this.CheckExternalNTC10KAlarmCheckBox);
            // 
            // ExternalNTC10KHighWarningTextBox
            // 
            resources.ApplyResources(this.ExternalNTC10KHighWarningTextBox, "ExternalNTC10KHighWarningTextBox");
            this.ExternalNTC10KHighWarningTextBox.Name = "ExternalNTC10KHighWarningTextBox";
            this.ExternalNTC10KHighWarningTextBox.Leave += new System.EventHandler(this.LeaveExternalNTC10KAlarmTextBoxes);
            // 
            // ExternalNTC10KLowWarningTextBox
            // 
            resources.ApplyResources(this.ExternalNTC10KLowWarningTextBox, "ExternalNTC10KLowWarningTextBox");
            this.ExternalNTC10KLowWarningTextBox.Name = "ExternalNTC10KLowWarningTextBox";
            this.ExternalNTC10KLowWarningTextBox.Leave += new System.EventHandler(this.LeaveExternalNTC10KAlarmTextBoxes);
            // 
            // ExternalNTC10KHighAlarmTextBox
            // 
            resources.ApplyResources(this.ExternalNTC10KHighAlarmTextBox, "ExternalNTC10KHighAlarmTextBox");
            this.ExternalNTC10KHighAlarmTextBox.Name = "ExternalNTC10KHighAlarmTextBox";
            this.ExternalNTC10KHighAlarmTextBox.Leave += new System.EventHandler(this.LeaveExternalNTC10KAlarmTextBoxes);
            // 
            // ExternalNTC10KLowAlarmTextBox
            // 
            resources.ApplyResources(this.ExternalNTC10KLowAlarmTextBox, "ExternalNTC10KLowAlarmTextBox");
            this.ExternalNTC10KLowAlarmTextBox.Name = "ExternalNTC10KLowAlarmTextBox";
            this.ExternalNTC10KLowAlarmTextBox.Leave += new System.EventHandler(this.LeaveExternalNTC10KAlarmTextBoxes);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::DataNetAPI.Properties.Resources.AlarmStrip;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // PreAlarmDelayDateTimePicker
            // 
            resources.ApplyResources(this.PreAlarmDelayDateTimePicker, "PreAlarmDelayDateTimePicker");
            this.PreAlarmDelayDateTimePicker.Format = DateTimePickerFormat.Time;
            this.PreAlarmDelayDateTimePicker.Name = "PreAlarmDelayDateTimePicker";
            this.PreAlarmDelayDateTimePicker.ShowUpDown = true;
            this.PreAlarmDelayDateTimePicker.Leave += new System.EventHandler(this.PreAlarmDelayDateTimePicker_Leave);
            // 
            // PreAlarmDelayLabel
            // 
            resources.ApplyResources(this.PreAlarmDelayLabel, "PreAlarmDelayLabel");
            this.PreAlarmDelayLabel.Name = "PreAlarmDelayLabel";
            // 
            // SoundAlarmOnWarningCheckBox
            // 
            resources.ApplyResources(this.SoundAlarmOnWarningCheckBox, "SoundAlarmOnWarningCheckBox");
            this.SoundAlarmOnWarningCheckBox.Name = "SoundAlarmOnWarningCheckBox";
            this.SoundAlarmOnWarningCheckBox.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // AlarmDurationDateTimePicker
            // 
            resources.ApplyResources(this.AlarmDurationDateTimePicker, "AlarmDurationDateTimePicker");
            this.AlarmDurationDateTimePicker.Format = DateTimePickerFormat.Time;
            this.AlarmDurationDateTimePicker.Name = "AlarmDurationDateTimePicker";
            this.AlarmDurationDateTimePicker.ShowUpDown = true;
            // 
            // AlarmDelayDateTimePicker
            // 
            resources.ApplyResources(this.AlarmDelayDateTimePicker, "AlarmDelayDateTimePicker");
            this.AlarmDelayDateTimePicker.Format = DateTimePickerFormat.Time;
            this.AlarmDelayDateTimePicker.Name = "AlarmDelayDateTimePicker";
            this.AlarmDelayDateTimePicker.ShowUpDown = true;
            this.AlarmDelayDateTimePicker.Leave += new System.EventHandler(this.AlarmDelayDateTimePicker_Leave);
            // 
            // AlarmDurationLabel
            // 
            resources.ApplyResources(this.AlarmDurationLabel, "AlarmDurationLabel");
            this.AlarmDurationLabel.Name = "AlarmDurationLabel";
            // 
            // AlarmDelayLabel
            // 
            resources.ApplyResources(this.AlarmDelayLabel, "AlarmDelayLabel");
            this.AlarmDelayLabel.Name = "AlarmDelayLabel";
            // 
            // External4Label
            // 
            resources.ApplyResources(this.External4Label, "External4Label");
            this.External4Label.Name = "External4Label";
            // 
            // External3Label
            // 
            resources.ApplyResources(this.External3Label, "External3Label");
            this.External3Label.Name = "External3Label";
            // 
            // External2Label
            // 
            resources.ApplyResources(this.External2Label, "External2Label");
            this.External2Label.Name = "External2Label";
            // 
            // External1Label
            // 
            resources.ApplyResources(this.External1Label, "External1Label");
            this.External1Label.Name = "External1Label";
            // 
            // InternalHumidityLabel
            // 
            resources.ApplyResources(this.InternalHumidityLabel, "InternalHumidityLabel");
            this.InternalHumidityLabel.Name = "InternalHumidityLabel";
            // 
            // InternalTemperatureLabel
            // 
            resources.ApplyResources(this.InternalTemperatureLabel, "InternalTemperatureLabel");
            this.InternalTemperatureLabel.Name = "InternalTemperatureLabel";
            // 
            // HumidityLowAlarmCheckBox
            // 
            resources.ApplyResources(this.HumidityLowAlarmCheckBox, "HumidityLowAlarmCheckBox");
            this.HumidityLowAlarmCheckBox.Name = "HumidityLowAlarmCheckBox";
            this.HumidityLowAlarmCheckBox.UseVisualStyleBackColor = true;
            this.HumidityLowAlarmCheckBox.Click += new System.EventHandler(this.CheckInternalHumidityAlarmCheckBox);
            // 
            // External1LowAlarmCheckBox
            // 
            resources.ApplyResources(this.External1LowAlarmCheckBox, "External1LowAlarmCheckBox");
            this.External1LowAlarmCheckBox.Name = "External1LowAlarmCheckBox";
            this.External1LowAlarmCheckBox.UseVisualStyleBackColor = true;
            this.External1LowAlarmCheckBox.Click += new System.EventHandler(this.CheckExternal1AlarmCheckBox);
            // 
            // External3LowAlarmCheckBox
            // 
            resources.ApplyResources(this.External3LowAlarmCheckBox, "External3LowAlarmCheckBox");
            this.External3LowAlarmCheckBox.Name = "External3LowAlarmCheckBox";
            this.External3LowAlarmCheckBox.UseVisualStyleBackColor = true;
            this.External3LowAlarmCheckBox.Click += new System.EventHandler(this.CheckExternal3AlarmCheckBox);
            // 
            // External2LowAlarmCheckBox
            // 
            resources.ApplyResources(this.External2LowAlarmCheckBox, "External2LowAlarmCheckBox");
            this.External2LowAlarmCheckBox.Name = "External2LowAlarmCheckBox";
            this.External2LowAlarmCheckBox.UseVisualStyleBackColor = true;
            this.External2LowAlarmCheckBox.Click += new System.EventHandler(this.CheckExternal2AlarmCheckBox);
            // 
            // External4LowAlarmCheckBox
            // 
            resources.ApplyResources(this.External4LowAlarmCheckBox, "External4LowAlarmCheckBox");
            this.External4LowAlarmCheckBox.Name = "External4LowAlarmCheckBox";
            this.External4LowAlarmCheckBox.UseVisualStyleBackColor = true;
            this.External4LowAlarmCheckBox.Click += new System.EventHandler(this.CheckExternal4AlarmCheckBox);
            // 
            // TemperatureLowAlarmCheckBox
            // 
            resources.ApplyResources(this.TemperatureLowAlarmCheckBox, "TemperatureLowAlarmCheckBox");
            this.TemperatureLowAlarmCheckBox.Name = "TemperatureLowAlarmCheckBox";
            this.TemperatureLowAlarmCheckBox.UseVisualStyleBackColor = true;
            this.TemperatureLowAlarmCheckBox.Click += new System.EventHandler(this.CheckInternalTemperatureAlarmCheckBox);
            // 
            // HumidityHighAlarmCheckBox
            // 
            resources.ApplyResources(this.HumidityHighAlarmCheckBox, "HumidityHighAlarmCheckBox");
            this.HumidityHighAlarmCheckBox.Name = "HumidityHighAlarmCheckBox";
            this.HumidityHighAlarmCheckBox.UseVisualStyleBackColor = true;
            this.HumidityHighAlarmCheckBox.Click += new System.EventHandler(this.CheckInternalHumidityAlarmCheckBox);
            // 
            // External1HighAlarmCheckBox
            // 
            resources.ApplyResources(this.External1HighAlarmCheckBox, "External1HighAlarmCheckBox");
            this.External1HighAlarmCheckBox.Name = "External1HighAlarmCheckBox";
            this.External1HighAlarmCheckBox.UseVisualStyleBackColor = true;
            this.External1HighAlarmCheckBox.Click += new System.EventHandler(this.CheckExternal1AlarmCheckBox);
            // 
            // External3HighAlarmCheckBox
            // 
            resources.ApplyResources(this.External3HighAlarmCheckBox, "External3HighAlarmCheckBox");
            this.External3HighAlarmCheckBox.Name = "External3HighAlarmCheckBox";
            this.External3HighAlarmCheckBox.UseVisualStyleBackColor = true;
            this.External3HighAlarmCheckBox.Click += new System.EventHandler(this.CheckExternal3AlarmCheckBox);
            // 
            // External2HighAlarmCheckBox
            // 
            resources.ApplyResources(this.External2HighAlarmCheckBox, "External2HighAlarmCheckBox");
            this.External2HighAlarmCheckBox.Name = "External2HighAlarmCheckBox";
            this.External2HighAlarmCheckBox.UseVisualStyleBackColor = true;
            this.External2HighAlarmCheckBox.Click += new System.EventHandler(this.CheckExternal2AlarmCheckBox);
            // 
            // External4HighAlarmCheckBox
            // 
            resources.ApplyResources(this.External4HighAlarmCheckBox, "External4HighAlarmCheckBox");
            this.External4HighAlarmCheckBox.Name = "External4HighAlarmCheckBox";
            this.External4HighAlarmCheckBox.UseVisualStyleBackColor = true;
            this.External4HighAlarmCheckBox.Click += new System.EventHandler(this.CheckExternal4AlarmCheckBox);
            // 
            // TemperatureHighAlarmCheckBox
            // 
            resources.ApplyResources(this.TemperatureHighAlarmCheckBox, "TemperatureHighAlarmCheckBox");
            this.TemperatureHighAlarmCheckBox.Name = "TemperatureHighAlarmCheckBox";
            this.TemperatureHighAlarmCheckBox.UseVisualStyleBackColor = true;
            this.TemperatureHighAlarmCheckBox.Click += new System.EventHandler(this.CheckInternalTemperatureAlarmCheckBox);
            // 
            // HumidityLowWarningCheckBox
            // 
            resources.ApplyResources(this.HumidityLowWarningCheckBox, "HumidityLowWarningCheckBox");
            this.HumidityLowWarningCheckBox.Name = "HumidityLowWarningCheckBox";
            this.HumidityLowWarningCheckBox.UseVisualStyleBackColor = true;
            this.HumidityLowWarningCheckBox.Click += new System.EventHandler(this.CheckInternalHumidityAlarmCheckBox);
            // 
            // External1LowWarningCheckBox
            // 
            resources.ApplyResources(this.External1LowWarningCheckBox, "External1LowWarningCheckBox");
            this.External1LowWarningCheckBox.Name = "External1LowWarningCheckBox";
            this.External1LowWarningCheckBox.UseVisualStyleBackColor = true;
            this.External1LowWarningCheckBox.Click += new System.EventHandler(this.CheckExternal1AlarmCheckBox);
            // 
            // External3LowWarningCheckBox
            // 
            resources.ApplyResources(this.External3LowWarningCheckBox, "External3LowWarningCheckBox");
            this.External3LowWarningCheckBox.Name = "External3LowWarningCheckBox";
            this.External3LowWarningCheckBox.UseVisualStyleBackColor = true;
            this.External3LowWarningCheckBox.Click += new System.EventHandler(this.CheckExternal3AlarmCheckBox);
            // 
            // External2LowWarningCheckBox
            // 
            resources.ApplyResources(this.External2LowWarningCheckBox, "External2LowWarningCheckBox");
            this.External2LowWarningCheckBox.Name = "External2LowWarningCheckBox";
            this.External2LowWarningCheckBox.UseVisualStyleBackColor = true;
            this.External2LowWarningCheckBox.Click += new System.EventHandler(this.CheckExternal2AlarmCheckBox);
            // 
            // External4LowWarningCheckBox
            // 
            resources.ApplyResources(this.External4LowWarningCheckBox, "External4LowWarningCheckBox");
            this.External4LowWarningCheckBox.Name = "External4LowWarningCheckBox";
            this.External4LowWarningCheckBox.UseVisualStyleBackColor = true;
            this.External4LowWarningCheckBox.Click += new System.EventHandler(this.CheckExternal4AlarmCheckBox);
            // 
            // TemperatureLowWarningCheckBox
            // 
            resources.ApplyResources(this.TemperatureLowWarningCheckBox, "TemperatureLowWarningCheckBox");
            this.TemperatureLowWarningCheckBox.Name = "TemperatureLowWarningCheckBox";
            this.TemperatureLowWarningCheckBox.UseVisualStyleBackColor = true;
            this.TemperatureLowWarningCheckBox.Click += new System.EventHandler(this.CheckInternalTemperatureAlarmCheckBox);
            // 
            // HumidityHighWarningCheckBox
            // 
            resources.ApplyResources(this.HumidityHighWarningCheckBox, "HumidityHighWarningCheckBox");
            this.HumidityHighWarningCheckBox.Name = "HumidityHighWarningCheckBox";
            this.HumidityHighWarningCheckBox.UseVisualStyleBackColor = true;
            this.HumidityHighWarningCheckBox.Click += new System.EventHandler(this.CheckInternalHumidityAlarmCheckBox);
            // 
            // External1HighWarningCheckBox
            // 
            resources.ApplyResources(this.External1HighWarningCheckBox, "External1HighWarningCheckBox");
            this.External1HighWarningCheckBox.Name = "External1HighWarningCheckBox";
            this.External1HighWarningCheckBox.UseVisualStyleBackColor = true;
            this.External1HighWarningCheckBox.Click += new System.EventHandler(this.CheckExternal1AlarmCheckBox);
            // 
            // External3HighWarningCheckBox
            // 
            resources.ApplyResources(this.External3HighWarningCheckBox, "External3HighWarningCheckBox");
            this.External3HighWarningCheckBox.Name = "External3HighWarningCheckBox";
            this.External3HighWarningCheckBox.UseVisualStyleBackColor = true;
            this.External3HighWarningCheckBox.Click += new System.EventHandler(this.CheckExternal3AlarmCheckBox);
            // 
            // External2HighWarningCheckBox
            // 
            resources.ApplyResources(this.External2HighWarningCheckBox, "External2HighWarningCheckBox");
            this.External2HighWarningCheckBox.Name = "External2HighWarningCheckBox";
            this.External2HighWarningCheckBox.UseVisualStyleBackColor = true;
            this.External2HighWarningCheckBox.Click += new System.EventHandler(this.CheckExternal2AlarmCheckBox);
            // 
            // External4HighWarningCheckBox
            // 
            resources.ApplyResources(this.External4HighWarningCheckBox, "External4HighWarningCheckBox");
            this.External4HighWarningCheckBox.Name = "External4HighWarningCheckBox";
            this.External4HighWarningCheckBox.UseVisualStyleBackColor = true;
            this.External4HighWarningCheckBox.Click += new System.EventHandler(this.CheckExternal4AlarmCheckBox);
            // 
            // TemperatureHighWarningCheckBox
            // 
            resources.ApplyResources(this.TemperatureHighWarningCheckBox, "TemperatureHighWarningCheckBox");
            this.TemperatureHighWarningCheckBox.Name = "TemperatureHighWarningCheckBox";
            this.TemperatureHighWarningCheckBox.UseVisualStyleBackColor = true;
            this.TemperatureHighWarningCheckBox.Click += new System.EventHandler(this.CheckInternalTemperatureAlarmCheckBox);
            // 
            // LowWarningLabel
            // 
            resources.ApplyResources(this.LowWarningLabel, "LowWarningLabel");
            this.LowWarningLabel.Name = "LowWarningLabel";
            // 
            // HighWarningLabel
            // 
            resources.ApplyResources(this.HighWarningLabel, "HighWarningLabel");
            this.HighWarningLabel.Name = "HighWarningLabel";
            // 
            // TemperatureLowWarningTextBox
            // 
            resources.ApplyResources(this.TemperatureLowWarningTextBox, "TemperatureLowWarningTextBox");
            this.TemperatureLowWarningTextBox.Name = "TemperatureLowWarningTextBox";
            this.TemperatureLowWarningTextBox.Leave += new EventHandler(this.LeaveTemperatureAlarmTextBoxes);
            // 
            // External1HighWarningTextBox
            // 
            resources.ApplyResources(this.External1HighWarningTextBox, "External1HighWarningTextBox");
            this.External1HighWarningTextBox.Name = "External1HighWarningTextBox";
            this.External1HighWarningTextBox.Leave += new EventHandler(this.LeaveExternal1AlarmTextBoxes);
            // 
            // HumidityLowWarningTextBox
            // 
            resources.ApplyResources(this.HumidityLowWarningTextBox, "HumidityLowWarningTextBox");
            this.HumidityLowWarningTextBox.Name = "HumidityLowWarningTextBox";
            this.HumidityLowWarningTextBox.Leave += new EventHandler(this.LeaveHumidityAlarmTextBoxes);
            // 
            // External4HighWarningTextBox
            // 
            resources.ApplyResources(this.External4HighWarningTextBox, "External4HighWarningTextBox");
            this.External4HighWarningTextBox.Name = "External4HighWarningTextBox";
            this.External4HighWarningTextBox.Leave += new EventHandler(this.LeaveExternal4AlarmTextBoxes);
            // 
            // External2LowWarningTextBox
            // 
            resources.ApplyResources(this.External2LowWarningTextBox, "External2LowWarningTextBox");
            this.External2LowWarningTextBox.Name = "External2LowWarningTextBox";
            this.External2LowWarningTextBox.Leave += new EventHandler(this.LeaveExternal2AlarmTextBoxes);
            // 
            // External3HighWarningTextBox
            // 
            resources.ApplyResources(this.External3HighWarningTextBox, "External3HighWarningTextBox");
            this.External3HighWarningTextBox.Name = "External3HighWarningTextBox";
            this.External3HighWarningTextBox.Leave += new EventHandler(this.LeaveExternal3AlarmTextBoxes);
            // 
            // External3LowWarningTextBox
            // 
            resources.ApplyResources(this.External3LowWarningTextBox, "External3LowWarningTextBox");
            this.External3LowWarningTextBox.Name = "External3LowWarningTextBox";
            this.External3LowWarningTextBox.Leave += new EventHandler(this.LeaveExternal3AlarmTextBoxes);
            // 
            // External2HighWarningTextBox
            // 
            resources.ApplyResources(this.External2HighWarningTextBox, "External2HighWarningTextBox");
            this.External2HighWarningTextBox.Name = "External2HighWarningTextBox";
            this.External2HighWarningTextBox.Leave += new EventHandler(this.LeaveExternal2AlarmTextBoxes);
            // 
            // External4LowWarningTextBox
            // 
            resources.ApplyResources(this.External4LowWarningTextBox, "External4LowWarningTextBox");
            this.External4LowWarningTextBox.Name = "External4LowWarningTextBox";
            this.External4LowWarningTextBox.Leave += new EventHandler(this.LeaveExternal4AlarmTextBoxes);
            // 
            // HumidityHighWarningTextBox
            // 
            resources.ApplyResources(this.HumidityHighWarningTextBox, "HumidityHighWarningTextBox");
            this.HumidityHighWarningTextBox.Name = "HumidityHighWarningTextBox";
            this.HumidityHighWarningTextBox.Leave += new EventHandler(this.LeaveHumidityAlarmTextBoxes);
            // 
            // External1LowWarningTextBox
            // 
            resources.ApplyResources(this.External1LowWarningTextBox, "External1LowWarningTextBox");
            this.External1LowWarningTextBox.Name = "External1LowWarningTextBox";
            this.External1LowWarningTextBox.Leave += new EventHandler(this.LeaveExternal1AlarmTextBoxes);
            // 
            // TemperatureHighWarningTextBox
            // 
            resources.ApplyResources(this.TemperatureHighWarningTextBox, "TemperatureHighWarningTextBox");
            this.TemperatureHighWarningTextBox.Name = "TemperatureHighWarningTextBox";
            this.TemperatureHighWarningTextBox.Leave += new EventHandler(this.LeaveTemperatureAlarmTextBoxes);
            // 
            // GSMSettings
            // 
            this.GSMSettings.Controls.Add(this.AlarmSettingsGroup);
            this.GSMSettings.Controls.Add(this.ConnectivitySettingsGroup);
            resources.ApplyResources(this.GSMSettings, "GSMSettings");
            this.GSMSettings.Name = "GSMSettings";
            this.GSMSettings.UseVisualStyleBackColor = true;
            // 
            // AlarmSettingsGroup
            // 
            this.AlarmSettingsGroup.Controls.Add(this.label5);
            this.AlarmSettingsGroup.Controls.Add(this.AddContactsButton);
            this.AlarmSettingsGroup.Controls.Add(this.ContactInfoFlowLayout);
            this.AlarmSettingsGroup.Controls.Add(this.SendSMSOnAlarmCheckBox);
            resources.ApplyResources(this.AlarmSettingsGroup, "AlarmSettingsGroup");
            this.AlarmSettingsGroup.Name = "AlarmSettingsGroup";
            this.AlarmSettingsGroup.TabStop = false;
            // 
            // label5
            // 
            this.label5.ForeColor = Color.Gray;
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // AddContactsButton
            // 
            resources.ApplyResources(this.AddContactsButton, "AddContactsButton");
            this.AddContactsButton.Name = "AddContactsButton";
            this.AddContactsButton.UseVisualStyleBackColor = true;
            this.AddContactsButton.Click += new System.EventHandler(this.AddContactsButton_Click);
            // 
            // ContactInfoFlowLayout
            // 
            resources.ApplyResources(this.ContactInfoFlowLayout, "ContactInfoFlowLayout");
            this.ContactInfoFlowLayout.Name = "ContactInfoFlowLayout";
            // 
            // SendSMSOnAlarmCheckBox
            // 
            resources.ApplyResources(this.SendSMSOnAlarmCheckBox, "SendSMSOnAlarmCheckBox");
            this.SendSMSOnAlarmCheckBox.Name = "SendSMSOnAlarmCheckBox";
            this.SendSMSOnAlarmCheckBox.UseVisualStyleBackColor = true;
            this.SendSMSOnAlarmCheckBox.CheckedChanged += new System.EventHandler(this.SendSMSOnAlarmCheckBox_CheckedChanged);
            // 
            // ConnectivitySettingsGroup
            // 
            this.ConnectivitySettingsGroup.Controls.Add(this.DNSLabel);
            this.ConnectivitySettingsGroup.Controls.Add(this.GSMPortTextBox);
            this.ConnectivitySettingsGroup.Controls.Add(this.DNSTextBox);
            this.ConnectivitySettingsGroup.Controls.Add(this.GSMPortLabel);
            resources.ApplyResources(this.ConnectivitySettingsGroup, "ConnectivitySettingsGroup");
            this.ConnectivitySettingsGroup.Name = "ConnectivitySettingsGroup";
            this.ConnectivitySettingsGroup.TabStop = false;
            // 
            // DNSLabel
            // 
            resources.ApplyResources(this.DNSLabel, "DNSLabel");
            this.DNSLabel.Name = "DNSLabel";
            // 
            // GSMPortTextBox
            // 
            resources.ApplyResources(this.GSMPortTextBox, "GSMPortTextBox");
            this.GSMPortTextBox.Name = "GSMPortTextBox";
            // 
            // DNSTextBox
            // 
            resources.ApplyResources(this.DNSTextBox, "DNSTextBox");
            this.DNSTextBox.Name = "DNSTextBox";
            // 
            // GSMPortLabel
            // 
            resources.ApplyResources(this.GSMPortLabel, "GSMPortLabel");
            this.GSMPortLabel.Name = "GSMPortLabel";
            // 
            // SetupForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.SetupTabControl);
            this.Controls.Add(this.SendSetupAndRunButton);
            this.Controls.Add(this.CloseButton);
            this.Controls.Add(this.SendSetupButton);
            this.FormBorderStyle = FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SetupForm";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.SetupForm_Load);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.SetupForm_KeyPress);
            this.SetupTabControl.ResumeLayout(false);
            this.DeviceListPage.ResumeLayout(false);
            ((ISupportInitialize)(this.DeviceGridView)).EndInit();
            this.DeviceSetupPage.ResumeLayout(false);
            this.DeviceSetupPage.PerformLayout();
            ((ISupportInitialize)(this.BatteryPictureBox)).EndInit();
            this.AlarmSetupPage.ResumeLayout(false);
            this.AlarmSetupPage.PerformLayout();
            ((ISupportInitialize)(this.pictureBox1)).EndInit();
            this.GSMSettings.ResumeLayout(false);
            this.AlarmSettingsGroup.ResumeLayout(false);
            this.AlarmSettingsGroup.PerformLayout();
            this.ConnectivitySettingsGroup.ResumeLayout(false);
            this.ConnectivitySettingsGroup.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
