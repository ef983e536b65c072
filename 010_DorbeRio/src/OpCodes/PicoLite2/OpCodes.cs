/*
 * Defines the PicoLite2 wire constants: the single-byte command codes sent to the logger, the
 * codes that identify its replies, scaling constants, sample-byte limits and report geometry.
 * Other PicoLite2 classes read them to build reports (Send), match replies (Ack), correct samples
 * (Readings) and convert battery readings.
 */
namespace DorbeRio.OpCodes.PicoLite2
{
    public struct OpCodes
    {
        /// <summary>
        /// Each code is a one-element array so it can be copied into a report unchanged.
        /// </summary>
        public struct Send
        {
            public static readonly byte[] Reset = new byte[] { 9 };
            public static readonly byte[] Setup = new byte[] { 17 };
            public static readonly byte[] Status = new byte[] { 18 };
            public static readonly byte[] Run = new byte[] { 19 };
            public static readonly byte[] Stop = new byte[] { 20 };
            public static readonly byte[] Download = new byte[] { 21 };
            public static readonly byte[] DownloadTimeStamp = new byte[] { 24 };
            /// <summary>
            /// SetSN Opcode
            /// </summary>
            public static readonly byte[] SetSN = new byte[] { (byte)'\x16' };
            /// <summary>
            /// Status2 Opcode
            /// </summary>
            public static readonly byte[] Status2 = new byte[] { (byte)'\x1A' };
            /// <summary>
            /// SetCalibration Opcode
            /// </summary>
            public static readonly byte[] SetCalibration = new byte[] { (byte)'\x17' };
            public static readonly byte[] FirmwareUpload = new byte[] { 49 };
            public static readonly byte[] FirmwareUploadDone = new byte[] { 51 };
            public static readonly byte[] TestHardware = new byte[] { 66 }; // HEX:0x42 [ASCII:'B']
            public static readonly byte[] SetDebugMode = new byte[] { 0x90 };
            public static readonly byte[] GetDebugMode = new byte[] { 0x91 };
            /// <summary>
            /// Used by SetTimeDifference, which sends this code followed by a 4-byte integer.
            /// </summary>
            public static readonly byte[] SetTimeDifference = new byte[] { 0x19 };
            /// <summary>
            /// Same value as the MicroAirCommand ack code below.
            /// </summary>
            public static readonly byte[] MicroAirCommand = new byte[] { 0x45 };

        }

        /// <summary>
        /// OnlineDataPacket.VerifyAck compares an entry here with the report byte at StartByte.
        /// </summary>
        public struct Ack
        {
            public static readonly byte[] Status = new byte[] { (byte)'!' };
            public static readonly byte[] Status2 = new byte[] { (byte)'"' };
            public static readonly byte[] DownloadInfo = new byte[] { (byte)'#' };
            public static readonly byte[] DownloadTimeStampInfo = new byte[] { (byte)' ' };
            public static readonly byte[] DataPacket = new byte[] { (byte)'$' };
            public static readonly byte[] TimeStampPacket = new byte[] { (byte)'%' };
            public static readonly byte[] OpCodeAck = new byte[] { (byte)'(' };
            public static readonly byte[] OnlineDataPacket = new byte[] { (byte)')' };
            public static readonly byte[] OnlineTimeStamp = new byte[] { (byte)'0' };
            public static readonly byte[] FirmwareSegmentUploaded = new byte[] { (byte)'2' };
            public static readonly byte[] TestHardware = new byte[] { 65 };
            /// <summary>
            /// Same value as the GetDebugMode send code.
            /// </summary>
            public static readonly byte[] GetDebugMode = new byte[] { (byte)'\x91' };
            public static readonly byte[] MicroAirCommand = new byte[] { 0x45 };
        }

        public const float RefVoltage = 1.2f;
        public const float AtoDPrecision = 10f;

        public const float MaxVoltage = 3f;
        public const decimal VoltageScalar = 431.2m;
        /// <summary>
        /// Status.PopulateBatteryLevel computes ratio * 1424.38 - 233.33 and clamps it to 0..100. A
        /// ratio of 0.2 gives 284.876 - 233.33 = 51.546, stored as 51.
        /// </summary>
        public const decimal newBatteryScalar = 1424.38m;
        public const decimal newBatteryOffset = 233.33m;

        /// <summary>
        /// Valid samples run from Minimum 0 to Maximum 240, and every code here above 240 is a
        /// marker. OnlineDataPacket maps ExceedsMaximum to 240 and ExceedsMinimum to 0, and drops
        /// any other byte over 240.
        /// </summary>
        public struct Readings
        {
            public const byte Maximum = 240;
            public const byte Minimum = 00;
            public const byte ExceedsMaximum = 254;
            public const byte ExceedsMinimum = 253;
            public const byte FlushByte = 248;

            public const byte SAMPLE_DUMMY = 249;
        }


        public const int OpCodeAcknowledgedIndex = 2;

        /// <summary>
        /// ReportSize is 65 bytes. The PicoLite2 reports built here write their opcode at index
        /// StartByte = 1 and the payload after it.
        /// </summary>
        public static readonly int ReportSize = 65;
        public static readonly int StartByte = 1;


    }
}
