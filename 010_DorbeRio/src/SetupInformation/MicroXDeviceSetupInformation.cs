/*
 * Captures a MicroX device's setup when built from it, renders it as four display columns (setup
 * time, comment, sample interval, alarm delay) with matching headers, and checks whether a live
 * device still has the same settings before the base comparison.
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
    public class MicroXDeviceSetupInformation : GenericDeviceSetupInformation
    {
        /// <summary>
        /// Kept only in memory: it is not serialized, so an instance restored from a stream has it
        /// null.
        /// </summary>
        [NonSerialized] internal MicroXDevice LoggerInfo;
        /// <summary>
        /// Leaves every field at its default.
        /// </summary>
        public MicroXDeviceSetupInformation() {}
        public MicroXDeviceSetupInformation(MicroXDevice deviceInfo)
        {
            // SetupTime is the local clock at capture, not a time read from the device.
            SetupTime = DateTime.Now;                        
            Comment = deviceInfo.Comment;                                    
            TimeBetweenSamples = deviceInfo.TimeBetweenSamples;            
            AlarmDelay = deviceInfo.AlarmDelay;
            AlarmDuration = deviceInfo.AlarmDuration;
            LoggerInfo = deviceInfo;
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
            // Seconds become a TimeSpan, so a 600-second interval reads 00:10:00; the int cast
            // drops any fraction.
            TimeSpan t = new TimeSpan(0, 0, 0, (int)TimeBetweenSamples);
            setupData.Add(t.ToString());
            t = new TimeSpan(0, 0, 0, (int)AlarmDelay);
            setupData.Add(t.ToString());
            return setupData;
        }

        /// <summary>
        /// Comment, sample interval, alarm delay and alarm duration must all match before the base
        /// comparison runs; any other logger type throws.
        /// </summary>
        public override bool SameSetupInfo(DataNetBase.Devices.GenericLogger LoggerInfo)
        {
            MicroXDevice deviceInfo = LoggerInfo as MicroXDevice;
            if (deviceInfo == null) throw (new Exception("SameSetupInfo: Device type mismatch."));

            if (this.Comment != deviceInfo.Comment) return false;
            if (this.TimeBetweenSamples != deviceInfo.TimeBetweenSamples) return false;
            if (this.AlarmDelay != deviceInfo.AlarmDelay) return false;
            if (this.AlarmDuration != deviceInfo.AlarmDuration) return false;
            
            return base.SameSetupInfo(deviceInfo);
        }

        public MicroXDeviceSetupInformation(SerializationInfo info, StreamingContext ctxt) : base(info, ctxt) { }
    }
}
