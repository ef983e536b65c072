// Stand-in for a PicoLite temperature logger on USB HID (VID 0x1F0C, PID 0x2000), which this machine
// lacks. It waits where the UsbLibrary stand-in looks for plugged HID devices (USBHID_STANDIN lists
// host:port), sends its VID and PID on connect and then answers every 65-byte report as the logger:
// status, setup written and read back, run/stop, serial number, downloads of the samples it records
// (one byte per sample, taken from Room) and of its head-button time stamps, debug mode, hardware
// test, firmware packets (an image's first two bytes taken as its version) and reset. Every command
// is acknowledged with 0x28 <opcode>.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace DorbeRioLoggers
{
    public class PicoLite : IDisposable
    {
        const int ReportSize = 65, SamplesPerPacket = 61, StampsPerPacket = 10, Memory = 16384;
        public const byte DeviceType = 15;
        readonly TcpListener Listener;
        readonly object Lock = new object();
        TcpClient Client;
        bool Disposed;

        public string SerialNumber, Comment = "";
        public byte FirmwareMajor = 1, FirmwareMinor = 0, Battery = 100;
        public bool HardwareOk = true;
        byte Flags, Led, Utc, AlarmHigh = 160, AlarmLow, Debug;
        ushort Interval = 1, AlarmDelay, Gain = 1000;
        short Offset;
        DateTime? TimerStart;
        TimeSpan ClockOffset;
        DateTime? RunStart, RunEnd;
        readonly List<KeyValuePair<DateTime, byte>> Stamps = new List<KeyValuePair<DateTime, byte>>();
        byte FirmwareChecksum;
        readonly byte[] FirmwareFlash = new byte[0x10000 + 32];

        public string Endpoint { get { return "127.0.0.1:" + ((IPEndPoint)Listener.LocalEndpoint).Port; } }
        public bool Running { get { lock (Lock) return RunStart != null && RunEnd == null && Now >= RunStart; } }
        public TimeSpan SampleInterval { get { return TimeSpan.FromSeconds(Interval * (Debug == 1 ? 1 : 60)); } }
        DateTime Now { get { return DateTime.Now + ClockOffset; } }

        public PicoLite(string serialNumber, int port = 0)
        {
            SerialNumber = serialNumber;
            Listener = new TcpListener(IPAddress.Loopback, port);
            Listener.Start();
            new Thread(Serve) { IsBackground = true, Name = "PicoLite " + serialNumber }.Start();
        }

        /// <summary>Starts recording as if the logger had been running since the given time.</summary>
        public void RunSince(DateTime start) { lock (Lock) { RunStart = start; RunEnd = null; Stamps.Clear(); } }

        /// <summary>The head button: a running logger records a time stamp of its current reading.</summary>
        public void PressButton()
        {
            lock (Lock)
            {
                DateTime now = Now;
                if (RunStart == null && (Flags & 4) != 0) RunStart = now;
                if (!Running) return;
                Stamps.Add(new KeyValuePair<DateTime, byte>(now, Room.PicoLiteReading(now)));
                Reply(0x30, Stamp(Stamps.Last()));
            }
        }

        void Serve()
        {
            while (!Disposed)
            {
                try
                {
                    TcpClient client = Listener.AcceptTcpClient();
                    NetworkStream s = client.GetStream();
                    s.Write(new byte[] { 0x1F, 0x0C, 0x20, 0x00 }, 0, 4);
                    lock (Lock) Client = client;
                    while (true)
                    {
                        byte[] len = Read(s, 2), report = Read(s, len[0] << 8 | len[1]);
                        lock (Lock) Answer(report);
                    }
                }
                catch (Exception) { lock (Lock) Client = null; }
            }
        }

        internal static byte[] Read(NetworkStream s, int count)
        {
            byte[] buffer = new byte[count];
            for (int read = 0, n; read < count; read += n)
                if ((n = s.Read(buffer, read, count - read)) == 0) throw new System.IO.EndOfStreamException();
            return buffer;
        }

        void Reply(byte opCode, params byte[] body)
        {
            if (Client == null) return;
            byte[] report = new byte[ReportSize];
            report[1] = opCode;
            Array.Copy(body, 0, report, 2, Math.Min(body.Length, ReportSize - 2));
            NetworkStream s = Client.GetStream();
            s.Write(new byte[] { 0, ReportSize }, 0, 2);
            s.Write(report, 0, ReportSize);
        }

        void Answer(byte[] r)
        {
            byte op = r[1];
            if (op != 0x31) Reply(0x28, op);
            switch (op)
            {
                case 0x12: Reply(0x21, Status()); break;
                case 0x11: Setup(r); break;
                case 0x13: RunSince(Now); break;
                case 0x14: if (Running) RunEnd = Now; break;
                case 0x16: SerialNumber = Encoding.ASCII.GetString(r, 2, 8).TrimEnd('\0', ' '); break;
                case 0x15: Download(r[2], false); break;
                case 0x18: Download(r[2], true); break;
                case 0x09: Reset(); break;
                case 0x42: Reply(0x41, (byte)(HardwareOk ? 1 : 0)); break;
                case 0x90: Debug = r[2]; break;
                case 0x91: Reply(0x91, Debug); break;
                case 0x50: PressButton(); break;
                case 0xEE: RunStart = RunEnd = null; Stamps.Clear(); break;
                // A firmware segment (its address, then 32 bytes) is written at its address and echoed; a finish with the
                // segments' checksum restarts the logger on the image, whose first two bytes (at address 0) are its version.
                case 0x31: FirmwareChecksum ^= r[64]; Array.Copy(r, 4, FirmwareFlash, r[2] << 8 | r[3], 32); Reply(0x32, r.Skip(2).Take(34).ToArray()); break;
                case 0x33: if (r[3] == 2 && r[2] == FirmwareChecksum) { FirmwareMajor = FirmwareFlash[0]; FirmwareMinor = FirmwareFlash[1]; Reset(); } FirmwareChecksum = 0; break;
            }
        }

        /// <summary>The logger restarts: its link drops and the port sees it come back on the next scan.</summary>
        void Reset()
        {
            RunEnd = RunEnd ?? (RunStart != null ? Now : (DateTime?)null);
            if (Client != null) Client.Close();
            Client = null;
        }

        void Setup(byte[] r)
        {
            Flags = r[2];
            ClockOffset = TimeSpan.FromSeconds(Math.Round((Bcd(r, 3) - DateTime.Now).TotalSeconds));
            Led = r[9]; Utc = r[10];
            Interval = Math.Max((ushort)1, BitConverter.ToUInt16(r, 11));
            AlarmHigh = r[13]; AlarmLow = r[14];
            TimerStart = r[19] == 1 ? Now.AddSeconds(BitConverter.ToInt32(r, 15)) : (DateTime?)null;
            AlarmDelay = (ushort)(r[20] << 8 | r[21]);
            Gain = (ushort)(r[25] << 8 | r[26]);
            Offset = (short)(r[27] << 8 | r[28]);
            Comment = Encoding.ASCII.GetString(r, 49, 15).TrimEnd('\0', ' ');
            RunStart = RunEnd = null;
            Stamps.Clear();
            if (TimerStart != null) RunStart = TimerStart;
            else if ((Flags & 1) != 0 && (Flags & 4) == 0) RunStart = Now;
        }

        byte[] Status()
        {
            byte[] b = new byte[63];
            b[0] = (byte)((Flags & 0x1E) | (Running ? 1 : 0));
            Bcd(Now).CopyTo(b, 1);
            b[7] = Led; b[8] = Utc;
            BitConverter.GetBytes(Interval).CopyTo(b, 9);
            b[11] = AlarmHigh; b[12] = AlarmLow;
            int vRef = 1000, vBat = 4 + (int)Math.Round(vRef * (Battery + 252.94) / 1522.26);
            b[16] = (byte)(vRef >> 8); b[17] = (byte)vRef; b[18] = (byte)(vBat >> 8); b[19] = (byte)vBat;
            if (TimerStart > Now) { BitConverter.GetBytes((int)(TimerStart.Value - Now).TotalSeconds).CopyTo(b, 21); b[25] = 1; }
            b[26] = (byte)(AlarmDelay >> 8); b[27] = (byte)AlarmDelay;
            b[31] = DeviceType; b[32] = FirmwareMajor; b[33] = FirmwareMinor; b[34] = 1;
            Encoding.ASCII.GetBytes(SerialNumber.PadLeft(8, '0')).CopyTo(b, 35);
            b[43] = (byte)(Gain >> 8); b[44] = (byte)Gain; b[45] = (byte)(Offset >> 8); b[46] = (byte)Offset;
            byte[] comment = Encoding.ASCII.GetBytes(Comment);
            Array.Copy(comment, 0, b, 47, Math.Min(comment.Length, 15));
            return b;
        }

        /// <summary>Samples recorded so far: one per interval from the run's start to now (or its stop), until the memory is full.</summary>
        int Samples
        {
            get
            {
                if (RunStart == null) return 0;
                DateTime end = RunEnd ?? Now;
                return end < RunStart ? 0 : (int)Math.Min(Memory, (end - RunStart.Value).Ticks / SampleInterval.Ticks + 1);
            }
        }

        int Address, StampAddress;

        /// <summary>Command 3 asks for the download info, 1 for the first packet, 0 for the next one.</summary>
        void Download(byte command, bool stamps)
        {
            int end = stamps ? Stamps.Count * 6 : Samples;
            if (command == 3)
            {
                byte[] info = new byte[12];
                BitConverter.GetBytes((ushort)end).CopyTo(info, 2);
                BitConverter.GetBytes((ushort)Memory).CopyTo(info, 4);
                Bcd(RunStart ?? Now).CopyTo(info, 6);
                Reply((byte)(stamps ? 0x20 : 0x23), info);
                return;
            }
            if (stamps) StampAddress = command == 1 ? 0 : StampAddress + StampsPerPacket * 6;
            else Address = command == 1 ? 0 : Address + SamplesPerPacket;
            int start = stamps ? StampAddress : Address;
            List<byte> body = new List<byte>(BitConverter.GetBytes((ushort)start));
            if (stamps)
                foreach (var stamp in Stamps.Skip(start / 6).Take(StampsPerPacket)) body.AddRange(Stamp(stamp));
            else
                for (int a = start; a < end && a < start + SamplesPerPacket; a++)
                    body.Add(Room.PicoLiteReading(RunStart.Value + TimeSpan.FromTicks(SampleInterval.Ticks * a)));
            body.AddRange(Enumerable.Repeat((byte)0xFF, 63 - body.Count));
            Reply((byte)(stamps ? 0x25 : 0x24), body.ToArray());
        }

        /// <summary>A time stamp entry: the reading, then year digit and month, day, hour, minute, second.</summary>
        static byte[] Stamp(KeyValuePair<DateTime, byte> stamp)
        {
            DateTime t = stamp.Key;
            return new[] { stamp.Value, (byte)(t.Year % 10 << 4 | t.Month), ToBcd(t.Day), ToBcd(t.Hour), ToBcd(t.Minute), ToBcd(t.Second) };
        }

        static byte ToBcd(int v) { return (byte)(v / 10 << 4 | v % 10); }
        static int FromBcd(byte b) { return (b >> 4) * 10 + (b & 15); }
        static byte[] Bcd(DateTime t) { return new[] { ToBcd(t.Year % 100), ToBcd(t.Month), ToBcd(t.Day), ToBcd(t.Hour), ToBcd(t.Minute), ToBcd(t.Second) }; }
        static DateTime Bcd(byte[] r, int i)
        {
            try { return new DateTime(2000 + FromBcd(r[i]), FromBcd(r[i + 1]), FromBcd(r[i + 2]), FromBcd(r[i + 3]), FromBcd(r[i + 4]), FromBcd(r[i + 5])); }
            catch (ArgumentException) { return DateTime.Now; }
        }

        public void Dispose()
        {
            Disposed = true;
            Listener.Stop();
            lock (Lock) if (Client != null) Client.Close();
        }
    }
}
