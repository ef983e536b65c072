/*
 * Builds the ML1 download request. PopulateReport lets the base class prepare OutReport and then
 * writes only the Send.Download opcode at StartByte. The report is sized by
 * PacketSizeSend.DownloadPacket. The constructor fixes the command to Anew, and no ack opcode is
 * set. The message-type, download-info, Next, Anew and ParseAck overrides throw
 * NotSupportedException, and Cancel does nothing.
 */
using System;
using DorbeRio.Devices;
using DorbeRio.Settings;

namespace DorbeRio.OpCodes.ML1
{
    public class Download : Generic.Download
    {
        public override int OutReportSize { get { return OpCodes.PacketSizeSend.DownloadPacket; } }

        public Download(MicroXDevice deviceInfo)
            : base(deviceInfo, ProtocolTypeEnum.ML1)
        {
            Command = DownloadCommandEnum.Anew;
        }

        protected override void InitializeOpCodeSend()
        {
            OpCodeSend = OpCodes.Send.Download;
        }

        protected override void InitializeOpCodeAck()
        {
        }
       
        public override bool ParseAck(ref byte[] data)
        {
            throw new NotSupportedException();
        }

        protected override void PopulateReport()
        {
            base.PopulateReport();

            int Index = StartByte;
            PopulateOpCodeSend(ref Index);
        }

        protected override void PopulateMessageType(ref int Index)
        {
            throw new NotSupportedException();
        }

        protected override void PopulateDownloadInfo(ref int Index)
        {
            throw new NotSupportedException();
        }

        public override void Next()
        {
            throw new NotSupportedException();
        }

        public override void Cancel()
        {
        }

        public override void Anew()
        {
            throw new NotSupportedException();
        }
    }
}
