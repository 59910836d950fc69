// Stand-in for Android.Graphics.Color as Xamarin binds it (Mono.Android): an ARGB struct that
// converts to the packed int, parses "#RRGGBB" / "#AARRGGBB" / colour names, with named colours.
using System;
using System.Globalization;

namespace Android.Graphics
{
    public struct Color : IEquatable<Color>
    {
        private readonly uint _argb;

        public Color(int argb)
        {
            _argb = unchecked((uint)argb);
        }

        public Color(byte r, byte g, byte b) : this(r, g, b, (byte)255)
        {
        }

        public Color(byte r, byte g, byte b, byte a)
        {
            _argb = ((uint)a << 24) | ((uint)r << 16) | ((uint)g << 8) | b;
        }

        public Color(int r, int g, int b) : this((byte)r, (byte)g, (byte)b)
        {
        }

        public Color(int r, int g, int b, int a) : this((byte)r, (byte)g, (byte)b, (byte)a)
        {
        }

        public int ToArgb() => unchecked((int)_argb);

        public static Color Rgb(int red, int green, int blue) => new Color(red, green, blue);

        public static Color Argb(int alpha, int red, int green, int blue) => new Color(red, green, blue, alpha);

        /// <summary>
        /// Failures throw System.ArgumentException, whereas Mono.Android surfaces
        /// Java.Lang.IllegalArgumentException; names resolve through System.Drawing's known colours
        /// rather than Android's short list, so values can differ: "green" gives 0xFF008000 here
        /// but 0xFF00FF00 on Android.
        /// </summary>
        public static Color ParseColor(string colorString)
        {
            if (string.IsNullOrEmpty(colorString))
            {
                throw new ArgumentException("Unknown color");
            }
            if (colorString[0] == '#')
            {
                string hex = colorString.Substring(1);
                if ((hex.Length == 6 || hex.Length == 8) && uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out uint v))
                {
                    return new Color(unchecked((int)(hex.Length == 6 ? v | 0xFF000000 : v)));
                }
                throw new ArgumentException("Unknown color");
            }
            var known = System.Drawing.Color.FromName(colorString);
            if (!known.IsKnownColor)
            {
                throw new ArgumentException("Unknown color");
            }
            return new Color(known.ToArgb());
        }

        public static implicit operator int(Color color) => color.ToArgb();

        public static bool operator ==(Color a, Color b) => a._argb == b._argb;
        public static bool operator !=(Color a, Color b) => a._argb != b._argb;

        public bool Equals(Color other) => _argb == other._argb;
        public override bool Equals(object obj) => obj is Color c && Equals(c);
        public override int GetHashCode() => (int)_argb;
        public override string ToString() => "#" + _argb.ToString("X8", CultureInfo.InvariantCulture);

        private static Color N(uint argb) => new Color(unchecked((int)argb));

        public static Color Transparent => N(0x00000000);
        public static Color Black => N(0xFF000000);
        public static Color White => N(0xFFFFFFFF);
        public static Color Gray => N(0xFF808080);
        public static Color DarkGray => N(0xFFA9A9A9);
        public static Color LightGray => N(0xFFD3D3D3);
        public static Color Red => N(0xFFFF0000);
        public static Color DarkGreen => N(0xFF006400);
        public static Color DarkBlue => N(0xFF00008B);
        public static Color LightBlue => N(0xFFADD8E6);
        public static Color SkyBlue => N(0xFF87CEEB);
        public static Color LightSkyBlue => N(0xFF87CEFA);
        public static Color DodgerBlue => N(0xFF1E90FF);
        public static Color Yellow => N(0xFFFFFF00);
    }
}
