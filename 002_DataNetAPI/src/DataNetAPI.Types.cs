/*
 * Holds the DataNet API's small shared types: device-family tests and device predicates for the
 * setup form, display wrappers for combo boxes, serializable snapshots of device and sensor setup
 * that render themselves as table rows, static registration facades for two software products, and
 * the enums and delegates of the device protocol. A setup snapshot is built from a live device or
 * sensor, can be compared back against a logger, and yields a header list and a value list that
 * must line up column by column. Each validation class forwards its members to one shared
 * software-info object, and registration runs only after the serial number is accepted.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO.Ports;
using System.Runtime.Serialization;
using System.Windows.Forms;
using AuxiliaryLibrary;
using DataNetBase;
using DataNetBase.Devices;
using DataNetBase.Sensors;
using static DataNetAPI.SettingsFile;

#endregion

namespace DataNetAPI
{
    internal partial class SetupForm : Form
    {
        /// <summary>
        /// True only for the three 910-family types. USBLogger is an alias of USB910, so a device
        /// typed USBLogger also matches here.
        /// </summary>
        private static bool IsType910Device(DataNetDevice SearchedDataNetDeviceInfo)
        {
            // Returns false as soon as the type is none of the three, so any other value,
            // including Unknown (0) and UnknownDevice (0xff), is rejected.
            if ((SearchedDataNetDeviceInfo.DeviceType != DeviceTypeEnum.DNL910) &&
                (SearchedDataNetDeviceInfo.DeviceType != DeviceTypeEnum.DNL910PA) &&
                (SearchedDataNetDeviceInfo.DeviceType != DeviceTypeEnum.USB910))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same test as IsType910Device for the 920 family: DNL920, DNL920PA and USB920.
        /// </summary>
        private static bool IsType920Device(DataNetDevice SearchedDataNetDeviceInfo)
        {
            if ((SearchedDataNetDeviceInfo.DeviceType != DeviceTypeEnum.DNL920) &&
                (SearchedDataNetDeviceInfo.DeviceType != DeviceTypeEnum.DNL920PA) &&
                (SearchedDataNetDeviceInfo.DeviceType != DeviceTypeEnum.USB920))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Holds one device and answers whether another device is that one. Its single-argument
        /// bool method has the shape of a Predicate&lt;DataNetDevice&gt;, such as List.Find or
        /// Exists take.
        /// </summary>
        private sealed class CurrentDeviceMatcher
        {
            /// <summary>
            /// Must be set before IsCurrentDevice is used. While it is null, the method matches
            /// only a null argument.
            /// </summary>
            public DataNetDevice CurtrentDataNetDeviceInfo;

            public CurrentDeviceMatcher()
            {
            }

            /// <summary>
            /// Compares with the == operator, which for a class is reference identity unless
            /// DataNetDevice overloads it. An equal but separate copy of the device would not
            /// match.
            /// </summary>
            public bool IsCurrentDevice(DataNetDevice DeviceInfo)
            {
                return DeviceInfo == CurtrentDataNetDeviceInfo;
            }
        }

        /// <summary>
        /// Works like CurrentDeviceMatcher: set the field first, then pass IsCurrentDevice as the
        /// predicate.
        /// </summary>
        private sealed class CurrentDeviceFinder
        {
            public DataNetDevice CurrentDataNetDeviceInfo;

            public CurrentDeviceFinder()
            {
            }

            public bool IsCurrentDevice(DataNetDevice DeviceInfo)
            {
                return DeviceInfo == CurrentDataNetDeviceInfo;
            }
        }
    }

    /// <summary>
    /// Wraps a SensorInformation so a list control can show it through its Name property while the
    /// wrapped object stays reachable.
    /// </summary>
    internal class SetupSensorInformation
    {
        /// <summary>
        /// Holds the sensor object passed in, not a copy of it. Name reads it at each call, so
        /// later edits to the sensor show up, and a null sensor makes Name throw.
        /// </summary>
        internal SensorInformation SetupSensorInfo;

        internal SetupSensorInformation(SensorInformation SensorInfo)
        {
            SetupSensorInfo = SensorInfo;
        }

        internal string Name
        {
            get { return SetupSensorInfo.Name; }
        }
    }

    /// <summary>
    /// Pairs a sample count with the text shown for it, so a combo box can display the text while
    /// the count is read back from the selected item.
    /// </summary>
    internal class TransmissionComboItem
    {
        /// <summary>
        /// Defaults to 1 sample between transmissions. The constructor always overwrites it.
        /// </summary>
        private byte _NumberOfSamplesBetweenTransmissions = 1;
        private string TransmissionTimeString = "";

        internal TransmissionComboItem(byte NumberOfSamplesBetweenTransmissions,
                                       string TransmissionTimeString)
        {
            this.NumberOfSamplesBetweenTransmissions = NumberOfSamplesBetweenTransmissions;
            this.TransmissionTimeString = TransmissionTimeString;
        }

        /// <summary>
        /// Byte range, so at most 255 samples between transmissions.
        /// </summary>
        internal byte NumberOfSamplesBetweenTransmissions
        {
            get { return _NumberOfSamplesBetweenTransmissions; }
            set { _NumberOfSamplesBetweenTransmissions = value; }
        }

        /// <summary>
        /// Display text for the list control. It is settable, so the shown text can change without
        /// touching the count.
        /// </summary>
        public string Name
        {
            get { return TransmissionTimeString; }
            set { TransmissionTimeString = value; }
        }
    }

    /// <summary>
    /// Snapshot of one DataNet device's setup at the moment it is taken. It is serializable through
    /// the base class, so past setups can be stored and listed later.
    /// </summary>
    [Serializable]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    internal class DataNetDeviceSetupInformation : GenericDeviceSetupInformation
    {
        /// <summary>
        /// Empty constructor: every field keeps the base class's defaults until it is filled by
        /// other means.
        /// </summary>
        public DataNetDeviceSetupInformation()
        {
        }

        /// <summary>
        /// Copies the device's current settings. SetupTime is the local clock at this call, not the
        /// time the device was actually programmed.
        /// </summary>
        public DataNetDeviceSetupInformation(DataNetDevice DataNetDeviceInfo)
        {
            SetupTime = DateTime.Now;

            Comment = DataNetDeviceInfo.Comment;
            TimeBetweenSamples = DataNetDeviceInfo.TimeBetweenSamples;
            base.NumberOfSamplesBetweenTransmissions =
                DataNetDeviceInfo.NumberOfSamplesBetweenTransmissions;
            AlarmDelay = DataNetDeviceInfo.AlarmDelay;
            PreAlarmDelay = DataNetDeviceInfo.PreAlarmDelay;
            AlarmDuration = DataNetDeviceInfo.AlarmDuration;
            // LoggerRouterMode is stored as SRLogger. GetDeviceSetupColumnStrings turns it into
            // one of two mode labels, and SameSetupInfo compares it back against the device.
            base.SRLogger = DataNetDeviceInfo.LoggerRouterMode;
        }

        /// <summary>
        /// Deserialization constructor. All restoring is left to the base class, which therefore
        /// must write and read every field this class uses.
        /// </summary>
        public DataNetDeviceSetupInformation(SerializationInfo info, StreamingContext ctxt)
            : base(info, ctxt)
        {
        }

        /// <summary>
        /// Eight headers whose order must match the eight values from GetDeviceSetupColumnStrings;
        /// adding or moving one column means changing both methods the same way.
        /// </summary>
        internal override List<string> GetDeviceSetupColumnHeaders()
        {
            return new List<string>
                       {
                           BaseSettings.GetString(44745),
                           // Date/Time
                           BaseSettings.GetString(44758),
                           //Comment
                           BaseSettings.GetString(44771),
                           //Time Between Samples
                           BaseSettings.GetString(44784),
                           //Time Between Transmissions
                           BaseSettings.GetString(44797),
                           //High/Low Alarm Delay
                           BaseSettings.GetString(44810),
                           //Warning Delay
                           BaseSettings.GetString(44823)
                           ,
                           //Alarm Duration
                           BaseSettings.GetString(44836) //Logger Mode
                       };
        }

        /// <summary>
        /// Builds one table row in the same column order as the headers. Durations are whole
        /// seconds formatted by TimeSpan: for example, 60 seconds between samples with 5 samples
        /// per transmission gives "00:01:00" and "00:05:00", and 90000 seconds gives "1.01:00:00".
        /// </summary>
        internal override List<string> GetDeviceSetupColumnStrings(string TimeZoneId)
        {
            var returnList = new List<string>();

            // With BaseSettings.UTC0 set, the stored time is shown unchanged. Otherwise it is
            // converted into the given zone, and ConvertTimeBySystemTimeZoneId throws for an id
            // the system does not know.
            returnList.Add(
                (BaseSettings.UTC0
                     ? SetupTime
                     : TimeZoneInfo.ConvertTimeBySystemTimeZoneId(SetupTime, TimeZoneId))
                    .ToString(BaseSettings.DateTimeFormat));
            returnList.Add(Comment);

            // The cast to int keeps whole seconds only.
            var TimeSpanBetweenSamples = new TimeSpan(0, 0, 0, (int) TimeBetweenSamples);
            returnList.Add(TimeSpanBetweenSamples.ToString());

            var TempTimeSpanBetweenTransmissions = new TimeSpan();
            // Adds the sample interval once per sample instead of multiplying. A count of 0 leaves
            // the span at zero and shows "00:00:00".
            for (var i = 0; i < NumberOfSamplesBetweenTransmissions; i++)
            {
                TempTimeSpanBetweenTransmissions += TimeSpanBetweenSamples;
            }
            returnList.Add(TempTimeSpanBetweenTransmissions.ToString());

            var TempAlarmDelayTimeSpan = new TimeSpan(0, 0, 0, (int) AlarmDelay);
            returnList.Add(TempAlarmDelayTimeSpan.ToString());

            TempAlarmDelayTimeSpan = new TimeSpan(0, 0, 0, (int) PreAlarmDelay);
            returnList.Add(TempAlarmDelayTimeSpan.ToString());

            TempAlarmDelayTimeSpan = new TimeSpan(0, 0, 0, (int) AlarmDuration);
            returnList.Add(TempAlarmDelayTimeSpan.ToString());
            // A set router-mode flag picks the first label and a clear one the second, so this
            // column always gets exactly one entry.
            if (SRLogger)
            {
                returnList.Add(BaseSettings.GetString(44849));
                // Transmission Mode
            }
            else
            {
                returnList.Add(BaseSettings.GetString(44864));
                // Simple Mode
            }

            return returnList;
        }


        /// <summary>
        /// Stops at the first difference found. The common delay and comment fields are checked for
        /// any GenericLogger. The transmission count and router mode are checked only when the
        /// logger is a DataNetDevice, and any other logger type skips those two checks and goes on
        /// to the base comparison.
        /// </summary>
        public override bool SameSetupInfo(GenericLogger LoggerInfo)
        {
            // Strings compare by value here, so two equal comments from different sources still
            // match. Null equals only null.
            if (Comment != LoggerInfo.Comment)
            {
                return false;
            }
            if (TimeBetweenSamples != LoggerInfo.TimeBetweenSamples)
            {
                return false;
            }
            if (AlarmDelay != LoggerInfo.AlarmDelay)
            {
                return false;
            }
            if (PreAlarmDelay != LoggerInfo.PreAlarmDelay)
            {
                return false;
            }
            if (AlarmDuration != LoggerInfo.AlarmDuration)
            {
                return false;
            }
            // Cast only after the type test, so the two casts below cannot fail.
            if (LoggerInfo is DataNetDevice)
            {
                if (NumberOfSamplesBetweenTransmissions !=
                    ((DataNetDevice) LoggerInfo).NumberOfSamplesBetweenTransmissions)
                {
                    return false;
                }
                if (SRLogger != ((DataNetDevice) LoggerInfo).LoggerRouterMode)
                {
                    return false;
                }
            }
            return base.SameSetupInfo(LoggerInfo);
        }
    }

    /// <summary>
    /// Serializable snapshot of one sensor's setup. It reuses the sensor fields of
    /// SensorSetupInformation and adds the table-row output.
    /// </summary>
    [Serializable]
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal class DataNetSensorSetupInformation : SensorSetupInformation
    {
        /// <summary>
        /// Fills the snapshot from the given sensor through the base constructor.
        /// </summary>
        public DataNetSensorSetupInformation(SensorInformation SensorInfo) : base(SensorInfo)
        {
        }

        public DataNetSensorSetupInformation(SerializationInfo info, StreamingContext ctxt)
            : base(info, ctxt)
        {
        }

        /// <summary>
        /// Eight headers in the same order as the eight values from GetSensorSetupColumnStrings
        /// when the sensor is active, or inactive with its blank filler.
        /// </summary>
        internal List<string> GetSensorSetupColumnHeaders()
        {
            return new List<string>
                       {
                           BaseSettings.GetString(44745),
                           // Setup Time
                           BaseSettings.GetString(20011),
                           //Sensor Input
                           BaseSettings.GetString(44879),
                           //Sensor Type
                           BaseSettings.GetString(44892),
                           //Sensor Name
                           BaseSettings.GetString(44905),
                           //Low Alarm Level
                           BaseSettings.GetString(44918),
                           //Low Warning Level
                           BaseSettings.GetString(44931),
                           //High Warning Level
                           BaseSettings.GetString(44944) //High Alarm Level
                       };
        }

        /// <summary>
        /// Makes one row: setup time, input label, then either the sensor type, its name and four
        /// alarm levels, or a placeholder and five blanks for an inactive sensor. The levels are
        /// formatted by the sensor description in Celsius or Fahrenheit as CelsiusMode says.
        /// </summary>
        internal List<string> GetSensorSetupColumnStrings(string TimeZoneId,
                                                                   bool CelsiusMode)
        {
            var returnList = new List<string>();

            // Same time rule as the device row: shown as stored under UTC0, converted into the
            // given zone otherwise.
            returnList.Add(
                (BaseSettings.UTC0
                     ? SetupTime
                     : TimeZoneInfo.ConvertTimeBySystemTimeZoneId(SetupTime, TimeZoneId))
                    .ToString(BaseSettings.DateTimeFormat));
            // Inputs 0 and 1 both get the input-unit label. Higher inputs get the numbered label
            // plus SensorInput minus 1; for example, input 2 shows 1 and input 3 shows 2.
            if (SensorInput < 2)
            {
                returnList.Add(BaseSettings.GetString(44957));
            }
              // INPUT UNIT
            else
            {
                returnList.Add(BaseSettings.GetString(44970) + (SensorInput - 1));
            } // INPUT #
            if (ActiveSensor)
            {
                SystemSensorInformation SensorInfo = null;
                // The user-defined list is used only when the sensor is flagged user-defined and
                // the list exists. A user-defined sensor with no list falls through to the system
                // lookup by SensorType.
                if (UserDefinedSensor && (BaseSettings.DefinedSensorList != null))
                {
                    SensorInfo =
                        BaseSettings.DefinedSensorList.GetDefinedSensorInfo(
                            new SensorInformation(this));
                }
                else
                {
                    SensorInfo = SensorInformation.GetSystemSensorInfo(SensorType);
                }

                // If neither lookup finds a description, nothing more is added and the row ends
                // after the input column.
                if (SensorInfo != null)
                {
                    returnList.Add(SensorInfo.SensorName);
                    returnList.Add(SensorName);
                    // Each of the four levels is formatted only when its alarm or warning is
                    // enabled. A disabled level shows "----" so the column stays in place.
                    if (ActiveLowAlarm)
                    {
                        returnList.Add(SensorInfo.GetSampleString(LowAlarmValue, CelsiusMode));
                    }
                    else
                    {
                        returnList.Add("----");
                    }
                    if (ActiveLowWarning)
                    {
                        returnList.Add(SensorInfo.GetSampleString(LowWarningValue, CelsiusMode));
                    }
                    else
                    {
                        returnList.Add("----");
                    }
                    if (ActiveHighWarning)
                    {
                        returnList.Add(SensorInfo.GetSampleString(HighWarningValue,
                                                                  CelsiusMode));
                    }
                    else
                    {
                        returnList.Add("----");
                    }
                    if (ActiveHighAlarm)
                    {
                        returnList.Add(SensorInfo.GetSampleString(HighAlarmValue, CelsiusMode));
                    }
                    else
                    {
                        returnList.Add("----");
                    }
                }
            }
            else
            {
                // Inactive sensor: a placeholder for the sensor type and five empty strings for
                // the name and four levels, which keeps the row at eight entries.
                returnList.Add("----");
                returnList.Add("");
                returnList.Add("");
                returnList.Add("");
                returnList.Add("");
                returnList.Add("");
            }
            return returnList;
        }
    }


    /// <summary>
    /// Static front for registering and checking the DataNet software licence. Each member forwards
    /// to DataNetAPISettings.DataNetSoftwareInfo, so state set here, such as a started trial or an
    /// assigned serial, is what the properties below report.
    /// </summary>
    public static class DataNetValidation
    {
        public static void StartTrial()
        {
            DataNetAPISettings.DataNetSoftwareInfo.StartTrial();
        }

        /// <summary>
        /// Assigns the serial first, passing true, and throws with the returned message if that
        /// fails. Only then does it call Register; the message Register returns is dropped and only
        /// its bool result comes back.
        /// </summary>
        public static bool Register(string SN)
        {
            string ErrMsg;
            if (!DataNetAPISettings.DataNetSoftwareInfo.AssignSerialNumber(SN, true, out ErrMsg))
            {
                throw (new Exception(ErrMsg));
            }
            return (DataNetAPISettings.DataNetSoftwareInfo.Register(out ErrMsg));
        }

        /// <summary>
        /// Same order as the shorter overload, with the user details filled in between assigning
        /// the serial and registering, so Register runs with those details already set.
        /// </summary>
        public static bool Register(string SN, string Company, string Name, string Email,
                                    string Phone, string Country, string State, string City,
                                    string Zip, string Street, string Industry, bool Subscribe,
                                    string Tag)
        {
            string ErrMsg;
            if (!DataNetAPISettings.DataNetSoftwareInfo.AssignSerialNumber(SN, true, out ErrMsg))
            {
                throw (new Exception(ErrMsg));
            }
            DataNetAPISettings.DataNetSoftwareInfo.FillUserDetails(Company, Name, Email, Phone,
                                                                   Country, State, City, Zip,
                                                                   Street, Industry, Subscribe, Tag);
            return (DataNetAPISettings.DataNetSoftwareInfo.Register(out ErrMsg));
        }

        /// <summary>
        /// The offline path passes false when assigning the serial and then registers with the
        /// given activation key instead of the out-message overload.
        /// </summary>
        public static bool RegisterOffline(string SN, string ActivationKey)
        {
            string ErrMsg;
            if (!DataNetAPISettings.DataNetSoftwareInfo.AssignSerialNumber(SN, false, out ErrMsg))
            {
                throw (new Exception(ErrMsg));
            }

            return (DataNetAPISettings.DataNetSoftwareInfo.Register(ActivationKey));
        }

        public static bool Activated
        {
            get { return DataNetAPISettings.DataNetSoftwareInfo.Activated; }
        }

        public static string Version
        {
            get { return DataNetAPISettings.DataNetSoftwareInfo.Version; }
        }

        public static bool TrialExpired
        {
            get { return DataNetAPISettings.DataNetSoftwareInfo.TrialExpired; }
        }

        /// <summary>
        /// Read from the software-info object at each access; nothing is cached here.
        /// </summary>
        public static int TrialDaysLeft
        {
            get { return DataNetAPISettings.DataNetSoftwareInfo.TrialDaysLeft; }
        }

        public static bool TrialStarted
        {
            get { return DataNetAPISettings.DataNetSoftwareInfo.TrialStarted; }
        }

        public static int TrialPeriodSpan
        {
            get { return DataNetAPISettings.DataNetSoftwareInfo.TrialDays; }
        }

        public static string ValidationURL
        {
            get { return DataNetAPISettings.DataNetSoftwareInfo.OEMValidataWebPageURL; }
        }

        /// <summary>
        /// Returns the software-info Key8 value as it stands.
        /// </summary>
        public static string ApplicationKey
        {
            get { return DataNetAPISettings.DataNetSoftwareInfo.Key8; }
        }

        public static string FullName
        {
            get { return DataNetAPISettings.DataNetSoftwareInfo.FullName; }
        }
    }

    /// <summary>
    /// Same facade as DataNetValidation, but each member forwards to
    /// DataNetAPISettings.DaqLinkSoftwareInfo, so the two products keep separate trial and
    /// registration state.
    /// </summary>
    public static class DaqLinkValidation
    {
        public static void StartTrial()
        {
            DataNetAPISettings.DaqLinkSoftwareInfo.StartTrial();
        }

        /// <summary>
        /// Throws when the serial is refused and otherwise returns Register's result, as in the
        /// DataNet version.
        /// </summary>
        public static bool Register(string SN)
        {
            string ErrMsg;
            if (!DataNetAPISettings.DaqLinkSoftwareInfo.AssignSerialNumber(SN, true, out ErrMsg))
            {
                throw (new Exception(ErrMsg));
            }
            return (DataNetAPISettings.DaqLinkSoftwareInfo.Register(out ErrMsg));
        }

        /// <summary>
        /// User details are filled after the serial is accepted and before Register is called.
        /// </summary>
        public static bool Register(string SN, string Company, string Name, string Email,
                                    string Phone, string Country, string State, string City,
                                    string Zip, string Street, string Industry, bool Subscribe,
                                    string Tag)
        {
            string ErrMsg;
            if (!DataNetAPISettings.DaqLinkSoftwareInfo.AssignSerialNumber(SN, true, out ErrMsg))
            {
                throw (new Exception(ErrMsg));
            }
            DataNetAPISettings.DaqLinkSoftwareInfo.FillUserDetails(Company, Name, Email, Phone,
                                                                   Country, State, City, Zip,
                                                                   Street, Industry, Subscribe, Tag);
            return (DataNetAPISettings.DaqLinkSoftwareInfo.Register(out ErrMsg));
        }

        /// <summary>
        /// Offline registration: the serial is assigned with false, then the activation key is
        /// registered.
        /// </summary>
        public static bool RegisterOffline(string SN, string ActivationKey)
        {
            string ErrMsg;
            if (!DataNetAPISettings.DaqLinkSoftwareInfo.AssignSerialNumber(SN, false, out ErrMsg))
            {
                throw (new Exception(ErrMsg));
            }

            return (DataNetAPISettings.DaqLinkSoftwareInfo.Register(ActivationKey));
        }

        public static bool Activated
        {
            get { return DataNetAPISettings.DaqLinkSoftwareInfo.Activated; }
        }

        public static string Version
        {
            get { return DataNetAPISettings.DaqLinkSoftwareInfo.Version; }
        }

        public static bool TrialExpired
        {
            get { return DataNetAPISettings.DaqLinkSoftwareInfo.TrialExpired; }
        }

        public static int TrialDaysLeft
        {
            get { return DataNetAPISettings.DaqLinkSoftwareInfo.TrialDaysLeft; }
        }

        public static bool TrialStarted
        {
            get { return DataNetAPISettings.DaqLinkSoftwareInfo.TrialStarted; }
        }

        public static int TrialPeriodSpan
        {
            get { return DataNetAPISettings.DaqLinkSoftwareInfo.TrialDays; }
        }

        public static string ValidationURL
        {
            get { return DataNetAPISettings.DaqLinkSoftwareInfo.OEMValidataWebPageURL; }
        }

        public static string ApplicationKey
        {
            get { return DataNetAPISettings.DaqLinkSoftwareInfo.Key8; }
        }

        public static string FullName
        {
            get { return DataNetAPISettings.DaqLinkSoftwareInfo.FullName; }
        }
    }


    /// <summary>
    /// Steps of automatic connection across ports; the names give the order of probing a port,
    /// waiting, and ending found or not found.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    internal enum AutoConnectStates : byte { ConnectToNextPort, DeviceWasNotFound, WaitForReply, DeviceWasFound }

    internal enum CommandExecutedEnum : byte { DeviceAlarmWasReset, BootLoadWasInitiated, NothingSpecial }


    /// <summary>
    /// Byte values 0 to 4. NoMessagesInQueue and Empty are aliases of NoMoreCommands, so all three
    /// equal 0 and cannot be told apart at run time.
    /// </summary>
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal enum CommandQueueListStateEnum : byte
    {
        NoMoreCommands,
        WaitingForACK,
        WaitingForReceivedMessage,
        WaitingForFullAnswer,
        SendCurrentCommand,
        NoMessagesInQueue = NoMoreCommands, Empty = NoMoreCommands
    } ;

    /// <summary>
    /// Ten states numbered implicitly from 0 (QueueIsEmpty) to 9 (AckWasNotReceived). Inserting a
    /// member in the middle shifts every later value.
    /// </summary>
    internal enum CommandQueueStatusEnum : byte
    {
        QueueIsEmpty,

        WaitingToBeSent,

        WaitingForACK,

        WaitingForReceivedMessage,

        WaitingForFullAnswer,

        WaitingForLoadDataFile,

        NoMoreRetries,

        QueueWasSent,

        QueueFailedToBeSent,

        AckWasNotReceived
    } ;

    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal delegate void CoordinatorStrikeEventHandler(object sender, EventArgs e);

    /// <summary>
    /// Two bit flags in one byte, 1 and 2, each with two upper-case or spelled-out aliases. Both
    /// can be set at once, giving 3.
    /// </summary>
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal enum DataLoggerMode2Enum : byte { AntiTamperOn = 1, CyclicModeOn = 2, ANTI_TAMPER_MODE = AntiTamperOn, CYCLIC_MODE = CyclicModeOn, AntiTamperMode = AntiTamperOn, CyclicMode = CyclicModeOn }

    /// <summary>
    /// Bit flags in one mode byte; for example, Run plus Fahrenheit is 0x21.
    /// Input1AsNTCForCalibration and EnableLoggerRepeater both use 0x02, so that bit alone cannot
    /// show which of the two is meant.
    /// </summary>
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal enum DataLoggerModeEnum : byte
    {
        Run = 1,
        Input1AsNTCForCalibration = 2,
        EnableLoggerRepeater = 2,
        CalibrationRunMode = 4,
        TCCompensationOn = 8,
        InternalTemperatureNTCTypeOnCalibrationRunMode = 0x10,
        Fahrenheit = 0x20,
        IndicateAlarmOnPreAlarm = 0x40,
        DeviceHasUnsentDataInMemory = 0x80,
        /// <summary>
        /// Upper-case aliases of the flags above, with the same values.
        /// </summary>
        DATA_LOGGER_RUN = Run, DEVICE_IS_ROUTER_MODE = EnableLoggerRepeater, CALIBRATION_RUN = CalibrationRunMode, TEMPERATURE_COMPENSATION = TCCompensationOn,
        SHOW_TEMPERATURE_IN_FAHRENHEIT = Fahrenheit, INDICATE_ALARM_ON_PRE_ALARM = IndicateAlarmOnPreAlarm, DOWNLOAD_DATA = DeviceHasUnsentDataInMemory
    } ;

    // The start mode lives in the Run bit of the mode byte; the other start modes have no bit of their own there.
    internal static class DataLoggerModeMaskEnum
    {
        /// <summary>
        /// Only LogNow has a bit, the Run flag (1). StartButton, Alarm700 and StopAt700 are all 0,
        /// so they compare equal, and converting 0 back to a name gives any one of the three.
        /// </summary>
        internal enum StartMode : byte { LogNow = DataLoggerModeEnum.Run, StartButton = 0, Alarm700 = 0, StopAt700 = 0 }
    }

    /// <summary>
    /// Event signature for device data arriving, carrying the data in DataNetDeviceDataEventArgs.
    /// </summary>
    public delegate void DeviceDataArrivedEventHandler(object sender, DataNetDeviceDataEventArgs e);

    /// <summary>
    /// Device type stored in a byte. Families are spaced apart: 1 to 4 and 11 to 12 for the 910/920
    /// lines, 100 to 110 for the 800 line, with single codes above.
    /// </summary>
    public enum DeviceTypeEnum : byte
    {
        ZigBeeRouter = 0,

        DNL910 = 1,

        DNL920 = 2,

        DNL910PA = 3,

        DNL920PA = 4,

        USB910 = 11,

        USB920 = 12,

        DNR800 = 100,

        DNL801 = 101,

        DNL802 = 102,

        DNL803 = 103,

        DNL804 = 104,

        DNL805 = 105,

        DNL806 = 106,

        DNL807 = 107,

        DNL808 = 108,

        DNL809 = 109,

        DNL810 = 110,

        DNA120 = 120,

        CoolTrak = 211,

        SubstituteReceiver = 240,

        ZigBeeCoordinator = 0xff,

        /// <summary>
        /// Unknown equals ZigBeeRouter (0), UnknownDevice equals ZigBeeCoordinator (0xff), and
        /// USBLogger equals USB910 (11). In the list that follows, values count up from Gx = 130 to
        /// Mini100ExtCurrent = 138, and from AUTODETECT = 230 to DNR900_NORMRATE = 232.
        /// </summary>
        Unknown = ZigBeeRouter, UnknownDevice = ZigBeeCoordinator, USBLogger = USB910,

        // Named by the main program's calibration form and DNR900 mode commands.
        Gx = 130, G2, Gx1, G22, VarioLog, TTC, Mini100ExtTemperature, Mini100ExtPressure, Mini100ExtCurrent, AUTODETECT = 230, DNR900_FHSS, DNR900_NORMRATE
    }

    /// <summary>
    /// Single-byte action codes; InitEM260 is 0x10, and 0x55 and 0xaa are the other non-trivial
    /// values.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    internal enum ExtraDeveloppingActionsParametersEnum : byte
    {
        Reset = 0x0,
        TurnOff = 0x1,
        InitEM260 = 0x10,
        CalibrateInternalCurrentSource = 0x55,
        LeaveNetworkAndTurnOff = 0xaa
    }

    /// <summary>
    /// Reports the end of scanning one COM port: the coordinator used, whether a device answered,
    /// and the port's name.
    /// </summary>
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal delegate void FinishedScanningComPortCoordinatorEventHandler(Coordinator CurrentCoordinator,
                                                                          bool DataNetDeviceFound,
                                                                          string SearchedPortName);

    /// <summary>
    /// Numbered 0 to 2 up to MiniDataNet. DataNetFirmwareLastType is an alias of MiniDataNet (2),
    /// so USBLogger and CoolTrak continue from it as 3 and 4 and lie past that marker.
    /// </summary>
    internal enum FirmwareTypeEnum : int { DataNetRepeater, DataNetLogger, MiniDataNet, DataNetFirmwareLastType = MiniDataNet, USBLogger, CoolTrak }

    public delegate void GeneralDataNetDeviceEventHandler(object sender, DataNetDeviceEventArgs e);

    /// <summary>
    /// Uses bits 0x10 and 0x20. InternalTemperatureStateEnum uses 0 to 2, so the two enums' values
    /// do not overlap.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    internal enum InternalHumidityStateEnum : byte
    {
        InternalHumidityOff,
        InternalHumidityOnDontSendData = 0x10,
        InternalHumidityOnSendData = 0x20,
        // The calibration setup's name: the humidity is measured and sent.
        HumidityPlusTemperature = InternalHumidityOnSendData
    }

    /// <summary>
    /// Values 0, 1 and 2, numbered implicitly. TemperatureComputedByDigitalOnly is an alias of 2.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    internal enum InternalTemperatureStateEnum : byte
    {
        InternalTemperatureOff,
        InternalTemperatureOnDontSendData,
        InternalTemperatureOnSendData,
        // The calibration setup's name: the digital sensor's temperature is measured and sent.
        TemperatureComputedByDigitalOnly = InternalTemperatureOnSendData
    }

    /// <summary>
    /// Test for whether a port name belongs to a GSM device; it returns a bool per port name.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    internal delegate bool IsGSMCOMPortDelegate(string NextPortName);

    /// <summary>
    /// Event signature carrying only the new network alarm state.
    /// </summary>
    public delegate void NetworkAlarmStatusChangedEventHandler(bool AlarmStatus);

    /// <summary>
    /// Message op codes, one byte each, grouped mostly by their high hex digit. Some are written in
    /// decimal but fall in the same groups: 40 is 0x28, 50 is 0x32, 70 is 0x46, 100 is 0x64, 130 is
    /// 0x82, 150 is 0x96, 170 is 0xaa.
    /// </summary>
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal enum OpCodeEnum : byte
    {
        PCHelloMSG = 0x11,
        FormNewNetwork = 0x14,
        PCShutDownMSG = 0x15,
        AckAndSetRouteTable = 0x16,
        SetCoordinatorSerialNumber = 0x17,
        ClockMessage = 0x18,
        ExternalAlarmStatus = 0x19,
        SetDNSAddressPort = 0x1a,
        RequestDNSAddressPort = 0x1b,

        CoordinatorHelloMSG = 0x21,
        ZigBeeDeviceFound = 0x22,
        ZigBeeReceivedMSG = 0x24,
        ZigBeeNetworkUp = 0x25,
        ZigBeeNetworkDown = 0x26,
        ZigBeeNetworkFailed = 0x27,
        LoggerRepeaterGoodMorning = 40,
        CoordinatorOnStrikeMSG = 0x29,
        CoordinatorAsksForClock = 0x2a,
        DeviceHelloMSG = 0x2b,
        DeviceTurnsOffMSG = 0x2c,

        AckMSG = 0x31,
        NackMSGCheckSumError = 50,
        NackMSGOpCodeError = 0x33,

        SetupZigBeeDataLogger = 0x41,
        SetupZigBeeDataLoggerSensor = 0x42,
        RequestZigBeeStatus = 0x43,
        RequestZigBeeSensorStatus = 0x44,
        RequestZigBeeBeep = 0x45,
        SetSerialNumber = 70,
        PCResetAlarm = 0x47,
        StopLogger = 0x48,
        RunLogger = 0x49,
        ResetDevice = 0x4a,
        TurnOffDevice = 0x4b,
        ChangeDeviceType = 0x4c,
        KeepGSMConnectionAlive = 0x4d,
        SetGSMContactInformation = 0x4e,
        RequestGSMContactInformation = 0x4f,

        ZigBeeDataLoggerStatus = 0x51,
        ZigBeeDataLoggerSensorStatus = 0x52,
        ZigBeeMarkDeviceOnScreen = 0x53,
        ZigBeeBatteryLevelChanged = 0x54,
        ZigBeeOutputStatusChanged = 0x55,
        ZigBeeAlarmStatusChange = 0x56,
        ZigBeeResetAlarm = 0x57,
        ZigBeeTurnOff = 0x58,

        GSMKeepAliveStatus = 0x5a,
        GSMContactInformation = 0x5b,
        GSMDNSAddressPort = 0x5c,

        DownloadAll = 0x61,
        DownloadUnsentData = 0x62,
        ZigBeeOnlineData = 0x63,
        ZigBeeDownloadData = 100,
        ZigBeeFinishedDownloading = 0x65,
        CancelDownload = 0x66,
        ZigBeeDeviceAskForDataDownload = 0x67,

        SetCalibrationData1 = 0x71,
        SetCalibrationData2 = 0x72,
        RequestCalibrationData = 0x73,
        SaveCalibrationDataAsFactoryDefault = 0x74,
        RestoreFactoryDefaultCalibrationData = 0x75,
        ZigBeeCalibrationData1 = 0x76,
        ZigBeeCalibrationData2 = 0x77,

        FileUploadPacket = 0x81,
        PacketWasProcessed = 130,
        StartBootloadProcess = 0x83,
        DirectFileUploadPacket = 0x84,
        DirectPacketWasProcessed = 0x85,
        DirectStartBootloadProcess = 0x86,
        StartStackBootloadProcess = 0x87,
        DirectStartStackBootloadProcess = 0x88,

        NetworkParameters = 0x91,
        LockUnlockNetwork = 0x92,
        RequestLeaveNetwork = 0x93,
        NotifyLeaveNetwork = 0x94,
        RefreshNetworkRoutingTables = 0x95,
        IncomingRouteTable = 150,
        EnableDisableLoggerRouterMode = 0x97,
        AskChildrenForDeviceFound = 0x98,
        AskRepeaterForChildrenTable = 0x99,
        IncomingChildrenTable = 0x9a,
        NetworkCounters = 0x9b,

        DebugMSG1 = 0xa1,
        DebugMSG2 = 0xa2,
        DebugMSG3 = 0xa3,
        DebugMSG4 = 0xa4,
        DebugMSG5 = 0xa5,
        DebugByteOverloadMSG = 0xa6,
        DebugUnexpectedACKMSG = 0xa7,
        CoordinatorEcho = 0xa8,
        CoordinatorSendsTheMessageThatDidntReceivedAck = 0xa9,
        LoggerClockError = 170,
        LoggerWriteToMemoryError = 0xab,
        ReceiverInitiatesReset = 0xac,

        /// <summary>
        /// Written as 0xc1, while the other MiniDataNet codes run 0xb2 to 0xbb.
        /// </summary>
        MiniDataNetTemperatureHumiditySensorSetup = 0xc1,
        MiniDataNetTemperatureSensorSetup = 0xb2,
        MiniDataNetExternalSensorLoggerSetup = 0xb3,
        /// <summary>
        /// 180 is 0xb4, between 0xb3 and 0xb5.
        /// </summary>
        MiniDataNetExternalSensorSensorSetup = 180,
        MiniDataNetTemperatureHumiditySensorStatus = 0xb5,
        MiniDataNetTemperatureSensorStatus = 0xb6,
        MiniDataNetExternalSensorLoggerStatus = 0xb7,
        MiniDataNetExternalSensorSensorStatus = 0xb8,
        SetMiniDataNetCalibration = 0xb9,
        MiniDataNetCalibration = 0xba,
        MiniDataNetStartSignalTest = 0xbb,

        /// <summary>
        /// 234 is 0xea, and 240 and 242 below are 0xf0 and 0xf2.
        /// </summary>
        ExtraDeveloppingActions = 234,

        SignalLevelRequest = 240,
        RequestRepeaterTransmissionLevelTest = 242,
        RepeaterTransmissionLevelTestReply = 0xf5,

        /// <summary>
        /// 250 is 0xfa and 254 is 0xfe, matching the FA to FF name suffixes.
        /// </summary>
        SendErrorDebugMessageFA = 250,
        SendErrorDebugMessageFB = 0xfb,
        SendErrorDebugMessageFC = 0xfc,
        SendErrorDebugMessageFD = 0xfd,
        SendErrorDebugMessageFE = 254,
        SendErrorDebugMessageFF = 0xff,
        /// <summary>
        /// Shares 0xff with SendErrorDebugMessageFF, so the two compare equal.
        /// </summary>
        DebugCommand = 0xff
    }

    /// <summary>
    /// Opens the multi-device setup dialog for the devices in the given list.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    internal delegate void OpenDataNetMultiSetupDialogDelegate(
        DeviceList<DataNetDevice> DataNetDeviceInfoList);


    /// <summary>
    /// Implicit values High 0, Medium 1 and Low 2, so a smaller value means a stronger level.
    /// Comparisons by number are reversed against the names.
    /// </summary>
    public enum ReceptionLevels : byte
    {
        High,

        Medium,

        Low
    }

    /// <summary>
    /// The battery and connectivity alarm delegates below share one shape: they take only the
    /// device the alarm is about.
    /// </summary>
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal delegate void SendBatteryAlarmEMailDelegate(GenericDevice DeviceInfo);

    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal delegate void SendBatteryAlarmSMSDelegate(GenericDevice DeviceInfo);

    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal delegate void SendConnectivityAlarmEMailDelegate(GenericDevice DeviceInfo);

    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    internal delegate void SendConnectivityAlarmSMSDelegate(GenericDevice DeviceInfo);
}
