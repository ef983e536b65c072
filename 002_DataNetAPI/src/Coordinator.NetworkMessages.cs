using System;
using System.Collections.Generic;
using System.ComponentModel;

using AuxiliaryLibrary;
using DataNetBase;
using DataNetBase.Devices;
using System.Windows.Forms;
using DataNetBase.Sensors;
using DataNetBase.Settings;
using CFR;
using Settings = DataNetBase.Settings;
namespace DataNetAPI
  {
  /// <summary>
  /// The DataNetAPI is the main part of the project. Any application using the DataNet hardware, the devices must incorporate this project, which provides the basis for the communication from and to the DataNet hardware.
  /// Note, the API must be configured before any communication with the devices can take place. This is done by setting <see cref="DataNetAPISettings.SerialPortSettings"/> in the DataNetAPISettings Class, followed by a <see cref="ConnectToCoordinator"/>. 
  /// When the API is connected, all functionality is available through this class. The API will send alams back to the consumer application through events.
  /// When the consumer application wants to request some data from the device, this will happen through the coordinator. Because the network may be large, it could take some time to receive a reply.
  /// So all commands are placed in a queue and send once at a time. This ensures that the device will not receive more than one command at a time.
  /// This also means, when one wants to send a command, it can, and will take some time for the device to reply. So one must look at the status bar in the consumer application, to see if the command is completed
  /// </summary> 
  public partial class Coordinator
    {
#region  CommandParameters Handling functions

#region  Incoming Command from Device Functions

#region Test transmission level
    ///// <summary>
    ///// This callback function is called when the device has received the command "HandleRepeaterTransmissionTestMode"
    ///// </summary> 
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    private   void ZigBeeRepeaterTransmissionLevelTestReplyFunc(byte[] DataMessage)
    {
      byte Pos;
      DataNetDevice DataNetDeviceInfo = AnalyzeShortHeader(DataMessage, out Pos);
      SendAckAndSetRouteTableCommand(DataNetDeviceInfo);
      if (DataNetDeviceInfo != null)
      {
        if (DataNetDeviceInfo.CommandQueue != null)
        {
          CommandParameters CurrentCommand = DataNetDeviceInfo.CommandQueue.GetCurrentCommand();
          if (CurrentCommand != null)
          {
            const int RepeaterTestTransmissionDataSize = 6;
            // The mode byte and six level bytes must fit, with at least one byte after them. For
            // example, with Pos = 10 the message must be longer than 17 bytes.
            if (Pos + RepeaterTestTransmissionDataSize+1 < DataMessage.Length)
            {
              byte RepeaterTransmissionLevelTestMode = DataMessage[Pos++];
              // A reply for a different command or mode is ignored. AnswerReceived is then not
              // called, so the queue keeps waiting for the current command.
              if (CurrentCommand.CommandOpCode == OpCodeEnum.RequestRepeaterTransmissionLevelTest && CurrentCommand.RepeaterTransmissionLevelTestMode == RepeaterTransmissionLevelTestMode)
              {
                string RadiatioLevelString = "";
                // Mode 3 carries no levels, so the six level bytes are not read.
                if (RepeaterTransmissionLevelTestMode == 3)
                { //Radio Level has been reseted - Maximum strength
                  RadiatioLevelString += "Reset Succesfull";
                }
                else
                {
                  int Sum = 0;
                  for (int i = 0 ; i < RepeaterTestTransmissionDataSize ; i++)
                  {
                    Sum += DataMessage[Pos++];
                  }

                  // Integer division truncates. For example, levels 50,50,50,50,50,49 sum to 299,
                  // and 299 / 6 gives 49, which reports RSSI Bad.
                  Sum /= RepeaterTestTransmissionDataSize;
                  // Modes other than 1, 2 and 3 produce only the RSSI line, with no strength text.
                  if (RepeaterTransmissionLevelTestMode == 1)
                  {
                    RadiatioLevelString += "Direct Radiation strength= " + Sum.ToString() + "%\n";
                  }
                  else if (RepeaterTransmissionLevelTestMode == 2)
                  {
                    RadiatioLevelString += "Indirect Radiation strength= " + Sum.ToString() + "%\n";
                  }

                  //< 50% is Red
                  if (Sum >= 50)
                  {
                    RadiatioLevelString += "RSSI= Ok";
                  }
                  else
                  {
                    RadiatioLevelString += "RSSI= Bad" ; 
                  }
                }
                // Repeated replies with the same text do not grow the tooltip.
                if (!DataNetDeviceInfo.ExtraToolTipInfoString.Contains(RadiatioLevelString))
                {
                  DataNetDeviceInfo.ExtraToolTipInfoString += RadiatioLevelString + "\n";
                }

              // The tooltip is updated before the answer is reported.
              AnswerReceived(DataNetDeviceInfo);
              }
            }
          }
        }
      }
    }
    #endregion
#region Output Alarm Statuschange
    ///// <summary>
    ///// Command from the ENQLOGGER. When the status of the outputs has changed, and the API and software have the option (initializing network and Add device) set to UpdateAllNetwork
    ///// the device will send the message YY and the consumer application will update it instantly. Or request a new status, that must be set with the pull command. 
    ///// </summary> 
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    private   void ZigBeeOutputStatusChangedFunc(byte[] DataMessage)
    {
      byte Pos;
      DataNetDevice DataNetDeviceInfo = AnalyzeShortHeader(DataMessage, out Pos);
      SendAckAndSetRouteTableCommand(DataNetDeviceInfo);
      // The Pos check guarantees the single status byte exists.
      if (DataNetDeviceInfo != null && Pos < DataMessage.Length)
      {
        DataNetDeviceInfo.Offline = false;
        DataNetDeviceInfo.UpdateIconState();
        // Only the value 1 means closed. Any other value means open.
        DataNetDeviceInfo.OutputStatusClosed = DataMessage[Pos++] == 1;
        if (OutputStatusChangedEvent != null)
        {
          OutputStatusChangedEvent(this, new DataNetDeviceEventArgs(DataNetDeviceInfo));
        }
        WriteToLog( DataNetDeviceInfo.GetLogInfoStampStr()+" Output Status changed ");
      }
    }
    #endregion
#region ReSet Alarm Statuschange
    ///// <summary>
    ///// Only a DataNetReceiver can receive this message, after the receiver has forwarded it to the UpdateAlarmsFunc
    ///// </summary> 
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    private   void ZigBeeResetAlarmFunc(byte[] DataMessage)
    {
      byte Pos;
      DataNetDevice DataNetDeviceInfo = AnalyzeShortHeader(DataMessage, out Pos);
      SendAckAndSetRouteTableCommand(DataNetDeviceInfo);
      if (DataNetDeviceInfo != null)
      {
        DataNetDeviceInfo.Offline = false;
        DataNetDeviceInfo.AlarmStatus = false;
        // Only active sensors whose alarm was set are cleared. In CFR mode, each one cleared adds
        // one acknowledge record.
        for (int I = 0; I < DataNetDeviceInfo.SensorInfoList.Count; I++)
        {
          if (DataNetDeviceInfo.SensorInfoList[I].ActiveSensor)
          {
            if (DataNetDeviceInfo.SensorInfoList[I].AlarmStatus != 0)
            {
              DataNetDeviceInfo.SensorInfoList[I].AlarmStatus = 0;
              if (SettingsFile.BaseSettings.CFRMode == true)
              {
                SettingsFile.CFRDB.AddActionToDataBase(DataBaseActions.ACKNOWLEDGE_ALARM, "", (long)DataNetDeviceInfo.SerialNumber, "", DataNetDeviceInfo.SensorInfoList[I].SensorName + " alarm reset");
              }
            }
          }
        }

        DataNetDeviceInfo.UpdateIconState();

        WriteToLog(DataNetDeviceInfo.GetLogInfoStampStr()+ " Alarm Reset");
      }
    }
    #endregion
#region Alarm Statuschange
    ///// <summary>
    ///// Command from the ENQLOGGER. When the status of the alarm has changed, and the API and software have the option (initializing network and Add device) set to UpdateAllNetwork
    ///// the device will send the message AA and the consumer application will update it instantly. Or request a new status, that must be set with the pull command. 
    ///// This function will see if a motion alarm can be set or turned off
    ///// </summary> 
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    private   void ZigBeeAlarmStatusChangeFunc(byte[] DataMessage)
    {
      // failpoint holds the last stage reached, so the catch log shows where the message failed.
      int failpoint = 0;
      try
      {
        byte Pos;
        DataNetDevice DataNetDeviceInfo = AnalyzeShortHeader(DataMessage, out Pos);
        failpoint = 1;
        SendAckAndSetRouteTableCommand(DataNetDeviceInfo);
        if (DataNetDeviceInfo != null)
        {
          failpoint = 2;
          DataNetDeviceInfo.Offline = false;
          failpoint = 3;
          // Firmware below 1.2 uses the older layout: an overall alarm byte, a 1-based sensor
          // number, then that sensor's status byte.
          if (DataNetDeviceInfo.FirmwareVersion < 1.2F)
          {
            //Note Motion is not used anymore. We left in, in case it still should be used.
            //The Sensor type, sort of "SensePoint"
            DataNetDeviceInfo.AlarmStatus = DataMessage[Pos++] == 1;
            // The sensor number arrives 1-based. A 0 becomes -1 and is rejected, so only 1 to 6
            // are accepted, and the sensor must also exist in SensorInfoList.
            int SensorTypeNo = DataMessage[Pos++] - 1;
            if (SensorTypeNo >= 0 && SensorTypeNo < 6)
            {
              if (SensorTypeNo < DataNetDeviceInfo.SensorInfoList.Count)
              {
                DataNetDeviceInfo.SensorInfoList[SensorTypeNo].AlarmStatus = (AlarmStatusEnum)DataMessage[Pos++];
                if (SensorAlarmStatusChangedEvent != null)
                {
                  SensorAlarmStatusChangedEvent(DataNetDeviceInfo, (SensorIndexEnum)SensorTypeNo, DateTime.Now, DataNetDeviceInfo.SensorInfoList[SensorTypeNo].AlarmStatus, DataNetDeviceInfo.SensorInfoList[SensorTypeNo].GetLastSample());
                }
                WriteToLog(DataNetDeviceInfo.GetLogInfoStampStr()+" Setting SensorInfoList[" + SensorTypeNo.ToString() + "].AlarmStatus = " + DataNetDeviceInfo.SensorInfoList[SensorTypeNo].AlarmStatus.ToString() + "\n");
              }
            }
            DeviceAlarmStatusChange(DataNetDeviceInfo, DataNetDeviceInfo.AlarmStatus);
          }
          else
          {
            DateTime TimeOfAlarm = DateTime.Now;
            // Between firmware 1.2 and 1.37 no timestamp is sent, and the start stays 0 rather
            // than being taken from Pos.
            byte AlarmStatusStart = 0;
            failpoint = 4;
            if (DataNetDeviceInfo.FirmwareVersion > (float)(1.37))
            { // new protocol includes date (4) + time (3)+ extra byte for alarm status dataAlarmStatus
              // From firmware 1.38 on, the year, month, day and seconds bytes start three bytes
              // past Pos. A sample-index byte follows them.
              AlarmStatusStart = (byte)(Pos + 3);
              byte Year = DataMessage[AlarmStatusStart++];
              byte Month = DataMessage[AlarmStatusStart++];
              byte Day = DataMessage[AlarmStatusStart++];
              byte Secs = DataMessage[AlarmStatusStart++];
              if (Hex2DateTime(Year, Month, Day, Secs, out TimeOfAlarm))
              {
                // The sample index moves the start one byte further only when the date parses.
                int FirstSampleIndex = DataMessage[AlarmStatusStart++];
                if (FirstSampleIndex > 0)
                {
                  // The sample index is 1-based, and 0 is treated as no offset. For example, with
                  // 60 s between samples, index 3 adds 120 s to the decoded time.
                  FirstSampleIndex--;
                }
                TimeSpan Dt = new TimeSpan(0, 0, DataNetDeviceInfo.TimeBetweenSamples * FirstSampleIndex);
                TimeOfAlarm += Dt;
              }
            }
            failpoint = 5;
            if (DataNetDeviceInfo.DeviceType == DeviceTypeEnum.DNL804)
            {//Dnl 804 has 2 types of alarm status
              // DNL804 messages carry two kinds of alarm status, so the status data starts 4 bytes
              // further on.
              AlarmStatusStart += 4;
            }
            UpdateAlarmStatus(DataNetDeviceInfo, DataMessage, ref Pos, TimeOfAlarm, AlarmStatusStart);
            failpoint = 6;
          }
          failpoint = 7;
        }

        WriteToLog(DataNetDeviceInfo.GetLogInfoStampStr()+" Alarm Status Change \n");
      }
      catch (Exception ex)
      {
        DataNetDevice.WriteToLog("DataNetAPI> Exception in AlarmStatusChangeFunc - ex.Message= " +ex.Message) ;
        WriteToLog("Exception in AlarmStatusChangeFunc at failpoint "+failpoint.ToString() +"\n");
      }
    }
    #endregion
#region  Turn All Devices Off
    ///// <summary>
    ///// Command from the DataNetReceiver. When the turn off command in the receiver is send, the device will send a message YES to all other devices connected to the network, and
    ///// they will turn off.
    ///// </summary> 
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    private   void ZigBeeTurnOffFunc(byte[] DataMessage)
    {
      // Any exception while marking the device off is logged and not passed on.
      try
      {
        byte Pos;
        DataNetDevice DataNetDeviceInfo = AnalyzeShortHeader(DataMessage, out Pos);
        SendAckAndSetRouteTableCommand(DataNetDeviceInfo);
        if (DataNetDeviceInfo != null)
        {
          DataNetDeviceIsOffline(DataNetDeviceInfo);
        }

        WriteToLog(DataNetDeviceInfo.GetLogInfoStampStr()+" Turn off message");
      }
      catch (Exception ex)
      {
        DataNetDevice.WriteToLog("in DataNetAPIDLL.cs > TurnAllDevicsOffFunc,  ex.Message= " +ex.Message) ;
        WriteToLog("Exception in DataNetAPIDLLTurnAllDevicsOffFunc");
      }
    }
    #endregion
#region  Incoming children table
    ///// <summary>
    ///// This function will Analyze and Save the children table. The children table is used to create a tree, where a enquiryDataNetDeviceInfoPositionFunc has been send
    ///// </summary> 
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    private   void ZigBeeIncomingChildrenTableFunc(byte[] DataMessage)
    {
      byte Pos;
      DataNetDevice DataNetDeviceInfo = AnalyzeShortHeader(DataMessage, out Pos);
      // Unlike most handlers here, no acknowledgement is sent for a children table.
      if (DataNetDeviceInfo != null)
      {
        AnalyzeChildrenTable(DataNetDeviceInfo, DataMessage, ref Pos);
      }
    }
    #endregion
#region  Incoming route table
    /// <summary>
    /// This function will Analyze and Save the Routting table. The children table is used to create a tree, where a enquiryDataNetDeviceInfoPositionFunc has been send
    /// </summary> 
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    private   void ZigBeeIncomingRouteTable(byte[] DataMessage)
    {
      byte Pos;
      DataNetDevice DataNetDevice = AnalyzeIncomingRouteTableHeader(DataMessage, out Pos);
      if (DataNetDevice != null && Pos < DataMessage.Length)
      {
        // The count byte gives the number of entries, and each entry takes two bytes. For example,
        // a count of 3 gives 6 bytes. The product is cast to byte, so counts above 127 wrap.
        byte RoutingTableSize = (byte)(DataMessage[Pos++] * 2);
        // Tables over 20 bytes (10 hops), or longer than the rest of the message, are dropped
        // without changing any device.
        if (RoutingTableSize > 20 || RoutingTableSize + Pos > DataMessage.Length)
        {
          return;
        }
        else if (RoutingTableSize < 2)
        {
          // Since the size is even, this branch means zero hops: the device talks straight to the
          // receiver.
          DataNetDevice.ParentDataNetDeviceInfo = USBConnectedDeviceInfo;
        }
        else
        {
          byte[] TempRouteTable = new byte[RoutingTableSize];
          ushort UniqueDeviceId;
          DataNetDevice SoftwareInfo;
          DataNetDevice DataNetDevicePrevious = null;
          DataNetDevice DataNetDeviceNext = DataNetDevice;
          //Find the ParentSoftware linked to the Device, link the ParentList to it.
          for (byte J = 0 ; J < RoutingTableSize ; J += 2)
          {
            // Route entries are two bytes each, low byte first: the bytes 0x34, 0x12 give the
            // device ID 0x1234.
            UniqueDeviceId = (ushort)((DataMessage[Pos + 1] * 256) + DataMessage[Pos]);
            TempRouteTable[J] = DataMessage[Pos];
            TempRouteTable[J + 1] = DataMessage[Pos + 1];
            Pos += 2;
            SoftwareInfo = SettingsFile.DataNetAPISettings.DataNetDeviceInfoList.FindDevice( UniqueDeviceId);
            if (SoftwareInfo == null)
            {
              // An unknown ID stops processing here. Parent links set in earlier passes stay, but
              // RouteTable is not replaced.
              return;
            }
            // Each entry becomes the parent of the device before it, so the chain runs from the
            // reporting device out through the listed hops.
            DataNetDeviceNext.ParentDataNetDeviceInfo = SoftwareInfo;
            DataNetDevicePrevious = SoftwareInfo;
            DataNetDeviceNext = SoftwareInfo;
          }
          //now set the group heads parentsoftware
          if (DataNetDevicePrevious != null)
          {
            // The last hop in the table hangs directly under the receiver.
            DataNetDevicePrevious.ParentDataNetDeviceInfo = USBConnectedDeviceInfo;
          }
          // The raw bytes are stored only after every ID in the table has been found in the device
          // list.
          DataNetDevice.RouteTable = TempRouteTable;
        }
        WriteToLog(" Received RouteTable from > "+DataNetDevice.GetLogInfoStampStr() );
        PrintTableRoute(DataNetDevice);
      }
    }
    #endregion
#region  Packet was processed
    ///// <summary>
    ///// This function will be called when a device has send a packet, and the communication device has processed it
    ///// </summary> 
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    private   void ZigBeePacketWasProcessedFunc(byte[] DataMessage)
    {
      byte Pos;
      DataNetDevice DataNetDeviceInfo = AnalyzeShortHeader(DataMessage, out Pos);
      SendAckAndSetRouteTableCommand(DataNetDeviceInfo);
      if (DataNetDeviceInfo != null)
      {
        int Packet;
        // Firmware above 1.3 sends a three-byte packet number, and older firmware sends two bytes.
        if (DataNetDeviceInfo.FirmwareVersion > (float)(1.3))
        {
          if (Pos + 3 > DataMessage.Length)
          {
            return;
          }
          // C# evaluates operands left to right, so the three Pos++ reads take the bytes in order,
          // most significant first. For example, 0x01 0x02 0x03 gives 66051.
          Packet = ((DataMessage[Pos++] * 256) + DataMessage[Pos++]) * 256 + DataMessage[Pos++];
        }
        else
        {
          if (Pos + 2 > DataMessage.Length)
          {
            return;
          }
          Packet = (DataMessage[Pos++] * 256) + DataMessage[Pos++];
        }
        WriteToLog(DataNetDeviceInfo.GetLogInfoStampStr()+" SerialNumber= " + Packet.ToString() + " was Processed\n");
        if (DataNetDeviceInfo.CommandQueue != null)
        {
          CommandParameters CurrentCommand = DataNetDeviceInfo.CommandQueue.GetCurrentCommand();
          // The receipt is passed on only while a file upload packet is the current command.
          // Otherwise it is just logged.
          if (CurrentCommand != null && CurrentCommand.CommandOpCode == OpCodeEnum.FileUploadPacket)
          {
            FirmwarePacketWasReceived(DataNetDeviceInfo, Packet);
          }
        }
      }
    }
    #endregion
#region  Direct Packet was processed
    ///// <summary>
    ///// This function will be called when a the communication device has processed the send pqacket, and is ready to send a new packet
    ///// </summary> 
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    private   void ZigBeeDirectPacketWasProcessedFunc(byte[] DataMessage)
    {
      // This handler runs only while a direct file upload packet is the current command of the
      // receiver.
      if (USBConnectedDeviceInfo.CommandQueue != null)
      {
        CommandParameters CurrentCommand = USBConnectedDeviceInfo.CommandQueue.GetCurrentCommand();
        if (CurrentCommand != null && CurrentCommand.CommandOpCode == OpCodeEnum.DirectFileUploadPacket)
        {
          int Packet;
          if (USBConnectedDeviceInfo.FirmwareVersion > (float)(1.3))
          {
            if (DataMessage.Length < 5)
            {
              return;
            }
            // This message has no short header, so the packet number sits at the fixed offsets 2
            // to 4. The length checks above guard these reads.
            Packet = (DataMessage[2] * 256 + DataMessage[3]) * 256 + DataMessage[4];
          }
          else
          {
            if (DataMessage.Length < 4)
            {
              return;
            }
            Packet = DataMessage[2] * 256 + DataMessage[3];
          }
          WriteToLog(" SerialNumber= " + Packet.ToString() + " was Processed\n");
          FirmwarePacketWasReceived(USBConnectedDeviceInfo, Packet);
        }
      }
    }
    #endregion
#region  Signal Request Command - not used
    ///// <summary>
    ///// This function is no longer used - Instead the Routing table is used ubt the consumer software
    ///// </summary> 
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    private   void SignalLevelRequestFunc(byte[] DataMessage)
    {
      byte Pos;
      DataNetDevice DataNetDeviceInfo = AnalyzeShortHeader(DataMessage, out Pos);
      SendAckAndSetRouteTableCommand(DataNetDeviceInfo);
    }
    #endregion
#region  Receive Network parameters
    ///// <summary>
    ///// Reads the parameters sendt by the device as a response to requesting the parameters, and puts them into the device class. 
    ///// </summary> 
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    private   void NetworkParametersFunc(byte[] DataMessage)
    {
      if (USBConnectedDeviceInfo != null)
      {
        if (USBConnectedDeviceInfo.DeviceType == DeviceTypeEnum.ZigBeeCoordinator)
        {
          if (USBConnectedDeviceInfo is DataNetReceiverDevice && DataMessage.Length > 5)
          {
            DataNetReceiverDevice Receiver = (DataNetReceiverDevice)USBConnectedDeviceInfo;
            // Bytes 2 to 5 are read, hence the length check above. Byte 5 is passed as true only
            // when it is 0. When SetNetworkParameters returns true, every device is marked off.
            if (Receiver.DataNetNetworkInfo.SetNetworkParameters(DataMessage[2], DataMessage[3], DataMessage[4], DataMessage[5] == 0))
            {
              //Turn offline at startup
              TurnAllDevicesOff(false);
            }

            if (UpdateNetworkLockStatusEvent != null)
            {
              UpdateNetworkLockStatusEvent(this, new DataNetDeviceEventArgs(USBConnectedDeviceInfo));
            }
            // The log lines are written only when debug messages are enabled.
            if (SettingsFile.BaseSettings.PrintDEBUGMessages && SettingsFile.BaseSettings.PrintDEBUGMessages)
            {
              WriteToLog("NetworkParametersFunc ");
              WriteToLog(USBConnectedDeviceInfo.GetNetworkString() + "\n");
            }

            // The routing table refresh is queued only by the first parameters message that finds
            // this flag clear.
            if (!NetworkInitializationCommandsWereAddedToQueue) //This will add info and refresh the search network once at startup.
            {//Should only happen the first time the coordinator meets the receiver!
              NetworkInitializationCommandsWereAddedToQueue = true;
              WriteToLog( "--> First time setting routing table"+ "\n") ;
              AddCommandToQueue(CreateRefreshNetworkRoutingTablesCommand());
            }
            // The receiver counts as answered even when the parameters did not change.
            Receiver.ReceivedStatus = true;
          }
        }
      }
    }
    #endregion
#region  Receive Network counters - not used
    ///// <summary>
    ///// Not used
    ///// </summary> 
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    private   void NetworkCountersFunc(byte[] DataMessage)
    {
    }
    #endregion
#region  Device leaves network
    ///// <summary>
    ///// If a device does not get a ACK packet while transmitting a packet, it will send a command (34) to the receiver, that will be forwarded here 
    ///// </summary> 
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    private void DeviceLeavesNetwork(byte[] DataMessage)
    {
      byte Pos;
      DataNetDevice DataNetDeviceInfo = AnalyzeShortHeader(DataMessage, out Pos); 
      SendAckAndSetRouteTableCommand(DataNetDeviceInfo);
      if (DataNetDeviceInfo != null)
      {
        // The left-network event is recorded only on the first departure while the device is
        // online. LeftNetwork is set after the offline call, so later messages add no further
        // event.
        if (!DataNetDeviceInfo.Offline)
        {
          if (!DataNetDeviceInfo.LeftNetwork)
          {
            DataNetDeviceInfo.EventList.Add(new EventInformation(EventTypeEnum.DEVICE_LEFT_NETWORK));
            DataNetDeviceInfo.NewDataWasAddedSinceLastSave = true;
          }
          DataNetDeviceIsOffline(DataNetDeviceInfo);
          DataNetDeviceInfo.LeftNetwork = true;
        }
        // These steps run on every leave message, even for a device that is already offline.
        // Alarms, the icon and the sensor view buttons are cleared each time.
        DataNetDeviceInfo.UpdateIconState();
        DataNetDeviceInfo.ResetAlarmStatus();
        DeviceAlarmStatusChange(DataNetDeviceInfo, false);
        DataNetDeviceInfo.RemoveAllSensorViewButtons();      
        DataNetDeviceInfo.DeviceIconBox = null;
      }
    }
    #endregion
#region  Ask for data
    /////<summary>
    /////Sent from the DataNetReceiverDevice, as a response to the device ready to send its data. The coordinator will create a download job, and add this to the CommandQueue
    /////</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    private void ZigBeeDeviceAskForDataDownloadFunc(byte[] DataMessage)
    {
      byte Pos;
      DataNetDevice DataNetDeviceInfo = AnalyzeShortHeader(DataMessage, out Pos);
      SendAckAndSetRouteTableCommand(DataNetDeviceInfo);
      if (DataNetDeviceInfo != null)
      {
        // A download job is queued only for a device whose status has already been received.
        if (DataNetDeviceInfo.ReceivedStatus)
        { //this is a final check up run check to ensure that the receiver is ONLINE - so the program does not jam.
          AddCommandToQueue(CreateDownloadUnsentDataCommand(DataNetDeviceInfo));

        }
      }
    }
    #endregion
#region  GSM/GPRS Keep alive
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    private void GSMKeepAliveStatusFunc()
    {
      if (USBConnectedDeviceInfo != null)
      {
        WriteToLog( USBConnectedDeviceInfo.GetLogInfoStampStr()+" Keep alive was received by the device");

        if (USBConnectedDeviceInfo.CommandQueue != null)
        {
          CommandParameters CurrentCommand = USBConnectedDeviceInfo.CommandQueue.GetCurrentCommand();
          if (CurrentCommand != null && CurrentCommand.CommandOpCode == OpCodeEnum.KeepGSMConnectionAlive)
          {
            // The keep-alive completes the current command only if that command is a keep-alive
            // request. The message is still logged either way.
            AnswerReceived(USBConnectedDeviceInfo);
          }
        }
        //If the device was not connected to the internet on the first try, when the software started, the Offline status would have been set. The keep alives will reset this.
        if (USBConnectedDeviceInfo.Offline)
        {
          USBConnectedDeviceInfo.Offline = false;
          if (SendConnectivityAlarmSMS != null)
          {
            SendConnectivityAlarmSMS(USBConnectedDeviceInfo);
          }
          if (SendConnectivityAlarmEMail != null)
          {
            SendConnectivityAlarmEMail(USBConnectedDeviceInfo);
          }
        }
      }
    }
    #endregion
    #endregion

#region CalibrateLogger
    ///// <summary>
    ///// Command from the calibration editor, to calibrate a single logger
    ///// </summary> 
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    internal   bool CalibrateLogger(DataNetDevice DataNetDeviceInfo, CalibrationParameterList CalibrationParametersL)
    {
      if (DataNetDeviceInfo != null)
      {
        // Repeaters, coordinators and offline devices get no calibration. Setup commands for parts
        // 1 and 2 are queued in that order, and true is returned only when both were queued.
        if (!DataNetDeviceInfo.IsRepeaterOrCoordinator() && !DataNetDeviceInfo.Offline)
        {
          AddCommandToQueue(CreateCalibrationDataSetupCommand(DataNetDeviceInfo, CalibrationParametersL, 1));
          AddCommandToQueue(CreateCalibrationDataSetupCommand(DataNetDeviceInfo, CalibrationParametersL, 2));
          return true;
        }
      }
      return false;
    }

    #endregion

    #region CreateCalibrationCommands
    /////<summary> This function add the commands to the command queue for changing the calibration parameters. Furthermoere it adds a command for
    ///// querying the logger for the new parameters, in case the user changed the parameters and wants to send it directly to the logger
    ///// </summary> <param name="DataNetDeviceInfo"> This is a pointer to the device, which should receive the new changed parameters. </param>
    ///// <param name="SensorType"> This is the Sensortype for the calibration</param>
    ///// <param name="NewCalibrationParameters"> This is the parameters the devices will receive.</param> 
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    internal   APIResult CreateCalibrationCommands(DataNetDevice DataNetDeviceInfo, SensorTypeEnum SensorType, List<CalibrationParameters> NewCalibrationParameters)
    {
      if (NewCalibrationParameters != null)
      {
        // For these device types, temperature, current, voltage, RTD and humidity sensors use
        // calibration set 1, and all other sensors use set 2.
        if (DataNetDeviceInfo.DeviceType == DeviceTypeEnum.DNL910 || DataNetDeviceInfo.DeviceType == DeviceTypeEnum.DNL920 || DataNetDeviceInfo.DeviceType == DeviceTypeEnum.DNL910PA || DataNetDeviceInfo.DeviceType == DeviceTypeEnum.DNL920PA || DataNetDeviceInfo.DeviceType == DeviceTypeEnum.USB910 || DataNetDeviceInfo.DeviceType == DeviceTypeEnum.USB920)
        {
          if (SensorType == SensorTypeEnum.TMP || SensorType == SensorTypeEnum.TMP_INT || SensorType == SensorTypeEnum.I_ANALOGUE || SensorType == SensorTypeEnum.T_RTD || SensorType == SensorTypeEnum.HUMIDITY || SensorType == SensorTypeEnum.V_ANALOGUE)
          {
            // Each setup is followed by a request for the same set, so the device reports back the
            // values it now holds.
            AddCommandToQueue(CreateCalibrationDataSetupCommand(DataNetDeviceInfo, NewCalibrationParameters, 1));
            AddCommandToQueue(CreateCalibrationDataRequestCommand(DataNetDeviceInfo, 1));
          }
          else
          {
            AddCommandToQueue(CreateCalibrationDataSetupCommand(DataNetDeviceInfo, NewCalibrationParameters, 2));
            AddCommandToQueue(CreateCalibrationDataRequestCommand(DataNetDeviceInfo, 2));
          }
        }
        else
        {//if input op, one just have to send the calibration data, and ask for the status. The device will normally have only one sensor
          // Other devices get one setup command followed by a request for set 1.
          AddCommandToQueue(CreateMiniDataNetCalibrationSetupCommand(DataNetDeviceInfo, NewCalibrationParameters));
          AddCommandToQueue(CreateCalibrationDataRequestCommand(DataNetDeviceInfo, 1));
        }
        return APIResult.ADDED_COMMAND_TO_QUEUE;
      }
      // This result is returned whenever the parameter list is null.
      return APIResult.FIND_DEVICE_FAILURE;
    }
    #endregion

    #region Querries to the device
    /////<summary> Function for creating a command returning the status of the device. Hereby one can manually create a command from the commandroutine, 
    ///// or if one has a code of its own, one can create a volatile command, add the command, execute the command, and then the normal return to the Coordinator.
    ///// </summary> <param name="DataNetDeviceInfo"> This is a pointer to the device, which should receive the requests. </param>
   [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    internal   APIResult RequestStatus(DataNetDevice DataNetDeviceInfo)
    {
      if (DataNetDeviceInfo != null)
      {
        // The coordinator itself is never queued a status request. Null, coordinator and offline
        // devices all return FIND_DEVICE_FAILURE.
        if (DataNetDeviceInfo.DeviceType != DeviceTypeEnum.ZigBeeCoordinator)
        {
          if (!DataNetDeviceInfo.Offline)
          {
            AddCommandToQueue(CreateDataLoggerStatusRequestCommand(DataNetDeviceInfo,false));
            return APIResult.ADDED_COMMAND_TO_QUEUE;
          }
        }
      }
      return APIResult.FIND_DEVICE_FAILURE;
    }
    #endregion

    #region GSM/GPRS handling  
    /////<summary> Function for creating a command returning the DNS address. </summary>
   [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    internal APIResult RequestDNSAddressPort(DataNetDevice DataNetDeviceInfo)
   {
     if (DataNetDeviceInfo != null)
     {
       // Devices without GSM support, or that are offline, get nothing queued.
       if(DataNetDeviceInfo.GSMSupported)
          {
           if (!DataNetDeviceInfo.Offline)
           {
             AddCommandToQueue(CreateRequestDNSAddressPortCommand(DataNetDeviceInfo));
             return APIResult.ADDED_COMMAND_TO_QUEUE;
           }
       }
     }
     return APIResult.FIND_DEVICE_FAILURE;
   }
   /// <summary>
   /// This method is used for setting GSM parameters in the device. The DNS address, portnumber and APN to be used. At last the command is inserted in queue, to be send when ready
   /// </summary>
   /// <param name="DataNetDeviceInfo"></param>
   /// <param name="PortNumber"></param>
   /// <param name="DNSString"></param>
   /// <param name="APNString"></param>
   /// <returns></returns>
   [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    internal   APIResult SetDNSAddressPort(DataNetDevice DataNetDeviceInfo, UInt32 PortNumber, string DNSString, string APNString)
    {
      // The port, DNS and APN values go into the command as given. They are not checked here.
      if (DataNetDeviceInfo != null &&  DataNetDeviceInfo.GSMSupported)
      {
        if (!DataNetDeviceInfo.Offline)
        {
          AddCommandToQueue(CreateSetDNSAddressPortCommand(DataNetDeviceInfo, PortNumber, DNSString, APNString));
          return APIResult.ADDED_COMMAND_TO_QUEUE;
        }
      }
      return APIResult.FIND_DEVICE_FAILURE;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    internal APIResult SetGSMContactInformation(DataNetDevice DataNetDeviceInfo, List<ContactInformation> ContactInfoList)
    {
      if (DataNetDeviceInfo != null)
      {
        if (DataNetDeviceInfo.GSMSupported)
        {
          if (!DataNetDeviceInfo.Offline)
          {
            // The contact list goes into the command as given.
            AddCommandToQueue(CreateSetGSMContactInformationCommand(DataNetDeviceInfo, ContactInfoList));
            return APIResult.ADDED_COMMAND_TO_QUEUE;
          }
        }
      }
      return APIResult.FIND_DEVICE_FAILURE;
    }
    #endregion

         ///// <summary>
    ///// This method is used for creating a volatile command which will load a file from the computer
    ///// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    internal   CommandParameters CreateLoadDataFromFileCommand(DataNetDevice DataNetDeviceInfo)
    {
      // The command is only built here. The caller must add it to a queue for it to run.
      CommandParameters Command = new CommandParameters();
      Command.LoadDataFromFile = true;
      Command.DataNetDeviceInfo = DataNetDeviceInfo;
      return Command;
    }
    #endregion
  }
}
