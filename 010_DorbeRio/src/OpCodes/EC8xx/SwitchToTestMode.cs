/*
 * Sends the command that switches the device into test mode. The report holds only the opcode, and
 * ParseAck and VerifyAck throw, so no reply is read.
 */
namespace DorbeRio.OpCodes.EC8xx
{
    using DorbeRio.Devices;
    using DorbeRio.OpCodes.Generic;
    using System;
 
    [Serializable]
    class SwitchToTestMode : OpCode
    {
        public SwitchToTestMode(MicroXDevice deviceInfo)
            : base(deviceInfo, deviceInfo.Protocol)
        {
        }
        protected override void InitializeOpCodeSend()
        {
            this.OpCodeSend = OpCodes.Send.SwitchToTestMode;
        }
        protected override void InitializeOpCodeAck()
        {
            // Not needed
        }
        public override bool ParseAck(ref byte[] data)
        {
            throw new Exception("Cannot parse acknowledgment packet.");
        }
        protected override bool VerifyAck(ref int Index)
        {
            throw new NotSupportedException();
        }
        protected override void PopulateReport()
        {
            // Base report setup runs first, and then the opcode is written at the start byte.
            base.PopulateReport();

            int Index = OpCodes.StartByte;

            PopulateOpCodeSend(ref Index);
        }
 }
}
