/*
 * Draws logged sensor data on the form's scatter graph and handles the graph's cursor and
 * clipboard actions. AddPlotToGraph is the main entry point. It switches between line mode and bar
 * (histogram) mode when needed and fills a plot's X/Y buffers from the sensor arrays. It then
 * appends the plot to PlotInfoArray and draws it in the graph plot with the same index, plus a
 * companion time-stamp marker plot at TimeStampFirstPlotIndex + index. UpdatePlotDataOnGraph
 * refreshes an existing plot the same way, and PostGraphUpdate sets the shared X range, caption
 * and grid afterwards. The graph-wide MinimumX/MaximumX are shared by all plots and only ever grow
 * as plots are added or refreshed. Index 0 of the graph plots is never matched as a data plot, so
 * lookups return 0 or null to mean "not found".
 */
using AuxiliaryLibrary;
using DataNetBase;
using DataNetBase.Defintions;
using DataNetBase.Devices;
using DataNetBase.Report;
using DataNetBase.Sensors;
using NationalInstruments;
using NationalInstruments.UI;
using NationalInstruments.UI.WindowsForms;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace DataNetR3
{
	public partial class DataViewForm : Form
	{
		#region "Report Functions"
		/// <summary>
		/// Shows one sensor on the graph. With histogram info, only a non-empty sensor is drawn,
		/// through CreatHistogramPlot over its whole sample range. Without it, the plot is drawn
		/// through the normal add path between PreGraphUpdate and PostGraphUpdate.
		/// </summary>
		internal void ShowSensorInfoOnlyOnGraph(GenericLogger DeviceInfo, SensorInformation SensorInfo, SensorHistogramInformation SensorHistogramInfo)
		{
			try
			{
				if (SensorHistogramInfo != null)
				{
					if (SensorInfo != null)
					{
						if (SensorInfo.ProcessedSampleTimeArray != null)
						{
							if (SensorInfo.ProcessedSampleTimeArray.Count > 0)
							{
								// Stored before CreatHistogramPlot runs, so the histogram data is
								// on the form when the plot is built.
								this.ReportSensorHistogramInfo = SensorHistogramInfo;
								this.CreatHistogramPlot(DeviceInfo, SensorInfo, 0, SensorInfo.ProcessedSampleTimeArray.Count);
								// Lets the form repaint right after the histogram is built.
								Application.DoEvents();
							}
						}
					}
				}
				else
				{
					PreGraphUpdate(true);
					AddPlotToGraph(DeviceInfo, SensorInfo, true);
					PostGraphUpdate();
					// With histogram info absent, the alarm levels are drawn and the X axis gets
					// fixed major and minor spacing of 2 instead of automatic spacing.
					ShowAlarmLevels(true, 1);
					((Scale)scatterGraph1.XAxes[0]).AutoSpacing = false;
					((ScaleDivisions)scatterGraph1.XAxes[0].MajorDivisions).Interval = 2;
					((ScaleDivisions)scatterGraph1.XAxes[0].MinorDivisions).Interval = 2;
				}
			}
			catch (Exception Ex)
			{
				// Errors are reported only when debug messages are enabled and a listener is
				// attached, otherwise they are swallowed.
				if ((InfoMessageEvent != null) && SettingsFile.BaseSettings.PrintDEBUGMessages)
				{
					InfoMessageEvent.Invoke(this, new InfoMessageEventArgs("Error in ShowSensorInfoOnlyOnGraph \n" + Ex.Message + "\n", false));
				}
			}
		}
		#endregion

		#region "Graph Support Functions"
		/// <summary>
		/// Appends one plot to the graph, filling its data buffers first when UpdateData is true.
		/// When UpdateData is false, the XDataArray and YDataArray already in PlotInfo are drawn as
		/// they are. Step records how far the method got, so the error report can name the failing
		/// stage.
		/// </summary>
		private void AddPlotToGraph(PlotInformation PlotInfo, bool UpdateData)
		{
			int Step = 0;
			string DebugString = "";
			try
			{
				Step = 1;
				// Refuses new plots once PlotInfoArray holds more entries than the graph has
				// plots, or once it reaches MaximumNumberPlots. For example, with
				// MaximumNumberPlots = 9 the method returns as soon as the list holds 9 entries.
				if ((this.PlotInfoArray.Count > this.scatterGraph1.Plots.Count) || (this.PlotInfoArray.Count > (this.MaximumNumberPlots - 1)))
				{
					return;
				}

				Step = 2;
				if ((PlotInfo == null) || (PlotInfo.LoggerInfo == null) || (PlotInfo.SensorInfo == null))
				{
					return;
				}

				Step = 3;
				// True when the sensor's kind disagrees with the current mode. An input-102 sensor
				// arriving in line mode gives true, and so does a non-102 sensor arriving in bar
				// mode.
				bool ExecuteToggleBarGraph = ((PlotInfo.SensorInfo.SensorInput == 102) != BarGraphMode);

				Step = 4;
				// In bar mode, and before any mode switch, the tree nodes are marked as not
				// displayed and the graph is prepared with PreGraphUpdate.
				if ((BarGraphMode) || (ExecuteToggleBarGraph))
				{
					Step = 5;
					// The current plot list is copied only when leaving line mode, so the
					// line-mode plots are kept in BackupOfPlotInfoArray.
					if (!BarGraphMode)
					{
						this.BackupOfPlotInfoArray = new List<PlotInformation>(this.PlotInfoArray);
					}

					Step = 6;
					ChangeCurrentlyDisplayedTreeNodesToNotDisplayed();
					Step = 7;
					PreGraphUpdate(true);
					Step = 8;
				}

				Step = 9;
				if (ExecuteToggleBarGraph)
				{
					ToggleBarGraph(!BarGraphMode);
				}

				Step = 11;
				int NumberSamples;
				// Input-102 sensors with histogram info take their point count from the histogram
				// X array. All other sensors take it from the processed sample times.
				if ((PlotInfo.SensorInfo.SensorInput == 102) && (PlotInfo.SensorInfo.HistogramInfo != null))
				{
					NumberSamples = PlotInfo.SensorInfo.HistogramInfo.SampleXArray.Count;
				}
				else
				{
					NumberSamples = PlotInfo.SensorInfo.ProcessedSampleTimeArray.Count;
				}

				Step = 12;
				if (NumberSamples > 0)
				{
					Step = 13;
					if (UpdateData)
					{
						// Seeding with MaxValue and MinValue makes the first sample set both
						// bounds. For samples 3, 7 and 5 this gives MinimumSample 3 and
						// MaximumSample 7.
						PlotInfo.MinimumSample = double.MaxValue;
						PlotInfo.MaximumSample = double.MinValue;
						Step = 14;
						if ((PlotInfo.SensorInfo.SensorInput == 102) && (PlotInfo.SensorInfo.HistogramInfo != null))
						{
							Step = 15;
							for (int i = 0; (i < NumberSamples); i++)
							{
								PlotInfo.XDataArray[i] = PlotInfo.SensorInfo.HistogramInfo.SampleXArray[i];
								PlotInfo.YDataArray[i] = PlotInfo.SensorInfo.HistogramInfo.SampleYArray[i];

								if (PlotInfo.MinimumSample > PlotInfo.YDataArray[i])
								{
									PlotInfo.MinimumSample = PlotInfo.YDataArray[i];
								}

								if (PlotInfo.MaximumSample < PlotInfo.YDataArray[i])
								{
									PlotInfo.MaximumSample = PlotInfo.YDataArray[i];
								}
							}
						}
						else
						{
							Step = 16;
							// Temperature sensors are converted to Fahrenheit unless CelsiusMode
							// is on, so MinimumSample and MaximumSample are in the units shown on
							// screen.
							if (PlotInfo.SensorInfo.IsTemperatureSensor() && !CelsiusMode)
							{
								for (int i = 0; (i < NumberSamples); i++)
								{
									// Each sample time is converted to a double so it can serve as
									// the scatter graph's X value.
									PlotInfo.XDataArray[i] = (double)DataConverter.Convert(PlotInfo.SensorInfo.ProcessedSampleTimeArray[i], typeof(double));
									PlotInfo.YDataArray[i] = TemperatureConverter.CelsiusToFahrenheit(PlotInfo.SensorInfo.SampleValueArray[i]);

									if (PlotInfo.MinimumSample > PlotInfo.YDataArray[i])
									{
										PlotInfo.MinimumSample = PlotInfo.YDataArray[i];
									}

									if (PlotInfo.MaximumSample < PlotInfo.YDataArray[i])
									{
										PlotInfo.MaximumSample = PlotInfo.YDataArray[i];
									}
								}
							}
							else
							{
								Step = 17;
								for (int i = 0; (i < NumberSamples); i++)
								{
									PlotInfo.XDataArray[i] = (double)DataConverter.Convert(PlotInfo.SensorInfo.ProcessedSampleTimeArray[i], typeof(double));
									PlotInfo.YDataArray[i] = PlotInfo.SensorInfo.SampleValueArray[i];

									if (PlotInfo.MinimumSample > PlotInfo.YDataArray[i])
									{
										PlotInfo.MinimumSample = PlotInfo.YDataArray[i];
									}

									if (PlotInfo.MaximumSample < PlotInfo.YDataArray[i])
									{
										PlotInfo.MaximumSample = PlotInfo.YDataArray[i];
									}
								}
							}

							Step = 18;
							// Builds the time-stamp marker points. Each stamp's Y value is the
							// sample whose processed time exactly equals the stamp's time. When no
							// sample matches, that Y entry keeps whatever value it already held.
							if (PlotInfo.SensorInfo.TimeStampArray != null)
							{
								Step = 19;
								for (int i = 0; (i < PlotInfo.SensorInfo.TimeStampArray.Count); i++)
								{
									PlotInfo.TimeStampXDataArray[i] = (double)DataConverter.Convert(PlotInfo.SensorInfo.TimeStampArray[i].Time, typeof(double));

									int index = PlotInfo.SensorInfo.ProcessedSampleTimeArray.FindIndex(dt => dt == PlotInfo.SensorInfo.TimeStampArray[i].Time);
									if (index >= 0)
									{
										if (PlotInfo.SensorInfo.IsTemperatureSensor() && !CelsiusMode)
										{
											PlotInfo.TimeStampYDataArray[i] = TemperatureConverter.CelsiusToFahrenheit(PlotInfo.SensorInfo.SampleValueArray[index]);
										}
										else
										{
											PlotInfo.TimeStampYDataArray[i] = PlotInfo.SensorInfo.SampleValueArray[index];
										}
									}
								}
							}
						}
					}

					Step = 20;
					// In line mode the sensor is listed in the graph tool strip and the X caption
					// is cleared. In bar mode the X caption names the sensor's
					// FunctionFatherSensorInfo instead.
					if (!BarGraphMode)
					{
						Step = 21;
						this.GraphToolStripSensorList.Items.Add(PlotInfo.SensorInfo.SensorName + " (" + PlotInfo.LoggerInfo.Comment + ")");
						scatterGraph1.XAxes[0].Caption = "";
						Step = 22;
					}
					else
					{
						Step = 23;
						scatterGraph1.XAxes[0].Caption = PlotInfo.SensorInfo.FunctionFatherSensorInfo.GetSensorNameString(this.CelsiusMode);
					}

					Step = 24;
					if (PlotInfo.SensorInfo.SensorTreeNode != null)
					{
						Step = 25;
						// Switches the sensor's tree icon, for both the normal and the selected
						// state, to the index GetSensorTreeViewImageIndex returns for a displayed
						// sensor.
						PlotInfo.SensorInfo.SensorTreeNode.ImageIndex = PlotInfo.SensorInfo.SensorTreeNode.SelectedImageIndex = Convert.ToInt32(this.GetSensorTreeViewImageIndex(PlotInfo.SensorInfo, true));
						Step = 26;
					}

					Step = 27;
					this.PlotInfoArray.Add(PlotInfo);
					Step = 28;

					// The new entry's list position is also the graph plot index it is drawn in,
					// so PlotInfoArray and scatterGraph1.Plots stay aligned.
					int PlotIndex = this.PlotInfoArray.Count - 1;

					Step = 29;
					// Unless system line properties are used, the line color and width come from
					// the settings entry at the same index as the plot.
					if (!SettingsFile.DataNetSettings.UseSystemLineProperties)
					{
						Step = 30;
						this.scatterGraph1.Plots[PlotIndex].LineColor = SettingsFile.DataNetSettings.LinePropertiesInfoList[PlotIndex].LineColor;
						this.scatterGraph1.Plots[PlotIndex].LineWidth = (float)SettingsFile.DataNetSettings.LinePropertiesInfoList[PlotIndex].LineWidth;
					}

					Step = 31;
					this.scatterGraph1.Plots[PlotIndex].PlotXY(PlotInfo.XDataArray, PlotInfo.YDataArray);

					// Collects the plot's sizes and settings, so an error after this point can
					// report them.
					DebugString += "PlotIndex = " + PlotIndex.ToString() + "\n";
					DebugString += "PlotInfo.XDataArray.Length = " + PlotInfo.XDataArray.Length.ToString() + "\n";
					DebugString += "PlotInfo.YDataArray.Length = " + PlotInfo.YDataArray.Length.ToString() + "\n";
					DebugString += "scatterGraph1.Plots[PlotIndex].HistoryCapacity = " + scatterGraph1.Plots[PlotIndex].HistoryCapacity.ToString() + "\n";
					DebugString += "scatterGraph1.Plots[PlotIndex].LineColor = " + scatterGraph1.Plots[PlotIndex].LineColor.ToString() + "\n";
					DebugString += "scatterGraph1.Plots[PlotIndex].LineWidth = " + scatterGraph1.Plots[PlotIndex].LineWidth.ToString() + "\n";
					DebugString += ((BarGraphMode) || (ExecuteToggleBarGraph) ? "((BarGraphMode) || (ExecuteToggleBarGraph))\n" : "");

					Step = 32;
					this.scatterGraph1.Plots[PlotIndex].Visible = true;
					Step = 33;
					// Legends are added only when data devices have not been loaded.
					if (!this.LoadedDataDevices)
					{
						this.AddPlotLegend(PlotIndex, PlotInfo.SensorInfo);
					}

					Step = 34;
					this.UpdateYAxes(PlotIndex, false);

					Step = 35;
					// The time-stamp plot takes the data plot's Y axis and line color, is drawn
					// with 10x10 points and cannot be snapped to. It is shown only when the
					// time-stamp toolbar button is checked, and it is hidden when there are no
					// stamps.
					if ((PlotInfo.TimeStampXDataArray != null) && (PlotInfo.TimeStampXDataArray.Length > 0))
					{
						Step = 36;
						this.scatterGraph1.Plots[this.TimeStampFirstPlotIndex + PlotIndex].PlotXY(PlotInfo.TimeStampXDataArray, PlotInfo.TimeStampYDataArray);
						Step = 37;
						this.scatterGraph1.Plots[this.TimeStampFirstPlotIndex + PlotIndex].YAxis = this.scatterGraph1.Plots[PlotIndex].YAxis;
						Step = 38;
						this.scatterGraph1.Plots[this.TimeStampFirstPlotIndex + PlotIndex].Snappable = false;
						Step = 39;
						this.scatterGraph1.Plots[this.TimeStampFirstPlotIndex + PlotIndex].PointColor = this.scatterGraph1.Plots[PlotIndex].LineColor;
						Step = 40;
						this.scatterGraph1.Plots[this.TimeStampFirstPlotIndex + PlotIndex].PointSize = new Size(10, 10);
						Step = 41;
						this.scatterGraph1.Plots[this.TimeStampFirstPlotIndex + PlotIndex].Visible = ShowHideTimeStampsToolStripButton.Checked;
						Step = 42;
					}
					else
					{
						Step = 43;
						this.scatterGraph1.Plots[this.TimeStampFirstPlotIndex + PlotIndex].Visible = false;
					}

					Step = 44;
					// The shared X range is widened from this plot's first and last X values,
					// which are taken as its smallest and largest.
					if (PlotInfo.XDataArray[0] < MinimumX)
					{
						MinimumX = PlotInfo.XDataArray[0];
					}

					Step = 45;
					if (PlotInfo.XDataArray[NumberSamples - 1] > MaximumX)
					{
						MaximumX = PlotInfo.XDataArray[NumberSamples - 1];
					}

					Step = 46;
					// Keeps the X range from collapsing to a single value. For example, one sample
					// at X = 5 gives a range of 5 to 6.
					if (MinimumX == MaximumX)
					{
						MaximumX = MinimumX + 1;
					}

					Step = 47;
					// The plot at index 2 becomes the current second-axis plot, with
					// SecondAxisIndex set to 3 and its Y axis made visible.
					if (PlotIndex == 2)
					{
						Step = 48;
						CurrentSecondAxisPlot = scatterGraph1.Plots[PlotIndex];
						Step = 49;
						SecondAxisIndex = PlotIndex + 1;
						Step = 50;
						this.scatterGraph1.Plots[PlotIndex].YAxis.Visible = true;
						Step = 51;
					}

					Step = 52;
					// When a sensor is already chosen for display, DisplayOrNotAnOnlinePlot is
					// called once for a different sensor and twice for the same one.
					if (this.SensorInfoToDisplay != null)
					{
						Step = 53;
						if (this.SensorInfoToDisplay != PlotInfo.SensorInfo)
						{
							Step = 54;
							this.DisplayOrNotAnOnlinePlot(null, PlotIndex);
						}
						else
						{
							Step = 55;
							this.DisplayOrNotAnOnlinePlot(null, PlotIndex);
							Step = 56;
							this.DisplayOrNotAnOnlinePlot(null, PlotIndex);
						}
						Step = 57;
					}

					Step = 58;
				}

				Step = 59;
				// In bar mode the add finishes with PostGraphUpdate. In line mode, calling it is
				// left to the caller.
				if (BarGraphMode)
				{
					Step = 60;
					PostGraphUpdate();
				}
				Step = 61;
			}
			catch (Exception Ex)
			{
				if (SettingsFile.BaseSettings.PrintDEBUGMessages)
				{
					if (InfoMessageEvent != null)
					{
						// In debug mode the error is sent to listeners and also shown in a message
						// box, together with the step reached, the collected values and the stack
						// trace.
						InfoMessageEvent.Invoke(this, new InfoMessageEventArgs("ERROR AddPlotToGraph " + Step.ToString() + "\n" + DebugString + "\n" + Ex.Message + "\n" + Ex.StackTrace + "\n", false));
					}

					MessageBox.Show("ERROR AddPlotToGraph " + Step.ToString() + "\n" + DebugString + "\n" + Ex.Message + "\n" + Ex.StackTrace, SettingsFile.BaseSettings.ProductName);
				}
			}
		}

		/// <summary>
		/// Refreshes an already added plot from its sensor's current samples. It resizes the
		/// buffers to the new count first, so the data can grow or shrink. Indexes outside
		/// PlotInfoArray, and entries missing logger or sensor info, are ignored.
		/// </summary>
		private void UpdatePlotDataOnGraph(int CurrentPlotIndex)
		{
			try
			{
				if ((CurrentPlotIndex >= 0) && (CurrentPlotIndex < this.PlotInfoArray.Count))
				{
					PlotInformation PlotInfo = this.PlotInfoArray[CurrentPlotIndex];
					if (PlotInfo == null)
					{
						return;
					}

					if (PlotInfo.LoggerInfo == null)
					{
						return;
					}

					if (PlotInfo.SensorInfo == null)
					{
						return;
					}

					// Histogram sensors take the count from the histogram arrays. All other
					// sensors take it from the sample times.
					int NumberSamples = ((PlotInfo.SensorInfo.SensorInput == 102) && (PlotInfo.SensorInfo.HistogramInfo != null)) ? PlotInfo.SensorInfo.HistogramInfo.SampleXArray.Count : PlotInfo.SensorInfo.ProcessedSampleTimeArray.Count;
					if (NumberSamples > 0)
					{
						// Resizing before filling keeps the loops below within the buffer bounds
						// when the sample count has changed.
						PlotInfo.ResizeArrays(NumberSamples);

						PlotInfo.MinimumSample = double.MaxValue;
						PlotInfo.MaximumSample = double.MinValue;

						if ((PlotInfo.SensorInfo.SensorInput == 102) && (PlotInfo.SensorInfo.HistogramInfo != null))
						{
							for (int i = 0; (i < NumberSamples); i++)
							{
								PlotInfo.XDataArray[i] = PlotInfo.SensorInfo.HistogramInfo.SampleXArray[i];
								PlotInfo.YDataArray[i] = PlotInfo.SensorInfo.HistogramInfo.SampleYArray[i];

								if (PlotInfo.MinimumSample > PlotInfo.YDataArray[i])
								{
									PlotInfo.MinimumSample = PlotInfo.YDataArray[i];
								}

								if (PlotInfo.MaximumSample < PlotInfo.YDataArray[i])
								{
									PlotInfo.MaximumSample = PlotInfo.YDataArray[i];
								}
							}
						}
						else
						{
							if (PlotInfo.SensorInfo.IsTemperatureSensor() && !CelsiusMode)
							{
								for (int i = 0; (i < NumberSamples); i++)
								{
									PlotInfo.XDataArray[i] = (double)DataConverter.Convert(PlotInfo.SensorInfo.ProcessedSampleTimeArray[i], typeof(double));
									PlotInfo.YDataArray[i] = TemperatureConverter.CelsiusToFahrenheit(PlotInfo.SensorInfo.SampleValueArray[i]);

									if (PlotInfo.MinimumSample > PlotInfo.YDataArray[i])
									{
										PlotInfo.MinimumSample = PlotInfo.YDataArray[i];
									}

									if (PlotInfo.MaximumSample < PlotInfo.YDataArray[i])
									{
										PlotInfo.MaximumSample = PlotInfo.YDataArray[i];
									}
								}
							}
							else
							{
								for (int i = 0; (i < NumberSamples); i++)
								{
									PlotInfo.XDataArray[i] = (double)DataConverter.Convert(PlotInfo.SensorInfo.ProcessedSampleTimeArray[i], typeof(double));
									PlotInfo.YDataArray[i] = PlotInfo.SensorInfo.SampleValueArray[i];

									if (PlotInfo.MinimumSample > PlotInfo.YDataArray[i])
									{
										PlotInfo.MinimumSample = PlotInfo.YDataArray[i];
									}

									if (PlotInfo.MaximumSample < PlotInfo.YDataArray[i])
									{
										PlotInfo.MaximumSample = PlotInfo.YDataArray[i];
									}
								}
							}

							if (PlotInfo.SensorInfo.TimeStampArray != null)
							{
								for (int i = 0; (i < PlotInfo.SensorInfo.TimeStampArray.Count); i++)
								{
									PlotInfo.TimeStampXDataArray[i] = (double)DataConverter.Convert(PlotInfo.SensorInfo.TimeStampArray[i].Time, typeof(double));

									int index = PlotInfo.SensorInfo.ProcessedSampleTimeArray.FindIndex(dt => dt == PlotInfo.SensorInfo.TimeStampArray[i].Time);
									if (index >= 0)
									{
										if (PlotInfo.SensorInfo.IsTemperatureSensor() && !CelsiusMode)
										{
											PlotInfo.TimeStampYDataArray[i] = TemperatureConverter.CelsiusToFahrenheit(PlotInfo.SensorInfo.SampleValueArray[index]);
										}
										else
										{
											PlotInfo.TimeStampYDataArray[i] = PlotInfo.SensorInfo.SampleValueArray[index];
										}
									}
								}
							}
						}

						// Redraws the data plot, then the time-stamp plot at the matching offset.
						this.scatterGraph1.Plots[CurrentPlotIndex].PlotXY(PlotInfo.XDataArray, PlotInfo.YDataArray);

						if ((PlotInfo.TimeStampXDataArray != null) && (PlotInfo.TimeStampXDataArray.Length > 0))
						{
							this.scatterGraph1.Plots[this.TimeStampFirstPlotIndex + CurrentPlotIndex].PlotXY(PlotInfo.TimeStampXDataArray, PlotInfo.TimeStampYDataArray);
							this.scatterGraph1.Plots[this.TimeStampFirstPlotIndex + CurrentPlotIndex].YAxis = this.scatterGraph1.Plots[CurrentPlotIndex].YAxis;
							this.scatterGraph1.Plots[this.TimeStampFirstPlotIndex + CurrentPlotIndex].Snappable = false;
							this.scatterGraph1.Plots[this.TimeStampFirstPlotIndex + CurrentPlotIndex].PointColor = this.scatterGraph1.Plots[CurrentPlotIndex].LineColor;
							this.scatterGraph1.Plots[this.TimeStampFirstPlotIndex + CurrentPlotIndex].PointSize = new Size(10, 10);
							// Unlike the add path, the time-stamp plot also stays hidden while its
							// data plot is hidden.
							this.scatterGraph1.Plots[this.TimeStampFirstPlotIndex + CurrentPlotIndex].Visible = ShowHideTimeStampsToolStripButton.Checked && this.scatterGraph1.Plots[CurrentPlotIndex].Visible;
						}
						else
						{
							this.scatterGraph1.Plots[this.TimeStampFirstPlotIndex + CurrentPlotIndex].Visible = false;
						}

						if (!this.LoadedDataDevices)
						{
							this.UpdatePlotLegend(CurrentPlotIndex, PlotInfo.SensorInfo);
						}

						// The shared X range is only ever widened here. Unlike the add path, there
						// is no check for equal bounds.
						if (PlotInfo.XDataArray[0] < MinimumX)
						{
							MinimumX = PlotInfo.XDataArray[0];
						}

						if (PlotInfo.XDataArray[NumberSamples - 1] > MaximumX)
						{
							MaximumX = PlotInfo.XDataArray[NumberSamples - 1];
						}
					}
				}
			}
			catch (Exception Ex)
			{
				if ((InfoMessageEvent != null) && SettingsFile.BaseSettings.PrintDEBUGMessages)
				{
					InfoMessageEvent.Invoke(this, new InfoMessageEventArgs("Error in UpdatePlotDataOnGraph \n" + Ex.Message + "\n", false));
				}
			}
		}

		/// <summary>
		/// Finishes a batch of graph changes. It hides empty plot lists, re-lays out the tab, sets
		/// the X format, range and caption, then autoscales and reapplies the grid setting.
		/// </summary>
		private void PostGraphUpdate()
		{
			try
			{
				if (PlotListView1.Items.Count == 0)
				{
					PlotListView1.Visible = ShowPlotListView1 = false;
				}

				if (PlotListView2.Items.Count == 0)
				{
					PlotListView2.Visible = ShowPlotListView2 = false;
				}

				ArrangeGraphTabPageControls();

				// With more than one entry, the caption shows the logger of entry 1, but only if
				// every later entry refers to that same logger object. Otherwise the caption is
				// cleared.
				if (PlotInfoArray.Count > 1)
				{
					UpdateGraphXAxisFormatString();
					scatterGraph1.XAxes[0].Range = new Range(MinimumX, MaximumX);

					bool Continue = true;
					for (int i = 2; i < PlotInfoArray.Count; i++)
					{
						if (PlotInfoArray[1].LoggerInfo != PlotInfoArray[i].LoggerInfo)
						{
							Continue = false;
							break;
						}
					}

					if (Continue)
					{
						scatterGraph1.Caption = PlotInfoArray[1].LoggerInfo.GetCommentSerialNumberString();
					}
					else
					{
						scatterGraph1.Caption = "";
					}
				}
				else
				{
					// With at most one entry, the Y grid lines of plots 1 to MaximumNumberPlots
					// are turned off.
					for (int i = 1; i < this.MaximumNumberPlots + 1; i++)
					{
						this.scatterGraph1.Plots[i].YAxis.MajorDivisions.GridVisible = false;
					}
				}

				AutoScaleAxes(false, false);
				ToggleGrid();
			}
			catch (Exception Ex)
			{
				if ((InfoMessageEvent != null) && SettingsFile.BaseSettings.PrintDEBUGMessages)
				{
					InfoMessageEvent.Invoke(this, new InfoMessageEventArgs("Error in PostGraphUpdate \n" + Ex.Message + "\n", false));
				}
			}
		}

		/// <summary>
		/// Picks the X-axis label format. Bar mode shows numbers with five significant digits (G5).
		/// Line mode shows date and time, but only when no X axis has a negative minimum. Any error
		/// leaves the format as it was.
		/// </summary>
		private void UpdateGraphXAxisFormatString()
		{
			try
			{
				if (BarGraphMode)
				{
					((ScaleLabeledDivisions)scatterGraph1.XAxes[0].MajorDivisions).LabelFormat = new FormatString(FormatStringMode.Numeric, "G5");
				}
				else
				{
					// Dashes in the date format become slashes. For example, date "dd-MM-yyyy" and
					// time "HH:mm" give "dd/MM/yyyy HH:mm".
					string FullFormat = SettingsFile.BaseSettings.DateFormat.Replace('-', '/') + " " + SettingsFile.BaseSettings.TimeFormat;

					System.Collections.IEnumerator myEnumerator = scatterGraph1.XAxes.GetEnumerator();
					bool IsDecimal = true;
					while (myEnumerator.MoveNext())
					{
						if (((XAxis)myEnumerator.Current).Range.Minimum < 0)
						{
							IsDecimal = false;
						}
					}

					if (IsDecimal)
					{
						((ScaleLabeledDivisions)scatterGraph1.XAxes[0].MajorDivisions).LabelFormat = new FormatString(FormatStringMode.DateTime, FullFormat);
					}
				}
			}
			catch (Exception)
			{

			}
		}

		/// <summary>
		/// Moves the visible cursor by Movement points along its plot, for example from point 10 to
		/// point 9 with Movement = -1. Cursor 0 is used if it is visible, otherwise cursor 1.
		/// Nothing happens when neither is visible, when the cursor's plot is not found, or when
		/// the target point falls outside the plot's data.
		/// </summary>
		private void MoveCursor(int Movement)
		{
			try
			{
				int SelectedCursor;
				if (scatterGraph1.Cursors[0].Visible)
				{
					SelectedCursor = 0;
				}
				else
				{
					if (scatterGraph1.Cursors[1].Visible)
					{
						SelectedCursor = 1;
					}
					else
					{
						SelectedCursor = -1;
					}
				}

				if (SelectedCursor >= 0)
				{
					double XP = scatterGraph1.Cursors[SelectedCursor].XPosition;

					int PlotIndex = GetPlotIndex(scatterGraph1.Cursors[SelectedCursor].Plot);

					if (PlotIndex > 0)
					{
						int Index = scatterGraph1.Cursors[SelectedCursor].GetCurrentIndex() + Movement;

						if ((Index >= 0) && (Index < PlotInfoArray[PlotIndex].XDataArray.Length))
						{
							scatterGraph1.Cursors[SelectedCursor].MoveCursor(Index);

							DisplayCursorPosition();

							// In bar mode the highlighted bar is redrawn so it follows the cursor.
							if (BarGraphMode)
							{
								DrawBarCursor(Index);
							}
						}
					}
				}
			}
			catch (Exception Ex)
			{
				if ((InfoMessageEvent != null) && SettingsFile.BaseSettings.PrintDEBUGMessages)
				{
					InfoMessageEvent.Invoke(this, new InfoMessageEventArgs("Error in MoveCursor \n" + Ex.Message + "\n", false));
				}
			}
		}

		/// <summary>
		/// Highlights the bar under cursor 0 as a two-point plot on that cursor's Y axis. The X
		/// values run from the chosen point to the next X value, and at the last point both ends
		/// are the same. The Y values run from the sample down to 0.
		/// </summary>
		private void DrawBarCursor(int PointIndex)
		{
			try
			{
				PlotInformation GraphPlotInfo = GetPlotInfo(scatterGraph1.Cursors[0].Plot);

				if ((PointIndex < 0) || (GraphPlotInfo.XDataArray.Length < PointIndex))
				{
					return;
				}

				if (GraphPlotInfo.XDataArray.Length > PointIndex + 1)
				{
					BarGraphCursorXArray[1] = GraphPlotInfo.XDataArray[PointIndex + 1];
				}
				else
				{
					BarGraphCursorXArray[1] = GraphPlotInfo.XDataArray[PointIndex];
				}
				BarGraphCursorXArray[0] = GraphPlotInfo.XDataArray[PointIndex];

				BarGraphCursorYArray[0] = GraphPlotInfo.YDataArray[PointIndex];
				BarGraphCursorYArray[1] = 0;

				this.HighlightedBars.YAxis = this.scatterGraph1.Cursors[0].Plot.YAxis;
				this.HighlightedBars.PlotXY(BarGraphCursorXArray, BarGraphCursorYArray);

				this.HighlightedBars.Visible = true;
			}
			catch (Exception Ex)
			{
				if ((InfoMessageEvent != null) && SettingsFile.BaseSettings.PrintDEBUGMessages)
				{
					InfoMessageEvent.Invoke(this, new InfoMessageEventArgs("Error in DrawBarCursor \n" + Ex.Message + "\n", false));
				}
			}
		}

		/// <summary>
		/// Finds a plot's position in the graph by reference, starting at index 1. It returns 0 for
		/// null, for an unknown plot or on error, and callers read 0 as "not found".
		/// </summary>
		private int GetPlotIndex(XYPlot Plot)
		{
			try
			{
				if (Plot != null)
				{
					for (int i = 1; i < scatterGraph1.Plots.Count; i++)
					{
						if (scatterGraph1.Plots[i] == Plot)
						{
							return i;
						}
					}
				}
			}
			catch (Exception Ex)
			{
				if ((InfoMessageEvent != null) && SettingsFile.BaseSettings.PrintDEBUGMessages)
				{
					InfoMessageEvent.Invoke(this, new InfoMessageEventArgs("Error in GetPlotIndex \n" + Ex.Message + "\n", false));
				}
			}

			return 0;
		}

		/// <summary>
		/// Maps a graph plot to its PlotInformation through the shared index. It returns null when
		/// the plot is not found or has no entry in PlotInfoArray.
		/// </summary>
		private PlotInformation GetPlotInfo(XYPlot Plot)
		{
			try
			{
				int Index = GetPlotIndex(Plot);

				if ((Index > 0) && (Index < PlotInfoArray.Count))
				{
					return PlotInfoArray[Index];
				}
			}
			catch (Exception Ex)
			{
				if ((InfoMessageEvent != null) && SettingsFile.BaseSettings.PrintDEBUGMessages)
				{
					InfoMessageEvent.Invoke(this, new InfoMessageEventArgs("Error in GetPlotInfo \n" + Ex.Message + "\n", false));
				}
			}

			return null;
		}

		/// <summary>
		/// Copies the graph image to the clipboard after setting its background to white. The
		/// background is not restored afterwards.
		/// </summary>
		private void CopyGraphToClipboard(ScatterGraph graph, int width, int height)
		{
			graph.BackColor = Color.White;
			graph.ToClipboard();
		}
		#endregion
	}
}
