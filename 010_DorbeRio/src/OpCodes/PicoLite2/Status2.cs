/*
 * Parses the second status reply: setup time, run time and a 4-byte time difference, in that
 * order. The run time and time difference are copied to the PicoLiteIIDevice, where
 * OnlineDataPacket adds the difference to each live timestamp. The request holds only the opcode.
 * Both opcode codes come from the PicoLite table, not the PicoLite2 one.
 */
using System;

namespace DorbeRio.OpCodes.PicoLite2
{
    using Devices;
    using DataNetBase.Sensors;
    using Definitions.EC8xx;


    [Serializable]
    public class Status2 : Setup
    {
        private static readonly byte[] sendOpCode = new byte[] { 0x1A };
        private static readonly byte[] receiveOpCode = new byte[] { 0x22 };


        public Status2(MicroXDevice deviceInfo)
            : base(deviceInfo)
        {
        }

        protected override void InitializeOpCodeSend()
        {
            OpCodeSend = DorbeRio.OpCodes.PicoLite.OpCodes.Send.Status2;
        }
        protected override void InitializeOpCodeAck()
        {
            OpCodeAck = DorbeRio.OpCodes.PicoLite.OpCodes.Ack.Status2;
        }

        public override bool ParseAck(ref byte[] data)
        {
            bool result = base.ParseAck(ref data);
            int Index =  deviceInfo.StartByte;
            // Nothing is parsed when the ack code does not match, and the device values keep their
            // previous contents.
            if (VerifyAck(ref Index))
            {
                parserSetupTime(ref Index);
                parseRunTime(ref Index);
                parseTimeDifference(ref Index);
            }
            return result;
        }

        protected override void PopulateReport()
        {
            OpCode.InitializeArray(ref OutReport);
            int Index = DorbeRio.OpCodes.PicoLite.OpCodes.StartByte;
            PopulateOpCodeSend(ref Index);
        }

        private void parseTimeDifference(ref int Index)
        {
            // Read in BitConverter order. Online timestamps parsed before this reply arrives are
            // corrected with the device's earlier value.
            this.TimeDifferenceSeconds = BitConverter.ToInt32(InReport, Index);
            deviceInfo.Log(String.Format("[Status2] TimeDifferenceInSeconds: {0} seconds [{1}, {2}, {3}, {4}]", TimeDifferenceSeconds, InReport[Index].ToString("X"), InReport[Index + 1].ToString("X"), InReport[Index + 2].ToString("X"), InReport[Index + 3].ToString("X")));
            deviceInfo.Log("parseTimeDifference = " + this.TimeDifferenceSeconds.ToString());
            
            (this.deviceInfo as PicoLiteIIDevice).TimeDifferenceInSeconds = this.TimeDifferenceSeconds;
        }

        private void parseRunTime(ref int Index)
        {
            this.RunTime.Parse(InReport, ref Index);
            deviceInfo.Log("RunTime = " + this.RunTime.ToString());
            (this.deviceInfo as PicoLiteIIDevice).RunTime = this.RunTime.ToDateTime();
        }

        private void parserSetupTime(ref int Index)
        {
            this.SetupTime.Parse(InReport, ref Index);
            deviceInfo.Log("SetupTime = " + this.SetupTime.ToString());
        }

    }
}
