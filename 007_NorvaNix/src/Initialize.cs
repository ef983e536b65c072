/*
 * Ensures a base directory exists at the given path, then copies Settings.Brinonex from this
 * program's folder into it, overwriting any existing copy. All of the work runs in the
 * constructor.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace NorvaNix
{
    /// <summary>
    /// Initialize class
    /// </summary>
    public class Initialize
    {
        /// <summary>
        /// Used to create application base directory and copy over settings file.
        /// </summary>
        /// <param name="Path"></param>
        public Initialize(string Path)
        {
            DirectoryInfo DirInfo = new DirectoryInfo(Path);

            if (!DirInfo.Exists)
                DirInfo.Create();

            // DirectoryInfo caches Exists, so without Refresh the check below would still see the
            // state from before Create.
            DirInfo.Refresh();

            if (DirInfo.Exists)
                CopyBrinonexSettings(DirInfo);
        }

        /// <summary>
        /// Copies Brinonex Settings if it exists
        /// </summary>
        /// <param name="DirInfo"></param>
        private void CopyBrinonexSettings(DirectoryInfo DirInfo)
        {
            string AssemblyDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            FileInfo Settings = new FileInfo(AssemblyDirectory + "\\Settings.Brinonex");

            // When the source settings file is absent, nothing is copied and no error is raised.
            if ( Settings.Exists )
                Settings.CopyTo(DirInfo.FullName + "\\Settings.Brinonex", true);
        }
    }
}
