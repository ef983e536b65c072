/*
 * EC8xx sensors setup page; all sensor handling comes from the common ValvovikStyleSensors page.
 */
using System.ComponentModel;
using DataNetBase.Sensors;
using AuxiliaryLibrary.MathLib;

namespace DorbeRio.Forms.EC8xx.Setup
{
    public class Sensors : Common.Setup.ValvovikStyleSensors
    {
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Sensors));
            SuspendLayout();
            resources.ApplyResources(this, "$this");
            Name = "Sensors";
            ResumeLayout(false);
        }

        public Sensors()
        {
        }
    }
}
