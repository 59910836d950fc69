// Stand-in for java.lang.Object as Xamarin binds it (Mono.Android): the base of every bound Java class.
using System;

namespace Java.Lang
{
    public class Object : IDisposable
    {
        public virtual void Dispose()
        {
        }
    }
}
