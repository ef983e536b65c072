/*
 * Runs the EC8xx setup dialog for one device or a batch of devices: it builds the tab pages, loads
 * them from the device, and later copies the user's choices into the OpCodex command objects
 * before asking the device to apply them. ShowDialog creates and loads the pages through
 * ShowSetupForm. Setup then writes the serial number, properties, sensors, display, boomerang,
 * timer run and Wi-Fi settings in that order. Multi-setup reads MultiPropertiesTabPage, created
 * here or taken from shared pages by SetMultiSetupPages, while single setup reads
 * PropertiesTabPage. populatePropertiesFailed, set by PopulateProperties, stops PopulateSetup
 * before any sensor, display or boomerang values are written or the device setup is sent.
 */
using System;
using System.Linq;

namespace DorbeRio.Forms.EC8xx
{
    public class SetupWrapper : Common.GenericSetup
    {
        /// <summary>
        /// Multi-setup holds when ShowDialog got a wrapper list, or when a multi-properties page
        /// was assigned, for example through SetMultiSetupPages without ShowDialog.
        /// </summary>
        public override bool isMultiSetup { get { return isMultiSetupWrappers || MultiPropertiesTabPage != null; } }
        protected bool isMultiSetupWrappers { get { return multiSetupWrappers != null; } }

        /// <summary>
        /// Set by each ShowDialog overload; the two-argument overload stores null, which means
        /// single setup.
        /// </summary>
        private Common.GenericSetup[] multiSetupWrappers = null;

        private bool populatePropertiesFailed = false;

        /// <summary>
        /// Boomerang needs both hardware and firmware support, while the display page is always
        /// populated.
        /// </summary>
        protected override bool supportsBoomerang { get { return deviceInfo.DeviceSupportsBoomerang && deviceInfo.FWSupportsBoomerang; } }
        protected override bool supportsDisplay { get { return true; } }

        public SetupWrapper(string UID, Devices.MicroXDevice deviceInfo)
            : base(UID, deviceInfo)
        {
        }

        protected override void PopulateSetup()
        {
            // Single setup only: the serial number comes from the properties page with a null
            // comment, and PopulateProperties then overwrites the comment with the page's text.
            if(!isMultiSetup) PopulateDetails(PropertiesTabPage.SN, null);
            PopulateProperties(isMultiSetup ? MultiPropertiesTabPage : PropertiesTabPage);
            // A failed properties read, such as a bad interval, leaves the remaining steps undone
            // and deviceInfo.Setup is not called.
            if (populatePropertiesFailed) return;

            PopulateSensors();

            if(supportsDisplay) PopulateDisplay();
            
            if (supportsBoomerang) PopulateBoomerang();

            // The device setup is sent only after every Populate step; boomerang info follows it
            // only when the boomerang page is active.
            deviceInfo.Setup();

            if(supportsBoomerang && BoomerangTabPage.BoomerangActive)
            {
                deviceInfo.SetBoomerangInfo();
            }
        }

        public override void PopulateDetails(string SerialNumber, string Comment)
        {
            // The serial number is always stored in the command, but it is sent to the device only
            // in production or support mode.
            OpCodex.SetSN.SerialNumber = SerialNumber;
            if (Settings.SettingsFile.BaseSettings.ProductionMode || Settings.SettingsFile.BaseSettings.SupportMode)
                deviceInfo.SetSN();

            OpCodex.Setup.Comment = Comment;
        }

        protected override void PopulateProperties(Common.Setup.Properties PropertiesTabPage)
        {
            // The flag is cleared on each call, so a retry after correcting the input can proceed.
            populatePropertiesFailed = false;
            try
            {
                OpCodex.Setup.CyclicMode = PropertiesTabPage.CyclicRun;
                OpCodex.Setup.PushRun = PropertiesTabPage.PushToRun;
                OpCodex.Setup.StopOnKeyPress = PropertiesTabPage.StopOnKeyPress;
                OpCodex.Setup.Fahrenheit = PropertiesTabPage.Fahrenheit;
                // Convert.ToUInt16 throws for non-numeric text or values above 65535 (for example
                // "70000"), which skips every later assignment and lands in the catch.
                OpCodex.Setup.Interval = Convert.ToUInt16(PropertiesTabPage.Interval);

                // ¡PropertiesTabPage.SerialNumber & PropertiesTabPage.Comment only apply for 1 device Setups (never multiSetup)!
                if(!isMultiSetup)
                {
                    OpCodex.Setup.Comment = PropertiesTabPage.Comment;
                    OpCodex.SetSN.SerialNumber = PropertiesTabPage.SN;
                }

                OpCodex.Setup.CurrentTime.Set(PropertiesTabPage.Time);
                OpCodex.Setup.UTC = PropertiesTabPage.UTCByte;
                // A failing averaging value is ignored so that it alone doesn't abort the
                // properties.
                try { OpCodex.Setup.AveragePoints = PropertiesTabPage.Averaging; }
                catch (Exception) { }

                // automatic timer run bit
                OpCodex.Setup.TimerRunTime = new DorbeRio.OpCodes.EC8xx.Time(PropertiesTabPage.TimerRunTime);
                // Timer run is enabled only if the page box is checked and the converted time is
                // valid.
                OpCodex.Setup.TimerRunEnabled = PropertiesTabPage.TimerRun && OpCodex.Setup.TimerRunTime.Valid;

                // test mode bit
                OpCodex.Setup.TestMode = PropertiesTabPage.TestMode;

                // stop on disconnect preference
                OpCodex.Setup.StopOnDisconnect = PropertiesTabPage.StopOnDisconnect;

                // deep sleep mode preference
                OpCodex.Setup.DeepSleepMode = PropertiesTabPage.DeepSleepMode;

                ((OpCodex.SetMemorySize as OpCodes.EC8xx.SetMemorySize)).MemorySize = PropertiesTabPage.SelectedMemorySize.Type;

                
            }
            catch (Exception e)
            {
                populatePropertiesFailed = true;
                // An exception whose throwing member is named "Interval" shows the interval
                // message with the entered text; any other shows the exception's own message.
                if (e.TargetSite.Name == "Interval") System.Windows.Forms.MessageBox.Show(Settings.SettingsFile.BaseSettings.GetString("MSG1302") + PropertiesTabPage.Interval);
                else System.Windows.Forms.MessageBox.Show(e.Message);
            }
        }

        protected override void PopulateSensors()
        {
            // Each sensor block below is written only for sensors the device reports as existing;
            // absent ones are marked inactive.
            OpCodex.Setup.AlarmDelay = SensorsTabPage.AlarmDelay;

            Common.Setup.SensorControl temperatureSensor = null;
            Common.Setup.SensorControl humiditySensor = null;
            Common.Setup.SensorControl externalSensor = null;

            // internal humidity - don't even try to populate if the device doesn't support humidity
            if (deviceInfo.SensorInfoList[(int)DataNetBase.Sensors.SensorIndexEnum.InternalHumiditySensor].SensorExists)
            {
                humiditySensor = SensorsTabPage.GetSensor(DataNetBase.Sensors.SensorIndexEnum.InternalHumiditySensor.ToString());
                OpCodex.Setup.InternalHumiditySensorActive = humiditySensor.Checked;
                OpCodex.Setup.InternalHumidityAlarm.Active = humiditySensor.AlarmActivated;
                OpCodex.Setup.InternalHumidityAlarm.Low = humiditySensor.LowAlarm;
                OpCodex.Setup.InternalHumidityAlarm.High = humiditySensor.HighAlarm;
            }
            else
            {
                OpCodex.Setup.InternalHumiditySensorActive = false;
            }

            // internal temperature - don't even try to populate if the device doesn't support temperature
            if (deviceInfo.SensorInfoList[(int)DataNetBase.Sensors.SensorIndexEnum.InternalTemperatureSensor].SensorExists)
            {
                temperatureSensor = SensorsTabPage.GetSensor(DataNetBase.Sensors.SensorIndexEnum.InternalTemperatureSensor.ToString());
                OpCodex.Setup.InternalTemperatureSensorActive = temperatureSensor.Checked;
                OpCodex.Setup.InternalTemperatureAlarm.Active = temperatureSensor.AlarmActivated;
                OpCodex.Setup.InternalTemperatureAlarm.TemperatureSensor = true;
                // The alarm unit follows the Fahrenheit choice on whichever properties page is in
                // use.
                OpCodex.Setup.InternalTemperatureAlarm.Fahrenheit = isMultiSetup ? MultiPropertiesTabPage.Fahrenheit : PropertiesTabPage.Fahrenheit;
                OpCodex.Setup.InternalTemperatureAlarm.Low = temperatureSensor.LowAlarm;
                OpCodex.Setup.InternalTemperatureAlarm.High = temperatureSensor.HighAlarm;
            }
            else
            {
                OpCodex.Setup.InternalTemperatureSensorActive = false;
            }

            // DewPoint - only show this if temperature (obviously) & humidity are also on
            if (temperatureSensor != null && humiditySensor != null)
            {
                if (temperatureSensor.Checked && humiditySensor.Checked)
                {
                    try
                    {
                        Common.Setup.SensorControl dewpointSensor = SensorsTabPage.GetSensor(DataNetBase.Sensors.SensorIndexEnum.DewPoint.ToString());
                        OpCodex.Setup.DisplayDewPoint = dewpointSensor.Checked;
                        OpCodex.Setup.DewPointAlarm.Active = dewpointSensor.AlarmActivated;
                        OpCodex.Setup.DewPointAlarm.TemperatureSensor = true;
                        OpCodex.Setup.DewPointAlarm.Fahrenheit = isMultiSetup ? MultiPropertiesTabPage.Fahrenheit : PropertiesTabPage.Fahrenheit;
                        OpCodex.Setup.DewPointAlarm.Low = dewpointSensor.LowAlarm;
                        OpCodex.Setup.DewPointAlarm.High = dewpointSensor.HighAlarm;
                    }
                    catch (Exception)
                    {
                        // If the page has no dew point control, the miss is logged and the dew
                        // point settings keep their previous values.
                        deviceInfo.Log("DewPoint sensor was not found on SensorsTabPage");
                    }
                }
                else
                {
                    OpCodex.Setup.DisplayDewPoint = false;
                }
            }
            else
            {
                OpCodex.Setup.DisplayDewPoint = false;
            }

            // external sensor - check if the device supports an external sensor port
            if (deviceInfo.SensorInfoList[(int)DataNetBase.Sensors.SensorIndexEnum.ExternalSensor].SensorExists)
            {
                externalSensor = SensorsTabPage.GetSensor(DataNetBase.Sensors.SensorIndexEnum.ExternalSensor.ToString());
                DataNetBase.Sensors.SensorInformation sensorInfo = Settings.SettingsFile.BaseSettings.DefinedSensorList.FindUserDefinedSensorIndex(externalSensor.SensorInfo, false);

                OpCodex.Setup.UserDefined = externalSensor.SensorInfo.UserDefinedSensor;
                // The assignment both stores the checked state and branches on it; when unchecked,
                // the type, unit, alarm and defined-sensor values are left unchanged.
                if ((OpCodex.Setup.ExternalSensorActive = externalSensor.Checked))
                {
                    OpCodex.Setup.ExternalSensorType = SensorsTabPage.ExternalSensorType;
                    OpCodex.Setup.ExternalSensorUnit = SensorsTabPage.ExternalSensorTypeUnit;
                    OpCodex.Setup.ExternalSensorAlarm = SensorsTabPage.GetExternalSensorAlarm(OpCodex.Setup.ExternalSensorType);

                    if (SensorsTabPage.ExternalSensor.UserDefinedSensor)
                    {
                        // For user-defined sensors a SystemSensorInformation is built from the
                        // page's sensor and its gain and offset are computed, passing the MivaraV2
                        // support flag; otherwise the defined sensor is cleared.
                        OpCodex.SetDefinedSensor.ExternalSensorInfo = (DataNetBase.Sensors.SystemSensorInformation)DataNetBase.Sensors.SensorInformation.Create(SensorsTabPage.ExternalSensor, deviceInfo.AlarmDelayWorker_DoWork);
                        OpCodex.SetDefinedSensor.ExternalSensorInfo.CalculateGainOffset(deviceInfo.SupportsMivaraV2);
                    }
                    else OpCodex.SetDefinedSensor.ExternalSensorInfo = null;
                }
            }
            else
            {
                OpCodex.Setup.ExternalSensorActive = false;
            }
        }

        protected override void PopulateBoomerang()
        {
            // reset first
            OpCodex.SetBoomerang.Reset();

            // CFRSettings
            if (Settings.SettingsFile.BaseSettings.CFRMode && BoomerangTabPage.CFRActionInfo.Active)
                DataNetBase.Settings.SettingsFile.CFRDB.AddActionToDataBase(CFR.DataBaseActions.ConfigurationConfigurationBoomerang,
                    BoomerangTabPage.CFRActionInfo.CFRReason,
                    deviceInfo.SerialNumber,
                    "",
                    deviceInfo.DeviceNameInformationStringForDB);
            
            // When CFR mode and the page's CFR action are active, an audit entry has already been
            // added before this point.
            OpCodex.Setup.BoomerangActive = BoomerangTabPage.BoomerangActive;

            if (OpCodex.Setup.BoomerangActive)
            {
                OpCodex.SetBoomerang.Author = BoomerangTabPage.Author;
                OpCodex.SetBoomerang.Comment = BoomerangTabPage.Comment;
                OpCodex.SetBoomerang.Contacts = BoomerangTabPage.ContactInfos;

                OpCodex.SetBoomerang.PredefinedTimeZone = BoomerangTabPage.PredefinedTimeZoneEnabled;
                // The offset is shifted by 12 to fit a byte, so UTC -5 is stored as 7 and +3 as
                // 15; a result outside 0..255 makes Convert.ToByte throw.
                OpCodex.SetBoomerang.UTC = Convert.ToByte(BoomerangTabPage.UTC + 12);
                // The command holds a Celsius flag, so the page's Fahrenheit choice is inverted.
                OpCodex.SetBoomerang.ShowTemperatureInCelsius = !BoomerangTabPage.Fahrenheit;
                OpCodex.SetBoomerang.DisplayAlarmLevels = BoomerangTabPage.DisplayAlarmLevels;
            }
            else OpCodex.SetBoomerang.Reset();
        }

        protected override void PopulateDisplay()
        {
            // GetLCDConfiguration throws when no LCD option is checked, and the exception
            // propagates out of PopulateSetup.
            OpCodex.Setup.LCDConfiguration = GetLCDConfiguration();
            OpCodex.Setup.LEDBlinkOnExternalSensorAlarm = DisplayTabPage.LEDExternalSensorAlarmChecked;
            OpCodex.Setup.LEDBlinkOnInternalHumidityAlarm = DisplayTabPage.LEDInternalHumidityAlarmChecked;
            OpCodex.Setup.LEDBlinkOnInternalTemperatureAlarm = DisplayTabPage.LEDInternalTemperatureAlarmChecked;
            OpCodex.Setup.RedLEDBlinkOnNormalized = DisplayTabPage.LEDNormalizedChecked;
        }

        protected void PopulateComm()
        {
            string name = "";
            string ip = "";
            int port = 0;
            string enc = "";

            // The Wi-Fi values are applied and CommSetup is called only when the returned
            // encryption string is non-empty; that string is stored as the Wi-Fi password.
            CommSetupTabPage.GetWifiParams(ref name, ref enc, ref ip, ref port);
            if (enc != "")
            {
                deviceInfo.ComParams.WifiNetworkName = name;
                deviceInfo.ComParams.WifiIPAdrress = ip;
                deviceInfo.ComParams.WifiPort = port;
                deviceInfo.ComParams.WifiPassword = enc;
                deviceInfo.CommSetup();
            }
        }

        protected OpCodes.Generic.Setup.LCDConfigurationEnum GetLCDConfiguration()
        {
            // The options are tested in this order, so the first checked one wins.
            if (DisplayTabPage.AlwaysOnChecked) return OpCodes.Generic.Setup.LCDConfigurationEnum.AlwaysOn;
            else if (DisplayTabPage.OnFor30sChecked) return OpCodes.Generic.Setup.LCDConfigurationEnum.OnFor30Sec;
            else if (DisplayTabPage.OnFor60sChecked) return OpCodes.Generic.Setup.LCDConfigurationEnum.OnFor60Sec;
            else if (DisplayTabPage.OnFor120sChecked) return OpCodes.Generic.Setup.LCDConfigurationEnum.OnFor120Sec;
            else throw new Exception("Invalid LCD Configuration");
        }

        public override void ShowDialog(bool Autorun, bool RunAfterSetup)
        {
            // The cast selects the array overload, giving a single-device setup.
            ShowDialog((Common.GenericSetup[])null, Autorun, RunAfterSetup);
        }

        public override void ShowDialog(Common.GenericSetup[] MultiSetupWrappers, bool Autorun, bool RunAfterSetup)
        {
            multiSetupWrappers = MultiSetupWrappers;
            ShowDialog(MultiSetupWrappers, Autorun, RunAfterSetup, null);
        }

        public override void ShowDialog(Common.GenericSetup[] MultiSetupWrappers, bool Autorun, bool RunAfterSetup, DataNetBase.Sensors.SensorInformation SensorInfo)
        {
            multiSetupWrappers = MultiSetupWrappers;
            // Page creation and loading are passed to ShowSetupForm as a callback; any given
            // sensor info is applied after the pages are loaded.
            ShowSetupForm(MultiSetupWrappers, Autorun, RunAfterSetup, () =>
            {
                InitializeSetupPages();
                InitializeTagPages();
                if (SensorInfo != null) InitializeSensorSetup(SensorInfo);
            });
        }

        protected override void InitializeSetupPages()
        {
            // The sensors page is created first because both properties page constructors take its
            // GetNumberOfActiveSensors.
            SensorsTabPage = new Setup.Sensors();
            DisplayTabPage = new Setup.Display();
            // This checks only hardware support, while supportsBoomerang also requires firmware
            // support.
            if (deviceInfo.DeviceSupportsBoomerang) BoomerangTabPage = new Setup.Boomerang();

            // Here multi-setup is decided only by the wrapper list, not by an existing
            // MultiPropertiesTabPage.
            bool isMulti = multiSetupWrappers != null;
            if (isMulti)
            {
                MultiPropertiesTabPage = new Setup.Properties(true, EnableSetupAndRun, SensorsTabPage.GetNumberOfActiveSensors);
                MultiDetailsTagPage = new Setup.MultiDetails();
            }
            else
            {
                PropertiesTabPage = new Setup.Properties(false, EnableSetupAndRun, SensorsTabPage.GetNumberOfActiveSensors);
            }

            if (deviceInfo.DevicehasCommSetup)
            {
                CommSetupTabPage = new Common.Setup.Communication();
            }
        }

        protected virtual void InitializeSensorSetup(DataNetBase.Sensors.SensorInformation SensorInfo)
        {
            SensorsTabPage.Setup(SensorInfo);
        }

        protected virtual void InitializeTagPages()
        {
            // Only pages that were created are loaded; the boomerang page also loads its content
            // after Initialize.
            if (MultiPropertiesTabPage != null) MultiPropertiesTabPage.Initialize(deviceInfo);
            if (PropertiesTabPage != null) PropertiesTabPage.Initialize(deviceInfo);
            if (DisplayTabPage != null) DisplayTabPage.Initialize(deviceInfo);
            if (SensorsTabPage != null) SensorsTabPage.Initialize(deviceInfo);
            if (BoomerangTabPage != null)
            {
                BoomerangTabPage.Initialize(deviceInfo);
                BoomerangTabPage.LoadBoomerangPage();
            }

            if (CommSetupTabPage != null)
            {
                CommSetupTabPage.Initialize(deviceInfo);
            }
        }

        protected override void SetMultiSetupPages(Common.Setup.GenericSetupPage[] SetupPages)
        {
            // Each page is the first match of its type in the shared array; ToArray()[0] throws if
            // there is no multi-properties or sensors page.
            MultiPropertiesTabPage = SetupPages.Cast<Common.Setup.GenericSetupPage>().Where(multisetuppage => multisetuppage is Common.Setup.Properties && (multisetuppage as Common.Setup.Properties).isMultiSetup).ToArray()[0] as Common.Setup.Properties;
            SensorsTabPage = SetupPages.Cast<Common.Setup.GenericSetupPage>().Where(sensorsetuppage => sensorsetuppage is Common.Setup.ValvovikStyleSensors).ToArray()[0] as Common.Setup.ValvovikStyleSensors;

            if(supportsDisplay) DisplayTabPage = SetupPages.Cast<Common.Setup.GenericSetupPage>().Where(displaysetuppage => displaysetuppage is Common.Setup.Display).ToArray()[0] as Common.Setup.Display;
            if (supportsBoomerang) BoomerangTabPage = SetupPages.Cast<Common.Setup.GenericSetupPage>().Where(boomerangsetuppage => boomerangsetuppage is Common.Setup.Boomerang).ToArray()[0] as Common.Setup.Boomerang;
        }

        protected override void PopulateMultiDetails()
        {
            MultiDetailsTagPage.PopulateMultiDetails();
        }

        public override void Setup(bool RunDevice)
        {
                if (SetupFormView != null || isMultiSetup)
                {
                    // RunAfterSetup is only ever set to true here, so a false argument leaves the
                    // earlier value in place.
                    if (RunDevice) deviceInfo.RunAfterSetup = RunDevice;
                    PopulateSerialNumber();
                    PopulateSetup();
                    PopulateTimerRun();
                    if (deviceInfo.DevicehasCommSetup)
                    {
                        PopulateComm();
                    }
                }
        }

        protected override void PopulateSerialNumber()
        {
            // Serial numbers are written to the device only in production or support mode, and
            // only for single setup.
            if (!Settings.SettingsFile.BaseSettings.ProductionMode && !Settings.SettingsFile.BaseSettings.SupportMode) return;

            // SingleSetup (not MultiSetup) 
            if (!isMultiSetup)
            {
                OpCodex.SetSN.SerialNumber = PropertiesTabPage.SN;
                deviceInfo.SetSN();
            }
        }

        protected override void PopulateTimerRun()
        {
            // The timer-run time is filled in and sent to the device only when timer run is
            // enabled on the active properties page.
            if (isMultiSetup)
            {
                OpCodex.TimerRun.TimerRunEnabled = MultiPropertiesTabPage.TimerRun;
                if (OpCodex.TimerRun.TimerRunEnabled)
                {
                    OpCodex.TimerRun.Populate(MultiPropertiesTabPage.TimerRunTime);
                    deviceInfo.TimerRun();
                }
            }
            else
            {
                OpCodex.TimerRun.TimerRunEnabled = PropertiesTabPage.TimerRun;
                if (OpCodex.TimerRun.TimerRunEnabled)
                {
                    OpCodex.TimerRun.Populate(PropertiesTabPage.TimerRunTime);
                    deviceInfo.TimerRun();
                }
            }
        }

        /// <summary>
        /// Download, Run, Stop and GetStatus each pass straight through to the device object.
        /// </summary>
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
    }
}
