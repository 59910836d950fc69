// Stand-in for Syncfusion's SfChart for Xamarin.Android (Com.Syncfusion.Charts): the chart view with its
// title, legend, axes, series and behaviors; it holds what is set. Drawing it builds the axis labels
// (raising their LabelCreated) and nothing else.
using System.Collections.ObjectModel;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Widget;

namespace Com.Syncfusion.Charts
{
    public class SfChart : FrameLayout
    {
        private ChartAxis _PrimaryAxis;
        private ChartAxis _SecondaryAxis;

        public SfChart(Context context) : base(context)
        {
        }

        public SfChart(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public ChartTitle Title { get; } = new ChartTitle();

        public ChartLegend Legend { get; set; } = new ChartLegend();

        public ObservableCollection<ChartSeries> Series { get; } = new ObservableCollection<ChartSeries>();

        public ObservableCollection<ChartBehavior> Behaviors { get; } = new ObservableCollection<ChartBehavior>();

        public ChartAxis PrimaryAxis
        {
            get { return _PrimaryAxis; }
            set { _PrimaryAxis = Attach(value, true); }
        }

        public ChartAxis SecondaryAxis
        {
            get { return _SecondaryAxis; }
            set { _SecondaryAxis = Attach(value, false); }
        }

        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);
            PrimaryAxis?.CreateLabels();
            SecondaryAxis?.CreateLabels();
        }

        private ChartAxis Attach(ChartAxis axis, bool primary)
        {
            if (axis != null)
            {
                axis.Chart = this;
                axis.IsPrimary = primary;
            }
            return axis;
        }
    }

    public class ChartTitle
    {
        public string Text { get; set; }

        public float TextSize { get; set; }

        public Color TextColor { get; set; }

        public void SetTextColor(Color color)
        {
            TextColor = color;
        }
    }

    public class ChartLegend
    {
        public Visibility Visibility { get; set; } = Visibility.Hidden;

        public bool ToggleSeriesVisibility { get; set; }

        public ChartDock DockPosition { get; set; } = ChartDock.Bottom;

        public ChartLegendOverflowMode OverflowMode { get; set; }

        public ChartLabelStyle LabelStyle { get; } = new ChartLabelStyle();
    }

    public class ChartLabelStyle
    {
        public string LabelFormat { get; set; }

        public float TextSize { get; set; }
    }

    public enum Visibility
    {
        Visible,
        Hidden
    }

    /// <summary>
    /// This stub's ChartDock has no Right member, unlike SfChart's.
    /// </summary>
    public enum ChartDock
    {
        Left,
        Top,
        Bottom
    }

    public enum ChartLegendOverflowMode
    {
        Scroll,
        Wrap
    }

    /// <summary>
    /// Only two icons exist here; SfChart's ChartLegendIcon offers more shapes, such as Rectangle
    /// and Diamond.
    /// </summary>
    public enum ChartLegendIcon
    {
        SeriesType,
        Circle
    }

    public enum LabelPlacement
    {
        OnTicks,
        BetweenTicks
    }

    /// <summary>
    /// SfChart's ZoomMode also has X, which this stub leaves out.
    /// </summary>
    public enum ZoomMode
    {
        Y,
        XY
    }
}

namespace Com.Syncfusion.Charts.Enums
{
    /// <summary>
    /// This enum is empty here, while SfChart's names label positions such as Inner and Outer.
    /// </summary>
    public enum DataMarkerLabelPosition
    {
    }
}
