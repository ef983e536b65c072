/*
 * Tells the device that a firmware upload is complete by sending a report that holds only the send
 * opcode. No acknowledgement is expected: both ack methods throw NotSupportedException, so a reply
 * must not be routed here. Subscribers learn of completion through RunPostEvents.
 */
using System;
using DorbeRio.Devices;
using DorbeRio.Settings;
using DataNetBase.Devices;

namespace DorbeRio.OpCodes.EC8xx
{
    [Serializable()]
    public class FirmwareUploadDone : DorbeRio.OpCodes.Generic.FirmwareUploadDone
    {
        public event FinishedUploadingFileDelegate FinishedUploadingFileEvent;
        
        public FirmwareUploadDone(MicroXDevice deviceInfo)
            : base(deviceInfo, deviceInfo.Protocol)
        {
        }

        #region Send functions

        protected override void InitializeOpCodeSend()
        {
            OpCodeSend = OpCodes.Send.FirmwareUploadDone;          
        }
        #endregion

        #region Ack functions

        protected override void InitializeOpCodeAck()
        {
        }

        public override bool ParseAck(ref byte[] data)
        {
            throw new NotSupportedException();
        }
        protected override bool VerifyAck(ref int Index)
        {
            throw new NotSupportedException();
        }

        #endregion

        #region Report functions

        /// <summary>
        /// Reports success (true) to the subscribers, if any are attached.
        /// </summary>
        public override void RunPostEvents()
        {
            if (FinishedUploadingFileEvent != null)
                FinishedUploadingFileEvent(true);
        }
        
        /// <summary>
        /// Drops every subscriber, so handlers must be attached again before the next upload.
        /// </summary>
        public override void Reset()
        {
            FinishedUploadingFileEvent = null;
        }

        protected override void PopulateReport()
        {
            base.PopulateReport();
            int Index = OpCodes.StartByte;
            PopulateOpCodeSend(ref Index);
        }
        #endregion

        
    }
}
