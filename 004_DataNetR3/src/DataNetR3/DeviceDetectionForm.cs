/*
 * Shows a dialog with one detection control per subscribed module while devices are scanned, and
 * closes it a few seconds after a scan finishes. PrepareForANewScan builds or resets the controls
 * from the module list and shows the form. The device manager's finished-scanning callback marks
 * the matching control as done and starts a countdown. A one-second timer shows the countdown on
 * the close button and closes the form once it drops below zero. Calls from other threads are
 * passed to the UI thread with Invoke, and each handler swallows its errors, showing them only
 * when debug messages are on.
 */
using DataNetBase.Devices;
using DataNetR3.Controls;
using SoftwareSpace;
using System;
using System.Windows.Forms;

namespace DataNetR3
{
    public class DeviceDetectionForm : DataNetBase.Forms.CustomForm
    {
        /// <summary>
        /// A Forms timer, so its ticks run on the UI thread; the constructor sets it to one tick
        /// per second.
        /// </summary>
        private Timer AutoCloseFormTimer = new Timer();
        /// <summary>
        /// Seconds left before auto-close; each tick shows this value and then decrements it.
        /// </summary>
        private int AutoCloseFormTimerCounter;
        private int AutoCloseFormTimeout;
        private Software[] ModuleArray;

        private System.ComponentModel.IContainer components;
        private FlowLayoutPanel ModulesFlowLayoutPanel;
        private Button CloseButton;

        public DeviceDetectionForm(Form OwnerForm)
        {
            InitializeComponent();

            // Making it the CancelButton means pressing Escape clicks it, so Escape runs
            // CloseButton_Click.
            CancelButton = CloseButton;
            Owner = OwnerForm;
            Icon = SettingsFile.BaseSettings.GetIcon();

            AutoCloseFormTimer.Interval = 1000;
            AutoCloseFormTimer.Tick += AutoCloseFormTimerProcess;

            // The scan-finished callback can arrive off the UI thread, which is why
            // OnFinishedScanningForDevicesEvent checks InvokeRequired.
            DataNetBase.Settings.SettingsFile.DeviceManager.Subscribe(new DoneScanDevicesDelegate(OnFinishedScanningForDevicesEvent), DeviceManager.SubscriptionType.FinishedScanning);

            ApplyCustomForm(this);
        }

        public void PrepareForANewScan(bool show = true)
        {
            try
            {
                if (InvokeRequired)
                {
                    // Re-enters this method on the UI thread with the same argument; Invoke blocks
                    // until it returns.
                    var d = new MethodCallBack(PrepareForANewScan);
                    this.Invoke(d, new object[] { show });
                }
                else
                {
                    ModuleArray = SettingsFile.BaseSettings.DeviceInfoList.ScanSubscribedModules;
                    if (ModuleArray != null)
                    {
                        foreach (var Software in ModuleArray)
                        {
                            if (Software != null)
                            {
                                // When ZallanexVersion is true, the module named OM-DataNet gets
                                // no control.
                                if (SettingsFile.BaseSettings.ZallanexVersion == true && Software.Description.Module.Name == "OM-DataNet")
                                {
                                    continue;
                                }

                                // Controls are looked up by their Name, so a module already on the
                                // panel is reset instead of getting a second control.
                                if (ModulesFlowLayoutPanel.Controls.ContainsKey(Software.Description.Module.Name))
                                {
                                    ((ModuleDetectionControl)ModulesFlowLayoutPanel.Controls[Software.Description.Module.Name]).InitModuleDetection();
                                }
                                else
                                {
                                    ModulesFlowLayoutPanel.Controls.Add(new ModuleDetectionControl(Software.Description.Module.Name, Software.Image));
                                }
                            }
                        }
                    }
                    // Restores the plain button text, which drops any countdown suffix left by an
                    // earlier scan.
                    CloseButton.Text = SettingsFile.BaseSettings.GetString("MSG072");

                    // Uses a non-short-circuit &, so both operands are evaluated; the form is
                    // shown modelessly only if it is hidden and show is true.
                    if (Visible == false & show)
                    {
                        this.Show(Owner);
                    }
                }
            }
            catch (Exception err)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                    MessageBox.Show("ERROR PrepareForANewScan\n" + err.Message);
            }
        }

        private delegate void FinishedScanningForDevicesDelegate(Software SoftwareInfo);

        private void OnFinishedScanningForDevicesEvent(Software SoftwareInfo)
        {
            // A null result is ignored before any UI work or countdown.
            if (SoftwareInfo == null ) return;
            try
            {
                if (InvokeRequired)
                {
                    var d = new FinishedScanningForDevicesDelegate(OnFinishedScanningForDevicesEvent);
                    this.Invoke(d, new object[] { SoftwareInfo });
                }
                else
                {
                    // The indexer returns null for an unknown key, so a module without a control
                    // starts the countdown without updating anything.
                    ModuleDetectionControl Cntrl = (ModuleDetectionControl)ModulesFlowLayoutPanel.Controls[SoftwareInfo.Description.Module.Name];
                    if (Cntrl != null)
                    {
                        Cntrl.FinishedScanningForDevices();
                    }

                    // Each finished module restarts the countdown at 10, so the form closes after
                    // the last module to report.
                    this.StartClosingCountDown(10);
                }
            }
            catch (Exception err)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                    MessageBox.Show("ERROR OnFinishedScanningForDevicesEvent\n" + err.Message);
            }
        }

        public void StartClosingCountDown(int AutoCloseFormTimeout)
        {
            try
            {
                AutoCloseFormTimerCounter = AutoCloseFormTimeout;
                this.AutoCloseFormTimeout = AutoCloseFormTimeout;
                AutoCloseFormTimer.Start();
            }
            catch (Exception err)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                    MessageBox.Show("ERROR StartClosingCountDown\n" + err.Message);
            }
        }

        /// <summary>
        /// Example with a timeout of 10: the first tick shows "- 10" and leaves 9. The tick that
        /// shows "- 0" leaves -1, then stops the timer and closes the form, so the form closes
        /// after about eleven seconds.
        /// </summary>
        public void AutoCloseFormTimerProcess(Object myObject, EventArgs myEventArgs)
        {
            try
            {
                CloseButton.Text = SettingsFile.BaseSettings.GetString("MSG072") + " - " + AutoCloseFormTimerCounter.ToString();
                AutoCloseFormTimerCounter--;
                if (AutoCloseFormTimerCounter < 0)
                {
                    AutoCloseFormTimer.Stop();
                    this.Close();
                }
            }
            catch (Exception err)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                    MessageBox.Show("ERROR AutoCloseFormTimerProcess\n" + err.Message);
            }
        }

        private delegate void MethodCallBack(bool show);

        private void CloseButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Stops the countdown first so that no tick fires while the form is closing.
                AutoCloseFormTimer.Stop();
                this.Hide();
                this.Close();
            }
            catch (Exception err)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                    MessageBox.Show("ERROR CloseButton_Click\n" + err.Message);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The two SetChildIndex calls leave CloseButton at index 0 and the panel behind it, which
        /// fixes their z-order.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DeviceDetectionForm));
            this.ModulesFlowLayoutPanel = new FlowLayoutPanel();
            this.CloseButton = new Button();
            this.SuspendLayout();
            // 
            // ModulesFlowLayoutPanel
            // 
            resources.ApplyResources(this.ModulesFlowLayoutPanel, "ModulesFlowLayoutPanel");
            this.ModulesFlowLayoutPanel.Name = "ModulesFlowLayoutPanel";
            // 
            // CloseButton
            // 
            this.CloseButton.DialogResult = DialogResult.OK;
            resources.ApplyResources(this.CloseButton, "CloseButton");
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.UseVisualStyleBackColor = true;
            this.CloseButton.Click += new EventHandler(this.CloseButton_Click);
            // 
            // DeviceDetectionForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.CloseButton);
            this.Controls.Add(this.ModulesFlowLayoutPanel);
            this.Name = "DeviceDetectionForm";
            this.ShowInTaskbar = false;
            this.Controls.SetChildIndex(this.ModulesFlowLayoutPanel, 0);
            this.Controls.SetChildIndex(this.CloseButton, 0);
            this.ResumeLayout(false);
        }
    }
}
