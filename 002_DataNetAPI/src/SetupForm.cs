/*
 * Builds a settings window for one DataNet logger, or for several when a device list is passed. It
 * also turns the edited values into per-device command objects. The constructor creates six
 * CommandParameters slots and then shows or hides tabs and labels according to the device's
 * DaqLink and GSM flags. GetCommandListCopy and GetSetupCommandParameters later pick slots by
 * device type: slot 4 for DNL808, slot 5 for DNL804, and slots 0 to 3 for other types.
 * GetCommandListCopy passes each picked slot through GetAdjustedCommand, and both methods read a
 * device's comment from the grid row whose position matches that device in the list. The GSM
 * properties expose the contact controls and the port and DNS text boxes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using AuxiliaryLibrary;
using DataNetBase;
using DataNetBase.Devices;
using DataNetBase.Sensors;
using static DataNetAPI.SettingsFile;

namespace DataNetAPI
{
    internal partial class SetupForm : Form
    {
        /// <summary>
        /// The device the form was opened for, assigned in the constructor; its DaqLink and GSM
        /// flags decide which controls are shown.
        /// </summary>
        private DataNetDevice DataNetDeviceInfo;
        private DataNetDevice DNL910Device;
        private DataNetDevice DNL920Device;
        private DataNetDevice DNL804Device;
        private DataNetDevice DNL808Device;
        private DataNetDevice DNL810Device;
        /// <summary>
        /// Holds six command slots created in the constructor. Slots 0 to 3 serve most device
        /// types, slot 4 serves DNL808 and slot 5 serves DNL804, as read back by GetCommandListCopy
        /// and GetSetupCommandParameters.
        /// </summary>
        internal List<CommandParameters> CommandList;
        /// <summary>
        /// Stays null when the form is opened for a single device; in that case the device list tab
        /// is removed and the multi-device lookups are skipped.
        /// </summary>
        private DeviceList<DataNetDevice> DataNetDeviceInfoList;
        private IContainer components;
        private Label CommentLabel;
        private TextBox CommentTextBox;
        private CheckBox TemperatureCheckBox;
        private CheckBox HumidityCheckBox;
        private ComboBox External1ComboBox;
        private ComboBox External2ComboBox;
        private ComboBox External3ComboBox;
        private ComboBox External4ComboBox;
        private Label FirmwareVersionLabel;
        private TextBox VersionTextBox;
        private Label BatteryLabel;
        private Label HighAlarmLabel;
        private Label LowAlarmLabel;
        private Button SendSetupButton;
        private DateTimePicker TimeBetweenSamplesDateTimePicker;
        private Label TimeBetweenSamplesLabel;
        private Label TimeBetweenTransmissionsLabel;
        private RadioButton CelsiusRadioButton;
        private RadioButton FahrenheitRadioButton;
        private Label TemperatureUnitsLabel;
        private CheckBox External1CheckBox;
        private CheckBox External2CheckBox;
        private CheckBox External3CheckBox;
        private CheckBox External4CheckBox;
        private TextBox TemperatureLowAlarmTextBox;
        private TextBox HumidityLowAlarmTextBox;
        private TextBox External2LowAlarmTextBox;
        private TextBox External3LowAlarmTextBox;
        private TextBox External4LowAlarmTextBox;
        private TextBox External1LowAlarmTextBox;
        private TextBox External1HighAlarmTextBox;
        private TextBox External4HighAlarmTextBox;
        private TextBox External3HighAlarmTextBox;
        private TextBox External2HighAlarmTextBox;
        private TextBox HumidityHighAlarmTextBox;
        private TextBox TemperatureHighAlarmTextBox;
        private ComboBox TimeBetweenTransmissionsComboBox;
        private Button CloseButton;
        private TextBox External1NameTextBox;
        private TextBox External2NameTextBox;
        private TextBox External3NameTextBox;
        private TextBox External4NameTextBox;
        private Label ReceptionLabel;
        private Button SendSetupAndRunButton;
        private TabControl SetupTabControl;
        private TabPage DeviceSetupPage;
        private TabPage AlarmSetupPage;
        private Label LowWarningLabel;
        private Label HighWarningLabel;
        private TextBox TemperatureLowWarningTextBox;
        private TextBox External1HighWarningTextBox;
        private TextBox HumidityLowWarningTextBox;
        private TextBox External4HighWarningTextBox;
        private TextBox External2LowWarningTextBox;
        private TextBox External3HighWarningTextBox;
        private TextBox External3LowWarningTextBox;
        private TextBox External2HighWarningTextBox;
        private TextBox External4LowWarningTextBox;
        private TextBox HumidityHighWarningTextBox;
        private TextBox External1LowWarningTextBox;
        private TextBox TemperatureHighWarningTextBox;
        private CheckBox HumidityHighWarningCheckBox;
        private CheckBox External1HighWarningCheckBox;
        private CheckBox External3HighWarningCheckBox;
        private CheckBox External2HighWarningCheckBox;
        private CheckBox External4HighWarningCheckBox;
        private CheckBox TemperatureHighWarningCheckBox;
        private CheckBox HumidityLowWarningCheckBox;
        private CheckBox External1LowWarningCheckBox;
        private CheckBox External3LowWarningCheckBox;
        private CheckBox External2LowWarningCheckBox;
        private CheckBox External4LowWarningCheckBox;
        private CheckBox TemperatureLowWarningCheckBox;
        private CheckBox HumidityLowAlarmCheckBox;
        private CheckBox External1LowAlarmCheckBox;
        private CheckBox External3LowAlarmCheckBox;
        private CheckBox External2LowAlarmCheckBox;
        private CheckBox External4LowAlarmCheckBox;
        private CheckBox TemperatureLowAlarmCheckBox;
        private CheckBox HumidityHighAlarmCheckBox;
        private CheckBox External1HighAlarmCheckBox;
        private CheckBox External3HighAlarmCheckBox;
        private CheckBox External2HighAlarmCheckBox;
        private CheckBox External4HighAlarmCheckBox;
        private CheckBox TemperatureHighAlarmCheckBox;
        private Label External4Label;
        private Label External3Label;
        private Label External2Label;
        private Label External1Label;
        private Label InternalHumidityLabel;
        private Label InternalTemperatureLabel;
        private Label AlarmDurationLabel;
        private Label AlarmDelayLabel;
        private DateTimePicker AlarmDurationDateTimePicker;
        private DateTimePicker AlarmDelayDateTimePicker;
        private Label label1;
        private CheckBox SoundAlarmOnWarningCheckBox;
        private TextBox SerialNumberTextBox;
        private Label SerialNumberLabel;
        private TabPage DeviceListPage;
        private DataGridView DeviceGridView;
        private DataGridViewTextBoxColumn SerialNumberColumn;
        private DataGridViewTextBoxColumn CommentColumn;
        private PictureBox BatteryPictureBox;
        private ComboBox AveragingComboBox;
        private Label AveragingLabel;
        private Label label2;
        private DateTimePicker PreAlarmDelayDateTimePicker;
        private Label PreAlarmDelayLabel;
        private Label CustomSensorNameLabel;
        private Label SensorTypeLabel;
        private PictureBox pictureBox1;
        private Label RecordingTimeLabel;
        private Label CommentOnLCDLabel;
        private Label CommentOnLCD;
        private Label ExternalNTC10KLabel;
        private CheckBox ExternalNTC10KLowAlarmCheckBox;
        private CheckBox ExternalNTC10KHighAlarmCheckBox;
        private CheckBox ExternalNTC10KLowWarningCheckBox;
        private CheckBox ExternalNTC10KHighWarningCheckBox;
        private TextBox ExternalNTC10KHighWarningTextBox;
        private TextBox ExternalNTC10KLowWarningTextBox;
        private TextBox ExternalNTC10KHighAlarmTextBox;
        private TextBox ExternalNTC10KLowAlarmTextBox;
        private CheckBox ExternalNTC10KCheckBox;
        private CheckBox ExternalCurrentCheckBox;
        private Label ExternalCurrentLabel;
        private CheckBox ExternalCurrentLowAlarmCheckBox;
        private CheckBox ExternalCurrentHighAlarmCheckBox;
        private CheckBox ExternalCurrentLowWarningCheckBox;
        private CheckBox ExternalCurrentHighWarningCheckBox;
        private TextBox ExternalCurrentHighWarningTextBox;
        private TextBox ExternalCurrentLowWarningTextBox;
        private TextBox ExternalCurrentHighAlarmTextBox;
        private TextBox ExternalCurrentLowAlarmTextBox;
        private TextBox ExternalCurrentNameTextBox;
        private ComboBox ExternalCurrentComboBox;
        private CheckBox CyclicCheckBox;
        private CheckBox AntiTamperModeCheckBox;
        private Label TransmissionsIntervalLabel;
        private TabPage GSMSettings;
        private TextBox GSMPortTextBox;
        private Label GSMPortLabel;
        private TextBox DNSTextBox;
        private Label DNSLabel;
        private GroupBox AlarmSettingsGroup;
        private CheckBox SendSMSOnAlarmCheckBox;
        private GroupBox ConnectivitySettingsGroup;
        private Button AddContactsButton;
        private FlowLayoutPanel ContactInfoFlowLayout;
        private Label label5;
        /// <summary>
        /// Starts at 1 so that the first comparison has a non-zero previous count to work from.
        /// </summary>
        private byte LastNumberOfSamplesBetweenTransmissions = 1;
        /// <summary>
        /// Captured once, when the form is constructed, from the culture of the thread that creates
        /// it; later culture changes on that thread are not reflected here.
        /// </summary>
        private string DecimalSeparator = Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator;

        internal SetupForm(DataNetDevice DataNetDeviceInfo, DeviceList<DataNetDevice> DataNetDeviceInfoList)
        {
            // we don't want this form to show up in the task bar thus we don't see it when switching betwwen open applications
            this.ShowInTaskbar = false;
            // Sets the command list from 6 new commands
            this.CommandList = new List<CommandParameters>();
            // All six slots must exist before the getters below use indices 4 and 5, even when the
            // current device only uses some of them.
            CommandList.Add(new CommandParameters());
            CommandList.Add(new CommandParameters());
            CommandList.Add(new CommandParameters());
            CommandList.Add(new CommandParameters());
            CommandList.Add(new CommandParameters());
            CommandList.Add(new CommandParameters());
            // Sets the logger device in the setup form
            this.DataNetDeviceInfo = DataNetDeviceInfo;
            // Sets the logger device list in the setup form
            this.DataNetDeviceInfoList = DataNetDeviceInfoList;
            // Initialize the setup form
            InitializeComponent();
            // Update the setup forms icon
            Icon = BaseSettings.GetIcon();
            // Remove device list page
            if (DataNetDeviceInfoList == null)
            {
                // Without a device list there is nothing to fill the grid with, so the tab is
                // dropped. The grid lookups in the getters then find no rows.
                SetupTabControl.TabPages.Remove(DeviceListPage);
            }

            // set the interval caption based on GSM supported
            if ((DataNetDeviceInfo.IsDaqLink && !DataNetDeviceInfo.GSMSupported))
            {
                // Only a DaqLink device without GSM gets the alternative caption from the string
                // table; every other device keeps the designer caption and has the extra interval
                // label hidden instead.
                this.TimeBetweenTransmissionsLabel.Text = BaseSettings.GetString(StringID.TSEND);
            }
            else
            {
                this.TransmissionsIntervalLabel.Visible = false;
            }

            // Remove external channels signs if device is Wireless
            if(DataNetDeviceInfo.IsDaqLink)
            {
                // For DaqLink devices the reception indicator gives way to the cyclic option. The
                // cyclic checkbox is moved onto the label's old position so no gap is left.
                // Anti-tamper is offered only when GSM is not supported.
                ReceptionLabel.Visible = false;
                AntiTamperModeCheckBox.Visible = !DataNetDeviceInfo.GSMSupported;
                CyclicCheckBox.Visible = true;
                CyclicCheckBox.Location = ReceptionLabel.Location;
            }
        }

        /// <summary>
        /// Builds a fresh list on every read, with one ContactInformation per control in the
        /// contact flow panel, in panel order. An empty panel yields an empty list, not null.
        /// </summary>
        public List<ContactInformation> GSMContactInfoList
        {
            get
            {
                List<ContactInformation> Conatcts = new List<ContactInformation>();
                // The foreach casts every child of the panel to ContactControl, so the panel must
                // hold only controls of that type.
                foreach (DataNetBase.Controls.ContactControl ConactInfo in ContactInfoFlowLayout.Controls)
                {
                    Conatcts.Add(ConactInfo.ContactInfo);
                }
                return Conatcts;
            }
		}

		/// <summary>
		/// Reads the port from its text box. An empty box gives 0, and so does any text uint.Parse
		/// rejects (for example "-1", "abc" or a value above 4294967295), because the exception is
		/// swallowed. "8080" gives 8080.
		/// </summary>
		public uint GSMPort
		{
			get
			{
				if (GSMPortTextBox == null || GSMPortTextBox.Text == "")
				{
					return 0;
				}
				uint Port = 0;
				try
				{
					Port = uint.Parse(GSMPortTextBox.Text);
				}
				catch (Exception)
				{ }
				return Port;
			}
			set
			{
				GSMPortTextBox.Text = value.ToString();
			}
		}

		/// <summary>
		/// Returns the DNS text as typed, with no validation; setting it writes the value straight
		/// into the text box.
		/// </summary>
		public string GSMDNSAddress
		{
			get
			{
				if (GSMPortTextBox == null)
				{
					return String.Empty;
				}
				return DNSTextBox.Text;
			}
			set
			{
				DNSTextBox.Text = value;
			}
		}

        /// <summary>
        /// Returns the command list properly adjusted for the specified device.
        /// returns null on error
        /// </summary>
        internal List<CommandParameters> GetCommandListCopy(DataNetDevice CurtrentDataNetDeviceInfo)
        {
            // The match is by serial number, and the resulting index is then used as a grid row
            // index. The rows must therefore be in the same order as the device list. An index
            // outside the grid's rows makes the method return null.
            int Index = DataNetDeviceInfoList.FindIndex(d => d.SerialNumber == CurtrentDataNetDeviceInfo.SerialNumber);
            if (Index < 0 || Index >= DeviceGridView.Rows.Count)
            {
                return null;
            }
            // The second cell of the matching row supplies the comment that GetAdjustedCommand
            // stamps onto every command returned for this device.
            string DeviceComment = (string)DeviceGridView.Rows[Index].Cells[1].Value;
            List<CommandParameters> CopyOfCommandList = new List<CommandParameters>();
            // DNL804 and DNL808 each get a single command built from their own slot, 5 and 4.
            // Every other type gets four commands from slots 0 to 3.
            if (CurtrentDataNetDeviceInfo.DeviceType == DeviceTypeEnum.DNL804)
            {
                // Set return sensor
                CopyOfCommandList.Add(GetAdjustedCommand(CurtrentDataNetDeviceInfo, new CommandParameters(CommandList[5]), DeviceComment));
            }
            else if (CurtrentDataNetDeviceInfo.DeviceType == DeviceTypeEnum.DNL808)
            {
                // Set return sensor
                CopyOfCommandList.Add(GetAdjustedCommand(CurtrentDataNetDeviceInfo, new CommandParameters(CommandList[4]), DeviceComment));
            }
            else
            {
                // Set each retuured command
                for (int i = 0; i < 4; i++)
                {
                    // Each slot is wrapped in a new CommandParameters before adjustment.
                    // GetAdjustedCommand changes the object it is given, so the new wrapper is
                    // what receives the device and comment.
                    CopyOfCommandList.Add(GetAdjustedCommand(CurtrentDataNetDeviceInfo, new CommandParameters(CommandList[i]), DeviceComment));
                }
            }
            return CopyOfCommandList;
        }

        /// <summary>
        /// Returns the setup command parameters properly assigned
        /// </summary>
        internal SetupCommandParameters GetSetupCommandParameters(DataNetDevice CurrentDataNetDeviceInfo)
        {
            // Get command parameters
            SetupCommandParameters CopyOfCommandList = new SetupCommandParameters(CurrentDataNetDeviceInfo);
            // DNL808 takes only logger-level settings from slot 4, with no sensor update. DNL804
            // takes both logger and sensor settings from slot 5. Other types take logger settings
            // from slot 0 and sensor settings from slots 0 to 3 in order.
            if (CurrentDataNetDeviceInfo.DeviceType == DeviceTypeEnum.DNL808)
            {
                // Set return sensor
                CopyOfCommandList.UpdateLoggerParameters(CommandList[4]);
            }
            else if (CurrentDataNetDeviceInfo.DeviceType == DeviceTypeEnum.DNL804)
            {
                // Set return sensor
                CopyOfCommandList.UpdateLoggerParameters(CommandList[5]);
                CopyOfCommandList.UpdateSensorParameters(CommandList[5]);
            }
            else
            {
                // Set return sensor
                CopyOfCommandList.UpdateLoggerParameters(CommandList[0]);
                // Update sensors parameters
                for (int i = 0; i < 4; i++)
                {
                    // Called once per slot in index order, so slot i is applied i-th; any
                    // precedence between slots depends on that order.
                    CopyOfCommandList.UpdateSensorParameters(CommandList[i]);
                }
            }

            // if the device is DNL910 or DNL920 keep the sensor names and units
            if (DataNetDeviceInfoList != null && DataNetDeviceInfoList.Count > 0)
            {
                // Runs only when a non-empty device list exists. The device's sensor list keeps
                // the two internal sensors at positions 0 and 1, so external sensor i sits at
                // position 2 + i. For example, i = 0 compares SensorInfoList[2] with
                // SensorInfoArray[0].
                if (CurrentDataNetDeviceInfo.DeviceType == DeviceTypeEnum.DNL910 || CurrentDataNetDeviceInfo.DeviceType == DeviceTypeEnum.DNL920
                    || CurrentDataNetDeviceInfo.DeviceType == DeviceTypeEnum.DNL910PA || CurrentDataNetDeviceInfo.DeviceType == DeviceTypeEnum.DNL920PA
                    || CurrentDataNetDeviceInfo.DeviceType == DeviceTypeEnum.USB910 || CurrentDataNetDeviceInfo.DeviceType == DeviceTypeEnum.USB920)
                {
                    // Updates the sensors names and types
                    for (byte i = 0; i < 4; i++)
                    {
                        if (CurrentDataNetDeviceInfo.SensorInfoList[2 + i].SensorExists)
                        {
                            // Name and unit are copied from the device only when the sensor exists
                            // there and its type equals the type in the new parameters. A changed
                            // sensor type keeps whatever name and unit the parameters already
                            // hold.
                            if (CurrentDataNetDeviceInfo.SensorInfoList[2 + i].SensorType == CopyOfCommandList.SensorInfoArray[i].SensorType)
                            {
                                CopyOfCommandList.SensorInfoArray[i].SensorName = CurrentDataNetDeviceInfo.SensorInfoList[2 + i].SensorName;
                                CopyOfCommandList.SensorInfoArray[i].SensorUnit = CurrentDataNetDeviceInfo.SensorInfoList[2 + i].SensorUnit;
                            }
                        }
                    }
                }

                // Same position-based lookup as in GetCommandListCopy. Here a missing row leaves
                // the comment untouched instead of failing the whole call.
                int Index = DataNetDeviceInfoList.FindIndex(d => d.SerialNumber == CurrentDataNetDeviceInfo.SerialNumber);
                if (Index >= 0 && Index < DeviceGridView.Rows.Count)
                {
                    CopyOfCommandList.Comment = (string)DeviceGridView.Rows[Index].Cells[1].Value;
                }
            }
            else if (SettingsFile.BaseSettings.ProductionMode)
            {
                // This branch runs only when there is no device list, or the list is empty, and
                // production mode is on. The serial number then comes from slot 0, whatever the
                // device type.
                CopyOfCommandList.SerialNumber = CommandList[0].SerialNumber;
            }
            // Assigned last so the returned object refers to the device it was built for, whatever
            // the updates above set.
            CopyOfCommandList.DataNetDeviceInfo = CurrentDataNetDeviceInfo;
            return CopyOfCommandList;
        }

        /// <summary>
        /// Changes the given object in place and returns that same instance, so the caller decides
        /// whether stored state is affected. Internal humidity is forced off only when the device
        /// reports no sensor at position 1; otherwise the humidity state from the source slot is
        /// kept.
        /// </summary>
        internal CommandParameters GetAdjustedCommand(DataNetDevice CurtrentDataNetDeviceInfo, CommandParameters NewCommandParameters, string DeviceComment)
        {
            // Set the device
            NewCommandParameters.DataNetDeviceInfo = CurtrentDataNetDeviceInfo;
            // Set the device comment
            NewCommandParameters.Comment = DeviceComment;
            // Disable Humidity internal sensor
            if (!CurtrentDataNetDeviceInfo.SensorInfoList[1].SensorExists)
            {
                NewCommandParameters.InternalHumidityState = InternalHumidityStateEnum.InternalHumidityOff;
            }
            return NewCommandParameters;
        }
    }
}
