/*
 * Decodes the logged sample data that an EC8xx device returns in reply to the Download command; it
 * never sends a request of its own. ParseAck checks that the opcode byte is a data-packet or
 * time-stamp ack, then calls ParseData over the rest of the report until only 0xFF padding
 * remains. ParseData reads an optional stamp and an entry count, checks the stamp against the time
 * predicted by the previous packet, and hands each entry to ParseDataAux, which tracks IgnoreMode
 * and reports cup connection changes. ExpectedPacketTime carries that prediction from one packet
 * to the next and is cleared on construction and on any parse error.
 */
using System;
using System.Linq;
using DorbeRio.Devices;

namespace DorbeRio.OpCodes.EC8xx
{
    [Serializable]
    public class DataPacket : DorbeRio.OpCodes.Generic.DataPacket
    {
        public DataPacket(MicroXDevice deviceInfo)
            : this(deviceInfo, deviceInfo.Protocol)
        {
        }

        public DataPacket(MicroXDevice deviceInfo, Settings.ProtocolTypeEnum ProtocolType)
            : base(deviceInfo, ProtocolType)
        {
            // With no expected time, the first packet's stamp is accepted as is and logged as the
            // start time.
            ExpectedPacketTime = null;
        }

        protected override void InitializeOpCodeSend()
        {
            // There's no send Opcode. This packet can only be requested via the Download opcode.
        }

        protected override void InitializeOpCodeAck()
        {
            OpCodeAck = OpCodes.Ack.DataPacket;
            // Keeping this single byte lets VerifyAck accept the 0x25 time-stamp ack as well as
            // the 0x24 data-packet ack.
            OpCodeAckTimeStamp = OpCodes.Ack.TimeStamp[0];
        }

        public override bool ParseAck(ref byte[] data)
        {
            throw new NotSupportedException("Not Implemented. Use ParseAck(data, Status) instead.");
        }
        protected override bool VerifyAck(ref int Index)
        {
            // Index moves past the opcode byte whether or not it matches; OpCodeList.Analyze sends
            // both DataPacket and TimeStamp acks here, which is why either byte passes.
            byte ackByte = InReport[Index++];
            return (ackByte == OpCodeAck[0] || ackByte == OpCodeAckTimeStamp);
        }
        /// <summary>
        /// Parses the acknowledgment packet and returns true if there is more info to download.
        /// </summary>
        /// <param name="data"></param>
        /// <param name="FirstPacketDateTime">out variable. Returns the values of the first entry in this packet.</param>
        /// <returns>true if more packets are available in the pipe.</returns>
        public override Result ParseAck(byte[] data, ref DateTime FirstPacketDateTime)
        {
            bool bl = base.ParseAck(ref data);
            int Index = OpCodes.StartByte;
            // verify possible start bytes
            if (VerifyAck(ref Index))
            {
                // Each ParseData call moves Index past what it read; the loop ends at ReportSize
                // or once everything after Index is 0xFF padding.
                while ((Index < OpCodes.ReportSize) && (!IsReportFilledWith0xFFs(Index)))
                {
                    if (ParseData(ref Index, ref FirstPacketDateTime) == Result.EndOfPackets)
                    {
                        return Result.EndOfPackets;
                    }
                }
            }
            // A failed opcode check also ends here, and OpCodeList.Analyze maps this result to
            // DownloadNextPacket.
            return Result.NextPacketAvailable;
        }

        /// <summary>
        /// Gets whether the Report has been Filled with 0xFFs (empty report)
        /// </summary>
        /// <param name="Index"></param>
        /// <returns></returns>
        private bool IsReportFilledWith0xFFs(int Index)
        {
            // An Index at or past ReportSize checks nothing and counts as padding.
            for (int i = Index; i < OpCodes.ReportSize; i++)
            {
                if (InReport[i] != 0xFF)
                    return false;
            }
            return true;
        }
        protected override Result ParseData(ref int Index, ref DateTime FirstPacketDateTime)
        {

            try
            {
                Time TempTime;
                bool MTS = false;
                int NumberOfEntries;
                NumberOfEntries = 1;    //There's 1 entry in a timestamp entry.
                if (ExpectedPacketTime != null)
                    TempTime = new Time(ExpectedPacketTime);
                else
                    TempTime = new Time();

                // A clear top bit means the entry opens with a stamp that Time parses, advancing
                // Index; with the top bit set no stamp is read and TempTime stays at the expected
                // time, or a new Time if there is none.
                if ((InReport[Index] & 0x80) == 0)
                {
                    try
                    {
                        // Returns true for a timestamp entry; any parsing failure is replaced by a
                        // generic message.
                        MTS = TempTime.ParseDataPacketTime(InReport, ref Index, deviceInfo.OpCodes.Download.StartTimeDate);
                    }
                    catch
                    {
                        throw new Exception("** ERROR with datetime format");
                    }

                    deviceInfo.Log("DataPacket StampTime: " + TempTime.ToString());
                    if (ExpectedPacketTime == null)
                        deviceInfo.Log("Start time: " + TempTime.ToString());
                }

                if (!MTS)
                {
                    // Only the low seven bits count entries; for example a byte of 0x85 gives 5
                    // entries.
                    NumberOfEntries = InReport[Index++] & 0x7F;
                    // An empty group leaves the expected time and packet count untouched; Index is
                    // already past the count byte, so ParseAck goes on with the next byte.
                    if (NumberOfEntries == 0)
                        return Result.NextPacketAvailable;
                    // Counts down once per entry group and stops at zero.
                    if (ExpectedNumberOfPackets != 0)
                        ExpectedNumberOfPackets--;
                }
                else
                    deviceInfo.Log("** TIMESTAMP ENTRY **");

                // Timestamp entries are never checked against the expected time.
                if (!MTS && ExpectedPacketTime != null && TempTime != ExpectedPacketTime)
                {
                    // This sets MessageType on the shared Download object, so a mismatch during a
                    // MemoryFull download is reported as EndOfCycleReached instead of being logged
                    // as an error.
                    if (deviceInfo.OpCodes.Download.MessageType == Generic.Download.MessageTypeEnum.MemoryFull)
                    {
                        deviceInfo.OpCodes.Download.MessageType = DorbeRio.OpCodes.Generic.Download.MessageTypeEnum.EndOfCycleReached;
                    }
                    else
                    {
                        deviceInfo.Log(ErrorCodeEnum.WrongTimeDate + ": Expected packet time differs from actual stamp time" + Environment.NewLine +
                                           "Expected: " + ExpectedPacketTime + Environment.NewLine +
                                           "Received: " + TempTime.ToString());
                        // With the setting on, the received stamp is dropped and the entries keep
                        // the expected spacing.
                        if (Settings.SettingsFile.DorbeRioSettings.AutocorrectSampleTime)
                            TempTime = new Time(ExpectedPacketTime);
                    }
                }

                // FirstPacketDateTime is the caller's DownloadStartTime, so only the first packet
                // parsed while it holds MinValue sets it, one second before that packet's time.
                if (FirstPacketDateTime == DateTime.MinValue)
                    FirstPacketDateTime = (TempTime).ToDateTime().AddSeconds(-1 * 1);//that last bit is to make the plot start $ time units earlier than actual data

                deviceInfo.Log("Packet left: " + ExpectedNumberOfPackets);
                deviceInfo.Log("Number of entries in this packet: " + NumberOfEntries);
                for (int i = 0; i < NumberOfEntries; i++)
                {
                    // The bound counts two bytes for each active sensor; it only logs and does not
                    // stop the loop.
                    if (Index + 2 * deviceInfo.ActiveSensorCount >= OpCodes.ReportSize)
                        deviceInfo.Log("Number of entries reported by device exceeds maximum allowed");

                    // Progress as a percentage: with 3 packets left, 10 entries, i = 0 and 10
                    // packets in the download, 100 - 100*(30+10)/100 = 60. Convert.ToByte throws
                    // if the result falls outside 0 to 255.
                    deviceInfo.QueueProgress = Convert.ToByte(100 - (100 * ((ExpectedNumberOfPackets * NumberOfEntries) + NumberOfEntries - i) / (deviceInfo.OpCodes.Download.NumberOfPackets * NumberOfEntries)));


                    ParseDataAux(ref Index, TempTime, (TimeStampStateEnum)(MTS ? 1 : 0));

                    // Only regular entries advance time, each by TimeBetweenSamples.
                    if (!MTS)
                        TempTime.Increase(deviceInfo.TimeBetweenSamples);
                }

                if (MTS)
                    return Result.NextPacketAvailable;

                // The time after the last entry becomes the prediction for the next packet: a
                // stamp T with 5 entries at interval D gives T + 5D.
                ExpectedPacketTime = new Time(TempTime);
                return Result.NextPacketAvailable;
            }
            catch (Exception e)
            {
                // Clearing the prediction keeps a failed packet from causing a mismatch on the
                // next one; the error is logged and rethrown to OpCodeList.Analyze.
                ExpectedPacketTime = null;
                deviceInfo.Log(e.Message);
                throw e;
            }
        }
        protected override void PopulateReport()
        {
            // There is no send opcode, so no outgoing report is ever built.
            throw new Exception("Illegal function call PopulateReport");
        }

        protected virtual void ParseDataAux(ref int Index, Time StampTime, TimeStampStateEnum TimeStampState)
        {
            // The previous IgnoreMode is kept so a change can be detected after the base call.
            bool prevMode = IgnoreMode;
            // Applies only when USBRunnable is false for sensor 2 and two bytes remain at Index;
            // SensorInfoList needs at least three entries.
            if (!deviceInfo.SensorInfoList[2].USBRunnable && Index < InReport.Count() - 1)
            {
                // Two 0xFF bytes at the entry's start set IgnoreMode; anything else clears it.
                IgnoreMode = InReport[Index] == 0xFF && InReport[Index + 1] == 0xFF;
            }
            base.ParseDataAux(ref Index, StampTime, TimeStampState);
            // XOR is true only when the mode changed, so CupConnected fires once per transition,
            // with true when IgnoreMode is left.
            if (prevMode ^ IgnoreMode)
                deviceInfo.CupConnected(!IgnoreMode);

        }

        public override Result ParseAck(byte[] InReport)
        {
            // Only the overload with FirstPacketDateTime parses data packets.
            throw new NotSupportedException();
        }
    }
}
