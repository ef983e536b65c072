/*
 * Builds fixed-size byte reports for a device protocol, sends them through a delegate, and paces
 * commands with a queue and retrying timers that wait for acknowledgements. OpCode holds an
 * outgoing and an incoming report buffer sized by protocol family. Its helpers write opcode bytes,
 * ASCII fields and an additive checksum at a running index, while subclasses supply the opcode
 * bytes and the report layout. OpCodeList queues GenericOpCodeEnum values, and a background worker
 * hands them to the device one at a time, each only after the previous one is acknowledged or
 * fails. An OpCodeRequestTimer reruns a send method at a fixed interval until it is cancelled, its
 * retries run out or the device goes offline, then runs the acknowledged or failed handler chain
 * through MethodDelegateStruct.
 */
namespace DorbeRio.OpCodes
{
    using System;
    using System.Linq;
    using System.Collections.Generic;
    using System.Linq.Expressions;
    using System.Text;
    using Devices;
    using DataNetBase.Devices;
    using DorbeRio.Settings;

    /// <summary>
    /// Base for one command. The constructor sizes both buffers from ReportSize and then calls the
    /// two abstract initializers, so subclass overrides of those run before the subclass
    /// constructor body has set any of its own fields.
    /// </summary>
    [Serializable()]
    public abstract class OpCode
    {
        /// <summary>
        /// Both opcode arrays are this long. The buffer-copy initializers throw if given more bytes
        /// and keep the old trailing bytes if given fewer.
        /// </summary>
        protected static readonly int OpCodeSize = 4;
        protected readonly ProtocolTypeEnum ProtocolType = ProtocolTypeEnum.None;
        /// <summary>
        /// PopulateStringIn removes every occurrence of this character before trimming.
        /// </summary>
        protected static string WhiteSpaceTrash = "\0";
        protected MicroXDevice deviceInfo;
        private byte _Length;
        private byte[] _OpCode = new byte[OpCodeSize];
        private byte[] _OpCodeAck = new byte[OpCodeSize];
        /// <summary>
        /// Only a value above zero is enforced by SignCheckSum; the default -1 disables the
        /// location check.
        /// </summary>
        private int _CheckSumByteLocation = -1;
        protected byte[] InReport;
        protected byte[] OutReport;
        public SendDelegate Send;

        public OpCode(MicroXDevice deviceInfo, ProtocolTypeEnum ProtocolType)
        {
            this.deviceInfo = deviceInfo;
            this.ProtocolType = ProtocolType;
            // ProtocolType must already be assigned on the line above, because the report sizes
            // are read from it here.
            this.InReport = new byte[InReportSize];
            this.OutReport = new byte[OutReportSize];
            InitializeOpCodeSend();
            InitializeOpCodeAck();
        }

        protected int CheckSumByteLocation { get => _CheckSumByteLocation; set => _CheckSumByteLocation = value; }
        /// <summary>The first byte of a report after any report id, as the device's protocol sets it.</summary>
        protected int StartByte { get { return deviceInfo.StartByte; } }
        protected byte[] OpCodeSend { get => _OpCode; set => _OpCode = value; }
        protected byte[] OpCodeAck { get => _OpCodeAck; set => _OpCodeAck = value; }

        protected byte Length { get => _Length; set => _Length = value; }
        /// <summary>
        /// Report size depends only on the protocol family. None gives 0, which leaves both report
        /// buffers empty; the HID protocols use the 65-byte EC8xx report.
        /// </summary>
        public virtual int ReportSize
        {
            get
            {
                switch (ProtocolType)
                {
                    // ML1 has its own report size; every other non-None family, including unlisted
                    // ones, falls to the EC8xx size.
                    case ProtocolTypeEnum.ML1:
                        return ML1.OpCodes.ReportSize;
                    case ProtocolTypeEnum.ML2:
                    case ProtocolTypeEnum.ECG8:
                    case ProtocolTypeEnum.ML4:
                    case ProtocolTypeEnum.ML5:
                    case ProtocolTypeEnum.ML4DFU:
                        return EC8xx.OpCodes.ReportSize;
                    case ProtocolTypeEnum.None:
                        return 0;
                    default:
                        return EC8xx.OpCodes.ReportSize;
                }
            }
        }

        public virtual int OutReportSize { get { return ReportSize; } }
        public virtual int InReportSize { get { return ReportSize; } }
        protected abstract void InitializeOpCodeSend();
        protected abstract void InitializeOpCodeAck();
        /// <summary>
        /// Only swaps the device reference. The opcode byte arrays are not rebuilt; call
        /// ReinitializeOpCodes when they depend on the device.
        /// </summary>
        public virtual void Initialize(MicroXDevice deviceInfo)
        {
            this.deviceInfo = deviceInfo;
        }

        public void ReinitializeOpCodes()
        {
            InitializeOpCodeSend();
            InitializeOpCodeAck();
        }

        /// <summary>
        /// Borrows the send path from an already wired opcode, and throws if that one has no Send
        /// delegate yet.
        /// </summary>
        public void Initialize(OpCode opCode)
        {
            if (opCode.Send == null) throw new Exception("Source opcode class not initialized");
            this.Send = opCode.Send;
        }

        protected virtual void PopulateReport()
        {
            // Replaces OutReport with a new zeroed array instead of clearing it in place, so an
            // array obtained earlier from GetReport keeps its old contents.
            OutReport = Enumerable.Repeat((byte)0, OutReportSize).ToArray();
        }
        protected virtual void PopulateReport(Generic.Setup ReceivedStatus)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Compares OpCodeAck byte by byte against InReport starting at Index, advancing Index as
        /// it goes. With Index 1 and all four bytes matching, Index ends at 5 and the result is
        /// true. On a mismatch it returns false with Index one past the failing byte.
        /// </summary>
        protected virtual bool VerifyAck(ref int Index)
        {
            foreach (byte OpcodeByte in OpCodeAck)
                if (!(OpcodeByte == InReport[Index++])) return false;
            return true;
        }

        public virtual bool ParseAck(ref byte[] data)
        {
            // Zeroes InReport, then copies data over its start, so a shorter data array leaves the
            // tail at zero and a longer one makes the copy throw. The base version always reports
            // success.
            InitializeArray(ref InReport);
            Buffer.BlockCopy(data, 0, InReport, 0, data.Length);
            return true;
        }

        public static void InitializeArray(ref byte[] Report)
        {
            // Allocates a new zero-filled array of the same length and rebinds the caller's
            // reference to it.
            Report = Enumerable.Repeat((byte)0, Report.Length).ToArray();
        }

        protected virtual void SignCheckSum(int Index)
        {
            // The sum covers every byte currently in OutReport, including whatever sits at Index,
            // so bytes written after this call are not included.
            if (CheckSumByteLocation > 0 && Index != CheckSumByteLocation) throw new Exception("Checksum compilation error. Checksum byte location mismatch.");
            OutReport[Index++] = CalculateCheckSum(OutReport);
        }

        /// <summary>
        /// Copies from offset 0 of the opcode array; bytes past the end of OpCodeBuffer keep their
        /// previous values.
        /// </summary>
        protected void InitializeOpCodeSend(byte[] OpCodeBuffer)
        {
            Buffer.BlockCopy((Array)OpCodeBuffer, 0, (Array)this.OpCodeSend, 0, OpCodeBuffer.Length);
        }
        protected void InitializeOpCodeAck(byte[] OpCodeBuffer)
        {
            Buffer.BlockCopy((Array)OpCodeBuffer, 0, (Array)this.OpCodeAck, 0, OpCodeBuffer.Length);
        }
        /// <summary>
        /// Writes all four send bytes starting at Index and leaves Index four positions further on.
        /// </summary>
        protected void PopulateOpCodeSend(ref int Index)
        {
            try
            {
                foreach (byte b4 in this.OpCodeSend)
                    OutReport[Index++] = b4;

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Writes the acknowledgement opcode into the outgoing report, advancing Index by four.
        /// </summary>
        protected void PopulateOpCodeAck(ref int Index)
        {
            foreach (byte B in OpCodeAck)
                OutReport[Index++] = B;
        }
        /// <summary>
        /// Fills a fixed field of Length bytes starting at Index. Characters past the field are
        /// dropped, and non-ASCII characters become '?' under ASCIIEncoding. For example, Index 10,
        /// Length 5 and "AB" give LastOfStr 14: bytes 10 and 11 get the text, 12 to 14 get zeros,
        /// and Index ends at 15.
        /// </summary>
        protected void PopulateStringOut(ref int Index, string Str, int Length)
        {
            int LastOfStr = (Index + Length) - 1;
            ASCIIEncoding AsciEncObj = new ASCIIEncoding();
            byte[] S = AsciEncObj.GetBytes(Str);
            foreach (byte b4 in S)
            {
                if (Index < LastOfStr + 1)
                    OutReport[Index++] = b4;
            }
            if (Index > (LastOfStr + 1)) throw new Exception($"Comment exceeds {Length} chars");
            // x and Index advance together, so this pads exactly from the end of the text through
            // LastOfStr.
            for (int x = Index; x <= LastOfStr; x++)
                OutReport[Index++] = 0;

        }
        /// <summary>
        /// A negative Length reads to the end of InReport. Index always advances by the full field
        /// width, not by the trimmed string length. For example, Index 4 and Length 8 read bytes 4
        /// to 11 and leave Index at 12.
        /// </summary>
        protected void PopulateStringIn(ref int Index, int Length, ref string Str)
        {
            if (Length < 0)
                Length = (InReport.Length - Index);
            byte[] Buf = new byte[Length];
            Buffer.BlockCopy(InReport, Index, Buf, 0, Length);

            // Null characters are removed anywhere in the field, not only at the end, and
            // surrounding whitespace is then trimmed.
            Str = Encoding.ASCII.GetString(Buf).Replace(WhiteSpaceTrash, "").Trim();
            if (Str.Length > Length)
                Str = Str.Substring(0, Length);

            Index = Index + Length;
        }
        /// <summary>
        /// Send must have been assigned, either by Initialize(OpCode) or by OpCodeList wiring;
        /// invoking a null delegate throws NullReferenceException.
        /// </summary>
        public void Run()
        {
            PopulateReport();
            Send(this.GetReport());
        }
        /// <summary>
        /// Sends a fixed four-byte sequence directly, without touching OutReport or the checksum.
        /// </summary>
        public void WakeUp()
        {
            Send(new byte[] { 0xEB, 0x92, 0x56, 0xD3 });
        }
        /// <summary>
        /// Returns the live buffer, not a copy, so later PopulateReport calls do not change an
        /// array already handed out, but writes made through the returned array do change
        /// OutReport.
        /// </summary>
        public byte[] GetReport()
        {
            return this.OutReport;
        }
        /// <summary>
        /// Copies exactly ReportSize bytes, so Report must hold at least that many.
        /// </summary>
        public void SetReport(byte[] Report)
        {
            Array.Copy(Report, this.InReport, this.ReportSize);
        }
        /// <summary>
        /// Adds all bytes and keeps the low eight bits. For example, 0xF0 plus 0x20 is 0x110, which
        /// gives 0x10. A 64-bit sum cannot overflow for any report of these sizes.
        /// </summary>
        protected byte CalculateCheckSum(byte[] Report)
        {
            UInt64 wSum = 0;
            for (int i = 0; i < Report.Length; i++)
            {
                wSum += Report[i];
            }

            return (byte)(wSum % 256);
        }
    }
    /// <summary>
    /// Holds the command set for one device and owns the queue that serializes commands on
    /// acknowledgement, plus the list of running request timers.
    /// </summary>
    [Serializable()]
    public abstract class OpCodeList : DataNetBase.OpCodes.GenericOpCodeList, IDisposable
    {
        /// <summary>
        /// Hides the base Version; CheckVersionIntegrity restores it to 1.0 when it is null.
        /// </summary>
        protected new Version Version = new Version("1.1");
        public string Name { get; set; }
        protected MicroXDevice deviceInfo;

        protected string _UID;

        public string UID
        {
            get { return _UID; }
            set { _UID = value; }
        }

        /// <summary>
        /// The Initialize methods here touch only Setup, Status, Run, Stop, Download, SetSN and
        /// DataPacket, and those must be non-null when they are called.
        /// </summary>
        public Generic.Setup Setup;
        public Generic.Setup Status;
        public Generic.Setup Status2;
        public Generic.Run Run;
        public Generic.Stop Stop;
        public Generic.Download Download;
        public Generic.Download DownloadTimeStamp;
        public Generic.SetSN SetSN;
        public Generic.TimerRun TimerRun;
        public Generic.Calibration SetCalibration;
        public Generic.Calibration GetCalibration;
        public Generic.DataPacket DataPacket;
        public Generic.DataPacket TimeStampPacket;
        public Generic.DataPacket OnlineDataPacket;
        public Generic.DataPacket OnlineTimeStamp;
        public Generic.Firmware FirmwareUpload;
        public Generic.Firmware FirmwareSegmentUploaded;
        public Generic.FirmwareUploadDone FirmwareUploadDone;

        public Generic.SetDefinedSensor SetDefinedSensor;
        public OpCode SetMemorySize;
        public OpCode Reset;
        public Generic.DebugMode SetDebugMode;
        public Generic.DebugMode GetDebugMode;
        public Generic.Calibration DefaultCalibration;
        public Generic.Boomerang GetBoomerang;
        public Generic.Boomerang SetBoomerang;
        public Generic.Test Test;

        /// <summary>
        /// Marks a timestamnp of the current data stream
        /// </summary>
        public Generic.MarkTimeStamp MarkTimeStamp;
        public Generic.SetDFU SetDFU;
        
        public Generic.EraseEprom EraseEprom;
        public OpCode MicroAirCommands;
        public OpCode SnapshotDataPacket;
        public abstract bool AutosetupSupported { get; }

        /// <summary>
        /// These are created in Initialize(SendDelegate, ...). InvokeOpCode locks OpCodeQueue, so
        /// calling it before that Initialize throws because the lock target is null.
        /// </summary>
        [NonSerialized]
        public Queue<GenericOpCodeEnum> OpCodeQueue;
        [NonSerialized]
        protected System.ComponentModel.BackgroundWorker OpCodeQueueProcessor;
        [NonSerialized]
        protected OpCodeRequestTimerList OpCodeRequestTimers;
        [NonSerialized]
        protected object AnalyzeLock;


        /// <summary>
        /// Construction failures from UpdateID are shown in a message box and not rethrown, so the
        /// object can exist without an ID.
        /// </summary>
        public OpCodeList(MicroXDevice deviceInfo, ProtocolTypeEnum ProtocolType)
        {
            try
            {
                this.deviceInfo = deviceInfo;
                UpdateID();

            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Rebinds the listed opcodes to the device; Status2 and the other fields keep their
        /// previous device.
        /// </summary>
        public void Initialize(MicroXDevice deviceInfo)
        {
            this.deviceInfo = deviceInfo;

            UpdateID();

            Setup.Initialize(deviceInfo); ;
            Status.Initialize(deviceInfo);
            Run.Initialize(deviceInfo);
            Stop.Initialize(deviceInfo);
            Download.Initialize(deviceInfo);
            SetSN.Initialize(deviceInfo);

            DataPacket.Initialize(deviceInfo);
        }

        /// <summary>
        /// The device must be set first, because the second Initialize reads deviceInfo.UID and
        /// logs through deviceInfo.
        /// </summary>
        public virtual void Initialize(MicroXDevice deviceInfo, SendDelegate Method, AddSensorReadingDelegate AddSensorReading, AddTimeStampDelegate AddTimeStamp)
        {
            Initialize(deviceInfo);
            Initialize(Method, AddSensorReading, AddTimeStamp);
        }

        /// <summary>
        /// Lets the queue worker send the next command without waiting for an acknowledgement.
        /// </summary>
        public void ResetAckReceived()
        {
            AckReceivedProceedWithQueue = true;
        }

        public virtual void Initialize(SendDelegate Method, AddSensorReadingDelegate AddSensorReading, AddTimeStampDelegate AddTimeStamp)
        {
            try
            {
                // The queue is created before the worker starts, because the worker's first check
                // reads its Count.
                OpCodeQueue = new Queue<GenericOpCodeEnum>();
                OpCodeRequestTimers = new OpCodeRequestTimerList();
                AnalyzeLock = new object();
                UID = deviceInfo.UID;
                AckReceivedProceedWithQueue = true;
                OpCodeQueueProcessor = new System.ComponentModel.BackgroundWorker();
                OpCodeQueueProcessor.DoWork += new System.ComponentModel.DoWorkEventHandler(OpCodeQueueProcessor_DoWork);
                OpCodeQueueProcessor.WorkerSupportsCancellation = true;
                OpCodeQueueProcessor.RunWorkerAsync();
                if (OpCodeQueueProcessor.IsBusy)
                    deviceInfo.Log("OpCodeQueueProcessor is running");

                PreWakeUpCommand = GenericOpCodeEnum.None;
                // Only these seven opcodes get the send delegate here; any other opcode needs Send
                // set elsewhere before its Run is called.
                Setup.Send = Method;
                Status.Send = Method;
                Run.Send = Method;
                Stop.Send = Method;
                Download.Send = Method;
                SetSN.Send = Method;

                DataPacket.Send = Method;
                UpdateID();
            }
            catch (Exception Ex)
            {
                deviceInfo.Log(Ex.Message);
            }
        }

        /// <summary>
        /// Called on construction and on each Initialize, so the ID follows the current device's
        /// firmware version and type name.
        /// </summary>
        public void UpdateID()
        {
            this.ID = new DataNetBase.Production.SetupFileID(deviceInfo.FullFirmwareVersion, deviceInfo.DeviceTypeName);
        }

        protected bool Disposed { get; set; }
        /// <summary>
        /// Loops until the device is offline or disposed, polling every 5 ms while nothing is
        /// ready. When a command is ready, it dequeues exactly one, records its wake-up state,
        /// hands it to the device, then clears the acknowledgement flag. The next command waits for
        /// OnOpCodeAcknowledged or ResetAckReceived. Exceptions are logged and the loop continues.
        /// </summary>
        private void OpCodeQueueProcessor_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            deviceInfo.Log("Starting OpCode Queue Processor");
            while (!deviceInfo.Offline && !Disposed)
            {
                try
                {
                    if (OpCodeQueueProcessor.CancellationPending) return;
                    if (!QueueIsBusy) System.Threading.Thread.Sleep(5); //Delay this many milis if the queue is empty
                    else
                    {
                        // OnOpCodeAcknowledged takes the same lock. An acknowledgement that
                        // arrives during InvokeOpCodeAux therefore waits and sets the flag after
                        // the clear below, instead of being overwritten by it.
                        lock (InvokeOpCodeLock)
                        {
                            GenericOpCodeEnum DeQueuedOpCode;
                            lock (OpCodeQueue) DeQueuedOpCode = OpCodeQueue.Dequeue();
                            if (DeQueuedOpCode != GenericOpCodeEnum.DownloadNext)
                            {
                                deviceInfo.Log("Proceeding with next opcode in queue(" + OpCodeQueue.Count.ToString() + "): " + DeQueuedOpCode.ToString());
                                Devices.MicroXDevice.WriteToLogFile("Proceeding with next opcode in queue(" + OpCodeQueue.Count.ToString() + "): " + DeQueuedOpCode.ToString());
                            }
                            ProcessOpCode(DeQueuedOpCode);
                            // The device's firmware acknowledgement flag is cleared before the
                            // upload command is handed over.
                            if (DeQueuedOpCode == GenericOpCodeEnum.FirmwareUpload) deviceInfo.FirmwareUploadAckReceived = false;
                            if (deviceInfo.InvokeOpCodeAux(DeQueuedOpCode) == APIResult.Error)
                                if (Settings.SettingsFile.BaseSettings.PrintDEBUGMessages)
                                    System.Windows.Forms.MessageBox.Show(Settings.SettingsFile.BaseSettings.GetString("MSG1315"));
                            AckReceivedProceedWithQueue = false;

                        }
                    }
                }
                catch (Exception Ex)
                {
                    deviceInfo.Log(Ex.Message);
                }
            }
        }
        protected virtual bool AckReceivedProceedWithQueue { get; set; }
        /// <summary>
        /// True when at least one command is waiting and the previous one has been acknowledged or
        /// has failed.
        /// </summary>
        public bool QueueIsBusy
        {
            get
            {
                return this.OpCodeQueue.Count > 0 && AckReceivedProceedWithQueue;
            }
        }
        /// <summary>
        /// Case changes involving a Wake-Up
        /// </summary>
        /// <param name="opcode"></param>
        private void ProcessOpCode(GenericOpCodeEnum opcode)
        {
            // Any command other than WakeUp is remembered as the one to repeat after a wake-up.
            // The first WakeUp sets JustWokeUp. A second WakeUp while it is still set shuts the
            // device down. JustWokeUp is cleared only when a non-WakeUp request is acknowledged,
            // so the sequence WakeUp, WakeUp shuts down, but WakeUp, an acknowledged Setup, WakeUp
            // does not.
            if (opcode != GenericOpCodeEnum.WakeUp)
            {
                /*If Wake-Up needed, treat consecutive WakeUps as individual commands*/
                PreWakeUpCommand = opcode;
            }
            /*Checks for consecutive calls to WakeUp*/
            else if (!JustWokeUp) { JustWokeUp = true; } else deviceInfo.ShutDownDevice();

        }
        /// <summary>
        /// GenericOpCodeEnum attached to this OpCodeList if Wake-up is needed
        /// </summary>
        public GenericOpCodeEnum PreWakeUpCommand { get; protected set; }
        /// <summary>
        /// Indicates whether a Wake-Up command has been executed
        /// </summary>
        public bool JustWokeUp { get; protected set; }

        /// <summary>
        /// Only enqueues the command; the worker sends it later. A Download already waiting is not
        /// queued twice, but any other command may repeat. The result is Success in both cases.
        /// </summary>
        public APIResult InvokeOpCode(GenericOpCodeEnum genericOpCode)
        {

            if (genericOpCode != GenericOpCodeEnum.DownloadNext) deviceInfo.Log(">> Adding command [" + genericOpCode.ToString() + "] to queue...");
            lock (OpCodeQueue)
            {
                if (genericOpCode == GenericOpCodeEnum.Download && OpCodeQueue.Contains(genericOpCode))
                    return APIResult.Success;
                else
                {
                    OpCodeQueue.Enqueue(genericOpCode);
                    return APIResult.Success;
                }
            }
        }

        /// <summary>
        /// Shared by the queue worker and the acknowledgement handler, so setting and clearing the
        /// flag cannot interleave.
        /// </summary>
        protected object InvokeOpCodeLock = new object();
        /// <summary>
        /// Appended to both the acknowledged and the failed chains, so the queue moves on whether a
        /// request succeeds or gives up.
        /// </summary>
        public APIResult OnOpCodeAcknowledged(OpCodeInvokerArgs args)
        {
            lock (InvokeOpCodeLock) { AckReceivedProceedWithQueue = true; }
            return APIResult.Success;
        }
        /// <summary>
        /// Appended to the acknowledged chain of every non-WakeUp request, ending the wake-up
        /// sequence tracked by ProcessOpCode.
        /// </summary>
        public APIResult InitializeJustWokeUp(OpCodeInvokerArgs args)
        {
            JustWokeUp = false;
            return APIResult.Success;
        }
        public APIResult InvokeOpCode(GenericOpCodeEnum GenericOpCode, Delegate Method, Delegate OnAcknowledged)
        {
            return InvokeOpCode(GenericOpCode, Method, OnAcknowledged, null);
        }

        public APIResult InvokeOpCode(GenericOpCodeEnum GenericOpCode, Delegate Method, Delegate OnAcknowledged, Delegate[] OnFailed)
        {
            return InvokeOpCode(GenericOpCode, Method, new Delegate[] { OnAcknowledged }, OnFailed, true);
        }
        /// <summary>
        /// Uses the device's default retry count.
        /// </summary>
        public APIResult InvokeOpCode(GenericOpCodeEnum GenericOpCode, Delegate Method, Delegate[] OnAcknowledged, Delegate[] OnFailed, bool SingleAcknowledgeMethod)
        {
            return InvokeOpCode(GenericOpCode, Method, OnAcknowledged, OnFailed, deviceInfo.DefaultOpCodeRetries);
        }
        /// <summary>
        /// The acknowledged chain runs the caller's handlers first, then OnOpCodeAcknowledged, then
        /// InitializeJustWokeUp unless the command is WakeUp. The failed chain runs the caller's
        /// handlers, then OnOpCodeAcknowledged. Only one timer runs per opcode: a repeat request
        /// starts none, and instead runs the caller's acknowledgement handlers at once, or nothing
        /// for FirmwareUpload.
        /// </summary>
        public APIResult InvokeOpCode(GenericOpCodeEnum GenericOpCode, Delegate Method, Delegate[] OnAcknowledged, Delegate[] OnFailed, int Retries)
        {
            try
            {
                List<Delegate> ModOnAcknowledged = new List<Delegate>();
                if (OnAcknowledged != null) ModOnAcknowledged.AddRange(OnAcknowledged);
                ModOnAcknowledged.Add(new Devices.APICommandDelegate(OnOpCodeAcknowledged));

                if (GenericOpCode != GenericOpCodeEnum.WakeUp)
                    ModOnAcknowledged.Add(new Devices.APICommandDelegate(InitializeJustWokeUp));

                List<Delegate> ModOnFailed = new List<Delegate>();
                if (OnFailed != null) ModOnFailed.AddRange(OnFailed);
                ModOnFailed.Add(new Devices.APICommandDelegate(OnOpCodeAcknowledged));

                if (!OpCodeRequestTimers.Contains(GenericOpCode))
                {
                    OpCodeRequestTimer NewTimer = new OpCodeRequestTimer(deviceInfo, GenericOpCode, Method, ModOnAcknowledged.ToArray(),
                        ModOnFailed.ToArray(), Retries);
                    OpCodeRequestTimers.Add(NewTimer);
                    NewTimer.Start();
                }
                else
                {
                    if (GenericOpCode != GenericOpCodeEnum.FirmwareUpload) OpCodeRequestTimer.RunAcknowledge(deviceInfo, OnAcknowledged);
                }

                return APIResult.Success;
            }
            catch (Exception Ex)
            {
                deviceInfo.Log(Ex.Message);
                return APIResult.Error;
            }
        }
        public APIResult InvokeOpCode(GenericOpCodeEnum GenericOpCode, Delegate Method)
        {
            return this.InvokeOpCode(GenericOpCode, Method, null);
        }
        /// <summary>
        /// Closes every timer for the opcode. Closing cancels its worker, and a cancelled worker
        /// runs the acknowledged chain on completion, so ending a request early counts as
        /// acknowledged.
        /// </summary>
        public bool EndInvokeOpCode(GenericOpCodeEnum GenericOpCode)
        {
            if (OpCodeRequestTimers.Contains(GenericOpCode))
            {
                OpCodeRequestTimers[GenericOpCode].Close();
                return true;
            }
            else
            {
                return false;
            }
        }

        public void RemoveOpCodeRequestTimer(GenericOpCodeEnum GenericOpCode)
        {
            OpCodeRequestTimers.Remove(GenericOpCode);
        }
        public abstract AnalysisResultEnum Analyze(byte[] data, out ErrorCodeEnum errorCode);
        protected abstract System.Enum ParseAckOpCode(byte[] data);
        /// <summary>
        /// Restores a null Version to 1.0; a Version that is already set is left as it is.
        /// </summary>
        protected virtual void CheckVersionIntegrity()
        {
            if (Version == null)
                Version = new Version("1.0");
        }
        /// <summary>
        /// Both the cancel request and Disposed end the worker loop; the loop sees them on its next
        /// pass.
        /// </summary>
        public void Dispose()
        {
            OpCodeQueueProcessor.CancelAsync();
            OpCodeQueueProcessor.Dispose();
            Disposed = true;
        }
        protected abstract void SortOutIncomingDataStream(byte[] data);
    }
    /// <summary>
    /// Repeats one send method until the request is cancelled, its retries run out or the device
    /// goes offline. It then removes itself from the device's timer list and runs the failed or
    /// acknowledged chain.
    /// </summary>
    public class OpCodeRequestTimer
    {
        const int OpCodeRequestTimerSubInterval = 40;// milisecunds
        const int TotalSubIntervals = 120; // Repetitions (retries)
        readonly RemoveOpCodeRequestTimerDelegate RemoveOpCodeRequestTimer;
        readonly MicroXDevice OpCodeRequestDeviceInfo;

        readonly MethodDelegateStruct Method, OnAcknowledged, OnFailed;
        /// <summary>
        /// The product of the two constants above, 120 × 40 = 4800 ms.
        /// </summary>
        public static int TotalRetryTime { get { return 120 * 40; } }
        System.ComponentModel.BackgroundWorker OpCodeWorker = new System.ComponentModel.BackgroundWorker();
        object TimerLock = new object();
        /// <summary>
        /// Zero retries means no limit. With Retries 3, attempts run while RetryIndex is 0, 1 and
        /// 2, which makes three sends.
        /// </summary>
        bool RetriesLeft { get { return (Retries == 0) || (this.RetryIndex < Retries); } }
        bool Retry { get { return RetriesLeft && !OpCodeRequestDeviceInfo.Offline && !OpCodeWorker.CancellationPending; } }
        int RetryIndex { get; set; }
        int Retries { get; set; }
        public readonly GenericOpCodeEnum OpCode;

        bool _Started;
        /// <summary>
        /// Once true, the setter ignores any later value, so Stop leaves Started set and Start
        /// cannot run the worker a second time.
        /// </summary>
        public bool Started { get { return _Started; } private set { if (_Started) return; _Started = value; } }
        public OpCodeRequestTimer(MicroXDevice deviceInfo, GenericOpCodeEnum OpCode, Delegate MethodHandler, Delegate[] OnAcknowledged, Delegate[] OnFailed, int Retries)
        {
            this.RetryIndex = 0;
            this.OpCodeRequestDeviceInfo = deviceInfo;
            // Removal goes through the device's own opcode list, so the timer must belong to
            // deviceInfo.OpCodes for completion to clear it.
            this.RemoveOpCodeRequestTimer = new RemoveOpCodeRequestTimerDelegate(deviceInfo.OpCodes.RemoveOpCodeRequestTimer);
            this.OpCode = OpCode;
            this.Method = new MethodDelegateStruct(deviceInfo, new Delegate[] { MethodHandler });
            this.OnAcknowledged = new MethodDelegateStruct(deviceInfo, OnAcknowledged);
            this.OnFailed = new MethodDelegateStruct(deviceInfo, OnFailed);
            this.Retries = Retries;

            OpCodeWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.OpCodeWorker_DoWork);
            OpCodeWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.OpCodeWorker_RunWorkerCompleted);
            OpCodeWorker.WorkerSupportsCancellation = true;
        }
        public void Start()
        {
            lock (TimerLock)
                if (!Started)
                {
                    OpCodeWorker.RunWorkerAsync();
                    Started = true;
                }
        }

        public void Stop()
        {
            lock (TimerLock)
                if (Started)
                {
                    OpCodeWorker.CancelAsync();
                    Started = false;
                }
        }

        public void RunPostOps()
        {
            if (OnAcknowledged.MethodHandlers != null)
            {
                try
                {
                    OnAcknowledged.Run();
                }
                catch (Exception Ex)
                {
                    MicroXDevice.WriteToLog("ERROR RunPostOps - " + Ex.Message);
                }
            }
        }
        /// <summary>
        /// Each attempt sends once, then waits in 40 ms slices and checks for cancellation between
        /// slices. The pre-increment gives 9 slices (360 ms) for MicroLiteIDevice and 119 slices
        /// (4760 ms) for other devices.
        /// </summary>
        void OpCodeWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            while (Retry)
            {
                try
                {
                    if (OpCodeRequestDeviceInfo.Offline)
                        Stop();
                    else Method.Run();
                    int SubIntervalsDone = 0;
                    if (OpCodeRequestDeviceInfo is MicroLiteIDevice)
                        while (!OpCodeWorker.CancellationPending && (++SubIntervalsDone < 10)) System.Threading.Thread.Sleep(OpCodeRequestTimerSubInterval);
                    else
                        while (!OpCodeWorker.CancellationPending && (++SubIntervalsDone < TotalSubIntervals)) System.Threading.Thread.Sleep(OpCodeRequestTimerSubInterval);
                    RetryIndex++;
                }
                catch (Exception Ex)
                {
                    // Outside offline cases, an exception cancels the worker, so the loop ends on
                    // its next Retry check.
                    if (!OpCodeRequestDeviceInfo.Offline)
                    {
                        Stop();
                        if (Method.MethodHandlers != null)
                            MicroXDevice.WriteToLog("ERROR OpCodeWorker_DoWork - " + Ex.Message);
                    }
                }
            }
            e.Cancel = OpCodeWorker.CancellationPending;
        }

        /// <summary>
        /// The timer is removed first, so a new request for the same opcode can start from inside
        /// the handlers. It fails only when it was not cancelled and no retry is possible;
        /// otherwise the acknowledged chain runs.
        /// </summary>
        void OpCodeWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            RemoveOpCodeRequestTimer(this.OpCode);

            if (!e.Cancelled && !Retry)
            {
                // The failed handlers receive the opcode through OpCodeInvokerArgs.
                OnFailed.Parameters = new object[] { this.OpCode };
                OnFailed.Run();
            }

            else RunPostOps();
        }

        public void Close()
        {
            Stop();
        }
        /// <summary>
        /// Runs acknowledgement handlers without a timer. A null handler array is skipped, and
        /// handler errors are logged, not thrown.
        /// </summary>
        public static void RunAcknowledge(MicroXDevice deviceInfo, Delegate[] OnAcknowledged)
        {
            MethodDelegateStruct OnAcknowledgedStruct = new MethodDelegateStruct(deviceInfo, OnAcknowledged);
            if (OnAcknowledgedStruct.MethodHandlers != null)
            {
                try
                {
                    OnAcknowledgedStruct.Run();
                }
                catch (Exception Ex)
                {
                    MicroXDevice.WriteToLog("ERROR RunAcknowledge - " + Ex.Message);
                }
            }
        }
    }

    /// <summary>
    /// Runs each handler in order with an OpCodeInvokerArgs built from false and Parameters. It
    /// stops early if the device goes offline. A handler that throws, or returns an APIResult other
    /// than Success, is logged, and the rest still run.
    /// </summary>
    public class MethodDelegateStruct
    {
        readonly MicroXDevice deviceInfo;
        public Delegate[] MethodHandlers;
        public object[] Parameters;
        public MethodDelegateStruct(MicroXDevice deviceInfo, Delegate[] MethodHandlers)
        {
            this.deviceInfo = deviceInfo;
            this.MethodHandlers = MethodHandlers;
            Parameters = null;
        }
        public void Run()
        {
            foreach (var Method in MethodHandlers)
            {
                if (deviceInfo.Offline) return;
                try
                {
                    if (Method != null)
                    {
                        // DynamicInvoke needs each handler to take exactly one argument compatible
                        // with OpCodeInvokerArgs; a mismatch throws and ends up in the log.
                        var result = Method.DynamicInvoke(new object[] { new OpCodeInvokerArgs(false, Parameters) });
                        if (result is APIResult)
                            if ((APIResult)result != APIResult.Success)
                                throw new Exception("Method returned Error");
                    }
                }
                catch (Exception Ex) { deviceInfo.Log("ERROR!!! : Method [" + Method.Method.Name + "]" + Ex.Message); }
            }
        }
    }
    /// <summary>
    /// The opcode indexer returns a new filtered list, so adding to or removing from the result
    /// does not change this list.
    /// </summary>
    public class OpCodeRequestTimerList : List<OpCodeRequestTimer>
    {
        public OpCodeRequestTimerList this[GenericOpCodeEnum GenericOpCode]
        {
            get
            {
                OpCodeRequestTimerList ReturnList = new OpCodeRequestTimerList();
                ReturnList.AddRange(this.Cast<OpCodeRequestTimer>().Where<OpCodeRequestTimer>(OpCodeRequestTimerInst => OpCodeRequestTimerInst.OpCode == GenericOpCode).ToArray());
                return ReturnList;
            }
        }
        public bool Contains(GenericOpCodeEnum GenericOpCode)
        {
            return this[GenericOpCode].Count > 0;
        }

        public void Close()
        {
            foreach (OpCodeRequestTimer T in this) T.Close();
        }
        /// <summary>
        /// Iterates over the filtered copy, so removing items from this list does not break the
        /// enumeration.
        /// </summary>
        public void Remove(GenericOpCodeEnum GenericOpCode)
        {
            foreach (OpCodeRequestTimer T in this[GenericOpCode])
            {
                try
                {
                    Remove(T);
                }
                catch (Exception Ex)
                {
                    Console.Write(Ex.Message);
                }
            }
        }
    }

    public class SensorData
    {
        /// <summary>
        /// The fraction is read as an int, so fractions 5 and 50 both give 0.5, and a fractional
        /// part with leading zeros such as .05 cannot be expressed.
        /// </summary>
        int Integer { get { return RefInteger; } }
        int Fraction { get { if (RefFraction < 0) return 0; else return RefFraction; } }

        /// <summary>
        /// The fraction digits are scaled down by tens until the value is below 1. For
        /// example, integer 3 with fraction 25 gives 0.25, so the result is 3.25. A negative
        /// fraction counts as 0.
        /// </summary>
        public float RealValue { get { float result = Fraction; while (result >= 1) result /= 10; return Integer + result; } }

        DataNetBase.Sensors.SensorTypeEnum _SensorType;
        ushort _SensorValue;
        /// <summary>
        /// Only these two fields feed RealValue; SensorValue and CustomRealValue are stored
        /// separately.
        /// </summary>
        public int RefInteger, RefFraction;
        public float CustomRealValue;

        public DataNetBase.Sensors.SensorTypeEnum SensorType
        {
            get { return _SensorType; }
            set { _SensorType = value; }
        }

        public ushort SensorValue
        {
            get { return _SensorValue; }
            set { _SensorValue = value; }
        }

        
    }
}
