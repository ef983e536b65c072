/*
 * A three-step wizard form that uploads firmware to a device, plus a holder class of static flags
 * and a checksum. Loading the form shows step one and explains how the incoming firmware version
 * compares with the device's. Clicking into step two starts the upload: ProcessBootFile sends one
 * segment and reports progress, and PacketReceivedByDevice verifies each segment and then either
 * sends the next one or finishes the upload. FirmwareUploadComplete moves the wizard to step three
 * on success. ProcessingLock serializes sending and verification, and status and pane changes are
 * marshalled onto the UI thread.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using DorbeRio.Devices;
using DorbeRio.Settings;

namespace DorbeRio.Forms.Common.Firmware
{
    /// <summary>
    /// The flags and the checksum are static fields, so they are shared process-wide whether or not
    /// Instance is ever read; the instance itself carries no state.
    /// </summary>
    public sealed class Singleton
    {
        public static Singleton Instance
        {
            get { return Nested.instance; }
        }

        private static bool _FeedbackReceived;
        public static bool FeedbackReceived
        {
            get { return _FeedbackReceived; }
            set { _FeedbackReceived = value; }
        }

        private static bool _Connecting;
        public static bool Connecting
        {
            get { return _Connecting; }
            set { _Connecting = value; }
        }

        private static bool _IsUpdating;
        public static bool IsUpdating
        {
            get { return _IsUpdating; }
            set { _IsUpdating = value; }
        }

        static ushort  _CheckSum;
        public static ushort CheckSum
        {
            get { return _CheckSum; }
            set {  _CheckSum = value ; }
        }

        private Singleton()
        {
        }

        /// <summary>
        /// Nested's static constructor runs on the first access to Nested.instance, so the
        /// Singleton object is created the first time Instance is read, not when Singleton's other
        /// statics are touched.
        /// </summary>
        private class Nested
        {
            public static readonly Singleton instance;

            static Nested()
            {
                instance = new Singleton();
            }

            public Nested()
            {
            }
        }

    }
    public class FirmwareForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// panel2 and panel3 get darker shades of this color: for a component of 240, panel2 gets
        /// (int)(240*0.985)=236 and panel3 gets (int)(240*0.970)=232.
        /// </summary>
        private static readonly Color PanelColor = SystemColors.Control;
        private static readonly float SecondColor = 0.985F;
        private static readonly float ThirdColor = 0.970F;
        const string DefaultExtension = ".hex";
        const string DefaultName = "EC800.hex";

        private MicroXDevice deviceInfo;

        /// <summary>
        /// Set only by ShowPane; SetStatus toggles the progress bar only while this is Second, and
        /// panel2_Click ignores clicks while it is Third.
        /// </summary>
        private Panels CurrentPanel;
        private object ProcessingLock = new object();
        /// <summary>
        /// Set only in panel2_Click and cleared on any send error, verification failure or
        /// completion; volatile makes a write on one thread visible to reads on another.
        /// </summary>
        private volatile bool uploadInProgress;
        private bool SendSuccessful
        {
            get { return deviceInfo.OpCodes.FirmwareUploadDone.Successful; }
        }


        /// <summary>
        /// These delegates carry calls back onto the UI thread through Invoke or BeginInvoke.
        /// </summary>
        private delegate void CallbackFunction(Panels panel);
        private delegate void SetStatusDeleg(string text, bool pbActive, int Progress);
        private delegate void AddToConsoleBoxDeleg(string text);

        /// <summary>
        /// Each value matches a column, panel1 to panel3, left to right.
        /// </summary>
        private enum Panels
        {
            First,
            Second,
            Third
        }

        private System.Windows.Forms.OpenFileDialog openHexFile;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.PictureBox picture1;
        private System.Windows.Forms.Label Step1Explanation;
        private System.Windows.Forms.Label StepLabel1;
        private System.Windows.Forms.ImageList PageTurner;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.PictureBox picture3;
        private System.Windows.Forms.PictureBox Next2;
        private System.Windows.Forms.PictureBox Previous2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.PictureBox picture2;
        private System.Windows.Forms.PictureBox Next1;
        private System.Windows.Forms.PictureBox Previous1;
        private System.Windows.Forms.Button Finish;
        private System.Windows.Forms.Label statusText;
        private System.Windows.Forms.ProgressBar statusProgressBar;
        private System.Windows.Forms.Panel Step1;
        private System.Windows.Forms.Panel Step2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel Step3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Panel Shape1;
        private System.Windows.Forms.Panel Shape2;
        private System.Windows.Forms.Panel Shape3;

        /// <summary>Required designer variable.</summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The upload state is reset before anything is shown, so each form starts a fresh upload.
        /// </summary>
        public FirmwareForm(MicroXDevice deviceInfo)
        {
            InitializeComponent();

            this.deviceInfo = deviceInfo;
            this.deviceInfo.OpCodes.FirmwareUpload.Reset();

            // ShowPane splits this width between the columns: 864*0.6=518.4 becomes 518 and
            // 864*0.2=172.8 becomes 172.
            Size = new Size(864, 310);
            panel1.BackColor = PanelColor;
            panel2.BackColor = Color.FromArgb(
                (int)(PanelColor.R * SecondColor),
                (int)(PanelColor.G * SecondColor),
                (int)(PanelColor.B * SecondColor)
            );
            panel3.BackColor = Color.FromArgb(
                (int)(PanelColor.R * ThirdColor),
                (int)(PanelColor.G * ThirdColor),
                (int)(PanelColor.B * ThirdColor)
            );
            Next1.Image = PageTurner.Images["nextOff"];
            Previous2.Image = PageTurner.Images["prevOff"];
            Next1.SizeMode = PictureBoxSizeMode.AutoSize;
            Previous2.SizeMode = PictureBoxSizeMode.AutoSize;
            panel1.Dock = DockStyle.Left;
            panel3.Dock = DockStyle.Right;

        }
        

        /// <summary>
        /// Exactly one of the three branches applies for ordinary version numbers; if either
        /// version is NaN, none matches and the label keeps its designer text.
        /// </summary>
        private void HIDCommunication_Load(object sender, EventArgs e)
        {

            ShowPane(Panels.First);

            float inputFirmware = deviceInfo.OpCodes.FirmwareUpload.FirmwareVersion;
            float deviceFirmware = deviceInfo.FirmwareVersion;

            if (inputFirmware > deviceFirmware)
            {
                Step1Explanation.Text = SettingsFile.BaseSettings.GetString("MSG1415");
                Step1Explanation.Text += SettingsFile.BaseSettings.GetString("MSG1416") + deviceFirmware.ToString() + SettingsFile.BaseSettings.GetString("MSG1417") + inputFirmware.ToString();
                Step1Explanation.Text += SettingsFile.BaseSettings.GetString("MSG1418");
            }
            if (inputFirmware < deviceFirmware)
            {
                Step1Explanation.Text = SettingsFile.BaseSettings.GetString("MSG1415");
                Step1Explanation.Text += SettingsFile.BaseSettings.GetString("MSG1955") + deviceFirmware.ToString() + SettingsFile.BaseSettings.GetString("MSG1419") + inputFirmware.ToString() + ")";
                Step1Explanation.Text += SettingsFile.BaseSettings.GetString("MSG1420");
            }
            if (inputFirmware == deviceFirmware)
            {
                Step1Explanation.Text = SettingsFile.BaseSettings.GetString("MSG1415");
                Step1Explanation.Text += SettingsFile.BaseSettings.GetString("MSG1416") + deviceFirmware.ToString() + SettingsFile.BaseSettings.GetString("MSG1421");
                Step1Explanation.Text += SettingsFile.BaseSettings.GetString("MSG1422") + deviceFirmware.ToString();
            }
            
        }

        /// <summary>
        /// Monitor locks are reentrant, so this can be called from PacketReceivedByDevice while
        /// that method already holds ProcessingLock on the same thread. On an exception the
        /// in-progress flag is cleared, so a click on step two can start the upload again.
        /// </summary>
        private void ProcessBootFile()
        {
            lock (ProcessingLock)
            {
                try
                {
                    deviceInfo.FirmwareUpload();
                    // The status shows the address being sent and the current percentage; this is
                    // queued through SetStatus, so it does not wait for the UI thread.
                    SetStatus(SettingsFile.BaseSettings.GetString("MSG1423") + deviceInfo.OpCodes.FirmwareUpload.AddressString + "...", true, deviceInfo.OpCodes.FirmwareUpload.ProgressPercent);
                }
                catch (Exception e)
                {
                    uploadInProgress = false;
                    MessageBox.Show(e.Message);
                }
            }
        }


        /// <summary>
        /// Both parameters are ignored; the check compares the segment acknowledgement op code
        /// against the upload op code's state.
        /// </summary>
        public void PacketReceivedByDevice(string Address, byte[] data)
        {
            lock (ProcessingLock)
            {
                try
                {
                    if (deviceInfo.OpCodes.FirmwareSegmentUploaded.VerifyContents(deviceInfo.OpCodes.FirmwareUpload))
                    {
                        // When the last segment is confirmed, the device is told the upload is
                        // done; otherwise the next segment goes out inside the same lock.
                        if (deviceInfo.OpCodes.FirmwareUpload.FinishedUploading)
                            deviceInfo.FirmwareUploadDone();
                        else
                            ProcessBootFile();
                    }
                    else
                    {
                        // A verification failure stops the sequence, and the status drops to
                        // progress 0 with the bar hidden if step two is showing.
                        uploadInProgress = false;
                        SetStatus(SettingsFile.BaseSettings.GetString("MSG1424"), false, 0);
                    }
                }
                catch (Exception e)
                {
                    uploadInProgress = false;
                    MessageBox.Show(e.Message);
                }
            }
        }

        /// <summary>
        /// The flag is cleared whatever the result; on failure nothing else changes, so the status
        /// keeps its last text and the pane stays where it is.
        /// </summary>
        public void FirmwareUploadComplete(bool Successful)
        {
            uploadInProgress = false;

            if (Successful)
            {
                SetStatus(SettingsFile.BaseSettings.GetString("MSG1425"), false, 0);
                ShowPane(Panels.Third);
            }


        }


        /// <summary>
        /// Uses Invoke, so a caller on another thread waits until the label is updated.
        /// </summary>
        private void AddToConsoleBox(string text)
        {
            try
            {
                if (statusText.InvokeRequired)
                    this.Invoke(new AddToConsoleBoxDeleg(AddToConsoleBox), new object[] { text });
                else
                {
                    statusText.Text = text;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// BeginInvoke queues the call and returns at once, so a thread holding ProcessingLock is
        /// not held up by the UI thread. Every exception is swallowed; for example, a Progress
        /// outside the bar's Minimum to Maximum range throws after the text has already changed,
        /// leaving the bar's old value.
        /// </summary>
        private void SetStatus(string status, bool progressBarActive, int Progress)
        {
            try
            {
                if (statusText.InvokeRequired)
                    this.BeginInvoke(new SetStatusDeleg(SetStatus), new object[] { status, progressBarActive, Progress });
                else
                {
                    statusText.Text = status;
                    // Visibility is only changed while step two is the current pane; on other
                    // panes the bar keeps whatever visibility it had.
                    if(CurrentPanel == Panels.Second) statusProgressBar.Visible = progressBarActive;
                    statusProgressBar.Value = Progress;
                }
            }
            catch(Exception)
            {
            }
        }

        /// <summary>
        /// Uses a synchronous Invoke when called off the UI thread. The chosen column gets 60% of
        /// the form width and the other two get 20% each.
        /// </summary>
        private void ShowPane(Panels panel)
        {
            if (this.InvokeRequired)
            {
                CallbackFunction method = new CallbackFunction(ShowPane);
                Invoke(method, new object[] { panel });
            }
            else
            {
                float p1portion = 0.6F;
                float p2portion = 0.2F;
                float p3portion = 0.2F;

                switch (panel)
                {
                    case Panels.First:
                        p1portion = 0.6F;
                        p2portion = 0.2F;
                        p3portion = 0.2F;
                        break;
                    case Panels.Second:
                        p1portion = 0.2F;
                        p2portion = 0.6F;
                        p3portion = 0.2F;
                        break;
                    case Panels.Third:
                        p1portion = 0.2F;
                        p2portion = 0.2F;
                        p3portion = 0.6F;
                        break;
                }

                CurrentPanel = panel;

                // Columns are laid out left to right from panel1's position: with width 864 and
                // panel1 at x=0, panel2 starts at 518 and panel3 at 690, and the truncated widths
                // add up to 862.
                panel1.Size = new Size((int)(Size.Width * p1portion), panel1.Size.Height);
                panel2.Location = new Point(panel1.Location.X + panel1.Size.Width, panel1.Location.Y);
                panel2.Size = new Size((int)(Size.Width * p2portion), panel1.Size.Height);
                panel3.Location = new Point(panel2.Location.X + panel2.Size.Width, panel1.Location.Y);
                panel3.Size = new Size((int)(Size.Width * p3portion), panel1.Size.Height);
                
                HideContents(panel);
            }
        }

        /// <summary>
        /// The active column shows all its controls, while the collapsed ones hide everything but
        /// their Step and Shape controls, so each column keeps its header and colored strip.
        /// </summary>
        private void HideContents(Panels panel)
        {
            switch (panel)
            {
                // An unexpected value is handled as First.
                default:
                case Panels.First:
                    foreach (Control c in panel1.Controls) c.Show();
                    foreach (Control c in panel2.Controls)
                        if (c.Name != "Step2" && c.Name != "Shape2")
                            c.Hide();
                    foreach (Control c in panel3.Controls)
                        if (c.Name != "Step3" && c.Name != "Shape3")
                            c.Hide();
                    break;
                case Panels.Second:
                    foreach (Control c in panel2.Controls) c.Show();
                    foreach (Control c in panel1.Controls)
                        if (c.Name != "Step1" && c.Name != "Shape1")
                            c.Hide();
                    foreach (Control c in panel3.Controls)
                        if (c.Name != "Step3" && c.Name != "Shape3")
                            c.Hide();
                    break;
                case Panels.Third:
                    foreach (Control c in panel3.Controls) c.Show();
                    foreach (Control c in panel2.Controls)
                        if (c.Name != "Step2" && c.Name != "Shape2")
                            c.Hide();
                    foreach (Control c in panel1.Controls)
                        if (c.Name != "Step1" && c.Name != "Shape1")
                            c.Hide();

                    break;
            }
            // Each step header's left edge is set to half its column's width, and all three share
            // Step1's Y. The lookups use the Name strings set in InitializeComponent; if a name
            // does not match, the lookup returns null and this line throws.
            panel1.Controls["Step1"].Location = new Point(panel1.Size.Width / 2, panel1.Controls["Step1"].Location.Y);
            panel2.Controls["Step2"].Location = new Point(panel2.Size.Width / 2, panel1.Controls["Step1"].Location.Y);
            panel3.Controls["Step3"].Location = new Point(panel3.Size.Width / 2, panel1.Controls["Step1"].Location.Y);

        }

        private void panel2_Click(object sender, EventArgs e)
        {
            // Once step three is reached, step two can no longer be reopened by clicking.
            if (CurrentPanel == Panels.Third) return;
            ShowPane(Panels.Second);
            // A send is started only when no upload is already running; an upload that failed or
            // ended can be started again from step two.
            if (uploadInProgress) return;
            // The flag is set before the first segment is sent, so a repeat click during the send
            // does not start a second sequence.
            uploadInProgress = true;
            ProcessBootFile();
        }

        /// <summary>
        /// Wired to Next2.
        /// </summary>
        private void panel3_Click(object sender, EventArgs e)
        {
            ShowPane(Panels.Third);
        }

        /// <summary>
        /// Wired to panel1, picture1, StepLabel1 and Previous2.
        /// </summary>
        private void panel1_Click(object sender, EventArgs e)
        {
            ShowPane(Panels.First);
        }

        private void Next1_MouseEnter(object sender, EventArgs e)
        {
            // The image keys must match the names given by SetKeyName in InitializeComponent; an
            // unknown key yields no image.
            Next1.Image = PageTurner.Images["nextOn"];
        }

        private void Next1_MouseLeave(object sender, EventArgs e)
        {
            Next1.Image = PageTurner.Images["nextOff"];
        }

        private void Previous2_MouseEnter(object sender, EventArgs e)
        {
            Previous2.Image = PageTurner.Images["prevOn"];
        }

        private void Previous2_MouseLeave(object sender, EventArgs e)
        {
            Previous2.Image = PageTurner.Images["prevOff"];
        }

        /// <summary>
        /// Moves to step three only if the upload-done op code reports success.
        /// </summary>
        private void ResetWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            if (SendSuccessful) ShowPane(Panels.Third);
        }


        /// <summary>
        /// Resets the upload state so an abandoned upload does not carry over into the next use of
        /// the device object.
        /// </summary>
        private void FirmwareForm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            deviceInfo.OpCodes.FirmwareUpload.Reset();
        }

        /// <summary>
        /// components owns the ImageList, so disposing it also releases the page-turner images.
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
        /// Designer layout: ApplyResources supplies sizes, positions and texts from the form's
        /// resources. The Name values given to the Step and Shape panels are the strings
        /// HideContents looks up. Clicks on panel1 and its parts lead to step one, clicks on panel2
        /// and its parts start step two, and Next2 moves to step three. Finish closes the dialog
        /// with DialogResult.OK.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FirmwareForm));
            this.openHexFile = new System.Windows.Forms.OpenFileDialog();
            this.panel1 = new System.Windows.Forms.Panel();
            this.Step1 = new System.Windows.Forms.Panel();
            this.picture1 = new System.Windows.Forms.PictureBox();
            this.StepLabel1 = new System.Windows.Forms.Label();
            this.Next1 = new System.Windows.Forms.PictureBox();
            this.Previous1 = new System.Windows.Forms.PictureBox();
            this.Step1Explanation = new System.Windows.Forms.Label();
            this.Shape1 = new System.Windows.Forms.Panel();
            this.PageTurner = new System.Windows.Forms.ImageList(this.components);
            this.panel2 = new System.Windows.Forms.Panel();
            this.Step2 = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.picture2 = new System.Windows.Forms.PictureBox();
            this.statusText = new System.Windows.Forms.Label();
            this.statusProgressBar = new System.Windows.Forms.ProgressBar();
            this.Next2 = new System.Windows.Forms.PictureBox();
            this.Previous2 = new System.Windows.Forms.PictureBox();
            this.label3 = new System.Windows.Forms.Label();
            this.Shape2 = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.Step3 = new System.Windows.Forms.Panel();
            this.label4 = new System.Windows.Forms.Label();
            this.picture3 = new System.Windows.Forms.PictureBox();
            this.Finish = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.Shape3 = new System.Windows.Forms.Panel();
            this.panel1.SuspendLayout();
            this.Step1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picture1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Next1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Previous1)).BeginInit();
            this.panel2.SuspendLayout();
            this.Step2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picture2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Next2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Previous2)).BeginInit();
            this.panel3.SuspendLayout();
            this.Step3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picture3)).BeginInit();
            this.SuspendLayout();
            // 
            // openHexFile
            // 
            this.openHexFile.FileName = "Project.abs.s19";
            this.openHexFile.RestoreDirectory = true;
            this.openHexFile.SupportMultiDottedExtensions = true;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.Step1);
            this.panel1.Controls.Add(this.Next1);
            this.panel1.Controls.Add(this.Previous1);
            this.panel1.Controls.Add(this.Step1Explanation);
            this.panel1.Controls.Add(this.Shape1);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            this.panel1.Click += new System.EventHandler(this.panel1_Click);
            // 
            // Step1
            // 
            this.Step1.BackColor = System.Drawing.Color.SkyBlue;
            this.Step1.Controls.Add(this.picture1);
            this.Step1.Controls.Add(this.StepLabel1);
            resources.ApplyResources(this.Step1, "Step1");
            this.Step1.Name = "Step1";
            // 
            // picture1
            // 
            this.picture1.Image = global::DorbeRio.Properties.Resources._1;
            resources.ApplyResources(this.picture1, "picture1");
            this.picture1.Name = "picture1";
            this.picture1.TabStop = false;
            this.picture1.Click += new System.EventHandler(this.panel1_Click);
            // 
            // StepLabel1
            // 
            resources.ApplyResources(this.StepLabel1, "StepLabel1");
            this.StepLabel1.ForeColor = System.Drawing.SystemColors.Highlight;
            this.StepLabel1.Name = "StepLabel1";
            this.StepLabel1.Click += new System.EventHandler(this.panel1_Click);
            // 
            // Next1
            // 
            resources.ApplyResources(this.Next1, "Next1");
            this.Next1.Name = "Next1";
            this.Next1.TabStop = false;
            this.Next1.MouseLeave += new System.EventHandler(this.Next1_MouseLeave);
            this.Next1.Click += new System.EventHandler(this.panel2_Click);
            this.Next1.MouseEnter += new System.EventHandler(this.Next1_MouseEnter);
            // 
            // Previous1
            // 
            resources.ApplyResources(this.Previous1, "Previous1");
            this.Previous1.Name = "Previous1";
            this.Previous1.TabStop = false;
            // 
            // Step1Explanation
            // 
            resources.ApplyResources(this.Step1Explanation, "Step1Explanation");
            this.Step1Explanation.Name = "Step1Explanation";
            // 
            // Shape1
            // 
            this.Shape1.BackColor = System.Drawing.Color.SkyBlue;
            resources.ApplyResources(this.Shape1, "Shape1");
            this.Shape1.Name = "Shape1";
            // 
            // PageTurner
            // 
            this.PageTurner.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("PageTurner.ImageStream")));
            this.PageTurner.TransparentColor = System.Drawing.Color.Transparent;
            this.PageTurner.Images.SetKeyName(0, "prevOff");
            this.PageTurner.Images.SetKeyName(1, "prevOn");
            this.PageTurner.Images.SetKeyName(2, "nextOff");
            this.PageTurner.Images.SetKeyName(3, "nextOn");
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.Step2);
            this.panel2.Controls.Add(this.statusText);
            this.panel2.Controls.Add(this.statusProgressBar);
            this.panel2.Controls.Add(this.Next2);
            this.panel2.Controls.Add(this.Previous2);
            this.panel2.Controls.Add(this.label3);
            this.panel2.Controls.Add(this.Shape2);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            this.panel2.Click += new System.EventHandler(this.panel2_Click);
            // 
            // Step2
            // 
            this.Step2.BackColor = System.Drawing.Color.LightSkyBlue;
            this.Step2.Controls.Add(this.label1);
            this.Step2.Controls.Add(this.picture2);
            resources.ApplyResources(this.Step2, "Step2");
            this.Step2.Name = "Step2";
            this.Step2.Click += new System.EventHandler(this.panel2_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = System.Drawing.SystemColors.Highlight;
            this.label1.Name = "label1";
            // 
            // picture2
            // 
            this.picture2.Image = global::DorbeRio.Properties.Resources._2;
            resources.ApplyResources(this.picture2, "picture2");
            this.picture2.Name = "picture2";
            this.picture2.TabStop = false;
            this.picture2.Click += new System.EventHandler(this.panel2_Click);
            // 
            // statusText
            // 
            resources.ApplyResources(this.statusText, "statusText");
            this.statusText.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.statusText.Name = "statusText";
            // 
            // statusProgressBar
            // 
            resources.ApplyResources(this.statusProgressBar, "statusProgressBar");
            this.statusProgressBar.Name = "statusProgressBar";
            // 
            // Next2
            // 
            resources.ApplyResources(this.Next2, "Next2");
            this.Next2.Name = "Next2";
            this.Next2.TabStop = false;
            this.Next2.Click += new System.EventHandler(this.panel3_Click);
            // 
            // Previous2
            // 
            resources.ApplyResources(this.Previous2, "Previous2");
            this.Previous2.Name = "Previous2";
            this.Previous2.TabStop = false;
            this.Previous2.MouseLeave += new System.EventHandler(this.Previous2_MouseLeave);
            this.Previous2.Click += new System.EventHandler(this.panel1_Click);
            this.Previous2.MouseEnter += new System.EventHandler(this.Previous2_MouseEnter);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // Shape2
            // 
            this.Shape2.BackColor = System.Drawing.Color.LightSkyBlue;
            resources.ApplyResources(this.Shape2, "Shape2");
            this.Shape2.Name = "Shape2";
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.Step3);
            this.panel3.Controls.Add(this.Finish);
            this.panel3.Controls.Add(this.label5);
            this.panel3.Controls.Add(this.Shape3);
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // Step3
            // 
            this.Step3.BackColor = System.Drawing.Color.LightBlue;
            this.Step3.Controls.Add(this.label4);
            this.Step3.Controls.Add(this.picture3);
            resources.ApplyResources(this.Step3, "Step3");
            this.Step3.Name = "Step3";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.ForeColor = System.Drawing.SystemColors.Highlight;
            this.label4.Name = "label4";
            // 
            // picture3
            // 
            this.picture3.Image = global::DorbeRio.Properties.Resources._3;
            resources.ApplyResources(this.picture3, "picture3");
            this.picture3.Name = "picture3";
            this.picture3.TabStop = false;
            // 
            // Finish
            // 
            this.Finish.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.Finish, "Finish");
            this.Finish.Name = "Finish";
            this.Finish.UseVisualStyleBackColor = true;
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // Shape3
            // 
            this.Shape3.BackColor = System.Drawing.Color.LightBlue;
            resources.ApplyResources(this.Shape3, "Shape3");
            this.Shape3.Name = "Shape3";
            // 
            // FirmwareForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "FirmwareForm";
            this.Load += new System.EventHandler(this.HIDCommunication_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FirmwareForm_FormClosing);
            this.panel1.ResumeLayout(false);
            this.Step1.ResumeLayout(false);
            this.Step1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picture1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Next1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Previous1)).EndInit();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.Step2.ResumeLayout(false);
            this.Step2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picture2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Next2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Previous2)).EndInit();
            this.panel3.ResumeLayout(false);
            this.Step3.ResumeLayout(false);
            this.Step3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picture3)).EndInit();
            this.ResumeLayout(false);

        }

    }

}
