/*
 * Builds the outgoing calibration report for EC8xx devices. After the base report setup, it writes
 * the send opcode at OpCodes.StartByte, then gain and offset values in a fixed order. Subclasses
 * decide the byte encoding of each value by implementing the abstract PopulateGainOffsetAux.
 */
using System;
using AuxiliaryLibrary.Tools;
using DorbeRio.Devices;
using DataNetBase.Sensors;
using DataNetBase.Defintions;
using DataNetBase.Devices;

namespace DorbeRio.OpCodes.EC8xx
{
    [Serializable()]
    public abstract class Calibration : DorbeRio.OpCodes.Generic.Calibration
    {
        public Calibration(MicroXDevice deviceInfo)
            : base(deviceInfo, deviceInfo.Protocol)
        {
        }

        #region Report functions

        protected override void PopulateReport()
        {
            base.PopulateReport();
            int index = OpCodes.StartByte;
            PopulateOpCodeSend(ref index);
            PopulateGainOffset(ref index);
        }

        /// <summary>
        /// The pairs go out in the order internal temperature, internal humidity, external sensor.
        /// That order is the report layout, so reordering these calls moves the fields the device
        /// reads.
        /// </summary>
        protected override void PopulateGainOffset(ref int Index)
        {            
            PopulateGainAux(ref Index, ref _InternalTemperatureGain);
            PopulateOffsetAux(ref Index, ref _InternalTemperatureOffset);

            PopulateGainAux(ref Index, ref _InternalHumidityGain);
            PopulateOffsetAux(ref Index, ref _InternalHumidityOffset);
            
            PopulateGainAux(ref Index, ref _ExternalSensorGain);
            PopulateOffsetAux(ref Index, ref _ExternalSensorOffset);
        }

        /// <summary>
        /// Writes the A, B and C terms in that order through the abstract per-value writer, and
        /// each call advances Index.
        /// </summary>
        protected void PopulateGainOffsetAux(ref int Index, CalibrationCoefficient coefficients)
        {
            PopulateGainOffsetAux(ref Index, ref coefficients.A);
            PopulateGainOffsetAux(ref Index, ref coefficients.B);
            PopulateGainOffsetAux(ref Index, ref coefficients.C);
        }

        protected abstract void PopulateGainOffsetAux(ref int Index, ref float Gain);
        #endregion
    }
}
