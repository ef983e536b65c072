using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Text;
using DataNetBase.Defintions;
using System.Windows.Forms;
using DataNetBase.Sensors;
using DataNetBase.Controls;
using System.Reflection;
using DataNetBase.Settings;
using DataNetBase.SearchEngine;
using System.Windows.Forms.Design;
using System.Security.Permissions;
using SoftwareSpace;
using System.ComponentModel;
using System.Drawing;
using AuxiliaryLibrary;

namespace DataNetBase.Devices
{
    /// <summary>
    /// This is the supporting client class of the device manager.  This has no implementation
    /// information, and will need an implementer to work, and the part of DataNet that implements
    /// it is the DataNet Interface, in DataNetClient.cs.  There is a generic implementation,
    /// developers can write their own implementation of this class to include or exclude devices.
    /// This class is ideally used in a local server - client architecture to allow communication
    /// with the device manager, port scan increasing speed.         
    /// </summary>
    /// <remarks>
    /// There are 3 main components to DataNet Interface : 
    /// 1) DataNetClient.cs : The driver that coordinates communication between the 
    ///    device manager and the runnable.  
    /// 2) DeviceManagerClient.cs and the corresponding implementation, in this 
    ///    case DeviceManagerClient.cs : Communicates with the runnable and manages
    ///    devices (start up, stop, etc.) as well as maintaining a define set of 
    ///    supported devices (the subclasses of GenericDevice.cs and GenericLogger.cs
    ///    that live within the device manager implementation.
    /// 3) The runnable, in this case DeviceManager.exe : This includes the GUI
    ///    interface directly responsible for interacting with the users, reporting
    ///    device information to the database, and acting as the top level executable.
    /// </remarks>
	[System.ComponentModel.Browsable(false)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class DeviceManagerClient : IEnumerable<GenericDevice>
	{
		#region Variables

		// set by the implementer to determine if a target is valid
		internal IsValidDelegate IsValid = null;
		
		// methods the DeviceManagerClient will use to notify devices are added / removed
		internal GenericDeviceMethodDelegate NotifyDeviceAdded = null;
		internal GenericDeviceMethodDelegate NotifyDeviceRemoved = null;
		internal GenericDeviceMethodDelegate UpdateToolTip = null;

		// device manager event
		internal static DeviceMenuEventHandler DeviceMenuEvent = null;

		// email delegate		
		internal SendReportByEmailDelegate SendReportByEMail = null;

		// for sending a report of all batteries or live view of devices, the DataNetClient will have a handle to this method
		public ReportDeviceDelegate ReportDevice = null;

		// FinishedScanningForDevices is fired when a device scan is Finished
		public DoneScanDevicesDelegate FinishedScanningForDevices = null;

		// Check a data for alarm event handler
		internal CheckDownloadedDataForAlarmEventHandler CheckDownloadedDataForAlarm = null;

		// the sensor alarm changed event handler
		internal SensorAlarmStatusChangedEventHandler SensorAlarmStatusChanged = null;

		// device alarm changed event handler
		internal DeviceAlarmStatusChangedEventHandler DeviceAlarmStatusChanged = null;
                
		#endregion

		#region Static Constructor

		/// <summary>
		/// static initializer
		/// </summary>
		static DeviceManagerClient()
		{
			// no implementation, only definition.
		}

		#endregion

		#region Abstract Methods

		/// <summary>
		/// Scan for devices.  Do whatever the implementer wants.  May want to fire / suspend
		/// OnDeviceScan events.
		/// </summary>
		protected abstract void ScanForDevices();

		/// <summary>
		/// This method is called after the Device Manager Client scans and inits devices.  This filters
		/// out non-supported devices or devices that timeout.  
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal abstract SoftwareSpace.Software[] GetSoftwareInfo();

		/// <summary>
		/// This Method is called by "DataNetClient.GetTreeViewImages", which is called by
		/// "DataNetClient.LoadTreeView", which might happen before the DataNetClient 
		/// is completed.  This method will call "DataNetClient.CreateDeviceManagerClient()",
		/// which calls COMM() construction.  This construction calls "DataNetClient" methods that
		/// use the DMC, which is not created until after "DataNetClient()" constructor is completed.
		/// Sad.  Subsequently can't really query DMC for this information.  We can anticipate this
		/// being called though, and just return a set of options.         
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal abstract ImageKey[] GetTreeViewImages();

		/// <summary>
		/// This method loads a semi GUI debug interface.  Allows the user to connect to
		/// devices
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		internal abstract void LoadDebugView(Form ParentForm);

		/// <summary>
		/// Get a DeviceList<GenericDevices> from the Device Manager client. 
		/// </summary>
		internal abstract DeviceList<GenericDevice> GetDeviceList();

		/// <summary>
		/// Add a device, to be implemented by the implementer
		/// </summary>
		internal abstract void AddDevice(GenericDevice DeviceInfo);

		/// <summary>
		/// Remove a device, to be implemented by the implementer
		/// </summary>
		internal abstract void RemoveDevice(GenericDevice DeviceInfo);

		/// <summary>
		/// Allow the user to multi-select devices from a dialog box
		/// </summary>
		internal abstract void OpenMultiSetupDialog(DeviceList<GenericDevice> DeviceInfoList, GenericDevice ClickedDevice);

		#endregion

		#region GetEnumerator

		/// <summary>
		/// Get a device enumerator
		/// </summary>
		public abstract IEnumerator<GenericDevice> GetEnumerator();

		/// <summary>
		/// Get me an enumerable
		/// </summary>
		public abstract IEnumerable<GenericDevice> GetEnumerable();

		/// <summary>
		/// Get me an enumerator
		/// </summary>
		IEnumerator IEnumerable.GetEnumerator()
		{
			// The non-generic enumerator forwards to the implementer's generic one, so both walk
			// the same devices.
			return GetEnumerator();
		}

		#endregion

		#region M - raise Event

		internal event OnDeviceReconnectedDelegate OnDeviceReconnectedEvent;

		protected void fireOnDeviceReconnectedEvent(GenericDevice deviceInfo)
		{
			// When nothing is subscribed, the reconnect is not reported anywhere.
			if (OnDeviceReconnectedEvent != null)
			{
				OnDeviceReconnectedEvent(deviceInfo);
			}
		}		
		#endregion

		#region Search Shell

		/// <summary>
		/// SearchFor is used to look for DataNetDevices whose searchable properties
		/// contain the search text.  
		/// </summary>
		/// <param name="SearchText"></param>
		/// <param name="SearchCode"></param>
		internal virtual void SearchFor(string SearchText, string SearchCode)
		{
			// Enumeration goes through the implementer's GetEnumerator, so which devices get
			// searched is up to the subclass.
			foreach (GenericDevice DeviceInfo in this)
			{
				if (DeviceInfo.Searchable)
				{
					#region disable black hole devices
					// Devices that cannot load into an icon box are left out of the results even
					// when they are marked Searchable.
					if (DeviceInfo.IsDeviceIconBoxLoadable == false)
					{
						continue;
					}
					#endregion

					// SearchableProperties builds a fresh array through reflection on every read,
					// so this loop rebuilds it once for each device.
					foreach (PropertyInfo pi in SearchableProperties)
					{
						try
						{
							// A null property value throws on ToString, as does a null entry from
							// SearchableProperties; the empty catch swallows either, so only that
							// one property is skipped and the search carries on with the rest.
							string TargetValue = (pi.GetValue(DeviceInfo, null).ToString());
							// Image properties are still read and converted to a string above, but
							// they are never compared, since an image's text holds nothing worth
							// matching.
							if (pi.PropertyType != typeof(Image))
							{									
								// The match ignores case because both sides are upper-cased with
								// the invariant culture. An empty SearchText matches every
								// non-image property. A null SearchText throws inside the try, so
								// no results are reported at all.
								if (TargetValue.ToUpperInvariant().Contains(SearchText.ToUpperInvariant()))
								{
									// tell the engine what device this is
									SearchResult sr = new SearchResult(DeviceInfo, SearchText, SearchCode);

									// initialize the control
									sr.Subtitle = PutInSpaces(pi.Name) + " : ";
									// Description holds the whole property value, not just the
									// part that matched.
									sr.Description = TargetValue;

									// report the search result.
									SettingsFile.BaseSettings.SearchMechanism.ReportSearchResult(sr);
									
								}
							}
						}
						catch (Exception)
						{
						}
					}
				}
			}
		}

		/// <summary>
		/// Get the PropertyInfo for searchable variables
		/// </summary>
		internal virtual PropertyInfo[] SearchableProperties
		{
			get
			{
				// init
				int Index = 0;
				// The array size comes from the same name list, so every index written below is in
				// range.
				PropertyInfo[] SearchProperties = new PropertyInfo[SearchablePropertyNames.Count()];

				// load me up
				foreach (string Searchable in SearchablePropertyNames)
				{
					// GetProperty returns null for a name that GenericDevice does not declare
					// publicly. That slot stays null and is skipped in SearchFor through the
					// caught exception.
					SearchProperties[Index++] = typeof(GenericDevice).GetProperty(Searchable);
				}

				return SearchProperties;
			}
		}

		internal virtual string[] SearchablePropertyNames
		{
			get
			{					
				// Public properties of GenericDevice: the device's name, serial number and type.
				return new string[]	{
										"Comment",
										"SerialNumberString",
										"DeviceTypeName",
									};
			}
		}

		internal virtual bool Valid
		{
			// Without an IsValid delegate from the implementer, the client is never valid.
			get { return IsValid == null ? false : IsValid();  } 
		}
		#endregion

		#region Misc Code

		/// <summary>
		/// Use this quick helper method to put spaces in between words that are PascalNotated
		/// </summary>
		/// <param name="NonSpacedString"></param>
		protected string PutInSpaces(string NonSpacedString)
		{
			if (string.IsNullOrEmpty(NonSpacedString))
			{
				return string.Empty;
			}

			// The capacity covers the worst case, where every character is upper case and gains a
			// space.
			StringBuilder NewString = new StringBuilder(NonSpacedString.Length * 2);

			// The first character is copied as it is, so a leading capital does not get a space in
			// front of it.
			NewString.Append(NonSpacedString[0]);

			for (int index = 1; index < NonSpacedString.Length; index++)
			{
				// Each capital after the first starts a new word. "DeviceIconBoxImageText" becomes
				// "Device Icon Box Image Text", and runs of capitals split letter by letter, so
				// "ABC" becomes "A B C".
				if (char.IsUpper(NonSpacedString[index]))
				{
					NewString.Append(' ');
				}
				NewString.Append(NonSpacedString[index]);
			}

			// A space is only ever inserted before a character, never at the start, so Trim only
			// removes whitespace that was already at either end of the input.
			return NewString.ToString().Trim();
		}
		#endregion
	}

	/// <summary>
	/// Event Arguments for the device manager
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Browsable(false)]
	internal class DeviceMenuEventArgs : EventArgs
	{
		public SensorInformation SensorInfo;

		public GenericDevice DeviceInfo;

		public GenericLogger LoggerInfo;

		public MenuCommandEnum MenuCommand;

		public DeviceMenuEventArgs(GenericDevice DeviceInfo, MenuCommandEnum MenuCommand)
		{
			this.DeviceInfo = DeviceInfo;
			// LoggerInfo is null when the device is not a GenericLogger, or when DeviceInfo is
			// null.
			this.LoggerInfo = this.DeviceInfo as GenericLogger;
			this.MenuCommand = MenuCommand;
		}
		public DeviceMenuEventArgs(GenericDevice DeviceInfo, SensorInformation SensorInfo, MenuCommandEnum MenuCommand)
		{
			this.DeviceInfo = DeviceInfo;
			this.SensorInfo = SensorInfo;
			// LoggerInfo is derived from DeviceInfo here as well, so both constructors stay
			// consistent.
			this.LoggerInfo = this.DeviceInfo as GenericLogger;
			this.MenuCommand = MenuCommand;
		}

		public bool Valid
		{
			// RunAll and StopAll apply to every device, so they are valid without a DeviceInfo.
			// Every other command needs one.
			get { return DeviceInfo != null || MenuCommand == MenuCommandEnum.RunAll || MenuCommand == MenuCommandEnum.StopAll; }
		}

	}

	/// <summary>
	/// Event arguments for the device.
	/// </summary>
	[Browsable(false)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal class DeviceEventArgs : EventArgs
	{
		public DeviceEventArgs(GenericDevice DeviceInfo)
		{
			this.DeviceInfo = DeviceInfo;
		}

		public GenericDevice DeviceInfo;
	}

}
