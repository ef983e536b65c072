/*
 * Models a MicroAir logger that is reached either over USB or over a WiFi TCP client held by the
 * shared WiFi server, which identifies it by the fixed VID/PID pair in this class. Outgoing
 * reports go through Send, which picks the channel from CurrentConnectionType; on the first WiFi
 * send it looks up the TCP handler by serial number and calls OnConnected. Incoming bytes enter
 * OnDataReceived (or AnalyzeData) and pass through OpCodes.Analyze, then Analyze.
 * MicroAir-specific requests follow a two-step order: the static MicroAirCommands.SetCommand picks
 * the command, then InvokeOpCode(MicroAirCommands) sends it. A snapshot timer started by
 * OnConnected repeats the GetSnapshot request, and CreateStringInfoWithData shows the Snapshot
 * fields as text.
 */
using System;
using System.Text;

using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using DorbeRio.OpCodes;
using System.Threading;

using DorbeRio.Communication;
using DorbeRio.OpCodes.EC8xx;
using DataNetBase.Devices;

using DataNetBase.Sensors;
using DorbeRio.Settings;




namespace DorbeRio.Devices.SubTypes
{
    [Serializable()]

    public class MicroAir : EC850_16Bit
    {
        /// <summary>
        /// Both the static ProtocolType and the instance Protocol override return this value, so
        /// the type and each instance report the same protocol.
        /// </summary>
        protected static readonly ProtocolTypeEnum _ProtocolType = ProtocolTypeEnum.EC8xx_16Bit;

        /// <summary>
        /// This VID/PID pair is passed to WiFiServer.AddDevice by AttachToExisitngDevice and is
        /// checked by IsMicroAirWifi; the fields are static, so assigning one affects every
        /// instance.
        /// </summary>
        public static uint DUMMY_VID = 0x8888;
        public static uint DUMMY_PID = 0x8888;

        public const int NETWORK_NAME_LENGTH = 20;
        public const int PASSWORD_LENGTH = 20;

        public static ProtocolTypeEnum ProtocolType
        {
            get { return _ProtocolType; }
        }

        public override ProtocolTypeEnum Protocol
        {
            get { return _ProtocolType; }
        }

        public TcpClinetHandler TcpHandler;

        /// <summary>
        /// true while the status timer is running
        /// </summary>
        bool StatusTimerOn = false;

        /// <summary>
        /// when air connected via wifi
        /// </summary>
        private System.Threading.Timer GetSnapshotTimer;
        /// <summary>
        /// Milliseconds: 12 seconds before the first snapshot request and between later ones.
        /// </summary>
        private const int GET_SNAPSHOT_INTERVAL = 12000;


        /// <summary>
        /// to display in device properties the status of device - battery/connection type etc..
        /// </summary>
        private System.Threading.Timer GetStatusTimer;
        /// <summary>
        /// Milliseconds between status requests; the first request fires at once because the due
        /// time is 0.
        /// </summary>
        private const int GET_STATUS_INTERVAL = 20000;

        /// <summary>
        /// used to show snapshot values in device properties
        /// </summary>
        public float SnapshotTemperature;
        public float SnapshotHumidity;
        public float SnapshotExternal;
        public float SnapshotDewpoint;

        public DorbeRio.OpCodes.EC8xx.Time SnapshotTime;


        /// <summary>
        /// Three-point calibration is offered exactly when SupportsMivaraV2 is true.
        /// </summary>
        override internal bool Supports3PointCalibration
        {
            get
            {
                return SupportsMivaraV2;
            }
        }

        public override DeviceTypes.Enums ClassTypeToDeviceType()
        {
            return DeviceTypes.Enums.MicroAir;
        }

        /// <summary>
        /// called from InitilaizeDevice
        /// </summary>
        public override void SetDeviceSensors()
        {
            // The base sensors are set first, then the four MicroAir sensors under SetSensorLock;
            // if one add throws, the error is logged, the adds after it are skipped, and the
            // sensors added before it stay.
            base.SetDeviceSensors();

            lock (SetSensorLock)
            {
                try
                {
                    AddInternalDigitalTemperatureSensor();
                    AddInternalHumiditySensor();
                    AddDewPointSensor();
                    AddExternalSensor();
                }
                catch (Exception e)
                {
                    MicroLogDevice.WriteToLog("ERROR MicroAir SetDeviceSensors - " + e.Message);

                }

            }
        }

        public MicroAir() : base()
        {

        }

        public MicroAir(String UID) : base(UID)
        {

        }

        public MicroAir(String UID, SetDeviceDelegate SetDeviceMethod, Coordinator ParentCoordinator)
            : base(UID, SetDeviceMethod, ParentCoordinator)
        {

            this.UID = UID;
            // uint.Parse throws on a UID that is not a plain unsigned number; for example "12345"
            // gives serial number 12345.
            this.SerialNumber = uint.Parse(UID);


        }


        #region ISerializable Members

        public MicroAir(SerializationInfo info, StreamingContext ctxt)
            : base(info, ctxt)
        {
        }

        /// <summary>
        /// Nothing is restored after deserialization; the timers and TcpHandler are not set up
        /// again here.
        /// </summary>
        [OnDeserialized()]
        public void OnDeserialization(StreamingContext ctxt)
        {

        }

        public override void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            // Only the base data is written, so the snapshot values and the connection state of
            // this class are not serialized.
            base.GetObjectData(info, ctxt);
        }

        #endregion

        /// <summary>
        /// Log uses this name as the prefix of every log line.
        /// </summary>
        public override string DeviceTypeName
        {
            get
            {
                try
                {
                    return "MicroAir";
                }
                catch
                {
                    return SettingsFile.BaseSettings.GetString("MSG1715");
                }
            }
        }

        public override bool DevicehasCommSetup
        {
            get
            {
                return true;
            }
        }


        public void AnalyzeData(byte[] data, ref ErrorCodeEnum errorCode)
        {
            // Unlike the WiFi branch of OnDataReceived, the data is analysed as given, with no
            // leading zero byte added; the caller's errorCode is overwritten by the out argument.
            AnalysisResultEnum result = OpCodes.Analyze(data, out errorCode );
            Analyze(result, errorCode);
        }

        /// <summary>
        /// Called by the server no device already registered the same SN that here
        /// found on the server list - so a new device must be created - and add itslef
        /// </summary>
        public void AttachToExisitngDevice()
        {
            // The device is registered by its serial number string and the dummy pair, which
            // IsMicroAirWifi then recognises as a WiFi MicroAir.
            WiFiServer.gWiFiServer.AddDevice(SerialNumber.ToString(), DUMMY_VID, DUMMY_PID);
        }

        static public bool IsMicroAirWifi(uint vid, uint pid)
        {
            // True only when both values match; for example 0x8888/0x8888 gives true, and
            // 0x8888/0x0001 gives false.
            if (vid == DUMMY_VID && pid == DUMMY_PID)
                return true;
            else
                return false;
        }

        // OK - this is for WiFi server send
        public override void Send(byte[] report)
        {
            // The report is logged before the channel is checked, so failed or dropped sends still
            // appear in the log.
            LogOutgoing(report);

            // device was connected via USB then disconnected and the program forgot to change the connection type !!
            if (!WiFiServer.WIFIServer_on)
                CurrentConnectionType = ConnectionTypeEnum.USB;


            // BLE sends nothing, and an unknown connection type falls through the switch, so the
            // report is dropped without an error.
            switch (CurrentConnectionType)
            {
                case ConnectionTypeEnum.USB:
                    // USB sends throw when there is no device interface or the device is offline.
                    if (Device == null || Offline)
                        throw new Exception("Device interface not set");

                    Device.SendData(report);
                    break;

                case ConnectionTypeEnum.WiFi:
                    if (TcpHandler == null)
                    {
                        // The handler is looked up only while TcpHandler is null, so OnConnected
                        // runs on the first WiFi send after construction or after CloseConnection.
                        TcpHandler = WiFiServer.gWiFiServer.FindClientHandler(SerialNumber);
                        if (TcpHandler != null)
                        {
                            TcpHandler.ParentDevice = this;
                            OnConnected(); // tell device is connected - will set some timers
                        }
                    }

                    // If the lookup found no client, the report is silently not sent.
                    if (TcpHandler != null)
                        TcpHandler.WriteData(report);

                    break;

                case ConnectionTypeEnum.BLE:
                    break;
            }
        }

        /// <summary>
        /// work on micorAir
        /// </summary>
        /// <param name="data"></param>
        public void OnDataReceived(byte[] data)
        {
            // Data is ignored, and not even logged, until OpCodes exists.
            if (OpCodes == null)
                return;

            LogIncoming(data);

            ErrorCodeEnum errorCode;

            // An empty array throws here; a first byte of 0xFF is treated as an unknown opcode, so
            // it is logged and the next download chunk is requested instead of analysing.
            if (data[0] == 0xFF)
            {
                Log(">> ERROR: OPCODE 0xFF [UNKNOWN]");
                DownloadNext();

            }
            else
            {
                // USB data already starts with the byte the analyser expects; WiFi data gets a
                // zero byte in front, so {0x10,0x20} becomes {0x00,0x10,0x20}.
                if (CurrentConnectionType == ConnectionTypeEnum.USB)
                {
                    String st = BitConverter.ToString(data);

                    WriteToLogFile("USB----> " + data.Length.ToString() + ": " + st);

                    AnalysisResultEnum result = OpCodes.Analyze(data, out errorCode);
                    Analyze(result, errorCode);
                }
                else
                {
                    // the analysis expects a leading byte at [0] set to 0
                    byte[] NewData = new byte[data.Length + 1];
                    NewData[0] = 0;
                    Array.Copy(data, 0, NewData, 1, data.Length);

                    AnalysisResultEnum result = OpCodes.Analyze(NewData, out errorCode);
                    Analyze(result, errorCode);

                }


            }
        }

        protected override void OnDataReceived(object sender, UsbLibrary.USBDataReceivedEventArgs args)
        {
            base.OnDataReceived(sender, args);
        }

        public void OnConnected()
        {
            // Snapshot polling starts before the WiFi parameters are requested.
            StartGetSnapshotTimer();

            // give a lot of info to the client as first comand - should get ON ERROR if air already has this info !
            DorbeRio.OpCodes.EC8xx.MicroAirCommands.SetCommand(DorbeRio.OpCodes.EC8xx.MicroAirCommands.MicroAirCommandsEnum.GetWifiParams);
            InvokeOpCode(GenericOpCodeEnum.MicroAirCommands);
            
        }



        #region SNAPSHOT
        private void StartGetSnapshotTimer()
        {
            Log("StartGetSnapshotTimer " + Comment);

            // The timer is created once; the Change call below also restarts a timer that
            // StopGetSnapshotTimer had paused.
            if (GetSnapshotTimer == null)
                GetSnapshotTimer = new System.Threading.Timer(new TimerCallback(OnGetSnapshotTimer), null, GET_SNAPSHOT_INTERVAL, GET_SNAPSHOT_INTERVAL);

            GetSnapshotTimer.Change(GET_SNAPSHOT_INTERVAL, GET_SNAPSHOT_INTERVAL);
        }

        private void StopGetSnapshotTimer()
        {
            Log("StopGetSnapshotTimer " + Comment);

            // Change(-1,-1) pauses the timer without disposing it, so StartGetSnapshotTimer can
            // reuse it.
            if (GetSnapshotTimer != null)
                GetSnapshotTimer.Change(-1, -1);
        }

        private void OnGetSnapshotTimer(Object stateInfo)
        {
            // Ticks during a download or while offline send nothing, but the timer keeps running.
            if (!Downloading && !Offline)
            {
                DorbeRio.OpCodes.EC8xx.MicroAirCommands.SetCommand(DorbeRio.OpCodes.EC8xx.MicroAirCommands.MicroAirCommandsEnum.GetSnapshot);
                InvokeOpCode(GenericOpCodeEnum.MicroAirCommands);
            }
        }

        #endregion

        /// <summary>
        /// This is the WiFi way to request the next download chunk, since DownloadNext acts only
        /// over USB.
        /// </summary>
        public void SendMicroAirDownloadNext()
        {
            WiFiServer.Log("SendMicroAirDownloadNext");
            DorbeRio.OpCodes.EC8xx.MicroAirCommands.SetCommand(DorbeRio.OpCodes.EC8xx.MicroAirCommands.MicroAirCommandsEnum.NextDownload);
            InvokeOpCode(GenericOpCodeEnum.MicroAirCommands);
        }

        #region STATUS
        private void StartGetStatusTimer()
        {
            Log("StartGetStatusTimer " + Comment);

            // Unlike the snapshot timer, the due time is 0, so a status request is sent as soon as
            // the timer starts.
            if (GetStatusTimer == null)
                GetStatusTimer = new System.Threading.Timer(new TimerCallback(OnGetStatusTimer), null, 0, GET_STATUS_INTERVAL);

            GetStatusTimer.Change(0, GET_STATUS_INTERVAL);

            StatusTimerOn = true;
        }

        private void StopGetStatusTimer()
        {
            Log("StopGetStatusTimer " + Comment);

            if (GetStatusTimer != null)
                GetStatusTimer.Change(-1, -1);

            StatusTimerOn = false;
        }

        private void OnGetStatusTimer(Object stateInfo)
        {
            // Only Downloading is checked here; ticks while offline still invoke the Status
            // opcode.
            if (!Downloading)
            {
                InvokeOpCode(GenericOpCodeEnum.Status);
            }
        }

        protected override void OnStatusArrived()
        {
            // The battery level is set to 50 before the base handling, so 50 is shown whatever
            // value the device returned.
            this.OpCodes.Status.BatteryLevel = 50;

            base.OnStatusArrived();
        }
        #endregion


        public override void Dispose()
        {

            base.Dispose();

        }

        public void CloseConnection()
        {
            // Stops snapshot polling, frees this client's slot in the server's count of connected
            // devices, closes the TCP link, and clears TcpHandler so the next WiFi Send looks it
            // up again.
            StopGetSnapshotTimer();

            // on the server we maintian a list of taken IP's - we mark this one as not in use anymore
            // this will help us to maintain the right number of devices allowed to connect to the server
            WiFiServer.gWiFiServer.UnRegisterWifiClient(TcpHandler);

            if (TcpHandler != null)
                TcpHandler.Close(); // close TCP connection
            TcpHandler = null;


        }

        internal override void Log(string str)
        {
            // The same line goes to both log outputs, formatted as "MicroAir [12345 comment]:
            // text".
            MicroXDevice.WriteToLog(DeviceTypeName + " [" + SerialNumber.ToString() + " " + Comment + "]: " + str);
            MicroXDevice.WriteToLogFile(DeviceTypeName + " [" + SerialNumber.ToString() + " " + Comment + "]: " + str);

        }

        public override DataNetBase.Devices.APIResult Setup()
        {
            APIResult result = base.Setup();

            return result;
        }

        public override DataNetBase.Devices.APIResult CommSetup()
        {
            // Returns Success as soon as the SetWifiParams command is invoked, without waiting for
            // the device to reply.
            WiFiServer.Log("Send CommSetup");
            DorbeRio.OpCodes.EC8xx.MicroAirCommands.SetCommand(DorbeRio.OpCodes.EC8xx.MicroAirCommands.MicroAirCommandsEnum.SetWifiParams);
            InvokeOpCode(GenericOpCodeEnum.MicroAirCommands);
            return APIResult.Success;
        }

        public override DataNetBase.Devices.APIResult DownloadNext()
        {

            // Over WiFi nothing happens here and Success is still returned;
            // SendMicroAirDownloadNext covers that path.
            if (CurrentConnectionType == ConnectionTypeEnum.USB)
            {
                // Does not queue a second DownloadNext while one is already waiting, and still
                // reports Success.
                if (OpCodes.OpCodeQueue.Contains(GenericOpCodeEnum.DownloadNext))
                {
                    Log("GenericOpCodeEnum.DownloadNext ALREADY EXISTS");
                    return APIResult.Success;
                }

                Log("DownloadNext");
                WriteToLogFile("DownloadNext");

                OpCodes.Download.Next();
            }

            return APIResult.Success;
        }

        /// <summary>
        /// this info should be the detailed version for
        /// version screen and report screen
        /// </summary>
        internal override string CreateStringInfoWithData(bool ForCalibration)
        {
            // The text begins with the type, serial number and comment, then either the offline
            // message or the battery and version strings.
            string result = "";

            result += GetDeviceTypeName() + "\r\n";
            result += GetSerialNumberFullString();
            result += Comment + "\r\n";

            if (Offline)
                result += SettingsFile.BaseSettings.GetString("MSG406") + "\r\n";
            else
            {
                result += GetBatteryString();
                result += GetFullVersionString();
            }

            // Only one status part is added, in this order: firmware update, then download
            // progress, then running snapshot values.
            if (UpdatingFirmware)
            {
                switch (DeviceState)
                {
                    case DeviceStateEnum.Ready:
                        result += SettingsFile.BaseSettings.GetString("MSG1459") + OpCodes.FirmwareUpload.FirmwareVersion.ToString();
                        break;

                    case DeviceStateEnum.Upload:
                        result += SettingsFile.BaseSettings.GetString("MSG1460") + OpCodes.FirmwareUpload.ProgressPercent.ToString() + "%";
                        break;
                }
            }

            // as long as we are downloading more informative string.
            else if (Downloading)
                result += SettingsFile.BaseSettings.GetString("MSG1461") + QueueProgress.ToString() + "%";
            else if (Running)
            {

                // With no snapshot time received yet, the header shows the current local time.
                DateTime dtSnapshotTime = DateTime.Now;
                if (SnapshotTime != null)
                    dtSnapshotTime = SnapshotTime.ToDateTime();

                SensorInformation Sensor;
                String Sensorstr = "";
                // Null and inactive sensor slots among the basic sensors are skipped; each
                // remaining sensor adds "Name: value unit alarm-delay". Dry-contact and voltage
                // sensors both show SnapshotExternal.
                for (int i = 0; i < NumberOfBasicSensors; i++)
                {
                    Sensor = SensorInfoList[i];
                    if (Sensor == null)
                        continue;

                    if (!Sensor.ActiveSensor)
                        continue;

                    Sensorstr += Sensor.SensorName + ": ";
                    switch (Sensor.SensorType)
                    {
                        case SensorTypeEnum.Temperature:
                            Sensorstr += SnapshotTemperature.ToString(Sensor.FormatString) + Sensor.SensorUnit;
                            break;

                        case SensorTypeEnum.Humidity:
                            Sensorstr += SnapshotHumidity.ToString(Sensor.FormatString) + Sensor.SensorUnit;
                            break;

                        case SensorTypeEnum.DewPoint:
                            Sensorstr += SnapshotDewpoint.ToString(Sensor.FormatString) + Sensor.SensorUnit;
                            break;

                        case SensorTypeEnum.DryContact:
                        case SensorTypeEnum.VoltageDC:
                            Sensorstr += SnapshotExternal.ToString(Sensor.FormatString) + Sensor.SensorUnit;
                            break;
                    }

                    Sensorstr += " " + Sensor.GetAlarmDelayString(Sensor.GetLastSampleValue(CalibrationMode));

                    Sensorstr += "\r\n";

                }
                // The snapshot header and its time are added only if at least one sensor line was
                // built.
                if (Sensorstr != "")
                {
                    result += SettingsFile.BaseSettings.GetString("MSG531") + SettingsFile.BaseSettings.SPACE + dtSnapshotTime.ToString(SettingsFile.BaseSettings.DateTimeFormat) + "\r\n";
                    result += Sensorstr;
                }

                if (SettingsFile.BaseSettings.ProductionMode)
                {
                    result += "\r\n******* DEBUG ********\r\n";

                    // In production mode, the alarm status of each active sensor in the first six
                    // slots is added.
                    for (var i = 0; i < 6; i++)
                    {
                        Sensor = SensorInfoList[i];

                        if (Sensor == null || !Sensor.ActiveSensor)
                            continue;

                        result += Sensor.SensorName + SettingsFile.BaseSettings.GetString("MSG530") + Sensor.AlarmStatus.ToString() + "\r\n";
                    }

                }

            }

            return result;
        }

    }


}
