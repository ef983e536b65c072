/*
 * Finishes an update step: it loads saved parameters from a file, optionally waits for a running
 * process to exit, copies each source directory tree into its mapped destination with existing
 * files overwritten, and relaunches the executable when waiting was requested. All of this runs
 * inside the constructor, which sets WaitForShutDown, loads the parameters, calls Initialize to
 * bind the process and paths, and then calls Start, so the work is done by the time construction
 * returns. Errors are shown in message boxes rather than thrown to the caller, and files that fail
 * to copy are recorded in FailedFileCopy.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;

namespace NorvaNix
{
    public class CopyMechanism
    {
        /// Directiories to copy 
        public Dictionary<DirectoryInfo, string> Directories { get; set; }

        // Failed to copy due to exception
        public Dictionary<FileInfo, string> FailedFileCopy = new Dictionary<FileInfo, string>();

        /// Application process to manage
        public Process AppProcess { get; set; }

        /// Path to executable
        public string AppFilePath { get; set; }

        /// Whether or not to wait for the parent to shutdown 
        /// before copying files
        public bool WaitForShutDown { get; set; }

        /// <summary>
        /// Whether or not this instance of the mechanism has been initialized
        /// </summary>
        public bool Initialized
        {
            get
            {
                // Initialize always assigns AppProcess, using a fallback when needed, so in
                // practice this depends on the loaded parameters carrying a non-null Directories
                // map.
                if (Directories != null && AppProcess != null)
                    return true;

                return false;
            }
        }

        /// <summary>
        /// Creates
        /// a new instance of the copy mechanism with the specified settings
        /// </summary>
        /// <param name="Path">Path of the saved parameters</param>
        /// <param name="WaitForShutDown"></param>
        public CopyMechanism(string Path, bool WaitForShutDown)
        {
            try
            {
                this.WaitForShutDown = WaitForShutDown;
                // Load returns null both when the file is missing and when reading fails, which
                // leads to the support message below.
                CopyMechanismParameters parameters = CopyMechanismParameters.Load(Path);

                if (parameters != null)
                {
                    Initialize(parameters);
                    // Start runs synchronously here, so the constructor blocks through the wait,
                    // the copy and the relaunch.
                    Start();
                } else
                {
                    MessageBox.Show("Failed to finish update process. \r\nPlease contact support.");
                }

            } catch(Exception o)
                { MessageBox.Show(o.Message); }
        }

        /// <summary>
        /// Initializes the mechanism from the given parameters
        /// </summary>
        /// <param name="Parameters"></param>
        private void Initialize (CopyMechanismParameters Parameters)
        {
            Directories = Parameters.Directories;

            // GetProcessById throws when no process has that id, for example because it has
            // already exited; the fallback still gives Start a Process whose StartInfo can
            // relaunch AppFilePath.
            try { AppProcess = Process.GetProcessById(Parameters.AppProcessId); }
            catch(Exception)
            { AppProcess = new Process(); }

            AppFilePath = Parameters.AppFilePath;
            // StartInfo is set on the fetched process so that AppProcess.Start() at the end of
            // Start launches AppFilePath as a new process, started directly without the shell.
            AppProcess.StartInfo.FileName = AppFilePath;
            AppProcess.StartInfo.UseShellExecute = false;
        }

        /// <summary>
        /// Starts
        /// </summary>
        public void Start()
        {
            // The constructor catches this exception and shows its message, so no copying happens
            // when not initialized.
            if (!Initialized)
                throw new Exception("Copy Mechanism not initialized");

            // wait for process to exit 
            try
            {
                // Polls once per second; with WaitForShutDown false the loop body never runs and
                // copying starts at once.
                while (WaitForShutDown)
                {
                    if (AppProcess.HasExited)
                        break;
                    Thread.Sleep(1000);
                }
            }
            catch (Exception o)
                { MessageBox.Show(o.Message); }
            
            // copy directories one at a time
            foreach (KeyValuePair<DirectoryInfo, string> Dir in Directories)
            {
                // Each directory has its own try, so an error in one mapping, such as a missing
                // source, does not stop the rest; after the loop the executable is started again
                // only in WaitForShutDown mode.
                try
                    { CopyDirectory(Dir.Key, Dir.Value); }
                catch (Exception o)
                    { MessageBox.Show(o.Message); }
            }

            // restart the application ( if it was wait shutdown )
            if(WaitForShutDown)
                AppProcess.Start();
        }

        /// <summary>
        /// Copies the Specified Directory to the specified destination
        /// </summary>
        /// <param name="Dir"></param>
        /// <param name="Destination"></param>
        private void CopyDirectory (DirectoryInfo Dir, string Destination)
        {
            // create directory if it does not exist
            DirectoryInfo DestInfo = new DirectoryInfo(Destination);
            // Create also makes any missing parent directories of Destination.
            if (!DestInfo.Exists)
                DestInfo.Create();

            // copy each file 
            foreach (FileInfo FileInfo in Dir.GetFiles())
            {
                // Joins with a backslash, e.g. Destination "C:\App" and file "a.dll" give
                // "C:\App\a.dll"; overwrite is true, so existing files are replaced.
                try
                    { FileInfo.CopyTo((Destination + "\\" + FileInfo.Name), true); }
                catch (Exception o)
                {
                    // The failure is recorded and shown, and the loop continues, so the remaining
                    // files and all subdirectories are still copied.
                    FailedFileCopy.Add(FileInfo, o.Message);
                    MessageBox.Show("Failed to copy: " + FileInfo.FullName + " @@ " + o.Message);
                }
            }

            // copy subdirectories
            foreach (DirectoryInfo Sub in Dir.GetDirectories())
                CopyDirectory(Sub, (Destination + "\\" + Sub.Name));
        }
    }
}
