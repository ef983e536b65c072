using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DataNetBase.Forms;
using DataNetBase.Production;
using DataNetBase.SearchEngine;
using DorbeRio.Devices;

namespace DataNetR3
{
    // Auto setup (units found while it is on get the chosen template setup file) and the ribbon's
    // device search, from the ribbon and the hidden menu.
    public partial class DataNetFormParent
    {
        private AutosetupInfoWindow AutosetupWindow = null;
        private ToolStripMenuItem LastSetupFileItem = null;
        private int SearchNumber = 0;

        #region Auto setup
        private void OnRibbonAddSetup(object sender, EventArgs e) { addSetupFileToolStripMenuItem_Click(sender, e); }
        private void OnRibbonAutoSetupOff(object sender, EventArgs e) { setupFileToolStripMenuItem_Click(noneSetupFileToolStripMenuItem, e); }

        // On takes the setup file used last, or the last one added; with none yet it asks for one.
        private void OnRibbonAutoSetupOn(object sender, EventArgs e)
        {
            ToolStripMenuItem File = LastSetupFileItem ?? autosetupModeToolStripMenuItem.DropDownItems.OfType<ToolStripMenuItem>().LastOrDefault(i => i.Tag is AutosetupFileInfo);
            if (File == null) addSetupFileToolStripMenuItem_Click(sender, e);
            else setupFileToolStripMenuItem_Click(File, e);
        }

        // Adds a setup file to the auto setup menu and turns auto setup on with it.
        private void addSetupFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                myOpenFileDialog.Filter = DorbeRio.Settings.SettingsFile.SetupFileExtensionFullString;
                if (myOpenFileDialog.ShowDialog(this) != DialogResult.OK) return;
                DorbeRio.OpCodes.OpCodeList OpCodes;
                MicroXDevice.LoadSetup(myOpenFileDialog.FileName, out OpCodes);
                AutosetupFileInfo Info = new AutosetupFileInfo(myOpenFileDialog.FileName, OpCodes);
                ToolStripMenuItem Item = new ToolStripMenuItem(Path.GetFileName(Info.FileName) + " (" + Info.ID.DeviceTypeName + ")") { Tag = Info };
                Item.Click += setupFileToolStripMenuItem_Click;
                autosetupModeToolStripMenuItem.DropDownItems.Add(Item);
                setupFileToolStripMenuItem_Click(Item, e);
            }
            catch (Exception ex)
            {
                if (SettingsFile.BaseSettings.PrintDEBUGMessages)
                {
                    WriteToLog("ERROR addSetupFileToolStripMenuItem_Click \n" + ex.Message + "\n");
                    MessageBox.Show("ERROR addSetupFileToolStripMenuItem_Click\n" + ex.Message, SettingsFile.BaseSettings.ProductName);
                }
            }
        }

        // None turns auto setup off; a setup file turns it on with that file, its progress shown in
        // the auto setup window.
        private void setupFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem Chosen = (ToolStripMenuItem)sender;
            AutosetupFileInfo Info = Chosen.Tag as AutosetupFileInfo;
            foreach (ToolStripMenuItem Item in autosetupModeToolStripMenuItem.DropDownItems.OfType<ToolStripMenuItem>())
                Item.Checked = (Item == Chosen);
            if (AutosetupWindow != null) AutosetupWindow.Close();
            AutosetupWindow = null;
            SettingsFile.BaseSettings.AutosetupCheck.AssignReportProgressDelegate(null);
            if (Info == null)
            {
                SettingsFile.BaseSettings.AutosetupCheck.Initialize();
                return;
            }
            LastSetupFileItem = Chosen;
            SettingsFile.BaseSettings.AutosetupCheck.Assign(Info);
            AutosetupWindow = new AutosetupInfoWindow(this, Info.ID.DeviceTypeName);
            SettingsFile.BaseSettings.AutosetupCheck.AssignReportProgressDelegate(AutosetupWindow.ReportProgress);
        }
        #endregion

        #region Search
        private void OnRibbonSearch(object sender, EventArgs e) { SearchDevices(RibbonSearchBox.Text); }
        private void RibbonSearchBox_KeyDown(object sender, KeyEventArgs e) { if (e.KeyCode == Keys.Enter) SearchDevices(RibbonSearchBox.Text); }

        // The box searches as the user types; the placeholder it shows is no search.
        private void RibbonSearchBox_TextChanged(object sender, EventArgs e)
        {
            if (RibbonSearchBox.Text != DefaultSearchBoxText) SearchDevices(RibbonSearchBox.Text);
        }

        /// <summary>
        /// Asks the device managers (the search engine's clients) for the devices whose name,
        /// serial number or type holds the text; the map view selects the ones found. Results of
        /// an earlier search are dropped.
        /// </summary>
        private void SearchDevices(string Text)
        {
            SettingsFile.BaseSettings.SearchMechanism.SubscribeServer(ReportSearchResult, DoneSearching);
            MapViewChildForm.SelectNone();
            string Code = (++SearchNumber).ToString();
            if (Text.Trim() != "") SettingsFile.BaseSettings.SearchMechanism.InvokeSearch(Text.Trim(), Code);
        }

        private void ReportSearchResult(SearchResult Result)
        {
            BeginInvoke((MethodInvoker)delegate
            {
                if (Result.SearchCode != SearchNumber.ToString() || Result.Device.DeviceIconBox == null || MapViewChildForm.SelectedDeviceList.Contains(Result.Device)) return;
                Result.Device.DeviceIconBox.Select(true);
                MapViewChildForm.SelectedDeviceList.Add(Result.Device);
            });
        }

        private void DoneSearching()
        {
            BeginInvoke((MethodInvoker)delegate { if (MapViewChildForm.SelectedDeviceList.Count > 0) ShowMapView(); });
        }
        #endregion
    }
}
