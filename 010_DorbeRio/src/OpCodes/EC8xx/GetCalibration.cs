/*
 * Requests the calibration from an EC8xx device and decodes the reply into gain and offset values.
 * The request is just the opcode; the Calibration ack is parsed by PopulateGainOffset, which reads
 * each value through the big-endian helpers below.
 */
using System;
using DorbeRio.Devices;

namespace DorbeRio.OpCodes.EC8xx
{
    [Serializable]
    public class GetCalibration : Calibration
    {
        public GetCalibration(MicroXDevice deviceInfo) : base(deviceInfo) { }

        protected override void InitializeOpCodeSend()
        {
            OpCodeSend = OpCodes.Send.GetCalibration;
        }

        protected override void InitializeOpCodeAck()
        {
            OpCodeAck = OpCodes.Ack.Calibration;
        }

        public override bool ParseAck(ref byte[] data)
        {
            bool reportSent = base.ParseAck(ref data);
            int Index = OpCodes.StartByte;
            if(VerifyAck(ref Index))
            { 
                PopulateGainOffset(ref Index);
            }
            return reportSent;
        }

        protected override void PopulateReport()
        {
            base.PopulateReport();
            int Index = OpCodes.StartByte;
            PopulateOpCodeSend(ref Index);
        }

        protected override void PopulateGainAux(ref int Index, ref ushort Gain)
        {
            // Gain is unsigned big-endian: bytes 0x12 0x34 give 0x1234.
            Gain = Convert.ToUInt16(InReport[Index++] << 8);
            Gain = Convert.ToUInt16(Gain + InReport[Index++]);
        }

        protected override void PopulateOffsetAux(ref int Index, ref short Offset)
        {
            // Offset is signed: bytes 0xFF 0x38 give (short)0xFF00 = -256, plus 56 = -200.
            Offset = (short)(InReport[Index++] << 8);
            Offset = (short)(Offset + InReport[Index++]);
        }

        protected override void PopulateGainOffsetAux(ref int Index, ref float Gain)
        {
            // Float gains are not read by this class.
            throw new NotSupportedException();
        }
    }
}
