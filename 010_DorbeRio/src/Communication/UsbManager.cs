/*
 * Wraps a UsbHidPort for USB loggers. It registers the device IDs to look for, with the PicoLite
 * models included only when enabled in settings. The port's specified-device arrival and removal
 * events become calls to the AddDevice and RemoveDevice delegates. Any USB arrival or removal
 * re-runs CheckDevicePresent. Both delegates must be assigned before a device event fires, because
 * invoking a null delegate throws.
 */
using DorbeRio.Devices;
using static DorbeRio.Settings.SettingsFile;
using SoftwareSpace;
using System;
using System.Collections.Generic;
using System.Linq;
using UsbLibrary;
using static DataNetBase.Devices.GenericDevice;

namespace DorbeRio.Communication
{
    public class UsbManager
    {
        #region fields
        /// <summary>
        /// Internal manager - only for ease of implementation
        /// </summary>
        public UsbHidPort HIDManager;
        #endregion
        public AddDeviceToListDelegate AddDevice;
        public RemoveDeviceFromListDelegate RemoveDevice;
        public UsbManager() {
            HIDManager = new UsbLibrary.UsbHidPort();

            // The PicoLite flag is read once here, so changing it after construction does not
            // change which IDs are registered.
            HIDManager.SetDeviceIdentifier(MicroLogDevice.DeviceID);
            HIDManager.SetDeviceIdentifier(MicroLiteIIDevice.DeviceID);
            if(BaseSettings.PicoLiteEnabled)
            {
                HIDManager.SetDeviceIdentifier(PicoLiteDevice.DeviceID);
                HIDManager.SetDeviceIdentifier(PicoLiteIIDevice.DeviceID);

            }

            HIDManager.OnSpecifiedDeviceRemoved += new DeviceEventHandler(USBHID_OnSpecifiedDeviceRemoved);
            HIDManager.OnDeviceArrived += new DeviceEventHandler(USBHID_OnDeviceArrived);
            HIDManager.OnDeviceRemoved += new DeviceEventHandler(USBHID_OnDeviceRemoved);
            HIDManager.OnDataRecieved += new DataRecievedEventHandler(USBHID_OnDataRecieved);
            HIDManager.OnSpecifiedDeviceArrived += new DeviceEventHandler(USBHID_OnSpecifiedDeviceArrived);
            HIDManager.OnDataSend += new EventHandler(USBHID_OnDataSend);
        }

        /// <summary>
        /// Exceptions are written to the log and not rethrown.
        /// </summary>
        public void ScanForDevices(DataNetBase.Devices.DoneScanDevicesDelegate FinishedScanningForDevices) {
            try {
                List<Software> devs = new List<Software>();
                // MicroLab and BluLite are always included, with PicoLite between them when
                // enabled.
                devs.Add(DorbeRio.Settings.SettingsFile.DorbeRioSettings.MicroLabSoftwareInfo);
                if (BaseSettings.PicoLiteEnabled)
                    devs.Add(DorbeRio.Settings.SettingsFile.DorbeRioSettings.PicoLiteSoftwareInfo);
                devs.Add(DorbeRio.Settings.SettingsFile.DorbeRioSettings.BluLiteSoftwareInfo);

                HIDManager.CheckDevicePresent(FinishedScanningForDevices, devs.ToArray());
            }
            catch (Exception ex) {
                MicroXDevice.WriteToLog("ERROR ScanForDevices - " + ex.Message);
            }
        }
        private void USBHID_OnDataRecieved(object sender, USBDataReceivedEventArgs args) {

        }

        private void USBHID_OnDataSend(object sender, EventArgs e) {

        }

        private void USBHID_OnDeviceArrived(object sender, EventArgs e) {
            // Any USB arrival, not only a supported device, starts a new presence check.
            HIDManager.CheckDevicePresent();

        }

        private void USBHID_OnDeviceRemoved(object sender, EventArgs e) {
            //Device removal event - check if removed device was ours...
            HIDManager.CheckDevicePresent();
        }

        private void USBHID_OnSpecifiedDeviceArrived(object sender, DeviceEventArgs e) {
            // Passes the UID, VID and PID of the device that arrived to the list owner.
            AddDevice.Invoke(e.UID, e.VID, e.PID);
        }

        private void USBHID_OnSpecifiedDeviceRemoved(object sender, DeviceEventArgs e) {
            // The removal is logged before the list owner is told.
            MicroLogDevice.WriteToLog("Device Removed: " + e.UID);
            RemoveDevice.Invoke(e.UID);
        }
    }
}
