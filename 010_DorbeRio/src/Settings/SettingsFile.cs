using System;
using System.Diagnostics;
using System.Windows.Forms;
using DataNetBase;
using DataNetBase.Devices;
using DorbeRio.Devices;
using SoftwareSpace;
using SysInfo;

namespace DorbeRio.Settings
{
    /// <summary>
    /// The DorbeRio plug-in's settings: the software modules that license its loggers, the debug
    /// log, and Start, which creates the Coordinator once the host's device manager hands over its
    /// main form.
    /// </summary>
    public class SettingsFile
    {
        public static readonly SettingsFile DorbeRioSettings = new SettingsFile();
        internal static DataNetBase.Settings.SettingsFile BaseSettings { get { return DataNetBase.Settings.SettingsFile.BaseSettings; } }

        public static string SetupFileExtension { get { return ".mxs"; } }
        public static string SetupFileExtensionFullString { get { return "MicroX setup files (*" + SetupFileExtension + ")|*" + SetupFileExtension; } }
        /// <summary>The firmware names of the loggers this plug-in updates.</summary>
        public static string[] FirmwareDeviceNames { get { return new[] { MicroLogDevice.staticFirmwareDeviceName, MicroLiteIIIDevice.staticFirmwareDeviceName, PicoLiteDevice.staticFirmwareDeviceName, PicoLiteIIDevice.staticFirmwareDeviceName, BT06Device.staticFirmwareDeviceName }; } }

        public Software MicroLabSoftwareInfo { get { return DataNetBase.Settings.SettingsFile.SoftwarePackage.Get((byte)OEMInfo.Products.MICROLOGPRO2); } }
        public Software MicroLiteSoftwareInfo { get { return DataNetBase.Settings.SettingsFile.SoftwarePackage.Get((byte)OEMInfo.Products.MICROLITE); } }
        public Software PicoLiteSoftwareInfo { get { return DataNetBase.Settings.SettingsFile.SoftwarePackage.Get((byte)OEMInfo.Products.PICOLITE); } }
        /// <summary>BluLite (BT06) loggers come under the MicroLab module.</summary>
        public Software BluLiteSoftwareInfo { get { return MicroLabSoftwareInfo; } }

        public int WiFiServerPort = 44929;
        public string LogFileName;
        public string LastTemplateSetupFile;
        public bool AutocorrectSampleTime = true;
        public Coordinator Coordinator;

        LogFileForm Debugger;
        bool Started;

        /// <summary>Subscribes once to the device manager; the Coordinator is built when the host is ready.</summary>
        public void Start()
        {
            if (Started) return;
            Started = true;
            DataNetBase.Settings.SettingsFile.DeviceManager.Subscribe(new DeviceManagerReadyDelegate(OnDeviceManagerReady), DeviceManager.SubscriptionType.DeviceManagerReady);
        }

        void OnDeviceManagerReady(Form Parent)
        {
            if (Coordinator == null) Coordinator = new Coordinator(Parent);
        }

        public void StartDebugger(Form ParentForm)
        {
            if (Debugger == null || Debugger.IsDisposed) Debugger = new LogFileForm("MicroX Log", true);
            // Shown once debug messages are on (the About box turns them on and loads the debug view again).
            Debugger.MakeLogFormVisible(DataNetBase.Settings.SettingsFile.BaseSettings.PrintDEBUGMessages);
        }

        public void WriteLine(string str)
        {
            if (Debugger != null && !Debugger.IsDisposed) Debugger.SetInfoText(str);
            else Trace.WriteLine(str);
        }

        public void WriteLine(string str, GenericDevice deviceInfo) { WriteLine(deviceInfo.DeviceTypeName + " [" + deviceInfo.SerialNumber + "]: " + str); }
        public void WriteRaw(string str) { WriteLine(str.TrimEnd()); }
        public void WriteSameLine(string str) { WriteLine(str); }
    }
}
