/*
 * Builds the Download request for EC8xx devices and reads the download-info reply. Anew, Next and
 * Cancel store a Command and ask the device object to download; PopulateReport then writes the
 * opcode followed by that Command byte. ParseAck reads the message type and, for NoMoreData or
 * MemoryFull replies, a 16-bit packet count that DataPacket uses for its progress figure.
 */
using System;
using DorbeRio.Devices;
using DorbeRio.OpCodes;

namespace DorbeRio.OpCodes.EC8xx
{
    /// <summary>
    /// Implementation of Download as used in EC8xx decoders.
    /// </summary>
    [Serializable]
    public class Download : DorbeRio.OpCodes.Generic.Download
    {
        public Download(MicroXDevice deviceInfo)
            : base(deviceInfo, deviceInfo.Protocol)
        {
            // Defaults to starting a fresh download.
            Command = DownloadCommandEnum.Anew;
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
            bool reportSent = base.ParseAck(ref data);
            int Index = OpCodes.StartByte;
            if(VerifyAck(ref Index))
            { 
                PopulateMessageType(ref Index);
                // Only these two message types carry a packet count.
                if (MessageType == Generic.Download.MessageTypeEnum.NoMoreData || MessageType == Generic.Download.MessageTypeEnum.MemoryFull)
                    PopulateDownloadInfo(ref Index);
            }
            return reportSent;
        }

        protected override void PopulateReport()
        {
            base.PopulateReport();
            int Index = OpCodes.StartByte;
            PopulateOpCodeSend(ref Index);
            // Layout: opcode at StartByte, Command in the byte right after it.
            OutReport[Index++] = Convert.ToByte(Command);
        }

        protected override void PopulateMessageType(ref int Index)
        {
            MessageType = (MessageTypeEnum)InReport[Index++];
            switch(MessageType)
            {
                case Generic.Download.MessageTypeEnum.NoMoreData:
                case Generic.Download.MessageTypeEnum.MemoryFull:
                case MessageTypeEnum.EndOfCycleReached:
                case MessageTypeEnum.Empty:
                    break;
                default:
                    // Any byte not listed above is treated as EndOfPackets.
                    MessageType = MessageTypeEnum.EndOfPackets;
                    break;
            }
        }
        protected override void PopulateDownloadInfo(ref int Index)
        {
            // Big-endian: bytes 0x01 0x2C give 256 + 44 = 300 packets.
            NumberOfPackets = Convert.ToUInt16((InReport[Index++] << 8));
            NumberOfPackets += (InReport[Index++]);
            MicroXDevice.WriteToLog("DownloadInfo #packets:" + NumberOfPackets.ToString());
            MicroXDevice.WriteToLogFile("DownloadInfo #packets:" + NumberOfPackets.ToString());
        }

        /// <summary>
        /// Each of these three sets Command before calling deviceInfo.Download, so the report built
        /// next carries that command.
        /// </summary>
        public override void Anew()
        {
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
            Command = DownloadCommandEnum.Cancel;
            deviceInfo.Download();
        }
    }
}
