// Stand-in for the Krypton Toolkit enums that the program names (palette, style and mode choices).
using System;

namespace Krypton.Toolkit
{
    public enum InheritBool { Inherit, True, False }
    [Flags]
    public enum PaletteDrawBorders { None = 0, Top = 1, Bottom = 2, Left = 4, Right = 8, All = Top | Bottom | Left | Right, Inherit = 16 }
    public enum LabelStyle { NormalControl, NormalPanel, TitleControl, TitlePanel }
    public enum PaletteBackStyle { ButtonStandalone, ControlClient, PanelClient }
    public enum ButtonStyle { Standalone, Alternate, LowProfile }
    public enum PaletteRelativeAlign { Near, Center, Far, Inherit }
    public enum PaletteMode { Inherit, Global, Custom }
    public enum PaletteRibbonShape { Inherit, Office2007, Office2010 }
    public enum BasePaletteType { Custom }
}
