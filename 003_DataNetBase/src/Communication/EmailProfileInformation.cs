/*
 * Describes SMTP accounts and sends mail through the one selected in a serializable list. Each
 * profile copies its settings once and builds its Smtp client lazily on first use. The manager
 * likewise builds and initializes an EMailManager for the selected profile on the first send, and
 * drops it when the selection changes. Every SendEmail overload sends nothing when the selection
 * is out of range.
 */
using System;
using System.Collections.Generic;
using Dart.PowerTCP.Mail;
using DataNetBase.Devices;
using DataNetBase.Settings;

namespace DataNetBase.Communication
{
    /// <summary>
    /// An SMTP account e-mails are sent through, taken from the product's SMTPSettings.
    /// </summary>
    [Serializable]
    internal class EmailProfileInformation
    {
        public string Name, Server, Username, Password, From;
        public int Port, TimeOut;
        public bool SSL, RequireAuthentication;
        /// <summary>
        /// Not serialized, so after loading, a profile builds its client again on first use.
        /// </summary>
        [NonSerialized] Smtp _SmtpServer;

        public EmailProfileInformation(SoftwareSpace.SMTPSettings Settings)
        {
            Name = Settings.Name;
            Server = Settings.Server;
            Port = Settings.Port;
            Username = Settings.Username;
            Password = Settings.Password;
            From = Settings.From;
            TimeOut = Settings.TimeOut;
            SSL = Settings.SSL;
            RequireAuthentication = Settings.RequireAuthentication;
        }

        /// <summary>
        /// Built once and cached: changing Server, Port or the credentials afterwards does not
        /// reach an existing client.
        /// </summary>
        public Smtp SmtpServer
        {
            get
            {
                if (_SmtpServer == null)
                {
                    _SmtpServer = new Smtp { Server = Server, ServerPort = Port, UseSsl = SSL };
                    // TimeOut is multiplied by 1000, so 30 becomes 30000; zero or a negative value
                    // leaves the client's own timeout.
                    if (TimeOut > 0) _SmtpServer.Timeout = TimeOut * 1000;
                    if (RequireAuthentication)
                    {
                        _SmtpServer.Username = Username;
                        _SmtpServer.Password = Password;
                    }
                }
                return _SmtpServer;
            }
        }
    }

    /// <summary>
    /// The saved e-mail profiles; mail goes out through the selected one, one message at a time.
    /// </summary>
    [Serializable]
    internal partial class EmailProfileInformationManager : List<EmailProfileInformation>
    {
        int _SelectedIndex;
        [NonSerialized] EMailManager _Manager;

        public int SelectedIndex
        {
            get { return _SelectedIndex; }
            set
            {
                // Setting the same index keeps the cached manager; a new index drops it, so the
                // next send builds one for the new profile.
                if (_SelectedIndex != value) _Manager = null;
                _SelectedIndex = value;
            }
        }

        /// <summary>
        /// An index of -1, or one at or past Count, means no profile is active and sends are
        /// skipped.
        /// </summary>
        public bool Active { get { return SelectedIndex >= 0 && SelectedIndex < Count; } }

        EMailManager Manager
        {
            get
            {
                if (_Manager == null && Active)
                {
                    _Manager = new EMailManager(this[SelectedIndex]);
                    _Manager.Initialize();
                }
                return _Manager;
            }
        }

        public void SendEmail(string EmailAddress, string Subject, string Message)
        {
            if (Active) Manager.SendEmail(EmailAddress, Subject, Message);
        }

        public void SendEmail(EMailMessageInformation EMailMessageInfo)
        {
            if (Active) Manager.SendEmail(EMailMessageInfo);
        }

        public void SendEmail(GenericDevice DeviceInfo, string Subject, string TextMessage, List<BaseContactInformation> ContactGroupList, List<string> AttachmentFilePathList, bool CheckIfContactWorks)
        {
            if (Active) Manager.SendEmail(DeviceInfo, Subject, TextMessage, ContactGroupList, AttachmentFilePathList, CheckIfContactWorks);
            // ReportSent runs even when nothing was sent, and is told whether a profile was
            // active.
            ReportSent(Active);
        }

        public void SendEmail(GenericDevice DeviceInfo, List<BaseContactInformation> ContactGroupList, List<string> AttachmentFilePathList, bool CheckIfContactWorks)
        {
            // The same text serves as subject and message: product name + " Report - " + serial
            // number.
            string Subject = SettingsFile.BaseSettings.ProductName + " Report - " + DeviceInfo.SerialNumber;
            SendEmail(DeviceInfo, Subject, Subject, ContactGroupList, AttachmentFilePathList, CheckIfContactWorks);
        }
    }
}
