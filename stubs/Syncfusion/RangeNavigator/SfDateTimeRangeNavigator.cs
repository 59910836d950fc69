// Stand-in for Syncfusion's SfDateTimeRangeNavigator for Xamarin.Android (Com.Syncfusion.Rangenavigator):
// holds the full range, the selected view range and its content chart. Setting ViewRangeStart or
// ViewRangeEnd (or SetViewRange) raises RangeChanged; Draw(canvas), or CreateMinorScaleLabels and
// DrawTooltips, let a host raise MinorScaleLabelsCreate and the tooltip drawing that a renderer would.
using System;
using System.Collections.Generic;
using System.Globalization;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Com.Syncfusion.Rangenavigator
{
    public class SfDateTimeRangeNavigator : FrameLayout
    {
        private Java.Util.Date _ViewRangeStart;
        private Java.Util.Date _ViewRangeEnd;
        private View _Content;

        public SfDateTimeRangeNavigator(Context context) : base(context)
        {
        }

        public SfDateTimeRangeNavigator(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public SfDateTimeRangeNavigator(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        public Java.Util.Date Minimum { get; set; }

        public Java.Util.Date Maximum { get; set; }

        public Java.Util.Date ViewRangeStart
        {
            get { return _ViewRangeStart; }
            set { SetViewRange(value, _ViewRangeEnd); }
        }

        public Java.Util.Date ViewRangeEnd
        {
            get { return _ViewRangeEnd; }
            set { SetViewRange(_ViewRangeStart, value); }
        }

        public string TooltipFormat { get; set; }

        public TooltipDisplayMode TooltipDisplayMode { get; set; }

        public bool TooltipEnabled { get; set; }

        public List<ScaleLabel> MinorScaleLabels { get; } = new List<ScaleLabel>();

        public string LeftTooltipText { get; private set; }

        public string RightTooltipText { get; private set; }

        public View Content
        {
            get { return _Content; }
            set
            {
                RemoveAllViews();
                _Content = value;
                if (value != null)
                {
                    AddView(value);
                }
            }
        }

        public event EventHandler<RangeChangedEventArgs> RangeChanged;

        public event EventHandler<MinorScaleLabelsCreateEventArgs> MinorScaleLabelsCreate;

        /// <summary>Sets both ends (kept within Minimum..Maximum) and raises RangeChanged once.</summary>
        public void SetViewRange(Java.Util.Date start, Java.Util.Date end)
        {
            _ViewRangeStart = Clamp(start);
            _ViewRangeEnd = Clamp(end);
            RangeChanged?.Invoke(this, new RangeChangedEventArgs(_ViewRangeStart, _ViewRangeEnd));
        }

        /// <summary>Builds count evenly spaced labels over Minimum..Maximum and raises MinorScaleLabelsCreate.</summary>
        public List<ScaleLabel> CreateMinorScaleLabels(int count = 10)
        {
            MinorScaleLabels.Clear();
            if (Minimum != null && Maximum != null && count > 1)
            {
                for (int i = 0; i < count; i++)
                {
                    long ms = Minimum.Time + (Maximum.Time - Minimum.Time) * i / (count - 1);
                    MinorScaleLabels.Add(new ScaleLabel(Format(new Java.Util.Date(ms), "HH:mm:ss")));
                }
            }
            MinorScaleLabelsCreate?.Invoke(this, new MinorScaleLabelsCreateEventArgs(MinorScaleLabels));
            return MinorScaleLabels;
        }

        /// <summary>Draws the tooltips of both ends of the view range, formatted with TooltipFormat.</summary>
        public void DrawTooltips(Canvas canvas)
        {
            if (TooltipEnabled && _ViewRangeStart != null && _ViewRangeEnd != null)
            {
                DrawLeftTooltip(canvas, Format(_ViewRangeStart, TooltipFormat), 0, 0);
                DrawRightTooltip(canvas, Format(_ViewRangeEnd, TooltipFormat), 0, 0);
            }
        }

        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);
            CreateMinorScaleLabels();
            DrawTooltips(canvas);
        }

        /// <summary>
        /// This stub ignores the canvas and position and only stores the text in LeftTooltipText,
        /// where the navigator draws the tooltip; DrawRightTooltip does the same with
        /// RightTooltipText.
        /// </summary>
        protected virtual void DrawLeftTooltip(Canvas canvas, string text, float posX, float posY)
        {
            LeftTooltipText = text;
        }

        protected virtual void DrawRightTooltip(Canvas canvas, string text, float posX, float posY)
        {
            RightTooltipText = text;
        }

        private Java.Util.Date Clamp(Java.Util.Date date)
        {
            if (date == null)
            {
                return null;
            }
            long ms = date.Time;
            if (Minimum != null && ms < Minimum.Time)
            {
                ms = Minimum.Time;
            }
            if (Maximum != null && ms > Maximum.Time)
            {
                ms = Maximum.Time;
            }
            return ms == date.Time ? date : new Java.Util.Date(ms);
        }

        private static string Format(Java.Util.Date date, string format)
        {
            return DateTimeOffset.FromUnixTimeMilliseconds(date.Time).LocalDateTime
                .ToString(string.IsNullOrEmpty(format) ? "HH:mm:ss" : format, CultureInfo.CurrentCulture);
        }

        public class RangeChangedEventArgs : EventArgs
        {
            public RangeChangedEventArgs(Java.Util.Date start, Java.Util.Date end)
            {
                ViewRangeStart = start;
                ViewRangeEnd = end;
            }

            public Java.Util.Date ViewRangeStart { get; }

            public Java.Util.Date ViewRangeEnd { get; }
        }

        public class MinorScaleLabelsCreateEventArgs : EventArgs
        {
            public MinorScaleLabelsCreateEventArgs(List<ScaleLabel> labels)
            {
                MinorScaleLabels = labels;
            }

            public List<ScaleLabel> MinorScaleLabels { get; }
        }
    }

    public class ScaleLabel
    {
        public ScaleLabel(object content)
        {
            LabelContent = content;
        }

        public object LabelContent { get; set; }
    }

    public enum TooltipDisplayMode
    {
        Label
    }
}
