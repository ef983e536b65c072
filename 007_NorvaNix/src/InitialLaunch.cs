/*
 * Runs each named file from this program's own directory in turn, requesting elevation through the
 * "runas" verb and waiting for each to exit before starting the next. Names that do not resolve to
 * an existing file are skipped without any message.
 */
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace NorvaNix
{
    public class InitialLaunch
    {
        /// <summary>
        /// InitialLaunch constructor initializes and launches primary executable
        /// </summary>
        /// <param name="args">File names relative to this assembly's directory</param>
        public InitialLaunch(params string[] args)
        {
            // Arguments are resolved against the executing assembly's folder, e.g. "App.exe"
            // becomes "<that folder>\App.exe", not against the current directory.
            string AssemblyDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

            foreach(string s in args)
            {
                // check that the file exists
                FileInfo FileInfo = new FileInfo(AssemblyDirectory + "\\" + s);

                if (FileInfo.Exists)
                {
                    // setup launch parameters
                    Process Process = new Process();
                    Process.StartInfo.Verb = "runas";
                    Process.StartInfo.FileName = FileInfo.FullName;
                    // Setting the working directory to the same folder lets relative paths inside
                    // the launched program resolve next to it.
                    Process.StartInfo.WorkingDirectory = AssemblyDirectory;

                    // print output to console, if watch is set on cmd window, it
                    // will print messages to the console
                    System.Console.WriteLine(FileInfo.FullName);
                    
                    // launch
                    Process.Start();
                    
                    // wait for exit
                    Process.WaitForExit();
                }
            }
        }
    }
}
