/*
 * Turns one sensor's saved setup into a row of display strings and supplies six matching localized
 * headers. The row holds the setup time and the input name, then, for an active sensor, the sensor
 * kind, the user's sensor name and the low and high alarm values formatted by the sensor
 * information. A disabled sensor gets placeholders instead.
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
    public class BluetoothSensorSetupInformation : SensorSetupInformation
    {
        public BluetoothSensorSetupInformation(SensorInformation SensorInfo)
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
            // With UTC0 set, the stored time is shifted into the zone named by TimeZoneId, which
            // must be a known system zone ID or the conversion throws; otherwise it is shown as
            // stored.
            setupData.Add((SettingsFile.BaseSettings.UTC0 ? TimeZoneInfo.ConvertTimeBySystemTimeZoneId(SetupTime, TimeZoneId) : SetupTime).ToString(SettingsFile.BaseSettings.DateTimeFormat));
            // Inputs below 2 get a single fixed label; higher ones get a numbered label, so input
            // 3 shows the number 2.
            if (SensorInput < 2)
                setupData.Add(SettingsFile.BaseSettings.GetString("MSG424"));
            else
                setupData.Add(SettingsFile.BaseSettings.GetString("MSG423") + (SensorInput - 1).ToString());                
            if (ActiveSensor)
            {
                SystemSensorInformation SystemSensor = null;
                // A user-defined sensor is looked up in the defined-sensor list only when that
                // list exists; otherwise the built-in information for the sensor type is used.
                if ((this.UserDefinedSensor)&&(SettingsFile.BaseSettings.DefinedSensorList != null))
                    SystemSensor = SettingsFile.BaseSettings.DefinedSensorList.GetDefinedSensorInfo(new SensorInformation(this));
                else
                    SystemSensor = SensorInformation.GetSystemSensorInfo(this.SensorType);
                
                // If no sensor information is found, the row ends after the first two columns.
                if (SystemSensor != null)
                {
                    setupData.Add(SystemSensor.SensorName);
                    setupData.Add(this.SensorName);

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
                // A disabled sensor fills the remaining four columns, so the row stays six entries
                // long.
                setupData.Add("-");
                setupData.Add("");
                setupData.Add("");
                setupData.Add("");
            }
            return setupData;
        }
        public BluetoothSensorSetupInformation(SerializationInfo info, StreamingContext ctxt)
            : base(info, ctxt) { }
    }
}
