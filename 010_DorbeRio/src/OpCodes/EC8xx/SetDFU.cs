/*
 * Sends the EC8xx SetDFU command, whose report carries only the SetDFU opcode at StartByte after
 * base population. No acknowledgment opcode is assigned, and ParseAck always throws once the base
 * parsing has run, so no reply is decoded here.
 */
using System;

using DorbeRio.Communication;
using DorbeRio.OpCodes.Generic;
using DataNetBase.Defintions;
using DorbeRio.Devices;


namespace DorbeRio.OpCodes.EC8xx
{
    [Serializable()]
    public class SetDFU : DorbeRio.OpCodes.Generic.SetDFU
    {

        public SetDFU(MicroXDevice deviceInfo)
            : base(deviceInfo, deviceInfo.Protocol)
        {
        }

        protected override void InitializeOpCodeSend()
        {
            this.OpCodeSend = DorbeRio.OpCodes.EC8xx.OpCodes.Send.SetDFU;
        }

        protected override void InitializeOpCodeAck()
        {

        }

        public override bool ParseAck(ref byte[] data)
        {
            base.ParseAck(ref data);

            throw new Exception("Cannot parse acknowledgment packet.");
        }

        protected override bool VerifyAck(ref int Index)
        {
            throw new NotSupportedException();
        }

        protected override void PopulateReport()
        {
            base.PopulateReport();

            int Index = DorbeRio.OpCodes.EC8xx.OpCodes.StartByte;
            PopulateOpCodeSend(ref Index);
        }
    }
}
