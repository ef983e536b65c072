/*
 * Builds the opcode set for this device family from ML1 opcode classes over the ML1 protocol and
 * reports that autosetup isn't supported. Initialize wires the sensor-reading and time-stamp
 * callbacks into the data packet opcode, so downloaded samples reach the caller. AddWakeUpToList
 * puts a command at the front of the pending queue, ahead of everything already waiting.
 */
using System;
using System.Linq;
using DorbeRio.Definitions;
using DorbeRio.OpCodes.EC8xx;
using DorbeRio.OpCodes.ML1;

namespace DorbeRio.OpCodes.BT06
{
	public class OpCodeList : DorbeRio.OpCodes.OpCodeList
	{
		public override bool AutosetupSupported
		{
			get
			{
				return false;
			}
		}

		public OpCodeList(Devices.MicroXDevice deviceInfo)
			: base(deviceInfo, Settings.ProtocolTypeEnum.ML1)
		{
			Setup = new ML1.Setup(deviceInfo);
			Status = new ML1.Status(deviceInfo);
			Run = new ML1.Run(deviceInfo);
			Stop = new ML1.Stop(deviceInfo);
			Download = new ML1.Download(deviceInfo);
			SetSN = new ML1.SetSN(deviceInfo);
			DataPacket = new ML1.DataPacket(deviceInfo);
			GetBoomerang = new GetBoomerang(deviceInfo);
			SetBoomerang = new GetBoomerang(deviceInfo);
		}

		public override void Initialize(SendDelegate Method, AddSensorReadingDelegate AddSensorReading, AddTimeStampDelegate AddTimeStamp)
		{
			base.Initialize(Method, AddSensorReading, AddTimeStamp);

			// Besides the base wiring, the data packet gets both callbacks so each parsed reading
			// and time stamp is handed back.
			DataPacket.AddSensorReading = AddSensorReading;
			DataPacket.AddTimeStamp = AddTimeStamp;
		}

		protected override Enum ParseAckOpCode(byte[] data)
		{
			throw new NotSupportedException();
		}

		public override AnalysisResultEnum Analyze(byte[] data, out ErrorCodeEnum errorCode)
		{
			errorCode = ErrorCodeEnum.None;
			AnalysisResultEnum retValue = AnalysisResultEnum.None;
			return retValue;
		}

		public DataNetBase.Devices.APIResult AddWakeUpToList(GenericOpCodeEnum genericOpCode)
		{
			// DownloadNext is not logged.
			if (genericOpCode != GenericOpCodeEnum.DownloadNext)
				deviceInfo.Log(">> Adding command [" + genericOpCode.ToString() + "] to queue...");

			// A command already queued is neither moved nor added twice, and the call still
			// returns OK.
			if (OpCodeQueue.Contains(genericOpCode))
				return DataNetBase.Devices.APIResult.OK;

			// Queue has no push-front, so it is copied, cleared and refilled with the new command
			// first; queue [A, B] plus C becomes [C, A, B].
			GenericOpCodeEnum[] MemData = OpCodeQueue.ToArray();
			OpCodeQueue.Clear();
			OpCodeQueue.Enqueue(genericOpCode);
			foreach (GenericOpCodeEnum item in MemData)
				OpCodeQueue.Enqueue(item);
			return DataNetBase.Devices.APIResult.OK;
		}
		public AnalysisResultEnum Analyze()
		{
			return AnalysisResultEnum.None;
		}

		protected override void SortOutIncomingDataStream(byte[] data)
		{
			
		}
	}
}
