/*
 * Sends a user-defined external sensor definition to an EC8xx device; no acknowledgement is
 * parsed. After CalculateGainOffset(false), PopulateReport fixes the layout: opcode, scaled start
 * value and scaled step value, then two 16-bit defined values. After them come start and step
 * again as floats, two displayed floats, a unit byte and the sensor name. Subclasses override
 * single writers to change field encodings.
 */
using System;
using AuxiliaryLibrary.Tools;
using DorbeRio.Devices;
using DorbeRio.Definitions;
using DataNetBase.Defintions;
using DataNetBase.Devices;
using DorbeRio.Definitions.EC8xx;
using DorbeRio.Settings;

namespace DorbeRio.OpCodes.EC8xx
{
    [Serializable()]
    public class SetDefinedSensor : DorbeRio.OpCodes.Generic.SetDefinedSensor
    {
        /// <summary>
        /// These are the name and custom-unit field widths. SetDefinedSensorVer2 redeclares the
        /// name width as 10, and Status2Ver2 reads with these widths.
        /// </summary>
        public const int MAX_SENSOR_NAME = 6;
        public const int MAX_CUSTOM_UNIT_NAME = 3;

        protected virtual bool ExtraInfoApplicable
        {
            get
            {
                // True only for the MicroLiteIIExt protocol when the status opcode reports a
                // user-defined sensor.
                return deviceInfo.Protocol == ProtocolTypeEnum.MicroLiteIIExt && deviceInfo.OpCodes.Status.UserDefined == true;
            }
       }

        private SpareBytes spare1 = new SpareBytes(14, 21);

        public SetDefinedSensor(MicroXDevice deviceInfo)
            : base(deviceInfo, ProtocolTypeEnum.EC8xx)
        {
        }

        #region Send functions

        protected override void InitializeOpCodeSend()
        {
            OpCodeSend = OpCodes.Send.SetDefinedSensor;
        }
        #endregion

        #region Ack functions

        protected override void InitializeOpCodeAck()
        {

        }

        public override bool ParseAck(ref byte[] data)
        {
            throw new NotSupportedException();
        }

        #endregion

        #region Report functions

        protected override void PopulateReport()
        {
            base.PopulateReport();
            int index = OpCodes.StartByte;
            // Called before any of the writers below read ExternalSensorInfo.
            ExternalSensorInfo.CalculateGainOffset(false);
            PopulateOpCodeSend(ref index);
            PopulateStartValue(ref index);
            PopulateStepValue(ref index);
            PopulateDefinedValues(ref index);
            PopulatePCValues(ref index);
            PopulateDisplayedValues(ref index);
            PopulateUnit(ref index);
            PopulateName(ref index);
        }

        protected override void PopulatePCValues(ref int Index)
        {
            Transformation.ConvertSingleToBytes(ref OutReport, ref Index, ExternalSensorInfo.StartValue);
            Transformation.ConvertSingleToBytes(ref OutReport, ref Index, ExternalSensorInfo.StepValue);
        }

        protected override void PopulateDefinedValues(ref int Index)
        {
            // Each value goes out as two bytes, high byte first; 1000 becomes 0x03, 0xE8.
            OutReport[Index++] = (byte)(ExternalSensorInfo.DefinedFirstValue / 256);
            OutReport[Index++] = (byte)(ExternalSensorInfo.DefinedFirstValue % 256);
            OutReport[Index++] = (byte)(ExternalSensorInfo.DefinedSecondValue / 256);
            OutReport[Index++] = (byte)(ExternalSensorInfo.DefinedSecondValue % 256);
        }

        protected override void PopulateStartValue(ref int Index)
        {
            // The magnitude is scaled by 10 to the decimal-point location and rounded half up. For
            // example, -12.5 with location 1 gives 125, sent big-endian as 0x80 0x00 0x00 0x7D,
            // because a negative start sets bit 0x80 of the top byte.
            long result = (long)(Math.Abs(ExternalSensorInfo.StartValue * Math.Pow(10, ExternalSensorInfo.DefinedSensorDecimalPointLocation)) + 0.5);

            byte high = (byte)((result / 256 / 256 / 256) % 256);
            if (ExternalSensorInfo.StartValue < 0)
                high += 0x80;
            
            OutReport[Index++] = high;
            OutReport[Index++] = (byte)((result / 256 / 256) % 256);
            OutReport[Index++] = (byte)((result / 256) % 256);
            OutReport[Index++] = (byte)(result % 256);

        }

        protected override void PopulateStepValue(ref int Index)
        {
            long result = (long)(Math.Abs(ExternalSensorInfo.StepValue * Math.Pow(10, ExternalSensorInfo.DefinedSensorDecimalPointLocation)) + 0.5);
            
            byte high = (byte)((result / 256 / 256 / 256) % 256);
            // A negative step sets bit 0x08 of the top byte, and the decimal-point location times
            // 16 is added into its high nibble. For example, 0.25 with location 2 scales to 25 and
            // goes out as 0x20 0x00 0x00 0x19. The flags share the top byte, so the scaled
            // magnitude has to leave those bits clear.
            if (ExternalSensorInfo.StepValue < 0)
                high += 0x08;
            high = (byte)(high + (ExternalSensorInfo.DefinedSensorDecimalPointLocation * 16));
            
            OutReport[Index++] = high;
            OutReport[Index++] = (byte)((result / 256 / 256) % 256);
            OutReport[Index++] = (byte)((result / 256) % 256);
            OutReport[Index++] = (byte)(result % 256);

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
            // Unit type goes in the high nibble and decimal places in the low nibble; Custom is
            // sent when SensorUnit has no default unit. Type 2 with 1 decimal place gives 0x21.
            OutReport[Index++] = (byte)((((byte)type) << 4) | (ExternalSensorInfo.NumberOfDecimalPlaces));
        }        

        protected override void PopulateName(ref int Index)
        {
            // The name is written into a field of MAX_SENSOR_NAME (6) characters.
            PopulateStringOut(ref Index, ExternalSensorInfo.SensorName, MAX_SENSOR_NAME);
        }

        protected override void PopulateCustomUnitName(ref int index)
        {
            //not implemented. this operation will not work for EC8xx devices
        }


        #endregion

    }
}
