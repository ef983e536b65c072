/*
 * Builds the report that sets a timed start: the opcode followed by the fields of Timer, which
 * Populate fills from a DateTime. Parsing is not supported, since ParseAck and VerifyAck throw.
 */
namespace DorbeRio.OpCodes.EC8xx
{
    using DorbeRio.Devices;
    using DorbeRio.OpCodes.Generic;
using System;
 
    [Serializable]
    public class TimerRun : Generic.TimerRun
    {
        public TimerRun(MicroXDevice deviceInfo)
            : base(deviceInfo, deviceInfo.Protocol)
        {
            this.Timer = new Time();
        }
        protected override void InitializeOpCodeSend()
        {
            this.OpCodeSend = OpCodes.Send.TimerRun;
        }
        protected override void InitializeOpCodeAck()
        {
            // Not needed
        }
        public override bool ParseAck(ref byte[] data)
        {
            bool returnValue = base.ParseAck(ref data);
            throw new Exception("Cannot parse acknowledgment packet.");
        }
        protected override bool VerifyAck(ref int Index)
        {
            throw new NotSupportedException();
        }
        protected override void PopulateReport()
        {
            base.PopulateReport();

            int Index = OpCodes.StartByte;

            // The opcode goes first and advances Index, so the time fields start right after it.
            PopulateOpCodeSend(ref Index);
            PopulateTime(ref Index);
        }
        public override void Populate(DateTime TimerTime)
        {
            // When timer run is disabled, InitializeTimerRun is called and the given time is
            // ignored.
            if (!this.TimerRunEnabled)
            {
                this.InitializeTimerRun();
                return;
            }
            // The year is stored as years since 2000 in one byte, and the other fields copy the
            // DateTime components.
            Timer.Year = (Byte)(TimerTime.Year - 2000);
            Timer.Month = (Byte)TimerTime.Month;
            Timer.Day = (Byte)TimerTime.Day;
            Timer.Hour = (Byte)TimerTime.Hour;
            Timer.Minute = (Byte)TimerTime.Minute;
            Timer.Second = TimerTime.Second;
        }
        protected void PopulateTime(ref int Index)
        {
            this.Timer.Populate(ref OutReport, ref Index);
        }
    }
}
