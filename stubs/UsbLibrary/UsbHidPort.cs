// Stand-in for UsbLibrary, the USB HID component (with the maker's additions for several device
// identifiers), which no registry serves. A "plugged" HID device is a device stand-in listening on a
// TCP port of this machine: USBHID_STANDIN lists them as host:port entries separated by ';'. On
// connect the device sends its VID and PID (2 bytes each, big-endian); after that every HID report
// travels as a 2-byte big-endian length followed by the report bytes, both ways.
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using DataNetBase.Devices;
using SoftwareSpace;

namespace UsbLibrary
{
    public delegate void DataRecievedEventHandler(object sender, USBDataReceivedEventArgs args);
    public delegate void DeviceEventHandler(object sender, DeviceEventArgs e);

    public class USBDataReceivedEventArgs : EventArgs
    {
        public readonly byte[] data;
        public USBDataReceivedEventArgs(byte[] data) { this.data = data; }
    }

    public class DeviceEventArgs : EventArgs
    {
        public string UID;
        public uint VID, PID;
        public DeviceEventArgs(string UID, uint VID, uint PID) { this.UID = UID; this.VID = VID; this.PID = PID; }
    }

    public static class Win32Usb
    {
        public static readonly Guid HIDGuid = new Guid("4d1e55b2-f16f-11cf-88cb-001111000030");
    }

    public class DeviceDescription
    {
        public readonly uint VID, PID;
        public readonly Guid ClassGuid;
        public DeviceDescription(uint VID, uint PID, Guid ClassGuid) { this.VID = VID; this.PID = PID; this.ClassGuid = ClassGuid; }
        public bool Matches(uint VID, uint PID) { return this.VID == VID && this.PID == PID; }
    }

    /// <summary>One opened HID device: reports go out through SendData and come in through DataRecieved.</summary>
    public class SpecifiedDevice
    {
        public event DataRecievedEventHandler DataRecieved;
        public event EventHandler DataSend;
        public readonly string UID;
        public uint VID, PID;
        internal TcpClient Client;
        internal bool Connecting;
        readonly object SendLock = new object();

        internal SpecifiedDevice(string UID) { this.UID = UID; }

        public void SendData(byte[] data)
        {
            lock (SendLock)
            {
                if (Client == null || !Client.Connected) throw new Exception("Device " + UID + " is not connected");
                NetworkStream s = Client.GetStream();
                s.Write(new byte[] { (byte)(data.Length >> 8), (byte)data.Length }, 0, 2);
                s.Write(data, 0, data.Length);
            }
            if (DataSend != null) DataSend(this, EventArgs.Empty);
        }

        internal void OnData(byte[] data) { if (DataRecieved != null) DataRecieved(this, new USBDataReceivedEventArgs(data)); }
    }

    public class UsbHidPort
    {
        public event DeviceEventHandler OnSpecifiedDeviceArrived, OnSpecifiedDeviceRemoved, OnDeviceArrived, OnDeviceRemoved;
        public event DataRecievedEventHandler OnDataRecieved;
        public event EventHandler OnDataSend;

        readonly List<DeviceDescription> Identifiers = new List<DeviceDescription>();
        readonly Dictionary<string, SpecifiedDevice> Devices = new Dictionary<string, SpecifiedDevice>();
        readonly object DevicesLock = new object();

        public void SetDeviceIdentifier(DeviceDescription Description) { Identifiers.Add(Description); }

        /// <summary>Plug notifications come through the stand-in's sockets, not window messages.</summary>
        public void RegisterHandle(IntPtr Handle) { }
        public void UnregisterHandle() { }
        /// <summary>
        /// ParseMessages ignores the window message here, so arrival and removal events come only
        /// from CheckDevicePresent and ReadLoop; the library raises them when WM_DEVICECHANGE
        /// messages for the handle passed to RegisterHandle are fed in.
        /// </summary>
        public void ParseMessages(ref Message m) { }

        /// <summary>The opened device of the given UID; the same object is kept across reconnects.</summary>
        public object AttachDeviceReference(string UID)
        {
            lock (DevicesLock) return Devices.ContainsKey(UID) ? Devices[UID] : null;
        }

        public void CheckDevicePresent(DoneScanDevicesDelegate FinishedScanning, Software[] SoftwareInfo)
        {
            CheckDevicePresent();
            if (FinishedScanning != null)
                foreach (Software software in SoftwareInfo) FinishedScanning(software);
        }

        /// <summary>Connects to every listed endpoint not yet connected and reports the ones whose VID/PID is known.</summary>
        public void CheckDevicePresent()
        {
            string list = Environment.GetEnvironmentVariable("USBHID_STANDIN");
            if (string.IsNullOrEmpty(list)) return;
            foreach (string endpoint in list.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                SpecifiedDevice device;
                lock (DevicesLock)
                {
                    if (Devices.TryGetValue(endpoint, out device) && (device.Client != null || device.Connecting)) continue;
                    if (device == null) Devices[endpoint] = device = new SpecifiedDevice(endpoint);
                    device.Connecting = true;
                }
                try
                {
                    string[] hp = endpoint.Split(':');
                    TcpClient client = new TcpClient(hp[0], int.Parse(hp[1]));
                    byte[] id = ReadExactly(client.GetStream(), 4);
                    device.VID = (uint)(id[0] << 8 | id[1]);
                    device.PID = (uint)(id[2] << 8 | id[3]);
                    device.Client = client;
                }
                catch (Exception) { continue; }
                finally { lock (DevicesLock) device.Connecting = false; }
                new Thread(() => ReadLoop(device)) { IsBackground = true, Name = "HID " + endpoint }.Start();
                DeviceEventArgs e = new DeviceEventArgs(device.UID, device.VID, device.PID);
                if (OnDeviceArrived != null) OnDeviceArrived(this, e);
                if (Identifiers.Exists(d => d.Matches(device.VID, device.PID)) && OnSpecifiedDeviceArrived != null) OnSpecifiedDeviceArrived(this, e);
            }
        }

        void ReadLoop(SpecifiedDevice device)
        {
            try
            {
                NetworkStream s = device.Client.GetStream();
                while (true)
                {
                    byte[] len = ReadExactly(s, 2);
                    byte[] report = ReadExactly(s, len[0] << 8 | len[1]);
                    if (OnDataRecieved != null) OnDataRecieved(device, new USBDataReceivedEventArgs(report));
                    device.OnData(report);
                }
            }
            catch (Exception) { }
            device.Client.Close();
            device.Client = null;
            DeviceEventArgs e = new DeviceEventArgs(device.UID, device.VID, device.PID);
            if (OnSpecifiedDeviceRemoved != null && Identifiers.Exists(d => d.Matches(device.VID, device.PID))) OnSpecifiedDeviceRemoved(this, e);
            if (OnDeviceRemoved != null) OnDeviceRemoved(this, e);
        }

        static byte[] ReadExactly(NetworkStream s, int count)
        {
            byte[] buffer = new byte[count];
            for (int read = 0, n; read < count; read += n)
                if ((n = s.Read(buffer, read, count - read)) == 0) throw new System.IO.EndOfStreamException();
            return buffer;
        }
    }
}
