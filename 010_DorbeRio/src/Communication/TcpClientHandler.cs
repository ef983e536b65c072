/*
 * Handles one WiFi device socket by turning its byte stream into fixed 64-byte frames and acting
 * on them. ReadDataAsync reads raw bytes, and AddDataToBuffer groups them into 64-byte chunks in
 * the CyclicBuffer. A 50 ms timer then takes one frame per tick and runs HandleBufferData under
 * HandleDataLock. The first InitConnection frame reads the serial number, hands this handler to a
 * matching MicroAir, or drops it if that device is already on USB. Later frames go to
 * ParentDevice.OnDataReceived. WriteData adds a header to outgoing commands, and Close stops the
 * timer and releases the reader and writer.
 */
using DataNetBase.Devices;
using DorbeRio.Communication;
using DorbeRio.Devices;
using DorbeRio.Devices.SubTypes;
using DorbeRio.Forms;
using DorbeRio.OpCodes.EC8xx;
using DorbeRio.Settings;
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace DorbeRio.Communication
{
    public class TcpClientHandler
    {
        private TcpClient theTcpClient;
        /// <summary>
        /// Both reader and writer are built with leaveOpen true, so closing them in Close does not
        /// close networkStream itself.
        /// </summary>
        private BinaryReader reader;
        private BinaryWriter writer;
        private NetworkStream networkStream;
        private string ipAddressStr;
        Thread ProcessThread;
        public uint SerialNumber;
        /// <summary>
        /// Holds whole 64-byte frames between the socket read loop, which produces them, and the
        /// timer callback, which consumes them.
        /// </summary>
        CyclicBuffer DataBuffer;
        System.Threading.Timer HandleDataTimer;
        private const int HANDLE_DATA_INTERVAL = 50;
        public bool InitialStatus = true;

        public MicroAir ParentDevice = null;
        private int BatteryFromConnection = 0;

        public string SerialNumberString = "";

        /// <summary>
        /// Shared counter across all handlers; each constructor takes the next value as its
        /// HandlerID, starting at 1.
        /// </summary>
        private static int HandlerIndex = 0;
        public int HandlerID;
        /// <summary>
        /// _chunkBuf and _chunkLen keep a partial frame across reads, while _frameBuf is reused for
        /// every frame read from DataBuffer, so HandleBufferData always receives the same array.
        /// </summary>
        private readonly byte[] _chunkBuf = new byte[64];
        private readonly byte[] _frameBuf = new byte[64];
        private int _chunkLen = 0;

        protected object HandleDataLock = new object();
        private bool InHandlingData = false;

        /// <summary>
        /// Cleared by Close so that a timer tick that is already queued stops taking frames.
        /// </summary>
        private bool ProccessOn = true;

        /// <summary>
        /// Compared against the current time in OnHandleDataTimer, where a gap of more than 10000
        /// ms during a download sends a new download request.
        /// </summary>
        public DateTime LastSendDownloadNext = System.DateTime.Now;

        ~TcpClientHandler()
        {
            WiFiServer.Log("Deconstruct TcpClinetHandler " + TcpClientHandler.HandlerIndex);
        }


        public TcpClientHandler(TcpClient client)
        {
            this.InitialStatus = true;
            theTcpClient = client;

            networkStream = client.GetStream();
            reader = new BinaryReader(networkStream, System.Text.Encoding.UTF8, true);
            writer = new BinaryWriter(networkStream, System.Text.Encoding.UTF8, true);

            IPEndPoint endPoint = client.Client.RemoteEndPoint as IPEndPoint;
            ipAddressStr = endPoint.Address.ToString();

            DataBuffer = new CyclicBuffer();

            // The pre-increment assigns a new ID before logging, so the first handler gets ID 1.
            HandlerID = ++HandlerIndex;
            Log("CREATE TcpClinetHandler: " + HandlerIndex);

            // When the WiFi server is disabled, no timer and no read loop are started, so this
            // handler neither receives nor processes frames.
            if (SettingsFile.WifiServerEnabled)
            {
                StartHandleDataTimer();

                ProccessOn = true;
                // Not awaited: the read loop runs on its own continuations and the constructor
                // returns at once.
                ReadDataAsync(client);
            }
        }

        private async Task ReadDataAsync(TcpClient client)
        {
            if (!DorbeRio.Settings.SettingsFile.WifiServerEnabled)
            {
                return;
            }
            NetworkStream stream = client.GetStream();
            byte[] readBuffer = new byte[4096];

            try
            {
                while (client.Connected)
                {
                    int n = await stream.ReadAsync(readBuffer, 0, readBuffer.Length);
                    // A read count of zero means the peer closed the connection; the finally block
                    // then closes the stream and the client.
                    if (n == 0)
                    {
                        break; // when a stream receives this result for a request for data, it knows the device has disconnected
                    }
                    AddDataToBuffer(readBuffer, 0, n);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                stream.Close();
                client.Close();
            }
        }

        /// <summary>
        /// Any incoming bytes count as activity for the parent's monitor timer, even bytes that are
        /// later discarded.
        /// </summary>
        private void AddDataToBuffer(byte[] data, int offset, int count)
        {
            if (ParentDevice != null)
            {
                ParentDevice.ResetMonitorConnectionTime();
            }

            // Discard wildcard "AT+" probes from power-saving enabled firmware
            if (count >= 3 && data[offset] == (byte)'A' && data[offset + 1] == (byte)'T' && data[offset + 2] == (byte)'+')
            {
                var atProbe = Encoding.ASCII.GetString(data, offset, count);
                Log("   ");
                Log("!***** Got AT command:" + atProbe);
                Log("   ");
                SendResetPass();
                return;
            }

            // Reassembles 64-byte frames across read boundaries. Example: a 100-byte read
            // completes one frame from bytes 0..63 and leaves 36 bytes in _chunkBuf with _chunkLen
            // 36, and a following 28-byte read fills it to 64.
            for (int i = 0; i < count; )
            {
                int n = Math.Min(64 - _chunkLen, count - i);
                Array.Copy(data, offset + i, _chunkBuf, _chunkLen, n);
                _chunkLen += n;
                i += n;
                if (_chunkLen < 64)
                {
                    continue;
                }
                _chunkLen = 0;
                // Frames whose first three bytes are all zero are treated as padding and never
                // enter DataBuffer.
                if (_chunkBuf[0] != 0 || _chunkBuf[1] != 0 || _chunkBuf[2] != 0)
                {
                    DataBuffer.writeCycliceBuffer(64, _chunkBuf);
                }
            }
        }

        /// <summary>
        /// Sets InHandlingData while a frame is processed so that overlapping timer ticks skip
        /// instead of reading the next frame. Any exception, such as a bad serial number in an init
        /// frame, is logged here, and the rest of that frame is not processed.
        /// </summary>
        private void HandleBufferData(byte[] data64)
        {
            lock (HandleDataLock)
            {
                InHandlingData = true;
                try
                {
                    HandleBufferDataCont(data64);
                }
                catch (Exception e)
                {
                    Log("HandleBufferData exception: " + e.Message);
                }
                InHandlingData = false;
            }

        }

        private void HandleBufferDataCont(byte[] data64)
        {

            if (ParentDevice != null)
            {
                ParentDevice.ResetMonitorConnectionTime();
            }

            if (data64[0] == 0 && data64[1] == 0 && data64[2] == 0)
            {
                return;
            }

            // create a copy for print, without the command bytes
            string dataStr = "";
            dataStr = BitConverter.ToString(data64);

            if (ParentDevice != null)
            {
                long connTicks = System.Threading.Interlocked.Read(ref ParentDevice.lastMonitorTicks);
                DateTime mt = new DateTime(connTicks, DateTimeKind.Utc);  //64-bit atomic read
                Log("Wifi (Handler " + HandlerID + " OBJ " + ParentDevice.DeviceObjectID + ") " + ipAddressStr + " " + data64.Length + " Data64 >>>: " + dataStr + " Initial:" + InitialStatus);
            }
            else
            {
                Log("Wifi (Handler " + HandlerID + " NO PARENT) " + ipAddressStr + " " + data64.Length + " Data64 >>>: " + dataStr + " Initial:" + InitialStatus);
            }

            // InitialStatus just proccessed the first connection, right after successfull socket.
            if (InitialStatus && data64[0] == 0x45 && data64[1] == (byte)MicroAirCommandsEnum.InitConnection)
            { // ACK (returned just after the socket accept)

                byte[] serialNum = new byte[8];
                // Init frame layout: byte 3 is the battery level and bytes 4..11 are the ASCII
                // serial number, which must parse as a uint, or else the exception ends processing
                // of this frame.
                BatteryFromConnection = (int)(data64[3]);
                Array.Copy(data64, 4, serialNum, 0, 8);
                string serialNumStr = System.Text.Encoding.ASCII.GetString(serialNum);
                Log("INIT connection SN:" + serialNumStr + " Battery:" + BatteryFromConnection);
                SerialNumber = uint.Parse(serialNumStr);

                // New Connection bytes 12-->27 contain Logger details
                // Logger serial bytes12-->19
                string logSerial = "";
                int packetCount = 0;
                int restartReason = 0;
                int startOfLogDef = 12;
                int i = startOfLogDef;
                // Scans from byte 12 to the first zero byte to find where the logger serial ends.
                // Example: an 8-character serial puts the zero at i = 20.
                for (; i < data64.Length && data64[i] != 0; ++i) ;
                logSerial = System.Text.Encoding.ASCII.GetString(data64, startOfLogDef, i - startOfLogDef);
                // next 4 bytes are log date - skip. We can compute this by Packetcount * log interval if we need it
                if ((i + 7) < data64.Length)
                { // is the log serial field large enough to include a date part?
                    int d1 = data64[i + 1];
                    int d2 = data64[i + 2];
                    int d3 = data64[i + 3];
                    int d4 = data64[i + 4];
                    packetCount = data64[i + 5] + (data64[i + 6] << 8);
                    restartReason = data64[i + 7];
                }
                Log("INIT connection Logger:" + logSerial + " Packets:" + packetCount + " RestartReason:" + restartReason);
                MicroAir microAirDevice = IsMicroAirDeviceUSB(serialNumStr);
                // A device that is online over USB takes priority, so this WiFi handler
                // unregisters and closes itself and the device keeps no TCP handler.
                if (microAirDevice != null)
                {
                    Log("MicroAir " + serialNumStr + " already connected via USB");
                    WiFiServer.gWiFiServer.UnRegisterWifiClient(this);
                    this.Close();
                    microAirDevice.TcpHandler = null;
                    return;
                }

                var existingMicroAir = GetMicroAir(serialNumStr);
                if(existingMicroAir != null)
                {
                    Log("existingMicroAir: " + existingMicroAir.SerialNumberString);

                    // An offline device loses its old handler reference before the reconnect logic
                    // below may give it this one.
                    if(existingMicroAir.Offline)
                    {
                        existingMicroAir.TcpHandler = null;
                        existingMicroAir.StartConnectFlashTimer();
                    }
                }

                // New connection might be alredy registered as reconnect string, need to detect that
                var existingHandler = WiFiServer.gWiFiServer.FindClientHandler(SerialNumber);
               
                // A different handler registered under the same serial number means this is a
                // reconnection: the device adopts this handler, and the old one is unregistered
                // and closed.
                if (existingHandler != null && existingHandler != this)
                { // IS reconect, this is a new connection the existing one (that is now owned by the MicroAir device) should be deleted
                    Log("INIT connection existingHandler:" + existingHandler.HandlerID);
                    Log("Device: " + serialNumStr + " got reconnection.");
                    
                    if (existingMicroAir != null)
                    {
                        existingMicroAir.TcpHandler = this;
                        existingMicroAir.ResetMonitorConnectionTime();
                        ParentDevice = existingMicroAir;
                    }

                    WiFiServer.gWiFiServer.UnRegisterWifiClient(existingHandler); //  This operation will also close the socket connection

                    existingHandler.Close();
                }
                InitialStatus = false;

                // Raises the AddDevice event with dummy VID/PID when no online parent exists,
                // which is how the device layer learns that a WiFi connection has arrived.
                if (ParentDevice == null || (ParentDevice != null && ParentDevice.Offline) )
                { // no connection - sending connection event so MicroAir device can handle "Connected" status
                    WiFiServer.gWiFiServer.AddDevice.Invoke(SerialNumber.ToString(), MicroAir.DUMMY_VID, MicroAir.DUMMY_PID);
                }

                // The power-saving reply is sent through the parent when it owns a handler.
                // Otherwise a "don't sleep" reply goes directly on this socket.
                if (ParentDevice != null && ParentDevice.TcpHandler != null)
                {
                    ParentDevice.BatteryLevel = (byte)BatteryFromConnection;
                    ParentDevice.SendPowerSavingResponse(ParentDevice.CanSleep());
                    ParentDevice.ResetMonitorConnectionTime();
                }
                else
                {
                    SendPowerSavingResponse(false);
                }

            }
            // Runs for every frame once a parent is set, so each frame refreshes the connection
            // type, the connection time and the connect flash timer.
            if (ParentDevice != null)
            {
                ParentDevice.CurrentConnectionType = MicroXDevice.ConnectionTypeEnum.WiFi;
                ParentDevice.ConnectionTime = System.DateTime.Now;

                ParentDevice.StartConnectFlashTimer();
            }
            if (data64[0] == 0x28 && data64[1] == 0x45)
            {
                Log("MicroAir command ack " + ((MicroAirCommandsEnum)data64[2]).ToString());
            }

            // The second byte 0x21 equals AskEnterSleep. The reply and the sleeping flag are set
            // only while the parent is online.
            if (data64[0] == 0x45 && data64[1] == 0x21)
            {
                Log("Got Enter Sleep request (HandlerID: " + HandlerID + ")" );
                if (ParentDevice != null)
                {
                    bool shouldSleep = ParentDevice.CanSleep();
                    if (!ParentDevice.Offline)
                    {
                        ParentDevice.SendPowerSavingResponse(shouldSleep);
                        ParentDevice.MicroAirIsSleeping = shouldSleep;
                    }
                }

            }

            if (ParentDevice == null)
            {
                return;
            }
            if (data64[0] == 0x24 || data64[0] == 0x25 || data64[0] == 0x26)
            { // Snapshot/download responses
                if(ParentDevice != null)
                    ParentDevice.LastSampleTime = System.DateTime.Now;
            }
            // Frames starting with 0x24 or 0x25 still update LastSampleTime above, but are passed
            // on only while the parent is downloading.
            if (data64[0] == 0x24|| data64[0] == 0x25)
            {
                if (ParentDevice != null && !ParentDevice.Downloading)
                {
                    return;
                }
            }


            ParentDevice.OnDataReceived(data64);

        }

        /// <summary>
        /// Stops at the first MicroAir with this serial number. It returns that device only if it
        /// is on USB and online; otherwise it returns null without checking later entries.
        /// </summary>
        private MicroAir IsMicroAirDeviceUSB(string SN)
        {
            foreach (GenericDevice genericDeviceIter in SettingsFile.BaseSettings.DeviceInfoList)
            {
                try
                {
                    if (genericDeviceIter is MicroAir && SN == genericDeviceIter.SerialNumberString)
                    {
                        MicroAir microAir = (MicroAir)genericDeviceIter;
                        if ((microAir.CurrentConnectionType == MicroXDevice.ConnectionTypeEnum.USB) && !microAir.Offline)
                        {
                            return microAir;
                        }
                        else
                        {
                            return null;
                        }
                    }
                }
                catch
                {
                    return null;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the first MicroAir with this serial number, whatever its connection state, or
        /// null if there is none.
        /// </summary>
        private MicroAir GetMicroAir(string SN)
        {
            foreach (GenericDevice genericDeviceIter in SettingsFile.BaseSettings.DeviceInfoList)
            {
                try
                {
                    if (genericDeviceIter is MicroAir && SN == genericDeviceIter.SerialNumberString)
                    {
                        MicroAir microAir = (MicroAir)genericDeviceIter;
                        return microAir;
                    }
                }
                catch
                {
                    return null;
                }
            }
            return null;
        }

        /// <summary>
        /// Frames an outgoing command as a two-byte header, a length byte and the payload, in a
        /// buffer four bytes longer than data. Example: SendGetSnapshot's {0x45, 0x12} becomes
        /// BC-9E-02-45-12-00.
        /// </summary>
        public void WriteData(Byte[] data)
        {
            if (writer == null)
            {
                return;
            }
            if (!writer.BaseStream.CanWrite)
            {
                return;
            }
            byte[] dataOut = new byte[data.Length + 4];

            dataOut[0] = 0xbc;
            dataOut[1] = 0x9e;
            // The (byte) cast keeps only the low eight bits, so the length byte is correct only
            // for payloads of up to 255 bytes.
            dataOut[2] = (byte)data.Length;
            dataOut[3] = 0x00;

            // A leading zero byte is dropped from the payload and the length is reduced by one, so
            // that byte is not sent. The buffer keeps its full size, so two trailing zeros remain.
            if (data[0] == 0x00)
            {
                Array.Copy(data, 1, dataOut, 3, (data.Length - 1));
                dataOut[2] = (byte)(data.Length - 1);
            }
            else
            {
                Array.Copy(data, 0, dataOut, 3, data.Length);
            }

            string dataStr = BitConverter.ToString(dataOut);
            if (ParentDevice != null)
            {
                Log("<<< Wifi Send (Handler " + HandlerID + " OBJ " + ParentDevice.DeviceObjectID + ") " + ipAddressStr + " <<<: " + dataStr);
            }
            else
            {
                Log("<<< Wifi Send no parent(" + HandlerID + ") " + ipAddressStr + " <<<: " + dataStr);

            }
            try
            {
                if (writer != null)
                {
                    writer.BaseStream.Write(dataOut, 0, dataOut.Length);
                } 
                else
                {
                    Log("TCpClient writer error");
                    ParentDevice.CloseConnection("null writer");
                    ParentDevice.Dispose();
                    InitialStatus = true;
                }
            }
            catch (Exception Error)
            {
                Log("TCpClient WriteData error (Handler " + HandlerID + ")  :" + Error.Message);
                ParentDevice.CloseConnection("write execption");
                InitialStatus = true;
            }
        }

        /// <summary>
        /// Byte 2 is 0 to allow sleep and 1 to stop it. Bytes 3..8 carry the local time as year
        /// minus 2000, month, day, hour, minute and second, one byte each.
        /// </summary>
        public void SendPowerSavingResponse(bool SavePower)
        {
            int ByteIndex = 2;
            Log("SendPowerSavingResponse (ask to sleep): " + (SavePower == true ? "Sleep" : "Don't Sleep"));

            Byte[] SendResponds = { 0x45, 
                (byte)MicroAirCommandsEnum.SetEnterSleep, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };

            if (SavePower)
                SendResponds[ByteIndex] = (byte)0;
            else
                SendResponds[ByteIndex] = (byte)1;

            //Send current data and time MicroAir's (Attimes should work after wokeup)
            DateTime CurTime = System.DateTime.Now;
            SendResponds[3] = (byte)(CurTime.Year-2000);
            SendResponds[4] = (byte)(CurTime.Month);
            SendResponds[5] = (byte)(CurTime.Day);
            SendResponds[6] = (byte)(CurTime.Hour);
            SendResponds[7] = (byte)(CurTime.Minute);
            SendResponds[8] = (byte)(CurTime.Second);

            WriteData(SendResponds);
        }

        public void SendGetSnapshot()
        {
            byte[] response = { 0x45, (byte)MicroAirCommandsEnum.GetSnapshot };
            WriteData(response);
        }

        /// <summary>
        /// Sent in reply to an "AT+" probe in AddDataToBuffer.
        /// </summary>
        public void SendResetPass()
        {
            Log("SendResetPass  ");
            byte[] response = { 0x45, (byte)MicroAirCommandsEnum.ResestPass };
            WriteData(response);
        }

        private void StartHandleDataTimer()
        {
            Log("StartHandleDataTimer (" + HandlerID + ")");

            // Creates the timer on the first call. The Change call that follows restarts it with
            // no delay if it was stopped earlier.
            if (HandleDataTimer == null)
                HandleDataTimer = new System.Threading.Timer(OnHandleDataTimer, null, 0, HANDLE_DATA_INTERVAL);

            HandleDataTimer.Change(0, HANDLE_DATA_INTERVAL);

        }

        private void StopHandleDataTimer()
        {
            Log("StopHandleDataTimer (" + HandlerID + ")");

            if (HandleDataTimer != null)
                HandleDataTimer.Change(Timeout.Infinite, Timeout.Infinite);
        }

        /// <summary>
        /// Runs on thread-pool threads every 50 ms and handles at most one 64-byte frame per tick,
        /// which is about 20 frames per second.
        /// </summary>
        private void OnHandleDataTimer(object stateInfo)
        {
            if (!ProccessOn) return;
            if (InHandlingData) return; // reetrance guard before consuming another frame

            // reading data from cyclic buffer into frame data array
            if (DataBuffer.numAvailableBytes() >= 64)
            {
                if (DataBuffer.ReadInto(_frameBuf, 0, 64) == 64)
                {
                    HandleBufferData(_frameBuf);
                }
            }
            else
            {
                // send get next ping, or heart beat
                if (ParentDevice != null && !ParentDevice.Offline)
                {
                    if (ParentDevice.Downloading)
                    {
                        TimeSpan timeSinceLastRequest = System.DateTime.Now - LastSendDownloadNext;
                        if (timeSinceLastRequest.TotalMilliseconds > 10000)
                            ParentDevice.SendDownloadNext();
                    }
                }
            }
        }

        /// <summary>
        /// Stops the timer and the frame processing first, then waits 200 ms before releasing the
        /// reader and writer. A WriteData call after this returns at once because writer is null.
        /// </summary>
        public void Close()
        {
            Log("Close TCPHandler:" + HandlerID);
            StopHandleDataTimer();

            ProccessOn = false;

            Thread.Sleep(200);

            if (reader != null)
            {
                reader.Close();
                reader = null;
            }
            if (writer != null)
            {
                writer.Close();
                writer = null;
            }
        }

        /// <summary>
        /// Each line gets this handler's ID and, when a parent is set, the device serial number,
        /// and is written to both MicroXDevice log targets.
        /// </summary>
        public void Log(String str)
        {
            string buf = "";
            if (ParentDevice != null)
            {
                buf = "[Device: " + ParentDevice.SerialNumberString + "] ";


            }
            buf = buf + str;

            DorbeRio.Devices.MicroXDevice.WriteToLog("[TcpHandler " + HandlerID + "]: " + buf);
            DorbeRio.Devices.MicroXDevice.WriteToLogFile("[TcpHandler " + HandlerID + "]: " + buf);

        }

    }
}
