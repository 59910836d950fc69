// Stand-in for java.lang.Object as Xamarin binds it (Mono.Android): the base of every bound Java class.
// Without a Java VM an object is purely managed; primitive values and strings convert to a boxed
// Object (as Xamarin's Java.Lang.Integer / Java.Lang.String do) and back by cast.
using System;
using Android.Runtime;

namespace Java.Lang
{
    public class Object : IJavaObject, IDisposable
    {
        public Object()
        {
        }

        /// <summary>
        /// The transfer argument is ignored and the handle is stored as given; Mono.Android uses
        /// transfer to decide how it takes over the JNI reference.
        /// </summary>
        public Object(IntPtr handle, JniHandleOwnership transfer)
        {
            Handle = handle;
        }

        public IntPtr Handle { get; private set; }

        public Class Class => new Class(GetType());

        protected virtual IntPtr ThresholdClass => IntPtr.Zero;

        protected virtual Type ThresholdType => GetType();

        /// <summary>
        /// Always throws, as there is no Java VM; Mono.Android returns the managed wrapper for the
        /// handle.
        /// </summary>
        public static T GetObject<T>(IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject
        {
            throw JNIEnv.NoVm();
        }

        public static T GetObject<T>(IntPtr jnienv, IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject
        {
            throw JNIEnv.NoVm();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only clears Handle; Mono.Android's Dispose also releases the JNI reference behind it.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            Handle = IntPtr.Zero;
        }

        public static implicit operator Object(int value) => new Boxed(value);
        public static implicit operator Object(bool value) => new Boxed(value);
        public static implicit operator Object(string value) => value == null ? null : new Boxed(value);

        public static explicit operator int(Object value) => Convert.ToInt32(Unbox(value));

        // A boxed primitive or string as the managed parameter type wants it.
        internal static object ToManaged(Object value, Type type)
        {
            return value is Boxed b && type != typeof(Object) && !type.IsInstanceOfType(value) ? Convert.ChangeType(b.Value, type) : value;
        }

        private static object Unbox(Object value)
        {
            if (value is Boxed b)
            {
                return b.Value;
            }
            throw new InvalidCastException("not a boxed value: " + (value == null ? "null" : value.GetType().Name));
        }

        // Like Java.Lang.Integer and the other boxes, it converts with System.Convert.
        private sealed class Boxed : Object, IConvertible
        {
            public Boxed(object value)
            {
                Value = value;
            }

            public object Value { get; }

            private IConvertible Inner => (IConvertible)Value;

            public TypeCode GetTypeCode() => Inner.GetTypeCode();
            public bool ToBoolean(IFormatProvider provider) => Inner.ToBoolean(provider);
            public byte ToByte(IFormatProvider provider) => Inner.ToByte(provider);
            public char ToChar(IFormatProvider provider) => Inner.ToChar(provider);
            public DateTime ToDateTime(IFormatProvider provider) => Inner.ToDateTime(provider);
            public decimal ToDecimal(IFormatProvider provider) => Inner.ToDecimal(provider);
            public double ToDouble(IFormatProvider provider) => Inner.ToDouble(provider);
            public short ToInt16(IFormatProvider provider) => Inner.ToInt16(provider);
            public int ToInt32(IFormatProvider provider) => Inner.ToInt32(provider);
            public long ToInt64(IFormatProvider provider) => Inner.ToInt64(provider);
            public sbyte ToSByte(IFormatProvider provider) => Inner.ToSByte(provider);
            public float ToSingle(IFormatProvider provider) => Inner.ToSingle(provider);
            public string ToString(IFormatProvider provider) => Inner.ToString(provider);
            public object ToType(Type conversionType, IFormatProvider provider) => Inner.ToType(conversionType, provider);
            public ushort ToUInt16(IFormatProvider provider) => Inner.ToUInt16(provider);
            public uint ToUInt32(IFormatProvider provider) => Inner.ToUInt32(provider);
            public ulong ToUInt64(IFormatProvider provider) => Inner.ToUInt64(provider);

            public override string ToString() => Convert.ToString(Value, System.Globalization.CultureInfo.InvariantCulture);

            public override bool Equals(object obj) => obj is Boxed b ? Equals(Value, b.Value) : Equals(Value, obj);

            public override int GetHashCode() => Value.GetHashCode();
        }
    }
}
