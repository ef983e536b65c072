/*
 * Decodes PicoLite time-stamp packets into readings that each carry their own annotated time
 * stamp. ParseAck stops once CurrentAddress has passed the time-stamp end address. Otherwise
 * ParseData reads the packet address, then entries of one reading byte plus a time stamp, until
 * the report ends or a byte above the reading limit appears. Time stamps are decoded relative to
 * the data download's start time, so the Download info ack must already have been parsed.
 * OpCodeList.Analyze maps the result to whether another packet is requested.
 */
using DorbeRio.Devices;
using DataNetBase.Defintions;
using DorbeRio.OpCodes.Generic;
using DorbeRio.Settings;
using System;
using System.Collections.Generic;

namespace DorbeRio.OpCodes.PicoLite
{
    [Serializable]
    public class TimeStampPacket : DataPacket
    {
        List<DateTime> TimeStampHistory = new List<DateTime>();
        protected const int PACKET_DATETIME_LENGTH = 5;
        /// <summary>
        /// Caps the per-packet entry count used in the progress calculation.
        /// </summary>
        protected const int MAXIMUM_NUMBER_OF_ENTRIES = 10;
        protected override ushort PacketNumber
        {
            get
            {
                // Numbered in 64-address blocks from the time-stamp download start rather than
                // from the data download start.
                return System.Convert.ToUInt16(
                    (PacketAddress - deviceInfo.OpCodes.DownloadTimeStamp.StartAddress) / 64);
            }
        }
        public override bool Valid
        {
            get
            {
                // A packet counts as valid once an address has been parsed into CurrentAddress.
                return CurrentAddress != 0;
            }
        }

        public TimeStampPacket(MicroXDevice deviceInfo)
            : base(deviceInfo)
        {
        }

        protected override void InitializeOpCodeSend()
        {
        }

        protected override void InitializeOpCodeAck()
        {
            OpCodeAck = OpCodes.Ack.TimeStampPacket;
        }

        public override bool ParseAck(ref byte[] data)
        {
            throw new NotSupportedException("Not Implemented. Use ParseAck(data, Status) instead.");
        }
        public override Result ParseAck(byte[] data)
        {
            bool Success = base.ParseAck(ref data);

            int Index = OpCodes.StartByte;
            if (VerifyAck(ref Index))
            {
                // Checked before parsing, so it uses the address left by the previous packet.
                if (CurrentAddress > deviceInfo.OpCodes.DownloadTimeStamp.EndAddress)
                    return Result.EndOfPackets;
                else if (ParseData(ref Index) == Result.EndOfPackets)
                {
                    return Result.EndOfPackets;
                }
            }
            // A report that fails verification still asks for the next packet.
            return Result.NextPacketAvailable;
        }

        protected Result ParseData(ref int Index)
        {
            try
            {
                PacketAddress = BitConverter.ToUInt16(InReport, Index);
                Index += 2;

                CurrentAddress = PacketAddress;

                // Entries left before EndAddress, capped at 10; only the progress figure uses it.
                int NumberOfSamplesUntilEnd = System.Math.Min(MAXIMUM_NUMBER_OF_ENTRIES,
                                                               deviceInfo.OpCodes.DownloadTimeStamp.EndAddress - (int)CurrentAddress);
                int entryNumber = 0;
                // Parses entries up to the last byte of the report.
                while (Index < InReportSize - 1)
                {
                    try
                    {
                        int previousIndex = Index;

                        // E.g. PacketNumber 1, 10 entries left, entry 3 and 4 expected packets
                        // give 100 × 13 / 40 = 32. When no entries are left the division throws,
                        // and the catch below ends the download.
                        deviceInfo.QueueProgress = Convert.ToByte(100 * (PacketNumber * NumberOfSamplesUntilEnd + entryNumber) /
                                                            (ExpectedNumberOfPackets * NumberOfSamplesUntilEnd));

                        // A byte above 161, such as a flush or fill byte, marks the end of the
                        // recorded stamps.
                        if (InReport[Index] > MAXIMUM_DIGITAL_VALUE) return Result.EndOfPackets;

                        UInt16 Reading = GetDigitalReading(ref Index);
                        // After GetDigitalReading, Index+1 is the second byte of the time stamp,
                        // and its top two bits give the stamp type (0 to 3).
                        TimeStampTypeEnum type = (TimeStampTypeEnum)(InReport[Index + 1] >> 6);
                        CurrentTime = ParseTime(ref Index);
                        // The address advances by the number of bytes the reading and its time
                        // stamp took.
                        CurrentAddress += Convert.ToUInt16(Index - previousIndex);
                        AddReading(ref Index, Reading, CurrentTime, true, type);
                        entryNumber++;
                    }
                    catch (Exception ex)
                    {
                        // Any error in an entry ends the time-stamp download instead of
                        // propagating.
                        System.Console.Write(ex.Message);
                        return Result.EndOfPackets;
                    }
                }

                return Result.NextPacketAvailable;
            }
            catch (Exception ex)
            {
                // Only a failure while reading the packet address reaches here; the expected
                // packet time is cleared and the exception rethrown.
                ExpectedPacketTime = null;
                throw ex;
            }
        }
        private Time ParseTime(ref int Index)
        {
            // Time stamps are decoded relative to the data download's start time.
            Time dateTime = new Time();
            dateTime.ParseTimeStamp(InReport, ref Index, deviceInfo.OpCodes.Download.StartTimeDate);
            return dateTime;
        }
    }
}
