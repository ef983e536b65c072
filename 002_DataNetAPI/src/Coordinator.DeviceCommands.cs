/*
 * Turns device-level requests into queued radio commands. Each method checks the target device
 * (present, online, and for most not a repeater or the coordinator), builds a CommandParameters
 * with one of the Create* builders, and passes it to AddCommandToQueue. An OK result only means
 * the command was queued, not that the device answered. Calibration requests go through
 * CreateCalibrationCommands instead of a single queue call, and the two receiver methods accept
 * only the device connected over USB.
 */
using System.Collections.Generic;
using System.ComponentModel;
using DataNetBase;
using DataNetBase.Devices;
using DataNetBase.Sensors;

namespace DataNetAPI
{
    // The device commands DataNetDevice calls, built from the Create*/Send* pieces like the other public API methods.
    public partial class Coordinator
    {
        // Bit masks named by their binary pattern.
        private const byte B00000100 = 0x04, B00001000 = 0x08, B00001111 = 0x0F, B11110000 = 0xF0;

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal APIResult SetupLoggerAndSensors(DataNetDevice DataNetDeviceInfo, SetupCommandParameters SetupCommand)
        {
            // The logger setup is queued first, and the sensor setups are queued behind it in
            // array order only if that step succeeded.
            APIResult Result = SetupLogger(DataNetDeviceInfo, SetupCommand);
            // DNL808 carries its only sensor in the logger setup.
            if (Result != APIResult.OK || DataNetDeviceInfo.DeviceType == DeviceTypeEnum.DNL808)
                return Result;
            // Null entries and sensors marked as not existing are skipped. The result of each
            // SetupSensor call is not checked, so the return value reports only the logger step.
            foreach (SensorInformation SensorInfo in SetupCommand.SensorInfoArray)
            {
                if (SensorInfo != null && SensorInfo.SensorExists)
                    SetupSensor(DataNetDeviceInfo, new CommandParameters(DataNetDeviceInfo, SensorInfo));
            }
            return Result;
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal APIResult SetupLogger(DataNetDevice DataNetDeviceInfo, CommandParameters SetupCommand)
        {
            // Rejected when either argument is null, when the target is a repeater or the
            // coordinator, or when it is marked offline; in those cases nothing is queued.
            if (DataNetDeviceInfo != null && SetupCommand != null && DataNetDeviceInfo.IsRepeaterOrCoordinator() == false && DataNetDeviceInfo.Offline == false)
            {
                this.AddCommandToQueue(CreateDataLoggerSetupCommand(SetupCommand));
                return APIResult.OK;
            }
            return APIResult.InvalidParametersOrDeviceIsUnpluggedOrLeftNetwork;
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal APIResult SetupSensor(DataNetDevice DataNetDeviceInfo, CommandParameters SensorSetupCommand)
        {
            // Same checks as SetupLogger; SetupLoggerAndSensors calls this once for each existing
            // sensor.
            if (DataNetDeviceInfo != null && SensorSetupCommand != null && DataNetDeviceInfo.IsRepeaterOrCoordinator() == false && DataNetDeviceInfo.Offline == false)
            {
                this.AddCommandToQueue(CreateSensorSetupCommand(SensorSetupCommand));
                return APIResult.OK;
            }
            return APIResult.InvalidParametersOrDeviceIsUnpluggedOrLeftNetwork;
        }

        // Sends E_RESET_DEVICE / E_TURN_OFF_DEVICE as plain basic commands.
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal APIResult ResetDevice(DataNetDevice DataNetDeviceInfo)
        {
            // The builder runs only for a non-null device. A null device reaches
            // QueueDeviceCommand with a null command and is rejected there before anything is
            // queued.
            return QueueDeviceCommand(DataNetDeviceInfo, DataNetDeviceInfo == null ? null : CreateCommand(DataNetDeviceInfo, OpCodeEnum.ResetDevice));
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal APIResult TurnOffDevice(DataNetDevice DataNetDeviceInfo)
        {
            return QueueDeviceCommand(DataNetDeviceInfo, DataNetDeviceInfo == null ? null : CreateCommand(DataNetDeviceInfo, OpCodeEnum.TurnOffDevice));
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal APIResult CalibrateSensor2Points(DataNetDevice DataNetDeviceInfo, SensorTypeEnum SensorType, bool AllInputs, byte InputNumber,
                                                 double Ref1, double Ref2, double Measured1, double Measured2, bool ApplyToAllTC)
        {
            float NewGain, NewOffset;
            // CalculateGainOffset works out the new gain and offset from the two
            // reference/measured pairs. If it returns false, the call fails with the same code as
            // a missing or offline device.
            if (DataNetDeviceInfo != null && DataNetDeviceInfo.IsRepeaterOrCoordinator() == false && DataNetDeviceInfo.Offline == false
                && DataNetDeviceInfo.CalculateGainOffset(SensorType, Ref1, Ref2, Measured1, Measured2, out NewGain, out NewOffset))
            {
                // The list built here becomes calibration commands through
                // CreateCalibrationCommands, and that method's result is returned unchanged.
                List<CalibrationParameters> CalibrationParametersList = DataNetDeviceInfo.CreateNewCalibrationParameters(SensorType, AllInputs, InputNumber, false, NewGain, NewOffset, ApplyToAllTC);
                return this.CreateCalibrationCommands(DataNetDeviceInfo, SensorType, CalibrationParametersList);
            }
            return APIResult.InvalidParametersOrDeviceIsUnpluggedOrLeftNetwork;
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal APIResult ResetCalibration(DataNetDevice DataNetDeviceInfo, SensorTypeEnum SensorType, byte InputNumber, bool AllInputs)
        {
            // Any failed check here reports Device_Not_Found, unlike the other methods, which
            // report InvalidParametersOrDeviceIsUnpluggedOrLeftNetwork.
            if (DataNetDeviceInfo != null && !DataNetDeviceInfo.IsRepeaterOrCoordinator() && !DataNetDeviceInfo.Offline)
                return CreateCalibrationCommands(DataNetDeviceInfo, SensorType, DataNetDeviceInfo.CreateResetedCalibrationParameters(SensorType, InputNumber, AllInputs));
            return APIResult.Device_Not_Found;
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal APIResult RestoreFactoryDefaultCalibrationInformation(DataNetDevice DataNetDeviceInfo)
        {
            // On its own, QueueDeviceCommand rejects only the coordinator type and would let a
            // repeater through, so repeaters and the coordinator are turned away here first.
            if (DataNetDeviceInfo != null && DataNetDeviceInfo.IsRepeaterOrCoordinator())
                return APIResult.InvalidParametersOrDeviceIsUnpluggedOrLeftNetwork;
            return QueueDeviceCommand(DataNetDeviceInfo, DataNetDeviceInfo == null ? null : CreateRestoreFactoryDefaultCalibrationDataCommand(DataNetDeviceInfo));
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal APIResult ToggleLoggerRepeaterMode(DataNetDevice DataNetDeviceInfo)
        {
            // The current StatusRun value is passed to the builder, so the command that is built
            // depends on the state the device is believed to be in now.
            return QueueDeviceCommand(DataNetDeviceInfo, DataNetDeviceInfo == null ? null : CreateEnableDisableLoggerRouterModeCommand(DataNetDeviceInfo, DataNetDeviceInfo.StatusRun));
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal APIResult SignalTest(DataNetDevice DataNetDeviceInfo)
        {
            return QueueDeviceCommand(DataNetDeviceInfo, DataNetDeviceInfo == null ? null : CreateMiniDataNetStartSignalTestCommand(DataNetDeviceInfo));
        }

        // The device answers with its event log (opcodes FB/FC/FE), which ZigBeePrintFWEventLog saves to the maintenance log.
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal APIResult DownloadMaintenanceLog(DataNetDevice DataNetDeviceInfo)
        {
            // Sent as a debug command with an empty payload.
            return QueueDeviceCommand(DataNetDeviceInfo, DataNetDeviceInfo == null ? null : CreateDebugCommand(DataNetDeviceInfo, (byte)OpCodeEnum.SendErrorDebugMessageFB, ""));
        }

        // Direct (mode 1) then indirect (mode 2) radiation; ZigBeeRepeaterTransmissionLevelTestReplyFunc reports each.
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal APIResult RepeaterTransmissionLevelTest(DataNetDevice DataNetDeviceInfo)
        {
            APIResult Result = QueueDeviceCommand(DataNetDeviceInfo, DataNetDeviceInfo == null ? null : CreateRepeaterTransmissionLevelTestCommand(DataNetDeviceInfo, 1));
            // The mode 2 test is queued only after mode 1 was accepted, which keeps the two in
            // order; if mode 1 is rejected, neither runs.
            if (Result == APIResult.OK)
                this.AddCommandToQueue(CreateRepeaterTransmissionLevelTestCommand(DataNetDeviceInfo, 2));
            return Result;
        }

        // The receiver on this port is changed directly, like SendChangeDeviceTypeCommand sends it.
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal APIResult ChangeDNR900Mode(DataNetDevice DataNetDeviceInfo, DeviceTypeEnum NewDeviceType)
        {
            // Only the device object held as USBConnectedDeviceInfo is accepted; any other device
            // is rejected even if it is online.
            if (DataNetDeviceInfo == null || DataNetDeviceInfo != this.USBConnectedDeviceInfo)
                return APIResult.InvalidParametersOrDeviceIsUnpluggedOrLeftNetwork;
            this.AddCommandToQueue(CreateDeviceUnitTypeCommand(DataNetDeviceInfo, (byte)NewDeviceType));
            return APIResult.OK;
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal APIResult UpdateReceiversClock(DataNetDevice DataNetDeviceInfo)
        {
            if (DataNetDeviceInfo == null || DataNetDeviceInfo != this.USBConnectedDeviceInfo)
                return APIResult.InvalidParametersOrDeviceIsUnpluggedOrLeftNetwork;
            // The clock goes out through SendClockMessage rather than through a queued command.
            SendClockMessage();
            return APIResult.OK;
        }

        // Queues a command for an online device other than the main receiver.
        private APIResult QueueDeviceCommand(DataNetDevice DataNetDeviceInfo, CommandParameters Command)
        {
            // Only the coordinator type is excluded here, so repeaters pass. A caller that must
            // also exclude repeaters checks IsRepeaterOrCoordinator before calling.
            if (DataNetDeviceInfo != null && DataNetDeviceInfo.DeviceType != DeviceTypeEnum.ZigBeeCoordinator && DataNetDeviceInfo.Offline == false)
            {
                this.AddCommandToQueue(Command);
                return APIResult.OK;
            }
            return APIResult.InvalidParametersOrDeviceIsUnpluggedOrLeftNetwork;
        }
    }
}
