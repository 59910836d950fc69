// Stand-in for android.graphics.drawable (Mono.Android): drawables hold their colour, alpha, colour
// filter and, when loaded from a resource, its id (ResourceId).
namespace Android.Graphics.Drawables
{
    public abstract class Drawable : Java.Lang.Object
    {
        public int ResourceId { get; set; }
        public virtual int Alpha { get; set; } = 255;
        public Color? ColorFilterColor { get; private set; }
        public PorterDuff.Mode? ColorFilterMode { get; private set; }

        public void SetColorFilter(Color color, PorterDuff.Mode mode)
        {
            ColorFilterColor = color;
            ColorFilterMode = mode;
        }
    }

    public class ColorDrawable : Drawable
    {
        public ColorDrawable(Color color)
        {
            Color = color;
        }

        public Color Color { get; set; }
    }

    public class BitmapDrawable : Drawable
    {
        public BitmapDrawable()
        {
        }
    }
}
