/*
 * Sends the PicoLite set-debug-mode command: the opcode followed by the State byte held by
 * DebugMode. No ack is parsed through this class, so ParseAck and VerifyAck throw.
 */
using System;
using DorbeRio.Devices;
using DorbeRio.OpCodes.Generic;
using DorbeRio.Settings;

namespace DorbeRio.OpCodes.PicoLite
{
    [Serializable]
    public class SetDebugMode : DebugMode
    {
        public SetDebugMode(MicroXDevice deviceInfo)
            : base(deviceInfo, ProtocolTypeEnum.PicoLite)
        {
        }

        protected override void InitializeOpCodeSend()
        {
            OpCodeSend = OpCodes.Send.SetDebugMode;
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
            int Index = OpCodes.StartByte;
            PopulateOpCodeSend(ref Index);
            PopulateState(ref Index);
        }

        private void PopulateState(ref int Index)
        {
            // State takes the one byte right after the opcode.
            OutReport[Index++] = (byte)State;
        }
    }
}
