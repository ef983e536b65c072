/*
 * Shows a modal question with two check boxes plus OK and Cancel, building the form fresh and
 * disposing it on each call. The two answers are read back into properties after the dialog
 * closes, whichever button closed it, and they stay until Initialize clears them.
 */
using System.Drawing;
using System.Windows.Forms;
using DataNetBase.Settings;

namespace DataNetR3.Controls
{
    /// <summary>
    /// Asks before an autosetup file is applied: OK goes on, Cancel stops. The "run after setup" and
    /// "don't prompt again" answers are kept until Initialize. The dialog is built only when shown.
    /// </summary>
    public class CheckedMessageBox
    {
        /// <summary>
        /// Only ShowDialog and Initialize change these.
        /// </summary>
        public bool RunAfterSetup { get; private set; }
        public bool DontPromptAgain { get; private set; }

        public void Initialize()
        {
            RunAfterSetup = false;
            DontPromptAgain = false;
        }

        public DialogResult ShowDialog(IWin32Window parent)
        {
            using (Form Dialog = new Form())
            {
                Label MessageLabel = new Label { Text = SettingsFile.BaseSettings.GetString("Apply the autosetup file to the new device?"), Bounds = new Rectangle(12, 9, 260, 30) };
                // This box starts from the previous answer, so a second call remembers it; the
                // don't-prompt box always starts cleared.
                CheckBox RunCheckBox = new CheckBox { Text = SettingsFile.BaseSettings.GetString("Run after setup"), Checked = RunAfterSetup, Bounds = new Rectangle(12, 45, 260, 20) };
                CheckBox DontPromptCheckBox = new CheckBox { Text = SettingsFile.BaseSettings.GetString("Don't prompt again"), Bounds = new Rectangle(12, 70, 260, 20) };
                Button OKButton = new Button { Text = SettingsFile.BaseSettings.GetString("OK"), DialogResult = DialogResult.OK, Bounds = new Rectangle(116, 100, 75, 23) };
                Button CancelButton = new Button { Text = SettingsFile.BaseSettings.GetString("Cancel"), DialogResult = DialogResult.Cancel, Bounds = new Rectangle(197, 100, 75, 23) };
                Dialog.Controls.AddRange(new Control[] { MessageLabel, RunCheckBox, DontPromptCheckBox, OKButton, CancelButton });
                // Enter acts as OK and Escape acts as Cancel.
                Dialog.AcceptButton = OKButton;
                Dialog.CancelButton = CancelButton;
                Dialog.Text = SettingsFile.BaseSettings.ProductName;
                Dialog.FormBorderStyle = FormBorderStyle.FixedDialog;
                Dialog.StartPosition = FormStartPosition.CenterParent;
                Dialog.ClientSize = new Size(284, 135);
                DialogResult Result = Dialog.ShowDialog(parent);
                // Read inside the using block, before the form and its controls are disposed.
                // Cancel or closing the window still records both boxes.
                RunAfterSetup = RunCheckBox.Checked;
                DontPromptAgain = DontPromptCheckBox.Checked;
                return Result;
            }
        }
    }
}
