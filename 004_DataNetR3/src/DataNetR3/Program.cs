/*
 * Starts the Windows Forms app with visual styles and runs the main window unless its constructor
 * set ExitNow.
 */
using System;
using System.Windows.Forms;

namespace DataNetR3
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            var f = new DataNetFormParent();
            if (!DataNetFormParent.ExitNow) Application.Run(f);
        }
    }
}
