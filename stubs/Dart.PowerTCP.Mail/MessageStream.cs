// Stand-in for Dart PowerTCP Mail's message classes (MessageStream, MailAddress, MailAddresses), which no
// registry serves: holds what DataNetBase's EMailManager sets and turns it into a System.Net.Mail message.
using System.Collections.Generic;
using System.Text;

namespace Dart.PowerTCP.Mail
{
    public class MailAddress
    {
        public string Address;
        public SmtpResponse ServerResponse;
        public MailAddress(string address) { Address = address; }
    }

    public class MailAddresses : List<MailAddress> { }

    public class MessageStream
    {
        public MailAddresses To = new MailAddresses();
        public MailAddress From;
        public string Charset = "ISO-8859-1";
        public string Subject = "";
        public string Text = "";
        public List<string> Attachments = new List<string>();

        internal System.Net.Mail.MailMessage ToMailMessage()
        {
            var m = new System.Net.Mail.MailMessage { From = new System.Net.Mail.MailAddress(From.Address), Subject = Subject, Body = Text };
            m.BodyEncoding = m.SubjectEncoding = Encoding.GetEncoding(Charset);
            foreach (MailAddress a in To) m.To.Add(a.Address);
            foreach (string f in Attachments) m.Attachments.Add(new System.Net.Mail.Attachment(f));
            return m;
        }
    }
}
