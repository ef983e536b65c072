using System;
using DorbeRio.Devices;
using DataNetBase.Devices;
using AuxiliaryLibrary.Tools;
using System.Collections;
using System.Collections.Generic;

namespace DorbeRio.OpCodes.ML1
{
    /// <summary>
    /// List of operation codes Micro-Lab supports, with parsing functions, CRC functions, and dynamic construction of the communication packets.
    /// </summary>
    public class OpCodeList : DorbeRio.OpCodes.OpCodeList
    {
        /// <summary>This op code is received from Micro-Lab when an error in the command was detected by the device. </summary>
        public WrongData WrongData;
        /// <summary>This field indicates that a communication packet was received with a wrong checksum.</summary>
        public WrongCheckSum WrongCheckSum;

        /// <summary>Queue of incoming op code frames waiting to be analyzed.</summary>
        [NonSerialized]
        protected DataQueueManager<OpCodeAckEnum> DataQueue;

        /// <summary>Indicates whether auto setup is supported.</summary>
        public override bool AutosetupSupported { get { return false; } }

        /// <summary>
        /// Returns an op code by its ack.
        /// </summary>
        /// <param name="OpCodeAck">The op code's ack byte.</param>
        /// <returns>Op code.</returns>
        public OpCode this[OpCodeAckEnum OpCodeAck]
        {
            get
            {
                switch (OpCodeAck)
                {
                    case OpCodeAckEnum.Status: { return Status; }
                    case OpCodeAckEnum.DataPacket: { return DataPacket; }
                    case OpCodeAckEnum.ErrorWrongCheckSum: { return WrongCheckSum; }
                    case OpCodeAckEnum.ErrorWrongData: { return WrongData; }
                }

                // Acks without an entry here give null, so a caller that reads InReportSize from
                // the result fails on any ack other than these four.
                return null;
            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="deviceInfo">The device's general information.</param>
        public OpCodeList(MicroXDevice deviceInfo) : base(deviceInfo, Settings.ProtocolTypeEnum.ML1)
        {
            // Every op code object is built with the same device info, so they all read and update
            // one shared device state.
            Setup = new Setup(deviceInfo);
            Status = new Status(deviceInfo);
            Run = new Run(deviceInfo);
            Stop = new Stop(deviceInfo);
            Download = new Download(deviceInfo);
            SetSN = new SetSN(deviceInfo);
            DataPacket = new DataPacket(deviceInfo);
            WrongData = new WrongData(deviceInfo);
            WrongCheckSum = new WrongCheckSum(deviceInfo);
        }

        /// <summary>
        /// Initializes all the op codes with add sensor reading and add time stamp callbacks.
        /// </summary>
        /// <param name="AddSensorReading">Callback for add sensor reading callbacks.</param>
        /// <param name="AddTimeStamp">Callback for add time stamp callbacks.</param>
        public override void Initialize(SendDelegate Method, AddSensorReadingDelegate AddSensorReading, AddTimeStampDelegate AddTimeStamp)
        {
            // The frame queue is recreated on each Initialize, so any partial frame left from an
            // earlier session is dropped.
            DataQueue = new DataQueueManager<OpCodeAckEnum>();
            base.Initialize(Method, AddSensorReading, AddTimeStamp);
            // The data packet op code gets the callbacks directly, because it is the one that
            // turns download frames into readings and timestamps.
            DataPacket.AddSensorReading = AddSensorReading;
            DataPacket.AddTimeStamp = AddTimeStamp;
        }

        /// <summary>
        /// Not supported.
        /// </summary>
        /// <param name="data">Report.</param>
        /// <returns>Op code ack.</returns>
        /// <exception cref="NotSupportedException"> Not supported.</exception>
        protected override Enum ParseAckOpCode(byte[] data)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Parses incoming responses (reports) from Micro-Lab.
        /// </summary>
        /// <param name="data">Report.</param>
        /// <returns>Op code.</returns>
        protected DataOpCodePair<OpCodeAckEnum>[] ParseDataOpCode(byte[] data)
        {
            try
            {
                List<DataOpCodePair<OpCodeAckEnum>> DataOpCodeList = new List<DataOpCodePair<OpCodeAckEnum>>();

                // An empty buffer yields no pairs at all, so nothing is queued and nothing is
                // appended to a pending frame.
                if (data.Length < 1) return DataOpCodeList.ToArray();
                // Matching is done on the hex text, so each byte is two characters and every index
                // and length below counts characters.
                string hexData = Transformation.ByteArrayToHexString(data);

                // The ack that occurs first by position in the buffer is used; bytes before it are
                // parsed again recursively.
                int firstAckIndex = FindFirstAckIndex(hexData);
                foreach (OpCodeAckEnum opAck in Enum.GetValues(typeof(OpCodeAckEnum)))
                {
                    if (opAck == OpCodeAckEnum.OpCodeNotFound)
                        continue;

                    string ackString = Transformation.ByteArrayToHexString(OpCodes.Ack.GetOpCodeByteArray(opAck));
                    // An ack with no bytes would match at position zero of any buffer, so it is
                    // skipped.
                    if (ackString.Length < 1) continue;

                    // A hex match can start in the middle of a byte when a pattern spans a byte
                    // boundary, so only matches at an even index are taken.
                    int opAckIndex = FindAckIndex(hexData, ackString);
                    if (opAckIndex == -1 || opAckIndex != firstAckIndex)
                        continue;

                    
                    // For example, an InReportSize of 8 bytes gives 16 hex characters.
                    int BytesInReport = this[opAck].InReportSize * 2; // in hex chars (characters)
                    int NextOpCodeIndex = opAckIndex + BytesInReport;

                    byte[] PreviousData = Transformation.HexStringToByteArray(hexData.Substring(0, opAckIndex));
                    // Bytes before the ack are split up the same way so that earlier frames, or a
                    // tail of a pending frame, keep their order in the list.
                    var aux = ParseDataOpCode(PreviousData);
                    DataOpCodeList.AddRange(aux);

                    // If the buffer ends before the full report size, only what is there is taken
                    // and the frame is flagged pending. For example, 16 expected characters with
                    // 10 left gives a 5 byte pending frame.
                    int cnt = Math.Min(BytesInReport, hexData.Length - opAckIndex);
                    byte[] packet = Transformation.HexStringToByteArray(hexData.Substring(opAckIndex, cnt));

                    DataOpCodeList.Add(new DataOpCodePair<OpCodeAckEnum>(opAck, packet, (cnt < BytesInReport) )); // it's pending if cnt < BytesInReport 

                    // Anything after a complete frame may hold more frames, so it is parsed
                    // recursively.
                    if (NextOpCodeIndex < hexData.Length)
                    {
                        byte[] NextBytesData = Transformation.HexStringToByteArray(hexData.Substring(NextOpCodeIndex));

                        DataOpCodeList.AddRange(ParseDataOpCode(NextBytesData));
                    }

                    break;
                }

                // A buffer with no known ack comes back as one not-found pair, which the caller
                // treats as a continuation of a pending frame.
                if (DataOpCodeList.Count < 1)
                    DataOpCodeList.Add(new DataOpCodePair<OpCodeAckEnum>(OpCodeAckEnum.OpCodeNotFound, data));

                return DataOpCodeList.ToArray();
            }
            catch (Exception ex)
            {
                // This reads the data again, so an empty or too short buffer raises an index error
                // here instead of the wrapped message.
                throw new Exception("Ack opcode " + data[OpCodes.StartByte] + " not found: " + ex.Message);
            }

        }

        /// <summary>
        /// Analyzes the incoming data stream.
        /// </summary>
        /// <param name="data">Data packet.</param>
        /// <param name="errorCode">Error code.</param>
        /// <returns>Analysis result enum.</returns>
        public override AnalysisResultEnum Analyze(byte[] data, out ErrorCodeEnum errorCode)
        {
            errorCode = ErrorCodeEnum.None;
            AnalysisResultEnum ret = AnalysisResultEnum.None;

            // The lock keeps concurrent receive calls from interleaving their frames in the queue.
            lock (AnalyzeLock)
            {
                // get the incoming data and pass it to the data queue manager
                // go through the queue manager and handle accordingly
                SortOutIncomingDataStream(data);
                // A result other than None from any frame in the batch is kept and returned.
                while (DataQueue.Count > 0)
                {
                    AnalysisResultEnum result = Analyze();
                    if (result != AnalysisResultEnum.None) ret = result;
                }
                return ret;
            }
        }

        public APIResult AddWakeUpToList(GenericOpCodeEnum genericOpCode)
        {
            // Download-next requests are not logged, because they come once per packet.
            if (genericOpCode != GenericOpCodeEnum.DownloadNext) ((GenericDevice)deviceInfo).Log(">> Adding command [" + genericOpCode.ToString() + "] to queue...");

            // A command that is already queued stays where it is and is not moved to the front.
            if (OpCodeQueue.Contains(genericOpCode))
            {
                return APIResult.Success;
            }

            GenericOpCodeEnum[] queueArray = OpCodeQueue.ToArray();

            // The queue is rebuilt so that the new command is first and the others keep their old
            // order.
            OpCodeQueue.Clear();
            OpCodeQueue.Enqueue(genericOpCode);

            foreach (GenericOpCodeEnum OpCodeEnumItem in queueArray) OpCodeQueue.Enqueue(OpCodeEnumItem);
            return APIResult.Success;
        }

        /// <summary>
        /// Analyzes a new frame according to its op code.
        /// </summary>
        /// <returns>Analyis result.</returns>
        public AnalysisResultEnum Analyze()
        {
            if (DataQueue.Count < 1) return AnalysisResultEnum.None;
            DataOpCodePair<OpCodeAckEnum> currentCommand = DataQueue.Dequeue();
            // A frame with a bad CRC is dropped without notice and the result is None.
            if (!currentCommand.ValidCRC()) return AnalysisResultEnum.None;

            OpCodeAckEnum OpCodeAck = currentCommand.OpCode;
            byte[] data = currentCommand.data;

            ((GenericDevice)deviceInfo).Log("Analyzing " + OpCodeAck.ToString());

            switch (OpCodeAck)
            {
                case OpCodeAckEnum.Status:
                {
                    deviceInfo.LastCommunicationTime = DateTime.Now;
                    // A status reply is taken as the answer to a pending run or stop request, so
                    // their timers are ended here.
                    if (OpCodeRequestTimers.Contains(GenericOpCodeEnum.Run)) EndInvokeOpCode(GenericOpCodeEnum.Run);
                    if (OpCodeRequestTimers.Contains(GenericOpCodeEnum.Stop)) EndInvokeOpCode(GenericOpCodeEnum.Stop);
                    deviceInfo.Downloading = false;

                    Status.ParseAck(ref data);
                    break;
                }

                case OpCodeAckEnum.DataPacket:
                {
                    deviceInfo.LastCommunicationTime = DateTime.Now;
                    // When downloads are ignored, the frame still updates the communication time
                    // but is not parsed.
                    if (deviceInfo.IgnoreDownload)
                    {
                        deviceInfo.Downloading = false;
                        break;
                    }

                    EndInvokeOpCode(GenericOpCodeEnum.Download);
                    EndInvokeOpCode(GenericOpCodeEnum.DownloadNext);

                        if (deviceInfo.Ready)
                        {
                            deviceInfo.Downloading = true;

                            DorbeRio.OpCodes.Generic.DataPacket.Result dataPacketResult = DataPacket.ParseAck(data, ref deviceInfo.DownloadStartTime);
                            // Progress is a percentage of packets; for example, packet 30 of 120
                            // gives 25. With zero packets the division gives an infinite or NaN
                            // value before the byte cast.
                            deviceInfo.QueueProgress = (byte)((deviceInfo.CurrentDownloadPacketNumber * 100.0) / deviceInfo.NumberOfDownloadPackets);

                            if (((GenericDevice)deviceInfo).DeviceIconBox != null) ((GenericDevice)deviceInfo).DeviceIconBox.UpdateQueueProgress(deviceInfo.QueueProgress, true);

                            // The last packet clears the downloading flag before the finished
                            // result is returned.
                            if (deviceInfo.CurrentDownloadPacketNumber == deviceInfo.NumberOfDownloadPackets)
                            {
                                deviceInfo.Downloading = false;
                            }

                            if (deviceInfo.CurrentDownloadPacketNumber == deviceInfo.NumberOfDownloadPackets)
                                return AnalysisResultEnum.FinishedDownloading;
                        }

                    break;
                }

                case OpCodeAckEnum.ErrorWrongCheckSum:
                {
                    MicroLiteIDevice.WriteToLog("Checksum failed");
                    break;
                }

                case OpCodeAckEnum.ErrorWrongData:
                {
                    MicroLiteIDevice.WriteToLog("General error");
                    break;
                }

                default:
                {
                    MicroLiteIDevice.WriteToLog("Unknown OpCode");
                    break;
                }
            }

            return AnalysisResultEnum.None;
        }

        private static int FindAckIndex(string hexData, string ackString)
        {
            int index = hexData.IndexOf(ackString);
            while (index != -1 && index % 2 != 0)
                index = hexData.IndexOf(ackString, index + 1);
            return index;
        }

        private int FindFirstAckIndex(string hexData)
        {
            int first = -1;
            foreach (OpCodeAckEnum opAck in Enum.GetValues(typeof(OpCodeAckEnum)))
            {
                if (opAck == OpCodeAckEnum.OpCodeNotFound) continue;
                string ackString = Transformation.ByteArrayToHexString(OpCodes.Ack.GetOpCodeByteArray(opAck));
                if (ackString.Length < 1) continue;
                int index = FindAckIndex(hexData, ackString);
                if (index != -1 && (first == -1 || index < first)) first = index;
            }
            return first;
        }

        protected override void SortOutIncomingDataStream(byte[] data)
        {
            try
            {
                DataOpCodePair<OpCodeAckEnum>[] dataOpCodePairList = ParseDataOpCode(data);

                foreach (DataOpCodePair<OpCodeAckEnum> dataOpCodePair in dataOpCodePairList)
                {
                    if (dataOpCodePair.OpCode != OpCodeAckEnum.OpCodeNotFound)
                    {
                        // A pending frame is kept with its expected size, so later not-found
                        // chunks can be appended until it is complete.
                        if (dataOpCodePair.Pending)
                            DataQueue.AddPendingCommand(dataOpCodePair.OpCode, dataOpCodePair.data, this[dataOpCodePair.OpCode].InReportSize);
                        else DataQueue.Enqueue(dataOpCodePair);
                    }
                    else
                    {
                        // the packet is appended to the last one in the queue. Not a new packet.
                        // the last packet in the queue should be flagged as pending until packet is completed
                        if (DataQueue.IsPending)
                            DataQueue.Append(dataOpCodePair.data);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
