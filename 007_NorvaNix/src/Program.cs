/*
 * Walks the command-line arguments from left to right, dispatches each directive to its handler
 * and skips the values that directive consumed, so several directives can be chained. For example,
 * /Initialize "C:\Base" /Copy "C:\p.dat" runs Initialize and then CopyMechanism.
 */
using System;
using NorvaNix;

namespace NorvaNix
{
    /// <summary>
    /// Program class
    /// </summary>
    class Program
    {
        /// <summary>
        /// Main entry into the function
        /// </summary>
        /// <param name="args"></param>
        static void Main(string[] args)
        {
            for (int i = 0; i < args.Length; i++)
            {
                // An unrecognised argument parses to (CommandEnum)(-1), which matches no case, so
                // it is passed over.
                switch (Definitions.Parse(args[i]))
                {
                    case Definitions.CommandEnum.Copy:
                        new CopyMechanism(args[i + 1], false);
                        // Skips the parameter-file path that Copy consumed.
                        i = i + 1;
                        break;

                    case Definitions.CommandEnum.CopyShutdown:
                        new CopyMechanism(args[i + 1], true);
                        i = i + 1;
                        break;

                    case Definitions.CommandEnum.Restart:
                        // The order is executable path, then process id, matching the /Restart
                        // "file" id string that GetArguments builds.
                        new RestartMechanism(args[i + 1], args[i + 2]);
                        i = i + 2;
                        break;

                    case Definitions.CommandEnum.Launch:
                        // Launch consumes every remaining argument: for /Launch a.exe b.exe with i
                        // = 0, count is 2; the method then returns, so nothing after it is parsed.
                        int count = args.Length - 1 - i;
                        string[] files = new string[count];
                        Array.Copy(args, i + 1, files, 0, count);
                        new InitialLaunch(files);
                        return;

                    case Definitions.CommandEnum.Initialize:
                        new Initialize(args[i + 1]);
                        i = i + 1;
                        break;
                }
            }
        }
    }
}
