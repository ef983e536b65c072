using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using DataNetBase;
using DataNetBase.Communication;
using DataNetBase.Devices;
using DataNetBase.Settings;
using DataNetBase.Sensors;
using DataNetBase.SearchEngine;
using DataNetBase.Defintions;
using DataNetBase.Forms;
using AuxiliaryLibrary;
using CFR;
using SoftwareSpace;

namespace DataNetAPI
{
    /// <summary>
    /// This is main class of the API. 
    /// To use all API functionality and methods, you have to use this class. 
    /// This class manages networks functionality, and holds all the managers of the API. 
    /// Your application will sent all the request to this class and he handles all the requests 
    /// he updates you on the process via the API's events.
    /// This API supports multiple networks.
    /// To use simple network, use the API as before, adding the "AutoDetectDevice" method to search for new network.
    /// </summary>
    /// <version>Version 1.0.5.0</version>
    public class DataNetNetworksManagerClass : DataNetBase.Devices.DeviceManagerClient
    {
        /// <summary>
        /// Name used for the network pseudo port. AutoDetectDevice compares CurrentPortName to it
        /// to skip SetDeviceMode, which is only called for serial ports.
        /// </summary>
        private const string TCP_IP_PORT_NAME = "TCPIPPORT";
     
        /// <summary>
        /// Name: SendConnectivityAlarmSMS
        /// Description: This method will send a message to a USA based cellular number.
        /// Input: Number - The number to send the message to.
        ///        Message - The message to send.
        ///        Password - The password of the API
        /// Output:Async result able to track the process.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal static SendConnectivityAlarmSMSDelegate SendConnectivityAlarmSMS = null;

        /// <summary>
        /// Name: SendBatteryAlarmSMS
        /// Description: This method will send a message to a USA based cellular number.
        /// Input: Number - The number to send the message to.
        ///        Message - The message to send.
        ///        Password - The password of the API
        /// Output:Async result able to track the process.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal static SendBatteryAlarmSMSDelegate SendBatteryAlarmSMS = null;


        /// <summary>
        /// Name: SendConnectivityAlarmEMail
        /// Description: This method will send an email to a USA based cellular number.
        /// Input: SendEMailDetailsStruct - The details of the email to be sent
        ///        Message - The message to send.
        ///        Password - The password of the API
        /// Output:Async result able to track the process.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal static SendConnectivityAlarmEMailDelegate SendConnectivityAlarmEMail = null;

        /// <summary>
        /// Name: SendBatteryAlarmEMail
        /// Description: This method will send an email to a USA based cellular number.
        /// Input: SendEMailDetailsStruct - The details of the email to be sent
        ///        Message - The message to send.
        ///        Password - The password of the API
        /// Output:Async result able to track the process.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal static SendBatteryAlarmEMailDelegate SendBatteryAlarmEMail = null;

        /// <summary>
        /// Name: OpenMultiSetupDialogHandler
        /// Description: This method will open the multi setup form for a list of DataNetDevices.
        /// Input: SelectedDeviceList - A list of devices that will be inserted into the multi setup dialog.
        /// Output: None.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal OpenDataNetMultiSetupDialogDelegate OpenMultiSetupDialogHandler = null;

        /// <summary>
        /// Backing fields hold the combined subscribers and are null while none are attached. That
        /// is why each forwarding handler checks for null before invoking.
        /// </summary>
        private CoordinatorStrikeEventHandler _CoordinatorStrikeEvent = null;

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal event CoordinatorStrikeEventHandler CoordinatorStrikeEvent
        {
            add
            {
                _CoordinatorStrikeEvent = (CoordinatorStrikeEventHandler)Delegate.Combine(_CoordinatorStrikeEvent, value);
            }
            remove
            {
                _CoordinatorStrikeEvent = (CoordinatorStrikeEventHandler)Delegate.Remove(_CoordinatorStrikeEvent, value);
            }
        }

        GeneralDataNetDeviceEventHandler _RemoveFromSensorViewEvent = null;
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal event GeneralDataNetDeviceEventHandler RemoveFromSensorViewEvent
        {
            add
            {
                _RemoveFromSensorViewEvent = (GeneralDataNetDeviceEventHandler)Delegate.Combine(_RemoveFromSensorViewEvent, value);
            }
            remove
            {
                _RemoveFromSensorViewEvent = (GeneralDataNetDeviceEventHandler)Delegate.Remove(_RemoveFromSensorViewEvent, value);
            }
        }

        private DeviceAlarmStatusChangedEventHandler _DeviceAlarmStatusChangeEvent = null;
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal event DeviceAlarmStatusChangedEventHandler DeviceAlarmStatusChangeEvent
        {
            add
            {
                _DeviceAlarmStatusChangeEvent = (DeviceAlarmStatusChangedEventHandler)Delegate.Combine(_DeviceAlarmStatusChangeEvent, value);
            }
            remove
            {
                _DeviceAlarmStatusChangeEvent = (DeviceAlarmStatusChangedEventHandler)Delegate.Remove(_DeviceAlarmStatusChangeEvent, value);
            }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        private InfoMessageEventHandler _InfoMessageEvent = null;

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        internal event InfoMessageEventHandler InfoMessageEvent
        {
            add
            {
                _InfoMessageEvent = (InfoMessageEventHandler)Delegate.Combine(_InfoMessageEvent, value);
            }
            remove
            {
                _InfoMessageEvent = (InfoMessageEventHandler)Delegate.Remove(_InfoMessageEvent, value);
            }
        }
        
        CheckDownloadedDataForAlarmEventHandler _CheckDownloadedDataForAlarmEvent;
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        internal event CheckDownloadedDataForAlarmEventHandler CheckDownloadedDataForAlarmEvent
        {
            add
            {
                _CheckDownloadedDataForAlarmEvent = (CheckDownloadedDataForAlarmEventHandler)Delegate.Combine(_CheckDownloadedDataForAlarmEvent, value);
            }
            remove
            {
                _CheckDownloadedDataForAlarmEvent = (CheckDownloadedDataForAlarmEventHandler)Delegate.Remove(_CheckDownloadedDataForAlarmEvent, value);
            }
        }

        SensorAlarmStatusChangedEventHandler _SensorAlarmStatusChangedEvent = null;
        public event SensorAlarmStatusChangedEventHandler SensorAlarmStatusChangedEvent
        {
            add
            {
                _SensorAlarmStatusChangedEvent = (SensorAlarmStatusChangedEventHandler)Delegate.Combine(_SensorAlarmStatusChangedEvent, value);
            }
            remove
            {
                _SensorAlarmStatusChangedEvent = (SensorAlarmStatusChangedEventHandler)Delegate.Remove(_SensorAlarmStatusChangedEvent, value);
            }
        }

        GeneralDataNetDeviceEventHandler _DeviceIsConnectedEvent = null;
        public event GeneralDataNetDeviceEventHandler DeviceIsConnectedEvent
        {
            add
            {
                _DeviceIsConnectedEvent = (GeneralDataNetDeviceEventHandler)Delegate.Combine(_DeviceIsConnectedEvent, value);
            }
            remove
            {
                _DeviceIsConnectedEvent = (GeneralDataNetDeviceEventHandler)Delegate.Remove(_DeviceIsConnectedEvent, value);
            }
        }

        GeneralDataNetDeviceEventHandler _DeviceIsDisconnectedEvent = null;
        public event GeneralDataNetDeviceEventHandler DeviceIsDisconnectedEvent
        {
            add
            {
                _DeviceIsDisconnectedEvent = (GeneralDataNetDeviceEventHandler)Delegate.Combine(_DeviceIsDisconnectedEvent, value);
            }
            remove
            {
                _DeviceIsDisconnectedEvent = (GeneralDataNetDeviceEventHandler)Delegate.Remove(_DeviceIsDisconnectedEvent, value);
            }
        }

        GeneralDataNetDeviceEventHandler _NewDeviceWasFoundEvent = null;
        public event GeneralDataNetDeviceEventHandler NewDeviceWasFoundEvent
        {
            add
            {
                _NewDeviceWasFoundEvent = (GeneralDataNetDeviceEventHandler)Delegate.Combine(_NewDeviceWasFoundEvent, value);
            }
            remove
            {
                _NewDeviceWasFoundEvent = (GeneralDataNetDeviceEventHandler)Delegate.Remove(_NewDeviceWasFoundEvent, value);
            }
        }

        DeviceDataArrivedEventHandler _DeviceDataArrivedEvent = null;
        public event DeviceDataArrivedEventHandler DeviceDataArrivedEvent
        {
            add
            {
                _DeviceDataArrivedEvent = (DeviceDataArrivedEventHandler)Delegate.Combine(_DeviceDataArrivedEvent, value);
            }
            remove
            {
                _DeviceDataArrivedEvent = (DeviceDataArrivedEventHandler)Delegate.Remove(_DeviceDataArrivedEvent, value);
            }
        }
        
        GeneralDataNetDeviceEventHandler _MarkOnScreenEvent = null;
        public event GeneralDataNetDeviceEventHandler MarkOnScreenEvent
        {
            add
            {
                _MarkOnScreenEvent = (GeneralDataNetDeviceEventHandler)Delegate.Combine(_MarkOnScreenEvent, value);
            }
            remove
            {
                _MarkOnScreenEvent = (GeneralDataNetDeviceEventHandler)Delegate.Remove(_MarkOnScreenEvent, value);
            }
        }

        GeneralDataNetDeviceEventHandler _BatteryLevelChangedEvent = null;
        public event GeneralDataNetDeviceEventHandler BatteryLevelChangedEvent
        {
            add
            {
                _BatteryLevelChangedEvent = (GeneralDataNetDeviceEventHandler)Delegate.Combine(_BatteryLevelChangedEvent, value);
            }
            remove
            {
                _BatteryLevelChangedEvent = (GeneralDataNetDeviceEventHandler)Delegate.Remove(_BatteryLevelChangedEvent, value);
            }
        }

        GeneralDataNetDeviceEventHandler _OutputStatusChangedEvent = null;
        public event GeneralDataNetDeviceEventHandler OutputStatusChangedEvent
        {
            add
            {
                _OutputStatusChangedEvent = (GeneralDataNetDeviceEventHandler)Delegate.Combine(_OutputStatusChangedEvent, value);
            }
            remove
            {
                _OutputStatusChangedEvent = (GeneralDataNetDeviceEventHandler)Delegate.Remove(_OutputStatusChangedEvent, value);
            }
        }

        GeneralDataNetDeviceEventHandler _UpdateQueueProgressEvent = null;
        public event GeneralDataNetDeviceEventHandler UpdateQueueProgressEvent
        {
            add
            {
                _UpdateQueueProgressEvent = (GeneralDataNetDeviceEventHandler)Delegate.Combine(_UpdateQueueProgressEvent, value);
            }
            remove
            {
                _UpdateQueueProgressEvent = (GeneralDataNetDeviceEventHandler)Delegate.Remove(_UpdateQueueProgressEvent, value);
            }
        }

        GeneralDataNetDeviceEventHandler _DeviceOfflineEvent = null;
        public event GeneralDataNetDeviceEventHandler DeviceOfflineEvent
        {
            add
            {
                _DeviceOfflineEvent = (GeneralDataNetDeviceEventHandler)Delegate.Combine(_DeviceOfflineEvent, value);
            }
            remove
            {
                _DeviceOfflineEvent = (GeneralDataNetDeviceEventHandler)Delegate.Remove(_DeviceOfflineEvent, value);
            }
        }

        GeneralDataNetDeviceEventHandler _UpdateNetworkLockStatusEvent = null;
        public event GeneralDataNetDeviceEventHandler UpdateNetworkLockStatusEvent
        {
            add
            {
                _UpdateNetworkLockStatusEvent = (GeneralDataNetDeviceEventHandler)Delegate.Combine(_UpdateNetworkLockStatusEvent, value);
            }
            remove
            {
                _UpdateNetworkLockStatusEvent = (GeneralDataNetDeviceEventHandler)Delegate.Remove(_UpdateNetworkLockStatusEvent, value);
            }
        }

        private NetworkAlarmStatusChangedEventHandler _NetworkAlarmStatusChangedEvent = null;
        internal event NetworkAlarmStatusChangedEventHandler NetworkAlarmStatusChangedEvent
        {
            add
            {
                _NetworkAlarmStatusChangedEvent = (NetworkAlarmStatusChangedEventHandler)Delegate.Combine(_NetworkAlarmStatusChangedEvent, value);
            }
            remove
            {
                _NetworkAlarmStatusChangedEvent = (NetworkAlarmStatusChangedEventHandler)Delegate.Remove(_NetworkAlarmStatusChangedEvent, value);
            }
        }
        
        /// <summary>
        /// Detects USB COM ports that are connected or disconnected.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal USBCOMDetectionClass USBCOMDetection = null;

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal readonly bool OEMAPIMode;

        /// <summary>
        /// The list of coordinators, one for each network.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        private List<Coordinator> DataNetNetworkList;

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal DataNetBase.LogFileForm myLogFileForm;
                
        /// <summary>
        /// It contains the names of all the ports that are available in the system.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        private string[] _AvailablePorts;
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal string[] AvailablePorts
        {
            get
            {
                return _AvailablePorts;
            }
            set
            {
                _AvailablePorts = value;
            }
        }

        ///<summary>
        ///It holds the index of the COM PORT we are checking with the auto detection mechanism.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        private byte PortIndex = 0;

        /// <summary>
        /// The name of the current checked COM port.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        private string CurrentPortName = null;

        ///This is the timer to trigger the scanning. 
        ///Prevents warnings caused by a timer that is defined within the same scope as a timer callback. A timer defined outside the scope of the timer callback reduces the risk of the timer getting garbage collected while it's still running, possibly causing undefined behavior.
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        private System.Threading.Timer AutoDetectTimer = null;
        
        ///This method is used to specify the delegate method that you want the timer to execute
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        private System.Threading.TimerCallback AutoDetectTimerDelegate = null;

        ///<summary>
        ///This method constructs the new DataNetAPIManagerClass class object. 
        ///Important mesage: in the NetworkSetupForm the delegates and events are in use to show information  
        ///You have to look overthere! 
        ///Note!! This class is used inside DaqLink.
        ///</summary>
        public DataNetNetworksManagerClass(IntPtr NewHandle)
            : this(true, NewHandle)
        {
            // These run after the internal constructor. PrintDEBUGMessages is set true only after
            // that constructor checked it, so the log form may not exist yet. WriteToLog and
            // DispalyInfoMessage create it on first use.
            DataNetBase.Sensors.SensorInformation.InitSystemSensorInfoList();
            SettingsFile.BaseSettings.PrintDEBUGMessages = true;
        }

        ///<summary>
        ///This method constructs the new DataNetAPIManagerClass class object. 
        ///Important mesage: in the NetworkSetupForm the delegates and events are in use to show information  
        ///You have to look overthere! 
        ///Note!! This class is used inside DaqLink.
        ///OEMAPI is an obsolete parameter. 
        ///</summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal DataNetNetworksManagerClass(bool OEMAPI, IntPtr NewHandle)
        {
            // The OEMAPI argument is not read. Every instance has OEMAPIMode true.
            OEMAPIMode = true;
            DataNetNetworkList = new List<Coordinator>();
            USBCOMDetection = new USBCOMDetectionClass(NewHandle);
            USBCOMDetection.USBCOMPortWasDetectedEvent += new USBCOMPortDetectionEventHandler(USBWasConnected);
            USBCOMDetection.USBCOMPortWasDisonnectedEvent += new USBCOMPortDetectionEventHandler(USBWasDisconnected);

            // The log form is only created when debug messages are on. Later writes create it
            // lazily if this is skipped.
            if (SettingsFile.BaseSettings.PrintDEBUGMessages == true)
            {
                if (myLogFileForm == null)
                {
                    myLogFileForm = new DataNetBase.LogFileForm("DataNetSetupForm", true);
                }
            }

            //Register to the device manager.
            // 1) Gets the devices.
            // 2) Gets a list of all devices.
            // 3) Add a new device to the device list.
            // 4) Remove a device from the device list.
            // 5) Wants to show the multi setup dialog. 
            // 6) Invoke scan for devices method to invoke new search.
            // 7) Gets the software information and the tree view images.

            var DevMan = DataNetBase.Settings.SettingsFile.DeviceManager;
            DevMan.Subscribe(new GetDevicesDelegate(GetEnumerable), DeviceManager.SubscriptionType.GetGenericDevices);
            DevMan.Subscribe(new GetDeviceListDelegate(GetDeviceList), DeviceManager.SubscriptionType.GetGenericDevicesList);
            DevMan.Subscribe(new GenericDeviceMethodDelegate(AddDevice), DeviceManager.SubscriptionType.AddGenericDevice);
            DevMan.Subscribe(new GenericDeviceMethodDelegate(RemoveDevice), DeviceManager.SubscriptionType.RemoveGenericDevice);
            DevMan.Subscribe(new OpenMultiSetupDialogDelegate(OpenMultiSetupDialog), DeviceManager.SubscriptionType.OpenMultiSetupDialog);
            DevMan.Subscribe(new ScanForDevicesDelegate(ScanForDevices), DeviceManager.SubscriptionType.ScanForGenericDevices);
            DevMan.Subscribe(new ScanSubscribedModulesDelegate(GetSoftwareInfo), DeviceManager.SubscriptionType.ScanSubscribedModules);
            DevMan.Subscribe(new GetTreeViewImagesDelegate(GetTreeViewImages), DeviceManager.SubscriptionType.GetUpdateTreeViewImages);

            SettingsFile.BaseSettings.SearchMechanism.SubscribeClient(new SearchForDelegate(SearchFor));

            ReportDevice = (ReportDeviceDelegate)DevMan.Subscribe(DeviceManager.SubscriptionType.ReportDeviceFound);
            // FinishedScanningForDevices must be assigned before AddCoordinator runs, because
            // AddCoordinator hands this delegate to the Coordinator constructor. Moving this below
            // AddCoordinator would give the first coordinator a null delegate.
            FinishedScanningForDevices = (DoneScanDevicesDelegate)DevMan.Subscribe(DeviceManager.SubscriptionType.DoneScanDevices);                

            // We add a new coordinator to our networks list.
            Coordinator myNetworkCoordinator = AddCoordinator();
        }

        /// <summary>
        /// Gets or sets whether the coordinators filter the devices automatically.
        /// </summary>
        public bool AutoFilterDevices
        {
            get
            {
                // Returns the first coordinator's setting. When the list is empty it returns true,
                // which matches the value AddCoordinator gives new coordinators.
                foreach (Coordinator Cordy in DataNetNetworkList)
                {
                    return Cordy.AutoFilterDevices;
                }
                return true;
            }
            set
            {
                foreach (Coordinator Cordy in DataNetNetworkList)
                {
                    Cordy.AutoFilterDevices = value;
                }
            }
        }

        /// <summary>
        /// Gets the list of all the receivers the API is currently holding.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal DeviceList<DataNetReceiverDevice> DataNetReceiverDeviceList
        {
            get
            {
                // Callers get an empty list instead of null when no device list is loaded yet.
                if (SettingsFile.DataNetAPISettings.DataNetDeviceInfoList == null)
                {
                    return new DeviceList<DataNetReceiverDevice>();
                }
                return SettingsFile.DataNetAPISettings.DataNetDeviceInfoList.Get<DataNetReceiverDevice>();
            }
        }

        /// <summary>
        /// Gets the version of the API.
        /// </summary>
        public System.Version Version
        {
            get
            {
                // The version of the assembly this class is built into, not of the calling
                // application.
                return Assembly.GetExecutingAssembly().GetName().Version;
            }
        }

        /// <summary>
        /// Gets the list of all the modules the API is currently holding.
        /// </summary>
        public DataNetDevice[] Devices
        {
            get
            {
                return SettingsFile.DataNetAPISettings.DataNetDeviceInfoList.ToArray();
            }
        }

        /// <summary>
        /// This function stops all the devices which are running and the API process in general.
        /// Note : use this method before you terminate your application.
        /// </summary>
        public void Shutdown()
        {
            foreach (var Coordinator in DataNetNetworkList)
            {
                APIResult res = Coordinator.ShutdownDataNetAPI();
            }

            // The log is saved after every coordinator has been shut down, so messages written
            // during shutdown are included.
            if (myLogFileForm != null)
            {
                myLogFileForm.SaveLogArray(true);
            }
       }

        /// <summary>
        /// This method loads the format strings of the user defined sensors.
        /// Name: UpdateDefinedSensorsFormatString
        /// Description: Updates the format string of every user defined sensor from the defined sensors list. 
        /// Input: None.
        /// Returns: Void.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void UpdateDefinedSensorsFormatString()
        {
            // Without a defined sensor list nothing changes. Sensors with no matching definition
            // keep their format string.
            if (SensorInformation.DefinedSensorList == null)
            {
                return;
            }
            SystemSensorInformation ssi;
            foreach (DataNetDevice devInfo in SettingsFile.DataNetAPISettings.DataNetDeviceInfoList)
            {
                if (devInfo.SensorInfoList != null)
                {
                    foreach (SensorInformation senInfo in devInfo.SensorInfoList)
                    {
                        if (senInfo.UserDefinedSensor == true)
                        {
                            ssi = SensorInformation.DefinedSensorList.GetDefinedSensorInfo(senInfo);
                            if (ssi != null)
                            {
                                senInfo.FormatString = ssi.FormatString;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This function will create a Coordinator to work with.
        /// It will invoke the coordinator intilization for the new coordinator after he is created.
        /// Name: AddCoordinator.
        /// Description: Create a new Coordinator and add him to our coordinator list.
        /// Input: Nothing.
        /// Return: The new coorinator.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal Coordinator AddCoordinator()
        {
            Coordinator Coordnator2Add = new Coordinator(FinishedScanningForDevices);
            // New coordinators always start with AutoFilterDevices true, whatever the
            // AutoFilterDevices property was last set to. The setter only reaches coordinators
            // that already exist.
            Coordnator2Add.AutoFilterDevices = true;
            RegisterCoordinatorEvents(Coordnator2Add);

            // Events are registered before initialization, so anything the coordinator raises
            // while initializing already reaches this class. The coordinator is added to the list
            // whatever InitilizeDataNetAPI returns.
            APIResult Res = Coordnator2Add.InitilizeDataNetAPI(!SettingsFile.BaseSettings.CFRMode, false); // Initiize the coordinator to work.
            DataNetNetworkList.Add(Coordnator2Add);
            return Coordnator2Add;
        }

        ///<summary>
        ///This method sends the string to the log file. 
        ///</summary>
        ///<param name="str">The string to save in the log.</param>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void WriteToLog(string str)
        {
            // Nothing is raised or logged while debug messages are off.
            if (SettingsFile.BaseSettings.PrintDEBUGMessages == true)
            {
                if(_InfoMessageEvent != null)
                {
                    _InfoMessageEvent(this, new InfoMessageEventArgs(str, false));
                }        

                if (myLogFileForm == null)
                {
                    myLogFileForm = new DataNetBase.LogFileForm("DataNetSetupForm", true);
                }
                myLogFileForm.SetInfoText(str);
            }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        override internal DeviceList<GenericDevice> GetDeviceList()
        {
            DeviceList<GenericDevice> myList = new DeviceList<GenericDevice>();
            myList.AddRange(SettingsFile.DataNetAPISettings.DataNetDeviceInfoList.ToArray());
            return myList;
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        override internal void AddDevice(GenericDevice DeviceInfo)
        {
            // Only DataNet devices are added. Other device types are ignored without an error.
            if (DeviceInfo is DataNetDevice)
            {
                SettingsFile.DataNetAPISettings.DataNetDeviceInfoList.Add((DataNetDevice)DeviceInfo);
            }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        override internal void RemoveDevice(GenericDevice DeviceInfo)
        {
            return;
        }

        override public IEnumerator<GenericDevice> GetEnumerator()
        {
            foreach (GenericDevice loggerInfo in SettingsFile.DataNetAPISettings.DataNetDeviceInfoList)
            {
                yield return loggerInfo;
            }
        }

        public override IEnumerable<GenericDevice> GetEnumerable()
        {
            foreach (GenericDevice loggerInfo in SettingsFile.DataNetAPISettings.DataNetDeviceInfoList)
            {
                yield return loggerInfo;
            }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        override internal void OpenMultiSetupDialog(DeviceList<GenericDevice> DeviceInfoList, GenericDevice ClickedDevice)
        {
            // Only the DataNet devices of the list are passed to the setup form.
            OpenDataNetMultiSetupDialog(DeviceInfoList.Get<DataNetDevice>());
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        override internal SoftwareSpace.Software[] GetSoftwareInfo()
        {
            // DataNet first, then DaqLink. FinishedScanningAllPorts reports the same two in the
            // same order.
            return (new SoftwareSpace.Software[] { SettingsFile.DataNetAPISettings.DataNetSoftwareInfo, SettingsFile.DataNetAPISettings.DaqLinkSoftwareInfo });
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        override internal ImageKey[] GetTreeViewImages()
        {
            return (new ImageKey[] { DataNetDevice.CoolTrakTreeViewImageKey });
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        override internal void LoadDebugView(Form ParentForm)
        {
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        protected override void ScanForDevices()
        {            
            if (DataNetBase.Settings.SettingsFile.DisableDataNet == true)
            {
                // With DataNet disabled the finished notification is still sent, so the device
                // manager's scan completes.
                FinishedScanningAllPorts();
                return;
            }
            // Coordinators that lost their USB device are asked to reconnect before new ports are
            // searched.
            ReconnectToDisconnectedDevices();
            AutoDetectDevice();            
        }
        #region Events

        /// <summary>
        /// This is the method where we register all coordinator events to
        /// this class.
        /// </summary>
        /// <param name="NewCoordinator">Name: RegisterCoordinatorEvents
        /// Description:Saves the communication events of the coordinator.
        /// Input: Coordinator NewCoordinator - The Coordinator that will use the API events.
        /// Return:Void.
        private void RegisterCoordinatorEvents(Coordinator NewCoordinator)
        {
            try
            {
                // Each coordinator event goes to a private handler below. That handler raises this
                // class's own event, so one set of subscribers serves every network.
                if (NewCoordinator != null)
                {
                    NewCoordinator.OpenMultiSetupDialogHandler = OpenDataNetMultiSetupDialog;
                    NewCoordinator.InfoMessageEvent += new InfoMessageEventHandler(DispalyInfoMessage);
                    NewCoordinator.NewDeviceWasFoundEvent += new GeneralDataNetDeviceEventHandler(NewDeviceWasFoundCoordinatorEvent);
                    NewCoordinator.DeviceDataArrivedEvent += new DeviceDataArrivedEventHandler(DeviceDataArrivedCoordinatorEvent);
                    NewCoordinator.CheckDownloadedDataForAlarmEvent += new CheckDownloadedDataForAlarmEventHandler(CheckDownloadedDataForAlarmCoordinatorEvent);
                    NewCoordinator.MarkOnScreenEvent += new GeneralDataNetDeviceEventHandler(MarkOnScreenCoordinatorEvent);
                    NewCoordinator.DeviceAlarmStatusChangeEvent += new DeviceAlarmStatusChangedEventHandler(DeviceAlarmStatusChangeCoordinatorEvent);
                    NewCoordinator.DeviceIsConnectedEvent += new GeneralDataNetDeviceEventHandler(DeviceIsConnectedCoordinatorEvent);
                    NewCoordinator.DeviceIsDisconnectedEvent += new GeneralDataNetDeviceEventHandler(DeviceIsDisconnectedCoordinatorEvent);
                    NewCoordinator.UpdateQueueProgressEvent += new GeneralDataNetDeviceEventHandler(UpdateQueueProgressCoordinatorEvent);
                    NewCoordinator.DeviceOfflineEvent += new GeneralDataNetDeviceEventHandler(DeviceOfflineCoordinatorEvent);
                    NewCoordinator.CoordinatorStrikeEvent += new CoordinatorStrikeEventHandler(CoordinatorStrikeCoordinatorEvent);
                    NewCoordinator.UpdateNetworkLockStatusEvent += new GeneralDataNetDeviceEventHandler(UpdateNetworkLockStatusCoordinatorEvent);
                    NewCoordinator.RemoveFromSensorViewEvent += new GeneralDataNetDeviceEventHandler(RemoveFromSensorViewCoordinatorEvent);
                    NewCoordinator.SensorAlarmStatusChangedEvent += new SensorAlarmStatusChangedEventHandler(SensorAlarmStatusChangedCoordinatorEvent);
                    NewCoordinator.NetworkAlarmStatusChangedEvent += new NetworkAlarmStatusChangedEventHandler(DataNetNetworkAlarmStatusChangedEvent);

                    NewCoordinator.BatteryLevelChangedEvent += new GeneralDataNetDeviceEventHandler(NewCoordinator_BatteryLevelChangedEvent);
                    NewCoordinator.OutputStatusChangedEvent += new GeneralDataNetDeviceEventHandler(NewCoordinator_OutputStatusChangedEvent);

                    NewCoordinator.FinishedScanningComPortCoordinatorEvent += new FinishedScanningComPortCoordinatorEventHandler(FinishedScanningComPortCoordinatorEvent);
                }
            }
            catch (Exception ex)
            {
                WriteToLog("RegisterCoordinatorEvents - Exception Thrown: " + ex.Message + "\n");
                if (SettingsFile.BaseSettings.PrintDEBUGMessages == true)
                {
                    DialogResult Result = MessageBox.Show(("RegisterCoordinatorEvents - Exception Thrown: " + ex.Message), SettingsFile.BaseSettings.ProductName);
                }
            }
        }//RegisterDataNetEvents.

        /// <summary>
        /// This method is intended to open all the devices who are selected together in the multi setup form.
        /// It will open the form and prepare all the command for all the devices and then send then, as all the devices
        /// are part of the same settings (of this form).
        /// 
        /// Name: OpenDataNetMultiSetupDialog.
        /// Description: Opens the MultiSetup Dialog. 
        /// Input: DeviceList SelcetdDeviceList - It is a list with all the devices we would like to set the same.
        /// Output: Void.
        /// </summary>
        private void OpenDataNetMultiSetupDialog(DeviceList<DataNetDevice> SelectedDeviceList)
        {
            try
            {
                int count = SelectedDeviceList.Count;
                // An empty selection returns without opening the form. The first device of the
                // list is used to build the form.
                if (count < 1 ) 
                {
                    return;
                }

                // Take a device from the list
                DataNetDevice ReceiverDeviceInfo = SelectedDeviceList[0];                
                SetupForm NetworkSetupForm = new SetupForm(ReceiverDeviceInfo, SelectedDeviceList);
                                
                DialogResult Result1 = NetworkSetupForm.ShowDialog();

                DialogResult Result = NetworkSetupForm.DialogResult;
                if (Result == DialogResult.OK)
                {
                    // After the results are saved insert them.
                    string SettingsReason = "";
                    if (SettingsFile.BaseSettings.CFRMode == true)
                    {
                        ReasonForm rf = new ReasonForm();
                        DialogResult res = rf.ShowDialog();
                        // Cancelling the reason returns before any device is stopped or set up,
                        // and before anything is written to the audit database.
                        if (res == DialogResult.Cancel)
                        {
                            return;
                        }
                        SettingsReason = rf.GetReason();
                    }           
                    if (SettingsFile.BaseSettings.CFRMode)
                    {
                        // One batch entry with serial number -1 is recorded first. A per-device
                        // entry follows for each device whose Setup succeeds.
                        DataNetBase.Settings.SettingsFile.CFRDB.AddActionToDataBase(DataBaseActions.ApplySettings, SettingsReason, -1, "", SettingsFile.BaseSettings.GetString("CFRBatchSetup"));
                    }
                    foreach (DataNetDevice LoggerInfo in SelectedDeviceList)
                    {
                        DataNetDevice myInfo = LoggerInfo;
                        if (myInfo.StatusRun == true)
                        {
                            // A running device is stopped first only when the new setup's mode
                            // includes Run. The mode is taken from the first command for all
                            // devices.
                            if ((NetworkSetupForm.CommandList[0].DataLoggerMode & (byte)DataLoggerModeEnum.Run) == (byte)DataLoggerModeEnum.Run)
                            {
                                myInfo.Stop(true);
                            }
                        }
                        // Each device gets its own parameters from the form. A failed Setup is
                        // neither logged to the audit database nor allowed to stop the loop, so
                        // the other devices are still set up.
                        APIResult Result2 = myInfo.Setup(NetworkSetupForm.GetSetupCommandParameters(LoggerInfo));
                        if (Result2 == APIResult.Success)
                        {
                            if (SettingsFile.BaseSettings.CFRMode)
                            {
                                DataNetBase.Settings.SettingsFile.CFRDB.AddActionToDataBase(DataBaseActions.ApplySettings, SettingsReason, myInfo.SerialNumber, "", myInfo.DeviceNameInformationStringForDB);
                            }
                        }
                    }   
                }
                NetworkSetupForm = null;                
            }
            catch (Exception ex)
            {
                WriteToLog("DataNetNetworksManagerClass.OpenHTDMultiSetupDialog: " + ex.Message + "\n");
                if (SettingsFile.BaseSettings.PrintDEBUGMessages == true)
                {
                    MessageBox.Show(("DataNetNetworksManagerClass.OpenHTDMultiSetupDialog: " + ex.Message), SettingsFile.BaseSettings.ProductName);
                }
                return;
            }
        }//OpenDataNetMultiSetupDialog.

        /// <summary>
        /// Name: DispalyInfoMessage.
        /// Description: We have invoked the event with an information message to report about.
        /// </summary>
        private void DispalyInfoMessage(object sender, InfoMessageEventArgs e)
        {
            if (SettingsFile.BaseSettings.PrintDEBUGMessages == true)
            {
                if (_InfoMessageEvent != null)
                {
                    // The original sender, normally a coordinator, is passed on, while WriteToLog
                    // passes this class as sender.
                    _InfoMessageEvent(sender, e);
                }

                if (myLogFileForm == null)
                {
                    myLogFileForm = new DataNetBase.LogFileForm("DataNetSetupForm", true);
                }
                myLogFileForm.SetInfoText(e.InfoMessage);
            }
        }//DispalyInfoMessage.

        /// <summary>
        /// Ther is a new device that was found over teh air.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void NewDeviceWasFoundCoordinatorEvent(object sender, DataNetDeviceEventArgs e)
        {
            try
            {
                // Exceptions from subscribers are caught here, so they never reach the coordinator
                // that raised the event. They are logged, and shown in a message box only when
                // debug messages are on.
                if (_NewDeviceWasFoundEvent != null)
                {
                    _NewDeviceWasFoundEvent(sender, e);
                }
            }
            catch (Exception ex)
            {
                WriteToLog("NewDeviceWasFoundCoordinatorEvent - Exception Thrown: " + ex.Message + "\n");
                if (SettingsFile.BaseSettings.PrintDEBUGMessages == true)
                {
                    DialogResult Result = MessageBox.Show(("NewDeviceWasFoundCoordinatorEvent - Exception Thrown: " + ex.Message), SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        /// <summary>
        /// We have downloaded some data from a device.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DeviceDataArrivedCoordinatorEvent(object sender, DataNetDeviceDataEventArgs e)
        {
            try
            {
                if (_DeviceDataArrivedEvent != null)
                {
                    _DeviceDataArrivedEvent(sender, e);
                }
            }
            catch (Exception ex)
            {
                WriteToLog("DeviceDataArrivedCoordinatorEvent - Exception Thrown: " + ex.Message + "\n");
                if (SettingsFile.BaseSettings.PrintDEBUGMessages == true)
                {

                    MessageBox.Show(("DeviceDataArrivedCoordinatorEvent - Exception Thrown: " + ex.Message), SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        private void CheckDownloadedDataForAlarmCoordinatorEvent(object sender, GenericLoggerEventArgs e)
        {
            try
            {
                if (_CheckDownloadedDataForAlarmEvent != null)
                {
                    _CheckDownloadedDataForAlarmEvent(sender, e);
                }
            }
            catch (Exception ex)
            {
                WriteToLog("CheckDownloadedDataForAlarmCoordinatorEvent - Exception Thrown: " + ex.Message + "\n");
                if (SettingsFile.BaseSettings.PrintDEBUGMessages == true)
                {
                    DialogResult Result = MessageBox.Show(("CheckDownloadedDataForAlarmCoordinatorEvent - Exception Thrown: " + ex.Message), SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        private void MarkOnScreenCoordinatorEvent(object sender, DataNetDeviceEventArgs e)
        {
            try
            {
                if (_MarkOnScreenEvent != null)
                {
                    _MarkOnScreenEvent(sender, e);
                }
            }
            catch (Exception ex)
            {
                WriteToLog("MarkOnScreenCoordinatorEvent - Exception Thrown: " + ex.Message + "\n");
                if (SettingsFile.BaseSettings.PrintDEBUGMessages == true)
                {
                    DialogResult Result = MessageBox.Show(("MarkOnScreenCoordinatorEvent - Exception Thrown: " + ex.Message), SettingsFile.BaseSettings.ProductName);
                }
            }
        }
                
        private void DeviceAlarmStatusChangeCoordinatorEvent(GenericLogger GenericLogger, bool AlarmStatus)
        {
            try
            {
                if (_DeviceAlarmStatusChangeEvent != null)
                {
                    _DeviceAlarmStatusChangeEvent(GenericLogger, AlarmStatus);
                }                
            }
            catch (Exception ex)
            {
                WriteToLog("DeviceAlarmStatusChangeCoordinatorEvent - Exception Thrown: " + ex.Message + "\n");
                if (SettingsFile.BaseSettings.PrintDEBUGMessages == true)
                {
                    DialogResult Result = MessageBox.Show(("DeviceAlarmStatusChangeCoordinatorEvent - Exception Thrown: " + ex.Message), SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        private void DeviceIsConnectedCoordinatorEvent(object sender, DataNetDeviceEventArgs e)
        {
            try
            {
                if (_DeviceIsConnectedEvent != null)
                {
                    // Subscribers are notified before the calibration message is considered.
                    _DeviceIsConnectedEvent(sender, e);
                }

                if (sender is Coordinator)
                {
                    Coordinator coordinator = (Coordinator)sender;

                    if (!OEMAPIMode && !SettingsFile.BaseSettings.ProductionMode)
                    {
                        // The message is shown for a missing or offline device only when the
                        // receiver on the coordinator's USB port is a ZigBee coordinator.
                        if ((e.DataNetDeviceInfo == null) || ((e.DataNetDeviceInfo != null) && (e.DataNetDeviceInfo.Offline)))
                        {
                            if (coordinator.USBConnectedDeviceInfo != null)
                            {
                                if (coordinator.USBConnectedDeviceInfo.DeviceType == DeviceTypeEnum.ZigBeeCoordinator)
                                {
                                    FloatingMessageForm.ShowMessage(SettingsFile.BaseSettings.GetString("SensorRFCalibrateError"), 10);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {                                
                WriteToLog("DeviceIsConnectedCoordinatorEvent - Exception Thrown: " + ex.Message + "\n");
                if (SettingsFile.BaseSettings.PrintDEBUGMessages == true)
                {
                    DialogResult Result = MessageBox.Show(("DeviceIsConnectedCoordinatorEvent - Exception Thrown: " + ex.Message), SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        private void DeviceIsDisconnectedCoordinatorEvent(object sender, DataNetDeviceEventArgs e)
        {
            try
            {
                if (_DeviceIsDisconnectedEvent != null)
                {
                    _DeviceIsDisconnectedEvent(sender, e);
                }                
            }
            catch (Exception ex)
            {
                WriteToLog("DeviceIsDisconnectedCoordinatorEvent - Exception Thrown: " + ex.Message + "\n");
                if (SettingsFile.BaseSettings.PrintDEBUGMessages == true)
                {
                    DialogResult Result = MessageBox.Show(("DeviceIsDisconnectedCoordinatorEvent - Exception Thrown: " + ex.Message), SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        private void UpdateQueueProgressCoordinatorEvent(object sender, DataNetDeviceEventArgs e)
        {
            try
            {
                if (_UpdateQueueProgressEvent != null)
                {
                    _UpdateQueueProgressEvent(sender, e);
                }                
            }
            catch (Exception ex)
            {
                WriteToLog("UpdateQueueProgressCoordinatorEvent - Exception Thrown: " + ex.Message + "\n");
                if (SettingsFile.BaseSettings.PrintDEBUGMessages == true)
                {
                    DialogResult Result = MessageBox.Show(("UpdateQueueProgressCoordinatorEvent - Exception Thrown: " + ex.Message), SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        private void DeviceOfflineCoordinatorEvent(object sender, DataNetDeviceEventArgs e)
        {
            try
            {
                if (_DeviceOfflineEvent != null)
                {
                    _DeviceOfflineEvent(sender, e);
                }                
            }
            catch (Exception ex)
            {
                WriteToLog("DeviceOfflineCoordinatorEvent - Exception Thrown: " + ex.Message + "\n");
                if (SettingsFile.BaseSettings.PrintDEBUGMessages == true)
                {

                    MessageBox.Show(("DeviceOfflineCoordinatorEvent - Exception Thrown: " + ex.Message), SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        private void CoordinatorStrikeCoordinatorEvent(object sender, EventArgs e)
        {
            try
            {
                if (_CoordinatorStrikeEvent != null)
                {
                    _CoordinatorStrikeEvent(sender, e);
                }
            }
            catch (Exception ex)
            {
                WriteToLog("CoordinatorStrikeCoordinatorEvent - Exception Thrown: " + ex.Message + "\n");
                if (SettingsFile.BaseSettings.PrintDEBUGMessages == true)
                {
                    DialogResult Result = MessageBox.Show(("CoordinatorStrikeCoordinatorEvent - Exception Thrown: " + ex.Message), SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        private void UpdateNetworkLockStatusCoordinatorEvent(object sender, DataNetDeviceEventArgs e)
        {
            try
            {
                if (_UpdateNetworkLockStatusEvent != null)
                {
                    _UpdateNetworkLockStatusEvent(sender, e);
                }
            }
            catch (Exception ex)
            {
                WriteToLog("UpdateNetworkLockStatusCoordinatorEvent - Exception Thrown: " + ex.Message + "\n");
                if (SettingsFile.BaseSettings.PrintDEBUGMessages == true)
                {
                    MessageBox.Show(("UpdateNetworkLockStatusCoordinatorEvent - Exception Thrown: " + ex.Message), SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        #region Removing From Sensors View

        private void RemoveFromSensorViewCoordinatorEvent(object sender, DataNetDeviceEventArgs e)
        {
            try
            {
                if (_RemoveFromSensorViewEvent != null)
                {
                    _RemoveFromSensorViewEvent(sender, e);
                }
            }
            catch (Exception ex)
            {
                WriteToLog("RemoveFromSensorViewCoordinatorEvent - Exception Thrown: " + ex.Message + "\n");
                if (SettingsFile.BaseSettings.PrintDEBUGMessages == true)
                {
                    DialogResult Result = MessageBox.Show(("RemoveFromSensorViewCoordinatorEvent - Exception Thrown: " + ex.Message), SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        #endregion

        private void SensorAlarmStatusChangedCoordinatorEvent(DataNetDevice DataNetDeviceInfo, SensorIndexEnum SensorIndexE, DateTime AlarmTime, AlarmStatusEnum AlarmStatus, float AlarmValue)
        {
            try
            {
                if (_SensorAlarmStatusChangedEvent != null)
                {
                    _SensorAlarmStatusChangedEvent(DataNetDeviceInfo, SensorIndexE, AlarmTime, AlarmStatus, AlarmValue);
                }
            }
            catch (Exception ex)
            {
                WriteToLog("SensorAlarmStatusChangedCoordinatorEvent - Exception Thrown: " + ex.Message + "\n");
                if (SettingsFile.BaseSettings.PrintDEBUGMessages == true)
                {
                    DialogResult Result = MessageBox.Show(("SensorAlarmStatusChangedCoordinatorEvent - Exception Thrown: " + ex.Message), SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        private void NewCoordinator_BatteryLevelChangedEvent(object sender, DataNetDeviceEventArgs e)
        {
            try
            {
                if (_BatteryLevelChangedEvent != null)
                {
                    _BatteryLevelChangedEvent(sender, e);
                }
            }
            catch (Exception ex)
            {
                WriteToLog("NewCoordinator_BatteryLevelChangedEvent - Exception Thrown: " + ex.Message + "\n");
                if (SettingsFile.BaseSettings.PrintDEBUGMessages == true)
                {
                    MessageBox.Show(("NewCoordinator_BatteryLevelChangedEvent - Exception Thrown: " + ex.Message), SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        private void NewCoordinator_OutputStatusChangedEvent(object sender, DataNetDeviceEventArgs e)
        {
            try
            {
                if (_OutputStatusChangedEvent != null)
                {
                    _OutputStatusChangedEvent(sender, e);
                }
            }
            catch (Exception ex)
            {
                WriteToLog("NewCoordinator_OutputStatusChangedEvent - Exception Thrown: " + ex.Message + "\n");
                if (SettingsFile.BaseSettings.PrintDEBUGMessages == true)
                {
                    MessageBox.Show(("NewCoordinator_OutputStatusChangedEvent - Exception Thrown: " + ex.Message), SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        /// <summary>
        /// This method is called when a Coordinator, DAQLink(receiver) alarm status has changed
        /// </summary>
        /// <param name="AlarmStatus">Indicates if there is an alarm status or not</param>
        private void DataNetNetworkAlarmStatusChangedEvent(bool AlarmStatus)
        {
            try
            {
                if (_NetworkAlarmStatusChangedEvent != null)
                {
                    _NetworkAlarmStatusChangedEvent(AlarmStatus);
                }
            }
            catch (Exception ex)
            {
                WriteToLog("DataNetNetworkAlarmStatusChangedEvent - Exception Thrown: " + ex.Message + "\n");
                if (SettingsFile.BaseSettings.PrintDEBUGMessages == true)
                {
                    MessageBox.Show(("DataNetNetworkAlarmStatusChangedEvent - Exception Thrown: " + ex.Message), SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        private void FinishedScanningComPortCoordinatorEvent(Coordinator CurrentCoordinator, bool DataNetDeviceFound, string SearchedPortName)
        {
            // I dont want to invoke finishedScanningAllPorts multiple times, because a device was found on the COM Port! invoke after all are done!
            try
            {
                // The scan walks the ports one at a time, and each step is chained through this
                // event. Only the report for the port now being searched moves the scan to the
                // next port. Reports for any other port are ignored, except when DataNet is
                // disabled, where they end the scan.
                if (CurrentPortName == SearchedPortName)
                {
                    // choose next port to search!
                    CurrentPortName = GetNextPortName();
                    if (CurrentPortName != null)
                    {
                        // A device found on the port now belongs to this coordinator's network.
                        // The next port therefore needs a coordinator with no USB device, which
                        // GetAvailableCoordinator takes from the list or creates.
                        if (DataNetDeviceFound == true)
                        {
                            // The current coordinator is now used for a different network.
                            CurrentCoordinator = GetAvailableCoordinator();
                        }

                        // Start auto detect over new coordinator.
                        if (CurrentCoordinator != null)
                        {
                            // The port has already been advanced by GetNextPortName at this point,
                            // so the name logged is the next port being searched.
                            WriteToLog("FinishedScanningComPortCoordinatorEvent: Searching for device in " + CurrentPortName + "\n");

                            // Make sure the coordinator is set to Daq Link mode before starting device search                    
                            CurrentCoordinator.SetDeviceMode(true);

                            // Start the search mechanism with the protocol P1.
                            CurrentCoordinator.AutoDetectConnectedDevice(CurrentPortName, 1);
                        }
                    }
                    else
                    {
                        // I have searched the last port - until now.
                        WriteToLog("FinishedScanningComPortCoordinatorEvent: No more ports, Finished Scanning all ports.\n");
                        // FinishedScanningAllPorts is raised once, after the last port, not once
                        // per port where a device was found.
                        FinishedScanningAllPorts();
                    }
                }
                else
                {
                    if (DataNetBase.Settings.SettingsFile.DisableDataNet == true)
                    {
                        this.FinishedScanningAllPorts();
                    }
                }
            }
            catch (Exception ex)
            {
                WriteToLog("FinishedScanningComPortCoordinatorEvent - Exception Thrown: " + ex.Message + "\n");
                if (SettingsFile.BaseSettings.PrintDEBUGMessages == true)
                {

                    MessageBox.Show(("FinishedScanningComPortCoordinatorEvent - Exception Thrown: " + ex.Message), SettingsFile.BaseSettings.ProductName);
                }
            }
        }
        #endregion

        #region EventsHandling

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void ReconnectToDisconnectedDevices()
        {
            try
            {
                foreach (Coordinator Cordy in DataNetNetworkList)
                {
                    // A coordinator with no USB connected device is retried whatever its other
                    // state.
                    if (Cordy.USBConnectedDeviceInfo == null)
                    {
                        // The USB is disconnected we should reconnect it indenpendently of status.
                        Cordy.TryToReconnect();
                    }
                }
            }
            catch (Exception ex)
            {
                WriteToLog("ReconnectToDisconnectedDevices - Exception Thrown: " + ex.Message + "\n");
            }
        }//ReconnectToDisconnectedDevices

        /// <summary>
        /// This method invokes the FinishedScanningForDevices event the application has subscribed to.
        /// Name: FinishedScanningAllPorts.
        /// Description: We have finished to scan all the ports that were available 
        /// Input: Nothing.
        /// Returns Nothing.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void FinishedScanningAllPorts()
        {
            try
            {                
                // Here we are done for finding new devices.
                WriteToLog("FinishedScanningAllPorts: Finished to scan all ports!\n");

                // Return all the information to normal.
                SettingsFile.BaseSettings.FinishedScanningForDataNet();
                
                // We are on IDLE mode so lets serve an event.
                if (FinishedScanningForDevices != null)
                {                    
                    // Raised twice, once for each software module reported by GetSoftwareInfo, in
                    // the same order.
                    FinishedScanningForDevices(SettingsFile.DataNetAPISettings.DataNetSoftwareInfo);
                    FinishedScanningForDevices(SettingsFile.DataNetAPISettings.DaqLinkSoftwareInfo);
                }
            }
            catch (Exception ex)
            {
                WriteToLog("FinishedScanningAllPorts - Exception Thrown: " + ex.Message + "\n");
            }
        }//FinishedScanningAllPorts


        /// <summary>
        /// Name: AutoDetectDevice.
        /// Description:This method will search for all the available ports in the system and search for each of them a new DataNet device.
        /// Input: None.
        /// Returns: Nothing.
        /// </summary>
        public void AutoDetectDevice()
        {
            AutoDetectDevice(null);
        }
        
        /// <summary>
        /// Name: AutodetectDevice
        /// Description:Autodetect any Datanet device that is connected to the given port, or to any COM port when no port is given. 
        /// Output: None.
        /// </summary>        
        public void AutoDetectDevice(string PortName)        
        {
            // Choose port to search a device on!
            if (PortName == null)
            {
                // Port names are read from the system at the time of the call, so ports added
                // later are only seen on the next scan.
                AvailablePorts = (COMPortInfo.GetCOMPortsInfo()).Cast<COMPortInfo>().Select(comportinfo => comportinfo.Name).ToArray();
            }
            else
            {
                AvailablePorts = new string[1];
                AvailablePorts[0] = PortName;
            }

            // PortIndex is reset before choosing a coordinator so that the scan starts at the
            // first entry of the new AvailablePorts. AvailablePorts and PortIndex are shared
            // fields, so a new call restarts any port sequence already in progress.
            this.PortIndex = 0;
            Coordinator Cordy = GetAvailableCoordinator();            
            // No length check is needed here. An empty AvailablePorts makes GetNextPortName return
            // null, and the array overload then finishes the scan at once.
            AutoDetectDevice(AvailablePorts, Cordy);            
        }//AutodetectDevice
               
        /// <summary>
        /// Name: AutoDetectDevice
        /// Description: This function will search for a device on the given port using the given coordinator.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void AutoDetectDevice(string PortName, Coordinator AvailableCoordinator)
        {
            try
            {
                // Choose port to search a device on!
                if (PortName == null)
                {
                    AvailablePorts = (COMPortInfo.GetCOMPortsInfo()).Cast<COMPortInfo>().Select(comportinfo => comportinfo.Name).ToArray();
                }
                else
                {
                    AvailablePorts = new string[1];
                    AvailablePorts[0] = PortName;
                }

                this.PortIndex = 0;

                // With an empty port list the scan is reported finished immediately, so
                // subscribers still get the finished event.
                if (AvailablePorts.Length > 0)
                {
                    AutoDetectDevice(AvailablePorts, AvailableCoordinator);
                }
                else
                {
                    FinishedScanningAllPorts();
                }
            }
            catch (Exception ex)
            {
                WriteToLog("AutodetectDevice - Exception Thrown: " + ex.Message + "\n");
            }
        }//AutoDetectDevice        

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void AutoDetectDevice(string[] AvailablePorts, Coordinator AvailableCoordinator)
        {
            try
            {
                // GetNextPortName reads the AvailablePorts property and PortIndex, not the array
                // parameter. Both must already be set by the caller. An empty or fully busy port
                // list gives null here, and that ends the scan below.
                CurrentPortName = GetNextPortName();

                // A null coordinator also ends the scan, so FinishedScanningForDevices is raised
                // even when nothing could be searched.
                if ((CurrentPortName == null) || (AvailableCoordinator == null))
                {
                    this.WriteToLog("AutoDetectDevice: No ports, Finished Scanning all ports.\n");
                    FinishedScanningAllPorts();

                }
                else
                {
                    this.WriteToLog("AutoDetectDevice: Searching for device in " + CurrentPortName + "\n");
                    // TCP_IP_PORT_NAME is a name, not a COM port. The coordinator was already
                    // switched by SetGSMMode in TCPIPWasConnected, so SetDeviceMode is not called
                    // for it.
                    if (CurrentPortName != TCP_IP_PORT_NAME)
                    {
                        // Make sure the coordinator is set to Daq Link mode before starting device search                    
                        AvailableCoordinator.SetDeviceMode(true);
                    }

                    // Start the search mechanism with the protocol P1.
                    AvailableCoordinator.AutoDetectConnectedDevice(CurrentPortName, 1);
                }                
            }
            catch (Exception ex)
            {
                this.WriteToLog("AutoDetectDevice - Exception Thrown: " + ex.Message + "\n");
            }
        }//AutoDetectDevice        

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal string GetNextPortName()
        {
            try
            {
                //we have to choose which port to search in.
                if (AvailablePorts != null)
                {       
                    while (PortIndex < AvailablePorts.Length)
                    {
                        // Ports held by any coordinator are skipped, and so are ports the GSM
                        // check claims. IsGSMCOMPort is only consulted when it has been set.
                        if (PortIsBusy(AvailablePorts[PortIndex]) == false)
                        {
                            if (SerialPortManager.IsGSMCOMPort != null)
                            {
                                if (SerialPortManager.IsGSMCOMPort(AvailablePorts[PortIndex]) == true)
                                {
                                    PortIndex++;
                                    continue;
                                }
                            }

                            // Post-increment returns the current port and moves PortIndex past it.
                            // The next call, from FinishedScanningComPortCoordinatorEvent, then
                            // continues with the following port.
                            return AvailablePorts[PortIndex++];
                        }
                        PortIndex++;
                    }
                }
            }
            catch (Exception ex)
            {
                WriteToLog("GetNextPortName - Exception Thrown: " + ex.Message + "\n");
            }

            // Null means no port is left, including when AvailablePorts is null or an exception
            // was logged. Callers treat null as the end of the scan.
            return null;
        }//GetNextPortName        

        
        ///<summary>
        ///Check if this port is busy.
        ///PortName - Name of the port.
        ///resturns - true in case is busy, else false.
        ///</summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal bool PortIsBusy(String PortName)
        {
            try
            {
                foreach (Coordinator Cordy in DataNetNetworkList)
                {
                    // A port counts as busy if any coordinator's serial port manager holds it. If
                    // an exception occurs, the port is reported as not busy.
                    if (Cordy.SerialPortM.PortIsBusy(PortName) == true)
                    {
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                WriteToLog("PortIsBusy - Exception Thrown: " + ex.Message + "\n");
            }

            return false;
        }//PortIsBusy

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal Coordinator GetAvailableCoordinator()
        {
            foreach (Coordinator Cordy in DataNetNetworkList)
            {
                if (Cordy.USBConnectedDeviceInfo == null)
                {
                    return Cordy;
                }
            }

            // A new coordinator is created only when every existing one already has a USB
            // connected device. The list therefore grows by one coordinator for each network that
            // is found.
            return AddCoordinator();
        }//GetAvailableCoordinator

        ///<summary>
        ///Invoked when TCPIP was detected.
        ///</summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void TCPIPWasConnected(TCPToComDevice TCPIPDevice)
        {
            try
            {
                WriteToLog("TCPIPWasConnected: TCPIP Was Connected.\n");
                Coordinator Cordy = GetAvailableCoordinator();
                // SetGSMMode comes before the search so that the chosen coordinator searches over
                // the TCP device under the TCP_IP_PORT_NAME name.
                Cordy.SetGSMMode(TCPIPDevice);
                AutoDetectDevice(TCP_IP_PORT_NAME, Cordy);

            }
            catch (Exception ex)
            {
                WriteToLog("TCPIPWasConnected - Exception Thrown: " + ex.Message + "\n");
            }
        }

        ///<summary>
        ///Invoked when TCPIP was disconnected.
        ///</summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void TCPIPWasDisconnected(TCPToComDevice TCPIPDevice)
        {
            try
            {
                // Every coordinator is given the disconnected device, and one log line is written
                // for each coordinator.
                foreach (Coordinator Cordy in DataNetNetworkList)
                {
                    DataNetBase.Settings.SettingsFile.WriteToDisconnectionsLog("Removing TCPIP device.\n");
                    Cordy.USBWasDisconnected(TCPIPDevice);
                }
            }
            catch (Exception ex)
            {
                WriteToLog("TCPIPWasDisconnected - Exception Thrown: " + ex.Message + "\n");
            }
        }

        /// <summary>
        /// Invoked when USB was detected.
        /// </summary>
        /// <param name="PortName"></param>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void USBWasConnected(string PortName)
        {
            try
            {
                WriteToLog("USBWasConnected: USB Was Connected.\n");
                // Only the newly detected port is searched, not every COM port.
                AutoDetectDevice(PortName);
            }
            catch (Exception ex)
            {
                WriteToLog("USBWasConnected - Exception Thrown: " + ex.Message + "\n");
            }
        }

        /// <summary>
        /// Invoked when USB was disconnected.
        /// </summary>
        /// <param name="PortName"></param>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void USBWasDisconnected(string PortName)
        {
            try
            {
                // Every coordinator is told about the port, since any of them may hold it. One log
                // line is written for each coordinator.
                foreach (Coordinator Cordy in DataNetNetworkList)
                {
                    DataNetBase.Settings.SettingsFile.WriteToDisconnectionsLog("Removing " + PortName);
                    Cordy.USBWasDisconnected(PortName);
                }
            }
            catch (Exception ex)
            {
                WriteToLog("USBWasDisconnected - Exception Thrown: " + ex.Message + "\n");
            }
        }//USBWasDisconnected
        #endregion

        #region DataNetCoordinator
        /// <summary>
        /// This method returns debug information about the first coordinator.
        /// Name: DataNetCoordinatorDebugInformation.
        /// Description: In case we have a coordinator in our coordinator list we return 
        /// debug information about it.
        /// Input: Nothing.
        /// Output: A string with some debug information. 
        ///</summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal string DataNetCoordinatorDebugInformation()
        {
            // Only the first coordinator is reported. An empty string is returned when there is
            // none.
            if (DataNetNetworkList.Count > 0)
            {
                return DataNetCoordinatorDebugInformation(DataNetNetworkList[0]);
            }
            else
            {
                return "";
            }                
        }//DataNetCoordinatorInformation

        /// <summary>
        /// Name; DataNetCoordinatorDebugInformation.
        /// Description: Get debug information about the number of repeaters, routers and devices of the network
        /// (online out of all), the number of children, retries and queued commands.
        /// Input: Coordinator CurrentCoordinator - Is the reference to the current coordinator we would like to get debug information for.
        /// Output: A string with some debug information.
        /// </summary>
        /// <param name="CurrentCoordinator">The current coordinator for which to get the debug information.</param>
        /// <returns>Debug infomration string.</returns>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal string DataNetCoordinatorDebugInformation(Coordinator CurrentCoordinator)
        {
            try
            {
                int numOfOnlineRepeaters = 0;
                int numOfOfflineRepeaters = 0;
                int numOfDevices = 0;
                int numOfOfflineDevices = 0;
                int numOfRouters = 0;
                int numOfOfflineRouters = 0;
                int numOfChildren = 0;

                foreach (GenericDevice DevInfoBuff in SettingsFile.BaseSettings.DeviceInfoList)
                {
                    if (DevInfoBuff is DataNetDevice)
                    {
                        DataNetDevice DevInfo = (DataNetDevice)DevInfoBuff;

                        // Count only the devices that belong to the current Coordinator or are connected to it over USB.
                        if ((DevInfo.MyCoordinator != CurrentCoordinator) && (DevInfo != CurrentCoordinator.USBConnectedDeviceInfo))
                        {
                            continue;
                        }

                        switch (DevInfo.DeviceType)
                        {
                            // The coordinator itself adds only its children to the count. It is
                            // counted as neither repeater, router nor device.
                            case DeviceTypeEnum.ZigBeeCoordinator:
                                numOfChildren += DevInfo.ChildrenNetworkIDList.Count;
                                break;

                            default:
                                // Devices that left the network are counted nowhere. For the
                                // others, the second counter counts every repeater, router or
                                // device and the first counts only those not offline. For example,
                                // 5 repeaters with 2 offline print "3/5".
                                if (!DevInfo.LeftNetwork)
                                {
                                    // The repeater test comes first, so a device that is both a
                                    // repeater and in router mode counts only as a repeater.
                                    if (DevInfo.IsRepeater == true)
                                    {
                                        numOfOfflineRepeaters++;

                                        if (DevInfo.Offline == false)
                                        {
                                            numOfOnlineRepeaters++;
                                            // Children are added only for online repeaters and
                                            // routers and for the coordinator. End devices never
                                            // add children.
                                            numOfChildren += DevInfo.ChildrenNetworkIDList.Count;
                                        }
                                    }
                                    else if (DevInfo.LoggerRouterMode == true)
                                    {
                                        numOfOfflineRouters++;
                                        if (DevInfo.Offline == false)
                                        {
                                            numOfRouters++;
                                            numOfChildren += DevInfo.ChildrenNetworkIDList.Count;
                                        }
                                    }
                                    else
                                    {
                                        numOfOfflineDevices++;
                                        if (DevInfo.Offline == false)
                                        {
                                            numOfDevices++;
                                        }                                       
                                    }
                                }
                                break;
                        }
                    }
                }
                string DebugParameters = "Number Of repeaters: " + numOfOnlineRepeaters.ToString() + "/" + numOfOfflineRepeaters.ToString();
                DebugParameters += "\nNumber Of routers: " + numOfRouters.ToString() + "/" + numOfOfflineRouters.ToString();
                DebugParameters += "\nNumber Of devices: " + numOfDevices.ToString() + "/" + numOfOfflineDevices.ToString();
                DebugParameters += "\nNumber Of children: " + numOfChildren.ToString();

                // NumberOfRetries comes from the shared settings, so it is the same for every
                // coordinator.
                DebugParameters += "\nNumber Of Retries: " + SettingsFile.DataNetAPISettings.NumberOfRetries.ToString();

                DebugParameters += "\nNumber of Repeaters In Queue: " + CurrentCoordinator.DiscoveredRepeatersList.Count.ToString();
                DebugParameters += "\nNumber of Message Received False: " + CurrentCoordinator.MessageReceivedFalse.ToString();

                string DataNetNetWorkDebugParameters = "";
                // The found/expected children line is added only while a repeater refresh is in
                // progress.
                if (CurrentCoordinator.CurrentRefreshRepeater != null)
                {
                    DataNetNetWorkDebugParameters = "\nNumber Of devices that were found: " + CurrentCoordinator.CurrentRefreshRepeater.NumberOfChildrenThatWereFound.ToString() + "/" + CurrentCoordinator.CurrentRefreshRepeater.ChildrenNetworkIDList.Count.ToString();
                }

                string QueueDebug = "\nNumber of Queue Counts: " + CurrentCoordinator.MyDeviceCommandQueueEntitiesList.DeviceCommandQueueList.Count.ToString();

                return DebugParameters + QueueDebug + DataNetNetWorkDebugParameters;
            }
            catch (Exception ex)
            {
                WriteToLog("DataNetNetworksManagerClass.DataNetCoordinatorDebugInformation - Exception Thrown: " + ex.Message + "\n");
                // On failure the exception text is returned as the debug string instead of being
                // thrown.
                return ("DataNetNetworksManagerClass.DataNetCoordinatorDebugInformation - Exception Thrown: " + ex.Message);
            }
        }
              
        /// <summary>
        /// This method is responsible for understanding if there is an alarm on in any of the networks.
        /// Name: AlarmStatus
        /// Description: Returns if any device in any of the networks is currectly in aalrm status. 
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal bool AlarmStatus()
        {
            foreach(Coordinator Cordy in DataNetNetworkList)
            {
                // True as soon as any network reports a device in alarm. An empty list gives
                // false.
                if (Cordy.MinimumOneDeviceIsInAlarmOn == true)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// This method is responsible checking if we are connected to an online coordinator or DaqLink receiver.
        /// </summary>
        /// <returns>Boolean indicates whether Coordinator or DaqLink are connected.</returns>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal bool IsCoordinatorOrDaqLinkConnected()
        {
            DataNetReceiverDevice DataNetReceiver ;
            foreach (Coordinator Cordy in DataNetNetworkList)
            {
                DataNetReceiver = Cordy.ConnectedDataNetReceiver;
                if (DataNetReceiver != null)
                {   
                    if (DataNetReceiver.Offline == false)
                    {
                        // Only an online receiver of one of these three types counts. Offline
                        // receivers and coordinators without a receiver are skipped.
                        if (DataNetReceiver.DeviceType == DeviceTypeEnum.ZigBeeCoordinator ||
                            DataNetReceiver.DeviceType == DeviceTypeEnum.USB910 ||
                            DataNetReceiver.DeviceType == DeviceTypeEnum.USB920)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// This method is responsible for checking if we are connected to an online network coordinator.
        /// </summary>
        /// <returns>Indicates whether Coordinator is connected</returns>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal bool IsCoordinatorConnected()
        {
            DataNetReceiverDevice DataNetReceiver;
            foreach (Coordinator Cordy in DataNetNetworkList)
            {
                DataNetReceiver = Cordy.ConnectedDataNetReceiver;
                if (DataNetReceiver != null)
                {
                    if (DataNetReceiver.Offline == false)
                    {
                        // Unlike IsCoordinatorOrDaqLinkConnected, only a ZigBee coordinator counts
                        // here.
                        if (DataNetReceiver.DeviceType == DeviceTypeEnum.ZigBeeCoordinator)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void RefreshAllNetworkConnections()
        {
            DataNetReceiverDevice DataNetReceiver;
            foreach(Coordinator Cordy in DataNetNetworkList)
            {
                DataNetReceiver = Cordy.ConnectedDataNetReceiver;
                if (DataNetReceiver != null)
                {
                    if (DataNetReceiver.Offline == false)
                    {
                        // Only online ZigBee coordinator receivers are refreshed. The result of
                        // each refresh is not checked.
                        if (DataNetReceiver.DeviceType == DeviceTypeEnum.ZigBeeCoordinator)
                        {
                            APIResult result = DataNetReceiver.RefreshNetwork();
                        }
                    }
                }
            }
        }

        #endregion
    }
}
