using System;
using System.IO;
using System.Linq;

namespace DataNetBase.Communication
{
    /// <summary>
    /// Finds USB units in firmware-update (DFU) mode: a USB interface of class FE, subclass 01,
    /// as the kernel lists them under /sys/bus/usb/devices. usbNodeChangeDetected is set when a
    /// USB device arrives or leaves.
    /// </summary>
    internal class USBUtils
    {
        internal bool usbNodeChangeDetected;
        private const string UsbDevices = "/sys/bus/usb/devices";

        internal bool DeviceInDFUModePresent()
        {
            if (!Directory.Exists(UsbDevices)) return false;
            return Directory.GetDirectories(UsbDevices).Any(d =>
                File.Exists(Path.Combine(d, "bInterfaceClass")) && File.ReadAllText(Path.Combine(d, "bInterfaceClass")).Trim() == "fe" &&
                File.ReadAllText(Path.Combine(d, "bInterfaceSubClass")).Trim() == "01");
        }

        internal bool MicroliteInDFUModePresent() { return DeviceInDFUModePresent(); }
        internal bool MicrologPROInDFUModePresent() { return DeviceInDFUModePresent(); }
    }
}
