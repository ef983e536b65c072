using DorbeRio.Devices;
using DorbeRio.Settings;
using System;

namespace DorbeRio.OpCodes.ML1
{
    /// <summary>
    /// The host can request the meters to switch to test mode. In this mode the analog input voltage is disregarded and the meters generate different combinations of Logic 1 and 0 at the I1-I4 inputs. 
    /// </summary>
    internal class SwitchToTestMode : OpCode
    {
        /// <summary>Size of the outgoing report.</summary>
        public override int OutReportSize { get { return OpCodes.PacketSizeSend.TestMode; } }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="deviceInfo">The device's general information.</param>
        public SwitchToTestMode(MicroXDevice deviceInfo) : base(deviceInfo, ProtocolTypeEnum.ML1)
        {
        }

        /// <summary>
        /// Initializes send op code.
        /// </summary>
        protected override void InitializeOpCodeSend()
        {
            // This command is send-only; the device sends no ack that this class can parse.
            OpCodeSend = OpCodes.Send.SwitchToTestMode;
        }

        /// <summary>
        /// Not implemented.
        /// </summary>
        protected override void InitializeOpCodeAck()
        {
        }

        /// <summary>
        /// Not supported.
        /// </summary>
        /// <param name="data">Report.</param>
        /// <returns></returns>
        /// <exception cref="Exception">Not supported.</exception>
        public override bool ParseAck(ref byte[] data)
        {
            // The base parse runs first, so any side effects it has still happen before the
            // exception.
            bool ret = base.ParseAck(ref data);

            throw new Exception("Cannot parse acknowledgment packet.");
        }

        /// <summary>
        /// Not supported.
        /// </summary>
        /// <param name="Index">Index of the ack op code.</param>
        /// <returns>True if verification was successful; otherwise, false.</returns>
        /// <exception cref="NotSupportedException">Not supported.</exception>
        protected override bool VerifyAck(ref int Index)
        {
            // There is no ack pattern to check for this command.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Populates the op code's report.
        /// </summary>
        protected override void PopulateReport()
        {
            // The checksum is signed over the bytes up to Index, so it has to come after the op
            // code is written.
            base.PopulateReport();
            int Index = StartByte;

            PopulateOpCodeSend(ref Index);
            
            SignCheckSum(Index);
        }
    }
}
