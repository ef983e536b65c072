/*
 * Starts logging on an EC8xx device with a report that holds only the Run opcode at StartByte. The
 * device sends no acknowledgment, so ParseAck runs the base handling and then throws, and
 * VerifyAck is not supported.
 */
using System;
using DorbeRio.Devices;

namespace DorbeRio.OpCodes.EC8xx
{
    [Serializable]
    public class Run : DorbeRio.OpCodes.Generic.Run
    {
        public Run(MicroXDevice deviceInfo) : base(deviceInfo, deviceInfo.Protocol) { }

        protected override void InitializeOpCodeSend()
        {
            OpCodeSend = OpCodes.Send.Run;
        }

        protected override void InitializeOpCodeAck()
        {
            //EC8xx do not respond to Run's opcodeAck
        }


        public override bool ParseAck(ref byte[] data)
        {
            bool reportSent = base.ParseAck(ref data);
            throw new Exception("Cannot parse acknowledgment packet.");
        }

        protected override bool VerifyAck(ref int Index)
        {
            throw new NotSupportedException();
        }

        protected override void PopulateReport()
        {
            base.PopulateReport();
            int Index = OpCodes.StartByte;

            PopulateOpCodeSend(ref Index);
        }
    }
}
