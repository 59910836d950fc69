// Stand-in for the series, data marker, behaviors and color model of Syncfusion's SfChart
// (Com.Syncfusion.Charts). A series reads its points from ItemsSource through its binding paths.
using System;
using System.Collections;
using System.Collections.Generic;
using Android.Graphics;

namespace Com.Syncfusion.Charts
{
    public abstract class ChartSeries
    {
        public IEnumerable ItemsSource { get; set; }

        public string XBindingPath { get; set; }

        public string YBindingPath { get; set; }

        public string Label { get; set; }

        public ChartLegendIcon LegendIcon { get; set; } = ChartLegendIcon.SeriesType;

        public bool TooltipEnabled { get; set; }

        public bool EnableAnimation { get; set; }

        /// <summary>
        /// This flag changes nothing in this stub, because GetDataPoints reads ItemsSource afresh
        /// on every call; in Syncfusion, setting it makes the series redraw when a property of a
        /// bound item changes.
        /// </summary>
        public bool ListenPropertyChange { get; set; }

        public float Alpha { get; set; } = 1f;

        public ChartDataMarker DataMarker { get; } = new ChartDataMarker();

        /// <summary>The points as they are now in ItemsSource, read through XBindingPath and YBindingPath.</summary>
        public List<ChartDataPoint> GetDataPoints()
        {
            var points = new List<ChartDataPoint>();
            if (ItemsSource == null)
            {
                return points;
            }
            int index = 0;
            foreach (var item in ItemsSource)
            {
                object x = Read(item, XBindingPath) ?? index;
                object y = Read(item, YBindingPath);
                points.Add(new ChartDataPoint(x, y == null ? double.NaN : Convert.ToDouble(y)));
                index++;
            }
            return points;
        }

        private static object Read(object item, string path)
        {
            if (item == null || string.IsNullOrEmpty(path))
            {
                return null;
            }
            var type = item.GetType();
            var property = type.GetProperty(path);
            if (property != null)
            {
                return property.GetValue(item);
            }
            return type.GetField(path)?.GetValue(item);
        }
    }

    public class ColumnSeries : ChartSeries
    {
        public double Spacing { get; set; }

        public double Width { get; set; } = 0.8;
    }

    public class FastLineSeries : ChartSeries
    {
        public float StrokeWidth { get; set; } = 1;
    }

    public class ChartDataPoint
    {
        public ChartDataPoint(object xValue, double yValue)
        {
            XValue = xValue;
            YValue = yValue;
        }

        public object XValue { get; set; }

        public double YValue { get; set; }
    }

    public class ChartDataMarker
    {
        public bool ShowLabel { get; set; }
    }

    public abstract class ChartBehavior
    {
    }

    public class ChartZoomPanBehavior : ChartBehavior
    {
        public ZoomMode ZoomMode { get; set; } = ZoomMode.XY;

        public bool DoubleTapEnabled { get; set; } = true;

        public bool SelectionZoomingEnabled { get; set; }

        public double MaximumZoomLevel { get; set; } = double.NaN;
    }

    public enum ChartColorPalette
    {
        Material,
        Custom
    }

    public class ChartColorModel
    {
        private static readonly string[] Metro = { "#1BA1E2", "#A05000", "#339933", "#A2C139", "#D80073", "#F09609", "#E671B8", "#A200FF", "#E51400", "#00ABA9" };
        private static readonly string[] Material = { "#00BDAE", "#404041", "#357CD2", "#E56590", "#F8B883", "#70AD47", "#DD8ABD", "#7F84E8", "#7BB4EB", "#EA7A57" };

        public ChartColorModel(ChartColorPalette palette)
        {
            Palette = palette;
        }

        public ChartColorPalette Palette { get; }

        public List<Color> CustomColors { get; set; } = new List<Color>();

        public List<Color> GetColors(ChartColorPalette palette)
        {
            if (palette == ChartColorPalette.Custom)
            {
                return new List<Color>(CustomColors);
            }
            return new List<Color>(Array.ConvertAll(palette == ChartColorPalette.Material ? Material : Metro, Color.ParseColor));
        }
    }
}
