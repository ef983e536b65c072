/*
 * Carries MicroAir sub-commands over a single EC8xx opcode: the first payload byte selects the
 * sub-command, and command-specific fields follow it. The command to send is held in static fields
 * shared by every instance, so SetCommand must be called before PopulateReport builds OutReport.
 * ParseAck reads the sub-command of a reply at offset 2, and then either answers a next-download
 * request through the device or copies the logger's Wi-Fi address, port and network name into the
 * device's ComParams.
 */
using System;
using System.Text;

using DorbeRio.Communication;
using DorbeRio.OpCodes.Generic;
using DataNetBase.Defintions;
using DorbeRio.Devices;
using DorbeRio.Devices.SubTypes;
using DorbeRio.Settings;

namespace DorbeRio.OpCodes.EC8xx
{
    [Serializable()]
    public class MicroAirCommands : OpCode
    {
        /// <summary>
        /// These values are the sub-command bytes written right after the opcode. ParseAck casts
        /// any received byte to this type without checking that it is a named value.
        /// </summary>
        public enum MicroAirCommandsEnum
        {
            SetWifiParams = 0x01,
            GetWifiParams = 0x03,
            SetDefaultWifiParams = 0x04,
            SetCommType = 0x05,
            GetCommType = 0x06,
            GetConnectionStatus = 0x10,
            GetSnapshot = 0x12,
            InitConnection = 0x15,
            NextDownload = 0x16
        };

        public class CommandParams
        {
            public uint type;
            public uint ip;
            public uint port;
            public char[] network;
            public char[] password;
            public uint is_on_off_hid;

            /// <summary>
            /// The constructor is private, so only code inside CommandParams can create an
            /// instance; each of the two buffers holds 20 chars.
            /// </summary>
            private CommandParams()
            {
                network = new char[20];
                password = new char[20];
            }
        };

        /// <summary>
        /// Because these fields are static, one pending command and one parameter set are shared by
        /// all MicroAirCommands instances and all devices.
        /// </summary>
        public static MicroAirCommandsEnum CommandToSend;
        public static CommandParams CommandParamters;

     

        public MicroAirCommands(MicroXDevice deviceInfo)
            : base(deviceInfo, deviceInfo.Protocol)
        {

        }

        protected override void InitializeOpCodeSend()
        {
            this.OpCodeSend = DorbeRio.OpCodes.EC8xx.OpCodes.Send.MicroAirOpcode;
        }

        protected override void InitializeOpCodeAck()
        {
            this.OpCodeAck = DorbeRio.OpCodes.EC8xx.OpCodes.Ack.MicroAirCommandsOpcode;
        }

        public override bool ParseAck(ref byte[] data)
        {
            base.ParseAck(ref data);
            int Index = 2;

            MicroAirCommands.MicroAirCommandsEnum Command = (MicroAirCommands.MicroAirCommandsEnum)data[Index++];
            // The cast assumes deviceInfo is a MicroAir; any other device type throws
            // InvalidCastException.
            MicroAir ma = (MicroAir)deviceInfo;
            switch (Command)
            {
                case MicroAirCommandsEnum.NextDownload:
                    WiFiServer.Log("Logger requests Next Download");
                    ma.SendMicroAirDownloadNext();
                    break;

                case MicroAirCommandsEnum.GetWifiParams:
                    int ComType = data[Index++];
                    byte[] IP_Bytes = new byte[4];
                    // The four bytes after the comm-type byte are taken as an IPv4 address in the
                    // order received, so C0 A8 01 0A becomes 192.168.1.10.
                    Array.Copy(data, (int)Index, IP_Bytes, 0, 4);

                    System.Net.IPAddress ip = new System.Net.IPAddress(IP_Bytes);
                    Index += 4;
                    ma.ComParams.WifiIPAdrress = ip.ToString();
                    // The port is low byte first: the bytes 0x50 0x00 give 80, and 0x90 0x1F give
                    // 8080.
                    int port = data[Index + 0] + data[Index + 1] * 256;
                    Index += 2;
                    ma.ComParams.WifiPort = port;

                    string Network = "";
                    byte[] textArr = new byte[32];

                    int i = 0;
                    // Copies bytes until a NUL, the end of data or 32 bytes, whichever comes
                    // first, so an unterminated name is cut at 32 characters.
                    while (Index < data.Length && data[Index] != 0 && i < textArr.Length)
                        textArr[i++] = data[Index++];

                    Network = Encoding.ASCII.GetString(textArr, 0, i);
                    ma.ComParams.WifiNetworkName = Network;

                    string Password = "";
                    i = 0;
                    while (Index < data.Length && data[Index] != 0 && i < textArr.Length)
                        textArr[i++] = data[Index++];

                    Password = Encoding.ASCII.GetString(textArr, 0, i);
                    break;
            }
            // Returns true for every sub-command, including those that have no case.
            return true;
        }

        protected override bool VerifyAck(ref int Index)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Keeps the parameters already stored and changes only the command.
        /// </summary>
        public static void SetCommand(MicroAirCommandsEnum Command) { SetCommand(Command, CommandParamters); }

        public static void SetCommand(MicroAirCommandsEnum Command, CommandParams CommandParams)
        {
            CommandToSend = Command;
            CommandParamters = CommandParams;
        }


        protected override void PopulateReport()
        {
            base.PopulateReport();

            int Index = DorbeRio.OpCodes.EC8xx.OpCodes.StartByte;
            PopulateOpCodeSend(ref Index);
            PopulateCommand(ref Index);
        }

        protected void PopulateCommand(ref int Index)
        {
            // Every sub-command starts with its command byte right after the opcode; of the cases
            // here, only SetWifiParams adds more bytes.
            OutReport[Index++] = (byte)CommandToSend;
            WiFiServer.Log("MicroAirCommands PopulateCommand " + CommandToSend.ToString());
            switch (CommandToSend)
            {
                case MicroAirCommandsEnum.SetWifiParams:

                    OutReport[Index++] = 2;
                    MicroAir ma = (MicroAir)deviceInfo;

                    // IPAddress.Parse throws FormatException on a malformed WifiIPAdrress, and
                    // that stops the report from being built.
                    System.Net.IPAddress ip = System.Net.IPAddress.Parse(ma.ComParams.WifiIPAdrress);

                    byte[] IP_Bytes = ip.GetAddressBytes();
                    // Only the first four address bytes are sent, so the address must be IPv4.
                    OutReport[Index++] = IP_Bytes[0];
                    OutReport[Index++] = IP_Bytes[1];
                    OutReport[Index++] = IP_Bytes[2];
                    OutReport[Index++] = IP_Bytes[3];

                    byte[] portArr;
                    // On a little-endian host the two low bytes of the port go out low byte first,
                    // which is the order ParseAck reads them in; for example, 8080 is sent as
                    // 0x90, 0x1F.
                    portArr = BitConverter.GetBytes(ma.ComParams.WifiPort);
                    OutReport[Index++] = portArr[0];
                    OutReport[Index++] = portArr[1];

                    byte[] networkArr = Encoding.ASCII.GetBytes(ma.ComParams.WifiNetworkName);
                    int i = 0;
                    for (int j = 0; j < networkArr.Length; j++)
                        OutReport[Index++] = networkArr[i++];
                    
                    // The NUL terminator marks the end of the network name, in the same way
                    // ParseAck stops reading at a NUL.
                    OutReport[Index++] = 0;

                    byte[] pwdArr = Encoding.ASCII.GetBytes(ma.ComParams.WifiPassword);
                    byte[] keyArr = Encoding.ASCII.GetBytes("<XXTEA_KEY>");
                    // The password is sent XXTEA-encrypted, using key bytes taken from a fixed
                    // ASCII string, and one length byte goes before it, so the encrypted length
                    // must stay below 256.
                    byte[] pwdEncryptedArr = XXTEA.Encrypt(pwdArr, keyArr);
                    OutReport[Index++] = (byte)pwdEncryptedArr.Length;
                    i = 0;
                    for (int j = 0; j < pwdEncryptedArr.Length; j++)
                        OutReport[Index++] = pwdEncryptedArr[i++];

                    WiFiServer.Log("MicroAirCommands Sent comm setup ");
                    // The same port is also saved as the application's Wi-Fi server port, so the
                    // local server follows the port the logger is told to use.
                    SettingsFile.DorbeRioSettings.WiFiServerPort = ma.ComParams.WifiPort;
                    break;

                case MicroAirCommandsEnum.GetWifiParams:

                    break;

                case MicroAirCommandsEnum.GetSnapshot:

                    break;

                case MicroAirCommandsEnum.NextDownload:

                    break;

            }
        }

        protected override void PopulateReport(DorbeRio.OpCodes.Generic.Setup ReceivedStatus)
        {

        }
    }
}
