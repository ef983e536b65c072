/*
 * Parses the second-version EC8xx status reply in this order: serial number, comment, user-defined
 * sensor values, unit byte, spare bytes, memory size, sensor name and custom unit name. Sensor
 * fields are decoded only when DefinedSensorApplicable; otherwise the fixed-width ones are skipped
 * so that later offsets stay aligned. A decoded sensor is rebuilt as a fresh ExternalSensorInfo,
 * and its gain and offset are computed before it is added to the settings file's defined-sensor
 * list. Finally, the serial number and comment are copied to the device's Status opcode and
 * OnStatusArrived is raised.
 */
using System;
using AuxiliaryLibrary.Tools;
using DataNetBase.Sensors;
using DorbeRio.Devices;
using DorbeRio.Settings;
using DataNetBase.Devices;
using DataNetBase;
using DorbeRio.Definitions.EC8xx;

namespace DorbeRio.OpCodes.EC8xx
{
    /// <summary>
    /// Status command for EC8xx family
    /// Doesn't send back any information, but can set options provided in the constructor
    /// </summary>
    [Serializable()]
    public class Status2Ver2 : Status2
    {
        /// <summary>
        /// Spare for future use
        /// </summary>
        private SpareBytes spare1 = new SpareBytes(42, 44); 

        #region Constructors
        public Status2Ver2(MicroXDevice deviceInfo)
            : base(deviceInfo)
        {
        }
        #endregion


        #region Send functions
        protected override void InitializeOpCodeSend()
        {
        }

        #endregion

        #region Ack functions

        protected override void InitializeOpCodeAck()
        {            
            OpCodeAck = OpCodes.Ack.Status2;
        }
        

        protected override void ParseAckAux(ref byte[] data, ref int Index)
        {
            PopulateStringIn(ref Index, MicroLogDevice.SNLength, ref this._SN);
            PopulateStringIn(ref Index, MicroLogDevice.CommentLength, ref this._Comment);
            PopulateOriginalValues(ref Index);
            PopulateDefinedValues(ref Index);
            PopulateDefinedSensorUnit(ref Index);
            // Skips the spare block by its size so the memory-size field is read at the right
            // offset.
            Index += spare1.Size;

            PopulateMemorySize(ref Index);
            PopulateDefinedSensorName(ref Index);
            PopulateDefinedSensorCustomUnitName(ref Index);
            
            // Skipped while the identification stage is NoReplay, so the settings list is left
            // untouched in that stage.
            if (DefinedSensorApplicable && deviceInfo.IdentificationStage != IdentificationStages.NoReplay)
            {
                this.ExternalSensorInfo.CalculateGainOffset(true);                 
                
                //saving UD (defined) sensor to the list, if exists
                SettingsFile.BaseSettings.DefinedSensorList.AddSetDefinedSensor(ref this.ExternalSensorInfo, false);         
            }

            // Copies the parsed serial number and comment to deviceInfo.OpCodes.Status, where
            // readers of the status opcode see them.
            deviceInfo.OpCodes.Status.Comment = this.Comment;
            deviceInfo.OpCodes.Status.SN = this.SN;

            OnStatusArrived(this);
        }
       

        /// <summary>
        /// Must run before the other sensor readers, because it replaces ExternalSensorInfo with a
        /// new instance that they then fill in.
        /// </summary>
        private void PopulateOriginalValues(ref int Index)
        {
            if (!DefinedSensorApplicable)
            {
                // Skips the two 4-byte floats so the following fields keep their offsets.
                Index += 8;
                return;
            }

            // The sensor template comes from the system list: EXT_TEMP_HUMIDITY when the status
            // reports that type, and EXT_TEMP for any other type.
            if (deviceInfo.OpCodes.Status.ExternalSensorType == ExternalSensorTypeEnum.EXT_TEMP_HUMIDITY)
                ExternalSensorInfo = SensorInformation.Create(SensorInformation.SystemSensorInfoList[deviceInfo.ConvertFromLocalSensorTypeEnum(ExternalSensorTypeEnum.EXT_TEMP_HUMIDITY)], deviceInfo.AlarmDelayWorker_DoWork) as SystemSensorInformation;
            else            
                ExternalSensorInfo = SensorInformation.Create(SensorInformation.SystemSensorInfoList[deviceInfo.ConvertFromLocalSensorTypeEnum(ExternalSensorTypeEnum.EXT_TEMP)], deviceInfo.AlarmDelayWorker_DoWork) as SystemSensorInformation; 

            this.ExternalSensorInfo.deviceInfo = deviceInfo;
                      
            ExternalSensorInfo.DisplayedLoggerFirstValue = BitConverter.ToSingle(InReport, Index);
            Index += 4;
            ExternalSensorInfo.DisplayedLoggerSecondValue = BitConverter.ToSingle(InReport, Index);
            Index += 4;
            ExternalSensorInfo.UserDefinedSensor = deviceInfo.OpCodes.Status.UserDefined;
        }

        private void PopulateDefinedValues(ref int Index)
        {
            if (!DefinedSensorApplicable)
            {
                Index += 8;
                return;
            }
            
            ExternalSensorInfo.DisplayedUserDefinedFirstValue = BitConverter.ToSingle(InReport, Index);
            Index += 4;
            ExternalSensorInfo.DisplayedUserDefinedSecondValue = BitConverter.ToSingle(InReport, Index);
            Index += 4;

        }

        protected void PopulateDefinedSensorUnit(ref int Index)
        {
            if (!DefinedSensorApplicable)
            {
                Index += 1;
                return;
            }

            bool NonStdSensor = Convert.ToBoolean(InReport[Index] >> 7);
            ExternalSensorUnitEnum unitEnum;
            UnitType unit;


            // The unit byte packs the unit type in bits 4 to 6 and the decimal places in bits 0 to
            // 3, with bit 7 read separately; 0x52 gives unit type 5 and 2 decimal places.
            unitEnum = (ExternalSensorUnitEnum)((InReport[Index] & 112) >> 4);
            
            ExternalSensorInfo.NumberOfDecimalPlaces = (byte)(InReport[Index++] & 15);

            //continue only if there is a direct sensor unit (1 sensor has int. temp so no such unit)
            if (unitEnum != ExternalSensorUnitEnum.None)
            {
                // A unit type of None, or one without a default unit, leaves SensorUnit unchanged,
                // and the custom unit name read later can still overwrite it.
                unit = SensorDefinitions.GetDefaultUnit(unitEnum);
                if (unit != null)
                    this.ExternalSensorInfo.SensorUnit = unit.Name;
            }
        }


        protected void PopulateDefinedSensorName(ref int Index)
        {
            // When this is not applicable, no bytes are consumed; the name and custom unit name
            // are the last fields, so nothing after them depends on Index.
            if(DefinedSensorApplicable)
                PopulateStringIn(ref Index, SetDefinedSensorVer2.MAX_SENSOR_NAME, ref ExternalSensorInfo.SensorName);
        }

        protected void PopulateDefinedSensorCustomUnitName(ref int Index)
        {
            if (DefinedSensorApplicable)                          
                PopulateStringIn(ref Index, SetDefinedSensor.MAX_CUSTOM_UNIT_NAME, ref ExternalSensorInfo.SensorUnit);            
        }

        #endregion
       
        
        
    }
}
