/*
 * Serves one accepted TCP connection from a WiFi logger. A dedicated thread copies incoming bytes
 * into a CyclicBuffer, and a 50 ms timer takes them out in 64-byte blocks. The first block must be
 * a greeting that starts 0x45 0x15 and carries an 8-character serial number; it creates a MicroAir
 * device, links it to this handler and closes an older connection with the same serial. Later
 * blocks go to ParentDevice.OnDataReceived, and outgoing commands are framed by WriteData. The
 * constructor calls WiFiServer.gWiFiServer, so a server instance must exist first.
 */
using DorbeRio.OpCodes.EC8xx;
using System;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace DorbeRio.Communication
{
    public class TcpClinetHandler
    {
        private TcpClient theTcpClient;
        private System.IO.BinaryReader reader;
        private System.IO.BinaryWriter writer;
        private NetworkStream networkStream;
        private string ipAddressStr;
        private Thread ProcessThread;

        /// <summary>
        /// The read thread fills this buffer and the timer thread drains it. The CyclicBuffer lock
        /// keeps the two apart.
        /// </summary>
        private CyclicBuffer DataBuffer;
        private System.Threading.Timer HandleDataTimer;
        private const int HANDLE_DATA_INTERVAL = 50;

        /// <summary>
        /// Receives every block after the greeting. It is closed and disposed when a write fails.
        /// </summary>
        public DorbeRio.Devices.SubTypes.MicroAir ParentDevice;


        ~TcpClinetHandler() {
            WiFiServer.Log("Dispose TcpClinetHandler");
        }


        public string SerialNumberString = "";
        /// <summary>
        /// Stays 0 until a greeting is parsed. WiFiServer.FindClientHandler matches on this field.
        /// </summary>
        public uint SerialNumber = 0;
        /// <summary>
        /// True while a greeting is expected. A failed write sets it back to true, so the next
        /// block is parsed as a greeting again.
        /// </summary>
        bool InitialStatus = true;

        public TcpClinetHandler(TcpClient client) {
            InitialStatus = true;
            theTcpClient = client;
            networkStream = client.GetStream();

            reader = new System.IO.BinaryReader(networkStream);
            writer = new System.IO.BinaryWriter(networkStream);

            System.Net.IPEndPoint remoteIpEndPoint = client.Client.RemoteEndPoint as System.Net.IPEndPoint;
            // The remote address is used only in log lines.
            ipAddressStr = remoteIpEndPoint.Address.ToString();

            DataBuffer = new CyclicBuffer();
            // Listed before its timer runs: the greeting's handling looks this handler up in the server's list.
            WiFiServer.gWiFiServer.RegisterWifiClient(this);
            StartHandleDataTimer();

            // The read loop runs on its own thread so that the constructor returns straight to the
            // server's accept loop.
            ProcessThread = new Thread(new ThreadStart(this.Process));
            ProcessThread.Start();

        }

        public void Process() {
            try {
                Console.WriteLine("Client connected.");
                while (true) {
                    if (networkStream.CanRead) {
                        // Reads exactly the bytes already pending. When none are pending, Poll(-1)
                        // blocks until the socket becomes readable.
                        if (theTcpClient.Available > 0) {
                            WiFiServer.Log("Process read Available: " + theTcpClient.Available.ToString() + "Socket:" + theTcpClient.Client.Available.ToString());
                            byte[] dataRecvd = new byte[theTcpClient.Available];
                            int bytesRead = networkStream.Read(dataRecvd, 0, dataRecvd.Length);
                            // A read of 0 bytes means the stream has ended.
                            if (bytesRead <= 0)
                                break;
                            WiFiServer.Log("Process read data stream: " + bytesRead.ToString());
                            // Read may return fewer bytes than were requested, so only bytesRead
                            // bytes are passed on.
                            byte[] bytes = new byte[bytesRead];
                            Array.Copy(dataRecvd, bytes, bytesRead);
                            AddDataToBuffer(bytes);
                        } else if (theTcpClient.Client.Poll(-1, SelectMode.SelectRead) && theTcpClient.Available == 0)
                            break; // Waits for data; readable with nothing to read means the logger closed the connection.
                    }
                }
            } catch (Exception ex) {
                Console.WriteLine("Error: " + ex.Message);
            } finally {
                // Runs whether the loop ended on disconnect or on an exception: the timer stops,
                // and the streams and the client are closed.
                StopHandleDataTimer();
                if (reader != null) reader.Close();
                if (writer != null) writer.Close();
                theTcpClient.Close();
                Console.WriteLine("Client disconnected.");
            }
        }
        private void AddDataToBuffer(byte[] data) {
            string datastr = BitConverter.ToString(data);
            WiFiServer.Log("\nWifi " + ipAddressStr + " " + data.Length.ToString() + " >>>: " + datastr+"\n");

            DataBuffer.writeCycliceBuffer(data.Length, data);
        }

        /// <summary>
        /// data64 always holds 64 bytes, because the timer only reads full 64-byte blocks.
        /// </summary>
        private void HandleBufferData(byte[] data64) {
            string datastr = BitConverter.ToString(data64);
            WiFiServer.Log("Wifi " + ipAddressStr + " " + data64.Length.ToString() + " Data64 >>>: " + datastr);

            DorbeRio.Devices.SubTypes.MicroAir device = null;
            if (InitialStatus) {
                // A greeting starts 0x45 0x15. Byte 2 is skipped, and bytes 3 to 10 carry the
                // serial number as ASCII.
                if ((data64[0] == 0x45) && (data64[1] == 0x15)) {
                    byte[] sn = new byte[8];
                    Array.Copy(data64, 3, sn, 0, 8);
                    string str = ASCIIEncoding.ASCII.GetString(sn);
                    WiFiServer.Log("INIT connection SN:" + str);

                    if (device == null) device = new DorbeRio.Devices.SubTypes.MicroAir();
                    // The eight characters must be decimal digits; for example "00012345" gives
                    // 12345. Anything else makes UInt32.Parse throw.
                    device.SerialNumber = SerialNumber = System.UInt32.Parse(str);

                    // This handler is already registered and now carries the serial, so the lookup
                    // returns an older handler if one comes earlier in the list, and this handler
                    // otherwise.
                    var client = WiFiServer.gWiFiServer.FindClientHandler(device.SerialNumber);
                    if (client != this) {
                        // An older handler that already has a device has its connection closed
                        // before the new device attaches.
                        if (client.ParentDevice != null) {
                            client.ParentDevice.CloseConnection();
                            WiFiServer.Log("Device: "+str + " got reconnection. Disconnect first.");
                        }
                    }
                    InitialStatus = false;
                    device.CurrentConnectionType = DorbeRio.Devices.MicroXDevice.ConnectionTypeEnum.WiFi;
                    device.TcpHandler = this;
                    device.AttachToExisitngDevice();
                }
            } else {
                // A block whose first three bytes are all zero is otherwise ignored.
                if ((data64[0] == 0) && (data64[1] == 0) && (data64[2] == 0)) {
                    string ss = BitConverter.ToString(data64);
                } else {

                    if (data64[0] == 0x46) {
                        WiFiServer.Log("Got Snapshot data");
                    }
                    if ((data64[0] == 0x28) && (data64[1] == 0x45))
                        WiFiServer.Log("MicroAir command ack " + ((MicroAirCommands.MicroAirCommandsEnum)data64[2]).ToString());


                    if ((data64[0] == 0x24) || (data64[0] == 0x25) || (data64[0] == 0x26))
                        WiFiServer.Log("MicroAir <DATA PACKET>");

                    // Every block that is not all zeros at the start is forwarded, whatever its
                    // type.
                    ParentDevice.OnDataReceived(data64);

                }

            }
        }




        public void WriteData(byte[] data) {
            if (writer == null)
                return;
            // The frame is 0xBC 0x9E, then a length byte, then the payload starting at index 3.
            // Example: {0x12} becomes BC 9E 01 12 00. A leading 0 is dropped, so {0x00, 0x12}
            // becomes BC 9E 02 12 00 00, and the length still counts the zero. The cast keeps only
            // the low byte of data.Length.
            byte[] prdata = new byte[data.Length + 4];
            prdata[0] = 0xbc;
            prdata[1] = 0x9e;
            prdata[2] = (byte)data.Length;
            prdata[3] = 0;
            if (data[0] == 0)
                Array.Copy(data, 1, prdata, 3, data.Length - 1);
            else
                Array.Copy(data, 0, prdata, 3, data.Length);

            string datastr = BitConverter.ToString(data);
            WiFiServer.Log("Wifi " + ipAddressStr + " <<<: "+ datastr);

            // On a write error the device is closed and disposed, and the handler goes back to
            // waiting for a greeting.
            try {
                writer.BaseStream.Write(prdata, 0, prdata.Length);
            } catch (Exception ex) {
                WiFiServer.Log("TCpClient WriteData error: " + ex.Message);
                ParentDevice.CloseConnection();
                ParentDevice.Dispose();
                InitialStatus = true;
            }
        }

        void SendGetStatus() {
            // A single-byte 0x12 command, framed by WriteData.
            byte[] data = new byte[1] { 0x12 };
            WriteData(data);
        }

        #region handle data
        private void StartHandleDataTimer() {
            WiFiServer.Log("StartGetSnapshotTimer ");
            // The timer is created once. Change restarts the same schedule, firing at once and
            // then every 50 ms.
            if (HandleDataTimer == null)
                HandleDataTimer = new System.Threading.Timer(OnHandleDataTimer, null, 0, HANDLE_DATA_INTERVAL);

            HandleDataTimer.Change(0, HANDLE_DATA_INTERVAL);
        }


        private void StopHandleDataTimer() {
            WiFiServer.Log("StopHandleDataTimer ");
            if (HandleDataTimer != null)
                HandleDataTimer.Change(Timeout.Infinite, Timeout.Infinite);
        }

        private void OnHandleDataTimer(object stateInfo) {

            // Only whole 64-byte blocks are taken. Any remainder waits in the buffer until more
            // bytes arrive.
            if (DataBuffer.numAvailableBytes() >= 64) {
                byte[] data = DataBuffer.readCycliceBuffer(64);
                HandleBufferData(data);
            }
        }
        #endregion

        /// <summary>
        /// Stops the timer, aborts the read thread and waits 200 ms. It then closes the streams and
        /// sets the writer to null, so later WriteData calls return early.
        /// </summary>
        public void Close() {

            StopHandleDataTimer();
            ProcessThread.Abort();
            Thread.Sleep(200);

            if (reader != null) {
                reader.Close();
                reader = null;
            }
            if (writer != null) {
                writer.Close();
                writer = null;
            }
        }
    }

    class TcpClienthandler
    {
    }
}
