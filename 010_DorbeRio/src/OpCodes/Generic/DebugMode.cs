/*
 * Abstract OpCode holding an on or off debug state. Toggle does not flip its own value: it sets
 * State to the opposite of the state held by the device's GetDebugMode op code.
 */
using System;
using DorbeRio.Devices;
using DorbeRio.Settings;

namespace DorbeRio.OpCodes.Generic
{
    [Serializable]
    public abstract class DebugMode : OpCode
    {
        public StateEnum State
        {
            get;
            set;
        }

        public DebugMode(MicroXDevice deviceInfo, ProtocolTypeEnum protocolTypeEnum)
            : base(deviceInfo, protocolTypeEnum)
        {
        }

        public void Toggle()
        {
            this.State = (this.deviceInfo.OpCodes.GetDebugMode.State == StateEnum.On) ?
                StateEnum.Off : StateEnum.On;
        }

        public enum StateEnum { Off, On };
    }
}
