/*
 * Holds the parent form's shared members: delegates and setters that update the status text and
 * the check-for-updates menu item from any thread, the language-change handler, small helper
 * classes holding a predicate or comparison, and an interop struct for port broadcast data. Each
 * setter checks InvokeRequired and, when called off the UI thread, re-invokes itself through a
 * delegate so the actual update happens on the UI thread. The language handler saves settings,
 * asks for confirmation, writes the chosen LCID to both settings stores, sets ChangeLanguage and
 * only then calls Restart.
 */
using CFR;
using DataNetAPI;
using DataNetBase.Devices;
using DataNetBase.Properties;
using DataNetBase.Settings;
using Krypton.Toolkit;
using Newtonsoft.Json;
using System;
using System.Globalization;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;

namespace DataNetR3
{
    public partial class DataNetFormParent : KryptonForm
    {
        #region Delegates
        private delegate void GeneralEventCallback(object sender, EventArgs e);
        private delegate void DataNetDeviceEventCallback(object sender, DataNetDeviceEventArgs e);
        private delegate void GSMConnectionStatusChangedEventCallback(object sender, DataNetBase.GSMConnectionStatusEventArgs e);
        private delegate void BooleanCallBack(bool value);
        private delegate void EnableCheckForUpdatesDelegate(bool Enabled);
        private delegate void SetStatusDelegate(string status);
        public delegate void CheckForUpdatesModeDeleg(bool mode);
        public delegate void UpdateClientDeleg(string directoryPath, string destinationPath);
        #endregion

        #region Variables
        public static bool ExitNow = false;
        public static bool ChangeLanguage = false;

        private static DataNetNetworksManagerClass DataNetNetworksManager = null;
        private static readonly object boomerangLock = new object();
        #endregion

        public void SetStatusConsole(string status)
        {
            // InvokeRequired required compares the thread ID of the
            // calling thread to the thread ID of the creating thread.
            // If these threads are different, it returns true.
            if (this.statusStrip.InvokeRequired)
            {
                // Wrapping this same method means the marshalled call re-enters with
                // InvokeRequired false and takes the else branch; Invoke blocks the caller until
                // the UI thread has finished.
                SetStatusDelegate d = new SetStatusDelegate(SetStatusConsole);
                this.statusStrip.Invoke(d, new object[] { status });
            }
            else
            {
                // The thread check is made on statusStrip, but the text set here is
                // DataNetStatusConsole's.
                DataNetStatusConsole.Text = status;
            }
        }

        public void EnableCheckForUpdates(bool Enabled)
        {
            // Same marshalling pattern as SetStatusConsole, but the check is on the form itself.
            if (this.InvokeRequired)
            {
                EnableCheckForUpdatesDelegate d = new EnableCheckForUpdatesDelegate(EnableCheckForUpdates);
                this.Invoke(d, new object[] { Enabled });
            }
            else
            {
                CheckForUpdatesToolStripMenuItem.Enabled = Enabled;
            }
        }
        
        private void languageToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Current settings are saved before the dialog opens, whatever the user then chooses.
            SettingsFile.DataNetSettings.SaveSettings();

            LanguageForm lang = new LanguageForm();

            if (lang.ShowDialog(this) == DialogResult.OK)
            {
                // Nothing changes unless both the dialog and this confirmation return OK;
                // cancelling either leaves the language as it was.
                if (MessageBox.Show(SettingsFile.BaseSettings.GetString("MSG928"), "", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.OK)
                {
                    // Save the language settings

                    // DataNet Language settings 
                    DataNetBase.Properties.Settings.Default.Language = DataNetR3.Properties.Settings.Default.Language = lang.CultureInfo.LCID;
                    // The same LCID is assigned to both settings objects in one statement, and
                    // each object is then saved on its own.
                    DataNetR3.Properties.Settings.Default.Save();

                    // DataNetBase Language settings
                    DataNetBase.Properties.Settings.Default.Save();

                    ChangeLanguage = true;

                    // In CFR mode the change is logged with the culture's English name; -1 and
                    // empty strings fill the other fields.
                    if (SettingsFile.BaseSettings.CFRMode)
                        DataNetBase.Settings.SettingsFile.CFRDB.AddActionToDataBase(DataBaseActions.ChangeLanguage, "", -1, "", lang.CultureInfo.EnglishName); 

                    // ChangeLanguage is set before Restart is called, so the flag is already true
                    // by then.
                    Restart();
                }
            }
        }

        #region Data Logger Functions

        private void StartDetectDeviceInDelayCallback()
        {
            StartDetecDeviceInDelay();
        }
        #endregion

        #region Generic Events handling

        /// <summary>
        /// Holds an alarm record so that MatchesDeviceAddress can serve as a predicate; it returns
        /// true only for a device whose Address equals the alarm's DeviceAddress.
        /// </summary>
        private sealed class DeviceAlarmAddressMatcher
        {
            public DataNetBase.DeviceAlarmInformation DeviceAlarmInfo;
            public DeviceAlarmAddressMatcher() { }
            internal bool MatchesDeviceAddress(DataNetDevice tmpDataNetDeviceInfo) =>
                tmpDataNetDeviceInfo.Address == DeviceAlarmInfo.DeviceAddress;
        }

        [Serializable]
        private sealed class MenuItemHelpers
        {
            public static Comparison<ToolStripMenuItem> MenuItemComparison;
            public static EventHandler MenuItemHandler;
            public static readonly MenuItemHelpers Instance = new MenuItemHelpers();
            public MenuItemHelpers() { }
            /// <summary>
            /// Sorts items by their Text using string.CompareTo, so "Alpha" orders before "Beta";
            /// an item with null Text on the left side throws.
            /// </summary>
            internal int CompareByText(ToolStripMenuItem x, ToolStripMenuItem y) =>
                x.Text.CompareTo(y.Text);
        }

        private sealed class SampleTimeFilter
        {
            public DateTime StartTime;
            public Predicate<DateTime> IsAtOrAfterStartPredicate;
            public SampleTimeFilter() { }
            /// <summary>
            /// The bound is inclusive: a sample stamped exactly at StartTime passes, and one
            /// earlier fails.
            /// </summary>
            internal bool IsAtOrAfterStart(DateTime tmpSampleTime) =>
                tmpSampleTime >= StartTime;
        }
        #endregion

        #region States and Structures

        /// <summary>
        /// Sequential layout lets the struct be marshalled field by field in declaration order;
        /// dbcp_name is marshalled as a fixed inline buffer of 255 characters, whose width follows
        /// CharSet.Auto.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        private struct DEV_BROADCAST_PORT
        {
            public int dbcp_size;
            public int dbcp_devicetype;
            public int dbcp_reserved;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 255)]
            public string dbcp_name;
        }

        /// <summary>
        /// Explicit values 0, 1 and 2 fix each view's numeric value regardless of declaration
        /// order.
        /// </summary>
        private enum ViewTypes
        {
            Map = 0,
            Sensors = 1,
            History = 2,
        }
        #endregion
        #region Characteristics of the boomerang message

        static readonly int NAME_LENGTH = 4;
        #endregion
    }
    

}
