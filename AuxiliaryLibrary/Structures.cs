using System.Runtime.InteropServices;

namespace AuxiliaryLibrary
{
    /// <summary>Windows WM_DEVICECHANGE message values and DEV_BROADCAST_* layouts (dbt.h).</summary>
    public partial class Structures
    {
        /// <summary>wParam of WM_DEVICECHANGE (DBT_*).</summary>
        public enum DeviceEvent
        {
            Arrival = 0x8000,
            RemoveComplete = 0x8004
        }

        /// <summary>dbch_devicetype (DBT_DEVTYP_*).</summary>
        public enum DeviceType
        {
            Port = 3
        }

        /// <summary>DEV_BROADCAST_HDR.</summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct BroadcastHeader
        {
            public int Size;
            public DeviceType Type;
            public int Reserved;
        }

        /// <summary>DEV_BROADCAST_PORT without its trailing dbcp_name: the name starts right after it.</summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct DEV_BROADCAST_PORT_Fixed
        {
            public int dbcp_size;
            public int dbcp_devicetype;
            public int dbcp_reserved;
        }
    }
}
