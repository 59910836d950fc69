// Stand-in for android.content.res.Resources (Mono.Android): strings, colours and drawables come from
// host hooks (the app's Resources/values); display metrics are one shared instance.
using System;
using System.Globalization;

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        internal static readonly Resources Shared = new Resources();

        // Host hooks: resource id -> value; null (or no hook) falls back as noted.
        public static Func<int, string> StringLookup { get; set; }          // fallback: the id as text
        public static Func<int, int?> ColorLookup { get; set; }             // fallback: opaque black
        public static Func<int, Android.Graphics.Drawables.Drawable> DrawableLookup { get; set; } // fallback: null

        public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics();

        public string GetString(int id)
        {
            return StringLookup?.Invoke(id) ?? id.ToString(CultureInfo.InvariantCulture);
        }

        public int GetColor(int id)
        {
            return ColorLookup?.Invoke(id) ?? unchecked((int)0xFF000000);
        }

        public Android.Graphics.Drawables.Drawable GetDrawable(int id)
        {
            return DrawableLookup?.Invoke(id);
        }
    }
}
