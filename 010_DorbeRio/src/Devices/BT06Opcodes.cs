/*
 * Defines the command set for a BT06 device: an enum naming each command, enums for device and
 * result states, a lookup that turns a result byte into a ResultStatus, and 16-bit opcode
 * constants with alias names. The class holds no state, only constants and one pure lookup. No
 * member here maps a BT06Commands value to its opcode constant.
 */
namespace DorbeRio.Devices
{
    public class BT06Opcodes
    {

        //below commands use single opcodes hence following enum is kept only for mapping commands in a 
        //switch case while sending commands , see below for single opcode byte assignments
        public enum BT06Commands
        {
            Run,
            Stop,
            GetSerialNumber,
            GetDownloadParams,
            StartDownload,
            RequestTransmitDownload,
            StopDownload,
            ReadStorageInfo,
            SetStorageInfo,
            GetDownloadProtocolVersion,
            ReadDeviceInformation,
            SetBluetoothName,
            GetBluetoothName,
            ClearStorage,
            UpdateAllConfigurations,
            SetBrodacastParams,
            GetRecordingStatus,
            GetTemperatureAlarm,
            SetTemperatureAlarm,
            GetHumidityAlarm,
            SetHumidityAlarm,
            SetTime,
            GetTime,
            SendBoomerang,
            SendPDF0,
            SendPDF1,
            SendPDF2,
            SendPDF3,
            SendPDF4,
            SendPDF5,
            SendPDF6,
            SendPDF7,
            GetBoomerang,
            GetPDF,
            SetCalibration1,
            SetCalibration2,
            DefaultDontCare
        };

        /// <summary>
        /// Members count up from 0 in declaration order, so Stop is 1, Recording is 5 and Delay is
        /// 6.
        /// </summary>
        public enum DeviceStatus
        {
            Initializing = 0,
            Stop,
            USBStop,
            StorageFull,
            BluetoothStop,
            Recording,
            Delay,
            
        };

        /// <summary>
        /// Each member's numeric value equals its position in the lookup array of
        /// ByteToResultStatus, from Reserved at 0 to DownloadREstartNeeded at 7.
        /// </summary>
        public enum ResultStatus
        {
            Reserved = 0,
            Successful,
            Failed,
            NotAllowed,
            LengthExceedsLimit,
            UnknownError,
            ParameterError,
            DownloadREstartNeeded
        };

        /// <summary>
        /// Finds the status by using the raw byte as an index into a fixed array rather than by
        /// casting, so the array order must stay aligned with the enum. For example, a byte of 2
        /// gives Failed and a byte of 6 gives ParameterError.
        /// </summary>
        public ResultStatus ByteToResultStatus(byte resultByte)
        {
            //don't change this mapping sequence
            ResultStatus[] allStatus = {ResultStatus.Reserved, ResultStatus.Successful, ResultStatus.Failed,
                                          ResultStatus.NotAllowed, ResultStatus.LengthExceedsLimit, ResultStatus.UnknownError, ResultStatus.ParameterError, ResultStatus.DownloadREstartNeeded };

            // A byte above 7 falls outside the eight-entry array and throws
            // IndexOutOfRangeException.
            return allStatus[resultByte];

        }


        //opcodes
        public const int RunOpcode = 0x52A0;
        /// <summary>
        /// Run, Stop and ClearStorage share the high byte 0x52 and differ only in their low byte:
        /// A0, A1 and A3.
        /// </summary>
        public const int StopOpcode = 0x52A1;
        public const int GetSerialNumberOpcode = 0x7241;
        /// <summary>
        /// The download commands, protocol version included, take consecutive values from 0x6C00 to
        /// 0x6C04.
        /// </summary>
        public const int GetDownloadparamsOpcode = 0x6C00;
        public const int StartDownloadOpcode = 0x6C01;
        public const int RequestTransmitDownloadOpcode = 0x6C02;
        public const int StopDownloadOpcode = 0x6C03;
        /// <summary>
        /// Read and set pairs share a low byte, with 0x72 as the high byte for reads and 0x43 for
        /// sets. Storage info, Bluetooth name, both alarms and time all follow this pattern.
        /// </summary>
        public const int ReadStorageInfoOpcode = 0x7202;
        public const int SetStorageInfoOpcode = 0x4302;
        public const int GetProtocolVersionOpcode = 0x6C04;
        public const int ReadDeviceInformationOpcode = 0x7242;
        public const int SetBluetoothNameOpcode = 0x4333;
        public const int GetBluetoothNameOpcode = 0x7233;
        public const int ClearStorageOpcode = 0x52A3;
        public const int UpdateAllConfigurationsOpcode = 0x43FF;
        public const int SetBrodacastParamsOpcode = 0x4335;
        public const int GetRecordingStatusOpcode = 0x4C01;
        public const int GetTemperatureAlarmOpcode = 0x7220;
        public const int SetTemperatureAlarmOpcode = 0x4320;
        public const int GetHumidityAlarmOpcode = 0x7223;
        public const int SetHumidityAlarmOpcode = 0x4323;
        public const int SetTimeOpcode = 0x4351;
        public const int GetTimeOpcode = 0x7251;
        /// <summary>
        /// The eight PDF set opcodes are consecutive, so SetPDFn equals 0x4304 plus n. For example,
        /// SetPDF5 is 0x4309.
        /// </summary>
        public const int SetPDF0 = 0x4304;
        public const int SetPDF1 = 0x4305;
        public const int SetPDF2 = 0x4306;
        public const int SetPDF3 = 0x4307;
        public const int SetPDF4 = 0x4308;
        public const int SetPDF5 = 0x4309;
        public const int SetPDF6 = 0x430A;
        public const int SetPDF7 = 0x430B;
        /// <summary>
        /// Its low byte matches only SetPDF0; there is one read opcode for all eight slots.
        /// </summary>
        public const int GetPDF = 0x7204;
        public const int SetCalibration1Opcode = 0x4312;
        public const int SetCalibration2Opcode = 0x4313;

        // Names the logger code uses for the opcodes above; replies start with the same byte as commands.
        public const byte protocolByte = 0x2A;
        /// <summary>
        /// These aliases are the same values under other spellings, so SendPDF3Opcode and SetPDF3
        /// both equal 0x4307.
        /// </summary>
        public const int RunningOpcode = RunOpcode, GetDownloadParametersOpcode = GetDownloadparamsOpcode, GetDownloadProtocolVersionOpcode = GetProtocolVersionOpcode,
            SetBroadcastParamsOpcode = SetBrodacastParamsOpcode, GetPDFOpcode = GetPDF, SendPDF0Opcode = SetPDF0, SendPDF1Opcode = SetPDF1, SendPDF2Opcode = SetPDF2,
            SendPDF3Opcode = SetPDF3, SendPDF4Opcode = SetPDF4, SendPDF5Opcode = SetPDF5, SendPDF6Opcode = SetPDF6, SendPDF7Opcode = SetPDF7;

    }
    
}
