/*
 * Builds the second-version sensor definition report, which sends floats instead of scaled
 * integers. The order is opcode, offset (StartValue), gain (StepValue), logger-side first and
 * second values and user-side displayed values. A unit byte, a 10-character name and a 3-character
 * custom unit name follow. CalculateGainOffset is called with true here, and Status2Ver2 reads the
 * name back using this class's MAX_SENSOR_NAME.
 */
using System;
using AuxiliaryLibrary.Tools;
using DorbeRio.Devices;
using DorbeRio.Definitions;
using DorbeRio.Definitions.EC8xx;
using DataNetBase.Defintions;
using DataNetBase.Devices;


namespace DorbeRio.OpCodes.EC8xx
{
    [Serializable()]
    public class SetDefinedSensorVer2 : SetDefinedSensor
    {
        /// <summary>
        /// Hides the base width of 6; only code that names this class, including its own
        /// PopulateName, gets 10.
        /// </summary>
        public const int MAX_SENSOR_NAME = 10;

        protected override bool ExtraInfoApplicable
        {
            get
            {
                // Unlike the base class, any protocol qualifies as long as the status reports a
                // user-defined sensor.
                return deviceInfo.OpCodes.Status.UserDefined;
            }
        }

        private SpareBytes spare1 = new SpareBytes(14, 21);

        #region Constructors
        public SetDefinedSensorVer2(MicroXDevice deviceInfo)
            : base(deviceInfo)
        {
        }
        #endregion
        #region Report functions

        protected override void PopulateReport()
        { 
            base.PopulateReport();
            int index = OpCodes.StartByte;
            ExternalSensorInfo.CalculateGainOffset(true);
            PopulateOpCodeSend(ref index);
            PopulateOffset(ref index);
            PopulateGain(ref index);            
            PopulateDefinedValues(ref index);
            PopulateDisplayedValues(ref index);
            PopulateUnit(ref index);
            PopulateName(ref index);
            PopulateCustomUnitName(ref index);
        }

        protected override void PopulateDefinedValues(ref int Index)
        {
            // Replaces the base class's two 16-bit integers with the logger-side displayed values
            // as floats.
            Transformation.ConvertSingleToBytes(ref OutReport, ref Index, ExternalSensorInfo.DisplayedLoggerFirstValue);
            Transformation.ConvertSingleToBytes(ref OutReport, ref Index, ExternalSensorInfo.DisplayedLoggerSecondValue);
        }

        protected virtual void PopulateOffset(ref int Index)
        {
            Transformation.ConvertSingleToBytes(ref OutReport, ref Index, ExternalSensorInfo.StartValue);
        }

        #endregion
        protected virtual void PopulateGain(ref int Index)
        {
            Transformation.ConvertSingleToBytes(ref OutReport, ref Index, ExternalSensorInfo.StepValue);
        }

        protected override void PopulateDisplayedValues(ref int Index)
        {
            Transformation.ConvertSingleToBytes(ref OutReport, ref Index, ExternalSensorInfo.DisplayedUserDefinedFirstValue);
            Transformation.ConvertSingleToBytes(ref OutReport, ref Index, ExternalSensorInfo.DisplayedUserDefinedSecondValue);
        }

        protected override void PopulateUnit(ref int Index)
        {            
            UnitType unit = SensorDefinitions.GetDefaultUnit(ExternalSensorInfo.SensorUnit);
            ExternalSensorUnitEnum type = ExternalSensorUnitEnum.Custom;
            if (unit != null)
                type = unit.Type;   //continue only if there is a direct sensor unit (1 sensor has int. temp so no such unit)
            // Uses the same packing as the base class: unit type in the high nibble, decimal
            // places in the low nibble, and Custom when no default unit matches.
            OutReport[Index++] = (byte)((((byte)type) << 4) | (ExternalSensorInfo.NumberOfDecimalPlaces));
        }

        protected override void PopulateName(ref int Index)
        {
            PopulateStringOut(ref Index, ExternalSensorInfo.SensorName, MAX_SENSOR_NAME);
        }

        protected override void PopulateCustomUnitName(ref int index)
        {
            // The custom unit text goes into a field of MAX_CUSTOM_UNIT_NAME (3) characters,
            // inherited from the base class.
            PopulateStringOut(ref index, ExternalSensorInfo.SensorUnit, MAX_CUSTOM_UNIT_NAME);
        }
    }
}
