/*
 * Connects a device, identified by its serial number, to a TCP server on behalf of a virtual COM
 * port, and relays bytes between the socket and the port's owner. Three BackgroundWorkers take
 * turns on one shared socket. ConnectionWorker opens the socket to one of the parent list's
 * addresses and sends the HELLO line. ListenerWorker reads the server's three-digit reply code,
 * and on a Connected reply PipeWorker receives data and raises OnDataReceived until the link
 * drops. The flags Connecting, Connected, Canceling and Ready drive the Status text sent through
 * OnStatusChangedHandler, and drop handling reconnects while KeepConnectionAlive is set.
 * InitializeDelegates must run before any worker is used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ComponentModel;
using System.Net;
using System.Net.Sockets;
using System.IO.Pipes;
using System.Threading;
using System.Windows.Forms;
using AuxiliaryLibrary;

namespace DataNetBase.Communication
{
    /// <summary>
    /// Only SerialNumber is written and read back by the serialization members, so after
    /// deserialization the parent list, callbacks and workers must be set again through
    /// InitializeDelegates.
    /// </summary>
    [Serializable]
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class TCPToComDevice:System.Runtime.Serialization.ISerializable, System.Runtime.Serialization.IDeserializationCallback
    {
        /// <summary>
        /// Number of extra connection rounds after the first failed one; with 5, up to six rounds
        /// over all addresses are made, with a 5 second pause between rounds.
        /// </summary>
        const int RETRIES_CONST = 5;
        /// <summary>
        /// Consecutive zero-byte receives allowed while waiting for the server reply; reaching this
        /// count leaves the reply as Error.
        /// </summary>
        const int MAXIMUM_NUMBER_OF_EMPTY_PACKETS = 25;

        #region Declarations

        public const int MaximumContacts = 2;
        /// <summary>
        /// Single socket shared by all three workers; ConnectionWorker replaces it on every
        /// connection round and Close closes it.
        /// </summary>
        protected Socket server = null;
        protected BackgroundWorker ConnectionWorker;

        protected BackgroundWorker ListenerWorker;
  
  
        protected  BackgroundWorker PipeWorker;
        
        /// <summary>
        /// Callbacks from the owner; the first three must be non-null before InitializeWorkers will
        /// build the workers, while the status handler is optional.
        /// </summary>
        protected VirtualPortConnectionDelegate VirtualPortConnected = null;
        protected VirtualPortConnectionDelegate VirtualPortDisconnected = null;
        protected SessionEndedDelegate SessionEnded = null;
        protected OnStatusChangedDelegate OnStatusChangedHandler = null;


        #endregion

        #region Constructors


        /// <summary>
        /// Stores the port and serial before wiring the callbacks, so the closing OnStatusChanged
        /// call reports the right serial.
        /// </summary>
        internal TCPToComDevice(TCPDeviceList ParentList, int AllocatedComPort, string SerialNumber, VirtualPortConnectionDelegate VPConnected,
            VirtualPortConnectionDelegate VPDisconnected, SessionEndedDelegate OnSessionEnded, OnStatusChangedDelegate OnStatusChangedHandler, DataNetBase.Settings.InfoMessageEventHandler InfoMessage)
        {
            this.AllocatedComPort = AllocatedComPort;

            this.SerialNumber = SerialNumber;

            InitializeDelegates(ParentList,VPConnected,VPDisconnected,OnStatusChangedHandler,OnSessionEnded, InfoMessage);
            OnStatusChanged();
        }

        /// <summary>
        /// Restores only the serial number; the object has no parent list, callbacks or workers
        /// until InitializeDelegates is called.
        /// </summary>
        public TCPToComDevice(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext ctxt)
        {
            try
            {
                this.SerialNumber = (string)info.GetValue("SerialNumber", typeof(string));
            }
            catch (Exception er)
            {
                WriteToLog("TCPToComDevice - Constructor (Deserializing) = " + er.Message);
            }
        }


        #endregion

        #region Events

        /// <summary>
        /// Raised by PipeWorker with a new array holding exactly the bytes of one receive, at most
        /// 1024.
        /// </summary>
        public event PortReadWriteDelegate OnDataReceived;
        #endregion

        #region Properties

        public DataNetBase.Devices.GenericDevice DeviceInfo 
        { 
            get
            {
                return _DeviceInfo;
            }
            set
            {
                _DeviceInfo = value;

                // Hooks drop handling to the device's offline notification, so an offline report
                // closes this link and may reconnect it.
                _DeviceInfo.OnDeviceOfflineStateChange += new DataNetBase.Devices.OnDeviceOfflineStateChangeDelegate(OnDeviceOffline);
            }
        }
        /// <summary>
        /// Obtiene el estado de la conexión
        /// </summary>
        /// <value></value>
        /// <remarks></remarks>
        internal string Status
        {
            get
            {
                // Reading the status clears Canceling, so the cancelled text is reported once;
                // clearing it through the setter raises a nested status notification.
                if (this.Canceling == true)
                {
                    this.Canceling = false;
                    return DataNetBase.Settings.SettingsFile.BaseSettings.GetString("strCancelled");
                }

                // While connecting, the last server reply picks the text: Waiting gives the
                // waiting text, Reconnect the reconnecting-soon text, any other value the
                // connecting text.
                if (this.Connecting == true)
                {
                    switch (this.ServerResponse)
                    {
                        case ServerResponseEnum.Waiting:
                            return DataNetBase.Settings.SettingsFile.BaseSettings.GetString("strWaiting");
                        case ServerResponseEnum.Reconnect:
                            return DataNetBase.Settings.SettingsFile.BaseSettings.GetString("strReconnectingSoon");
                        default:
                            return DataNetBase.Settings.SettingsFile.BaseSettings.GetString("strConnecting");
                    }
                }
                if (this.Connected == true)
                {
                    return DataNetBase.Settings.SettingsFile.BaseSettings.GetString("strConnected");
                }
                else
                {
                    return DataNetBase.Settings.SettingsFile.BaseSettings.GetString("strDisconnected");
                }
            }
        }

        /// <summary>
        /// Set true each time TryToReconnect starts an attempt; OnConnectionDropped reconnects only
        /// while it is true, and Close(true) or an unverified parent list clears it.
        /// </summary>
        public bool KeepConnectionAlive
        {
            get;
            protected set;            
        }
        

        

        /// <summary>
        /// Obtiene o establece la variable que indica si la conexión esta lista para comunicar datos. (ABIERTA)
        /// </summary>
        /// <value></value>
        /// <remarks></remarks>
        internal bool Ready
        {
            // Set by InitializePort once the virtual port callback succeeds and cleared on drop;
            // PipeWorker reads the socket only while it is true and otherwise polls once a second.
            get { return _Ready; }
            set { _Ready = value; }

        }

        

        /// <summary>
        /// Obtiene el nro de puerto COM que está actualmente asignado a este dispositivo.
        /// </summary>
        public int AllocatedComPort
        {
            get
            {
                return this._AllocatedComPort;
            }
            set
            {
                this._AllocatedComPort = value;
            }
        }

        /// <summary>
        /// Port, Address, IPs, SoftwareVersion and Valid all read the parent list, so they fail
        /// with a null reference until InitializeDelegates has set it.
        /// </summary>
        public uint Port
        {
            get
            {
                return this.ParentList.Port;
            }
        }

        public string Address
        {
            get
            {
                return this.ParentList.Address;
            }
        }

        public IPAddress[] IPs
        {
            get
            {
                return this.ParentList.IPs;
            }
        }

        public uint DevicePort
        {
            get;
            set;
        }
        public string DeviceDNSAddress
        {
            get;
            set;
        }
        public string DeviceAPNAddress
        {
            get;
            set;
        }

        public bool Initialized
        {
            get
            {
                return (this.VirtualPortConnected != null && this.VirtualPortDisconnected != null && this.SessionEnded != null);
            }
        }
        /// <summary>
        /// Obtiene o establece el número serial de este dispositivo.
        /// </summary>
        public string SerialNumber
        {
            get { return this._SerialNumber; }
            set { this._SerialNumber = value; }
        }

        public string SoftwareVersion
        {
            get { return this.ParentList.SoftwareVersion; }
        }

        public bool Connecting
        {
            get { return this._Connecting; }
            // Each flag setter raises a status notification with the recomputed Status text.
            protected set { this._Connecting = value; OnStatusChanged(); }
        }

        public bool Canceling
        {
            get { return this._Canceling; }
            protected set { this._Canceling = value; OnStatusChanged(); }
        }

        public bool Connected
        {
            get { return this._Connected; }
            protected set { this._Connected = value; OnStatusChanged(); }
        }

        internal List<ContactInformation> GSMContactInfoList
        {
            get;
            set;
        }


        internal bool Valid
        {
            get { return this.ParentList.Verified; }
        }


        #endregion

        #region Tools

        /// <summary>
        /// Replaces the whole callback set, starts a new empty contact list and builds new workers.
        /// </summary>
        internal void InitializeDelegates(TCPDeviceList ParentList, VirtualPortConnectionDelegate VPConnected,
            VirtualPortConnectionDelegate VPDisconnected, OnStatusChangedDelegate OnStatusChangedHandler, SessionEndedDelegate OnSessionEnded, DataNetBase.Settings.InfoMessageEventHandler InfoMessage)
        {
            this.ParentList = ParentList;
           
            this.VirtualPortConnected = VPConnected;
            this.VirtualPortDisconnected = VPDisconnected;
            this.SessionEnded = OnSessionEnded;
            this.OnStatusChangedHandler = OnStatusChangedHandler;
            this.InfoMessage = InfoMessage;
            GSMContactInfoList = new List<ContactInformation>();
            InitializeWorkers();
        }

        protected void InitializeWorkers()
        {
            if (this.Initialized == false)
                throw new Exception("Primero debes inicializar los delegados.");


            // Completion handlers chain the workers: the connection worker starts the listener,
            // and the listener starts the pipe worker on a Connected reply.
            this.ConnectionWorker = new BackgroundWorker();
            this.ConnectionWorker.WorkerSupportsCancellation = true;
            this.ConnectionWorker.DoWork += new DoWorkEventHandler(this.ConnectionWorker_DoWork);
            this.ConnectionWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.ConnectionWorker_RunWorkerCompleted);


            this.ListenerWorker = new BackgroundWorker();
            this.ListenerWorker.WorkerSupportsCancellation = true;
            this.ListenerWorker.DoWork += new DoWorkEventHandler(this.Listener_DoWork);
            this.ListenerWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.Listener_RunWorkerCompleted);
            

            this.PipeWorker = new BackgroundWorker();
            this.PipeWorker.WorkerSupportsCancellation = true;            
            this.PipeWorker.DoWork += new DoWorkEventHandler(this.PipeWorker_DoWork);
            this.PipeWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.PipeWorker_RunWorkerCompleted);
        }

        /// <summary>
        /// Cancels a running PipeWorker and blocks in 100 ms steps until it stops, because
        /// RunWorkerAsync throws if the worker is still busy.
        /// </summary>
        protected void InitializePipeWorker()
        {
            if (this.PipeWorker != null)
            {
                if (this.PipeWorker.IsBusy == true)
                {
                    this.PipeWorker.CancelAsync();
                    while (this.PipeWorker.IsBusy == true)
                    {
                        Thread.Sleep(100);
                    }
                }
            }
        }

        /// <summary>
        /// Crea una tubería que sirve para escribir y leer células desde/hacia el dispositivo
        /// </summary>
        protected  bool InitializePort()
        {
            try
            {
                WriteToLog("<InitializePort/>");

                // The owner's callback attaches the virtual port; if it throws, Ready is not set,
                // the failure is only logged and false is returned.
                this.VirtualPortConnected(this);
                Ready = true;
            }
            catch (Exception er)
            {
                WriteToLog("TCPToComDevice-ComGenerator = " + er.Message);
            }
            return Ready;
        }



        protected void OnDataFromPort(string Data)
        {
            WriteToLog("Datos de Puerto Virtual: " + Data);
        }

        /// <summary>
        /// Ignored while a connection attempt is running. Otherwise closes without clearing
        /// KeepConnectionAlive, resets the state to idle and, if KeepConnectionAlive is set, starts
        /// a new attempt.
        /// </summary>
        public void OnConnectionDropped()
        {
            if (this.Connecting == false)
            {
                if (Connected == true)
                {
                    Close(false);
                }
                this.Connected = false;
                Ready = false;
                this.ServerResponse = ServerResponseEnum.Idle;
                OnStatusChanged();

                WriteToLog("TCPToComDevice - Check Status Reset (==false)) KeepConnectionAlive=" + KeepConnectionAlive.ToString());

                if (KeepConnectionAlive == true)
                {
                    Reconnect();
                }
            }
        }

        public void OnDeviceOffline(object sender, bool Offline)
        {
            if (Offline == true)
            {
                WriteToLog("OnDeviceOffline = Offline==true");
                OnConnectionDropped();
            }
        }
        /// <summary>
        /// Prefixes each message with the serial number; InfoMessage is called without a null
        /// check, so it must be set first.
        /// </summary>
        void WriteToLog(string Msg)
        {
            this.InfoMessage(this, new InfoMessageEventArgs("Serial: " + this.SerialNumber + " -> " + Msg, false));
        }

        #endregion

        #region CallBacks

        /// <summary>
        /// Ejecutado cuando el trabajador comienza a procesar una conexión
        /// </summary>
        /// <param name="sender">Remitente</param>
        /// <param name="e">parámetros</param>
        /// <remarks></remarks>


        private void Listener_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Result starts as WaitingToConnect and the outer loop repeats only while it stays
                // so. Connected, Error and Reconnect replies end the loop with that value, and an
                // exception leaves it as WaitingToConnect.
                e.Result = ServerResponseEnum.WaitingToConnect;
                int SleepSeconds = 0;

                try
                {
                    // The argument is the first wait in seconds; ConnectionWorker passes 0, and an
                    // argument that cannot be converted also leaves 0.
                    SleepSeconds = Convert.ToInt16(e.Argument);
                }
                catch (Exception){} //Nada

                //Esperamos algun tiempo y reconectamos
                do
                {
                    // Cancellation is checked only after this sleep, not during the blocking
                    // receive below.
                    System.Threading.Thread.Sleep(SleepSeconds*1000);

                    if (ListenerWorker.CancellationPending == true)
                        return;

                    Byte[] bytes = new Byte[1024];
                    Int32 bytesReceived;
                    String bufferString = string.Empty;                    

                    // Defaults to Error so that 25 consecutive empty receives end in the Error
                    // branch.
                    ServerResponse = TCPToComDevice.ServerResponseEnum.Error;

                    int EmptyRequestsCounter = 0;

                    // Reads until a non-empty chunk arrives. An empty receive increments the
                    // counter and a non-empty one resets it, so the limit counts only consecutive
                    // empty receives.
                    while (bufferString == string.Empty && EmptyRequestsCounter < MAXIMUM_NUMBER_OF_EMPTY_PACKETS)
                    {
                        bytes = new Byte[1024];
                        // Blocks for up to the 240 second ReceiveTimeout set at connect; a timeout
                        // throws and ends the worker through the outer catch.
                        bytesReceived = server.Receive(bytes);
                        

                        if (bytesReceived == 0)
                        {
                            EmptyRequestsCounter++;
                            continue;                            
                        }
                        else
                        {
                            EmptyRequestsCounter = 0;
                        }

                        bufferString = Encoding.ASCII.GetString(bytes, 0, (Int32)bytesReceived);
                        try
                        {
                            // The first three characters are the reply code, so a reply starting
                            // with 220 becomes Connected. A chunk too short or not numeric leaves
                            // the previous value, which is still Error on the first chunk, and the
                            // loop ends anyway because the buffer is no longer empty.
                            ServerResponse = (ServerResponseEnum)Convert.ToUInt16(bufferString.Substring(0, 3));
                            WriteToLog(bufferString);
                        }
                        catch (Exception) { }
                    }                   

                    // Any code not listed, such as a number that parses but is not an enum value,
                    // throws; the outer catch logs it and Result stays WaitingToConnect.
                    switch (ServerResponse)
                    {
                        case ServerResponseEnum.Error:
                            WriteToLog("La conexión tiene un error provisto por el servidor.");
                            e.Result = ServerResponseEnum.Error;
                            break;
                        case ServerResponseEnum.Connected:
                            e.Result = ServerResponseEnum.Connected;       
                            break;
                        case ServerResponseEnum.Waiting:
                            // Result stays WaitingToConnect, so the loop waits 30 seconds and then
                            // reads a new reply on the same socket.
                            SleepSeconds = 30;
                            break;
                        case ServerResponseEnum.Reconnect:
                            e.Result = ServerResponseEnum.Reconnect;
                            int SleepMinutes = 0;

                            // Minutes come from the text after the code. For example, 3 minutes
                            // sleeps 3 * 60 * 1000 = 180000 ms before the completion handler
                            // reconnects.
                            GetSleepMinutes(ref SleepMinutes, bufferString.Substring(3));
                            
                            //hay que esperar y reconectarse
                            System.Threading.Thread.Sleep(SleepMinutes * 60 * 1000);                            
                            break;
                        default:
                            throw new Exception("Error al leer respuesta del servidor");
                    }

                    OnStatusChanged();

                } while ((ServerResponseEnum)e.Result == ServerResponseEnum.WaitingToConnect);
            }
            catch (Exception er)
            {
                WriteToLog("TCPToComDevice-Listener_DoWork = " + er.Message);
            }
        }

        /// <summary>
        /// Converts what ExtractNumbers returns for the text into minutes; any conversion failure
        /// falls back to 5 minutes.
        /// </summary>
        void GetSleepMinutes(ref int SleepMinutes, string stringData)
        {
            try
            {
                SleepMinutes = Convert.ToInt16(Utilities.ExtractNumbers(stringData));
            }
            catch (Exception) 
            {
                SleepMinutes = 5;
            }
        }

        /// <summary>
        /// Ejecutado cuando el trabajador termina su proceso
        /// </summary>
        /// <param name="sender">Remitente</param>
        /// <param name="e">parámetros</param>
        /// <remarks></remarks>
        private void Listener_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // A result that cannot be read as a reply code counts as Error.
            ServerResponseEnum response = ServerResponseEnum.Error;

            try
            {
                response = (ServerResponseEnum)e.Result;
            }
            catch (Exception) { } //Nada
            switch (response)
            {                
                case ServerResponseEnum.Connected:
                    this.Connected = true;
                    this.Connecting = false;
                    
                    if (InitializePort()==false)
                    {
                        TryToReconnect();
                    }
                    // Stops any PipeWorker still running from an earlier session before starting
                    // it again for the new socket.
                    InitializePipeWorker();
                    this.PipeWorker.RunWorkerAsync();
                    
                    break;
                case ServerResponseEnum.Reconnect:
                    // The listener has already slept the requested minutes, so reconnection starts
                    // at once.
                    TryToReconnect();                    
                    break;
                default:
                    // Error, and WaitingToConnect left by a logged exception, only clear
                    // Connecting; no retry is started here.
                    this.Connecting = false;
                    break;
            }            
        }

        private void PipeWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            bool Result = false;

            try
            {
                Result = (bool)e.Result;
            }
            catch (Exception) { }//Nada

            // True comes only from a cancelled loop. A closed connection, a receive error or a
            // timeout leaves false, which reports the virtual port as disconnected and runs drop
            // handling.
            if (Result == false)
            {
                this.VirtualPortDisconnected(this);
                OnConnectionDropped();
            }
            
        }

        private void PipeWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            e.Result = false;            
            try
            {
                while (PipeWorker.CancellationPending == false)
                {
                    if (this.Ready == true)
                    {
                        byte[] Bytes = new Byte[1024];
                        // Blocks for up to the 240 second receive timeout; a timeout throws and
                        // ends the loop with result false.
                        Int32 BytesReceived = server.Receive(Bytes);


                        // A zero-byte receive means the peer closed; the loop stops and the
                        // drop is reported.
                        if (BytesReceived == 0)
                        {
                            return;
                        }

                        // Copies only the received bytes, so handlers never see the unused tail of
                        // the 1024 byte buffer.
                        byte[] Data = new byte[BytesReceived];
                        Array.Copy(Bytes, Data, BytesReceived);


                        #region Enviar Datos al Puerto

                        this.OnDataReceived(Data);


                        #endregion

                    }
                    else
                    {
                        Thread.Sleep(1000);
                    }
                }
            }
            catch (Exception)
            {
                return;
            }
            e.Result = true;
        }

        private void ConnectionWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
        }

        /// <summary>
        /// Comienza el proceso de conexión con el servidor
        /// </summary>
        /// <param name="sender">Remitente</param>
        /// <param name="e">parámetros</param>
        /// <remarks></remarks>
        private void ConnectionWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Connecting makes OnConnectionDropped ignore drops until the attempt ends.
            this.Connecting = true;
            this.Connected = false; 

            int Retries = RETRIES_CONST;
            while (true)
            {

                IPEndPoint ipEnd = null;

                // Tries each address of the parent list in order and stops at the first that
                // accepts. A failed attempt is logged, unless cancellation is pending, in which
                // case the worker ends with Connecting cleared.
                foreach (IPAddress IP in IPs)
                {
                    ipEnd = new IPEndPoint(IP, (int)this.Port);
                    try
                    {
                        server = new Socket(ipEnd.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
                        // 240 seconds, used by every later Receive on this socket in the listener
                        // and pipe workers.
                        server.ReceiveTimeout = 240 * 1000;

                        server.Connect(ipEnd);
                    }                    
                    catch (Exception er)
                    {
                        if (ConnectionWorker.CancellationPending == true)
                        {
                            this.Connecting = false;
                            return;
                        }
                        WriteToLog("Error al conectarse al servidor: \n" + er.Message);
                    }

                    if (server.Connected == true)
                        break;
                }

                if (server != null)
                {
                    // Example with Retries at 5: rounds one to five each fail, wait 5 seconds and
                    // count down to 0; the sixth failed round breaks out and the check below
                    // reports the failure.
                    if (server.Connected == false && Retries > 0)
                    {
                        if (ConnectionWorker.CancellationPending == true)
                        {
                            this.Connecting = false;
                            return;
                        }
                        WriteToLog("Error conectando con el servidor, se procede a reintentar en 5 segundos...");

                        Thread.Sleep(5 * 1000);

                        Retries--;
                    }
                    else
                    {
                        break;
                    }
                }
                else
                {
                    break;
                }
            }

            
                
            // Shows the message box and then throws. The exception ends this worker, whose
            // completion handler does nothing, so no listener is started.
            if (Retries == 0 && (server == null || server.Connected == false))
            {
                this.Connecting = false;
                String Msg = DataNetBase.Settings.SettingsFile.BaseSettings.GetString("CantConnect1") + Address + ":" + Port;
                MessageBox.Show(Msg);
                throw new Exception(Msg);
            }

            

            // The HELLO line is sent before the listener starts, and the listener then reads the
            // server's answer from the same socket.
            this.SendHelloCommand();            

            // Waits for any previous listener to finish, because starting a busy worker throws;
            // the argument 0 makes its first read happen without delay.
            ListenerWorker.CancelAsync();
            while (ListenerWorker.IsBusy==true)
            {
                Thread.Sleep(500);
            }
            //Si logró hacer una conexión exitosa, entonces procedemos a esperar a que nos entreguen la respuesta
            this.ListenerWorker.RunWorkerAsync(0);
        }

        #endregion

        #region Communications

        /// <summary>
        /// Enviar saludo que solicita conexión
        /// </summary>
        private void SendHelloCommand()
        {
            // HELLO, software version and serial number separated by spaces and ended by CR LF,
            // sent as ASCII; the count of bytes sent is not checked.
            string hello = "HELLO " + this.SoftwareVersion + " " + this.SerialNumber + "\r\n";

            Byte[] echoBytes = Encoding.ASCII.GetBytes(hello);
            Int32 bytesSent=server.Send(echoBytes);
        }

        #endregion

        #region Methods

        #region Open and Close

        /// <summary>
        /// Passing true also stops automatic reconnection. Workers are only asked to cancel and are
        /// not waited for; closing the socket makes a blocked Receive in a worker fail, so the
        /// worker ends through its exception path. Canceling is set so the next Status read reports
        /// cancellation.
        /// </summary>
        public void Close(bool CancelKeepConnectionAlive)
        {
            try
            {
                WriteToLog("TCPToComDevice Close, Canceling=true");
                WriteToLog("TCPToComDevice Close");
                if (CancelKeepConnectionAlive == true)
                    KeepConnectionAlive = false;

                this.Canceling = true;
                if (this.ConnectionWorker != null)
                {
                    if (this.ConnectionWorker.IsBusy == true)
                        this.ConnectionWorker.CancelAsync();
                }
               
                if (this.ListenerWorker != null)
                {
                    if (this.ListenerWorker.IsBusy == true)
                        this.ListenerWorker.CancelAsync();
                }
                if (this.PipeWorker != null)
                {
                    if (this.PipeWorker.IsBusy == true)
                        this.PipeWorker.CancelAsync();
                }

                if (this.server != null)
                {
                    this.server.Close();
                }
                WriteToLog("TCPToComDevice - Close Completed");
            }
            catch (Exception er)
            {
                WriteToLog("TCPToComDevice - Close=" + er.Message);
            }
        }

        #endregion

        #region Write
        internal bool Write(byte[] buf)
        {
            try
            {
                WriteToLog("Escribiendo=" + BitConverter.ToString(buf));
                // True only when Send reports the whole buffer as sent; a send error is logged and
                // gives false. The log line shows the bytes as dash-separated hex pairs.
                return buf.Length == server.Send(buf);
            }
            catch (Exception e)
            {
                WriteToLog("Error al escribir:"+e.Message);
                return false;
            }
        }


        #endregion


        #region Re-Connect
        internal void Reconnect(int ComPort)
        {
            // Sets the COM port to use, then connects unless an attempt is already running.
            this.AllocatedComPort = ComPort;
            TryToConnect();
        }

        internal void Reconnect()
        {
            TryToReconnect();
        }

        protected void TryToConnect()
        {
            if (this.Connecting == false)
            {
                TryToReconnect();
            }
        }

        protected void TryToReconnect()
        {
            // If the parent list is unverified and its address is not empty, keep-alive is
            // switched off and no connection is made.
            if (this.Valid == false)
            {
                if (this.Address != string.Empty)
                {
                    WriteToLog("TCPToComDevice -  TryToReconnect : Puerto COM ya no es válido");

                    this.KeepConnectionAlive = false;
                    WriteToLog("<TryToReconnect/>");
                    return;
                }
            }

            // Closes the current session and waits in one-second steps for ConnectionWorker to
            // stop, since starting a busy worker throws, then starts a new attempt with keep-alive
            // on.
            this.Close(false);

            this.ConnectionWorker.CancelAsync();

            while (this.ConnectionWorker.IsBusy == true)
            {
                Thread.Sleep(1000);
            }


            WriteToLog("<TryToReconnect/>");
            this.KeepConnectionAlive = true;
            this.ConnectionWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Reading Status here can clear Canceling, so each notification also uses up a pending
        /// cancelled state.
        /// </summary>
        protected void OnStatusChanged()
        {
            if (OnStatusChangedHandler != null)
            {
                this.OnStatusChangedHandler(this.SerialNumber, Status);
            }
        }

        #endregion

        #region Phone Methods

        public void PopulatePhoneNumbers(params string[] PhoneNumbers)
        {
            // Rebuilds the contact list from the given numbers. Empty strings are skipped, and
            // numbers are compared with the shared settings contacts by their extracted digits.
            this.GSMContactInfoList.Clear();

            foreach (string phoneNumber in PhoneNumbers)
            {
                if (phoneNumber != string.Empty)
                {
                    string NumericPhoneNumber = Utilities.ExtractNumbers(phoneNumber);

                    var Query = DataNetBase.Settings.SettingsFile.BaseSettings.ContactsInfoList.Cast<ContactInformation>().Where(contact =>
                        Utilities.ExtractNumbers(contact.PhoneNumber) == NumericPhoneNumber).ToArray();

                    if (Query.Length > 0)
                    {
                        // Only the first matching shared contact is used.
                        this.GSMContactInfoList.Add(Query[0]);
                    }
                    else
                    {
                        // An unknown number is added to the shared contacts with the NoName text,
                        // so if the same number appears again in the same call it finds that entry
                        // and the same contact is added twice.
                        ContactInformation newContactInfo = new ContactInformation();

                        newContactInfo.PhoneNumber = NumericPhoneNumber;
                        newContactInfo.Name = DataNetBase.Settings.SettingsFile.BaseSettings.GetString("NoName");

                        DataNetBase.Settings.SettingsFile.BaseSettings.ContactsInfoList.Add(newContactInfo);
                        this.GSMContactInfoList.Add(newContactInfo);
                    }
                }
            }
        }

        #endregion

        #endregion

        #region IDeserializationCallback + DataContractSerializer
        public void OnSessionEnded(bool Reconnect)
        {
        }

        [System.Runtime.Serialization.OnDeserialized]
        public void OnDeserialized(System.Runtime.Serialization.StreamingContext ctxt)
        {            
        }               


        public void OnDeserialization(object sender)
        {
        }


        #endregion

        #region ISerializable
        public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext ctxt)
        {
            try
            {
                // Writes only the serial number, matching what the deserialization constructor
                // reads back.
                info.AddValue("SerialNumber", this.SerialNumber, typeof(string));
            }
            catch (Exception er)
            {
                WriteToLog("TCPToComDevice-GetObjectData = " + er.Message);
            }
        }
        #endregion

        #region Declarations
        /// <summary>
        /// Lista de eventos que pueden ocurrir en el servidor
        /// </summary>
        protected enum ServerResponseEnum
        {
            /// <summary>
            /// Esperando para conectar
            /// </summary>
            WaitingToConnect = 1,
            /// <summary>
            /// OK (Server connected, proceed)
            /// </summary>
            Connected = 220,
            /// <summary>
            /// WAIT (Server queue full, wait several seconds and try to reconnect)
            /// </summary>
            Waiting = 310,
            /// <summary>
            /// RECONNECT (End of session, reconnect after i hours, or now when i=0)
            /// </summary>
            Reconnect = 510,
            /// <summary>
            /// Error
            /// </summary>
            Error = -1,
            /// <summary>
            /// Esperando
            /// </summary>
            Idle = 0
        }

        #region Variables

        /// <summary>
        /// Last parsed server reply code; Status reads it while connecting and drop handling resets
        /// it to Idle.
        /// </summary>
        protected ServerResponseEnum ServerResponse;

        internal DataNetBase.Settings.InfoMessageEventHandler InfoMessage = null;

        protected TCPDeviceList ParentList = null;

        /// <summary>
        /// -1 until a COM port is assigned.
        /// </summary>
        private int _AllocatedComPort = -1; 
        #endregion

        protected string _SerialNumber;

        private bool _Ready = false;
        private bool _Connecting = false;
        private bool _Connected = false;
        private bool _Canceling = false;
        private DataNetBase.Devices.GenericDevice _DeviceInfo = null;
        #endregion

    }
}
