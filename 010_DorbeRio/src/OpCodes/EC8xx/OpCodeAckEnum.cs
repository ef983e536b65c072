/*
 * EC8xx reply codes as bytes; Status is 0x21 and the next eight count up by one, so
 * OnlineTimeStamp is 0x29.
 */
namespace DorbeRio.OpCodes.EC8xx
{
    public enum OpCodeAckEnum : byte
    {
        Status = 0x21,
        Calibration,
        DownloadInfo,
        DataPacket,
        TimeStamp,
        OnlineDataPacket,
        Status2,
        OpCodeAck,
        OnlineTimeStamp,
        FirmwareSegmentUploaded = 0x32,
        GetBoomerang = 0x43,
        DefaultCalibration = 0x2a,
        SetDFU = 0x34,
        EraseEprom = 0xee,
        MicroAirCommands = 0x45,
        GetSnapshot = 0x46
    }
}
