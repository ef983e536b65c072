// Stand-in for the licence server (XML-RPC over HTTP) that ValidataSpace.ValidataCommunication talks to. It listens on
// 127.0.0.1 and refuses every request: no serial number is active and no registration is accepted.
// Run: mono LicenceServer.exe [port]   then point the program at it: VALIDATA_URL=http://127.0.0.1:<port>/
using System;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;

namespace LicenceServer
{
    public static class Server
    {
        static void Main(string[] args)
        {
            string prefix = "http://127.0.0.1:" + (args.Length > 0 ? args[0] : "8765") + "/";
            Start(prefix);
            Console.WriteLine("Licence server stand-in (refuses everything) at " + prefix);
            Thread.Sleep(Timeout.Infinite);
        }

        public static HttpListener Start(string prefix)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    try { Answer(listener.GetContext()); } catch (Exception) { }
                }
            }) { IsBackground = true }.Start();
            return listener;
        }

        static void Answer(HttpListenerContext context)
        {
            XmlDocument call = new XmlDocument();
            call.Load(context.Request.InputStream);
            string reply;
            switch (call.SelectSingleNode("/methodCall/methodName").InnerText)
            {
                case "ProcessUserInfo":
                    reply = "<params><param><value><struct>" + Member("newKey", "<string></string>") + Member("errorMsg", "<string>Registration refused</string>") + Member("errorCode", "<int>1</int>") + "</struct></value></param></params>";
                    break;
                case "SnIsActive":
                    reply = "<params><param><value><int>0</int></value></param></params>";
                    break;
                default:
                    reply = "<fault><value><struct>" + Member("faultCode", "<int>1</int>") + Member("faultString", "<string>Refused</string>") + "</struct></value></fault>";
                    break;
            }
            byte[] data = Encoding.UTF8.GetBytes("<?xml version=\"1.0\"?><methodResponse>" + reply + "</methodResponse>");
            context.Response.ContentType = "text/xml";
            context.Response.OutputStream.Write(data, 0, data.Length);
            context.Response.Close();
        }

        static string Member(string name, string value) { return "<member><name>" + name + "</name><value>" + value + "</value></member>"; }
    }
}
