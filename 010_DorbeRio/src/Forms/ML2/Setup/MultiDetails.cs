/*
 * ML2 multi-setup details page that checks serial numbers and comments against MicroLogDevice's
 * length limits.
 */
using DorbeRio.Devices;
using DorbeRio.Settings;
using System;
using System.ComponentModel;

namespace DorbeRio.Forms.ML2.Setup
{
    public class MultiDetails : Common.Setup.MultiDetails
    {
        public MultiDetails()
        {
        }

        /// <summary>
        /// The parameterless checks always pass; the overloads that return an error message do the
        /// work.
        /// </summary>
        protected override bool ValidateSN()
        {
            return true;
        }

        protected override bool ValidateSN(string SN, out string errMsg)
        {
            // Outside production and support mode, every serial number passes.
            if (!SettingsFile.BaseSettings.ProductionMode && !SettingsFile.BaseSettings.SupportMode)
            {
                errMsg = "PRODUCTION MODE";
                return true;
            }

            // Convert.ToUInt32 rejects non-digits and values above UInt32.MaxValue, so "00123"
            // passes and only its length of 5 is then checked.
            try { Convert.ToUInt32(SN); }
            catch
            {
                errMsg = "Serial number must consist of digits alone";
                return false;
            }

            if (SN.Length > MicroLogDevice.SNLength)
            {
                // Only the length failures bring this page forward before returning.
                SetupView.Show(this);

                errMsg = "Serial Number exceeds the maximum length of " + MicroLogDevice.SNLength;
                return false;
            }

            errMsg = "OK";
            return true;
        }

        protected override bool ValidateComment()
        {
            return true;
        }

        protected override bool ValidateComment(string Comment, out string errMsg)
        {
            if (Comment.Length > MicroLogDevice.CommentLength)
            {
                SetupView.Show(this);

                errMsg = "Comment exceeds the maximum length of " + MicroLogDevice.CommentLength;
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
