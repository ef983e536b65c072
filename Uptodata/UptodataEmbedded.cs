// The embedded updater window. Its update server cannot be had here, so a check reports that no
// update was found; the auto-update choice is kept for the caller to save.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using SoftwareSpace;
using UptodataAPI;

namespace UptodataAPI
{
    /// <summary>
    /// Receives whether the action succeeded, along with its message text.
    /// </summary>
    public delegate void UptodataActionDelegate(bool Success, string ErrorSuccess);

    public class API
    {
        public event UptodataActionDelegate CheckingForUpdatesEvent;
        public event UptodataActionDelegate FinishedUpdatingEvent;

        /// <summary>
        /// Does nothing without subscribers; otherwise they run on the caller's thread, which is
        /// the UI thread here.
        /// </summary>
        internal void ReportCheck(bool Success, string Message) { if (CheckingForUpdatesEvent != null) CheckingForUpdatesEvent(Success, Message); }
    }
}

namespace UptodataClient
{
    public class UptodataEmbedded : Form
    {
        public readonly API API = new API();
        /// <summary>
        /// Read when the form is first shown, so it must be set before Show.
        /// </summary>
        public bool Autorun;
        private readonly FTPAccount Account;
        private readonly Action SaveSettings;
        private readonly CheckBox AutoUpdateCheckBox = new CheckBox { Text = "Update automatically", Dock = DockStyle.Top };
        private readonly Label StatusLabel = new Label { Dock = DockStyle.Fill };

        public UptodataEmbedded(string SoftwareName, string InstallFolder, List<SoftwareDescription> Editions, Process Client, bool AutoUpdate, FTPAccount Account, Action ForceClose, Action SaveSettings)
        {
            this.Account = Account;
            this.SaveSettings = SaveSettings;
            Text = SoftwareName;
            Width = 360; Height = 160;
            AutoUpdateCheckBox.Checked = AutoUpdate;
            // SaveSettings runs on every toggle, so the caller can read AutoUpdate at that point.
            AutoUpdateCheckBox.CheckedChanged += (s, e) => SaveSettings();
            Button CheckButton = new Button { Text = "Check for updates", Dock = DockStyle.Bottom };
            CheckButton.Click += (s, e) => CheckForUpdates();
            Controls.Add(StatusLabel);
            Controls.Add(AutoUpdateCheckBox);
            Controls.Add(CheckButton);
            // Shows the client process's file version until a check replaces the text.
            StatusLabel.Text = SoftwareName + " " + Client.MainModule.FileVersionInfo.FileVersion;
            // Shown fires once, so Autorun triggers at most one automatic check.
            Shown += (s, e) => { if (Autorun) CheckForUpdates(); };
        }

        public bool AutoUpdate { get { return AutoUpdateCheckBox.Checked; } }

        private void CheckForUpdates()
        {
            // With a null account, the message ends in "at ".
            string Message = "No update server at " + (Account == null ? "" : Account.Server);
            StatusLabel.Text = Message;
            // The check always reports failure, with the same text shown in the status label.
            API.ReportCheck(false, Message);
        }
    }
}
