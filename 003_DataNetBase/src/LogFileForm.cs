/*
 * Buffers timestamped debug text in memory and appends it to text files on disk, while a Windows
 * Forms window shows the latest entries and has buttons to flush, start a new file, or open the
 * file or its folder. Callers on any thread use SetInfoText, which moves to the UI thread, passes
 * the text to WriteToLog and, if the window is visible, updates the text box. WriteToLog fills a
 * fixed byte array under a shared lock and flushes it through SaveLogArray and LockedSaveLogArray.
 * Those append the array to the current file and move to a new file after 64 writes. Nothing
 * reaches disk unless the PrintDEBUGMessages setting is on.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Diagnostics;
using DataNetBase.Settings;

namespace DataNetBase
{
    /// <summary>
    /// This class extends the Form class. It displays debug messages and other debug functions which are mainly used for debug purposes.
    /// </summary>
    internal class LogFileForm : System.Windows.Forms.Form
    {
        #region Data-Members

        /// <summary>
        /// Path that the next new log file will use. UpdateLogFileName rebuilds it in the
        /// constructor and after each completed write, so it carries the time of that moment.
        /// </summary>
        private string LogFileName;
        /// <summary>
        /// File that chunks are currently appended to. CreateNewLogFile replaces it, and
        /// LockedSaveLogArray rebuilds it after creating the file.
        /// </summary>
        private FileInfo LogFileInfo;
        /// <summary>
        /// Chunks written to the current file, 0 for a new file. Chunk 1 gets the build-version
        /// header, and going above 64 starts a new file.
        /// </summary>
        private int LogFileChunkCounter;
        /// <summary>
        /// Four-digit number in file names. CreateNewLogFile increments it after the name it uses
        /// was built, so the constructor builds a name ending 0001 and leaves the counter at 2.
        /// </summary>
        private int LogFileCounter = 1;
        /// <summary>
        /// Buffer capacity in bytes. WriteToLog and LockedSaveLogArray keep a 1000-byte margin
        /// below it.
        /// </summary>
        private const int LogArraySize = 32000;
        /// <summary>
        /// Pending log text, one byte per character, written to disk as one chunk.
        /// </summary>
        private byte[] LogArray = new byte[LogArraySize];
        /// <summary>
        /// Count of valid bytes in LogArray and the index of the next byte. It is reset to 0 after
        /// each chunk is written.
        /// </summary>
        private int LogArrayIndex;
        /// <summary>
        /// Shown as the window title and embedded in each log file name built by UpdateLogFileName.
        /// </summary>
        internal string LogIDstring = "";
        /// <summary>
        /// Scratch string shared by WriteToLog, which puts the formatted file line here, and
        /// SetInfoText, which puts the text box content here.
        /// </summary>
        private string LastLogString;
        /// <summary>
        /// When false, LockedSaveLogArray writes nothing to disk.
        /// </summary>
        private bool EnableLogFile = true;
        /// <summary>
        /// Set when the form starts closing. SetInfoText and MakeLogFormVisible then stop queuing
        /// calls onto the UI thread.
        /// </summary>
        private bool ClosingForm;

        // keep a record of "LogFileForm"s
        internal static List<LogFileForm> LogFileFormList = new List<LogFileForm>();

        /// <summary>
        /// Held around BeginInvoke in MakeLogFormVisible.
        /// </summary>
        protected object  LockObject1 = new object();
        protected object  LockObject2 = new object();
        /// <summary>
        /// Held around BeginInvoke in SetInfoText.
        /// </summary>
        protected object  LockObject3 = new object();
        /// <summary>
        /// Guards LogArray, LogArrayIndex and the file state. WriteToLog holds it while calling
        /// SaveLogArray, which takes it again; this works because C# locks are reentrant on the
        /// same thread.
        /// </summary>
        protected object LockWriteToLogObject = new object();

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button OpenLogFolderbutton;
        private System.Windows.Forms.Button OpenLogButton;
        private System.Windows.Forms.Button OpenNewLogButton;
        private System.Windows.Forms.Button SaveLogButton;
        /// <summary>
        /// Shows the last 500 characters of logged text while the form is visible.
        /// </summary>
        internal System.Windows.Forms.RichTextBox LogTextBox;
        /// <summary>
        /// Hidden at start-up, and SetBufferText leaves it untouched.
        /// </summary>
        internal System.Windows.Forms.RichTextBox DisplayBuffer;
        private System.Windows.Forms.Button CloseButton;

        /// <summary>
        /// Lets MakeLogFormVisible re-enter itself on the UI thread through BeginInvoke.
        /// </summary>
        private delegate void MakeVisibleCallback(bool MakeVisible);
        /// <summary>
        /// Lets SetInfoText re-enter itself on the UI thread through BeginInvoke.
        /// </summary>
        private delegate void SetTextCallback(string text);

        #endregion

        #region Methods

        public LogFileForm(string LogIDstring, bool ShowForm)
        {
            LogFileFormList.Add(this);

            ClosingForm = false;
            
            InitializeComponent();

            Text = LogIDstring;
            this.LogIDstring = LogIDstring;

            // The name must exist before CreateNewLogFile wraps it in a FileInfo. The file itself
            // is created only on the first write.
            UpdateLogFileName();
            CreateNewLogFile();
        }  // end LogFileForm

        /// <summary>
        /// The new ID reaches file names only when UpdateLogFileName runs again after the next
        /// write, and the current file keeps its name.
        /// </summary>
        internal void UpdateLogIDString(string LogIDstring)
        {
            try
            {
                Text = LogIDstring;
                this.LogIDstring = LogIDstring;
            }
            catch
            {
            }
        }  // end UpdateLogIDString

        /// <summary>
        /// This method either unhides or hides the form, depending on the Bool MakeVisible. 
        /// </summary>
        /// <param name="MakeVisible">If true, form will be made visible. If false, form will be hidden.</param>
        internal void MakeLogFormVisible(bool MakeVisible)
        {
            try
            {
                // invokeRequired is required to compensate for the fact that this 
                // method may be called by a different thread
                if (this.InvokeRequired)
                {
                    // BeginInvoke queues the call and returns without waiting, so visibility
                    // changes later on the UI thread.
                    MakeVisibleCallback d = new MakeVisibleCallback(MakeLogFormVisible);
                    if (ClosingForm)
                        return;
                    lock (LockObject1)
                    {
                        BeginInvoke(d, new object[] { MakeVisible });
                    }
                }
                else
                {
                    Visible = MakeVisible;
                }
            }  // end try
            catch (Exception x)
            {
                // Errors are reported only in debug mode and are otherwise swallowed.
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    SetInfoText("Exception occured in MakeDebugFormVisible - " + x.Message + ".");
                    MessageBox.Show("Error occurred in MakeDebugFormVisible - " + x.Message, SettingsFile.BaseSettings.ProductName);
                }
            }  // end catch
        }  // end MakeLogFormVisible

        /// <summary>
        /// This internal method can be accessed at any time, but it has no effect.
        /// </summary>
        /// <param name="text">The text to be added to the DisplayBuffer text.</param>
        internal void SetBufferText(string text)
        {
            // Returns at once and ignores the argument.
            return;
        }

        internal void WriteToLog(string text)
        {
            // Records how far the method got, so the error message names the step that threw.
            byte state = 0;

            try
            {
                state = 1;

                lock (LockWriteToLogObject)
                {
                    state = 2;

                    // Time is hours, minutes, seconds and hundredths separated by colons, followed
                    // by " --> ", the text and CRLF.
                    LastLogString = DateTime.Now.ToString("HH:mm:ss:ff") + " --> " + text + "\r\n";

                    state = 3;

                    // Worked example of the 1000-byte margin: index 30990 plus a 20-character line
                    // gives 32010, which is above 32000, so the buffer is flushed first. Index
                    // 30000 plus 50 characters gives 31050, so the line is simply appended.
                    if ((LastLogString.Length + LogArrayIndex + 1000) > LogArraySize)
                    {
                        state = 4;

                        // if adding the string would cause the LogArray to overflow,
                        // save LogArray to disk and restart at Index 0
                        SaveLogArray(true);

                        state = 5;

                        // Resetting here also covers a save that returned early or failed, so
                        // those buffered bytes are dropped instead of running past the array.
                        LogArrayIndex = 0;

                        state = 6;
                    }  // end if

                    state = 7;

                    for (int i = 0; i < LastLogString.Length; i++)
                    {
                        // Each char is cast to a byte, which keeps only its low 8 bits.
                        LogArray[LogArrayIndex++] = (byte)LastLogString[i];
                    }  // end for i

                    state = 8;

                    // The check above keeps the index at or below 31000 after copying, so this
                    // non-forced save writes only when the index lands exactly on 31000.
                    SaveLogArray(false);

                    state = 9;

                }  // end lock

                state = 10;

            }  // end try
            catch (Exception x)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    DialogResult D = MessageBox.Show("State-" + state.ToString() + ", Error occurred in WriteToLog method -> " + x.Message, SettingsFile.BaseSettings.ProductName);
                }
            }
        }  // end WriteToLog

        /// <summary>
        /// This internal method can be accessed at any time and writes text to the log, and displays it in the debug form
        /// when the form is visible.
        /// </summary>
        /// <param name="text">The text to be displayed in the LogTextBox text.</param>
        internal void SetInfoText(string text)
        {
            // These guards run before the thread hop and again when the queued call comes back
            // here.
            if (!SettingsFile.BaseSettings.PrintDEBUGMessages)
                return;

            if (ClosingForm)
                return;

            try
            {
                // The InvokeRequired property is required to compensate for the fact that this method may be called by a different thread.
                if (this.InvokeRequired)
                {
                    // Re-posts itself to the UI thread and returns at once, so WriteToLog runs on
                    // the UI thread in queue order.
                    SetTextCallback d = new SetTextCallback(SetInfoText);
                    if (ClosingForm)
                        return;
                    lock (LockObject3)
                    {
                        IAsyncResult R = BeginInvoke(d, new object[] { text });
                    }
                    return;
                }  // end if

                // Text is buffered for the file whether or not the window is visible.
                WriteToLog(text);

                if (Visible)
                {
                    // No line break is added between entries here, unlike the file line built in
                    // WriteToLog.
                    LastLogString = LogTextBox.Text + DateTime.Now.ToString("HH:mm:ss:ff") + " --> " + text;

                    // the log text displays 500 characters max, the full log is accessible through the
                    // log file itself
                    if (LastLogString.Length > 500)
                        LogTextBox.Text = LastLogString.Remove(0, LastLogString.Length - 500);
                    else
                        LogTextBox.Text = LastLogString;
                }  // end if
            }  // end try
            catch (Exception x)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    DialogResult D = MessageBox.Show("Error occurred in SetInfoText -> " + x.Message, SettingsFile.BaseSettings.ProductName);
                }
            }  // end catch
        }  // end SetInfoText

        /// <summary>
        /// Forces the buffer out even when it is far from full.
        /// </summary>
        private void SaveLogButton_Click(object sender, EventArgs e)
        {
            SaveLogArray(true);
        }  // end SaveLogButton_Click

        /// <summary>
        /// Flushing first puts pending entries in the old file and refreshes LogFileName, which
        /// CreateNewLogFile then uses.
        /// </summary>
        private void OpenNewLogButton_Click(object sender, EventArgs e)
        {
            SaveLogArray(true);
            CreateNewLogFile();
        }  // end OpenNewLogButton_Click

        private void OpenLogButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Flushing first means the opened file holds everything logged so far.
                SaveLogArray(true);
                if (LogFileInfo != null)
                    if (LogFileInfo.Exists)
                        Process.Start("explorer", LogFileInfo.FullName);
            }  // end try
            catch (Exception x)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    SetInfoText("Exception in OpenLogButton_Click - " + x.Message + ".");
                    DialogResult D = MessageBox.Show("Error in OpenLogButton_Click - " + x.Message, SettingsFile.BaseSettings.ProductName);
                }  // end if
            }  // end catch
        }  // end OpenLogButton_Click

        private void OpenLogFolderbutton_Click(object sender, EventArgs e)
        {
            try
            {
                // No flush and no existence check here; the folder comes from the stored path
                // alone.
                if (LogFileInfo != null)
                    if (LogFileInfo.FullName != null)
                        Process.Start("explorer", Path.GetDirectoryName(LogFileInfo.FullName));
            }  // end try
            catch (Exception x)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    SetInfoText("Exception in OpenLogFolderButton_Click - " + x.Message + ".");
                    DialogResult D = MessageBox.Show("Error in OpenLogFolderButton_Click - " + x.Message, SettingsFile.BaseSettings.ProductName);
                }  // end if
            }  // end catch
        }  // end OpenLogFolderbutton_Click

        /// <summary>
        /// Creates a new log file for this log file form.
        /// </summary>
        private void CreateNewLogFile()
        {
            // On a rollover the new FileInfo takes LogFileName as last built, which carries the
            // counter from before this increment. After the constructor, the first rollover uses a
            // name ending 0002 and leaves the counter at 3.
            LogFileCounter++;
            LogFileInfo = new FileInfo(LogFileName);
            // The next write becomes chunk 1 and gets the header.
            LogFileChunkCounter = 0;
        }  // end CreateNewLogFile

        /// <summary>
        /// Write current content of the LogArray to the file.
        /// </summary>
        /// <param name="ForceSave">If true, the LogArray is written regardless of how full it is; otherwise only when it is nearly full</param>
        internal void SaveLogArray(bool ForceSave)
        {
            lock (LockWriteToLogObject)
            {
                LockedSaveLogArray(ForceSave);
            }
        }  // end SaveLogArray

        internal void LockedSaveLogArray(bool ForceSave)
        {
            try
            {
                // An empty buffer writes nothing, so no chunk is counted and no empty file is
                // made.
                if ((!SettingsFile.BaseSettings.PrintDEBUGMessages) || (!EnableLogFile) || (0 == LogArrayIndex))
                {
                    return;
                }  // end if

                if (!ForceSave)
                    if (LogArrayIndex < LogArraySize - 1000)
                        return;

                // Each write counts as one chunk, whether it holds 50 bytes or 31000.
                LogFileChunkCounter++;

                // there are 64 chunks, each at 32k
                if (LogFileChunkCounter > 64)
                {
                    CreateNewLogFile();
                    LogFileChunkCounter = 1;
                }  // end if

                FileStream filestream;
                // FileInfo caches Exists from its first check.
                if (!LogFileInfo.Exists)
                {
// open for writing, this will create a new file with no content. No possible exception anticipated
                    filestream = LogFileInfo.Create();
                    // A fresh FileInfo is needed because the old one would keep reporting Exists
                    // as false, and the next save would call Create again and truncate the file.
                    LogFileInfo = new FileInfo(LogFileName);
                }
                else
                {
                    // OpenWrite opens at position 0 without truncating, which is why the Seek
                    // below moves to the end.
                    filestream = LogFileInfo.OpenWrite();
                }

    
                // the seek is needed since there may be old content in this file that now needs to be appended to
                long seek = filestream.Seek(0, SeekOrigin.End);

                // first chunk should be marked with build version
                if (LogFileChunkCounter == 1)
                {
                    // Written before the first chunk of each file.
                    string ChunkHeaderString = "Build version - " + SettingsFile.BaseSettings.AssemblyVersion + "\r\n";
    
                    byte[] CHS = Encoding.ASCII.GetBytes(ChunkHeaderString);

                    filestream.Write(CHS, 0, CHS.Length);
                }  // end if

                // Writes only the filled part of the array.
                filestream.Write(LogArray, 0, LogArrayIndex);

                LogArrayIndex = 0;

                filestream.Close();

                // Rebuilt after each write, so a later CreateNewLogFile gets a current timestamp.
                UpdateLogFileName();
            }
            catch
            {
            }
        }  // end LockedSaveLogArray

        internal void UpdateLogFileName()
        {
            // RunNumber 7 with counter 2 gives a file name that starts "0007 " and ends "
            // 0002.txt".
            LogFileName = SettingsFile.AllUsersPath + @"\" + SettingsFile.BaseSettings.RunNumber.ToString("0000") + " " +
                DateTime.Now.ToString("yyyy MM dd HH mm ss ff") + " " + LogIDstring + " " + LogFileCounter.ToString("0000") + ".txt";
        }  // end UpdateLogFileName

        /// <summary>
        /// Event handler that passes the message text to SetInfoText, which checks the debug
        /// setting again.
        /// </summary>
        internal void DispalyInfoMessage(object sender, InfoMessageEventArgs e)
        {
            try
            {
                if (!SettingsFile.BaseSettings.PrintDEBUGMessages)
                    return;
                SetInfoText(e.InfoMessage);
            }  // end try
            catch (Exception x)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    SetInfoText("Exception occured in DispalyInfoMessage - " + x.Message + ".");
                    DialogResult DR = MessageBox.Show("Error occurred in DispalyInfoMessage - " + x.Message, SettingsFile.BaseSettings.ProductName);
                }  // end if
            }  // end catch
        }  // end DispalyInfoMessage

        /// <summary>
        /// Setting the flag before flushing stops other threads from queuing work onto the closing
        /// form.
        /// </summary>
        private void LogFileForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Flags the close and flushes any entries still held in LogArray to the file.
            ClosingForm = true;
            SaveLogArray(true);
        }

        private void CloseButton_Click(object sender, EventArgs e)
        {
            // Hides the form instead of closing it, so the buffer and file state stay. ControlBox
            // is off, so the title bar has no close button.
            Visible = false;
        }

        #endregion

        #region Designer

        /// <summary>
        /// Releases the designer components, then the form itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out four action buttons and a Close button in a column on the right, the log text
        /// box on the left and a hidden DisplayBuffer. Control box, maximize and minimize are
        /// turned off.
        /// </summary>
        private void InitializeComponent()
        {
            this.OpenLogFolderbutton = new System.Windows.Forms.Button();
            this.OpenLogButton = new System.Windows.Forms.Button();
            this.OpenNewLogButton = new System.Windows.Forms.Button();
            this.SaveLogButton = new System.Windows.Forms.Button();
            this.LogTextBox = new System.Windows.Forms.RichTextBox();
            this.DisplayBuffer = new System.Windows.Forms.RichTextBox();
            this.CloseButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // OpenLogFolderbutton
            // 
            this.OpenLogFolderbutton.AutoEllipsis = true;
            this.OpenLogFolderbutton.Cursor = System.Windows.Forms.Cursors.Default;
            this.OpenLogFolderbutton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.OpenLogFolderbutton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.OpenLogFolderbutton.Location = new System.Drawing.Point(765, 402);
            this.OpenLogFolderbutton.Name = "OpenLogFolderbutton";
            this.OpenLogFolderbutton.Size = new System.Drawing.Size(108, 37);
            this.OpenLogFolderbutton.TabIndex = 28;
            this.OpenLogFolderbutton.Text = "Open Log Folder";
            this.OpenLogFolderbutton.UseVisualStyleBackColor = true;
            this.OpenLogFolderbutton.Click += new System.EventHandler(this.OpenLogFolderbutton_Click);
            // 
            // OpenLogButton
            // 
            this.OpenLogButton.AutoEllipsis = true;
            this.OpenLogButton.Cursor = System.Windows.Forms.Cursors.Default;
            this.OpenLogButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.OpenLogButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.OpenLogButton.Location = new System.Drawing.Point(765, 359);
            this.OpenLogButton.Name = "OpenLogButton";
            this.OpenLogButton.Size = new System.Drawing.Size(108, 37);
            this.OpenLogButton.TabIndex = 27;
            this.OpenLogButton.Text = "Open Log";
            this.OpenLogButton.UseVisualStyleBackColor = true;
            this.OpenLogButton.Click += new System.EventHandler(this.OpenLogButton_Click);
            // 
            // OpenNewLogButton
            // 
            this.OpenNewLogButton.AutoEllipsis = true;
            this.OpenNewLogButton.Cursor = System.Windows.Forms.Cursors.Default;
            this.OpenNewLogButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.OpenNewLogButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.OpenNewLogButton.Location = new System.Drawing.Point(765, 316);
            this.OpenNewLogButton.Name = "OpenNewLogButton";
            this.OpenNewLogButton.Size = new System.Drawing.Size(108, 37);
            this.OpenNewLogButton.TabIndex = 26;
            this.OpenNewLogButton.Text = "Open New Log";
            this.OpenNewLogButton.UseVisualStyleBackColor = true;
            this.OpenNewLogButton.Click += new System.EventHandler(this.OpenNewLogButton_Click);
            // 
            // SaveLogButton
            // 
            this.SaveLogButton.AutoEllipsis = true;
            this.SaveLogButton.Cursor = System.Windows.Forms.Cursors.Default;
            this.SaveLogButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.SaveLogButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.SaveLogButton.Location = new System.Drawing.Point(765, 273);
            this.SaveLogButton.Name = "SaveLogButton";
            this.SaveLogButton.Size = new System.Drawing.Size(108, 37);
            this.SaveLogButton.TabIndex = 25;
            this.SaveLogButton.Text = "Save Log";
            this.SaveLogButton.UseVisualStyleBackColor = true;
            this.SaveLogButton.Click += new System.EventHandler(this.SaveLogButton_Click);
            // 
            // LogTextBox
            // 
            this.LogTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.LogTextBox.Location = new System.Drawing.Point(12, 12);
            this.LogTextBox.MaximumSize = new System.Drawing.Size(1000, 1000);
            this.LogTextBox.Name = "LogTextBox";
            this.LogTextBox.Size = new System.Drawing.Size(743, 728);
            this.LogTextBox.TabIndex = 24;
            this.LogTextBox.Text = "";
            // 
            // DisplayBuffer
            // 
            this.DisplayBuffer.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.DisplayBuffer.Location = new System.Drawing.Point(785, 12);
            this.DisplayBuffer.Name = "DisplayBuffer";
            this.DisplayBuffer.Size = new System.Drawing.Size(84, 131);
            this.DisplayBuffer.TabIndex = 23;
            this.DisplayBuffer.Text = "";
            this.DisplayBuffer.Visible = false;
            // 
            // CloseButton
            // 
            this.CloseButton.AutoEllipsis = true;
            this.CloseButton.Cursor = System.Windows.Forms.Cursors.Default;
            this.CloseButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.CloseButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.CloseButton.Location = new System.Drawing.Point(765, 445);
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.Size = new System.Drawing.Size(108, 37);
            this.CloseButton.TabIndex = 29;
            this.CloseButton.Text = "Close";
            this.CloseButton.UseVisualStyleBackColor = true;
            this.CloseButton.Click += new System.EventHandler(this.CloseButton_Click);
            // 
            // LogFileForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(885, 755);
            this.ControlBox = false;
            this.Controls.Add(this.CloseButton);
            this.Controls.Add(this.OpenLogFolderbutton);
            this.Controls.Add(this.OpenLogButton);
            this.Controls.Add(this.OpenNewLogButton);
            this.Controls.Add(this.SaveLogButton);
            this.Controls.Add(this.LogTextBox);
            this.Controls.Add(this.DisplayBuffer);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LogFileForm";
            this.Text = "LogFileForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.LogFileForm_FormClosing);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
