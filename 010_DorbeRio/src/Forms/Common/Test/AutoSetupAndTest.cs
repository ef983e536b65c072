/*
 * Collects a serial number, a temperature resolution and a minimum battery voltage, then runs the
 * TestItem controls in its flow panel one after another on a worker thread. Set Up, or Enter in
 * the serial box, validates the three fields, stores them, disables the setup group and calls
 * Start. Start marks the form Running, tells the tester it started and launches ThreadedStart.
 * After the last item, ThreadedStart ends the tester, saves a log file and enables View Report. A
 * reference-device event and the Close button both set CancelationPending, which the worker checks
 * between items.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Threading;
using System.IO;
using System.Windows.Forms;

using DorbeRio.Testers.Generic;
using DorbeRio.Devices;
using DorbeRio.Definitions.General;

using AuxiliaryLibrary;


namespace DorbeRio.Forms.Common.Test
{
	public class AutoSetupAndTest : Form, IDisposable
	{
		private static string[] initialInstructions =
				new string[] { "First enter a valid serial number", "and then press Set Up" };
		private static string[] blankInstructions =
				new string[] { "" };
		private static string[] startInstructions =
				new string[] { "Press Start to begin tests" };

		public float Resolution { get; protected set; }
		public float MinBatteryVoltage { get; protected set; }
		public bool Running { get; private set; }
		bool CancelationPending { get; set; }
		public MicroXDevice DeviceInfo;
		/// <summary>
		/// The getter reads the text box through Invoke so that the worker thread can call it as
		/// well as the UI thread.
		/// </summary>
		public string SetupPath
		{
			get
			{
				string setupPath = string.Empty;
				this.Invoke((MethodInvoker)(() => { setupPath = setupFilePath.Text; }));
				return setupPath;
			}
			private set { setupFilePath.Text = value; }
		}
		public string SerialNumber
		{
			get
			{
				string sn = string.Empty;
				this.Invoke((MethodInvoker)(() => { sn = SNTextBox.Text; }));
				return sn;
			}
			private set { SNTextBox.Text = value; }
		}
		/// <summary>
		/// Rebuilt on each read from the panel's current controls, in panel order, skipping any
		/// control that is not a TestItem.
		/// </summary>
		public TestItem[] testItems =>
			flowLayoutPanel.Controls.Cast<Control>()
				.Where(ctrl => ctrl is TestItem)
				.Select(ctrl => ctrl as TestItem)
				.ToArray();

		private Tester tester;

		/// <summary>
		/// These static strings are shared by every instance, so the values from the last setup
		/// prefill the next form.
		/// </summary>
		public static string saveLocation;            // path of folder to save test files to
		public static string temperatureResolution;
		public static string minimumVoltage;

		private System.ComponentModel.IContainer components = null;
		private Label SNLabel;
		private GroupBox SetupGroup;
		private Button setupButton;
		private TextBox setupFilePath;
		private Label SetupFileLabel;
		private TextBox SNTextBox;
		private GroupBox TestGroup;
		private FlowLayoutPanel flowLayoutPanel;
		private Button CloseButton;
		private Label statusLabel;
		private Label label1;
		private TextBox instructionTextBox;
		private Label label3;
		private TextBox temperatureResolutionTextBox;
		private Label label2;
		private ToolTip toolTip;
		private Label label4;
		private TextBox minimumBatteryVolTextBox;
		private Label label5;
		private Button viewReportButton;

		public AutoSetupAndTest(string setupPath, MicroXDevice DeviceInfo, Tester tester)
		{
			InitializeComponent();

			SetupPath = setupPath;
			// Each default is applied only while its static is still null. Save location defaults
			// to the setup file's folder.
			if (saveLocation== null) saveLocation = (new FileInfo(setupPath)).DirectoryName;
			if (temperatureResolution == null) temperatureResolution = "1.0";
			if (minimumVoltage == null) minimumVoltage = "3.0";
			this.DeviceInfo = DeviceInfo;
			this.Name = $"AutoSetupAndTest" + DeviceInfo.SerialNumberString;
			this.tester = tester;

			// The static values replace the designer texts of 2.9 and 2.0 in the two boxes.
			minimumBatteryVolTextBox.Text = minimumVoltage;
			temperatureResolutionTextBox.Text = temperatureResolution;

			showInstructions(initialInstructions);
			onChangedReferenceDeviceStateCallback = new OnChangedReferenceDeviceStateDelegate(MicroXDevice_OnChangedReferenceDeviceStateEvent);
			// This static-event subscription is removed in the explicit IDisposable.Dispose below.
			MicroXDevice.OnChangedReferenceDeviceStateEvent += onChangedReferenceDeviceStateCallback;

			ActiveControl = SNTextBox;
		}

		private void MicroXDevice_OnChangedReferenceDeviceStateEvent(ReferenceDeviceState state)
		{
			// Only Stopped and Removed act: each warns, flags cancellation so the worker stops
			// before its next item, and closes the form. Other states are ignored.
			switch (state)
			{
				case ReferenceDeviceState.Stopped:
					MessageBox.Show("Reference unit has been stopped.\r\nCancelling test...");
					CancelationPending = true;
					Close();
					break;
				case ReferenceDeviceState.Removed:
					MessageBox.Show("Reference unit has been removed.\r\nCancelling test...");
					CancelationPending = true;
					Close();
					break;
			}
		}
		OnChangedReferenceDeviceStateDelegate onChangedReferenceDeviceStateCallback;

		public void Add(TestItem testItem)
		{
			flowLayoutPanel.Controls.Add(testItem);
		}

		public void AddRange(params TestItem[] testItems)
		{
			foreach (TestItem testItem in testItems)
				Add(testItem);
		}

		public void Start()
		{
			Running = true;
			tester.Started();
			Thread thread = new Thread(new ParameterizedThreadStart(ThreadedStart));
			thread.Start();
		}

		private void ThreadedStart(object state)
		{
			// The item list is taken once, so controls added after this point are not run.
			TestItem[] testItems = this.testItems;
			for (int Index = 0; Index < testItems.Count(); Index++)
			{
				if (CancelationPending) return;
				// Invoke is synchronous, so the captured Index still holds the current value when
				// the scroll runs.
				flowLayoutPanel.Invoke((MethodInvoker)
					(() => flowLayoutPanel.ScrollControlIntoView(testItems[Index])));
				testItems[Index].Start();
				showInstructions(blankInstructions);
			}
			// A cancelled run returns here before Running is cleared, Ended is called or a log is
			// saved.
			if (CancelationPending) return;
			Running = false;
			CancelationPending = false;
			tester.Ended();
			// A failed save is shown to the operator; the report can still be viewed.
			try { SaveLogFile(); }
			catch (Exception e) { MessageBox.Show(e.Message); }
			viewReportButton.Invoke((MethodInvoker)(() => { viewReportButton.Enabled = true; }));
			CloseButton.Invoke((MethodInvoker)(() => { CloseButton.Focus(); }));
		}

		private void SaveLogFile()
		{
			DirectoryInfo logInfo = null;
			// Repeats the prompt until saveLocation names an existing folder; logInfo is assigned
			// inside the condition.
			while (saveLocation == null || !(logInfo = new DirectoryInfo(saveLocation)).Exists)
			{
				promptForSaveLocation();
			}
			tester.Description.Set(DeviceInfo);
			// The name takes the form folder\DeviceTestFile[serial][four hex characters] plus the
			// test-file extension. For serial 12345 and a generated string A3F0 this gives
			// DeviceTestFile[12345][A3F0] followed by the extension.
			tester.Save(
				logInfo.FullName +
				@"\" +
				"DeviceTestFile" + '[' + DeviceInfo.SerialNumber + ']' + '[' + Utilities.GenerateString(4, Utilities.StringTypeEnum.Hexadecimal) + ']' +
				Tester.TEST_FILE_EXTENSION);
		}
		private void promptForSaveLocation()
		{
			// Does nothing while the form is hidden. Cancelling the dialog reopens it, so a folder
			// must be chosen.
			if (Visible) Invoke((MethodInvoker)(() =>
			{
				FolderBrowserDialog dialog = new FolderBrowserDialog();
				if (dialog.ShowDialog() == DialogResult.OK)
					saveLocation = dialog.SelectedPath;
				else
					promptForSaveLocation();
			}));
		}

		public void showInstructions(string[] lines)
		{
			// Called from both threads; off the UI thread it re-invokes itself on the text box's
			// thread.
			if (instructionTextBox.InvokeRequired)
			{
				instructionTextBox.Invoke(
					new ShowInstructionsDelegate(showInstructions),
					new object[] { lines });
			}
			else
			{
				instructionTextBox.Lines = lines;
			}
		}

		private void Enable(Button startButton, bool enabled)
		{
			// Marshals to the button's thread when needed; enabling the button also shows the
			// Start prompt.
			if (startButton.InvokeRequired)
			{
				CallbackFunction cbk = new CallbackFunction(Enable);
				startButton.Invoke(cbk, new object[] { startButton, enabled });
			}
			else
			{
				startButton.Enabled = enabled;
				if (enabled)
				{
					showInstructions(startInstructions);
				}
			}
		}

		private void CloseButton_Click(object sender, EventArgs e)
		{
			// CloseButton carries DialogResult.OK, so a click closes the form unless DialogResult
			// is reset to None, as it is when the operator declines. Confirming only flags
			// cancellation, and the worker stops before its next item.
			if (Running)
				if (MessageBox.Show(
					"Are you sure you want to cancel testing?",
					"Attention",
					MessageBoxButtons.YesNo,
					MessageBoxIcon.Question) == DialogResult.Yes)
				{ CancelationPending = true; }
				else
					DialogResult = DialogResult.None;
		}

		private void setupButton_Click(object sender, EventArgs e)
		{
			// SetupGroup is disabled so the values cannot change once testing starts. The text
			// goes to the statics and the parsed floats to the properties.
			if (ValidateContent())
			{
				SetupGroup.Enabled = false;
				temperatureResolution = temperatureResolutionTextBox.Text;
				Resolution = Convert.ToSingle(temperatureResolutionTextBox.Text);
				minimumVoltage = minimumBatteryVolTextBox.Text;
				MinBatteryVoltage = Convert.ToSingle(minimumBatteryVolTextBox.Text);
				this.Name = $"AutoSetupAndTest" + SerialNumber;
				Start();
			}
		}

		private void SNTextBox_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Enter in the serial box acts as Set Up; the handler never reads its null arguments.
			if (e.KeyChar == '\r') 
				setupButton_Click(null, null);
		}

		private void viewReportButton_Click(object sender, EventArgs e)
		{
			ReportViewer.ShowReports(this, new Tester[] { tester });
		}

		private bool ValidateContent()
		{
			// Each field must be non-empty and parse as a number; an empty field throws to reach
			// the same catch. The first failing field shows a three-second tooltip and stops the
			// check. For example, "12a" fails the serial number check.
			try
			{
				if (SNTextBox.Text == string.Empty)
					throw new Exception();
				Convert.ToDouble(SNTextBox.Text);
			}
			catch (Exception)
			{
				toolTip.Show("Invalid serial number", SNTextBox, 3000);
				return false;
			}
			try
			{
				if (temperatureResolutionTextBox.Text == string.Empty)
					throw new Exception();
				Convert.ToSingle(temperatureResolutionTextBox.Text);
			}
			catch (Exception)
			{
				toolTip.Show("Invalid temperature resolution", temperatureResolutionTextBox, 3000);
				return false;
			}
			try
			{
				if (minimumBatteryVolTextBox.Text == string.Empty)
					throw new Exception();
				Convert.ToSingle(minimumBatteryVolTextBox.Text);
			}
			catch (Exception)
			{
				toolTip.Show("Invalid battery voltage", minimumBatteryVolTextBox, 3000);
				return false;
			}
			return true;
		}

		void IDisposable.Dispose()
		{
			MicroXDevice.OnChangedReferenceDeviceStateEvent -= onChangedReferenceDeviceStateCallback;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.SNLabel = new System.Windows.Forms.Label();
			this.SetupGroup = new System.Windows.Forms.GroupBox();
			this.label4 = new System.Windows.Forms.Label();
			this.minimumBatteryVolTextBox = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.temperatureResolutionTextBox = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.setupButton = new System.Windows.Forms.Button();
			this.setupFilePath = new System.Windows.Forms.TextBox();
			this.SetupFileLabel = new System.Windows.Forms.Label();
			this.SNTextBox = new System.Windows.Forms.TextBox();
			this.TestGroup = new System.Windows.Forms.GroupBox();
			this.label1 = new System.Windows.Forms.Label();
			this.instructionTextBox = new System.Windows.Forms.TextBox();
			this.statusLabel = new System.Windows.Forms.Label();
			this.flowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
			this.CloseButton = new System.Windows.Forms.Button();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.viewReportButton = new System.Windows.Forms.Button();
			this.SetupGroup.SuspendLayout();
			this.TestGroup.SuspendLayout();
			this.SuspendLayout();
			// 
			// SNLabel
			// 
			this.SNLabel.AutoSize = true;
			this.SNLabel.Location = new System.Drawing.Point(117, 33);
			this.SNLabel.Name = "SNLabel";
			this.SNLabel.Size = new System.Drawing.Size(30, 13);
			this.SNLabel.TabIndex = 0;
			this.SNLabel.Text = "S/N:";
			// 
			// SetupGroup
			// 
			this.SetupGroup.Controls.Add(this.label4);
			this.SetupGroup.Controls.Add(this.minimumBatteryVolTextBox);
			this.SetupGroup.Controls.Add(this.label5);
			this.SetupGroup.Controls.Add(this.label3);
			this.SetupGroup.Controls.Add(this.temperatureResolutionTextBox);
			this.SetupGroup.Controls.Add(this.label2);
			this.SetupGroup.Controls.Add(this.setupButton);
			this.SetupGroup.Controls.Add(this.setupFilePath);
			this.SetupGroup.Controls.Add(this.SetupFileLabel);
			this.SetupGroup.Controls.Add(this.SNTextBox);
			this.SetupGroup.Controls.Add(this.SNLabel);
			this.SetupGroup.Location = new System.Drawing.Point(12, 12);
			this.SetupGroup.Name = "SetupGroup";
			this.SetupGroup.Size = new System.Drawing.Size(433, 162);
			this.SetupGroup.TabIndex = 1;
			this.SetupGroup.TabStop = false;
			this.SetupGroup.Text = "Initial Setup";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.ForeColor = System.Drawing.Color.Gray;
			this.label4.Location = new System.Drawing.Point(296, 111);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(20, 13);
			this.label4.TabIndex = 10;
			this.label4.Text = "[V]";
			// 
			// minimumBatteryVolTextBox
			// 
			this.minimumBatteryVolTextBox.Location = new System.Drawing.Point(153, 108);
			this.minimumBatteryVolTextBox.Name = "minimumBatteryVolTextBox";
			this.minimumBatteryVolTextBox.Size = new System.Drawing.Size(137, 20);
			this.minimumBatteryVolTextBox.TabIndex = 3;
			this.minimumBatteryVolTextBox.Text = "2.9";
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(29, 111);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(103, 13);
			this.label5.TabIndex = 9;
			this.label5.Text = "Min. battery voltage:";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.ForeColor = System.Drawing.Color.Gray;
			this.label3.Location = new System.Drawing.Point(296, 85);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(24, 13);
			this.label3.TabIndex = 7;
			this.label3.Text = "[°C]";
			// 
			// temperatureResolutionTextBox
			// 
			this.temperatureResolutionTextBox.Location = new System.Drawing.Point(153, 82);
			this.temperatureResolutionTextBox.Name = "temperatureResolutionTextBox";
			this.temperatureResolutionTextBox.Size = new System.Drawing.Size(137, 20);
			this.temperatureResolutionTextBox.TabIndex = 2;
			this.temperatureResolutionTextBox.Text = "2.0";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(29, 85);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(118, 13);
			this.label2.TabIndex = 5;
			this.label2.Text = "Temperature resolution:";
			// 
			// setupButton
			// 
			this.setupButton.Location = new System.Drawing.Point(153, 133);
			this.setupButton.Name = "setupButton";
			this.setupButton.Size = new System.Drawing.Size(75, 23);
			this.setupButton.TabIndex = 4;
			this.setupButton.Text = "Set Up";
			this.setupButton.UseVisualStyleBackColor = true;
			this.setupButton.Click += new System.EventHandler(this.setupButton_Click);
			// 
			// setupFilePath
			// 
			this.setupFilePath.Location = new System.Drawing.Point(153, 56);
			this.setupFilePath.Name = "setupFilePath";
			this.setupFilePath.ReadOnly = true;
			this.setupFilePath.Size = new System.Drawing.Size(224, 20);
			this.setupFilePath.TabIndex = 1;
			this.setupFilePath.TabStop = false;
			// 
			// SetupFileLabel
			// 
			this.SetupFileLabel.AutoSize = true;
			this.SetupFileLabel.Location = new System.Drawing.Point(90, 59);
			this.SetupFileLabel.Name = "SetupFileLabel";
			this.SetupFileLabel.Size = new System.Drawing.Size(54, 13);
			this.SetupFileLabel.TabIndex = 2;
			this.SetupFileLabel.Text = "Setup file:";
			// 
			// SNTextBox
			// 
			this.SNTextBox.Location = new System.Drawing.Point(153, 30);
			this.SNTextBox.Name = "SNTextBox";
			this.SNTextBox.Size = new System.Drawing.Size(137, 20);
			this.SNTextBox.TabIndex = 0;
			this.SNTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.SNTextBox_KeyPress);
			// 
			// TestGroup
			// 
			this.TestGroup.Controls.Add(this.label1);
			this.TestGroup.Controls.Add(this.instructionTextBox);
			this.TestGroup.Controls.Add(this.statusLabel);
			this.TestGroup.Controls.Add(this.flowLayoutPanel);
			this.TestGroup.Location = new System.Drawing.Point(12, 180);
			this.TestGroup.Name = "TestGroup";
			this.TestGroup.Size = new System.Drawing.Size(433, 361);
			this.TestGroup.TabIndex = 5;
			this.TestGroup.TabStop = false;
			this.TestGroup.Text = "Tests";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(6, 278);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(64, 13);
			this.label1.TabIndex = 8;
			this.label1.Text = "Instructions:";
			// 
			// instructionTextBox
			// 
			this.instructionTextBox.BackColor = System.Drawing.SystemColors.Info;
			this.instructionTextBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(186)));
			this.instructionTextBox.Location = new System.Drawing.Point(6, 294);
			this.instructionTextBox.Multiline = true;
			this.instructionTextBox.Name = "instructionTextBox";
			this.instructionTextBox.ReadOnly = true;
			this.instructionTextBox.Size = new System.Drawing.Size(421, 61);
			this.instructionTextBox.TabIndex = 7;
			// 
			// statusLabel
			// 
			this.statusLabel.AutoSize = true;
			this.statusLabel.Location = new System.Drawing.Point(6, 29);
			this.statusLabel.Name = "statusLabel";
			this.statusLabel.Size = new System.Drawing.Size(36, 13);
			this.statusLabel.TabIndex = 0;
			this.statusLabel.Text = "Tests:";
			// 
			// flowLayoutPanel
			// 
			this.flowLayoutPanel.AutoScroll = true;
			this.flowLayoutPanel.Location = new System.Drawing.Point(6, 48);
			this.flowLayoutPanel.Name = "flowLayoutPanel";
			this.flowLayoutPanel.Size = new System.Drawing.Size(421, 227);
			this.flowLayoutPanel.TabIndex = 0;
			// 
			// CloseButton
			// 
			this.CloseButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.CloseButton.Location = new System.Drawing.Point(370, 547);
			this.CloseButton.Name = "CloseButton";
			this.CloseButton.Size = new System.Drawing.Size(75, 23);
			this.CloseButton.TabIndex = 0;
			this.CloseButton.Text = "Close";
			this.CloseButton.UseVisualStyleBackColor = true;
			this.CloseButton.Click += new System.EventHandler(this.CloseButton_Click);
			// 
			// viewReportButton
			// 
			this.viewReportButton.Enabled = false;
			this.viewReportButton.Location = new System.Drawing.Point(289, 547);
			this.viewReportButton.Name = "viewReportButton";
			this.viewReportButton.Size = new System.Drawing.Size(75, 23);
			this.viewReportButton.TabIndex = 6;
			this.viewReportButton.Text = "View Report";
			this.viewReportButton.UseVisualStyleBackColor = true;
			this.viewReportButton.Click += new System.EventHandler(this.viewReportButton_Click);
			// 
			// AutoSetupAndTest
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(457, 582);
			this.ControlBox = false;
			this.Controls.Add(this.viewReportButton);
			this.Controls.Add(this.CloseButton);
			this.Controls.Add(this.TestGroup);
			this.Controls.Add(this.SetupGroup);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "AutoSetupAndTest";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.Text = "Sanity Testing";
			this.SetupGroup.ResumeLayout(false);
			this.SetupGroup.PerformLayout();
			this.TestGroup.ResumeLayout(false);
			this.TestGroup.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
