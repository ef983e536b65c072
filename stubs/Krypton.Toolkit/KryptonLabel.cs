// Stand-in for Krypton's KryptonLabel: a Windows Forms Label whose Values.Text is its text.
using System.Windows.Forms;

namespace Krypton.Toolkit
{
    public class LabelValues
    {
        readonly Label owner;
        internal LabelValues(Label owner) { this.owner = owner; }
        public string Text { get => owner.Text; set => owner.Text = value; }
    }

    public class KryptonLabel : Label
    {
        public KryptonLabel() { Values = new LabelValues(this); AutoSize = true; }
        public LabelValues Values { get; }
        /// <summary>
        /// Style and palettes are only stored here; Krypton draws the label from them.
        /// </summary>
        public LabelStyle LabelStyle { get; set; }
        public PaletteContent StateCommon { get; } = new PaletteContent();
        public PaletteContent StateNormal { get; } = new PaletteContent();
    }
}
