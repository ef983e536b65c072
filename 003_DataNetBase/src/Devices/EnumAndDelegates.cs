using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using DataNetBase.Sensors;
using SoftwareSpace;

namespace DataNetBase.Devices
{
    public delegate void ScanForDevicesDelegate();
    public delegate void ReportDeviceDelegate(GenericDevice FoundDeviceInfo);
    public delegate Software[] ScanSubscribedModulesDelegate();
    public delegate void DoneScanDevicesDelegate(Software SoftwareInfo);
    /// <summary>
    /// Reports an alarm change for a single sensor of a logger, with the time and the measured
    /// value.
    /// </summary>
    public delegate void SensorAlarmStatusChangedEventHandler(GenericLogger GenericLogger, SensorIndexEnum SensorIndexE, DateTime AlarmTime, AlarmStatusEnum AlarmStatus, float AlarmValue);

    internal delegate void DeviceMenuEventHandler(object sender, DeviceMenuEventArgs e);
    public delegate void CheckDownloadedDataForAlarmEventHandler(object sender, GenericLoggerEventArgs e);
    /// <summary>
    /// Reports the overall alarm state of a whole logger and not of a single sensor.
    /// </summary>
    internal delegate void DeviceAlarmStatusChangedEventHandler(GenericLogger GenericLogger, bool AlarmStatus);    
    internal delegate void DeviceDataArrivedEventHandler(object sender, GenericLoggerEventArgs e);   
    internal delegate void ContextMenuStripOpeningDelegate(object sender, CancelEventArgs e);
}

namespace DataNetBase.Devices
{
    /// <summary>
    /// Delegate for adding menu item to the context menu strip.
    /// </summary>
    /// <param name="DeviceInfo"></param>
    internal delegate void GenericDeviceMethodDelegate(GenericDevice DeviceInfo);

    /// <summary>
    /// Delegate for getting parent Form.
    /// </summary>
    /// <returns>Form</returns>
    [System.ComponentModel.Browsable(false)]
    [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
    internal delegate Form GetParentFormDelegate();

    /// <summary>
    /// Delegate for getting TreeView images list.
    /// </summary>
    /// <returns>ImageKey[]</returns>
    internal delegate Defintions.ImageKey[] GetTreeViewImagesDelegate();

    /// <summary>
    /// Delegate for getting list of Devices.
    /// </summary>
    /// <returns>List of Devices</returns>
    internal delegate DeviceList<GenericDevice> GetDeviceListDelegate();
    /// <summary>
    /// Delegate for getting list of Devices.
    /// </summary>
    /// <returns>List of Devices</returns>
    internal delegate IEnumerable<GenericDevice> GetDevicesDelegate();
}

namespace DataNetBase.Devices
{
    /// <summary>
    /// Indicates result from the API call.
    /// </summary>
    public enum APIResult : byte
    {
        /// <summary>
        /// The API call finished in a correct manner.
        /// </summary>
        OK = 1,
        /// <summary>
       /// The API call refused because of illegal call. The device has not been sent the corresponding command.
       /// </summary>
        ILLEGAL_CALL = 0,
        /// <summary>
       /// The API call finished in with errors. The device hasn't got the corresponding command.
       /// </summary>
        ERROR = 3,
        /// <summary>
        /// The device wasn't detected.
        /// </summary>
        DEVICE_WAS_NOT_DETECTED = 4,
	    /// <summary>
       /// Device we are trying to communicate is already in offline mode.
       /// </summary>
        OFFLINE = 8
    }
}

namespace DataNetBase.Devices
{
    /// <summary>
    /// Delegate for loading new setup callback.
    /// </summary>
    /// <param name="Text"></param>
    [System.ComponentModel.Browsable(false)]
    [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
    internal delegate void CallbackFunction(String Text);

    /// <summary>
    /// Enum that represents the capabilities of a device.
    /// </summary>
    [System.ComponentModel.Browsable(false)]
    [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
    internal enum DeviceCapabilitiesEnum : byte
    {
        /// <summary>
        /// The values depend on declaration order, so insert new capabilities only at the end.
        /// Inserting earlier shifts every later value.
        /// </summary>
        DisplayData,
        RemoveFromMap,
        UpdateFirmware,
        CancelFirmwareUpdate,
        Run,
        Stop,
        Download,
        CancelDownload,
        Calibration,
        CalibrationSave,
        CalibrationLoad,
        CalibrationReset,
        CalibrationDefaultRestore,
        CalibrationDefaultSave,
        RepeaterMode,
        SignalTest,
        CallDevice,
        LeaveNetwork,
        ResetAlarm,
        Reset,
        Setup,
        TemplateSetup,
        TurnOff,
        LockNetwork,
        ShowPath,
        TransmissionLevelTest,
        ChangeToRepeater,
        ChangeToReceiver,
        ChangeToSubstituteReceiver,
        FormNewNetwork,
        RefreshNetworkConnections,
        ShowNetworkPaths,
        UpdateLoggersClock,
        DebugStatus,
        DownloadMaintenanceLog,
        DataNetDeviceFilter,
        ClearCommunicationCounters,
        CoolTrakModemSettings,
        SetReferenceDevice,
        LeaveNetworkAndTurnOff,
        Test,
        SetExternalAlarm,
        ClearExternalAlarm,
        DebugMode,
        MarkTimeStamp,
        SetupFile
    }

    /// <summary>
    /// Enum that represents the type of the device upload.
    /// </summary>
    [System.ComponentModel.Browsable(false)]
    [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
    internal enum DeviceUpdateEnum : byte
    {
        /// <summary>
        /// Selects which image is sent to a device: application firmware or the radio stack.
        /// </summary>
        NoUpdate,
        Firmware,
        EmberStack
    }

    /// <summary>
    /// Enum that represents the state of the device.
    /// </summary>    
    [System.ComponentModel.Browsable(false)]
    [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
    internal enum DeviceStateEnum : byte
    {
        /// <summary>
        /// The states run in the order a firmware update moves through them, from collecting unsent
        /// data to uploading and resetting.
        /// </summary>
        Normal,
        StopLogger,
        CheckForUnsentDataBeforeFirmwareUpdate,
        DownloadUnsentDataBeforeFirmwareUpdate,
        DownloadUnsentData,
        UploadsFirmwareFile,
        UpdatesFirmwareAndResets,
        WaitToUploadFirmwareFile,
        FailedToUpdateFirmware
    }

    internal delegate bool IsValidDelegate();

    [System.ComponentModel.Browsable(false)]
    [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
    internal delegate object LoadDataDelegate(System.IO.FileInfo FI);

    /// <summary>
    /// Delegate that represents the LoadDebugView method.
    /// </summary>
    /// <param name="ParentForm"></param>
    public delegate void LoadDebugViewDelegate(Form ParentForm);

    /// <summary>
    /// Enum that represents a PropertyMatch.
    /// </summary>
    [System.ComponentModel.Browsable(false)]
    [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
    public enum PropertyMatchEnum : int
    {
        /// <summary>
        /// Chooses which property FindDevices compares the given string against.
        /// </summary>
        SerialNumber = 0,
        Address = 1,
        NetworkID = 2,
        DeviceType = 3,
        UID = 4
    }

    /// <summary>
    /// Enum that represents the type of the menu command.
    /// </summary>
    [System.ComponentModel.Browsable(false)]
    [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
    internal enum MenuCommandEnum : byte
    {
        /// <summary>
        /// Setup device command
        /// </summary>
        Setup,
        /// <summary>
        /// Save Logger setup as template
        /// </summary>
        TemplateSetup,
        /// <summary>
        /// Save as template
        /// </summary>
        SaveTemplateSetup,
        /// <summary>
        /// Load template
        /// </summary>
        LoadTemplateSetup,
        /// <summary>
        /// Resend setup
        /// </summary>
        ResendSetup,
        /// <summary>
        /// Multiple Setup
        /// </summary>
        MultiSetup,
        /// <summary>
        /// Stop logger command
        /// </summary>
        StopLogger,
        /// <summary>
        /// Run logger command
        /// </summary>
        RunLogger,
        /// <summary>
        /// Call device command
        /// </summary>
        CallDevice,
        /// <summary>
        /// Calibrate device command
        /// </summary>
        Calibrate,
        /// <summary>
        /// Reset calibration command
        /// </summary>
        ResetCalibration,
        /// <summary>
        /// Save calibration command
        /// </summary>
        SaveCalibration,
        /// <summary>
        /// Load calibration command
        /// </summary>
        LoadCalibration,
        /// <summary>
        /// Display online data command
        /// </summary>
        DisplayOnlineData,
        /// <summary>
        /// Download logger data command
        /// </summary>
        DownloadData,
        /// <summary>
        /// Update coordinator command
        /// </summary>
        UploadFirmareToCoordinator,
        /// <summary>
        /// Update device command
        /// </summary>
        UploadFirmwareToLogger,
        /// <summary>
        /// Cancel update command
        /// </summary>
        CancelFirmwareUpdate,
        /// <summary>
        /// Reset alarm command
        /// </summary>
        ResetAlarm,
        /// <summary>
        /// Define sensor command
        /// </summary>
        DefineSensor,
        /// <summary>
        /// Save factory default
        /// </summary>
        SaveCalibrationDataAsFactoryDefault,
        /// <summary>
        /// Restore factory default
        /// </summary>
        RestoreFactoryDefaultCalibrationData,
        /// <summary>
        /// Leave network
        /// </summary>
        RequestLeaveNetwork,
        /// <summary>
        /// Remove device
        /// </summary>
        RemoveDevice,
        /// <summary>
        /// Debug status
        /// </summary>
        DebugStatus,
        /// <summary>
        /// Lock Network
        /// </summary>
        LockNetwork,
        /// <summary>
        /// Form new network
        /// </summary>
        FormNewNetwork,
        /// <summary>
        /// Refresh Network Connections
        /// </summary>
        RefreshNetworkConnections,
        /// <summary>
        /// Show network connections
        /// </summary>
        ShowNetworkConnections,
        /// <summary>
        /// Show network connections
        /// </summary>
        UpdateShowNetworkConnectionsLegend,
        /// <summary>
        /// Like the other members, this takes its value from its position, so adding members above
        /// it changes the numbers of every later member.
        /// </summary>
        DebugCommand,
        /// <summary>
        /// Cancel download command
        /// </summary>
        CancelDownload,
        /// <summary>
        /// Signal Test
        /// </summary>
        SignalTest,
       /// <summary>
        /// Make curent device as a router or change back to normal mode
       /// </summary>
        EnableDisableRepeaterMode,
        SendClock,
        SetExternalAlarm,
        ClearExternalAlarm,
        StopAll,
        RunAll,
        Reset,
        TurnOff,
        DownloadMaintenanceLog,
        RepeaterTransmissionLeveLTest,
        ChangeDNR900ToRepeater,
        ChangeDNR900ToReceiver,
        ChangeDNR900ToSubstituteReceiver,
        /// <summary>
        /// Data net device filter 
        /// </summary>
        DataNetDeviceFilter,
        ClearCommunicationCounters,
        CoolTrakModemSettings
    }
}

namespace DataNetBase.Devices
{
    public delegate void OnOnlineDeviceCountChangeDelegate(object sender, EventArgs e);
    public delegate void OpenMultiSetupDialogDelegate(DeviceList<GenericDevice> DeviceInfoList, GenericDevice ClickedDevice);
    internal delegate string[] GetDeviceNameListDelegate();
    internal delegate void DeviceManagerReadyDelegate(Form Parent);

    public delegate void OnDeviceAddedToListDelegate(GenericDevice Item);
    public delegate void OnItemAddedToListDelegate(object item);

    [System.ComponentModel.Browsable(false)]
    [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
    internal delegate void OnDeviceOfflineStateChangeDelegate(object sender, bool Offline);

    public delegate void OnDeviceReconnectedDelegate(GenericDevice deviceInfo);
    public delegate void OnDeviceCalibratedDelegate(GenericDevice deviceInfo, bool success);
}
