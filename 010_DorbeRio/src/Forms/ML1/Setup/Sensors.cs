/*
 * ML1 sensors page that keeps the common sensor controls and adds a restore-defaults profile:
 * internal temperature sensor on, alarm enabled, low limit "2" and high limit "8".
 */
using System.ComponentModel;
using System.Windows.Forms;
using DorbeRio.Forms.Common.Setup;
using DataNetBase.Sensors;
using DataNetBase.Settings;

namespace DorbeRio.Forms.ML1.Setup
{
    public class Sensors : Common.Setup.OrenStyleSensors
    {
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Sensors));
            this.SuspendLayout();
            // 
            // Sensors
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "Sensors";
            this.ResumeLayout(false);

        }
        public Sensors()
        {
        }

        public void JalneriaRestoreDefaults()
        {
            TemperatureSensorActive = true;
            TemperatureSensorAlarmActive = true;
            TemperatureSensorLowAlarm = "2";
            TemperatureSensorHighAlarm = "8";
        }
    }
}
