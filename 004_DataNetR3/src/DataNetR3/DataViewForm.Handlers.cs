/*
 * Runs a data view in one of two modes: the history view of loaded data and saved projects, or the
 * online graph of a single logger, which a two-second timer refreshes. Index 0 of PlotInfoArray is
 * a placeholder, and data plot i is drawn as scatterGraph1.Plots[i], so the legends, the sensor
 * list, the time-stamp plots and the alarm lines all use that index. DataPlots yields only real
 * plots, and the table, statistics, dew point, F0, MKT and histogram are all computed from it.
 * Temperature results are worked out in °C from the sensor samples and then turned into the view's
 * unit.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Windows.Forms;
using DataNetBase;
using DataNetBase.Devices;
using DataNetBase.Report;
using DataNetBase.Sensors;
using NationalInstruments;
using NationalInstruments.UI;

namespace DataNetR3
{
    // The data view's state, constructors, handlers and the members the main window calls: the
    // history view (loaded data and projects) and the online graph of one logger.
    public partial class DataViewForm
    {
        /// <summary>
        /// Which axis the mouse is over; None means a press in the graph does not scroll an axis.
        /// </summary>
        private enum AxisEnum { None, AxisX, AxisY1, AxisY2 }

        internal event InfoMessageEventHandler InfoMessageEvent;
        /// <summary>
        /// The loggers shown in the history view; a project file stores this list together with
        /// GraphInfoArray.
        /// </summary>
        internal DeviceList<GenericLogger> DataDeviceList = new DeviceList<GenericLogger>();
        internal bool NeedsToBeSaved;
        private SList<GraphInformation> GraphInfoArray = new SList<GraphInformation>();
        /// <summary>
        /// Slot 0 is a placeholder so that plot indices match the graph's plot indices; the real
        /// plots start at 1.
        /// </summary>
        private List<PlotInformation> PlotInfoArray = new List<PlotInformation> { new PlotInformation(0) };
        private List<PlotInformation> BackupOfPlotInfoArray;
        private bool CelsiusMode;
        private readonly bool LoadedDataDevices;
        private GenericLogger DeviceInfoToDisplay;
        private SensorInformation SensorInfoToDisplay;
        private SensorHistogramInformation ReportSensorHistogramInfo;
        /// <summary>
        /// Begins as an empty range (MaxValue to MinValue); the checks MinimumX &lt; MaximumX hold
        /// only once data has widened it.
        /// </summary>
        private double MinimumX = double.MaxValue, MaximumX = double.MinValue;
        private bool BarGraphMode, ShowCursorLabel, ShowPlotListView1, ShowPlotListView2, ScrollAxis, inUpdateOnlineDataGraph;
        private double[] BarGraphCursorXArray = new double[2], BarGraphCursorYArray = new double[2];
        /// <summary>
        /// -1 means no plot or point has been picked with the mouse.
        /// </summary>
        private int MouseDownOnPlotIndex = -1, MouseDownOnPointIndex = -1, SecondAxisIndex = -1;
        private Point MouseDownLocation;
        private ScatterPlot CurrentSecondAxisPlot;
        private AxisEnum MouseHoverOverAxis = AxisEnum.None;
        private Cursor CurrentCursor = Cursors.Default;
        /// <summary>
        /// Legend entries for plot indices up to 8 go in the first list and the rest in the second;
        /// the time-stamp plot of data plot i is at graph plot 21 + i - 1.
        /// </summary>
        private readonly int MaximumNumberPlots = 16, NumberOfPlotsInLegends = 8, TimeStampFirstPlotIndex = 21;
        /// <summary>
        /// Ticks every 2000 ms; it is started only for the online view, in Load, and stopped when
        /// the form closes.
        /// </summary>
        private readonly Timer OnlineUpdateTimer = new Timer { Interval = 2000 };

        /// <summary>The history view.</summary>
        internal DataViewForm(bool CelsiusMode)
        {
            this.CelsiusMode = CelsiusMode;
            // Marks the instance as the history view; the online constructor leaves this false.
            LoadedDataDevices = true;
            InitializeComponent();
        }

        /// <summary>The online graph of a logger, with the sensor to show first.</summary>
        internal DataViewForm(GenericLogger LoggerInfo, SensorInformation SensorInfo, bool CelsiusMode)
        {
            this.CelsiusMode = CelsiusMode;
            DeviceInfoToDisplay = LoggerInfo;
            SensorInfoToDisplay = SensorInfo;
            InitializeComponent();
            // A tick redraws only while the Update button is checked, so unchecking it freezes the
            // graph without stopping the timer.
            OnlineUpdateTimer.Tick += (s, e) => { if (GraphToolStripUpdateButton.Checked) UpdateOnlineDataGraph(); };
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Writes the two fields under fixed names; a reader must use the same names.
            info.AddValue("DataDeviceList", DataDeviceList);
            info.AddValue("GraphInfoArray", GraphInfoArray);
        }

        public void OnDeserialization(object sender) { }

        #region Called by the main window
        internal void ShowHistoryData(DeviceList<GenericLogger> Devices, SList<GraphInformation> Graphs, DateTime FromDate)
        {
            DataDeviceList = Devices;
            // A null graph list becomes an empty one, so later code never has to check for null.
            GraphInfoArray = Graphs ?? new SList<GraphInformation>();
            DataTreeView.Nodes.Clear();
            foreach (GenericLogger Device in DataDeviceList)
            {
                TreeNode DeviceNode = DataTreeView.Nodes.Add(Device.GetCommentSerialNumberString());
                DeviceNode.Tag = Device;
                // Only sensors with processed samples get a node; each node's Tag holds its logger
                // or sensor, which the selection and delete handlers rely on.
                foreach (SensorInformation Sensor in Device.SensorInfoList.Where(s => s.ProcessedSampleTimeArray != null && s.ProcessedSampleTimeArray.Count > 0))
                {
                    Sensor.SensorTreeNode = DeviceNode.Nodes.Add(Sensor.SensorName);
                    Sensor.SensorTreeNode.Tag = Sensor;
                }
            }
            DataTreeView.ExpandAll();
            // The graph, table and statistics are all rebuilt from the new list; the view counts
            // as changed until it is saved.
            DisplayLoadedDataOnGraph();
            FillTable();
            FillStatisticsTable();
            NeedsToBeSaved = true;
        }

        internal void RemoveAllDataFromControls()
        {
            // Called as the same Pre/Post pair as when plots are added, so the graph is cleared in
            // the same way before the lists are replaced.
            PreGraphUpdate(true);
            PostGraphUpdate();
            DataTreeView.Nodes.Clear();
            MyEnhancedTable.Rows.Clear();
            StatisticsTable.Rows.Clear();
            DataDeviceList = new DeviceList<GenericLogger>();
            GraphInfoArray = new SList<GraphInformation>();
            NeedsToBeSaved = false;
        }

        internal void SaveProject(string FileName)
        {
            // The loggers are written with their samples, as in their data files.
            foreach (GenericLogger Device in DataDeviceList) Device.BeginSerialization();
            DataDeviceList.SerializableDataFile = true;
            using (FileStream Stream = File.Create(FileName))
                new BinaryFormatter().Serialize(Stream, new object[] { DataDeviceList, GraphInfoArray });
            NeedsToBeSaved = false;
        }

        internal void LoadProject(string FileName)
        {
            object[] Project;
            using (FileStream Stream = File.OpenRead(FileName))
                Project = (object[])new BinaryFormatter().Deserialize(Stream);
            // An unreadable file or a different layout throws from Deserialize or from the casts,
            // and no view data has changed by then.
            ShowHistoryData((DeviceList<GenericLogger>)Project[0], (SList<GraphInformation>)Project[1], DateTime.MinValue);
            // Reset after ShowHistoryData, which marks the view as changed, so a freshly loaded
            // project does not count as unsaved.
            NeedsToBeSaved = false;
        }

        internal void UpdateGridState() { ToggleGrid(); }

        internal void UpdateCFRModePrivileges()
        {
            // Export is allowed outside CFR mode, or in CFR mode only when the current user holds
            // the export privilege.
            bool Export = !SettingsFile.BaseSettings.CFRMode || SettingsFile.CFRDB.UserHasPrivilege(CFR.DataBasePrivileges.OFFLINE_VIEW_EXPORT);
            ExportToExcelToolStripButton.Enabled = Export;
        }

        /// <summary>Writes the data table to a CSV file; Excel reads it as well.</summary>
        internal void ExportToExcelOrCSV(bool CSV)
        {
            // Both choices write the same comma-separated text; only the filter label differs.
            using (SaveFileDialog Dialog = new SaveFileDialog { Filter = CSV ? "CSV (*.csv)|*.csv" : "Excel (*.csv)|*.csv" })
            {
                if (Dialog.ShowDialog(this) != DialogResult.OK) return;
                // The table is rebuilt first so the file matches the current plots even if the
                // table tab was never opened.
                FillTable();
                StringBuilder Csv = new StringBuilder();
                // The first line holds the column headers, each in double quotes; each later line
                // holds one table row with every value quoted and the grid's empty new row
                // skipped.
                Csv.AppendLine(string.Join(",", MyEnhancedTable.Columns.Cast<DataGridViewColumn>().Select(c => "\"" + c.HeaderText + "\"")));
                foreach (DataGridViewRow Row in MyEnhancedTable.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow))
                    Csv.AppendLine(string.Join(",", Row.Cells.Cast<DataGridViewCell>().Select(c => "\"" + c.Value + "\"")));
                File.WriteAllText(Dialog.FileName, Csv.ToString());
            }
        }

        /// <summary>
        /// Skips the placeholder at index 0 and any slot without a sensor.
        /// </summary>
        private IEnumerable<PlotInformation> DataPlots { get { return PlotInfoArray.Skip(1).Where(p => p.SensorInfo != null); } }

        private static bool IsTemperature(PlotInformation Plot) { return Plot.SensorInfo.IsTemperatureSensor(); }

        /// <summary>A plot's values in °C: a temperature plot holds the view's unit, its sensor the °C samples it was drawn from.</summary>
        private static IEnumerable<double> Celsius(PlotInformation Plot) { return IsTemperature(Plot) ? Plot.SensorInfo.SampleValueArray.Take(Plot.YDataArray.Length).Select(v => (double)v) : Plot.YDataArray; }

        /// <summary>A °C result in the view's unit.</summary>
        private double ViewUnit(double Value) { return CelsiusMode ? Value : TemperatureConverter.CelsiusToFahrenheit(Value); }

        /// <summary>The time of a graph X value (DataConverter's seconds, as the plots are filled).</summary>
        private static DateTime Time(double X) { return (DateTime)DataConverter.Convert(X, typeof(DateTime)); }

        /// <summary>Dew point (Magnus formula) from each logger's temperature and humidity.</summary>
        internal void CreatDewPointPlot()
        {
            StringBuilder Result = new StringBuilder();
            // Each logger is treated once; its first temperature plot and its first humidity plot
            // (HUMIDITY or INTERNAL_RH) are paired, and a logger missing either is skipped.
            foreach (GenericLogger Logger in DataPlots.Select(p => p.LoggerInfo).Distinct())
            {
                PlotInformation T = DataPlots.FirstOrDefault(p => p.LoggerInfo == Logger && IsTemperature(p));
                PlotInformation H = DataPlots.FirstOrDefault(p => p.LoggerInfo == Logger && (p.SensorInfo.SensorType == SensorTypeEnum.HUMIDITY || p.SensorInfo.SensorType == SensorTypeEnum.INTERNAL_RH));
                if (T == null || H == null) continue;
                // Humidity is floored at 0.1 % so the logarithm stays finite; e.g. t = 20 °C and h
                // = 50 % give g ≈ -0.693 + 1.339 = 0.646 and a dew point of 243.12 × 0.646 /
                // (17.62 - 0.646) ≈ 9.3 °C.
                List<double> DewPoints = Celsius(T).Zip(H.YDataArray, (t, h) => { double g = Math.Log(Math.Max(h, 0.1) / 100) + 17.62 * t / (243.12 + t); return 243.12 * g / (17.62 - g); }).ToList();
                // Only the lowest and highest dew point are reported, converted to the view's unit
                // and shown to one decimal place.
                Result.AppendLine(Logger.GetCommentSerialNumberString() + ": " + ViewUnit(DewPoints.Min()).ToString("0.0") + " - " + ViewUnit(DewPoints.Max()).ToString("0.0") + " " + T.SensorInfo.SensorUnitString(CelsiusMode));
            }
            MessageBox.Show(this, Result.ToString(), SettingsFile.BaseSettings.ProductName);
        }

        /// <summary>F0 = sum of dt (minutes) x 10^((T - Tref) / z) over each temperature plot.</summary>
        internal void CreatFOPasteurizationPlot()
        {
            // Both parameters come from the options in °C, to match the Celsius samples.
            double Tref = SettingsFile.DataNetSettings.FunctionsParameters.ReferenceTemperature, z = SettingsFile.DataNetSettings.FunctionsParameters.TemperatureOfBacteriumDeath;
            StringBuilder Result = new StringBuilder();
            foreach (PlotInformation Plot in DataPlots.Where(IsTemperature))
            {
                double F0 = 0;
                double[] T = Celsius(Plot).ToArray();
                // Each interval is weighted by the temperature at its later sample, so the first
                // sample adds nothing; e.g. with Tref 70 and z 10, one minute ending at 80 °C adds
                // 1 × 10^1 = 10.
                for (int i = 1; i < T.Length; i++)
                    F0 += (Time(Plot.XDataArray[i]) - Time(Plot.XDataArray[i - 1])).TotalMinutes * Math.Pow(10, (T[i] - Tref) / z);
                Result.AppendLine(Plot.LoggerInfo.GetCommentSerialNumberString() + " " + Plot.SensorInfo.SensorName + ": F0 = " + F0.ToString("0.00"));
            }
            MessageBox.Show(this, Result.ToString(), SettingsFile.BaseSettings.ProductName);
        }

        /// <summary>Mean kinetic temperature of each temperature plot with the options' activation energy.</summary>
        internal void CalculateMKT()
        {
            // Activation energy in kJ/mol × 1000 / gas constant gives ΔH/R in kelvin; e.g. 83.144
            // kJ/mol gives about 10000 K.
            double DeltaHOverR = SettingsFile.DataNetSettings.FunctionsParameters.MKTActivationEnergy * 1000 / 8.314472;
            StringBuilder Result = new StringBuilder();
            // Plots without points are skipped, because the mean below divides by the point count.
            foreach (PlotInformation Plot in DataPlots.Where(p => IsTemperature(p) && p.YDataArray.Length > 0))
            {
                double Sum = Celsius(Plot).Sum(t => Math.Exp(-DeltaHOverR / (t + 273.15)));
                // The mean of exp(-ΔH/R / T) is taken back to a temperature; a constant 25 °C
                // yields exp(-ΔH/R / 298.15), so -ln gives ΔH/R / 298.15 and the result is 298.15
                // - 273.15 = 25 °C.
                double MKT = DeltaHOverR / -Math.Log(Sum / Plot.YDataArray.Length) - 273.15;
                Result.AppendLine(Plot.LoggerInfo.GetCommentSerialNumberString() + " " + Plot.SensorInfo.SensorName + ": MKT = " + ViewUnit(MKT).ToString("0.00") + " " + Plot.SensorInfo.SensorUnitString(CelsiusMode));
            }
            MessageBox.Show(this, Result.ToString(), SettingsFile.BaseSettings.ProductName);
        }

        /// <summary>The histogram of the plot the first cursor is on, or of the first plot.</summary>
        internal void CreatHistogramPlot()
        {
            // Takes the first data plot and its full sample range; nothing happens when no data
            // plot exists.
            PlotInformation Plot = DataPlots.FirstOrDefault();
            if (Plot != null) CreatHistogramPlot(Plot.LoggerInfo, Plot.SensorInfo, 0, Plot.YDataArray.Length);
        }

        /// <summary>Shows the samples Start..Start+Count of a sensor as a ten-bin bar graph.</summary>
        private void CreatHistogramPlot(GenericLogger DeviceInfo, SensorInformation SensorInfo, int Start, int Count)
        {
            // The plot is found by reference to the sensor; an unknown sensor or an empty range
            // draws nothing.
            PlotInformation Plot = PlotInfoArray.FirstOrDefault(p => p.SensorInfo == SensorInfo);
            if (Plot == null || Count <= 0) return;
            double[] Values = Plot.YDataArray.Skip(Start).Take(Count).ToArray();
            // Ten equal bins from the minimum to the maximum; the width is at least double.Epsilon
            // so that equal values do not produce a zero width.
            double Min = Values.Min(), Width = Math.Max((Values.Max() - Min) / 10, double.Epsilon);
            double[] X = Enumerable.Range(0, 10).Select(i => Min + Width * i).ToArray();
            // Bins are half-open [x, x + Width), but the last bin also takes every value at or
            // above its start, so the maximum is counted; e.g. values 0 to 10 give width 1, and
            // both 9 and 10 fall in the last bin.
            double[] Y = X.Select(x => (double)Values.Count(v => v >= x && (v < x + Width || x == X[9]))).ToArray();
            ToggleBarGraph(true);
            // The bar graph uses graph plot 1 after bar mode is switched on.
            scatterGraph1.Plots[1].PlotXY(X, Y);
            scatterGraph1.Plots[1].Visible = true;
        }
        #endregion

        #region Graph helpers
        private void AutoScaleAxes(bool ShowAllDataAndAlarmLevelsScale, bool OnlineDataDontChangeTheScale)
        {
            // The X range is set only when at least one data plot exists and the range has been
            // widened past its empty starting values.
            if (PlotInfoArray.Count > 1 && MinimumX < MaximumX)
                scatterGraph1.XAxes[0].Range = new Range(MinimumX, MaximumX);
            // Every data plot's Y axis is updated with the same online flag; the first argument
            // does not affect this.
            for (int i = 1; i < PlotInfoArray.Count; i++)
                UpdateYAxes(i, OnlineDataDontChangeTheScale);
        }

        private void ToggleGrid()
        {
            scatterGraph1.XAxes[0].MajorDivisions.GridVisible = GraphToolStripGridButton.Checked;
            // All Y axes, including ones not shown, follow the Grid button.
            foreach (YAxis Axis in scatterGraph1.YAxes)
                Axis.MajorDivisions.GridVisible = GraphToolStripGridButton.Checked;
        }

        /// <summary>The alarm and warning lines of the sensor of PlotIndex, across the X range.</summary>
        private void ShowAlarmLevels(bool Show, int PlotIndex)
        {
            SensorInformation Sensor = PlotIndex < PlotInfoArray.Count ? PlotInfoArray[PlotIndex].SensorInfo : null;
            // The four lines and the two arrays below run in the same order: high alarm, high
            // warning, low alarm, low warning.
            ScatterPlot[] Lines = { AlarmHigh, WarningHigh, AlarmLow, WarningLow };
            // With no sensor, or an index past the list, every line is inactive and so hidden.
            bool[] Active = Sensor == null ? new bool[4] : new[] { Sensor.ActiveHighAlarm, Sensor.ActiveHighWarning, Sensor.ActiveLowAlarm, Sensor.ActiveLowWarning };
            double[] Levels = Sensor == null ? new double[4] : new double[] { Sensor.HighAlarmValue, Sensor.HighWarningValue, Sensor.LowAlarmValue, Sensor.LowWarningValue };
            for (int i = 0; i < Lines.Length; i++)
            {
                // A line is shown only when requested, active on the sensor, and the X range is
                // valid.
                Lines[i].Visible = Show && Active[i] && MinimumX < MaximumX;
                if (!Lines[i].Visible) continue;
                // Each line is moved to the plot's Y axis so the level is drawn on the same scale
                // as the data, as a horizontal segment across the full X range.
                Lines[i].YAxis = scatterGraph1.Plots[PlotIndex].YAxis;
                Lines[i].PlotXY(new[] { MinimumX, MaximumX }, new[] { Levels[i], Levels[i] });
            }
        }

        private void UpdateAlarmLevels()
        {
            // The alarm lines follow plot 1 whenever any data plot exists and are hidden
            // otherwise.
            ShowAlarmLevels(PlotInfoArray.Count > 1, 1);
        }

        private void AddPlotLegend(int PlotIndex, SensorInformation SensorInfo)
        {
            // Plots with an index up to 8 go in the first legend and the rest in the second; the
            // item's colour is taken from the plot's line.
            ListView Legend = PlotIndex <= NumberOfPlotsInLegends ? PlotListView1 : PlotListView2;
            Legend.Items.Add(new ListViewItem(SensorInfo.SensorName) { ForeColor = scatterGraph1.Plots[PlotIndex].LineColor, Tag = PlotIndex });
            // The flag records that the legend has entries, so ArrangeGraphTabPageControls can
            // show it again later.
            if (Legend == PlotListView1) ShowPlotListView1 = Legend.Visible = true; else ShowPlotListView2 = Legend.Visible = true;
        }

        private void UpdatePlotLegend(int PlotIndex, SensorInformation SensorInfo)
        {
            foreach (ListView Legend in new[] { PlotListView1, PlotListView2 })
                foreach (ListViewItem Item in Legend.Items)
                    if ((int)Item.Tag == PlotIndex) Item.Text = SensorInfo.SensorName;
        }

        private void DisplayOrNotAnOnlinePlot(ListViewItem Item, int PlotIndex)
        {
            scatterGraph1.Plots[PlotIndex].Visible = !scatterGraph1.Plots[PlotIndex].Visible;
        }

        private void ArrangeGraphTabPageControls()
        {
            // A legend is shown only when it has entries and the Legend button is checked.
            PlotListView1.Visible = ShowPlotListView1 && GraphToolStripLegendButton.Checked;
            PlotListView2.Visible = ShowPlotListView2 && GraphToolStripLegendButton.Checked;
            DataTreeView.Visible = GraphToolStripTreeButton.Checked;
            CursorLabel.Visible = ShowCursorLabel;
        }

        private void ArrangeTabPagesControls()
        {
            ArrangeGraphTabPageControls();
        }

        /// <summary>The Y axis of the plot the cursor is on is shown on the right.</summary>
        private void UpdateSecondAxis()
        {
            // Does nothing until a plot has been chosen for the second axis.
            if (CurrentSecondAxisPlot == null) return;
            CurrentSecondAxisPlot.YAxis.Visible = true;
            CurrentSecondAxisPlot.YAxis.Position = YAxisPosition.Right;
        }

        private int GetSensorTreeViewImageIndex(SensorInformation SensorInfo, bool Displayed)
        {
            // Image 1 marks a displayed sensor and image 0 one that is not; the sensor itself does
            // not affect the choice.
            return Displayed ? 1 : 0;
        }

        /// <summary>One row per sample time of any plot, in time order; one column per plot, with its value at that time.</summary>
        private void FillTable()
        {
            MyEnhancedTable.Rows.Clear();
            MyEnhancedTable.Columns.Clear();
            List<PlotInformation> Plots = DataPlots.ToList();
            // With no data plots the table is left completely empty, without even the Time column.
            if (Plots.Count == 0) return;
            MyEnhancedTable.Columns.Add("Time", "Time");
            foreach (PlotInformation Plot in Plots)
                MyEnhancedTable.Columns.Add("", Plot.LoggerInfo.Comment + " " + Plot.SensorInfo.SensorName);
            // Each plot becomes an X-to-Y map; when one X occurs twice only its first value is
            // kept.
            List<Dictionary<double, double>> Values = Plots.Select(p => p.XDataArray.Zip(p.YDataArray, (x, y) => new { x, y }).GroupBy(v => v.x).ToDictionary(g => g.Key, g => g.First().y)).ToList();
            // Rows are the sorted union of all plots' X values; a plot with no sample at that time
            // gets an empty cell, and values use the sensor's format string.
            foreach (double X in Values.SelectMany(v => v.Keys).Distinct().OrderBy(x => x))
                MyEnhancedTable.Rows.Add(new object[] { Time(X).ToString("g") }.Concat(Plots.Select((p, k) => (object)(Values[k].ContainsKey(X) ? Values[k][X].ToString(p.SensorInfo.FormatString) : ""))).ToArray());
        }

        private void FillStatisticsTable()
        {
            StatisticsTable.Rows.Clear();
            // One row per plot that has points, with serial number, comment, sensor, minimum,
            // maximum, average, first and last time, and point count.
            foreach (PlotInformation Plot in DataPlots.Where(p => p.YDataArray.Length > 0))
                StatisticsTable.Rows.Add(Plot.LoggerInfo.SerialNumber, Plot.LoggerInfo.Comment, Plot.SensorInfo.SensorName, Plot.YDataArray.Min().ToString(Plot.SensorInfo.FormatString),
                    Plot.YDataArray.Max().ToString(Plot.SensorInfo.FormatString), Plot.YDataArray.Average().ToString(Plot.SensorInfo.FormatString),
                    Time(Plot.XDataArray.First()).ToString("g"), Time(Plot.XDataArray.Last()).ToString("g"), Plot.YDataArray.Length);
        }
        #endregion

        #region Handlers
        private void DataViewForm_Load(object sender, EventArgs e)
        {
            GraphToolStripTreeButton.Checked = GraphToolStripLegendButton.Checked = true;
            // Only the online view has a logger to show; it is drawn at once and then refreshed by
            // the timer.
            if (DeviceInfoToDisplay != null)
            {
                GraphToolStripUpdateButton.Checked = true;
                UpdateOnlineDataGraph();
                OnlineUpdateTimer.Start();
            }
            ArrangeTabPagesControls();
        }

        private void DataViewForm_VisibleChanged(object sender, EventArgs e) { if (Visible) ArrangeTabPagesControls(); }
        private void DeviceDataViewForm_FormClosing(object sender, FormClosingEventArgs e) { OnlineUpdateTimer.Stop(); }
        private void DeviceDataViewTabs_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The table and statistics are rebuilt only when their tab is opened, so they reflect
            // the plots at that moment.
            if (DeviceDataViewTabs.SelectedTab == TableTabPage) FillTable();
            else if (DeviceDataViewTabs.SelectedTab == StatisticsTabPage) FillStatisticsTable();
        }

        private void DataTreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // A logger node carries the logger itself, and a sensor node finds it through its
            // parent; any other node is ignored.
            GenericLogger Logger = (e.Node.Tag as GenericLogger) ?? (e.Node.Parent == null ? null : e.Node.Parent.Tag as GenericLogger);
            if (Logger == null) return;
            PreGraphUpdate(true);
            // A sensor node adds only that sensor's plot, while a logger node adds all of its
            // sensors.
            foreach (SensorInformation Sensor in e.Node.Tag is SensorInformation ? new List<SensorInformation> { (SensorInformation)e.Node.Tag } : Logger.SensorInfoList.ToList())
                AddPlotToGraph(Logger, Sensor, true);
            PostGraphUpdate();
        }

        private void DataTreeView_DeviceMouseClick(object sender, TreeNodeMouseClickEventArgs e) { DataTreeView.SelectedNode = e.Node; }
        /// <summary>
        /// Only graph nodes can be renamed.
        /// </summary>
        private void DataTreeView_BeforeLabelEdit(object sender, NodeLabelEditEventArgs e) { e.CancelEdit = !(e.Node.Tag is GraphInformation); }
        /// <summary>
        /// A null label means the edit ended without a change, and the graph keeps its name.
        /// </summary>
        private void DataTreeView_AfterLabelEdit(object sender, NodeLabelEditEventArgs e) { if (e.Label != null && e.Node.Tag is GraphInformation) ((GraphInformation)e.Node.Tag).GraphName = e.Label; }
        private void RenameTreeNodeToolStripMenuItem_Click(object sender, EventArgs e) { if (DataTreeView.SelectedNode != null) DataTreeView.SelectedNode.BeginEdit(); }
        private void DeleteTreeNodeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            TreeNode Node = DataTreeView.SelectedNode;
            if (Node == null) return;
            // Graph and logger nodes are also removed from their lists; any other node is removed
            // from the tree only.
            if (Node.Tag is GraphInformation) GraphInfoArray.Remove((GraphInformation)Node.Tag);
            if (Node.Tag is GenericLogger) DataDeviceList.Remove((GenericLogger)Node.Tag);
            Node.Remove();
            NeedsToBeSaved = true;
        }

        private void GraphToolStripTreeButton_Click(object sender, EventArgs e) { GraphToolStripTreeButton.Checked = !GraphToolStripTreeButton.Checked; ArrangeGraphTabPageControls(); }
        private void GraphToolStripLegendButton_CheckedChanged(object sender, EventArgs e) { ArrangeGraphTabPageControls(); }
        private void GraphToolStripAutoscaleButton_Click(object sender, EventArgs e) { AutoScaleAxes(true, false); }
        private void GraphToolStripZoomButton_Click(object sender, EventArgs e) { ZoomMode(GraphToolStripZoomButton.Checked = !GraphToolStripZoomButton.Checked); }
        private void GraphToolStripPanButton_Click(object sender, EventArgs e) { PanMode(GraphToolStripPanButton.Checked = !GraphToolStripPanButton.Checked); }
        private void GraphToolStripCursorButton_Click(object sender, EventArgs e) { CursorMode(0, GraphToolStripCursorButton.Checked = !GraphToolStripCursorButton.Checked); }
        private void GraphToolStripCursor2Button_Click(object sender, EventArgs e) { CursorMode(1, GraphToolStripCursor2Button.Checked = !GraphToolStripCursor2Button.Checked); }
        private void GraphToolStripGridButton_Click(object sender, EventArgs e) { GraphToolStripGridButton.Checked = !GraphToolStripGridButton.Checked; ToggleGrid(); }
        private void ShowHideTimeStampsToolStripButton_Click(object sender, EventArgs e)
        {
            ShowHideTimeStampsToolStripButton.Checked = !ShowHideTimeStampsToolStripButton.Checked;
            // The time-stamp plot of data plot i is graph plot 21 + i - 1; they are all shown or
            // hidden together.
            for (int i = 1; i < PlotInfoArray.Count; i++) scatterGraph1.Plots[TimeStampFirstPlotIndex + i - 1].Visible = ShowHideTimeStampsToolStripButton.Checked;
        }

        private void GraphToolStripCopyButton_Click(object sender, EventArgs e) { CopyGraphToClipboard(scatterGraph1, scatterGraph1.Width, scatterGraph1.Height); }
        /// <summary>
        /// The graph is copied before the data is cleared.
        /// </summary>
        private void GraphToolStripCutButton_Click(object sender, EventArgs e) { CopyGraphToClipboard(scatterGraph1, scatterGraph1.Width, scatterGraph1.Height); RemoveAllDataFromControls(); }
        private void GraphToolStripSaveGraph_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog Dialog = new SaveFileDialog { Filter = "PNG (*.png)|*.png" })
                if (Dialog.ShowDialog(this) == DialogResult.OK) scatterGraph1.ToImage().Save(Dialog.FileName);
        }

        private void GraphToolStripPrintButton_Click(object sender, EventArgs e)
        {
            // The printer gets the plot list and the header text together with the graph.
            using (CWGraphPrinter Printer = new CWGraphPrinter(scatterGraph1, PlotInfoArray, GraphHeaderTextBox.Text)) Printer.Print();
        }

        private void GraphToolStripPropertiesButton_Click(object sender, EventArgs e) { }
        private void GraphToolStripUpdateButton_CheckStateChanged(object sender, EventArgs e) { if (GraphToolStripUpdateButton.Checked) UpdateOnlineDataGraph(); }
        private void GraphToolStripSensorList_SelectedIndexChanged(object sender, EventArgs e)
        {
            int Selected = GraphToolStripSensorList.SelectedIndex;
            // Index 0 or no selection shows every plot, and index i shows only graph plot i, so
            // the list order must match the plot indices.
            for (int i = 1; i < PlotInfoArray.Count; i++) scatterGraph1.Plots[i].Visible = Selected <= 0 || Selected == i;
            if (Selected > 0) ShowAlarmLevels(true, Selected);
        }

        /// <summary>
        /// The legend item's Tag is the plot index, so selecting an entry shows that plot's alarm
        /// lines.
        /// </summary>
        private void PlotListView_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e) { if (e.IsSelected) ShowAlarmLevels(true, (int)e.Item.Tag); }
        private void PlotListView2_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e) { PlotListView_ItemSelectionChanged(sender, e); }
        private void ExportToExcelToolStripButton_Click(object sender, EventArgs e) { ExportToExcelOrCSV(false); }
        private void ShowOnlyTimeStampsToolStripButton_CheckStateChanged(object sender, EventArgs e) { FillTable(); }
        private void TableToolStripPrintButton_Click(object sender, EventArgs e) { PrintControl(MyEnhancedTable); }
        private void StatisticsTableToolStripPrintButton_Click(object sender, EventArgs e) { PrintControl(StatisticsTable); }
        private void TableTabPage_SizeChanged(object sender, EventArgs e) { }
        private void StatisticsTabPage_SizeChanged(object sender, EventArgs e) { }

        private Bitmap PrintImage;
        private void PrintControl(Control Table)
        {
            // The control is captured at its current on-screen size; the print handler draws this
            // one image on a single page.
            PrintImage = new Bitmap(Table.Width, Table.Height);
            Table.DrawToBitmap(PrintImage, new Rectangle(Point.Empty, PrintImage.Size));
            using (PrintDialog Dialog = new PrintDialog { Document = MyPrintDocument })
                if (Dialog.ShowDialog(this) == DialogResult.OK) MyPrintDocument.Print();
        }

        private void MyPrintDocument_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {
            // Drawn at the top-left corner of the page margins, at its captured size.
            if (PrintImage != null) e.Graphics.DrawImage(PrintImage, e.MarginBounds.Location);
        }

        private void scatterGraph1_PlotAreaMouseDown(object sender, MouseEventArgs e)
        {
            MouseDownLocation = e.Location;
            int PlotIndex = 0, PointIndex = 0;
            // The picked plot and point are kept only when a point is found; otherwise the
            // previous values stay.
            if (LocateCursorLocation(ref PlotIndex, ref PointIndex)) { MouseDownOnPlotIndex = PlotIndex; MouseDownOnPointIndex = PointIndex; }
        }

        /// <summary>
        /// A press scrolls an axis only when the mouse was over one at that moment.
        /// </summary>
        private void scatterGraph1_MouseDown(object sender, MouseEventArgs e) { ScrollAxis = MouseHoverOverAxis != AxisEnum.None; MouseDownLocation = e.Location; }
        private void scatterGraph1_MouseUp(object sender, MouseEventArgs e) { ScrollAxis = false; }
        private void scatterGraph1_MouseMove(object sender, MouseEventArgs e)
        {
            // While dragging an axis, the offset since the last event is passed, and the location
            // is reset so the next offset is measured from here; otherwise the absolute position
            // is passed.
            if (ScrollAxis && e.Button == MouseButtons.Left) { UpdateAxisScrollCursor(e.X - MouseDownLocation.X, e.Y - MouseDownLocation.Y); MouseDownLocation = e.Location; }
            else UpdateAxisScrollCursor(e.X, e.Y);
        }

        private void scatterGraph1_PlotAreaMouseMove(object sender, MouseEventArgs e) { }
        private void scatterGraph1_PlotAreaMouseHover(object sender, EventArgs e) { }
        private void scatterGraph1_CursorChanged(object sender, EventArgs e) { DisplayCursorPosition(); }
        /// <summary>
        /// A manual zoom unchecks the Autoscale button.
        /// </summary>
        private void scatterGraph1_Zoom(object sender, EventArgs e) { GraphToolStripAutoscaleButton.Checked = false; }
        private void scatterGraph1_KeyDown(object sender, KeyEventArgs e)
        {
            // The Left and Right arrow keys move the cursor one step back or forward.
            if (e.KeyCode == Keys.Left) MoveCursor(-1);
            else if (e.KeyCode == Keys.Right) MoveCursor(1);
        }

        // The mouse-move handlers of the tool strip, tabs and lists show nothing more than the
        // controls' own tooltips.
        private void CursorLabel_MouseMove(object sender, MouseEventArgs e) { }
        private void DataTreeView_MouseMove(object sender, MouseEventArgs e) { }
        private void DeviceDataViewTabs_MouseMove(object sender, MouseEventArgs e) { }
        private void GraphTabPage_MouseMove(object sender, MouseEventArgs e) { }
        private void GraphToolStrip_MouseHover(object sender, EventArgs e) { }
        private void GraphToolStrip_MouseMove(object sender, MouseEventArgs e) { }
        private void GraphToolStripAutoscaleButton_MouseMove(object sender, MouseEventArgs e) { }
        private void GraphToolStripCopyButton_MouseMove(object sender, MouseEventArgs e) { }
        private void GraphToolStripCursor2Button_MouseMove(object sender, MouseEventArgs e) { }
        private void GraphToolStripCursorButton_MouseMove(object sender, MouseEventArgs e) { }
        private void GraphToolStripGridButton_MouseMove(object sender, MouseEventArgs e) { }
        private void GraphToolStripLegendButton_MouseMove(object sender, MouseEventArgs e) { }
        private void GraphToolStripPanButton_MouseMove(object sender, MouseEventArgs e) { }
        private void GraphToolStripPrintButton_MouseMove(object sender, MouseEventArgs e) { }
        private void GraphToolStripPropertiesButton_MouseMove(object sender, MouseEventArgs e) { }
        private void GraphToolStripSaveGraph_MouseMove(object sender, MouseEventArgs e) { }
        private void GraphToolStripSensorList_MouseMove(object sender, MouseEventArgs e) { }
        private void GraphToolStripTreeButton_MouseMove(object sender, MouseEventArgs e) { }
        private void GraphToolStripUpdateButton_MouseMove(object sender, MouseEventArgs e) { }
        private void GraphToolStripZoomButton_MouseMove(object sender, MouseEventArgs e) { }
        private void ExportToExcelToolStripButton_MouseMove(object sender, MouseEventArgs e) { }
        private void PlotListView1_MouseMove(object sender, MouseEventArgs e) { }
        private void PlotListView2_MouseMove(object sender, MouseEventArgs e) { }
        #endregion
    }
}
