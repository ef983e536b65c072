using System.ComponentModel;
using System.Windows.Forms;

using DorbeRio;
using DorbeRio.Devices;
using DorbeRio.Forms.Common.Setup;

namespace DorbeRio.Forms.BT06.Setup
{
    /// <summary>
    /// Summary description for Sensors.
    /// </summary>
    public class Sensors : ValvovikStyleSensors
    {
        #region Windows Form Designer generated code
        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// Do not change the method contents inside the source code editor. The Forms designer might
        /// not be able to load this method if it was changed manually.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Sensors));
            this.SuspendLayout();
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "Sensors";
            this.ResumeLayout(false);
        }
        #endregion

        public Sensors()
        {
        }

        /// <summary>
        /// On this logger every sensor control is forced checked and enabled, so the user cannot
        /// deselect a sensor.
        /// </summary>
        protected override void UpdateSensorCheckBoxState()
        {
            foreach (SensorControl Ctrl in SensorControls)
            {
                // check sensor that require checked states
                Ctrl.Checked = true;
                Ctrl.Enabled = true;
            }
        }
    }
}
