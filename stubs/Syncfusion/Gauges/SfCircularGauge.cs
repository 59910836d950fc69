// Stand-in for Syncfusion's SfCircularGauge for Xamarin.Android (Com.Syncfusion.Gauges.SfCircularGauge):
// the gauge view with its headers, scales, tick settings and pointers; it holds what is set and draws nothing.
using System.Collections.ObjectModel;
using Android.Content;
using Android.Graphics;
using Android.Widget;
using Com.Syncfusion.Gauges.SfCircularGauge.Enums;

namespace Com.Syncfusion.Gauges.SfCircularGauge
{
    public class SfCircularGauge : FrameLayout
    {
        public SfCircularGauge(Context context) : base(context)
        {
        }

        public ObservableCollection<Header> Headers { get; set; } = new ObservableCollection<Header>();

        public ObservableCollection<CircularScale> CircularScales { get; set; } = new ObservableCollection<CircularScale>();
    }

    public class Header
    {
        public string Text { get; set; }

        public int TextColor { get; set; }

        public PointF Position { get; set; }
    }

    public class CircularScale
    {
        public double StartValue { get; set; }

        public double EndValue { get; set; } = 100;

        public double Interval { get; set; }

        public int MinorTicksPerInterval { get; set; }

        public string LabelPostfix { get; set; }

        public int RimColor { get; set; }

        public int LabelColor { get; set; }

        public double LabelOffset { get; set; }

        public double ScaleStartOffset { get; set; }

        public double ScaleEndOffset { get; set; }

        public TickSetting MajorTickSettings { get; set; } = new TickSetting();

        public TickSetting MinorTickSettings { get; set; } = new TickSetting();

        public ObservableCollection<CircularPointer> CircularPointers { get; set; } = new ObservableCollection<CircularPointer>();
    }

    public class TickSetting
    {
        public double StartOffset { get; set; }

        public double EndOffset { get; set; }

        public double Width { get; set; }

        public int Color { get; set; }
    }

    public abstract class CircularPointer
    {
        public double Value { get; set; }

        public int Color { get; set; }

        public double Offset { get; set; }

        public bool EnableAnimation { get; set; } = true;
    }

    public class RangePointer : CircularPointer
    {
        public double Width { get; set; }
    }

    public class NeedlePointer : CircularPointer
    {
    }

    public class MarkerPointer : CircularPointer
    {
        public MarkerShape MarkerShape { get; set; }

        public double MarkerHeight { get; set; }

        public double MarkerWidth { get; set; }

        public bool EnableDragging { get; set; }
    }
}

namespace Com.Syncfusion.Gauges.SfCircularGauge.Enums
{
    /// <summary>
    /// Only InvertedTriangle exists here; the gauge's MarkerShape also has shapes such as Circle
    /// and Rectangle.
    /// </summary>
    public enum MarkerShape
    {
        InvertedTriangle
    }
}
