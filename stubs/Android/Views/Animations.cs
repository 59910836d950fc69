// Stand-in for android.view.animation (Mono.Android): an animation holds its settings; started on a
// view it runs to its end at once (nothing is drawn).

namespace Android.Views.Animations
{
    public abstract class Animation : Java.Lang.Object
    {
        public long Duration { get; set; }
        public bool HasStarted { get; private set; }
        public bool HasEnded { get; private set; }

        internal void Run()
        {
            HasStarted = true;
            HasEnded = true;
        }
    }

    public class AlphaAnimation : Animation
    {
        public AlphaAnimation(float fromAlpha, float toAlpha)
        {
            FromAlpha = fromAlpha;
            ToAlpha = toAlpha;
        }

        public float FromAlpha { get; }
        public float ToAlpha { get; }
    }
}
