/*
 * Abstract OpCode with no members of its own beyond a constructor that forwards to OpCode.
 */
using System;
using DorbeRio.Devices;
using DorbeRio.Settings;

namespace DorbeRio.OpCodes.Generic
{
    [Serializable]
    public abstract class SetDFU : OpCode
    {
        public SetDFU(MicroXDevice deviceInfo, ProtocolTypeEnum ProtocolType)
            : base(deviceInfo, ProtocolType)
        {
        }
    }
}
