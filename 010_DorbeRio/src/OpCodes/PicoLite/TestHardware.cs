/*
 * Runs the PicoLite hardware test: the request is just the opcode, and the ack carries one result
 * byte that sets Passed.
 */
using System;
using DorbeRio.Settings;
using DorbeRio.Devices;

namespace DorbeRio.OpCodes.PicoLite
{
    [Serializable]
    public class TestHardware : DorbeRio.OpCodes.Generic.Test
    {
        public TestHardware(MicroXDevice deviceInfo)
            : base(deviceInfo, ProtocolTypeEnum.PicoLite)
        {
        }

        protected override void InitializeOpCodeSend()
        {
            OpCodeSend = OpCodes.Send.TestHardware;
        }

        protected override void InitializeOpCodeAck()
        {
            OpCodeAck = OpCodes.Ack.TestHardware;
        }

        public override bool ParseAck(ref byte[] data)
        {
            bool Success = base.ParseAck(ref data);
            int Index = OpCodes.StartByte;
            // Any nonzero result byte counts as passed. Passed is left unchanged when the ack does
            // not verify.
            if (VerifyAck(ref Index)) Passed = Convert.ToBoolean(data[Index++]);
            return Success;
        }

        protected override void PopulateReport()
        {
            base.PopulateReport();
            int Index = OpCodes.StartByte;
            PopulateOpCodeSend(ref Index);
        }
    }
}
