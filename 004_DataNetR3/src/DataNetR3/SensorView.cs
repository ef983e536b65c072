/*
 * Shows one tile per existing sensor of each logger passed in. Each tile shows the logger comment,
 * the sensor name and the last value, and turns red on an alarm. UpdateDeviceSensors builds or
 * refreshes a logger's tiles on the UI thread and keeps them in SensorButtons, keyed by sensor.
 * RemoveAllSensorsFromSensorView drops them again. UpdateButtonsMode re-applies SensorViewMode to
 * every tile.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DataNetBase.Devices;
using DataNetBase.Sensors;

namespace DataNetR3
{
    // The sensors view: one tile per sensor of every running logger, showing its last value;
    // a double click opens the sensor's online graph.
    public class SensorView : Form
    {
        internal delegate void DeviceMenuEventHandler(object sender, DeviceMenuEventArgs e);
        /// <summary>
        /// Raised on a tile double-click with the tile's logger, its sensor and DisplayOnlineData;
        /// with no subscriber the double-click does nothing.
        /// </summary>
        internal event DeviceMenuEventHandler DeviceMenuEvent;
        /// <summary>
        /// Read only while a tile is refreshed, so after changing it call UpdateButtonsMode to
        /// resize the existing tiles.
        /// </summary>
        internal SensorViewModeEnum SensorViewMode = SensorViewModeEnum.SlimMode;
        private readonly FlowLayoutPanel SensorsPanel = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoScroll = true, BackColor = Color.DimGray };
        private readonly ToolTip SensorToolTip = new ToolTip();
        /// <summary>
        /// Holds at most one tile per sensor, so later updates reuse the tile instead of adding
        /// another.
        /// </summary>
        private readonly Dictionary<SensorInformation, Button> SensorButtons = new Dictionary<SensorInformation, Button>();

        public SensorView()
        {
            FormBorderStyle = FormBorderStyle.None;
            ControlBox = false;
            ShowInTaskbar = false;
            Controls.Add(SensorsPanel);
        }

        internal void UpdateDeviceSensors(GenericLogger LoggerInfo, bool Remove)
        {
            // Callers may be on any thread; the call is re-run synchronously on the form's thread
            // before any control is touched.
            if (InvokeRequired) { Invoke(new Action<GenericLogger, bool>(UpdateDeviceSensors), LoggerInfo, Remove); return; }
            if (Remove) { RemoveAllSensorsFromSensorView(LoggerInfo); return; }
            foreach (SensorInformation SensorInfo in LoggerInfo.SensorInfoList)
            {
                // Null entries and sensors that do not exist get no tile, and an existing tile for
                // them is neither refreshed nor removed here.
                if (SensorInfo == null || !SensorInfo.SensorExists) continue;
                Button Tile;
                if (!SensorButtons.TryGetValue(SensorInfo, out Tile))
                {
                    // The logger kept in Tag is what UpdateButtonsMode uses to refresh the tile
                    // again.
                    Tile = new Button { Tag = LoggerInfo, BackColor = Color.WhiteSmoke };
                    // A local copy, so the double-click handler keeps this iteration's sensor.
                    SensorInformation Sensor = SensorInfo;
                    Tile.DoubleClick += (s, e) => { if (DeviceMenuEvent != null) DeviceMenuEvent(this, new DeviceMenuEventArgs(LoggerInfo, Sensor, MenuCommandEnum.DisplayOnlineData)); };
                    Tile.MouseHover += (s, e) => SensorToolTip.Show(LoggerInfo.Comment, Tile);
                    SensorButtons[SensorInfo] = Tile;
                    SensorsPanel.Controls.Add(Tile);
                }
                // Three lines; the value line stays empty until the sensor has at least one
                // sample.
                Tile.Text = LoggerInfo.Comment + "\n" + SensorInfo.SensorName + "\n" + (SensorInfo.SampleValueArray.Count > 0 ? SensorInfo.GetSampleString(SensorInfo.LastSampleValue, SettingsFile.BaseSettings.CelsiusMode) : "");
                Tile.BackColor = SensorInfo.AlarmStatus == AlarmStatusEnum.None ? Color.WhiteSmoke : Color.OrangeRed;
                // Slim mode gives 150 by 60 pixels; any other mode gives 220 by 110.
                Tile.Size = SensorViewMode == SensorViewModeEnum.SlimMode ? new Size(150, 60) : new Size(220, 110);
            }
        }

        /// <summary>
        /// Removes the tile from the panel and from the map, then disposes it; sensors without a
        /// tile are skipped.
        /// </summary>
        internal void RemoveAllSensorsFromSensorView(GenericLogger LoggerInfo)
        {
            foreach (SensorInformation SensorInfo in LoggerInfo.SensorInfoList)
            {
                Button Tile;
                if (SensorInfo == null || !SensorButtons.TryGetValue(SensorInfo, out Tile)) continue;
                SensorsPanel.Controls.Remove(Tile);
                SensorButtons.Remove(SensorInfo);
                Tile.Dispose();
            }
        }

        internal void UpdateButtonsMode()
        {
            foreach (Button Tile in SensorButtons.Values)
                UpdateDeviceSensors((GenericLogger)Tile.Tag, false);
        }

        internal void CloseToolTip()
        {
            SensorToolTip.Hide(this);
        }
    }
}
