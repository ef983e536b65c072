/*
 * Abstract OpCode holding a Timer time and an enable flag, with Populate(DateTime) left to
 * subclasses. As in SetSN, its ParseAck runs the base parse and then always throws.
 */
using System;
using DorbeRio.Settings;
using DorbeRio.Devices;

namespace DorbeRio.OpCodes.Generic
{
    [Serializable]
    public abstract class TimerRun : OpCode
    {
        public Time Timer;
        public bool TimerRunEnabled;

        public TimerRun(MicroXDevice deviceInfo, ProtocolTypeEnum ProtocolType)
            : base(deviceInfo, ProtocolType)
        {
        }

        public override bool ParseAck(ref byte[] data)
        {
            bool res = base.ParseAck(ref data);
            throw new System.Exception("Cannot parse acknowledgment packet.");
        }

        public abstract void Populate(DateTime TimerTime);

        /// <summary>
        /// Zeroes every date and time field of Timer. Timer must already hold an instance, since
        /// nothing here creates one.
        /// </summary>
        protected void InitializeTimerRun()
        {
            this.Timer.Year = 0;
            this.Timer.Month = 0;
            this.Timer.Day = 0;
            this.Timer.Hour = 0;
            this.Timer.Minute = 0;
            this.Timer.Second = 0;
        }
    }
}
