// Stand-in for the support v4 DrawerLayout (Xamarin.Android.Support.Core.UI): holds which drawer is
// open; OpenDrawer / CloseDrawer (the host's "drawer open|close") change it at once and tell the
// drawer listeners (slide, then opened / closed). The drawer is the child whose
// DrawerLayout.LayoutParams gravity is that side (else, for the left side, the last of two or more).
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Support.V4.Widget
{
    using View = Android.Views.View;

    public class DrawerLayout : ViewGroup
    {
        private readonly List<IDrawerListener> _listeners = new List<IDrawerListener>();
        private readonly HashSet<View> _open = new HashSet<View>();

        public DrawerLayout(Context context) : base(context)
        {
        }

        public DrawerLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public DrawerLayout(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
        }

        public void AddDrawerListener(IDrawerListener listener)
        {
            if (listener != null && !_listeners.Contains(listener))
            {
                _listeners.Add(listener);
            }
        }

        public View FindDrawer(int gravity)
        {
            int side = Side(gravity);
            for (int i = 0; i < ChildCount; i++)
            {
                View child = GetChildAt(i);
                if (child.LayoutParameters is LayoutParams p && side != 0 && Side((int)p.Gravity) == side)
                {
                    return child;
                }
            }
            // Falling back to the last child is particular to this class; the support DrawerLayout
            // finds a drawer only by its layout_gravity and otherwise returns null.
            return side == (int)GravityFlags.Left && ChildCount > 1 ? GetChildAt(ChildCount - 1) : null;
        }

        public bool IsDrawerOpen(int drawerGravity) => IsDrawerOpen(FindDrawer(drawerGravity));

        public bool IsDrawerOpen(View drawer) => drawer != null && _open.Contains(drawer);

        /// <summary>
        /// Here a drawer counts as visible only when open, since nothing animates; the support
        /// class also counts a drawer that is partly slid in.
        /// </summary>
        public bool IsDrawerVisible(int drawerGravity) => IsDrawerOpen(drawerGravity);

        public void OpenDrawer(int gravity) => OpenDrawer(FindDrawer(gravity) ?? throw new ArgumentException("No drawer view found with gravity " + gravity));

        public void OpenDrawer(View drawerView)
        {
            if (drawerView == null || !_open.Add(drawerView))
            {
                return;
            }
            foreach (IDrawerListener l in _listeners.ToArray())
            {
                l.OnDrawerSlide(drawerView, 1f);
                l.OnDrawerOpened(drawerView);
            }
        }

        public void CloseDrawer(int gravity) => CloseDrawer(FindDrawer(gravity) ?? throw new ArgumentException("No drawer view found with gravity " + gravity));

        public void CloseDrawer(View drawerView)
        {
            if (drawerView == null || !_open.Remove(drawerView))
            {
                return;
            }
            foreach (IDrawerListener l in _listeners.ToArray())
            {
                l.OnDrawerSlide(drawerView, 0f);
                l.OnDrawerClosed(drawerView);
            }
        }

        // Left (3) or right (5); Start and End count as left and right.
        private static int Side(int gravity)
        {
            int g = gravity & (int)GravityFlags.FillHorizontal;
            return g == (int)GravityFlags.Left || g == (int)GravityFlags.Right ? g : 0;
        }

        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams()
        {
            return new LayoutParams(LayoutParams.MatchParent, LayoutParams.MatchParent);
        }

        public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs)
        {
            return new LayoutParams(Context, attrs);
        }

        public interface IDrawerListener
        {
            void OnDrawerClosed(View drawerView);
            void OnDrawerOpened(View drawerView);
            void OnDrawerSlide(View drawerView, float slideOffset);
        }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }

            public LayoutParams(Context c, IAttributeSet attrs) : base(c, attrs)
            {
                Gravity = LayoutAttributes.Gravity(attrs, "layout_gravity", GravityFlags.NoGravity);
            }

            public GravityFlags Gravity { get; set; }
        }
    }
}
