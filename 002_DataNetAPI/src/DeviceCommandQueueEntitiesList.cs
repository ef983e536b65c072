/*
 * Schedules outgoing commands to networked devices by keeping one DeviceCommandQueue per device in
 * DeviceCommandQueueList. A coordinator's queue sits at the front and high-priority queues go
 * right after it. Callers add commands through AddCommandToQueue, then repeatedly call
 * GetNextCommandInfo, which scans the list, reports the command to transmit or a waiting state,
 * and removes finished or failed queues. Transport feedback comes back through CommandWasSent,
 * CommandWasReceived, FullAnswerWasReceived, DownloadDataPacketWasReceived and DataFileWasLoaded,
 * each locating the device's queue by reference. CommandQueueWaitForAck,
 * DownloadedOrUpdatedDataNetDeviceInfo and DontSendCommandsUntilTime are the state shared by these
 * paths.
 */
namespace DataNetAPI
{
    using DataNetBase;
    using DataNetBase.Devices;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows.Forms;

    /// <summary>
    /// Hidden from the designer property grid and from IntelliSense by the two attributes. Queues
    /// are matched to devices by reference equality on DataNetDeviceInfo, so at most one queue per
    /// device object is expected in the list; every lookup uses List.Find, which returns the first
    /// match.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
    internal class DeviceCommandQueueEntitiesList
    {
        /// <summary>
        /// The queue whose last transmitted command is still awaiting acknowledgement.
        /// GetNextCommandInfo sets it when it hands out a command, and it is cleared when that
        /// queue is sent, fails, finishes, is removed or when ResetWaitingForAck runs; while it is
        /// WaitingForACK no other command is handed out.
        /// </summary>
        private DeviceCommandQueue CommandQueueWaitForAck;
        /// <summary>
        /// Device currently doing a heavy-duty transfer (data download, file upload or bootload).
        /// GetNextCommandInfo selects it when such a command is sent and deselects it when the
        /// device gets a lighter command, runs out of commands, finishes, fails or reports an
        /// update.
        /// </summary>
        private DataNetDevice DownloadedOrUpdatedDataNetDeviceInfo;
        /// <summary>
        /// When this device is in the ZigBeeIsBusy state, GetNextCommandInfo stops scanning at the
        /// first queue belonging to any other device.
        /// </summary>
        internal DataNetDevice CoordinatorDataNetDeviceInfo;
        /// <summary>
        /// Re-entrancy flag for GetNextCommandInfo; every exit path of that method, including the
        /// exception handler, sets it back to false.
        /// </summary>
        private bool infunc;
        /// <summary>
        /// Next value handed out by GetNewMessageSequence; stays within 0 to 239.
        /// </summary>
        private byte MessageSequenceIndex;
        /// <summary>
        /// Time the last routing-table refresh was sent. A new refresh is only dispatched once
        /// MinimumTimeBetweenRefreshes has passed since this value.
        /// </summary>
        internal DateTime TimeOfRouteTablesRefresh;
        internal List<DeviceCommandQueue> DeviceCommandQueueList = new List<DeviceCommandQueue>();
        internal List<DeviceCommandQueue> SimpleCommandsQueueList = new List<DeviceCommandQueue>();
        internal List<DeviceCommandQueue> ComplicatedCommandsQueueList = new List<DeviceCommandQueue>();
        /// <summary>
        /// Sending of new commands is held back while this is later than the current time; it
        /// starts in the past so nothing is paused at construction.
        /// </summary>
        private DateTime DontSendCommandsUntilTime = new DateTime(2000, 1, 1, 1, 1, 1);
        /// <summary>
        /// When false, the heavy-duty pass of GetNextCommandInfo waits until one minute after
        /// StartTime before allowing those commands, then sets this back to true.
        /// </summary>
        private bool AllowHeavyDutyCommand = true;
        private DateTime StartTime = DateTime.Now;

        /// <summary>
        /// Pause applied in CommandWasSent after a RefreshNetworkRoutingTables command has been
        /// sent.
        /// </summary>
        internal static readonly TimeSpan SilentTimeAfterRefresh = new TimeSpan(0, 0, 15);
        /// <summary>
        /// Default pause used by the parameterless PauseSendingCommands.
        /// </summary>
        internal static readonly TimeSpan PauseTime = new TimeSpan(0, 0, 1);
        /// <summary>
        /// Minimum gap between two routing-table refresh commands; a refresh requested sooner is
        /// put back and retried on a later scan.
        /// </summary>
        internal static readonly TimeSpan MinimumTimeBetweenRefreshes = new TimeSpan(0, 0, 1);

        /// <summary>
        /// The events below are raised directly, mostly without a null check, so the owner is
        /// expected to subscribe to them before the list is used.
        /// </summary>
        internal event InfoMessageEventHandler InfoMessageEvent;

        internal event QueueWasSentEventHandler QueueWasSentEvent;

        internal event UpdateQueueProgressEventHandler UpdateQueueProgressEvent;

        internal event DeviceOfflineEventHandler DeviceOfflineEvent;

        internal event NetworkLockChangedEventHandler NetworkLockChangedEvent;

        internal event CheckDownloadedDataForAlarmEventHandler CheckDownloadedDataForAlarmEvent;

        /// <summary>
        /// Starts with the refresh timestamp at the current time, so a routing-table refresh can be
        /// dispatched once MinimumTimeBetweenRefreshes has elapsed.
        /// </summary>
        internal DeviceCommandQueueEntitiesList()
        {
            this.TimeOfRouteTablesRefresh = DateTime.Now;
            this.DownloadedOrUpdatedDataNetDeviceInfo = null;
            this.infunc = false;
        }

        /// <summary>
        /// Sets the refresh timestamp to DateTime.MinValue so the first routing-table refresh
        /// passes the minimum-interval check at once. It also clears AllowHeavyDutyCommand with
        /// StartTime at MinValue; because MinValue plus one minute is far in the past, the hold-off
        /// in GetNextCommandInfo lifts on the first heavy-duty pass.
        /// </summary>
        internal void InitFirstRefreshProcess()
        {
            this.TimeOfRouteTablesRefresh = DateTime.MinValue;
            this.AllowHeavyDutyCommand = false;
            this.StartTime = DateTime.MinValue;
        }

        /// <summary>
        /// Holds back new sends for PauseTime from now. Only the WaitingToBeSent branch of
        /// GetNextCommandInfo checks this; queues already waiting for replies keep being tracked.
        /// </summary>
        internal void PauseSendingCommands()
        {
            this.DontSendCommandsUntilTime = DateTime.Now + PauseTime;
            if (SettingsFile.BaseSettings.PrintDEBUGMessages)
            {
                this.InfoMessageEvent(this, new InfoMessageEventArgs("PAUSING DRIVER UNTIL " + this.DontSendCommandsUntilTime.ToString() + "\r\n", false));
            }
        }

        /// <summary>
        /// Same as the parameterless overload but with a caller-chosen duration. CommandWasSent
        /// uses it with SilentTimeAfterRefresh after a routing refresh. A later call replaces the
        /// earlier deadline rather than extending it.
        /// </summary>
        internal void PauseSendingCommands(TimeSpan PauseTimeSpan)
        {
            this.DontSendCommandsUntilTime = DateTime.Now + PauseTimeSpan;
            if (SettingsFile.BaseSettings.PrintDEBUGMessages)
            {
                this.InfoMessageEvent(this, new InfoMessageEventArgs("PAUSING DRIVER UNTIL " + this.DontSendCommandsUntilTime.ToString() + "\r\n", false));
            }
        }

        /// <summary>
        /// Creates a queue for the device and inserts it by priority: a coordinator's queue goes to
        /// index 0; a high-priority queue goes to index 1 if the head is a coordinator, otherwise
        /// to index 0; everything else is appended. Example: list [Coordinator, A, B] plus
        /// high-priority C gives [Coordinator, C, A, B]. The new queue's events are then wired to
        /// this class's relays, and the caller receives it.
        /// </summary>
        internal DeviceCommandQueue AddDeviceCommandQueue(DataNetDevice DataNetDeviceInfo, bool HighPriority)
        {
            DeviceCommandQueue Result = new DeviceCommandQueue(DataNetDeviceInfo);
            if (DataNetDeviceInfo != null && DataNetDeviceInfo.DeviceType == DeviceTypeEnum.ZigBeeCoordinator)
            {
                this.DeviceCommandQueueList.Insert(0, Result);
            }
            else if (HighPriority && this.DeviceCommandQueueList.Count > 0)
            {
                if (this.DeviceCommandQueueList[0].DataNetDeviceInfo.DeviceType == DeviceTypeEnum.ZigBeeCoordinator)
                {
                    this.DeviceCommandQueueList.Insert(1, Result);
                }
                else
                {
                    this.DeviceCommandQueueList.Insert(0, Result);
                }
            }
            else
            {
                this.DeviceCommandQueueList.Add(Result);
            }
            // Subscriptions route each queue's notifications through this list so the owner only
            // needs to subscribe here.
            Result.InfoMessageEvent += new DeviceCommandQueue.InfoMessageEventHandler(this.DispalyInfoMessage);
            Result.UpdateQueueProgressEvent += new DeviceCommandQueue.UpdateQueueProgressEventHandler(this.NewDeviceCommandQueue_UpdateQueueProgressEvent);
            Result.DeviceOfflineEvent += new DeviceCommandQueue.DeviceOfflineEventHandler(this.NewDeviceCommandQueue_DeviceOfflineEvent);
            Result.DeviceUpdatesEvent += new DeviceCommandQueue.DeviceUpdatesEventHandler(this.NewDeviceCommandQueue_DeviceUpdatesEvent);
            // Only a coordinator's queue reports network lock changes, so only it gets that relay.
            if (DataNetDeviceInfo.DeviceType == DeviceTypeEnum.ZigBeeCoordinator)
            {
                Result.NetworkLockChangedEvent += new DeviceCommandQueue.NetworkLockChangedEventHandler(this.NewDeviceCommandQueue_NetworkLockChangedEvent);
            }
            return Result;
        }

        /// <summary>
        /// Passes the coordinator queue's lock notification on with the original sender.
        /// </summary>
        private void NewDeviceCommandQueue_NetworkLockChangedEvent(object sender, EventArgs e)
        {
            this.NetworkLockChangedEvent(sender, e);
        }

        /// <summary>
        /// Raised by a queue when its device has been updated; the queue is deleted and dropped
        /// from the list. If that device was the heavy-duty selection, the selection is released
        /// first so other transfers can start. Senders that are not DeviceCommandQueue instances
        /// are ignored.
        /// </summary>
        private void NewDeviceCommandQueue_DeviceUpdatesEvent(object sender, DataNetDeviceEventArgs e)
        {
            if (sender == null || !(sender is DeviceCommandQueue))
            {
                return;
            }
            if (this.DownloadedOrUpdatedDataNetDeviceInfo == e.DataNetDeviceInfo)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages && this.InfoMessageEvent != null)
                {
                    this.InfoMessageEvent(this, new InfoMessageEventArgs(e.DataNetDeviceInfo.GetLogInfoStampStr() + " DESELECTED (DEVICE UPDATED SUCESSFULLY)\r\n", false));
                }
                this.DownloadedOrUpdatedDataNetDeviceInfo = null;
            }
            DeviceCommandQueue DeviceCommandQueue = (DeviceCommandQueue)sender;
            DeviceCommandQueue.DeleteQueue();
            this.DeviceCommandQueueList.Remove(DeviceCommandQueue);
        }

        /// <summary>
        /// Relays a queue's offline notification unchanged, keeping the queue as sender.
        /// </summary>
        private void NewDeviceCommandQueue_DeviceOfflineEvent(object sender, DataNetDeviceEventArgs e)
        {
            this.DeviceOfflineEvent(sender, e);
        }

        /// <summary>
        /// Relays progress with this list as the sender, unlike the offline relay.
        /// </summary>
        private void NewDeviceCommandQueue_UpdateQueueProgressEvent(object sender, DataNetDeviceEventArgs e)
        {
            this.UpdateQueueProgressEvent(this, e);
        }

        /// <summary>
        /// Forwards queue log messages only when debug printing is enabled.
        /// </summary>
        internal void DispalyInfoMessage(object sender, InfoMessageEventArgs e)
        {
            if (SettingsFile.BaseSettings.PrintDEBUGMessages)
            {
                this.InfoMessageEvent(sender, e);
            }
        }

        /// <summary>
        /// Normal-priority shortcut for the overload below.
        /// </summary>
        internal bool AddCommandToQueue(CommandParameters CommandP)
        {
            return this.AddCommandToQueue(CommandP, false);
        }

        /// <summary>
        /// Appends a command to its device's queue, creating the queue if needed. For an existing
        /// queue, high priority moves it to the front, or just behind a leading coordinator queue.
        /// Returns true only when, after adding, the list holds a single queue with exactly one
        /// command, meaning the list went from idle to one pending command. Otherwise it returns
        /// false, including for a null device and for any exception.
        /// </summary>
        public bool AddCommandToQueue(CommandParameters CommandP, bool HighPriority)
        {
            // Records how far the method got so an exception message shows the failing stage.
            byte step = 0;
            try
            {
                step = 1;
                // A null CommandP itself throws here and is caught, reported with step 1 and ends
                // with false.
                if (CommandP.DataNetDeviceInfo == null)
                {
                    return false;
                }
                step = 2;
                DeviceCommandQueue DeviceCommandQueue = this.DeviceCommandQueueList.Find((DeviceCommandQueue CurrentCommandQueue) => CurrentCommandQueue.DataNetDeviceInfo == CommandP.DataNetDeviceInfo);
                step = 3;
                if (DeviceCommandQueue == null)
                {
                    step = 4;
                    DeviceCommandQueue = this.AddDeviceCommandQueue(CommandP.DataNetDeviceInfo, HighPriority);
                }
                else if (HighPriority)
                {
                    // Removed before reinsertion so the queue appears once; the head check below
                    // is made on the list without it.
                    this.DeviceCommandQueueList.Remove(DeviceCommandQueue);
                    if (this.DeviceCommandQueueList.Count > 0)
                    {
                        if (this.DeviceCommandQueueList[0].DataNetDeviceInfo.DeviceType == DeviceTypeEnum.ZigBeeCoordinator)
                        {
                            this.DeviceCommandQueueList.Insert(1, DeviceCommandQueue);
                        }
                        else
                        {
                            this.DeviceCommandQueueList.Insert(0, DeviceCommandQueue);
                        }
                    }
                    else
                    {
                        this.DeviceCommandQueueList.Add(DeviceCommandQueue);
                    }
                }
                step = 6;
                DeviceCommandQueue.AddCommand(CommandP);
                step = 7;
                // Example: an empty list gets its first command, so Count is 1 and the queue holds
                // 1 command, giving true; a second command to the same device gives a count of 2
                // and false.
                if (this.DeviceCommandQueueList.Count == 1 && DeviceCommandQueue.GetCommandCount() == 1)
                {
                    return true;
                }
            }
            catch (Exception Ex)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    this.InfoMessageEvent(this, new InfoMessageEventArgs("AddCommandToQueue EXCEPTION " + step.ToString() + ": " + Ex.Message + "\r\n" + Ex.StackTrace, false));
                }
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    DialogResult dialogResult = MessageBox.Show("AddCommandToQueue - AddCommandToQueue EXCEPTION: " + Ex.Message + "\r\n" + Ex.StackTrace, SettingsFile.BaseSettings.ProductName);
                }
            }
            return false;
        }

        /// <summary>
        /// Called after the transport has transmitted a command. The device's queue is told the
        /// command went out, the acknowledgement wait is released if it was that queue's, and a
        /// routing-table refresh triggers the silent period and records the refresh time.
        /// </summary>
        internal void CommandWasSent(CommandParameters CommandP)
        {
            byte step = 0;
            try
            {
                // Null input is ignored without logging.
                if (CommandP == null || CommandP.DataNetDeviceInfo == null)
                {
                    return;
                }
                step = 1;
                DeviceCommandQueue DeviceCommandQueue = this.DeviceCommandQueueList.Find((DeviceCommandQueue CurrentCommandQueue) => CurrentCommandQueue.DataNetDeviceInfo == CommandP.DataNetDeviceInfo);
                step = 2;
                // A queue still in WaitingToBeSent has not been handed out by GetNextCommandInfo,
                // so the report is logged and ignored.
                if (DeviceCommandQueue != null && DeviceCommandQueue.QueueStatus == CommandQueueStatusEnum.WaitingToBeSent)
                {
                    step = 3;
                    if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                    {
                        this.InfoMessageEvent(this, new InfoMessageEventArgs("CommandWasSent though its status was WaitingToBeSent... IGNORING\r\n", false));
                    }
                }
                else
                {
                    step = 4;
                    if (DeviceCommandQueue != null)
                    {
                        step = 5;
                        DeviceCommandQueue.CommandWasSent();
                    }
                    else
                    {
                        step = 7;
                        if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                        {
                            this.InfoMessageEvent(this, new InfoMessageEventArgs("CommandWasSent but DeviceCommandQueue was not found\r\n", false));
                        }
                    }
                    step = 9;
                    // When no queue was found and no queue is awaiting acknowledgement, both sides
                    // are null, so this branch still runs and can start the refresh pause.
                    if (this.CommandQueueWaitForAck == DeviceCommandQueue)
                    {
                        step = 10;
                        this.CommandQueueWaitForAck = null;
                        step = 11;
                        // After a refresh is on the air, all sending stops for
                        // SilentTimeAfterRefresh, 15 seconds, and the timestamp feeds the
                        // minimum-interval check in GetNextCommandInfo.
                        if (CommandP.CommandOpCode == OpCodeEnum.RefreshNetworkRoutingTables)
                        {
                            step = 12;
                            this.PauseSendingCommands(SilentTimeAfterRefresh);
                            step = 13;
                            this.TimeOfRouteTablesRefresh = DateTime.Now;
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    this.InfoMessageEvent(this, new InfoMessageEventArgs("CommandWasSent EXCEPTION " + step.ToString() + ": " + Ex.Message + "\r\n", false));
                }
            }
        }

        /// <summary>
        /// Forwards a reply for the device's current command to its queue and returns the queue's
        /// result. It returns null when the device has no queue, leaving both ref values untouched.
        /// </summary>
        internal CommandParameters CommandWasReceived(DataNetDevice DataNetDeviceInfo, byte MessageSequence, bool Received, ref bool WaitForMoreComm, ref CommandExecutedEnum CommandExecuted)
        {
            DeviceCommandQueue DeviceCommandQueue = this.DeviceCommandQueueList.Find((DeviceCommandQueue CurrentCommandQueue) => CurrentCommandQueue.DataNetDeviceInfo == DataNetDeviceInfo);
            if (DeviceCommandQueue != null)
            {
                return DeviceCommandQueue.CommandWasReceived(MessageSequence, Received, ref WaitForMoreComm, ref CommandExecuted);
            }
            return null;
        }

        /// <summary>
        /// Tells the device's queue that the full answer arrived; does nothing when the device has
        /// no queue.
        /// </summary>
        internal void FullAnswerWasReceived(DataNetDevice DataNetDeviceInfo)
        {
            DeviceCommandQueue DeviceCommandQueue = this.DeviceCommandQueueList.Find((DeviceCommandQueue CurrentCommandQueue) => CurrentCommandQueue.DataNetDeviceInfo == DataNetDeviceInfo);
            if (DeviceCommandQueue != null)
            {
                DeviceCommandQueue.FullAnswerWasReceived();
            }
        }

        /// <summary>
        /// Address-checked variant: the answer is accepted only when the queue's current command
        /// targets the same memory address. Example: a current command at address 0x100 ignores an
        /// answer reported for 0x200.
        /// </summary>
        public void FullAnswerWasReceived(DataNetDevice DataNetDeviceInfo, int MemoryAddress)
        {
            DeviceCommandQueue DeviceCommandQueue = this.DeviceCommandQueueList.Find((DeviceCommandQueue CurrentCommandQueue) => CurrentCommandQueue.DataNetDeviceInfo == DataNetDeviceInfo);
            if (DeviceCommandQueue != null)
            {
                CommandParameters CurrentCommand = DeviceCommandQueue.GetCurrentCommand();
                if (CurrentCommand != null && CurrentCommand.MemoryAddress == MemoryAddress)
                {
                    DeviceCommandQueue.FullAnswerWasReceived();
                }
            }
        }

        /// <summary>
        /// Passes each received download packet to the device's queue, flagging the final one;
        /// unknown devices are ignored.
        /// </summary>
        internal void DownloadDataPacketWasReceived(DataNetDevice DataNetDeviceInfo, bool LastPacket)
        {
            DeviceCommandQueue DeviceCommandQueue = this.DeviceCommandQueueList.Find((DeviceCommandQueue CurrentCommandQueue) => CurrentCommandQueue.DataNetDeviceInfo == DataNetDeviceInfo);
            if (DeviceCommandQueue != null)
            {
                DeviceCommandQueue.DownloadDataPacketWasReceived(LastPacket);
            }
        }

        /// <summary>
        /// Notifies the device's queue that the data file was loaded and releases the
        /// acknowledgement wait if it belonged to that queue.
        /// </summary>
        internal void DataFileWasLoaded(DataNetDevice DataNetDeviceInfo)
        {
            DeviceCommandQueue DeviceCommandQueue = this.DeviceCommandQueueList.Find((DeviceCommandQueue CurrentCommandQueue) => CurrentCommandQueue.DataNetDeviceInfo == DataNetDeviceInfo);
            if (DeviceCommandQueue != null)
            {
                DeviceCommandQueue.DataFileWasLoaded();
            }

            // Runs even when no queue was found; with no queue awaiting acknowledgement both sides
            // are null and the assignment is harmless.
            if (this.CommandQueueWaitForAck == DeviceCommandQueue)
            {
                this.CommandQueueWaitForAck = null;
            }
        }

        /// <summary>
        /// Returns the current index and advances it, wrapping after 239. Example: an index of 239
        /// returns 239, the counter becomes 240, exceeds 239 and resets to 0, so the next call
        /// returns 0. Values therefore cycle through 0 to 239.
        /// </summary>
        internal byte GetNewMessageSequence()
        {
            byte Result = this.MessageSequenceIndex++;
            if (this.MessageSequenceIndex > 239)
            {
                this.MessageSequenceIndex = 0;
            }
            return Result;
        }

        /// <summary>
        /// Clears the global acknowledgement wait and asks every queue to reset its own
        /// acknowledgement state, so the next GetNextCommandInfo call is not held by a stale wait.
        /// </summary>
        internal void ResetWaitingForAck()
        {
            this.CommandQueueWaitForAck = null;
            for (int i = 0; i < this.DeviceCommandQueueList.Count; i++)
            {
                DeviceCommandQueue DeviceCommandQueue = this.DeviceCommandQueueList[i];
                DeviceCommandQueue.ResetAckState();
            }
        }

        /// <summary>
        /// Predicate used when a routing refresh is dispatched: selects every queue whose device is
        /// known and is not a coordinator, so those queues pause until the route table is rebuilt.
        /// </summary>
        private static bool FindQueuesThatAreNotCoordinator(DeviceCommandQueue CurrentDeviceCommandQueue)
        {
            return CurrentDeviceCommandQueue.DataNetDeviceInfo != null && CurrentDeviceCommandQueue.DataNetDeviceInfo.DeviceType != DeviceTypeEnum.ZigBeeCoordinator;
        }

        /// <summary>
        /// Decides what the transport should do next, scanning queues from index 0 in two passes.
        /// Pass one handles queues not waiting for a download or update; pass two handles only
        /// those, after the heavy-duty start delay. A returned SendCurrentCommand means CommandP
        /// carries a fresh message sequence and now awaits acknowledgement. Queues that have
        /// finished, failed or exhausted retries are removed along the way and the scan restarts at
        /// the head. When no queue yields a command, QueueState is NoMoreCommands or the last
        /// waiting state recorded.
        /// </summary>
        internal void GetNextCommandInfo(ref CommandParameters CommandP, ref CommandQueueListStateEnum QueueState)
        {
            int step = 0;
            int j = 0;
            try
            {
                // A nested call returns immediately and leaves both ref arguments exactly as the
                // caller passed them.
                if (this.infunc)
                {
                    return;
                }
                this.infunc = true;
                // Default result when the scan finds nothing to send or wait for.
                QueueState = CommandQueueListStateEnum.NoMoreCommands;
                if (this.DeviceCommandQueueList.Count == 0)
                {
                    this.infunc = false;
                    return;
                }
                CommandQueueStatusEnum CommandQueueStatus;
                // While the queue that last sent a command is still WaitingForACK, nothing else
                // may be sent, so the method reports WaitingForACK at once. If that queue has
                // moved on or is no longer in the list, the scan starts at index 0.
                if (this.CommandQueueWaitForAck != null)
                {
                    j = this.DeviceCommandQueueList.FindIndex((DeviceCommandQueue DeviceCommandQueue) => DeviceCommandQueue == this.CommandQueueWaitForAck);
                    if (j >= 0)
                    {
                        if (j < this.DeviceCommandQueueList.Count)
                        {
                            CommandQueueStatus = this.DeviceCommandQueueList[j].GetCommandQueueStatus();
                            if (CommandQueueStatus == CommandQueueStatusEnum.WaitingForACK)
                            {
                                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                                {
                                    this.InfoMessageEvent(this, new InfoMessageEventArgs(this.DeviceCommandQueueList[j].DataNetDeviceInfo.GetLogInfoStampStr() + " Waits for ACK...\r\n", false));
                                }
                                QueueState = CommandQueueListStateEnum.WaitingForACK;
                                this.infunc = false;
                                return;
                            }
                            j = 0;
                        }
                    }
                }
                // FindIndex returns -1 when the awaited queue has been removed; this keeps the
                // scan starting at a valid index.
                if (j < 0)
                {
                    j = 0;
                }
                // These counters are not reset when a removal restarts the scan at index 0, so
                // revisited queues count again against the configured maximums.
                int HighSpeedQueueCount = 0;
                int HeavyDutyQueueCount = 0;
                // Cleared so a scan that finds nothing leaves no command from a previous call; a
                // later early return can still carry a value set by an earlier iteration.
                CommandP = null;
                bool OnlySendHighSpeedCommands = true;
                // Pass 0 handles ordinary (high-speed) queues; pass 1 handles queues waiting for a
                // download or update. Each pass ends by resetting j to 0 for the next one.
                for (int LoopIndex = 0; LoopIndex < 2; LoopIndex++)
                {
                    OnlySendHighSpeedCommands = (LoopIndex == 0);
                    while (j < this.DeviceCommandQueueList.Count)
                    {
                        DeviceCommandQueue DeviceCommandQueue = this.DeviceCommandQueueList[j];
                        DataNetDevice DataNetDeviceInfo = DeviceCommandQueue.DataNetDeviceInfo;
                        // While the coordinator is busy, only the coordinator's own queue may be
                        // serviced; reaching any other queue ends the scan with whatever results
                        // were set so far.
                        if (this.CoordinatorDataNetDeviceInfo != null && this.CoordinatorDataNetDeviceInfo.DeviceState == DataNetBase.Devices.DeviceStateEnum.ZigBeeIsBusy && this.CoordinatorDataNetDeviceInfo != DataNetDeviceInfo)
                        {
                            this.infunc = false;
                            return;
                        }
                        // A device that left the network has its queue cancelled here; the status
                        // read right after reflects the cancellation and is handled by the switch.
                        if (DataNetDeviceInfo.LeftNetwork)
                        {
                            if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                            {
                                this.InfoMessageEvent(this, new InfoMessageEventArgs("LeftNetwork=true... Calling DeviceCommandQueue.CancelQueue()\r\n", false));
                            }
                            DeviceCommandQueue.CancelQueue();
                            DataNetDeviceInfo.UpdateIconState();
                        }
                        CommandQueueStatus = DeviceCommandQueue.GetCommandQueueStatus();
                        if (OnlySendHighSpeedCommands)
                        {
                            // Stops once the configured number of ordinary queues has been
                            // examined in this call.
                            if (HighSpeedQueueCount >= SettingsFile.DataNetAPISettings.MaximumCommandsToHandle)
                            {
                                this.infunc = false;
                                return;
                            }
                            // Heavy-duty queues are skipped here and picked up in the second pass.
                            if (DeviceCommandQueue.WaitsForDownloadOrUpdated())
                            {
                                j++;
                                continue;
                            }
                            // Queues paused for a routing-table rebuild are skipped but still
                            // count toward the limit.
                            if (DeviceCommandQueue.CheckIfWaitForRouteTable())
                            {
                                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                                {
                                    this.InfoMessageEvent(this, new InfoMessageEventArgs("OnlySendHighSpeedCommands and DeviceCommandQueue.WaitForRouteTable... skipping " + DeviceCommandQueue.DataNetDeviceInfo.GetLogInfoStampStr() + ".\r\n", false));
                                }
                                j++;
                                HighSpeedQueueCount++;
                                continue;
                            }
                            CommandQueueStatus = DeviceCommandQueue.GetCommandQueueStatus();
                            HighSpeedQueueCount++;
                        }
                        else
                        {
                            // The second pass stops on either limit: the ordinary count carried
                            // over from pass one or the heavy-duty count.
                            if (HighSpeedQueueCount >= SettingsFile.DataNetAPISettings.MaximumCommandsToHandle || HeavyDutyQueueCount >= SettingsFile.DataNetAPISettings.MaximumDownloadFirmwareCommandsToHandle)
                            {
                                this.infunc = false;
                                return;
                            }
                            if (!this.AllowHeavyDutyCommand)
                            {
                                // Heavy-duty work is held until one minute after StartTime while
                                // the flag is clear; once that time passes, the flag is set and
                                // the check is not repeated.
                                if (this.StartTime + new TimeSpan(0, 1, 0) > DateTime.Now)
                                {
                                    this.infunc = false;
                                    return;
                                }
                                this.AllowHeavyDutyCommand = true;
                            }
                            // Only queues waiting for a download or update are handled in this
                            // pass.
                            if (!DeviceCommandQueue.WaitsForDownloadOrUpdated())
                            {
                                j++;
                                continue;
                            }
                            if (DeviceCommandQueue.CheckIfWaitForRouteTable())
                            {
                                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                                {
                                    this.InfoMessageEvent(this, new InfoMessageEventArgs("OnlySendHighSpeedCommands and DeviceCommandQueue.WaitForRouteTable... skipping " + DeviceCommandQueue.DataNetDeviceInfo.GetLogInfoStampStr() + ".\r\n", false));
                                }
                                j++;
                                HeavyDutyQueueCount++;
                                continue;
                            }
                            CommandQueueStatus = DeviceCommandQueue.GetCommandQueueStatus();
                            HeavyDutyQueueCount++;
                        }
                        // Current command read before the switch so the failure branches can
                        // inspect its opcode.
                        CommandP = DeviceCommandQueue.GetCurrentCommand();
                        switch (CommandQueueStatus)
                        {
                            // The device stopped acknowledging: its queue is removed (FailedToSend
                            // resets j to 0), and an offline notification is also raised for the
                            // coordinator when one is known.
                            case CommandQueueStatusEnum.AckWasNotReceived:
                                this.FailedToSend(DataNetDeviceInfo, ref DeviceCommandQueue, ref j);
                                if (this.CoordinatorDataNetDeviceInfo != null)
                                {
                                    this.DeviceOfflineEvent(this.CoordinatorDataNetDeviceInfo, new DataNetDeviceEventArgs(this.CoordinatorDataNetDeviceInfo));
                                }
                                break;
                            case CommandQueueStatusEnum.QueueFailedToBeSent:
                                // A failed repeater transmission-level test also gets a message
                                // box naming the repeater's serial number before the queue is
                                // removed like any other failure.
                                if (CommandP != null && CommandP.CommandOpCode == OpCodeEnum.RequestRepeaterTransmissionLevelTest)
                                {
                                    string Message = "Repeater " + DeviceCommandQueue.DataNetDeviceInfo.SerialNumber.ToString() + " is no longer communicating with its parent device in the network...\r\n";
                                    Message += "Please try restoring its communication to the network to be able to operate it.";
                                    MessageBox.Show(Message);
                                }
                                this.FailedToSend(DataNetDeviceInfo, ref DeviceCommandQueue, ref j);
                                break;
                            // Queue completed: the device's heavy-duty selection and
                            // acknowledgement wait are released, its icon shows 100 percent
                            // progress, the queue is deleted and removed, the scan restarts at 0,
                            // and the owner is told the queue was sent.
                            case CommandQueueStatusEnum.QueueWasSent:
                                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                                {
                                    this.InfoMessageEvent(this, new InfoMessageEventArgs(DataNetDeviceInfo.GetLogInfoStampStr() + " NO MORE WAITING FOR ACK\r\n", false));
                                }
                                if (this.DownloadedOrUpdatedDataNetDeviceInfo == DataNetDeviceInfo)
                                {
                                    if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                                    {
                                        this.InfoMessageEvent(this, new InfoMessageEventArgs(DataNetDeviceInfo.GetLogInfoStampStr() + " DESELECTING CURRENT DeviceCommandQueue.DataNetDeviceInfo\r\n", false));
                                    }
                                    this.DownloadedOrUpdatedDataNetDeviceInfo = null;
                                }
                                if (this.CommandQueueWaitForAck == DeviceCommandQueue)
                                {
                                    this.CommandQueueWaitForAck = null;
                                }
                                if (DataNetDeviceInfo != null && DataNetDeviceInfo.DeviceIconBox != null)
                                {
                                    DataNetDeviceInfo.DeviceIconBox.UpdateQueueProgress(100);
                                }
                                // The last remaining queue is also reset before it is deleted.
                                if (this.DeviceCommandQueueList.Count == 1)
                                {
                                    DeviceCommandQueue.Reset();
                                }
                                DeviceCommandQueue.DeleteQueue();
                                this.DeviceCommandQueueList.Remove(DeviceCommandQueue);
                                j = 0;
                                this.QueueWasSentEvent(this, new DataNetDeviceEventArgs(DataNetDeviceInfo));
                                break;
                            case CommandQueueStatusEnum.WaitingToBeSent:
                                // While a pause is active, nothing new is sent; the queue is only
                                // stepped past.
                                if (!(this.DontSendCommandsUntilTime > DateTime.Now))
                                {
                                    CommandP = DeviceCommandQueue.GetNextCommand();
                                    if (CommandP != null)
                                    {
                                        // A routing-table refresh is dispatched only if more than
                                        // MinimumTimeBetweenRefreshes has passed since the last
                                        // one. When it goes out, every non-coordinator queue is
                                        // set to wait for the new route table.
                                        if (CommandP.CommandOpCode == OpCodeEnum.RefreshNetworkRoutingTables)
                                        {
                                            if (this.TimeOfRouteTablesRefresh + MinimumTimeBetweenRefreshes < DateTime.Now)
                                            {
                                                List<DeviceCommandQueue> DeviceCommandQueues = this.DeviceCommandQueueList.FindAll(new Predicate<DeviceCommandQueue>(DeviceCommandQueueEntitiesList.FindQueuesThatAreNotCoordinator));
                                                foreach (DeviceCommandQueue CurrentDeviceCommandQueue in DeviceCommandQueues)
                                                {
                                                    CurrentDeviceCommandQueue.SetWaitForRouteTable();
                                                }
                                            }
                                            else
                                            {
                                                // Too soon after the previous refresh: the queue's
                                                // acknowledgement state is reset so the command is
                                                // offered again on a later call. The break leaves
                                                // the switch with j already advanced, and the scan
                                                // continues.
                                                DeviceCommandQueue.ResetAckState();
                                                j++;
                                                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                                                {
                                                    this.InfoMessageEvent(this, new InfoMessageEventArgs("WAITING FOR EnableRefreshNetworkRoutingTables... THIS COMMAND WILL BE RETRIED.\r\n", false));
                                                }
                                                break;
                                            }
                                        }
                                        if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                                        {
                                            this.InfoMessageEvent(this, new InfoMessageEventArgs(DataNetDeviceInfo.GetLogInfoStampStr() + " SENDING COMMAND " + CommandP.CommandOpCode.ToString() + "...\r\n", false));
                                        }
                                        // Opcodes for data downloads, file uploads and bootloading
                                        // select this device as the heavy-duty device; any other
                                        // command sent to the selected device releases that
                                        // selection.
                                        if (CommandP.CommandOpCode == OpCodeEnum.DownloadUnsentData || CommandP.CommandOpCode == OpCodeEnum.FileUploadPacket || CommandP.CommandOpCode == OpCodeEnum.DirectFileUploadPacket || CommandP.CommandOpCode == OpCodeEnum.StartBootloadProcess || CommandP.CommandOpCode == OpCodeEnum.DirectStartBootloadProcess || CommandP.CommandOpCode == OpCodeEnum.StartStackBootloadProcess || CommandP.CommandOpCode == OpCodeEnum.DirectStartStackBootloadProcess)
                                        {
                                            if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                                            {
                                                this.InfoMessageEvent(this, new InfoMessageEventArgs(DataNetDeviceInfo.GetLogInfoStampStr() + " COMMAND IS HEAVY DUTY... SELECTING CURRENT DeviceCommandQueue.DataNetDeviceInfo\r\n", false));
                                            }
                                            this.DownloadedOrUpdatedDataNetDeviceInfo = DataNetDeviceInfo;
                                        }
                                        else if (DataNetDeviceInfo == this.DownloadedOrUpdatedDataNetDeviceInfo)
                                        {
                                            if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                                            {
                                                this.InfoMessageEvent(this, new InfoMessageEventArgs(DataNetDeviceInfo.GetLogInfoStampStr() + " COMMAND IS NOT HEAVY DUTY... DESELECTING CURRENT DeviceCommandQueue.DataNetDeviceInfo\r\n", false));
                                            }
                                            this.DownloadedOrUpdatedDataNetDeviceInfo = null;
                                        }
                                        // The queue now owns the acknowledgement wait, and
                                        // CommandP gets a fresh sequence number before the caller
                                        // transmits it.
                                        this.CommandQueueWaitForAck = DeviceCommandQueue;
                                        CommandP.MessageSequence = this.GetNewMessageSequence();
                                        QueueState = CommandQueueListStateEnum.SendCurrentCommand;
                                        this.infunc = false;
                                        return;
                                    }
                                    // No command came back from the queue, so a heavy-duty
                                    // selection on this device is finished and released.
                                    if (DataNetDeviceInfo == this.DownloadedOrUpdatedDataNetDeviceInfo)
                                    {
                                        if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                                        {
                                            this.InfoMessageEvent(this, new InfoMessageEventArgs(DataNetDeviceInfo.GetLogInfoStampStr() + " SELECTION FINALIZED. DESELECTING CURRENT DeviceCommandQueue.DataNetDeviceInfo\r\n", false));
                                        }
                                        this.DownloadedOrUpdatedDataNetDeviceInfo = null;
                                    }
                                }
                                j++;
                                break;
                            // A queue still waiting for acknowledgement ends the scan with
                            // WaitingForACK; j is advanced but not used after the return.
                            case CommandQueueStatusEnum.WaitingForACK:
                                CommandP = DeviceCommandQueue.GetCurrentCommand();
                                if (CommandP != null && SettingsFile.BaseSettings.PrintDEBUGMessages)
                                {
                                    this.InfoMessageEvent(this, new InfoMessageEventArgs(DataNetDeviceInfo.GetLogInfoStampStr() + " Waits for ACK for Command " + CommandP.CommandOpCode.ToString() + "...\r\n", false));
                                }
                                QueueState = CommandQueueListStateEnum.WaitingForACK;
                                j++;
                                this.infunc = false;
                                return;
                            // If the queue still has a current command, the caller is told
                            // SendCurrentCommand and the acknowledgement wait is released for this
                            // queue. Without a current command, the state is WaitingForACK and the
                            // scan continues.
                            case CommandQueueStatusEnum.WaitingForLoadDataFile:
                                CommandP = DeviceCommandQueue.GetCurrentCommand();
                                QueueState = CommandQueueListStateEnum.WaitingForACK;
                                if (CommandP != null)
                                {
                                    if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                                    {
                                        this.InfoMessageEvent(this, new InfoMessageEventArgs(DataNetDeviceInfo.GetLogInfoStampStr() + " Waits for LoadDataFile for Command " + CommandP.CommandOpCode.ToString() + "...\r\n", false));
                                    }
                                    QueueState = CommandQueueListStateEnum.SendCurrentCommand;
                                    if (this.CommandQueueWaitForAck == DeviceCommandQueue)
                                    {
                                        this.CommandQueueWaitForAck = null;
                                    }
                                    this.infunc = false;
                                    return;
                                }
                                j++;
                                break;
                            // Waiting for a received message or a full answer does not block other
                            // queues: the state is recorded and the scan moves on, so a later
                            // queue can replace both CommandP and QueueState.
                            case CommandQueueStatusEnum.WaitingForReceivedMessage:
                                CommandP = DeviceCommandQueue.GetCurrentCommand();
                                if (CommandP != null && SettingsFile.BaseSettings.PrintDEBUGMessages)
                                {
                                    this.InfoMessageEvent(this, new InfoMessageEventArgs(DataNetDeviceInfo.GetLogInfoStampStr() + " Waits for ReceivedMessage for Command " + CommandP.CommandOpCode.ToString() + "...\r\n", false));
                                }
                                QueueState = CommandQueueListStateEnum.WaitingForReceivedMessage;
                                j++;
                                break;
                            case CommandQueueStatusEnum.WaitingForFullAnswer:
                                CommandP = DeviceCommandQueue.GetCurrentCommand();
                                if (CommandP != null && SettingsFile.BaseSettings.PrintDEBUGMessages)
                                {
                                    this.InfoMessageEvent(this, new InfoMessageEventArgs(DataNetDeviceInfo.GetLogInfoStampStr() + " Waits for full answer for Command " + CommandP.CommandOpCode.ToString() + "...\r\n", false));
                                }
                                QueueState = CommandQueueListStateEnum.WaitingForFullAnswer;
                                j++;
                                break;
                            // Retries exhausted: CommandP is cleared, the device loses its
                            // heavy-duty selection and acknowledgement wait, and an offline event
                            // is raised unless it is already offline. The queue is then deleted
                            // and removed, the scan restarts at 0, and an alarm check runs if a
                            // download had started. The step values locate an exception in this
                            // branch.
                            case CommandQueueStatusEnum.NoMoreRetries:
                                CommandP = null;
                                j++;
                                step = 1;
                                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                                {
                                    this.InfoMessageEvent(this, new InfoMessageEventArgs(DataNetDeviceInfo.GetLogInfoStampStr() + " No more retries... Removing queue from Driver's queue list\r\n", false));
                                }
                                step = 2;
                                if (this.DownloadedOrUpdatedDataNetDeviceInfo == DataNetDeviceInfo)
                                {
                                    this.DownloadedOrUpdatedDataNetDeviceInfo = null;
                                }
                                step = 3;
                                if (this.CommandQueueWaitForAck == DeviceCommandQueue)
                                {
                                    this.CommandQueueWaitForAck = null;
                                }
                                step = 4;
                                if (this.DeviceCommandQueueList.Count == 1)
                                {
                                    DeviceCommandQueue.Reset();
                                }
                                step = 5;
                                if (!DeviceCommandQueue.DataNetDeviceInfo.Offline)
                                {
                                    step = 6;
                                    if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                                    {
                                        this.InfoMessageEvent(this, new InfoMessageEventArgs("WARNING: DEVICE " + DataNetDeviceInfo.GetLogInfoStampStr() + " ABOUT TO GO OFFLINE, LAST COMMUNICATION TIME: " + DataNetDeviceInfo.LastCommunicationTime.ToString(SettingsFile.BaseSettings.DateTimeFormat) + ".\r\n", false));
                                    }
                                    step = 8;
                                    this.DeviceOfflineEvent(DeviceCommandQueue.DataNetDeviceInfo, new DataNetDeviceEventArgs(DeviceCommandQueue.DataNetDeviceInfo));
                                    step = 10;
                                }
                                step = 11;
                                DataNetDeviceInfo.UpdateIconState();
                                step = 13;
                                DeviceCommandQueue.DeleteQueue();
                                step = 14;
                                this.DeviceCommandQueueList.Remove(DeviceCommandQueue);
                                step = 15;
                                j = 0;
                                step = 16;
                                // QueueState is never assigned Empty in this method, so this
                                // condition holds only if the caller passed Empty in and no branch
                                // replaced it.
                                if (QueueState == CommandQueueListStateEnum.Empty)
                                {
                                    QueueState = CommandQueueListStateEnum.NoMoreCommands;
                                }
                                step = 17;
                                // A DownloadStartTime other than DateTime.MinValue means a
                                // download was under way, so the data received so far is checked
                                // for alarms.
                                if (DataNetDeviceInfo.DownloadStartTime != DateTime.MinValue)
                                {
                                    this.CheckDownloadedDataForAlarmEvent(this, new DataNetDeviceEventArgs(DataNetDeviceInfo));
                                }
                                step = 18;
                                break;
                            default:
                                j++;
                                break;
                        }
                    }
                    // Restarts the index for the second pass.
                    j = 0;
                }
                this.infunc = false;
            }
            catch (Exception Ex2)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    this.InfoMessageEvent(this, new InfoMessageEventArgs("GetNextCommandInfo EXCEPTION " + step.ToString() + ": " + Ex2.Message + "\r\n", false));
                }
                this.infunc = false;
            }
        }

        /// <summary>
        /// Shared removal path for a queue that stopped acknowledging or failed to send. It
        /// releases the heavy-duty selection and acknowledgement wait, resets the queue when it is
        /// the only one, deletes and removes it, and sets the caller's index to 0 so the scan
        /// restarts. The device is then marked Offline unless its state is None or Disconnected,
        /// and the offline event fires if it is not yet offline. Its icon is refreshed and
        /// downloaded data is checked for alarms when a download had started.
        /// </summary>
        private void FailedToSend(DataNetDevice DataNetDeviceInfo, ref DeviceCommandQueue CurrentDeviceCommandQueue, ref int DeviceCommandQueueIndex)
        {
            if (SettingsFile.BaseSettings.PrintDEBUGMessages)
            {
                this.InfoMessageEvent(this, new InfoMessageEventArgs(DataNetDeviceInfo.GetLogInfoStampStr() + " NO MORE ACKNOWLEDGE REPLIES...\r\n", false));
                this.InfoMessageEvent(this, new InfoMessageEventArgs(DataNetDeviceInfo.GetLogInfoStampStr() + " DataNetDeviceInfo.LastCommunicationTime\r\n", false));
            }
            if (this.DownloadedOrUpdatedDataNetDeviceInfo == DataNetDeviceInfo)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages && this.InfoMessageEvent != null)
                {
                    this.InfoMessageEvent(this, new InfoMessageEventArgs(DataNetDeviceInfo.GetLogInfoStampStr() + " DESELECTING (NOT RECEIVING ACK)\r\n", false));
                }
                this.DownloadedOrUpdatedDataNetDeviceInfo = null;
            }
            if (this.CommandQueueWaitForAck == CurrentDeviceCommandQueue)
            {
                this.CommandQueueWaitForAck = null;
            }
            if (this.DeviceCommandQueueList.Count == 1)
            {
                CurrentDeviceCommandQueue.Reset();
            }
            CurrentDeviceCommandQueue.DeleteQueue();
            this.DeviceCommandQueueList.Remove(CurrentDeviceCommandQueue);
            DeviceCommandQueueIndex = 0;
            // Devices in the None or Disconnected state keep that state instead of being switched
            // to Offline.
            if (DataNetDeviceInfo.DeviceState != DataNetBase.Devices.DeviceStateEnum.None && DataNetDeviceInfo.DeviceState != DataNetBase.Devices.DeviceStateEnum.Disconnected)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    this.InfoMessageEvent(this, new InfoMessageEventArgs("*** " + DataNetDeviceInfo.GetLogInfoStampStr() + " Changing State to OFFLINE ***\r\n", false));
                }
                DataNetDeviceInfo.DeviceState = DataNetBase.Devices.DeviceStateEnum.Offline;
            }
            if (!DataNetDeviceInfo.Offline)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    this.InfoMessageEvent(this, new InfoMessageEventArgs("WARNING: DEVICE " + DataNetDeviceInfo.GetLogInfoStampStr() + " ABOUT TO GO OFFLINE, LAST COMMUNICATION TIME: " + DataNetDeviceInfo.LastCommunicationTime.ToString(SettingsFile.BaseSettings.DateTimeFormat) + ".\r\n", false));
                }
                this.DeviceOfflineEvent(DataNetDeviceInfo, new DataNetDeviceEventArgs(DataNetDeviceInfo));
            }
            DataNetDeviceInfo.UpdateIconState();
            if (DataNetDeviceInfo.DownloadStartTime != DateTime.MinValue)
            {
                this.CheckDownloadedDataForAlarmEvent(this, new DataNetDeviceEventArgs(DataNetDeviceInfo));
            }
        }

        /// <summary>
        /// Handler signatures for the events this list raises to its owner; each passes the sender
        /// and event data through unchanged.
        /// </summary>
        internal delegate void QueueWasSentEventHandler(object sender, DataNetDeviceEventArgs e);

        internal delegate void UpdateQueueProgressEventHandler(object sender, DataNetDeviceEventArgs e);

        internal delegate void DeviceOfflineEventHandler(object sender, DataNetDeviceEventArgs e);

        internal delegate void NetworkLockChangedEventHandler(object sender, EventArgs e);

        internal delegate void InfoMessageEventHandler(object sender, InfoMessageEventArgs e);

        internal delegate void CheckDownloadedDataForAlarmEventHandler(object sender, DataNetDeviceEventArgs e);
    }
}
