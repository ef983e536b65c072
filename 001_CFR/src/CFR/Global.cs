/*
 * Declares the vocabulary that other code shares for settings callbacks, icons, user rights and
 * logged actions. It holds three enums with explicit numbers, a user-to-group record and several
 * delegate signatures. The file contains no logic; it only declares types. The privilege enum is
 * the parameter type of UserHasPrivilegeDelegate, so a caller can pass any right, by its primary
 * or alias name, to a supplied check and get a bool back. Because aliases share numbers with
 * primary members, code holding either name compares equal.
 */
using AuxiliaryLibrary;
using LocalizationLibrary;
using SysInfo;
using System.Drawing;
using System.Windows.Forms;

namespace CFR
{
    /// <summary>
    /// A parameterless, void callback, so any method with no arguments and no result can be handed
    /// over as the settings loader.
    /// </summary>
    internal delegate void LoadSettingsDelegate();

    /// <summary>
    /// Has the same shape as LoadSettingsDelegate, yet is a separate type. A SaveSettingsDelegate
    /// instance cannot be assigned where a LoadSettingsDelegate is expected, even though the target
    /// method fits both.
    /// </summary>
    internal delegate void SaveSettingsDelegate();

    /// <summary>
    /// Lets a caller obtain an Icon on demand from whatever method it is given, instead of holding
    /// a fixed Icon object.
    /// </summary>
    internal delegate System.Drawing.Icon GetIconDelegate();

    /// <summary>
    /// Browsable(false) hides the members from designer property grids, and EditorBrowsable(Never)
    /// hides them from editor completion lists; neither attribute changes runtime behaviour.
    /// </summary>
    [System.ComponentModel.Browsable(false), System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal enum DataBaseApplications
    {
        /// <summary>
        /// Numbering starts at 1, so default(DataBaseApplications), which is 0, matches no named
        /// member.
        /// </summary>
        ApplicationDatPass = 1,
        ApplicationMicroLab = 2,
        ApplicationMicroLabPlus = 3,
        /// <summary>
        /// Value 4 is skipped, so Enum.IsDefined returns false for 4, and casting 4 to this enum
        /// gives an unnamed value.
        /// </summary>
        ApplicationMicroLabLite = 5,
        ApplicationDataNet = 6,
        ApplicationDataSuite = 7,
        /// <summary>
        /// This alias shares the value 6 with ApplicationDataNet, so Enum.ToString on 6 may print
        /// either name.
        /// </summary>
        DataNet = ApplicationDataNet
    }

    /// <summary>
    /// Each member has an explicit number, so reordering lines leaves every value unchanged.
    /// Editing a number changes what a cast to int produces.
    /// </summary>
    [System.ComponentModel.Browsable(false), System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal enum DataBasePrivileges
    {
        PrivilegeUserAdmin = 4,
        PrivilegeMaintainLogs = 5,
        /// <summary>
        /// The value 0x19 is 25. Hex and decimal literals are mixed throughout, so read each value
        /// numerically; 0x74 is 116, which directly follows 115.
        /// </summary>
        PrivilegeMoveDatabase = 0x19,
        PrivilegeOpenFromTo = 100,
        PrivilegeOpenProjectFile = 101,
        PrivilegeSaveProject = 102,
        PrivilegeSaveProjectAs = 103,
        PrivilegeBackUpSystemFiles = 104,
        PrivilegeRestoreSystemFiles = 105,
        PrivilegePrintMapView = 106,
        PrivilegeExitApp = 107,
        PrivilegeRefreshAllNetworkConnections = 108,
        PrivilegeShowAllNetworkPaths = 109,
        PrivilegeDefinedSensor = 110,
        PrivilegeSwitchSensorViewMode = 111,
        PrivilegeLockMapView = 112,
        PrivilegeUTCTimeZone = 113,
        PrivilegeAlarmNotificationsSetup = 114,
        PrivilegeFirmwareUpdateCenter = 115,
        /// <summary>
        /// The numbers from 100 through 130 run without gaps, mixing hex (0x74 to 0x77, 0x79 to
        /// 0x81) with decimal 120 and 130.
        /// </summary>
        PrivilegeDetectDevice = 0x74,
        PrivilegeStopAllDevices = 0x75,
        PrivilegeRunAllDevices = 0x76,
        PrivilegeDetectCoolTrak = 0x77,
        PrivilegeModifyReportProfile = 120,
        PrivilegeReviewReport = 0x79,
        PrivilegeApproveReport = 0x7a,
        PrivilegeGenerateReport = 0x7b,
        PrivilegeDeleteReport = 0x7c,
        PrivilegeDeleteProfile = 0x7d,
        PrivilegeExportToExcelCSV = 0x7e,
        PrivilegePrint = 0x7f,
        PrivilegeCopyGraph = 0x80,
        PrivilegeAnalysisFunctions = 0x81,
        PrivilegeModifyWallpaper = 130,
        /// <summary>
        /// 0x43 is 67 and 0x44 is 68, well below their neighbours. The next member, 0x83, is 131
        /// and resumes right after 130, so these two values do not collide with any primary name
        /// here.
        /// </summary>
        PrivilegeModifySMSAlarmSettings = 0x43,
        PrivilegeModifyEmailAlarmSettings = 0x44,
        PrivilegeManageContactsGroups = 0x83,
        PrivilegeToggleSoftwareAlarm = 0x84,
        PrivilegeChangeSystemPassword = 0x85,
        PrivilegeChangeLanguageSettings = 0x86,
        PrivilegeSoftwareRegistration = 0x87,
        PrivilegeCheckForUpdates = 0x88,
        PrivilegeOptionsForm = 0x89,
        PrivilegeLockNetwork = 0x8a,
        PrivilegeFormNewNetwork = 0x8b,
        PrivilegeRefreshNetworkPaths = 140,
        PrivilegeShowNetworksNetwrokPaths = 0x8d,
        PrivilegeDeviceFilter = 0x8e,
        PrivilegeChangetoSubstituteReceiver = 0x8f,
        PrivilegeChangetoRepeater = 0x90,
        PrivilegeChangetoReceiver = 0x91,
        PrivilegeDownload = 0x92,
        PrivilegeViewOnlineData = 0x93,
        PrivilegeResetAlarm = 0x94,
        PrivilegeBeep = 0x95,
        PrivilegeCalibration = 150,
        PrivilegeFirmwareUpdate = 0x97,
        PrivilegeLeaveNetwork = 0x98,
        PrivilegeSetup = 0x99,
        PrivilegeLoggerAlarmSetup = 0x9a,
        PrivilegeStop = 0x9b,
        PrivilegeCancelDownload = 0x9c,
        PrivilegeRun = 0x9d,
        PrivilegeShowDeviceNetworkPath = 0x9e,
        PrivilegeChangeShortRangeRepeaterMode = 0x9f,
        PrivilegeSignalTest = 160,
        PrivilegeEnableDisableTurnOff = 0xa1,
        PrivilegeRemoveFromMapView = 0xa2,
        PrivilegeTurnOffDevice = 0xa3,
        PrivilegeMultiSetup = 0xa4,
        PrivilegeMultiStop = 0xa5,
        PrivilegeMultiRun = 0xa6,
        // Names the DataNet callers use
        OpenMenu = PrivilegeOpenFromTo, OpenProjectMenu = PrivilegeOpenProjectFile, SaveMenu = PrivilegeSaveProject,
        /// <summary>
        /// Every alias is only a second name for an existing value. For example, ExitMenu and
        /// CloseDataSuite both equal PrivilegeExitApp, which is 107, so all three compare equal.
        /// </summary>
        SaveProjectAsMenu = PrivilegeSaveProjectAs, BackupMenu = PrivilegeBackUpSystemFiles, RestoreMenu = PrivilegeRestoreSystemFiles,
        ExitMenu = PrivilegeExitApp, CloseDataSuite = PrivilegeExitApp, ShowPathMenu = PrivilegeShowAllNetworkPaths,
        RefreshAllMenu = PrivilegeRefreshAllNetworkConnections, DefineSensorMenu = PrivilegeDefinedSensor, LockMapMenu = PrivilegeLockMapView,
        DetectDeviceMenu = PrivilegeDetectDevice, CoolTrakWifiMenu = PrivilegeDetectCoolTrak, ReportProfileMenu = PrivilegeModifyReportProfile,
        ManageReports = PrivilegeModifyReportProfile, ManageContactsMenu = PrivilegeManageContactsGroups,
        AlarmNotificationsMenu = PrivilegeAlarmNotificationsSetup, AlarmNotificationSettingMenu = PrivilegeAlarmNotificationsSetup,
        LanguageMenu = PrivilegeChangeLanguageSettings, RegisterMenu = PrivilegeSoftwareRegistration, CheckForUpdatesMenu = PrivilegeCheckForUpdates,
        OptionsMenu = PrivilegeOptionsForm, StartAllMenu = PrivilegeRunAllDevices, StopAllMenu = PrivilegeStopAllDevices,
        FirmwareMenu = PrivilegeFirmwareUpdateCenter, OFFLINE_VIEW_EXPORT = PrivilegeExportToExcelCSV, OFFLINE_VIEW_SAVE_CURRENT_PROJECT = PrivilegeSaveProject,
        OFFLINE_VIEW_SAVE_CURRENT_PROJECT_AS = PrivilegeSaveProjectAs, OFFLINE_VIEW_CALCULATE = PrivilegeAnalysisFunctions,
        Event106_CheckPrintLogs = PrivilegePrintMapView, Event111_Change_case_Sensor_view = PrivilegeSwitchSensorViewMode,
        CreateProject = PrivilegeSaveProject, PrintData = PrivilegePrint, ChangeAdvancedTabSettings = PrivilegeChangeSystemPassword
    }

    /// <summary>
    /// Primary member values are unique, but 4, 27 and 30 are skipped. Enum.IsDefined returns false
    /// for those numbers, and ToString on them yields the bare digits.
    /// </summary>
    [System.ComponentModel.Browsable(false), System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal enum DataBaseActions
    {
        /// <summary>
        /// Starts at 1, so a zero-initialised DataBaseActions field holds no named action.
        /// </summary>
        ActionAddUser = 1,
        ActionUpdateGroupPrivileges = 2,
        ActionChangeUserProperties = 3,
        ActionLoginSuccessful = 5,
        ActionLoginFailed = 6,
        ActionExitingApplication = 7,
        ActionESignature = 8,
        ActionLoggerSetup = 9,
        ActionLoggerRun = 10,
        ActionLoggerStop = 11,
        ActionLoggerDownload = 12,
        ActionSetTempDevices = 13,
        ActionCalibrateDevice = 14,
        ActionPrintTable = 15,
        /// <summary>
        /// From here the literals switch between hex and decimal: 0x10 is 16 and 20 is decimal,
        /// which keeps the sequence continuous up to 0x1a, that is 26.
        /// </summary>
        ActionPrintGraph = 0x10,
        ActionPrintReport = 0x11,
        ActionCrop = 0x12,
        ActionSaveFile = 0x13,
        ActionOpenFile = 20,
        ActionExportToExcel = 0x15,
        ActionMintenance = 0x16,
        ActionLogOff = 0x17,
        ActionSaveAs = 0x18,
        ActionActivateUser = 0x19,
        ActionDeactivateUser = 0x1a,
        /// <summary>
        /// 0x1c is 28 and 0x1d is 29. Value 0x1b, that is 27, is not assigned to any member.
        /// </summary>
        ActionDatPassAddGroup = 0x1c,
        ActionDatPassRemoveGroup = 0x1d,
        ActionUpdateEmailSettings = 0x1f,
        ActionUpdateStoreDataFolder = 0x20,
        ActionEditCradleMap = 0x21,
        ActionSetActiveCradleRange = 0x22,
        ActionAlarmOn = 0x23,
        ActionAlarmOff = 0x24,
        ActionUpdateAlarmReason = 0x25,
        ActionMoveDataBase = 0x26,
        ActionUpdateSMSSettings = 0x27,
        ActionLockNetwork = 40,
        ActionFormNewNetwork = 0x29,
        ActionUpdateFirmware = 0x2a,
        ActionDataNetDataFilesPathUpdate = 0x2b,
        ActionDataNetTextFilesPathUpdate = 0x2c,
        ActionLoadWallpaper = 0x2d,
        ActionRemoveDevice = 0x2e,
        ActionChangeLoggerShortRangeRepeaterMode = 0x2f,
        ActionChangedSystemPassword = 0x30,
        ActionAddContact = 0x31,
        ActionEditContact = 50,
        ActionRemoveContact = 0x33,
        ActionAddGroup = 0x34,
        ActionEditGroup = 0x35,
        ActionRemoveGroup = 0x36,
        ActionModifySMSAlarmsNotifications = 0x37,
        ActionModifyEmailAlarmsNotifications = 0x38,
        ActionDefinedNewSensor = 0x39,
        ActionSoftwareAlarmStatusChanged = 0x3a,
        ActionResetAlarm = 0x3b,
        ActionLeaveNetwork = 60,
        ActionReportProfileModification = 0x3d,
        ActionReportGeneration = 0x3e,
        ActionReportReview = 0x3f,
        ActionReportApproval = 0x40,
        ActionDeleteReport = 0x41,
        ActionRemoveProfileFromProfileManager = 0x42,
        ActionTurnOffDevice = 0x43,
        ActionResetDevice = 0x44,
        ActionCheckForUpdates = 0x45,
        /// <summary>
        /// 70 follows 0x45, which is 69. The primary sequence continues unbroken from 0x1f (31) to
        /// ActionRunAll at 0x63 (99).
        /// </summary>
        ActionSofwareOptionsFormModified = 70,
        ActionActivatedModule = 0x47,
        ActionChangedLanguageSettings = 0x48,
        ActionBackedUpSystemFiles = 0x49,
        ActionRestoredSystemFiles = 0x4a,
        ActionChangeDNR900UnitType = 0x4b,
        ActionModifiedBoomerangSetup = 0x4c,
        ActionDisabledSoftwareBoomerangSupport = 0x4d,
        ActionEnabledSoftwareBoomerangSupport = 0x4e,
        ActionSaveCalibrationFile = 0x4f,
        ActionLoadCalibrationFile = 80,
        ActionResetCalibration = 0x51,
        ActionRestoreFactoryCalibrationDefault = 0x52,
        ActionUnlockNetwork = 0x53,
        ActionOpenProjectFile = 0x54,
        ActionSetupAndRun = 0x55,
        ActionCancelDownload = 0x56,
        ActionSystemUpdatedSuccessfully = 0x57,
        ActionSystemUpdateFailed = 0x58,
        ActionModuleTrialPeriodStarted = 0x59,
        ActionEnableSMSNotifications = 90,
        ActionDisableSMSNotifications = 0x5b,
        ActionCancelFirmwareUpdate = 0x5c,
        ActionDeleteProfileFromProfileBrowser = 0x5d,
        ActionPrintMapView = 0x5e,
        ActionLockMapView = 0x5f,
        ActionCallUnit = 0x60,
        ActionSignalTest = 0x61,
        ActionStopAll = 0x62,
        /// <summary>
        /// ActionRunAll is 99. The four new members after the aliases take 100 to 103, directly
        /// after it, so none of them overlaps a primary value.
        /// </summary>
        ActionRunAll = 0x63,
        // Names the DataNet callers use; the last four are actions the list above lacks
        ApplySettings = ActionLoggerSetup, SetupDevice = ActionLoggerSetup, AlarmReset = ActionResetAlarm, ACKNOWLEDGE_ALARM = ActionResetAlarm,
        LockNetwork = ActionLockNetwork, UnlockNetwork = ActionUnlockNetwork, FormNewNetwork = ActionFormNewNetwork, LeaveNetwork = ActionLeaveNetwork,
        ExportMapPrint = ActionPrintMapView, ChangeLanguage = ActionChangedLanguageSettings, DeviceUpdate = ActionUpdateFirmware,
        /// <summary>
        /// Three aliases map to ActionCalibrateDevice, which is 14. A switch over this enum may use
        /// only one of them as a case label, because duplicate constant values are a compile error.
        /// </summary>
        ChangeCalibrationSettings = ActionCalibrateDevice, SensorCalibration = ActionCalibrateDevice, APPLY_CALIBRATION_OPTIONS = ActionCalibrateDevice,
        SaveProject = ActionSaveAs, SaveOpenedProject = ActionSaveFile, OpenProject = ActionOpenProjectFile, ToggleMapViewLock = ActionLockMapView,
        UpdateSoftwareSuccess = ActionSystemUpdatedSuccessfully, UpdateSoftwareFailure = ActionSystemUpdateFailed,
        ValidataModuleRegister = ActionActivatedModule, StartTrialVersionOfValidata = ActionModuleTrialPeriodStarted,
        DeleteDeviceFromNetworkDiagram = ActionRemoveDevice, CFR_AlarmTriggered = ActionAlarmOn, CFR_AlarmNormalized = ActionAlarmOff,
        Start = ActionLoggerRun, Event10_RunLogger = ActionLoggerRun, StartAll = ActionRunAll, CloseDataSuite = ActionExitingApplication,
        CalibrateReset = ActionResetCalibration, CalibrationReset = ActionResetCalibration, RESET_CALIBRATION = ActionResetCalibration,
        SaveCalibrationFile = ActionSaveCalibrationFile, LoadCalibrationFile = ActionLoadCalibrationFile, DownloadAll = ActionLoggerDownload,
        CancelDownLoad = ActionCancelDownload, CancelFirmwareUpload = ActionCancelFirmwareUpdate, Event11_StopLogger = ActionLoggerStop,
        Event20_LoadLoggerDataFromToDate = ActionOpenFile, Event67_TurnOff = ActionTurnOffDevice, Event68_ResetDevice = ActionResetDevice,
        Event98_StopAllLoggers = ActionStopAll, Boomerang = ActionModifiedBoomerangSetup, ConfigurationConfigurationBoomerang = ActionModifiedBoomerangSetup,
        SENSOR_CANCELLATION = 100, OtherActions = 101, AllowFirmwareAutomaticUpdating = 102, DisableFirmwareAutomaticUpdating = 103
    }

    /// <summary>
    /// A value type, so assignment and passing copy all three fields. default(UserGroupStruct) has
    /// null strings and UserIsActive set to false.
    /// </summary>
    internal struct UserGroupStruct
    {
        internal string UserName;
        internal string GroupName;
        /// <summary>
        /// Stored next to the names rather than implied by them. A user can be listed with a group
        /// and still be marked inactive.
        /// </summary>
        internal bool UserIsActive;
    }

    /// <summary>
    /// The single argument names the right being checked, and the bool result reports the answer.
    /// Alias names work as arguments because they carry the same numbers as the primary privileges.
    /// </summary>
    internal delegate bool UserHasPrivilegeDelegate(DataBasePrivileges DataBasePrivilege);

    /// <summary>
    /// Passes a bool rather than taking no arguments, so one handler can receive both states; true
    /// means a timeout, false the other case.
    /// </summary>
    [System.ComponentModel.Browsable(false), System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal delegate void SoftwareTimedOutDelegate(bool TimedOut);
}
