/*
 * Sends the PicoLite mark-time-stamp command, a report holding only its opcode at StartByte after
 * base.PopulateReport. No ack opcode is set, and both ParseAck and VerifyAck throw
 * NotSupportedException, so acks for this command are not parsed here.
 */
using System;

using DorbeRio.Devices;
using DorbeRio.Settings;

namespace DorbeRio.OpCodes.PicoLite
{
    [Serializable]
    public class MarkTimeStamp : Generic.MarkTimeStamp
    {
        public MarkTimeStamp(MicroXDevice deviceInfo)
            : base(deviceInfo, ProtocolTypeEnum.PicoLite)
        { }

        protected override void InitializeOpCodeSend()
        {
            OpCodeSend = OpCodes.Send.MarkTimeStamp;
        }

        protected override void InitializeOpCodeAck()
        {
        }
        
        public override bool ParseAck(ref byte[] data)
        {
            throw new NotSupportedException();
        }

        protected override bool VerifyAck(ref int Index)
        {
            throw new NotSupportedException();
        }

        protected override void PopulateReport()
        {
            base.PopulateReport();

            int Index = StartByte;
            PopulateOpCodeSend(ref Index);
        }
    }
}
