/*
 * Holds the fields of a WiFi and power-saving command for a MicroAir device, marked serializable.
 * The constructor creates fixed 20-character network and password arrays and sets power saving to
 * Off.
 */
using DataNetBase.Devices;
using DorbeRio.Communication;
using DorbeRio.Devices;
using DorbeRio.Devices.SubTypes;
using System;

namespace DorbeRio.OpCodes.EC8xx
{
    [Serializable]
    public class CommandParams
    {


        public UInt32 type;
        public UInt32 ip;
        public UInt32 port;
        public char[] network;
        public char[] password;
        public UInt32 is_on_off_hid;

        public MicroAir.PowerSavingModes PowerSavingMode;
        public Int32 PowerSavingConnectParam;
        /// <summary>
        /// Defaults: a power-saving response is expected, and the sleep time is 30.
        /// </summary>
        public bool PowerSavingResponse = true;
        public int PowerSavingSleepTime = 30;

        public CommandParams()
        {
            network = new char[20];
            password = new char[20];
            PowerSavingMode = MicroAir.PowerSavingModes.Off;
        }
    }
}
