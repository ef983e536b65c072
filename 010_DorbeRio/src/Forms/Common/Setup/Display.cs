/*
 * Shows a device's display settings on a setup page: four LED check boxes and an LCD drop-down.
 * The constructor replaces the drop-down items with the localized LCDOptions list and selects
 * AlwaysOn. Initialize then copies the device's status flags into the check boxes. It maps the
 * device's LCD configuration to a drop-down index through the ...Checked setters. ValidateContent
 * only requires an LCD entry to be selected.
 */
namespace DorbeRio.Forms.Common.Setup
{
    using static OpCodes.Generic.Setup;
    using Devices;

    public partial class Display : GenericSetupPage, ISetupControl
    {
        public Display()
        {
            InitializeComponent();
            Image = null;
            Text = DataNetBase.Settings.SettingsFile.BaseSettings.GetString("MSG1344");
            // Clearing first means the indexes match LCDOptionsEnum order, which the ...Checked
            // properties compare against.
            LCDComboBox.Items.Clear();
            LCDComboBox.Items.AddRange(LCDOptions);
            LCDComboBox.SelectedIndex = (int)LCDOptionsEnum.AlwaysOn;
        }

        public override void Initialize(MicroXDevice deviceInfo)
        {
            // The base page is initialized before any device status values are read.
            base.Initialize(deviceInfo);
            LEDExternalSensorAlarmChecked = deviceInfo.OpCodes.Status.LEDBlinkOnExternalSensorAlarm;
            LEDInternalHumidityAlarmChecked = deviceInfo.OpCodes.Status.LEDBlinkOnInternalHumidityAlarm;
            LEDNormalizedChecked = deviceInfo.OpCodes.Status.RedLEDBlinkOnNormalized;
            LEDInternalTemperatureAlarmChecked = deviceInfo.OpCodes.Status.LEDBlinkOnInternalTemperatureAlarm;
            SetLCDConfiguration(deviceInfo.OpCodes.Status.LCDConfiguration);
        }

        /// <summary>
        /// Each case sets one ...Checked property, and that setter selects the matching drop-down
        /// index; a value outside these four cases leaves the current selection unchanged.
        /// </summary>
        protected void SetLCDConfiguration(LCDConfigurationEnum LCDConfiguration)
        {
            switch (LCDConfiguration)
            {
                case LCDConfigurationEnum.AlwaysOn:
                    AlwaysOnChecked = true;
                    break;
                case LCDConfigurationEnum.OnFor30Sec:
                    OnFor30sChecked = true;
                    break;
                case LCDConfigurationEnum.OnFor60Sec:
                    OnFor60sChecked = true;
                    break;
                case LCDConfigurationEnum.OnFor120Sec:
                    OnFor120sChecked = true;
                    break;
            }
        }
        public bool ValidateContent()
        {
            return this.LCDComboBox.SelectedItem != null;
        }
    }
}
