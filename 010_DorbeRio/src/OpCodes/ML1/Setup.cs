/*
 * Builds the ML1 setup command and holds the logger settings it sends. PopulateReport fills
 * OutReport in a fixed order: opcode, current host time, a flags byte, interval, temperature alarm
 * high and low, comment, timer-run time, spike/average byte and four reserved bytes. It then signs
 * the checksum at byte 59. Status derives from this class and overrides the same Populate methods
 * to read these fields back from the device's status ack. Setup acks only go through the base
 * parser.
 */
using System;

using DorbeRio.Devices;
using DorbeRio.Settings;

namespace DorbeRio.OpCodes.ML1
{
    public class Setup : Generic.Setup
    {
        protected Time _TimerTime;
        private float _NTCOffset; 
        /// <summary>
        /// Defaults to true, so bit 0 of the flags byte is set unless it is cleared first, for
        /// example by a status ack.
        /// </summary>
        private bool _InternalHumiditySensorExists = true;

        private bool _EducationMode = false;
        private AverageControlEnum _AverageControl;
        private bool _SpikeEliminationEnabled;

        public override int OutReportSize { get { return OpCodes.PacketSizeSend.Setup; } }

        public SampleCapacityKEnum SampleCapacityK { get; set; }

        public float NTCOffset
        {
            get { return _NTCOffset; }
            protected set { _NTCOffset = value; }
        }

        protected bool InternalHumiditySensorExists
        {
            get { return _InternalHumiditySensorExists; }
            set { _InternalHumiditySensorExists = value; }
        }

        protected AverageControlEnum AverageControl
        {
            get { return _AverageControl; }
            set { _AverageControl = value; }
        }

        protected bool SpikeEliminationEnabled
        {
            get { return _SpikeEliminationEnabled; }
            set { _SpikeEliminationEnabled = value; }
        }

        protected bool EducationMode
        {
            get { return _EducationMode; }
            set { _EducationMode = value; }
        }

        public Setup(MicroXDevice deviceInfo)
            : base(deviceInfo, ProtocolTypeEnum.ML1)
        {
            CurrentTime = new Time();
            TimerRunTime = new Time();
            // The timer-run time starts invalid; PopulateTimerRun sends its six fields exactly as
            // they stand.
            TimerRunTime.Invalidate();

            CheckSumByteLocation = 59;
        }
        
        protected override void InitializeOpCodeSend()
        {
            OpCodeSend = OpCodes.Send.Setup;
        }

        protected override void InitializeOpCodeAck()
        {
        }

        public override bool ParseAck(ref byte[] data)
        {
            bool b = base.ParseAck(ref data);
            return b;
        }
        
        protected override void PopulateReport()
        {
            base.PopulateReport();
            int Index = StartByte;
            PopulateOpCodeSend(ref Index);
            PopulateTime(ref Index);
            PopulateSetup(ref Index);
            PopulateInterval(ref Index);
            PopulateAlarms(ref Index);
            PopulateStringOut(ref Index, Comment,
                MicroLiteIDevice.CommentLength);
            PopulateTimerRun(ref Index);
            PopulateSpikeAndAverageControl(ref Index);
            // Reserved 4
            Index += 4;
            SignCheckSum(Index);
        }

        protected override void PopulateExternalSensorStatus(ref int Index)
        {
            throw new NotSupportedException();
        }

        protected override void PopulateStatus(ref int Index)
        {
            throw new NotSupportedException();
        }

        protected override void PopulateSetup(ref int Index)
        {
            int Bit = 0;
            // Bit layout, mirrored by Status.PopulateStatus: 0 humidity sensor, 1 Fahrenheit, 2
            // always set, 3 cyclic, 4 timer run, 5 push run, 6 test mode, 7 education mode.
            // Example: humidity, Fahrenheit and cyclic give 0x01 | 0x02 | 0x04 | 0x08 = 0x0F.
            OutReport[Index++] =
                (byte)((Convert.ToByte(InternalHumiditySensorExists) << Bit) |
                (Convert.ToByte(Fahrenheit) << (Bit +1)) |
                (Convert.ToByte(true) << (Bit + 2)) | //Standard Mode
                (Convert.ToByte(CyclicMode) << (Bit + 3)) |
                (Convert.ToByte(TimerRunEnabled) << (Bit +4)) |
                (Convert.ToByte(PushRun) << (Bit + 5)) |
                (Convert.ToByte(TestMode) << (Bit +6)) |
                (Convert.ToByte(EducationMode) << (Bit+7)));
        }

        protected override void PopulateTime(ref int Index)
        {
            int YearIndex = Index + 1;
            // The clock sent follows the UTC0 setting, either UTC or local host time;
            // Status.PopulateTime measures UTCDiff against the same choice.
            CurrentTime = new Time(Settings.SettingsFile.BaseSettings.UTC0 ? DateTime.UtcNow : DateTime.Now);
            CurrentTime.Populate(ref OutReport, ref Index);
        }

        protected override void PopulateLCDnLEDConfiguration(ref int Index)
        {
            byte Bit = 4;
            // The low nibble carries LCDConfiguration, which must fit in 4 bits so it does not
            // spill into the LED blink flags in bits 4 to 7.
            OutReport[Index++] =
                (byte)((byte)LCDConfiguration |
                (Convert.ToByte(LEDBlinkOnInternalTemperatureAlarm) << Bit) |
                (Convert.ToByte(LEDBlinkOnInternalHumidityAlarm) << (Bit + 1)) |
                (Convert.ToByte(LEDBlinkOnExternalSensorAlarm) << (Bit + 2)) |
                (Convert.ToByte(RedLEDBlinkOnNormalized) << (Bit + 3)));
        }

        protected override void PopulateInterval(ref int Index)
        {
            // High byte first. Example: 300 s (0x012C) is sent as 0x01, 0x2C, and
            // Status.PopulateInterval reads it back the same way.
            OutReport[Index++] = (byte)((Interval & 0xFF00) >> 8);
            OutReport[Index++] = (byte)(Interval & 0xFF);
        }

        protected override void PopulateAlarms(ref int Index)
        {
            // Only the internal temperature alarm is sent, as sensor 0.
            PopulateAlarmsAux(ref Index, ref InternalTemperatureAlarm, 0);
        }

        protected override void PopulateAlarmsAux(ref int Index, ref Alarm AlarmValue, int SensorIndex)
        {
            // The high limit goes before the low one; Status.PopulateAlarmsAux decodes them in
            // that order.
            ConvertTools.PopulateAlarm(AlarmValue.High, ref Index, ref OutReport);
            ConvertTools.PopulateAlarm(AlarmValue.Low, ref Index, ref OutReport);
        }

        protected override void PopulateAlarmInfo(ref int Index)
        {
            // Alarm delay as two bytes, high byte first.
            OutReport[Index++] = (byte)((AlarmDelay & 0xFF00) >> 8);
            OutReport[Index++] = (byte)(AlarmDelay & 255);
        }

        protected virtual void PopulateSpikeAndAverageControl(ref int Index)
        {
            // The low nibble is the averaging mode, 0 to 3, and bit 4 is spike elimination.
            // Example: Average3Measurements (2) with spike elimination gives 0x12.
            byte MaskedValue = (byte)(((byte)AverageControl) +
                                             (Convert.ToByte(SpikeEliminationEnabled) << 4));
            OutReport[Index++] = MaskedValue;
        }

        protected void PopulateTimerRun(ref int Index)
        {
            // Six bytes, year to second, one byte each.
            OutReport[Index++] = TimerRunTime.Year;
            OutReport[Index++] = TimerRunTime.Month;
            OutReport[Index++] = TimerRunTime.Day;
            OutReport[Index++] = TimerRunTime.Hour;
            OutReport[Index++] = TimerRunTime.Minute;
            OutReport[Index++] = (byte) TimerRunTime.Second;
        }

        /// <summary>
        /// Values travel as the low nibble of the spike/average byte in both setup and status
        /// packets.
        /// </summary>
        protected enum AverageControlEnum : int
        {
            RawData = 0,
            Average2Measurements = 1,
            Average3Measurements = 2,
            Average4Measurements = 3
        }
    }
}
