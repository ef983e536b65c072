// Stand-in for Measurement Studio's XY cursor and point annotation: positions on a plot's axes, drawn by the graph.
using System.ComponentModel;
using System.Drawing;
using System.Linq;

namespace NationalInstruments.UI
{
    public class XYCursor : GraphElement, ISupportInitialize
    {
        int index = -1;
        public XYPlot Plot { get => Get<XYPlot>(null) ?? Graph?.Plots.FirstOrDefault(); set => Set(value); }
        public double XPosition { get => Get(0.0); set => Set(value); }
        public double YPosition { get => Get(0.0); set => Set(value); }
        public bool Visible { get => Get(true); set => Set(value); }
        public Color Color { get => Get(Color.Black); set => Set(value); }
        public CursorSnapMode SnapMode { get => Get(CursorSnapMode.Floating); set => Set(value); }
        public PointStyle PointStyle { get => Get(PointStyle.None); set => Set(value); }
        public CursorCrosshairMode HorizontalCrosshairMode { get => Get(CursorCrosshairMode.HorizontalAndVertical); set => Set(value); }
        public CursorCrosshairMode VerticalCrosshairMode { get => Get(CursorCrosshairMode.HorizontalAndVertical); set => Set(value); }

        // Puts the cursor on the point at this index of its plot's data.
        public void MoveCursor(int index)
        {
            XYPlot plot = Plot;
            XPosition = plot.XData[index];
            YPosition = plot.YData[index];
            this.index = index;
        }

        // The index of the data point the cursor sits on, -1 when it floats.
        public int GetCurrentIndex() => index;

        internal void MoveFloating(double x, double y) { XPosition = x; YPosition = y; index = -1; }

        public void BeginInit() { }
        public void EndInit() { }
    }

    public class AnnotationCaptionAlignment
    {
        public AnnotationCaptionAlignment(BoundsAlignment alignment, float xOffset, float yOffset) { Alignment = alignment; XOffset = xOffset; YOffset = yOffset; }
        public BoundsAlignment Alignment { get; }
        public float XOffset { get; }
        public float YOffset { get; }
    }

    public abstract class XYAnnotation : GraphElement
    {
        public bool Visible { get => Get(true); set => Set(value); }
        public XAxis XAxis { get => Get<XAxis>(null) ?? Graph?.XAxes.FirstOrDefault(); set => Set(value); }
        public YAxis YAxis { get => Get<YAxis>(null) ?? Graph?.YAxes.FirstOrDefault(); set => Set(value); }
        public string Caption { get => Get(""); set => Set(value); }
        public Font CaptionFont { get => Get(SystemFonts.DefaultFont); set => Set(value); }
        public Color CaptionForeColor { get => Get(Color.Black); set => Set(value); }
        public AnnotationCaptionAlignment CaptionAlignment { get => Get(new AnnotationCaptionAlignment(BoundsAlignment.Auto, 0, 0)); set => Set(value); }
        public AnnotationInteractionMode InteractionMode { get => Get(AnnotationInteractionMode.None); set => Set(value); }
        public ShapeStyle ShapeStyle { get => Get(ShapeStyle.None); set => Set(value); }
        public bool ShapeVisible { get => Get(true); set => Set(value); }
    }

    public class XYPointAnnotation : XYAnnotation
    {
        public double XPosition { get => Get(0.0); set => Set(value); }
        public double YPosition { get => Get(0.0); set => Set(value); }
        public Color ArrowColor { get => Get(Color.Black); set => Set(value); }
        public ArrowStyle ArrowHeadStyle { get => Get(ArrowStyle.SolidTriangle); set => Set(value); }
        public float ArrowLineWidth { get => Get(1f); set => Set(value); }
    }
}
