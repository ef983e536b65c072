/*
 * EC8xx variant of the common display setup page, with no behaviour beyond its designer layout.
 */
using System.ComponentModel;

namespace DorbeRio.Forms.EC8xx.Setup
{
    public class Display : Common.Setup.Display
    {
        public Display()
        {
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Display));
            LEDConfigurationGroup.SuspendLayout();
            LCDConfigurationGroup.SuspendLayout();
            SuspendLayout();
            // 
            // Display
            //
            resources.ApplyResources(this, "$this");
            Name = "Display";
            LEDConfigurationGroup.ResumeLayout(false);
            LEDConfigurationGroup.PerformLayout();
            LCDConfigurationGroup.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
