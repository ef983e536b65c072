using System;
using System.Linq;

namespace DorbeRio.OpCodes.ML1
{
    /// <summary>
    /// Byte layout of the MicroLite I (ML1) protocol, a byte stream on a serial port with no report
    /// id, so frames start at byte 0. Each opcode is its enum value's little-endian bytes without the
    /// padding zero byte (e.g. Status EB 92 F0 6D, Setup EB 92 0F, status reply 5A A5 E5).
    /// </summary>
    public struct OpCodes
    {
        public static readonly int ReportSize = 64;
        public static readonly int StartByte = 0;

        static byte[] Bytes(long code) { byte[] b = BitConverter.GetBytes((uint)code); return b.SkipWhile(x => x == 0).Reverse().SkipWhile(x => x == 0).Reverse().ToArray(); }

        public struct Send
        {
            public static readonly byte[] Setup = Bytes((long)OpCodeSendEnum.Setup), Status = Bytes((long)OpCodeSendEnum.Status), Run = Bytes((long)OpCodeSendEnum.Run),
                Stop = Bytes((long)OpCodeSendEnum.Stop), Download = Bytes((long)OpCodeSendEnum.Download), SetSN = Bytes((long)OpCodeSendEnum.SetSN),
                SetCelsius = Bytes((long)OpCodeSendEnum.SetCelsius), SetFahrenheit = Bytes((long)OpCodeSendEnum.SetFahrenheit), SwitchToTestMode = Bytes((long)OpCodeSendEnum.SwitchToTestMode);
        }

        public struct Ack
        {
            public static readonly byte[] Status = Bytes((long)OpCodeAckEnum.Status), DataPacket = Bytes((long)OpCodeAckEnum.DataPacket),
                ErrorWrongData = Bytes((long)OpCodeAckEnum.ErrorWrongData), ErrorWrongCheckSum = Bytes((long)OpCodeAckEnum.ErrorWrongCheckSum);
            public static byte[] GetOpCodeByteArray(OpCodeAckEnum OpCodeAck) { return Bytes((long)OpCodeAck); }
        }

        /// <summary>Frame lengths of the commands, checksum included where one is signed.</summary>
        public struct PacketSizeSend
        {
            public const int Setup = 60, Status = 4, Run = 4, Stop = 4, DownloadPacket = 4, SetSN = 9, SetCelsius = 5, SetFahrenheit = 5, TestMode = 5;
        }

        /// <summary>Frame lengths of the replies: a status, a download packet (3 opcode bytes, packet number, 240 data bytes, checksum) and the two error replies.</summary>
        public struct PacketSizeAck
        {
            public const int Status = 66, DownloadPacket = 245, ErrorWrongData = 3, ErrorWrongCheckSum = 3;
        }
    }

    /// <summary>Values on the wire are big-endian signed 16-bit tenths, e.g. 23.5 is 00 EB.</summary>
    public static class ConvertTools
    {
        public static float DecodeMicroLiteValue(ref int Index, byte[] Report)
        {
            short tenths = (short)(Report[Index++] << 8 | Report[Index++]);
            return tenths / 10f;
        }

        public static void PopulateAlarm(AuxiliaryLibrary.MathLib.IntegerFraction Value, ref int Index, ref byte[] Report)
        {
            short tenths = (short)Math.Round(Value.ToFloat() * 10);
            Report[Index++] = (byte)(tenths >> 8);
            Report[Index++] = (byte)tenths;
        }
    }
}

namespace DorbeRio.Definitions.ML1
{
    /// <summary>A MicroLite I sample is signed tenths of a degree, corrected by the logger's NTC offset.</summary>
    public static class Conversions
    {
        public static float ConvertMicroLiteSampleToTrueValue(DorbeRio.OpCodes.ML1.Status Status, int Sample)
        {
            return (short)Sample / 10f + Status.NTCOffset;
        }
    }
}
