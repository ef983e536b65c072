using System;

namespace DorbeRio
{
    public partial class Coordinator
    {
        /// <summary>
        /// The plug-in reads the host's base settings from its first step on; without them it
        /// cannot subscribe, so Initialize stops here and a later call tries again.
        /// </summary>
        private void RunBSCheck()
        {
            if (Settings.SettingsFile.BaseSettings == null || DataNetBase.Settings.SettingsFile.DeviceManager == null)
                throw new Exception("Base settings are not loaded");
        }
    }
}
