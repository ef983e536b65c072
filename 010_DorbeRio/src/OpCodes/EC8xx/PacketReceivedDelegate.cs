/*
 * Void callback receiving a string address and the raw byte data.
 */
using System;

namespace DorbeRio.OpCodes.EC8xx
{
    public delegate void PacketReceivedDelegate(String Address, byte[] data);
}
