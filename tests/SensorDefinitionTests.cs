/*
 * UI-level xUnit tests that drive the running main program through its own forms and check what
 * reaches the loggers and the settings. ConnectedReceiverFixture builds on the main window fixture
 * and supplies the shared helpers: Menu fires a device menu command through the main window's
 * private handler, Opened and Find locate forms and controls, and EnterCalibrationPassword gets
 * past the password prompt. Every control read or write is marshalled with Invoke or BeginInvoke
 * onto the form's thread. The second namespace block runs the DorbeRio tests against a host
 * injected through the "DorbeRio" collection, with logger objects built in each test.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DataNetAPI;
using DataNetBase.Communication;
using DataNetBase.Devices;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The main program with the receiver stand-in (started by MainWindowFixture) on the port of its TCP-to-COM list, the receiver's serial assigned
    /// to that list and connected (the tries begin behind the licence check: the DataNet module stands registered).
    /// </summary>
    public class ConnectedReceiverFixture : DataNetMainWindowFixture
    {
        public ConnectedReceiverFixture()
        {
            // The null test short-circuits, so the icon box is read only when the device exists; a
            // fixture that already has the receiver with its icon box does not assign it again.
            if (Device(20001234) == null || Device(20001234).DeviceIconBox == null) AssignReceiver();
        }

        /// <summary>
        /// Returns the first settings entry with that serial, or null when none matches.
        /// </summary>
        public DataNetDevice Logger(uint SerialNumber) { return SettingsFile.DataNetAPISettings.DataNetDeviceInfoList.FirstOrDefault(d => d.SerialNumber == SerialNumber); }

        /// <summary>A map or sensor view menu command, as the main window receives it.</summary>
        internal static void Menu(GenericDevice Device, MenuCommandEnum Command)
        {
            Form Main = DataNetR3.DataNetFormParent.hInst;
            // The handler is a non-public instance method, so it is found by reflection rather
            // than called directly.
            MethodInfo Handler = Main.GetType().GetMethod("DeviceMenuEvent", BindingFlags.Instance | BindingFlags.NonPublic);
            // BeginInvoke queues the call and returns at once, so a command that opens a modal
            // form (such as the password prompt) does not block the test thread; callers then look
            // for the form with Opened. The sender is passed as null.
            Main.BeginInvoke((MethodInvoker)(() => Handler.Invoke(Main, new object[] { null, new DeviceMenuEventArgs(Device, Command) })));
        }

        public static T Opened<T>(string Name = null) where T : Form
        {
            // The query runs on the main form's thread and gives the first open form of type T
            // whose class name equals Name, or any form of that type when Name is null, else null;
            // the result is handed to DorbeRioHost.Until.
            return DorbeRioHost.Until(() => (T)DataNetR3.DataNetFormParent.hInst.Invoke((Func<T>)(() => Application.OpenForms.OfType<T>().FirstOrDefault(f => Name == null || f.GetType().Name == Name))));
        }

        /// <summary>
        /// Searches nested controls too and takes the first match; with no match the empty array
        /// makes the index throw.
        /// </summary>
        public static T Find<T>(Form Form, string Name) where T : Control { return (T)Form.Controls.Find(Name, true)[0]; }

        /// <summary>Calibration asks for the calibration password first.</summary>
        public static void EnterCalibrationPassword()
        {
            Form Password = Opened<Form>("PasswordForm");
            Password.Invoke((MethodInvoker)(() =>
            {
                // Looks only at text boxes one level down, children of the form's direct children,
                // and fills the first with the password from the settings.
                Password.Controls.Cast<Control>().SelectMany(c => c.Controls.Cast<Control>()).OfType<TextBox>().First().Text = DataNetR3.SettingsFile.DataNetSettings.CalibrationPassword;
                // Clicks the form's AcceptButton, which must be set for this to work.
                Password.AcceptButton.PerformClick();
            }));
        }
    }

    /// <summary>
    /// One ConnectedReceiverFixture instance is shared by all tests of this class, so logger and
    /// settings changes made by one test are seen by the next.
    /// </summary>
    public class SensorDefinitionTests : IClassFixture<ConnectedReceiverFixture>
    {
        readonly ConnectedReceiverFixture Net;
        public SensorDefinitionTests(ConnectedReceiverFixture Net) { this.Net = Net; }

        /// <summary>Clicks a button of the form, gives the question it asks (not a box open before) the answer and waits for the click to finish.</summary>
        void Answer(Form Form, string Button, DialogResult Reply)
        {
            // Snapshot of the forms open before the click, so an older message box is never taken
            // for the new question.
            List<Form> Before = (List<Form>)Form.Invoke((Func<List<Form>>)(() => Application.OpenForms.Cast<Form>().ToList()));
            // BeginInvoke, not Invoke: the click shows a modal box and does not return until it is
            // answered, and a blocking Invoke would leave the test thread unable to answer it.
            IAsyncResult Click = Form.BeginInvoke((MethodInvoker)ConnectedReceiverFixture.Find<Button>(Form, Button).PerformClick);
            Form Box = DorbeRioHost.Until(() => (Form)Form.Invoke((Func<Form>)(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm" && f.Visible && !Before.Contains(f)))));
            Assert.NotNull(Box);
            // Setting DialogResult on the modal box closes it and returns Reply to the code that
            // showed it, which lets the click finish.
            Form.Invoke((MethodInvoker)(() => Box.DialogResult = Reply));
            // Allows the click handler up to 20000 ms to return after the answer.
            Assert.True(Click.AsyncWaitHandle.WaitOne(20000));
        }

        /// <summary>
        /// Each item is cast to SensorInformation, so an item of any other type throws instead of
        /// being skipped.
        /// </summary>
        string[] Offered(Form Setup, string Combo) { return Net.W.OnUI(() => ConnectedReceiverFixture.Find<ComboBox>(Setup, Combo).Items.Cast<object>().Select(i => ((DataNetBase.Sensors.SensorInformation)i).Name).ToArray()); }

        [Fact]
        public void SetupOfADnl920OffersEachExternalInputItsSensorTypes()
        {
            ConnectedReceiverFixture.Menu(Net.Logger(30000101), MenuCommandEnum.CONFIGURE);
            Form Setup = ConnectedReceiverFixture.Opened<Form>("SetupForm");
            Assert.NotNull(Setup);
            try
            {
                // The same two checks run on all four external input combo boxes.
                foreach (string Combo in new[] { "External1ComboBox", "External2ComboBox", "External3ComboBox", "External4ComboBox" })
                {
                    Assert.Contains("Voltage 0-1V", Offered(Setup, Combo));
                    // The stand-in's inputs are 4-20 mA inputs (type 2 on the wire).
                    Assert.Equal("Current 4-20mA", Net.W.OnUI(() => ConnectedReceiverFixture.Find<ComboBox>(Setup, Combo).Text));
                }
            }
            finally { Setup.Invoke((MethodInvoker)Setup.Close); }
        }

        [Fact]
        public void DownloadedValuesOfADnl920AreInDegreesAndPercent()
        {
            // Logger C, the other DNL920: closing the calibration form (the test before) sets A up stopped, and a setup clears a logger's memory.
            DataNetDevice C = Net.Logger(30000103);
            ConnectedReceiverFixture.Menu(C, MenuCommandEnum.DOWNLOAD);
            // Both sensors' samples are in (the loop below reads the first 30 of each).
            Assert.True(DataNetReceiverFixture.WaitFor(() => C.SensorInfoList.Take(2).All(s => s.SampleTimeArray.Count >= 30), 120));
            // The stand-in's room: 65.00 + 1.50 sin counts of 0.01 degree from -40, 45.00 + 1.50 sin counts of 0.01 %.
            for (int i = 0; i < 30; i++)
            {
                DateTime t = C.SensorInfoList[0].SampleTimeArray[i];
                // The period is 24 hours: at 06:00 TotalHours is 6, sin(π/2) is 1 and wave is 150;
                // at 18:00 wave is -150.
                double wave = 150 * Math.Sin(t.TimeOfDay.TotalHours * Math.PI / 12);
                // The cast to ushort drops the fractional count before scaling. At 06:00: 6500 +
                // 150 = 6650 counts, -40 + 66.50 = 26.50 degrees, compared to 2 decimal places.
                Assert.Equal(-40 + (ushort)(6500 + wave) * 0.01, C.SensorInfoList[0].SampleValueArray[i], 2);
                // At 06:00: 4500 + 150 = 4650 counts, 46.50 %; at 18:00: 4350 counts, 43.50 %.
                Assert.Equal((ushort)(4500 + wave) * 0.01, C.SensorInfoList[1].SampleValueArray[i], 2);
            }
        }

        [Fact]
        public void CalibrationOfADnl920SendsTheTemperatureOffsetToTheLogger()
        {
            DataNetDevice A = Net.Logger(30000101);
            ConnectedReceiverFixture.Menu(A, MenuCommandEnum.DEVICE_CALIBRATE);
            ConnectedReceiverFixture.EnterCalibrationPassword();
            Form Calibration = ConnectedReceiverFixture.Opened<DataNetBase.CalibrationForm>();
            Assert.NotNull(Calibration);
            try
            {
                // The form opens with Temperature selected in its sensor list.
                Assert.Equal("Temperature", Net.W.OnUI(() => ConnectedReceiverFixture.Find<ComboBox>(Calibration, "SensorListComboBox").Text));
                // Setup puts the logger in calibration mode: a sample a second, shown as it arrives.
                Calibration.Invoke((MethodInvoker)ConnectedReceiverFixture.Find<Button>(Calibration, "SetupButton").PerformClick);
                Button Send = ConnectedReceiverFixture.Find<Button>(Calibration, "SendButton");
                // Send is enabled only once the logger is in calibration mode; its state is read
                // on the UI thread.
                Assert.True(DataNetReceiverFixture.WaitFor(() => Net.W.OnUI(() => Send.Enabled), 60));
                // Offset and click go in one Invoke, so the click handler always sees the new
                // text.
                Calibration.Invoke((MethodInvoker)(() =>
                {
                    ConnectedReceiverFixture.Find<TextBox>(Calibration, "OffsetTextBox").Text = "0.5";
                    Send.PerformClick();
                }));
                // Half a degree is 50 counts of the digital sensor; the logger reports its calibration back.
                Assert.True(DataNetReceiverFixture.WaitFor(() => A.CalibrationParametersArray[0].ZeroArray[1] == -50, 60));
            }
            finally { Calibration.Invoke((MethodInvoker)Calibration.Close); }
        }

        [Fact]
        public void TwoSensorsDefinedAndSavedAreOfferedToTheLoggersSetup()
        {
            // Opens the sensor definition form through the main window's private menu click
            // handler, queued with BeginInvoke so the test thread is free to find the form.
            Net.W.Main.BeginInvoke((MethodInvoker)(() => Net.W.Main.GetType().GetMethod("DefineSensorToolStripMenuItem_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Net.W.Main, new object[] { null, EventArgs.Empty })));
            Form Define = ConnectedReceiverFixture.Opened<Form>("DefineSensorsForm");
            Assert.NotNull(Define);
            Define.Invoke((MethodInvoker)(() =>
            {
                Assert.True(ConnectedReceiverFixture.Find<Button>(Define, "NewSensorButton").Enabled);
                // Each row is name, unit, then the two range values typed into the first and
                // second definition boxes; Flow runs from 0 to 120.
                foreach (string[] Sensor in new[] { new[] { "Flow", "l/m", "0", "120" }, new[] { "Level", "cm", "0", "300" } })
                {
                    ConnectedReceiverFixture.Find<Button>(Define, "NewSensorButton").PerformClick();
                    ConnectedReceiverFixture.Find<TextBox>(Define, "SensorNameTextBox").Text = Sensor[0];
                    ConnectedReceiverFixture.Find<TextBox>(Define, "SensorUnitTextBox").Text = Sensor[1];
                    ConnectedReceiverFixture.Find<TextBox>(Define, "NewDefinedSensor1TextBox").Text = Sensor[2];
                    ConnectedReceiverFixture.Find<TextBox>(Define, "NewDefinedSensor2TextBox").Text = Sensor[3];
                    ConnectedReceiverFixture.Find<Button>(Define, "SaveButton").PerformClick();
                }
                // Flow edited to read 150 at the top of its range; the user then asks for a new sensor and does not save the edit.
                ListBox Sensors = ConnectedReceiverFixture.Find<ListBox>(Define, "DefinedSensorListBox");
                // Selects by prefix because a list entry's text may carry more than the sensor
                // name.
                Sensors.SelectedIndex = Sensors.Items.Cast<object>().ToList().FindIndex(i => i.ToString().StartsWith("Flow"));
                ConnectedReceiverFixture.Find<Button>(Define, "EditSensorButton").PerformClick();
                ConnectedReceiverFixture.Find<TextBox>(Define, "NewDefinedSensor2TextBox").Text = "150";
            }));
            // Asking for a new sensor with an unsaved edit raises a question; answering No gives
            // the edit up.
            Answer(Define, "NewSensorButton", DialogResult.No);
            // The new sensor is given up too.
            Answer(Define, "CancelBtn", DialogResult.Yes);
            // Waits until the form has closed before reading the settings.
            Assert.True(DorbeRioHost.Until(() => Net.W.OnUI(() => !Application.OpenForms.Cast<Form>().Contains(Define))));
            // Sorted before comparing, so the order of the saved list does not matter; exactly
            // these two names must be defined.
            Assert.Equal(new[] { "Flow", "Level" }, DataNetBase.Settings.SettingsFile.BaseSettings.DefinedSensorList.Select(s => s.SensorName).OrderBy(n => n));
            // 120 rather than 150 shows that the unsaved edit never reached the settings.
            Assert.Equal(120f, DataNetBase.Settings.SettingsFile.BaseSettings.DefinedSensorList.First(s => s.SensorName == "Flow").DisplayedUserDefinedSecondValue);

            ConnectedReceiverFixture.Menu(Net.Logger(30000101), MenuCommandEnum.CONFIGURE);
            Form Setup = ConnectedReceiverFixture.Opened<Form>("SetupForm");
            try
            {
                // A user-defined sensor must appear in the choices of an external input, checked
                // here on the first and fourth.
                Assert.Contains("Flow", Offered(Setup, "External1ComboBox"));
                Assert.Contains("Level", Offered(Setup, "External4ComboBox"));
            }
            finally { Setup.Invoke((MethodInvoker)Setup.Close); }
        }
    }
}

namespace Tests
{
    /// <summary>
    /// Tests of the "DorbeRio" collection do not run in parallel with each other, and the host is
    /// the collection's shared instance.
    /// </summary>
    [Collection("DorbeRio")]
    public class DorbeRioSensorTests
    {
        readonly DorbeRioHost Host;
        public DorbeRioSensorTests(DorbeRioHost host) { Host = host; }

        [Fact]
        public void PicoLiteCalibrationWritesSlot20WithGainAndOffsetInDegrees()
        {
            using (DorbeRioLoggers.PicoLite pico = new DorbeRioLoggers.PicoLite("31000009"))
            {
                // The variable is set before Host.Scan() so the scan that follows can read the
                // logger's endpoint; the using block disposes the logger at the end.
                Environment.SetEnvironmentVariable("USBHID_STANDIN", pico.Endpoint);
                Host.Scan();
                DorbeRio.Devices.PicoLiteDevice device = Host.Added<DorbeRio.Devices.PicoLiteDevice>(31000009);
                ConnectedReceiverFixture.Menu(device, MenuCommandEnum.DEVICE_CALIBRATE);
                ConnectedReceiverFixture.EnterCalibrationPassword();
                // The logger is stopped for its calibration: the user agrees.
                Form Calibration = DorbeRioHost.Until(() => (Form)DataNetR3.DataNetFormParent.hInst.Invoke((Func<Form>)(() =>
                {
                    // Each poll clicks every Yes button on open message boxes, with the ampersand
                    // of a keyboard mnemonic removed before comparing, and then returns the
                    // calibration form or null.
                    foreach (Button Yes in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").SelectMany(f => f.Controls.OfType<Button>()).Where(b => b.Text.Replace("&", "") == "Yes").ToArray())
                        Yes.PerformClick();
                    return Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "CalibrationForm");
                })));
                Assert.NotNull(Calibration);
                Button Send = ConnectedReceiverFixture.Find<Button>(Calibration, "SendButton");
                // The form's own setup of the logger is done (its status has come back) before the points are entered.
                Assert.True(DorbeRioHost.Until(() => (bool)Calibration.Invoke((Func<bool>)(() => Send.CanSelect)) && device.OpCodes.OpCodeQueue.Count == 0));
                // A further fixed pause after the conditions hold.
                Thread.Sleep(2000);
                // The logger reads 19 and 29 where the references read 20 and 30.
                Calibration.Invoke((MethodInvoker)(() =>
                {
                    // Gain is (30 - 20) / (29 - 19) = 1, sent as 1000; the offset is 1 degree,
                    // which is 2 half degrees.
                    foreach (string[] Box in new[] { new[] { "Point1RefTextBox", "20" }, new[] { "Point1LoggerTextBox", "19" }, new[] { "Point2RefTextBox", "30" }, new[] { "Point2LoggerTextBox", "29" } })
                        ConnectedReceiverFixture.Find<TextBox>(Calibration, Box[0]).Text = Box[1];
                    Send.PerformClick();
                }));
                // The logger reports back gain 1000 (unity) and offset 2 half degrees in slot 20.
                Assert.True(DorbeRioHost.Until(() => device.CalibrationParametersArray[0].ZeroArray[20] == 2));
                Assert.Equal(1000, device.CalibrationParametersArray[0].FactorArray[20]);
                float Reading = 19;
                // Applying slot 20's gain and offset to a raw 19 must give 20, the reference
                // value.
                device.IncorporateCalibrationIntoReading(ref Reading);
                Assert.Equal(20f, Reading);
                Calibration.Invoke((MethodInvoker)Calibration.Close);
            }
        }

        [Fact]
        public void MicroAirDownloadsTheRoomsTemperatureAndHumidity()
        {
            Host.Scan();
            // The logger is pointed at this machine's local IP address and the configured WiFi
            // server port; the scan runs before it is created.
            using (DorbeRioLoggers.MicroAir air = new DorbeRioLoggers.MicroAir("32000002", DorbeRio.Communication.WiFiServer.GetLocalIPAddress() + ":" + DorbeRio.Settings.SettingsFile.DorbeRioSettings.WiFiServerPort))
            {
                // The logger runs from 30 minutes back; sample i is compared with the room at
                // start plus i minutes, so 30 samples cover that half hour.
                DateTime start = DateTime.Now.AddMinutes(-30);
                air.RunSince(start);
                DorbeRio.Devices.SubTypes.MicroAir device = Host.Added<DorbeRio.Devices.SubTypes.MicroAir>(32000002);
                Assert.NotNull(device);
                ConnectedReceiverFixture.Menu(device, MenuCommandEnum.DOWNLOAD);
                Assert.True(DorbeRioHost.Until(() => device.SensorInfoList[1].SampleValueArray.Count >= 30, 60));
                for (int i = 0; i < 30; i++)
                {
                    DateTime t = start.AddMinutes(i);
                    // Temperature must match the room's value to within 0.006 degree.
                    Assert.InRange(device.SensorInfoList[0].SampleValueArray[i] - DorbeRioLoggers.Room.Temperature(t), -0.006, 0.006);
                    // The program corrects the humidity for the temperature: by less than 0.4 % in this room.
                    Assert.InRange(device.SensorInfoList[1].SampleValueArray[i] - DorbeRioLoggers.Room.Humidity(t), -0.4, 0.4);
                }
            }
        }
    }
}
