/*
 * Base for a device family's setup dialog. It holds the device, the page fields and the abstract
 * steps that copy page values into the device's setup opcodes and send them. ShowSetupForm has the
 * subclass build its pages and gathers the non-null ones in a fixed order into a Container and
 * SetupForm. It then either sends at once or shows the dialog modally, and SetupFormView is
 * non-null only during that call. PerformSetup sends this logger's setup, then hands the same
 * pages to each other logger of a multi setup.
 */
using DorbeRio.Devices;
using DorbeRio.Forms.Common.Setup;
using DorbeRio.OpCodes;
using System;
using System.Collections.Generic;
using DataNetBase.Sensors;

namespace DorbeRio.Forms.Common
{
    public abstract class GenericSetup
    {
        #region constructor
        public GenericSetup(string UID, MicroXDevice deviceInfo)
        {
            this.deviceInfo = deviceInfo;
            // The constructor reads deviceInfo.OpCodes, so it needs a device whose opcode list is
            // loaded; the stamp comes from the setup opcodes' current time.
            this.DateTimeStamp = deviceInfo.OpCodes.Setup.CurrentTime.ToDateTime();
            this.UID = UID;
        }
        #endregion
        #region Virtual Members

        /// <summary>
        /// True once a multi-properties page has been assigned, so before pages are built it
        /// reports false unless a subclass overrides it.
        /// </summary>
        public virtual bool isMultiSetup { get { return MultiPropertiesTabPage != null; } }
        /// <summary>
        /// Boomerang needs support in both the device and its firmware.
        /// </summary>
        protected virtual bool supportsBoomerang { get { return deviceInfo.DeviceSupportsBoomerang && deviceInfo.FWSupportsBoomerang; } }
        #endregion

        public DataNetBase.Production.SetupFileID ID { get { return (deviceInfo.OpCodes != null) ? deviceInfo.OpCodes.ID : null; } }
        public void InitializeDelegate(System.Delegate DelegateMethod)
        {
            // Only an exact EnableSetupDelegate is kept; any other delegate type is ignored.
            if (DelegateMethod.GetType() == typeof(EnableSetupDelegate))
            {
                this.EnableSetupAndRun = (EnableSetupDelegate)DelegateMethod;
            }
        }

        public abstract void PopulateDetails(string SerialNumber, string Comment);
        public void Close()
        {
            if (SetupFormView != null)
            {
                SetupFormView.Close();
                SetupFormView = null;
                // Dropping the console writer makes later WriteToConsole calls do nothing.
                WriteToConsoleAux = null;
            }
        }

        public bool InvokeRequired { get { return (SetupFormView != null) ? SetupFormView.InvokeRequired : false; } }
        /// <summary>
        /// Invoke uses SetupFormView directly, so it needs an open form; InvokeRequired reports
        /// false when there is none.
        /// </summary>
        public void Invoke(Delegate method, params object[] args) { SetupFormView.Invoke(method, args); }

        protected WriteToConsoleDelegate WriteToConsoleAux;
        public delegate void WriteToConsoleDelegate(string Function, string data);
        protected List<GenericSetupPage> SetupTabPages = new List<GenericSetupPage>();
        protected System.DateTime DateTimeStamp;
        protected MicroXDevice deviceInfo;
        protected string UID;
        protected SetupForm SetupFormView;
        protected EnableSetupDelegate EnableSetupAndRun;

        protected Setup.Properties PropertiesTabPage, MultiPropertiesTabPage;
        protected MultiDetails MultiDetailsTagPage;
        protected ValvovikStyleSensors SensorsTabPage;
        protected Display DisplayTabPage;
        protected Boomerang BoomerangTabPage;
        protected Setup.Communication CommSetupTabPage;
        protected abstract bool supportsDisplay { get; }

        protected abstract void PopulateMultiDetails();
        protected abstract void PopulateSetup();
        protected abstract void PopulateProperties(Setup.Properties PropertiesTabPage);
        protected abstract void PopulateSensors();
        protected abstract void PopulateDisplay();
        protected abstract void PopulateBoomerang();
        protected abstract void InitializeSetupPages();

        public abstract void ShowDialog(bool Autorun, bool RunAfterSetup);
        public abstract void ShowDialog(GenericSetup[] GenericSetups, bool Autorun, bool RunAfterSetup);

        public abstract void ShowDialog
            (GenericSetup[] GenericSetups, bool Autorun, bool RunAfterSetup, SensorInformation SensorInfo);

        protected virtual void addAdditionalTabPages() { }
        protected abstract void SetMultiSetupPages(GenericSetupPage[] SetupPages);

        public abstract void Setup(bool RunDevice);

        protected abstract void PopulateSerialNumber();
        protected abstract void PopulateTimerRun();

        protected abstract void Download();
        protected abstract void Run();
        protected abstract void Stop();
        protected abstract void GetStatus();

        /// <summary>
        /// Shows the setup dialog: InitializePages builds and fills this family's pages, which go
        /// into the dialog's tabs. With Autorun the setup is sent as the pages hold it, without
        /// showing the dialog.
        /// </summary>
        protected void ShowSetupForm(GenericSetup[] GenericSetups, bool Autorun, bool RunAfterSetup, Action InitializePages)
        {
            SetupFormView = new SetupForm();
            Container view = new Container(this, GenericSetups);
            // Taken from the container before InitializePages runs, so pages built there receive
            // the container's enable delegate.
            EnableSetupAndRun = view.EnableSetupAndRun;
            InitializePages();
            // A fresh list per call keeps pages from an earlier dialog from piling up.
            SetupTabPages = new List<GenericSetupPage>();
            // Tab order is properties (the multi version in a multi setup), multi details,
            // sensors, then display and boomerang when supported, then communication; pages not
            // created are skipped.
            foreach (GenericSetupPage page in new GenericSetupPage[] { isMultiSetup ? MultiPropertiesTabPage : PropertiesTabPage, MultiDetailsTagPage, SensorsTabPage, supportsDisplay ? DisplayTabPage : null, supportsBoomerang ? BoomerangTabPage : null, CommSetupTabPage })
                if (page != null) SetupTabPages.Add(page);
            addAdditionalTabPages();
            if (MultiDetailsTagPage != null && GenericSetups != null)
                foreach (GenericSetup other in GenericSetups) if (other != this) MultiDetailsTagPage.Initialize(other.deviceInfo);
            view.AddPages(SetupTabPages.ToArray());
            SetupFormView.SetSetupView(view);
            // The finally clears SetupFormView even if sending throws, so a later Close does
            // nothing.
            try
            {
                if (Autorun) view.PerformSetup(RunAfterSetup);
                else SetupFormView.ShowDialog(deviceInfo.ParentForm);
            }
            finally { SetupFormView = null; }
        }

        /// <summary>Sends this logger's setup and, in a setup of several, the same pages to the others.</summary>
        internal void PerformSetup(bool RunDevice, GenericSetup[] Others)
        {
            // Multi details are gathered first, and only in a multi setup.
            if (isMultiSetup && MultiDetailsTagPage != null) PopulateMultiDetails();
            Setup(RunDevice);
            if (Others != null)
                foreach (GenericSetup other in Others)
                    if (other != this)
                    {
                        // Each other logger takes this logger's pages before its own Setup, so all
                        // of them get the same values; the list may contain this logger, which is
                        // skipped by reference.
                        other.SetMultiSetupPages(SetupTabPages.ToArray());
                        other.Setup(RunDevice);
                    }
        }

        internal void SaveSetupFile() { deviceInfo.SaveDeviceConfiguration(); }
        internal void LoadSetupFile() { deviceInfo.LoadDeviceConfiguration(); }

        #region Public
        public OpCodeList OpCodex { get { return deviceInfo.OpCodes; } }

        public void WriteToConsole(string Function, string data)
        {
            if (WriteToConsoleAux != null)
                this.WriteToConsoleAux(Function, data);
        }
        #endregion
    }
}
