/*
 * Checks the serial number and comment typed in for a multi-device setup against the device
 * limits, returning a message through an out parameter.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
namespace DorbeRio.Forms.EC8xx.Setup
{
    public class MultiDetails : Common.Setup.MultiDetails
    {
        public MultiDetails()
        {
        }

        /// <summary>
        /// The parameterless overloads always succeed; the real checks are in the overloads that
        /// take the text.
        /// </summary>
        protected override bool ValidateSN() { return true; }
        protected override bool ValidateSN(string SN, out string errMsg)
        {
            // Outside production and support modes the serial number is not checked at all, and
            // success is reported with this message.
            if(!Settings.SettingsFile.BaseSettings.ProductionMode && !Settings.SettingsFile.BaseSettings.SupportMode)
            {
                errMsg = "PRODUCTION MODE";
                return true;
            }

            // Convert.ToUInt32 throws on text such as "12ab" and on numbers above 4294967295 or
            // below zero, so those fail here before the length check.
            try { UInt32 temp = Convert.ToUInt32(SN); }
            catch
            {
                errMsg = "Serial number must consist of digits alone";
                return false;
            }
            // Only numeric text reaches this length check; the setup view is brought forward so
            // the user sees the rejected field.
            if (SN.Length > Devices.MicroLogDevice.SNLength)
            {
                SetupView.Show(this);
                errMsg = "Serial Number exceeds the maximum length of " + Devices.MicroLogDevice.SNLength.ToString();
                return false;
            }

            errMsg = "OK";
            return true;
        }

        protected override bool ValidateComment() { return true; }
        protected override bool ValidateComment(string Comment, out string errMsg)
        {
            // A comment of exactly CommentLength characters is still accepted.
            if (Comment.Length > Devices.MicroLogDevice.CommentLength)
            {
                SetupView.Show(this);
                errMsg = "Comment exceeds the maximum length of " + Devices.MicroLogDevice.CommentLength.ToString();
                return false;
            }

            errMsg = "OK";
            return true;
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MultiDetails));
            this.SuspendLayout();
            // 
            // MultiDetails
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "MultiDetails";
            this.ResumeLayout(false);
        }

    }
}
