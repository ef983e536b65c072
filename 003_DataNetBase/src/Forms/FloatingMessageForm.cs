/*
 * Shows a non-modal message window shared by the whole process. Its single instance lives on its
 * own STA thread with a message loop, and the public ShowMessage marshals calls from other threads
 * onto that thread with Invoke. Each message is appended on a new line to the text already shown,
 * so messages pile up until OK is pressed, which hides the form and clears the text. A positive
 * timeout starts a one-second timer that counts down on the OK button and clicks it when the count
 * runs out.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using DataNetBase.Forms;
using DataNetBase.Settings;

namespace DataNetBase.Forms
{
    [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
    public class FloatingMessageForm : Form
    {
        /// <summary>
        /// Started only from the form's own thread, so its Tick runs there and can change the
        /// controls directly.
        /// </summary>
        readonly Timer AutoCloseFormTimer = new Timer();
        /// <summary>
        /// Counts the seconds elapsed since the last start; AutoCloseFormTimeout is the number of
        /// seconds to reach before closing.
        /// </summary>
        int AutoCloseFormTimerCounter;
        int AutoCloseFormTimeout;

        IContainer components;
        Button OKButton;
        RichTextBox MessageTextBox;

        delegate void ShowMessageCallback(string MessageText, Int32 AutoCloseFormTimeout);

        /// <summary>
        /// Private, so the only instance comes from CreateMessageForm.
        /// </summary>
        FloatingMessageForm()
        {
            InitializeComponent();
            Hide();
            Icon = SettingsFile.BaseSettings.GetIcon();
            Text = SettingsFile.BaseSettings.ProductName;
            MessageTextBox.Text = "";
            // A one-second interval makes the counter count whole seconds.
            AutoCloseFormTimer.Interval = 1000;
            AutoCloseFormTimer.Tick += new EventHandler(AutoCloseFormTimerProcess);
        }

        /// <summary>
        /// Single shared instance created on first use of the type, on its own thread with a
        /// message loop; calls from other threads are marshalled to it.
        /// </summary>
        static FloatingMessageForm MessageForm = CreateMessageForm();

        /// <summary>
        /// The caller blocks on the event until the form and its window handle exist, so the static
        /// field is never assigned null. Application.Run with no main form keeps the loop alive
        /// while the form is hidden. A background thread does not keep the process running.
        /// </summary>
        private static FloatingMessageForm CreateMessageForm()
        {
            FloatingMessageForm form = null;
            using (System.Threading.ManualResetEvent ready = new System.Threading.ManualResetEvent(false))
            {
                System.Threading.Thread thread = new System.Threading.Thread(() =>
                {
                    form = new FloatingMessageForm();
                    // Reading Handle creates the window on this thread, which binds the form to
                    // it; this is what makes InvokeRequired and Invoke work from other threads.
                    IntPtr handle = form.Handle;
                    ready.Set();
                    Application.Run();
                });
                // Windows Forms controls require a single-threaded apartment.
                thread.SetApartmentState(System.Threading.ApartmentState.STA);
                thread.IsBackground = true;
                thread.Start();
                ready.WaitOne();
            }
            return form;
        }

        /// <summary>
        /// Must run on the form's thread. A CRLF is inserted only when text is already present, so
        /// the first message has no leading blank line.
        /// </summary>
        static void ShowMessage(string MessageText)
        {
            MessageForm.OKButton.Text = SettingsFile.BaseSettings.GetString(StringConstants.OK); 
            if (MessageForm.MessageTextBox.Text != "") MessageForm.MessageTextBox.Text += StringConstants.CRLF;
            MessageForm.MessageTextBox.Text += MessageText;  
            MessageForm.Show();
            MessageForm.BringToFront();
        }

        /// <summary>
        /// Invoke blocks the caller until the form thread has run this same method, which then
        /// takes the else branch. Each call with a positive timeout restarts the countdown from
        /// zero with the new value. A timeout of zero or less starts nothing but leaves a running
        /// countdown as it is.
        /// </summary>
        public static void ShowMessage(string MessageText, Int32 AutoCloseFormTimeout)
        {
            try
            {
                if (MessageForm.InvokeRequired)
                {
                    ShowMessageCallback del = new ShowMessageCallback(ShowMessage);
                    MessageForm.Invoke(del, new object[] { MessageText, AutoCloseFormTimeout });
                }
                else
                {
                    ShowMessage(MessageText);
                    if (AutoCloseFormTimeout > 0)
                    {
                        MessageForm.AutoCloseFormTimerCounter = 0;
                        MessageForm.AutoCloseFormTimeout = AutoCloseFormTimeout;
                        MessageForm.AutoCloseFormTimer.Start();
                    }
                }
            }
            catch (System.Exception e)
            {
                // Failures are swallowed unless debug messages are enabled, in which case they are
                // shown in a message box on the calling thread.
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    DialogResult Out = MessageBox.Show(StringConstants.ExceptionPrefix + e.Message, SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        /// <summary>
        /// With a timeout of 5, the button reads OK 4, OK 3 and so on down to OK 0 on the fifth
        /// tick. The timer then stops and the click handler runs.
        /// </summary>
        internal void AutoCloseFormTimerProcess(Object myObject, EventArgs myEventArgs)
        {
            AutoCloseFormTimerCounter++;
            OKButton.Text = SettingsFile.BaseSettings.GetString(StringConstants.OK) + StringConstants.space + (AutoCloseFormTimeout - AutoCloseFormTimerCounter).ToString();
            if (AutoCloseFormTimerCounter >= AutoCloseFormTimeout)
            {
                AutoCloseFormTimer.Stop();
                OKButton.PerformClick();
            }
        }

        /// <summary>
        /// Resets the form so the next message starts with empty text and a plain OK label.
        /// </summary>
        void OKButton_Click(Object sender, EventArgs e)
        {
            AutoCloseFormTimer.Stop();
            Hide();
            MessageTextBox.Text = "";
            OKButton.Text = SettingsFile.BaseSettings.GetString(StringConstants.OK);
        }

        /// <summary>
        /// Clears any selection and moves focus to OK, so the text cannot be selected and Enter,
        /// through AcceptButton, always closes the form.
        /// </summary>
        void MessageTextBox_SelectionChanged(object sender, EventArgs e)
        {
            MessageTextBox.SelectionLength = 0;
            bool Out = OKButton.Focus();
        }

        void MessageTextBox_Enter(object sender, EventArgs e)
        {
            bool Out = OKButton.Focus();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sizes, positions and captions come from the form's resources through ApplyResources,
        /// then the handlers and AcceptButton are wired.
        /// </summary>
        void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FloatingMessageForm));
            OKButton = new Button();
            MessageTextBox = new RichTextBox();
            SuspendLayout();
            // 
            // OKButton
            // 
            resources.ApplyResources(OKButton, "OKButton");
            OKButton.Name = "OKButton";
            OKButton.UseVisualStyleBackColor = true;
            OKButton.Click += new EventHandler(OKButton_Click);
            // 
            // MessageTextBox
            // 
            MessageTextBox.BackColor = SystemColors.Control;
            MessageTextBox.BorderStyle = BorderStyle.None;
            MessageTextBox.Cursor = Cursors.Default;
            resources.ApplyResources(MessageTextBox, "MessageTextBox");
            MessageTextBox.Name = "MessageTextBox";
            MessageTextBox.ReadOnly = true;
            MessageTextBox.SelectionChanged += new EventHandler(MessageTextBox_SelectionChanged);
            MessageTextBox.Enter += new EventHandler(MessageTextBox_Enter);
            // 
            // FloatingMessageForm
            // 
            AcceptButton = OKButton;
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(MessageTextBox);
            Controls.Add(OKButton);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FloatingMessageForm";
            ResumeLayout(false);
        }

    }

}
