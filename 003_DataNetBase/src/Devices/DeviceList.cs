using System;
using System.Linq;
using System.Reflection;
using System.ComponentModel;
using System.Collections;
using System.Windows.Forms;
using System.Collections.Generic;
using DataNetBase.Settings;
using DataNetBase.Lists;
using DataNetBase.Devices;
using System.Runtime.Serialization;
using DataNetBase.Production;

namespace DataNetBase.Devices
{
    /// <summary>
    /// Generic list of devices searchable by serial number, network ID, address, device type or
    /// UID; Add skips a device already held with the same runtime type and serial number.
    /// </summary>
    [Serializable]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public class DeviceList<T> : SList<T>, IDeviceList where T:GenericDevice, ISerializable
    {
        /// <summary>
        /// called everytime a GenericDevice is added to the this List or a Inherited class such as GeneircLogger etc
        /// </summary>
        public event OnDeviceAddedToListDelegate OnDeviceAddedToListEvent;

        internal DeviceList() : base()
        {
        }

        internal DeviceList(SerializationInfo info, StreamingContext ctxt)
            : base(info, ctxt)
        {
        }

        internal bool SerializableDataFile
        {
            // Write-only; the value is pushed to every device currently in the list and is not
            // remembered for devices added later.
            set
            {
                foreach (T Device in this)
                    Device.SerializableDataFile = value;
            }
        }

        /// <summary>
        /// Unlike FindDevices, an empty result is returned as a one-element array holding null, so
        /// callers test element 0 for null rather than checking Length.
        /// </summary>
        public TType[] Find<TType>(Predicate<TType> match) where TType : GenericDevice, ISerializable
        {
            Predicate<T> NewMatch = delegate(T gDevice)
                {
                    // A predicate that throws is logged and counted as no match, so one bad device
                    // does not abort the whole search.
                    try
                    {
                        if (gDevice is TType)
                            return match(gDevice as TType);
                        else
                            return false;
                    }
                    catch (Exception ex)
                    {
                        GenericDevice.WriteToLog("DataNetBase:Devices:DeviceList:Find:" + ex.Message);
                        return false;
                    }
                };
            List<T> ListOfModules = FindAll(NewMatch);

            TType[] ms = ListOfModules.OfType<TType>().ToArray();
            // Callers that index [0] get null instead of an IndexOutOfRangeException when nothing
            // matches.
            if (ms.Length == 0)
                ms = new TType[] { null };
            return ms;
        }

        /// <summary>
        /// Find a module by DeviceType(spoecific UUIDPID), Serial Number, NetworkID, Address or UID. UUIDPID is made up of vendor id, device id, network id
        /// </summary>
        /// <param name="Value"></param>
        /// <param name="MatchType"></param>
        /// <returns></returns>
        public TType[] FindDevices<TType>(String Value, PropertyMatchEnum MatchType) where TType : GenericDevice, ISerializable
        {
            try
            {
                BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
                Type t = typeof(TType);

                PropertyInfo[] idpTypes = t.GetProperties(Flags);

                // The property name is looked up by the enum's integer value in PropertyMatchStr,
                // so the enum order must stay in step with that array.
                PropertyInfo idpt1 = t.GetProperty(PropertyMatch.PropertyMatchStr[(int)MatchType], Flags);

                // A type without the requested property yields an empty array, never null.
                if (idpt1 == null)
                    return new TType[0];

                 Predicate<T> match = delegate(T DeviceInfo)
                {
                    bool isEqual = false;
                    try
                    {
                        // Comparison is on ToString text, so Value must be formatted the same way
                        // the property formats itself; a null property value never matches.
                        object value = t.GetProperty(PropertyMatch.PropertyMatchStr[(int)MatchType], Flags).GetValue(DeviceInfo, null);

                        if (value != null)
                            isEqual = Value == value.ToString();
                        else
                            isEqual = false;
                    }
                    catch (Exception ex)
                    {
                        GenericDevice.WriteToLog("DataNetBase:Devices:DeviceList:FindDevices:" + ex.Message);
                    }
                    return isEqual;
                };


                // Any failure outside the per-device predicate is logged and also returns an empty
                // array.
                return FindAll(match).OfType<TType>().ToArray();
            }
            catch (Exception ex)
            {
                GenericDevice.WriteToLog("DataNetBase:Devices:GenericLogger:FindDevices:" + ex.Message);
                return new TType[0];
            }

        }


        /// <summary>
        /// Find a module by Serial Number, NetworkID, Address or UID. UUIDPID is made up of vendor id, device id, network id
        /// </summary>
        /// <param name="Value"></param>
        /// <param name="MatchType"></param>
        /// <returns></returns>
        internal GenericLogger[] FindDevices(String Value, PropertyMatchEnum MatchType)
        {
            try
            {
                Predicate<T> match = delegate(T DeviceInfo)
                {
                    // The property is read through GenericLogger and cast to string, so a
                    // non-string property throws, and this overload then returns null rather than
                    // an empty array.
                    return Value == (string)typeof(GenericLogger).GetProperty(PropertyMatch.PropertyMatchStr[(int)MatchType]).GetValue(DeviceInfo, null);
                };
                return FindAll(match).OfType<GenericLogger>().ToArray();
            }
            catch (Exception ex)
            {
                GenericDevice.WriteToLog("DataNetBase:Devices:GenericLogger:FindDevices:" + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// These FindDevice overloads return the first match, or default(T) (null) when FindDevices
        /// gives an empty array and indexing [0] throws.
        /// </summary>
        public T FindDevice(ulong Parameter)
        {
            try
            {
                return this.FindDevices<T>(Parameter)[0];
            }
            catch (Exception)
            {
                return default(T);
            }
        }

        public T FindDevice(ushort Parameter)
        {
            try
            {
                return this.FindDevices<T>(Parameter)[0];
            }
            catch (Exception)
            {
                return default(T);
            }
        }

        public T FindDevice(uint Parameter)
        {
            try
            {
                return this.FindDevices<T>(Parameter)[0];
            }
            catch (Exception)
            {
                return default(T);
            }
        }

        public T FindDevice(Enum Parameter)
        {
            try
            {
                return this.FindDevices<T>(Parameter)[0];
            }
            catch (Exception)
            {
                return default(T);
            }
        }

        /// <summary>
        /// Numeric and enum keys are turned into strings here so they compare against the
        /// property's ToString output.
        /// </summary>
        public TType[] FindDevices<TType>(uint SerialNumber) where TType : GenericDevice, ISerializable
        {
            return FindDevices<TType>(SerialNumber.ToString(), PropertyMatchEnum.SerialNumber);
        }

        public TType[] FindDevices<TType>(ushort NetworkID) where TType : GenericDevice, ISerializable
        {
            return FindDevices<TType>(NetworkID.ToString(), PropertyMatchEnum.NetworkID);
        }

        public TType[] FindDevices<TType>(ulong Address) where TType : GenericDevice, ISerializable
        {
            return FindDevices<TType>(Address.ToString(), PropertyMatchEnum.Address);
        }

        public TType[] FindDevices<TType>(Enum DeviceType) where TType : GenericDevice, ISerializable
        {
            return FindDevices<TType>(DeviceType.ToString(), PropertyMatchEnum.DeviceType);
        }

        public TType[] FindDevices<TType>(string UID) where TType : GenericDevice, ISerializable
        {
            return FindDevices<TType>(UID, PropertyMatchEnum.UID);
        }

        internal T[] FindDevices(uint SerialNumber)
        {
            return FindDevices<T>(SerialNumber.ToString(), PropertyMatchEnum.SerialNumber);
        }

        /// <summary>
        /// Filters by serial number first, then narrows that subset by device type using a
        /// temporary list.
        /// </summary>
        internal T[] FindDevices(uint SerialNumber, Enum DeviceType)
        {
            var Type = new DeviceList<T>();
            Type.AddRange(FindDevices<T>(SerialNumber.ToString(), PropertyMatchEnum.SerialNumber));
            return Type.FindDevices<T>(DeviceType);

        }

        internal T[] FindDevices(ushort NetworkID)
        {
            return FindDevices<T>(NetworkID.ToString(), PropertyMatchEnum.NetworkID);
        }

        internal T[] FindDevices(ulong Address)
        {
            return FindDevices<T>(Address.ToString(), PropertyMatchEnum.Address);
        }

        internal T[] FindDevices(Enum DeviceType)
        {
            return FindDevices<T>(DeviceType.ToString(), PropertyMatchEnum.DeviceType);
        }

        internal T[] FindDevices(string UID)
        {
            return FindDevices<T>(UID, PropertyMatchEnum.UID);
        }



        /// <summary>
        /// If this list contains one or more devices a dialog is presented with all common device options.
        /// </summary>
        internal void OpenMultiSetupDialog(GenericDevice ClickedDevice)
        {
            // An empty list opens no dialog.
            if (Count < 1)
                return;

            SettingsFile.DeviceManager.OpenMultiSetupDialog(this.ToGenericDevice() , ClickedDevice);
        }

        /// <summary>
        /// The added event fires before the device is inserted, so handlers do not yet see it in
        /// the list; duplicates by type and serial number raise no event.
        /// </summary>
        internal void Add(T t)
        {
            if (!Contains(t))
            {
                var tmp = OnDeviceAddedToListEvent;

                if (tmp != null)
                    tmp(t);
                base.Add(t);
            }
        }

        /// <summary>
        /// Items that are not T are silently dropped; this path bypasses the duplicate check and
        /// the added event.
        /// </summary>
        internal void AddRange(IEnumerable<GenericDevice> collection)
        {
            base.AddRange(collection.OfType<T>());
        }

        /// <summary>
        /// Merges the current list with another list. If the new list contains the same item as the current list the original item is kept.
        /// </summary>
        /// <param name="List">List to merge</param>
        internal void Merge(DeviceList<T> List)
        {
                // Identity for merging is the UID, so a device with a known UID is kept from this
                // list and the incoming one is ignored.
                foreach (T Device in List)
                {
                    var uid = FindDevices(Device.UID);

                    if (uid.Count() == 0)
                        this.Add(Device);
                }
        }

        /// <summary>
        /// Determines whether the current list contains specific Device
        /// </summary>
        /// <param name="Device"></param>
        /// <returns></returns>
        public bool Contains(GenericDevice Device)
        {
            // Equality is runtime type plus serial number, not reference; null entries in the list
            // are skipped, but a null argument throws.
            try
            {
                return this.Cast<GenericDevice>().Where(
                    delegate(GenericDevice device)
                    {
                        if (device == null)
                            return false;
                        else
                            return device.GetType() == Device.GetType() && device.SerialNumber == Device.SerialNumber;
                    }).Count() > 0;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        internal DeviceList<GenericDevice> ToGenericDevice()
        {
            return Get<GenericDevice>();
        }

        /// <summary>
        /// Returns all Device objects that match the requested type the double check is to make sure only the type that are requested are ones that are passed back, and others are not.
        /// </summary>
        /// <typeparam name="TType">Generic type to enumnerate</typeparam>
        /// <returns>Strongly typed enumerator</returns>
        internal DeviceList<TType> Get<TType>() where TType : GenericDevice, ISerializable
        {
            DeviceList<TType> deviceList = new DeviceList<TType>();

            // Adding through Add means items are deduplicated by type and serial number and the
            // new list's added event is raised.
            foreach(GenericDevice device in this)
            {
                if (device is TType)
                    deviceList.Add((TType)device);
            }

            return deviceList;
        }

        /// <summary>
        /// Returns all Device objects that match the requested type the double check is to make sure only the type that are requested are ones that are passed back, and others are not.
        /// </summary>
        /// <typeparam name="TType">Generic type to enumnerate</typeparam>
        /// <returns>Strongly typed enumerator</returns>
        internal IEnumerator<TType> GetEnumerator<TType>()
        {
            // Yields only devices that are also TType, leaving out the others.
            foreach (T device in this)
                if (device is TType typedDevice)
                    yield return typedDevice;
        }


        /// <summary>
        /// Nothing happens when ExistingDevice is absent; if DeviceInfo matches another held device
        /// by type and serial number it is not added, leaving the list one shorter.
        /// </summary>
        public void Replace(T ExistingDevice, T DeviceInfo)
        {
            if (Contains(ExistingDevice))
            {
                Remove(ExistingDevice);
                Add(DeviceInfo);
            }
        }

        /// <summary>
        /// Relies on the UID indexer throwing when no device has this UID.
        /// </summary>
        public bool Contains(string UID)
        {
            try
            {
                T device = this[UID];
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Determins which common capabilities the items in the list share, this would usually be called on a Device list for exlcuding programming or module setup, which in effect would hide or show the buttons representing these functions
        /// </summary>
        /// <returns></returns>
        internal DeviceCapabilityList WhatCanDevicesDo()
        {
            // Returns null, not an empty capability list, for an empty list.
            if (this.Count < 1)
                return null;

            T device = this[0];
            // Starts from the first device's capabilities; later devices can only clear Visible or
            // Enabled, never set them, giving the intersection of flags.
            DeviceCapabilityList commonCapabilities = device.WhatCanDeviceDo(true);
            try
            {
                foreach (GenericDevice gdevice in this)
                {
                    foreach (DeviceCapability EnabledCapability in gdevice.WhatCanDeviceDo(true))
                    {
                        // Capabilities the first device lacks are never added, even if every other
                        // device has them.
                        if (commonCapabilities.Contains(EnabledCapability.Capability))
                        {
                            if (!EnabledCapability.Visible)
                                if (commonCapabilities[EnabledCapability.Capability].Visible)
                                    commonCapabilities[EnabledCapability.Capability].Visible = false;

                            if (!EnabledCapability.Enabled)
                                if (commonCapabilities[EnabledCapability.Capability].Enabled)
                                    commonCapabilities[EnabledCapability.Capability].Enabled = false;


                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // On failure the partly merged list is still returned.
                Console.WriteLine("DataNetBase:Devices:DeviceList:WhatCanDevicesDo:" + ex.Message);
            }
            return commonCapabilities;
        }

        /// <summary>
        /// Return device based on UID - throws exception if no device found with UID
        /// </summary>
        /// <param name="UID"></param>
        /// <returns></returns>
        public T this[string UID]
        {
            get
            {
                // Throws IndexOutOfRangeException when no device has this UID; with duplicates the
                // first one wins.
                return this.Where(device => device.UID == UID).ToArray()[0];
            }
        }


    }
}
