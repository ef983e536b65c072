using System;
using System.Diagnostics;
using System.IO;
using System.Security.Principal;
using System.Windows.Forms;
using Microsoft.Win32;

namespace AuxiliaryLibrary.Security
{
    public static partial class Privileges
    {
        /// <summary>Windows User Account Control is on (EnableLUA); false where there is no such setting.</summary>
        public static bool UACActivated
        {
            get
            {
                try
                {
                    using (RegistryKey Key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Policies\System"))
                        return Key != null && Convert.ToInt32(Key.GetValue("EnableLUA", 0)) != 0;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        /// <summary>The process runs with administrator rights.</summary>
        public static bool ProcessElevated
        {
            get
            {
                try
                {
                    return new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator);
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        /// <summary>A file can be created (and is removed again) in Dir.</summary>
        public static bool HasWritePermissionOnDir(string Dir)
        {
            try
            {
                string Probe = Path.Combine(Dir, Path.GetRandomFileName());
                using (File.Create(Probe)) { }
                File.Delete(Probe);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// True when the process may go on: UAC is off or the process is elevated. Otherwise (after
        /// asking the user when AskUser is set) a copy of the program is started with administrator
        /// rights and false is returned, so that the caller ends this one. Restart is the caller's own
        /// restart; it is not used, because it would start the copy without those rights.
        /// </summary>
        public static bool CheckPrivileges(IWin32Window Owner, MethodInvoker Restart, bool AskUser)
        {
            if (!UACActivated || ProcessElevated)
                return true;
            if (AskUser && MessageBox.Show(Owner, Settings.SettingsFile.GetMSG("This program needs administrator rights. Restart it as administrator?"),
                    Application.ProductName, MessageBoxButtons.YesNo) != DialogResult.Yes)
                return false;
            try
            {
                Process.Start(new ProcessStartInfo(Application.ExecutablePath) { Verb = "runas", UseShellExecute = true });
            }
            catch (Exception)
            {
                // The user refused the elevation prompt.
            }
            return false;
        }
    }
}
