// Stand-in for android.net.Uri (Mono.Android): a parsed URI string (scheme, authority, path).
using System;

namespace Android.Net
{
    /// <summary>
    /// Parses the text once into scheme, authority and decoded path; equality compares the whole
    /// text.
    /// </summary>
    public class Uri : Java.Lang.Object, Android.OS.IParcelable
    {
        private readonly string _text;

        private Uri(string text)
        {
            _text = text;
            int colon = text.IndexOf(':');
            int slash = text.IndexOf('/');
            string rest = text;
            if (colon > 0 && (slash < 0 || colon < slash))
            {
                Scheme = text.Substring(0, colon);
                rest = text.Substring(colon + 1);
            }
            if (rest.StartsWith("//"))
            {
                int end = rest.IndexOf('/', 2);
                Authority = end < 0 ? rest.Substring(2) : rest.Substring(2, end - 2);
                rest = end < 0 ? "" : rest.Substring(end);
            }
            int query = rest.IndexOfAny(new[] { '?', '#' });
            // Opaque text such as mailto:x gets path x here, where Android gives null.
            Path = System.Uri.UnescapeDataString(query < 0 ? rest : rest.Substring(0, query));
        }

        public static Uri Parse(string uriString)
        {
            return new Uri(uriString ?? throw new ArgumentNullException(nameof(uriString)));
        }

        public string Scheme { get; }
        public string Authority { get; }
        public string Path { get; }

        public override string ToString() => _text;

        public override bool Equals(object obj) => obj is Uri u && u._text == _text;

        public override int GetHashCode() => _text.GetHashCode();
    }
}
