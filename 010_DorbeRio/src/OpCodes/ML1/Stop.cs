/*
 * Builds the ML1 stop command: after base.PopulateReport, only the Send.Stop opcode is written at
 * StartByte, in a report sized by PacketSizeSend.Stop. No ack opcode is set. VerifyAck throws
 * NotSupportedException, and ParseAck throws it too, after running the base parse.
 */
using System;
using DorbeRio.Devices;
using DorbeRio.Settings;

namespace DorbeRio.OpCodes.ML1
{
    public class Stop : Generic.Stop
    {
        public override int OutReportSize { get { return OpCodes.PacketSizeSend.Stop; } }

        public Stop(MicroXDevice deviceInfo)
            : base(deviceInfo, ProtocolTypeEnum.ML1)
        {
        }

        protected override void InitializeOpCodeSend()
        {
            OpCodeSend = OpCodes.Send.Stop;
        }

        protected override void InitializeOpCodeAck()
        {
        }

        public override bool ParseAck(ref byte[] data)
        {
            bool b = base.ParseAck(ref data);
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
