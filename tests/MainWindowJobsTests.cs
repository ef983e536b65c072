/*
 * Tests that run main-window jobs on the host's form through its private handlers and fields,
 * pressing the same buttons a user would. Click posts a handler with BeginInvoke because it may
 * open a modal dialog. Opened then polls for the new form, skipping forms that were open before,
 * while Press, Choose and OnUI act on the UI thread. Found lists units for the USB scan and waits
 * until each shows on the map. The registration, project and auto setup tests restore the licences
 * or settings they change in a finally.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using DataNetBase.Devices;
using DorbeRio.Devices;
using DorbeRioLoggers;
using SoftwareSpace;
using ValidataSpace;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Jobs of the main window done through its handlers and the forms' own buttons: registration, the
    /// activation window, project files, search and auto setup (the loggers are the DorbeRio stand-ins).
    /// </summary>
    [Collection("DorbeRio")]
    public class MainWindowJobsTests
    {
        readonly Form Main;
        public MainWindowJobsTests(DorbeRioHost Host) { Main = Host.Form; }

        /// <summary>
        /// This reads a private instance field of the main window by name, and the cast throws if
        /// the field holds another type.
        /// </summary>
        T Field<T>(string Name) { return (T)Main.GetType().GetField(Name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Main); }

        // A handler of the main window, run on its thread without waiting (it may open a modal dialog).
        void Click(string Handler)
        {
            MethodInfo Method = Main.GetType().GetMethod(Handler, BindingFlags.Instance | BindingFlags.NonPublic);
            Main.BeginInvoke((MethodInvoker)(() => Method.Invoke(Main, new object[] { Main, EventArgs.Empty })));
        }

        /// <summary>
        /// Invoke runs the delegate on the UI thread, waits for it and returns its result.
        /// </summary>
        T OnUI<T>(Func<T> f) { return (T)Main.Invoke(f); }

        List<Form> OpenForms() { return OnUI(() => Application.OpenForms.Cast<Form>().ToList()); }

        // The form of this type that opens now (one left open by an earlier class is not it).
        Form Opened(string TypeName, List<Form> Earlier)
        {
            // Until polls the lookup until it gives a form, and Earlier holds the forms that were
            // open before the job started.
            return DorbeRioHost.Until(() => OpenForms().FirstOrDefault(f => f.GetType().Name == TypeName && f.Visible && !Earlier.Contains(f)));
        }

        /// <summary>
        /// The search covers all descendants and gives null when no control has that name.
        /// </summary>
        static Control Find(Form Owner, string Name) { return Owner.Controls.Find(Name, true).FirstOrDefault(); }

        void Press(Form Owner, string ButtonName) { Owner.Invoke((MethodInvoker)((Button)Find(Owner, ButtonName)).PerformClick); }

        // The user types the file's path in the program's file dialog (Mono's own dialog form) and accepts it.
        void Choose(string DialogField, string Path)
        {
            // The dialog object is a private field of the main window, and its form, name box and
            // button are private fields of FileDialog.
            FileDialog Dialog = Field<FileDialog>(DialogField);
            Func<string, object> Part = Name => typeof(FileDialog).GetField(Name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Dialog);
            // The method waits for the dialog to show before typing, since Click only queued the
            // handler.
            Assert.True(DorbeRioHost.Until(() => OnUI(() => ((Form)Part("form")).Visible)));
            OnUI(() => { ((ComboBox)Part("fileNameComboBox")).Text = Path; ((Button)Part("openSaveButton")).PerformClick(); return 0; });
            // The dialog hiding again means the choice was taken.
            Assert.True(DorbeRioHost.Until(() => OnUI(() => !((Form)Part("form")).Visible)));
        }

        PicoLiteDevice[] Found(params PicoLite[] Picos)
        {
            // The scan reads the endpoints of the listed units from this variable, joined by
            // semicolons.
            Environment.SetEnvironmentVariable("USBHID_STANDIN", string.Join(";", Picos.Select(p => p.Endpoint)));
            Main.Invoke((MethodInvoker)DataNetBase.Settings.SettingsFile.DeviceManager.InvokeScanForDevice);
            // A unit counts as found when the coordinator holds a PicoLite with its serial whose
            // icon box is set. Devices are returned in the order of the arguments.
            return Picos.Select(p => DorbeRioHost.Until(() => DorbeRio.Settings.SettingsFile.DorbeRioSettings.Coordinator.GetEnumerable().OfType<PicoLiteDevice>().FirstOrDefault(d => d.SerialNumber.ToString() == p.SerialNumber && d.DeviceIconBox != null))).ToArray();
        }

        [Fact]
        public void Registration_window_starts_a_trial_and_shows_the_refusals_of_online_and_offline_registration()
        {
            // Binding to port 0 lets the system pick a free port, and the listener is stopped so
            // the licence server can take that port.
            TcpListener Free = new TcpListener(IPAddress.Loopback, 0);
            Free.Start();
            string Url = "http://127.0.0.1:" + ((IPEndPoint)Free.LocalEndpoint).Port + "/";
            Free.Stop();
            HttpListener Server = LicenceServer.Server.Start(Url);
            Environment.SetEnvironmentVariable("VALIDATA_URL", Url);
            // This is the DataNet package in the software list, whose prefix, activation state and
            // registration dialog are checked.
            Software DataNet = DataNetBase.Settings.SettingsFile.SoftwarePackage.Get((byte)SysInfo.OEMInfo.Products.DATANET);
            List<Form> Earlier = OpenForms();
            try
            {
                // The DataNet receiver's refusal path asks for registration from its own thread.
                Task<bool> Registration = Task.Run(() => DataNet.OpenRegistrationDialog());
                // The dialog runs on a pool thread and blocks it there, so the window is found by
                // polling.
                Form Window = Opened("ValidataWindow", Earlier);
                // This reads a cell of the first module row, with the state in column 1.
                Func<int, string> Column = i => OnUI(() => ((ListView)Find(Window, "ModuleList")).Items[0].SubItems[i].Text);
                Assert.Equal("Welcome", Column(1));

                Press(Window, "TrialButton");
                Assert.Equal("RunDemo", Column(1));
                Assert.Equal("30", Column(2));
                LicenseFile Saved = null;
                // The trial is saved in the licence file under a key for the product's prefix.
                LicenseFile.LoadLicenseFile(ref Saved);
                Assert.Contains(Saved.LicenseInfo.Keys, k => k.SNPrefix == DataNet.SNPrefix);

                OnUI(() => Find(Window, "SerialNumberTextBox").Text = DataNet.SNPrefix + "12345");
                Press(Window, "RegisterOnlineButton");
                // The licence server reports this serial as inactive, and the window shows its
                // message.
                Assert.Equal("Serial number " + DataNet.SNPrefix + "12345 is not active", OnUI(() => Find(Window, "MessageLabel").Text));

                // The server refuses this activation key, so the product stays inactive.
                OnUI(() => Find(Window, "ActivationKeyTextBox").Text = "0123456789ab");
                Press(Window, "RegisterOfflineButton");
                Assert.Equal("The activation key was refused", OnUI(() => Find(Window, "MessageLabel").Text));
                Assert.False(DataNet.Activated);

                Window.Invoke((MethodInvoker)Window.Close);
                // Closing the window lets the pool thread's call return true within 10 s.
                Assert.True(Registration.Wait(10000) && Registration.Result);
            }
            finally
            {
                Environment.SetEnvironmentVariable("VALIDATA_URL", null);
                Server.Stop();
                LicenseFile Licences = ValidataSpace.SettingsFile.LicenseFileInfo;
                // Removing the prefix's keys and saving means a later run starts with no trial.
                foreach (KeyInformation Key in Licences.LicenseInfo.Keys.Where(k => k.SNPrefix == DataNet.SNPrefix).ToList()) Licences.LicenseInfo.Remove(Key);
                Licences.SaveLicenseFile();
            }
        }

        [Fact]
        public void Activation_window_opens_and_closes_with_the_program_still_running()
        {
            List<Form> Earlier = OpenForms();
            Click("OnRibbonActivation");
            Form Window = Opened("ValidataWindow", Earlier);
            // The first row of the module list names the module.
            Assert.Contains("melvetia_cfr_module", OnUI(() => ((ListView)Find(Window, "ModuleList")).Items[0].Text));
            Window.Invoke((MethodInvoker)Window.Close);
            Assert.True(DorbeRioHost.Until(() => !OpenForms().Contains(Window)));
            // Closing the activation window leaves the main window open.
            Assert.True(OnUI(() => Main.Visible));
        }

        [Fact]
        public void Project_saved_with_two_loggers_opens_again()
        {
            string Folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(Folder);
            bool PromptLocateFolder = DataNetBase.Settings.SettingsFile.BaseSettings.PromptLocateFolder;
            // The setting is set to true for this test and put back in the finally.
            DataNetBase.Settings.SettingsFile.BaseSettings.PromptLocateFolder = true;
            try
            {
                using (PicoLite A = new PicoLite("31200001"), B = new PicoLite("31200002"))
                {
                    // Both units run from 30 minutes ago, so they have samples to download.
                    DateTime Start = DateTime.Now.AddMinutes(-30);
                    A.RunSince(Start);
                    B.RunSince(Start);
                    PicoLiteDevice[] Devices = Found(A, B);
                    // The test waits up to 90 for both downloads to finish.
                    Assert.True(DorbeRioHost.Until(() => Devices.All(d => d.FinishedDownloading), 90));

                    // Open Data: the two loggers, from the start of their run.
                    List<Form> Earlier = OpenForms();
                    Click("OnRibbonOpenData");
                    Form Choice = Opened("OpenDataFileForm", Earlier);
                    Choice.Invoke((MethodInvoker)(() =>
                    {
                        CheckedListBox Loggers = (CheckedListBox)Choice.GetType().GetField("LoggersListBox", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Choice);
                        // Only the two found units are checked.
                        for (int i = 0; i < Loggers.Items.Count; i++)
                            Loggers.SetItemChecked(i, Devices.Any(d => Loggers.Items[i].ToString().Contains(d.SerialNumber.ToString())));
                        ((DateTimePicker)Choice.GetType().GetField("FromPicker", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Choice)).Value = Start.AddMinutes(-1);
                        // From was set a minute before Start, so the first samples fall inside the
                        // period; accepting opens the sync dialog.
                        Choice.AcceptButton.PerformClick();
                    }));
                    Form Loaded = Opened("SyncLoadedDataDialog", Earlier);
                    Loaded.Invoke((MethodInvoker)Loaded.AcceptButton.PerformClick);

                    DataNetR3.DataViewForm History = Field<DataNetR3.DataViewForm>("OfflineViewChildForm");
                    Func<DeviceList<GenericLogger>> Shown = () => OnUI(() => History.DataDeviceList);
                    // The sorted serials must equal the found devices' serials in order. 31200001
                    // sorts before 31200002, which is the order Found returned them in.
                    Func<DeviceList<GenericLogger>, bool> BothLoggers = List => List.Select(d => d.SerialNumber).OrderBy(s => s).SequenceEqual(Devices.Select(d => d.SerialNumber));
                    Assert.True(DorbeRioHost.Until(() => BothLoggers(Shown())));

                    string ProjectFile = Path.Combine(Folder, "Two loggers.prj");
                    Click("OnRibbonSaveProject");
                    Choose("mySaveFileDialog", ProjectFile);
                    Assert.True(DorbeRioHost.Until(() => File.Exists(ProjectFile)));

                    DeviceList<GenericLogger> BeforeOpening = Shown();
                    Click("OnRibbonOpenProject");
                    Choose("myOpenFileDialog", ProjectFile);
                    // != compares references, so a new device list shows the project was reloaded
                    // rather than the old list kept.
                    Assert.True(DorbeRioHost.Until(() => Shown() != BeforeOpening && BothLoggers(Shown())));
                    // Each reloaded logger must carry samples, not just its entry.
                    Assert.True(OnUI(() => History.DataDeviceList.All(d => d.ContainsSampledData())));
                }
            }
            finally
            {
                DataNetBase.Settings.SettingsFile.BaseSettings.PromptLocateFolder = PromptLocateFolder;
                Directory.Delete(Folder, true);
            }
        }

        [Fact]
        public void Functions_parameters_OK_on_text_that_is_no_number_keeps_the_dialog_open_and_the_setting()
        {
            // The saved setting is compared after the refused OK and restored at the end.
            float Before = DataNetR3.SettingsFile.DataNetSettings.FunctionsParameters.ReferenceTemperature;
            List<Form> Earlier = OpenForms();
            Click("OnRibbonFunctionParams");
            Form Dialog = Opened("FunctionsParametersForm", Earlier);
            Control Box = Find(Dialog, "ReferenceTemperatureTextBox");
            Button OK = (Button)Find(Dialog, "FormOKButton");
            // Typed in the box, then OK: the focus leaves the box for the button (as a click or Enter moves it), then the click.
            Dialog.BeginInvoke((MethodInvoker)(() => { Dialog.ActiveControl = Box; Box.Text = "abc"; Dialog.ActiveControl = OK; OK.PerformClick(); }));
            // Leaving the box and OK each tell that the text is no number.
            for (int i = 0; i < 2; i++)
            {
                // The first message comes from leaving the box and the second from OK; each is
                // closed and waited gone before the next.
                Form Message = Opened("MessageBoxForm", Earlier);
                OnUI(() => Message.DialogResult = DialogResult.OK);
                Assert.True(DorbeRioHost.Until(() => !OpenForms().Contains(Message)));
            }
            // The dialog stays open with the typed text, and the setting is unchanged.
            Assert.True(OnUI(() => Dialog.Visible));
            Assert.Equal("abc", OnUI(() => Box.Text));
            Assert.Equal(Before, DataNetR3.SettingsFile.DataNetSettings.FunctionsParameters.ReferenceTemperature);
            // Corrected, OK saves it and closes the dialog.
            Dialog.Invoke((MethodInvoker)(() => { Box.Text = "72"; OK.PerformClick(); }));
            // A number closes the dialog and is saved as the reference temperature.
            Assert.True(DorbeRioHost.Until(() => !OpenForms().Contains(Dialog)));
            Assert.Equal(72f, DataNetR3.SettingsFile.DataNetSettings.FunctionsParameters.ReferenceTemperature);
            DataNetR3.SettingsFile.DataNetSettings.FunctionsParameters.ReferenceTemperature = Before;
        }

        [Fact]
        public void Search_box_finds_a_logger_by_its_serial_number_and_selects_it_on_the_map()
        {
            using (PicoLite Pico = new PicoLite("31200003"))
            {
                PicoLiteDevice Device = Found(Pico)[0];
                // The ribbon search box holds the serial that the search handler reads.
                OnUI(() => Field<Krypton.Ribbon.KryptonRibbonGroupTextBox>("RibbonSearchBox").Text = Pico.SerialNumber);
                Click("OnRibbonSearch");
                DataNetR3.MapView Map = Field<DataNetR3.MapView>("MapViewChildForm");
                // The search succeeds once the map's selection contains the device.
                Assert.True(DorbeRioHost.Until(() => OnUI(() => Map.SelectedDeviceList.Contains(Device))));
            }
        }

        [Fact]
        public void Auto_setup_file_added_from_the_ribbon_is_applied_to_a_logger_found_afterwards()
        {
            string Folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(Folder);
            try
            {
                using (PicoLite Template = new PicoLite("31200004"))
                {
                    // The template: a unit's setup at a 5 minute interval, saved as a setup file.
                    PicoLiteDevice Source = Found(Template)[0];
                    string SetupFile = Path.Combine(Folder, "Five minutes" + DorbeRio.Settings.SettingsFile.SetupFileExtension);
                    // 300 seconds is the 5 minutes the new unit must end up with.
                    Source.OpCodes.Setup.Interval = 300;
                    // The file is saved the same way as in the setup file test.
                    using (AuxiliaryLibrary.Tools.IO Io = new AuxiliaryLibrary.Tools.IO(SetupFile, false)) Io.EncryptAndSerialize((DorbeRio.OpCodes.EC8xx.OpCodeList)Source.OpCodes);

                    Click("OnRibbonAddSetup");
                    Choose("myOpenFileDialog", SetupFile);
                    // Adding the file turns auto setup on.
                    Assert.True(DorbeRioHost.Until(() => DataNetBase.Settings.SettingsFile.BaseSettings.AutosetupCheck.Active));
                }
                // The snapshot is taken after the template unit is gone, so the question form
                // counts as new.
                List<Form> Earlier = OpenForms();
                using (PicoLite Unit = new PicoLite("31200005"))
                {
                    Found(Unit);
                    // The program asks whether to apply the file to the new unit.
                    Form Asked = DorbeRioHost.Until(() => OpenForms().FirstOrDefault(f => f.Visible && !Earlier.Contains(f) && f.Controls.OfType<CheckBox>().Count() == 2));
                    Asked.Invoke((MethodInvoker)Asked.AcceptButton.PerformClick);
                    // The unit's own interval must become 5 minutes, within 60.
                    Assert.True(DorbeRioHost.Until(() => Unit.SampleInterval == TimeSpan.FromMinutes(5), 60));
                }
            }
            finally
            {
                // Turning auto setup off keeps setups from being applied to units found in later
                // tests.
                Click("OnRibbonAutoSetupOff");
                Assert.True(DorbeRioHost.Until(() => !DataNetBase.Settings.SettingsFile.BaseSettings.AutosetupCheck.Active));
                Directory.Delete(Folder, true);
            }
        }
    }
}
