/*
 * Serializable protocol kinds numbered from None at zero; reordering changes the numbers that
 * serialized data holds.
 */
using System;

namespace DorbeRio.Settings
{
    [Serializable]
    public enum ProtocolTypeEnum
    {
        None,
        ML1,
        EC8xx,
        EC8xx_16Bit,
        MicroLiteIITemp,
        MicroLiteIITempRH,
        MicroLiteIIExt,
        PicoLite,
        BT06,
        ML2, ECG8, ML4, ML5, ML4DFU, MicroLite
    };
}
