/*
 * Abstract OpCode for firmware transfer. Its progress, version, address and completion properties
 * all read from the FirmwarePacket in FWPacket, which this class never assigns, so a subclass must
 * set it before they are used. Verification, post events and reset are left to subclasses.
 */
using System;
using DorbeRio.Devices;
using DorbeRio.Settings;

namespace DorbeRio.OpCodes.Generic
{
    [Serializable]
    public abstract class Firmware : OpCode
    {
        protected FirmwarePacket FWPacket;
        
        /// <summary>
        /// A 32-byte buffer, sized by DataLength.
        /// </summary>
        public byte[] data = new byte[DataLength];
        public const byte DataLength = 32;
        
        public abstract bool VerifyContents(Firmware FWPacket);
        public abstract bool VerifyContents(string Address, byte[] Report);
        public abstract bool VerifyAddress(byte[] Report);
        public abstract bool VerifyData(byte[] Report);
        public abstract void RunPostEvents();
        public abstract void Reset();

        /// <summary>
        /// Address bytes 0x1A and 0x40 give "0x1A40".
        /// </summary>
        public virtual string AddressString { get { return "0x" + BitConverter.ToString(this.FWPacket.Address).Replace("-", ""); } }

        public int ProgressPercent { get { return this.FWPacket.ProgressPercent; } }

        public float FirmwareVersion { get { return this.FWPacket.FirmwareVersion; } }

        public bool FinishedUploading { get { return this.FWPacket.FinishedUploading; } }
        
        public bool Initialized { get { return this.FWPacket.FirmwareWrapperInitialized; } }

        public Firmware(MicroXDevice deviceInfo, ProtocolTypeEnum ProtocolType)
            : base(deviceInfo, ProtocolType)
        {
        }

        public void ShiftIndex()
        {
            this.FWPacket.ShiftIndex();
        }

        /// <summary>
        /// Throws NotSupportedException unless a subclass overrides it; the ack variant below
        /// behaves the same way.
        /// </summary>
        public virtual byte[] CreateFictivePacket()
        {
            throw new NotSupportedException();
        }

        public virtual byte[] CreateFictiveAckPacket()
        {
            throw new NotSupportedException();
        }
    }
}
