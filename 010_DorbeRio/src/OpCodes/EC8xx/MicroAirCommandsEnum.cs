/*
 * Lists the command codes exchanged with a MicroAir device. The handler reads and writes these
 * codes in the second byte of a frame, after the 0x45 lead byte, and uses them in acknowledgement
 * logs.
 */
namespace DorbeRio.OpCodes.EC8xx
{
    public  enum MicroAirCommandsEnum
    {
        SetWifiParams                   = 1,
        GetWifiParams                   = 3,
        SetDefaultWifiParams            = 4,

        SetCommType                     = 5,
        GetCommType                     = 6,
        GetConnectionStatus             = 16,

        GetSnapshot                     = 18,
        /// <summary>
        /// Expected in an incoming frame's second byte while a connection has not yet been
        /// initialized.
        /// </summary>
        InitConnection                  = 21,
        NextDownload                    = 22,
        SetPowerSavingMode              = 0x17,
        GetPowerSavingMode              = 0x1d, // 29

        SetEnterSleep                   = 0x20, // 32
        /// <summary>
        /// Matches the 0x21 request that the TCP handler answers with a SetEnterSleep reply.
        /// </summary>
        AskEnterSleep                   = 0x21, // 33
        GetSleepTime                    = 0x22, // 34
        SetSleepTime                    = 0x23, // 35
        ResestPass                      = 0x24, // Resetting wifi password for allow new sessions
    }
}
