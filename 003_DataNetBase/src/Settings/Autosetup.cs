/*
 * Holds the autosetup file the user picked and its SetupFileID, and decides whether a connected
 * device matches it. Before a run, RunCheck shows a confirmation box on the UI thread unless the
 * user chose not to be asked again. During runs, ReportProgress forwards each status to the
 * registered delegate. It flags only the first success per serial number since the last
 * Initialize.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using DataNetBase.Production;
using DataNetBase.Devices;
using DataNetR3.Controls;

namespace DataNetBase.Settings
{
	/// <summary>
	/// Represents Autosetup struct. It is a little bit more complex than other settings because it contains also information about itself (this information id SetupFileID)
	/// </summary>
	public class Autosetup
	{
		private String _file;

		private ReportAutosetupProgressDelegate reportAutosetupProgress;

		private CheckedMessageBox checkedMessageBox = new CheckedMessageBox();

		private List<uint> SNs = new List<uint>();

		public Autosetup(){}

		public String File
		{
			get
			{
				return _file;
			}
			set
			{
				_file = value;
				// Every assignment, including the null set by Initialize, re-initializes the
				// confirmation box.
				checkedMessageBox.Initialize();
			}
		}
		public SetupFileID ID
		{
			get;
			set;
		}

		public Boolean Active
		{
			get
			{
				// A null file means no autosetup is selected, so IsActive is false for every
				// device.
				return File != null;
			}
		}

		public bool RunAfterSetup
		{
			get 
			{
				return checkedMessageBox.RunAfterSetup;
			}
		}

		public void Initialize()
		{
			File = null;
			ID = null;
			SNs.Clear();
		}

		public void Assign(AutosetupFileInfo autosetupFileInfo)
		{
			// Clearing first means that a null argument, whose access throws and is swallowed,
			// leaves the object inactive with no ID.
			Initialize();

			try
			{
				File = autosetupFileInfo.FileName;
				ID = autosetupFileInfo.ID;
			}
			catch { }
		}

		public Boolean RunCheck(Form parent)
		{
			Boolean returnValue = true;

			if (!checkedMessageBox.DontPromptAgain)
			{
				// Invoke runs the dialog on the form's thread and waits for it, so returnValue
				// holds its final value when it is read below; only Cancel gives false.
				parent.Invoke(new MethodInvoker(delegate
				{
					if (checkedMessageBox.ShowDialog(parent) == DialogResult.Cancel)
					{
						returnValue = false;
					}
				}));
			}

			return returnValue;
		}

		public void ReportProgress(GenericDevice deviceInfo, StatusEnum status)
		{
			// With no delegate registered nothing is recorded, so serial numbers seen then still
			// count as new later.
			if (reportAutosetupProgress != null)
			{
				Boolean safeToShowAndScrollToItem = false;
				if (status == StatusEnum.SUCCESS)
				{
					// A serial number's first SUCCESS since Initialize sets the flag; repeats and
					// other statuses pass false.
					if (!SNs.Contains(deviceInfo.SerialNumber))
					{
						safeToShowAndScrollToItem = true;
						SNs.Add(deviceInfo.SerialNumber);
					}
				}

				reportAutosetupProgress(deviceInfo, status, safeToShowAndScrollToItem);
			}
		}

		public void AssignReportProgressDelegate(ReportAutosetupProgressDelegate reportAutosetupProgress)
		{
			this.reportAutosetupProgress = reportAutosetupProgress;
		}

		public Boolean CompatibleWith(GenericDevice deviceInfo)
		{
			// Calls Equals on the device's ID with this ID as the argument, so the device side's
			// rule decides; a device with no ID throws.
			return deviceInfo.ID.Equals(this.ID);
		}

		public Boolean IsActive(GenericDevice deviceInfo)
		{
			if (Active)
			{
			   return this.CompatibleWith(deviceInfo);
			}

			return false;
		}

		internal static String GetText(StatusEnum status)
		{
			// Texts come from the base settings by key, and any value outside the three statuses
			// gives an empty string.
			switch (status)
			{
				case StatusEnum.PROCESSING:
					return SettingsFile.BaseSettings.GetString("DataManager_Devices_PROCESSING");
				case StatusEnum.FAILED:
					return SettingsFile.BaseSettings.GetString("DataManager_Devices_FAILED");
				case StatusEnum.SUCCESS:
					return SettingsFile.BaseSettings.GetString("DataManager_Devices_SUCCESS");
				default:
					return String.Empty;
			}
		}

		/// <summary>
		/// Started and Success share their values with PROCESSING and SUCCESS, so GetText and
		/// comparisons treat them the same.
		/// </summary>
		public enum StatusEnum
		{
			PROCESSING,
			FAILED,
			SUCCESS,
		    // Names other parts use.
		    Started = PROCESSING,
		    Success = SUCCESS
		}
	}
}
