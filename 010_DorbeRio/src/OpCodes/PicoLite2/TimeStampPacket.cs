/*
 * Parses the time-stamp download reports of a PicoLite2 device. Each report starts with a 16-bit
 * packet address followed by entries, each made of a digital reading and a time. ParseData walks
 * the entries, drops overflow readings, remaps 254 and 253, stops at the value 255, and hands
 * every other entry to AddReading with its time and status. CurrentAddress follows the bytes
 * consumed, ParseAck uses it to detect the end of the time-stamp area, and the device's
 * QueueProgress is updated for each entry.
 */
using System;
using System.Collections.Generic;
using DorbeRio.OpCodes.Generic;
using DorbeRio.Devices;
using DorbeRio.Settings;
using DataNetBase.Defintions;

namespace DorbeRio.OpCodes.PicoLite2
{
    [Serializable]
    public class TimeStampPacket : DataPacket
    {
        protected const int PACKET_DATETIME_LENGTH = 5;
        protected const int MAXIMUM_NUMBER_OF_ENTRIES = 10;

        protected override ushort PacketNumber
        {
            // Packets are 64 address units apart: with StartAddress 0x1000 and PacketAddress
            // 0x1080, this gives 2.
            get { return Convert.ToUInt16((PacketAddress - deviceInfo.OpCodes.DownloadTimeStamp.StartAddress) / 64); }
        }

        public override bool Valid
        {
            // Replaces the ack check of DataPacket: a packet counts as valid once any address has
            // been parsed.
            get { return CurrentAddress != 0; }
        }

        private List<DateTime> TimeStampHistory = new List<DateTime>();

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

        public override DataPacket.Result ParseAck(byte[] data)
        {
            // The end check uses CurrentAddress as the previous packet left it, before this packet
            // is parsed. A report that fails VerifyAck is passed over with NextPacketAvailable.
            bool res = base.ParseAck(ref data);

            int Index = OpCodes.StartByte;
            if (VerifyAck(ref Index))
            {
                if (CurrentAddress > this.deviceInfo.OpCodes.DownloadTimeStamp.EndAddress)
                    return DataPacket.Result.EndOfPackets;

                if (ParseData(ref Index) == DataPacket.Result.EndOfPackets)
                    return DataPacket.Result.EndOfPackets;
            }

            return DataPacket.Result.NextPacketAvailable;
        }

        protected DataPacket.Result ParseData(ref int Index)
        {
            try
            {
                // BitConverter reads in host byte order, so on little-endian hosts the low byte
                // comes first.
                PacketAddress = BitConverter.ToUInt16(InReport, Index);
                Index += 2;

                this.CurrentAddress = PacketAddress;
                // At most 10 entries, fewer when the remaining address range is smaller. This
                // count only scales the progress figure.
                int NumberOfEntries = Math.Min(MAXIMUM_NUMBER_OF_ENTRIES, this.deviceInfo.OpCodes.DownloadTimeStamp.EndAddress - Convert.ToInt32(this.CurrentAddress));
                int SchedlerEntriesCounter = 0;
                // Entries are read until one byte or less remains in the report.
                while (Index < InReportSize - 1)
                {
                    try
                    {
                        int LastIndex = Index;

                        // Example: packet 2, 10 entries, 3 entries done and 5 packets expected
                        // give 100 * 23 / 50 = 46. Any exception inside an entry, including one
                        // from this conversion, ends parsing with EndOfPackets.
                        deviceInfo.QueueProgress = Convert.ToByte(100 * (this.PacketNumber * NumberOfEntries + SchedlerEntriesCounter) / ((long)this.ExpectedNumberOfPackets * NumberOfEntries));
                        UInt16 DigitalTemperature = GetDigitalReading(ref Index);
                        bool OverflowCondition = false;
                        // A reading of 0xFFFF still consumes its time bytes but adds no reading.
                        if (DigitalTemperature == ushort.MaxValue)
                            OverflowCondition = true;

                        // All 0xFF's - Border
                        if (DigitalTemperature == byte.MaxValue)
                            return DataPacket.Result.EndOfPackets;
                        // Readings 254 and 253 are stored as 240 and 0.
                        if (DigitalTemperature == 254)
                            DigitalTemperature = 240;
                        else if (DigitalTemperature == 253)
                            DigitalTemperature = 0;

                        // The status is the top two bits of the byte after Index. It is read
                        // before ParseTime moves Index past the time bytes.
                        PicoLite2TimeStampTypeEnum TimestampStatus = ((PicoLite2TimeStampTypeEnum)(InReport[Index + 1] >> 6));
                        this.CurrentTime = ParseTime(ref Index);
                        // Advances by the bytes this entry used, reading and time together, so
                        // CurrentAddress tracks the position of the next entry.
                        this.CurrentAddress += Convert.ToUInt16(Index - LastIndex);
                        if (OverflowCondition)
                        {
                            // Dont note anything
                        }
                        else
                            AddReading(ref Index, DigitalTemperature, this.CurrentTime, true, TimestampStatus);

                        SchedlerEntriesCounter++;
                    }
                    catch (Exception ex)
                    {
                        Console.Write(ex.Message);
                        return DataPacket.Result.EndOfPackets;
                    }
                }

                return DataPacket.Result.NextPacketAvailable;
            }
            catch (Exception ex)
            {
                // Clears the expected time before rethrowing, so a failed packet leaves no
                // expectation behind.
                this.ExpectedPacketTime = null;
                throw ex;
            }
        }

        private Time ParseTime(ref int Index)
        {
            Time Information = new Time();
            // The time is decoded relative to the start time held by the Download op code.
            Information.ParseTimeStamp(InReport, ref Index, deviceInfo.OpCodes.Download.StartTimeDate);
           return Information;
        }
        
    }
}
