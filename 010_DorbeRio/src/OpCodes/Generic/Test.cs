/*
 * Abstract OpCode exposing a Passed flag that anyone may read but only subclasses may set; it
 * stays false until they do.
 */
using System;
using DorbeRio.Settings;
using DorbeRio.Devices;

namespace DorbeRio.OpCodes.Generic
{
    [Serializable]
    public abstract class Test : OpCode
    {
        public bool Passed
        {
            get;
            protected set;
        }

        public Test(MicroXDevice deviceInfo, ProtocolTypeEnum protocolType) : base(deviceInfo, protocolType)
        {

        }
    }
}
