/*
 * Keeps a time-ordered history of device setup snapshots and serializes it under the single key
 * "DeviceSetupInfoList". A logger or device supplies new snapshots through
 * CreateSetupInformationInstance. They are added either only when they differ from the newest
 * stored one, or unconditionally. UpdateSetupList merges another history into this one by
 * SetupTime. Serialization failures in either direction are written to the device log instead of
 * being thrown.
 */
using System;
using System.Linq;
using DataNetBase.Devices;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.Xml.Serialization;

namespace DataNetBase
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    [Serializable]
    internal class GenericDeviceSetupInformationListWrapper : ISerializable, IDeserializationCallback
    {
        /// <summary>
        /// The newest entry is the last one, and new snapshots are compared only against it.
        /// </summary>
        public SList<GenericDeviceSetupInformation> DeviceSetupInfoList = new SList<GenericDeviceSetupInformation>();

        public GenericDeviceSetupInformationListWrapper()
        {
        }

        public GenericDeviceSetupInformationListWrapper(SerializationInfo info, StreamingContext ctxt)
        {
            try
            {
                // The field initializer has already created an empty list, so if this read throws,
                // the wrapper deserializes as empty and only a log line records it.
                DeviceSetupInfoList = (SList<GenericDeviceSetupInformation>)info.GetValue("DeviceSetupInfoList", typeof(SList<GenericDeviceSetupInformation>));
            }
            catch (Exception exception)
            {
                GenericDevice.WriteToLog("GenericDeviceSetupInformationListWrapper Exception: " + exception.Message);
            }
        }

        /// <summary>
        /// Only the newest entry is compared, so a setup equal to an older snapshot but not the
        /// newest is stored again. With an empty list the first snapshot is always added.
        /// </summary>
        public void AddDeviceSetupInfoIfSetupWasChanged(GenericLogger LoggerInfo)
        {
            if (DeviceSetupInfoList.Count > 0)
            {
                if (!DeviceSetupInfoList[DeviceSetupInfoList.Count - 1].SameSetupInfo(LoggerInfo))
                {
                    DeviceSetupInfoList.Add(LoggerInfo.CreateSetupInformationInstance());
                }
            }
            else
            {
                DeviceSetupInfoList.Add(LoggerInfo.CreateSetupInformationInstance());
            }
        }

        /// <summary>
        /// Appends without comparing, so two consecutive identical setups can both be stored.
        /// </summary>
        public void AddDeviceSetupInfoAnyway(GenericDevice DeviceInfo)
        {
            DeviceSetupInfoList.Add(DeviceInfo.CreateSetupInformationInstance());
        }

        public void UpdateSetupList(SList<GenericDeviceSetupInformation> SourceSetupInfoList, DateTime FilterForDay)
        {
            if (SourceSetupInfoList.Count < 1)
                return;

            // the three priorities are:
            // a1 a2 a3 a4 a5
            //       b1 b2 b3
            // output ==> a1 a2 a3 a4 a5  b1 b2 b3
            // a1 a2 a3 a4 a5
            // b1 b2 b3
            // output ==> a1 a2 b1 a3 a4 a5 b2 b3
            // a1 a2 a3 a4 b1
            //       b3 b4 b5 b6
            // output ==> a1 a2 a3 a4 b3 b4 b5 b6 b1

            int iSA = 0;
            int iSD = 0;
            // This is a two-index merge: iSA walks the source and iSD the target. A smaller source
            // time is inserted before target[iSD], an equal time drops the source entry as already
            // present, and a larger one advances iSD. Once iSD passes the end, the rest of the
            // source is appended. Example: target times 1,3,5 and source 2,3,6 give 1,2,3,5,6. The
            // result is ordered only if both lists were already ascending.
            while (iSA < SourceSetupInfoList.Count)
            {
                if (iSD >= DeviceSetupInfoList.Count)
                {
                    DeviceSetupInfoList.Add(SourceSetupInfoList[iSA]);
                    iSA++;
                    iSD++;
                }
                else
                {
                    if (SourceSetupInfoList[iSA].SetupTime < DeviceSetupInfoList[iSD].SetupTime)
                    {
                        // Advancing iSD keeps it on the same target entry, which the insert pushed
                        // one slot right.
                        DeviceSetupInfoList.Insert(iSD, SourceSetupInfoList[iSA]);
                        iSA++;
                        iSD++;
                    }
                    else
                    {
                        if (SourceSetupInfoList[iSA].SetupTime == DeviceSetupInfoList[iSD].SetupTime)
                        {
                            iSA++;
                        }
                        else
                        {
                            iSD++;
                        }
                    }
                }
            }
        }

        #region Implementation of IDeserializationCallback
        public void OnDeserialization(object sender)
        {
        }
        #endregion

        #region Implementation of ISerializable
        public virtual void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            try
            {
                // The key must match the one the deserializing constructor reads, or stored
                // histories load as empty.
                info.AddValue("DeviceSetupInfoList", DeviceSetupInfoList, typeof(SList<GenericDeviceSetupInformation>));
            }
            catch (Exception exception)
            {
                GenericDevice.WriteToLog("GenericDeviceSetupInformationListWrapper Exception: " + exception.Message);
            }
        }
        #endregion
    }
}
