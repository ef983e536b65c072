using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace DataNetR3
{
  partial class DefineSensorsForm
  {
    private IContainer components;
    private Label DefinedSensorsListLabel;
    private ListBox DefinedSensorListBox;
    private Label SensorNameLabel;
    private Label SensorUnitLabel;
    private Label BaseSensorLabel;
    private TextBox SensorNameTextBox;
    private TextBox SensorUnitTextBox;
    private ComboBox BaseSensorsComboBox;
    private Label Value1Label;
    private Label Value2Label;
    private TextBox BaseSensorValue1TextBox;
    private TextBox NewDefinedSensor1TextBox;
    private TextBox NewDefinedSensor2TextBox;
    private TextBox BaseSensorValue2TextBox;
    private Label SensorValueLabel;
    private Label RealValueLabel;
    private GroupBox DefineValuesGroupBox;
    private Button NewSensorButton;
    private Button CancelBtn;
    private Label DecimalPlacesLabel;
    private ComboBox DecimalPlacesComboBox;
    private GroupBox SensorPropertiesGroupBox;
    private Button EditSensorButton;
    private Button SaveButton;
    private ComboBox UnitTypeComboBox;
    private ToolTip toolTip;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
        components.Dispose();

      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      components = new Container();
      ComponentResourceManager resources = new ComponentResourceManager(typeof(DefineSensorsForm));
      DefinedSensorsListLabel = new Label();
      DefinedSensorListBox = new ListBox();
      SensorNameLabel = new Label();
      SensorUnitLabel = new Label();
      BaseSensorLabel = new Label();
      SensorNameTextBox = new TextBox();
      SensorUnitTextBox = new TextBox();
      BaseSensorsComboBox = new ComboBox();
      Value1Label = new Label();
      Value2Label = new Label();
      BaseSensorValue1TextBox = new TextBox();
      NewDefinedSensor1TextBox = new TextBox();
      NewDefinedSensor2TextBox = new TextBox();
      BaseSensorValue2TextBox = new TextBox();
      SensorValueLabel = new Label();
      RealValueLabel = new Label();
      DefineValuesGroupBox = new GroupBox();
      NewSensorButton = new Button();
      CancelBtn = new Button();
      DecimalPlacesLabel = new Label();
      DecimalPlacesComboBox = new ComboBox();
      SensorPropertiesGroupBox = new GroupBox();
      UnitTypeComboBox = new ComboBox();
      EditSensorButton = new Button();
      SaveButton = new Button();
      toolTip = new ToolTip(components);
      DefineValuesGroupBox.SuspendLayout();
      SensorPropertiesGroupBox.SuspendLayout();
      SuspendLayout();
      // 
      // DefinedSensorsListLabel
      // 
      resources.ApplyResources(DefinedSensorsListLabel, "DefinedSensorsListLabel");
      DefinedSensorsListLabel.Name = "DefinedSensorsListLabel";
      // 
      // DefinedSensorListBox
      // 
      DefinedSensorListBox.FormattingEnabled = true;
      resources.ApplyResources(DefinedSensorListBox, "DefinedSensorListBox");
      DefinedSensorListBox.Name = "DefinedSensorListBox";
      DefinedSensorListBox.SelectedIndexChanged += new EventHandler(DefinedSensorListBox_SelectedIndexChanged);
      // 
      // SensorNameLabel
      // 
      resources.ApplyResources(SensorNameLabel, "SensorNameLabel");
      SensorNameLabel.Name = "SensorNameLabel";
      // 
      // SensorUnitLabel
      // 
      resources.ApplyResources(SensorUnitLabel, "SensorUnitLabel");
      SensorUnitLabel.Name = "SensorUnitLabel";
      // 
      // BaseSensorLabel
      // 
      resources.ApplyResources(BaseSensorLabel, "BaseSensorLabel");
      BaseSensorLabel.Name = "BaseSensorLabel";
      // 
      // SensorNameTextBox
      // 
      resources.ApplyResources(SensorNameTextBox, "SensorNameTextBox");
      SensorNameTextBox.Name = "SensorNameTextBox";
      SensorNameTextBox.TextChanged += new EventHandler(SensorNameTextBox_TextChanged);
      SensorNameTextBox.KeyPress += new KeyPressEventHandler(SensorNameValidateKeyPress);
      SensorNameTextBox.Leave += new EventHandler(SensorNameTextBox_Leave);
      // 
      // SensorUnitTextBox
      // 
      resources.ApplyResources(SensorUnitTextBox, "SensorUnitTextBox");
      SensorUnitTextBox.Name = "SensorUnitTextBox";
      SensorUnitTextBox.TextChanged += new EventHandler(SensorUnitTextBox_TextChanged);
      SensorUnitTextBox.KeyPress += new KeyPressEventHandler(ValidateKeyPress);
      SensorUnitTextBox.Leave += new EventHandler(SensorUnitTextBox_Leave);
      // 
      // BaseSensorsComboBox
      // 
      BaseSensorsComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
      BaseSensorsComboBox.DropDownWidth = 160;
      BaseSensorsComboBox.FormattingEnabled = true;
      resources.ApplyResources(BaseSensorsComboBox, "BaseSensorsComboBox");
      BaseSensorsComboBox.Name = "BaseSensorsComboBox";
      BaseSensorsComboBox.SelectedIndexChanged += new EventHandler(BaseSensorsComboBox_SelectedIndexChanged);
      BaseSensorsComboBox.Leave += new EventHandler(BaseSensorsComboBox_Leave);
      // 
      // Value1Label
      // 
      resources.ApplyResources(Value1Label, "Value1Label");
      Value1Label.Name = "Value1Label";
      // 
      // Value2Label
      // 
      resources.ApplyResources(Value2Label, "Value2Label");
      Value2Label.Name = "Value2Label";
      // 
      // BaseSensorValue1TextBox
      // 
      resources.ApplyResources(BaseSensorValue1TextBox, "BaseSensorValue1TextBox");
      BaseSensorValue1TextBox.Name = "BaseSensorValue1TextBox";
      BaseSensorValue1TextBox.TextChanged += new EventHandler(BaseSensorValue1TextBox_TextChanged);
      BaseSensorValue1TextBox.Leave += new EventHandler(BaseSensorValue1TextBox_Leave);
      // 
      // NewDefinedSensor1TextBox
      // 
      resources.ApplyResources(NewDefinedSensor1TextBox, "NewDefinedSensor1TextBox");
      NewDefinedSensor1TextBox.Name = "NewDefinedSensor1TextBox";
      NewDefinedSensor1TextBox.TextChanged += new EventHandler(NewDefinedSensor1TextBox_TextChanged);
      NewDefinedSensor1TextBox.Leave += new EventHandler(NewDefinedSensor1TextBox_Leave);
      // 
      // NewDefinedSensor2TextBox
      // 
      resources.ApplyResources(NewDefinedSensor2TextBox, "NewDefinedSensor2TextBox");
      NewDefinedSensor2TextBox.Name = "NewDefinedSensor2TextBox";
      NewDefinedSensor2TextBox.TextChanged += new EventHandler(NewDefinedSensor2TextBox_TextChanged);
      NewDefinedSensor2TextBox.Leave += new EventHandler(NewDefinedSensor2TextBox_Leave);
      // 
      // BaseSensorValue2TextBox
      // 
      resources.ApplyResources(BaseSensorValue2TextBox, "BaseSensorValue2TextBox");
      BaseSensorValue2TextBox.Name = "BaseSensorValue2TextBox";
      BaseSensorValue2TextBox.TextChanged += new EventHandler(BaseSensorValue2TextBox_TextChanged);
      BaseSensorValue2TextBox.Leave += new EventHandler(BaseSensorValue2TextBox_Leave);
      // 
      // SensorValueLabel
      // 
      resources.ApplyResources(SensorValueLabel, "SensorValueLabel");
      SensorValueLabel.Name = "SensorValueLabel";
      // 
      // RealValueLabel
      // 
      resources.ApplyResources(RealValueLabel, "RealValueLabel");
      RealValueLabel.Name = "RealValueLabel";
      // 
      // DefineValuesGroupBox
      // 
      DefineValuesGroupBox.Controls.Add(RealValueLabel);
      DefineValuesGroupBox.Controls.Add(SensorValueLabel);
      DefineValuesGroupBox.Controls.Add(BaseSensorValue2TextBox);
      DefineValuesGroupBox.Controls.Add(NewDefinedSensor2TextBox);
      DefineValuesGroupBox.Controls.Add(NewDefinedSensor1TextBox);
      DefineValuesGroupBox.Controls.Add(BaseSensorValue1TextBox);
      DefineValuesGroupBox.Controls.Add(Value2Label);
      DefineValuesGroupBox.Controls.Add(Value1Label);
      resources.ApplyResources(DefineValuesGroupBox, "DefineValuesGroupBox");
      DefineValuesGroupBox.Name = "DefineValuesGroupBox";
      DefineValuesGroupBox.TabStop = false;
      // 
      // NewSensorButton
      // 
      resources.ApplyResources(NewSensorButton, "NewSensorButton");
      NewSensorButton.Name = "NewSensorButton";
      NewSensorButton.UseVisualStyleBackColor = true;
      NewSensorButton.Click += new EventHandler(AddSensorButton_Click);
      // 
      // CancelBtn
      // 
      resources.ApplyResources(CancelBtn, "CancelBtn");
      CancelBtn.Name = "CancelBtn";
      CancelBtn.UseVisualStyleBackColor = true;
      CancelBtn.Click += new EventHandler(CancelButton_Click);
      // 
      // DecimalPlacesLabel
      // 
      resources.ApplyResources(DecimalPlacesLabel, "DecimalPlacesLabel");
      DecimalPlacesLabel.Name = "DecimalPlacesLabel";
      // 
      // DecimalPlacesComboBox
      // 
      DecimalPlacesComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
      DecimalPlacesComboBox.FormattingEnabled = true;
      resources.ApplyResources(DecimalPlacesComboBox, "DecimalPlacesComboBox");
      DecimalPlacesComboBox.Name = "DecimalPlacesComboBox";
      DecimalPlacesComboBox.SelectedIndexChanged += new EventHandler(DecimalPlacesComboBox_SelectedIndexChanged);
      DecimalPlacesComboBox.Leave += new EventHandler(DecimalPlacesComboBox_Leave);
      // 
      // SensorPropertiesGroupBox
      // 
      SensorPropertiesGroupBox.Controls.Add(DecimalPlacesComboBox);
      SensorPropertiesGroupBox.Controls.Add(DecimalPlacesLabel);
      SensorPropertiesGroupBox.Controls.Add(BaseSensorsComboBox);
      SensorPropertiesGroupBox.Controls.Add(SensorUnitTextBox);
      SensorPropertiesGroupBox.Controls.Add(SensorNameTextBox);
      SensorPropertiesGroupBox.Controls.Add(BaseSensorLabel);
      SensorPropertiesGroupBox.Controls.Add(SensorUnitLabel);
      SensorPropertiesGroupBox.Controls.Add(SensorNameLabel);
      SensorPropertiesGroupBox.Controls.Add(UnitTypeComboBox);
      resources.ApplyResources(SensorPropertiesGroupBox, "SensorPropertiesGroupBox");
      SensorPropertiesGroupBox.Name = "SensorPropertiesGroupBox";
      SensorPropertiesGroupBox.TabStop = false;
      // 
      // UnitTypeComboBox
      // 
      UnitTypeComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
      UnitTypeComboBox.FormattingEnabled = true;
      resources.ApplyResources(UnitTypeComboBox, "UnitTypeComboBox");
      UnitTypeComboBox.Name = "UnitTypeComboBox";
      UnitTypeComboBox.SelectedIndexChanged += new EventHandler(UnitTypeComboBox_SelectedIndexChanged);
      // 
      // EditSensorButton
      // 
      resources.ApplyResources(EditSensorButton, "EditSensorButton");
      EditSensorButton.Name = "EditSensorButton";
      EditSensorButton.UseVisualStyleBackColor = true;
      EditSensorButton.Click += new EventHandler(EditSensorButton_Click);
      // 
      // SaveButton
      // 
      resources.ApplyResources(SaveButton, "SaveButton");
      SaveButton.Name = "SaveButton";
      SaveButton.UseVisualStyleBackColor = true;
      SaveButton.Click += new EventHandler(SaveButton_Click);
      // 
      // DefineSensorsForm
      // 
      resources.ApplyResources(this, "$this");
      AutoScaleMode = AutoScaleMode.Font;
      Controls.Add(SaveButton);
      Controls.Add(EditSensorButton);
      Controls.Add(SensorPropertiesGroupBox);
      Controls.Add(CancelBtn);
      Controls.Add(NewSensorButton);
      Controls.Add(DefineValuesGroupBox);
      Controls.Add(DefinedSensorListBox);
      Controls.Add(DefinedSensorsListLabel);
      MaximizeBox = false;
      MinimizeBox = false;
      Name = "DefineSensorsForm";
      ShowInTaskbar = false;
      Load += new EventHandler(DefineSensorsForm_Load);
      Controls.SetChildIndex(DefinedSensorsListLabel, 0);
      Controls.SetChildIndex(DefinedSensorListBox, 0);
      Controls.SetChildIndex(DefineValuesGroupBox, 0);
      Controls.SetChildIndex(NewSensorButton, 0);
      Controls.SetChildIndex(CancelBtn, 0);
      Controls.SetChildIndex(SensorPropertiesGroupBox, 0);
      Controls.SetChildIndex(EditSensorButton, 0);
      Controls.SetChildIndex(SaveButton, 0);
      DefineValuesGroupBox.ResumeLayout(false);
      DefineValuesGroupBox.PerformLayout();
      SensorPropertiesGroupBox.ResumeLayout(false);
      SensorPropertiesGroupBox.PerformLayout();
      ResumeLayout(false);
      PerformLayout();
    }
  }
}
