/*
 * Setup wrapper for BT06 devices that builds the tab pages and copies their values into the
 * OpCodex setup and boomerang structures. InitializeSetupPages creates the pages. Setup then runs
 * PopulateSetup (properties, then sensors) and PopulateBoomerang, and only after that calls
 * deviceInfo.Setup. In a multi-device setup, MultiPropertiesTabPage takes the place of
 * PropertiesTabPage throughout. UpdateSensors runs the other way, loading the sensor page from
 * OpCodex.Status, and RestoreDefaultsButton_Click resets whichever pages exist.
 */
using System;
using System.Windows.Forms;

using AuxiliaryLibrary.MathLib;

using DataNetBase.Devices;
using DataNetBase.Sensors;
using DataNetBase.Settings;

using CFR;


using DorbeRio.Devices;
using DorbeRio.Settings;
using DorbeRio.Forms.Common.Setup;

namespace DorbeRio.Forms.BT06
{
	public class SetupWrapper : EC8xx.SetupWrapper
	{
 		private Button RestoreDefaultsButton;

		protected override bool supportsDisplay => false;

		public SetupWrapper(string UID, MicroXDevice deviceInfo)
			: base(UID, deviceInfo)
		{
		}

		protected override void PopulateProperties(Common.Setup.Properties PropertiesTabPage)
		{
			this.OpCodex.Setup.Fahrenheit = PropertiesTabPage.Fahrenheit;
			// Convert.ToUInt16 throws an OverflowException when the interval lies outside 0 to
			// 65535.
			this.OpCodex.Setup.Interval = Convert.ToUInt16(PropertiesTabPage.Interval);
			// Comment and serial number belong to one device, so a multi-device setup leaves them
			// in OpCodex as they are.
			if (!this.isMultiSetup)
			{
				this.OpCodex.Setup.Comment = PropertiesTabPage.Comment;
				this.OpCodex.SetSN.SerialNumber = PropertiesTabPage.SN;
			}
			this.OpCodex.Setup.CurrentTime.Set(PropertiesTabPage.Time);
			this.OpCodex.Setup.UTC = PropertiesTabPage.UTCByte;

            // Not moved to the appropriate place here because SetupWrapper redefines PopulateProperties
            this.OpCodex.Setup.ShowMinMax = PropertiesTabPage.ShowMinMax;
            this.OpCodex.Setup.ShowPast24HMinMax = PropertiesTabPage.ShowPast24HMinMax;
        }

		protected override void PopulateDisplay()
		{
            base.PopulateDisplay();
            // Base display values are copied first; the LED flag then comes from the display
            // page's EnableLEDOnAlarm after a cast to the ML2 display type.
            this.OpCodex.Setup.EnableLEDOnAlarm = (this.DisplayTabPage as DorbeRio.Forms.ML2.Setup.Display).EnableLEDOnAlarm;
		}

		public override void Setup(bool RunDevice)
		{
			// Nothing is populated or sent unless a setup form is open or this is a multi-device
			// setup.
			if ((this.SetupFormView != null) || this.isMultiSetup)
			{
				// RunAfterSetup is only ever raised here, so Setup(false) leaves any earlier true
				// value in place.
				if (RunDevice)
					this.deviceInfo.RunAfterSetup = RunDevice;
				// Both Populate calls must fill OpCodex before deviceInfo.Setup is called.
				this.PopulateSetup();
				this.PopulateBoomerang();
				this.deviceInfo.Setup();
			}
		}

		protected override void PopulateSetup()
		{
			// PopulateSensors repeats the same multi-or-single choice when it reads the Fahrenheit
			// flag.
			this.PopulateProperties(this.isMultiSetup ? this.MultiPropertiesTabPage : this.PropertiesTabPage);
			this.PopulateSensors();
		}

		protected override void PopulateBoomerang()
		{
			// Resetting first means a device without a boomerang page ends up with reset boomerang
			// settings instead of whatever was there before.
			this.OpCodex.SetBoomerang.Reset();
			if (this.BoomerangTabPage == null)
				return;
			// A CFR database entry is added only when CFR mode is on and the page reports an
			// active CFR action; it records the reason entered on the page.
			if (DorbeRio.Settings.SettingsFile.BaseSettings.CFRMode && this.BoomerangTabPage.CFRActionInfo.Active)
				DataNetBase.Settings.SettingsFile.CFRDB.AddActionToDataBase(DataBaseActions.Boomerang, this.BoomerangTabPage.CFRActionInfo.CFRReason, this.deviceInfo.SerialNumber, string.Empty, this.deviceInfo.DeviceNameInformationStringForDB);
			this.OpCodex.Setup.BoomerangActive = this.BoomerangTabPage.BoomerangActive;
			// Contacts are copied only when boomerang is active; otherwise the boomerang block is
			// reset a second time.
			if (this.OpCodex.Setup.BoomerangActive)
			{
				this.OpCodex.SetBoomerang.Contacts = this.BoomerangTabPage.ContactInfos;
			}
			else
				this.OpCodex.SetBoomerang.Reset();
		}

		protected override void PopulateSensors()
		{
			// Sensors are looked up by enum name; for example,
			// SensorIndexEnum.InternalTemperature.ToString() gives "InternalTemperature".
			this.OpCodex.Setup.AlarmDelay = this.SensorsTabPage.AlarmDelay;
			SensorControl internalTemperatureSensorTabPage = null;
			SensorControl internalHumiditySensorTabPage = null;

			internalTemperatureSensorTabPage = this.SensorsTabPage.GetSensor(SensorIndexEnum.InternalTemperature.ToString());
			this.OpCodex.Setup.InternalTemperatureSensorActive = internalTemperatureSensorTabPage.Checked;
			this.OpCodex.Setup.InternalTemperatureAlarm.Active = internalTemperatureSensorTabPage.AlarmActivated;
			this.OpCodex.Setup.InternalTemperatureAlarm.TemperatureSensor = true;
			this.OpCodex.Setup.InternalTemperatureAlarm.Fahrenheit = this.isMultiSetup ? this.MultiPropertiesTabPage.Fahrenheit : this.PropertiesTabPage.Fahrenheit;
			// The page holds alarm limits as text (UpdateSensors writes them with ToString). The
			// explicit IntegerFraction conversion turns them back into device values.
			this.OpCodex.Setup.InternalTemperatureAlarm.Low = (IntegerFraction)internalTemperatureSensorTabPage.LowAlarm;
			this.OpCodex.Setup.InternalTemperatureAlarm.High = (IntegerFraction)internalTemperatureSensorTabPage.HighAlarm;

			internalHumiditySensorTabPage = this.SensorsTabPage.GetSensor(SensorIndexEnum.InternalHumidity.ToString());
			this.OpCodex.Setup.InternalHumiditySensorActive = internalHumiditySensorTabPage.Checked;
			this.OpCodex.Setup.InternalHumidityAlarm.Active = internalHumiditySensorTabPage.AlarmActivated;
			// TemperatureSensor is false for humidity, yet the Fahrenheit flag is still copied
			// from the properties page.
			this.OpCodex.Setup.InternalHumidityAlarm.TemperatureSensor = false;
			this.OpCodex.Setup.InternalHumidityAlarm.Fahrenheit = this.isMultiSetup ? this.MultiPropertiesTabPage.Fahrenheit : this.PropertiesTabPage.Fahrenheit;
			this.OpCodex.Setup.InternalHumidityAlarm.Low = (IntegerFraction)internalHumiditySensorTabPage.LowAlarm;
			this.OpCodex.Setup.InternalHumidityAlarm.High = (IntegerFraction)internalHumiditySensorTabPage.HighAlarm;
		}

		protected void UpdateSensors()
		{
			this.SensorsTabPage.AlarmDelay = this.OpCodex.Status.AlarmDelay;
			SensorControl internalTemperatureSensorTabPage = null;
			SensorControl internalHumiditySensorTabPage = null;

			internalTemperatureSensorTabPage = this.SensorsTabPage.GetSensor(SensorIndexEnum.InternalTemperature.ToString());
			// Setting Checked to true before the status value means an inactive sensor still goes
			// through a change from true to false.
			internalTemperatureSensorTabPage.Checked = true;
			internalTemperatureSensorTabPage.Checked = this.OpCodex.Status.InternalTemperatureSensorActive;
			internalTemperatureSensorTabPage.AlarmActivated = this.OpCodex.Status.InternalTemperatureAlarm.Active;
			internalTemperatureSensorTabPage.LowAlarm = this.OpCodex.Status.InternalTemperatureAlarm.Low.ToString();
			internalTemperatureSensorTabPage.HighAlarm = this.OpCodex.Status.InternalTemperatureAlarm.High.ToString();
			internalTemperatureSensorTabPage.SensorInfo.LowAlarmValue = this.OpCodex.Status.InternalTemperatureAlarm.Low.ToFloat();
			internalTemperatureSensorTabPage.SensorInfo.HighAlarmValue = this.OpCodex.Status.InternalTemperatureAlarm.High.ToFloat();
			// Both the low and high alarm flags follow the single Active flag of the device alarm.
			internalTemperatureSensorTabPage.SensorInfo.ActiveLowAlarm = this.OpCodex.Status.InternalTemperatureAlarm.Active;
			internalTemperatureSensorTabPage.SensorInfo.ActiveHighAlarm = this.OpCodex.Status.InternalTemperatureAlarm.Active;
			// Only the temperature sensor gets the unit update; the humidity block below has no
			// such call.
			internalTemperatureSensorTabPage.UpdateTemperatureUnit(this.OpCodex.Status.Fahrenheit);

			internalHumiditySensorTabPage = this.SensorsTabPage.GetSensor(SensorIndexEnum.InternalHumidity.ToString());
			internalHumiditySensorTabPage.Checked = true;
			internalHumiditySensorTabPage.Checked = this.OpCodex.Status.InternalHumiditySensorActive;
			internalHumiditySensorTabPage.AlarmActivated = this.OpCodex.Status.InternalHumidityAlarm.Active;
			internalHumiditySensorTabPage.LowAlarm = this.OpCodex.Status.InternalHumidityAlarm.Low.ToString();
			internalHumiditySensorTabPage.HighAlarm = this.OpCodex.Status.InternalHumidityAlarm.High.ToString();
			internalHumiditySensorTabPage.SensorInfo.LowAlarmValue = this.OpCodex.Status.InternalHumidityAlarm.Low.ToFloat();
			internalHumiditySensorTabPage.SensorInfo.HighAlarmValue = this.OpCodex.Status.InternalHumidityAlarm.High.ToFloat();
			internalHumiditySensorTabPage.SensorInfo.ActiveLowAlarm = this.OpCodex.Status.InternalHumidityAlarm.Active;
			internalHumiditySensorTabPage.SensorInfo.ActiveHighAlarm = this.OpCodex.Status.InternalHumidityAlarm.Active;
		}

		protected void RestoreDefaultsButton_Click(object sender, EventArgs e)
		{
			// Each page is reset only if it was created, since single and multi setups create
			// different properties pages.
			if (this.PropertiesTabPage != null) (this.PropertiesTabPage as DorbeRio.Forms.ML2.Setup.Properties).JalneriaRestoreDefaults();
			if (this.MultiPropertiesTabPage != null) (this.MultiPropertiesTabPage as DorbeRio.Forms.ML2.Setup.Properties).JalneriaRestoreDefaults();
			if (this.SensorsTabPage != null) (this.SensorsTabPage as DorbeRio.Forms.ML2.Setup.Sensors).JalneriaRestoreDefaults();
		}

		protected override void InitializeSetupPages()
		{
			// The sensors page must exist first, because both properties constructors are handed a
			// delegate bound to its GetNumberOfActiveSensors.
			this.SensorsTabPage = new Forms.BT06.Setup.Sensors();
            // Without boomerang support no boomerang page is created here, and PopulateBoomerang
            // then only resets the boomerang settings.
            if (this.deviceInfo.DeviceSupportsBoomerang)
                this.BoomerangTabPage = new Forms.BT06.Setup.Boomerang();
			if (this.isMultiSetup)
			{
				this.MultiPropertiesTabPage = new Forms.BT06.Setup.Properties(true, this.EnableSetupAndRun, this.SensorsTabPage.GetNumberOfActiveSensors);
				this.MultiDetailsTagPage = new Forms.BT06.Setup.MultiDetails();
			}
			else
			{
				this.PropertiesTabPage = new Forms.BT06.Setup.Properties(false, this.EnableSetupAndRun, this.SensorsTabPage.GetNumberOfActiveSensors);
			}
		}
	}
}
