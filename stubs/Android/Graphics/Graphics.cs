// Stand-in for android.graphics Canvas, Paint, Bitmap, Typeface and PorterDuff (Mono.Android): they
// hold their state; nothing is drawn.
namespace Android.Graphics
{
    public enum TypefaceStyle
    {
        Normal = 0,
        Bold = 1
    }

    public class Typeface : Java.Lang.Object
    {
        private Typeface(string familyName, TypefaceStyle style)
        {
            FamilyName = familyName;
            Style = style;
        }

        public string FamilyName { get; }
        public TypefaceStyle Style { get; }

        public static Typeface Default { get; } = new Typeface("sans-serif", TypefaceStyle.Normal);

        public static Typeface Create(string familyName, TypefaceStyle style) => new Typeface(familyName ?? "sans-serif", style);

        public static Typeface Create(Typeface family, TypefaceStyle style) => new Typeface(family?.FamilyName ?? "sans-serif", style);
    }

    public class PorterDuff : Java.Lang.Object
    {
        public enum Mode
        {
            Multiply
        }
    }

    public class Paint : Java.Lang.Object
    {
    }

    public sealed class Bitmap : Java.Lang.Object
    {
        private Bitmap(int width, int height, Config config)
        {
            Width = width;
            Height = height;
            BitmapConfig = config;
        }

        public int Width { get; }
        public int Height { get; }
        public Config BitmapConfig { get; }
        public bool IsRecycled { get; private set; }

        public static Bitmap CreateBitmap(int width, int height, Config config)
        {
            if (width <= 0 || height <= 0)
            {
                // Throws System.ArgumentException, whereas Mono.Android surfaces Android's
                // IllegalArgumentException as Java.Lang.IllegalArgumentException.
                throw new System.ArgumentException("width and height must be > 0");
            }
            return new Bitmap(width, height, config);
        }

        public void Recycle()
        {
            IsRecycled = true;
        }

        public sealed class Config : Java.Lang.Object
        {
            private readonly string _name;

            private Config(string name)
            {
                _name = name;
            }
            public static Config Argb8888 { get; } = new Config("ARGB_8888");

            public override string ToString() => _name;
        }
    }

    public class Canvas : Java.Lang.Object
    {
        private readonly int _width;
        private readonly int _height;

        /// <summary>
        /// Internal here, so only a PDF page creates a canvas, whereas Android's Canvas has public
        /// constructors, including one over a Bitmap.
        /// </summary>
        internal Canvas(int width, int height)
        {
            _width = width;
            _height = height;
        }

        public void DrawBitmap(Bitmap bitmap, float left, float top, Paint paint)
        {
        }
    }
}

namespace Android.Graphics
{
    public class PointF : Java.Lang.Object
    {
        public PointF(float x, float y)
        {
            X = x;
            Y = y;
        }

        public float X { get; set; }
        public float Y { get; set; }
    }
}
