/*
 * Pairs an opcode of any type with its data bytes and a pending flag, and checks the data's
 * trailing checksum byte.
 */
using System;
using DataNetBase.Devices;

namespace DorbeRio.OpCodes
{
    public class DataOpCodePair<T>
    {
        public bool Pending { get { return _Pending; } private set { _Pending = value; } }
        public T OpCode { get; set; }
        public byte[] data { get; set; }

        private bool _Pending = true;

        /// <summary>
        /// This form always marks the pair as not pending.
        /// </summary>
        public DataOpCodePair(T OpCode, byte[] data)
        {
            this.OpCode = OpCode;
            this.data = data;
            this.Pending = false;
        }
        public DataOpCodePair(T OpCode, byte[] data, bool Pending)
        {
            this.OpCode = OpCode;
            this.data = data;
            this.Pending = Pending;
        }

        /// <summary>
        /// The checksum is the low byte of the sum of every byte but the last, so {0x10, 0x20,
        /// 0x30} passes because 0x10 + 0x20 = 0x30; an empty or null array throws.
        /// </summary>
        public Boolean ValidCRC()
        {
            int Crc = 0;
            for (int i = 0; i < data.Length - 1; i++)
            {
                Crc += data[i];
            }
            return Crc % 256 == data[data.Length - 1];
        }
    }
}
