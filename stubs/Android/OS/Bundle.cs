// Stand-in for android.os.Bundle and IParcelable (Mono.Android): a typed key/value store.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Android.OS
{
    public interface IParcelable : Android.Runtime.IJavaObject
    {
    }

    public class Bundle : Java.Lang.Object, IParcelable
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public Bundle()
        {
        }

        public Bundle(Bundle other)
        {
            PutAll(other);
        }

        public int Size() => _values.Count;
        public bool IsEmpty => _values.Count == 0;
        public bool ContainsKey(string key) => _values.ContainsKey(key);
        public ICollection<string> KeySet() => _values.Keys;
        public void Remove(string key) => _values.Remove(key);
        public void Clear() => _values.Clear();

        public void PutAll(Bundle other)
        {
            foreach (var pair in other._values)
            {
                _values[pair.Key] = pair.Value;
            }
        }

        internal void Put(string key, object value) => _values[key] = value;

        public object Get(string key) => _values.TryGetValue(key, out object v) ? v : null;

        public void PutString(string key, string value) => Put(key, value);
        public void PutInt(string key, int value) => Put(key, value);
        public void PutLong(string key, long value) => Put(key, value);
        public void PutBoolean(string key, bool value) => Put(key, value);
        public void PutDouble(string key, double value) => Put(key, value);
        public void PutFloat(string key, float value) => Put(key, value);
        public void PutStringArray(string key, string[] value) => Put(key, value);
        public void PutParcelable(string key, IParcelable value) => Put(key, value);

        public string GetString(string key) => Get(key) as string;
        public string GetString(string key, string defaultValue) => GetString(key) ?? defaultValue;
        public string[] GetStringArray(string key) => Get(key) as string[];
        public Java.Lang.Object GetParcelable(string key) => Get(key) as Java.Lang.Object;
        public int GetInt(string key, int defaultValue = 0) => Number(key, defaultValue, Convert.ToInt32);
        public long GetLong(string key, long defaultValue = 0) => Number(key, defaultValue, Convert.ToInt64);
        public double GetDouble(string key, double defaultValue = 0) => Number(key, defaultValue, Convert.ToDouble);
        public float GetFloat(string key, float defaultValue = 0) => Number(key, defaultValue, Convert.ToSingle);

        public bool GetBoolean(string key, bool defaultValue = false)
        {
            return Get(key) is bool b ? b : defaultValue;
        }

        private T Number<T>(string key, T defaultValue, Func<object, IFormatProvider, T> convert)
        {
            object v = Get(key);
            return v == null || v is string || v is bool ? defaultValue : convert(v, CultureInfo.InvariantCulture);
        }
    }
}
