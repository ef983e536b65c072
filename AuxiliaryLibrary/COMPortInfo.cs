using System;
using System.Collections.Generic;
using System.Management;
using System.Text.RegularExpressions;

namespace AuxiliaryLibrary
{
    /// <summary>A serial port of the machine: its name ("COM3") and its description.</summary>
    public partial class COMPortInfo
    {
        public string Name { get; set; }
        public string Description { get; set; }

        /// <summary>
        /// The ports WMI lists as Plug and Play devices named "... (COMn)"; where WMI isn't there, the
        /// names SerialPort.GetPortNames gives, each described by its own name.
        /// </summary>
        public static List<COMPortInfo> GetCOMPortsInfo()
        {
            List<COMPortInfo> Ports = new List<COMPortInfo>();
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                try
                {
                    using (ManagementObjectSearcher Searcher = new ManagementObjectSearcher("SELECT Caption FROM Win32_PnPEntity WHERE Caption LIKE '%(COM%'"))
                        foreach (ManagementObject Port in Searcher.Get())
                        {
                            string Caption = Convert.ToString(Port["Caption"]);
                            Match m = Regex.Match(Caption, @"\((COM\d+)\)");
                            if (m.Success)
                                Ports.Add(new COMPortInfo { Name = m.Groups[1].Value, Description = Caption });
                        }
                    return Ports;
                }
                catch (Exception)
                {
                    Ports.Clear();
                }
            }
            foreach (string Name in System.IO.Ports.SerialPort.GetPortNames())
                Ports.Add(new COMPortInfo { Name = Name, Description = Name });
            return Ports;
        }
    }
}
