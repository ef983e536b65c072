/*
 * Handles the messages a coordinator receives over its USB link. These are a receiver's or
 * logger's hello, a device switching off, a good-morning message, a command ack and radio replies
 * to commands. Each handler updates the shared device list in SettingsFile and the
 * USBConnectedDeviceInfo field, then raises events. The handlers steer the command queue by
 * pausing it, naming its coordinator or re-running its first refresh. Hello handlers send their
 * ack before any parsing. Version and serial parsing is shared through UpdateDeviceVersionAndSN,
 * which advances a ref byte index so later fields can follow it.
 */
using DataNetBase;
using DataNetBase.Devices;
using DataNetBase.Settings;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace DataNetAPI
{
	public partial class Coordinator
	{
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void CoordinatorHelloMSGFunc(byte[] DataMessage)
		{
			SendAck();
			// Commands are held back for SilentTimeAfterRefresh so the queue does not talk to the
			// receiver while it is still starting up.
			MyDeviceCommandQueueEntitiesList.PauseSendingCommands(DeviceCommandQueueEntitiesList.SilentTimeAfterRefresh);
			SubstituteReceiverIsConnected = false;
			// The receiver is looked up by type rather than address, so an existing coordinator
			// entry is reused and only a first hello adds one.
			USBConnectedDeviceInfo = SettingsFile.DataNetAPISettings.DataNetDeviceInfoList.FindDevice(DeviceTypeEnum.ZigBeeCoordinator);
			if (USBConnectedDeviceInfo == null)
			{
				USBConnectedDeviceInfo = new DataNetReceiverDevice(this);
				SettingsFile.DataNetAPISettings.DataNetDeviceInfoList.Add(USBConnectedDeviceInfo);
				if (DeviceIsConnectedEvent != null)
				{
					DeviceIsConnectedEvent(this, new DataNetDeviceEventArgs(USBConnectedDeviceInfo));
				}
			}
			else
			{
				USBConnectedDeviceInfo.MyCoordinator = this;
			}
			if (NewDeviceWasFoundEvent != null)
			{
				NewDeviceWasFoundEvent(this, new DataNetDeviceEventArgs(USBConnectedDeviceInfo));
			}
			MyDeviceCommandQueueEntitiesList.CoordinatorDataNetDeviceInfo = USBConnectedDeviceInfo;
			// The loop can clear the receiver's own flag too, since its MyCoordinator is this;
			// that is why the flag is set afterwards, leaving it as the only entry of this
			// coordinator still marked as USB-connected.
			foreach (DataNetDevice dataNetDeviceInfo in SettingsFile.DataNetAPISettings.DataNetDeviceInfoList)
			{
				if (dataNetDeviceInfo.MyCoordinator == this)
				{
					dataNetDeviceInfo.ConnectedThroughUSB = false;
				}
			}
			USBConnectedDeviceInfo.ConnectedThroughUSB = true;
			// Six bytes cover the nibble byte at index 2, the two version bytes and the first
			// serial byte; any exception from reading further is caught and logged inside
			// UpdateDeviceVersionAndSN.
			if (DataMessage.Length >= 6)
			{
				byte ByteIndex = 2;
				UpdateDeviceVersionAndSN(USBConnectedDeviceInfo, DataMessage, ref ByteIndex);
			}
			// In special refresh mode the network initialization commands are marked as not yet
			// queued, so the first refresh process builds them again.
			if (SettingsFile.DataNetAPISettings.SpecialRefreshMode)
			{
				NetworkInitializationCommandsWereAddedToQueue = false;
				MyDeviceCommandQueueEntitiesList.InitFirstRefreshProcess();
			}
			USBConnectedDeviceInfo.Offline = false;
			if (DeviceIsConnectedEvent != null)
			{
				DeviceIsConnectedEvent(this, new DataNetDeviceEventArgs(USBConnectedDeviceInfo));
			}
			if (SettingsFile.BaseSettings.PrintDEBUGMessages)
			{
				string Msg = USBConnectedDeviceInfo.DeviceType.ToString() + ", PCB:" + USBConnectedDeviceInfo.PCBVersion.ToString() + ", Assembly:" + USBConnectedDeviceInfo.AssemblyVersion.ToString() + ", Version:" + USBConnectedDeviceInfo.FirmwareVersion.ToString("F") + " Coordinator/SubsRec";
			}
			USBConnectedDeviceInfo.DeviceState = DeviceStateEnum.Idle;
			// Receivers above firmware 1.5 are told to clear their external alarm output.
			if (USBConnectedDeviceInfo.FirmwareVersion > 1.5)
			{
				AddCommandToQueue(CreateExternalAlarmStatusCommand(ExternalAlarmStatus: false));
			}
			// A target newer than the running firmware flags the receiver for update and starts
			// the update at once.
			if (USBConnectedDeviceInfo.TargetVersion > USBConnectedDeviceInfo.FirmwareVersion)
			{
				USBConnectedDeviceInfo.UpdateDevice = DeviceUpdateEnum.Requested;
				bool Res = UpdateFirmware(USBConnectedDeviceInfo);
			}
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void DeviceTurnsOffMSGFunc()
		{
			TurnAllDevicesOff(TurnOffUSBConnectedDeviceToo: true);
			if (DeviceIsDisconnectedEvent != null)
			{
				DeviceIsDisconnectedEvent(this, new DataNetDeviceEventArgs(null));
			}
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void DeviceHelloMSGFunc(byte[] DataMessage)
		{
			try
			{
				RetryToReconnectAfterReceiverDisconnectionCounter = 0;
				SendAck();
				DeviceTypeEnum tempDeviceType = (DeviceTypeEnum)DataMessage[10];
				// Bytes 2 to 9 form a big-endian 64-bit address; for example bytes 00 00 00 00 00
				// 00 01 02 give 1 × 256 + 2 = 258.
				ulong NewAddress = (((((((ulong)(DataMessage[2] * 256) + DataMessage[3]) * 256ul + DataMessage[4]) * 256ul + DataMessage[5]) * 256ul + DataMessage[6]) * 256ul + DataMessage[7]) * 256ul + DataMessage[8]) * 256ul + DataMessage[9];
				bool IsSubRec = tempDeviceType == DeviceTypeEnum.SubstituteReceiver;
				// A known device is found by this full address, so a receiver that was seen before
				// keeps its stored settings.
				USBConnectedDeviceInfo = SettingsFile.DataNetAPISettings.DataNetDeviceInfoList.FindDevice(NewAddress);
				if (USBConnectedDeviceInfo != null)
				{
					if (USBConnectedDeviceInfo.DeviceType == DeviceTypeEnum.USB910 || USBConnectedDeviceInfo.DeviceType == DeviceTypeEnum.USB920 || USBConnectedDeviceInfo.DeviceType == DeviceTypeEnum.DNL910 || USBConnectedDeviceInfo.DeviceType == DeviceTypeEnum.DNL920 || USBConnectedDeviceInfo.DeviceType == DeviceTypeEnum.DNL910PA || USBConnectedDeviceInfo.DeviceType == DeviceTypeEnum.DNL920PA || USBConnectedDeviceInfo.DeviceType == default(DeviceTypeEnum))
					{
						byte ByteIndex = 14;
						uint tempSN = DecodeSerialNumber(DataMessage, ref ByteIndex);
					}
				}
				// A receiver says type 0 in its hello (a new one is made a receiver below); a known one stays a receiver.
				if (IsSubRec || tempDeviceType == default(DeviceTypeEnum))
				{
					tempDeviceType = DeviceTypeEnum.ZigBeeCoordinator;
				}
				if (USBConnectedDeviceInfo == null)
				{
					if (tempDeviceType == DeviceTypeEnum.ZigBeeCoordinator || tempDeviceType == default(DeviceTypeEnum) || tempDeviceType == DeviceTypeEnum.SubstituteReceiver)
					{
						USBConnectedDeviceInfo = new DataNetReceiverDevice(this);
					}
					else
					{
						USBConnectedDeviceInfo = new DataNetDevice(tempDeviceType, this);
					}
					USBConnectedDeviceInfo.Address = NewAddress;
					byte ByteIndex = 14;
					// For a new device the serial number is read here, before SetDeviceSensors,
					// because the serial is needed before the entry joins the list.
					uint serialNumber = DecodeSerialNumber(DataMessage, ref ByteIndex);
					USBConnectedDeviceInfo.SerialNumber = serialNumber;
					SetDeviceSensors(USBConnectedDeviceInfo);
					SettingsFile.DataNetAPISettings.DataNetDeviceInfoList.Add(USBConnectedDeviceInfo);
				}
				else
				{
					USBConnectedDeviceInfo.DeviceType = tempDeviceType;
					USBConnectedDeviceInfo.MyCoordinator = this;
				}
				if (NewDeviceWasFoundEvent != null)
				{
					NewDeviceWasFoundEvent(this, new DataNetDeviceEventArgs(USBConnectedDeviceInfo));
				}
				USBConnectedDeviceInfo.LeftNetwork = false;
				USBConnectedDeviceInfo.IsSubstituteReceiver = IsSubRec;
				byte ByteIndex2 = 11;
				// Index 11 holds the PCB and assembly nibbles, 12 and 13 the firmware version and
				// 14 onwards the serial number. ByteIndex2 is left pointing past the parsed
				// fields, where the network name is read below.
				UpdateDeviceVersionAndSN(USBConnectedDeviceInfo, DataMessage, ref ByteIndex2);
				USBConnectedDeviceInfo.Offline = false;
				USBConnectedDeviceInfo.DeviceState = DeviceStateEnum.Idle;
				if (SettingsFile.BaseSettings.PrintDEBUGMessages)
				{
					string Msg = "Refresh/Coordinator DeviceType=" + tempDeviceType.ToString() + " Version=" + USBConnectedDeviceInfo.GetFullVersionString() + "\r\n" + USBConnectedDeviceInfo.GetSerialNumberFullString() + "\r\n";
					WriteToLog(Msg);
				}
				if (SerialPortM.ConnectionStatus != AutoConnectStates.DeviceWasFound)
				{
					SerialPortM.ConnectionStatus = AutoConnectStates.DeviceWasFound;
				}
				// Devices still in the network that last reported through a receiver with this
				// serial number are no longer counted as USB-connected; the connected device then
				// takes the flag.
				foreach (DataNetDevice item in SettingsFile.DataNetAPISettings.DataNetDeviceInfoList)
				{
					if (!item.LeftNetwork)
					{
						if (item.LastKnownReceiversSerialNumber == USBConnectedDeviceInfo.SerialNumber)
						{
							item.ConnectedThroughUSB = false;
						}
					}
				}
				USBConnectedDeviceInfo.ConnectedThroughUSB = true;
				// Two paths follow. A coordinator or substitute receiver becomes the queue's
				// coordinator. A logger plugged in directly is handled as a lone device.
				if (USBConnectedDeviceInfo.IsCoordinatorOrSubstituteReceiver())
				{
					USBConnectedDeviceInfo.LastKnownReceiversSerialNumber = 0u;
					MyDeviceCommandQueueEntitiesList.PauseSendingCommands(DeviceCommandQueueEntitiesList.SilentTimeAfterRefresh);
					MyDeviceCommandQueueEntitiesList.CoordinatorDataNetDeviceInfo = USBConnectedDeviceInfo;
					// Unlike the coordinator hello, the first refresh is restarted here only when
					// more than ten devices are known.
					if (SettingsFile.DataNetAPISettings.SpecialRefreshMode && SettingsFile.DataNetAPISettings.DataNetDeviceInfoList.Count > 10)
					{
						NetworkInitializationCommandsWereAddedToQueue = false;
						MyDeviceCommandQueueEntitiesList.InitFirstRefreshProcess();
					}
					// The cast needs every coordinator or substitute-receiver entry in the list to
					// be a DataNetReceiverDevice.
					DataNetReceiverDevice receiver = (DataNetReceiverDevice)USBConnectedDeviceInfo;
					if (receiver.SupportsNetworkName)
					{
						string NetworkName = "";
						// The name takes 22 bytes; zero bytes are skipped rather than ending the
						// name, then spaces are trimmed, so "Lab" padded with zeros gives "Lab".
						for (byte i = 0; i < 22; i++)
						{
							if (DataMessage[ByteIndex2] != 0)
							{
								NetworkName += Convert.ToChar(DataMessage[ByteIndex2]);
							}
							ByteIndex2++;
						}
						NetworkName = NetworkName.Trim();
						receiver.NetworkName = NetworkName;
						// A substitute receiver whose name differs from the current receiver's is
						// given that receiver's name, so both share one network name.
						if (receiver.IsSubstituteReceiver && receiver.CurrentDataNetReceiverDevice != null && receiver.CurrentDataNetReceiverDevice.NetworkName != NetworkName)
						{
							APIResult res = receiver.SetReceiverNetworkName(receiver.CurrentDataNetReceiverDevice.NetworkName);
						}
					}
					AddCommandToQueue(CreateExternalAlarmStatusCommand(ExternalAlarmStatus: false));
					if (USBConnectedDeviceInfo.TargetVersion > USBConnectedDeviceInfo.FirmwareVersion)
					{
						USBConnectedDeviceInfo.UpdateDevice = DeviceUpdateEnum.Requested;
						UpdateFirmware(USBConnectedDeviceInfo);
					}
					// Connectivity alarm hooks run only when a handler is assigned; both get the
					// receiver that just connected.
					if (SendConnectivityAlarmEMail != null)
					{
						SendConnectivityAlarmEMail(USBConnectedDeviceInfo);
					}
					if (SendConnectivityAlarmSMS != null)
					{
						SendConnectivityAlarmSMS(USBConnectedDeviceInfo);
					}
				}
				else
				{
					// Other devices are switched off, but the directly connected logger is not. It
					// is then detached from any parent and marked as reached over USB, with its
					// reception set to 250 before the antenna image is forced to redraw.
					TurnAllDevicesOff(TurnOffUSBConnectedDeviceToo: false);
					USBConnectedDeviceInfo.ParentDataNetDeviceInfo = null;
					USBConnectedDeviceInfo.MyCoordinator = this;
					USBConnectedDeviceInfo.ConnectedThroughUSB = true;
					USBConnectedDeviceInfo.Reception = 250;
					USBConnectedDeviceInfo.DeviceType = tempDeviceType;
					USBConnectedDeviceInfo.Offline = false;
					USBConnectedDeviceInfo.DeviceState = DeviceStateEnum.Idle;
					SetDeviceSensors(USBConnectedDeviceInfo);
					USBConnectedDeviceInfo.SetInternalSensorsTypes();
					if (DeviceIsConnectedEvent != null)
					{
						DeviceIsConnectedEvent(this, new DataNetDeviceEventArgs(USBConnectedDeviceInfo));
					}
					USBConnectedDeviceInfo.UpdateIconState();
					USBConnectedDeviceInfo.UpdateAntennaState(USBConnectedDeviceInfo.Reception, ForceUpdateImage: true);
					GetDeviceSetupStatus(USBConnectedDeviceInfo);
					if (tempDeviceType != default(DeviceTypeEnum))
					{
						// This reads the state left by GetDeviceSetupStatus. A logger already
						// running and idle has its pending run request dropped. Otherwise a run
						// command is queued only if one was requested and the firmware already
						// matches its target.
						if (USBConnectedDeviceInfo.StatusRun && USBConnectedDeviceInfo.DeviceState == DeviceStateEnum.Idle)
						{
							USBConnectedDeviceInfo.RunDeviceAfterDeviceIsFound = false;
						}
						if (USBConnectedDeviceInfo.RunDeviceAfterDeviceIsFound && !USBConnectedDeviceInfo.StatusRun && USBConnectedDeviceInfo.TargetVersion == USBConnectedDeviceInfo.FirmwareVersion)
						{
							AddCommandToQueue(CreateRunLoggerCommand(USBConnectedDeviceInfo));
						}
					}
					// For devices the program does not know, when auto-update is on, the target
					// becomes the newest firmware listed under the device's firmware name, if that
					// is newer.
					if (USBConnectedDeviceInfo.UnknownDevice && SettingsFile.BaseSettings.AutoUpdateCurrentlyUnknownDevices)
					{
						string DeviceName = USBConnectedDeviceInfo.FirmwareDeviceName;
						if (USBConnectedDeviceInfo.FirmwareVersion < SettingsFile.BaseSettings.FirmwareWrapper.DeviceFirmwareList[DeviceName].FirmwareVersion)
						{
							USBConnectedDeviceInfo.TargetVersion = SettingsFile.BaseSettings.FirmwareWrapper.DeviceFirmwareList[DeviceName].FirmwareVersion;
						}
					}
					if (USBConnectedDeviceInfo.DeviceState == DeviceStateEnum.FatalError)
					{
						USBConnectedDeviceInfo.DeviceState = DeviceStateEnum.Idle;
					}
				}
				if (DeviceIsConnectedEvent != null)
				{
					DeviceIsConnectedEvent(this, new DataNetDeviceEventArgs(USBConnectedDeviceInfo));
				}
				string coordStr = "";
				if (USBConnectedDeviceInfo != null)
				{
					coordStr = USBConnectedDeviceInfo.GetLogInfoStampStr();
				}
				// Every device hello is written to the disconnections log as an engine restart,
				// stamped with the connected device's details.
				SettingsFile.WriteToDisconnectionsLog("Engine Restarted, " + coordStr);
				// The report e-mail goes out only when debug messages and both lab-process
				// settings are on.
				if (SettingsFile.BaseSettings.PrintDEBUGMessages && SettingsFile.LabProcessDataFilesSaveEveryMinute && SettingsFile.LabProcessDisconnectionEmails)
				{
					SettingsFile.BaseSettings.EmailSettings.SendEmail("reports@lab.example", "Engine Restarted, " + coordStr, coordStr);
				}
			}
			catch (Exception e)
			{
				throw e;
			}
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void LoggerRepeaterGoodMorningMSGFunc(byte[] DataMessage)
		{
			SendAck();
			DeviceTypeEnum tempDeviceType = (DeviceTypeEnum)DataMessage[10];
			// Unlike a device hello, every known device, including the USB one, is switched off
			// before the sender is looked up.
			TurnAllDevicesOff(TurnOffUSBConnectedDeviceToo: true);
			ulong address = (((((((ulong)(DataMessage[2] * 256) + DataMessage[3]) * 256ul + DataMessage[4]) * 256ul + DataMessage[5]) * 256ul + DataMessage[6]) * 256ul + DataMessage[7]) * 256ul + DataMessage[8]) * 256ul + DataMessage[9];
			USBConnectedDeviceInfo = SettingsFile.DataNetAPISettings.DataNetDeviceInfoList.FindDevice(address);
			if (USBConnectedDeviceInfo == null)
			{
				// A type of zero makes a new entry a receiver; any other type makes a plain
				// device.
				if (tempDeviceType == default(DeviceTypeEnum))
				{
					USBConnectedDeviceInfo = new DataNetReceiverDevice(this);
				}
				else
				{
					USBConnectedDeviceInfo = new DataNetDevice(tempDeviceType, this);
				}
				USBConnectedDeviceInfo.Address = address;
				SetDeviceSensors(USBConnectedDeviceInfo);
				SettingsFile.DataNetAPISettings.DataNetDeviceInfoList.Add(USBConnectedDeviceInfo);
			}
			USBConnectedDeviceInfo.Offline = false;
			byte ByteIndex = 11;
			// The high nibble is the PCB version and the low nibble the assembly version; for
			// example 0x23 gives PCB 2 and assembly 3.
			USBConnectedDeviceInfo.PCBVersion = (byte)((DataMessage[ByteIndex] & 0xF0) / 16);
			USBConnectedDeviceInfo.AssemblyVersion = (byte)(DataMessage[ByteIndex] & 0xF);
			ByteIndex++;
			// The two increments run left to right, reading byte 12 as the major part and byte 13
			// as hundredths; bytes 3 and 10 give 3.10.
			USBConnectedDeviceInfo.FirmwareVersion = DataMessage[ByteIndex++] + DataMessage[ByteIndex++] / 100f;
			// Unlike UpdateDeviceVersionAndSN, this parse reads no stack version and has no
			// exception handling, so a short message throws to the caller.
			USBConnectedDeviceInfo.SerialNumber = DecodeSerialNumber(DataMessage, ref ByteIndex);
			WriteToLog("Initial Message from " + USBConnectedDeviceInfo.GetFullVersionString() + "\r\n");
			USBConnectedDeviceInfo.DeviceState = DeviceStateEnum.Idle;
			// The device is marked as not running after it announces itself.
			USBConnectedDeviceInfo.StatusRun = false;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		private void AckMSGFunc(byte[] DataMessage)
		{
			// An ack refers to the command in flight, which the queue then records as sent.
			if (CurrentCommand != null)
			{
				MyDeviceCommandQueueEntitiesList.CommandWasSent(CurrentCommand);
			}
			else
			{
				WriteToLog("Ack Message without CurrentCommand\r\n");
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		private void ZigBeeReceivedMSGFunc(byte[] DataMessage)
		{
			// Replies carry only a 16-bit short address, in bytes 2 and 3.
			ushort address = (ushort)(DataMessage[2] * 256 + DataMessage[3]);
			DataNetDevice tempSenderDataNetDeviceInfo2;
			// When a logger, or a device of type zero, is on the USB link, every reply is credited
			// to it without using the address.
			if (USBConnectedDeviceInfo != null && (USBConnectedDeviceInfo.DeviceType == DeviceTypeEnum.USB910 || USBConnectedDeviceInfo.DeviceType == DeviceTypeEnum.USB920 || USBConnectedDeviceInfo.DeviceType == DeviceTypeEnum.DNL910 || USBConnectedDeviceInfo.DeviceType == DeviceTypeEnum.DNL920 || USBConnectedDeviceInfo.DeviceType == DeviceTypeEnum.DNL910PA || USBConnectedDeviceInfo.DeviceType == DeviceTypeEnum.DNL920PA || USBConnectedDeviceInfo.DeviceType == default(DeviceTypeEnum)))
			{
				tempSenderDataNetDeviceInfo2 = USBConnectedDeviceInfo;
			}
			else
			{
				tempSenderDataNetDeviceInfo2 = SettingsFile.DataNetAPISettings.DataNetDeviceInfoList.FindDevice(address);
			}
			if (tempSenderDataNetDeviceInfo2 == null)
			{
				return;
			}
			bool SendNextCommands = true;
			CommandExecutedEnum ResultCommand = CommandExecutedEnum.NothingSpecial;
			// Byte 4 is the command ID being answered and byte 5 equals 1 for success.
			byte CommandID = DataMessage[4];
			bool AckByte = DataMessage[5] == 1;
			WriteToLog(tempSenderDataNetDeviceInfo2.GetLogInfoStampStr() + ", RES=" + AckByte.ToString() + ", Command=" + CommandID.ToString("X") + "\r\n");
			// The queue matches the reply to a pending command. It can clear SendNextCommands and
			// report special outcomes through ResultCommand.
			CommandParameters CurrentCommandParameters = MyDeviceCommandQueueEntitiesList.CommandWasReceived(tempSenderDataNetDeviceInfo2, CommandID, AckByte, ref SendNextCommands, ref ResultCommand);
			if (ResultCommand == CommandExecutedEnum.NothingSpecial)
			{
				// Only an ordinary outcome clears the sender's alarm status.
				DeviceAlarmStatusChange(tempSenderDataNetDeviceInfo2, false);
			}
			if (AckByte)
			{
				// After a boot load starts, the device is not marked online. Only RemoveFromSensorViewEvent is
				// raised, and only if the command was matched.
				if (ResultCommand != CommandExecutedEnum.BootLoadWasInitiated)
				{
					tempSenderDataNetDeviceInfo2.Offline = false;
					tempSenderDataNetDeviceInfo2.UpdateIconState();
				}
				else if (CurrentCommandParameters != null && RemoveFromSensorViewEvent != null)
				{
					RemoveFromSensorViewEvent(this, new DataNetDeviceEventArgs(tempSenderDataNetDeviceInfo2));
				}
			}
			else
			{
				// A negative reply pauses the queue and is counted in MessageReceivedFalse.
				MyDeviceCommandQueueEntitiesList.PauseSendingCommands();
				MessageReceivedFalse++;
			}
			if (!SendNextCommands)
			{
				// When the queue asks not to wait, the send step runs at once instead of waiting
				// for its timer.
				SendCommandsTimerProcess();
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		private void UpdateDeviceVersionAndSN(DataNetDevice CurrentDataNetDeviceInfo, byte[] DataMessage, ref byte ByteIndex)
		{
			try
			{
				CurrentDataNetDeviceInfo.PCBVersion = (byte)((DataMessage[ByteIndex] & 0xF0) / 16);
				CurrentDataNetDeviceInfo.AssemblyVersion = (byte)(DataMessage[ByteIndex] & 0xF);
				ByteIndex++;
				double version = DataMessage[ByteIndex++];
				double subVersion = DataMessage[ByteIndex++] / 100.0;
				// For example, bytes 2 and 5 give 2 + 0.05 = 2.05.
				CurrentDataNetDeviceInfo.FirmwareVersion = (float)(version + subVersion);
				CurrentDataNetDeviceInfo.SerialNumber = DecodeSerialNumber(DataMessage, ref ByteIndex);
				// Only firmware above 1.32 sends the stack version bytes; for older firmware
				// ByteIndex stops after the serial number.
				if (CurrentDataNetDeviceInfo.FirmwareVersion > 1.32)
				{
					// The high nibble is the major part and the low nibble the hundredths, so 0x1A
					// gives 1 + 10/100 = 1.10; the next byte is the build.
					CurrentDataNetDeviceInfo.StackVersion = DataMessage[ByteIndex] / 16 + (DataMessage[ByteIndex] & 0xF) / 100f;
					ByteIndex++;
					CurrentDataNetDeviceInfo.StackVersionBuild = DataMessage[ByteIndex++];
				}
			}
			catch (Exception e)
			{
				GenericDevice.WriteToLog("UpdateDeviceVersionAndSN; Ex=" + e.Message);
				WriteToLog("Exception when updating the device version and SN: " + e.Message + "\r\n");
				if (SettingsFile.BaseSettings.PrintDEBUGMessages)
				{
					DialogResult res = MessageBox.Show("Exception when updating the device version and SN: " + e.Message, SettingsFile.BaseSettings.ProductName);
				}
			}
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool CheckIfLoggerIsAllowed(DataNetDevice CurrentDataNetDeviceInfo)
		{
			int step = 0;
			try
			{
				// DNL loggers, coordinators and type-zero devices skip the filter and are always
				// allowed.
				if (CurrentDataNetDeviceInfo.DeviceType != DeviceTypeEnum.DNL920 && CurrentDataNetDeviceInfo.DeviceType != DeviceTypeEnum.DNL910 && CurrentDataNetDeviceInfo.DeviceType != DeviceTypeEnum.DNL920PA && CurrentDataNetDeviceInfo.DeviceType != DeviceTypeEnum.DNL910PA && CurrentDataNetDeviceInfo.DeviceType != DeviceTypeEnum.ZigBeeCoordinator && CurrentDataNetDeviceInfo.DeviceType != default(DeviceTypeEnum))
				{
					step = 1;
					if (AutoFilterDevices)
					{
						DataNetReceiverDevice receiver = ConnectedDataNetReceiver;
						// A device is filtered out only when auto-filtering is on, a receiver is
						// connected and its filter list lacks the device's serial. The device is
						// acked with a route, marked online and sent a leave request, then
						// rejected.
						if (receiver != null && !receiver.FilterDeviceList.Contains(CurrentDataNetDeviceInfo.SerialNumber))
						{
							step = 2;
							SendAckAndSetRouteTableCommand(CurrentDataNetDeviceInfo);
							step = 3;
							CurrentDataNetDeviceInfo.Offline = false;
							step = 4;
							AddCommandToQueue(CreateRequestLeaveNetworkCommand(CurrentDataNetDeviceInfo));
							step = 5;
							return false;
						}
					}
				}
				return true;
			}
			catch (Exception e)
			{
				GenericDevice.WriteToLog("CheckIfLoggerIsAllowed; Ex=" + e.Message);
				WriteToLog("AllowLoggerDevPosition, STEP=" + step + ", Exception when allowing logger in device position: " + e.Message + "\r\n");
				if (SettingsFile.BaseSettings.PrintDEBUGMessages)
				{
					DialogResult res = MessageBox.Show("AllowLoggerDevPosition, STEP=" + step + ", Exception when allowing logger in device position: " + e.Message, SettingsFile.BaseSettings.ProductName);
				}
				// The step counter decides the result after an error. A failure before step 2
				// allows the device. Once rejection has started, the device stays rejected, so an
				// error at step 3 returns false.
				return step < 2;
			}
		}
	}
}
