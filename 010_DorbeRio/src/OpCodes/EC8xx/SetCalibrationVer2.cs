/*
 * Writes version-2 calibration to EC8xx loggers. After the SetCalibration opcode, the gain/offset
 * section holds three floats in the same order GetCalibrationVer2 reads them. No acknowledgment
 * opcode is assigned, and ParseAck always throws once the base parsing has run.
 */
using System;

using DorbeRio.Communication;
using DorbeRio.OpCodes.Generic;
using DorbeRio.Devices;

namespace DorbeRio.OpCodes.EC8xx
{
    [Serializable()]
    public class SetCalibrationVer2 : SetCalibration
    {
       
        /// <summary>
        /// Constructor. use this to define new status which is sent to the logger
        /// </summary>
        public SetCalibrationVer2(MicroXDevice deviceInfo)
            : base(deviceInfo)
        {
        }

        protected override void InitializeOpCodeSend()
        {
            this.OpCodeSend = DorbeRio.OpCodes.EC8xx.OpCodes.Send.SetCalibration;
        }

        protected override void InitializeOpCodeAck()
        {
             
        }

        public override bool ParseAck(ref byte[] data)
        {
            base.ParseAck(ref data);

            throw new Exception("Cannot parse acknowledgment packet.");
        }
        protected override bool VerifyAck(ref int Index)
        {
            throw new NotSupportedException();
        }



        /// <summary>
        /// The order Temperature, External, Humidity must stay in line with
        /// GetCalibrationVer2.PopulateGainOffset; otherwise the values are read back into the wrong
        /// channels.
        /// </summary>
        protected override void PopulateGainOffset(ref int Index)
        {
            PopulateGainOffsetAux(ref Index, Temperature);
            PopulateGainOffsetAux(ref Index, External);
            PopulateGainOffsetAux(ref Index, Humidity);
        }

        protected override void PopulateGainOffsetAux(ref int Index, ref float value)
        {
            // Index is passed by ref so the helper can move it past the bytes it writes for each
            // float.
            AuxiliaryLibrary.Tools.Transformation.ConvertSingleToBytes(ref OutReport, ref Index, value);
        }
    }
}
