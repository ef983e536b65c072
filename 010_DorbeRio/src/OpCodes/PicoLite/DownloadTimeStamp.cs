/*
 * Requests and parses the PicoLite time-stamp download info, reusing Download's report layout and
 * address parsing with its own opcodes. Its ack carries no start time, and the packet count always
 * spans StartAddress to EndAddress whether or not memory is full. Anew, Next and GetDownloadInfo
 * go through the device's time-stamp download instead of the data download. Unlike Download.Anew,
 * its Anew leaves the data packet's CurrentAddress untouched.
 */
using System;
using DorbeRio.Devices;
using DorbeRio.Settings;
using DorbeRio.OpCodes.Generic;

namespace DorbeRio.OpCodes.PicoLite
{
    [Serializable]
    public class DownloadTimeStamp : Download
    {
        public DownloadTimeStamp(MicroXDevice deviceInfo)
            : base(deviceInfo)
        {
        }

        protected override void InitializeOpCodeSend()
        {
            OpCodeSend = OpCodes.Send.DownloadTimeStamp;
        }

        protected override void InitializeOpCodeAck()
        {
            OpCodeAck = OpCodes.Ack.DownloadTimeStampInfo;
        }

        protected override void PopulateReport()
        {
            base.PopulateReport();
        }
        /// <summary>
        /// The time-stamp info ack has no start time to read, so StartTimeDate keeps its value.
        /// </summary>
        protected override void PopulateDownloadTimeDate(ref int Index)
        {
        }
        public override void Anew()
        {
            Command = Download.DownloadCommandEnum.Anew;
            deviceInfo.DownloadTimeStamps();
        }
        public override void Next()
        {
            Command = Download.DownloadCommandEnum.Next;
            deviceInfo.DownloadTimeStamps();
        }
        public override void Cancel()
        {
            throw new System.NotSupportedException();
        }
        public override void GetDownloadInfo()
        {
            Command = Download.DownloadCommandEnum.GetDownloadInfo;
            deviceInfo.DownloadTimeStamps();
        }
        protected override void PopulateAddresses(ref int Index)
        {
            // Passing false means the time-stamp packet count is always based on EndAddress.
            PopulateAddresses(ref Index, false);
        }
    }
}
