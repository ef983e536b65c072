/*
 * Builds a time-aligned table of sensor readings and writes it out as delimited text. Either
 * constructor assembles a plot list, whose entry 0 is never read as a plot, and then calls
 * FillExporterDataArrays. That method lays out nine header rows, any logger-specific rows, and one
 * row per distinct sample time across all plots, with each plot contributing a value cell and an
 * alarm-text cell. Rows go into fixed-size blocks; when one fills, a new block starts with the
 * headers repeated. ExportDataArraysToFile then uses the blocks, NumberOfParts and LastRowIndex to
 * write each filled row as one separator-joined line, with cells passed through QuoteCsvField.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using DataNetBase.Devices;
using DataNetBase.Defintions;
using System.IO;
using DataNetBase.Sensors;
using DataNetBase.Settings;
using System.Threading;

namespace DataNetBase
{
    /// <summary>
    /// Turns plot or sensor data into row blocks at construction; the only output step afterwards
    /// is ExportDataArraysToFile, which does nothing if construction left ExporterDataArrays null.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    class DataExporter
    {
        /// <summary>
        /// Capacity of each block in ExporterDataArrays, header rows included; the row loop opens a
        /// new block as soon as LastRowIndex reaches this value.
        /// </summary>
        private static readonly int MaximumExcelRows = 65535;

        //Locals
        private bool BarGraphMode;
        /// <summary>
        /// Entry 0 is skipped by every loop over plots, which start at index 1; the second
        /// constructor fills it with an empty PlotInformation.
        /// </summary>
        private List<PlotInformation> PlotInfoArray;
        // arrays that contain the export data
        internal List<Object[,]> ExporterDataArrays;

        // arrays that contains the header strings
        private Object[][] HeadersStringArray;

        // NumberOfParts is the number of arrays minus 1
        internal int NumberOfParts;

        // tells how many rows were used in the last array;
        private int LastRowIndex;
        /// <summary>
        /// Width of every block and of every header row. Each plot takes two columns, value then
        /// alarm text, after the leading time column or columns.
        /// </summary>
        internal int NumberOfColumns;
        /// <summary>
        /// Logger whose ExtraDataExporterInfo rows head the first block; null when the plots come
        /// from different loggers, and then those rows are left out.
        /// </summary>
        private GenericLogger LoggerInfo;

        /// <summary>
        /// Entry 0 is read whenever the list is non-null, so a non-null list must not be empty.
        /// </summary>
        internal DataExporter(bool BarGraphMode, List<PlotInformation> PlotInfoArray)
        {
            this.BarGraphMode = BarGraphMode;
            this.PlotInfoArray = PlotInfoArray;
            this.NumberOfParts = this.LastRowIndex = this.NumberOfColumns = 0;

            if (PlotInfoArray != null)
            {
                // Entry 0's logger is replaced by entry 1's at i == 1. After that, any later plot
                // with a non-null logger that is a different object clears the shared logger to
                // null and stops the scan.
                this.LoggerInfo = PlotInfoArray[0].LoggerInfo;
                for (int i = 1; i < PlotInfoArray.Count; i++)
                {
                    if (i == 1)
                    {
                        this.LoggerInfo = PlotInfoArray[i].LoggerInfo;
                    }
                    else if (PlotInfoArray[i] != null)
                    {
                        if (PlotInfoArray[i].LoggerInfo != null)
                        {
                            if (this.LoggerInfo != PlotInfoArray[i].LoggerInfo)
                            {
                                this.LoggerInfo = null;
                                break;
                            }
                        }
                    }
                }
            }
            // Filling runs at once. ExporterDataArrays stays null if there are fewer than two
            // entries or no plot has processed sample times.
            this.FillExporterDataArrays();

        }//DataExporter(...)

        /// <summary>
        /// Builds the plot list from one logger's sensors. Entry 0 is an empty placeholder to match
        /// the layout the fill expects, and each non-null sensor with at least one raw sample time
        /// becomes a plot tied to this logger.
        /// </summary>
        internal DataExporter(GenericLogger LoggerInfo, SerializableList<DataNetBase.Sensors.SensorInformation> SensorInfoList)
        {

            this.LoggerInfo = LoggerInfo;

            // Not bar mode, so the table gets separate date and time columns.
            this.BarGraphMode = false;

            this.NumberOfParts = this.LastRowIndex = this.NumberOfColumns = 0;
            this.PlotInfoArray = new List<PlotInformation>();
            PlotInformation plotInfo = new PlotInformation(0);
            this.PlotInfoArray.Add(plotInfo);
            foreach (SensorInformation si in SensorInfoList)
            {
                if (si != null)
                {
                    if (si.SampleTimeArray != null)
                    {
                        if (si.SampleTimeArray.Count > 0)
                        {
                            plotInfo = new PlotInformation(0);
                            plotInfo.LoggerInfo = LoggerInfo;
                            plotInfo.SensorInfo = si;
                            this.PlotInfoArray.Add(plotInfo);
                        }
                    }
                }
            }
            this.FillExporterDataArrays();

        }//DataExporter(...)

        /// <summary>
        /// Copies whole rows into the current block starting at LastRowIndex, advancing it once per
        /// row. Each source row must hold at least NumberOfColumns cells. It never opens a new
        /// block itself. A null input adds nothing.
        /// </summary>
        private void AddToCopyExporterDataArrays(Object[][] StringArrays)
        {
            // excel data dump
            if (StringArrays == null)
            {
                return;
            }
            
            for (int Row = 0; Row < StringArrays.Length; Row++)
            {
                for (int Column = 0; Column < this.NumberOfColumns; Column++)
                {
                    this.ExporterDataArrays[this.NumberOfParts][this.LastRowIndex, Column] = StringArrays[Row][Column];


                }
                this.LastRowIndex++;

            }
            
        }//AddToCopyExporterDataArrays

        /// <summary>
        /// Builds all blocks in one pass. Headers are built first and the overall time range found;
        /// then the plots' sample lists are merged by time, one output row per distinct time.
        /// </summary>
        private void FillExporterDataArrays()
        {

            try
            {
                int i, j, indexAnnotatedComment;
                if (PlotInfoArray == null)
                {
                    return;
                }
                // With only the placeholder entry there is no plot to export.
                if (PlotInfoArray.Count < 2)
                {
                    return;
                }



                bool lastPlotIsTemperature = false;

                //we don't add the annotations to the spreadsheet if in barMode.
                int annotationCellColumn = (2 + (this.PlotInfoArray.Count - 1) * 2);

                if (BarGraphMode)
                {
                    // Bar mode has one combined time column, so plot pairs start at column 1.
                    // Example: a Count of 3 gives 6 columns.
                    this.NumberOfColumns = this.PlotInfoArray.Count * 2;
                    i = 1;
                }
                else
                {
                    // Example: a Count of 3 gives 7 columns, and 8 if the annotation column is
                    // added below.
                    this.NumberOfColumns = this.PlotInfoArray.Count * 2 + 1;

                    //an annotation column is added when all plots come from the same logger with time stamps enabled
                    if (PlotInfoArray[1].LoggerInfo.TimeStampEnabled)
                    {
                        // Starts true only if plot 1's logger has time stamps enabled; the loop
                        // then checks that every other plot shares that logger.
                        lastPlotIsTemperature = true;
                        for (int count = 2; count < PlotInfoArray.Count; count++)
                        {
                            // Reference comparison: any plot whose logger is a different object
                            // removes the annotation column.
                            if (this.PlotInfoArray[1].LoggerInfo != this.PlotInfoArray[count].LoggerInfo)
                            {
                                lastPlotIsTemperature = false;
                            }
                        }
                    }

                    if (lastPlotIsTemperature)
                    {
                        this.NumberOfColumns++;
                    }

                    // i tracks the first column of the current plot's pair and moves by two per
                    // plot.
                    i = 2;
                }

                this.ExporterDataArrays = new List<Object[,]>();
                this.NumberOfParts = 0;
                this.LastRowIndex = 0;

                // Starting at the opposite extremes lets the first plot with samples replace both
                // values.
                DateTime StartTime = DateTime.MaxValue;
                DateTime EndTime = DateTime.MinValue;

                // Nine header rows: 0 logger comment, 1 serial number, 2 sensor name, 3 to 6 the
                // four thresholds, 7 left blank, 8 column titles.
                this.HeadersStringArray = new object[9][];

                Object[,] StringArray = new object[DataExporter.MaximumExcelRows, this.NumberOfColumns];
                this.ExporterDataArrays.Add(StringArray);

                for (j = 0; j < this.HeadersStringArray.Length; j++)
                {
                    this.HeadersStringArray[j] = new object[this.NumberOfColumns];
                }
                // curIndex[Plot] is the next unread sample of each plot during the merge; entry 0
                // is unused.
                int[] curIndex = new int[this.PlotInfoArray.Count];
                curIndex[0] = 0;
                for (int Plot = 1; Plot < this.PlotInfoArray.Count; Plot++)
                {
                    curIndex[Plot] = 0;
                    PlotInformation tmpPlotInformation = this.PlotInfoArray[Plot];
                    SensorInformation tmpSensorInformation = tmpPlotInformation.SensorInfo;

                    this.HeadersStringArray[0][i] = tmpPlotInformation.LoggerInfo.Comment;
                    this.HeadersStringArray[1][i] = tmpPlotInformation.LoggerInfo.SerialNumber.ToString();
                    this.HeadersStringArray[2][i] = tmpSensorInformation.SensorName;

                    #region AlarmSetting header string

                    if (tmpSensorInformation.ActiveLowAlarm)
                    {
                        // Thresholds are kept in Celsius and converted only for temperature
                        // sensors when the settings are not in Celsius mode. The same rule is
                        // applied to every threshold and sample value below.
                        if (tmpSensorInformation.IsTemperatureSensor() && !SettingsFile.BaseSettings.CelsiusMode)
                        {
                            this.HeadersStringArray[3][i] = TemperatureConverter.CelsiusToFahrenheit(tmpSensorInformation.LowAlarmValue).ToString(tmpSensorInformation.FormatString);
                        }
                        else
                        {
                            this.HeadersStringArray[3][i] = tmpSensorInformation.LowAlarmValue.ToString(tmpSensorInformation.FormatString);
                        }
                    }
                    else
                    {
                        this.HeadersStringArray[3][i] = "";
                    }

                    if (tmpSensorInformation.ActiveLowWarning)
                    {
                        if (tmpSensorInformation.IsTemperatureSensor() && !SettingsFile.BaseSettings.CelsiusMode)
                        {
                            this.HeadersStringArray[4][i] = TemperatureConverter.CelsiusToFahrenheit(tmpSensorInformation.LowWarningValue).ToString(tmpSensorInformation.FormatString);
                        }
                        else
                        {
                            this.HeadersStringArray[4][i] = tmpSensorInformation.LowWarningValue.ToString(tmpSensorInformation.FormatString);
                        }
                    }
                    else
                    {
                        this.HeadersStringArray[4][i] = "";
                    }

                    if (tmpSensorInformation.ActiveHighWarning)
                    {
                        if (tmpSensorInformation.IsTemperatureSensor() && !SettingsFile.BaseSettings.CelsiusMode)
                        {
                            this.HeadersStringArray[5][i] = TemperatureConverter.CelsiusToFahrenheit(tmpSensorInformation.HighWarningValue).ToString(tmpSensorInformation.FormatString);
                        }
                        else
                        {
                            this.HeadersStringArray[5][i] = tmpSensorInformation.HighWarningValue.ToString(tmpSensorInformation.FormatString);
                        }
                    }
                    else
                    {
                        this.HeadersStringArray[5][i] = "";
                    }
                    
                    if (tmpSensorInformation.ActiveHighAlarm)
                    {
                        if (tmpSensorInformation.IsTemperatureSensor() && !SettingsFile.BaseSettings.CelsiusMode)
                        {
                            this.HeadersStringArray[6][i] = TemperatureConverter.CelsiusToFahrenheit(tmpSensorInformation.HighAlarmValue).ToString(tmpSensorInformation.FormatString);
                        }
                        else if (tmpSensorInformation.SensorType == SensorTypeEnum.Contact ||
                                    tmpSensorInformation.SensorType == SensorTypeEnum.ExternalAlarmOutputNormallyClose ||
                                    tmpSensorInformation.SensorType == SensorTypeEnum.ExternalAlarmOutputNormallyOpen)
                        {
                            // For contact and alarm-output sensors the threshold is a state: 0
                            // shows as Closed and any other value as Open, the same mapping used
                            // for sample values.
                            if (tmpSensorInformation.HighAlarmValue == 0)
                            {
                                this.HeadersStringArray[6][i] = SettingsFile.BaseSettings.GetString("Closed");
                            }
                            else
                            {
                                this.HeadersStringArray[6][i] = SettingsFile.BaseSettings.GetString("Open");
                            }
                        }
                        else
                        {
                            this.HeadersStringArray[6][i] = tmpSensorInformation.HighAlarmValue.ToString(tmpSensorInformation.FormatString);
                        }
                    }
                    else
                    {
                        this.HeadersStringArray[6][i] = "";
                    }

                    #endregion //AlarmSetting header string

                    //chart title, same as column header.  this is what will be displayed as the chart title
                    this.HeadersStringArray[8][i] = tmpSensorInformation.SensorName;

                    //chart X axes title
                    i++;
                    // The title row pairs each plot's name with a Time label over its second
                    // column, which holds alarm text in the data rows.
                    this.HeadersStringArray[8][i] = SettingsFile.BaseSettings.GetString("Time");
                    i++;


                    //determine the starttime and endtimefor this plot and check if tis the max or min for the entire chart so far.
                    if (tmpSensorInformation.ProcessedSampleTimeArray != null)
                    {
                        if (tmpSensorInformation.ProcessedSampleTimeArray.Count > 0)
                        {
                            // Only the first and last entries are read as the plot's range, so
                            // each ProcessedSampleTimeArray is relied on to be in ascending order.
                            if (tmpSensorInformation.ProcessedSampleTimeArray[0] < StartTime)
                            {
                                StartTime = tmpSensorInformation.ProcessedSampleTimeArray[0];
                            }
                            if (tmpSensorInformation.ProcessedSampleTimeArray[tmpSensorInformation.ProcessedSampleTimeArray.Count - 1] > EndTime)
                            {
                                EndTime = tmpSensorInformation.ProcessedSampleTimeArray[tmpSensorInformation.ProcessedSampleTimeArray.Count - 1];
                            }
                        }
                    }
                }//end for Plot loop

                // No plot had a processed sample, so the table is dropped and export writes
                // nothing.
                if (StartTime == DateTime.MaxValue)
                {
                    this.ExporterDataArrays = null;
                    return;
                }

                //this is the top of the header
                this.HeadersStringArray[0][0] = SettingsFile.BaseSettings.GetString("Logger Comment");
                this.HeadersStringArray[1][0] = SettingsFile.BaseSettings.GetString("Serial No");
                this.HeadersStringArray[2][0] = SettingsFile.BaseSettings.GetString("Sensor Comment");
                this.HeadersStringArray[3][0] = SettingsFile.BaseSettings.GetString("Low Alarm");
                this.HeadersStringArray[4][0] = SettingsFile.BaseSettings.GetString("Low Warning");
                this.HeadersStringArray[5][0] = SettingsFile.BaseSettings.GetString("High Warning");
                this.HeadersStringArray[6][0] = SettingsFile.BaseSettings.GetString("High Alarm");
                if (this.BarGraphMode) // charting header is same as logger header
                {
                    this.HeadersStringArray[8][0] = SettingsFile.BaseSettings.GetString("Time");
                }
                else //regular plot header
                {
                    this.HeadersStringArray[8][0] = SettingsFile.BaseSettings.GetString("Date");
                    this.HeadersStringArray[8][1] = SettingsFile.BaseSettings.GetString("Time");
                    //header of the annotation column
                    if (lastPlotIsTemperature)
                    {
                        this.HeadersStringArray[8][annotationCellColumn] = SettingsFile.BaseSettings.GetString("Temperature Comment");
                    }
                }

                //Add the extra data exporter info first

                if (this.LoggerInfo != null)
                {
                    // The extra logger rows go before the headers and appear only in the first
                    // block.
                    this.AddToCopyExporterDataArrays(LoggerInfo.ExtraDataExporterInfo(this.NumberOfColumns));
                }
                this.AddToCopyExporterDataArrays(this.HeadersStringArray);

                // RowTime walks the union of all plots' sample times in order, starting at the
                // earliest.
                DateTime RowTime = StartTime;

                DateTime minNewTime = StartTime;
                //we need to add a row to the array for each time point in the logger.  
                while (RowTime <= EndTime)
                {
                    // Reset per row so only pending samples count. Once every plot is exhausted it
                    // stays at MaxValue, which is past EndTime and ends the loop.
                    minNewTime = DateTime.MaxValue;
                    if (BarGraphMode)
                    {
                        i = 1;
                        this.ExporterDataArrays[this.NumberOfParts][this.LastRowIndex, 0] = RowTime.ToString(System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.FullDateTimePattern);
                    }
                    else
                    {
                        this.ExporterDataArrays[this.NumberOfParts][this.LastRowIndex, 0] = RowTime.ToString(System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);
                        this.ExporterDataArrays[this.NumberOfParts][this.LastRowIndex, 1] = RowTime.ToString(System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern);
                        i = 2;
                    }

                    //for each plot, add one value for the current row time.  move to next time if we find a match in time.
                    for (int Plot = 1; Plot < this.PlotInfoArray.Count; Plot++)
                    {
                        PlotInformation tmpPlotInformation = this.PlotInfoArray[Plot];
                        SensorInformation tmpSensorInformation = tmpPlotInformation.SensorInfo;

                        if (tmpSensorInformation.ProcessedSampleTimeArray != null && curIndex[Plot] < tmpSensorInformation.ProcessedSampleTimeArray.Count)
                        {
                            // A plot contributes only when its next sample matches this row's
                            // time. Example: plot A at 10:00 and 10:05, plot B at 10:00 and 10:02
                            // give rows 10:00 (both), 10:02 (B only) and 10:05 (A only).
                            if (tmpSensorInformation.ProcessedSampleTimeArray[curIndex[Plot]] == RowTime)
                            {
                                //look up the annotation for the current row time
                                if (lastPlotIsTemperature)
                                {
                                    // If several plots match the same row, a later plot's found
                                    // comment overwrites an earlier one in the shared annotation
                                    // cell.
                                    indexAnnotatedComment = tmpSensorInformation.TimeStampArray.FindIndex(delegate(AnnotatedTimeStamp tmpAnnotatedTimeStamp) { return tmpAnnotatedTimeStamp.Time == RowTime; });
                                    if (indexAnnotatedComment >= 0)
                                    {
                                        if (tmpSensorInformation.TimeStampArray[indexAnnotatedComment].Comment != null)
                                        {
                                            this.ExporterDataArrays[this.NumberOfParts][this.LastRowIndex, annotationCellColumn] = tmpSensorInformation.TimeStampArray[indexAnnotatedComment].Comment;
                                        }
                                        else
                                        {
                                            this.ExporterDataArrays[this.NumberOfParts][this.LastRowIndex, annotationCellColumn] = SettingsFile.BaseSettings.GetString("No Annotation");
                                        }
                                    }
                                }

                                // SampleValueArray is read at the same index as
                                // ProcessedSampleTimeArray, so the two must stay parallel.
                                float val = tmpSensorInformation.SampleValueArray[curIndex[Plot]];

                                if (tmpSensorInformation.IsTemperatureSensor() && !SettingsFile.BaseSettings.CelsiusMode)
                                {
                                    this.ExporterDataArrays[this.NumberOfParts][this.LastRowIndex, i] = TemperatureConverter.CelsiusToFahrenheit(val).ToString(tmpSensorInformation.FormatString);
                                }
                                else if (tmpSensorInformation.SensorType == SensorTypeEnum.Contact ||
                                            tmpSensorInformation.SensorType == SensorTypeEnum.ExternalAlarmOutputNormallyClose ||
                                            tmpSensorInformation.SensorType == SensorTypeEnum.ExternalAlarmOutputNormallyOpen)
                                {
                                    if (val == 0)
                                    {
                                        this.ExporterDataArrays[this.NumberOfParts][this.LastRowIndex, i] = SettingsFile.BaseSettings.GetString("Closed");
                                    }
                                    else
                                    {
                                        this.ExporterDataArrays[this.NumberOfParts][this.LastRowIndex, i] = SettingsFile.BaseSettings.GetString("Open");
                                    }
                                }
                                else
                                {
                                    this.ExporterDataArrays[this.NumberOfParts][this.LastRowIndex, i] = val.ToString(tmpSensorInformation.FormatString);
                                }

                                // The alarm text for the value goes in the second column of the
                                // plot's pair.
                                this.ExporterDataArrays[this.NumberOfParts][this.LastRowIndex, i + 1] = tmpSensorInformation.GetAlarmString(val);
                                // Advancing here moves this plot past the consumed sample. A
                                // duplicate time in one plot therefore yields a second row at the
                                // same time.
                                curIndex[Plot]++;
                            }
                            else
                            {
                                // A plot with no sample at this time gets a blank value cell; its
                                // alarm cell stays null and is written empty on export.
                                this.ExporterDataArrays[this.NumberOfParts][this.LastRowIndex, i] = "";
                            }

                            //find the smalest time point that is greater than the current time point.
                            if (curIndex[Plot] < tmpSensorInformation.ProcessedSampleTimeArray.Count)
                            {
                                // Tracks the earliest pending sample across plots, which becomes
                                // the next row time.
                                if (minNewTime > tmpSensorInformation.ProcessedSampleTimeArray[curIndex[Plot]])
                                {
                                    minNewTime = tmpSensorInformation.ProcessedSampleTimeArray[curIndex[Plot]];
                                }
                            }
                        }
                        else
                        {
                            // Plots with no samples left get a blank value cell.
                            this.ExporterDataArrays[this.NumberOfParts][this.LastRowIndex, i] = "";
                        }
                        i = i + 2;
                    }//end foreach Plot
                    //end for each plot in this row.
                    this.LastRowIndex++;

                    // Block full: a fresh block is opened before the next row is written.
                    if (this.LastRowIndex >= DataExporter.MaximumExcelRows)
                    {
                        this.NumberOfParts++;
                        this.LastRowIndex = 0;
                        StringArray = new object[DataExporter.MaximumExcelRows, this.NumberOfColumns];
                        this.ExporterDataArrays.Add(StringArray);
                        // Headers repeat at the top of each new block, but the extra logger rows
                        // do not.
                        this.AddToCopyExporterDataArrays(this.HeadersStringArray);

                    }
                    // Skips directly to the next time at which some plot has a sample.
                    RowTime = minNewTime;
                    //end for each time in epoch
                }
            }
            catch (Exception Ex)
            {
                System.Windows.Forms.DialogResult DialogResult;
                // Shows the error to the user, then wraps and rethrows so the caller still sees
                // the failure.
                DialogResult = System.Windows.Forms.MessageBox.Show("An unexpected exception of " + Ex.Message, SettingsFile.BaseSettings.ProductName);
                
                throw new Exception("This shouldn't happen.", Ex);
            }
        }//FillExporterDataArrays


        /// <summary>
        /// Writes every block in order and closes the writer it is given, on success or failure.
        /// </summary>
        internal void ExportDataArraysToFile(StreamWriter ExportFile)
        {
            int NumberOfRows = 0;
            if (ExporterDataArrays == null || ExportFile == null)
            {
                return;
            }
            
            try
            {
                string dataSeperator;

                // The setting forces a comma; otherwise the current culture's list separator is
                // used, which in some cultures is a semicolon.
                if ( SettingsFile.BaseSettings.IgnoreRegionalSettingsWhenExportingToCSV )
                {
                    dataSeperator = ",";
                }
                else
                {
                    dataSeperator = Thread.CurrentThread.CurrentCulture.TextInfo.ListSeparator;
                }

                for (int Part = 0; Part <= this.NumberOfParts; Part++)
                {
                    // Every block except the last is full; the last holds LastRowIndex rows.
                    if (this.NumberOfParts == Part)
                    {
                        NumberOfRows = this.LastRowIndex;
                    }
                    else
                    {
                        NumberOfRows = DataExporter.MaximumExcelRows;
                    }
                    for (int Row = 0; Row < NumberOfRows; Row++)
                    {
                        string stringBuild = "";
                        for (int Column = 0; Column < this.NumberOfColumns; Column++)
                        {
                            // Each cell is followed by the separator, including the last one, so
                            // every line ends with a separator.
                            stringBuild = stringBuild + QuoteCsvField(this.ExporterDataArrays[Part][Row, Column], dataSeperator) + dataSeperator;
                        }
                        ExportFile.WriteLine(stringBuild);
                    }
                }//end for Part
                // Closing here and clearing the local reference keeps finally from closing twice;
                // after an exception, finally closes the writer instead.
                ExportFile.Close();
                ExportFile = null;
            }//try
            catch (Exception Ex)
            {
                // Any write failure is rethrown with a localized message, keeping the cause as the
                // inner exception.
                throw new Exception(SettingsFile.BaseSettings.GetString("Unable to export the plot.  The disk may be full."), Ex);
            }
            finally
            {
                if (ExportFile != null)
                {
                    ExportFile.Close();
                }
            }
        }//ExportDataArraysToFile

        /// <summary>
        /// A null cell becomes empty. Text containing the separator, a double quote, CR or LF is
        /// wrapped in quotes with inner quotes doubled; for example, a"b becomes "a""b".
        /// </summary>
        private static string QuoteCsvField(object cell, string separator)
        {
            string text = (cell == null) ? "" : cell.ToString();
            if ((separator.Length > 0 && text.IndexOf(separator, StringComparison.Ordinal) >= 0) ||
                text.IndexOf('"') >= 0 || text.IndexOf('\n') >= 0 || text.IndexOf('\r') >= 0)
            {
                return "\"" + text.Replace("\"", "\"\"") + "\"";
            }
            return text;
        }
    }//end class
}//end namespace
