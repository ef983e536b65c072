using DorbeRio.Devices;
using DorbeRio.Settings;
using System;

namespace DorbeRio.OpCodes.ML1
{
    /// <summary>
    /// This op code is received from Micro-Lab when an error in the command was detected by the device.
    /// </summary>
    public class WrongData : OpCode
    {
        /// <summary>Size of the incoming report.</summary>
        public override int InReportSize { get { return OpCodes.PacketSizeAck.ErrorWrongData; } }

        /// <summary>Op code event triggered when this op code in detected in an incoming report.</summary>
        private event ErrorOpCodeDelegate WrongDataOpCodeEvent;
        
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="deviceInfo">The device's general information.</param>
        public WrongData(MicroXDevice deviceInfo) : base(deviceInfo, ProtocolTypeEnum.ML1)
        {
        }

        /// <summary>
        /// Not supported.
        /// </summary>
        protected override void InitializeOpCodeSend()
        {
        }

        /// <summary>
        /// Initializes the ack op code.
        /// </summary>
        protected override void InitializeOpCodeAck()
        {
            // The ack pattern is stored in OpCodeSend, so the shared send and verify code works
            // for this reply.
            OpCodeSend = OpCodes.Ack.ErrorWrongData;
        }

        /// <summary>
        /// Parses an incoming report.
        /// </summary>
        /// <param name="data">Report.</param>
        /// <returns>True if parsing was successful; otherwise, false.</returns>
        public override bool ParseAck(ref byte[] data)
        {
            bool ret = base.ParseAck(ref data);
            int Index = StartByte;

            // The event fires only when the ack bytes verify at the start byte, but the base parse
            // result is returned either way.
            if (VerifyAck(ref Index))
            {
                WrongDataOpCodeEvent?.Invoke();
            }

            return ret;
        }

        /// <summary>
        /// Populates the op code's report.
        /// </summary>
        protected override void PopulateReport()
        {
            // The report holds just the ack op code, with no checksum signed.
            base.PopulateReport();
            int Index = StartByte;

            PopulateOpCodeSend(ref Index);
        }
    }
}
