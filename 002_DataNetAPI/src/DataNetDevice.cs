/*
 * Represents one device on the wireless data network: a receiver, a repeater, a logger or a USB
 * logger. It keeps radio, network and status fields, and derives its sensor layout, menu
 * capabilities, icons and text output from DeviceType and those fields. Nearly every operation is
 * forwarded to the Coordinator held in MyCoordinator, which builds the actual commands.
 * Calibration methods work on copies of CalibrationParametersArray and return the new list instead
 * of changing the live one. Serialization writes and reads the same named keys, and
 * OnDeserialization then resets runtime-only state and finds the receiver again by its stored
 * serial number. Assign DeviceType before calling SetInternalTemperatureType, because the
 * DeviceType setter decides DigitalInternalTemperatureExists.
 */
namespace DataNetAPI {
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Text;
	using DataNetBase.Devices;
	using DataNetBase.Sensors;
	using DataNetBase.Settings;
	using DataNetBase.Defintions;
	using System.Runtime.Serialization;
	using System.Drawing;
	using System.Diagnostics;
	using System.Windows.Forms;
	using System.Diagnostics.CodeAnalysis;
	using DataNetBase;
	using DataNetBase.DeviceIconBox;
	using DataNetBase.LoggerStateResources;		
	using DataNetAPI.Properties;
	using System.ComponentModel;
	using SysInfo;
	using AuxiliaryLibrary;


	[Serializable()]
	public partial class DataNetDevice : GenericLogger, ISerializable 
{
	#region internal types definitions

	private delegate void UpdateIconCallback();

	#endregion //internal types definitions
#region Constants

	/// <summary>
    /// size of comment string in bytes
    /// </summary>
    public const byte COMMENT_SIZE = (byte)22;


	#endregion

		#region private and internal variables

		/// <summary>
		/// Extra text put at the top of the CreateStringInfoWithData tooltip, only when
		/// ProductionMode is on; the empty string adds nothing.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		internal string ExtraToolTipInfoString = string.Empty;

		/// <summary>
		/// indicates if the device has been reset completely after download and the omae command was sent
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		internal bool ResetCompleted = false;

		/// <summary>
		/// Coordinator that carries out this device's commands. Most public operations return
		/// APIResult.NoCoordinator when it is null. Reset(bool), TurnOff(bool), AuxCancelDownload,
		/// LoadCalibration, SaveCalibrationInformationAsFactoryDefault, RequestLeave and
		/// UploadFirmware call it directly, so it must be set before they are used.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal Coordinator MyCoordinator = null;

		/// <summary>used to identify the alarm for send to cooltrak</summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal byte AlarmIndex = 0;

		/// <summary>holds status of the data logger from the last command that updated it</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		internal byte[] DataLoggerStatus = null;


		/// <summary>
		/// holds the route to the device. the items are the short address of the device at each stage.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		internal byte[] RouteTable = null;


		/// <summary>
		/// holds information about the device's parent
		/// this parameter allows the network tree drawing algorithm to know how to put devices in the tree
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		internal DataNetDevice ParentDataNetDeviceInfo = null;


		/// <summary>
		/// holds the Network Identification value of the device
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		internal ushort _NetworkID = 0;


		/// <summary>
		/// holds type of the device : Coordinator, Router, ....
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		internal DeviceTypeEnum _DeviceType;


		/// <summary>signature of the logger's setup Command</summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal byte _SetupSignature = 0;

		/// <summary>quality of message reception from the device as received</summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal byte _ReceptionQuality;

		/// <summary>The number of samples between successive transmissions</summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal byte _NumberOfSamplesBetweenTransmissions = 0;

		/// <summary>internal sensors statuses bitwise OR</summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal byte _InternalSensorsStatus = 0;


		/// <summary>mode of stopping of the data logger</summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal byte _LoggerMode = 0;


		/// <summary>second byte of the mode of stopping of the data logger</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		internal byte _LoggerMode2 = 0;



		/// <summary>number of children that were found by the device</summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal byte _NumberOfChildrenThatWereFound = 0;


		/// <summary>          
		///        
		/// <para> indicates that the device was found as usual by its parent, and then was not found </para> 
		/// <para> generates a LeftNetwork event                                                        </para>
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal bool _LeftNetworkIdentification = false;


		/// <summary>determines if the device should act as a repeater when logging</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		internal bool _LoggerRouterMode = false;


		/// <summary>determines if the device is a substitute receiver</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		internal bool _IsSubstituteReceiver = false;


        /// <summary>shows the path of the logger</summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal bool _ShowPath = false;

		/// <summary>used to decide what to do when MyHandleDeviceFoundListMessage is called by the coordinator</summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal bool _RunDeviceAfterDeviceIsFound = false;


		/// <summary>indicates that the device is currently connected via USB connector</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		internal bool _ConnectedThroughUSB = false;


		/// <summary>determines if a digital internal temperature sensor exists or not</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		internal bool _DigitalInternalTemperatureExists;


		/// <summary>                                                       
		/// <para> always false for now                                  </para>
		/// <para> indicates whether the device is in Calibration Run Mode</para>
		/// <para> which works as a NTC when internal temp sensor is in use</para>
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		internal bool _CalibrationRunMode = false;

		/// <summary>                                                       
		/// <para> indicates whether internal temperature sensor is off    </para>
		/// <para> and instead an external NTC is connected.               </para>
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		internal bool _InternalTemperatureNTCTypeOnCalibrationRunMode = false;


		/// <summary>determines if output status is normally open or normally closed</summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal bool _OutputStatusClosed = false;


		/// <summary>
		/// indicates if the move data should be performed prior to downloading data from the logger
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal bool _MoveDataBeforeDownload = false;


		/// <summary>
		/// used for intense and heavy moving on the main form, this can slow down the OLE pumping
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		internal bool _WaitForDeviceFoundMessage = false;


		/// <summary>
		/// indicates that after identifying the device for the first time,
		/// all of its data should be downloaded
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal bool _DownloadAllDataUponDiscovery = false;


		/// <summary>shows the last time when a message from the device was received</summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal DateTime _LastCommunicationTime = DateTime.MinValue;


		/// <summary>indicates when the device has gone offline, for work flow and network drawing purposes</summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal DateTime _OfflineTime = DateTime.MinValue;


		/// <summary>holds units running time as the coordinator used to count it</summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal DateTime _RunTime = DateTime.MinValue;


		/// <summary>
		/// track of when we last ask this device's children if they have device found
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		internal DateTime _LastTimeAskedChildrenForDeviceFound = DateTime.MinValue;


		/// <summary>
		/// indicates the logger's reception strength in terms of the dll
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		internal ReceptionLevels _ReceptionLevel;


		/// <summary>an array of networkID's of the devices children</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		internal List<UInt16> _ChildrenNetworkIDList = new List<UInt16>();


		/// <summary>
		/// a list of commands that the logger is supposed to handle
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		internal DeviceCommandQueue _CommandQueue = null;

		/// <summary>
		/// counts the number of retries in case we don't get a response
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal Int32 _NumberOfRetries = 0;


		/// <summary>
		/// Lock taken by GetObjectData in this class, so two serializations of the same device run
		/// one after the other.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		private object DataNetDeviceLock = new Object();


		/// <summary>
		/// Persisted under the key LastSetupTime; a stream that lacks the key leaves it at
		/// MinValue, because the serialization constructor reads it in a separate try.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		internal DateTime _LastSetupTime = DateTime.MinValue;


		/// <summary>
		/// Serial number of the receiver last assigned to CurrentDataNetReceiverDevice. It is
		/// persisted so that the receiver object can be found again with FindDevice after
		/// deserialization.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal uint _LastKnownReceiversSerialNumber = 0;


		/// <summary>
		/// Receiver object the device currently belongs to. It is not serialized; it is rebuilt
		/// from _LastKnownReceiversSerialNumber. For non-receiver devices it supplies
		/// NetworkNameString and NetworkIDString.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		internal DataNetReceiverDevice _CurrentDataNetReceiverDevice = null;


		#endregion //private and internal variables

		#region Constructor

		/// <summary>
		/// Passes the raw value 101 through the int constructor, where it is cast to byte and then
		/// to DeviceTypeEnum; no coordinator is attached.
		/// </summary>
		public DataNetDevice():
			this(101)
		{
		}

		/// <summary>
		/// Truncates the integer to a byte before the enum cast, so in the default unchecked
		/// context 257 and 1 give the same type; MyCoordinator stays null.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public DataNetDevice(int DeviceType)
			:this((DeviceTypeEnum)(byte)DeviceType, null)
		{

		}

		/// <summary>
		/// DeviceType is assigned first because its setter sets DigitalInternalTemperatureExists,
		/// and SetInternalTemperatureType reads that flag to choose a digital or NTC internal
		/// sensor. Both internal sensor setters index SensorInfoList[0] and [1], so the base class
		/// must already have created at least two entries.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal DataNetDevice(DeviceTypeEnum DeviceType, Coordinator MyCoordinator)
		{
			this.MyCoordinator = MyCoordinator;
			this.DeviceType = DeviceType;

			// the initial address
			this.Address = 0;

			// default values

			NetworkID = 0;
			// This assignment also runs the reception-level bands in the Reception setter: a level
			// of High or Medium becomes Low at 0, and any other level is left as it was.
			Reception = 0;
			NumberOfSamplesBetweenTransmissions = 0;
			OutputStatusClosed = false;
			CalibrationRunMode = false;
			InternalTemperatureNTCTypeOnCalibrationRunMode = false;
			// CalibrationRunMode was just cleared, so slot 0 becomes the digital sensor exactly
			// when the DeviceType setter marked DigitalInternalTemperatureExists true.
			SetInternalTemperatureType();
			SetInternalHumidityType();
			MoveDataBeforeDownload = false;
			LoggerRouterMode = false; // don't act as a repeater	
		}

		// ctor for serialization
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		internal DataNetDevice(SerializationInfo info, StreamingContext ctxt)
			:
			base(info, ctxt)
		{
			// Reads the keys written by GetObjectData. GetValue throws when a key is missing, so a
			// failure ends the outer try: every later field keeps its default and only a log entry
			// is written. Property setters run during these reads. The DeviceType setter sets
			// DigitalInternalTemperatureExists, which the stored flag then overwrites. The
			// Reception setter moves ReceptionLevel, which the stored level then replaces.
			ExtraToolTipInfoString = string.Empty;
			_ChildrenNetworkIDList = new List<UInt16>();
			DataNetDeviceLock = new Object();
			_LastSetupTime = DateTime.MinValue;

			try
			{
				// .net device specific
				this.Address = (ulong)info.GetValue("Address", typeof(ulong));
				NetworkID = (ushort)info.GetValue("NetworkID", typeof(ushort));
				Reception = (byte)info.GetValue("Reception", typeof(byte));
				DeviceType = (DeviceTypeEnum)info.GetValue("DeviceType", typeof(DeviceTypeEnum));
				SetupSignature = (byte)info.GetValue("SetupSignature", typeof(byte));
				StackVersionBuild = (byte)info.GetValue("StackVersionBuild", typeof(byte));
				ReceptionQuality = (byte)info.GetValue("ReceptionQuality", typeof(byte));
				NumberOfSamplesToAverage = (byte)info.GetValue("NumberOfSamplesToAverage", typeof(byte));
				NumberOfSamplesBetweenTransmissions = (byte)info.GetValue("NumberOfSamplesBetweenTransmissions", typeof(byte));
				InternalSensorsStatus = (byte)info.GetValue("InternalSensorsStatus", typeof(byte));
				LoggerMode = (byte)info.GetValue("LoggerMode", typeof(byte));
				LoggerMode2 = (byte)info.GetValue("LoggerMode2", typeof(byte));
				LoggerRouterMode = (bool)info.GetValue("LoggerRouterMode", typeof(bool));
				IsSubstituteReceiver = (bool)info.GetValue("IsSubstituteReceiver", typeof(bool));
				RunDeviceAfterDeviceIsFound = (bool)info.GetValue("RunDeviceAfterDeviceIsFound", typeof(bool));
				DigitalInternalTemperatureExists = (bool)info.GetValue("DigitalInternalTemperatureExists", typeof(bool));
				CalibrationRunMode = (bool)info.GetValue("CalibrationRunMode", typeof(bool));
				InternalTemperatureNTCTypeOnCalibrationRunMode = (bool)info.GetValue("InternalTemperatureNTCTypeOnCalibrationRunMode", typeof(bool));
				OutputStatusClosed = (bool)info.GetValue("OutputStatusClosed", typeof(bool));
				DownloadAllDataUponDiscovery = (bool)info.GetValue("DownloadAllDataUponDiscovery", typeof(bool));
				// Replaces the level that the Reception setter computed above; OnDeserialization
				// later sets it to High in any case.
				ReceptionLevel = (ReceptionLevels)info.GetValue("ReceptionLevel", typeof(ReceptionLevels));
				RunTime = (DateTime)info.GetValue("RunTime", typeof(DateTime));
				try
				{
					// The nested try lets a stream without these two keys still load every field
					// above. LastKnownReceiversSerialNumber then stays 0 and LastSetupTime stays
					// MinValue; if the serial key is missing, LastSetupTime is not read either.
					LastKnownReceiversSerialNumber = (uint)info.GetValue("LastKnownReceiversSerialNumber", typeof(uint));
					LastSetupTime = (DateTime)info.GetValue("LastSetupTime", typeof(DateTime));
				}
				catch(Exception)
				{
				}
			}
			catch(Exception Ex)
			{
				// Logs the error and builds the object anyway, with whatever fields were read
				// before the failure.
				WriteToLog("ctor DataNetDevice " + Ex.Message);
			}
		}

		#endregion // Constructor

		#region Properties

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public override MemorySizeInfo MemorySize { get; protected set; }


		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		internal override string QueueProgressString
		{
			// Empty when the device has no command queue; otherwise GetCurrentCommand is called on
			// the queue first, and then the queue's status string is returned.
			get
			{
				// get a command 
				if(CommandQueue != null)
				{
					CommandQueue.GetCurrentCommand();
					return CommandQueue.GetQueueStatusString( );
				}
				return string.Empty;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		internal override bool IsDataNet
		{
			get
			{
				return true;
			}
		}


		public ReceptionLevels ReceptionLevel
		{
			get
			{
				return _ReceptionLevel;
			}
			internal set
			{
				_ReceptionLevel = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		internal ushort NetworkID
		{
			get
			{
				return _NetworkID;
			}
			set
			{
				_NetworkID = value;
			}
		}


		public byte Reception
		{
			get
			{
				return ReceptionQuality;
			}
			// Stores the raw value in ReceptionQuality, then moves ReceptionLevel using bands that
			// depend on the current level. A value close to one threshold therefore does not flip
			// the level back and forth.
			internal set
			{
				//set the device
				ReceptionQuality = value;

				// the UDG says: cahnges of the values are as follows
				// 
				//1. When current LQI value = 0 or 250,  new LQI valu =0 ~ 23, then RF level =1
				//2. When current LQI value = 0 or 250,  new LQI valu =24 ~ 56, then RF level =2
				//3. When current LQI value = 0 or 250,  new LQI valu =57~ 100, then RF level =3
				//4. When current LQI value = 2,  new LQI valu =0 ~ 23, then RF level =1
				//5. When current LQI value = 2,  new LQI valu =57~ 100, then RF level =3
				//6. When current LQI value = 3,  new LQI valu =0 ~ 23, then RF level =1 
				//7. When current LQI value = 3,  new LQI valu =24 ~ 77, then RF level =2
				//8. When current LQI value = 1,  new LQI valu =77~ 100, then RF level =3
				//9. When current LQI value = 4,  new LQI valu =77~ 100, then RF level =3
				//10. When current LQI value = 1,  new LQI valu =44 ~ 76, then RF level =2
				//11. When current LQI value = 4,  new LQI valu =44 ~ 76, then RF level =2

				// the dll doesn't really know the previous level

				if(ReceptionLevel == ReceptionLevels.High)
				{
					// From High: 0–23 drops to Low, 24–56 drops to Medium, and 57 or more stays
					// High. For example, 40 gives Medium and 60 stays High.
					if(ReceptionQuality <= 23)
						ReceptionLevel = ReceptionLevels.Low;
					else if(ReceptionQuality <= 56)
						ReceptionLevel = ReceptionLevels.Medium;
				}
				else if(ReceptionLevel == ReceptionLevels.Medium)
				{
					// From Medium: 0–23 goes to Low, 77 or more goes to High, and 24–76 stays
					// Medium. So 60 keeps Medium here.
					if(ReceptionQuality <= 23)
						ReceptionLevel = ReceptionLevels.Low;
					else if(ReceptionQuality > 76)
						ReceptionLevel = ReceptionLevels.High;
				}
				else
				{
					// From Low or any other level: 77 or more goes to High, 44–76 goes to Medium,
					// and 0–43 leaves the level unchanged. So 50 raises Low to Medium, while 30
					// keeps it Low.
					if(ReceptionQuality > 76)
						ReceptionLevel = ReceptionLevels.High;
					else if(ReceptionQuality > 43)
						ReceptionLevel = ReceptionLevels.Medium;
				}
			}
		}


		public DeviceTypeEnum DeviceType
		{
			get
			{
				return _DeviceType;
			}
			// Besides storing the type, sets DigitalInternalTemperatureExists: true only for
			// DNL920, DNL920PA, USB920 and DNL810, and false for every other value, including
			// types that are not listed. It does not reconfigure SensorInfoList; call
			// SetInternalSensorsTypes afterwards for that.
			internal set
			{
				_DeviceType = value;
				switch(_DeviceType)
				{
					case DeviceTypeEnum.ZigBeeCoordinator:
					case DeviceTypeEnum.ZigBeeRouter:
					case DeviceTypeEnum.DNL910:
					case DeviceTypeEnum.DNL910PA:
					case DeviceTypeEnum.USB910:
					case DeviceTypeEnum.DNR800:
						DigitalInternalTemperatureExists = false;
						break;
					case DeviceTypeEnum.DNL920:
					case DeviceTypeEnum.DNL920PA:
					case DeviceTypeEnum.USB920:
					case DeviceTypeEnum.DNL810:
						DigitalInternalTemperatureExists = true;
						break;
					default:
						DigitalInternalTemperatureExists = false;
						break;
				}
			}
		}


		/// <summary>
		/// gets a value indicating whether the device supports multiple setup info objects to be copied to all setup heads
		/// </summary>
		internal override bool SupportsMultipleSetupInfos
		{
			get
			{
				return true;
			}
		}

		public override bool LeftNetwork
		{
			get
			{
				return this.LeftNetworkIdentification;
			}
			// The icon changes only when the value really changes: leaving calls Show(false) on
			// the icon box, rejoining calls Show(true), and the flag is stored afterwards.
			// Remove() sets this to true.
			internal set
			{
				// if someone has updated the status, update our icon
				if(value != LeftNetworkIdentification)
				{
					if(DeviceIconBox != null)
						DeviceIconBox.Show(!value);
				}

				this.LeftNetworkIdentification = value;
			}
		}


		public override bool Offline
		{
			get
			{
				return base.Offline;
			}
			// On a change, an event is recorded only if the device has been heard from before
			// (LastCommunicationTime is not MinValue) or if the last event was DeviceLost. This
			// keeps a device that never communicated from logging a loss. The timestamp updates
			// below run even when the value did not change.
			internal set
			{
				if(base.Offline != value)
				{
					// now that we got a message from the device , but it's offline we have to create an event 
					// and write it into the list

					base.Offline = value;

					if(LastCommunicationTime != DateTime.MinValue || (EventList.Count > 0 && EventList[EventList.Count - 1].EventType == EventTypeEnum.DeviceLost))
						EventList.Add(new EventInformation(((value == true) ? EventTypeEnum.DeviceLost : EventTypeEnum.DeviceFound)));
				}

				if(value == true)
				{
					// A fixed past date instead of MinValue, so when the device next comes back
					// online the check above treats it as heard from before and logs DeviceFound.
					LastCommunicationTime = new DateTime(2000, 1, 1);
					OfflineTime = DateTime.Now;
					ConnectedThroughUSB = false; // this indicates the device can't be connected then
				}
				else
				{
					LastCommunicationTime = DateTime.Now;
				}
			}
		}


		public bool LoggerRouterMode
		{
			get
			{
				return _LoggerRouterMode;
			}
			internal set
			{
				_LoggerRouterMode = value;
			}
		}


		public bool IsSubstituteReceiver
		{
			get
			{
				return _IsSubstituteReceiver;
			}
			internal set
			{
				_IsSubstituteReceiver = value;
			}
		}


		public bool IsMiniDataNet
		{
			get
			{
				// Only these four types count as mini devices. This drives the TurnOffLogger
				// entry, the ResetDevice tooltip, the battery wording and the battery icons.
				return ((this.DeviceType == DeviceTypeEnum.DNR800) || (this.DeviceType == DeviceTypeEnum.DNL810) || (this.DeviceType == DeviceTypeEnum.DNL808) || (this.DeviceType == DeviceTypeEnum.DNL804));
			}
		}


		public bool IsReceiver
		{
			get
			{
				// Depends only on DeviceType (ZigBeeCoordinator or SubstituteReceiver), not on the
				// IsSubstituteReceiver flag.
				return IsCoordinatorOrSubstituteReceiver();
			}
		}


		public bool IsRepeater
		{
			get
			{
				// Dedicated repeaters only; a DNL9xx logger in LoggerRouterMode is not included
				// (see IsRepeaterOrLoggerRepeater).
				return ((this.DeviceType == DeviceTypeEnum.DNR800) || (this.DeviceType == DeviceTypeEnum.ZigBeeRouter));
			}
		}


		public bool IsDaqLink
		{
			get
			{
				// USB910 and USB920 make up the group that leaves out network name and ID lines in
				// reports, exports and the database description.
				return ((this.DeviceType == DeviceTypeEnum.USB910) || (this.DeviceType == DeviceTypeEnum.USB920));
			}
		}


		public bool ConnectedThroughUSB
		{
			get
			{
				return _ConnectedThroughUSB;
			}
			internal set
			{
				_ConnectedThroughUSB = value;
			}
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		internal bool ConnectedThroughGSM
		{
			get
			{
				// False without GSM support or without a coordinator; otherwise it returns the
				// coordinator's own ConnectedThroughGSM value.
				return ((this.GSMSupported == true) && (MyCoordinator != null)) ? MyCoordinator.ConnectedThroughGSM : false;
			}
		}


		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal bool CalibrationRunMode
		{
			get
			{
				return _CalibrationRunMode;
			}
			set
			{
				_CalibrationRunMode = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		internal bool InternalTemperatureNTCTypeOnCalibrationRunMode
		{
			get
			{
				return _InternalTemperatureNTCTypeOnCalibrationRunMode;
			}
			set
			{
				_InternalTemperatureNTCTypeOnCalibrationRunMode = value;
			}
		}


		public bool OutputStatusClosed
		{
			get
			{
				return _OutputStatusClosed;
			}
			internal set
			{
				_OutputStatusClosed = value;
			}
		}

		public byte NumberOfSamplesBetweenTransmissions
		{
			get
			{
				return _NumberOfSamplesBetweenTransmissions;
			}
			internal set
			{
				_NumberOfSamplesBetweenTransmissions = value;
			}
		}


		public byte QueueProgress
		{
			get
			{
				// Reports 100 when there is no command queue, and the setter does nothing in that
				// case.
				return (CommandQueue != null) ? CommandQueue.QueueProgress : (byte)100;
			}
			internal set
			{
				if(_CommandQueue != null)
					_CommandQueue.QueueProgress = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		internal bool InternalHumidityExists
		{
			get
			{
				// Determined by the type alone: the same four types that get a digital internal
				// temperature sensor in the DeviceType setter.
				return ((_DeviceType == DeviceTypeEnum.DNL920) || (_DeviceType == DeviceTypeEnum.DNL920PA) || (_DeviceType == DeviceTypeEnum.USB920) || (_DeviceType == DeviceTypeEnum.DNL810));
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		internal bool DigitalInternalTemperatureExists
		{
			get
			{
				return _DigitalInternalTemperatureExists;
			}
			set
			{
				_DigitalInternalTemperatureExists = value;
			}
		}


		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal bool RunDeviceAfterDeviceIsFound
		{
			get
			{
				return _RunDeviceAfterDeviceIsFound;
			}
			set
			{
				_RunDeviceAfterDeviceIsFound = value;
			}
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		internal override bool CanGenerateReport()
		{
			return true;
		}


		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal bool ShowPath
		{
			get
			{
				return _ShowPath;
			}
			set
			{
				_ShowPath = value;
			}
		}


		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal byte SetupSignature
		{
			get
			{
				return _SetupSignature;
			}
			set
			{
				_SetupSignature = value;
			}
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal byte ReceptionQuality
		{
			get
			{
				return _ReceptionQuality;
			}
			set
			{
				_ReceptionQuality = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		internal byte InternalSensorsStatus
		{
			get
			{
				return _InternalSensorsStatus;
			}
			set
			{
				_InternalSensorsStatus = value;
			}
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		internal byte AlarmIndexProperty
		{
			get
			{
				return AlarmIndex;
			}
			set
			{
				AlarmIndex = value;
			}
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal byte LoggerMode
		{
			get
			{
				return _LoggerMode;
			}
			set
			{
				_LoggerMode = value;
			}
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal byte LoggerMode2
		{
			get
			{
				return _LoggerMode2;
			}
			set
			{
				_LoggerMode2 = value;
			}
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal byte NumberOfChildrenThatWereFound
		{
			get
			{
				return _NumberOfChildrenThatWereFound;
			}
			set
			{
				_NumberOfChildrenThatWereFound = value;
			}
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal bool LeftNetworkIdentification
		{
			get
			{
				return _LeftNetworkIdentification;
			}
			set
			{
				_LeftNetworkIdentification = value;
			}
		}


		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal bool MoveDataBeforeDownload
		{
			get
			{
				return _MoveDataBeforeDownload;
			}
			set
			{
				_MoveDataBeforeDownload = value;
			}
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal bool WaitForDeviceFoundMessage
		{
			get
			{
				return _WaitForDeviceFoundMessage;
			}
			set
			{
				_WaitForDeviceFoundMessage = value;
			}
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal bool DownloadAllDataUponDiscovery
		{
			get
			{
				return _DownloadAllDataUponDiscovery;
			}
			set
			{
				_DownloadAllDataUponDiscovery = value;
			}
		}


		/// <summary>
		/// MinValue means the device has never been heard from. The Offline setter uses this to
		/// decide whether a lost or found event is logged, and OnDeserialization resets it to
		/// MinValue.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal DateTime LastCommunicationTime
		{
			get
			{
				return _LastCommunicationTime;
			}
			set
			{
				_LastCommunicationTime = value;
			}
		}

		/// <summary>
		/// Set to the current time each time Offline is set to true.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		internal DateTime OfflineTime
		{
			get
			{
				return _OfflineTime;
			}
			set
			{
				_OfflineTime = value;
			}
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		internal DateTime RunTime
		{
			get
			{
				return _RunTime;
			}
			set
			{
				_RunTime = value;
			}
		}


		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal DateTime LastTimeAskedChildrenForDeviceFound
		{
			get
			{
				return _LastTimeAskedChildrenForDeviceFound;
			}
			set
			{
				_LastTimeAskedChildrenForDeviceFound = value;
			}
		}

		/// <summary>
		/// Per-device command queue. It may be null, and every reader in this class checks for null
		/// before using it.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		internal DeviceCommandQueue CommandQueue
		{
			get
			{
				return _CommandQueue;
			}
			set
			{
				_CommandQueue = value;
			}
		}

		/// <summary>
		/// Child network IDs listed by GetChildListString; OnDeserialization creates a new list if
		/// it is null.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		internal List<UInt16> ChildrenNetworkIDList
		{
			get
			{
				return _ChildrenNetworkIDList;
			}
			set
			{
				_ChildrenNetworkIDList = value;
			}
		}

		/// <summary>
		/// Per-device retry count. For the main coordinator, CreateStringInfoWithData overwrites it
		/// with the sum over all other devices in the settings list.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		internal Int32 NumberOfRetries
		{
			get
			{
				return _NumberOfRetries;
			}
			set
			{
				_NumberOfRetries = value;
			}
		}



		/// <summary>
		/// gets the device information used for firmware update center
		/// </summary>
		/// <value>The firmware update center string collection.</value>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		internal override string[] FirmwareUpdateCenterStringCollection
		{
			get
			{
				if(DeviceType == DeviceTypeEnum.ZigBeeCoordinator)
				{
					// A receiver gets the receiver assembly name from settings and an empty
					// serial. Other devices return null until a serial number has been read
					// (SerialNumber 0); after that they return the comment and the decimal serial.
					// Each row has five entries: device name resource, name, serial, firmware
					// version string, stack version string.
					return new string[]{Resources.StringDevicename, SettingsFile.BaseSettings.GetString("ReceiverAssemblyName"), String.Empty, this.FirmawareVersionString, this.StackVersionString};
				}
				else
				{
					if(SerialNumber == 0)
						return null; // no serial number read


					return new string[]{Resources.StringDevicename, Comment, SerialNumber.ToString(), this.FirmawareVersionString, this.StackVersionString};
				}
			}
		}


		/// <summary>
		/// True for the main coordinator type only; the SubstituteReceiver type is not included.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		internal override bool ZigBeeCoordinator
		{
			get
			{
				return DeviceType == DeviceTypeEnum.ZigBeeCoordinator;
			}
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		internal override bool GSMSupported
		{
			get
			{
				// True only when AssemblyVersion equals 7. The setter discards its value, so GSM
				// support cannot be assigned. This flag drives ConnectedThroughGSM,
				// MinimumInterval, the firmware name, the minimum samples per transmission and
				// selectability.
				return (this.AssemblyVersion == 7);
			}
			set
			{
			}
		}

		public override string SerialNumberString
		{
			get
			{
				// Zero-padded to eight digits, so 1234 gives "00001234"; longer serials are not
				// cut.
				return SerialNumber.ToString().PadLeft(8,'0');
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		internal DateTime LastSetupTime
		{
			get
			{
				return _LastSetupTime;
			}
			set
			{
				_LastSetupTime = value;
			}
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal uint LastKnownReceiversSerialNumber
		{
			get
			{
				return _LastKnownReceiversSerialNumber;
			}
			set
			{
				_LastKnownReceiversSerialNumber = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		internal DataNetReceiverDevice CurrentDataNetReceiverDevice
		{
			get
			{
				return _CurrentDataNetReceiverDevice;
			}
			set
			{
				// A non-null receiver also stores its serial number, which is the value that gets
				// serialized. Assigning null keeps the previous serial, so the link can still be
				// restored later.
				_CurrentDataNetReceiverDevice = value;

				if(value != null)
				{
					LastKnownReceiversSerialNumber = value.SerialNumber;
				}
			}
		}

		public string NetworkNameString
		{
			get
			{
				try
				{
					// A receiver with name support reports its own name. Any other device, or a
					// receiver without name support, falls back to its current receiver. Returns
					// empty when no name is available or when any step throws.
					if(DeviceType == DeviceTypeEnum.ZigBeeCoordinator)
					{
						// copy network name from the receiver device itself
						if((this is DataNetReceiverDevice) && ((DataNetReceiverDevice)this).SupportsNetworkName == true)
						{
							return ((DataNetReceiverDevice)this).NetworkName;
						}
					}
					if(CurrentDataNetReceiverDevice != null && (CurrentDataNetReceiverDevice.SupportsNetworkName == true))
					{
						return CurrentDataNetReceiverDevice.NetworkName;
					}
					return string.Empty;
				}
				catch(Exception)
				{
					return string.Empty;
				}
			}
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal string NetworkNameFullString
		{
			get
			{
				// The label and the name, or the label and the no-data text, are joined directly
				// with no separator between them.
				if(this.NetworkNameString == string.Empty)
					return SettingsFile.BaseSettings.GetString("StringDataDaq") + SettingsFile.BaseSettings.GetString("StringNoDataAvailableString");
				return SettingsFile.BaseSettings.GetString("StringDataDaq") + this.NetworkNameString;
			}
		}

		public string NetworkIDString
		{
			get
			{
				try
				{
					// Same order of sources as NetworkNameString, but without the
					// SupportsNetworkName check. A null DataNetNetworkInfo throws inside the try
					// and gives an empty string.
					if(DeviceType == DeviceTypeEnum.ZigBeeCoordinator)
					{
						if(this is DataNetReceiverDevice)
							return ((DataNetReceiverDevice)this).DataNetNetworkInfo.NetworkString;
					}
					return(CurrentDataNetReceiverDevice != null) ? CurrentDataNetReceiverDevice.DataNetNetworkInfo.NetworkString : string.Empty;
				}
				catch(Exception)
				{
					return string.Empty;
				}
			}
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal string NetworkIDFullString
		{
			get
			{
				try
				{
					// Unlike the name variant, the label and value are separated by a space, and
					// the whole getter is wrapped so that a settings failure gives an empty
					// string.
					if(NetworkIDString == string.Empty)
						return SettingsFile.BaseSettings.GetString("StringDataDaqNetwork") + " " + SettingsFile.BaseSettings.GetString("StringNoDataAvailableString");
					return SettingsFile.BaseSettings.GetString("StringDataDaqNetwork") + " " + this.NetworkIDString;
				}
				catch(Exception)
				{
					return string.Empty;
				}
			}
		}


		/// <summary>
		/// The interval is carried in the time-of-day part: 00:00:10 for GSM devices and 00:00:01
		/// for all others.
		/// </summary>
		public DateTime MinimumInterval
		{
			get
			{
				// 1 sec for wired device, 10 sec for Gsm
				return new DateTime(2007, 1, 1, 00, 00, GSMSupported ? 10 : 1);
			}
		}

		/// <summary>
		/// The limit is carried in the time-of-day part as 18:00:00.
		/// </summary>
		public DateTime MaximumInterval
		{
			get
			{
				// last time word value in 30 sec units is 2047, which is 62870 seconds. 
				return new DateTime(2007, 1, 1, 18, 0, 0);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		internal override string StackVersionString
		{
			get
			{
				// StackVersion with two decimals, then a dot and the build: version 1.5 with build
				// 3 gives "1.50.3".
				return this.StackVersion.ToString("0.00") + "." + this.StackVersionBuild.ToString();
			}
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override string FirmwareDeviceName
		{
			get
			{
				// Picks an entry of SettingsFile.FirmwareDeviceNames by type: 0 for ZigBee
				// coordinators and routers, 1 for DNL910/920 and their PA variants, 3 or 4 for
				// USB910/920 depending on GSMSupported, and 2 for everything else, including
				// DNR800 and the DNL8xx types. The chosen name is the key into DeviceFirmwareList
				// in UploadFirmware and SetFirmwareAutoUpdateMode.
				if(DeviceType == DeviceTypeEnum.ZigBeeCoordinator || DeviceType == DeviceTypeEnum.ZigBeeRouter)
					return SettingsFile.FirmwareDeviceNames[0];
				else if(DeviceType == DeviceTypeEnum.DNL910 || DeviceType == DeviceTypeEnum.DNL920 || DeviceType == DeviceTypeEnum.DNL910PA || DeviceType == DeviceTypeEnum.DNL920PA)
					return SettingsFile.FirmwareDeviceNames[1];
				else if(DeviceType == DeviceTypeEnum.USB910 || DeviceType == DeviceTypeEnum.USB920)
					return (GSMSupported)?SettingsFile.FirmwareDeviceNames[4]:SettingsFile.FirmwareDeviceNames[3];

				return SettingsFile.FirmwareDeviceNames[2];
			}
		}

		/// <summary>
		/// Reapplies both internal sensor definitions. Call it after changing DeviceType or the
		/// calibration-run flags so that SensorInfoList[0] matches them.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void SetInternalSensorsTypes()
		{
			SetInternalTemperatureType();
			SetInternalHumidityType();
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void SetInternalHumidityType()
		{
			// Slot 1 is always defined as relative humidity from 0 to 100 percent, whether or not
			// InternalHumidityExists. Only the type, name, unit and range are written.
			SensorInfoList[1].SensorType = SensorTypeEnum.RelativeHumidity;
			SensorInfoList[1].SensorName = Resources.StringSensorRelativeHumidityName;
			SensorInfoList[1].SensorUnit = Resources.StringSensorRelativeHumidityUnitPercentage;
			SensorInfoList[1].SensorMinimum = 0;
			SensorInfoList[1].SensorMaximum = 100;
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void SetInternalTemperatureType()
		{
			// Chooses the digital sensor when one exists, unless calibration run mode has switched
			// the internal input to NTC. This is the same as DigitalInternalTemperatureExists &&
			// (!CalibrationRunMode || !InternalTemperatureNTCTypeOnCalibrationRunMode). Both
			// branches keep the range -20 to 80; they differ only in type and name.
			if((!CalibrationRunMode && DigitalInternalTemperatureExists) || (CalibrationRunMode && DigitalInternalTemperatureExists && !InternalTemperatureNTCTypeOnCalibrationRunMode))
			{
				//<>DigitalTemperatureaddition to support digital internal temp sensor version
				SensorInfoList[0].SensorType = SensorTypeEnum.DigitalTemperatureCelsius;
				SensorInfoList[0].SensorName = SettingsFile.BaseSettings.GetString("SensorNameDigitalInternalTemperature");
				SensorInfoList[0].SensorUnit = SettingsFile.BaseSettings.GetString("SensorUnitDegreeCelsius"); ;
				SensorInfoList[0].SensorMinimum = -20;
				SensorInfoList[0].SensorMaximum = 80;
			}
			else
			{
				// temperature (NTC) may be temporary type NTC, user must reset it to return back to digital internal mode
				SensorInfoList[0].SensorType = SensorTypeEnum.Temperature;
				SensorInfoList[0].SensorName = SettingsFile.BaseSettings.GetString("SensorNameNTCInternalTemperature");
				SensorInfoList[0].SensorUnit = SettingsFile.BaseSettings.GetString("SensorUnitDegreeCelsius");
				SensorInfoList[0].SensorMinimum = -20;
				SensorInfoList[0].SensorMaximum = 80;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		internal bool IsRepeaterOrCoordinator()
		{
			// A test on the type only, covering coordinator, substitute receiver, ZigBee router
			// and DNR800. IsDataLogger is its negation, so a logger in repeater mode still counts
			// as a data logger.
			return ((DeviceType == DeviceTypeEnum.ZigBeeCoordinator) || (DeviceType == DeviceTypeEnum.SubstituteReceiver) || (DeviceType == DeviceTypeEnum.ZigBeeRouter) || (DeviceType == DeviceTypeEnum.DNR800));
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal bool IsCoordinatorOrSubstituteReceiver()
		{
			return (DeviceType == DeviceTypeEnum.ZigBeeCoordinator) || (DeviceType == DeviceTypeEnum.SubstituteReceiver);
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal bool IsRepeaterOrLoggerRepeater()
		{
			// Adds DNL910/920 and their PA variants while LoggerRouterMode is on; receivers are
			// not included.
			return ((DeviceType == DeviceTypeEnum.ZigBeeRouter) || (DeviceType == DeviceTypeEnum.DNR800) || (LoggerRouterMode == true && (DeviceType == DeviceTypeEnum.DNL910 || DeviceType == DeviceTypeEnum.DNL920 || DeviceType == DeviceTypeEnum.DNL910PA || DeviceType == DeviceTypeEnum.DNL920PA)));
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		internal bool IsLoggerRepeater()
		{
			// Only the DNL9xx loggers can be logger repeaters; any other type with
			// LoggerRouterMode set returns false.
			return (LoggerRouterMode == true && (DeviceType == DeviceTypeEnum.DNL910 || DeviceType == DeviceTypeEnum.DNL920 || DeviceType == DeviceTypeEnum.DNL910PA || DeviceType == DeviceTypeEnum.DNL920PA));
		}

		/// <summary>
		/// gets string telling the network name and network id
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		internal string GetNetworkString()
		{
			// get the string from the device's coordinator if exists
			string NetworkIDString = "No data available";

			// Reads the network string from the coordinator's connected receiver, not from
			// CurrentDataNetReceiverDevice as NetworkIDString does. The literal "No data
			// available" marks the case where nothing was found, so a receiver string equal to
			// that text also takes the no-data branch.
			if(MyCoordinator != null)
			{
				DataNetReceiverDevice Receiver = MyCoordinator.ConnectedDataNetReceiver;

				if(Receiver != null)
				{
					if(Receiver.DataNetNetworkInfo != null)
					{
						NetworkIDString = Receiver.DataNetNetworkInfo.NetworkString;
					}
				}
			}

			// With no network data, only the network label and a newline are returned.
			if(NetworkIDString == "No data available")
				return SettingsFile.BaseSettings.GetString("StringDataDaqNetwork") + Environment.NewLine;

			return SettingsFile.BaseSettings.GetString("StringDataDaqNetworkName") + NetworkIDString + Environment.NewLine;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		internal string GetReceptionQualityString()
		{
			if(DeviceType == DeviceTypeEnum.USB910 || DeviceType == DeviceTypeEnum.USB920)
				return string.Empty; // a USB device would always show "no signal"

			// A reception value of 250 maps to the no-signal text; any other value, including 0,
			// is shown as a number.
			if(Reception == 250)
				return SettingsFile.BaseSettings.GetString("StringDeviceReceptionQualityNoSignal");

			return SettingsFile.BaseSettings.GetString("StringDeviceReceptionQuality") + SettingsFile.BaseSettings.SPACE + Reception.ToString() + Environment.NewLine;
		}


		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal string GetChildListString()
		{
			// The count comes first, then each child ID in hex. For IDs 0x1234 and 0xAB the result
			// is "2 <label> 0x1234, 0xAB," with a trailing comma, followed by a newline.
			string ResultString = (ChildrenNetworkIDList.Count).ToString() + " " + Resources.StringDataDaqNetworkChildren;

			foreach(UInt16 ID in ChildrenNetworkIDList)
				ResultString += " 0x" + ID.ToString("X") + ","; // make sure the child id is in hex

			return ResultString + Environment.NewLine;
		}

		/// <summary>
		/// gets the logger transmission interval in terms of "00:00:millisec"
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		internal DateTime GetTransmissionIntervalAsDateTime()
		{
			// Treats NumberOfSamplesBetweenTransmissions as seconds and splits it into hours,
			// minutes and seconds. As a byte it is below 256, so the hour is always 0; for
			// example, 150 gives 00:02:30.
			return new DateTime(2007, 1, 1, this.NumberOfSamplesBetweenTransmissions / 3600, (this.NumberOfSamplesBetweenTransmissions % 3600) / 60, this.NumberOfSamplesBetweenTransmissions % 60);
		}

		/// <summary>
		/// Each transmission packet takes 2 bytes per sensor per sample, plus 4. The packet count
		/// is (32768 / size) × 3 + 31104 / size, using integer division. For 2 sensors and 10
		/// samples, the size is 44, giving 744 × 3 + 706 = 2938 packets, or 29380 samples. The +4
		/// keeps the divisor above zero even with no sensors.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		internal static int CalculateMaximumNumberOfSamples(int NumberOfActiveSensors, int NumberOfSamplesInEachTransmission)
		{
			// the size if a single sample data that is sent to the device, with  PacketID and SetNumber
			int ParameterSize =  2 * NumberOfActiveSensors * NumberOfSamplesInEachTransmission + 4;

			// the number of parameters packets that the device can handle
			int NumberOfSetsPossible = (32768 / ParameterSize) * 3 + (31104 / ParameterSize);

			// the number of samples that the device can handle
			int NumberOfSamplesPossible = NumberOfSetsPossible * NumberOfSamplesInEachTransmission;

			return NumberOfSamplesPossible;
		}

		/// <summary>
		/// Uses the same packet capacity as CalculateMaximumNumberOfSamples and multiplies it by
		/// the sample interval in 64-bit arithmetic so the product cannot overflow an int. The
		/// result is split into days, hours, minutes and seconds. For example, 29380 samples at 60
		/// s is 1,762,800 s, which is 20 days 9 h 40 min 0 s.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		internal static TimeSpan CalculateRecordingTime(int NumberOfActiveSensors, int NumberOfSamplesInEachTransmission, int TimeBetweenSamplesInSeconds)
		{
			// the size if a single sample data that is sent to the device, with  PacketID and SetNumber
			int ParameterSize = 2*NumberOfActiveSensors*NumberOfSamplesInEachTransmission+4;

			// the number of parameters packets that the device can handle
			int NumberOfSetsPossible = (32768 / ParameterSize) * 3 + (31104 / ParameterSize);
			
			// the number of samples that the device can handle
			int NumberOfSamplesPossible = NumberOfSetsPossible*NumberOfSamplesInEachTransmission;


			// the number of samples that the device can handle
			long SecondsPossible = (long)TimeBetweenSamplesInSeconds * (long)NumberOfSamplesPossible;

			int Days = (int)(SecondsPossible / (24*3600));

			SecondsPossible = SecondsPossible % (24*3600);

			int Hours = (int)(SecondsPossible / 3600);

			SecondsPossible = SecondsPossible % 3600;

			int Minutes = (int)(SecondsPossible / 60);
			int Seconds = (int)(SecondsPossible % 60);


            return new TimeSpan(Days, Hours, Minutes, Seconds);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		internal override bool ShowOnSensorView()
		{
			// USB910/920 always show in the sensor view; other types show only when attached to a
			// coordinator.
			return (DeviceType == DeviceTypeEnum.USB910 || DeviceType == DeviceTypeEnum.USB920 || MyCoordinator != null);
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override bool ShowOnReports()
		{
			return (DeviceType != DeviceTypeEnum.ZigBeeCoordinator);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		internal void ClearCommunicationCounters()
		{
			// Only a GSM device whose coordinator has a serial-port object clears anything; the
			// counters live on that port object.
			if(GSMSupported == true && MyCoordinator != null && MyCoordinator.SerialPortM != null)
			{
				MyCoordinator.SerialPortM.ClearCommunicationCounters();
			}
		}


		/// <summary>
		/// Builds the capability list from the cached status in stages. An offline device, or one
		/// with no status yet, returns early with Rename (plus Beep for receivers). Next come the
		/// GSM and unsent-download entries, then firmware update or cancel depending on queued
		/// firmware commands. USB-connected DNL9xx loggers return early with their own set. After
		/// that come the logger, coordinator, mini and network-only groups, and finally the
		/// receiver-over-USB extras or calibration and test. On an exception, the error is logged
		/// and the partly built list is returned.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		internal override DeviceCapabilityList WhatCanDeviceDo()
		{
			// here we decide which commands to enable/disable per device state
			DeviceCapabilityList Result = new DeviceCapabilityList();

			try
			{
				// without a current status only a few options are available
				if(Offline == true || ReceivedStatus == false)
				{
					// Receivers still get a beep entry while offline or before their first status.
					if((this.DeviceType == DeviceTypeEnum.ZigBeeCoordinator) || (this.DeviceType == DeviceTypeEnum.SubstituteReceiver))
					{
						Result.Add(DeviceCapabilitiesEnum.BeepDevice, true, true);
					}

					// rename the device, change the handler
					Result.Add(DeviceCapabilitiesEnum.Rename);
					return Result;
				}

				//--------------------------------------------------

				// GSM loggers need a few stuff ,we have to carry them ALWAYS in the
				// device list, since it lets the user change the server numbers and 
				// other stuff under setup->Gsm , not only setup

				if(this.GSMSupported == true)
				{
					if(SettingsFile.BaseSettings.ProductionMode)
					{
						// add the gsm server numbers, present only IN PRODUCTION MODE
						Result.Add(DeviceCapabilitiesEnum.GSMProperties, true, true);
					}

					// a GSM device that is not connected can be called
					if(this.ConnectedThroughGSM == false)
					{
						Result.Add(DeviceCapabilitiesEnum.CallDevice, true, true);
					}
				}

				// Download of unsent data is offered to anything not connected by USB, and also to
				// USB910/920 when they are on USB.
				if(this.ConnectedThroughUSB == false || this.IsDaqLink)
					Result.Add(DeviceCapabilitiesEnum.DownloadUnsentData, true, true, SettingsFile.BaseSettings.GetString("StringReceiverCallDevice"));

				// Cancel and update firmware exclude each other through their enabled state,
				// depending on whether the queue already holds firmware update commands.
				bool FirmwareUpdateScheduled = CommandQueue != null && CommandQueue.ContainFirmwareUpdateCommands();
				Result.Add(DeviceCapabilitiesEnum.CancelFirmwareUpdate, true, FirmwareUpdateScheduled);
				Result.Add(DeviceCapabilitiesEnum.UpdateFirmware, true, !FirmwareUpdateScheduled);

				if(SettingsFile.BaseSettings.ProductionMode)
				{
					if(this.IsDaqLink == false && this.IsCoordinatorOrSubstituteReceiver() == false)
						Result.Add(DeviceCapabilitiesEnum.SetInternalBatteryCapacity);
				}
				//--------------------------------------------------

				if(SettingsFile.BaseSettings.ProductionMode && (this.ConnectedThroughUSB == false))
				{
					// Added in production mode for non-receiver devices that are off USB;
					// DNL910PA, DNL920PA and ZigBee routers are the types for which both flags are
					// true.
					if((this.DeviceType != DeviceTypeEnum.ZigBeeCoordinator) && (this.DeviceType != DeviceTypeEnum.SubstituteReceiver))
						Result.Add
							(
								DeviceCapabilitiesEnum.RepeaterTransmissionLevelTest,
								SettingsFile.BaseSettings.ProductionMode && (this.DeviceType == DeviceTypeEnum.DNL910PA || this.DeviceType == DeviceTypeEnum.DNL920PA || this.DeviceType == DeviceTypeEnum.ZigBeeRouter),
								this.DeviceType == DeviceTypeEnum.DNL910PA || this.DeviceType == DeviceTypeEnum.DNL920PA || this.DeviceType == DeviceTypeEnum.ZigBeeRouter
							);
				}
				//---------------------------------------------------------------------------
				// for USB loggers ONLY 
				//---------------------------------------------------------------------------
				if(this.ConnectedThroughUSB == true)
				{
					// logger operations
					if((DeviceType == DeviceTypeEnum.DNL910) || (DeviceType == DeviceTypeEnum.DNL920)
						|| (DeviceType == DeviceTypeEnum.DNL910PA) || (DeviceType == DeviceTypeEnum.DNL920PA))
					{
						Result.Add(DeviceCapabilitiesEnum.Download); // almost everytime the user is able to download data

						bool DownloadScheduled = CommandQueue != null && CommandQueue.DownloadIsScheduled();

						Result.Add(DeviceCapabilitiesEnum.CancelDownload, true, DownloadScheduled);
						Result.Add(DeviceCapabilitiesEnum.DownloadAll, true, !DownloadScheduled);

						// Logger router mode and USB calibration both need firmware 2.00 or later.
						// Router mode is also limited to production or support mode, and
						// calibration is limited to non-GSM devices.
						Result.Add(DeviceCapabilitiesEnum.SetLoggerRouterMode, SettingsFile.BaseSettings.ProductionMode || SettingsFile.BaseSettings.SupportMode, (this.FirmwareVersion >= 2.00f), SettingsFile.BaseSettings.GetString("StringLearnNotSupportedByFW"));

						Result.Add(DeviceCapabilitiesEnum.CalibrateSensor, !(this.GSMSupported == true), (this.FirmwareVersion >= 2.00f), SettingsFile.BaseSettings.GetString("StringDeviceUSBCalibration"));
						
						return Result; //special options for USB devices, ignore the rest
					}
				}

				//---------------------------------------------------------------------------
				// not for USB loggers - Logger repeater , or repeaters
				//---------------------------------------------------------------------------
				if(this.IsRepeaterOrCoordinator() == false)
				{
					if(SettingsFile.BaseSettings.ProductionMode)
					{
						Result.Add(DeviceCapabilitiesEnum.CheckCommunicationStatus, SettingsFile.BaseSettings.ProductionMode, SettingsFile.BaseSettings.ProductionMode);
					}

					Result.Add(DeviceCapabilitiesEnum.Download);
					// Run is enabled only for a known, stopped device with no run command already
					// queued, and then only if LegalSetup finds at least one sensor that both
					// exists and is active.
					Result.Add(DeviceCapabilitiesEnum.Run, true, ((this.UnknownDevice == false) &&
						(this.StatusRun == false) &&
						(CommandQueue == null || (CommandQueue != null && CommandQueue.ContainRunCommand() == false)))
						? LegalSetup() : false);
					// Stop is enabled for a known, running device unless a stop command is already
					// queued.
					Result.Add(DeviceCapabilitiesEnum.Stop, true,
						((this.UnknownDevice == false) &&
						(this.StatusRun == true &&
						((CommandQueue != null) ? CommandQueue.ContainStopCommand() == false : true))));

					// restore defaults ... but only against newer logger
					if(this.DeviceType == DeviceTypeEnum.DNL910 || this.DeviceType == DeviceTypeEnum.DNL920)
					{
						// On DNL910/920, firmware above 1.34 enables restoring the default setup;
						// only the tooltip depends on logger router mode.
						if(this.LoggerRouterMode == true)
							Result.Add(DeviceCapabilitiesEnum.RestoreFactoryDefaultSetup, true, this.FirmwareVersion > 1.34f, SettingsFile.BaseSettings.GetString("StringNeedToSwitchOffLoggerRepeaterMode"));
						else
							Result.Add(DeviceCapabilitiesEnum.RestoreFactoryDefaultSetup, true, this.FirmwareVersion > 1.34f, SettingsFile.BaseSettings.GetString("StringRestoreFactoryDefaultSetupToolTip"));
					}

					Result.Add(DeviceCapabilitiesEnum.RestoreFactoryDefaultCalibration, true, this.AlarmStatus);

					// can be performed only after you stop the device ......
					bool CalibrateResetOptionsCondition = (this.StatusRun == false) && (this.CommandQueue == null || (this.CommandQueue != null && this.CommandQueue.ContainRunCommand() == false));
					// All calibration, reset and sensor-test entries share this condition: the
					// device is stopped and no run command is queued. This is the Run condition
					// without the unknown-device and setup checks.
					Result.Add(DeviceCapabilitiesEnum.CalibrateSensorOffset, true, CalibrateResetOptionsCondition);
					Result.Add(DeviceCapabilitiesEnum.CalibrateSensor2Points, true, CalibrateResetOptionsCondition);
					Result.Add(DeviceCapabilitiesEnum.CalibrateToFactoryDefault, true, CalibrateResetOptionsCondition);
					Result.Add(DeviceCapabilitiesEnum.SaveCalibrationAsFactoryDefault, true, CalibrateResetOptionsCondition);
					Result.Add(DeviceCapabilitiesEnum.ResetCalibration, true, CalibrateResetOptionsCondition);
					// for sensor test
					Result.Add(DeviceCapabilitiesEnum.SensorTest, SettingsFile.BaseSettings.ProductionMode, CalibrateResetOptionsCondition);

					// restores data when in network, but destroys it only if off network 
					bool DownloadScheduled = CommandQueue != null && CommandQueue.DownloadIsScheduled();
					Result.Add(DeviceCapabilitiesEnum.CancelDownload, true, DownloadScheduled);
					Result.Add(DeviceCapabilitiesEnum.DownloadAll, true, !DownloadScheduled);
				}

				// the coordinator operations
				if(DeviceType == DeviceTypeEnum.ZigBeeCoordinator && IsSubstituteReceiver == false)
				{

					// Only a main receiver can open the network to new loggers; a coordinator-type
					// device flagged IsSubstituteReceiver does not get this entry.
					Result.Add(DeviceCapabilitiesEnum.AllowNewLoggersToJoin);
				}

				//---------------------------------------------------------------------------
				// for mini DevicesNowOnline
				//---------------------------------------------------------------------------
				if(IsMiniDataNet)
				{
					Result.Add(DeviceCapabilitiesEnum.TurnOffLogger);
				}

				//---------------------------------------------------------------------------
				// for network devices only
				//---------------------------------------------------------------------------
				if(this.ConnectedThroughUSB == false)
				{
					// Entries that only make sense over the network; the ResetDevice tooltip text
					// differs for mini devices.
					Result.Add(DeviceCapabilitiesEnum.TestOutputMode, true, true, ShowPath);

					if(IsMiniDataNet)
					{
						Result.Add(DeviceCapabilitiesEnum.ResetDevice, true, true, SettingsFile.BaseSettings.GetString("StringCheckCommunicationStatus"));
					}
					else
					{
						Result.Add(DeviceCapabilitiesEnum.ResetDevice, true, true, SettingsFile.BaseSettings.GetString("StringResetOption"));
					}
					Result.Add(DeviceCapabilitiesEnum.RequestDeviceLeave);
				}

				bool RestoreFactoryDefaultValues = SettingsFile.BaseSettings.ProductionMode || SettingsFile.BaseSettings.SupportMode;

				// Router mode again, for production or support mode off USB, enabled from firmware
				// 2.00. USB DNL9xx loggers already added it in their own branch and returned.
				Result.Add(DeviceCapabilitiesEnum.SetLoggerRouterMode, RestoreFactoryDefaultValues && !ConnectedThroughUSB, (this.FirmwareVersion >= 2.00f));

				//---------------------------------------------------------------------------
				// for the coordinator ONLY , the coordinator's Usb does all that ANY STATE MODE
				//---------------------------------------------------------------------------
				if(this.ConnectedThroughUSB == true && (this.DeviceType == DeviceTypeEnum.ZigBeeCoordinator || DeviceType == DeviceTypeEnum.SubstituteReceiver))
				{
					// because the coordinator can get messages too , it has to have access to the  F , J and M options in this mode
					Result.Add(DeviceCapabilitiesEnum.DownloadMaintenanceLog, true, true);
					// Receivers connected by USB get the maintenance log, clock, favorite setup
					// and beep entries. The DNR900 mode change needs firmware 2.37 or later.
					Result.Add(DeviceCapabilitiesEnum.UpdateReceiversClock, true, true);
					Result.Add(DeviceCapabilitiesEnum.SaveFavoriteSetup, true, true);
					Result.Add(DeviceCapabilitiesEnum.BeepDevice, true, true);
					Result.Add(DeviceCapabilitiesEnum.ReceiverRestoreFactoryDefaultSetup, SettingsFile.BaseSettings.ProductionMode, SettingsFile.BaseSettings.ProductionMode);
					Result.Add(DeviceCapabilitiesEnum.DNR900ChangeMode, true, (this.FirmwareVersion >= 2.37f));
					if(SettingsFile.BaseSettings.ProductionMode)
					{
						Result.Add(DeviceCapabilitiesEnum.OpenManualAlarmTimeRelay, true, true);
						Result.Add(DeviceCapabilitiesEnum.GSMProductionSignalTest, true, true);
					}
				}
				else
				{
					// Every device other than a USB-connected receiver gets the calibration entry,
					// with the same GSM check and 2.00 firmware threshold as the USB logger
					// branch. In debug mode it also gets a test entry.
					Result.Add(DeviceCapabilitiesEnum.CalibrateSensor, !(this.GSMSupported == true), (this.FirmwareVersion >= 2.00f), SettingsFile.BaseSettings.GetString("StringDeviceUSBCalibration"));

					if(SettingsFile.BaseSettings.PrintDEBUGMessages == true)
					{
						Result.Add(DeviceCapabilitiesEnum.TestDevice, (this.ConnectedThroughUSB == false), SettingsFile.BaseSettings.PrintDEBUGMessages);
					}
				}

				if(this.ConnectedThroughUSB == true && this.DeviceType == DeviceTypeEnum.ZigBeeRouter)
				{
					// Routers connected by USB can reset their setup and calibration from firmware
					// 2.37.
					Result.Add(DeviceCapabilitiesEnum.UsbResetToDefaultSetup, true, this.FirmwareVersion >= 2.37f);
					Result.Add(DeviceCapabilitiesEnum.UsbResetToDefaultCalibration, true, this.FirmwareVersion >= 2.37f);
				}
			}
			catch(Exception Ex)
			{
				WriteToLog("WhatCanDeviceDo " + Ex.Message + "\r" + Ex.StackTrace);
			}

			return Result;
		}

		/// <summary>
		/// For a selection of several devices, loosens the single-device checks. Run becomes
		/// enabled for any known, online device regardless of setup or queue, and Stop and
		/// DownloadUnsentData are always enabled when present. Entries missing from the
		/// single-device list are not added.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		internal override DeviceCapabilityList WhatCanDeviceDo(bool multiDevice)
		{
			DeviceCapabilityList Result = WhatCanDeviceDo();

			if(multiDevice == true)
			{
				if(Result.Contains(DeviceCapabilitiesEnum.Run))
					Result[DeviceCapabilitiesEnum.Run].Enabled = (this.IsDataNet == true) && (this.UnknownDevice == false) && (this.Offline == false);
				if(Result.Contains(DeviceCapabilitiesEnum.Stop))
					Result[DeviceCapabilitiesEnum.Stop].Enabled = true;
				if(Result.Contains(DeviceCapabilitiesEnum.DownloadUnsentData))
					Result[DeviceCapabilitiesEnum.DownloadUnsentData].Enabled = true;
			}

			return Result;
		}

		internal override ContextMenuStripOpeningDelegate ContextMenuStripOpening
		{
			get
			{
				// Receivers and repeaters get their own context-menu handlers from the device
				// manager; every other type uses the base handler.
				if(IsCoordinatorOrSubstituteReceiver())
					return DataNetBase.Settings.SettingsFile.DeviceManager.CoordinatorContextMenuStripOpening;
				if(DeviceType == DeviceTypeEnum.ZigBeeRouter || DeviceType == DeviceTypeEnum.DNR800)
					return DataNetBase.Settings.SettingsFile.DeviceManager.RepeaterContextMenuStripOpening;
				return base.ContextMenuStripOpening;
			}
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override Size GetDeviceBoxSize()
		{
			// 38×38 for the ZigBee coordinator, repeaters and PA loggers, and 32×32 for the rest;
			// the SubstituteReceiver type falls into the 32×32 case.
			if(DeviceType == DeviceTypeEnum.ZigBeeCoordinator)
				return new Size(38, 38);
			else if(DeviceType == DeviceTypeEnum.ZigBeeRouter || DeviceType == DeviceTypeEnum.DNR800)
				return new Size(38, 38);
			else if(DeviceType == DeviceTypeEnum.DNL910PA || DeviceType == DeviceTypeEnum.DNL920PA)
				return new Size(38, 38);

			// the size will be 32x32
			return new Size(32, 32);
		}

		/// <summary>
		/// Queues a beep command through the coordinator; refused for the ZigBee coordinator
		/// itself. Success means only that the command was queued.
		/// </summary>
		public override APIResult CallDevice()
		{
			if(MyCoordinator == null)
				return APIResult.NoCoordinator;

			if(DeviceType == DeviceTypeEnum.ZigBeeCoordinator)
				return APIResult.NotSupported;
			MyCoordinator.AddCommandToQueue(MyCoordinator.CreateDataNetBeepCommand(this));
			return APIResult.Success;
		}


		/// <summary>
		/// Same pattern as CallDevice: a debug command built by the coordinator is queued, and
		/// false is returned without a coordinator or for the ZigBee coordinator.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		internal override bool DebugCommand(byte DebugOpCodeByte, string DebugCommandParametersString)
		{
			if(MyCoordinator == null)
				return false;

			if(DeviceType == DeviceTypeEnum.ZigBeeCoordinator)
				return false;
			MyCoordinator.AddCommandToQueue(MyCoordinator.CreateDebugCommand(this, DebugOpCodeByte, DebugCommandParametersString));
			return true;
		}

		/// <summary>
		/// Works on copies made with GetCopy, so CalibrationParametersArray is left untouched and
		/// the caller sends the returned list. A reset sets FactorArray to
		/// CalibrationParameters.FactorMultiplier, a gain of one, and ZeroArray to 0, at the slot
		/// given by the sensor type's enum value. The all-inputs cases loop over inputs 0–3, so the
		/// list needs at least four entries; otherwise InputNumber picks a single entry.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal List<CalibrationParameters> CreateResetedCalibrationParameters(SensorTypeEnum SensorType, byte InputNumber, bool AllInputs)
		{
			// create a copy of this arrays
			List<CalibrationParameters> NewCalibrationParameters = new List<CalibrationParameters>();

			int i;

			for(i = 0; i < CalibrationParametersArray.Count; i++)
			{
				NewCalibrationParameters.Add(CalibrationParametersArray[i].GetCopy());
			}

			switch(SensorType)
			{
				// this is a special case
				case SensorTypeEnum.AlarmTest:
					// AlarmTest resets slot 0 of input 0, whatever its own enum value is.
					NewCalibrationParameters[0].FactorArray[0] = CalibrationParameters.FactorMultiplier;
					NewCalibrationParameters[0].ZeroArray[0] = 0;
					break;

				case SensorTypeEnum.Temperature:
				case SensorTypeEnum.DigitalTemperatureCelsius:
				case SensorTypeEnum.RelativeHumidity:
				{
					NewCalibrationParameters[0].FactorArray[(int)SensorType] = CalibrationParameters.FactorMultiplier;
					NewCalibrationParameters[0].ZeroArray[(int)SensorType] = 0;
					break;
				}
				case SensorTypeEnum.External0_20:
				case SensorTypeEnum.External4_20:
				{
					if(AllInputs == true)
					{
						for(i = 0; i < 4; i++)
						{
							NewCalibrationParameters[i].FactorArray[(int)SensorType] = CalibrationParameters.FactorMultiplier;
							NewCalibrationParameters[i].ZeroArray[(int)SensorType] = 0;
						}
					}
					else
					{
						// For a single 0–20 or 4–20 mA input, only the zero is cleared and its
						// gain factor is kept; the all-inputs branch clears both.
						NewCalibrationParameters[InputNumber].ZeroArray[(int)SensorType] = 0;
					}
					break;
				}
				case SensorTypeEnum.ExternalDigital:
				{
					// DNL804 resets slot 0 of input 0, which is where
					// CreateNewCalibrationParameters stores its digital calibration.
					if(DeviceType == DeviceTypeEnum.DNL804)
					{
						NewCalibrationParameters[0].FactorArray[0] = CalibrationParameters.FactorMultiplier;
						NewCalibrationParameters[0].ZeroArray[0] = 0;
					}
					else
					{
						if(AllInputs == true)
						{
							for(i = 0; i < 4; i++)
							{
								NewCalibrationParameters[i].FactorArray[(int)SensorType] = CalibrationParameters.FactorMultiplier;
								NewCalibrationParameters[i].ZeroArray[(int)SensorType] = 0;
							}
						}
						else
						{
							NewCalibrationParameters[InputNumber].ZeroArray[(int)SensorType] = 0;
						}
					}
					break;
				}
				case SensorTypeEnum.ResistanceTemperature:
				{
					if(AllInputs == true)
					{
						for(i = 0; i < 4; i++)
						{
							NewCalibrationParameters[i].FactorArray[(int)SensorType] = CalibrationParameters.FactorMultiplier;
							NewCalibrationParameters[i].ZeroArray[(int)SensorType] = 0;
						}
					}
					else
					{
						// Resistance temperature clears both gain and zero for a single input as
						// well.
						NewCalibrationParameters[InputNumber].FactorArray[(int)SensorType] = CalibrationParameters.FactorMultiplier;
						NewCalibrationParameters[InputNumber].ZeroArray[(int)SensorType] = 0;
					}
					break;
				}
				case SensorTypeEnum.ThermoCoupleType_T:
					if(AllInputs == true)
					{
						for(i = 0; i < 4; i++)
						{
							// Thermocouple resets clear only zeros; UpdateTCCalibrationParameters
							// also changes only ZeroArray for these types.
							NewCalibrationParameters[i].ZeroArray[(int)SensorType] = 0;
						}
					}
					else
					{
						NewCalibrationParameters[InputNumber].ZeroArray[(int)SensorType] = 0;
					}
					break;

				case SensorTypeEnum.ThermoCoupleType_E:
					if(AllInputs == true)
					{
						for(i = 0; i < 4; i++)
						{
							NewCalibrationParameters[i].ZeroArray[(int)SensorType] = 0;
						}
					}
					else
					{
						NewCalibrationParameters[InputNumber].ZeroArray[(int)SensorType] = 0;
					}
					break;

				case SensorTypeEnum.ThermoCoupleType_J:
					if(AllInputs == true)
					{
						for(i = 0; i < 4; i++)
						{
							NewCalibrationParameters[i].ZeroArray[(int)SensorType] = 0;
						}
					}
					else
					{
						NewCalibrationParameters[InputNumber].ZeroArray[(int)SensorType] = 0;
					}
					break;
			}

			return NewCalibrationParameters;
		}

		/// <summary>
		/// Returns the last sample of the sensor at InputIndex only if that sensor is active, has
		/// the requested type and has samples. Any failed check gives 0, which the thermocouple
		/// branches then pass on as the reference temperature.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		private float GetLastSampleValue(SensorTypeEnum SensorType, byte InputIndex)
		{
			// check the sensor type and get the last sample received, if we still have it
			if(SensorInfoList != null)
			{
				if(SensorInfoList.Count > InputIndex)
				{
					if(SensorInfoList[InputIndex].ActiveSensor == true)
					{
						if(SensorInfoList[InputIndex].SensorType == SensorType)
						{
							if(SensorInfoList[InputIndex].SampleValueArray != null)
							{
								if(SensorInfoList[InputIndex].SampleValueArray.Count > 0)
								{
									return SensorInfoList[InputIndex].GetLastSample();
								}
							}
						}
					}
				}
			}
			return 0;
		}

		/// <summary>
		/// Converts the offset to digital units of this thermocouple type at the last measured
		/// temperature through GetDigitalOffsetValue. It then subtracts the result from ZeroArray
		/// for InputNumber, or for inputs 0–3. It edits the list it is given, so repeated calls for
		/// a type add up.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void UpdateTCCalibrationParameters(SensorTypeEnum SensorType, bool AllInputs, byte InputNumber, float LastSample, float NewOffset, List<CalibrationParameters> NewCalibrationParameters)
		{
			// get the system sensor
			SystemSensorInformation TCSysInfo = SensorInformation.GetSystemSensorInfo(SensorType);

			short NewOffsetValue = TCSysInfo.GetDigitalOffsetValue(NewOffset, LastSample);

			if(AllInputs == true)
			{
				// set all the inputs
				for(int i = 0; i < 4; i++)
				{
					NewCalibrationParameters[i].ZeroArray[(int)SensorType] -= NewOffsetValue;
				}
			}
			else
			{
				NewCalibrationParameters[InputNumber].ZeroArray[(int)SensorType] -= NewOffsetValue;
			}
		}

		/// <summary>
		/// Fits a straight line through two reference/measured pairs. The outputs start at gain 1
		/// and offset 0, and the method returns false if the two measured values are equal.
		/// Example: references 10 and 90, measured as 12 and 88, give gain 80/76 ≈ 1.0526 and
		/// offset ≈ -2.63.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal bool CalculateGainOffset(SensorTypeEnum SensorType,
										  double Ref1,
										  double Ref2,
										  double Measured1,
										  double Measured2,
										  out float NewGain,
										  out float NewOffset)
		{
			NewGain = 1;
			NewOffset = 0;

			switch(SensorType)
			{
				case SensorTypeEnum.RelativeHumidity:
				{
					// Humidity returns false unless the current calibration is neutral (factor
					// equal to FactorMultiplier and zero 0). The humidity branch of
					// CreateNewCalibrationParameters stores the gain without combining it with the
					// existing factor.
					if(CalibrationParametersArray[0].FactorArray[(int)SensorTypeEnum.RelativeHumidity] != CalibrationParameters.FactorMultiplier || CalibrationParametersArray[0].ZeroArray[(int)SensorTypeEnum.RelativeHumidity] != 0)
					{
						return false;
					}

					if(Measured2 - Measured1 == 0)
						return false;
					NewGain =  (float)((Ref2 - Ref1) / (Measured2 - Measured1));
					NewOffset =  (float)(Ref2 - Measured2 * NewGain);
					break;
				}
				default:
					// These three types are converted to digital units first, so gain and offset
					// come out in device units; the other types are fitted on the values as given.
					if(SensorType == SensorTypeEnum.ResistanceTemperature || SensorType == SensorTypeEnum.Temperature || SensorType == SensorTypeEnum.AlarmTest)
					{
						// convert these values in bytes to the appropriate units
						SystemSensorInformation SysInfo = SensorInformation.GetSystemSensorInfo(SensorType);
						Ref1 = SysInfo.GetDigitalValueFromSensorValue((float)Ref1);
						Ref2 = SysInfo.GetDigitalValueFromSensorValue((float)Ref2);
						Measured1 = SysInfo.GetDigitalValueFromSensorValue((float)Measured1);
						Measured2 = SysInfo.GetDigitalValueFromSensorValue((float)Measured2);
					}

					// eventually, there is only need to calculate the new gain and offset
					if((Measured1 - Measured2) == 0)
						return false;
					// The offset is solved at the first point, offset = Ref1 − gain × Measured1.
					// On a straight line this matches the humidity form, which solves at the
					// second point.
					NewGain = (float)((Ref1 - Ref2) / (Measured1 - Measured2));
					NewOffset = (float)(Ref1 - NewGain * Measured1);
					break;
			}
			return true;
		}

		/// <summary>
		/// Applies a computed gain and offset to a copy of the calibration list and returns the
		/// copy. One-point mode only shifts zeros. Two-point mode usually multiplies NewGain by the
		/// current factor ratio (factor / FactorMultiplier), so the new correction builds on the
		/// old one. It then stores gain × FactorMultiplier, rounded by adding 0.5, as the factor.
		/// With AllInputs, InputNumber is forced to 0.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal List<CalibrationParameters> CreateNewCalibrationParameters(SensorTypeEnum SensorType,
																			bool AllInputs,
																			byte InputNumber,
																			bool OnePointsCalibration,
																			float NewGain,
																			float NewOffset,
																			bool ApplyToAllTC)
		{
			// get the system sensor
			SystemSensorInformation SysInfo = SensorInformation.GetSystemSensorInfo(SensorType);
			List<CalibrationParameters> NewCalibrationParameters = new List<CalibrationParameters>();

			for(int i = 0; i < CalibrationParametersArray.Count; i++)
			{
				NewCalibrationParameters.Add(CalibrationParametersArray[i].GetCopy());
			}

			// if apply to all is chosen, InputNumber must be reset to 0
			if(AllInputs == true)
			{
				// Warning InputNumber must be considered only if allInput is false !
				InputNumber = 0;
			}

			switch(SensorType)
			{
				// this is a special case
				case SensorTypeEnum.AlarmTest:
					if(OnePointsCalibration == true)
					{
						// One-point: the offset is converted by GetDigitalOffsetValue and
						// subtracted from slot 0 of input 0. Two-point replaces the slot 0 factor
						// and sets the zero to the offset truncated to Int16.
						short OffsetV = GetDigitalOffsetValue(SensorType, InputNumber, NewOffset);
						// one point calibration, only the offset has to be changed, no changes to gain...
						NewCalibrationParameters[0].ZeroArray[0] -= OffsetV;
					}
					else
					{
						// If the current factor equals FactorMultiplier, a fitted gain of 1.05
						// stays 1.05 and is stored as 1.05 × FactorMultiplier; if the current
						// factor is twice FactorMultiplier, it first becomes 2.10.
						NewGain *= ((float)CalibrationParametersArray[0].FactorArray[0] * 1 / CalibrationParameters.FactorMultiplier);
						ushort Gain = (UInt16)(NewGain * CalibrationParameters.FactorMultiplier + 0.5);
						NewCalibrationParameters[0].FactorArray[0] = Gain;
						NewCalibrationParameters[0].ZeroArray[0] = (Int16)NewOffset;
					}
					break;

				case SensorTypeEnum.Temperature: // this is NTC like temperature (mini 5)
				{
					if(OnePointsCalibration == true)
					{
						// For NTC-type temperature, the one-point offset from
						// GetDigitalOffsetValue is added to the zero; two-point combines the gain
						// the same way as AlarmTest.
						short OffsetV = GetDigitalOffsetValue(SensorType, InputNumber, NewOffset);
						// one point calibration, only the offset has to be changed, no changes to gain...
						NewCalibrationParameters[0].ZeroArray[(int)SensorType] += OffsetV;
					}
					else
					{
						NewGain *= ((float)CalibrationParametersArray[0].FactorArray[(int)SensorType] * 1 / CalibrationParameters.FactorMultiplier);
						ushort Gain = (UInt16)(NewGain * CalibrationParameters.FactorMultiplier + 0.5);
						NewCalibrationParameters[0].FactorArray[(int)SensorType] = Gain;
						NewCalibrationParameters[0].ZeroArray[(int)SensorType] = (Int16)NewOffset;
					}
					break;
				}
				case SensorTypeEnum.DigitalTemperatureCelsius:
				{// only the offset is calibrated
					// Only the offset is applied, in both one- and two-point modes. Its magnitude
					// is converted to digital units, the sign is restored, and the result is
					// subtracted from the zero. An offset of -0.5 therefore raises the stored zero
					// by the digital value of 0.5.
					Int16 Offset = (Int16)SysInfo.GetDigitalValueFromSensorValue(Math.Abs(NewOffset), false);
					if(NewOffset < 0)
						Offset *= -1;
					NewCalibrationParameters[0].ZeroArray[(int)SensorType] -= Offset;
					break;
				}
				case SensorTypeEnum.RelativeHumidity:
				{
					if(OnePointsCalibration == true)
					{
						short OffsetV = GetDigitalOffsetValue(SensorType, InputNumber, NewOffset);
						// one point calibration, only the offset has to be changed, no changes to gain...
						NewCalibrationParameters[0].ZeroArray[(int)SensorType] -= OffsetV;
					}
					else
					{
						// separate the offset and the gain.....

						// change the gain
						if(NewGain < 0)
							NewGain = (UInt16)(NewGain * CalibrationParameters.FactorMultiplier - 0.5);
						else
							NewGain = (UInt16)(NewGain * CalibrationParameters.FactorMultiplier + 0.5);

						// The gain is scaled by FactorMultiplier and stored without combining it
						// with the current factor. The offset goes through GetDigitalOffsetValue
						// and is added to the zero.
						NewCalibrationParameters[0].FactorArray[(int)SensorType] = (UInt16)NewGain;

						// change the offset
						// this function does the sign switch (- / +)
						short OffsetV = GetDigitalOffsetValue(SensorType, InputNumber, NewOffset);
						NewCalibrationParameters[0].ZeroArray[(int)SensorType] += OffsetV;
					}
					break;
				}
				case SensorTypeEnum.External0_20:
				{
					if(OnePointsCalibration == true)
					{
						// One-point: the offset's magnitude is converted to digital units, the
						// sign is restored, and the result is subtracted from the zero of the
						// selected input or of all four.
						Int16 Offset = (Int16)SysInfo.GetDigitalValueFromSensorValue(Math.Abs(NewOffset), false);
						if(NewOffset < 0)
							Offset *= -1;
						if(AllInputs == true)
						{
							// set all the inputs
							for(int i = 0; i < 4; i++)
							{
								NewCalibrationParameters[i].ZeroArray[(int)SensorType] -= Offset;
							}
						}
						else
						{
							NewCalibrationParameters[InputNumber].ZeroArray[(int)SensorType] -= Offset;
						}
					}
					else
					{
						// all four are calibrated at the same time ..........
						NewGain *= ((float)CalibrationParametersArray[0].FactorArray[(int)SensorType] * 1 / CalibrationParameters.FactorMultiplier);
						// Two-point writes the same factor to inputs 0–3 whatever AllInputs says.
						// Each zero is set to the digital value of NewOffset / NewGain with its
						// sign, where NewGain already includes the current factor ratio.
						ushort GainV = (ushort)(NewGain * CalibrationParameters.FactorMultiplier + 0.5);

						NewCalibrationParameters[0].FactorArray[(int)SensorType] = NewCalibrationParameters[1].FactorArray[(int)SensorType] = NewCalibrationParameters[2].FactorArray[(int)SensorType] = NewCalibrationParameters[3].FactorArray[(int)SensorType] = GainV;

						for(int i = 0; i < 4; i++)
						{
							NewCalibrationParameters[i].ZeroArray[(int)SensorType] = (Int16)SysInfo.GetDigitalValueFromSensorValue(Math.Abs(NewOffset / NewGain), false);
							if((NewOffset / NewGain) < 0)
								NewCalibrationParameters[i].ZeroArray[(int)SensorType] *= -1;
						}
					}
					break;
				}
				case SensorTypeEnum.External4_20:
				{
					if(OnePointsCalibration == true)
					{
						Int16 Offset = (Int16)SysInfo.GetDigitalValueFromSensorValue(Math.Abs(NewOffset), false);
						if(NewOffset < 0)
							Offset *= -1;
						if(AllInputs == true)
						{
							// set all the inputs
							for(int i = 0; i < 4; i++)
							{
								NewCalibrationParameters[i].ZeroArray[(int)SensorType] -= Offset;
							}
						}
						else
						{
							NewCalibrationParameters[InputNumber].ZeroArray[(int)SensorType] -= Offset;
						}
					}
					else
					{
						NewGain *= ((float)CalibrationParametersArray[0].FactorArray[(int)SensorType] * 1 / CalibrationParameters.FactorMultiplier);
						ushort GainV = (ushort)(NewGain * CalibrationParameters.FactorMultiplier + 0.5);

						for (int i = 0; i < 4; i++)
						{
							NewCalibrationParameters[i].FactorArray[(int)SensorType] = GainV;
							// 4–20 mA two-point also writes the same factor and zero into slots 7,
							// 8 and 9 of each of the four inputs, as well as the 4–20 slot itself.
							NewCalibrationParameters[i].FactorArray[7] = GainV;
							NewCalibrationParameters[i].FactorArray[8] = GainV;
							NewCalibrationParameters[i].FactorArray[9] = GainV;

							NewCalibrationParameters[i].ZeroArray[(int)SensorType] = (Int16)SysInfo.GetDigitalValueFromSensorValue(Math.Abs(NewOffset / NewGain), false);
							if((NewOffset / NewGain) < 0)
								NewCalibrationParameters[i].ZeroArray[(int)SensorType] *= -1;

							NewCalibrationParameters[i].ZeroArray[7] = NewCalibrationParameters[i].ZeroArray[(int)SensorType];
							NewCalibrationParameters[i].ZeroArray[8] = NewCalibrationParameters[i].ZeroArray[(int)SensorType];
							NewCalibrationParameters[i].ZeroArray[9] = NewCalibrationParameters[i].ZeroArray[(int)SensorType];
						}
					}
					break;
				}
				case SensorTypeEnum.ExternalDigital:
				{
					if(OnePointsCalibration == true)
					{
						Int16 Offset = (Int16)SysInfo.GetDigitalValueFromSensorValue(Math.Abs(NewOffset), false);

						// the DNL804 uses this sensor to have a more precise calibration
						if(DeviceType == DeviceTypeEnum.DNL804)
						{
							if(NewOffset < 0)
								Offset *= -1;
							NewCalibrationParameters[0].ZeroArray[0] -= Offset;
						}
						else
						{
							if(NewOffset < 0)
								Offset *= -1;
							if(AllInputs == true)
							{
								// set all the inputs
								for(int i = 0; i < 4; i++)
								{
									NewCalibrationParameters[i].ZeroArray[(int)SensorType] -= Offset;
								}
							}
							else
							{
								NewCalibrationParameters[InputNumber].ZeroArray[(int)SensorType] -= Offset;
							}
						}
					}
					// assumption all sensors are of the same type
					else if(DeviceType == DeviceTypeEnum.DNL804)
					{
						// DNL804 keeps its single digital calibration in slot 0 of input 0, both
						// factor and zero, in one- and two-point mode. Other devices write the
						// ExternalDigital slot of inputs 0–3 for two-point, and of the selected
						// input or all four for one-point.
						NewGain *= ((float)CalibrationParametersArray[0].FactorArray[0] * 1 / CalibrationParameters.FactorMultiplier);
						ushort GainV = (ushort)(NewGain * CalibrationParameters.FactorMultiplier + 0.5);

						NewCalibrationParameters[0].FactorArray[0] = GainV;
						NewCalibrationParameters[0].ZeroArray[0] = (Int16)SysInfo.GetDigitalValueFromSensorValue(Math.Abs(NewOffset / NewGain), false);
						if((NewOffset / NewGain) < 0)
							NewCalibrationParameters[0].ZeroArray[0] *= -1;
					}
					else
					{
						// all four are calibrated at the same time ..........
						NewGain *= ((float)CalibrationParametersArray[0].FactorArray[(int)SensorType] * 1 / CalibrationParameters.FactorMultiplier);
						ushort GainV = (ushort)(NewGain * CalibrationParameters.FactorMultiplier + 0.5);

						NewCalibrationParameters[0].FactorArray[(int)SensorType] = NewCalibrationParameters[1].FactorArray[(int)SensorType] = NewCalibrationParameters[2].FactorArray[(int)SensorType] = NewCalibrationParameters[3].FactorArray[(int)SensorType] = GainV;

						for(int i = 0; i < 4; i++)
						{
							NewCalibrationParameters[i].ZeroArray[(int)SensorType] = (Int16)SysInfo.GetDigitalValueFromSensorValue(Math.Abs(NewOffset / NewGain), false);
							if((NewOffset / NewGain) < 0)
								NewCalibrationParameters[i].ZeroArray[(int)SensorType] *= -1;
						}
					}
					break;
				}
				case SensorTypeEnum.ResistanceTemperature:
				{
					// One-point: the offset is converted by GetDigitalOffsetValue and subtracted
					// from the zero of the selected input or of all four.
					if(OnePointsCalibration == true)
					{
						// current firmware doesn't support , so we have to construct the value on the PC ....
						short OffsetV = GetDigitalOffsetValue(SensorType, InputNumber, NewOffset);
						// one point calibration, only the offset has to be changed, no changes to gain...

						if(AllInputs == true)
						{
							// set all the inputs
							for(int i = 0; i < 4; i++)
							{
								NewCalibrationParameters[i].ZeroArray[(int)SensorType] -= OffsetV;
							}
						}
						else
						{
							NewCalibrationParameters[InputNumber].ZeroArray[(int)SensorType] -= OffsetV;
						}
					}
					else if(AllInputs == true)
					{
						// all four are calibrated at the same time ..........
						NewGain *= ((float)CalibrationParametersArray[0].FactorArray[(int)SensorType] * 1 / CalibrationParameters.FactorMultiplier);
						// Two-point with AllInputs combines the gain with input 0's current factor
						// and writes it to all four inputs, with zeros set to NewOffset truncated
						// to Int16. Otherwise the selected input's own factor is combined and only
						// that input changes.
						ushort GainV = (ushort)(NewGain * CalibrationParameters.FactorMultiplier + 0.5);

						for(int i = 0; i < 4; i++)
						{
							// current firmware doesn't support , so we have to construct the value on the PC ....
							NewCalibrationParameters[i].FactorArray[(int)SensorType] = GainV;
							NewCalibrationParameters[i].ZeroArray[(int)SensorType] = (Int16)NewOffset;
						}
					}
					else
					{
						// only the selected input is calibrated
						NewGain *= ((float)CalibrationParametersArray[InputNumber].FactorArray[(int)SensorType] * 1 / CalibrationParameters.FactorMultiplier);
						ushort GainV = (ushort)(NewGain * CalibrationParameters.FactorMultiplier + 0.5);

						// current firmware doesn't support , so we have to construct the value on the PC ....
						NewCalibrationParameters[(int)InputNumber].FactorArray[(int)SensorType] = GainV;
						NewCalibrationParameters[(int)InputNumber].ZeroArray[(int)SensorType] = (Int16)NewOffset;
					}

					break;
				}
				case SensorTypeEnum.ThermoCoupleType_T:
				{
					// Each thermocouple branch reads the selected input's last sample and shifts
					// zeros through UpdateTCCalibrationParameters. With ApplyToAllTC, the same
					// offset, converted at that same temperature, is also applied to the other two
					// thermocouple types.
					float LastTemperatureT = GetLastSampleValue(SensorType, InputNumber);
					UpdateTCCalibrationParameters(SensorTypeEnum.ThermoCoupleType_T,
												  AllInputs,
												  InputNumber,
												  LastTemperatureT,
												  NewOffset,
												  NewCalibrationParameters);
					if(ApplyToAllTC == true)
					{
						// we update the other thermocouples with the same offset
						UpdateTCCalibrationParameters(SensorTypeEnum.ThermoCoupleType_E,
													  AllInputs,
													  InputNumber,
													  LastTemperatureT,
													  NewOffset,
													  NewCalibrationParameters);
						UpdateTCCalibrationParameters(SensorTypeEnum.ThermoCoupleType_J,
													  AllInputs,
													  InputNumber,
													  LastTemperatureT,
													  NewOffset,
													  NewCalibrationParameters);
					}
					break;
				}
				case SensorTypeEnum.ThermoCoupleType_E:
				{
					// Same as the T branch, with E as the measured type.
					float LastTemperatureE = GetLastSampleValue(SensorType, InputNumber);

					UpdateTCCalibrationParameters(SensorTypeEnum.ThermoCoupleType_E,
												  AllInputs,
												  InputNumber,
												  LastTemperatureE,
												  NewOffset,
												  NewCalibrationParameters);
					if(ApplyToAllTC == true)
					{
						// we update the other thermocouples with the same offset
						UpdateTCCalibrationParameters(SensorTypeEnum.ThermoCoupleType_T,
													  AllInputs,
													  InputNumber,
													  LastTemperatureE,
													  NewOffset,
													  NewCalibrationParameters);
						UpdateTCCalibrationParameters(SensorTypeEnum.ThermoCoupleType_J,
													  AllInputs,
													  InputNumber,
													  LastTemperatureE,
													  NewOffset,
													  NewCalibrationParameters);
					}
					break;
				}
				case SensorTypeEnum.ThermoCoupleType_J:
				{
					// get the last sample time of the sensor
					float LastTemperatureJ = GetLastSampleValue(SensorType, InputNumber);

					UpdateTCCalibrationParameters(SensorTypeEnum.ThermoCoupleType_J,
												  AllInputs,
												  InputNumber,
												  LastTemperatureJ,
												  NewOffset,
												  NewCalibrationParameters);
					if(ApplyToAllTC == true)
					{
						// we update the other thermocouples with the same offset
						UpdateTCCalibrationParameters(SensorTypeEnum.ThermoCoupleType_T,
													  AllInputs,
													  InputNumber,
													  LastTemperatureJ,
													  NewOffset,
													  NewCalibrationParameters);
						UpdateTCCalibrationParameters(SensorTypeEnum.ThermoCoupleType_E,
													  AllInputs,
													  InputNumber,
													  LastTemperatureJ,
													  NewOffset,
													  NewCalibrationParameters);
					}
					break;
				}
			}

			return NewCalibrationParameters;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		internal void UpdateLastKnowReceiver()
		{
			// Finds the receiver object again by its stored serial in the settings device list.
			// The setter copies the serial back, and a null result leaves the stored serial
			// unchanged.
			CurrentDataNetReceiverDevice = (DataNetReceiverDevice)SettingsFile.DataNetAPISettings.DataNetDeviceInfoList.FindDevice(LastKnownReceiversSerialNumber);
		}

		/// <summary>
		/// Converts the time of day to seconds, so 00:01:30 gives 90. The value must fit in a
		/// ushort (at most 18:12:15), which MaximumInterval's 18:00:00 does.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		internal byte MinimumSamplesInOneTransmission(DateTime IntervalTime)
		{
			// only used for gsm loggers
			return MinimumSamplesInOneTransmission((ushort)(IntervalTime.Second + IntervalTime.Minute * 60 + IntervalTime.Hour * 3600));
		}

		/// <summary>
		/// GSM devices need enough samples per transmission to cover 30 seconds, computed as
		/// ceil(30 / interval): 10 s gives 3, 7 s gives 5, and 30 s or more gives 1. Every other
		/// device gets 1.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		internal byte MinimumSamplesInOneTransmission(ushort Interval)
		{
			// only used for gsm loggers
			if(GSMSupported == true)
			{
				//minimum transmission for two samples - for 10sec, it is 3 samples
				return (byte)Math.Ceiling(30.0 / Interval);// force to 30 sec minimum interval size
			}
			return 1;
		}

		/// <summary>
		/// Divides the per-packet sample limit from settings among the active sensors using integer
		/// division. For example, a limit of 60 gives 15 with 4 sensors and 8 with 7 sensors. Zero
		/// sensors gives 1.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal byte MaximumSamplesInOneTransmission(byte NumberOfActiveSensors)
		{
			// set the sensor ((at least 1 though)
			byte Result = 1;
			if(NumberOfActiveSensors > 0)
			{
				Result = (byte)(SettingsFile.DataNetAPISettings.MaximumNumberOfSamplesInDataPacket / NumberOfActiveSensors);
			}
			return Result;
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		internal override string DeviceNameInformationStringForDB
		{
			get
			{
				// A comment line, followed by the network name and ID lines except for USB910/920.
				// OpenSetupDialog uses it as the device description when recording the setup
				// action.
				string s =Resources.StringStatusCommentTextFileFieldName + Comment;
				// append network name and network id for all but daq link USB families
				if(IsDaqLink == false)
				{
					{
						s += Environment.NewLine + NetworkNameFullString + Environment.NewLine + NetworkIDFullString;
					}
				}
				return s;
			}
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void SaveDataFile()
		{
			try
			{
				// Saves through the base class, then keeps only 24 hours of online data unless the
				// every-minute save setting is on. Errors are logged only when debug messages are
				// enabled, and are otherwise dropped.
				base.SaveDataFile();

				if(DataNetBase.Settings.SettingsFile.LabProcessDataFilesSaveEveryMinute == false)
				{
					Keep24hOnlineData();
				}
			}
			catch(Exception Ex)
			{
				if(SettingsFile.BaseSettings.PrintDEBUGMessages)
				{
					WriteToLog("SaveDataFile" + Ex.Message + "\r");
				}
			}
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		internal override object[][] ExtraDataExporterInfo(int NumberOfColumns)
		{
			// Two extra rows, network name and network ID, with the label in column 0 and the
			// value in column 1; the rest of each row is null. Returns null for USB910/920 or when
			// fewer than two columns are asked for. A missing name shows the no-data text, while a
			// missing ID stays empty.
			object[][] Result = null;

			if(IsDataNet == true)
			{
				if(this.IsDaqLink == false)
				{
					if(NumberOfColumns > 1)
					{
						Result = new object[2][];
						Result[0] = new object[NumberOfColumns];
						Result[1] = new object[NumberOfColumns];

						Result[0][0] = SettingsFile.BaseSettings.GetString("StringDataDaqNetworkName");

						if(NetworkNameString != String.Empty)
							Result[0][1] = NetworkNameString;
						else
							Result[0][1] = SettingsFile.BaseSettings.GetString("StringNoDataAvailableString");

						Result[1][0] = SettingsFile.BaseSettings.GetString("StringDataDaqNetwork");
						Result[1][1] = NetworkIDString;
					}
				}
			}

			return Result;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		internal override bool IsDownloading() // devices who do not download data should override this
		{
			return (CommandQueue != null) ? CommandQueue.CurrentlyDownloading() : false;
		}


		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override bool IsExternalSensor(int SensorIndex)
		{
			// Indexes 0 and 1 are internal sensors. From index 2 on, sensors count as external
			// only for the DNL9xx and USB9xx families; other types report no external sensors.
			return ((SensorIndex >= 2) && (DeviceType == DeviceTypeEnum.DNL910 || DeviceType == DeviceTypeEnum.DNL920 ||
				DeviceType == DeviceTypeEnum.DNL910PA || DeviceType == DeviceTypeEnum.DNL920PA || DeviceType == DeviceTypeEnum.USB910 ||
				DeviceType == DeviceTypeEnum.USB920));
		}


		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override bool LegalSetup()
		{
			// A setup is legal when at least one sensor among the first
			// min(GetMaximumNumberOfSensors, list count) both exists and is active. Types with
			// zero sensors always fail.
			DataNetDevice NewDevice = this;

			int MaximumNumberOfSensors = GetMaximumNumberOfSensors();

			if(MaximumNumberOfSensors > SensorInfoList.Count)
				MaximumNumberOfSensors = SensorInfoList.Count; // sometimes the list size isn't synced with the max number of sensors, this is a fix for it. 

			for(int SensorToCheck = 0; SensorToCheck < MaximumNumberOfSensors; SensorToCheck++)
			{
				SensorInformation SensorInfo = NewDevice.SensorInfoList[SensorToCheck];
				if(SensorInfo.SensorExists == true)
				{
					if(SensorInfo.ActiveSensor == true)
						return true;
				}
			}

			return false;
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		internal override string GetCommentSerialNumberString()
		{
			// get the track number and the sensor serial number
			string s =  SettingsFile.BaseSettings.GetString("StringStatusCommentTextFileFieldName") + Comment + Resources.StringTrackTrackEvents + SettingsFile.BaseSettings.GetString("StringRemoveLocalSerialNumber") + SerialNumber.ToString();
			return s;
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		internal override byte GetMaximumNumberOfSensors()
		{
			// 6 for the DNL9xx/USB9xx types and any unlisted type, including SubstituteReceiver; 2
			// for DNL810; 3 for DNL801–DNL809; 0 for the ZigBee coordinator, routers and DNR800.
			// This value bounds the sensor loops in LegalSetup and CreateStringInfoWithData.
			switch(DeviceType)
			{
				case DeviceTypeEnum.ZigBeeCoordinator:
				case DeviceTypeEnum.ZigBeeRouter:
				case DeviceTypeEnum.DNR800:
					return 0;
				case DeviceTypeEnum.DNL910: 
				case DeviceTypeEnum.DNL920:
				case DeviceTypeEnum.DNL910PA:
				case DeviceTypeEnum.DNL920PA:
				case DeviceTypeEnum.USB910: 
				case DeviceTypeEnum.USB920:
					return 6;
				case DeviceTypeEnum.DNL810:
					return 2;
				case DeviceTypeEnum.DNL809:
				case DeviceTypeEnum.DNL808:
				case DeviceTypeEnum.DNL807:
				case DeviceTypeEnum.DNL806:
				case DeviceTypeEnum.DNL805:
				case DeviceTypeEnum.DNL804:
				case DeviceTypeEnum.DNL803:
				case DeviceTypeEnum.DNL802:
				case DeviceTypeEnum.DNL801:
					return 3;
				default:
					return 6;
			}
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override TimeSpan CalculateRecordingTime()
		{
			// Passes NumberOfSamplesBetweenTransmissions as the samples per transmission, and
			// TimeBetweenSamples truncated to whole seconds.
			return CalculateRecordingTime(GetNumberOfActiveSensors(), NumberOfSamplesBetweenTransmissions, (int)TimeBetweenSamples);
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override bool LoadCalibration(CalibrationParameterList CalibrationParametersArray)
		{
			// Hands the list to the coordinator; MyCoordinator must be set.
			return MyCoordinator.CalibrateLogger(this, CalibrationParametersArray);
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		internal override bool ShowFirmwareVersionInReport()
		{
			return LeftNetwork == false;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		internal override bool ShowBatteryLevelInReport()
		{
			return false;
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override bool IsDataLogger
		{
			get
			{
				// Logger repeaters count as data loggers because their types are not in
				// IsRepeaterOrCoordinator's list.
				return IsRepeaterOrCoordinator() == false;
			}
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		internal override bool ShowLeftNetworkInReport()
		{
			return LeftNetwork;
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override bool BatteryAlarmCapable()
		{
			return (DeviceType != DeviceTypeEnum.ZigBeeCoordinator && DeviceType != DeviceTypeEnum.USB910 && DeviceType != DeviceTypeEnum.USB920);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		internal override bool ConnectivityAlarmCapable()
		{
			// Every type except USB910/920, receivers included, can raise connectivity alarms.
			return (DeviceType != DeviceTypeEnum.USB910 && DeviceType != DeviceTypeEnum.USB920);
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		internal override APIResult CancelDownload(bool Check)
		{
			// With Check, firmware below 1.25 is refused and the user is asked to confirm in a
			// modal dialog; both refusals return NotSupported. Without Check, the request goes
			// straight to the coordinator.
			if(Check == true)
			{
				// for all firmwares with versions below 1.25, they cannot cancel download
				if(this.FirmwareVersion < 1.25)
				{
					return APIResult.NotSupported;
				}

				if(MessageBox.Show(SettingsFile.BaseSettings.GetString("StringAreYouSureCancelDownload"), SettingsFile.BaseSettings.ProductName, MessageBoxButtons.YesNo) == DialogResult.No)
				{
					return APIResult.NotSupported;
				}
			}

			return AuxCancelDownload();
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override APIResult AuxCancelDownload()
		{
			return MyCoordinator.CancelDownload(this);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		internal override bool SaveCalibrationInformationAsFactoryDefault()
		{
			// Allowed only in production mode; otherwise returns false without contacting the
			// coordinator.
			if(SettingsFile.BaseSettings.ProductionMode == false)
				return false;

			return MyCoordinator.SaveCalibrationInformationAsFactoryDefault(this);
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void AppendLogger(ref GenericLogger LoggerInfo, DateTime StartTime, DateTime EndTime, bool TransferSensorListAsIs)
		{
			// A null input is ignored, and a non-DataNetDevice throws. The network fields are
			// copied before the base merge, so this logger takes the other's type (which also
			// resets DigitalInternalTemperatureExists), address, transmission grouping and router
			// mode.
			if(LoggerInfo == null)
				return;

			// get parts of the data present in the iNET object we didn't know about , and update our iNET object
			if((LoggerInfo is DataNetDevice) == false)
				throw new Exception("casting error");

			DataNetDevice DataNetLoggerInfo = (DataNetDevice)LoggerInfo;
			DeviceType = DataNetLoggerInfo.DeviceType;
			Address = DataNetLoggerInfo.Address;
			NumberOfSamplesBetweenTransmissions = DataNetLoggerInfo.NumberOfSamplesBetweenTransmissions;
			LoggerRouterMode = DataNetLoggerInfo.LoggerRouterMode;
			base.AppendLogger(ref LoggerInfo, StartTime, EndTime, TransferSensorListAsIs);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		internal override bool Save(DateTime FileDate, string ErrorString, bool DataFile)
		{
			return base.Save<DataNetDevice>(FileDate, ErrorString, DataFile);
		}


		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override GenericLogger LoadDataFromTo(DateTime StartDateTime, DateTime EndDateTime)
		{
			// The loaded copy gets this instance's receiver reference; when the reference is
			// non-null, the setter also copies its serial into the copy.
			DataNetDevice TempDevice = base.LoadDataFromTo<DataNetDevice> (StartDateTime, EndDateTime);
			if(TempDevice != null)
			{
				TempDevice.CurrentDataNetReceiverDevice = this.CurrentDataNetReceiverDevice;
			} 
			return TempDevice;
		}

		public override string DeviceTypeName
		{
			get
			{
				return GetDeviceTypeName();
			}
		}


		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void OpenCalibrationDialog()
		{
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		internal override List<string> CreateDeviceInfoExcelReportStrings(DateTime StartDateTime, string ListSeparator)
		{
			// For devices other than USB910/920, prepends two columns to the first two rows:
			// headers in row 0 and values in row 1. This happens only when the base returned at
			// least two rows. An empty name or ID shows the no-data text.
			List<string> DeviceToolTip = base.CreateDeviceInfoExcelReportStrings(StartDateTime, ListSeparator);
			// append network name and network id for all but daq link USB families
			if(IsDaqLink == false)
			{
				if(DeviceToolTip != null)
				{
					if(DeviceToolTip.Count > 1)
					{
						string NetworkNameS = NetworkNameString;
						if(NetworkNameS == String.Empty)
							NetworkNameS = SettingsFile.BaseSettings.GetString("StringNoDataAvailableString");

						string NetworkIDS = NetworkIDString;

						if(NetworkIDS == String.Empty)
							NetworkIDS = SettingsFile.BaseSettings.GetString("StringNoDataAvailableString");

						DeviceToolTip[0] = SettingsFile.BaseSettings.GetString("StringDataDaqNetworkName") + ListSeparator + SettingsFile.BaseSettings.GetString("StringDataDaqNetwork") + ListSeparator + DeviceToolTip[0];
						DeviceToolTip[1] = NetworkNameS + ListSeparator + NetworkIDS + ListSeparator + DeviceToolTip[1];
					}
				}
			}
			return DeviceToolTip;
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		internal override List<string> CreateDeviceInfoPDFReportStrings(DateTime StartDateTime, string ListSeparator)
		{
			// Inserts the ID line and then the name line at index 0, so the name ends up first. A
			// null base list is replaced by a new list holding just these two lines.
			List<string> DeviceToolTip = base.CreateDeviceInfoPDFReportStrings(StartDateTime, ListSeparator);

			// append network name and network id for all but daq link USB families
			if(IsDaqLink == false)
			{
				if(DeviceToolTip == null)
					DeviceToolTip = new List<string>();
				DeviceToolTip.Insert(0, NetworkIDFullString + "\r\n");
				DeviceToolTip.Insert(0, NetworkNameFullString + "\r\n");
			}
			return DeviceToolTip;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		internal override string GetLogInfoStampStr()
		{
			// Seven parts joined with no separators: label, comment, label, decimal serial, label,
			// NetworkID in hex (4660 gives "1234"), label. UploadFirmware uses it in its debug log
			// lines.
			string[] str = new string[7];

			str[0] = Resources.StringDeviceStatusInformationDevice;

			//comment
			str[1] = Comment;
			str[2] = Resources.StringDeviceStatusInformationSerialNumber;
			//serial number
			str[3] = SerialNumber.ToString();
			str[4] = Resources.StringDeviceStatusInformationNetworkID;
			str[5] = NetworkID.ToString("X");
			str[6] = Resources.StringDeviceStatusInformationDevice;

			return string.Concat(str);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		internal override string CreateMessageHeader(DateTime MessageTime, bool ShowAlarmString)
		{
			// Product name and device label, then an optional alarm label. After that come the
			// comment, the serial and the message time in the configured format, one per line.
			string s = SettingsFile.BaseSettings.ProductName + Resources.StringDeviceStatusInformationDevice;

			if(ShowAlarmString)
				s += SettingsFile.BaseSettings.GetString("StringDataDaqAlarm");

			s += Environment.NewLine;

			s = s + SettingsFile.BaseSettings.GetString("StringStatusCommentTextFileFieldName") + Resources.StringOptionsDocumentProperties + Comment + Environment.NewLine;
			s = s + SettingsFile.BaseSettings.GetString("StringRemoveLocalSerialNumber") + Resources.StringOptionsDocumentProperties + SerialNumber.ToString() + Environment.NewLine;
			s = s + MessageTime.ToString(SettingsFile.BaseSettings.DateTimeFormat) + Environment.NewLine;
			return s;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		internal override string GetFullVersionString()
		{
			// In production mode, non-USB devices also show the stack version and build; otherwise
			// only the firmware version line is shown.
			if(SettingsFile.BaseSettings.ProductionMode)
			{
				if(this.DeviceType == DeviceTypeEnum.USB910 || this.DeviceType == DeviceTypeEnum.USB920)
				{
					return SettingsFile.BaseSettings.GetString("StringDataDaqFW") + SettingsFile.BaseSettings.SPACE + this.GetVersionString() + Environment.NewLine;
				}
				return SettingsFile.BaseSettings.GetString("StringDataDaqFW") + SettingsFile.BaseSettings.SPACE + this.GetVersionString() + SettingsFile.BaseSettings.GetString("StringFirmwareP5") + this.StackVersion.ToString() + "." + this.StackVersionBuild.ToString() + ")" + Environment.NewLine;
			}

			return SettingsFile.BaseSettings.GetString("StringDataDaqFW") + SettingsFile.BaseSettings.SPACE + this.GetVersionString() + Environment.NewLine;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		internal override string GetBatteryString()
		{
			// The order of checks matters. DNR800 is reported as mains-powered first. Next, a
			// level above 200 means not available and exactly 200 means mains. Mini devices then
			// show only full (above 10) or replace, and all others show the number with its unit.
			// So 201 gives "not available" here, while GetBatteryStringForReport treats 200 and
			// above as mains.
			if(DeviceType == DeviceTypeEnum.DNR800)
			{
				return SettingsFile.BaseSettings.GetString("StringDataDaqBatteryLevelACUnit") + Environment.NewLine;
			}

			if(BatteryLevel > 200)
			{
				return SettingsFile.BaseSettings.GetString("StringDataDaqBatteryLevelNotAvailable") + Environment.NewLine;
			}

			if(BatteryLevel == 200)
			{
				return SettingsFile.BaseSettings.GetString("StringDataDaqBatteryLevelACUnit") + Environment.NewLine;
			}

			if(this.IsMiniDataNet == true)
			{
				if(BatteryLevel > 10)
				{
					return SettingsFile.BaseSettings.GetString("StringDataDaqBatteryLevel") + Resources.StringOptionsDocumentProperties + SettingsFile.BaseSettings.GetString("StringDataDaqBatteryLevelFull") + Environment.NewLine;
				}

				return SettingsFile.BaseSettings.GetString("StringDataDaqBatteryLevel") + Resources.StringOptionsDocumentProperties + SettingsFile.BaseSettings.GetString("StringDataDaqBatteryLevelReplace") + Environment.NewLine;
			}

			return SettingsFile.BaseSettings.GetString("StringDataDaqBatteryLevel") + Resources.StringOptionsDocumentProperties + BatteryLevel.ToString() + Resources.StringDataDaqBatteryLevelUnit;
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		internal override string GetBatteryStringForReport()
		{
			// Before any status has been received, the no-data text is returned ahead of all the
			// battery checks.
			if(ReceivedStatus == false)
			{
				return SettingsFile.BaseSettings.GetString("StringNoDataAvailableString");
			}

			if(DeviceType == DeviceTypeEnum.DNR800)
			{
				return SettingsFile.BaseSettings.GetString("StringDataDaqBatteryLevelACUnit");
			}

			if(BatteryLevel >= 200)
			{
				return SettingsFile.BaseSettings.GetString("StringDataDaqBatteryLevelACUnit");
			}

			if(this.IsMiniDataNet == true)
			{
				if(BatteryLevel > 10)
				{
					return SettingsFile.BaseSettings.GetString("StringDataDaqBatteryLevelFull");
				}

				return SettingsFile.BaseSettings.GetString("StringDataDaqBatteryLevelReplace");
			}

			return BatteryLevel.ToString() + Resources.StringDataDaqBatteryLevelUnit;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		internal override string GetDeviceTypeName()
		{
			string TypeName;
			// For a ZigBeeCoordinator type, the IsSubstituteReceiver flag picks the main or the
			// substitute receiver name. DNL910 and DNL920 append a repeater suffix in router mode;
			// the PA types do not. USB910 with GSM uses its own resource string. Unlisted types,
			// including SubstituteReceiver, get the generic logger name.
			if(DeviceType == DeviceTypeEnum.ZigBeeCoordinator)
			{
				if(IsSubstituteReceiver == true)
				{
					TypeName = SettingsFile.BaseSettings.GetString("StringDataDaqSubReceiver");
				}
				else
				{
					TypeName = SettingsFile.BaseSettings.GetString("StringDataDaqMainReceiver");
				}
			}
			else if(DeviceType == DeviceTypeEnum.ZigBeeRouter)
			{
				TypeName = SettingsFile.BaseSettings.GetString("StringDataDaqRepeater");
			}
			else if(DeviceType == DeviceTypeEnum.DNR800)
			{
				TypeName = SettingsFile.BaseSettings.GetString("StringDataDaqMiniRepeater");
			}
			else if(DeviceType == DeviceTypeEnum.DNL910)
			{
				TypeName = SettingsFile.BaseSettings.GetString("StringDataDaq910");
				if(LoggerRouterMode == true)
					TypeName += "," + SettingsFile.BaseSettings.GetString("StringDataDaqRepeaterRep");
			}
			else if(DeviceType == DeviceTypeEnum.DNL920)
			{
				TypeName = SettingsFile.BaseSettings.GetString("StringDataDaq920");
				if(LoggerRouterMode == true)
					TypeName += "," + SettingsFile.BaseSettings.GetString("StringDataDaqRepeaterRep");
			}
			else if(DeviceType == DeviceTypeEnum.DNL910PA)
			{
				TypeName = SettingsFile.BaseSettings.GetString("StringDataDaq910PA");
			}
			else if(DeviceType == DeviceTypeEnum.DNL920PA)
			{
				TypeName = SettingsFile.BaseSettings.GetString("StringDataDaq920PA");
			}
			else if(DeviceType == DeviceTypeEnum.USB910)
			{
				if(GSMSupported)
				{
					TypeName = Resources.StringDataUSB910Contacts;
				}
				else
				{
					TypeName = SettingsFile.BaseSettings.GetString("StringDataDaqUSB910");
				}

			}
			else if(DeviceType == DeviceTypeEnum.USB920)
			{
				TypeName = SettingsFile.BaseSettings.GetString("StringDataDaqUSB920");
			}
			else if(DeviceType == DeviceTypeEnum.DNL810)
			{
				TypeName = SettingsFile.BaseSettings.GetString("StringDataDaq810");
			}
			else if(DeviceType == DeviceTypeEnum.DNL808)
			{
				TypeName = SettingsFile.BaseSettings.GetString("StringDataDaq808");
			}
			else if(DeviceType == DeviceTypeEnum.DNL804)
			{
				TypeName = SettingsFile.BaseSettings.GetString("StringDataDaq804");
			}
			else
			{
				TypeName = SettingsFile.BaseSettings.GetString("StringDataDaqLogger");
			}
			return TypeName;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		internal override string CreateDeviceInfoStringForSensorViewToolTip(SensorInformation SensorInfo)
		{
			// not by category
			string ResultString = string.Empty;


			// append network name and network id for all but daq link USB families
			if(this.ConnectedThroughUSB == false || DeviceType == DeviceTypeEnum.ZigBeeCoordinator)
			{
				ResultString += (this.NetworkNameFullString + Environment.NewLine);
				ResultString += (this.NetworkIDFullString + Environment.NewLine);
			}
			ResultString += base.CreateDeviceInfoStringForSensorViewToolTip(SensorInfo);
			return ResultString;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		internal override string CreateStringInfoWithData(bool ForCalibration)
		{
			// Builds the device tooltip. Production extras come first, then network lines, the
			// type name, and one of three sections: receiver, repeater or logger. A running logger
			// whose queue reports network data also gets its latest samples. ForCalibration drops
			// the retry and battery lines in production mode, and the battery, reception and
			// version lines for loggers.
			String ResultString = string.Empty;

			bool HasNetworkData = true;
			if(SettingsFile.BaseSettings.ProductionMode)
			{
				if(ExtraToolTipInfoString != string.Empty)
					ResultString += ExtraToolTipInfoString + Environment.NewLine;
			}

			// recount the number of retires, because we have changed the number of parents
			if(ForCalibration == false && SettingsFile.BaseSettings.ProductionMode == true)  // in calibration mode, we really don't need this
			{
				if(IsDaqLink == false)
				{
					if(this.DeviceType == DeviceTypeEnum.ZigBeeCoordinator)
					{
						// For the main coordinator, the retry count is recomputed on every call as
						// the sum over all other devices in the settings list, replacing its
						// stored NumberOfRetries.
						this.NumberOfRetries = 0;
						foreach(DataNetDevice Device in SettingsFile.DataNetAPISettings.DataNetDeviceInfoList)
						{
							if(Device.DeviceType != DeviceTypeEnum.ZigBeeCoordinator)
								this.NumberOfRetries += Device.NumberOfRetries;
						}
					}
					// not connected through USB , battery devices
					ResultString += Resources.StringDataDaqCommunicationRetries + this.NumberOfRetries.ToString() + Environment.NewLine;
					ResultString += Resources.StringDataDaqBatteryLevel + this.BatteryLevel.ToString() + Resources.StringDataDaqBatteryLevelUnit;
				}
			}

			if(SettingsFile.BaseSettings.ProductionMode)
			{
				if(this.GSMSupported == true && MyCoordinator != null && MyCoordinator.SerialPortM != null)
				{
					ResultString += MyCoordinator.SerialPortM.GetCommunicationStatusString();
				}
			}


			// append network name and network id for all but daq link USB families
			if(this.ConnectedThroughUSB == false || DeviceType == DeviceTypeEnum.ZigBeeCoordinator)
			{
				ResultString += (this.NetworkNameFullString + Environment.NewLine);
				ResultString += (this.NetworkIDFullString + Environment.NewLine);
				if(SettingsFile.BaseSettings.ProductionMode)
				{
					// Production mode also shows NetworkID in decimal, under the assembly-version
					// label.
					ResultString += (Resources.StringDataDaqAssemblyVersion + this.NetworkID.ToString("D") + Environment.NewLine);
				}
			}

			ResultString += this.GetDeviceTypeName() + Environment.NewLine;
			if(this.DeviceType == DeviceTypeEnum.ZigBeeCoordinator)
			{
				// receiver device type
				ResultString += this.GetSerialNumberFullString();
				if(this.Offline == true)
				{
					ResultString += SettingsFile.BaseSettings.GetString("StringDataDatTimeNoData") + Environment.NewLine;
				}
				else
				{
					ResultString += this.GetFullVersionString();
				}

				// The queue can set HasNetworkData to false, which later skips the sample section
				// for loggers.
				if(CommandQueue != null)
					ResultString += CommandQueue.GetQueueStatusString(ref HasNetworkData);

				if(MyCoordinator != null)
				{
					try
					{
						if(SettingsFile.BaseSettings.ProductionMode)
						{
							// Production-only size of the coordinator's command queue list; errors
							// while reading it are ignored.
							string s = "Command Queue Size:" + MyCoordinator.MyDeviceCommandQueueEntitiesList.DeviceCommandQueueList.Count.ToString();
							ResultString += s;
						}
					}
					catch
					{
					}
				}
			}

			else if(this.DeviceType == DeviceTypeEnum.ZigBeeRouter || this.DeviceType == DeviceTypeEnum.DNR800)
			{
				// repeater device type

				if(SettingsFile.BaseSettings.ProductionMode)
				{
					ResultString += this.GetChildListString();
				}

				ResultString += this.GetSerialNumberFullString();
				ResultString += this.Comment + Environment.NewLine;

				if(this.Offline == true)
				{
					ResultString += SettingsFile.BaseSettings.GetString("StringDataDatTimeNoData") + Environment.NewLine;
				}
				else
				{
					ResultString += this.GetBatteryString();
					ResultString += this.GetReceptionQualityString();

					ResultString += this.GetFullVersionString();
				}
				if(CommandQueue != null)
					ResultString += CommandQueue.GetQueueStatusString(ref HasNetworkData);
			}
			else
			{
				if(SettingsFile.BaseSettings.ProductionMode)
				{
					if(this.LoggerRouterMode == true)
					{
						// The child list appears for loggers only in production mode and only
						// while they are in router mode.
						ResultString += this.GetChildListString();
					}
				}

				// logger device type
				ResultString += this.GetSerialNumberFullString();

				ResultString += this.Comment + Environment.NewLine;

				if(this.Offline == true)
				{
					ResultString += SettingsFile.BaseSettings.GetString("StringDataDatTimeNoData") + Environment.NewLine;
					if(SettingsFile.BaseSettings.ProductionMode)
					{
						// Offline loggers stop here. Production mode adds the parent's NetworkID
						// in hex, or a no-parent line.
						if(ParentDataNetDeviceInfo == null)
						{
							ResultString += Resources.StringMiniBoxNoParent;
						}
						else
						{
							ResultString += Resources.StringMiniBoxParent + ParentDataNetDeviceInfo.NetworkID.ToString("X") + Environment.NewLine;
						}
					}

					return ResultString; // nothing more to do
				}


				if(!ForCalibration)
				{
					ResultString += this.GetBatteryString();
					ResultString += this.GetReceptionQualityString();

					ResultString += this.GetFullVersionString();
				}

				if(CommandQueue != null)
					ResultString += CommandQueue.GetQueueStatusString(ref HasNetworkData);

				// add sensor data, the last samples if we have em 
				// we take the oldest sensor sample time
				if(StatusRun == false || HasNetworkData == false)
					return ResultString;

				// Samples are listed only while the device is running and the queue reported
				// network data. The loops stop at the smaller of the type's sensor count and the
				// list size.
				int MaximumNumberOfSensors;

				DateTime MaximumRecentySampleTime = DateTime.MinValue;
				// get the maximum sample value
				MaximumNumberOfSensors = Math.Min(this.GetMaximumNumberOfSensors(), this.SensorInfoList.Count);

				// The first pass finds the newest last-sample time over all sensors. The second
				// pass lists only sensors whose last sample has exactly that time. For example,
				// with last samples at 10:00 and 09:59, only the first sensor is shown.
				for(int i = 0; i < MaximumNumberOfSensors; i++)
				{
					SensorInformation SensorInfo = this.SensorInfoList[i];
					if(SensorInfo != null && SensorInfo.SampleTimeArray != null)
					{
						if(SensorInfo.SampleTimeArray.Count > 0)
						{
							if(SensorInfo.SampleTimeArray[SensorInfo.SampleTimeArray.Count -1] > MaximumRecentySampleTime)
							{
								MaximumRecentySampleTime = SensorInfo.SampleTimeArray[SensorInfo.SampleTimeArray.Count -1];
							}
						}

					}
				}

				if(MaximumRecentySampleTime > DateTime.MinValue)
				{
					string Values = string.Empty;
					for(int i = 0; i < MaximumNumberOfSensors; i++)
					{
						SensorInformation SensorInfo = this.SensorInfoList[i];

						if(SensorInfo != null && SensorInfo.SampleTimeArray != null)
						{
							if(SensorInfo.SampleTimeArray.Count > 0)
							{
								if(SensorInfo.SampleTimeArray[SensorInfo.SampleTimeArray.Count - 1] == MaximumRecentySampleTime)
								{
									if((this.DeviceType == DeviceTypeEnum.DNL910 || this.DeviceType == DeviceTypeEnum.DNL920 ||
										this.DeviceType == DeviceTypeEnum.DNL910PA || this.DeviceType == DeviceTypeEnum.DNL920PA ||
										this.DeviceType == DeviceTypeEnum.USB910 || this.DeviceType == DeviceTypeEnum.USB920) && i >= 2)
									{
										// External inputs are numbered from 1: sensor index 2
										// shows as input 1, and index 5 as input 4.
										Values += SettingsFile.BaseSettings.GetString("StringDataDaqExtInput") + " " + (i - 1).ToString() + ":";
									}

									Values += SensorInfo.SensorName + " ";

									// Temperatures are converted to Fahrenheit when Celsius mode
									// is off. Dry contacts read closed below 0.5 and open at 0.5
									// or above.
									if(SensorInfo.IsTemperatureSensor() && SettingsFile.BaseSettings.CelsiusMode == false)
									{
										Values += TemperatureConverter.CelsiusToFahrenheit(SensorInfo.SampleValueArray[SensorInfo.SampleValueArray.Count - 1]).ToString(SensorInfo.FormatString) + SettingsFile.BaseSettings.GetString("StringDataDaqTemperatureFahrenheitSymbol");
									}
									else if(SensorInfo.SensorType == SensorTypeEnum.DryContact)
									{
										if(SensorInfo.SampleValueArray[SensorInfo.SampleValueArray.Count - 1] < 0.5)
										{
											Values+= SettingsFile.BaseSettings.GetString("StringDataDaqDryContactClosed");
										}
										else
										{
											Values+= SettingsFile.BaseSettings.GetString("StringDataDaqDryContactOpen");
										}
									}
									else
									{
										Values += SensorInfo.SampleValueArray[SensorInfo.SampleValueArray.Count - 1].ToString(SensorInfo.FormatString) + SensorInfo.SensorUnit;
									}

									Values += " " + SensorInfo.GetAlarmString(SensorInfo.SampleValueArray[SensorInfo.SampleValueArray.Count - 1]);
									Values += Environment.NewLine;
								}
							}

						}
					}
					// The time header and values are added only when at least one sensor matched
					// the newest time.
					if(Values != string.Empty)
					{
						ResultString += SettingsFile.BaseSettings.GetString("StringDataDaqLastSampleTime") + SettingsFile.BaseSettings.SPACE + MaximumRecentySampleTime.ToString(SettingsFile.BaseSettings.DateTimeFormat) + Environment.NewLine;
						ResultString += Values;
					}

					if(SettingsFile.BaseSettings.ProductionMode)
					{
						ResultString += "Sensors alarm state as last found/set:\r";

						// Production mode lists the alarm state of each active sensor among
						// indexes 0–5; this fixed range needs at least six entries in
						// SensorInfoList.
						for(int i = 0; i < 6; i++)
						{
							SensorInformation SensorInfo = this.SensorInfoList[i];
							if(SensorInfo.ActiveSensor)
							{
								ResultString += SensorInfo.SensorName + SettingsFile.BaseSettings.GetString(" alarm state : ") + SensorInfo.AlarmStatus.ToString() + "\r";
							}
						}
					}
				}
			}
			return ResultString;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		internal AntennaStatesEnum GetAntennaState(byte AntennaLevel)
		{
			// 0 means disconnected. 1–19, 20–39, 40–59, 60–79 and 80–100 map to levels 1–5, so 45
			// is level 3. 250 and 251 are connected and disconnected states whose icon depends on
			// GSMSupported. Any other value, 101–249 or above 251, returns NoChange.
			if(AntennaLevel == 0)
				return AntennaStatesEnum.Disconnect;
			else if(AntennaLevel < 20)
				return AntennaStatesEnum.Level1;
			else if(AntennaLevel < 40)
				return AntennaStatesEnum.Level2;
			else if(AntennaLevel < 60)
				return AntennaStatesEnum.Level3;
			else if(AntennaLevel < 80)
				return AntennaStatesEnum.Level4;
			else if(AntennaLevel <= 100)
				return AntennaStatesEnum.Level5;
			else if(AntennaLevel == 250)
				return GSMSupported ? AntennaStatesEnum.CoolTrakConnected : AntennaStatesEnum.USBLogger;
			else if(AntennaLevel == 251)
				return GSMSupported ? AntennaStatesEnum.CoolTrakDisconnected : AntennaStatesEnum.USBLoggerDisconnected;
			return AntennaStatesEnum.NoChange;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		internal void UpdateAntennaState(byte AntennaLevel, bool ForceUpdateImage)
		{
			// Does nothing when the device has no icon box.
			AntennaStatesEnum State = GetAntennaState(AntennaLevel);
			if(DeviceIconBox != null)
			{
				DeviceIconBox.UpdateAntennaState(State, ForceUpdateImage);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		internal override APIResult Reset(bool DoOnlyIfLogger)
		{
			// Hands the reset to the coordinator's ResetDevice; MyCoordinator must be set.
			if(IsRepeaterOrCoordinator() == true)
			{
				if(IsLoggerRepeater() == true)
				{
					// the log repeater is treated as a logger
					if(DoOnlyIfLogger == true)
						return APIResult.NotSupported;
					// else go on and stop the logger if running
				}
			}

			return MyCoordinator.ResetDevice(this);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		internal override APIResult TurnOff(bool DoOnlyIfLogger)
		{
			// Repeaters and logger repeaters are refused only when DoOnlyIfLogger is true;
			// otherwise any type is passed on to the coordinator's TurnOffDevice.
			if(IsRepeater || IsLoggerRepeater()) //cannot turn off a repeater since it's needed all the way
			{
				if(DoOnlyIfLogger == true)
					return APIResult.NotSupported;
				// else  turn off anyway !!!
			}
			return MyCoordinator.TurnOffDevice(this);
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override bool UploadFirmware(bool SilentMode)
		{
			// Stage records how far the method got, and the catch shows it only when debug
			// messages are on. Any exception, including a missing DeviceFirmwareList entry for the
			// device name, makes the method return false.
			int Stage = 0;

			try
			{
				Stage = 1;
				FirmwareWrapperFile Firmware = SettingsFile.BaseSettings.FirmwareWrapper;
				Stage = 2;
				if(Firmware != null)
				{
					Stage = 3;
					string DeviceName = this.FirmwareDeviceName;
					Stage = 4;
					// Outside production mode, a firmware file older than the device's firmware
					// asks for a downgrade confirmation, even when SilentMode is set; any answer
					// but Yes cancels the update and returns false.
					if((Firmware.DeviceFirmwareList[DeviceName].FirmwareVersion < this.FirmwareVersion) && (SettingsFile.BaseSettings.ProductionMode == false))
					{
						Stage = 5;
						if(MessageBox.Show(SettingsFile.BaseSettings.GetString("StringDataDaqUpdateDeviceLower") + Environment.NewLine + Firmware.DeviceFirmwareList[DeviceName].FirmwareVersion.ToString(), SettingsFile.BaseSettings.ProductName, MessageBoxButtons.YesNo) != DialogResult.Yes)
						{
							Stage = 6;
							UpdateDevice = DeviceUpdateEnum.NoUpdate;
							Stage = 7;
							return false;
						}
						Stage = 8;
					}

					Stage = 9;
					if(!SilentMode)
					{
						// Interactive calls also confirm an upgrade or reinstall of the same
						// version; SilentMode skips only this dialog.
						if((Firmware.DeviceFirmwareList[DeviceName].FirmwareVersion >= this.FirmwareVersion) && (SettingsFile.BaseSettings.ProductionMode == false))
						{
							Stage = 10;
							if(MessageBox.Show(SettingsFile.BaseSettings.GetString("StringDataDaqUpdateDeviceHigher") + Environment.NewLine + Firmware.DeviceFirmwareList[DeviceName].FirmwareVersion.ToString("0.00") + Environment.NewLine , SettingsFile.BaseSettings.ProductName, MessageBoxButtons.YesNo) == DialogResult.No)
							{
								Stage = 11;
								UpdateDevice = DeviceUpdateEnum.NoUpdate;
								Stage = 12;
								return false;
							}
							Stage = 13;
						}
					}

					Stage = 14;
					// first store the target version so we know the target version after this step
					TargetVersion = Firmware.DeviceFirmwareList[DeviceName].FirmwareVersion;
					Stage = 15;
					if(SettingsFile.BaseSettings.PrintDEBUGMessages)
					{
						WriteToLog("Updating Firmware Version" + this.TargetVersion.ToString() + "\r");
					}

					Stage = 16;
					// queue the command only so we can actually perform the update behind the scenes per networking needs
					this.UpdateDevice = DeviceUpdateEnum.UpdateRequested;
					Stage = 17;
					// for repeaters and logger repeaters, we need to run the device 
					if(IsRepeaterOrCoordinator() == true)
					{
						// A running device of a receiver or repeater type is stopped, asked for
						// its status and flagged to run again once it is found. The method returns
						// true inside this block without calling the coordinator's UpdateFirmware;
						// only UpdateDevice has been set.
						if(StatusRun)
						{
							Stage = 18;
							MyCoordinator.StopLogger(this, false);
							Stage = 19;
							MyCoordinator.RequestStatus(this);
							Stage = 20;
							//restore the device..
							if(SettingsFile.BaseSettings.PrintDEBUGMessages)
							{
								WriteToLog("Added Device" + this.GetLogInfoStampStr() + " for restore run" + "\r");
							}
							Stage = 21;
							RunDeviceAfterDeviceIsFound = true;
							Stage = 22;
							if(CommandQueue != null)
							{
								Stage = 23;
								CommandParameters CurrentCommand = CommandQueue.GetCurrentCommand();
								Stage = 24;
								// If the queue's current command is a download of unsent data, the
								// device is set to Idle and the method returns at once.
								if(CurrentCommand != null && CurrentCommand.CommandOpCode == OpCodeEnum.DownloadUnsentData)
								{
									Stage = 25;
									if(SettingsFile.BaseSettings.PrintDEBUGMessages)
									{
										WriteToLog("Added Device" + this.GetLogInfoStampStr() + " for restore download unsent data" + "\r");
									}
									Stage = 26;
									this.DeviceState = DeviceStateEnum.Idle;
									Stage = 27;
									return true;
								}
								Stage = 28;
							}
							Stage = 29;
							// Otherwise the state is forced to Idle unless the device is in
							// Discover.
							if(DeviceState != DeviceStateEnum.Discover)
							{
								Stage = 30;
								if(SettingsFile.BaseSettings.PrintDEBUGMessages)
								{
									WriteToLog("Added Device" + this.GetLogInfoStampStr() + " for restore run forced" + "\r");
								}
								Stage = 31;
								this.DeviceState = DeviceStateEnum.Idle;
								Stage = 32;
							}
							return true;
						}
					}


					Stage = 33;
					// now we're making sure that the USB device will update the firmware itself
					bool Updated = MyCoordinator.UpdateFirmware(this);
					Stage = 34;
					return true;
				}
				else // no firmware file
				{
					Stage = 35;
					if(!SilentMode)
					{
						MessageBox.Show(SettingsFile.BaseSettings.GetString("StringDataDaqNoDeviceFirmwareFile"), SettingsFile.BaseSettings.ProductName);
					}
					Stage = 36;
					return false; //we don't search for coordinators to ask firmware update - winform wants that
				}
			}
			catch(Exception ex)
			{
				if(SettingsFile.BaseSettings.PrintDEBUGMessages)
				{
					MessageBox.Show("Stage " + Stage.ToString() + "Error " + ex.Message + "\r");
				}
				return false;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		internal override APIResult RequestLeave()
		{
			// Asks for confirmation in a modal dialog; No returns NotSupported without contacting
			// the coordinator.
			if(MessageBox.Show(SettingsFile.BaseSettings.GetString("StringHandsetRequestLeave"), SettingsFile.BaseSettings.ProductName, MessageBoxButtons.YesNo) == DialogResult.Yes)
			{
				return MyCoordinator.LeaveNetwork(this);
			}
			else
			{
				return APIResult.NotSupported;
			}
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		internal override void HandleSoftwareCrash()
		{
			// Loggers (any type other than coordinator, router or DNR800) are flagged to download
			// all their data when next discovered; GetObjectData persists this flag.
			if((DeviceType != DeviceTypeEnum.ZigBeeCoordinator) && (DeviceType != DeviceTypeEnum.ZigBeeRouter) && (DeviceType != DeviceTypeEnum.DNR800))
			{
				DownloadAllDataUponDiscovery = true;
			}
		}


		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void DeviceIconDoubleClick()
		{
			// Double-clicking raises the device menu event with DownloadAll, only for loggers and
			// only when a handler is attached.
			if(DataNetBase.Devices.DeviceManagerClient.DeviceMenuEvent != null)
			{
				if((this.DeviceType != DeviceTypeEnum.ZigBeeCoordinator) && (this.DeviceType != DeviceTypeEnum.ZigBeeRouter) && (this.DeviceType != DeviceTypeEnum.DNR800))
				{
					DataNetBase.Devices.DeviceManagerClient.DeviceMenuEvent(this, new DataNetBase.Devices.DeviceMenuEventArgs(this, MenuCommandEnum.DownloadAll));
				}
			}
		}

		/// <summary>
		/// A ZigBee coordinator allows setup at any time; other devices allow it only after a
		/// status has been received.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		internal override bool IsSetupEnabled()
		{
			// ZigBee devices capable of setup all the time
			if(DeviceType == DeviceTypeEnum.ZigBeeCoordinator)
			{
				return true;
			}

			if(ReceivedStatus == false)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// GSM devices, receivers, offline devices and devices that left the network are never
		/// selectable; all others follow the base rules.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override bool IsSelectable()
		{
			// coordinator can't be selected or (Substitute receiver) or for that matter received only.
			if(GSMSupported == true || IsCoordinatorOrSubstituteReceiver() || Offline == true || LeftNetwork)
				return false;

			return base.IsSelectable();
		}

		/// <summary>
		/// The main coordinator can always notify. Other devices cannot while unknown or after
		/// leaving the network.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		internal override bool IsAlarmNotificationEnabled()
		{
			// checks if this device can give notifications , or create email files
			if(DeviceType != DeviceTypeEnum.ZigBeeCoordinator && (UnknownDevice == true || LeftNetwork == true))
			{
				return false;
			}

			return true;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		internal override string GetAlarmNotificationTreeNodeName()
		{
			// The node name is a label or the comment, then the decimal serial and a trailing "@";
			// for example, comment "Fridge" with serial 123 gives "Fridge - 123@".
			if(DeviceType == DeviceTypeEnum.ZigBeeCoordinator)
			{
				// for coordinator use
				return SettingsFile.BaseSettings.GetString("StringDataDaqMainReceiver") + " - " + SerialNumber.ToString() + "@";
			}

			// use the device
			return Comment + " - " + SerialNumber.ToString() + "@";
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		internal override bool CanDeviceSaveData()
		{
			// careful!!! neither coordinator nor repeaters are able to save data!!!!
			// saving them we'll cause conflicts in data logic (empty files etc.)
			if(DeviceType == DeviceTypeEnum.ZigBeeCoordinator || DeviceType == DeviceTypeEnum.ZigBeeRouter || DeviceType == DeviceTypeEnum.DNR800)
			{
				return false;
			}

			return true;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		internal override void SetFirmwareAutoUpdateMode(bool EnableAutoUpdate)
		{
			// Enabling sets TargetVersion to the firmware file's version only when it is newer
			// than the device's, and marks the update as automatic. Disabling cancels a pending
			// automatic update by lowering TargetVersion to 1.00 and leaves manual updates alone.
			// Errors, such as no entry for the device name, are logged.
			try
			{
				if(EnableAutoUpdate)
				{
					string DeviceName = this.FirmwareDeviceName;
					if(SettingsFile.BaseSettings.FirmwareWrapper.DeviceFirmwareList[DeviceName].FirmwareVersion > FirmwareVersion)
					{
						Debug.Assert(false);
						TargetVersion = SettingsFile.BaseSettings.FirmwareWrapper.DeviceFirmwareList[DeviceName].FirmwareVersion;
						ManualFirmwareUpdate = false;
					}
				}
				else
				{
					if(TargetVersion > FirmwareVersion) //the device needs an update
					{
						if(ManualFirmwareUpdate == false)
							TargetVersion = 1.00F; //the device will not update...
					}
				}
			}
			catch(Exception e12)
			{
				WriteToLog("SetFirmwareAutoUpdateMode ERROR" + e12.Message);
			}
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void UpdateImage()
		{
			// Runs under the shared GenericDevice.LoggerStatesResourceLock while reading the image
			// resources. Each icon-box state selects one image. NoChange gives null for the
			// battery or antenna, and an online receiver passes null for both. The three images go
			// to UpdateStateImage. Any exception, including one from a null icon box, is
			// swallowed.
			lock(GenericDevice.LoggerStatesResourceLock)
			{
				try
				{
					Image NewBackgroundImage;
					Image NewBatteryImage = null;
					Image NewAntennaImage = null;
					bool BackgroundOnly = false;
					// update the background: one of LoggerBackground, RepeaterIcon, Receiver (Coordniator) and ReceiverIcon
					// grayed out variations of repeater/receiver exist for offline cases
					switch(DeviceIconBox.BackgroundState)
					{
						case BackgroundStatesEnum.LoggerBackground:
							// The logger, force-stop and grayed-out backgrounds also reset the
							// icon box's queue progress to 0.
							DeviceIconBox.QueueProgress = 0;
							NewBackgroundImage = LoggerStatesResource.LoggerBackground;
							break;

						case BackgroundStatesEnum.NewLoggerBackground:
							NewBackgroundImage = LoggerStatesResource.NewLoggerBackground;
							break;

						case BackgroundStatesEnum.ForceStopLoggerBackground:
							DeviceIconBox.QueueProgress = 0;
							NewBackgroundImage = LoggerStatesResource.LoggerBackground;
							break;

						case BackgroundStatesEnum.RepeaterIconGrayedOut:
							DeviceIconBox.QueueProgress = 0;
							NewBackgroundImage = LoggerStatesResource.RepeaterIconGrayedOut;
							break;

						case BackgroundStatesEnum.ReceiverIconGrayedOut:
							DeviceIconBox.QueueProgress = 0;
							NewBackgroundImage = LoggerStatesResource.ReceiverIconGrayedOut;
							break;

						case BackgroundStatesEnum.ReceiverIconOnline:
							// an online receiver shows neither battery nor antenna
							NewBackgroundImage = LoggerStatesResource.ReceiverIconOnline;
							BackgroundOnly = true;
							break;

						case BackgroundStatesEnum.RepeaterIconOnline:
							NewBackgroundImage = LoggerStatesResource.RepeaterIconOnline;
							break;

						case BackgroundStatesEnum.LoggerStopped:
							NewBackgroundImage = LoggerStatesResource.LoggerBackground;
							break;

						case BackgroundStatesEnum.LoggerRunningAlarm:
							NewBackgroundImage = LoggerStatesResource.LoggerGreenBackground;
							break;

						case BackgroundStatesEnum.LoggerRunningNoAlarm:
							NewBackgroundImage = LoggerStatesResource.LoggerRedBackground;
							break;

						case BackgroundStatesEnum.LoggerJustFoundPA:
							NewBackgroundImage = LoggerStatesResource.LoggerPABackground;
							break;

						case BackgroundStatesEnum.NewLoggerJustFoundPA:
							NewBackgroundImage = LoggerStatesResource.LoggerPABackground;
							break;

						case BackgroundStatesEnum.LoggerRunningNoAlarmPA:
							NewBackgroundImage = LoggerStatesResource.LoggerPARedBackground;
							break;

						case BackgroundStatesEnum.LoggerRunningAlarmPA:
							NewBackgroundImage = LoggerStatesResource.LoggerPAGreenBackground;
							break;

						case BackgroundStatesEnum.NewLoggerRunningAlarmPA:
							NewBackgroundImage = LoggerStatesResource.NewLoggerPABackground;
							break;

						case BackgroundStatesEnum.NoChange:
							NewBackgroundImage = LoggerStatesResource.LoggerBackground;
							break;

						default:
							Debug.Assert(false);
							NewBackgroundImage = LoggerStatesResource.LoggerBackground;
							break;
					}

					if(BackgroundOnly == false)
					{
						switch(DeviceIconBox.BatteryState)
						{
							case BatteryStatesEnum.Empty:
								NewBatteryImage = LoggerStatesResource.BatteryLevelEmpty;
								break;

							case BatteryStatesEnum.Level1:
								// for mini devices we use the same battery level symbol titled "level1"  full battery symbol  - "level4"
								NewBatteryImage = (this.IsMiniDataNet && this.IsRepeater == false) ? LoggerStatesResource.BatteryLevel4 : LoggerStatesResource.BatteryLevel1;
								break;

							case BatteryStatesEnum.Level2:
								// for mini devices we use the same battery level symbol titled "level2"  full battery symbol  - "level4"
								NewBatteryImage = (this.IsMiniDataNet  && this.IsRepeater == false) ? LoggerStatesResource.BatteryLevel4 : LoggerStatesResource.BatteryLevel2;
								break;

							case BatteryStatesEnum.Level3:
								// for mini devices we use the same battery level symbol titled "level3"  full battery symbol  - "level4"
								NewBatteryImage = (this.IsMiniDataNet && this.IsRepeater == false) ? LoggerStatesResource.BatteryLevel4 : LoggerStatesResource.BatteryLevel3;
								break;

							case BatteryStatesEnum.Level4:
								NewBatteryImage = LoggerStatesResource.BatteryLevel4;
								break;

							case BatteryStatesEnum.AC:
								NewBatteryImage = LoggerStatesResource.BatteryLevelAC;
								break;

							case BatteryStatesEnum.NoChange:
								NewBatteryImage = null;
								break;

							default:
								NewBatteryImage = LoggerStatesResource.BatteryLevel1;
								break;
						}

						switch(DeviceIconBox.AntennaState)
						{
							case AntennaStatesEnum.Disconnect:
								NewAntennaImage = LoggerStatesResource.AntennaLevelDisconnect;
								break;

							case AntennaStatesEnum.Level1:
								NewAntennaImage = LoggerStatesResource.AntennaLevel1;
								break;

							case AntennaStatesEnum.Level2:
								NewAntennaImage = LoggerStatesResource.AntennaLevel2;
								break;

							case AntennaStatesEnum.Level3:
								NewAntennaImage = LoggerStatesResource.AntennaLevel3;
								break;

							case AntennaStatesEnum.Level4:
								NewAntennaImage = LoggerStatesResource.AntennaLevel4;
								break;

							case AntennaStatesEnum.Level5:
								NewAntennaImage = LoggerStatesResource.AntennaLevel5;
								break;

							case AntennaStatesEnum.USBLogger:
								NewAntennaImage = LoggerStatesResource.USBLogger;
								break;

							case AntennaStatesEnum.USBLoggerDisconnected:
								NewAntennaImage = LoggerStatesResource.USBLoggerDisconnected;
								break;

							case AntennaStatesEnum.CoolTrakConnected:
								NewAntennaImage = LoggerStatesResource.CoolTrakConnected;
								break;

							case AntennaStatesEnum.CoolTrakDisconnected:
								NewAntennaImage = LoggerStatesResource.CoolTrakDisconnected;
								break;

							case AntennaStatesEnum.NoChange:
								NewAntennaImage = null;
								break;

							default:
								NewAntennaImage = LoggerStatesResource.AntennaLevelDisconnect;
								break;
						}
					}

					bool ImageChanged = this.DeviceIconBox.UpdateStateImage(NewBackgroundImage, NewBatteryImage, NewAntennaImage);
				}
				catch(Exception)
				{
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		internal override bool IsDeviceIconBoxLoadable
		{
			get
			{
				// Loadable unless the device has left the network; the setter ignores values.
				return !LeftNetwork;
			}
			set
			{
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public override APIResult Remove()
		{
			// Marks the device as having left the network through the LeftNetwork setter, which
			// hides its icon; nothing is sent to the device.
			LeftNetwork = true;
			return APIResult.Success;
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void OpenSetupDialog()
		{
			try
			{
				// setup dialog mode
				SetupForm Form = new SetupForm(this, null);
				// Shows the setup form modally and applies it only on OK. In CFR mode a reason
				// must be given: cancelling that prompt drops the whole change, and otherwise the
				// action is recorded before anything is applied. Errors go to the coordinator's
				// log and, in debug mode, to a message box.
				Form.ShowDialog(); // check result and apply

				DialogResult r = Form.DialogResult;

				if(r == DialogResult.OK)
				{
					bool IsCFRMode = SettingsFile.BaseSettings.CFRMode;
					if(IsCFRMode) // if CFR mode is activated
					{
						CFR.ReasonForm frm = new CFR.ReasonForm();

						DialogResult result = frm.ShowDialog();
						if(result == DialogResult.Cancel)
						{
							//the user clicked cancel
							return;
						}
						else
						{
							DataNetBase.Settings.SettingsFile.CFRDB.AddActionToDataBase(CFR.DataBaseActions.SetupDevice, frm.GetReason(), this.SerialNumber, "", this.DeviceNameInformationStringForDB);
						}
					}

					// A main receiver only stores the network name from the first command entry,
					// plus the serial in production mode. All other devices take the full setup
					// path below.
					if((this is DataNetReceiverDevice) && (DeviceType == DeviceTypeEnum.ZigBeeCoordinator))
					{
						// save the name in the device info as well as to the coordinator
						if(SettingsFile.BaseSettings.ProductionMode)
						{					
							(this as DataNetReceiverDevice).SetReceiverNetworkNameSerialNumber(Form.CommandList[0].Comment, Form.CommandList[0].SerialNumber);
						}
						else
						{
							((DataNetReceiverDevice)this).SetReceiverNetworkName(Form.CommandList[0].Comment);
						}

					}
					else
					{
						// When bit 0 of the new logger mode is set, a running device is first
						// stopped with its unsent data downloaded.
						if(StatusRun == true && (Form.CommandList[0].DataLoggerMode & 0x01) == 0x01)
						{
							Stop(true);
						}

						if(SettingsFile.BaseSettings.ProductionMode)	// comments can be edited only in production mode
						{
							SetSerialNumber(Form.CommandList[0].SerialNumber);
						}

						if(GSMSupported == true)
						{
							List<ContactInformation> contactsInfoList = Form.GSMContactInfoList;
							SetGSMContactInformation(contactsInfoList);
						}
						// GSM contacts are sent before the setup itself, and both go through the
						// coordinator.
						Setup(Form.GetSetupCommandParameters(this));
					}
				}

				Form = null;
			}
			catch(Exception Ex)
			{
				if(MyCoordinator != null)
					MyCoordinator.WriteToLog("OpenSetupDialog ERROR" + Ex.Message + "\r");
				if(SettingsFile.BaseSettings.PrintDEBUGMessages)
					MessageBox.Show("OpenSetupDialog ERROR" + Ex.Message, SettingsFile.BaseSettings.ProductName);
			}
	}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		internal override GenericDeviceSetupInformation CreateSetupInformationInstance()
		{
			return new DataNetDeviceSetupInformation(this);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		internal static bool AllLoggersAreFromTheSameNetwork(DeviceList<DataNetDevice> DataNetDeviceInfoList)
		{
			// True for a null or empty list. Any USB910/920 entry, including the first one, makes
			// it false. So does any entry whose receiver object differs by reference from the
			// first entry's; devices without a receiver match each other as null.
			if(DataNetDeviceInfoList == null)
				return true;

			for(int i = 0; i < DataNetDeviceInfoList.Count; i++)
			{
				if((DataNetDeviceInfoList[i].IsDaqLink == false && DataNetDeviceInfoList[i].CurrentDataNetReceiverDevice == DataNetDeviceInfoList[0].CurrentDataNetReceiverDevice) == false)
				{
					return false;
				}
			}
			return true;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		internal override bool IsSameType(GenericDevice other)
		{
			// Two devices match when both are DataNetDevice and have the same DaqLink and GSM
			// status; the exact DeviceType is not compared.
			if((other is DataNetDevice) == false)
				return false;

			if(this.IsDaqLink != ((DataNetDevice)other).IsDaqLink)
				return false;
			if(this.GSMSupported != ((DataNetDevice)other).GSMSupported)
				return false;

			return true;
		}

		#endregion  // Properties

		#region ISerializable Methods

		/// <summary>
		/// Runs after the serialization constructor and overrides part of what it read.
		/// ReceptionLevel goes back to High, move-before-download is turned off, and
		/// LastCommunicationTime becomes MinValue, so the first Offline change logs nothing unless
		/// the last event was DeviceLost. The receiver is looked up by its stored serial in the
		/// settings device list, and failures are ignored.
		/// </summary>
		[OnDeserialized]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void OnDeserialization(StreamingContext ctxt)
		{
			try
			{
				if(ChildrenNetworkIDList == null)
					ChildrenNetworkIDList = new List<UInt16>();
				LastTimeAskedChildrenForDeviceFound = DateTime.MinValue; //serialization null the actual value of a date
				ReceptionLevel = ReceptionLevels.High; // the default value when we restart the app
				MoveDataBeforeDownload = false; // do not download and move data forever
				LastCommunicationTime = DateTime.MinValue; // we dont know anything about last communication time

				CurrentDataNetReceiverDevice = (DataNetReceiverDevice)SettingsFile.DataNetAPISettings.DataNetDeviceInfoList.FindDevice(LastKnownReceiversSerialNumber);
			}
			catch(Exception)
			{
				// ignored for now
			}
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void GetObjectData(SerializationInfo info, StreamingContext ctxt)
		{
			// Writes the base data first, then this class's keys, all under DataNetDeviceLock. The
			// key names and types must match the serialization constructor. Reception and
			// ReceptionQuality store the same byte under two keys. Errors are logged and the
			// partly filled info is kept.
			lock(DataNetDeviceLock)
			{
				try
				{
					base.GetObjectData(info, ctxt);

					// .net device specific
					info.AddValue("Address", this.Address, typeof(ulong));
					info.AddValue("NetworkID", NetworkID, typeof(UInt16));
					info.AddValue("Reception", Reception, typeof(byte));
					info.AddValue("DeviceType", DeviceType, typeof(DeviceTypeEnum));
					info.AddValue("SetupSignature", SetupSignature, typeof(byte));
					info.AddValue("StackVersionBuild", this.StackVersionBuild, typeof(byte));

					info.AddValue("ReceptionQuality", this.ReceptionQuality, typeof(byte));
					info.AddValue("NumberOfSamplesToAverage", NumberOfSamplesToAverage, typeof(byte));
					info.AddValue("NumberOfSamplesBetweenTransmissions", NumberOfSamplesBetweenTransmissions, typeof(byte));
					info.AddValue("InternalSensorsStatus", InternalSensorsStatus, typeof(byte));
					info.AddValue("LoggerMode", LoggerMode, typeof(byte));
					info.AddValue("LoggerMode2", LoggerMode2, typeof(byte));
					info.AddValue("LoggerRouterMode", LoggerRouterMode, typeof(bool));
					info.AddValue("IsSubstituteReceiver", IsSubstituteReceiver, typeof(bool));
					info.AddValue("RunDeviceAfterDeviceIsFound", RunDeviceAfterDeviceIsFound, typeof(bool));
					info.AddValue("DigitalInternalTemperatureExists", DigitalInternalTemperatureExists, typeof(bool));
					info.AddValue("CalibrationRunMode", CalibrationRunMode, typeof(bool));
					info.AddValue("InternalTemperatureNTCTypeOnCalibrationRunMode", InternalTemperatureNTCTypeOnCalibrationRunMode, typeof(bool));
					info.AddValue("OutputStatusClosed", OutputStatusClosed, typeof(bool));
					info.AddValue("DownloadAllDataUponDiscovery", DownloadAllDataUponDiscovery, typeof(bool));
					info.AddValue("ReceptionLevel", ReceptionLevel, typeof(ReceptionLevels));
					info.AddValue("RunTime", RunTime, typeof(DateTime));

					// These are the two keys the constructor reads in its own inner try, so
					// streams without them still load.
					info.AddValue("LastKnownReceiversSerialNumber", LastKnownReceiversSerialNumber, typeof(uint));
					info.AddValue("LastSetupTime", LastSetupTime, typeof(DateTime));
				}
				catch(Exception Ex)
				{
					WriteToLog("ctor DataNetDevice serialize" + Ex.Message);
				}
			}
		}

		#endregion // ISerializable Methods

		#region Public Methods

		// only the Coordinator object has these methods ...

		// stop and RunMode work together, means you don't necessary have to run the device back 
		// after stopping it. if the device is not in run mode , it is ok to stop it.
		public override APIResult Run()
		{
			// The public commands below share one pattern: NoCoordinator when MyCoordinator is
			// null, otherwise the coordinator's result for this device.
			if(MyCoordinator == null)
				return APIResult.NoCoordinator;
			return MyCoordinator.RunLogger(this);
		}

		public override APIResult Stop(bool DownloadUnsentData)
		{
			if(MyCoordinator == null)
				return APIResult.NoCoordinator;
			return MyCoordinator.StopLogger(this, DownloadUnsentData);
		}

		public override APIResult DownloadAll()
		{
			if(MyCoordinator == null)
				return APIResult.NoCoordinator;
			return MyCoordinator.DownloadAll(this);
		}

		public APIResult DownloadUnsentData()
		{
			if(MyCoordinator == null)
				return APIResult.NoCoordinator;
			return MyCoordinator.DownloadUnsentData(this);
		}

		public override APIResult CancelDownload()
		{
			if(MyCoordinator == null)
				return APIResult.NoCoordinator;
			// Calls CancelDownload(false), which skips the firmware-version check and the
			// confirmation dialog.
			return CancelDownload(false);
		}
		public override APIResult Reset()
		{
			// Uses Reset(false), which forwards to the coordinator without first checking
			// MyCoordinator.
			return Reset(false);
		}

		public override APIResult ResetAlarm()
		{
			if(MyCoordinator == null)
				return APIResult.NoCoordinator;
			return MyCoordinator.ResetAlarm(this);
		}

		public APIResult CalibrateSensorOffset(SensorTypeEnum SensorType,
											   bool AllInputs,
											   byte InputNumber,
											   float NewOffset,
											   bool ApplyToAllTC)
		{
			if(MyCoordinator == null)
				return APIResult.NoCoordinator;
			return MyCoordinator.CalibrateSensorOffset(this, SensorType, AllInputs, InputNumber, NewOffset, ApplyToAllTC);
		}

		public APIResult CalibrateSensor2Points(SensorTypeEnum SensorType,
												bool AllInputs,
												SensorIndexEnum SensorIndex,
												double Ref1,
												double Ref2,
												double Measured1,
												double Measured2,
												bool ApplyToAllTC)
		{
			if(MyCoordinator == null)
				return APIResult.NoCoordinator;
			// SensorIndex is narrowed to a byte and passed as the input number.
			return MyCoordinator.CalibrateSensor2Points(this, SensorType, AllInputs, (Byte)SensorIndex, Ref1, Ref2, Measured1, Measured2, ApplyToAllTC);
		}

		public override APIResult ResetCalibration()
		{
			if(MyCoordinator == null)
				return APIResult.NoCoordinator;
			return MyCoordinator.ResetCalibration(this);
		}

		public APIResult ResetCalibration(SensorTypeEnum SensorType, SensorIndexEnum SensorIndex, bool AllInputs)
		{
			if(MyCoordinator == null)
				return APIResult.NoCoordinator;
			return MyCoordinator.ResetCalibration(this, SensorType, (Byte)SensorIndex, AllInputs);
		}

		public override APIResult TurnOff()
		{
			// DoOnlyIfLogger is false, so repeaters are turned off too.
			return TurnOff(false);
		}

		public APIResult ToggleLoggerRepeaterMode()
		{
			if(MyCoordinator == null)
				return APIResult.NoCoordinator;
			return MyCoordinator.ToggleLoggerRepeaterMode(this);
		}

		public APIResult ChangeDNR900Mode(DeviceTypeEnum NewDeviceType)
		{
			if(MyCoordinator == null)
				return APIResult.NoCoordinator;
			return MyCoordinator.ChangeDNR900Mode(this, NewDeviceType);
		}

		public APIResult SignalTest()
		{
			if(MyCoordinator == null)
				return APIResult.NoCoordinator;
			return MyCoordinator.SignalTest(this);
		}

		public override APIResult RestoreFactoryDefaultCalibrationData()
		{
			if(MyCoordinator == null)
				return APIResult.NoCoordinator;
			return MyCoordinator.RestoreFactoryDefaultCalibrationInformation(this);
		}


		public APIResult LeaveNetwork()
		{
			if(MyCoordinator == null)
				return APIResult.NoCoordinator;
			return MyCoordinator.LeaveNetwork(this);
		}

		internal APIResult LeaveNetworkAndTurnOff()
		{
			if(MyCoordinator == null)
				return APIResult.NoCoordinator;
			return MyCoordinator.LeaveNetworkAndTurnOff(this);
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal APIResult SetSerialNumber(uint NewSerialNumber)
		{
			if(MyCoordinator == null)
				return APIResult.NoCoordinator;
			return MyCoordinator.SetSerialNumber(this, NewSerialNumber);
		}


		public APIResult Setup(SetupCommandParameters SetupCommand)
		{
			if(MyCoordinator == null)
				return APIResult.NoCoordinator;
			return MyCoordinator.SetupLoggerAndSensors(this, SetupCommand);
		}

		[Obsolete("use Setup", true)]
		public APIResult SetupLogger(CommandParameters SetupCommand)
		{
			if(MyCoordinator == null)
				return APIResult.NoCoordinator;
			return MyCoordinator.SetupLogger(this, SetupCommand);
		}

		[Obsolete("use Setup", true)]
		public APIResult SetupSensor(CommandParameters SensorSetupCommand)
		{
			if(MyCoordinator == null)
				return APIResult.NoCoordinator;
			return MyCoordinator.SetupSensor(this, SensorSetupCommand);
		}

		public override APIResult CancelFirmwareUpdate()
		{
			// Removes queued firmware commands and clears the target version. It succeeds even
			// when nothing was queued, and returns NotSupported only when there is no command
			// queue.
			if(CommandQueue == null)
				return APIResult.NotSupported;
			bool FoundFirmwareCommand = CommandQueue.RemoveScheduledFirmwareUpdateCommands();
			this.UpdateDevice = DeviceUpdateEnum.NoUpdate;
			this.TargetVersion = 0;
			return APIResult.Success;
		}

		public override APIResult UpdateFirmware()
		{
			if(MyCoordinator == null)
				return APIResult.NoCoordinator;
			// Runs UploadFirmware with SilentMode set, so outside production mode the downgrade
			// question can still appear; a false result maps to NotSupported.
			if(UploadFirmware(true))
				return APIResult.Success;
			else
				return APIResult.NotSupported;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		internal APIResult RequestStatus()
		{
			if(MyCoordinator == null)
				return APIResult.NoCoordinator;
			return MyCoordinator.RequestStatus(this);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		internal APIResult RequestDNSAddressPort()
		{
			if(MyCoordinator == null)
				return APIResult.NoCoordinator;
			return MyCoordinator.RequestDNSAddressPort(this);
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal APIResult SetDNSAddressPort(uint PortNumber, string DNSString, string APNString)
		{
			if(MyCoordinator == null)
				return APIResult.NoCoordinator;
			return MyCoordinator.SetDNSAddressPort(this, PortNumber, DNSString, APNString);
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal APIResult SetGSMContactInformation(List<ContactInformation> ContactInfoList)
		{
			if(MyCoordinator == null)
				return APIResult.NoCoordinator;
			return MyCoordinator.SetGSMContactInformation(this, ContactInfoList);
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal APIResult UpdateReceiversClock()
		{
			if(MyCoordinator == null)
				return APIResult.NoCoordinator;
			return MyCoordinator.UpdateReceiversClock(this);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		internal APIResult DownloadMaintenanceLog()
		{
			if(MyCoordinator == null)
				return APIResult.NoCoordinator;
			return MyCoordinator.DownloadMaintenanceLog(this);
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal APIResult RepeaterTransmissionLevelTest()
		{
			if(MyCoordinator == null)
				return APIResult.NoCoordinator;
			return MyCoordinator.RepeaterTransmissionLevelTest(this);
		}


		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override bool AddOrCancelUpdateFirmware(bool AddUpdate)
		{
			// Adding runs UploadFirmware with SilentMode set and marks the update manual, whatever
			// that call returned. Cancelling needs a queue and does the same as
			// CancelFirmwareUpdate. Without a queue the update is always added. Returns true in
			// every case.
			if(CommandQueue != null)
			{
				if(AddUpdate == true)
				{
					UploadFirmware(true);
					ManualFirmwareUpdate = true;
				}
				else
				{
					CommandQueue.RemoveScheduledFirmwareUpdateCommands();
					UpdateDevice = DeviceUpdateEnum.NoUpdate;
					this.TargetVersion = 0;
				}
			}
			else
			{
				bool Result = UploadFirmware(true);
				ManualFirmwareUpdate = true;
			}
			return true;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		internal override int TreeViewImageIndex
		{
			get
			{
				// GSM devices use the key of a newly built 16-pixel image key; all others use
				// index 1.
				return this.GSMSupported ? CoolTrakTreeViewImageKey.Key : 1;
			}
		}


		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal static ImageKey CoolTrakTreeViewImageKey
		{
			get
			{
				// Builds a new ImageKey and bitmap from the icon resource on every access.
				return new ImageKey(16, (Image)DataNetAPI.Properties.Resources.CoolTrakIcon16px.ToBitmap());
			}
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void Log(string str)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		internal override void Log(Exception e)
		{
		}
		#endregion // Public Methods 
    }
}
