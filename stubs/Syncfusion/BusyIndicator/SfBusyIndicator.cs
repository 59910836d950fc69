// Stand-in for Syncfusion's SfBusyIndicator for Xamarin.Android (Com.Syncfusion.Sfbusyindicator): a view
// that holds its animation type, title and look, and whether it is busy; it animates nothing.
using Android.Content;
using Android.Graphics;
using Android.Widget;
using Com.Syncfusion.Sfbusyindicator.Enums;

namespace Com.Syncfusion.Sfbusyindicator
{
    public class SfBusyIndicator : FrameLayout
    {
        public SfBusyIndicator(Context context) : base(context)
        {
        }

        public AnimationTypes AnimationType { get; set; } = AnimationTypes.Ball;

        public bool IsBusy { get; set; } = true;

        public string Title { get; set; }

        public Color TextColor { get; set; }

        public float TextSize { get; set; }

        public Typeface FontFace { get; set; }

        public long Duration { get; set; }

        public int ViewBoxWidth { get; set; }

        public int ViewBoxHeight { get; set; }
    }
}

namespace Com.Syncfusion.Sfbusyindicator.Enums
{
    public enum AnimationTypes
    {
        Ball,
        Cupertino,
        DoubleCircle
    }
}
