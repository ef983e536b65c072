/*
 * Keeps a list of events in time order and stores it as one encrypted file per year and month in
 * the all-users events folder. LoadEventList for a date range reads each month's file in turn and
 * sorts the merged result. LoadGeneralEventList and SaveGeneralEventList move the shared general
 * list held by the settings object to and from disk. AddTimeStamp and UpdateEventInfoList merge in
 * new events without duplicates and depend on the list being sorted ascending by EventTime. File
 * errors are swallowed and become empty lists or skipped writes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.Serialization;
using System.Windows.Forms;
using AuxiliaryLibrary.Tools;
using DataNetBase.Defintions;
using DataNetBase.Devices;
using DataNetBase.Settings;

namespace DataNetBase
{
    [Serializable, EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
    internal class EventInformationList : SList<EventInformation>
    {
        [NonSerialized]
        public static EventInformationList GeneralEventInformationList;

        public EventInformationList() { }

        public EventInformationList(SList<EventInformation> EventList) : base(EventList) { }

        public EventInformationList(SerializationInfo info, StreamingContext ctxt) : base(info, ctxt) { }

        /// <summary>
        /// Orders events oldest first. Every merge method here relies on this ascending order.
        /// </summary>
        static int CompareByEventTime(EventInformation EventInfo1, EventInformation EventInfo2)
        {
            return EventInfo1.EventTime.CompareTo(EventInfo2.EventTime);
        }

        public void AddTimeStamp(AnnotatedTimeStamp TimeStamp, EventTypeEnum eType)
        {
            // A stamp counts as a duplicate only when both time and comment match, so the same
            // time with a different comment is added. The whole list is re-sorted after each
            // insertion to keep it in time order.
            if (!Exists(EventInfo => ((EventInfo.EventTime == TimeStamp.Time) && (EventInfo.EventDescription == TimeStamp.Comment))))
            {
                Add(new EventInformation(TimeStamp.Time, eType, TimeStamp.Comment));
                Sort(CompareByEventTime);
            }
        }

        /// <summary>
        /// Walks both lists from newest to oldest and keeps j as a shared cursor into this list, so
        /// both lists must already be sorted ascending. Duplicates are judged by time alone. Trace:
        /// this holds 10:00 and 12:00, the source holds 11:00 and 12:00. Source 12:00 matches
        /// this[1] and is skipped, with j moving to 0. Source 11:00 meets the earlier 10:00 at j=0
        /// and is inserted at index 1.
        /// </summary>
        public void UpdateEventInfoList(EventInformationList SourceEventInfoList, DateTime FilterForDay)
        {
            if (SourceEventInfoList.Count < 1) return;
            int i = SourceEventInfoList.Count - 1;
            int j = this.Count - 1;
            bool FlagTimePresent = false;
            for (; i >= 0; i--)
            {
                // FlagTimePresent is reset for each source event. A FilterForDay of
                // DateTime.MinValue turns the day filter off, so every source event is considered.
                if ((SourceEventInfoList[i].EventTime.Date == FilterForDay.Date) || (FilterForDay == DateTime.MinValue))
                {
                    FlagTimePresent = false;
                    for (; j >= 0 && !FlagTimePresent; j--)
                    {
                        if (this[j].EventTime == SourceEventInfoList[i].EventTime) FlagTimePresent = true;
                        else if (this[j].EventTime < SourceEventInfoList[i].EventTime) break;
                    }
                    // j+1 is the slot just after the last earlier event, or 0 when the scan ran
                    // off the start. After a match, the loop's decrement has already moved j past
                    // the matched entry.
                    if (!FlagTimePresent) this.Insert(j + 1, SourceEventInfoList[i]);
                }
            }
        }

        public static string GetFileName(DateTime EventsDateTime)
        {
            // The month is not zero-padded, so month 3 gives a one-digit suffix after the hyphen.
            // Every event from the same year and month maps to the same file.
            return StringConstants.EventsFilePrefix + EventsDateTime.Year.ToString() + StringConstants.hypen + EventsDateTime.Month.ToString();
        }

        /// <summary>
        /// Creates the folder when it is missing. On any failure it returns an empty string, which
        /// callers check before touching files.
        /// </summary>
        public static string GetFilePath()
        {
            try
            {
                string Out = SettingsFile.AllUsersPath + StringConstants.EventsFolder;
                DirectoryInfo dInfo = new DirectoryInfo(Out);
                if (!dInfo.Exists) dInfo.Create();
                return Out;
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// Loads FromDate's month, then steps month by month, comparing year*12+month, until
        /// ToDate's month has been loaded. The day of ToDate is ignored. When FromDate is in a
        /// later month than ToDate, only FromDate's month is read. An exception inside the loop is
        /// swallowed and whatever was gathered so far is returned.
        /// </summary>
        public static EventInformationList LoadEventList(DateTime FromDate, DateTime ToDate)
        {
            EventInformationList Out = LoadEventList(FromDate);
            try
            {
                TimeSpan ts = new TimeSpan(1, 0, 0, 0);
                while ((FromDate.Date.Year * 12 + FromDate.Date.Month) < (ToDate.Year * 12 + ToDate.Month))
                {
                    // Lets the UI thread process pending messages between file loads.
                    Application.DoEvents();
                    // Every month has a day 27. Adding single days from there reaches day 1 of the
                    // next month within five steps; for a 30-day month it takes 28, 29, 30, then
                    // 1. The 31-step bound is ample.
                    DateTime dt = new DateTime(FromDate.Year, FromDate.Month, 27);
                    for (int i = 0; i < 31; i++)
                    {
                        dt += ts;
                        if (dt.Month != FromDate.Month) { FromDate = dt; break; }
                    }
                    EventInformationList ll = LoadEventList(FromDate);
                    Out.AddRange(ll);
                }
                if (Out != null) Out.Sort(CompareByEventTime); else Out = new EventInformationList();
            }
            catch (System.Exception) { }
            return Out;
        }

        /// <summary>
        /// Reads a single month's file. A missing or unreadable file gives an empty list rather
        /// than an error.
        /// </summary>
        static EventInformationList LoadEventList(DateTime EventsDateTime)
        {
            EventInformationList Out = new EventInformationList();
            try
            {
                string FilePath = GetFilePath();
                if (FilePath != "")
                {
                    string FileName = FilePath + GetFileName(EventsDateTime);

                    using (IO EventsFile = new IO(FileName, false))
                        Out = EventsFile.DecryptAndDeserialize<EventInformationList>();
                }
            }
            catch (System.Exception)
            {
                Out = new EventInformationList();
            }
            return Out;
        }

        public static void LoadGeneralEventList(DateTime EventsDateTime)
        {
            // The shared list is replaced before the read, so whatever it held is dropped even
            // when the file cannot be read.
            SettingsFile.BaseSettings.GeneralEventInformationList = new EventInformationList();
            try
            {
                string FilePath = GetFilePath();
                if (FilePath != "")
                {
                    string FileName = FilePath + GetFileName(EventsDateTime);

                    using (IO EventsFile = new IO(FileName, false))
                        SettingsFile.BaseSettings.GeneralEventInformationList = EventsFile.DecryptAndDeserialize<EventInformationList>();
                }
            }
            catch (System.Exception)
            {
                SettingsFile.BaseSettings.GeneralEventInformationList = new EventInformationList();
            }
        }

        /// <summary>
        /// When the list spans two months, entries up to the last one of the first month go to that
        /// month's file and are removed once it is written, so each file holds one month; the rest
        /// go to the last month's file (all of them when the first month's file cannot be written,
        /// so the next save files them again). Nothing is written when the list is empty.
        /// </summary>
        public static void SaveGeneralEventList()
        {
            try
            {
                if (SettingsFile.BaseSettings.GeneralEventInformationList.Count > 0)
                {
                    string FilePath = GetFilePath();
                    if (FilePath != "")
                    {
                        if (SettingsFile.BaseSettings.GeneralEventInformationList[SettingsFile.BaseSettings.GeneralEventInformationList.Count - 1].EventTime.Month != SettingsFile.BaseSettings.GeneralEventInformationList[0].EventTime.Month)
                        {
                            int LastMonth = SettingsFile.BaseSettings.GeneralEventInformationList[0].EventTime.Month; 
                            // Despite its name, LastMonth is the first entry's month.
                            // FindLastIndex finds the last entry of that month; for entries in
                            // months 5, 5, 6 it gives 1, so two entries go to the month-5 file and
                            // one stays.
                            int i = SettingsFile.BaseSettings.GeneralEventInformationList.FindLastIndex(EventInfo => (EventInfo.EventTime.Month == LastMonth));
                            EventInformationList eList = new EventInformationList(SettingsFile.BaseSettings.GeneralEventInformationList.GetRange(0, i + 1));
                            if (SaveEventList(FilePath + GetFileName(eList[0].EventTime), eList))
                                SettingsFile.BaseSettings.GeneralEventInformationList.RemoveRange(0, i + 1);
                        }
                        // The file name comes from the newest entry, so the remaining entries all
                        // land in its month's file.
                        SaveEventList(FilePath + GetFileName(SettingsFile.BaseSettings.GeneralEventInformationList[SettingsFile.BaseSettings.GeneralEventInformationList.Count - 1].EventTime), SettingsFile.BaseSettings.GeneralEventInformationList);
                    }
                }
            }
            catch (System.Exception) { }
        }

        /// <summary>
        /// Overwrites the whole monthly file; returns false when the write fails.
        /// </summary>
        static bool SaveEventList(string FileName, EventInformationList SaveEventInformationList)
        {
            try
            {
                using (IO IOFile = new IO(FileName, false))
                    IOFile.EncryptAndSerialize(SaveEventInformationList);
                return true;
            }
            catch (System.Exception) { return false; }
        }
    }
}
