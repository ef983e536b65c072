// Stand-in for a MicroAir temperature/humidity logger on Wi-Fi, which this machine lacks. Like the
// logger it connects as a TCP client to the program's WiFiServer (host:port given to it), greets
// with 0x45 0x15 and its serial number, and answers the EC8xx/MicroAir opcodes: status and status2,
// setup written and read back, run/stop, serial number, calibration, Wi-Fi parameters, snapshots,
// downloads of the samples it records (taken from Room) and firmware packets. The server frames what
// it sends as BC 9E <length> <report without its id>; the logger sends 64-byte reports.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace DorbeRioLoggers
{
    public class MicroAir : IDisposable
    {
        const int SamplesPerPacket = 14;
        public const byte DeviceType = 12;
        readonly string Host;
        readonly int Port;
        protected readonly object Lock = new object();
        TcpClient Client;
        bool Disposed;

        public string SerialNumber, Comment = "", Network = "", ServerAddress = "0.0.0.0";
        public int ServerPort;
        public byte FirmwareMajor = 1, FirmwareMinor = 20;
        public bool Connected { get { return Client != null; } }
        byte Setup1, Setup2 = 0x0B, External, Lcd, Utc, Setup2b;
        /// <summary>Seconds between samples (a setup sets it; the logger takes 1 and up).</summary>
        public ushort Interval = 60;
        ushort AlarmDelay;
        byte[] Alarms = new byte[24], Calibration = { 3, 0xE8, 0, 0, 3, 0xE8, 0, 0, 3, 0xE8, 0, 0 }, Password = new byte[0];
        DateTime? RunStart, RunEnd;
        int Packet;

        /// <summary>A logger of the same protocol on another link, which that link's subclass serves.</summary>
        protected MicroAir(string serialNumber) { SerialNumber = serialNumber; }

        public MicroAir(string serialNumber, string server)
        {
            SerialNumber = serialNumber;
            string[] hp = server.Split(':');
            Host = hp[0]; Port = int.Parse(hp[1]);
            new Thread(Serve) { IsBackground = true, Name = "MicroAir " + serialNumber }.Start();
        }

        public bool Running { get { lock (Lock) return RunStart != null && RunEnd == null; } }

        /// <summary>Starts recording as if the logger had been running since the given time.</summary>
        public void RunSince(DateTime start) { lock (Lock) { RunStart = start; RunEnd = null; } }

        /// <summary>Connects (again after each drop, as the logger does) and answers what the server sends.</summary>
        void Serve()
        {
            while (!Disposed)
            {
                try
                {
                    TcpClient client = new TcpClient(Host, Port);
                    NetworkStream s = client.GetStream();
                    lock (Lock)
                    {
                        Client = client;
                        byte[] hello = new byte[11];
                        hello[0] = 0x45; hello[1] = 0x15;
                        Encoding.ASCII.GetBytes(SerialNumber.PadLeft(8, '0')).CopyTo(hello, 3);
                        Reply(hello);
                    }
                    while (true)
                    {
                        if (s.ReadByte() != 0xBC || s.ReadByte() != 0x9E) continue;
                        byte[] p = PicoLite.Read(s, PicoLite.Read(s, 1)[0] + 1);
                        lock (Lock) Answer(p);
                    }
                }
                catch (Exception) { lock (Lock) Client = null; }
                if (!Disposed) Thread.Sleep(1000);
            }
        }

        protected virtual void Reply(params byte[] data)
        {
            if (Client == null) return;
            byte[] report = new byte[64];
            Array.Copy(data, report, Math.Min(64, data.Length));
            Client.GetStream().Write(report, 0, 64);
        }

        protected void Answer(byte[] p)
        {
            byte op = p[0];
            if (op != 0x31 && op != 0x45) Reply(0x28, op);
            switch (op)
            {
                case 0x12: Reply(Status()); Reply(Status2()); break;
                case 0x11: Setup(p); break;
                case 0x13: RunStart = DateTime.Now; RunEnd = null; break;
                case 0x14: if (Running) RunEnd = DateTime.Now; break;
                case 0x16: SerialNumber = Encoding.ASCII.GetString(p, 1, 8).TrimEnd('\0', ' '); break;
                case 0x15: Download(p[1]); break;
                case 0x17: Array.Copy(p, 1, Calibration, 0, 12); break;
                case 0x18: Reply(new byte[] { 0x22 }.Concat(Calibration).ToArray()); break;
                case 0xEE: RunStart = RunEnd = null; break;
                case 0x31: Reply(new byte[] { 0x32 }.Concat(p.Skip(1).Take(34)).ToArray()); break;
                case 0x33: if (Client != null) Client.Close(); break;
                case 0x45: Command(p); break;
            }
        }

        void Command(byte[] p)
        {
            byte command = p[1];
            Reply(0x28, 0x45, command);
            switch (command)
            {
                case 0x01:
                    ServerAddress = string.Join(".", p.Skip(3).Take(4));
                    ServerPort = p[7] | p[8] << 8;
                    int end = Array.IndexOf(p, (byte)0, 9);
                    Network = Encoding.ASCII.GetString(p, 9, end - 9);
                    Password = p.Skip(end + 2).Take(p[end + 1]).ToArray();
                    break;
                case 0x03:
                    List<byte> r = new List<byte> { 0x45, 0x03, 2 };
                    r.AddRange(ServerAddress.Split('.').Select(byte.Parse));
                    r.Add((byte)ServerPort); r.Add((byte)(ServerPort >> 8));
                    r.AddRange(Encoding.ASCII.GetBytes(Network)); r.Add(0); r.Add(0);
                    Reply(r.ToArray());
                    break;
                case 0x12:
                    DateTime now = DateTime.Now;
                    Reply(new byte[] { 0x46 }.Concat(Time(now, true)).Concat(Reading(now)).Concat(new byte[2]).ToArray());
                    break;
                case 0x16: Download(0); break;
            }
        }

        void Setup(byte[] p)
        {
            Setup1 = p[1]; Setup2 = p[2]; External = p[7]; Lcd = p[8];
            Interval = Math.Max((ushort)1, BitConverter.ToUInt16(p, 9));
            Array.Copy(p, 11, Alarms, 0, 24);
            Utc = p[35]; AlarmDelay = (ushort)(p[36] << 8 | p[37]); Setup2b = p[38];
            Comment = Encoding.ASCII.GetString(p, 48, 16).TrimEnd('\0', ' ');
            RunEnd = null;
            RunStart = (Setup1 & 1) != 0 && (Setup1 & 4) == 0 ? DateTime.Now : (DateTime?)null;
        }

        byte[] Status()
        {
            byte[] b = new byte[54];
            b[0] = 0x21; b[1] = (byte)(Setup1 & 0xFE | (Running ? 1 : 0)); b[2] = (byte)(Setup2 & 0x7F);
            Time(RunStart ?? DateTime.Now, true).CopyTo(b, 3);
            b[7] = External; b[8] = Lcd;
            BitConverter.GetBytes(Interval).CopyTo(b, 9);
            Alarms.CopyTo(b, 11);
            b[35] = Utc; b[36] = (byte)(AlarmDelay >> 8); b[37] = (byte)AlarmDelay;
            b[38] = Type; b[39] = FirmwareMajor; b[40] = FirmwareMinor; b[41] = 1; b[42] = 100;
            b[47] = Setup2b; b[48] = 1;
            return b;
        }

        byte[] Status2()
        {
            byte[] b = new byte[64];
            b[0] = 0x27;
            Encoding.ASCII.GetBytes(SerialNumber.PadLeft(8, '0')).CopyTo(b, 1);
            byte[] comment = Encoding.ASCII.GetBytes(Comment);
            Array.Copy(comment, 0, b, 9, Math.Min(16, comment.Length));
            return b;
        }

        int Samples { get { return RunStart == null ? 0 : (int)(((RunEnd ?? DateTime.Now) - RunStart.Value).TotalSeconds / Interval) + 1; } }
        int Packets { get { return (Samples + SamplesPerPacket - 1) / SamplesPerPacket; } }

        /// <summary>Command 1 (anew) or 3 gives the packet count; 0 (next) the next packet, or the end.</summary>
        void Download(byte command)
        {
            if (command == 1 || command == 3) { Packet = 0; Reply(0x23, 0, (byte)(Packets >> 8), (byte)Packets); return; }
            if (command != 0) return;
            if (Packet >= Packets) { Reply(0x23, 15); return; }
            int first = Packet++ * SamplesPerPacket, count = Math.Min(SamplesPerPacket, Samples - first);
            DateTime t = RunStart.Value.AddSeconds(first * Interval);
            List<byte> b = new List<byte> { 0x24 };
            b.AddRange(Time(t, false));
            b.Add((byte)count);
            for (int i = 0; i < count; i++) b.AddRange(Reading(t.AddSeconds(i * Interval)));
            b.AddRange(Enumerable.Repeat((byte)0xFF, 64 - b.Count));
            Reply(b.ToArray());
            if (Packet < Packets) Reply(0x45, 0x16);
        }

        /// <summary>Temperature (0.01 degree from -40) and humidity (0.1 %), each high byte first.</summary>
        static byte[] Reading(DateTime t)
        {
            int temperature = (int)Math.Round((Room.Temperature(t) + 40) * 100), humidity = (int)Math.Round(Room.Humidity(t) * 10);
            return new[] { (byte)(temperature >> 8), (byte)temperature, (byte)(humidity >> 8), (byte)humidity };
        }

        /// <summary>The 4-byte EC8xx clock; in data packets the year bits are left clear (they carry flags there).</summary>
        static byte[] Time(DateTime t, bool withYear)
        {
            int year = withYear ? t.Year % 100 : 0;
            return new[] { (byte)(year << 2 | t.Month >> 2), (byte)((t.Month & 3) << 6 | t.Day << 1 | t.Hour >> 4), (byte)((t.Hour & 15) << 4 | t.Minute >> 2), (byte)((t.Minute & 3) << 6 | t.Second) };
        }

        protected virtual byte Type { get { return DeviceType; } }

        public virtual void Dispose()
        {
            Disposed = true;
            lock (Lock) if (Client != null) Client.Close();
        }
    }
}
