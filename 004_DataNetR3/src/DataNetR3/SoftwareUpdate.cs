/*
 * Checks an FTP server for a newer release and, if the user agrees, either opens a web page or
 * downloads and runs a setup program. CheckForUpdate saves a JSON info file to the shared updates
 * folder. DownloadInfoFileFinished parses that file into updateInfo and compares versions.
 * DownloadSetupFile then fetches the installer behind a progress dialog, and
 * DownloadSetupFileFinished launches it and closes the application. Every step runs synchronously
 * on the calling thread. The InUpdateCheck flag is shared by all steps and must be cleared on
 * every path that ends the chain.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Windows.Forms;
using Newtonsoft.Json;
using DataNetBase;

namespace DataNetR3
{
    /// <summary>
    /// Json.NET fills this from the info file, matching property names to its keys. version needs
    /// at least four dot-separated integers. An empty or missing url selects the FTP setup download
    /// instead of a web page.
    /// </summary>
    public class UpdateInfo
    {
        public string version { get; set; }
        public string setup_file { get; set; }
        public string info { get; set; }
        public string url { get; set; }
    }

    class SoftwareUpdate
    {
        string host = "updates.example";

        /// <summary>
        /// Each request joins these into its credentials: the user name is r1 + r2 and the password
        /// is s1 + s2.
        /// </summary>
        string s1 = "PASSWORD_PART1";
        string r2 = "USERNAME_PART2";
        string URLPath = "/ftp_files/updates";
        string UpdateInfoFile = "DSVersion.json";
        string SetupFile = "setup.exe";
        string r1 = "USERNAME_PART1";
        string s2 = "PASSWORD_PART2";

        /// <summary>
        /// Local folder under SettingsFile.AllUsersPath. File.Create overwrites the info file and
        /// setup.exe here on every download.
        /// </summary>
        string DestUpdatesDataFolder;
        /// <summary>
        /// UserStartedCheck decides whether the up-to-date result and network failures are shown to
        /// the user or only logged. InUpdateCheck blocks a second check while one is running,
        /// including re-entry through Application.DoEvents during the setup download.
        /// </summary>
        bool UserStartedCheck;
        bool InUpdateCheck;
        UpdateInfo updateInfo;

        public DataNetFormParent ParentForm;

        public SoftwareUpdate()
        {
            DestUpdatesDataFolder = SettingsFile.AllUsersPath + "\\updates";
            InUpdateCheck = false;
            if (!Directory.Exists(DestUpdatesDataFolder))
            {
                Directory.CreateDirectory(DestUpdatesDataFolder);
            }
        }

        public void CheckForUpdate(bool FromUser)
        {
            // UserStartedCheck is only set after this test, so a user request made during an
            // automatic check returns with no message at all.
            if (InUpdateCheck)
            {
                return;
            }
            UserStartedCheck = FromUser;
            InUpdateCheck = true;
            DownloadUpdateInfoFile();
        }

        void DownloadUpdateInfoFile()
        {
            try
            {
                string CompleteURL = "ftp://" + host + URLPath + "/" + UpdateInfoFile;

                NetworkCredential credentials = new NetworkCredential(r1 + r2, s1 + s2);

                // Get the size of the file
                WebRequest sizeRequest = WebRequest.Create(CompleteURL);
                sizeRequest.Credentials = credentials;
                sizeRequest.Method = WebRequestMethods.Ftp.GetFileSize;
                long contentSize = sizeRequest.GetResponse().ContentLength;

                // Download the file
                WebRequest ftpRequest = WebRequest.Create(CompleteURL);
                ftpRequest.Credentials = credentials;
                ftpRequest.Method = WebRequestMethods.Ftp.DownloadFile;
                string DestFile = DestUpdatesDataFolder + "\\" + UpdateInfoFile;

                // Copies the response in 10 KB blocks until Read returns 0.
                using (Stream ftpStream = ftpRequest.GetResponse().GetResponseStream())
                {
                    using (Stream fileStream = File.Create(DestFile))
                    {
                        byte[] buffer = new byte[10240];
                        int read;
                        while ((read = ftpStream.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            fileStream.Write(buffer, 0, read);
                            int position = (int)fileStream.Position;
                        }
                    }
                }

                // Called only after both streams are closed, so the parser reads the complete
                // file.
                DownloadInfoFileFinished();
            }
            catch (Exception e)
            {
                // Any network or file error ends up here. Only a user-started check shows a
                // message, and clearing InUpdateCheck allows the next attempt.
                if (UserStartedCheck)
                {
                    MessageBox.Show(ParentForm, "Cannot check for updates. Please verify your Internet connection is working properly and try again.", "DataSuite", MessageBoxButtons.OK);
                }
                DataNetFormParent.WriteToLog("CheckForUpdates error:" + e.Message);
                InUpdateCheck = false;
            }
        }

        bool CompareVersions(string infoVersion, string currentVerision)
        {
            string[] infoArr = infoVersion.Split(new char[] { '.' });
            string[] curArr = currentVerision.Split(new char[] { '.' });
            // Version 3
            if (int.Parse(infoArr[2]) > int.Parse(curArr[2])) // check version
            {
                return true;
            }
            if (int.Parse(infoArr[2]) == int.Parse(curArr[2]) && int.Parse(infoArr[3]) > int.Parse(curArr[3]))
            {
                return true;
            }
            return false;
        }

        void DownloadInfoFileFinished()
        {
            string DestFile = DestUpdatesDataFolder + "\\" + UpdateInfoFile;
            try
            {
                // Errors from parsing, comparing or the dialogs fall to the final catch, which
                // clears InUpdateCheck without a message or a log entry.
                var validJson = File.ReadAllText(DestFile);
                updateInfo = JsonConvert.DeserializeObject<UpdateInfo>(validJson);
                string currentVersion = SettingsFile.BaseSettings.AssemblyVersion;
                if (CompareVersions(updateInfo.version, currentVersion))
                {
                    string message = "A new version of DataSuite is available.\r\n\r\n";
                    message += "Version: " + updateInfo.version + "\r\n\r\n";
                    if (updateInfo.info != "")
                    {
                        message += "What New?\r\n\r\n";
                        message += updateInfo.info;
                    }
                    message += "\r\n\r\nWould you like to update now?";
                    if (MessageBox.Show(ParentForm, message, "DataSuite", MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        // Only an absolute http or https url is opened in the default browser. Any
                        // other non-empty value ends the check without doing anything.
                        if (updateInfo.url == null || updateInfo.url.Length == 0)
                        {
                            DownloadSetupFile();
                        }
                        else
                        {
                            Uri launchUri;
                            if (Uri.TryCreate(updateInfo.url, UriKind.Absolute, out launchUri) &&
                                (launchUri.Scheme == Uri.UriSchemeHttps || launchUri.Scheme == Uri.UriSchemeHttp))
                            {
                                Process.Start(launchUri.AbsoluteUri);
                            }
                            InUpdateCheck = false;
                        }

                    }
                    else
                    {
                        InUpdateCheck = false;
                    }
                }
                else
                {
                    InUpdateCheck = false;
                    if (UserStartedCheck)
                    {
                        MessageBox.Show(ParentForm, "DataSuite is up to date.", "DataSuite", MessageBoxButtons.OK);
                    }
                }
            }
            catch (Exception ) { InUpdateCheck = false; }
            
         }


        void DownloadSetupFile()
        {
            // The dialog is created before the try so the catch can close it whatever fails.
            DownloadFileProgress prog = new DownloadFileProgress();
            try
            {
                string CompleteURL = "ftp://" + host + URLPath + "/" + updateInfo.setup_file;
                NetworkCredential credentials = new NetworkCredential(r1 + r2, s1 + s2);

                // Get the size of the file
                WebRequest sizeRequest = WebRequest.Create(CompleteURL);
                sizeRequest.Credentials = credentials;
                sizeRequest.Method = WebRequestMethods.Ftp.GetFileSize;
                int contentSize = (int)sizeRequest.GetResponse().ContentLength;

                // Download the file
                WebRequest ftpRequest = WebRequest.Create(CompleteURL);
                ftpRequest.Credentials = credentials;
                ftpRequest.Method = WebRequestMethods.Ftp.DownloadFile;

                // For example, a 20480-byte setup file gives a maximum of 20481, while the last
                // position reported is 20480.
                prog.SetMax(contentSize + 1);
                prog.SetDownloadText("Downloading setup file. Please wait...");
                prog.Show(ParentForm);

                string DestFile = DestUpdatesDataFolder + "\\" + SetupFile;

                using (Stream ftpStream = ftpRequest.GetResponse().GetResponseStream())
                {
                    using (Stream fileStream = File.Create(DestFile))
                    {
                        byte[] buffer = new byte[10240];
                        int read;
                        // CancelClicked is tested before each Read, so a cancel takes effect at
                        // the next block and leaves a partial setup.exe on disk. DoEvents lets the
                        // dialog process its cancel click.
                        while ((!prog.CancelClicked) && (read = ftpStream.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            fileStream.Write(buffer, 0, read);
                            int position = (int)fileStream.Position;
                            prog.UpdateProgress(position);
                            Application.DoEvents();
                        }
                    }
                }

                prog.Close();
                if (!prog.CancelClicked)
                {
                    DownloadSetupFileFinished();
                }
                InUpdateCheck = false; 
            }
            catch (Exception e)
            {
                prog.Close();
                MessageBox.Show(ParentForm, "Download failed");
                DataNetFormParent.WriteToLog("CheckForUpdates Download setup failed:" + e.Message);
                InUpdateCheck = false;
            }
        }

        /// <summary>
        /// Starts the downloaded setup.exe and closes the application. Answering No leaves the file
        /// in the updates folder and just ends the check.
        /// </summary>
        void DownloadSetupFileFinished()
        {
            if (MessageBox.Show(ParentForm, "Download finished. DataSuite will be closed during the update. \r\n\r\nWould you like to update now?", "DataSuite", MessageBoxButtons.YesNo) == 
                DialogResult.Yes)
            {
                string FilePath = DestUpdatesDataFolder + "\\" + SetupFile;
                Process.Start(FilePath);
                ParentForm.CloseApplication();
            }
            InUpdateCheck = false;
        }
    }
}
