/*
 * PicoLite2 reply bytes; same values as PicoLite's, adding SetTimeDifference at 0x19 and
 * MicroAirCommand at 0x45, without MarkTimeStamp.
 */
namespace DorbeRio.OpCodes.PicoLite2
{
    public enum OpCodeAckEnum : byte
    {
        SetTimeDifference = 0x19,
        Status = 0x21,
        Status2,
        DownloadInfo,
        DownloadTimeStampInfo = 0x20,
        DataPacket = 0x24,
        TimeStampPacket,
        OpCodeAck = 0x28,
        OnlineDataPacket,
        OnlineTimeStamp = 0x30,
        FirmwareSegmentUploaded = 0x32,
        TestHardware = 0x41,
        GetBoomerang = 0x43,
        MicroAirCommand = 0x45,
        GetDebugMode = 0x91,
    }
}
