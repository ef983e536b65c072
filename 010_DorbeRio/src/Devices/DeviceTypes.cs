/*
 * Lists the logger models by the byte that identifies them and maps each model to the name shown
 * for it. Several models share one name, such as both EC800 kinds or MicroAir and WIFI.
 */
using System.Collections.Generic;

namespace DorbeRio.Devices
{
    /// <summary>
    /// Logger models as the status packet reports them (one byte), with their display names.
    /// </summary>
    public static class DeviceTypes
    {
        /// <summary>
        /// Values are positional from 0, so MicroLite1 is 0 and PicoLite2 is 16. Inserting a member
        /// anywhere but the end shifts every byte value after it.
        /// </summary>
        public enum Enums : byte
        {
            MicroLite1, MicroLite, ML2_T, ML2_T_H, ML2_NTC10k, ML2_PT100, ML2_4TO20mA, MicroLite2_0to10V,
            MicroLite_BigT_7, MicroLite_BigT_85, MicroLite_BigT_7_16Bit, MicroLite_BigT_85_16Bit,
            MicroAir, WIFI, BT06, PicoLite, PicoLite2,
            /// <summary>
            /// These are aliases with the values 10 and 11, so they need no entries of their own in
            /// Names.
            /// </summary>
            EC800_16Bit = MicroLite_BigT_7_16Bit, EC850_16Bit = MicroLite_BigT_85_16Bit
        }

        public static readonly Dictionary<Enums, string> Names = new Dictionary<Enums, string>
        {
            { Enums.MicroLite1, "MicroLite" }, { Enums.MicroLite, "MicroLab" },
            { Enums.ML2_T, "MicroLite II T" }, { Enums.ML2_T_H, "MicroLite II T/RH" }, { Enums.ML2_NTC10k, "MicroLite II NTC10K" },
            { Enums.ML2_PT100, "MicroLite II PT100" }, { Enums.ML2_4TO20mA, "MicroLite II 4-20mA" }, { Enums.MicroLite2_0to10V, "MicroLite II 0-10V" },
            { Enums.MicroLite_BigT_7, "EC800" }, { Enums.MicroLite_BigT_85, "EC850" },
            { Enums.MicroLite_BigT_7_16Bit, "EC800" }, { Enums.MicroLite_BigT_85_16Bit, "EC850" },
            { Enums.MicroAir, "MicroAir" }, { Enums.WIFI, "MicroAir" }, { Enums.BT06, "BluLite" },
            { Enums.PicoLite, "PicoLite" }, { Enums.PicoLite2, "PicoLite II" }
        };
    }
}
