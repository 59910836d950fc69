// Stand-in for android.view.Window, MotionEvent and the small android.view enums (Mono.Android).
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics.Drawables;

namespace Android.Views
{
    public class Window : Java.Lang.Object
    {
        private readonly HashSet<WindowFeatures> _features = new HashSet<WindowFeatures>();

        public Window(Context context)
        {
            Context = context;
        }

        public Context Context { get; }
        public Drawable BackgroundDrawable { get; private set; }
        public SoftInput SoftInputMode { get; private set; }

        public bool RequestFeature(WindowFeatures featureId)
        {
            _features.Add(featureId);
            return true;
        }

        public void SetBackgroundDrawable(Drawable drawable)
        {
            BackgroundDrawable = drawable;
        }

        public void SetSoftInputMode(SoftInput mode)
        {
            SoftInputMode = mode;
        }
    }

    public sealed class MotionEvent : Java.Lang.Object
    {
        private float _x;

        /// <summary>
        /// Nothing here sets Action or the X position, so every MotionEvent reads Down and 0.
        /// Android's events carry these values from input or MotionEvent.obtain.
        /// </summary>
        public MotionEventActions Action { get; private set; }

        public float GetX() => _x;
    }

    public enum MotionEventActions
    {
        Down = 0,
        Up = 1
    }

    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8
    }

    [Flags]
    public enum GravityFlags
    {
        NoGravity = 0,
        Left = 3,
        Right = 5,
        FillHorizontal = 7,
        CenterVertical = 16,
        Center = 17,
        Top = 48,
        Start = 8388611
    }

    public enum WindowFeatures
    {
        NoTitle = 1
    }

    [Flags]
    public enum SoftInput
    {
        StateAlwaysHidden = 3
    }
}
