/*
 * Reads or sets the device's save-default-calibration flag. The report holds the send opcode, then
 * the Method byte, then one flag byte only when Method is Set. SetSaveDefaultCalibrationMode must
 * therefore run before the report is built for the flag to be sent. The flag returned in the
 * acknowledgement lands in SaveDefaultCalibrationMode, which is kept apart from the outgoing
 * value.
 */
using System;
using DorbeRio.Devices;
using DataNetBase.Sensors;
using DorbeRio.OpCodes.ReturnOpCodeEvent;

namespace DorbeRio.OpCodes.EC8xx
{
    [Serializable()]
    public class DefaultCalibration : GetCalibrationVer2, ISubscribableOpCode, DorbeRio.OpCodes.Generic.IDefaultCalibration
    {
        /// <summary>
        /// Holds the last value reported by the device; OutgoingSaveDefaultCalibrationMode below
        /// holds the value to send.
        /// </summary>
        public bool SaveDefaultCalibrationMode { get; set; }
        public bool OutgoingSaveDefaultCalibrationMode { get; set; }

        public event OnOperationCompletedDelegate OnOpCodeReturnEvent;

        public DefaultCalibration(MicroXDevice deviceInfo)
            : base(deviceInfo)
        {
        }

        #region Send functions

        protected override void InitializeOpCodeSend()
        {
            OpCodeSend = OpCodes.Send.DefaultCalibration;
        }
        
        #endregion

        #region Ack functions
        protected override void InitializeOpCodeAck()
        {
            OpCodeAck = OpCodes.Ack.DefaultCalibration;
        }

        public void SetSaveDefaultCalibrationMode(bool enabled)
        {
            Method = DefaultCalibrationMethodEnum.Set;
            OutgoingSaveDefaultCalibrationMode = enabled;
        }

        /// <summary>
        /// The flag is read only when VerifyAck accepts the header, but the base result is returned
        /// either way. A failed check therefore leaves the previous flag in place.
        /// </summary>
        public override bool ParseAck(ref byte[] data)
        {
            bool ret = base.ParseAck(ref data);
            int Index = OpCodes.StartByte;
            if (VerifyAck(ref Index))
            {
                PopulateIncomingSaveDefaultCalibrationMode(ref Index);
            }
            return ret;
        }

        public void PopulateIncomingSaveDefaultCalibrationMode(ref int Index)
        {
            // Only a byte of exactly 1 counts as enabled; 0, 2 or 0xFF all read as false.
            SaveDefaultCalibrationMode = InReport[Index++] == 1;
        }
        #endregion

        #region Report functions

        protected override void PopulateReport()
        {
            base.PopulateReport();
            int Index = OpCodes.StartByte;
            PopulateOpCodeSend(ref Index);
            PopulateMethod(ref Index);
            PopulateOutgoingSaveDefaultCalibrationMode(ref Index);
        }

        public void PopulateOutgoingSaveDefaultCalibrationMode(ref int Index)
        {
            if (Method == DefaultCalibrationMethodEnum.Set)
                OutReport[Index++] = Convert.ToByte(OutgoingSaveDefaultCalibrationMode);
        }
        private void PopulateMethod(ref int Index)
        {
            OutReport[Index++] = (byte)Method;
        }
        #endregion

       
    }
}
