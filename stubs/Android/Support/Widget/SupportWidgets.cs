// Stand-in for the other support-library views and helpers (Xamarin.Android.Support.*): SwipeRefreshLayout,
// GravityCompat, the appcompat Toolbar, the design FloatingActionButton. Some namespaces are only imported by the app.
using System;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Android.Support.V4.Widget
{
    public class SwipeRefreshLayout : ViewGroup
    {
        public SwipeRefreshLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public bool Refreshing { get; set; }

        public event EventHandler Refresh;
    }
}

namespace Android.Support.V4.View
{
    public static class GravityCompat
    {
        public const int Start = (int)GravityFlags.Start;
    }
}

namespace Android.Support.V4.Text
{
    // Imported by SensorListFragment2; nothing in it is called.
    public static class TextUtilsCompat
    {
    }
}

namespace Android.Support.V4.Graphics.Drawable
{
    public abstract class RoundedBitmapDrawable : Android.Graphics.Drawables.Drawable
    {
    }
}

namespace Android.Support.V7.Widget
{
    public class Toolbar : ViewGroup
    {
        public Toolbar(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public string Title { get; set; }
    }
}

namespace Android.Support.Design.Internal
{
    public class ScrimInsetsFrameLayout : FrameLayout
    {
        public ScrimInsetsFrameLayout(Context context) : base(context)
        {
        }
    }
}

namespace Android.Support.Design.Widget
{
    public class FloatingActionButton : ImageButton
    {
        public FloatingActionButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }
}
