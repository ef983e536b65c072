/*
 * Builds the ML1 command that writes a numeric serial number and a sample capacity. PopulateReport
 * writes the opcode, then the serial number as four bytes with the high byte first, then one
 * sample-capacity byte, and finally signs the checksum, whose byte sits at offset 8. ParseAck
 * throws after the base parse, and VerifyAck throws NotSupportedException.
 */
using System;
using System.Linq;
using System.Text;
using DorbeRio.Devices;
using DorbeRio.Settings;

namespace DorbeRio.OpCodes.ML1
{
    public class SetSN : Generic.SetSN
    {
        private const int PacketSNLength = 4;

        public override int OutReportSize { get { return OpCodes.PacketSizeSend.SetSN; } }

        public SetSN(MicroXDevice deviceInfo)
            : base(deviceInfo, ProtocolTypeEnum.ML1)
        {
            CheckSumByteLocation = 8;
        }

        protected override void InitializeOpCodeSend()
        {
            OpCodeSend = OpCodes.Send.SetSN;
        }

        protected override void InitializeOpCodeAck()
        {
        }

        public override bool ParseAck(ref byte[] data)
        {
            bool b = base.ParseAck(ref data);
            throw new Exception("Cannot parse acknowledgment packet.");
        }

        protected override bool VerifyAck(ref int Index)
        {
            throw new NotSupportedException();
        }

        protected override void PopulateReport()
        {
            base.PopulateReport();

            int Index = StartByte;
            PopulateOpCodeSend(ref Index);
            PopulateNumericSN(ref Index);
            PopulateSampleSize(ref Index);
            SignCheckSum(Index);
        }

        private void PopulateNumericSN(ref int Index)
        {
            uint intSN = 0;
            try
            {
                // A serial number that is not a valid unsigned 32-bit number is written as zero.
                intSN = Convert.ToUInt32(SerialNumber);
            }
            catch (Exception) { }

            // BitConverter gives host byte order, little-endian on common platforms, so reversing
            // puts the high byte first. Example: 123456 (0x0001E240) becomes 00 01 E2 40, which
            // Status.PopulateNumericSN reads back in the same order.
            byte[] arrSN = BitConverter.GetBytes(intSN).Reverse().ToArray(); 
            Array.Copy(arrSN, 0, OutReport, Index, arrSN.Length);

            Index += PacketSNLength;
        }

        protected virtual void PopulateSampleSize(ref int Index)
        {
            OutReport[Index++] = (byte)(deviceInfo.SampleCapacityK);
        }
    }
}
