/*
 * Void callback receiving a byte array named Report.
 */
namespace DorbeRio.OpCodes
{
    public delegate void SendDelegate(byte[] Report);
}
