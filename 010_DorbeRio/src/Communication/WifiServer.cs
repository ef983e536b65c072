/*
 * Runs a TCP listener for WiFi loggers on the host's first IPv4 address at port 44929.
 * StartWifiServer arms a timer, and 5 s later the callback disarms it and starts the listener and
 * an accept loop. The loop wraps each accepted client in a TcpClinetHandler. The latest instance
 * is published as gWiFiServer, which handlers use to register themselves and to find one another
 * by serial number. Close stops the loop and the listener and closes every handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace DorbeRio.Communication
{
    public class WiFiServer
    {

        #region fileds
        private IPAddress ServerIPAddress;
        private int ServerPort;
        private System.Net.Sockets.TcpListener ServerListener;

        private Thread ServerThread;
        private List<TcpClinetHandler> WifiClientsList;

        private System.Threading.Timer StartServerTimer;
        /// <summary>
        /// Both the delay and the period, but the callback disarms the timer as its first step.
        /// </summary>
        private const int WIFI_SERVER_START = 5000; // 5 second init by default
        private const int DEFAULT_PORT = 44929;
        /// <summary>
        /// Set just before the listener starts and cleared by Close or by a failed start. It blocks
        /// a second start and keeps the accept loop running.
        /// </summary>
        private bool ServerRunning = false;

        /// <summary>
        /// Checked only by StartWifiServer.
        /// </summary>
        public static bool WIFIServer_on = true;

        #endregion

        public AddDeviceToListDelegate AddDevice;
        /// <summary>
        /// The constructor sets this, so the last instance created wins.
        /// </summary>
        public static WiFiServer gWiFiServer;
        /// <summary>
        /// One permit, so only one accept loop runs. A second ServerWorker waits up to 2 s and then
        /// returns without accepting.
        /// </summary>
        private readonly SemaphoreSlim WifiServerSemaphore = new SemaphoreSlim(1, 1);



        #region constructor
        public WiFiServer() {
            WifiClientsList = new List<TcpClinetHandler>();
            gWiFiServer = this;
        }
        #endregion
        ~WiFiServer() {
            Log("Wifi server dispose");
        }

        private void OnStartWifiServer(object stateInfo) {
            StartServerTimer.Change(Timeout.Infinite, Timeout.Infinite);
            if (ServerRunning)
                return;
            ServerPort = DEFAULT_PORT;
            ServerIPAddress = GetLocalIPAddress();
            if (ServerIPAddress == null) {
                System.Windows.Forms.MessageBox.Show("Wifi server cannot start.");
                return;
            }
            try {
                ServerListener = new TcpListener(ServerIPAddress, ServerPort);
                // Set before Start and cleared again in the catch if Start throws, for example
                // when the port is in use.
                ServerRunning = true;

                ServerListener.Start();

                Log("WiFi Server Started on " + ServerIPAddress.ToString() + ":" + ServerPort.ToString());
                ServerThread = new Thread(new ThreadStart(ServerWorker));
                ServerThread.Start();


            }
            catch (Exception ex) {
                ServerRunning = false;
                Log("Error starting WiFi server:"+ex.Message);
            }

        }

        public void StartWifiServer() {
            if (!WIFIServer_on)
                return;
            if (StartServerTimer == null)
                StartServerTimer = new System.Threading.Timer(OnStartWifiServer, null, WIFI_SERVER_START, WIFI_SERVER_START);

            // Each call re-arms the timer, so repeated calls push the start back by another 5 s.
            StartServerTimer.Change(WIFI_SERVER_START, WIFI_SERVER_START);
        }


        /// <summary>
        /// Because this is async void, the thread ends at the first await and the loop continues on
        /// thread-pool continuations. The empty catch ends the loop quietly when an accept throws,
        /// as it does after the listener is stopped, and the semaphore is then released.
        /// </summary>
        private async void ServerWorker() {

            TimeSpan timeout = TimeSpan.FromMilliseconds(2000);
            bool lockTaken = false;
            try {
                lockTaken = WifiServerSemaphore.Wait(timeout);
                if (lockTaken) {
                    while (ServerRunning) {
                        // ServerRunning is checked only between accepts, so a pending accept ends
                        // only when the listener stops.
                        var client = await ServerListener.AcceptTcpClientAsync();
                        System.Net.IPEndPoint remoteIpEndPoint = client.Client.RemoteEndPoint as System.Net.IPEndPoint;
                        Log("Client connected: " + remoteIpEndPoint.Address?.ToString());

                        clientHandler = new TcpClinetHandler(client);
                        // The handler's constructor has already registered it, so the Contains
                        // check makes this call add nothing.
                        RegisterWifiClient(clientHandler);
                    }
                }
            }
            catch (Exception) { }
            finally {
                if (lockTaken) {
                    WifiServerSemaphore.Release();
                }
            }
        }

        public void Close() {
            ServerRunning = false;
            Thread.Sleep(2000);
            if (ServerListener != null)
                ServerListener.Stop();

            // Each handler is closed, but the list is not cleared.
            foreach (var Client in WifiClientsList)
                Client.Close();
        }

        #region support      
        /// <summary>
        /// Returns the first IPv4 address in DNS order. Both when none is found and when the lookup
        /// throws, it returns 0.0.0.0.
        /// </summary>
        public static IPAddress GetLocalIPAddress() {
            try {
                var host = Dns.GetHostEntry(Dns.GetHostName());
                foreach (var ip in host.AddressList) {
                    if (ip.AddressFamily == AddressFamily.InterNetwork) {
                        return ip;
                    }
                }
                byte[] a = { 0, 0, 0, 0 };
                IPAddress addr = new IPAddress(a);

                Log("No IP address found");
                return addr;
    }
            catch (Exception) {
                byte[] a = { 0, 0, 0, 0 };
                IPAddress addr = new IPAddress(a);
                Log("No Interent Connection");

                return addr;
            }
        }
        #endregion
        #region device
        public void AddWifiDevice(DorbeRio.Devices.SubTypes.MicroAir device) {
            // The serial number is passed as the device id, with VID and PID both 0.
            AddDevice.Invoke(device.SerialNumber.ToString(), 0, 0);
        }

        #endregion

        public void RegisterWifiClient(TcpClinetHandler client) {
            if (!WifiClientsList.Contains(client))
                WifiClientsList.Add(client);
        }
        public void UnRegisterWifiClient(TcpClinetHandler client) {
            if (WifiClientsList.Contains(client))
                WifiClientsList.Remove(client);
        }

        /// <summary>
        /// Returns the first handler in list order with this serial, or null if none has it.
        /// </summary>
        public TcpClinetHandler FindClientHandler(uint SerialNumber) {
            TcpClinetHandler handler = null;
            foreach (TcpClinetHandler client in WifiClientsList) {
                if (client.SerialNumber == SerialNumber)
                    return client;
            }
            return handler;
        }

        public static void Log(string str) {
            // Each message goes to both the log and the log file with the same prefix.
            DorbeRio.Devices.MicroXDevice.WriteToLog("[WiFiServer]: " + str);
            DorbeRio.Devices.MicroXDevice.WriteToLogFile("[WiFiServer]: " + str);
        }
     

        /// <summary>
        /// Holds only the most recently accepted handler.
        /// </summary>
        TcpClinetHandler clientHandler;
    }

    public class WirelessComParams
    {
        public string WifiNetworkName;
        public string WifiPassword;
        public string WifiIPAdrress;
        public int WifiPort;
    }

}
