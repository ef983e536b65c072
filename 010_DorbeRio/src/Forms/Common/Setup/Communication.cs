/*
 * Provides a setup page for choosing a WiFi or Bluetooth (BLE) connection and editing WiFi network
 * name, password, IP address and port. For a MicroAir device, Initialize fills the page: it writes
 * the settings-file port and this machine's IPv4 address into the device's ComParams, hides the
 * type choice and shows those values. Validating handlers keep focus in the port and IP boxes
 * until their text parses, which GetWifiParams depends on when it parses the port.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Net;
using System.Net.Sockets;

using wclBluetooth;

using DorbeRio.Devices;
using DorbeRio.Devices.SubTypes;
using DorbeRio.Settings;
using static DorbeRio.Devices.DeviceTypes;

namespace DorbeRio.Forms.Common.Setup
{
	public partial class Communication : GenericSetupPage, ISetupControl
    {

		public Communication()
		{
			InitializeComponent();

			this.Text = "Connection";
		}

        public bool ValidateContent()
        {
            return true;
        }

        public override void Initialize(MicroXDevice deviceInfo)
        {
            base.Initialize(deviceInfo);
            // Only MicroAir devices are filled in here; other device types keep the designer
            // defaults for every control.
            if( deviceInfo.DeviceType == Enums.MicroAir )
            {
                MicroAir airInfo = (MicroAir)deviceInfo;

                // This runs before the radio buttons are hidden; WIFIGroup is enabled again once
                // they are hidden, whatever the device's saved type.
                SetConnectionType(airInfo.SettingsConnectionType);

                // These lines change the device object itself, so any saved WiFi port and address
                // are replaced by local values before they are shown.
                airInfo.ComParams.WifiPort = SettingsFile.DorbeRioSettings.WiFiServerPort;
                // GetLocalIPAddress throws when the host has no IPv4 address, so Initialize fails
                // and the fields are never filled.
                airInfo.ComParams.WifiIPAdrress = GetLocalIPAddress().ToString();
                WIFIRadioButton.Visible = false;
                BluetoothRadioButton.Visible = false;
                WIFIGroup.Enabled = true;
                commSelectLabel.Text = "Set WiFi Connection";
                SetWifiParams(airInfo.ComParams.WifiNetworkName, airInfo.ComParams.WifiPassword,
					airInfo.ComParams.WifiIPAdrress, airInfo.ComParams.WifiPort);
            }
        }
        #region event handlers
        /// <summary>
        /// Sets appropriate controls based on condition
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WIFIRadioButton_Click(object sender, EventArgs e)
        {
            WIFIGroup.Enabled = true;
        }

        private void BluetoothRadioButton_Click(object sender, EventArgs e)
        {
            WIFIGroup.Enabled = false;
        }



        private void PortTextBox_Validating(object sender, CancelEventArgs e)
        {
            int port;
            // Checks only that the text is an Int32; for example "80a" cancels and keeps focus,
            // while "8080" passes.
            bool ret = int.TryParse(PortTextBox.Text, out port);
            if (!ret)
            {
                PortTextBox.Focus();
                e.Cancel = true;
            }
        }

        private void IPTextBox_Validated(object sender, EventArgs e)
        {

        }

        private void IPTextBox_Validating(object sender, CancelEventArgs e)
        {
            

            IPAddress ip;
            string strIP = IPTextBox.Text;
            bool ret = IPAddress.TryParse(strIP, out ip);
            if (!ret)
            {
                IPTextBox.Focus();
                e.Cancel = true;
            }
        }
        #endregion
        /// <summary>
        /// BLE is returned whenever WiFi is not checked, including when neither button is checked.
        /// </summary>
        public MicroXDevice.ConnectionTypeEnum GetConnectionType()
        {
            if (WIFIRadioButton.Checked)
                return MicroXDevice.ConnectionTypeEnum.WiFi;
            else
                return MicroXDevice.ConnectionTypeEnum.BLE;
        }

        public void SetConnectionType(MicroXDevice.ConnectionTypeEnum connectiontype)
        {
            if (connectiontype == MicroXDevice.ConnectionTypeEnum.WiFi)
            {
                WIFIGroup.Enabled = true;
                WIFIRadioButton.Checked = true;
                BluetoothRadioButton.Checked = false;
            }
            else
            {
                WIFIGroup.Enabled = false;
                WIFIRadioButton.Checked = false;
                BluetoothRadioButton.Checked = true;
            }
        }

        public void GetWifiParams(ref string networkName, ref string networkPass, ref string ipAddress, ref int port)
        {
            networkName = NetworkTextBox.Text;
            networkPass = PasswordTextBox.Text;
            ipAddress = IPTextBox.Text;
            // int.Parse throws FormatException on non-numeric text, for example text set in code
            // without passing through PortTextBox_Validating.
            port = int.Parse(PortTextBox.Text);
        }

        public void SetWifiParams(string networkName, string networkPass, string ipAddress, int port)
        {
            NetworkTextBox.Text = networkName;
            PasswordTextBox.Text = networkPass;
            IPTextBox.Text = ipAddress;
            PortTextBox.Text = port.ToString();
        }

        /// <summary>
        /// Returns the first IPv4 entry in the order DNS lists this host's addresses, skipping IPv6
        /// entries such as "::1".
        /// </summary>
        public IPAddress GetLocalIPAddress()
        {
            IPHostEntry host;
            host = Dns.GetHostEntry(Dns.GetHostName());
            foreach (IPAddress ip in host.AddressList)
            {
                if (ip.AddressFamily == AddressFamily.InterNetwork)
                {
                    return ip;
                }
            }
            throw new Exception("No network adapters with an IPv4 address in the system!");
        }
    }
}
