/*
 * ML2 setup wrapper built on the EC8xx one. It creates the ML2 pages and, after the base
 * population, also writes the min/max display flags and the LED-on-alarm flag into the setup
 * opcodes. A restore-defaults handler resets whichever ML2 pages exist.
 */
using DorbeRio.Devices;
using DorbeRio.Forms.Common;
using DorbeRio.Forms.Common.Setup;
using DorbeRio.Forms.ML2.Setup;
using System;
using System.Windows.Forms;

namespace DorbeRio.Forms.ML2
{
    public class SetupWrapper : EC8xx.SetupWrapper
    {
        private Button RestoreDefaultsButton;

        public SetupWrapper(string UID, MicroXDevice deviceInfo) : base(UID, deviceInfo)
        {
        }

        protected override void PopulateProperties(Common.Setup.Properties PropertiesTabPage)
        {
            base.PopulateProperties(PropertiesTabPage);

            OpCodex.Setup.ShowMinMax = PropertiesTabPage.ShowMinMax;
            OpCodex.Setup.ShowPast24HMinMax = PropertiesTabPage.ShowPast24HMinMax;
        }

        protected override void PopulateDisplay()
        {
            base.PopulateDisplay();

            // The cast needs DisplayTabPage to be the ML2 Display, which InitializeSetupPages
            // creates.
            OpCodex.Setup.EnableLEDOnAlarm = (DisplayTabPage as Setup.Display).EnableLEDOnAlarm;
        }

        protected void RestoreDefaultsButton_Click(object sender, EventArgs e)
        {
            // Each page is reset only if it was created, and the casts need the ML2 page types.
            if (PropertiesTabPage != null)
                ((Setup.Properties)PropertiesTabPage).JalneriaRestoreDefaults();

            if (MultiPropertiesTabPage != null)
                ((Setup.Properties)MultiPropertiesTabPage).JalneriaRestoreDefaults();

            if (SensorsTabPage != null)
                ((Setup.Sensors)SensorsTabPage).JalneriaRestoreDefaults();
        }

        #region Virtual Methods

        protected override void InitializeSetupPages()
        {
            DisplayTabPage = new Setup.Display();
            // Sensors are created before Properties, whose delegate is bound to this sensors
            // page's GetNumberOfActiveSensors.
            SensorsTabPage = new Setup.Sensors();
            DisplayTabPage = new Setup.Display();

            // Only the device flag is checked here; firmware support is checked when the tabs are
            // gathered.
            if (deviceInfo.DeviceSupportsBoomerang)
                BoomerangTabPage = new Setup.Boomerang();

            if (isMultiSetup)
            {
                MultiPropertiesTabPage = new Setup.Properties(true, EnableSetupAndRun, new GetNumberOfActiveSensorsDelegate(SensorsTabPage.GetNumberOfActiveSensors));
                MultiDetailsTagPage = new Setup.MultiDetails();
            }
            else
                PropertiesTabPage = new Setup.Properties(false, EnableSetupAndRun, new GetNumberOfActiveSensorsDelegate(SensorsTabPage.GetNumberOfActiveSensors));
        }
        #endregion
    }
}
