/*
 * Acts as a hub that owns no devices of its own: device modules register delegates through
 * Subscribe(Delegate, SubscriptionType) onto multicast events, and every query (enumeration, Get,
 * Find, counts, tree-view images, name lists) walks the matching invocation list, calls each
 * subscriber on its own and joins their results in subscription order. Notifications flow the
 * other way: outside code installs single handlers with InitializeDelegates, and
 * Subscribe(SubscriptionType) hands them back, or hands back wrappers bound to this instance.
 * Ready marks the manager valid and raises the ready event. AddDevice, RemoveDevice, Get, Find,
 * OpenMultiSetupDialog and GetDeviceNameList each need a subscriber on their event before they are
 * called.
 */
#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.Serialization;

using DataNetBase.Defintions;

#endregion

namespace DataNetBase.Devices
{
    #region Private Enums

    #endregion

    [Browsable(false),EditorBrowsable(EditorBrowsableState.Never)]
    internal class DeviceManager : IDeviceManagerServer, IEnumerable<GenericDevice>, IDeviceList
    {
        #region Enums

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal enum SubscriptionType
        {
            GetDevices,
            GetDeviceList,
            AddDevice,
            RemoveDevice,
            DeviceAdded,
            DeviceRemoved,
            OpenMultiSetupDialog,
            DeviceManagerReady,
            CheckDownloadedDataForAlarm,
            SensorAlarmStatusChanged,
            DeviceAlarmStatusChanged,
            ScanForDevices,
            GetDeviceNameList,
            UpdateToolTip,
            ReportNewDevice,
            FinishedScanningForDevices,
            DeviceDataArrived,
            ScanSubscribedModule,
            TreeViewImage,
            OnOnlineDeviceCountChange,
            LoadDebugView,
            SendReportByEMail,
            // Names other parts use.
            AddGenericDevice = AddDevice,
            CheckDataForAlarmEvent = CheckDownloadedDataForAlarm,
            DataArrived = DeviceDataArrived,
            DeviceAlarmStatusChange = DeviceAlarmStatusChanged,
            DoneScanDevices = FinishedScanningForDevices,
            FinishedScanForDevices = FinishedScanningForDevices,
            FinishedScanning = FinishedScanningForDevices,
            GetEnumerable = GetDevices,
            GetGenericDevices = GetDevices,
            GetGenericDevicesList = GetDeviceList,
            GetList = GetDeviceList,
            GetSoftwareInfo = ScanSubscribedModule,
            GetTreeViewImages = TreeViewImage,
            GetUpdateTreeViewImages = TreeViewImage,
            NetworkDeviceConnected = UpdateToolTip,
            NotifyAdded = DeviceAdded,
            NotifyRemoved = DeviceRemoved,
            RemoveGenericDevice = RemoveDevice,
            ReportDevice = ReportNewDevice,
            ReportDeviceFound = ReportNewDevice,
            ScanForGenericDevices = ScanForDevices,
            ScanSubscribedModules = ScanSubscribedModule,
            SendReportByEmail = SendReportByEMail,
            SensorAlarmStatusChange = SensorAlarmStatusChanged
        }

        #endregion

        /// <summary>
        /// Stays false until Ready is called; nothing else in this class sets it.
        /// </summary>
        private Boolean _Valid = false;

        #region Internal Events

        /// <summary>
        /// Plain delegate fields rather than events, so InitializeDelegates replaces them instead
        /// of adding to them, and Subscribe(SubscriptionType) returns whatever is stored at that
        /// moment, null if nothing was installed.
        /// </summary>
        internal CheckDownloadedDataForAlarmEventHandler CheckDownloadedDataForAlarm        ;
        internal SensorAlarmStatusChangedEventHandler    SensorAlarmStatusChanged          ;
        internal DeviceAlarmStatusChangedEventHandler    DeviceAlarmStatusChanged          ;
        internal GenericDeviceMethodDelegate UpdateToolTip                                 ;

        /// <summary>
        /// Filled from GetDevicesEvent and GetDeviceListEvent just before a walk; delegates are
        /// immutable, so a subscription made during the walk does not change the list being
        /// iterated.
        /// </summary>
        private GetDevicesDelegate GetDevices                                              ;
        private GetDeviceListDelegate GetDeviceList                                        ;
        /// <summary>
        /// Only stored by InitializeContextMenuStrips; this class never invokes them.
        /// </summary>
        internal ContextMenuStripOpeningDelegate LoggerContextMenuStripOpening             ;
        internal ContextMenuStripOpeningDelegate RepeaterContextMenuStripOpening           ;
        internal ContextMenuStripOpeningDelegate CoordinatorContextMenuStripOpening        ;
        internal SendReportByEmailDelegate   SendReportByEMail                             ;

        #endregion

        #region Events

        /// <summary>
        /// Installed through InitializeDelegates and read back through Subscribe(SubscriptionType);
        /// Subscribe(Delegate, SubscriptionType) rejects these types.
        /// </summary>
        protected GenericDeviceMethodDelegate DeviceAdded                       ;
        protected GenericDeviceMethodDelegate DeviceRemoved                     ;

        #endregion

        #region Public Events

        /// <summary>
        /// Multicast events filled by Subscribe(Delegate, SubscriptionType); subscribing the same
        /// handler twice makes it run twice per raise, since nothing here removes or checks for
        /// duplicates.
        /// </summary>
        protected event GetDevicesDelegate GetDevicesEvent                      ;
        protected event GetDeviceListDelegate GetDeviceListEvent                ;
        protected event GenericDeviceMethodDelegate AddDeviceEvent              ;
        protected event GenericDeviceMethodDelegate RemoveDeviceEvent           ;
        protected event OpenMultiSetupDialogDelegate OpenMultiSetupDialogEvent  ;
        protected event GetDeviceNameListDelegate GetDeviceNameListEvent        ;
        protected event DeviceManagerReadyDelegate DeviceManagerReadyEvent      ;
        protected event DeviceDataArrivedEventHandler OnDeviceDataArrived       ;
        protected event ReportDeviceDelegate ReportDeviceEvent                  ;
        protected event DoneScanDevicesDelegate FinishedScanningForDevicesEvent ;
        protected event ScanForDevicesDelegate OnScanForDeviceEvent             ;
        protected event ScanSubscribedModulesDelegate ScanSubscribedModulesEvent;
        protected event GetTreeViewImagesDelegate GetTreeViewImagesEvent        ;
        protected event OnOnlineDeviceCountChangeDelegate OnOnlineDeviceCountChangeEvent;
        protected event LoadDebugViewDelegate LoadDebugViewEvent                ;

        #endregion

        #region Public Properties

        /// <summary>
        /// Built again on every read by calling each GetTreeViewImages subscriber; with no
        /// subscribers the result is an empty array.
        /// </summary>
        public ImageKey[] TreeViewImages
        {
            get
            {
                List<ImageKey> Images = new List<ImageKey>();
                if (GetTreeViewImagesEvent != null)
                {
                    foreach (Delegate EventContainer in GetTreeViewImagesEvent.GetInvocationList())
                    {
                        GetTreeViewImagesDelegate GetTreeViewImage = (GetTreeViewImagesDelegate)EventContainer;
                        // Each subscriber's array is appended in subscription order, e.g.
                        // subscribers returning 2 and 3 keys give one array of 5 with the first
                        // subscriber's keys first.
                        Images.AddRange(GetTreeViewImage());
                    }
                }
                return Images.ToArray();
            }
        }

        public int DeviceCount
        {
            // Calls every GetDeviceList subscriber and sums the Count of each returned list, e.g.
            // lists of 3 and 2 devices give 5; with no subscribers the result is 0.
            get { return GetDeviceListEvent == null ? 0 : GetDeviceListEvent.GetInvocationList().Sum(EventContainer => ((GetDeviceListDelegate)EventContainer)().Count); }
        }

        public int OnlineDeviceCount
        {
            get
            {
                // Counts devices through GetEnumerator, so it draws on the GetDevices subscribers
                // rather than the GetDeviceList ones used by DeviceCount; 5 devices with 2 offline
                // give 3.
                return this.Cast<GenericDevice>().Where(device => !device.Offline).Count();
            }
        }
        #endregion

        /// <summary>
        /// Kept protected and handed out through Subscribe(SubscriptionType.ReportNewDevice) as a
        /// bound delegate, so a module can raise ReportDeviceEvent without access to the event
        /// itself; it does nothing when no one subscribed.
        /// </summary>
        protected void ReportDevice(GenericDevice DeviceInfo)
        {
            if (ReportDeviceEvent != null)
            {
                ReportDeviceEvent(DeviceInfo);
            }
        }

        /// <summary>
        /// Does nothing when no LoadDebugView handler has been subscribed.
        /// </summary>
        public void LoadDebugView(Form ParentForm)
        {
            if (LoadDebugViewEvent != null)
            {
                LoadDebugViewEvent(ParentForm);
            }
        }

        /// <summary>
        /// Handed out through Subscribe(SubscriptionType.FinishedScanningForDevices); since it
        /// reads the event at call time, handlers added after the delegate was handed out still
        /// receive the call.
        /// </summary>
        protected void FinishedScanningForDevices(SoftwareSpace.Software SoftwareInfo)
        {
            if (FinishedScanningForDevicesEvent != null)
            {
                FinishedScanningForDevicesEvent(SoftwareInfo);
            }
        }

        /// <summary>
        /// Despite being a property, each read calls every ScanSubscribedModule subscriber again
        /// and concatenates the returned arrays; with no subscribers it returns an empty array.
        /// </summary>
        internal SoftwareSpace.Software[] ScanSubscribedModules
        {
            get
            {
                List<SoftwareSpace.Software> Soft = new List<SoftwareSpace.Software>();
                if (ScanSubscribedModulesEvent != null)
                {
                    foreach (Delegate EventContainer in ScanSubscribedModulesEvent.GetInvocationList())
                    {
                        ScanSubscribedModulesDelegate Scan = (ScanSubscribedModulesDelegate)EventContainer;
                        Soft.AddRange(Scan());
                    }
                }
                return Soft.ToArray();
            }
        }

        /// <summary>
        /// Forwards the sender and arguments unchanged to every DeviceDataArrived subscriber; with
        /// none it is a no-op.
        /// </summary>
        internal void InvokeDeviceDataArrived(Object sender,GenericLoggerEventArgs e)
        {
            if (OnDeviceDataArrived != null)
            {
                OnDeviceDataArrived(sender,e);
            }
        }

        /// <summary>
        /// Raises the scan request to every ScanForDevices subscriber; with none it is a no-op.
        /// </summary>
        internal void InvokeScanForDevice()
        {
            if (OnScanForDeviceEvent != null)
            {
                OnScanForDeviceEvent();
            }
        }

        internal void InvokeDeviceCount()
        {
            if (OnOnlineDeviceCountChangeEvent != null)
            {
                // Both arguments are null, so OnOnlineDeviceCountChange handlers get no sender or
                // data and must read OnlineDeviceCount themselves.
                OnOnlineDeviceCountChangeEvent(null, null);
            }
        }

        #region IDeviceList Implementation

        public Int32 Count
        {
            get 
            { 
                return 0;
            }
        }

        #endregion

        /// <summary>
        /// Each call overwrites all three stored delegates, so passing null for one clears it.
        /// </summary>
        public void InitializeContextMenuStrips(
            ContextMenuStripOpeningDelegate LoggerContextMenuStripOpening, 
            ContextMenuStripOpeningDelegate RepeaterContextMenuStripOpening, 
            ContextMenuStripOpeningDelegate CoordinatorContextMenuStripOpening)
        {
            this.LoggerContextMenuStripOpening = LoggerContextMenuStripOpening;
            this.RepeaterContextMenuStripOpening = RepeaterContextMenuStripOpening;
            this.CoordinatorContextMenuStripOpening = CoordinatorContextMenuStripOpening;
        }

        /// <summary>
        /// Casts the delegate to the type the chosen event expects and adds its Invoke method as a
        /// new handler; a delegate of the wrong type fails the cast, and that failure, like the
        /// default case, is rethrown from the catch below.
        /// </summary>
        public void Subscribe(Delegate DelegateFunction, SubscriptionType Subscription)
        {
            try
            {
                switch (Subscription)
                {
                    case SubscriptionType.AddDevice                    : AddDeviceEvent                                                                                             += ((GenericDeviceMethodDelegate)DelegateFunction).Invoke; break;
                    case SubscriptionType.GetDeviceList                : GetDeviceListEvent                                                                                         += ((GetDeviceListDelegate)DelegateFunction).Invoke; break;
                    case SubscriptionType.GetDevices                   : GetDevicesEvent                                                                                            += ((GetDevicesDelegate)DelegateFunction).Invoke; break;
                    case SubscriptionType.RemoveDevice                 : RemoveDeviceEvent                                                                                          += ((GenericDeviceMethodDelegate)DelegateFunction).Invoke; break;
                    case SubscriptionType.OpenMultiSetupDialog         : OpenMultiSetupDialogEvent                                                                                  += ((OpenMultiSetupDialogDelegate)DelegateFunction).Invoke; break;
                    case SubscriptionType.GetDeviceNameList            : GetDeviceNameListEvent                                                                                     += ((GetDeviceNameListDelegate)DelegateFunction).Invoke; break;
                    case SubscriptionType.DeviceManagerReady           : DeviceManagerReadyEvent                                                                                    += ((DeviceManagerReadyDelegate)DelegateFunction).Invoke;  break;
                    case SubscriptionType.ReportNewDevice              : ReportDeviceEvent                                                                                          += ((ReportDeviceDelegate)DelegateFunction).Invoke; break;
                    case SubscriptionType.FinishedScanningForDevices   : FinishedScanningForDevicesEvent                                                                            += ((DoneScanDevicesDelegate)DelegateFunction).Invoke; break;
                    case SubscriptionType.ScanForDevices               : OnScanForDeviceEvent                                                                                       += ((ScanForDevicesDelegate)DelegateFunction).Invoke; break;
                    case SubscriptionType.DeviceDataArrived            : OnDeviceDataArrived                                                                                        += ((DeviceDataArrivedEventHandler)DelegateFunction).Invoke; break;
                    case SubscriptionType.ScanSubscribedModule         : ScanSubscribedModulesEvent                                                                                 += ((ScanSubscribedModulesDelegate)DelegateFunction).Invoke; break;
                    case SubscriptionType.LoadDebugView                : LoadDebugViewEvent                                                                                         += ((LoadDebugViewDelegate)DelegateFunction).Invoke; break;
                    case SubscriptionType.TreeViewImage                : GetTreeViewImagesEvent                                                                                     += ((GetTreeViewImagesDelegate)DelegateFunction).Invoke; break;
                    case SubscriptionType.OnOnlineDeviceCountChange    : OnOnlineDeviceCountChangeEvent                                                                             += ((OnOnlineDeviceCountChangeDelegate)DelegateFunction).Invoke; break;
                    // Types that are only handed out or installed, such as DeviceAdded, the alarm
                    // types, UpdateToolTip and SendReportByEMail, fall through to here.
                    default                                            : throw new Exception("Subscription type not found (May be a subscription that is being set only)");
                }
            }
            catch (Exception ex)
            {
                // Any failure is rethrown as a plain Exception whose message is this prefix plus
                // the inner message, e.g. "Error Subscribing, Exception: Subscription type not
                // found ..."; the inner exception object is not attached.
                throw new Exception("Error Subscribing, Exception: " + ex.Message);
            }
        }

        /// <summary>
        /// Returns the delegate stored for the type; for DeviceAdded and the other field-backed
        /// types the value is a copy of the field taken now, so a later InitializeDelegates call
        /// does not change what the caller already holds.
        /// </summary>
        public Delegate Subscribe(SubscriptionType Subscription)
        {
            Delegate EventDelegate;
            try
            {
                switch (Subscription)
                {
                    case SubscriptionType.DeviceAdded:
                        EventDelegate = DeviceAdded;
                        break;
                    case SubscriptionType.DeviceRemoved:
                        EventDelegate = DeviceRemoved;
                        break;
                    case SubscriptionType.CheckDownloadedDataForAlarm:
                        EventDelegate = CheckDownloadedDataForAlarm;
                        break;
                    case SubscriptionType.SensorAlarmStatusChanged:
                        EventDelegate = SensorAlarmStatusChanged;
                        break;
                    case SubscriptionType.DeviceAlarmStatusChanged:
                        EventDelegate = DeviceAlarmStatusChanged;
                        break;
                    case SubscriptionType.UpdateToolTip:
                        EventDelegate = UpdateToolTip;
                        break;
                    case SubscriptionType.ReportNewDevice:
                        // A new delegate bound to this instance is built on each call; it forwards
                        // to ReportDeviceEvent at the time it is invoked.
                        EventDelegate = new ReportDeviceDelegate(this.ReportDevice);
                        break;
                    case SubscriptionType.FinishedScanningForDevices:
                        EventDelegate = new DoneScanDevicesDelegate(this.FinishedScanningForDevices);
                        break;
                    case SubscriptionType.SendReportByEMail:
                        EventDelegate = SendReportByEMail;
                        break;
                    default:
                        throw new Exception("Subscription type not found (May be a subscription that is being set only)");
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Error Subscribing, Exception: " + ex.Message);
            }

            return EventDelegate;
        }

        /// <summary>
        /// Assigns rather than combines, so calling twice for the same type keeps only the second
        /// handler; the passed delegate is cast and wrapped in a new delegate of the field's own
        /// type.
        /// </summary>
        public void InitializeDelegates(Delegate DelegateFunction, SubscriptionType Subscription)
        {
            try
            {
                switch (Subscription)
                {
                    case SubscriptionType.DeviceAdded                  : DeviceAdded                                                                                                = new GenericDeviceMethodDelegate(((GenericDeviceMethodDelegate)(DelegateFunction)).Invoke); break;
                    case SubscriptionType.DeviceRemoved                : DeviceRemoved                                                                                              = new GenericDeviceMethodDelegate(((GenericDeviceMethodDelegate)(DelegateFunction)).Invoke); break;
                    case SubscriptionType.CheckDownloadedDataForAlarm  : CheckDownloadedDataForAlarm                                                                                = new CheckDownloadedDataForAlarmEventHandler(((CheckDownloadedDataForAlarmEventHandler)(DelegateFunction)).Invoke); break;
                    case SubscriptionType.SensorAlarmStatusChanged     : SensorAlarmStatusChanged                                                                                   = new SensorAlarmStatusChangedEventHandler(((SensorAlarmStatusChangedEventHandler)(DelegateFunction)).Invoke); break;
                    case SubscriptionType.DeviceAlarmStatusChanged     : DeviceAlarmStatusChanged                                                                                   = new DeviceAlarmStatusChangedEventHandler(((DeviceAlarmStatusChangedEventHandler)(DelegateFunction)).Invoke); break;
                    case SubscriptionType.UpdateToolTip                : UpdateToolTip                                                                                              = new GenericDeviceMethodDelegate(((GenericDeviceMethodDelegate)(DelegateFunction)).Invoke);break;
                    case SubscriptionType.SendReportByEMail            : SendReportByEMail                                                                                          = new SendReportByEmailDelegate(((SendReportByEmailDelegate)(DelegateFunction)).Invoke); break;
                    default                                            : throw new Exception("Subscription type not found (May be a subscription that is being set only)");
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Error Subscribing, Exception: " + ex.Message);
            }
        }

        /// <summary>
        /// An iterator, so nothing runs until the first MoveNext; then it snapshots the GetDevices
        /// event and yields each subscriber's devices in subscription order, yielding nothing when
        /// there are no subscribers.
        /// </summary>
        public IEnumerator<GenericDevice> GetEnumerator()
        {
            GetDevices = GetDevicesEvent;
            if (GetDevices != null)
            {
                foreach (Delegate EventContainer in GetDevices.GetInvocationList())
                {
                    GetDevicesDelegate GetDevicesInvoke = (GetDevicesDelegate)EventContainer;
                    // Each subscriber's collection is consumed lazily, so changes it makes to that
                    // collection during enumeration are seen by, or disturb, this loop.
                    foreach (GenericDevice DeviceInfo in GetDevicesInvoke())
                    {
                        yield return DeviceInfo;
                    }
                }
                yield break;
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Calls every AddDevice subscriber with the same device; with none subscribed it throws
        /// rather than losing the device.
        /// </summary>
        public void AddDevice(GenericDevice DeviceInfo)
        {
            if (AddDeviceEvent == null)
            {
                throw new Exception("Event AddDevice must be subscribed to before usage");   
            }
            AddDeviceEvent(DeviceInfo);
        }

        /// <summary>
        /// Calls every RemoveDevice subscriber; with none subscribed it throws.
        /// </summary>
        public void RemoveDevice(GenericDevice DeviceInfo)
        {
            if (RemoveDeviceEvent == null)
            {
                throw new Exception("Event AddDevice must be subscribed to before usage");
            }
            RemoveDeviceEvent(DeviceInfo);
        }

        public Boolean Valid
        {
            get
            {
                return _Valid;
            }
            internal set
            {
                _Valid = value;
            }
        }

        /// <summary>
        /// Valid is set before the event is raised so ready handlers already see the manager as
        /// valid; it is set even when no handler is subscribed.
        /// </summary>
        public void Ready(Form Parent)
        {
            Valid = true;
            if (DeviceManagerReadyEvent != null)
            {
                DeviceManagerReadyEvent(Parent);
            }
        }

        /// <summary>
        /// Collects whole lists from GetDeviceList subscribers whose first element's runtime type
        /// is TType or derives from it; the event must have a subscriber, since its invocation list
        /// is read without a check.
        /// </summary>
        public DeviceList<TType> Get<TType>() where TType : GenericDevice, ISerializable
        {
            GetDeviceList = GetDeviceListEvent;
            DeviceList<TType> DevList = new DeviceList<TType>();
            foreach (Delegate EventContainer in GetDeviceList.GetInvocationList())
            {
                GetDeviceListDelegate GetDeviceListInvoke = (GetDeviceListDelegate)EventContainer;
                DeviceList<GenericDevice> SubList = GetDeviceListInvoke();
                if (SubList.Count > 0)
                {
                    // Only the first element is inspected, so a sublist is taken or skipped as a
                    // whole; empty sublists are skipped.
                    Type Tin = SubList[0].GetType();                   
                    // Walks up the base types until it reaches TType, runs out, or meets a generic
                    // type; e.g. with TType GenericDevice and a first element of a class deriving
                    // directly from it, one step reaches GenericDevice and the list is added, but
                    // a generic type anywhere on the way stops the walk before a match.
                    while (Tin != null && typeof(TType) != Tin && !Tin.IsGenericType)
                    {
                        Tin = Tin.BaseType;
                    }
                    if (typeof(TType) == Tin)
                    {
                        DevList.AddRange(SubList);
                    }
                }
            }

            return DevList;
        }
        /// <summary>
        /// The serial number is matched as its decimal text, e.g. 1234 is compared with the string
        /// "1234".
        /// </summary>
        public TType[] FindDevices<TType>(UInt32 SerialNumber) where TType : GenericDevice, ISerializable
        {
            return this.FindDevices<TType>(SerialNumber.ToString(), PropertyMatchEnum.SerialNumber);
        }

        /// <summary>
        /// Chooses the search by the runtime type of Parameter: UInt16 searches NetworkID, UInt64
        /// Address, any enum DeviceType, UInt32 SerialNumber; other types, strings included, throw
        /// NotSupportedException, and a null Parameter throws on GetType.
        /// </summary>
        public TType FindDevice<TType>(Object Parameter) where TType : GenericDevice, ISerializable
        {
            if (Parameter.GetType() == typeof(UInt16))
            {
                // Takes the first match; when nothing matches Find pads its result with one null
                // entry, so this returns null instead of throwing.
                return this.FindDevices<TType>((UInt16)Parameter)[0];
            }
            else if (Parameter.GetType() == typeof(UInt64))
            {
                return this.FindDevices<TType>((UInt64)Parameter)[0];
            }
            else if (Parameter is Enum)
            {
                return this.FindDevices<TType>((Enum)Parameter)[0];
            }
            else if (Parameter.GetType() == typeof(UInt32))
            {
                return this.FindDevices<TType>((UInt32)Parameter)[0];
            }
            else
            {
                throw new NotSupportedException("Class of type not supported");
            }
            
        }

        /// <summary>
        /// The network ID is matched as its decimal text, e.g. 7 is compared with "7".
        /// </summary>
        public TType[] FindDevices<TType>(UInt16 NetworkID) where TType : GenericDevice, ISerializable
        {
            return this.FindDevices<TType>(NetworkID.ToString(), PropertyMatchEnum.NetworkID);
        }

        /// <summary>
        /// The address is matched as its decimal text, e.g. 42 is compared with "42".
        /// </summary>
        public TType[] FindDevices<TType>(UInt64 Address) where TType : GenericDevice, ISerializable
        {
            return this.FindDevices<TType>(Address.ToString(), PropertyMatchEnum.Address);
        }

        /// <summary>
        /// The enum is matched by its name text, e.g. a value named Logger is compared with
        /// "Logger".
        /// </summary>
        public TType[] FindDevices<TType>(Enum DeviceType) where TType : GenericDevice, ISerializable
        {
            return this.FindDevices<TType>(DeviceType.ToString(), PropertyMatchEnum.DeviceType);
        }

        /// <summary>
        /// Find all Devices with specified UID and returns them in a list
        /// </summary>
        public TType[] FindDevices<TType>(String UID) where TType : GenericDevice, ISerializable
        {
            return this.FindDevices<TType>(UID, PropertyMatchEnum.UID);
        }
        
        #region Find<TType>

        /// <summary>
        /// Runs the predicate through each GetDeviceList subscriber's own Find and joins the
        /// results; the event must have a subscriber.
        /// </summary>
        public TType[] Find<TType>(Predicate<TType> match) where TType : GenericDevice, ISerializable
        {
            GetDeviceList = GetDeviceListEvent;
            DeviceList<GenericDevice> dList = new DeviceList<GenericDevice>();
            foreach (Delegate EventContainer in GetDeviceList.GetInvocationList())
            {
                GetDeviceListDelegate GetDeviceListInvoke = (GetDeviceListDelegate)EventContainer;
                DeviceList<GenericDevice> SubList = GetDeviceListInvoke();
                dList.AddRange((IEnumerable<GenericDevice>)SubList.Find<TType>(match));
            }
            // OfType keeps only items that are TType and drops null entries from the sublists, so
            // the final array holds only real matches before the padding below.
            TType[] retList = dList.OfType<TType>().ToArray();
            if (retList.Length == 0)
            {
                // When nothing matches, the result is a one-element array holding null, not an
                // empty array; callers that test Length would see 1 and must check the element for
                // null.
                retList = new TType[1] { null };
            }

            return retList;
        }

        /// <summary>
        /// Matches a device property, whose name comes from PropertyMatch.PropertyMatchStr indexed
        /// by the enum's integer value, against Value by string equality on the property's ToString
        /// text.
        /// </summary>
        public TType[] FindDevices<TType>(String Value, PropertyMatchEnum MatchType) where TType : GenericDevice, ISerializable
        {
            try
            {
                Type DeviceType = typeof(TType);
                DeviceType.GetProperties();
                // When TType has no public property of that name, the result is an empty array,
                // which differs from the one-null array Find returns when no device matches.
                if (DeviceType.GetProperty(PropertyMatch.PropertyMatchStr[(int)MatchType]) == null)
                {
                    return new TType[0];
                }

                return this.Find<TType>((TType DeviceInfo) =>
                    {
                        Boolean Found = false;
                        try
                        {
                            // The property is read again for each device; a null value counts as
                            // no match.
                            Object Result = DeviceType.GetProperty(PropertyMatch.PropertyMatchStr[(int)MatchType]).GetValue(DeviceInfo, null);
                            if (Result != null)
                            {
                                Found = Value == Result.ToString();
                            }
                            else
                            {
                                Found = false;
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failing getter is logged and that device is treated as no match,
                            // so one bad device does not stop the search.
                            GenericDevice.WriteToLog("Error accessing device type, Exception: " + ex.Message);
                        }
                        return Found;
                    });
            }
            catch (Exception ex)
            {
                // Any other failure, such as a MatchType outside the name table, is logged and
                // gives an empty array.
                GenericDevice.WriteToLog("Exception in search for device : " + ex.Message);
                return new TType[0];
            }
        }
        #endregion

        /// <summary>
        /// Calls each OpenMultiSetupDialog subscriber in turn and swallows its exceptions, so one
        /// failing subscriber does not keep the rest from being called; the event must have a
        /// subscriber.
        /// </summary>
        internal void OpenMultiSetupDialog(DeviceList<GenericDevice> DeviceInfoList, GenericDevice ClickedDevice)
        {
            foreach (Delegate EventContainer in OpenMultiSetupDialogEvent.GetInvocationList())
            {
                OpenMultiSetupDialogDelegate OpenStartSettingsAutoThread = (OpenMultiSetupDialogDelegate)EventContainer;
                try
                {
                    OpenStartSettingsAutoThread(DeviceInfoList, ClickedDevice);
                }
                catch
                {
                    //this wont matter, since only one setup will be visable at one time
                }
            }
        }

        /// <summary>
        /// Concatenates every GetDeviceNameList subscriber's names in subscription order; the event
        /// must have a subscriber.
        /// </summary>
        internal String[] GetDeviceNameList()
        {
            List<String> RetValue = new List<String>();
            foreach (Delegate EventContainer in GetDeviceNameListEvent.GetInvocationList())
            {
                GetDeviceNameListDelegate GetDeviceNameListInvoke = (GetDeviceNameListDelegate)EventContainer;
                RetValue.AddRange(GetDeviceNameListInvoke());
            }
            return RetValue.ToArray();
        }


        /// <summary>
        /// Copies the current enumeration into a new list, so it draws on GetDevices subscribers,
        /// and the copy does not track later additions or removals.
        /// </summary>
        public DeviceList<GenericDevice> ToDeviceList()
        {
            DeviceList<GenericDevice> DevList = new DeviceList<GenericDevice>();
            foreach (GenericDevice DeviceInfo in this)
            {
                DevList.Add(DeviceInfo);
            }

            return DevList;
        }
    }
}
