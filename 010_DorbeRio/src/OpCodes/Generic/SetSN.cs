/*
 * Abstract OpCode holding a serial number string, which is null until set; acknowledgments are not
 * handled here.
 */
using System;
using DorbeRio;
using DorbeRio.Settings;
using DorbeRio.Devices;

namespace DorbeRio.OpCodes.Generic
{
    [Serializable]
    public abstract class SetSN : OpCode
    {
        public SetSN(MicroXDevice deviceInfo, ProtocolTypeEnum ProtocolType)
            : base(deviceInfo, ProtocolType)
        {
        }

        protected string _SerialNumber;

        public string SerialNumber
        {
            get
            {
                return this._SerialNumber;
            }
            set
            {
                this._SerialNumber = value;
            }
        }

        public override bool ParseAck(ref byte[] data)
        {
            // The base parse still runs, then an exception is always thrown, so this op code
            // yields no acknowledgment result; VerifyAck below throws NotSupportedException as
            // well.
            bool res = base.ParseAck(ref data);
            throw new System.Exception("Cannot parse acknowledgment packet.");
        }

        protected override bool VerifyAck(ref int Index)
        {
            throw new NotSupportedException();
        }
    }
}
