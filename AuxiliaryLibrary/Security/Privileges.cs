using System;
using System.IO;
using System.Security.Principal;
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
    }
}
