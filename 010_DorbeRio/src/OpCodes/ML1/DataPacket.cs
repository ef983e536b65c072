/*
 * Parses ML1 download acknowledgements into temperature readings. ParseAck sizes InReport, lets
 * the base class fill it and checks the ack opcode. ClearOpCodesFromReport then cuts each 245-byte
 * chunk down to its 240 payload bytes. ParseData walks that payload as time-stamped records of up
 * to four 2-byte samples and adds each one through AddSensorReading. Sample total, interval and
 * device clock come from deviceInfo.OpCodes.Status, so that object must hold the current status
 * before a download is parsed. The download packet number is kept on deviceInfo between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataNetBase.Sensors;

namespace DorbeRio.OpCodes.ML1
{
    public class DataPacket : Generic.DataPacket
    {
        private const int BytesPerEntry = 12;

        public override int InReportSize { get { return OpCodes.PacketSizeAck.DownloadPacket; } }

        public DataPacket(Devices.MicroXDevice deviceInfo)
            : base(deviceInfo, Settings.ProtocolTypeEnum.ML1)
        {
            // Starts empty; ParseData also resets it to null when it fails.
            ExpectedPacketTime = null;
        }

        protected override void InitializeOpCodeSend()
        {
        }

        protected override void InitializeOpCodeAck()
        {
            OpCodeAck = OpCodes.Ack.DataPacket;
        }

        public override bool ParseAck(ref byte[] data)
        { 
            throw new NotSupportedException("Not Implemented. Use ParseAck(data, Status) instead.");
        }

        public override Generic.DataPacket.Result ParseAck(byte[] data, ref DateTime FirstPacketDateTime)
        {
            // Sized to the incoming data before the base parse, so the report buffer has the
            // length the device actually sent rather than InReportSize.
            InReport = new byte[data.Length];
            bool b = base.ParseAck(ref data);

            int Index = StartByte;
            // VerifyAck checks the ack at StartByte; when it does not match, this method throws
            // instead of returning a Result.
            if (VerifyAck(ref Index))
            {
                // Must run before ParseData, which indexes the payload from 0 and expects no chunk
                // headers in it.
                ClearOpCodesFromReport();
                return ParseData();
            }
            throw new Exception("OpCode doesn't match DataPacket signature");
        }

        /// <summary>
        /// Rebuilds InReport from bytes 4 to 243 of each 245-byte chunk, dropping the first four
        /// bytes and the last byte of every chunk. Example: a 490-byte report gives 480 payload
        /// bytes, two packets at 240 bytes for 80 samples each. A report shorter than 245 bytes
        /// becomes empty. If anything throws, the message goes to the console and InReport keeps
        /// its old contents, because it is replaced only after the loop.
        /// </summary>
        private void ClearOpCodesFromReport()
        {
            int i = 0;

            List<byte> l = new List<byte>();
            try
            {
                while (i + 244 < InReport.Length)
                {
                    // Taken from byte 3 of the report plus one; ParseData uses it to place this
                    // packet's samples within the overall sample count.
                    deviceInfo.CurrentDownloadPacketNumber = InReport[3] + 1;
                    for (int j = 4; j < 244; j++)
                        l.Add(InReport[i + j]);
                    i += 245;
                }
                InReport = l.ToArray();
            }
            catch (Exception ex)
            {
                Console.Write(ex.Message);
            }
        }

        /// <summary>
        /// Walks the payload from index 0 as records: a time stamp read by
        /// Time.ParseDataPacketTime, then up to four 16-bit samples in the next 8 bytes. Every
        /// path, failure included, returns EndOfPackets. It stops early when the sample count is
        /// reached, the payload runs out, or a time stamp falls outside the allowed window.
        /// </summary>
        protected Generic.DataPacket.Result ParseData()
        {
            Time StampTime;
            long CurrentPacketSampleCount;
            long Index = 0;
            long CurrentSampleNumber = 0;
            bool FirstRecord = false;
            long ExpectedPacketBytes;

            // Index 0 of SensorInfoList is taken as the temperature sensor; the cast needs the
            // list to be a List<SensorInformation>.
            SensorInformation TemperatureSensorInfo = ((List<SensorInformation>)deviceInfo.SensorInfoList)[0];
            try
            {
                if (TemperatureSensorInfo == null)
                    throw new Exception("Temperature Sensor is null");

                CurrentPacketSampleCount = deviceInfo.OpCodes.Status.SampleCount;
                // Bytes needed at 80 samples per 240-byte packet. Example: 100 samples need 2
                // packets, 480 bytes. The check below compares this with 12 bytes per group of
                // four samples, here 25 groups or 300 bytes, and gives up only if that is larger.
                ExpectedPacketBytes = (long)(Math.Ceiling(CurrentPacketSampleCount / 80.0) * 240);

                if (Math.Ceiling(CurrentPacketSampleCount / 4.0) * 12 > ExpectedPacketBytes)
                    return Generic.DataPacket.Result.EndOfPackets;


                DateTime PreviousTime = DateTime.MinValue;
                DateTime SecondPacketTime = DateTime.MinValue;
                DateTime AcceptableStartTime = DateTime.MinValue;
                DateTime FirstPacketTime = DateTime.MinValue;

                deviceInfo.Log("CurrentDownloadPacketNumber: " + deviceInfo.CurrentDownloadPacketNumber.ToString() + " / " + ((int)Math.Ceiling(CurrentPacketSampleCount / 80.0)).ToString());

                TimeSpan ts;
                // Continues while samples remain and payload bytes remain. Earlier packets count
                // as 80 samples each, plus CurrentSampleNumber within this one. Example: 100
                // samples, packet 2, sample number 16 leaves 100 − (80 + 16) = 4.
                while (CurrentPacketSampleCount - ((deviceInfo.CurrentDownloadPacketNumber - 1) * 80 + CurrentSampleNumber) > 0 && Index < InReport.Length)
                {
                    StampTime = new Time();

                    // Reads the record's time stamp relative to the device clock from the Status
                    // ack and moves Index past it, so the samples start at Index afterwards.
                    StampTime.ParseDataPacketTime(InReport, ref Index, deviceInfo.OpCodes.Status.CurrentTime);
                    if (!FirstRecord)
                    {
                        FirstPacketTime = StampTime.ToDateTime();
                        FirstRecord = true;

                        // The first record fixes the window: later stamps must lie between it and
                        // the first time plus Interval × SampleCapacity seconds. Example: a 60 s
                        // interval and 8000 samples allow 480000 s, about 5.6 days.
                        long ExpectedHours = deviceInfo.OpCodes.Status.Interval * deviceInfo.SampleCapacity;
                        ts = TimeSpan.FromSeconds(ExpectedHours);
                        SecondPacketTime = StampTime.ToDateTime() + ts;
                    }
                    else
                    {
                        PreviousTime = StampTime.ToDateTime();

                        // A stamp before the first one, past the window, or not later than the
                        // previous accepted stamp ends parsing, and the remaining bytes are
                        // skipped.
                        if ((PreviousTime < FirstPacketTime) || (PreviousTime > SecondPacketTime) || PreviousTime <= AcceptableStartTime)
                            return Generic.DataPacket.Result.EndOfPackets;

                        AcceptableStartTime = PreviousTime;
                        ts = (PreviousTime - FirstPacketTime);

                        // The sample position comes from elapsed time, not from counting records.
                        // Example: 240 s after the first stamp at a 60 s interval gives sample 4.
                        CurrentSampleNumber = Convert.ToInt32(ts.TotalSeconds / deviceInfo.OpCodes.Status.Interval);
                    }

                    int CurrentMAXI;

                    // At most four samples, fewer when the record would pass the total. Example:
                    // 100 samples, packet 2, sample number 18 leaves 2 to read.
                    CurrentMAXI = (int)Math.Min(4, CurrentPacketSampleCount - Math.Abs((deviceInfo.CurrentDownloadPacketNumber - 1) * 80 + CurrentSampleNumber));

                    for (long position = 0; position < CurrentMAXI; position++)
                    {
                        try
                        {
                            // Each sample is two bytes, high byte first, at Index + 2 × position;
                            // Index itself moves only after the whole record, by 8.
                            float value = Definitions.ML1.Conversions.ConvertMicroLiteSampleToTrueValue(deviceInfo.OpCodes.Status as Status,
                                        InReport[Index + position * 2] * 256 + InReport[Index + position * 2 + 1]);
                            
                            AddSensorReading(SensorIndexEnum.Temperature, value, StampTime.ToDateTime());

                            // Time advances by the Status interval per sample, so the readings of
                            // one record get successive times.
                            StampTime.Increase(deviceInfo.OpCodes.Status.Interval);
                        }
                        catch (Exception exaddSensorReading)
                        {
                            // A failing sample is logged and skipped and the rest of the record is
                            // still read; its time step is skipped too, since Increase sits inside
                            // the try.
                            deviceInfo.Log(exaddSensorReading.Message);
                        }
                    }
                    // Matters only after the first record, whose sample number is never set from
                    // time; later records overwrite it from their own stamp.
                    CurrentSampleNumber += 4;
                    Index += 8;
                }
                return Generic.DataPacket.Result.EndOfPackets;
            }
            catch (Exception ex)
            {
                // Any other failure is logged and clears ExpectedPacketTime and QueueProgress
                // before returning.
                deviceInfo.Log(ex.Message);
                ExpectedPacketTime = null;
                deviceInfo.QueueProgress = 0;
                return Generic.DataPacket.Result.EndOfPackets;
            }
        }

        private bool CheckFurtherEntriesExist(int Index)
        {
            for (int i = Index; i < BytesPerEntry; i++)
            {
                if (InReport[i] != 0x00)
                    return true;
            }
            return false;
        }

        protected override void PopulateReport()
        {
            throw new Exception("Illegal function call PopulateReport");
        }

        /// <summary>
        /// Decodes one record of four temperature samples starting 4 bytes past Index, stepping
        /// time by TimeBetweenSamples. Firmware below 2 builds each value from two-bit fields.
        /// Firmware 2 and above reads four 16-bit values, high byte first, moving Index by 8.
        /// </summary>
        protected override void ParseDataAux(ref int Index, DorbeRio.OpCodes.Time StampTime, TimeStampStateEnum TimeStampState)
        {
            Index += 4;

            DateTime dateTime = StampTime.ToDateTime();
            SensorData sd;
            bool ExitOnFirstRead = false;
            sd = new SensorData();
            if (deviceInfo.FirmwareVersion < 2f)
            {
                for (int i = 0; i < 4; i++)
                {
                    // For i = 0..3 the masks are 0xC0, 0x30, 0x0C and 0x03, and the masked bits
                    // are scaled by 4, 16, 64 and 256 in turn; the low byte comes from
                    // InReport[Index + 1].
                    byte MaskMSB = Convert.ToByte(Math.Pow(2, 7 - i * 2) + Math.Pow(2, 6 - i * 2));
                    sd.CustomRealValue = Definitions.ML1.Conversions.ConvertMicroLiteSampleToTrueValue(
                        deviceInfo.OpCodes.Status as Status,
                        (InReport[Index - i] & MaskMSB) * (int)Math.Pow(4, i + 1) + InReport[Index + 1]);

                    AddSensorReading(SensorIndexEnum.Temperature, sd.CustomRealValue, StampTime.ToDateTime());

                    StampTime.Increase(deviceInfo.TimeBetweenSamples);
                    Index += 1;
                }
            }
            else
            {
                for (int i = 0; i < 4; i++)
                {
                    sd.CustomRealValue = Definitions.ML1.Conversions.ConvertMicroLiteSampleToTrueValue(
                        deviceInfo.OpCodes.Status as Status,
                        InReport[Index] * 256 + InReport[Index + 1]);

                    AddSensorReading(SensorIndexEnum.Temperature, sd.CustomRealValue, StampTime.ToDateTime());

                    StampTime.Increase(deviceInfo.TimeBetweenSamples);
                    Index += 2;
                }
            }
        }

        protected override Generic.DataPacket.Result ParseData(ref int Index, ref DateTime FirstPacketDateTime)
        {
            throw new NotSupportedException();
        }

        public override Generic.DataPacket.Result ParseAck(byte[] InReport)
        {
            throw new NotSupportedException();
        }

        
    }
}
