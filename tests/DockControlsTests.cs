/*
 * Builds a MacDock on a throwaway form inside the shared MainWindowFixture and adds a DockItem for
 * each of the first two OEM modules. Each item gets a callback that records the module it is
 * handed. The second dock control is clicked by invoking the protected OnMouseClick, and the test
 * checks that the callback received the second module.
 */
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Tests
{
    // The README's library example, built on the program's UI thread (one UI thread a test process).
    public class DockControlsTests : IClassFixture<MainWindowFixture>
    {
        readonly MainWindowFixture W;
        public DockControlsTests(MainWindowFixture W) { this.W = W; }

        [Fact]
        public void A_click_on_a_dock_tile_switches_to_its_module()
        {
            var Modules = SysInfo.OEMInfo.melvetiaDataSuiteSuite.Take(2).ToList();
            SoftwareSpace.Software Switched = null;
            W.OnUI(() =>
            {
                using (var Form = new Form())
                {
                    var Dock = new DockControls.MacDock { Dock = DockStyle.Bottom, Height = 90 };
                    foreach (var Module in Modules) Dock.Add(new DockControls.DockItem(Module, sw => Switched = sw));
                    Form.Controls.Add(Dock);
                    Form.Show();
                    typeof(Control).GetMethod("OnMouseClick", BindingFlags.Instance | BindingFlags.NonPublic)
                        .Invoke(Dock.Controls[1], new object[] { new MouseEventArgs(MouseButtons.Left, 1, 10, 10, 0) });
                }
                return 0;
            });
            Assert.Same(Modules[1], Switched);
        }
    }
}
