/*
 * Turns the logger's online time-stamp reply into one reading: once the ack checks out, it reads
 * the digital value, the stamp type and the time, and adds them as a single reading.
 */
using System;
using DataNetBase.Defintions;
using DorbeRio.Devices;

namespace DorbeRio.OpCodes.PicoLite
{
    /// <summary>A time stamp the logger sends at once when its head button is pressed: the reading and its 5-byte time.</summary>
    [Serializable]
    public class OnlineTimeStamp : DataPacket
    {
        public OnlineTimeStamp(MicroXDevice deviceInfo) : base(deviceInfo) { }
        protected override void InitializeOpCodeAck() { OpCodeAck = OpCodes.Ack.OnlineTimeStamp; }
        public override bool Valid { get { return true; } }
        public override Generic.DataPacket.Result ParseAck(byte[] data, ref DateTime FirstPacketDateTime)
        {
            base.ParseAck(ref data);
            int Index = OpCodes.StartByte;
            if (VerifyAck(ref Index))
            {
                UInt16 reading = GetDigitalReading(ref Index);
                // The type sits in the top two bits of the byte after Index and is read before
                // ParseTimeStamp moves Index.
                TimeStampTypeEnum type = (TimeStampTypeEnum)(InReport[Index + 1] >> 6);
                Time time = new Time();
                time.ParseTimeStamp(InReport, ref Index, Time.Now);
                AddReading(ref Index, reading, time, true, type);
            }
            // EndOfPackets is returned even when the ack fails.
            return Generic.DataPacket.Result.EndOfPackets;
        }
    }
}
