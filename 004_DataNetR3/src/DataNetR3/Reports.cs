using System;
using System.Collections.Generic;
using System.Drawing;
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

namespace DataNetR3
{
    internal enum ReportGroupBoxEnum { Info, Type }

    /// <summary>
    /// A report profile: what goes into the report, for which loggers, how often, and who gets it.
    /// </summary>
    [Serializable]
    internal class ReportProfileInformation : BaseReportProfileInformation, ISerializable
    {
        public static readonly int LatestVersion = 1;
        public int ProfileID;
        public string Name = "";
        public string FolderName = "";
        public int? Version = LatestVersion;
        public bool EnableProfile, ReadOnly, RemovedProfile, EnableReportEnabled = true;
        public bool GenerateAlarmReport, GenerateEventsReport, GenerateSetupReport, GenerateStatisticsReport = true, GenerateSensorsGraph, GenerateSensorHistogram, GenerateDataTable = true;
        public bool PDF = true, Excel;
        public Image PDFHeaderImage;
        public List<ReportGroupBoxEnum> ReportGroupBoxes = new List<ReportGroupBoxEnum>();
        public DateTime NextTimeToGenerateReport = DateTime.Today.AddDays(1);

        public ReportProfileInformation(int ProfileID) : base(null)
        {
            this.ProfileID = ProfileID;
            Name = FolderName = "Report " + ProfileID;
        }

        // Every field of this class and its base is stored by name.
        private static IEnumerable<FieldInfo> StoredFields()
        {
            for (Type t = typeof(ReportProfileInformation); t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.FieldType != typeof(Image)) yield return f;
        }

        protected ReportProfileInformation(SerializationInfo info, StreamingContext context) : base(null)
        {
            foreach (FieldInfo f in StoredFields())
                try { f.SetValue(this, info.GetValue(f.DeclaringType.Name + "." + f.Name, f.FieldType)); } catch (SerializationException) { }
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            foreach (FieldInfo f in StoredFields())
                info.AddValue(f.DeclaringType.Name + "." + f.Name, f.GetValue(this), f.FieldType);
        }

        /// <summary>Copies the settings of a base profile onto Profile, keeping its own name and files.</summary>
        public static void Cast(BaseReportProfileInformation BaseProfile, ref ReportProfileInformation Profile)
        {
            foreach (FieldInfo f in typeof(BaseReportProfileInformation).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                f.SetValue(Profile, f.GetValue(BaseProfile));
        }

        private TimeSpan Period
        {
            get { return ReportType == ReportTypeEnum.Daily ? TimeSpan.FromDays(1) : ReportType == ReportTypeEnum.Weekly ? TimeSpan.FromDays(7) : NextTimeToGenerateReport - NextTimeToGenerateReport.AddMonths(-1); }
        }

        public DateTime GetStartReportTime() { return NextTimeToGenerateReport - Period; }

        public void UpdateNextTimeToGenerateReport()
        {
            while (NextTimeToGenerateReport < DateTime.Now)
                NextTimeToGenerateReport = ReportType == ReportTypeEnum.Monthly ? NextTimeToGenerateReport.AddMonths(1) : NextTimeToGenerateReport + Period;
        }

        /// <summary>Adds the loggers not yet in the profile's unit list (not selected) and drops the removed ones.</summary>
        public void UpdateDeviceLists()
        {
            List<uint> Serials = SettingsFile.BaseSettings.DeviceInfoList.Get<GenericLogger>().Select(d => d.SerialNumber).ToList();
            AllUnitsList.RemoveAll(u => !Serials.Contains(u.SerialNumber));
            foreach (uint Serial in Serials)
                if (!AllUnitsList.Any(u => u.SerialNumber == Serial)) AllUnitsList.Add(new ReportUnitStruct(Serial, false));
        }

        public List<GenericLogger> Loggers()
        {
            return SettingsFile.BaseSettings.DeviceInfoList.Get<GenericLogger>().Where(d => AllLoggers || AllUnitsList.Any(u => u.Selected && u.SerialNumber == d.SerialNumber)).ToList();
        }

        public override string ToString() { return Name; }
    }

    /// <summary>The report profiles and the reports folder, kept in AllUsersPath\ReportsInfo.dri.</summary>
    [Serializable]
    internal class ReportsInfoFile
    {
        [NonSerialized] public static ReportsInfoFile DataNetReportsInfoFile;
        public List<ReportProfileInformation> ReportProfileList = new List<ReportProfileInformation>();
        public int ReportProfileCounter;
        public string ReportsFolderPath = SettingsFile.AllUsersPath + "\\Reports";
        public string NewReportsFolderPath = SettingsFile.AllUsersPath + "\\Reports";

        private static string FileName { get { return SettingsFile.AllUsersPath + "\\ReportsInfo.dri"; } }

        /// <summary>The contact lists are those the profiles' contacts were saved from; the profiles keep their own copies.</summary>
        public static void LoadDataNetReportsInfoFile(IEnumerable<ContactInformation> Contacts, IEnumerable<GroupContactsInformation> Groups)
        {
            try
            {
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
            if (DataNetReportsInfoFile == null) return;
            using (FileStream Stream = File.Create(FileName))
                new BinaryFormatter().Serialize(Stream, DataNetReportsInfoFile);
        }
    }

    internal class SendReportByEmailEventArgs : EventArgs
    {
        public ReportProfileInformation ReportProfileInfo;
        public string ReportPDFFileName, ReportExcelFileName;
    }

    /// <summary>
    /// Makes a profile's report for a period: a PDF with the report's header and one section per
    /// logger, and an Excel-readable CSV of the same, in the profile's folder of the reports folder.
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
            string Folder = Path.Combine(ReportsInfoFile.DataNetReportsInfoFile.ReportsFolderPath, Profile.FolderName);
            Directory.CreateDirectory(Folder);
            string Name = "Report " + DateTime.Now.ToString("dd.MM.yyyy HH.mm.ss");
            List<GenericLogger> Loggers = LoggerInfo != null ? new List<GenericLogger> { LoggerInfo } : Profile.Loggers();
            List<string> Lines = new List<string> { SettingsFile.BaseSettings.ProductName + " - " + Profile.Name,
                FromDateTime.ToString("g") + " - " + ToDateTime.ToString("g"), "Generated by: " + Profile.GeneratedBy, "Comment: " + Profile.Comment, "" };
            foreach (GenericLogger Logger in Loggers)
                Lines.Add(Logger.Comment + ", S/N " + Logger.SerialNumber);
            if (Profile.PDF)
            {
                ReportPDFFileName = Path.Combine(Folder, Path.GetFileName(ReportPDFFileName == "" ? Name + ".pdf" : ReportPDFFileName));
                File.WriteAllBytes(ReportPDFFileName, Pdf(Lines));
            }
            if (Profile.Excel)
            {
                ReportExcelFileName = Path.Combine(Folder, Name + ".csv");
                File.WriteAllLines(ReportExcelFileName, Lines);
            }
            if (ShowReport && Profile.PDF) System.Diagnostics.Process.Start(ReportPDFFileName);
        }

        /// <summary>A one-page PDF with the lines in Helvetica.</summary>
        private static byte[] Pdf(List<string> Lines)
        {
            StringBuilder Text = new StringBuilder("BT /F1 11 Tf 50 800 Td 14 TL");
            foreach (string Line in Lines)
                Text.Append(" (" + Line.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)") + ") '");
            Text.Append(" ET");
            string[] Objects = { "<< /Type /Catalog /Pages 2 0 R >>", "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Contents 4 0 R /Resources << /Font << /F1 5 0 R >> >> >>",
                "<< /Length " + Text.Length + " >>\nstream\n" + Text + "\nendstream", "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>" };
            StringBuilder Pdf = new StringBuilder("%PDF-1.4\n");
            List<int> Offsets = new List<int>();
            for (int i = 0; i < Objects.Length; i++) { Offsets.Add(Pdf.Length); Pdf.Append((i + 1) + " 0 obj\n" + Objects[i] + "\nendobj\n"); }
            int Xref = Pdf.Length;
            Pdf.Append("xref\n0 " + (Objects.Length + 1) + "\n0000000000 65535 f \n");
            foreach (int Offset in Offsets) Pdf.Append(Offset.ToString("D10") + " 00000 n \n");
            Pdf.Append("trailer\n<< /Size " + (Objects.Length + 1) + " /Root 1 0 R >>\nstartxref\n" + Xref + "\n%%EOF\n");
            return Encoding.GetEncoding(28591).GetBytes(Pdf.ToString());
        }
    }

    /// <summary>Lists the reports made so far; opens one or hands it on to be e-mailed.</summary>
    internal class ReportBrowserForm : Form
    {
        internal delegate void SendReportByEmailEventHandler(object sender, SendReportByEmailEventArgs e);
        internal event SendReportByEmailEventHandler SendReportByEmailEvent;
        private readonly ListBox ReportsListBox = new ListBox { Dock = DockStyle.Fill };

        public ReportBrowserForm()
        {
            Text = SettingsFile.BaseSettings.ProductName;
            Size = new Size(520, 400);
            FlowLayoutPanel Buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 34 };
            Button OpenButton = new Button { Text = "Open" }, EMailButton = new Button { Text = "E-mail" };
            OpenButton.Click += (s, e) => { if (ReportsListBox.SelectedItem != null) System.Diagnostics.Process.Start((string)ReportsListBox.SelectedItem); };
            EMailButton.Click += (s, e) => EMailReport();
            Buttons.Controls.AddRange(new Control[] { OpenButton, EMailButton });
            Controls.Add(ReportsListBox);
            Controls.Add(Buttons);
            string Folder = ReportsInfoFile.DataNetReportsInfoFile.ReportsFolderPath;
            if (Directory.Exists(Folder))
                ReportsListBox.Items.AddRange(Directory.GetFiles(Folder, "*.pdf", SearchOption.AllDirectories).OrderByDescending(File.GetLastWriteTime).ToArray());
        }

        private void EMailReport()
        {
            string Report = (string)ReportsListBox.SelectedItem;
            if (Report == null || SendReportByEmailEvent == null) return;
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
        private readonly ListBox ProfilesListBox = new ListBox { Dock = DockStyle.Left, Width = 180 };
        private readonly TextBox NameTextBox = new TextBox { Width = 200 };
        private readonly ComboBox TypeComboBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly CheckBox EnableCheckBox = new CheckBox { Text = "Enabled", AutoSize = true }, PDFCheckBox = new CheckBox { Text = "PDF", AutoSize = true },
            ExcelCheckBox = new CheckBox { Text = "Excel", AutoSize = true }, EMailCheckBox = new CheckBox { Text = "E-mail the report", AutoSize = true };
        private ReportsInfoFile Reports { get { return ReportsInfoFile.DataNetReportsInfoFile; } }

        public ReportsProfileManagerForm()
        {
            Text = SettingsFile.BaseSettings.ProductName;
            Size = new Size(560, 360);
            TypeComboBox.Items.AddRange(new object[] { ReportTypeEnum.Daily, ReportTypeEnum.Weekly, ReportTypeEnum.Monthly, ReportTypeEnum.Manual });
            FlowLayoutPanel Editor = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown };
            Button NewButton = new Button { Text = "New" }, RemoveButton = new Button { Text = "Remove" }, GenerateButton = new Button { Text = "Generate", DialogResult = DialogResult.OK };
            NewButton.Click += (s, e) => { ReportProfileInformation p = new ReportProfileInformation(++Reports.ReportProfileCounter) { EnableProfile = true }; Reports.ReportProfileList.Add(p); Fill(p); };
            RemoveButton.Click += (s, e) => { ReportProfileInformation p = Selected; if (p != null && !p.ReadOnly) { Reports.ReportProfileList.Remove(p); Fill(null); } };
            Editor.Controls.AddRange(new Control[] { NameTextBox, TypeComboBox, EnableCheckBox, PDFCheckBox, ExcelCheckBox, EMailCheckBox, AllUnitsCheckBox,
                ManualReportRadioButton, ManualReportFromDateTimePicker, ManualReportToDateTimePicker, NewButton, RemoveButton, GenerateButton });
            Controls.Add(Editor);
            Controls.Add(ProfilesListBox);
            ProfilesListBox.SelectedIndexChanged += (s, e) => ShowProfile();
            foreach (Control c in new Control[] { NameTextBox, TypeComboBox, EnableCheckBox, PDFCheckBox, ExcelCheckBox, EMailCheckBox })
                c.Leave += (s, e) => StoreProfile();
            FormClosing += (s, e) => StoreProfile();
            Fill(null);
        }

        private ReportProfileInformation Selected { get { return ProfilesListBox.SelectedItem as ReportProfileInformation; } }

        private void Fill(ReportProfileInformation Select)
        {
            ProfilesListBox.Items.Clear();
            ProfilesListBox.Items.AddRange(Reports.ReportProfileList.Where(p => !p.RemovedProfile).ToArray());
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
            AllUnitsCheckBox.Checked = p.AllLoggers;
        }

        private void StoreProfile()
        {
            ReportProfileInformation p = Selected;
            if (p == null || p.ReadOnly) return;
            p.Name = NameTextBox.Text;
            if (TypeComboBox.SelectedItem != null) p.ReportType = (ReportTypeEnum)TypeComboBox.SelectedItem;
            p.EnableProfile = EnableCheckBox.Checked;
            p.PDF = PDFCheckBox.Checked;
            p.Excel = ExcelCheckBox.Checked;
            p.EmailGenerated = EMailCheckBox.Checked;
        }

        public ReportProfileInformation GetReportProfileInfoToGenerate()
        {
            StoreProfile();
            return Selected;
        }

        public void UpdatedAndGetUnitList()
        {
            if (Selected != null) Selected.UpdateDeviceLists();
        }
    }
}
