/*
 * Declares namespace-level delegates for sensor alarm status changes and queue progress updates,
 * plus an internal serial mode enumeration.
 */
using DataNetBase;
using DataNetBase.Sensors;
using System;
using System.ComponentModel;

namespace DataNetAPI
{
    #region Global Declarations
    #region Alarm Events
    /// <summary>
    /// Handlers receive the device, the sensor index, the alarm time, the new alarm status and its
    /// value.
    /// </summary>
    public delegate void SensorAlarmStatusChangedEventHandler(DataNetDevice DataNetDeviceInfo, SensorIndexEnum SensorIndexE,
        DateTime AlarmTime, AlarmStatusEnum AlarmStatus, float AlarmValue);
    #endregion

    #region Enumerations
    /// <summary>
    /// Hidden from IntelliSense and property grids.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    internal enum SerialModeEnum : byte { Coordinator, Logger };
    #endregion

    #region Event Handlers
    public delegate void UpdateQueueProgressEventHandler(object sender, DataNetDeviceEventArgs e);
    #endregion
    #endregion
}
