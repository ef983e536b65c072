/*
 * Builds the list of AES software entries. AESProducts returns an array of two Software objects, a
 * DataSuite DataNet module and a DataSuite CFR module, each built by its own private getter. Each
 * entry takes its names, module code format and help paths from Strings resources, sets its
 * registration and validation flags, then calls InitializeValidata before clearing its images. The
 * three static readonly resource fields are the only state the class holds; nothing else is shared
 * between calls.
 */
using System.Collections.Generic;
using System.Text;
using SoftwareSpace;
using System.Drawing;
using System.Windows.Forms;

namespace SysInfo
{
    class AES
    {
        #region Data

        private static readonly Icon AESIcon = Properties.Resources.TomNet;
        private static readonly Image AESLogo = Properties.Resources.AESLogo;
        private static readonly Bitmap AESBackground = Properties.Resources.zalvoTraBackground;

        #endregion

        #region Properties

        public static Software[]  AESProducts
        {
            get
            {
                // Each access builds two new Software instances, DataNet first and then CFR, so
                // changes made to one returned array do not show up in the next.
                return new Software[] { AESDataSuiteDataNet, AESDataSuiteCFR };
            }
        }

        private static Software AESDataSuiteDataNet
        {
            get
            {
                Software _AESDataSuiteDataNet = new Software();

                _AESDataSuiteDataNet.Description.OEM = OEMInfo.AESOEM;
                _AESDataSuiteDataNet.Description.Product = OEMInfo.DataSuite;
                _AESDataSuiteDataNet.Description.Module.Name = _AESDataSuiteDataNet.Description.Module.FullName = Strings.GetString("String1");
                // The format string from resource String2 is also used by the CFR entry, so both
                // module codes are rendered in the same format.
                _AESDataSuiteDataNet.Description.Module.Code = OEMInfo.Products.DATANET.ToString(Strings.GetString("String2"));

                // Maps each culture to its help path. new CultureInfo throws
                // CultureNotFoundException for an unknown culture name, and Add throws
                // ArgumentException if two names resolve to equal cultures, so a bad resource
                // value makes this getter fail.
                Dictionary<System.Globalization.CultureInfo, string> helpPathContainer = new Dictionary<System.Globalization.CultureInfo, string>();
                helpPathContainer.Add(new System.Globalization.CultureInfo(Strings.GetString("String3")), Strings.GetString("String4"));
                helpPathContainer.Add(new System.Globalization.CultureInfo(Strings.GetString("String5")), Strings.GetString("String6"));
                helpPathContainer.Add(new System.Globalization.CultureInfo(Strings.GetString("String7")), Strings.GetString("String8"));
                helpPathContainer.Add(new System.Globalization.CultureInfo(Strings.GetString("String9")), Strings.GetString("String10"));


                _AESDataSuiteDataNet.HelpFileContainer = new HelpFile(helpPathContainer);
                _AESDataSuiteDataNet.FirmwareFileName = Strings.GetString("String11");

                _AESDataSuiteDataNet.SandBoxModule = false;
                _AESDataSuiteDataNet.OEMValidataWebPageURL = null;
                _AESDataSuiteDataNet.ShowInRegistration = true;
                _AESDataSuiteDataNet.ValidationRequired = true;
                _AESDataSuiteDataNet.ActivatorModule = true;

                // Called after the description, help, firmware and flag settings are assigned;
                // anything set below it, such as the two image properties, is set only after it
                // has run.
                _AESDataSuiteDataNet.InitializeValidata();

                _AESDataSuiteDataNet.Image = null;
                _AESDataSuiteDataNet.SelectedImage = null;
                
                return _AESDataSuiteDataNet;
            }
        }

        private static Software AESDataSuiteCFR
        {
            get
            {
                Software _AESDataSuiteCFR = new Software();

                _AESDataSuiteCFR.Description.OEM = OEMInfo.AESOEM;
                _AESDataSuiteCFR.Description.Product = OEMInfo.DataSuite;
                _AESDataSuiteCFR.Description.Module.Name = _AESDataSuiteCFR.Description.Module.FullName = Strings.GetString("String12");
                _AESDataSuiteCFR.Description.Module.Code = OEMInfo.Products.CFR.ToString(Strings.GetString("String2"));

                // CFR has no help files and no firmware file, and SandBoxModule is not assigned,
                // so it keeps whatever default Software gives it.
                _AESDataSuiteCFR.HelpFileContainer =  null;   // HLP
                _AESDataSuiteCFR.FirmwareFileName = null;

                _AESDataSuiteCFR.OEMValidataWebPageURL = null;
                _AESDataSuiteCFR.ShowInRegistration = true;
                _AESDataSuiteCFR.ValidationRequired = true;
                // Unlike DataNet, CFR asks for a restart after validation and for elevated
                // permissions, and it is not an activator module.
                _AESDataSuiteCFR.RequiresRestartOnValidation = true;
                _AESDataSuiteCFR.RequiresElevatedPermissions = true;
                _AESDataSuiteCFR.ActivatorModule = false;

                _AESDataSuiteCFR.InitializeValidata();

                _AESDataSuiteCFR.Image = null;
                _AESDataSuiteCFR.SelectedImage = null;

                return _AESDataSuiteCFR;
            }
        }

        #endregion
    }
}
