/*
 * Abstract base for a device setup session. The constructor keeps the device and identifier and
 * reads the device clock once from the setup opcode. Subclasses supply filling the tab pages,
 * showing the dialog, and the setup, download, run, stop and status steps. The form is used for
 * UI-thread marshalling and console output. Multi-setup mode is signalled by a non-null
 * MultiPropertiesTabPage.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using DorbeRio.Devices;
using DorbeRio.OpCodes;
using DorbeRio.Forms.Common.Setup;
using DataNetBase.Sensors;

namespace DorbeRio.Forms
{
    public abstract class GenericSetup
    {
        public delegate void WriteToConsoleDelegate(string Function, string Data);

        protected WriteToConsoleDelegate WriteToConsoleAux;

        protected DateTime DateTimeStamp;
        protected MicroXDevice DeviceInfo;
        protected string UID;
        protected SetupForm SetupFormView;

        protected EnableSetupDelegate EnableSetupAndRun;

        protected List<GenericSetupPage> SetupTabPages = new List<GenericSetupPage>();
        protected abstract bool supportsDisplay { get; }

        public GenericSetup(String UID, MicroXDevice DeviceInfo)
        {
            this.DeviceInfo = DeviceInfo;
            // Taken once at construction; later changes to the device clock are not reflected in
            // DateTimeStamp.
            DateTimeStamp = DeviceInfo.OpCodes.Setup.CurrentTime.ToDateTime();
            this.UID = UID;
        }

        public void InitializeDelegate(Delegate DelegateMethod)
        {
            // Compares the exact runtime type, so any delegate that is not an EnableSetupDelegate
            // is ignored silently and leaves EnableSetupAndRun unchanged.
            if (DelegateMethod.GetType() == typeof(EnableSetupDelegate))
            {
                EnableSetupAndRun = (EnableSetupDelegate)DelegateMethod;
            }
        }

        public abstract void PopulateDetails(String SerialNumber, String Comment);

        protected Properties PropertiesTabPage;
        protected Properties MultiPropertiesTabPage;
        protected MultiDetails MultiDetailsTagPage;
        protected ValvovikStyleSensors SensorsTabPage;

        protected abstract void PopulateMultiDetails();
        protected abstract void PopulateSetup();
        protected abstract void PopulateProperties(Properties PropertiesTabPage);
        protected abstract void PopulateSensors();
        protected abstract void PopulateDisplay();
        protected abstract void PopulateBoomerang();

        public void Close()
        {
            // A second call does nothing, because the form reference is already cleared. The
            // console callback is dropped only when a form existed.
            if (SetupFormView != null)
            {
                SetupFormView.Close();
                SetupFormView = null;
                // With the callback gone, later WriteToConsole calls do nothing.
                WriteToConsoleAux = null;
            }
        }
        public abstract void ShowDialog(bool Autorun, bool RunAfterSetup);
        public abstract void ShowDialog(GenericSetup[] GenericSetups, bool Autorun, bool RunAfterSetup);
        public abstract void ShowDialog(GenericSetup[] GenericSetups, bool Autorun, bool RunAfterSetup, SensorInformation SensorInfo);
        
        protected abstract void SetMultiSetupPages(GenericSetupPage[] SetupPages);

        internal abstract void Setup(bool RunDevice);

        protected abstract void PopulateSerialNumber();
        protected abstract void PopulateTimerRun();

        protected abstract void Download();
        protected abstract void Run();
        protected abstract void Stop();
        protected abstract void GetStatus();

        public void Invoke(Delegate method, params object[] args)
        {
            // Runs the delegate synchronously on the form's UI thread, so SetupFormView must
            // already be set.
            SetupFormView.Invoke(method, args);
        }

        protected virtual void addAdditionalTabPages()
        {

        }

        public void WriteToConsole(String Function, String Data)
        {
            // Console output is optional; nothing is written until a subclass assigns the
            // callback.
            if (WriteToConsoleAux != null)
            {
                WriteToConsoleAux(Function, Data);
            }
        }

        public virtual bool isMultiSetup
        {
            // A session counts as multi-setup only once a multi-properties page has been created.
            get { return MultiPropertiesTabPage != null; }
        }

        protected virtual bool supportsBoomerang
        {
            get
            {
                // Both the hardware and its firmware must report support; either flag false
                // disables it.
                return DeviceInfo.DeviceSupportsBoomerang && DeviceInfo.FWSupportsBoomerang;
            }
        }

        public Settings.ProtocolTypeEnum ProtocolType
        {
            // Falls back to None when the device has no opcode list, instead of dereferencing
            // null.
            get { return this.DeviceInfo.OpCodes == null ? Settings.ProtocolTypeEnum.None : this.DeviceInfo.OpCodes.ProtocolType; }
        }

        public bool InvokeRequired
        {
            // False when no form exists, so callers run directly rather than invoking through the
            // form.
            get { return SetupFormView != null && SetupFormView.InvokeRequired; }
        }

        public OpCodeList OpCodex
        {
            get { return this.DeviceInfo.OpCodes; }
        }
    }
}
