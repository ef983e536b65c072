/*
 * Builds the Fendatia software entries. FendatiaProducts returns a new array of three Software
 * objects, DigBee, CFR and ModBus in that order, each built fresh by its own private getter on
 * every access. All three use the Fendatia OEM and the DataSuite product, take their names from
 * Strings resources and format their module codes with the same String2 format. They differ in
 * help files and in restart and permission flags, and only the DigBee entry calls
 * InitializeValidata. The three static readonly resource fields are the only state the class
 * holds.
 */
using System.Collections.Generic;
using System.Text;
using SoftwareSpace;
using System.Drawing;
using System.Windows.Forms;

namespace SysInfo
{
    class Fendatia
    {
        #region Data

        private static readonly Icon FendatiaIcon = Properties.Resources.DataNet;
        private static readonly Image FendatiaLogo = Properties.Resources.FendatiaLogo;
        private static readonly Bitmap FendatiaBackground = Properties.Resources.FendatiaBackground;

        #endregion

        #region Properties

        public static Software[] FendatiaProducts
        {
            get
            {
                // Each access constructs three new instances, so nothing set on a returned entry
                // carries over to the next call.
                return new Software[] { FendatiaDataSuiteDigBee, FendatiaDataSuiteCFR, FendatiaDataSuiteModBus };
            }
        }

        private static Software FendatiaDataSuiteDigBee
        {
            get
            {
                Software _FendatiaDataSuiteDigBee = new Software();

                _FendatiaDataSuiteDigBee.Description.OEM = OEMInfo.FendatiaOEM;
                _FendatiaDataSuiteDigBee.Description.Product = OEMInfo.DataSuite;
                _FendatiaDataSuiteDigBee.Description.Module.Name = _FendatiaDataSuiteDigBee.Description.Module.FullName = Strings.GetString("String1");

                // DigBee's module code is built from the DATANET product value, the same value the
                // AES DataNet entry uses.
                _FendatiaDataSuiteDigBee.Description.Module.Code = OEMInfo.Products.DATANET.ToString(Strings.GetString("String2"));

                // All four cultures map to the same help path from resource String4; for example,
                // String3 and String7 both lead to it. Add throws ArgumentException if two culture
                // names resolve to equal CultureInfo values.
                Dictionary<System.Globalization.CultureInfo, string> helpPathContainer = new Dictionary<System.Globalization.CultureInfo, string>();
                helpPathContainer.Add(new System.Globalization.CultureInfo(Strings.GetString("String3")), Strings.GetString("String4"));
                helpPathContainer.Add(new System.Globalization.CultureInfo(Strings.GetString("String5")), Strings.GetString("String4"));
                helpPathContainer.Add(new System.Globalization.CultureInfo(Strings.GetString("String6")), Strings.GetString("String4"));
                helpPathContainer.Add(new System.Globalization.CultureInfo(Strings.GetString("String7")), Strings.GetString("String4"));


                _FendatiaDataSuiteDigBee.HelpFileContainer = new HelpFile(helpPathContainer);   // HLP

                _FendatiaDataSuiteDigBee.SandBoxModule = false;
                _FendatiaDataSuiteDigBee.OEMValidataWebPageURL = null;
                _FendatiaDataSuiteDigBee.ShowInRegistration = true;
                _FendatiaDataSuiteDigBee.ValidationRequired = true;
                // No FirmwareFileName is assigned for DigBee, so it keeps the Software default.
                _FendatiaDataSuiteDigBee.ActivatorModule = true;

                // Called only after the description, help container and flags are set; the images
                // are cleared afterwards.
                _FendatiaDataSuiteDigBee.InitializeValidata();

                _FendatiaDataSuiteDigBee.Image = null;
                _FendatiaDataSuiteDigBee.SelectedImage = null;

                return _FendatiaDataSuiteDigBee;
            }
        }


        private static Software FendatiaDataSuiteCFR
        {
            get
            {
                Software _FendatiaDataSuiteCFR = new Software();

                _FendatiaDataSuiteCFR.Description.OEM = OEMInfo.FendatiaOEM;
                _FendatiaDataSuiteCFR.Description.Product = OEMInfo.DataSuite;
                _FendatiaDataSuiteCFR.Description.Module.Name = _FendatiaDataSuiteCFR.Description.Module.FullName = Strings.GetString("String8");
                _FendatiaDataSuiteCFR.Description.Module.Code = OEMInfo.Products.CFR.ToString(Strings.GetString("String2"));

                // CFR sets no help container and, unlike DigBee, returns without calling
                // InitializeValidata.
                _FendatiaDataSuiteCFR.HelpFileContainer = null;   // HLP

                _FendatiaDataSuiteCFR.OEMValidataWebPageURL = null;
                _FendatiaDataSuiteCFR.ShowInRegistration = true;
                _FendatiaDataSuiteCFR.ValidationRequired = true;
                // CFR requires a restart after validation and elevated permissions; ModBus leaves
                // both of these flags at the Software defaults.
                _FendatiaDataSuiteCFR.RequiresRestartOnValidation = true;
                _FendatiaDataSuiteCFR.RequiresElevatedPermissions = true;
                _FendatiaDataSuiteCFR.ActivatorModule = false;

                _FendatiaDataSuiteCFR.Image = null;
                _FendatiaDataSuiteCFR.SelectedImage = null;

                return _FendatiaDataSuiteCFR;
            }
        }


        private static Software FendatiaDataSuiteModBus
        {
            get
            {
                Software _FendatiaDataSuiteModBus = new Software();

                _FendatiaDataSuiteModBus.Description.OEM = OEMInfo.FendatiaOEM;
                _FendatiaDataSuiteModBus.Description.Product = OEMInfo.DataSuite;
                _FendatiaDataSuiteModBus.Description.Module.Name = _FendatiaDataSuiteModBus.Description.Module.FullName = Strings.GetString("String9");
                _FendatiaDataSuiteModBus.Description.Module.Code = OEMInfo.Products.MODBUS.ToString(Strings.GetString("String2"));

                // ModBus has no help container and, like CFR, skips InitializeValidata.
                // ActivatorModule is false for both, so DigBee is the only one of the three that
                // is an activator module.
                _FendatiaDataSuiteModBus.HelpFileContainer = null;   // HLP

                _FendatiaDataSuiteModBus.OEMValidataWebPageURL = null;
                _FendatiaDataSuiteModBus.ShowInRegistration = true;
                _FendatiaDataSuiteModBus.ValidationRequired = true;
                
                _FendatiaDataSuiteModBus.ActivatorModule = false;

                _FendatiaDataSuiteModBus.Image = null;
                _FendatiaDataSuiteModBus.SelectedImage = null;

                return _FendatiaDataSuiteModBus;
            }
        }

        #endregion
    }
}
