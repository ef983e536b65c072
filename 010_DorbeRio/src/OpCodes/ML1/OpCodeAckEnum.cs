/*
 * ML1 reply codes stored as long; OpCodeNotFound is zero, the default value.
 */
namespace DorbeRio.OpCodes.ML1
{
    public enum OpCodeAckEnum : long
    {
        Status = 0x00e5a55a,
        DataPacket = 0x00e5046b,
        ErrorWrongData = 0x00eb9010,
        ErrorWrongCheckSum = 0x00eb9011,

        OpCodeNotFound = 0x0000,
    };
}
