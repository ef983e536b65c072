/*
 * Drives the main window through reflection and synthetic mouse events to check how a receiver's
 * network is shown and handled on the map. DataNetMainWindowFixture wraps a MainWindowFixture and
 * reaches private fields of the window, its ribbon and the map view. Its helpers find ribbon
 * items, open an icon's context menu, drag icons and wait for forms. AssignReceiver runs the
 * devices-form steps, and the test constructor calls it only while receiver 20001234 has no icon.
 * Tests read device state through Device, which searches
 * SettingsFile.DataNetAPISettings.DataNetDeviceInfoList by serial. Dispose empties the TCP-to-COM
 * list and the device list, so later fixtures find neither.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using AuxiliaryLibrary;
using AuxiliaryLibrary.Tools;
using DataNetAPI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The main window with the receiver stand-in (started by MainWindowFixture on the TCP-to-COM port) assigned by its
    /// serial number in the CoolTrak devices form, as a user does it.
    /// </summary>
    public class DataNetMainWindowFixture : IDisposable
    {
        /// <summary>
        /// A field initializer, so the main window fixture is created before the constructor body
        /// changes the settings; Dispose disposes it first.
        /// </summary>
        public readonly MainWindowFixture W = new MainWindowFixture();
        /// <summary>
        /// Covers the window's private instance fields and the protected Control.On... methods that
        /// the helpers invoke by reflection.
        /// </summary>
        const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;

        public DataNetMainWindowFixture()
        {
            // Stands for a registered DataNet module: the tests begin behind the licence check.
            SettingsFile.DataNetAPISettings.DataNetSoftwareInfo = new SoftwareSpace.Software();
        }

        /// <summary>
        /// Null when no device of that serial is listed, which is why AssignReceiver's wait checks
        /// Device(sn) != null before reading its icon.
        /// </summary>
        internal DataNetDevice Device(uint SerialNumber) { return SettingsFile.DataNetAPISettings.DataNetDeviceInfoList.FirstOrDefault(d => d.SerialNumber == SerialNumber); }

        /// <summary>
        /// Matched by type name rather than by type; First throws if no map view child is open.
        /// </summary>
        internal Form MapView { get { return W.OnUI(() => W.Main.MdiChildren.First(c => c.GetType().Name == "MapView")); } }

        internal ToolStripItem RibbonItem(string Text)
        {
            // Each tab is selected before Ribbon.Controls is searched, so the search sees the
            // strips present for that tab. The first item whose Text matches exactly is returned
            // and its tab stays selected; null comes back when no tab has it.
            return W.OnUI(() =>
            {
                // The ribbon is reached only by name: the private field Ribbon1, then its
                // RibbonTabs list and SelectedTab property.
                Control Ribbon = (Control)W.Main.GetType().GetField("Ribbon1", Private).GetValue(W.Main);
                foreach (object Tab in (System.Collections.IList)Ribbon.GetType().GetProperty("RibbonTabs").GetValue(Ribbon))
                {
                    Ribbon.GetType().GetProperty("SelectedTab").SetValue(Ribbon, Tab);
                    ToolStripItem Item = Ribbon.Controls.OfType<ToolStrip>().SelectMany(s => s.Items.Cast<ToolStripItem>()).FirstOrDefault(i => i.Text == Text);
                    if (Item != null) return Item;
                }
                return null;
            });
        }

        /// <summary>Opens a device icon's menu as a right click on the icon does; returns the menu's item of that name.</summary>
        internal ToolStripItem Menu(DataNetDevice Device, string Item)
        {
            // Read outside the W.OnUI block below, since MapView makes its own W.OnUI call.
            Form Map = MapView;
            return W.OnUI(() =>
            {
                // The right-button press at (5, 5) and the menu shown and closed at once come
                // before the item is read. The item comes from the map view's private field named
                // Item, not from the menu's item list.
                typeof(Control).GetMethod("OnMouseDown", Private).Invoke(Device.DeviceIconBox, new object[] { new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0) });
                Device.DeviceIconBox.ContextMenuStrip.Show(Device.DeviceIconBox, System.Drawing.Point.Empty);
                Device.DeviceIconBox.ContextMenuStrip.Close();
                return (ToolStripItem)Map.GetType().GetField(Item, Private).GetValue(Map);
            });
        }

        /// <summary>Clicks a device icon's menu item, as a right click on the icon and a click on the item do.</summary>
        internal void MenuClick(DataNetDevice Device, string Item)
        {
            // Menu fetches the item synchronously, but the click is queued with BeginInvoke, so a
            // dialog it opens leaves the test thread free to poll for it with Opened.
            MapView.BeginInvoke((MethodInvoker)Menu(Device, Item).PerformClick);
        }

        /// <summary>Drags a device's icon 40 pixels to the right with the ribbon's Lock Map View unticked, and ticks it again.</summary>
        internal void Drag(DataNetDevice Device)
        {
            // RibbonLockMapView is a private field of the main window; its TextLine1 caption is
            // what RibbonItem then looks up among the ToolStrip items.
            object Button = W.OnUI(() => Field<object>(W.Main, "RibbonLockMapView"));
            ToolStripItem Lock = RibbonItem(W.OnUI(() => (string)Button.GetType().GetProperty("TextLine1").GetValue(Button)));
            W.OnUI(() =>
            {
                // The first PerformClick unticks the lock, the three mouse events move the icon
                // and the second click ticks it again, all inside one UI call.
                Lock.PerformClick();
                // Each tuple names a protected Control method and the x it receives; the left
                // button is held and y stays 5 throughout.
                foreach (var Step in new[] { Tuple.Create("OnMouseDown", 5), Tuple.Create("OnMouseMove", 45), Tuple.Create("OnMouseUp", 45) })
                    typeof(Control).GetMethod(Step.Item1, Private).Invoke(Device.DeviceIconBox, new object[] { new MouseEventArgs(MouseButtons.Left, 1, Step.Item2, 5, 0) });
                Lock.PerformClick();
                // The value is unused; the block returns 0 like the other value-returning lambdas
                // passed to W.OnUI.
                return 0;
            });
        }

        internal T Opened<T>() where T : Form
        {
            // Polls with a limit of 20 passed to DataNetReceiverFixture.WaitFor, then takes the
            // first open form of type T. Null comes back when none appears in time, which callers
            // turn into a failed Assert.NotNull.
            return DataNetReceiverFixture.WaitFor(() => W.OnUI(() => Application.OpenForms.OfType<T>().Any()), 20) ? W.OnUI(() => Application.OpenForms.OfType<T>().First()) : null;
        }

        /// <summary>
        /// A wrong name makes GetField return null, and the GetValue call then throws.
        /// </summary>
        internal static T Field<T>(object Owner, string Name) { return (T)Owner.GetType().GetField(Name, Private).GetValue(Owner); }

        // The GSM button opens the CoolTrak devices: the receiver's serial is added and connected, and it connects at start.
        internal void AssignReceiver()
        {
            ToolStripItem GSM = RibbonItem("GSM");
            // The message lists W.OpenForms(), so a failure shows what was open at that moment.
            Assert.True(W.OnUI(() => GSM.Enabled), "GSM is disabled; open: " + W.OpenForms());
            // Queued because the click opens the devices form, which Opened then waits for.
            W.Main.BeginInvoke((MethodInvoker)GSM.PerformClick);
            DataNetR3.CoolTrakDevicesForm Form = Opened<DataNetR3.CoolTrakDevicesForm>();
            Assert.NotNull(Form);
            // Steps in the form's order: add the serial, select its row, connect, tick
            // auto-connect, press OK. Items[0] is the added serial only if the list was empty
            // beforehand.
            Form.Invoke((MethodInvoker)(() =>
            {
                DataNetMainWindowFixture.Field<TextBox>(Form, "SerialNumberTextBox").Text = "20001234";
                Button(Form, "Add").PerformClick();
                DataNetMainWindowFixture.Field<ListView>(Form, "Devices").Items[0].Selected = true;
                Button(Form, "Connect").PerformClick();
                DataNetMainWindowFixture.Field<CheckBox>(Form, "AutoConnectCheckBox").Checked = true;
                Button(Form, "OK").PerformClick();
            }));
            // On the map, and every logger has answered the status queries of its discovery.
            Assert.True(DataNetReceiverFixture.WaitFor(() => DataNetMainWindowTests.Network.All(sn => Device(sn) != null && Device(sn).DeviceIconBox != null)
                && new uint[] { 30000101, 30000102, 30000103 }.All(sn => Device(sn).ReceivedStatus), 120));
        }

        /// <summary>
        /// Depth-first search through nested controls for the first Button whose Text equals Text
        /// exactly. It returns null when none matches, and the caller's PerformClick then throws.
        /// </summary>
        internal static Button Button(Control Parent, string Text)
        {
            foreach (Control c in Parent.Controls)
            {
                if (c is Button && c.Text == Text) return (Button)c;
                Button Found = Button(c, Text);
                if (Found != null) return Found;
            }
            return null;
        }

        public void Dispose()
        {
            W.Dispose();
            // The link closed, and the network's devices dropped for the classes after this one.
            W.OnUI(() => { DataNetBase.Settings.SettingsFile.BaseSettings.TCPToComDeviceList.Sync(new string[0]); return 0; });
            // Cleared last, so a later Device lookup in any fixture finds nothing until a receiver
            // is assigned again.
            SettingsFile.DataNetAPISettings.DataNetDeviceInfoList.Clear();
        }
    }

    public class DataNetMainWindowTests : IClassFixture<DataNetMainWindowFixture>
    {
        readonly DataNetMainWindowFixture F;
        /// <summary>
        /// The receiver comes first; AssignReceiver waits until every serial here has an icon, and
        /// 40000201 is checked for the router menu.
        /// </summary>
        internal static readonly uint[] Network = { 20001234, 30000101, 30000102, 40000201, 30000103 };

        public DataNetMainWindowTests(DataNetMainWindowFixture F)
        {
            this.F = F;
            // xUnit builds this class once per test, so the check runs before every test. It
            // assigns the receiver only the first time, or again if its icon is missing.
            if (F.Device(20001234) == null || F.Device(20001234).DeviceIconBox == null) F.AssignReceiver();
        }

        [Fact]
        public void Receiver_assigned_by_serial_brings_its_network_onto_the_map_each_icon_on_its_own_place()
        {
            // Exactly one TCP-to-COM serial must be listed: the one typed in AssignReceiver.
            Assert.Equal(new[] { "20001234" }, DataNetBase.Settings.SettingsFile.BaseSettings.TCPToComDeviceList.SocketDevicesSNs);
            Assert.True(DataNetR3.SettingsFile.DataNetSettings.AutoConnectCoolTrakDevices);
            Assert.Equal("CoordinatorContextMenuStrip", F.W.OnUI(() => F.Device(20001234).DeviceIconBox.ContextMenuStrip.Name));
            Assert.Equal("RouterContextMenuStrip", F.W.OnUI(() => F.Device(40000201).DeviceIconBox.ContextMenuStrip.Name));
            // Counting distinct icon locations: a count equal to Network.Length means no two icons
            // share a place.
            Assert.Equal(Network.Length, F.W.OnUI(() => Network.Select(sn => F.Device(sn).DeviceIconBox.Location).Distinct().Count()));
        }

        // Unticking the ribbon's Lock Map View lets an icon be pressed and dragged; the map takes its new place.
        [Fact]
        public void Unlocked_map_lets_an_icon_be_dragged_to_a_new_place()
        {
            DataNetBase.DeviceIconBox.DeviceBox Box = F.Device(30000103).DeviceIconBox;
            // Read before the drag from the same box object, so the comparison shows that Drag
            // changed RelativeX.
            float X = Box.RelativeX;
            F.Drag(F.Device(30000103));
            Assert.NotEqual(X, Box.RelativeX);
        }

        [Fact]
        public void Logger_menu_offers_what_the_logger_can_take_no_Run_before_its_setup()
        {
            DataNetDevice A = F.Device(30000101);
            Assert.True(A.UnknownDevice);
            Assert.False(F.W.OnUI(() => F.Menu(A, "RunLoggerToolStripMenuItem").Enabled));
            Assert.True(F.W.OnUI(() => F.Menu(A, "SetupLoggerToolStripMenuItem").Enabled));
        }

        [Fact]
        public void Receiver_menu_filter_item_opens_the_loggers_filter()
        {
            // MenuClick only queues the click, so Opened polls for the filter form.
            F.MenuClick(F.Device(20001234), "MiniDataNetDeviceFilterCoordinatorToolStripMenuItem");
            DataNetR3.LoggersFilterForm Filter = F.Opened<DataNetR3.LoggersFilterForm>();
            Assert.NotNull(Filter);
            // Closed through Invoke on its own thread before the next test reuses the fixture.
            Filter.Invoke((MethodInvoker)Filter.Close);
        }

        [Fact]
        public void Update_center_uploads_the_wrappers_image_to_the_chosen_logger()
        {
            string WrapperPath = DataNetBase.Settings.SettingsFile.BaseSettings.FirmwareFilePath;
            // Only FirmwareDate and the DNL900 image are set. The wrapper is written encrypted to
            // the program's FirmwareFilePath, and the finally block deletes it.
            FirmwareWrapperFile Wrapper = new FirmwareWrapperFile { FirmwareDate = DateTime.Today };
            // The stand-in takes an image's first two bytes as its version.
            Wrapper.DeviceFirmwareList["DNL900"] = new DeviceFirmwareInformation { FirmwareVersion = 2.6f, FirmwareByteArray = new byte[] { 2, 60 }.Concat(new byte[200]).ToArray() };
            using (IO File = new IO(WrapperPath, false)) File.EncryptAndSerialize(Wrapper);
            try
            {
                DataNetDevice B = F.Device(30000102);
                // The device must start below the wrapper's 2.6, so the wait further down can pass
                // only after an upload.
                Assert.True(B.FirmwareVersion < 2.6f);
                ToolStripItem Update = F.RibbonItem("Firmware Update");
                F.W.Main.BeginInvoke((MethodInvoker)Update.PerformClick);
                DataNetR3.PasswordForm Password = F.Opened<DataNetR3.PasswordForm>();
                Assert.NotNull(Password);
                // The program's own CalibrationPassword is typed and confirmed in a single UI
                // call.
                Password.Invoke((MethodInvoker)(() => { DataNetMainWindowFixture.Field<TextBox>(Password, "PasswordTextBox").Text = DataNetR3.SettingsFile.DataNetSettings.CalibrationPassword; DataNetMainWindowFixture.Button(Password, "OK").PerformClick(); }));
                DataNetR3.UpdateCenterForm Center = F.Opened<DataNetR3.UpdateCenterForm>();
                Assert.NotNull(Center);
                Center.Invoke((MethodInvoker)(() =>
                {
                    ListView Devices = DataNetMainWindowFixture.Field<ListView>(Center, "Devices");
                    // Rows carry the DataNetDevice object in Tag, so reference equality picks B's
                    // row; First throws if B is not listed.
                    Devices.Items.Cast<ListViewItem>().First(i => i.Tag == B).Selected = true;
                    DataNetMainWindowFixture.Button(Center, "Update").PerformClick();
                }));
                // Compared within 0.001 because FirmwareVersion is a float, and polled for up to
                // 90.
                Assert.True(DataNetReceiverFixture.WaitFor(() => Math.Abs(B.FirmwareVersion - 2.6f) < 0.001, 90));
                Center.Invoke((MethodInvoker)Center.Close);
            }
            finally { System.IO.File.Delete(WrapperPath.Replace('\\', '/')); }
        }

        [Fact]
        public void Logger_menu_maintenance_log_and_transmission_level_test_bring_the_loggers_answers()
        {
            DataNetDevice A = F.Device(30000101);
            string Folder = DataNetBase.Settings.SettingsFile.AllUsersPath.Replace('\\', '/');
            F.MenuClick(A, "DownloadMaintenanceLogLoggerToolStripMenuItem");
            // Any file with the CoordinatorMaintenanceLog_ prefix passes if it holds this logger's
            // serial and the boot entry; an older matching file would pass as well.
            Assert.True(DataNetReceiverFixture.WaitFor(() => Directory.GetFiles(Folder, "CoordinatorMaintenanceLog_*").Any(f => File.ReadAllText(f).Contains("SN 30000101") && File.ReadAllText(f).Contains("Device Boot-up after power on reset")), 60));
            F.MenuClick(A, "TransmissionLevelTestLoggerToolStripMenuItem");
            // The answer is read from the device's tooltip text, which must name both strengths.
            Assert.True(DataNetReceiverFixture.WaitFor(() => A.ExtraToolTipInfoString.Contains("Direct Radiation strength= 78%") && A.ExtraToolTipInfoString.Contains("Indirect Radiation strength= 78%"), 60));
        }
    }
}
