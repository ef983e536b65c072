namespace DorbeRio.Forms.Common.Setup.OptionControls
{
	using System;
	using System.Windows.Forms;

	using DataNetBase.Defintions;
	using DataNetBase.Devices;

	using DorbeRio.Devices;
	using DorbeRio.Settings;

	public partial class MemorySizeOption
    {
		public MemorySizeInfo Value { get { return (MemorySizeInfo)this.MemorySizeComboBox.SelectedItem; } set { foreach (MemorySizeInfo memorySizeInfo in this.MemorySizeComboBox.Items) if (memorySizeInfo.Equals(value)) this.MemorySizeComboBox.SelectedItem = memorySizeInfo; } }

		#region Constructors
		#endregion

		#region Event Handlers

		private void MemorySizeOption_Load(object sender, EventArgs e)
		{
			this.MemorySizeComboBox.DataSource = deviceInfo.AvailableMemorySizes;
			this.MemorySizeComboBox.DisplayMember = "Name";
			this.MemorySizeComboBox.SelectedItem = deviceInfo.MemorySize;
		}
		#endregion

		#region Implementation of the interface ISetupOption
		DorbeRio.Devices.MicroXDevice.UnitFunctionalityEnum IOptionControl.Type => Devices.MicroXDevice.UnitFunctionalityEnum.MemorySize;

		bool IOptionControl.Checked { get => true; set { } }

		bool IOptionControl.Validate(out string errorMsg)
		{
			errorMsg = string.Empty;
			return true;
		}

		bool IOptionControl.Enabled { get => this.Enabled; set => this.Enabled = value; }

		void IOptionControl.Initialize(MicroXDevice device, IWin32Window parent)
		{
			this.Visible = (device is MicroLiteIIDevice) && (SettingsFile.BaseSettings.ProductionMode || SettingsFile.BaseSettings.SupportMode);
			this.parent = parent;
		}
		#endregion

		#region Private - variables
		private IWin32Window parent;
		private MicroXDevice deviceInfo;
		#endregion
	}
}
