/*
 * Decodes PicoLite data-packet acks into temperature readings. ParseAck checks the ack and, while
 * CurrentAddress is below the absolute end address, hands the report to ParseData. ParseData reads
 * the packet address, then one byte per memory address, clamping, skipping or converting each byte
 * and stamping each reading with CurrentTime, which it advances by the sample interval.
 * CurrentAddress carries over from packet to packet, and the address bounds, start time and
 * memory-full flag come from the Download and Status opcodes on the shared device. TimeStampPacket
 * reuses GetDigitalReading and AddReading.
 */
using System;
using DorbeRio.Devices;
using DorbeRio.Settings;
using DorbeRio.OpCodes.Generic;
using DataNetBase.Sensors;
using DataNetBase.Defintions;

namespace DorbeRio.OpCodes.PicoLite
{
    [Serializable]
    public class DataPacket : DorbeRio.OpCodes.Generic.DataPacket
    {
        /// <summary>
        /// Highest byte kept as a reading. Readings.Maximum is 160, so clamped values pass, while
        /// the flush byte 0xE0 and any other higher byte are dropped.
        /// </summary>
        protected const byte MAXIMUM_DIGITAL_VALUE = 161;
        DateTime startTime;
        
        /// <summary>
        /// Memory address that ParseData reads from the first two bytes of the packet body.
        /// </summary>
        protected UInt16 PacketAddress { get; set; }
        protected virtual UInt16 PacketNumber
        {
            get 
            {
                // Packets are numbered in blocks of 64 addresses from the download start; for
                // example an address 128 above StartAddress is packet 2.
                return Convert.ToUInt16(
                    (PacketAddress - deviceInfo.OpCodes.Download.StartAddress) / 64);
            }
        }

        public DataPacket(MicroXDevice deviceInfo)
            : base(deviceInfo, ProtocolTypeEnum.PicoLite)
        {
        }

        /// <summary>
        /// Data packets are only received, so no send opcode is set, and PopulateReport throws for
        /// the same reason.
        /// </summary>
        protected override void InitializeOpCodeSend()
        {
        }

        protected override void InitializeOpCodeAck()
        {
            OpCodeAck = OpCodes.Ack.DataPacket;
        }

        public override bool ParseAck(ref byte[] data)
        {
            return base.ParseAck(ref data);
        }
        public override Result ParseAck(byte[] InReport)
        {
            // Not supported here; callers use the overload that carries the first-packet time.
            throw new NotSupportedException();
        }
        /// <summary>
        /// Returns NextPacketAvailable when the ack does not verify, EndOfPackets once
        /// CurrentAddress has reached the absolute end address, and otherwise whatever ParseData
        /// returns.
        /// </summary>
        public override Result ParseAck(byte[] data, ref DateTime FirstPacketDateTime)
        {
            bool Success = base.ParseAck(ref data);

            int Index = OpCodes.StartByte;
            if (VerifyAck(ref Index))
            {
                if(CurrentAddress < deviceInfo.OpCodes.Download.AbsEndAddress)
                {
                    Result success = ParseData(ref Index, ref FirstPacketDateTime);

                    return success;
                }
                else return Result.EndOfPackets;
            }
            return Result.NextPacketAvailable;
        }

        /// <summary>
        /// This method is to be used in case MemoryFull is true
        /// </summary>
        private void DecreaseCurrentTimeByCycleStartTime()
        {
            // Moves the shared download start time back by one sample interval per address between
            // EndAddress and AbsEndAddress, then restarts CurrentTime from it. For example,
            // AbsEndAddress 1000 and EndAddress 400 move it back 600 intervals. This changes
            // Download.StartTimeDate itself, which other code reads.
            int count = deviceInfo.OpCodes.Download.AbsEndAddress - deviceInfo.OpCodes.Download.EndAddress;
            deviceInfo.OpCodes.Download.StartTimeDate.Decrease(deviceInfo.TimeBetweenSamples * count);
            CurrentTime = new Time(deviceInfo.OpCodes.Download.StartTimeDate);
        }
        private bool IsReportFilledWith0xFFs(int Index)
        {
            // Returns true when every byte from Index to the end of the report is 0xFF, and also
            // when Index is already at or past ReportSize.
            for (int i = Index; i < OpCodes.ReportSize; i++)
                if (InReport[i] != 0xFF) return false;
            return true;
        }
        protected override Result ParseData(ref int Index, ref DateTime FirstPacketDateTime)
        {
            // Equals Download.NUMBER_OF_SAMPLES_PER_PACKET, which the expected packet count is
            // computed from. The two must stay equal for that count to match what each packet
            // carries.
            int maximumNumberOfReadings = 61;
            try
            {
                // BitConverter reads the address in host byte order, which is little-endian on
                // common platforms.
                PacketAddress = BitConverter.ToUInt16(InReport, Index);
                Index = Index + 2;

                // Only the first packet of a download sets the first-packet time, one second
                // before CurrentTime. The caller keeps that value through the ref parameter for
                // later packets.
                if (FirstPacketDateTime == DateTime.MinValue)
                {
                    FirstPacketDateTime = CurrentTime.ToDateTime().AddSeconds(-1);
                    startTime = FirstPacketDateTime;
                }

                CurrentAddress = PacketAddress;

                // An address below the download start cannot belong to this download.
                if (CurrentAddress < deviceInfo.OpCodes.Download.StartAddress)
                    return Result.Error;

                // With full memory the data runs to the absolute end address rather than to the
                // last written one.
                uint maxAddress = deviceInfo.OpCodes.Status.MemoryFull ?
                                          deviceInfo.OpCodes.Download.AbsEndAddress :
                                          deviceInfo.OpCodes.Download.EndAddress;
                // Each pass consumes one report byte and one address, so a packet yields at most
                // 61 readings and stops early at maxAddress.
                for (int packetLength = 0; packetLength < maximumNumberOfReadings && CurrentAddress < maxAddress; packetLength++)
                {
                    if (CurrentAddress == deviceInfo.OpCodes.Download.AbsEndAddress - 1)
                        Console.Write("ALRIGHT!!");
                    // Flush bytes and bytes above MAXIMUM_DIGITAL_VALUE advance Index and the
                    // address but add no reading and leave CurrentTime unchanged.
                    if (InReport[Index] != (byte)OpCodes.Readings.FlushByte)
                    {
                        //if high speed logging was activated when erasing the EEPROM
                        if (InReport[Index] == (byte)OpCodes.Readings.ExceedsMaximum)
                        {
                            // Clamped to 160. This test comes before the range check because 0xEE
                            // and 0xDD are both above 161 and would otherwise be dropped.
                            InReport[Index] = (byte)OpCodes.Readings.Maximum;
                        }
                        else if (InReport[Index] == (byte)OpCodes.Readings.ExceedsMinimum)
                        {
                            // Clamped to 0.
                            InReport[Index] = (byte)OpCodes.Readings.Minimum;
                        }
                        else if (InReport[Index] > MAXIMUM_DIGITAL_VALUE)
                        {
                            // Skips the byte but still runs the memory-full time adjustment and
                            // the address step, because continue bypasses the ones at the end of
                            // the loop body.
                            Index++;
                            if (CurrentAddress + 1 == deviceInfo.OpCodes.Download.EndAddress &&
                                deviceInfo.OpCodes.Status.MemoryFull)
                            {
                                DecreaseCurrentTimeByCycleStartTime();
                            }
                            CurrentAddress++;
                            continue;
                        }

                        // Percentage of the address range covered; e.g. StartAddress 0, maxAddress
                        // 1000 and CurrentAddress 250 give 25. The loop guard and the StartAddress
                        // check keep the divisor above zero.
                        deviceInfo.QueueProgress = Convert.ToByte(
                                           (100 * (CurrentAddress - deviceInfo.OpCodes.Download.StartAddress)) /
                                           (maxAddress - deviceInfo.OpCodes.Download.StartAddress));


                        // Consumes one byte and advances Index.
                        UInt16 Reading = GetDigitalReading(ref Index);

                        if (Reading < 32) Console.Write("");
                        // Readings are stored without annotated time stamps, and CurrentTime then
                        // moves on by one sample interval.
                        AddReading(ref Index, Reading, CurrentTime, false, TimeStampTypeEnum.Option2);
                        CurrentTime.Increase(deviceInfo.TimeBetweenSamples);
                    }
                    else
                    {
                        Index++;
                    }
                    //increase address
                    if (CurrentAddress + 1 == deviceInfo.OpCodes.Download.EndAddress &&
                        deviceInfo.OpCodes.Status.MemoryFull)
                    {
                        // When the next address is EndAddress in a full memory, the readings that
                        // follow take their times from the adjusted start time.
                        DecreaseCurrentTimeByCycleStartTime();
                    }
                    CurrentAddress++;
                }
                // EndOfPackets once the address has reached maxAddress.
                return (CurrentAddress < (ushort)maxAddress) ? Result.NextPacketAvailable : Result.EndOfPackets;
            }
            catch (Exception ex)
            {
                // Clears the expected packet time before the exception is rethrown to the caller.
                ExpectedPacketTime = null;
                throw ex;
            }
        }
        
        /// <summary>
        /// Overrides decide how many bytes one reading takes, and callers rely on Index being
        /// advanced past them.
        /// </summary>
        protected virtual UInt16 GetDigitalReading(ref int Index)
        {
            return Convert.ToUInt16(InReport[Index++]);
        }
        protected virtual void AddReading(ref int Index, UInt16 Reading, DorbeRio.OpCodes.Time StampTime, bool IncludeTimeStamp, TimeStampTypeEnum timeStampType)
        {
            // Converts through the temperature sensor, then applies calibration. Calibration needs
            // deviceInfo to be a PicoLiteDevice; for any other type the cast yields null and the
            // call throws.
            float ConvertedReading = deviceInfo.SensorInfoList[(int)SensorIndexEnum.Temp].
                                                GetSensorValueFromDigitalValue(Reading, true, false);
            (deviceInfo as PicoLiteDevice).IncorporateCalibrationIntoReading(ref ConvertedReading);

            // The reading is always added. An annotated time stamp is added only when
            // IncludeTimeStamp is true, as TimeStampPacket requests.
            AddSensorReading(SensorIndexEnum.Temp, ConvertedReading, StampTime.ToDateTime());

            // update timestamps
            if (IncludeTimeStamp)
            {
                AnnotatedTimeStamp ats =
                        new AnnotatedTimeStamp(StampTime.ToDateTime(),
                                                     ConvertedReading,
                                                     timeStampType);
                addTimeStamp(ats);
            }
        }
        //since many files will implement this one and the list will be defferent, so the SensorIndexEnum will be different
        //each file implements this function 
        protected virtual void addTimeStamp(AnnotatedTimeStamp ats)
        {
            AddTimeStamp(SensorIndexEnum.Temp, ats);
        }
        protected override void PopulateReport()
        {
            // Data packets are never sent, so building an outgoing report is an error.
            throw new Exception("Illegal function call PopulateReport");
        }
        public override void InitializeTime(DorbeRio.OpCodes.Time time)
        {
            // Sets the time that ParseData stamps the first reading with and then advances.
            CurrentTime = new Time(time);
        }
    }
}
