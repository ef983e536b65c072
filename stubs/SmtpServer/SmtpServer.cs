// Stand-in for the mail server the program's e-mail account names (a server that can't be had here). It speaks
// plain SMTP on 127.0.0.1 (EHLO/HELO, MAIL, RCPT, DATA, RSET, NOOP, QUIT) and writes each message it receives to a
// folder, one file <time>-<n>.eml a message: "X-Mail-From:" and one "X-Rcpt-To:" line a recipient (the envelope), then the
// message as sent.
// Run: mono SmtpServer.exe <folder> [port]   (default port 2525).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace SmtpServer
{
    public static class Server
    {
        static int Count;
        static readonly Encoding Latin1 = Encoding.GetEncoding("ISO-8859-1");

        static void Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.WriteLine("usage: SmtpServer.exe <folder> [port]");
                return;
            }
            int port = args.Length > 1 ? int.Parse(args[1]) : 2525;
            Start(args[0], port);
            Console.WriteLine("SMTP server stand-in at 127.0.0.1:" + port + ", messages to " + Path.GetFullPath(args[0]));
            Thread.Sleep(Timeout.Infinite);
        }

        public static TcpListener Start(string folder, int port)
        {
            Directory.CreateDirectory(folder);
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    TcpClient client;
                    try { client = listener.AcceptTcpClient(); } catch (Exception) { return; }
                    new Thread(() => Session(client, folder)) { IsBackground = true }.Start();
                }
            }) { IsBackground = true }.Start();
            return listener;
        }

        static void Session(TcpClient client, string folder)
        {
            using (client)
            using (NetworkStream stream = client.GetStream())
            {
                StreamReader reader = new StreamReader(stream, Latin1);
                StreamWriter writer = new StreamWriter(stream, Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true };
                string from = null;
                List<string> to = new List<string>();
                writer.WriteLine("220 localhost SMTP server stand-in");
                try
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        string verb = line.Length < 4 ? line.ToUpperInvariant() : line.Substring(0, 4).ToUpperInvariant();
                        // EHLO offers only 8BITMIME, with no AUTH or STARTTLS, so a client
                        // configured to require authentication or TLS will not get past this
                        // point, and any sender and recipient are accepted without checks.
                        if (verb == "EHLO") { writer.WriteLine("250-localhost"); writer.WriteLine("250 8BITMIME"); }
                        else if (verb == "HELO") writer.WriteLine("250 localhost");
                        else if (verb == "MAIL") { from = Address(line); to.Clear(); writer.WriteLine("250 OK"); }
                        else if (verb == "RCPT")
                        {
                            if (from == null) writer.WriteLine("503 MAIL first");
                            else { to.Add(Address(line)); writer.WriteLine("250 OK"); }
                        }
                        else if (verb == "DATA")
                        {
                            if (to.Count == 0) { writer.WriteLine("503 RCPT first"); continue; }
                            writer.WriteLine("354 End data with <CR><LF>.<CR><LF>");
                            StringBuilder message = new StringBuilder();
                            message.Append("X-Mail-From: " + from + "\r\n");
                            foreach (string rcpt in to) message.Append("X-Rcpt-To: " + rcpt + "\r\n");
                            while ((line = reader.ReadLine()) != null && line != ".")
                                message.Append(line.StartsWith(".") ? line.Substring(1) : line).Append("\r\n");
                            if (line == null) return;
                            string file = Path.Combine(folder, DateTime.Now.ToString("yyyyMMdd-HHmmss") + "-" + Interlocked.Increment(ref Count) + ".eml");
                            File.WriteAllText(file + ".part", message.ToString(), Latin1);
                            File.Move(file + ".part", file);
                            from = null; to.Clear();
                            writer.WriteLine("250 OK stored as " + Path.GetFileName(file));
                        }
                        else if (verb == "RSET") { from = null; to.Clear(); writer.WriteLine("250 OK"); }
                        else if (verb == "NOOP") writer.WriteLine("250 OK");
                        else if (verb == "QUIT") { writer.WriteLine("221 Bye"); return; }
                        else writer.WriteLine("502 Command not implemented");
                    }
                }
                catch (IOException) { }
            }
        }

        // "MAIL FROM:<a@b> SIZE=1" -> "a@b"
        static string Address(string line)
        {
            int start = line.IndexOf('<'), end = line.IndexOf('>');
            if (start >= 0 && end > start) return line.Substring(start + 1, end - start - 1);
            return line.Substring(line.IndexOf(':') + 1).Trim();
        }
    }
}
