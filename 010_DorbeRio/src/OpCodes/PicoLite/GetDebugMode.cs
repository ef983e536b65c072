/*
 * Asks a PicoLite device for its debug mode. The request is just the GetDebugMode opcode, written
 * at StartByte after base.PopulateReport. ParseAck runs the base parse, and when the ack opcode
 * matches, the next byte becomes State. It returns the base parse result whether or not the opcode
 * matched.
 */
using System;
using DorbeRio.Devices;
using DorbeRio.Settings;

namespace DorbeRio.OpCodes.PicoLite
{
    [Serializable]
    public class GetDebugMode : Generic.DebugMode
    {
        public GetDebugMode(MicroXDevice deviceInfo)
            : base(deviceInfo,ProtocolTypeEnum.PicoLite)
        { }

        protected override void InitializeOpCodeSend()
        {
            OpCodeSend = OpCodes.Send.GetDebugMode;
        }

        protected override void InitializeOpCodeAck()
        {
            OpCodeAck = OpCodes.Ack.GetDebugMode;
        }

        public override bool ParseAck(ref byte[] data)
        {
            bool b = base.ParseAck(ref data);
            int Index = StartByte;
            if (VerifyAck(ref Index))
            {
                State = (StateEnum)InReport[Index++];
            }
            return b;
        }

        protected override void PopulateReport()
        {
            int Index = StartByte;
            PopulateReport(ref Index);
        }
        
        protected void PopulateReport(ref int index)
        {
            // Base preparation runs before the opcode is written, and the caller's index ends just
            // past the opcode.
            base.PopulateReport();
            PopulateOpCodeSend(ref index);
        }
    }
}
