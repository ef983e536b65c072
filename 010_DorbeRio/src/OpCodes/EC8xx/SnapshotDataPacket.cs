/*
 * Decodes MicroAir snapshot packets into the device's Snapshot fields. After a time stamp that
 * starts at offset 2, two big-endian bytes each for temperature and humidity follow, but only when
 * the device's stored status marks those sensors active; two bytes for the external sensor are
 * always read. The dew point is calculated from the decoded temperature and humidity, not read
 * from the packet. The class only receives: PopulateReport throws, and the other ParseAck
 * overloads always return EndOfPackets.
 */
using System;
using System.Linq;

using DorbeRio.Communication;
using DorbeRio.OpCodes.Generic;
using DataNetBase.Defintions;
using DorbeRio.Devices;
using DorbeRio.Devices.SubTypes;
using DorbeRio.Settings;
using DataNetBase.Sensors;
using DataNetBase.Devices;

namespace DorbeRio.OpCodes.EC8xx
{
    [Serializable()]
    public class SnapshotDataPacket : DataPacket
    {
        public SnapshotDataPacket(MicroXDevice deviceInfo)
            : base(deviceInfo, deviceInfo.Protocol)
        {
        }

        protected override void InitializeOpCodeSend()
        {

        }

        protected override void InitializeOpCodeAck()
        {
            OpCodeAck = OpCodes.Ack.MicroAirSnapshotOpcode;
        }

        /// <summary>
        /// Parse the snapshot data
        /// </summary>
        /// <param name="SnapshotData"></param>
        public  override bool ParseAck(ref byte[] SnapshotData)
        {
            int Index = 2;
            Time SnapTime = new Time(); ;
            SnapTime.Parse(SnapshotData, ref Index);
            // The parsed year is replaced by the current year before the time is stored.
            SnapTime.Year = Time.Now.Year;
            string log = SnapTime.ToString();

            SensorData TDataRec = new SensorData();
            SensorData HDataRec = new SensorData();
            SensorData ExtDataRec = new SensorData();
           
            MicroAir ma = (MicroAir)deviceInfo;
            ma.SnapshotTime = SnapTime;

            // Which fields are present depends on the device's stored status, so if that status
            // does not match the logger, every later offset shifts.
            if (((MicroAir)deviceInfo).OpCodes.Status.InternalTemperatureSensorActive)
            {
                TDataRec.SensorType = SensorTypeEnum.Temperature;
                // The high byte comes first, so the bytes 0x01 0x2C give 300.
                TDataRec.SensorValue = (UInt16)(SnapshotData[Index++] << 8);
                TDataRec.SensorValue += SnapshotData[Index++];
                // When VoltageIntoBatterySensor is set, the raw reading is kept as the value
                // without conversion.
                if (SettingsFile.BaseSettings.VoltageIntoBatterySensor)
                    TDataRec.CustomRealValue = TDataRec.SensorValue;
                else
                    TDataRec.CustomRealValue = deviceInfo.SensorInfoList[0].GetSensorValueFromDigitalValue(TDataRec.SensorValue);

                ma.SnapshotTemperature = TDataRec.CustomRealValue;
                log += " Temperature: " + ma.SnapshotTemperature.ToString();
            }

            if (((MicroAir)deviceInfo).OpCodes.Status.InternalHumiditySensorActive)
            {
                HDataRec.SensorType = SensorTypeEnum.Humidity;
                HDataRec.SensorValue = (UInt16)(SnapshotData[Index++] << 8);
                HDataRec.SensorValue += SnapshotData[Index++];
                // SensorInfoList[1] is used for humidity, [0] for temperature and [2] for the
                // external sensor.
                HDataRec.CustomRealValue = deviceInfo.SensorInfoList[1].GetSensorValueFromDigitalValue(HDataRec.SensorValue);

                // When SupportsMivaraV2 is false, the humidity is recalculated with compensation
                // from the temperature just decoded.
                if (!deviceInfo.SupportsMivaraV2)
                    HDataRec.CustomRealValue = deviceInfo.SensorInfoList[1].
                    GetCompensatedHumidityValueFromDigitalAndTemperature(HDataRec.SensorValue, TDataRec.CustomRealValue);

                ma.SnapshotHumidity = HDataRec.CustomRealValue;
                log += " Humidity: " + ma.SnapshotHumidity.ToString();
            }

            // Dew point = 1/(1/(T+273) − ln(RH/100)/5420) − 273, using the decoded T and RH. For
            // example, T 20 and RH 50 give about 9.4, and RH 100 gives back 20.
            if (((MicroAir)deviceInfo).OpCodes.Status.DisplayDewPoint)
            {
                //https://iridl.ldeo.columbia.edu/dochelp/alternative_formulae/weather/weather.html
                float DewP = (float)(1.0 / (1.0 / (TDataRec.CustomRealValue + 273) - (Math.Log(HDataRec.CustomRealValue / 100)) / 5420) - 273);
                ma.SnapshotDewpoint = DewP;
                log += " DewPoint: " + ma.SnapshotDewpoint.ToString();
            }

            ExtDataRec.SensorType = SensorTypeEnum.Illumination;
            // The external reading is always consumed, whatever the status flags say.
            ExtDataRec.SensorValue = (UInt16)(SnapshotData[Index++] << 8);
            ExtDataRec.SensorValue += SnapshotData[Index++];

            int loc = (int)((MicroAir)deviceInfo).OpCodes.Status.ExternalSensorType;
            try
            {
                // A user-defined sensor is converted through the device's defined-sensor mapping
                // instead of the sensor's own conversion.
                if (deviceInfo.SensorInfoList[2].UserDefinedSensor)
                    ExtDataRec.CustomRealValue = deviceInfo.GetDefinedSensorValue(ExtDataRec.SensorValue);
                else
                    ExtDataRec.CustomRealValue = deviceInfo.SensorInfoList[2].GetSensorValueFromDigitalValue(ExtDataRec.SensorValue);
          
                ma.SnapshotExternal = ExtDataRec.CustomRealValue;
                log += " External: " + ma.SnapshotExternal.ToString();
            }
            catch  // This is a hack for T sensors in MA130, SDK shouldnt crash
            {
                // Conversion errors are logged and swallowed, and SnapshotExternal keeps its
                // previous value.
                deviceInfo.Log("Error with sensor " + ExtDataRec.SensorType.ToString() + " [Reading: " + ExtDataRec.SensorValue.ToString() + "]");
                ExtDataRec.CustomRealValue = 0;
            }
            deviceInfo.Log("<SNAPSHOT PACKET>" + log);
            return true;
        }

        protected sealed override bool VerifyAck(ref int Index)
        {
            // Compares the first acknowledgment opcode byte with the received byte and moves Index
            // past it.
            return (OpCodeAck[0] == InReport[Index++]);
        }

        public override Result ParseAck(byte[] data, ref DateTime FirstPacketDateTime)
        {
            // Nothing is parsed unless the device is runnable while connected, and the result is
            // EndOfPackets in every case.
            if (!deviceInfo.RunnableWhileConnected)
                return Result.EndOfPackets;

            base.ParseAck(ref data);    
            int Index = OpCodes.StartByte;
          
            if (VerifyAck(ref Index))
 	            ParseData(ref Index, ref FirstPacketDateTime);

            return Result.EndOfPackets;
        }

        protected override Result ParseData(ref int Index, ref DateTime FirstPacketDateTime)
        {
            return Result.EndOfPackets;
        }

        protected override void PopulateReport()
        {
            // The class has no send opcode, so a call to build an outgoing report is rejected.
            throw new Exception("Illegal function call PopulateReport");
        }


        /// <summary>
        /// This is a susbtiture for the data packet ack in EC800
        /// Since EC800 packets are not coming on data EP but on aux EP (other packets with the same code),
        /// the sdk doesnt support parsing snapshots packets from aux EP. As a result, each snapshot packet
        /// arrives here and but nothing is done with it.
        /// </summary>
        /// <param name="InReport"></param>
        /// <returns></returns>
        public override Result ParseAck(byte[] InReport)
        {
            deviceInfo.Log("<SNAPSHOT PACKET>");
            return Result.EndOfPackets;
        }
    }
}
