/*
 * Firmware step results; EndOfFile is zero, so it is the default value.
 */
namespace DorbeRio.OpCodes.Generic
{
    public enum FirmwareStatus { EndOfFile, NextPacketAvailable, Error };
}
