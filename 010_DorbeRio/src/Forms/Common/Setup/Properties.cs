/*
 * Builds a device setup page that shows identity, timing, temperature unit and start/stop options,
 * and exposes every setting as a property that reads or writes a control. The constructor builds
 * the designer controls, makes the serial number editable only in production or support mode and
 * fills the averaging list. Initialize(deviceInfo) then creates one option control per OptionsEnum
 * value and adds only the ones the unit supports to the flow panel. The option properties index
 * optionControls, so they need Initialize to have run first. Load reads deviceInfo to fill the
 * time zone and stamp, drop the temperature group and apply the interval format.
 */
namespace DorbeRio.Forms.Common.Setup
{
    using AuxiliaryLibrary.Tools;
    using DataNetBase.Defintions;
    using DataNetBase.Devices;
    using DataNetBase.Settings;
    using DorbeRio.Devices;
    using DorbeRio.Forms.Common.Setup.OptionControls;
    using DorbeRio.Settings;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using SettingsFile = DorbeRio.Settings.SettingsFile;
    
    /// <summary> Generic setup page </summary>
    public partial class Properties : GenericSetupPage, ISetupControl
    {
        #region Fileds

        /// <summary>
        /// Each value is an index into optionControls, and the array length is the number of names,
        /// here ten. PopulateOptions walks the array in this order, so the order of the values is
        /// also the order the options appear in the panel.
        /// </summary>
        protected enum OptionsEnum
        {
            /// <summary> Cyclic run </summary>
            CYCLIC_RUN,

            /// <summary> Start test when connect to Push-Button </summary>
            PUSH_TO_RUN,

            /// <summary> Test starts at a specific time. </summary>
            TIMER_RUN,

            STOP_ON_KEY_PRESS,

            STOP_ON_SENSOR_DISCONNECT,

            /// <summary>
            /// This slot holds a MemorySizeOption, which SelectedMemorySize casts to without a null
            /// check.
            /// </summary>
            MEMORY_SIZE,

            SHOW_MINMAX,

            DEEPSLEEP,

            TEST_MODE,

            /// <summary> Start test when connect to Push-Button after 6 seconds delay </summary>
            PUSH_TO_RUN_DELAY,
        }

        /// <summary> Returns the number of active sensors. </summary>
        protected GetNumberOfActiveSensorsDelegate GetNumberOfActiveSensors;
        /// <summary>
        /// Receives the supported option controls from PopulateOptions; ValidateOptions walks its
        /// children in the order they were added.
        /// </summary>
        private System.Windows.Forms.FlowLayoutPanel optionsFlowLayoutPanel;

        #endregion

        #region Controls

        /// <summary> Required designer variable. </summary>
        protected System.ComponentModel.IContainer components = null;

        protected TextBox UIDTextBox;
        protected Label RecordingTimeUnitLabel;
        protected Label AvaragingSpanUnitLabel;
        protected Label RecordingTimeBox;
        /// <summary>
        /// Holds the items "1" to "8". Averaging stores one less than the shown text, so "3" reads
        /// as 2 and setting 0 shows "1".
        /// </summary>
        protected ComboBox AveragingBox;
        protected Label DeviceTypeBox;
        protected Label AvaragingSpanLabel;
        protected GroupBox TimeGroup;
        protected Label label41;
        /// <summary>
        /// Holds the interval as a time of day on a fixed date; IntervalSeconds converts between
        /// that time and a count of seconds.
        /// </summary>
        protected DateTimePicker IntervalTimeBox;
        protected Label IntervalUnitLabel;
        protected Label label2;
        protected Label label1;
        protected Label TimeLabel;
        /// <summary>
        /// Shows the UTC offset in whole hours as text. UTCByte shifts it by 12 into a byte, so
        /// "-5" gives 7 and 14 gives "2"; an offset below -12 falls outside a byte and makes the
        /// conversion throw.
        /// </summary>
        protected Label UTCLabel;
        protected Label IntervalLabel;
        protected Label DeviceLabel;
        protected Label BatteryLevelBox;
        protected Label FirmwareVersionBox;
        protected Label label7;
        protected Label label6;
        protected System.Windows.Forms.TextBox SNTextBox;
        protected Label SNLabel;
        protected GroupBox OptionsGroup;
        /// <summary>
        /// Load removes this group when the device has no temperature sensor, and Celsius then
        /// always reports true.
        /// </summary>
        protected GroupBox TemperatureGroup;
        protected RadioButton FahrenheitRadioButton;
        protected RadioButton CelsiusRadioButton;
        protected Label UIDLabel;
        protected Label label5;
        protected GroupBox IDGroup;
        protected System.Windows.Forms.TextBox CommentTextBox;

        /// <summary>
        /// Creates and lays out all designer controls from the resource file and wires their
        /// events. Layout is suspended on each group while children are added and resumed at the
        /// end. The constructor calls it before touching any control.
        /// </summary>
        protected void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(DorbeRio.Forms.Common.Setup.Properties));
            this.UIDTextBox = new System.Windows.Forms.TextBox();
            this.RecordingTimeUnitLabel = new System.Windows.Forms.Label();
            this.AvaragingSpanUnitLabel = new System.Windows.Forms.Label();
            this.RecordingTimeBox = new System.Windows.Forms.Label();
            this.AveragingBox = new System.Windows.Forms.ComboBox();
            this.DeviceTypeBox = new System.Windows.Forms.Label();
            this.AvaragingSpanLabel = new System.Windows.Forms.Label();
            this.TimeGroup = new System.Windows.Forms.GroupBox();
            this.label41 = new System.Windows.Forms.Label();
            this.IntervalTimeBox = new System.Windows.Forms.DateTimePicker();
            this.IntervalUnitLabel = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.TimeLabel = new System.Windows.Forms.Label();
            this.UTCLabel = new System.Windows.Forms.Label();
            this.IntervalLabel = new System.Windows.Forms.Label();
            this.DeviceLabel = new System.Windows.Forms.Label();
            this.BatteryLevelBox = new System.Windows.Forms.Label();
            this.FirmwareVersionBox = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.SNTextBox = new System.Windows.Forms.TextBox();
            this.SNLabel = new System.Windows.Forms.Label();
            this.OptionsGroup = new System.Windows.Forms.GroupBox();
            this.optionsFlowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.TemperatureGroup = new System.Windows.Forms.GroupBox();
            this.FahrenheitRadioButton = new System.Windows.Forms.RadioButton();
            this.CelsiusRadioButton = new System.Windows.Forms.RadioButton();
            this.UIDLabel = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.IDGroup = new System.Windows.Forms.GroupBox();
            this.CommentTextBox = new System.Windows.Forms.TextBox();
            this.TimeGroup.SuspendLayout();
            this.OptionsGroup.SuspendLayout();
            this.TemperatureGroup.SuspendLayout();
            this.IDGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // UIDTextBox
            // 
            this.UIDTextBox.BackColor = System.Drawing.Color.White;
            this.UIDTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.UIDTextBox.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            resources.ApplyResources(this.UIDTextBox, "UIDTextBox");
            this.UIDTextBox.Name = "UIDTextBox";
            this.UIDTextBox.ReadOnly = true;
            // 
            // RecordingTimeUnitLabel
            // 
            resources.ApplyResources(this.RecordingTimeUnitLabel, "RecordingTimeUnitLabel");
            this.RecordingTimeUnitLabel.ForeColor = System.Drawing.Color.Gray;
            this.RecordingTimeUnitLabel.Name = "RecordingTimeUnitLabel";
            // 
            // AvaragingSpanUnitLabel
            // 
            resources.ApplyResources(this.AvaragingSpanUnitLabel, "AvaragingSpanUnitLabel");
            this.AvaragingSpanUnitLabel.ForeColor = System.Drawing.Color.Gray;
            this.AvaragingSpanUnitLabel.Name = "AvaragingSpanUnitLabel";
            // 
            // RecordingTimeBox
            // 
            resources.ApplyResources(this.RecordingTimeBox, "RecordingTimeBox");
            this.RecordingTimeBox.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.RecordingTimeBox.Name = "RecordingTimeBox";
            this.RecordingTimeBox.SizeChanged += new System.EventHandler(this.RecordingTimeBox_SizeChanged);
            // 
            // AveragingBox
            // 
            this.AveragingBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.AveragingBox.FormattingEnabled = true;
            resources.ApplyResources(this.AveragingBox, "AveragingBox");
            this.AveragingBox.Name = "AveragingBox";
            // 
            // DeviceTypeBox
            // 
            resources.ApplyResources(this.DeviceTypeBox, "DeviceTypeBox");
            this.DeviceTypeBox.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.DeviceTypeBox.Name = "DeviceTypeBox";
            // 
            // AvaragingSpanLabel
            // 
            resources.ApplyResources(this.AvaragingSpanLabel, "AvaragingSpanLabel");
            this.AvaragingSpanLabel.Name = "AvaragingSpanLabel";
            // 
            // TimeGroup
            // 
            this.TimeGroup.Controls.Add(this.RecordingTimeUnitLabel);
            this.TimeGroup.Controls.Add(this.AvaragingSpanUnitLabel);
            this.TimeGroup.Controls.Add(this.RecordingTimeBox);
            this.TimeGroup.Controls.Add(this.label41);
            this.TimeGroup.Controls.Add(this.AveragingBox);
            this.TimeGroup.Controls.Add(this.AvaragingSpanLabel);
            this.TimeGroup.Controls.Add(this.IntervalTimeBox);
            this.TimeGroup.Controls.Add(this.IntervalUnitLabel);
            this.TimeGroup.Controls.Add(this.label2);
            this.TimeGroup.Controls.Add(this.label1);
            this.TimeGroup.Controls.Add(this.TimeLabel);
            this.TimeGroup.Controls.Add(this.UTCLabel);
            this.TimeGroup.Controls.Add(this.IntervalLabel);
            resources.ApplyResources(this.TimeGroup, "TimeGroup");
            this.TimeGroup.Name = "TimeGroup";
            this.TimeGroup.TabStop = false;
            // 
            // label41
            // 
            resources.ApplyResources(this.label41, "label41");
            this.label41.Name = "label41";
            // 
            // IntervalTimeBox
            // 
            resources.ApplyResources(this.IntervalTimeBox, "IntervalTimeBox");
            this.IntervalTimeBox.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.IntervalTimeBox.Name = "IntervalTimeBox";
            this.IntervalTimeBox.ShowUpDown = true;
            this.IntervalTimeBox.ValueChanged += new System.EventHandler(this.IntervalTimeBox_ValueChanged);
            // 
            // IntervalUnitLabel
            // 
            resources.ApplyResources(this.IntervalUnitLabel, "IntervalUnitLabel");
            this.IntervalUnitLabel.ForeColor = System.Drawing.Color.Gray;
            this.IntervalUnitLabel.Name = "IntervalUnitLabel";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // TimeLabel
            // 
            resources.ApplyResources(this.TimeLabel, "TimeLabel");
            this.TimeLabel.Name = "TimeLabel";
            // 
            // UTCLabel
            // 
            resources.ApplyResources(this.UTCLabel, "UTCLabel");
            this.UTCLabel.Name = "UTCLabel";
            // 
            // IntervalLabel
            // 
            resources.ApplyResources(this.IntervalLabel, "IntervalLabel");
            this.IntervalLabel.Name = "IntervalLabel";
            // 
            // DeviceLabel
            // 
            resources.ApplyResources(this.DeviceLabel, "DeviceLabel");
            this.DeviceLabel.Name = "DeviceLabel";
            // 
            // BatteryLevelBox
            // 
            resources.ApplyResources(this.BatteryLevelBox, "BatteryLevelBox");
            this.BatteryLevelBox.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.BatteryLevelBox.Name = "BatteryLevelBox";
            // 
            // FirmwareVersionBox
            // 
            resources.ApplyResources(this.FirmwareVersionBox, "FirmwareVersionBox");
            this.FirmwareVersionBox.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.FirmwareVersionBox.Name = "FirmwareVersionBox";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // SNTextBox
            // 
            resources.ApplyResources(this.SNTextBox, "SNTextBox");
            this.SNTextBox.Name = "SNTextBox";
            this.SNTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.SNTextBox_KeyPress);
            // 
            // SNLabel
            // 
            resources.ApplyResources(this.SNLabel, "SNLabel");
            this.SNLabel.Name = "SNLabel";
            // 
            // OptionsGroup
            // 
            this.OptionsGroup.Controls.Add(this.optionsFlowLayoutPanel);
            resources.ApplyResources(this.OptionsGroup, "OptionsGroup");
            this.OptionsGroup.Name = "OptionsGroup";
            this.OptionsGroup.TabStop = false;
            // 
            // optionsFlowLayoutPanel
            // 
            resources.ApplyResources(this.optionsFlowLayoutPanel, "optionsFlowLayoutPanel");
            this.optionsFlowLayoutPanel.Name = "optionsFlowLayoutPanel";
            // 
            // TemperatureGroup
            // 
            this.TemperatureGroup.Controls.Add(this.FahrenheitRadioButton);
            this.TemperatureGroup.Controls.Add(this.CelsiusRadioButton);
            resources.ApplyResources(this.TemperatureGroup, "TemperatureGroup");
            this.TemperatureGroup.Name = "TemperatureGroup";
            this.TemperatureGroup.TabStop = false;
            // 
            // FahrenheitRadioButton
            // 
            resources.ApplyResources(this.FahrenheitRadioButton, "FahrenheitRadioButton");
            this.FahrenheitRadioButton.Checked = true;
            this.FahrenheitRadioButton.Name = "FahrenheitRadioButton";
            this.FahrenheitRadioButton.TabStop = true;
            this.FahrenheitRadioButton.UseVisualStyleBackColor = true;
            this.FahrenheitRadioButton.CheckedChanged += new System.EventHandler(this.FahrenheitRadioButton_CheckedChanged);
            // 
            // CelsiusRadioButton
            // 
            resources.ApplyResources(this.CelsiusRadioButton, "CelsiusRadioButton");
            this.CelsiusRadioButton.Name = "CelsiusRadioButton";
            this.CelsiusRadioButton.UseVisualStyleBackColor = true;
            // 
            // UIDLabel
            // 
            resources.ApplyResources(this.UIDLabel, "UIDLabel");
            this.UIDLabel.Name = "UIDLabel";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // IDGroup
            // 
            this.IDGroup.Controls.Add(this.DeviceTypeBox);
            this.IDGroup.Controls.Add(this.DeviceLabel);
            this.IDGroup.Controls.Add(this.BatteryLevelBox);
            this.IDGroup.Controls.Add(this.FirmwareVersionBox);
            this.IDGroup.Controls.Add(this.label7);
            this.IDGroup.Controls.Add(this.label6);
            this.IDGroup.Controls.Add(this.SNTextBox);
            this.IDGroup.Controls.Add(this.SNLabel);
            this.IDGroup.Controls.Add(this.UIDLabel);
            this.IDGroup.Controls.Add(this.UIDTextBox);
            this.IDGroup.Controls.Add(this.label5);
            this.IDGroup.Controls.Add(this.CommentTextBox);
            resources.ApplyResources(this.IDGroup, "IDGroup");
            this.IDGroup.Name = "IDGroup";
            this.IDGroup.TabStop = false;
            // 
            // CommentTextBox
            // 
            resources.ApplyResources(this.CommentTextBox, "CommentTextBox");
            this.CommentTextBox.Name = "CommentTextBox";
            this.CommentTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.CommentTextBox_KeyPress);
            // 
            // Properties
            // 
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.TimeGroup);
            this.Controls.Add(this.OptionsGroup);
            this.Controls.Add(this.TemperatureGroup);
            this.Controls.Add(this.IDGroup);
            this.Name = "Properties";
            this.Load += new System.EventHandler(this.Properties_Load);
            this.TimeGroup.ResumeLayout(false);
            this.TimeGroup.PerformLayout();
            this.OptionsGroup.ResumeLayout(false);
            this.TemperatureGroup.ResumeLayout(false);
            this.TemperatureGroup.PerformLayout();
            this.IDGroup.ResumeLayout(false);
            this.IDGroup.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        #region Events

        /// <summary> Change setup and run buttons state. </summary>
        protected EnableSetupDelegate EnableSetupAndRun;

        /// <summary> Used to cahnge the appearance of the settings page based on the connected device type. </summary>
        protected IOptionControl[] optionControls;

        /// <summary> Called when temperature unit is changed. </summary>
        private event UpdateTemperatureUnitDelegate TemperatureUnitChangeEvent;

        #endregion

        #region Properties

        /// <summary>
        /// Set once from the constructor argument.
        /// </summary>
        public bool isMultiSetup { get; protected set; }

        /// <summary> Cyclic run flag. </summary>
        public bool CyclicRun { get { return optionControls[(int)OptionsEnum.CYCLIC_RUN].Checked; } protected set { optionControls[(int)OptionsEnum.CYCLIC_RUN].Checked = value; } }

        /// <summary> Push to run flag. </summary>
        public bool PushToRun { get { return optionControls[(int)OptionsEnum.PUSH_TO_RUN].Checked; } protected set {
                // Any exception from the option control, such as when optionControls has not been
                // built yet, is written to debug output and the value is dropped instead of
                // propagating.
                try
                {
                    optionControls[(int)OptionsEnum.PUSH_TO_RUN].Checked = value;
                }
                catch (Exception ex) {
                    Debug.Write("optionControls exeption");
                    Debug.Write(ex.Message);
                }
            } }

        /// <summary> Push to run with delay flag. </summary>
        public bool PushToRunDelay { get { return optionControls[(int)OptionsEnum.PUSH_TO_RUN_DELAY].Checked; } protected set { optionControls[(int)OptionsEnum.PUSH_TO_RUN_DELAY].Checked = value; } }

        /// <summary> Stop when key press flag. </summary>
        public bool StopOnKeyPress { get { return optionControls[(int)OptionsEnum.STOP_ON_KEY_PRESS].Checked; } protected set { optionControls[(int)OptionsEnum.STOP_ON_KEY_PRESS].Checked = value; } }

        /// <summary> Start on time flag. </summary>
        public bool TimerRun { get { return optionControls[(int)OptionsEnum.TIMER_RUN].Checked; } protected set { optionControls[(int)OptionsEnum.TIMER_RUN].Checked = value; } }

        /// <summary> Stop on sensor disconnect flag. </summary>
        public bool StopOnDisconnect { get { return optionControls[(int)OptionsEnum.STOP_ON_SENSOR_DISCONNECT].Checked; } protected set { optionControls[(int)OptionsEnum.STOP_ON_SENSOR_DISCONNECT].Checked = value; } }

        /// <summary> Deep Sleep flag. </summary>
        public bool DeepSleepMode { get { return optionControls[(int)OptionsEnum.DEEPSLEEP].Checked; } protected set { optionControls[(int)OptionsEnum.DEEPSLEEP].Checked = value; } }

        /// <summary> Show minimum maximum in display flag. </summary>
        public bool ShowMinMax { get { return optionControls[(int)OptionsEnum.SHOW_MINMAX].Checked; } protected set { optionControls[(int)OptionsEnum.SHOW_MINMAX].Checked = value; } }
        /// <summary> Show Past 24 Hour Minimum Maximum in display flag. </summary>
        public bool ShowPast24HMinMax { get { return (optionControls[(int)OptionsEnum.SHOW_MINMAX] as ShowMinMaxOption).ShowPast24HR; } protected set { (optionControls[(int)OptionsEnum.SHOW_MINMAX] as ShowMinMaxOption).ShowPast24HR = value; } }

        /// <summary> Used for PDF and Excel reports to separate tests from each other. </summary>
        public bool TestMode { get { return optionControls[(int)OptionsEnum.TEST_MODE].Checked; } protected set { optionControls[(int)OptionsEnum.TEST_MODE].Checked = value; } }

        /// <summary> Enable reduce memory size mode. </summary>
        public bool MemorySize { get { return optionControls[(int)OptionsEnum.MEMORY_SIZE].Checked; } protected set { optionControls[(int)OptionsEnum.MEMORY_SIZE].Checked = value; } }

        /// <summary> Selected memory size. </summary>
        public MemorySizeInfo SelectedMemorySize {
            // Falls back to the device's own memory size when the option control has no selected
            // value.
            get {
                MemorySizeInfo memorySizeInfo = (this.optionControls[(int)OptionsEnum.MEMORY_SIZE] as MemorySizeOption).Value;
                if (memorySizeInfo == null)
                    return this.deviceInfo.MemorySize;
                return memorySizeInfo;
            }
            protected set {
                (this.optionControls[(int)OptionsEnum.MEMORY_SIZE] as MemorySizeOption).Value = value;
            }
        }

        /// <summary> Enable Fahrenheit mode. </summary>
        public bool Fahrenheit { get { return !Celsius; } protected set { Celsius = !value; } }

        /// <summary> Enable Celsius mode. </summary>
        public bool Celsius
        {
            // Without the temperature group the page reports Celsius, so Fahrenheit, its negation,
            // is false.
            get
            {
                return this.Controls.Contains(this.TemperatureGroup) ? this.CelsiusRadioButton.Checked : true;
            }
            protected set
            {
                // Both radio buttons are set explicitly; with the group removed the setter does
                // nothing.
                if (this.Controls.Contains(this.TemperatureGroup))
                {
                    this.CelsiusRadioButton.Checked = value;
                    this.FahrenheitRadioButton.Checked = !value;
                }
            }
        }

        /// <summary> Serial number. </summary>
        public string SN { get { return this.SNTextBox.Text.Trim(); } protected set { this.SNTextBox.Text = value; } }

        /// <summary> Time zone. </summary>
        public string UTC { get { return this.UTCLabel.Text.Trim(); } protected set { this.UTCLabel.Text = value; } }

        /// <summary> Time zone. </summary>
        public byte UTCByte { get { return Convert.ToByte(Convert.ToInt16(UTC) + 12); } protected set { UTC = (Convert.ToInt16(value) - 12).ToString(); } }

        /// <summary> Time (UTC) when the test was programmed. </summary>
        public string Time { get { return this.TimeLabel.Text.Trim(); } protected set { this.TimeLabel.Text = value; } }

        /// <summary> Interval seconds. </summary>
        public string Interval { get { return this.IntervalSeconds.ToString(); } protected set { try { this.IntervalSeconds = Convert.ToUInt16(value); } catch (Exception exception) { this.IntervalTimeBox.Value = new DateTime(); } } }

        /// <summary> Interval seconds. </summary>
        public ushort IntervalSeconds
        {
            // Takes the picker's time of day in seconds. A time past 18:12:15 exceeds 65535, so
            // the conversion throws, the setter clamps the picker to 65535 seconds and the value
            // is read again; for example 18:20:15 (66015 s) comes back as 65535.
            get {
                try
                {
                    DateTime ts = this.IntervalTimeBox.Value;
                    TimeSpan timespan = ts.TimeOfDay;
                    return Convert.ToUInt16(timespan.TotalSeconds);
                }
                catch (Exception exception) {
                    IntervalSeconds = 65535;
                    return IntervalSeconds;
                }
            }
            // Resets the picker to midnight and then adds the seconds, so the result never carries
            // over from an earlier value. 65535 seconds lands at 18:12:15 on the same day. Every
            // assignment raises ValueChanged, which recomputes the recording time.
            protected set {
                try
                {
                    this.IntervalTimeBox.Value = new DateTime(2000, 1, 1);
                    DateTime dateTime;
                    try
                    {
                        dateTime = this.IntervalTimeBox.Value.AddSeconds(Convert.ToUInt16(value));
                        this.IntervalTimeBox.Value = dateTime;
                    }
                    catch (Exception exception)
                    {
                        // Logs the failure against the device and retries with the largest
                        // interval.
                        MicroXDevice.WriteToLog("IntervalSeconds - " + exception.Message, deviceInfo);
                        IntervalSeconds = 65535;
                    }
                }
                catch (Exception exception) {
                    // Falls back to the minimum date when even the reset to midnight fails.
                    this.IntervalTimeBox.Value = DateTime.MinValue;
                }
            }
        }

        /// <summary> Test comment. </summary>
        public string Comment { get { return this.CommentTextBox.Text.Trim(); } protected set { this.CommentTextBox.Text = value; } }

        /// <summary> Averaging span. </summary>
        public byte Averaging { get { return Convert.ToByte(byte.Parse(this.AveragingBox.Text) - 1); } protected set { this.AveragingBox.Text = (value + 1).ToString(); } }

        /// <summary> Recording time. </summary>
        public string RecordingTime { get { return this.RecordingTimeBox.Text.Trim(); } protected set { this.RecordingTimeBox.Text = value; } }

        /// <summary> Firmware version. </summary>
        public string FirmwareVersion { get { return this.FirmwareVersionBox.Text.Trim(); } protected set { this.FirmwareVersionBox.Text = value; } }

        /// <summary> Device type. </summary>
        public string DeviceType { get { return this.DeviceTypeBox.Text; } set { this.DeviceTypeBox.Text = value; } }

        /// <summary> Battery level. </summary>
        public string BatteryLevel { get { return this.BatteryLevelBox.Text.Trim(); } protected set { this.BatteryLevelBox.Text = value; } }

        /// <summary> Device UID. </summary>
        public string UID { get { return this.UIDTextBox.Text.Trim(); } protected set { this.UIDTextBox.Text = value; } }

        /// <summary> Start time as DateTime. </summary>
        public DateTime TimerRunTime { get { return (optionControls[(int)OptionsEnum.TIMER_RUN] as TimerRunOption).TimerRunTime; } set { (optionControls[(int)OptionsEnum.TIMER_RUN] as TimerRunOption).TimerRunTime = value; } }

        /// <summary> True means that we will have delay between device start and the test run. </summary>
        public bool FutureRun { get { return (TimerRun || PushToRun) == true || PushToRunDelay == true; } }

        /// <summary> Non-UTC DateTime recorded when the page is created. </summary>
        protected DateTime DateTimeStamp = DateTime.Now;
        #endregion

        #region Constructors

        /// <summary>
        /// Private, so code outside the class has to use one of the public constructors.
        /// </summary>
        private Properties()
        {
        }

        /// <summary> Constructs the screen using passed data. </summary>
        /// <param name="MultiSetup"> Used to determen the type off messages to be displayed to user regarding the configurtaion of the unit. </param>
        /// <param name="GetNumberOfActiveSensors">Local function reference used in source method to get active sensor count.</param>
        public Properties(bool MultiSetup, GetNumberOfActiveSensorsDelegate GetNumberOfActiveSensors) : this(MultiSetup, null, GetNumberOfActiveSensors) { }

        /// <summary> Constructs the screen using passed data. </summary>
        /// <param name="isMultiSetup"> Used to determen the type off messages to be displayed to user regarding the configurtaion of the unit. </param>
        /// <param name="EnableSetupAndRun"> Used to chnage the color of Setup and Run buttons based on radio buttons clicks. </param>
        /// <param name="GetNumberOfActiveSensors">Local function reference used in source method to get active sensor count.</param>
        public Properties(bool isMultiSetup, EnableSetupDelegate EnableSetupAndRun, GetNumberOfActiveSensorsDelegate GetNumberOfActiveSensors)
        {
            // Must run first, because every line below uses a control it creates.
            InitializeComponent();

            this.isMultiSetup = isMultiSetup;
            // The serial number can be edited only in production or support mode. A read-only box
            // gets no border and a white background so it looks like the other labels.
            SNTextBox.ReadOnly = !SettingsFile.BaseSettings.ProductionMode && !SettingsFile.BaseSettings.SupportMode;
            SNTextBox.BorderStyle = SNTextBox.ReadOnly ? BorderStyle.None : BorderStyle.Fixed3D;
            SNTextBox.BackColor = SNTextBox.ReadOnly ? Color.White : SNTextBox.BackColor;

            // The UID row is shown only in production mode.
            UIDLabel.Visible = UIDTextBox.Visible = SettingsFile.BaseSettings.ProductionMode;
            this.GetNumberOfActiveSensors = GetNumberOfActiveSensors;
            this.EnableSetupAndRun = EnableSetupAndRun;
            this.Image = null;
            // The page title comes from the string table.
            this.Text = DataNetBase.Settings.SettingsFile.BaseSettings.GetString("MSG262"); // Properties;

            // Starts the interval at midnight, which IntervalSeconds reads as 0 seconds.
            IntervalTimeBox.Value = new DateTime(2000, 1, 1, 0, 0, 0);

            // Fills the averaging choices "1" to "8"; selecting index 0 makes Averaging 0.
            for (byte i = 1; i < 9; i++) AveragingBox.Items.Add(i.ToString());
            AveragingBox.SelectedIndex = 0;
        }

        protected void Properties_Load(object sender, EventArgs e)
        {
            // Uses the base offset in whole hours plus one during daylight saving time; for
            // example a base of -5 in summer gives "-4". Minutes in the offset are dropped, so
            // +5:30 shows as 5.
            if (TimeZoneInfo.Local.IsDaylightSavingTime(DateTime.Now))
                UTC = (TimeZoneInfo.Local.BaseUtcOffset.Hours + 1).ToString();
            else UTC = TimeZoneInfo.Local.BaseUtcOffset.Hours.ToString();
            // DateTimeStamp is set when the page object is created, so this shows the creation
            // time, not the load time.
            Time = DateTimeStamp.ToString();

            #region **** Validate UI with device functionlaity ****

            foreach (Control control in OptionsGroup.Controls)
                if (control is IOptionControl)
                    if (!deviceInfo.UnitHasFunctionality((control as IOptionControl).Type))
                        control.Visible = false;

            // Once this group is removed, Celsius and Fahrenheit stop following the radio buttons.
            if (!deviceInfo.HasTemperatureSensor) this.Controls.Remove(TemperatureGroup);

            #endregion

             // The interval picker uses the device's format string.
             IntervalTimeBox.CustomFormat = deviceInfo.IntervalCustomFormat;

			// The unit label shows the same format in lower case inside brackets, e.g. a format
			// "HH:mm:ss" shows "[hh:mm:ss]".
			IntervalUnitLabel.Text = "[" + deviceInfo.IntervalCustomFormat.ToLowerInvariant() + "]";
        }

        #endregion

        #region Input Validations

        /// <summary> Input validation for comment field. </summary>
        protected void CommentTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter and Escape are swallowed. Any other key, Backspace included, must pass
            // Validation.ValidateKey on the character code cast to a byte, which keeps only its
            // low 8 bits. A rejected key is swallowed and the user is told which character was
            // refused.
            if (e.KeyChar == '\r') e.Handled = true;
            else if (e.KeyChar == 27 || e.KeyChar == '\r') { e.Handled = true; }
            else if (!Validation.ValidateKey((byte)e.KeyChar)) { e.Handled = true; MessageBox.Show("'" + e.KeyChar.ToString() + "': " + SettingsFile.BaseSettings.GetString("MSG414"), SettingsFile.BaseSettings.ProductName); } //This character is not allowed!
        }
        /// <summary> Input validation for SN number field. </summary>
        private void SNTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter and Backspace pass through. Any other key is accepted only if it parses as an
            // integer on its own, so only a digit gets in; '-' and '+' alone do not parse.
            if (e.KeyChar == '\r' || e.KeyChar == (char)8) e.Handled = false; // Allow carrige return or Backspace
            else { int number = 0; e.Handled = !Int32.TryParse(e.KeyChar.ToString(), out number); }
        }

        /// <summary>
        /// Fires on code changes as well as user edits, including each step of the IntervalSeconds
        /// setter.
        /// </summary>
        private void IntervalTimeBox_ValueChanged(object sender, EventArgs e)
        {
            UpdateLoggingDuration();
        }

        private void RecordingTimeBox_SizeChanged(object sender, EventArgs e)
        {
            // Keeps the unit label 6 pixels to the right of the recording-time text as its width
            // changes; at X 100 and width 40 the unit label moves to X 146.
            RecordingTimeUnitLabel.Location = new Point(RecordingTimeBox.Location.X + RecordingTimeBox.Width + 6, RecordingTimeBox.Location.Y);
        }

        /// <summary>
        /// Only the Fahrenheit button is wired, but it also changes state when Celsius is checked,
        /// so subscribers hear about a change in either direction.
        /// </summary>
        private void FahrenheitRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            // Passes the Fahrenheit flag to every SensorControl registered through
            // RegisterForUnitChange.
            if (TemperatureUnitChangeEvent != null)
                TemperatureUnitChangeEvent(Fahrenheit);
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Runs the base initialization first, then builds a fresh control for every OptionsEnum
        /// slot so the option properties never hit an empty slot, and finally shows the supported
        /// ones.
        /// </summary>
        public override void Initialize(MicroXDevice deviceInfo)
        {
            base.Initialize(deviceInfo);

            optionControls = new IOptionControl[Enum.GetNames(typeof(OptionsEnum)).Length];
            optionControls[(int)OptionsEnum.CYCLIC_RUN] = new CyclicRunCheckBox();
            optionControls[(int)OptionsEnum.PUSH_TO_RUN] = new PushToRunCheckBox();
            optionControls[(int)OptionsEnum.TIMER_RUN] = new TimerRunOption();
            optionControls[(int)OptionsEnum.STOP_ON_KEY_PRESS] = new StopOnKeyPressCheckBox();
            optionControls[(int)OptionsEnum.STOP_ON_SENSOR_DISCONNECT] = new StopOnSensorDisconnectCheckBox();
            optionControls[(int)OptionsEnum.MEMORY_SIZE] = new MemorySizeOption(deviceInfo);
            optionControls[(int)OptionsEnum.SHOW_MINMAX] = new ShowMinMaxOption();
            optionControls[(int)OptionsEnum.DEEPSLEEP] = new DeepSleepCheckBox();
            optionControls[(int)OptionsEnum.TEST_MODE] = new TestModeCheckBox();
            optionControls[(int)OptionsEnum.PUSH_TO_RUN_DELAY] = new PushToRunDelayOption();

            PopulateOptions();
        }

        private void PopulateOptions()
        {
            // Initializes the memory-size option even when the unit lacks that function, so
            // SelectedMemorySize has a ready control. When the function is supported, the loop
            // initializes it a second time.
            optionControls[(int)OptionsEnum.MEMORY_SIZE].Initialize(deviceInfo, this);
            foreach (IOptionControl option in optionControls)
            {
                // Unsupported options stay in the array uninitialized and hidden, but the
                // properties still read and write their Checked state.
                if (deviceInfo.UnitHasFunctionality(option.Type))
                {
                    option.Initialize(deviceInfo, this);
                    optionsFlowLayoutPanel.Controls.Add(option as Control);
                }
            }
        }

        /// <summary> Update the estimate time required for the test to complete. </summary>
        public virtual void UpdateLoggingDuration()
        {
            // Interval goes through its string form into an unsigned count of seconds. The
            // active-sensor delegate must be set whenever deviceInfo is set, and the sample
            // capacity is the BT06 figure whatever the device. Nothing is computed while
            // deviceInfo is null.
            if (deviceInfo != null) RecordingTime = deviceInfo.GetLoggingDuration(Convert.ToUInt32(Interval), GetNumberOfActiveSensors(), DorbeRio.Devices.BT06Device.SamplesCapacity).ToString();
        }

        /// <summary> Enable timre run checkbox. </summary>
        /// <param name="Enabled"> Enabled flag. </param>
        protected void EnableTimerPanel(bool Enabled)
        {
            // Disabling the timer option also unchecks it, so a hidden timer start cannot stay
            // selected.
            optionControls[(int)OptionsEnum.TIMER_RUN].Enabled = Enabled;
            if (!Enabled) TimerRun = false;
        }

        protected void EnablePushToRun(bool Enabled)
        {
            // A device that supports a push-to-run delay uses that option instead of plain
            // push-to-run. Only the matching one is enabled or cleared.
            if (deviceInfo.SupportsPushToRunDelay)
            {
                optionControls[(int)OptionsEnum.PUSH_TO_RUN_DELAY].Enabled = Enabled;
                if (!Enabled) PushToRunDelay = false;
            }
            else {
                optionControls[(int)OptionsEnum.PUSH_TO_RUN].Enabled = Enabled;
                if (!Enabled) PushToRun = false;
            }
        }

        /// <summary>
        /// Setup and Run are enabled only when no delayed start is chosen. The timer and
        /// push-to-run options exclude each other: with TimerRun checked the push options are
        /// disabled and cleared while the timer stays enabled, and the reverse also holds.
        /// </summary>
        public override void RefreshControls()
        {
            if (EnableSetupAndRun != null)
                EnableSetupAndRun(!TimerRun && !PushToRun && !PushToRunDelay);
            EnablePushToRun(!TimerRun);
            EnableTimerPanel(!PushToRun && !PushToRunDelay);
        }

        public void RegisterForUnitChange(SensorControl SensorCtrl)
        {
            // Each registered control receives the Fahrenheit flag whenever the unit changes.
            TemperatureUnitChangeEvent += SensorCtrl.UpdateTemperatureUnit;
        }

        #endregion

        #region IValidate Implementation

        /// <summary> Validate setup content before downloading setup information to device. </summary>
        /// <returns> False means problem in the data, True indicate setup is valid. </returns>
        public bool ValidateContent()
        {
            // The checks run in this order and stop at the first failure, so later checks do not
            // run once an earlier one fails.
            return ValidateComment() && ValidateSN() && ValidateInterval() && ValidateAveraging() && ValidateOptions();
        }

        /// <summary> Validates the well being of all the sub controls this control contains. Sub contros are the ones that implement the Iptions control interface. </summary>
        /// <returns>Returns false if sub control fail validation and diaply a message to the user in that regard.</returns>
        protected virtual bool ValidateOptions()
        {
            // Walks the options in panel order, which is enum order, and returns false at the
            // first option whose Validate fails. The out message is not used here.
            foreach (Control option in optionsFlowLayoutPanel.Controls)
                if (option is IOptionControl)
                {
                    string message; if (!(option as IOptionControl).Validate(out message)) return false;
                }

            return true;
        }
        #endregion
    }
}
