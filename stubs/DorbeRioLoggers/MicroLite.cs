// Stand-in for a MicroLite II temperature/humidity logger on USB HID (VID 0x10C4, PID 0xEA62), which
// this machine lacks. It waits where the UsbLibrary stand-in looks for plugged HID devices
// (USBHID_STANDIN lists host:port), sends its VID and PID on connect, and answers the EC8xx opcodes
// the program sends a MicroLite as the MicroAir stand-in answers them (status and status2, setup
// written and read back, run/stop, serial number, calibration, downloads of the samples it records
// from Room), without the MicroAir's Wi-Fi commands, carried in 65-byte HID reports: report id 0,
// then the 64 bytes.
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace DorbeRioLoggers
{
    public class MicroLite : MicroAir
    {
        /// <summary>MicroLite II T/RH.</summary>
        public new const byte DeviceType = 3;
        readonly TcpListener Listener;
        TcpClient Client;
        bool Disposed;

        public string Endpoint { get { return "127.0.0.1:" + ((IPEndPoint)Listener.LocalEndpoint).Port; } }
        protected override byte Type { get { return DeviceType; } }

        public MicroLite(string serialNumber, int port = 0) : base(serialNumber)
        {
            Listener = new TcpListener(IPAddress.Loopback, port);
            Listener.Start();
            new Thread(Serve) { IsBackground = true, Name = "MicroLite " + serialNumber }.Start();
        }

        void Serve()
        {
            while (!Disposed)
            {
                try
                {
                    TcpClient client = Listener.AcceptTcpClient();
                    NetworkStream s = client.GetStream();
                    s.Write(new byte[] { 0x10, 0xC4, 0xEA, 0x62 }, 0, 4);
                    lock (Lock) Client = client;
                    while (true)
                    {
                        byte[] len = PicoLite.Read(s, 2), report = PicoLite.Read(s, len[0] << 8 | len[1]);
                        lock (Lock) Answer(report.Skip(1).ToArray());
                    }
                }
                catch (Exception) { lock (Lock) Client = null; }
            }
        }

        /// <summary>The Wi-Fi commands (0x45) are the MicroAir's own: a MicroLite sends none of them.</summary>
        protected override void Reply(params byte[] data)
        {
            if (Client == null || data[0] == 0x45) return;
            byte[] report = new byte[65];
            Array.Copy(data, 0, report, 1, Math.Min(64, data.Length));
            NetworkStream s = Client.GetStream();
            s.Write(new byte[] { 0, 65 }, 0, 2);
            s.Write(report, 0, 65);
        }

        public override void Dispose()
        {
            Disposed = true;
            Listener.Stop();
            lock (Lock) if (Client != null) Client.Close();
        }
    }
}
