/*
 * Parses online data packets from the device. Only ParseAck(byte[], ref DateTime) is supported,
 * and every other entry point throws. For a verified packet, the time stamp is read, its year is
 * replaced with the current year, and the readings are passed to ParseDataAux without a time
 * stamp. Parsing always reports EndOfPackets.
 */
namespace DorbeRio.OpCodes.EC8xx
{
    using DorbeRio.Devices;
    using DorbeRio.OpCodes.Generic;
    using System;

    [Serializable]
    public class OnlineDataPacket : DataPacket
    {
        public OnlineDataPacket(MicroXDevice deviceInfo)
            : base(deviceInfo, deviceInfo.Protocol)
        {
        }

        protected override void InitializeOpCodeSend()
        {
            // Not needed
        }
        protected override void InitializeOpCodeAck()
        {
            OpCodeAck = OpCodes.Ack.OnlineDataPacket;
        }

        public override bool ParseAck(ref byte[] data)
        {
            throw new NotSupportedException("Not Implemented. Use ParseAck(data, Status) instead.");
        }
        protected sealed override bool VerifyAck(ref int Index)
        {
            return OpCodeAck[0] == this.InReport[Index++];
        }
        public override Result ParseAck(byte[] data, ref DateTime FirstPacketDateTime)
        {
            // A device that is not runnable while connected skips parsing entirely but still
            // reports EndOfPackets.
            if (!this.deviceInfo.RunnableWhileConnected)
                return Result.EndOfPackets;
            bool returnValue = base.ParseAck(ref data);

            int Index = OpCodes.StartByte;
            if (VerifyAck(ref Index))
                ParseData(ref Index, ref FirstPacketDateTime);

            return Result.EndOfPackets;
        }
        protected override Result ParseData(ref int index, ref DateTime FirstPacketDateTime)
        {
            Time time = new Time();
            time.Parse(this.InReport, ref index);
            // The parsed year is overwritten with the current year before the readings are
            // handled.
            time.Year = Time.Now.Year;

            this.deviceInfo.Log("<ONLINE PACKET>");

            ParseDataAux(ref index, time, TimeStampStateEnum.NoTimeStamp);

            return Result.EndOfPackets;
        }

        protected override void PopulateReport()
        {
            // This opcode has no outgoing report, so any call throws.
            throw new Exception("Illegal function call PopulateReport");
        }


        public override Result ParseAck(byte[] InReport)
        {
            throw new NotSupportedException();
        }
    }
}
