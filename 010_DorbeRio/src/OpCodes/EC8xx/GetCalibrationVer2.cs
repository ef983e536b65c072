/*
 * Reads the version-2 calibration reply from EC8xx loggers. The request carries only the
 * GetCalibration opcode, and the reply's gain/offset section is decoded as three consecutive
 * 4-byte floats.
 */
using System;

using DorbeRio.Communication;
using DorbeRio.OpCodes.Generic;
using DataNetBase.Defintions;
using DorbeRio.Devices;

namespace DorbeRio.OpCodes.EC8xx
{
    [Serializable()]
    public class GetCalibrationVer2 : GetCalibration
    {
      
        public GetCalibrationVer2(MicroXDevice deviceInfo)
            : base (deviceInfo)
        {

        }

        protected override void InitializeOpCodeSend()
        {
            this.OpCodeSend = DorbeRio.OpCodes.EC8xx.OpCodes.Send.GetCalibration;
        }

        protected override void InitializeOpCodeAck()
        {
            this.OpCodeAck = DorbeRio.OpCodes.EC8xx.OpCodes.Ack.Calibration;
        }

        #region Populate and Parse
        protected override void PopulateReport()
        {
            base.PopulateReport();

            int Index = DorbeRio.OpCodes.EC8xx.OpCodes.StartByte;
            PopulateOpCodeSend(ref Index);
        }

        /// <summary>
        /// The order is Temperature, External, Humidity, the same order in which SetCalibrationVer2
        /// writes them, and Index advances 12 bytes in all.
        /// </summary>
        protected override void PopulateGainOffset(ref int Index)
        {
            PopulateGainOffsetAux(ref Index, Temperature);
            PopulateGainOffsetAux(ref Index, External);
            PopulateGainOffsetAux(ref Index, Humidity);
        }

        protected override void PopulateGainOffsetAux(ref int Index, ref float value)
        {
            // BitConverter uses the host's byte order, so on a little-endian host the bytes 00 00
            // 80 3F read as 1.0.
            value = BitConverter.ToSingle(InReport, Index);
            Index += 4;
        }
        
        #endregion
    }
}
