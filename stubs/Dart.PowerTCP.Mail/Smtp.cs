// Stand-in for Dart PowerTCP Mail's Smtp component, which no registry serves: BeginSend hands the message to
// System.Net.Mail.SmtpClient on a worker thread and raises EndSend (on the caller's synchronization context
// when it has one) with the exception or the per-recipient replies.
using System;
using System.Net;
using System.Threading;

namespace Dart.PowerTCP.Mail
{
    public delegate void SendEventHandler(object sender, SmtpEventArgs e);
    public delegate void SegmentEventHandler(object sender, SegmentEventArgs e);

    public class SegmentEventArgs : EventArgs { }

    public class SmtpResponse
    {
        public int Code;
        public MailAddresses Recipients = new MailAddresses();
    }

    public class SmtpEventArgs : EventArgs
    {
        public Exception Exception;
        public SmtpResponse Response;
        public object State;
    }

    public class Smtp
    {
        public string Server = "";
        public int ServerPort = 25;
        public string Username = "";
        public string Password = "";
        public bool UseSsl;
        public int Timeout = 30000;
        public event SegmentEventHandler Trace;
        public event SendEventHandler EndSend;

        public void BeginSend(MessageStream message, object state)
        {
            SynchronizationContext context = SynchronizationContext.Current;
            ThreadPool.QueueUserWorkItem(delegate
            {
                SmtpEventArgs e = new SmtpEventArgs { State = state, Response = new SmtpResponse() };
                try
                {
                    using (var client = new System.Net.Mail.SmtpClient(Server, ServerPort) { EnableSsl = UseSsl, Timeout = Timeout })
                    using (var mail = message.ToMailMessage())
                    {
                        if (!string.IsNullOrEmpty(Username)) client.Credentials = new NetworkCredential(Username, Password);
                        client.Send(mail);
                    }
                    // Code 250 is set here whatever the server answered, and Trace is never raised
                    // in this stub, unlike the Dart component, which reports the server's replies
                    // and traces the session.
                    e.Response.Code = 250;
                    foreach (MailAddress a in message.To)
                    {
                        a.ServerResponse = new SmtpResponse { Code = 250 };
                        e.Response.Recipients.Add(a);
                    }
                }
                catch (Exception ex) { e.Exception = ex; }
                if (EndSend == null) return;
                if (context != null) context.Post(_ => EndSend(this, e), null);
                else EndSend(this, e);
            });
        }

        public void Close() { }
    }
}
