/*
 * Maps a VID and PID pair to a Type for the caller.
 */
using System;

namespace DorbeRio
{
    public delegate Type GetDeviceTypeDelegate(uint VID, uint PID);
}
