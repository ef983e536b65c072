/*
 * Abstract serializable opcode base that carries one calibration choice, Save or Restore, for
 * derived calibration opcodes.
 */
using System;
using System.IO.Ports;
using DorbeRio.Devices;
using DorbeRio.Settings;

namespace DorbeRio.OpCodes.Generic
{
    [Serializable()]
    public abstract class DefaultCalibration : OpCode
	{
		public MethodEnum Method { get; set; }

        public DefaultCalibration(MicroXDevice DeviceInfo, ProtocolTypeEnum ProtocolType)
			: base(DeviceInfo, ProtocolType) 
		{
		}

		public enum MethodEnum
		{
			/// <summary>
			/// Save is zero, so a Method never assigned defaults to Save.
			/// </summary>
			Save = 0,
			Restore = 1
		}
		
    }
}
