// Stand-in for Krypton's KryptonTaskDialog: shows its title, instruction and content in a message box.
using System.ComponentModel;
using System.Windows.Forms;

namespace Krypton.Toolkit
{
    public class KryptonTaskDialog : Component
    {
        public string WindowTitle { get; set; }
        public string MainInstruction { get; set; }
        public string Content { get; set; }
        public MessageBoxButtons CommonButtons { get; set; } = MessageBoxButtons.OK;
        public MessageBoxIcon Icon { get; set; }
        public DialogResult ShowDialog(IWin32Window owner = null) =>
            MessageBox.Show(owner, string.IsNullOrEmpty(MainInstruction) ? Content : MainInstruction + "\n\n" + Content, WindowTitle, CommonButtons, Icon);
    }
}
