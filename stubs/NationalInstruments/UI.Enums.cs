// Stand-in for the Measurement Studio graph enums and event types that the program names.
using System;

namespace NationalInstruments.UI
{
    public enum LineStyle { None, Solid }
    public enum PointStyle { None, SolidCircle, EmptyCircle }
    public enum YAxisPosition { Left, Right }
    public enum ColorPrecedence { UserDefinedColor }
    public enum CursorSnapMode { Floating, ToPlotData }
    public enum CursorCrosshairMode { None, HorizontalAndVertical }
    public enum ShapeStyle { None }
    public enum ArrowStyle { None, SolidTriangle }
    public enum LineStep { None, XYStep }
    public enum PlotFillMode { None, ToBase, Bins }
    public enum BoundsAlignment { Auto }
    public enum AnnotationInteractionMode { None }
    public enum FormatStringMode { Numeric, DateTime }
    [Flags]
    public enum GraphInteractionModes { None = 0, ZoomXY = 1, ZoomAroundPoint = 2, DragCursor = 4 }
    public enum GraphDefaultInteractionMode { None, ZoomXY, ZoomAroundPoint }

    public class ActionEventArgs : EventArgs { }
    public delegate void ActionEventHandler(object sender, ActionEventArgs e);
}
