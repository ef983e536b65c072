/*
 * Describes one module of a product: its display data, accounts, handlers, and its licence state
 * through an IValidata engine. The engine is found by name at run time and attached lazily, only
 * for modules with ValidationRequired. Every licence member calls the engine, and its defaults
 * decide the answer when no engine is attached. Successful trials and registrations raise events
 * through delegates stored per event type.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using LocalizationLibrary;

namespace SoftwareSpace
{
    /// <summary>
    /// Parameters in the order ModuleRegistered is raised: prefix, full name, serial number.
    /// </summary>
    public delegate void RegisteredDelegate(string SNPrefix, string Name, string SN);
    /// <summary>
    /// Parameters in the order TrialStarted is raised: prefix and full name.
    /// </summary>
    public delegate void TrialStartedDelegate(string SNPrefix, string Name);

    /// <summary>
    /// The licence engine of a module. ValidataSpace.ValidataClass is one; ValidataSpace is built on this assembly,
    /// so Software finds it at run time (InitializeValidata).
    /// </summary>
    public interface IValidata
    {
        /// <summary>
        /// The state is read anew on each access; Software calls it several times in a row.
        /// </summary>
        Software.ValidationResult ActivationState { get; }
        bool TrialStarted { get; }
        int TrialDaysLeft { get; }
        string Key8 { get; }
        bool StartTrial();
        bool AssignSerialNumber(string SN, bool Online, out string ErrMsg);
        void FillUserDetails(string Company, string Name, string Email, string Phone, string Country, string State, string City, string Zip, string Street, string Industry, bool Subscribe, string Tag);
        bool Register(out string ErrMsg);
        bool Register(string ActivationKey);
    }

    /// <summary>
    /// One module (edition) of a product: how it is shown, and its licence state through its Validata engine.
    /// </summary>
    public class Software
    {
        /// <summary>
        /// OK has the same value as Valid, so both names compare equal.
        /// </summary>
        public enum ValidationResult { Unknown, Valid, Welcome, RunDemo, DemoFinished, Invalid, ActivationCodeWasNotSentToManufacturer, OK = Valid }

        public SoftwareDescription Description { get; set; }

        public string HelpName { get; set; }
        public HelpFile HelpFileContainer { get; set; }
        public bool Helpful { get { return HelpFileContainer != null; } }
        public string FirmwareFileName { get; set; }
        public bool SandBoxModule { get; set; }
        public string WebSite { get; set; }
        public string WelcomeText { get; set; }
        public string AboutInfo { get; set; }
        public string MissingUserGuideMessage { get; set; }
        public string CompanyDownloadLink { get; set; }
        public bool ShowInRegistration { get; set; }
        public bool RequirePersonalInfo { get; set; }
        public bool DisplayOEMHeader { get; set; }

        public Icon Icon { get; set; }
        public Image Logo { get; set; }
        public Bitmap Background { get; set; }
        public Image LoginImage { get; set; }
        public PictureBoxSizeMode LogoSizeMode { get; set; }
        public Image Image { get; set; }
        public Image SelectedImage { get; set; }
        public Image PDFBanner { get; set; }
        public Image BoomerangPDFBanner { get; set; }

        public List<SMTPSettings> DefaultEmailAccounts { get; private set; }
        public FTPAccount FtpAccount { get; private set; }

        public bool ValidationRequired { get; set; }
        public bool ActivatorModule { get; set; }
        public bool Suspendable { get; set; }
        public bool RequiresRestartOnValidation { get; set; }
        public bool RequiresElevatedPermissions { get; set; }
        public string OldSNPrefix { get; set; }
        public string OldModuleName { get; set; }
        public int TrialDays { get; set; }
        public string SerialNumber { get; private set; }
        public string OEMValidataWebPageURL { get; set; }
        /// <summary>
        /// Another name for OEMValidataWebPageURL; both share one value.
        /// </summary>
        public string OEMElroroWebPageURL { get { return OEMValidataWebPageURL; } set { OEMValidataWebPageURL = value; } }

        public OEMizeStringDelegate OEMizeStringHandler { get; set; }
        public OpenRegistrationDialogDelegate OpenRegistrationDialogHandler { get; set; }
        public BoolMethodDelegate BeforeStartingValidationProcessHandler { get; set; }

        readonly Dictionary<SoftwareEventEnum, Delegate> Events = new Dictionary<SoftwareEventEnum, Delegate>();
        IValidata _Validata = null;

        public Software()
        {
            Description = new SoftwareDescription();
            DefaultEmailAccounts = new List<SMTPSettings>();
            // The trial length the engine uses when no trial has started, and the base for
            // counting days left.
            TrialDays = 30;
        }

        /// <summary>Product name, then the (translated) module name.</summary>
        public string FullName
        {
            get
            {
                string module = Description.Module.FullName;
                if (string.IsNullOrEmpty(module)) return Description.Product.FullName;
                // A missing translation leaves the module name as written.
                return Description.Product.FullName + " - " + (LocalizationStrings.GetString(module) ?? module);
            }
        }

        public string SNPrefix { get { return Description.Module.Code; } }

        /// <summary>Program version followed by the codes, "1.0.0.0 (OEM.Product.Module)", as SoftwareSuite.Find(string) reads it.</summary>
        public string Version
        {
            get
            {
                // Falls back to the executing assembly when there is no entry assembly.
                Assembly program = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
                return program.GetName().Version + " (" + Description.OEM.Code + "." + Description.Product.Code + "." + Description.Module.Code + ")";
            }
        }

        public void SetFTPAccount(string Server, string Username, string Password)
        {
            FtpAccount = new FTPAccount { Server = Server, Username = Username, Password = Password };
        }

        public void OEMizeString(ref string rawString)
        {
            // Without a handler the string is left unchanged.
            if (OEMizeStringHandler != null) OEMizeStringHandler(ref rawString);
        }

        /// <summary>Runs the module's check before validation starts, then the registration dialog; false when either says no.</summary>
        public bool OpenRegistrationDialog()
        {
            // The check handler receives null; a module with no dialog handler always returns
            // false.
            if ((BeforeStartingValidationProcessHandler != null) && !BeforeStartingValidationProcessHandler(null)) return false;
            return (OpenRegistrationDialogHandler != null) && OpenRegistrationDialogHandler(this);
        }

        #region Validata
        /// <summary>Attaches the Validata engine (ValidataSpace.ValidataClass); without it the module never validates.</summary>
        public void InitializeValidata()
        {
            // Loaded by assembly-qualified name; when the type is not found the engine stays null
            // and every licence member falls back to its default.
            Type engine = Type.GetType("ValidataSpace.ValidataClass, ValidataSpace");
            // The engine is constructed with this module as its only argument.
            _Validata = (engine == null) ? null : (IValidata)Activator.CreateInstance(engine, this);
        }

        public void InitializeElroro() { InitializeValidata(); }

        IValidata Validata
        {
            get
            {
                // Modules that do not need validation never load an engine; a failed load is tried
                // again on the next access.
                if ((_Validata == null) && ValidationRequired) InitializeValidata();
                return _Validata;
            }
        }

        public ValidationResult ActivationState
        {
            get
            {
                // A module that needs no validation always counts as valid, without an engine.
                if (!ValidationRequired) return ValidationResult.Valid;
                // A module that needs validation but has no engine is Invalid.
                return (Validata == null) ? ValidationResult.Invalid : Validata.ActivationState;
            }
        }

        /// <summary>
        /// Reads the state up to twice, and each read goes back to the engine.
        /// </summary>
        public bool Activated { get { return (ActivationState == ValidationResult.Valid) || (ActivationState == ValidationResult.ActivationCodeWasNotSentToManufacturer); } }
        /// <summary>
        /// Expired trials and invalid keys are not valid; a running trial is.
        /// </summary>
        public bool Valid { get { return Activated || (ActivationState == ValidationResult.RunDemo); } }
        public bool Trial { get { return ActivationState == ValidationResult.RunDemo; } }
        public bool TrialStarted { get { return (Validata != null) && Validata.TrialStarted; } }
        public bool TrialExpired { get { return ActivationState == ValidationResult.DemoFinished; } }
        public int TrialDaysLeft { get { return (Validata == null) ? 0 : Validata.TrialDaysLeft; } }
        public string Key8 { get { return (Validata == null) ? null : Validata.Key8; } }

        public void StartTrial()
        {
            // The event is raised only when the engine actually started a new trial.
            if ((Validata != null) && Validata.StartTrial()) Raise(SoftwareEventEnum.TrialStarted, SNPrefix, FullName);
        }

        public bool AssignSerialNumber(string SN, bool Online, out string ErrMsg)
        {
            // This message stays only when there is no engine; otherwise the engine's own result
            // replaces it.
            ErrMsg = "No licence engine";
            if ((Validata == null) || !Validata.AssignSerialNumber(SN, Online, out ErrMsg)) return false;
            // The serial number is kept here only after the engine accepted it, and
            // ModuleRegistered reports it.
            SerialNumber = SN;
            return true;
        }

        public void FillUserDetails(string Company, string Name, string Email, string Phone, string Country, string State, string City, string Zip, string Street, string Industry, bool Subscribe, string Tag)
        {
            if (Validata != null) Validata.FillUserDetails(Company, Name, Email, Phone, Country, State, City, Zip, Street, Industry, Subscribe, Tag);
        }

        /// <summary>Online registration of the assigned serial number.</summary>
        public bool Register(out string ErrMsg)
        {
            ErrMsg = "No licence engine";
            // Without an engine, ErrMsg keeps the default message and the result is false.
            return (Validata != null) && Registered(Validata.Register(out ErrMsg));
        }

        /// <summary>Offline registration with the activation key the manufacturer gave.</summary>
        public bool Register(string ActivationKey)
        {
            return (Validata != null) && Registered(Validata.Register(ActivationKey));
        }

        bool Registered(bool done)
        {
            // Raised only on success, with prefix, full name and serial number as arguments.
            if (done) Raise(SoftwareEventEnum.ModuleRegistered, SNPrefix, FullName, SerialNumber);
            return done;
        }
        #endregion

        public void RegisterForEvent(SoftwareEventEnum eventType, Delegate method)
        {
            Delegate old;
            Events.TryGetValue(eventType, out old);
            // Handlers for one event type are chained, so they must all share one delegate type or
            // Delegate.Combine throws.
            Events[eventType] = Delegate.Combine(old, method);
        }

        void Raise(SoftwareEventEnum eventType, params object[] args)
        {
            Delegate handlers;
            // Handlers are called late-bound with these arguments, so their parameter list must
            // match what Raise passes; with no handler registered nothing happens.
            if (Events.TryGetValue(eventType, out handlers) && (handlers != null)) handlers.DynamicInvoke(args);
        }
    }
}
