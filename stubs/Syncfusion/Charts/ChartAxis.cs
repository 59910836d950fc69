// Stand-in for the chart axes of Syncfusion's SfChart (Com.Syncfusion.Charts). An axis holds its settings;
// CreateLabels() builds its labels over its range (set, or else the data's) and raises LabelCreated for each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Android.Graphics;

namespace Com.Syncfusion.Charts
{
    public abstract class ChartAxis
    {
        public Visibility Visibility { get; set; } = Visibility.Visible;

        public bool ShowMajorGridLines { get; set; } = true;

        /// <summary>
        /// MaximumLabels is stored but never read here, since CreateLabels takes its count from its
        /// own argument; Syncfusion's chart uses this value as the most labels per 100 pixels of
        /// axis.
        /// </summary>
        public int MaximumLabels { get; set; } = 3;

        public ChartAxisTitle Title { get; } = new ChartAxisTitle();

        public ChartLabelStyle LabelStyle { get; } = new ChartLabelStyle();

        public List<ChartAxisLabel> VisibleLabels { get; } = new List<ChartAxisLabel>();

        /// <summary>
        /// In this stub LabelCreated fires only when CreateLabels is called, once per label before
        /// the label joins VisibleLabels; Syncfusion raises it itself as the chart lays out the
        /// axis, which this stub never does.
        /// </summary>
        public event EventHandler<LabelCreatedEventArgs> LabelCreated;

        internal SfChart Chart { get; set; }

        internal bool IsPrimary { get; set; }

        /// <summary>Builds the labels anew (count of them for a continuous axis), raising LabelCreated for each.</summary>
        public List<ChartAxisLabel> CreateLabels(int count = 5)
        {
            VisibleLabels.Clear();
            foreach (var content in LabelContents(Math.Max(2, count)))
            {
                var label = new ChartAxisLabel(content);
                LabelCreated?.Invoke(this, new LabelCreatedEventArgs(label));
                VisibleLabels.Add(label);
            }
            return VisibleLabels;
        }

        protected abstract IEnumerable<object> LabelContents(int count);

        /// <summary>The values of the chart's data on this axis: x for the primary axis, y for the secondary.</summary>
        protected IEnumerable<object> DataValues()
        {
            if (Chart == null)
            {
                return Enumerable.Empty<object>();
            }
            return Chart.Series.SelectMany(s => s.GetDataPoints()).Select(p => IsPrimary ? p.XValue : p.YValue);
        }

        protected static IEnumerable<double> Steps(double min, double max, int count)
        {
            for (int i = 0; i < count; i++)
            {
                yield return min + (max - min) * i / (count - 1);
            }
        }

        public class LabelCreatedEventArgs : EventArgs
        {
            public LabelCreatedEventArgs(ChartAxisLabel label)
            {
                AxisLabel = label;
            }

            public ChartAxisLabel AxisLabel { get; }
        }
    }

    public class ChartAxisLabel
    {
        public ChartAxisLabel(object content)
        {
            LabelContent = content;
        }

        public object LabelContent { get; set; }
    }

    public class ChartAxisTitle
    {
        public string Text { get; set; }

        public Color TextColor { get; set; }

        public float MarginLeft { get; set; }

        public float MarginTop { get; set; }

        public float MarginRight { get; set; }

        public float MarginBottom { get; set; }
    }

    public class CategoryAxis : ChartAxis
    {
        public LabelPlacement LabelPlacement { get; set; }

        protected override IEnumerable<object> LabelContents(int count)
        {
            return DataValues().Select(v => (object)Convert.ToString(v, CultureInfo.CurrentCulture)).Distinct();
        }
    }

    public class NumericalAxis : ChartAxis
    {
        public double? Minimum { get; set; }

        public double? Maximum { get; set; }

        public double? Interval { get; set; }

        protected override IEnumerable<object> LabelContents(int count)
        {
            var values = DataValues().Select(ToDouble).Where(v => !double.IsNaN(v)).ToList();
            double min = Minimum ?? (values.Count > 0 ? values.Min() : 0);
            double max = Maximum ?? (values.Count > 0 ? values.Max() : 1);
            IEnumerable<double> steps = Interval > 0 && max > min
                ? Enumerable.Range(0, (int)Math.Floor((max - min) / Interval.Value) + 1).Select(i => min + i * Interval.Value)
                : Steps(min, max, count);
            return steps.Select(v => (object)v.ToString(LabelStyle.LabelFormat ?? "G", CultureInfo.CurrentCulture));
        }

        private static double ToDouble(object value)
        {
            try
            {
                return Convert.ToDouble(value, CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return double.NaN;
            }
        }
    }

    public class DateTimeAxis : ChartAxis
    {
        public Java.Util.Date Minimum { get; set; }

        public Java.Util.Date Maximum { get; set; }

        protected override IEnumerable<object> LabelContents(int count)
        {
            var times = DataValues().OfType<DateTime>().Select(ChartDates.ToMillis).ToList();
            long? min = Minimum?.Time ?? (times.Count > 0 ? times.Min() : (long?)null);
            long? max = Maximum?.Time ?? (times.Count > 0 ? times.Max() : (long?)null);
            if (min == null || max == null)
            {
                return Enumerable.Empty<object>();
            }
            string format = LabelStyle.LabelFormat ?? "HH:mm:ss";
            return Steps(min.Value, max.Value, count)
                .Select(ms => (object)ChartDates.ToDateTime((long)ms).ToString(format, CultureInfo.CurrentCulture));
        }
    }

    internal static class ChartDates
    {
        public static long ToMillis(DateTime time)
        {
            return new DateTimeOffset(time.Kind == DateTimeKind.Utc ? time : DateTime.SpecifyKind(time, DateTimeKind.Local)).ToUnixTimeMilliseconds();
        }

        public static DateTime ToDateTime(long millis)
        {
            return DateTimeOffset.FromUnixTimeMilliseconds(millis).LocalDateTime;
        }
    }
}
