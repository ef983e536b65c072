/*
 * Keeps report profiles in a binary file and turns a chosen profile into report files.
 * ReportsInfoFile holds one shared list of ReportProfileInformation objects in a static field:
 * ReportEngine.Initialize loads it, the forms read and edit it, and SaveDataNetReportsInfoFile
 * writes it back. ReportEngine reads each chosen logger's day files for the period and builds the
 * same rows twice, space-joined for a hand-built PDF and comma-joined for a CSV, both written into
 * the profile's folder. ReportBrowserForm lists the PDFs made so far and raises an event to e-mail
 * one. ReportsProfileManagerForm copies each profile between its fields and the editor's controls.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Windows.Forms;
using DataNetBase;
using DataNetBase.Devices;
using DataNetBase.Report;
using DataNetBase.Sensors;
using DataNetAPI;

namespace DataNetR3
{
    internal enum ReportGroupBoxEnum { Info, Type }

    /// <summary>
    /// A report profile: what goes into the report, for which loggers, how often, and who gets it.
    /// </summary>
    [Serializable]
    internal class ReportProfileInformation : BaseReportProfileInformation, ISerializable
    {
        /// <summary>
        /// Every new profile gets this value, and a file saved without a Version entry loads with
        /// it too, because the loading constructor keeps initializer values for missing entries.
        /// </summary>
        public static readonly int LatestVersion = 1;
        public int ProfileID;
        public string Name = "";
        public string FolderName = "";
        public int? Version = LatestVersion;
        /// <summary>
        /// In a declaration list an initializer belongs only to its own name, so only
        /// EnableReportEnabled starts true here and the other three start false.
        /// </summary>
        public bool EnableProfile, ReadOnly, RemovedProfile, EnableReportEnabled = true;
        /// <summary>
        /// Of these flags only GenerateStatisticsReport and GenerateDataTable start true.
        /// </summary>
        public bool GenerateAlarmReport, GenerateEventsReport, GenerateSetupReport, GenerateStatisticsReport = true, GenerateSensorsGraph, GenerateSensorHistogram, GenerateDataTable = true;
        public bool PDF = true, Excel;
        /// <summary>
        /// StoredFields skips every Image field, so this is never saved and is null after a load.
        /// </summary>
        public Image PDFHeaderImage;
        public List<ReportGroupBoxEnum> ReportGroupBoxes = new List<ReportGroupBoxEnum>();
        /// <summary>
        /// The first run is due at the coming midnight; UpdateNextTimeToGenerateReport later moves
        /// it on by whole periods.
        /// </summary>
        public DateTime NextTimeToGenerateReport = DateTime.Today.AddDays(1);

        public ReportProfileInformation(int ProfileID)
        {
            this.ProfileID = ProfileID;
            // The profile and its reports subfolder share one name, so profile 3 writes into
            // "Report 3" under the reports folder until renamed.
            Name = FolderName = "Report " + ProfileID;
        }

        // Every field of this class and its base is stored by name.
        private static IEnumerable<FieldInfo> StoredFields()
        {
            // Walks from this class up to object, and DeclaredOnly makes each level yield only its
            // own fields, so every field comes once, including private fields of the base class.
            for (Type t = typeof(ReportProfileInformation); t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.FieldType != typeof(Image)) yield return f;
        }

        /// <summary>
        /// BinaryFormatter calls this when loading. Keys are the declaring type's name plus the
        /// field name, so equal field names in this class and its base don't clash. An entry absent
        /// from the stream throws SerializationException, which is caught, so that field keeps its
        /// initializer value and files saved before a field existed still load.
        /// </summary>
        protected ReportProfileInformation(SerializationInfo info, StreamingContext context)
        {
            foreach (FieldInfo f in StoredFields())
                try { f.SetValue(this, info.GetValue(f.DeclaringType.Name + "." + f.Name, f.FieldType)); } catch (SerializationException) { }
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Writes each field under exactly the key and declared type that the loading
            // constructor reads back.
            foreach (FieldInfo f in StoredFields())
                info.AddValue(f.DeclaringType.Name + "." + f.Name, f.GetValue(this), f.FieldType);
        }

        /// <summary>Copies the settings of a base profile onto Profile, keeping its own name and files.</summary>
        public static void Cast(BaseReportProfileInformation BaseProfile, ref ReportProfileInformation Profile)
        {
            // Copies every instance field that GetFields returns for BaseReportProfileInformation;
            // fields declared only in ReportProfileInformation keep their values.
            foreach (FieldInfo f in typeof(BaseReportProfileInformation).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                f.SetValue(Profile, f.GetValue(BaseProfile));
        }

        private TimeSpan Period
        {
            // Daily is 1 day and Weekly 7. Any other type uses the length of the month before the
            // next run, so a run due at the start of a month covers exactly the whole previous
            // month.
            get { return ReportType == ReportTypeEnum.Daily ? TimeSpan.FromDays(1) : ReportType == ReportTypeEnum.Weekly ? TimeSpan.FromDays(7) : NextTimeToGenerateReport - NextTimeToGenerateReport.AddMonths(-1); }
        }

        /// <summary>
        /// For a daily profile due at midnight this gives the midnight before, so the report covers
        /// the previous day.
        /// </summary>
        public DateTime GetStartReportTime() { return NextTimeToGenerateReport - Period; }

        public void UpdateNextTimeToGenerateReport()
        {
            // Steps forward until the time is no longer in the past, so missed runs are skipped
            // rather than made up. Monthly steps with AddMonths, keeping the day of month; every
            // other type adds its Period.
            while (NextTimeToGenerateReport < DateTime.Now)
                NextTimeToGenerateReport = ReportType == ReportTypeEnum.Monthly ? NextTimeToGenerateReport.AddMonths(1) : NextTimeToGenerateReport + Period;
        }

        /// <summary>Adds the loggers that show on reports not yet in the profile's unit list (not selected) and drops the others.</summary>
        public void UpdateDeviceLists()
        {
            // Serials of every logger that shows on reports, in the device list's order.
            List<uint> Serials = SettingsFile.BaseSettings.DeviceInfoList.Get<GenericLogger>().Where(d => d.ShowOnReports()).Select(d => d.SerialNumber).ToList();
            // Drops entries for loggers no longer shown; the remaining entries keep their Selected
            // flags.
            AllUnitsList.RemoveAll(u => !Serials.Contains(u.SerialNumber));
            // Newcomers are appended unselected, one entry per serial. ShowProfile lists
            // AllUnitsList in this order, and StoreProfile writes the checks back by index.
            foreach (uint Serial in Serials)
                if (!AllUnitsList.Any(u => u.SerialNumber == Serial)) AllUnitsList.Add(new ReportUnitStruct(Serial, false));
        }

        public List<GenericLogger> Loggers()
        {
            // With AllLoggers every shown logger is taken; otherwise only those with a Selected
            // entry, so a profile with AllLoggers off and nothing ticked reports no logger.
            return SettingsFile.BaseSettings.DeviceInfoList.Get<GenericLogger>().Where(d => d.ShowOnReports() && (AllLoggers || AllUnitsList.Any(u => u.Selected && u.SerialNumber == d.SerialNumber))).ToList();
        }

        public override string ToString() { return Name; }
    }

    /// <summary>The report profiles and the reports folder, kept in AllUsersPath\ReportsInfo.dri.</summary>
    [Serializable]
    internal class ReportsInfoFile
    {
        /// <summary>
        /// The one instance the forms and the engine share; it stays null until
        /// LoadDataNetReportsInfoFile runs.
        /// </summary>
        [NonSerialized] public static ReportsInfoFile DataNetReportsInfoFile;
        public List<ReportProfileInformation> ReportProfileList = new List<ReportProfileInformation>();
        /// <summary>
        /// The last ID given to a new profile. It only ever grows, so IDs and default folder names
        /// are not reused after a removal.
        /// </summary>
        public int ReportProfileCounter;
        public string ReportsFolderPath = SettingsFile.AllUsersPath + "\\Reports";
        public string NewReportsFolderPath = SettingsFile.AllUsersPath + "\\Reports";

        private static string FileName { get { return SettingsFile.AllUsersPath + "\\ReportsInfo.dri"; } }

        /// <summary>The contact lists are those the profiles' contacts were saved from; the profiles keep their own copies.</summary>
        public static void LoadDataNetReportsInfoFile(IEnumerable<ContactInformation> Contacts, IEnumerable<GroupContactsInformation> Groups)
        {
            try
            {
                // Any failure, whether a missing file or one that won't deserialize, leaves a new
                // empty instance, so the shared field is never null after this call.
                using (FileStream Stream = File.OpenRead(FileName))
                    DataNetReportsInfoFile = (ReportsInfoFile)new BinaryFormatter().Deserialize(Stream);
            }
            catch (Exception)
            {
                DataNetReportsInfoFile = new ReportsInfoFile();
            }
        }

        public static void SaveDataNetReportsInfoFile()
        {
            // Before any load there is nothing to write; File.Create replaces the whole file.
            if (DataNetReportsInfoFile == null) return;
            using (FileStream Stream = File.Create(FileName))
                new BinaryFormatter().Serialize(Stream, DataNetReportsInfoFile);
        }
    }

    internal class SendReportByEmailEventArgs : EventArgs
    {
        public ReportProfileInformation ReportProfileInfo;
        /// <summary>
        /// ReportExcelFileName is empty when only a PDF is handed on, as ReportBrowserForm does.
        /// </summary>
        public string ReportPDFFileName, ReportExcelFileName;
    }

    /// <summary>
    /// Makes a profile's report for a period: a PDF with the report's header and one section per
    /// logger (its information and, as the profile asks, statistics with MKT, alarms, histogram,
    /// data table and a graph page) from the logger's data files, and an Excel-readable CSV of the
    /// same, in the profile's folder of the reports folder.
    /// </summary>
    internal class ReportEngine
    {
        public Form Parent;
        private readonly ReportProfileInformation Profile;
        private readonly DateTime FromDateTime, ToDateTime;

        public ReportEngine(ReportProfileInformation Profile, DateTime FromDateTime, DateTime ToDateTime)
        {
            this.Profile = Profile;
            this.FromDateTime = FromDateTime;
            this.ToDateTime = ToDateTime;
        }

        public static void Initialize()
        {
            // Loads the profiles only once and makes sure the reports folder exists. CreateReport
            // and ReportBrowserForm read the shared file without loading it themselves.
            if (ReportsInfoFile.DataNetReportsInfoFile == null)
                ReportsInfoFile.LoadDataNetReportsInfoFile(null, null);
            Directory.CreateDirectory(ReportsInfoFile.DataNetReportsInfoFile.ReportsFolderPath);
        }

        public void CreateReport(bool ShowReport, ref string ReportPDFFileName, ref string ReportExcelFileName)
        {
            CreateReport(ShowReport, false, ref ReportPDFFileName, ref ReportExcelFileName, null, false);
        }

        public void CreateReport(bool ShowReport, bool Boomerang, ref string ReportPDFFileName, ref string ReportExcelFileName, GenericLogger LoggerInfo, bool Unused)
        {
            // Each profile writes into its own subfolder of the reports folder, created on first
            // use.
            string Folder = Path.Combine(ReportsInfoFile.DataNetReportsInfoFile.ReportsFolderPath, Profile.FolderName);
            Directory.CreateDirectory(Folder);
            // A time stamp to the second. It names the CSV always, and the PDF when the caller
            // passes an empty name.
            string Name = "Report " + DateTime.Now.ToString("dd.MM.yyyy HH.mm.ss");
            // A logger given by the caller replaces the profile's choice of loggers.
            List<GenericLogger> Loggers = LoggerInfo != null ? new List<GenericLogger> { LoggerInfo } : Profile.Loggers();
            // The header rows give the product and profile name, the period, who generated it and
            // the comment. PDF and CSV each start from their own copy.
            List<string> Lines = new List<string> { SettingsFile.BaseSettings.ProductName + " - " + Profile.Name,
                FromDateTime.ToString("g") + " - " + ToDateTime.ToString("g"), "Generated by: " + Profile.GeneratedBy, "Comment: " + Profile.Comment };
            List<string> PDFLines = new List<string>(Lines), ExcelLines = new List<string>(Lines), Graphs = new List<string>();
            foreach (GenericLogger Logger in Loggers)
            {
                // This is null when the logger has no day file up to the end of the period. The
                // logger then gets the no-data line and its own device information.
                GenericLogger Data = LoadData(Logger);
                // Only sensors with samples are kept, so Content and Graph can take Min, Max and
                // Average without hitting an empty sequence.
                List<SensorInformation> Sensors = Data == null ? new List<SensorInformation>() : Data.SensorInfoList.Where(s => s != null && s.SampleValueArray.Count > 0).ToList();
                Data = Data ?? Logger;
                PDFLines.Add("");
                // PDF lines are trimmed because every text line starts at the page's fixed left
                // edge.
                PDFLines.AddRange(Data.CreateDeviceInfoPDFReportStrings(FromDateTime, " ").Select(l => l.Trim()));
                PDFLines.AddRange(Content(Sensors, "    "));
                ExcelLines.Add("");
                ExcelLines.AddRange(Data.CreateDeviceInfoExcelReportStrings(FromDateTime, ","));
                ExcelLines.AddRange(Content(Sensors, ","));
                // One graph page per logger that has samples; the graph pages follow all the text
                // pages.
                if (Profile.GenerateSensorsGraph && Sensors.Count > 0) Graphs.Add(Graph(Logger.Comment + ", S/N " + Logger.SerialNumber, Sensors));
            }
            if (Profile.PDF)
            {
                // A caller's name keeps only its file-name part and is placed in the profile's
                // folder. The full path goes back through the ref parameter.
                ReportPDFFileName = Path.Combine(Folder, Path.GetFileName(ReportPDFFileName == "" ? Name + ".pdf" : ReportPDFFileName));
                File.WriteAllBytes(ReportPDFFileName, Pdf(PDFLines, Graphs));
            }
            if (Profile.Excel)
            {
                ReportExcelFileName = Path.Combine(Folder, Name + ".csv");
                File.WriteAllLines(ReportExcelFileName, ExcelLines);
            }
            // As the help menu does: the PDF opens where a viewer is registered for it.
            if (ShowReport && Profile.PDF && Microsoft.Win32.Registry.ClassesRoot.GetSubKeyNames().Contains(".pdf")) System.Diagnostics.Process.Start(ReportPDFFileName);
        }

        /// <summary>The logger's samples of the period from its day files; an open start is its first day file, an open end now.</summary>
        private GenericLogger LoadData(GenericLogger Logger)
        {
            string Folder = SettingsFile.BaseSettings.DataFilesFolderPath + Logger.SerialNumber + "\\";
            // The period's end is cut back to now, so a period that runs into the future stops at
            // the present.
            DateTime Day, First = DateTime.MaxValue, To = ToDateTime < DateTime.Now ? ToDateTime : DateTime.Now;
            // Finds the earliest day file. Names parse as year-month-day without leading zeros,
            // and files whose names don't parse are ignored.
            if (Directory.Exists(Folder))
                foreach (string File in Directory.GetFiles(Folder, "*" + SettingsFile.BaseSettings.DataFilesExtension))
                    if (DateTime.TryParseExact(Path.GetFileNameWithoutExtension(File), "yyyy-M-d", CultureInfo.InvariantCulture, DateTimeStyles.None, out Day) && Day < First) First = Day;
            // No day file, or an earliest day after the end, gives null. Otherwise a start before
            // the first day file is moved up to that day.
            return First > To ? null : Logger.LoadDataFromTo(FromDateTime > First ? FromDateTime : First, To);
        }

        private static string Join(string Separator, IEnumerable<string> Cells) { return string.Join(Separator, Cells); }

        /// <summary>The sections the profile asks for, one line a row, cells joined by Separator.</summary>
        private List<string> Content(List<SensorInformation> Sensors, string Separator)
        {
            bool C = Profile.Celsius;
            string Format = SettingsFile.BaseSettings.DateTimeFormat;
            List<string> Lines = new List<string>();
            // A logger without samples gets this line. The statistics and data table sections need
            // samples, and the alarm and histogram loops find none.
            if (Sensors.Count == 0) Lines.Add(SettingsFile.BaseSettings.GetString("NoData"));
            if (Profile.GenerateStatisticsReport && Sensors.Count > 0)
            {
                // The MKT column is added to the header and to every row together, so the cells
                // stay aligned.
                Lines.Add(Join(Separator, new[] { "Sensor", "Minimum", "Maximum", "Average", "Samples" }.Concat(Profile.DisplayMKT ? new[] { "MKT" } : new string[0])));
                // Non-temperature sensors get an empty MKT cell rather than a missing one.
                foreach (SensorInformation s in Sensors)
                    Lines.Add(Join(Separator, new[] { s.GetSensorNameString(C), s.GetSampleString(s.SampleValueArray.Min(), C), s.GetSampleString(s.SampleValueArray.Max(), C),
                        s.GetSampleString(s.SampleValueArray.Average(), C), s.SampleValueArray.Count.ToString() }.Concat(Profile.DisplayMKT ? new[] { s.IsTemperatureSensor() ? s.GetSampleString(MKT(s.SampleValueArray), C) : "" } : new string[0])));
            }
            // One row per sample whose alarm string isn't empty, in sample order, sensor by
            // sensor.
            if (Profile.GenerateAlarmReport)
                foreach (SensorInformation s in Sensors)
                    for (int i = 0; i < s.SampleValueArray.Count; i++)
                        if (s.GetAlarmString(s.SampleValueArray[i]) != "")
                            Lines.Add(Join(Separator, new[] { s.SampleTimeArray[i].ToString(Format), s.GetSensorNameString(C), s.GetSampleString(s.SampleValueArray[i], C), s.GetAlarmString(s.SampleValueArray[i]) }));
            if (Profile.GenerateSensorHistogram)
                foreach (SensorInformation s in Sensors)
                {
                    // The report's bins: from the sensor type's minimum to its maximum, 5 % of its range wide.
                    SystemSensorInformation Type = SensorInformation.GetSystemSensorInfo(s.SensorType);
                    // A sensor type without system information gets no histogram.
                    if (Type == null) continue;
                    SensorHistogramInformation Bins = new SensorHistogramInformation(Type, C);
                    // Temperatures are turned into Fahrenheit when the profile doesn't use
                    // Celsius, to match bins built with C.
                    List<float> Values = s.SampleValueArray.Select(v => s.IsTemperatureSensor() && !C ? TemperatureConverter.CelsiusToFahrenheit(v) : v).ToList();
                    // Bins are half-open, so a value on an edge counts in the upper bin: with
                    // start 0 and width 5, the value 5.0 falls in "5 - 10". The BinWidth check
                    // ends the loop when the width isn't positive. Only bins with samples are
                    // written.
                    for (float Bin = Bins.StartValue; Bin < Bins.EndValue && Bins.BinWidth > 0; Bin += Bins.BinWidth)
                    {
                        int Count = Values.Count(v => v >= Bin && v < Bin + Bins.BinWidth);
                        if (Count > 0) Lines.Add(Join(Separator, new[] { s.GetSensorNameString(C), Bin.ToString(s.FormatString) + " - " + (Bin + Bins.BinWidth).ToString(s.FormatString), Count.ToString() }));
                    }
                }
            if (Profile.GenerateDataTable && Sensors.Count > 0)
            {
                Lines.Add(Join(Separator, new[] { "Time" }.Concat(Sensors.Select(s => s.GetSensorNameString(C)))));
                // Maps each sensor's sample times to values. When a sensor has two samples at one
                // time the first is kept, so ToDictionary doesn't fail on the duplicate key.
                List<Dictionary<DateTime, float>> Values = Sensors.Select(s => s.SampleTimeArray.Zip(s.SampleValueArray, (t, v) => new { t, v }).GroupBy(x => x.t).ToDictionary(g => g.Key, g => g.First().v)).ToList();
                // One row per distinct time over all sensors, in time order, with an empty cell
                // where a sensor has no sample. Sensor A at 10:00 and 10:05 and sensor B only at
                // 10:05 give two rows, the first with B's cell empty.
                foreach (DateTime Time in Values.SelectMany(v => v.Keys).Distinct().OrderBy(t => t))
                    Lines.Add(Join(Separator, new[] { Time.ToString(Format) }.Concat(Sensors.Select((s, i) => Values[i].ContainsKey(Time) ? s.GetSampleString(Values[i][Time], C) : ""))));
            }
            return Lines;
        }

        /// <summary>Mean kinetic temperature (°C) with the options' activation energy.</summary>
        private static float MKT(List<float> Celsius)
        {
            // The activation energy, taken as kJ/mol, times 1000 and divided by the gas constant
            // in J/(mol·K), gives ΔH/R in kelvin.
            double DeltaHOverR = SettingsFile.DataNetSettings.FunctionsParameters.MKTActivationEnergy * 1000 / 8.314472;
            // MKT = (ΔH/R) / −ln(mean of exp(−(ΔH/R)/T)), with T in kelvin, converted back to °C.
            // Samples all at one temperature T give T back, since −ln of exp(−(ΔH/R)/T) is
            // (ΔH/R)/T. The list must not be empty.
            return (float)(DeltaHOverR / -Math.Log(Celsius.Average(t => Math.Exp(-DeltaHOverR / (t + 273.15)))) - 273.15);
        }

        /// <summary>
        /// Stroke and fill colours as PDF RGB operands, taken in turn per sensor; the seventh
        /// sensor reuses the first colour.
        /// </summary>
        private static readonly string[] Colours = { "0 0 0.8", "0.8 0 0", "0 0.6 0", "0.6 0 0.6", "0.9 0.5 0", "0 0.6 0.6" };

        /// <summary>A PDF page drawing each sensor's samples over the period, each scaled to its own range, with a legend.</summary>
        private string Graph(string Title, List<SensorInformation> Sensors)
        {
            // All of a logger's sensors share one time axis, from the earliest to the latest
            // sample. Span is at least one second, so a single sample time doesn't divide by zero.
            DateTime Start = Sensors.Min(s => s.SampleTimeArray.Min()), End = Sensors.Max(s => s.SampleTimeArray.Max());
            double Span = Math.Max((End - Start).TotalSeconds, 1);
            // Puts the title at the top and a 495 by 360 point frame with its lower left corner at
            // (50, 420). The start and end times go beneath the frame.
            StringBuilder Page = new StringBuilder("BT /F1 12 Tf 50 800 Td (" + Escape(Title) + ") Tj ET 50 420 495 360 re S BT /F1 9 Tf 50 405 Td ("
                + Escape(Start.ToString("g")) + ") Tj 400 0 Td (" + Escape(End.ToString("g")) + ") Tj ET");
            for (int k = 0; k < Sensors.Count; k++)
            {
                SensorInformation s = Sensors[k];
                // Each sensor is scaled to its own range. High is at least Low plus 0.01, so a
                // flat series doesn't divide by zero.
                float Low = s.SampleValueArray.Min(), High = Math.Max(s.SampleValueArray.Max(), Low + 0.01f);
                Page.Append(" " + Colours[k % Colours.Length] + " RG " + Colours[k % Colours.Length] + " rg");
                // The first point moves the pen and each later one draws a line to it. x = 50 +
                // 495 × the elapsed share of Span and y = 420 + 360 × the share of the range, so a
                // sample halfway through at the sensor's high lands at (297.5, 780).
                // InvariantCulture keeps a decimal point in any locale.
                for (int i = 0; i < s.SampleValueArray.Count; i++)
                    Page.Append(string.Format(CultureInfo.InvariantCulture, " {0:0.0} {1:0.0} {2}", 50 + 495 * (s.SampleTimeArray[i] - Start).TotalSeconds / Span, 420 + 360 * (s.SampleValueArray[i] - Low) / (High - Low), i == 0 ? "m" : "l"));
                // Strokes the path, then writes the sensor's legend line with its range, 14 points
                // lower for each later sensor.
                Page.Append(" S BT /F1 9 Tf 50 " + (385 - 14 * k) + " Td (" + Escape(s.GetSensorNameString(Profile.Celsius) + ": " + s.GetSampleString(Low, Profile.Celsius) + " - " + s.GetSampleString(High, Profile.Celsius)) + ") Tj ET");
            }
            return Page.ToString();
        }

        /// <summary>
        /// PDF literal strings end at an unmatched parenthesis and use the backslash as escape.
        /// Backslashes are doubled first, so the escapes added before parentheses aren't doubled as
        /// well.
        /// </summary>
        private static string Escape(string Text) { return Text.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)"); }

        /// <summary>A PDF of A4 pages: the lines in Helvetica, 56 a page, then the graph pages.</summary>
        private static byte[] Pdf(List<string> Lines, List<string> Graphs)
        {
            List<string> Contents = new List<string>();
            // Each text page sets a 13-point leading and draws every line with the ' operator,
            // which moves to the next line first. The 56 lines therefore run from y 787 down to
            // 72. The header rows ensure at least one page.
            for (int i = 0; i < Lines.Count; i += 56)
                Contents.Add("BT /F1 10 Tf 40 800 Td 13 TL" + string.Concat(Lines.Skip(i).Take(56).Select(Line => " (" + Escape(Line) + ") '")) + " ET");
            Contents.AddRange(Graphs);
            // Objects 1 to 3 are the catalog, the page tree and the shared font. Page i is object
            // 4 + 2i and its content stream is 5 + 2i, which this Kids list must match.
            List<string> Objects = new List<string> { "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [" + string.Join(" ", Contents.Select((c, i) => (4 + 2 * i) + " 0 R")) + "] /Count " + Contents.Count + " >>",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>" };
            foreach (string Content in Contents)
            {
                // Before page i is added the list holds 3 + 2i objects, so Objects.Count + 2 names
                // the content stream that is added right after it.
                Objects.Add("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Contents " + (Objects.Count + 2) + " 0 R /Resources << /Font << /F1 3 0 R >> >> >>");
                // Length counts characters, which equal bytes because the whole file is encoded as
                // ISO-8859-1, one byte per character.
                Objects.Add("<< /Length " + Content.Length + " >>\nstream\n" + Content + "\nendstream");
            }
            StringBuilder Pdf = new StringBuilder("%PDF-1.4\n");
            List<int> Offsets = new List<int>();
            // Records each object's offset before writing it; character and byte positions agree
            // for the same reason.
            for (int i = 0; i < Objects.Count; i++) { Offsets.Add(Pdf.Length); Pdf.Append((i + 1) + " 0 obj\n" + Objects[i] + "\nendobj\n"); }
            int Xref = Pdf.Length;
            // Entry 0 is the free head of the table, and every entry is exactly 20 bytes long
            // including its line end.
            Pdf.Append("xref\n0 " + (Objects.Count + 1) + "\n0000000000 65535 f \n");
            foreach (int Offset in Offsets) Pdf.Append(Offset.ToString("D10") + " 00000 n \n");
            // startxref gives the byte position of the xref keyword, and /Size counts entry 0 plus
            // every object.
            Pdf.Append("trailer\n<< /Size " + (Objects.Count + 1) + " /Root 1 0 R >>\nstartxref\n" + Xref + "\n%%EOF\n");
            return Encoding.GetEncoding(28591).GetBytes(Pdf.ToString());
        }
    }

    /// <summary>Lists the reports made so far; opens one or hands it on to be e-mailed.</summary>
    internal class ReportBrowserForm : Form
    {
        internal delegate void SendReportByEmailEventHandler(object sender, SendReportByEmailEventArgs e);
        /// <summary>
        /// Raised by the E-mail button; nothing happens when no handler is attached.
        /// </summary>
        internal event SendReportByEmailEventHandler SendReportByEmailEvent;
        private readonly ListBox ReportsListBox = new ListBox { Dock = DockStyle.Fill };

        public ReportBrowserForm()
        {
            Text = SettingsFile.BaseSettings.ProductName;
            Size = new Size(520, 400);
            FlowLayoutPanel Buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 34 };
            Button OpenButton = new Button { Text = "Open" }, EMailButton = new Button { Text = "E-mail" };
            // Opens the selected report with the program the shell associates with it.
            OpenButton.Click += (s, e) => { if (ReportsListBox.SelectedItem != null) System.Diagnostics.Process.Start((string)ReportsListBox.SelectedItem); };
            EMailButton.Click += (s, e) => EMailReport();
            Buttons.Controls.AddRange(new Control[] { OpenButton, EMailButton });
            Controls.Add(ReportsListBox);
            Controls.Add(Buttons);
            // Needs the shared reports file already loaded, as ReportEngine.Initialize does. It
            // lists every PDF anywhere under the reports folder by full path, newest first.
            string Folder = ReportsInfoFile.DataNetReportsInfoFile.ReportsFolderPath;
            if (Directory.Exists(Folder))
                ReportsListBox.Items.AddRange(Directory.GetFiles(Folder, "*.pdf", SearchOption.AllDirectories).OrderByDescending(File.GetLastWriteTime).ToArray());
        }

        private void EMailReport()
        {
            string Report = (string)ReportsListBox.SelectedItem;
            if (Report == null || SendReportByEmailEvent == null) return;
            // The report's parent folder name finds its profile through FolderName. A report
            // without a matching profile is not handed on.
            string FolderName = Path.GetFileName(Path.GetDirectoryName(Report));
            ReportProfileInformation Profile = ReportsInfoFile.DataNetReportsInfoFile.ReportProfileList.FirstOrDefault(p => p.FolderName == FolderName);
            if (Profile != null)
                SendReportByEmailEvent(this, new SendReportByEmailEventArgs { ReportProfileInfo = Profile, ReportPDFFileName = Report, ReportExcelFileName = "" });
        }
    }

    /// <summary>Adds, edits and removes report profiles; OK asks for the selected profile's report now.</summary>
    internal class ReportsProfileManagerForm : Form
    {
        internal readonly RadioButton ManualReportRadioButton = new RadioButton { Text = "Manual period", AutoSize = true };
        internal readonly DateTimePicker ManualReportFromDateTimePicker = new DateTimePicker { Value = DateTime.Today.AddDays(-1) };
        internal readonly DateTimePicker ManualReportToDateTimePicker = new DateTimePicker();
        internal readonly CheckBox AllUnitsCheckBox = new CheckBox { Text = "All loggers", Checked = true, AutoSize = true };
        private readonly CheckedListBox UnitsListBox = new CheckedListBox { Width = 200, Height = 80, CheckOnClick = true, Enabled = false };
        private readonly ListBox ProfilesListBox = new ListBox { Dock = DockStyle.Left, Width = 180 };
        private readonly TextBox NameTextBox = new TextBox { Width = 200 };
        private readonly ComboBox TypeComboBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly CheckBox EnableCheckBox = new CheckBox { Text = "Enabled", AutoSize = true }, PDFCheckBox = new CheckBox { Text = "PDF", AutoSize = true },
            ExcelCheckBox = new CheckBox { Text = "Excel", AutoSize = true }, EMailCheckBox = new CheckBox { Text = "E-mail the report", AutoSize = true },
            StatisticsCheckBox = new CheckBox { Text = "Statistics", AutoSize = true }, MKTCheckBox = new CheckBox { Text = "MKT", AutoSize = true },
            AlarmsCheckBox = new CheckBox { Text = "Alarms", AutoSize = true }, HistogramCheckBox = new CheckBox { Text = "Histogram", AutoSize = true },
            DataTableCheckBox = new CheckBox { Text = "Data table", AutoSize = true }, GraphCheckBox = new CheckBox { Text = "Graph", AutoSize = true };
        private readonly Label ContactsLabel = new Label { AutoSize = true };
        /// <summary>
        /// Shorthand for the shared file, which must be loaded before this form is built.
        /// </summary>
        private ReportsInfoFile Reports { get { return ReportsInfoFile.DataNetReportsInfoFile; } }

        public ReportsProfileManagerForm()
        {
            Text = SettingsFile.BaseSettings.ProductName;
            Size = new Size(600, 460);
            TypeComboBox.Items.AddRange(new object[] { ReportTypeEnum.Daily, ReportTypeEnum.Weekly, ReportTypeEnum.Monthly, ReportTypeEnum.Manual });
            FlowLayoutPanel Editor = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown };
            // Generate carries DialogResult.OK, so in a modal dialog it closes the form and the
            // caller can then call GetReportProfileInfoToGenerate.
            Button NewButton = new Button { Text = "New" }, RemoveButton = new Button { Text = "Remove" }, GenerateButton = new Button { Text = "Generate", DialogResult = DialogResult.OK };
            Button ContactsButton = new Button { Text = "Contacts...", AutoSize = true };
            // A new profile takes the next counter value, starts enabled, and is selected, which
            // shows it in the editor.
            NewButton.Click += (s, e) => { ReportProfileInformation p = new ReportProfileInformation(++Reports.ReportProfileCounter) { EnableProfile = true }; Reports.ReportProfileList.Add(p); Fill(p); };
            ContactsButton.Click += (s, e) => SelectContacts();
            // Read-only profiles can't be removed; otherwise the profile leaves the list outright
            // rather than being marked as removed.
            RemoveButton.Click += (s, e) => { ReportProfileInformation p = Selected; if (p != null && !p.ReadOnly) { Reports.ReportProfileList.Remove(p); Fill(null); } };
            Editor.Controls.AddRange(new Control[] { NameTextBox, TypeComboBox, EnableCheckBox, PDFCheckBox, ExcelCheckBox, StatisticsCheckBox, MKTCheckBox, AlarmsCheckBox,
                HistogramCheckBox, DataTableCheckBox, GraphCheckBox, EMailCheckBox, ContactsButton, ContactsLabel, AllUnitsCheckBox, UnitsListBox,
                ManualReportRadioButton, ManualReportFromDateTimePicker, ManualReportToDateTimePicker, NewButton, RemoveButton, GenerateButton });
            Controls.Add(Editor);
            Controls.Add(ProfilesListBox);
            ProfilesListBox.SelectedIndexChanged += (s, e) => ShowProfile();
            AllUnitsCheckBox.CheckedChanged += (s, e) => UnitsListBox.Enabled = !AllUnitsCheckBox.Checked;
            // Edits are copied back to the profile when focus leaves an editor control and when
            // the form closes, not on every change.
            foreach (Control c in new Control[] { AllUnitsCheckBox, UnitsListBox, NameTextBox, TypeComboBox, EnableCheckBox, PDFCheckBox, ExcelCheckBox, EMailCheckBox, StatisticsCheckBox, MKTCheckBox, AlarmsCheckBox, HistogramCheckBox, DataTableCheckBox, GraphCheckBox })
                c.Leave += (s, e) => StoreProfile();
            FormClosing += (s, e) => StoreProfile();
            Fill(null);
        }

        private ReportProfileInformation Selected { get { return ProfilesListBox.SelectedItem as ReportProfileInformation; } }

        private void Fill(ReportProfileInformation Select)
        {
            ProfilesListBox.Items.Clear();
            ProfilesListBox.Items.AddRange(Reports.ReportProfileList.Where(p => !p.RemovedProfile).ToArray());
            // Setting the selection raises SelectedIndexChanged and so calls ShowProfile; null
            // leaves nothing selected.
            ProfilesListBox.SelectedItem = Select;
        }

        private void ShowProfile()
        {
            ReportProfileInformation p = Selected;
            if (p == null) return;
            NameTextBox.Text = p.Name;
            TypeComboBox.SelectedItem = p.ReportType;
            EnableCheckBox.Checked = p.EnableProfile;
            PDFCheckBox.Checked = p.PDF;
            ExcelCheckBox.Checked = p.Excel;
            EMailCheckBox.Checked = p.EmailGenerated;
            StatisticsCheckBox.Checked = p.GenerateStatisticsReport;
            MKTCheckBox.Checked = p.DisplayMKT;
            AlarmsCheckBox.Checked = p.GenerateAlarmReport;
            HistogramCheckBox.Checked = p.GenerateSensorHistogram;
            DataTableCheckBox.Checked = p.GenerateDataTable;
            GraphCheckBox.Checked = p.GenerateSensorsGraph;
            ContactsLabel.Text = string.Join(", ", p.ContactList.Select(c => c.GetName));
            AllUnitsCheckBox.Checked = p.AllLoggers;
            // Refreshes the unit list first. Every entry then names a logger still in the device
            // list, so the First lookup below finds it. The checked list also ends up in
            // AllUnitsList's order, which StoreProfile relies on.
            p.UpdateDeviceLists();
            UnitsListBox.Items.Clear();
            foreach (ReportUnitStruct u in p.AllUnitsList)
                UnitsListBox.Items.Add(SettingsFile.BaseSettings.DeviceInfoList.Get<GenericLogger>().First(d => d.SerialNumber == u.SerialNumber).Comment + " (" + u.SerialNumber + ")", u.Selected);
        }

        private void StoreProfile()
        {
            ReportProfileInformation p = Selected;
            // Read-only profiles never take edits; when no type is chosen the stored type is kept.
            if (p == null || p.ReadOnly) return;
            p.Name = NameTextBox.Text;
            if (TypeComboBox.SelectedItem != null) p.ReportType = (ReportTypeEnum)TypeComboBox.SelectedItem;
            p.EnableProfile = EnableCheckBox.Checked;
            p.PDF = PDFCheckBox.Checked;
            p.Excel = ExcelCheckBox.Checked;
            p.EmailGenerated = EMailCheckBox.Checked;
            p.GenerateStatisticsReport = StatisticsCheckBox.Checked;
            p.DisplayMKT = MKTCheckBox.Checked;
            p.GenerateAlarmReport = AlarmsCheckBox.Checked;
            p.GenerateSensorHistogram = HistogramCheckBox.Checked;
            p.GenerateDataTable = DataTableCheckBox.Checked;
            p.GenerateSensorsGraph = GraphCheckBox.Checked;
            p.AllLoggers = AllUnitsCheckBox.Checked;
            // Index i of the checked list is index i of AllUnitsList, as ShowProfile filled it.
            for (int i = 0; i < UnitsListBox.Items.Count; i++) p.AllUnitsList[i].Selected = UnitsListBox.GetItemChecked(i);
        }

        /// <summary>The contacts and groups the profile's reports are e-mailed to.</summary>
        private void SelectContacts()
        {
            ReportProfileInformation p = Selected;
            if (p == null || p.ReadOnly) return;
            // Pending edits are stored first, because ShowProfile below reloads every control from
            // the profile.
            StoreProfile();
            SelectContactsForm Select = new SelectContactsForm(new SList<BaseContactInformation>(p.ContactList));
            // The contacts change only when the dialog ends with OK and reports that its list was
            // updated.
            if (Select.ShowDialog(this) == DialogResult.OK && Select.ListWasUpdated) p.ContactList = Select.ContactGroupList;
            ShowProfile();
        }

        public ReportProfileInformation GetReportProfileInfoToGenerate()
        {
            // Stores the editor's current values so the returned profile matches what is shown;
            // the result is null when nothing is selected.
            StoreProfile();
            return Selected;
        }

        public void UpdatedAndGetUnitList()
        {
            // Brings the selected profile's unit list up to date with the current device list.
            if (Selected != null) Selected.UpdateDeviceLists();
        }
    }
}
