/*
 * Maintains per-device state for the coordinator. It sets which of a device's six sensor slots
 * exist and are active, based on the device type. It pulls the next queued command and, when that
 * command asks for it, loads the device's stored sensor data first. It also handles answers,
 * firmware packets and download packets by marking the device online, telling
 * MyDeviceCommandQueueEntitiesList, and running SendCommandsTimerProcess. Two flags,
 * inGetNextCommandInfofunc and inLoadDataFileFunc, stop GetNextCommandInfo and LoadDeviceDataFile
 * from re-entering. Exceptions in the first three methods are caught, written to both logs, and
 * shown in a message box only when debug messages are enabled.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using System.ComponentModel;
using System.Drawing.Design;


using DataNetBase;
using DataNetBase.Sensors;
using DataNetBase.Devices;
using AuxiliaryLibrary;
using AuxiliaryLibrary.Settings;

namespace DataNetAPI
{
    public partial class Coordinator
    {
        /// <summary>
        /// Sets SensorExists and ActiveSensor on slots 0 to 5 of SensorInfoList from DeviceType, so
        /// the list must hold at least six entries. A shorter list throws inside the try, and flags
        /// already written before the throw keep their new values. Device types with no case, and
        /// DNL809, keep whatever flags they already had. In each chained assignment the rightmost
        /// slot is assigned first.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        internal void SetDeviceSensors(DataNetDevice DataNetDeviceInfo)
        {   
            try
            {
                WriteToLog("SetDeviceSensors: device = " + DataNetDeviceInfo.DeviceType.ToString()
                    + ".\r\n");

                switch (DataNetDeviceInfo.DeviceType)
                {
                    case DeviceTypeEnum.ZigBeeRouter:
                        // A router reports no sensors, so all six slots are cleared and made
                        // inactive.
                        DataNetDeviceInfo.SensorInfoList[0].SensorExists =
                        DataNetDeviceInfo.SensorInfoList[1].SensorExists =
                            DataNetDeviceInfo.SensorInfoList[2].SensorExists =
                            DataNetDeviceInfo.SensorInfoList[3].SensorExists =
                            DataNetDeviceInfo.SensorInfoList[4].SensorExists =
                            DataNetDeviceInfo.SensorInfoList[5].SensorExists = false;

                        DataNetDeviceInfo.SensorInfoList[0].ActiveSensor =
                            DataNetDeviceInfo.SensorInfoList[1].ActiveSensor =
                            DataNetDeviceInfo.SensorInfoList[2].ActiveSensor =
                            DataNetDeviceInfo.SensorInfoList[3].ActiveSensor =
                            DataNetDeviceInfo.SensorInfoList[4].ActiveSensor =
                            DataNetDeviceInfo.SensorInfoList[5].ActiveSensor = false;
                        break;

                    // A coordinator is treated exactly like a router, with no sensor slots.
                    case DeviceTypeEnum.ZigBeeCoordinator:
                        DataNetDeviceInfo.SensorInfoList[0].SensorExists =
                         DataNetDeviceInfo.SensorInfoList[1].SensorExists =
                            DataNetDeviceInfo.SensorInfoList[2].SensorExists =
                            DataNetDeviceInfo.SensorInfoList[3].SensorExists =
                            DataNetDeviceInfo.SensorInfoList[4].SensorExists =
                            DataNetDeviceInfo.SensorInfoList[5].SensorExists = false;

                        DataNetDeviceInfo.SensorInfoList[0].ActiveSensor =
                            DataNetDeviceInfo.SensorInfoList[1].ActiveSensor =
                            DataNetDeviceInfo.SensorInfoList[2].ActiveSensor =
                            DataNetDeviceInfo.SensorInfoList[3].ActiveSensor =
                            DataNetDeviceInfo.SensorInfoList[4].ActiveSensor =
                            DataNetDeviceInfo.SensorInfoList[5].ActiveSensor = false;
                        break;

                    // A DNL804 ends with only slot 2 existing and active; slots 0, 1 and 3 to 5
                    // are cleared.
                    case DeviceTypeEnum.DNL804:

                        DataNetDeviceInfo.SensorInfoList[3].SensorExists =
                            DataNetDeviceInfo.SensorInfoList[4].SensorExists =
                            DataNetDeviceInfo.SensorInfoList[5].SensorExists = false;
                        DataNetDeviceInfo.SensorInfoList[3].ActiveSensor =
                            DataNetDeviceInfo.SensorInfoList[4].ActiveSensor =
                            DataNetDeviceInfo.SensorInfoList[5].ActiveSensor = false;

                        DataNetDeviceInfo.SensorInfoList[2].SensorExists =
                            DataNetDeviceInfo.SensorInfoList[2].ActiveSensor = true;

                        // Slot 2 is forced to the Current type only when the device is unknown, so
                        // a known device keeps the sensor type it already had.
                        if (DataNetDeviceInfo.UnknownDevice)
                            DataNetDeviceInfo.SensorInfoList[2].SetSensorTypeInfo(SensorTypeEnum.Current);

                        DataNetDeviceInfo.SensorInfoList[0].SensorExists =
                            DataNetDeviceInfo.SensorInfoList[1].SensorExists = false;


                        DataNetDeviceInfo.SensorInfoList[0].ActiveSensor =
                            DataNetDeviceInfo.SensorInfoList[1].ActiveSensor = DataNetDeviceInfo.SensorInfoList[3].ActiveSensor =
                            DataNetDeviceInfo.SensorInfoList[4].ActiveSensor = DataNetDeviceInfo.SensorInfoList[5].ActiveSensor = false;
                        break;

                    case DeviceTypeEnum.DNL810:
                        DataNetDeviceInfo.SensorInfoList[0].SensorExists =
                            DataNetDeviceInfo.SensorInfoList[1].SensorExists = true;

                        DataNetDeviceInfo.SensorInfoList[2].SensorExists =
                            DataNetDeviceInfo.SensorInfoList[3].SensorExists =
                            DataNetDeviceInfo.SensorInfoList[4].SensorExists =
                            DataNetDeviceInfo.SensorInfoList[5].SensorExists = false;

                        DataNetDeviceInfo.SensorInfoList[2].ActiveSensor =
                            DataNetDeviceInfo.SensorInfoList[3].ActiveSensor =
                            DataNetDeviceInfo.SensorInfoList[4].ActiveSensor =
                            DataNetDeviceInfo.SensorInfoList[5].ActiveSensor = false;

                        DataNetDeviceInfo.SensorInfoList[0].ActiveSensor =
                            DataNetDeviceInfo.SensorInfoList[1].ActiveSensor = true;
                        break;

                    case DeviceTypeEnum.DNL808:
                        // A DNL808 also uses only slot 2, but unlike the DNL804 its type is forced
                        // to Dimmer whether or not the device is unknown.
                        DataNetDeviceInfo.SensorInfoList[2].SensorExists =
                           DataNetDeviceInfo.SensorInfoList[2].ActiveSensor = true;
  
                        DataNetDeviceInfo.SensorInfoList[2].SensorType = SensorTypeEnum.Dimmer;
                        DataNetDeviceInfo.SensorInfoList[2].SetSensorTypeInfo(SensorTypeEnum.Dimmer);

                        DataNetDeviceInfo.SensorInfoList[0].SensorExists =
                            DataNetDeviceInfo.SensorInfoList[1].SensorExists =
                            DataNetDeviceInfo.SensorInfoList[3].SensorExists =
                            DataNetDeviceInfo.SensorInfoList[4].SensorExists =
                            DataNetDeviceInfo.SensorInfoList[5].SensorExists = false;

                        DataNetDeviceInfo.SensorInfoList[0].ActiveSensor =
                            DataNetDeviceInfo.SensorInfoList[1].ActiveSensor =
                            DataNetDeviceInfo.SensorInfoList[3].ActiveSensor =
                            DataNetDeviceInfo.SensorInfoList[4].ActiveSensor =
                            DataNetDeviceInfo.SensorInfoList[5].ActiveSensor = false;
                        break;

                    
                   // DNL809 falls through with no changes, so its slot flags stay as set
                   // elsewhere.
                   case DeviceTypeEnum.DNL809:
                        break;

                    case DeviceTypeEnum.DNL910:
                        // Marks all six slots as existing, then clears slot 1 just below. The
                        // result is that slots 0 and 2 to 5 exist, while slot 1 is absent and
                        // inactive. ActiveSensor on the other slots is not touched.
                        DataNetDeviceInfo.SensorInfoList[0].SensorExists =
                            DataNetDeviceInfo.SensorInfoList[1].SensorExists =
                            DataNetDeviceInfo.SensorInfoList[2].SensorExists =
                            DataNetDeviceInfo.SensorInfoList[3].SensorExists =
                            DataNetDeviceInfo.SensorInfoList[4].SensorExists =
                            DataNetDeviceInfo.SensorInfoList[5].SensorExists =
                            true;

                        DataNetDeviceInfo.SensorInfoList[1].SensorExists = false;

                        DataNetDeviceInfo.SensorInfoList[1].ActiveSensor = false;
                        break;

                    case DeviceTypeEnum.DNL920:

                        // All six slots exist. Only SensorExists is written here, so each slot's
                        // ActiveSensor keeps its earlier value.
                        DataNetDeviceInfo.SensorInfoList[0].SensorExists =
                            DataNetDeviceInfo.SensorInfoList[1].SensorExists =
                            DataNetDeviceInfo.SensorInfoList[2].SensorExists =
                            DataNetDeviceInfo.SensorInfoList[3].SensorExists =
                            DataNetDeviceInfo.SensorInfoList[4].SensorExists =
                            DataNetDeviceInfo.SensorInfoList[5].SensorExists =
                            true;
                        break;

                    // DNL910PA gets the same layout as DNL910: every slot except slot 1 exists.
                    case DeviceTypeEnum.DNL910PA:

                        DataNetDeviceInfo.SensorInfoList[0].SensorExists =
                            DataNetDeviceInfo.SensorInfoList[1].SensorExists =
                            DataNetDeviceInfo.SensorInfoList[2].SensorExists =
                            DataNetDeviceInfo.SensorInfoList[3].SensorExists =
                            DataNetDeviceInfo.SensorInfoList[4].SensorExists =
                            DataNetDeviceInfo.SensorInfoList[5].SensorExists = true;

                        DataNetDeviceInfo.SensorInfoList[1].SensorExists = false;

                        DataNetDeviceInfo.SensorInfoList[1].ActiveSensor = false;
                        break;

                    // DNL920PA gets the same layout as DNL920: all six slots exist and their
                    // active state is left alone.
                    case DeviceTypeEnum.DNL920PA:
                        DataNetDeviceInfo.SensorInfoList[0].SensorExists =
                            DataNetDeviceInfo.SensorInfoList[1].SensorExists =
                            DataNetDeviceInfo.SensorInfoList[2].SensorExists =
                            DataNetDeviceInfo.SensorInfoList[3].SensorExists =
                            DataNetDeviceInfo.SensorInfoList[4].SensorExists =
                            DataNetDeviceInfo.SensorInfoList[5].SensorExists =
                            true;
                        break;

                    // USB910 gets the same layout as DNL910, with slot 1 removed.
                    case DeviceTypeEnum.USB910:
                        DataNetDeviceInfo.SensorInfoList[0].SensorExists =
                            DataNetDeviceInfo.SensorInfoList[1].SensorExists =
                            DataNetDeviceInfo.SensorInfoList[2].SensorExists =
                            DataNetDeviceInfo.SensorInfoList[3].SensorExists =
                            DataNetDeviceInfo.SensorInfoList[4].SensorExists =
                            DataNetDeviceInfo.SensorInfoList[5].SensorExists = true;

                        DataNetDeviceInfo.SensorInfoList[1].SensorExists = false;

                        DataNetDeviceInfo.SensorInfoList[1].ActiveSensor = false;
                        break;

                    // USB920 gets the same layout as DNL920.
                    case DeviceTypeEnum.USB920:
                        DataNetDeviceInfo.SensorInfoList[0].SensorExists =
                            DataNetDeviceInfo.SensorInfoList[1].SensorExists =
                            DataNetDeviceInfo.SensorInfoList[2].SensorExists =
                            DataNetDeviceInfo.SensorInfoList[3].SensorExists =
                            DataNetDeviceInfo.SensorInfoList[4].SensorExists =
                            DataNetDeviceInfo.SensorInfoList[5].SensorExists =
                            true;
                        break;

                    // DNR800 is handled like the router and coordinator, with no sensor slots.
                    case DeviceTypeEnum.DNR800:
                        DataNetDeviceInfo.SensorInfoList[0].SensorExists =
                            DataNetDeviceInfo.SensorInfoList[1].SensorExists =
                            DataNetDeviceInfo.SensorInfoList[2].SensorExists =
                            DataNetDeviceInfo.SensorInfoList[3].SensorExists =
                            DataNetDeviceInfo.SensorInfoList[4].SensorExists =
                            DataNetDeviceInfo.SensorInfoList[5].SensorExists = false;

                        DataNetDeviceInfo.SensorInfoList[0].ActiveSensor =
                            DataNetDeviceInfo.SensorInfoList[1].ActiveSensor =
                            DataNetDeviceInfo.SensorInfoList[2].ActiveSensor =
                            DataNetDeviceInfo.SensorInfoList[3].ActiveSensor =
                            DataNetDeviceInfo.SensorInfoList[4].ActiveSensor =
                            DataNetDeviceInfo.SensorInfoList[5].ActiveSensor = false;
                        break;
                }
            }
            catch (Exception Error)
            {
                // The exception is written to the GenericDevice log and to this coordinator's log
                // and is not rethrown, so the caller continues even if the flags were only partly
                // updated.
                GenericDevice.WriteToLog("SetDeviceSensors Exception, Error = " + Error.Message);

                // don't want error out of here
                WriteToLog("SetDeviceSensors: Error = " + Error.Message+"\r\n");

                // The message box is modal and appears only when debug messages are enabled in the
                // base settings.
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    DialogResult Result = MessageBox.Show("SetDeviceSensors: Error = " + Error.Message, SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        /// <summary>
        /// Fetches the next command into CurrentCommand and QueueListState. If that command needs
        /// the device's data file loaded first, it loads the file and fetches again. For example,
        /// the queue yields command A with LoadDataFromFile set; the load succeeds, so LoadAgain
        /// becomes true and the loop fetches again. The next command, B, lacks the flag, so
        /// LoadAgain becomes false and the loop exits with CurrentCommand set to B.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        void GetNextCommandInfo()
        {
            // A nested call, for example one reached through LoadDeviceDataFile or a timer,
            // returns at once and leaves CurrentCommand unchanged.
            if (inGetNextCommandInfofunc)   // this checks to see if we are reentrant - don't want this
                return;

            inGetNextCommandInfofunc = true;

            try
            {
                bool LoadAgain = false;

                do
                {
                    // CurrentCommand and QueueListState are passed by ref and overwritten by the
                    // queue list on each pass.
                    MyDeviceCommandQueueEntitiesList.GetNextCommandInfo(
                                     ref CurrentCommand, ref QueueListState);

                    if ((CurrentCommand != null) && (CurrentCommand.DataNetDeviceInfo != null)
                        && (CurrentCommand.LoadDataFromFile))
                    {
                        // LoadDeviceDataFile returns false only when a load is already in
                        // progress. In that case continue jumps straight to the while test with
                        // LoadAgain unchanged: on the first pass the loop ends, and after an
                        // earlier successful load it fetches again.
                        if (LoadDeviceDataFile(CurrentCommand.DataNetDeviceInfo))
                            LoadAgain = true;   // get another command info
                        else
                            continue;
                    }
                    else
                        LoadAgain = false;
                }
                while (LoadAgain);
            }

            catch (Exception Error)
            {
                DataNetBase.Devices.GenericDevice.WriteToLog("GetNextCommandInfo Exception, Error = " + Error.Message);

                // don't want error out of here
                WriteToLog("GetNextCommandInfo: Error = " + Error.Message+"\r\n");

                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                    MessageBox.Show("GetNextCommandInfo: Error = " + Error.Message, SettingsFile.BaseSettings.ProductName);
            }
            finally
            {
                // The flag is cleared in finally so that an exception cannot leave every later
                // call blocked.
                inGetNextCommandInfofunc = false;
            }
        }

        /// <summary>
        /// Returns false only when another load is already running. Every other path returns true,
        /// including the exception path, and every such path marks the device as received and
        /// notifies the queue list.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        protected bool LoadDeviceDataFile(DataNetDevice DataNetDeviceInfo)
        {
            if (inLoadDataFileFunc)
                return (false);

            try
            {
                // The stored data is loaded only once per device. After ReceivedStatus is set,
                // later calls skip straight to the completion steps.
                if (DataNetDeviceInfo.ReceivedStatus == false)
                {
                    if (DataNetDeviceInfo.DataLoggerStatus != null)
                    {
                        // A pending data logger status is applied to the alarm state first and
                        // then cleared, so the same status is not applied twice.
                        UpdateAlarmStatus(DataNetDeviceInfo, DataNetDeviceInfo.DataLoggerStatus, ref DataNetDeviceInfo.AlarmIndex, DateTime.Now, 0);
                        DataNetDeviceInfo.DataLoggerStatus = null;
                    }


                    // The guard is raised only after the alarm update, so it covers the sensor
                    // loading and completion steps.
                    inLoadDataFileFunc = true;

                    WriteToLog("LoadDevataFile: Didn't receive the data logger set up info;" +
                         ", so loading the sensor data.\r\n");

                    // see if any sensor information is available
                    bool LoadData = true;
                    // A single slot with any samples in memory is enough to skip the file load for
                    // the whole device, so samples already held are not replaced.
                    foreach (SensorInformation SensorInfo in DataNetDeviceInfo.SensorInfoList)
                    {
                        if (SensorInfo.SampleTimeArray.Count > 0)
                        {
                            LoadData = false;
                            break;
                        }
                    }

                    if (LoadData)
                        DataNetDeviceInfo.LoadSensorInfo<DataNetDevice>(DateTime.Now);
                }

                // Set before notifying the queue list, so the device already counts as received
                // when DataFileWasLoaded runs.
                DataNetDeviceInfo.ReceivedStatus = true;

                DataFileWasLoaded(DataNetDeviceInfo);
                WriteToLog("LoadDevataFile: Loaded the sensor data\r\n");

                // The guard is released before UpdateIconState.
                inLoadDataFileFunc = false;

                DataNetDeviceInfo.UpdateIconState();

                return (true);
            }
            catch (Exception Error)
            {
                GenericDevice.WriteToLog("LoadDevataFile Exception, Error = " + Error.Message);

                // don't want error out of here
                WriteToLog("LoadDevataFile: Error = " + Error.Message+"\r\n");
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    DialogResult Result = MessageBox.Show("LoadDevataFile: Error = " + Error.Message, SettingsFile.BaseSettings.ProductName);
                }

                // The exception path repeats the completion steps and also clears the guard, so
                // the device counts as received and the queue is notified even when loading
                // failed.
                DataNetDeviceInfo.ReceivedStatus = true;

                DataFileWasLoaded(DataNetDeviceInfo);
                WriteToLog("LoadDevataFile: Loaded the sensor data\r\n");

                inLoadDataFileFunc = false;

                return (true);
            }
        }

        /// <summary>
        /// Removes at most one entry per call: the first child whose NetworkID matches. Any later
        /// entries with the same ID stay in the list.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        void RemoveChildNetworkIDFromList(ushort NetworkID)
        {
            DiscoveredChildInformation Item;

            Item = DiscoveredChildrenNetworkIDList.Find(delegate(DiscoveredChildInformation Record)
            { return Record.NetworkID == NetworkID; });

            DiscoveredChildrenNetworkIDList.Remove(Item);
        }

        /// <summary>
        /// Passes the loaded-device notice on to the command queue list.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        void DataFileWasLoaded(DataNetDevice CurrentDataNetDeviceInfo)
        {
            MyDeviceCommandQueueEntitiesList.DataFileWasLoaded(CurrentDataNetDeviceInfo);
        }

        /// <summary>
        /// Marks the device as online and logs the answer. The queue list is told that the full
        /// answer arrived before SendCommandsTimerProcess runs, so the sending step works from the
        /// updated queue state.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        void AnswerReceived(DataNetDevice CurrentDataNetDeviceInfo)
        {
            CurrentDataNetDeviceInfo.Offline = false;

            CurrentDataNetDeviceInfo.UpdateIconState();

            WriteToLog(CurrentDataNetDeviceInfo.GetLogInfoStampStr() + " Answer Received\r\n");

            MyDeviceCommandQueueEntitiesList.FullAnswerWasReceived(CurrentDataNetDeviceInfo);

            SendCommandsTimerProcess();        
        }

        /// <summary>
        /// Follows the same steps as AnswerReceived, but passes MemoryAddress to the queue list's
        /// overload. Its log line also reads "Answer Received".
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        void FirmwarePacketWasReceived(DataNetDevice CurrentDataNetDeviceInfo, int MemoryAddress)
        {
            CurrentDataNetDeviceInfo.Offline = false;

            CurrentDataNetDeviceInfo.UpdateIconState();

            WriteToLog(CurrentDataNetDeviceInfo.GetLogInfoStampStr() + " Answer Received\r\n");

            MyDeviceCommandQueueEntitiesList.FullAnswerWasReceived(CurrentDataNetDeviceInfo, MemoryAddress);

            SendCommandsTimerProcess();
        }

        /// <summary>
        /// Any packet marks the device as online and refreshes its icon. The queue list is told,
        /// and sending resumes, only when the device's current command is DownloadUnsentData. A
        /// packet that arrives while no command or a different command is current goes no further.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        void DownloadDataPacketWasReceived(DataNetDevice CurrentDataNetDeviceInfo, bool LastPacket)
        {
            CurrentDataNetDeviceInfo.Offline = false;

            CurrentDataNetDeviceInfo.UpdateIconState();

            if (CurrentDataNetDeviceInfo.CommandQueue != null)
            {
                CommandParameters Command;
                Command = CurrentDataNetDeviceInfo.CommandQueue.GetCurrentCommand();

                if (Command != null)
                {
                    if (Command.CommandOpCode == OpCodeEnum.DownloadUnsentData)
                    {
                        WriteToLog(CurrentDataNetDeviceInfo.GetLogInfoStampStr() + 
                            " Data Packet Received, LastPacket =" + LastPacket.ToString() + "\r\n");

                        // Once the last packet arrives, DownloadAllDataUponDiscovery is cleared.
                        if (LastPacket)
                            CurrentDataNetDeviceInfo.DownloadAllDataUponDiscovery = false;

                        MyDeviceCommandQueueEntitiesList.DownloadDataPacketWasReceived(
                            CurrentDataNetDeviceInfo, LastPacket);

                        SendCommandsTimerProcess();
                    }
                }
            }
        }

    }
}
