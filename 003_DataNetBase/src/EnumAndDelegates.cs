using System;
using System.Windows.Forms;
using System.ComponentModel;
using DataNetBase.DeviceIconBox;

namespace DataNetBase
{
    internal delegate void ClassConversionDelegate(System.Reflection.FieldInfo SrcField, object Source, ref object Target, Type SourceBaseType, Conversion OnGoingConversion);

    /// <summary>
    /// Enum that represents the type of the processed EventLog.           
    /// </summary>
    [System.ComponentModel.Browsable(false)]
    [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
    internal enum EventTypeEnum : byte
    {
        Online,
        Offline,
        Run,
        Stop,
        FirmwareUpdate,
        EmailSent,
        SMSSent,
        SMSReceived,
        SetupOnly,
        SetupRun,
        StackUpdate,
        LeaveNetwork,
        BatteryAlarm,
        Pause,
        UnPause,
        // Names other parts use.
        Connected = Online,
        DEVICE_LEFT_NETWORK = LeaveNetwork,
        DeviceFound = Online,
        DeviceLeftNetworkEvent = LeaveNetwork,
        DeviceLost = Offline,
        Disconnected = Offline,
        FirmwareUpdateEvent = FirmwareUpdate,
        RunLoggerEvent = Run,
        SetupRunLoggerEvent = SetupRun,
        SetupStopLoggerEvent = SetupOnly,
        StopLoggerEvent = Stop,
        TimeAboveTemp = 15,
        TimeBelowTemp = 16
    }

    /// <summary>
    /// Enum that represents the export headers.           
    /// </summary>
    [System.ComponentModel.Browsable(false)]
    [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
    internal enum ExportHeadersEnum
    {
        Comment,
        SerialNumber,
        SensorName,
        LowAlarm,
        PreLowAlarm,
        PreHighAlarm,
        HighAlarm,
        /// <summary>
        /// Title is pinned at 8, which leaves 7 unused. HeadersLength follows as 9 and is the count
        /// to use when sizing arrays.
        /// </summary>
        Title = 8,   
        HeadersLength
    }

    /// <summary>
    /// Delegate that represents LoadOldSettings method.    
    /// </summary>
    /// <param name="FI"></param>
    /// <returns></returns>
    internal delegate bool LoadOldSettingsDelegate(System.IO.FileInfo FI);

    /// <summary>
    /// Enum that represents the type of the message.
    /// </summary>
    [System.ComponentModel.Browsable(false)]
    [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
    internal enum MessageTypeEnum : byte
    {
        /// <summary>
        /// Numbering starts at 1, so a zero byte does not map to any message type.
        /// </summary>
        ConnectionAlarmMessage = 1,
        BatteryAlarmMessage = 2,
        HighAlarmMessage = 3,
        PreHighAlarmMessage = 4,
        NormalizedMessage = 5,
        PreLowAlarmMessage = 6,
        LowAlarmMessage = 7,
        TestMessage = 8
    }
}

namespace DataNetBase.Defintions
{
    public enum MemorySizeEnum : int
    {
        /// <summary>
        /// Values are capacities in thousands, not powers of two. For example, K8 is 8000.
        /// </summary>
        K8 = 8000,
        K16 = 16000,
        K32 = 32000,
        K52 = 52000,
        // Names other parts use.
        Bytes16K = K16,
        EC810_MemorySize = 52001,
        EC815_MemorySize = 52002,
        EC8xx = 52003,
        MEMORY_32K = K32,
        MEMORY_8K = K8,
        MicroLiteIII32k = K32,
        MicroLiteIII8k = K8,
        NotSupported = 0,
        Size128K = 128000,
        Size32K = K32
    }

    public enum PicoLite2TimeStampTypeEnum : int
    {
        /// <summary>
        /// "Normal" time-stamp for PicoLite2. It doesn't appear in reports.
        /// </summary>
        NORMAL = 1,
        /// <summary>
        /// Indicates how many times PicoLite2 was connected/disconnected to/from the USB port.
        /// It  appears in reports.
        /// </summary>
        CONNECTED = 2,
        /// <summary>
        /// EndOfPause takes the value 3, the same value DISCONNECTED has in TimeStampTypeEnum.
        /// </summary>
        EndOfPause = 3,
        // Names other parts use.
        NONE = 0,
        START_OF_EVENT = 4,
        END_OF_EVENT = 5
    }

    /// <summary>
    /// Enum that represents the type of TimeStampType.
    /// </summary>
    public enum TimeStampTypeEnum : int
    {
        /// <summary>
        /// "Normal" time-stamp for PicoLite2. It doesn't appear in reports.
        /// </summary>
        NORMAL = 1,
        /// <summary>
        /// Indicates how many times PicoLite2 was connected to the USB port.
        /// It  appears in reports.
        /// </summary>
        CONNECTED = 2,
        DISCONNECTED = 3,
        // Names other parts use.
        DeviceTimeStamp = NORMAL,
        Option2 = 4
    }
}

namespace DataNetBase.Communication
{
    public delegate void VirtualPortConnectionDelegate(TCPToComDevice TCPIPDevice);
    public delegate void SessionEndedDelegate(TCPToComDevice TCPIPDevice);
    /// <summary>
    /// Delegate that represents the OnStatusChanged method.
    /// </summary>
    /// <param name="SN"></param>
    /// <param name="Status"></param>
    public delegate void OnStatusChangedDelegate(string SN, string Status);

    /// <summary>
    /// Delegate that represents PortReadWrite method.
    /// </summary>
    /// <param name="ReceivedByteArray"></param>
    public delegate void PortReadWriteDelegate(Byte[] ReceivedByteArray);
}

namespace DataNetBase.DeviceIconBox
{
    /// <summary>
    /// Delegate that represents Invalidate method in the DeviceIconBox class.
    /// </summary>
    public delegate void InvalidateDelegate();

    /// <summary>
    /// Delegate that represents UpdateImage method in the DeviceIconBox class.   
    /// </summary>
    public delegate void UpdateImageDelegate();

    [System.ComponentModel.Browsable(false)]
    [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
    internal enum BackgroundStatesEnum : byte
    {
        UnknownOfflineDevice = 0,
        UnknownOnlineDevice = 1,
        DeviceIsOffline = 2,
        CoordinatorOnline = 3,
        DeviceIsRunningNoAlarm = 4,
        DeviceIsRunningAlarm = 5,
        DeviceIsOnline = 6,
        RouterOnline = 7,        
        CoordinatorOffline = 8,
        RouterOffline = 9,
        LoggerPAIsRunningNoAlarm = 10,
        LoggerPAIsRunningAlarm = 11,
        LoggerPAIsOnline = 12,
        LoggerPAIsOffline = 13,
        UnknownOnlineDLoggerPA = 14,
        /// <summary>
        /// 255 is a sentinel that marks an unset state. It is kept well apart from the real states,
        /// which run 0 to 14.
        /// </summary>
        NotInitialized = 255,// Image just need to show that Key isn't initialized, not to show up the correct Image.
        // Names other parts use.
        ForceStopLoggerBackground = 15,
        LoggerBackground = DeviceIsOnline,
        LoggerJustFoundPA = LoggerPAIsOnline,
        LoggerRunningAlarm = DeviceIsRunningAlarm,
        LoggerRunningAlarmPA = LoggerPAIsRunningAlarm,
        LoggerRunningNoAlarm = DeviceIsRunningNoAlarm,
        LoggerRunningNoAlarmPA = LoggerPAIsRunningNoAlarm,
        LoggerStopped = DeviceIsOffline,
        NewLoggerBackground = UnknownOnlineDevice,
        NewLoggerJustFoundPA = UnknownOnlineDLoggerPA,
        NewLoggerRunningAlarmPA = 16,
        NoChange = 17,
        ReceiverIconGrayedOut = CoordinatorOffline,
        ReceiverIconOnline = CoordinatorOnline,
        RepeaterIconGrayedOut = RouterOffline,
        RepeaterIconOnline = RouterOnline
    }

    [System.ComponentModel.Browsable(false)]
    [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
    internal enum BatteryStatesEnum : byte
    {
        /// <summary>
        /// Values 0 to 4 are battery levels, 5 means mains power, and 255 means not set.
        /// </summary>
        BatteryLevelEmpty = 0,
        BatteryLevel1 = 1,
        BatteryLevel2 = 2,
        BatteryLevel3 = 3,
        BatteryLevel4 = 4,
        AC = 5,
        NotInitialized = 255,
        // Names other parts use.
        Empty = BatteryLevelEmpty,
        Level1 = BatteryLevel1,
        Level2 = BatteryLevel2,
        Level3 = BatteryLevel3,
        Level4 = BatteryLevel4,
        NoChange = 6
    }

    [System.ComponentModel.Browsable(false)]
    [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
    internal enum AntennaStatesEnum : byte
    {
        NoConnection = 0,
        Antenna1 = 1,
        Antenna2 = 2,
        Antenna3 = 3,
        Antenna4 = 4,
        Antenna5 = 5,
        /// <summary>
        /// Values from 250 up are special connection kinds and not signal levels. The signal levels
        /// run 1 to 5, and 0 means no connection.
        /// </summary>
        USBLogger = 250, 
        // Use Image just to identify that Logger is used as USBLogger, it doesn't show up correct image.
        USBLoggerDisconnected = 251,// Image to identify that Logger is used as USBLogger. Logger is disconnected.
        CoolTrakConnected = 252,
        CoolTrakDisconnected = 253,
        NotInitialized = 255, // Image just need to show that Key isn't initialized, not to show up the correct Image.
        // Names other parts use.
        Disconnect = NoConnection,
        Level1 = Antenna1,
        Level2 = Antenna2,
        Level3 = Antenna3,
        Level4 = Antenna4,
        Level5 = Antenna5,
        NoChange = 6
    }
}
