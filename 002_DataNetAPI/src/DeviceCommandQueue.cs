/*
 * Keeps the ordered list of commands waiting for one device and drives each command through a
 * send, acknowledge and answer cycle. A caller takes the current command with GetNextCommand and
 * reports the acknowledgement through CommandWasSent. It reports the device's reply through
 * CommandWasReceived, and a complete multi-part answer through FullAnswerWasReceived or
 * DownloadDataPacketWasReceived. Each of these moves QueueStatus, and MoveToNextCommand advances
 * CurrentCommandIndex when a command is done. GetCommandQueueStatus is polled to catch an expired
 * TimeOutTime and passes failures to GiveItOneMoreTry, which resends up to MaxRetries times before
 * the queue fails. Confirmed replies write their settings into the shared device object, and the
 * status-string methods describe the pending commands for display.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
using DataNetBase;
using DataNetBase.Devices;
using DataNetBase.Communication;
using DataNetBase.Settings;
using DataNetBase.Sensors;
using AuxiliaryLibrary;
using CFR;

namespace DataNetAPI
{
    /// <summary>
    /// Its attributes hide it from designers and IntelliSense. Its state is a cursor
    /// (CurrentCommandIndex) over CommandList, plus QueueStatus, a retry budget and one shared
    /// deadline. Most methods first check that the cursor is inside the list and treat any other
    /// value as a finished queue.
    /// </summary>
    [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
    internal class DeviceCommandQueue
    {
        /// <summary>
        /// Builds an empty queue bound to one device and links the two both ways: the queue keeps
        /// the device, and the device's CommandQueue points back here, which DeleteQueue later
        /// clears. Status starts at QueueIsEmpty with a full retry budget, and the first AddCommand
        /// switches it to WaitingToBeSent.
        /// </summary>
        internal DeviceCommandQueue(DataNetDevice DataNetDeviceInfo)
        {
            CommandList = new List<CommandParameters>();

            // QueueIndex is static, so constructing any queue raises the one counter shared by all
            // of them, and Reset on any instance sets it back to zero.
            DeviceCommandQueue.QueueIndex++;

            QueueStatus = CommandQueueStatusEnum.QueueIsEmpty;
            this.DataNetDeviceInfo = DataNetDeviceInfo;
            DataNetDeviceInfo.CommandQueue = this;
            Retries = MaxRetries;

            CurrentCommandIndex = 0;
            CurrentCommand = null;

            WaitingForRouteTable = false;
        }

        #region Events
        /// <summary>
        /// Carries debug text. Every raise in this class is gated by PrintDEBUGMessages except the
        /// one in RemoveScheduledFirmwareUpdateCommands.
        /// </summary>
        internal delegate void InfoMessageEventHandler(object sender, InfoMessageEventArgs e);
        internal event InfoMessageEventHandler InfoMessageEvent;

        /// <summary>
        /// Raised by UpdateProgress after each progress recalculation, including when the queue
        /// runs past its last command.
        /// </summary>
        internal delegate void UpdateQueueProgressEventHandler(object sender, DataNetDeviceEventArgs e);
        internal event UpdateQueueProgressEventHandler UpdateQueueProgressEvent;

        /// <summary>
        /// Raised with the device itself as sender, from BootLoadDevice and from the router-mode
        /// branch of CommandWasReceived, and only when the device is not already marked offline.
        /// </summary>
        internal delegate void DeviceOfflineEventHandler(object sender, DataNetDeviceEventArgs e);
        internal event DeviceOfflineEventHandler DeviceOfflineEvent;

        /// <summary>
        /// Raised by BootLoadDevice after the device's UpdateDevice request has been cleared.
        /// </summary>
        internal delegate void DeviceUpdatesEventHandler(object sender, DataNetDeviceEventArgs e);
        internal event DeviceUpdatesEventHandler DeviceUpdatesEvent;

        /// <summary>
        /// Raised by CommandWasSent after a receiver device's NetworkLockStatus has been set from a
        /// LockUnlockNetwork command, so handlers see the new value.
        /// </summary>
        internal delegate void NetworkLockChangedEventHandler(object sender, System.EventArgs e);
        internal event NetworkLockChangedEventHandler NetworkLockChangedEvent;
        #endregion

        #region Properties
        /// <summary>
        /// Static counter shared by every queue: each constructor increments it and Reset zeroes
        /// it.
        /// </summary>
        public static short QueueIndex = 0;

        /// <summary>
        /// The device whose commands this queue holds. CommandWasReceived writes confirmed settings
        /// into it, and AddCommand refuses later commands whose own DataNetDeviceInfo is a
        /// different object.
        /// </summary>
        internal DataNetDevice DataNetDeviceInfo;

        /// <summary>
        /// Commands in send order. Entries before CurrentCommandIndex are finished but stay in the
        /// list, which is why the duplicate and presence checks search from CurrentCommandIndex
        /// onward. It becomes null after DeleteQueue.
        /// </summary>
        internal List<CommandParameters> CommandList;
        /// <summary>
        /// Cached entry at CurrentCommandIndex. MoveToNextCommand and the status-string methods
        /// refresh it, and UpdateProgress and RemoveScheduledFirmwareUpdateCommands read it.
        /// GetNextCommand does not set it, so it can lag the index until one of those runs.
        /// </summary>
        private CommandParameters CurrentCommand;
        /// <summary>
        /// Position of the command being worked on. Any value at or past CommandList.Count means
        /// nothing is left. CancelQueue, BootLoadDevice and the bootload reply push it there on
        /// purpose, to short.MaxValue, Count and int.MaxValue respectively.
        /// </summary>
        internal int CurrentCommandIndex;

        /// <summary>
        /// Resends left for the current command. It is refilled to MaxRetries when the queue
        /// advances, when the device is found again, when a download packet arrives and when the
        /// first command is added.
        /// </summary>
        private byte Retries;

        /// <summary>
        /// One deadline shared by all waiting states. GetNextCommand sets it for the
        /// acknowledgement and CommandWasSent replaces it for the answer. GetCommandQueueStatus and
        /// CheckIfWaitForRouteTable compare it with DateTime.Now.
        /// </summary>
        private DateTime TimeOutTime;
        /// <summary>
        /// Five resends. With Retries starting at 5 and falling by one per timeout or negative
        /// reply, the sixth failure of the same command is the terminal one.
        /// </summary>
        private static readonly byte MaxRetries = 5;
        /// <summary>
        /// Five-second deadline for USB devices, used both for the acknowledgement in
        /// GetNextCommand and for the answer in CommandWasSent.
        /// </summary>
        private static readonly TimeSpan MaximumWaitingTimeForUSBCommunication = new TimeSpan(0, 0, 5);
        /// <summary>
        /// Twenty-second acknowledgement deadline for GSM-capable devices. GetNextCommand checks
        /// GSMSupported before USB, so a GSM-capable device on USB still gets twenty seconds.
        /// </summary>
        private static readonly TimeSpan MaximumWaitingTimeForGSMCommunication = new TimeSpan(0, 0, 20);
        /// <summary>
        /// One second (0 days, 0 h, 0 min, 1 s, 0 ms) for the acknowledgement of a command sent
        /// neither over GSM nor USB.
        /// </summary>
        private static readonly TimeSpan MaximumWaitingTimeForAck = new TimeSpan(0, 0, 0, 1, 0);
        /// <summary>
        /// Answer deadline that CommandWasSent sets for devices not connected through USB.
        /// </summary>
        private static readonly TimeSpan MaximumWaitingTimeForDeviceAnswer = new TimeSpan(0, 0, 15);
        private static readonly TimeSpan MaximumWaitingTimeForRouteTable = new TimeSpan(0, 0, 20);

        /// <summary>
        /// Current step of the send cycle. It is usually read through GetCommandQueueStatus, which
        /// also refreshes it for finished, offline and timed-out queues.
        /// </summary>
        internal CommandQueueStatusEnum QueueStatus;
        /// <summary>
        /// Percent of commands already passed, 0 to 100, computed by UpdateProgress for commands
        /// that are not downloads.
        /// </summary>
        internal byte QueueProgress;

        /// <summary>
        /// While true, GiveItOneMoreTry returns without spending retries, and
        /// CheckIfWaitForRouteTable reports whether TimeOutTime has not yet passed. CancelQueue and
        /// DeviceFoundResetQueueState clear it.
        /// </summary>
        public bool WaitingForRouteTable;
        #endregion

        #region Methods
        /// <summary>
        /// Stops the queue where it stands. The index goes to short.MaxValue, so every "index at or
        /// past Count" test treats the list as exhausted. Status becomes QueueFailedToBeSent, which
        /// MoveToNextCommand and GetCommandQueueStatus keep instead of overwriting it with
        /// QueueWasSent. If the list is not empty, a later AddCommand clamps the index back to
        /// Count, so only newly added commands become current.
        /// </summary>
        internal void CancelQueue()
        {
            CurrentCommandIndex = short.MaxValue;
            WaitingForRouteTable = false;

            if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                InfoMessageEvent(this, new InfoMessageEventArgs("queue for the device" + " (" + "CANCEL" + ")", false));

            QueueStatus = CommandQueueStatusEnum.QueueFailedToBeSent;
        }
        
        public void SetWaitForRouteTable()
        {
        }

        /// <summary>
        /// Revives a queue after its device is seen again. The retry budget is refilled and the
        /// route-table wait dropped in every case. Status returns to WaitingToBeSent only when a
        /// command is left and the queue had ended in QueueFailedToBeSent or NoMoreRetries. The
        /// index is not moved, so the same command is the one sent next.
        /// </summary>
        internal void DeviceFoundResetQueueState()
        {
            Retries = MaxRetries;
            WaitingForRouteTable = false;

            if (CommandList == null || CurrentCommandIndex >= CommandList.Count || CurrentCommandIndex < 0)
                return;

            if (QueueStatus == CommandQueueStatusEnum.QueueFailedToBeSent || QueueStatus == CommandQueueStatusEnum.NoMoreRetries)
                QueueStatus = CommandQueueStatusEnum.WaitingToBeSent;
        }

        /// <summary>
        /// Returns true while a route-table wait is still inside the TimeOutTime deadline and false
        /// at once when no wait is active. Once the deadline passes, it marks the queue
        /// QueueFailedToBeSent and returns false but leaves WaitingForRouteTable set.
        /// </summary>
        public bool CheckIfWaitForRouteTable()
        {
            if (WaitingForRouteTable)
            {
                if (TimeOutTime < DateTime.Now)
                {
                    if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                        InfoMessageEvent(this, new InfoMessageEventArgs(DataNetDeviceInfo.GetLogInfoStampStr() + " Queue has failed (Route Table has not been received)", false));
                    QueueStatus = CommandQueueStatusEnum.QueueFailedToBeSent;
                    return false;
                }
                return true;
            }

            return false;
        }

        /// <summary>
        /// Clears only the shared static QueueIndex and the cached CurrentCommand. The list, index,
        /// retries and status are untouched.
        /// </summary>
        internal void Reset()
        {
            DeviceCommandQueue.QueueIndex = 0;
            CurrentCommand = null;
        }

        /// <summary>
        /// Called once the device has acknowledged the current command. It restarts the deadline
        /// for the answer and then picks the next status from the opcode. Request and upload-packet
        /// opcodes wait for a full answer, and opcodes with no reply advance at once. A few opcodes
        /// apply their effect right here, direct bootloads start immediately, and everything else
        /// waits for the reply message. Does nothing when no command is left.
        /// </summary>
        internal void CommandWasSent()
        {
            if (CurrentCommandIndex >= CommandList.Count)
                return;

            // Example: a USB device gets Now + 5 s and any other device Now + 15 s, replacing the
            // acknowledgement deadline set by GetNextCommand.
            if (DataNetDeviceInfo.ConnectedThroughUSB)
                TimeOutTime = DateTime.Now + MaximumWaitingTimeForUSBCommunication;
            else
                TimeOutTime = DateTime.Now + MaximumWaitingTimeForDeviceAnswer;

            // These opcodes answer with data that arrives separately, and FullAnswerWasReceived
            // advances the queue once that data is complete.
            if (CommandList[CurrentCommandIndex].CommandOpCode == OpCodeEnum.RequestZigBeeStatus ||
                CommandList[CurrentCommandIndex].CommandOpCode == OpCodeEnum.RequestZigBeeSensorStatus ||
                CommandList[CurrentCommandIndex].CommandOpCode == OpCodeEnum.FileUploadPacket ||
                CommandList[CurrentCommandIndex].CommandOpCode == OpCodeEnum.DirectFileUploadPacket ||
                CommandList[CurrentCommandIndex].CommandOpCode == OpCodeEnum.RequestGSMContactInformation ||
                CommandList[CurrentCommandIndex].CommandOpCode == OpCodeEnum.RequestDNSAddressPort ||
                CommandList[CurrentCommandIndex].CommandOpCode == OpCodeEnum.RequestCalibrationData)
            {
                QueueStatus = CommandQueueStatusEnum.WaitingForFullAnswer;
            }
            else if (CommandList[CurrentCommandIndex].CommandOpCode == OpCodeEnum.FormNewNetwork ||
                     CommandList[CurrentCommandIndex].CommandOpCode == OpCodeEnum.PCHelloMSG ||
                     CommandList[CurrentCommandIndex].CommandOpCode == OpCodeEnum.ExternalAlarmStatus ||
                     CommandList[CurrentCommandIndex].CommandOpCode == OpCodeEnum.KeepGSMConnectionAlive ||
                     CommandList[CurrentCommandIndex].CommandOpCode == OpCodeEnum.RefreshNetworkRoutingTables)
            {
                // These opcodes get no reply message to wait for, so the acknowledgement alone
                // completes them.
                MoveToNextCommand();
            }
            else if (CommandList[CurrentCommandIndex].CommandOpCode == OpCodeEnum.ChangeDeviceType)
            {
                // Changing the device type takes the device off the network. The receiver serial
                // is cleared and the index jumps to Count, ending the queue without
                // MoveToNextCommand, so no progress update is raised and any later commands are
                // skipped.
                DataNetDeviceInfo.LeftNetwork = true;
                DataNetDeviceInfo.LastKnownReceiversSerialNumber = 0;
                QueueStatus = CommandQueueStatusEnum.QueueWasSent;
                CurrentCommandIndex = (short)CommandList.Count;
            }
            else if (CommandList[CurrentCommandIndex].CommandOpCode == OpCodeEnum.SetDNSAddressPort)
            {
                MoveToNextCommand();
            }
            else if (CommandList[CurrentCommandIndex].CommandOpCode == OpCodeEnum.LockUnlockNetwork)
            {
                // The lock state is stored on the receiver's network object before the queue
                // advances and NetworkLockChangedEvent fires.
                if (DataNetDeviceInfo is DataNetReceiverDevice)
                {
                    ((DataNetReceiverDevice)DataNetDeviceInfo).DataNetNetworkInfo.NetworkLockStatus = CommandList[CurrentCommandIndex].LockNetwork;
                    MoveToNextCommand();
                    NetworkLockChangedEvent(this, new System.EventArgs());
                }
            }
            else if (CommandList[CurrentCommandIndex].CommandOpCode == OpCodeEnum.SetCoordinatorSerialNumber)
            {
                // The new serial number, and the network name when the receiver supports one, are
                // taken from the command at acknowledgement, without waiting for a reply.
                DataNetDeviceInfo.SerialNumber = CommandList[CurrentCommandIndex].SerialNumber;
                if (DataNetDeviceInfo is DataNetReceiverDevice)
                {
                    DataNetReceiverDevice ReceiverDevice = (DataNetReceiverDevice)DataNetDeviceInfo;
                    if (ReceiverDevice.SupportsNetworkName)
                        ReceiverDevice.NetworkName = CommandList[CurrentCommandIndex].Comment;
                }
                MoveToNextCommand();
            }
            else if (CommandList[CurrentCommandIndex].CommandOpCode == OpCodeEnum.DirectStartBootloadProcess ||
                     CommandList[CurrentCommandIndex].CommandOpCode == OpCodeEnum.DirectStartStackBootloadProcess)
            {
                // Direct bootload variants switch the device into its updating state at
                // acknowledgement. The non-direct variants below wait for the reply and are
                // bootloaded from CommandWasReceived.
                BootLoadDevice();
            }
            else if (CommandList[CurrentCommandIndex].CommandOpCode == OpCodeEnum.StartBootloadProcess ||
                     CommandList[CurrentCommandIndex].CommandOpCode == OpCodeEnum.StartStackBootloadProcess)
            {
                QueueStatus = CommandQueueStatusEnum.WaitingForReceivedMessage;
            }
            else
            {
                // Default: wait for the device's reply, which CommandWasReceived handles.
                QueueStatus = CommandQueueStatusEnum.WaitingForReceivedMessage;
            }

            if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                InfoMessageEvent(this, new InfoMessageEventArgs(DataNetDeviceInfo.GetLogInfoStampStr() + " Queue status was updated to " + QueueStatus.ToString(), false));
        }

        /// <summary>
        /// Handles the device's reply to the current command. The reply counts only if its
        /// MessageSequence matches the current command, and a negative reply (Received false) goes
        /// to the retry logic. A positive reply while WaitingForReceivedMessage writes the
        /// confirmed settings into the device, clears WaitForMoreComm for handled opcodes, may set
        /// CommandExecuted, and advances. It returns the matched command, or null when nothing was
        /// left, the sequence differed, the reply was negative or a full answer is still due.
        /// </summary>
        internal CommandParameters CommandWasReceived(byte MessageSequence, bool Received, ref bool WaitForMoreComm, ref CommandExecutedEnum CommandExecuted)
        {
            CommandParameters CommandPar = null;
            // Starts true, so any path not handled below tells the caller to keep listening.
            WaitForMoreComm = true;

            // An empty or exhausted list means nothing is waiting for a reply, so the queue is
            // declared sent.
            if (CommandList == null || CurrentCommandIndex >= CommandList.Count)
            {
                QueueStatus = CommandQueueStatusEnum.QueueWasSent;
                return CommandPar;
            }

            // This local hides the CurrentCommand field, and the field is not updated here.
            CommandParameters CurrentCommand = CommandList[CurrentCommandIndex];
            // Example: a reply with sequence 7, while the current command carries 8, is logged and
            // ignored, and status and retries stay unchanged.
            if (CurrentCommand.MessageSequence != MessageSequence)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                    InfoMessageEvent(this, new InfoMessageEventArgs("Received Message codes do not match", false));
                return CommandPar;
            }

            if (!Received)
            {
                // A negative reply spends a retry at once, without waiting for the deadline.
                GiveItOneMoreTry();
            }
            else if (QueueStatus == CommandQueueStatusEnum.WaitingForReceivedMessage)
            {
                // Request-type and upload-packet commands are not finished by the reply. Their
                // data comes afterwards, and FullAnswerWasReceived advances the queue.
                if (CommandList[CurrentCommandIndex].CommandOpCode == OpCodeEnum.RequestZigBeeStatus ||
                    CommandList[CurrentCommandIndex].CommandOpCode == OpCodeEnum.RequestZigBeeSensorStatus ||
                    CommandList[CurrentCommandIndex].CommandOpCode == OpCodeEnum.FileUploadPacket ||
                    CommandList[CurrentCommandIndex].CommandOpCode == OpCodeEnum.DirectFileUploadPacket ||
                    CommandList[CurrentCommandIndex].CommandOpCode == OpCodeEnum.RequestRepeaterTransmissionLevelTest ||
                    CommandList[CurrentCommandIndex].CommandOpCode == OpCodeEnum.RequestGSMContactInformation ||
                    CommandList[CurrentCommandIndex].CommandOpCode == OpCodeEnum.RequestDNSAddressPort ||
                    CommandList[CurrentCommandIndex].CommandOpCode == OpCodeEnum.RequestCalibrationData)
                {
                    QueueStatus = CommandQueueStatusEnum.WaitingForFullAnswer;
                    return CommandPar;
                }

                if (CurrentCommandIndex < CommandList.Count)
                {
                    CommandPar = CommandList[CurrentCommandIndex];
                    bool SensorIsValid = false;

                    // External sensors sit two places after the internal ones in SensorInfoList,
                    // so ExternalSensorIndex 0 maps to slot 2 and 3 to slot 5. Only resulting
                    // slots 0 to 5 are processed, and any other index leaves WaitForMoreComm true.
                    int SensorIndex = CommandList[CurrentCommandIndex].ExternalSensorIndex + 2;
                    if ((CommandList[CurrentCommandIndex].CommandOpCode == OpCodeEnum.SetupZigBeeDataLoggerSensor || CommandList[CurrentCommandIndex].CommandOpCode == OpCodeEnum.MiniDataNetExternalSensorSensorSetup))
                    {
                        if (SensorIndex >= 0 && SensorIndex < 6)
                        {
                            WaitForMoreComm = false;

                            SensorInformation SensorInfo = CommandList[CurrentCommandIndex].SensorInfo;
                            SensorInformation SensorInformationFound = CommandList[CurrentCommandIndex].DataNetDeviceInfo.SensorInfoList[SensorIndex];

                            if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                                InfoMessageEvent(this, new InfoMessageEventArgs("Device Answer Ok (" + SensorInfo.SensorType.ToString(), false));

                            // A sensor that already holds samples is not changed in place. A copy
                            // made by SensorInformation.Create takes its slot, and the original
                            // object, still holding its samples, is appended to the end of
                            // SensorInfoList.
                            if (SensorInformationFound.SampleTimeArray.Count > 0)
                            {
                                SensorIsValid = true;
                                //Copy Sensor Information
                                SensorInformation ModifiedSensorInformationFound = SensorInformation.Create(SensorInformationFound, null);

                                // RemoveAt followed by Insert keeps the same slot number, and the
                                // Add afterwards grows the list by one so the old object ends up
                                // past the fixed slots.
                                CommandList[CurrentCommandIndex].DataNetDeviceInfo.SensorInfoList.RemoveAt(SensorIndex);
                                CommandList[CurrentCommandIndex].DataNetDeviceInfo.SensorInfoList.Insert(SensorIndex, ModifiedSensorInformationFound);
                                CommandList[CurrentCommandIndex].DataNetDeviceInfo.SensorInfoList.Add(SensorInformationFound);

                                //Following value must be copied
                                ModifiedSensorInformationFound.SensorName = SensorInfo.SensorName;
                                ModifiedSensorInformationFound.SensorUnit = SensorInfo.SensorUnit;
                                ModifiedSensorInformationFound.UserDefinedSensor = SensorInfo.UserDefinedSensor;
                                ModifiedSensorInformationFound.DefinedFirstValue = SensorInfo.DefinedFirstValue;
                                ModifiedSensorInformationFound.DefinedSecondValue = SensorInfo.DefinedSecondValue;
                                ModifiedSensorInformationFound.StartValue = SensorInfo.StartValue;
                                ModifiedSensorInformationFound.StepValue = SensorInfo.StepValue;
                                ModifiedSensorInformationFound.DefinedSensorDecimalPointLocation = SensorInfo.DefinedSensorDecimalPointLocation;
                                ModifiedSensorInformationFound.SensorType = SensorInfo.SensorType;
                                // A false result from UpdateSensorMinMax is only logged, and the
                                // copy stays in the list.
                                if (!ModifiedSensorInformationFound.UpdateSensorMinMax())
                                {
                                    if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                                        InfoMessageEvent(this, new InfoMessageEventArgs("Sensor couldn't be parsed properly " + ModifiedSensorInformationFound.SensorType.ToString(), false));
                                }

                                // From here on, the alarm settings below go to the copy when one
                                // was made, or to the original sensor otherwise.
                                SensorInformationFound = ModifiedSensorInformationFound;
                            }

                            // Alarm and warning limits, their enable flags and the two defined
                            // values come from the command on both paths.
                            SensorInformationFound.ActiveSensor = SensorInfo.ActiveSensor;
                            SensorInformationFound.HighAlarmValue = SensorInfo.HighAlarmValue;
                            SensorInformationFound.LowAlarmValue = SensorInfo.LowAlarmValue;
                            SensorInformationFound.HighWarningValue = SensorInfo.HighWarningValue;
                            SensorInformationFound.LowWarningValue = SensorInfo.LowWarningValue;
                            SensorInformationFound.ActiveHighAlarm = SensorInfo.ActiveHighAlarm;
                            SensorInformationFound.ActiveHighWarning = SensorInfo.ActiveHighWarning;
                            SensorInformationFound.ActiveLowAlarm = SensorInfo.ActiveLowAlarm;
                            SensorInformationFound.ActiveLowWarning = SensorInfo.ActiveLowWarning;
                            SensorInformationFound.DefinedFirstValue = SensorInfo.DefinedFirstValue;
                            SensorInformationFound.DefinedSecondValue = SensorInfo.DefinedSecondValue;
                            // When no copy was made, the type, name, unit and scaling fields are
                            // written straight into the existing sensor object.
                            if (!SensorIsValid)
                            {
                                SensorInformationFound.SensorType = SensorInfo.SensorType;
                                SensorInformationFound.SensorName = SensorInfo.SensorName;
                                SensorInformationFound.SensorUnit = SensorInfo.SensorUnit;
                                SensorInformationFound.UserDefinedSensor = SensorInfo.UserDefinedSensor;
                                SensorInformationFound.StartValue =SensorInfo.StartValue;
                                SensorInformationFound.StepValue = SensorInfo.StepValue;
                                SensorInformationFound.DefinedSensorDecimalPointLocation = SensorInfo.DefinedSensorDecimalPointLocation;
                                if(!SensorInformationFound.UpdateSensorMinMax())
                                {
                                    if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                                        InfoMessageEvent(this, new InfoMessageEventArgs("Sensor couldn't be parsed " + SensorInformationFound.SensorType.ToString(), false));
                                }
                            }

                            //Updating the settings info
                            if (CommandList[CurrentCommandIndex].DataNetDeviceInfo.SensorsSetupInfoList[SensorIndex] != null)
                                CommandList[CurrentCommandIndex].DataNetDeviceInfo.SensorsSetupInfoList[SensorIndex].AddSensorSetupInfoIfSetupWasChanged(new DataNetSensorSetupInformation(SensorInformationFound));
 
                            // The device is flagged for saving because its sensor data changed.
                            DataNetDeviceInfo.NewDataWasAddedSinceLastSave = true;
                        }
                    }
                    else if (CommandList[CurrentCommandIndex].CommandOpCode == OpCodeEnum.SetupZigBeeDataLogger ||
                             CommandList[CurrentCommandIndex].CommandOpCode == OpCodeEnum.MiniDataNetTemperatureHumiditySensorSetup ||
                             CommandList[CurrentCommandIndex].CommandOpCode == OpCodeEnum.MiniDataNetExternalSensorLoggerSetup ||
                             CommandList[CurrentCommandIndex].CommandOpCode == OpCodeEnum.MiniDataNetTemperatureSensorSetup)
                    {
                        // The setup is complete with this reply, so the caller is told not to wait
                        // for more.
                        WaitForMoreComm = false;

                        // SetupParameters is the command and CurrentConfiguration the device it
                        // was built for. AddCommand checks that device against this queue's device
                        // for every command after the first.
                        CommandParameters SetupParameters = CommandList[CurrentCommandIndex];
                        DataNetDevice CurrentConfiguration = CommandList[CurrentCommandIndex].DataNetDeviceInfo;
                        CurrentConfiguration.LastSetupTime = DateTime.Now;

                        // The alarm is reset on both branches. Only CommandExecuted differs,
                        // becoming DeviceAlarmWasReset when an alarm was active.
                        if (CurrentConfiguration.AlarmStatus)
                        {
                            CurrentConfiguration.ResetAlarmStatus();
                            CommandExecuted = CommandExecutedEnum.DeviceAlarmWasReset;
                        }
                        else
                            CurrentConfiguration.ResetAlarmStatus();

                        // Bit 0x01 of DataLoggerMode is the run flag read into StatusRun below, so
                        // setting up a stopped logger archives its online data.
                        if ((SetupParameters.DataLoggerMode & 0x01) != 0x01)
                            CurrentConfiguration.ArchiveOnlineData();

                        CurrentConfiguration.LastOnlineArrivalTime = DateTime.Now;

                        // The icon label is refreshed only when the comment changed and both the
                        // icon box and its label exist.
                        if (CurrentConfiguration.Comment != SetupParameters.Comment && CurrentConfiguration.DeviceIconBox != null && CurrentConfiguration.DeviceIconBox.DeviceLabel != null)
                        {
                            CurrentConfiguration.DeviceIconBox.DeviceLabelText = SetupParameters.Comment;
                        }
                        CurrentConfiguration.Comment = SetupParameters.Comment;
                        CurrentConfiguration.SetupSignature = SetupParameters.SetupSignature;
                        CurrentConfiguration.TimeBetweenSamples = (ushort)SetupParameters.TimeBetweenSamples;
                        CurrentConfiguration.NumberOfSamplesBetweenTransmissions = SetupParameters.NumberOfSamplesBetweenTransmissions;
                        CurrentConfiguration.NumberOfSamplesToAverage = SetupParameters.NumberOfSamplesToAverage;
                        // The two internal sensor states are combined by adding their byte values.
                        CurrentConfiguration.InternalSensorsStatus = (byte)((byte)SetupParameters.InternalTemperatureState + (byte)SetupParameters.InternalHumidityState);
                        CurrentConfiguration.LoggerMode = SetupParameters.DataLoggerMode;
                        CurrentConfiguration.LoggerMode2 = SetupParameters.DataLoggerMode2;
                        // Bit meanings used here: 0x01 run, 0x04 calibration run mode, 0x08 TC
                        // compensation, 0x10 internal NTC type in calibration mode, 0x20 set means
                        // not Celsius, 0x40 alarm on pre-alarm. Example: 0x29 gives StatusRun and
                        // TCCompensationOn true and ShowTemperatureInCelsius false.
                        CurrentConfiguration.ShowTemperatureInCelsius = !((SetupParameters.DataLoggerMode & 0x20) == 0x20);
                        CurrentConfiguration.StatusRun = ((SetupParameters.DataLoggerMode & 0x01) == 0x01);
                        CurrentConfiguration.TCCompensationOn = ((SetupParameters.DataLoggerMode & 0x08) == 0x08);
                        CurrentConfiguration.CalibrationRunMode = ((SetupParameters.DataLoggerMode & 0x04) == 0x04);
                        CurrentConfiguration.InternalTemperatureNTCTypeOnCalibrationRunMode = ((SetupParameters.DataLoggerMode & 0x10) == 0x10);
                        CurrentConfiguration.IndicateAlarmOnPreAlarm = ((SetupParameters.DataLoggerMode & 0x40) == 0x40);
                        // DNL804 devices skip the internal temperature and humidity updates
                        // entirely.
                        if(CurrentConfiguration.DeviceType != DeviceTypeEnum.DNL804)
                        {
                            byte TemperatureIndex;
                            // On a DNL808 the internal temperature is in slot 2 and the humidity
                            // alarm settings are not applied. Every other type uses slot 0 for
                            // temperature and slot 1 for humidity, and also gets its two active
                            // flags from the internal sensor states.
                            if (CurrentConfiguration.DeviceType == DeviceTypeEnum.DNL808)
                            {
                                TemperatureIndex = 2;
                            }
                            else
                            {
                                CurrentConfiguration.SensorInfoList[0].ActiveSensor = (SetupParameters.InternalTemperatureState == InternalTemperatureStateEnum.InternalTemperatureOnSendData);
                                CurrentConfiguration.SensorInfoList[1].ActiveSensor = (SetupParameters.InternalHumidityState == InternalHumidityStateEnum.InternalHumidityOnSendData);

                                TemperatureIndex = 0;
                                CurrentConfiguration.SensorInfoList[1].UpdateSensorMinMax();
                                CurrentConfiguration.SensorInfoList[1].HighAlarmValue = SetupParameters.InternalHumidityHighAlarmValue;
                                CurrentConfiguration.SensorInfoList[1].HighWarningValue = SetupParameters.InternalHumidityHighWarningValue;
                                CurrentConfiguration.SensorInfoList[1].LowAlarmValue = SetupParameters.InternalHumidityLowAlarmValue;
                                CurrentConfiguration.SensorInfoList[1].LowWarningValue = SetupParameters.InternalHumidityLowWarningValue;
                                CurrentConfiguration.SensorInfoList[1].ActiveHighAlarm = SetupParameters.InternalHumidityActiveHighAlarm;
                                CurrentConfiguration.SensorInfoList[1].ActiveHighWarning = SetupParameters.InternalHumidityActiveHighWarning;
                                CurrentConfiguration.SensorInfoList[1].ActiveLowAlarm = SetupParameters.InternalHumidityActiveLowAlarm;
                                CurrentConfiguration.SensorInfoList[1].ActiveLowWarning = SetupParameters.InternalHumidityActiveLowWarning;
                            }

                            CurrentConfiguration.SensorInfoList[TemperatureIndex].UpdateSensorMinMax();
                            CurrentConfiguration.SensorInfoList[TemperatureIndex].HighAlarmValue = SetupParameters.InternalTemperatureHighAlarmValue;
                            CurrentConfiguration.SensorInfoList[TemperatureIndex].HighWarningValue = SetupParameters.InternalTemperatureHighWarningValue;
                            CurrentConfiguration.SensorInfoList[TemperatureIndex].LowAlarmValue = SetupParameters.InternalTemperatureLowAlarmValue;
                            CurrentConfiguration.SensorInfoList[TemperatureIndex].LowWarningValue = SetupParameters.InternalTemperatureLowWarningValue;
                            CurrentConfiguration.SensorInfoList[TemperatureIndex].ActiveHighAlarm = SetupParameters.InternalTemperatureActiveHighAlarm;
                            CurrentConfiguration.SensorInfoList[TemperatureIndex].ActiveHighWarning = SetupParameters.InternalTemperatureActiveHighWarning;
                            CurrentConfiguration.SensorInfoList[TemperatureIndex].ActiveLowAlarm = SetupParameters.InternalTemperatureActiveLowAlarm;
                            CurrentConfiguration.SensorInfoList[TemperatureIndex].ActiveLowWarning = SetupParameters.InternalTemperatureActiveLowWarning;

                            CurrentConfiguration.SetInternalTemperatureType();
                            // A setup history entry, built from a snapshot of the updated sensor,
                            // is offered only for internal sensors that exist and have a setup
                            // list.
                            if (CurrentConfiguration.SensorInfoList[TemperatureIndex].SensorExists && CurrentConfiguration.SensorsSetupInfoList[TemperatureIndex] != null)
                                CurrentConfiguration.SensorsSetupInfoList[TemperatureIndex].AddSensorSetupInfoIfSetupWasChanged(new DataNetSensorSetupInformation(CurrentConfiguration.SensorInfoList[TemperatureIndex]));

                            if (CurrentConfiguration.SensorInfoList[1].SensorExists && CurrentConfiguration.SensorsSetupInfoList[1] != null)
                                CurrentConfiguration.SensorsSetupInfoList[1].AddSensorSetupInfoIfSetupWasChanged(new DataNetSensorSetupInformation(CurrentConfiguration.SensorInfoList[1]));
                        }

                        CurrentConfiguration.AlarmDelay = SetupParameters.AlarmDelay;
                        CurrentConfiguration.PreAlarmDelay = SetupParameters.PreAlarmDelay;
                        CurrentConfiguration.AlarmDuration = SetupParameters.AlarmDuration;

						// Mini temperature and temperature-humidity setups call
						// AddDeviceSetupInfoAnyway. The other setup opcodes call the
						// IfSetupWasChanged variant.
						if (CommandList[CurrentCommandIndex].CommandOpCode == OpCodeEnum.MiniDataNetTemperatureHumiditySensorSetup || CommandList[CurrentCommandIndex].CommandOpCode == OpCodeEnum.MiniDataNetTemperatureSensorSetup)
                            CurrentConfiguration.SetupInfoList.AddDeviceSetupInfoAnyway(CommandList[CurrentCommandIndex].DataNetDeviceInfo);
						else
							CurrentConfiguration.SetupInfoList.AddDeviceSetupInfoIfSetupWasChanged(CommandList[CurrentCommandIndex].DataNetDeviceInfo);

                        CurrentConfiguration.NewDataWasAddedSinceLastSave = true;

                        // A running logger gets a run event and RunTime set to now. A stopped one
                        // gets a stop event and RunTime of DateTime.MaxValue, the same value the
                        // StopLogger branch uses.
                        if (CurrentConfiguration.StatusRun)
                        {
                            CurrentConfiguration.EventList.Add(new EventInformation(EventTypeEnum.SetupRunLoggerEvent));
                            CurrentConfiguration.RunTime = DateTime.Now;
                        }
                        else
                        {
                            CurrentConfiguration.EventList.Add(new EventInformation(EventTypeEnum.SetupStopLoggerEvent));
                            CurrentConfiguration.RunTime = DateTime.MaxValue;
                        }

                        CurrentConfiguration.NewDataWasAddedSinceLastSave = true;

                        // A device that was unknown becomes known once a setup is confirmed, and
                        // its icon state is refreshed.
                        if (CurrentConfiguration.UnknownDevice)
                        {
                            CurrentConfiguration.UnknownDevice = false;
                            CurrentConfiguration.UpdateIconState();
                        }
                    }
                    else
                    {
                        // A download reply only starts the transfer. The queue then waits for data
                        // packets, which DownloadDataPacketWasReceived handles, and returns before
                        // MoveToNextCommand.
                        if (CommandList[CurrentCommandIndex].CommandOpCode == OpCodeEnum.DownloadUnsentData)
                        {
                            QueueStatus = CommandQueueStatusEnum.WaitingForFullAnswer;
                            WaitForMoreComm = true;
                            UpdateProgress();
                            return CommandPar;
                        }
                        else if (CommandList[CurrentCommandIndex].CommandOpCode == OpCodeEnum.SetSerialNumber)
                        {
                            // The serial is changed only once the device confirms, whereas
                            // SetCoordinatorSerialNumber is applied at acknowledgement in
                            // CommandWasSent.
                            DataNetDeviceInfo.SerialNumber = CommandList[CurrentCommandIndex].SerialNumber;
                            WaitForMoreComm = false;
                        }
                        else if (CommandList[CurrentCommandIndex].CommandOpCode == OpCodeEnum.PCResetAlarm)
                        {
                            WaitForMoreComm = false;

                            if (DataNetDeviceInfo.AlarmStatus)
                            {
                                // In CFR mode an actual alarm reset is recorded in the CFR
                                // database, with the device serial and name string, before the
                                // alarm is cleared.
                                if (SettingsFile.BaseSettings.CFRMode)
                                {
                                    DataNetBase.Settings.SettingsFile.CFRDB.AddActionToDataBase(DataBaseActions.AlarmReset, "", (long)DataNetDeviceInfo.SerialNumber, "", DataNetDeviceInfo.DeviceNameInformationStringForDB);
                                }

                                DataNetDeviceInfo.ResetAlarmStatus();
                                CommandExecuted = CommandExecutedEnum.DeviceAlarmWasReset;
                            }
                            else
                                DataNetDeviceInfo.ResetAlarmStatus();
                        }
                        else if (CommandList[CurrentCommandIndex].CommandOpCode == OpCodeEnum.RequestLeaveNetwork ||
                                (CommandList[CurrentCommandIndex].CommandOpCode == OpCodeEnum.ExtraDeveloppingActions && CommandList[CurrentCommandIndex].GeneralUsedByte == 0xAA))
                        {
                            // The leave event is logged only on the first leave, so repeated leave
                            // replies add no further events. The ExtraDeveloppingActions command
                            // with GeneralUsedByte 0xAA takes this same path.
                            if (!DataNetDeviceInfo.LeftNetwork)
                            {
                                DataNetDeviceInfo.EventList.Add(new EventInformation(EventTypeEnum.DeviceLeftNetworkEvent));
                                DataNetDeviceInfo.NewDataWasAddedSinceLastSave = true;
                            }
                            WaitForMoreComm = false;
                            DataNetDeviceInfo.LeftNetwork = true;
                            DataNetDeviceInfo.RemoveAllSensorViewButtons();
                            // Leaving ends the queue at once. The index jumps to Count and the
                            // method returns before MoveToNextCommand, so the remaining commands
                            // are skipped and no progress update runs.
                            QueueStatus = CommandQueueStatusEnum.QueueWasSent;
                            CurrentCommandIndex = (short)CommandList.Count;
                            return CommandPar;
                        }
                        else if (CommandList[CurrentCommandIndex].CommandOpCode == OpCodeEnum.StopLogger)
                        {
                            // StopLogger resets the alarm and reports DeviceAlarmWasReset whether
                            // or not an alarm was active, unlike RunLogger, which does so only
                            // when one was.
                            DataNetDeviceInfo.LastSetupTime = DateTime.Now;
                            DataNetDeviceInfo.StatusRun = false;
                            if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                                InfoMessageEvent(this, new InfoMessageEventArgs("Device (" + DataNetDeviceInfo.GetLogInfoStampStr() + ") stop command sent, StatusRun:" + DataNetDeviceInfo.StatusRun, false));
                            DataNetDeviceInfo.RemoveAllSensorViewButtons();
                            DataNetDeviceInfo.EventList.Add(new EventInformation(EventTypeEnum.StopLoggerEvent));
                            DataNetDeviceInfo.RunTime = DateTime.MaxValue;
                            DataNetDeviceInfo.NewDataWasAddedSinceLastSave = true;
                            WaitForMoreComm = false;

                            DataNetDeviceInfo.ResetAlarmStatus();
                            CommandExecuted = CommandExecutedEnum.DeviceAlarmWasReset;

                            DataNetDeviceInfo.UpdateIconState();
                            // A device that was ready for a new download is moved back to needing
                            // setup once it is stopped.
                            if (DataNetDeviceInfo.DeviceState == DeviceStateEnum.WindowsApplicationCanDoNewDownload)
                            {
                                if(SettingsFile.BaseSettings.PrintDEBUGMessages)
                                    InfoMessageEvent(this, new InfoMessageEventArgs("Device (" + DataNetDeviceInfo.GetLogInfoStampStr() + ") stop command -> switched to DeviceRequiresSetup", false));
                                DataNetDeviceInfo.DeviceState = DeviceStateEnum.DeviceRequiresSetup;
                            }
                        }
                        else if (CommandList[CurrentCommandIndex].CommandOpCode == OpCodeEnum.RunLogger)
                        {
                            DataNetDeviceInfo.LastSetupTime = DateTime.Now;
                            DataNetDeviceInfo.EventList.Add(new EventInformation(EventTypeEnum.RunLoggerEvent));
                            DataNetDeviceInfo.NewDataWasAddedSinceLastSave = true;
                            if (DataNetDeviceInfo.AlarmStatus)
                            {
                                DataNetDeviceInfo.ResetAlarmStatus();
                                CommandExecuted = CommandExecutedEnum.DeviceAlarmWasReset;
                            }
                            WaitForMoreComm = false;
                            DataNetDeviceInfo.RunTime = DateTime.Now;
                            DataNetDeviceInfo.StatusRun = true;

                            if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                                InfoMessageEvent(this, new InfoMessageEventArgs("Device (" + DataNetDeviceInfo.GetLogInfoStampStr() + ", Serial Number: " + DataNetDeviceInfo.SerialNumber.ToString() + ", Network ID: " + DataNetDeviceInfo.NetworkID.ToString("X4") + ") run command sent", false));
                            // Clears the request to run the device when it is next found, since
                            // the run has now been confirmed.
                            DataNetDeviceInfo.RunDeviceAfterDeviceIsFound = false;
                            DataNetDeviceInfo.UpdateIconState();
                        }
                        else if (CommandList[CurrentCommandIndex].CommandOpCode == OpCodeEnum.EnableDisableLoggerRouterMode)
                        {
                            WaitForMoreComm = false;
                            DataNetDeviceInfo.LoggerRouterMode = CommandList[CurrentCommandIndex].Enable;

                            // Bit 0x02 of the command's own DataLoggerMode follows the router-mode
                            // flag: OR with 0x02 sets it and AND with 0xFD clears it. Example:
                            // 0x05 becomes 0x07 when enabled and stays 0x05 when disabled.
                            if (DataNetDeviceInfo.LoggerRouterMode)
                                CommandList[CurrentCommandIndex].DataLoggerMode = (byte)(CommandList[CurrentCommandIndex].DataLoggerMode | 0x02);
                            else
                                CommandList[CurrentCommandIndex].DataLoggerMode = (byte)(CommandList[CurrentCommandIndex].DataLoggerMode & 0xFD);

                            // With RunAfterReset the device is flagged to be run when it is next
                            // found, a flag the RunLogger branch clears.
                            if (CommandList[CurrentCommandIndex].RunAfterReset)
                            {
                                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                                    InfoMessageEvent(this, new InfoMessageEventArgs("Device (" + DataNetDeviceInfo.GetLogInfoStampStr() + ", Serial Number: " + DataNetDeviceInfo.SerialNumber.ToString() + ", Network ID: " + DataNetDeviceInfo.NetworkID.ToString("X4") + ") run command sent after reset", false));
                                DataNetDeviceInfo.RunDeviceAfterDeviceIsFound = true;
                            }

                            // After the router-mode change, DeviceOfflineEvent fires unless the
                            // device is already offline.
                            if (!DataNetDeviceInfo.Offline)
                                DeviceOfflineEvent(DataNetDeviceInfo, new DataNetDeviceEventArgs(DataNetDeviceInfo));
                        }
                        else if (CommandList[CurrentCommandIndex].CommandOpCode == OpCodeEnum.DownloadAll)
                        {
                            WaitForMoreComm = false;
                            DataNetDeviceInfo.MoveDataBeforeDownload = true;
                        }
                        else if (CommandList[CurrentCommandIndex].CommandOpCode == OpCodeEnum.CancelDownload)
                        {
                            WaitForMoreComm = false;
                            DataNetDeviceInfo.DownloadAllDataUponDiscovery = false;
                            // AND with 0x7F clears bit 0x80 and keeps the rest, so 0x81 becomes
                            // 0x01. RemoveDownloadCommands clears the same bit.
                            DataNetDeviceInfo.LoggerMode = (byte)(DataNetDeviceInfo.LoggerMode & 0x7F);
                            DataNetDeviceInfo.ArchiveOnlineData();
                        }
                        else if (CommandList[CurrentCommandIndex].CommandOpCode == OpCodeEnum.AskChildrenForDeviceFound)
                        {
                            WaitForMoreComm = false;
                            DataNetDeviceInfo.NumberOfChildrenThatWereFound = 0;
                        }
                        else if (CommandList[CurrentCommandIndex].CommandOpCode == OpCodeEnum.FileUploadPacket ||
                                 CommandList[CurrentCommandIndex].CommandOpCode == OpCodeEnum.DirectFileUploadPacket)
                        {
                            WaitForMoreComm = false;
                            UpdateProgress();
                        }
                        else if (CommandList[CurrentCommandIndex].CommandOpCode == OpCodeEnum.StartBootloadProcess ||
                                 CommandList[CurrentCommandIndex].CommandOpCode == OpCodeEnum.DirectStartBootloadProcess ||
                                 CommandList[CurrentCommandIndex].CommandOpCode == OpCodeEnum.StartStackBootloadProcess ||
                                 CommandList[CurrentCommandIndex].CommandOpCode == OpCodeEnum.DirectStartStackBootloadProcess)
                        {
                            // Non-direct bootloads start when the reply arrives. BootLoadDevice
                            // sets the index to Count and it is then pushed to int.MaxValue, and
                            // the method returns before MoveToNextCommand, so the queue counts as
                            // finished. CommandExecuted tells the caller a bootload began.
                            BootLoadDevice();
                            WaitForMoreComm = false;
                            CommandExecuted = CommandExecutedEnum.BootLoadWasInitiated;
                            CurrentCommandIndex = int.MaxValue;
                            return CommandPar;
                        }
                        else if (CommandList[CurrentCommandIndex].CommandOpCode == OpCodeEnum.SetGSMContactInformation)
                        {
                            // The contact list is handed to the matching TCP-to-COM device entry
                            // only when the command is the GSM contacts subtype and an entry
                            // exists for the device serial. The reply is accepted either way.
                            if (CommandList[CurrentCommandIndex] is GSMContactsCommandParameters)
                            {
                                GSMContactsCommandParameters GSMCommandP = CommandList[CurrentCommandIndex] as GSMContactsCommandParameters;
                                TCPToComDevice TheTcpToComDevice = SettingsFile.BaseSettings.TCPToComDeviceList.GetTCPToComDevice(DataNetDeviceInfo.SerialNumber);
                                if (TheTcpToComDevice != null)
                                    TheTcpToComDevice.GSMContactInfoList = GSMCommandP.ContactInfoList;
                            }

                            WaitForMoreComm = false;
                        }
                        else if (CommandList[CurrentCommandIndex].CommandOpCode == OpCodeEnum.SetCalibrationData1 ||
                                 CommandList[CurrentCommandIndex].CommandOpCode == OpCodeEnum.SetCalibrationData2 ||
                                 CommandList[CurrentCommandIndex].CommandOpCode == OpCodeEnum.SaveCalibrationDataAsFactoryDefault ||
                                 CommandList[CurrentCommandIndex].CommandOpCode == OpCodeEnum.RestoreFactoryDefaultCalibrationData ||
                                 CommandList[CurrentCommandIndex].CommandOpCode == OpCodeEnum.MiniDataNetStartSignalTest ||
                                 CommandList[CurrentCommandIndex].CommandOpCode == OpCodeEnum.ResetDevice ||
                                 CommandList[CurrentCommandIndex].CommandOpCode == OpCodeEnum.TurnOffDevice ||
                                 CommandList[CurrentCommandIndex].CommandOpCode == OpCodeEnum.SendErrorDebugMessageFF ||
                                 CommandList[CurrentCommandIndex].CommandOpCode == OpCodeEnum.SetGSMContactInformation ||
                                 CommandList[CurrentCommandIndex].CommandOpCode == OpCodeEnum.RequestDNSAddressPort ||
                                 CommandList[CurrentCommandIndex].CommandOpCode == OpCodeEnum.RequestZigBeeBeep)
                        {
                            WaitForMoreComm = false;
                        }
                    }
                }
                // Every positive reply that reaches this point advances the queue, whether or not
                // its opcode matched a branch above. Unmatched opcodes leave WaitForMoreComm true.
                MoveToNextCommand();
            }

            return CommandPar;
        }

        /// <summary>
        /// Switches the device into firmware-update mode and ends the queue. It logs a
        /// firmware-update event with "current-&gt;target" versions, sets the updating state and
        /// moves the index to Count. It then raises DeviceOfflineEvent if the device was online,
        /// stops the device, clears its UpdateDevice request and raises DeviceUpdatesEvent.
        /// </summary>
        internal void BootLoadDevice()
        {
            DataNetDeviceInfo.EventList.Add(new EventInformation(EventTypeEnum.FirmwareUpdateEvent, DataNetDeviceInfo.FirmwareVersion.ToString() + "->" + DataNetDeviceInfo.TargetVersion.ToString()));
            DataNetDeviceInfo.NewDataWasAddedSinceLastSave = true;
            if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                InfoMessageEvent(this, new InfoMessageEventArgs("Device (" + DataNetDeviceInfo.GetLogInfoStampStr() + ") will be switched to Bootloader State", false));
            DataNetDeviceInfo.DeviceState = DeviceStateEnum.WindowsApplicationIsUpdatingTheNode;
            QueueStatus = CommandQueueStatusEnum.QueueWasSent;
            CurrentCommandIndex = (short)CommandList.Count;
            if (!DataNetDeviceInfo.Offline)
                DeviceOfflineEvent(DataNetDeviceInfo, new DataNetDeviceEventArgs(DataNetDeviceInfo));
            DataNetDeviceInfo.StatusRun = false;
            DataNetDeviceInfo.UpdateIconState();
            DataNetDeviceInfo.UpdateDevice = DeviceUpdateEnum.None;
            DeviceUpdatesEvent(this, new DataNetDeviceEventArgs(DataNetDeviceInfo));
        }

        /// <summary>
        /// Completes a command whose data arrived separately. From WaitingForFullAnswer it always
        /// advances. From WaitingForReceivedMessage it advances only for the request and upload
        /// opcodes, so those can finish even when no reply moved them to WaitingForFullAnswer. Any
        /// other status is ignored.
        /// </summary>
        internal void FullAnswerWasReceived()
        {
            if (QueueStatus == CommandQueueStatusEnum.WaitingForFullAnswer)
                MoveToNextCommand();
            else if (QueueStatus == CommandQueueStatusEnum.WaitingForReceivedMessage)
            {
                if (CommandList[CurrentCommandIndex].CommandOpCode == OpCodeEnum.RequestZigBeeStatus ||
                    CommandList[CurrentCommandIndex].CommandOpCode == OpCodeEnum.RequestZigBeeSensorStatus ||
                    CommandList[CurrentCommandIndex].CommandOpCode == OpCodeEnum.FileUploadPacket ||
                    CommandList[CurrentCommandIndex].CommandOpCode == OpCodeEnum.DirectFileUploadPacket ||
                    CommandList[CurrentCommandIndex].CommandOpCode == OpCodeEnum.RequestRepeaterTransmissionLevelTest ||
                    CommandList[CurrentCommandIndex].CommandOpCode == OpCodeEnum.RequestGSMContactInformation ||
                    CommandList[CurrentCommandIndex].CommandOpCode == OpCodeEnum.RequestDNSAddressPort ||
                    CommandList[CurrentCommandIndex].CommandOpCode == OpCodeEnum.RequestCalibrationData)
                {
                    MoveToNextCommand();
                }
            }
        }

        /// <summary>
        /// Each download packet either finishes the download or asks for the next one. The last
        /// packet, or a CancelDownload anywhere from the current index on, zeroes the icon progress
        /// and advances. Otherwise the retry budget is refilled and status returns to
        /// WaitingToBeSent, so GetNextCommand hands out the same download command again.
        /// </summary>
        internal void DownloadDataPacketWasReceived(bool LastPacket)
        {
            if (LastPacket || CommandList.FindIndex(CurrentCommandIndex, delegate(CommandParameters CurrentCommand) { return CurrentCommand.CommandOpCode == OpCodeEnum.CancelDownload; }) >= 0)
            {
                if (DataNetDeviceInfo != null && DataNetDeviceInfo.DeviceIconBox != null)
                    DataNetDeviceInfo.DeviceIconBox.UpdateQueueProgress((byte)0, false);
                MoveToNextCommand();
            }
            else
            {
                Retries = MaxRetries;
                QueueStatus = CommandQueueStatusEnum.WaitingToBeSent;
            }
        }

        /// <summary>
        /// Advances only if GetNextCommand put the queue in WaitingForLoadDataFile, and a call in
        /// any other status is ignored.
        /// </summary>
        internal void DataFileWasLoaded()
        {
            if (QueueStatus == CommandQueueStatusEnum.WaitingForLoadDataFile)
                MoveToNextCommand();
        }

        /// <summary>
        /// Moves to the next command and refills the retry budget. Past the end it clears
        /// CurrentCommand and marks the queue sent, keeping QueueFailedToBeSent if the queue had
        /// already failed. Otherwise it caches the new command and puts the device into its
        /// uploading state when an upload packet is next. It then sets WaitingToBeSent so
        /// GetNextCommand picks the command up. Progress is reported in both cases.
        /// </summary>
        internal void MoveToNextCommand()
        {
            CurrentCommandIndex++;

            Retries = MaxRetries;

            if (CurrentCommandIndex >= CommandList.Count)
            {
                CurrentCommand = null;
                // UpdateProgress runs after CurrentCommand is cleared, so only
                // UpdateQueueProgressEvent is raised and the icon keeps its last value.
                UpdateProgress();

                if (QueueStatus != CommandQueueStatusEnum.QueueFailedToBeSent)
                    QueueStatus = CommandQueueStatusEnum.QueueWasSent;
            }
            else
            {
                CurrentCommand = CommandList[CurrentCommandIndex];
                if (CurrentCommand.CommandOpCode == OpCodeEnum.FileUploadPacket || CurrentCommand.CommandOpCode == OpCodeEnum.DirectFileUploadPacket)
                {
                    if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                        InfoMessageEvent(this, new InfoMessageEventArgs("Device (" + DataNetDeviceInfo.GetLogInfoStampStr() + ") with upload command, switching to DeviceIsUpdatingTheNodeWithANewSetup State", false));
                    DataNetDeviceInfo.DeviceState = DeviceStateEnum.WindowsApplicationIsUploadingANewSetup;
                }
                else if (CurrentCommand.CommandOpCode == OpCodeEnum.StartBootloadProcess ||
                         CurrentCommand.CommandOpCode == OpCodeEnum.DirectStartBootloadProcess ||
                         CurrentCommand.CommandOpCode == OpCodeEnum.StartStackBootloadProcess ||
                         CurrentCommand.CommandOpCode == OpCodeEnum.DirectStartStackBootloadProcess)
                {
                    if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                        InfoMessageEvent(this, new InfoMessageEventArgs("Device (" + DataNetDeviceInfo.GetLogInfoStampStr() + ") will be switched to Bootloader mode active", false));
                }

                QueueStatus = CommandQueueStatusEnum.WaitingToBeSent;
                UpdateProgress();
            }
        }

        /// <summary>
        /// Puts the current command back to WaitingToBeSent for a resend without spending a retry.
        /// Does nothing when the list is exhausted.
        /// </summary>
        internal void ResetAckState()
        {
            if (CurrentCommandIndex >= CommandList.Count)
                return;

            QueueStatus = CommandQueueStatusEnum.WaitingToBeSent;
        }

        /// <summary>
        /// Handles a timeout or negative reply, and does nothing while a route-table wait is
        /// active. With retries left it spends one and sets WaitingToBeSent for a resend. Once they
        /// are used up, an unacknowledged command ends in AckWasNotReceived. A final
        /// connection-check status request fails the queue and steps past itself, and any other
        /// command fails the queue with the index left in place.
        /// </summary>
        private void GiveItOneMoreTry()
        {
            if (WaitingForRouteTable)
                return;

            if (CurrentCommandIndex < CommandList.Count)
            {
                // Commands that load data from a file get a full budget on every call, so they are
                // resent each time and never reach the failure paths below.
                if (CommandList[CurrentCommandIndex].LoadDataFromFile)
                    Retries = MaxRetries;
            }

            // Example: Retries starts at 5, so after five timeouts it is 0 and the sixth timeout
            // falls through to the failure handling below.
            if (Retries > 0)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                    InfoMessageEvent(this, new InfoMessageEventArgs("Device (" + DataNetDeviceInfo.GetLogInfoStampStr() + ") retry", false));
                // Missed acknowledgements are always counted in the API statistics, while other
                // retries are counted only in production mode. Both paths spend one retry.
                if (QueueStatus != CommandQueueStatusEnum.WaitingForACK)
                {
                    if (SettingsFile.BaseSettings.ProductionMode)
                    {
                        DataNetDeviceInfo.NumberOfRetries++;
                        SettingsFile.DataNetAPISettings.NumberOfRetries++;
                    }
                    Retries--;
                }
                else
                {
                    SettingsFile.DataNetAPISettings.NumberOfAckRetries++;
                    Retries--;
                }
                QueueStatus = CommandQueueStatusEnum.WaitingToBeSent;
                return;
            }

            // A missed acknowledgement does not fail the queue. The status becomes
            // AckWasNotReceived and the index is unchanged.
            if (QueueStatus == CommandQueueStatusEnum.WaitingForACK)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                    InfoMessageEvent(this, new InfoMessageEventArgs("ACK Attempt failed", false));
                QueueStatus = CommandQueueStatusEnum.AckWasNotReceived;
                return;
            }

            // A connection-check status request that is the last command left fails the queue and
            // moves the index past itself. Example: Count 3 and index 2 leave the index at 3.
            if (CommandList[CurrentCommandIndex].CheckConnectionStatus)
            {
                if (CommandList[CurrentCommandIndex].CommandOpCode == OpCodeEnum.RequestZigBeeStatus)
                {
                    if (CommandList.Count == (CurrentCommandIndex + 1))
                    {
                        if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                            InfoMessageEvent(this, new InfoMessageEventArgs("Reset Queue" + " (" + "CommQueue" + ")", false));
                        QueueStatus = CommandQueueStatusEnum.QueueFailedToBeSent;
                        CurrentCommandIndex++;//Dump the connection confirmation request
                        return;
                    }
                }
            }

            if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                InfoMessageEvent(this, new InfoMessageEventArgs("Device (" + DataNetDeviceInfo.GetLogInfoStampStr() + ") Cancel", false));
            QueueStatus = CommandQueueStatusEnum.QueueFailedToBeSent;
        }

        /// <summary>
        /// Polled to read and refresh the status, with checks in this order. A missing list fails
        /// the queue, and an offline device reports NoMoreRetries even if the list is finished. An
        /// exhausted list reports QueueWasSent unless it already failed, and a waiting state whose
        /// TimeOutTime has passed triggers GiveItOneMoreTry. Exceptions are logged and the last
        /// status is returned.
        /// </summary>
        internal CommandQueueStatusEnum GetCommandQueueStatus()
        {
            int count = 0;
            try
            {
                if (CommandList == null)
                {
                    if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                        InfoMessageEvent(this, new InfoMessageEventArgs("CommandList == null", false));
                    QueueStatus = CommandQueueStatusEnum.QueueFailedToBeSent;
                }
                else if (DataNetDeviceInfo.Offline)
                    QueueStatus = CommandQueueStatusEnum.NoMoreRetries;
                else if (CurrentCommandIndex >= CommandList.Count)
                {
                    if (QueueStatus != CommandQueueStatusEnum.QueueFailedToBeSent)
                        QueueStatus = CommandQueueStatusEnum.QueueWasSent;
                }
                else if (
                        QueueStatus == CommandQueueStatusEnum.WaitingForACK ||
                        QueueStatus == CommandQueueStatusEnum.WaitingForReceivedMessage ||
                        QueueStatus == CommandQueueStatusEnum.WaitingForFullAnswer)
                {
                    // Example: a command sent neither over GSM nor USB at time T must be
                    // acknowledged by T + 1 s. A poll at T + 1.2 s finds the deadline passed,
                    // spends one retry and sets WaitingToBeSent.
                    if (TimeOutTime < DateTime.Now)
                        GiveItOneMoreTry();
                }

                return QueueStatus;
            }
            catch (Exception e)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                    InfoMessageEvent(this, new InfoMessageEventArgs("Queue operator failed at command index" + count.ToString() + ", element =" + e.Message + ", source =" + e.Source + ")", false));
                return QueueStatus;
            }
        }

        /// <summary>
        /// Hands out the current command without advancing. Status becomes WaitingForLoadDataFile
        /// for file-loading commands and WaitingForACK otherwise. The deadline depends on the link:
        /// 20 s for GSM-capable devices, else 5 s on USB, else 1 s. Returns null when nothing is
        /// left, without touching the status.
        /// </summary>
        internal CommandParameters GetNextCommand()
        {
            if (CurrentCommandIndex >= CommandList.Count)
                return null;

            if (CommandList[CurrentCommandIndex].LoadDataFromFile)
                QueueStatus = CommandQueueStatusEnum.WaitingForLoadDataFile;
            else
                QueueStatus = CommandQueueStatusEnum.WaitingForACK;

            if (DataNetDeviceInfo.GSMSupported)
                TimeOutTime = DateTime.Now + MaximumWaitingTimeForGSMCommunication;
            else if (DataNetDeviceInfo.ConnectedThroughUSB)
                TimeOutTime = DateTime.Now + MaximumWaitingTimeForUSBCommunication;
            else
                TimeOutTime = DateTime.Now + MaximumWaitingTimeForAck;

            return CommandList[CurrentCommandIndex];
        }

        /// <summary>
        /// True only while the queue is active and its current command is a download, an upload
        /// packet or a non-stack bootload start.
        /// </summary>
        internal bool WaitsForDownloadOrUpdated()
        {
            if (CommandList == null ||
                CurrentCommandIndex >= CommandList.Count ||
                QueueStatus == CommandQueueStatusEnum.QueueWasSent ||
                QueueStatus == CommandQueueStatusEnum.QueueFailedToBeSent ||
                QueueStatus == CommandQueueStatusEnum.NoMoreRetries)
                return false;

            if (CommandList[CurrentCommandIndex].CommandOpCode == OpCodeEnum.DownloadUnsentData || 
                CommandList[CurrentCommandIndex].CommandOpCode == OpCodeEnum.DownloadAll ||
                CommandList[CurrentCommandIndex].CommandOpCode == OpCodeEnum.FileUploadPacket ||
                CommandList[CurrentCommandIndex].CommandOpCode == OpCodeEnum.DirectFileUploadPacket ||
                CommandList[CurrentCommandIndex].CommandOpCode == OpCodeEnum.StartBootloadProcess ||
                CommandList[CurrentCommandIndex].CommandOpCode == OpCodeEnum.DirectStartBootloadProcess)
                return true;

            return false;
        }

        /// <summary>
        /// Counts every entry, including finished ones before the current index.
        /// </summary>
        internal int GetCommandCount()
        {
            if (CommandList == null)
                return 0;

            return CommandList.Count;
        }

        /// <summary>
        /// Returns null for a missing or exhausted list and, unlike GetNextCommand, changes no
        /// state.
        /// </summary>
        internal CommandParameters GetCurrentCommand()
        {
            if (CommandList == null || CurrentCommandIndex >= CommandList.Count)
                return null;

            return CommandList[CurrentCommandIndex];
        }

        /// <summary>
        /// Adds a command and returns whether it was accepted. The first command into an empty list
        /// resets retries and status. Later commands must belong to the same device object and are
        /// refused when a command with the same opcode from a listed set is already pending. A
        /// coordinator route refresh is also refused while one is pending or while the device is
        /// updating or uploading. Connection checks and child searches jump ahead of the next
        /// unsent command, and the rest are appended. Exceptions are logged and reported as not
        /// added.
        /// </summary>
        internal bool AddCommand(CommandParameters CommandP)
        {
            // p is a breadcrumb set before each step, and the catch reports its last value to show
            // how far the method got.
            int p = 0;
            try
            {
                p = 1;
                if (CommandList == null)
                {
                    CommandList = new List<CommandParameters>();
                }

                p = 111;

                // An empty list skips the device check and the pending-duplicate checks and
                // appends directly.
                if (CommandList.Count == 0)
                {
                    p = 2;
                    Retries = MaxRetries;
                    p = 3;
                    QueueStatus = CommandQueueStatusEnum.WaitingToBeSent;
                    p = 4;
                    if (SettingsFile.BaseSettings.PrintDEBUGMessages && CommandP.CommandOpCode != OpCodeEnum.FileUploadPacket && CommandP.CommandOpCode != OpCodeEnum.DirectFileUploadPacket)
                        InfoMessageEvent(this, new InfoMessageEventArgs("Device (" + DataNetDeviceInfo.GetLogInfoStampStr() + ") adding the command to the list OpCode(" + CommandP.CommandOpCode.ToString() + ")", false));
                    
                    p = 41;
                    if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                        if(CommandP.CommandOpCode == OpCodeEnum.SetupZigBeeDataLoggerSensor)
                        {
                            p = 42;
                            InfoMessageEvent(this, new InfoMessageEventArgs("Sensor Setup 'empty List' (" + CommandP.SensorInfo.SensorType.ToString() + ")", false));
                            p = 43;
                        }
                    p = 44;
                    if (DataNetDeviceInfo.StatusRun && CommandP.CommandOpCode == OpCodeEnum.RunLogger)
                    {
                        int RunIndex = CommandList.FindIndex(CurrentCommandIndex, delegate(CommandParameters CurrentCommand) { return CurrentCommand.CommandOpCode == OpCodeEnum.RunLogger; });
                        if (RunIndex >= 0)
                            return false;
                    }
                    p = 45;
                    CommandList.Add(CommandP);
                    p = 5;
                }
                else
                {
                    p = 6;
                    if (DataNetDeviceInfo != CommandP.DataNetDeviceInfo)
                        return false;

                    p = 7;
                    // Clamps an out-of-range index before it serves as a search start or insert
                    // position. Example: after CancelQueue the index is 32767, and with three old
                    // commands it becomes 3, so the new command appended at position 3 becomes the
                    // current one.
                    if (CurrentCommandIndex < 0)
                        CurrentCommandIndex = 0;

                    if (CurrentCommandIndex > CommandList.Count)
                        CurrentCommandIndex = CommandList.Count;

                    // Duplicates are looked up only from the current index on, so a finished
                    // command with the same opcode does not block a new one.
                    if (CommandP.CommandOpCode == OpCodeEnum.DownloadUnsentData ||
                        CommandP.CommandOpCode == OpCodeEnum.DownloadAll ||
                        CommandP.CommandOpCode == OpCodeEnum.CancelDownload ||
                        CommandP.CommandOpCode == OpCodeEnum.RequestZigBeeStatus ||
                        CommandP.CommandOpCode == OpCodeEnum.RunLogger ||
                        CommandP.CommandOpCode == OpCodeEnum.KeepGSMConnectionAlive ||
                        CommandP.CommandOpCode == OpCodeEnum.RequestGSMContactInformation ||
                        CommandP.CommandOpCode == OpCodeEnum.RequestDNSAddressPort)
                        if(CommandList.FindIndex(CurrentCommandIndex, delegate(CommandParameters CurrentCommand) { return CurrentCommand.CommandOpCode == CommandP.CommandOpCode; }) >= 0)
                            return false;
                    if(DataNetDeviceInfo.DeviceType == DeviceTypeEnum.ZigBeeCoordinator &&
                       CommandP.CommandOpCode == OpCodeEnum.RefreshNetworkRoutingTables)
                    {
                        if (CommandList.FindIndex(CurrentCommandIndex, delegate(CommandParameters CurrentCommand) { return CurrentCommand.CommandOpCode == OpCodeEnum.RefreshNetworkRoutingTables; }) >= 0 ||
                            DataNetDeviceInfo.DeviceState == DeviceStateEnum.WindowsApplicationIsUpdatingTheNode ||
                            DataNetDeviceInfo.DeviceState == DeviceStateEnum.WindowsApplicationIsUploadingANewSetup)
                            return false;
                    }

                    p = 16;
                    if (SettingsFile.BaseSettings.PrintDEBUGMessages && CommandP.CommandOpCode != OpCodeEnum.FileUploadPacket && CommandP.CommandOpCode != OpCodeEnum.DirectFileUploadPacket)
                        InfoMessageEvent(this, new InfoMessageEventArgs("Device (" + DataNetDeviceInfo.GetLogInfoStampStr() + ") adding the command to the list OpCode(" + CommandP.CommandOpCode.ToString() + ")", false));
                    p = 17;
                    // Inserting at the current index puts the command ahead of the next pending
                    // one. This happens only while WaitingToBeSent, so a command already handed
                    // out is not displaced mid-exchange.
                    if (QueueStatus == CommandQueueStatusEnum.WaitingToBeSent &&
                        ((CommandP.CommandOpCode == OpCodeEnum.RequestZigBeeStatus && CommandP.CheckConnectionStatus) ||
                         CommandP.CommandOpCode == OpCodeEnum.AskChildrenForDeviceFound))
                    {
                        p = 18;
                        CommandList.Insert(CurrentCommandIndex, CommandP);
                        p = 19;
                    }
                    else
                    {
                        p = 20;
                        CommandList.Add(CommandP);

                        // A queue that had finished is reopened for the newly appended command.
                        if (QueueStatus == CommandQueueStatusEnum.QueueWasSent)
                        {
                            if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                                InfoMessageEvent(this, new InfoMessageEventArgs("Queue wasn't empty but was sent, put it back to WaitingForToBeSent state", false));
                            QueueStatus = CommandQueueStatusEnum.WaitingToBeSent;
                        }
                        p = 21;
                    }
                }

                p = 22;
                // Progress is recomputed because the list length changed.
                UpdateProgress();
                p = 23;
                return true;
            }
            catch (Exception e)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                    InfoMessageEvent(this, new InfoMessageEventArgs("at command index=" + p.ToString() + ", reason=" + e.Message + ")", false));
                // Besides the log entry, a message box appears, but only when debug messages are
                // enabled.
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                    MessageBox.Show("The queue action couldn't be added:" + e.Message, SettingsFile.BaseSettings.ProductName);
                return false;
            }
        }

        #region Get Queue Status Strings
        /// <summary>
        /// Short debug label for the current command, which is also stored in the CurrentCommand
        /// field. Past the end it returns the localized "This queue is being sent..." text.
        /// </summary>
        public string GetQueueStatusStringDebugInfo()
        {
            if (CurrentCommandIndex >= CommandList.Count)
                return SettingsFile.BaseSettings.GetString("This queue is being sent...");

            string QueueStatusString = "";
            CurrentCommand = CommandList[CurrentCommandIndex];

            if (CurrentCommand.CommandOpCode == OpCodeEnum.DownloadAll)
                QueueStatusString = "Downloading";
            else if (CurrentCommand.CommandOpCode == OpCodeEnum.DownloadUnsentData)
                QueueStatusString = "Downloading latest data";
            else
                QueueStatusString = "Sending commands";

            return QueueStatusString;
        }

        /// <summary>
        /// Builds the status line shown for the device. Through DisplayOnlineData it tells the
        /// caller whether online data should stay visible: false during a download, true otherwise.
        /// Downloads show the icon box's own progress and other commands show GetQueueProgress,
        /// followed by the list of waiting commands. Past the end it returns an empty string and
        /// leaves DisplayOnlineData unchanged.
        /// </summary>
        internal string GetQueueStatusString(ref bool DisplayOnlineData)
        {
            if (CurrentCommandIndex >= CommandList.Count)
                return "";

            string QueueStatusString = "";
            CurrentCommand = CommandList[CurrentCommandIndex];

            if (CurrentCommand.CommandOpCode == OpCodeEnum.DownloadAll || CurrentCommand.CommandOpCode == OpCodeEnum.DownloadUnsentData)
            {
                DisplayOnlineData = false;
                if (DataNetDeviceInfo != null && DataNetDeviceInfo.DeviceIconBox != null)
                    QueueStatusString = QueueStatusString + SettingsFile.BaseSettings.GetString("Downloading...") + DataNetDeviceInfo.DeviceIconBox.QueueProgress.ToString() + "%" + ")";
                else
                    QueueStatusString = QueueStatusString + SettingsFile.BaseSettings.GetString("Downloading");
            }
            else
            {
                DisplayOnlineData = true;
                // Example: at index 1 of 4 commands this gives 25.
                byte Progress = GetQueueProgress();
                QueueStatusString = QueueStatusString + SettingsFile.BaseSettings.GetString("Downloading...") + Progress.ToString() + "%" + ")";
            }

            if (QueueStatusString != "")
                QueueStatusString += GetQueueWaitingCommandsString();

            return QueueStatusString;
        }

        /// <summary>
        /// True when the current command is a full or unsent-data download. Also refreshes the
        /// cached CurrentCommand.
        /// </summary>
        internal bool CurrentlyDownloading()
        {
            if (CurrentCommandIndex >= CommandList.Count)
                return false;

            CurrentCommand = CommandList[CurrentCommandIndex];

            if (CurrentCommand.CommandOpCode == OpCodeEnum.DownloadAll || CurrentCommand.CommandOpCode == OpCodeEnum.DownloadUnsentData)
                return true;
            return false;
        }

        /// <summary>
        /// Lists up to three upcoming commands from the current index, one numbered line each with
        /// a localized label, such as "1: Start Logger" then "2: Stop Download". Opcodes without a
        /// label give back their slot, and repeated upload packets appear once as "Uploading
        /// Setup". Connection-check commands write no line but still use a slot.
        /// </summary>
        internal string GetQueueWaitingCommandsString()
        {
            int CommandIndex = CurrentCommandIndex;
            byte PossibleAttempts = 0;
            string DebugText = "";

            bool FileUploaded = false;
            // PossibleAttempts counts the slots used, not the entries scanned, so a long run of
            // unlabelled opcodes is walked in full until three slots are used or the list ends.
            while (CommandIndex < CommandList.Count && PossibleAttempts < 3)
            {
                PossibleAttempts++;

                CommandParameters CurrentCommand = CommandList[CommandIndex];

                // File-loading commands are listed whatever their opcode.
                if (CurrentCommand.LoadDataFromFile)
                    DebugText = DebugText + PossibleAttempts.ToString() + ": " + SettingsFile.BaseSettings.GetString("Load File Information") + "\r\n";
                else if (!CurrentCommand.CheckConnectionStatus)
                {
                    switch (CurrentCommand.CommandOpCode)
                    {
                        case OpCodeEnum.FormNewNetwork:
                            string Aux1 = DebugText;
                            DebugText = Aux1 + PossibleAttempts.ToString() + ": " + SettingsFile.BaseSettings.GetString("Form Network") + "\r\n";
                            break;
                        case OpCodeEnum.SetupZigBeeDataLogger:
                            string Aux2 = DebugText;
                            DebugText = Aux2 + PossibleAttempts.ToString() + ": " + SettingsFile.BaseSettings.GetString("Data Logger Setup") + "\r\n";
                            break;
                        case OpCodeEnum.MiniDataNetExternalSensorLoggerSetup:
                            string Aux3 = DebugText;
                            DebugText = Aux3 + PossibleAttempts.ToString() + ": " + SettingsFile.BaseSettings.GetString("Data Logger Setup") + "\r\n";
                            break;
                        case OpCodeEnum.MiniDataNetTemperatureHumiditySensorSetup:
                            string Aux4 = DebugText;
                            DebugText = Aux4 + PossibleAttempts.ToString() + ": " + SettingsFile.BaseSettings.GetString("Data Logger Setup") + "\r\n";
                            break;
                        case OpCodeEnum.MiniDataNetTemperatureSensorSetup:
                            string Aux5 = DebugText;
                            DebugText = Aux5 + PossibleAttempts.ToString() + ": " + SettingsFile.BaseSettings.GetString("Data Logger Setup") + "\r\n";
                            break;
                        case OpCodeEnum.SetupZigBeeDataLoggerSensor:
                            string Aux6 = DebugText;
                            DebugText = Aux6 + PossibleAttempts.ToString() + ": " + SettingsFile.BaseSettings.GetString("Sensor Setup") + " #" + (CurrentCommand.ExternalSensorIndex + 1).ToString() + "\r\n";
                            break;
                        case OpCodeEnum.MiniDataNetExternalSensorSensorSetup:
                            string Aux7 = DebugText;
                            DebugText = Aux7 + PossibleAttempts.ToString() + ": " + SettingsFile.BaseSettings.GetString("Sensor Setup") + " #" + (CurrentCommand.ExternalSensorIndex + 1).ToString() + "\r\n";
                            break;
                        case OpCodeEnum.RequestZigBeeStatus:
                            string Aux8 = DebugText;
                            DebugText = Aux8 + PossibleAttempts.ToString() + ": " + SettingsFile.BaseSettings.GetString("Device Information") + "\r\n";
                            break;
                        case OpCodeEnum.RequestZigBeeSensorStatus:
                            string Aux9 = DebugText;
                            DebugText = Aux9 + PossibleAttempts.ToString() + ": " + SettingsFile.BaseSettings.GetString("Sensor Information") + " #" + (CurrentCommand.ExternalSensorIndex + 1).ToString() + "\r\n";
                            break;
                        case OpCodeEnum.RequestZigBeeBeep:
                            if (DataNetDeviceInfo.IsMiniDataNet)
                            {
                                string Aux10 = DebugText;
                                DebugText = Aux10 + PossibleAttempts.ToString() + ": " + SettingsFile.BaseSettings.GetString("Signal Status Test") + "\r\n";
                            }
                            else
                            {
                                string Aux11 = DebugText;
                                DebugText = Aux11 + PossibleAttempts.ToString() + ": " + SettingsFile.BaseSettings.GetString("Running Status Test") + "\r\n";
                            }
                            break;
                        case OpCodeEnum.PCResetAlarm:
                            string Aux12 = DebugText;
                            DebugText = Aux12 + PossibleAttempts.ToString() + ": " + SettingsFile.BaseSettings.GetString("Alarm Status") + "\r\n";
                            break;
                        case OpCodeEnum.StopLogger:
                            string Aux13 = DebugText;
                            DebugText = Aux13 + PossibleAttempts.ToString() + ": " + SettingsFile.BaseSettings.GetString("Stop Download") + "\r\n";
                            break;
                        case OpCodeEnum.RunLogger:
                            string Aux14 = DebugText;
                            DebugText = Aux14 + PossibleAttempts.ToString() + ": " + SettingsFile.BaseSettings.GetString("Start Logger") + "\r\n";
                            break;
                        case OpCodeEnum.DownloadUnsentData:
                            string Aux15 = DebugText;
                            DebugText = Aux15 + PossibleAttempts.ToString() + ": " + SettingsFile.BaseSettings.GetString("Download Unsent Data") + "\r\n";
                            break;
                        case OpCodeEnum.CancelDownload:
                            string Aux16 = DebugText;
                            DebugText = Aux16 + PossibleAttempts.ToString() + ": " + SettingsFile.BaseSettings.GetString("Cancel Download") + "\r\n";
                            break;
                        case OpCodeEnum.SetCalibrationData1:
                            string Aux17 = DebugText;
                            DebugText = Aux17 + PossibleAttempts.ToString() + ": " + SettingsFile.BaseSettings.GetString("Calibrate Sensor") + "\r\n";
                            break;
                        case OpCodeEnum.SetCalibrationData2:
                            string Aux18 = DebugText;
                            DebugText = Aux18 + PossibleAttempts.ToString() + ": " + SettingsFile.BaseSettings.GetString("Calibrate Sensor") + "\r\n";
                            break;
                        case OpCodeEnum.RequestCalibrationData:
                            string Aux19 = DebugText;
                            DebugText = Aux19 + PossibleAttempts.ToString() + ": " + SettingsFile.BaseSettings.GetString("Request Calibration Data") + " #" + CurrentCommand.CalibrationMessageIndex.ToString() + "\r\n";
                            break;
                        case OpCodeEnum.FileUploadPacket:
                            {
                                // Only the first upload packet is listed, and later ones give
                                // their slot back, so a multi-packet upload takes one line.
                                if (FileUploaded)
                                {
                                    PossibleAttempts--;
                                    break;
                                }
                                FileUploaded = true;
                                string Aux20 = DebugText;
                                DebugText = Aux20 + PossibleAttempts.ToString() + ": " + SettingsFile.BaseSettings.GetString("Uploading Setup") + "\r\n";
                                break;
                            }
                            case OpCodeEnum.StartBootloadProcess:
                            string Aux21 = DebugText;
                            DebugText = Aux21 + PossibleAttempts.ToString() + ": " + SettingsFile.BaseSettings.GetString("Upgrade Firmware") + "\r\n";
                            break;
                        case OpCodeEnum.StartStackBootloadProcess:
                            string Aux22 = DebugText;
                            DebugText = Aux22 + PossibleAttempts.ToString() + ": " + SettingsFile.BaseSettings.GetString("Upgrade Firmware") + "\r\n";
                            break;
                        case OpCodeEnum.DirectFileUploadPacket:
                            {
                                if (FileUploaded)
                                {
                                    PossibleAttempts--;
                                    break;
                                }
                                FileUploaded = true;
                                string Aux23 = DebugText;
                                DebugText = Aux23 + PossibleAttempts.ToString() + ": " + SettingsFile.BaseSettings.GetString("Uploading Setup") + "\r\n";
                                break;
                            }
                            case OpCodeEnum.DirectStartBootloadProcess:
                            string Aux24 = DebugText;
                            DebugText = Aux24 + PossibleAttempts.ToString() + ": " + SettingsFile.BaseSettings.GetString("Upgrade Firmware") + "\r\n";
                            break;
                        case OpCodeEnum.DirectStartStackBootloadProcess:
                            string Aux25 = DebugText;
                            DebugText = Aux25 + PossibleAttempts.ToString() + ": " + SettingsFile.BaseSettings.GetString("Upgrade Firmware") + "\r\n";
                            break;
                        case OpCodeEnum.LockUnlockNetwork:
                            if (CurrentCommand.LockNetwork)
                            {
                                string Aux26 = DebugText;
                                DebugText = Aux26 + PossibleAttempts.ToString() + ": " + SettingsFile.BaseSettings.GetString("Lock Gatway") + "\r\n";
                            }
                            else
                            {
                                string Aux27 = DebugText;
                                DebugText = Aux27 + PossibleAttempts.ToString() + ": " + SettingsFile.BaseSettings.GetString("Unlock Gatway") + "\r\n";
                            }
                            break;
                        case OpCodeEnum.RequestLeaveNetwork:
                            string Aux28 = DebugText;
                            DebugText = Aux28 + PossibleAttempts.ToString() + ": " + SettingsFile.BaseSettings.GetString("Leave Node") + "\r\n";
                            break;
                        // Only the 0xAA variant, the one CommandWasReceived treats as leaving the
                        // network, gets text. Other values break without giving back their slot.
                        case OpCodeEnum.ExtraDeveloppingActions:
                            if (CurrentCommand.GeneralUsedByte != 0xAA) 
                                break;
                            DebugText = DebugText + PossibleAttempts.ToString() + ": Leave Node";
                            break;
                        case OpCodeEnum.RefreshNetworkRoutingTables:
                            string Aux29 = DebugText;
                            DebugText = Aux29 + PossibleAttempts.ToString() + ": " + SettingsFile.BaseSettings.GetString("Requesting Route Tables Update") + "\r\n";
                            break;
                        case OpCodeEnum.TurnOffDevice:
                            string Aux30 = DebugText;
                            DebugText = Aux30 + PossibleAttempts.ToString() + ": " + SettingsFile.BaseSettings.GetString("Turning Off Device") + "\r\n";
                            break;
                        case OpCodeEnum.ResetDevice:
                            string Aux31 = DebugText;
                            DebugText = Aux31 + PossibleAttempts.ToString() + ": " + SettingsFile.BaseSettings.GetString("Reseting Device") + "\r\n";
                            break;
                        default:
                            // Opcodes without a label give back the slot taken at the top of the
                            // loop.
                            PossibleAttempts--;
                            break;
                    }
                }
                CommandIndex++;
            }

            // Resynchronizes the cached CurrentCommand field with the current index, since the
            // loop only used a local of the same name.
            this.CurrentCommand = CommandList[CurrentCommandIndex];

            return DebugText;
        }

        /// <summary>
        /// Short progress text. Downloads take the percentage from the icon box when it exists and
        /// other commands from GetQueueProgress. Empty once the list is exhausted.
        /// </summary>
        internal string GetQueueStatusString()
        {
            if (CurrentCommandIndex >= CommandList.Count)
                return "";

            CurrentCommand = CommandList[CurrentCommandIndex];

            if (CurrentCommand.CommandOpCode == OpCodeEnum.DownloadAll || CurrentCommand.CommandOpCode == OpCodeEnum.DownloadUnsentData)
            {
                if (DataNetDeviceInfo != null && DataNetDeviceInfo.DeviceIconBox != null)
                    return DataNetDeviceInfo.DeviceIconBox.QueueProgress.ToString() + "% (" + "Downloading..." + ")";
                else
                    return SettingsFile.BaseSettings.GetString("Downloading");
            }

            byte Progress = GetQueueProgress();
            return Progress.ToString() + "% (" + "Downloading..." + ")";
        }
        #endregion

        internal byte GetQueueProgress()
        {
            // Share of commands already passed, truncated by the byte cast. Example: index 2 of 3
            // gives 66.
            return (byte)(((double)CurrentCommandIndex / CommandList.Count) * 100);
        }

        /// <summary>
        /// For ordinary commands it recomputes QueueProgress and pushes it to the icon box. For a
        /// current download it switches the icon into download mode at 0, but only if the icon is
        /// not already downloading, so running download progress is kept. UpdateQueueProgressEvent
        /// is raised whenever the device is set, even with no current command.
        /// </summary>
        private void UpdateProgress()
        {
            if (DataNetDeviceInfo == null)
                return;

            if (CurrentCommand != null)
            {
                if (CurrentCommand.CommandOpCode != OpCodeEnum.DownloadAll && CurrentCommand.CommandOpCode != OpCodeEnum.DownloadUnsentData)
                {
                    QueueProgress = (byte)(((double)CurrentCommandIndex / CommandList.Count) * 100);
                    if (DataNetDeviceInfo.DeviceIconBox != null)
                        DataNetDeviceInfo.DeviceIconBox.UpdateQueueProgress(QueueProgress, false);
                }
                else
                {
                    if (DataNetDeviceInfo.DeviceIconBox != null && !DataNetDeviceInfo.DeviceIconBox.Downloading)
                        DataNetDeviceInfo.DeviceIconBox.UpdateQueueProgress((byte)0, true);
                }
            }

            UpdateQueueProgressEvent(this, new DataNetDeviceEventArgs(DataNetDeviceInfo));
        }

        /// <summary>
        /// Detaches and empties the queue. The icon progress goes to 0, the device's CommandQueue
        /// link is cleared and the list is set to null, after which the methods that check for a
        /// null list report no commands.
        /// </summary>
        internal void DeleteQueue()
        {
            if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                InfoMessageEvent(this, new InfoMessageEventArgs("DataNetAPI information: DeleteQueue was executed.", false));
            if (DataNetDeviceInfo != null)
            {
                if (DataNetDeviceInfo.DeviceIconBox != null)
                {
                    DataNetDeviceInfo.DeviceIconBox.UpdateQueueProgress((byte)0);
                    if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                        InfoMessageEvent(this, new InfoMessageEventArgs("DataNetAPI information: DeleteQueue: Queue Progress has been updated.", false));
                }
            }
            CurrentCommand = null;
            DataNetDeviceInfo.CommandQueue = null;
            CommandList = null;
        }

        /// <summary>
        /// Looks for a scheduled bootload start. The guard needs a command left, but Find then
        /// scans the whole list, including entries before the current index.
        /// </summary>
        internal bool ContainFirmwareUpdateCommands()
        {
            if (CommandList == null || CurrentCommandIndex >= CommandList.Count)
                return false;

            return (CommandList.Find(delegate(CommandParameters CurrentCommand) { return CurrentCommand.CommandOpCode == OpCodeEnum.StartBootloadProcess ||
                                                                                         CurrentCommand.CommandOpCode == OpCodeEnum.DirectStartBootloadProcess ||
                                                                                         CurrentCommand.CommandOpCode == OpCodeEnum.StartStackBootloadProcess ||
                                                                                         CurrentCommand.CommandOpCode == OpCodeEnum.DirectStartStackBootloadProcess; }) != null);
        }
        
        /// <summary>
        /// True when a DownloadUnsentData is pending at or after the current index. DownloadAll is
        /// not counted.
        /// </summary>
        internal bool DownloadIsScheduled()
        {
            if (CommandList == null || CurrentCommandIndex >= CommandList.Count)
                return false;

            return (CommandList.FindIndex(CurrentCommandIndex, delegate(CommandParameters CurrentCommand) { return CurrentCommand.CommandOpCode == OpCodeEnum.DownloadUnsentData; }) >= 0);
        }

        /// <summary>
        /// Skips a download at the current position by advancing CurrentCommandIndex and removes a
        /// later pending download from the list. A
        /// download at the current position that is already in flight (status other than
        /// WaitingToBeSent) is left alone. Bit 0x80 of LoggerMode is cleared whenever a current
        /// command exists.
        /// </summary>
        internal void RemoveDownloadCommands()
        {
            if (CommandList == null || CurrentCommandIndex >= CommandList.Count)
                return;

            DataNetDeviceInfo.LoggerMode = (byte)(DataNetDeviceInfo.LoggerMode & 0x7F);

            int Index = CommandList.FindIndex(CurrentCommandIndex, delegate(CommandParameters CurrentCommandParameters) { return CurrentCommandParameters.CommandOpCode == OpCodeEnum.DownloadAll; });
            if (Index == -1)
                return;

            // A DownloadAll that is current but already handed out is left alone, and the method
            // stops before looking for DownloadUnsentData.
            if (Index == CurrentCommandIndex && QueueStatus != CommandQueueStatusEnum.WaitingToBeSent)
                return;

            if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                InfoMessageEvent(this, new InfoMessageEventArgs(SettingsFile.BaseSettings.GetString("Download Removed (DEBUG info)"), false));

            // Removing an entry after the current index does not shift the index, since it lies
            // beyond it.
            if (Index == CurrentCommandIndex)
                CurrentCommandIndex++;
            else
                CommandList.RemoveAt(Index);

            // Example: with DownloadAll current at index 2 and DownloadUnsentData at 4, the index
            // moves to 3 and the second search, starting at 3, removes the entry at 4.
            if (CurrentCommandIndex >= CommandList.Count)
                return;

            Index = CommandList.FindIndex(CurrentCommandIndex, delegate(CommandParameters CurrentCommandParameters) { return CurrentCommandParameters.CommandOpCode == OpCodeEnum.DownloadUnsentData; });
            if (Index == -1)
                return;

            if (Index == CurrentCommandIndex && QueueStatus != CommandQueueStatusEnum.WaitingToBeSent)
                return;

            if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                InfoMessageEvent(this, new InfoMessageEventArgs(SettingsFile.BaseSettings.GetString("Download Removed (DEBUG info)"), false));

            if (Index == CurrentCommandIndex)
                CurrentCommandIndex++;
            else
                CommandList.RemoveAt(Index);
        }

        /// <summary>
        /// Removes a scheduled firmware update and sets the device state back. The state depends on
        /// the cached CurrentCommand: a DownloadUnsentData gives DeviceRequiresDownload and
        /// anything else DeviceIsWaitingToBeSetup. The removed block runs from the first upload
        /// packet to the last bootload start anywhere in the list, inclusive. Nothing is removed if
        /// either is missing or the upload does not come first.
        /// </summary>
        internal bool RemoveScheduledFirmwareUpdateCommands()
        {
            if (CommandList == null || CurrentCommandIndex >= CommandList.Count)
                return false;

            if (CurrentCommand != null && CurrentCommand.CommandOpCode == OpCodeEnum.DownloadUnsentData)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                    InfoMessageEvent(this, new InfoMessageEventArgs("Device (" + DataNetDeviceInfo.GetLogInfoStampStr() + ")" + ") UpdateFirmware command removed, switching to DeviceIsWaitingToDownloadLoggedData", false));
                DataNetDeviceInfo.DeviceState = DeviceStateEnum.DeviceRequiresDownload;
            }
            else
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                    InfoMessageEvent(this, new InfoMessageEventArgs("Device (" + DataNetDeviceInfo.GetLogInfoStampStr() + ")" + ") UpdateFirmware command removed, switching to DeviceIsWaitingToBeSetup", false));
                DataNetDeviceInfo.DeviceState = DeviceStateEnum.DeviceIsWaitingToBeSetup;
            }

            int IndexFirst = CommandList.FindIndex(delegate(CommandParameters CurrentCommandParameters) { return CurrentCommandParameters.CommandOpCode == OpCodeEnum.FileUploadPacket ||
                                                                                                                 CurrentCommandParameters.CommandOpCode == OpCodeEnum.DirectFileUploadPacket; });
            int IndexLast = CommandList.FindLastIndex(delegate(CommandParameters CurrentCommandParameters) { return CurrentCommandParameters.CommandOpCode == OpCodeEnum.StartBootloadProcess ||
                                                                                                                    CurrentCommandParameters.CommandOpCode == OpCodeEnum.DirectStartBootloadProcess ||
                                                                                                                    CurrentCommandParameters.CommandOpCode == OpCodeEnum.StartStackBootloadProcess ||
                                                                                                                    CurrentCommandParameters.CommandOpCode == OpCodeEnum.DirectStartStackBootloadProcess; });

            if (IndexFirst == -1 || IndexLast == -1 || IndexFirst >= IndexLast)
                return false;

            // Example: upload packets at positions 2 to 4 and a bootload start at 5 remove 4
            // entries (5 - 2 + 1).
            CommandList.RemoveRange(IndexFirst, IndexLast - IndexFirst + 1);
            if (DataNetDeviceInfo.DeviceState != DeviceStateEnum.DeviceRequiresDownload)
            {
                InfoMessageEvent(this, new InfoMessageEventArgs("Device (" + DataNetDeviceInfo.GetLogInfoStampStr() + ") Changed to Requiring Setup", false));
                DataNetDeviceInfo.DeviceState = DeviceStateEnum.DeviceIsWaitingToBeSetup;
            }
            return false;
        }

        /// <summary>
        /// Checks only pending commands, from the current index on.
        /// </summary>
        internal bool ContainCommandOpCode(OpCodeEnum CommandOpCode)
        {
            if (CommandList == null || CurrentCommandIndex >= CommandList.Count)
                return false;

            return (CommandList.FindIndex(CurrentCommandIndex, delegate(CommandParameters CurrentCommand) { return CurrentCommand.CommandOpCode == CommandOpCode; }) >= 0);
        }

        /// <summary>
        /// True if the queue will leave the logger running. That holds when a RunLogger is pending,
        /// or when the last full logger, mini temperature-humidity or mini temperature setup is
        /// still pending with run bit 0x01 set. Example: a pending setup with DataLoggerMode 0x21
        /// counts as a run and 0x20 does not.
        /// </summary>
        internal bool ContainRunCommand()
        {
            if (CommandList == null || CurrentCommandIndex >= CommandList.Count || CurrentCommandIndex < 0)
                return false;

            bool ContainRunCommand = (CommandList.FindIndex(CurrentCommandIndex, delegate(CommandParameters CurrentCommand) { return CurrentCommand.CommandOpCode == OpCodeEnum.RunLogger; }) >= 0);
            if (ContainRunCommand)
                return true;

            // FindLastIndex searches the whole list. A result before the current index, including
            // -1 when none exists, means the setup was already processed or never queued.
            int index = CommandList.FindLastIndex(delegate(CommandParameters CurrentCommand) { return (CurrentCommand.CommandOpCode == OpCodeEnum.SetupZigBeeDataLogger ||
                                                                                                      CurrentCommand.CommandOpCode == OpCodeEnum.MiniDataNetTemperatureHumiditySensorSetup ||
                                                                                                      CurrentCommand.CommandOpCode == OpCodeEnum.MiniDataNetTemperatureSensorSetup); });

            //Command was not found
            if (index >= CommandList.Count || index < CurrentCommandIndex)
                return false;

            //If it is running, then
            return ((CommandList[index].DataLoggerMode & 0x01) != 0x00);
        }

        /// <summary>
        /// Mirror of ContainRunCommand: true for a pending StopLogger, or for a pending last setup
        /// whose run bit 0x01 is clear.
        /// </summary>
        internal bool ContainStopCommand()
        {
            if (CommandList == null || CurrentCommandIndex >= CommandList.Count || CurrentCommandIndex < 0)
                return false;

            bool ContainStopCommand = (CommandList.FindIndex(CurrentCommandIndex, delegate(CommandParameters CurrentCommand) { return CurrentCommand.CommandOpCode == OpCodeEnum.StopLogger; }) >= 0);
            if (ContainStopCommand)
                return true;

            int index = CommandList.FindLastIndex(delegate(CommandParameters CurrentCommand) { return (CurrentCommand.CommandOpCode == OpCodeEnum.SetupZigBeeDataLogger ||
                                                                                                      CurrentCommand.CommandOpCode == OpCodeEnum.MiniDataNetTemperatureHumiditySensorSetup ||
                                                                                                      CurrentCommand.CommandOpCode == OpCodeEnum.MiniDataNetTemperatureSensorSetup); });
            //Command was not found
            if (index >= CommandList.Count || index < CurrentCommandIndex)
                return false;

            //If it is stopped, then
            return ((CommandList[index].DataLoggerMode & 0x01) == 0x00);
        }

        /// <summary>
        /// The guard needs a pending command, but the search covers the whole list, so a
        /// file-loading command already passed still counts.
        /// </summary>
        internal bool ContainLoadDataFileCommand()
        {
            if (CommandList == null || CurrentCommandIndex >= CommandList.Count || CurrentCommandIndex < 0)
                return false;

            return (CommandList.FindIndex(delegate(CommandParameters CurrentCommand) { return CurrentCommand.LoadDataFromFile; }) >= 0);
        }
        #endregion
    }
}
