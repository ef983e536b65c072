/*
 * Checks the serial-number and comment cells of every row in the multi-device grid against ML1
 * limits. Each parameterless override walks DeviceGridView row by row and passes the cell text and
 * the right and bottom of the cell's content bounds to a check for a single value. The first row
 * that fails stops the walk and makes the override return false. A failing check brings this page
 * forward with SetupView.Show and shows a tooltip on the grid for 2000 ms.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DorbeRio.Forms.Common.Setup;
using DorbeRio.Settings;
using DorbeRio.Devices;
using DataNetBase.Settings;

namespace DorbeRio.Forms.ML1.Setup
{
    /// <summary>
    /// Summary description for MultiDetails.
    /// </summary>
    public class MultiDetails : Common.Setup.MultiDetails
    {
        public MultiDetails()
			: base()
        {
		}
       
        /// <summary>
        /// Validating the S.N column of all rows. (since view can't check itself)
        /// </summary>
        /// <returns>if all valid</returns>
        protected override bool ValidateSN()
        {
            foreach (DataGridViewRow curRow in DeviceGridView.Rows)
            {
                DataGridViewCell curCell = curRow.Cells["SerialNumber"];
                // Value.ToString() is called directly, so every SerialNumber cell must hold a
                // non-null value here.
                if (!ValidateSN(curCell.Value.ToString(), curCell.ContentBounds.Right, curCell.ContentBounds.Bottom))
                    return false;
            }
            return true;
        }
        protected bool ValidateSN(string SN, int x, int y)
        {
            #region ValidateSerialNumber
            // Outside production and support modes every serial number passes, so the length check
            // below applies only while one of those modes is on.
            if (!DorbeRio.Settings.SettingsFile.BaseSettings.ProductionMode && !DorbeRio.Settings.SettingsFile.BaseSettings.SupportMode)
                return true;
               
                // SNCut ends true only when Convert.ToUInt32 accepts the whole text; non-digit
                // text or a value above 4294967295 makes it throw, and SNCut stays false.
                bool SNCut = false;
                try
                {
                    UInt32 t = Convert.ToUInt32(SN);
                    SNCut = true;
                }
                catch (Exception e) { }

                // Only numeric text longer than SNLength fails; non-numeric text passes at any
                // length. If SNLength were 8, "123456789" would fail while "AB123456789" would
                // pass.
                if (SN.Length > DorbeRio.Devices.MicroLogDevice.SNLength
                    & SNCut)
                {
                    // The page is shown before the tooltip so the message appears over the grid;
                    // the text is MSG1345 followed by the length limit.
                    SetupView.Show(this);
                    ToolTipInfo.Show(DataNetBase.Settings.SettingsFile.BaseSettings.GetString("MSG1345") + DorbeRio.Devices.MicroLogDevice.SNLength.ToString(),
                        DeviceGridView as IWin32Window, x, y, 2000);
                    return false;
                }
            #endregion

            return true;
        }

        /// <summary>
        /// Validating the Comment column of all rows. (since view can't check itself)
        /// </summary>
        /// <returns>if all valid</returns>
        protected override bool ValidateComment()
        {
            foreach (DataGridViewRow curRow in DeviceGridView.Rows)
            {
                // The comment column is found by the text of MSG124, so the grid's column name
                // must equal that string.
                DataGridViewCell curCell = curRow.Cells[DataNetBase.Settings.SettingsFile.BaseSettings.GetString("MSG124")];
                if (!ValidateComment(curCell.Value.ToString(), curCell.ContentBounds.Right, curCell.ContentBounds.Bottom))
                    return false;
            }
            return true;
        }
        protected bool ValidateComment(string Comment, int x, int y)
        {
            #region ValidateComment
            // The limit is MicroLiteIDevice.CommentLength; a comment of exactly that length still
            // passes.
            if (Comment.Length > MicroLiteIDevice.CommentLength)
            {
                SetupView.Show(this); ToolTipInfo.Show(DataNetBase.Settings.SettingsFile.BaseSettings.GetString("MSG1346") + DorbeRio.Devices.MicroLiteIDevice.CommentLength.ToString(), DeviceGridView as IWin32Window, x, y, 2000);
                return false;
            }
            #endregion

            return true;
        }

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MultiDetails));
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
