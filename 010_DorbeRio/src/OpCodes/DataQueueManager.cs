/*
 * Builds one report at a time from byte chunks, and once it holds ReportSize bytes queues it with
 * its opcode as a DataOpCodePair; callers dequeue finished reports from the queue itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DorbeRio.OpCodes
{
    public class DataQueueManager<T> : Queue<DataOpCodePair<T>>
    {
        private int ReportSize = 0;
        private List<Byte> PendingData = new List<Byte>();
        private T OpCode;
        public Boolean IsPending { get { return PendingData.Count > 0 && PendingData.Count != ReportSize; } }

        /// <summary>
        /// Any report still incomplete when this is called is discarded first. Example: 4 bytes
        /// with size 10 stay pending; an Append of 8 bytes keeps 6, reaching 10, and queues the
        /// report.
        /// </summary>
        public void AddPendingCommand(T OpCode, byte[] data, int ReportSize)
        {
            if (IsPending) Initialize();
            this.OpCode = OpCode;
            PendingData.AddRange(data);
            this.ReportSize = ReportSize;
            if (PendingData.Count > 0 && !IsPending) ShelvePendingCommand();
        }
        private void Initialize()
        {
            OpCode = default(T);
            PendingData.Clear();
            ReportSize = 0;
        }
        public void Append(byte[] data)
        {
            if (IsPending)
            {
                // Bytes past ReportSize are dropped, so the report is queued once its count
                // reaches ReportSize.
                PendingData.AddRange(data.Take(ReportSize - PendingData.Count));
                if (!IsPending) ShelvePendingCommand();
            }
            else
                throw new Exception("There is no outstanding data array");
        }
        /// <summary>
        /// ToArray copies the bytes, so clearing the buffer afterwards leaves the queued pair
        /// intact.
        /// </summary>
        private void ShelvePendingCommand()
        {
            this.Enqueue(new DataOpCodePair<T>(OpCode, PendingData.ToArray()));
            PendingData.Clear();
            ReportSize = 0;
        }
    }
}
