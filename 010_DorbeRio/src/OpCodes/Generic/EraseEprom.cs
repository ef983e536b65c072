/*
 * Abstract OpCode that only forwards the device and protocol type to the OpCode constructor;
 * subclasses supply everything else.
 */
using System;
using DorbeRio.Devices;
using DorbeRio.Settings;

namespace DorbeRio.OpCodes.Generic
{
    [Serializable]
    public abstract class EraseEprom : OpCode
    {
        public EraseEprom(MicroXDevice deviceInfo, ProtocolTypeEnum ProtocolType)
            : base(deviceInfo, ProtocolType)
        {
        }
    }
}
