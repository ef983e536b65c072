/*
 * Drives setup of an ML1 logger by copying values from the properties and sensors pages into
 * OpCodex.Setup and sending them with deviceInfo.Setup. Setup stops a running device, writes the
 * serial number when production or support mode allows it, then calls PopulateSetup. PopulateSetup
 * fills the properties, stops early if that step failed, and otherwise fills the sensors and
 * sends. ShowDialog builds the form through ShowSetupForm and loads the pages from the device.
 * Display, timer-run and boomerang population throw NotSupportedException.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DorbeRio;
using DorbeRio.Forms;
using DorbeRio.Forms.Common;
using DorbeRio.OpCodes;
using DorbeRio.Settings;
using DataNetBase.Devices;
using DataNetBase.Sensors;
using DorbeRio.Forms.Common.Setup;
using DorbeRio.Forms.ML1.Setup;
using AuxiliaryLibrary.MathLib;
using DorbeRio.Devices;

namespace DorbeRio.Forms.ML1
{
	/// <summary>
	/// Summary description for SetupWrapper.
	/// </summary>
	public class SetupWrapper : GenericSetup
	{
		private System.Windows.Forms.Button RestoreDefaultsButton;
		/// <summary>
		/// Set by PopulateProperties when copying page values throws; PopulateSetup clears it
		/// before each attempt and reads it right after.
		/// </summary>
		private bool propertiesFailed;
		/// <summary>
		/// Reports no display support; PopulateDisplay throws to match.
		/// </summary>
		protected override bool supportsDisplay { get { return false; } }

		public SetupWrapper(string UID, MicroXDevice deviceInfo)
			: base(UID, deviceInfo)
		{
		}
		
		protected override void PopulateSetup()
		{
			// SetupInProcess is true while the command is built and sent, and is cleared on both
			// the early return and the normal end.
			deviceInfo.SetupInProcess = true;
			propertiesFailed = false;
			// Multi-setup reads the shared multi-device properties page; single setup reads the
			// device's own page.
			PopulateProperties((isMultiSetup?MultiPropertiesTabPage:PropertiesTabPage));
			if (propertiesFailed)
			{
				deviceInfo.SetupInProcess = false;
				return;
			}
			// Sensors are filled only after the properties succeed, so a bad interval stops setup
			// before anything is sent.
			PopulateSensors();
			// Sends the command whose fields PopulateProperties and PopulateSensors have just
			// filled.
			deviceInfo.Setup();
			deviceInfo.SetupInProcess = false;
		}

		/// <summary>
		/// The serial number goes to the device at once through SetSN, while the comment is only
		/// stored in OpCodex.Setup.
		/// </summary>
		public override void PopulateDetails(string SerialNumber, string Comment)
		{
			OpCodex.SetSN.SerialNumber = SerialNumber;
			deviceInfo.SetSN();			
			OpCodex.Setup.Comment = Comment;
		}

		protected override void PopulateProperties(Common.Setup.Properties PropertiesTabPage)
		{
			try
			{
                OpCodex.Setup.CyclicMode				= PropertiesTabPage.CyclicRun;
				OpCodex.Setup.PushRun					= PropertiesTabPage.PushToRun;
				OpCodex.Setup.StopOnKeyPress			= PropertiesTabPage.StopOnKeyPress;
				OpCodex.Setup.Fahrenheit				= PropertiesTabPage.Fahrenheit;
				// Convert.ToUInt16 throws on non-numeric text or values above 65535; the catch
				// below reports that and sets propertiesFailed.
				OpCodex.Setup.Interval					= Convert.ToUInt16(PropertiesTabPage.Interval);
				OpCodex.Setup.Comment					= PropertiesTabPage.Comment;
				OpCodex.Setup.CurrentTime.Set(PropertiesTabPage.Time);
				OpCodex.Setup.UTC						= PropertiesTabPage.UTCByte;
				// A failure setting AveragePoints is ignored, so the remaining properties are
				// still copied.
				try
				{
					OpCodex.Setup.AveragePoints			= PropertiesTabPage.Averaging;
				}
				catch (Exception){}
				// Timer run is enabled only when the converted start time is Valid, so an invalid
				// time switches timer run off instead of failing.
				OpCodex.Setup.TimerRunTime				= new DorbeRio.OpCodes.ML1.Time(PropertiesTabPage.TimerRunTime);
                OpCodex.Setup.TimerRunEnabled			= PropertiesTabPage.TimerRun && OpCodex.Setup.TimerRunTime.Valid;
                OpCodex.Setup.TestMode = PropertiesTabPage.TestMode;
            }
			catch (Exception e)
			{
				// Any exception here stops PopulateSetup before the sensors are filled or the
				// command is sent.
				propertiesFailed = true;
				// When the failing method's name is "Interval", the user sees MSG1302 followed by
				// the interval text; any other failure shows the exception message.
				if(e.TargetSite.Name == "Interval")
					MessageBox.Show( SettingsFile.BaseSettings.GetString("MSG1302") + PropertiesTabPage.Interval);
				else
					MessageBox.Show( e.Message );
			}			
		}

		/// <summary>
		/// Each sensor is read from the page only if the device reports it exists, and the alarm
		/// delay is copied first in every case.
		/// </summary>
		protected override void PopulateSensors()
		{
            OpCodex.Setup.AlarmDelay = SensorsTabPage.AlarmDelay;

            SensorControl temperatureSensor = null;
            SensorControl humiditySensor = null;
            SensorControl externalSensor = null;
            
            //*InternalHumiditySensor
            if (deviceInfo.SensorInfoList[(int)SensorIndexEnum.InternalHumiditySensor].SensorExists)
			{
				humiditySensor = SensorsTabPage.GetSensor(SensorIndexEnum.InternalHumiditySensor.ToString());
				
				OpCodex.Setup.InternalHumiditySensorActive = humiditySensor.Checked;
				OpCodex.Setup.InternalHumidityAlarm.Active = humiditySensor.AlarmActivated;
				OpCodex.Setup.InternalHumidityAlarm.Low    = humiditySensor.LowAlarm;
				OpCodex.Setup.InternalHumidityAlarm.High   = humiditySensor.HighAlarm;				
			}
			else
			{
				// For a missing humidity sensor only the active flag is cleared; its alarm fields
				// keep whatever the command held.
				OpCodex.Setup.InternalHumiditySensorActive = false;
			}

            //*InternalTemperatureSensor
            if (deviceInfo.SensorInfoList[(int)SensorIndexEnum.InternalTemperatureSensor].SensorExists)
			{
                temperatureSensor = SensorsTabPage.GetSensor(SensorIndexEnum.InternalTemperatureSensor.ToString());

                OpCodex.Setup.InternalTemperatureSensorActive = temperatureSensor.Checked;
                OpCodex.Setup.InternalTemperatureAlarm.Active = temperatureSensor.AlarmActivated;
                OpCodex.Setup.InternalTemperatureAlarm.TemperatureSensor = true;
                // The alarm is marked as a temperature alarm and takes its unit from whichever
                // properties page is in use, multi or single.
                OpCodex.Setup.InternalTemperatureAlarm.Fahrenheit = isMultiSetup?MultiPropertiesTabPage.Fahrenheit:PropertiesTabPage.Fahrenheit;
                OpCodex.Setup.InternalTemperatureAlarm.Low = temperatureSensor.LowAlarm;
                OpCodex.Setup.InternalTemperatureAlarm.High = temperatureSensor.HighAlarm;
			}
			else
			{
				// For a missing temperature sensor only its alarm is switched off;
				// InternalTemperatureSensorActive is not touched.
				OpCodex.Setup.InternalTemperatureAlarm.Active = false;
			}

            //*DewPoint
            if (temperatureSensor != null && humiditySensor != null && temperatureSensor.Checked && humiditySensor.Checked)
			{
                try
                {
                    SensorControl dewpointSensor = SensorsTabPage.GetSensor(SensorIndexEnum.DewPoint.ToString());

                    OpCodex.Setup.DisplayDewPoint = dewpointSensor.Checked;
                    OpCodex.Setup.DewPointAlarm.TemperatureSensor = true;
                    OpCodex.Setup.DewPointAlarm.Fahrenheit = isMultiSetup ? MultiPropertiesTabPage.Fahrenheit : PropertiesTabPage.Fahrenheit;
                    OpCodex.Setup.DewPointAlarm.Low = dewpointSensor.LowAlarm;
                    OpCodex.Setup.DewPointAlarm.High = dewpointSensor.HighAlarm;
                }
                catch (Exception) { deviceInfo.Log("DewPoint sensor was not found on SensorsTabPage"); }
            }
			else
			{
                OpCodex.Setup.DisplayDewPoint = false;
			}

			if (deviceInfo.SensorInfoList[(int)SensorIndexEnum.ExternalSensor].SensorExists)
			{
                externalSensor = SensorsTabPage.GetSensor(SensorIndexEnum.ExternalSensor.ToString());
				
				// The assignment inside the condition stores the checkbox state and also decides
				// whether type, alarm and sensor information are copied.
				if (OpCodex.Setup.ExternalSensorActive = externalSensor.Checked)
				{
                    OpCodex.Setup.ExternalSensorType = SensorsTabPage.ExternalSensorType;
                    // The alarm is fetched for the type just stored, so the type must be set
                    // first.
                    OpCodex.Setup.ExternalSensorAlarm = SensorsTabPage.GetExternalSensorAlarm(OpCodex.Setup.ExternalSensorType);

                    //add SystemSensorInformation to setup
                    if (SensorsTabPage.ExternalSensor.UserDefinedSensor)
                        OpCodex.SetDefinedSensor.ExternalSensorInfo = (SystemSensorInformation)SensorInformation.Create(SensorsTabPage.ExternalSensor, deviceInfo.AlarmDelayWorker_DoWork);
                    else
                        OpCodex.SetDefinedSensor.ExternalSensorInfo = null;
				}															
			}
			else
			{
				OpCodex.Setup.ExternalSensorActive = false;
			}

            // This check runs even when the external sensor is absent or unchecked, so it logs
            // whatever type the command already holds.
            if (OpCodex.Setup.ExternalSensorType == ExternalSensorTypeEnum.INVALID)
                deviceInfo.Log("Error with ExternalSensorType");
		}

		protected override void PopulateDisplay()
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Both shorter overloads end in the four-argument ShowDialog, passing null for the missing
		/// arguments.
		/// </summary>
		public override void ShowDialog(bool Autorun, bool RunAfterSetup)
		{
            ShowDialog(null, Autorun, RunAfterSetup);		
		}

        public override void ShowDialog(GenericSetup[] MultiSetupWrappers, bool Autorun, bool RunAfterSetup)
        {
            ShowDialog(MultiSetupWrappers, Autorun, RunAfterSetup, null);		
		}

        /// <summary>
        /// Applies the fixed profile to each page that exists; the casts need the pages to be the
        /// ML1 Properties and Sensors types.
        /// </summary>
        protected void RestoreDefaultsButton_Click(object sender, EventArgs e)
        {
            if(PropertiesTabPage != null)
                ((DorbeRio.Forms.ML1.Setup.Properties)PropertiesTabPage).JalneriaRestoreDefaults();
            if(MultiPropertiesTabPage != null)
                ((DorbeRio.Forms.ML1.Setup.Properties)MultiPropertiesTabPage).JalneriaRestoreDefaults();
            if (SensorsTabPage != null)
                ((DorbeRio.Forms.ML1.Setup.Sensors)SensorsTabPage).JalneriaRestoreDefaults();
        }

        public override void ShowDialog(GenericSetup[] MultiSetupWrappers, bool Autorun, bool RunAfterSetup, SensorInformation SensorInfo)
        {
            // Inside the callback the pages are loaded from the device first, and a given
            // SensorInfo is applied to the sensors page after that.
            ShowSetupForm(MultiSetupWrappers, Autorun, RunAfterSetup, () =>
            {
                InitializeSetupPages();
                InitializeTagPages();
                if (SensorInfo != null) InitializeSensorSetup(SensorInfo);
            });
        }

        private void InitializeSensorSetup(SensorInformation SensorInfo)
		{
            SensorsTabPage.Setup(SensorInfo);
		}

        protected override void PopulateTimerRun()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Left empty; pages are filled only through InitializeTagPages.
        /// </summary>
        protected override void InitializeSetupPages()
        {            
        }

        private void InitializeTagPages()
        {
            if (MultiPropertiesTabPage != null)
                MultiPropertiesTabPage.Initialize(deviceInfo);

            if (PropertiesTabPage != null)
                PropertiesTabPage.Initialize(deviceInfo);

            if (SensorsTabPage != null)
                SensorsTabPage.Initialize(deviceInfo);			
		}

        protected override void SetMultiSetupPages(GenericSetupPage[] SetupPages)
        {
            // Picks the first ML1 Properties page whose isMultiSetup is true; if there is none,
            // ToArray()[0] throws IndexOutOfRangeException.
            MultiPropertiesTabPage = (DorbeRio.Forms.ML1.Setup.Properties)SetupPages.Cast<GenericSetupPage>().Where<GenericSetupPage>(multisetuppage => multisetuppage is DorbeRio.Forms.ML1.Setup.Properties &&
                ((multisetuppage as DorbeRio.Forms.ML1.Setup.Properties).isMultiSetup == true)).ToArray()[0];
            // The first ML1 Sensors page in the array becomes the sensors page for the
            // multi-setup.
            SensorsTabPage = (DorbeRio.Forms.ML1.Setup.Sensors)SetupPages.Cast<GenericSetupPage>().Where<GenericSetupPage>(sensorsetuppage => sensorsetuppage is DorbeRio.Forms.ML1.Setup.Sensors).ToArray()[0];
        }

        protected override void PopulateMultiDetails()
        {
            this.MultiDetailsTagPage.PopulateMultiDetails();
        }

        protected override void PopulateBoomerang()
        {
            throw new NotSupportedException();
        }

        public override void Setup(bool RunDevice)
        {
            // Acts only when a setup form exists or this is part of a multi-setup; otherwise
            // nothing is sent.
            if (SetupFormView != null || isMultiSetup)
            {
                // A running device is stopped before its serial number and setup are written.
                if (deviceInfo.Running)
                    Stop();

                // RunAfterSetup is only ever set to true here; passing false keeps the device's
                // existing value.
                if (RunDevice)
                    deviceInfo.RunAfterSetup = RunDevice;

                PopulateSerialNumber();

                PopulateSetup();
            }
        }

        protected override void PopulateSerialNumber()
        {
            // The serial number is written only in production or support mode and only for single
            // setup; multi-setup serial numbers go through PopulateDetails.
            if (!SettingsFile.BaseSettings.ProductionMode && !SettingsFile.BaseSettings.SupportMode)
                return;

            if (!isMultiSetup)
            {
                OpCodex.SetSN.SerialNumber = PropertiesTabPage.SN;
                deviceInfo.SetSN();
            }
        }
        protected override void Download()
        {
            deviceInfo.DownloadAnew();
        }

        protected override void Run()
        {
            deviceInfo.Run();
        }

        protected override void Stop()
        {
            deviceInfo.Stop();
        }

        protected override void GetStatus()
        {
            deviceInfo.GetStatus();
        }

        protected void Save()
        {
        }
    }
}
