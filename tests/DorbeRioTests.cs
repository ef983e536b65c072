/*
 * Tests of the logger protocol layer. A PicoLite's setup command is captured as bytes through a
 * replaced Send delegate and checked offset by offset. A MicroLite status reply built by hand is
 * fed to ParseAck and read back through the Status fields. A setup is written to an encrypted
 * setup file and read back with LoadSetup. PicoLite() builds a device whose opcode list and
 * sensors are set, in that order, before any opcode is used.
 */
using System;
using System.IO;
using AuxiliaryLibrary.Tools;
using DorbeRio.Devices;
using Xunit;
using OpCodeList = DorbeRio.OpCodes.OpCodeList;

namespace Tests
{
    public class DorbeRioTests
    {
        static PicoLiteDevice PicoLite()
        {
            var device = new PicoLiteDevice("pico");
            device.OpCodes = new DorbeRio.OpCodes.PicoLite.OpCodeList(device);
            device.SetDeviceSensors();
            return device;
        }

        // The setup a PicoLite is sent: opcode, mode flags, clock, interval in device units and the comment.
        [Fact]
        public void PicoLiteSetupIsBuiltIntoItsOpCodeBytes()
        {
            var device = PicoLite();
            byte[] sent = null;
            var setup = device.OpCodes.Setup;
            // Replacing Send captures the report that Run builds instead of writing it to a
            // device, so its bytes can be checked below.
            setup.Send = report => sent = report;
            setup.CyclicMode = true;
            setup.Fahrenheit = true;
            setup.Interval = 600;
            setup.Comment = "Cold room";
            setup.Run();

            Assert.Equal(0x11, sent[1]);
            Assert.Equal(0x02 | 0x08, sent[2]);
            var clock = new DorbeRio.OpCodes.PicoLite.Time();
            long index = 3;
            clock.Parse(sent, ref index);
            Assert.True(Math.Abs((clock.ToDateTime() - DateTime.Now).TotalSeconds) < 5);
            // The interval of 600 s goes out as minutes, low byte first: 600 / 60 = 10, so byte 11
            // holds 10 and byte 12 holds 0.
            Assert.Equal(600 / 60, sent[11] | sent[12] << 8);
            // The comment starts at offset 49, and 9 is the length of the comment set above.
            Assert.Equal("Cold room", System.Text.Encoding.ASCII.GetString(sent, 49, 9));
        }

        // A MicroLite status reply: run flags, interval, firmware, battery and alarm delay.
        [Fact]
        public void MicroLiteStatusPacketIsParsedIntoItsFields()
        {
            var device = new MicroLiteIIIDevice("ml3");
            // No firmware package beside the program (one left by a stopped run lacks this family).
            File.Delete(DataNetBase.Settings.SettingsFile.BaseSettings.FirmwareFilePath.Replace('\\', '/'));
            device.OpCodes = new DorbeRio.OpCodes.EC8xx.OpCodeList(device);
            device.SetDeviceSensors();
            // Offset 1 carries the opcode, as in the setup report above.
            byte[] reply = new byte[65];
            reply[1] = 0x21;
            reply[2] = 0x01 | 0x02 | 0x10;
            reply[3] = 0x01 | 0x02;
            // The expected 300 reads bytes 10 and 11 low byte first: 0x2C + 0x01 × 256 = 300.
            // Bytes 37 and 38 give the alarm delay high byte first: 0x01 × 256 + 0x2C = 300.
            reply[10] = 0x2C; reply[11] = 0x01;
            reply[37] = 0x01; reply[38] = 0x2C;
            // A major of 1 and a minor of 5 are expected as firmware 1.05.
            reply[40] = 1; reply[41] = 5;
            reply[43] = 87;
            device.OpCodes.Status.ParseAck(ref reply);

            var status = device.OpCodes.Status;
            Assert.True(status.RunMode && status.CyclicMode && status.StopOnKeyPress && !status.PushRun);
            Assert.True(status.InternalTemperatureSensorActive && status.InternalHumiditySensorActive);
            Assert.Equal(300, status.Interval);
            Assert.Equal(300, status.AlarmDelay);
            Assert.Equal(1.05f, status.FirmwareVersion);
            Assert.Equal(87, status.BatteryLevel);
        }

        // A setup saved to a file the way SaveDeviceConfiguration writes it loads back as a valid setup.
        [Fact]
        public void SetupFileSavesAndLoads()
        {
            var device = PicoLite();
            device.OpCodes.Setup.Interval = 120;
            device.OpCodes.Setup.Comment = "Freezer 2";
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + DorbeRio.Settings.SettingsFile.SetupFileExtension);
            using (IO io = new IO(path, false))
                io.EncryptAndSerialize((DorbeRio.OpCodes.EC8xx.OpCodeList)device.OpCodes);

            OpCodeList loaded;
            Assert.Equal(MicroXDevice.SetupStatusEnum.Valid, MicroXDevice.LoadSetup(path, device, out loaded));
            Assert.Equal(120, loaded.Setup.Interval);
            Assert.Equal("Freezer 2", loaded.Setup.Comment);
            // A path with no file behind it reports Missing rather than throwing.
            Assert.Equal(MicroXDevice.SetupStatusEnum.Missing, MicroXDevice.LoadSetup(path + ".none", device, out loaded));
            // Setting a unit up from a missing file is refused.
            Assert.False(device.Setup(path + ".none", false));
        }
    }
}
