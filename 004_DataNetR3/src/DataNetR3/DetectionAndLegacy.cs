using System;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;

namespace DataNetR3
{
    /// <summary>One module's line in the device detection window: its image, name and a scan indicator.</summary>
    internal class ModuleDetectionControl : UserControl
    {
        private readonly ProgressBar ScanProgress = new ProgressBar { Dock = DockStyle.Bottom, Height = 8, Style = ProgressBarStyle.Marquee };

        internal ModuleDetectionControl(string ModuleName, Image ModuleImage)
        {
            Name = ModuleName;
            Size = new Size(140, 90);
            Controls.Add(new PictureBox { Image = ModuleImage, Dock = DockStyle.Fill, SizeMode = PictureBoxSizeMode.Zoom });
            Controls.Add(new Label { Text = ModuleName, Dock = DockStyle.Bottom, TextAlign = ContentAlignment.MiddleCenter });
            Controls.Add(ScanProgress);
        }

        internal void InitModuleDetection() { ScanProgress.Visible = true; }
        internal void FinishedScanningForDevices() { ScanProgress.Visible = false; }
    }

    /// <summary>The history view's data table.</summary>
    internal class EnhancedTable : DataGridView
    {
    }
}

namespace DataNet
{
    // The old program's files (Settings.dns/.dls, the old alarm file, old data files): an old
    // file is read back as it was serialized and handed to the conversion.
    internal static class LegacyFile
    {
        internal static object Load(FileInfo File)
        {
            try { using (FileStream Stream = File.OpenRead()) return new BinaryFormatter().Deserialize(Stream); }
            catch (Exception) { return null; }
        }
    }

    internal static class AlarmDB
    {
        internal static object DataNetAlarmDB;
        internal static bool LoadAlarmDB(FileInfo File) { return (DataNetAlarmDB = LegacyFile.Load(File)) != null; }
    }

    internal static class SettingsFile
    {
        internal static object DataNetSettings;
        internal static bool LoadSettings(FileInfo File) { return (DataNetSettings = LegacyFile.Load(File)) != null; }
    }

    internal static class DataFileWrapper
    {
        internal static object LoadDataFile(FileInfo File) { return LegacyFile.Load(File); }
    }
}
