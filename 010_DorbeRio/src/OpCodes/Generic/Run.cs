/*
 * Abstract OpCode that adds nothing of its own; its constructor hands the device and protocol type
 * to OpCode.
 */
using System;
using DorbeRio;
using DorbeRio.Settings;
using DorbeRio.Devices;

namespace DorbeRio.OpCodes.Generic
{
    [Serializable]
    public abstract class Run : OpCode
    {
        public Run(MicroXDevice deviceInfo, ProtocolTypeEnum ProtocolType)
            : base(deviceInfo, ProtocolType)
        {
        }
    }
}
