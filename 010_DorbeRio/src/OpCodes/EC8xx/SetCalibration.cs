/*
 * Sends gain and offset values to an EC8xx device, writing each as two big-endian bytes. The
 * device's reply is the Calibration ack, which OpCodeList.Analyze passes to GetCalibration, so
 * ParseAck here throws after the base handling.
 */
using System;
using DorbeRio.Devices;

namespace DorbeRio.OpCodes.EC8xx
{
    [Serializable]
    public class SetCalibration : Calibration
    {
        public SetCalibration(MicroXDevice deviceInfo) : base(deviceInfo) { }
        protected override void InitializeOpCodeSend()
        {
            OpCodeSend = OpCodes.Send.SetCalibration;
        }

        protected override void InitializeOpCodeAck()
        {
            //SetCalibration does not have an opCodeAck. It has the same ack that GetCalibration's OpCode has.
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

        protected override void PopulateGainAux(ref int Index, ref ushort Gain)
        {
            OutReport[Index++] = (byte)((Gain & 0xFF00) >> 8);
            OutReport[Index++] = (byte)(Gain & 0xFF);
        }

        protected override void PopulateOffsetAux(ref int Index, ref short Offset)
        {
            // Offset widens to int with its sign, so -200 (0xFF38) writes 0xFF then 0x38, the pair
            // GetCalibration decodes back to -200.
            OutReport[Index++] = (byte)((Offset & 0xFF00) >> 8);
            OutReport[Index++] = (byte)(Offset & 0xFF);
        }

        protected override void PopulateGainOffsetAux(ref int Index, ref float Gain)
        {
            throw new NotSupportedException();
        }


    }
}
