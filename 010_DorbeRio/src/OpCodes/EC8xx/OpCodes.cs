/*
 * Holds the fixed framing constants and opcode bytes of the EC8xx report protocol. Reports are 65
 * bytes with the opcode at index 1; Send lists the request opcodes that each command assigns to
 * OpCodeSend, and Ack lists the reply opcodes that VerifyAck and OpCodeList.Analyze match against.
 * Several values (0x34, 0x43, 0x45, 0xee) appear in both lists.
 */
using DorbeRio.Devices;

namespace DorbeRio.OpCodes.EC8xx
{
    public struct OpCodes
    {
        /// <summary>
        /// Every report index the parsers use must stay below this; the DataPacket loops stop here.
        /// </summary>
        public static readonly int ReportSize = 65;
        /// <summary>
        /// Index of the opcode byte; the payload starts right after it.
        /// </summary>
        public static readonly int StartByte = 1;
        /// <summary>
        /// Position that OpCodeList.Analyze reads from an OpCodeAck reply.
        /// </summary>
        public const int OpCodeAcknowledgedIndex = 2;
        
        /// <summary>
        /// Each opcode is a one-element array, and the parsers compare element 0.
        /// </summary>
        public struct Send
        {
            /// <summary>
            /// OpCodes sent to the device.
            /// </summary>
            public static readonly byte[] Setup = new byte[] { 0x11 };
            public static readonly byte[] Status = new byte[] { 0x12 };
            public static readonly byte[] Run = new byte[] { 0x13 };
            public static readonly byte[] Stop = new byte[] { 0x14 };
            public static readonly byte[] Download = new byte[] { 0x15 };
            public static readonly byte[] SetSN = new byte[] { 0x16 };
            public static readonly byte[] TimerRun = new byte[] { 0x19 };
            public static readonly byte[] TimeStamp = new byte[] { 0x1a };
            public static readonly byte[] SetCalibration = new byte[] { 0x17 };
            public static readonly byte[] GetCalibration = new byte[] { 0x18 };
            public static readonly byte[] SetDefinedSensor = new byte[] { 0x1b };
            public static readonly byte[] SetMemorySize = new byte[] { 0x42 };
            public static readonly byte[] GetBoomerang = new byte[] { 0x43 };
            public static readonly byte[] SetBoomerang = new byte[] { 0x44 };
            public static readonly byte[] FirmwareUpload = new byte[] { 0x31 };
            public static readonly byte[] FirmwareUploadDone = new byte[] { 0x33 };
            public static readonly byte[] SetDFU = new byte[] { 0x34 };
            public static readonly byte[] SwitchToTestMode = new byte[] { 0x41 };
            public static readonly byte[] DefaultCalibration = new byte[] { 0x1c };
            public static readonly byte[] EraseEprom = new byte[] { 0xee };
            public static readonly byte[] MicroAirOpcode = new byte[] { 0x45 };
        }
        /// <summary>
        /// Most reply opcodes fall in 0x21 to 0x2a; DataPacket accepts both 0x24 and 0x25.
        /// </summary>
        public struct Ack
        {
            /// <summary>
            /// OpCodes with which the device responds.
            /// </summary>
            public static readonly byte[] Status = new byte[] { 0x21 };
            public static readonly byte[] Calibration = new byte[] { 0x22 };
            public static readonly byte[] DownloadInfo = new byte[] { 0x23 };
            public static readonly byte[] DataPacket = new byte[] { 0x24 };
            public static readonly byte[] TimeStamp = new byte[] { 0x25 };
            public static readonly byte[] OnlineDataPacket = new byte[] { 0x26 };
            public static readonly byte[] Status2 = new byte[] { 0x27 };
            public static readonly byte[] OpCodeAck = new byte[] { 0x28 };
            public static readonly byte[] OnlineTimeStamp = new byte[] { 0x29 };
            public static readonly byte[] DefaultCalibration = new byte[] { 0x2a };
            public static readonly byte[] FirmwareSegmentUploaded = new byte[] { 0x32 };
            public static readonly byte[] GetBoomerang = new byte[] { 0x43 };
            public static readonly byte[] SetDFU = new byte[] { 0x34 };
            public static readonly byte[] EraseEprom = new byte[] { 0xee };
            public static readonly byte[] MicroAirCommandsOpcode = new byte[] { 0x45 };
            public static readonly byte[] MicroAirSnapshotOpcode = new byte[] { 0x46 };
        }
    }
}
