// Stand-in for Measurement Studio's graph elements, ranges, label formats and axes (scales, divisions, custom divisions).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using NationalInstruments.UI.WindowsForms;

namespace NationalInstruments.UI
{
    // Keeps each setting set on it and redraws the graph it belongs to when one changes.
    public abstract class GraphElement : Component
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        internal ScatterGraph graph;
        internal GraphElement Parent;
        internal ScatterGraph Graph => graph ?? Parent?.Graph;
        protected T Get<T>(T fallback, [CallerMemberName] string name = null) => values.TryGetValue(name, out var v) ? (T)v : fallback;
        protected void Set<T>(T value, [CallerMemberName] string name = null) { values[name] = value; Changed(); }
        internal void Changed() => Graph?.Invalidate();
    }

    public class GraphElementCollection<T> : Collection<T> where T : GraphElement
    {
        readonly ScatterGraph graph;
        internal GraphElementCollection(ScatterGraph graph) { this.graph = graph; }
        public void AddRange(T[] items) { foreach (var item in items) Add(item); }
        protected override void InsertItem(int index, T item) { item.graph = graph; base.InsertItem(index, item); graph.Invalidate(); }
    }

    public class Range
    {
        public Range(double minimum, double maximum) { Minimum = minimum; Maximum = maximum; }
        public double Minimum { get; }
        public double Maximum { get; }
    }

    public class FormatString
    {
        public FormatString(FormatStringMode mode, string format) { Mode = mode; Format = format; }
        public FormatStringMode Mode { get; }
        public string Format { get; }
        public string FormatValue(double value) => Mode == FormatStringMode.DateTime
            ? ((DateTime)DataConverter.Convert(value, typeof(DateTime))).ToString(Format) : value.ToString(Format);
    }

    public class AxisCustomDivision
    {
        public AxisCustomDivision(double value, string text) { Value = value; Text = text; }
        public double Value { get; }
        public string Text { get; }
    }

    public class AxisCustomDivisionCollection : Collection<AxisCustomDivision>
    {
        readonly GraphElement owner;
        internal AxisCustomDivisionCollection(GraphElement owner) { this.owner = owner; }
        protected override void InsertItem(int index, AxisCustomDivision item) { base.InsertItem(index, item); owner.Changed(); }
        protected override void ClearItems() { base.ClearItems(); owner.Changed(); }
    }

    public class ScaleDivisions : GraphElement
    {
        readonly bool major;
        internal ScaleDivisions(bool major) { this.major = major; }
        // Used when the scale's AutoSpacing is off; 0 draws no divisions.
        public double Interval { get => Get(0.0); set => Set(value); }
        public Color TickColor { get => Get(Color.Black); set => Set(value); }
        public bool TickVisible { get => Get(major); set => Set(value); }
        public Color GridColor { get => Get(Color.LightGray); set => Set(value); }
        public bool GridVisible { get => Get(false); set => Set(value); }
    }

    public class ScaleLabeledDivisions : ScaleDivisions
    {
        internal ScaleLabeledDivisions() : base(true) { }
        public FormatString LabelFormat { get => Get(new FormatString(FormatStringMode.Numeric, "G5")); set => Set(value); }
        public Color LabelForeColor { get => Get(Color.Black); set => Set(value); }
    }

    public abstract class Scale : GraphElement
    {
        Range range = new Range(0, 10);
        bool rangeSet;
        protected Scale()
        {
            MajorDivisions = new ScaleLabeledDivisions { Parent = this };
            MinorDivisions = new ScaleDivisions(false) { Parent = this };
            CustomDivisions = new AxisCustomDivisionCollection(this);
        }
        // Follows the data of its plots until a range is set (by the program or by zooming).
        public Range Range
        {
            get => rangeSet || Graph == null ? range : Graph.DataRange(this) ?? range;
            set { range = value; rangeSet = true; Changed(); }
        }
        public bool AutoSpacing { get => Get(true); set => Set(value); }
        public bool Visible { get => Get(true); set => Set(value); }
        public ScaleLabeledDivisions MajorDivisions { get; }
        public ScaleDivisions MinorDivisions { get; }
        public AxisCustomDivisionCollection CustomDivisions { get; }
    }

    public abstract class Axis : Scale
    {
        public string Caption { get => Get(""); set => Set(value); }
        public Color CaptionForeColor { get => Get(Color.Black); set => Set(value); }
    }

    public class XAxis : Axis { }

    public class YAxis : Axis
    {
        public YAxisPosition Position { get => Get(YAxisPosition.Left); set => Set(value); }
        public YAxisPosition CaptionPosition { get => Get(YAxisPosition.Left); set => Set(value); }
    }
}
