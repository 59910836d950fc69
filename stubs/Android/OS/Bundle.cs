// Stand-in for android.os.Bundle and IParcelable (Mono.Android): a typed key/value store.
using System.Collections.Generic;

namespace Android.OS
{
    /// <summary>
    /// Bundle keeps its values in a dictionary, and an absent key reads as null.
    /// </summary>
    public interface IParcelable : Android.Runtime.IJavaObject
    {
    }

    public class Bundle : Java.Lang.Object, IParcelable
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public Bundle()
        {
        }
        public ICollection<string> KeySet() => _values.Keys;

        internal void Put(string key, object value) => _values[key] = value;

        public object Get(string key) => _values.TryGetValue(key, out object v) ? v : null;

        public string GetString(string key) => Get(key) as string;
    }
}
