using System.Configuration;

namespace DataNetR3.Properties
{
    // The program's settings: the user settings (user.config), the TCP-to-COM address and the e-mail server (DataSuite.exe.config).
    internal sealed class Settings : ApplicationSettingsBase
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        [UserScopedSetting, DefaultSettingValue("1033")]
        public int Language { get { return (int)this["Language"]; } set { this["Language"] = value; } }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool AutoUpdate { get { return (bool)this["AutoUpdate"]; } set { this["AutoUpdate"] = value; } }

        /// <summary>The host of the TCP-to-COM bridge devices (port 50099).</summary>
        [ApplicationScopedSetting, DefaultSettingValue("203.0.113.36")]
        public string TCPToComAddress { get { return (string)this["TCPToComAddress"]; } set { this["TCPToComAddress"] = value; } }

        /// <summary>The server, port and SSL of the default e-mail accounts.</summary>
        [ApplicationScopedSetting, DefaultSettingValue("smtp.gmail.com")]
        public string SMTPServer { get { return (string)this["SMTPServer"]; } set { this["SMTPServer"] = value; } }

        [ApplicationScopedSetting, DefaultSettingValue("465")]
        public int SMTPPort { get { return (int)this["SMTPPort"]; } set { this["SMTPPort"] = value; } }

        [ApplicationScopedSetting, DefaultSettingValue("True")]
        public bool SMTPSSL { get { return (bool)this["SMTPSSL"]; } set { this["SMTPSSL"] = value; } }
    }
}
