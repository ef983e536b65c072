/*
 * EC8xx variant of the common Boomerang setup page; it only fixes the bank size at 122 and
 * inherits everything else.
 */
using System.ComponentModel;

namespace DorbeRio.Forms.EC8xx.Setup
{
    public class Boomerang : Common.Setup.Boomerang
    {
        protected override ushort BankSize { get { return 122; } }

        public Boomerang()
        {
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Boomerang));
            SettingsGroup.SuspendLayout();
            ContactsGroup.SuspendLayout();
            SettingsPanel.SuspendLayout();
            SuspendLayout();
            // 
            // AddButton
            // 
            AddButton.FlatAppearance.BorderSize = 0;
            resources.ApplyResources(this, "$this");
            Name = "Boomerang";
            SettingsGroup.ResumeLayout(false);
            SettingsGroup.PerformLayout();
            ContactsGroup.ResumeLayout(false);
            ContactsGroup.PerformLayout();
            SettingsPanel.ResumeLayout(false);
            SettingsPanel.PerformLayout();
            ResumeLayout(false);

        }
    }
}
