/*
 * Generic operation codes as bytes, numbered 0 to 34 in declaration order; inserting or reordering
 * a member renumbers every later one.
 */
namespace DorbeRio.OpCodes
{
    public enum GenericOpCodeEnum : byte
    {
        Setup = 0,
        Status,
        Run,
        Stop,
        Download,
        DownloadNext,
        DownloadCancel,
        DownloadAll,
        DownloadTimeStamp,
        DownloadTimeStampNext,
        DownloadTimeStampCancel,
        DownloadTimeStampAll,
        SetSN,
        TimerRun,
        MarkTimeStamp,
        SetCalibration,
        GetCalibration,
        FirmwareUpload,
        FirmwareUploadDone,
        SetDefinedSensor,
        SetMemorySize,
        WakeUp,
        /// <summary>
        /// None is 22, not zero, so a default GenericOpCodeEnum is Setup.
        /// </summary>
        None,
        Reset,
        DefaultCalibration,
        GetBoomerang,
        SetBoomerang,
        TestHardware,
        GetDebugMode,
        SetDebugMode,
        Status2,
        SetTimeDifference,
        SetDFU,
        EraseEprom,
        MicroAirCommands
    };
}
