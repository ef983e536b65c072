// Stand-in for Krypton's KryptonButton: a Windows Forms Button whose Values give its text and images.
using System.Drawing;
using System.Windows.Forms;

namespace Krypton.Toolkit
{
    public class ButtonImageStates
    {
        public Image ImageCheckedNormal { get; set; } public Image ImageCheckedPressed { get; set; }
        public Image ImageCheckedTracking { get; set; } public Image ImagePressed { get; set; }
        public Image ImageDisabled { get; set; } public Image ImageNormal { get; set; } public Image ImageTracking { get; set; }
    }

    public class ButtonValues
    {
        readonly ButtonBase owner;
        internal ButtonValues(ButtonBase owner) { this.owner = owner; }
        public Image Image { get => image; set { image = value; owner.Image = value; } }
        Image image;
        public string Text { get => owner.Text; set => owner.Text = value; }
        public ButtonImageStates ImageStates { get; } = new ButtonImageStates();
        public Color DropDownArrowColor { get; set; }
    }

    public class KryptonButton : Button
    {
        ButtonStyle buttonStyle;
        public KryptonButton()
        {
            Values = new ButtonValues(this);
            TextImageRelation = TextImageRelation.ImageBeforeText;
        }
        public ButtonValues Values { get; }
        public ButtonStyle ButtonStyle
        {
            get => buttonStyle;
            set { buttonStyle = value; FlatStyle = value == ButtonStyle.LowProfile ? FlatStyle.Flat : FlatStyle.Standard; FlatAppearance.BorderSize = value == ButtonStyle.LowProfile ? 0 : 1; }
        }
        /// <summary>
        /// In this stub these palettes are only stored and nothing reads them, while Krypton draws
        /// the button from them.
        /// </summary>
        public PaletteTriple StateCommon { get; } = new PaletteTriple();
        public PaletteTriple StateNormal { get; } = new PaletteTriple();
        public PaletteTriple StatePressed { get; } = new PaletteTriple();
        public PaletteTriple StateTracking { get; } = new PaletteTriple();
        public PaletteTriple OverrideDefault { get; } = new PaletteTriple();
        public PaletteTriple OverrideFocus { get; } = new PaletteTriple();

        /// <summary>
        /// Only ImagePressed is used from ImageStates, on mouse down; Krypton also shows the
        /// tracking, disabled and checked images.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (Values.ImageStates.ImagePressed != null) Image = Values.ImageStates.ImagePressed;
            base.OnMouseDown(e);
        }
        protected override void OnMouseUp(MouseEventArgs e)
        {
            Image = Values.Image;
            base.OnMouseUp(e);
        }
    }
}
