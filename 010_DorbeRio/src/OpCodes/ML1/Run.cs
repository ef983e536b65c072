/*
 * Builds the ML1 run command: after base.PopulateReport, only the Send.Run opcode is written at
 * StartByte, in a report sized by PacketSizeSend.Run. No ack opcode is set. VerifyAck throws
 * NotSupportedException, and ParseAck throws it too, but only after the base parse has run.
 */
using System;

using AuxiliaryLibrary.MathLib;
using DataNetBase.Devices;

using DorbeRio.Settings;
using DorbeRio.Devices;

namespace DorbeRio.OpCodes.ML1
{
    public class Run : Generic.Run
    {
        public override int OutReportSize { get { return OpCodes.PacketSizeSend.Run; } }

        public Run(MicroXDevice deviceInfo)
            : base(deviceInfo, ProtocolTypeEnum.ML1)
        { }

        protected override void InitializeOpCodeSend()
        {
            OpCodeSend = OpCodes.Send.Run;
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
