/*
 * A serializable snapshot records one sensor's setup: its input, names, type, alarm and warning
 * thresholds with their enable flags, and the scaling fields of a user-defined sensor, stamped
 * with the time the snapshot was made. A snapshot is filled either by copying a
 * Sensors.SensorInformation or by the serialization constructor. That constructor reads values
 * under Settings.SettingsFileKey names, and GetObjectData writes values under the same names, so
 * the two must stay in step. GetAsString renders one separator-delimited row for listings.
 * SameSetupInfo tells whether two snapshots differ in any setting that matters. Serialization
 * failures are written to the device log and are not rethrown.
 */
using System;

namespace DataNetBase;

[Serializable]
[System.ComponentModel.Browsable(false)]
[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
public class SensorSetupInformation : BasicSetupInformation
{
  #region Constructors and destructor

  /// <summary>
  /// SetupTime is set to the current local time; every other property keeps its type default until
  /// it is assigned.
  /// </summary>
  public SensorSetupInformation()
  {
    SetupTime = DateTime.Now;
  }

  /// <summary>
  /// Each setting is copied from the given sensor information, while SetupTime records when this
  /// copy was made, not when the sensor was configured.
  /// </summary>
  public SensorSetupInformation(Sensors.SensorInformation CommandSensorInfoParameters)
  {
    SetupTime = DateTime.Now;
    ActiveSensor = CommandSensorInfoParameters.ActiveSensor;
    SensorInput = CommandSensorInfoParameters.SensorInput;
    SensorName = CommandSensorInfoParameters.SensorName;
    SensorUnit = CommandSensorInfoParameters.SensorUnit;
    SensorType = CommandSensorInfoParameters.SensorType;
    HighAlarmValue = CommandSensorInfoParameters.HighAlarmValue;
    LowAlarmValue = CommandSensorInfoParameters.LowAlarmValue;
    HighWarningValue = CommandSensorInfoParameters.HighWarningValue;
    LowWarningValue = CommandSensorInfoParameters.LowWarningValue;
    ActiveHighAlarm = CommandSensorInfoParameters.ActiveHighAlarm;
    ActiveLowAlarm = CommandSensorInfoParameters.ActiveLowAlarm;
    ActiveHighWarning = CommandSensorInfoParameters.ActiveHighWarning;
    ActiveLowWarning = CommandSensorInfoParameters.ActiveLowWarning;
    UserDefinedSensor = CommandSensorInfoParameters.UserDefinedSensor;
    StartValue = CommandSensorInfoParameters.StartValue;
    StepValue = CommandSensorInfoParameters.StepValue;
    DefinedSensorDecimalPointLocation =
      CommandSensorInfoParameters.DefinedSensorDecimalPointLocation;
    DefinedFirstValue = CommandSensorInfoParameters.DefinedFirstValue;
    DefinedSecondValue = CommandSensorInfoParameters.DefinedSecondValue;
  }

  /// <summary>
  /// The base constructor restores the shared fields, such as SetupTime, before the sensor fields
  /// are read here.
  /// </summary>
  public SensorSetupInformation(System.Runtime.Serialization.SerializationInfo info,
    System.Runtime.Serialization.StreamingContext ctxt)
    : base(info, ctxt)
  {
    // GetValue throws on a missing key or an incompatible type. The catch then leaves that
    // property and every later one at its default, while earlier ones keep their restored values,
    // so the order of these reads decides what survives a partial stream.
    try
    {
      // Get the values from info.
      SensorInput =
        (byte)info.GetValue(Settings.SettingsFileKey.SensorInput.ToString(),
          typeof(byte));
      DefinedSensorDecimalPointLocation =
        (byte)
        info.GetValue(Settings.SettingsFileKey.DefinedSensorDecimalPointLocation.ToString(),
          typeof(byte));
      SensorName =
        (string)info.GetValue(Settings.SettingsFileKey.SensorName.ToString(),
          typeof(string));
      SensorUnit =
        (string)info.GetValue(Settings.SettingsFileKey.SensorUnit.ToString(),
          typeof(string));
      SensorType =
        (Sensors.SensorTypeEnum)info.GetValue(Settings.SettingsFileKey.SensorType.ToString(),
          typeof(Sensors.SensorTypeEnum));
      HighAlarmValue =
        (float)info.GetValue(Settings.SettingsFileKey.HighAlarmValue.ToString(),
          typeof(float));
      LowAlarmValue =
        (float)info.GetValue(Settings.SettingsFileKey.LowAlarmValue.ToString(),
          typeof(float));
      HighWarningValue =
        (float)info.GetValue(Settings.SettingsFileKey.HighWarningValue.ToString(),
          typeof(float));
      LowWarningValue =
        (float)info.GetValue(Settings.SettingsFileKey.LowWarningValue.ToString(),
          typeof(float));
      StartValue =
        (float)info.GetValue(Settings.SettingsFileKey.StartValue.ToString(), typeof(float));
      StepValue =
        (float)info.GetValue(Settings.SettingsFileKey.StepValue.ToString(), typeof(float));
      UserDefinedSensor =
        (bool)info.GetValue(Settings.SettingsFileKey.UserDefinedSensor.ToString(),
          typeof(bool));
      ActiveSensor =
        (bool)info.GetValue(Settings.SettingsFileKey.ActiveSensor.ToString(),
          typeof(bool));
      ActiveHighAlarm =
        (bool)info.GetValue(Settings.SettingsFileKey.ActiveHighAlarm.ToString(),
          typeof(bool));
      ActiveLowAlarm =
        (bool)info.GetValue(Settings.SettingsFileKey.ActiveLowAlarm.ToString(),
          typeof(bool));
      ActiveHighWarning =
        (bool)info.GetValue(Settings.SettingsFileKey.ActiveHighWarning.ToString(),
          typeof(bool));
      ActiveLowWarning =
        (bool)info.GetValue(Settings.SettingsFileKey.ActiveLowWarning.ToString(),
          typeof(bool));
      DefinedFirstValue =
        (ushort)info.GetValue(Settings.SettingsFileKey.DefinedFirstValue.ToString(),
          typeof(ushort));
      DefinedSecondValue =
        (ushort)info.GetValue(Settings.SettingsFileKey.DefinedSecondValue.ToString(),
          typeof(ushort));
    }
    catch (Exception e)
    {
      // Failures are logged and swallowed, so callers receive a possibly incomplete object rather
      // than an exception.
      Devices.GenericDevice.WriteToLog("Sensor setup information deserialization: " +
        e.Message);
    }
  }

  #endregion Constructors and destructor

  #region -------------------- Public properties ----------------------------------------

  public byte SensorInput { get; set; }

  public byte DefinedSensorDecimalPointLocation { get; set; }

  public string SensorName { get; set; }

  public string SensorUnit { get; set; }

  public Sensors.SensorTypeEnum SensorType { get; set; }

  public float HighAlarmValue { get; set; }

  public float LowAlarmValue { get; set; }

  public float HighWarningValue { get; set; }

  public float LowWarningValue { get; set; }

  public float StartValue { get; set; }

  public float StepValue { get; set; }

  public bool UserDefinedSensor { get; set; }

  public bool ActiveSensor { get; set; }

  public bool ActiveHighAlarm { get; set; }

  public bool ActiveLowAlarm { get; set; }

  public bool ActiveHighWarning { get; set; }

  public bool ActiveLowWarning { get; set; }

  public ushort DefinedFirstValue { get; set; }

  public ushort DefinedSecondValue { get; set; }

  #endregion -------------------- Public properties ----------------------------------------

  #region -------------------- Public methods ----------------------------------------

  /// <summary>
  /// Every cell, including the last, is followed by ListSeparator. An active sensor that has a
  /// description produces eight cells: time, input, sensor type name, user name, then low alarm,
  /// low warning, high warning and high alarm, with "-" for any threshold that is disabled. An
  /// inactive sensor produces three cells, ending in "Unoccupied".
  /// </summary>
  public string GetAsString(string ListSeparator, bool CelsiusMode)
  {
    String outString =
      SetupTime.ToString(Settings.SettingsFile.BaseSettings.DateTimeFormat) +
      ListSeparator;
    // Inputs 0 and 1 are both shown as internal, and higher inputs are numbered one lower. For
    // example, SensorInput 3 prints as the Input text followed by 2.
    if (SensorInput < 2)
    {
      outString += Settings.SettingsFile.BaseSettings.GetString("Internal") + ListSeparator;
    }
    else
    {
      outString += Settings.SettingsFile.BaseSettings.GetString("Input") +
                   (SensorInput - 1) + ListSeparator;
    }

    if (ActiveSensor)
    {
      Sensors.SystemSensorInformation tSensor = null;
      // A user-defined sensor is looked up in the defined-sensor list through a SensorInformation
      // built from this snapshot. When that list is null, the system sensor for SensorType is used
      // instead.
      if (UserDefinedSensor && Settings.SettingsFile.BaseSettings.DefinedSensorList != null)
      {
        tSensor =
          Settings.SettingsFile.BaseSettings.DefinedSensorList.GetDefinedSensorInfo(new
            Sensors.SensorInformation(this));
      }
      else
      {
        tSensor = Sensors.SensorInformation.GetSystemSensorInfo(SensorType);
      }

      // When no description is found, the row stops after the input cell, so it has fewer columns
      // than other rows.
      if (tSensor != null)
      {
        outString += tSensor.SensorName + ListSeparator;
        outString += SensorName + ListSeparator;
        if (ActiveLowAlarm)
        {
          // The description object formats the value, and CelsiusMode is passed through to it.
          outString += tSensor.GetSampleString(LowAlarmValue, CelsiusMode) + ListSeparator;
        }
        else
        {
          outString += "-" + ListSeparator;
        }

        if (ActiveLowWarning)
        {
          outString += tSensor.GetSampleString(LowWarningValue, CelsiusMode) + ListSeparator;
        }
        else
        {
          outString += "-" + ListSeparator;
        }

        if (ActiveHighWarning)
        {
          outString += tSensor.GetSampleString(HighWarningValue, CelsiusMode) + ListSeparator;
        }
        else
        {
          outString += "-" + ListSeparator;
        }

        if (ActiveHighAlarm)
        {
          outString += tSensor.GetSampleString(HighAlarmValue, CelsiusMode) + ListSeparator;
        }
        else
        {
          outString += "-" + ListSeparator;
        }
      }
    }
    else
    {
      outString += Settings.SettingsFile.BaseSettings.GetString("Unoccupied") + ListSeparator;
    }

    return outString;
  }


  /// <summary>
  /// SensorInput and SetupTime are not compared, so the same setup on another input or at another
  /// time counts as equal. The argument must not be null. Floats are compared exactly.
  /// </summary>
  public bool SameSetupInfo(SensorSetupInformation SensorSetupInfo)
  {
    if (ActiveSensor != SensorSetupInfo.ActiveSensor)
    {
      return false;
    }

    if (SensorName != SensorSetupInfo.SensorName)
    {
      return false;
    }

    if (SensorUnit != SensorSetupInfo.SensorUnit)
    {
      return false;
    }

    if (SensorType != SensorSetupInfo.SensorType)
    {
      return false;
    }

    if (ActiveHighAlarm != SensorSetupInfo.ActiveHighAlarm)
    {
      return false;
    }

    if (ActiveLowAlarm != SensorSetupInfo.ActiveLowAlarm)
    {
      return false;
    }

    if (ActiveHighWarning != SensorSetupInfo.ActiveHighWarning)
    {
      return false;
    }

    if (ActiveLowWarning != SensorSetupInfo.ActiveLowWarning)
    {
      return false;
    }

    // The enable flags are already known to be equal here, so testing this side alone is enough. A
    // threshold that is disabled is ignored; for example, HighAlarmValue 10 and 20 with
    // ActiveHighAlarm false on both still count as the same.
    if (ActiveHighAlarm)
    {
      if (HighAlarmValue != SensorSetupInfo.HighAlarmValue)
      {
        return false;
      }
    }

    if (ActiveLowAlarm)
    {
      if (LowAlarmValue != SensorSetupInfo.LowAlarmValue)
      {
        return false;
      }
    }

    if (ActiveHighWarning)
    {
      if (HighWarningValue != SensorSetupInfo.HighWarningValue)
      {
        return false;
      }
    }

    if (ActiveLowWarning)
    {
      if (LowWarningValue != SensorSetupInfo.LowWarningValue)
      {
        return false;
      }
    }

    if (UserDefinedSensor != SensorSetupInfo.UserDefinedSensor)
    {
      return false;
    }

    // Start, step, decimal point and the defined values matter only for user-defined sensors, so
    // they are skipped when both sides are system sensors.
    if (UserDefinedSensor)
    {
      if (StartValue != SensorSetupInfo.StartValue)
      {
        return false;
      }

      if (StepValue != SensorSetupInfo.StepValue)
      {
        return false;
      }

      if (DefinedSensorDecimalPointLocation != SensorSetupInfo.DefinedSensorDecimalPointLocation)
      {
        return false;
      }

      if (DefinedFirstValue != SensorSetupInfo.DefinedFirstValue)
      {
        return false;
      }

      if (DefinedSecondValue != SensorSetupInfo.DefinedSecondValue)
      {
        return false;
      }
    }

    return true;
  }

  [System.Runtime.Serialization.OnDeserialized]
  public void OnDeserialization(System.Runtime.Serialization.StreamingContext ctxt)
  {
  }

  /// <summary>
  /// The base class writes first, then each property is written under the same key and type that
  /// the serialization constructor reads back.
  /// </summary>
  public override void
    GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext ctxt)
  {
    try
    {
      // If any AddValue throws, the values written so far remain in info and the error is only
      // logged, so the stored stream can lack later keys. The constructor then stops at the first
      // missing one.
      base.GetObjectData(info, ctxt);
      info.AddValue(Settings.SettingsFileKey.SensorInput.ToString(), SensorInput, typeof(byte));
      info.AddValue(Settings.SettingsFileKey.DefinedSensorDecimalPointLocation.ToString(),
        DefinedSensorDecimalPointLocation, typeof(byte));
      info.AddValue(Settings.SettingsFileKey.SensorName.ToString(), SensorName, typeof(string));
      info.AddValue(Settings.SettingsFileKey.SensorUnit.ToString(), SensorUnit, typeof(string));
      info.AddValue(Settings.SettingsFileKey.SensorType.ToString(), SensorType,
        typeof(Sensors.SensorTypeEnum));
      info.AddValue(Settings.SettingsFileKey.HighAlarmValue.ToString(), HighAlarmValue,
        typeof(float));
      info.AddValue(Settings.SettingsFileKey.LowAlarmValue.ToString(), LowAlarmValue,
        typeof(float));
      info.AddValue(Settings.SettingsFileKey.HighWarningValue.ToString(), HighWarningValue,
        typeof(float));
      info.AddValue(Settings.SettingsFileKey.LowWarningValue.ToString(), LowWarningValue,
        typeof(float));
      info.AddValue(Settings.SettingsFileKey.StartValue.ToString(), StartValue, typeof(float));
      info.AddValue(Settings.SettingsFileKey.StepValue.ToString(), StepValue, typeof(float));
      info.AddValue(Settings.SettingsFileKey.UserDefinedSensor.ToString(), UserDefinedSensor,
        typeof(bool));
      info.AddValue(Settings.SettingsFileKey.ActiveSensor.ToString(), ActiveSensor, typeof(bool));
      info.AddValue(Settings.SettingsFileKey.ActiveHighAlarm.ToString(), ActiveHighAlarm,
        typeof(bool));
      info.AddValue(Settings.SettingsFileKey.ActiveLowAlarm.ToString(), ActiveLowAlarm,
        typeof(bool));
      info.AddValue(Settings.SettingsFileKey.ActiveHighWarning.ToString(), ActiveHighWarning,
        typeof(bool));
      info.AddValue(Settings.SettingsFileKey.ActiveLowWarning.ToString(), ActiveLowWarning,
        typeof(bool));
      info.AddValue(Settings.SettingsFileKey.DefinedFirstValue.ToString(), DefinedFirstValue,
        typeof(ushort));
      info.AddValue(Settings.SettingsFileKey.DefinedSecondValue.ToString(), DefinedSecondValue,
        typeof(ushort));
    }
    catch (Exception e)
    {
      Devices.GenericDevice.WriteToLog("Sensor setup information serialization error: " +
        e.Message);
    }
  }

  #endregion -------------------- Public methods ----------------------------------------
}
