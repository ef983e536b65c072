/*
 * PicoLite2 setup wrapper built on the PicoLite wrapper. It adds the delayed push-run fields to
 * the properties copy, fills only the internal temperature sensor, and adds no extra tab pages.
 * Setup sets the run-after-setup flag when asked, stores the serial number in production or
 * support mode, and runs PopulateSetup. In production mode it then resets the device if deep-sleep
 * mode is chosen.
 */
using System.Windows.Forms;

using DorbeRio;
using DorbeRio.Forms;
using DorbeRio.Forms.Common;

using DorbeRio.OpCodes;
using DataNetBase.Sensors;
using DataNetBase.Devices;
using DorbeRio.Devices;
using DorbeRio.Settings;
using DorbeRio.Forms.Common.Setup;
using DorbeRio.Forms.PicoLite;
using AuxiliaryLibrary.MathLib;
using DorbeRio.Forms.PicoLite2;

namespace DorbeRio.Forms.PicoLite2
{
	/// <summary>
	/// Summary description for SetupWrapper.
	/// </summary>
	public class SetupWrapper : DorbeRio.Forms.PicoLite.SetupWrapper
	{
		public SetupWrapper(string UID, MicroXDevice deviceInfo)
			: base(UID, deviceInfo)
		{
		}

		protected override void PopulateSetup()
		{
			base.PopulateSetup();
		}

        protected override void PopulateProperties(Common.Setup.Properties PropertiesTabPage)
		{
			// Any exception, from the base copy or the PicoLite2 fields, is swallowed here without
			// a message.
			try
			{
                base.PopulateProperties(PropertiesTabPage);
				// PushRun is overwritten with the delayed push-run choice after the base has
				// copied the properties, and the delay time is converted to the PicoLite2 Time
				// type.
				OpCodex.Setup.PushRun						= PropertiesTabPage.PushToRunDelay;
				((OpCodes.PicoLite2.Setup)OpCodex.Setup).PushRunDelayTime		= new DorbeRio.OpCodes.PicoLite2.Time((DorbeRio.OpCodes.Time)((Properties)PropertiesTabPage).RunDelayTime);
			}
            catch { }			
		}

		/// <summary>
		/// Only the internal temperature sensor is handled; when it is missing, only its alarm is
		/// switched off.
		/// </summary>
		protected override void PopulateSensors()
		{
            OpCodex.Setup.AlarmDelay = SensorsTabPage.AlarmDelay;
			
			SensorControl sensorControl = null;

			//Internal Temperature Sensor
			if (deviceInfo.SensorInfoList[(int)SensorIndexEnum.InternalTemperatureSensor].SensorExists)
			{
                sensorControl = SensorsTabPage.GetSensor(SensorIndexEnum.InternalTemperatureSensor.ToString());

                OpCodex.Setup.InternalTemperatureSensorActive = sensorControl.Checked;
                OpCodex.Setup.InternalTemperatureAlarm.Active = sensorControl.AlarmActivated;
                OpCodex.Setup.InternalTemperatureAlarm.TemperatureSensor = true;
                OpCodex.Setup.InternalTemperatureAlarm.Fahrenheit = isMultiSetup?MultiPropertiesTabPage.Fahrenheit:PropertiesTabPage.Fahrenheit;
                OpCodex.Setup.InternalTemperatureAlarm.Low = sensorControl.LowAlarm;
                OpCodex.Setup.InternalTemperatureAlarm.High = sensorControl.HighAlarm;
			}
			else
			{
				OpCodex.Setup.InternalTemperatureAlarm.Active = false;
			}
		}

		protected override void addAdditionalTabPages()
		{
		}

		protected override void InitializeTagPages()
		{			
			base.InitializeTagPages();
		}

        public override void Setup(bool RunDevice)
        {
            // Unlike the ML1 wrapper, a running device is not stopped first; the reset below needs
            // production mode, a single-device page and DeepSleepMode.
            if (SetupFormView != null || isMultiSetup)
            {
                if (RunDevice)
                    deviceInfo.RunAfterSetup = RunDevice;

                PopulateSerialNumber();

                //actual setup
                PopulateSetup();

                //do soft reset
                if (SettingsFile.BaseSettings.ProductionMode && PropertiesTabPage != null && PropertiesTabPage.DeepSleepMode)
                    ((PicoLiteDevice)deviceInfo).Reset();
            }
        }

        protected override void PopulateSerialNumber()
        {
            // The serial number is only stored in the SetSN command; deviceInfo.SetSN is not
            // called here.
            if (!SettingsFile.BaseSettings.ProductionMode && !SettingsFile.BaseSettings.SupportMode)
                return;

            if (!isMultiSetup)
            {
                OpCodex.SetSN.SerialNumber = PropertiesTabPage.SN;
            }
        }
	}
}
