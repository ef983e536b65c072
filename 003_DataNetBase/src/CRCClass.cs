using System;
using System.Linq;

namespace DataNetBase
{
    class CRCClass
    {
        /// <summary>
        /// 0xA001 is the bit-reversed form of the CRC-16 polynomial 0x8005, so the table is built
        /// LSB-first.
        /// </summary>
        private const ushort POLYNOMIAL_CRC16 = 0xA001;
        static ushort[] CRC16Table = new ushort[256];
        static bool CRC16TableIsInitialized = false;

        //Builds the table used by the CRC Generator
        private static void CRC16TableInitialize()
        {

            ushort wCRC, wTableValue;
            // Each table entry holds the CRC of one byte value i, processed bit by bit from the
            // low bit, starting from zero.
            for (int i = 0; i < 256; i++)
            {
                wCRC = 0;
                wTableValue = (ushort)i;
                for (int j = 0; j < 8; j++)
                {
                    if (((wCRC ^ wTableValue) & 0x0001) > 0)
                        wCRC = Convert.ToUInt16((wCRC >> 1) ^ POLYNOMIAL_CRC16);
                    else
                        wCRC = Convert.ToUInt16(wCRC >> 1);
                    wTableValue = Convert.ToUInt16(wTableValue >> 1);
                }
                CRC16Table[i] = wCRC;
            }
            CRC16TableIsInitialized = true;
        }

        //General function to calculate the CRC16 by adding a byte to CRC
        internal static ushort CRC16AddByte(ushort CRCBefore, byte ByteToAdd)
        {
            // The table is filled lazily on first use, without a lock, so concurrent first calls
            // may each build it.
            if (!CRC16TableIsInitialized)
                CRC16TableInitialize();

            // Only the low byte of the running CRC combined with the input byte selects the table
            // entry.
            ushort ch8 = Convert.ToUInt16(CRCBefore ^ (0xFF & ByteToAdd));
            CRCBefore = Convert.ToUInt16((CRCBefore >> 8) ^ CRC16Table[ch8 & 0xFF]);
            return CRCBefore;
        }

        //General function to calculate the CRC16 from message length
        internal static ushort CalculateCRC16(byte[] Message, int Length)
        {
            return CalculateCRC16(Message, 0, Length);
        }

        //General function to calculate the CRC16 from message start index and durantion
        internal static ushort CalculateCRC16(byte[] Message, int StartIndex, int Length)
        {

            // The CRC starts at 0 rather than 0xFFFF, and an empty range also yields 0.
            ushort CRC = 0;
            // A range past the end of the array returns 0 instead of throwing, which cannot be
            // told apart from a real CRC of 0.
            if (StartIndex + Length > Message.Length) // If we don't have enough bytes to process
                return 0;
            for (int i = StartIndex; i < StartIndex + Length; i++)
                CRC = CRC16AddByte(CRC, Message[i]);
            return CRC;
        }

        //General function to check the integrity of a message with the CRC16
        internal static bool CRC16TestPass(byte[] Message)
        {
            // A valid message needs at least one data byte plus the two CRC bytes.
            if (Message.Length < 3) //We need at least one byte and a two-byte CRC
                return false;
            ushort CRC = CalculateCRC16(Message, Message.Length - 2);

            // The stored CRC is read high byte first: bytes 0x12, 0x34 at the end mean 0x1234.
            return (CRC == Message[Message.Length - 2] * 256 + Message[Message.Length - 1]);
        }
    }
}
