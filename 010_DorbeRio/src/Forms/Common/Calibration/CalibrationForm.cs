/*
 * Lets a user calibrate one sensor input of a device that implements ICalibration, by entering two
 * or three pairs of reference and logger readings or, in production mode, the coefficients
 * directly. Choosing a sensor in the combo box runs device setup, stores the choice in
 * ComboSensorInfo and prefills the point fields with values spread across the sensor's range. Send
 * reads and checks the fields, converts Fahrenheit entries to Celsius, may ask for a CFR reason,
 * then calls the device. The form stays disabled until the call returns for PicoLite devices, or
 * until the device calls back for all others. Other threads push live readings into the read-only
 * text box through UpdateOnlineData, which moves onto the UI thread first.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Management;

using DorbeRio.Devices;
using DorbeRio.Settings;
using UsbLibrary;

using DataNetBase;
using DataNetBase.Sensors;
using AuxiliaryLibrary;
using DataNetBase.Devices;
using DorbeRio.Messages;
using CFR;
using AuxiliaryLibrary.Tools;
using System.Runtime.InteropServices.WindowsRuntime;

namespace DorbeRio.Forms.Common.Calibration
{
    /// <summary>
    /// Most handlers read ComboSensorInfo and deviceInfo, so they depend on the constructor having
    /// bound the sensor list and made a first selection.
    /// </summary>
    public class CalibrationForm : DataNetBase.Forms.CustomForm
    {
        /// <summary>
        /// PROCESSING disables the whole form and DONE enables and focuses it again; see
        /// ProcessingCalibration.
        /// </summary>
        private enum CalibrationModeEnum { PROCESSING, DONE }
        /// <summary>
        /// UpdateOnlineData uses this delegate to call itself again on the UI thread.
        /// </summary>
        private delegate void UpdateOnlineDataCallback(string DeviceString);

        public MicroXDevice deviceInfo;
        private int SelectedSensorIndex;
        /// <summary>
        /// The sensor the form works on. It is null until the first combo selection and is replaced
        /// on every selection and in ResetCalibration.
        /// </summary>
        public SensorInformation ComboSensorInfo;
        public List<CalibrationParameters> NewCalibrationParameters;

        private System.Windows.Forms.Label SensorListLabel;
        private System.Windows.Forms.ComboBox SensorListComboBox;
        private System.Windows.Forms.TextBox Point1LoggerTextBox;
        private System.Windows.Forms.TextBox Point2RefTextBox;
        private System.Windows.Forms.TextBox Point2LoggerTextBox;
        private System.Windows.Forms.TextBox Point1RefTextBox;
        private System.Windows.Forms.Label LoggerValueLabel;
        private System.Windows.Forms.Label ReferenceValueLabel;
        private System.Windows.Forms.Label Point2Label;
        private System.Windows.Forms.Label Point1Label;
        private System.Windows.Forms.GroupBox CalibrationGroupBox;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.GroupBox LoggerDataGroupBox;
        private System.Windows.Forms.RichTextBox LoggerDataRichTextBox;
        private System.Windows.Forms.Button FormCloseButton;
        private System.Windows.Forms.Button ResetCalibrationButton;
        private System.Windows.Forms.Button SendButton;
        private System.Windows.Forms.Button CopyPoint2Button;
        private System.Windows.Forms.Button CopyPoint1Button;
        private System.Windows.Forms.Button SetupButton;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Button CopyPoint3Button;
        private System.Windows.Forms.Label Point3Label;
        private System.Windows.Forms.TextBox Point3LoggerTextBox;
        private System.Windows.Forms.TextBox Point3RefTextBox;
        private System.Windows.Forms.Panel MultiPointCalibrationPanel;
        private System.Windows.Forms.Panel ThirdPointPanel;
        private System.Windows.Forms.CheckBox EnterCoefficientsDirectlyCheckBox;

        /// <summary>
        /// With no selection SelectedIndex is -1, and the unchecked cast to byte turns that into
        /// 255.
        /// </summary>
        private byte SelectedInputIndex { get { return (byte)this.SensorListComboBox.SelectedIndex; } }

        /// <summary>
        /// The localized string is read once, when the form is created.
        /// </summary>
        private string AllText = SettingsFile.BaseSettings.GetString("MSG680");
        /// <summary>
        /// Passed as the all-inputs flag to the device reset; nothing in this form sets it to true.
        /// </summary>
        private bool allInputs = false;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Calibration Form ctor
        /// </summary>
        /// <param name="deviceInfo">The device info.</param>
        public CalibrationForm(MicroXDevice deviceInfo)
        {
            // A null device also fails the is test, so it throws here as well.
            if (deviceInfo is ICalibration)
                this.deviceInfo = deviceInfo;
            else
                throw new Exception("Device type not supported. Sorry.");

            // Must run before any control is used below.
            InitializeComponent();

            // Direct coefficient entry is offered only in production mode, and BT06 devices hide
            // it again further down.
            this.EnterCoefficientsDirectlyCheckBox.Visible = SettingsFile.BaseSettings.ProductionMode;

            // Escape presses the close button, whose DialogResult of Cancel closes the dialog.
            CancelButton = FormCloseButton;
            Icon = SettingsFile.BaseSettings.GetIcon();

            if (deviceInfo != null)
            {
                ComboSensorInfo = null;
                NewCalibrationParameters = null;
                this.SendButton.Enabled = false;

                // Moving the selection from none to the first entry raises SelectedIndexChanged,
                // which runs setup, enables Send and fills the point fields during construction.
                InitializeSensorsList();

                // On PicoLite2 only the copy buttons for points 1 and 2 are hidden.
                if (deviceInfo.DeviceType == DorbeRio.Devices.DeviceTypes.Enums.PicoLite2)
                {
                    this.CopyPoint1Button.Visible = false;
                    this.CopyPoint2Button.Visible = false;
                }
                if (deviceInfo.DeviceType == DorbeRio.Devices.DeviceTypes.Enums.BT06)
                {
                    this.EnterCoefficientsDirectlyCheckBox.Visible = false;
                }
            }

            this.ApplyCustomForm(this);

            // Both group boxes are moved below the custom title bar, whose height the base form
            // supplies.
            this.groupBox2.Top = DataNetBase.Forms.CustomForm.TitleBarHeight + 5;
            this.LoggerDataGroupBox.Top = DataNetBase.Forms.CustomForm.TitleBarHeight + 5;
        }

        private void CalibrationForm_Load(object sender, EventArgs e)
        {
        }

        private void SensorListComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Setup runs first so the device is prepared for the new sensor before the fields
                // are recomputed.
                this.SetupButton_Click(sender, e);

                this.SelectedSensorIndex = this.SensorListComboBox.SelectedIndex;
                // If an item is not a SystemSensorInformation, the cast throws and the catch only
                // logs it, so ComboSensorInfo keeps its old value.
                ComboSensorInfo = (SystemSensorInformation)this.SensorListComboBox.SelectedValue;
                this.UpdateCalibrationFields();
            }
            catch (Exception ex)
            {
                MicroXDevice.WriteToLog("ERROR SensorListComboBox_SelectedIndexChanged - " + ex.Message);
            }
        }

        /// <summary>
        /// Fills each point's logger and reference boxes with the same start value, chosen inside
        /// the sensor range.
        /// </summary>
        private void UpdateCalibrationFields()
        {
            // Live readings can only be copied from sensors that are USB runnable.
            this.CopyPoint1Button.Enabled =
            this.CopyPoint2Button.Enabled =
            this.CopyPoint3Button.Enabled = ComboSensorInfo.USBRunnable;
            var currentPoint = 1;
            var sensorRange = ComboSensorInfo.SensorMaximum - ComboSensorInfo.SensorMinimum;
            // Adding one to the point count keeps the suggested points off the range ends. For
            // example, with a range of 0 to 100 and two points the divisor is 3, so point 1 is
            // about a third of the way and point 2 about two thirds; point 3 reaches 100 and is
            // only shown when the sensor supports three points.
            var numberOfPoints = (ComboSensorInfo.Supports3PointCalibration ? NUMBER_OF_POINTS : TWO_POINTS) + 1;
            this.Point1LoggerTextBox.Text =
                this.Point1RefTextBox.Text = (ComboSensorInfo.SensorMinimum + sensorRange * currentPoint++ / numberOfPoints).ToString("0.");
            this.Point2LoggerTextBox.Text =
                this.Point2RefTextBox.Text = (ComboSensorInfo.SensorMinimum + sensorRange * currentPoint++ / numberOfPoints).ToString("0.");
            this.Point3LoggerTextBox.Text =
                this.Point3RefTextBox.Text = (ComboSensorInfo.SensorMinimum + sensorRange * currentPoint++ / numberOfPoints).ToString("0.");


            this.ThirdPointPanel.Visible = ComboSensorInfo.Supports3PointCalibration;

            // The suggestions are computed in Celsius, so when the user works in Fahrenheit points
            // 1 and 2 are converted for display.
            if (ComboSensorInfo.IsTemperatureSensor() && !SettingsFile.BaseSettings.CelsiusMode)
            {
                this.Point1LoggerTextBox.Text =
                    this.Point1RefTextBox.Text = DataNetBase.TemperatureConverter.CelsiusToFahrenheit(this.Point1RefTextBox.Text).ToString();
                this.Point2LoggerTextBox.Text =
                    this.Point2RefTextBox.Text = DataNetBase.TemperatureConverter.CelsiusToFahrenheit(this.Point2RefTextBox.Text).ToString();
            }

            // Reformats the boxes the same way leaving a box does, so the text matches what
            // ReadParameters will parse.
            this.UpdateTextBoxValue(this.Point1RefTextBox, ComboSensorInfo);
            this.UpdateTextBoxValue(this.Point2RefTextBox, ComboSensorInfo);

            this.UpdateTextBoxValue(this.Point1LoggerTextBox, ComboSensorInfo);
            this.UpdateTextBoxValue(this.Point2LoggerTextBox, ComboSensorInfo);
        }

        /// <summary>
        /// Flow: disable the form, calibrate, then enable it again right away or once the device
        /// reports back. If GoCalibrate fails or is cancelled, the form is enabled at once.
        /// </summary>
        private void SendButton_Click(object sender, EventArgs e)
        {
            if (ComboSensorInfo == null) return;

            ProcessingCalibration(CalibrationModeEnum.PROCESSING);

            if (GoCalibrate())
            {
                // PicoLite calibration has finished when the call returns; other devices report
                // through waitForCalibrationToComplete.
                if (deviceInfo is PicoLiteDevice)
                    ProcessingCalibration(CalibrationModeEnum.DONE);
                else
                    deviceInfo.WaitForCalibrationToComplete(waitForCalibrationToComplete);
            }
            else
            {
                ProcessingCalibration(CalibrationModeEnum.DONE);
            }
        }

        /// <summary>
        /// Can be called from a device thread. Calls about other devices are ignored, and the form
        /// is enabled again whatever the success flag says.
        /// </summary>
        private void waitForCalibrationToComplete(GenericDevice device, bool success)
        {
            if (device.Equals(deviceInfo))
            {
                ProcessingCalibration(CalibrationModeEnum.DONE);
            }
        }

        private void ProcessingCalibration(CalibrationModeEnum calibrationMode)
        {
            // Invoke blocks the calling thread until the UI thread has run the nested call.
            if (this.InvokeRequired)
            {
                this.Invoke((MethodInvoker)delegate() { ProcessingCalibration(calibrationMode); });
            }
            else
            {
                if (calibrationMode == CalibrationModeEnum.PROCESSING)
                {
                    this.Enabled = false;
                }
                else
                {
                    this.Enabled = true;
                    this.Focus();
                }
            }
        }

        /// <summary>
        /// Shared Leave handler for all six point text boxes, so every value is normalized as soon
        /// as focus moves on.
        /// </summary>
        private void TextBox_Leave(object sender, EventArgs e)
        {
            this.UpdateTextBoxValue(sender as TextBox, ComboSensorInfo);
        }

        /// <summary>
        /// An empty box becomes 0. Text that Decimal.Parse cannot read in the current culture shows
        /// MSG426 in a tooltip for three seconds and also becomes 0. In every case the finally
        /// block writes the value back in G29 format, which drops trailing zeros, so "12.50"
        /// becomes "12.5" and "abc" becomes "0".
        /// </summary>
        private decimal UpdateTextBoxValue(TextBox myTextBox, SensorInformation SensorInfo)
        {
            decimal v = 0;
            try
            {
                if (myTextBox.Text != "")
                    v = Decimal.Parse(myTextBox.Text);
            }
            catch
            {
                toolTip.Show(SettingsFile.BaseSettings.GetString("MSG426"), myTextBox, 3000);
            }
            finally
            {
                myTextBox.Text = v.ToString("G29");
            }
            return v;
        }

        private void CopyPoint1Button_Click(object sender, EventArgs e)
        {
            // Overwrites the logger value with the latest reading, or with an empty string when
            // none is available.
            Point1LoggerTextBox.Text = GetLastSampleString();
        }

        private void CopyPoint2Button_Click(object sender, EventArgs e)
        {
            Point2LoggerTextBox.Text = GetLastSampleString();
        }

        private void CopyPoint3Button_Click(object sender, EventArgs e)
        {
            Point3LoggerTextBox.Text = GetLastSampleString();
        }

        private void InitializeSensorsList()
        {
            // The list is cleared before binding, and binding sets the selectable items to the
            // device's setup sensor list shown by Name.
            SensorListComboBox.Items.Clear();

            SensorListComboBox.DataSource = ((ICalibration)deviceInfo).GetSetupSensorList();

            SensorListComboBox.DisplayMember = "Name";

            SensorListComboBox.SelectedIndex = 0;
        }

        private const int TWO_POINTS = 2;
        private const int NUMBER_OF_POINTS = 3;
        private const int SINGLE_COPY = 1;
        /// <summary>
        /// Both arrays always hold three entries. The third pair stays zero for sensors without
        /// three-point support. Any unreadable field shows MSG426 and returns false, leaving the
        /// arrays partly filled.
        /// </summary>
        private bool ReadParameters(out decimal[] refs, out decimal[] values)
        {
            refs = new decimal[NUMBER_OF_POINTS];
            refs.Initialize();
            values = new decimal[NUMBER_OF_POINTS];
            values.Initialize();

            try
            {
                // These are always present
                refs[0] = Transformation.ConvertFromExponentialNotationToDecimal(Point1RefTextBox.Text);
                refs[1] = Transformation.ConvertFromExponentialNotationToDecimal(Point2RefTextBox.Text);
                values[0] = Transformation.ConvertFromExponentialNotationToDecimal(Point1LoggerTextBox.Text);
                values[1] = Transformation.ConvertFromExponentialNotationToDecimal(Point2LoggerTextBox.Text);

                // These are optional. If not supported, they leave at zero.
                if (ComboSensorInfo.Supports3PointCalibration)
                {
                    refs[2] = Transformation.ConvertFromExponentialNotationToDecimal(Point3RefTextBox.Text);
                    values[2] = Transformation.ConvertFromExponentialNotationToDecimal(Point3LoggerTextBox.Text);
                }
            }
            catch (Exception ex)
            {
                Console.Write(ex.Message);
                MessageBox.Show(SettingsFile.BaseSettings.GetString("MSG426"), SettingsFile.BaseSettings.ProductName);

                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns true once a request has been sent to the device, and SendButton_Click then waits
        /// for completion. True is returned whatever APIResult the two-point call gives; only the
        /// CFR log entry depends on Success.
        /// </summary>
        private bool GoCalibrate()
        {
            try
            {
                if (!ReadParameters(out decimal[] refs, out decimal[] values)) return false;

                // In direct mode the reference column holds A, B and C. These are written into
                // that input's calibration info and sent, skipping validation, temperature
                // conversion, the energy check and the CFR reason.
                if (this.EnterCoefficientsDirectlyCheckBox.Checked)
                {
                    deviceInfo.SensorInfoList[(int)ComboSensorInfo.SensorInput].CalibrationInfo.UpdateCoefficients(refs);
                    deviceInfo.Calibrate(this, DorbeRio.Messages.Calibration.SetMsgs);
                    return true;
                }

                // The device gets nothing if two reference values or two logger values are equal.
                if (!ValidatePoints(refs, values)) {
                    MessageBox.Show(SettingsFile.BaseSettings.GetString("MSG426"), SettingsFile.BaseSettings.ProductName);
                    return false;
                }

                // Validation runs first, on the values as entered. All three entries are then
                // converted, including an unused zero third point.
                if (ComboSensorInfo.IsTemperatureSensor() && !SettingsFile.BaseSettings.CelsiusMode)
                { // Convert entered temperatures to Celcius; the rest is calculated internally and 
                  // when reading temperature, the conversion reverses.
                   ConvertToCelsius(ref refs);
                   ConvertToCelsius(ref values);
                }

                if( ComboSensorInfo.SensorType == SensorTypeEnum.Energy )
                {
                    // Energy calibration goes ahead only while the first calibration parameters
                    // still hold FactorMultiplier and zero at index 2; otherwise MSG682 is shown
                    // and nothing is sent. If the check passes, MSG943 is shown and the
                    // calibration continues.
                    if (deviceInfo.CalibrationParametersArray[0].FactorArray[2] != CalibrationParameters.FactorMultiplier || deviceInfo.CalibrationParametersArray[0].ZeroArray[2] != 0)
                    {
                        MessageBox.Show(SettingsFile.BaseSettings.GetString("MSG682"), SettingsFile.BaseSettings.ProductName);
                        return false;
                    }

                    MessageBox.Show(SettingsFile.BaseSettings.GetString("MSG943"), SettingsFile.BaseSettings.ProductName);
                }

                string Reason = "";

                // Cancelling the reason dialog stops the calibration before the device is called.
                if (SettingsFile.BaseSettings.CFRMode)
                {
                    ReasonForm Reason_Form = new ReasonForm();
                    if (Reason_Form.ShowDialog(this) == DialogResult.Cancel)
                        return false;
                    Reason = Reason_Form.GetReason();
                }

                // All three points are passed even for two-point sensors, whose third pair is
                // zero.
                if (deviceInfo.CalibrateSensor2Points(ComboSensorInfo.SensorType, ComboSensorInfo.SensorInput, refs, values, this, DorbeRio.Messages.Calibration.SetMsgs) == APIResult.Success)
                {
                    if (SettingsFile.BaseSettings.CFRMode)
                        DataNetBase.Settings.SettingsFile.CFRDB.AddActionToDataBase(DataBaseActions.APPLY_CALIBRATION_OPTIONS, Reason, deviceInfo.SerialNumber, "", deviceInfo.DeviceNameInformationStringForDB);
                }
                return true;
            }
            catch (Exception e)
            {
                // The exception text follows MSG1428, and returning false lets the caller enable
                // the form again.
                MessageBox.Show(this, SettingsFile.BaseSettings.GetString("MSG1428") + e.Message );
                return false;
            }
        }

        /// <summary>
        /// Converts the array in place, one entry at a time.
        /// </summary>
        private void ConvertToCelsius(ref decimal[] vals)
        {
            for (int i = 0; i < vals.Length; i++)
                vals[i] = DataNetBase.TemperatureConverter.FahrenheitToCelsius(vals[i]);
        }
        private bool ValidatePoints(decimal[] refs, decimal[] values)
        {
            return (ValidatePointsAux(refs) && ValidatePointsAux(values));
        }

        /// <summary>
        /// Two-point sensors compare only their first two entries, so the zero third entry cannot
        /// clash. For example, {10, 20, 0} passes for a two-point sensor, while {0, 20, 0} fails
        /// for a three-point one.
        /// </summary>
        private bool ValidatePointsAux(decimal[] vals)
        {
            decimal[] newVals;
            if (!ComboSensorInfo.Supports3PointCalibration)
            {
                newVals = new decimal[TWO_POINTS];
                Array.Copy(vals, newVals, TWO_POINTS);
            }
            else newVals = vals;

            // Any group holding more than one entry means a repeated value.
            var groupByValues = newVals.GroupBy(v => v);
            foreach (var group in groupByValues)
            {
                var count = group.Count();
                if (count > 1)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// BT06 devices return the advertised humidity, formatted as the selected sensor asks. For
        /// other devices the first sensor in the device list with the same type as the selection is
        /// read, and an inactive sensor gives an empty string.
        /// </summary>
        private string GetLastSampleString()
        {
            if (deviceInfo.SensorInfoList != null)
            {
                SensorInformation TempSensorInfo = this.SensorListComboBox.SelectedValue as SensorInformation;
                if (deviceInfo.DeviceType == DorbeRio.Devices.DeviceTypes.Enums.BT06)
                {
                    var bt06 = (BT06Device)deviceInfo;
                    return bt06.in_AdvertisedHumidity.ToString(TempSensorInfo.FormatString);
                }

                SensorInformation[] SensorInfoArray = deviceInfo.SensorInfoList
                    .Where(sensorinfo => sensorinfo.SensorType == TempSensorInfo.SensorType)
                    .ToArray();
                SensorInformation FirstSensorInfo = SensorInfoArray[0];
                if (FirstSensorInfo.ActiveSensor)
                    return FirstSensorInfo.GetLastSampleValue(deviceInfo.CalibrationMode).ToString(FirstSensorInfo.FormatString);
            }

            return "";
        }

        /// <summary>
        /// Same lookup as GetLastSampleString but returns the number, with no BT06 branch, and 0
        /// when there is no reading.
        /// </summary>
        private float GetLastSampleValue()
        {
            if (deviceInfo.SensorInfoList != null)
            {
                SensorInformation TempSensorInfo = this.SensorListComboBox.SelectedValue as SensorInformation;
                SensorInformation[] SensorInfoArray = deviceInfo.SensorInfoList
                    .Where(sensorinfo => sensorinfo.SensorType == TempSensorInfo.SensorType)
                    .ToArray();
                SensorInformation FirstSensorInfo = SensorInfoArray[0];
                if (FirstSensorInfo.ActiveSensor)
                    return FirstSensorInfo.GetLastSampleValue(deviceInfo.CalibrationMode);
            }

            return 0;
        }

        /// <summary>
        /// Public so device code on any thread can push text. It replaces the whole content of the
        /// read-only box, and failures such as a form already disposed are only logged.
        /// </summary>
        public void UpdateOnlineData(string DeviceString)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    UpdateOnlineDataCallback uODD = new UpdateOnlineDataCallback(UpdateOnlineData);
                    this.Invoke(uODD, new object[] { DeviceString });
                }
                else
                {
                    LoggerDataRichTextBox.Text = DeviceString;
                }
            }
            catch (Exception e)
            {
                MicroXDevice.WriteToLog("ERROR UpdateOnlineData - " + e.Message);
            }
        }

        /// <summary>
        /// The button's DialogResult closes the form anyway. Before that, production mode asks
        /// whether to store the current calibration as the factory default; PicoLiteII devices skip
        /// the question.
        /// </summary>
        private void FormCloseButton_Click(object sender, EventArgs e)
        {
            if (SettingsFile.BaseSettings.ProductionMode)
            {
                if (deviceInfo is PicoLiteIIDevice) return;

                if (MessageBox.Show(SettingsFile.BaseSettings.GetString("MSG684"), SettingsFile.BaseSettings.ProductName,
                    MessageBoxButtons.YesNo) == DialogResult.Yes)

                    deviceInfo.SaveCalibrationInformationAsFactoryDefault();
            }
        }
        
        private void ResetCalibration()
        {
            // Reads the selected item from Items rather than SelectedValue and sets the shared
            // ComboSensorInfo, which later handlers use.
            ComboSensorInfo = (SystemSensorInformation)this.SensorListComboBox.Items[this.SensorListComboBox.SelectedIndex];

            if (ComboSensorInfo != null)
            {
                string Reason = "";

                // As in GoCalibrate, cancelling the reason dialog aborts, and the audit entry is
                // written only when the device reports Success.
                if (SettingsFile.BaseSettings.CFRMode)
                {
                    ReasonForm Reason_Form = new ReasonForm();
                    if (Reason_Form.ShowDialog(this) == DialogResult.Cancel)
                        return;
                    Reason = Reason_Form.GetReason();
                }

                if (deviceInfo.ResetCalibration(ComboSensorInfo.SensorType, allInputs, true, this) == APIResult.Success)
                {
                    if (SettingsFile.BaseSettings.CFRMode)
                        DataNetBase.Settings.SettingsFile.CFRDB.AddActionToDataBase(DataBaseActions.RESET_CALIBRATION, Reason, deviceInfo.SerialNumber, "", deviceInfo.DeviceNameInformationStringForDB);
                }
            }
        }

        /// <summary>
        /// The form is disabled while resetting and enabled again at once for PicoLite devices, or
        /// through the device callback for others. Setup is rerun after the reset.
        /// </summary>
        private void ResetCalibrationButton_Click(object sender, EventArgs e)
        {
            ProcessingCalibration(CalibrationModeEnum.PROCESSING);

            ResetCalibration();
            this.SetupButton_Click(null, null);

            if (deviceInfo is PicoLiteDevice)
                ProcessingCalibration(CalibrationModeEnum.DONE);
            else
                deviceInfo.WaitForCalibrationToComplete(waitForCalibrationToComplete);
        }

        /// <summary>
        /// Send is enabled even when the device cannot run while connected, in which case only
        /// MSG1429 is shown.
        /// </summary>
        private void SetupButton_Click(object sender, EventArgs e)
        {
            if (deviceInfo.RunnableWhileConnected)
                deviceInfo.AutoSetup(this.SensorListComboBox.SelectedItem as SensorInformation);
            else
                this.LoggerDataRichTextBox.Text = SettingsFile.BaseSettings.GetString("MSG1429");

            this.SendButton.Enabled = true;
        }

        private void EnterCoefficientsDirectlyCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            ToggleCoefficientsMode();
        }
        /// <summary>
        /// The labels are set to fixed English text, replacing the resource strings. Unchecking
        /// shows all three copy buttons again, including those hidden for PicoLite2 in the
        /// constructor.
        /// </summary>
        private void ToggleCoefficientsMode()
        {
            bool showDirectCoefficientsUI = this.EnterCoefficientsDirectlyCheckBox.Checked;

            // Directly entering A,B,C coefficients, rather than running and calibration
            this.Point1Label.Text = showDirectCoefficientsUI ? "A" : "Point #1";
            this.Point2Label.Text = showDirectCoefficientsUI ? "B" : "Point #2";
            this.Point3Label.Text = showDirectCoefficientsUI ? "C" : "Point #3";
            var coefficientValueLabel = "Coefficient Value";
            var referenceValueLabel = "Reference Value";
            this.ReferenceValueLabel.Text = showDirectCoefficientsUI ? coefficientValueLabel : referenceValueLabel;

            this.LoggerValueLabel.Visible =
                this.CopyPoint1Button.Visible =
                this.CopyPoint2Button.Visible =
                this.CopyPoint3Button.Visible =
                this.Point1LoggerTextBox.Visible =
                this.Point2LoggerTextBox.Visible =
                this.Point3LoggerTextBox.Visible = !showDirectCoefficientsUI;
        }

        /// <summary>
        /// components holds the tooltip, so it is disposed here along with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. Sizes and text come from the form's resources, and the event handlers
        /// are wired here, with all six point boxes sharing TextBox_Leave.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CalibrationForm));
            this.SensorListLabel = new System.Windows.Forms.Label();
            this.SensorListComboBox = new System.Windows.Forms.ComboBox();
            this.Point1LoggerTextBox = new System.Windows.Forms.TextBox();
            this.Point2RefTextBox = new System.Windows.Forms.TextBox();
            this.Point2LoggerTextBox = new System.Windows.Forms.TextBox();
            this.Point1RefTextBox = new System.Windows.Forms.TextBox();
            this.LoggerValueLabel = new System.Windows.Forms.Label();
            this.ReferenceValueLabel = new System.Windows.Forms.Label();
            this.Point2Label = new System.Windows.Forms.Label();
            this.Point1Label = new System.Windows.Forms.Label();
            this.CalibrationGroupBox = new System.Windows.Forms.GroupBox();
            this.EnterCoefficientsDirectlyCheckBox = new System.Windows.Forms.CheckBox();
            this.MultiPointCalibrationPanel = new System.Windows.Forms.Panel();
            this.ThirdPointPanel = new System.Windows.Forms.Panel();
            this.CopyPoint3Button = new System.Windows.Forms.Button();
            this.Point3RefTextBox = new System.Windows.Forms.TextBox();
            this.Point3LoggerTextBox = new System.Windows.Forms.TextBox();
            this.Point3Label = new System.Windows.Forms.Label();
            this.CopyPoint2Button = new System.Windows.Forms.Button();
            this.CopyPoint1Button = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.SetupButton = new System.Windows.Forms.Button();
            this.LoggerDataGroupBox = new System.Windows.Forms.GroupBox();
            this.LoggerDataRichTextBox = new System.Windows.Forms.RichTextBox();
            this.FormCloseButton = new System.Windows.Forms.Button();
            this.ResetCalibrationButton = new System.Windows.Forms.Button();
            this.SendButton = new System.Windows.Forms.Button();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.CalibrationGroupBox.SuspendLayout();
            this.MultiPointCalibrationPanel.SuspendLayout();
            this.ThirdPointPanel.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.LoggerDataGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // SensorListLabel
            // 
            resources.ApplyResources(this.SensorListLabel, "SensorListLabel");
            this.SensorListLabel.Name = "SensorListLabel";
            // 
            // SensorListComboBox
            // 
            this.SensorListComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.SensorListComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.SensorListComboBox, "SensorListComboBox");
            this.SensorListComboBox.Name = "SensorListComboBox";
            this.SensorListComboBox.SelectedIndexChanged += new System.EventHandler(this.SensorListComboBox_SelectedIndexChanged);
            // 
            // Point1LoggerTextBox
            // 
            resources.ApplyResources(this.Point1LoggerTextBox, "Point1LoggerTextBox");
            this.Point1LoggerTextBox.Name = "Point1LoggerTextBox";
            this.Point1LoggerTextBox.Leave += new System.EventHandler(this.TextBox_Leave);
            // 
            // Point2RefTextBox
            // 
            resources.ApplyResources(this.Point2RefTextBox, "Point2RefTextBox");
            this.Point2RefTextBox.Name = "Point2RefTextBox";
            this.Point2RefTextBox.Leave += new System.EventHandler(this.TextBox_Leave);
            // 
            // Point2LoggerTextBox
            // 
            resources.ApplyResources(this.Point2LoggerTextBox, "Point2LoggerTextBox");
            this.Point2LoggerTextBox.Name = "Point2LoggerTextBox";
            this.Point2LoggerTextBox.Leave += new System.EventHandler(this.TextBox_Leave);
            // 
            // Point1RefTextBox
            // 
            resources.ApplyResources(this.Point1RefTextBox, "Point1RefTextBox");
            this.Point1RefTextBox.Name = "Point1RefTextBox";
            this.Point1RefTextBox.Leave += new System.EventHandler(this.TextBox_Leave);
            // 
            // LoggerValueLabel
            // 
            resources.ApplyResources(this.LoggerValueLabel, "LoggerValueLabel");
            this.LoggerValueLabel.Name = "LoggerValueLabel";
            // 
            // ReferenceValueLabel
            // 
            resources.ApplyResources(this.ReferenceValueLabel, "ReferenceValueLabel");
            this.ReferenceValueLabel.Name = "ReferenceValueLabel";
            // 
            // Point2Label
            // 
            resources.ApplyResources(this.Point2Label, "Point2Label");
            this.Point2Label.Name = "Point2Label";
            // 
            // Point1Label
            // 
            resources.ApplyResources(this.Point1Label, "Point1Label");
            this.Point1Label.Name = "Point1Label";
            // 
            // CalibrationGroupBox
            // 
            this.CalibrationGroupBox.Controls.Add(this.EnterCoefficientsDirectlyCheckBox);
            this.CalibrationGroupBox.Controls.Add(this.MultiPointCalibrationPanel);
            resources.ApplyResources(this.CalibrationGroupBox, "CalibrationGroupBox");
            this.CalibrationGroupBox.Name = "CalibrationGroupBox";
            this.CalibrationGroupBox.TabStop = false;
            // 
            // EnterCoefficientsDirectlyCheckBox
            // 
            resources.ApplyResources(this.EnterCoefficientsDirectlyCheckBox, "EnterCoefficientsDirectlyCheckBox");
            this.EnterCoefficientsDirectlyCheckBox.Name = "EnterCoefficientsDirectlyCheckBox";
            this.EnterCoefficientsDirectlyCheckBox.UseVisualStyleBackColor = true;
            this.EnterCoefficientsDirectlyCheckBox.CheckedChanged += new System.EventHandler(this.EnterCoefficientsDirectlyCheckBox_CheckedChanged);
            // 
            // MultiPointCalibrationPanel
            // 
            this.MultiPointCalibrationPanel.Controls.Add(this.ThirdPointPanel);
            this.MultiPointCalibrationPanel.Controls.Add(this.ReferenceValueLabel);
            this.MultiPointCalibrationPanel.Controls.Add(this.Point1LoggerTextBox);
            this.MultiPointCalibrationPanel.Controls.Add(this.Point2RefTextBox);
            this.MultiPointCalibrationPanel.Controls.Add(this.Point2LoggerTextBox);
            this.MultiPointCalibrationPanel.Controls.Add(this.Point1RefTextBox);
            this.MultiPointCalibrationPanel.Controls.Add(this.LoggerValueLabel);
            this.MultiPointCalibrationPanel.Controls.Add(this.Point2Label);
            this.MultiPointCalibrationPanel.Controls.Add(this.CopyPoint2Button);
            this.MultiPointCalibrationPanel.Controls.Add(this.Point1Label);
            this.MultiPointCalibrationPanel.Controls.Add(this.CopyPoint1Button);
            resources.ApplyResources(this.MultiPointCalibrationPanel, "MultiPointCalibrationPanel");
            this.MultiPointCalibrationPanel.Name = "MultiPointCalibrationPanel";
            // 
            // ThirdPointPanel
            // 
            this.ThirdPointPanel.Controls.Add(this.CopyPoint3Button);
            this.ThirdPointPanel.Controls.Add(this.Point3RefTextBox);
            this.ThirdPointPanel.Controls.Add(this.Point3LoggerTextBox);
            this.ThirdPointPanel.Controls.Add(this.Point3Label);
            resources.ApplyResources(this.ThirdPointPanel, "ThirdPointPanel");
            this.ThirdPointPanel.Name = "ThirdPointPanel";
            // 
            // CopyPoint3Button
            // 
            resources.ApplyResources(this.CopyPoint3Button, "CopyPoint3Button");
            this.CopyPoint3Button.Name = "CopyPoint3Button";
            this.CopyPoint3Button.TabStop = false;
            this.CopyPoint3Button.UseVisualStyleBackColor = true;
            this.CopyPoint3Button.Click += new System.EventHandler(this.CopyPoint3Button_Click);
            // 
            // Point3RefTextBox
            // 
            resources.ApplyResources(this.Point3RefTextBox, "Point3RefTextBox");
            this.Point3RefTextBox.Name = "Point3RefTextBox";
            this.Point3RefTextBox.Leave += new System.EventHandler(this.TextBox_Leave);
            // 
            // Point3LoggerTextBox
            // 
            resources.ApplyResources(this.Point3LoggerTextBox, "Point3LoggerTextBox");
            this.Point3LoggerTextBox.Name = "Point3LoggerTextBox";
            this.Point3LoggerTextBox.Leave += new System.EventHandler(this.TextBox_Leave);
            // 
            // Point3Label
            // 
            resources.ApplyResources(this.Point3Label, "Point3Label");
            this.Point3Label.Name = "Point3Label";
            // 
            // CopyPoint2Button
            // 
            resources.ApplyResources(this.CopyPoint2Button, "CopyPoint2Button");
            this.CopyPoint2Button.Name = "CopyPoint2Button";
            this.CopyPoint2Button.TabStop = false;
            this.CopyPoint2Button.UseVisualStyleBackColor = true;
            this.CopyPoint2Button.Click += new System.EventHandler(this.CopyPoint2Button_Click);
            // 
            // CopyPoint1Button
            // 
            resources.ApplyResources(this.CopyPoint1Button, "CopyPoint1Button");
            this.CopyPoint1Button.Name = "CopyPoint1Button";
            this.CopyPoint1Button.TabStop = false;
            this.CopyPoint1Button.UseVisualStyleBackColor = true;
            this.CopyPoint1Button.Click += new System.EventHandler(this.CopyPoint1Button_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.SetupButton);
            this.groupBox2.Controls.Add(this.SensorListLabel);
            this.groupBox2.Controls.Add(this.SensorListComboBox);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // SetupButton
            // 
            resources.ApplyResources(this.SetupButton, "SetupButton");
            this.SetupButton.Name = "SetupButton";
            this.SetupButton.UseVisualStyleBackColor = true;
            this.SetupButton.Click += new System.EventHandler(this.SetupButton_Click);
            // 
            // LoggerDataGroupBox
            // 
            this.LoggerDataGroupBox.Controls.Add(this.LoggerDataRichTextBox);
            resources.ApplyResources(this.LoggerDataGroupBox, "LoggerDataGroupBox");
            this.LoggerDataGroupBox.Name = "LoggerDataGroupBox";
            this.LoggerDataGroupBox.TabStop = false;
            // 
            // LoggerDataRichTextBox
            // 
            resources.ApplyResources(this.LoggerDataRichTextBox, "LoggerDataRichTextBox");
            this.LoggerDataRichTextBox.Name = "LoggerDataRichTextBox";
            this.LoggerDataRichTextBox.ReadOnly = true;
            // 
            // FormCloseButton
            // 
            this.FormCloseButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.FormCloseButton, "FormCloseButton");
            this.FormCloseButton.Name = "FormCloseButton";
            this.FormCloseButton.UseVisualStyleBackColor = true;
            this.FormCloseButton.Click += new System.EventHandler(this.FormCloseButton_Click);
            // 
            // ResetCalibrationButton
            // 
            resources.ApplyResources(this.ResetCalibrationButton, "ResetCalibrationButton");
            this.ResetCalibrationButton.Name = "ResetCalibrationButton";
            this.ResetCalibrationButton.UseVisualStyleBackColor = true;
            this.ResetCalibrationButton.Click += new System.EventHandler(this.ResetCalibrationButton_Click);
            // 
            // SendButton
            // 
            resources.ApplyResources(this.SendButton, "SendButton");
            this.SendButton.Name = "SendButton";
            this.SendButton.UseVisualStyleBackColor = true;
            this.SendButton.Click += new System.EventHandler(this.SendButton_Click);
            // 
            // CalibrationForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.SendButton);
            this.Controls.Add(this.FormCloseButton);
            this.Controls.Add(this.ResetCalibrationButton);
            this.Controls.Add(this.LoggerDataGroupBox);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.CalibrationGroupBox);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CalibrationForm";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Load += new System.EventHandler(this.CalibrationForm_Load);
            this.CalibrationGroupBox.ResumeLayout(false);
            this.CalibrationGroupBox.PerformLayout();
            this.MultiPointCalibrationPanel.ResumeLayout(false);
            this.MultiPointCalibrationPanel.PerformLayout();
            this.ThirdPointPanel.ResumeLayout(false);
            this.ThirdPointPanel.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.LoggerDataGroupBox.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
