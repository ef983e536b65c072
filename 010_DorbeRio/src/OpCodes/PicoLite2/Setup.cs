/*
 * Builds the PicoLite2 setup command at fixed report offsets: a flags byte, time, UTC byte,
 * interval, alarms, timer, push-run delay and calibration, then the comment. It also holds the
 * push-run delay in minutes, clamped to under one day, and a time-of-day view of that delay.
 * Status and Status2 derive from this class and reuse these fields when parsing replies.
 */
using System;

namespace DorbeRio.OpCodes.PicoLite2
{
    using Generic;
    using Devices;

    [Serializable]
    public class Setup : PicoLite.Setup, AuxiliaryLibrary.ICloneableEx
    {
        public Setup(MicroXDevice deviceInfo)
            : base(deviceInfo)
        {
            SetupTime = new PicoLite.Time();
            RunTime = new PicoLite.Time();
        }

        public ushort _PushRunDelay;

        /// <summary>
        /// The delay is in minutes and kept in 0..1439, so a value of 1500 is stored as 1439.
        /// </summary>
        public ushort PushRunDelay 
        {
            get { return _PushRunDelay; }
            set
            {
                if (value < 0) _PushRunDelay = 0;
                else if (value >= 24 * 60) _PushRunDelay = (ushort)((24 * 60) - 1);
                else _PushRunDelay = value;
            }
        }
        /// <summary>
        /// 90 minutes reads back as 01:30 on a fixed date whose date part carries no meaning. If
        /// _PushRunDelay was set directly to 1440 or more, the hour is out of range and the
        /// fallback 00:15 is returned. Setting drops the seconds, and a null value gives 0.
        /// </summary>
        public Time PushRunDelayTime
        {
            get
            { 
                try
                {
                    return new Time(new DateTime(2014, 1, 15, PushRunDelay / 60, PushRunDelay % 60, 0));
                }
                catch(Exception)
                {
                    return new Time(new DateTime(2014, 01, 15, 0, 15, 0));
                }
            }
            set
            {
                try
                {
                    PushRunDelay = (ushort)(value.Hour * 60 + value.Minute);
                }
                catch(Exception)
                {
                    PushRunDelay = 0;
                }
            }
        }


        /// <summary>
        /// These hide the inherited SetupTime and RunTime, so code that sees the object as the base
        /// type reads different objects.
        /// </summary>
        public new PicoLite.Time SetupTime { get; set; }
        public new PicoLite.Time RunTime { get; set; }

        #region "Override methods"
        public bool TimeDifference { get; set; }
        public int TimeDifferenceSeconds { get; set; }

        protected override void PopulateReport()
        {
            base.PopulateReport();
            int Index = OpCodes.StartByte;
            
            PopulateOpCodeSend(ref Index);
            PopulateSetup(ref Index);
            PopulateTime(ref Index);
            // One byte after the time is left unwritten.
            Index++;
            OutReport[Index++] = UTC;
            PopulateInterval(ref Index);
            PopulateAlarms(ref Index);

            PopulateTimerStatus(ref Index);
            // Low byte first, so 300 (0x012C) is written as 2C, 01.
            PopulatePushRunDelay(ref Index);
            Index += 3; // Skips McuSettingPPM, CurrentRunDelay, Firmware State

            PopulateGainOffset(ref Index); 
            Index += 20; // Skips RemainingSpace to Comment

            PopulateStringOut(ref Index, Comment, MicroLogDevice.CommentLength);
        }

        protected virtual void PopulatePushRunDelay(ref int Index)
        {
            OutReport[Index++] = (byte)(PushRunDelay & 0xFF);
            OutReport[Index++] = (byte)((PushRunDelay & 0xFF00) >> 8);
        }

        protected override void PopulateSetup(ref int Index)
        {
            Byte aux = 0;
            // Bit 0 is RunMode and bit 5 is StopOnKeyPress. Addition binds tighter than shift, so
            // aux + n is the shift count. RunMode and Fahrenheit set alone give 0b1001 = 9. Status
            // reads the same bits back, plus bit 6.
            OutReport[Index++] = (byte)((Convert.ToByte(RunMode) << aux) |
                                        (Convert.ToByte(CyclicMode) << aux + 1) |
                                        (Convert.ToByte(PushRun) << aux + 2) |
                                        (Convert.ToByte(Fahrenheit) << aux + 3) |
                                        (Convert.ToByte(BoomerangActive) << aux + 4) |
                                        (Convert.ToByte(StopOnKeyPress)) << aux + 5);
        }
        #endregion
    }
}
