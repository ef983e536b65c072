/*
 * Captures a logger's setup when it is created and renders it as four display columns with
 * localized headers: setup time, comment, sample interval and alarm delay. SameSetupInfo tells
 * whether a live device still matches the capture, checking the fields kept here before handing
 * over to the base class's own checks.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.Serialization;
using DorbeRio.Devices;
using DorbeRio.Settings;
using DataNetBase;

namespace DorbeRio.SetupInformation
{
    [Serializable]
    public class BluetoothSetupInformation : GenericDeviceSetupInformation
    {
        public BluetoothSetupInformation() {}
        /// <summary>
        /// Records only the time and comment; the sampling and alarm fields keep their defaults.
        /// </summary>
        public BluetoothSetupInformation(DataNetBase.Devices.GenericDevice DeviceInfo)
        {
            SetupTime = DateTime.Now;
            Comment = DeviceInfo.Comment;
        }

        public BluetoothSetupInformation(BluetoothLogger deviceInfo)
        {
            SetupTime = DateTime.Now;
            Comment = deviceInfo.Comment;
            TimeBetweenSamples = deviceInfo.TimeBetweenSamples;
            AlarmDelay = deviceInfo.AlarmDelay;
            AlarmDuration = deviceInfo.AlarmDuration;
        }

        internal override List<string> GetDeviceSetupColumnHeaders()
        {
            List<string> setupHeaders = new List<string>();
            setupHeaders.Add(SettingsFile.BaseSettings.GetString("MSG505"));
            setupHeaders.Add(SettingsFile.BaseSettings.GetString("MSG124"));
            setupHeaders.Add(SettingsFile.BaseSettings.GetString("MSG506"));
            setupHeaders.Add(SettingsFile.BaseSettings.GetString("MSG508"));
            return setupHeaders;
        }
        internal override List<string> GetDeviceSetupColumnStrings(string TimeZoneId)
        {
            List<string> setupData = new List<string>();
            setupData.Add((SettingsFile.BaseSettings.UTC0 ? TimeZoneInfo.ConvertTimeBySystemTimeZoneId(SetupTime, TimeZoneId) : SetupTime).ToString(SettingsFile.BaseSettings.DateTimeFormat));
            setupData.Add(Comment);
            // Intervals are whole seconds turned into a TimeSpan, so 90 shows as 00:01:30 and
            // 90000 as 1.01:00:00; the int cast drops any fraction.
            TimeSpan t = new TimeSpan(0, 0, 0, (int)TimeBetweenSamples);
            setupData.Add(t.ToString());
            t = new TimeSpan(0, 0, 0, (int)AlarmDelay);
            setupData.Add(t.ToString());
            return setupData;
        }

        public override bool SameSetupInfo(DataNetBase.Devices.GenericLogger LoggerInfo)
        {
            // The argument must be a MicroXDevice or this throws; AlarmDuration is compared here
            // even though it is not one of the columns.
            MicroXDevice deviceInfo = LoggerInfo as MicroXDevice;
            if (deviceInfo == null) throw(new Exception("SameSetupInfo: Device type mismatch."));

            if (this.Comment != deviceInfo.Comment) return false;
            if (this.TimeBetweenSamples != deviceInfo.TimeBetweenSamples) return false;
            if (this.AlarmDelay != deviceInfo.AlarmDelay) return false;
            if (this.AlarmDuration != deviceInfo.AlarmDuration) return false;

            return base.SameSetupInfo(LoggerInfo);
        }
        public BluetoothSetupInformation(SerializationInfo info, StreamingContext ctxt) : base(info, ctxt) { }
    }
}
