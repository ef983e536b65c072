/*
 * Keeps one process-wide alarm database that groups alarm records by device address, and stores it
 * as an encrypted serialized file under the all-users settings path. LoadAlarmDB replaces the
 * shared instance from disk, writes a fresh empty file when reading yields null, and on an
 * exception reads the file through DataNet.AlarmDB and converts the result. AddNewAlarm and
 * GetDeviceAlarmInfo both create a device entry on first use of an address, and SaveAlarmDB writes
 * the shared instance back. Custom serialization stores only LastCleanTime and the device list.
 */
using AuxiliaryLibrary.Tools;
using DataNet;
using DataNetBase;
using DataNetBase.Devices;
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace DataNetBase
{
    [Serializable()]
    internal class AlarmDB : ISerializable, IDeserializationCallback
    {
        #region Static Fields
        public static AlarmDB DataNetAlarmDB = new AlarmDB();
        public static readonly string AlarmDBFileName = Settings.SettingsFile.AllUsersPath + "\\AlarmDB.dna";
        /// <summary>
        /// Bound to the file path when the class is first initialized, so every load and save uses
        /// that one file.
        /// </summary>
        private static IO FileIO = new IO(AlarmDBFileName);
        #endregion

        #region Static Methods
        public static void SaveAlarmDB()
        {
            try
            {
                // The save is skipped when FileIO is not Valid, and any exception is swallowed, so
                // callers get no sign that a write failed.
                if (FileIO.Valid)
                    FileIO.EncryptAndSerialize<AlarmDB>(DataNetAlarmDB);
            }
            catch (Exception)
            { }
        }
        public static void LoadAlarmDB()
        {
            // Reset first so that if reading throws and the DataNet fallback also fails, the
            // shared instance is an empty database.
            DataNetAlarmDB = new AlarmDB();
            try
            {
                DataNetAlarmDB = FileIO.DecryptAndDeserialize<AlarmDB>();
                if (DataNetAlarmDB == null)
                {
                    DataNetAlarmDB = new AlarmDB();
                    SaveAlarmDB();
                }
            }
            catch (Exception)
            {
                // Fallback reads the same file through DataNet.AlarmDB; only when that load
                // returns true is its instance converted, replacing the shared one.
                if (DataNet.AlarmDB.LoadAlarmDB(new FileInfo(AlarmDBFileName)))
                    ConvertFrom(DataNet.AlarmDB.DataNetAlarmDB);
            }
        }

        #endregion

        #region Non-Static Fields
        public SList<DeviceAlarmInformation> DeviceAlarmInfoArray = new SList<DeviceAlarmInformation>();
        public DateTime LastCleanTime = DateTime.Now;
        #endregion

        #region Non-Static Methods
        public bool AddNewAlarm(ulong DeviceAddress, AlarmInformation NewAlarmInfo)
        {
            // Linear scan by address; the first matching entry wins.
            DeviceAlarmInformation tmpDeviceAlarmInfo = DeviceAlarmInfoArray.Find(
                delegate (DeviceAlarmInformation DeviceAlarmInfo)
                {
                    return DeviceAlarmInfo.DeviceAddress == DeviceAddress;
                });

            // An unknown address gets a new entry, so an address added only through these methods
            // appears once in the list.
            if (tmpDeviceAlarmInfo == null)
            {
                tmpDeviceAlarmInfo = new DeviceAlarmInformation(DeviceAddress);
                DeviceAlarmInfoArray.Add(tmpDeviceAlarmInfo);
            }

            // The result is whatever the device entry's own AddNewAlarm reports.
            return tmpDeviceAlarmInfo.AddNewAlarm(NewAlarmInfo);
        }

        public DeviceAlarmInformation GetDeviceAlarmInfo(ulong DeviceAddress)
        {
            DeviceAlarmInformation tmpDeviceAlarmInfo = DeviceAlarmInfoArray.Find(
                delegate (DeviceAlarmInformation DeviceAlarmInfo)
                {
                    return DeviceAlarmInfo.DeviceAddress == DeviceAddress;
                });

            // An unknown address never yields null: an empty entry is added and returned, so even
            // a lookup changes the list.
            if (tmpDeviceAlarmInfo == null)
            {
                tmpDeviceAlarmInfo = new DeviceAlarmInformation(DeviceAddress);
                DeviceAlarmInfoArray.Add(tmpDeviceAlarmInfo);
            }

            return tmpDeviceAlarmInfo;
        }

        #endregion

        #region Constructors
        public AlarmDB() { }
        #endregion

        #region Serialization Constructor
        public AlarmDB(SerializationInfo info, StreamingContext ctxt)
        {
            // Both reads share one try block; if the first throws, LastCleanTime stays
            // DateTime.Now and the list stays empty, and the error is only logged.
            try
            {
               LastCleanTime = (DateTime)info.GetValue("LastCleanTime", typeof(DateTime));
               DeviceAlarmInfoArray = (SList<DeviceAlarmInformation>)info.GetValue("DeviceAlarmInfoArray", typeof(SList<DeviceAlarmInformation>));
            }
            catch (Exception e)
            {
                GenericDevice.WriteToLog("ERROR AlarmDB AlarmDB - " + e.Message);
            }
        }

        #endregion

        #region OnDeserialization
        public void OnDeserialization(object sender)
        {
        }
        #endregion

        #region Serialization Methods
        public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            try
            {
                // These key names must match those read in the serialization constructor.
                info.AddValue("LastCleanTime", LastCleanTime, typeof(DateTime));
                info.AddValue("DeviceAlarmInfoArray", DeviceAlarmInfoArray, typeof(SList<DeviceAlarmInformation>));
            }
            catch (Exception e)
            {
                GenericDevice.WriteToLog("ERROR AlarmDB GetObjectData - " + e.Message);
            }
        }
        #endregion

        #region Conversion from and to DataNet
        private static void ConvertFrom(Object Source)
        {
            // The converted object is assigned straight to the shared instance.
            DataNetAlarmDB = new Conversion().From<AlarmDB>(Source);
        }
        #endregion
    }
}
