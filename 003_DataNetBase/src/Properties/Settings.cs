using System.Configuration;

namespace DataNetBase.Properties
{
    /// <summary>
    /// User settings of the library: the chosen UI language (an LCID, 0 when none is chosen).
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());
        public static Settings Default { get { return defaultInstance; } }

        [UserScopedSetting, DefaultSettingValue("0")]
        public int Language
        {
            get { return (int)this["Language"]; }
            set { this["Language"] = value; }
        }
    }
}
