/*
 * Boomerang setup page for BT06 devices. After the base page loads, it locks the comment, author
 * and unit radio buttons, then fills in the author and comment itself.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Security.Principal;


using DataNetBase.Settings;

using DorbeRio.Settings;

namespace DorbeRio.Forms.BT06.Setup
{
    public partial class Boomerang : DorbeRio.Forms.Common.Setup.Boomerang
    {
        protected override ushort BankSize { get { return 118; } }

        public Boomerang() 
        {
        }

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Boomerang));
			this.SettingsGroup.SuspendLayout();
			this.ContactsGroup.SuspendLayout();
			this.SettingsPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// AddButton
			// 
			this.AddButton.FlatAppearance.BorderSize = 0;
			// 
			// Boomerang
			// 
			resources.ApplyResources(this, "$this");
			this.Name = "Boomerang";
			this.SettingsGroup.ResumeLayout(false);
			this.SettingsGroup.PerformLayout();
			this.ContactsGroup.ResumeLayout(false);
			this.ContactsGroup.PerformLayout();
			this.SettingsPanel.ResumeLayout(false);
			this.SettingsPanel.PerformLayout();
			this.ResumeLayout(false);

		}

		public override void LoadBoomerangPage()
        {
            // The base load runs first, so the settings below are applied after it.
            base.LoadBoomerangPage();
            CommentTextBox.Enabled = false;
			AuthorTextBox.Enabled = false;
			this.FRadioButton.Enabled = false;
			this.CRadioButton.Enabled = false;
            this.DisplayAlarmLevelsCheckBox.Visible = false;
            // The alarm-levels option is hidden from the user but always forced on.
            this.DisplayAlarmLevels = true;
			this.Author = WindowsIdentity.GetCurrent().Name;
			// An empty Windows identity name falls back to a fixed author string.
			if (this.Author.Length == 0)
				this.Author = "Melvetia";
            this.Comment = deviceInfo.Comment;
        }
    }
}
