/*
 * Abstract OpCode carrying a Successful flag, false until set, with post events and reset left to
 * subclasses.
 */
using System;
using DorbeRio.OpCodes.Generic;
using DorbeRio.Devices;
using DorbeRio.Settings;

namespace DorbeRio.OpCodes.Generic
{
    [Serializable]
    public abstract class FirmwareUploadDone : OpCode
    {
        public abstract void RunPostEvents();
        public abstract void Reset();
        private bool _Successful = false;

        public FirmwareUploadDone(MicroXDevice deviceInfo, ProtocolTypeEnum ProtocolType)
            : base(deviceInfo, ProtocolType)
        {
        }

        public bool Successful { get { return this._Successful; } set { this._Successful = value; } }
    }
}
