/*
 * Sends the chosen memory size to an EC8xx device as a report holding the send opcode followed by
 * the size. No reply is parsed: ParseAck and VerifyAck both throw. MemorySize must be set before
 * the report is built, since PopulateReport reads it directly.
 */
using System;
using System.Text;
using DorbeRio.Devices;
using DataNetBase.Defintions;
using DorbeRio.Settings;

namespace DorbeRio.OpCodes.EC8xx
{
    [Serializable()]
    public class SetMemorySize : OpCode
    {
        #region Properties

        private MemorySizeEnum _MemorySize;
        /// <summary>
        /// True only when MemorySize is MemorySizeEnum.EC8xx; every other value, NotSupported
        /// included, gives false.
        /// </summary>
        public bool MemorySizeBit
        {
            get
            {
                return MemorySize == MemorySizeEnum.EC8xx;
            }
        }

        public MemorySizeEnum MemorySize
        {
            get { return _MemorySize; }
            set 
            {                 
                _MemorySize = value; 
            }
        }
        #endregion

        public SetMemorySize(MicroXDevice deviceInfo)
            : base(deviceInfo, deviceInfo.Protocol)
        {
        }


        #region Send functions

        protected override void InitializeOpCodeSend()
        {
            OpCodeSend = OpCodes.Send.SetMemorySize;
        }
        #endregion

        #region Ack functions

        protected override void InitializeOpCodeAck()
        {

        }

        public override bool ParseAck(ref byte[] data)
        {
            throw new Exception("Cannot parse acknowledgment packet.");
        }
        protected override bool VerifyAck(ref int Index)
        {
            throw new NotSupportedException();
        }

        #endregion

        #region Report functions

        protected override void PopulateReport()
        {
            base.PopulateReport();
            int Index = OpCodes.StartByte;            
            PopulateOpCodeSend(ref Index);
            PopulateMemorySize(ref Index);
        }

        private void PopulateMemorySize(ref int Index)
        {
            if (MemorySize == MemorySizeEnum.NotSupported)
                Console.Write(MemorySize);
            // The enum value is cast to ushort and written as two bytes in the platform's byte
            // order, which puts the low byte first on little-endian machines.
            byte[] bytes = BitConverter.GetBytes((ushort)MemorySize);
            Array.Copy(bytes, 0, OutReport, Index, bytes.Length);
            Index += bytes.Length;

        }
        #endregion

    }
}
