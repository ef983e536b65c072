/*
 * Holds the PicoLite2 opcode objects for one device and sends each incoming report to the object
 * that parses it. The constructor assigns the PicoLite2 versions to the inherited opcode fields
 * and adds SetTimeDifference. Initialize must run afterwards so every opcode, SetTimeDifference
 * included, receives the send delegate. Analyze is the entry point for received data: it checks
 * first for the Next acknowledgement, then switches on the ack opcode. It returns an
 * AnalysisResultEnum that tells the caller what to do next, such as fetching another packet. Codes
 * it does not handle go to the inherited Analyze.
 */
using System;

namespace DorbeRio.OpCodes.PicoLite2
{
    using PicoLite;
    using Devices;
    using Settings;

    [Serializable]
    public class OpCodeList : PicoLite.OpCodeList
    {
        /// <summary>
        /// This field exists only in this list, so Initialize wires its Send delegate separately.
        /// </summary>
        public SetTimeDifference SetTimeDifference;
        
        public OpCodeList(MicroXDevice deviceInfo)
            : base(deviceInfo)
        {
            // Names resolve to the PicoLite2 namespace first, so Status2, Status, Setup, Download
            // and OnlineDataPacket here are the PicoLite2 classes. FirmwareUploadDone is named as
            // the PicoLite one.
            try
            {
                //  Default OpCodes
                Status2 = new Status2(deviceInfo);
                Status = new Status(deviceInfo);
                Setup = new Setup(deviceInfo);
                this.FirmwareUploadDone = new PicoLite.FirmwareUploadDone(deviceInfo);
                DataPacket = new DataPacket(deviceInfo);
                TimeStampPacket = new TimeStampPacket(deviceInfo);
                Download = new Download(deviceInfo);
                this.OnlineDataPacket = new OnlineDataPacket(deviceInfo);
                SetTimeDifference = new SetTimeDifference(deviceInfo);

            }
            catch (Exception err)
            {
                throw err;
            }

        }

        public override void Initialize(SendDelegate Method, AddSensorReadingDelegate AddSensorReading, AddTimeStampDelegate AddTimeStamp)
        {
            base.Initialize(Method, AddSensorReading, AddTimeStamp);
            // Set after base.Initialize has wired the inherited opcodes.
            this.SetTimeDifference.Send = Method;
        }

        public override AnalysisResultEnum Analyze(byte[] data, out ErrorCodeEnum errorCode)
        {
            // data[1] is the StartByte position. A value of 0xE0 there is treated as the Next
            // acknowledgement before any opcode lookup, so such a report never reaches the switch.
            AnalysisResultEnum Result;
            // errorCode stays None unless a branch that calls base.Analyze sets it.
            errorCode = ErrorCodeEnum.None;

            // DOWNLOAD NEXT PACKET //
            if (data[1] == 0xE0) // Next OpCode Acknowledged.
                Result = AnalysisResultEnum.DownloadNextPacket;

            // PROCESS OPCODE //  
            else
                switch ((OpCodeAckEnum)ParseAckOpCode(data))
                {

                    // Status2, SetTimeDifference and GetDebugMode replies only update their opcode
                    // objects and ask nothing more of the caller.
                    case OpCodeAckEnum.Status2:
                        Status2.ParseAck(ref data);
                        Result = AnalysisResultEnum.None;
                        break;
                    case OpCodeAckEnum.SetTimeDifference:
                        SetTimeDifference.ParseAck(ref data);
                        Result = AnalysisResultEnum.None;
                        break;
                    case OpCodeAckEnum.GetDebugMode:
                        GetDebugMode.ParseAck(ref data);
                        Result = AnalysisResultEnum.None;
                        break;
                    
                    case OpCodeAckEnum.DownloadTimeStampInfo:
                        DownloadTimeStamp.ParseAck(ref data);
                        Result = AnalysisResultEnum.TimeStampDownloadInfoReceived;
                        break;

                    // Requires deviceInfo to be a PicoLiteDevice. Calls its SendFictiveFWUploadAck
                    // first, then lets the inherited logic handle the segment reply.
                    case OpCodeAckEnum.FirmwareSegmentUploaded:
                        ((PicoLiteDevice)deviceInfo).SendFictiveFWUploadAck();
                        Result = base.Analyze(data,out errorCode);
                        break;
                    
                    // Online timestamps are ignored until the device is Ready. DownloadStartTime
                    // is updated through the ref argument. A stopped device reports the packet as
                    // part of a download and a running one as live data. A parse error is logged
                    // and yields None.
                    case OpCodeAckEnum.OnlineTimeStamp:
                        if (deviceInfo.Ready)
                        {
                            try
                            {
                                OnlineTimeStamp.ParseAck(data, ref deviceInfo.DownloadStartTime);
                                if (!deviceInfo.Running)
                                    Result = AnalysisResultEnum.DownloadPacketReceived;
                                else
                                    Result = AnalysisResultEnum.OnlinePacketReceived;
                            }
                            catch (Exception err)
                            {
                                deviceInfo.Log(err.Message);
                                Result = AnalysisResultEnum.None;
                            }
                        }
                        else
                            Result = AnalysisResultEnum.None;
                        break;

                    case OpCodeAckEnum.OnlineDataPacket:
                        // Passes the report to an Analyze overload keyed by the EC8xx enum value.
                        Result = Analyze(EC8xx.OpCodeAckEnum.OnlineDataPacket, data, ref errorCode);
                        break;

                    case OpCodeAckEnum.TimeStampPacket:
                        try
                        {
                            // Downloading is true only while the packet is parsed. The finally
                            // block clears it even when parsing throws, and in that case Error is
                            // returned.
                            deviceInfo.Downloading = true;
                            if (TimeStampPacket.ParseAck(data) == Generic.DataPacket.Result.NextPacketAvailable)
                                Result = AnalysisResultEnum.DownloadNextTimeStampPacket;
                            else
                                Result = AnalysisResultEnum.FinishedDownloadingTimeStamps;
                        }
                        catch (Exception err)
                        {
                            deviceInfo.Log(err.Message);
                            Result = AnalysisResultEnum.Error;
                        }
                        finally
                        {
                            deviceInfo.Downloading = false;
                        }
                        break;

                    case OpCodeAckEnum.TestHardware:
                        Test.ParseAck(ref data);
                        ((PicoLiteDevice)deviceInfo).HardwareTestComplete();
                        Result = AnalysisResultEnum.None;
                        break;
                    
                    case OpCodeAckEnum.MicroAirCommand:
                        // The byte at StartByte is overwritten with 67 before base analysis. The
                        // change is made in the caller's array, so it remains after Analyze
                        // returns.
                        data[deviceInfo.StartByte] = 67;
                        Result = base.Analyze(data,out errorCode);
                        break;

                    // Status has no body of its own and shares the default branch.
                    case OpCodeAckEnum.Status:

                    default:
                        Result = base.Analyze(data,out errorCode);
                        break;
                }
            return Result;
        }

    }


}
