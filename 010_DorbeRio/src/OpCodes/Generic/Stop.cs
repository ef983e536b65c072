using System;
using DorbeRio;
using DorbeRio.Settings;
using DorbeRio.Devices;

namespace DorbeRio.OpCodes.Generic
{
    /// <summary>
    /// Base for the stop command. It adds no members beyond OpCode.
    /// </summary>
    [Serializable]
    public abstract class Stop : OpCode
    {
        public Stop(MicroXDevice deviceInfo, ProtocolTypeEnum ProtocolType)
            : base(deviceInfo, ProtocolType)
        {
        }
    }
}
