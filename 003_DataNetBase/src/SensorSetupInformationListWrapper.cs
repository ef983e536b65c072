/*
 * Holds the ordered history of sensor setup snapshots and serializes it under the key
 * "SensorSetupInfoList". It also finds which snapshot applied at a given sample time. Entries are
 * appended only when they differ from the newest one, or merged in from another list by SetupTime;
 * FindSetup relies on that ascending order. The wrapper can be enumerated directly, yielding each
 * stored snapshot in list order. Read and write failures during serialization are logged rather
 * than thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataNetBase.Devices;
using System.Collections;
using System.Windows.Forms;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.Xml.Serialization;

namespace DataNetBase
{
    #region SensorSetupInformationListWrapper Class
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    [Serializable]
    internal class SensorSetupInformationListWrapper : ISerializable, IDeserializationCallback, IEnumerable
    {
        public SList<SensorSetupInformation> SensorSetupInfoList = new SList<SensorSetupInformation>();

        public SensorSetupInformationListWrapper()
        {
        }

        public SensorSetupInformationListWrapper(SerializationInfo info, StreamingContext ctxt)
        {
            try
            {
                // If this read fails, the list from the field initializer stays, so the wrapper
                // deserializes as empty.
                SensorSetupInfoList = (SList<SensorSetupInformation>)info.GetValue("SensorSetupInfoList", typeof(SList<SensorSetupInformation>));
            }
            catch (Exception exception)
            {
                GenericDevice.WriteToLog("SensorSetupInformationListWrapper constructor Exception: " + exception.Message);
            }
        }

        /// <summary>
        /// Stores the passed instance itself rather than building a new snapshot, and compares it
        /// only with the newest entry. The log line is written only when a non-empty history grows.
        /// </summary>
        public void AddSensorSetupInfoIfSetupWasChanged(SensorSetupInformation SensorSetupInfo)
        {
            if (SensorSetupInfoList.Count > 0)
            {
                if (!SensorSetupInfoList[SensorSetupInfoList.Count - 1].SameSetupInfo(SensorSetupInfo))
                {
                    GenericDevice.WriteToLog("SensorSetupInformation added to SensorSetupInfoList");
                    SensorSetupInfoList.Add(SensorSetupInfo);
                }
            }
            else
            {
                SensorSetupInfoList.Add(SensorSetupInfo);
            }
        }

        public void UpdateSetupList(List<SensorSetupInformation> SourceSetupInfoList, DateTime FilterForDay)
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
            // This is the same merge as the device setup history. A source entry goes in before
            // the first target entry with a later SetupTime, a source entry with an equal time is
            // dropped, and leftovers are appended. Example: target 10:00, 14:00 and source 12:00,
            // 14:00, 16:00. First 10:00 is passed, then 12:00 is inserted at index 1, 14:00 is
            // skipped as equal, and 16:00 is appended, giving 10:00, 12:00, 14:00, 16:00.
            while (iSA < SourceSetupInfoList.Count)
            {
                if (iSD >= SensorSetupInfoList.Count)
                {
                    SensorSetupInfoList.Add(SourceSetupInfoList[iSA]);
                    iSA++;
                    iSD++;
                }
                else
                {
                    if (SourceSetupInfoList[iSA].SetupTime < SensorSetupInfoList[iSD].SetupTime)
                    {
                        // Incrementing iSD as well keeps it on the target entry that the insert
                        // shifted right, so the next source entry is compared against it.
                        SensorSetupInfoList.Insert(iSD, SourceSetupInfoList[iSA]);
                        iSA++;
                        iSD++;
                    }
                    else
                    {
                        if (SourceSetupInfoList[iSA].SetupTime == SensorSetupInfoList[iSD].SetupTime)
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

        /// <summary>
        /// Returns the index of the newest entry whose SetupTime is at or before SampleTime, which
        /// is the setup in force when the sample was taken. With times 08:00 and 12:00, a sample at
        /// 10:00 gives 0 and one at 12:00 gives 1. The answer is only meaningful while the list
        /// stays ascending.
        /// </summary>
        public int FindSetup(DateTime SampleTime)
        {
            return SensorSetupInfoList.FindLastIndex(delegate(SensorSetupInformation SensorSetupInfo) { return SensorSetupInfo.SetupTime <= SampleTime; });
        }

        #region Implementation of IDeserializationCallback
        public void OnDeserialization(object sender)
        {
        }
        #endregion

        #region Implementation of ISerializable
        public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            try
            {
                info.AddValue("SensorSetupInfoList", SensorSetupInfoList, typeof(SList<SensorSetupInformation>));
            }
            catch (Exception exception)
            {
                GenericDevice.WriteToLog("SensorSetupInformationListWrapper GetObjectData Exception: " + exception.Message);
            }
        }
        #endregion

        #region Implementation of IEnumerable
        /// <summary>
        /// This is an iterator over the live list; entries are produced one at a time as the caller
        /// advances.
        /// </summary>
        public System.Collections.IEnumerator GetEnumerator()
        {
            foreach (SensorSetupInformation SensorSetupInfo in SensorSetupInfoList)
            {
                yield return SensorSetupInfo;
            }
        }
        #endregion
    }
    #endregion
}
