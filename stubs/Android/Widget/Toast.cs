// Stand-in for android.widget.Toast (Mono.Android): Show() hands the text to the static Shown event
// (the host prints it); nothing else is written.
using System;
using Android.Content;

namespace Android.Widget
{
    public enum ToastLength
    {
        Short = 0,
        Long = 1
    }

    public class Toast : Java.Lang.Object
    {
        public static event Action<string> Shown;

        public Toast(Context context)
        {
            Context = context;
        }

        public Context Context { get; }
        public string Text { get; private set; }
        public ToastLength Duration { get; set; }

        public static Toast MakeText(Context context, string text, ToastLength duration)
        {
            return new Toast(context) { Text = text, Duration = duration };
        }

        public static Toast MakeText(Context context, int resId, ToastLength duration)
        {
            return MakeText(context, context.GetString(resId), duration);
        }

        public void Show()
        {
            Shown?.Invoke(Text);
        }
    }
}
