/*
 * Builds outgoing firmware-upload reports. Each PopulateReport writes the upload opcode and then
 * the next chunk from a FirmwarePacket, and keeps a copy of the 32 chunk bytes in data. The parse
 * and verify members all throw NotSupportedException, so this opcode only sends. Reset, which the
 * constructor also runs, starts a fresh FirmwarePacket for the device's firmware name.
 */
namespace DorbeRio.OpCodes.EC8xx
{
    using DorbeRio.Devices;
    using DorbeRio.OpCodes.Generic;
    using System;

    [Serializable]
    public class FirmwareUpload : Firmware
    {
        public FirmwareUpload(MicroXDevice deviceInfo)
            : base(deviceInfo, deviceInfo.Protocol)
        {
            this.Reset();
        }

        protected override void InitializeOpCodeSend()
        {
            this.OpCodeSend = OpCodes.Send.FirmwareUpload;
        }
        protected override void InitializeOpCodeAck()
        {
            // Not needed
        }

        public override bool ParseAck(ref byte[] data)
        {
            throw new NotSupportedException();
        }
        protected override bool VerifyAck(ref int Index)
        {
            throw new NotSupportedException();
        }

        public override void Reset()
        {
            // Replacing the packet discards whatever state the previous FirmwarePacket held.
            this.FWPacket = new FirmwarePacket(this.deviceInfo.FirmwareDeviceName);
        }

        public override void RunPostEvents()
        {
            throw new NotSupportedException();
        }

        private void PopulateFirmwareData(ref int Index)
        {
            // UpdateFirmware writes into OutReport and advances Index past what it wrote, so Index
            // - 32 is the start of the last 32 bytes written.
            FWPacket.UpdateFirmware(ref OutReport, ref Index);
            if (!this.FinishedUploading)
                Array.Copy(OutReport, Index - 32, this.data, 0, 32);
        }

        protected override void PopulateReport()
        {
            // Read before the report is filled so it can be compared with the value afterwards; an
            // address that did not change is logged.
            string Address = this.AddressString;

            base.PopulateReport();

            int Index = OpCodes.StartByte;

            PopulateOpCodeSend(ref Index);
            PopulateFirmwareData(ref Index);
            if (Address == this.AddressString)
                deviceInfo.Log("Same address repeated: " + this.AddressString);
        }

        public override bool VerifyAddress(byte[] Report)
        {
            throw new NotSupportedException();
        }
        public override bool VerifyData(byte[] Report)
        {
            throw new NotSupportedException();
        }
        public override bool VerifyContents(string Address, byte[] Report)
        {
            throw new NotSupportedException();
        }
        public override bool VerifyContents(Firmware FWPacket)
        {
            throw new NotSupportedException();
        }

        public override byte[] CreateFictiveAckPacket()
        {
            // The generic ack opcode goes from offset 1, then this send opcode right after it; all
            // other bytes stay zero.
            byte[] report = new byte[base.InReportSize];
            Array.Copy(OpCodes.Ack.OpCodeAck, 0, report, 1, OpCodes.Ack.OpCodeAck.Length);
            Array.Copy(this.OpCodeSend, 0, report, 1 + OpCodes.Ack.OpCodeAck.Length, this.OpCodeSend.Length);
            return report;
        }
    }
}
