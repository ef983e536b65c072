/*
 * Parses the device's online time-stamp record, which is receive-only. No send opcode is set, and
 * the report builder and two of the ParseAck overloads throw. The working path is ParseAck(data,
 * ref FirstPacketDateTime). It decodes one packet time relative to the download start time and
 * records it with TimeStampStateEnum.TimeStampAlone.
 */
using System;
using DorbeRio.Devices;
using DorbeRio.OpCodes.Generic;
using DataNetBase.Devices;
using DataNetBase;

namespace DorbeRio.OpCodes.EC8xx
{
    [Serializable()]
    public class OnlineTimeStamp : DorbeRio.OpCodes.Generic.DataPacket
    {
        #region Constructors

        public OnlineTimeStamp(MicroXDevice deviceInfo)
            : base(deviceInfo, deviceInfo.Protocol)
        {
        }

        #endregion

        #region Send & Ack

        protected override void InitializeOpCodeSend()
        {
        }

        protected override void InitializeOpCodeAck()
        {
            OpCodeAck = OpCodes.Ack.OnlineTimeStamp;
        }

        /// <summary>
        /// Not Implemented. It never makes sense to parse as the last record indicates "online timestamp"
        /// </summary>
        public override bool ParseAck(ref byte[] data)
        {
            throw new NotSupportedException("Not Implemented. Use ParseAck(data, Status) instead.");
        }
        protected sealed override bool VerifyAck(ref int Index)
        {
            // Compares only the first byte of the ack opcode, and Index advances past it even on a
            // mismatch.
            return (OpCodeAck[0] == InReport[Index++]);
        }
        #endregion

        #region Data functions

        public override Result ParseAck(byte[] data, ref DateTime FirstPacketDateTime)
        {
            bool ret = base.ParseAck(ref data);
            int Index = OpCodes.StartByte;
            if (VerifyAck(ref Index))
                ParseData(ref Index, ref FirstPacketDateTime);
            // Returns EndOfPackets even when the header check fails and nothing was parsed.
            return Result.EndOfPackets;
        }

        protected override Result ParseData(ref int Index, ref DateTime FirstPacketDateTime)
        {            
            Time time = new Time();
            // The packet time is decoded relative to the Download opcode's StartTimeDate, so that
            // value must already be set when this record arrives.
            time.ParseDataPacketTime(InReport, ref Index, deviceInfo.OpCodes.Download.StartTimeDate);
            ParseDataAux(ref Index, time, TimeStampStateEnum.TimeStampAlone);

            return Result.EndOfPackets;
        }
        #endregion

        #region Report functions

        protected override void PopulateReport()
        {
            throw new Exception("Illegal function call PopulateReport");
        }
        #endregion

        #region Ver2 Support

        public override Result ParseAck(byte[] InReport)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
