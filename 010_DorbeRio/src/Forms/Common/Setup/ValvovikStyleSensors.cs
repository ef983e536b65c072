/*
 * Builds the sensors setup page from a device. Initialize clears and rebuilds one SensorControl
 * for each existing sensor among the first four entries of the device's sensor list, and the rest
 * of the class reads and writes those controls. Controls are found again by comparing their Name
 * with a SensorIndexEnum member's name, so the external and temperature accessors throw
 * NullReferenceException when that sensor has no control. Changes feed back through callbacks: a
 * selection refreshes the logging duration on Properties pages, and a check change enables or
 * disables dew point.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DataNetBase.Sensors;
using DataNetBase.Settings;
using DorbeRio.Devices;
using DorbeRio.OpCodes;

namespace DorbeRio.Forms.Common.Setup
{
    /// <summary>
    /// The sensors page: one SensorControl per sensor the logger has (the external one with its
    /// sensor-type list) and the alarm delay.
    /// </summary>
    public class ValvovikStyleSensors : GenericSetupPage, ISetupControl
    {
        /// <summary>
        /// Holds the same controls as SensorsPanel, in the same order; every lookup goes through
        /// this list, not through the panel.
        /// </summary>
        protected List<SensorControl> SensorControls = new List<SensorControl>();
        readonly FlowLayoutPanel SensorsPanel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, AutoScroll = true, WrapContents = false };
        /// <summary>
        /// Maximum matches ushort.MaxValue and Minimum stays at the default 0, so the cast in
        /// AlarmDelay always fits.
        /// </summary>
        readonly NumericUpDown AlarmDelayBox = new NumericUpDown { Maximum = ushort.MaxValue };

        public ValvovikStyleSensors()
        {
            Text = SettingsFile.BaseSettings.GetString("MSG263");
            Name = "Sensors";
            FlowLayoutPanel delayPanel = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true };
            delayPanel.Controls.Add(new Label { Text = SettingsFile.BaseSettings.GetString("MSG505"), AutoSize = true });
            delayPanel.Controls.Add(AlarmDelayBox);
            // The Fill panel is added before the Bottom-docked one, so the delay strip is laid out
            // first and the sensor list takes the remaining space.
            Controls.Add(SensorsPanel);
            Controls.Add(delayPanel);
        }

        public ushort AlarmDelay { get { return (ushort)AlarmDelayBox.Value; } set { AlarmDelayBox.Value = value; } }

        public override void Initialize(MicroXDevice deviceInfo)
        {
            base.Initialize(deviceInfo);
            SensorsPanel.Controls.Clear();
            SensorControls.Clear();
            AlarmDelay = deviceInfo.AlarmDelay;
            // The list position is the sensor index: position i is compared with
            // SensorIndexEnum.ExternalSensor, and only positions 0 to 3 are looked at.
            for (int i = 0; i < Math.Min(4, deviceInfo.SensorInfoList.Count); i++)
            {
                SensorInformation sensor = deviceInfo.SensorInfoList[i];
                // Missing or absent sensors get no control, so GetSensor returns null for them.
                if (sensor == null || !sensor.SensorExists) continue;
                bool external = i == (int)SensorIndexEnum.ExternalSensor;
                // Only the external control can get the selectable flag; the second callback
                // brings this page forward in SetupView when one is set.
                SensorControl control = new SensorControl(deviceInfo, sensor, OnSensorSelected, () => { if (SetupView != null) SetupView.Show(this); }, deviceInfo.OpCodes.Status.Fahrenheit, external, external && deviceInfo.ExternalSensorSelectable, UpdateSensorCheckBoxState);
                if (external)
                {
                    // Every static sensor type is added unselected, and then the device's current
                    // sensor is selected among them.
                    foreach (SensorInformation type in deviceInfo.GetStaticSensors()) control.AddSensorType(type, false);
                    control.Select(sensor);
                }
                SensorControls.Add(control);
                SensorsPanel.Controls.Add(control);
            }
        }

        /// <summary>Puts the given sensor on the external input and switches it on.</summary>
        public void Setup(SensorInformation SensorInfo)
        {
            SensorControl external = GetSensor(SensorIndexEnum.ExternalSensor.ToString());
            // Does nothing before Initialize has made an external control, or when given null.
            if (external == null || SensorInfo == null) return;
            external.AddSensorType(SensorInfo, true);
            external.Checked = true;
        }

        /// <summary>
        /// Returns the first control with that Name, or null when there is none.
        /// </summary>
        public SensorControl GetSensor(string Name) { return SensorControls.FirstOrDefault(control => control.Name == Name); }

        public int GetNumberOfActiveSensors() { return SensorControls.Count(control => control.Checked); }

        SensorControl External { get { return GetSensor(SensorIndexEnum.ExternalSensor.ToString()); } }
        public SensorInformation ExternalSensor { get { return External.SensorInfo; } }
        internal ExternalSensorTypeEnum ExternalSensorType { get { return deviceInfo.GetExternalSensorType(External.SensorInfo.SensorType); } }
        public string ExternalSensorTypeUnit { get { return External.SensorInfo.SensorUnit; } }

        internal Alarm GetExternalSensorAlarm(ExternalSensorTypeEnum SensorType)
        {
            SensorControl external = External;
            // The alarm is built from what the external control shows now.
            return new Alarm { Active = external.AlarmActivated, Low = external.LowAlarm, High = external.HighAlarm, TemperatureSensor = external.SensorInfo.IsTemperatureSensor(), Fahrenheit = external.Fahrenheit };
        }

        SensorControl Temperature { get { return GetSensor(SensorIndexEnum.InternalTemperatureSensor.ToString()); } }
        /// <summary>
        /// These are write-only, and each throws NullReferenceException when the page has no
        /// internal temperature control.
        /// </summary>
        public bool TemperatureSensorActive { set { Temperature.Checked = value; } }
        public bool TemperatureSensorAlarmActive { set { Temperature.AlarmActivated = value; } }
        public string TemperatureSensorLowAlarm { set { Temperature.LowAlarm = value; } }
        public string TemperatureSensorHighAlarm { set { Temperature.HighAlarm = value; } }

        void OnSensorSelected(SensorControl Sensor)
        {
            // Without a parent or a SetupView, the loop runs over an empty array and nothing is
            // refreshed; otherwise every Properties page recalculates its logging duration.
            foreach (Control page in Parent == null || SetupView == null ? new Control[0] : SetupView.SetupPages)
                if (page is Properties) (page as Properties).UpdateLoggingDuration();
        }

        /// <summary>Dew point is offered only while both temperature and humidity are on.</summary>
        protected virtual void UpdateSensorCheckBoxState()
        {
            SensorControl temperature = Temperature, humidity = GetSensor(SensorIndexEnum.InternalHumiditySensor.ToString()), dewPoint = GetSensor(SensorIndexEnum.DewPoint.ToString());
            // With no dew point control there is nothing to switch; a missing temperature or
            // humidity control leaves dew point disabled.
            if (dewPoint == null) return;
            dewPoint.EnableCheckBox(temperature != null && humidity != null && temperature.Checked && humidity.Checked);
        }

        /// <summary>
        /// Unchecked sensors are not validated, and a page with no sensors is valid.
        /// </summary>
        public bool ValidateContent() { return SensorControls.All(control => !control.Checked || control.ValidateContent()); }
    }

    /// <summary>The sensors page of MicroLite I loggers.</summary>
    public class OrenStyleSensors : ValvovikStyleSensors { }
}
