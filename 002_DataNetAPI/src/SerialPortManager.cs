/*
 * Manages one link to a data-logging device. The link is either a local COM port opened through
 * Win32FileComPort or, once SetGSMMode has been given a device, a TCPToComDevice. Outgoing
 * commands get a length byte and an additive checksum, are prefixed with the four-byte sync header
 * and are sent by WriteData. Incoming bytes come from a background polling worker or from the TCP
 * device's callback into OnDataReceived, which adds them to a circular buffer and takes out
 * checked frames. A System.Threading.Timer runs an auto-detect state machine that opens each
 * candidate port, sends hello messages, switches between 38400 and 115200 baud and rescans a
 * limited number of times. OnDataReceived and the timer callback share AutoConnectState: an
 * accepted identify reply sets it to DeviceWasFound, and the next tick records the port, stops the
 * timer and raises the status events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.IO.Ports;
using Microsoft.Win32;
using System.IO;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Security.Cryptography;
using DataNetAPI;
using DataNetBase;
using DataNetBase.Settings;
using DataNetBase.Devices;
using DataNetBase.Communication;
using AuxiliaryLibrary;
using SoftwareSpace;

namespace DataNetAPI
{
    /// <summary>
    /// Not meant to be used outside DataNetAPI. One instance owns one Win32FileComPort, one receive
    /// ring buffer and one auto-detect timer, and everything is reset in place when the connection
    /// changes.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)] 
    internal class SerialPortManager
    {
        /// <summary>
        /// Status codes returned by the CP210xManufacturing DLL imports below; this class only ever
        /// compares results against CP210x_SUCCESS.
        /// </summary>
        internal const Int32 CP210x_SUCCESS = 0x00;
        internal const Int32 CP210x_DEVICE_NOT_FOUND = 0xFF;
        internal const Int32 CP210x_INVALID_HANDLE = 0x01;
        internal const Int32 CP210x_INVALID_PARAMETER = 0x02;
        internal const Int32 CP210x_DEVICE_IO_FAILED = 0x03;
        internal const Int32 CP210x_FUNCTION_NOT_SUPPORTED = 0x04;
        internal const Int32 CP210x_GLOBAL_DATA_ERROR = 0x05;
        internal const Int32 CP210x_FILE_ERROR = 0x06;
        internal const Int32 CP210x_COMMAND_FAILED = 0x08;
        internal const Int32 CP210x_INVALID_ACCESS_TYPE = 0x09;
        /// <summary>
        /// InfoMessageEvent carries debug text from WriteToLog, DataReceivedEvent carries each
        /// checked frame payload, ConnectionStatusEvent fires after ConnectionStatus changes, and
        /// FinishedScanningComPortEvent reports the outcome of a scan together with the port name.
        /// </summary>
        internal event SerialPortManager.InfoMessageEventHandler InfoMessageEvent;
        internal event SerialPortManager.DataReceivedEventHandler DataReceivedEvent;
        internal event SerialPortManager.ConnectionStatusEventHandler ConnectionStatusEvent;
        internal event SerialPortManager.FinishedScanningComPortEventHandler FinishedScanningComPortEvent;
        /// <summary>
        /// Worker that polls the port every DATA_POLLING_INTERVAL milliseconds. It runs until
        /// SerialPortAsFile becomes null or cancellation is requested.
        /// </summary>
        private BackgroundWorker DataArrivedListener = null;
        private Int32 DataArrivedListenerCounter;
        private const Int32 DATA_POLLING_INTERVAL = 10;
        private const Int32 WAIT_FOR_DATA = 10;
        /// <summary>
        /// Capacity of the circular receive buffer. All index arithmetic wraps modulo this value.
        /// </summary>
        private const Int32 SerialBufferSize = 10000;
        /// <summary>
        /// Static count of constructed instances. Each instance copies the value at construction
        /// into ObjectID.
        /// </summary>
        static private int ObjectCount = 0;
        private int ObjectID;
        internal DoneScanDevicesDelegate FinishedScanningForDevices = null;
        /// <summary>
        /// The connection state reported to subscribers, which is only DeviceWasFound or
        /// DeviceWasNotFound. The step-by-step scan state is kept separately in AutoConnectState.
        /// </summary>
        internal AutoConnectStates ConnectionStatus = AutoConnectStates.DeviceWasNotFound;

        /// <summary>
        /// Set to null only by Close(true). That null ends the polling worker's loop.
        /// </summary>
        private Win32FileComPort SerialPortAsFile = null;
        private System.Threading.Timer RecvTimer;
        /// <summary>
        /// Guard that stops RecvTimer_Tick from running again while an earlier tick is still
        /// reading.
        /// </summary>
        private bool inReadTimer = false;
        /// <summary>
        /// Circular buffer of received bytes. StartSerialBufferIndex is the oldest unparsed byte
        /// and EndSerialBufferIndex is the next write slot, so equal indices mean the buffer is
        /// empty.
        /// </summary>
        private Byte[] SerialBuffer;
        private Int32 StartSerialBufferIndex;
        private Int32 EndSerialBufferIndex;
        /// <summary>
        /// Payload of the most recent complete frame: length byte, body and checksum, with the sync
        /// header removed.
        /// </summary>
        private Byte[] DataReceived;

        /// <summary>
        /// Ports the auto-detect scan walks through. It holds either every enumerated COM port or
        /// the single port passed to AutoDetectConnectedDevice.
        /// </summary>
        private string[] _AvailablePorts;
        /// <summary>
        /// Index into AvailablePorts of the port now being tried. When it reaches the array length,
        /// the scan state becomes DeviceWasNotFound.
        /// </summary>
        private byte PortIndex;
        private string CurrentPortName;
        /// <summary>
        /// Number of timer ticks spent in WaitForReply on the current port. It is reset to zero
        /// whenever the scan moves to another port.
        /// </summary>
        private byte AutoConnectCounter = 0;
        /// <summary>
        /// Current step of the auto-detect state machine. AutoDetectTimerProcess reads it on every
        /// tick and OnDataReceived uses it to decide whether a frame is an identify reply.
        /// </summary>
        private AutoConnectStates AutoConnectState;
        private System.Threading.Timer AutoDetectTimer = null;
        /// <summary>
        /// When true, the next ConnectToPort opens the saved LastPortName instead of
        /// AvailablePorts[PortIndex]. SearchInNextPort then clears the flag without advancing the
        /// index.
        /// </summary>
        private bool ConnectToLastPort;
        private TimerCallback AutoDetectTimerDelegate = null;
        private DateTime LogClock = DateTime.Now;

        /// <summary>
        /// Gates IsPortOpen for the serial path: while false, the port counts as closed whatever
        /// the file handle's state.
        /// </summary>
        private Boolean USBIsConnected;
        /// <summary>
        /// Re-entrancy guard for AutoDetectTimerProcess, because a System.Threading.Timer can start
        /// a new callback before the previous one has returned.
        /// </summary>
        private bool infunc = false;

        /// <summary>
        /// Four bytes that prefix every frame written by WriteData. OnDataReceived checks for them
        /// before it reads a frame.
        /// </summary>
        internal static readonly Byte[] SyncHeaderByteArray = new Byte[] { 0xa1, 0x2b, 0xc3, 0x4d };
        /// <summary>
        /// Logger runs at 38400 baud and Coordinator at 115200. The mode also selects which
        /// identify replies OnDataReceived accepts.
        /// </summary>
        internal SerialModeEnum SerialMode;

        /// <summary>
        /// Optional hook shared by all instances. Any port for which it returns true is skipped
        /// during scanning.
        /// </summary>
        internal static IsGSMCOMPortDelegate IsGSMCOMPort = null;

        /// <summary>
        /// Activation states captured by EnableAutoDetectTimer(true). IsModuleActivated reads these
        /// cached copies, not the live settings.
        /// </summary>
        private SoftwareSpace.Software.ValidationResult DaqLinkActivationState;
        private SoftwareSpace.Software.ValidationResult DataNetActivationState;
        private SoftwareSpace.Software.ValidationResult CoolTrakActivationState;

        /// <summary>
        /// Default number of scan passes set by a full-port scan. DeviceWasNotFound decrements
        /// Retries and rescans only while the count stays above zero.
        /// </summary>
        internal static readonly int MaxNumberOfRetries = 4;
        private int Retries = 4;
        /// <summary>
        /// Non-null while GSM mode is active. In that mode writes go to this device and its
        /// received data is routed to OnDataReceived.
        /// </summary>
        private TCPToComDevice TCPIPDevice = null;
        /// <summary>
        /// Switches many branches: the port counts as always open, no COM port is opened or closed,
        /// and the detect timer period is longer.
        /// </summary>
        public Boolean GSMDeviceActive
        {
            get { return TCPIPDevice != null; }
        }
        internal string[] AvailablePorts
        {
            get { return _AvailablePorts; }
            set { _AvailablePorts = value; }
        }
        /// <summary>
        /// Byte counters used by GetCommunicationStatusString. Close, ConnectToPort and
        /// ClearCommunicationCounters reset them to zero.
        /// </summary>
        private Int64 ReceivedByteCount = 0;
        private Int64 SentByteCount = 0;
        #region DetectedDeviceType
        /// <summary>
        /// Device type taken from the last identify reply. It decides which product's activation
        /// and registration are checked.
        /// </summary>
        private DeviceTypeEnum DetectedDeviceType = DeviceTypeEnum.USBLogger;
        #endregion
        /// <summary>
        /// Created the first time a communication-log line is written while debug messages are
        /// enabled. Close saves its contents.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        #region myLogFileForm
        internal DataNetBase.LogFileForm myLogFileForm = null;
        #endregion
        private DateTime ReadSerialLogTime = DateTime.MinValue;

        /// <summary>
        /// Builds the port object before starting the polling worker, because the worker's loop
        /// exits at once if SerialPortAsFile is still null. Logger mode then sets 38400 baud on
        /// that object, and the ring buffer starts empty.
        /// </summary>
        internal SerialPortManager(SerialModeEnum SerialMode)
        {
            ObjectCount++;
            ObjectID = ObjectCount;
            this.SerialMode = SerialMode;
            SerialPortAsFile = new Win32FileComPort();
            InitializeDataArrivedListener();
            if (SerialMode == SerialModeEnum.Logger)
                SetCommunicationToLogger();
            USBIsConnected = true;
            ConnectionStatus = AutoConnectStates.DeviceWasNotFound;
            SerialBuffer = new Byte[SerialBufferSize];
            StartSerialBufferIndex = EndSerialBufferIndex = 0;
            AutoDetectTimerDelegate = new TimerCallback(AutoDetectTimerProcess);
        }

        #region CP210xManufacturing DLL
        /// <summary>
        /// Imports from the CP210xManufacturing DLL. Each returns one of the CP210x_ status codes
        /// and writes results through its ref or out arguments.
        /// </summary>
        [DllImport("CP210xManufacturing.DLL", ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern int CP210x_GetNumDevices(ref Int32 lpdwNumDevices);

        [DllImport("CP210xManufacturing.DLL", ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern int CP210x_Open(Int32 dwDevice, ref IntPtr cyHandle);

        [DllImport("CP210xManufacturing.DLL", ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern int CP210x_Close(IntPtr cyHandle);

        [DllImport("CP210xManufacturing.DLL", ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern int CP210x_Reset(IntPtr cyHandle);

        [DllImport("CP210xManufacturing.DLL", ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern int CP210x_GetDeviceSerialNumber(IntPtr cyHandle, [Out] Byte[] lpBuffer, ref Byte Length, Boolean ConvertToASCII);

        [DllImport("CP210xManufacturing.DLL", ExactSpelling = true, SetLastError = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern int CP210x_SetSerialNumber(IntPtr cyHandle, [Out] Byte[] lpBuffer, Byte Length, Boolean ConvertToASCII);

        /// <summary>
        /// Rewrites the serial number of a single attached CP210x device from "0001" to "0005" and
        /// resets the device. It runs only when DataLinkUtility.exe exists next to the executable,
        /// and it returns true only after the new number has been written successfully.
        /// </summary>
        Boolean ChangeDaqLinkSerialCode()
        {
            Boolean Changed = false;
            try
            {
                // Check if the file exists before unlocking the device.
                FileInfo fDaqLinkUtility = new FileInfo(Path.GetDirectoryName(Application.ExecutablePath) + @"\DataLinkUtility.exe");
                if (!fDaqLinkUtility.Exists)
                    return false;

                Int32 iNumOfDevices = 0;
                Int32 lStatus = CP210x_GetNumDevices(ref iNumOfDevices);
                if (lStatus == CP210x_SUCCESS)
                {
                    // Goes ahead only when exactly one device is present, because device index 0
                    // is then certain to be the one meant.
                    if (iNumOfDevices == 1)
                    {
                        IntPtr nDeviceHandle = new System.IntPtr();
                        if ((lStatus = CP210x_Open(0, ref nDeviceHandle)) == CP210x_SUCCESS)
                        {
                            Byte[] bySerialNo = new Byte[63];
                            Byte bySnLength = 0;
                            Boolean fConvSernumToASCII = true;

                            lStatus = CP210x_GetDeviceSerialNumber(nDeviceHandle, bySerialNo, ref bySnLength, fConvSernumToASCII);
                            if (lStatus == CP210x_SUCCESS)
                            {
                                // Before a new serial number is set, check to make sure that the current one is 0001.
                                if ((bySnLength == 4) && (bySerialNo[0] == '0') && (bySerialNo[1] == '0') && (bySerialNo[2] == '0') && (bySerialNo[3] == '1'))
                                {
                                    bySerialNo[3] = 0x35; // ASCII for '5'
                                    lStatus = CP210x_SetSerialNumber(nDeviceHandle, bySerialNo, bySnLength, fConvSernumToASCII);
                                    if (lStatus == CP210x_SUCCESS)
                                    {
                                        WriteToLog("Changed DaqLink serial code");
                                        // Reads the serial number back after the write, then
                                        // resets the device.
                                        lStatus = CP210x_GetDeviceSerialNumber(nDeviceHandle, bySerialNo, ref bySnLength, fConvSernumToASCII);
                                        Changed = true;
                                        lStatus = CP210x_Reset(nDeviceHandle);
                                    }
                                }
                            }
                        }

                        // Closes the handle on every path that reached this point, whether or not
                        // the serial number was changed.
                        lStatus = CP210x_Close(nDeviceHandle);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception is shown to the user in a message box, and the method then returns
                // false.
                MessageBox.Show("ChangeDaqLinkSerialCode error: " + ex.Message, SettingsFile.BaseSettings.ProductName);
            }

            return Changed;
        }
        #endregion
        /// <summary>
        /// Disposes any earlier worker and starts a new one right away. The new worker polls the
        /// port until cancellation is requested or SerialPortAsFile is cleared.
        /// </summary>
        internal void InitializeDataArrivedListener()
        {
            if (DataArrivedListener != null)
                DataArrivedListener.Dispose();

            DataArrivedListener = new BackgroundWorker();
            DataArrivedListener.WorkerSupportsCancellation = true;
            DataArrivedListener.DoWork += new DoWorkEventHandler(DataArrivedListener_DoWork);
            DataArrivedListener.RunWorkerCompleted += new RunWorkerCompletedEventHandler(DataArrivedListener_RunWorkerCompleted);
            DataArrivedListener.RunWorkerAsync();
        }
        /// <summary>
        /// Changes the baud rate only on the existing port object, so a port that is already open
        /// may need to be reopened for the new rate to take effect.
        /// </summary>
        internal void SetCommunicationToLogger()
        {
            SerialMode = SerialModeEnum.Logger;
            if (SerialPortAsFile != null)
                SerialPortAsFile.BaudRate = 38400;
            WriteToLog("Communication mode was set to logger (38400 baud)");
        }
        public void SetCommunicationToCoordinator()
        {
            SerialMode = SerialModeEnum.Coordinator;
            if (SerialPortAsFile != null)
                SerialPortAsFile.BaudRate = 115200;
            WriteToLog("Communication mode was set to Coordinator (115200 baud)");
        }
        /// <summary>
        /// A non-null device is subscribed only if it differs from the current one, so the same
        /// device never gets OnDataReceived twice. Passing null unsubscribes the current device and
        /// leaves GSM mode.
        /// </summary>
        internal void SetGSMMode(TCPToComDevice TCPIPDevice)
        {
            if (TCPIPDevice != null)
            {
                if(this.TCPIPDevice != TCPIPDevice)
                {
                    this.TCPIPDevice = TCPIPDevice;
                    TCPIPDevice.OnDataReceived += new PortReadWriteDelegate(OnDataReceived);
                }
                return;
            }

            if (this.TCPIPDevice != null)
                this.TCPIPDevice.OnDataReceived -= new PortReadWriteDelegate(OnDataReceived);
            this.TCPIPDevice = TCPIPDevice;
        }
        /// <summary>
        /// Frames a command in place: it inserts a length byte that counts itself and the checksum,
        /// then appends the low byte of the sum of all bytes so far. Example: [0x11, 0x00] becomes
        /// [4, 17, 0, 21], since 4+17+0 is 21. Lists with fewer than two bytes are left unchanged.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        private void AddLengthAndCRC(List<Byte> ByteList)
        {
            if(ByteList.Count < 2)
                return;
            ByteList.Insert(0, (byte)(ByteList.Count + 2));
            Int64 Sum = 0;
            for (ushort i = 0; i < ByteList.Count; i++)
                Sum += ByteList[i];
            ByteList.Add((byte)(Sum));
        }
        /// <summary>
        /// The NACK and ACK senders all build a two-byte opcode and parameter, frame it with
        /// AddLengthAndCRC, and send it through WriteData, which adds the sync header.
        /// </summary>
        internal void SendNACKCheckSum()
        {
            List<Byte> ByteList = new List<Byte>();
            ByteList.Add(0x32);
            ByteList.Add(0x00);

            AddLengthAndCRC(ByteList);
            Boolean Returned = this.WriteData(ByteList);
        }
        internal void SendNACKOpCode()
        {
            List<Byte> ByteList = new List<Byte>();
            ByteList.Add(0x33);
            ByteList.Add(0x00);
            AddLengthAndCRC(ByteList);

            WriteData(ByteList);
        }
        internal void SendACKOpCode()
        {
            List<Byte> ByteList = new List<Byte>();
            ByteList.Add(0x31);
            ByteList.Add(0x00);
            AddLengthAndCRC(ByteList);
            Boolean Returned = this.WriteData(ByteList);
        }
        /// <summary>
        /// Writes each byte as a three-digit decimal number, for example 7 becomes "007". The
        /// result is logged only when debug messages are enabled.
        /// </summary>
        private void PrintSentCommandToBuffer(List<Byte> CommandByteList)
        {
            try
            {                
                if (!SettingsFile.BaseSettings.PrintDEBUGMessages)
                    return;
                string str = "";
                for (int i = 0; i < CommandByteList.Count; i++)
                    str += CommandByteList[i].ToString("D3") + " ";

                str = "Command Sent:" + str + "\r\n";
                WriteToLog(str);
            }
            catch (Exception ex)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                    MessageBox.Show("PrintSentCommandToBuffer error: " + ex.Message, SettingsFile.BaseSettings.ProductName);
            }
        }
        /// <summary>
        /// Raises InfoMessageEvent only when debug messages are enabled. If there is no subscriber
        /// the invocation throws, and the catch writes that exception's message to the console.
        /// </summary>
        internal void WriteToLog(string str)
        {
            try
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                    InfoMessageEvent(this, new InfoMessageEventArgs(str, false));
            }
            catch (Exception ex)
            {
                Console.Write(ex.Message);
            }
        }
        /// <summary>
        /// The direction flag selects the "Sent" or "Received" prefix. The line is shown in a log
        /// form that is created for the current port on first use.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        internal void WriteToCommunicationLog(Byte[] MessageByteArray, Boolean PC2Device)
        {
            try
            {
                string str;
                if (PC2Device)
                    str = "Port: " + CurrentPortName + ", Sent:    ";
                else
                    str = "Port: " + CurrentPortName + ", Received:";

                str += ByteArrayToHexString(MessageByteArray);
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    if (myLogFileForm == null)
                        myLogFileForm = new LogFileForm(CurrentPortName, false);
                    myLogFileForm.SetInfoText(str);
                }
            }
            catch (Exception ex)
            {
                Console.Write(ex.Message);
            }
        }
        /// <summary>
        /// In GSM mode the link is always reported as open. Otherwise the serial handle's state
        /// counts only while USBIsConnected is true.
        /// </summary>
        internal Boolean IsPortOpen()
        {
            if (GSMDeviceActive)
                return true;
            if (USBIsConnected)
                return SerialPortAsFile.IsOpen();

            return false;
        }
        /// <summary>
        /// Reports busy only when the name matches the port this instance last opened and that port
        /// is open.
        /// </summary>
        internal Boolean PortIsBusy(string PortName)
        {
            if (PortName == this.CurrentPortName)
                return IsPortOpen();

            return false;
        }
        /// <summary>
        /// Marks the link as lost, empties the ring buffer, reports DeviceWasNotFound and closes
        /// the port without dropping the port object. It then logs the disconnection and, when both
        /// lab settings are on, sends a disconnection email.
        /// </summary>
        public void USBWasDisconnected()
        {
            try
            {
                USBIsConnected = false;
                StartSerialBufferIndex = EndSerialBufferIndex = 0;
                WriteToLog("USB was disconnected");
                ConnectionStatus = AutoConnectStates.DeviceWasNotFound;
                ConnectionStatusEvent(this, new EventArgs());
                Close(false);

                // This default name is used only when no port object exists, which happens after
                // Close(true).
                string PortName = "COM-GSM";
                if(SerialPortAsFile != null)
                    PortName = SerialPortAsFile.PortName;

                SettingsFile.WriteToDisconnectionsLog("COM_DISCONNECT: " + PortName);
                if (SettingsFile.LabProcessDataFilesSaveEveryMinute)
                    if (SettingsFile.LabProcessDisconnectionEmails)
                        SettingsFile.BaseSettings.EmailSettings.SendEmail("reports@lab.example", "Disconnection!", "Logger Disconnected: " + PortName);
            }
            catch (Exception ex)
            {
                WriteToLog("USBWasDisconnected error: " + ex.Message);
            }
        }
        /// <summary>
        /// Acts only when the disconnect comes from the TCP device this instance is using, so
        /// another manager's device cannot close this link.
        /// </summary>
        public void USBWasDisconnected(TCPToComDevice TCPIPDevice)
        {
            try
            {
                if(this.TCPIPDevice == TCPIPDevice)
                {
                    SettingsFile.WriteToDisconnectionsLog("TCPIP_DISCONNECT");
                    USBWasDisconnected();
                }
            }
            catch (Exception ex)
            {
                WriteToLog("USBWasDisconnected error: " + ex.Message);
            }
        }
        /// <summary>
        /// Acts when the given name occurs anywhere within the current port name, found with
        /// IndexOf.
        /// </summary>
        internal void USBWasDisconnected(string PortName)
        {
            try
            {
                if (SerialPortAsFile.PortName != null)
                {
                    if (SerialPortAsFile.PortName.IndexOf(PortName) >= 0)
                    {
                        SettingsFile.WriteToDisconnectionsLog("USB_DISCONNECT: " + PortName);
                        USBWasDisconnected();
                    }
                }
            }
            catch (Exception ex)
            {
                WriteToLog("USBWasDisconnected error: " + ex.Message);
            }
        }

        /// <summary>
        /// Looks up a USB device by VID, PID and serial number under
        /// HKLM\SYSTEM\CurrentControlSet\Enum\USB. It tries "serial" first and then "serial&amp;0".
        /// It returns the integer parsed from LocationInformation after its first three characters,
        /// or -1 when the key is missing or the text is too short.
        /// </summary>
        private int GetPortNumXP2000Vista(int vid, int pid, string ser)
        {
            RegistryKey USB;
            string subkeystring, devlocstring;
            int portnum = -1;
            RegistryKey baseRegistryKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Enum", false);
            if (baseRegistryKey != null)
            {
                string ser2 = ser.Replace(' ', '_');
                // VID and PID are written as four uppercase hex digits, so vid 0x1234 and pid
                // 0x00AB give "USB\VID_1234&PID_00AB\" followed by the serial.
                string subkeystring1 = @"USB\VID_" + vid.ToString("X4") + "&" + "PID_" + pid.ToString("X4") + @"\" + ser;
                subkeystring = subkeystring1;
                USB = baseRegistryKey.OpenSubKey(subkeystring, false);
                if (USB == null)
                {
                    string subkeystring2 = @"USB\VID_" + vid.ToString("X4") + "&" + "PID_" + pid.ToString("X4") + @"\" + ser + "&0";
                    subkeystring = subkeystring2;
                    USB = baseRegistryKey.OpenSubKey(subkeystring, false);
                }
                if (USB != null)
                {
                    devlocstring = (string)USB.GetValue("LocationInformation");

                    if (devlocstring.Length > 3)
                        portnum = System.Convert.ToInt32(devlocstring.Substring(3));

                    USB.Close();
                }
                baseRegistryKey.Close();
            }
            return portnum;
        } 

        /// <summary>
        /// Polling loop run by the background worker. Each pass reads however many bytes the driver
        /// holds and hands them to OnDataReceived, then sleeps 10 ms. The stage variable records
        /// the last step reached so that the error log can show where an exception happened.
        /// </summary>
        private void DataArrivedListener_DoWork(object sender, DoWorkEventArgs e)
        {
            int stage = 0;
            WriteToLog("Enter serial port data monitor task.");
            // Cancellation is checked only here, so after CancelAsync the loop finishes its
            // current pass and at most one 10 ms sleep before it exits.
            while ((SerialPortAsFile != null) && (!DataArrivedListener.CancellationPending))
            {
                stage = 1;
                try
                {
                    stage = 2;
                    stage = 3;
                    DataArrivedListenerCounter++;
                    UInt32 BytesToRead = 0;
                    stage = 4;
                    BytesToRead = SerialPortAsFile.GetInBufferCount();
                    stage = 5;
                    if (BytesToRead > 0)
                    {
                        stage = 6;
                        Byte[] ReceivedByteArray = new Byte[BytesToRead];
                        stage = 7;
                        UInt32 NumberOfBytesRead = 0;
                        stage = 8;
                        bool bResult = SerialPortAsFile.Read(ReceivedByteArray, BytesToRead, out NumberOfBytesRead);
                        stage = 9;
                        // A short read is logged and its bytes are dropped instead of being
                        // parsed, so the ring buffer never receives a partial read.
                        if (NumberOfBytesRead == BytesToRead)
                        {
                            stage = 10;
                            OnDataReceived(ReceivedByteArray);
                            stage = 11;
                        }
                        else
                        {
                            stage = 12;
                            if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                                WriteToLog("Com port data may be lost - BytesToRead: " + BytesToRead.ToString() + " Not eqaul " + " NumberOfBytesRead=" + NumberOfBytesRead.ToString());
                        }
                        stage = 13;
                    }
                    stage = 14;
                    System.Threading.Thread.Sleep(DATA_POLLING_INTERVAL);
                    stage = 15;
                }
                catch (Exception ex)
                {
                    if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                        WriteToLog("DataArrivedListener_DoWork internal error in step:" + stage.ToString() + " " + ex.Message);
                    // An exception does not end the loop; the next pass polls again.
                    e.Result = false;
                }
            }
            if (SerialPortAsFile != null)
                WriteToLog("DataArrivedListener has exit, SerialPortAsFile != null.");
            if (!DataArrivedListener.CancellationPending)
                WriteToLog("DataArrivedListener has exit, DataArrivedListener.CancellationPending.");
            e.Result = true;
        }
        private void DataArrivedListener_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            string str = "DataArrivedListener_RunWorkerCompleted, Cancelled=" + e.Cancelled + " Result=" + e.Result + "\r\n";
            WriteToLog(str);
        }

        /// <summary>
        /// Timer-driven version of the polling read, guarded by inReadTimer so that ticks do not
        /// overlap. It reads every pending byte and passes it to OnDataReceived only if the whole
        /// count was read.
        /// </summary>
        private void RecvTimer_Tick(object stateInfo)
        {
            try
            {
                if (inReadTimer)
                    return;

                inReadTimer = true;

                UInt32 BytesToRead = 0;
                if (SerialPortAsFile != null)
                {
                    BytesToRead = SerialPortAsFile.GetInBufferCount();
                    if (BytesToRead > 0)
                    {
                        Byte[] ReceivedByteArray = new Byte[BytesToRead];
                        UInt32 NumberOfBytesRead = 0;
                        SerialPortAsFile.Read(ReceivedByteArray, BytesToRead, out NumberOfBytesRead);
                        if (NumberOfBytesRead == BytesToRead)
                        {
                            if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                                WriteToLog("Port has data to read - " + BytesToRead.ToString() + " bytes\r\n" + ByteArrayToHexString(ReceivedByteArray));
                            OnDataReceived(ReceivedByteArray);
                        }
                        else
                            WriteToLog("Com port data may be lost - BytesToRead: " + BytesToRead.ToString() + " Not eqaul " + " NumberOfBytesRead=" + NumberOfBytesRead.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                WriteToLog("RecvTimer_Tick error: " + ex.Message);
            }
            finally
            {
                inReadTimer = false;
            }
        }

        /// <summary>
        /// Resets the byte counters, marks the link as disconnected and closes the serial handle
        /// unless GSM is active. Passing true also drops the port object, which stops the polling
        /// worker.
        /// </summary>
        internal void Close(Boolean OnCloseApplication)
        {
            try
            {
                ReceivedByteCount = 0;
                SentByteCount = 0;
                USBIsConnected = false;
                if (!GSMDeviceActive)
                {
                    if (SerialPortAsFile.IsOpen())
                    {
                        Boolean CloseRetVal = SerialPortAsFile.Close();
                    }
                }
                if (OnCloseApplication)
                    SerialPortAsFile = null;

                // Saves any collected communication log each time the port is closed.
                if (myLogFileForm != null)
                    myLogFileForm.SaveLogArray(true);
            }
            catch (Exception ex)
            {
                WriteToLog(SettingsFile.BaseSettings.GetString("close error") + ex.Message);
            }
        }

        /// <summary>
        /// Cancels the polling worker only when it is busy. Cancellation is cooperative, so the
        /// worker's loop ends at its next check.
        /// </summary>
        internal void Dispose()
        {
            WriteToLog("Dispose worker thread.");
            if (DataArrivedListener != null)
                if (DataArrivedListener.IsBusy)
                {
                    WriteToLog("Cancel data read thread.");
                    DataArrivedListener.CancelAsync();
                    WriteToLog("Dispose all resources in data read thread.");
                    DataArrivedListener.Dispose();
                    WriteToLog("All data read thread resources were disposed.");
                }
            WriteToLog("Exit Dispose method.");
        }

        /// <summary>
        /// Returns false without writing when the link is not open. The log records the unframed
        /// bytes, and the sync header is then inserted at the front of the caller's own list.
        /// </summary>
        internal Boolean WriteData(List<Byte> ByteList)
        {
            try
            {
                if (!IsPortOpen())
                {
                    WriteToLog("Error writing data to port - port is closed.");
                    return false;
                }

                WriteToCommunicationLog(ByteList.ToArray(), true);

                ByteList.InsertRange(0, SyncHeaderByteArray);
                UInt32 BytesWritten = 0;

                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                    PrintSentCommandToBuffer(ByteList);

                if(GSMDeviceActive)
                {
                    if (TCPIPDevice.Write(ByteList.ToArray()))
                    {
                        // Only the GSM path adds to SentByteCount; serial writes are not counted.
                        SentByteCount += ByteList.Count;
                        if (GSMDeviceActive)
                            WriteToLog(GetCommunicationStatusString());
                        return true;
                    }

                    WriteToLog("WriteData: Error writing to GSM modem");
                    return false;
                }
                
                Boolean WriteSerialPortRetVal = SerialPortAsFile.WriteData(ByteList.ToArray(), (uint)ByteList.Count, out BytesWritten);

                // Success on the serial path means the driver reported writing every byte, header
                // included.
                if (BytesWritten != ByteList.Count)
                {
                    WriteToLog("Error writing data to port - BytesWritten Not Eqaul Count.");
                    return false;
                }
                return true;
            }
            catch(Exception ex)
            {
                if(SettingsFile.BaseSettings.PrintDEBUGMessages)
                    WriteToLog("SerialPortManager::WriteData internal Error.: " + ex.Message);
                return false;
            }
        }
        // this function dumps serial buffer, for debug perposes
        private string PrintBuffer()
        {
            string ByteArray = "";
            Int32 n = StartSerialBufferIndex;
            int i = 0;
            // Walks from the oldest unparsed byte to the write index, wrapping at
            // SerialBufferSize. For example, with Start 9998 and End 2 it prints four bytes.
            while (n != EndSerialBufferIndex)
            {
                    i++;
                    ByteArray += SerialBuffer[n].ToString("D3") + " ";
                    n = ((n + 1) % SerialBufferSize);

                    
            }
            ByteArray = "Buffer Start=" + StartSerialBufferIndex.ToString("D4") + ", End=" + EndSerialBufferIndex.ToString("D4") + ", count=" + i.ToString("D4") + "\r\n" + ByteArray;
            return ByteArray;
        }
        /// <summary>
        /// Logs a received payload only when debug messages are enabled.
        /// </summary>
        private void PrintReceivedByteArray(Byte[] ReceivedByteArray)
        {
            if (!SettingsFile.BaseSettings.PrintDEBUGMessages)
                return;
            string str = "Command Received: " + ByteArrayToHexString(ReceivedByteArray) + "\r\n";
            WriteToLog(str);
        }
        /// <summary>
        /// Formats each byte as a three-digit decimal followed by a space, for example 10 becomes
        /// "010 ".
        /// </summary>
        private string ByteArrayToHexString(Byte[] ReceivedByteArray)
        {
            string str = "";
            for (int i = 0; i < ReceivedByteArray.Length; i++)
                str += ReceivedByteArray[i].ToString("D3") + " ";

            return str;
        }
        #region Activation State
        /// <summary>
        /// Chooses the software record to validate: the CoolTrak record for CoolTrak, the DaqLink
        /// record for USB910 and USB920, and the DataNet record for everything else. If validation
        /// fails, it reports the scan as unsuccessful and calls FinishedScanningForDevices once
        /// with the DataNet record and once with the DaqLink record.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        private Boolean CheckRegistration(DeviceTypeEnum DetectedDeviceType)
        {
            SoftwareSpace.Software SWInfo;

            if (DetectedDeviceType == DeviceTypeEnum.CoolTrak)
                SWInfo = SettingsFile.DataNetAPISettings.CoolTrakSoftwareInfo;
            else
            {
                if ((DetectedDeviceType == DeviceTypeEnum.USB910) || (DetectedDeviceType == DeviceTypeEnum.USB920))
                    SWInfo = SettingsFile.DataNetAPISettings.DaqLinkSoftwareInfo;
                else
                    SWInfo = SettingsFile.DataNetAPISettings.DataNetSoftwareInfo;
            }

            Boolean Returned = DataNetBase.Validation.CheckRegistration(SWInfo);
            if (!Returned)
            {
                if (FinishedScanningComPortEvent != null)
                    FinishedScanningComPortEvent(false, CurrentPortName);
                if (FinishedScanningForDevices != null)
                {
                    FinishedScanningForDevices(SettingsFile.DataNetAPISettings.DataNetSoftwareInfo);
                    FinishedScanningForDevices(SettingsFile.DataNetAPISettings.DaqLinkSoftwareInfo);
                }
            }

            return Returned;
        }
        /// <summary>
        /// Uses the cached activation states. A module counts as activated when its state is OK or
        /// ActivationCodeWasNotSentToManufacturer, and CoolTrak also needs CoolTrakEnabled to be
        /// set.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        private Boolean IsModuleActivated(DeviceTypeEnum DetectedDeviceType)
        {
            if (DetectedDeviceType == DeviceTypeEnum.CoolTrak)
                return((SettingsFile.BaseSettings.CoolTrakEnabled) && ((this.CoolTrakActivationState == SoftwareSpace.Software.ValidationResult.ActivationCodeWasNotSentToManufacturer) ||
                                                                        (this.CoolTrakActivationState == SoftwareSpace.Software.ValidationResult.OK)));
            else
            {
                if ((DetectedDeviceType == DeviceTypeEnum.USB910) || (DetectedDeviceType == DeviceTypeEnum.USB920))
                    return ((this.DaqLinkActivationState == SoftwareSpace.Software.ValidationResult.ActivationCodeWasNotSentToManufacturer) ||
                                                                        (this.DaqLinkActivationState == SoftwareSpace.Software.ValidationResult.OK));
                else
                    return ((this.DataNetActivationState == SoftwareSpace.Software.ValidationResult.ActivationCodeWasNotSentToManufacturer) ||
                                                                        (this.DataNetActivationState == SoftwareSpace.Software.ValidationResult.OK));
            }
        }
        #endregion
        /// <summary>
        /// Adds received bytes to the ring buffer, then pulls out complete frames. A frame is the
        /// sync header, then a length byte L, then L-1 more bytes, the last of which is a checksum.
        /// Valid frames either complete auto-detection or go to DataReceivedEvent. Null or empty
        /// input is ignored.
        /// </summary>
        internal void OnDataReceived(Byte[] ReceivedByteArray)
        {
            try
            {
                if (ReceivedByteArray != null)
                {
                    if (ReceivedByteArray.Length > 0)
                    {
                        // Only GSM traffic is counted in ReceivedByteCount.
                        if(GSMDeviceActive)
                        {
                            ReceivedByteCount += ReceivedByteArray.Length;
                            WriteToLog(GetCommunicationStatusString());
                        }

                        // Copies byte by byte and stops early when the next write would reach the
                        // read index.
                        for (Int32 i = 0; i < ReceivedByteArray.Length; i++)
                        {
                            SerialBuffer[EndSerialBufferIndex] = ReceivedByteArray[i];
                            if (EndSerialBufferIndex + 1 == StartSerialBufferIndex) // buffer full
                                break;
                            EndSerialBufferIndex = ((EndSerialBufferIndex + 1) % SerialBufferSize);
                        }

                        // Parses frames until the buffer is empty, a frame is incomplete, or a
                        // branch returns.
                        while (StartSerialBufferIndex != EndSerialBufferIndex)
                        {
                            // At least seven buffered bytes are needed before a frame is examined.
                            // With wrap-around the count is SerialBufferSize - Start + End, so
                            // Start 9998 and End 3 give 5 bytes, and the loop waits.
                            if ((StartSerialBufferIndex < EndSerialBufferIndex && ((Int32)EndSerialBufferIndex - (Int32)StartSerialBufferIndex) < 7)
                                || (EndSerialBufferIndex < StartSerialBufferIndex && SerialBufferSize - StartSerialBufferIndex + EndSerialBufferIndex < 7))
                                // no command yet
                                break;
                            else
                            {
                                // check sync header
                                if ((SerialBuffer[StartSerialBufferIndex] != SyncHeaderByteArray[0]) ||
                                    (SerialBuffer[(StartSerialBufferIndex + 1) % SerialBufferSize] != SyncHeaderByteArray[1]) ||
                                    (SerialBuffer[(StartSerialBufferIndex + 2) % SerialBufferSize] != SyncHeaderByteArray[2]) ||
                                    (SerialBuffer[(StartSerialBufferIndex + 3) % SerialBufferSize] != SyncHeaderByteArray[3]))
                                {
                                    // On a header mismatch it logs the four bytes found and moves
                                    // forward by only one byte, so a real header that starts one
                                    // byte later is still found.
                                    WriteToLog("Sync Header is Wrong "
                                            + SerialBuffer[StartSerialBufferIndex].ToString("D3") + " "
                                            + SerialBuffer[(StartSerialBufferIndex + 1) % SerialBufferSize].ToString("D3") + " "
                                            + SerialBuffer[(StartSerialBufferIndex + 2) % SerialBufferSize].ToString("D3") + " "
                                            + SerialBuffer[(StartSerialBufferIndex + 3) % SerialBufferSize].ToString("D3") + " ");
                                    StartSerialBufferIndex = (StartSerialBufferIndex + 1) % SerialBufferSize; // skip to next place
                                }
                                else // sync header is ok
                                {
                                    // The length byte counts itself through the checksum, so a
                                    // frame occupies Length + 4 bytes in the buffer.
                                    Byte Length = SerialBuffer[(StartSerialBufferIndex + 4) % SerialBufferSize];
                                    Int64 Sum = 0;
                                    Boolean CheckSumIsOK = false;
                                    // A length outside 1 to 95 skips the four header bytes and
                                    // returns. Any further buffered bytes wait until the next
                                    // call.
                                    if ((Length < 1) || (Length > 95))
                                    {
                                        WriteToLog("Length is wrong : " + Length.ToString());
                                        StartSerialBufferIndex = (StartSerialBufferIndex + 4) % SerialBufferSize; // skip to next place
                                        return;
                                    }
                                    // Checks that the whole frame has arrived. Example: Start
                                    // 9996, End 4 and Length 4 give 10000-9996+4 = 8 bytes
                                    // available, which is at least 8, so the frame is read while
                                    // the indices wrap.
                                    if ((((StartSerialBufferIndex < EndSerialBufferIndex) && ((EndSerialBufferIndex - StartSerialBufferIndex) >= Length + 4))
                                        || ((EndSerialBufferIndex < StartSerialBufferIndex) && ((SerialBufferSize - StartSerialBufferIndex + EndSerialBufferIndex) >= Length + 4))) == true)
                                    {
                                        // A full message is in the buffer
                                        StartSerialBufferIndex = (StartSerialBufferIndex + 4) % SerialBufferSize; // skip sync header
                                        DataReceived = new Byte[Length];
                                        for (Byte p = 0; p < Length; p++)
                                        {
                                            DataReceived[p] = SerialBuffer[StartSerialBufferIndex];
                                            Sum += DataReceived[p];
                                            StartSerialBufferIndex = (StartSerialBufferIndex + 1) % SerialBufferSize;
                                        }

                                        // The checksum is the low byte of the sum of every earlier
                                        // payload byte. For [4, 17, 0, 21] the sum is 42, and 42
                                        // minus 21 gives 21, which matches the last byte.
                                        if (((Sum - DataReceived[Length - 1]) % 256) == DataReceived[Length - 1]) // CRC Is OK
                                        {
                                            CheckSumIsOK = true;
                                            // Frames are treated as identify replies only while a
                                            // scan is running: ConnectToNextPort, WaitForReply, or
                                            // DeviceWasNotFound with GSM active. In any other
                                            // state the payload goes straight to
                                            // DataReceivedEvent.
                                            if (!((AutoConnectState == AutoConnectStates.DeviceWasFound) ||
                                                    ((AutoConnectState == AutoConnectStates.DeviceWasNotFound) &&
                                                    (!GSMDeviceActive))))
                                            {
                                                PrintReceivedByteArray(DataReceived);
                                                // An identify reply must be at least 11 bytes so
                                                // that the device type at index 10 can be read.
                                                // Shorter frames are dropped.
                                                if (Length < 11)
                                                {
                                                    WriteToLog("Wrong data length " + Length.ToString() + " less than 11");
                                                    continue;
                                                }
                                                // A direct serial link in Logger mode uses the first
                                                // rule set. A GSM link in Logger mode falls through
                                                // to the Coordinator rules below.
                                                if (SerialMode == SerialModeEnum.Logger)
                                                {
                                                    if (!GSMDeviceActive)
                                                    {
                                                        // Accepts opcode 0x21 with any device type, or
                                                        // opcode 0x2b when byte 10 is ZigBeeCoordinator or
                                                        // SubstituteReceiver. Any other frame is skipped.
                                                        if ((DataReceived[1] != 0x21) && ((DataReceived[1] != 0x2b) ||
                                                               ((DataReceived[10] != (byte)DeviceTypeEnum.ZigBeeCoordinator) && (DataReceived[10] != (byte)DeviceTypeEnum.SubstituteReceiver))))
                                                            continue;
                                                        // we got identify message
                                                        DetectedDeviceType = (DeviceTypeEnum)DataReceived[10];

                                                        // If the module is activated, the scan state becomes
                                                        // DeviceWasFound, and the next timer tick completes
                                                        // the connection.
                                                        if (IsModuleActivated(DetectedDeviceType))
                                                        {
                                                            AutoConnectState = AutoConnectStates.DeviceWasFound;
                                                            DataReceivedEvent(this, new DataReceivedEventArgs(DataReceived));
                                                            continue;
                                                        }
                                                        else
                                                        {
                                                            // If the module is not activated, it acknowledges
                                                            // the reply, says goodbye, stops detection and
                                                            // closes the port. Only if registration then
                                                            // succeeds does it rescan all ports. The return
                                                            // leaves the rest of the buffer unparsed.
                                                            SendACKOpCode();
                                                            SendPCByeByeMSG();
                                                            CancelAutoDetectTimer();
                                                            if (CheckRegistration(DetectedDeviceType))
                                                                AutoDetectConnectedDevice(null);
                                                            return;
                                                        }
                                                    }
                                                }
                                                // coordinator mode, or logger mode over GSM
                                                {
                                                    // Accepts opcode 0x2b only when byte 10 is one of
                                                    // the listed device-type values.
                                                    if ((DataReceived[1] != 0x2b) || ((DataReceived[10] != 0x01) && (DataReceived[10] != 0x02) &&
                                                            (DataReceived[10] != 0x03) && (DataReceived[10] != 0x04) && (DataReceived[10] != 0x0b) && (DataReceived[10] != 0x0c) && (DataReceived[10] != 0x00)))
                                                        continue;

                                                    // When a twelfth byte exists and its low four bits
                                                    // equal 7, the device is treated as CoolTrak,
                                                    // whatever byte 10 says.
                                                    if ((Length > 11) && ((DataReceived[11] & 0x0F) == 0x07))
                                                        DetectedDeviceType = DeviceTypeEnum.CoolTrak;
                                                    else
                                                        DetectedDeviceType = (DeviceTypeEnum)DataReceived[10];

                                                    // we got identify message
                                                    if (IsModuleActivated(DetectedDeviceType))
                                                    {
                                                        AutoConnectState = AutoConnectStates.DeviceWasFound;
                                                        DataReceivedEvent(this, new DataReceivedEventArgs(DataReceived));
                                                        continue;
                                                    }
                                                    else
                                                    {
                                                        // Stops the timer before sending the ACK and the
                                                        // goodbye. If registration succeeds, it rescans all
                                                        // ports.
                                                        CancelAutoDetectTimer();
                                                        SendACKOpCode();
                                                        SendPCByeByeMSG();
                                                        if (CheckRegistration(DetectedDeviceType))
                                                            AutoDetectConnectedDevice(null);
                                                        return;
                                                    }
                                                }
                                            }
                                            else
                                                DataReceivedEvent(this, new DataReceivedEventArgs(DataReceived));

                                            // Only payloads passed to DataReceivedEvent outside
                                            // auto-detection reach this log. Accepted identify
                                            // replies continue past it, and rejected frames skip
                                            // it as well.
                                            WriteToCommunicationLog(DataReceived, false);
                                        }
                                        else
                                        {
                                            if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                                            {
                                                // The computed and received checksums are printed in
                                                // hex only when debug messages are enabled.
                                                Byte nCalcCrc = (Byte)((Sum - DataReceived[Length - 1]) % 256);
                                                Byte nByteCrc = DataReceived[Length - 1];
                                                WriteToLog("CRC Is Wrong");
                                                WriteToLog("Calc CRC " + nCalcCrc.ToString("x2") + "\r\n");
                                                WriteToLog("Recv CRC " + nByteCrc.ToString("x2") + "\r\n");
                                            }
                                            // On a checksum failure every buffered byte is
                                            // discarded and a checksum NACK is sent to the device.
                                            Array.Clear(SerialBuffer, 0, EndSerialBufferIndex);
                                            StartSerialBufferIndex = EndSerialBufferIndex = 0;
                                            SendNACKCheckSum();
                                        }
                                    }
                                    else // not enough chars, will wait for next Rx
                                    {
                                        // The header and length are left in place, so the next
                                        // call with more data parses this frame again from the
                                        // start.
                                        WriteToLog("Not ENough data, wait for next data");
                                        break;
                                    }
                                }
                            } // end of else
                        } // end of while

                        // Once the buffer is empty, both indices go back to zero so that new data
                        // starts at the front.
                        if (StartSerialBufferIndex == EndSerialBufferIndex)
                        {
                            Array.Clear(SerialBuffer, 0, EndSerialBufferIndex);
                            StartSerialBufferIndex = EndSerialBufferIndex = 0;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                WriteToLog("Serial port data parsing error: " + ex.Message + "\r\n");
            }
        }

        /// <summary>
        /// T-Counter is the sum of both counts, for example 120 received and 40 sent gives 160.
        /// </summary>
        internal string GetCommunicationStatusString()
        {
            string ReturnStr = "Byte Receive: " + ReceivedByteCount.ToString() + ", Send: " + SentByteCount.ToString() + ", T-Counter: " + (ReceivedByteCount + SentByteCount).ToString() + "\r\n";
            return ReturnStr;
        }
        internal void ClearCommunicationCounters()
        {
            ReceivedByteCount = 0;
            SentByteCount = 0;
        }
        /// <summary>
        /// Stops auto-detection and leaves the link disconnected and closed. DeviceWasNotFound is
        /// reported to subscribers.
        /// </summary>
        internal void CancelAutoDetectTimer()
        {
            this.EnableAutoDetectTimer(false);
            this.ConnectionStatus = AutoConnectStates.DeviceWasNotFound;
            ConnectionStatusEvent(this, new EventArgs());
            USBIsConnected = false;
            Close(false);

        }
        /// <summary>
        /// Enabling captures the activation states and starts a timer that fires at once and then
        /// every 150 ms, or every 3000 ms over GSM. Callers enable only when AutoDetectTimer is
        /// null, so there is never a second timer.
        /// </summary>
        private void EnableAutoDetectTimer(Boolean Enable)
        {
            try
            {
                if (Enable)
                {
                    DaqLinkActivationState = SettingsFile.DataNetAPISettings.DaqLinkSoftwareInfo.ActivationState;
                    DataNetActivationState = SettingsFile.DataNetAPISettings.DataNetSoftwareInfo.ActivationState;
                    if (SettingsFile.BaseSettings.CoolTrakEnabled)
                        CoolTrakActivationState = SettingsFile.DataNetAPISettings.CoolTrakSoftwareInfo.ActivationState;

                    Int32 sleepTime = GSMDeviceActive ? 3000 : 150;
                    AutoDetectTimer = new System.Threading.Timer(new TimerCallback(AutoDetectTimerProcess), null, 0, sleepTime);
                }
                else if (AutoDetectTimer != null)
                {
                    // Moves the next firing 100000 ms away before disposing the timer. A callback
                    // that is already running still finishes.
                    AutoDetectTimer.Change(100000, 100000);
                    AutoDetectTimer.Dispose();
                    AutoDetectTimer = null;
                }
            }
            catch (Exception ex)
            {
                WriteToLog("EnableAutoDetectTimer error: " + ex.Message + "\r\n" + ex.StackTrace);
            }

        }
        /// <summary>
        /// One step of the scan state machine, run on each timer tick. The infunc guard skips a
        /// tick that overlaps the previous one, and it is cleared on both the normal path and the
        /// exception path.
        /// </summary>
        internal void AutoDetectTimerProcess(Object stateInfo)
        {
            if (infunc)
                return;
            Int32 stage = 0;
            try
            {
                infunc = true;
                switch (this.AutoConnectState)
                {
                    case AutoConnectStates.ConnectToNextPort:
                        WriteToLog("ConnectState.ConnectToNextPort");
                        // When the index passes the end of the list, the scan state becomes
                        // DeviceWasNotFound, and the next tick decides whether to rescan.
                        if (PortIndex < this.AvailablePorts.Length)
                        {
                            Boolean Connected = ConnectToPort();
                        }
                        else
                            this.AutoConnectState = AutoConnectStates.DeviceWasNotFound;
                        break;

                    case AutoConnectStates.DeviceWasNotFound:
                        WriteToLog("ConnectState.DeviceWasNotFound");
                        // Retries counts scan passes. Starting from 4, this branch rescans while
                        // the count falls to 3, 2 and 1, and stops when it reaches 0.
                        Retries--;
                        if(Retries > 0)
                        {
                            WriteToLog("Try to connect. Try " + Retries.ToString() + " times more...");
                            // Each rescan switches to the other baud rate.
                            // AutoDetectConnectedDevice(null) enumerates the ports again and
                            // reuses the running timer, so Retries is not reset.
                            if (SerialMode == SerialModeEnum.Logger)
                                SetCommunicationToCoordinator();
                            else
                                SetCommunicationToLogger();
                            AutoDetectConnectedDevice(null);
                        }
                        else
                        {
                            WriteToLog( "\r\nFinished Scanning Serial Ports.\r\n");
                            WriteToLog("Cancel auto detect timer");
                            stage = 6;
                            // When retries run out, it stops detection, ends any GSM session with
                            // a failure flag and reports that no device was found.
                            this.CancelAutoDetectTimer();
                            stage = 7;
                            stage = 10;
                            if(GSMDeviceActive)
                                this.TCPIPDevice.OnSessionEnded(false);

                            if (FinishedScanningComPortEvent != null)
                                FinishedScanningComPortEvent(false, this.CurrentPortName);
                            stage = 11;
                        }
                        break;

                    case AutoConnectStates.WaitForReply:
                        {
                            WriteToLog("ConnectState.WaitForReply");
                            // Traced for a serial port: ticks 1 to 3 send hello, tick 4 closes the
                            // port, tick 5 switches the baud rate and reopens, ticks 6 to 8 send
                            // hello again, and tick 9 moves to the next port.
                            AutoConnectCounter++;
                            stage = 12;
                            if (AutoConnectCounter > 8)
                            {
                                SearchInNextPort();
                            }
                            else
                            {
                                if (!GSMDeviceActive)
                                {
                                    // Over GSM these close and reopen steps are skipped, so every
                                    // tick up to the eighth sends a hello.
                                    if (AutoConnectCounter == 4)
                                    {
                                        WriteToLog("No reply, close and open serial port");
                                        if (IsPortOpen())
                                        {
                                            Boolean ret = SerialPortAsFile.Close();
                                        }
                                        break;
                                    }
                                    else if (AutoConnectCounter > 3)
                                    {
                                        // Reopens only if the port is still closed. Once it
                                        // reopens, later ticks skip this branch and fall through
                                        // to send hello.
                                        if (!IsPortOpen())
                                        {
                                            // try different baudrate
                                            if (SerialMode == SerialModeEnum.Logger)
                                                SetCommunicationToCoordinator();
                                            else
                                                SetCommunicationToLogger();

                                            try
                                            {
                                                WriteToLog("Trying to re-open port...");
                                                Boolean retopen = SerialPortAsFile.Open();
                                            }
                                            catch (Exception ex)
                                            {
                                                WriteToLog("Error trying to re-open port: " + ex.Message);
                                            }
                                            break;
                                        }
                                    }
                                }
                                stage = 13;
                                // In GSM mode IsPortOpen always returns true, so the hello is
                                // always sent.
                                if (IsPortOpen())
                                    this.SendPCHelloMSG();
                                stage = 14;
                                WriteToLog("AutoConnectCounter=" + AutoConnectCounter.ToString() + "\r\n");
                                stage = 15;

                            }

                            stage = 16;
                            break;
                        }

                    case AutoConnectStates.DeviceWasFound:
                        {
                            WriteToLog("ConnectState.DeviceWasFound");

                            stage = 17;

                            // The AutoDetectTimer check makes this branch run once: disabling the
                            // timer sets the field to null, so a later tick in the same state does
                            // nothing.
                            if (this.AutoDetectTimer != null)
                            {
                                stage = 18;
                                // Saves this port so that the next scan tries it first.
                                if (SettingsFile.DataNetAPISettings.LastPortName != this.SerialPortAsFile.PortName)
                                {
                                    SettingsFile.DataNetAPISettings.LastPortName = this.SerialPortAsFile.PortName;
                                    stage = 19;
                                }

                                stage = 20;
                                EnableAutoDetectTimer(false);

                                stage = 25;
                                this.ConnectionStatus = AutoConnectStates.DeviceWasFound;

                                stage = 26;
                                ConnectionStatusEvent(this, new EventArgs());
                                stage = 27;
                                USBIsConnected = true;
                                stage = 28;

                                if (FinishedScanningComPortEvent != null)
                                    FinishedScanningComPortEvent(true, this.CurrentPortName);
                                stage = 29;

                            }
                            break;
                        }
                }
                WriteToLog("\r\n");
                infunc = false;
            }
            catch (Exception ex)
            {
                String str = "AutoDetectTimerProcess internal error in step:" + stage.ToString() + "\r\n" + ex.Message + "\r\n";
                WriteToLog(str);
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                    MessageBox.Show("AutoDetectTimerProcess internal error in step:" + stage.ToString() + "\r\n" + ex.Message, SettingsFile.BaseSettings.ProductName);
                infunc = false;
            }
        }
        /// <summary>
        /// If the saved last port was just tried, the flag is cleared and PortIndex stays the same,
        /// so index 0 is tried next. Otherwise the index moves forward. With ports [COM1, COM3] and
        /// COM3 saved, the order is COM3, COM1, COM3.
        /// </summary>
        internal void SearchInNextPort()
        {
            if (this.ConnectToLastPort)
                this.ConnectToLastPort = false;
            else
                PortIndex++;
            AutoConnectState = AutoConnectStates.ConnectToNextPort;
            this.AutoConnectCounter = 0;
            WriteToLog( "Move to next Port\r\nPortIndex=" + PortIndex.ToString() + " AvailablePorts.Length=" + AvailablePorts.Length.ToString() + "\r\n");
        }
        /// <summary>
        /// For serial links it closes any previous port, empties the ring buffer and opens the
        /// chosen port. On success the scan state becomes WaitForReply; on failure or an exception
        /// it moves to the next port. Over GSM it goes straight to WaitForReply.
        /// </summary>
        private Boolean ConnectToPort()
        {
            string PortName;
            try
            {
                this.ReceivedByteCount = 0;
                this.SentByteCount = 0;
                if (!GSMDeviceActive)
                {
                    Close(false);
                    USBIsConnected = true;
                    StartSerialBufferIndex = EndSerialBufferIndex = 0;
                    // The saved last port takes priority over the port list while
                    // ConnectToLastPort is set.
                    if (this.ConnectToLastPort)
                        PortName = SettingsFile.DataNetAPISettings.LastPortName;
                    else
                        PortName = AvailablePorts[PortIndex];
                    // A port flagged by the GSM hook is skipped by advancing the index. The next
                    // tick tries the next port.
                    if(IsGSMCOMPort != null)
                    {
                        if (IsGSMCOMPort(PortName))
                        {
                            WriteToLog(PortName + " is configured as a GSM port - skip");
                            PortIndex++;
                            AutoConnectState = AutoConnectStates.ConnectToNextPort;
                            return false;
                        }
                    }
                    WriteToLog("Try to open port: " + PortName + " opened");
                    CurrentPortName = PortName;
                    // The result of Open is not used; success is judged by IsPortOpen afterwards.
                    Boolean Open = SerialPortAsFile.Open(PortName);
                    if (IsPortOpen())
                        WriteToLog(PortName + " opened");
                    else
                    {
                        WriteToLog(PortName + " failed to open, got error: " + SerialPortAsFile.Fault);
                        this.SearchInNextPort();
                        return false;
                    }
                }
                AutoConnectState = AutoConnectStates.WaitForReply;
            }
            catch
            {
                // Any exception, such as an index past the end of the port list, moves the scan to
                // the next port.
                SearchInNextPort();
                return false;
            }
            return true;
        }
        /// <summary>
        /// The hello is framed by AddLengthAndCRC, and in WaitForReply it is resent each tick until
        /// a reply is accepted.
        /// </summary>
        internal void SendPCHelloMSG()
        {
            List<Byte> ByteList = new List<Byte>();
            ByteList.Add(0x11);
            ByteList.Add(0x00);

            AddLengthAndCRC(ByteList);
            Boolean WriteRetVal = this.WriteData(ByteList);
        }
        /// <summary>
        /// These four bytes are already a complete frame: a length of 4 and a checksum of 4+21+0 =
        /// 25, which is 0x19. So they go to WriteData without AddLengthAndCRC.
        /// </summary>
        internal void SendPCByeByeMSG()
        {
            List<Byte> ByteList = new List<Byte>();
            ByteList.Add(0x04);
            ByteList.Add(0x15);
            ByteList.Add(0x00);
            ByteList.Add(0x19);

            WriteData(ByteList);
        }
        /// <summary>
        /// Tries only the current port, with one scan pass.
        /// </summary>
        public void TryToReconnect()
        {
            AutoDetectConnectedDevice(this.SerialPortAsFile.PortName, 1);
        }
        /// <summary>
        /// A retry count of -1 keeps whatever Retries already holds when a single port is given.
        /// </summary>
        internal void AutoDetectConnectedDevice(string PortName)
        {
            AutoDetectConnectedDevice(PortName, -1);
        }
        /// <summary>
        /// Starts or restarts a scan. A null PortName scans every COM port with MaxNumberOfRetries
        /// passes; a name scans only that port. If the timer is already running, only the port list
        /// and scan state are replaced, and the running timer picks them up on its next tick.
        /// </summary>
        internal void AutoDetectConnectedDevice(string PortName, Int32 NumberOfRetries)
        {
            try
            {
                // When DataNet is disabled in settings, it reports an unsuccessful scan without
                // touching any port.
                if(DataNetBase.Settings.SettingsFile.DisableDataNet)
                {
                    if (this.FinishedScanningComPortEvent != null)
                        FinishedScanningComPortEvent(false, this.CurrentPortName);
                    return;
                }
                if (PortName == null)
                    this.AvailablePorts = AuxiliaryLibrary.COMPortInfo.GetCOMPortsInfo().Cast<COMPortInfo>().Select(comportinfo => comportinfo.Name).ToArray<string>();
                else
                {
                    // A named port that is already open and connected needs no new scan.
                    if(this.IsPortOpen())
                    {
                        if(this.ConnectionStatus == AutoConnectStates.DeviceWasFound)
                            return;
                    }
                    this.AvailablePorts = new string[1];
                    this.AvailablePorts[0] = PortName;
                }
                PortIndex = 0;

                // An empty port list ends the scan at once with a DeviceWasNotFound report.
                if (this.AvailablePorts.Length < 1)
                {
                    WriteToLog(SettingsFile.BaseSettings.GetString("This computer does not have COM port"));
                    this.ConnectionStatus = AutoConnectStates.DeviceWasNotFound;
                    ConnectionStatusEvent(this, new EventArgs());
                    USBIsConnected = false;

                    if (this.FinishedScanningComPortEvent != null)
                        FinishedScanningComPortEvent(false, this.CurrentPortName);

                    return;
                }
                AutoConnectState = AutoConnectStates.ConnectToNextPort;
                this.AutoConnectCounter = 0;
                // Retry counts and the last-port preference are set only when a new timer is
                // started, so a rescan started from inside the timer keeps both.
                if (AutoDetectTimer == null)
                {
                    // Puts the saved port first only if it is in the list being scanned.
                    this.ConnectToLastPort = Array.IndexOf(AvailablePorts, SettingsFile.DataNetAPISettings.LastPortName) >= 0;

                    if (PortName == null)
                        this.Retries = MaxNumberOfRetries;
                    else if (NumberOfRetries > 0)
                        this.Retries = NumberOfRetries;

                    EnableAutoDetectTimer(true);
                }
            }
            catch (Exception ex)
            {
                WriteToLog("AutoDetectConnectedDevice error: " + ex.Message + "\r\n");
            }
        }
        internal delegate void InfoMessageEventHandler(object sender, InfoMessageEventArgs e);
        internal delegate void DataReceivedEventHandler(object sender, DataReceivedEventArgs e);
        internal delegate void ConnectionStatusEventHandler(object sender, EventArgs e);
        /// <summary>
        /// Gives whether a device was found and the name of the port scanned last.
        /// </summary>
        internal delegate void FinishedScanningComPortEventHandler(Boolean DataNetDeviceFound, string SearchedPortName);

    }
}
