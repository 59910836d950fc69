// Stand-in for Mono.Android's reading of layout_* attributes: the LayoutParams(Context, IAttributeSet)
// constructors take them, as Android's inflater does through ViewGroup.GenerateLayoutParams(attrs).
using System;
using System.Globalization;
using Android.Content;
using Android.Util;

namespace Android.Views
{
    internal static class LayoutAttributes
    {
        // The value of `name` (with or without a namespace prefix such as "android:"), or null.
        public static string Get(IAttributeSet attrs, string name)
        {
            if (attrs == null)
            {
                return null;
            }
            for (int i = 0; i < attrs.AttributeCount; i++)
            {
                string n = attrs.GetAttributeName(i);
                if (n == name || (n != null && n.EndsWith(":" + name, StringComparison.Ordinal)))
                {
                    return attrs.GetAttributeValue(i);
                }
            }
            return null;
        }

        // match_parent / fill_parent, wrap_content, or a dimension ("12dp", "3px", "10sp").
        public static int Size(Context c, IAttributeSet attrs, string name, int fallback)
        {
            string v = Get(attrs, name);
            switch (v)
            {
                case null:
                    return fallback;
                case "match_parent":
                case "fill_parent":
                    return ViewGroup.LayoutParams.MatchParent;
                case "wrap_content":
                    return ViewGroup.LayoutParams.WrapContent;
                default:
                    return Dimension(c, v, fallback);
            }
        }

        public static int Dimension(Context c, IAttributeSet attrs, string name, int fallback)
        {
            string v = Get(attrs, name);
            return v == null ? fallback : Dimension(c, v, fallback);
        }

        private static int Dimension(Context c, string v, int fallback)
        {
            string[] units = { "dip", "dp", "sp", "px", "pt", "in", "mm" };
            ComplexUnitType[] types = { ComplexUnitType.Dip, ComplexUnitType.Dip, ComplexUnitType.Sp, ComplexUnitType.Px, ComplexUnitType.Pt, ComplexUnitType.In, ComplexUnitType.Mm };
            for (int i = 0; i < units.Length; i++)
            {
                if (v.EndsWith(units[i], StringComparison.Ordinal)
                    && float.TryParse(v.Substring(0, v.Length - units[i].Length), NumberStyles.Float, CultureInfo.InvariantCulture, out float f))
                {
                    DisplayMetrics m = c?.Resources?.DisplayMetrics ?? new DisplayMetrics();
                    return (int)Math.Round(TypedValue.ApplyDimension(types[i], f, m));
                }
            }
            return fallback;
        }

        public static float Float(IAttributeSet attrs, string name, float fallback)
        {
            string v = Get(attrs, name);
            return v != null && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : fallback;
        }

        // "left|center_vertical" and the like.
        public static GravityFlags Gravity(IAttributeSet attrs, string name, GravityFlags fallback)
        {
            string v = Get(attrs, name);
            if (v == null)
            {
                return fallback;
            }
            GravityFlags g = GravityFlags.NoGravity;
            foreach (string part in v.Split('|'))
            {
                string key = part.Trim().Replace("_", "");
                if (Enum.TryParse(key, true, out GravityFlags one))
                {
                    g |= one;
                }
            }
            return g;
        }

        public static void Margins(Context c, IAttributeSet attrs, ViewGroup.MarginLayoutParams p)
        {
            int all = Dimension(c, attrs, "layout_margin", 0);
            // Here a side's own attribute wins over layout_margin, and Left or Right over Start or
            // End; in Android a set layout_margin makes the per-side attributes ignored, and Start
            // or End take precedence over Left or Right.
            p.SetMargins(
                Dimension(c, attrs, "layout_marginLeft", Dimension(c, attrs, "layout_marginStart", all)),
                Dimension(c, attrs, "layout_marginTop", all),
                Dimension(c, attrs, "layout_marginRight", Dimension(c, attrs, "layout_marginEnd", all)),
                Dimension(c, attrs, "layout_marginBottom", all));
        }
    }
}
