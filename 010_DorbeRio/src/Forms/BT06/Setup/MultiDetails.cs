/*
 * Multi-device details page for BT06 that replaces the serial-number and comment checks. The
 * parameterless validators always pass. The string versions check content and length against the
 * MicroLogDevice limits.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;


using DorbeRio.Settings;
using DorbeRio.Devices;

namespace DorbeRio.Forms.BT06.Setup
{
	public partial class MultiDetails : DorbeRio.Forms.Common.Setup.MultiDetails
	{
		public MultiDetails()
			: base()
		{
		}

		protected override bool ValidateSN()
		{
			return true;
		}

		protected override bool ValidateSN(string SN, out string errMsg)
		{
			// Outside both production and support mode, any serial number is accepted without
			// further checks.
			if (!SettingsFile.BaseSettings.ProductionMode && !SettingsFile.BaseSettings.SupportMode)
			{
				errMsg = "PRODUCTION MODE";
				return true;
			}
			try
			{
				// Convert.ToUInt32 throws on non-digits and on values above 4294967295, so for
				// example "12A" fails here.
				UInt32 testSN = Convert.ToUInt32(SN);
			}
			catch
			{
				errMsg = "Serial number must consist of digits alone";
				return false;
			}
			// The length is tested only after the digit test passes.
			if (SN.Length > MicroLogDevice.SNLength)
			{
				SetupView.Show(this);
				errMsg = "Serial Number exceeds the maximum length of " + MicroLogDevice.SNLength;
				return false;
			}
			else
			{
				errMsg = "OK";
				return true;
			}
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
			else
			{
				errMsg = "OK";
				return true;
			}
		}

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
