/*
 * Builds the program's small modal dialogs on one base: SimpleDialog supplies a top-to-bottom Body
 * panel and a bottom button strip, and each subclass fills Body in its constructor with controls
 * read from the shared SettingsFile settings. Results leave a dialog in two ways: OK click
 * handlers write into shared settings or device objects just before the form closes, and callers
 * read the rest through accessors after the dialog returns. Device lists are shown through
 * DeviceItem, whose text is the device comment followed by the serial number. The update center
 * and CoolTrak forms stay live while open, through a timer and a status event, and both are
 * released when the form closes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DataNetAPI;
using DataNetBase.Devices;

namespace DataNetR3
{
    // The small dialogs the main window opens.

    /// <summary>A dialog laid out top to bottom, with OK and Cancel at the bottom.</summary>
    internal class SimpleDialog : Form
    {
        /// <summary>
        /// Buttons is added after Body, and docking works from the last-added control, so the
        /// bottom strip is placed first and Body fills only the space left; AutoScroll lets long
        /// contents scroll inside it.
        /// </summary>
        protected readonly FlowLayoutPanel Body = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, WrapContents = false, AutoScroll = true };
        /// <summary>
        /// A button with a DialogResult closes a modal dialog with that result, so Click handlers
        /// that subclasses attach to OKBtn run before the form closes.
        /// </summary>
        protected readonly Button OKBtn = new Button { Text = "OK", DialogResult = DialogResult.OK };
        protected readonly Button CancelBtn = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };

        /// <summary>
        /// With WithCancel false only OK is shown, and it also becomes the CancelButton, so Esc
        /// closes the dialog with an OK result.
        /// </summary>
        internal SimpleDialog(string Title, int Width, int Height, bool WithCancel = true)
        {
            Text = Title;
            Size = new Size(Width, Height);
            StartPosition = FormStartPosition.CenterParent;
            FlowLayoutPanel Buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 34, FlowDirection = FlowDirection.RightToLeft };
            // The strip flows right to left, so the first button added sits at the right edge:
            // Cancel at the right with OK to its left, or OK alone.
            Buttons.Controls.Add(WithCancel ? CancelBtn : OKBtn);
            if (WithCancel) Buttons.Controls.Add(OKBtn);
            Controls.Add(Body);
            Controls.Add(Buttons);
            AcceptButton = OKBtn;
            CancelButton = WithCancel ? CancelBtn : OKBtn;
        }

        protected static Label Caption(string Text) { return new Label { Text = Text, AutoSize = true }; }
    }

    /// <summary>Chooses the loggers and the period whose saved data is opened.</summary>
    internal class OpenDataFileForm : SimpleDialog
    {
        /// <summary>
        /// CheckOnClick toggles a box with a single click instead of select-then-click.
        /// </summary>
        private readonly CheckedListBox LoggersListBox = new CheckedListBox { Width = 380, Height = 200, CheckOnClick = true };
        /// <summary>
        /// Format "g" shows the short date and short time of the current culture.
        /// </summary>
        private readonly DateTimePicker FromPicker = new DateTimePicker { Format = DateTimePickerFormat.Custom, CustomFormat = "g", Width = 200 };
        private readonly DateTimePicker ToPicker = new DateTimePicker { Format = DateTimePickerFormat.Custom, CustomFormat = "g", Width = 200 };

        internal OpenDataFileForm() : base(SettingsFile.BaseSettings.ProductName, 420, 380)
        {
            // Every known logger starts checked, so confirming without changes opens all of them.
            foreach (GenericLogger Logger in SettingsFile.BaseSettings.DeviceInfoList.Get<GenericLogger>())
                LoggersListBox.Items.Add(new DeviceItem(Logger), true);
            // The saved start is used only when it is later than the picker's minimum, because the
            // picker rejects a smaller Value; an unset saved value falls back to midnight today.
            FromPicker.Value = SettingsFile.DataNetSettings.LastOpenFileFromDateTime > DateTimePicker.MinimumDateTime ? SettingsFile.DataNetSettings.LastOpenFileFromDateTime : DateTime.Today;
            ToPicker.Value = DateTime.Now;
            Body.Controls.AddRange(new Control[] { LoggersListBox, Caption("From"), FromPicker, Caption("To"), ToPicker });
            // The chosen period is saved only on OK; Cancel leaves the remembered dates as they
            // were.
            OKBtn.Click += (s, e) => { SettingsFile.DataNetSettings.LastOpenFileFromDateTime = FromPicker.Value; SettingsFile.DataNetSettings.LastOpenFileToDateTime = ToPicker.Value; };
        }

        /// <summary>
        /// Builds a new list from the boxes checked at call time; if none are checked it returns an
        /// empty list.
        /// </summary>
        internal DeviceList<GenericDevice> GetSelectedDevices()
        {
            DeviceList<GenericDevice> Selected = new DeviceList<GenericDevice>();
            foreach (DeviceItem Item in LoggersListBox.CheckedItems) Selected.Add(Item.Device);
            return Selected;
        }

        /// <summary>
        /// Returns the pickers exactly as set; nothing here checks that From comes before To.
        /// </summary>
        internal void GetFromToDates(out DateTime FromDate, out DateTime ToDate)
        {
            FromDate = FromPicker.Value;
            ToDate = ToPicker.Value;
        }
    }

    internal class DeviceItem
    {
        internal readonly GenericDevice Device;
        internal DeviceItem(GenericDevice Device) { this.Device = Device; }
        /// <summary>
        /// List controls display items through ToString, so a device with comment Freezer and
        /// serial 1234 shows as "Freezer (1234)".
        /// </summary>
        public override string ToString() { return Device.Comment + " (" + Device.SerialNumber + ")"; }
    }

    /// <summary>Shows the loggers whose data was loaded and the start the graphs line up on.</summary>
    internal class SyncLoadedDataDialog : SimpleDialog
    {
        internal SyncLoadedDataDialog(DeviceList<GenericLogger> LoggersWithDataList, DateTime FromDate) : base(SettingsFile.BaseSettings.ProductName, 400, 300, false)
        {
            ListBox Loggers = new ListBox { Width = 360, Height = 180 };
            foreach (GenericLogger Logger in LoggersWithDataList) Loggers.Items.Add(new DeviceItem(Logger));
            Body.Controls.AddRange(new Control[] { Caption(FromDate.ToString("g")), Loggers });
        }
    }

    /// <summary>Asks for a password; OK only when it matches.</summary>
    internal class PasswordForm : SimpleDialog
    {
        private readonly TextBox PasswordTextBox = new TextBox { UseSystemPasswordChar = true, Width = 220 };

        /// <summary>
        /// Password is the text to match; ViewingAllowed decides whether the Show box can be used
        /// to unmask the entry.
        /// </summary>
        internal PasswordForm(string Password, bool ViewingAllowed) : base(SettingsFile.BaseSettings.ProductName, 280, 160)
        {
            CheckBox ShowCheckBox = new CheckBox { Text = "Show", Enabled = ViewingAllowed, AutoSize = true };
            // Unchecking Show masks the text again.
            ShowCheckBox.CheckedChanged += (s, e) => PasswordTextBox.UseSystemPasswordChar = !ShowCheckBox.Checked;
            Body.Controls.AddRange(new Control[] { PasswordTextBox, ShowCheckBox });
            // The check runs on every close but blocks only an OK close; Cancel, Esc or the
            // window's close box end the dialog without comparing.
            FormClosing += (s, e) =>
            {
                // The comparison is exact and case-sensitive, so an entry with a trailing space
                // fails.
                if (DialogResult == DialogResult.OK && PasswordTextBox.Text != Password)
                {
                    MessageBox.Show(this, SettingsFile.BaseSettings.GetString("MSG721"), SettingsFile.BaseSettings.ProductName);
                    // Cancelling the close keeps the dialog open with the typed text, so the user
                    // can correct it and press OK again.
                    e.Cancel = true;
                }
            };
        }
    }

    /// <summary>The loggers a DataNet receiver lets into its network.</summary>
    internal class LoggersFilterForm : SimpleDialog
    {
        internal LoggersFilterForm(DataNetReceiverDevice Receiver) : base(Receiver.Comment, 400, 320)
        {
            CheckedListBox Loggers = new CheckedListBox { Width = 360, Height = 220, CheckOnClick = true };
            // Receivers are left out of the list; each other device starts checked when its serial
            // number is already in the receiver's filter.
            foreach (DataNetDevice Device in SettingsFile.DataNetAPISettings.DataNetDeviceInfoList)
                if (!(Device is DataNetReceiverDevice)) Loggers.Items.Add(new DeviceItem(Device), Receiver.FilterDeviceList.Contains(Device.SerialNumber));
            Body.Controls.Add(Loggers);
            OKBtn.Click += (s, e) =>
            {
                // The filter is cleared and refilled from the checked boxes, so unchecking a
                // device removes it and checking none leaves an empty filter; Cancel does not
                // touch the receiver.
                Receiver.FilterDeviceList.Clear();
                foreach (DeviceItem Item in Loggers.CheckedItems) Receiver.FilterDeviceList.Add(Item.Device.SerialNumber);
            };
        }
    }

    /// <summary>The firmware images in the firmware wrapper beside the program.</summary>
    internal class FirmwareWrapperForm : SimpleDialog
    {
        internal FirmwareWrapperForm() : base(SettingsFile.BaseSettings.ProductName, 400, 300, false)
        {
            ListBox Images = new ListBox { Width = 360, Height = 200 };
            AuxiliaryLibrary.FirmwareWrapperFile Wrapper = SettingsFile.BaseSettings.FirmwareWrapper;
            // Without a wrapper the list stays empty and the caption is blank.
            if (Wrapper != null)
                foreach (KeyValuePair<string, AuxiliaryLibrary.DeviceFirmwareInformation> Image in Wrapper.DeviceFirmwareList)
                    Images.Items.Add(Image.Key + "  " + Image.Value.FirmwareVersion);
            Body.Controls.AddRange(new Control[] { Caption(Wrapper == null ? "" : Wrapper.FirmwareDate.ToShortDateString()), Images });
        }
    }

    /// <summary>The firmware update center: the devices with their firmware and the firmware wrapper's version for
    /// them; Update uploads the wrapper's image to the chosen devices, and each shows its progress.</summary>
    internal class UpdateCenterForm : SimpleDialog
    {
        /// <summary>
        /// HideSelection false keeps the chosen rows highlighted while focus is on the Update
        /// button.
        /// </summary>
        private readonly ListView Devices = new ListView { View = View.Details, Width = 500, Height = 220, FullRowSelect = true, HideSelection = false };
        /// <summary>
        /// A Windows Forms timer ticks on the UI thread, so ShowDevices can update the list
        /// directly every 500 ms.
        /// </summary>
        private readonly Timer RefreshTimer = new Timer { Interval = 500 };

        /// <summary>
        /// UploadFirmware is supplied by the caller; the bool it returns is not used here.
        /// </summary>
        internal UpdateCenterForm(Func<GenericDevice, bool> UploadFirmware) : base(SettingsFile.BaseSettings.ProductName, 540, 340, false)
        {
            foreach (string Column in new[] { "Device", "Firmware", "Wrapper", "Progress" }) Devices.Columns.Add(Column, Column == "Device" ? 200 : 95);
            foreach (GenericDevice Device in SettingsFile.BaseSettings.DeviceInfoList)
                Devices.Items.Add(new ListViewItem(new[] { new DeviceItem(Device).ToString(), "", "", "" }) { Tag = Device });
            Button UpdateButton = new Button { Text = "Update", AutoSize = true };
            // Each selected device is handed to the delegate in turn, then the rows are refreshed
            // at once instead of waiting for the next tick.
            UpdateButton.Click += (s, e) => { foreach (ListViewItem Item in Devices.SelectedItems) UploadFirmware((GenericDevice)Item.Tag); ShowDevices(); };
            Body.Controls.AddRange(new Control[] { Devices, UpdateButton });
            RefreshTimer.Tick += (s, e) => ShowDevices();
            RefreshTimer.Start();
            // Disposing the timer on close stops further ticks against the closed form.
            FormClosed += (s, e) => RefreshTimer.Dispose();
            ShowDevices();
        }

        private void ShowDevices()
        {
            AuxiliaryLibrary.FirmwareWrapperFile Wrapper = SettingsFile.BaseSettings.FirmwareWrapper;
            foreach (ListViewItem Item in Devices.Items)
            {
                GenericDevice Device = (GenericDevice)Item.Tag;
                AuxiliaryLibrary.DeviceFirmwareInformation Image;
                // The "0.00" format always shows two decimals, so 1.5 is shown as "1.50".
                Item.SubItems[1].Text = Device.FirmwareVersion.ToString("0.00");
                // The wrapper's image is looked up by the device's firmware name; the column stays
                // blank when there is no wrapper or no image for that name.
                Item.SubItems[2].Text = Wrapper != null && Wrapper.DeviceFirmwareList.TryGetValue(Device.FirmwareDeviceName, out Image) ? Image.FirmwareVersion.ToString("0.00") : "";
                // Progress is shown only while an update is requested and the device has an icon
                // box, for example a QueueProgress of 40 shows "40%".
                Item.SubItems[3].Text = Device.UpdateDevice == DeviceUpdateEnum.UpdateRequested && Device.DeviceIconBox != null ? Device.DeviceIconBox.QueueProgress + "%" : "";
            }
        }
    }

    /// <summary>Product, version and company; a check box turns the log file on.</summary>
    internal class AboutBoxTalvelia : SimpleDialog
    {
        private readonly CheckBox LogFileCheckBox = new CheckBox { Text = "Log file", AutoSize = true }, SupportCheckBox = new CheckBox { Text = "Support mode", AutoSize = true };
        /// <summary>
        /// The caller reads these after the dialog closes and decides what to do with them.
        /// </summary>
        internal bool EnableLogFile { get { return LogFileCheckBox.Checked; } }
        internal bool EnableSupportMode { get { return SupportCheckBox.Checked; } }

        internal AboutBoxTalvelia() : base(SettingsFile.BaseSettings.ProductName, 360, 200, false)
        {
            Body.Controls.AddRange(new Control[] { Caption(SettingsFile.BaseSettings.ProductName), Caption(Application.ProductVersion),
                Caption(SettingsFile.BaseSettings.CompanyName), LogFileCheckBox, SupportCheckBox });
            // Support mode starts from the saved setting; the log file box always starts
            // unchecked.
            SupportCheckBox.Checked = SettingsFile.BaseSettings.SupportMode;
        }
    }

    /// <summary>Tells that the help file is missing, or that no PDF viewer is installed.</summary>
    internal class AcrobatReader : SimpleDialog
    {
        internal AcrobatReader(bool HelpFileMissing) : base(SettingsFile.BaseSettings.ProductName, 360, 140, false)
        {
            Body.Controls.Add(Caption(HelpFileMissing ? "The help file is missing." : "No PDF viewer is installed."));
        }
    }

    /// <summary>The device command queue of every DataNet device, for production tests.</summary>
    internal class TestForm : SimpleDialog
    {
        internal TestForm() : base(SettingsFile.BaseSettings.ProductName, 420, 320, false)
        {
            ListBox Devices = new ListBox { Width = 380, Height = 220 };
            foreach (DataNetDevice Device in SettingsFile.DataNetAPISettings.DataNetDeviceInfoList)
                Devices.Items.Add(new DeviceItem(Device));
            Body.Controls.Add(Devices);
        }
    }

    /// <summary>The progress of a file download, with a Cancel button.</summary>
    internal class DownloadFileProgress : SimpleDialog
    {
        /// <summary>
        /// SetMax must be called before UpdateProgress, since positions are clamped to the current
        /// Maximum.
        /// </summary>
        private readonly ProgressBar Progress = new ProgressBar { Width = 320 };
        private readonly Label DownloadLabel = new Label { AutoSize = true };
        /// <summary>
        /// Set once by the button and never reset here; the code driving the download reads it to
        /// stop.
        /// </summary>
        internal bool CancelClicked;

        internal DownloadFileProgress() : base(SettingsFile.BaseSettings.ProductName, 360, 140, false)
        {
            // The only button is OK relabelled, so Esc and Enter both count as a cancel click.
            OKBtn.Text = "Cancel";
            OKBtn.Click += (s, e) => CancelClicked = true;
            Body.Controls.AddRange(new Control[] { DownloadLabel, Progress });
        }

        internal void SetMax(int Max) { Progress.Maximum = Max; }
        internal void SetDownloadText(string Text) { DownloadLabel.Text = Text; }
        /// <summary>
        /// A position past the end is clamped, for example Max 100 and Position 130 gives 100;
        /// DoEvents lets queued window messages, including the Cancel click, be handled between
        /// calls.
        /// </summary>
        internal void UpdateProgress(int Position) { Progress.Value = Math.Min(Position, Progress.Maximum); Application.DoEvents(); }
    }

    /// <summary>The CoolTrak (GSM, TCP/IP) devices reached over the TCP-to-COM link: the assigned serial numbers,
    /// each one's connection status with Connect, and whether they connect at start.</summary>
    internal class CoolTrakDevicesForm : SimpleDialog
    {
        /// <summary>
        /// The form edits the link's shared device list in place rather than a copy held by the
        /// dialog.
        /// </summary>
        private readonly DataNetBase.Communication.TCPDeviceList List = SettingsFile.BaseSettings.TCPToComDeviceList;
        private readonly ListView Devices = new ListView { View = View.Details, Width = 380, Height = 170, FullRowSelect = true, HideSelection = false };
        private readonly TextBox SerialNumberTextBox = new TextBox { Width = 120 };
        private readonly CheckBox AutoConnectCheckBox = new CheckBox { Text = "Connect at start", AutoSize = true };

        internal CoolTrakDevicesForm() : base("CoolTrak", 420, 360, false)
        {
            Devices.Columns.Add("Serial number", 140);
            Devices.Columns.Add("Status", 220);
            // Naming each row by its serial number lets ContainsKey and the Items indexer find it
            // by that number.
            foreach (string SN in List.SocketDevicesSNs) Devices.Items.Add(new ListViewItem(new[] { SN, List.GetStatus(SN) }) { Name = SN });
            AutoConnectCheckBox.Checked = SettingsFile.DataNetSettings.AutoConnectCoolTrakDevices;
            Button AddButton = new Button { Text = "Add" }, RemoveButton = new Button { Text = "Remove" }, ConnectButton = new Button { Text = "Connect" }, ConnectAllButton = new Button { Text = "Connect all" };
            AddButton.Click += (s, e) =>
            {
                uint SN;
                // Input that does not parse as an unsigned number, after trimming, is ignored with
                // no message.
                if (!uint.TryParse(SerialNumberTextBox.Text.Trim(), out SN)) return;
                // The standardized form makes different typings of the same number map to one row,
                // so duplicates are not added twice.
                string Name = DataNetBase.Communication.TCPDeviceList.GetStandardizedSN(SN);
                if (!Devices.Items.ContainsKey(Name)) Devices.Items.Add(new ListViewItem(new[] { Name, "" }) { Name = Name });
                // The link's list is updated at once, not on OK, so additions and removals take
                // effect even though the dialog has no Cancel.
                Sync();
            };
            RemoveButton.Click += (s, e) => { foreach (ListViewItem Item in Devices.SelectedItems) Devices.Items.Remove(Item); Sync(); };
            ConnectButton.Click += (s, e) => { foreach (ListViewItem Item in Devices.SelectedItems) List.Connect(Item.Name); };
            ConnectAllButton.Click += (s, e) => List.ConnectAll();
            // Only the connect-at-start choice waits for OK; the device list has already been
            // synced.
            OKBtn.Click += (s, e) => SettingsFile.DataNetSettings.AutoConnectCoolTrakDevices = AutoConnectCheckBox.Checked;
            // Unsubscribing on close stops status events from reaching the closed form.
            List.OnStatusChangedEvent += StatusChanged;
            FormClosed += (s, e) => List.OnStatusChangedEvent -= StatusChanged;
            FlowLayoutPanel Row = new FlowLayoutPanel { AutoSize = true };
            Row.Controls.AddRange(new Control[] { SerialNumberTextBox, AddButton, RemoveButton });
            FlowLayoutPanel Connects = new FlowLayoutPanel { AutoSize = true };
            Connects.Controls.AddRange(new Control[] { ConnectButton, ConnectAllButton });
            Body.Controls.AddRange(new Control[] { Devices, Row, Connects, AutoConnectCheckBox });
        }

        // The link's list follows the serial numbers shown.
        private void Sync()
        {
            // Pushes the full set of row names to the link, then reads every row's status back
            // from it.
            List.Sync(Devices.Items.Cast<ListViewItem>().Select(Item => Item.Name).ToArray());
            foreach (ListViewItem Item in Devices.Items) Item.SubItems[1].Text = List.GetStatus(Item.Name);
        }

        private void StatusChanged(string SN, string Status)
        {
            // Status events may arrive off the UI thread, so the update is marshalled with
            // BeginInvoke, which needs a live window handle.
            if (!IsHandleCreated || IsDisposed) return;
            // The row may have been removed meanwhile, so it is looked up again inside the UI
            // call.
            BeginInvoke((MethodInvoker)(() => { if (Devices.Items.ContainsKey(SN)) Devices.Items[SN].SubItems[1].Text = Status; }));
        }
    }
}

namespace DataNetR3.Dialogs
{
    /// <summary>Production tool: makes a run of serial numbers from a first number and a count.</summary>
    internal class SerialNumberGenerator : DataNetR3.SimpleDialog
    {
        internal SerialNumberGenerator() : base("Serial numbers", 320, 380, false)
        {
            // The first number can reach uint.MaxValue; the count runs from 1 to 1000 and starts
            // at 10.
            NumericUpDown First = new NumericUpDown { Maximum = uint.MaxValue, Width = 200 }, Count = new NumericUpDown { Minimum = 1, Maximum = 1000, Value = 10 };
            TextBox Numbers = new TextBox { Multiline = true, ScrollBars = ScrollBars.Vertical, Width = 280, Height = 200 };
            Button Make = new Button { Text = "Generate" };
            // Sums are made in ulong so they cannot wrap: First 4294967295 with Count 3 gives
            // 4294967295, 4294967296 and 4294967297, one per line.
            Make.Click += (s, e) => Numbers.Text = string.Join(Environment.NewLine, Enumerable.Range(0, (int)Count.Value).Select(i => ((ulong)First.Value + (ulong)i).ToString()));
            Body.Controls.AddRange(new Control[] { First, Count, Make, Numbers });
        }
    }
}

namespace DataNetAPI.Forms
{
    /// <summary>The CoolTrak GSM modem of a DataNet device: its device and versions.</summary>
    internal class CoolTrakModemSettingsForm : DataNetR3.SimpleDialog
    {
        internal CoolTrakModemSettingsForm(DataNetDevice Device) : base(Device.Comment, 360, 180, false)
        {
            // The first caption is the device's comment and serial number, the second its full
            // version string.
            Body.Controls.AddRange(new Control[] { Caption(new DataNetR3.DeviceItem(Device).ToString()), Caption(Device.GetFullVersionString()) });
        }
    }
}

namespace DataNetBase.Forms
{
    /// <summary>Shown while old-format settings are converted.</summary>
    internal class ConversionProgressDialog : Form
    {
        /// <summary>
        /// A plain form with no buttons; the marquee bar moves without a value, and the dialog
        /// stays open until the code that showed it closes it.
        /// </summary>
        internal ConversionProgressDialog(string Message)
        {
            Size = new Size(320, 110);
            StartPosition = FormStartPosition.CenterScreen;
            Controls.Add(new ProgressBar { Dock = DockStyle.Bottom, Style = ProgressBarStyle.Marquee });
            Controls.Add(new Label { Text = Message, Dock = DockStyle.Fill });
        }
    }
}

namespace DataNetBase.Controls
{
    /// <summary>The map's tooltip: a label shown next to a device icon.</summary>
    internal class SimpleToolTip : Label
    {
    }
}
