/*
 * A plain data holder with one settable string for each ribbon label: quick access toolbar
 * buttons, tabs, groups, and the buttons and menu entries inside the groups. It has no
 * constructor, logic or defaults, so every property is null until something assigns it, and any
 * code that shows these strings must cope with null. The properties are independent
 * auto-properties, so setting one never changes another. The order they are declared in only
 * groups them for the reader and means nothing at run time.
 */
namespace DataNetR3
{
    /// <summary>
    /// The class has no access modifier, so it is internal and can only be used inside this
    /// assembly. It is neither static nor sealed, so each instance holds its own full set of
    /// strings.
    /// </summary>
    class RibbonStrings
    {
        /// <summary>
        /// The quick access toolbar entries come first, and their names end in QATButton. Spellings
        /// such as MuteAlramQATButton and BLuetoothQATButton are the real property names, so any
        /// code that maps text to properties by name must use them exactly.
        /// </summary>
        public string MelvetiaQAButton { get; set; }
        public string SaveQATButton { get; set; }
        public string OpenQATButton { get; set; }
        public string RunALLQATButton { get; set; }
        public string StopAllQATButton { get; set; }
        public string EmailAlarmQATButton { get; set; }
        public string SMSAlarmQATButton { get; set; }
        public string GSMQATButton { get; set; }
        public string ReportBrowserQATButton { get; set; }
        public string ReportManagerQATButton { get; set; }
        public string MuteAlramQATButton { get; set; }
        public string BLuetoothQATButton { get; set; }

        /// <summary>
        /// After the tab captions, each block starts with a property ending in Group, followed by
        /// the labels of the controls in that group.
        /// </summary>
        public string HomeTab { get; set; }
        public string SettingsTab { get; set; }
        public string DevicesTab { get; set; }
        public string AnalysisTab { get; set; }
        public string HelpTab { get; set; }

        public string FileGroup { get; set; }
        public string RibbonOpenData { get; set; }
        public string RibbonSaveProject { get; set; }
        public string RibbonSave { get; set; }
        public string RibbonOpenProject { get; set; }

        public string ViewGroup { get; set; }
        public string RibbonMapView { get; set; }
        public string RibbonHistoryView { get; set; }
        public string RibbonSensorsView { get; set; }
        public string RibbonLockMapView { get; set; }
        public string SensorsViewMenuSlimView { get; set; }
        public string SensorsViewMenuExpandView { get; set; }

        public string BackupGroup { get; set; }
        public string RibbonBackup { get; set; }
        public string RibbonRestore { get; set; }

        public string WallpaperGroup { get; set; }
        public string RibbonLoadWallpaper { get; set; }
        public string RibbonResetWallpaper { get; set; }

        /// <summary>
        /// RibbonDisplayNames, RibbonAlarmReason, RibbonUnits and RibbonAutoSetup have no Group
        /// property of their own. They sit directly after the labels of the group before them.
        /// </summary>
        public string RibbonDisplayNames { get; set; }

        public string ImportGroup { get; set; }
        public string RibbonImportMobile { get; set; }

        public string ExportGroup { get; set; }
        public string RibbonExportButton { get; set; }
        public string RibbonExportMenuExcel { get; set; }
        public string RibbonExportMenuCSV { get; set; }

        public string PrintGroup { get; set; }
        public string RibbonPrintButton { get; set; }

        public string AlarmGroup { get; set; }
        public string RibbonEmailAlarm { get; set; }
        public string RibbonSMSAlarm { get; set; }

        public string ContactsCFRGroup { get; set; }
        public string RibbonManageContacts { get; set; }
        public string RibbonManageAccess { get; set; }

        public string RibbonAlarmReason { get; set; }

        public string PreferencesGroup { get; set; }
        public string RibbonOptions { get; set; }

        public string RibbonUnits { get; set; }
        /// <summary>
        /// These two property names are spelled with Riboon rather than Ribbon, and name-based
        /// lookups must match that spelling.
        /// </summary>
        public string RiboonMenuUnitsC { get; set; }
        public string RiboonMenuUnitsF { get; set; }

        public string LanguageGroup { get; set; }
        public string RibbonLanguage { get; set; }

        public string ActivationGroup { get; set; }
        public string RibbonActivation { get; set; }

        public string ActionsGroup { get; set; }
        public string RibbonRunAll { get; set; }
        public string RibbonStopAll { get; set; }

        public string SettingsGroup { get; set; }
        public string RibbonCalibration { get; set; }

        public string RibbonAutoSetup { get; set; }
        public string RibbonAutoSetupMenuOn { get; set; }
        public string RibbonAutoSetupMenuOff { get; set; }
        public string RibbonAddSetup { get; set; }

        public string DevicesGroup { get; set; }
        public string RibbonDetectDevices { get; set; }
        public string RibbonDefineSensors { get; set; }
        public string RibbonFirmwareUpdate { get; set; }
        public string RibbonBluetooth { get; set; }

        public string DataNetGroup { get; set; }
        public string RibbonRefreshNetwork { get; set; }
        public string RibbonShowNetworksPaths { get; set; }
        public string RibbonMiniDataNetFilter { get; set; }

        public string SearchGroup { get; set; }
        public string RibbonSearchBox { get; set; }

        public string AnalysisGroup { get; set; }
        public string RibbonDewPoint { get; set; }
        public string RibbonMKT { get; set; }
        public string RibbonHistogram { get; set; }

        public string PasteurizationGroup { get; set; }
        public string RibbonFunctionParams { get; set; }
        public string RibbonCalculateFO { get; set; }

        public string ReportsGroup { get; set; }
        public string RibbonReportsManager { get; set; }
        public string RibbonReportsBrowser { get; set; }

        public string GuideGroup { get; set; }
        public string RibbonUserGuide { get; set; }

        public string UpdatesGroup { get; set; }
        public string RibbonCheckUpdates { get; set; }

        public string SupportGroup { get; set; }
        public string RibbonSupport { get; set; }

        public string AboutGroup { get; set; }
        public string RibbonAbout { get; set; }
    }
}
