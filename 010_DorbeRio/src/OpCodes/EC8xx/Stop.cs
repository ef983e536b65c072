/*
 * Builds the EC8xx Stop command, whose report holds only the base header and the send opcode. No
 * reply is interpreted: ParseAck runs the base parse and then always throws, and VerifyAck throws
 * NotSupportedException.
 */
using System;

namespace DorbeRio.OpCodes.EC8xx
{
    [Serializable]
    public class Stop : DorbeRio.OpCodes.Generic.Stop
    {
        public Stop(Devices.MicroXDevice deviceInfo)
            : base(deviceInfo, deviceInfo.Protocol)
        {
        }

        protected override void InitializeOpCodeSend()
        {
            OpCodeSend = OpCodes.Send.Stop;
        }

        protected override void InitializeOpCodeAck()
        {
			/*  Stop OpCodeAck is currently not a part of the API */
		}

        public override bool ParseAck(ref byte[] data)
        {
			bool retValue = base.ParseAck(ref data);
			throw new Exception("Cannot parse acknowledgment packet.");
        }

        protected override bool VerifyAck(ref int Index)
        {
            throw new NotSupportedException();
        }

        protected override void PopulateReport()
        {
            base.PopulateReport();

            int tmpIndex = StartByte;
            PopulateOpCodeSend(ref tmpIndex);
        }
    }
}
