/*
 * Holds and checks the settings sent to a device by a setup command, covering either a whole data
 * logger or one of its external sensors. The public constructor fills the logger-level fields from
 * a DataNetDevice, and the internal two-argument constructor targets one external sensor by
 * copying its SensorInformation through CreateSensorInfoCommandParameters. Each validation method
 * comes as a pair. The ref-only overload checks that device info is set and either counts active
 * sensors or checks the sensor index, then calls the overload that does the range and alarm-order
 * checks. Results come back as a bool plus a message in ErrorString, which is set to "" when every
 * check passes.
 */
using AuxiliaryLibrary;
using AuxiliaryLibrary.Tools;
using DataNetBase;
using DataNetBase.Sensors;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Validation = AuxiliaryLibrary.Tools.Validation;

namespace DataNetAPI {
	/// <summary>
	/// Public fields are the values a caller may edit. Fields marked EditorBrowsable Never and
	/// Browsable false stay internal and are hidden from IntelliSense and property grids, and the
	/// constructors fill them from device data.
	/// </summary>
	public class CommandParameters
	{
		/// <summary>
		/// Set to true by the parameterless constructor. The copy constructor carries it over
		/// unchanged.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		internal bool SendCommand;

		/// <summary>
		/// Chosen by the device-based constructors from the device type. The data-logger
		/// constructor picks a logger setup code, and the sensor constructor picks a sensor setup
		/// code.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		internal OpCodeEnum CommandOpCode;

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		internal byte SetupSignature;

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		internal DataNetDevice DataNetDeviceInfo;

		public string Comment;

		/// <summary>
		/// Bit flags built by the public constructor. 0x01 means running, 0x20 means not Celsius,
		/// and 0x40 means indicate alarm on pre-alarm. A running logger showing Fahrenheit with
		/// pre-alarm indication gives 0x01 + 0x20 + 0x40 = 0x61.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		internal byte DataLoggerMode;

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		internal byte DataLoggerMode2;

		public ushort TimeBetweenSamples;

		public byte NumberOfSamplesBetweenTransmissions;

		/// <summary>
		/// Read and written through the InternalTemperatureActive property, which the validation
		/// methods use to decide whether the internal temperature limits are checked.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		internal InternalTemperatureStateEnum InternalTemperatureState;

		public float InternalTemperatureHighAlarmValue;

		public float InternalTemperatureLowAlarmValue;

		public float InternalTemperatureHighWarningValue;

		public float InternalTemperatureLowWarningValue;

		/// <summary>
		/// Read and written through InternalHumidityActive. When that property reads false, the
		/// humidity alarm and warning values are not checked.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		internal InternalHumidityStateEnum InternalHumidityState;

		public float InternalHumidityHighAlarmValue;

		public float InternalHumidityLowAlarmValue;

		public float InternalHumidityHighWarningValue;

		public float InternalHumidityLowWarningValue;

		/// <summary>
		/// The Active flags decide which of the four limits take part in the alarm-order checks. A
		/// limit whose flag is false is ignored whatever its value.
		/// </summary>
		public bool InternalTemperatureActiveHighAlarm;

		public bool InternalTemperatureActiveLowAlarm;

		public bool InternalTemperatureActiveHighWarning;

		public bool InternalTemperatureActiveLowWarning;

		public bool InternalHumidityActiveHighAlarm;

		public bool InternalHumidityActiveLowAlarm;

		public bool InternalHumidityActiveHighWarning;

		public bool InternalHumidityActiveLowWarning;

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		internal bool LoadDataFromFile;

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		internal byte CalibrationMessageIndex;

		/// <summary>
		/// Selects which external sensor a sensor setup targets. The sensor constructor clamps it
		/// to 0..3, and ValidSensorSetupParameters rejects values above 3.
		/// </summary>
		public byte ExternalSensorIndex;

		/// <summary>
		/// Per-sensor settings used by sensor setup commands. The parameterless constructor starts
		/// it as a SensorInformation for input 0, and the sensor constructor fills it with a copy
		/// of the source sensor.
		/// </summary>
		public SensorInformation SensorInfo;

		/// <summary>
		/// The copy constructor assigns this list by reference, so the original and the copy share
		/// one list object.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		internal List<CalibrationParameters> NewCalibrationParameters;

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		internal bool CheckConnectionStatus;

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		internal int StartPacketIndex;

		/// <summary>
		/// Like the calibration list, the copy constructor shares this array reference rather than
		/// copying its bytes.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		internal byte[] FirmwareDataArray;

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		internal int MemoryAddress;

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		internal short NumberOfDataBlocks;

		public ushort AlarmDelay;

		public ushort PreAlarmDelay;

		public ushort AlarmDuration;

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		internal uint SerialNumber;

		public bool IndicateAlarmOnPreAlarm;

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		internal bool LockNetwork;

		public byte NumberOfSamplesToAverage;

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		internal bool TCCompensationOn;

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		internal bool CalibrationRunMode;

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		internal bool InternalTemperatureNTCTypeOnCalibrationRunMode;

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		internal bool ExternalAlarmStatus;

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		internal byte MessageSequence;

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		internal byte DebugOpCodeByte;

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		internal string DebugCommandParametersString;

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		internal bool Enable;

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		internal bool RunAfterReset;

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		internal byte RepeaterTransmissionLevelTestMode;

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		internal byte WantedDeviceType;

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		internal uint PortNumber;

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		internal string DNSString;

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		internal string APNString;

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		internal byte GeneralUsedByte;
		/// <summary>
		/// Builds a new parameter set from an existing one field by field. Fields not assigned
		/// below, such as SetupSignature, MemoryAddress, PortNumber and the DNS and APN strings,
		/// start at their type defaults in the new object.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		internal CommandParameters(CommandParameters OriginalCommandParameters) {
			SendCommand = OriginalCommandParameters.SendCommand;
			CommandOpCode = OriginalCommandParameters.CommandOpCode;
			DataNetDeviceInfo = OriginalCommandParameters.DataNetDeviceInfo;
			Comment = OriginalCommandParameters.Comment;
			DataLoggerMode = OriginalCommandParameters.DataLoggerMode;
			DataLoggerMode2 = OriginalCommandParameters.DataLoggerMode2;
			TimeBetweenSamples = OriginalCommandParameters.TimeBetweenSamples;
			NumberOfSamplesBetweenTransmissions = OriginalCommandParameters.NumberOfSamplesBetweenTransmissions;
			InternalTemperatureState = OriginalCommandParameters.InternalTemperatureState;
			InternalHumidityState = OriginalCommandParameters.InternalHumidityState;
			InternalTemperatureHighAlarmValue = OriginalCommandParameters.InternalTemperatureHighAlarmValue;
			InternalTemperatureLowAlarmValue = OriginalCommandParameters.InternalTemperatureLowAlarmValue;
			InternalHumidityHighAlarmValue = OriginalCommandParameters.InternalHumidityHighAlarmValue;
			InternalHumidityLowAlarmValue = OriginalCommandParameters.InternalHumidityLowAlarmValue;
			InternalTemperatureHighWarningValue = OriginalCommandParameters.InternalTemperatureHighWarningValue;
			InternalTemperatureLowWarningValue = OriginalCommandParameters.InternalTemperatureLowWarningValue;
			InternalHumidityHighWarningValue = OriginalCommandParameters.InternalHumidityHighWarningValue;
			InternalHumidityLowWarningValue = OriginalCommandParameters.InternalHumidityLowWarningValue;
			InternalTemperatureActiveHighAlarm = OriginalCommandParameters.InternalTemperatureActiveHighAlarm;
			InternalTemperatureActiveLowAlarm = OriginalCommandParameters.InternalTemperatureActiveLowAlarm;
			InternalTemperatureActiveHighWarning = OriginalCommandParameters.InternalTemperatureActiveHighWarning;
			InternalTemperatureActiveLowWarning = OriginalCommandParameters.InternalTemperatureActiveLowWarning;
			InternalHumidityActiveHighAlarm = OriginalCommandParameters.InternalHumidityActiveHighAlarm;
			InternalHumidityActiveLowAlarm = OriginalCommandParameters.InternalHumidityActiveLowAlarm;
			InternalHumidityActiveHighWarning = OriginalCommandParameters.InternalHumidityActiveHighWarning;
			InternalHumidityActiveLowWarning = OriginalCommandParameters.InternalHumidityActiveLowWarning;
			ExternalSensorIndex = OriginalCommandParameters.ExternalSensorIndex;
			// SensorInfo is produced through SensorInformation.Create instead of being assigned
			// directly, unlike the other reference fields here.
			SensorInfo = SensorInformation.Create(OriginalCommandParameters.SensorInfo, null);
			LoadDataFromFile = OriginalCommandParameters.LoadDataFromFile;
			CalibrationMessageIndex = OriginalCommandParameters.CalibrationMessageIndex;
			// Assignment copies the reference only, so changes to the list through either object
			// are seen by both.
			NewCalibrationParameters = OriginalCommandParameters.NewCalibrationParameters;
			CheckConnectionStatus = OriginalCommandParameters.CheckConnectionStatus;
			FirmwareDataArray = OriginalCommandParameters.FirmwareDataArray;
			AlarmDelay = OriginalCommandParameters.AlarmDelay;
			PreAlarmDelay = OriginalCommandParameters.PreAlarmDelay;
			AlarmDuration = OriginalCommandParameters.AlarmDuration;
			SerialNumber = OriginalCommandParameters.SerialNumber;
			IndicateAlarmOnPreAlarm = OriginalCommandParameters.IndicateAlarmOnPreAlarm;
			LockNetwork = OriginalCommandParameters.LockNetwork;
			NumberOfSamplesToAverage = OriginalCommandParameters.NumberOfSamplesToAverage;
			TCCompensationOn = OriginalCommandParameters.TCCompensationOn;
			CalibrationRunMode = OriginalCommandParameters.CalibrationRunMode;
			InternalTemperatureNTCTypeOnCalibrationRunMode = OriginalCommandParameters.InternalTemperatureNTCTypeOnCalibrationRunMode;
			DebugOpCodeByte = OriginalCommandParameters.DebugOpCodeByte;
			DebugCommandParametersString = OriginalCommandParameters.DebugCommandParametersString;
			Enable=OriginalCommandParameters.Enable;
			WantedDeviceType = OriginalCommandParameters.WantedDeviceType;
		}
		/// <summary>
		/// Starts an empty parameter set that sends its command. Calibration, connection check,
		/// file loading and firmware data begin cleared.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		internal CommandParameters()
		{
			SensorInfo = new SensorInformation(0);
			SendCommand = true;
			LoadDataFromFile = false;
			NewCalibrationParameters = null;
			CheckConnectionStatus = false;
			FirmwareDataArray = null;
		}

        /// <summary>
        /// Builds logger setup parameters from a device's current state, so a caller can change
        /// selected values and send them back. The opcode depends on the device type, and the
        /// internal temperature and humidity settings come from the first two entries of the
        /// device's sensor list.
        /// </summary>
        public CommandParameters(DataNetDevice DataNetDeviceInfoSource)
        {
			// The DNL910/920 family, its PA variants and the USB910/920 all use the ZigBee logger
			// setup. DNL810 has its own temperature and humidity setup, and any other type falls
			// through to the temperature-only setup.
			if ((DataNetDeviceInfoSource.DeviceType == DeviceTypeEnum.DNL910) || 
				(DataNetDeviceInfoSource.DeviceType == DeviceTypeEnum.DNL920) || 
				(DataNetDeviceInfoSource.DeviceType == DeviceTypeEnum.DNL910PA) || 
				(DataNetDeviceInfoSource.DeviceType == DeviceTypeEnum.DNL920PA) || 
				(DataNetDeviceInfoSource.DeviceType == DeviceTypeEnum.USB910) ||
                (DataNetDeviceInfoSource.DeviceType == DeviceTypeEnum.USB920))
            {
                CommandOpCode = OpCodeEnum.SetupZigBeeDataLogger;
            }
            else if (DataNetDeviceInfoSource.DeviceType == DeviceTypeEnum.DNL810)
            {
                CommandOpCode = OpCodeEnum.MiniDataNetTemperatureHumiditySensorSetup;
            }
            else
            {
                CommandOpCode = OpCodeEnum.MiniDataNetTemperatureSensorSetup;
            }
            DataNetDeviceInfo = DataNetDeviceInfoSource;
            // The device is cast to GenericDevice to read its comment. A device object of another
            // type makes this cast throw InvalidCastException.
            Comment = ((DataNetBase.Devices.GenericDevice)DataNetDeviceInfoSource).Comment;
			TimeBetweenSamples = DataNetDeviceInfoSource.TimeBetweenSamples;
			NumberOfSamplesBetweenTransmissions = DataNetDeviceInfoSource.NumberOfSamplesBetweenTransmissions;
			NumberOfSamplesToAverage = DataNetDeviceInfoSource.NumberOfSamplesToAverage;
			// The sensor list is read only when it exists and has at least two entries. Entry 0 is
			// taken as internal temperature and entry 1 as humidity. With fewer entries, all of
			// these fields keep their defaults, with values 0 and every Active flag false.
			if (DataNetDeviceInfoSource.SensorInfoList != null)
				if (DataNetDeviceInfoSource.SensorInfoList.Count >= 2)
				{
					// A DNL808 always gets internal temperature switched on, even when its first
					// sensor entry is inactive.
					if (((SensorInformation)DataNetDeviceInfoSource.SensorInfoList[0]).ActiveSensor || DataNetDeviceInfoSource.DeviceType == DeviceTypeEnum.DNL808)
						InternalTemperatureState = InternalTemperatureStateEnum.InternalTemperatureOnSendData;
					else
						InternalTemperatureState = InternalTemperatureStateEnum.InternalTemperatureOff;
					InternalTemperatureHighAlarmValue=((SensorInformation)(DataNetDeviceInfoSource.SensorInfoList[0])).HighAlarmValue;
					InternalTemperatureLowAlarmValue=((SensorInformation)(DataNetDeviceInfoSource.SensorInfoList[0])).LowAlarmValue;
					InternalTemperatureHighWarningValue=((SensorInformation)(DataNetDeviceInfoSource.SensorInfoList[0])).HighWarningValue;
					InternalTemperatureLowWarningValue=((SensorInformation)(DataNetDeviceInfoSource.SensorInfoList[0])).LowWarningValue;
					InternalTemperatureActiveHighAlarm=((SensorInformation)(DataNetDeviceInfoSource.SensorInfoList[0])).ActiveHighAlarm;
					InternalTemperatureActiveHighWarning=((SensorInformation)(DataNetDeviceInfoSource.SensorInfoList[0])).ActiveHighWarning;
					InternalTemperatureActiveLowAlarm=((SensorInformation)(DataNetDeviceInfoSource.SensorInfoList[0])).ActiveLowAlarm;
					InternalTemperatureActiveLowWarning=((SensorInformation)(DataNetDeviceInfoSource.SensorInfoList[0])).ActiveLowWarning;
					if (((SensorInformation)DataNetDeviceInfoSource.SensorInfoList[1]).ActiveSensor)
						InternalHumidityState = InternalHumidityStateEnum.InternalHumidityOnSendData;
					else
						InternalHumidityState = InternalHumidityStateEnum.InternalHumidityOff;
					InternalHumidityHighAlarmValue=((SensorInformation)(DataNetDeviceInfoSource.SensorInfoList[1])).HighAlarmValue;
					InternalHumidityLowAlarmValue=((SensorInformation)(DataNetDeviceInfoSource.SensorInfoList[1])).LowAlarmValue;
					InternalHumidityHighWarningValue=((SensorInformation)(DataNetDeviceInfoSource.SensorInfoList[1])).HighWarningValue;
					InternalHumidityLowWarningValue=((SensorInformation)(DataNetDeviceInfoSource.SensorInfoList[1])).LowWarningValue;
					InternalHumidityActiveHighAlarm=((SensorInformation)(DataNetDeviceInfoSource.SensorInfoList[1])).ActiveHighAlarm;
					InternalHumidityActiveHighWarning=((SensorInformation)(DataNetDeviceInfoSource.SensorInfoList[1])).ActiveHighWarning;
					InternalHumidityActiveLowAlarm=((SensorInformation)(DataNetDeviceInfoSource.SensorInfoList[1])).ActiveLowAlarm;
					InternalHumidityActiveLowWarning=((SensorInformation)(DataNetDeviceInfoSource.SensorInfoList[1])).ActiveLowWarning;
				}

			// Starts from zero so each += below acts as setting one distinct bit. The three values
			// occupy separate bits and cannot carry into each other.
			DataLoggerMode = 0;
			if (!DataNetDeviceInfoSource.ShowTemperatureInCelsius)
				DataLoggerMode += 0x20; // Set bit 5 to one
			if (DataNetDeviceInfoSource.StatusRun)
				DataLoggerMode += 0x01; // Set bit 0 to one
			if (DataNetDeviceInfoSource.IndicateAlarmOnPreAlarm)
				DataLoggerMode += 0x40; // Set bit 6 to one
            // LoggerMode2 is taken as-is with no bit composition, unlike DataLoggerMode above.
            DataLoggerMode2 = DataNetDeviceInfoSource.LoggerMode2;
            AlarmDelay = DataNetDeviceInfoSource.AlarmDelay;
            PreAlarmDelay = DataNetDeviceInfoSource.PreAlarmDelay;
            AlarmDuration = DataNetDeviceInfoSource.AlarmDuration;
            TCCompensationOn = DataNetDeviceInfoSource.TCCompensationOn;
            CalibrationRunMode = DataNetDeviceInfoSource.CalibrationRunMode;
			InternalTemperatureNTCTypeOnCalibrationRunMode = DataNetDeviceInfoSource.InternalTemperatureNTCTypeOnCalibrationRunMode;
		}

		/// <summary>
		/// Builds setup parameters for one external sensor. A DNL804 uses its own external-sensor
		/// opcode, and every other device type uses the ZigBee sensor setup.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		internal CommandParameters(DataNetDevice DataNetDeviceInfoSource, SensorInformation SensorInfoSource)
		{
			if (DataNetDeviceInfoSource.DeviceType == DeviceTypeEnum.DNL804)
                CommandOpCode = OpCodeEnum.MiniDataNetExternalSensorSensorSetup;
            else
                CommandOpCode = OpCodeEnum.SetupZigBeeDataLoggerSensor;
            DataNetDeviceInfo = DataNetDeviceInfoSource;
            // External sensors are indexed from sensor input 2, so input 2 maps to index 0 and
            // input 4 to index 2. Any result above 3 is capped at 3.
            ExternalSensorIndex = (byte)(SensorInfoSource.SensorInput - 2);
			if (ExternalSensorIndex > 3)
				ExternalSensorIndex = 3;
			else if (ExternalSensorIndex < 0)
				ExternalSensorIndex = 0;
			// Stores a separate copy so later edits to these parameters do not change the source
			// sensor's properties.
			SensorInfo = CreateSensorInfoCommandParameters(SensorInfoSource);
		}

		/// <summary>
		/// Reads true only for the OnSendData state, so any other enum value reads as inactive.
		/// Setting true or false writes OnSendData or Off.
		/// </summary>
		public bool InternalTemperatureActive {
			get {
				if (InternalTemperatureState == InternalTemperatureStateEnum.InternalTemperatureOnSendData)
					return true;
				return false;
			}
			set 
			{ 
				if (value)
					InternalTemperatureState = InternalTemperatureStateEnum.InternalTemperatureOnSendData;
				else
					InternalTemperatureState = InternalTemperatureStateEnum.InternalTemperatureOff; 
			}
		}

		/// <summary>
		/// Maps the humidity state enum to a bool in the same way as InternalTemperatureActive,
		/// with OnSendData as the only state that reads true.
		/// </summary>
		public bool InternalHumidityActive 
		{
			get 
			{
				if (InternalHumidityState == InternalHumidityStateEnum.InternalHumidityOnSendData)
					return true;
				return false;
			}
			set 
			{ 
				if (value)
					InternalHumidityState = InternalHumidityStateEnum.InternalHumidityOnSendData;
				else
					InternalHumidityState = InternalHumidityStateEnum.InternalHumidityOff;
			}
		}

		/// <summary>
		/// Creates a new SensorInformation for the same input and copies over its existence, type,
		/// naming, scaling and all alarm and warning settings. Properties not listed in the
		/// initializer keep whatever the SensorInformation constructor gives them.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		internal SensorInformation CreateSensorInfoCommandParameters(SensorInformation SensorInfoSource)
		{
			SensorInformation CopySensorInfo = new SensorInformation(SensorInfoSource.SensorInput){SensorExists = SensorInfoSource.SensorExists,
				ActiveSensor = SensorInfoSource.ActiveSensor, 
				SensorType = SensorInfoSource.SensorType, 
				SensorName = SensorInfoSource.SensorName,
				SensorUnit = SensorInfoSource.SensorUnit, 
				UserDefinedSensor = SensorInfoSource.UserDefinedSensor, 
				StartValue = SensorInfoSource.StartValue,
				StepValue = SensorInfoSource.StepValue, 
				DefinedSensorDecimalPointLocation = SensorInfoSource.DefinedSensorDecimalPointLocation, 
				DefinedFirstValue = SensorInfoSource.DefinedFirstValue, 
				DefinedSecondValue = SensorInfoSource.DefinedSecondValue, 
                HighAlarmValue = SensorInfoSource.HighAlarmValue, 
				LowAlarmValue = SensorInfoSource.LowAlarmValue, 
				HighWarningValue = SensorInfoSource.HighWarningValue, 
				LowWarningValue = SensorInfoSource.LowWarningValue, 
				ActiveHighAlarm = SensorInfoSource.ActiveHighAlarm, 
                ActiveHighWarning = SensorInfoSource.ActiveHighWarning, 
                ActiveLowAlarm = SensorInfoSource.ActiveLowAlarm, 
                ActiveLowWarning = SensorInfoSource.ActiveLowWarning};
            return CopySensorInfo;
		}

		/// <summary>
		/// Counts active sensors before delegating the range checks. External sensors are counted
		/// by the device, and one is added each for internal temperature and humidity when active.
		/// For example, two active external sensors with temperature on and humidity off give 3.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		internal bool ValidDataLoggerSetupParameters(ref string ErrorString)
		{
			ErrorString = "";
			// This check comes first because GetNumberOfActiveExternalSensors is called on
			// DataNetDeviceInfo on the next line.
			if (DataNetDeviceInfo == null) {
				ErrorString = "Device info object not set.";
				return false;
			}
			int TemporyNumberOfActiveSensors = DataNetDeviceInfo.GetNumberOfActiveExternalSensors();
			if (InternalTemperatureActive)
				TemporyNumberOfActiveSensors++;
			if (InternalHumidityActive)
				TemporyNumberOfActiveSensors++;
			return ValidDataLoggerSetupParameters(TemporyNumberOfActiveSensors, ref ErrorString);
		}

		/// <summary>
		/// Returns false with a message at the first failed check, in this order: device info,
		/// empty comment, sample interval, sensor count, samples per transmission, samples to
		/// average, comment validity, then alarm order.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		internal bool ValidDataLoggerSetupParameters(int NumberOfActiveSensors, ref string ErrorString) {
            if (DataNetDeviceInfo == null) {
                ErrorString = "Device info object not set.";
                return false;
            }
            // An empty comment is rejected before the repeater shortcut, so repeaters need a
            // comment too. A non-empty comment is also checked by Validation.ValidateString
            // further down.
            if (Comment == "") {
                ErrorString = "Invalid comment.";
                return false;
			}
			// Repeaters pass once device info and comment are present. The sampling, sensor-count
			// and alarm checks below apply only to loggers.
			if (DataNetDeviceInfo.IsRepeater)
				return true;
            // The sample interval must lie in 1..64800 inclusive.
            if ((TimeBetweenSamples < 1) || (TimeBetweenSamples > 64800)) {
                ErrorString = "Invalid Time Between Samples parameter.";
                return false;
            }
            // This check also prevents division by zero in the limit computed next.
            if (NumberOfActiveSensors < 1) {
                ErrorString = "Only Repeater device can be without active sensor(s).";
                return false;
            }
            // Integer division shares a budget of 25 samples per transmission among the active
            // sensors. For example, 3 sensors allow at most 25 / 3 = 8 samples between
            // transmissions, and 4 sensors allow 6. With more than 25 sensors the limit is 0, so
            // no value passes.
            int TemporyByte = 25 / NumberOfActiveSensors;
            if ((NumberOfSamplesBetweenTransmissions < 1) || (NumberOfSamplesBetweenTransmissions > TemporyByte)) {
                ErrorString = "Invalid Number Of Samples Between Transmission parameter.";
                return false;
            }
            // Averaging is allowed from 0 up to 10 samples.
            if (NumberOfSamplesToAverage < 0 || NumberOfSamplesToAverage > 10) {
                ErrorString = "Invalid Number of samples to average parameter.";
                return false;
            }
            if (!Validation.ValidateString(Comment)) {
                ErrorString = "Invalid comment.";
                return false;
            }
            // The message is set before the alarm checks so that every early false below reports
            // it. It is cleared again only when all checks pass.
            ErrorString = "Invalid alarms and warnings parameter.";
            // Enabled limits must be strictly ordered: high alarm > high warning > low warning >
            // low alarm. Each enabled pair is compared, so the order holds for any subset of
            // limits. Equal values fail. A high alarm of 30 with an active high warning of 30
            // returns false.
            if (InternalTemperatureActive)
            {
                if (InternalTemperatureActiveHighAlarm)
                {
                    if (InternalTemperatureActiveHighWarning)
                        if (InternalTemperatureHighAlarmValue <= InternalTemperatureHighWarningValue)
                            return false;
                    if (InternalTemperatureActiveLowWarning)
                        if (InternalTemperatureHighAlarmValue <= InternalTemperatureLowWarningValue)
                            return false;
                    if (InternalTemperatureActiveLowAlarm)
                        if (InternalTemperatureHighAlarmValue <= InternalTemperatureLowAlarmValue)
                            return false;
                }
                if (InternalTemperatureActiveHighWarning)
                {
                    if (InternalTemperatureActiveLowWarning)
                        if (InternalTemperatureHighWarningValue <= InternalTemperatureLowWarningValue)
                            return false;
                    if (InternalTemperatureActiveLowAlarm)
                        if (InternalTemperatureHighWarningValue <= InternalTemperatureLowAlarmValue)
                            return false;
                }
                if (InternalTemperatureActiveLowWarning)
                    if (InternalTemperatureActiveLowAlarm)
                        if (InternalTemperatureLowWarningValue <= InternalTemperatureLowAlarmValue)
                            return false;
            }
            // Applies the same strict pairwise ordering to the humidity limits, and only when
            // humidity is active.
            if (InternalHumidityActive)
            {
                if (InternalHumidityActiveHighAlarm)
                {
                    if (InternalHumidityActiveHighWarning)
                        if (InternalHumidityHighAlarmValue <= InternalHumidityHighWarningValue)
                            return false;
                    if (InternalHumidityActiveLowWarning)
                        if (InternalHumidityHighAlarmValue <= InternalHumidityLowWarningValue)
                            return false;
                    if (InternalHumidityActiveLowAlarm)
                        if (InternalHumidityHighAlarmValue <= InternalHumidityLowAlarmValue)
                            return false;
                }
                if (InternalHumidityActiveHighWarning)
                {
                    if (InternalHumidityActiveLowWarning)
                        if (InternalHumidityHighWarningValue <= InternalHumidityLowWarningValue)
                            return false;
                    if (InternalHumidityActiveLowAlarm)
                        if (InternalHumidityHighWarningValue <= InternalHumidityLowAlarmValue)
                            return false;
                }
                if (InternalHumidityActiveLowWarning)
                    if (InternalHumidityActiveLowAlarm)
                        if (InternalHumidityLowWarningValue <= InternalHumidityLowAlarmValue)
                            return false;
            }
            ErrorString = "";
            ErrorString = "";
            return true;
		}

		/// <summary>
		/// Checks device info and the external sensor index, then applies the sensor-level checks
		/// to this object's SensorInfo.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		internal bool ValidSensorSetupParameters(ref string ErrorString)
		{
            // The message is cleared up front because the overload called below returns true
            // without touching it when the sensor does not exist.
            ErrorString = "";
            if (DataNetDeviceInfo == null) {
                ErrorString = "Device info object not set.";
                return false;
            }
            if (ExternalSensorIndex > 3) {
                ErrorString = "Invalid External Sensor Index. This index must be in the range of [0..3].";
                return false;
            }
            if (ExternalSensorIndex < 0) {
                ErrorString = "Invalid External Sensor Index. This index must be in the range of [0..3].";
                return false;
            }
			return ValidSensorSetupParameters(SensorInfo, ref ErrorString);
		}

		/// <summary>
		/// A sensor marked as not existing passes with no further checks. Otherwise the sensor type
		/// must be 0..15, and the name and unit must pass Validation.ValidateString. The alarm
		/// order is checked only while the sensor is active.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		internal bool ValidSensorSetupParameters(SensorInformation ValidateSensorInfo, ref string ErrorString)
		{
			if (!ValidateSensorInfo.SensorExists)
				return true;
            if ((int)ValidateSensorInfo.SensorType < 0) {
                ErrorString = "Invalid Sensor Type";
                return false;
            }
            if ((int)ValidateSensorInfo.SensorType > 15) {
                ErrorString = "Invalid Sensor Type";
                return false;
            }
            if (!Validation.ValidateString(ValidateSensorInfo.SensorName)) {
                ErrorString = "Invalid Sensor Name";
                return false;
            }
            if (!Validation.ValidateString(ValidateSensorInfo.SensorUnit)) {
                ErrorString = "Invalid Sensor Unit";
                return false;
            }
            // Preset so that each early false in the alarm checks below returns with this message.
            ErrorString = "Invalid Sensor Alarms and Warnings Parameters";

            // Uses the same strict ordering as the logger checks: high alarm > high warning > low
            // warning > low alarm. Only pairs where both limits are enabled are compared, and
            // equal values fail.
            if (ValidateSensorInfo.ActiveSensor)
            {
                if (ValidateSensorInfo.ActiveHighAlarm)
                {
                    if (ValidateSensorInfo.ActiveHighWarning)
                        if (ValidateSensorInfo.HighAlarmValue <= ValidateSensorInfo.HighWarningValue)
                            return false;
                    if (ValidateSensorInfo.ActiveLowWarning)
                        if (ValidateSensorInfo.HighAlarmValue <= ValidateSensorInfo.LowWarningValue)
                            return false;
                    if (ValidateSensorInfo.ActiveLowAlarm)
                        if (ValidateSensorInfo.HighAlarmValue <= ValidateSensorInfo.LowAlarmValue)
                            return false;
                }
                if (ValidateSensorInfo.ActiveHighWarning)
                {
                    if (ValidateSensorInfo.ActiveLowWarning)
                        if (ValidateSensorInfo.HighWarningValue <= ValidateSensorInfo.LowWarningValue)
                            return false;
                    if (ValidateSensorInfo.ActiveLowAlarm)
                        if (ValidateSensorInfo.HighWarningValue <= ValidateSensorInfo.LowAlarmValue)
                            return false;
                }
                if (ValidateSensorInfo.ActiveLowWarning)
                    if (ValidateSensorInfo.ActiveLowAlarm)
                        if (ValidateSensorInfo.LowWarningValue <= ValidateSensorInfo.LowAlarmValue)
                            return false;
            }
			// Cleared here so a passing call leaves no leftover message from the preset above.
			ErrorString = "";
			return true;
		}
	}
}
