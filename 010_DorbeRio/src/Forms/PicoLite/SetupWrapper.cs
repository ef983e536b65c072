/*
 * Adapts the EC8xx setup wrapper to a device without a display by copying form values into the
 * shared OpCodex setup opcode. Setup returns at once unless a form view exists or a multi-setup is
 * in progress. It then optionally flags the device to run afterwards, fills the serial number in
 * production or support mode only, and runs PopulateSetup. The property step adds a timer run
 * time, and the sensor step handles only the alarm delay and the internal temperature sensor.
 */
using DataNetBase.Devices;
using DorbeRio.Settings;
using DorbeRio.OpCodes;
using DorbeRio.Definitions;
using DorbeRio.Forms.Common.Setup;
using DataNetBase.Sensors;
using AuxiliaryLibrary.MathLib;

namespace DorbeRio.Forms.PicoLite
{
	public class SetupWrapper : DorbeRio.Forms.EC8xx.SetupWrapper
	{
		public SetupWrapper(string UID, Devices.MicroXDevice deviceInfo)
			: base(UID, deviceInfo)
		{ }

		protected override bool supportsDisplay
		{
			get
			{
				return false;
			}
		}

		#region Perform Setup Methods
		protected override void PopulateSetup()
		{
			base.PopulateSetup();
		}
		protected override void PopulateProperties(Common.Setup.Properties PropertiesTabPage)
		{
			base.PopulateProperties(PropertiesTabPage);
			// After the base copies the common properties, the timer run time from the properties
			// tab is wrapped in the PicoLite time type.
			OpCodex.Setup.TimerRunTime = new OpCodes.PicoLite.Time(PropertiesTabPage.TimerRunTime); 
		}
		protected override void PopulateSensors()
		{
			// The base sensor step is not called, so only the alarm delay and the internal
			// temperature settings below reach the opcode.
			OpCodex.Setup.AlarmDelay = SensorsTabPage.AlarmDelay;

			SensorControl currSensor = null;

				// Without a temperature sensor only the alarm is switched off, and the other
				// internal temperature fields keep their previous values.
				if (deviceInfo.SensorInfoList[(int)SensorIndexEnum.TEMPERATURE].SensorExists)
				{
					currSensor = SensorsTabPage.GetSensor(SensorIndexEnum.TEMPERATURE.ToString());
					OpCodex.Setup.InternalTemperatureSensorActive = currSensor.Checked;
					OpCodex.Setup.InternalTemperatureAlarm.Active = currSensor.AlarmActivated;
					OpCodex.Setup.InternalTemperatureAlarm.TemperatureSensor = true;
					// Fahrenheit is read from the multi-setup tab when several devices are set up
					// at once, otherwise from the single properties tab.
					OpCodex.Setup.InternalTemperatureAlarm.Fahrenheit = isMultiSetup ?
						MultiPropertiesTabPage.Fahrenheit :
						PropertiesTabPage.Fahrenheit;
					OpCodex.Setup.InternalTemperatureAlarm.Low = (IntegerFraction)currSensor.LowAlarm;
					OpCodex.Setup.InternalTemperatureAlarm.High = (IntegerFraction)currSensor.HighAlarm;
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
		#endregion

        #region Main Methods

		public override void Setup(bool RunDevice)
		{
			if (SetupFormView == null && !isMultiSetup) return;
			// RunAfterSetup is only ever set to true here, so passing false leaves any earlier
			// value in place.
			if (RunDevice)
				deviceInfo.RunAfterSetup = RunDevice;
			
			PopulateSerialNumber();
			PopulateSetup();
		}
		protected override void PopulateSerialNumber()
		{
			// The serial number is written only in production or support mode, and never during
			// multi-setup.
			if (!SettingsFile.BaseSettings.ProductionMode && !SettingsFile.BaseSettings.SupportMode) return;

			if (!isMultiSetup)
				OpCodex.SetSN.SerialNumber = PropertiesTabPage.SN;
		}
        #endregion
    }
}
