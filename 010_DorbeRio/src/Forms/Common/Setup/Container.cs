using System;
using System.Windows.Forms;
using DataNetBase.Settings;

namespace DorbeRio.Forms.Common.Setup
{
    /// <summary>
    /// The setup view shown in SetupForm: the setup pages in tabs, and the buttons that send the
    /// setup (and run the logger), save or load a setup file, or close.
    /// </summary>
    public class Container : UserControl
    {
        readonly GenericSetup Owner;
        readonly GenericSetup[] Others;
        public readonly TabControl SetupTabControl = new TabControl { Dock = DockStyle.Fill };
        public readonly Button SetupBtn = new Button(), SetupAndRunBtn = new Button(), SaveBtn = new Button(), LoadBtn = new Button(), CloseBtn = new Button();

        public Container(GenericSetup Owner, GenericSetup[] Others)
        {
            this.Owner = Owner;
            this.Others = Others;
            Dock = DockStyle.Fill;
            SetupBtn.Text = SettingsFile.BaseSettings.GetString("MSG1911");
            SetupAndRunBtn.Text = SettingsFile.BaseSettings.GetString("MSG1912");
            SaveBtn.Text = SettingsFile.BaseSettings.GetString("MSG1463");
            LoadBtn.Text = SettingsFile.BaseSettings.GetString("MSG1929");
            CloseBtn.Text = SettingsFile.BaseSettings.GetString("MSG1914");
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.AddRange(new Control[] { CloseBtn, SetupAndRunBtn, SetupBtn, LoadBtn, SaveBtn });
            Controls.Add(SetupTabControl);
            Controls.Add(buttons);
            SetupBtn.Click += (sender, e) => PerformSetup(false);
            SetupAndRunBtn.Click += (sender, e) => PerformSetup(true);
            SaveBtn.Click += (sender, e) => SaveSetupFile();
            LoadBtn.Click += (sender, e) => LoadSetupFile();
            CloseBtn.Click += (sender, e) => FindForm().Close();
        }

        public void AddPages(GenericSetupPage[] Pages)
        {
            if (Pages.Length > 0) SetupTabControl.ProtocolType = Pages[0].ProtocolType;
            SetupTabControl.AddRange(Pages);
        }

        /// <summary>Setup and run is offered only when the logger starts at once (no timer or push start).</summary>
        public void EnableSetupAndRun(bool Enable) { SetupAndRunBtn.Enabled = Enable; }

        /// <summary>Sends the setup once every page's content checks out, then closes.</summary>
        public void PerformSetup(bool Run)
        {
            if (!SetupTabControl.ValidateContent()) return;
            Owner.PerformSetup(Run, Others);
            Form form = FindForm();
            if (form != null) form.Close();
        }

        public void SaveSetupFile() { Owner.SaveSetupFile(); }
        public void LoadSetupFile()
        {
            Owner.LoadSetupFile();
            Form form = FindForm();
            if (form != null) form.Close();
        }
    }
}
