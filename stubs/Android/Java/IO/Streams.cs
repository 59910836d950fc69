// Stand-in for java.io streams (Mono.Android): Java-style reads (-1 at the end) over System.IO streams.
using System;
using System.IO;

namespace Java.IO
{
    /// <summary>
    /// Derives from System.Exception here, whereas in Mono.Android it derives from
    /// Java.Lang.Exception, so a catch of Java.Lang.Throwable takes it there but not here.
    /// </summary>
    public class IOException : Exception
    {
        public IOException()
        {
        }

        public IOException(string message) : base(message)
        {
        }
    }

    public abstract class InputStream : Java.Lang.Object
    {
        protected InputStream(Stream stream)
        {
            BaseStream = stream;
        }

        protected Stream BaseStream { get; }

        public virtual int Read(byte[] buffer, int offset, int length)
        {
            if (length == 0)
            {
                return 0;
            }
            int n = BaseStream.Read(buffer, offset, length);
            return n == 0 ? -1 : n;
        }

        public virtual void Close() => BaseStream.Dispose();

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Close();
            }
            base.Dispose(disposing);
        }
    }

    public abstract class OutputStream : Java.Lang.Object
    {
        protected Stream BaseStream { get; }
        public virtual void Close() => BaseStream.Dispose();

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Close();
            }
            base.Dispose(disposing);
        }
    }

    public class BufferedInputStream : InputStream
    {
        public BufferedInputStream(Stream stream, int size) : base(new BufferedStream(stream, size))
        {
        }
    }
}
