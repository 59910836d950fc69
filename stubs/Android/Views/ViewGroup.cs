// Stand-in for android.view.ViewGroup (Mono.Android): keeps its children in order, searches them in
// FindViewById, and lays them out by their layout params (exact size, else the parent's inner size).
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Util;

namespace Android.Views
{
    public abstract class ViewGroup : View, IViewParent
    {
        private readonly List<View> _children = new List<View>();

        protected ViewGroup(Context context) : base(context)
        {
        }

        protected ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        protected ViewGroup(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        public int ChildCount => Snapshot().Length;

        private protected int ChildCountRaw
        {
            get
            {
                lock (_children)
                {
                    return _children.Count;
                }
            }
        }

        public View GetChildAt(int index)
        {
            View[] children = Snapshot();
            return index >= 0 && index < children.Length ? children[index] : null;
        }

        public int IndexOfChild(View child)
        {
            return Array.IndexOf(Snapshot(), child);
        }

        // A copy of the children in order (for a host walking the tree).
        public IReadOnlyList<View> Children => Snapshot();

        // Views may be added from worker threads (as the app does), so the list is only read as a copy.
        private View[] Snapshot()
        {
            EnsureChildren();
            lock (_children)
            {
                return _children.ToArray();
            }
        }

        public virtual void AddView(View child) => AddView(child, -1);

        public virtual void AddView(View child, int index)
        {
            ViewGroup.LayoutParams p = child?.LayoutParameters ?? GenerateDefaultLayoutParams();
            AddView(child, index, p);
        }

        public virtual void AddView(View child, LayoutParams @params) => AddView(child, -1, @params);

        public virtual void AddView(View child, int index, LayoutParams @params)
        {
            AddViewInternal(child, index, @params);
        }

        // Android: "The specified child already has a parent. You must call removeView() on the child's parent first."
        protected void AddViewInternal(View child, int index, LayoutParams @params)
        {
            if (child == null)
            {
                // Android throws IllegalArgumentException with this message, not
                // ArgumentNullException.
                throw new ArgumentNullException(nameof(child), "Cannot add a null child view to a ViewGroup");
            }
            if (child.Parent != null)
            {
                throw new InvalidOperationException("The specified child already has a parent. You must call removeView() on the child's parent first.");
            }
            if (@params != null)
            {
                child.LayoutParameters = @params;
            }
            lock (_children)
            {
                if (index < 0 || index > _children.Count)
                {
                    _children.Add(child);
                }
                else
                {
                    _children.Insert(index, child);
                }
            }
            child.Parent = this;
            OnViewAdded(child);
        }

        public virtual void RemoveView(View view)
        {
            int index;
            lock (_children)
            {
                index = _children.IndexOf(view);
            }
            if (index >= 0)
            {
                RemoveViewAt(index);
            }
        }

        public virtual void RemoveViewAt(int index)
        {
            View child;
            lock (_children)
            {
                if (index < 0 || index >= _children.Count)
                {
                    return;
                }
                child = _children[index];
                _children.RemoveAt(index);
            }
            child.Parent = null;
            OnViewRemoved(child);
        }

        public virtual void RemoveAllViews()
        {
            while (ChildCountRaw > 0)
            {
                RemoveViewAt(ChildCountRaw - 1);
            }
        }

        public virtual void OnViewAdded(View child)
        {
        }

        public virtual void OnViewRemoved(View child)
        {
        }

        // Adapter-backed groups build their children here before anyone reads them.
        protected virtual void EnsureChildren()
        {
        }

        protected virtual LayoutParams GenerateDefaultLayoutParams()
        {
            return new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
        }

        // The layout params a child declared in XML gets from its layout_* attributes.
        public virtual LayoutParams GenerateLayoutParams(IAttributeSet attrs)
        {
            // Android's own ViewGroup returns a plain LayoutParams here. Its margin-aware
            // subclasses are the ones that return margin params.
            return new MarginLayoutParams(Context, attrs);
        }

        protected internal override View FindViewTraversal(int id)
        {
            if (Id == id)
            {
                return this;
            }
            foreach (View child in Snapshot())
            {
                View found = child.FindViewTraversal(id);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        protected override void DispatchDraw(Android.Graphics.Canvas canvas)
        {
            foreach (View child in Snapshot())
            {
                if (child.Visibility == ViewStates.Visible)
                {
                    child.Draw(canvas);
                }
            }
        }

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            // Every child that is not Gone gets an exact spec: the size in its params, or the full
            // inner size for both Match and Wrap. Android's ViewGroup does not measure children by
            // itself, and it would measure a wrap child to its content.
            base.OnMeasure(widthMeasureSpec, heightMeasureSpec);
            int w = Math.Max(0, MeasuredWidth - PaddingLeft - PaddingRight);
            int h = Math.Max(0, MeasuredHeight - PaddingTop - PaddingBottom);
            foreach (View child in Snapshot())
            {
                if (child.Visibility == ViewStates.Gone)
                {
                    continue;
                }
                LayoutParams p = child.LayoutParameters;
                int cw = p != null && p.Width >= 0 ? p.Width : w;
                int ch = p != null && p.Height >= 0 ? p.Height : h;
                child.Measure(MeasureSpec.MakeMeasureSpec(cw, MeasureSpecMode.Exactly), MeasureSpec.MakeMeasureSpec(ch, MeasureSpecMode.Exactly));
            }
        }

        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            foreach (View child in Snapshot())
            {
                if (child.Visibility == ViewStates.Gone)
                {
                    continue;
                }
                // Each child is placed at the padding corner, so children overlap and margins are
                // ignored. In Android, ViewGroup's onLayout is abstract and each layout class
                // places its own children.
                child.Layout(PaddingLeft, PaddingTop, PaddingLeft + child.MeasuredWidth, PaddingTop + child.MeasuredHeight);
            }
        }

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public LayoutParams(Context c, IAttributeSet attrs)
                : this(LayoutAttributes.Size(c, attrs, "layout_width", WrapContent), LayoutAttributes.Size(c, attrs, "layout_height", WrapContent))
            {
            }

            public int Width { get; set; }
            public int Height { get; set; }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height)
            {
            }

            public MarginLayoutParams(Context c, IAttributeSet attrs) : base(c, attrs)
            {
                LayoutAttributes.Margins(c, attrs, this);
            }

            public int LeftMargin { get; set; }
            public int TopMargin { get; set; }
            public int RightMargin { get; set; }
            public int BottomMargin { get; set; }

            public void SetMargins(int left, int top, int right, int bottom)
            {
                LeftMargin = left;
                TopMargin = top;
                RightMargin = right;
                BottomMargin = bottom;
            }
        }
    }
}
