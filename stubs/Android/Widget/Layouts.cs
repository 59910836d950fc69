// Stand-in for the android.widget layouts (Mono.Android): LinearLayout, FrameLayout, RelativeLayout,
// TableLayout, TableRow, GridLayout, ScrollView and the framework Toolbar. They hold their settings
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
        None = 0,
        Beginning = 1,
        Middle = 2,
        End = 4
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

            public LayoutParams(int width, int height, GravityFlags gravity) : base(width, height)
            {
                Gravity = gravity;
            }

            public LayoutParams(ViewGroup.LayoutParams source) : base(source)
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

        public LinearLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        public Orientation Orientation { get; set; } = Orientation.Horizontal;
        public GravityFlags Gravity { get; private set; } = GravityFlags.Start | GravityFlags.Top;
        public float WeightSum { get; set; } = -1f;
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

            public LayoutParams(ViewGroup.LayoutParams source) : base(source)
            {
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
        public RelativeLayout(Context context) : base(context)
        {
        }

        public RelativeLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public RelativeLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        public GravityFlags Gravity { get; private set; } = GravityFlags.Start | GravityFlags.Top;

        public void SetGravity(GravityFlags gravity)
        {
            Gravity = gravity;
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
        public bool ShrinkAllColumns { get; set; }

        public new class LayoutParams : LinearLayout.LayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }

            public LayoutParams(int width, int height, float initWeight) : base(width, height, initWeight)
            {
            }

            public LayoutParams(Context c, IAttributeSet attrs) : base(c, attrs)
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

            public LayoutParams(int width, int height, float initWeight) : base(width, height, initWeight)
            {
            }

            public LayoutParams(int column) : base(MatchParent, WrapContent)
            {
                Column = column;
            }

            public LayoutParams(Context c, IAttributeSet attrs) : base(c, attrs)
            {
            }

            public int Column { get; set; } = -1;
            public int Span { get; set; } = 1;
        }
    }

    public class GridLayout : ViewGroup
    {
        public GridLayout(Context context) : base(context)
        {
        }

        public GridLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public GridLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        public int RowCount { get; set; } = int.MinValue;
        public int ColumnCount { get; set; } = int.MinValue;
    }

    public class ScrollView : FrameLayout
    {
        public ScrollView(Context context) : base(context)
        {
        }

        public ScrollView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    public class HorizontalScrollView : FrameLayout
    {
        public HorizontalScrollView(Context context) : base(context)
        {
        }

        public HorizontalScrollView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }

    // The framework toolbar; the app's action bar uses the appcompat one (Android.Support.V7.Widget.Toolbar).
    public class Toolbar : ViewGroup
    {
        public Toolbar(Context context) : base(context)
        {
        }

        public Toolbar(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public string Title { get; set; }
        public string Subtitle { get; set; }
    }
}
