/*
 * EC8xx command bytes; a member without a value takes the previous value plus one, e.g. TimeStamp
 * after TimerRun 0x19 is 0x1a and GetCalibration is 0x18.
 */
namespace DorbeRio.OpCodes.EC8xx
{
    public enum OpCodeSendEnum : byte
    {
        Setup = 0x11,
        Status,
        Run,
        Stop,
        Download,
        SetSN,
        TimerRun = 0x19,
        TimeStamp,
        SetCalibration = 0x17,
        GetCalibration,
        SetDefinedSensor = 0x1b,
        SetMemorySize = 0x42,
        GetBoomerang,
        SetBoomerang,
        FirmwareUpload = 0x31,
        FirmwareUploadDone = 0x33,
        SetDFU,
        SwitchToTestMode = 0x41,
        DefaultCalibration = 0x1c,
        EraseEprom = 0xee,
        MicroAirCommands = 0x45
    };
}
