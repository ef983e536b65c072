using System;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Resources;
using System.Linq;
using System.IO;


namespace SysInfo.Dialogs
{
    public partial class CFRCheckDlg : Form
    {
        #region Constructors 

        public CFRCheckDlg()
        {
            InitializeComponent();
        }
        #endregion

        #region Event handlers

        private void BrowseButton_Click(object sender, EventArgs e)
        {
            // Show the boilerplate FolderBrowserDialog from the .NET Framework
            FolderBrowserDialog dialog = new FolderBrowserDialog();

            // The following line configures the dialog to the point that they'd want to use when we, say, need
            // the user to pick the log directory, but alternatives may be appropriate.
            dialog.SelectedPath = DBPathTextBox.Text;
            dialog.ShowNewFolderButton = false; // Don't allow the user to make a new folder in the dialog

            if (dialog.ShowDialog(this) == DialogResult.OK)
            {
                // The box now holds a full file path: the chosen folder plus the fixed database
                // file name.
                DBPathTextBox.Text = dialog.SelectedPath + "\\ValtalinCFR.mdb";
            }
        }

        private static readonly string MDB = Strings.GetString("String1");
        
        private void FormOKButton_Click(object sender, EventArgs e)
        {
            try
            {
                DirectoryInfo directoryInfo = new DirectoryInfo(Directory.Exists(DBPathTextBox.Text) ? DBPathTextBox.Text : Path.GetDirectoryName(DBPathTextBox.Text));
                FileInfo[] fileInfo = directoryInfo.GetFiles();

                // Names are upper-cased before the suffix test, so a file only matches if MDB is
                // itself upper case.
                FileInfo[] mdbFiles = (from file in fileInfo
                                      where file.Name.ToUpperInvariant().EndsWith(MDB)
                                      select file
                                          ).ToArray<FileInfo>();

                if (mdbFiles.Length == 0)
                {
                    // Sends the no-match case into the same catch as I/O errors, so both show one
                    // message.
                    throw new Exception(); 
                }
            }
            catch
            {
                // The error balloon stays beside the path box for 3000 ms (3 s).
                toolTip.Show(Strings.GetString("ErrorTiiteAndMssg"), DBPathTextBox, 3000);
                DialogResult = DialogResult.None; // Don't let the form close now
            }
        }

        /// <summary>
        /// The button's DialogResult of Cancel already closes the form.
        /// </summary>
        private void FormCancelButton_Click(object sender, EventArgs e)
        {
        }

        #endregion
    }
}
