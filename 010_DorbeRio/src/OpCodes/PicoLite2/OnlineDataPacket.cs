/*
 * Parses one live reading that the logger pushes without a request: a timestamp followed by one
 * sample byte. The timestamp is shifted by the device's TimeDifferenceInSeconds. The sample byte
 * is clamped or rejected against the Readings limits before AddReading stores it. The host never
 * builds this packet, so PopulateReport throws.
 */
using System;

namespace DorbeRio.OpCodes.PicoLite2
{
    using Devices;
    using DataNetBase.Defintions;
    using AuxiliaryLibrary;

    [Serializable]
    public class OnlineDataPacket : DataPacket
    {
        public OnlineDataPacket(MicroXDevice deviceInfo)
            : base(deviceInfo)
        {
        }

        protected override void InitializeOpCodeSend()
        {
            // this packet can't be singly sent by the host
        }
        protected override void InitializeOpCodeAck()
        {
            OpCodeAck = OpCodes.Ack.OnlineDataPacket;
        }

        public override bool ParseAck(ref byte[] data)
        {
            return base.ParseAck(ref data);
        }

        protected override bool VerifyAck(ref int Index)
        {
            // Only the first ack byte is compared, and Index moves past it so ParseData starts on
            // the timestamp.
            return OpCodeAck[0] == InReport[Index++];
        }

        public override Generic.DataPacket.Result ParseAck(byte[] data, ref DateTime FirstPacketDateTime)
        {
            bool result = ParseAck(ref data);
            int Index = OpCodes.StartByte;
            if (VerifyAck(ref Index))
                ParseData(ref Index, ref FirstPacketDateTime, false);

            // Returns EndOfPackets whether or not the ack matched, since each online packet
            // carries a single reading.
            return Generic.DataPacket.Result.EndOfPackets;
        }

        /// <summary>
        /// The sample byte is corrected in place in InReport: 254 becomes 240 and 253 becomes 0.
        /// Any other value above 240, such as FlushByte or SAMPLE_DUMMY, ends parsing with no
        /// reading added.
        /// </summary>
        protected Generic.DataPacket.Result ParseData(ref int Index, ref DateTime FirstPacketDateTime, bool IncludeTimeStamp)
        {
            Time TimeStamp = new Time();
            TimeStamp.Parse(InReport, ref Index);
            deviceInfo.Log(">> OnlineDataPacket StampTime: " + TimeStamp.ToDateTime().ToString());
            // Requires deviceInfo to be a PicoLiteIIDevice. The offset comes from the last Status2
            // reply, so the time 10:00:00 with a difference of 60 becomes 10:01:00.
            TimeStamp.Increase(((PicoLiteIIDevice)deviceInfo).TimeDifferenceInSeconds);
            deviceInfo.Log(">> OnlineDataPacket StampTime: "+TimeStamp.ToDateTime().ToString() + " - Corrected!");

            // DATA CORRECTION //
            if (InReport[Index] == OpCodes.Readings.ExceedsMaximum)
                InReport[Index] = OpCodes.Readings.Maximum;
            else if (InReport[Index] == OpCodes.Readings.ExceedsMinimum)
                InReport[Index] = OpCodes.Readings.Minimum;
            else if (InReport[Index] > OpCodes.Readings.Maximum)
                return Generic.DataPacket.Result.EndOfPackets;

            // DATA POPULATION //
            AddReading(ref Index, GetDigitalReading(ref Index), TimeStamp, IncludeTimeStamp, TimeStampTypeEnum.DeviceTimeStamp);

            return Generic.DataPacket.Result.EndOfPackets;
        }

        protected override void PopulateReport()
        {
            // InitializeOpCodeSend sets no send code, so building an outgoing report for this
            // packet is refused.
            throw new Exception("Illegal function call PopulateReport");
        }
    }
}
