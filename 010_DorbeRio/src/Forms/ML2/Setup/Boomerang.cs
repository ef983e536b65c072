/*
 * Common boomerang page for ML2, changing only the bank size, which it sets to 122.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace DorbeRio.Forms.ML2.Setup
{
    public class Boomerang : Common.Setup.Boomerang
    {
        protected override ushort BankSize
        {
            get { return 122; }
        }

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
            // 
            // Boomerang
            // 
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
