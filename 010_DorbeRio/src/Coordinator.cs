/*
 * Coordinates device lifecycles between the communication layer and the shared DataNet device
 * manager. Construction subscribes this instance's handlers to the manager and collects the
 * manager's callbacks. Assigning Parent then starts the CommunicationManager, whose add and remove
 * reports arrive at Add and Remove. Add builds a device through Create and parks it in
 * TempDevices. The SortOutNewDevice delegate later merges it into an offline device with the same
 * serial number, or adds it to Devices and notifies the manager. Reports that arrive before Parent
 * is set are queued and replayed once Ready turns true, and serialization persists only Devices,
 * without entries whose serial number is zero.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;
using System.Windows.Forms;
using AuxiliaryLibrary;
using DataNetBase.Defintions;
using DataNetBase.Devices;
using DataNetBase.Settings;
using DataNetBase.Sensors.Calibrations.EC8xx;
using DorbeRio.Communication;
using DorbeRio.Devices;
using DorbeRio.Settings;
using SoftwareSpace;
using SysInfo;
using CFR;
using DorbeRio.Devices.SubTypes;
using SettingsFile = DorbeRio.Settings.SettingsFile;

namespace DorbeRio
{
    [Serializable]
    [System.ComponentModel.Browsable(false)]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] 
    public partial class Coordinator : DeviceManagerClient, ISerializable, IDeserializationCallback
    {
        /// <summary>
        /// Pairs a device with the handler to run on it, so AddToMapView can hand one unit of work
        /// to ProcessCommand.
        /// </summary>
        private struct CommandStruct
        {
            public MicroXDevice Device;
            public GenericDeviceMethodDelegate RunAux;

            /// <summary>
            /// Casts the device up to GenericDevice because the shared delegate type takes the base
            /// class.
            /// </summary>
            public void Run()
            {
                RunAux((DataNetBase.Devices.GenericDevice)Device);
            }
        }

        /// <summary>
        /// Identity of a device reported to Add before Ready; held in IDs and replayed later.
        /// </summary>
        private struct IDStruct
        {
            public IDStruct(string UID, uint VID, uint PID)
            {
                this.UID = UID;
                this.VID = VID;
                this.PID = PID;
            }
            public string UID;
            public uint VID;
            public uint PID;
        }

        /// <summary>
        /// Created only on the first early Add; its DoWork polls Ready, and its completion handler
        /// replays the queued IDs.
        /// </summary>
        private BackgroundWorker WaitForReadyThread = null;
        //************ PUBLIC **************
        public CommunicationManager CommManager;
        /// <summary>
        /// Devices that have been sorted out and are exposed to the device manager; entries stay
        /// after going offline so a reconnecting unit with the same serial number can be merged
        /// into them.
        /// </summary>
        public DeviceList<MicroXDevice> Devices = new DeviceList<MicroXDevice>();

        //************ PRIVATE **************
        private static object ProcessingDeviceLock = new object();
        /// <summary>
        /// Static, so sorting out is serialized across every Coordinator instance, not just this
        /// one.
        /// </summary>
        private static object SortingOutDeviceLock = new object();
        private System.Windows.Forms.Form _Parent = null;
        /// <summary>
        /// Devices created by Add that have not yet passed through SortOutNewDevice; Remove closes
        /// and drops any still held here.
        /// </summary>
        private DeviceList<MicroXDevice> TempDevices = new DeviceList<MicroXDevice>();
        /// <summary>
        /// Set only when Initialize completes without an exception, so a failed run is attempted
        /// again on the next call.
        /// </summary>
        private bool Initialized = false;
        /// <summary>
        /// Turns true only in the Parent setter, after the communication manager has started;
        /// before that Add queues reports and ProcessCommandAux spins.
        /// </summary>
        private bool Ready = false;
        private object AddRemoveLock = new object();
        /// <summary>
        /// Filled by WaitTillReady and read by the worker's completion handler.
        /// </summary>
        private List<IDStruct> IDs = new List<IDStruct>();

        #region Constructors
        
        /// <summary>
        /// Subscribes to the device manager but leaves Ready false, so reports reaching Add are
        /// queued until Parent is assigned.
        /// </summary>
        public Coordinator()
        {
            Initialize();
        }

        /// <summary>
        /// Initialize runs before Parent is assigned, so the manager subscriptions exist before
        /// communication starts.
        /// </summary>
        public Coordinator(System.Windows.Forms.Form Parent)
        {
            Initialize();
            this.Parent = Parent;
        }
        #endregion

        #region Overiden Parent Form
        /// <summary>
        /// The getter throws rather than returning null. The setter may succeed only once, because
        /// a second assignment finds CommManager already built and throws.
        /// </summary>
        public System.Windows.Forms.Form Parent
        {
            get { if (_Parent != null) return _Parent; else throw new Exception("Parent is null"); }
            set
            {
                if (CommManager == null)
                {
                    // Stored before StartCommManager because that method reads Parent through the
                    // getter, which throws on null.
                    _Parent = value;
                    StartCommManager();                    
                    // Set last, so queued Add calls and waiting commands proceed only after the
                    // communication manager has been started.
                    Ready = true;
                }
                else throw new Exception("Object instance has already been initialized with " + _Parent.Name);
            }
        }

        /// <summary>
        /// Wires the communication manager both ways. Its add and remove reports call Add and
        /// Remove here, and settings events for scanning, connecting and disconnecting go to its
        /// COM part. Start is called only after every callback is attached.
        /// </summary>
        private void StartCommManager()
        {
            if (Parent == null) throw new Exception("Parent is null");
            CommManager = new Communication.CommunicationManager(Parent);
            CommManager.RegisterAddDevice(new AddDeviceToListDelegate(Add));
            CommManager.RegisterRemoveDevice(new RemoveDeviceFromListDelegate(Remove));
            CommManager.COM.FinishedScanningForDevices = FinishedScanningForDevices;
            SettingsFile.BaseSettings.ScanFor0xEA60Event += new ScanFor0xEA60Delegate(CommManager.COM.FinishedScanningForDataNet);
            SettingsFile.BaseSettings.DeviceDisconnectedEvent += new DeviceConnectionChangeDelegate(CommManager.COM.Remove);
            SettingsFile.BaseSettings.DeviceConnectedEvent += new DeviceConnectionChangeDelegate(CommManager.COM.Connect);
            CommManager.Start();
        }
        #endregion

        #region Events
        public event GetDeviceTypeDelegate GetDeviceTypeEvent;
        public event OpenMultiSetupDialogDelegate OpenMultiSetupDialogEvent;
        #endregion

        #region Initialization Methods
        /// <summary>
        /// Guarded by Initialized so that both constructors and OnDeserialization can call it; an
        /// exception is logged and leaves Initialized false.
        /// </summary>
        private void Initialize()
        {
            if (Initialized) return;
            try
            {
                RunBSCheck();
                #region Device Manager subscriptions
                DeviceManager NewDeviceManager = DataNetBase.Settings.SettingsFile.DeviceManager;
                // Subscribe with only a subscription type returns a delegate into the manager,
                // stored here for later calls; the overload taking a delegate registers one of
                // this class's handlers with the manager.
                FinishedScanningForDevices = (DoneScanDevicesDelegate)NewDeviceManager.Subscribe(DeviceManager.SubscriptionType.FinishedScanForDevices);
                NewDeviceManager.Subscribe(new GetDevicesDelegate(GetEnumerable), DeviceManager.SubscriptionType.GetEnumerable);
                NewDeviceManager.Subscribe(new GetDeviceListDelegate(GetDeviceList), DeviceManager.SubscriptionType.GetList);
                NewDeviceManager.Subscribe(new GenericDeviceMethodDelegate(AddDevice), DeviceManager.SubscriptionType.AddDevice);
                NewDeviceManager.Subscribe(new GenericDeviceMethodDelegate(RemoveDevice), DeviceManager.SubscriptionType.RemoveDevice);
                NewDeviceManager.Subscribe(new OpenMultiSetupDialogDelegate(OpenMultiSetupDialog), DeviceManager.SubscriptionType.OpenMultiSetupDialog);
                NewDeviceManager.Subscribe(new ScanForDevicesDelegate(ScanForDevices), DeviceManager.SubscriptionType.ScanForDevices);
                NewDeviceManager.Subscribe(new ScanSubscribedModulesDelegate(GetSoftwareInfo), DeviceManager.SubscriptionType.GetSoftwareInfo);
                NewDeviceManager.Subscribe(new GetTreeViewImagesDelegate(GetTreeViewImages), DeviceManager.SubscriptionType.GetTreeViewImages);
                NewDeviceManager.Subscribe(new LoadDebugViewDelegate(LoadDebugView), DeviceManager.SubscriptionType.LoadDebugView);
                NotifyDeviceAdded = (GenericDeviceMethodDelegate)NewDeviceManager.Subscribe(DeviceManager.SubscriptionType.NotifyAdded);
                NotifyDeviceRemoved = (GenericDeviceMethodDelegate)NewDeviceManager.Subscribe(DeviceManager.SubscriptionType.NotifyRemoved);
                UpdateToolTip = (GenericDeviceMethodDelegate)NewDeviceManager.Subscribe(DeviceManager.SubscriptionType.UpdateToolTip);
                SendReportByEMail = (SendReportByEmailDelegate)NewDeviceManager.Subscribe(DeviceManager.SubscriptionType.SendReportByEmail);
                ReportDevice = (ReportDeviceDelegate)NewDeviceManager.Subscribe(DeviceManager.SubscriptionType.ReportDevice);
                CheckDownloadedDataForAlarm = (CheckDownloadedDataForAlarmEventHandler)NewDeviceManager.Subscribe(DeviceManager.SubscriptionType.CheckDownloadedDataForAlarm);
                SensorAlarmStatusChanged = (SensorAlarmStatusChangedEventHandler)NewDeviceManager.Subscribe(DeviceManager.SubscriptionType.SensorAlarmStatusChanged);
                DeviceAlarmStatusChanged = (DeviceAlarmStatusChangedEventHandler)NewDeviceManager.Subscribe(DeviceManager.SubscriptionType.DeviceAlarmStatusChanged);
                #endregion
                // Static hook shared by all devices, pointing at this instance; constructing a
                // later Coordinator replaces it.
                MicroXDevice.SubscribeToEvent = new SubscribeToEventDelegate(SubscribeToEvent);
                // Handler order matters. GetDeviceType returns the first non-null answer, so
                // MicroLog is asked first, then MicroLite II and MicroLite I, and the PicoLite
                // types are registered only when enabled.
                SubscribeToEvent(new GetDeviceTypeDelegate(MicroLogDevice.GetDeviceType));
                SubscribeToEvent(new GetDeviceTypeDelegate(MicroLiteIIDevice.GetDeviceType));
                SubscribeToEvent(new GetDeviceTypeDelegate(MicroLiteIDevice.GetDeviceType));
                if (SettingsFile.BaseSettings.PicoLiteEnabled)
                {
                    SubscribeToEvent(new GetDeviceTypeDelegate(PicoLiteDevice.GetDeviceType));
                    SubscribeToEvent(new GetDeviceTypeDelegate(PicoLiteIIDevice.GetDeviceType));
                }
                SettingsFile.BaseSettings.SearchMechanism.SubscribeClient(new DataNetBase.SearchEngine.SearchForDelegate(SearchFor));
                Initialized = true;
                
            }
            catch (Exception ex) 
            { 
                MicroXDevice.WriteToLog("ERROR Initialize - " + ex.Message);
            }
        }

        #endregion

        #region Subscription/Unsubscription to Implicit Events
        private void SubscribeToEvent(Delegate method)
        {
            SubscribeToEvent(method, true);
        }

        /// <summary>
        /// Dispatches on the exact runtime delegate type, and any type other than the two event
        /// types throws. Passing false for subscribe detaches the method instead.
        /// </summary>
        public void SubscribeToEvent(Delegate method, bool subscribe)
        {
            //*** lets look for the correct delegate type ***
            if (method.GetType() == typeof(GetDeviceTypeDelegate))
                if (!subscribe)
                    GetDeviceTypeEvent -= (GetDeviceTypeDelegate)method;
                else
                    GetDeviceTypeEvent += (GetDeviceTypeDelegate)method;
            else if (method.GetType() == typeof(OpenMultiSetupDialogDelegate))
                if (!subscribe)
                    OpenMultiSetupDialogEvent -= (OpenMultiSetupDialogDelegate)method;
                else
                    OpenMultiSetupDialogEvent += (OpenMultiSetupDialogDelegate)method;
            else throw new Exception("Invalid Method: " + method.GetType().ToString());
        }
        #endregion

        #region Methods
        public void Shutdown()
        { }

        /// <summary>
        /// Does nothing while the communication manager has not been started, that is, before
        /// Parent is assigned.
        /// </summary>
        public void InitializeAPI()
        {
            if (CommManager != null && CommManager.COM != null)
                CommManager.COM.TryConnect();
        }

        /// <summary>
        /// Asks each registered handler in subscription order and returns the first non-null type.
        /// If none claims the pair, it throws with both IDs in hex; for example VID 4660 and PID
        /// 255 give "Invalid Device ID: 1234, FF".
        /// </summary>
        public Type GetDeviceType(uint VID, uint PID)
        {
            string VIDstr = VID.ToString("X");
            string PIDstr = PID.ToString("X");
            foreach (GetDeviceTypeDelegate method in GetDeviceTypeEvent.GetInvocationList())
            {
                Type result = method(VID, PID);
                if (result != null)
                    return result;
            }
            throw new Exception("Invalid Device ID: " + VIDstr + ", " + PIDstr );
        }

        /// <summary>
        /// Callback from the communication manager. It holds the static ProcessingDeviceLock,
        /// shared with Remove, so an add and a remove never interleave. Before Ready the report is
        /// only queued; afterwards one of three paths runs.
        /// </summary>
        public void Add(string UID, uint VID, uint PID)
        {
            lock (ProcessingDeviceLock)
            {
                if (!WaitTillReady(UID, VID, PID))
                {
                    try
                    {
                        // A device kept through Remove because DoNotDispose was set still holds
                        // its UID, so it is reattached in place instead of rebuilt.
                        if (Devices.Contains(UID) && Devices[UID].DoNotDispose)
                        {
                            Devices[UID].SetDevice(UID);
                            Devices[UID].OnDeviceReconnect();
                        }
                        else if (MicroAir.IsMicroAirWifi(VID, PID))
                        {
                            // A known WiFi unit that is still online is ignored; an offline or
                            // unknown one gets a fresh object.
                            if (Devices.Contains(UID) && !Devices[UID].Offline)
                                return;
                            MicroXDevice Device = Create(UID, VID, PID);
                            Device.CurrentConnectionType = MicroXDevice.ConnectionTypeEnum.WiFi;
                            TempDevices.Add(Device);
                        }
                        else
                            TempDevices.Add(Create(UID, VID, PID));
                    }
                    catch (Exception ex)
                    {
                        // Failures, including an unrecognized ID pair thrown from GetDeviceType,
                        // are only logged and the report is dropped.
                        MicroXDevice.WriteToLog("ERROR Add - " + ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Returns false when ready, letting Add proceed. Otherwise the ID is queued and true tells
        /// Add to skip it. Only the first queued call creates the worker; later calls return at the
        /// null check in the overload.
        /// </summary>
        private bool WaitTillReady(string UID, uint VID, uint PID)
        {
            if (Ready) return false;
            IDs.Add(new IDStruct(UID, VID, PID));
            if (WaitForReadyThread == null || WaitForReadyThread.IsBusy) 
                WaitTillReady();
            return true;
        }

        private void WaitTillReady()
        {
            if (WaitForReadyThread != null) return;

            WaitForReadyThread = new BackgroundWorker();
            WaitForReadyThread.DoWork += new DoWorkEventHandler(WaitForReadyThread_DoWork);
            WaitForReadyThread.RunWorkerCompleted += new RunWorkerCompletedEventHandler(WaitForReadyThread_RunWorkerCompleted);
            WaitForReadyThread.RunWorkerAsync();
        }

        /// <summary>
        /// Replays each queued ID through Add; Ready is true by now, so each call takes the normal
        /// path.
        /// </summary>
        private void WaitForReadyThread_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            foreach (IDStruct ids in IDs)
                Add(ids.UID, ids.VID, ids.PID);
        }

        /// <summary>
        /// Runs on a pool thread and polls Ready every 300 ms; returning from here is what triggers
        /// the replay.
        /// </summary>
        private void WaitForReadyThread_DoWork(object sender, DoWorkEventArgs e)
        {
            while (!Ready)
                System.Threading.Thread.Sleep(300);
        }

        /// <summary>
        /// Builds and wires a device object for a reported UID, and WiFi MicroAir units take their
        /// own branch. Other IDs are mapped to a type through GetDeviceType, and the matching
        /// software entry must pass CheckRegistration. The type is then instantiated by reflection
        /// with the UID, its attach delegate and this coordinator. Returns null when registration
        /// fails.
        /// </summary>
        public MicroXDevice Create(string UID, uint VID, uint PID)
        {
            Software MicroLab = null;
            Type DeviceType;
            if (MicroAir.IsMicroAirWifi(VID, PID))
            {
                MicroLab = SettingsFile.DorbeRioSettings.MicroLabSoftwareInfo;
                // MicroAir units attach through the same method as MicroLog devices.
                SetDeviceDelegate SSetDevice = SetDeviceMethodForType(MicroLogDevice.Type);
                MicroAir mAir = new MicroAir(UID, SSetDevice, this);
                mAir.CurrentConnectionType = MicroXDevice.ConnectionTypeEnum.WiFi;
                mAir.SortOutNewDevice = new SortOutNewDeviceDelegate(SortOutNewDevice);
                mAir.CheckDownloadedDataForAlarm = new CheckDownloadedDataForAlarmEventHandler(CheckDownloadedDataForAlarm);
                mAir.SensorAlarmStatusChanged = new SensorAlarmStatusChangedEventHandler(SensorAlarmStatusChanged);
                mAir.DeviceAlarmStatusChanged = new DeviceAlarmStatusChangedEventHandler(DeviceAlarmStatusChanged);
                mAir.IdentificationStage = IdentificationStages.NewDeviceFound;
                mAir.SetDeviceSensors();
                mAir.ParentForm = Parent;
                // Links the new object to its TCP connection by serial number; without a handler
                // only an error is logged, and the device is still returned.
                TcpClinetHandler tcp = WiFiServer.gWiFiServer.FindClientHandler(mAir.SerialNumber);
                if (tcp != null)
                {
                    tcp.ParentDevice = mAir;
                    tcp.ParentDevice.OnConnected();
                }
                else
                    MicroXDevice.WriteToLog("Error creating MicroAir device " + mAir.UID);
                MicroXDevice.WriteToLog("Found new MicroAir device " + mAir.UID);
                mAir.GetStatus();
                return mAir;
            }
            else
            {
                // Throws when no handler recognizes the IDs; Add catches and logs it.
                DeviceType = GetDeviceType(VID, PID);
                if (DeviceType == MicroLogDevice.Type)
                    MicroLab = SettingsFile.DorbeRioSettings.MicroLabSoftwareInfo;
                else if (DeviceType == MicroLiteIDevice.Type || DeviceType == MicroLiteIIDevice.Type)
                    MicroLab = SettingsFile.DorbeRioSettings.MicroLiteSoftwareInfo;
                else if (SettingsFile.BaseSettings.PicoLiteEnabled)
                {
                    if (DeviceType == PicoLiteDevice.Type || DeviceType == PicoLiteIIDevice.Type)
                        MicroLab = SettingsFile.DorbeRioSettings.PicoLiteSoftwareInfo;
                }
                else
                    throw new Exception("No precedent set for type " + DeviceType.ToString());

                if (DataNetBase.Validation.CheckRegistration(MicroLab))
                {
                    SetDeviceDelegate SSetDevice = SetDeviceMethodForType(DeviceType);
                    // The device type must have a public constructor taking a string, a
                    // SetDeviceDelegate and a Coordinator, in that order.
                    MicroXDevice Device = Activator.CreateInstance(DeviceType, new object[] { UID, SSetDevice, this }) as MicroXDevice;

                    // When Create was reached from Add, this delegate is the route by which the
                    // device leaves TempDevices and enters Devices.
                    Device.SortOutNewDevice = new SortOutNewDeviceDelegate(SortOutNewDevice);
                    Device.CheckDownloadedDataForAlarm = new CheckDownloadedDataForAlarmEventHandler(CheckDownloadedDataForAlarm);
                    Device.SensorAlarmStatusChanged = new SensorAlarmStatusChangedEventHandler(SensorAlarmStatusChanged);
                    Device.DeviceAlarmStatusChanged = new DeviceAlarmStatusChangedEventHandler(DeviceAlarmStatusChanged);
                    Device.IdentificationStage = IdentificationStages.NewDeviceFound;
                    Device.SetDeviceSensors();
                    Device.ParentForm = Parent;
                    MicroXDevice.WriteToLog("+ Found new device " + Device.UID);
                    Device.GetStatus();
                    return Device;
                }
                else
                    return null;
            }
        }

        /// <summary>
        /// Uses the same type mapping, registration check and wiring as the ID-based overload.
        /// There is no hardware ID here, so the device is created with the fixed UID "Mobile" and
        /// the type chosen by the caller.
        /// </summary>
        public MicroXDevice Create(Type type)
        {
            Software MicroLab = null;
            if (type == MicroLogDevice.Type)
                MicroLab = SettingsFile.DorbeRioSettings.MicroLabSoftwareInfo;
            else if (type == MicroLiteIDevice.Type || type == MicroLiteIIDevice.Type)
                MicroLab = SettingsFile.DorbeRioSettings.MicroLiteSoftwareInfo;
            else if (SettingsFile.BaseSettings.PicoLiteEnabled)
            {
                if (type == PicoLiteDevice.Type || type == PicoLiteIIDevice.Type)
                    MicroLab = SettingsFile.DorbeRioSettings.PicoLiteSoftwareInfo;
            }
            else
                throw new Exception("No precedent set for type " + type.ToString());

            if (DataNetBase.Validation.CheckRegistration(MicroLab))
            {
                SetDeviceDelegate SSetDevice = SetDeviceMethodForType(type);
                MicroXDevice Device = Activator.CreateInstance(type, new object[] { "Mobile", SSetDevice, this }) as MicroXDevice;
                
                Device.SortOutNewDevice = new SortOutNewDeviceDelegate(SortOutNewDevice);
                Device.CheckDownloadedDataForAlarm = new CheckDownloadedDataForAlarmEventHandler(CheckDownloadedDataForAlarm);
                Device.SensorAlarmStatusChanged = new SensorAlarmStatusChangedEventHandler(SensorAlarmStatusChanged);
                Device.DeviceAlarmStatusChanged = new DeviceAlarmStatusChangedEventHandler(DeviceAlarmStatusChanged);
                Device.IdentificationStage = IdentificationStages.NewDeviceFound;
                Device.SetDeviceSensors();
                Device.ParentForm = Parent;
                MicroXDevice.WriteToLog("+ Found new device " + Device.UID);
                Device.GetStatus();
                return Device;
            }
            else
                return null;
        }

        /// <summary>
        /// Takes the device out of TempDevices, then checks listed devices with the same serial
        /// number and matching device type. An offline match absorbs the new object through
        /// Assimilate and is reported as reconnected. An online match means a duplicate, so the new
        /// object is removed and nothing is added. With no match, the device is cast to its subtype
        /// and added to Devices and the map view.
        /// </summary>
        public void SortOutNewDevice(MicroXDevice deviceInfo)
        {
            MicroXDevice.WriteToLog("Sorting out new device " + deviceInfo.UID + ": [ " + deviceInfo.ToString() + " ]");
            // The duplicate check and the add happen under one static lock, so two devices with
            // the same serial number sorted out at once cannot both be added.
            lock (SortingOutDeviceLock)
            {
                MicroXDevice OldDevice = null;
                if (TempDevices.Contains(deviceInfo)) TempDevices.Remove(deviceInfo);
                MicroXDevice[] oldOnes = Devices.FindDevices(deviceInfo.SerialNumber);
                if (oldOnes.Count() > 0)
                {
                    // Only devices whose type matches count; a listed unit with the same serial
                    // number but a different type does not block the add.
                    foreach (MicroXDevice display in oldOnes)
                        if (display.ClassTypeToDeviceType() == deviceInfo.DeviceType)
                        {
                            if (display.Offline)
                            {
                                OldDevice = display;
                                break;
                            }else
                            {
                                deviceInfo.Remove();
                                display.Log("A device by that serial number already exists");
                                return;
                            }
                        }
                }
                if (OldDevice != null)
                {
                    if (!OldDevice.Offline)
                        return;
                    // The old object keeps its place in Devices and takes over the new connection,
                    // using the attach delegate for its own class.
                    SetDeviceDelegate SetDevice = SetDeviceMethodForType(OldDevice.GetType());
                    OldDevice.Assimilate(deviceInfo, SetDevice, this);
                    AddToMapView(OldDevice);
                    fireOnDeviceReconnectedEvent(OldDevice);
                }
                else
                {
                    // A null subtype ends the call without listing the device.
                    MicroXDevice SubDevice = deviceInfo.CastToSubDeviceType();
                    if (SubDevice == null) return;
                    
                    // A different object means a more specific class was chosen, and it takes over
                    // the connection from the base object. When the same object comes back, it is
                    // used directly after DownloadAll and marked Identified.
                    if(SubDevice != deviceInfo)
                    {
                        SetDeviceDelegate SetDevice = SetDeviceMethodForType(SubDevice.GetType());
                        SubDevice.Assimilate(deviceInfo, SetDevice, this);
                    }else
                    {
                        SubDevice.DownloadAll();
                        SubDevice.IdentificationStage = IdentificationStages.Identified;
                    }
                    
                    // The manager is notified before the device joins Devices.
                    AddToMapView(SubDevice);
                    Devices.Add(SubDevice);
                }
            }
        }

        /// <summary>
        /// Runs the device manager's NotifyDeviceAdded for the device, synchronously, through
        /// ProcessCommand. AddDeviceAux is looked up by name, so renaming it makes GetMethod return
        /// null and CreateDelegate throw.
        /// </summary>
        public void AddToMapView(MicroXDevice deviceInfo)
        {
            CommandStruct Command = new CommandStruct();
            MethodInfo MyNameIsAdd = typeof(Coordinator).GetMethod("AddDeviceAux", BindingFlags.Instance | BindingFlags.NonPublic);
            Command.RunAux = (GenericDeviceMethodDelegate)Delegate.CreateDelegate(typeof(GenericDeviceMethodDelegate), this, MyNameIsAdd);
            Command.Device = deviceInfo;
            ProcessCommand(Command);
        }

        private void AddDeviceAux(GenericDevice deviceInfo)
        {
            NotifyDeviceAdded(deviceInfo);
        }

        /// <summary>
        /// Given to devices as their apoptosis callback. It removes the device and notifies the
        /// manager only when the device is still listed under its UID and has serial number zero;
        /// other devices are left alone.
        /// </summary>
        public void RemoveOfflineDevice(MicroXDevice Device)
        {
            if (Devices.FindDevices(Device.UID).Count() > 0)
            {
                if (Device.SerialNumber == 0)
                {
                    Devices.Remove(Device);
                    NotifyDeviceRemoved(Device);
                }
            }
        }

        /// <summary>
        /// Callback from the communication manager when a UID goes away. Listed devices are closed
        /// and marked offline but stay in Devices unless their serial number is zero, so a
        /// reconnecting unit can be matched by serial number in SortOutNewDevice. Devices still in
        /// TempDevices are closed and discarded.
        /// </summary>
        public void Remove(string UID)
        {
            lock (ProcessingDeviceLock)
            {
                try
                {
                    MicroXDevice[] Devs;
                    if ((Devs = Devices.FindDevices(UID)).Count() > 0)
                        foreach (MicroXDevice Device in Devs)
                        {                            
                            Device.Predispose();
                            // DoNotDispose devices keep their UID and online state, so Add can
                            // reattach them directly on reconnect.
                            if (Device.DoNotDispose)
                            {
                                continue;
                            }
                            try
                            {
                                Device.Close();
                            }
                            catch(Exception ex)
                            {
                                Device.Log(ex.Message);
                            }
                            finally
                            {
                                // Runs even when Close throws, so every disposed device ends up
                                // marked offline.
                                Device.Offline = true;
                                Device.UpdateImage();
                                if (Device.SerialNumber == 0)
                                    Device.Remove();
                                // Cleared so later lookups by this UID no longer find the device;
                                // an offline entry is found again only through its serial number.
                                Device.UID = string.Empty;
                            }
                        }
                    if (TempDevices.FindDevices(UID).Count() > 0)
                        foreach (MicroXDevice Device in TempDevices.FindDevices(UID))
                        {
                            MicroXDevice.WriteToLog("Device [UID: " + UID + "] wasn't found on remove");
                            Device.Close();
                            TempDevices.Remove(Device);
                        }
                }
                catch (Exception ex) { MicroXDevice.WriteToLog("Device [UID: " + UID + "] failed on remove: " + ex.Message + "\r\n" + ex.StackTrace); }
            }
        }

        private void RemoveDeviceAux(GenericDevice deviceInfo)
        {
            NotifyDeviceRemoved(deviceInfo);
        }
        //end of Communication Manager Delegates ****************

        private void ProcessCommand(CommandStruct Command)
        {
            ProcessCommandAux(Command);
        }

        /// <summary>
        /// Runs the command on the calling thread. While not Ready it pumps messages and sleeps 600
        /// ms between checks. Exceptions from the command are logged, not rethrown.
        /// </summary>
        private void ProcessCommandAux(object oCommand)
        {
            try
            {
                CommandStruct Command = (CommandStruct)oCommand;
                while (!Ready)
                {
                    System.Windows.Forms.Application.DoEvents();
                    Thread.Sleep(600);
                }
                Command.Run();
            }
            catch (Exception ex) { MicroXDevice.WriteToLog("ERROR ProcessCommandAux - " + ex.Message); }
        }

        /// <summary>
        /// Picks the attach method for a device class. Exactly MicroLiteIDevice uses the COM
        /// manager, types matched by Utilities.OfType against MicroLogDevice use the HID manager,
        /// and anything else throws. CommManager must already be started.
        /// </summary>
        private SetDeviceDelegate SetDeviceMethodForType(Type type)
        {
            if (type == typeof(MicroLiteIDevice))
                return new SetDeviceDelegate(CommManager.COM.AttachDeviceReference);
            else if (Utilities.OfType(type, typeof(MicroLogDevice)))
                return new SetDeviceDelegate(CommManager.HID.HIDManager.AttachDeviceReference);
            else
                throw new Exception("Type <" + type.ToString() + " not recognized");
        }

        /// <summary>
        /// Records the shortened firmware version per serial string, overwriting an earlier entry
        /// for the same serial.
        /// </summary>
        public void LogFirmwareUpdate(MicroXDevice device)
        {
            if (updatedDeviceList.ContainsKey(device.SerialNumberString))
                updatedDeviceList[device.SerialNumberString] = device.ShortenedFirmwareVersion;
            else
                updatedDeviceList.Add(device.SerialNumberString, device.ShortenedFirmwareVersion);
        }

        public Dictionary<string, Version> updatedDeviceList = new Dictionary<string, Version>();
        /// <summary>
        /// True only when a firmware update was logged for the serial number and that version is
        /// below the device's ThresholdOldestFW. For example, logged 1.4 against a threshold of 2.0
        /// gives true, while a device with no entry gives false.
        /// </summary>
        public bool RequiresCalibrationReset(MicroXDevice device)
        {
            Version v;
            if (updatedDeviceList.TryGetValue(device.SerialNumberString, out v))
                return (v < device.ThresholdOldestFW);
            return false;
        }

        /// <summary>
        /// Removes the entry, so RequiresCalibrationReset returns false for this device afterwards.
        /// </summary>
        public void RemoveFirmwareUpdateEntry(MicroXDevice device)
        {
            if (updatedDeviceList.ContainsKey(device.SerialNumberString))
                updatedDeviceList.Remove(device.SerialNumberString);
        }

        #endregion

        #region Methods imposed by DataNet
        /// <summary>
        /// Called by the manager. The apoptosis callback is attached before listing, so the device
        /// can later take itself out through RemoveOfflineDevice; other device classes are ignored.
        /// </summary>
        internal override void AddDevice(GenericDevice deviceInfo)
        {
            if (deviceInfo is MicroXDevice)
            {
                (deviceInfo as MicroXDevice).InitializeApoptosis(new ApoptoseDelegate(RemoveOfflineDevice));
                Devices.Add(deviceInfo as MicroXDevice);
            }
        }

        /// <summary>
        /// Only BT06 devices are removed here, followed by saving the settings; other devices are
        /// ignored.
        /// </summary>
        internal override void RemoveDevice(GenericDevice deviceInfo)
        {
            if (deviceInfo is BT06Device)
            {
                Devices.Remove((BT06Device)deviceInfo);
                SettingsFile.BaseSettings.SaveSettings();
            }
        }

        internal override DeviceList<GenericDevice> GetDeviceList()
        {
            DeviceList<GenericDevice> result = Devices.ToGenericDevice();
            return result;
        }

        /// <summary>
        /// Nothing happens when no dialog handler is subscribed.
        /// </summary>
        internal override void OpenMultiSetupDialog(DeviceList<GenericDevice> DeviceInfoList, GenericDevice ClickedDevice)
        {
            if (OpenMultiSetupDialogEvent != null)
                OpenMultiSetupDialogEvent(DeviceInfoList, ClickedDevice);
        }
        
        /// <summary>
        /// Starts a scan through the communication manager, then walks Devices. Each BT06 unit is
        /// registered with the BLE manager, and idle active ones are connected one at a time, each
        /// followed by a two second message-pumping pause, up to BLEManager.MAX_ACTIVE_DEVICES per
        /// scan. If the limit were 2 and three active BT06 units were idle, the third would be
        /// registered but not connected. Other ready devices are asked for their status.
        /// </summary>
        protected override void ScanForDevices()
        {
            try
            {
                CommManager.ScanForDevices(FinishedScanningForDevices);
                #region Connect active BT06 Devices up to the allowed maximum
                int connecting = 0;
                foreach (MicroXDevice mldevice in Devices)
                {
                    if (mldevice.DeviceType == DorbeRio.Devices.DeviceTypes.Enums.BT06)
                    {

                        BT06Device device = (BT06Device)mldevice;
                        CommunicationManager.BLEManager.RegisterBluetoothDevice(device);
                        // Units already connecting are left as they are and do not count toward
                        // the limit.
                        if (!device.InConnecting)
                        {
                            device.SetCoordinator(this);
                            device.ParentForm = Parent;
                            if (device.ActiveDevice && connecting < BLEManager.MAX_ACTIVE_DEVICES)
                            {
                                MicroXDevice.WriteToLogFile("ScanForDevices connect BT06:" + device.Comment);
                                device.StartConnectEvent(false, BT06Device.ConnectClientStages.Connect);
                                this.WaitHere(2000);
                                MicroXDevice.WriteToLogFile("ScanForDevices connect BT06 after wait:" + device.Comment);
                                connecting++;
                            }
                        }
                    }
                    else if (mldevice.Ready)
                        mldevice.GetStatus();
                }
                #endregion
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Busy-waits on the calling thread while pumping messages, so UI events keep being handled
        /// during the pause.
        /// </summary>
        private void WaitHere(int msecs)
        {
            DateTime DevTime = DateTime.Now.AddMilliseconds(msecs);
            while (DateTime.Now < DevTime)
                Application.DoEvents();
        }

        /// <summary>
        /// Four entries when PicoLite is enabled; otherwise only MicroLab and MicroLite.
        /// </summary>
        internal override Software[] GetSoftwareInfo()
        {
            if(SettingsFile.BaseSettings.PicoLiteEnabled)
                return new Software[] { SettingsFile.DorbeRioSettings.MicroLabSoftwareInfo, 
                                        SettingsFile.DorbeRioSettings.MicroLiteSoftwareInfo,
                                        SettingsFile.DorbeRioSettings.PicoLiteSoftwareInfo,
                                        SettingsFile.DorbeRioSettings.BluLiteSoftwareInfo};
            else
                return new Software[] { SettingsFile.DorbeRioSettings.MicroLabSoftwareInfo, 
                                        SettingsFile.DorbeRioSettings.MicroLiteSoftwareInfo };
        }

        /// <summary>
        /// Follows the same PicoLite switch as GetSoftwareInfo.
        /// </summary>
        internal override ImageKey[] GetTreeViewImages()
        {
            if (SettingsFile.BaseSettings.PicoLiteEnabled)
                return new ImageKey[] { MicroLogDevice.TreeViewImageKey, 
                                        MicroLiteIDevice.TreeViewImageKey,
                                        PicoLiteDevice.TreeViewImageKey,
                                        BT06Device.TreeViewImageKey };
            else
                return new ImageKey[] { MicroLogDevice.TreeViewImageKey, 
                                        MicroLiteIDevice.TreeViewImageKey };
        }

        internal override void LoadDebugView(System.Windows.Forms.Form ParentForm)
        {            
            SettingsFile.DorbeRioSettings.StartDebugger(ParentForm);
        }
        #endregion

        #region This methods are defined because we might use API
        /// <summary>
        /// Lazily yields each listed device as a GenericDevice.
        /// </summary>
        public override IEnumerator<GenericDevice> GetEnumerator()
        {
            foreach (MicroXDevice MLDevice in Devices)
                yield return MLDevice;
        }

        public override IEnumerable<GenericDevice> GetEnumerable()
        {
            foreach (MicroXDevice MLDevice in Devices)
                yield return MLDevice;
        }
        #endregion

        #region Method inherited by Serialization
        /// <summary>
        /// Restores only Devices; on failure the error is logged and the list keeps its initial
        /// empty value. Subscriptions are not made here but in OnDeserialization, and Parent stays
        /// unset, so Ready stays false.
        /// </summary>
        public Coordinator(SerializationInfo info, StreamingContext ctxt)
        {
            try
            {
                Devices = (DeviceList<MicroXDevice>)info.GetValue("Devices",
                    typeof(DeviceList<MicroXDevice>));
            }
            catch (Exception ex)
            {
                MicroXDevice.WriteToLog("ERROR Coordinator - " + ex.Message);
            }
        }
        
        /// <summary>
        /// Runs after the object graph is rebuilt. It subscribes to the manager and gives each
        /// restored device the apoptosis callback.
        /// </summary>
        public void OnDeserialization(Object sender)
        {            
            Initialize();
            foreach (MicroXDevice Device in Devices)
                Device.InitializeApoptosis(new ApoptoseDelegate(RemoveOfflineDevice));
        }

        /// <summary>
        /// Removes serial-number-zero devices from the live list itself before saving it, so they
        /// are gone from this instance too. Walking backwards keeps the remaining indexes valid
        /// while removing.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            try
            {
                for (int i = Devices.Count - 1; i >= 0; i--)
                    if (Devices[i].SerialNumber == 0)
                        Devices.RemoveAt(i);
                info.AddValue("Devices", Devices, typeof(DeviceList<MicroXDevice>));
            }
            catch (Exception ex) { MicroXDevice.WriteToLog("ERROR GetObjectData - " + ex.Message); }
        }
        #endregion
    }
}
