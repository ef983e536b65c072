using System;
using System.Security.Permissions;
using System.Windows.Forms;
using DataNetBase.Devices;
using DorbeRio.Devices;

namespace DorbeRio.Communication
{
    /// <summary>
    /// Subclasses the parent form's window so that USB plug in and out messages reach the HID
    /// manager. One instance is meant per form.
    /// </summary>
    public class CommunicationManager : NativeWindow
    {
        /// <summary>
        /// Static, so every CommunicationManager in the process shares one BLE manager and one
        /// Wi-Fi server.
        /// </summary>
        public static BLEManager BLEManager = new BLEManager();
        public static WiFiServer WifiDevicesServer = new WiFiServer();

        public AddDeviceToListDelegate AddDevice;
        public RemoveDeviceFromListDelegate RemoveDevice;

        /// <summary>
        /// Kept so Start can register against the form's handle if it was created before this
        /// object.
        /// </summary>
        private Form Parent;
        public UsbManager HID = new UsbManager();
        public UsbComManager COM = new UsbComManager();

        /// <summary>
        /// Subscribing here covers handles created later, and recreated ones, since the form raises
        /// these events each time.
        /// </summary>
        public CommunicationManager(Form parent)
        {
            // Register form events
            parent.HandleCreated += OnHandleCreated;
            // Handle-bound resources are released here, before the handle goes away.
            parent.HandleDestroyed += OnHandleDestroyed;

            // Keep copy of form
            Parent = parent;
        }

        // Listen to when the handle changes
        public void OnHandleCreated(object sender, EventArgs e)
        {
            // Register for plug in/out notifications
            HID.HIDManager.RegisterHandle(((Form)sender).Handle);

            // Listen to windows messages
            AssignHandle(((Form)sender).Handle);
        }

        // Listen for when the handle is destroyed
        public void OnHandleDestroyed(object sender, EventArgs e)
        {
            // Unregister for plug in/out notifications
            HID.HIDManager.UnregisterHandle();

            // Close all port that are still open
            COM.ClosePorts();

            // Release the handle
            ReleaseHandle();
        }

        // Listen to all messages that come by the form. This is here because USB devices require it
        [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
        protected override void WndProc(ref Message m)
        {
            // Exceptions are logged rather than rethrown so a bad device message cannot escape the
            // form's message loop.
            try
            {
                HID.HIDManager.ParseMessages(ref m);
            }
            catch (Exception ex)
            {
                MicroXDevice.WriteToLog("WndProc in CommunicationManager: " + ex.Message);
            }

            // Always reached, so the form still gets default processing for every message,
            // including ones the HID manager handled.
            base.WndProc(ref m);
        }

        /// <summary>
        /// The same callback is handed to the HID, COM and Wi-Fi sources, so devices from every
        /// transport arrive through one handler.
        /// </summary>
        public void RegisterAddDevice(AddDeviceToListDelegate AddDeviceMethod)
        {
            // Wrapping with Invoke copies the caller's method into this delegate type.
            AddDevice = AddDeviceMethod.Invoke;
            HID.AddDevice = AddDevice;
            COM.AddDevice = AddDevice;
            WifiDevicesServer.AddDevice = AddDevice;
        }

        /// <summary>
        /// Given to HID and COM only; the Wi-Fi server receives just the add callback here.
        /// </summary>
        public void RegisterRemoveDevice(RemoveDeviceFromListDelegate RemoveDeviceMethod)
        {
            RemoveDevice = RemoveDeviceMethod.Invoke;
            HID.RemoveDevice = RemoveDevice;
            COM.RemoveDevice = RemoveDevice;
        }

        /// <summary>
        /// HandleCreated does not fire again for an existing handle, so this registers against the
        /// current one directly. The event args are unused.
        /// </summary>
        public void Start()
        {
            // Make sure this communication library has the current handle
            OnHandleCreated(Parent, null);
        }

        // Add/remove devices
        public void ScanForDevices(DoneScanDevicesDelegate FinishedScanningForDevices)
        {
            // Find all HIDs
            HID.ScanForDevices(FinishedScanningForDevices);

            // Find all COM
            COM.ScanForDevices(FinishedScanningForDevices);

            // Find wifi devices
            WifiDevicesServer.StartWifiServer();
        }

        public BLEManager GetBLEManager()
        {
            return BLEManager;
        }

        public WiFiServer GetWifFiServer()
        {
            return WifiDevicesServer;
        }
    }
}
