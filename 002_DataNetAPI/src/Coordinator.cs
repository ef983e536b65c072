/*
 * Holds the state and constructors of a Coordinator: the events it raises to host code and to the
 * rest of the assembly, timer intervals and timeouts, command-queue and discovery fields, and the
 * USB COM detection hook. Every constructor chains into Coordinator(bool), which numbers the
 * instance from a static counter, fixes the OEM mode and calls InitializeCoordinator. The public
 * constructor then does a one-time setup of the sensor information list and connects USB COM port
 * detection to a window handle. The internal constructor instead runs in non-OEM mode and stores a
 * scan-finished callback, forwarding it to the serial port manager when one exists.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Threading;
using System.IO;
using System.Security;
using System.ComponentModel;
using DataNetBase.Devices;
using DataNetBase.Sensors;
using DataNetBase.Communication;
using DataNetBase.Settings;

namespace DataNetAPI
{
    #region HELP
    /// <summary>
    /// Coordinartor.
    /// </summary>
    #endregion
    public partial class Coordinator
    {
        #region Coordinated sound methods

        /// <summary>
        /// Static, so one delegate is shared by every Coordinator instance and assigned from inside
        /// the assembly; the two attributes hide the member from IntelliSense and from property
        /// grids, as on every field below.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        internal static SendConnectivityAlarmSMSDelegate SendConnectivityAlarmSMS;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        internal static SendBatteryAlarmSMSDelegate SendBatteryAlarmSMS;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        internal static SendConnectivityAlarmEMailDelegate SendConnectivityAlarmEMail;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        internal static SendBatteryAlarmEMailDelegate SendBatteryAlarmEMail;
        #endregion

        #region Multi-Device Setup [Value of Params]
        /// <summary>
        /// A plain delegate field rather than an event, so it holds whatever handler was last
        /// assigned and can be replaced outright.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        internal OpenDataNetMultiSetupDialogDelegate OpenMultiSetupDialogHandler;
        /// <summary>
        /// These events are internal, so only code in this assembly can subscribe to them, unlike
        /// the public events further down.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        internal event CoordinatorStrikeEventHandler CoordinatorStrikeEvent;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        internal event GeneralDataNetDeviceEventHandler RemoveFromSensorViewEvent;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        internal event DeviceAlarmStatusChangedEventHandler DeviceAlarmStatusChangeEvent;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        internal event InfoMessageEventHandler InfoMessageEvent;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        internal event CheckDownloadedDataForAlarmEventHandler CheckDownloadedDataForAlarmEvent;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        internal event FinishedScanningComPortCoordinatorEventHandler FinishedScanningComPortCoordinatorEvent;
        #endregion 

        #region Public events

        #region Public events for DataNet

        /// <summary>
        /// Public events that host applications subscribe to for device, sensor, battery and output
        /// changes.
        /// </summary>
        public event SensorAlarmStatusChangedEventHandler SensorAlarmStatusChangedEvent;
        public event GeneralDataNetDeviceEventHandler DeviceIsConnectedEvent;
        public event GeneralDataNetDeviceEventHandler DeviceIsDisconnectedEvent;
        public event GeneralDataNetDeviceEventHandler NewDeviceWasFoundEvent;
        public event DeviceDataArrivedEventHandler DeviceDataArrivedEvent;
        public event GeneralDataNetDeviceEventHandler MarkOnScreenEvent;
        public event GeneralDataNetDeviceEventHandler BatteryLevelChangedEvent;
        public event GeneralDataNetDeviceEventHandler OutputStatusChangedEvent;
        #endregion

        #endregion

        #region Public Members

        /// <summary>
        /// The 0 here never survives construction, because every constructor path reaches
        /// Coordinator(bool), which overwrites it from CoordinatorClassID.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        private int CoordinatorID = 0;
        /// <summary>
        /// Although readonly and initialized to true, the field is assigned again in
        /// Coordinator(bool), which a constructor may do. Its final value is therefore that
        /// argument: true through the public constructor, false through the callback constructor.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        readonly internal bool OEMAPIMode = true;
        /// <summary>
        /// An instance field, so the sensor list setup it guards in the public constructor runs
        /// once per Coordinator object, not once per process.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        internal bool InitSystemSensorInfoList = false;

        #region Internal MEMBERS
        /// <summary>
        /// The send timer interval is a quarter of this value and the connectivity interval is ten
        /// times it, so per connectivity period there are 10 discovery ticks and 40 send ticks.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        private readonly int NetworkDiscoveryTimerInterval = 1000;	//Interval of Timer for descovering speciall packets
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        private readonly int SendTimerInterval = 250;			//Interval of Timer for sending Commands
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        private readonly int ConnectivityTimerInterval = 10000;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        internal int MessageReceivedFalse = 0;

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        internal DataNetDevice _USBConnectedDeviceInfo;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        internal DataNetDevice LastUSBConnectedDeviceInfo;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        internal bool SubstituteReceiverIsConnected = false;

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        internal SerialPortManager SerialPortM;

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        internal DeviceCommandQueueEntitiesList MyDeviceCommandQueueEntitiesList;	//List of Sent Command by this Coordinator
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        private CommandParameters CurrentCommand;						//Holds Current Command sending by USB

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        private CommandQueueListStateEnum QueueListState;				//Holds Current Queue List State
        /// <summary>
        /// System.Threading.Timer runs its callback on thread-pool threads. Callbacks of the
        /// discovery, send and connection timers can therefore run concurrently with each other and
        /// with the thread that built the Coordinator.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        private System.Threading.Timer NetworkDiscoveryTimer;				//Network Discovery Timer
        /// <summary>
        /// A private object with no other role. Because it is private, no code outside this class
        /// can lock on it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        private Object NetworkDiscoveryLock = new Object();
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        private bool NetworkInitializationCommandsWereAddedToQueue = true;

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        private System.Threading.Timer SendCommandsTimer;				//Timer for sending commands
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        private System.Threading.Timer CheckConnectionTimer;
        /// <summary>
        /// Kept separate from NetworkDiscoveryLock, so a section guarded by one does not block a
        /// section guarded by the other.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        private Object CheckConnectionLock = new Object();
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        private bool InSendCommandsTimer = false;			//Shows if touch Send Timer
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        private bool inLoadDataFileFunc = false;				//Shows if touch LoadDataFile Function
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        private bool inGetNextCommandInfofunc = false;			//Shows if touch GetNextCommandInfo Function
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        private String MaintenanceLogFileName;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        private FileInfo MaintenanceLogFileInfo;
        #endregion

        #region Public members

        /// <summary>
        /// TimeSpan(hours, minutes, seconds), so this is 10 minutes; being static readonly, it is
        /// the same for all instances.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        private static readonly TimeSpan RefreshRouteTablesInterval = new TimeSpan(0, 10, 0);
        /// <summary>
        /// 10 seconds, shared by all instances like the interval above.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        private static readonly TimeSpan WaitingTimeIfOnlineDidntArrive = new TimeSpan(0, 0, 10);
        /// <summary>
        /// These three fields have no initializer, so they start as TimeSpan.Zero and
        /// DateTime.MinValue until assigned.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        private TimeSpan TolerableDeviationInSampleTime;	//this used in SampleTimeValidation, means the -
        //minimum amount of SampleTime that may varies
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        private DateTime MaximumSampleTime;				//Maximum amount of SampleTime
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        private DateTime MinimumSampleTime;				//Mimimum amount of SampleTime

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        private byte[] DataReceived;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        internal DataNetDevice CurrentRefreshRepeater = null;
        /// <summary>
        /// DateTime.MinValue is earlier than any real time, so until this is reassigned, any
        /// elapsed-time check against it sees an enormous gap.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        private DateTime ReceiverDetectionTime = DateTime.MinValue;
        /// <summary>
        /// Despite the constant-like name, this is a per-instance, non-readonly field holding one
        /// minute.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        private TimeSpan OneMinute = new TimeSpan(0, 1, 0);
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        private int RetryToReconnectAfterReceiverDisconnectionCounter = 0;

        #region Children variables
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        internal DeviceList<DataNetDevice> DiscoveredRepeatersList = new DeviceList<DataNetDevice>();
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        internal List<DiscoveredChildInformation> DiscoveredChildrenNetworkIDList = new List<DiscoveredChildInformation>();
        /// <summary>
        /// Starting at DateTime.MinValue means any current time is already past this wait deadline.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        internal DateTime DiscoveryWaitUntilTime = DateTime.MinValue;
        /// <summary>
        /// DateTime.MaxValue lies after every real time, so no comparison with the clock treats
        /// discovery as started until this is reassigned.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        internal DateTime StartDevicesDiscovery = DateTime.MaxValue;
        /// <summary>
        /// 20 seconds; the children search timeout below is 30 seconds, so the later limit is 10
        /// seconds longer.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        internal TimeSpan WaitTimeToStartAskingStatusFromRepeaters = new TimeSpan(0, 0, 20);
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        internal TimeSpan ChildrenSearchTimeOut = new TimeSpan(0, 0, 30);
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        internal bool AllowManualOperation = true;
        #endregion

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        internal bool _AutoFilterDevices = true;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        internal bool _OnAlarmEnableCoordinatorsExternalOutput = true;

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        internal bool MinimumOneDeviceIsInAlarmOn = false;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        internal DataNetBase.LogFileForm myLogFileForm;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        private DoneScanDevicesDelegate FinishedScanningForDevices;
        #endregion

        #region USBCOMDetection

        /// <summary>
        /// Starts null and is created only by the public constructor, so in instances built through
        /// the callback constructor it stays null.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        internal DataNetBase.Communication.USBCOMDetectionClass USBCOMDetection = null;

        #endregion

        #endregion

        #region Public Functions

        #region Constructors([PUBLIC] and [INTERNAL])

        #region Coordinator()
        /// <summary>
        /// DataNetAPI assembly is built in two mods. One is OEM (This is used by OEMs that want to include our assembly in their code.
        /// The other is TRIALMode. This is used by our clients who wants to check DataNet's features before buying them.
        /// </summary>
        #endregion
        public Coordinator(IntPtr NewHandle)
            : this(true)
        {
            // On a fresh instance this is false, so the block runs; setting the flag first means a
            // second pass over this code would skip the setup.
            if (!InitSystemSensorInfoList)
            {
                InitSystemSensorInfoList = true;
                // Called on the SensorInformation type rather than on an instance, so its effect
                // does not depend on this Coordinator.
                SensorInformation.InitSystemSensorInfoList();
                // The handle passed to the public constructor goes straight to the detection
                // object, which is the only use of NewHandle here.
                USBCOMDetection = new USBCOMDetectionClass(NewHandle);
                // Subscribing after creation ties the class's USBWasConnected and
                // USBWasDisconnected methods to port arrival and removal.
                USBCOMDetection.USBCOMPortWasDetectedEvent += new USBCOMPortDetectionEventHandler(USBWasConnected);
                USBCOMDetection.USBCOMPortWasDisonnectedEvent += new USBCOMPortDetectionEventHandler(USBWasDisconnected);
            }
        }

        #region Coordinator(DoneScanDevicesDelegate FinishedScanningForDevices)
        #region Arguments:
        /// <summary>
        /// FinishedScanningForDevices - Returns the port name if finished scaning and returns null when starts.
        /// </summary>
        #endregion
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        internal Coordinator(DoneScanDevicesDelegate FinishedScanningForDevices) : this(false)
        {
            // Stored on the Coordinator first, so the callback stays available even when no serial
            // port manager exists yet.
            this.FinishedScanningForDevices = FinishedScanningForDevices;
            // SerialPortM has no initializer, so it can be non-null here only if
            // InitializeCoordinator, run by the chained constructor, assigned it.
            if (SerialPortM != null)
                SerialPortM.FinishedScanningForDevices = FinishedScanningForDevices;
        }
        #endregion

        #region Coordinator(bool OEMAPI)
        #region Arguments:
        /// <summary>
        /// OEMAPI - If true builds the mode in a way that will be used by OEMs (the device/Coordinator part is missing)
        /// if false the mode is used for DataNet trial purposes 
        /// </summary>
        #endregion
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        internal Coordinator(bool OEMAPI)
        {
            // Pre-increment on the static counter: the first Coordinator created gets ID 1, the
            // second gets 2, and so on.
            CoordinatorID = ++CoordinatorClassID;
            OEMAPIMode = OEMAPI;
            // Runs after the ID and mode are set, so initialization can read both.
            InitializeCoordinator();
        }
        #endregion

        #endregion

        /// <summary>
        /// Static, so the count is shared by all instances and keeps growing for each Coordinator
        /// created during the process.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        private static int CoordinatorClassID = 0;
        #endregion

    }
}
