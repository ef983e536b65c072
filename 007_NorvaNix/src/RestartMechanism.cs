/*
 * Waits for the process with a given id to exit, then starts the executable again and requests
 * elevation. Everything runs in the constructor; when no running process has that id, the wait is
 * skipped and the restart happens at once.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.Diagnostics;

namespace NorvaNix
{
    /// <summary>
    /// Defines a process that waits until the parent process 
    /// has exited then restarts the parent process
    /// </summary>
    public class RestartMechanism
    {
        /// <summary>
        /// Application process to manage
        /// </summary>
        public Process AppProcess { get; set; }

        /// <summary>
        /// Used to restart a process given it's id and executable path
        /// </summary>
        /// <param name="ExecutablePath">Executable to start again</param>
        /// <param name="ProcessId">Id of the process to wait for</param>
        public RestartMechanism(string ExecutablePath, string ProcessId)
        {
            // The conversion sits outside any try, so a non-numeric id throws out of the
            // constructor before anything is started.
            int Id = Convert.ToInt32(ProcessId);
            
            try
            {
                // Get the process and set it's executable path, if this succeeds, 
                // then wait for the process to complete
                AppProcess = Process.GetProcessById(Id);
                AppProcess.StartInfo.FileName = ExecutablePath;

                // Polls once per second until the process exits; if it has already gone,
                // GetProcessById throws instead and the empty catch moves straight to the restart.
                while (!AppProcess.HasExited)
                { Thread.Sleep(1000); }
            }
            catch(Exception)
            {}

            // restart the process
            ProcessStartInfo ProcessInfo = new ProcessStartInfo(ExecutablePath);
            // The "runas" verb asks for the executable to be started with administrator rights.
            ProcessInfo.Verb = "runas"; // run as administrator

            // try to start the application
            try
            { Process.Start(ProcessInfo); }
            catch (Exception)
            { MessageBox.Show("Operation was successful but application failed to restart.\r\n" +
            "Please restart manually.");
            }
        }
    }
}
