// Stand-in for the android.widget layouts (Mono.Android): LinearLayout, FrameLayout, RelativeLayout,
// TableLayout, TableRow, GridLayout and the framework Toolbar. They hold their settings
// and children; sizes follow ViewGroup's simple layout (children are not arranged side by side).
using Android.Content;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public enum Orientation
    {
        Horizontal = 0,
        Vertical = 1
    }

    [System.Flags]
    public enum ShowDividers
    {
        /// <summary>
        /// Only Middle is defined; Android's ShowDividers also has None, Beginning and End (0, 1
        /// and 4).
        /// </summary>
        Middle = 2
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context)
        {
        }

        public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public FrameLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams()
        {
            return new LayoutParams(LayoutParams.MatchParent, LayoutParams.MatchParent);
        }

        public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs)
        {
            return new LayoutParams(Context, attrs);
        }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }

            public LayoutParams(Context c, IAttributeSet attrs) : base(c, attrs)
            {
                Gravity = LayoutAttributes.Gravity(attrs, "layout_gravity", Gravity);
            }

            public GravityFlags Gravity { get; set; } = (GravityFlags)(-1);
        }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context)
        {
        }

        public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public Orientation Orientation { get; set; } = Orientation.Horizontal;
        public GravityFlags Gravity { get; private set; } = GravityFlags.Start | GravityFlags.Top;
        public ShowDividers ShowDividers { get; set; }
        public Drawable DividerDrawable { get; private set; }

        public void SetGravity(GravityFlags gravity)
        {
            Gravity = gravity;
        }

        public void SetDividerDrawable(Drawable divider)
        {
            DividerDrawable = divider;
        }

        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams()
        {
            return Orientation == Orientation.Horizontal
                ? new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent)
                : new LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent);
        }

        public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs)
        {
            return new LayoutParams(Context, attrs);
        }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }

            public LayoutParams(int width, int height, float weight) : base(width, height)
            {
                Weight = weight;
            }

            public LayoutParams(Context c, IAttributeSet attrs) : base(c, attrs)
            {
                Weight = LayoutAttributes.Float(attrs, "layout_weight", 0f);
                Gravity = LayoutAttributes.Gravity(attrs, "layout_gravity", Gravity);
            }

            public float Weight { get; set; }
            public GravityFlags Gravity { get; set; } = (GravityFlags)(-1);
        }
    }

    public class RelativeLayout : ViewGroup
    {
        /// <summary>
        /// There are no LayoutParams of its own, so children keep what ViewGroup generates and
        /// attributes such as layout_below are not read, unlike with Android's
        /// RelativeLayout.LayoutParams.
        /// </summary>
        public RelativeLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    public class TableLayout : LinearLayout
    {
        public TableLayout(Context context) : base(context)
        {
            Orientation = Orientation.Vertical;
        }

        public TableLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Orientation = Orientation.Vertical;
        }

        public bool StretchAllColumns { get; set; }

        public new class LayoutParams : LinearLayout.LayoutParams
        {
            /// <summary>
            /// The width is kept as given; Android's TableLayout.LayoutParams always uses
            /// MatchParent for the width.
            /// </summary>
            public LayoutParams(int width, int height) : base(width, height)
            {
            }
        }
    }

    public class TableRow : LinearLayout
    {
        public TableRow(Context context) : base(context)
        {
        }

        public TableRow(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public new class LayoutParams : LinearLayout.LayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }
        }
    }

    public class GridLayout : ViewGroup
    {
        public GridLayout(Context context) : base(context)
        {
        }

        public int RowCount { get; set; } = int.MinValue;
        public int ColumnCount { get; set; } = int.MinValue;
    }

    // The framework toolbar; the app's action bar uses the appcompat one (Android.Support.V7.Widget.Toolbar).
    public class Toolbar : ViewGroup
    {
        public Toolbar(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }
}
