// Stand-in for android.view.View (Mono.Android): a view that holds its state (id, tag, visibility,
// enabled, alpha, padding, background, layout params, size) and raises its C# events when a
// host calls PerformClick / PerformLongClick. RunLayout is a host's frame
// (measure, layout, OnDraw); nothing is drawn.
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;

namespace Android.Views
{
    public class View : Java.Lang.Object
    {
        public const int NoId = -1;

        private ViewStates _visibility = ViewStates.Visible;
        private int _width;
        private int _height;

        public View(Context context)
        {
            Context = context;
        }

        public View(Context context, IAttributeSet attrs) : this(context)
        {
        }

        public View(Context context, IAttributeSet attrs, int defStyleAttr) : this(context)
        {
        }

        public Context Context { get; }
        public int Id { get; set; } = NoId;
        public Java.Lang.Object Tag { get; set; }
        public IViewParent Parent { get; internal set; }
        public virtual bool Enabled { get; set; } = true;
        public bool Focusable { get; set; }
        public bool Clickable { get; set; }
        public float Alpha { get; set; } = 1f;
        public virtual ViewGroup.LayoutParams LayoutParameters { get; set; }
        public Drawable Background { get; set; }
        public Animations.Animation Animation { get; private set; }
        public bool DrawingCacheEnabled { get; set; }
        public int MinimumWidth { get; private set; }
        public int MinimumHeight { get; private set; }
        public int PaddingLeft { get; private set; }
        public int PaddingTop { get; private set; }
        public int PaddingRight { get; private set; }
        public int PaddingBottom { get; private set; }
        public int Left { get; private set; }
        public int Top { get; private set; }
        public int Width => _width;
        public int Height => _height;
        public int MeasuredWidth { get; private set; }
        public int MeasuredHeight { get; private set; }

        public virtual ViewStates Visibility
        {
            get => _visibility;
            set
            {
                if (_visibility != value)
                {
                    _visibility = value;
                    OnVisibilityChanged(this, value);
                }
            }
        }

        public event EventHandler Click;
        public event EventHandler<LongClickEventArgs> LongClick;

        public bool HasOnClickListeners => Click != null;
        public bool HasOnLongClickListeners => LongClick != null;

        // Raises Click (Android's performClick: regardless of Enabled); false when nothing listens.
        public virtual bool PerformClick()
        {
            EventHandler handler = Click;
            if (handler == null)
            {
                return false;
            }
            handler(this, EventArgs.Empty);
            return true;
        }

        public virtual bool PerformLongClick()
        {
            EventHandler<LongClickEventArgs> handler = LongClick;
            if (handler == null)
            {
                return false;
            }
            var e = new LongClickEventArgs(true);
            handler(this, e);
            return e.Handled;
        }

        public virtual bool OnTouchEvent(MotionEvent e)
        {
            if (!Enabled)
            {
                return Clickable || HasOnClickListeners;
            }
            // Here any Up event clicks an enabled clickable view, even with no Down before it.
            // Android clicks only when the press began on this view and was not taken as a long
            // press.
            if (e.Action == MotionEventActions.Up && (Clickable || HasOnClickListeners))
            {
                PerformClick();
                return true;
            }
            return Clickable || HasOnClickListeners;
        }

        public View FindViewById(int id)
        {
            return id == NoId ? null : FindViewTraversal(id);
        }

        public T FindViewById<T>(int id) where T : View
        {
            return (T)FindViewById(id);
        }

        protected internal virtual View FindViewTraversal(int id)
        {
            return Id == id ? this : null;
        }

        public static View Inflate(Context context, int resource, ViewGroup root)
        {
            return LayoutInflater.From(context).Inflate(resource, root);
        }

        public void SetBackgroundColor(Color color)
        {
            Background = new ColorDrawable(color);
        }

        public void SetBackgroundResource(int resid)
        {
            Background = resid == 0 ? null : new BitmapDrawable { ResourceId = resid };
        }

        public virtual void SetPadding(int left, int top, int right, int bottom)
        {
            PaddingLeft = left;
            PaddingTop = top;
            PaddingRight = right;
            PaddingBottom = bottom;
        }

        public void SetMinimumWidth(int minWidth)
        {
            MinimumWidth = minWidth;
        }

        public void StartAnimation(Animations.Animation animation)
        {
            Animation = animation;
            animation?.Run();
        }

        public void BuildDrawingCache(bool autoScale)
        {
        }

        public Bitmap GetDrawingCache(bool autoScale)
        {
            // This ignores DrawingCacheEnabled and BuildDrawingCache, and it draws nothing of the
            // view into the new bitmap, which is at least 1 by 1. Android returns the cached
            // drawing, or null when there is none, as for a view of zero width or height.
            return Bitmap.CreateBitmap(Math.Max(1, Width), Math.Max(1, Height), Bitmap.Config.Argb8888);
        }

        public void RefreshDrawableState()
        {
        }

        public bool Post(Action action)
        {
            Android.App.UiLoop.Post(action);
            return true;
        }

        // Layout: the host gives the root its size; each child gets its layout params' exact size
        // or, for match/wrap, its parent's inner size.
        public void Measure(int widthMeasureSpec, int heightMeasureSpec)
        {
            OnMeasure(widthMeasureSpec, heightMeasureSpec);
        }

        protected virtual void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            // Here a minimum size wins over an Exactly spec. Android's default onMeasure gives the
            // spec size for exact and at-most specs and uses the minimum only when the spec is
            // unspecified.
            SetMeasuredDimension(
                Math.Max(MinimumWidth, MeasureSpec.GetSize(widthMeasureSpec)),
                Math.Max(MinimumHeight, MeasureSpec.GetSize(heightMeasureSpec)));
        }

        protected void SetMeasuredDimension(int measuredWidth, int measuredHeight)
        {
            MeasuredWidth = measuredWidth;
            MeasuredHeight = measuredHeight;
        }

        public void Layout(int l, int t, int r, int b)
        {
            int oldW = _width;
            int oldH = _height;
            bool changed = l != Left || t != Top || r - l != oldW || b - t != oldH;
            Left = l;
            Top = t;
            _width = Math.Max(0, r - l);
            _height = Math.Max(0, b - t);
            if (_width != oldW || _height != oldH)
            {
                OnSizeChanged(_width, _height, oldW, oldH);
            }
            OnLayout(changed, l, t, r, b);
        }

        // Host entry, one frame as Android's view root runs it: measure, lay out and draw this view
        // as a window root of the given size.
        public void RunLayout(int width, int height)
        {
            Measure(MeasureSpec.MakeMeasureSpec(width, MeasureSpecMode.Exactly), MeasureSpec.MakeMeasureSpec(height, MeasureSpecMode.Exactly));
            Layout(0, 0, MeasuredWidth, MeasuredHeight);
            Draw(new Canvas(Width, Height));
        }

        protected virtual void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
        }

        protected virtual void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
        }

        protected virtual void OnVisibilityChanged(View changedView, ViewStates visibility)
        {
        }

        public virtual void Draw(Canvas canvas)
        {
            // The Background drawable is never drawn here. Android's draw paints it before onDraw.
            OnDraw(canvas);
            DispatchDraw(canvas);
        }

        protected virtual void DispatchDraw(Canvas canvas)
        {
        }

        protected virtual void OnDraw(Canvas canvas)
        {
        }

        public override string ToString() => GetType().Name + (Id != NoId ? "#" + Id : "");

        public class LongClickEventArgs : EventArgs
        {
            public LongClickEventArgs(bool handled)
            {
                Handled = handled;
            }

            public bool Handled { get; set; }
        }

        public static class MeasureSpec
        {
            private const int ModeMask = 0x3 << 30;

            public static int MakeMeasureSpec(int size, MeasureSpecMode mode) => (size & ~ModeMask) | ((int)mode & ModeMask);
            public static int GetSize(int measureSpec) => measureSpec & ~ModeMask;
        }
    }

    public interface IViewParent
    {
    }

    public enum MeasureSpecMode
    {
        Exactly = 1 << 30
    }
}
