/*
 * Handles the device's reply to each uploaded firmware segment. ParseAck checks the ack opcode
 * byte, reads a two-byte address and 32 data bytes from the incoming report, and then raises
 * PacketReceivedEvent with the address as hex text and the data. The verify methods compare that
 * echoed address and data against what a caller expects, and Reset drops every event subscriber.
 */
namespace DorbeRio.OpCodes.EC8xx
{
    using DorbeRio.Devices;
    using DorbeRio.OpCodes.Generic;
    using System;

    /// <summary>
    /// Receives the segment address as "0x" hex text and the 32 echoed data bytes.
    /// </summary>
    public delegate void PacketReceivedDelegate(string Address, byte[] data);

    [Serializable]
    public class FirmwareSegmentUploaded : Firmware
    {
        public event PacketReceivedDelegate PacketReceivedEvent;

        /// <summary>
        /// Filled by PopulateAddress in report order, so byte 0 becomes the leading hex digits of
        /// AddressString.
        /// </summary>
        public byte[] Address = new byte[2];

        public FirmwareSegmentUploaded(MicroXDevice deviceInfo)
            : base(deviceInfo, deviceInfo.Protocol)
        {
        }
        public override string AddressString
        {
            get { 
                // BitConverter gives "12-AB" for the bytes 0x12, 0xAB; removing the dashes and
                // adding the prefix yields "0x12AB".
                return "0x" + System.BitConverter.ToString(this.Address).Replace("-", ""); 
            }
        }

        protected override void InitializeOpCodeSend()
        {
            // Not needed
        }
        protected override void InitializeOpCodeAck()
        {
            this.OpCodeAck = OpCodes.Ack.FirmwareSegmentUploaded;
        }

        public override bool ParseAck(ref byte[] data)
        {          
            // Base parsing runs first, and its result is returned even when the opcode check below
            // fails and no event is raised.
            bool returnValue = base.ParseAck(ref data);

            int Index = OpCodes.StartByte;
            if (this.VerifyAck(ref Index))
            {
                // The address must be read before the data because each call advances Index, so
                // the 32 data bytes start two bytes after the opcode.
                PopulateAddress(ref Index);
                PopulateData(ref Index);
                this.RunPostEvents();
            }
            return returnValue;
        }
        private void PopulateData(ref int Index)
        {
            Array.Copy(this.InReport, Index, this.data, 0, 32);
            Index += 32;
        }
        private void PopulateAddress(ref int Index)
        {
            Address[0] = this.InReport[Index++];
            Address[1] = this.InReport[Index++];
        }
        protected override bool VerifyAck(ref int Index)
        {
            // Only the first ack opcode byte is compared, and Index moves past it in either case.
            return OpCodeAck[0] == this.InReport[Index++];
        }
        public override void RunPostEvents()
        {
            if (this.PacketReceivedEvent != null)
                this.PacketReceivedEvent(this.AddressString, this.data);
        }
        public override void Reset()
        {
            this.PacketReceivedEvent = null;
        }

        protected override void PopulateReport()
        {
            base.PopulateReport();
        }

        public override bool VerifyContents(Firmware FWPacket)
        {
            return true;
        }
        public override bool VerifyContents(string Address, byte[] Report)
        {
            // Both the hex address text and the data must match; a mismatch is logged before false
            // is returned.
            bool returnValue = Address == this.AddressString && VerifyData(Report);

            if (!returnValue)
                MicroLogDevice.WriteToLog("Error verifying firmware packet contents");

            return returnValue;
        }

        public override bool VerifyAddress(byte[] Report)
        {
            int Index = 0;
            foreach (Byte b in Address)
                if (b != Report[Index++])
                    return false;

            return true;
        }
        public override bool VerifyData(byte[] Report)
        {
            // For firmware 0.37 or older no comparison happens and any report is accepted.
            if (this.deviceInfo.FirmwareVersion > 0.37f)
            {
                int Index = 0;
                foreach (Byte b in this.data)
                {
                    if (Report[Index] == 0xFF && b == 0)
                    {
                        continue; //\\Patch of the final part of the firmware
                    }
                    if (b != Report[Index++])
                        return false;
                }
            }
            return true;
        }

        public override byte[] CreateFictivePacket()
        {
            // Every byte other than the ack opcode, which is copied from offset 1, stays zero.
            byte[] report = new byte[base.InReportSize];
            Array.Copy(OpCodeAck, 0, report, 1, OpCodeAck.Length);
            return report;
        }
    }
}
