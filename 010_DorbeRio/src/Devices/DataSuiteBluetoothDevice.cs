namespace DorbeRio.Devices
{
    /// <summary>
    /// Represents a device detected by and available via bluetooth.
    /// </summary>
    public class DataSuiteBluetoothDevice
    {
        public long Address;
        public string Addres_string;
        public string Name;
        /// <summary>
        /// Name starts empty so display and comparison code never sees null before discovery fills
        /// it in; Address and Addres_string stay at their defaults.
        /// </summary>
        public DataSuiteBluetoothDevice()
        {
            Name = "";
        }
    }
}
