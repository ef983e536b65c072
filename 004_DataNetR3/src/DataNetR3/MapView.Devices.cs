/*
 * Keeps the map's device icons, selection and network lines in step with the device list. Boxes
 * come from the settings list through LoadAllDeviceIconBoxes or from DeviceWasFound, and both
 * marshal to the UI thread. Each box is placed by relative coordinates, so every resize only calls
 * RePosition. Mouse handlers and context menus share SelectedDeviceList and ContextDevice.
 * ContextDevice decides which device a menu command targets, and SendCommand raises it with a
 * MenuCommandEnum. NetworkLines is rebuilt by DrawPath or DrawAllNetworkConnections and read only
 * by the paint handler. RedrawLines chooses between them after any move, removal or resize.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;
using DataNetAPI;
using DataNetBase.DeviceIconBox;
using DataNetBase.Devices;

namespace DataNetR3
{
    // The map view: one DeviceBox per device on the background picture, the device context
    // menus, which hand their command to the main form through DeviceMenuEvent, and the
    // network connection lines.
    public partial class MapView
    {
        /// <summary>
        /// Raised for both this view's own menus and, through SetDeviceMenuEvent, the menus that
        /// DeviceManagerClient raises.
        /// </summary>
        internal event DeviceMenuEventHandler DeviceMenuEvent;
        /// <summary>
        /// Filled by a click on a box or a drag rectangle, and emptied by SelectNone. Entries are
        /// the devices, not their boxes.
        /// </summary>
        internal DeviceList<GenericDevice> SelectedDeviceList = new DeviceList<GenericDevice>();
        /// <summary>
        /// When set, and ShowAllNetworkConnections is off, RedrawLines redraws the path from this
        /// device up its parents.
        /// </summary>
        internal DataNetDevice DrawDevicesPath = null;
        /// <summary>
        /// Takes precedence over DrawDevicesPath in RedrawLines.
        /// </summary>
        internal bool ShowAllNetworkConnections = false;
        private readonly DataNetFormParent ParentMainForm;
        /// <summary>
        /// The device the last mouse-down or menu opening hit. Null after a click on the empty
        /// background, which also blocks the device menus from opening.
        /// </summary>
        private GenericDevice ContextDevice = null;
        /// <summary>
        /// Each pair is child to parent; the paint handler draws one line between the centres of
        /// their boxes.
        /// </summary>
        private readonly List<KeyValuePair<GenericDevice, GenericDevice>> NetworkLines = new List<KeyValuePair<GenericDevice, GenericDevice>>();
        private Point SelectionStart;
        /// <summary>
        /// Rectangle.Empty means no rubber-band drag is in progress.
        /// </summary>
        private Rectangle SelectionRectangle = Rectangle.Empty;

        internal MapView(DataNetFormParent ParentMainForm)
        {
            this.ParentMainForm = ParentMainForm;
            InitializeComponent();
            // Set after InitializeComponent, because that call creates the image list. The
            // assignment is on the DeviceBox type, so every box uses it.
            DeviceBox.DeviceStatesImageList = DeviceStatesImageList;
        }

        internal GenericDevice SelectedDevice
        {
            // A device that had its menu opened wins over the selection; otherwise the first
            // selected device is used, or null when nothing is selected.
            get { return ContextDevice ?? (SelectedDeviceList.Count > 0 ? SelectedDeviceList[0] : null); }
        }

        internal void SetDeviceMenuEvent()
        {
            // Assigning replaces any handler already on DeviceManagerClient. The lambda reads
            // DeviceMenuEvent at raise time, so handlers added later still receive the event.
            DeviceManagerClient.DeviceMenuEvent = (s, e) => { if (DeviceMenuEvent != null) DeviceMenuEvent(s, e); };
        }

        private void SendCommand(MenuCommandEnum Command)
        {
            // The command always targets ContextDevice, not the whole selection.
            if (DeviceMenuEvent != null) DeviceMenuEvent(this, new DeviceMenuEventArgs(ContextDevice, Command));
        }

        #region Device icons
        internal void LoadAllDeviceIconBoxes()
        {
            // Only devices marked loadable get a box, and DeviceWasFound skips any device that
            // already has a live one.
            foreach (GenericDevice DeviceInfo in SettingsFile.BaseSettings.DeviceInfoList)
                if (DeviceInfo.IsDeviceIconBoxLoadable) DeviceWasFound(DeviceInfo);
        }

        internal void DeviceWasFound(GenericDevice DeviceInfo)
        {
            // Called from non-UI threads as well, so the call is re-run on the UI thread before
            // any control is touched.
            if (InvokeRequired) { Invoke(new Action<GenericDevice>(DeviceWasFound), DeviceInfo); return; }
            lock (CreatingNewDeviceBox)
            {
                // A repeat for a device that already has an undisposed box does nothing, so
                // calling this again is harmless.
                if (DeviceInfo.DeviceIconBox != null && !DeviceInfo.DeviceIconBox.IsDisposed) return;
                DeviceBox Box = new DeviceBox(DeviceInfo.UpdateImage, DeviceInfo.GetDeviceBoxSize(), DeviceInfo.Comment, DeviceInfo);
                DeviceInfo.DeviceIconBox = Box;
                Box.RelativeX = DeviceInfo.IconRelativeXLocationOnMap;
                Box.RelativeY = DeviceInfo.IconRelativeYLocationOnMap;
                Box.DeviceLabelRelativeX = DeviceInfo.LabelRelativeXLocationOnMap;
                Box.DeviceLabelRelativeY = DeviceInfo.LabelRelativeYLocationOnMap;
                // A device never placed on the map (its label position is still 0,0) takes the cell of
                // its consecutive box number on a grid, with its label on it, instead of the centre.
                if (DeviceInfo.LabelRelativeXLocationOnMap == 0 && DeviceInfo.LabelRelativeYLocationOnMap == 0)
                {
                    // Six columns and five rows: box index 7 lands in column 1 and row 1, at 0.26
                    // and 0.31. Index 30 wraps back to the first cell at 0.1 and 0.12.
                    Box.RelativeX = Box.DeviceLabelRelativeX = 0.1f + 0.16f * (Box.DeviceIndex % 6);
                    Box.RelativeY = Box.DeviceLabelRelativeY = 0.12f + 0.19f * (Box.DeviceIndex / 6 % 5);
                }
                // Lets a box lift itself above the other controls in the picture box.
                Box.BringControlToTop = c => c.BringToFront();
                // The menu is chosen once, when the box is made, from the device's opening
                // handler.
                Box.ContextMenuStrip = ContextMenuFor(DeviceInfo);
                Box.MouseDown += DeviceBox_MouseDown;
                // A drag needs nothing at its start (the box follows the mouse itself); the map places it at its end and marks
                // the device for the next save, which writes the place (a stopped logger brings no sample that would).
                Box.DeviceBoxStartMovingEvent += (s, e) => { };
                // The pixel position left by the drag is turned back into relative coordinates, so
                // later resizes keep the place. Lines are redrawn because they join box centres.
                Box.DeviceBoxFinishMovingEvent += (s, e) => { Box.CalculateRelativePosition(BackgroundpictureBox.ClientSize); DeviceInfo.NewDataWasAddedSinceLastSave = true; RedrawLines(); };
                BackgroundpictureBox.Controls.Add(Box);
                // The label is a separate control on the picture box and must be added and removed
                // alongside its box.
                BackgroundpictureBox.Controls.Add(Box.DeviceLabel);
                // Converts the relative coordinates set above into pixels for the current picture
                // size.
                Box.RePosition(BackgroundpictureBox.ClientSize);
                Box.BringToFront();
                // Refreshes the new box to show the device's current state.
                DeviceInfo.UpdateIconState();
            }
        }

        /// <summary>
        /// Matches the device's opening handler by its method name. Only the coordinator and router
        /// handlers get their own menus, and every other device, or no handler at all, gets the
        /// logger menu.
        /// </summary>
        private ContextMenuStrip ContextMenuFor(GenericDevice DeviceInfo)
        {
            ContextMenuStripOpeningDelegate Opening = DeviceInfo.ContextMenuStripOpening;
            if (Opening != null && Opening.Method.Name == "CoordinatorContextMenuStrip_Opening") return CoordinatorContextMenuStrip;
            if (Opening != null && Opening.Method.Name == "RouterContextMenuStrip_Opening") return RepeaterContextMenuStrip;
            return LoggerContextMenuStrip;
        }

        internal void RemoveDevice(GenericDevice DeviceInfo)
        {
            if (InvokeRequired) { Invoke(new Action<GenericDevice>(RemoveDevice), DeviceInfo); return; }
            DeviceBox Box = DeviceInfo.DeviceIconBox;
            // A device with no box, for example one never shown or already removed, is ignored.
            if (Box == null) return;
            BackgroundpictureBox.Controls.Remove(Box.DeviceLabel);
            BackgroundpictureBox.Controls.Remove(Box);
            SelectedDeviceList.Remove(DeviceInfo);
            // Cleared before Dispose, so SelectNone and the paint handler no longer reach the
            // disposed box.
            DeviceInfo.DeviceIconBox = null;
            Box.Dispose();
            RedrawLines();
        }

        private void DeviceBox_MouseDown(object sender, MouseEventArgs e)
        {
            DeviceBox Box = (DeviceBox)sender;
            // A plain click on an unselected box starts a new selection. A plain click on a box
            // that is already selected keeps the group, and Ctrl adds to it.
            if ((ModifierKeys & Keys.Control) == 0 && !Box.Selected) SelectNone();
            if (!Box.Selected) { Box.Select(true); SelectedDeviceList.Add(Box.DeviceInfo); }
            // Set on every mouse-down, so a right-click sets the device the context menu will act
            // on.
            ContextDevice = Box.DeviceInfo;
        }

        internal void SelectNone()
        {
            // Devices whose box was removed are skipped, but they are still cleared from the list.
            foreach (GenericDevice DeviceInfo in SelectedDeviceList)
                if (DeviceInfo.DeviceIconBox != null) DeviceInfo.DeviceIconBox.Select(false);
            SelectedDeviceList.Clear();
        }

        internal void DisplayDeviceNames(bool Show)
        {
            // Stored in the settings so the choice survives, and the menu check and every label
            // follow it.
            SettingsFile.BaseSettings.DisplayDeviceLabelOnMapView = Show;
            DisplayDeviceNameToolStripMenuItem.Checked = Show;
            foreach (GenericDevice DeviceInfo in SettingsFile.BaseSettings.DeviceInfoList)
                if (DeviceInfo.DeviceIconBox != null) DeviceInfo.DeviceIconBox.ShowLabel(Show);
        }

        internal void CloseDeviceToolTip()
        {
            SToolTip.Visible = false;
        }

        internal void UpdateDebugMenu()
        {
            // The debug item is shown only in production mode, as the code reads it.
            DebugModeMapViewToolStripMenuItem.Visible = SettingsFile.BaseSettings.ProductionMode;
        }
        #endregion

        #region Network lines
        internal void DrawPath(DataNetDevice DataNetDeviceInfo)
        {
            NetworkLines.Clear();
            // Climbs parent links until a device has no parent or is its own parent. For example,
            // logger to repeater to a receiver whose parent is itself gives two lines.
            for (DataNetDevice Child = DataNetDeviceInfo; Child != null && Child.ParentDataNetDeviceInfo != null && Child.ParentDataNetDeviceInfo != Child; Child = Child.ParentDataNetDeviceInfo)
                NetworkLines.Add(new KeyValuePair<GenericDevice, GenericDevice>(Child, Child.ParentDataNetDeviceInfo));
            // Invalidate only queues the repaint; the lines appear in BackgroundpictureBox_Paint.
            BackgroundpictureBox.Invalidate();
        }

        internal void DrawAllNetworkConnections(DataNetReceiverDevice Receiver)
        {
            NetworkLines.Clear();
            foreach (GenericDevice DeviceInfo in SettingsFile.BaseSettings.DeviceInfoList)
            {
                DataNetDevice Child = DeviceInfo as DataNetDevice;
                // Skips non-network devices and tops of the tree, which have no line to draw.
                if (Child == null || Child.ParentDataNetDeviceInfo == null || Child.ParentDataNetDeviceInfo == Child) continue;
                DataNetDevice Top = Child;
                while (Top.ParentDataNetDeviceInfo != null && Top.ParentDataNetDeviceInfo != Top && !(Top is DataNetReceiverDevice)) Top = Top.ParentDataNetDeviceInfo;
                // A null receiver draws every network's links; otherwise only the chains that end
                // at that receiver are drawn.
                if (Receiver == null || Top == Receiver)
                    NetworkLines.Add(new KeyValuePair<GenericDevice, GenericDevice>(Child, Child.ParentDataNetDeviceInfo));
            }
            BackgroundpictureBox.Invalidate();
        }

        private void RedrawLines()
        {
            // Order sets precedence: all connections, then a single path, else a plain repaint
            // with whatever lines are still listed.
            if (ShowAllNetworkConnections) DrawAllNetworkConnections(null);
            else if (DrawDevicesPath != null) DrawPath(DrawDevicesPath);
            else BackgroundpictureBox.Invalidate();
        }

        private void BackgroundpictureBox_Paint(object sender, PaintEventArgs e)
        {
            using (Pen LinePen = new Pen(Color.DarkBlue, 2))
                foreach (KeyValuePair<GenericDevice, GenericDevice> Line in NetworkLines)
                {
                    DeviceBox From = Line.Key.DeviceIconBox, To = Line.Value.DeviceIconBox;
                    // A line whose device has lost its box is skipped rather than drawn to
                    // nothing.
                    if (From != null && To != null)
                        e.Graphics.DrawLine(LinePen, Center(From), Center(To));
                }
            // The dashed rectangle is drawn over the lines while a drag is under way.
            if (SelectionRectangle != Rectangle.Empty)
                using (Pen SelectionPen = new Pen(Color.Black) { DashStyle = System.Drawing.Drawing2D.DashStyle.Dash })
                    e.Graphics.DrawRectangle(SelectionPen, SelectionRectangle);
        }

        private static Point Center(Control c)
        {
            // Integer division, so a 41-pixel-wide box has its centre 20 pixels from its left
            // edge.
            return new Point(c.Left + c.Width / 2, c.Top + c.Height / 2);
        }
        #endregion

        #region Background, wallpaper, print
        private void MapView_Load(object sender, EventArgs e)
        {
            // The size mode is set before the image is loaded, and the layout comes last, so boxes
            // are placed against the final picture size.
            UpdateBackgroundSizeModeFromSettings();
            if (currentImageFileInfo.Exists)
                using (FileStream Stream = currentImageFileInfo.OpenRead())
                    BackgroundpictureBox.Image = Image.FromStream(Stream);
            DisplayDeviceNameToolStripMenuItem.Checked = SettingsFile.BaseSettings.DisplayDeviceLabelOnMapView;
            UpdateDebugMenu();
            MapViewSizeChanged(sender, e);
        }

        internal void UpdateBackgroundSizeModeFromSettings()
        {
            BackgroundpictureBox.SizeMode = SettingsFile.DataNetSettings.MapViewBackgroundSizeMode;
        }

        private void MapViewSizeChanged(object sender, EventArgs e)
        {
            BackgroundpictureBox.Location = Point.Empty;
            // The picture box always fills the view, and the boxes then map their relative
            // coordinates onto that size.
            BackgroundpictureBox.Size = ClientSize;
            foreach (Control c in BackgroundpictureBox.Controls)
                if (c is DeviceBox) ((DeviceBox)c).RePosition(BackgroundpictureBox.ClientSize);
            RedrawLines();
        }

        private void MapView_Paint(object sender, PaintEventArgs e) { }

        private void MapViewFormClosing(object sender, FormClosingEventArgs e)
        {
            // The view lives as long as the main window: closing it only hides it.
            if (e.CloseReason == CloseReason.UserClosing) { e.Cancel = true; Hide(); }
        }

        internal void LoadWallpaper()
        {
            myOpenFileDialog.Filter = "Images|*.bmp;*.jpg;*.jpeg;*.png;*.gif";
            if (myOpenFileDialog.ShowDialog(this) != DialogResult.OK) return;
            // The chosen file is copied over BackgroundImageName, replacing any earlier wallpaper,
            // and is then loaded from that copy.
            File.Copy(myOpenFileDialog.FileName, BackgroundImageName, true);
            currentImageFileInfo = new FileInfo(BackgroundImageName);
            using (FileStream Stream = currentImageFileInfo.OpenRead())
                BackgroundpictureBox.Image = Image.FromStream(Stream);
        }

        internal void ResetWallpaper()
        {
            BackgroundpictureBox.Image = null;
            if (File.Exists(DefaultBackgroundImageName)) File.Delete(DefaultBackgroundImageName);
        }

        internal void Print()
        {
            using (Bitmap Map = new Bitmap(BackgroundpictureBox.Width, BackgroundpictureBox.Height))
            using (PrintDocument Document = new PrintDocument())
            {
                // The map, with its boxes and labels, is captured before the dialog opens, so the
                // print shows the view as it was at that moment.
                BackgroundpictureBox.DrawToBitmap(Map, new Rectangle(Point.Empty, Map.Size));
                // Drawn unscaled at the top-left margin, so a map larger than the page is cut off
                // at the page edge.
                Document.PrintPage += (s, e) => e.Graphics.DrawImage(Map, e.MarginBounds.Location);
                using (PrintDialog Dialog = new PrintDialog { Document = Document })
                    if (Dialog.ShowDialog(this) == DialogResult.OK) Document.Print();
            }
        }

        /// <summary>
        /// A click on the empty background drops both the selection and the menu's target device.
        /// </summary>
        private void BackgroundpictureBox_Click(object sender, EventArgs e) { SelectNone(); ContextDevice = null; }
        private void BackgroundpictureBox_DoubleClick(object sender, EventArgs e) { }

        private void BackgroundpictureBox_MouseDown(object sender, MouseEventArgs e)
        {
            // Only the left button starts a rubber band; MouseMove ignores other buttons.
            if (e.Button == MouseButtons.Left) SelectionStart = e.Location;
        }

        private void BackgroundpictureBox_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left) return;
            // The rectangle is built from the minimum and maximum of both corners, so dragging up
            // or to the left still gives a positive size.
            SelectionRectangle = Rectangle.FromLTRB(Math.Min(SelectionStart.X, e.X), Math.Min(SelectionStart.Y, e.Y), Math.Max(SelectionStart.X, e.X), Math.Max(SelectionStart.Y, e.Y));
            BackgroundpictureBox.Invalidate();
        }

        private void BackgroundpictureBox_MouseUp(object sender, MouseEventArgs e)
        {
            // A click with no drag never builds a rectangle, so it leaves the selection alone.
            if (SelectionRectangle == Rectangle.Empty) return;
            SelectNone();
            foreach (Control c in BackgroundpictureBox.Controls)
            {
                DeviceBox Box = c as DeviceBox;
                // Any box the rectangle touches is selected, even one only partly inside it.
                if (Box != null && SelectionRectangle.IntersectsWith(Box.Bounds)) { Box.Select(true); SelectedDeviceList.Add(Box.DeviceInfo); }
            }
            // Reset so the next paint drops the dashed frame and the next click is not taken as a
            // drag.
            SelectionRectangle = Rectangle.Empty;
            BackgroundpictureBox.Invalidate();
        }
        #endregion

        #region Context menus
        private void SetContextDevice(object sender)
        {
            // The menu can open over something other than a device box; in that case the last
            // ContextDevice is kept.
            DeviceBox Box = ((ContextMenuStrip)sender).SourceControl as DeviceBox;
            if (Box != null) ContextDevice = Box.DeviceInfo;
        }

        internal void LoggerContextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            SetContextDevice(sender);
            // With no device known the menu is not shown, so the click handlers can rely on
            // ContextDevice.
            e.Cancel = ContextDevice == null;
            if (e.Cancel) return;
            bool IsDataNet = ContextDevice is DataNetDevice;
            // The network-only items are shown only for network devices and hidden for all others.
            foreach (ToolStripItem Item in new ToolStripItem[] { LeaveNetworkLoggerToolStripMenuItem, ShowPathLoggerToolStripMenuItem, SignalTestDataLoggerToolStripMenuItem,
                EnableRepeaterModeToolStripMenuItem, DownloadMaintenanceLogLoggerToolStripMenuItem, TransmissionLevelTestLoggerToolStripMenuItem,
                ClearCommunicationCountersLoggerToolStripMenuItem, CoolTrakModemSettingsLoggerToolStripMenuItem, LeaveNetworkAndTurnOffLoggerToolStripMenuItem })
                Item.Visible = IsDataNet;
            ShowPathLoggerToolStripMenuItem.Checked = IsDataNet && ((DataNetDevice)ContextDevice).ShowPath;
            connectToolStripMenuItem.Visible = ContextDevice is DorbeRio.Devices.BluetoothLogger;
            // Runs last, so the device's own capability list has the final say on which visible
            // items are enabled.
            EnableAsDeviceSays(LoggerContextMenuStrip.Items, ContextDevice.WhatCanDeviceDo());
        }

        // An item whose tag names a command the device lists is enabled as the device says; the others stay enabled.
        private static void EnableAsDeviceSays(ToolStripItemCollection Items, DeviceCapabilityList Can)
        {
            foreach (ToolStripItem Item in Items)
            {
                DeviceCapabilitiesEnum Capability;
                // A tag that is not a string, or does not parse as a capability, gives no entry,
                // and the item stays enabled.
                DeviceCapability Said = Item.Tag is string && Enum.TryParse((string)Item.Tag, out Capability) ? Can.Find(c => c.Capability == Capability) : null;
                Item.Enabled = Said == null || Said.Enabled;
                // Recurses into submenus, so nested items follow the same rule.
                if (Item is ToolStripDropDownItem) EnableAsDeviceSays(((ToolStripDropDownItem)Item).DropDownItems, Can);
            }
        }

        internal void RouterContextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            SetContextDevice(sender);
            e.Cancel = ContextDevice == null;
        }

        internal void CoordinatorContextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            SetContextDevice(sender);
            e.Cancel = ContextDevice == null;
        }

        private void MapViewContextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            DisplayDeviceNameToolStripMenuItem.Checked = SettingsFile.BaseSettings.DisplayDeviceLabelOnMapView;
        }

        private void ShowPath()
        {
            // Only network devices have a path; for any other device nothing happens.
            DataNetDevice Device = ContextDevice as DataNetDevice;
            if (Device == null) return;
            // Each call toggles: the first shows the path and the second clears it.
            Device.ShowPath = !Device.ShowPath;
            DrawDevicesPath = Device.ShowPath ? Device : null;
            // Clearing the path empties the lines and repaints, so no stale line stays on screen.
            if (DrawDevicesPath != null) DrawPath(Device); else { NetworkLines.Clear(); BackgroundpictureBox.Invalidate(); }
        }

        private void DisplayDataLoggerToolStripMenuItem_Click(object sender, EventArgs e) { SendCommand(MenuCommandEnum.DisplayOnlineData); }
        private void DownloadDataLoggerToolStripMenuItem_Click(object sender, EventArgs e) { SendCommand(MenuCommandEnum.DownloadData); }
        private void CancelDownloadLoggerToolStripMenuItem_Click(object sender, EventArgs e) { SendCommand(MenuCommandEnum.CancelDownload); }
        private void ResetAlarmLoggerToolStripMenuItem_Click(object sender, EventArgs e) { SendCommand(MenuCommandEnum.ResetAlarm); }
        private void CallDeviceToolStripMenuItem_Click(object sender, EventArgs e) { SendCommand(MenuCommandEnum.CallDevice); }
        private void CalibrateLoggerToolStripMenuItem_Click(object sender, EventArgs e) { SendCommand(MenuCommandEnum.Calibrate); }
        private void SaveCalibrationLoggerToolStripMenuItem_Click(object sender, EventArgs e) { SendCommand(MenuCommandEnum.SaveCalibration); }
        private void LoadCalibrationLoggerToolStripMenuItem_Click(object sender, EventArgs e) { SendCommand(MenuCommandEnum.LoadCalibration); }
        private void ResetCalibrationLoggerToolStripMenuItem_Click(object sender, EventArgs e) { SendCommand(MenuCommandEnum.ResetCalibration); }
        private void RestoreFactoryDefaultCalibrationLoggerToolStripMenuItem_Click(object sender, EventArgs e) { SendCommand(MenuCommandEnum.RestoreFactoryDefaultCalibrationData); }
        private void SaveCalibrationDataAsFactoryDefaultLoggerToolStripMenuItem_Click(object sender, EventArgs e) { SendCommand(MenuCommandEnum.SaveCalibrationDataAsFactoryDefault); }
        private void UpdateFirmwareLoggerToolStripMenuItem_Click(object sender, EventArgs e) { SendCommand(MenuCommandEnum.UploadFirmwareToLogger); }
        private void CancelFirmwareUpdateToolStripMenuItem_Click(object sender, EventArgs e) { SendCommand(MenuCommandEnum.CancelFirmwareUpdate); }
        private void LeaveNetworkLoggerToolStripMenuItem_Click(object sender, EventArgs e) { SendCommand(MenuCommandEnum.RequestLeaveNetwork); }
        private void SetupLoggerToolStripMenuItem_Click(object sender, EventArgs e) { SendCommand(MenuCommandEnum.Setup); }
        private void SaveDeviceConfigurationLoggerToolStripMenuItem_Click(object sender, EventArgs e) { SendCommand(MenuCommandEnum.SaveTemplateSetup); }
        private void LoadDeviceConfigurationLoggerToolStripMenuItem_Click(object sender, EventArgs e) { SendCommand(MenuCommandEnum.LoadTemplateSetup); }
        private void TemplateSetupLoggerToolStripMenuItem_Click(object sender, EventArgs e) { SendCommand(MenuCommandEnum.INITIAL_CONFIGURATION); }
        private void ResendSetupLoggerStripMenuItem_Click(object sender, EventArgs e) { SendCommand(MenuCommandEnum.ResendSetup); }
        private void ResetDeviceLoggerStripMenuItem_Click(object sender, EventArgs e) { SendCommand(MenuCommandEnum.Reset); }
        private void EraseEpromLoggerStripMenuItem_Click(object sender, EventArgs e) { SendCommand(MenuCommandEnum.ERASE_EPROM); }
        private void StopLoggerToolStripMenuItem_Click(object sender, EventArgs e) { SendCommand(MenuCommandEnum.StopLogger); }
        private void RunLoggerToolStripMenuItem_Click(object sender, EventArgs e) { SendCommand(MenuCommandEnum.RunLogger); }
        private void RemoveLoggerToolStripMenuItem_Click(object sender, EventArgs e) { SendCommand(MenuCommandEnum.RemoveDevice); }
        private void ShowPathLoggerToolStripMenuItem_Click(object sender, EventArgs e) { ShowPath(); }
        private void DebugStatusLoggerToolStripMenuItem_Click(object sender, EventArgs e) { SendCommand(MenuCommandEnum.DebugStatus); }
        private void SignalTestDataLoggerToolStripMenuItem_Click(object sender, EventArgs e) { SendCommand(MenuCommandEnum.SignalTest); }
        private void EnableRepeaterModeToolStripMenuItem_Click(object sender, EventArgs e) { SendCommand(MenuCommandEnum.EnableDisableRepeaterMode); }
        private void TurnOffLoggertToolStripMenuItem_Click(object sender, EventArgs e) { SendCommand(MenuCommandEnum.TurnOff); }
        private void DownloadMaintenanceLogLoggerToolStripMenuItem_Click(object sender, EventArgs e) { SendCommand(MenuCommandEnum.DownloadMaintenanceLog); }
        private void TransmissionLevelTestLoggerToolStripMenuItem_Click(object sender, EventArgs e) { SendCommand(MenuCommandEnum.RepeaterTransmissionLeveLTest); }
        private void ClearCommunicationCountersLoggerToolStripMenuItem_Click(object sender, EventArgs e) { SendCommand(MenuCommandEnum.ClearCommunicationCounters); }
        private void CoolTrakModemSettingsLoggerToolStripMenuItem_Click(object sender, EventArgs e) { SendCommand(MenuCommandEnum.CoolTrakModemSettings); }
        /// <summary>
        /// Both commands go to the same device in this order: leave the network, then turn off.
        /// </summary>
        private void LeaveNetworkAndTurnOffLoggerToolStripMenuItem_Click(object sender, EventArgs e) { SendCommand(MenuCommandEnum.RequestLeaveNetwork); SendCommand(MenuCommandEnum.TurnOff); }
        private void connectToolStripMenuItem_Click(object sender, EventArgs e) { SendCommand(MenuCommandEnum.CONNECT_BTLOGGER); }
        private void SetupCoordinatorToolStripMenuItem_Click(object sender, EventArgs e) { SendCommand(MenuCommandEnum.Setup); }
        private void UpdateFirmwareCoordinatorToolStripMenuItem_Click(object sender, EventArgs e) { SendCommand(MenuCommandEnum.UploadFirmareToCoordinator); }
        private void CancelFirmwareUpdateReceiverToolStripMenuItem_Click(object sender, EventArgs e) { SendCommand(MenuCommandEnum.CancelFirmwareUpdate); }
        private void LockNetworkCoordinatorToolStripMenuItem_Click(object sender, EventArgs e) { SendCommand(MenuCommandEnum.LockNetwork); }
        private void FormNewNetworkCoordinatorToolStripMenuItem_Click(object sender, EventArgs e) { SendCommand(MenuCommandEnum.FormNewNetwork); }
        private void RefreshNetworkConnectionsCoordinatorToolStripMenuItem_Click(object sender, EventArgs e) { SendCommand(MenuCommandEnum.RefreshNetworkConnections); }
        private void ShowNetworkConnectionsCoordinatorToolStripMenuItem_Click(object sender, EventArgs e) { SendCommand(MenuCommandEnum.ShowNetworkConnections); }
        private void MiniDataNetDeviceFilterCoordinatorToolStripMenuItem_Click(object sender, EventArgs e) { SendCommand(MenuCommandEnum.DataNetDeviceFilter); }
        private void ChangeDNR900ToRepeaterCoordinatorToolStripMenuItem_Click(object sender, EventArgs e) { SendCommand(MenuCommandEnum.ChangeDNR900ToRepeater); }
        private void SendClockCoordinatorToolStripMenuItem_Click(object sender, EventArgs e) { SendCommand(MenuCommandEnum.SendClock); }
        private void SetExternalAlarmToolStripMenuItem_Click(object sender, EventArgs e) { SendCommand(MenuCommandEnum.SetExternalAlarm); }
        private void ClearExternalAlarmToolStripMenuItem_Click(object sender, EventArgs e) { SendCommand(MenuCommandEnum.ClearExternalAlarm); }
        private void RemoveCoordinatorToolStripMenuItem_Click(object sender, EventArgs e) { SendCommand(MenuCommandEnum.RemoveDevice); }
        private void SetupRepeaterToolStripMenuItem_Click(object sender, EventArgs e) { SendCommand(MenuCommandEnum.Setup); }
        private void BeepRepeaterToolStripMenuItem_Click(object sender, EventArgs e) { SendCommand(MenuCommandEnum.CallDevice); }
        private void LeaveNetworkRepeaterToolStripMenuItem_Click(object sender, EventArgs e) { SendCommand(MenuCommandEnum.RequestLeaveNetwork); }
        private void RemoveRepeaterToolStripMenuItem_Click(object sender, EventArgs e) { SendCommand(MenuCommandEnum.RemoveDevice); }
        private void UpdateFirmwareRepeaterToolStripMenuItem_Click(object sender, EventArgs e) { SendCommand(MenuCommandEnum.UploadFirmwareToLogger); }
        private void CancelFirmwareUpdateRepeaterToolStripMenuItem_Click_1(object sender, EventArgs e) { SendCommand(MenuCommandEnum.CancelFirmwareUpdate); }
        private void ShowPathRepeaterToolStripMenuItem_Click(object sender, EventArgs e) { ShowPath(); }
        private void SignalTestRepeaterToolStripMenuItem_Click(object sender, EventArgs e) { SendCommand(MenuCommandEnum.SignalTest); }
        private void DebugStatusRepeaterToolStripMenuItem_Click(object sender, EventArgs e) { SendCommand(MenuCommandEnum.DebugStatus); }
        private void ResetRepeaterToolStripMenuItem_Click(object sender, EventArgs e) { SendCommand(MenuCommandEnum.Reset); }
        private void TurnOffRepeaterToolStripMenuItem_Click(object sender, EventArgs e) { SendCommand(MenuCommandEnum.TurnOff); }
        private void DownloadMaintenanceLogRepeaterToolStripMenuItem_Click(object sender, EventArgs e) { SendCommand(MenuCommandEnum.DownloadMaintenanceLog); }
        private void TransmissionLevelTestRepeaterToolStripMenuItem_Click(object sender, EventArgs e) { SendCommand(MenuCommandEnum.RepeaterTransmissionLeveLTest); }
        private void ChangeDNR900ToReceiverRepeaterToolStripMenuItem_Click(object sender, EventArgs e) { SendCommand(MenuCommandEnum.ChangeDNR900ToReceiver); }
        private void ChangeDNR900ToSubstituteReceiverRepeaterToolStripMenuItem_Click(object sender, EventArgs e) { SendCommand(MenuCommandEnum.ChangeDNR900ToSubstituteReceiver); }
        private void LeaveNetworkAndTurnOffRepeaterToolStripMenuItem_Click(object sender, EventArgs e) { SendCommand(MenuCommandEnum.RequestLeaveNetwork); SendCommand(MenuCommandEnum.TurnOff); }
        private void LoadWallpaperMapViewToolStripMenuItem_Click(object sender, EventArgs e) { LoadWallpaper(); }
        private void ResetWallpaperMapViewToolStripMenuItem_Click(object sender, EventArgs e) { ResetWallpaper(); }
        private void DisplayDeviceNameToolStripMenuItem_Click(object sender, EventArgs e) { DisplayDeviceNames(!SettingsFile.BaseSettings.DisplayDeviceLabelOnMapView); }

        private void setReferenceDeviceToolStripMenuItem_Click(object sender, EventArgs e) { ContextDevice.ToggleReferenceDevice(); }

        /// <summary>
        /// The null-conditional means that devices of any other type do nothing.
        /// </summary>
        private void activateToolStripMenuItem_Click(object sender, EventArgs e) { (ContextDevice as DorbeRio.Devices.MicroLogDevice)?.ActivateDevice(); }
        private void deactivateToolStripMenuItem_Click(object sender, EventArgs e) { (ContextDevice as DorbeRio.Devices.MicroLogDevice)?.DeactivateDevice(); }

        // Mark Time Stamp and Debug Mode are the PicoLite's only (other devices throw NotSupportedException).
        private void MarkTimeStampToolStripMenuItem_Click(object sender, EventArgs e) { (ContextDevice as DorbeRio.Devices.PicoLiteDevice)?.MarkTimeStamp(); }
        private void debugModeToolStripMenuItem_Click(object sender, EventArgs e) { (ContextDevice as DorbeRio.Devices.PicoLiteDevice)?.SetDebugMode(); }

        // Items whose job has no code anywhere in the tree, except the receiver's Log File, whose window (LogFileForm)
        // DataNetAPI's Coordinator makes only while debug messages are on, and nothing shows.
        private void powerSavingToolStripMenuItem_Click(object sender, EventArgs e) { }
        private void LogFileCoordinatorToolStripMenuItem_Click(object sender, EventArgs e) { }
        private void DebugModeMapViewToolStripMenuItem_CheckStateChanged(object sender, EventArgs e) { }
        private void MicrologKryptonButton_Click(object sender, EventArgs e) { }
        private void BlueliteKryptonButton_Click(object sender, EventArgs e) { }
        private void PicoliteKryptonButton_Click(object sender, EventArgs e) { }
        private void MicroliteKryptonButton_Click(object sender, EventArgs e) { }
        private void DatanetKryptonButton_Click(object sender, EventArgs e) { }
        private void kryptonLabel5_Click(object sender, EventArgs e) { }
        #endregion
    }
}
