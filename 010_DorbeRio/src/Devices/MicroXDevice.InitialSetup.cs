namespace DorbeRio.Devices {
    using System;
    using System.IO;
    using System.Windows.Forms;
    using DataNetBase;
    using DataNetBase.Devices;
    using DataNetBase.Sensors;
    using DorbeRio.OpCodes;
    using static DorbeRio.Settings.SettingsFile;
    using SettingsFile = DorbeRio.Settings.SettingsFile;

    /// <summary>The MicroX members its callers use that the first part of the class does not hold.</summary>
    public abstract partial class MicroXDevice {
        public virtual APIResult SetMemorySize(OpCodeInvokerArgs args) { OpCodes.SetMemorySize.Run(); return APIResult.OK; }

        /// <summary>
        /// Sets the unit up from a template setup file: with autosetup active the unit joins the
        /// autosetup queue; otherwise the file in SetupFilePath, or one the user picks, is sent to
        /// the unit and its path handed back.
        /// </summary>
        public virtual DialogResult StartInitialSetupWizard(ref string SetupFilePath) {
            // The identification worker starts the wizard off the form's thread: it starts again on
            // that thread, where each family picks its own wizard.
            if (ParentForm != null && ParentForm.InvokeRequired) { ParentForm.Invoke(new MethodInvoker(StartInitialSetupWizard)); return DialogResult.None; }
            if (BaseSettings.AutosetupCheck.IsActive(this)) {
                autosetupQueue.Enqueue(this);
                return DialogResult.OK;
            }
            string path = SetupFilePath;
            if (string.IsNullOrEmpty(path) || !File.Exists(path)) {
                using (OpenFileDialog dialog = new OpenFileDialog { Filter = SettingsFile.SetupFileExtensionFullString, Title = DeviceTypeName + " [" + SerialNumber + "]" }) {
                    if (dialog.ShowDialog(ParentForm) != DialogResult.OK) return DialogResult.Cancel;
                    path = dialog.FileName;
                }
            }
            if (!Setup(SerialNumber.ToString(), path)) return DialogResult.Abort;
            SetupFilePath = path;
            return DialogResult.OK;
        }

        /// <summary>A MicroAir is built on the MicroLog PRO board, so it is flashed over USB-DFU the same way.</summary>
        public bool UpdateMicroAirFirmware(bool recoveryMode) {
            return UpdateMicrologPRO3Firmware(recoveryMode);
        }
    }
}
