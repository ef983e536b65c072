/*
 * Analysis outcomes numbered from None at zero in declaration order; inserting a member renumbers
 * every later value.
 */
namespace DorbeRio.OpCodes
{
    public enum AnalysisResultEnum
    {
        None,
        DownloadPacketReceived,
        OnlinePacketReceived,
        FinishedDownloading,
        Calibration,
        DownloadInfoReceived,
        DownloadNextPacket,
        CalibrationMode,
        Error,
        DataPacketDownloadInfoReceived,
        TimeStampDownloadInfoReceived,
        DownloadNextTimeStampPacket,
        FinishedDownloadingTimeStamps
    };
}
