// Stand-in for the other support-library views and helpers (Xamarin.Android.Support.*): SwipeRefreshLayout,
// NestedScrollView, GravityCompat, the appcompat Toolbar, the design FloatingActionButton and
// NavigationView, RoundedBitmapDrawable. Some namespaces are only imported by the app.
using System;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Android.Support.V4.Widget
{
    // Refresh is raised by PerformRefresh (a host's pull-down gesture), which also sets Refreshing.
    public class SwipeRefreshLayout : ViewGroup
    {
        public SwipeRefreshLayout(Context context) : base(context)
        {
        }

        public SwipeRefreshLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public bool Refreshing { get; set; }

        public event EventHandler Refresh;

        public void PerformRefresh()
        {
            if (!Enabled || Refreshing)
            {
                return;
            }
            Refreshing = true;
            Refresh?.Invoke(this, EventArgs.Empty);
        }
    }

    public class NestedScrollView : FrameLayout
    {
        public NestedScrollView(Context context) : base(context)
        {
        }

        public NestedScrollView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }
}

namespace Android.Support.V4.View
{
    public static class GravityCompat
    {
        public const int Start = (int)GravityFlags.Start;
        public const int End = (int)GravityFlags.End;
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
        public float CornerRadius { get; set; }
        public bool Circular { get; set; }
    }
}

namespace Android.Support.V7.Widget
{
    public class Toolbar : ViewGroup
    {
        public Toolbar(Context context) : base(context)
        {
        }

        public Toolbar(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public Toolbar(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        public string Title { get; set; }
        public string Subtitle { get; set; }

        public event EventHandler<NavigationClickEventArgs> NavigationClick;

        public void PerformNavigationClick()
        {
            NavigationClick?.Invoke(this, new NavigationClickEventArgs(this));
        }

        public class NavigationClickEventArgs : EventArgs
        {
            public NavigationClickEventArgs(Android.Views.View v)
            {
                View = v;
            }

            public Android.Views.View View { get; }
        }
    }
}

namespace Android.Support.Design.Internal
{
    public class ScrimInsetsFrameLayout : FrameLayout
    {
        public ScrimInsetsFrameLayout(Context context) : base(context)
        {
        }

        public ScrimInsetsFrameLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }
}

namespace Android.Support.Design.Widget
{
    public class FloatingActionButton : ImageButton
    {
        public FloatingActionButton(Context context) : base(context)
        {
        }

        public FloatingActionButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public FloatingActionButton(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }
    }

    public class NavigationView : Android.Support.Design.Internal.ScrimInsetsFrameLayout
    {
        public NavigationView(Context context) : base(context)
        {
        }

        public NavigationView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public IMenu Menu { get; } = new HostMenu();
    }
}
