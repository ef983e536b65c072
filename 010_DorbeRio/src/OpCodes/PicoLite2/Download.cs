/*
 * Builds the download request for a PicoLite2 logger and reads its download-info reply. Parsing
 * the reply fills StartAddress, EndAddress and AbsEndAddress, then turns the address span into a
 * packet count at 61 bytes per packet. Anew, Next and GetDownloadInfo each set Command and then
 * call deviceInfo.Download, which uses PopulateReport to write the opcode and that command byte
 * into the outgoing report. Anew also rewinds the shared DataPacket to StartAddress, so a new
 * download reads again from the first address.
 */
using System;

namespace DorbeRio.OpCodes.PicoLite2
{
    using Devices;
    using DataNetBase.Defintions;

    [Serializable]
    public class Download : PicoLite.Download
    {
        public const decimal NUMBER_OF_SAMPLES_PER_PACKET = 61;

        /// <summary>
        /// Divisor for the packet count in PopulateAddresses. It is virtual, so a subclass can
        /// change the packet payload size without touching the address parsing.
        /// </summary>
        protected virtual decimal InformationBytesPerPacket
        {
            get
            {
                return 61;
            }
        }

        public Download(MicroXDevice deviceInfo)
            : base(deviceInfo)
        {
            Command = DorbeRio.OpCodes.Generic.Download.DownloadCommandEnum.Anew;
            StartTimeDate = new Time();
        }

        protected override void InitializeOpCodeSend()
        {
            OpCodeSend = OpCodes.Send.Download;
        }
        protected override void InitializeOpCodeAck()
        {
            OpCodeAck = OpCodes.Ack.DownloadInfo;
        }

        protected override void PopulateReport()
        {
            base.PopulateReport();
            // The opcode goes at StartByte and the command byte right after it. Any byte before
            // StartByte stays as base.PopulateReport left it.
            int Index = OpCodes.StartByte;
            PopulateOpCodeSend(ref Index);
            OutReport[Index++] = Convert.ToByte(Command);
        }

        protected override void PopulateDownloadTimeDate(ref int Index)
        {
            StartTimeDate.Parse(InReport, ref Index);
        }

        protected override void PopulateAddresses(ref int Index)
        {
            PopulateAddresses(ref Index, deviceInfo.OpCodes.Status.MemoryFull);
        }

        protected override void PopulateAddresses(ref int Index, bool memoryFull)
        {
            // Each address is a 16-bit value in BitConverter byte order, two bytes each, read in
            // this order: start, end, absolute end.
            StartAddress = BitConverter.ToUInt16(InReport, Index);
            Index += 2;
            try
            {
                EndAddress = BitConverter.ToUInt16(InReport, Index);
                Index += 2;

                AbsEndAddress = BitConverter.ToUInt16(InReport, Index);
                Index += 2;

                // An end that lies before the start is replaced by the absolute end address.
                if (EndAddress < StartAddress)
                    EndAddress = AbsEndAddress;
                
            }
            catch
            { EndAddress = StartAddress; }
            finally
            {
                // If the reply is too short to hold the end addresses, the catch sets EndAddress
                // equal to StartAddress, and the count is still computed here. When memory is
                // full, the count runs up to AbsEndAddress instead of EndAddress.
                ushort realEndAddress = memoryFull ? AbsEndAddress : EndAddress;
                // Example: StartAddress 0 and realEndAddress 200 give 200 / 61 = 3.28, rounded up
                // to 4 packets, so a partly filled last packet is still fetched.
                NumberOfPackets = Convert.ToUInt32(Math.Ceiling((realEndAddress - StartAddress) / (InformationBytesPerPacket)));

                deviceInfo.Log(">> StartAddress = " + StartAddress);
                deviceInfo.Log(">> EndAddress = " + EndAddress);
                deviceInfo.Log(">> realEndAddress = " + realEndAddress);
                deviceInfo.Log(">> NumberOfPackets = " + NumberOfPackets);
            }

        }

        public override void Anew()
        {
            // Rewinding CurrentAddress makes packet parsing start again at the first logged
            // address.
            deviceInfo.OpCodes.DataPacket.CurrentAddress = StartAddress;
            Command = DorbeRio.OpCodes.Generic.Download.DownloadCommandEnum.Anew;
            deviceInfo.Download();
        }

        public override void Next()
        {
            Command = DorbeRio.OpCodes.Generic.Download.DownloadCommandEnum.Next;
            deviceInfo.Download();
        }

        public override void Cancel()
        {
            throw new NotSupportedException();
        }

        public override void GetDownloadInfo()
        {
            Command = DorbeRio.OpCodes.Generic.Download.DownloadCommandEnum.GetDownloadInfo;
            deviceInfo.Download();
        }

    }
}
