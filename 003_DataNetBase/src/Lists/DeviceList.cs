/*
 * Names the properties DeviceList.FindDevices reads by reflection; it indexes them by
 * (int)PropertyMatchEnum, so their order must follow that enum.
 */
using DataNetBase.Devices;

namespace DataNetBase.Lists
{
    internal class NOTHING
    {
        public NOTHING()
        {
        }
    }
}

namespace DataNetBase.Devices
{
    internal static class PropertyMatch
    {
        public static readonly string[] PropertyMatchStr = new string[] { "SerialNumber", "UID", "NetworkID", "Address",  "DeviceType" };
    }

}
