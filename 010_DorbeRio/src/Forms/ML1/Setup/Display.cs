/*
 * Gives ML1 setup a display page that keeps everything from the common display page: the class
 * adds no members of its own and its constructor is empty.
 */
using System.ComponentModel;
using System.Windows.Forms;
using DorbeRio.Forms.Common.Setup.OptionControls;
using DorbeRio.Forms.Common.Setup;
using DorbeRio.Forms.Common;
using DataNetBase.Settings;
using DorbeRio.Settings;
using DorbeRio.Devices;

namespace DorbeRio.Forms.ML1.Setup
{
    public class Display : Common.Setup.Display
    {
		public Display()
		{
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Display));
            this.LEDConfigurationGroup.SuspendLayout();
            this.LCDConfigurationGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // Display
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "Display";
            this.LEDConfigurationGroup.ResumeLayout(false);
            this.LEDConfigurationGroup.PerformLayout();
            this.LCDConfigurationGroup.ResumeLayout(false);
            this.ResumeLayout(false);
        }
		#endregion
    }
}
