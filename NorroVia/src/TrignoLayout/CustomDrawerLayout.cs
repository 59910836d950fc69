/*
 * Subclasses the support-library DrawerLayout to narrow which touches it claims while the left
 * drawer is closed.
 */
using Android.Content;
using Android.Support.V4.View;
using Android.Support.V4.Widget;
using Android.Util;
using Android.Views;

namespace NorroVia.TrignoLayout
{
     public class CustomDrawerLayout : DrawerLayout
        {
            public CustomDrawerLayout(Context context) : base(context)
            {

            }

            public CustomDrawerLayout(Context context, Android.Util.IAttributeSet attrs) : base(context, attrs)
            {

            }

            public CustomDrawerLayout(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
            {

            }

            public override bool OnTouchEvent(MotionEvent e)
            {
                // The base handler always runs first, so the drawer still sees every event; only
                // the returned value changes below.
                base.OnTouchEvent(e);

                // Compared with GetX, which is in pixels relative to this view.
                float lowerRange = 30;

                if (IsDrawerOpen((int)GravityFlags.Left) || IsDrawerVisible((int)GravityFlags.Left))
                {
                    return true;
                }
                else if (e.Action == MotionEventActions.Down && (e.GetX() >= lowerRange))
                {
                    // With the drawer closed and hidden, a press starting 30 pixels or more from
                    // the left edge is declined. For example, a Down at x=120 returns false, while
                    // one at x=10 returns true.
                    return false;
                }

                else
                {
                    return true;
                }
            }
        }
}
