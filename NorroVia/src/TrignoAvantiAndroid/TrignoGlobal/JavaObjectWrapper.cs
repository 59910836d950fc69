/*
 * Wraps any .NET value in a Java.Lang.Object, so it can go where Java objects are expected.
 */
using System;
using Java.Lang;

namespace TrignoAvantiAndroid.TrignoGlobal
{
    public class JavaObjectWrapper<T> : Java.Lang.Object
    {
        public JavaObjectWrapper(T obj)
        {
            Value = obj;
        }

        /// <summary>
        /// Assigned only by the constructor in this class.
        /// </summary>
        public T Value { get; private set; }
    }
}
