// Starts stand-in loggers on their own, for running the program by hand:
//   mono DorbeRioLoggers.exe picolite <serial> [port]      -> then USBHID_STANDIN=127.0.0.1:<port>
//   mono DorbeRioLoggers.exe microlite <serial> [port]     -> the same
//   mono DorbeRioLoggers.exe microair <serial> <host:port>  (the program's WiFiServer)
//   mono DorbeRioLoggers.exe bt06 <serial> <address hex> [port] -> then WCL_BLE_STANDIN=127.0.0.1:<port>
// Several loggers can be given one after another; each records from the moment it starts.
using System;
using System.Collections.Generic;
using System.Threading;

namespace DorbeRioLoggers
{
    static class Program
    {
        static void Main(string[] args)
        {
            List<IDisposable> loggers = new List<IDisposable>();
            for (int i = 0; i < args.Length; i++)
                switch (args[i])
                {
                    case "picolite":
                        PicoLite pico = new PicoLite(args[++i], i + 1 < args.Length && char.IsDigit(args[i + 1][0]) ? int.Parse(args[++i]) : 0);
                        pico.RunSince(DateTime.Now);
                        Console.WriteLine("PicoLite " + pico.SerialNumber + " at " + pico.Endpoint);
                        loggers.Add(pico);
                        break;
                    case "microlite":
                        MicroLite lite = new MicroLite(args[++i], i + 1 < args.Length && char.IsDigit(args[i + 1][0]) ? int.Parse(args[++i]) : 0);
                        lite.RunSince(DateTime.Now);
                        Console.WriteLine("MicroLite " + lite.SerialNumber + " at " + lite.Endpoint);
                        loggers.Add(lite);
                        break;
                    case "microair":
                        MicroAir air = new MicroAir(args[++i], args[++i]);
                        air.RunSince(DateTime.Now);
                        Console.WriteLine("MicroAir " + air.SerialNumber + " connecting to " + args[i]);
                        loggers.Add(air);
                        break;
                    case "bt06":
                        BT06 bt = new BT06(args[++i], Convert.ToInt64(args[++i], 16), i + 1 < args.Length && char.IsDigit(args[i + 1][0]) ? int.Parse(args[++i]) : 0);
                        Console.WriteLine("BT06 " + bt.SerialNumber + " at " + bt.Endpoint);
                        loggers.Add(bt);
                        break;
                }
            if (loggers.Count == 0) { Console.WriteLine("usage: picolite <sn> [port] | microlite <sn> [port] | microair <sn> <host:port> | bt06 <sn> <address> [port]"); return; }
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
