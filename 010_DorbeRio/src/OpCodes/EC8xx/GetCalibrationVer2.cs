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
            this.OpCodeSend = DorbeRio.OpCodes.OpCodes.Send.GetCalibration;
        }

        protected override void InitializeOpCodeAck()
        {
            this.OpCodeAck = DorbeRio.OpCodes.OpCodes.Ack.Calibration;
        }

        #region Populate and Parse
        protected override void PopulateReport()
        {
            base.PopulateReport();

            int Index = DorbeRio.OpCodes.OpCodes.StartByte;
            PopulateOpCodeSend(ref Index);
        }

        protected override void PopulateGainOffset(ref int Index)
        {
            PopulateGainOffsetAux(ref Index, ref Temperature);
            PopulateGainOffsetAux(ref Index, ref External);
            PopulateGainOffsetAux(ref Index, ref Humidity);
        }

        protected override void PopulateGainOffsetAux(ref int Index, ref float value)
        {
            value = BitConverter.ToSingle(InReport, Index);
            Index += 4;
        }
        
        #endregion
    }
}
