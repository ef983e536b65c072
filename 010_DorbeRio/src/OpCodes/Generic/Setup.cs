/*
 * Abstract base for a logger's setup and status. It holds every configurable and reported value:
 * run and cycle modes, sensor activity, display and LED options, alarms, time, interval, UTC
 * offset, firmware, battery and hardware identity. Subclasses handle these fields through the
 * abstract Populate methods, each working at Index and advancing it; the optional methods throw
 * NotSupportedException unless a subclass overrides them. The external sensor type and unit are
 * packed into one status byte, with the unit kept as an enum member name. Initialize removes every
 * OnStatusArrivedEvent subscriber, and OnStatusArrived raises the event.
 */
using System;
using AuxiliaryLibrary.Tools;
using DorbeRio.Devices;
using DorbeRio.Settings;
using DataNetBase.Sensors;
using DataNetBase.Defintions;
using DorbeRio.Definitions;
using AuxiliaryLibrary;

namespace DorbeRio.OpCodes.Generic
{
    /// <summary>
    /// A virtual class describes the general 
    /// status of a logger could be standalone/communications/logging
    /// </summary>
    [Serializable()]
    public abstract class Setup : OpCode
    {
        #region Events
        /// <summary>
        /// Initialize clears this event, so handlers must be attached after initialization to be
        /// notified.
        /// </summary>
        public event OnStatusArrivedDelegate OnStatusArrivedEvent;
        #endregion

        #region Private variables

        /// <summary>
        /// These backing fields are protected so subclasses can set them directly while parsing,
        /// without going through the property setters.
        /// </summary>
        protected bool _Run = false;
        protected bool _CycleRun = false;
        protected bool _PushRun = false;
        protected bool _ShowMinMaxPast24HR = false;
        protected bool _EnableDeepSleep = false;

        protected bool _ShowMinMax = false;
        protected bool _Fahrenheit = false;
        protected bool _StopOnKeyPress = false;

        protected bool _InternalTemperatureSensorActive = false;
        protected bool _InternalHumiditySensorActive = false;
        protected bool _DisplayDewPoint = false;
        protected bool _TestMode = false;
        protected bool _StopOnDisconnect = false;

        protected byte _AveragePoints = 0;
        protected bool _UserDefined = false;
        protected MemorySizeEnum _MemorySize;

        /// <summary>
        /// Unlike the other flags this field is private, so subclasses reach it only through
        /// ExternalSensorActive.
        /// </summary>
        private bool _ExternalSensorActive = false;

        #region External Sensor properties
        internal SystemSensorInformation ExternalSensorInfo;
        #endregion

        #region LCD and LED

        /// <summary>
        /// Public field that takes its values from LCDConfigurationEnum; nothing here limits it to
        /// the named values.
        /// </summary>
        public LCDConfigurationEnum LCDConfiguration;
        protected bool _LEDBlinkOnInternalTemperatureAlarm = false;
        protected bool _LEDBlinkOnInternalHumidityAlarm = false;
        protected bool _LEDBlinkOnExternalSensorAlarm = false;
        protected bool _RedLEDBlinkOnNormalized = false;
        #endregion

        #region Time and interval
        protected Time _CurrentTime;
        protected ushort _Interval;
        #endregion


        #region Alarms
        /// <summary>
        /// These alarm objects are public fields, and PopulateAlarmsAux receives one by ref, so an
        /// implementation may replace the instance.
        /// </summary>
        public Alarm InternalTemperatureAlarm;
        public Alarm InternalHumidityAlarm;
        public Alarm DewPointAlarm;
        public Alarm ExternalSensorAlarm;

        /// <summary>
        /// Private, so subclasses reach these only through AlarmDelay and AlarmDuration.
        /// </summary>
        private ushort _AlarmDelay = 0;
        private byte _AlarmDuration = 0;
        #endregion

        /// <summary>
        /// Stored as an unsigned byte in which 12 means a zero offset, as UTCString shows.
        /// </summary>
        protected byte _UTC = 0;

        protected string _Comment = string.Empty;

        protected Devices.DeviceTypes.Enums _deviceType;

        protected float _FirmwareVersion = 0;
        protected byte _BatteryLevel = 0;

        /// <summary>
        /// Private; subclasses go through TimerRunEnabled, which they may override.
        /// </summary>
        private bool _TimerRunEnabled = false;
        public Time TimerRunTime;
        protected bool _BoomerangActive = false;
        protected byte _PCBAssembly;
        protected byte _PCBVersion;
        protected byte _FWRevision;
        protected uint _MinimumRequiredFWVersion;
        protected string _SN;

        #endregion

        #region Public properties


        public MemorySizeEnum MemorySize
        {
            get
            {
                return _MemorySize;
            }

            set
            {
                _MemorySize = value;
            }
        }

        public bool UserDefined
        {
            get
            {
                return _UserDefined;
            }
            set
            {
                _UserDefined = value;
            }
        }

        public bool StopOnDisconnect
        {
            get
            {
                return _StopOnDisconnect;
            }
            set
            {
                _StopOnDisconnect = value;
            }
        }

        public bool TestMode
        {
            get
            {
                return _TestMode;
            }
            set
            {
                _TestMode = value;
            }
        }

        public byte AveragePoints
        {
            get
            {
                return _AveragePoints;
            }
            set
            {
                _AveragePoints = value;
            }
        }

        public bool StopOnKeyPress
        {
            get
            {
                return _StopOnKeyPress;
            }
            set
            {
                _StopOnKeyPress = value;
            }
        }

        /// <summary>
        /// RunMode, CyclicMode and PushRun are independent flags, and nothing here prevents more
        /// than one of them being true.
        /// </summary>
        public bool RunMode
        {
            get
            {
                return _Run;
            }
            set
            {
                _Run = value;
            }
        }

        public bool CyclicMode
        {
            get
            {
                return _CycleRun;
            }
            set
            {
                _CycleRun = value;
            }
        }

        public bool PushRun
        {
            get
            {
                return _PushRun;
            }
            set
            {
                _PushRun = value;
            }
        }

        public bool ShowMinMax
        {
            get
            {
                return _ShowMinMax;
            }
            set
            {
                _ShowMinMax = value;
            }
        }

        public bool ShowPast24HMinMax
        {
            get
            {
                return _ShowMinMaxPast24HR;
            }
            set
            {
                _ShowMinMaxPast24HR = value;
            }
        }


        public bool EnableLEDOnAlarm { get; set; }

        public bool DeepSleepMode
        {
            get
            {
                return _EnableDeepSleep;
            }
            set
            {
                _EnableDeepSleep = value;
            }
        }

        public bool Fahrenheit
        {
            get
            {
                return _Fahrenheit;
            }
            set
            {
                _Fahrenheit = value;
            }
        }

        public bool InternalTemperatureSensorActive
        {
            get
            {
                return _InternalTemperatureSensorActive;
            }
            set
            {
                _InternalTemperatureSensorActive = value;
            }
        }

        public bool InternalHumiditySensorActive
        {
            get
            {
                return _InternalHumiditySensorActive;
            }
            set
            {
                _InternalHumiditySensorActive = value;
            }
        }

        public bool DisplayDewPoint
        {
            get
            {
                return _DisplayDewPoint;
            }
            set
            {
                _DisplayDewPoint = value;
            }
        }

        /// <summary>
        /// Only subclasses can set this flag.
        /// </summary>
        public bool AllowSaveDefaultCalibration { get; protected set; }

        /// <summary>
        /// Within this class only the Comment setter sets this flag, always to true, and nothing
        /// here resets it.
        /// </summary>
        public bool HasValues { get; private set; }

        public bool IncludeCalibration { get; set; }

        #region Time
        /// <summary>
        /// UTCDiff is a separate TimeSpan, and nothing in this class links it to the UTC byte.
        /// </summary>
        public TimeSpan UTCDiff { get; set; }
        #endregion

        public bool BoomerangActive
        {
            get
            {
                return _BoomerangActive;
            }
            set
            {
                _BoomerangActive = value;
            }
        }

        /// <summary>
        /// Gets the object that encapsulated the megamory size.
        /// </summary>
        public virtual MemorySizeInfo MemorySizeObject
        {
            // Builds a new MemorySizeInfo from MemorySize on every read, so a change to MemorySize
            // shows up at once and no instance is cached.
            get
            {
                return new MemorySizeInfo(MemorySize);
            }
        }

        /// <summary>
        /// These are plain values with no checks; nothing here keeps SampleCount non-negative or
        /// ties MemoryFull to it.
        /// </summary>
        public bool UnitRequiresSetup { get; set; }
        public int SampleCount { get; set; }
        public bool MemoryFull { get; set; }

        public bool ExternalSensorActive
        {
            get
            {
                return _ExternalSensorActive;
            }

            set
            {
                _ExternalSensorActive = value;
            }
        }

        /// <summary>
        /// Supplies the low four bits of ExternalSensorStatus.
        /// </summary>
        internal ExternalSensorTypeEnum ExternalSensorType { get; set; }
        protected bool IsExternalSensorTemperature
        {

            get
            {
                // True only for the two K-type variants; every other external type counts as not a
                // temperature sensor.
                return (ExternalSensorType == ExternalSensorTypeEnum.T_1_K_Type ||
                        ExternalSensorType == ExternalSensorTypeEnum.T_1_K_Type_ITS_90) ? true : false;
            }
        }

        /// <summary>
        /// Holds the unit as an enum member's name, or an empty string for Custom;
        /// ExternalSensorUnitCode converts in both directions.
        /// </summary>
        public string ExternalSensorUnit { get; set; }

        public Definitions.EC8xx.ExternalSensorUnitEnum ExternalSensorUnitCode
        {
            get
            {
                // If the string is null or empty return custom
                if (ExternalSensorUnit == null || ExternalSensorUnit == string.Empty || ExternalSensorUnit == Enum.GetName(typeof(Definitions.EC8xx.ExternalSensorUnitEnum), Definitions.EC8xx.ExternalSensorUnitEnum.Custom))
                {
                    return Definitions.EC8xx.ExternalSensorUnitEnum.Custom;
                }

                // Any text that Enum.Parse rejects, including a name in the wrong case, falls back
                // to Custom.
                try
                {
                    return (Definitions.EC8xx.ExternalSensorUnitEnum)Enum.Parse(typeof(Definitions.EC8xx.ExternalSensorUnitEnum), ExternalSensorUnit);
                }
                catch (Exception)
                {
                    return Definitions.EC8xx.ExternalSensorUnitEnum.Custom;
                }
            }

            set
            {
                // Custom is stored as an empty string, which the getter maps back to Custom, so
                // the value round-trips.
                if (value != Definitions.EC8xx.ExternalSensorUnitEnum.Custom)
                {
                    ExternalSensorUnit = Enum.GetName(typeof(Definitions.EC8xx.ExternalSensorUnitEnum), value);
                }
                else
                {
                    ExternalSensorUnit = string.Empty;
                }
            }
        }

        public byte ExternalSensorStatus
        {
            get
            {
                // The type goes in the low nibble and the unit code in the high nibble, so type 3
                // with unit 2 gives 0x23. Bits of the unit code above the fourth are dropped by
                // the byte cast, and a type above 15 would overlap the unit bits.
                return (byte)((byte)ExternalSensorType | ((byte)ExternalSensorUnitCode << 4));
            }
        }


        public bool LEDBlinkOnInternalHumidityAlarm
        {
            get
            {
                return _LEDBlinkOnInternalHumidityAlarm;
            }

            set
            {
                _LEDBlinkOnInternalHumidityAlarm = value;
            }
        }

        public bool LEDBlinkOnInternalTemperatureAlarm
        {
            get
            {
                return _LEDBlinkOnInternalTemperatureAlarm;
            }

            set
            {
                _LEDBlinkOnInternalTemperatureAlarm = value;
            }
        }

        public bool LEDBlinkOnExternalSensorAlarm
        {
            get
            {
                return _LEDBlinkOnExternalSensorAlarm;
            }

            set
            {
                _LEDBlinkOnExternalSensorAlarm = value;
            }
        }

        public bool RedLEDBlinkOnNormalized
        {
            get
            {
                return _RedLEDBlinkOnNormalized;
            }

            set
            {
                _RedLEDBlinkOnNormalized = value;
            }
        }

        public RedLEDConfigurationEnum RedLEDConfiguration { get; set; }

        public GreenLEDConfigurationEnum GreenLEDConfiguration { get; set; }

        /// <summary>
        /// A ushort, so the interval cannot exceed 65535.
        /// </summary>
        public ushort Interval
        {
            get { return _Interval; }
            set { _Interval = value; }
        }

        public Time CurrentTime
        {
            get { return _CurrentTime; }
            set { _CurrentTime = value; }
        }

        public byte UTC
        {
            get
            {
                return _UTC;
            }
            set
            {
                _UTC = value;
            }
        }

        public string UTCString
        {
            get
            {
                // Reports the offset as UTC minus 12, so a stored 14 gives "2" and a stored 0
                // gives "-12".
                return Convert.ToInt16(UTC - 12).ToString();
            }
        }

        public string Comment
        {
            get { return _Comment; }
            // Setting a comment, even an empty one, marks the setup as having values.
            set
            {
                _Comment = value;
                HasValues = true;
            }
        }


        public ushort AlarmDelay
        {
            get { return _AlarmDelay; }
            set { _AlarmDelay = value; }
        }
        public byte AlarmDuration
        {
            get { return _AlarmDuration; }
            set { _AlarmDuration = value; }
        }
        #endregion

        #region enums

        public enum RedLEDConfigurationEnum : byte
        {
            AlwaysOff = (byte)0,
            OnFor10Sec = (byte)1,
            OnFor30Sec = (byte)2,
            OnFor60Sec = (byte)3
        }

        public enum GreenLEDConfigurationEnum : byte
        {
            AlwaysOff = (byte)0,
            BlinkOnReading = (byte)1
        }


        /// <summary>
        /// The values are not consecutive, so a byte such as 3 or 5 casts to an unnamed value.
        /// </summary>
        public enum LCDConfigurationEnum : byte
        {
            AlwaysOn = (byte)1,
            OnFor30Sec = (byte)2,
            OnFor60Sec = (byte)4,
            OnFor120Sec = (byte)6
        }

        #endregion

        #region Public virtual properties

        /// <summary>
        /// Gets the standardized external sensor type. returns the type casted to SensorTypeEnum
        /// </summary>
        public SensorTypeEnum StandardizedExternalSensorType
        {
            get
            {
                // The device performs the conversion, so deviceInfo must be set before this
                // property is read.
                return deviceInfo.ConvertFromLocalSensorTypeEnum(ExternalSensorType);
            }
        }

        /// <summary>
        /// Get if the timer is enabled
        /// </summary>
        public virtual bool TimerRunEnabled
        {
            // Virtual so a device class can derive the flag in its own way; the base only stores
            // it.
            get { return _TimerRunEnabled; }
            set { _TimerRunEnabled = value; }
        }

        public Devices.DeviceTypes.Enums DeviceType
        {
            get { return _deviceType; }
            set { _deviceType = value; }
        }

        public float FirmwareVersion
        {
            get { return _FirmwareVersion; }
            set { _FirmwareVersion = value; }
        }

        public byte BatteryLevel
        {
            get { return _BatteryLevel; }
            set { _BatteryLevel = value; }
        }

        public byte PCBAssembly
        {
            get { return _PCBAssembly; }
            set { _PCBAssembly = value; }
        }

        public byte PCBVersion
        {
            get { return _PCBVersion; }
            set { _PCBVersion = value; }
        }

        public byte FWRevision
        {
            get { return _FWRevision; }
            set { _FWRevision = value; }
        }

        public uint MinimumRequiredFWVersion
        {
            get { return _MinimumRequiredFWVersion; }
            set { _MinimumRequiredFWVersion = value; }
        }

        /// <summary>
        /// Virtual so subclasses can replace the plain storage in _SN.
        /// </summary>
        public virtual string SN
        {
            get { return _SN; }
            set { _SN = value; }
        }


        #endregion

        #region Constructors
        /// <summary>
        /// Passes the device and protocol straight to OpCode.
        /// </summary>
        public Setup(MicroXDevice deviceInfo, ProtocolTypeEnum ProtocolType)
            : base(deviceInfo, ProtocolType)
        {
        }


        #endregion

        #region Populate
        /// <summary>
        /// Required parts: each handles its section at Index and leaves Index just after that
        /// section.
        /// </summary>
        protected abstract void PopulateSetup(ref int Index );
        protected abstract void PopulateStatus(ref int Index);
        protected abstract void PopulateTime(ref int Index);
        protected abstract void PopulateInterval(ref int Index);
        protected abstract void PopulateAlarms(ref int Index);
        protected abstract void PopulateLCDnLEDConfiguration(ref int Index);
        /// <summary>
        /// Optional parts: the base version throws NotSupportedException, so a subclass must
        /// override any of these it calls.
        /// </summary>
        protected virtual void PopulateFirmwareVersion(ref int Index)
        {
            throw new NotSupportedException();
        }
        protected virtual void PopulateBatteryLevel(ref int Index)
        {
            throw new NotSupportedException();
        }
        protected virtual void PopulateTimerStatus(ref int Index)
        {
            throw new NotSupportedException();
        }
        protected virtual void PopulateDefinedSensor(ref int Index)
        {
            throw new NotSupportedException();
        }
        #endregion
        /// <summary>
        /// Follows the same optional pattern as the methods above.
        /// </summary>
        protected virtual void PopulateAlarmInfo(ref int Index)
        {
            throw new NotSupportedException();
        }
        public override void Initialize(MicroXDevice deviceInfo)
        {
            // Base initialization runs first, and then every subscriber to OnStatusArrivedEvent is
            // removed.
            base.Initialize(deviceInfo);
            OnStatusArrivedEvent = null;
        }

        /// <summary>
        /// Notify that a setup has arrived
        /// </summary>
        /// <param name="ReceivedStatus"></param>
        protected void OnStatusArrived(Setup ReceivedStatus)
        {
            // The null check skips raising the event when no handler is attached.
            if (OnStatusArrivedEvent != null)
                OnStatusArrivedEvent();
        }

        /// <summary>
        /// Handles one alarm for the sensor at SensorIndex; the alarm is passed by ref, so an
        /// implementation may replace the instance.
        /// </summary>
        protected abstract void PopulateAlarmsAux(ref int Index, ref Alarm AlarmValue, int SensorIndex);

        /// <summary>
        /// Handles the external sensor status at Index; ExternalSensorStatus gives the packed type
        /// and unit byte.
        /// </summary>
        protected abstract void PopulateExternalSensorStatus(ref int Index);
    }
}
