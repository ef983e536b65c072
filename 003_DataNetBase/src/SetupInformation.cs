/*
 * Defines the setup snapshots that the setup-history lists hold and serialize.
 * BasicSetupInformation carries only the SetupTime used to order, merge and look up snapshots.
 * GenericDeviceSetupInformation adds the comment, sampling, transmission and alarm settings and
 * stamps new instances with the current local time; subclasses supply the column output.
 * Serialization chains from derived to base: the base constructor reads SetupTime before the
 * derived one reads its fields, and the derived GetObjectData writes SetupTime before its own
 * values. SameSetupInfo decides whether a logger's setup counts as new.
 */
using System;
using System.Collections.Generic;
using DataNetBase.Devices;
using System.Windows.Forms;
using System.Runtime.Serialization;
using System.ComponentModel;

namespace DataNetBase
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    [Serializable]
    public class BasicSetupInformation : ISerializable
    {
        #region Public Members

        /// <summary>
        /// This is the sort and lookup key for setup histories. Two snapshots with an equal value
        /// are treated as the same when lists are merged.
        /// </summary>
        public DateTime SetupTime;

        #endregion

        public BasicSetupInformation()
        {
        }

        public BasicSetupInformation(GenericDevice DeviceInfo)
        {
        }

        #region Serialization
        public BasicSetupInformation(SerializationInfo info, StreamingContext ctxt)
        {
            try
            {
                // On failure SetupTime stays at its default, DateTime.MinValue, which sorts before
                // any real setup time in a history.
                SetupTime = (DateTime)info.GetValue("SetupTime", typeof(DateTime));
            }
            catch (Exception exception)
            {
                GenericDevice.WriteToLog("BasicSetupInformation Constructor Exception: " + exception.Message);
            }
        }

        [OnDeserialized()]
        public void OnDeserialization(StreamingContext ctxt)
        {
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            try
            {
                info.AddValue("SetupTime", SetupTime, typeof(DateTime));
            }
            catch (Exception exception)
            {
                GenericDevice.WriteToLog("BasicSetupInformation GetObjectData Exception: " + exception.Message);
            }
        }

        #endregion
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    [Serializable]
    public abstract class GenericDeviceSetupInformation : BasicSetupInformation
    {
        #region Public Members

        private string _Comment;
        private ushort _TimeBetweenSamples;
        /// <summary>
        /// A byte, so at most 255 samples between transmissions. The other interval and alarm
        /// values are ushort, up to 65535.
        /// </summary>
        private byte _TimeBetweenTransmissions;
        private ushort _AlarmDelay;
        private ushort _PreAlarmDelay;
        private ushort _AlarmDuration;
        private bool _SRLogger;

        #endregion

        #region Device Setup Output

        /// <summary>
        /// Concrete setup types supply the column titles and, given a time zone id, the column
        /// strings for setup output.
        /// </summary>
        internal abstract List<string> GetDeviceSetupColumnHeaders();
        internal abstract List<string> GetDeviceSetupColumnStrings(string TimeZoneId);

        #endregion

        public GenericDeviceSetupInformation()
            : base()
        {
            // DateTime.Now is local time, so SetupTime values compare as local clock readings.
            SetupTime = DateTime.Now;
        }

        /// <summary>
        /// The parameterless base constructor runs implicitly. Only the comment is copied from the
        /// device, and the other settings stay zero or false until set.
        /// </summary>
        public GenericDeviceSetupInformation(GenericDevice DeviceInfo)
        {
            SetupTime = DateTime.Now;

            Comment = DeviceInfo.Comment;
        }

        #region Serialization

        public GenericDeviceSetupInformation(SerializationInfo info, StreamingContext ctxt)
            : base(info, ctxt)
        {
            try
            {
                // Values are read in order, so if one read throws, the earlier fields keep what
                // was read and the rest stay at their defaults. The error is only logged.
                Comment = (string)info.GetValue("Comment", typeof(string));
                TimeBetweenSamples = (ushort)info.GetValue("TimeBetweenSamples", typeof(ushort));
                // The key "TimeBetweenTransmissions" differs from the property name but must match
                // the key written in GetObjectData and in data already stored.
                NumberOfSamplesBetweenTransmissions = (byte)info.GetValue("TimeBetweenTransmissions", typeof(byte));
                AlarmDelay = (ushort)info.GetValue("AlarmDelay", typeof(ushort));
                PreAlarmDelay = (ushort)info.GetValue("PreAlarmDelay", typeof(ushort));
                AlarmDuration = (ushort)info.GetValue("AlarmDuration", typeof(ushort));
                SRLogger = (bool)info.GetValue("SRLogger", typeof(bool));
            }
            catch (Exception exception)
            {
                GenericDevice.WriteToLog("GenericDeviceSetupInformation Constructor Exception: " + exception.Message);
            }
        }

        [OnDeserialized()]
        public void OnDeserialization(StreamingContext ctxt)
        {
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            try
            {
                // The base writes SetupTime first. An exception at any step skips the remaining
                // AddValue calls.
                base.GetObjectData(info, ctxt);

                info.AddValue("Comment", Comment, typeof(string));
                info.AddValue("TimeBetweenSamples", TimeBetweenSamples, typeof(ushort));
                info.AddValue("TimeBetweenTransmissions", NumberOfSamplesBetweenTransmissions, typeof(byte));
                info.AddValue("AlarmDelay", AlarmDelay, typeof(ushort));
                info.AddValue("PreAlarmDelay", PreAlarmDelay, typeof(ushort));
                info.AddValue("AlarmDuration", AlarmDuration, typeof(ushort));
                info.AddValue("SRLogger", SRLogger, typeof(bool));
            }
            catch (Exception exception)
            {
                GenericDevice.WriteToLog("GenericDeviceSetupInformation GetObjectData Exception: " + exception.Message);
            }
        }

        #endregion

        #region Properties

        public string Comment
        {
            get { return _Comment; }
            set { _Comment = value; }
        }

        public ushort TimeBetweenSamples
        {
            get { return _TimeBetweenSamples; }
            set { _TimeBetweenSamples = value; }
        }

        public byte NumberOfSamplesBetweenTransmissions
        {
            get { return _TimeBetweenTransmissions; }
            set { _TimeBetweenTransmissions = value; }
        }

        public ushort AlarmDelay
        {
            get { return _AlarmDelay;}
            set { _AlarmDelay = value;}
        }

        public ushort PreAlarmDelay
        {
            get { return _PreAlarmDelay; }
            set { _PreAlarmDelay = value; }
        }

        public ushort AlarmDuration
        {
            get { return _AlarmDuration; }
            set { _AlarmDuration = value; }
        }

        public bool SRLogger
        {
            get { return _SRLogger; }
            set { _SRLogger = value; }
        }

        #endregion

        /// <summary>
        /// Only the comment is compared, by value and case-sensitively. A logger with the same
        /// comment but other changed settings still returns true here, so the device history
        /// records nothing new. Subclasses can override this method to compare more.
        /// </summary>
        public virtual bool SameSetupInfo(GenericLogger LoggerInfo)
        {
            if (Comment != LoggerInfo.Comment)
                return false;

            return true;
        }
    }
}
