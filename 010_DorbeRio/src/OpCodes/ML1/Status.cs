/*
 * Requests the ML1 status block and decodes its ack into the fields inherited from Setup.
 * PopulateReport sends only the opcode. ParseAck walks the ack in a fixed order, with each
 * Populate override reading at a shared Index and moving it forward, and then raises
 * OnStatusArrived. It also writes the firmware version and the number of download packets onto
 * deviceInfo, and DataPacket reads those together with SampleCount and Interval.
 */
using System;
using System.Linq;

using AuxiliaryLibrary.MathLib;

using DorbeRio.Devices;
using DorbeRio.Settings;

namespace DorbeRio.OpCodes.ML1
{
    public class Status : Setup
    {
        public override int OutReportSize { get { return OpCodes.PacketSizeSend.Status; } }
        public override int InReportSize { get { return OpCodes.PacketSizeAck.Status; } }

        public Status(MicroXDevice deviceInfo)
            : base(deviceInfo)
        {
            TimerRunTime = new Time();
            TimerRunTime.Invalidate();
        }

        protected override void InitializeOpCodeSend()
        {
            OpCodeSend = OpCodes.Send.Status;
        }

        protected override void InitializeOpCodeAck()
        {
            OpCodeAck = OpCodes.Ack.Status;
        }

        public override bool ParseAck(ref byte[] data)
        {
            // While a setup is being sent, the ack is ignored and reported as success, and the
            // stored fields stay unchanged.
            if (deviceInfo.SetupInProcess)
                return true;
            bool b = base.ParseAck(ref data);
            int Index = StartByte;
            if (VerifyAck(ref Index))
            {
                // Length byte, then one byte skipped before the firmware version.
                Length = InReport[Index++];
                ++Index;
                // These calls follow the ack layout. Firmware must come before the sample count,
                // which chooses its packet formula from deviceInfo.FirmwareVersion.
                PopulateFirmwareVersion(ref Index);
                PopulateSampleCount(ref Index);
                PopulateTime(ref Index);
                PopulateStatus(ref Index);
                PopulateInterval(ref Index);
                PopulateAlarms(ref Index);
                PopulateStringIn(ref Index, MicroLiteIDevice.CommentLength, ref _Comment);
                PopulateNumericSN(ref Index);
                PopulateNTCOffset(ref Index);
                PopulateBatteryLevel(ref Index);
                PopulateSampleCapacity(ref Index);
                PopulateSpikeAndAverageControl(ref Index);
                // Four reserved bytes, as in the setup packet.
                Index += 4;
                OnStatusArrived(this);
            }
            return b;
        }

        protected override void PopulateReport()
        {
            // Only the opcode is sent; base.PopulateReport here would build the whole Setup
            // layout.
            OpCode.InitializeArray(ref OutReport);
            int Index = StartByte;
            PopulateOpCodeSend(ref Index);
        }

        protected override void PopulateStatus(ref int Index)
        {
            InternalTemperatureSensorActive = true;
            InternalHumiditySensorExists = (InReport[Index] & 1) != 0;
            Fahrenheit = Convert.ToBoolean((InReport[Index] & 2) != 0);
            // RunMode is true when bit 2 is clear, while Setup always sends bit 2 set.
            RunMode = Convert.ToBoolean((InReport[Index] & 4) == 0);
            CyclicMode = Convert.ToBoolean((InReport[Index] & 8) != 0);
            TimerRunEnabled = Convert.ToBoolean((InReport[Index] & 16) != 0);
            PushRun = Convert.ToBoolean((InReport[Index] & 32) != 0);
            TestMode = Convert.ToBoolean((InReport[Index] & 64) != 0);
            EducationMode = Convert.ToBoolean((InReport[Index] & 128) != 0);
            Index = Index + 1;
        }

        protected override void PopulateTime(ref int Index)
        {
            CurrentTime.Parse(InReport, ref Index);

            deviceInfo.UTC0 = false;
            // The month byte's upper bits carry leap control and are masked off before the time is
            // used.
            CurrentTime.Month = Convert.ToByte(CurrentTime.Month & 15); // Remove leap control.
            // UTCDiff is host time minus device time, with host time in UTC or local as the UTC0
            // setting chooses.
            UTCDiff = (Settings.SettingsFile.BaseSettings.UTC0 ? DateTime.UtcNow : DateTime.Now) - CurrentTime.ToDateTime();
        }

        protected override void PopulateInterval(ref int Index)
        {
            Interval = (ushort)(InReport[Index++] << 8);
            Interval = (ushort)(Interval + InReport[Index++]);
        }

        protected override void PopulateAlarmsAux(ref int Index, ref Alarm AlarmValue, int SensorIndex)
        {
            // Alarms are decoded with the unit that the flags byte reported, so PopulateStatus
            // must run before PopulateAlarms.
            AlarmValue.Fahrenheit = Fahrenheit;
            AlarmValue.High = (IntegerFraction)ConvertTools.DecodeMicroLiteValue(ref Index, InReport);
            AlarmValue.Low = (IntegerFraction)ConvertTools.DecodeMicroLiteValue(ref Index, InReport);
        }

        protected override void PopulateFirmwareVersion(ref int Index)
        {
            // The high and low nibbles of one byte go to IntegerFraction with 2 as its last
            // argument; for example, 0x21 passes 2 and 1.
            IntegerFraction ift = new IntegerFraction((InReport[Index] >> 4), (InReport[Index++] & 15), 2);
            FirmwareVersion = ift.ToFloat();
            deviceInfo.FirmwareVersion = FirmwareVersion;
        }

        protected override void PopulateBatteryLevel(ref int Index)
        {
            // Older firmware reports a raw level that is scaled by 1.33 and capped at 100; for
            // example, raw 60 gives 79.8, rounded to 80. Newer firmware sends the value directly,
            // still clamped to 100.
            if (FirmwareVersion < 2.01)
                BatteryLevel = Convert.ToByte(Math.Min(100, (InReport[Index++]) * 1.33));
            else
                BatteryLevel = InReport[Index++];
            if (BatteryLevel > 100)
                BatteryLevel = 100;
        }

        private void PopulateNTCOffset(ref int Index)
        {
            NTCOffset = ConvertTools.DecodeMicroLiteValue(ref Index, InReport);
        }

        private void PopulateSampleCapacity(ref int Index)
        {
            try
            {
                // If reading the byte fails, the capacity falls back to K8.
                SampleCapacityK = (SampleCapacityKEnum)InReport[Index++];
            }
            catch (Exception)
            {
                SampleCapacityK = SampleCapacityKEnum.K8;
            }
        }

        private void PopulateSampleCount(ref int Index)
        {
            // Two-byte count, high byte first, capped at 8000 for K8 capacity and 16000 otherwise.
            SampleCount = InReport[Index++] * 256;
            SampleCount = SampleCount + InReport[Index++];
            SampleCount = Math.Min(SampleCount, (SampleCapacityK == SampleCapacityKEnum.K8 ?  8000 : 16000));
            if (deviceInfo.FirmwareVersion < 2)
            {
                // Below firmware 2: ceil(ceil(n/4) × 9 / 225) packets, so 100 samples give 25 × 9
                // = 225, one packet. Firmware 2 and above uses 80 samples per packet, so 100
                // samples need two.
                deviceInfo.NumberOfDownloadPackets = (int)Math.Ceiling(Math.Ceiling(SampleCount / 4.0) * 9 / 225.0);
            }
            else
            {
                deviceInfo.NumberOfDownloadPackets = (int)Math.Ceiling(SampleCount/80.0);// = 80 reading per packet
            }
        }

        protected override void PopulateSpikeAndAverageControl(ref int Index)
        {
            AverageControl = (AverageControlEnum)(InReport[Index] & 0xf);
            SpikeEliminationEnabled = (InReport[Index++] & 0x10) != 0;
        }

        private void PopulateNumericSN(ref int Index)
        {
            int intSN = 0;
            // Reads SNLength bytes, high byte first, into an int, matching the byte order SetSN
            // writes.
            for (int i = 0; i < MicroLiteIDevice.SNLength; i++)
            {
                intSN *= 256;
                intSN += InReport[Index++];
            }
            SN = intSN.ToString();
        }
    }
}
