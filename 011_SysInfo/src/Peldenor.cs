/*
 * Builds the module entries that the registration and download screens are given, and provides a
 * text-rewriting routine for display strings. The PeldenorProducts property reads one private
 * getter per module, and each getter creates a new Software object and fills in its description,
 * help links, validation flags and images. The property then passes every object through
 * CommonInitialization to add the settings they have in common. The static constructor fills
 * SUBSTITUTE_STRINGS once, before the class is first used, and OEMizeString reads that table on
 * every call. Nothing is cached, so each read of PeldenorProducts returns new objects, and changes
 * made to one set of entries do not show up in the next.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using SoftwareSpace;
using SysInfo.Properties;
using System.Windows.Forms;

namespace SysInfo
{
    /// <summary>
    /// Builds the branded Software entries for the Peldenor DataSuite modules and supplies the
    /// text-rewriting handler they share.
    /// </summary>
    class Peldenor
    {
        /// <summary>
        /// CommonInitialization assigns this value to the WebSite of every module. It is internal,
        /// so other classes in the same assembly can read it too.
        /// </summary>
        internal static readonly String PeldenorWebSite = "http://www.peldenor.example/software";

        /// <summary>
        /// These three resources are read once, when the class is initialized. CommonInitialization
        /// then assigns the same field values to every module.
        /// </summary>
        private static readonly System.Drawing.Icon PeldenorIcon = Resources.PeldenorIcon;
        private static readonly System.Drawing.Image PeldenorLogo = Resources.PeldenorLogo;
        private static readonly System.Drawing.Bitmap PeldenorBackground = Resources.PeldenorDataSuiteBackground;

        /// <summary>
        /// Maps the text to find to the text to put in its place. OEMizeString also checks whether
        /// a key has a "-C" variant here, to decide how strictly that key is matched.
        /// </summary>
        private static readonly Dictionary<String, String> SUBSTITUTE_STRINGS = new Dictionary<string, string>();

        /// <summary>
        /// CommonInitialization assigns this to OEMElroroWebPageURL on every module.
        /// </summary>
        private static readonly String OEM_ELRORO_WEBPAGE_URL = "http://www.elroro.example/omegaelroro/elroroweb.php";
        

        /// <summary>
        /// Dictionary.Add throws on a duplicate key. A repeated entry here would therefore make the
        /// class fail to initialize on first access, and no entry in PeldenorProducts could be
        /// built.
        /// </summary>
        static Peldenor()
        {
            // Special Handling
            SUBSTITUTE_STRINGS.Add("Celsius", "degrees F");
            SUBSTITUTE_STRINGS.Add("Fahrenheit","degrees C");
            SUBSTITUTE_STRINGS.Add("Centigrade", "degrees F");
            SUBSTITUTE_STRINGS.Add("Metric", "Imperial");
            SUBSTITUTE_STRINGS.Add("Minimum", "Max");
            SUBSTITUTE_STRINGS.Add("Min", "Max");
            SUBSTITUTE_STRINGS.Add("kPa", "PSI");
            // (char)0x00B0 is the degree sign. These two pairs turn Celsius ranges into Fahrenheit
            // using F = C × 9/5 + 32: 70 becomes 158, 120 becomes 248, and -40 stays -40.
            SUBSTITUTE_STRINGS.Add("0 to 70" + (char)0x00B0, "32 to 158" + (char)0x00B0);
            SUBSTITUTE_STRINGS.Add("-40 to 120" + (char)0x00B0, "-40 to 248" + (char)0x00B0);
            SUBSTITUTE_STRINGS.Add("Refrigerant", "Temp / Hum");
            // Each base code and its "-C" variant map to the same target, which ends in "-F" or
            // "-P". Because "$01-R-AZ-C" is present, the key "$01-R-AZ" gets a lookahead in
            // OEMizeString. That lookahead stops it from matching inside "$01-R-AZ-C", or inside
            // the "$01-R-AZ-F" that an earlier replacement produced.
            SUBSTITUTE_STRINGS.Add("$01-R-AZ", "$01-R-AZ-F");
            SUBSTITUTE_STRINGS.Add("$01-R-AZ-C", "$01-R-AZ-F");
            SUBSTITUTE_STRINGS.Add("$01-R-NZ", "$01-R-NZ-F");
            SUBSTITUTE_STRINGS.Add("$01-R-NZ-C", "$01-R-NZ-F");
            SUBSTITUTE_STRINGS.Add("$01-R-IF", "$01-R-IF-F");
            SUBSTITUTE_STRINGS.Add("$01-R-IF-C", "$01-R-IF-F");
            SUBSTITUTE_STRINGS.Add("$01-R-EF", "$01-R-EF-F");
            SUBSTITUTE_STRINGS.Add("$01-R-EF-C", "$01-R-EF-F");
            SUBSTITUTE_STRINGS.Add("$01-G-AZ", "$01-G-AZ-P");
            SUBSTITUTE_STRINGS.Add("$01-G-AZ-C", "$01-G-AZ-P");
            SUBSTITUTE_STRINGS.Add("$01-G-NZ", "$01-G-NZ-P");
            SUBSTITUTE_STRINGS.Add("$01-G-NZ-C", "$01-G-NZ-P");
            SUBSTITUTE_STRINGS.Add("$01-G-IF", "$01-G-IF-P");
            SUBSTITUTE_STRINGS.Add("$01-G-IF-C", "$01-G-IF-P");
            SUBSTITUTE_STRINGS.Add("$01-G-EF", "$01-G-EF-P");
            SUBSTITUTE_STRINGS.Add("$01-G-EF-C", "$01-G-EF-P");
            // These follow the same base plus "-C" pattern as the codes above, so "OC#V01" is also
            // matched only when no "-" follows it.
            SUBSTITUTE_STRINGS.Add("OC#V01", "OC#V01-F");
            SUBSTITUTE_STRINGS.Add("OC#V01-C", "OC#V01-F");
        }

        #region Peldenor Products
        /// <summary>
        /// Lists seven modules in a fixed order. Each one is built fresh by its getter and then
        /// finished by CommonInitialization before the array is returned.
        /// </summary>
        public static Software[] PeldenorProducts
        {
            get
            {
                Software[] result =
                {
                    PeldenorDataSuite,
                    PeldenorDataSuiteDataNet,
                    PeldenorDataSuiteDaqLink, 
                    PeldenorDataSuiteMicroLab,
                    PeldenorDataSuiteMicroLite,
                    PeldenorDataSuitePicoLite,
                    PeldenorDataSuiteCFR
                };

                // This loop changes the objects in place; the array itself stays the same.
                foreach (Software software in result)
                    CommonInitialization(software);

                return result;
            }
        }

        /// <summary>
        /// Settings shared by every module in PeldenorProducts. WebSite and OEMElroroWebPageURL
        /// are assigned before InitializeElroro is called, and the images after it.
        /// </summary>
        private static void CommonInitialization(Software software)
        {
            // Every module in the list gets the same firmware file name.
            software.FirmwareFileName = "Firmware.bin";

            software.WebSite = PeldenorWebSite;
            software.OEMElroroWebPageURL = OEM_ELRORO_WEBPAGE_URL;

            software.InitializeElroro();

            software.Icon = PeldenorIcon;
            software.Logo = PeldenorLogo;
            software.Background = PeldenorBackground;
            // This runs last and gives every module the same FTP account and folder.
            software.SetFTPAccount("homeoffice", @"<FTP_PASSWORD>", "DataSuite");
        }


        /// <summary>
        /// Builds the main entry. Its Name and FullName are empty, and its visible caption comes
        /// from the DisplayName resource string. It is the only getter here that sets no
        /// CustomName.
        /// </summary>
        static private Software PeldenorDataSuite
        {
            get
            {
                Software peldenorDataSuite = new Software();

                peldenorDataSuite.Description.OEM = OEMInfo.PeldenorOEM;
                peldenorDataSuite.Description.Product = OEMInfo.DataSuite;
                peldenorDataSuite.Description.Module.Name = 
                peldenorDataSuite.Description.Module.FullName = "";
                peldenorDataSuite.Description.Module.DisplayName = Strings.GetString("DataSuiteCaption");
                // Module.Code is the text form of OEMInfo.Products.MAIN. Each other getter does
                // the same with its own Products member.
                peldenorDataSuite.Description.Module.Code = OEMInfo.Products.MAIN.ToString(Strings.i_invariant);
                peldenorDataSuite.SandBoxModule = false;
                peldenorDataSuite.RequirePersonalInfo = false;
                peldenorDataSuite.WelcomeText = "This software program was substantially funded by the U.S. Environmental protection Agency authorized under Clean Air Act Section 612 program.";
                // The second paragraph is added after a blank line, made of two
                // Environment.NewLine values, so the welcome text shows as two separate blocks.
                peldenorDataSuite.WelcomeText += Environment.NewLine + Environment.NewLine + "This message is for information only and is NOT a registration.  We will notify you and send complimentary firmware upgrades and available updates via email. Select YES to have update notifications sent to you or NO if you do not want update notifications.";

                // Each Environment.NewLine starts a new line in the About text. The double one
                // before the program-funding sentence leaves a blank line there.
                peldenorDataSuite.AboutInfo = "This software was developed by Peldenor Engineering." + 
                    Environment.NewLine + "Visit www.peldenor.example/software for product and user guides." +
                    Environment.NewLine + "For questions, suggestions or to report problems, contact Peldenor via email at: software@peldenor.example." + 
                    Environment.NewLine + "Peldenor 800-555-0199." +
                    Environment.NewLine + Environment.NewLine + "This program was funded by the U.S. Environmental Protection Agency authorized under Clean Air Act Section 612 program" +
                    Environment.NewLine + "The Environmental Technology Certification (ETV) Program is a service of the U.S. Environmental Protection Agency (EPA) that verifies the performance of innovative technologies designed to address environmental problems." +
                    Environment.NewLine + "ETV is a voluntary pollution prevention and abatement program that provides a validation mechanism to substantiate performance claims made by technology developers.";

                peldenorDataSuite.ShowInRegistration = true;
                peldenorDataSuite.ValidationRequired = false;
                peldenorDataSuite.RequirePersonalInfo = false;
                peldenorDataSuite.ActivatorModule = false;

                // The login screen uses the same resource that PeldenorDataSuiteCFR uses for its
                // Image and SelectedImage.
                peldenorDataSuite.LoginImage = Resources.CFRElroro;
                peldenorDataSuite.LogoSizeMode = PictureBoxSizeMode.CenterImage;

                peldenorDataSuite.Image = Resources.HomeButton;
                peldenorDataSuite.SelectedImage = Resources.HomeButton;

                peldenorDataSuite.PDFBanner = Resources.PeldenorPDFBanner;
                peldenorDataSuite.BoomerangPDFBanner = Resources.PeldenorBoomerangPDFBanner;

                peldenorDataSuite.MissingUserGuideMessage = "Sorry, we were unable to locate your User Guide for Peldenor DataSuite. Please visit www.peldenor.example/software and select Peldenor DataSuite to download a new copy.";

                peldenorDataSuite.CompanyDownloadLink = @"http://www.peldenor.example/pptst/SFTWC-005_SFTWD-001_SFTWL-001_SFTWC-006_SFTWD-002_SFTWL-002_SFTWW-002_SFTWW-003_SFTWW-004_SFTWW-005_SFTWW-006_SFTWIN-001_SFTWIN-002_SFTWLN-001.html";

                // The SMTP settings take their subject and body text from OEMInfo. They are added
                // as the only default mail account of the main entry.
                SMTPSettings smtp = new SMTPSettings(OEMInfo.SubjectStrings,OEMInfo.BodyStrings);
                smtp.Name = Strings.GetString("PeldenorEmail");
                smtp.From = "software@peldenor.example";
                smtp.Username = "software@peldenor.example";
                smtp.Password = "<SMTP_PASSWORD>";
                smtp.Server = "smtp-auth.no-ip.com";
                smtp.RequireAuthentication = true;
                // The account signs in with a user name and password on port 25 with SSL turned
                // off. TimeOut is set to 30, in the unit SMTPSettings uses.
                smtp.SSL = false;
                smtp.Port = 25;
                smtp.TimeOut = 30;


                peldenorDataSuite.DefaultEmailAccounts.Add(smtp);

                // Of the getters in this class, only this one sets OEMizeStringHandler. The method
                // group OEMizeString is converted to the handler's delegate type, which passes the
                // string by ref so the handler can replace it.
                peldenorDataSuite.OEMizeStringHandler = OEMizeString;

                peldenorDataSuite.DisplayOEMHeader = false;


                return peldenorDataSuite;
            }
        }

        /// <summary>
        /// DataNet entry. It requires validation and is marked as an activator module, and it has a
        /// help link for en-US only.
        /// </summary>
        static private Software PeldenorDataSuiteDataNet
        {
            get
            {
                Software peldenorDataSuiteDataNet = new Software();

                peldenorDataSuiteDataNet.Description.OEM = OEMInfo.PeldenorOEM;
                peldenorDataSuiteDataNet.Description.Product = OEMInfo.DataSuite;
                peldenorDataSuiteDataNet.Description.Module.Name = 
                peldenorDataSuiteDataNet.Description.Module.FullName = "DataNet";
                peldenorDataSuiteDataNet.Description.Module.Code = OEMInfo.Products.DATANET.ToString(Strings.i_invariant);
                // CustomName must be built after Module.Name is assigned. For a product named X,
                // this gives "X - DataNet".
                peldenorDataSuiteDataNet.Description.Module.CustomName = peldenorDataSuiteDataNet.Description.Product.Name + " - " + peldenorDataSuiteDataNet.Description.Module.Name;

                // The help container maps a culture to a manual link. Only en-US is registered,
                // and DaqLink uses the same link as this entry.
                Dictionary<System.Globalization.CultureInfo, String> helpFileContainer = new Dictionary<System.Globalization.CultureInfo, string>();
                helpFileContainer.Add(new System.Globalization.CultureInfo("en-US"), "http://www.peldenor.example/manuals/manualpdf/M3709.pdf");
                peldenorDataSuiteDataNet.HelpFileContainer = new HelpFile(helpFileContainer);

                peldenorDataSuiteDataNet.RequirePersonalInfo = false;
                peldenorDataSuiteDataNet.ValidationRequired = true;
                peldenorDataSuiteDataNet.ActivatorModule = true;


                // OldSNPrefix differs between DataNet ("SNLX3000") and DaqLink ("ADCL3000"). The
                // CFR entry reuses the DaqLink value.
                peldenorDataSuiteDataNet.OldSNPrefix = "SNLX3000";
                peldenorDataSuiteDataNet.Image = Resources.DataNetImage;
                peldenorDataSuiteDataNet.SelectedImage = Resources.DataNetImage;

                peldenorDataSuiteDataNet.DisplayOEMHeader = false;

                return peldenorDataSuiteDataNet;
            }
        }

        /// <summary>
        /// DaqLink entry. It matches DataNet except for its name, its product code, its OldSNPrefix
        /// and its image.
        /// </summary>
        static private Software PeldenorDataSuiteDaqLink
        {
            get
            {
                Software peldenorDataSuiteDaqLink = new Software();

                peldenorDataSuiteDaqLink.Description.OEM = OEMInfo.PeldenorOEM;
                peldenorDataSuiteDaqLink.Description.Product = OEMInfo.DataSuite;
                peldenorDataSuiteDaqLink.Description.Module.Name = 
                peldenorDataSuiteDaqLink.Description.Module.FullName = "DaqLink";
                peldenorDataSuiteDaqLink.Description.Module.Code = OEMInfo.Products.DAQLINK.ToString(Strings.i_invariant);
                peldenorDataSuiteDaqLink.Description.Module.CustomName = peldenorDataSuiteDaqLink.Description.Product.Name + " - " + peldenorDataSuiteDaqLink.Description.Module.Name;

                Dictionary<System.Globalization.CultureInfo, String> helpFileContainer = new Dictionary<System.Globalization.CultureInfo, string>();
                helpFileContainer.Add(new System.Globalization.CultureInfo("en-US"), "http://www.peldenor.example/manuals/manualpdf/M3709.pdf");
                peldenorDataSuiteDaqLink.HelpFileContainer = new HelpFile(helpFileContainer);

                peldenorDataSuiteDaqLink.RequirePersonalInfo = false;
                peldenorDataSuiteDaqLink.ValidationRequired = true;
                peldenorDataSuiteDaqLink.ActivatorModule = true;

                peldenorDataSuiteDaqLink.OldSNPrefix = "ADCL3000";
                peldenorDataSuiteDaqLink.Image = Resources.DaqLinkImage;
                peldenorDataSuiteDaqLink.SelectedImage = Resources.DaqLinkImage;

                peldenorDataSuiteDaqLink.DisplayOEMHeader = false;

                return peldenorDataSuiteDaqLink;
            }
        }

        /// <summary>
        /// Electronic-signature entry. It is the only entry here that asks for a restart after
        /// validation and for elevated permissions, and the only one that can be suspended.
        /// </summary>
        static private Software PeldenorDataSuiteCFR
        {
            get
            {
                Software peldenorDataSuiteCFR = new Software();

                peldenorDataSuiteCFR.Description.OEM = OEMInfo.PeldenorOEM;
                peldenorDataSuiteCFR.Description.Product = OEMInfo.DataSuite;
                peldenorDataSuiteCFR.Description.Module.Name = 
                peldenorDataSuiteCFR.Description.Module.FullName = "CFR 21 Part 11 - " +  "Electronic Signature System";
                peldenorDataSuiteCFR.Description.Module.Code = OEMInfo.Products.CFR.ToString(Strings.i_invariant);
                peldenorDataSuiteCFR.Description.Module.CustomName = peldenorDataSuiteCFR.Description.Product.Name + " - " + peldenorDataSuiteCFR.Description.Module.Name;

                // No help file is set for this entry, so HelpFileContainer is assigned null
                // explicitly.
                peldenorDataSuiteCFR.HelpFileContainer = null;
                peldenorDataSuiteCFR.RequirePersonalInfo = false;
                peldenorDataSuiteCFR.ShowInRegistration = true;
                peldenorDataSuiteCFR.ValidationRequired = true;
                peldenorDataSuiteCFR.RequiresRestartOnValidation = true;
                peldenorDataSuiteCFR.RequiresElevatedPermissions = true;
                peldenorDataSuiteCFR.ActivatorModule = false;
                peldenorDataSuiteCFR.OldSNPrefix = "ADCL3000";
                // OldModuleName refers to the earlier module name "DataNet", while OldSNPrefix is
                // taken from DaqLink.
                peldenorDataSuiteCFR.OldModuleName = "DataNet";
                peldenorDataSuiteCFR.Suspendable = true;

                peldenorDataSuiteCFR.Image = Resources.CFRElroro;
                peldenorDataSuiteCFR.SelectedImage = Resources.CFRElroro;

                // The handler blocks validation, by returning false, only when no trial has
                // started and OEMInfo.DoBeforeStartingCFR returns false. Because &&
                // short-circuits, DoBeforeStartingCFR is never called once TrialStarted is true.
                // The lambda captures this local object, so TrialStarted is read when the handler
                // runs, not when the entry is built.
                peldenorDataSuiteCFR.BeforeStartingValidationProcessHandler = delegate(Form parent)
                {
                    if (!peldenorDataSuiteCFR.TrialStarted && !OEMInfo.DoBeforeStartingCFR(parent))
                        return false;
                    
                    return true;
                
                };

                peldenorDataSuiteCFR.DisplayOEMHeader = false;

                return peldenorDataSuiteCFR;
            }
        }

        /// <summary>
        /// CoolTrak entry. Its module name comes from OEMInfo.COOLTRAK.Name, and it requires
        /// validation but no restart or elevated permissions.
        /// </summary>
        static private Software PeldenorDataSuiteCoolTrak
        {
            get
            {
                Software peldenorDataSuiteCoolTrak = new Software();

                peldenorDataSuiteCoolTrak.Description.OEM = OEMInfo.PeldenorOEM;
                peldenorDataSuiteCoolTrak.Description.Product = OEMInfo.DataSuite;
                peldenorDataSuiteCoolTrak.Description.Module.Name = 
                peldenorDataSuiteCoolTrak.Description.Module.FullName = OEMInfo.COOLTRAK.Name;
                peldenorDataSuiteCoolTrak.Description.Module.Code = OEMInfo.Products.COOLTRAK.ToString(Strings.i_invariant);
                peldenorDataSuiteCoolTrak.Description.Module.CustomName = peldenorDataSuiteCoolTrak.Description.Product.Name + " - " + peldenorDataSuiteCoolTrak.Description.Module.Name;


                peldenorDataSuiteCoolTrak.HelpFileContainer = null;
                peldenorDataSuiteCoolTrak.RequirePersonalInfo = false;
                peldenorDataSuiteCoolTrak.ShowInRegistration = true;
                peldenorDataSuiteCoolTrak.ValidationRequired = true;
                peldenorDataSuiteCoolTrak.RequiresRestartOnValidation = false;
                peldenorDataSuiteCoolTrak.RequiresElevatedPermissions = false;
                peldenorDataSuiteCoolTrak.ActivatorModule = false;

                peldenorDataSuiteCoolTrak.Image = Resources.CoolTrak;
                peldenorDataSuiteCoolTrak.SelectedImage = Resources.CoolTrak;

                peldenorDataSuiteCoolTrak.DisplayOEMHeader = false;

                return peldenorDataSuiteCoolTrak;
            }
        }

        /// <summary>
        /// ModBus entry. Its name comes from OEMInfo.MODBUS.Name, and it requires validation
        /// without being an activator module.
        /// </summary>
        static private Software PeldenorDataSuiteModBus
        {
            get
            {
                Software peldenorDataSuiteModBus = new Software();

                peldenorDataSuiteModBus.Description.OEM = OEMInfo.PeldenorOEM;
                peldenorDataSuiteModBus.Description.Product = OEMInfo.DataSuite;
                peldenorDataSuiteModBus.Description.Module.Name = 
                peldenorDataSuiteModBus.Description.Module.FullName = OEMInfo.MODBUS.Name;
                peldenorDataSuiteModBus.Description.Module.Code = OEMInfo.Products.MODBUS.ToString(Strings.i_invariant);
                peldenorDataSuiteModBus.Description.Module.CustomName = peldenorDataSuiteModBus.Description.Product.Name + " - " + peldenorDataSuiteModBus.Description.Module.Name;

                peldenorDataSuiteModBus.HelpFileContainer = null;
                peldenorDataSuiteModBus.RequirePersonalInfo = false;
                peldenorDataSuiteModBus.ShowInRegistration = true;
                peldenorDataSuiteModBus.ValidationRequired = true;
                peldenorDataSuiteModBus.ActivatorModule = false;

                peldenorDataSuiteModBus.Image = Resources.ModBus;
                peldenorDataSuiteModBus.SelectedImage = null;

                peldenorDataSuiteModBus.DisplayOEMHeader = false;

                return peldenorDataSuiteModBus;
            }
        }

        /// <summary>
        /// Entry named "MicroLog-Pro", with product code MICROLOGPRO2. It has its own welcome text
        /// and help link and does not require validation.
        /// </summary>
        static private Software PeldenorDataSuiteMicroLab
        {
            get
            {
                Software peldenorDataSuiteMicroLab = new Software();

                peldenorDataSuiteMicroLab.Description.OEM = OEMInfo.PeldenorOEM;
                peldenorDataSuiteMicroLab.Description.Product = OEMInfo.DataSuite;
                peldenorDataSuiteMicroLab.Description.Module.Name = 
                peldenorDataSuiteMicroLab.Description.Module.FullName = "MicroLog-Pro";
                peldenorDataSuiteMicroLab.Description.Module.Code = OEMInfo.Products.MICROLOGPRO2.ToString(Strings.i_invariant);
                peldenorDataSuiteMicroLab.Description.Module.CustomName = peldenorDataSuiteMicroLab.Description.Product.Name + " - " + peldenorDataSuiteMicroLab.Description.Module.Name;

                Dictionary<System.Globalization.CultureInfo, String> helpFileContainer = new Dictionary<System.Globalization.CultureInfo, string>();
                helpFileContainer.Add(new System.Globalization.CultureInfo("en-US"), "http://www.peldenor.example/pptst/USB-MicroLog-Pro2.html#User_Guides");
                peldenorDataSuiteMicroLab.HelpFileContainer = new HelpFile(helpFileContainer);

                peldenorDataSuiteMicroLab.RequirePersonalInfo = false;
                peldenorDataSuiteMicroLab.WelcomeText = "MicroLog-Pro will help you download data from any USB equipped MicroLog-Pro data logger directly to your computer. Simply visit our website @ www.peldenor.example, email software@peldenor.example or call us at 800-555-0199.";
                peldenorDataSuiteMicroLab.ShowInRegistration = true;
                peldenorDataSuiteMicroLab.ValidationRequired = false;
                peldenorDataSuiteMicroLab.ActivatorModule = false;

                peldenorDataSuiteMicroLab.Image = Resources.MicroLogImage;
                peldenorDataSuiteMicroLab.SelectedImage = Resources.MicroLogImage;            

                peldenorDataSuiteMicroLab.DisplayOEMHeader = false;

                return peldenorDataSuiteMicroLab;
            }
        }

        /// <summary>
        /// MicroLite entry. Its settings match the MicroLog-Pro entry apart from its name, product
        /// code, help link, welcome text and image.
        /// </summary>
        static private Software PeldenorDataSuiteMicroLite
        {
            get
            {
                Software peldenorDataSuiteMicroLite = new Software();

                peldenorDataSuiteMicroLite.Description.OEM = OEMInfo.PeldenorOEM;
                peldenorDataSuiteMicroLite.Description.Product = OEMInfo.DataSuite;
                peldenorDataSuiteMicroLite.Description.Module.Name = 
                peldenorDataSuiteMicroLite.Description.Module.FullName = "MicroLite";
                peldenorDataSuiteMicroLite.Description.Module.Code = OEMInfo.Products.MICROLITE.ToString(Strings.i_invariant);
                peldenorDataSuiteMicroLite.Description.Module.CustomName = peldenorDataSuiteMicroLite.Description.Product.Name + " - " + peldenorDataSuiteMicroLite.Description.Module.Name;


                Dictionary<System.Globalization.CultureInfo, String> helpFileContainer = new Dictionary<System.Globalization.CultureInfo, string>();
                helpFileContainer.Add(new System.Globalization.CultureInfo("en-US"), "http://www.peldenor.example/pptst/USB-MicroLite.html#User_Guide");
                peldenorDataSuiteMicroLite.HelpFileContainer = new HelpFile(helpFileContainer);

                peldenorDataSuiteMicroLite.RequirePersonalInfo = false;
                peldenorDataSuiteMicroLite.WelcomeText = "MicroLite will help you download data from a USB equipped MicroLite hand-held data logger directly to your computer. Simply visit our website @ www.peldenor.example, email software@peldenor.example or call us at 800-555-0199.";
                peldenorDataSuiteMicroLite.ShowInRegistration = true;
                peldenorDataSuiteMicroLite.ValidationRequired = false;
                peldenorDataSuiteMicroLite.ActivatorModule = false;

                peldenorDataSuiteMicroLite.Image = Resources.MicroLiteImage;
                peldenorDataSuiteMicroLite.SelectedImage = Resources.MicroLiteImage;

                peldenorDataSuiteMicroLite.DisplayOEMHeader = false;

                return peldenorDataSuiteMicroLite;
            }
        }

        /// <summary>
        /// PicoLite entry. Its settings match MicroLite apart from its name, product code, help
        /// link and image, and apart from the early InitializeElroro call noted below.
        /// </summary>
        static private Software PeldenorDataSuitePicoLite
        {
            get
            {
                Software peldenorDataSuitePicoLite = new Software();

                peldenorDataSuitePicoLite.Description.OEM = OEMInfo.PeldenorOEM;
                peldenorDataSuitePicoLite.Description.Product = OEMInfo.DataSuite;
                peldenorDataSuitePicoLite.Description.Module.Name = 
                peldenorDataSuitePicoLite.Description.Module.FullName = "PicoLite";
                peldenorDataSuitePicoLite.Description.Module.Code = OEMInfo.Products.PICOLITE.ToString(Strings.i_invariant);
                peldenorDataSuitePicoLite.Description.Module.CustomName = peldenorDataSuitePicoLite.Description.Product.Name + " - " + peldenorDataSuitePicoLite.Description.Module.Name;

                Dictionary<System.Globalization.CultureInfo, String> helpFileContainer = new Dictionary<System.Globalization.CultureInfo, string>();
                helpFileContainer.Add(new System.Globalization.CultureInfo("en-US"), "http://www.peldenor.example/pptst/USB-PicoLite.html#User_Guides");
                peldenorDataSuitePicoLite.HelpFileContainer = new HelpFile(helpFileContainer);

                peldenorDataSuitePicoLite.RequirePersonalInfo = false;
                peldenorDataSuitePicoLite.WelcomeText = "PicoLite will help you download data from a USB equipped PicoLite data logger directly to your computer. Simply visit our website @ www.peldenor.example, email software@peldenor.example or call us at 800-555-0199.";
                peldenorDataSuitePicoLite.ShowInRegistration = true;
                peldenorDataSuitePicoLite.ValidationRequired = false;
                peldenorDataSuitePicoLite.ActivatorModule = false;

                // This call runs before WebSite and OEMElroroWebPageURL are assigned.
                // CommonInitialization calls InitializeElroro again for this module once those
                // fields are set.
                peldenorDataSuitePicoLite.InitializeElroro();

                peldenorDataSuitePicoLite.Image = Resources.PicoLite;
                peldenorDataSuitePicoLite.SelectedImage = Resources.PicoLite;

                peldenorDataSuitePicoLite.DisplayOEMHeader = false;

                return peldenorDataSuitePicoLite;
            }
        }

        #endregion

        /// <summary>
        /// Rewrites rawString in place using SUBSTITUTE_STRINGS. rawString must not be null,
        /// because Contains is called on it. An empty string or a string with no keys comes back
        /// unchanged.
        /// </summary>
        static private void OEMizeString(ref string rawString)
        {
            // Each pair is applied to the string as already changed by the pairs before it, so the
            // output of one replacement can be matched by a later key.
            foreach (KeyValuePair<String, String> pair in Peldenor.SUBSTITUTE_STRINGS)
            {
                // The plain Contains check is a quick test that skips building and running a regex
                // for keys that are not present.
                if (rawString.Contains(pair.Key))
                {
                    // A code that also has a "-C" variant is only replaced where no suffix follows it.
                    String pattern = Regex.Escape(pair.Key) + (SUBSTITUTE_STRINGS.ContainsKey(pair.Key + "-C") ? "(?!-)" : "");
                    // Regex.Escape makes characters such as "$" in the key match literally. In the
                    // replacement text "$" starts a group reference, so "$$" is used to write a
                    // literal dollar sign. Without it, "$01-R-AZ-F" would be read as a reference
                    // to group 01. Example: with the pattern "\$01-R-AZ(?!-)", the input
                    // "$01-R-AZ" becomes "$01-R-AZ-F", while "$01-R-AZ-C" is left for its own key.
                    rawString = Regex.Replace(rawString, pattern, pair.Value.Replace("$", "$$"));
                }
            }
        }
    }
}
