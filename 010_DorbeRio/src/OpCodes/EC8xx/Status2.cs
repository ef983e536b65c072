/*
 * Parses the second status acknowledgement of EC8xx-family loggers, reading serial number,
 * comment, defined-sensor calibration, memory size and user-defined sensor details from InReport.
 * It reuses the Setup fields as storage and sets only the ack opcode. After parsing it copies the
 * comment and serial number to the device's Status opcode and raises OnStatusArrived.
 * Defined-sensor bytes are parsed only when DefinedSensorApplicable holds, otherwise they are
 * skipped by their exact size so later fields stay aligned.
 */
using System;
using DorbeRio.Definitions;
using DorbeRio.Settings;
using DataNetBase.Defintions;
using DataNetBase.Sensors;

namespace DorbeRio.OpCodes.EC8xx
{
	[Serializable]
	public class Status2 : Setup
	{
		protected const int DEFINED_SENSOR_INFO_SIZE = 20;
		public override MemorySizeInfo MemorySizeObject
		{
			get
			{
				// Firmware 0.53 or older reports memory size through the Status opcode. Newer
				// firmware uses the value parsed here, mapping EC810 to EC815, which also rewrites
				// the stored MemorySize.
				if (deviceInfo.FirmwareVersion <= 0.53)
					return new MemorySizeInfo(deviceInfo.OpCodes.Status.MemorySize);
				else
				{
					if (MemorySize == MemorySizeEnum.EC810_MemorySize)
						MemorySize = MemorySizeEnum.EC815_MemorySize;

					return new MemorySizeInfo(MemorySize);
				}
			}
		}

		protected bool DefinedSensorApplicable
		{
			get
			{
				// Only these three protocols carry defined-sensor data, and only when the device
				// status marks the sensor as user-defined.
				switch (deviceInfo.Protocol)
				{
					case ProtocolTypeEnum.MicroLite:
					case ProtocolTypeEnum.BT06:
					case ProtocolTypeEnum.MicroLiteIIExt:
						return deviceInfo.OpCodes.Status.UserDefined;
				}
				return false;
			}
		}

		public Status2(Devices.MicroXDevice deviceInfo)
			: base(deviceInfo)
		{
		}

		protected override void InitializeOpCodeSend()
		{
			/*  No need to implement the Send OpCode
			 *  
			 *  Status2 send OpCode is taken from Status OpCclass
			 */
		}

		protected override void InitializeOpCodeAck()
		{
			OpCodeAck = OpCodes.Ack.Status2;
		}

		public override bool ParseAck(ref byte[] data)
		{
			bool retValue = base.ParseAck(ref data);

			// After the base parse, parsing restarts from StartByte only if VerifyAck accepts the
			// packet, and the base result is returned either way.
			int tmpIndex = StartByte;
			if (VerifyAck(ref tmpIndex))
			{
				ParseAckAux(ref data, ref tmpIndex);
			}

			return retValue;
		}
		protected virtual void ParseAckAux(ref byte[] data, ref int Index)
		{
			PopulateStringIn(ref Index, Devices.MicroLogDevice.SNLength, ref _SN);
			PopulateStringIn(ref Index, Devices.MicroLogDevice.CommentLength, ref _Comment);
			PopulateDefinedSensor(ref Index);
			PopulateMemorySize(ref Index);
			PopulateDefinedSensorInfo(ref Index);

			if ((DefinedSensorApplicable) && (deviceInfo.IdentificationStage != IdentificationStages.Initialize)) // can't read from file if not known the type yet!
			{
				// Inside this branch DefinedSensorApplicable is true, so the second argument
				// reduces to whether the protocol is other than MicroLiteIIExt.
				SettingsFile.BaseSettings.DefinedSensorList.AddSetDefinedSensor(ref ExternalSensorInfo, !DefinedSensorApplicable || (deviceInfo.Protocol != ProtocolTypeEnum.MicroLiteIIExt));
			}
			deviceInfo.OpCodes.Status.Comment = Comment;
			deviceInfo.OpCodes.Status.SN = SN;
			OnStatusArrived(this);
		}

		protected override void PopulateDefinedSensor(ref int Index)
		{
			if (!DefinedSensorApplicable)
			{
				// 20 bytes is 4 start + 4 step + 2 + 2 + two 4-byte floats, the same span the full
				// parse consumes.
				Index += DEFINED_SENSOR_INFO_SIZE;
				return;
			}
			if (deviceInfo.OpCodes.Status.ExternalSensorType == ExternalSensorTypeEnum.EXT_USER_DEFINED)
				ExternalSensorInfo = (SystemSensorInformation)SensorInformation.Create(SensorInformation.SystemSensorInfoList[deviceInfo.ConvertFromLocalSensorTypeEnum(ExternalSensorTypeEnum.EXT_USER_DEFINED)], deviceInfo.AlarmDelayWorker_DoWork);
			else
				ExternalSensorInfo = (SystemSensorInformation)SensorInformation.Create(SensorInformation.SystemSensorInfoList[deviceInfo.ConvertFromLocalSensorTypeEnum(ExternalSensorTypeEnum.EXT_AlarmOUT)], deviceInfo.AlarmDelayWorker_DoWork);

			// populate additional fields

			ExternalSensorInfo.StartValue = ((InReport[Index] & 0x7F) * 256 * 256 * 256) + (InReport[Index + 1] * 256 * 256) + (InReport[Index + 2] * 256) + InReport[Index + 3];
			// Bit 7 of the first byte is a sign over a 31-bit big-endian magnitude; 0x80 00 01 00
			// gives -256.
			if ((InReport[Index] & 0x80) != 0)
				ExternalSensorInfo.StartValue *= -1;

			Index += 4;

			// In this byte the high nibble is the decimal point position, bit 3 is the step's sign
			// and bits 0 to 2 start its magnitude.
			ExternalSensorInfo.DefinedSensorDecimalPointLocation = (byte)(InReport[Index] / 0x10);

			ExternalSensorInfo.StepValue = (((InReport[Index] & 7) * 256 * 256 * 256) + (InReport[Index + 1] * 256 * 256) + (InReport[Index + 2] * 256) + InReport[Index + 3]);
			if ((InReport[Index] & 8) != 0)
				ExternalSensorInfo.StepValue *= -1;

			Index += 4;

			ExternalSensorInfo.StartValue = (float)(ExternalSensorInfo.StartValue / Math.Pow(10, ExternalSensorInfo.DefinedSensorDecimalPointLocation));
			ExternalSensorInfo.StepValue = (float)(ExternalSensorInfo.StepValue / Math.Pow(10, ExternalSensorInfo.DefinedSensorDecimalPointLocation));

			// Two big-endian 16-bit defined values follow, each advancing the index by 2.
			ExternalSensorInfo.DefinedFirstValue = (ushort)(InReport[Index] * 256 + InReport[Index + 1]);
			Index += 2;
			ExternalSensorInfo.DefinedSecondValue = (ushort)(InReport[Index] * 256 + InReport[Index + 1]);
			Index += 2;

			ExternalSensorInfo.StartValue = BitConverter.ToSingle(InReport, Index);
			Index += 4;
			ExternalSensorInfo.StepValue = BitConverter.ToSingle(InReport, Index);
			Index += 4;

			ExternalSensorInfo.UserDefinedSensor = deviceInfo.OpCodes.Status.UserDefined;
		}

		protected virtual void PopulateMemorySize(ref int Index)
		{
			try
			{
				// Big-endian 16-bit enum value. A read past the buffer is swallowed and leaves
				// both MemorySize and Index unchanged.
				MemorySize = (MemorySizeEnum)((InReport[Index] << 8) | InReport[Index + 1]);
				Index += 2;
			}
			catch (Exception) { }
		}

		protected virtual void PopulateDefinedSensorInfo(ref int Index)
		{
			if (!DefinedSensorApplicable || (deviceInfo.OpCodes.Status.FirmwareVersion < 0.83f))
			{
				// The 15 bytes are two 4-byte floats, one packed byte and the 6-byte name,
				// matching the full parse below.
				Index += 15; // These bytes are yet unused
				return;
			}
			ExternalSensorInfo.DisplayedUserDefinedFirstValue = BitConverter.ToSingle(InReport, Index);
			Index += 4;
			ExternalSensorInfo.DisplayedUserDefinedSecondValue = BitConverter.ToSingle(InReport, Index);
			Index += 4;

			// This byte packs the user-defined flag in bit 7, the unit code in bits 4 to 6 and the
			// decimal places in bits 0 to 3; 0xA2 gives unit code 2 and 2 places.
			bool UserDefined = Convert.ToBoolean(InReport[Index] >> 7);
			Definitions.EC8xx.ExternalSensorUnitEnum UnitCode = (Definitions.EC8xx.ExternalSensorUnitEnum)((InReport[Index] & 0x70) >> 4);
			ExternalSensorInfo.NumberOfDecimalPlaces = (byte)(InReport[Index++] & 0x0F);

			// A user-defined unit keeps the existing SensorUnit, and other codes take the default
			// unit name when one is found.
			if (UnitCode != Definitions.EC8xx.ExternalSensorUnitEnum.UserDefinedUnit)
			{
				Definitions.EC8xx.UnitType unit = Definitions.EC8xx.SensorDefinitions.GetDefaultUnit(UnitCode);
				if (unit != null)
					ExternalSensorInfo.SensorUnit = unit.Name;
			}

			PopulateStringIn(ref Index, 6, ref this.ExternalSensorInfo.SensorName);
		}
	}
}
