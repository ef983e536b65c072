/*
 * Fills the setup dialog from the device object it was given, or from a list of devices read
 * together. GSM contacts are loaded first. Then the comment, version, battery and averaging
 * controls are filled, and the dialog branches on device type into router, coordinator or logger
 * layout. For loggers, devices in the list are sorted by type into the DNL910Device, DNL920Device,
 * DNL804Device, DNL808Device and DNL810Device fields. Those fields, together with the current
 * device, decide which temperature, humidity, external, NTC10K and current panels are bound to a
 * sensor and which are passed a null sensor. The GSM tab is removed last for devices that don't
 * support it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using DataNetBase;
using DataNetBase.Devices;
using DataNetBase.LoggerStateResources;
using DataNetBase.Sensors;
using DataNetBase.Communication;
using DataNetBase.Controls;


using LoggerMode2 = DataNetAPI.DataLoggerMode2Enum;
namespace DataNetAPI
{
    internal partial class SetupForm : Form
    {

        #region Form events

        /// <summary>
        /// Runs once when the form loads. DataNetDeviceInfo may be replaced several times during
        /// this method, so each step reads whichever device is current at that point.
        /// </summary>
        private void SetupForm_Load(object sender, EventArgs e)
        {
            // Runs before the device list is examined, so the GSM contacts come from the device
            // the form was opened with.
            InitializeGSMSettings();
            if (SettingsFile.BaseSettings.ProductionMode)
                SerialNumberTextBox.Enabled = true;//Always enable this textbox in production.
            // Coordinator and substitute receivers show their network name in the comment box.
            // Every other device shows its own comment.
            if (DataNetDeviceInfo is DataNetReceiverDevice && DataNetDeviceInfo.IsCoordinatorOrSubstituteReceiver())
                CommentTextBox.Text = ((DataNetReceiverDevice)DataNetDeviceInfo).NetworkName;
            else
                CommentTextBox.Text = DataNetDeviceInfo.Comment;

            // In production mode, when auto-comment is on and AutoCommentIndex points inside the
            // list, the comment and unit controls are locked. For example, with 3 entries, index 2
            // locks them and index 3 leaves them editable.
            if (SettingsFile.BaseSettings.ProductionMode)
            {
                if (SettingsFile.DataNetAPISettings.UseAutoComment && SettingsFile.DataNetAPISettings.AutoCommentList != null && SettingsFile.DataNetAPISettings.AutoCommentList.Count > 0)
                {
                    if (SettingsFile.DataNetAPISettings.AutoCommentList.Count > (int)SettingsFile.DataNetAPISettings.AutoCommentIndex)
                    {
                        CommentOnLCDLabel.Enabled = CommentOnLCD.Enabled = CommentTextBox.Enabled = FahrenheitRadioButton.Enabled = CelsiusRadioButton.Enabled = false;
                    }
                }
            }

            // Version, battery and serial number are read here, before the list loop below can
            // switch DataNetDeviceInfo to another device.
            VersionTextBox.Text = DataNetDeviceInfo.GetVersionString();
            BatteryLabel.Text = DataNetDeviceInfo.GetBatteryString();
            SerialNumberTextBox.Text = DataNetDeviceInfo.SerialNumber.ToString();

            // Images from LoggerStatesResource are read under the shared GenericDevice lock, which
            // other code taking the same lock also uses.
            lock (GenericDevice.LoggerStatesResourceLock)
            {
                // Levels of 200 and above show the AC image. Below that, 0–25, 26–50, 51–75 and
                // 76–100 pick images L1 to L4, so a level of 60 shows L3. A level from 101 to 199
                // leaves the picture unchanged.
                if (DataNetDeviceInfo.BatteryLevel >= 200)//If externally alimented.
                    BatteryPictureBox.Image = LoggerStatesResource.BatteryLevelAC;
                else
                    if (DataNetDeviceInfo.BatteryLevel < 26)
                        BatteryPictureBox.Image = LoggerStatesResource.SetupBatteryL1;
                    else
                        if (DataNetDeviceInfo.BatteryLevel < 51)
                            BatteryPictureBox.Image = LoggerStatesResource.SetupBatteryL2;
                        else
                            if (DataNetDeviceInfo.BatteryLevel < 76)
                                BatteryPictureBox.Image = LoggerStatesResource.SetupBatteryL3;
                            else
                                if (DataNetDeviceInfo.BatteryLevel < 101)
                                    BatteryPictureBox.Image = LoggerStatesResource.SetupBatteryL4;
            }

            // The current device becomes the first list entry that is neither a ZigBee router nor
            // a DNR800. If every entry is one of those, the original device is kept.
            if (DataNetDeviceInfoList != null)
            {
                //Update the DataNetDeviceInfo with the first that is a logger device (not router)...
                foreach (DataNetDevice SearchedDevice in DataNetDeviceInfoList)
                    if (SearchedDevice.DeviceType != DeviceTypeEnum.ZigBeeRouter && SearchedDevice.DeviceType != DeviceTypeEnum.DNR800)
                    {
                        DataNetDeviceInfo = SearchedDevice;
                        break;
                    }
            }

            // Index 0 is the "off" text and indexes 1–10 hold "1" to "10", so a selected index
            // equals the number of samples.
            AveragingComboBox.Items.Add(SettingsFile.BaseSettings.GetString(StringID.SetupFormAveragingOff));
            // The counter is incremented inside the Add call, so the loop stops after adding "10".
            for (byte DropDownIndex = 1; DropDownIndex <= 10; )
                AveragingComboBox.Items.Add((DropDownIndex++).ToString());
            // A stored value of 4 selects "4". A value of 11 or more is out of range and falls
            // back to "off".
            if (DataNetDeviceInfo.NumberOfSamplesToAverage < AveragingComboBox.Items.Count)
                AveragingComboBox.SelectedIndex = (int)DataNetDeviceInfo.NumberOfSamplesToAverage;
            else
                AveragingComboBox.SelectedIndex = 0; //No Average.

            ReceptionLabel.Text = DataNetDeviceInfo.GetReceptionQualityString();
            // Routers get the router layout and the loggers list. The coordinator gets only its
            // own layout. All other devices take the logger path below.
            if (DataNetDeviceInfo.DeviceType == DeviceTypeEnum.ZigBeeRouter || DataNetDeviceInfo.DeviceType == DeviceTypeEnum.DNR800)
            {
                ChangeToRouterMode();
                InitializeLoggersList();
            }
            else if (DataNetDeviceInfo.DeviceType == DeviceTypeEnum.ZigBeeCoordinator)
            {
                ChangeToCoordinatorMode();
            }
            else
            {
                InitializeTimeBetweenSamples();
                // A count of zero is stored as 1, so the value held from here until it is reloaded
                // further down is never zero.
                if (DataNetDeviceInfo.NumberOfSamplesBetweenTransmissions > 0)
                    LastNumberOfSamplesBetweenTransmissions = DataNetDeviceInfo.NumberOfSamplesBetweenTransmissions;
                else
                    LastNumberOfSamplesBetweenTransmissions = 1;

                CelsiusRadioButton.Checked = DataNetDeviceInfo.ShowTemperatureInCelsius;
                FahrenheitRadioButton.Checked = !DataNetDeviceInfo.ShowTemperatureInCelsius;

                // The internal temperature panel is bound to sensor 0 of the current device. In
                // the list case it may be rebound below to another device's sensor 0.
                UpdateSensorInfo(DataNetDeviceInfo.SensorInfoList[0], InternalTemperatureLabel, TemperatureCheckBox,
                    TemperatureHighAlarmCheckBox, TemperatureHighAlarmTextBox, TemperatureHighWarningCheckBox, TemperatureHighWarningTextBox,
                    TemperatureLowAlarmCheckBox, TemperatureLowAlarmTextBox, TemperatureLowWarningCheckBox, TemperatureLowWarningTextBox);
                if (DataNetDeviceInfoList != null)
                {
                    if (DataNetDeviceInfoList != null)
                    {
                        DataNetDevice TempDataNetDevice = null;
                        DataNetDevice TempExternalDataNetDevice = null;
                        // Each lookup takes element 0 of the Find result. The fallback chain below
                        // treats a null here as "no device of this type in the list".
                        DNL910Device = DataNetDeviceInfoList.Find(delegate(DataNetDevice SearchedDataNetDeviceInfo)
                        {
                            return SearchedDataNetDeviceInfo.DeviceType == DeviceTypeEnum.DNL910;
                        })[0];
                        // A DNL920 becomes the humidity source, the DNL920Device field and the
                        // current device at once.
                        DataNetDevice TempDataNetDevice1 = (DataNetDeviceInfoList.Find(delegate(DataNetDevice SearchedDataNetDeviceInfo)
                        {
                            return SearchedDataNetDeviceInfo.DeviceType == DeviceTypeEnum.DNL920;
                        })[0]);
                        TempExternalDataNetDevice = TempDataNetDevice1;
                        DNL920Device = TempDataNetDevice1;
                        DataNetDeviceInfo = TempDataNetDevice1;

                        DNL804Device = DataNetDeviceInfoList.Find(delegate(DataNetDevice SearchedDataNetDeviceInfo)
                        {
                            return SearchedDataNetDeviceInfo.DeviceType == DeviceTypeEnum.DNL804;
                        })[0];
                        DNL808Device = DataNetDeviceInfoList.Find(delegate(DataNetDevice SearchedDataNetDeviceInfo)
                        {
                            return SearchedDataNetDeviceInfo.DeviceType == DeviceTypeEnum.DNL808;
                        })[0];
                        DNL810Device = DataNetDeviceInfoList.Find(delegate(DataNetDevice SearchedDataNetDeviceInfo)
                        {
                            return SearchedDataNetDeviceInfo.DeviceType == DeviceTypeEnum.DNL810;
                        })[0];

                        // The current device falls back in the order DNL920, DNL910, DNL810,
                        // DNL808, DNL804. A list holding only a DNL810 and a DNL804 makes the
                        // DNL810 current.
                        if (DataNetDeviceInfo == null)
                            DataNetDeviceInfo = DNL910Device;
                        if (DataNetDeviceInfo == null)//if there is not a DNL920
                            DataNetDeviceInfo = DNL810Device;
                        if (DataNetDeviceInfo == null)
                            DataNetDeviceInfo = DNL808Device;
                        if (DataNetDeviceInfo == null)
                            DataNetDeviceInfo = DNL804Device;

                        // The humidity source falls back from the DNL920 to the DNL810.
                        if (TempExternalDataNetDevice == null)
                            TempExternalDataNetDevice = DNL810Device;

                        // The temperature source uses a different order: DNL910, then DNL920, then
                        // DNL810.
                        TempDataNetDevice = DNL910Device;
                        if (TempDataNetDevice == null)
                            TempDataNetDevice = DNL920Device;
                        if (TempDataNetDevice == null)
                            TempDataNetDevice = DNL810Device;

                        // Rebinds the internal temperature panel to sensor 0 of the chosen
                        // temperature source. If no source was found, the binding made above is
                        // kept.
                        if (TempDataNetDevice != null)
                            UpdateSensorInfo(TempDataNetDevice.SensorInfoList[0], InternalTemperatureLabel, TemperatureCheckBox,
                            TemperatureHighAlarmCheckBox, TemperatureHighAlarmTextBox, TemperatureHighWarningCheckBox, TemperatureHighWarningTextBox,
                            TemperatureLowAlarmCheckBox, TemperatureLowAlarmTextBox, TemperatureLowWarningCheckBox, TemperatureLowWarningTextBox);

                        // Humidity is always sensor index 1, taken from the humidity source if one
                        // exists, otherwise from the current device.
                        if (TempExternalDataNetDevice != null)
                            UpdateSensorInfo(TempExternalDataNetDevice.SensorInfoList[1], InternalHumidityLabel, HumidityCheckBox,
                            HumidityHighAlarmCheckBox, HumidityHighAlarmTextBox, HumidityHighWarningCheckBox, HumidityHighWarningTextBox,
                            HumidityLowAlarmCheckBox, HumidityLowAlarmTextBox, HumidityLowWarningCheckBox, HumidityLowWarningTextBox);
                        else
                            UpdateSensorInfo(DataNetDeviceInfo.SensorInfoList[1], InternalHumidityLabel, HumidityCheckBox,
                            HumidityHighAlarmCheckBox, HumidityHighAlarmTextBox, HumidityHighWarningCheckBox, HumidityHighWarningTextBox,
                            HumidityLowAlarmCheckBox, HumidityLowAlarmTextBox, HumidityLowWarningCheckBox, HumidityLowWarningTextBox);
                    }
                }
                else
                {
                    // With a single device, humidity is bound from its sensor 1. The device is
                    // then stored in the field for its type, and PA and USB variants share the
                    // DNL910 and DNL920 fields.
                    UpdateSensorInfo(DataNetDeviceInfo.SensorInfoList[1], InternalHumidityLabel, HumidityCheckBox,
                    HumidityHighAlarmCheckBox, HumidityHighAlarmTextBox, HumidityHighWarningCheckBox, HumidityHighWarningTextBox,
                    HumidityLowAlarmCheckBox, HumidityLowAlarmTextBox, HumidityLowWarningCheckBox, HumidityLowWarningTextBox);
                    if (DataNetDeviceInfo.DeviceType == DeviceTypeEnum.DNL910 ||
                        DataNetDeviceInfo.DeviceType == DeviceTypeEnum.DNL910PA || 
                        DataNetDeviceInfo.DeviceType == DeviceTypeEnum.USB910)
                        DNL910Device = DataNetDeviceInfo;
                    else if (DataNetDeviceInfo.DeviceType == DeviceTypeEnum.DNL920 ||
                        DataNetDeviceInfo.DeviceType == DeviceTypeEnum.DNL920PA ||
                        DataNetDeviceInfo.DeviceType == DeviceTypeEnum.USB920)
                        DNL920Device = DataNetDeviceInfo;
                    else if (DataNetDeviceInfo.DeviceType == DeviceTypeEnum.DNL810)
                        DNL810Device = DataNetDeviceInfo;
                    else if (DataNetDeviceInfo.DeviceType == DeviceTypeEnum.DNL808)
                        DNL808Device = DataNetDeviceInfo;
                    else if (DataNetDeviceInfo.DeviceType == DeviceTypeEnum.DNL804)
                        DNL804Device = DataNetDeviceInfo;
                }

                // DNL910 and DNL920 family devices carry four external channels at sensor indices
                // 2 to 5. The leading argument 0–3 is the channel number passed with its combo box
                // and name box.
                if (DataNetDeviceInfo.DeviceType == DeviceTypeEnum.DNL910 ||
                    DataNetDeviceInfo.DeviceType == DeviceTypeEnum.DNL920 ||
                    DataNetDeviceInfo.DeviceType == DeviceTypeEnum.DNL910PA ||
                    DataNetDeviceInfo.DeviceType == DeviceTypeEnum.DNL920PA ||
                    DataNetDeviceInfo.DeviceType == DeviceTypeEnum.USB910 ||
                    DataNetDeviceInfo.DeviceType == DeviceTypeEnum.USB920)
                {
                    UpdateSensorInfo(0, DataNetDeviceInfo.SensorInfoList[2], External1Label, External1CheckBox, External1ComboBox, External1NameTextBox,
                        External1HighAlarmCheckBox, External1HighAlarmTextBox, External1HighWarningCheckBox, External1HighWarningTextBox,
                        External1LowAlarmCheckBox, External1LowAlarmTextBox, External1LowWarningCheckBox, External1LowWarningTextBox);
                    UpdateSensorInfo(1, DataNetDeviceInfo.SensorInfoList[3], External2Label, External2CheckBox, External2ComboBox, External2NameTextBox,
                        External2HighAlarmCheckBox, External2HighAlarmTextBox, External2HighWarningCheckBox, External2HighWarningTextBox,
                        External2LowAlarmCheckBox, External2LowAlarmTextBox, External2LowWarningCheckBox, External2LowWarningTextBox);
                    UpdateSensorInfo(2, DataNetDeviceInfo.SensorInfoList[4], External3Label, External3CheckBox, External3ComboBox, External3NameTextBox,
                        External3HighAlarmCheckBox, External3HighAlarmTextBox, External3HighWarningCheckBox, External3HighWarningTextBox,
                        External3LowAlarmCheckBox, External3LowAlarmTextBox, External3LowWarningCheckBox, External3LowWarningTextBox);
                    UpdateSensorInfo(3, DataNetDeviceInfo.SensorInfoList[5], External4Label, External4CheckBox, External4ComboBox, External4NameTextBox,
                        External4HighAlarmCheckBox, External4HighAlarmTextBox, External4HighWarningCheckBox, External4HighWarningTextBox,
                        External4LowAlarmCheckBox, External4LowAlarmTextBox, External4LowWarningCheckBox, External4LowWarningTextBox);

                    // The NTC10K panel takes sensor 2 of a DNL808 from the list. Without one, it
                    // is called with a null sensor and its label, and the checkbox is hidden and
                    // unchecked.
                    if (DNL808Device != null)
                    {
                        UpdateSensorInfo(DNL808Device.SensorInfoList[2], null, null, ExternalNTC10KHighAlarmCheckBox, ExternalNTC10KHighAlarmTextBox,
                            ExternalNTC10KHighWarningCheckBox, ExternalNTC10KHighWarningTextBox, ExternalNTC10KLowAlarmCheckBox, ExternalNTC10KLowAlarmTextBox,
                            ExternalNTC10KLowWarningCheckBox, ExternalNTC10KLowWarningTextBox);
                        ExternalNTC10KCheckBox.Visible = ExternalNTC10KCheckBox.Checked = true;
                    }
                    else
                    {
                        UpdateSensorInfo(null, ExternalNTC10KLabel, null, ExternalNTC10KHighAlarmCheckBox, ExternalNTC10KHighAlarmTextBox,
                            ExternalNTC10KHighWarningCheckBox, ExternalNTC10KHighWarningTextBox, ExternalNTC10KLowAlarmCheckBox, ExternalNTC10KLowAlarmTextBox,
                            ExternalNTC10KLowWarningCheckBox, ExternalNTC10KLowWarningTextBox);
                        ExternalNTC10KCheckBox.Visible = ExternalNTC10KCheckBox.Checked = false;
                    }

                    // The current panel works the same way as the NTC10K panel, using sensor 2 of
                    // a DNL804 from the list.
                    if (DNL804Device != null)
                    {
                        UpdateSensorInfo(0, DNL804Device.SensorInfoList[2], null, ExternalCurrentCheckBox, ExternalCurrentComboBox, ExternalCurrentNameTextBox,
                            ExternalCurrentHighAlarmCheckBox, ExternalCurrentHighAlarmTextBox, ExternalCurrentHighWarningCheckBox, ExternalCurrentHighWarningTextBox,
                            ExternalCurrentLowAlarmCheckBox, ExternalCurrentLowAlarmTextBox, ExternalCurrentLowWarningCheckBox, ExternalCurrentLowWarningTextBox);
                        ExternalCurrentCheckBox.Visible = ExternalCurrentCheckBox.Checked = true;
                    }
                    else
                    {
                        UpdateSensorInfo(0, null, ExternalCurrentLabel, ExternalCurrentCheckBox, ExternalCurrentComboBox, ExternalCurrentNameTextBox,
                            ExternalCurrentHighAlarmCheckBox, ExternalCurrentHighAlarmTextBox, ExternalCurrentHighWarningCheckBox, ExternalCurrentHighWarningTextBox,
                            ExternalCurrentLowAlarmCheckBox, ExternalCurrentLowAlarmTextBox, ExternalCurrentLowWarningCheckBox, ExternalCurrentLowWarningTextBox);
                        ExternalCurrentCheckBox.Visible = ExternalCurrentCheckBox.Checked = false;
                    }
                }
                else
                {
                    // For every other device type, all four external channels are called with a
                    // null sensor, and the temperature unit and sound-on-warning controls are
                    // hidden.
                    UpdateSensorInfo(0, null, External1Label, External1CheckBox, External1ComboBox, External1NameTextBox,
                        External1HighAlarmCheckBox, External1HighAlarmTextBox, External1HighWarningCheckBox, External1HighWarningTextBox,
                        External1LowAlarmCheckBox, External1LowAlarmTextBox, External1LowWarningCheckBox, External1LowWarningTextBox);
                    UpdateSensorInfo(1, null, External2Label, External2CheckBox, External2ComboBox, External2NameTextBox,
                        External2HighAlarmCheckBox, External2HighAlarmTextBox, External2HighWarningCheckBox, External2HighWarningTextBox,
                        External2LowAlarmCheckBox, External2LowAlarmTextBox, External2LowWarningCheckBox, External2LowWarningTextBox);
                    UpdateSensorInfo(2, null, External3Label, External3CheckBox, External3ComboBox, External3NameTextBox,
                        External3HighAlarmCheckBox, External3HighAlarmTextBox, External3HighWarningCheckBox, External3HighWarningTextBox,
                        External3LowAlarmCheckBox, External3LowAlarmTextBox, External3LowWarningCheckBox, External3LowWarningTextBox);
                    UpdateSensorInfo(3, null, External4Label, External4CheckBox, External4ComboBox, External4NameTextBox,
                        External4HighAlarmCheckBox, External4HighAlarmTextBox, External4HighWarningCheckBox, External4HighWarningTextBox,
                        External4LowAlarmCheckBox, External4LowAlarmTextBox, External4LowWarningCheckBox, External4LowWarningTextBox);
                    TemperatureUnitsLabel.Visible = CelsiusRadioButton.Visible = FahrenheitRadioButton.Visible = false;
                    SoundAlarmOnWarningCheckBox.Visible = false;

                    // Unless the current device is a DNL810, humidity is called with a null
                    // sensor, replacing any humidity binding made above.
                    if (DataNetDeviceInfo.DeviceType != DeviceTypeEnum.DNL810)
                        UpdateSensorInfo(null, InternalHumidityLabel, HumidityCheckBox,
                            HumidityHighAlarmCheckBox, HumidityHighAlarmTextBox, HumidityHighWarningCheckBox, HumidityHighWarningTextBox,
                            HumidityLowAlarmCheckBox, HumidityLowAlarmTextBox, HumidityLowWarningCheckBox, HumidityLowWarningTextBox);

                    // The NTC10K source is a DNL808 from the list first, then the current device
                    // if it is a DNL808. Only the second case passes the NTC10K checkbox to
                    // UpdateSensorInfo.
                    if (DNL808Device != null)
                    {
                        UpdateSensorInfo(DNL808Device.SensorInfoList[2], null, null, ExternalNTC10KHighAlarmCheckBox, ExternalNTC10KHighAlarmTextBox,
                            ExternalNTC10KHighWarningCheckBox, ExternalNTC10KHighWarningTextBox, ExternalNTC10KLowAlarmCheckBox, ExternalNTC10KLowAlarmTextBox,
                            ExternalNTC10KLowWarningCheckBox, ExternalNTC10KLowWarningTextBox);
                        ExternalNTC10KCheckBox.Visible = ExternalNTC10KCheckBox.Checked = true;
                    }
                    else if (DataNetDeviceInfo.DeviceType == DeviceTypeEnum.DNL808)
                    {
                        UpdateSensorInfo(DataNetDeviceInfo.SensorInfoList[2], null, ExternalNTC10KCheckBox,
                            ExternalNTC10KHighAlarmCheckBox, ExternalNTC10KHighAlarmTextBox, ExternalNTC10KHighWarningCheckBox, ExternalNTC10KHighWarningTextBox,
                            ExternalNTC10KLowAlarmCheckBox, ExternalNTC10KLowAlarmTextBox, ExternalNTC10KLowWarningCheckBox, ExternalNTC10KLowWarningTextBox);
                        ExternalNTC10KCheckBox.Visible = ExternalNTC10KCheckBox.Checked = true;
                    }
                    else
                    {
                        UpdateSensorInfo(null, ExternalNTC10KLabel, null, ExternalNTC10KHighAlarmCheckBox, ExternalNTC10KHighAlarmTextBox,
                            ExternalNTC10KHighWarningCheckBox, ExternalNTC10KHighWarningTextBox, ExternalNTC10KLowAlarmCheckBox, ExternalNTC10KLowAlarmTextBox,
                            ExternalNTC10KLowWarningCheckBox, ExternalNTC10KLowWarningTextBox);
                        ExternalNTC10KCheckBox.Visible = ExternalNTC10KCheckBox.Checked = false;
                    }

                    // The current panel uses the same order: a DNL804 from the list, then the
                    // current device if it is a DNL804.
                    if (DNL804Device != null)
                    {
                        UpdateSensorInfo(0, DNL804Device.SensorInfoList[2], null, ExternalCurrentCheckBox, ExternalCurrentComboBox, ExternalCurrentNameTextBox,
                            ExternalCurrentHighAlarmCheckBox, ExternalCurrentHighAlarmTextBox, ExternalCurrentHighWarningCheckBox, ExternalCurrentHighWarningTextBox,
                            ExternalCurrentLowAlarmCheckBox, ExternalCurrentLowAlarmTextBox, ExternalCurrentLowWarningCheckBox, ExternalCurrentLowWarningTextBox);
                        ExternalCurrentCheckBox.Visible = ExternalCurrentCheckBox.Checked = true;
                    }
                    else if (DataNetDeviceInfo.DeviceType == DeviceTypeEnum.DNL804)
                    {
                        UpdateSensorInfo(0, DataNetDeviceInfo.SensorInfoList[2], null, ExternalCurrentCheckBox, ExternalCurrentComboBox, ExternalCurrentNameTextBox,
                            ExternalCurrentHighAlarmCheckBox, ExternalCurrentHighAlarmTextBox, ExternalCurrentHighWarningCheckBox, ExternalCurrentHighWarningTextBox,
                            ExternalCurrentLowAlarmCheckBox, ExternalCurrentLowAlarmTextBox, ExternalCurrentLowWarningCheckBox, ExternalCurrentLowWarningTextBox);
                        ExternalCurrentCheckBox.Visible = ExternalCurrentCheckBox.Checked = true;
                    }
                    else
                    {
                        UpdateSensorInfo(0, null, ExternalCurrentLabel, ExternalCurrentCheckBox, ExternalCurrentComboBox, ExternalCurrentNameTextBox,
                            ExternalCurrentHighAlarmCheckBox, ExternalCurrentHighAlarmTextBox, ExternalCurrentHighWarningCheckBox, ExternalCurrentHighWarningTextBox,
                            ExternalCurrentLowAlarmCheckBox, ExternalCurrentLowAlarmTextBox, ExternalCurrentLowWarningCheckBox, ExternalCurrentLowWarningTextBox);
                        ExternalCurrentCheckBox.Visible = ExternalCurrentCheckBox.Checked = false;
                    }

                    // Temperature is called with a null sensor only when no DNL920, DNL910 or
                    // DNL810 was recorded in the fields above.
                    if (DNL920Device == null && DNL910Device == null && DNL810Device == null)
                        UpdateSensorInfo(null, InternalTemperatureLabel, TemperatureCheckBox,
                        TemperatureHighAlarmCheckBox, TemperatureHighAlarmTextBox, TemperatureHighWarningCheckBox, TemperatureHighWarningTextBox,
                        TemperatureLowAlarmCheckBox, TemperatureLowAlarmTextBox, TemperatureLowWarningCheckBox, TemperatureLowWarningTextBox);
                }

                // Set after the visibility choices above, so the current checkbox stays disabled
                // whether it is shown or not.
                ExternalCurrentCheckBox.Enabled = false;
                // The sensor type and custom name labels appear when a DNL920, DNL910 or DNL804
                // was recorded in a field, or when the current device is one of those types or
                // their PA or USB variants.
                SensorTypeLabel.Visible = CustomSensorNameLabel.Visible = DNL920Device != null || DNL910Device != null || DNL804Device != null
                        || DataNetDeviceInfo.DeviceType == DeviceTypeEnum.DNL920 || DataNetDeviceInfo.DeviceType == DeviceTypeEnum.DNL910 ||
                            DataNetDeviceInfo.DeviceType == DeviceTypeEnum.DNL920PA || DataNetDeviceInfo.DeviceType == DeviceTypeEnum.DNL910PA
                        || DataNetDeviceInfo.DeviceType == DeviceTypeEnum.USB920 || DataNetDeviceInfo.DeviceType == DeviceTypeEnum.USB910
                        || DataNetDeviceInfo.DeviceType == DeviceTypeEnum.DNL804;

                // Reloaded from the device that is current after the list handling, just before
                // the transmission interval controls are built from it.
                LastNumberOfSamplesBetweenTransmissions = DataNetDeviceInfo.NumberOfSamplesBetweenTransmissions;
                InitializeTimeBetweenTransmissions();
                InitializeDateTimePicker(AlarmDelayDateTimePicker, DataNetDeviceInfo.AlarmDelay);
                InitializeDateTimePicker(PreAlarmDelayDateTimePicker, DataNetDeviceInfo.PreAlarmDelay);
                InitializeDateTimePicker(AlarmDurationDateTimePicker, DataNetDeviceInfo.AlarmDuration);
                // Runs after all three delay pickers are filled, so the alarm and pre-alarm values
                // it compares are already loaded.
                ValidateAlarmPreAlarmDelay();
                SoundAlarmOnWarningCheckBox.Checked = DataNetDeviceInfo.IndicateAlarmOnPreAlarm;

                // The logged-not-read warning goes into the title only for a running device shown
                // alone, meaning no list or a list of fewer than two devices.
                if (DataNetDeviceInfo.StatusRun)
                {
                    if (DataNetDeviceInfoList == null || (DataNetDeviceInfoList != null && DataNetDeviceInfoList.Count < 2))
                        Text += SettingsFile.BaseSettings.GetString(StringID.SetupFormWarningLoggedNotReadTitle); //Show that the device is logged-in.
                }

                // The network name is appended to the title only when every logger shares one
                // network and the device isn't a DaqLink.
                if (DataNetDevice.AllLoggersAreFromTheSameNetwork(DataNetDeviceInfoList))
                    if (!DataNetDeviceInfo.IsDaqLink)
                        Text += SettingsFile.BaseSettings.GetString(StringID.SetupFormNetworkName) + DataNetDeviceInfo.NetworkNameFullString;
                InitializeLoggersList();

                if (DataNetDeviceInfo.IsDaqLink)
                {
                    // Cyclic mode and anti-tamper mode are single bits of LoggerMode2, tested with
                    // a mask against the enum values.
                    CyclicCheckBox.Checked = (DataNetDeviceInfo.LoggerMode2 & (byte)LoggerMode2.CyclicMode) != 0;

                    // CFR mode forces anti-tamper on and locks the checkbox, whatever bit the
                    // device reports.
                    if (SettingsFile.BaseSettings.CFRMode)
                    {
                        AntiTamperModeCheckBox.Checked = true;
                        AntiTamperModeCheckBox.Enabled = false;
                    }
                    else
                    {
                        AntiTamperModeCheckBox.Checked = (DataNetDeviceInfo.LoggerMode2 & (byte)LoggerMode2.AntiTamperMode) != 0;
                        AntiTamperModeCheckBox.Enabled = true;
                    }
                }
            }
            // Runs on all three branches and checks the device current at the end, which may
            // differ from the one used for GSM contacts at the start.
            if (!DataNetDeviceInfo.GSMSupported)
                SetupTabControl.TabPages.RemoveByKey("tpGSM");
        }

        #endregion

        /// <summary>
        /// Does nothing without a TCP-to-COM list or a matching serial number. Otherwise it shows
        /// that device's GSM contacts, at most two.
        /// </summary>
        private void InitializeGSMSettings()
        {
            if (SettingsFile.BaseSettings.TCPToComDeviceList == null)
                return;

            TCPToComDevice CurrentTCPToComDevice = SettingsFile.BaseSettings.TCPToComDeviceList.GetTCPToComDeviceIfExists(DataNetDeviceInfo.SerialNumber);
            if (CurrentTCPToComDevice != null)
                UpdateContactList(CurrentTCPToComDevice.GSMContactInfoList.ToArray(), 2);
        }

        /// <summary>
        /// Rebuilds the contact panel from scratch. The panel's own control count serves as the
        /// counter, so it starts at zero after Clear.
        /// </summary>
        private void UpdateContactList(BaseContactInformation[] Contacts, int MaxContacts)
        {
            ContactInfoFlowLayout.Controls.Clear();
            foreach (BaseContactInformation CurrentBaseContactInformation in Contacts)
            {
                // A direct cast, so an element that isn't a ContactInformation throws here.
                ContactInformation CurrentContactInformation = (ContactInformation)CurrentBaseContactInformation;

                // With 3 contacts and MaxContacts 2, the first two are added and the third
                // triggers the message. Any later contacts are never shown.
                if (ContactInfoFlowLayout.Controls.Count < MaxContacts)
                {
                    ContactControl CurrentContactControl = new ContactControl(CurrentContactInformation, ContactControl.FieldToShowEnum.SMS);
                    // Hooks each control to the form's removal handler, so the control can ask the
                    // form to remove it.
                    CurrentContactControl.RemoveContactControl = new RemoveContactControlDelegate(RemoveContactControl);
                    ContactInfoFlowLayout.Controls.Add(CurrentContactControl);
                }
                else
                {
                    // The message joins two localized strings around the limit number, and the
                    // method returns after it without adding more.
                    DialogResult Result = MessageBox.Show(SettingsFile.BaseSettings.GetString(StringID.SetupFormMaxContacts) + MaxContacts + SettingsFile.BaseSettings.GetString(StringID.SetupFormAvailable));
                    return;
                }
            }
        }
    }
}
