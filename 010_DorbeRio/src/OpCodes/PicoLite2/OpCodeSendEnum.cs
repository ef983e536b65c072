/*
 * PicoLite2 command bytes; same as PicoLite's except 0x19 is SetTimeDifference, 0x34 is EndterDFU,
 * and MarkTimeStamp and EraseEprom are absent.
 */
namespace DorbeRio.OpCodes.PicoLite2
{
    public enum OpCodeSendEnum : byte
    {
        Reset = 0x09,
        Setup = 0x11,
        Status,
        Run,
        Stop,
        Download,
        DownloadTimeStamp = 0x18,
        SetSN = 0x16,
        SetTimeDifference = 0x19,
        Status2,
        SetCalibration = 0x17,
        FirmwareUpload = 0x31,
        FirmwareUploadDone = 0x33,
        EndterDFU,
        TestHardware = 0x42,
        GetBoomerang = 0x43,
        SetBoomerang,
        SetDebugMode = 0x90,
        GetDebugMode
    }
}
