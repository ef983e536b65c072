/*
 * Queues device commands, formats bytes as hex for debug logging, decodes packed four-byte
 * timestamps and appends lines to a maintenance log file, all as helpers of the Coordinator class.
 * The command methods send nothing themselves: each request is built by a Create... method and
 * handed to AddCommandToQueue, so the order of those calls is the order the commands enter the
 * queue. Which commands are queued depends on the target device's DeviceType, its flags such as
 * IsRepeater, Offline and GSMSupported, and, for calibration reads, the type of
 * USBConnectedDeviceInfo. The hex print helpers write nothing unless
 * SettingsFile.BaseSettings.PrintDEBUGMessages is set. SaveMaintenanceLog keeps its file name and
 * FileInfo in class fields, so every call after the first appends to the same file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ComponentModel;
using DataNetBase.Sensors;
using System.Reflection;
using DataNetBase;
using DataNetBase.Devices;
using DataNetBase.Settings;

namespace DataNetAPI
{
    public partial class Coordinator
    {
        // API Method:
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void GetDeviceSetupStatus(DataNetDevice CurrentDataNetDeviceInfo)
        {
            // Any exception while building or queuing is logged to both the device log and the
            // coordinator log and is not rethrown; commands queued before the failure are not
            // removed here.
            try
            {
                WriteToLog(CurrentDataNetDeviceInfo.GetLogInfoStampStr() + "Requested to Query (Device Status)");
                // The status request is always queued first, before any sensor, calibration, file
                // or GSM request for this device.
                AddCommandToQueue(CreateDataLoggerStatusRequestCommand(CurrentDataNetDeviceInfo, false));

                // Sensor Calibration... Biased for the v2.0 devices that are supporting mail-in sensors AND users are using them...if any.
                if (CurrentDataNetDeviceInfo.DeviceType == DeviceTypeEnum.DNL910 || CurrentDataNetDeviceInfo.DeviceType == DeviceTypeEnum.DNL920 ||
                    CurrentDataNetDeviceInfo.DeviceType == DeviceTypeEnum.DNL910PA || CurrentDataNetDeviceInfo.DeviceType == DeviceTypeEnum.DNL920PA ||
                    CurrentDataNetDeviceInfo.DeviceType == DeviceTypeEnum.USB910 || CurrentDataNetDeviceInfo.DeviceType == DeviceTypeEnum.USB920)
                {
                    // SensorInfoList entries 2 to 5 map to sensor status request indexes 0 to 3;
                    // for example, a device whose only existing sensor is entry 3 gets a single
                    // request with index 1. For these types the list must hold at least six
                    // entries, or the indexer throws into the catch below.
                    if (CurrentDataNetDeviceInfo.SensorInfoList[2].SensorExists)
                        AddCommandToQueue(CreateSensorStatusRequestCommand(CurrentDataNetDeviceInfo, 0));
                    if (CurrentDataNetDeviceInfo.SensorInfoList[3].SensorExists)
                        AddCommandToQueue(CreateSensorStatusRequestCommand(CurrentDataNetDeviceInfo, 1));
                    if (CurrentDataNetDeviceInfo.SensorInfoList[4].SensorExists)
                        AddCommandToQueue(CreateSensorStatusRequestCommand(CurrentDataNetDeviceInfo, 2));
                    if (CurrentDataNetDeviceInfo.SensorInfoList[5].SensorExists)
                        AddCommandToQueue(CreateSensorStatusRequestCommand(CurrentDataNetDeviceInfo, 3));

                    // Calibration blocks 1 and 2 are requested only when a USB-connected device is
                    // known and is none of the four DNL types listed; with no USB device, or a
                    // DNL910 on USB, no calibration read is queued for this target.
                    if (USBConnectedDeviceInfo != null &&
                        USBConnectedDeviceInfo.DeviceType != DeviceTypeEnum.DNL910 && USBConnectedDeviceInfo.DeviceType != DeviceTypeEnum.DNL920 &&
                        USBConnectedDeviceInfo.DeviceType != DeviceTypeEnum.DNL910PA && USBConnectedDeviceInfo.DeviceType != DeviceTypeEnum.DNL920PA)
                    {
                        AddCommandToQueue(CreateCalibrationDataRequestCommand(CurrentDataNetDeviceInfo, 1));
                        AddCommandToQueue(CreateCalibrationDataRequestCommand(CurrentDataNetDeviceInfo, 2));
                    }
                }
                else
                {
                    // DeviceType 0, DNR800, DNL808 and DNL804 get no calibration request here;
                    // every other type gets block 1 only.
                    if (CurrentDataNetDeviceInfo.DeviceType != 0 && CurrentDataNetDeviceInfo.DeviceType != DeviceTypeEnum.DNR800 &&
                        CurrentDataNetDeviceInfo.DeviceType != DeviceTypeEnum.DNL808 && CurrentDataNetDeviceInfo.DeviceType != DeviceTypeEnum.DNL804)
                        AddCommandToQueue(CreateCalibrationDataRequestCommand(CurrentDataNetDeviceInfo, 1));
                }

                // A DNL804 got no calibration read in the branch above; it gets a single sensor
                // status request for index 0 instead.
                if (CurrentDataNetDeviceInfo.DeviceType == DeviceTypeEnum.DNL804)
                {   // Check for Mail-in sensor calibration of a DNL804 device.
                    AddCommandToQueue(CreateSensorStatusRequestCommand(CurrentDataNetDeviceInfo, 0));
                }

                // Repeaters skip the load-data-from-file command; every other device queues it.
                if (!CurrentDataNetDeviceInfo.IsRepeater)
                    AddCommandToQueue(CreateLoadDataFromFileCommand(CurrentDataNetDeviceInfo));

                // The DNS address/port and GSM contact requests are queued last, in that order,
                // and only for GSM-capable devices.
                if (CurrentDataNetDeviceInfo.GSMSupported)
                {
                    AddCommandToQueue(CreateRequestDNSAddressPortCommand(CurrentDataNetDeviceInfo));
                    AddCommandToQueue(CreateRequestGSMContactInformationCommand(CurrentDataNetDeviceInfo));
                }
            }
            catch (Exception e)
            {
                DataNetDevice.WriteToLog("Exception in Coordinator.GetDeviceSetupStatus: " + e.Message);
                WriteToLog("Exception in Coordinator.GetDeviceSetupStatus: " + e.Message + "\r\n");
                // The message box is modal and blocks the calling thread until dismissed, so it
                // appears only when debug messages are enabled.
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    System.Windows.Forms.DialogResult DResult = System.Windows.Forms.MessageBox.Show("Fail: " + e.Message, SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        /// <summary>
        /// Clears the current calibration values.
        /// </summary>
        /// <param name="DataNetDeviceInfo">Device to clear the calibration values of.</param>
        /// <returns>Returns True if operation successfully scheduled for execution.
        /// Returns False if failed to do so. Most probably because the device is busy.</returns>
        // API Method:
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal APIResult ResetCalibration(DataNetDevice DataNetDeviceInfo)
        {
            // A null device, a repeater or coordinator, or an offline device all return
            // Device_Not_Found with nothing queued.
            if (DataNetDeviceInfo != null && !DataNetDeviceInfo.IsRepeaterOrCoordinator() && !DataNetDeviceInfo.Offline)
            {
                List<CalibrationParameters> NewCalibrationParameters = new List<CalibrationParameters>();
                // Four default CalibrationParameters objects are built, and the same list is
                // passed to every setup command below.
                for (Int16 i = 0; i < 4; i++)
                {   //Create 4 default calibration parameters.
                    NewCalibrationParameters.Add(new CalibrationParameters());
                }
                if (DataNetDeviceInfo.DeviceType == DeviceTypeEnum.DNL910 || DataNetDeviceInfo.DeviceType == DeviceTypeEnum.DNL920 ||
                    DataNetDeviceInfo.DeviceType == DeviceTypeEnum.DNL910PA || DataNetDeviceInfo.DeviceType == DeviceTypeEnum.DNL920PA ||
                    DataNetDeviceInfo.DeviceType == DeviceTypeEnum.USB910 || DataNetDeviceInfo.DeviceType == DeviceTypeEnum.USB920)
                {
                    // For the 9xx family, defaults are written to blocks 1 and 2 and then both
                    // blocks are requested. The writes are queued ahead of the reads, so in queue
                    // order the readback comes after the reset.
                    AddCommandToQueue(CreateCalibrationDataSetupCommand(DataNetDeviceInfo, NewCalibrationParameters, 1));
                    AddCommandToQueue(CreateCalibrationDataSetupCommand(DataNetDeviceInfo, NewCalibrationParameters, 2));
                    // To read back the value that would be returned from the Logger.
                    AddCommandToQueue(CreateCalibrationDataRequestCommand(DataNetDeviceInfo, 1));
                    AddCommandToQueue(CreateCalibrationDataRequestCommand(DataNetDeviceInfo, 2));
                }
                else
                {
                    // All other types use a single setup command covering the whole list and read
                    // back block 1 only.
                    AddCommandToQueue(CreateMiniDataNetCalibrationSetupCommand(DataNetDeviceInfo, NewCalibrationParameters));
                    // To read back the value that would be returned from the Logger.
                    AddCommandToQueue(CreateCalibrationDataRequestCommand(DataNetDeviceInfo, 1));
                }
                // Schedule_Success only means the commands were queued, not that the device has
                // applied them.
                return APIResult.Schedule_Success;
            }
            else
                return APIResult.Device_Not_Found;
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        private string ArrayToHEXString(byte[] CommandByteArray)
        {
            // Each byte becomes two uppercase hex digits and a space, so {0x0A, 0xFF} gives "0A FF
            // " with a trailing space. An empty array gives "".
            string CommandString = "";
            for (int i = 0; i < CommandByteArray.Length; i++)
            {
                CommandString += CommandByteArray[i].ToString("X2") + " ";
            }
            return CommandString;
        }

        // API Method:
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void PrintSentCommandToBuffer(byte[] CommandByteArray, string title)
        {
            // Every print helper returns at once when debug messages are off, so no string is
            // built in normal runs.
            if (!SettingsFile.BaseSettings.PrintDEBUGMessages)
                return;

            string CommandString = "";
            for (int i = 0; i < CommandByteArray.Length; i++)
            {
                CommandString += CommandByteArray[i].ToString("X2") + " ";
            }
            // The logged line has the form "title: 0A FF \r\n".
            CommandString = title + ": " + CommandString + "\r\n";
            WriteToLog(CommandString);
        }

        // API Method:
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void PrintSentCommandWithoutOpCodeChecksum(byte[] CommandByteArray, string title)
        {
            if (!SettingsFile.BaseSettings.PrintDEBUGMessages)
                return;

            string CommandString = "";
            // The loop skips the first two bytes and the last one: a six-byte array logs indexes 2
            // to 4, and any array shorter than three bytes logs only the title.
            for (int i = 2; i < CommandByteArray.Length - 1; i++)
            {
                CommandString += CommandByteArray[i].ToString("X2") + " ";
            }
            CommandString = title + ": " + CommandString + "\r\n";
            WriteToLog(CommandString);
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void PrintArrayToLog(byte[] ByteArray, int StartIndex, int Length, string title)
        {
            if (!SettingsFile.BaseSettings.PrintDEBUGMessages)
                return;
            // A range running past the array end logs nothing and returns silently instead of
            // throwing.
            if ((StartIndex + Length) > ByteArray.Length)
                return;

            string CommandString = "";
            for (int i = StartIndex; i < StartIndex + Length; i++)
            {
                CommandString += ByteArray[i].ToString("X2") + " ";
            }
            CommandString = title + ": " + CommandString + "\r\n";
            WriteToLog(CommandString);
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void PrintSentCommandToBuffer(List<byte> CommandByteList, string title)
        {
            if (!SettingsFile.BaseSettings.PrintDEBUGMessages)
                return;
            string CommandString = "";
            for (int i = 0; i < CommandByteList.Count; i++)
            {
                CommandString += CommandByteList[i].ToString("X2") + " ";
            }
            CommandString = title + ": " + CommandString + "\r\n";
            WriteToLog(CommandString);
        }

        // API Method:
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        internal bool ChangeExternalAlarmStatus(bool NewAlarmStateOn)
        {
            // Only a USB-connected device of type ZigBeeCoordinator accepts the command: true
            // means it was queued, and false means nothing was queued.
            if (USBConnectedDeviceInfo != null && USBConnectedDeviceInfo.DeviceType == DeviceTypeEnum.ZigBeeCoordinator)
            {
                AddCommandToQueue(CreateExternalAlarmStatusCommand(NewAlarmStateOn));
                return true;
            }
            else return false;
        }

        // API Method:
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal bool Hex2DateTime(byte b1, byte b2, byte b3, byte b4, out DateTime RealDateTime)
        {
            // The four bytes form a 32-bit value holding, from most significant bit down, 6 bits
            // of year offset, 4 of month, 5 of day, 5 of hour, 6 of minute and 6 of second. The
            // year can therefore only run from 2000 to 2063.
            try
            {
                int Hex1, Hex2, Hex3, Hex4;
                int year, month, day, hour, minute, second;

                // Allocate the four basic HEX bytes so that
                // Hex1 is the MSB (byte)
                // Hex4 is the LSB (byte)
                Hex1 = (int)b1;
                Hex2 = (int)b2;
                Hex3 = (int)b3;
                Hex4 = (int)b4;

                //Year := 2000 + Hex1 DIV 4
                //Month := ((Hex1 AND $03) * 4) + (Hex2 DIV 64)
                //Day := (Hex2 AND $3E) DIV 2
                //Hour := ((Hex2 AND $01) * 16) + ((Hex3 AND $F0) DIV 16)
                //Minute := ((Hex3 AND $0F) * 4) + (Hex4 DIV 64)
                //Second := Hex4 AND $3F

                year = 2000 + Hex1 / 4;
                // Month spans two bytes: the low two bits of b1 times 4, plus the top two bits of
                // b2. For example, b1 = 0x05 and b2 = 0x40 give 1*4 + 1 = 5.
                month = (((Hex1 & 3) * 4) + Hex2 / 64);
                day = ((Hex2 & 0x3E) / 2);
                // Hour is bit 0 of b2 as the 16s place plus the high nibble of b3; for example, b2
                // = 0x01 and b3 = 0x30 give 16 + 3 = 19.
                hour = ((Hex2 & 0x1) * 16) + (Hex3 & 0xF0) / 16;
                // Minute is the low nibble of b3 times 4 plus the top two bits of b4; for example,
                // b3 = 0x03 and b4 = 0x9E give 12 + 2 = 14, and then second = 0x9E & 0x3F = 30.
                minute = (Hex3 & 0xF) * 4 + Hex4 / 64;
                second = (Hex4 & 0x3F);

                // Out-of-range fields are replaced by defaults (month and day 1; hour, minute and
                // second 0) instead of failing. Values that pass these checks but that DateTime
                // rejects, such as day 31 in a 30-day month, throw into the catch below.
                if (month > 12 || month < 1)
                    month = 1;
                if (day > 31 || day < 1)
                    day = 1;
                if (hour > 24 || hour < 0)
                    hour = 0;
                if (minute > 60 || minute < 0)
                    minute = 0;
                if (second > 60 || second < 0)
                    second = 0;

                RealDateTime = new DateTime(year, month, day, hour, minute, second);
            }
            catch (Exception e)
            {
                // On any decode failure the method logs the error, returns false and still assigns
                // a fixed fallback value to the out parameter.
                DataNetDevice.WriteToLog("Exception in Coordinator.Hex2DateTime: " + e.Message);
                WriteToLog("Exception in Coordinator.Hex2DateTime: " + e.Message + "\r\n");
                RealDateTime = new DateTime(2000, 1, 1, 1, 1, 1);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Internal API function which is used to save Maintenance Log.
        /// </summary>
        /// <param name="MaintenanceLogString"></param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        private void SaveMaintenanceLog(string MaintenanceLogString)
        {
            // Each call stamps the text with the time of day to milliseconds and ends it with
            // CRLF. The first call of the process also picks a file name stamped with the current
            // date and time and prefixes one header line with the product name, a localized string
            // and the executing assembly's version.
            System.IO.FileStream StreamToWriteToFile;
            int TotalLengthToBeWritten;
            byte[] ByteArrayForStreamWrite;

            // Add the time and a new line to the Log string.
            MaintenanceLogString = DateTime.Now.ToString("HH:mm:ss.fff") + " " + MaintenanceLogString + "\r\n";

            // if the Maintenance log isn't allocated (first time use)
            if (MaintenanceLogFileInfo == null)
            {
                // allocate the file info
                MaintenanceLogFileName = SettingsFile.AllUsersPath + "\\CoordinatorMaintenanceLog_" + DateTime.Now.ToString("yy_MM_dd_HH_mm_ss") + ".txt";
                MaintenanceLogFileInfo = new System.IO.FileInfo(MaintenanceLogFileName);

                // Add the Model and Firmware Major/Minor version information when the log is allocated first time.
                MaintenanceLogString = SettingsFile.BaseSettings.ProductName + SettingsFile.BaseSettings.GetString("MAINT_LOG_VERSION_INFO")
                            + Assembly.GetExecutingAssembly().GetName().Version.ToString() + "\r\n" + MaintenanceLogString;
            }

            // if the file doesn't exist
            if (!MaintenanceLogFileInfo.Exists)
            {   // create it.
                // Create returns an open stream. The FileInfo is rebuilt because FileInfo caches
                // Exists, and the old instance would keep reporting the file as missing on later
                // calls.
                StreamToWriteToFile = MaintenanceLogFileInfo.Create();

                // and make sure the FileInfo is updated.
                MaintenanceLogFileInfo = new System.IO.FileInfo(MaintenanceLogFileName);
            }
            else // Open the file for writing, updating, or appending
                StreamToWriteToFile = MaintenanceLogFileInfo.OpenWrite();

            // allocate how long our string is.
            TotalLengthToBeWritten = MaintenanceLogString.Length;
            // Create a byte array (all characters will be 1 byte as ISO-...)
            ByteArrayForStreamWrite = new byte[MaintenanceLogString.Length];
            // fill the new byte array with all the characters of our string.
            for (int i = 0; i < TotalLengthToBeWritten; i++)
            {
                // Each char is narrowed to its low 8 bits, so only characters up to U+00FF are
                // stored unchanged.
                ByteArrayForStreamWrite[i] = (byte)MaintenanceLogString[i];
            }
            // Go to the end of the file
            long StreamPosition = StreamToWriteToFile.Seek(0, System.IO.SeekOrigin.End);
            //write the bytes
            StreamToWriteToFile.Write(ByteArrayForStreamWrite, 0, TotalLengthToBeWritten);
            // Close the stream.
            StreamToWriteToFile.Close();
        }
    }
}
