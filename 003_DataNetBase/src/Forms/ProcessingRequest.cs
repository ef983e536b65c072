using System;
using System.Windows.Forms;

namespace DataNetBase.Forms
{
    /// <summary>The texts a ProcessingRequest shows while waiting, on success and on failure.</summary>
    public class ProcessingRequestMessages
    {
        public string Idle = string.Empty;
        public string Success = string.Empty;
        public string Fail = string.Empty;
    }

    /// <summary>
    /// A small window shown while a request to a device is pending: it shows the Idle text with a
    /// running bar, then the Success or Fail text and an OK button.
    /// </summary>
    public class ProcessingRequest : Form
    {
        readonly ProcessingRequestMessages Messages;
        readonly Label MessageLabel = new Label { Dock = DockStyle.Fill, TextAlign = System.Drawing.ContentAlignment.MiddleCenter };
        readonly ProgressBar Bar = new ProgressBar { Dock = DockStyle.Bottom, Style = ProgressBarStyle.Marquee };
        readonly Button OKButton = new Button { Dock = DockStyle.Bottom, Text = "OK", Visible = false };

        public ProcessingRequest(ProcessingRequestMessages Messages)
        {
            this.Messages = Messages;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            ShowInTaskbar = false;
            Width = 320;
            Height = 140;
            MessageLabel.Text = Messages.Idle;
            OKButton.Click += (sender, e) => Close();
            Controls.Add(MessageLabel);
            Controls.Add(Bar);
            Controls.Add(OKButton);
        }

        public void Succeeded() { Finish(Messages.Success); }
        public void Failed() { Finish(Messages.Fail); }

        void Finish(string text)
        {
            if (InvokeRequired) { BeginInvoke((MethodInvoker)delegate () { Finish(text); }); return; }
            MessageLabel.Text = text;
            Bar.Visible = false;
            OKButton.Visible = true;
        }
    }
}
