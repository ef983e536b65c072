/*
 * Abstract OpCode whose single constructor just passes the device and protocol type to the base.
 */
using System;
using DorbeRio.Devices;
using DorbeRio.Settings;

namespace DorbeRio.OpCodes.Generic
{
	[Serializable]
	public abstract class MarkTimeStamp : OpCode
	{
		public MarkTimeStamp(MicroXDevice deviceInfo, ProtocolTypeEnum protocolTypeEnum) : base(deviceInfo, protocolTypeEnum) { }
	}
}
