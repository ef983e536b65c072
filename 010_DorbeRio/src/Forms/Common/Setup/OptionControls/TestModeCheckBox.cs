/*
 * Check box for the TestMode option with a fixed English caption rather than a settings string.
 * Validation always passes.
 */
using System.Windows.Forms;

namespace DorbeRio.Forms.Common.Setup.OptionControls
{
    public partial class TestModeCheckBox : CheckBox, IOptionControl
    {
        public TestModeCheckBox()
        {
            this.Text = "Test mode";
            this.Name = "TestModeCheckBox";
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.ResumeLayout(false);
        }
    }
}
