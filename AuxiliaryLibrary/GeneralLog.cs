using System;
using System.IO;

namespace AuxiliaryLibrary
{
    /// <summary>
    /// The program's general log: time-stamped lines appended to GeneralLog.txt in the project's
    /// folder under the common application data folder.
    /// </summary>
    public static partial class GeneralLog
    {
        static readonly object Lock = new object();

        public static void Log(string Text)
        {
            try
            {
                string Folder = Path.Combine(Utilities.AllUsersPath, Settings.SettingsFile.ProjectName ?? "AuxiliaryLibrary");
                lock (Lock)
                {
                    Directory.CreateDirectory(Folder);
                    File.AppendAllText(Path.Combine(Folder, "GeneralLog.txt"), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + Text + Environment.NewLine);
                }
            }
            catch (Exception)
            {
                // A log that cannot be written must not stop the program.
            }
        }
    }
}
