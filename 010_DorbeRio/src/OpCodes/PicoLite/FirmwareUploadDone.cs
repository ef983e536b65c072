/*
 * Sends the firmware-upload-done command with a Start or Finish state byte and logs the state
 * sent.
 */
using System;
using DorbeRio.Devices;
using DorbeRio.Settings;

namespace DorbeRio.OpCodes.PicoLite
{
    [Serializable]
    public class FirmwareUploadDone : EC8xx.FirmwareUploadDone
    {
        public enum StateEnum : byte
        {
            Start = 0x01,
            Finish = 0x02,
        }
        public StateEnum State { get; set; }

        public FirmwareUploadDone(MicroXDevice deviceInfo)
            : base(deviceInfo)
        {
        }

        protected override void PopulateReport()
        {
            base.PopulateReport();
            int Index = OpCodes.StartByte;
            PopulateOpCodeSend(ref Index);
            PopulateState(ref Index);
        }

        protected void PopulateState(ref int Index)
        {
            // The left element is evaluated first, so State is written to two consecutive bytes
            // and Index advances by two.
            OutReport[Index++] = OutReport[Index++] = (byte)State;
            deviceInfo.Log("FirmwareUploadDone state: " + State.ToString());
        }
    }
}
