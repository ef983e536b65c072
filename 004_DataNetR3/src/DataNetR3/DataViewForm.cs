/*
 * Manages the scatter graph on the data view form: Y-axis captions, colours and ranges for each
 * sensor plot, up to two cursors with a readout label, zoom and pan modes, the bar-graph toggle
 * and axis-hover cursors. Each plot index in PlotInfoArray maps to a plot in scatterGraph1 and to
 * the Y axis one position after it. Mode switches call each other in a fixed order: zoom and pan
 * cancel autoscale, turn off the other mode and remove the cursors before taking over the graph's
 * interaction mode. The cursor readout is rebuilt from cursor positions and the sensor data of the
 * plot each cursor is attached to. Errors are caught per method and reported through
 * InfoMessageEvent only when debug messages are enabled.
 */
using System;
using System.Windows.Forms;
using DataNetBase.Devices;
using DataNetBase;
using DataNetBase.Settings;
using System.Drawing;
using NationalInstruments;
using NationalInstruments.UI;
using NationalInstruments.UI.WindowsForms;
using DataNetBase.Sensors;
using System.Linq;
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Security;
using CFR;
using DataNetBase.Defintions;
using System.Text;
using System.Windows.Forms.VisualStyles;

namespace DataNetR3
{
    public partial class DataViewForm
    {
        /// <summary>
        /// Sets the caption, colours, divisions and range of the Y axis for one plot. On/off
        /// sensors are forced to a fixed range, autoscaled plots fit their sample span, and other
        /// plots use their stored scale. Out-of-range indexes and plots without a sensor are
        /// ignored.
        /// </summary>
        void UpdateYAxes(int PlotIndex, bool OnlineDataDontChangeTheScale)
        {
            try
            {
                // The plot index must be valid for PlotInfoArray before any graph collection is
                // indexed with it.
                if (PlotIndex < 0 || PlotIndex >= PlotInfoArray.Count)
                    return;

                GenericLogger logger = PlotInfoArray[PlotIndex].LoggerInfo;
                SensorInformation s = PlotInfoArray[PlotIndex].SensorInfo;

                string Title = "";
                // Each plot owns the Y axis one position after its own index, so plot 0 uses axis
                // 1.
                int YAxisIndex = PlotIndex + 1;

                if (s == null)
                    return;

                //Device Name - Sensor Name(Unit)
                if (LoadedDataDevices)
                    Title = ((GenericDevice)logger).Comment + " - ";
                // The caption is the sensor name, with the device comment in front when device
                // data is loaded; the logger is cast to GenericDevice for that comment.
                Title += s.SensorName;

                // On/off and digital sensors get no unit suffix, because their values are states
                // rather than measurements.
                if (s.SensorType == SensorTypeEnum.OnOffAmpereAlarm ||
                    s.SensorType == SensorTypeEnum.DigitalInput ||
                    s.SensorType == SensorTypeEnum.DigitalOutput
                    )
                    scatterGraph1.YAxes[YAxisIndex].Caption = Title;
                else
                    scatterGraph1.YAxes[YAxisIndex].Caption = Title + " (" + s.SensorUnitString(CelsiusMode) + ")";

                // The sensor's tree node takes the plot colour so the tree matches the graph
                // legend.
                if (s.SensorTreeNode != null)
                    s.SensorTreeNode.ForeColor = scatterGraph1.Plots[PlotIndex].LineColor;

                ((NationalInstruments.UI.XYPlot)(this.scatterGraph1.Plots[PlotIndex])).YAxis = this.scatterGraph1.YAxes[YAxisIndex];

                // The caption, labels and ticks all use the plot line colour, so each axis can be
                // matched to its plot by colour.
                scatterGraph1.YAxes[YAxisIndex].CaptionForeColor = scatterGraph1.Plots[PlotIndex].LineColor;
                scatterGraph1.YAxes[YAxisIndex].MajorDivisions.LabelForeColor = scatterGraph1.Plots[PlotIndex].LineColor;
                scatterGraph1.YAxes[YAxisIndex].MajorDivisions.TickColor = scatterGraph1.Plots[PlotIndex].LineColor;
                scatterGraph1.YAxes[YAxisIndex].MinorDivisions.TickColor = scatterGraph1.Plots[PlotIndex].LineColor;

                // The companion plot at TimeStampFirstPlotIndex + PlotIndex shares this plot's Y
                // axis, but only while it is visible.
                if(scatterGraph1.Plots[TimeStampFirstPlotIndex + PlotIndex].Visible)
                    ((NationalInstruments.UI.XYPlot)(this.scatterGraph1.Plots[TimeStampFirstPlotIndex + PlotIndex])).YAxis = ((NationalInstruments.UI.XYPlot)(this.scatterGraph1.Plots[PlotIndex])).YAxis;

                // State sensors show two fixed labels at 0 and 1 in place of numbers, and the
                // major division interval is zeroed.
                if (s.SensorType == SensorTypeEnum.OnOffAmpereAlarm ||
                    s.SensorType == SensorTypeEnum.DigitalInput ||
                    s.SensorType == SensorTypeEnum.DigitalOutput)
                {
                    scatterGraph1.YAxes[YAxisIndex].CustomDivisions.Clear();
                    scatterGraph1.YAxes[YAxisIndex].AutoSpacing = false;

                    scatterGraph1.YAxes[YAxisIndex].CustomDivisions.Add(new AxisCustomDivision(0, SettingsFile.BaseSettings.GetString("MSG427")));
                    scatterGraph1.YAxes[YAxisIndex].CustomDivisions.Add(new AxisCustomDivision(1, SettingsFile.BaseSettings.GetString("MSG072")));
                    scatterGraph1.YAxes[YAxisIndex].MajorDivisions.Interval = 0;

                        // Autoscale is switched off in the plot info itself, so the manual branch
                        // below applies the fixed -0.1..1.1 range, leaving a small margin around
                        // both states.
                        PlotInfoArray[PlotIndex].Autoscale = false;
                        PlotInfoArray[PlotIndex].ScaleMinimum = -0.1;
                        PlotInfoArray[PlotIndex].ScaleMaximum = 1.1;


                }
                else
                {
                    // Clearing the custom divisions matters when a plot's axis previously showed a
                    // state sensor.
                    scatterGraph1.YAxes[YAxisIndex].CustomDivisions.Clear();
                    scatterGraph1.YAxes[YAxisIndex].AutoSpacing = true;
                }


                if (PlotInfoArray[PlotIndex].Autoscale)
                {
                    // Autoscale starts from the recorded minimum and maximum samples, then widens
                    // to include any active alarm limit. For example, samples 20..25 with an
                    // active high alarm at 30 give a span of 20..30.
                    double ScaleDelta = PlotInfoArray[PlotIndex].MaximumSample - PlotInfoArray[PlotIndex].MinimumSample;
                    double ScaleMax = PlotInfoArray[PlotIndex].MaximumSample;
                    double ScaleMin = PlotInfoArray[PlotIndex].MinimumSample;

                    if (PlotInfoArray[PlotIndex].SensorInfo.ActiveHighAlarm &&
                        PlotInfoArray[PlotIndex].SensorInfo.HighAlarmValue > ScaleMax)
                        ScaleMax = PlotInfoArray[PlotIndex].SensorInfo.HighAlarmValue;
                    if (PlotInfoArray[PlotIndex].SensorInfo.ActiveLowAlarm &&
                        PlotInfoArray[PlotIndex].SensorInfo.LowAlarmValue < ScaleMin)
                        ScaleMin = PlotInfoArray[PlotIndex].SensorInfo.LowAlarmValue;

                    ScaleDelta = ScaleMax - ScaleMin;

                    // A span narrower than the plot's minimum display range is padded out to that
                    // range.
                    if (PlotInfoArray[PlotIndex].MinimumRangeToDisplay > ScaleDelta)
                    {
                        // When the span is narrower than MinimumRangeToDisplay, half the shortfall
                        // is added on each side of the scale minimum and maximum. For example,
                        // samples 20..21 with a minimum range of 5 give an axis of 18..23.
                        double MarginDelta = (PlotInfoArray[PlotIndex].MinimumRangeToDisplay - ScaleDelta) / 2;
                        scatterGraph1.YAxes[YAxisIndex].Range = new NationalInstruments.UI.Range(ScaleMin - MarginDelta, ScaleMax + MarginDelta);
                    }
                    else
                    {
                        // Otherwise a margin of 5% of the span is added at each end, plus 1% more
                        // per plot index, so overlapping plots get slightly different scales. For
                        // example, span 10..20 on plot 2 gives a 7% margin and a range of
                        // 9.3..20.7.
                        double SilverMarginMore = 5.0 / 100.0 + (double)PlotIndex * 1.0 / 100.0;
                        scatterGraph1.YAxes[YAxisIndex].Range = new NationalInstruments.UI.Range(ScaleMin - SilverMarginMore * Math.Abs(ScaleDelta), ScaleMax + SilverMarginMore * Math.Abs(ScaleDelta));
                    }
                }
                else
                {
                    // Manual scale applies the stored minimum and maximum as given.
                    scatterGraph1.YAxes[YAxisIndex].AutoSpacing = true;
                    scatterGraph1.YAxes[YAxisIndex].Range = new NationalInstruments.UI.Range(PlotInfoArray[PlotIndex].ScaleMinimum, PlotInfoArray[PlotIndex].ScaleMaximum);
                }

                
            }
            catch (Exception ex)
            {
                // Failures are swallowed; they reach the user only as debug messages.
                if (InfoMessageEvent != null && SettingsFile.BaseSettings.PrintDEBUGMessages)
                    InfoMessageEvent(this, new InfoMessageEventArgs("Error in UpdateYAxes \n" + ex.Message + "\n", false));
            }

        }

        /// <summary>
        /// Any resize of the tab control lays out the tab page controls again.
        /// </summary>
        private void DeviceDataViewTabs_SizeChanged(object sender, EventArgs e)
        {
            ArrangeTabPagesControls();
        }

        /// <summary>
        /// The tab control is resized to fill the form's client area during resizing and again when
        /// resizing ends.
        /// </summary>
        private void DeviceDataViewForm_SizeChanged(object sender, EventArgs e)
        {
            this.DeviceDataViewTabs.Size = this.ClientSize;
        }

        private void DeviceDataViewForm_ResizeEnd(object sender, EventArgs e)
        {
            this.DeviceDataViewTabs.Size = this.ClientSize;
        }

        /// <summary>
        /// Marks every sensor node in the tree as not displayed by turning it gray and giving it
        /// the not-displayed image, then does the same for graph nodes.
        /// </summary>
        private void ChangeCurrentlyDisplayedTreeNodesToNotDisplayed()
        {
            foreach(PlotInformation PlotInfo in PlotInfoArray)
            {
                // Plot entries, their sensor and the sensor's tree node may each be null; those
                // entries are skipped.
                if (PlotInfo != null && PlotInfo.SensorInfo != null &&
                    PlotInfo.SensorInfo.SensorTreeNode != null)
                {
                    PlotInfo.SensorInfo.SensorTreeNode.ForeColor = Color.FromArgb(255, 160, 160, 160);
                    // Both the normal and the selected image are set, so the node looks the same
                    // whether or not it is selected.
                    PlotInfo.SensorInfo.SensorTreeNode.SelectedImageIndex = PlotInfo.SensorInfo.SensorTreeNode.ImageIndex = GetSensorTreeViewImageIndex(PlotInfo.SensorInfo, false);
                }
                    
            }

            ChangeCurrentlyDisplayedGraphToNotDisplayed();

        }


        /// <summary>
        /// Resets the image of every graph tree node to index 11; it does nothing if there is no
        /// graph list yet.
        /// </summary>
        private void ChangeCurrentlyDisplayedGraphToNotDisplayed()
        {
            if (GraphInfoArray == null)
                return;

            foreach (GraphInformation GraphInfo in GraphInfoArray)
            {
                if(GraphInfo.GraphTreeNode != null)
                    GraphInfo.GraphTreeNode.SelectedImageIndex = GraphInfo.GraphTreeNode.ImageIndex = 11;
            }
        }

        /// <summary>
        /// Switches plot 1 between a stepped bar (bin fill) display and a plain line; asking for
        /// the current mode does nothing.
        /// </summary>
        private void ToggleBarGraph(bool EnableBarGraph)
        {
            if (EnableBarGraph == BarGraphMode)
                return;

            // Pending window messages are processed before the switch.
            Application.DoEvents();

            // Cursors are removed because DisplayCursorPosition reads cursor X positions as plain
            // numbers in bar mode but as dates in line mode.
            ExitCursorMode();

            BarGraphMode = EnableBarGraph;
            if (EnableBarGraph)
            {
                scatterGraph1.Plots[1].FillMode = PlotFillMode.Bins;
                scatterGraph1.Plots[1].LineStep = LineStep.XYStep;
            }
            else
            {
                scatterGraph1.Plots[1].FillMode = PlotFillMode.None;
                scatterGraph1.Plots[1].LineStep = LineStep.None;
            }

            // The X-axis format is refreshed after BarGraphMode changes, since the format depends
            // on the mode.
            UpdateGraphXAxisFormatString();

            // Export to Excel is available only outside bar mode, and in CFR mode only when the
            // current user has the print-data privilege.
            ExportToExcelToolStripButton.Enabled = (!BarGraphMode) && ((!SettingsFile.BaseSettings.CFRMode) || (SettingsFile.BaseSettings.CFRMode && (SettingsFile.CFRDB.UserHasPrivilege(DataBasePrivileges.PrintData))));
        }

        /// <summary>
        /// Returns the plot info of the plot that cursor 0 or 1 is attached to. It returns null for
        /// any other cursor index, for a hidden cursor, or when no matching plot is found.
        /// </summary>
        private PlotInformation GetPlotInfoOfThePlotWithTheCursor(int CursorIndex)
        {
            if (CursorIndex < 0 || CursorIndex > 1)
                return null;

            if (!scatterGraph1.Cursors[CursorIndex].Visible)
                return null;

            int PlotIndex = 0;
            // The search starts at plot 1, so a cursor attached to plot 0 finds no match and gives
            // null.
            for (PlotIndex = 1; PlotIndex < scatterGraph1.Plots.Count; PlotIndex++)
                if (scatterGraph1.Plots[PlotIndex] == scatterGraph1.Cursors[CursorIndex].Plot)
                    break;

            // The loop ends with PlotIndex equal to the plot count when nothing matched.
            if (PlotIndex >= scatterGraph1.Plots.Count)
                return null;


            // The graph may hold more plots than PlotInfoArray has entries, so the index is
            // checked again.
            if (PlotIndex >= PlotInfoArray.Count)
                return null;

            return PlotInfoArray[PlotIndex];

        }

        /// <summary>
        /// Applies a change of options to the open data: the temperature unit is read first, so the
        /// table, graph and cursor text redrawn afterwards all use the new unit.
        /// </summary>
        public void UpdateAffectedComponentsFromOptionsChanges()
        {
            CelsiusMode = SettingsFile.BaseSettings.CelsiusMode;


            if (DataDeviceList != null)
            {
                // With fewer than two plot entries nothing is redrawn; only the Celsius setting is
                // updated.
                if (PlotInfoArray == null || PlotInfoArray.Count < 2)
                    return;

                UpdateGraphXAxisFormatString();

                // Only the table or statistics tab that is currently selected is refilled.
                if (DeviceDataViewTabs.SelectedTab == TableTabPage)
                    FillTable();
                else if (DeviceDataViewTabs.SelectedTab == StatisticsTabPage)
                    FillStatisticsTable();

                ReDisplayDataOnGraph();
                DisplayCursorPosition();
            }
        }

        /// <summary>
        /// Formats a time span as days and h:mm:ss with a leading minus sign for negative spans;
        /// milliseconds are dropped. For example, minus 1 day 2 h 3 min 4 s gives "-1d 02:03:04".
        /// </summary>
        public string TimeSpanToReadableString(TimeSpan span)
        {
            string timeSpanReadable = "";

            if (span < TimeSpan.Zero)
                timeSpanReadable += "-";

            // The parts of a negative TimeSpan are all negative, so each one is made positive and
            // the sign is shown once at the front.
            timeSpanReadable +=  String.Format("{0}{1}{2}{3}",
                                            String.Format("{0:D1}d ", Math.Abs(span.Days)),
                                            String.Format("{0:D2}:", Math.Abs(span.Hours)),
                                            String.Format("{0:D2}:", Math.Abs(span.Minutes)),
                                            String.Format("{0:D2}", Math.Abs(span.Seconds)));

            return timeSpanReadable;
        }

        /// <summary>
        /// Rebuilds the cursor label from the visible cursors, then updates the second axis.
        /// Positions records how far the method got, so that a debug error message shows the
        /// failing step.
        /// </summary>
        void DisplayCursorPosition()
        {
            int Positions = 0;
            try
            {
                // With both cursors visible, the label shows both points and their differences.
                if (scatterGraph1.Cursors[0].Visible &&
                   scatterGraph1.Cursors[1].Visible)
                {
                    string xCursor1, xCursor2, yCursor1, yCursor2;

                    // MinValue marks that no time difference exists; it stays unchanged in bar
                    // mode.
                    TimeSpan TimeDeltaSpan = TimeSpan.MinValue;

                    PlotInformation PlotInfoOfT1 = GetPlotInfo(scatterGraph1.Cursors[0].Plot);
                    PlotInformation PlotInfoOfT2 = GetPlotInfo(scatterGraph1.Cursors[1].Plot);

                    // In bar mode X is a plain value formatted with the sensor's format; otherwise
                    // X is a graph value turned into a DateTime.
                    if (BarGraphMode)
                    {
                        xCursor1 = ((double)scatterGraph1.Cursors[0].XPosition).ToString(PlotInfoOfT1.SensorInfo.FormatString);
                        xCursor2 = ((double)scatterGraph1.Cursors[1].XPosition).ToString(PlotInfoOfT2.SensorInfo.FormatString);
                    }
                    else
                    {
                        xCursor1 = ((DateTime)NationalInstruments.DataConverter.Convert(scatterGraph1.Cursors[0].XPosition, typeof(DateTime))).ToString(SettingsFile.BaseSettings.DateTimeFormat);
                        xCursor2 = ((DateTime)NationalInstruments.DataConverter.Convert(scatterGraph1.Cursors[1].XPosition, typeof(DateTime))).ToString(SettingsFile.BaseSettings.DateTimeFormat);

                        // The time difference is cursor 2 minus cursor 1, so it is negative when
                        // cursor 2 is to the left.
                        TimeDeltaSpan = (DateTime)NationalInstruments.DataConverter.Convert(scatterGraph1.Cursors[1].XPosition, typeof(DateTime)) -
                            (DateTime)NationalInstruments.DataConverter.Convert(scatterGraph1.Cursors[0].XPosition, typeof(DateTime));
                    }


                    Positions = 1;
                    double yValue1 = (double)scatterGraph1.Cursors[0].YPosition;
                    double yValue2 = (double)scatterGraph1.Cursors[1].YPosition;
                    double yDelta = yValue2 - yValue1;

                    bool IsSensorState = false;

                    // Y text depends on the sensor. Temperatures outside Celsius mode get a fixed
                    // unit string, state sensors show one of two labels (0 against any non-zero
                    // value), and all other sensors show the value with the sensor's own unit.
                    if (PlotInfoOfT1.SensorInfo.IsTemperatureSensor() && !CelsiusMode)
                        yCursor1 = yValue1.ToString(PlotInfoOfT1.SensorInfo.FormatString) + SettingsFile.BaseSettings.GetString("MSG114");
                    else if (PlotInfoOfT1.SensorInfo.SensorType == SensorTypeEnum.OnOffAmpereAlarm ||
                        PlotInfoOfT1.SensorInfo.SensorType == SensorTypeEnum.DigitalInput ||
                        PlotInfoOfT1.SensorInfo.SensorType == SensorTypeEnum.DigitalOutput)
                    {
                        // IsSensorState stops a Y difference from being shown when either cursor
                        // is on a state sensor.
                        IsSensorState = true;

                        if (yValue1 == 0)
                            yCursor1 = SettingsFile.BaseSettings.GetString("MSG427");
                        else
                            yCursor1 = SettingsFile.BaseSettings.GetString("MSG072");
                    }
                    else
                        yCursor1 = yValue1.ToString(PlotInfoOfT1.SensorInfo.FormatString) + PlotInfoOfT1.SensorInfo.SensorUnitString(CelsiusMode);

                    if (PlotInfoOfT2.SensorInfo.IsTemperatureSensor() && !CelsiusMode)
                        yCursor2 = yValue2.ToString(PlotInfoOfT2.SensorInfo.FormatString) + SettingsFile.BaseSettings.GetString("MSG114");
                    else if (PlotInfoOfT2.SensorInfo.SensorType == SensorTypeEnum.OnOffAmpereAlarm ||
                        PlotInfoOfT2.SensorInfo.SensorType == SensorTypeEnum.DigitalInput ||
                        PlotInfoOfT2.SensorInfo.SensorType == SensorTypeEnum.DigitalOutput)
                    {
                        IsSensorState = true;

                        if (yValue2 == 0)
                            yCursor2 = SettingsFile.BaseSettings.GetString("MSG427");
                        else
                            yCursor2 = SettingsFile.BaseSettings.GetString("MSG072");
                    }
                    else
                        yCursor2 = yValue2.ToString(PlotInfoOfT2.SensorInfo.FormatString) + PlotInfoOfT2.SensorInfo.SensorUnitString(CelsiusMode);


                    Positions = 2;
                    CursorLabel.Text = "X1 = " + xCursor1 +
                                       "       Y1 = " + yCursor1 +
                                       "       X2 = " + xCursor2 +
                                       "       Y2 = " + yCursor2;

                    if (TimeDeltaSpan != TimeSpan.MinValue)
                        CursorLabel.Text += "       X2 - X1 = " + TimeSpanToReadableString(TimeDeltaSpan);

                    // The Y difference is shown only when both sensors report the same unit
                    // string; it is formatted with the first sensor's format.
                    if (!IsSensorState && PlotInfoOfT1.SensorInfo.SensorUnitString(CelsiusMode) == PlotInfoOfT2.SensorInfo.SensorUnitString(CelsiusMode))
                        CursorLabel.Text += "       Y2 - Y1 = " + yDelta.ToString(PlotInfoOfT1.SensorInfo.FormatString) + PlotInfoOfT1.SensorInfo.SensorUnitString(CelsiusMode);

                    CursorLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;

                    Positions = 3;
                }
                else if (scatterGraph1.Cursors[0].Visible ||
                   scatterGraph1.Cursors[1].Visible)
                {
                    Positions = 4;

                    int CursorIndex = 0;
                    // When only cursor 1 is visible, that cursor is used; otherwise cursor 0 is
                    // used.
                    if (scatterGraph1.Cursors[1].Visible)
                        CursorIndex = 1;


                    string xCursor1, yCursor1;
                    PlotInformation PlotInfoOfTx = GetPlotInfo(scatterGraph1.Cursors[CursorIndex].Plot);
                    // A cursor on a plot without plot info leaves the label as it is, and
                    // UpdateSecondAxis is skipped.
                    if (PlotInfoOfTx == null)
                        return;

                    if (BarGraphMode)
                        xCursor1 = ((double)scatterGraph1.Cursors[CursorIndex].XPosition).ToString(PlotInfoOfTx.SensorInfo.FormatString);
                    else
                        xCursor1 = ((DateTime)NationalInstruments.DataConverter.Convert(scatterGraph1.Cursors[CursorIndex].XPosition, typeof(DateTime))).ToString(SettingsFile.BaseSettings.DateTimeFormat);

                    double yValue1 = (double)scatterGraph1.Cursors[CursorIndex].YPosition;

                    if (PlotInfoOfTx.SensorInfo.IsTemperatureSensor() && !CelsiusMode)
                        yCursor1 = yValue1.ToString(PlotInfoOfTx.SensorInfo.FormatString) + SettingsFile.BaseSettings.GetString("MSG114");
                    else if (PlotInfoOfTx.SensorInfo.SensorType == SensorTypeEnum.OnOffAmpereAlarm ||
                        PlotInfoOfTx.SensorInfo.SensorType == SensorTypeEnum.DigitalInput ||
                        PlotInfoOfTx.SensorInfo.SensorType == SensorTypeEnum.DigitalOutput
                        )
                    {
                        if (yValue1 == 0)
                            yCursor1 = SettingsFile.BaseSettings.GetString("MSG427");
                        else
                            yCursor1 = SettingsFile.BaseSettings.GetString("MSG072");
                    }
                    else
                        yCursor1 = yValue1.ToString(PlotInfoOfTx.SensorInfo.FormatString) + PlotInfoOfTx.SensorInfo.SensorUnitString(CelsiusMode);

                    Positions = 5;

                    string SelectedTextComment = "";
                    Positions = 6;
                    if (!BarGraphMode)
                    {
                        Positions = 7;
                        DateTime CurrentTime = (DateTime)NationalInstruments.DataConverter.Convert(scatterGraph1.Cursors[CursorIndex].XPosition, typeof(DateTime));
                        Positions = 8;

                        // Comments are looked up only in time mode, by exact equality of the
                        // cursor time with a stored time stamp; any small offset finds no comment.
                        int CurrentPlotIndexInCurrentlyDisplayedSensorTimeStamps = PlotInfoOfTx.SensorInfo.TimeStampArray.
                        FindIndex(tmpAnnotatedTimeStamp =>
                        {
                            return (tmpAnnotatedTimeStamp.Time == CurrentTime);
                        });

                        Positions = 9;
                        if (CurrentPlotIndexInCurrentlyDisplayedSensorTimeStamps >= 0)
                            SelectedTextComment = PlotInfoOfTx.SensorInfo.TimeStampArray[CurrentPlotIndexInCurrentlyDisplayedSensorTimeStamps].Comment;
                        Positions = 10;
                    }

                    Positions = 11;
                    CursorLabel.Text = "X = " + xCursor1 +
                                       "    Y = " + yCursor1 +
                                       "      " + SelectedTextComment;

                    Positions = 12;
                    CursorLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;

                    Positions = 13;
                }
                Positions = 14;
                // The second axis is updated after every readout, including when no cursor is
                // visible, in which case the label is left unchanged.
                UpdateSecondAxis();

                Positions = 15;
            }
            catch (Exception ex)
            {
                if (InfoMessageEvent != null && SettingsFile.BaseSettings.PrintDEBUGMessages)
                    InfoMessageEvent(this, new InfoMessageEventArgs("Error in DisplayCursorPosition " + Positions.ToString() + " \n" + ex.Message + "\n", false));
            }
        }

        /// <summary>
        /// Stores the chosen cursor and applies it to the first tab page and to the tab control.
        /// </summary>
        private void SetCursor(Cursor CurrentCursor)
        {
            this.CurrentCursor = CurrentCursor;
            DeviceDataViewTabs.TabPages[0].Cursor = CurrentCursor;
            DeviceDataViewTabs.Cursor = CurrentCursor;
        }

        /// <summary>
        /// Turns zoom-around-point on or off. Turning it on first cancels autoscale, turns pan off
        /// and removes the cursors; turning it off restores ZoomXY with cursor dragging and
        /// unchecks the zoom button.
        /// </summary>
        void ZoomMode(bool Enable)
        {
            try
            {
                if (Enable)
                {
                    CancelAutoscale(false);
                    // PanMode(false) only resets state and does not call ZoomMode back, so the two
                    // modes can switch each other off without recursion.
                    PanMode(false);
                    ExitCursorMode();
                    scatterGraph1.Focus();
                    CurrentCursor = Cursors.Cross;
                    scatterGraph1.InteractionModeDefault = GraphDefaultInteractionMode.ZoomAroundPoint;
                    scatterGraph1.InteractionMode = GraphInteractionModes.ZoomAroundPoint;
                }
                else
                {
                    scatterGraph1.InteractionModeDefault = GraphDefaultInteractionMode.ZoomXY;
                    scatterGraph1.InteractionMode = GraphInteractionModes.DragCursor;
                    SetCursor(Cursors.Default);
                    GraphToolStripZoomButton.Checked = false;

                }
            }
            catch (Exception ex)
            {
                if (InfoMessageEvent != null && SettingsFile.BaseSettings.PrintDEBUGMessages)
                    InfoMessageEvent(this, new InfoMessageEventArgs("Error in ZoomMode \n" + ex.Message + "\n", false));
            }
        }

        /// <summary>
        /// Turns pan mode on or off, in the same order as ZoomMode. While panning, the default
        /// interaction is set to None so plain drags do not zoom.
        /// </summary>
        void PanMode(bool Enable)
        {
            try
            {
                if (Enable)
                {
                    // Autoscale is cancelled so the plot keeps the range the user pans.
                    CancelAutoscale(false);
                    ZoomMode(false);
                    ExitCursorMode();
                    scatterGraph1.Focus();
                    SetCursor(Cursors.NoMove2D);

                    scatterGraph1.InteractionModeDefault = GraphDefaultInteractionMode.None;

                    scatterGraph1.InteractionMode = GraphInteractionModes.ZoomAroundPoint;
                }
                else
                {
                    scatterGraph1.InteractionModeDefault = GraphDefaultInteractionMode.ZoomXY;
                    scatterGraph1.InteractionMode = GraphInteractionModes.DragCursor;
                    SetCursor(Cursors.Default);
                    GraphToolStripPanButton.Checked = false;
                }
            }
            catch (Exception ex)
            {
                if (InfoMessageEvent != null && SettingsFile.BaseSettings.PrintDEBUGMessages)
                    InfoMessageEvent(this, new InfoMessageEventArgs("Error in PanMode \n" + ex.Message + "\n", false));
            }
        }


        /// <summary>
        /// Shows a resize cursor when the mouse is near an axis of the graph and records which axis
        /// in MouseHoverOverAxis. Nothing changes unless the graph tab is selected, and nothing
        /// changes while ScrollAxis is set.
        /// </summary>
        void UpdateAxisScrollCursor(int xMove, int yMove)
        {
            try
            {
                if (DeviceDataViewTabs.SelectedTab != GraphTabPage)
                    return;

                if (ScrollAxis == true)
                    return;

                bool FoundIndex = true;

                // A strip 50 pixels wide along the left edge maps to Y axis 1, a strip 50 pixels
                // wide along the right edge maps to Y axis 2, and the band 25 pixels above the
                // bottom, between those strips, maps to the X axis.
                if (xMove < 50 &&
                    yMove < (scatterGraph1.ClientRectangle.Bottom + scatterGraph1.ClientRectangle.Top - 25))
                {
                    MouseHoverOverAxis = AxisEnum.AxisY1;
                    SetCursor(Cursors.SizeNS);



                }
                else if (xMove < (scatterGraph1.ClientRectangle.Right - scatterGraph1.ClientRectangle.Left) &&
                    xMove > (scatterGraph1.ClientRectangle.Right - scatterGraph1.ClientRectangle.Left - 50) &&
                    yMove < (scatterGraph1.ClientRectangle.Bottom + scatterGraph1.ClientRectangle.Top - 25) &&
                    FoundIndex)
                {
                    MouseHoverOverAxis = AxisEnum.AxisY2;
                    SetCursor(Cursors.SizeNS);
                }
                else if (yMove > (scatterGraph1.ClientRectangle.Bottom - scatterGraph1.ClientRectangle.Top - 25) &&
                    xMove < (scatterGraph1.ClientRectangle.Right - scatterGraph1.ClientRectangle.Left - 50) &&
                    xMove > 50)
                {
                    MouseHoverOverAxis = AxisEnum.AxisX;
                    SetCursor(Cursors.SizeWE);
                }
                else
                {
                    // The default cursor is restored only when leaving an axis, so a zoom or pan
                    // cursor is not replaced on every mouse move.
                    if (MouseHoverOverAxis != AxisEnum.None)
                        SetCursor(Cursors.Default);
                    MouseHoverOverAxis = AxisEnum.None;
                }
            }
            catch (Exception ex)
            {
                if (InfoMessageEvent != null && SettingsFile.BaseSettings.PrintDEBUGMessages)
                    InfoMessageEvent(this, new InfoMessageEventArgs("Error in UpdateAxisScrollCursor \n" + ex.Message + "\n", false));
            }
        }


        /// <summary>
        /// Hides one cursor and unchecks its toolbar button. When both cursors are hidden, graph
        /// interaction is switched off and the label row is removed from the layout; otherwise the
        /// label is rebuilt for the cursor still shown.
        /// </summary>
        void HideCursor(int CursorIndex)
        {

            try
            {
                // The highlighted bars and label text are cleared whichever cursor is hidden.
                HighlightedBars.Visible = false;
                CursorLabel.Text = "";

                scatterGraph1.Cursors[CursorIndex].Visible = false;
                if (CursorIndex == 0)
                    GraphToolStripCursorButton.Checked = false;
                else
                    GraphToolStripCursor2Button.Checked = false;

                if (!scatterGraph1.Cursors[0].Visible && !scatterGraph1.Cursors[1].Visible)
                {
                    scatterGraph1.InteractionMode = GraphInteractionModes.None;
                    this.ShowCursorLabel = false;
                    ArrangeGraphTabPageControls();
                }
                else
                    DisplayCursorPosition();

                // Annotation 0 is hidden only together with cursor 0.
                if (CursorIndex == 0)
                    scatterGraph1.Annotations[0].Visible = false;
            }
            catch (Exception ex)
            {
                if (InfoMessageEvent != null && SettingsFile.BaseSettings.PrintDEBUGMessages)
                    InfoMessageEvent(this, new InfoMessageEventArgs("Error in HideCursor " + CursorIndex + " \n" + ex.Message + "\n", false));
            }
        }

        /// <summary>
        /// Removes both cursors; after the second call the graph interaction mode is None and the
        /// cursor label is hidden.
        /// </summary>
        void ExitCursorMode()
        {
            try
            {
                // Each HideCursor call catches its own errors, so cursor 1 is still hidden if
                // hiding cursor 0 fails.
                HideCursor(0);
                HideCursor(1);
            }
            catch (Exception ex)
            {
                if (InfoMessageEvent != null && SettingsFile.BaseSettings.PrintDEBUGMessages)
                    InfoMessageEvent(this, new InfoMessageEventArgs("Error in ExitCursorMode \n" + ex.Message + "\n", false));
            }
        }
    }
}
