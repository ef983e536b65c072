// Stand-in for Krypton's KryptonForm: a plain Windows Forms Form that keeps its palette settings.
using System.Windows.Forms;

namespace Krypton.Toolkit
{
    public class KryptonForm : Form
    {
        public KryptonCustomPaletteBase LocalCustomPalette { get; set; }
        public PaletteMode PaletteMode { get; set; }
        public bool UseThemeFormChromeBorderWidth { get; set; }
        // Krypton's close box: the form's control box stays, as the program never hides it.
        public bool CloseBox { get; set; } = true;
    }
}
