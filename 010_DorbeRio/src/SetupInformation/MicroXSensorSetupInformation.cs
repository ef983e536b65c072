/*
 * Renders one MicroX sensor's saved setup as a row of display strings under six localized headers:
 * setup time, input, sensor kind, user sensor name, and low and high alarm values. It fills the
 * last four columns only when the in-memory LoggerInfo is present. For a battery voltage sensor on
 * a BluLite device it shows a not-available text in place of both names.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.Serialization;
using DataNetBase;
using DataNetBase.Sensors;
using DorbeRio.Devices;
using DorbeRio.Settings;

namespace DorbeRio.SetupInformation
{
    [Serializable]
    public class MicroXSensorSetupInformation : SensorSetupInformation
    {
        /// <summary>
        /// No constructor here sets it; it is not serialized, so a restored instance has it null
        /// until it is assigned again.
        /// </summary>
        [NonSerialized] internal MicroXDevice LoggerInfo;
        public MicroXSensorSetupInformation(SensorInformation SensorInfo)
            : base(SensorInfo) { }

        public List<string> GetSensorSetupColumnHeaders()
        {
            List<string> setupHeaders = new List<string>();
            setupHeaders.Add(SettingsFile.BaseSettings.GetString("MSG505"));
            setupHeaders.Add(SettingsFile.BaseSettings.GetString("MSG510"));
            setupHeaders.Add(SettingsFile.BaseSettings.GetString("MSG131"));
            setupHeaders.Add(SettingsFile.BaseSettings.GetString("MSG491"));
            setupHeaders.Add(SettingsFile.BaseSettings.GetString("MSG511"));
            setupHeaders.Add(SettingsFile.BaseSettings.GetString("MSG514"));            
            return setupHeaders;
        }
        public List<string> GetSensorSetupColumnStrings(string TimeZoneId, Boolean CelsiusMode)
        {
            List<string> setupData = new List<string>();
            // Text placed in both name columns when they are suppressed.
            string NA = SettingsFile.BaseSettings.GetString("MSG104");
            setupData.Add((SettingsFile.BaseSettings.UTC0 ? TimeZoneInfo.ConvertTimeBySystemTimeZoneId(SetupTime, TimeZoneId) : SetupTime).ToString(SettingsFile.BaseSettings.DateTimeFormat));
            // Input 0 or 1 gets one fixed label; an input n above that gets a numbered label
            // showing n − 1.
            if (SensorInput < 2)
                setupData.Add(SettingsFile.BaseSettings.GetString("MSG424"));
            else
                setupData.Add(SettingsFile.BaseSettings.GetString("MSG423") + (SensorInput - 1).ToString());                
            if (ActiveSensor)
            {
                SystemSensorInformation SystemSensor = null;
                if ((this.UserDefinedSensor)&&(SettingsFile.BaseSettings.DefinedSensorList != null))                
                    SystemSensor = SettingsFile.BaseSettings.DefinedSensorList.GetDefinedSensorInfo(new SensorInformation(this));
                
                else
                    SystemSensor = SensorInformation.GetSystemSensorInfo(this.SensorType);
                
                // Without sensor information or without LoggerInfo, the row stops after the time
                // and input columns.
                if (SystemSensor != null)                
                    if (this.LoggerInfo != null)
                    {
                        // A battery voltage sensor on a device whose type name is "BluLite" shows
                        // the NA text for both names, but its alarm columns are still filled.
                        bool cancel = SystemSensor.SensorType == SensorTypeEnum.BatteryVoltageSensor && this.LoggerInfo.DeviceTypeName == "BluLite";
                        if (cancel)
                        {
                            setupData.Add(NA);
                            setupData.Add(NA);
                        }
                        else 
                        {
                            setupData.Add(SystemSensor.SensorName);
                            setupData.Add(this.SensorName);
                        }

                        // Alarm limits are formatted by the sensor information, following
                        // CelsiusMode; an inactive alarm shows a dash.
                        if (ActiveLowAlarm)
                            setupData.Add(SystemSensor.GetSampleString(LowAlarmValue, CelsiusMode));
                        else
                            setupData.Add("-");
                        if (ActiveHighAlarm)
                            setupData.Add(SystemSensor.GetSampleString(HighAlarmValue, CelsiusMode));
                        else
                            setupData.Add("-");
                    }
            }
            else
            {
                // A disabled sensor shows a dash and three empty strings, keeping the row at six
                // entries.
                setupData.Add("-");
                setupData.Add("");
                setupData.Add("");
                setupData.Add("");
            }
            return setupData;
        }
        public MicroXSensorSetupInformation(SerializationInfo info, StreamingContext ctxt)
            : base(info, ctxt) { }
    }
}
