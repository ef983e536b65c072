/*
 * Assembles the EC8xx opcode objects for one device and routes each incoming report to the object
 * that decodes it. The constructor builds every object, choosing Ver2 classes from the device's
 * Mivara flags; Initialize then runs the version check, which may rebuild some objects, and wires
 * the send delegate and the sensor-reading and timestamp callbacks. Analyze reads the ack opcode
 * at the report's start byte, lets the matching object parse the report, and turns the outcome
 * into an AnalysisResultEnum for the caller. The data parsers write deviceInfo.DownloadStartTime
 * by reference.
 */
using System;
using DorbeRio.OpCodes.Generic;
using DorbeRio.Devices;
using DorbeRio.Settings;

namespace DorbeRio.OpCodes.EC8xx
{
    /// <summary>
    /// Represents the list of OpCodes used for this specific device and protocol.
    /// </summary>
    [Serializable]
    public class OpCodeList : DorbeRio.OpCodes.OpCodeList
    {
        public override bool AutosetupSupported => true;
        
        /// <summary>
        /// Default Opcode Creator for Legacy Decoders
        /// </summary>
        /// <param name="deviceInfo"></param>
        public OpCodeList(MicroXDevice deviceInfo): this(deviceInfo, deviceInfo.Protocol)
        {

        }

        /// <summary>
        /// Opcode Creatpr for Legacy Decoders
        /// </summary>
        /// <param name="deviceInfo"></param>
        /// <param name="ProtocolType"></param>
        protected OpCodeList(MicroXDevice deviceInfo, ProtocolTypeEnum ProtocolType)
            : base(deviceInfo, ProtocolType)
        {
            try
            {
                // Each object is created once per device here; CheckVersionIntegrity may replace
                // three of them later.
                Setup = new Setup(deviceInfo);
                Status = new Status(deviceInfo);
                // Status2 and SetDefinedSensor switch on SupportsMivaraV1, while the calibration
                // pair below switches on SupportsMivaraV2.
                Status2 = deviceInfo.SupportsMivaraV1 ?  new Status2Ver2(deviceInfo) : new Status2(deviceInfo);
                Run = new Run(deviceInfo);
                Stop = new Stop(deviceInfo);
                Download = new Download(deviceInfo);
                SetSN = new SetSN(deviceInfo);
                TimerRun = new TimerRun(deviceInfo);
                DataPacket = new DataPacket(deviceInfo);
                OnlineDataPacket = new OnlineDataPacket(deviceInfo);
                OnlineTimeStamp = new OnlineTimeStamp(deviceInfo);
                // GetCalibration also decodes the reply to SetCalibration, since Analyze routes
                // the Calibration ack only to GetCalibration, so both come from the same flag.
                SetCalibration = deviceInfo.SupportsMivaraV2 ? new SetCalibrationVer2(deviceInfo) : new SetCalibration(deviceInfo);
                GetCalibration = deviceInfo.SupportsMivaraV2 ? new GetCalibrationVer2(deviceInfo) : new GetCalibration(deviceInfo);
                FirmwareUpload = new FirmwareUpload(deviceInfo);
                FirmwareUploadDone = new FirmwareUploadDone(deviceInfo);
                FirmwareSegmentUploaded = new FirmwareSegmentUploaded(deviceInfo);
                SetDefinedSensor = deviceInfo.SupportsMivaraV1 ? new SetDefinedSensorVer2(deviceInfo) : new SetDefinedSensor(deviceInfo);
                SetMemorySize = new SetMemorySize(deviceInfo);
                GetBoomerang = new GetBoomerang(deviceInfo);
                SetBoomerang = new SetBoomerang(deviceInfo);
                DefaultCalibration = new DefaultCalibration(deviceInfo);
                SetDFU = new SetDFU(deviceInfo);
                EraseEprom = new EraseEprom(deviceInfo);
                MicroAirCommands = new MicroAirCommands(deviceInfo);
                SnapshotDataPacket = new SnapshotDataPacket(deviceInfo);
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public override void Initialize(SendDelegate Method, AddSensorReadingDelegate AddSensorReading, AddTimeStampDelegate AddTimeStamp)
        {
            base.Initialize(Method, AddSensorReading, AddTimeStamp);
            // Runs before the Send wiring so that objects rebuilt for old versions still receive
            // the delegate.
            CheckVersionIntegrity();
            // Method is assigned to each object this chain names; objects absent from it get no
            // Send here.
            Status2.Send = SetCalibration.Send = GetCalibration.Send = OnlineDataPacket.Send = SetCalibration.Send = GetCalibration.Send
                = TimerRun.Send = FirmwareUpload.Send = FirmwareUploadDone.Send = SetDefinedSensor.Send = SetMemorySize.Send = GetBoomerang.Send = SetBoomerang.Send 
                = SetDFU.Send = EraseEprom.Send = DefaultCalibration.Send = MicroAirCommands.Send = Method;
            // Only the three data parsers receive the reading and timestamp callbacks.
            DataPacket.AddSensorReading = AddSensorReading;
            DataPacket.AddTimeStamp = AddTimeStamp;
            OnlineDataPacket.AddSensorReading = AddSensorReading;
            OnlineDataPacket.AddTimeStamp = AddTimeStamp;
            OnlineTimeStamp.AddSensorReading = AddSensorReading;
            OnlineTimeStamp.AddTimeStamp = AddTimeStamp;
        }
        protected override void CheckVersionIntegrity()
        {
            base.CheckVersionIntegrity();
            // On versions below 1.1 these three objects are rebuilt.
            if (Version < new Version("1.1"))
            {
                GetBoomerang = new GetBoomerang(deviceInfo);
                SetBoomerang = new SetBoomerang(deviceInfo);
                DefaultCalibration = new DefaultCalibration(deviceInfo);
            }
        }

        public override void Initialize( MicroXDevice deviceInfo, SendDelegate Method, AddSensorReadingDelegate AddSensorReading, AddTimeStampDelegate AddTimeStamp)
        {
            // These four are initialized with the device before the base runs its own
            // initialization.
            Status2.Initialize(deviceInfo);
            SetCalibration.Initialize(deviceInfo);
            GetCalibration.Initialize(deviceInfo);
            OnlineDataPacket.Initialize(deviceInfo);
            base.Initialize(deviceInfo, Method, AddSensorReading, AddTimeStamp);
        }

        /// <summary>
        /// First byte of the data array is the Ack's opcode
        /// </summary>
        /// <param name="data"></param>
        protected override Enum ParseAckOpCode(byte[] data)
        {
            try
            {
                // Casting to the enum does not check the value, so an unknown byte reaches
                // Analyze's default branch and yields Error; the catch handles a report too short
                // to hold the opcode.
                return (OpCodeAckEnum)data[deviceInfo.StartByte];
            }
            catch (Exception)
            {
                throw new Exception("Ack opcode " + data[OpCodes.StartByte] + " not found");
            }
        }

        /// <summary>
        /// Analyzes byte array and determines the type of acknowledgment on it.
        /// Depending on the type of acknowledgment, specific parameters are placed are changed to reflect the acknowledgment report.
        /// </summary>
        /// <param name="opCodeAckEnum"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        protected AnalysisResultEnum Analyze(OpCodeAckEnum opCodeAckEnum, byte[] data, ref ErrorCodeEnum errorCode)
        {
            // Cases that break end with None, and a report that arrives while deviceInfo.Ready is
            // false is ignored the same way.
            switch (opCodeAckEnum)
            {
                case OpCodeAckEnum.Status:
                    Status.ParseAck(ref data);
                    break;
                case OpCodeAckEnum.Status2:
                    Status2.ParseAck(ref data);
                    break;
                case OpCodeAckEnum.DefaultCalibration:
                    DefaultCalibration.ParseAck(ref data);
                    break;
                case OpCodeAckEnum.Calibration:
                    GetCalibration.ParseAck(ref data);
                    // This ack also answers SetCalibration, which cannot parse its own reply.
                    return AnalysisResultEnum.Calibration;
                case OpCodeAckEnum.DataPacket:
                    if (deviceInfo.Ready)
                    {
                        // Downloading stays true until a parse reports EndOfPackets.
                        deviceInfo.Downloading = true;
                        try
                        {
                            switch (DataPacket.ParseAck(data, ref deviceInfo.DownloadStartTime))
                            {
                                case Generic.DataPacket.Result.NextPacketAvailable:
                                    return AnalysisResultEnum.DownloadNextPacket;
                                case Generic.DataPacket.Result.Error:
                                    return AnalysisResultEnum.Error;
                                case Generic.DataPacket.Result.EndOfPackets:
                                    deviceInfo.Downloading = false;
                                    return AnalysisResultEnum.FinishedDownloading;
                            }
                        }
                        catch (Exception e)
                        {
                            deviceInfo.Log(e.Message);
                            if (e.Message.StartsWith(ErrorCodeEnum.WrongTimeDate.ToString()))
                                errorCode = ErrorCodeEnum.WrongTimeDate;
                            return AnalysisResultEnum.Error;
                        }
                    }
                    break;
                case OpCodeAckEnum.TimeStamp:
                    if (deviceInfo.Ready)
                    {
                        try
                        {
                            // Time-stamp acks are also parsed by DataPacket, but instead of
                            // returning DownloadNextPacket the next packet is requested here and
                            // the result stays None.
                            if (DataPacket.ParseAck(data, ref deviceInfo.DownloadStartTime) == Generic.DataPacket.Result.NextPacketAvailable) Download.Next();
                        }
                        catch (Exception e)
                        {
                            deviceInfo.Log(e.Message);
                            return AnalysisResultEnum.Error;
                        }
                    }
                    break;
                case OpCodeAckEnum.OnlineDataPacket:
                    if (deviceInfo.Ready)
                    {
                        try
                        {
                            OnlineDataPacket.ParseAck(data, ref deviceInfo.DownloadStartTime);
                            // CalibrationMode takes precedence over the normal online result.
                            if (deviceInfo.CalibrationMode) return AnalysisResultEnum.CalibrationMode;
                            return AnalysisResultEnum.OnlinePacketReceived;
                        }
                        catch (Exception e)
                        {
                            deviceInfo.Log(e.Message);
                            return AnalysisResultEnum.Error;
                        }
                    }
                    break;
                case OpCodeAckEnum.OnlineTimeStamp:
                    if (deviceInfo.Ready)
                    {
                        try
                        {
                            OnlineTimeStamp.ParseAck(data, ref deviceInfo.DownloadStartTime);
                            // A timestamp that arrives while the device is not running counts as
                            // part of a download.
                            if (!deviceInfo.Running) return AnalysisResultEnum.DownloadPacketReceived;
                            return AnalysisResultEnum.OnlinePacketReceived;
                        }
                        catch (Exception e)
                        {
                            // Errors here are only logged, and the result falls through to None
                            // rather than Error.
                            deviceInfo.Log(e.Message);
                        }
                    }
                    break;
                case OpCodeAckEnum.DownloadInfo:
                    if (deviceInfo.Ready)
                    {
                        Download.ParseAck(ref data);
                    }
                    // Returned even when the device is not Ready and nothing was parsed.
                    return AnalysisResultEnum.DownloadInfoReceived;
                case OpCodeAckEnum.OpCodeAck:
                    (deviceInfo as MicroLogDevice).OpCodeAckArrivedFor(data, new byte[] { data[2] });
                    break;
                case OpCodeAckEnum.FirmwareSegmentUploaded:
                    FirmwareSegmentUploaded.ParseAck(ref data);
                    break;
                case OpCodeAckEnum.GetBoomerang:
                    GetBoomerang.ParseAck(ref data);
                    // The device is told the boomerang read finished only after the reply is
                    // parsed.
                    deviceInfo.GetBoomerangFinish();
                    break;
                case OpCodeAckEnum.MicroAirCommands:
                    MicroAirCommands.ParseAck(ref data);
                    break;
                case OpCodeAckEnum.GetSnapshot:
                    if (deviceInfo.Ready)
                    {
                        try
                        {
                            SnapshotDataPacket.ParseAck(ref data);
                        }
                        catch (Exception e)
                        {
                            deviceInfo.Log(e.Message);
                            return AnalysisResultEnum.Error;
                        }
                    }
                    break;

                default:
                    // Opcodes without a case here are reported as Error.
                    return AnalysisResultEnum.Error;
            }

            return AnalysisResultEnum.None;
        }

        /// <summary>
        /// HID reports arrive one whole report at a time, so there is no stream to split.
        /// </summary>
        protected override void SortOutIncomingDataStream(byte[] data)
        {
        }

        public override AnalysisResultEnum Analyze(byte[] data, out ErrorCodeEnum errorCode)
        {
            // Only the data-packet path in Analyze can change this.
            errorCode = ErrorCodeEnum.None;
            return Analyze((OpCodeAckEnum)ParseAckOpCode(data), data, ref errorCode);
        }
    }
}
