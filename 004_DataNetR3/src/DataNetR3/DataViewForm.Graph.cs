/*
 * Drives the form's scatter graph: it builds plots from logger sensor data, keeps the two graph
 * cursors on visible data points, and freezes or pads axis scales. Each full rebuild (the first
 * pass of the online update, a redisplay, or a loaded file) calls PreGraphUpdate, then adds sensor
 * plots through AddPlotToGraph, then calls PostGraphUpdate. PreGraphUpdate resets PlotInfoArray
 * with a time entry at index 0 and clears every graph plot. Entry N of PlotInfoArray is used
 * together with scatterGraph1.Plots[N], so entry 0 describes the X axis and sensor plots start at
 * 1. MinimumX and MaximumX are shared running bounds that the update paths reset to extremes and
 * AutoscaleXAxis later reads. Most methods catch their exceptions and report them through
 * InfoMessageEvent only when debug messages are enabled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Forms;

using DataNetBase;
using AuxiliaryLibrary;
using DataNetBase.Devices;
using DataNetBase.Sensors;
using LocalizationLibrary;
using NationalInstruments.UI;

namespace DataNetR3
{
    public partial class DataViewForm : Form, IDeserializationCallback, ISerializable
    {
        #region Cursor Movement

        /// <summary>
        /// Shows or hides graph cursor CursorIndex. Showing first turns off zoom and pan so that
        /// mouse drags move the cursor. Cursor 0 goes to the point last clicked when
        /// MouseDownOnPlotIndex names a visible sensor plot; the &gt; 0 test excludes the time
        /// entry. Otherwise plots are searched from 1 upward for a suitable on-screen point, and
        /// the cursor is hidden if none qualifies.
        /// </summary>
        private void CursorMode(int CursorIndex, bool Show)
        {
            try
            {
                if (Show)
                {
                    ZoomMode(false);
                    PanMode(false);

                    // In bar graph mode the cursor gets no marker or crosshairs, because the
                    // selected bar is highlighted through DrawBarCursor instead.
                    if (Show && BarGraphMode)
                    {
                        scatterGraph1.Cursors[CursorIndex].PointStyle = PointStyle.None;
                        scatterGraph1.Cursors[CursorIndex].VerticalCrosshairMode = CursorCrosshairMode.None;
                        scatterGraph1.Cursors[CursorIndex].HorizontalCrosshairMode = CursorCrosshairMode.None;
                    }
                    else
                    {
                        scatterGraph1.Cursors[CursorIndex].PointStyle = PointStyle.EmptyCircle;
                        scatterGraph1.Cursors[CursorIndex].VerticalCrosshairMode = CursorCrosshairMode.HorizontalAndVertical;
                        scatterGraph1.Cursors[CursorIndex].HorizontalCrosshairMode = CursorCrosshairMode.HorizontalAndVertical;
                    }
                    if (CursorIndex == 0 && MouseDownOnPlotIndex > 0 && MouseDownOnPlotIndex < scatterGraph1.Plots.Count && scatterGraph1.Plots[MouseDownOnPlotIndex].Visible)
                    {
                        ShowCursor(CursorIndex, MouseDownOnPlotIndex, MouseDownOnPointIndex);
                    }
                    else
                    {
                        // Both indexes start at 0, but LocateCursorLocation overwrites PlotIndex
                        // and begins at plot 1.
                        int PlotIndex = 0;
                        int PointIndex = 0;
                        if (LocateCursorLocation(ref PlotIndex, ref PointIndex))
                        {
                            ShowCursor(CursorIndex, PlotIndex, PointIndex);

                            //If we are in bar graph mode and we are on a cursor line, we need to highlight the bar
                            if (BarGraphMode)
                            {
                                DrawBarCursor(PointIndex);
                            }
                        }
                        else
                        {
                            HideCursor(CursorIndex);
                        }
                    }
                }
                else
                {
                    HideCursor(CursorIndex);
                }


            }
            catch (Exception ex)
            {
                // Errors surface only when a listener exists and debug messages are enabled;
                // otherwise the cursor is left in whatever state the failed step reached.
                if (InfoMessageEvent != null && SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    InfoMessageEvent(this, new InfoMessageEventArgs("Error in CursorMode \n" + ex.Message + "\n", false));
                }
            }
        }

        /// <summary>
        /// Binds the cursor to the plot before moving it, since MoveCursor takes a point index
        /// within the cursor's current plot. It then switches the graph to cursor-drag interaction
        /// and checks the matching toolbar button (index 0 uses the first button, any other index
        /// the second). It refreshes the position readout and, if the cursor label was hidden,
        /// turns it on and lays out the tab page again.
        /// </summary>
        private void ShowCursor(int CursorIndex, int PlotIndex, int PointIndex)
        {
            try
            {
                scatterGraph1.Cursors[CursorIndex].Plot = scatterGraph1.Plots[PlotIndex];
                scatterGraph1.Cursors[CursorIndex].MoveCursor(PointIndex);

                scatterGraph1.Cursors[CursorIndex].Visible = true;
                scatterGraph1.InteractionMode = GraphInteractionModes.DragCursor;

                if (CursorIndex == 0)
                {
                    GraphToolStripCursorButton.Checked = true;
                }
                else
                {
                    GraphToolStripCursor2Button.Checked = true;
                }
                DisplayCursorPosition();

                // The layout pass runs only on the change from hidden to shown label, not on every
                // cursor move.
                if(!ShowCursorLabel)
                {
                    ShowCursorLabel = true;
                    ArrangeGraphTabPageControls();
                }

            
            }
            catch (Exception ex)
            {
                if (InfoMessageEvent != null && SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    InfoMessageEvent(this, new InfoMessageEventArgs("Error in ShowCursor \n" + ex.Message + "\n", false));
                }
            }
        }

        /// <summary>
        /// Returns the index of the sample in plot PlotIndex whose X value is nearest to XPoint,
        /// using a linear scan that stops early on an exact match. Ties keep the earliest index
        /// because the comparison is strict. Example: XDataArray {1, 3, 6} with XPoint 4 gives
        /// differences 3, 1 and 2, so index 1 is returned. An empty array, a PlotIndex with no
        /// PlotInfoArray entry, or a caught exception all yield 0, which callers cannot tell apart
        /// from a real match at index 0.
        /// </summary>
        private int LocateCursorLocationInPlot(int PlotIndex, double XPoint)
        {
            int PointIndex = 0;
            try
            {
                ScatterPlot p = scatterGraph1.Plots[PlotIndex];
                if (PlotIndex < PlotInfoArray.Count)
                {
                    PlotInformation PInfo = PlotInfoArray[PlotIndex];

                    // Starting at the largest double makes the first sample always the initial
                    // candidate.
                    double MinimalDifference = double.MaxValue;
                    double TempLocateXLocation;

                    int temp = 0;
                    int length = PInfo.XDataArray.Length;
                    bool found = false;
                    while (temp < length && !found)
                    {
                        TempLocateXLocation = PInfo.XDataArray[temp];

                        if (Math.Abs(TempLocateXLocation - XPoint) < MinimalDifference)
                        {
                            PointIndex = temp;

                            MinimalDifference = Math.Abs(TempLocateXLocation - XPoint);

                            if (MinimalDifference == 0)
                            {
                                found = true;
                            }
                        }
                        temp++;
                    }
                }
            }
            catch (Exception ex)
            {
                if (InfoMessageEvent != null && SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    InfoMessageEvent(this, new InfoMessageEventArgs("Error in LocateCursorLocationInPlot \n" + ex.Message + "\n", false));
                }
            }
            return PointIndex;
        }

        /// <summary>
        /// Looks for a point of plot PlotIndex inside the visible axis ranges, writes it to
        /// PointIndex and returns true; PlotIndex itself is only read. Hidden plots and plots
        /// without a PlotInfoArray entry return false. The search first narrows to the samples
        /// whose X lies within the X range. It then works outward from their middle for a sample
        /// whose Y is on screen and whose X differs from the position of a visible cursor (cursor 0
        /// if visible, else cursor 1).
        /// </summary>
        private bool LocateCursorLocationInPlot(ref int PlotIndex, ref int PointIndex)
        {
            try
            {
                ScatterPlot p = scatterGraph1.Plots[PlotIndex];
                if (p.Visible && PlotIndex < PlotInfoArray.Count)
                {
                    PlotInformation PInfo = PlotInfoArray[PlotIndex];

                    double XMinScaleValue = p.XAxis.Range.Minimum;
                    double XMaxScaleValue = p.XAxis.Range.Maximum;

                    //This are used for the bar graph display for the cursor to line up with the top of the bar
                    double YMinScaleValue = p.YAxis.Range.Minimum;
                    double YMaxScaleValue = p.YAxis.Range.Maximum;

                    //Add some padding to make it easer to select the first bar
                    if (BarGraphMode == false)
                    {
                        double tempYMinMax = YMaxScaleValue - YMinScaleValue;
                        YMinScaleValue = YMinScaleValue + (tempYMinMax / 200);
                        YMaxScaleValue = YMaxScaleValue - (tempYMinMax / 200);
                    }

                    //Locate the first calue that is inside the graph
                    int TempFirst = 0;
                    bool Found = false;

                    // TempLast starts one past the end so the forward scan covers every index; an
                    // empty array leaves Found false, and the method returns false.
                    int TempLast = PInfo.XDataArray.Length;
                    while (TempFirst < TempLast && !Found)
                    {
                        if (PInfo.XDataArray[TempFirst] >= XMinScaleValue)
                        {
                            Found = true;
                        }
                        else
                        {
                            TempFirst++;
                        }
                    }
                    //if the first value searched for is not found then no need to continue on this graph
                    if (!Found)
                    {
                        return false;
                    }
                    //Locate the last calue that is inside the graph
                    TempLast = TempLast - 1;
                    Found = false;
                    while (TempLast > 0 && !Found)
                    {
                        if (PInfo.XDataArray[TempLast] <= XMaxScaleValue)
                        {
                            Found = true;
                        }
                        else
                        {
                            TempLast--;
                        }
                    }
                    //if the last value searched for is not found then no need to continue on this graph
                    if (!Found)
                    {
                        return false;
                    }

                    //First we will check the middle value of the data to see if the cursor is there
                    int SearchPoint;

                    // Example: TempFirst 10 and TempLast 20 give MiddlePoint 15. Offset 0 tests
                    // index 15 on both sides, Offset 1 tests 14 then 16, and so on, with the lower
                    // side preferred at each distance.
                    int MiddlePoint = TempFirst + ((TempLast - TempFirst) / 2);

                    // -1 marks that neither cursor is visible; otherwise it holds the X of the
                    // first visible cursor, which the chosen point must not share.
                    double Cursor1XPos = -1;
                    if (scatterGraph1.Cursors[0].Visible)
                    {
                        Cursor1XPos = scatterGraph1.Cursors[0].XPosition;
                    }
                    else if (scatterGraph1.Cursors[1].Visible)
                    {
                        Cursor1XPos = scatterGraph1.Cursors[1].XPosition;
                    }
                    Found = false;
                    int Offset = 0;
                    // The loop ends as soon as either side would leave the window. With TempFirst
                    // 10 and TempLast 21 the middle is 15, so Offset 6 stops the search and index
                    // 21 is never examined.
                    while (!Found && MiddlePoint - Offset >= TempFirst && MiddlePoint + Offset <= TempLast)
                    {
                        if (PInfo.YDataArray[MiddlePoint - Offset] >= YMinScaleValue && PInfo.YDataArray[MiddlePoint - Offset] <= YMaxScaleValue)
                        {
                            if (Cursor1XPos == -1 || (Cursor1XPos != -1 && PInfo.XDataArray[MiddlePoint - Offset] != Cursor1XPos))
                            {
                                Found = true;
                                MiddlePoint = MiddlePoint - Offset;
                                // continue re-tests the loop condition with Found set, which exits
                                // without changing Offset again.
                                continue;
                            }
                        }

                        if (PInfo.YDataArray[MiddlePoint + Offset] >= YMinScaleValue && PInfo.YDataArray[MiddlePoint + Offset] <= YMaxScaleValue)
                        {
                            if (Cursor1XPos == -1 || (Cursor1XPos != -1 && PInfo.XDataArray[MiddlePoint + Offset] != Cursor1XPos))
                            {
                                Found = true;
                                MiddlePoint = MiddlePoint + Offset;
                                continue;
                            }
                        }
                        Offset++;
                    }
                    if (!Found)
                    {
                        return false;
                    }

                    PointIndex = MiddlePoint;
                    return true;
                }
            }
            catch (Exception ex)
            {
                if (InfoMessageEvent != null && SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    InfoMessageEvent(this, new InfoMessageEventArgs("Error in LocateCursorLocationInPlot \n" + ex.Message + "\n", false));
                }
            }
            return false;
        }

        /// <summary>
        /// Tries each sensor plot in order from 1, skipping the time entry at 0, and stops at the
        /// first plot that yields a point. On failure PlotIndex is left equal to the plot count,
        /// and PointIndex keeps its incoming value.
        /// </summary>
        private bool LocateCursorLocation(ref int PlotIndex, ref int PointIndex)
        {
            PlotIndex = 1;
            while (PlotIndex < scatterGraph1.Plots.Count)
            {
                if (LocateCursorLocationInPlot(ref PlotIndex, ref PointIndex))
                {
                    return true;
                }
                PlotIndex++;
            }
            return false;
        }

        #endregion

        #region Post Graph Update Functions/Methods

        /// <summary>
        /// Freezes the current on-screen ranges into PlotInfoArray and clears Autoscale on every
        /// entry. Entry 0 takes the X axis range and turns off X auto spacing; each sensor entry
        /// takes its plot's Y range. With ShowAllDataAndAlarmLevelsScale, the Y limits are widened
        /// to include active high and low limits, padded by 1% of the sensor range, and applied
        /// through UpdateYAxes.
        /// </summary>
        public void CancelAutoscale(bool ShowAllDataAndAlarmLevelsScale)
        {
            try
            {
                for (int PlotIndex = 0; PlotIndex < PlotInfoArray.Count; PlotIndex++)
                {
                    PlotInformation PInfo = PlotInfoArray[PlotIndex];
                    PInfo.Autoscale = false;

                    if (PlotIndex == 0)
                    {
                        scatterGraph1.XAxes[0].AutoSpacing = false;
                        PInfo.ScaleMinimum = scatterGraph1.XAxes[0].Range.Minimum;
                        PInfo.ScaleMaximum = scatterGraph1.XAxes[0].Range.Maximum;
                    }
                    else
                    {
                        scatterGraph1.YAxes[0].AutoSpacing = true;

                        if (ShowAllDataAndAlarmLevelsScale)
                        {
                            // Example: a sensor range of 0 to 50 pads by 0.5. A Y maximum of 40
                            // with an active high alarm at 45 gives ScaleMaximum 45.5; with no
                            // active high limit it gives 40.5.
                            double AutoScalingAmount = (PInfo.SensorInfo.SensorMaximum - PInfo.SensorInfo.SensorMinimum) * 0.01;  //The sensor range is limited, so if the alarm is outside it, it still gets autoscaled

                            // An active alarm takes precedence over an active warning on the same
                            // side, so only one of them widens the range.
                            if (PInfo.SensorInfo.ActiveHighAlarm)
                            {
                                PInfo.ScaleMaximum = Math.Max(scatterGraph1.Plots[PlotIndex].YAxis.Range.Maximum, PInfo.SensorInfo.HighAlarmValue) + AutoScalingAmount;
                            }
                            else if (PInfo.SensorInfo.ActiveHighWarning)
                            {
                                PInfo.ScaleMaximum = Math.Max(scatterGraph1.Plots[PlotIndex].YAxis.Range.Maximum, PInfo.SensorInfo.HighWarningValue) + AutoScalingAmount;
                            }
                            else
                            {
                                PInfo.ScaleMaximum = scatterGraph1.Plots[PlotIndex].YAxis.Range.Maximum + AutoScalingAmount;
                            }


                            if (PInfo.SensorInfo.ActiveLowAlarm)
                            {
                                PInfo.ScaleMinimum = Math.Min(scatterGraph1.Plots[PlotIndex].YAxis.Range.Minimum, PInfo.SensorInfo.LowAlarmValue) - AutoScalingAmount;
                            }
                            else if (PInfo.SensorInfo.ActiveLowWarning)
                            {
                                PInfo.ScaleMinimum = Math.Min(scatterGraph1.Plots[PlotIndex].YAxis.Range.Minimum, PInfo.SensorInfo.LowWarningValue) - AutoScalingAmount;
                            }
                            else
                            {
                                PInfo.ScaleMinimum = scatterGraph1.Plots[PlotIndex].YAxis.Range.Minimum - AutoScalingAmount;
                            }
                            UpdateYAxes(PlotIndex, false);
                        }
                        else
                        {
                            PInfo.ScaleMinimum = scatterGraph1.Plots[PlotIndex].YAxis.Range.Minimum;
                            PInfo.ScaleMaximum = scatterGraph1.Plots[PlotIndex].YAxis.Range.Maximum;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                if (InfoMessageEvent != null && SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    InfoMessageEvent(this, new InfoMessageEventArgs("Error in CancelAutoscale \n" + ex.Message + "\n", false));
                }
            }
        }

        //Makes the X axis to be auto scaled depending on the x valus determined during loading plots to graph and depending of the user settings 
        private void AutoscaleXAxis()
        {
            // Sets the X axis range and tick spacing. Autoscale uses MinimumX and MaximumX as
            // accumulated while plot data was loaded; otherwise the range stored in entry 0, for
            // example by CancelAutoscale, is applied.
            try
            {
                if (PlotInfoArray[0].Autoscale)
                {
                    scatterGraph1.XAxes[0].Range = new Range(MinimumX, MaximumX);
                }
                else
                {
                    scatterGraph1.XAxes[0].Range = new Range(PlotInfoArray[0].ScaleMinimum, PlotInfoArray[0].ScaleMaximum);
                }

                // A setting of 0 or less leaves the axis's existing division interval unchanged.
                if (SettingsFile.DataNetSettings.XAxisNumberOfMajorTicks > 0)
                {
                    scatterGraph1.XAxes[0].MajorDivisions.Interval = Convert.ToDouble(SettingsFile.DataNetSettings.XAxisNumberOfMajorTicks);
                }
                if (SettingsFile.DataNetSettings.XAxisNumberOfMinorTicks > 0)
                {
                    scatterGraph1.XAxes[0].MinorDivisions.Interval = Convert.ToDouble(SettingsFile.DataNetSettings.XAxisNumberOfMinorTicks);
                }

                // Manual tick divisions turn auto spacing off, so the intervals set above take
                // effect.
                scatterGraph1.XAxes[0].AutoSpacing = !SettingsFile.DataNetSettings.XAxisManualTicksDevisions;
                scatterGraph1.XAxes[0].Visible = true;

            }
            catch (Exception ex)
            {
                if (InfoMessageEvent != null && SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    InfoMessageEvent(this, new InfoMessageEventArgs("Error in  AutoscaleXAxis \n" + ex.Message + "\n", false));
                }
            }
        }

        #endregion

        #region Graph update methods

        //Main method that calls the updates depending on the data that needs to be graphed
        //This method assumes PreGraphUpdate(Initialize) has been called
        private void UpdateOnlineDataGraph()
        {
            // The inUpdateOnlineDataGraph flag makes nested calls return at once. It is cleared on
            // both the normal path and the exception path, so one failure does not block later
            // updates.
            try
            {
                if (inUpdateOnlineDataGraph)
                {
                    return;
                }
                inUpdateOnlineDataGraph = true;

                // When sensor plots already exist, only their data is refreshed. The X bounds are
                // reset to extremes first, then alarm lines and axis scales are updated.
                if (PlotInfoArray.Count > 1)      //Allow to redisplay the graph when there is not yet data in the plot,
                //One is there since this contains the information about the x axis time.
                {
                    MinimumX = double.MaxValue;
                    MaximumX = double.MinValue;

                    for (int PlotIndex = 1; PlotIndex < PlotInfoArray.Count; PlotIndex++)
                    {
                        UpdatePlotDataOnGraph(PlotIndex);
                    }

                    UpdateAlarmLevels();
                    AutoScaleAxes(false, true); //autoscale the axxis in the case they have changed
                }
                else
                {
                    // Otherwise the graph is rebuilt from DeviceInfoToDisplay. At most the first
                    // six sensors are considered, and only active ones are added.
                    PreGraphUpdate(true);

                    int SensorListLength;
                    if (DeviceInfoToDisplay.SensorInfoList.Count < 6)
                    {
                        SensorListLength = DeviceInfoToDisplay.SensorInfoList.Count;
                    }
                    else
                    {
                        SensorListLength = 6;
                    }
                    int FirstPlotToShowIndex = -1;
                    for (int PlotIndex = 0; PlotIndex < SensorListLength; PlotIndex++)
                    {
                        if (DeviceInfoToDisplay.SensorInfoList[PlotIndex].ActiveSensor)
                        {
                            AddPlotToGraph(DeviceInfoToDisplay, DeviceInfoToDisplay.SensorInfoList[PlotIndex], true);

                            // Remembers the first active sensor with an active high or low alarm
                            // so it can be preselected.
                            if (FirstPlotToShowIndex == -1)
                            {
                                if (DeviceInfoToDisplay.SensorInfoList[PlotIndex].ActiveHighAlarm || DeviceInfoToDisplay.SensorInfoList[PlotIndex].ActiveLowAlarm)
                                {
                                    FirstPlotToShowIndex = PlotIndex;
                                }
                            }
                        }
                    }
                    // Entry 0 of the sensor list is the all-plots item added by PreGraphUpdate,
                    // hence the +1. With no alarming sensor, FirstPlotToShowIndex stays -1 and
                    // entry 0 is selected.
                    if (FirstPlotToShowIndex + 1 < GraphToolStripSensorList.Items.Count && FirstPlotToShowIndex < GraphToolStripSensorList.Items.Count)
                    {
                        GraphToolStripSensorList.SelectedIndex = FirstPlotToShowIndex + 1;
                    }



                    PostGraphUpdate();
                }
                inUpdateOnlineDataGraph = false;
            }
            catch (Exception ex)
            {
                inUpdateOnlineDataGraph = false;
                if (InfoMessageEvent != null && SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    InfoMessageEvent(this, new InfoMessageEventArgs("ERROR UpdateOnlineDataGraph \n" + ex.Message + "\n", false));
                }
            }
        }

        private void ReDisplayDataOnGraph()
        {
            // Rebuilds the graph from the current PlotInfoArray, and does nothing when it is null
            // or holds only the time entry. The old list is kept in a local because PreGraphUpdate
            // assigns a new list to PlotInfoArray; iterating the field after that call would see
            // only the new time entry.
            try
            {
                if (PlotInfoArray == null || PlotInfoArray.Count < 2)
                {
                    return;
                }
                List<PlotInformation> PlotInfoTempArray = PlotInfoArray;

                PreGraphUpdate(true);

                foreach (var item in PlotInfoTempArray)
                {
                    AddPlotToGraph(item, true);
                }
                PostGraphUpdate();
            }
            catch (Exception ex)
            {
                if (InfoMessageEvent != null && SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    InfoMessageEvent(this, new InfoMessageEventArgs("Error in ReDisplayDataOnGraph \n" + ex.Message + "\n", false));
                }
            }
        }

        //Used when loading a file and we want to disply the data on the graph
        private void DisplayLoadedDataOnGraph()
        {
            // Adds a plot for every sensor of every device in DataDeviceList. Sensors without
            // samples, and plots beyond the graph's capacity, are skipped inside AddPlotToGraph
            // rather than here.
            try
            {
                PreGraphUpdate(true);

                foreach (GenericLogger device in DataDeviceList)
                {
                    foreach (SensorInformation si in device.SensorInfoList)
                    {
                        AddPlotToGraph(device, si, true);
                    }
                }

                PostGraphUpdate();
            }
            catch (Exception ex)
            {
                if (InfoMessageEvent != null && SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    InfoMessageEvent(this, new InfoMessageEventArgs("Error in DisplayLoadedDataOnGraph \n" + ex.Message + "\n", false));
                }
            }
        }

        //..... Initialization and post Update Methods .....
        private void PreGraphUpdate(bool InitializeEveryhting)
        {
            // Does nothing when InitializeEveryhting is false. When true, it resets all the state
            // that the add-plot methods build on, so a rebuild must call it before any
            // AddPlotToGraph.
            try
            {
                if (InitializeEveryhting)
                {
                    scatterGraph1.Caption = "";

                    // Extreme starting values make the first X value seen become both the minimum
                    // and the maximum.
                    MinimumX = double.MaxValue; //Used to calculate the auto scalling when displaying the graph
                    MaximumX = double.MinValue;// Used to calculate the aoutoscaling of the graph


                    //Prepare the Legends display
                    //Resize the columns of the Legend display
                    PlotListView1.Clear();
                    PlotListView2.Clear();
                    // Both legend columns are sized from PlotListView1's width divided by
                    // NumberOfPlotsInLegends.
                    PlotListView1.Columns.Add("1", PlotListView1.ClientSize.Width / NumberOfPlotsInLegends);
                    PlotListView2.Columns.Add("2", PlotListView1.ClientSize.Width / NumberOfPlotsInLegends);

                    PlotInfoArray = new List<PlotInformation>();
                    PlotInfoArray.Add(new PlotInformation(0)); //The plot at position zero is the x axis time
                    PlotInfoArray[0].Autoscale = true;

                    GraphToolStripSensorList.Items.Clear();
                    GraphToolStripSensorList.Items.Add(SettingsFile.BaseSettings.GetString("MSG435")); //All Plots
                    GraphToolStripSensorList.SelectedIndex = 0;

                    // Every graph plot is emptied and hidden together with its Y axis, so no data
                    // from a previous display stays shown.
                    foreach (ScatterPlot Plot in scatterGraph1.Plots)
                    {
                        Plot.ClearData();
                        Plot.Visible = false;
                        Plot.YAxis.Visible = false;
                    }

                    // YAxes[2] is made visible after all the plot axes have been hidden.
                    scatterGraph1.YAxes[2].Visible = true;
                }
            }
            catch (Exception ex)
            {
                if (InfoMessageEvent != null && SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    InfoMessageEvent(this, new InfoMessageEventArgs("Error in PreGraphUpdate \n" + ex.Message + "\n", false));
                }
            }
        }

        //Adds a plot with the first sensor info on the DevuceInfo (this is used when new logger has data since we know that sensor 1 is always the main sensor of the logger, but could also add any other sensor to the graph) 
        private void AddPlotToGraph(GenericLogger DeviceInfo, SensorInformation SensorInfo, bool Autoscale)
        {
            // Wraps one sensor's data in a new PlotInformation and passes it to the
            // PlotInformation overload. The guard returns once PlotInfoArray, which includes the
            // time entry, holds more entries than the graph has plots or at least
            // MaximumNumberPlots entries. Example: with MaximumNumberPlots 8, adding is allowed
            // only while the count is 7 or less.
            try
            {

                if (PlotInfoArray.Count > scatterGraph1.Plots.Count || PlotInfoArray.Count > MaximumNumberPlots - 1)
                {
                    return;
                }

                if (DeviceInfo == null || SensorInfo == null)
                {
                    return;
                }
                int NrSamples;
                // Sensor input 102 with histogram data counts histogram X samples; every other
                // sensor counts processed sample times. A count of 0 adds nothing.
                if (SensorInfo.SensorInput == 102 && SensorInfo.HistogramInfo != null)
                {
                    NrSamples = SensorInfo.HistogramInfo.SampleXArray.Count;
                }
                else
                {
                    NrSamples = SensorInfo.ProcessedSampleTimeArray.Count;
                }

                if (NrSamples > 0)
                {
                    PlotInformation PInfo = new PlotInformation(NrSamples);

                    PInfo.SensorInfo = SensorInfo;
                    PInfo.LoggerInfo = DeviceInfo;
                    // The Autoscale argument is stored on the PlotInformation, while the overload
                    // call below always passes true.
                    PInfo.Autoscale = Autoscale;

                    // The fixed scale starts as the sensor's full range.
                    PInfo.ScaleMinimum = SensorInfo.SensorMinimum; ;
                    PInfo.ScaleMaximum = SensorInfo.SensorMaximum;

                    PInfo.ResizeArrays(NrSamples);

                    AddPlotToGraph(PInfo, true);
                }
            }
            catch (Exception ex)
            {
                if (InfoMessageEvent != null && SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    InfoMessageEvent(this, new InfoMessageEventArgs("ERROR AddPlotToGraph2\n" + ex.Message + "\n", false));
                }

                // Unlike the other methods, failures here also show a message box, whatever the
                // debug setting.
                MessageBox.Show("ERROR AddPlotToGraph2\n" + ex.Message, SettingsFile.BaseSettings.ProductName);
            }
        }

        //Removes spike data that is more than twice the average
        private void RemoveSpikeDataFromPlot(PlotInformation PlotInfo)
        {
            // Removes every sample whose value is at least twice the average of all samples, and
            // removes the matching entry from SampleTimeArray so values and times stay aligned.
            // Example: values {1, 1, 1, 5} average 2, so the threshold is 4 and only index 3 is
            // removed. An empty SampleValueArray makes Min throw InvalidOperationException, and
            // since this method has no catch, the exception reaches the caller.
            float tempMinimum = (from p in PlotInfo.SensorInfo.SampleValueArray select p).Min();
            float tempMaximum = (from p in PlotInfo.SensorInfo.SampleValueArray select p).Max();
            float tempAverage = (from p in PlotInfo.SensorInfo.SampleValueArray select p).Average();
            // The average is taken before any removal, so the threshold stays fixed for the whole
            // pass; nothing is removed when the average is 0 or below.
            if (tempAverage > 0 && tempMaximum >= tempAverage * 2)
            { 
                List<int> tempRemoveIndexArray = new List<int>();
                //find all the indexes that need to be removed
                for (int tempValueIndex = 0; tempValueIndex < PlotInfo.SensorInfo.SampleValueArray.Count; tempValueIndex++)
                {
                    if (PlotInfo.SensorInfo.SampleValueArray[tempValueIndex] >= tempAverage * 2)
                    { 
                        tempRemoveIndexArray.Add(tempValueIndex);
                    }
                }
                //Remove those indexes from the arrays, last first so the earlier indexes stay valid
                tempRemoveIndexArray.Reverse();
                foreach (int tempIndex in tempRemoveIndexArray)
                {
                    PlotInfo.SensorInfo.SampleValueArray.RemoveAt(tempIndex);
                    PlotInfo.SensorInfo.SampleTimeArray.RemoveAt(tempIndex);
                }
            }
        }
        #endregion

    }
}
