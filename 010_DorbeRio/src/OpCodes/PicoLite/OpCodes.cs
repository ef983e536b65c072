/*
 * Fixed protocol values for PicoLite: the 65-byte report size, the index where opcode data starts,
 * analog scaling constants, the single-byte send and ack opcodes, and the special reading bytes
 * that DataPacket checks.
 */
namespace DorbeRio.OpCodes.PicoLite
{
    public struct OpCodes
    {
        /// <summary>
        /// Reports are 65 bytes long, and opcodes are written and read from StartByte 1 onward.
        /// </summary>
        public static readonly int ReportSize = 65;
        public const float RefVoltage = 1.2F;
        public const float AtoDPrecision = 10;
        public const float MaxVoltage = 3;
        public static readonly int StartByte  = 1;
        public const  int OpCodeAcknowledgedIndex = 2;
        public static readonly decimal VoltageScalar = 431.2M;
        public static readonly decimal newBatteryScalar = 1522.26M;
        public static readonly decimal newBatteryOffset = 252.94M;

        public struct Send
        {
            /// <summary>
            /// Each opcode is a one-byte array. readonly fixes only the array reference, so writing
            /// into an element would change the opcode for every user.
            /// </summary>
            public static readonly byte[] Reset                  = { 0x09 };
            public static readonly byte[] Setup                  = { 0x11 };
            public static readonly byte[] Status                 = { 0x12 };
            public static readonly byte[] Run                    = { 0x13 };
            public static readonly byte[] Stop                   = { 0x14 };
            public static readonly byte[] Download               = { 0x15 };
            public static readonly byte[] DownloadTimeStamp      = { 0x18 };
            public static readonly byte[] SetSN                  = { 0x16 };
            public static readonly byte[] TimerRun               = { 0x19 };
            public static readonly byte[] Status2                = { 0x1A };
            public static readonly byte[] SetCalibration         = { 0x17 };
            public static readonly byte[] FirmwareUpload         = { 0x31 };
            public static readonly byte[] FirmwareUploadDone     = { 0x33 };
            public static readonly byte[] SetDFU                 = { 0x34 };
            public static readonly byte[] TestHardware           = { 0x42 };
            public static readonly byte[] SetDebugMode           = { 0x90 };
            public static readonly byte[] GetDebugMode           = { 0x91 };
            public static readonly byte[] MarkTimeStamp          = { 0x50 };
            public static readonly byte[] EraseEprom             = { 0xEE };
        }

        public struct Ack
        {
            /// <summary>
            /// Some codes carry the same byte in both tables: GetDebugMode 0x91, MarkTimeStamp
            /// 0x50, SetDFU 0x34 and EraseEprom 0xEE.
            /// </summary>
            public static readonly byte[] Status                 = { 0x21 };
            public static readonly byte[] Status2                = { 0x22 };
            public static readonly byte[] DownloadInfo           = { 0x23 };
            public static readonly byte[] DownloadTimeStampInfo  = { 0x20 };
            public static readonly byte[] DataPacket             = { 0x24 };
            public static readonly byte[] TimeStampPacket        = { 0x25 };
            public static readonly byte[] OpCodeAck              = { 0x28 };
            public static readonly byte[] OnlineDataPacket       = { 0x29 };
            public static readonly byte[] OnlineTimeStamp        = { 0x30 };
            public static readonly byte[] FirmwareSegmentUploaded= { 0x32 };
            public static readonly byte[] TestHardware           = { 0x41 };
            public static readonly byte[] GetDebugMode           = { 0x91 };
            public static readonly byte[] MarkTimeStamp          = { 0x50 };
            public static readonly byte[] SetDFU                 = { 0x34 };
            public static readonly byte[] EraseEprom             = { 0xEE };
        }

        public struct Readings
        {
            /// <summary>
            /// Clamp targets for the out-of-range markers. Maximum 0xA0 is 160, one below the 161
            /// limit DataPacket uses to drop bytes.
            /// </summary>
            public const byte Maximum = 0xA0;
            public const byte Minimum = 0x00;
            /// <summary>
            /// Markers for a sample above or below range, replaced by Maximum and Minimum when data
            /// packets are parsed.
            /// </summary>
            public const byte ExceedsMaximum = 0xEE;
            public const byte ExceedsMinimum = 0xDD;
            /// <summary>
            /// Marks an address with no sample; DataPacket skips it without adding a reading or
            /// advancing time.
            /// </summary>
            public const byte FlushByte = 0xE0;
        }
    }
}
