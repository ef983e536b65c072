/*
 * Runs a one-time activation step for three listed module codes. The step only reads
 * SettingsFile.FirmwareDeviceNames and discards the result.
 */
using System;
using System.Linq;

using SoftwareSpace;
using SysInfo;

namespace DorbeRio.Settings
{
    public static class ProjectManagement
    {
        public static readonly string[] MODULE_CODES = new string[] 
        { 
            OEMInfo.PICOLITE_CODE, 
            OEMInfo.MICROLOGPRO2_CODE,
            OEMInfo.MICROLITE_CODE,
        };

        static bool activated { get; set; }

        public static void ActivateSettings(Software softwareInfo)
        {
            // Only a matching module sets the flag, so a non-matching call leaves activation open
            // for a later matching one.
            if (!activated && MODULE_CODES.Contains(softwareInfo.Description.Module.Code))
            {
                // Reading the property forces it to be evaluated; the string from ToString is
                // discarded.
                SettingsFile.FirmwareDeviceNames.ToString();
                
                activated = true;
            }
        }
    }
}
