/*
 * Models one logger sensor. Its setup is saved field by field under fixed keys, while its run-time
 * samples, alarm state and screen objects are not saved. Readings move between device digits and
 * real values through the linear scale StartValue + digital × StepValue. A system table, built by
 * the static constructor before any instance exists, supplies each type's default name, unit,
 * scale and range. Create makes setup-only copies, and the comparison methods decide when two
 * sensors count as the same type.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Threading;
using System.Windows.Forms;
using AuxiliaryLibrary.Tools;
using DataNetBase.Devices;
using DataNetBase.Settings;
using DataNetBase.Defintions;

namespace DataNetBase.Sensors
{
    /// <summary>
    /// One sensor of a logger: its type, scale (StartValue + digital value × StepValue), alarm limits and
    /// the samples and time stamps it has received. The system list holds one entry per sensor type.
    /// </summary>
    [Serializable]
    public partial class SensorInformation : ISerializable, IDeserializationCallback
    {
        /// <summary>
        /// The side of the limit an alarm delay is running for; StartAlarmDelay stores it and hands
        /// it to the worker.
        /// </summary>
        public enum AlarmDelayWorkerStateEnum { None, High, Low, Stop }

        /// <summary>
        /// Units shown for temperature sensors: SensorUnitString returns one of these instead of
        /// SensorUnit, chosen by the Celsius mode.
        /// </summary>
        public static readonly string Celsius = "°C";
        public static readonly string Fahrenheit = "°F";

        public SensorTypeEnum SensorType = SensorTypeEnum.None;
        public string SensorName = "";
        public string SensorUnit = "";
        public byte SensorInput;
        /// <summary>
        /// Two decimals until set; system entries get "F" plus their decimal places, so 1 decimal
        /// gives "F1".
        /// </summary>
        public string FormatString = "F2";
        public float SensorMinimum, SensorMaximum;
        /// <summary>
        /// StepValue starts at 1, so a new sensor maps digits one to one and the conversions that
        /// divide by StepValue have a non-zero divisor.
        /// </summary>
        public float StartValue, StepValue = 1;
        public bool UserDefinedSensor;
        /// <summary>
        /// For user-defined sensors these two digital points help decide whether two sensors are
        /// the same type.
        /// </summary>
        public ushort DefinedFirstValue, DefinedSecondValue;
        public byte DefinedSensorDecimalPointLocation;
        public bool ActiveSensor;
        public bool SensorExists;
        public float HighAlarmValue, LowAlarmValue, HighWarningValue, LowWarningValue;
        public bool ActiveHighAlarm, ActiveLowAlarm, ActiveHighWarning, ActiveLowWarning;
        public bool AlarmEnabled;
        /// <summary>
        /// Gain 1 and offset 0. These are not among the saved fields, so a loaded sensor always
        /// starts from them.
        /// </summary>
        public float SystemGain = 1, SystemOffset;
        public bool USBRunnable;
        public float DisplayedUserDefinedFirstValue, DisplayedUserDefinedSecondValue, DisplayedLoggerFirstValue, DisplayedLoggerSecondValue;
        /// <summary>
        /// Not saved as an object; every constructor creates it, and its A, B and C coefficients
        /// are saved and restored by key.
        /// </summary>
        [NonSerialized] public CalibrationInformation CalibrationInfo;

        /// <summary>
        /// The fields from here on live only at run time, so a loaded or copied sensor starts with
        /// no samples and no alarm state.
        /// </summary>
        [NonSerialized] public AlarmStatusEnum AlarmStatus;
        [NonSerialized] public AlarmDelayWorkerStateEnum AlarmDelayWorkerState;
        /// <summary>
        /// Times and values are parallel lists: Add appends to both, so index i of one belongs to
        /// index i of the other.
        /// </summary>
        [NonSerialized] public List<DateTime> SampleTimeArray = new List<DateTime>();
        [NonSerialized] public List<float> SampleValueArray = new List<float>();
        [NonSerialized] public SList<AnnotatedTimeStamp> TimeStampArray = new SList<AnnotatedTimeStamp>();
        [NonSerialized] public List<DateTime> CalibrationTimeArray = new List<DateTime>();
        [NonSerialized] public List<float> CalibrationValueArray = new List<float>();
        /// <summary>
        /// Both lists get the same name and differ only in which UTC offset they read, the display
        /// one or the report one.
        /// </summary>
        [NonSerialized] public UTCProcessedList ProcessedSampleTimeArray;
        [NonSerialized] public UTCProcessedList ProcessedSampleTimeArrayForReport;
        [NonSerialized] public TreeNode SensorTreeNode;
        [NonSerialized] internal SensorButtonControl SensorButton;
        [NonSerialized] internal GenericLogger deviceInfo;
        [NonSerialized] public SensorInformation FunctionFatherSensorInfo;
        [NonSerialized] internal HistogramInformation HistogramInfo;

        /// <summary>
        /// One entry per sensor type, built by InitSystemSensorInfoList.
        /// </summary>
        internal static SensorList<SystemSensorInformation> SystemSensorInfoList = new SensorList<SystemSensorInformation>();
        internal static DefinedSensorListClass DefinedSensorList = new DefinedSensorListClass();

        /// <summary>
        /// Fills the system table once, before the first instance or static member is used.
        /// </summary>
        static SensorInformation() { InitSystemSensorInfoList(); }

        public SensorInformation() : this(0) { }

        public SensorInformation(int Index)
        {
            // The index is cast to byte, so only inputs 0 to 255 are kept as given.
            SensorInput = (byte)Index;
            CreateProcessedLists();
            // Made after the processed lists. The other constructors chain here and then replace
            // it once their own fields are set.
            CalibrationInfo = CalibrationInformation.Create(this);
        }

        /// <summary>
        /// Takes the setup's type, names, limits and scale. SensorMinimum, SensorMaximum and
        /// FormatString stay at their defaults (0, 0, "F2").
        /// </summary>
        internal SensorInformation(SensorSetupInformation Setup) : this(Setup.SensorInput)
        {
            ActiveSensor = Setup.ActiveSensor;
            SensorName = Setup.SensorName;
            SensorUnit = Setup.SensorUnit;
            SensorType = Setup.SensorType;
            HighAlarmValue = Setup.HighAlarmValue;
            LowAlarmValue = Setup.LowAlarmValue;
            HighWarningValue = Setup.HighWarningValue;
            LowWarningValue = Setup.LowWarningValue;
            ActiveHighAlarm = Setup.ActiveHighAlarm;
            ActiveLowAlarm = Setup.ActiveLowAlarm;
            ActiveHighWarning = Setup.ActiveHighWarning;
            ActiveLowWarning = Setup.ActiveLowWarning;
            UserDefinedSensor = Setup.UserDefinedSensor;
            StartValue = Setup.StartValue;
            StepValue = Setup.StepValue;
            DefinedSensorDecimalPointLocation = Setup.DefinedSensorDecimalPointLocation;
            DefinedFirstValue = Setup.DefinedFirstValue;
            DefinedSecondValue = Setup.DefinedSecondValue;
            CalibrationInfo = CalibrationInformation.Create(this);
        }

        /// <summary>
        /// Reads back exactly the keys GetObjectData writes. A key missing from the stream makes
        /// the SerializationInfo getter throw, so the two methods must change together. Fields not
        /// written, such as SystemGain and the displayed values, keep their initial values.
        /// </summary>
        protected SensorInformation(SerializationInfo info, StreamingContext ctxt) : this(0)
        {
            SensorType = (SensorTypeEnum)info.GetValue(SettingsFileKey.SensorType.ToString(), typeof(SensorTypeEnum));
            SensorName = info.GetString(SettingsFileKey.SensorName.ToString());
            SensorUnit = info.GetString(SettingsFileKey.SensorUnit.ToString());
            SensorInput = info.GetByte(SettingsFileKey.SensorInput.ToString());
            FormatString = info.GetString("FormatString");
            SensorMinimum = info.GetSingle("SensorMinimum");
            SensorMaximum = info.GetSingle("SensorMaximum");
            StartValue = info.GetSingle(SettingsFileKey.StartValue.ToString());
            StepValue = info.GetSingle(SettingsFileKey.StepValue.ToString());
            UserDefinedSensor = info.GetBoolean(SettingsFileKey.UserDefinedSensor.ToString());
            DefinedFirstValue = info.GetUInt16(SettingsFileKey.DefinedFirstValue.ToString());
            DefinedSecondValue = info.GetUInt16(SettingsFileKey.DefinedSecondValue.ToString());
            DefinedSensorDecimalPointLocation = info.GetByte(SettingsFileKey.DefinedSensorDecimalPointLocation.ToString());
            ActiveSensor = info.GetBoolean(SettingsFileKey.ActiveSensor.ToString());
            HighAlarmValue = info.GetSingle(SettingsFileKey.HighAlarmValue.ToString());
            LowAlarmValue = info.GetSingle(SettingsFileKey.LowAlarmValue.ToString());
            HighWarningValue = info.GetSingle(SettingsFileKey.HighWarningValue.ToString());
            LowWarningValue = info.GetSingle(SettingsFileKey.LowWarningValue.ToString());
            ActiveHighAlarm = info.GetBoolean(SettingsFileKey.ActiveHighAlarm.ToString());
            ActiveLowAlarm = info.GetBoolean(SettingsFileKey.ActiveLowAlarm.ToString());
            ActiveHighWarning = info.GetBoolean(SettingsFileKey.ActiveHighWarning.ToString());
            ActiveLowWarning = info.GetBoolean(SettingsFileKey.ActiveLowWarning.ToString());
            AlarmEnabled = info.GetBoolean("AlarmEnabled");
            USBRunnable = info.GetBoolean("USBRunnable");
            SensorExists = info.GetBoolean("SensorExists");
            // Recreated after the type and scale are read, then the saved coefficients are put
            // back.
            CalibrationInfo = CalibrationInformation.Create(this);
            CalibrationInfo.A = info.GetDecimal("CalibrationA");
            CalibrationInfo.B = info.GetDecimal("CalibrationB");
            CalibrationInfo.C = info.GetDecimal("CalibrationC");
        }

        /// <summary>
        /// Only setup is written; samples, time stamps and alarm state are never saved here.
        /// </summary>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            info.AddValue(SettingsFileKey.SensorType.ToString(), SensorType, typeof(SensorTypeEnum));
            info.AddValue(SettingsFileKey.SensorName.ToString(), SensorName);
            info.AddValue(SettingsFileKey.SensorUnit.ToString(), SensorUnit);
            info.AddValue(SettingsFileKey.SensorInput.ToString(), SensorInput);
            info.AddValue("FormatString", FormatString);
            info.AddValue("SensorMinimum", SensorMinimum);
            info.AddValue("SensorMaximum", SensorMaximum);
            info.AddValue(SettingsFileKey.StartValue.ToString(), StartValue);
            info.AddValue(SettingsFileKey.StepValue.ToString(), StepValue);
            info.AddValue(SettingsFileKey.UserDefinedSensor.ToString(), UserDefinedSensor);
            info.AddValue(SettingsFileKey.DefinedFirstValue.ToString(), DefinedFirstValue);
            info.AddValue(SettingsFileKey.DefinedSecondValue.ToString(), DefinedSecondValue);
            info.AddValue(SettingsFileKey.DefinedSensorDecimalPointLocation.ToString(), DefinedSensorDecimalPointLocation);
            info.AddValue(SettingsFileKey.ActiveSensor.ToString(), ActiveSensor);
            info.AddValue(SettingsFileKey.HighAlarmValue.ToString(), HighAlarmValue);
            info.AddValue(SettingsFileKey.LowAlarmValue.ToString(), LowAlarmValue);
            info.AddValue(SettingsFileKey.HighWarningValue.ToString(), HighWarningValue);
            info.AddValue(SettingsFileKey.LowWarningValue.ToString(), LowWarningValue);
            info.AddValue(SettingsFileKey.ActiveHighAlarm.ToString(), ActiveHighAlarm);
            info.AddValue(SettingsFileKey.ActiveLowAlarm.ToString(), ActiveLowAlarm);
            info.AddValue(SettingsFileKey.ActiveHighWarning.ToString(), ActiveHighWarning);
            info.AddValue(SettingsFileKey.ActiveLowWarning.ToString(), ActiveLowWarning);
            info.AddValue("AlarmEnabled", AlarmEnabled);
            info.AddValue("USBRunnable", USBRunnable);
            info.AddValue("SensorExists", SensorExists);
            // Reads CalibrationInfo, which every constructor sets.
            info.AddValue("CalibrationA", CalibrationInfo.A);
            info.AddValue("CalibrationB", CalibrationInfo.B);
            info.AddValue("CalibrationC", CalibrationInfo.C);
        }

        /// <summary>
        /// Both deserialization hooks do nothing; all restoring happens in the constructor above.
        /// </summary>
        [OnDeserialized]
        public void OnDeserialization(StreamingContext ctxt) { }

        void IDeserializationCallback.OnDeserialization(object sender) { }

        /// <summary>
        /// Called on construction and again for each copy, so a copy never shares these lists with
        /// its source.
        /// </summary>
        void CreateProcessedLists()
        {
            ProcessedSampleTimeArray = new UTCProcessedList(this, "ProcessedSampleTimeArray", GetUTCOffsetTotalMinutes);
            ProcessedSampleTimeArrayForReport = new UTCProcessedList(this, "ProcessedSampleTimeArray", GetReportUTCOffsetTotalMinutes);
        }

        /// <summary>
        /// The offset is truncated to whole minutes, e.g. +05:30 gives 330 and -03:00 gives -180.
        /// </summary>
        internal static int GetUTCOffsetTotalMinutes()
        {
            return (int)SettingsFile.BaseSettings.UTCOffset.TotalMinutes;
        }

        internal static int GetReportUTCOffsetTotalMinutes()
        {
            return (int)SettingsFile.BaseSettings.ReportUTCOffset.TotalMinutes;
        }

        #region Properties

        public string Name { get { return SensorName; } set { SensorName = value; } }

        /// <summary>
        /// False while no calibration object exists.
        /// </summary>
        public bool Supports3PointCalibration
        {
            get { return CalibrationInfo != null && CalibrationInfo.Points == PointCountEnum.THREE_POINT; }
        }

        public bool CalibrationValueExists { get { return CalibrationValueArray.Count > 0; } }

        /// <summary>
        /// The last added time, not the latest, since Add does not sort; MinValue when there are no
        /// samples.
        /// </summary>
        public DateTime LastSampleTime { get { return SampleTimeArray.Count > 0 ? SampleTimeArray[SampleTimeArray.Count - 1] : DateTime.MinValue; } }

        /// <summary>
        /// Returns 0 when there are no samples, the same as a real reading of 0; check the sample
        /// count to tell them apart.
        /// </summary>
        public float LastSampleValue { get { return GetLastSample(); } }

        public DateTime LastTimeValue { get { return LastSampleTime; } }

        /// <summary>
        /// null when there are no time stamps.
        /// </summary>
        public AnnotatedTimeStamp LastTimeStamp { get { return TimeStampArray.Count > 0 ? TimeStampArray[TimeStampArray.Count - 1] : null; } }

        /// <summary>
        /// Only temperature sensors offer a choice of unit.
        /// </summary>
        public bool SensorSupportsUnitType { get { return IsTemperatureSensor(); } }

        #endregion

        #region Samples

        /// <summary>
        /// No sorting or duplicate check: entries stay in the order added.
        /// </summary>
        public void Add(DateTime Time, float Value)
        {
            SampleTimeArray.Add(Time);
            SampleValueArray.Add(Value);
        }

        /// <summary>
        /// Calibration readings go to their own pair of lists and never mix with the logged
        /// samples.
        /// </summary>
        public void AddInCalibrationMode(DateTime Time, float Value)
        {
            CalibrationTimeArray.Add(Time);
            CalibrationValueArray.Add(Value);
        }

        public float GetLastSample()
        {
            return SampleValueArray.Count > 0 ? SampleValueArray[SampleValueArray.Count - 1] : 0;
        }

        /// <summary>
        /// Picks the calibration list or the logged list; either gives 0 when empty.
        /// </summary>
        public float GetLastSampleValue(bool CalibrationMode)
        {
            if (!CalibrationMode) return GetLastSample();
            return CalibrationValueArray.Count > 0 ? CalibrationValueArray[CalibrationValueArray.Count - 1] : 0;
        }

        /// <summary>
        /// Empty when there are no samples. Otherwise it formats the last value in the global
        /// Celsius mode, e.g. 21.5 from a temperature sensor with FormatString F2 in Celsius mode
        /// gives "21.50 °C".
        /// </summary>
        public string GetLastSampleString(bool WithUnit)
        {
            if (SampleValueArray.Count < 1) return "";
            return GetSampleString(GetLastSample(), SettingsFile.BaseSettings.CelsiusMode) + (WithUnit ? " " + SensorUnitString(SettingsFile.BaseSettings.CelsiusMode) : "");
        }

        /// <summary>
        /// Converts only temperature sensors and only when Celsius mode is off; any other value is
        /// formatted as given.
        /// </summary>
        public string GetSampleString(float Value, bool CelsiusMode)
        {
            if (IsTemperatureSensor() && !CelsiusMode) Value = TemperatureConverter.CelsiusToFahrenheit(Value);
            return Value.ToString(FormatString);
        }

        public string SensorUnitString(bool CelsiusMode)
        {
            if (IsTemperatureSensor()) return CelsiusMode ? Celsius : Fahrenheit;
            return SensorUnit;
        }

        public string GetSensorNameString(bool CelsiusMode)
        {
            return SensorName + " (" + SensorUnitString(CelsiusMode) + ")";
        }

        /// <summary>
        /// Falls back to the enum name when the type has no system entry.
        /// </summary>
        public string GetSensorTypeName()
        {
            SystemSensorInformation SystemSensor = GetSystemSensorInfo(SensorType);
            return SystemSensor != null ? SystemSensor.SensorName : SensorType.ToString();
        }

        /// <summary>
        /// Limits are consistent when low lies under high and both lie within the sensor's range.
        /// </summary>
        public bool CheckAlarmConsistency()
        {
            // Warning levels and the Active flags are not checked, and equal limits fail. With a
            // range of -40 to 125, a low limit of -50 fails because it lies under the minimum.
            return LowAlarmValue < HighAlarmValue && LowAlarmValue >= SensorMinimum && HighAlarmValue <= SensorMaximum;
        }

        /// <summary>
        /// The alarm level a value falls in, as text; empty inside the limits.
        /// </summary>
        public string GetAlarmString(float Value)
        {
            // Checked in this order with inclusive bounds, so alarms win over warnings and high
            // over low. With high alarm 30 and high warning 25, a value of 30 reports High Alarm
            // and 26 reports Pre High Alarm.
            if (ActiveHighAlarm && Value >= HighAlarmValue) return SettingsFile.BaseSettings.GetString("High Alarm");
            if (ActiveLowAlarm && Value <= LowAlarmValue) return SettingsFile.BaseSettings.GetString("Low Alarm");
            if (ActiveHighWarning && Value >= HighWarningValue) return SettingsFile.BaseSettings.GetString("Pre High Alarm");
            if (ActiveLowWarning && Value <= LowWarningValue) return SettingsFile.BaseSettings.GetString("Pre Low Alarm");
            return "";
        }

        /// <summary>
        /// The item copies the three lists' contents at this moment, so later samples do not appear
        /// in it; the time stamp objects themselves are shared.
        /// </summary>
        internal SerializableDataItem<SensorInformation> GetSerializedArraysItem()
        {
            SerializableDataItem<SensorInformation> Item = new SerializableDataItem<SensorInformation>();
            Item.Instance = this;
            Item.SerializedTimeArray.AddRange(SampleTimeArray);
            Item.SerializedValueArray.AddRange(SampleValueArray);
            Item.SerializedTimeStampArray.AddRange(TimeStampArray);
            return Item;
        }

        #endregion

        #region Scale

        /// <summary>
        /// Only built-in types count: a user-defined sensor on any of these types returns false, so
        /// it keeps its own unit and is never converted to Fahrenheit.
        /// </summary>
        public bool IsTemperatureSensor()
        {
            switch (SensorType)
            {
                case SensorTypeEnum.InternalPT100Temperature:
                case SensorTypeEnum.InternalDigitalTemperature:
                case SensorTypeEnum.TemperaturePT_100:
                case SensorTypeEnum.TCJ:
                case SensorTypeEnum.TCK:
                case SensorTypeEnum.TCT:
                case SensorTypeEnum.ExternalNTC10K:
                case SensorTypeEnum.InternalNTC_EC8xx:
                case SensorTypeEnum.ExternalNTC_EC8xx:
                case SensorTypeEnum.PicoLiteTemperature:
                case SensorTypeEnum.ExternalNTC_MicroLiteII:
                case SensorTypeEnum.InternalNTC_MicroLiteII:
                case SensorTypeEnum.InternalNTC_MicroLiteI:
                case SensorTypeEnum.ExternalNTC_EC8xx_16Bit:
                case SensorTypeEnum.InternalNTC_EC800_16Bit:
                case SensorTypeEnum.PicoLite2Temperature:
                case SensorTypeEnum.InternalNTC_P3190:
                case SensorTypeEnum.DewPoint:
                case SensorTypeEnum.INTERNAL_TC:
                case SensorTypeEnum.NTC103AT:
                case SensorTypeEnum.THERMO_COUPLE:
                    return !UserDefinedSensor;
                default:
                    return false;
            }
        }

        /// <summary>
        /// With InternalPT100Temperature's scale (start -40, step 0.01), digital 6500 gives -40 +
        /// 65 = 25.
        /// </summary>
        public float GetSensorValueFromDigitalValue(uint DigitalValue)
        {
            return StartValue + DigitalValue * StepValue;
        }


        /// <summary>
        /// The inverse, rounded to the nearest step: 25 gives (25 + 40) / 0.01 = 6500. Only values
        /// from StartValue up to 65535 steps above it fit a ushort.
        /// </summary>
        public ushort GetDigitalValueFromSensorValue(float SensorValue)
        {
            return (ushort)Math.Round((SensorValue - StartValue) / StepValue);
        }

        /// <summary>
        /// An offset ignores StartValue: 0.5 with step 0.01 gives 50 steps.
        /// </summary>
        public short GetDigitalOffsetValue(float Offset)
        {
            return (short)Math.Round(Offset / StepValue);
        }

        /// <summary>
        /// Needed when StepValue is negative: start 10, step -0.01 and 1000 steps give a maximum of
        /// 0, which this turns into a range of 0 to 10.
        /// </summary>
        public void SortOutMinMax()
        {
            if (SensorMinimum > SensorMaximum)
            {
                float Temp = SensorMinimum;
                SensorMinimum = SensorMaximum;
                SensorMaximum = Temp;
            }
        }

        /// <summary>
        /// Same type and, for user-defined sensors, the same scale and unit.
        /// </summary>
        public bool SameSensorType(SensorInformation SensorInfo)
        {
            return SensorType == SensorInfo.SensorType && SameUserDefinedSensorType(SensorInfo);
        }

        /// <summary>
        /// False when SensorInfo is null or either sensor is user-defined.
        /// </summary>
        public bool SameNonDefinedSensorType(SensorInformation SensorInfo)
        {
            return SensorInfo != null && !UserDefinedSensor && !SensorInfo.UserDefinedSensor && SensorType == SensorInfo.SensorType;
        }

        public bool SameUserDefinedSensorType(SensorInformation SensorInfo)
        {
            return SameUserDefinedSensorType(SensorInfo, true);
        }

        /// <summary>
        /// Two user-defined sensors are the same when they stand on the same base type and map the
        /// same two digital points to the same scale (and unit, when asked).
        /// </summary>
        public bool SameUserDefinedSensorType(SensorInformation SensorInfo, bool CheckUnit)
        {
            // Two sensors that are both not user-defined pass here whatever their types; callers
            // such as SameSensorType and Equals compare the type separately.
            if (SensorInfo == null || UserDefinedSensor != SensorInfo.UserDefinedSensor) return false;
            if (!UserDefinedSensor) return true;
            return SensorType == SensorInfo.SensorType && DefinedFirstValue == SensorInfo.DefinedFirstValue && DefinedSecondValue == SensorInfo.DefinedSecondValue
                && StartValue == SensorInfo.StartValue && StepValue == SensorInfo.StepValue && (!CheckUnit || SensorUnit == SensorInfo.SensorUnit);
        }

        /// <summary>
        /// Two sensors are equal when they sit on the same input with the same type and, if
        /// user-defined, the same scale and unit; names and alarm limits are ignored.
        /// </summary>
        public override bool Equals(object obj)
        {
            SensorInformation Other = obj as SensorInformation;
            return Other != null && Other.SensorInput == SensorInput && Other.SensorType == SensorType && SameUserDefinedSensorType(Other);
        }

        /// <summary>
        /// Built from the two fields Equals always compares, so equal sensors hash alike: input 2
        /// with a type whose value is 5 gives 512 | 5 = 517.
        /// </summary>
        public override int GetHashCode() { return (SensorInput << 8) | (int)SensorType; }

        #endregion

        #region Alarm delay

        /// <summary>
        /// Runs the device's alarm delay method on a worker thread with { sensor, state }.
        /// </summary>
        internal void StartAlarmDelay(SensorInformation SensorInfo, AlarmDelayWorkerStateEnum State, WorkerDelegate AlarmDelayWorkerMethod)
        {
            // The state is stored before queueing, so it is set even when no method is given. The
            // worker runs later on a pool thread and gets the SensorInfo argument, which need not
            // be this sensor.
            AlarmDelayWorkerState = State;
            if (AlarmDelayWorkerMethod != null)
                ThreadPool.QueueUserWorkItem(delegate { AlarmDelayWorkerMethod(new object[] { SensorInfo, State }); });
        }

        #endregion

        #region Conversions the device parts call

        // Field sizes of a sensor name and unit in the device frames.
        public const byte SENSOR_NAME_SIZE = 16, SENSOR_UNIT_SIZE = 5;

        // The main window logs what the sensors report.
        internal static event Settings.InfoMessageEventHandler InfoMessageEvent;

        /// <summary>
        /// A user-defined sensor maps this sensor's Base1/Base2 to Value1/Value2 linearly; the two
        /// base values must differ and the mapped sensor range must stay within +-1.7014117E+38.
        /// </summary>
        internal bool ValidateDefinedSensorValues(float Base1, float Base2, float Value1, float Value2)
        {
            // Equal bases would divide by zero in the slope, so they are refused first. Both range
            // ends are then mapped: bases 0 and 20 to values 0 and 100 give slope 5, so a range of
            // 0 to 20 maps to 0 to 100 and passes.
            if (Base1 == Base2) return false;
            double Slope = ((double)Value2 - Value1) / ((double)Base2 - Base1);
            foreach (double x in new double[] { SensorMinimum, SensorMaximum })
                if (Math.Abs(Value1 + (x - Base1) * Slope) > 1.7014117E+38) return false;
            return true;
        }

        // Absolute values count from StartValue; offsets (Absolute false) are plain step counts.
        public float GetSensorValueFromDigitalValue(uint DigitalValue, bool Absolute, bool CalibrationRunMode = false)
        {
            // With step 0.1, digital 25 gives 2.5 as an offset but StartValue + 2.5 as an absolute
            // value.
            return Absolute ? GetSensorValueFromDigitalValue(DigitalValue) : DigitalValue * StepValue;
        }

        public ushort GetDigitalValueFromSensorValue(float SensorValue, bool Absolute, bool Rounded = true)
        {
            return Absolute ? GetDigitalValueFromSensorValue(SensorValue) : (ushort)Math.Round(SensorValue / StepValue);
        }

        // An offset at the working point LastSample, for sensors whose steps are not linear.
        public short GetDigitalOffsetValue(float Offset, float LastSample)
        {
            // With start -40 and step 0.01, LastSample 25 and Offset 0.5 give 6550 - 6500 = 50
            // steps.
            return (short)(GetDigitalValueFromSensorValue(LastSample + Offset) - GetDigitalValueFromSensorValue(LastSample));
        }

        // Relative humidity corrected for the temperature (the humidity chip's compensation rule).
        public float GetCompensatedHumidityValueFromDigitalAndTemperature(uint DigitalValue, float Temperature)
        {
            // At 25 degrees the correction is zero and the plain scaled value is returned. At 35
            // degrees with digital 1000 it adds 10 × (0.01 + 0.08) = 0.9.
            return (Temperature - 25) * (0.01f + 0.00008f * DigitalValue) + GetSensorValueFromDigitalValue(DigitalValue);
        }

        // Scale from the sensor type (a user-defined sensor keeps its own) and range from its
        // steps; false when the type is unknown.
        public bool UpdateSensorMinMax()
        {
            // The range is always rebuilt from the system entry's number of steps: for TCK, -270 +
            // 16420 × 0.1 = 1372. A user-defined sensor keeps its own scale but takes the type's
            // step count.
            SystemSensorInformation SysInfo = GetSystemSensorInfo(SensorType);
            if (SysInfo == null)
                return false;
            if (!UserDefinedSensor)
            {
                StartValue = SysInfo.StartValue;
                StepValue = SysInfo.StepValue;
            }
            SensorMinimum = StartValue;
            SensorMaximum = StartValue + SysInfo.NumberOfSteps * StepValue;
            SortOutMinMax();
            return true;
        }

        /// <summary>
        /// The type is changed even when it has no system entry, and the other fields then keep
        /// their old values. FormatString is not updated here.
        /// </summary>
        public void SetSensorTypeInfo(SensorTypeEnum NewSensorType)
        {
            SystemSensorInformation SysInfo = GetSystemSensorInfo(NewSensorType);
            SensorType = NewSensorType;
            if (SysInfo == null)
                return;
            SensorName = SysInfo.SensorName;
            SensorUnit = SysInfo.SensorUnit;
            StartValue = SysInfo.StartValue;
            StepValue = SysInfo.StepValue;
            SensorMinimum = SysInfo.SensorMinimum;
            SensorMaximum = SysInfo.SensorMaximum;
        }

        #endregion

        #region Creation

        /// <summary>
        /// A copy of the sensor's setup with no samples, time stamps or screen objects.
        /// </summary>
        internal static SensorInformation Create(SensorInformation Source, WorkerDelegate AlarmDelayWorkerMethod)
        {
            // A shallow copy: lists and screen objects are replaced below, but other references
            // such as deviceInfo, FunctionFatherSensorInfo and HistogramInfo stay shared with the
            // source.
            SensorInformation Copy = (SensorInformation)Source.MemberwiseClone();
            Copy.SampleTimeArray = new List<DateTime>();
            Copy.SampleValueArray = new List<float>();
            Copy.TimeStampArray = new SList<AnnotatedTimeStamp>();
            Copy.CalibrationTimeArray = new List<DateTime>();
            Copy.CalibrationValueArray = new List<float>();
            Copy.CreateProcessedLists();
            Copy.SensorTreeNode = null;
            Copy.SensorButton = null;
            Copy.AlarmStatus = AlarmStatusEnum.None;
            Copy.AlarmDelayWorkerState = AlarmDelayWorkerStateEnum.None;
            // Without a source calibration the copy keeps the null it cloned. Otherwise it gets
            // its own object bound to the copy, with the same coefficients.
            if (Source.CalibrationInfo != null)
            {
                Copy.CalibrationInfo = CalibrationInformation.Create(Copy);
                Copy.CalibrationInfo.A = Source.CalibrationInfo.A;
                Copy.CalibrationInfo.B = Source.CalibrationInfo.B;
                Copy.CalibrationInfo.C = Source.CalibrationInfo.C;
            }
            return Copy;
        }

        /// <summary>
        /// Callers above treat a null result as a type with no entry.
        /// </summary>
        internal static SystemSensorInformation GetSystemSensorInfo(SensorTypeEnum SensorType)
        {
            return SystemSensorInfoList.Find(SensorInfo => SensorInfo.SensorType == SensorType);
        }

        /// <summary>
        /// Builds the system list: for each type its name, unit, scale (start, step, number of steps)
        /// and decimal places.
        /// </summary>
        internal static void InitSystemSensorInfoList()
        {
            // Clearing first lets this run again without duplicating entries; each entry's Index
            // is its position in the list.
            SystemSensorInfoList.Clear();
            // Arguments are type, name, unit, start, step, number of steps and decimal places:
            // here -40 + 16500 × 0.01 gives a range of -40 to 125, shown with 2 decimals.
            AddSystemSensor(SensorTypeEnum.InternalPT100Temperature, "Temperature", Celsius, -40, 0.01f, 16500, 2);
            AddSystemSensor(SensorTypeEnum.InternalDigitalTemperature, "Temperature", Celsius, -40, 0.01f, 16500, 2);
            AddSystemSensor(SensorTypeEnum.InternalHumidity, "Humidity", "%", 0, 0.01f, 10000, 1);
            AddSystemSensor(SensorTypeEnum.Voltage0_1V, "Voltage 0-1V", "V", 0, 0.0001f, 10000, 4);
            AddSystemSensor(SensorTypeEnum.Voltage0_50mV, "Voltage 0-50mV", "mV", 0, 0.001f, 50000, 3);
            // Current inputs start at 4: 4 + 16000 × 0.001 = 20 mA.
            AddSystemSensor(SensorTypeEnum.Current4_20mA, "Current 4-20mA", "mA", 4, 0.001f, 16000, 3);
            AddSystemSensor(SensorTypeEnum.TemperaturePT_100, "PT-100", Celsius, -200, 0.01f, 80000, 2);
            AddSystemSensor(SensorTypeEnum.TCJ, "Thermocouple J", Celsius, -210, 0.1f, 14100, 1);
            AddSystemSensor(SensorTypeEnum.TCK, "Thermocouple K", Celsius, -270, 0.1f, 16420, 1);
            AddSystemSensor(SensorTypeEnum.TCT, "Thermocouple T", Celsius, -270, 0.1f, 6700, 1);
            // Two-state inputs span 0 to 1 in a single whole step.
            AddSystemSensor(SensorTypeEnum.ExternalAlarmOutputNormallyOpen, "Alarm Output N.O.", "", 0, 1, 1, 0);
            AddSystemSensor(SensorTypeEnum.Pulse, "Pulse", "", 0, 1, 65535, 0);
            AddSystemSensor(SensorTypeEnum.Frequency, "Frequency", "Hz", 0, 1, 65535, 0);
            AddSystemSensor(SensorTypeEnum.ExternalAlarmOutputNormallyClose, "Alarm Output N.C.", "", 0, 1, 1, 0);
            AddSystemSensor(SensorTypeEnum.ExternalNTC10K, "External NTC", Celsius, -50, 0.01f, 20000, 2);
            AddSystemSensor(SensorTypeEnum.Contact, "Contact", "", 0, 1, 1, 0);
            AddSystemSensor(SensorTypeEnum.InternalNTC_EC8xx, "Temperature", Celsius, -40, 0.1f, 1200, 1);
            AddSystemSensor(SensorTypeEnum.Voltage0_10V_EC8xx, "Voltage 0-10V", "V", 0, 0.01f, 1000, 2);
            AddSystemSensor(SensorTypeEnum.ExternalNTC_EC8xx, "External NTC", Celsius, -50, 0.1f, 2000, 1);
            AddSystemSensor(SensorTypeEnum.Current4_20mA_EC8xx, "Current 4-20mA", "mA", 4, 0.01f, 1600, 2);
            AddSystemSensor(SensorTypeEnum.PicoLiteTemperature, "Temperature", Celsius, -40, 0.5f, 160, 1);
            AddSystemSensor(SensorTypeEnum.Voltage0_10V_MicroLiteII, "Voltage 0-10V", "V", 0, 0.01f, 1000, 2);
            AddSystemSensor(SensorTypeEnum.Current4_20mA_MicroLiteII, "Current 4-20mA", "mA", 4, 0.01f, 1600, 2);
            AddSystemSensor(SensorTypeEnum.ExternalNTC_MicroLiteII, "External NTC", Celsius, -50, 0.1f, 2000, 1);
            AddSystemSensor(SensorTypeEnum.InternalNTC_MicroLiteII, "Temperature", Celsius, -40, 0.1f, 1200, 1);
            AddSystemSensor(SensorTypeEnum.InternalNTC_MicroLiteI, "Temperature", Celsius, -40, 0.1f, 1200, 1);
            AddSystemSensor(SensorTypeEnum.Voltage0_10V_EC8xx_16Bit, "Voltage 0-10V", "V", 0, 0.001f, 10000, 3);
            AddSystemSensor(SensorTypeEnum.Current4_20mA_EC8xx_16Bit, "Current 4-20mA", "mA", 4, 0.001f, 16000, 3);
            AddSystemSensor(SensorTypeEnum.ExternalNTC_EC8xx_16Bit, "External NTC", Celsius, -50, 0.01f, 20000, 2);
            AddSystemSensor(SensorTypeEnum.InternalMicroXHumidity, "Humidity", "%", 0, 0.1f, 1000, 1);
            AddSystemSensor(SensorTypeEnum.InternalNTC_EC800_16Bit, "Temperature", Celsius, -40, 0.01f, 12000, 2);
            AddSystemSensor(SensorTypeEnum.PicoLite2Temperature, "Temperature", Celsius, -40, 0.1f, 1200, 1);
            AddSystemSensor(SensorTypeEnum.INTERNAL_TC, "Temperature", Celsius, -40, 0.01f, 12500, 2);
            AddSystemSensor(SensorTypeEnum.DewPoint, "Dew Point", Celsius, -40, 0.1f, 1250, 1);
            AddSystemSensor(SensorTypeEnum.VOLTAGE_0_5V, "Voltage 0-5V", "V", 0, 0.001f, 5000, 3);
            AddSystemSensor(SensorTypeEnum.NTC103AT, "External NTC", Celsius, -50, 0.1f, 2000, 1);
            AddSystemSensor(SensorTypeEnum.NTC50X20CM, "External NTC", Celsius, -50, 0.1f, 2000, 1);
            AddSystemSensor(SensorTypeEnum.THERMO_COUPLE, "Thermocouple", Celsius, -200, 0.1f, 16000, 1);
            // Bases of user-defined sensors: each spans the base reading that DefineSensorsForm
            // scales a defined sensor over (20, 10, 1, 50, or the maximum for UserMili).
            AddSystemSensor(SensorTypeEnum.SensorTypeTemperatureMilivolt, "Temperature mV", "mV", 0, 0.001f, 20000, 3);
            AddSystemSensor(SensorTypeEnum.SensorTypeTemperatureCurrent, "Temperature mA", "mA", 0, 0.001f, 20000, 3);
            AddSystemSensor(SensorTypeEnum.SensorTypeAnalog2V, "Analog 2V", "", 0, 0.001f, 20000, 3);
            AddSystemSensor(SensorTypeEnum.SensorTypeCurrentCurrent, "Current mA", "mA", 0, 0.001f, 20000, 3);
            AddSystemSensor(SensorTypeEnum.SensorTypePt1000, "Pt1000", "kOhm", 0, 0.0005f, 20000, 4);
            AddSystemSensor(SensorTypeEnum.SensorTypePt385_200R, "Pt385 200R", "kOhm", 0, 0.0005f, 20000, 4);
            AddSystemSensor(SensorTypeEnum.SensorTypePt385, "Pt385", "kOhm", 0, 0.0005f, 20000, 4);
            AddSystemSensor(SensorTypeEnum.SensorTypeResistor, "Resistor", "kOhm", 0, 0.0001f, 10000, 4);
            AddSystemSensor(SensorTypeEnum.SensorTypeResistor100R, "Resistor 100R", "Ohm", 0, 0.001f, 50000, 3);
            AddSystemSensor(SensorTypeEnum.SensorTypeUserMili, "User mV", "mV", 0, 0.1f, 20000, 1);
        }

        /// <summary>
        /// Range and display values derive from the scale. For TCJ, -210 + 14100 × 0.1 gives a
        /// maximum of 1200, FormatString "F1" and a minimum display range of 10 steps, which is 1
        /// degree.
        /// </summary>
        static void AddSystemSensor(SensorTypeEnum Type, string Name, string Unit, float Start, float Step, int Steps, byte Decimals)
        {
            SystemSensorInformation SensorInfo = new SystemSensorInformation();
            SensorInfo.SensorType = Type;
            SensorInfo.SensorName = Name;
            SensorInfo.SensorUnit = Unit;
            SensorInfo.StartValue = Start;
            SensorInfo.StepValue = Step;
            SensorInfo.NumberOfSteps = Steps;
            SensorInfo.NumberOfDecimalPlaces = Decimals;
            SensorInfo.FormatString = "F" + Decimals;
            SensorInfo.SensorMinimum = Start;
            SensorInfo.SensorMaximum = Start + Steps * Step;
            SensorInfo.MinimumRangeToDisplay = Step * 10;
            // The count before adding, so entries are numbered 0, 1, 2 in the order added.
            SensorInfo.Index = (short)SystemSensorInfoList.Count;
            SensorInfo.CalibrationInfo = CalibrationInformation.Create(SensorInfo);
            SystemSensorInfoList.Add(SensorInfo);
        }

        #endregion
    }
}
