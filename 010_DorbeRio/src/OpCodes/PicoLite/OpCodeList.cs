/*
 * Holds the PicoLite opcode objects and dispatches incoming reports to them. The constructor
 * replaces the base list's opcodes with PicoLite versions. Initialize gives them the device's send
 * method and the reading callbacks. Analyze reads the ack code, lets the matching opcode parse the
 * report and returns what the caller should do next, passing codes it does not handle to the EC8xx
 * base Analyze. The time-stamp and debug opcodes get their send method and callbacks only through
 * Initialize.
 */
using System;
using DorbeRio;
using DorbeRio.Devices;
using DorbeRio.Settings;
using DataNetBase.Sensors;

namespace DorbeRio.OpCodes.PicoLite
{
    [Serializable]
    public class OpCodeList : EC8xx.OpCodeList
    {
        public OpCodeList(MicroXDevice deviceInfo)
            : base(deviceInfo, ProtocolTypeEnum.PicoLite)
        {
            try
            {
                Test = new TestHardware(deviceInfo);
                Status = new DorbeRio.OpCodes.PicoLite.Status(deviceInfo);
                Setup = new PicoLite.Setup(deviceInfo);
                FirmwareUploadDone = new FirmwareUploadDone(deviceInfo);
                DataPacket = new DataPacket(deviceInfo);
                TimeStampPacket = new TimeStampPacket(deviceInfo);
                Download = new PicoLite.Download(deviceInfo);
                DownloadTimeStamp = new DownloadTimeStamp(deviceInfo);
                Reset = new Reset(deviceInfo);
                // Online data packets keep the EC8xx implementation.
                OnlineDataPacket = new EC8xx.OnlineDataPacket(deviceInfo);
                OnlineTimeStamp = new OnlineTimeStamp(deviceInfo);
                SetDebugMode = new SetDebugMode(deviceInfo);
                GetDebugMode = new GetDebugMode(deviceInfo);
                MarkTimeStamp = new MarkTimeStamp(deviceInfo);
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }
        public override AnalysisResultEnum Analyze(byte[] data, out ErrorCodeEnum errorCode)
        {
            errorCode = ErrorCodeEnum.None;

            // A report whose byte at index 1 is 224 asks for the next packet and is answered
            // before any opcode is parsed.
            if (data[1] == 224)
            {
                return AnalysisResultEnum.DownloadNextPacket;
            }

            OpCodeAckEnum receivedOpCode = (OpCodeAckEnum)(object)ParseAckOpCode(data);
            switch (receivedOpCode)
            {
                case OpCodeAckEnum.GetDebugMode:
                    GetDebugMode.ParseAck(ref data);
                    // Debug mode acks only update GetDebugMode, and Analyze returns None.
                    break;
                case OpCodeAckEnum.DownloadTimeStampInfo:
                    DownloadTimeStamp.ParseAck(ref data);
                    return AnalysisResultEnum.TimeStampDownloadInfoReceived;
                // Calls the device's SendFictiveFWUploadAck, then lets the base class handle the
                // ack.
                case OpCodeAckEnum.FirmwareSegmentUploaded:
                    (deviceInfo as PicoLiteDevice).SendFictiveFWUploadAck();
                    return base.Analyze(data, out errorCode);
                case OpCodeAckEnum.OnlineTimeStamp:
                    // Online time stamps are ignored until the device is Ready. Parsing updates
                    // the device's DownloadStartTime, and a device that is not Running gets the
                    // result as a download packet.
                    if (deviceInfo.Ready)
                    {
                        try
                        {
                            OnlineTimeStamp.ParseAck(data, ref deviceInfo.DownloadStartTime);
                            if(!deviceInfo.Running)
                            {
                                return AnalysisResultEnum.DownloadPacketReceived;
                            }
                            return AnalysisResultEnum.OnlinePacketReceived;
                        }
                        catch (Exception ex)
                        {
                            // A parse failure is logged and the report yields None.
                            deviceInfo.Log(ex.Message);
                        }
                    }
                    break;
                case OpCodeAckEnum.OnlineDataPacket:
                    // Delegates to the base overload with a fixed EC8xx ack value.
                    return Analyze((EC8xx.OpCodeAckEnum)38, data, ref errorCode);
                case OpCodeAckEnum.TimeStampPacket:
                    try
                    {
                        // Downloading is true only while the packet is parsed; the finally block
                        // clears it both on return and on error.
                        deviceInfo.Downloading = true;
                        // Any result other than NextPacketAvailable ends the time-stamp download.
                        if (TimeStampPacket.ParseAck(data) == DorbeRio.OpCodes.Generic.DataPacket.Result.NextPacketAvailable)
                            return AnalysisResultEnum.DownloadNextTimeStampPacket;
                        else
                            return AnalysisResultEnum.FinishedDownloadingTimeStamps;
                    }
                    catch (Exception ex)
                    {
                        deviceInfo.Log(ex.Message);
                        return AnalysisResultEnum.Error;
                    }
                    finally
                    {
                        deviceInfo.Downloading = false;
                    }
                case (OpCodeAckEnum)0x44:
                    {
                        // Ack code 0x44 is rewritten to 0x43 in the caller's array, so the base
                        // class handles it as that code.
                        data[deviceInfo.StartByte] = 0x43;
                        return base.Analyze(data, out errorCode);
                    }
                case OpCodeAckEnum.TestHardware:
                    // After parsing, the device is told the test has finished, which needs
                    // deviceInfo to be a PicoLiteDevice.
                    Test.ParseAck(ref data);
                    (deviceInfo as PicoLiteDevice).HardwareTestComplete();
                    break;
                default:
                    return base.Analyze(data, out errorCode);
            }
            return AnalysisResultEnum.None;
        }
        public override void Initialize(SendDelegate Method, AddSensorReadingDelegate AddSensorReading, AddTimeStampDelegate AddTimeStamp)
        {
            base.Initialize(Method, AddSensorReading, AddTimeStamp);
            // The opcodes the base list does not wire get the same send method.
            Reset.Send = 
            DownloadTimeStamp.Send = 
            TimeStampPacket.Send = 
            Test.Send = 
            SetDebugMode.Send =
            GetDebugMode.Send = 
            MarkTimeStamp.Send = Method;

            // Time-stamp packets store readings and annotated stamps through the callbacks passed
            // in.
            TimeStampPacket.AddSensorReading = AddSensorReading;
            TimeStampPacket.AddTimeStamp = AddTimeStamp;
        }
        public override void Initialize(MicroXDevice deviceInfo, SendDelegate Method, AddSensorReadingDelegate AddSensorReading, AddTimeStampDelegate AddTimeStamp)
        {
            // Binds the PicoLite-specific opcodes to the device, then lets the base bind its own
            // opcodes and wire the delegates.
            Reset.Initialize(deviceInfo);
            DownloadTimeStamp.Initialize(deviceInfo);
            TimeStampPacket.Initialize(deviceInfo);
            Test.Initialize(deviceInfo);
            SetBoomerang.Initialize(deviceInfo);
            GetBoomerang.Initialize(deviceInfo);
            SetDebugMode.Initialize(deviceInfo);
            GetDebugMode.Initialize(deviceInfo);
            MarkTimeStamp.Initialize(deviceInfo);
            base.Initialize(deviceInfo, Method, AddSensorReading, AddTimeStamp);
        }
    }
}
