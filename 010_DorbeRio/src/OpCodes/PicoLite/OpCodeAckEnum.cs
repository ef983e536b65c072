/*
 * PicoLite reply codes as bytes; Status2 and DownloadInfo follow Status as 0x22 and 0x23, and
 * OnlineDataPacket follows OpCodeAck as 0x29.
 */
namespace DorbeRio.OpCodes.PicoLite
{
    public enum OpCodeAckEnum : byte
    {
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
        GetDebugMode = 0x91,
        MarkTimeStamp = 0x50
    }
}
