/*
 * Maps command-line directives to CommandEnum by position and builds argument strings for
 * launching this program. GetArguments turns an enum value into its directive text, quotes the
 * file name and, for Restart only, appends a process id; Parse does the reverse by looking up the
 * directive's array index. Both directions use the index alone, so each enum member must sit at
 * the same position as its directive in Commands.
 */
using System;
using System.Linq;

namespace NorvaNix
{
    /// <summary>
    /// A class holding static definitions
    /// </summary>
    public static class Definitions
    {
        /// <summary>
        /// Command enum
        /// </summary>
        public enum CommandEnum
        {
            // These definitions are arbitrary, they only must follow the 
            // order of Commands
            Copy, CopyShutdown, Restart, Launch, Initialize
        };

        /// <summary>
        /// The existent directives that can be run from the command line
        /// DO NOT CHANGE ORDER!!!
        /// </summary>
        public static string[] Commands = { "/Copy", "/CopyShutdown", "/Restart", "/Launch", "/Initialize" };

        /// <summary>
        /// Returns the fully qualified argument for the program to start
        /// </summary>
        /// <param name="FileName"></param>
        /// <param name="Command"></param>
        public static string GetArguments(string FileName, CommandEnum Command)
        { return GetArguments(FileName, -1, Command); }

        /// <summary>
        /// Returns a fully qualified argument for the program to start
        /// </summary>
        /// <param name="Command"></param>
        /// <param name="FileName"></param>
        /// <param name="ProcessID"> -1 if no process ID ex: ( /Copy C:\\Source "fileToCopy.txt" )</param>
        public static string GetArguments(string FileName, int ProcessID, CommandEnum Command)
        {
            // For example, FileName "C:\p.dat" with Copy gives /Copy "C:\p.dat"; the quotes keep
            // paths with spaces as a single argument.
            string Argument = Commands[(int)Command] + " \"" + FileName + "\"";

            switch (Command)
            {
                // With ProcessID 1234 this gives /Restart "C:\app.exe" 1234; the two-argument
                // overload passes -1, so Restart through it ends in " -1".
                case CommandEnum.Restart: return Argument + " " + ProcessID.ToString();
                default:
                    return Argument;
            }
        }

        /// <summary>
        /// Returns the command matching the given directive, -1 if none matches
        /// </summary>
        /// <param name="Command"></param>
        internal static CommandEnum Parse(string Command)
        { return (CommandEnum)Array.IndexOf(Commands, Command); }
    }
}
