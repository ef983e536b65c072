/*
 * Tests the DorbeRio plug-in's loggers inside the main program. PicoLite and MicroLite objects are
 * made visible to a device scan through the USBHID_STANDIN environment variable, with endpoints
 * joined by ';'. A MicroAir is reached through this machine's address and the Wi-Fi server port.
 * DorbeRioHost, shared by every class in the DorbeRio collection, starts the window once, keeps
 * its form and offers Scan, Added, ClickMapItem and the polling helper Until. Tests drive map
 * menus, setup forms, calibration, the update center and the production tester, answering prompts
 * with Operate. They compare device objects, saved day files and the logger objects' own state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using AuxiliaryLibrary;
using AuxiliaryLibrary.Tools;
using DataNetBase.Devices;
using DataNetBase.Sensors;
using DorbeRio.Communication;
using DorbeRio.Devices;
using DorbeRio.Forms.Common.Test;
using DorbeRio.Testers.Generic;
using DorbeRioLoggers;
using Xunit;
using static DorbeRio.Settings.SettingsFile;

namespace Tests
{
    /// <summary>
    /// The host the DorbeRio plug-in runs in: the main program, started here when no other test has started it.
    /// </summary>
    public class DorbeRioHost : IDisposable
    {
        /// <summary>
        /// The coordinator's parent form, taken in the constructor; the tests queue or run their UI
        /// work through its Invoke and BeginInvoke.
        /// </summary>
        public Form Form;
        readonly MainWindowFixture W;
        /// <summary>
        /// Read from the settings on each access, not cached.
        /// </summary>
        static DeviceManager Manager { get { return DataNetBase.Settings.SettingsFile.DeviceManager; } }

        public DorbeRioHost()
        {
            // Each device's opcode queue, request timers and the receivers' serial listeners hold
            // pool threads for long; with every part in one test process, Mono adds a pool thread
            // only every half second past its minimum, so a new logger's queue could wait for tens
            // of seconds.
            ThreadPool.SetMinThreads(200, 200);
            W = new MainWindowFixture();
            // Until polls for up to 30 seconds for a coordinator. If there is still none, .Parent
            // throws and the collection's tests fail at setup.
            Form = Until(() => DorbeRioSettings.Coordinator).Parent;
        }

        /// <summary>
        /// At the end of the collection only the dialogs are closed; the main window is not
        /// disposed here.
        /// </summary>
        public void Dispose() { W.CloseDialogs(); }

        static IEnumerable<ToolStripItem> Items(ToolStripItemCollection items)
        {
            // Flattens a menu depth first, each item followed by everything in its drop-downs, so
            // a nested item can be found by Name.
            return items.Cast<ToolStripItem>().SelectMany(i => new[] { i }.Concat(i is ToolStripDropDownItem ? Items(((ToolStripDropDownItem)i).DropDownItems) : new ToolStripItem[0]));
        }

        /// <summary>Opens the map's menu on the logger's icon and clicks one of its items.</summary>
        internal void ClickMapItem(GenericDevice device, string item)
        {
            // The icon exists only once the device is on the map; the assert fails after Until's
            // 30 seconds otherwise.
            Assert.True(DorbeRioHost.Until(() => device.DeviceIconBox != null));
            ToolStripItem found = (ToolStripItem)Form.Invoke((Func<ToolStripItem>)(() =>
            {
                // A right-click: the mouse goes down on the icon, then its menu opens.
                typeof(Control).GetMethod("OnMouseDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(device.DeviceIconBox, new object[] { new MouseEventArgs(MouseButtons.Right, 1, 1, 1, 0) });
                ContextMenuStrip menu = device.DeviceIconBox.ContextMenuStrip;
                menu.Show(device.DeviceIconBox, System.Drawing.Point.Empty);
                menu.Close();
                // First throws when no item of that Name is in the menu or any submenu.
                return Items(menu.Items).First(i => i.Name == item);
            }));
            // Queued, so a dialog the item opens leaves the test thread free to answer it.
            Form.BeginInvoke((MethodInvoker)found.PerformClick);
        }

        /// <summary>
        /// Runs the scan request on the form's thread; devices it finds show up later, which Added
        /// waits for.
        /// </summary>
        public void Scan() { Form.Invoke((MethodInvoker)Manager.InvokeScanForDevice); }

        /// <summary>The logger once the coordinator lists it: that can take it a minute and a half at times (its Wi-Fi add waits on the coordinator).</summary>
        public T Added<T>(uint serialNumber, int seconds = 150) where T : MicroXDevice
        {
            // Null after the wait when the coordinator never lists a T with that serial; callers
            // assert on it or fail on first use.
            return Until(() => DorbeRioSettings.Coordinator.GetEnumerable().OfType<T>().FirstOrDefault(d => d.SerialNumber == serialNumber), seconds);
        }

        public static T Until<T>(Func<T> found, int seconds = 30)
        {
            // Polls every 200 ms until the deadline: with the default 30 seconds that is up to
            // about 150 tries. A non-null result that is not false ends the wait, so one helper
            // serves both conditions and lookups. After the deadline, one last call's result is
            // returned as is, such as false or null, for the caller's assert.
            for (DateTime end = DateTime.Now.AddSeconds(seconds); DateTime.Now < end; Thread.Sleep(200))
            {
                T result = found();
                // result.Equals(false) is true only for a boxed bool false. An int 0 is neither
                // null nor equal to false, so it ends the wait at once.
                if (result != null && !result.Equals(false)) return result;
            }
            return found();
        }
    }

    /// <summary>
    /// Every class marked with this collection shares one DorbeRioHost, and xUnit runs such classes
    /// one after another.
    /// </summary>
    [CollectionDefinition("DorbeRio")]
    public class DorbeRioCollection : ICollectionFixture<DorbeRioHost> { }

    [Collection("DorbeRio")]
    public class DorbeRioLoggerTests
    {
        readonly DorbeRioHost Host;
        public DorbeRioLoggerTests(DorbeRioHost host) { Host = host; }

        // The logger's day files from start's day to today, each sensor's later samples added to the first day's: a run over midnight is in two files.
        static MicroLogDevice Saved(GenericLogger device, DateTime start)
        {
            // Starts from the file of start's own day. For each later day up to today, it appends
            // to each sensor the times and values of the same SensorType in that day's file. A
            // missing later file is skipped. A missing first file gives null and no loop. The
            // returned object's lists are extended in place.
            MicroLogDevice saved = GenericLogger.Load<MicroLogDevice>(device.SerialNumber, start);
            for (DateTime day = start.Date.AddDays(1); saved != null && day <= DateTime.Today; day = day.AddDays(1))
            {
                MicroLogDevice next = GenericLogger.Load<MicroLogDevice>(device.SerialNumber, day);
                // Sensors come from saved, not from next, so a sensor found only in a later file
                // is dropped; null slots are skipped.
                foreach (SensorInformation s in next == null ? new SensorInformation[0] : saved.SensorInfoList.Where(s => s != null).ToArray())
                {
                    SensorInformation n = next.SensorInfoList.Find(x => x != null && x.SensorType == s.SensorType);
                    if (n != null) { s.SampleTimeArray.AddRange(n.SampleTimeArray); s.SampleValueArray.AddRange(n.SampleValueArray); }
                }
            }
            return saved;
        }

        PicoLiteDevice[] FindPicoLites(params PicoLite[] picos)
        {
            // One scan with all endpoints listed, then each serial awaited in turn with Added's
            // default 150 seconds. The array keeps picos' order, with null for any not found.
            Environment.SetEnvironmentVariable("USBHID_STANDIN", string.Join(";", picos.Select(p => p.Endpoint)));
            Host.Scan();
            return picos.Select(p => Host.Added<PicoLiteDevice>(uint.Parse(p.SerialNumber))).ToArray();
        }

        [Fact]
        public void PicoLiteIsFoundSetUpWithNewIntervalAndReadsItBack()
        {
            using (PicoLite pico = new PicoLite("31000001"))
            {
                PicoLiteDevice device = FindPicoLites(pico)[0];
                Assert.NotNull(device);
                // Interval counts seconds: the 180 written below reads back on the PicoLite object
                // as a three-minute SampleInterval.
                Assert.Equal(60, device.OpCodes.Status.Interval);
                device.OpCodes.Setup.Interval = 180;
                device.OpCodes.Setup.Comment = "Freezer";
                device.OpCodes.Setup.GreenLEDConfiguration = DorbeRio.OpCodes.Generic.Setup.GreenLEDConfigurationEnum.BlinkOnReading;
                // Writes the three fields set above; Status is then polled with Until rather than
                // read once.
                device.Setup();
                Assert.True(DorbeRioHost.Until(() => device.OpCodes.Status.Interval == 180));
                Assert.Equal(TimeSpan.FromMinutes(3), pico.SampleInterval);
                Assert.Equal("Freezer", device.OpCodes.Status.Comment);
                // The green LED setting reads back as written.
                Assert.Equal(DorbeRio.OpCodes.Generic.Setup.GreenLEDConfigurationEnum.BlinkOnReading, device.OpCodes.Status.GreenLEDConfiguration);
            }
        }

        /// <summary>The map's Setup item (an icon's double-click) opens the logger's setup form.</summary>
        Form OpenSetup(MicroXDevice device)
        {
            // The forms open before the double-click are recorded, so the form found afterwards is
            // a new one and not one left by an earlier test.
            List<Form> earlier = (List<Form>)Host.Form.Invoke((Func<List<Form>>)(() => Application.OpenForms.Cast<Form>().ToList()));
            // Queued; the helper returns null if no new setup form shows within Until's 30
            // seconds.
            Host.Form.BeginInvoke((MethodInvoker)(() => ((GenericDevice)device).DeviceIconDoubleClick()));
            return DorbeRioHost.Until(() => (Form)Host.Form.Invoke((Func<Form>)(() => Application.OpenForms.OfType<DorbeRio.Forms.SetupForm>().FirstOrDefault(f => !earlier.Contains(f)))));
        }

        /// <summary>Sets the interval and comment on the form's Properties page and presses its Setup button.</summary>
        static void SetUp(Form form, TimeSpan interval, string comment)
        {
            // The picker takes a full date-time, so the interval is added to a fixed day. The
            // Setup button pressed is that of the first Setup.Container found anywhere in the
            // form.
            form.Invoke((MethodInvoker)(() =>
            {
                ((DateTimePicker)form.Controls.Find("IntervalTimeBox", true)[0]).Value = new DateTime(2000, 1, 1) + interval;
                form.Controls.Find("CommentTextBox", true)[0].Text = comment;
                Controls(form).OfType<DorbeRio.Forms.Common.Setup.Container>().First().SetupBtn.PerformClick();
            }));
        }

        [Fact]
        public void PicoLiteSetupFormWritesTheLoggerAndRefusesATooLongComment()
        {
            using (PicoLite pico = new PicoLite("31000006"))
            {
                PicoLiteDevice device = FindPicoLites(pico)[0];
                Form form = OpenSetup(device);
                Assert.NotNull(form);
                SetUp(form, TimeSpan.FromMinutes(3), "Comment too long!");
                // The write is refused: the form stays visible and the PicoLite keeps its
                // one-minute interval.
                Assert.True((bool)form.Invoke((Func<bool>)(() => form.Visible)));
                Assert.Equal(TimeSpan.FromMinutes(1), pico.SampleInterval);
                // The same form is used again for the accepted write.
                SetUp(form, TimeSpan.FromMinutes(3), "Freezer");
                Assert.True(DorbeRioHost.Until(() => device.OpCodes.Status.Interval == 180 && device.OpCodes.Status.Comment == "Freezer"));
                Assert.Equal(TimeSpan.FromMinutes(3), pico.SampleInterval);
            }
        }

        [Fact]
        public void MicroAirSetupFormWritesTheLogger()
        {
            Host.Scan();
            // A serial of its own: the sensor tests' MicroAir stays in the coordinator, offline, once its stand-in is gone,
            // and the coordinator takes up to a minute and a half with it before it identifies a second one.
            using (MicroAir air = new MicroAir("32000003", WiFiServer.GetLocalIPAddress() + ":" + DorbeRioSettings.WiFiServerPort))
            {
                // Added waits its default 150 seconds, and identification gets another 150 below
                // before the form is opened.
                DorbeRio.Devices.SubTypes.MicroAir device = Host.Added<DorbeRio.Devices.SubTypes.MicroAir>(32000003);
                Assert.True(DorbeRioHost.Until(() => device.IdentificationStage == DorbeRio.IdentificationStages.Identified && !device.Downloading, 150));
                Form form = OpenSetup(device);
                Assert.NotNull(form);
                SetUp(form, TimeSpan.FromMinutes(2), "Office");
                Assert.True(DorbeRioHost.Until(() => device.OpCodes.Status.Interval == 120 && device.OpCodes.Status.Comment == "Office"));
                // Checked on the MicroAir object as well, so the comment reached the logger, not
                // only the program's status.
                Assert.Equal("Office", air.Comment);
            }
        }

        [Fact]
        public void StopFromTheMapShowsTheLoggerStopped()
        {
            using (PicoLite pico = new PicoLite("31000007"))
            {
                // Running since now, so the map's Stop item has a running logger to stop.
                pico.RunSince(DateTime.Now);
                PicoLiteDevice device = FindPicoLites(pico)[0];
                // Stop is clicked only once the program sees the logger running and its download
                // has finished.
                Assert.True(DorbeRioHost.Until(() => device.Running && device.FinishedDownloading));
                Host.ClickMapItem(device, "StopLoggerToolStripMenuItem");
                // The PicoLite object must stop within 10 seconds, and the device object must
                // follow within 5 more.
                Assert.True(DorbeRioHost.Until(() => !pico.Running, 10));
                Assert.True(DorbeRioHost.Until(() => !device.Running, 5));
            }
        }

        MicroLiteIIDevice FindMicroLite(MicroLite lite)
        {
            // A single endpoint, so the scan sees only this MicroLite.
            Environment.SetEnvironmentVariable("USBHID_STANDIN", lite.Endpoint);
            Host.Scan();
            return Host.Added<MicroLiteIIDevice>(uint.Parse(lite.SerialNumber));
        }

        [Fact]
        public void MicroLiteIsFoundAndDownloadsTheRoomInDegreesAndPercent()
        {
            bool PromptLocateFolder = DataNetBase.Settings.SettingsFile.BaseSettings.PromptLocateFolder;
            // Set to true for the download and restored in the finally block whether or not the
            // test passes.
            DataNetBase.Settings.SettingsFile.BaseSettings.PromptLocateFolder = true;
            using (MicroLite lite = new MicroLite("33000001"))
            try
            {
                DateTime start = DateTime.Now.AddMinutes(-30);
                // Started 30 minutes ago: samples at both ends of the span give the 31 values
                // checked below.
                lite.RunSince(start);
                MicroLiteIIDevice device = FindMicroLite(lite);
                Assert.NotNull(device);
                // Until keeps polling while this is null, and the day files are read only after
                // FinishedDownloading.
                MicroLogDevice saved = DorbeRioHost.Until(() => device.FinishedDownloading ? Saved(device, start) : null);
                Assert.NotNull(saved);
                // Sensors are matched by type against the device's first two sensors, read here as
                // temperature and humidity.
                SensorInformation temperature = saved.SensorInfoList.Find(s => s != null && s.SensorType == device.SensorInfoList[0].SensorType), humidity = saved.SensorInfoList.Find(s => s != null && s.SensorType == device.SensorInfoList[1].SensorType);
                Assert.Equal(31, temperature.SampleValueArray.Count);
                for (int i = 0; i < 31; i++)
                {
                    // Each sample is compared with Room's value at its own time, within 0.02 for
                    // temperature and 0.4 for humidity.
                    Assert.InRange(temperature.SampleValueArray[i] - Room.Temperature(temperature.SampleTimeArray[i]), -0.02, 0.02);
                    Assert.InRange(humidity.SampleValueArray[i] - Room.Humidity(humidity.SampleTimeArray[i]), -0.4, 0.4);
                }
                // The data folder is deleted only when every assert passed; a failure leaves it in
                // place.
                Directory.Delete((DataNetBase.Settings.SettingsFile.BaseSettings.DataFilesFolderPath + lite.SerialNumber).Replace('\\', '/'), true);
            }
            finally { DataNetBase.Settings.SettingsFile.BaseSettings.PromptLocateFolder = PromptLocateFolder; }
        }

        [Fact]
        public void SecondDownloadFromTheMapAddsTheMicroLitesNewSamples()
        {
            bool PromptLocateFolder = DataNetBase.Settings.SettingsFile.BaseSettings.PromptLocateFolder;
            DataNetBase.Settings.SettingsFile.BaseSettings.PromptLocateFolder = true;
            using (MicroLite lite = new MicroLite("33000004") { Interval = 3 })
            try
            {
                DateTime start = DateTime.Now;
                lite.RunSince(start);
                MicroLiteIIDevice device = FindMicroLite(lite);
                // Counts the first sensor's values across all day files since start, or 0 while
                // nothing is saved.
                Func<int> samples = () => { MicroLogDevice saved = Saved(device, start); return saved == null ? 0 : saved.SensorInfoList.Find(s => s != null && s.SensorType == device.SensorInfoList[0].SensorType).SampleValueArray.Count; };
                Assert.True(DorbeRioHost.Until(() => device.FinishedDownloading && samples() > 0));
                int first = samples();
                Thread.Sleep(3500); // a new sample, in the packet the first download ended in
                Host.ClickMapItem(device, "DownloadDataLoggerToolStripMenuItem");
                // The map's Download item must raise the count within 10 seconds.
                Assert.True(DorbeRioHost.Until(() => samples() > first, 10));
                Directory.Delete((DataNetBase.Settings.SettingsFile.BaseSettings.DataFilesFolderPath + lite.SerialNumber).Replace('\\', '/'), true);
            }
            finally { DataNetBase.Settings.SettingsFile.BaseSettings.PromptLocateFolder = PromptLocateFolder; }
        }

        [Fact]
        public void MicroLiteSetupFormWritesTheLogger()
        {
            using (MicroLite lite = new MicroLite("33000002"))
            {
                MicroLiteIIDevice device = FindMicroLite(lite);
                Form form = OpenSetup(device);
                Assert.NotNull(form);
                SetUp(form, TimeSpan.FromMinutes(2), "Lab");
                Assert.True(DorbeRioHost.Until(() => device.OpCodes.Status.Interval == 120 && device.OpCodes.Status.Comment == "Lab"));
                // Also checked on the MicroLite object, so the write reached the logger itself.
                Assert.Equal("Lab", lite.Comment);
            }
        }

        [Fact]
        public void RunThenStopFromTheMapShowTheMicroLiteRunningThenStopped()
        {
            using (MicroLite lite = new MicroLite("33000003"))
            {
                MicroLiteIIDevice device = FindMicroLite(lite);
                // Run is clicked only after identification and any download have finished.
                Assert.True(DorbeRioHost.Until(() => device.IdentificationStage == DorbeRio.IdentificationStages.Identified && !device.Downloading));
                Host.ClickMapItem(device, "RunLoggerToolStripMenuItem");
                // Operate runs on every poll, so a prompt opened by the Run item gets answered.
                Assert.True(DorbeRioHost.Until(() => { Operate(); return lite.Running && device.Running; }));
                Host.ClickMapItem(device, "StopLoggerToolStripMenuItem");
                Assert.True(DorbeRioHost.Until(() => !lite.Running, 10));
                Assert.True(DorbeRioHost.Until(() => !device.Running, 5));
            }
        }

        [Fact]
        public void CalibrationFormShowsThePicoLitesReading()
        {
            using (PicoLite pico = new PicoLite("31000010"))
            {
                pico.RunSince(DateTime.Now);
                PicoLiteDevice device = FindPicoLites(pico)[0];
                Assert.True(DorbeRioHost.Until(() => device.IdentificationStage == DorbeRio.IdentificationStages.Identified && !device.Downloading));
                Host.ClickMapItem(device, "CalibrateLoggerToolStripMenuItem");
                // The password dialog is answered before the calibration form is looked for.
                ConnectedReceiverFixture.EnterCalibrationPassword();
                // The user answers Yes to the prompt before the calibration.
                Form form = DorbeRioHost.Until(() => { Operate(); return Application.OpenForms.OfType<DorbeRio.Forms.Common.Calibration.CalibrationForm>().FirstOrDefault(); });
                Assert.NotNull(form);
                Control box = form.Controls.Find("LoggerDataRichTextBox", true)[0];
                SensorInformation t = device.SensorInfoList[0];
                // The head button sends the reading at once (half degrees from -40).
                Assert.True(DorbeRioHost.Until(() => { pico.PressButton(); string text = (string)form.Invoke((Func<string>)(() => box.Text));
                    return text.Contains(pico.SerialNumber) && text.Contains(t.SensorName + ": " + (Room.PicoLiteReading(DateTime.Now) * 0.5f - 40).ToString(t.FormatString)); }));
                form.Invoke((MethodInvoker)form.Close);
            }
        }

        [Fact]
        public void UpdateCenterListsTheLoggersAndUpdatesThePicoLiteFromTheWrapper()
        {
            // The program's FirmwareFilePath; the wrapper written there is deleted in finally.
            string wrapper = DataNetBase.Settings.SettingsFile.BaseSettings.FirmwareFilePath;
            using (PicoLite pico = new PicoLite("31000011"))
            using (MicroLite lite = new MicroLite("33000004"))
            try
            {
                // Both endpoints are joined by ';', so one scan finds both loggers.
                Environment.SetEnvironmentVariable("USBHID_STANDIN", pico.Endpoint + ";" + lite.Endpoint);
                Host.Scan();
                PicoLiteDevice device = Host.Added<PicoLiteDevice>(31000011);
                MicroLiteIIDevice other = Host.Added<MicroLiteIIDevice>(33000004);
                // Found with no wrapper beside the program; then a wrapper with an image for the PicoLite's family only.
                FirmwareWrapperFile package = new FirmwareWrapperFile();
                package.DeviceFirmwareList[PicoLiteDevice.staticFirmwareDeviceName] = new DeviceFirmwareInformation { FirmwareVersion = 1.1f, FirmwareByteArray = new byte[] { 1, 10 }.Concat(new byte[62]).ToArray() };
                using (IO io = new IO(wrapper, false)) io.EncryptAndSerialize(package);
                // The ribbon handler is invoked by reflection with a null sender, and queued so
                // the password dialog can be answered from this thread.
                Host.Form.BeginInvoke((MethodInvoker)(() => Host.Form.GetType().GetMethod("OnRibbonFirmwareUpdate", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Host.Form, new object[] { null, EventArgs.Empty })));
                ConnectedReceiverFixture.EnterCalibrationPassword();
                DataNetR3.UpdateCenterForm center = ConnectedReceiverFixture.Opened<DataNetR3.UpdateCenterForm>();
                Assert.NotNull(center);
                Thread.Sleep(1000); // its refresh timer ticks
                ListView list = DataNetMainWindowFixture.Field<ListView>(center, "Devices");
                // Finds the row whose Tag is the device object, on the center's thread; First
                // throws when the device is not listed.
                Func<GenericDevice, ListViewItem> row = d => (ListViewItem)center.Invoke((Func<ListViewItem>)(() => list.Items.Cast<ListViewItem>().First(i => i.Tag == d)));
                // Device, its firmware, the wrapper's version for it.
                Assert.Equal(new[] { 1f.ToString("0.00"), 1.1f.ToString("0.00") }, new[] { row(device).SubItems[1].Text, row(device).SubItems[2].Text });
                // Column 2 holds the wrapper's version, and empty text there means no image for
                // that device.
                Assert.Equal("", row(other).SubItems[2].Text);
                center.Invoke((MethodInvoker)(() => { row(device).Selected = true; DataNetMainWindowFixture.Button(center, "Update").PerformClick(); }));
                // The PicoLite restarts on the image (its first two bytes its version); the next scan finds it again.
                Assert.True(DorbeRioHost.Until(() => pico.FirmwareMinor == 10, 90));
                Host.Scan();
                Assert.True(DorbeRioHost.Until(() => Math.Abs(device.FirmwareVersion - 1.1f) < 0.001, 90));
                center.Invoke((MethodInvoker)center.Close);
            }
            finally { File.Delete(wrapper.Replace('\\', '/')); }
        }

        [Fact]
        public void MapItemsMakeThePicoLiteTheReferenceDeviceMarkATimeStampAndSetItsDebugMode()
        {
            // A random file in the temp folder with the program's setup extension, deleted in
            // finally.
            string setup = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + SetupFileExtension);
            using (PicoLite pico = new PicoLite("31000008"))
            try
            {
                PicoLiteDevice device = FindPicoLites(pico)[0];
                // The device's own opcodes, cast to the EC8xx list, become the reference setup.
                // ReferenceSetupFilePath is static, so it stays set for later tests.
                using (IO io = new IO(setup, false)) io.EncryptAndSerialize((DorbeRio.OpCodes.EC8xx.OpCodeList)device.OpCodes);
                PicoLiteDevice.ReferenceSetupFilePath = setup;
                Host.ClickMapItem(device, "setReferenceDeviceToolStripMenuItem");
                // Made the reference, the unit is set up from the reference file and run once the user agrees.
                Assert.True(DorbeRioHost.Until(() => { Operate(); return pico.Running; }));
                Assert.True(device.IsReferenceDevice);
                // Set up from the file, the unit's PicoLite items still reach it: a running unit records a stamp
                // (the head button's) and sends its reading; a stopped one goes into debug mode (one-second units).
                Assert.True(DorbeRioHost.Until(() => device.Running));
                int samples = device.SensorInfoList[0].SampleValueArray.Count;
                Host.ClickMapItem(device, "MarkTimeStampToolStripMenuItem");
                // The stamp must show as exactly one more value in the first sensor's list within
                // 10 seconds.
                Assert.True(DorbeRioHost.Until(() => device.SensorInfoList[0].SampleValueArray.Count == samples + 1, 10));
                // The same item clicked again toggles the reference off.
                Host.ClickMapItem(device, "setReferenceDeviceToolStripMenuItem");
                Assert.True(DorbeRioHost.Until(() => !device.IsReferenceDevice, 5));
                Host.ClickMapItem(device, "StopLoggerToolStripMenuItem");
                Assert.True(DorbeRioHost.Until(() => !device.Running, 10));
                Host.ClickMapItem(device, "debugModeToolStripMenuItem");
                Assert.True(DorbeRioHost.Until(() => pico.SampleInterval == TimeSpan.FromSeconds(1), 10));
            }
            finally { File.Delete(setup); }
        }

        [Fact]
        public void DownloadBringsRecordedSamplesIntoTheDataFile()
        {
            bool PromptLocateFolder = DataNetBase.Settings.SettingsFile.BaseSettings.PromptLocateFolder;
            DataNetBase.Settings.SettingsFile.BaseSettings.PromptLocateFolder = true;
            try
            {
                // A random serial from 31100000 to 31199998 on each run, so Saved does not load
                // day files kept under an earlier run's serial.
                using (PicoLite pico = new PicoLite((31100000 + new Random().Next(99999)).ToString()))
                {
                    // Started 100 minutes back: one sample per minute with both ends included
                    // gives the 101 values checked below.
                    DateTime start = DateTime.Now.AddMinutes(-100);
                    pico.RunSince(start);
                    PicoLiteDevice device = FindPicoLites(pico)[0];
                    Assert.NotNull(device);
                    MicroLogDevice saved = DorbeRioHost.Until(() => device.FinishedDownloading ? Saved(device, start) : null);
                    Assert.NotNull(saved);
                    SensorInformation temperature = saved.SensorInfoList.Find(s => s != null && s.SensorType == device.SensorInfoList[0].SensorType);
                    Assert.Equal(101, temperature.SampleValueArray.Count);
                    // The room's temperature, in the half degrees from -40 that the logger records.
                    Assert.Equal(Enumerable.Range(0, 101).Select(i => Room.PicoLiteReading(start.AddMinutes(i)) * 0.5f - 40), temperature.SampleValueArray);
                    // Compared in the general short format "g", so seconds do not count.
                    Assert.Equal(start.AddMinutes(100).ToString("g"), temperature.SampleTimeArray.Last().ToString("g"));
                    Directory.Delete((DataNetBase.Settings.SettingsFile.BaseSettings.DataFilesFolderPath + pico.SerialNumber).Replace('\\', '/'), true);
                }
            }
            finally { DataNetBase.Settings.SettingsFile.BaseSettings.PromptLocateFolder = PromptLocateFolder; }
        }
        /// <summary>The operator at the test bench: presses both head buttons, confirms the prompts and the manual steps.</summary>
        static void Operate(params PicoLite[] heads) { Operate("ManualOKButton", heads); }

        /// <summary>As above, answering the manual steps with the named button (NOButton: the operator did not see it).</summary>
        static void Operate(string answer, params PicoLite[] heads)
        {
            // Each head's button is pressed first. Then every open form is searched for enabled,
            // visible buttons named answer or captioned Yes (ampersands removed). Each match's
            // click is queued on its own form, not run here.
            foreach (PicoLite head in heads) head.PressButton();
            foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
                foreach (Button button in Controls(form).OfType<Button>().Where(b => b.Enabled && b.Visible && (b.Name == answer || b.Text.Replace("&", "") == "Yes")))
                    form.BeginInvoke((MethodInvoker)button.PerformClick);
        }

        /// <summary>
        /// Every control under parent, depth first, with parent itself left out.
        /// </summary>
        static IEnumerable<Control> Controls(Control parent) { return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Controls(c))); }

        [Theory]
        [InlineData("ManualOKButton", 31000003)]
        // The operator answers NO at the reset step: the step fails and the bench still writes the report.
        [InlineData("NOButton", 31000013)]
        public void PicoLiteProductionTesterPassesAgainstAReferenceUnitAndWritesItsReport(string answer, int serial)
        {
            // A fresh temp folder for the setup file and reports, plus a wrapper with a 64-byte
            // version-1 image for the PicoLite family; both are removed in finally.
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()), firmware = DataNetBase.Settings.SettingsFile.BaseSettings.FirmwareFilePath;
            Directory.CreateDirectory(folder);
            FirmwareWrapperFile package = new FirmwareWrapperFile();
            package.DeviceFirmwareList[PicoLiteDevice.staticFirmwareDeviceName] = new DeviceFirmwareInformation { FirmwareVersion = 1f, FirmwareByteArray = new byte[64] };
            // Cleared so the tester does not use a report location from an earlier case, whose
            // folder has been deleted.
            using (IO io = new IO(firmware, false)) io.EncryptAndSerialize(package);
            // The bench saves its reports beside the setup file, not in an earlier case's (deleted) folder.
            AutoSetupAndTest.saveLocation = null;
            try
            {
                // Reference at serial, unit at serial+1, and the unit is given serial+2. For
                // example, 31000003 and 31000004, with the unit ending as 31000005.
                using (PicoLite reference = new PicoLite(serial.ToString()), unit = new PicoLite((serial + 1).ToString()))
                {
                    PicoLiteDevice[] devices = FindPicoLites(reference, unit);
                    string setup = Path.Combine(folder, "Reference" + SetupFileExtension);
                    using (IO io = new IO(setup, false)) io.EncryptAndSerialize((DorbeRio.OpCodes.EC8xx.OpCodeList)devices[0].OpCodes);
                    PicoLiteDevice.ReferenceSetupFilePath = setup;
                    // The reference serial and setup path are set on the class, and the run prompt
                    // turned off, before ToggleReferenceDevice makes devices[0] the reference.
                    PicoLiteDevice.ReferenceDeviceSN = devices[0].SerialNumber;
                    devices[0].ShouldPromptRun = false;
                    devices[0].ToggleReferenceDevice();
                    Assert.True(devices[0].IsReferenceDevice);

                    // The unit's initial configuration opens its tester; the operator types the new
                    // serial number, sets up and presses the head buttons.
                    DataNetBase.Settings.SettingsFile.BaseSettings.ProductionMode = true;
                    // Queued because the wizard opens the AutoSetupAndTest dialog, which is found
                    // next by polling.
                    Host.Form.BeginInvoke((MethodInvoker)devices[1].StartInitialSetupWizard);
                    Form dialog = DorbeRioHost.Until(() => (Form)Host.Form.Invoke((Func<Form>)(() => Application.OpenForms.OfType<AutoSetupAndTest>().FirstOrDefault())));
                    Assert.NotNull(dialog);
                    dialog.Invoke((MethodInvoker)(() =>
                    {
                        // Under Mono a hidden control gets its window on the thread that first shows it;
                        // made here, every one of them belongs to the dialog's thread as on Windows.
                        foreach (Control control in Controls(dialog)) control.Handle.ToString();
                        dialog.Controls.Find("SNTextBox", true)[0].Text = (serial + 2).ToString();
                        dialog.Controls.Find("minimumBatteryVolTextBox", true)[0].Text = "2.9";
                        ((Button)dialog.Controls.Find("setupButton", true)[0]).PerformClick();
                    }));
                    // Each poll presses both head buttons and answers prompts with this case's
                    // button, until a report with the tester's extension appears in folder; the
                    // limit is 240 seconds.
                    string report = DorbeRioHost.Until(() => { Operate(answer, reference, unit); return Directory.GetFiles(folder, "*" + Tester.TEST_FILE_EXTENSION).FirstOrDefault(); }, 240);
                    Assert.NotNull(report);
                    Assert.Equal((serial + 2).ToString(), unit.SerialNumber);
                    // With NOButton only the Reset step is checked, as timed out. Otherwise every
                    // step must be OK, and the failure message lists each detail.
                    Tester saved = Tester.Load(report);
                    if (answer == "NOButton")
                        Assert.Equal(DorbeRio.Definitions.General.ResultEnum.TIMED_OUT, saved.GetTesters().Single(t => t.Text == "Reset").Passed);
                    else
                        Assert.True(saved.AllPassed == DorbeRio.Definitions.General.ResultEnum.OK, string.Join(Environment.NewLine, saved.Details.Select(d => d.Key + ": " + d.Value)));
                    dialog.Invoke((MethodInvoker)dialog.Close);
                    devices[0].ToggleReferenceDevice();
                }
            }
            finally
            {
                // The closed tester stays subscribed to the reference unit's events: the unit stops being the
                // reference before its removal would raise them.
                if (PicoLiteDevice.ReferenceDevice != null) PicoLiteDevice.ReferenceDevice.ToggleReferenceDevice();
                // ProductionMode goes back to false whether or not the test passed.
                DataNetBase.Settings.SettingsFile.BaseSettings.ProductionMode = false;
                File.Delete(firmware);
                Directory.Delete(folder, true);
            }
        }
    }
}
