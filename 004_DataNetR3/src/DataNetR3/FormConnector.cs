using System;
using System.IO;
using System.Windows.Forms;

namespace DataNetR3
{
    // Ties the main window to the forms that report to it.
    internal class FormConnector
    {
        internal readonly Form MainForm;
        internal FormConnector(Form MainForm) { this.MainForm = MainForm; }
    }

    // Records the steps of a shut-down in the program log, so that a crash while closing shows
    // how far it got.
    internal static class CrashBreadcrumb
    {
        internal static void Record(string Step)
        {
            DataNetFormParent.WriteToLog(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss ") + Step + "\n");
        }
    }
}
