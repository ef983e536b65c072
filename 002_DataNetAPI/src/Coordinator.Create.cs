/*
 * Builds the command objects that the coordinator sends to DataNet devices, and provides two byte
 * helpers used when a command is turned into bytes. Each Create method returns a new
 * CommandParameters, or a GSMContactsCommandParameters for the contact list. Each one sets an
 * opcode and a target device, and some also validate, clamp or derive fields on the way. Builders
 * that address the coordinator itself take USBConnectedDeviceInfo as the target, and most of them
 * return null when it is unset. Firmware-upload builders pick a direct or a routed opcode
 * depending on whether the target is the USB-connected unit. DateTime2Hex and AddLengthAndCRC
 * append packed timestamps and the length and checksum framing to a caller-supplied byte list.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Collections.Generic;

using DataNetBase;
using DataNetBase.Sensors;
using DataNetBase.Devices;

namespace DataNetAPI
{
    public partial class Coordinator
    {
        #region ***** Create Command *****
        /// <summary>
        /// Builds a fresh logger setup command from a caller-filled request instead of sending the
        /// request itself. The result gets an opcode chosen by device type, a setup signature one
        /// higher than the device's current one, and the caller's sampling, alarm and mode
        /// settings. Device types with fixed internal sensors have some of these settings forced,
        /// whatever the request contains.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal CommandParameters CreateDataLoggerSetupCommand(CommandParameters myCommand)
        {
            CommandParameters myNewCommand = new CommandParameters();

            // DNL804, DNL808 and DNL810 each get their own MiniDataNet setup opcode. Every other
            // device type, including unknown ones, falls through to SetupZigBeeDataLogger.
            if (myCommand.DataNetDeviceInfo.DeviceType == DeviceTypeEnum.DNL804)
                myNewCommand.CommandOpCode = OpCodeEnum.MiniDataNetExternalSensorLoggerSetup;
            else if (myCommand.DataNetDeviceInfo.DeviceType == DeviceTypeEnum.DNL808)
                myNewCommand.CommandOpCode = OpCodeEnum.MiniDataNetTemperatureSensorSetup;
            else if (myCommand.DataNetDeviceInfo.DeviceType == DeviceTypeEnum.DNL810)
                myNewCommand.CommandOpCode = OpCodeEnum.MiniDataNetTemperatureHumiditySensorSetup;
            else
                myNewCommand.CommandOpCode = OpCodeEnum.SetupZigBeeDataLogger;


            myNewCommand.DataNetDeviceInfo = myCommand.DataNetDeviceInfo;
            // Increments the signature stored on the device, wrapping in byte arithmetic, and
            // lifts a result of zero to one, so a setup command never carries signature 0. For
            // example, 5 gives 6, while 255 wraps to 0 and Math.Max turns that into 1.
            myNewCommand.SetupSignature = Math.Max((byte)(myNewCommand.DataNetDeviceInfo.SetupSignature + 1), (byte)1);
            myNewCommand.Comment = myCommand.Comment;
            myNewCommand.TimeBetweenSamples = myCommand.TimeBetweenSamples;
            myNewCommand.NumberOfSamplesBetweenTransmissions = myCommand.NumberOfSamplesBetweenTransmissions;
            myNewCommand.NumberOfSamplesToAverage = myCommand.NumberOfSamplesToAverage;
            // DNL808 and DNL810 always get InternalTemperatureOnSendData, whatever state the
            // caller asked for. Other types take the requested state unchanged. The temperature
            // thresholds and enable flags below are copied for every type.
            if ((myCommand.DataNetDeviceInfo.DeviceType == DeviceTypeEnum.DNL808) || (myCommand.DataNetDeviceInfo.DeviceType == DeviceTypeEnum.DNL810))
                myNewCommand.InternalTemperatureState = InternalTemperatureStateEnum.InternalTemperatureOnSendData;
            else myNewCommand.InternalTemperatureState = myCommand.InternalTemperatureState;
            myNewCommand.InternalTemperatureHighAlarmValue = myCommand.InternalTemperatureHighAlarmValue;
            myNewCommand.InternalTemperatureLowAlarmValue = myCommand.InternalTemperatureLowAlarmValue;
            myNewCommand.InternalTemperatureHighWarningValue = myCommand.InternalTemperatureHighWarningValue;
            myNewCommand.InternalTemperatureLowWarningValue = myCommand.InternalTemperatureLowWarningValue;
            myNewCommand.InternalTemperatureActiveHighAlarm = myCommand.InternalTemperatureActiveHighAlarm;
            myNewCommand.InternalTemperatureActiveHighWarning = myCommand.InternalTemperatureActiveHighWarning;
            myNewCommand.InternalTemperatureActiveLowAlarm = myCommand.InternalTemperatureActiveLowAlarm;
            myNewCommand.InternalTemperatureActiveLowWarning = myCommand.InternalTemperatureActiveLowWarning;
            // For DNL808 humidity is switched off, and none of the humidity thresholds or flags
            // are copied, so they keep whatever a new CommandParameters starts with. All other
            // types, DNL810 included, take the caller's humidity settings.
            if (myCommand.DataNetDeviceInfo.DeviceType == DeviceTypeEnum.DNL808)
            {
                myNewCommand.InternalHumidityState = InternalHumidityStateEnum.InternalHumidityOff;
            }
            else
            {
                myNewCommand.InternalHumidityState = myCommand.InternalHumidityState;
                myNewCommand.InternalHumidityHighAlarmValue = myCommand.InternalHumidityHighAlarmValue;
                myNewCommand.InternalHumidityLowAlarmValue = myCommand.InternalHumidityLowAlarmValue;
                myNewCommand.InternalHumidityHighWarningValue = myCommand.InternalHumidityHighWarningValue;
                myNewCommand.InternalHumidityLowWarningValue = myCommand.InternalHumidityLowWarningValue;
                myNewCommand.InternalHumidityActiveHighAlarm = myCommand.InternalHumidityActiveHighAlarm;
                myNewCommand.InternalHumidityActiveHighWarning = myCommand.InternalHumidityActiveHighWarning;
                myNewCommand.InternalHumidityActiveLowAlarm = myCommand.InternalHumidityActiveLowAlarm;
                myNewCommand.InternalHumidityActiveLowWarning = myCommand.InternalHumidityActiveLowWarning;
            }
            // The mode bytes, alarm timing, compensation and calibration run mode are passed
            // through as given, without range checks.
            myNewCommand.DataLoggerMode = myCommand.DataLoggerMode;
            myNewCommand.DataLoggerMode2 = myCommand.DataLoggerMode2;
            myNewCommand.AlarmDelay = myCommand.AlarmDelay;
            myNewCommand.PreAlarmDelay = myCommand.PreAlarmDelay;
            myNewCommand.AlarmDuration = myCommand.AlarmDuration;
            myNewCommand.TCCompensationOn = myCommand.TCCompensationOn;
            myNewCommand.CalibrationRunMode = myCommand.CalibrationRunMode;
            return myNewCommand;
        }

        /// <summary>
        /// Builds a sensor setup command for one external sensor slot. DNL804 uses the MiniDataNet
        /// sensor opcode and every other type uses the ZigBee one. The slot index and sensor type
        /// are normalized before they are copied.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal CommandParameters CreateSensorSetupCommand(CommandParameters myCommand)
        {
            CommandParameters myNewCommand = new CommandParameters();

            if (myCommand.DataNetDeviceInfo.DeviceType == DeviceTypeEnum.DNL804)
                myNewCommand.CommandOpCode = OpCodeEnum.MiniDataNetExternalSensorSensorSetup;
            else
                myNewCommand.CommandOpCode = OpCodeEnum.SetupZigBeeDataLoggerSensor;

            myNewCommand.DataNetDeviceInfo = myCommand.DataNetDeviceInfo;
            // Clamps the slot index into 0..3. For example, 7 becomes 3 and -2 becomes 0. The
            // clamped value is written back into the caller's request object as well as into the
            // new command.
            if (myCommand.ExternalSensorIndex > 3)
            {
                myCommand.ExternalSensorIndex = 3;
            }
            else if (myCommand.ExternalSensorIndex < 0)
            {
                myCommand.ExternalSensorIndex = 0;
            }
            // Compares enum values as integers so that values outside the declared range can be
            // caught. Anything below EmptySetting becomes EmptySetting, and anything above
            // UserDefined becomes Pressure. These changes are also written back into the caller's
            // SensorInfo.
            if ((int)myCommand.SensorInfo.SensorType < (int)SensorTypeEnum.EmptySetting)
            {
                myCommand.SensorInfo.SensorType = SensorTypeEnum.EmptySetting;
            }
            else if ((int)myCommand.SensorInfo.SensorType > (int)SensorTypeEnum.UserDefined)
            {
                myCommand.SensorInfo.SensorType = SensorTypeEnum.Pressure;
            }

            // Copies every sensor field only after the normalization above, so the new command
            // always carries the clamped index and type.
            myNewCommand.ExternalSensorIndex = myCommand.ExternalSensorIndex;
            myNewCommand.SensorInfo.SensorType = myCommand.SensorInfo.SensorType;
            myNewCommand.SensorInfo.SensorName = myCommand.SensorInfo.SensorName;
            myNewCommand.SensorInfo.SensorUnit = myCommand.SensorInfo.SensorUnit;
            myNewCommand.SensorInfo.ActiveSensor = myCommand.SensorInfo.ActiveSensor;
            myNewCommand.SensorInfo.SensorType = myCommand.SensorInfo.SensorType;
            myNewCommand.SensorInfo.UserDefinedSensor = myCommand.SensorInfo.UserDefinedSensor;
            myNewCommand.SensorInfo.StartValue = myCommand.SensorInfo.StartValue;
            myNewCommand.SensorInfo.StepValue = myCommand.SensorInfo.StepValue;
            myNewCommand.SensorInfo.DefinedSensorDecimalPointLocation = myCommand.SensorInfo.DefinedSensorDecimalPointLocation;
            myNewCommand.SensorInfo.SensorMinimum = myCommand.SensorInfo.SensorMinimum;
            myNewCommand.SensorInfo.SensorMaximum = myCommand.SensorInfo.SensorMaximum;
            myNewCommand.SensorInfo.DefinedFirstValue = myCommand.SensorInfo.DefinedFirstValue;
            myNewCommand.SensorInfo.DefinedSecondValue = myCommand.SensorInfo.DefinedSecondValue;
            myNewCommand.SensorInfo.HighAlarmValue = myCommand.SensorInfo.HighAlarmValue;
            myNewCommand.SensorInfo.LowAlarmValue = myCommand.SensorInfo.LowAlarmValue;
            myNewCommand.SensorInfo.HighWarningValue = myCommand.SensorInfo.HighWarningValue;
            myNewCommand.SensorInfo.LowWarningValue = myCommand.SensorInfo.LowWarningValue;
            myNewCommand.SensorInfo.ActiveHighAlarm = myCommand.SensorInfo.ActiveHighAlarm;
            myNewCommand.SensorInfo.ActiveHighWarning = myCommand.SensorInfo.ActiveHighWarning;
            myNewCommand.SensorInfo.ActiveLowAlarm = myCommand.SensorInfo.ActiveLowAlarm;
            myNewCommand.SensorInfo.ActiveLowWarning = myCommand.SensorInfo.ActiveLowWarning;
            return myNewCommand;
        }

        /// <summary>
        /// This builder and the similar ones below only pair an opcode with a target device. The
        /// device's own data decides where the command is routed when it is sent.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal CommandParameters CreateRequestGSMContactInformationCommand(DataNetDevice DataNetDeviceInfo)
        {
            CommandParameters myNewCommand = new CommandParameters();

            myNewCommand.CommandOpCode = OpCodeEnum.RequestGSMContactInformation;
            myNewCommand.DataNetDeviceInfo = DataNetDeviceInfo;
            return myNewCommand;
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal CommandParameters CreateRequestDNSAddressPortCommand(DataNetDevice DataNetDeviceInfo)
        {
            CommandParameters myNewCommand = new CommandParameters();

            myNewCommand.CommandOpCode = OpCodeEnum.RequestDNSAddressPort;
            myNewCommand.DataNetDeviceInfo = DataNetDeviceInfo;
            return myNewCommand;
        }

        /// <summary>
        /// CheckConnectionStatus defaults to false, so callers that only want the status can omit
        /// it.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal CommandParameters CreateDataLoggerStatusRequestCommand(DataNetDevice DataNetDeviceInfo, bool CheckConnectionStatus = false)
        {
            CommandParameters myNewCommand = new CommandParameters();

            myNewCommand.CommandOpCode = OpCodeEnum.RequestZigBeeStatus;
            myNewCommand.DataNetDeviceInfo = DataNetDeviceInfo;
            myNewCommand.CheckConnectionStatus = CheckConnectionStatus;
            return myNewCommand;
        }

        /// <summary>
        /// Unlike the sensor setup builder, this builder passes ExternalSensorIndex through without
        /// clamping it.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal CommandParameters CreateSensorStatusRequestCommand(DataNetDevice DataNetDeviceInfo, byte ExternalSensorIndex)
        {
            CommandParameters myNewCommand = new CommandParameters();

            myNewCommand.CommandOpCode = OpCodeEnum.RequestZigBeeSensorStatus;
            myNewCommand.DataNetDeviceInfo = DataNetDeviceInfo;
            myNewCommand.ExternalSensorIndex = ExternalSensorIndex;
            return myNewCommand;
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal CommandParameters CreateCalibrationDataRequestCommand(DataNetDevice DataNetDeviceInfo, byte CalibrationMessageIndex)
        {
            CommandParameters myNewCommand = new CommandParameters();

            myNewCommand.CommandOpCode = OpCodeEnum.RequestCalibrationData;
            myNewCommand.DataNetDeviceInfo = DataNetDeviceInfo;
            myNewCommand.CalibrationMessageIndex = CalibrationMessageIndex;
            return myNewCommand;
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal CommandParameters CreateDataNetBeepCommand(DataNetDevice DataNetDeviceInfo)
        {
            CommandParameters myNewCommand = new CommandParameters();

            myNewCommand.CommandOpCode = OpCodeEnum.RequestZigBeeBeep;
            myNewCommand.DataNetDeviceInfo = DataNetDeviceInfo;
            return myNewCommand;
        }

        /// <summary>
        /// Builds one of two calibration write messages for the device, choosing the message by
        /// index.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal CommandParameters CreateCalibrationDataSetupCommand(DataNetDevice DataNetDeviceInfo, List<CalibrationParameters> NewCalibrationParameters, byte CalibrationMessageIndex)
        {
            CommandParameters myNewCommand = new CommandParameters();
            // Only index 1 selects SetCalibrationData1. Every other value, including 0 or 3,
            // selects SetCalibrationData2. The index itself is also stored unchanged in the
            // command.
            if (CalibrationMessageIndex == 1)
            {
                myNewCommand.CommandOpCode = OpCodeEnum.SetCalibrationData1;
            }
            else
            {
                myNewCommand.CommandOpCode = OpCodeEnum.SetCalibrationData2;
            }
            myNewCommand.DataNetDeviceInfo = DataNetDeviceInfo;
            myNewCommand.NewCalibrationParameters = NewCalibrationParameters;
            myNewCommand.CalibrationMessageIndex = CalibrationMessageIndex;
            return myNewCommand;
        }


        /// <summary>
        /// MiniDataNet calibration is sent as a single message, so there is no message index and
        /// one opcode is used for every call.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal CommandParameters CreateMiniDataNetCalibrationSetupCommand(DataNetDevice DataNetDeviceInfo, List<CalibrationParameters> NewCalibrationParameters)
        {
            CommandParameters myNewCommand = new CommandParameters();
            myNewCommand.CommandOpCode = OpCodeEnum.SetMiniDataNetCalibration;
            myNewCommand.DataNetDeviceInfo = DataNetDeviceInfo;
            myNewCommand.NewCalibrationParameters = NewCalibrationParameters;
            return myNewCommand;
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal CommandParameters CreateDownloadUnsentDataCommand(DataNetDevice DataNetDeviceInfo)
        {
            CommandParameters myNewCommand = new CommandParameters();

            myNewCommand.CommandOpCode = OpCodeEnum.DownloadUnsentData;
            myNewCommand.DataNetDeviceInfo = DataNetDeviceInfo;

            // Creating this command also resets DownloadStartTime on the given device info to
            // DateTime.MinValue. This is a side effect on the device object and happens before
            // anything is sent.
            DataNetDeviceInfo.DownloadStartTime = DateTime.MinValue;

            return myNewCommand;
        }

        /// <summary>
        /// Generic builder for opcodes that need no fields beyond the target device. The caller is
        /// responsible for passing an opcode that needs no other parameters.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal CommandParameters CreateCommand(DataNetDevice DataNetDeviceInfo, OpCodeEnum CommandOpCode)
        {
            CommandParameters myNewCommand = new CommandParameters();

            myNewCommand.CommandOpCode = CommandOpCode;
            myNewCommand.DataNetDeviceInfo = DataNetDeviceInfo;
            return myNewCommand;
        }


        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal CommandParameters CreateDownloadAllDataCommand(DataNetDevice DataNetDeviceInfo)
        {
            CommandParameters myNewCommand = new CommandParameters();

            myNewCommand.CommandOpCode = OpCodeEnum.DownloadAll;
            myNewCommand.DataNetDeviceInfo = DataNetDeviceInfo;
            return myNewCommand;
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal CommandParameters CreateCancelDownloadCommand(DataNetDevice DataNetDeviceInfo)
        {
            CommandParameters myNewCommand = new CommandParameters();

            myNewCommand.CommandOpCode = OpCodeEnum.CancelDownload;
            myNewCommand.DataNetDeviceInfo = DataNetDeviceInfo;
            return myNewCommand;
        }

        /// <summary>
        /// Sets the serial number of the given device. The coordinator's own serial number is set
        /// by the separate builder below.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal CommandParameters CreateSetSerialNumberCommand(DataNetDevice DataNetDeviceInfo, uint SerialNumber)
        {
            CommandParameters myNewCommand = new CommandParameters();

            myNewCommand.CommandOpCode = OpCodeEnum.SetSerialNumber;
            myNewCommand.DataNetDeviceInfo = DataNetDeviceInfo;
            myNewCommand.SerialNumber = SerialNumber;
            return myNewCommand;
        }

        /// <summary>
        /// Always targets USBConnectedDeviceInfo, whatever it currently holds, and carries a new
        /// comment together with the serial number.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal CommandParameters CreateSetCoordinatorSerialNumberCommand(uint SerialNumber, string NewComment)
        {
            CommandParameters myNewCommand = new CommandParameters();

            myNewCommand.CommandOpCode = OpCodeEnum.SetCoordinatorSerialNumber;
            myNewCommand.DataNetDeviceInfo = USBConnectedDeviceInfo;
            myNewCommand.SerialNumber = SerialNumber;
            myNewCommand.Comment = NewComment;
            return myNewCommand;
        }

        /// <summary>
        /// Builds the command that sets the network port and the DNS and APN strings. Each string
        /// is cut to at most 30 characters.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal CommandParameters CreateSetDNSAddressPortCommand(DataNetDevice DataNetDeviceInfo, uint PortNumber, string DNSString, string APNString)
        {
            CommandParameters myNewCommand = new CommandParameters();

            myNewCommand.CommandOpCode = OpCodeEnum.SetDNSAddressPort;
            myNewCommand.DataNetDeviceInfo = DataNetDeviceInfo;
            myNewCommand.PortNumber = PortNumber;
            myNewCommand.DNSString = DNSString;
            myNewCommand.APNString = APNString;
            // Length is read directly, so both strings must be non-null. A 40-character DNS name,
            // for example, is sent as its first 30 characters.
            if (myNewCommand.DNSString.Length > 30)
                myNewCommand.DNSString = myNewCommand.DNSString.Substring(0, 30);
            if (myNewCommand.APNString.Length > 30)
                myNewCommand.APNString = myNewCommand.APNString.Substring(0, 30);
            return myNewCommand;
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal CommandParameters CreateKeepGSMConnectionAliveCommand(DataNetDevice DataNetDeviceInfo)
        {
            CommandParameters myNewCommand = new CommandParameters();

            myNewCommand.CommandOpCode = OpCodeEnum.KeepGSMConnectionAlive;
            myNewCommand.DataNetDeviceInfo = DataNetDeviceInfo;
            return myNewCommand;
        }

        /// <summary>
        /// Returns a GSMContactsCommandParameters through the CommandParameters return type. Code
        /// that needs ContactInfoList later has to cast back to the derived type.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal CommandParameters CreateSetGSMContactInformationCommand(DataNetDevice DataNetDeviceInfo, List<ContactInformation> ContactInfoList)
        {
            GSMContactsCommandParameters myNewCommand = new GSMContactsCommandParameters();
            myNewCommand.DataNetDeviceInfo = DataNetDeviceInfo;
            myNewCommand.CommandOpCode = OpCodeEnum.SetGSMContactInformation;
            myNewCommand.ContactInfoList = ContactInfoList;
            return myNewCommand;
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal CommandParameters CreateResetAlarmCommand(DataNetDevice DataNetDeviceInfo)
        {
            CommandParameters myNewCommand = new CommandParameters();
            myNewCommand.CommandOpCode = OpCodeEnum.PCResetAlarm;
            myNewCommand.DataNetDeviceInfo = DataNetDeviceInfo;
            return myNewCommand;
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal CommandParameters CreateSaveCalibrationDataAsFactoryDefaultCommand(DataNetDevice DataNetDeviceInfo)
        {
            CommandParameters myNewCommand = new CommandParameters();
            myNewCommand.CommandOpCode = OpCodeEnum.SaveCalibrationDataAsFactoryDefault;
            myNewCommand.DataNetDeviceInfo = DataNetDeviceInfo;
            return myNewCommand;
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal CommandParameters CreateRestoreFactoryDefaultCalibrationDataCommand(DataNetDevice DataNetDeviceInfo)
        {
            CommandParameters myNewCommand = new CommandParameters();
            myNewCommand.CommandOpCode = OpCodeEnum.RestoreFactoryDefaultCalibrationData;
            myNewCommand.DataNetDeviceInfo = DataNetDeviceInfo;
            return myNewCommand;
        }

        /// <summary>
        /// Builds one firmware-upload packet, carrying the memory address, the data array and the
        /// start packet index into that array.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal CommandParameters CreateFileUploadPacketCommand(DataNetDevice DataNetDeviceInfo, int MemoryAddress, int StartPacketIndex, byte[] FirmwareDataArray)
        {
            CommandParameters myNewCommand = new CommandParameters();
            // The direct opcode is used only when the target is the USB-connected device (by == on
            // the two DataNetDevice values). Its type must also not be DNL910, DNL920, DNL910PA or
            // DNL920PA, and its type value must not be 0. Every other case, including remote
            // devices, uses the routed FileUploadPacket opcode.
            if (USBConnectedDeviceInfo == DataNetDeviceInfo && (DataNetDeviceInfo.DeviceType != DeviceTypeEnum.DNL910 && DataNetDeviceInfo.DeviceType != DeviceTypeEnum.DNL920 && DataNetDeviceInfo.DeviceType != DeviceTypeEnum.DNL910PA && DataNetDeviceInfo.DeviceType != DeviceTypeEnum.DNL920PA && (byte)DataNetDeviceInfo.DeviceType != 0))
                myNewCommand.CommandOpCode = OpCodeEnum.DirectFileUploadPacket;
            else myNewCommand.CommandOpCode = OpCodeEnum.FileUploadPacket;

            myNewCommand.DataNetDeviceInfo = DataNetDeviceInfo;
            myNewCommand.MemoryAddress = MemoryAddress;
            myNewCommand.FirmwareDataArray = FirmwareDataArray;
            myNewCommand.StartPacketIndex = StartPacketIndex;

            return myNewCommand;
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal CommandParameters CreateStartBootloadProcessCommand(DataNetDevice DataNetDeviceInfo)
        {
            CommandParameters myNewCommand = new CommandParameters();
            // Uses the same rule as the upload packet builder for choosing the direct or routed
            // bootload start, so the packets and the start command go the same way for a given
            // target.
            if (USBConnectedDeviceInfo == DataNetDeviceInfo && (DataNetDeviceInfo.DeviceType != DeviceTypeEnum.DNL910 && DataNetDeviceInfo.DeviceType != DeviceTypeEnum.DNL920 && DataNetDeviceInfo.DeviceType != DeviceTypeEnum.DNL910PA && DataNetDeviceInfo.DeviceType != DeviceTypeEnum.DNL920PA && (byte)DataNetDeviceInfo.DeviceType != 0))
                myNewCommand.CommandOpCode = OpCodeEnum.DirectStartBootloadProcess;
            else myNewCommand.CommandOpCode = OpCodeEnum.StartBootloadProcess;
            myNewCommand.DataNetDeviceInfo = DataNetDeviceInfo;
            return myNewCommand;
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal CommandParameters CreateStartStackBootloadProcessCommand(DataNetDevice DataNetDeviceInfo, Int16 NumberOfDataBlocks)
        {
            CommandParameters myNewCommand = new CommandParameters();
            // For the stack bootload, only the USB-connected check matters. Device type plays no
            // part in choosing the direct opcode here.
            if (USBConnectedDeviceInfo == DataNetDeviceInfo)
                myNewCommand.CommandOpCode = OpCodeEnum.DirectStartStackBootloadProcess;
            else myNewCommand.CommandOpCode = OpCodeEnum.StartStackBootloadProcess;
            myNewCommand.DataNetDeviceInfo = DataNetDeviceInfo;
            myNewCommand.NumberOfDataBlocks = NumberOfDataBlocks;
            return myNewCommand;
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal CommandParameters CreateRequestLeaveNetworkCommand(DataNetDevice DataNetDeviceInfo)
        {
            CommandParameters myNewCommand = new CommandParameters();

            myNewCommand.CommandOpCode = OpCodeEnum.RequestLeaveNetwork;
            myNewCommand.DataNetDeviceInfo = DataNetDeviceInfo;
            return myNewCommand;
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal CommandParameters CreateStopLoggerCommand(DataNetDevice DataNetDeviceInfo)
        {
            CommandParameters myNewCommand = new CommandParameters();

            myNewCommand.CommandOpCode = OpCodeEnum.StopLogger;
            myNewCommand.DataNetDeviceInfo = DataNetDeviceInfo;
            return myNewCommand;
        }

        /// <summary>
        /// Builds a run command from the device's stored configuration rather than from caller
        /// input, so it restarts the logger with its current settings.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal CommandParameters CreateRunLoggerCommand(DataNetDevice DataNetDeviceInfo)
        {
            CommandParameters myNewCommand = new CommandParameters();

            myNewCommand.CommandOpCode = OpCodeEnum.RunLogger;
            myNewCommand.DataNetDeviceInfo = DataNetDeviceInfo;
            //Because data logger will be runnign again.
            myNewCommand.DataLoggerMode = (byte)(myNewCommand.DataNetDeviceInfo.LoggerMode | (byte)1);

            // After the lowest bit is set above, the bits in the B00000100 and B00001000 masks are
            // cleared. These two steps are independent of each other, so their order does not
            // matter.
            myNewCommand.DataLoggerMode = (byte)(myNewCommand.DataLoggerMode & ~(byte)B00000100);
            myNewCommand.DataLoggerMode = (byte)(myNewCommand.DataLoggerMode & ~(byte)B00001000);

            myNewCommand.DataLoggerMode2 = DataNetDeviceInfo.LoggerMode2;
            myNewCommand.TimeBetweenSamples = DataNetDeviceInfo.TimeBetweenSamples;
            myNewCommand.NumberOfSamplesBetweenTransmissions = DataNetDeviceInfo.NumberOfSamplesBetweenTransmissions;
            myNewCommand.NumberOfSamplesToAverage = DataNetDeviceInfo.NumberOfSamplesToAverage;
            // Splits InternalSensorsStatus into the two masked parts. The humidity part is masked
            // with B11110000 but not shifted, so the humidity enum receives the bits in their
            // original positions.
            myNewCommand.InternalTemperatureState = (InternalTemperatureStateEnum)(byte)(DataNetDeviceInfo.InternalSensorsStatus & (byte)B00001111);
            myNewCommand.InternalHumidityState = (InternalHumidityStateEnum)(byte)(DataNetDeviceInfo.InternalSensorsStatus & (byte)B11110000);
            myNewCommand.AlarmDelay = DataNetDeviceInfo.AlarmDelay;
            myNewCommand.PreAlarmDelay = DataNetDeviceInfo.PreAlarmDelay;
            myNewCommand.AlarmDuration = DataNetDeviceInfo.AlarmDuration;
            // Reads Comment through a cast to GenericDevice. If the device object is not a
            // GenericDevice, the cast throws InvalidCastException.
            myNewCommand.Comment = ((GenericDevice)DataNetDeviceInfo).Comment;
            // Keeps the device's current setup signature rather than incrementing it as the setup
            // command builder does.
            myNewCommand.SetupSignature = DataNetDeviceInfo.SetupSignature;
            return myNewCommand;
        }

        /// <summary>
        /// Coordinator-level builder. It returns null when no device is connected over USB, so
        /// callers must check the result before sending. The lock, hello, routing-table and
        /// external-alarm builders follow the same rule.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal CommandParameters CreateFormNewNetworkCommand()
        {
            if (USBConnectedDeviceInfo == null)
            {
                return null;
            }
            CommandParameters myNewCommand = new CommandParameters();

            myNewCommand.CommandOpCode = OpCodeEnum.FormNewNetwork;
            myNewCommand.DataNetDeviceInfo = USBConnectedDeviceInfo;
            return myNewCommand;
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal CommandParameters CreateLockUnlockNetworkCommand(bool LockNetwork)
        {
            if (USBConnectedDeviceInfo == null)
            {
                return null;
            }
            CommandParameters myNewCommand = new CommandParameters();

            myNewCommand.CommandOpCode = OpCodeEnum.LockUnlockNetwork;
            myNewCommand.DataNetDeviceInfo = USBConnectedDeviceInfo;
            myNewCommand.LockNetwork = LockNetwork;
            return myNewCommand;
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal CommandParameters CreatePCHelloMSGCommand()
        {
            if (USBConnectedDeviceInfo == null)
            {
                return null;
            }
            CommandParameters myNewCommand = new CommandParameters();

            myNewCommand.CommandOpCode = OpCodeEnum.PCHelloMSG;
            myNewCommand.DataNetDeviceInfo = USBConnectedDeviceInfo;
            return myNewCommand;
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal CommandParameters CreateRefreshNetworkRoutingTablesCommand()
        {
            if (USBConnectedDeviceInfo == null)
            {
                return null;
            }
            CommandParameters myNewCommand = new CommandParameters();

            // Logs the localized "not available" text looked up in the settings, but still builds
            // and returns the routing-table command.
            WriteToLog(SettingsFile.BaseSettings.GetString("ReturnFeatureCurrentlyNotAvailableInThisProductVersion"));
            myNewCommand.CommandOpCode = OpCodeEnum.RefreshNetworkRoutingTables;
            myNewCommand.DataNetDeviceInfo = USBConnectedDeviceInfo;
            return myNewCommand;
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal CommandParameters CreateDebugCommand(DataNetDevice DataNetDeviceInfo, byte DebugOpCodeByte, string DebugCommandParametersString)
        {
            CommandParameters myNewCommand = new CommandParameters();

            myNewCommand.CommandOpCode = OpCodeEnum.SendErrorDebugMessageFF;
            myNewCommand.DataNetDeviceInfo = DataNetDeviceInfo;
            myNewCommand.DebugOpCodeByte = DebugOpCodeByte;
            myNewCommand.DebugCommandParametersString = DebugCommandParametersString;
            return myNewCommand;
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal CommandParameters CreateMiniDataNetStartSignalTestCommand(DataNetDevice DataNetDeviceInfo)
        {
            CommandParameters myNewCommand = new CommandParameters();

            myNewCommand.CommandOpCode = OpCodeEnum.MiniDataNetStartSignalTest;
            myNewCommand.DataNetDeviceInfo = DataNetDeviceInfo;
            return myNewCommand;
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal CommandParameters CreateRepeaterTransmissionLevelTestCommand(DataNetDevice DataNetDeviceInfo, byte RepeaterTransmissionLevelTestMode)
        {
            CommandParameters myNewCommand = new CommandParameters();

            myNewCommand.CommandOpCode = OpCodeEnum.RequestRepeaterTransmissionLevelTest;
            myNewCommand.DataNetDeviceInfo = DataNetDeviceInfo;
            myNewCommand.RepeaterTransmissionLevelTestMode = RepeaterTransmissionLevelTestMode;
            return myNewCommand;
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal CommandParameters CreateLeaveNetworkAndTurnOffCommand(DataNetDevice DataNetDeviceInfo)
        {
            CommandParameters myNewCommand = new CommandParameters();

            // Uses the ExtraDeveloppingActions opcode and carries the fixed value 170 in
            // GeneralUsedByte.
            myNewCommand.CommandOpCode = OpCodeEnum.ExtraDeveloppingActions;
            myNewCommand.DataNetDeviceInfo = DataNetDeviceInfo;
            myNewCommand.GeneralUsedByte = 170;
            return myNewCommand;
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal CommandParameters CreateAskChildrenForDeviceFoundCommand(DataNetDevice DataNetDeviceInfo)
        {
            CommandParameters myNewCommand = new CommandParameters();

            myNewCommand.CommandOpCode = OpCodeEnum.AskChildrenForDeviceFound;
            myNewCommand.DataNetDeviceInfo = DataNetDeviceInfo;
            return myNewCommand;
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal CommandParameters CreateAskRepeaterForChildrenTableCommand(DataNetDevice DataNetDeviceInfo)
        {
            CommandParameters myNewCommand = new CommandParameters();

            myNewCommand.CommandOpCode = OpCodeEnum.AskRepeaterForChildrenTable;
            myNewCommand.DataNetDeviceInfo = DataNetDeviceInfo;
            return myNewCommand;
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal CommandParameters CreateEnableDisableLoggerRouterModeCommand(DataNetDevice DataNetDeviceInfo, bool RunAfterReset)
        {
            CommandParameters myNewCommand = new CommandParameters();

            myNewCommand.CommandOpCode = OpCodeEnum.EnableDisableLoggerRouterMode;
            myNewCommand.DataNetDeviceInfo = DataNetDeviceInfo;
            // Requests the opposite of the device's current router mode. A device that reports
            // LoggerRouterMode true gets Enable false, and the reverse.
            myNewCommand.Enable = !DataNetDeviceInfo.LoggerRouterMode;
            myNewCommand.RunAfterReset = RunAfterReset;
            return myNewCommand;
        }

        /// <summary>
        /// Passes the requested device type byte through without checking it against any known
        /// type.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal CommandParameters CreateDeviceUnitTypeCommand(DataNetDevice DataNetDeviceInfo, byte WantedDeviceType)
        {
            CommandParameters myNewCommand = new CommandParameters();

            myNewCommand.CommandOpCode = OpCodeEnum.ChangeDeviceType;
            myNewCommand.DataNetDeviceInfo = DataNetDeviceInfo;
            myNewCommand.WantedDeviceType = WantedDeviceType;
            return myNewCommand;
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal CommandParameters CreateExternalAlarmStatusCommand(bool ExternalAlarmStatus)
        {
            if (USBConnectedDeviceInfo == null)
            {
                return null;
            }
            CommandParameters myNewCommand = new CommandParameters();

            myNewCommand.CommandOpCode = OpCodeEnum.ExternalAlarmStatus;
            myNewCommand.DataNetDeviceInfo = USBConnectedDeviceInfo;
            myNewCommand.ExternalAlarmStatus = ExternalAlarmStatus;
            return myNewCommand;
        }

        /// <summary>
        /// Packs a DateTime into four bytes appended to the caller's list, without clearing it
        /// first. From the high bit down the layout is 6 bits of year minus 2000, then 4 bits of
        /// month, 5 of day, 5 of hour, 6 of minute and 6 of second.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal void DateTime2Hex(List<byte> CommandByteList, DateTime DT)
        {
            // Month is split across two bytes: Month/4 gives its top 2 bits here, and Month%4
            // gives its low 2 bits in the next byte. Years outside 2000..2063 do not fit the 6
            // year bits and wrap when cast to byte.
            CommandByteList.Add((byte)((DT.Year - 2000) * 4 + (DT.Month) / 4));
            // Day times 2 fills bits 5..1, and Hour/16 (0 or 1) puts the hour's top bit in bit 0.
            CommandByteList.Add((byte)(((DT.Month) % 4) * 64 + DT.Day * 2 + DT.Hour / 16));
            // For example, hour 13 and minute 45 give 13*16 + 45/4 = 208 + 11 = 219.
            CommandByteList.Add((byte)((DT.Hour % 16) * 16 + DT.Minute / 4));
            // The minute's low 2 bits go in bits 7..6 and the second fills bits 5..0. For example,
            // minute 45 and second 30 give 1*64 + 30 = 94.
            CommandByteList.Add((byte)((DT.Minute % 4) * 64 + DT.Second));
        }


        #endregion

        #region ***** private functions *****

        /// <summary>
        /// Frames a finished command body by adding a leading length byte and a trailing one-byte
        /// additive checksum. It must run after all body bytes are added and only once, because it
        /// changes both ends of the list.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        private void AddLengthAndCRC(List<byte> ByteList)
        {
            // Lists shorter than two bytes are left untouched and get no framing at all.
            if (ByteList.Count < 2) return;
            // The length is the body count plus 2, covering the length byte itself and the
            // checksum still to come. A 5-byte body gets 7 at the front and ends up as 7 bytes in
            // total.
            ByteList.Insert(0, (byte)(ByteList.Count + 2));
            long nSum = 0;
            ushort i = 0;
            // Sums every byte, including the new length byte, in a long, and appends only the low
            // 8 bits. For example, body {3, 4} becomes {4, 3, 4}, whose sum of 11 is appended to
            // give {4, 3, 4, 11}.
            while (i < ByteList.Count) { nSum = nSum + ByteList[i]; i++; }
            ByteList.Add((byte)nSum);
        }
        #endregion


    }
}
