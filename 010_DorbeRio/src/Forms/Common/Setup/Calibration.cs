/*
 * Setup page that shows the device's internal temperature gain and offset in two text boxes.
 * Initialize copies both values from the device's calibration opcode into the boxes through the
 * protected setters, and the Gain and Offset getters parse the box text again on every read.
 * ValidateContent should pass before either getter is read, because the getters throw on text they
 * cannot parse.
 */
namespace DorbeRio.Forms.Common.Setup {
    using DorbeRio.Devices;
    using DorbeRio.Forms;
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    
    public class Calibration : GenericSetupPage, ISetupControl {
        
        #region "calibration settings properties"
        public UInt16 Gain {
            get {
                // Throws FormatException on non-numeric text and OverflowException outside
                // 0..65535, so "-1" or "70000" both fail here.
                return Convert.ToUInt16(gainTextBox.Text);
            }
            protected set {
                gainTextBox.Text = value.ToString();
            }
        }
        
        public Int16 Offset {
            get {
                // Accepts -32768..32767; "40000" throws OverflowException.
                return Convert.ToInt16(offsetTextBox.Text);
            }
            protected set {
                offsetTextBox.Text = value.ToString();
            }
        }
        #endregion
        
        public Calibration() {
            InitializeComponent();
            Image = null;
            this.Text = "Calibration";
        }
        
        public override void Initialize(MicroXDevice DeviceInfo) {
            // Stores the device on the base page before filling the boxes, so later page code has
            // access to it.
            base.DeviceInfo = DeviceInfo;
            Gain = DeviceInfo.OpCodes.GetCalibration.InternalTemperatureGain;
            Offset = DeviceInfo.OpCodes.GetCalibration.InternalTemperatureOffset;
        }
        
        public bool ValidateContent() {
            
            #region "gain validation"
            try {
                // The parsed value is discarded; only whether the conversion throws matters. Gain
                // is checked first, so when both fields are bad only the gain tooltip appears.
                Convert.ToUInt16(gainTextBox.Text);
            }
            catch {
                // Brings this page to the front so the tooltip is shown beside a visible text box,
                // then shows it for 3000 ms.
                SetupView.Show(this);
                ToolTipInfo.Show("Invalid gain value", gainTextBox, 3000);
                return false;
            }
            #endregion
            #region "offset validation"
            try {
                Convert.ToInt16(offsetTextBox.Text);
            }
            catch {
                SetupView.Show(this);
                ToolTipInfo.Show("Invalid offset value", offsetTextBox, 3000);
                return false;
            }
            #endregion
            return true;

        }
        
        #region "components"
        private System.Windows.Forms.TextBox offsetTextBox;
        private System.Windows.Forms.Label offsetLabel;
        private System.Windows.Forms.TextBox gainTextBox;
        private System.Windows.Forms.Label gainLabel;
        private System.Windows.Forms.GroupBox calibrationSettings;
        #endregion

        private void InitializeComponent() {
            this.calibrationSettings = new System.Windows.Forms.GroupBox();
            this.gainLabel = new System.Windows.Forms.Label();
            this.gainTextBox = new System.Windows.Forms.TextBox();
            this.offsetTextBox = new System.Windows.Forms.TextBox();
            this.offsetLabel = new System.Windows.Forms.Label();
            this.calibrationSettings.SuspendLayout();
            this.SuspendLayout();
            // 
            // calibrationSettings
            // 
            this.calibrationSettings.Controls.Add(this.offsetTextBox);
            this.calibrationSettings.Controls.Add(this.offsetLabel);
            this.calibrationSettings.Controls.Add(this.gainTextBox);
            this.calibrationSettings.Controls.Add(this.gainLabel);
            this.calibrationSettings.Dock = System.Windows.Forms.DockStyle.Top;
            this.calibrationSettings.Location = new System.Drawing.Point(0, 0);
            this.calibrationSettings.Name = "calibrationSettings";
            this.calibrationSettings.Size = new System.Drawing.Size(400, 132);
            this.calibrationSettings.TabIndex = 0;
            this.calibrationSettings.TabStop = false;
            this.calibrationSettings.Text = "Calibration Settings";
            // 
            // gainLabel
            // 
            this.gainLabel.AutoSize = true;
            this.gainLabel.Location = new System.Drawing.Point(30, 52);
            this.gainLabel.Name = "gainLabel";
            this.gainLabel.Size = new System.Drawing.Size(32, 13);
            this.gainLabel.TabIndex = 0;
            this.gainLabel.Text = "Gain:";
            // 
            // gainTextBox
            // 
            this.gainTextBox.Location = new System.Drawing.Point(87, 49);
            this.gainTextBox.Name = "gainTextBox";
            this.gainTextBox.Size = new System.Drawing.Size(100, 20);
            this.gainTextBox.TabIndex = 1;
            // 
            // offsetTextBox
            // 
            this.offsetTextBox.Location = new System.Drawing.Point(87, 75);
            this.offsetTextBox.Name = "offsetTextBox";
            this.offsetTextBox.Size = new System.Drawing.Size(100, 20);
            this.offsetTextBox.TabIndex = 3;
            // 
            // offsetLabel
            // 
            this.offsetLabel.AutoSize = true;
            this.offsetLabel.Location = new System.Drawing.Point(30, 78);
            this.offsetLabel.Name = "offsetLabel";
            this.offsetLabel.Size = new System.Drawing.Size(38, 13);
            this.offsetLabel.TabIndex = 2;
            this.offsetLabel.Text = "Offset:";
            // 
            // Calibration
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.calibrationSettings);
            this.Name = "Calibration";
            this.calibrationSettings.ResumeLayout(false);
            this.calibrationSettings.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
