/*
 * Builds the PicoLite download request and parses its info ack. PopulateReport writes the opcode
 * and the Command byte; Anew, Next and GetDownloadInfo set Command before asking the device to
 * download. ParseAck reads the start, end and absolute end addresses, then the start time, and
 * derives NumberOfPackets from the address span at 61 samples per packet. DataPacket reads these
 * addresses and the start time back through the device's opcode list while parsing.
 */
using System;
using DorbeRio.Devices;
using DorbeRio.Settings;

namespace DorbeRio.OpCodes.PicoLite
{
    [Serializable]
    public class Download : DorbeRio.OpCodes.Generic.Download
    {
        /// <summary>
        /// Must match the number of readings DataPacket.ParseData takes per packet.
        /// </summary>
        public static readonly decimal NUMBER_OF_SAMPLES_PER_PACKET = 61M;
        /// <summary>
        /// Divisor for NumberOfPackets; an override changes how many packets a given address span
        /// is split into.
        /// </summary>
        protected virtual decimal InformationBytesPerPacket
        {
            get 
            { 
                return NUMBER_OF_SAMPLES_PER_PACKET;
            }
        }

        public Download(MicroXDevice deviceInfo)
            : base(deviceInfo, ProtocolTypeEnum.PicoLite)
        {
            Command       = DownloadCommandEnum.Anew;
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

        public override bool ParseAck(ref byte[] data)
        {
            bool Success = base.ParseAck(ref data);

            int Index = OpCodes.StartByte;
            if (VerifyAck(ref Index))
            {
                // The addresses come before the start time in the ack, so this order must be kept.
                PopulateAddresses(ref Index);
                PopulateDownloadTimeDate(ref Index);
                MessageType = MessageTypeEnum.NumberOfPackets;
            }
            return Success;
        }

        protected override void PopulateReport()
        {
            base.PopulateReport();
            int Index = OpCodes.StartByte;
            PopulateOpCodeSend(ref Index);
            // Command follows the opcode as a single byte.
            OutReport[Index++] = Convert.ToByte(Command);
        }

        protected override void PopulateDownloadInfo(ref int Index) { PopulateAddresses(ref Index); }
        protected override void PopulateMessageType(ref int Index) { MessageType = MessageTypeEnum.NumberOfPackets; }

        protected virtual void PopulateDownloadTimeDate(ref int Index)
        {
            StartTimeDate.Parse(InReport, ref Index);
        }
        protected virtual void PopulateAddresses(ref int Index)
        {
            // Uses the device's memory-full flag from Status to choose which end address bounds
            // the packet count.
            PopulateAddresses(ref Index, deviceInfo.OpCodes.Status.MemoryFull);
        }

        protected virtual void PopulateAddresses(ref int Index, bool memoryFull)
        {
            StartAddress = BitConverter.ToUInt16(InReport, Index);
            Index += 2;

            try
            {
                EndAddress    = BitConverter.ToUInt16(InReport, Index);
                Index += 2;
                AbsEndAddress = BitConverter.ToUInt16(InReport, Index);
                Index += 2;
                // An end below the start means the memory has wrapped, so the absolute end is
                // used.
                if (EndAddress < StartAddress) EndAddress = AbsEndAddress;
            }
            catch
            {
                // If the report is too short to hold the end addresses, BitConverter throws and
                // the span collapses to zero.
                EndAddress = StartAddress;
            }
            finally
            {
                ushort maxAddress = (memoryFull) ? AbsEndAddress : EndAddress;
                
                // Packets needed to cover the span, rounded up; e.g. StartAddress 0 and EndAddress
                // 200 give ceil(200 / 61) = 4.
                NumberOfPackets = Convert.ToUInt32(
                                            Math.Ceiling((decimal)(maxAddress - StartAddress)
                                                          / InformationBytesPerPacket));
                deviceInfo.Log(">> Last sample time: " + StartTimeDate.ToDateTime().AddSeconds(EndAddress - StartAddress));
            }
        }
        
        public override void Anew()
        {
            // Rewinds the data packet parser to the first address so a fresh download starts from
            // the beginning. Next leaves CurrentAddress where the last packet ended.
            deviceInfo.OpCodes.DataPacket.CurrentAddress = StartAddress;
            Command = DownloadCommandEnum.Anew;
            deviceInfo.Download();
        }

        public override void Next()
        {
            Command = DownloadCommandEnum.Next;
            deviceInfo.Download();
        }

        public override void Cancel()
        {
            // Cancelling a download is not supported for this protocol.
            throw new System.NotSupportedException();
        }
        public override void GetDownloadInfo()
        {
            Command = DownloadCommandEnum.GetDownloadInfo;
            deviceInfo.Download();
        }
    }
}
