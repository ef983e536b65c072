/*
 * Provides a setup-page option made of a check box and an up-down time picker, and exposes both to
 * the setup page through IOptionControl. The host calls Initialize to pass in the parent window.
 * The check box handler casts that window to GenericSetupPage, so Initialize must run before the
 * box is toggled. RunDelayTime converts between the picker's DateTime and the device Time type.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;

using DorbeRio.OpCodes.PicoLite2;
using DorbeRio.Devices;

namespace DorbeRio.Forms.Common.Setup.OptionControls
{
    public class PushToRunDelayOption : UserControl, IOptionControl
    {
        private IWin32Window parent;
        protected CheckBox PushToRunDelayCheckBox;
        protected DateTimePicker RunDelayTimeBox;
        protected Label IntervalUnitLabel;
        private ToolTip toolTip = new ToolTip();
        private IContainer components = null;

        public Time RunDelayTime
        {
            get
            {
                // Wraps the picker's current DateTime in a new Time object on every read.
                return new OpCodes.PicoLite2.Time(this.RunDelayTimeBox.Value);
            }

            set
            {
                // If ToDateTime throws, or the picker rejects a value outside its MinDate/MaxDate
                // range, the picker is set to the current time and the error is not passed on.
                try
                {
                    this.RunDelayTimeBox.Value = value.ToDateTime();
                }
                catch (Exception)
                {
                    this.RunDelayTimeBox.Value = DateTime.Now;
                }
            }
        }

        public PushToRunDelayOption()
        {
            this.InitializeComponent();

            this.Name = "PushToRunDelayOption";
        }

        /// <summary>
        /// Refreshes the parent page first, then enables the picker only while the box is checked,
        /// and then reports the change to the page.
        /// </summary>
        private void PushToRunDelayCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            (parent as GenericSetupPage).RefreshControls();

            this.RunDelayTimeBox.Enabled = this.PushToRunDelayCheckBox.Checked;

            (parent as GenericSetupPage).HandleControlChange(1);
        }

        #region  IOptionControl Support

        MicroXDevice.UnitFunctionalityEnum IOptionControl.Type
        {
            get
            {
                return MicroXDevice.UnitFunctionalityEnum.PushToRunDelay;
            }
        }

        bool IOptionControl.Checked
        {
            get
            {
                return this.PushToRunDelayCheckBox.Checked;
            }

            set
            {
                this.PushToRunDelayCheckBox.Checked = value;
            }
        }

        bool IOptionControl.Enabled
        {
            get
            {
                return this.Enabled;
            }

            set
            {
                this.Enabled = value;
            }
        }

        /// <summary>
        /// Accepts every state, because no check is made on the delay time.
        /// </summary>
        bool IOptionControl.Validate(out string errorMsg)
        {
            errorMsg = string.Empty;

            return true;
        }

        /// <summary>
        /// Stores the window that the check box handler later casts to GenericSetupPage.
        /// </summary>
        void IOptionControl.Initialize(MicroXDevice device, IWin32Window parent)
        {
            this.parent = parent;
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PushToRunDelayOption));
            this.PushToRunDelayCheckBox = new CheckBox();
            this.RunDelayTimeBox = new DateTimePicker();
            this.IntervalUnitLabel = new Label();
            this.SuspendLayout();

            resources.ApplyResources(this.PushToRunDelayCheckBox, "PushToRunDelayCheckBox");
            this.PushToRunDelayCheckBox.Name = "PushToRunDelayCheckBox";
            this.PushToRunDelayCheckBox.Tag = "Push to run";
            this.PushToRunDelayCheckBox.UseVisualStyleBackColor = true;
            this.PushToRunDelayCheckBox.CheckedChanged += new EventHandler(this.PushToRunDelayCheckBox_CheckedChanged);

            resources.ApplyResources(this.RunDelayTimeBox, "RunDelayTimeBox");
            this.RunDelayTimeBox.Format = DateTimePickerFormat.Custom;
            this.RunDelayTimeBox.Name = "RunDelayTimeBox";
            this.RunDelayTimeBox.ShowUpDown = true;
            this.RunDelayTimeBox.Tag = "TimerRun";
            this.RunDelayTimeBox.Value = new DateTime(2014, 1, 15, 0, 0, 0, 0);

            resources.ApplyResources(this.IntervalUnitLabel, "IntervalUnitLabel");
            this.IntervalUnitLabel.ForeColor = Color.Gray;
            this.IntervalUnitLabel.Name = "IntervalUnitLabel";

            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.IntervalUnitLabel);
            this.Controls.Add(this.PushToRunDelayCheckBox);
            this.Controls.Add(this.RunDelayTimeBox);
            this.Name = "PushToRunDelayOption";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
