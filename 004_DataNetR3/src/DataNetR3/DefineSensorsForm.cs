/*
 * Edits, in place, a caller-supplied list of user-defined sensors. Each sensor maps two readings
 * of a chosen base sensor onto two user values along a straight line, and the resulting start and
 * step values are stored on the sensor. Loading fills the combo boxes, and UpdateSensorList sorts
 * and shows the list. Choosing a sensor copies it into the controls through
 * UpdateAllFieldsBySensorList. SaveButton.Enabled doubles as the "unsaved changes" flag: every
 * edit handler sets it, and CheckIfChangesWereSaved asks before the form switches sensors or adds
 * one. SaveChanges runs CalculateSensorStartStep, writes the name and unit, and re-sorts, so
 * callers find the sensor again by name afterwards.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using DataNetBase.Forms;
using DataNetBase.Sensors;
using AuxiliaryLibrary.Tools;
using DataNetBase.Settings;
using CFR;
using System.Collections.Generic;
using DorbeRio.Definitions.EC8xx;

namespace DataNetR3
{
  internal partial class DefineSensorsForm : CustomForm
  {
    /// <summary>
    /// Limit checked by SensorNameValidateKeyPress: typing is blocked only once the text is longer
    /// than 10. With 10 characters an 11th is still accepted, and then further keys are refused.
    /// </summary>
    private const int MAXIMUM_SENSOR_NAME = 10;
    /// <summary>
    /// Shared with the caller and changed directly: sensors are added, removed, re-sorted and
    /// recalculated here, not in a copy.
    /// </summary>
    private DefinedSensorListClass DefinedSensorList;
    /// <summary>
    /// Index of the sensor whose values the controls hold, or -1 before any list is shown;
    /// UpdateSensorList resets it to the last entry.
    /// </summary>
    private int CurrentSelectedSensorIndex;
    /// <summary>
    /// Set while UpdateAllFieldsBySensorList fills the controls, so the base-combo handler does not
    /// overwrite the stored values with the base sensor's defaults.
    /// </summary>
    private bool UpdatingFieldsBySensorList;
    /// <summary>
    /// Sensor added by the New button but not yet saved; it is removed if the user declines to save
    /// or cancels, and cleared once saved.
    /// </summary>
    private SystemSensorInformation NewSensorInfo;
    /// <summary>
    /// Set by every SaveChanges call; on close it decides whether a sensor-cancellation action is
    /// logged in CFR mode.
    /// </summary>
    private bool ThereWasAChange;

    public DefineSensorsForm(DefinedSensorListClass DefinedSensorList)
    {
      InitializeComponent();
      // Makes the Escape key run CancelButton_Click, the same path as ValidateKeyPress's Escape
      // handling.
      CancelButton = CancelBtn;
      Icon = SettingsFile.BaseSettings.GetIcon();
      CurrentSelectedSensorIndex = -1;
      this.DefinedSensorList = DefinedSensorList;
      UpdatingFieldsBySensorList = false;

      ApplyCustomForm(this);
    }

    private void DefineSensorsForm_Load(object sender, EventArgs e)
    {
      // Unit types are bound before InitializeForm so the unit combo already has items when a
      // sensor's fields are shown.
      InitializeUnitTypeComboBox();
      InitializeForm();
    }

    private void InitializeUnitTypeComboBox()
    {
      // Items are the DefaultUnits objects; the combo shows their Name, and
      // UnitTypeComboBox_SelectedIndexChanged reads the selected object back as a UnitType.
      UnitTypeComboBox.DataSource = SensorDefinitions.DefaultUnits;
      UnitTypeComboBox.DisplayMember = "Name";
    }

    private void InitializeForm()
    {
      SensorNameTextBox.MaxLength = SensorInformation.SENSOR_NAME_SIZE;
      SensorUnitTextBox.MaxLength = SensorInformation.SENSOR_UNIT_SIZE;

      // Offers 0 to 6 decimal places, and the chosen index is the count itself;
      // UpdateAllFieldsBySensorList falls back to 2 for stored counts of 7 or more.
      for (int Index = 0; Index < 7; Index++)
        DecimalPlacesComboBox.Items.Add(Index.ToString());
      DecimalPlacesComboBox.SelectedIndex = 2;

      InitializeBaseSensorList();
      // Fills and selects the last sensor; its final step clears SaveButton, which the combo and
      // text assignments above have just enabled through their change handlers.
      UpdateSensorList();

      // Fields start read-only; the user must press Edit, which is only offered when a sensor is
      // selected.
      EnableAllFields(false);
      if (DefinedSensorListBox.SelectedIndex != -1)
        EditSensorButton.Enabled = true;
    }

    private void ValidateKeyPress(object sender, KeyPressEventArgs e)
    {
      // Character 27 is Escape: it closes the form through the cancel path instead of being typed.
      if (e.KeyChar == 27)
      {
        CancelBtn.PerformClick();
        e.Handled = true;
      }
      else if (!Validation.ValidateKey((byte) e.KeyChar))
      {
        e.Handled = true;
        // A rejected character is swallowed and named in a message box.
        MessageBox.Show("'" + e.KeyChar + "': " + SettingsFile.BaseSettings.GetString("MSG414"), SettingsFile.BaseSettings.ProductName);
      }
    }

    private void EnableAllFields(bool Enable)
    {
      // Both group boxes toggle together; the list box and the buttons are not affected.
      SensorPropertiesGroupBox.Enabled = DefineValuesGroupBox.Enabled = Enable;
    }

    private void InitializeBaseSensorList()
    {
      // The base sensors offered, in display order; a defined sensor whose type is not in this
      // list cannot be matched by UpdateAllFieldsBySensorList, so the combo keeps its previous
      // selection.
      ArrayList BaseSensorList = new ArrayList();
      BaseSensorList.Add(SensorInformation.SystemSensorInfoList[SensorTypeEnum.SensorTypeTemperatureMilivolt]);
      BaseSensorList.Add(SensorInformation.SystemSensorInfoList[SensorTypeEnum.SensorTypeTemperatureCurrent]);
      BaseSensorList.Add(SensorInformation.SystemSensorInfoList[SensorTypeEnum.SensorTypeAnalog2V]);
      BaseSensorList.Add(SensorInformation.SystemSensorInfoList[SensorTypeEnum.SensorTypeCurrentCurrent]);
      BaseSensorList.Add(SensorInformation.SystemSensorInfoList[SensorTypeEnum.SensorTypePt1000]);
      BaseSensorList.Add(SensorInformation.SystemSensorInfoList[SensorTypeEnum.SensorTypePt385_200R]);
      BaseSensorList.Add(SensorInformation.SystemSensorInfoList[SensorTypeEnum.SensorTypePt385]);
      BaseSensorList.Add(SensorInformation.SystemSensorInfoList[SensorTypeEnum.SensorTypeResistor]);
      BaseSensorList.Add(SensorInformation.SystemSensorInfoList[SensorTypeEnum.SensorTypeResistor100R]);
      BaseSensorList.Add(SensorInformation.SystemSensorInfoList[SensorTypeEnum.SensorTypeUserMili]);

      BaseSensorsComboBox.DataSource = BaseSensorList;
      BaseSensorsComboBox.DisplayMember = "Name";
    }

    private void UpdateAllFieldsByBasedSensor()
    {
      // Runs only for user-driven base changes: both value pairs are reset to the base sensor's
      // minimum and maximum, so the new mapping starts as identity.
      if (!UpdatingFieldsBySensorList)
      {
        SensorInformation BaseSensorInfo = (SensorInformation) BaseSensorsComboBox.SelectedValue;

        BaseSensorValue1TextBox.Text = BaseSensorInfo.SensorMinimum.ToString();
        BaseSensorValue2TextBox.Text = BaseSensorInfo.SensorMaximum.ToString();
        NewDefinedSensor1TextBox.Text = BaseSensorValue1TextBox.Text;
        NewDefinedSensor2TextBox.Text = BaseSensorValue2TextBox.Text;

        // The unit type picker appears only for base sensors that support unit types.
        UnitTypeComboBox.Visible = BaseSensorInfo.SensorSupportsUnitType;
      }
    }

    private void UpdateAllFieldsBySensorList()
    {
      // With no valid selection nothing is copied, but SaveButton is still cleared at the end.
      if ( (DefinedSensorListBox.SelectedIndex >= 0) &&
           (DefinedSensorListBox.SelectedIndex < DefinedSensorList.Count) )
      {
        SensorInformation CurrentSensorInfo = DefinedSensorList[DefinedSensorListBox.SelectedIndex];
        int Index;

        // Blocks UpdateAllFieldsByBasedSensor, which the base combo change below would otherwise
        // trigger.
        UpdatingFieldsBySensorList = true;

        for (Index = 0; Index < BaseSensorsComboBox.Items.Count; Index++)
          if (((SensorInformation) BaseSensorsComboBox.Items[Index]).SensorType == CurrentSensorInfo.SensorType)
            break;

        if (Index < BaseSensorsComboBox.Items.Count)
          BaseSensorsComboBox.SelectedIndex = Index;

        SystemSensorInformation BaseSensorInfo = (SystemSensorInformation) BaseSensorsComboBox.SelectedValue;

        UnitTypeComboBox.Visible = BaseSensorInfo.SensorSupportsUnitType;
        SensorNameTextBox.Text = CurrentSensorInfo.SensorName;
        SensorUnitTextBox.Text = CurrentSensorInfo.SensorUnit;

        // A start and step of 0 mark a sensor never calculated, as a new one from the New button
        // is; it shows the base sensor's full range on both sides.
        if ( (CurrentSensorInfo.StartValue == 0) &&
             (CurrentSensorInfo.StepValue == 0) )
        {
          BaseSensorValue1TextBox.Text = NewDefinedSensor1TextBox.Text = BaseSensorInfo.SensorMinimum.ToString();
          BaseSensorValue2TextBox.Text = NewDefinedSensor2TextBox.Text = BaseSensorInfo.SensorMaximum.ToString();
        }
        else
        {
          // Stored digital values are turned back into base-sensor units for display, the reverse
          // of GetDigitalValueFromSensorValue in CalculateSensorStartStep.
          BaseSensorValue1TextBox.Text = BaseSensorInfo.GetSensorValueFromDigitalValue((uint) CurrentSensorInfo.DefinedFirstValue).ToString();
          BaseSensorValue2TextBox.Text = BaseSensorInfo.GetSensorValueFromDigitalValue((uint) CurrentSensorInfo.DefinedSecondValue).ToString();

          NewDefinedSensor1TextBox.Text = CurrentSensorInfo.DisplayedUserDefinedFirstValue.ToString();
          NewDefinedSensor2TextBox.Text = CurrentSensorInfo.DisplayedUserDefinedSecondValue.ToString();
        }

        // Corrects an out-of-range decimal count on the list entry itself, and the FormatString
        // below is also written to the entry, even if the user never saves.
        if ( (BaseSensorInfo.NumberOfDecimalPlaces < 0) ||
             (DefinedSensorList[DefinedSensorListBox.SelectedIndex].NumberOfDecimalPlaces >= DecimalPlacesComboBox.Items.Count) )
          DefinedSensorList[DefinedSensorListBox.SelectedIndex].NumberOfDecimalPlaces = 2;

        DecimalPlacesComboBox.SelectedIndex = DefinedSensorList[DefinedSensorListBox.SelectedIndex].NumberOfDecimalPlaces;
        DefinedSensorList[DefinedSensorListBox.SelectedIndex].FormatString = "f" + DefinedSensorList[DefinedSensorListBox.SelectedIndex].NumberOfDecimalPlaces.ToString();

        UpdatingFieldsBySensorList = false;
      }

      // Control assignments above fire the TextChanged and SelectedIndexChanged handlers, which
      // enable SaveButton; this resets it so a freshly shown sensor counts as unchanged.
      SaveButton.Enabled = false;
    }
  
    private void DefinedSensorListBox_SelectedIndexChanged(object sender, EventArgs e)
    {
      // Acts only when moving from one known sensor to a different one. The SelectedIndex
      // assignments inside re-enter this handler, but then both indexes are equal and nothing
      // runs.
      if ( (DefinedSensorListBox.SelectedIndex >= 0) &&
           (CurrentSelectedSensorIndex >= 0) &&
           (CurrentSelectedSensorIndex != DefinedSensorListBox.SelectedIndex) )
      {
        int SavedIndex = DefinedSensorListBox.SelectedIndex;
        // The name is kept because saving or discarding re-sorts the list and the chosen sensor's
        // index can move.
        string SelectedSensorName = DefinedSensorList[DefinedSensorListBox.SelectedIndex].SensorName;
        // The sensor being edited stays selected while its changes are saved.
        DefinedSensorListBox.SelectedIndex = CurrentSelectedSensorIndex;

        // Validation failed during the save: the edited sensor stays selected and the user's
        // choice is dropped.
        if (!CheckIfChangesWereSaved())
          return;

        // Finds the chosen sensor again by name; if no entry matches, the earlier index is used.
        CurrentSelectedSensorIndex = DefinedSensorList.FindIndex(delegate (SystemSensorInformation CurrentSensorInfo) { return (CurrentSensorInfo.SensorName == SelectedSensorName); });
        if (CurrentSelectedSensorIndex >= 0)
          DefinedSensorListBox.SelectedIndex = CurrentSelectedSensorIndex;
        else
          DefinedSensorListBox.SelectedIndex = CurrentSelectedSensorIndex = SavedIndex;

        UpdateAllFieldsBySensorList();
        EnableAllFields(false);
        EditSensorButton.Enabled = true;
      }
    }

    private void BaseSensorsComboBox_SelectedIndexChanged(object sender, EventArgs e)
    {
      // Picking a base sensor counts as an unsaved change and resets the value fields.
      SaveButton.Enabled = true;
      UpdateAllFieldsByBasedSensor();
    }

    bool SensorNameExists()
    {
      // Compares with every sensor except the selected one, so a sensor keeps its own name; the
      // string comparison is exact and case-sensitive.
      for (int Index = 0; Index < DefinedSensorList.Count; Index++)
        if (Index != DefinedSensorListBox.SelectedIndex)
          if (SensorNameTextBox.Text == DefinedSensorList[Index].SensorName)
            return true;

      return false;
    }

    private void SensorNameTextBox_Leave(object sender, EventArgs e)
    {
      // A duplicate name shows a message and pulls focus back into the name box.
      if (SensorNameExists())
      {
        MessageBox.Show(SettingsFile.BaseSettings.GetString("MSG767"), SettingsFile.BaseSettings.ProductName);
        SensorNameTextBox.Focus();
        return;
      }

      // Focus is also kept in the box when Validation.ValidateString rejects the text.
      if (!Validation.ValidateString(SensorNameTextBox.Text))
      {
        SensorNameTextBox.Focus();
        return;
      }
    }

    private void SensorUnitTextBox_Leave(object sender, EventArgs e)
    {
      // Focus stays in the unit box while Validation.ValidateString rejects its text.
      if (!Validation.ValidateString(SensorUnitTextBox.Text))
      {
        SensorUnitTextBox.Focus();
        return;
      }
    }

    private bool ValidateFields()
    {
      float BaseSensorValue1, BaseSensorValue2, SensorValue1, SensorValue2;
      bool ValidValues;

      // float.Parse uses the current culture; any box that does not parse fails the whole check.
      try
      {
        BaseSensorValue1 = float.Parse(BaseSensorValue1TextBox.Text);
        BaseSensorValue2 = float.Parse(BaseSensorValue2TextBox.Text);
        SensorValue1 = float.Parse(NewDefinedSensor1TextBox.Text);
        SensorValue2 = float.Parse(NewDefinedSensor2TextBox.Text);
      }
      catch (Exception ex)
      {
        Control Control = DefineValuesGroupBox;
        // The hint is shown over the value group for 3000 ms.
        toolTip.Show(SettingsFile.BaseSettings.GetString("MSG1826"), Control, 3000);
        return false;
      }

      // The base sensor decides whether the four values form an acceptable mapping; the hint then
      // names the allowed range with the two literal bounds below.
      ValidValues = ((SensorInformation) BaseSensorsComboBox.SelectedValue).ValidateDefinedSensorValues(BaseSensorValue1, BaseSensorValue2, SensorValue1, SensorValue2);

      if (!ValidValues)
        toolTip.Show(SettingsFile.BaseSettings.GetString("MSG1827") + (-1.7014117E+38f).ToString() + " - " + (1.7014117E+38f).ToString(), DefineValuesGroupBox, 3000);

      return ValidValues;
    }

    private bool SaveChanges() 
    {
      // Marks that something was saved in this session, used by CancelButton_Click for CFR
      // logging.
      ThereWasAChange = true;

      // Start and step are calculated from the controls before the name changes, while
      // CurrentSelectedSensorIndex still points at the edited sensor.
      CalculateSensorStartStep(CurrentSelectedSensorIndex);

      if ( (CurrentSelectedSensorIndex >= 0) &&
           (CurrentSelectedSensorIndex < DefinedSensorList.Count) )
      {
        DefinedSensorList[CurrentSelectedSensorIndex].SensorName = SensorNameTextBox.Text;
        DefinedSensorList[CurrentSelectedSensorIndex].SensorUnit = SensorUnitTextBox.Text;

        DefinedSensorListBox.Items[CurrentSelectedSensorIndex] = SensorNameTextBox.Text + " (" + SensorUnitTextBox.Text + ")";
      }

      SaveButton.Enabled = false;

      // Once saved, a new sensor is kept and can no longer be removed by cancel or by declining a
      // save.
      if (NewSensorInfo != null)
        NewSensorInfo = null;

      // Re-sorts by name and selects the last entry, so the saved sensor's index can change;
      // SaveButton_Click and the list handler locate it again by name.
      UpdateSensorList();

      EnableAllFields(false);
      EditSensorButton.Enabled = true;
      // Always reports success; CheckIfChangesWereSaved can fail only through ValidateFields.
      return true;
    }

    private bool CheckIfChangesWereSaved()
    {
      // Nothing to ask when SaveButton is disabled, meaning no edit since the last load or save.
      if (SaveButton.Enabled)
      {
        if (MessageBox.Show(SettingsFile.BaseSettings.GetString("MSG1106"), SettingsFile.BaseSettings.ProductName, MessageBoxButtons.YesNo) == DialogResult.Yes)
        {
          if (!ValidateFields() || !SaveChanges())
            return false;
        }
        else
        {
          // Declining discards only a new unsaved sensor; edits to an existing sensor are left
          // unsaved and are overwritten the next time its fields are shown.
          if (NewSensorInfo != null)
          {
            DefinedSensorList.Remove(NewSensorInfo);
            NewSensorInfo = null;

            UpdateSensorList();
          }
        }
      }

      return true;
    }

    private void AddSensorButton_Click(object sender, EventArgs e)
    {
      if (!CheckIfChangesWereSaved())
        return;

      // With no sensor yet, index 0 is used. Otherwise, when nothing is unsaved, the current
      // sensor's start and step are recalculated from the controls.
      if (CurrentSelectedSensorIndex < 0)
        CurrentSelectedSensorIndex = 0;
      else if (!SaveButton.Enabled)
        CalculateSensorStartStep(CurrentSelectedSensorIndex);

      NewSensorInfo = new SystemSensorInformation();
      // The shared counter is raised first, so each new sensor gets a fresh index.
      NewSensorInfo.Index = ++SettingsFile.BaseSettings.DefinedSensorIndexer;

      NewSensorInfo.SensorName = SettingsFile.BaseSettings.GetString("MSG768");
      NewSensorInfo.SensorUnit = "";

      // A start and step of 0 make UpdateAllFieldsBySensorList show the resistor base range for
      // the new sensor.
      NewSensorInfo.StartValue = 0;
      NewSensorInfo.StepValue = 0;

      NewSensorInfo.NumberOfDecimalPlaces = 2;
      NewSensorInfo.SensorType = SensorTypeEnum.SensorTypeResistor;

      NewSensorInfo.SensorMinimum = SensorInformation.SystemSensorInfoList[SensorTypeEnum.SensorTypeResistor].SensorMinimum;
      NewSensorInfo.SensorMaximum = SensorInformation.SystemSensorInfoList[SensorTypeEnum.SensorTypeResistor].SensorMaximum;

      // Appended unsorted at the end and selected; it is sorted in only when saved, by
      // SaveChanges.
      DefinedSensorList.Add(NewSensorInfo);
      DefinedSensorListBox.Items.Add(NewSensorInfo.SensorName + " (" + NewSensorInfo.SensorUnit + ")");
      // CurrentSelectedSensorIndex is set before SelectedIndex, so the change handler sees them
      // equal and does not ask to save again.
      DefinedSensorListBox.SelectedIndex = CurrentSelectedSensorIndex = DefinedSensorListBox.Items.Count - 1;

      UpdateAllFieldsBySensorList();

      EnableAllFields(true);

      // Set after UpdateAllFieldsBySensorList clears it, so the new sensor counts as unsaved until
      // saved or discarded.
      SaveButton.Enabled = true;
    }

    private void UpdateSensorList()
    {
      string Name;

      // Sorting first keeps list box rows aligned with DefinedSensorList indexes, which every
      // handler relies on.
      DefinedSensorList.SortBySensorName();

      // Clearing sets SelectedIndex to -1; the change handler ignores that.
      DefinedSensorListBox.Items.Clear();
      for (int Index = 0; Index < DefinedSensorList.Count; Index++)
      {
        Name = DefinedSensorList[Index].SensorName + " (" + DefinedSensorList[Index].SensorUnit + ")";
        DefinedSensorListBox.Items.Add(Name);
      }

      // The last entry is always selected after a rebuild, not the previously selected sensor.
      if (DefinedSensorListBox.Items.Count > 0)
        DefinedSensorListBox.SelectedIndex = CurrentSelectedSensorIndex = DefinedSensorListBox.Items.Count - 1;
      else
        EnableAllFields(false);

      UpdateAllFieldsBySensorList();
    }

    /// <summary>
    /// Builds a line through (BaseFirst, First) and (BaseSecond, Second). Example: base 4..20
    /// mapped to 0..100 gives commonVenue3 = 100 / 16 = 6.25 and Start = 0 - 6.25 * 4 = -25.
    /// </summary>
    private void CalculateSensorStartStep(int DefinedSensorIndex)
    {
      if ( (DefinedSensorIndex >= 0) &&
           (DefinedSensorIndex < DefinedSensorList.Count) )
      {
        SensorInformation BaseSensorInfo = (SensorInformation) BaseSensorsComboBox.SelectedValue;
        float BaseSignalFirstValue = float.Parse(BaseSensorValue1TextBox.Text);
        float BaseSignalSecondValue = float.Parse(BaseSensorValue2TextBox.Text);
        float FirstValue = float.Parse(NewDefinedSensor1TextBox.Text);
        float SecondValue = float.Parse(NewDefinedSensor2TextBox.Text);

        // Equal endpoints would divide by zero or give a flat line, so both sides fall back to the
        // base minimum and maximum, giving a slope of 1 and a start of 0.
        if ( (BaseSignalFirstValue == BaseSignalSecondValue) || 
             (FirstValue == SecondValue) )
        {
          BaseSignalFirstValue = FirstValue = BaseSensorInfo.SensorMinimum;
          BaseSignalSecondValue = SecondValue = BaseSensorInfo.SensorMaximum;
        }

        float commonVenue3 = (float)((SecondValue - FirstValue) / (BaseSignalSecondValue - BaseSignalFirstValue));
        float Start = (float)(FirstValue - (commonVenue3 * BaseSignalFirstValue));

        // Step is the value change across the type's span divided by its step count. In the
        // example above, an Analog2V type gives Delta = 20 * 6.25 = 125, and StepValue = 125 /
        // NumberOfSteps.
        int NumberOfSteps = SensorInformation.SystemSensorInfoList[BaseSensorInfo.SensorType].NumberOfSteps;
        float End = 0;

        switch(BaseSensorInfo.SensorType) 
        { 
          case SensorTypeEnum.SensorTypeResistor:          
            End = Start + (1 * commonVenue3);
            break; 
          case SensorTypeEnum.SensorTypePt1000:          
          case SensorTypeEnum.SensorTypePt385:          
          case SensorTypeEnum.SensorTypePt385_200R:          
            End = Start + (10 * commonVenue3);
            break; 
          case SensorTypeEnum.SensorTypeResistor100R:          
            End = Start + (50 * commonVenue3);
            break;  
          case SensorTypeEnum.SensorTypeTemperatureMilivolt:
          case SensorTypeEnum.SensorTypeTemperatureCurrent:
          case SensorTypeEnum.SensorTypeCurrentCurrent:
          case SensorTypeEnum.SensorTypeAnalog2V:
            End = Start + (20 * commonVenue3);
            break; 
          case SensorTypeEnum.SensorTypeUserMili:          
            End = (float)(Start + (BaseSensorInfo.SensorMaximum * commonVenue3));
            break; 
          // For any other type End stays 0, so Delta equals -Start.
          default:
            break;
        }

        float Delta = End - Start;

        DefinedSensorList[DefinedSensorIndex].StartValue = Start;
        DefinedSensorList[DefinedSensorIndex].StepValue = (float)(Delta / NumberOfSteps);
        DefinedSensorList[DefinedSensorIndex].UserDefinedSensor = true;
        DefinedSensorList[DefinedSensorIndex].SensorType = BaseSensorInfo.SensorType;
        DefinedSensorList[DefinedSensorIndex].DisplayedLoggerFirstValue = BaseSignalFirstValue;
        DefinedSensorList[DefinedSensorIndex].DisplayedLoggerSecondValue = BaseSignalSecondValue;
        // Base readings are stored as digital values, which UpdateAllFieldsBySensorList converts
        // back for display.
        DefinedSensorList[DefinedSensorIndex].DefinedFirstValue = BaseSensorInfo.GetDigitalValueFromSensorValue(BaseSignalFirstValue);
        DefinedSensorList[DefinedSensorIndex].DefinedSecondValue = BaseSensorInfo.GetDigitalValueFromSensorValue(BaseSignalSecondValue);
        // The alarm limits start at the user's two values; CalculateDecimalPointLocation may then
        // replace them.
        DefinedSensorList[DefinedSensorIndex].LowAlarmValue = DefinedSensorList[DefinedSensorIndex].DisplayedUserDefinedFirstValue = FirstValue;
        DefinedSensorList[DefinedSensorIndex].HighAlarmValue = DefinedSensorList[DefinedSensorIndex].DisplayedUserDefinedSecondValue = SecondValue;
        // The decimal count is the combo index, 0 to 6, and FormatString becomes "f" plus that
        // count, for example "f2".
        DefinedSensorList[DefinedSensorIndex].NumberOfDecimalPlaces = (byte) DecimalPlacesComboBox.SelectedIndex;
        DefinedSensorList[DefinedSensorIndex].FormatString = "f" + DefinedSensorList[DefinedSensorIndex].NumberOfDecimalPlaces.ToString();

        CalculateDecimalPointLocation(DefinedSensorList[DefinedSensorIndex]);
      }
    }

    /// <summary>
    /// Reads the decimal count from, and writes the alarm limits to, the sensor selected in the
    /// list box, which is not necessarily SensorInfo.
    /// </summary>
    public void CalculateDecimalPointLocation(SensorInformation SensorInfo)
    {
      SensorInfo.DefinedSensorDecimalPointLocation = DefinedSensorList[DefinedSensorListBox.SelectedIndex].NumberOfDecimalPlaces;
      SensorInfo.SortOutMinMax();

      // For sensor types whose enum value exceeds 15, the alarm limits become SensorInfo's minimum
      // and maximum after SortOutMinMax.
      if ( (int) SensorInfo.SensorType > 15)
      {
        DefinedSensorList[DefinedSensorListBox.SelectedIndex].LowAlarmValue = SensorInfo.SensorMinimum;
        DefinedSensorList[DefinedSensorListBox.SelectedIndex].HighAlarmValue = SensorInfo.SensorMaximum;
      }
    }

    private void DecimalPlacesComboBox_Leave(object sender, EventArgs e)
    {
    }

    private void BaseSensorsComboBox_Leave(object sender, EventArgs e)
    {
    }

    private void BaseSensorValue1TextBox_Leave(object sender, EventArgs e)
    {
      // Leaving a value box rewrites its text in the number's own format.
      UpdateTextBoxValue(BaseSensorValue1TextBox);
    }
    private void NewDefinedSensor1TextBox_Leave(object sender, EventArgs e)
    {
      UpdateTextBoxValue(NewDefinedSensor1TextBox);
    }

    private void BaseSensorValue2TextBox_Leave(object sender, EventArgs e)
    {
      UpdateTextBoxValue(BaseSensorValue2TextBox);
    }

    private void NewDefinedSensor2TextBox_Leave(object sender, EventArgs e)
    {
      UpdateTextBoxValue(NewDefinedSensor2TextBox);
    }

    /// <summary>
    /// Empty text becomes 0; unparseable text shows a message and also becomes 0. The finally block
    /// always writes the number back, for example "1.50" becomes "1.5", which fires TextChanged and
    /// enables SaveButton.
    /// </summary>
    private float UpdateTextBoxValue(TextBox myTextBox)
    {
      float ReturnValue = 0;

      try
      {
        if (myTextBox.Text != "")
          ReturnValue = float.Parse(myTextBox.Text);
      }
      catch
      {
        MessageBox.Show(SettingsFile.BaseSettings.GetString("MSG426"), SettingsFile.BaseSettings.ProductName);
      }
      finally
      {
        myTextBox.Text = ReturnValue.ToString();
      }

      return ReturnValue;
    }

    private void CancelButton_Click(object sender, EventArgs e)
    {
      // With unsaved changes, the user must confirm discarding them; answering No keeps the form
      // open.
      if (SaveButton.Enabled)
      {
        if (MessageBox.Show(SettingsFile.BaseSettings.GetString("MSG1107"), SettingsFile.BaseSettings.ProductName, MessageBoxButtons.YesNo) == DialogResult.Yes)
        {
          // Only a new unsaved sensor is removed; changes saved earlier stay in DefinedSensorList.
          if (NewSensorInfo != null)
          {
            DefinedSensorList.Remove(NewSensorInfo);
            NewSensorInfo = null;
          }

          // In CFR mode a cancellation is logged only if something was saved in this session.
          if ( (ThereWasAChange) &&
               (SettingsFile.BaseSettings.CFRMode) )
            SettingsFile.CFRDB.AddActionToDataBase(DataBaseActions.SENSOR_CANCELLATION, "", -1, "", "Sensor name: " + SensorNameTextBox.Text);

          DialogResult = DialogResult.Cancel;
          Close();
        }
      }
      else
      {
        // No unsaved changes: the form closes at once, with the same CFR logging rule.
        if ( (ThereWasAChange) &&
             (SettingsFile.BaseSettings.CFRMode) )
          SettingsFile.CFRDB.AddActionToDataBase(DataBaseActions.SENSOR_CANCELLATION, "", -1, "", "Sensor name: " + SensorNameTextBox.Text);

        DialogResult = DialogResult.Cancel;
        Close();
      }
    }

    /// <summary>
    /// These change handlers mark unsaved work; they also fire on programmatic assignments, which
    /// is why UpdateAllFieldsBySensorList clears SaveButton last.
    /// </summary>
    private void SensorNameTextBox_TextChanged(object sender, EventArgs e)
    {
      SaveButton.Enabled = true;
    }

    private void SensorUnitTextBox_TextChanged(object sender, EventArgs e)
    {
      SaveButton.Enabled = true;
    }

    private void DecimalPlacesComboBox_SelectedIndexChanged(object sender, EventArgs e)
    {
      SaveButton.Enabled = true;
    }

    private void BaseSensorValue1TextBox_TextChanged(object sender, EventArgs e)
    {
      SaveButton.Enabled = true;
    }

    private void BaseSensorValue2TextBox_TextChanged(object sender, EventArgs e)
    {
      SaveButton.Enabled = true;
    }

    private void NewDefinedSensor1TextBox_TextChanged(object sender, EventArgs e)
    {
      SaveButton.Enabled = true;
    }

    private void NewDefinedSensor2TextBox_TextChanged(object sender, EventArgs e)
    {
      SaveButton.Enabled = true;
    }

    private void SaveButton_Click(object sender, EventArgs e)
    {
      // The name is captured before SaveChanges re-sorts the list, so the saved sensor can be
      // found and reselected; if it is not found, the first entry is selected.
      string SelectedSensorName = SensorNameTextBox.Text;

      if (!ValidateFields())
        return;

      SaveChanges();
      CurrentSelectedSensorIndex = DefinedSensorList.FindIndex(delegate (SystemSensorInformation CurrentSensorInfo) { return (CurrentSensorInfo.SensorName == SelectedSensorName); });
      if (CurrentSelectedSensorIndex >= 0)
        DefinedSensorListBox.SelectedIndex = CurrentSelectedSensorIndex;
      else
        DefinedSensorListBox.SelectedIndex = CurrentSelectedSensorIndex = 0;

      // Refreshes the fields from the stored sensor, showing calculated values, and clears
      // SaveButton.
      UpdateAllFieldsBySensorList();
    }

    private void EditSensorButton_Click(object sender, EventArgs e)
    {
      // Edit unlocks both groups; they lock again on save or when another sensor is selected.
      EnableAllFields(true);
      EditSensorButton.Enabled = false;
    }

    private void UnitTypeComboBox_SelectedIndexChanged(object sender, EventArgs e)
    {
      // The unit picker changes the unit text only while it is shown, which marks the sensor as
      // unsaved.
      if (UnitTypeComboBox.Visible)
        SensorUnitTextBox.Text = (UnitTypeComboBox.SelectedItem as UnitType).Name;
    }

    private void SensorNameValidateKeyPress(object sender, KeyPressEventArgs e)
    {
      // Backspace and Escape always go through. Other keys are refused with a 2500 ms hint once
      // the name is longer than MAXIMUM_SENSOR_NAME; otherwise the usual key check applies, where
      // Escape still cancels.
      if ( (e.KeyChar != (char)Keys.Back) &&
           (e.KeyChar != (char)Keys.Escape) &&
           (SensorNameTextBox.Text.Length > MAXIMUM_SENSOR_NAME) )
      {
        e.Handled = true;
        toolTip.Show(SettingsFile.BaseSettings.GetString("MSG1828"), SensorNameTextBox, 2500);
      }
      else
        ValidateKeyPress(sender, e);
    }
  }
}
