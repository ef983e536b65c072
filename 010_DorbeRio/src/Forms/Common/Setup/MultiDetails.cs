using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DataNetBase.Settings;
using DorbeRio.Devices;

namespace DorbeRio.Forms.Common.Setup
{
    /// <summary>
    /// In a setup of several loggers: one row per logger with its serial number and comment, which
    /// are written to each logger while everything else comes from the shared pages.
    /// </summary>
    public class MultiDetails : GenericSetupPage, ISetupControl
    {
        protected DataGridView DeviceGridView = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false };
        readonly List<MicroXDevice> Devices = new List<MicroXDevice>();

        public MultiDetails()
        {
            Text = SettingsFile.BaseSettings.GetString("MSG1913");
            Name = "MultiDetails";
            DeviceGridView.Columns.Add("SerialNumber", SettingsFile.BaseSettings.GetString("SerialNumber"));
            DeviceGridView.Columns.Add(SettingsFile.BaseSettings.GetString("MSG124"), SettingsFile.BaseSettings.GetString("MSG124"));
            Controls.Add(DeviceGridView);
        }

        /// <summary>Adds a row for the logger.</summary>
        public override void Initialize(MicroXDevice deviceInfo)
        {
            if (this.deviceInfo == null) base.Initialize(deviceInfo);
            Devices.Add(deviceInfo);
            DeviceGridView.Rows.Add(deviceInfo.SerialNumber.ToString(), deviceInfo.Comment);
        }

        /// <summary>Hands every row's serial number and comment to its logger.</summary>
        public void PopulateMultiDetails()
        {
            for (int i = 0; i < Devices.Count; i++)
                Devices[i].PopulateSetupDetails(Convert.ToString(DeviceGridView.Rows[i].Cells[0].Value), Convert.ToString(DeviceGridView.Rows[i].Cells[1].Value));
        }

        protected virtual bool ValidateSN(string SN, out string errMsg) { errMsg = "OK"; return true; }
        protected virtual bool ValidateComment(string Comment, out string errMsg) { errMsg = "OK"; return true; }

        public bool ValidateContent()
        {
            if (!ValidateSN() || !ValidateComment()) return false;
            foreach (DataGridViewRow row in DeviceGridView.Rows)
            {
                string errMsg;
                if (!ValidateSN(Convert.ToString(row.Cells[0].Value), out errMsg) || !ValidateComment(Convert.ToString(row.Cells[1].Value), out errMsg))
                {
                    MessageBox.Show(errMsg, SettingsFile.BaseSettings.ProductName);
                    return false;
                }
            }
            return true;
        }
    }
}
