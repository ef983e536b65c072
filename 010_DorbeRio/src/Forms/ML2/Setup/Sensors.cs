/*
 * ML2 sensors page on the common ValvovikStyleSensors layout; its restore-defaults turns on the
 * temperature sensor and its alarm, with limits 2 and 8.
 */
using DataNetBase.Settings;
using System.ComponentModel;

namespace DorbeRio.Forms.ML2.Setup
{
    public class Sensors : Common.Setup.ValvovikStyleSensors
    {
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Sensors));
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
