// Stand-in for the wcl Bluetooth Framework (wclBluetooth, wclCommunication), which no registry serves.
// The LE radio is a line protocol to a BLE device stand-in on this machine at WCL_BLE_STANDIN
// (host:port); without it there is no radio. Commands go out as text lines and get one answer line
// ("OK ...", or "ERR <code>"): SCAN (then "ADV <address hex> <company id> <data hex>" lines follow),
// CONNECT <address hex>, SERVICES, CHARS <service uuid>, SUB <uuid>, WRITE <uuid> <data hex>.
// A connected device pushes "NOTIFY <uuid> <data hex>" lines at any time.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;

namespace wclCommunication
{
    public static class wclErrors
    {
        public const int WCL_E_SUCCESS = 0;
        public const int WCL_E_BLUETOOTH_LE_RADIO_NOT_AVAILABLE = 0x00051001;
        public const int WCL_E_CONNECTION_CLOSED = 0x00051003;
        public const int WCL_E_BLUETOOTH_LE_DEVICE_NOT_FOUND = 0x0005105C;
    }
}

namespace wclBluetooth
{
    using wclCommunication;

    public enum wclBluetoothLeScanningMode { smPassive, smActive }
    public enum wclGattOperationFlag { goNone, goReadFromDevice, goReadFromCache }
    public enum wclGattProtectionLevel { plNone, plAuthentication, plEncryption, plEncryptionAndAuthentication }
    public enum wclGattSubscribeKind { skNotification, skIndication }
    public enum wclGattWriteKind { wkWithResponse, wkCommand }

    public delegate void wclManufacturerRawFrameEvent(object Sender, long Address, long Timestamp, sbyte Rssi, ushort CompanyId, byte[] Data);
    public delegate void wclClientConnectionConnectEvent(object Sender, int Error);
    public delegate void wclClientConnectionDisconnectEvent(object Sender, int Reason);
    public delegate void wclGattCharacteristicChangedEvent(object Sender, ushort Handle, byte[] Value);

    public struct wclGattUuid { public Guid LongUuid; }
    public struct wclGattService { public wclGattUuid Uuid; public ushort Handle; }
    public struct wclGattCharacteristic { public wclGattUuid Uuid; public ushort ServiceHandle; public ushort Handle; }

    /// <summary>One line connection to the BLE device stand-in.</summary>
    internal class StandInLink
    {
        TcpClient Client;
        StreamWriter Writer;
        readonly BlockingCollection<string> Answers = new BlockingCollection<string>();
        public Action<string> OnPushed;
        public Action OnClosed;

        public static string Endpoint { get { return Environment.GetEnvironmentVariable("WCL_BLE_STANDIN"); } }

        public int Open()
        {
            try
            {
                string[] hp = Endpoint.Split(':');
                Client = new TcpClient(hp[0], int.Parse(hp[1]));
                Writer = new StreamWriter(Client.GetStream()) { AutoFlush = true, NewLine = "\n" };
                StreamReader reader = new StreamReader(Client.GetStream());
                new Thread(() => {
                    try { string line; while ((line = reader.ReadLine()) != null) if (line.StartsWith("OK") || line.StartsWith("ERR")) Answers.Add(line); else if (OnPushed != null) OnPushed(line); }
                    catch (Exception) { }
                    if (OnClosed != null) OnClosed();
                }) { IsBackground = true }.Start();
                return wclErrors.WCL_E_SUCCESS;
            }
            catch (Exception) { return wclErrors.WCL_E_BLUETOOTH_LE_RADIO_NOT_AVAILABLE; }
        }

        /// <summary>Sends one command and returns its answer's words after OK, or the error code.</summary>
        public int Ask(string command, out string[] words)
        {
            words = new string[0];
            string answer;
            try { Writer.WriteLine(command); } catch (Exception) { return wclErrors.WCL_E_CONNECTION_CLOSED; }
            if (!Answers.TryTake(out answer, 10000)) return wclErrors.WCL_E_CONNECTION_CLOSED;
            string[] parts = answer.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts[0] == "ERR") return Convert.ToInt32(parts[1], 16);
            words = parts.Skip(1).ToArray();
            return wclErrors.WCL_E_SUCCESS;
        }

        public void Close() { if (Client != null) Client.Close(); Client = null; }

        public static byte[] FromHex(string hex) { return Enumerable.Range(0, hex.Length / 2).Select(i => Convert.ToByte(hex.Substring(i * 2, 2), 16)).ToArray(); }
        public static string ToHex(byte[] data) { return BitConverter.ToString(data).Replace("-", ""); }
    }

    public class wclBluetoothManager
    {
        /// <summary>
        /// Open and Close do nothing and always succeed here, and GetLeRadio works without Open;
        /// the framework's manager must be opened before it hands out a radio.
        /// </summary>
        public int Open(bool Async) { return wclErrors.WCL_E_SUCCESS; }
        public int Close() { return wclErrors.WCL_E_SUCCESS; }

        public int GetLeRadio(out wclBluetoothRadio Radio)
        {
            Radio = string.IsNullOrEmpty(StandInLink.Endpoint) ? null : new wclBluetoothRadio();
            return Radio == null ? wclErrors.WCL_E_BLUETOOTH_LE_RADIO_NOT_AVAILABLE : wclErrors.WCL_E_SUCCESS;
        }
    }

    public class wclBluetoothRadio
    {
        public bool LeSupported { get { return true; } }
        /// <summary>
        /// TurnOn always succeeds without acting, and both version queries return a fixed 9.0,
        /// whereas the framework reads these values from the radio itself.
        /// </summary>
        public int TurnOn() { return wclErrors.WCL_E_SUCCESS; }
        public int GetHciVersion(out byte Major, out ushort Minor) { Major = 9; Minor = 0; return wclErrors.WCL_E_SUCCESS; }
        public int GetLmpVersion(out byte Major, out ushort Minor) { Major = 9; Minor = 0; return wclErrors.WCL_E_SUCCESS; }
    }

    public class wclBluetoothLeBeaconWatcher
    {
        public event wclManufacturerRawFrameEvent OnManufacturerRawFrame;
        readonly StandInLink Link = new StandInLink();

        /// <summary>
        /// Scanning mode, interval and window are ignored in this stub; only the radio being
        /// non-null and the SCAN answer decide the result.
        /// </summary>
        public int Start(wclBluetoothRadio Radio, wclBluetoothLeScanningMode Mode, ushort ScanInterval, ushort ScanWindow)
        {
            if (Radio == null) return wclErrors.WCL_E_BLUETOOTH_LE_RADIO_NOT_AVAILABLE;
            Link.OnPushed = line => {
                string[] w = line.Split(' ');
                if (w[0] == "ADV" && OnManufacturerRawFrame != null)
                    OnManufacturerRawFrame(this, Convert.ToInt64(w[1], 16), DateTime.Now.Ticks, -60, Convert.ToUInt16(w[2], 16), StandInLink.FromHex(w[3]));
            };
            int result = Link.Open();
            string[] words;
            return result != wclErrors.WCL_E_SUCCESS ? result : Link.Ask("SCAN", out words);
        }

        public int Stop() { Link.Close(); return wclErrors.WCL_E_SUCCESS; }
    }

    public class wclGattClient
    {
        public event wclClientConnectionConnectEvent OnConnect;
        public event wclClientConnectionDisconnectEvent OnDisconnect;
        public event wclGattCharacteristicChangedEvent OnCharacteristicChanged;
        public long Address { get; set; }
        public bool ConnectOnRead { get; set; }
        public bool ForceNotifications { get; set; }
        StandInLink Link;
        readonly System.Collections.Generic.List<Guid> Handles = new System.Collections.Generic.List<Guid>();

        ushort HandleOf(Guid uuid) { lock (Handles) { if (!Handles.Contains(uuid)) Handles.Add(uuid); return (ushort)(Handles.IndexOf(uuid) + 1); } }

        public int Connect(wclBluetoothRadio Radio)
        {
            if (Radio == null) return wclErrors.WCL_E_BLUETOOTH_LE_RADIO_NOT_AVAILABLE;
            StandInLink link = new StandInLink();
            link.OnPushed = line => {
                string[] w = line.Split(' ');
                if (w[0] == "NOTIFY" && OnCharacteristicChanged != null) OnCharacteristicChanged(this, HandleOf(new Guid(w[1])), StandInLink.FromHex(w[2]));
            };
            link.OnClosed = () => { if (Link == link) { Link = null; if (OnDisconnect != null) OnDisconnect(this, wclErrors.WCL_E_CONNECTION_CLOSED); } };
            int result = link.Open();
            string[] words;
            if (result == wclErrors.WCL_E_SUCCESS) result = link.Ask("CONNECT " + Address.ToString("X12"), out words);
            if (result != wclErrors.WCL_E_SUCCESS) { link.Close(); return result; }
            Link = link;
            // The real framework reports the connection from its own thread.
            ThreadPool.QueueUserWorkItem(_ => { if (OnConnect != null) OnConnect(this, wclErrors.WCL_E_SUCCESS); });
            return wclErrors.WCL_E_SUCCESS;
        }

        public int Disconnect()
        {
            StandInLink link = Link;
            Link = null;
            if (link != null) { link.Close(); if (OnDisconnect != null) OnDisconnect(this, wclErrors.WCL_E_SUCCESS); }
            return wclErrors.WCL_E_SUCCESS;
        }

        int Ask(string command, out string[] words)
        {
            words = new string[0];
            StandInLink link = Link;
            return link == null ? wclErrors.WCL_E_CONNECTION_CLOSED : link.Ask(command, out words);
        }

        /// <summary>
        /// The size is always 20, whatever the connection, whereas the framework reports the size
        /// negotiated with the connected device.
        /// </summary>
        public int GetMaxPduSize(out ushort Size) { Size = 20; return Link == null ? wclErrors.WCL_E_CONNECTION_CLOSED : wclErrors.WCL_E_SUCCESS; }

        public int ReadServices(wclGattOperationFlag Flag, out wclGattService[] Services)
        {
            string[] words;
            int result = Ask("SERVICES", out words);
            Services = result != wclErrors.WCL_E_SUCCESS ? null : words.Select(u => new wclGattService { Uuid = new wclGattUuid { LongUuid = new Guid(u) }, Handle = HandleOf(new Guid(u)) }).ToArray();
            return result;
        }

        public int ReadCharacteristics(wclGattService Service, wclGattOperationFlag Flag, out wclGattCharacteristic[] Characteristics)
        {
            string[] words;
            int result = Ask("CHARS " + Service.Uuid.LongUuid, out words);
            Characteristics = result != wclErrors.WCL_E_SUCCESS ? null : words.Select(u => new wclGattCharacteristic { Uuid = new wclGattUuid { LongUuid = new Guid(u) }, ServiceHandle = Service.Handle, Handle = HandleOf(new Guid(u)) }).ToArray();
            return result;
        }

        /// <summary>
        /// The operation flag, protection level and subscribe kind are ignored here, so
        /// notifications and indications are requested the same way.
        /// </summary>
        public int SubscribeForNotifications(wclGattCharacteristic Characteristic, wclGattOperationFlag Flag, wclGattProtectionLevel Protection, wclGattSubscribeKind Kind)
        {
            string[] words;
            return Ask("SUB " + Characteristic.Uuid.LongUuid, out words);
        }

        /// <summary>
        /// Protection level and write kind are ignored here, so every write waits for the device's
        /// answer line, even though in the framework wkCommand writes without a response.
        /// </summary>
        public int WriteCharacteristicValue(wclGattCharacteristic Characteristic, byte[] Value, wclGattProtectionLevel Protection, wclGattWriteKind Kind)
        {
            string[] words;
            return Ask("WRITE " + Characteristic.Uuid.LongUuid + " " + StandInLink.ToHex(Value), out words);
        }
    }
}
