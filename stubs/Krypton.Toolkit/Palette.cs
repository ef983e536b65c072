// Stand-in for the Krypton palette and state objects: they keep the colours, fonts and styles set on them.
using System.ComponentModel;
using System.Drawing;

namespace Krypton.Toolkit
{
    /// <summary>
    /// These palette classes only hold what is set on them, and no control in this stub reads them,
    /// whereas Krypton controls take their colours, fonts and borders from them.
    /// </summary>
    public class PaletteBack { public Color Color1 { get; set; } public Color Color2 { get; set; } public InheritBool Draw { get; set; } public Image Image { get; set; } }
    public class PaletteBorder : PaletteBack { public PaletteDrawBorders DrawBorders { get; set; } }
    public class PaletteContentText { public Font Font { get; set; } public Color Color1 { get; set; } public Color Color2 { get; set; } public PaletteRelativeAlign TextH { get; set; } }
    public class PaletteContent { public PaletteContentText ShortText { get; } = new PaletteContentText(); public PaletteContentText LongText { get; } = new PaletteContentText(); }
    public class PaletteTriple
    {
        public PaletteBack Back { get; } = new PaletteBack();
        public PaletteBorder Border { get; } = new PaletteBorder();
        public PaletteContent Content { get; } = new PaletteContent();
    }

    public class KryptonPaletteButtonStyle
    {
        public PaletteTriple StateCommon { get; } = new PaletteTriple();
        public PaletteTriple OverrideDefault { get; } = new PaletteTriple();
        public PaletteTriple OverrideFocus { get; } = new PaletteTriple();
        public PaletteTriple StateCheckedNormal { get; } = new PaletteTriple();
        public PaletteTriple StateCheckedTracking { get; } = new PaletteTriple();
        public PaletteTriple StatePressed { get; } = new PaletteTriple();
        public PaletteTriple StateTracking { get; } = new PaletteTriple();
    }
    public class KryptonPaletteButtonStyles { public KryptonPaletteButtonStyle ButtonCommon { get; } = new KryptonPaletteButtonStyle(); public KryptonPaletteButtonStyle ButtonForm { get; } = new KryptonPaletteButtonStyle(); }
    public class KryptonPaletteHeaderStyle { public PaletteTriple StateCommon { get; } = new PaletteTriple(); }
    public class KryptonPaletteHeaderStyles { public KryptonPaletteHeaderStyle HeaderForm { get; } = new KryptonPaletteHeaderStyle(); public KryptonPaletteHeaderStyle HeaderPrimary { get; } = new KryptonPaletteHeaderStyle(); }

    public class PaletteRibbonBack
    {
        public Color BackColor1 { get; set; } public Color BackColor2 { get; set; } public Color BackColor3 { get; set; }
        public Color BackColor4 { get; set; } public Color BackColor5 { get; set; } public Color TextColor { get; set; }
    }
    public class PaletteRibbonGeneral
    {
        public Color GroupDialogDark { get; set; } public Color GroupDialogLight { get; set; }
        public Color GroupSeparatorDark { get; set; } public Color GroupSeparatorLight { get; set; }
        public Color QATButtonDarkColor { get; set; } public Color QATButtonLightColor { get; set; }
        public PaletteRibbonShape RibbonShape { get; set; }
        public Color TabRowBackgroundGradientFirstColor { get; set; } public Color TabRowBackgroundGradientRaftingDarkColor { get; set; }
        public Color TabRowBackgroundGradientRaftingLightColor { get; set; } public Color TabRowBackgroundSolidColor { get; set; }
        public Font TextFont { get; set; }
    }
    public class PaletteRibbonStates
    {
        public PaletteRibbonBack StateCommon { get; } = new PaletteRibbonBack();
        public PaletteRibbonBack StateNormal { get; } = new PaletteRibbonBack();
        public PaletteRibbonBack OverrideFocus { get; } = new PaletteRibbonBack();
    }
    public class KryptonPaletteRibbon
    {
        public PaletteRibbonGeneral RibbonGeneral { get; } = new PaletteRibbonGeneral();
        public PaletteRibbonStates RibbonGroupArea { get; } = new PaletteRibbonStates();
        public PaletteRibbonBack RibbonQATFullbar { get; } = new PaletteRibbonBack();
        public PaletteRibbonBack RibbonQATOverflow { get; } = new PaletteRibbonBack();
        public PaletteRibbonStates RibbonTab { get; } = new PaletteRibbonStates();
    }
    // The state set of one ribbon (StateCommon, StateNormal, StateTracking of KryptonRibbon).
    public class PaletteRibbonRedirect
    {
        public PaletteRibbonGeneral RibbonGeneral { get; } = new PaletteRibbonGeneral();
        public PaletteRibbonBack RibbonGroupBackArea { get; } = new PaletteRibbonBack();
        public PaletteRibbonBack RibbonGroupArea { get; } = new PaletteRibbonBack();
        public PaletteRibbonBack RibbonTab { get; } = new PaletteRibbonBack();
    }

    public class KryptonCustomPaletteBase : Component
    {
        public KryptonCustomPaletteBase() { }
        public KryptonCustomPaletteBase(IContainer container) { container?.Add(this); }
        /// <summary>
        /// The base palette and theme name are stored but never applied here, whereas Krypton
        /// builds the palette's values on the chosen base palette.
        /// </summary>
        public BasePaletteType BasePaletteType { get; set; }
        public KryptonPaletteButtonStyles ButtonStyles { get; } = new KryptonPaletteButtonStyles();
        public KryptonPaletteHeaderStyles HeaderStyles { get; } = new KryptonPaletteHeaderStyles();
        public KryptonPaletteRibbon Ribbon { get; } = new KryptonPaletteRibbon();
        public string ThemeName { get; set; }
        public InheritBool UseThemeFormChromeBorderWidth { get; set; }
    }
}
