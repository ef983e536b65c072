/*
 * Holds DataNetAPI's own settings in one serializable static instance, DataNetAPISettings. It also
 * passes through shared values and the disconnections log from DataNetBase's settings, so the rest
 * of the assembly reads them from one place. Initialize must run once the base SoftwarePackage is
 * available, because it looks up the three products' software information there.
 */
using System;
using System.Collections.Generic;
using DataNetBase.Devices;

namespace DataNetAPI
{
    /// <summary>
    /// DataNetAPI's own settings (DataNetAPISettings) beside the shared DataNetBase settings it hands on.
    /// </summary>
    [Serializable]
    public class SettingsFile
    {
        public static SettingsFile DataNetAPISettings = new SettingsFile();
        public static bool IsDaqLink = false;
        internal static readonly string[] FirmwareDeviceNames = { "DataNetReceiver", "DNL900", "DNL800", "USB900", "USB900GSM" };

        /// <summary>
        /// These forward on every read, so they always reflect the current DataNetBase settings
        /// object and not a copy.
        /// </summary>
        internal static DataNetBase.Settings.SettingsFile BaseSettings { get { return DataNetBase.Settings.SettingsFile.BaseSettings; } }
        internal static CFR.CFRDataBase CFRDB { get { return DataNetBase.Settings.SettingsFile.CFRDB; } }
        internal static string AllUsersPath { get { return DataNetBase.Settings.SettingsFile.AllUsersPath; } }
        internal static bool LabProcessDataFilesSaveEveryMinute { get { return DataNetBase.Settings.SettingsFile.LabProcessDataFilesSaveEveryMinute; } }
        internal static bool LabProcessDisconnectionEmails { get { return DataNetBase.Settings.SettingsFile.LabProcessDisconnectionEmails; } }
        internal static void WriteToDisconnectionsLog(string str) { DataNetBase.Settings.SettingsFile.WriteToDisconnectionsLog(str); }

        /// <summary>
        /// Not serialized: after loading, the manager is null until it is assigned again.
        /// </summary>
        [NonSerialized] public DataNetNetworksManagerClass DataNetNetworksManager;
        public DeviceList<DataNetDevice> DataNetDeviceInfoList = new DeviceList<DataNetDevice>();
        public SoftwareSpace.Software DataNetSoftwareInfo, DaqLinkSoftwareInfo, CoolTrakSoftwareInfo;
        public string LastPortName = "";
        public bool UseAutoComment = false;
        public List<string> AutoCommentList = new List<string>();
        public List<bool> ProductionAutoCelsiusList = new List<bool>();
        public int AutoCommentIndex = 0;
        public double ProtocolVersion = 1.38;
        public bool SpecialRefreshMode = false;
        public int NumberOfRetries = 0, NumberOfAckRetries = 0;
        public int MaximumNumberOfSamplesInDataPacket = 36;
        public int MaximumCommandsToHandle = 10, MaximumDownloadFirmwareCommandsToHandle = 1;
        public bool TimeDriftTemporaryFix = false;
        public TimeSpan MinimumTimeBetweenSetupForTimeDrift = TimeSpan.FromDays(7);
        public double ReceptionAlarmDelayInMinutes = 5, OfflineReceiverAlarmDelayInMinutes = 5;
        public bool FilterLoggersBySerialNumber = false, FillMissingData = false, AutomaticDownloadOnStartup = true;

        public void Initialize()
        {
            SoftwareSpace.SoftwareSuite Package = DataNetBase.Settings.SettingsFile.SoftwarePackage;
            DataNetSoftwareInfo = Package.Get((Byte)SysInfo.OEMInfo.Products.DATANET);
            DaqLinkSoftwareInfo = Package.Get((Byte)SysInfo.OEMInfo.Products.DAQLINK);
            CoolTrakSoftwareInfo = Package.Get((Byte)SysInfo.OEMInfo.Products.COOLTRAK);
        }

        public void RestoreDefault()
        {
            // Replaces the static instance with a fresh one that holds the field defaults. The
            // object this is called on keeps its values, and anything still holding it sees none
            // of the reset. The non-serialized manager is null in the new instance.
            DataNetAPISettings = new SettingsFile();
        }
    }
}
