/*
 * End-to-end tests that drive the running program's main window by reflection. A fixture downloads
 * logger A once into its day files. Each test then opens a history view or a report profile, runs
 * a ribbon command and compares what the program shows, saves, prints or mails with values
 * recomputed here from the same day files. History reuses an open view that already holds the
 * loggers asked for, and DayFiles reloads the period that view last opened. Mkt, Dew and the F0
 * sum rebuild the analyses, and Analyses_of_A switches the unit back to °C in a finally.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using DataNetAPI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The program with the receiver and SMTP stand-ins (NotificationFixture), and logger A (30000101, temperature and
    /// humidity) downloaded through the main window into its day files.
    /// </summary>
    public class DownloadedDataFixture : NotificationFixture
    {
        internal readonly DataNetDevice A;

        public DownloadedDataFixture()
        {
            A = Logger(30000101);
            // DownloadDeviceData is private, so it is called by reflection on the UI thread with
            // the logger as its one argument.
            W.OnUI(() => W.Main.GetType().GetMethod("DownloadDeviceData", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(W.Main, new object[] { A }));
            // The download counts as done once at least 60 sample times are in memory and the
            // logger's command queue, if any, has no current command, within a limit of 120.
            DataNetReceiverFixture.WaitFor(() => A.SensorInfoList[0].SampleTimeArray.Count >= 60 && (A.CommandQueue == null || A.CommandQueue.GetCurrentCommand() == null), 120);
        }

        /// <summary>A ribbon button's handler of the main window.</summary>
        internal Action Ribbon(string Handler)
        {
            // Handlers take the usual sender and EventArgs pair, and the main window itself is
            // passed as the sender.
            return () => W.Main.GetType().GetMethod(Handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(W.Main, new object[] { W.Main, EventArgs.Empty });
        }

        /// <summary>
        /// The walk is depth first: each child comes before its own descendants, so First picks the
        /// outermost match in control order.
        /// </summary>
        internal static IEnumerable<Control> All(Control Parent) { return Parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c))); }

        /// <summary>
        /// First throws when no button has that text, which fails the test at the step that lacked
        /// it.
        /// </summary>
        internal static void Press(Form Dialog, string Text) { All(Dialog).OfType<Button>().First(b => b.Text == Text).PerformClick(); }

        /// <summary>A message box's text; the box is closed with OK.</summary>
        internal string Answer(Form Box)
        {
            // Setting DialogResult on a modal form closes it. The text is read from the box's
            // private msgbox_text field in the same UI call.
            return W.OnUI(() => { Box.DialogResult = DialogResult.OK; return (string)Box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Box); });
        }
    }

    public class HistoryTests : IClassFixture<DownloadedDataFixture>
    {
        readonly DownloadedDataFixture F;
        // The period starts at one of the last sample times: the earliest ones in memory may have come while another class
        // pointed the data folder elsewhere.
        readonly DateTime FirstSample;
        /// <summary>
        /// Sample times are made distinct and sorted newest first, so Take(5).Last() gives the
        /// fifth latest, or the oldest when fewer than five exist; for times t1 &lt; … &lt; t8 it
        /// picks t4.
        /// </summary>
        public HistoryTests(DownloadedDataFixture F) { this.F = F; FirstSample = F.A.SensorInfoList[0].SampleTimeArray.Distinct().OrderByDescending(t => t).Take(5).Last(); }

        [Fact]
        public void Report_of_a_new_profile_holds_the_periods_samples_and_is_mailed_to_its_contacts()
        {
            // The contact is added to the shared settings so the Contacts dialog lists it.
            DataNetBase.Settings.SettingsFile.BaseSettings.ContactsInfoList.Add(new DataNetBase.ContactInformation { Name = "Rita", Email = "rita@lab.example" });
            Form Password = F.Opens(F.Ribbon("OnRibbonReportsManager"));
            // The password form's first text box takes the code before OK is pressed, and Opens
            // returns the manager form that OK leads to.
            var Manager = (DataNetR3.ReportsProfileManagerForm)F.Opens(() => { DownloadedDataFixture.All(Password).OfType<TextBox>().First().Text = "1234"; DownloadedDataFixture.Press(Password, "OK"); });
            Form Contacts = F.Opens(() =>
            {
                DownloadedDataFixture.Press(Manager, "New");
                Manager.ManualReportRadioButton.Checked = true;
                Manager.ManualReportFromDateTimePicker.Value = FirstSample;
                Manager.ManualReportToDateTimePicker.Value = DateTime.Now;
                // Logger A alone, chosen in the list of loggers.
                Manager.AllUnitsCheckBox.Checked = false;
                CheckedListBox Units = DownloadedDataFixture.All(Manager).OfType<CheckedListBox>().First();
                Units.SetItemChecked(Units.Items.Cast<object>().ToList().FindIndex(u => u.ToString().Contains("30000101")), true);
                DownloadedDataFixture.Press(Manager, "Contacts...");
            });
            string Folder = F.W.OnUI(() =>
            {
                CheckedListBox Choices = DownloadedDataFixture.All(Contacts).OfType<CheckedListBox>().First();
                Choices.SetItemChecked(Choices.Items.Cast<object>().ToList().FindIndex(c => c.ToString().StartsWith("Rita")), true);
                DownloadedDataFixture.Press(Contacts, "OK");
                // The folder is computed while the profile being built is still the manager's
                // current one, with backslashes turned to slashes so the path works where '/' is
                // the separator.
                return Path.Combine(DataNetR3.ReportsInfoFile.DataNetReportsInfoFile.ReportsFolderPath, Manager.GetReportProfileInfoToGenerate().FolderName).Replace('\\', '/');
            });
            // BeginInvoke leaves the UI thread free while generation runs, so the test can poll
            // for the PDF from its own thread.
            F.W.Main.BeginInvoke((Action)(() => DownloadedDataFixture.Press(Manager, "Generate")));
            string Report = null, Mail = null;
            Assert.True(DataNetReceiverFixture.WaitFor(() => Directory.Exists(Folder) && (Report = Directory.GetFiles(Folder, "*.pdf").FirstOrDefault()) != null, 60));
            // The data table holds logger A's first sample time of the period and each sensor's value at that time (a sensor
            // set up again stays in the list as well, and is the same sensor in the day files).
            var Sensors = F.A.SensorInfoList.Where(s => s.SampleValueArray.Count > 0).Distinct().ToList();
            // The expected row is the period's first time in the program's date format, followed
            // by each sensor's value at that time, joined by four spaces. A sensor with no sample
            // at that time adds an empty cell.
            string Row = string.Join("    ", new[] { FirstSample.ToString(DataNetBase.Settings.SettingsFile.BaseSettings.DateTimeFormat) }.Concat(Sensors.Select(s => s.SampleTimeArray.IndexOf(FirstSample) < 0 ? "" : s.GetSampleString(s.SampleValueArray[s.SampleTimeArray.IndexOf(FirstSample)], true))));
            // Code page 28591 (ISO-8859-1) maps each byte to one char, so the PDF's bytes survive
            // as text. The pattern takes the text inside the parentheses shown by the PDF '
            // operator, one table line each.
            var Lines = System.Text.RegularExpressions.Regex.Matches(Encoding.GetEncoding(28591).GetString(File.ReadAllBytes(Report)), @" \((.*?)\) '").Cast<System.Text.RegularExpressions.Match>().Select(m => m.Groups[1].Value);
            // The report line is found by its time, which is the text before the first four-space
            // gap, and it must equal the whole expected row.
            Assert.Equal(Row, Lines.FirstOrDefault(l => l.StartsWith(Row.Substring(0, Row.IndexOf("    ")))));
            // Only logger A was checked, so logger B's serial must be absent from every line.
            Assert.DoesNotContain(Lines, l => l.Contains("30000102"));
            // The mail is the .eml file whose recipient header names the contact, and it must
            // mention the report's file name.
            Assert.True(DataNetReceiverFixture.WaitFor(() => (Mail = Directory.GetFiles(F.MailFolder, "*.eml").Select(File.ReadAllText).FirstOrDefault(m => m.Contains("X-Rcpt-To: rita@lab.example"))) != null, 60));
            Assert.Contains(Path.GetFileName(Report), Mail);
        }

        /// <summary>Names the file in a Save As dialog and saves.</summary>
        void SaveAs(Form Save, string FileName)
        {
            F.W.OnUI(() =>
            {
                object Dialog = Owner(Save);
                ((Control)typeof(FileDialog).GetField("fileNameComboBox", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Dialog)).Text = FileName;
                ((Button)typeof(FileDialog).GetField("openSaveButton", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Dialog)).PerformClick();
                return 0;
            });
        }

        /// <summary>
        /// This is the nested, non-public form type Mono uses to show common dialogs; Owner reads
        /// its private owner field to reach the dialog object.
        /// </summary>
        static readonly Type DialogForm = typeof(CommonDialog).GetNestedType("DialogForm", BindingFlags.NonPublic);
        static CommonDialog Owner(Form Dialog) { return (CommonDialog)DialogForm.GetField("owner", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Dialog); }

        /// <summary>The data of logger A (or of the loggers named) since the period's start (or From) in a history view, opened
        /// from the ribbon's Open Data. The period ends at the last sample all of them have, so their day files hold it whole.</summary>
        DataNetR3.DataViewForm History(params uint[] Serials) { return History(FirstSample, Serials); }

        DataNetR3.DataViewForm History(DateTime From, params uint[] Serials)
        {
            // With no serial given, the view is for logger A alone.
            Serials = Serials.Length > 0 ? Serials : new uint[] { 30000101 };
            // A view counts as shown when its device list holds every serial asked for, even if it
            // holds more loggers.
            Func<DataNetR3.DataViewForm> Shown = () => F.W.OnUI(() => Application.OpenForms.OfType<DataNetR3.DataViewForm>().FirstOrDefault(v => Serials.All(sn => v.DataDeviceList.Any(d => d.SerialNumber == sn))));
            // Reusing an open view keeps the period it was opened with, so DayFiles still matches
            // it.
            if (Shown() != null) return Shown();
            Form Open = F.Opens(F.Ribbon("OnRibbonOpenData"));
            // Data in the view: the program first asks whether to save it.
            if (!(Open is DataNetR3.OpenDataFileForm)) Open = F.Opens(() => Open.DialogResult = DialogResult.No);
            Form Sync = F.Opens(() =>
            {
                CheckedListBox Loggers = DownloadedDataFixture.All(Open).OfType<CheckedListBox>().First();
                // Only the loggers asked for are checked and all the rest unchecked, matched by
                // serial within the item text.
                for (int i = 0; i < Loggers.Items.Count; i++) Loggers.SetItemChecked(i, Serials.Any(sn => Loggers.Items[i].ToString().Contains(sn.ToString())));
                DateTimePicker[] Period = DownloadedDataFixture.All(Open).OfType<DateTimePicker>().ToArray();
                Period[0].Value = From;
                // The end is the earliest of the loggers' latest sample times. With last samples
                // at 10:05 and 10:03, the period ends at 10:03, which every logger reached.
                Period[1].Value = Serials.Min(sn => DataNetBase.Settings.SettingsFile.BaseSettings.DeviceInfoList.Get<DataNetBase.Devices.GenericLogger>().First(d => d.SerialNumber == sn).SensorInfoList.Max(s => s.LastSampleTime));
                DownloadedDataFixture.Press(Open, "OK");
            });
            // OK on the sync dialog loads the data into a view, which Shown then finds.
            F.W.OnUI(() => { DownloadedDataFixture.Press(Sync, "OK"); return 0; });
            Assert.True(DataNetReceiverFixture.WaitFor(() => Shown() != null, 20));
            return Shown();
        }

        /// <summary>A logger's samples in the history view's period, as its day files hold them.</summary>
        DataNetBase.Devices.GenericLogger DayFiles(DataNetBase.Devices.GenericLogger Logger)
        {
            // The range is the one the program saved when the view was last opened, so the reload
            // holds the same samples the view analyses.
            return F.W.OnUI(() => Logger.LoadDataFromTo(DataNetR3.SettingsFile.DataNetSettings.LastOpenFileFromDateTime, DataNetR3.SettingsFile.DataNetSettings.LastOpenFileToDateTime));
        }

        /// <summary>The MKT (°C) of °C samples, with the options' activation energy, 60 kJ/mol.</summary>
        static double Mkt(double[] t)
        {
            // 60000 J/mol divided by the gas constant, 8.314472 J/(mol·K), gives about 7216 K.
            double E = 60000 / 8.314472;  // ΔH/R
            // The mean of exp(−E/T) is taken over the samples in kelvin and solved back for T.
            // Samples all at 25 °C give exp(−E/298.15) as the mean; −ln of it is E/298.15, and the
            // result is 298.15 − 273.15 = 25.
            return E / -Math.Log(t.Average(c => Math.Exp(-E / (c + 273.15)))) - 273.15;
        }

        /// <summary>The dew points (°C, Magnus formula) of °C and %RH samples.</summary>
        static double[] Dew(double[] t, double[] h) { return t.Zip(h, (c, rh) => { double g = Math.Log(rh / 100) + 17.62 * c / (243.12 + c); return 243.12 * g / (17.62 - g); }).ToArray(); }

        /// <summary>MKT, dew point range and F0 (Tref 25 °C, z 10 set in the function parameters form) of logger A in the view's
        /// unit, as its day files' samples give them.</summary>
        void Analyses_of_A(bool Celsius)
        {
            // This opens, or reuses, the view of logger A for the period from FirstSample.
            History();
            // In °F the form takes them in °F.
            if (!Celsius) F.W.OnUI(() => { F.Ribbon("OnRibbonUnitsF")(); return 0; });
            Form Parameters = F.Opens(F.Ribbon("OnRibbonFunctionParams"));
            F.W.OnUI(() =>
            {
                // 25 °C is 25 × 1.8 + 32 = 77 °F.
                NotificationFixture.Find<TextBox>(Parameters, "ReferenceTemperatureTextBox").Text = Celsius ? "25" : "77";
                // z is a temperature difference: 10 °C is 18 °F.
                NotificationFixture.Find<TextBox>(Parameters, "TemperatureOfBacteriumDeathTextBox").Text = Celsius ? "10" : "18";
                NotificationFixture.Find<Button>(Parameters, "FormOKButton").PerformClick();
                return 0;
            });
            // The expected values come from the day files for the view's period, not from the
            // samples in memory.
            var A = DayFiles(F.A);
            // MKT and F0 use the first temperature sensor with samples, and its times space out
            // the F0 sum.
            var T = A.SensorInfoList.First(s => s.IsTemperatureSensor() && s.SampleValueArray.Count > 0);
            double[] t = T.SampleValueArray.Select(v => (double)v).ToArray();
            double[] h = A.SensorInfoList.First(s => s.SensorType == DataNetBase.Sensors.SensorTypeEnum.HUMIDITY && s.SampleValueArray.Count > 0).SampleValueArray.Select(v => (double)v).ToArray();
            double[] DewPoints = Dew(t, h);
            // For each gap between samples, F0 adds the gap's minutes times 10^((t − 25) / 10),
            // using the later sample's temperature. A 2 minute gap ending at 35 °C adds 2 × 10 =
            // 20, and one ending at 25 °C adds 2. The sum is worked in °C in both units.
            double F0 = Enumerable.Range(1, t.Length - 1).Sum(i => (T.SampleTimeArray[i] - T.SampleTimeArray[i - 1]).TotalMinutes * Math.Pow(10, (t[i] - 25) / 10));
            // Computed values stay in °C and are converted only for display, so 25 °C shows as
            // 77.00 °F with format 0.00.
            Func<double, string, string> Unit = (c, Format) => (Celsius ? c : c * 1.8 + 32).ToString(Format);
            string Degree = Celsius ? " °C" : " °F";
            try
            {
                // Each ribbon command opens a message box. Answer closes it and returns its text,
                // which must contain the label, the value and the unit.
                Assert.Contains(A.GetCommentSerialNumberString() + " " + T.SensorName + ": MKT = " + Unit(Mkt(t), "0.00") + Degree, F.Answer(F.Opens(F.Ribbon("OnRibbonMKT"))));
                Assert.Contains(A.GetCommentSerialNumberString() + ": " + Unit(DewPoints.Min(), "0.0") + " - " + Unit(DewPoints.Max(), "0.0") + Degree, F.Answer(F.Opens(F.Ribbon("OnRibbonDewPoint"))));
                // F0 is expected without a unit, as the same number in either view unit.
                Assert.Contains(A.GetCommentSerialNumberString() + " " + T.SensorName + ": F0 = " + F0.ToString("0.00"), F.Answer(F.Opens(F.Ribbon("OnRibbonCalculateFO"))));
            }
            finally { F.W.OnUI(() => { F.Ribbon("OnRibbonUnitsC")(); return 0; }); }
        }

        [Fact]
        public void Dew_point_F0_and_MKT_in_Fahrenheit_are_computed_in_Celsius_and_shown_in_Fahrenheit() { Analyses_of_A(false); }

        [Fact]
        public void Dew_point_F0_and_CSV_export_are_computed_from_the_downloaded_samples()
        {
            // Logger B set up in its setup form (the map's Setup item) to sample every 2 minutes; its first two samples and
            // logger A's up to then downloaded.
            DataNetDevice B = F.Logger(30000102);
            // Opens<SetupForm> waits for the setup form itself, opened from the logger's Setup
            // menu item on the map.
            Form Setup = F.Opens<DataNetAPI.SetupForm>(() => F.MenuClick(B, "SetupLoggerToolStripMenuItem"));
            Form Confirm = F.Opens(() =>
            {
                // The picker's time of day, 0:02:00, is expected to become an interval of 120 s.
                NotificationFixture.Find<DateTimePicker>(Setup, "TimeBetweenSamplesDateTimePicker").Value = new DateTime(2007, 1, 1, 0, 2, 0);
                NotificationFixture.Find<Button>(Setup, "SendSetupAndRunButton").PerformClick();
            });
            // Yes on the confirmation sends the setup and starts the run.
            F.W.OnUI(() => Confirm.DialogResult = DialogResult.Yes);
            // The interval is in seconds, so 2 minutes is 120.
            Assert.True(DataNetReceiverFixture.WaitFor(() => B.TimeBetweenSamples == 120, 60));
            DateTime Start = DateTime.Now;
            // 185 s is more than one 120 s interval past the run's start, so B has more than its
            // first sample.
            System.Threading.Thread.Sleep(185000);
            foreach (DataNetDevice Logger in new[] { F.A, B })
                F.W.OnUI(() => F.W.Main.GetType().GetMethod("DownloadDeviceData", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(F.W.Main, new object[] { Logger }));
            // Both downloads count as done once each logger has a sample more than 60 s after
            // Start and an idle command queue.
            Assert.True(DataNetReceiverFixture.WaitFor(() => new[] { F.A, B }.All(d => d.SensorInfoList.Any(s => s.LastSampleTime > Start.AddSeconds(60)) && (d.CommandQueue == null || d.CommandQueue.GetCurrentCommand() == null)), 120));

            // This opens a view with both loggers. Analyses_of_A below reuses it, since it holds
            // logger A too.
            History(30000101, 30000102);
            Analyses_of_A(true);
            string Csv = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".csv");
            Form Save = F.Opens(F.Ribbon("OnRibbonExportCSV"));
            SaveAs(Save, Csv);
            Assert.True(DataNetReceiverFixture.WaitFor(() => File.Exists(Csv), 20));
            string[] Lines = File.ReadAllLines(Csv);
            File.Delete(Csv);
            // A row for each time either logger sampled, each sensor's value on its own time's row.
            var Columns = new[] { F.A, B }.Select(DayFiles).SelectMany(d => d.SensorInfoList.Where(s => s.SampleValueArray.Count > 0).Select(s => new { d, s })).ToList();
            Func<IEnumerable<string>, string> Line = Cells => string.Join(",", Cells.Select(c => "\"" + c + "\""));
            // The row times are the union of all the columns' times in order, written in the short
            // g format. A column with no sample at a time gets an empty cell, and each value uses
            // its sensor's format string.
            var Rows = Columns.SelectMany(c => c.s.SampleTimeArray).Distinct().OrderBy(t => t).Select(t => Line(new[] { t.ToString("g") }.Concat(Columns.Select(c =>
                c.s.SampleTimeArray.IndexOf(t) < 0 ? "" : ((double)c.s.SampleValueArray[c.s.SampleTimeArray.IndexOf(t)]).ToString(c.s.FormatString)))));
            // The file must hold a header of Time and each logger comment plus sensor name, then
            // exactly these rows, with every cell quoted.
            Assert.Equal(new[] { Line(new[] { "Time" }.Concat(Columns.Select(c => c.d.Comment + " " + c.s.SensorName))) }.Concat(Rows), Lines);
        }

        [Fact]
        public void The_history_graph_prints_to_the_file_the_print_dialog_names()
        {
            // The print server the program was started to ask (MainWindowFixture): CUPS's scheduler with one queue.
            string Socket = Environment.GetEnvironmentVariable("CUPS_SERVER"), Cups = Path.GetDirectoryName(Socket), Ps = Path.Combine(Cups, "graph.ps");
            Directory.CreateDirectory(Cups);
            // The scheduler listens on the socket only and does not browse for other printers.
            File.WriteAllText(Path.Combine(Cups, "cupsd.conf"), "Listen " + Socket + "\nBrowsing No\n");
            // FileDevice Yes lets a queue write to a file URI, and every root points to the test
            // folder so the scheduler needs no system folders.
            File.WriteAllText(Path.Combine(Cups, "cups-files.conf"), string.Format("FileDevice Yes\nServerRoot {0}\nRequestRoot {0}\nCacheDir {0}\nStateDir {0}\nTempDir {0}\nErrorLog {0}/log\n", Cups));
            // There is one default queue, whose device discards what it gets; the graph is
            // captured by printing to a file instead.
            File.WriteAllText(Path.Combine(Cups, "printers.conf"), "<DefaultPrinter Office>\nDeviceURI file:///dev/null\nState Idle\nAccepting Yes\n</DefaultPrinter>\n");
            // -f keeps cupsd in the foreground so Kill stops it, and -c and -s give the two config
            // files.
            using (System.Diagnostics.Process Scheduler = System.Diagnostics.Process.Start("/usr/sbin/cupsd", "-f -c " + Cups + "/cupsd.conf -s " + Cups + "/cups-files.conf"))
                try
                {
                    // The socket appears once the scheduler listens.
                    Assert.True(DataNetReceiverFixture.WaitFor(() => File.Exists(Socket), 20));
                    DataNetR3.DataViewForm Graph = History();
                    // The print button is a private toolbar button of the view, clicked by
                    // reflection, and Opens returns the print dialog.
                    Form Print = F.Opens(() => ((ToolStripButton)typeof(DataNetR3.DataViewForm).GetField("GraphToolStripPrintButton", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Graph)).PerformClick());
                    // Print to file, named in the Save As dialog that printing opens.
                    F.W.Main.BeginInvoke((Action)(() =>
                    {
                        ((CheckBox)typeof(PrintDialog).GetField("chkbox_print", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Owner(Print))).Checked = true;
                        // OK with the to-file box checked leads to a Save As dialog instead of
                        // sending the job to the queue.
                        DownloadedDataFixture.Press(Print, "OK");
                    }));
                    // The Save As form is the visible common dialog form other than the print
                    // dialog, found by its dialog form type.
                    Form Save = null;
                    Assert.True(DataNetReceiverFixture.WaitFor(() => (Save = F.W.OnUI(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != Print && f.Visible && DialogForm.IsInstanceOfType(f)))) != null, 20));
                    SaveAs(Save, Ps);
                    string Page = null;
                    // %%EOF ends a finished PostScript file, so the wait stops only on a complete
                    // file.
                    Assert.True(DataNetReceiverFixture.WaitFor(() => File.Exists(Ps) && (Page = File.ReadAllText(Ps)).Contains("%%EOF"), 30));
                    // One page, and the graph's picture on it.
                    Assert.Contains("%%Pages: 1", Page);
                    // The search starts at the first page's marker, so the picture must be on that
                    // page.
                    Assert.Contains("cairo_image", Page.Substring(Page.IndexOf("%%Page: 1")));
                }
                finally
                {
                    // The scheduler is killed even on failure so it does not outlive the test, and
                    // it is waited for before its folder is deleted.
                    Scheduler.Kill();
                    Scheduler.WaitForExit();
                    Directory.Delete(Cups, true);
                }
        }

        /// <summary>A phone sample file: records of an id, a length and the value; one record a sample.</summary>
        static void Ds3(string FileName, string SerialNumber, DateTime Start, int Samples)
        {
            // BinaryWriter writes each int as four bytes, low byte first, so a record is an id, a
            // length, then the value bytes.
            using (BinaryWriter File = new BinaryWriter(System.IO.File.Create(FileName)))
            {
                Action<int, byte[]> Record = (Id, Value) => { File.Write(Id); File.Write(Value.Length); File.Write(Value); };
                Record(100, Encoding.ASCII.GetBytes(SerialNumber));
                // The device type is written as a four-byte int.
                Record(101, BitConverter.GetBytes((int)DorbeRio.Devices.DeviceTypes.Enums.ML2_T_H));
                Record(104, new byte[] { 1, 1, 0, 0 });
                Record(119, Encoding.ASCII.GetBytes("Phone " + SerialNumber));
                // Samples are one minute apart from Start, and sample i has 20 + i, 50 and 0 as
                // its three doubles.
                for (int i = 0; i < Samples; i++)
                {
                    DateTime t = Start.AddMinutes(i);
                    // The time takes six bytes: hour, minute, second, day, month and the year
                    // minus 2000.
                    Record(200, new[] { (byte)t.Hour, (byte)t.Minute, (byte)t.Second, (byte)t.Day, (byte)t.Month, (byte)(t.Year - 2000) }
                        .Concat(BitConverter.GetBytes(20.0 + i)).Concat(BitConverter.GetBytes(50.0)).Concat(BitConverter.GetBytes(0.0)).ToArray());
                }
            }
        }

        [Fact]
        public void Two_sample_files_on_the_phone_come_into_the_program()
        {
            // The phone's files sit under Phone/Downloads/melvetia_samples in a fresh temp folder,
            // which MEDIADEVICES_PHONE names below.
            string Phone = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()), Samples = Path.Combine(Phone, "Phone", "Downloads", "melvetia_samples");
            Directory.CreateDirectory(Samples);
            // Starting three hours back puts all 7 one-minute samples in the past and within the
            // first hour.
            DateTime Start = DateTime.Today.AddHours(-3);
            Ds3(Path.Combine(Samples, "a.ds3"), "41000001", Start, 5);
            Ds3(Path.Combine(Samples, "b.ds3"), "41000002", Start, 7);
            Environment.SetEnvironmentVariable("MEDIADEVICES_PHONE", Phone);
            // The machine's public folder is the program's all-users folder.
            Environment.SetEnvironmentVariable("public", AuxiliaryLibrary.Utilities.AllUsersPath);
            Environment.SetEnvironmentVariable("allusersprofile", AuxiliaryLibrary.Utilities.AllUsersPath);
            try
            {
                Form Connect = F.Opens(F.Ribbon("OnRibbonImportMobile"));
                // OK on the connect dialog imports both files, and the message box must report
                // success.
                Assert.Equal("Data imported successfully.", F.Answer(F.Opens(() => Connect.DialogResult = DialogResult.OK)));
                foreach (var File in new[] { new { Serial = 41000001u, Samples = 5 }, new { Serial = 41000002u, Samples = 7 } })
                {
                    var Logger = DataNetBase.Settings.SettingsFile.BaseSettings.DeviceInfoList.Get<DataNetBase.Devices.GenericLogger>().Single(d => d.SerialNumber == File.Serial);
                    // Each file's samples, loaded back for Start to one hour later, must all be
                    // present: 5 and 7.
                    Assert.Equal(File.Samples, Logger.LoadDataFromTo(Start, Start.AddHours(1)).SensorInfoList.First(s => s.IsTemperatureSensor()).SampleValueArray.Count);
                }
                // The imported Temp-RH logger has its sensors: its temperature's MKT and its dew point range (its humidity is a
                // MicroLite II's internal RH) in its history, as its day files' samples give them.
                History(Start, 41000001);
                // The view for logger 41000001 from Start is open now, and its day files give the
                // expected MKT and dew points.
                var Imported = DataNetBase.Settings.SettingsFile.BaseSettings.DeviceInfoList.Get<DataNetBase.Devices.GenericLogger>().Single(d => d.SerialNumber == 41000001);
                var Days = DayFiles(Imported);
                double[] t = Days.SensorInfoList.First(s => s.IsTemperatureSensor()).SampleValueArray.Select(v => (double)v).ToArray();
                // This logger's humidity is its INTERNAL_RH sensor, not a HUMIDITY sensor.
                double[] DewPoints = Dew(t, Days.SensorInfoList.First(s => s.SensorType == DataNetBase.Sensors.SensorTypeEnum.INTERNAL_RH).SampleValueArray.Select(v => (double)v).ToArray());
                Assert.Contains(Imported.GetCommentSerialNumberString() + " " + Imported.SensorInfoList[0].SensorName + ": MKT = " + Mkt(t).ToString("0.00"), F.Answer(F.Opens(F.Ribbon("OnRibbonMKT"))));
                Assert.Contains(Imported.GetCommentSerialNumberString() + ": " + DewPoints.Min().ToString("0.0") + " - " + DewPoints.Max().ToString("0.0"), F.Answer(F.Opens(F.Ribbon("OnRibbonDewPoint"))));
            }
            finally
            {
                // Clearing the variables and deleting the folder keeps later tests from seeing the
                // phone.
                Environment.SetEnvironmentVariable("MEDIADEVICES_PHONE", null);
                Environment.SetEnvironmentVariable("public", null);
                Environment.SetEnvironmentVariable("allusersprofile", null);
                Directory.Delete(Phone, true);
            }
        }
    }
}
