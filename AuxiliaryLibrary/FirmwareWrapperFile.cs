using System;
using System.Collections.Generic;
using System.IO;

namespace AuxiliaryLibrary
{
    /// <summary>One device's firmware image inside a firmware wrapper file.</summary>
    [Serializable]
    public partial class DeviceFirmwareInformation
    {
        public float FirmwareVersion;
        public byte[] FirmwareByteArray;
        public int FirmwareFirstMemoryAddress;
    }

    /// <summary>
    /// The firmware bundle shipped beside the program: the radio stack image and one image per device
    /// firmware name, stored encrypted and serialized (Tools.IO).
    /// </summary>
    [Serializable]
    public partial class FirmwareWrapperFile
    {
        public DateTime FirmwareDate;
        public byte[] StackByteArray;
        public Dictionary<string, DeviceFirmwareInformation> DeviceFirmwareList = new Dictionary<string, DeviceFirmwareInformation>();

        /// <summary>The bundle holds at least one image.</summary>
        public bool Valid { get { return StackByteArray != null || DeviceFirmwareList.Count > 0; } }

        /// <summary>The bundle in FileName, or null when the file is missing or unreadable.</summary>
        public static FirmwareWrapperFile LoadFirmwareWrapperFile(string FileName)
        {
            try
            {
                if (!File.Exists(FileName))
                    return null;
                using (Tools.IO FileIO = new Tools.IO(FileName, false))
                    return FileIO.DecryptAndDeserialize<FirmwareWrapperFile>();
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
