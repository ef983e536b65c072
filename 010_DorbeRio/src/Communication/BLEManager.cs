/*
 * Keeps one Bluetooth LE connection point for BT06 loggers: it opens the wcl manager, fetches the
 * LE radio and starts a beacon watcher whose manufacturer frames are routed by address to the
 * registered advertisement devices. Outgoing commands are copied into a queue under
 * CommandQueueLock, and a timer drains one command per tick, sending it after the lock is
 * released. It also counts the active BT06 devices among the registered ones against
 * MAX_ACTIVE_DEVICES, either deactivating one or warning the user.
 */
using DataNetBase.Devices;
using DorbeRio.Devices;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using wclBluetooth;
using static DorbeRio.Devices.BT06Opcodes;

namespace DorbeRio.Communication
{
    /// <summary>
    /// One queued send: the device that will transmit it and its own copy of the bytes, made in
    /// AddSendCommandAction.
    /// </summary>
    public class SendCommandAction
    {
        public BT06Device bt06Device;
        public byte[] data = null;
        public BT06Commands command;
    }

    public class BLEManager
    {
        /// <summary>
        /// Limit used by both active-device checks; a count equal to or above it triggers action,
        /// so with 4 a fourth active device already counts as full.
        /// </summary>
        public  static int MAX_ACTIVE_DEVICES = 4;
        
        public static bool BLEBusy = false;
        
        public static Queue<uint> SetupQueue = new Queue<uint>();

        private wclBluetoothManager wclManager;
        private wclBluetoothRadio Radio;
        private wclBluetoothLeBeaconWatcher wclBluetoothLeBeaconWatcher;

        /// <summary>
        /// Devices whose advertisements are parsed when a matching manufacturer frame arrives.
        /// </summary>
        private List<BT06Device> advertismentDevices;
        /// <summary>
        /// Devices counted by the active-device checks; the Register methods keep out duplicates by
        /// Contains.
        /// </summary>
        private List<BT06Device> bluetoothDevices;

        /// <summary>
        /// Read and written only while CommandQueueLock is held.
        /// </summary>
        private Queue<SendCommandAction> sendCommandsQueue;

        /// <summary>
        /// Timer period in milliseconds: three commands queued together are sent at about 0, 2000
        /// and 4000 ms after the timer starts.
        /// </summary>
        const int SEND_COMMANDS_INTERVAL = 2000;

        protected
          object CommandQueueLock = new object();
        /// <summary>
        /// Created on the first successful enqueue with no start delay, so the first command goes
        /// out almost at once.
        /// </summary>
        private System.Threading.Timer sendCommandsTimer = null;

        /// <summary>
        /// The radio is fetched before StartListeningForAdvert, which itself calls GetRadio again
        /// and hands that radio to the watcher.
        /// </summary>
        public BLEManager()
        {
            bluetoothDevices = new List<BT06Device>();
            wclManager = new wclBluetoothManager();
            wclManager.Open(true);            
            // A nonzero result is only logged; construction goes on.
            int result = wclManager.GetLeRadio(out Radio);
            if (result != 0)
            {
                MicroXDevice.WriteToLog("BLEManager error getting radio: " + result.ToString());
                MicroXDevice.WriteToLogFile("BLEManager error getting radio: " + result.ToString());
            }
            advertismentDevices = new List<BT06Device>();
            StartListeningForAdvert();
            sendCommandsQueue = new Queue<SendCommandAction>();            
        }

        public wclBluetoothManager GetManager()
        {
            return wclManager;
        }

        public void Close()
        {
            Log("BLEMnager close");
            wclManager.Close();
        }

        /// <summary>
        /// Fetches the LE radio again on every call, turns it on and logs its HCI and LMP versions;
        /// on failure it logs and returns whatever Radio then holds.
        /// </summary>
        public wclBluetoothRadio GetRadio()
        {
            int result = wclManager.GetLeRadio(out Radio);
            if (result != 0)
            {
                MicroXDevice.WriteToLog("BLEManager error getting radio: " + result.ToString());
                MicroXDevice.WriteToLogFile("BLEManager error getting radio: " + result.ToString());
            }
            else
            {
                Radio.TurnOn();
                byte hciMajor;
                ushort hciMinor;
                Radio.GetHciVersion(out hciMajor, out hciMinor);
                MicroXDevice.WriteToLog("BLEManager HCI version: " + hciMajor.ToString() + "." + hciMinor.ToString());
                MicroXDevice.WriteToLogFile("BLEManager HCI version: " + hciMajor.ToString() + "." + hciMinor.ToString());
                // The HCI variables are reused to receive the LMP version.
                Radio.GetLmpVersion(out hciMajor, out hciMinor);
                MicroXDevice.WriteToLog("BLEManager LMP version: " + hciMajor.ToString() + "." + hciMinor.ToString());
                MicroXDevice.WriteToLogFile("BLEManager LMP version: " + hciMajor.ToString() + "." + hciMinor.ToString());
            }
            return Radio;
        }

        public void RegisterBluetoothDevice(BT06Device device)
        {
            if (!bluetoothDevices.Contains(device))
                bluetoothDevices.Add(device);
        }

        public void RegisterAdvertismentDevice(BT06Device device)
        {
            if(!advertismentDevices.Contains(device))
                advertismentDevices.Add(device);
        }

        /// <summary>
        /// Removes the device from both lists, so it stops getting advertisements and is no longer
        /// counted as active.
        /// </summary>
        public void UnRegisterAdvertismentDevice(BT06Device device)
        {
            if (advertismentDevices.Contains(device))
                advertismentDevices.Remove(device);
            if (bluetoothDevices.Contains(device))
                bluetoothDevices.Remove(device);
        }

        /// <summary>
        /// The null check lets the watcher be created and subscribed only once; if Start fails, the
        /// watcher stays assigned, so later calls do not try again.
        /// </summary>
        public void StartListeningForAdvert()
        {
            if (wclBluetoothLeBeaconWatcher == null)
            {
                wclBluetoothLeBeaconWatcher = new wclBluetoothLeBeaconWatcher();
                wclBluetoothLeBeaconWatcher.OnManufacturerRawFrame += wclBluetoothLeBeaconWatcher_OnManufacturerRawFrame;
                // Starts active scanning on the radio returned by GetRadio, which also turns that
                // radio on.
                int result = wclBluetoothLeBeaconWatcher.Start(GetRadio(), wclBluetoothLeScanningMode.smActive, 0x00BD, 0x001D);
                if (result != 0)
                {
                    Log("BT06Device error starting beacon");
                }
            }
            
        }

        private void wclBluetoothLeBeaconWatcher_OnAdvertisementRawFrame(object Sender, long Address, long Timestamp, sbyte Rssi, byte DataType, byte[] Data)
        {
        }

        /// <summary>
        /// Each registered device whose btAddress equals the address in uppercase hex (0x1A2B gives
        /// "1A2B") parses the frame, so several matching devices all receive it.
        /// </summary>
        private void wclBluetoothLeBeaconWatcher_OnManufacturerRawFrame(object Sender, long Address, long Timestamp, sbyte Rssi, ushort CompanyId, byte[] Data)
        {
            foreach (BT06Device device in advertismentDevices)
            {
                if (device.btAddress == Address.ToString("X2"))
                {
                    device.ParseAdvertisment(Data);
                }                
            }
        }


        /// <summary>
        /// Waits up to 500 ms for the queue lock; if the lock is not taken, the command is dropped
        /// with no log. The data is copied, so the caller may reuse its buffer; a null sendData
        /// throws inside the try and is logged, and the lock is still released.
        /// </summary>
        public void AddSendCommandAction(BT06Device device, byte[] sendData, BT06Commands command)
        {
            TimeSpan theKey = TimeSpan.FromMilliseconds((double)500);
            bool success = false;

            try
            {
                // TryEnter includes a timeout value:             
                System.Threading.Monitor.TryEnter(CommandQueueLock, theKey, ref success);
                if (success)
                {
                    if (sendCommandsTimer == null)
                        sendCommandsTimer = new System.Threading.Timer(OnSendCommandsTimer, null, 0, SEND_COMMANDS_INTERVAL);

                    SendCommandAction send = new SendCommandAction();
                    send.bt06Device = device;
                    send.data = new byte[sendData.Length];
                    sendData.CopyTo(send.data, 0);
                    sendCommandsQueue.Enqueue(send);
                }
                
            }
            catch (Exception e)
            {
                Log("AddSendCommandAction ERROR: " + e.Message);
            }
            finally
            {
                // Always Release the lock, but only if TryEnter succeeded.
                if (success)
                {
                    System.Threading.Monitor.Exit(CommandQueueLock);
                }
            }
            
        }

        /// <summary>
        /// Runs on a timer thread and sends at most one command per tick, so a burst of enqueues is
        /// spread out at SEND_COMMANDS_INTERVAL.
        /// </summary>
        private void OnSendCommandsTimer(object stateInfo)
        {
            TimeSpan theKey = TimeSpan.FromMilliseconds((double)500);
            bool success = false;

            try
            {
                // TryEnter includes a timeout value:             
                System.Threading.Monitor.TryEnter(CommandQueueLock, theKey, ref success);
                if(success)
                {
                    SendCommandAction sendCommand = null;
                    if (sendCommandsQueue.Count > 0)
                        sendCommand = sendCommandsQueue.Dequeue();
                    // Sending happens after the lock is released, so a slow send does not hold
                    // back new enqueues.
                    System.Threading.Monitor.Exit(CommandQueueLock);
                    // Clearing success stops the finally block from releasing the lock a second
                    // time, since it was already released above; an exception thrown by the send
                    // is then only logged.
                    success = false;
                    if (sendCommand != null)
                        sendCommand.bt06Device.SendToLoggerFromQueue(sendCommand.data);
                }
            }
            catch (Exception e)
            {
                Log("OnSendCommandsTimer ERROR: " + e.Message);
            }
            finally
            {
                // Always Release the lock, but only if TryEnter succeeded.
                if (success)
                { System.Threading.Monitor.Exit(CommandQueueLock); }
            }
        }


        public void Log(string str)
        {
            MicroXDevice.WriteToLog("[BLEManager]: " + str);
            MicroXDevice.WriteToLogFile("[BLEManager]: " + str);
        }

        /// <summary>
        /// Each GetRadio call fetches the radio again, turns it on and logs its versions, so this
        /// check does all of that twice.
        /// </summary>
        public bool BLESupported()
        {
            if (GetRadio() == null)
                return false;
            if (GetRadio().LeSupported == false)
                return false;
            
            return true;
        }

        /// <summary>
        /// Counts the active BT06 devices. device keeps the first active one and offlineDevice the
        /// last active one that is offline. At or above the limit, the offline one is deactivated
        /// first; for example, four active devices with the second offline deactivate the second,
        /// and with none offline the first. An item that is not a MicroXDevice gives null and
        /// throws, which the empty catch skips.
        /// </summary>
        public void VerifyActiveBluetoothDevices()
        {
            int activeDevicesCount = 0;
            BT06Device device = null;
            BT06Device offlineDevice = null;

            foreach (var item in bluetoothDevices)
            {                
                try
                {
                    MicroXDevice bt06Device = item as MicroXDevice;
                    if (bt06Device.DeviceType == DeviceTypes.Enums.BT06)
                    {
                        BT06Device checkDevice = (BT06Device)bt06Device;
                        if (checkDevice.ActiveDevice == true)
                        {
                            ++activeDevicesCount;
                            if (device == null)
                                device = (BT06Device)bt06Device;

                            if (checkDevice.Offline == true)
                                offlineDevice = (BT06Device)bt06Device;
                        }                        
                    }
                }
                catch (Exception) { }
            }
            if (activeDevicesCount >= MAX_ACTIVE_DEVICES)
            {
                if (offlineDevice != null)
                    offlineDevice.DeactivateDevice();
                else if (device != null)
                    device.DeactivateDevice();
            }
        }

        /// <summary>
        /// Counts active BT06 devices as VerifyActiveBluetoothDevices does, but changes nothing: at
        /// or above the limit it shows a modal message and returns false, otherwise it returns
        /// true.
        /// </summary>
        public bool CheckNumberActiveBluetoothDevices()
        {
            int activeDevicesCount = 0;
            BT06Device device = null;
            BT06Device offlineDevice = null;

            foreach (var item in bluetoothDevices)
            {
                try
                {
                    MicroXDevice bt06Device = item as MicroXDevice;
                    if (bt06Device.DeviceType == DeviceTypes.Enums.BT06)
                    {
                        BT06Device checkDevice = (BT06Device)bt06Device;
                        if (checkDevice.ActiveDevice == true)
                        {
                            ++activeDevicesCount;
                            if (device == null)
                                device = (BT06Device)bt06Device;

                            if (checkDevice.Offline == true)
                                offlineDevice = (BT06Device)bt06Device;
                        }
                    }
                }
                catch (Exception) { }
            }
           
            if (activeDevicesCount >= MAX_ACTIVE_DEVICES)
            {
                System.Windows.Forms.MessageBox.Show("DataSuite supports simultaneous connection of up to four BluLite loggers.\r\n\r\nTo connect an additional BluLite, it is necessary to first deactivate one of the already active loggers.\r\n\r\nThis can be accomplished by right-clicking on the logger you wish to disconnect and choosing \"Deactivate\" from the context menu.");
                return false;
            }

            return true;
        }


        public async System.Threading.Tasks.Task<bool> VerifyDevice(int listIndex)
        {
            return false;
        }
       

    }
}
