/*
 * Holds the setup to be written to a data logger: logger-wide settings inherited from
 * CommandParameters, plus four external sensor slots filled from the device's own sensor list at
 * positions 2 to 5. The two UpdateSensorParameters overloads and UpdateLoggerParameters overwrite
 * parts of that setup. IsSetupCommandParametersValid checks the whole setup.
 * CreateSensorSetupCommadsList runs that check first, then turns each external slot that differs
 * from the device's reported sensor into its own CommandParameters, tagged with the slot index.
 * ResetSetupCommandParameters clears enable flags and sampling counts in place. A second class
 * only carries a list of contact entries for alert sending.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

namespace DataNetAPI
{
    /// <summary>
    /// Slot i of SensorInfoArray always pairs with DataNetDeviceInfo.SensorInfoList[i + 2]. The
    /// constructor and SensorSetupIsTheSame both use that offset, so changing it in one place
    /// breaks the comparison that decides which sensor commands get sent.
    /// </summary>
    public class SetupCommandParameters : CommandParameters
    {
        #region SetupCommandParameters fields

        /// <summary>
        /// Sensor information - for external sensors (sensors 3,4,5,6)
        /// </summary>
        public DataNetBase.Sensors.SensorInformation[] SensorInfoArray;
        #endregion

        /// <summary>
        /// Creates an instance of SetupCommandParameters according to the given DataNetDeviceInfo. 
        /// </summary>
        /// <param name="DataNetDeviceInfoSource">To identify the device type and sensor information.</param>
        public SetupCommandParameters(DataNetDevice DataNetDeviceInfoSource) : base(DataNetDeviceInfoSource)
        {
            // A slot stays null when the device list is null or has no entry at i + 2. For
            // example, a list of 4 entries fills slots 0 and 1 only, because for i = 2 the check 4
            // > 4 fails, and slots 2 and 3 remain null.
            SensorInfoArray = new DataNetBase.Sensors.SensorInformation[4];
            for (byte i = 0; i < 4; i++)
            {
                if (DataNetDeviceInfoSource.SensorInfoList != null)
                    if (DataNetDeviceInfoSource.SensorInfoList.Count > i + 2)
                        SensorInfoArray[i] = CreateSensorInfoCommandParameters(DataNetDeviceInfoSource.SensorInfoList[i + 2]);
            }
        }


        #region Internal functions

        /// <summary>
        /// Stores the sensor carried by a per-sensor command in the slot named by its
        /// ExternalSensorIndex, the same index CreateSensorSetupCommadsList writes. An index
        /// outside 0..3 is ignored without error, so nothing changes and no exception is raised.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        internal void UpdateSensorParameters(CommandParameters SensorCommandParameters)
        {
            if ((SensorCommandParameters.ExternalSensorIndex < 0) || (SensorCommandParameters.ExternalSensorIndex > 3)) return;
            SensorInfoArray[SensorCommandParameters.ExternalSensorIndex] = DataNetBase.Sensors.SensorInformation.Create(SensorCommandParameters.SensorInfo, null);
        }

        /// <summary>
        /// Updates SensorInfoArray parameters.
        /// </summary>
        /// <param name="SensorInfo">Sensor information.</param>
        /// <param name="SensorIndex">Sensor index: Internal Temperature index=0 (DNL808) or External sensor index=0..3</param>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        internal void UpdateSensorParameters(DataNetBase.Sensors.SensorInformation SensorInfo, int SensorIndex)
        {
            // On a DNL808, index 0 means the internal temperature sensor. Its thresholds and
            // enable flags go to the inherited internal temperature fields and the method returns
            // before touching the array, so slot 0 of SensorInfoArray cannot be set through this
            // overload on that device.
            if (DataNetDeviceInfo.DeviceType == DeviceTypeEnum.DNL808)
            {
                if (SensorIndex == 0)
                {
                    InternalTemperatureHighAlarmValue = SensorInfo.HighAlarmValue;
                    InternalTemperatureLowAlarmValue = SensorInfo.LowAlarmValue;
                    InternalTemperatureHighWarningValue = SensorInfo.HighWarningValue;
                    InternalTemperatureLowWarningValue = SensorInfo.LowWarningValue;
                    InternalTemperatureActiveHighAlarm = SensorInfo.ActiveHighAlarm;
                    InternalTemperatureActiveLowAlarm = SensorInfo.ActiveLowAlarm;
                    InternalTemperatureActiveHighWarning = SensorInfo.ActiveHighWarning;
                    InternalTemperatureActiveLowWarning = SensorInfo.ActiveLowWarning;
                    return;
                }
            }

            // Reached for any other device type, or for a DNL808 with an index other than 0.
            // Indexes such as -1 or 4 are dropped silently, and 0..3 replace the whole slot with a
            // new SensorInformation built by Create.
            if ((SensorIndex < 0) || (SensorIndex > 3)) return;
            SensorInfoArray[SensorIndex] = DataNetBase.Sensors.SensorInformation.Create(SensorInfo, null);
        }


        /// <summary>
        /// Updates Logger parameters.
        /// </summary>
        /// <param name="LoggerCommandParameters">Device logger setting parameters.</param>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        internal void UpdateLoggerParameters(CommandParameters LoggerCommandParameters)
        {
            // Copies the logger-wide settings field by field from the given parameters. The
            // external sensor slots in SensorInfoArray are left untouched by this method.
            SendCommand = LoggerCommandParameters.SendCommand;
            CommandOpCode = LoggerCommandParameters.CommandOpCode;
            Comment = LoggerCommandParameters.Comment;

            DataLoggerMode = LoggerCommandParameters.DataLoggerMode;
            DataLoggerMode2 = LoggerCommandParameters.DataLoggerMode2;

            TimeBetweenSamples = LoggerCommandParameters.TimeBetweenSamples;
            NumberOfSamplesBetweenTransmissions = LoggerCommandParameters.NumberOfSamplesBetweenTransmissions;
            InternalTemperatureState = LoggerCommandParameters.InternalTemperatureState;
            InternalTemperatureHighAlarmValue = LoggerCommandParameters.InternalTemperatureHighAlarmValue;
            InternalTemperatureLowAlarmValue = LoggerCommandParameters.InternalTemperatureLowAlarmValue;
            InternalTemperatureHighWarningValue = LoggerCommandParameters.InternalTemperatureHighWarningValue;
            InternalTemperatureLowWarningValue = LoggerCommandParameters.InternalTemperatureLowWarningValue;
            InternalTemperatureActiveHighAlarm = LoggerCommandParameters.InternalTemperatureActiveHighAlarm;
            InternalTemperatureActiveLowAlarm = LoggerCommandParameters.InternalTemperatureActiveLowAlarm;
            InternalTemperatureActiveHighWarning = LoggerCommandParameters.InternalTemperatureActiveHighWarning;
            InternalTemperatureActiveLowWarning = LoggerCommandParameters.InternalTemperatureActiveLowWarning;

            // Humidity settings are copied only when the device reports an internal humidity
            // sensor. Otherwise this object keeps its current humidity values, whatever the source
            // parameters hold.
            if (DataNetDeviceInfo.InternalHumidityExists)
            {
                InternalHumidityState = LoggerCommandParameters.InternalHumidityState;
                InternalHumidityHighAlarmValue = LoggerCommandParameters.InternalHumidityHighAlarmValue;
                InternalHumidityLowAlarmValue = LoggerCommandParameters.InternalHumidityLowAlarmValue;
                InternalHumidityHighWarningValue = LoggerCommandParameters.InternalHumidityHighWarningValue;
                InternalHumidityLowWarningValue = LoggerCommandParameters.InternalHumidityLowWarningValue;
                InternalHumidityActiveHighAlarm = LoggerCommandParameters.InternalHumidityActiveHighAlarm;
                InternalHumidityActiveLowAlarm = LoggerCommandParameters.InternalHumidityActiveLowAlarm;
                InternalHumidityActiveHighWarning = LoggerCommandParameters.InternalHumidityActiveHighWarning;
                InternalHumidityActiveLowWarning = LoggerCommandParameters.InternalHumidityActiveLowWarning;
            }

            AlarmDelay = LoggerCommandParameters.AlarmDelay;
            PreAlarmDelay = LoggerCommandParameters.PreAlarmDelay;
            AlarmDuration = LoggerCommandParameters.AlarmDuration;
            NumberOfSamplesToAverage = LoggerCommandParameters.NumberOfSamplesToAverage;

            TCCompensationOn = LoggerCommandParameters.TCCompensationOn;
            CalibrationRunMode = LoggerCommandParameters.CalibrationRunMode;
        }

        /// <summary>
        /// Checks the sensor and logger setup parameters for validity.
        /// </summary>
        /// <param name="ErrorString">Error string if any parameter does not match its operating range.</param>
        public bool IsSetupCommandParametersValid(ref String ErrorString)
        {
            // Counts every active measurement channel, internal and external, and passes the total
            // to the logger check. For example, internal temperature on, humidity off and external
            // slots 0 and 2 active gives 1 + 0 + 2 = 3.
            int ActiveSensorsCounter = 0;

            if (InternalTemperatureActive)
                ++ActiveSensorsCounter;
            if (InternalHumidityActive)
                ++ActiveSensorsCounter;

            for (byte i = 0; i < 4; i++)
            {
                if (!ValidSensorSetupParameters(SensorInfoArray[i], ref ErrorString))
                {
                    // Whatever text the sensor check wrote is replaced by the generic sensor setup
                    // error. The first failing slot ends the scan, so later slots are neither
                    // checked nor counted.
                    ErrorString = DataNetExceptions.SensorSetupError;
                    return false;
                }
                else if(SensorInfoArray[i].ActiveSensor)
                    ++ActiveSensorsCounter;
            }

            // Only reached when all four slots pass their check. The logger check receives the
            // active channel count and ErrorString, and its answer is the final result.
            return ValidDataLoggerSetupParameters(ActiveSensorsCounter, ref ErrorString);
        }


        /// <summary>
        /// Creates the sensor seutup commands list.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal List<CommandParameters> CreateSensorSetupCommadsList(ref String ErrorString)
        {
            // Returns null, not an empty list, when validation fails. A valid setup that matches
            // the device, or a device type with no external sensor commands, yields an empty list
            // instead, so callers can tell the two cases apart.
            if (!IsSetupCommandParametersValid(ref ErrorString)) return null;

            List<CommandParameters> SensorSetupCommandList = new List<CommandParameters>();

            
                // These six device types can take up to four external sensor commands, one for
                // each slot that differs from the device. DNL804 is handled below, and any other
                // type gets an empty list.
                if ((DataNetDeviceInfo.DeviceType == DeviceTypeEnum.DNL910) || (DataNetDeviceInfo.DeviceType == DeviceTypeEnum.DNL920) || (DataNetDeviceInfo.DeviceType == DeviceTypeEnum.DNL910PA) || (DataNetDeviceInfo.DeviceType == DeviceTypeEnum.DNL920PA) || (DataNetDeviceInfo.DeviceType == DeviceTypeEnum.USB910) || (DataNetDeviceInfo.DeviceType == DeviceTypeEnum.USB920))
                {
                    for (byte i = 0; i < 4; i++)
                    {
                        if (!SensorSetupIsTheSame(i))
                        {
                            // ExternalSensorIndex records which slot the command came from, so it
                            // can be matched back to SensorInfoArray by
                            // UpdateSensorParameters(CommandParameters).
                            CommandParameters ExternalSensorCommandParameters = new CommandParameters(DataNetDeviceInfo, SensorInfoArray[i]);
                            ExternalSensorCommandParameters.ExternalSensorIndex = i;
                            SensorSetupCommandList.Add(ExternalSensorCommandParameters);
                        }
                    }
                }
                else if (DataNetDeviceInfo.DeviceType == DeviceTypeEnum.DNL804)
                {
                    // DNL804 only uses the first external slot; slots 1 to 3 are never compared or
                    // sent for it.
                    if (!SensorSetupIsTheSame(0))
                    {
                        CommandParameters ExternalSensorCommandParameters = new CommandParameters(DataNetDeviceInfo, SensorInfoArray[0]);
                        ExternalSensorCommandParameters.ExternalSensorIndex = 0;
                        SensorSetupCommandList.Add(ExternalSensorCommandParameters);
                    }
                }

            return SensorSetupCommandList;
        }


        /// <summary>
        /// Compares the sensor setup with the setup on the device.
        /// If the setups are different allow sending new setup to the device.
        /// </summary>
        /// <param name="SensorInput">External Sensor Index</param>
        /// <returns>True - if the setups are the same. False - if different.</returns>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal bool SensorSetupIsTheSame(byte SensorInput)
        {
            // Every early return answers true, which means nothing to send: an index out of range,
            // an empty slot, no matching entry in the device list, or a device sensor that is
            // missing or not present. Slot 1, for example, is compared with device list entry 3.
            if ((SensorInput < 0) || (SensorInput >= 4) || (SensorInput >= SensorInfoArray.Length)) return true;

            DataNetBase.Sensors.SensorInformation ThisSensorInfo = SensorInfoArray[SensorInput];
            if (ThisSensorInfo == null) return true;

            if (DataNetDeviceInfo.SensorInfoList == null || (SensorInput + 2) >= DataNetDeviceInfo.SensorInfoList.Count) return true;

            DataNetBase.Sensors.SensorInformation DeviceSensorInfo = DataNetDeviceInfo.SensorInfoList[SensorInput + 2];
            if (DeviceSensorInfo == null || !DeviceSensorInfo.SensorExists) return true;

            // Compares type, name, unit, the five enable flags and the four thresholds in turn.
            // The first difference returns false, which makes CreateSensorSetupCommadsList add a
            // command for this slot.
            if (ThisSensorInfo.SensorType != DeviceSensorInfo.SensorType) return false;
            if (ThisSensorInfo.SensorName != DeviceSensorInfo.SensorName) return false;
            if (ThisSensorInfo.SensorUnit != DeviceSensorInfo.SensorUnit) return false;
            if (ThisSensorInfo.ActiveSensor != DeviceSensorInfo.ActiveSensor) return false;
            if (ThisSensorInfo.ActiveHighAlarm != DeviceSensorInfo.ActiveHighAlarm) return false;
            if (ThisSensorInfo.ActiveHighWarning != DeviceSensorInfo.ActiveHighWarning) return false;
            if (ThisSensorInfo.ActiveLowWarning != DeviceSensorInfo.ActiveLowWarning) return false;
            if (ThisSensorInfo.ActiveLowAlarm != DeviceSensorInfo.ActiveLowAlarm) return false;
            if (ThisSensorInfo.HighAlarmValue != DeviceSensorInfo.HighAlarmValue) return false;
            if (ThisSensorInfo.HighWarningValue != DeviceSensorInfo.HighWarningValue) return false;
            if (ThisSensorInfo.LowWarningValue != DeviceSensorInfo.LowWarningValue) return false;
            if (ThisSensorInfo.LowAlarmValue != DeviceSensorInfo.LowAlarmValue) return false;

            return true;
        }


        /// <summary>
        /// Resets Setup command parameters: Sets all sensors on device off, Logger off.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        internal void ResetSetupCommandParameters()
        {
            // DNL808: Internal Temperature Sensor is On
            if (DataNetDeviceInfo.DeviceType == DeviceTypeEnum.DNL808)
                InternalTemperatureState = InternalTemperatureStateEnum.InternalTemperatureOnSendData;
            else
                InternalTemperatureState = InternalTemperatureStateEnum.InternalTemperatureOff;

            // Humidity is turned off and all eight internal temperature and humidity alarm and
            // warning flags are cleared on every device type. The threshold values themselves are
            // kept.
            InternalHumidityState = InternalHumidityStateEnum.InternalHumidityOff;
            InternalTemperatureActiveHighAlarm = InternalTemperatureActiveHighWarning = InternalTemperatureActiveLowAlarm = InternalTemperatureActiveLowWarning = false;
            InternalHumidityActiveHighAlarm = InternalHumidityActiveHighWarning = InternalHumidityActiveLowAlarm = InternalHumidityActiveLowWarning = false;
            // The sampling interval and the number of samples between transmissions are both set
            // back to 1.
            TimeBetweenSamples = 1;
            NumberOfSamplesBetweenTransmissions = 1;

            // Sensor setup: external sensors are off
            for (byte i = 0; i < 4; i++)
            {
                // Null slots are skipped. Only the active flags are cleared, so
                // sensor type, name, unit and threshold values are kept.
                if (SensorInfoArray[i] == null) continue;
                SensorInfoArray[i].ActiveHighAlarm = false;
                SensorInfoArray[i].ActiveHighWarning = false;
                SensorInfoArray[i].ActiveLowAlarm = false;
                SensorInfoArray[i].ActiveLowWarning = false;
                // Clearing ActiveSensor makes SensorSetupIsTheSame report a difference from any
                // device sensor that is still active, so that slot is sent on the next command
                // list.
                SensorInfoArray[i].ActiveSensor = false;
                SensorInfoArray[i].UserDefinedSensor = false;
            }
        }
        #endregion
    }

    /// <summary>
    /// Send alerts: List of contacts.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
    internal class GSMContactsCommandParameters : CommandParameters
    {
        #region STRINGS CONTACTS INFO RESPECTIVLY
        /// <summary>
        /// Not created by the constructor, so it is null until a caller assigns a list.
        /// </summary>
        internal List<DataNetBase.ContactInformation> ContactInfoList;
        #endregion


        /// <summary>
        /// Constructor.
        /// </summary>
        public GSMContactsCommandParameters()
        {}
    }
}
