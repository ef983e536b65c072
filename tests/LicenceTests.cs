/*
 * Exercises the licensing classes: looking up a module in the suite by product code, the starting
 * state of an unregistered module, a save and load round trip of the licence file, key checking
 * and machine keys, and registration refused by a local HTTP server. The server's URL is handed
 * over through the VALIDATA_URL environment variable. Tests that change shared state undo it
 * themselves.
 */
using System;
using System.Net;
using System.Net.Sockets;
using SoftwareSpace;
using SysInfo;
using ValidataSpace;
using Xunit;

namespace Tests
{
    // The licence parts as the program joins them: the melvetia DataSuite suite, its modules' Validata engine,
    // the licence file and the licence server stand-in (stubs/LicenceServer).
    public class LicenceTests
    {
        /// <summary>
        /// The product code is cast to byte for Get, which returns null when the suite has no
        /// module for it, as 118 expects.
        /// </summary>
        static Software Module(OEMInfo.Products code) { return OEMInfo.melvetiaDataSuiteSuite.Get((byte)code); }

        [Fact]
        public void SuiteFindsModuleByCode()
        {
            Assert.Equal("melvetia_cfr_module", Module(OEMInfo.Products.CFR).Description.Module.Name);
            Assert.Null(Module(OEMInfo.Products.COOLTRAK));
        }

        [Fact]
        public void UnregisteredModuleIsNotValid()
        {
            Software cfr = Module(OEMInfo.Products.CFR);
            // Welcome is the state before any trial or registration.
            Assert.Equal(Software.ValidationResult.Welcome, cfr.ActivationState);
            Assert.False(cfr.Valid);
        }

        [Fact]
        public void LicenceFileSavesAndLoadsBack()
        {
            // A unique prefix keeps the entry apart from others in the shared licence file, so it
            // can be found and removed again.
            string prefix = "Test" + Guid.NewGuid().ToString("N");
            LicenseFile file = null;
            // LoadLicenseFile fills the variable passed by ref.
            LicenseFile.LoadLicenseFile(ref file);
            file.AddReplace(new KeyInformation("melvetia", "DataSuite64", "A0", "1", prefix), new UserInformation { Company = "ACME" });
            file.SaveLicenseFile();

            LicenseFile loaded = null;
            LicenseFile.LoadLicenseFile(ref loaded);
            Assert.Equal("ACME", loaded[prefix].Value.Company);
            // Removing the test entry and saving leaves the file with the entries it had before.
            loaded.LicenseInfo.Remove(loaded[prefix].Key);
            loaded.SaveLicenseFile();
        }

        [Fact]
        public void CheckKeyRefusesWrongKey()
        {
            // A fixed key that the check is expected not to accept for this machine's identifier.
            Assert.False(Crypt.CheckKey("0123456789ab", new Identifiers().GetKey("m_datanet")));
        }

        [Fact]
        public void MachineKeyIsComputed()
        {
            string key = new Identifiers().GetKey("m_datanet");
            Assert.False(string.IsNullOrEmpty(key));
            // The same name gives the same key on each call, and a different name gives a
            // different key.
            Assert.Equal(key, new Identifiers().GetKey("m_datanet"));
            Assert.NotEqual(key, new Identifiers().GetKey("m_daqlink"));
        }

        [Fact]
        public void RegistrationIsRefusedByServer()
        {
            // Port 0 asks the system for a free port. The number is read and the listener stopped
            // so the HTTP server can bind to it.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            string url = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port + "/";
            free.Stop();
            HttpListener server = LicenceServer.Server.Start(url);
            // The registration code reads the server address from this variable.
            Environment.SetEnvironmentVariable("VALIDATA_URL", url);
            try
            {
                Software dataNet = Module(OEMInfo.Products.DATANET);
                string msg;
                // With true the serial number is refused and with false it is accepted. The
                // message is not checked.
                Assert.False(dataNet.AssignSerialNumber("1012345", true, out msg));
                Assert.True(dataNet.AssignSerialNumber("1012345", false, out msg));
                dataNet.FillUserDetails("ACME", "Ann", "ann@acme.example", "1", "US", "NY", "NYC", "10001", "Main St", "Food", false, "");
                Assert.False(dataNet.Register(out msg));
                // The server's refusal text reaches the caller unchanged.
                Assert.Equal("Registration refused", msg);
                Assert.False(dataNet.Activated);
            }
            finally
            {
                // The variable is cleared before the server stops, so later tests do not use this
                // address.
                Environment.SetEnvironmentVariable("VALIDATA_URL", null);
                server.Stop();
            }
        }
    }
}
