/*
 * Keeps a data logger's sensor samples, annotated time stamps, setup history, calibration and
 * notification settings in memory, and writes them to disk as one encrypted serialized file per
 * calendar day, in a folder named after the serial number. SaveDataFile calls the abstract Save
 * once per day. Save<T> locks, reloads that day's existing file into the Serialized* lists, merges
 * the day's live samples into them through BeginSerialization(DateTime), SetSensorData and
 * AddSerializedItem, and then serializes the logger with the SerializableDataFile flag set, so
 * that GetObjectData writes only those day lists. Reading goes the other way: Load<T> decrypts and
 * deserializes one file, falling back to a subscribed LoadData delegate. LoadDataFromTo<T> walks
 * the day files of a range and joins them with TrimDataArrays and AppendLogger. The
 * deserialization constructor and OnDeserialization refill the live lists from whichever form a
 * file holds.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.Serialization;
using System.ComponentModel;

using CFR;

using DataNetBase.Devices;
using DataNetBase.Defintions;
using DataNetBase.Forms;
using DataNetBase.Settings;
using DataNetBase.Sensors;

using AuxiliaryLibrary;
using AuxiliaryLibrary.Tools;
using DataNetBase;

namespace DataNetBase.Devices
{
    /// <summary>
    /// Custom serialization: the protected-style constructor taking SerializationInfo reads the
    /// named values that GetObjectData writes, and OnDeserialization(object) finishes the object
    /// once the whole graph is loaded.
    /// </summary>
    [Serializable, Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class GenericLogger : GenericDevice, ISerializable, IDeserializationCallback
    {
        #region Private Members

        /// <summary>
        /// Shared by every logger: set by SubscribeToLoadOldDataFile and called by Load&lt;T&gt;
        /// only when normal decryption or deserialization throws; its result is turned into the
        /// requested type by ConvertFrom.
        /// </summary>
        private static LoadDataDelegate LoadData;

        //Saving of serialized data files
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal DateTime DownloadStartTime = DateTime.MinValue;
        /// <summary>
        /// Held for the whole of Save&lt;T&gt;, so two threads saving the same logger cannot
        /// interleave the clear, reload, merge and write steps on the Serialized* lists or the
        /// SerializableDataFile flag.
        /// </summary>
        private object SaveLock = new object();
        /// <summary>
        /// Taken only by GetObjectData, which reads and resets SerializableDataFile while writing
        /// the lists.
        /// </summary>
        private object GenericLoggerLock = new object();

        /// <summary>
        /// One entry per sensor slot; the parameterless constructor creates six. The list is
        /// written whole and replaced whole on load, and OnDeserialization refreshes each entry's
        /// SMS and e-mail contact lists.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal SList<SensorSettingsInformation> SensorSettingsList = new SList<SensorSettingsInformation>();

        /// <summary>
        /// Null until a tree node is assigned; the constructor sets it to null explicitly.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal TreeNode DeviceTreeNode;
        #endregion

        #region Abstract Members

        internal abstract bool SupportsMultipleSetupInfos { get; }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal abstract int TreeViewImageIndex { get; }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal abstract bool CanGenerateReport();

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal abstract TimeSpan CalculateRecordingTime();

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal abstract bool IsDownloading();

        /// <summary>
        /// Called by SaveCalibrationDataAsFactoryDefault, but only after the user confirms the
        /// prompt with Yes.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal abstract bool SaveCalibrationInformationAsFactoryDefault();

        public abstract APIResult RestoreFactoryDefaultCalibrationData();

        /// <summary>
        /// Sets the upper bound for the counting loops in GetNumberOfActiveSensors and
        /// GetNumberOfActiveExternalSensors, which also stop at the length of SensorInfoList.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal abstract byte GetMaximumNumberOfSensors();

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal abstract bool LegalSetup();

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal abstract bool LoadCalibration(CalibrationParameterList CalibrationParametersArray);

        public abstract APIResult DownloadAll();

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal abstract APIResult Download();

        public abstract APIResult ResetCalibration();

        /// <summary>
        /// Does the device-specific cancel. CancelDownload(bool) calls it only on the ParentForm
        /// thread and only after any confirmation prompt has been accepted.
        /// </summary>
        protected abstract APIResult AuxCancelDownload();

        /// <summary>
        /// The non-generic entry point. A derived type can meet it with the generic
        /// LoadDataFromTo&lt;T&gt; below, passing its own type.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal abstract GenericLogger LoadDataFromTo(DateTime StartDateTime, DateTime EndDateTime);

        /// <summary>
        /// This method and the two after it choose the optional report fields. The Excel header row
        /// and value row both consult them, so the two rows keep the same number of columns.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal abstract bool ShowFirmwareVersionInReport();

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal abstract bool ShowBatteryLevelInReport();

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal abstract bool ShowLeftNetworkInReport();

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal abstract bool BatteryAlarmCapable();

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal abstract bool ConnectivityAlarmCapable();

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal abstract void PopulateSensorInfo();

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal abstract bool ShowOnSensorView();

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal abstract bool ShowOnReports();

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal abstract void OpenCalibrationDialog();

        /// <summary>
        /// SaveDataFile calls this once for each calendar day from the earliest sample up to today,
        /// with DataFile set to true. Save&lt;T&gt; is the generic helper that does the per-day
        /// write.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal abstract bool Save(DateTime FileDate, string ErrorString, bool DataFile);

        /// <summary>
        /// By default a logger reports NotSupported; only derived types that can resend their setup
        /// override this.
        /// </summary>
        public virtual APIResult ResendSetupAndRun() { return APIResult.NotSupported; }

        /// <summary>
        /// Set when the user runs the logger from its context menu.
        /// </summary>
        internal bool RunFromContextMenu;
        #endregion

        #region Properties

        /// <summary>
        /// Setup history per sensor slot, index-aligned with the first six entries of
        /// SensorInfoList. AppendLogger merges into it, and the day-file save copies or merges it
        /// into SerializedSensorsSetupInfoList.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal SList<SensorSetupInformationListWrapper> SensorsSetupInfoList = new SList<SensorSetupInformationListWrapper>();

        /// <summary>
        /// The day-file form of the per-slot setup history. GetObjectData writes it when
        /// SerializableDataFile is set; LoadSerialized and BeginSerialization fill it during
        /// Save&lt;T&gt;.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal SList<SensorSetupInformationListWrapper> SerializedSensorsSetupInfoList = new SList<SensorSetupInformationListWrapper>();

        /// <summary>
        /// Four entries from the parameterless constructor; the deserialization constructor
        /// replaces the whole list with the stored one.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal CalibrationParameterList CalibrationParametersArray = new CalibrationParameterList();

        /// <summary>
        /// Holds a list of sensor data (temperature, humidity etc. ) v. time.
        /// </summary>
        public SList<SensorInformation> SensorInfoList = new SList<SensorInformation>();

        /// <summary>
        /// This list will be serialized and will hold only some of the sensor data that was retrived from the device.
        /// This list is needed ( serialzable list ) because we need specific control on sensor data which should be saved 
        /// when the device is saved. 
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal SerializableList<SensorInformation> SerializedSensorInfoList = new SerializableList<SensorInformation>();

        /// <summary>
        /// A delegate function to call when data arrives
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal readonly DeviceDataArrivedEventHandler InvokeDataArrivedEvent = SettingsFile.DeviceManager.InvokeDeviceDataArrived;

        /// <summary>
        /// Time of the earliest sample received from the device
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal DateTime DataStartDateTime
        {
            // Takes element 0 of each non-empty SampleTimeArray as that sensor's earliest sample,
            // so it depends on each list being in ascending time order. Archived entries past the
            // first six are included.
            get
            {
                var MinTime = DateTime.MaxValue;
                foreach (var sensor in SensorInfoList)
                    if (sensor.SampleTimeArray.Count > 0)
                        if (sensor.SampleTimeArray[0] < MinTime)
                            MinTime = sensor.SampleTimeArray[0];

                // With no samples at all, the MaxValue sentinel is never beaten, and the current
                // time is returned instead of MaxValue.
                if (MinTime == DateTime.MaxValue)
                    MinTime = DateTime.Now;

                return MinTime;
            }
        }//internal DateTime DataStartDateTime

        /// <summary>
        /// True when at least one entry, archived ones included, holds a sample. This is the same
        /// test as ContainsSampledData, written with LINQ.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        protected bool hasData => SensorInfoList.Where(sensor => sensor.SampleTimeArray.Count > 0).Count() > 0;

        /// <summary>
        /// Derived loggers without factory calibration data override this to false.
        /// </summary>
        public virtual bool HasDefaultCalibration => true;

        /// <summary>
        /// Time of the latest sample received from the device
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal DateTime DataEndDateTime
        {
            // Uses each sensor's LastSampleTime rather than the last list element, and returns the
            // current time when no sensor has samples.
            get
            {
                var MaxTime = DateTime.MinValue;
                foreach (var sensor in SensorInfoList)
                    if (sensor.SampleTimeArray.Count > 0)
                        if (sensor.LastSampleTime > MaxTime)
                            MaxTime = sensor.LastSampleTime;

                if (MaxTime == DateTime.MinValue)
                    MaxTime = DateTime.Now;

                return MaxTime;
            }
        }//internal DateTime DataEndDateTime

        /// <summary>
        /// Backing fields are protected so derived loggers can write them directly. Outside the
        /// assembly the matching properties are read-only, because their setters are internal.
        /// </summary>
        protected ushort _TimeBetweenSamples = 0;
        protected ushort _AlarmDelay = 0;
        protected ushort _PreAlarmDelay = 0;
        protected ushort _AlarmDuration;
        protected bool _IndicateAlarmOnPreAlarm = false;
        protected bool _DeviceHasUnsentDataInMemory = false;
        protected bool _AlarmStatus = false;
        protected bool _StatusRun = false;
        protected bool _CyclicMode = false;
        protected bool _AntiTamperMode = false;
        protected bool _TCCompensationOn;
        protected bool _ShowTemperatureInCelsius;
        protected DateTime _LastOnlineArrivalTime;
        protected byte _NumberOfSamplesToAverage = 0;
        protected bool _UTCReset;

        /// <summary>
        /// TimeBetweenSamples is the time between sampling:
        /// This is how often the device is sampling the sensor. For example: TimeBetweenSamples = 30 is:
        /// every 30 seconds record 1 sample.
        /// </summary>
        public ushort TimeBetweenSamples
        {
            // In seconds. GetRateAsDateTime and GetRateAsTimeSpan split it into hours, minutes and
            // seconds.
            get => _TimeBetweenSamples;
            internal set => _TimeBetweenSamples = value;
        }

        /// <summary>
        /// In seconds. For example, 3725 becomes 01:02:05 in GetAlarmDelayAsDateTime.
        /// </summary>
        public ushort AlarmDelay
        {
            get => _AlarmDelay;
            internal set => _AlarmDelay = value;
        }

        /// <summary>
        /// In seconds, split the same way by GetPreAlarmDelayAsDateTime.
        /// </summary>
        public ushort PreAlarmDelay
        {
            get => _PreAlarmDelay;
            internal set => _PreAlarmDelay = value;
        }

        public ushort AlarmDuration
        {
            get => _AlarmDuration;
            internal set => _AlarmDuration = value;
        }

        public bool IndicateAlarmOnPreAlarm
        {
            get => _IndicateAlarmOnPreAlarm;
            internal set => _IndicateAlarmOnPreAlarm = value;
        }

        /// <summary>
        /// Stored in every serialized file and restored by the deserialization constructor.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal bool DeviceHasUnsentDataInMemory
        {
            get => _DeviceHasUnsentDataInMemory;
            set => _DeviceHasUnsentDataInMemory = value;
        }

        /// <summary>
        /// Virtual so derived loggers can compute it. OnDeserialization forces it to false, and
        /// ResetAlarmStatus clears it together with each sensor's status.
        /// </summary>
        public virtual bool AlarmStatus
        {
            get => _AlarmStatus;
            internal set => _AlarmStatus = value;
        }

        /// <summary>
        /// Describes whether the device is searching for tags and should be sampling and downloading data to the PC
        /// </summary>
        public bool StatusRun
        {
            get => _StatusRun;
            internal set => _StatusRun = value;
        }

        public bool CyclicMode
        {
            get => _CyclicMode;
            internal set => _CyclicMode = value;
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal bool AntiTamperMode
        {
            get => _AntiTamperMode;
            set => _AntiTamperMode = value;
        }

        public bool TCCompensationOn
        {
            get => _TCCompensationOn;
            internal set => _TCCompensationOn = value;
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal bool ShowTemperatureInCelsius
        {
            get => _ShowTemperatureInCelsius;
            set => _ShowTemperatureInCelsius = value;
        }

        /// <summary>
        /// Stored and restored with the logger; the shown code only copies it.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal DateTime LastOnlineArrivalTime
        {
            get => _LastOnlineArrivalTime;
            set => _LastOnlineArrivalTime = value;
        }

        /// <summary>
        /// Not among the values GetObjectData writes, so a logger read back from a file has 0 here
        /// until it is set again.
        /// </summary>
        public byte NumberOfSamplesToAverage
        {
            get => _NumberOfSamplesToAverage;
            internal set => _NumberOfSamplesToAverage = value;
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual byte ActiveSensorCount
        {
            // Counts every entry, archived sensors past the first six included. ArchiveOnlineData
            // sets moved entries inactive, so they normally add nothing. GetNumberOfActiveSensors
            // instead stops at GetMaximumNumberOfSensors.
            get
            {
                byte Count = 0;
                foreach (var sensor in SensorInfoList)
                    if (sensor.ActiveSensor)
                        Count++;
                return Count;
            }
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual bool HasTemperatureSensor
        {
            // Returns at the first sensor that both exists and reports a temperature type; the
            // check order means IsTemperatureSensor is never asked of a missing sensor.
            get
            {
                foreach (var sens in SensorInfoList)
                    if (sens.SensorExists)
                        if (sens.IsTemperatureSensor())
                            return true;

                return false;
            }
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal bool UTCReset
        {
            get => _UTCReset;
            // A latch: only true is stored, so once set the property cannot clear it. Setting
            // false on a logger that is already true leaves it true. The deserialization
            // constructor writes the field directly, so a stored false still comes back.
            set
            {
                if (value)
                    _UTCReset = value;
            }
        }

        /// <summary>
        /// Not written by GetObjectData. Load&lt;T&gt; checks the global setting of the same name
        /// instead.
        /// </summary>
        internal bool UTC0 { get; set; }

        /// <summary>
        /// Derived loggers that accept three-point calibration override this to true.
        /// </summary>
        internal virtual bool Supports3PointCalibration => false;
        #endregion

        #region Constructor

        //Constructor
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal GenericLogger() : base()
        {

            // A new logger starts with a zero rate, not running, with thermocouple compensation on
            // and temperatures shown in Celsius.
            this.TimeBetweenSamples = 0;
            this.StatusRun = false;
            this.TCCompensationOn = true;
            this.ShowTemperatureInCelsius = true;
            this.DeviceTreeNode = null; //Initially the device does not have a tree node

            // Four default calibration entries. The deserialization constructor replaces this list
            // with the stored one.
            for (short i = 0; i < 4; i++)
                CalibrationParametersArray.Add(new CalibrationParameters());

            // Six slots, and each index gets a sensor, a settings entry and a setup wrapper, so
            // the three lists stay index-aligned. GetObjectData's GetRange(0, 6) and
            // BeginSerialization(DateTime) both need at least six sensor entries.
            for (byte Index = 0; Index < 6; Index++)
            {
                SensorInfoList.Add(new SensorInformation(Index));

                SensorSettingsList.Add(new SensorSettingsInformation());

                SensorsSetupInfoList.Add(new SensorSetupInformationListWrapper());
            }
        }//internal GenericLogger() : base()

        // Serialization function.Data is read from various serialized lists, deserialized and set into the appropriate data fiels. 
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal GenericLogger(SerializationInfo info, StreamingContext ctxt) : base(info, ctxt)
        {
            // Field initializers run, but the parameterless constructor does not, so the sensor
            // lists start empty here. If a required value is missing, the message box shows the
            // error, and the fields after it keep their initializer values.
            try
            {
                TimeBetweenSamples = (ushort)info.GetValue("TimeBetweenSamples", typeof(ushort));
                AlarmDelay = (ushort)info.GetValue("AlarmDelay", typeof(ushort));
                PreAlarmDelay = (ushort)info.GetValue("PreAlarmDelay", typeof(ushort));
                AlarmDuration = (ushort)info.GetValue("AlarmDuration", typeof(ushort));
                IndicateAlarmOnPreAlarm = (bool)info.GetValue("IndicateAlarmOnPreAlarm", typeof(bool));
                DeviceHasUnsentDataInMemory = (bool)info.GetValue("DeviceHasUnsentDataInMemory", typeof(bool));
                CyclicMode = (bool)info.GetValue("CyclicMode", typeof(bool));
                AntiTamperMode = (bool)info.GetValue("AntiTamperMode", typeof(bool));
                TCCompensationOn = (bool)info.GetValue("TCCompensationOn", typeof(bool));
                ShowTemperatureInCelsius = (bool)info.GetValue("ShowTemperatureInCelsius", typeof(bool));
                LastOnlineArrivalTime = (DateTime)info.GetValue("LastOnlineArrivalTime", typeof(DateTime));

                // Replaces the initializer's empty list with the stored one; there is no merging.
                SensorSettingsList = (SList<SensorSettingsInformation>)info.GetValue("SensorSettingsList", typeof(SList<SensorSettingsInformation>));

                CalibrationParametersArray = (CalibrationParameterList)info.GetValue("CalibrationParametersArray", typeof(CalibrationParameterList));

                // A day file, written with SerializableDataFile set, holds the Serialized* keys,
                // while a full file holds SensorInfoList and SensorsSetupInfoList. GetValue throws
                // when a key is missing, so the first catch is what selects the full form, and
                // only a file with neither form reaches the message box.
                try
                {
                    SerializedSensorInfoList = (SerializableList<SensorInformation>)info.GetValue("SerializedSensorInfoList", typeof(SerializableList<SensorInformation>));
                    SerializedSensorsSetupInfoList = (SList<SensorSetupInformationListWrapper>)info.GetValue("SerializedSensorsSetupInfoList", typeof(SList<SensorSetupInformationListWrapper>));
                }
                catch (Exception)
                {
                    try
                    {
                        SensorInfoList = (SList<SensorInformation>)info.GetValue("SensorInfoList", typeof(SList<SensorInformation>));
                        SensorsSetupInfoList = (SList<SensorSetupInformationListWrapper>)info.GetValue("SensorsSetupInfoList", typeof(SList<SensorSetupInformationListWrapper>));
                    }
                    catch (Exception e)
                    {
                        DialogResult Msg = MessageBox.Show(e.Message);
                    }
                }

                // Optional. A file without this key leaves the flag false, and Load<T> may then
                // shift its times once through ResetUTC.
                try
                {
                    _UTCReset = (bool)info.GetValue("UTCReset", typeof(bool));
                }
                catch (Exception) { }

            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }//internal GenericLogger(SerializationInfo info, StreamingContext ctxt)
        #endregion

        /// <summary>
        /// Overridable function to get additional text to explain what is being done when saving a device's calibration as default
        /// </summary>
        protected virtual string AdditionalTextOnSaveCalibrationDefault => string.Empty;

        #region Calibration Functions

        /// <summary>
        /// The last subscriber wins. The passed delegate is cast to LoadDataDelegate and wrapped
        /// through its Invoke method, so a null or wrongly typed delegate fails here and is
        /// rethrown as a plain Exception carrying the original message.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal static void SubscribeToLoadOldDataFile(Delegate DelegateFunction)
        {
            lock (typeof(SettingsFile))
            {
                try
                {
                    LoadData = new LoadDataDelegate(((LoadDataDelegate)DelegateFunction).Invoke);
                }
                catch (Exception e)
                {
                    throw new Exception("The assembly method specified for loading older data files is missing, the following exception was thrown: " + e.Message);
                }
            }
        }
        #endregion

        #region Button Functions

        /// <summary>
        /// Maps the sensor type to a slot. The internal temperature types listed go to 0, internal
        /// humidity to 1, and the listed external NTC types to 2. Any other type uses the caller's
        /// InputIndex plus 2, so InputIndex 1 reaches slot 3.
        /// </summary>
        protected virtual short GetDigitalOffsetValue(SensorTypeEnum SensorType, byte InputIndex, float Offset)
        {
            if (SensorType == SensorTypeEnum.InternalDigitalTemperature ||
                SensorType == SensorTypeEnum.InternalNTC_P3190 ||
                SensorType == SensorTypeEnum.InternalNTC_EC8xx ||
                SensorType == SensorTypeEnum.InternalNTC_EC800_16Bit ||
                SensorType == SensorTypeEnum.InternalNTC_MicroLiteII)
                InputIndex = 0;
            else if (SensorType == SensorTypeEnum.InternalHumidity)
                InputIndex = 1;
            else if (SensorType == SensorTypeEnum.ExternalNTC10K ||
                SensorType == SensorTypeEnum.ExternalNTC_EC8xx ||
                SensorType == SensorTypeEnum.ExternalNTC_MicroLiteII ||
                SensorType == SensorTypeEnum.ExternalNTC_EC8xx_16Bit)
                InputIndex = 2;
            else
                InputIndex += 2;

            // The count check comes before any indexing. The slot must also be active and hold
            // exactly the requested type, or the method returns 0.
            bool bCheckSensorType = SensorInfoList != null && SensorInfoList.Count > InputIndex && SensorInfoList[InputIndex].ActiveSensor && SensorInfoList[InputIndex].SensorType == SensorType;

            //The USBRunnable check is because if the device does not need a calibration value, there is no one saved thus causing the check against it to fail
            bool bCheckCalibrationValue = bCheckSensorType && (!SensorInfoList[InputIndex].USBRunnable || (SensorInfoList[InputIndex].SampleValueArray != null && SensorInfoList[InputIndex].SampleValueArray.Count > 0) ||
                SensorInfoList[InputIndex].CalibrationValueExists);

            // Both checks must pass before the sensor is asked to turn the float offset into its
            // digital value; in every other case the offset is 0.
            if (bCheckSensorType && bCheckCalibrationValue)
                return SensorInfoList[InputIndex].GetDigitalOffsetValue(Offset);

            return 0;
        }//protected virtual short GetDigitalOffsetValue(SensorTypeEnum SensorType, byte InputIndex, float Offset)

        /// <summary>
        /// Trims online data to a window that starts one day and one second before now, for the
        /// first six slots only. A slot is left untouched when it is empty or when its first sample
        /// already lies inside the window.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal void Keep24hOnlineData()
        {

            SensorInformation CurrentSensorInfo;
            int Index, DataIndex;
            int Count = Math.Min(6, SensorInfoList.Count);
            DateTime MinimumSampleDateTime = DateTime.Now - new TimeSpan(1, 0, 0, 1);

            for (DataIndex = 0; DataIndex < Count; DataIndex++)
            {
                CurrentSensorInfo = SensorInfoList[DataIndex];
                if (CurrentSensorInfo.SampleTimeArray != null && CurrentSensorInfo.SampleValueArray != null)
                {
                    if (CurrentSensorInfo.SampleTimeArray.Count < 1)
                        continue;

                    if (CurrentSensorInfo.SampleTimeArray[0] > MinimumSampleDateTime)
                        continue;

                    // If every sample is older than the cutoff, FindIndex returns -1 and nothing
                    // is removed. Otherwise the entries up to and including the found index are
                    // removed.
                    Index = CurrentSensorInfo.SampleTimeArray.FindIndex(CurrentSampleDateTime => (CurrentSampleDateTime >= MinimumSampleDateTime));

                    if (Index >= 0)
                    {
                        // Both lists lose the same count, so the time and value lists stay
                        // parallel by index.
                        CurrentSensorInfo.SampleTimeArray.RemoveRange(0, Index + 1);
                        CurrentSensorInfo.SampleValueArray.RemoveRange(0, Index + 1);

                        // Time stamps are trimmed by the same rule, but only when at least one
                        // stamp reaches the cutoff. If the first stamp is already inside the
                        // window, the stamps are left as they are.
                        Index = CurrentSensorInfo.TimeStampArray.FindIndex(CurrentAnnotatedTimeStamp => (CurrentAnnotatedTimeStamp.Time >= MinimumSampleDateTime));
                        if (Index >= 0)
                        {
                            if (Index == 0 && CurrentSensorInfo.TimeStampArray[0].Time >= MinimumSampleDateTime)
                                continue;

                            CurrentSensorInfo.TimeStampArray.RemoveRange(0, Index + 1);
                        }
                    }
                }
            }
        }//internal void Keep24hOnlineData()


        /// <summary>
        /// Returns true if device has at least one record of sampled measurements
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal bool ContainsSampledData()
        {
            // Checks archived entries as well as the six slots. SampleTimeArray is expected to be
            // non-null here.
            foreach (SensorInformation SensorInfo in SensorInfoList)
                if (SensorInfo.SampleTimeArray.Count > 0)
                    return true;

            return false;
        }//internal bool ContainsSampledData()

        /// <summary>
        /// Generates the device's Serial Number string to usein full label, tooltips and elsewhere
        /// Formatted according to current Language (Localized) and the Short Product Name
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal string GetSerialNumberFullString()
        {
            // Produces the product short name, then "SN", then the serial number, with a trailing
            // space, so that callers such as the tooltip can append the comment directly.
            return SettingsFile.BaseSettings.GetString("ShortProductName") + " " + "SN" + " " + SerialNumber.ToString() + " ";
        }//internal string GetSerialNumberFullString()
        #endregion

        #region Save and Load Functions

        /// <summary>
        /// Does nothing unless new data arrived since the last save. Otherwise it writes one day
        /// file per calendar day, from the earliest sample across all entries up to today.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SaveDataFile()
        {
            try
            {
                if (NewDataWasAddedSinceLastSave == false)
                    return;

                DateTime TimeOfFirstSample;
                TimeOfFirstSample = DateTime.MaxValue;

                //Find the minimum time of all the sensor's arrays.
                for (int SensorIndex = 0; SensorIndex < SensorInfoList.Count; SensorIndex++)
                {
                    if ((SensorInfoList[SensorIndex].SampleTimeArray != null) && (SensorInfoList[SensorIndex].SampleTimeArray.Count > 0))
                    {
                        if (TimeOfFirstSample > SensorInfoList[SensorIndex].SampleTimeArray[0])
                            TimeOfFirstSample = SensorInfoList[SensorIndex].SampleTimeArray[0];
                    }
                }

                // With no samples at all, the walk starts one DayTimeSpan before today's date, so
                // that day and today are both saved.
                if (TimeOfFirstSample == DateTime.MaxValue)
                    TimeOfFirstSample = DateTime.Now.Date - DayTimeSpan;

                // In order to seperate the save of the device data from a single day
                // into single seperate days, the following loop will run for every day the device has sampled data for.

                for (DateTime TimeOfSample = TimeOfFirstSample; TimeOfSample.Date <= System.DateTime.Now.Date; TimeOfSample += DayTimeSpan)
                {
                    string ErrorString = "";
                    bool SaveSucceeded = Save(TimeOfSample, ErrorString, true);

                    if (SettingsFile.BaseSettings.PrintDEBUGMessages && ErrorString != "")
                        WriteToLog("Reported error when saving datafile for day: " + ErrorString);
                }//for(DateTime TimeOfSample=TimeOfFirstSample;TimeOfSample<DateTime.Now;TimeOfSample+=DayTimeSpan)

                // Cleared after every day has been attempted, even if some Save calls returned
                // false.
                NewDataWasAddedSinceLastSave = false;

                // Saves run on the save timer's and the devices' threads too: only a thread with a message loop
                // pumps it (on Mono, DoEvents on another thread reads the UI thread's X connection).
                if (Application.MessageLoop)
                    Application.DoEvents();

                // Trimming happens only after the save, so the samples it drops are already in
                // their day files.
                if (SettingsFile.LabProcessDataFilesSaveEveryMinute)
                    Keep24hOnlineData();
            }
            catch (Exception e)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                    WriteToLog("Error at Generic logger when saving serialized device file: Exception message: " + e.Message + " ");
            }
        }//internal override void SaveDataFile()

        /// <summary>
        /// Adds the samples imported from the phone to the logger's temperature, humidity and
        /// external sensors (those the file marks active), then saves the data file.
        /// </summary>
        internal void SaveMobileToDataFile(MobileDataFile Mobile)
        {
            // Positions 0, 1 and 2 of these arrays feed sensor slots 0, 1 and 2, each only when
            // the file marks it active. Each sample list must be at least as long as
            // sampleTimeArray, because the same index i reads both.
            System.Collections.ArrayList[] Samples = { Mobile.temperatureSamples, Mobile.humiditySamples, Mobile.externalSamples };
            bool[] Active = { Mobile.TemperatureActive, Mobile.HumidityActive, Mobile.ExternalActive };
            for (int i = 0; i < Mobile.sampleTimeArray.Count; i++)
            {
                LoggerTime t = (LoggerTime)Mobile.sampleTimeArray[i];
                // The phone's time fields are used as they arrive; no time-zone shift is applied
                // here.
                DateTime Time = new DateTime(t.year, t.month, t.day, t.hour, t.minute, t.second);
                for (int s = 0; s < Samples.Length && s < SensorInfoList.Count; s++)
                    if (Active[s]) SensorInfoList[s].Add(Time, Convert.ToSingle(Samples[s][i]));
            }
            // Writes through the usual day-by-day path, which skips the write when
            // NewDataWasAddedSinceLastSave is false.
            SaveDataFile();
        }
        #endregion

        #region Report Strings
        /// <summary>
        /// Builds two rows, localized labels and then values, with a separator after every field,
        /// trailing one included. The StartTime column shows the newest last sample across all
        /// sensors, or NoData when that time is before StartDateTime or no sensor has samples.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual List<string> CreateDeviceInfoExcelReportStrings(DateTime StartDateTime, string ListSeparator)
        {
            DateTime LastDataArrivalTime = DateTime.MinValue;
            foreach (SensorInformation SensorInfo in SensorInfoList)
                if (SensorInfo.SampleTimeArray != null)
                    if (SensorInfo.SampleTimeArray.Count > 0)
                        if (LastDataArrivalTime < SensorInfo.SampleTimeArray[SensorInfo.SampleTimeArray.Count - 1])
                            LastDataArrivalTime = SensorInfo.SampleTimeArray[SensorInfo.SampleTimeArray.Count - 1];

            // In cases the data wasn't retrieved - DateTime.MinValue
            if (LastDataArrivalTime < StartDateTime)
                LastDataArrivalTime = DateTime.MinValue;

            List<string> Lines = new List<string>();

            string Str = "";
            Str += SettingsFile.BaseSettings.GetString("Comment") + ListSeparator;
            Str += SettingsFile.BaseSettings.GetString("SerialNumber") + ListSeparator;

            if (ShowFirmwareVersionInReport())
                Str += SettingsFile.BaseSettings.GetString("FirmwareVersion") + ListSeparator;
            if (ShowBatteryLevelInReport())
                Str += SettingsFile.BaseSettings.GetString("BatteryRemaining") + ListSeparator;

            Str += SettingsFile.BaseSettings.GetString("DeviceType") + ListSeparator;
            if (ShowLeftNetworkInReport())
                Str += SettingsFile.BaseSettings.GetString("LeftNetwork") + ListSeparator;
            if (IsDataLogger)
                Str += SettingsFile.BaseSettings.GetString("StartTime") + ListSeparator;
            Lines.Add(Str);

            Str = "";
            Str += Comment + ListSeparator;
            Str += SerialNumber.ToString() + ListSeparator;
            if (ShowFirmwareVersionInReport())
                Str += FirmwareVersion.ToString(CultureInfo.InvariantCulture) + ListSeparator;
            if (ShowBatteryLevelInReport())
                Str += GetBatteryStringForReport() + ListSeparator;
            Str += GetDeviceTypeName() + ListSeparator;

            // The LeftNetwork column gets an empty value, only its separator, which keeps the
            // value row aligned with the header.
            if (ShowLeftNetworkInReport())
                Str += ListSeparator;

            if (IsDataLogger)
            {
                if (LastDataArrivalTime == DateTime.MinValue)
                    Str += SettingsFile.BaseSettings.GetString("NoData") + ListSeparator;
                else
                    Str += LastDataArrivalTime.ToString(SettingsFile.BaseSettings.DateTimeFormat) + ListSeparator;
            }

            Lines.Add(Str);
            return Lines;
        }//internal virtual List<string> CreateDeviceInfoExcelReportStrings()

        /// <summary>
        /// Builds one line per field, with the label joined directly to its value and a newline at
        /// the end, except the final StartTime line. The time shown is found and fallen back to
        /// NoData exactly as in the Excel version.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual List<string> CreateDeviceInfoPDFReportStrings(DateTime StartDateTime, string ListSeparator)
        {
            DateTime LastDataArrivalTime = DateTime.MinValue;
            foreach (SensorInformation SensorInfo in SensorInfoList)
                if (SensorInfo.SampleTimeArray != null)
                    if (SensorInfo.SampleTimeArray.Count > 0)
                        if (LastDataArrivalTime < SensorInfo.SampleTimeArray[SensorInfo.SampleTimeArray.Count - 1])
                            LastDataArrivalTime = SensorInfo.SampleTimeArray[SensorInfo.SampleTimeArray.Count - 1];

            // In cases data wasn't retrieved - DateTime.MinValue
            if (LastDataArrivalTime < StartDateTime)
                LastDataArrivalTime = DateTime.MinValue;

            List<string> Lines = new List<string>();

            Lines.Add(SettingsFile.BaseSettings.GetString("Comment") + Comment + "\n");
            Lines.Add(SettingsFile.BaseSettings.GetString("SerialNumber") + SerialNumber.ToString() + "\n");

            if (ShowFirmwareVersionInReport())
                Lines.Add(SettingsFile.BaseSettings.GetString("FirmwareVersion") + FirmwareVersion.ToString(CultureInfo.InvariantCulture) + "\n");
            if (ShowBatteryLevelInReport())
                Lines.Add(SettingsFile.BaseSettings.GetString("BatteryRemaining") + " " + GetBatteryStringForReport() + "\n");
            Lines.Add(GetDeviceTypeName() + "\n");

            if (ShowLeftNetworkInReport())
                Lines.Add(SettingsFile.BaseSettings.GetString("LeftNetwork") + "\n");

            if (IsDataLogger)
            {
                if (LastDataArrivalTime == DateTime.MinValue)
                    Lines.Add(SettingsFile.BaseSettings.GetString("StartTime") + " " + SettingsFile.BaseSettings.GetString("NoData"));
                else
                    Lines.Add(SettingsFile.BaseSettings.GetString("StartTime") + " " + LastDataArrivalTime.ToString(SettingsFile.BaseSettings.DateTimeFormat));
            }

            return Lines;
        }//internal virtual List<string> CreateDeviceInfoPDFReportStrings()

        /// <summary>
        /// Shifts every sample time and annotated time stamp by the whole-hour difference between
        /// the target offset and this.UTC. For example, a target of 2 with this.UTC at 0 moves
        /// everything forward two hours. this.UTC itself is not updated here.
        /// </summary>
        protected void MoveTimeZoneTo(int UTC)
        {
            int UTCDiff = UTC - this.UTC;
            if (UTCDiff != 0)
            {
                foreach (var sensor in SensorInfoList)
                {
                    // SampleTimeArray is replaced by a new list, while TimeStampArray is cleared
                    // and refilled, so any holder of the time-stamp list object keeps seeing it.
                    sensor.SampleTimeArray = sensor.SampleTimeArray.Select(dt => dt.AddHours(UTCDiff)).ToList();
                    var AnnotedTS = sensor.TimeStampArray.Select(ts => ts.AddHours(UTCDiff)).ToArray();
                    sensor.TimeStampArray.Clear(); sensor.TimeStampArray.AddRange(AnnotedTS);
                }
            }
        }
        #endregion

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual object[][] ExtraDataExporterInfo(int NumberOfColumns) => null;

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual bool IsExternalSensor(int SensorIndex) => false;

        /// <summary>
        /// Joins the comment label and comment, a space, and the serial label and number.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual string GetCommentSerialNumberString() => SettingsFile.BaseSettings.GetString("Comment") + this.Comment + " " + SettingsFile.BaseSettings.GetString("SerialNumber") + this.SerialNumber.ToString();

        #region Helper Functions

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ArchiveOnlineData()
        {
            ArchiveOnlineData(null);
        }

        /// <summary>
        /// Resets alarm status and alarm-delay state on each of the first six slots. Every slot
        /// holding samples is replaced in place by a fresh copy made with SensorInformation.Create,
        /// while the old object, now inactive and without a sensor-view button, moves to the end of
        /// the list. Any exception is logged.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ArchiveOnlineData(WorkerDelegate AlarmDelayWorkerMethod)
        {
            try
            {
                SensorInformation CurrentSensorInfo;
                int SensorIndex;
                // Fixed before the loop, so the entries appended during the loop are never
                // revisited. For example, with six slots where 0 and 2 hold data, the list grows
                // to eight, with the old slot 0 at index 6 and the old slot 2 at index 7.
                int Count = 6; if (Count > this.SensorInfoList.Count) { Count = this.SensorInfoList.Count; }

                for (SensorIndex = 0; SensorIndex < Count; SensorIndex++)
                {
                    CurrentSensorInfo = this.SensorInfoList[SensorIndex];
                    CurrentSensorInfo.AlarmStatus = AlarmStatusEnum.None;
                    CurrentSensorInfo.AlarmDelayWorkerState = SensorInformation.AlarmDelayWorkerStateEnum.None;

                    if (CurrentSensorInfo != null)
                        if (CurrentSensorInfo.SampleTimeArray.Count > 0)
                        {
                            SensorInformation ClonedSensorInfo;
                            ClonedSensorInfo = SensorInformation.Create(CurrentSensorInfo, AlarmDelayWorkerMethod);
                            CurrentSensorInfo.ActiveSensor = false;
                            SensorInfoList.RemoveAt(SensorIndex);
                            SensorInfoList.Insert(SensorIndex, ClonedSensorInfo);
                            SensorInfoList.Add(CurrentSensorInfo);
                            CurrentSensorInfo.ActiveSensor = false;
                            if (CurrentSensorInfo.SensorButton != null)
                            {
                                CurrentSensorInfo.SensorButton.Remove();
                                CurrentSensorInfo.SensorButton = null;
                            }
                        }
                }
            }
            catch (Exception e)
            {
                GenericDevice.WriteToLog("Archive failed with exception: " + e.Message);
            }
        }//internal virtual void ArchiveOnlineData()

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual DateTime GetAlarmDelayAsDateTime()
        {
            // Only the time of day carries the value; the date part is fixed. A ushort is at most
            // 65535 seconds, which gives 18:12:15, so the hour always stays in range.
            return new DateTime(2007, 1, 1, (int)(AlarmDelay / 3600), (int)(AlarmDelay % 3600) / 60, (int)(AlarmDelay % 60));
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual int GetNumberOfActiveSensors()
        {
            int NumberOfActiveSensors = 0;

            // Counts only the first min(GetMaximumNumberOfSensors, list length) entries, so
            // archived entries past that point are never counted.
            for (int SensorIndex = 0; SensorIndex < Math.Min((int)GetMaximumNumberOfSensors(), this.SensorInfoList.Count); SensorIndex++)
                if (SensorInfoList[SensorIndex].ActiveSensor)
                    NumberOfActiveSensors++;

            return NumberOfActiveSensors;
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual int GetNumberOfActiveExternalSensors()
        {
            int NumberOfActiveSensors = 0;

            // Starts at index 2, so slots 0 and 1 are left out. With a maximum of 4, only slots 2
            // and 3 are counted.
            for (int SensorIndex = 2; SensorIndex < Math.Min((int)GetMaximumNumberOfSensors(), this.SensorInfoList.Count); SensorIndex++)
                if (SensorInfoList[SensorIndex].ActiveSensor)
                    NumberOfActiveSensors++;

            return NumberOfActiveSensors;
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual DateTime GetRateAsDateTime()
        {
            // Same split as the alarm delay: 90 seconds becomes 00:01:30 on the fixed date.
            return new DateTime(2007, 1, 1, (int)(TimeBetweenSamples / 3600), (int)(TimeBetweenSamples % 3600) / 60, (int)(TimeBetweenSamples % 60));
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual TimeSpan GetRateAsTimeSpan()
        {
            // Same split into a TimeSpan; 90 gives 00:01:30.
            return new TimeSpan((int)TimeBetweenSamples / 3600, (int)(TimeBetweenSamples % 3600) / 60, (int)(TimeBetweenSamples % 60));
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual DateTime GetPreAlarmDelayAsDateTime()
        {
            return new DateTime(2007, 1, 1, (int)(PreAlarmDelay / 3600), (int)(PreAlarmDelay % 3600) / 60, (int)(PreAlarmDelay % 60));
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void RemoveAllSensorViewButtons()//Remove all the buttons on sensor screen
        {
            SensorInformation CurrentSensorInfo;
            // Visits archived entries as well, and drops each button reference after removing it,
            // so a second call finds nothing to remove.
            foreach (SensorInformation SensorInfo in SensorInfoList)
            {
                CurrentSensorInfo = SensorInfo;
                if (CurrentSensorInfo != null)
                    if (CurrentSensorInfo.SensorButton != null)
                    {
                        CurrentSensorInfo.SensorButton.Remove();
                        CurrentSensorInfo.SensorButton = null;
                    }
            }
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void ResetAlarmStatus()
        {
            // Per-sensor statuses are cleared only when the device-level alarm is set; otherwise
            // the sensors keep theirs.
            if (AlarmStatus == true)
            {
                AlarmStatus = false;
                foreach (SensorInformation SensorInfo in SensorInfoList)
                    SensorInfo.AlarmStatus = AlarmStatusEnum.None;
            }
        }

        /// <summary>
        /// The prompt defaults to its second button, No. Answering No returns false without calling
        /// the abstract save, and Yes returns whatever SaveCalibrationInformationAsFactoryDefault
        /// reports.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual bool SaveCalibrationDataAsFactoryDefault()
        {
            // Prompt
            if (DialogResult.No == MessageBox.Show(
                SettingsFile.BaseSettings.GetString("SurityAboudChangingDefaultCalibration") +
                AdditionalTextOnSaveCalibrationDefault,
                SettingsFile.BaseSettings.ProductName,
                MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk,
                MessageBoxDefaultButton.Button2))
            {
                return false; // Silently return
            }

            return SaveCalibrationInformationAsFactoryDefault();

        }

        /// <summary>
        /// Follows the same steps as CreateDeviceDataFolder, choosing the binary or text base path,
        /// switching it to the alternative path on the retry, and returning an empty string when
        /// folders are disabled or both attempts fail.
        /// </summary>
        protected virtual string CreateLoggerDataFolderAux(bool DataNetDataFilesFolder, bool TryAlternative)
        {
            if (!SettingsFile.BaseSettings.PromptLocateFolder)
                return string.Empty;

            string DataFilesFolder;
            if (DataNetDataFilesFolder)
            {
                if (TryAlternative)
                {
                    if (SettingsFile.BaseSettings.DataFilesFolderPath == SettingsFile.BaseSettings.AlternativDataFilesFolderPath + "\\")
                        return "";

                    if (!SettingsFile.BaseSettings.DisplayedErrorRegardingDataFilesPath)
                    {
                        SettingsFile.BaseSettings.DisplayedErrorRegardingDataFilesPath = true;
                        FloatingMessageForm.ShowMessage(SettingsFile.BaseSettings.GetString("DataFileNotSaved") + "\n" +
                            SettingsFile.BaseSettings.DataFilesFolderPath + "\n" +
                            SettingsFile.BaseSettings.GetString("DateColon") + "\n" +
                            DateTime.Now.ToString(SettingsFile.BaseSettings.DateTimeFormat) + "\n" +
                            SettingsFile.BaseSettings.GetString("DataFileChangedToAlternativePath"), 0); //Only once
                    }

                    SettingsFile.BaseSettings.DataFilesFolderPath = SettingsFile.BaseSettings.AlternativDataFilesFolderPath + "\\";
                    SettingsFile.BaseSettings.SaveSettings();
                }

                DataFilesFolder = SettingsFile.BaseSettings.DataFilesFolderPath + SerialNumber.ToString() + "\\";
            }
            else
            {
                if (TryAlternative)
                {
                    if (SettingsFile.BaseSettings.TextDataFilesFolderPath == SettingsFile.BaseSettings.AlternativDataFilesFolderPath + "\\")
                        return "";

                    if (!SettingsFile.BaseSettings.DisplayedErrorRegardingTextFilesPath)
                    {
                        SettingsFile.BaseSettings.DisplayedErrorRegardingTextFilesPath = true;
                        FloatingMessageForm.ShowMessage(SettingsFile.BaseSettings.GetString("DataFileNotSaved") + "\n" +
                            SettingsFile.BaseSettings.TextDataFilesFolderPath + "\n" +
                            SettingsFile.BaseSettings.GetString("DateColon") + "\n" +
                            DateTime.Now.ToString(SettingsFile.BaseSettings.DateTimeFormat) + "\n" +
                            SettingsFile.BaseSettings.GetString("DataFileChangedToAlternativePath"), 0);//Only once
                    }

                    SettingsFile.BaseSettings.TextDataFilesFolderPath = SettingsFile.BaseSettings.AlternativDataFilesFolderPath + "\\";
                    SettingsFile.BaseSettings.SaveSettings();
                }

                DataFilesFolder = SettingsFile.BaseSettings.TextDataFilesFolderPath + SerialNumber.ToString() + "\\";
            }

            DirectoryInfo DataFilesFolderInfo = new DirectoryInfo(DataFilesFolder);
            try
            {
                if (!DataFilesFolderInfo.Exists) DataFilesFolderInfo.Create();
            }
            catch (Exception)
            {
                // Only one retry: the first failure calls back with TryAlternative set, and a
                // failure on that call returns an empty string instead of recursing again.
                return TryAlternative ? "" : CreateLoggerDataFolderAux(DataNetDataFilesFolder, true);
            }

            return DataFilesFolder;
        }

        public virtual APIResult CancelDownload()
        {
            return CancelDownload(true);
        }

        /// <summary>
        /// When called off the thread that owns ParentForm, it re-enters itself on that thread
        /// through Invoke with the same Prompt value and returns the boxed result.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual APIResult CancelDownload(bool Prompt)
        {
            if (this.ParentForm != null && this.ParentForm.InvokeRequired)
            {
                InvokeMethodDelegate del = new InvokeMethodDelegate(CancelDownload);
                object Result = ParentForm.Invoke(del, new object[] { Prompt });

                return (APIResult)Result;
            }
            // With Prompt set, answering No returns ERROR and leaves the download running;
            // otherwise the device-specific AuxCancelDownload does the cancel.
            if (Prompt)
            {
                DialogResult Result = MessageBox.Show(ParentForm,
                    SettingsFile.BaseSettings.GetString("AreYouSureCancelDownload"),
                    SettingsFile.BaseSettings.ProductName, MessageBoxButtons.YesNo);
                if (Result == DialogResult.No)
                    return APIResult.ERROR;
            }
            return AuxCancelDownload();
        }

        /// <summary>
        /// Its signature matches CancelDownload(bool), which is what lets that method marshal
        /// itself through ParentForm.Invoke.
        /// </summary>
        protected delegate APIResult InvokeMethodDelegate(bool Bool);

        /// <summary>
        /// Starts with the serial string, comment and battery text. It then adds either the
        /// Downloading text or the given sensor's last sample time, name and value, and nothing
        /// more when that sensor has no samples.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual string CreateDeviceInfoStringForSensorViewToolTip(SensorInformation SensorInfo)
        {
            string S = GetSerialNumberFullString() + Comment + " " + GetBatteryString();
            if (IsDownloading())
                S += SettingsFile.BaseSettings.GetString("Downloading");
            else if (SensorInfo.SampleTimeArray != null)
                if (SensorInfo.SampleTimeArray.Count > 0)
                {
                    DateTime LastTimeStamp = SensorInfo.SampleTimeArray[SensorInfo.SampleTimeArray.Count - 1];
                    S += SettingsFile.BaseSettings.GetString("LastSample") + " " + LastTimeStamp.ToString(SettingsFile.BaseSettings.DateTimeFormat) + " ";
                    S += SensorInfo.SensorName + ": ";
                    S += SensorInfo.GetLastSampleString(false);
                }

            return S;
        }//internal virtual string CreateDeviceInfoStringForSensorViewTooltip()

        /// <summary>
        /// Derived types that are not data loggers override this to false, which removes the
        /// StartTime field from both reports.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual bool IsDataLogger => true;
        #endregion

        #region Serialization Functions

        /// <summary>
        /// Runs through the OnDeserialized attribute but does no work; the finishing steps live in
        /// OnDeserialization(object).
        /// </summary>
        [OnDeserialized]
        public void OnDeserialization(StreamingContext ctxt)
        { }

        /// <summary>
        /// Runs once the whole object graph is deserialized. A day file leaves SensorInfoList and
        /// SensorsSetupInfoList empty, because the constructor reads only the Serialized* keys, so
        /// they are filled from the serialized lists here. A full file already filled them, and
        /// that list stays as read.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public void OnDeserialization(object sender)
        {
            base.OnDeserialization(sender);

            //If the wihin the deserialization the SensorInfoList isn't available for some reason, and the serialized sensor infomation list is available, populate.
            if (SensorInfoList.Count == 0)
                if (SerializedSensorInfoList != null)
                    if (SerializedSensorInfoList.Count > 0)
                        SensorInfoList.AddRange(SerializedSensorInfoList.ToList().ToArray());

            //If the wihin the deserialization the SensorsSetupInfoList isn't available for some reason, and the serialized sensor setup info list is available, populate.
            if (SensorsSetupInfoList.Count == 0 && SerializedSensorsSetupInfoList != null && SerializedSensorsSetupInfoList.Count > 0)
                SensorsSetupInfoList.AddRange(SerializedSensorsSetupInfoList.ToArray());

            // Alarm state is never carried over from a file; a loaded logger always starts without
            // an alarm.
            AlarmStatus = false;

            try
            {
                //Update Repoting contact list and remove contacts which are no longer valid
                foreach (SensorSettingsInformation SensorSettings in SensorSettingsList)
                {
                    // Each stored contact list is replaced by what GetRealContactList returns for
                    // it. A failure is logged, and the settings entries after it keep their stored
                    // lists.
                    SensorSettings.SMSNotificationInfo.ContactList = SettingsFile.BaseSettings.GetRealContactList(SensorSettings.SMSNotificationInfo.ContactList);
                    SensorSettings.EMailNotificationInfo.ContactList = SettingsFile.BaseSettings.GetRealContactList(SensorSettings.EMailNotificationInfo.ContactList);
                }
            }
            catch (Exception e) { GenericDevice.WriteToLog("Failed to retrieve contacts list: " + e.Message); }
        }//public void OnDeserialization(object sender)


        /// <summary>
        /// Writes the same keys the deserialization constructor reads. Any exception is logged,
        /// which can leave the info only partly filled.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public override void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            lock (GenericLoggerLock)
            {
                try
                {
                    base.GetObjectData(info, ctxt);

                    info.AddValue("TimeBetweenSamples", TimeBetweenSamples, typeof(ushort));
                    info.AddValue("AlarmDelay", AlarmDelay, typeof(ushort));
                    info.AddValue("PreAlarmDelay", PreAlarmDelay, typeof(ushort));
                    info.AddValue("AlarmDuration", AlarmDuration, typeof(ushort));
                    info.AddValue("IndicateAlarmOnPreAlarm", IndicateAlarmOnPreAlarm, typeof(bool));
                    info.AddValue("DeviceHasUnsentDataInMemory", DeviceHasUnsentDataInMemory, typeof(bool));
                    info.AddValue("CyclicMode", CyclicMode, typeof(bool));
                    info.AddValue("AntiTamperMode", AntiTamperMode, typeof(bool));
                    info.AddValue("TCCompensationOn", TCCompensationOn, typeof(bool));
                    info.AddValue("ShowTemperatureInCelsius", ShowTemperatureInCelsius, typeof(bool));
                    info.AddValue("LastOnlineArrivalTime", LastOnlineArrivalTime, typeof(DateTime));
                    info.AddValue("SensorSettingsList", SensorSettingsList, typeof(SList<SensorSettingsInformation>));
                    info.AddValue("CalibrationParametersArray", CalibrationParametersArray, typeof(CalibrationParameterList));

                    //This will add the serialized list into the serialization info.
                    if (SerializableDataFile)
                    {
                        info.AddValue("SerializedSensorInfoList", SerializedSensorInfoList, typeof(SerializableList<SensorInformation>));
                        info.AddValue("SerializedSensorsSetupInfoList", SerializedSensorsSetupInfoList, typeof(SList<SensorSetupInformationListWrapper>));
                        SerializableDataFile = false;
                    }
                    else
                    {
                        // The full form writes only the first six sensors and setup wrappers, so
                        // archived entries past the slots are not stored, and a list shorter than
                        // six makes GetRange throw into the catch.
                        info.AddValue("SensorInfoList", SensorInfoList.GetRange(0, 6), typeof(SList<SensorInformation>));
                        info.AddValue("SensorsSetupInfoList", SensorsSetupInfoList.GetRange(0, 6), typeof(SList<SensorSetupInformationListWrapper>));
                    }

                    info.AddValue("UTCReset", UTCReset, typeof(bool));
                }
                catch (Exception e)
                {
                    WriteToLog("Serializer exception: " + e.Message);
                }
            }
        }//public override void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        #endregion

        #region Load and Save Functions

        /// <summary>
        /// Removes, in place, every sample and time stamp outside StartTime..EndTime, with both
        /// ends inclusive. Removing a time also removes the value at the same index, so the lists
        /// stay parallel. For example, with the range 08:00 to 12:00, samples at 07:00, 09:00 and
        /// 13:00 leave only 09:00.
        /// </summary>
        private void TrimDataArrays(ref GenericLogger LoggerInfo, DateTime StartTime, DateTime EndTime)
        {
            int SampleIndex = 0;
            SensorInformation SensorInfo;
            for (int SensorIndex = 0; SensorIndex < LoggerInfo.SensorInfoList.Count; SensorIndex++)
            {
                //Remove all samples that don't fit into the correct time
                SensorInfo = LoggerInfo.SensorInfoList[SensorIndex];
                SampleIndex = 0;
                while (SampleIndex < SensorInfo.SampleTimeArray.Count)
                    if (SensorInfo.SampleTimeArray[SampleIndex] < StartTime || SensorInfo.SampleTimeArray[SampleIndex] > EndTime)
                    {
                        SensorInfo.SampleTimeArray.RemoveAt(SampleIndex);
                        SensorInfo.SampleValueArray.RemoveAt(SampleIndex);
                    }
                    else
                        SampleIndex++;

                //Remove all timestamps that don't fit into the correct time
                if (SensorInfo.TimeStampArray != null)
                {
                    SampleIndex = 0;
                    while (SampleIndex < SensorInfo.TimeStampArray.Count)
                        if (SensorInfo.TimeStampArray[SampleIndex].Time < StartTime || SensorInfo.TimeStampArray[SampleIndex].Time > EndTime)
                            SensorInfo.TimeStampArray.RemoveAt(SampleIndex);
                        else
                            SampleIndex++;
                }
            }
        }


        /// <summary>
        /// Joins another logger's data into this one. Identity fields are taken from LoggerInfo
        /// first. Each incoming sensor is matched by Equals, and then the setup and event lists are
        /// merged. Any exception is swallowed, which can leave the merge partly done.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void AppendLogger(ref GenericLogger LoggerInfo, DateTime StartTime, DateTime EndTime, bool TransferSensorListAsIs)
        {
            try
            {
                if (LoggerInfo == null)
                    return;

                Comment = LoggerInfo.Comment;
                SerialNumber = LoggerInfo.SerialNumber;
                TimeBetweenSamples = LoggerInfo.TimeBetweenSamples;
                BatteryLevel = LoggerInfo.BatteryLevel;
                FirmwareVersion = LoggerInfo.FirmwareVersion;
                ShowTemperatureInCelsius = LoggerInfo.ShowTemperatureInCelsius;

                int SensorIndex, DataIndex, AppendIndex, SampleIdx;
                Predicate<SensorInformation> SensorInfoPredicate;
                SensorInformation CurrentSensorInfo;
                int SensorInfoIndex;

                for (SensorIndex = 0; SensorIndex < LoggerInfo.SensorInfoList.Count; SensorIndex++)
                {
                    SensorInformation LoggerInfoSensorInfo = LoggerInfo.SensorInfoList[SensorIndex];

                    SensorInfoPredicate = ExistingSensorInfo => ExistingSensorInfo.Equals(LoggerInfoSensorInfo);
                    SensorInfoIndex = SensorInfoList.FindIndex(SensorInfoPredicate);
                    // An unmatched sensor is trimmed in place to the full date-and-time range and
                    // then added as the same object, so the incoming logger loses those points as
                    // well.
                    if (SensorInfoIndex < 0)
                    {
                        //Remove from LoggerInfoSensorInfo data points that do not fit into the time frame.
                        SampleIdx = 0;
                        while (SampleIdx < LoggerInfoSensorInfo.SampleTimeArray.Count)
                        {
                            if ((LoggerInfoSensorInfo.SampleTimeArray[SampleIdx] < StartTime) || (LoggerInfoSensorInfo.SampleTimeArray[SampleIdx] > EndTime))
                            {
                                LoggerInfoSensorInfo.SampleTimeArray.RemoveAt(SampleIdx);
                                LoggerInfoSensorInfo.SampleValueArray.RemoveAt(SampleIdx);
                            }
                            else
                                SampleIdx++;
                        }

                        //Remove TimeStamp of data points that do not fit into the time frame.
                        SampleIdx = 0;
                        while (SampleIdx < LoggerInfoSensorInfo.TimeStampArray.Count)
                        {
                            if ((LoggerInfoSensorInfo.TimeStampArray[SampleIdx].Time < StartTime) ||
                                (LoggerInfoSensorInfo.TimeStampArray[SampleIdx].Time > EndTime))
                            {
                                LoggerInfoSensorInfo.TimeStampArray.RemoveAt(SampleIdx);
                            }
                            else
                                SampleIdx++;
                        }

                        SensorInfoList.Add(LoggerInfoSensorInfo);
                    }
                    else
                    {
                        CurrentSensorInfo = SensorInfoList[SensorInfoIndex];

                        int EndIndex;

                        //Sample Index Info
                        DataIndex = LoggerInfoSensorInfo.SampleTimeArray.FindIndex(CurrentSampleTime => (CurrentSampleTime.TimeOfDay >= StartTime.TimeOfDay));

                        if (DataIndex >= 0)
                        {
                            // An end of 23:59:59 takes everything to the end of the list, so a
                            // sample later than 23:59:59 within that second is still included.
                            if (EndTime.TimeOfDay == new TimeSpan(23, 59, 59))
                                EndIndex = LoggerInfoSensorInfo.SampleTimeArray.Count;
                            else
                                EndIndex = LoggerInfoSensorInfo.SampleTimeArray.FindIndex(CurrentSampleTime => (CurrentSampleTime.TimeOfDay > EndTime.TimeOfDay));

                            if (EndIndex == -1)
                                EndIndex = LoggerInfoSensorInfo.SampleTimeArray.Count;

                            // Appended without sorting, so days must arrive in ascending order to
                            // keep the result ordered; LoadDataFromTo feeds them that way.
                            for (AppendIndex = DataIndex; AppendIndex < EndIndex; AppendIndex++)
                            {
                                CurrentSensorInfo.SampleTimeArray.Add(LoggerInfoSensorInfo.SampleTimeArray[AppendIndex]);
                                CurrentSensorInfo.SampleValueArray.Add(LoggerInfoSensorInfo.SampleValueArray[AppendIndex]);
                            }
                        }

                        // TimeStamp Index Info
                        DataIndex = LoggerInfoSensorInfo.TimeStampArray.FindIndex(TimeStamp => (TimeStamp.Time.TimeOfDay >= StartTime.TimeOfDay));

                        if (DataIndex >= 0)
                        {
                            if (EndTime.TimeOfDay == new TimeSpan(23, 59, 59))
                                EndIndex = LoggerInfoSensorInfo.TimeStampArray.Count;
                            else
                                EndIndex = LoggerInfoSensorInfo.TimeStampArray.FindIndex(TimeStamp => (TimeStamp.Time.TimeOfDay > EndTime.TimeOfDay));

                            if (EndIndex == -1)
                                EndIndex = LoggerInfoSensorInfo.TimeStampArray.Count;

                            for (AppendIndex = DataIndex; AppendIndex < EndIndex; AppendIndex++)
                                CurrentSensorInfo.TimeStampArray.Add(LoggerInfoSensorInfo.TimeStampArray[AppendIndex]);
                        }
                    }
                }//for (SensorIndex = 0; SensorIndex < LoggerInfo.SensorInfoList.Count; SensorIndex++)

                //Update Setup, Events, if required
                this.SetupInfoList.UpdateSetupList(LoggerInfo.SetupInfoList.DeviceSetupInfoList, DateTime.MinValue);

                // Makes sure six setup wrappers exist before merging the incoming per-slot setup
                // history into them.
                for (int i = 0; i < 6; i++)
                {
                    if (SensorsSetupInfoList.Count <= i)
                        SensorsSetupInfoList.Add(new SensorSetupInformationListWrapper());

                    if (LoggerInfo.SensorsSetupInfoList != null)
                        if (LoggerInfo.SensorsSetupInfoList.Count > i)
                            SensorsSetupInfoList[i].UpdateSetupList(LoggerInfo.SensorsSetupInfoList[i].SensorSetupInfoList, DateTime.MinValue);
                }

                // A logger without an event list gets an empty one before the incoming events are
                // merged into it.
                if (this.EventList == null)
                    this.EventList = new EventInformationList();

                this.EventList.UpdateEventInfoList(LoggerInfo.EventList, DateTime.MinValue);
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Loads the serialized file and copies its setup, event and sensor lists into the serialized lists.
        /// </summary>
        /// <param name="FileName">The name of the Serialized file to load.</param>
        private void LoadSerialized<T>(string FileName) where T : GenericLogger, new()
        {
            try
            {
                // A missing, invalid or wrongly typed file makes Load<T> return null, and then
                // nothing is copied. Save<T> clears the lists just before calling this, so the
                // setup lists are appended onto empty ones.
                var Source = (GenericLogger)(object)Load<T>(FileName);

                if (Source == null) return;

                SerializedSensorsSetupInfoList.AddRange(Source.SensorsSetupInfoList);
                SerializedSetupInfoList = Source.SetupInfoList;
                SerializedEventList = Source.EventList;
                // Replaced, not merged: the file's own day list becomes the base into which
                // BeginSerialization(DateTime) merges the live samples.
                SerializedSensorInfoList = Source.SerializedSensorInfoList;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// Converts stored local times to UTC by subtracting the offset in effect at the moment of
        /// the call from every time, live and serialized lists alike. For example, an offset of +2
        /// hours gives -120 minutes, so 14:00 becomes 12:00. The latch it sets afterwards stops
        /// Load&lt;T&gt; from shifting the same data again.
        /// </summary>
        private void ResetUTC()
        {
            var UTCDiffMinutes = -1d * TimeZone.CurrentTimeZone.GetUtcOffset(System.DateTime.Now).TotalMinutes;

            for (int i = 0; i < SensorInfoList.Count; i++)
            {
                for (int n = 0; n < SensorInfoList[i].SampleTimeArray.Count; n++)
                    SensorInfoList[i].SampleTimeArray[n] = SensorInfoList[i].SampleTimeArray[n].AddMinutes(UTCDiffMinutes);

                for (int n = 0; n < SensorInfoList[i].TimeStampArray.Count; n++)
                    SensorInfoList[i].TimeStampArray[n].Time = SensorInfoList[i].TimeStampArray[n].Time.AddMinutes(UTCDiffMinutes);
            }

            for (int i = 0; i < SerializedSensorInfoList.Count; i++)
            {
                for (int n = 0; n < SerializedSensorInfoList[i].SerializedTimeArray.Count; n++)
                    SerializedSensorInfoList[i].SerializedTimeArray[n] = SerializedSensorInfoList[i].SerializedTimeArray[n].AddMinutes(UTCDiffMinutes);

                for (int n = 0; n < SerializedSensorInfoList[i].SerializedTimeStampArray.Count; n++)
                    SerializedSensorInfoList[i].SerializedTimeStampArray[n].Time = SerializedSensorInfoList[i].SerializedTimeStampArray[n].Time.AddMinutes(UTCDiffMinutes);
            }

            this.UTCReset = true;
        }

        /// <summary>
        /// Moves one time by UTCInt hours in the opposite direction; an offset of 3 turns 10:00
        /// into 07:00.
        /// </summary>
        protected void ResetUTC(ref DateTime TimeStamp) => TimeStamp = TimeStamp.AddHours(-1 * this.UTCInt);

        /// <summary>
        /// Used only on the fallback path of Load&lt;T&gt;, to turn the LoadData delegate's object
        /// into the requested logger type.
        /// </summary>
        private static T ConvertFrom<T>(object Source) where T : GenericLogger, new()
        {
            var Conversion = new Conversion();
            return Conversion.From<T>(Source);
        }

        /// <summary>
        /// Opens the file for reading. An invalid file returns null. A deserialized object of
        /// another type also yields null, without any error.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal static T Load<T>(string FileName) where T : GenericLogger, new()
        {
            object obj = null;
            T TypedObj = null;
            try
            {
                using (var IO = new IO(FileName, false))
                {
                    if (!IO.Valid) return null;

                    obj = IO.DecryptAndDeserialize<object>();

                    if (obj is T)
                    {
                        TypedObj = (T)obj;

                        // With the global UTC0 setting on, a file that has not yet been shifted
                        // has its times moved to UTC once, as it is loaded.
                        if (SettingsFile.BaseSettings.UTC0)
                            if (!TypedObj.UTCReset)
                                TypedObj.ResetUTC();
                    }
                }
            }
            catch (Exception e)
            {
                // On any failure the subscribed LoadData delegate gets a chance to read the file.
                // The failure is logged whether or not that works, and twice when the fallback
                // throws too.
                if (LoadData != null)
                    try
                    {
                        if ((obj = LoadData(new FileInfo(FileName))) != null)
                            TypedObj = ConvertFrom<T>(obj);
                    }
                    catch (Exception) { WriteToLog("Failuer in loading device information from: " + FileName + ". Exception: " + e.Message); }

                WriteToLog("Failuer in loading device information from: " + FileName + ". Exception: " + e.Message);
            }

            return TypedObj;
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal static T Load<T>(uint SerialNumber, DateTime FileDate) where T : GenericLogger, new()
        {
            // Builds the day-file name from the serial number and date in the same form Save<T>
            // uses.
            return Load<T>(GetFileNameAux(SerialNumber, FileDate));
        }

        /// <summary>
        /// Merges one day file into this logger. Sensors matched by Equals have their sample time
        /// and value lists replaced by the file's list objects, and unmatched sensors are added.
        /// Time stamps are not touched.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal T LoadSensorInfo<T>(DateTime FileDate) where T : GenericLogger, new()
        {
            T Result = null;
            string FileName = GetFileNameAux(SerialNumber, FileDate);
            // Both comparisons test the same empty string; an empty name, returned when folders
            // are disabled, skips the load.
            if (FileName != string.Empty)
                if (FileName != "")
                {
                    Result = Load<T>(FileName);
                    if (Result != null)
                    {
                        int SensorIndex;
                        foreach (SensorInformation FileSensorInfo in Result.SensorInfoList)
                        {
                            Predicate<SensorInformation> SensorInfoPredicate = CurrentSensorInfo => CurrentSensorInfo.Equals(FileSensorInfo);
                            SensorIndex = SensorInfoList.FindIndex(SensorInfoPredicate);
                            if (SensorIndex < 0)
                                SensorInfoList.Add(FileSensorInfo);
                            else
                            {
                                SensorInfoList[SensorIndex].SampleTimeArray = FileSensorInfo.SampleTimeArray;
                                SensorInfoList[SensorIndex].SampleValueArray = FileSensorInfo.SampleValueArray;
                            }
                        }
                    }
                }
            return Result;
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal static string GetFileNameAux(uint SerialNumber, DateTime FileDate)
        {
            // With folders disabled it returns an empty string, which callers treat as no file.
            if (!SettingsFile.BaseSettings.PromptLocateFolder)
                return string.Empty;

            // Year, month and day are written without zero padding; Save<T> and LoadDataFromTo
            // build the same form, so file names match across save and load.
            string Date =
                FileDate.Year.ToString() + "-" + FileDate.Month.ToString() + "-" + FileDate.Day.ToString();

            string DataFilesPath =
                SettingsFile.BaseSettings.DataFilesFolderPath + SerialNumber.ToString() + "\\";

            return DataFilesPath + Date + SettingsFile.BaseSettings.DataFilesExtension;
        }

        // Loads device's information from files, searching data between Exact Times (not complete dates)
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal T LoadDataFromTo<T>(DateTime StartDateTime, DateTime EndDateTime) where T : GenericLogger, new()
        {
            if (!SettingsFile.BaseSettings.PromptLocateFolder)
                return default(T);

            string FileNameDate = "";
            string DataFilesPath = "";
            string FileName = "";
            DirectoryInfo DataFilesPathInfo = null;
            GenericLogger FileInfo = null;
            GenericLogger ResultsInfo = null;

            TimeSpan DayTimeSpan = new TimeSpan(1, 0, 0, 0);
            DateTime CurrentTime = StartDateTime;
            DateTime TempLastTimeStamp = EndDateTime;

            //The following loop will run for every day within the timespan
            if (NewDataWasAddedSinceLastSave)
                SaveDataFile();

            CurrentTime = StartDateTime;

            do
            {
                // Pumps pending window messages between the file reads of a long range.
                Application.DoEvents();
                DataFilesPath = SettingsFile.BaseSettings.DataFilesFolderPath + SerialNumber.ToString() + "\\";
                DataFilesPathInfo = new DirectoryInfo(DataFilesPath);
                // If the serial-number folder is missing, CurrentTime jumps to the end, so the
                // loop finishes after this single pass.
                if (!DataFilesPathInfo.Exists)
                    CurrentTime = TempLastTimeStamp;
                else
                {
                    FileNameDate = CurrentTime.Year.ToString() + "-" + CurrentTime.Month.ToString() + "-" + CurrentTime.Day.ToString();
                    FileName = DataFilesPath + FileNameDate + SettingsFile.BaseSettings.DataFilesExtension;

                    Application.DoEvents();

                    FileInfo = (GenericLogger)Load<T>(FileName);

                    if (FileInfo != null)
                    {
                        // The first file found becomes the result and is trimmed to
                        // CurrentTime..EndDateTime; later files are appended into it.
                        if (ResultsInfo == null)
                        {
                            ResultsInfo = FileInfo;
                            TrimDataArrays(ref ResultsInfo, CurrentTime, TempLastTimeStamp);
                        }
                        else
                        {
                            Application.DoEvents();

                            // The limits passed to AppendLogger depend on which day is being read.
                            // The day that is both first and last uses the exact range. The first
                            // day runs to 23:59:59, the last day runs from midnight, and any day
                            // in between is taken whole.
                            if (StartDateTime.Date == CurrentTime.Date && CurrentTime.Date == TempLastTimeStamp.Date)
                                ResultsInfo.AppendLogger(ref FileInfo, CurrentTime, TempLastTimeStamp, true);
                            else if (StartDateTime.Date == CurrentTime.Date)
                            {
                                DateTime EndLimit = new DateTime(StartDateTime.Year, StartDateTime.Month, StartDateTime.Day, 23, 59, 59);
                                ResultsInfo.AppendLogger(ref FileInfo, StartDateTime, EndLimit, true);
                            }
                            else if (CurrentTime.Date == TempLastTimeStamp.Date)
                            {
                                DateTime StartLimit = new DateTime(TempLastTimeStamp.Year, TempLastTimeStamp.Month, TempLastTimeStamp.Day, 0, 0, 0);
                                ResultsInfo.AppendLogger(ref FileInfo, StartLimit, TempLastTimeStamp, false);
                            }
                            else
                            {
                                DateTime StartLimit = new DateTime(CurrentTime.Year, CurrentTime.Month, CurrentTime.Day, 0, 0, 0);
                                DateTime EndLimit = new DateTime(CurrentTime.Year, CurrentTime.Month, CurrentTime.Day, 23, 59, 59);
                                ResultsInfo.AppendLogger(ref FileInfo, StartLimit, EndLimit, false);
                            }
                        }
                    }
                }
                // Moves to the next midnight, so after the first day the start time of day no
                // longer matters, and the loop runs while that date is not after the end date.
                CurrentTime = new DateTime(CurrentTime.Year, CurrentTime.Month, CurrentTime.Day, 0, 0, 0) + DayTimeSpan;
            } while (CurrentTime.Date <= TempLastTimeStamp.Date);

            //Create the complete data from the last file which was read in.
            if (ResultsInfo != null)
            {
                // The result takes the current live status, battery and firmware of this logger
                // rather than the values stored in the files.
                ResultsInfo.UnknownDevice = UnknownDevice;
                ResultsInfo.ReceivedStatus = ReceivedStatus;
                ResultsInfo.BatteryLevel = BatteryLevel;
                ResultsInfo.FirmwareVersion = FirmwareVersion;
            }

            Application.DoEvents();

            // Returns null when no day file in the range could be loaded.
            return (T)(object)ResultsInfo;
        }//internal T LoadDataFromTo<T>(DateTime StartDateTime, DateTime EndDateTime)

        /// <summary>
        /// Empties all four serialized holders so that LoadSerialized refills them from exactly one
        /// day file.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal void InitializeSerializedLists()
        {
            SerializedSetupInfoList = new GenericDeviceSetupInformationListWrapper();
            SerializedSensorsSetupInfoList.Clear();
            SerializedEventList.Clear();
            SerializedSensorInfoList.Clear();
        }

        /// <summary>
        /// Builds the serialized lists from all live data instead of a single day. The setup lists
        /// are shared by reference, the events are copied, and the method always returns true.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal bool BeginSerialization()
        {
            SerializedSensorInfoList.Clear();
            foreach (SensorInformation SensorInfo in SensorInfoList)
                SerializedSensorInfoList.Add(SensorInfo.GetSerializedArraysItem());

            SerializedSetupInfoList.DeviceSetupInfoList = SetupInfoList.DeviceSetupInfoList;

            for (int i = 0; i < 6; i++)
            {
                if (SerializedSensorsSetupInfoList.Count <= i)
                    SerializedSensorsSetupInfoList.Add(new SensorSetupInformationListWrapper());

                if (SensorsSetupInfoList != null)
                    if (SensorsSetupInfoList.Count > i)
                        SerializedSensorsSetupInfoList[i].SensorSetupInfoList = SensorsSetupInfoList[i].SensorSetupInfoList;
            }

            SerializedEventList.Clear();
            SerializedEventList.AddRange(EventList);
            return true;
        }




        /// <summary>
        /// Merges only the samples, stamps, setups and events dated DataOfTheDay into the
        /// serialized lists that LoadSerialized filled, and always returns true.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal bool BeginSerialization(DateTime DataOfTheDay)
        {
            // Archived entries past the first six get their items first, so the six live slots are
            // placed by AddSerializedItem with those items already in the list.
            for (int n = 6; n < SensorInfoList.Count; n++)
                SetSensorData(SensorInfoList[n], DataOfTheDay);

            for (int n = 0; n < 6; n++)
                SetSensorData(SensorInfoList[n], DataOfTheDay);

            SerializedSetupInfoList.UpdateSetupList(SetupInfoList.DeviceSetupInfoList, DataOfTheDay);

            for (int i = 0; i < 6; i++)
            {
                if (SerializedSensorsSetupInfoList.Count <= i)
                    SerializedSensorsSetupInfoList.Add(new SensorSetupInformationListWrapper());

                if (SensorsSetupInfoList != null)
                    if (SensorsSetupInfoList.Count > i)
                    {
                        SerializedSensorsSetupInfoList[i].UpdateSetupList(SensorsSetupInfoList[i].SensorSetupInfoList, DataOfTheDay);
                    }
            }

            SerializedEventList.UpdateEventInfoList(EventList, DataOfTheDay);
            return true;
        }




        /// <summary>
        /// Merges this sensor's samples dated DataOfTheDay into its serialized item, found by
        /// Instance.Equals. It takes the index span from the first to the last sample of that date,
        /// which assumes the day's samples lie together in ascending order.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void SetSensorData(SensorInformation SensorInfo, DateTime DataOfTheDay)
        {
            SerializableDataItem<SensorInformation> SensorItem;

            Predicate<SerializableDataItem<SensorInformation>> SerializbalePredicate = CurrentSensorInfo => CurrentSensorInfo.Instance.Equals(SensorInfo);
            SensorItem = SerializedSensorInfoList.Find(SerializbalePredicate);

            int DataIndex = SensorInfo.SampleTimeArray.FindIndex(SampleTime => (SampleTime.Date == DataOfTheDay.Date));
            int LastIndex = SensorInfo.SampleTimeArray.FindLastIndex(SampleTime => (SampleTime.Date == DataOfTheDay.Date));

            if ((DataIndex >= 0) && (DataIndex <= LastIndex))
            {
                // With no item yet, a new one takes the whole day's span and is placed by
                // AddSerializedItem; an existing empty item simply gets the span appended.
                if (SensorItem == null)
                {
                    SensorItem = new SerializableDataItem<SensorInformation>();
                    SensorItem.Instance = SensorInfo;
                    for (int n = DataIndex; n <= LastIndex; n++)
                    {
                        SensorItem.SerializedTimeArray.Add(SensorInfo.SampleTimeArray[n]);
                        SensorItem.SerializedValueArray.Add(SensorInfo.SampleValueArray[n]);
                    }
                    AddSerializedItem(SensorItem);
                }
                else //if (SensorItem == null)
                    if (SensorItem.SerializedTimeArray.Count == 0)
                    {
                        for (int n = DataIndex; n <= LastIndex; n++)
                        {
                            SensorItem.SerializedTimeArray.Add(SensorInfo.SampleTimeArray[n]);
                            SensorItem.SerializedValueArray.Add(SensorInfo.SampleValueArray[n]);
                        }//for
                    }
                    else
                    {
                        // Merge walk. StartIndex is the first saved time at or after the first new
                        // time; if there is none, every new sample is later, and all are appended.
                        int StartIndex = SensorItem.SerializedTimeArray.FindIndex(SampleTime => (SampleTime >= SensorInfo.SampleTimeArray[DataIndex]));

                        if (StartIndex < 0)
                            for (int n = DataIndex; n <= LastIndex; n++)
                            {
                                SensorItem.SerializedTimeArray.Add(SensorInfo.SampleTimeArray[n]);
                                SensorItem.SerializedValueArray.Add(SensorInfo.SampleValueArray[n]);
                            }//for
                        else
                        {
                            // Traced for saved times 10:00, 10:10, 10:20 and new times 10:10,
                            // 10:15, 10:30. 10:10 is equal, so its value is overwritten. 10:15 is
                            // inserted before 10:20. 10:30 skips past 10:20 and is appended. The
                            // result is 10:00, 10:10, 10:15, 10:20, 10:30.
                            for (int n = DataIndex; n <= LastIndex; n++)
                            {
                                if (StartIndex >= SensorItem.SerializedTimeArray.Count)
                                {
                                    SensorItem.SerializedTimeArray.Add(SensorInfo.SampleTimeArray[n]);
                                    SensorItem.SerializedValueArray.Add(SensorInfo.SampleValueArray[n]);
                                    StartIndex++;
                                }
                                else if (SensorItem.SerializedTimeArray[StartIndex] > SensorInfo.SampleTimeArray[n])
                                {
                                    SensorItem.SerializedTimeArray.Insert(StartIndex, SensorInfo.SampleTimeArray[n]);
                                    SensorItem.SerializedValueArray.Insert(StartIndex, SensorInfo.SampleValueArray[n]);
                                    StartIndex++;
                                }
                                else if (SensorItem.SerializedTimeArray[StartIndex] == SensorInfo.SampleTimeArray[n])
                                {
                                    SensorItem.SerializedValueArray[StartIndex] = SensorInfo.SampleValueArray[n];
                                    StartIndex++;
                                }
                                else
                                {
                                    // A saved time earlier than the current sample is skipped
                                    // without consuming that sample, which is compared again
                                    // against the next saved time.
                                    StartIndex++;
                                    n--;
                                }
                            }//for
                        }
                    }//if SerializedTimeArray.Count == 0
            }
            else
            {
                try
                {
                    // A sensor with no samples that day and no item still gets an empty item, so
                    // every sensor keeps an entry in the day file.
                    if (SensorItem == null)
                    {
                        SensorItem = new SerializableDataItem<SensorInformation>();
                        SensorItem.Instance = SensorInfo;

                        // A sensor with no data on this day still gets an empty item.
                        AddSerializedItem(SensorItem);
                    }
                }//if no other sensors, insert specific sensor
                catch (Exception) { }
            }

            //Same for TimeStamps as for SerializableDataItems:
            Predicate<SerializableDataItem<SensorInformation>> SerializbaleTSPredicate = CurrentSensorInfo => CurrentSensorInfo.Instance.Equals(SensorInfo);
            // Looked up again because the item may have been added just above.
            SensorItem = SerializedSensorInfoList.Find(SerializbaleTSPredicate);

            DataIndex = SensorInfo.TimeStampArray.FindIndex(TimeStamp => (TimeStamp.Time.Date == DataOfTheDay.Date));
            LastIndex = SensorInfo.TimeStampArray.FindLastIndex(TimeStamp => (TimeStamp.Time.Date == DataOfTheDay.Date));

            // Time stamps are merged the same way as samples, except that a stamp whose time
            // equals a saved one is dropped, and the saved stamp is kept.
            if ((DataIndex >= 0) && (DataIndex <= LastIndex))
            {
                if (SensorItem.SerializedTimeStampArray.Count == 0)
                {
                    for (int n = DataIndex; n <= LastIndex; n++)
                        SensorItem.SerializedTimeStampArray.Add(SensorInfo.TimeStampArray[n]);
                }
                else
                {
                    int StartIndex = SensorItem.SerializedTimeStampArray.FindIndex(TimeStamp => (TimeStamp.Time >= SensorInfo.TimeStampArray[DataIndex].Time));

                    if (StartIndex < 0)
                    {
                        for (int n = DataIndex; n <= LastIndex; n++)
                            SensorItem.SerializedTimeStampArray.Add(SensorInfo.TimeStampArray[n]);
                    }
                    else
                    {
                        for (int n = DataIndex; n <= LastIndex; n++)
                        {
                            if (StartIndex >= SensorItem.SerializedTimeStampArray.Count)
                            {
                                SensorItem.SerializedTimeStampArray.Add(SensorInfo.TimeStampArray[n]);
                                StartIndex++;
                            }
                            else if (SensorItem.SerializedTimeStampArray[StartIndex].Time > SensorInfo.TimeStampArray[n].Time)
                            {
                                SensorItem.SerializedTimeStampArray.Insert(StartIndex, SensorInfo.TimeStampArray[n]);
                                StartIndex++;
                            }
                            else
                            {
                                // A saved time stamp earlier than the current one is skipped and
                                // the current one is compared again against the next saved one.
                                if (SensorItem.SerializedTimeStampArray[StartIndex].Time < SensorInfo.TimeStampArray[n].Time)
                                    n--;
                                StartIndex++;
                            }
                        }
                    }
                }//if SerializedTimeStampArray.Count == 0
            }
        }

        /// <summary>
        /// Places a sensor's new item in the day file's list. A live slot's item goes to its SensorInput position
        /// where that index is in range, so the file keeps one entry per sensor slot: it takes the place of an item
        /// of the same input that no live slot matches (the input as named before a setup, status or download) when
        /// that item is empty; an empty item is inserted before another slot's item found there. Any other item, an
        /// archived sensor's among them, goes past the slots.
        /// </summary>
        private void AddSerializedItem(SerializableDataItem<SensorInformation> SensorItem)
        {
            // Worked case: if slot 1's input item position holds an empty item of an archived
            // sensor with input 1, the new item replaces it. If that position belongs to another
            // live slot, a new empty item is inserted there, and a new item holding data is
            // appended at the end.
            SensorInformation SensorInfo = SensorItem.Instance;
            bool Slot = SensorInfo.SensorInput < SerializedSensorInfoList.Count && SensorInfoList.IndexOf(SensorInfo) < 6;
            SerializableDataItem<SensorInformation> FormerItem = Slot ? SerializedSensorInfoList[SensorInfo.SensorInput] : null;
            if (Slot && (FormerItem.Instance.SensorInput != SensorInfo.SensorInput || SensorInfoList.Take(6).Contains(FormerItem.Instance)))
            {
                if (SensorItem.SerializedTimeArray.Count == 0)
                    SerializedSensorInfoList.Insert(SensorInfo.SensorInput, SensorItem);
                else
                    SerializedSensorInfoList.Add(SensorItem);
            }
            else if (Slot && FormerItem.SerializedTimeArray.Count == 0)
                SerializedSensorInfoList[SensorInfo.SensorInput] = SensorItem;
            else
                SerializedSensorInfoList.Add(SensorItem);
        }

        /// <summary>
        /// Returns the base path plus the serial number and a backslash, creating the folder if
        /// needed. The binary and text files use separate configured base paths. An empty string
        /// means folders are disabled or the folder could not be made even on the alternative path.
        /// </summary>
        protected string CreateDeviceDataFolder(bool DataNetDataFilesFolder, bool TryAlternative)
        {
            if (!SettingsFile.BaseSettings.PromptLocateFolder)
                return string.Empty;

            string DataFilesFolder;
            if (DataNetDataFilesFolder)
            {
                if (TryAlternative)
                {
                    // Already on the alternative path, so there is nothing left to try.
                    if (SettingsFile.BaseSettings.DataFilesFolderPath == SettingsFile.BaseSettings.AlternativDataFilesFolderPath + "\\")
                        return "";

                    if (!SettingsFile.BaseSettings.DisplayedErrorRegardingDataFilesPath)
                    {
                        SettingsFile.BaseSettings.DisplayedErrorRegardingDataFilesPath = true;
                        FloatingMessageForm.ShowMessage(SettingsFile.BaseSettings.GetString("DataFileNotSaved") + "\n" +
                            SettingsFile.BaseSettings.DataFilesFolderPath + "\n" +
                            SettingsFile.BaseSettings.GetString("DateColon") + "\n" +
                            DateTime.Now.ToString(SettingsFile.BaseSettings.DateTimeFormat) + "\n" +
                            SettingsFile.BaseSettings.GetString("DataFileChangedToAlternativePath"), 0); //Only once
                    }

                    // The switch to the alternative path is saved into the settings, so later
                    // saves go there too.
                    SettingsFile.BaseSettings.DataFilesFolderPath = SettingsFile.BaseSettings.AlternativDataFilesFolderPath + "\\";
                    SettingsFile.BaseSettings.SaveSettings();
                }

                DataFilesFolder = SettingsFile.BaseSettings.DataFilesFolderPath + SerialNumber.ToString() + "\\";
            }
            else
            {
                if (TryAlternative)
                {
                    if (SettingsFile.BaseSettings.TextDataFilesFolderPath == SettingsFile.BaseSettings.AlternativDataFilesFolderPath + "\\")
                        return "";

                    if (!SettingsFile.BaseSettings.DisplayedErrorRegardingTextFilesPath)
                    {
                        SettingsFile.BaseSettings.DisplayedErrorRegardingTextFilesPath = true;
                        FloatingMessageForm.ShowMessage(SettingsFile.BaseSettings.GetString("DataFileNotSaved") + "\n" +
                            SettingsFile.BaseSettings.TextDataFilesFolderPath + "\n" +
                            SettingsFile.BaseSettings.GetString("DateColon") + "\n" +
                            DateTime.Now.ToString(SettingsFile.BaseSettings.DateTimeFormat) + "\n" +
                            SettingsFile.BaseSettings.GetString("DataFileChangedToAlternativePath"), 0);//Only once
                    }

                    SettingsFile.BaseSettings.TextDataFilesFolderPath = SettingsFile.BaseSettings.AlternativDataFilesFolderPath + "\\";
                    SettingsFile.BaseSettings.SaveSettings();
                }

                DataFilesFolder = SettingsFile.BaseSettings.TextDataFilesFolderPath + SerialNumber.ToString() + "\\";
            }

            DirectoryInfo DataFilesFolderInfo = new DirectoryInfo(DataFilesFolder);
            try
            {
                if (!DataFilesFolderInfo.Exists) DataFilesFolderInfo.Create();
            }
            catch (Exception)
            {
                // Only one retry: the first failure calls back with TryAlternative set, and a
                // failure on that call returns an empty string.
                return TryAlternative ? "" : CreateDeviceDataFolder(DataNetDataFilesFolder, true);
            }

            return DataFilesFolder;
        }

        /// <summary>
        /// Order: set the flag, get the folder, clear and reload the existing day file into the
        /// serialized lists, merge the live data for FileDate, write, optionally export text, and
        /// record the date. The finally block always clears the flag. Assigning ErrorString changes
        /// only the local copy.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal bool Save<T>(DateTime FileDate, string ErrorString, bool DataFile) where T : GenericLogger, new()
        {
            lock (SaveLock)
            {
                try
                {
                    //Serizalization flag!
                    SerializableDataFile = DataFile;

                    // Create Data Files
                    ErrorString = "";

                    string DataFilesFolderDate =
                        FileDate.Year.ToString() + "-" + FileDate.Month.ToString() + "-" + FileDate.Day.ToString();

                    string DataFilesFolder = CreateDeviceDataFolder(true, false);

                    string FileName = DataFilesFolderDate + SettingsFile.BaseSettings.DataFilesExtension;
                    string FilePath = DataFilesFolder + FileName;

                    // With no folder, nothing is reloaded, but the merge still runs; the write is
                    // then skipped, and the method still returns true.
                    if (DataFilesFolder != "")
                    {
                        //Initialize The Serializable Lists
                        try
                        {
                            InitializeSerializedLists();
                            LoadSerialized<T>(FilePath);
                        }
                        catch (Exception e)
                        {
                            WriteToLog("Failuer in loading serialized file. Exception: " + e.Message);
                        }
                    }

                    if (BeginSerialization(FileDate))
                    {
                        // Marks the data as already shifted, so a later Load<T> with the UTC0
                        // setting does not shift this file again.
                        UTCReset = true;

                        // The SerializableDataFile flag set above makes GetObjectData write only
                        // the merged day lists, not the whole live history.
                        if (DataFilesFolder != "")
                            using (IO IO = new IO(FilePath, false))
                                IO.EncryptAndSerialize((T)(object)this);

                        if (SettingsFile.BaseSettings.SaveTextDataFiles)
                        {
                            string TextDataFilesFolder = CreateDeviceDataFolder(false, false);
                            if (TextDataFilesFolder != "")
                            {
                                FileName = DataFilesFolderDate + SettingsFile.BaseSettings.TextDataFilesExtension;
                                // The text file is exported from the merged day lists, so it holds
                                // the same samples as the binary day file.
                                var Exporter = new DataExporter(this, SerializedSensorInfoList);
                                Exporter.ExportDataArraysToFile(GetTextFileStreamWriter(FileName));
                            }
                        }//if(dataNetSettings.SaveTextDataFiles ...

                        bool DateAdded = AddDateToDeviceDataDateArray(FileDate);
                        return true;
                    }
                    else
                        return false;
                }//try
                catch (Exception e)
                {
                    WriteToLog("Exception thrown in device save: " + GetExceptionDetailedInformationString(e) + "\n" + "Custom exception thrown in device save:" + GetExceptionDetailedInformationString(e.InnerException));

                    ErrorString = "Save error: " + e.Message + "\n";

                    return false;
                }//catch
                finally
                {
                    SerializableDataFile = false;
                }
            }
        }//internal bool Save<T>()

        /// <summary>
        /// A null exception, such as a missing InnerException, gives an empty string instead of
        /// throwing.
        /// </summary>
        private static string GetExceptionDetailedInformationString(Exception e) => e == null ? string.Empty : "EXCEPTION: " + e.Message + " STACK: " + e.StackTrace;

        /// <summary>
        /// Creates or truncates the file for writing while still letting others read it. If that
        /// fails, it tries once more in the alternative folder, which also switches the saved
        /// settings. It returns null when folders are disabled or both attempts fail.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal Stream GetDataFileStream(string FileName)
        {
            Stream fs = null;

            string DataFilesPath = CreateDeviceDataFolder(true, false);

            string AlternativePath = "";

            if (DataFilesPath != "")
                try
                {
                    fs = new FileStream(DataFilesPath + FileName, FileMode.Create, FileAccess.Write, FileShare.Read);
                }
                catch (Exception)
                {
                    AlternativePath = CreateDeviceDataFolder(true, true);
                    if (AlternativePath != "")
                        try
                        {
                            fs = new FileStream(AlternativePath + FileName, FileMode.Create, FileAccess.Write, FileShare.Read);
                        }
                        catch (Exception) { }
                }//catch

            // The shared flag limits this message to one showing; when the folder helper already
            // showed it during the switch, the message is not shown again here.
            if (AlternativePath != "" && !SettingsFile.BaseSettings.DisplayedErrorRegardingDataFilesPath)
            {
                SettingsFile.BaseSettings.DisplayedErrorRegardingDataFilesPath = true;
                FloatingMessageForm.ShowMessage(SettingsFile.BaseSettings.GetString("DataFileNotSaved") + "\n" +
                    DataFilesPath + "\n" +
                    SettingsFile.BaseSettings.GetString("DateColon") + "\n" +
                    DateTime.Now.ToString(SettingsFile.BaseSettings.DateTimeFormat) + "\n" +
                    SettingsFile.BaseSettings.GetString("DataFileChangedToAlternativePath"), 0);//Only once
            }//if (AlternativePath != "" && !SettingsFile.BaseSettings.DisplayedErrorRegardingDataFilesPath)

            return fs;
        }//Stream GetDataFileStream(string FileName)

        /// <summary>
        /// Works like GetDataFileStream for the text folder, except that a failure in the
        /// alternative folder is rethrown; inside Save&lt;T&gt; that reaches its catch block.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal StreamWriter GetTextFileStreamWriter(string FileName)
        {
            StreamWriter fs = null;

            string DataFilesPath = CreateDeviceDataFolder(false, false);

            string AlternativePath = "";

            if (DataFilesPath != "")
                try
                {
                    fs = new StreamWriter(DataFilesPath + FileName);
                }
                catch (Exception)
                {
                    AlternativePath = CreateDeviceDataFolder(false, true);

                    if (AlternativePath != "")
                        try
                        {
                            fs = new StreamWriter(AlternativePath + FileName);
                        }
                        catch (Exception er)
                        {
                            throw er;
                        }
                }//catch

            if (AlternativePath != "" && !SettingsFile.BaseSettings.DisplayedErrorRegardingTextFilesPath)
            {
                SettingsFile.BaseSettings.DisplayedErrorRegardingTextFilesPath = true;
                FloatingMessageForm.ShowMessage(SettingsFile.BaseSettings.GetString("DataFileNotSaved") + "\n" +
                    DataFilesPath + "\n" +
                    SettingsFile.BaseSettings.GetString("DateColon") + "\n" +
                    DateTime.Now.ToString(SettingsFile.BaseSettings.DateTimeFormat) + "\n" +
                    SettingsFile.BaseSettings.GetString("DataFileChangedToAlternativePath"), 0);//Only once
            }

            return fs;
        }//StreamWriter GetTextFileStreamWriter(string FileName)

        /// <summary>
        /// Compares dates only but stores the value as given, time included. It returns whether a
        /// new date was added, so saving the same day twice adds it once.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal bool AddDateToDeviceDataDateArray(DateTime DataDate)
        {
            if (DataFilesDatesArray.Count == 0)
            {
                DataFilesDatesArray.Add(DataDate);
                return true;
            }

            if (!DataFilesDatesArray.Exists(CurrentDataDate => (CurrentDataDate.Date == DataDate.Date)))
            {
                DataFilesDatesArray.Add(DataDate);
                return true;
            }

            return false;
        }
        #endregion
    }//public abstract class GenericLogger
}//namespace DataNetBase.Devices
