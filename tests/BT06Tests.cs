/*
 * Drives the running main window from a worker thread. It imports a logger file from a temporary
 * phone folder and answers the two message boxes the import shows. It then uses the map's Connect,
 * Deactivate and Activate items and waits until the device and the BT06 logger object agree on the
 * link's state. Every touch of a form goes through Host.Form.Invoke or BeginInvoke, because forms
 * belong to the UI thread. The test and Answer share Answered, so each box is answered only once.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using DorbeRio.Devices;
using DorbeRioLoggers;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Tests in one xUnit collection never run in parallel, so the shared host and its main window
    /// serve one test at a time.
    /// </summary>
    [Collection("DorbeRio")]
    public class BT06Tests
    {
        readonly DorbeRioHost Host;
        public BT06Tests(DorbeRioHost host) { Host = host; }

        /// <summary>
        /// Holds forms already handled, plus forms that were open before the import; Answer skips
        /// all of them.
        /// </summary>
        readonly List<Form> Answered = new List<Form>();

        /// <summary>Answers the next message box the main window opens with OK; returns its text.</summary>
        string Answer()
        {
            // The search runs on the UI thread. It skips any box still open from an earlier Answer
            // call or from before the import, so no box is picked twice.
            Form Box = DorbeRioHost.Until(() => (Form)Host.Form.Invoke((Func<Form>)(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm" && !Answered.Contains(f)))));
            Assert.NotNull(Box);
            Answered.Add(Box);
            // Setting DialogResult on a modal form closes it. The text is read from the box's
            // private field in the same UI call, before the box goes away.
            return (string)Host.Form.Invoke((Func<string>)(() => { Box.DialogResult = DialogResult.OK; return (string)Box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Box); }));
        }

        [Fact]
        public void A_BT06_imported_from_the_phone_connects_over_Bluetooth_and_the_map_deactivates_and_activates_it()
        {
            string Phone = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()), Samples = Path.Combine(Phone, "Phone", "Downloads", "melvetia_samples");
            Directory.CreateDirectory(Samples);
            // A phone file names its logger by serial number and logger type (records of an id, a length and the value).
            using (BinaryWriter File = new BinaryWriter(System.IO.File.Create(Path.Combine(Samples, "bt06.ds3"))))
                foreach (var Record in new[] { new { Id = 100, Value = Encoding.ASCII.GetBytes("41000007") }, new { Id = 101, Value = BitConverter.GetBytes((int)DeviceTypes.Enums.BT06) }, new { Id = 119, Value = Encoding.ASCII.GetBytes("Cold room") } })
                { File.Write(Record.Id); File.Write(Record.Value.Length); File.Write(Record.Value); }
            Environment.SetEnvironmentVariable("MEDIADEVICES_PHONE", Phone);
            Environment.SetEnvironmentVariable("public", AuxiliaryLibrary.Utilities.AllUsersPath);
            Environment.SetEnvironmentVariable("allusersprofile", AuxiliaryLibrary.Utilities.AllUsersPath);
            using (BT06 Logger = new BT06("41000007", 0x41000007))
                try
                {
                    Environment.SetEnvironmentVariable("WCL_BLE_STANDIN", Logger.Endpoint);
                    MethodInfo Import = Host.Form.GetType().GetMethod("OnRibbonImportMobile", BindingFlags.Instance | BindingFlags.NonPublic);
                    // Without this, forms that were open before the import would be taken for its
                    // message boxes.
                    Answered.AddRange((List<Form>)Host.Form.Invoke((Func<List<Form>>)(() => Application.OpenForms.Cast<Form>().ToList())));
                    // BeginInvoke returns at once, because the handler blocks inside its modal
                    // boxes. Invoke would hold this thread, and this thread is the only one that
                    // answers those boxes.
                    Host.Form.BeginInvoke((Action)(() => Import.Invoke(Host.Form, new object[] { Host.Form, EventArgs.Empty })));
                    // The first box's text is not checked; the second box must report success.
                    Answer();
                    Assert.Equal("Data imported successfully.", Answer());
                    // The device is looked up by the serial number written into the phone file.
                    BT06Device Device = Host.Added<BT06Device>(41000007);
                    // The map's Connect item on the logger's icon.
                    Host.ClickMapItem(Device, "connectToolStripMenuItem");
                    Assert.True(DorbeRioHost.Until(() => Device.BluetoothConnected && !Device.Offline && Logger.Connected));
                    // Deactivate frees its slot: the link to the logger closes; Activate connects it again.
                    Host.ClickMapItem(Device, "deactivateToolStripMenuItem");
                    Assert.True(DorbeRioHost.Until(() => !Logger.Connected && !Device.ActiveDevice && Device.Offline, 10));
                    Host.ClickMapItem(Device, "activateToolStripMenuItem");
                    Assert.True(DorbeRioHost.Until(() => Logger.Connected && Device.BluetoothConnected && Device.ActiveDevice));
                }
                finally
                {
                    // Cleared so that later tests in the collection start without these variables.
                    // The logger is disposed after this block, when the using statement ends.
                    foreach (string Name in new[] { "MEDIADEVICES_PHONE", "public", "allusersprofile", "WCL_BLE_STANDIN" }) Environment.SetEnvironmentVariable(Name, null);
                    Directory.Delete(Phone, true);
                }
        }
    }
}
