// Stand-in for a BT06 (BluLite) temperature/humidity logger on Bluetooth LE, which this machine lacks.
// It is the far end of the wcl Bluetooth stand-in's line protocol (WCL_BLE_STANDIN=host:port): after
// SCAN it advertises its battery, temperature and humidity every second; after CONNECT it offers the
// logger's GATT service and characteristics and answers each frame written to 6C400002 (2A <length>
// <opcode> <data> 23) with a notification on 6C400003 (<protocol byte> <opcode> <status 1> <data>):
// serial number, name, device information, storage (interval, unit), alarms, time, run/stop, the
// Boomerang text, calibration, and downloads of the samples it records (taken from Room).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace DorbeRioLoggers
{
    public class BT06 : IDisposable
    {
        public const byte ProtocolByte = 0x2A;
        static readonly Guid Service = new Guid("6C400001-B5A3-F393-E0A9-E50E24DCCA9E"), Write = new Guid("6C400002-B5A3-F393-E0A9-E50E24DCCA9E"), Notify = new Guid("6C400003-B5A3-F393-E0A9-E50E24DCCA9E");
        readonly TcpListener Listener;
        readonly object Lock = new object();
        bool Disposed;

        public readonly long Address;
        public string SerialNumber, Name = "";
        public byte FirmwareMajor = 1, FirmwareMinor = 5;
        ushort Interval = 60;
        bool Fahrenheit;
        byte[] TemperatureAlarm = new byte[12], HumidityAlarm = new byte[12];
        readonly string[] Boomerang = new string[8];
        TimeSpan ClockOffset;
        DateTime? RunStart, RunEnd;

        public string Endpoint { get { return "127.0.0.1:" + ((IPEndPoint)Listener.LocalEndpoint).Port; } }
        public bool Running { get { lock (Lock) return RunStart != null && RunEnd == null; } }
        int Links;
        /// <summary>Whether a central holds a GATT connection (CONNECT answered, its link not yet closed).</summary>
        public bool Connected { get { return Links > 0; } }

        public BT06(string serialNumber, long address, int port = 0)
        {
            SerialNumber = serialNumber;
            Address = address;
            Listener = new TcpListener(IPAddress.Loopback, port);
            Listener.Start();
            new Thread(() => { while (!Disposed) try { TcpClient c = Listener.AcceptTcpClient(); new Thread(() => Serve(c)) { IsBackground = true }.Start(); } catch (Exception) { } }) { IsBackground = true, Name = "BT06 " + serialNumber }.Start();
        }

        /// <summary>Starts recording as if the logger had been running since the given time.</summary>
        public void RunSince(DateTime start) { lock (Lock) { RunStart = start; RunEnd = null; } }

        void Serve(TcpClient client)
        {
            StreamWriter w = new StreamWriter(client.GetStream()) { AutoFlush = true, NewLine = "\n" };
            Action<string> send = line => { lock (w) w.WriteLine(line); };
            bool gatt = false;
            try
            {
                StreamReader r = new StreamReader(client.GetStream());
                string line;
                while ((line = r.ReadLine()) != null)
                {
                    string[] words = line.Split(' ');
                    switch (words[0])
                    {
                        case "SCAN":
                            send("OK");
                            new Thread(() => { try { while (!Disposed && client.Connected) { send("ADV " + Address.ToString("X12") + " 0059 " + Hex(Advertisement())); Thread.Sleep(1000); } } catch (Exception) { } }) { IsBackground = true }.Start();
                            break;
                        case "CONNECT":
                            bool mine = Convert.ToInt64(words[1], 16) == Address;
                            if (mine && !gatt) { gatt = true; Interlocked.Increment(ref Links); }
                            send(mine ? "OK" : "ERR 5105C");
                            break;
                        case "SERVICES": send("OK " + Service); break;
                        case "CHARS": send("OK " + Write + " " + Notify); break;
                        case "SUB": send("OK"); break;
                        case "WRITE":
                            send("OK");
                            byte[] frame = Enumerable.Range(0, words[2].Length / 2).Select(i => Convert.ToByte(words[2].Substring(i * 2, 2), 16)).ToArray();
                            lock (Lock) foreach (byte[] n in Answer(frame)) send("NOTIFY " + Notify + " " + Hex(n));
                            break;
                        default: send("ERR 1"); break;
                    }
                }
            }
            catch (Exception) { }
            if (gatt) Interlocked.Decrement(ref Links);
            client.Close();
        }

        static string Hex(byte[] data) { return BitConverter.ToString(data).Replace("-", ""); }
        DateTime Now { get { return DateTime.UtcNow + ClockOffset; } }

        byte[] Advertisement()
        {
            byte[] a = new byte[19];
            a[11] = 100;
            Sample(DateTime.Now).CopyTo(a, 15);
            return a;
        }

        /// <summary>Temperature in tenths, sign and magnitude, then humidity in tenths, both low byte first.</summary>
        byte[] Sample(DateTime localTime)
        {
            double c = Room.Temperature(localTime), t = Fahrenheit ? c * 9 / 5 + 32 : c;
            int tenths = (int)Math.Round(Math.Abs(t) * 10) | (t < 0 ? 0x8000 : 0), humidity = (int)Math.Round(Room.Humidity(localTime) * 10);
            return new[] { (byte)tenths, (byte)(tenths >> 8), (byte)humidity, (byte)(humidity >> 8) };
        }

        static int Epoch(DateTime utc) { return (int)(utc - new DateTime(1970, 1, 1)).TotalSeconds; }

        DateTime From = DateTime.MinValue, To = DateTime.MaxValue;

        /// <summary>Sample times (UTC) recorded between From and To.</summary>
        List<DateTime> Samples
        {
            get
            {
                List<DateTime> times = new List<DateTime>();
                if (RunStart == null) return times;
                for (DateTime t = RunStart.Value; t <= (RunEnd ?? Now); t = t.AddSeconds(Interval))
                    if (t > From && t <= To) times.Add(t);
                return times;
            }
        }

        IEnumerable<byte[]> Answer(byte[] f)
        {
            int op = f[2] << 8 | f[3];
            byte[] data = f.Skip(4).Take(f.Length - 5).ToArray(), reply = new byte[0];
            switch (op)
            {
                case 0x7241: reply = Enumerable.Range(0, 4).Select(i => Convert.ToByte(SerialNumber.PadLeft(8, '0').Substring(i * 2, 2), 16)).ToArray(); break;
                case 0x52A0: RunStart = Now; RunEnd = null; break;
                case 0x52A1: if (Running) RunEnd = Now; break;
                case 0x52A3: RunStart = RunEnd = null; break;
                case 0x6C00:
                    From = data[0] == 2 ? new DateTime(1970, 1, 1).AddSeconds(BitConverter.ToInt32(data, 3)) : DateTime.MinValue;
                    To = data[0] == 2 ? new DateTime(1970, 1, 1).AddSeconds(BitConverter.ToInt32(data, 7)) : DateTime.MaxValue;
                    List<DateTime> samples = Samples;
                    reply = BitConverter.GetBytes((ushort)samples.Count).Concat(BitConverter.GetBytes(samples.Count > 0 ? Epoch(samples[0]) : 0)).Concat(BitConverter.GetBytes(samples.Count > 0 ? Epoch(samples.Last()) : 0)).ToArray();
                    break;
                case 0x7202: reply = new byte[7]; BitConverter.GetBytes(Interval).CopyTo(reply, 0); reply[6] = (byte)(Fahrenheit ? 1 : 0); break;
                case 0x4302: Interval = Math.Max((ushort)1, BitConverter.ToUInt16(data, 0)); Fahrenheit = data[6] == 1; break;
                case 0x6C04: reply = new byte[] { 1 }; break;
                case 0x6C01: return new[] { Frame(op, reply) }.Concat(Download());
                case 0x7242: reply = new byte[] { 0xB8, 0x0B, FirmwareMajor, FirmwareMinor }; break;
                case 0x4333: Name = Encoding.ASCII.GetString(data.TakeWhile(b => b != 0xFF).ToArray()); break;
                case 0x7233: reply = Encoding.ASCII.GetBytes(Name).Concat(Enumerable.Repeat((byte)0xFF, 15)).Take(15).ToArray(); break;
                case 0x4C01: reply = new byte[] { 0xFF, 0xFF, 1, (byte)(Running ? 16 : 1) }; break;
                case 0x7220: reply = TemperatureAlarm; break;
                case 0x4320: TemperatureAlarm = data.Take(12).ToArray(); break;
                case 0x7223: reply = HumidityAlarm; break;
                case 0x4323: HumidityAlarm = data.Take(12).ToArray(); break;
                case 0x4351: ClockOffset = new DateTime(data[0] + 1980, data[1], data[2], data[3], data[4], data[5]) - DateTime.UtcNow; break;
                case 0x7251: DateTime now = Now; reply = new[] { (byte)(now.Year - 1980), (byte)now.Month, (byte)now.Day, (byte)now.Hour, (byte)now.Minute, (byte)now.Second }; break;
                case 0x7204: reply = Encoding.ASCII.GetBytes(string.Concat(Boomerang).Split('\0')[0] + "\0"); break;
                default: if (op >= 0x4304 && op <= 0x430B) Boomerang[op - 0x4304] = Encoding.ASCII.GetString(data.TakeWhile(b => b != 0).ToArray()) + (data.Contains((byte)0) ? "\0" : ""); break;
            }
            return new[] { Frame(op, reply) };
        }

        static byte[] Frame(int op, byte[] reply) { return new byte[] { ProtocolByte, (byte)(op >> 8), (byte)op, 1 }.Concat(reply).ToArray(); }

        /// <summary>A start frame, the samples four at a time (the first frame with the time of the first sample), then the end frame.</summary>
        IEnumerable<byte[]> Download()
        {
            List<DateTime> samples = Samples;
            yield return new byte[] { 3, 0, 0 };
            for (int i = 0; i < samples.Count; i += 4)
            {
                List<byte> frame = new List<byte> { 0, 0, (byte)(i == 0 ? 1 : 2) };
                if (i == 0) frame.AddRange(BitConverter.GetBytes(Epoch(samples[0])));
                foreach (DateTime t in samples.Skip(i).Take(4)) frame.AddRange(Sample(t.ToLocalTime()));
                frame[0] = (byte)frame.Count;
                yield return frame.ToArray();
            }
            yield return new byte[] { 3, 0, 0xFF };
        }

        public void Dispose()
        {
            Disposed = true;
            Listener.Stop();
        }
    }
}
