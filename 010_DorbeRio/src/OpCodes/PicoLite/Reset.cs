/*
 * Sends the PicoLite reset command as a single opcode byte. It expects no ack, so ParseAck is not
 * supported.
 */
using System;
using DorbeRio.Settings;
using DorbeRio.Devices;

namespace DorbeRio.OpCodes.PicoLite
{
    [Serializable]
    public class Reset : OpCode
    {
        public Reset(MicroXDevice deviceInfo)
            : base(deviceInfo, ProtocolTypeEnum.PicoLite)
        {
        }

        protected override void InitializeOpCodeSend()
        {
            OpCodeSend = OpCodes.Send.Reset;
        }

        protected override void InitializeOpCodeAck()
        {
        }

        public override bool ParseAck(ref byte[] data)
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
