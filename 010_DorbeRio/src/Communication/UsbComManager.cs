/*
 * Keeps one open SerialPort per port name and reports each one as a logger whose UID is that name.
 * Connect and Remove open or close a port under a lock on the shared Ports map, then raise
 * AddDevice or RemoveDevice outside that lock. A scan connects every name listed in
 * DORBERIO_COM_PORTS and then raises the finished callback. Each ComDevice turns port reads into
 * DataRecieved events and writes through SendData, and AttachDeviceReference hands that ComDevice
 * to whoever asks for it by UID.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using DataNetBase.Devices;
using DorbeRio.Devices;
using UsbLibrary;

namespace DorbeRio.Communication
{
    /// <summary>
    /// The MicroLite I transport: a USB virtual COM port (Silicon Labs 0xEA60). Ports come from the
    /// host's USB-COM detection (Connect/Remove) and, on a scan, from DORBERIO_COM_PORTS (port names
    /// separated by ';'). Each open port is one logger whose UID is the port name.
    /// </summary>
    public class UsbComManager
    {
        public const uint VID = 0x10C4, PID = 0xEA60;
        public AddDeviceToListDelegate AddDevice;
        public RemoveDeviceFromListDelegate RemoveDevice;
        public DoneScanDevicesDelegate FinishedScanningForDevices;
        /// <summary>
        /// Keyed by port name and guarded by locking on the map itself.
        /// </summary>
        readonly Dictionary<string, ComDevice> Ports = new Dictionary<string, ComDevice>();

        /// <summary>One open port: bytes go out through SendData and come in through DataRecieved.</summary>
        public class ComDevice
        {
            public event DataRecievedEventHandler DataRecieved;
            public readonly SerialPort Port;
            public ComDevice(string PortName)
            {
                Port = new SerialPort(PortName, 115200);
                Port.DataReceived += (sender, e) =>
                {
                    // BytesToRead is sampled once per event. If Read returns fewer bytes, only the
                    // first read bytes are passed on, and a read of zero bytes raises nothing.
                    byte[] data = new byte[Port.BytesToRead];
                    int read = Port.Read(data, 0, data.Length);
                    if (read > 0 && DataRecieved != null) DataRecieved(this, new USBDataReceivedEventArgs(read == data.Length ? data : new List<byte>(data).GetRange(0, read).ToArray()));
                };
            }
            public void SendData(byte[] data) { Port.Write(data, 0, data.Length); }
        }

        public void ScanForDevices(DoneScanDevicesDelegate FinishedScanningForDevices)
        {
            string list = Environment.GetEnvironmentVariable("DORBERIO_COM_PORTS");
            if (!string.IsNullOrEmpty(list))
                foreach (string port in list.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)) Connect(port);
            // The callback gets the MicroLite software info from the settings. A null callback,
            // which is what TryConnect passes, is skipped.
            if (FinishedScanningForDevices != null) FinishedScanningForDevices(Settings.SettingsFile.DorbeRioSettings.MicroLiteSoftwareInfo);
        }

        /// <summary>
        /// Passes the field, so the scan ends in whatever FinishedScanningForDevices the owner has
        /// set.
        /// </summary>
        public void FinishedScanningForDataNet() { ScanForDevices(FinishedScanningForDevices); }
        public void TryConnect() { ScanForDevices(null); }

        public bool Connect(string PortName)
        {
            lock (Ports)
            {
                // A name that is already open counts as success and raises no second AddDevice.
                if (Ports.ContainsKey(PortName)) return true;
                ComDevice device = new ComDevice(PortName);
                // A port that fails to open is logged and never enters the map, so no AddDevice is
                // raised for it.
                try { device.Port.Open(); }
                catch (Exception ex) { MicroXDevice.WriteToLog("COM " + PortName + ": " + ex.Message); return false; }
                Ports[PortName] = device;
            }
            if (AddDevice != null) AddDevice(PortName, VID, PID);
            return true;
        }

        public bool Remove(string PortName)
        {
            lock (Ports)
            {
                if (!Ports.ContainsKey(PortName)) return false;
                Ports[PortName].Port.Close();
                Ports.Remove(PortName);
            }
            if (RemoveDevice != null) RemoveDevice(PortName);
            return true;
        }

        public void ClosePorts()
        {
            // The keys are copied first because Remove deletes from the map during the loop.
            foreach (string port in new List<string>(Ports.Keys)) Remove(port);
        }

        public object AttachDeviceReference(string UID)
        {
            // Returns null for an unknown UID. The returned ComDevice is what
            // MicroLiteIDevice.InitializeDevice casts the SetDevice result to.
            lock (Ports) return Ports.ContainsKey(UID) ? Ports[UID] : null;
        }
    }
}
