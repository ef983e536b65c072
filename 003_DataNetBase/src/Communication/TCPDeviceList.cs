using DataNetBase.Devices;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using AuxiliaryLibrary;
using DataNetBase.Settings;

namespace DataNetBase.Communication
{
    /// <summary>
    /// A List that assigns COM ports for a list of one or more device serial numbers
    /// </summary>
    [Serializable]
    public class TCPDeviceList : SList<TCPToComDevice>, ISerializable
    {

        #region Variables

        /// <summary>
        /// This event is triggered every time the status of a device on this list changes
        /// </summary>
        public event OnStatusChangedDelegate OnStatusChangedEvent;
        internal event InfoMessageEventHandler InfoMessageEvent;

        /// <summary>
        /// This event is triggered every time a new virtual port is connected on this TCPToComDeviceList 
        /// </summary>
        public VirtualPortConnectionDelegate VirtualPortConnected;

        /// <summary>
        /// This event is triggered every time a virtual port is disconnected on this TCPToComDeviceList 
        /// </summary>
        public VirtualPortConnectionDelegate VirtualPortDisconnected;

        /// <summary>
        /// Monitor for synchronization
        /// </summary>
        public object SyncLock = new object();

        /// <summary>
        /// List of SerializableTCPDevice Serial Numbers
        /// </summary>
        public List<string> SerializableTCPDeviceSNs = new List<string>();


        protected BackgroundWorker VerificationWorker;
        Queue<String> AddressesToVerify = new Queue<String>();

        private string _SoftwareVersion;
        private string _Address;
        private IPAddress[] _IPs;
        private uint _Port;

        #endregion

        #region Properties



        /// <summary>
        /// Returns the assigned COM ports in the current session.
        /// </summary>
        public String[] AssignedCOMPorts
        {
            // A device with no allocated port (-1) is listed as "COM-1".
            get { return (from device in this select "COM"+device.AllocatedComPort.ToString()).ToArray(); }
        }

        /// <summary>
        /// True when all mandatory dependencies are assigned. False if otherwise
        /// </summary>
        public bool Verified { get; protected set; }

        /// <summary>
        /// Returns the serial numbers of all TCPToCom devices already in the list
        /// </summary>
        public string[] SocketDevicesSNs
        {
            get { return (from DeviceInfo in this.Cast<TCPToComDevice>() select DeviceInfo.SerialNumber).ToArray(); }
        }

        /// <summary>
        /// Software Version
        /// </summary>
        public string SoftwareVersion
        {
            get { return _SoftwareVersion; }
            set { _SoftwareVersion = value; }
        }

        /// <summary>
        /// Returns the address of the remote TCPIP device connection
        /// </summary>
        public string Address
        {
            get { return _Address; }
            set 
            {
                _Address = value; 
                // An empty address skips verification. Any other value starts a background
                // reachability check, so VerificationWorker must already exist when this setter
                // runs.
                if (value != String.Empty)
                    VerifyAddress(value);
            }
        }

        /// <summary>
        /// List of IP Addresses of the current device
        /// </summary>
        public IPAddress[] IPs
        {
            get { return _IPs; }
            protected set { _IPs = value; }
        }

        /// <summary>
        /// Returns the configured TCP Port number of the remote TCPIP device connection
        /// </summary>
        public uint Port
        {
            get { return _Port; }
            set { _Port = value; }
        }

        /// <summary>
        /// True in case the ports are initialized and ready to be configured
        /// </summary>
        public bool Initialized
        {
            // Both delegates must be non-null. Devices are created or restored only after this is
            // true.
            get { return VirtualPortConnected != null && VirtualPortDisconnected != null; }
        }

        #endregion

        #region Index Operator/Properties

        /// <summary>
        /// Returns a ComPort Info from the list in case the SN is present in the List, else returns null
        /// </summary>
        public TCPToComDevice this[String SN]
        {
            get
            {
                TCPToComDevice[] finds = (from deviceinfo in this where deviceinfo.SerialNumber == SN select deviceinfo).ToArray();

                // Duplicate serial numbers make every indexer lookup for that SN throw, including
                // those made by Connect, Disconnect and AssignDeviceInfos.
                if (finds.Length > 1)
                    throw new Exception("More than one TCPIP device configured (SN=" + SN + ") Please fix it manually.");
                else if (finds.Length == 0)
                    return null;

                return finds[0];
            }
        }
        
        #endregion

        #region Constructors

        /// <summary>
        /// Constructor of the TCPIP connection configuration list. 
        /// Sets the delegates in case of a connect or disconnect event.
        /// </summary>
        /// <param name="VPConnected">Delegate that is triggered in case of a new virtual port connection</param>
        /// <param name="VPDisconnected">Delegate that is triggered in case of a virtual port disconnection</param>
        public TCPDeviceList(VirtualPortConnectionDelegate VPConnected, VirtualPortConnectionDelegate VPDisconnected)
        {
            InitializeVerificationWorker();
            Initialize(VPConnected, VPDisconnected);
        }

        /// <summary>
        /// Constructor of the TCPIP connection configuration list including the remote address connection and Port. 
        /// Sets the delegates in case of a connect or disconnect event.
        /// </summary>
        /// <param name="Port">Remote TCP Socket Port</param>
        /// <param name="Address">TCP Socket Address</param>
        /// <param name="VPConnected">Delegate that is triggered in case of a new virtual port connection</param>
        /// <param name="VPDisconnected">Delegate that is triggered in case of a virtual port disconnection</param>
        public TCPDeviceList(uint Port, string Address, string SoftwareVersion, VirtualPortConnectionDelegate VPConnected, VirtualPortConnectionDelegate VPDisconnected)
        {
            // This must run before Address is assigned, because the Address setter uses the
            // worker.
            InitializeVerificationWorker();
            this.Port = Port;
            this.Address = Address;
            this.SoftwareVersion = SoftwareVersion;

            Initialize(VPConnected, VPDisconnected);
        }



        /// <summary>
        /// Classic Constructor for the TCPDevice according to the ISerializable interface
        /// </summary>
        /// <param name="info"></param>
        /// <param name="ctxt"></param>
        public TCPDeviceList(SerializationInfo info, StreamingContext ctxt) : base (info, ctxt)
        {
            // If a key is missing, the remaining reads are skipped while earlier values are kept.
            // The failure is only logged.
            try
            {
                
                // The worker is created before Address is read back, because the setter starts a
                // check on it.
                InitializeVerificationWorker();

                Port = (uint)info.GetValue("Port", typeof(uint));
                SoftwareVersion = (string)info.GetValue("SoftwareVersion", typeof(String));
                // Assigning a non-empty Address here starts a background reachability check during
                // deserialization.
                Address = (string)info.GetValue("Address", typeof(String));

                // The key "SerializableTCPDevicesSNs" must match the one written in GetObjectData.
                SerializableTCPDeviceSNs = (List<String>)info.GetValue("SerializableTCPDevicesSNs", typeof(List<String>));
                
            }
            catch (Exception e) 
            {
                GenericDevice.WriteToLog("Exception failure in TCPToComDeviceList Deserialization Constructor. Error : " + e.Message);
            }


        }
        #endregion

        
        #region Public Functions
        /// <summary>
        /// Returns the Serial Number in conform with the NI Equivalent.
        /// </summary>
        /// <param name="SN"></param>
        /// <returns></returns>
        public static string GetStandardizedSN(uint SN)
        {
            // For example, 1234 becomes "00001234". Numbers with eight or more digits are returned
            // unpadded.
            return SN.ToString().PadLeft(8, '0');
        }

        /// <summary>
        /// When calling this method a new delegate is created for every port that will notify when the virtual port has been created.
        /// </summary>
        /// <param name="VPConnected">Delegate that is triggered in case a new Virtual Port is Connected</param>
        /// <param name="VPDisconnected">Delegate that is triggered in case a Virtual Port is Disconnected</param>
        public void Initialize(VirtualPortConnectionDelegate VPConnected, VirtualPortConnectionDelegate VPDisconnected)
        {
            this.VirtualPortConnected = VPConnected;
            this.VirtualPortDisconnected = VPDisconnected;

            InitializeSerializedSNs();
        }

        public void InitializeVerificationWorker()
        {
            if (VerificationWorker == null)
            {
                VerificationWorker = new BackgroundWorker();
                VerificationWorker.DoWork += VerificationWorker_DoWork;
                VerificationWorker.RunWorkerCompleted += VerificationWorker_RunWorkerCompleted;

                VerificationWorker.WorkerSupportsCancellation = true;
            }
        }

        #endregion

        #region Private Functions

        private void InitializeSerializedSNs()
        {
            // Nothing is built until both port delegates are set. Initialize and the
            // OnDeserialized handler both reach this method.
            if (!Initialized)
                return;

            // An SN already in the list only gets its delegates rebound and its device info
            // relinked. A missing SN is added with a newly chosen COM port.
            foreach (String SerialNumber in SerializableTCPDeviceSNs)
            {
                if (!SocketDevicesSNs.Contains(SerialNumber))
                    Add(SerialNumber);
                else
                {
                    this[SerialNumber].InitializeDelegates(this,VirtualPortConnected, VirtualPortDisconnected, OnStatusChanged, OnSessionEnded, WriteToLog);
                    AssignDeviceInfos();
                }
            }
        }

        private void AssignDeviceInfos()
        {
            String[] sns = SocketDevicesSNs;
            foreach (GenericDevice deviceinfo in SettingsFile.BaseSettings.DeviceInfoList)
            {
                String SerialNumber = GetStandardizedSN(deviceinfo.SerialNumber);

                if(sns.Contains(SerialNumber))
                {
                    // The reference comparison avoids re-running the DeviceInfo setter when it
                    // already holds the same object.
                    if (this[SerialNumber].DeviceInfo != deviceinfo)
                        this[SerialNumber].DeviceInfo = deviceinfo;
                }
            }
        }

        private void AssignDeviceInfo(String SerialNumber)
        {
            foreach (GenericDevice deviceinfo in SettingsFile.BaseSettings.DeviceInfoList)
            {
                String SN = GetStandardizedSN(deviceinfo.SerialNumber);

                if(SN == SerialNumber)
                {
                    // If several settings entries standardize to the same SN, the last one wins.
                    this[SerialNumber].DeviceInfo = deviceinfo;
                }

            }
        }



        /// <summary>
        /// A device whose session ends removes itself; Remove closes it again before taking it out
        /// of the list.
        /// </summary>
        private void OnSessionEnded(TCPToComDevice TCPIPDevice)
        {
            Remove(TCPIPDevice.SerialNumber);
        }

        /// <summary>
        /// Adds a device to the list with in case a COM Port is available and the SN is not already registered
        /// </summary>
        /// <param name="SerialNumber"></param>
        /// <returns></returns>
        public TCPToComDevice Add(string SerialNumber)
        {
            if (!SocketDevicesSNs.Contains(SerialNumber))
            {
                int port = GetAvailableComPort();

                // If no COM port can be chosen, nothing is added and null is returned.
                if (port == -1)
                    return null;

                try
                {
                    TCPToComDevice item = new TCPToComDevice(this, port, SerialNumber, this.VirtualPortConnected, this.VirtualPortDisconnected, OnSessionEnded, OnStatusChanged, WriteToLog);
                    base.Add(item);
                    AssignDeviceInfo(SerialNumber);

                    return item;
                }
                catch(Exception e)
                {
                    // A failed construction is only logged. If base.Add already ran, the item
                    // stays in the list and null is returned.
                    GenericDevice.WriteToLog("Exception failure in TCPToComDeviceList Instantiation Constructor. Error : " + e.Message);
                }
                
            }

            return null;
        }

        /// <summary>
        /// Removes the specified serial number from the list
        /// </summary>
        /// <param name="SerialNumber"></param>
        public void Remove(string SerialNumber)
        {
            if (SocketDevicesSNs.Contains(SerialNumber))
            {
                // The Contains check above guarantees at least one match here.
                TCPToComDevice socketdevice = (from device in this where device.SerialNumber == SerialNumber select device).ToArray()[0];
                socketdevice.Close(true);
                base.Remove(socketdevice);

            }
            else
            {
                // An unknown SN throws rather than being ignored.
                throw new Exception("Serial Number to be removed was not found in the list");
            }
        }

        /// <summary>
        /// Checks if a serial number contains an assigned TCPToCom Socket
        /// </summary>
        /// <param name="SerialNumber"></param>
        /// <returns></returns>
        public bool Contains(string SerialNumber)
        {
            return SocketDevicesSNs.Contains(SerialNumber);
        }

        /// <summary>
        /// Syncs the watched device SNs to the list of assigned TCPIP Devices
        /// </summary>
        /// <param name="SerialNumbers"></param>
        public void Sync(string[] SerialNumbers)
        {
            // The snapshot is taken before adding, so devices added in the first loop are never
            // removed by the second.
            String[] sockdevices = SocketDevicesSNs;

            foreach (String sn in SerialNumbers)
            {
                if (!sockdevices.Contains(sn)) Add(sn);
            }

            foreach (String sn in sockdevices)
            {
                if (!SerialNumbers.Contains(sn)) Remove(sn);
            }
        }

        /// <summary>
        /// Tries to create all the devices on the list
        /// </summary>
        public void ConnectAll()
        {
            foreach (TCPToComDevice device in this)
            {
                Connect(device.SerialNumber);
            }
        }

        /// <summary>
        /// Closes all devices on the list
        /// </summary>
        public void DisconnectAll()
        {
            foreach (TCPToComDevice device in this)
            {
                Disconnect(device.SerialNumber);
            }
        }



        /// <summary>
        /// Drops a Com Port connection
        /// </summary>
        /// <param name="SerialNumber">Serial Number of the device to be closed</param>
        /// <returns></returns>
        public void Disconnect(string SerialNumber)
        {
            this[SerialNumber].Close(true);
        }

        /// <summary>
        /// Reconnects the Com Port connection
        /// </summary>
        /// <param name="SerialNumber"></param>
        /// <returns></returns>
        public void Connect(string SerialNumber)
        {
            TCPToComDevice socketdevice = this[SerialNumber];

            // Devices restored from serialization may not have their delegates yet, so they are
            // bound before reconnecting.
            if (!socketdevice.Initialized)
                socketdevice.InitializeDelegates(this, VirtualPortConnected, VirtualPortDisconnected, OnStatusChanged, OnSessionEnded, WriteToLog);

            // Resolves initialization problems

            if (socketdevice.AllocatedComPort == -1)
            {
                // A device without a COM port (-1) gets a newly chosen one before reconnecting.
                this[SerialNumber].Reconnect(TCPDeviceList.GetAvailableComPort());
                return;
            }

            this[SerialNumber].Reconnect();

        }

        /// <summary>
        /// Writes to the first device of the list in case it is connected
        /// </summary>
        internal void Write(IntPtr handle, byte[] buf, uint nToSend, out uint nSent)
        {
            nSent = 0;
            try
            {
                // Only the first device in the list receives data. nSent reports the full count
                // once a write is attempted, and stays 0 when the list is empty, the device is not
                // connected, or an exception occurs.
                if (this.Count > 0)
                {
                    if (this[0].Connected)
                    {
                        bool result = this[0].Write(buf);

                        nSent = nToSend;
                    }
                }
            }
            catch (Exception e)
            {
                GenericDevice.WriteToLog("Exception failure in TCPToComDeviceList Write Method. Error : " + e.Message);
            }

            return;
        }

        /// <summary>
        /// Returns the next Com Port available, in case none are free an exception is thrown.
        /// </summary>
        /// <returns>A integer with the Com Port number of a free port.</returns>
        public static int GetAvailableComPort()
        {
            // The value 4 is the starting count passed on, which sets how many random attempts are
            // made.
            return GetNextAvailableComPort(4);
   
        }

        private static readonly Random ComPortRandom = new Random();

        /// <summary>
        /// Returns the next free com port available, in case none are free an exception is thrown.
        /// </summary>
        /// <param name="AllocatedComPort"></param>
        /// <returns></returns>
        internal static int GetNextAvailableComPort(int AllocatedComPort)
        {
            List<COMPortInfo> comportlist = COMPortInfo.GetCOMPortsInfo();
            Random r = ComPortRandom;

            // The counter only limits the number of attempts; for example, a start of 4 gives 251
            // tries. Each candidate is drawn at random from 0 to 254, independent of c, and is
            // returned as soon as no existing port has that COM name.
            for (byte c = Convert.ToByte(AllocatedComPort); c < Byte.MaxValue; c++)
            {
                int PortIndex = r.Next(Byte.MaxValue);
                COMPortInfo[] name = (from port in comportlist.Cast<COMPortInfo>() where port.Name == "COM" + PortIndex.ToString() select port).ToArray();

                if (name.Count() == 0)
                    return PortIndex;
            }

            // This is reached only when every random candidate matched an existing port.
            throw new Exception("Internal Communication Error: No Com Ports available on your computer");
        }

        /// <summary>
        /// Returns the status flag of a given TCPToCom device
        /// </summary>
        /// <param name="SN">Serial number of the device.</param>
        /// <returns></returns>
        public string GetStatus(string SN)
        {
            // An unknown SN yields String.Empty instead of null.
            TCPToComDevice device = this.Find(d => d.SerialNumber == SN);

            if (device != null)
                return device.Status;
            return String.Empty;
        }

        /// <summary>
        /// Drops every connection on the list. In case no Com Port connection is supplied drops every connection.
        /// </summary>
        /// <returns></returns>
        public new void Close()
        {
            // This hides the base Close, so a call made through an SList reference does not run
            // this loop.
            foreach (TCPToComDevice device in this)
            {
                device.Close(true);
            }
        }

        /// <summary>
        /// Propagates the event toward the Remote Controller
        /// </summary>
        /// <param name="SN"></param>
        /// <param name="Status"></param>
        protected void OnStatusChanged(string SN, string Status)
        {
            if (OnStatusChangedEvent != null)
                OnStatusChangedEvent(SN, Status);
        }

        /// <summary>
        /// Associates the added device info with the matching TCPToCom device
        /// </summary>
        /// <param name="Item"></param>
        public void OnDeviceAddedToList(DataNetBase.Devices.GenericDevice Item)
        {
            // An item whose SN has no TCPToCom device is ignored.
            TCPToComDevice Device = this[GetStandardizedSN(Item.SerialNumber)];

            if (Device != null)
                Device.DeviceInfo = Item;
        }

        /// <summary>
        /// Writes to the log
        /// </summary>
        internal void WriteToLog(object sender, InfoMessageEventArgs e)
        {
            if (InfoMessageEvent != null)
            {
                // Messages are marked as non-API before forwarding. They are dropped when no
                // handler is attached.
                e.APILog = false;
                InfoMessageEvent(sender, e);
            }
        }

        /// <summary>
        /// Gets a process from the list if registered, otherwise generates it. 
        /// </summary>
        /// <param name="SerialNumber"></param>
        /// <returns></returns>
        public TCPToComDevice GetTCPToComDevice(uint SerialNumber)
        {
            // The lookup and add go through the settings-wide list, which need not be this
            // instance.
            TCPToComDevice device = SettingsFile.BaseSettings.TCPToComDeviceList[TCPDeviceList.GetStandardizedSN(SerialNumber)];
            if (device == null)
            {
                device = SettingsFile.BaseSettings.TCPToComDeviceList.Add(TCPDeviceList.GetStandardizedSN(SerialNumber));
            }

            return device;
        }

        /// <summary>
        /// Gets a process from the list if registered, otherwise returns null. 
        /// </summary>
        /// <param name="SerialNumber"></param>
        /// <returns></returns>
        public TCPToComDevice GetTCPToComDeviceIfExists(uint SerialNumber)
        {
            return SettingsFile.BaseSettings.TCPToComDeviceList[TCPDeviceList.GetStandardizedSN(SerialNumber)];
        }

        #endregion

        #region Verify Address Methods

        private void VerifyAddress(string address)
        {
            // While a check is running, the new address is queued rather than started. The running
            // check is asked to cancel so its completion handler treats it as superseded.
            if (VerificationWorker.IsBusy)
            {
                VerificationWorker.CancelAsync();
                AddressesToVerify.Enqueue(address);
            }
            else
            {
                VerificationWorker.RunWorkerAsync(address);
            }
        }

        private void VerificationWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            string address = e.Argument as string;

            // Verified and _IPs are written on the worker thread. CancelAsync does not stop Verify
            // part way; it only marks the run as cancelled once the check has finished.
            Verified = Verify(address, Port, out _IPs);

            e.Cancel = VerificationWorker.CancellationPending;
        }

        void VerificationWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // A cancelled run that failed clears Address only when no newer address is queued. The setter skips verification for
            // String.Empty, so this starts no new check. A cancelled run that succeeded keeps its
            // address and Verified result until the queued check replaces them.
            if (e.Cancelled)
            {
                if (!Verified && AddressesToVerify.Count == 0)
                    Address = String.Empty;
            }


            // Queued addresses are started here, one per completed run, because RunWorkerAsync
            // throws while the worker is busy. Each queued address is checked in the order it was
            // set.
            if (AddressesToVerify.Count > 0)
                VerificationWorker.RunWorkerAsync(AddressesToVerify.Dequeue());
        }

        /// <summary>
        /// Verifies if an address and port are reachable
        /// </summary>
        /// <param name="DNSOrIP"></param>
        /// <param name="Port"></param>
        /// <returns></returns>
        public static bool Verify(String DNSOrIP, uint Port)
        {
            IPAddress[] ipAddresses;
            return Verify(DNSOrIP, Port, out ipAddresses);
        }

        /// <summary>
        /// Verifies if an address and port are reachable
        /// </summary>
        /// <param name="DNSOrIP"></param>
        /// <param name="Port"></param>
        /// <returns></returns>
        public static bool Verify(String DNSOrIP, uint Port, out IPAddress[] ipAddresses)
        {
            // The DNS lookup is tried first, and IP parsing only runs if it fails. On success the
            // out array holds every resolved address, not only the one that accepted the
            // connection.
            return VerifyDNS(DNSOrIP, Port, out ipAddresses) || VerifyIP(DNSOrIP, Port, out ipAddresses);
        }


        private static bool VerifyIP(String DNSOrIP, uint Port, out IPAddress[] ipAddresses)
        {
            try
            {
                IPAddress[] ips = new IPAddress[] { IPAddress.Parse(DNSOrIP) };
                if (VerifyDNSOrIP(ips, Port))
                    ipAddresses = ips;
                else
                    throw new Exception("Unable to connect to the DNS entered. Make sure you can reach it on the configuartion tool (Ping it and check WEB page)");


            }
            catch (Exception)
            {
                ipAddresses = null;
            }

            return ipAddresses != null;
        }

        private static bool VerifyDNS(String DNSOrIP, uint Port, out IPAddress[] ipAddresses)
        {
            try
            {
                IPAddress[] ips = Dns.GetHostEntry(DNSOrIP).AddressList;
                if (VerifyDNSOrIP(ips, Port))
                    ipAddresses = ips;
                else
                    throw new Exception("Unable to connect to the DNS entered. Make sure you can reach it on the configuartion tool (Ping it and check WEB page)");

            }
            catch (Exception)
            {
                ipAddresses = null;
            }

            return ipAddresses != null;
        }


        /// <summary>
        /// This returns true at the first address that accepts a TCP connection. A failure on one
        /// address is swallowed and the next is tried. An empty array returns false.
        /// </summary>
        private static bool VerifyDNSOrIP(IPAddress[] IPAddresses, uint Port)
        {
            foreach (IPAddress ip_address in IPAddresses)
            {
                // Port is cast to int. IPEndPoint throws for values above 65535, and the caller's
                // catch turns that into a false result.
                IPEndPoint ep = new IPEndPoint(ip_address, (int)Port);

                Socket s = null;

                try
                {
                    s = new Socket(ep.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
                    // ReceiveTimeout applies to receives only, so Connect below still blocks for
                    // the system connect timeout on each unreachable address.
                    s.ReceiveTimeout = 30000;

                    s.Connect(ep);

                }
                catch (Exception) { }

                if (s != null && s.Connected)
                {
                    s.Close();
                    return true;
                }

            }

            return false;
        }
        #endregion

        #region ISerializable Interface and Constructor

        [OnDeserialized]
        public void OnDeserialization(StreamingContext ctxt)
        {
            //Initializes all the delegates for the items in the list to resume them in case they were open in the last session
            if (Initialized)
                InitializeSerializedSNs();
        }
        
        [OnSerializing()]
        public void OnSerialization(StreamingContext ctxt)
        {
            // The SN list is rebuilt from the current devices just before serializing, so
            // GetObjectData writes the live set rather than the one loaded last time.
            SerializableTCPDeviceSNs.Clear();
            SerializableTCPDeviceSNs.AddRange(SocketDevicesSNs); 
        }

        public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            try
            {
                base.GetObjectData(info, ctxt);

                info.AddValue("Port", Port, typeof(int));
                info.AddValue("SoftwareVersion", SoftwareVersion, typeof(String));
                info.AddValue("Address", Address, typeof(String));

                info.AddValue("SerializableTCPDevicesSNs", SerializableTCPDeviceSNs, typeof(List<String>));
            }
            catch (Exception e)
            {
                // A serialization failure is only logged, so the stream may lack some keys that
                // the deserialization constructor reads.
                GenericDevice.WriteToLog("Exception failure in TCPToComDeviceList Serialization Method. Error : " + e.Message);
            }
        }
        #endregion
    }
}
