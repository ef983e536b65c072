/*
 * Drives one Bluetooth LE temperature and humidity logger through a GATT client. It connects in
 * stages (connect, read services, read characteristics, subscribe), and each stage is raised again
 * on the thread that owns ParentForm. Outgoing work is queued as command enums. OnCommandsTimer
 * sends one command per tick, and each command becomes a framed byte packet that goes through the
 * shared BLE manager. Replies arrive as notifications and collect in a cyclic buffer.
 * DoAnalayzeReceivedData parses them, updates OpCodes.Status and the sensor lists, and removes
 * each acknowledged command from the setup, init, run or calibrate list. When one of those lists
 * empties, the timer finishes that sequence. Downloads, alarm checks, the emailed report and
 * calibration all hang off the same queue, the same tracking lists and the shared actionStage
 * field.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Runtime.Serialization;
using System.Windows.Forms;

using System.Threading.Tasks;
using System.Threading;
using wclBluetooth;
using wclCommunication;
using System.Runtime.InteropServices;

using DorbeRio.Communication;
using DorbeRio.Forms.BT06;
using DataNetBase.Forms;
using DorbeRio.SetupInformation;
using DorbeRio.Settings;
using DataNetBase.Communication;
using DorbeRio.Messages;
using System.ComponentModel;
using DataNetBase.Report;
using AuxiliaryLibrary;
using DorbeRio.Forms.Common.Calibration;
using DataNetBase.Sensors;
using DataNetBase.Devices;


namespace DorbeRio.Devices
{
    /// <summary>
    /// One instance per logger, keyed by its UID. Connection state, the command queue, the tracking
    /// lists and the last advertised readings all live on the instance, so every method here reads
    /// and writes the same fields.
    /// </summary>
    [Serializable]
    public class BT06Device : BluetoothLogger, ISerializable, ICalibration
	{
		public static Type Type => typeof(BT06Device);

		public static uint SerialNumberProductionIndex;
		public static int SamplesCapacity = 32768;

		#region Constructors
    /// <summary>
    /// Always throws, so an instance can only come from the UID constructor or from
    /// deserialization.
    /// </summary>
    public BT06Device() 
    {
    	throw new System.NotSupportedException();
		}

    /// <summary>
    /// The UID doubles as the Bluetooth address string handed to dsBLEDevice. ConnectEvent must be
    /// hooked here, because every connection stage is dispatched through c_Connect.
    /// </summary>
    public BT06Device(string UID)
      : base(UID)
		{
			CustomInitialization();
			DeviceType = DeviceTypes.Enums.BT06;
			ConnectEvent += new EventHandler<ConnectEventArgs>(c_Connect);
			dsBLEDevice.Addres_string = UID;
    }
    /// <summary>
    /// Deserialization does not call CustomInitialization. OpCodes, the setup form and the sensor
    /// setup are only built when CustomInitialization runs later, for example after the
    /// characteristics are found during connect.
    /// </summary>
    public BT06Device(SerializationInfo info, StreamingContext ctxt)
      : base(info, ctxt)
    {
      DeviceType = DeviceTypes.Enums.BT06;
      
			ConnectEvent += new EventHandler<ConnectEventArgs>(c_Connect);
    }
		#region Finalizer
		~BT06Device()
		{
			System.Diagnostics.StackTrace t = new System.Diagnostics.StackTrace();
			string str = Environment.StackTrace;
		}
		#endregion
		#endregion
		#region Public Overridden Properties
    public override DorbeRio.Settings.ProtocolTypeEnum Protocol
    {
      get { return DorbeRio.Settings.ProtocolTypeEnum.BT06; }
    }

		private wclBluetoothManager WCLManager
		{
			get { return CommunicationManager.BLEManager.GetManager(); }
		}
		#endregion
		#region Coperdinator

    /// <summary>
    /// Handlers are only wired when none is set yet, so calling this again keeps the first
    /// coordinator's handlers. CheckAlarms invokes SensorAlarmStatusChanged directly, so this must
    /// run before a running logger can change alarm state.
    /// </summary>
    public void SetCoordinator(Coordinator coordinator)
    {
      ParentCoordinator = coordinator;

      if (SensorAlarmStatusChanged == null)
        SensorAlarmStatusChanged = new SensorAlarmStatusChangedEventHandler(ParentCoordinator.SensorAlarmStatusChanged);
      if (DeviceAlarmStatusChanged == null)
        DeviceAlarmStatusChanged = new DeviceAlarmStatusChangedEventHandler(ParentCoordinator.DeviceAlarmStatusChanged);
    }
    #endregion
		#region public override methods
		/// <summary>
		/// The service UUID searched for among the services the client reads; no match ends the
		/// connection attempt in ConnectBT06ClientServices.
		/// </summary>
		internal readonly static Guid LoggerService = new Guid("6C400001-B5A3-F393-E0A9-E50E24DCCA9E");
		/// <summary>
		/// The read UUID picks the characteristic subscribed for notifications, and the write UUID
		/// picks the one every command frame is written to.
		/// </summary>
		internal Guid BT06_Characteristic_read_guid = new Guid("6C400003-B5A3-F393-E0A9-E50E24DCCA9E");
		internal Guid BT06_Characteristic_write_guid = new Guid("6C400002-B5A3-F393-E0A9-E50E24DCCA9E");

		/// <summary>
		/// Holds the address string set from the UID, and supplies the name used in connection log
		/// lines.
		/// </summary>
		private DataSuiteBluetoothDevice dsBLEDevice = new DataSuiteBluetoothDevice();
		private DataNetBase.Forms.ProcessingRequest processingRequest;

    /// <summary>
    /// The null checks let this run more than once without replacing an existing opcode list or
    /// setup form. The characteristic stage calls it on every successful connect, and each call
    /// repeats the sensor setup.
    /// </summary>
    protected override void CustomInitialization()
    {
			DeviceType = DeviceTypes.Enums.BT06;

			if (OpCodes == null)
				OpCodes = new DorbeRio.OpCodes.BT06.OpCodeList(this);

			if (SetupForm == null)
				SetupForm = new DorbeRio.Forms.BT06.SetupWrapper(this.UID, this);

      SetDeviceSensors();
    }

		/// <summary>
		/// Runs under SetSensorLock so concurrent calls cannot interleave edits of SensorInfoList.
		/// An exception is logged and swallowed, leaving the list partly set up.
		/// </summary>
		public override void SetDeviceSensors()
		{
			base.SetDeviceSensors();
			lock (SetSensorLock)
			{
				try
				{
					// Guarantees slots 0 and 1. The rest of the class reads temperature from index
					// 0 and humidity from index 1 without checking the count.
					if (SensorInfoList.Count == 0)
					{
						for (int i = 0; i < 2; i++)
							SensorInfoList.Add(new SensorInformation());
					}

					AddInternalDigitalTemperatureSensor();
					AddInternalHumiditySensor();

					// Every entry that is neither Celsius temperature nor ambient humidity is
					// marked as not existing. Entries of those two types are made active.
					for (int i = 0; i < SensorInfoList.Count; i++)
					{
						if (SensorInfoList[i].SensorType == DataNetBase.Sensors.SensorTypeEnum.ST_Temperature_Celsius ||
							SensorInfoList[i].SensorType == DataNetBase.Sensors.SensorTypeEnum.ST_AmbientHumidity_Percent)
							SensorInfoList[i].ActiveSensor = true;
						else
							SensorInfoList[i].SensorExists = false;
					}
				}
				catch (Exception ex)
				{
					Log("ERROR BT06 SetDeviceSensors - " + ex.Message);
				}
			}
		}

    /// <summary>
    /// Builds the multi-line status text shown for the device and pushed to the calibration dialog.
    /// A deactivated device gets only its header lines.
    /// </summary>
    internal override string CreateStringInfoWithData(bool ForCalibration)
    {
      string sInfo = "";

 			if (InSetup)
				sInfo = "In Setup, please wait...\r\n\r\n";
			else if (InStartRunningAfterSetup)
				sInfo = "Starting run...\r\n\r\n";

			sInfo += GetDeviceTypeName() + "\r\n";

			sInfo += GetSerialNumberFullString();

			sInfo += Comment + "\r\n";

			if (!ActiveDevice)
			{
				sInfo += "Deactivated\r\n";
				return sInfo;
			}

			if (BatteryLevel > 0)
				sInfo += this.GetBatteryString();

			if (!Offline)
				sInfo += GetFullVersionString();

			string str = "";

			// The advertised values start at NO_VAL (-1000), so a reading line appears only after
			// an advertisement or download has set it. Temperature is stored in Celsius and
			// converted for display, for example 25.0 C shows as 77.0 F when the app is not in
			// Celsius mode.
			if (in_AdvertisedTemperature > NO_VAL)
			{
				SensorInformation sInfo0 = SensorInfoList[0];

				str += sInfo0.SensorName + ": ";
				double tempVal = in_AdvertisedTemperature;
				if (!SettingsFile.BaseSettings.CelsiusMode)
					tempVal = DataNetBase.TemperatureConverter.CelsiusToFahrenheit(tempVal);
				str += tempVal.ToString(sInfo0.FormatString);
				str += sInfo0.SensorUnit;
				str += "\r\n";
			}

			if (in_AdvertisedHumidity > NO_VAL)
			{
				SensorInformation sInfo1 = SensorInfoList[1];

				str += sInfo1.SensorName + ": ";
				str += in_AdvertisedHumidity.ToString(sInfo1.FormatString);
				str += sInfo1.SensorUnit;
				str += "\r\n";
			}

			sInfo += str;

			return sInfo;

        }

		/// <summary>
		/// inFirmwareVersion is a float built in HandleReadDeviceInformation, so major 2 and minor
		/// 3 read as 2.03.
		/// </summary>
		internal override string GetFullVersionString()
		{
			return SettingsFile.BaseSettings.GetString("MSG541") + SettingsFile.BaseSettings.SPACE + this.inFirmwareVersion.ToString() + "\r\n";
		}
		/// <summary>
		/// Called once the init command list has emptied. It copies the logger's alarm limits from
		/// OpCodes.Status into the temperature (index 0) and humidity (index 1) sensor entries. It
		/// records a setup change only when a setup-info wrapper exists for that index.
		/// </summary>
		protected override void OnStatusArrived()
		{
			if (SensorInfoList.Count == 0)
				return;

			SensorInformation sInfo = SensorInfoList[0];
			sInfo.ActiveHighAlarm = sInfo.ActiveLowAlarm = OpCodes.Status.InternalTemperatureAlarm.Active;
			sInfo.HighAlarmValue = OpCodes.Status.InternalTemperatureAlarm.High.ToFloat();
			sInfo.LowAlarmValue = OpCodes.Status.InternalTemperatureAlarm.Low.ToFloat();
			sInfo.AlarmEnabled = OpCodes.Status.InternalTemperatureAlarm.Active;

			if (SensorsSetupInfoList.Count() > 0 && SensorsSetupInfoList[0] != null)
				SensorsSetupInfoList[0].AddSensorSetupInfoIfSetupWasChanged(new MicroXSensorSetupInformation(sInfo));
			
			sInfo = SensorInfoList[1];
			sInfo.ActiveHighAlarm = sInfo.ActiveLowAlarm = OpCodes.Status.InternalHumidityAlarm.Active;
			sInfo.HighAlarmValue = OpCodes.Status.InternalHumidityAlarm.High.ToFloat();
			sInfo.LowAlarmValue = OpCodes.Status.InternalHumidityAlarm.Low.ToFloat();
			sInfo.AlarmEnabled = OpCodes.Status.InternalHumidityAlarm.Active;

			if (SensorsSetupInfoList.Count() > 0 && SensorsSetupInfoList[1] != null)
				SensorsSetupInfoList[1].AddSensorSetupInfoIfSetupWasChanged(new MicroXSensorSetupInformation(sInfo));

			// Raises the data event before the device is marked Ready and online. It then stops
			// the connect flashing and starts the periodic GetTime keep-alive.
			InvokeDataArrivedEvent(null, new DataNetBase.Devices.GenericLoggerEventArgs(this));
			SetupInfoList.AddDeviceSetupInfoIfSetupWasChanged(this);
			ReceivedStatus = true;
			Offline = false;
			Ready = true;
			StopConnectTimer();
			StartKeepAliveTimer();
		}
		/// <summary>
		/// Returns OK at once. The real work runs in DoSetup, which waits its turn on the shared
		/// BLE manager. Putting the serial number in SetupQueue is what gives this device its turn,
		/// and OnCommandsTimer dequeues it when the setup list empties.
		/// </summary>
		public override DataNetBase.Devices.APIResult Setup()
		{
			Log("Start Setup");

			BLEManager.SetupQueue.Enqueue(SerialNumber);
			InSetup = true;

			// This first Stop is queued before the wait and is not tracked in setupList, so it can
			// be sent while another device still holds the BLE manager.
			AddCommandToQueue(BT06Opcodes.BT06Commands.Stop);
			DoSetup();
			return DataNetBase.Devices.APIResult.OK;
		}

		/// <summary>
		/// async void, so the caller never observes when setup starts or fails. Each command goes
		/// into the send queue and into setupList, and OnCommandsTimer treats setup as finished
		/// once every acknowledgment has removed its entry.
		/// </summary>
		async void DoSetup()
		{
			Log("Wait DoSetup. Busy: " + BLEManager.BLEBusy + "q count:" + BLEManager.SetupQueue.Count());
			if (BLEManager.SetupQueue.Count()>0)
				Log("Wait DoSetup peek:" + BLEManager.SetupQueue.Peek());

			if (Running)
			{
				StopDownloadLastTimer();
			}

			// && binds tighter than ||, so the loop waits while the manager is busy, or while more
			// than one device is queued and another serial number is at the head. With queue [A,
			// B], B polls every 50 ms until A has been dequeued and the manager is free.
			while (BLEManager.BLEBusy || BLEManager.SetupQueue.Count() > 1 && BLEManager.SetupQueue.Peek() != SerialNumber)
				await Task.Delay(50);

 			// Claims the shared manager. FinalizeDownload releases this flag, and so does
 			// OnCommandsTimer when the setup list empties.
 			BLEManager.BLEBusy = true;
            InSetup = true;

			Log("DoSetup continue");

			// Stop and ClearStorage are tracked, so setup cannot finish before the logger has
			// acknowledged both.
			AddCommandToQueue(BT06Opcodes.BT06Commands.Stop);
			AddSetupCommand(BT06Opcodes.BT06Commands.Stop);
			AddCommandToQueue(BT06Opcodes.BT06Commands.ClearStorage);
			AddSetupCommand(BT06Opcodes.BT06Commands.ClearStorage);

			// Storage settings are sent only when interval or unit differ from the last values
			// read back. The alarm and name blocks below follow the same rule, so an unchanged
			// setup sends just Stop, ClearStorage, SetTime, the report-string parts and
			// UpdateAllConfigurations.
			if(OpCodes.Status.Interval != OpCodes.Setup.Interval ||
				OpCodes.Status.Fahrenheit != OpCodes.Setup.Fahrenheit)
			{ 
				AddCommandToQueue(BT06Opcodes.BT06Commands.SetStorageInfo);
				AddSetupCommand(BT06Opcodes.BT06Commands.SetStorageInfo);
			}

			// An empty name is never sent, so clearing the name in the setup form leaves the
			// logger's name as it is.
			if (Comment != OpCodes.Setup.Comment && OpCodes.Setup.Comment.Length > 0)
			{
				AddCommandToQueue(BT06Opcodes.BT06Commands.SetBluetoothName);
				AddSetupCommand(BT06Opcodes.BT06Commands.SetBluetoothName);
			}

			if ((OpCodes.Setup.InternalTemperatureAlarm.Active != OpCodes.Status.InternalTemperatureAlarm.Active ||
				OpCodes.Setup.InternalTemperatureAlarm.High.Number != OpCodes.Status.InternalTemperatureAlarm.High.Number ||
				OpCodes.Setup.InternalTemperatureAlarm.Low.Number != OpCodes.Status.InternalTemperatureAlarm.Low.Number))
			{
				AddCommandToQueue(BT06Opcodes.BT06Commands.SetTemperatureAlarm);
				AddSetupCommand(BT06Opcodes.BT06Commands.SetTemperatureAlarm);
			}

			if ((OpCodes.Setup.InternalHumidityAlarm.Active != OpCodes.Status.InternalHumidityAlarm.Active ||
				OpCodes.Setup.InternalHumidityAlarm.High.Number != OpCodes.Status.InternalHumidityAlarm.High.Number ||
				OpCodes.Setup.InternalHumidityAlarm.Low.Number != OpCodes.Status.InternalHumidityAlarm.Low.Number))
			{
				AddCommandToQueue(BT06Opcodes.BT06Commands.SetHumidityAlarm);
				AddSetupCommand(BT06Opcodes.BT06Commands.SetHumidityAlarm);
			}

			AddCommandToQueue(BT06Opcodes.BT06Commands.SetTime);
			AddSetupCommand(BT06Opcodes.BT06Commands.SetTime);

			// Queues one tracked SendPDF part per 15 characters of the report string, ahead of
			// UpdateAllConfigurations.
			SendBoomerangString();

			// Queued last, so that, with one command sent per timer tick, it follows every setting
			// queued above.
			AddCommandToQueue(BT06Opcodes.BT06Commands.UpdateAllConfigurations);
			AddSetupCommand(BT06Opcodes.BT06Commands.UpdateAllConfigurations);
		}

		/// <summary>
		/// executes device run
		/// </summary>
		/// <returns>
		///                 The returned value reflects what were the result of the operation.
		///             </returns>
		public override DataNetBase.Devices.APIResult Run()
		{
			// A second call while already running is a no-op that reports success.
			if (Running)
				return DataNetBase.Devices.APIResult.OK;

			Log("BT06 Run");

			if (RunFromContextMenu)
				PreRun();

			RunFromContextMenu = false;

			runIsMainCFRAction = true;

			InitializeData();

			// An offline device gets DeviceOffline after the data has been initialized, and no
			// commands are queued.
			if (Offline)
				return DataNetBase.Devices.APIResult.DeviceOffline;

			RunAfterSetup = false;
			if (Ready && Runnable)
			{
				// ClearStorage, SetTime and UpdateAllConfigurations are tracked in runList. The
				// actual Run frame is queued only by OnCommandsTimer once all three are
				// acknowledged while actionStage is StartRun.
				AddCommandToQueue(BT06Opcodes.BT06Commands.ClearStorage);
				AddRunCommand(BT06Opcodes.BT06Commands.ClearStorage);

				AddCommandToQueue(BT06Opcodes.BT06Commands.SetTime);
				AddRunCommand(BT06Opcodes.BT06Commands.SetTime);

				AddCommandToQueue(BT06Opcodes.BT06Commands.UpdateAllConfigurations);
				AddRunCommand(BT06Opcodes.BT06Commands.UpdateAllConfigurations);

				actionStage = ActionStages.StartRun;
				// Blocks the calling thread for one second after the run sequence is queued.
				Thread.Sleep(1000);
			}
			else
				return DataNetBase.Devices.APIResult.NotReadyToRun;

			return DataNetBase.Devices.APIResult.OK;
		}

        public override void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            base.GetObjectData(info, ctxt);
        }

        /// <summary>
        /// Shows a battery overlay only at low or medium level; at higher levels, or when offline,
        /// it returns null.
        /// </summary>
        public override System.Drawing.Image BatteryImage
        {
            get
            {
                if (Offline)
                    return null;

                if (BatteryLevel <= LOW_BATTERY_LEVEL)
                    return DorbeRio.Properties.Resources.status_battery_1_map;
                if (BatteryLevel <= MED_BATTERY_LEVEL)
                    return DorbeRio.Properties.Resources.status_battery_2_map;

                return null;
            }
        }

        public override System.Drawing.Image DeviceOfflineImage
        {
            get
            {
                return DorbeRio.Properties.Resources.BluLite_map_new_dis;
            }
        }
        public override System.Drawing.Image DeviceOnlineImage
        {
            get
            {
                return DorbeRio.Properties.Resources.BluLite_map_new;
            }
        }

        /// <summary>
        /// While connecting, ConnectAnimationOn toggles on each connect-timer tick, so the icon
        /// alternates between the offline image and no image to flash. Otherwise the image follows
        /// Offline.
        /// </summary>
        internal override void UpdateImage()
		{
			if (actionStage == ActionStages.InConnecting)
			{
				if (ConnectAnimationOn)
					UpdateImage(DeviceOfflineImage);
				else
					UpdateImage(null);
				return;
			}

			if (DeviceIconBox != null)
			{
				if (Running)
				{
					if (AlarmStatus)
						DeviceIconBox.UpdateStateImage(DeviceOnlineImage, BatteryImage, null);
					else
						DeviceIconBox.UpdateStateImage(DeviceOnlineImage, BatteryImage, null);
				}
				else
					DeviceIconBox.UpdateStateImage(DeviceOnlineImage, BatteryImage, null);
			}

			if (Offline)
				UpdateImage(this.DeviceOfflineImage);
			else
				UpdateImage(this.DeviceOnlineImage);
		}

		internal override void ArchiveOnlineData(DataNetBase.Sensors.WorkerDelegate AlarmDelayWorkerMethod)
		{
			// Skipped while a download or any action stage is active, or while a tracked list
			// still has entries. Otherwise sample lists still being filled by a download would be
			// archived.
			if (Downloading || actionStage != ActionStages.None)
				return;

			if (DeviceIsBusy)
				return;

			base.ArchiveOnlineData(AlarmDelayWorkerMethod);
		}

		

		internal override void SaveDataFile()
		{
			// Same guards as ArchiveOnlineData, so the data file is not written while download or
			// command sequences are still under way.
			if (Downloading || actionStage != ActionStages.None)
				return;

			if (DeviceIsBusy)
				return;

			base.SaveDataFile();
		}

		/// <summary>
		/// Moves the downloaded parallel lists into the sensor entries. Index i in the timestamp,
		/// temperature and humidity lists describes the same sample, because ParseDownloadData
		/// appends to all three together.
		/// </summary>
		public void SaveBT06DataFile()
		{
			int SamplesToDownloadCount;
			SamplesToDownloadCount = in_numberOfDownloadSamples;

			Log("SaveBT06DataFile data size " + SamplesToDownloadCount);

			double temperature = 0, humidity = 0;
			// If fewer timestamps arrived than the logger announced, only the received ones are
			// stored. For example, 100 announced but 96 received stores 96.
			if (downloadTimestampList.Count < SamplesToDownloadCount)
			{
				Log("SaveBT06DataFile size error:" + downloadTimestampList.Count + " expected:" + SamplesToDownloadCount);
				SamplesToDownloadCount = downloadTimestampList.Count;
			}

			for (int i = 0; i < SamplesToDownloadCount; i++)
			{
				DateTime timestamp = downloadTimestampList[i];

				BeginSerialization(timestamp);
				// Pumps the message loop for each sample so the UI stays responsive during a long
				// save.
				Application.DoEvents();

				// Samples go to sensors by type, not by index, so the loop works wherever the
				// temperature and humidity entries sit in the list.
				for (int tsi = 0; tsi < SensorInfoList.Count; tsi++)
				{
					// internal temperature sensor
					if (SensorInfoList[tsi].SensorType == DataNetBase.Sensors.SensorTypeEnum.ST_Temperature_Celsius)
					{
						double d = downloadTemperatureSamplesList[i];
						SensorInfoList[tsi].Add(timestamp, (float)d);
						temperature = d;
					}
					// internal relative humidity sensor
					if (SensorInfoList[tsi].SensorType == DataNetBase.Sensors.SensorTypeEnum.ST_AmbientHumidity_Percent)
					{
						double d = downloadHumiditySamplesList[i];
						SensorInfoList[tsi].Add(timestamp, (float)d);
						humidity = d;
					}

				}
			}

			NewDataWasAddedSinceLastSave = true;
			// The last stored sample becomes the current reading, and CheckAlarms compares it with
			// the limits. An empty download leaves the current readings and alarm state as they
			// were.
			if (SamplesToDownloadCount > 0)
			{
				in_AdvertisedTemperature = temperature;
				in_AdvertisedHumidity = humidity;
				CheckAlarms();
			}
		}


		/// <summary>
		/// Activation may fail when the BLE manager refuses another active device, and then no
		/// connection is started. A device already connected and online is left as it is.
		/// </summary>
		public override void ConnectLogger()
		{
			if (!ActiveDevice)
			{
				if (ActivateDevice() != DataNetBase.Devices.APIResult.OK)
					return;
			}

			if (!BluetoothConnected || Offline)
			{
				StartConnectEvent(false, ConnectClientStages.Connect);
			}
		}
		private static async Task<T> DelayedResultTask<T>(TimeSpan delay)
		{
			await Task.Delay(delay);
			return default(T);
		}

		/// <summary>
		/// Only c_Connect subscribes in the shown code, so raising the event runs the handler for
		/// the requested stage.
		/// </summary>
		public event EventHandler<ConnectEventArgs> ConnectEvent;

		protected virtual void OnConnectEvent(ConnectEventArgs e)
		{
			ConnectEvent?.Invoke(this, e);
		}

		/// <summary>
		/// Dispatches a connection stage. GetServices and GetCharecterstics only arrive here
		/// through DoConnectionStage's timer.
		/// </summary>
		private void c_Connect(object sender, ConnectEventArgs e)
		{
			switch (e.Stage)
			{
				case ConnectClientStages.Connect:
					ConnectBT06(e.Reconnect);
					break;
				case ConnectClientStages.GetServices:
					ConnectBT06ClientServices();
					break;
				case ConnectClientStages.GetCharecterstics:
					ConnectBT06ClientCharcteristics();
					break;
			}
		}

		/// <summary>
		/// When called off the thread that owns ParentForm, it re-invokes itself there. Every
		/// connection stage handler therefore runs on that thread, whether it started from a timer,
		/// an advertisement or a library callback.
		/// </summary>
		public void StartConnectEvent(bool reconnect, ConnectClientStages stage)
		{
			if (ParentForm.InvokeRequired)
			{
				ParentForm.Invoke(new MethodInvoker(() =>
				{
					StartConnectEvent(reconnect, stage);
				}));
			}
			else
			{
				ConnectEventArgs e = new ConnectEventArgs();
				e.Reconnect = reconnect;
				e.Stage = stage;
				OnConnectEvent(e);
			}
		}

		/// <summary>
		/// Starts an asynchronous GATT connect. Success is reported later through
		/// OnBT06ClientConnected, so a true return value means only that no early failure occurred,
		/// not that the device is connected.
		/// </summary>
		public bool ConnectBT06(bool reconnect)
		{
			Log("BT06Device connect main start. Reconnect:" + reconnect);
			if (!ActiveDevice)
			{
				Log("Device Not Active");
				return true;
			}

			// Refuses to start while a reconnect is already marked. The flag is cleared by
			// ConnectionFailed, by a missing service and at the end of the characteristic stage.
			if (InReconnectConnectBT06)
			{
				Log("ConnectBT06 already in reconnect");
				return true;
			}

			InReconnectConnectBT06 = reconnect;
  			// Registers for advertisements on every attempt. ParseAdvertisment feeds readings and
  			// can itself start the next connection attempt.
  			CommunicationManager.BLEManager.RegisterAdvertismentDevice(this);

			if (BluetoothConnected)
				return true;

			if (actionStage == ActionStages.InConnecting)
			{
				Log("ConnectBT06 already in connect stage");
				return true;
			}

			// A reconnect keeps the current actionStage, so a reconnect during a download or run
			// sequence does not turn into a first-time connect.
			if(!reconnect)
				actionStage = ActionStages.InConnecting;

			// The connect timer both flashes the icon and enforces the CONNECTION_ATTEMPT_TIMEOUT
			// limit, so every path after this point must end in success or ConnectionFailed to
			// stop it.
			StartConnectTimer();
 
			StartAnalyzeDataTimer();

			wclBluetoothRadio r = GetRadio();
			if (r == null)
			{
 				Log("BT06Device failed to get radio");
				ConnectionFailed();
				return false;
			}

			// Without LE support the attempt fails at once and the user is told directly.
			bool leSupported = r.LeSupported;
			if (!leSupported)
			{
 				ConnectionFailed();
				MessageBox.Show("Bluetooth LE is not available on this computer.");
				return false;
  			}

			Log("ConnectBT06 connect client " + btAddress + " " + Comment);
			try {
				Connecting = true;
				// The client is created once per device object and reused. Handlers are removed
				// before being added, so repeated attempts do not attach duplicate connect
				// handlers.
				if (Client == null)
				{
					Log("ConnectBT06 create client");
					Client = new wclGattClient();
					Client.OnDisconnect += OnDeviceDisconnected;
					Client.OnConnect -= OnBT06ClientConnected;
					Client.OnConnect += OnBT06ClientConnected;
				}
    			// btAddress is read as a hexadecimal number, so a 12-digit hex address becomes the
    			// 48-bit value the client expects. A non-hex address throws and lands in the catch
    			// below.
    			Client.Address = Convert.ToInt64(btAddress, 16);
     			// do not call ReadCharacteristicValue automatically,
				// wait for response from notifications
				Client.ConnectOnRead = false;

				// do not turn ON automatically Notifications/Indications
				Client.ForceNotifications = false;

				ActiveDevice = true;
    			CommunicationManager.BLEManager.RegisterBluetoothDevice(this);
				// On a reconnect the existing link is dropped before a new connect is issued.
				if (InReconnectConnectBT06)
				{
					Client.Disconnect();
				}
				int error = Client.Connect(r);
				if (error != wclErrors.WCL_E_SUCCESS)
				{
					Log("ConnectBT06 Error connecting client " + btAddress + " res: " + error);
					// The retry error code consumes one of NUM_CONNECTION_ATTEMPTS retries (10)
					// and restarts from the Connect stage. Any other error, or no retries left,
					// fails the attempt and resets the counter to 10.
					if (error == CONNECT_RETRY_ERROR && ConnectionAttempts > 0)
					{
						ConnectionAttempts--;
						if (!reconnect)
							actionStage = ActionStages.None;
						StartConnectEvent(false, ConnectClientStages.Connect);
					}
					else
						ConnectionFailed();
				}
				else
					Log("ConnectBT06 connecting client... " + btAddress);
			}
				catch (Exception ex)
			{
				Log("ConnectBT06 Exception " + ex.Message);
			}

			// A null client here is reported to the user only after the first connection has been
			// made. On the very first attempt the failure stays silent.
			if (Client == null)
    		{
				Log("ConnectBT06 bleDevice null");
				if (!firstConnection)
				{
					actionStage = ActionStages.None;
					MessageBox.Show("Device cannot be conncted.");
				}
				ConnectionFailed();
				return false;
			}
				return true;
		}

		/// <summary>
		/// GATT objects from the current connection. Cleanup clears the service and characteristic
		/// arrays on disconnect, and writeCharacteristic is used by every outgoing frame.
		/// </summary>
		wclGattClient Client;
		wclGattCharacteristic[] FCharacteristics;
        wclGattService[] FServices;
		wclGattService GattService;
		wclGattCharacteristic readCharacteristic;
		wclGattCharacteristic writeCharacteristic;
		/// <summary>
		/// Set when the library reports a successful connect, and cleared by ConnectionFailed and
		/// DisconnectBT06. It keeps a repeated connect callback from restarting service discovery.
		/// </summary>
		bool ClientConnected = false;

		/// <summary>
		/// Library callback for the asynchronous connect. Instead of reading services here, it
		/// schedules the GetServices stage, which runs through the stage timer on ParentForm's
		/// thread.
		/// </summary>
		private void OnBT06ClientConnected(object Sender, int Error)
		{
			Log("OnBT06ClientConnected " + ClientConnected);
			if (ClientConnected)
				return;

			if (Error != wclErrors.WCL_E_SUCCESS)
			{
				Log("OnBT06ClientConnected error: " + Error);
				ConnectionFailed();
 				return;
			}

  			ClientConnected = true;


			GetMaxPduSize();

			DoConnectionStage(ConnectClientStages.GetServices);
		}

		/// <summary>
		/// Reads the services without a cache flag and looks for LoggerService. If it is missing,
		/// the device is marked offline and not connected, and the connect timer stops. A read
		/// error or a null list just returns, leaving the connect timer to time out.
		/// </summary>
		private void ConnectBT06ClientServices()
		{
			object lockObject = new object();
			TimeSpan noAccessWaitTimeout = TimeSpan.FromMilliseconds(2000);
			bool accessLocked = false;

			try
			{
				Monitor.TryEnter(lockObject, noAccessWaitTimeout, ref accessLocked);

				if (accessLocked)
				{
					FServices = null;

					Log("OnBT06ClientConnected get services:" + dsBLEDevice.Name);
					int r = Client.ReadServices(wclGattOperationFlag.goNone, out FServices);
					if (r != wclErrors.WCL_E_SUCCESS)
					{
						Log("OnBT06ClientConnected " + dsBLEDevice.Name + " failed to get services:" + r);
						return;
					}
					if (FServices == null)
						return;

					bool foundService = false;
					// If several services carried the UUID, the last one would win, because the
					// loop does not break.
					foreach (wclGattService sv in FServices)
					{
						wclGattService s = sv;
						if (s.Uuid.LongUuid == LoggerService)
						{
							GattService = s;
							foundService = true;
						}
					}

					if (foundService)
					{
						DoConnectionStage(ConnectClientStages.GetCharecterstics);
					}
					else
					{
						// The user only sees a message when this was a reconnect.
						if (InReconnectConnectBT06)
							MessageBox.Show(this.Comment + " Device cannot be connected.");
						InReconnectConnectBT06 = false;
						Offline = true;
						BluetoothConnected = false;
						Log("BT06 device " + btAddress + " service not found!");
						actionStage = ActionStages.None;
						StopConnectTimer();
					}

				}
			}
			finally
			{
				if (accessLocked)
				{
					Monitor.Exit(lockObject);
				}
			}
		}

		/// <summary>
		/// Stops the stage timer first, so it cannot re-raise a stage while the characteristics are
		/// being read. A read failure or an empty result ends in ConnectionFailed.
		/// </summary>
		private void ConnectBT06ClientCharcteristics()
		{

			FCharacteristics = null;

			StopConnectionStageTimer();

			Log("OnBT06ClientConnected get Characteristics:" + dsBLEDevice.Name);

			int r = Client.ReadCharacteristics(GattService, wclGattOperationFlag.goNone, out FCharacteristics);

			if (r != wclErrors.WCL_E_SUCCESS)
			{
				Log("OnBT06ClientConnected " + dsBLEDevice.Name + " failed to get Characteristics:" + r);
				ConnectionFailed();
				return;
			}

			if (FCharacteristics == null)
			{
				Log("OnBT06ClientConnected " + dsBLEDevice.Name + " failed to get Characteristics empty list");
				ConnectionFailed();
				return;
			}

			// Both characteristics come from the service found in the previous stage. They are
			// matched by UUID, and entries that match neither are ignored.
			foreach (wclGattCharacteristic chr in FCharacteristics)
			{
				wclGattCharacteristic c = chr;
				if (c.Uuid.LongUuid == BT06_Characteristic_read_guid)
				{
					readCharacteristic = c;
					Log("OnBT06ClientConnected " + dsBLEDevice.Name + " got read Characteristics");
				}
				if (c.Uuid.LongUuid == BT06_Characteristic_write_guid)
				{
					writeCharacteristic = c;
					Log("OnBT06ClientConnected " + dsBLEDevice.Name + " got write Characteristics");
				}
			}

			if (readCharacteristic.Uuid.LongUuid.ToString().Length != 0)
			{
				int res;
				try
				{
					// Notifications on the read characteristic are the only path by which replies
					// reach LoggerDataReceived. A failed subscribe fails the whole connection.
					res = Client.SubscribeForNotifications(readCharacteristic,
						wclGattOperationFlag.goNone, wclGattProtectionLevel.plNone, wclGattSubscribeKind.skNotification);

					if (res != wclErrors.WCL_E_SUCCESS)
					{
						Log("OnBT06ClientConnected " + dsBLEDevice.Name + " failed to subscribe:" + res);
						ConnectionFailed();
						return;
					}

					Log("OnBT06ClientConnected " + dsBLEDevice.Name + " Subscribed For Notifications ");
                    // Removing before adding keeps the value-changed handler from being attached
                    // once per reconnect.
                    Client.OnCharacteristicChanged -= Characteristic_CharacteristicValueChanged;
					Client.OnCharacteristicChanged += Characteristic_CharacteristicValueChanged;

				}
				catch (Exception)
				{
					Log("readCharacteristic error 1");
				}
				Log("OnBT06ClientConnected got Characteristics  address: " + btAddress + " connected  In Reconnect:" + InReconnectConnectBT06);
				// Set even if subscribing threw and was only logged, so commands can be sent from
				// here on.
				BluetoothConnected = true;

				// The commands timer is created on the first connection and never recreated. It
				// fires at once and then every COMMANDS_TIMER_INTERVAL (2000 ms).
				if(commandsTimer == null)
					commandsTimer = new System.Threading.Timer(OnCommandsTimer, null, 0, COMMANDS_TIMER_INTERVAL);

				CustomInitialization();

				if (!InReconnectConnectBT06)
				{
					// Cleared while the init list is built and set again once it is complete. The
					// timer runs on another thread, and without this it could see a briefly empty
					// init list and declare init finished early.
					checkInitList = false;
					AddCommandToQueue(BT06Opcodes.BT06Commands.SetBrodacastParams);
					AddInitCommand(BT06Opcodes.BT06Commands.SetBrodacastParams);

					// This UpdateAllConfigurations is queued but not tracked, so init completion
					// does not wait for its acknowledgment.
					AddCommandToQueue(BT06Opcodes.BT06Commands.UpdateAllConfigurations);


					AddCommandToQueue(BT06Opcodes.BT06Commands.GetSerialNumber);
					AddInitCommand(BT06Opcodes.BT06Commands.GetSerialNumber);

					AddCommandToQueue(BT06Opcodes.BT06Commands.GetBluetoothName);
					AddInitCommand(BT06Opcodes.BT06Commands.GetBluetoothName);

					AddCommandToQueue(BT06Opcodes.BT06Commands.ReadDeviceInformation);
					AddInitCommand(BT06Opcodes.BT06Commands.ReadDeviceInformation);

					AddCommandToQueue(BT06Opcodes.BT06Commands.ReadStorageInfo);
					AddInitCommand(BT06Opcodes.BT06Commands.ReadStorageInfo);

					AddCommandToQueue(BT06Opcodes.BT06Commands.GetRecordingStatus);
					AddInitCommand(BT06Opcodes.BT06Commands.GetRecordingStatus);

					AddCommandToQueue(BT06Opcodes.BT06Commands.GetTemperatureAlarm);
					AddInitCommand(BT06Opcodes.BT06Commands.GetTemperatureAlarm);

					AddCommandToQueue(BT06Opcodes.BT06Commands.GetHumidityAlarm);
					AddInitCommand(BT06Opcodes.BT06Commands.GetHumidityAlarm);

					// Cleared before GetPDF so that HandleGetBoomerang parses only the reply to
					// this request.
					in_boomerangString = "";
					AddCommandToQueue(BT06Opcodes.BT06Commands.GetPDF);
					AddInitCommand(BT06Opcodes.BT06Commands.GetPDF);

					checkInitList = true;

					firstConnection = false;
				}
				else
				{
 					// A reconnect skips the init sequence, because the device state is already
 					// known, and only stops the connect flashing.
 					StopConnectTimer();
                }

				InReconnectConnectBT06 = false;
			}
		}
		/// <summary>
		/// Reconnect path used after a write error or when the timer finds queued commands with no
		/// connection. The reconnect flag set in ConnectBT06 makes the characteristic stage skip
		/// init.
		/// </summary>
		void ReconnectLogger()
		{
			Log("ReconnectLogger");
			StartConnectEvent(true, ConnectClientStages.Connect);
		}
		private System.Threading.Timer ConnectStageTimer = null;
		/// <summary>
		/// Stores the stage, then starts or restarts the stage timer with zero delay. This takes
		/// the next step off the caller's stack, usually a library callback, and through
		/// StartConnectEvent onto ParentForm's thread.
		/// </summary>
		private void DoConnectionStage(ConnectClientStages stage)
		{
			Log("DoConnectionStage " + stage);
			ConnectClientStage = stage;
			if (ConnectStageTimer == null)
				ConnectStageTimer = new System.Threading.Timer(OnConnectionStage, null, 0, CONNECTION_STAGE_INTERVAL); 			
 			ConnectStageTimer.Change(0, CONNECTION_STAGE_INTERVAL);
         }

		/// <summary>
		/// Stops the periodic timer at once, so each scheduled stage is raised a single time unless
		/// DoConnectionStage is called again.
		/// </summary>
		private void OnConnectionStage(object stateInfo)
		{
			Log("OnConnectionStage " + ConnectClientStage);
			StopConnectionStageTimer();
			StartConnectEvent(false, ConnectClientStage);
		}

		private void StopConnectionStageTimer()
		{
			if (ConnectStageTimer != null)
				ConnectStageTimer.Change(Timeout.Infinite, Timeout.Infinite);
		}

		/// <summary>
		/// Order of the connection: Connect, then GetServices after the library reports the link,
		/// then GetCharecterstics after LoggerService is found.
		/// </summary>
		public enum ConnectClientStages
		{
			Connect,
			GetServices,
			GetCharecterstics
		}
		ConnectClientStages ConnectClientStage = ConnectClientStages.Connect;

		public class ConnectEventArgs : EventArgs
		{
			public ConnectClientStages Stage { get; set; }
			public bool Reconnect { get; set; }
		}

		/// <summary>
		/// startConnectionTime is reset on every StartConnectTimer. ConnectionTimerActive decides
		/// whether ticks toggle the flashing icon.
		/// </summary>
		private System.Threading.Timer connectTimer = null;
		private DateTime startConnectionTime;
		private bool ConnectionTimerActive = false;
		/// <summary>
		/// Zero due time makes the first flash tick immediate. Later ticks come every
		/// CONNECT_FLASH_TIMER_INTERVAL (700 ms).
		/// </summary>
		private void StartConnectTimer()
		{
			Log("StartConnectTimer " + ConnectAnimationOn);
			if (connectTimer == null)
				connectTimer = new System.Threading.Timer(OnConnectTimer, null, 0, CONNECT_FLASH_TIMER_INTERVAL);

 			connectTimer.Change(0, CONNECT_FLASH_TIMER_INTERVAL);
			ConnectionTimerActive = true;
			startConnectionTime = DateTime.Now;
		}

		/// <summary>
		/// Leaves ConnectAnimationOn true before redrawing, so the last frame shown is the offline
		/// image rather than a blank one.
		/// </summary>
		private void StopConnectTimer()
		{
			Log("StopConnectTimer " + ConnectAnimationOn);
			ConnectionTimerActive = false;
			ConnectAnimationOn = true;
			UpdateImage();
			if (connectTimer != null)
				connectTimer.Change(Timeout.Infinite, Timeout.Infinite);
		}

		/// <summary>
		/// Runs on a thread-pool timer and checks the timeout on every tick.
		/// </summary>
		private void OnConnectTimer(object stateInfo)
		{
			if (ConnectionTimerActive)
			{
				ConnectAnimationOn = !ConnectAnimationOn;
				UpdateImage();
			}

			// Compares whole elapsed seconds with CONNECTION_ATTEMPT_TIMEOUT (100). On the first
			// tick after 101 s of an unfinished attempt, the attempt is failed and actionStage is
			// reset.
			int c = (int)(DateTime.Now - startConnectionTime).TotalSeconds;
			if (c > CONNECTION_ATTEMPT_TIMEOUT)
			{
				Log("BT06 address: " + btAddress + " connection timeout " + c + "s");
				StopConnectTimer();
				ConnectionFailed();
				actionStage = ActionStages.None;
			}
		}
		/// <summary>
		/// Common teardown for every failed attempt. It resets the retry counter to 10 and
		/// disconnects the client. Clearing the send queue and all four tracking lists makes
		/// DeviceIsBusy false again.
		/// </summary>
		private void ConnectionFailed()
		{
			Log("ConnectionFailed");
			StopDownloadLastTimer();
			BluetoothConnected = false;
			Connecting = false;
			ClientConnected = false;
			Offline = true;
			InReconnectConnectBT06 = false;
			actionStage = ActionStages.None;
			StopConnectionStageTimer();
			ConnectionAttempts = NUM_CONNECTION_ATTEMPTS;
			if (Client != null)
				Client.Disconnect();
			commandsQueue.Clear();
			setupList.Clear();
			initList.Clear();
			runList.Clear();
            calibrateList.Clear();
            StopConnectTimer();
		}

		/// <summary>
		/// Full teardown happens only if the device had been marked connected. A disconnect during
		/// an unfinished attempt is left to the retry and timeout logic.
		/// </summary>
		private void OnDeviceDisconnected(object Sender, int Reason)
		{
			Log("BT06 address: " + btAddress + " disconnected:" + Reason);
			if (BluetoothConnected)
			{
 				DisconnectBT06();
	 			Cleanup();
				InReconnectConnectBT06 = false;
				ConnectionFailed();
			}

			StopAnalyzeDataTimer();
		}

		void Cleanup()
		{
			FCharacteristics = null;
			FServices = null;
		}


		/// <summary>
		/// Parses one advertisement payload. Fewer than 19 bytes is ignored, because the highest
		/// index read is 18. Readings are taken only while online and not running, but the battery
		/// level is updated in every case.
		/// </summary>
		public void ParseAdvertisment(byte[] data)
		{
			if (data == null)
				return;

			if (data.Length < 19)
				return;

			// Byte 11 maps to millivolts as (b + 200) * 10. For example b = 100 gives 3000 mV,
			// which is 3.0 V and 100 * 3.0 / 3 = 100 %. The result is capped at 100.
			double D = (data[11]+200) * 10; // battery volt
			double voltage = D / 1000;

			BatteryLevel = (byte)(100 * (voltage / 3) ); 
			BatteryLevel = (byte)Math.Min(100, (int)BatteryLevel);

			if (!Offline && !Running)
			{
				// Sign and magnitude in 16 bits, with bytes 15 and 16 little-endian and tenths of
				// a degree. 0x00FA reads as 25.0, and 0x80FA has the top bit set and reads as
				// -25.0.
				int temperature = ((int)data[16] * 256 + data[15]);
				int negSign = temperature & (0x1 << 15);
				int val = temperature & ~(0x1 << 15);
				in_AdvertisedTemperature = ((negSign == 0) ? 1 : -1) * val * (0.1);

				// The logger reports in its configured unit, and the stored value is kept in
				// Celsius.
				if (!in_downloadTemperatureIsC)
					in_AdvertisedTemperature = DataNetBase.TemperatureConverter.FahrenheitToCelsius(in_AdvertisedTemperature); // convert to Celsius

				// Unsigned tenths of a percent from bytes 17 and 18. For example 450 reads as 45.0
				// %.
				int humidity = ((int)data[18] * 256 + data[17]);
				in_AdvertisedHumidity = (double)humidity / 10;
	
				// CalibrationDialog is non-null only while OpenCalibrationDialog has it open, so
				// live readings reach the calibration form through this path.
				if (this.CalibrationDialog != null)
				{
					string DynamicDataString = this.CreateStringInfoWithData(true);

					this.CalibrationDialog.UpdateOnlineData(DynamicDataString);
				}

			}

			// An advertisement from a device that is offline, not connected and not mid-attempt
			// starts a new connection. This is how the device comes back after a failure.
			if (!BluetoothConnected && Offline && !Connecting)
			{
				Log("BT06 Reconnect from Advertisment bc:" + BluetoothConnected + " Offline:" + Offline + " Connecting:" + Connecting);
				StartConnectEvent(false, ConnectClientStages.Connect);
  			}
		}

		/// <summary>
		/// Last alarm state of each sensor. Status events are raised only when the in-alarm flag
		/// flips.
		/// </summary>
		bool prevTemperatureAlarm = false;
		bool prevHumidityAlarm = false;
		/// <summary>
		/// Alarm limits are checked only while the logger is running. Otherwise both alarm flags
		/// stay false, which clears AlarmStatus if it was set.
		/// </summary>
		private void CheckAlarms()
		{
			bool in_AdvertisedTemperature_Alarm = false;
			bool in_AdvertisedHumidity_Alarm = false;
			if (Running)
			{
				if (SensorInfoList[0].ActiveHighAlarm || SensorInfoList[0].ActiveLowAlarm)
				{
					if (in_AdvertisedTemperature < SensorInfoList[0].LowAlarmValue)
					{
						SensorInfoList[0].AlarmStatus = AlarmStatusEnum.LOW;
						in_AdvertisedTemperature_Alarm = true;

						Log("BT06 InternalTemperature low alarm:" + TemperatureCelsiusToDisplayUnit(in_AdvertisedTemperature));
					}
					else if (in_AdvertisedTemperature > SensorInfoList[0].HighAlarmValue)
					{
						SensorInfoList[0].AlarmStatus = AlarmStatusEnum.HIGH;
						in_AdvertisedTemperature_Alarm = true;

						Log("BT06 InternalTemperature high alarm:" + TemperatureCelsiusToDisplayUnit(in_AdvertisedTemperature));
					}
					else
						SensorInfoList[0].AlarmStatus = AlarmStatusEnum.Normal;

					// The event fires on a switch between in-alarm and normal. Both LOW and HIGH
					// count as in-alarm.
					if (in_AdvertisedTemperature_Alarm != prevTemperatureAlarm) // alarm value was changed
					{
						var sInfo = SensorInfoList[0];
						SensorAlarmStatusChanged(this, (SensorIndexEnum)sInfo.SensorInput, DateTime.Now, sInfo.AlarmStatus, (float)in_AdvertisedTemperature);
						UpdateDeviceAlarmStatus();
						Log("BT06 InternalTemperature alarm changed:" + TemperatureCelsiusToDisplayUnit(in_AdvertisedTemperature));
					}

					prevTemperatureAlarm = in_AdvertisedTemperature_Alarm;
				}

				if (SensorInfoList[1].ActiveHighAlarm || SensorInfoList[1].ActiveLowAlarm)
				{
					if (in_AdvertisedHumidity < SensorInfoList[1].LowAlarmValue)
					{
						SensorInfoList[1].AlarmStatus = AlarmStatusEnum.LOW;
						in_AdvertisedHumidity_Alarm = true;

						Log("BT06 InternalHumidity low alarm:" + in_AdvertisedHumidity);
					}
					else if (in_AdvertisedHumidity > SensorInfoList[1].HighAlarmValue)
					{
						SensorInfoList[1].AlarmStatus = AlarmStatusEnum.HIGH;
						in_AdvertisedHumidity_Alarm = true;

						Log("BT06 InternalHumidity high alarm:" + in_AdvertisedHumidity);
					}
					else
						SensorInfoList[1].AlarmStatus = AlarmStatusEnum.Normal;

					if (in_AdvertisedHumidity_Alarm != prevHumidityAlarm) // alarm value was changed
					{
						var sInfo = SensorInfoList[1];
						SensorAlarmStatusChanged(this, (SensorIndexEnum)sInfo.SensorInput, DateTime.Now, sInfo.AlarmStatus, (float)in_AdvertisedHumidity);
						UpdateDeviceAlarmStatus();
						Log("BT06 InternalHumidity alarm changed:" + in_AdvertisedHumidity);
					}

					prevHumidityAlarm = in_AdvertisedHumidity_Alarm;
				}
			}
			// The device-level AlarmStatus is true if either sensor is in alarm, and it is written
			// only when that combined value changes.
			bool alarm = in_AdvertisedTemperature_Alarm | in_AdvertisedHumidity_Alarm;
			if (prevAlarmStatus != alarm)
			{
				Log("ParseAdvertisment AlarmStatus changed");
				AlarmStatus = alarm;
			}
			prevAlarmStatus = AlarmStatus;
		}


		/// <summary>
		/// Drops the link and discards all pending and tracked commands. The keep-alive stops so it
		/// cannot queue GetTime for a link that is gone.
		/// </summary>
		void DisconnectBT06()
		{
			Log("DisconnectBT06");
			BluetoothConnected = false;
			StopKeepAliveTimer();
			commandsQueue.Clear();
			setupList.Clear();
			initList.Clear();
			runList.Clear();
			calibrateList.Clear();

			if (Client != null)
				Client.Disconnect();
			ClientConnected = false;
		}


		/// <summary>
		/// The notification bytes are copied into a new array before buffering, so the buffer holds
		/// its own copy apart from the library's array.
		/// </summary>
		void Characteristic_CharacteristicValueChanged(object Sender, ushort Handle, byte[] Value)
		{
			byte[] myData = new byte[Value.Length];
			Value.CopyTo(myData, 0);
			LoggerDataReceived(myData);
		}

		/// <summary>
		/// One shared stage field serves connecting, downloading and the run sequence, so these
		/// exclude one another. ArchiveOnlineData and SaveDataFile only proceed at None.
		/// </summary>
		private enum ActionStages
		{
			None,
			DownloadStarted,
			WaitForData,
			WaitForEnd,
			InConnecting,
			StartRun,
		}

		ActionStages actionStage = ActionStages.None;

		/// <summary>
		/// Collects notification bytes until DoAnalayzeReceivedData drains them.
		/// </summary>
		private CyclicBuffer cyclicBuffer = new CyclicBuffer();

		/// <summary>
		/// serizlaizes the data, so only a single-thread will access sonde device
		/// </summary>
		/// <param name="data">packet to be serialized</param>
		private void SendToLogger(byte[] data)
		{
			// Frames whose third byte is 0x6C are tagged GetDownloadParams for the BLE manager.
			// That includes the download parameter, protocol version and start download frames.
			// All other frames are tagged DefaultDontCare.
			BT06Opcodes.BT06Commands command = BT06Opcodes.BT06Commands.DefaultDontCare;

			if (data[2] == 0x6C)
				command = BT06Opcodes.BT06Commands.GetDownloadParams;

			CommunicationManager.BLEManager.AddSendCommandAction(this, data, command);
		}

		BT06Opcodes bt06Opcodes = new BT06Opcodes();

		/// <summary>
		/// Commands waiting to be sent; OnCommandsTimer dequeues one per tick. The four lists below
		/// track commands whose acknowledgment is still awaited, and each one's emptiness ends a
		/// sequence.
		/// </summary>
		Queue<BT06Opcodes.BT06Commands> commandsQueue = new Queue<BT06Opcodes.BT06Commands>();

		List<BT06Opcodes.BT06Commands> setupList = new List<BT06Opcodes.BT06Commands>();
		List<BT06Opcodes.BT06Commands> initList = new List<BT06Opcodes.BT06Commands>();
		List<BT06Opcodes.BT06Commands> runList = new List<BT06Opcodes.BT06Commands>();
        List<BT06Opcodes.BT06Commands> calibrateList = new List<BT06Opcodes.BT06Commands>();
        /// <summary>
        /// Gates the init-finished check in OnCommandsTimer; see the characteristic stage.
        /// </summary>
        private bool checkInitList = false;

		protected object CommandsTimerLock = new object();

		/// <summary>
		/// Timer periods in milliseconds. CONNECTION_ATTEMPT_TIMEOUT is in seconds.
		/// </summary>
		private const int COMMANDS_TIMER_INTERVAL = 2000;
		private const int CONNECT_FLASH_TIMER_INTERVAL = 700;
		private const int CONNECTION_STAGE_INTERVAL = 2000;
		private const int CONNECTION_ATTEMPT_TIMEOUT = 100;
		private const int NUM_CONNECTION_ATTEMPTS = 10;
		private const int KEEP_ALIVE_INTERVAL = 20000;
		private const int KEEP_ALIVE_INTERVAL_SLOW = 40000;

		private const bool UsingKeepAlive = true;

		/// <summary>
		/// Library error codes compared directly. The first allows a connect retry, and
		/// WRITE_RECONNECT_ERROR triggers a reconnect after a failed write.
		/// </summary>
		private const int CONNECT_RETRY_ERROR = 0x0005105C;
		/// <summary>Seconds given to the logger, after its next sample is due, to have stored it.</summary>
		private const int EXTRA_WAIT_FOR_DATA = 5;
		private const int WRITE_RECONNECT_ERROR = 0x00030001;

		private System.Threading.Timer commandsTimer = null;

		/// <summary>
		/// Writes one frame to the write characteristic as a write without response (wkCommand), so
		/// success means only that the local write was accepted. Replies come back only as
		/// notifications.
		/// </summary>
		public void SendToLoggerFromQueue(byte[] data)
		{
			string str = BitConverter.ToString(data);
			Log("<<<<< " + data.Length +": " + str);
			MicroXDevice.WriteToLog("BT06 << " + data.Length + ": " + str);

			int res = Client.WriteCharacteristicValue(writeCharacteristic, data, wclGattProtectionLevel.plNone, wclGattWriteKind.wkCommand);

			// Any write error fails the connection and clears all queues. Only
			// WRITE_RECONNECT_ERROR then starts a reconnect; other errors wait for an
			// advertisement to trigger one.
			if (res != wclErrors.WCL_E_SUCCESS)
			{
				Log("BT06 Error writing " + Comment + " " + res);
				ConnectionFailed();
				if (res == WRITE_RECONNECT_ERROR)
				{
					ReconnectLogger();
				}
			}
		}

		private System.Threading.Timer analyzeDataTimer = null;
		
		private bool prevAlarmStatus = false;

		private void StartAnalyzeDataTimer()
		{
		}

		private void StopAnalyzeDataTimer()
		{
		}

		private void OnAnalyzeDataTimer(object stateInfo)
		{
			AnalayzeReceivedData();
		}

		protected object AnalyzeDataLock = new object();

		/// <summary>
		/// The command pump. Each tick first finishes any sequence whose tracking list has emptied,
		/// then sends at most one queued command. TryEnter with a 3 s limit skips a tick rather
		/// than letting ticks pile up behind a slow one.
		/// </summary>
		private void OnCommandsTimer(object stateInfo)
		{
			bool lockTaken = false;

            try
            {
                try
                {
                    Monitor.TryEnter(CommandsTimerLock, TimeSpan.FromSeconds(3), ref lockTaken);

                    if (lockTaken)
                    {
                        // Setup is finished when every tracked setup command has been
                        // acknowledged. It releases the shared BLE manager, refreshes
                        // configuration, starts a pending run, and removes this device from the
                        // head of SetupQueue.
                        if (SetupListEmpty() && InSetup)
                        {
                            BLEManager.BLEBusy = false;
                            Log("Finished setup. Busy" + BLEManager.BLEBusy);
                            InSetup = false;
							AddCommandToQueue(BT06Opcodes.BT06Commands.UpdateAllConfigurations);
                            Log("Finished setup list. Run:" + RunAfterSetup);
                            if (RunAfterSetup)
							{
								InStartRunningAfterSetup = true;
								Run();
								Run();
							}

						BLEManager.SetupQueue.Dequeue();
                        }

 						// Init is finished only during a first connect with the list complete and
 						// fully acknowledged. The device is marked online, the status is applied,
 						// and a full download starts. firstDownloadAfterConnect makes
 						// FinalizeDownload schedule the periodic download.
 						if (checkInitList && InitListEmpty() && actionStage == ActionStages.InConnecting)
						{
							Log("OnCommandsTimer Init Finished");
							checkInitList = false;
							BluetoothConnected = true;
							Offline = false;
							actionStage = ActionStages.None;
							StopConnectTimer();
							OnStatusArrived();
							firstDownloadAfterConnect = true;
							Connecting = false;
							DownloadAll();
						}

						// After ClearStorage, SetTime and UpdateAllConfigurations have all been
						// acknowledged, the Run frame itself is queued. GetTime goes ahead of it.
						if (RunListEmpty() && actionStage == ActionStages.StartRun)
						{
							actionStage = ActionStages.None;
							AddCommandToQueue(BT06Opcodes.BT06Commands.GetTime);
							AddCommandToQueue(BT06Opcodes.BT06Commands.Run);
						}

                        // Calibration ends when both calibration frames and the configuration
                        // update are acknowledged. The keep-alive stopped in
                        // CreateCalibrationCommands is then restarted.
                        if (InCalibration)
                        {
                            if (CalibrateListEmpty())
                            {
                                InCalibration = false;
                                OnDeviceCalibrated(true);
                                StartKeepAliveTimer();
                                Log("Finished Calibration");
                            }
                        }

						// A command is dequeued only while connected. Otherwise the queue is kept
						// and a reconnect is requested, unless a reconnect or connect is already
						// in progress.
						if (commandsQueue.Count > 0)
                        {
							if(BluetoothConnected)
							{
								Debug.Write("OnCommandsTimer " + this.Comment + " count:" + commandsQueue.Count);
								Log("OnCommandsTimer " + this.Comment + " count:" + commandsQueue.Count);
								try {
									BT06Opcodes.BT06Commands cmd = commandsQueue.Dequeue();
									PerformCommand(cmd);
								}
								catch (Exception exp)
								{
									Log("OnCommandsTimer exception " + commandsQueue.Count + exp.Message);
								}
							}
							else
							{
								if(!InReconnectConnectBT06 && !(actionStage == ActionStages.InConnecting))
									ReconnectLogger();
							}
						}
					}
                }
                catch (Exception ex)
                {
                    DorbeRio.Devices.MicroXDevice.WriteToLog("ERROR OnCommandsTimer - " + ex.Message);
                }
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(CommandsTimerLock);
                }
            }
		}
		/// <summary>
		/// Appends each notification to the cyclic buffer and then tries to parse. A reply split
		/// across notifications can be completed by the next one.
		/// </summary>
		void LoggerDataReceived(byte[] data)
		{
			cyclicBuffer.writeCycliceBuffer(data.Length, data);

			string str = BitConverter.ToString(data);
			Log("----> " + data.Length + ": " + str + "BL:" + cyclicBuffer.numAvailableBytes());

			AnalayzeReceivedData();
		}

		/// <summary>
		/// Serializes parsing. If the lock is not taken within 3 s, the bytes stay in the buffer
		/// for the next notification.
		/// </summary>
		private void AnalayzeReceivedData()
		{
			bool lockTaken = false;
			TimeSpan noAccessWaitTimeout = TimeSpan.FromMilliseconds(3000);

			try
			{
				Monitor.TryEnter(AnalyzeDataLock, noAccessWaitTimeout, ref lockTaken);

				if (lockTaken)
				{
					DoAnalayzeReceivedData();
				}
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit(AnalyzeDataLock);
				}
			}

		}

		/// <summary>
		/// Drains every buffered byte at once and treats it as one message. When the first byte is
		/// the protocol byte, the message is a command reply. Otherwise it is download data, which
		/// is used only while a download is in progress.
		/// </summary>
		private void DoAnalayzeReceivedData()
		{
			if (cyclicBuffer.somethingInCycliceBufferFunction())
			{
				int i = 0;
				int len = cyclicBuffer.numAvailableBytes();
				if (len == 0)
					return;
				byte[] cycledata = new byte[len];
				try {
					cycledata = cyclicBuffer.readCycliceBuffer(cyclicBuffer.numAvailableBytes());
				}
				catch (Exception exp)
				{
					Log("AnalayzeReceivedData exc:" + exp.Message + "num bytes:" + len);
				}

				string str = BitConverter.ToString(cycledata);

				byte data = cycledata[i];

				if (data == (byte)DorbeRio.Devices.BT06Opcodes.protocolByte)
				{
					// A reply needs the protocol byte, two opcode bytes and a status byte;
					// anything shorter has already been removed from the buffer and is dropped.
					if (cycledata.Length < 4)
						return;

					i++;
					// The opcode is big-endian: with bytes 1 and 2 as 0x12 and 0x34 it is 0x1234.
					// The payload starts at index 4, after the status byte.
					int opcode = (((int)cycledata[i] * 256) + cycledata[i + 1]);
					i += 2;

					BT06Opcodes.ResultStatus status = bt06Opcodes.ByteToResultStatus(cycledata[i]);
					// NotAllowed replies are still handled as acknowledgments, so a refused
					// command does not block its sequence. Any other non-success status drops the
					// reply, and its command stays in its tracking list.
					if (status != BT06Opcodes.ResultStatus.Successful && status != BT06Opcodes.ResultStatus.NotAllowed)
					{
						Log("DoAnalayzeReceivedData OPCODE: " + opcode.ToString("X2") + "ERROR " + status);
						return;
					}

					i++;

					// Each acknowledgment removes its command from the list that tracked it. That
					// removal is what lets OnCommandsTimer finish setup, init, run or calibration.
					switch (opcode)
					{
						case BT06Opcodes.GetSerialNumberOpcode:
							HandleGetSerialNumber(ByteArrayAt(cycledata, i));
							RemoveFromInitList(BT06Opcodes.BT06Commands.GetSerialNumber);
							break;
 						// The Run acknowledgment marks the device running and starts the periodic
 						// download of new samples with no initial delay.
 						case BT06Opcodes.RunningOpcode:
							AlarmStatus = false;
							Log("BT06 Ack Run");
							Running = true;
							InStartRunningAfterSetup = false;
							StartDownloadLastTimer(0);
							break;
						case BT06Opcodes.StopOpcode:
							Log("SendBT06 Ack Stop");
							Running = false;
							StopDownloadLastTimer();
							UpdateImage();
                            RemoveFromSetupList(BT06Opcodes.BT06Commands.Stop);
							break;

						case BT06Opcodes.GetDownloadParametersOpcode:
							// Not removed from any list; HandleDownloadParams drives the next
							// download steps.
							HandleDownloadParams(ByteArrayAt(cycledata, i));

    						break;
						case BT06Opcodes.ReadStorageInfoOpcode:
							HandleReadStorageInfo(ByteArrayAt(cycledata, i));
							RemoveFromInitList(BT06Opcodes.BT06Commands.ReadStorageInfo);
							break;
						case BT06Opcodes.GetDownloadProtocolVersionOpcode:
							HandleGetProtocolVersion(ByteArrayAt(cycledata, i));
							break;

						case BT06Opcodes.StartDownloadOpcode:
							HandleStartDownload(ByteArrayAt(cycledata, i));
							break;
						case BT06Opcodes.ReadDeviceInformationOpcode:
							HandleReadDeviceInformation(ByteArrayAt(cycledata, i));
							RemoveFromInitList(BT06Opcodes.BT06Commands.ReadDeviceInformation);
							break;
						case BT06Opcodes.SetBluetoothNameOpcode:
							Log("ACK SetBluetoothNameOpcode");
							RemoveFromSetupList(BT06Opcodes.BT06Commands.SetBluetoothName);
							// The new name is applied locally only once the logger has
							// acknowledged it.
							Comment = OpCodes.Setup.Comment;
							OpCodes.Status.Comment = Comment;
							break;
						case BT06Opcodes.GetBluetoothNameOpcode:
							Log("ACK GetBluetoothNameOpcode");
							HandleGetBluetoothName(ByteArrayAt(cycledata, i));
							RemoveFromInitList(BT06Opcodes.BT06Commands.GetBluetoothName);
							break;
						case BT06Opcodes.SetStorageInfoOpcode:
							RemoveFromSetupList(BT06Opcodes.BT06Commands.SetStorageInfo);
							// The acknowledged interval and unit become the status values and the
							// values used to decode downloads.
							OpCodes.Status.Interval = OpCodes.Setup.Interval;
							OpCodes.Status.Fahrenheit = OpCodes.Setup.Fahrenheit;
							in_downloadTimeInterval = OpCodes.Setup.Interval;
							in_downloadTemperatureIsC = !OpCodes.Setup.Fahrenheit;
							break;
						case BT06Opcodes.ClearStorageOpcode:
							RemoveFromSetupList(BT06Opcodes.BT06Commands.ClearStorage);
							// ClearStorage is tracked by both setup and run, so its acknowledgment
							// is removed from the run list only during the run sequence.
							if (actionStage == ActionStages.StartRun)
								RemoveFromRunList(BT06Opcodes.BT06Commands.ClearStorage);
							break;
						case BT06Opcodes.UpdateAllConfigurationsOpcode:
							Log("BT06 UpdateAllConfigurationsOpcode");
							if (InSetup)
								RemoveFromSetupList(BT06Opcodes.BT06Commands.UpdateAllConfigurations);
							if (actionStage == ActionStages.StartRun)
								RemoveFromRunList(BT06Opcodes.BT06Commands.UpdateAllConfigurations);
							if(InCalibration)
								RemoveFromCalibrateList(BT06Opcodes.BT06Commands.UpdateAllConfigurations);
							break;
						case BT06Opcodes.SetBroadcastParamsOpcode:
							RemoveFromInitList(BT06Opcodes.BT06Commands.SetBrodacastParams);
							break;
						case BT06Opcodes.GetRecordingStatusOpcode:
							HandleGetRecordingStatus(ByteArrayAt(cycledata, i));
							RemoveFromInitList(BT06Opcodes.BT06Commands.GetRecordingStatus);
							break;

						case BT06Opcodes.GetTemperatureAlarmOpcode:
							HandleGetTemperatureAlarm(ByteArrayAt(cycledata, i));
							RemoveFromInitList(BT06Opcodes.BT06Commands.GetTemperatureAlarm);
							Log("BT06 Get Temperature Alram");
							break;
						case BT06Opcodes.SetTemperatureAlarmOpcode:
							RemoveFromSetupList(BT06Opcodes.BT06Commands.SetTemperatureAlarm);
							HandleSetTemperatureAlarm();
							break;
						case BT06Opcodes.GetHumidityAlarmOpcode:
							HandleGetHumidityAlarm(ByteArrayAt(cycledata, i));
							RemoveFromInitList(BT06Opcodes.BT06Commands.GetHumidityAlarm);
							Log("BT06 Get Humidity Alram");
							break;
						case BT06Opcodes.SetHumidityAlarmOpcode:
							RemoveFromSetupList(BT06Opcodes.BT06Commands.SetHumidityAlarm);
							HandleSetHumidityAlarm();
							break;
						case BT06Opcodes.SetTimeOpcode:
							Log("BT06 Time Set");
							RemoveFromSetupList(BT06Opcodes.BT06Commands.SetTime);
							if (actionStage == ActionStages.StartRun)
								RemoveFromRunList(BT06Opcodes.BT06Commands.SetTime);
							break;
						case BT06Opcodes.GetTimeOpcode:
							HandleGetTime(ByteArrayAt(cycledata, i));
							break;
						case BT06Opcodes.GetPDFOpcode:
							HandleGetBoomerang(ByteArrayAt(cycledata,i));
							RemoveFromInitList(BT06Opcodes.BT06Commands.GetPDF);
							break;
						case BT06Opcodes.SendPDF0Opcode:
						case BT06Opcodes.SendPDF1Opcode:
						case BT06Opcodes.SendPDF2Opcode:
						case BT06Opcodes.SendPDF3Opcode:
						case BT06Opcodes.SendPDF4Opcode:
						case BT06Opcodes.SendPDF5Opcode:
						case BT06Opcodes.SendPDF6Opcode:
						case BT06Opcodes.SendPDF7Opcode:
							// SendPDF opcodes are consecutive, so opcode minus SendPDF0Opcode is
							// the part index into boomerangCommandsArray. For example
							// SendPDF2Opcode removes SendPDF2.
							Log("SetPDF " + (opcode - BT06Opcodes.SendPDF0Opcode) + " ACK");
							RemoveFromSetupList(boomerangCommandsArray[opcode - BT06Opcodes.SendPDF0Opcode]);
							// After a part is acknowledged, the report recipients are reset to the
							// first contact of the report setup.
							OpCodes.GetBoomerang.Emails.Clear();
							if(OpCodes.SetBoomerang.Contacts.Count>0)
								OpCodes.GetBoomerang.Emails.Add(OpCodes.SetBoomerang.Contacts[0].Email);
							break;
                        case BT06Opcodes.SetCalibration1Opcode:
                            Log("ACK SetCalibration1");
                            RemoveFromCalibrateList(BT06Opcodes.BT06Commands.SetCalibration1);
                            break;
                        case BT06Opcodes.SetCalibration2Opcode:
                            Log("ACK SetCalibration2");
                            RemoveFromCalibrateList(BT06Opcodes.BT06Commands.SetCalibration2);
                            break;
                    }
				}
				else
				{
					// Non-reply bytes outside a download are dropped, since the buffer has already
					// been drained.
					if (actionStage == ActionStages.DownloadStarted)
					{
						HandleDownloadData(cycledata);
					}
				}
			}
		}

		/// <summary>
		/// Parses spaced hex text into bytes, so "2A 00 72 41 23" becomes five bytes. Whitespace is
		/// removed first, and an odd number of hex digits throws on the last pair.
		/// </summary>
		public static byte[] StringToByteArray(string hex)
		{
			string cleanHex = new string(hex.Where(c => !char.IsWhiteSpace(c)).ToArray());

			return Enumerable.Range(0, cleanHex.Length)
							 .Where(x => x % 2 == 0)
							 .Select(x => Convert.ToByte(cleanHex.Substring(x, 2), 16))
							 .ToArray();
		}

		/// <summary>
		/// Returns the bytes from index to the end. An index equal to the length gives an empty
		/// array, which the handlers' length checks reject.
		/// </summary>
		private byte[] ByteArrayAt(byte[] data, int index)
		{
			byte[] ret = new byte[data.Length - index];
			Array.Copy(data, index, ret, 0, data.Length - index);
			return ret;
		}
		/// <summary>
		/// Queuing only sends a command. Whether anything waits for its acknowledgment depends on a
		/// matching Add...Command call into one of the lists below.
		/// </summary>
		private void AddCommandToQueue(BT06Opcodes.BT06Commands command)
		{
			commandsQueue.Enqueue(command);
		}

		private void AddSetupCommand(BT06Opcodes.BT06Commands command)
		{
			setupList.Add(command);
		}
		/// <summary>
		/// List.Remove drops a single occurrence, so a command tracked twice needs two
		/// acknowledgments before its list can empty.
		/// </summary>
		private void RemoveFromSetupList(BT06Opcodes.BT06Commands command)
		{
			setupList.Remove(command);
		}
		private bool SetupListEmpty()
		{
			return setupList.Count == 0;
		}

		private void AddInitCommand(BT06Opcodes.BT06Commands command)
		{
			initList.Add(command);
		}
		private void RemoveFromInitList(BT06Opcodes.BT06Commands command)
		{
			initList.Remove(command);
		}
		private bool InitListEmpty()
		{
			return initList.Count == 0;
		}

 		private void AddRunCommand(BT06Opcodes.BT06Commands command)
		{
			runList.Add(command);
		}
		private void RemoveFromRunList(BT06Opcodes.BT06Commands command)
		{
			runList.Remove(command);
		}
		private bool RunListEmpty()
		{
			return runList.Count == 0;
		}

        private void AddCalibrateCommand(BT06Opcodes.BT06Commands command)
        {
            calibrateList.Add(command);
        }
        private void RemoveFromCalibrateList(BT06Opcodes.BT06Commands command)
        {
            calibrateList.Remove(command);
        }
        private bool CalibrateListEmpty()
        {
            return calibrateList.Count == 0;
        }
		

		/// <summary>
		///     Stops the logger on which standing.  Must be called before that logger runs. The logger must be in 'run' state.
		/// </summary>
		/// <returns>
		///                 The returned value reflects what were the result of the operation.
		///             </returns>
		public override DataNetBase.Devices.APIResult Stop()
		{
			// Refused while offline, and also while a download runs on a ready device. Otherwise
			// only a ready device gets a Stop queued; the running state changes when StopOpcode is
			// acknowledged.
			if (Offline)
				return DataNetBase.Devices.APIResult.DeviceOffline;

			Log("BT06 Stop");
			if (Ready && Downloading)
				return DataNetBase.Devices.APIResult.OperationNotPermited;
			if (Ready)
				commandsQueue.Enqueue(BT06Opcodes.BT06Commands.Stop);
			else
				return DataNetBase.Devices.APIResult.LoggerNotRunning;

			return DataNetBase.Devices.APIResult.OK;

		}

		public override DataNetBase.Devices.APIResult Stop(bool DownloadUnsentData)
		{
			// Queues Stop without any state checks.
			AddCommandToQueue(BT06Opcodes.BT06Commands.Stop);
			return DataNetBase.Devices.APIResult.OK;
		}

		/// <summary>
		///     Downloads data from the logger to the computer.
		/// </summary>
		/// <returns>
		///                 The returned value reflects what were the result of the operation.
		///             </returns>
		public override DataNetBase.Devices.APIResult DownloadAll()
		{
			Log("DownloadAll BLEManager.BLEBusy = true");
			// Starts the download chain. The parameters reply switches to DownloadStarted and asks
			// for storage info, and that reply queues the protocol version and start download
			// commands.
			AddCommandToQueue(BT06Opcodes.BT06Commands.GetDownloadParams);
			return DataNetBase.Devices.APIResult.OK;
		}

		/// <summary>
		/// Maps each dequeued command enum to its frame builder. Commands arriving while
		/// disconnected are dropped, not requeued.
		/// </summary>
		async void PerformCommand(BT06Opcodes.BT06Commands command)
		{
			if (!BluetoothConnected)
				return;
			switch (command)
			{
				case BT06Opcodes.BT06Commands.GetSerialNumber:
					SendGetSerialNumber();
					break;
				case BT06Opcodes.BT06Commands.Run:
					SendRun();
					break;
				case BT06Opcodes.BT06Commands.Stop:
					SendStop();
					break;
				case BT06Opcodes.BT06Commands.GetDownloadParams:
					SendGetDownloadParams();
					break;
				case BT06Opcodes.BT06Commands.StartDownload:
					SendStartDownload();
					break;
				case BT06Opcodes.BT06Commands.ReadStorageInfo:
					SendReadStorageInfo();
					break;
				case BT06Opcodes.BT06Commands.SetStorageInfo:
					SendSetStorageInfo();
					break;
				case BT06Opcodes.BT06Commands.GetDownloadProtocolVersion:
					SendGetDownloadProtocolVersion();
					break;
				case BT06Opcodes.BT06Commands.ReadDeviceInformation:
					SendReadDeviceInformation();
					break;
				case BT06Opcodes.BT06Commands.SetBluetoothName:
					SendSetBluetoothName();
					break;
				case BT06Opcodes.BT06Commands.GetBluetoothName:
					SendGetBluetoothName();
					break;
				case BT06Opcodes.BT06Commands.ClearStorage:
					SendClearStorage();
					break;
				case BT06Opcodes.BT06Commands.UpdateAllConfigurations:
					SendUpdateAllConfigurations();
					break;
 				case BT06Opcodes.BT06Commands.SetBrodacastParams:
					SendSetBrodacastParams();
					break;
				case BT06Opcodes.BT06Commands.GetRecordingStatus:
 					SendGetRecordingStatus();
					break;
				case BT06Opcodes.BT06Commands.GetTemperatureAlarm:
					SendGetTemperatureAlarm();
					break;
				case BT06Opcodes.BT06Commands.SetTemperatureAlarm:
					SendSetTemperatureAlarm();
					break;
				case BT06Opcodes.BT06Commands.GetHumidityAlarm:
					SendGetHumidityAlarm();
					break;
				case BT06Opcodes.BT06Commands.SetHumidityAlarm:
					SendSetHumidityAlarm();
					break;
				case BT06Opcodes.BT06Commands.SetTime:
					SendSetTime();
					break;
				case BT06Opcodes.BT06Commands.GetTime:
					SendGetTime();
					break;
				case BT06Opcodes.BT06Commands.SendPDF0:
				case BT06Opcodes.BT06Commands.SendPDF1:
				case BT06Opcodes.BT06Commands.SendPDF2:
				case BT06Opcodes.BT06Commands.SendPDF3:
				case BT06Opcodes.BT06Commands.SendPDF4:
				case BT06Opcodes.BT06Commands.SendPDF5:
				case BT06Opcodes.BT06Commands.SendPDF6:
				case BT06Opcodes.BT06Commands.SendPDF7:
					SendBoomerangCommand(command);
					break;
				case BT06Opcodes.BT06Commands.GetPDF:
					SendGetBoomerangCommand();
					break;
                case BT06Opcodes.BT06Commands.SetCalibration1:
                    SendSetCalibration1();
                    break;
                case BT06Opcodes.BT06Commands.SetCalibration2:
                    SendSetCalibration2();
                    break;

            }
		}

		private void SendReadBTEncryption()
		{
			string strSend = "2A 03 72 32 23";
			byte[] data = StringToByteArray(strSend);
			SendToLogger(data);
		}

		/// <summary>
		/// The fixed frames below are kept as spaced hex text and converted by StringToByteArray
		/// before being sent.
		/// </summary>
		private void SendRun()
		{
			string strSend = "2A 00 52 A0 23";
			Log("SendRun");
			byte[] data = StringToByteArray(strSend);
			SendToLogger(data);
		}

		private void SendStop()
		{
  			string strSend = "2A 00 52 A1 23";
			Log("SendStop");
			byte[] data = StringToByteArray(strSend);
			SendToLogger(data);
		}
		private void SendGetSerialNumber()
		{
 			string strSend = "2A 00 72 41 23";
			byte[] data = StringToByteArray(strSend);
			SendToLogger(data);
		}

		/// <summary>
		/// Without a pending download-last request, the unchanged template asks for all stored
		/// samples. With one, the frame becomes a time-range request from lastDownloadTime to now.
		/// </summary>
		private void SendGetDownloadParams()
		{
  			string strSend = "2A 0D 6C 00 00 00 00 00 00 00 00 00 00 00 00 23";
			byte[] data = StringToByteArray(strSend);
			if (inDownloadLastData)
			{
 				DateTime epoch = new DateTime(1970, 1, 1);
				TimeSpan span = lastDownloadTime.ToUniversalTime() - epoch;
				// Seconds since 1970 in UTC, truncated to int.
				int startTimeSinceEpoch = (int)span.TotalSeconds;


				DateTime dtNow = DateTime.Now;
				TimeSpan span2 = dtNow.ToUniversalTime() - epoch;
				int endTimeSinceEpoch = (int)span2.TotalSeconds;

				// A zero start time sends nothing, and inDownloadLastData stays set.
				if (startTimeSinceEpoch == 0)
					return;

				startTimeSinceEpoch = Math.Max(0, startTimeSinceEpoch);
					
				// BitConverter uses the machine byte order, which is little-endian on usual
				// Windows PCs. The start time fills bytes 7 to 10 and the end time bytes 11 to 14.
				byte[] startTimeInBytes = BitConverter.GetBytes(startTimeSinceEpoch); 
					data[4] = 0x02;
					data[7] = startTimeInBytes[0];
					data[8] = startTimeInBytes[1];
					data[9] = startTimeInBytes[2];
					data[10] = startTimeInBytes[3];
 				

				byte[] endTimeInBytesInBytes = BitConverter.GetBytes(endTimeSinceEpoch);
					data[11] = endTimeInBytesInBytes[0];
					data[12] = endTimeInBytesInBytes[1];
					data[13] = endTimeInBytesInBytes[2];
					data[14] = endTimeInBytesInBytes[3];
				Log("SendGetDownloadParams times *** " +lastDownloadTime + " - " + dtNow);
 			}
			else
				Log("SendGetDownloadParams DOWNLOAD ALL ");

			// Cleared so that the next request is a full download unless DoDownloadLast sets it
			// again.
			inDownloadLastData = false;

			SendToLogger(data);
		}
		private void SendReadStorageInfo()
		{
			string strSend = "2A 00 72 02 23";

			byte[] data = StringToByteArray(strSend);

			SendToLogger(data);

		}
		/// <summary>
		/// The low two bytes of the interval go to bytes 4 and 5, and the unit flag to byte 10.
		/// Those are payload offsets 0, 1 and 6 after the four header bytes, the same offsets
		/// HandleReadStorageInfo reads back.
		/// </summary>
		private void SendSetStorageInfo()
		{
			int interval = OpCodes.Setup.Interval;
			byte[] bytesInterval = BitConverter.GetBytes(interval);
			byte[] data = new byte[20];
			data[0] = 0x2A;
			data[1] = 0x12;
			data[2] = 0x43;
			data[3] = 0x02;

			data[4] = bytesInterval[0];
			data[5] = bytesInterval[1];
			data[10] = (byte)(OpCodes.Setup.Fahrenheit ? 1 : 0);

			data[19] = 0x23;
			SendToLogger(data);
		}

		private void SendGetDownloadProtocolVersion()
		{
			string strSend = "2A 00 6C 04 23";

			byte[] data = StringToByteArray(strSend);

			SendToLogger(data);

		}
		private void SendStartDownload()
		{
			string strSend = "2A 03 6C 01 23";

			byte[] data = StringToByteArray(strSend);

			SendToLogger(data);
		}

		private void SendReadDeviceInformation()
		{
			string strSend = "2A 03 72 42 23";

			byte[] data = StringToByteArray(strSend);

			SendToLogger(data);

		}
		/// <summary>
		/// The frame is filled with 0xFF, and at most 15 ASCII bytes of name are copied from byte
		/// 4. HandleGetBluetoothName stops at the first 0xFF or after 15 bytes, so longer names are
		/// cut to 15 characters. Non-ASCII characters become '?'.
		/// </summary>
		private void SendSetBluetoothName()
		{
			string NameStr = OpCodes.Setup.Comment;
			byte[] nameBytes = Encoding.ASCII.GetBytes(NameStr);
			byte[] data = new byte[20];
			data = Enumerable.Repeat((byte)0xFF, 20).ToArray();
			data[0] = 0x2A;
			data[1] = 0x12;//18;
			data[2] = 0x43;
			data[3] = 0x33;
			int l = Math.Min(nameBytes.Length, 15);
			Array.Copy(nameBytes, 0, data, 4, l);

			data[19] = 0x23;
			SendToLogger(data);
		}
		private void SendGetBluetoothName()
		{
			string strSend = "2A 03 72 33 23";
			byte[] data = StringToByteArray(strSend);
			SendToLogger(data);
		}
		private void SendClearStorage()
		{
			string strSend = "2A 03 52 A3 23";
			byte[] data = StringToByteArray(strSend);
			SendToLogger(data);
		}

		private void SendUpdateAllConfigurations()
		{
			string strSend = "2A 03 43 FF 23";
			byte[] data = StringToByteArray(strSend);
			SendToLogger(data);
		}
		private void SendSetBrodacastParams()
		{

			byte[] data = new byte[8];
			data[0] = 0x2A;
			data[1] = 0x06;
			data[2] = 0x43;
			data[3] = 0x35;
			data[4] = 0x07;
			data[5] = 0x0A;
			data[6] = 0x00;
			data[7] = 0x23;
            SendToLogger(data);
        }
		private void SendGetRecordingStatus()
		{
			string strSend = "2A 03 4C 01 23";
			byte[] data = StringToByteArray(strSend);

			SendToLogger(data);
		}

		private void SendGetTemperatureAlarm()
		{
			string strSend = "2A 03 72 20 23";
			byte[] data = StringToByteArray(strSend);
			SendToLogger(data);
			Log("BT06 SendGetTemperatureAlarm");
		}

		/// <summary>
		/// The active flag goes to bytes 4 and 10, the low limit to bytes 8 and 9, and the high
		/// limit to bytes 14 and 15. HandleGetTemperatureAlarm reads these same positions as
		/// payload offsets 0, 4 and 10.
		/// </summary>
		private void SendSetTemperatureAlarm()
		{
			byte[] data = new byte[17];
			data[0] = 0x2A;
			data[1] = 0x0F;
			data[2] = 0x43;
			data[3] = 0x20;

			data[4] = (byte)(OpCodes.Setup.InternalTemperatureAlarm.Active ? 0x1A : 0x00);

			// Tenths of a degree as 16-bit two's complement. For example -20.0 gives -200, then
			// 65336, sent as 0x38 0xFF.
			int intLowTemp = (int)(OpCodes.Setup.InternalTemperatureAlarm.Low.Number * 10);
			if (intLowTemp < 0) intLowTemp = 65536 + intLowTemp;

			byte[] intLowTempBytes = BitConverter.GetBytes(intLowTemp);
			data[8] = intLowTempBytes[0];
			data[9] = intLowTempBytes[1];
			data[10] = (byte)(OpCodes.Setup.InternalTemperatureAlarm.Active ? 0x1A : 0x00);

			int intHightTemp = (int)(OpCodes.Setup.InternalTemperatureAlarm.High.Number * 10);
			if (intHightTemp < 0) intHightTemp = 65536 + intHightTemp;

			intLowTempBytes = BitConverter.GetBytes(intHightTemp);
			data[14] = intLowTempBytes[0];
			data[15] = intLowTempBytes[1];

			data[16] = 0x23;
			SendToLogger(data);
		}

		private void SendGetHumidityAlarm()
		{
			string strSend = "2A 03 72 23 23";
			byte[] data = StringToByteArray(strSend);
			SendToLogger(data);
			Log("BT06 SendGetHumidityAlarm");
		}

		/// <summary>
		/// Same layout as the temperature alarm frame, with limits in tenths of a percent. For
		/// example 80.0 % goes out as 800, bytes 0x20 0x03.
		/// </summary>
		private void SendSetHumidityAlarm()
		{
			byte[] data = new byte[17];
			data[0] = 0x2A;
			data[1] = 0x0F;
			data[2] = 0x43;
			data[3] = 0x23;

			data[4] = (byte)(OpCodes.Setup.InternalHumidityAlarm.Active ? 0x1A: 0x00);

			int intLowTemp = (int)(OpCodes.Setup.InternalHumidityAlarm.Low.Number * 10);
			byte[] intLowTempBytes = BitConverter.GetBytes(intLowTemp);
			data[8] = intLowTempBytes[0];
			data[9] = intLowTempBytes[1];
			data[10] = (byte)(OpCodes.Setup.InternalHumidityAlarm.Active ? 0x1A : 0x00);

			int intHightTemp = (int)(OpCodes.Setup.InternalHumidityAlarm.High.Number * 10);
			intLowTempBytes = BitConverter.GetBytes(intHightTemp);
			data[14] = intLowTempBytes[0];
			data[15] = intLowTempBytes[1];

			data[16] = 0x23;
			SendToLogger(data);
		}

		/// <summary>
		/// Sends the current UTC time, with the year as an offset from 1980 in one byte. Year 1980
		/// + n goes out as n.
		/// </summary>
		private void SendSetTime()
		{
			DateTime now = DateTime.Now;
			now = TimeZoneInfo.ConvertTimeToUtc(now);
			byte[] data = new byte[13];
			data[0] = 0x2A;
			data[1] = 0x0B;
			data[2] = 0x43;
			data[3] = 0x51;

			data[4] = (byte) (now.Year - 1980);
			data[5] = (byte) (now.Month);
			data[6] = (byte) (now.Day);
			data[7] = (byte) (now.Hour);
			data[8] = (byte) (now.Minute);
			data[9] = (byte) (now.Second);
			data[12] = 0x23;
			// Rebuilt from the frame bytes only so the log shows the time actually sent.
			DateTime t = new DateTime(data[4] + 1980, data[5], data[6], data[7], data[8], data[9]);
 			Log("Sent setup Time " + t);
			SendToLogger(data);
		}

		private void SendGetTime()
		{
			string strSend = "2A 03 72 51 23";
			byte[] data = StringToByteArray(strSend);
			SendToLogger(data);
		}

		/// <summary>
		/// Sends part i of the report string, characters i*15 to i*15+14, in a 20-byte frame with
		/// the text at bytes 4 to 18. The sub-command byte is 0x04 + i, which matches the SendPDF
		/// acknowledgment opcodes handled in the parser.
		/// </summary>
		private void SendBoomerangCommand(BT06Opcodes.BT06Commands command)
		{
			List<BT06Opcodes.BT06Commands> boomerangList = boomerangCommandsArray.ToList<BT06Opcodes.BT06Commands>();
			int i = boomerangList.IndexOf(command);

			string subString = sendBoomerangString.Substring(i*15, Math.Min(15, sendBoomerangString.Length-i*15));
			Log("SendBoomerangCommand part " + i + "substring: " + subString);
			byte[] strBytes = Encoding.ASCII.GetBytes(subString);

			byte[] data = new byte[20];
			data[0] = 0x2A;
			data[1] = 0x12;//18;
			data[2] = 0x43;
			data[3] = (byte)(0x04 + i);
			Array.Copy(strBytes, 0, data, 4, strBytes.Length);
			data[19] = 0x23;

			SendToLogger(data);
		}

		private void SendGetBoomerangCommand()
		{
			string strSend = "2A 03 72 04 23";
			byte[] data = StringToByteArray(strSend);
			SendToLogger(data);
		}

		/// <summary>
		/// Part order for the report string. Index i here is part i in SendBoomerangCommand and in
		/// the acknowledgment handling.
		/// </summary>
		BT06Opcodes.BT06Commands[] boomerangCommandsArray = new BT06Opcodes.BT06Commands[] 
		{  BT06Opcodes.BT06Commands.SendPDF0,
			BT06Opcodes.BT06Commands.SendPDF1,
			BT06Opcodes.BT06Commands.SendPDF2,
			BT06Opcodes.BT06Commands.SendPDF3,
			BT06Opcodes.BT06Commands.SendPDF4,
			BT06Opcodes.BT06Commands.SendPDF5,
			BT06Opcodes.BT06Commands.SendPDF6,
			BT06Opcodes.BT06Commands.SendPDF7
		};

		string sendBoomerangString;
		/// <summary>
		/// Builds "1;" plus the first contact's email, or "0;" when disabled, ending in a null
		/// character. HandleGetBoomerang reads the same "1;" prefix back.
		/// </summary>
		private void SendBoomerangString()
		{
			if (OpCodes.Setup.BoomerangActive)
			{
				sendBoomerangString = "1;";
				sendBoomerangString += OpCodes.SetBoomerang.Contacts[0].Email;
				BoomerangActive = true;
				sendBoomerangString += "\0";
			}
			else
			{
				sendBoomerangString = "0;";
				sendBoomerangString += "\0";
				BoomerangActive = false;
			}
			// Number of parts is length / 15 + 1. A 20-character email gives a 23-character string
			// and two parts: 15 characters, then 8.
			int numCommands = sendBoomerangString.Length / 15 + 1;
			for (int c = 0; c < numCommands; c++)
			{
				AddCommandToQueue(boomerangCommandsArray[c]);
				AddSetupCommand(boomerangCommandsArray[c]);
			}
		}
		
        /// <summary>
        /// Frame one carries offsets 0 to 4, and SendSetCalibration2 carries 5 to 9. Each is two
        /// bytes, in tenths, starting at byte 4.
        /// </summary>
        private void SendSetCalibration1()
        {
            byte[] data = new byte[15];
            data[0] = 0x2A;
            data[1] = 0x0D;
            data[2] = 0x43;
            data[3] = 0x12;
            Log("SendSetCalibration1");
            int j = 4;
            for (var c = 0; c < 5; c++)
            {
                int val = (int)((CalibrationOffsets[c] * 10));
                Log("SendSetCalibration1 " + val);
                // Negative tenths go out as the low byte of the two's complement with 0xFF above,
                // so -15 becomes 0xF1 0xFF. Offsets are clamped to ±20, so at most ±200 tenths,
                // which fits this two-byte form.
                if (val < 0)
                {
                    data[j] = (byte)((65536 + val) & 0xFF);
                    data[j + 1] = 0xFF;
                }
                else
                {
                    data[j] = (byte)val;
                    data[j + 1] = 0x00;
                }
                j += 2;
            }
            data[14] = 0x23;

            SendToLogger(data);
        }

        /// <summary>
        /// Same encoding as SendSetCalibration1 for the upper five calibration points.
        /// </summary>
        private void SendSetCalibration2()
        {
            byte[] data = new byte[15];
            data[0] = 0x2A;
            data[1] = 0x0D;
            data[2] = 0x43;
            data[3] = 0x13;
            Log("SendSetCalibration2");
            int j = 4;
            for (var c = 5; c < 10; c++)
            {
                int val = (int)((CalibrationOffsets[c] * 10));
                if (val < 0)
                {
                    data[j] = (byte)((65536 + val) & 0xFF);
                    data[j + 1] = 0xFF;
                }
                else
                {
                    data[j] = (byte)val;
                    data[j + 1] = 0x00;
                }

                j += 2;
            }
            data[14] = 0x23;

            SendToLogger(data);
        }

        #region Handle responses from logger

		/// <summary>
		/// Values decoded from replies. The download fields are filled by the download chain and
		/// read by ParseDownloadData and SaveBT06DataFile.
		/// </summary>
		int in_numberOfDownloadSamples = 0;
		DateTime in_startDownloadTime;
		DateTime in_endDownloadTime;
		int in_downloadTimeInterval = 0;
		bool in_downloadTemperatureIsC = false;
		int in_downloadProtocolVersion = 0;
		float inFirmwareVersion = 0.0f;
		BT06Opcodes.DeviceStatus inDeviceStatus;
		DateTime lastDownloadTime;
		int downloadSampleIndex = 0;
		private string in_boomerangString = "";
		List<double> downloadTemperatureSamplesList = new List<double>();
		List<double> downloadHumiditySamplesList = new List<double>();
		List<DateTime> downloadTimestampList = new List<DateTime>();
		bool firstDownloadAfterConnect = false;

        /// <summary>
        /// Formats the four bytes as hex digits and parses that text as a decimal number. Bytes 00
        /// 12 34 56 give "00123456", which is serial 123456. Any digit from A to F makes the parse
        /// fail, and the serial number stays unchanged.
        /// </summary>
        private void HandleGetSerialNumber(byte[] data)
		{
			if (data.Length < 4)
				return;

			byte[] bsN = new byte[4];
			Array.Copy(data, bsN, 4);
			StringBuilder hex = new StringBuilder();
		    foreach (byte s in bsN)
		    {
		        hex.Append(s.ToString("X2"));
		    }
			string st = hex.ToString();

			int sn;
			if (!int.TryParse(st, out sn))
				return;
			SerialNumber = (uint)sn;

			Log("HandleGetSerialNumber:" + SerialNumber);

			OpCodes.Status.Comment = Comment;
			OpCodes.Status.SN = SerialNumber.ToString();
			OpCodes.Status.DeviceType = DeviceType;
		}

		/// <summary>
		/// The payload holds the sample count as little-endian bytes 0 and 1, followed by start and
		/// end times as seconds since 1970 in bytes 2 to 5 and 6 to 9. For example bytes 0x2C 0x01
		/// give 300 samples.
		/// </summary>
		private void HandleDownloadParams(byte[] data)
		{
			if (data.Length < 10)
				return;

			in_numberOfDownloadSamples = data[1] * 256 + data[0];

			byte[] secs = new byte[4];
			Array.Copy(data, 2, secs, 0, 4);

			int down_time_sec = BitConverter.ToInt32(secs, 0);

			Array.Copy(data, 6, secs, 0, 4);

			int down_time_sec_end = BitConverter.ToInt32(secs, 0);

			DateTime epoch = new DateTime(1970, 1, 1);
			DateTime down_time_start = epoch.AddSeconds(down_time_sec);
			DateTime down_time_end = epoch.AddSeconds(down_time_sec_end);

			// convert utc to local time
			TimeZoneInfo local = TimeZoneInfo.Local;
			in_startDownloadTime = TimeZoneInfo.ConvertTimeFromUtc(down_time_start, local);
			in_endDownloadTime = TimeZoneInfo.ConvertTimeFromUtc(down_time_end, local);

			in_startDownloadTime = down_time_start;
			in_endDownloadTime = down_time_end;

			Log("BT06 Download #samples   " + in_numberOfDownloadSamples + "   from " + in_startDownloadTime + "   to " + in_endDownloadTime);

			// From here on, notifications that are not command replies are parsed as download
			// packets.
			actionStage = ActionStages.DownloadStarted;

			AddCommandToQueue(BT06Opcodes.BT06Commands.ReadStorageInfo);

		}
		/// <summary>
		/// Payload bytes 0 and 1 hold the interval in seconds, little-endian. Byte 6 is zero for
		/// Celsius; any other value means Fahrenheit.
		/// </summary>
		private void HandleReadStorageInfo(byte[] data)
		{
			if (data.Length < 7)
				return;

			in_downloadTimeInterval = data[1] * 256 + data[0];

			in_downloadTemperatureIsC = (data[6] == 0 ? true : false);

			Log("HandleReadStorageInfo Time Interval:" + in_downloadTimeInterval);

			OpCodes.Status.Interval = (ushort)in_downloadTimeInterval;
			OpCodes.Status.Fahrenheit = !in_downloadTemperatureIsC;

			// This reply continues a download only when it arrives after the download parameters.
			// Replies during init merely update the status.
			if (actionStage == ActionStages.DownloadStarted)
			{
				AddCommandToQueue(BT06Opcodes.BT06Commands.GetDownloadProtocolVersion);
				AddCommandToQueue(BT06Opcodes.BT06Commands.StartDownload);
			}
		}

		private void HandleGetProtocolVersion(byte[] data)
		{
			Log("HandleGetProtocolVersion");
			if (data.Length < 1)
				return;
			in_downloadProtocolVersion = data[0];
		}
		private void HandleStartDownload(byte[] data)
		{
			Log("BT06 HandleStartDownload");
			actionStage = ActionStages.DownloadStarted;
		}

		/// <summary>
		/// Packet types after the two length bytes. 0x01 carries a start time, 0x03 a start time
		/// plus an interval, and 0x02 only continues sample data.
		/// </summary>
		private enum DownloadPacketType : int
		{
			TimeStampAndData = 0x01,
			DataOnly = 0x02,
			TimeStampIntervalAndData = 0x03
		}
		/// <summary>
		/// Download packets begin with two little-endian length bytes and a type byte. Type 0x00
		/// starts a download and clears the three sample lists, 0x01 to 0x03 carry samples, and
		/// 0xFF ends the download.
		/// </summary>
		private void HandleDownloadData(byte[] data)
		{
			if (data.Length < 3)
				return;

			int downPacketLength = (int)data[1] * 256 + (int)data[0];
			int downPacketType = (int)data[2];

			switch (downPacketType)
			{
				case 0x00:
					Log("BT06 Download start packets");
					Log("HandleDownloadData 0x00");
					downloadTemperatureSamplesList.Clear();
					downloadHumiditySamplesList.Clear();
					downloadTimestampList.Clear();

					Downloading = true;
					downloadSampleIndex = 0;
					QueueProgress = 0;
					
					break;
				case 0x01:
					Log("HandleDownloadData 0x01");
					ParseDownloadData(data, DownloadPacketType.TimeStampAndData);
					Application.DoEvents();
					break;
				case 0x02:
					{
						Log("HandleDownloadData 0x02");
						ParseDownloadData(data, DownloadPacketType.DataOnly);
						Application.DoEvents();
						break;
					}
				case 0x03:
					Log("HandleDownloadData 0x03");
					ParseDownloadData(data, DownloadPacketType.TimeStampIntervalAndData);
					Application.DoEvents();
					break;
				case 0xFF:
					actionStage = ActionStages.None;
					// A failure while storing samples is only logged. FinalizeDownload still runs,
					// so the busy flag and the progress display are always reset at the end of a
					// download.
					try
					{
						SaveBT06DataFile();
					}
					catch (Exception exp)
					{
						Log("BT06 Download end SaveBT06DataFile fail " + exp.Message);
					}
					FinalizeDownload();
					break;
			}

		}

		/// <summary>
		/// Shows 100 % for half a second, then clears the progress display. It aligns setup times
		/// with the earliest stored samples and notifies listeners.
		/// </summary>
		private void FinalizeDownload()
		{
			QueueProgress = 100;
			System.Threading.Thread.Sleep(500);
			Application.DoEvents();
			QueueProgress = 0;

			Log("BT06 Download End");

			inDownloadLastData = false;

			AddAlarmReport();

			InvokeDataArrivedEvent(null, new DataNetBase.Devices.GenericLoggerEventArgs(this));

			// Only the download that follows a connect starts the emailed report and schedules the
			// recurring download of new samples.
			if (firstDownloadAfterConnect)
			{
				if(BoomerangActive)
					StartPDFEMailAutoGeneration();

				firstDownloadAfterConnect = false;
				if (Running)
				{
					// The wait is until the next sample is due, plus EXTRA_WAIT_FOR_DATA seconds.
					// Last sample 12:00:00 with a 60 s interval and now 12:00:20 gives 40 + 5 = 45
					// s.
					DateTime t2 = lastDownloadTime.AddSeconds(in_downloadTimeInterval);
					DateTime t_now = DateTime.Now;
					TimeSpan diff = t2 - t_now;
					Log("Call StartDownloadLastTimer now: " + t_now + " last sample: " + lastDownloadTime + " next sample: " + t2 + " wait " + diff.TotalSeconds + EXTRA_WAIT_FOR_DATA);
                    StartDownloadLastTimer((int)(diff.TotalSeconds) + EXTRA_WAIT_FOR_DATA);
				}
			}

			Downloading = false;
			// Frees the shared BLE manager claimed by setup or DoDownloadLast, so a waiting setup
			// can proceed.
			BLEManager.BLEBusy = false;
			Log("FinalizeDownload BLEManager.BLEBusy = false");
			InvokeDataArrivedEvent(null, new DataNetBase.Devices.GenericLoggerEventArgs(this));
		}

		/// <summary>
		/// Limits arrive as 16-bit two's complement in tenths at payload offsets 4 and 5 and 10 and
		/// 11. An active flag of 0x1A means enabled. Values are stored as Celsius text and copied
		/// into the temperature sensor entry.
		/// </summary>
		private void HandleGetTemperatureAlarm(byte[] data)
		{
			if (data.Length < 12)
				return;

			OpCodes.Status.InternalTemperatureAlarm.Active = data[0] == 0x1A;

			double Temperature0 = (((int)data[5] * 256) + data[4]);
			// Values above 32767 are negative. For example 0xFF38 is 65336, then 65536 − 65336 =
			// 200, divided by -10 gives -20.0.
			if(Temperature0 > 32767)
			{
				Temperature0 = 65536-Temperature0;
				Temperature0 /= (-10) ;
			}
			else
				Temperature0 /= (10);
			
			// A logger set to Fahrenheit reports its limits in Fahrenheit. They are converted to
			// Celsius and rounded to one decimal place.
			if(!in_downloadTemperatureIsC)
			{
				Temperature0 = DataNetBase.TemperatureConverter.FahrenheitToCelsius(Temperature0);
				Temperature0 = Math.Round(Temperature0, 1);

			}
			OpCodes.Status.InternalTemperatureAlarm.Low = Temperature0.ToString();

			double Temperature1 = (((int)data[11] * 256) + data[10]);
			if (Temperature1 > 32767)
			{
				Temperature1 = 65536 - Temperature1;
				Temperature1 /= (-10);
			}
			else
				Temperature1 /= (10);


			if (!in_downloadTemperatureIsC)
			{
				Temperature1 = DataNetBase.TemperatureConverter.FahrenheitToCelsius(Temperature1);
				Temperature1 = Math.Round(Temperature1, 1);
			}
			OpCodes.Status.InternalTemperatureAlarm.High = Temperature1.ToString();

			Log("BT06 HandleGetTemperatureAlarm " + OpCodes.Status.InternalTemperatureAlarm.Active + " " + OpCodes.Status.InternalTemperatureAlarm.Low + " - " + OpCodes.Status.InternalTemperatureAlarm.High);

			SensorInfoList[0].ActiveHighAlarm 
				= SensorInfoList[0].ActiveLowAlarm
				= OpCodes.Status.InternalTemperatureAlarm.Active;

			SensorInfoList[0].HighAlarmValue = OpCodes.Status.InternalTemperatureAlarm.High.ToFloat();
			SensorInfoList[0].LowAlarmValue = OpCodes.Status.InternalTemperatureAlarm.Low.ToFloat();
			SensorInfoList[0].AlarmEnabled = OpCodes.Status.InternalTemperatureAlarm.Active;
		}
		/// <summary>
		/// Applies the acknowledged setup limits to the status, converting them from Fahrenheit to
		/// Celsius when the logger stores Fahrenheit.
		/// </summary>
		private void HandleSetTemperatureAlarm()
		{
			OpCodes.Status.InternalTemperatureAlarm.Active = OpCodes.Setup.InternalTemperatureAlarm.Active;

			if (in_downloadTemperatureIsC)
			{
				OpCodes.Status.InternalTemperatureAlarm.Low = OpCodes.Setup.InternalTemperatureAlarm.Low;
				OpCodes.Status.InternalTemperatureAlarm.High = OpCodes.Setup.InternalTemperatureAlarm.High;
			}
			else
			{
				OpCodes.Status.InternalTemperatureAlarm.Low = DataNetBase.TemperatureConverter.FahrenheitToCelsius(OpCodes.Setup.InternalTemperatureAlarm.Low.ToFloat()).ToString();
				OpCodes.Status.InternalTemperatureAlarm.High =DataNetBase.TemperatureConverter.FahrenheitToCelsius(OpCodes.Setup.InternalTemperatureAlarm.High.ToFloat()).ToString();
			}

		}
		/// <summary>
		/// Humidity limits are unsigned tenths at the same offsets as the temperature limits. For
		/// example 800 reads as 80.0 %.
		/// </summary>
		private void HandleGetHumidityAlarm(byte[] data)
		{
			if (data.Length < 12)
				return;

			OpCodes.Status.InternalHumidityAlarm.Active = data[0] == 0x1A;

			int Humidity0 = (((int)data[5] * 256) + data[4]);

			OpCodes.Status.InternalHumidityAlarm.Low = (Humidity0 / 10.0).ToString();

			int Humidity1 = (((int)data[11] * 256) + data[10]);

			OpCodes.Status.InternalHumidityAlarm.High = (Humidity1 / 10.0).ToString();

			Log("BT06 HandleGetHumidityAlarm " + OpCodes.Status.InternalHumidityAlarm.Active + " " + OpCodes.Status.InternalHumidityAlarm.Low + " - " + OpCodes.Status.InternalHumidityAlarm.High);

			SensorInfoList[1].ActiveHighAlarm
				= SensorInfoList[1].ActiveLowAlarm
				= OpCodes.Status.InternalHumidityAlarm.Active;

			SensorInfoList[1].HighAlarmValue = OpCodes.Status.InternalHumidityAlarm.High.ToFloat();
			SensorInfoList[1].LowAlarmValue = OpCodes.Status.InternalHumidityAlarm.Low.ToFloat();
			SensorInfoList[1].AlarmEnabled = OpCodes.Status.InternalHumidityAlarm.Active;
		}
		/// <summary>
		/// Unlike the temperature acknowledgment, this also copies the limits into the humidity
		/// sensor entry at once.
		/// </summary>
		private void HandleSetHumidityAlarm()
		{
			OpCodes.Status.InternalHumidityAlarm.Active = OpCodes.Setup.InternalHumidityAlarm.Active;

			OpCodes.Status.InternalHumidityAlarm.Low = OpCodes.Setup.InternalHumidityAlarm.Low;
			OpCodes.Status.InternalHumidityAlarm.High = OpCodes.Setup.InternalHumidityAlarm.High;


			SensorInfoList[1].ActiveHighAlarm
				= SensorInfoList[1].ActiveLowAlarm
				= OpCodes.Status.InternalHumidityAlarm.Active;

			SensorInfoList[1].HighAlarmValue = OpCodes.Status.InternalHumidityAlarm.High.ToFloat();
			SensorInfoList[1].LowAlarmValue = OpCodes.Status.InternalHumidityAlarm.Low.ToFloat();
			SensorInfoList[1].AlarmEnabled = OpCodes.Status.InternalHumidityAlarm.Active;
		}

		/// <summary>
		/// Skips the packet header for its type, then reads four-byte samples until the packet
		/// ends; a trailing partial sample is ignored. A 0x01 packet of 15 bytes has a 7-byte
		/// header and holds (15 − 7) / 4 = 2 samples.
		/// </summary>
		private void ParseDownloadData(byte[] data, DownloadPacketType type)
		{
			int index = 0;

			if (type == DownloadPacketType.TimeStampIntervalAndData)
			{
				if (data.Length < 11)
					return;

				int length = data[1] * 256 + data[0];
				int packetType = (int)data[2];
				index = 3;
				// times
				byte[] secs = new byte[4];
				Array.Copy(data, index, secs, 0, 4);
				int t = BitConverter.ToInt32(secs, 0);
				DateTime epoch = new DateTime(1970, 1, 1);
				DateTime downTimeStart = epoch.AddSeconds(t);
				// convert utc to local time
				TimeZoneInfo local = TimeZoneInfo.Local;
				// Packet start times are UTC seconds since 1970, converted to local time.
				// Timestamps count from here.
				downTimeStart = TimeZoneInfo.ConvertTimeFromUtc(downTimeStart, local);
				in_startDownloadTime = downTimeStart;
				index += 4;

				Array.Copy(data, index, secs, 0, 4);
				int down_time_sec_interval = BitConverter.ToInt32(secs, 0);
				index += 4;

				// Restarting the index makes the timestamps of this packet count from its own
				// start time.
				downloadSampleIndex = 0;

				Log("BT06 ParseDownloadData 0x03 packet len" + length + " " + in_startDownloadTime);
			}

			if (type == DownloadPacketType.TimeStampAndData)
			{
				if (data.Length < 7)
					return;

				int length = data[1] * 256 + data[0];
				int packetType = (int)data[2];
				TimeZoneInfo local = TimeZoneInfo.Local;
				index = 3;
				// times
				byte[] secs = new byte[4];
				Array.Copy(data, index, secs, 0, 4);
				int t = BitConverter.ToInt32(secs, 0);
				DateTime epoch = new DateTime(1970, 1, 1);
				DateTime downTimeStart = epoch.AddSeconds(t);
				// convert utc to local time
				downTimeStart = TimeZoneInfo.ConvertTimeFromUtc(downTimeStart, local);
				in_startDownloadTime = downTimeStart;
				index += 4;

				downloadSampleIndex = 0;

				Log("BT06 ParseDownloadData " + "packet 0x01 len" + length + " " + in_startDownloadTime);
			}

			if(type == DownloadPacketType.DataOnly)
			{

				index = 3;

				Log("BT06 ParseDownloadData 0x02 packet len " + in_startDownloadTime);
			}

			int num_samples = (data.Length - index) / 4;

			Log("ParseDownloadData " + num_samples + " samples. current: " + downloadTimestampList.Count + " of " + in_numberOfDownloadSamples);

			for (int num_pair = 0; num_pair < num_samples; num_pair++)
			{
				// Temperature uses sign and magnitude, not two's complement: 0x80FA is -25.0 and
				// 0x00FA is 25.0. Stored values are converted to Celsius.
				int temperature = (((int)data[index + 1] * 256) + data[index]);
				int negSign = temperature & (0x1 << 15);
				int val = temperature & ~(0x1 << 15);
				double t2 = ((negSign == 0)?1:-1) * val * (0.1);

 				if (!in_downloadTemperatureIsC)
					t2 = DataNetBase.TemperatureConverter.FahrenheitToCelsius(t2);
				
				downloadTemperatureSamplesList.Add(t2);
				index += 2;

				int humidity = (((int)data[index + 1] * 256) + data[index]);
				double h2 = (double)humidity / 10;

				downloadHumiditySamplesList.Add(h2);

				index += 2;

				// Timestamp = packet start time + index × interval. With a 60 s interval the third
				// sample of a packet is 120 s after its start time.
				DateTime t = in_startDownloadTime.AddSeconds(downloadSampleIndex * in_downloadTimeInterval);
				downloadTimestampList.Add(t);
				lastDownloadTime = t.ToLocalTime();
				downloadSampleIndex++;
				// Progress reaches only 90 % during parsing, so 50 of 100 samples shows 45 %.
				// FinalizeDownload sets 100 %.
				double progress = (double)downloadSampleIndex / in_numberOfDownloadSamples * 100 * 0.9;
				QueueProgress = (byte)(progress);
			}

			Log("BT06 ParseDownloadData last time: " + lastDownloadTime + " index:" + downloadSampleIndex + "in_startDownloadTime: " + in_startDownloadTime);
		}

		/// <summary>
		/// Bytes 2 and 3 give the firmware version as major plus minor / 100, so 2 and 3 become
		/// 2.03. OpenCalibrationDialog and ResetCalibration compare that value with 2.03.
		/// </summary>
		private void HandleReadDeviceInformation(byte[] data)
		{
			if (data.Length < 4)
				return;

			int index = 0;
			int batteryVoltageInMv = (int)data[(index + 1)] * 256 + (int)data[index];
			index += 2;

			int firmwareVersion0 = (int)data[index];
			index += 1;

			int firmwareVersion1 = (int)data[index];
			
			inFirmwareVersion = (float)firmwareVersion0 + ((float)firmwareVersion1 / 100);

			FirmwareVersion = inFirmwareVersion;
			OpCodes.Status.FirmwareVersion = inFirmwareVersion;
		}

 		private void HandleGetRecordingStatus(byte[] data)
		{
			if (data.Length < 4)
				return;

			// The delay field is big-endian, unlike the other fields. The running state is updated
			// whatever the delay field holds. Recording status 16 is the only value that
			// sets Running.
			int delayTimeleft = data[0] * 256 + data[1];
			{
				int bluetoothConnection = (int)data[2];
				int recordingStatus = (int)data[3];
				Running = false;
				// Values not listed below leave inDeviceStatus as it was.
				switch (recordingStatus)
				{
					case 0:
						inDeviceStatus = BT06Opcodes.DeviceStatus.Initializing;
						break;
					case 1:
						inDeviceStatus = BT06Opcodes.DeviceStatus.Stop;
						break;
					case 2:
						inDeviceStatus = BT06Opcodes.DeviceStatus.USBStop;
						break;
					case 4:
						inDeviceStatus = BT06Opcodes.DeviceStatus.StorageFull;
						break;
					case 5:
						inDeviceStatus = BT06Opcodes.DeviceStatus.BluetoothStop;
						break;
					case 16:
						inDeviceStatus = BT06Opcodes.DeviceStatus.Recording;
						Running = true;
						break;
					case 17:
						inDeviceStatus = BT06Opcodes.DeviceStatus.Delay;
						break;
				}
			}
			Log("HandleGetRecordingStatus running:" + Running);
		}


  		private void HandleGetTime(byte[] data)
		{
			if (data.Length < 6)
				return;

			int year = data[0] + 1980;
			int month = data[1];
			int day = data[2];
			int hour = data[3];
			int minute = data[4];
			int second = data[5];
			if (month < 1 || month > 12 || day < 1 || day > DateTime.DaysInMonth(year, month) ||
				hour > 23 || minute > 59 || second > 59)
				return;
			DateTime t = new DateTime(year, month, day, hour, minute, second);
		}

		/// <summary>
		/// The last character is dropped before parsing. A string starting with "1;" means the
		/// report is enabled, and any text after the first two characters is added as a recipient
		/// email.
		/// </summary>
		private void HandleGetBoomerang(byte[] data)
		{
			Log("HandleGetBoomerang");
			in_boomerangString = Encoding.ASCII.GetString(data);
			//trim last CR, LR
			if (in_boomerangString.Length > 0)
				in_boomerangString = in_boomerangString.Remove(in_boomerangString.Length - 1);

			if(in_boomerangString.Length==0)
			{
 				OpCodes.Status.BoomerangActive = false;
				BoomerangActive = false;
			}
			else
			{
				Log("HandleGetBoomerang end of string.  : "+ in_boomerangString.Length +" " + in_boomerangString);
				if (in_boomerangString.StartsWith("1;"))
				{
					OpCodes.Status.BoomerangActive = true;
					BoomerangActive = true;
				}
				else
				{
					OpCodes.Status.BoomerangActive = false;
					BoomerangActive = false;
				}

				OpCodes.GetBoomerang.ShowTemperatureInCelsius = in_downloadTemperatureIsC;
				ShowTemperatureInCelsius = in_downloadTemperatureIsC;
				if (in_boomerangString.Length - 2 > 0)
				{
					string str = in_boomerangString.Substring(2, in_boomerangString.Length - 2);
					OpCodes.GetBoomerang.Emails.Add(str);
					OpCodes.GetBoomerang.Comment = Comment;
					OpCodes.GetBoomerang.Author = Comment;
				}
			}
		}

		/// <summary>
		/// Reads at most 15 bytes up to the first 0xFF, matching the padding used by
		/// SendSetBluetoothName. An empty name, or one containing "Empty Example", keeps the
		/// current Comment.
		/// </summary>
		private void HandleGetBluetoothName(byte[] data)
		{
			string sname = "";
			int i = 0;
			while (i < 15 && i < data.Length && data[i] != 0xFF)
			{
				char c = (char)data[i];
				i++;
				sname += c.ToString();
			}

			if (sname.Length > 0 && !sname.Contains("Empty Example"))
				Comment = sname;

			Log("HandleGetBluetoothName: " + sname + " Current name: " + Comment);
			Console.WriteLine("HandleGetBluetoothName: " + sname + "Current name" + Comment);
		}

		/// <summary>
		/// Moves each setup record's time back to the first stored sample of its sensor input, so
		/// the setup never appears to start after the data it covers.
		/// </summary>
		private void AddAlarmReport()
		{
			foreach (DataNetBase.SensorSetupInformationListWrapper swrapper in SensorsSetupInfoList)
				foreach (DataNetBase.SensorSetupInformation sinfo in swrapper)
					if (SensorInfoList[(int)sinfo.SensorInput].SampleTimeArray.Count > 0 && sinfo.SetupTime > SensorInfoList[(int)sinfo.SensorInput].SampleTimeArray[0])
						sinfo.SetupTime = SensorInfoList[(int)sinfo.SensorInput].SampleTimeArray[0];

		}

		#endregion Handle responses from logger

		internal override void DeviceIconDoubleClick()
		{
			if (Offline || DeviceIsBusy)
				return;
			base.DeviceIconDoubleClick();
		}

		/// <summary>
		/// True while any tracked sequence still waits for acknowledgments. The menu, icon
		/// double-click, archiving and saving all check it.
		/// </summary>
		private bool DeviceIsBusy
		{
			get
			{
				return setupList.Count > 0 ||
					runList.Count > 0 ||
					initList.Count > 0 ||
					calibrateList.Count > 0;
			}
		}
			
		#endregion

		internal override byte GetMaximumNumberOfSensors()
		{
			return 2;
		}

 		public bool InConnecting
		{
			get { return actionStage == ActionStages.InConnecting; }
		}

		#region Remove
		/// <summary>
		/// Asks the user first; any answer other than Yes returns OperationNotPermited. The order
		/// marks the device offline and stops keep-alive before deactivating and disconnecting.
		/// </summary>
		public override DataNetBase.Devices.APIResult Remove()
		{
			DialogResult res = MessageBox.Show("Are you sure you want to remove this deivce?", "", MessageBoxButtons.YesNo);
			if (res == DialogResult.Yes)
			{
				Offline = true;

				Log("Removing Device");
				StopKeepAliveTimer();

				DeactivateDevice();

				// Leaving advertisement registration matters because ParseAdvertisment starts a
				// connection whenever the device is offline.
				CommunicationManager.BLEManager.UnRegisterAdvertismentDevice(this);

				DisconnectBT06();

				Log("Removing Device base");
				return base.Remove();
			}
			return DataNetBase.Devices.APIResult.OperationNotPermited;
		}

		#endregion

		/// <summary>
		/// downloadLastInterval is the recurring download period in seconds, set by
		/// StartDownloadLastTimer.
		/// </summary>
		int downloadLastInterval = 0;
		System.Threading.Timer dowloadLastDataTimer = null;
		
		public DataNetBase.Devices.APIResult DownloadLastData()
		{
			DoDownloadLast();
			return DataNetBase.Devices.APIResult.OK;
		}
		bool inDownloadLastData = false;

		/// <summary>
		/// Waits up to half the download period for the shared BLE manager: a 60 s period gives at
		/// most 30000 ms in 50 ms steps. After a timeout this cycle is skipped. Otherwise it claims
		/// the manager and queues a download limited to samples since lastDownloadTime.
		/// </summary>
		private async void DoDownloadLast()
		{
			Log("Wait DoDownloadLast");
			inDownloadLastData = true;
			int WaitTime = 0;
			int WaitTotalTime = downloadLastInterval * 1000/2;
			int WaitDelay = 50;
			while (BLEManager.BLEBusy && WaitTime<WaitTotalTime)
			{
				WaitTime += WaitDelay;
				await Task.Delay(WaitDelay);
			}
			if(! (WaitTime<WaitTotalTime))
			{
				Log("Wait DoDownloadLast timeout");
				return;
			}
			BLEManager.BLEBusy = true;
			inDownloadLastData = true;
			Log("DoDownloadLast Continue");

			AddCommandToQueue(BT06Opcodes.BT06Commands.GetDownloadParams);
		}

		/// <summary>
		/// Negative delays become zero. When the timer is first created, long intervals are halved
		/// and short ones raised, so 600 s gives 300 s, 10 s gives 33 s, and 60 s stays 60 s.
		/// </summary>
		public void StartDownloadLastTimer(int delay)
		{
			Log("StartDownloadLastTimer delay: " + delay);
			if (delay < 0)
				delay = 0;

			downloadLastInterval = in_downloadTimeInterval;

			if (dowloadLastDataTimer == null)
			{
				if (this.downloadLastInterval > 300)
					downloadLastInterval /= 2;
				if (this.downloadLastInterval <= 20)
					downloadLastInterval = 33;
				dowloadLastDataTimer = new System.Threading.Timer(OnDownloadLastTimer, null, delay * 1000, downloadLastInterval * 1000);
			}
			// The timer is rescheduled only while running.
			if(Running)
				dowloadLastDataTimer.Change(delay*1000, downloadLastInterval * 1000);
			Log("StartDownloadLastTimer every " + downloadLastInterval + " sec");
		}
		public void StopDownloadLastTimer()
		{
			Log("StopDownloadLastTimer");
			if (dowloadLastDataTimer != null)
				dowloadLastDataTimer.Change(Timeout.Infinite, Timeout.Infinite);
		}
		/// <summary>
		/// Skips the tick during setup or an ongoing download, so ticks never overlap a transfer.
		/// </summary>
		private void OnDownloadLastTimer(object o)
		{
			Log("OnDownloadLastTimer");
			if (InSetup || Downloading)
            {
				Log("OnDownloadLastTimer return");
				return;
			}

			DownloadLastData();
		}

		#region Start boomerang after the first download is finished
		/// <summary>
		///     Start Boomerang after the first download has finished
		/// </summary>
		private void StartPDFEMailAutoGeneration()
		{
			// Marks downloading as finished before starting the worker, so the worker's wait loop
			// ends at once and the report is built in its completion handler. Nothing starts if a
			// report was already generated for this connection.
			Log(">> In StartPDFEMailAutoGeneration");
			FinishedDownloading = true;
			uint numOfSamples = (uint)in_numberOfDownloadSamples;

			if (!PDFGeneratedOnConnection)
			{
				// if boomerang active
				if (BoomerangActive)
				{
					Application.DoEvents();
					StartPDFEMailAutoGenerationWorker = new System.ComponentModel.BackgroundWorker();
					StartPDFEMailAutoGenerationWorker.WorkerSupportsCancellation = true;
					StartPDFEMailAutoGenerationWorker.WorkerReportsProgress = true;
					StartPDFEMailAutoGenerationWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(StartPDFEMailAutoGenerationWorker_DoWork);
					StartPDFEMailAutoGenerationWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(StartPDFEMailAutoGenerationWorker_RunWorkerCompleted);
					StartPDFEMailAutoGenerationWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(StartPDFEMailAutoGenerationWorker_ProgressChanged);

					StartPDFEMailAutoGenerationWorker.RunWorkerAsync();
					Log("Starting Boomerang Worker");
				}
			}
		}
		/// <summary>
		///     Background boomerang alert progress report
		/// </summary>
		private void StartPDFEMailAutoGenerationWorker_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
		{
			Log("Boomerang report progress: " + e.ProgressPercentage + "%");
		}
		/// <summary>
		///     Background boomerang alert thread method
		/// </summary>
		private void StartPDFEMailAutoGenerationWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
		{
			// Polls every 250 ms until downloading is finished or the worker is cancelled.
			Log(">> In Boomerang Worker");
			StartPDFEMailAutoGenerationWorker.ReportProgress(0);
			while (!FinishedDownloading && StartPDFEMailAutoGenerationWorker != null && !StartPDFEMailAutoGenerationWorker.CancellationPending)
			{
				System.Threading.Thread.Sleep(250);
				if (StartPDFEMailAutoGenerationWorker == null)
					return; // The worker was stopped.
			}
			StartPDFEMailAutoGenerationWorker.ReportProgress(100);
			Log(">> Exiting Boomerang Sleep Worker... \r\nWorker state: " + (StartPDFEMailAutoGenerationWorker != null));
		}
		/// <summary>
		///     Background boomerang alert end method
		/// </summary>
		/// <summary>Tells whether the Boomerang report e-mail went out.</summary>
		private void OnBoomerangReportSent(bool Sent)
		{
			Log("Boomerang report " + (Sent ? "sent" : "not sent"));
		}

		private void StartPDFEMailAutoGenerationWorker_RunWorkerCompleted(object sender,
			System.ComponentModel.RunWorkerCompletedEventArgs e)
		{
			// Builds and emails the report after the worker ends. It stops if there are no
			// recipients, and shows a message when reports are disabled in the settings.
			// Exceptions are only logged.
			Log("Starting Boomerang Process {");
			try
			{
				if (OpCodes.GetBoomerang.GetEmailContacts().Count == 0)
					return;

				if (!DorbeRio.Settings.SettingsFile.BaseSettings.BoomerangEnabled)
				{
					base.ShowMessage(SettingsFile.BaseSettings.GetString("MSG1450"));
					return;
				}
				if (OpCodes.GetBoomerang.PredefinedTimeZone)
					base.MoveTimeZoneTo((int)OpCodes.GetBoomerang.UTC);

				DataNetBase.Report.BaseReportProfileInformation baseReportProfileInfo =
					new DataNetBase.Report.BaseReportProfileInformation(this);

				baseReportProfileInfo.Celsius = OpCodes.GetBoomerang.ShowTemperatureInCelsius;
				baseReportProfileInfo.Comment = OpCodes.GetBoomerang.Comment;
				baseReportProfileInfo.GeneratedBy = OpCodes.GetBoomerang.Author;
				baseReportProfileInfo.DisplayAlarmLevelsOnReport = OpCodes.GetBoomerang.DisplayAlarmLevels;
				// The report covers every stored sample, up to one day past now.
				baseReportProfileInfo.ManualFromDateTime = DateTime.MinValue;
				baseReportProfileInfo.ManualToDateTime = DateTime.Now.AddDays(1);
				baseReportProfileInfo.ContactList.AddRange(OpCodes.GetBoomerang.GetEmailContacts().ToArray());

				Log("Finished initializing Boomerang Report object");
				// OnBoomerangReportSent only logs the outcome of the email.
				SettingsFile.BaseSettings.EmailSettings.RegisterDevice(OnBoomerangReportSent);
				Log("Finished registering device");
				string error;
				if (!SendReportByEMail(baseReportProfileInfo, out error))
				{
					base.ShowMessage(error);
				}
				Log("}");
				Log("Finished processing boomerang");
			}
			catch (Exception exp)
			{
				Log("StartPDFEMail " + exp + " @@ " + exp.StackTrace);
			}
		}

		/// <summary>
		/// Polls with GetTime to keep the link in use: every 20 s when the sample interval is over
		/// 30 s, otherwise every 40 s. The first poll is immediate.
		/// </summary>
		private void StartKeepAliveTimer()
		{
			Log("StartKeepAliveTimer " + Comment + " keep alive on:" + UsingKeepAlive);

			if (KeepAliveTimer == null)
				KeepAliveTimer = new System.Threading.Timer(OnKeepAliveTimer, null, 0, KEEP_ALIVE_INTERVAL);
			if(in_downloadTimeInterval > 30)
				KeepAliveTimer.Change(0, KEEP_ALIVE_INTERVAL);
			else
				KeepAliveTimer.Change(0, KEEP_ALIVE_INTERVAL_SLOW);

		}

		private void StopKeepAliveTimer()
		{
			Log("StopKeepAliveTimer " + Comment);
			if (KeepAliveTimer != null)
				KeepAliveTimer.Change(Timeout.Infinite, Timeout.Infinite);
		}


		/// <summary>
		/// Each tick queues a GetTime, which OnCommandsTimer sends like any other command.
		/// </summary>
		private void OnKeepAliveTimer(object stateInfo)
		{
			if (commandsQueue.Count > 0 && setupList.Count > 0 && runList.Count > 0 && initList.Count > 0)
				return;
			AddCommandToQueue(BT06Opcodes.BT06Commands.GetTime);
 		}

		private System.Threading.Timer KeepAliveTimer = null;

		#endregion

		#region Running and Setting up this device
		
		/// <summary>
		/// Sentinel for "no reading yet". The display compares against it, and DeactivateDevice
		/// restores it.
		/// </summary>
		const int NO_VAL = -1000;
		public double in_AdvertisedTemperature = NO_VAL;
		public double in_AdvertisedHumidity = NO_VAL;

		/// <summary>
		/// firstConnection stays true until the first init sequence is queued; until then a failed
		/// attempt shows no message box.
		/// </summary>
		private bool firstConnection = true;
		private bool InReconnectConnectBT06 = false;
		private bool Connecting = false;
		private int ConnectionAttempts = NUM_CONNECTION_ATTEMPTS;
		private bool InCalibration = false;
		private bool InSetup = false;
		private bool InStartRunningAfterSetup = false;
 
		/// <summary>
		///     Activates device
		/// </summary>
		/// <returns>
		///                 The returned value reflects what were the result of the operation.
		///             </returns>
		public override DataNetBase.Devices.APIResult ActivateDevice()
		{
			// Refused when the BLE manager allows no more active devices. Otherwise the connect
			// stage is scheduled through the stage timer.
			Log("ActivateDevice");
			if (!CommunicationManager.BLEManager.CheckNumberActiveBluetoothDevices())
				return DataNetBase.Devices.APIResult.OperationNotPermited;

			DoConnectionStage(ConnectClientStages.Connect);

			ActiveDevice = true;
			return DataNetBase.Devices.APIResult.OK;
		}

		/// <summary>
		///     Deactivate device
		/// </summary>
		/// <returns>
		///                 The returned value reflects what were the result of the operation.
		///             </returns>
		public override DataNetBase.Devices.APIResult DeactivateDevice()
		{
			// Disconnects and forgets the last readings, so the status text shows no stale values.
			Log("DeactivateDevice");
			ActiveDevice = false;
			DisconnectBT06();
			Offline = true;
 
			in_AdvertisedHumidity = NO_VAL;
			in_AdvertisedTemperature = NO_VAL;
			StopConnectTimer();

			return DataNetBase.Devices.APIResult.OK;
		}

		/// <summary>
		/// Stored in PCBVersion: any non-zero value means active, and setting it writes 1 or 0.
		/// </summary>
		public bool ActiveDevice
		{
			get 
			{
				return PCBVersion != 0;
			}
			set
			{
				PCBVersion = value ? (byte)0x01 : (byte)0x00;
			}
		}

		/// <summary>
		/// Toggled by the connect timer to flash the icon; see UpdateImage.
		/// </summary>
		bool ConnectAnimationOn = false;

		#endregion
		#region Public Overridden Methods

		internal override string FirmwareDeviceName
        {
            get
            {
				string FWName = BT06Device.staticFirmwareDeviceName;
				return FWName;
            }
        }

        public static string staticFirmwareDeviceName
        {
            get
            {
				return "BT06";
            }
        }

        public override string DeviceTypeName
        {
            get
            {
                try
                    {
						return "BluLite";
                    }
                    catch
                    {
                        return SettingsFile.BaseSettings.GetString("MSG1715");
                    }
                }
            }

		internal override bool TimeStampEnabled
		{
			get { return true; }
		}

		internal override int TreeViewImageIndex
		{
			get { return TreeViewImageKey.Key; }
		}
		public static DataNetBase.Defintions.ImageKey TreeViewImageKey
		{
			get { return new DataNetBase.Defintions.ImageKey(17, DorbeRio.Properties.Resources.BluLiteTree); }
		}
 		/// <summary>
		///     Gets the boomerang activation state
		/// </summary>
		public override bool DeviceSupportsBoomerang
		{
			get { return true; }
		}
		/// <summary>
		///     Gets a value indicating whether [FW supports boomerang].
		/// </summary>
		/// <value><c>true</c> if [FW supports boomerang]; otherwise, <c>false</c>.</value>
		public override bool FWSupportsBoomerang
		{
			get { return true; }
		}

        #endregion
        #region public override Propeties

        /// <summary>
        ///     gets the minimum interval limitation of the device (in seconds).
        /// </summary>
        public override ushort MinimumInterval
        {
			get { return NUM_CONNECTION_ATTEMPTS; }
        }

        #endregion
        #region public override methods

        /// <summary>
        /// Always reports no update; setting it throws.
        /// </summary>
        internal override DataNetBase.Devices.DeviceUpdateEnum UpdateDevice
        {
            get
            {
                return DataNetBase.Devices.DeviceUpdateEnum.None;
            }
            set
            {
                throw new Exception("Trying to set readonly property UpdateDevice");
            }
        }

        /// <summary>
        ///     gets the whether a BT06 has a temperature sensor <seealso cref="System.Collections.Generic.List{SensorInformation}"/>
        /// </summary>
        internal override bool HasTemperatureSensor
        {
            get { return true; }
		}

		#region Menu

		/// <summary>
		/// Builds the context menu capabilities. While offline, connecting, activation and
		/// calibration are offered. While online, the busy, downloading, running and
		/// firmware-update flags decide which entries are enabled.
		/// </summary>
		internal override DataNetBase.Devices.DeviceCapabilityList WhatCanDeviceDo()
		{
			DataNetBase.Devices.DeviceCapabilityList devCap = new DataNetBase.Devices.DeviceCapabilityList();
			Log("Menu-> Offline:" + Offline + " InSetup:" + InSetup + " Downloading:" + Downloading + " DeviceBusy:" + DeviceIsBusy + " Running:" + Running);
			if (Offline)
			{
				devCap.Add(DataNetBase.Devices.DeviceCapabilitiesEnum.Connect,true, true);
				devCap.Add(DataNetBase.Devices.DeviceCapabilitiesEnum.CalibrationEnabled);
				devCap.Add(DataNetBase.Devices.DeviceCapabilitiesEnum.Deactivate, true, !ActiveDevice);
				devCap.Add(DataNetBase.Devices.DeviceCapabilitiesEnum.Activate, true, ActiveDevice);
			}
			else
			{
				devCap.Add(DataNetBase.Devices.DeviceCapabilitiesEnum.Connect, true, Offline);
				devCap.Add(DataNetBase.Devices.DeviceCapabilitiesEnum.Deactivate, true, !ActiveDevice);
				devCap.Add(DataNetBase.Devices.DeviceCapabilitiesEnum.Activate, true, ActiveDevice);
				devCap.Add(DataNetBase.Devices.DeviceCapabilitiesEnum.DownloadSelectedSamples, true, !Downloading && !DeviceIsBusy && !firstDownloadAfterConnect);
				devCap.Add(DataNetBase.Devices.DeviceCapabilitiesEnum.Calculations, true, !Downloading && !UpdatingFirmware && !DeviceIsBusy);
				devCap.Add(DataNetBase.Devices.DeviceCapabilitiesEnum.CancelDownload, true, Downloading);
				devCap.Add(DataNetBase.Devices.DeviceCapabilitiesEnum.Setup, true, !InSetup && !Downloading && !UpdatingFirmware && !DeviceIsBusy);
				devCap.Add(DataNetBase.Devices.DeviceCapabilitiesEnum.Stop, true, Running && !Downloading);
				devCap.Add(DataNetBase.Devices.DeviceCapabilitiesEnum.Run, true, !Downloading && !UpdatingFirmware && !Running && !DeviceIsBusy);
				devCap.Add(DataNetBase.Devices.DeviceCapabilitiesEnum.CalibrationEnabled);
				devCap.Add(DataNetBase.Devices.DeviceCapabilitiesEnum.Memory, true, !Downloading && !Running && !DeviceIsBusy);

				devCap.Add(DataNetBase.Devices.DeviceCapabilitiesEnum.Reset, true, !Running && !DeviceIsBusy);
			}
			return devCap;
		}
		#endregion

		internal override void OpenCalibrationDialog()
		{
			// Calibration needs firmware 2.03 or later, as decoded in HandleReadDeviceInformation.
			// Offline devices are ignored without a message.
			if (inFirmwareVersion < 2.03f)
			{
				MessageBox.Show("To calibrate you this device it needs firmware version 2.03 and above.");
				return;
			}

			if (Offline)
				return;

			try
			{
				// The dialog is modal. While it is open, CalibrationDialog is set, so
				// ParseAdvertisment pushes live readings into it. The finally block clears it so
				// those pushes stop.
				CalibrationMode = true;
				CalibrationDialog = new DorbeRio.Forms.Common.Calibration.CalibrationForm(this);
				string DynamicDataString = CreateStringInfoWithData(true);
				CalibrationDialog.UpdateOnlineData(DynamicDataString);
				((Form)CalibrationDialog).ShowDialog();
			}
			catch (Exception ex)
			{
				MicroLogDevice.WriteToLog("ERROR OpenCalibrationDialog - " + ex.Message);
			}
			finally
			{
				CalibrationDialog = null;
				CalibrationMode = false;
			}
		}

		public override DataNetBase.Devices.APIResult ResetCalibration(DataNetBase.Sensors.SensorTypeEnum sensorType, bool allInputs, bool run, Form parent)
		{
			if (inFirmwareVersion < 2.03f)
			{
				MessageBox.Show("To calibrate you this device it needs firmware version 2.03 and above.");
				return DataNetBase.Devices.APIResult.OK;
			}

			if (Offline)
				return DataNetBase.Devices.APIResult.OperationNotPermited;

			// A running logger gets a Stop queued before the calibration frames.
			if (Running)
				Stop(false);

			DataNetBase.CalibrationParameters calibrationParameters = CreateResetedCalibrationParameters(sensorType, allInputs);
			// Gain 1 with offset 0 makes every calibration offset zero in
			// CalcCalibrationOffsetsArray.
			calibrationParameters.Gain = 1f;
			calibrationParameters.Offset = 0f;

			return CreateCalibrationCommands(calibrationParameters, run, parent, DorbeRio.Messages.Calibration.ResetMsgs);
		}

		public override DataNetBase.Devices.APIResult ResetCalibration()
		{
			DataNetBase.Devices.APIResult res = ResetCalibration(DataNetBase.Sensors.SensorTypeEnum.ST_None, true, false, null);
			return res;
		}

		#region DefaultSetup

		/// <summary>
		/// Returns a clone of index 1, the humidity slot, so callers cannot change the live sensor
		/// entry.
		/// </summary>
		public virtual System.Collections.ArrayList GetSetupSensorList()
		{
			System.Collections.ArrayList ar = new System.Collections.ArrayList();
			ar.Add(AuxiliaryLibrary.Tools.Transformation.Clone<DataNetBase.Sensors.SensorInformation>(SensorInfoList[1]));
			return ar;
		}

		protected override DataNetBase.Devices.APIResult DefaultSetup(DataNetBase.Sensors.SensorInformation SensorInfo)
		{
			// BT06Device doesn't have external outputs
			return DataNetBase.Devices.APIResult.OK;
		}

		#endregion


		public override bool SupportsMivaraV2
		{
			get { return false; }
		}

		/// <summary>
		/// Computes the offsets, then queues both calibration frames and a configuration update,
		/// all tracked in calibrateList. OnCommandsTimer reports completion once all three are
		/// acknowledged. The keep-alive stops so no GetTime polls run between these frames.
		/// </summary>
		protected override DataNetBase.Devices.APIResult CreateCalibrationCommands(DataNetBase.CalibrationParameters calibrationParameterInfo, bool run, Form parent, DataNetBase.Forms.ProcessingRequestMessages msgs)
		{
			try
			{
				DataNetBase.Sensors.SensorInformation sInfo = SensorInfoList[1];
				CalcCalibrationOffsetsArray(calibrationParameterInfo);

				if (parent == null)
					ProcessCalibrationRequest(ParentCoordinator.Parent, msgs);
				else
					ProcessCalibrationRequest(parent, msgs);

				Log("Start Calibration");
				StopKeepAliveTimer();
				AddCommandToQueue(BT06Opcodes.BT06Commands.SetCalibration1);
				AddCalibrateCommand(BT06Opcodes.BT06Commands.SetCalibration1);
				AddCommandToQueue(BT06Opcodes.BT06Commands.SetCalibration2);
				AddCalibrateCommand(BT06Opcodes.BT06Commands.SetCalibration2);
				AddCommandToQueue(BT06Opcodes.BT06Commands.UpdateAllConfigurations);
				AddCalibrateCommand(BT06Opcodes.BT06Commands.UpdateAllConfigurations);

				InCalibration = true;

				DataNetBase.Devices.APIResult res = DataNetBase.Devices.APIResult.OK;
				return res;
			}
			catch (Exception ex)
			{
				throw ex;
			}

		}

		/// <summary>
		/// Starts from a copy of the first calibration entry, so only gain and offset differ from
		/// it.
		/// </summary>
		public override DataNetBase.CalibrationParameters CreateNewCalibrationParameters(
			DataNetBase.Sensors.SensorTypeEnum sensorType,
			byte sensorIndex,
			bool onePointsCalibration,
			float newGain, float newOffset)
		{
			DataNetBase.Sensors.SystemSensorInformation sInfo = DataNetBase.Sensors.SensorInformation.GetSystemSensorInfo(sensorType);

			DataNetBase.CalibrationParameters res = CalibrationParametersArray[0].GetCopy();

			res.Gain = newGain;
			res.Offset = newOffset;

			return res;
		}

		/// <summary>
		/// Ten calibration points at 5, 15, …, 95. Each offset is gain × point + offset − point,
		/// clamped to ±20. Gain 1.1 with offset 0 gives 0.5 at 5 and 9.5 at 95.
		/// </summary>
		void CalcCalibrationOffsetsArray(DataNetBase.CalibrationParameters CalibrationParameters)
		{
			double val = 5;
			for (int i = 0; i < 10; i++)
			{
				double updatedVal = val * CalibrationParameters.Gain + CalibrationParameters.Offset;
				CalibrationOffsets[i] = (updatedVal - val);
				CalibrationOffsets[i] = Math.Min(20, CalibrationOffsets[i]);
				CalibrationOffsets[i] = Math.Max(-20, CalibrationOffsets[i]);
				val += 10;
			}
		}

		double[] CalibrationOffsets = new double[10];

		/// <summary>
		/// Every log line carries the type name, serial number and name, and goes to both the log
		/// and the log file.
		/// </summary>
		internal override void Log(string str)
		{
			MicroXDevice.WriteToLog(DeviceTypeName + " [" + SerialNumber + " " + Comment + "]: " + str);
			MicroXDevice.WriteToLogFile(DeviceTypeName + " [" + SerialNumber + " " + Comment + "]: " + str);
		}

		#endregion

		/// <summary>
		/// Alarm log lines use this to show the user's display unit; stored values stay in Celsius.
		/// </summary>
		double TemperatureCelsiusToDisplayUnit(double TempValue)
		{
			if (DorbeRio.Settings.SettingsFile.BaseSettings.CelsiusMode)
				return TempValue;
			return DataNetBase.TemperatureConverter.CelsiusToFahrenheit(TempValue);
		}

		wclBluetoothRadio GetRadio()
		{
			return CommunicationManager.BLEManager.GetRadio();
		}

 
		/// <summary>
		/// Only logs the maximum PDU size; frames here are at most 20 bytes.
		/// </summary>
		private void GetMaxPduSize()
		{
			ushort MaxPduSize;
			int res = Client.GetMaxPduSize(out MaxPduSize);
			if (res != wclErrors.WCL_E_SUCCESS)
			Log("PduSize Error " + res.ToString("X8"));
			else
				Log("PduSize Size " + MaxPduSize);
		}
	}
}
