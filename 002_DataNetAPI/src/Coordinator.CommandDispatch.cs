/*
 * Runs one send pass per timer tick: it checks that the serial link is usable, asks for the next
 * queued command, and passes that command to the send routine that matches its op code. A
 * lock-guarded flag stops ticks from overlapping. GetNextCommandInfo is called before the queue
 * state and CurrentCommand are read, and the pass stops early while a reply to an earlier command
 * is still awaited. Any exception is logged with the last progress checkpoint reached.
 * GetZigBeeDevice looks up a device by its 64-bit address in the device list held in the settings.
 */
using System;
using System.Windows.Forms;
using System.IO.Ports;
using System.ComponentModel;

using System.Data.OleDb;
using System.Timers;
using DataNetBase.Devices;

namespace DataNetAPI
{
	public partial class Coordinator
	{
		/// <summary>
		/// Guards the check-and-set of InSendCommandsTimer, so two ticks arriving together cannot
		/// both see the flag clear and both go on to send.
		/// </summary>
		private readonly object sendCommandsTimerLock = new object();

		/// <summary>
		/// These attributes hide the member from designer property grids and from editor member
		/// lists.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void SendCommandsTimerProcess()
		{
		   // Progress checkpoint that each step updates, so the catch block can report how far the
		   // tick got. For example, a throw inside SendSensorStatusRequestCommand is logged as
		   // "Exception in SENDCommandsTimer 17: ...". Some numbers appear in more than one branch
		   // (19, 22 and 45 to 50), so a logged value can match several cases.
		   var methodId = 0;
		   // Set only by the tick that raised the flag. The finally block clears the flag only
		   // when this is true, so a skipped tick never clears a flag that a running tick still
		   // holds.
		   var ownsFlag = false;

			try
			{
				methodId = 1;
                
				// The tick is skipped when the flag is already set. The finally block clears the
				// flag on every exit path of the tick that set it, including the early returns below.
				lock (sendCommandsTimerLock)
				{
					if (InSendCommandsTimer )
					{
						return;
					}
					InSendCommandsTimer = true;
					ownsFlag = true;
				}
                                
				methodId = 2;

				// With the port closed, the tick ends before GetNextCommandInfo is called, so the
				// queue is not consulted.
				if (SerialPortM.IsPortOpen() == false)
				{
					return;
				}

				methodId = 3;

				// Nothing is sent once auto-connect has reported that the device was not found.
				if (SerialPortM.ConnectionStatus == AutoConnectStates.DeviceWasNotFound)
				{
					methodId = 4;
					InSendCommandsTimer = false;
					return;
				}
                
				methodId = 5;
				// Must run before the checks below, because they read QueueListState and
				// CurrentCommand right after this call.
				GetNextCommandInfo();

				methodId = 6;
				if (QueueListState == CommandQueueListStateEnum.NoMessagesInQueue)
				{
					methodId = 7;
					InSendCommandsTimer = false;
					return;
				}
                
				// While any of these three waiting states holds, no new command is sent. Each such
				// tick writes a log line naming the state it is waiting in.
				if ((QueueListState == CommandQueueListStateEnum.WaitingForACK) ||
					(QueueListState == CommandQueueListStateEnum.WaitingForReceivedMessage) ||
					(QueueListState == CommandQueueListStateEnum.WaitingForFullAnswer))
				{
					methodId = 8;
					WriteToLog("Waiting for answer: " + QueueListState.ToString() + ";\r\n");
					InSendCommandsTimer = false;
					return;
				}


				methodId = 9;
				// Ends the tick if no command is available, even when the queue state is not
				// empty.
				if (CurrentCommand == null)
				{
					methodId = 10;
					InSendCommandsTimer = false;
					return;
				}
                
				methodId = 11;
				// The log line carries the target device's stamp and the op code before the send
				// routine runs, so it appears even if the send throws.
				WriteToLog(CurrentCommand.DataNetDeviceInfo.GetLogInfoStampStr() + "Send Device OpCode: " + CurrentCommand.CommandOpCode.ToString() + ";\r\n");
            
				methodId = 12;

				// Several op codes share one routine: RunLogger and the three MiniDataNet logger
				// setup codes use SendDataLoggerSetupCommand, and
				// MiniDataNetExternalSensorSensorSetup uses SendSensorSetupCommand. An op code
				// with no case here sends nothing on this tick.
				switch (CurrentCommand.CommandOpCode)
				{
					case OpCodeEnum.PCHelloMSG:
						methodId = 13;
						SendPCHelloMSGCommand();
						break;                    

					case OpCodeEnum.SetupZigBeeDataLogger:
						methodId = 14;
						SendDataLoggerSetupCommand (CurrentCommand);
						break;

					case OpCodeEnum.SetupZigBeeDataLoggerSensor:
						methodId = 15;
						SendSensorSetupCommand (CurrentCommand);
						break;

					case OpCodeEnum.MiniDataNetExternalSensorSensorSetup:
						methodId = 155;
						SendSensorSetupCommand(CurrentCommand);
						break;                        

					case OpCodeEnum.RequestZigBeeStatus:
						methodId = 16;
						SendDataLoggerStatusRequestCommand (CurrentCommand);
						break;

					case OpCodeEnum.RequestZigBeeSensorStatus:
						methodId = 17;
						SendSensorStatusRequestCommand (CurrentCommand);
						break;

					case OpCodeEnum.RequestCalibrationData:
						methodId = 18;
						SendCalibrationDataRequestCommand(CurrentCommand);
						break;

					case OpCodeEnum.SetCalibrationData1:
						methodId = 19;
						SendCalibrationData1SetupCommand(CurrentCommand);
						break;

					case OpCodeEnum.SetCalibrationData2:
						methodId = 20;
						SendCalibrationData2SetupCommand(CurrentCommand);
						break;

					case OpCodeEnum.SetMiniDataNetCalibration:
						methodId = 19;
						SendMiniDataNetCalibrationSetupCommand(CurrentCommand);
						break;

					case OpCodeEnum.RequestZigBeeBeep:
						methodId = 21;
						SendZigBeeBeepCommand (CurrentCommand);
						break;

					case OpCodeEnum.DownloadAll:
						methodId = 22;
						SendDownloadAllDataCommand (CurrentCommand);
						break;

					case OpCodeEnum.DownloadUnsentData:
						methodId = 23;
						SendDownloadUnsentDataCommand (CurrentCommand);
						break;

					case OpCodeEnum.CancelDownload:
						methodId = 22;
						SendCancelDownloadCommand(CurrentCommand);
						break;                        

					case OpCodeEnum.SetSerialNumber:
						methodId = 24;
						SendSetSerialNumberCommand (CurrentCommand);
						break;

					case OpCodeEnum.PCResetAlarm:
						methodId = 25;
						SendResetAlarmCommand (CurrentCommand);
						break;

					case OpCodeEnum.StopLogger:
						methodId = 26;
						SendStopLoggerCommand (CurrentCommand);
						break;

					case OpCodeEnum.RunLogger:
						methodId = 27;
						SendDataLoggerSetupCommand (CurrentCommand);
						break;

					case OpCodeEnum.SaveCalibrationDataAsFactoryDefault:
						methodId = 28;
						SendSaveCalibrationDataAsFactoryDefaultCommand(CurrentCommand);
						break;

					case OpCodeEnum.RestoreFactoryDefaultCalibrationData:
						methodId = 29;
						SendRestoreFactoryDefaultCalibrationDataCommand(CurrentCommand);
						break;

					case OpCodeEnum.FileUploadPacket:
						methodId = 30;
						SendFileUploadPacketCommand(CurrentCommand);
						break;

					case OpCodeEnum.StartBootloadProcess:
						methodId = 31;
						SendStartBootloadProcessCommand(CurrentCommand);
						break;

					case OpCodeEnum.DirectFileUploadPacket:
						methodId = 32;
						SendDirectFileUploadPacketCommand(CurrentCommand);
						break;

					case OpCodeEnum.DirectStartBootloadProcess:
						methodId = 33;
						SendDirectStartBootloadProcessCommand(CurrentCommand);
						break;

					case OpCodeEnum.LockUnlockNetwork:
						methodId = 34;
						SendLockUnlockNetworkCommand(CurrentCommand);
						break;

					case OpCodeEnum.RequestLeaveNetwork:
						methodId = 35;
						SendRequestLeaveNetworkCommand(CurrentCommand);
						break;

					case OpCodeEnum.FormNewNetwork:
						methodId = 36;
						SendFormNewNetworkCommand(CurrentCommand);
						break;

					case OpCodeEnum.RefreshNetworkRoutingTables:
						methodId = 37;
						SendRefreshNetworkRoutingTablesCommand(CurrentCommand);
						break;

					case OpCodeEnum.SetCoordinatorSerialNumber:
						methodId = 38;
						SendSetCoordinatorSerialNumberCommand(CurrentCommand);
						break;

					case OpCodeEnum.MiniDataNetStartSignalTest:
						methodId = 40;
						SendMiniDataNetStartSignalTestCommand(CurrentCommand);
						break;

					case OpCodeEnum.MiniDataNetTemperatureSensorSetup:                    
						methodId = 42;
						SendDataLoggerSetupCommand(CurrentCommand);
						break;

					case OpCodeEnum.MiniDataNetExternalSensorLoggerSetup:
						methodId = 42;
						SendDataLoggerSetupCommand(CurrentCommand);
						break;

					case OpCodeEnum.MiniDataNetTemperatureHumiditySensorSetup:
						methodId = 39;
						SendDataLoggerSetupCommand(CurrentCommand);
						break;

					case OpCodeEnum.StartStackBootloadProcess:
						methodId = 43;
						SendStartStackBootloadProcessCommand(CurrentCommand);
						break;

					case OpCodeEnum.DirectStartStackBootloadProcess:
						methodId = 44;
						SendDirectStartStackBootloadProcessCommand(CurrentCommand);
						break;

					case OpCodeEnum.EnableDisableLoggerRouterMode:
						methodId = 45;
						SendEnableDisableLoggerRouterModeCommand(CurrentCommand);
						break;

					case OpCodeEnum.ExternalAlarmStatus:
						methodId = 46;
						SendExternalAlarmStatusCommand(CurrentCommand);
						break;

					case OpCodeEnum.AskChildrenForDeviceFound:
						methodId = 47;
						SendAskChildrenForDeviceFoundCommand(CurrentCommand);
						break;

					case OpCodeEnum.AskRepeaterForChildrenTable:
						methodId = 48;
						SendAskRepeaterForChildrenTableCommand(CurrentCommand);
						break;

					case OpCodeEnum.ResetDevice:
						methodId = 49;
						// ResetDevice and TurnOffDevice both go through the generic byte-list
						// sender instead of a dedicated routine.
						bool rv = SendBasicCommandByteList(CurrentCommand);
						break;

					case OpCodeEnum.TurnOffDevice:
						methodId = 50;
						bool rv2 = SendBasicCommandByteList(CurrentCommand);
						break;


					case OpCodeEnum.ChangeDeviceType:
						methodId = 45;
						SendChangeDeviceTypeCommand(CurrentCommand);
						break;

					case OpCodeEnum.SetDNSAddressPort:
						methodId = 46;
						SendSetDNSAddressPortCommand(CurrentCommand);
						break;                        

					case OpCodeEnum.KeepGSMConnectionAlive:
						methodId = 47;
						SendKeepGSMConnectionAliveCommand(CurrentCommand);
						break;

					case OpCodeEnum.SetGSMContactInformation:
						methodId = 48;
						SendSetGSMContactInformationCommand(CurrentCommand);
						break;

					case OpCodeEnum.RequestGSMContactInformation:
						methodId = 49;
						SendRequestGSMContactInformationCommand(CurrentCommand);
						break;

					case OpCodeEnum.RequestDNSAddressPort:
						methodId = 50;
						SendRequestDNSAddressPortCommand(CurrentCommand);
						break;

					case OpCodeEnum.SendErrorDebugMessageFF:
						// The debug message op code uses checkpoint 388, which lies outside the
						// otherwise small checkpoint range.
						methodId = 388;
						SendDebugCommand(CurrentCommand);
						break;

					case OpCodeEnum.RequestRepeaterTransmissionLevelTest:
						methodId = 51;
						SendRequestRepeaterTransmissionLevelTestCommand(CurrentCommand);
						break;

                    case OpCodeEnum.ExtraDeveloppingActions:
                        methodId = 51;
                        SendExtraDeveloppingActionsCommand(CurrentCommand);
                        break;
                        
				}

				// Marks that the switch has finished. The value is also used by the
				// MiniDataNetTemperatureHumiditySensorSetup case.
				methodId = 39;            
            }
            catch (Exception ex)
            {
				// The exception is logged twice: once to the shared GenericDevice log without the
				// checkpoint, and once to this coordinator's log with it.
				string sStr = "Exception in SENDCommandsTimer : " + ex.Message;
				DataNetBase.Devices.GenericDevice.WriteToLog(sStr);

				string sStr2 = "Exception in SENDCommandsTimer " + methodId.ToString() + ": " + ex.Message + "\r\n";
				WriteToLog(sStr2);

				// MessageBox.Show is modal and returns only after the box is dismissed. The
				// finally block runs after that, so InSendCommandsTimer stays set and later ticks
				// are skipped until the user closes the box.
				if (SettingsFile.BaseSettings.PrintDEBUGMessages)
				{
					MessageBox.Show("Exception in SENDCommandsTimer " + methodId.ToString() + ": " + ex.Message, SettingsFile.BaseSettings.ProductName);
				}                
			}
			finally
			{
				// Runs on every exit path, including the early returns and the catch, so a tick
				// that raised the flag cannot leave it set.
				if (ownsFlag)
					InSendCommandsTimer = false;	  
			}
        }

       
        /// <summary>
        /// Same hiding attributes as above. Called with a 64-bit device address.
        /// </summary>
        [Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal DataNetDevice GetZigBeeDevice(UInt64 DeviceAddress)
		{
			// The search is delegated to FindDevice on the device list held in the settings.
			return SettingsFile.DataNetAPISettings.DataNetDeviceInfoList.FindDevice(DeviceAddress);
		} 
	}
}
