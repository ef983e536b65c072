/*
 * Sends the time difference to the logger as the opcode followed by TimeDifference as a 4-byte
 * integer. This class does not parse the logger's reply, so ParseAck and VerifyAck throw.
 */
using System;

namespace DorbeRio.OpCodes.PicoLite2
{
    using Devices;
    using AuxiliaryLibrary;
    using Settings;

    [Serializable]
    public class SetTimeDifference : OpCode
    {
        public int TimeDifference { get; set; }

        public SetTimeDifference(MicroXDevice deviceInfo)
            : base(deviceInfo, ProtocolTypeEnum.PicoLite)
        { }

        protected override void InitializeOpCodeSend()
        {
            OpCodeSend = OpCodes.Send.SetTimeDifference;
        }

        protected override void InitializeOpCodeAck()
        { }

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
            int Index = OpCodes.StartByte;
            PopulateOpCodeSend(ref Index);
            PopulateTimeDifference(ref Index);
        }

        private void PopulateTimeDifference(ref int Index)
        {
            // BitConverter uses the machine byte order, which is little-endian on common .NET
            // platforms, so 3600 goes out as 10 0E 00 00 right after the opcode.
            Array.Copy(BitConverter.GetBytes(TimeDifference), 0, OutReport, Index, sizeof(int));
            Index += sizeof(int);
        }
    }
}
