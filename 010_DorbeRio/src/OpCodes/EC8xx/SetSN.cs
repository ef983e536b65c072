/*
 * Writes a new serial number to an EC8xx device: the report holds the SetSN opcode at StartByte
 * followed by SerialNumber, written by PopulateStringOut with MicroLogDevice.SNLength as its
 * length argument. No acknowledgment is defined, so ParseAck throws after the base handling, and
 * the PopulateReport overload that takes a Setup is unsupported.
 */
using System;
using DorbeRio.Devices;

namespace DorbeRio.OpCodes.EC8xx
{
    [Serializable]
    public class SetSN : DorbeRio.OpCodes.Generic.SetSN
    {
        public SetSN(MicroXDevice deviceInfo) : base(deviceInfo, deviceInfo.Protocol) { }

        protected override void InitializeOpCodeSend()
        {
            OpCodeSend = OpCodes.Send.SetSN;
        }

        protected override void InitializeOpCodeAck()
        {
            //SetSN does not have an OpCodeAck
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
            PopulateStringOut(ref Index, SerialNumber, MicroLogDevice.SNLength);
        }

        protected override void PopulateReport(DorbeRio.OpCodes.Generic.Setup ReceivedStatus)
        {
            throw new NotSupportedException();
        }
    }
}
