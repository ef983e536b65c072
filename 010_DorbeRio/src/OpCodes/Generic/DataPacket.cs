/*
 * Base for operation codes that turn a device's data report into sensor readings. ParseDataAux
 * walks the bytes at Index in a fixed order: internal temperature, internal humidity, an optional
 * dew point derived from those two, then the external sensor. Each value is two bytes, high byte
 * first, converted through the device's sensor info and handed to the AddSensorReading delegate,
 * and to AddTimeStamp when a time stamp is involved. Subclasses implement ParseAck and ParseData
 * and track CurrentTime, ExpectedPacketTime, CurrentAddress and ExpectedNumberOfPackets across
 * packets; SetCurrentTime and InitializeData reset that state.
 */
using System;
using DorbeRio.Settings;
using DataNetBase.Sensors;
using DataNetBase.Defintions;
using DorbeRio.Devices;

namespace DorbeRio.OpCodes.Generic
{
	[Serializable]
	public abstract class DataPacket : OpCode
	{
		protected static readonly int TimeStampSegmentSize = 10;

		public enum Result
		{
			EndOfPackets = 0x00,
			NextPacketAvailable = 0x01,
			Error = 0x02
		}

		public enum TimeStampStateEnum
		{
			NoTimeStamp = 0x00,
			IncludeTimeStamp = 0x01,
			TimeStampAlone = 0x02,
		}

		//OpCode Template Fields
		protected Time CurrentTime;
		protected Time ExpectedPacketTime;

		//Override Fields
		protected byte OpCodeAckTimeStamp;

		//Delegates
		public AddSensorReadingDelegate AddSensorReading;
		/// <summary>
		/// Both delegates are invoked in ParseDataAux with no null check, so each must be assigned
		/// before parsing starts. AddTimeStamp is only called when the state is not NoTimeStamp.
		/// </summary>
		public AddTimeStampDelegate AddTimeStamp;

		//Functions
		public abstract DataPacket.Result ParseAck(byte[] InReport, ref DateTime FirstPacketDateTime);
		public abstract DataPacket.Result ParseAck(byte[] InReport);
		protected abstract DataPacket.Result ParseData(ref Int32 Index, ref DateTime FirstPacketDateTime);

		//Variables
		private static readonly DateTime PrimordialTimeStamp = new DateTime(2000, 1, 1);

		/// <summary>
		/// When set, the external sensor's two bytes are skipped unread, and the log shows 0xFF in
		/// place of its value.
		/// </summary>
		protected bool IgnoreMode { get; set; }

		public UInt32 CurrentAddress { get; set; }
		public UInt32 ExpectedNumberOfPackets { get; set; }
		/// <summary>
		/// Verifies the ack from the device's start byte using a local index, so reading this
		/// property moves no parsing position; subclasses may override it.
		/// </summary>
		public virtual bool Valid { get { int Index = deviceInfo.StartByte; return VerifyAck(ref Index); } }

		public DataPacket(MicroXDevice deviceInfo, ProtocolTypeEnum ProtocolType)
			: base(deviceInfo, ProtocolType)
		{

		}

		/// <summary>
		/// Reads one sample set at Index and advances Index past every value it reads. T, H and E
		/// stay null for any sensor that was not read.
		/// </summary>
		protected virtual void ParseDataAux(ref int Index, Time StampTime, TimeStampStateEnum TimeStampState)
		{
			float? T = null, H = null, E = null;

			// A stamp earlier than PrimordialTimeStamp counts as a corrupt setup and throws before
			// any byte is consumed.
			if (StampTime.ToDateTime() < PrimordialTimeStamp)
			{
				throw new Exception("Corrupt Setup");
			}

			try
			{
				DateTime STampTime = StampTime.ToDateTime();

				SensorData TemperatureSensorData, HumiditySensorData, ExternalSensorData;
				bool OlMornitsCondition;

              
                bool NotUsingTemperatureBuffer = false;
                TemperatureSensorData = new SensorData();
				HumiditySensorData = new SensorData();
				ExternalSensorData = new SensorData();

				// Applies from firmware 3 up to, but not including, 3.13 on the EC800_16Bit,
				// EC850_16Bit and MicroAir types. In that case the report still holds two bytes
				// for an inactive internal sensor, and they are skipped so that later values stay
				// aligned.
				OlMornitsCondition = this.deviceInfo.FirmwareVersion >= 3 &&
									 this.deviceInfo.FirmwareVersion < 3.13f &&
									 ((this.deviceInfo.DeviceType == DorbeRio.Devices.DeviceTypes.Enums.EC800_16Bit || 
                                       this.deviceInfo.DeviceType == DorbeRio.Devices.DeviceTypes.Enums.EC850_16Bit) ||
                                       this.deviceInfo.DeviceType == DorbeRio.Devices.DeviceTypes.Enums.MicroAir);

                // A value is read only while Index + 2 is below the report length. With a 64-byte
                // report, Index 61 reads bytes 61 and 62, but Index 62 reads nothing and leaves
                // Index unchanged.
                if ((Index + 2) < InReport.Length)
                    if (this.deviceInfo.OpCodes.Status.InternalTemperatureSensorActive)
                    {
                        TemperatureSensorData.SensorType = SensorTypeEnum.InternalTemperature;
                        // High byte first: bytes 0x01 then 0x2C give 256 + 44 = 300.
                        TemperatureSensorData.SensorValue = (UInt16)(InReport[Index++] << 8);
                        TemperatureSensorData.SensorValue += InReport[Index++];
                        // With VoltageIntoBatterySensor set, the raw digital value is stored as
                        // the reading without conversion.
                        if (SettingsFile.BaseSettings.VoltageIntoBatterySensor)
                            TemperatureSensorData.CustomRealValue = TemperatureSensorData.SensorValue;
                        else
                            TemperatureSensorData.CustomRealValue = this.deviceInfo.SensorInfoList[0].GetSensorValueFromDigitalValue((UInt32)TemperatureSensorData.SensorValue, true, false);

                        T = TemperatureSensorData.CustomRealValue;

                        this.AddSensorReading(SensorIndexEnum.Index00, TemperatureSensorData.CustomRealValue, StampTime.ToDateTime());

                        if (TimeStampState != TimeStampStateEnum.NoTimeStamp)
                            this.AddTimeStamp(SensorIndexEnum.Index00, new AnnotatedTimeStamp(StampTime.ToDateTime(), TemperatureSensorData.CustomRealValue));
                    }
                    else if (OlMornitsCondition)
                        Index += 2;

                if ((Index + 2) < InReport.Length)
                    if (this.deviceInfo.OpCodes.Status.InternalHumiditySensorActive)
                    {
                        HumiditySensorData.SensorType = SensorTypeEnum.InternalHumidity;
                        HumiditySensorData.SensorValue = (UInt16)(InReport[Index++] << 8);
                        HumiditySensorData.SensorValue += InReport[Index++];
                        HumiditySensorData.CustomRealValue = deviceInfo.SensorInfoList[1].GetSensorValueFromDigitalValue(HumiditySensorData.SensorValue, true, false);

                        // Temperature must be parsed before humidity, because on devices without
                        // MivaraV2 the humidity value is recomputed using the temperature reading.
                        if (!deviceInfo.SupportsMivaraV2)
                            HumiditySensorData.CustomRealValue = this.deviceInfo.SensorInfoList[1].GetCompensatedHumidityValueFromDigitalAndTemperature(HumiditySensorData.SensorValue, TemperatureSensorData.CustomRealValue);

                        H = HumiditySensorData.CustomRealValue;

                        this.AddSensorReading(SensorIndexEnum.Index01, HumiditySensorData.CustomRealValue, StampTime.ToDateTime());

                        if (TimeStampState != TimeStampStateEnum.NoTimeStamp)
                            this.AddTimeStamp(SensorIndexEnum.Index01, new AnnotatedTimeStamp(StampTime.ToDateTime(), HumiditySensorData.CustomRealValue));
                     }
                     else if (OlMornitsCondition)
                        Index += 2;

                // Computed from this sample's temperature and humidity readings and takes no bytes
                // from the report. At 20 degrees and 100 percent the log term is zero and the
                // result is 20. At 20 degrees and 50 percent, 1 / (1/293 + 0.6931/5420) - 273 is
                // about 9.4.
                if (this.deviceInfo.OpCodes.Status.DisplayDewPoint)
                {
                    float DewPointValue = (float)(1.0 / ((1.0 / (TemperatureSensorData.CustomRealValue + 273)) - (Math.Log(HumiditySensorData.CustomRealValue / 100f)) / 5420.0) - 273);
                    this.AddSensorReading(SensorIndexEnum.Index03, DewPointValue, StampTime.ToDateTime());

                    if (TimeStampState != TimeStampStateEnum.NoTimeStamp)
                        this.AddTimeStamp(SensorIndexEnum.Index03, new AnnotatedTimeStamp(StampTime.ToDateTime(), DewPointValue));
                }

                // The external bytes follow the humidity bytes directly, since the dew point
                // consumes none.
                if ((Index + 2) < InReport.Length)
                    if (this.deviceInfo.OpCodes.Status.ExternalSensorActive)
                        if (this.IgnoreMode)
                            Index += 2;
                        else
                        {
                            ExternalSensorData.SensorType = SensorTypeEnum.External;
                            ExternalSensorData.SensorValue = (UInt16)(InReport[Index++] << 8);
                            ExternalSensorData.SensorValue += InReport[Index++];

                            SensorTypeEnum ExternalSensor = this.deviceInfo.OpCodes.Status.StandardizedExternalSensorType;

                            // A conversion failure is logged with the raw reading and recorded as
                            // 0, so one bad value does not abort the sample.
                            try
                            {
                                // A user-defined sensor is converted by
                                // deviceInfo.GetDefinedSensorValue instead of by
                                // SensorInfoList[2].
                                if (this.deviceInfo.SensorInfoList[2].UserDefinedSensor)
                                    ExternalSensorData.CustomRealValue = this.deviceInfo.GetDefinedSensorValue(ExternalSensorData.SensorValue);
                                else
                                    ExternalSensorData.CustomRealValue = this.deviceInfo.SensorInfoList[2].GetSensorValueFromDigitalValue((UInt32)ExternalSensorData.SensorValue, true, false);
                            }
                            catch
                            {
                                this.deviceInfo.Log("Error with sensor " + ExternalSensorData.SensorType.ToString() + " [Reading: " + ExternalSensorData.SensorValue.ToString() + "]");
                                ExternalSensorData.CustomRealValue = 0.0f;
                            }

                            E = ExternalSensorData.CustomRealValue;

                            this.AddSensorReading(SensorIndexEnum.Index02, ExternalSensorData.CustomRealValue, StampTime.ToDateTime());

                            if (TimeStampState != TimeStampStateEnum.NoTimeStamp)
                                this.AddTimeStamp(SensorIndexEnum.Index02, new AnnotatedTimeStamp(StampTime.ToDateTime(), ExternalSensorData.CustomRealValue));
                        }

                // Writes one log line per sample; values that were not read show as a dash, and an
                // ignored external value shows as 0xFF.
                this.deviceInfo.Log("[" + TimeStampState.ToString() + "] Packet time: " + StampTime.ToString() + "\tTemperature: " + (T == null ? " - " : T.Value.ToString()) + "\tHumidity: " + (H == null ? " - " : H.Value.ToString()) + "\tExternal: " + (E == null ? IgnoreMode == false ? " - " : "0xFF" : E.Value.ToString()));

            }
            catch (Exception ex)
            {
                throw ex;
            }
		}

		/// <summary>
		/// Clears ExpectedPacketTime so that the next packet sequence starts with no expected time.
		/// </summary>
		public virtual void InitializeData()
		{
			this.ExpectedPacketTime = null;
		}

		public virtual void InitializeTime(Time time) { SetCurrentTime(time); }

		public void SetCurrentTime(Time time)
		{
			// Keeps the result of Clone rather than the passed instance; a null time throws here.
			this.CurrentTime = time.Clone() as Time;
		}
	}
}
