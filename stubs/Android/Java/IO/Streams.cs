// Stand-in for java.io streams (Mono.Android): Java-style reads (-1 at the end) over System.IO streams.
using System;
using System.IO;

namespace Java.IO
{
    public class IOException : Exception
    {
        public IOException()
        {
        }

        public IOException(string message) : base(message)
        {
        }
    }

    public class FileNotFoundException : IOException
    {
        public FileNotFoundException(string message) : base(message)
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

        public virtual int Read()
        {
            return BaseStream.ReadByte();
        }

        public virtual int Read(byte[] buffer) => Read(buffer, 0, buffer.Length);

        public virtual int Read(byte[] buffer, int offset, int length)
        {
            if (length == 0)
            {
                return 0;
            }
            int n = BaseStream.Read(buffer, offset, length);
            return n == 0 ? -1 : n;
        }

        public virtual long Skip(long count)
        {
            byte[] scratch = new byte[4096];
            long done = 0;
            while (done < count)
            {
                int n = Read(scratch, 0, (int)Math.Min(scratch.Length, count - done));
                if (n < 0)
                {
                    break;
                }
                done += n;
            }
            return done;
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
        protected OutputStream(Stream stream)
        {
            BaseStream = stream;
        }

        protected Stream BaseStream { get; }

        public virtual void Write(int b) => BaseStream.WriteByte((byte)b);
        public virtual void Write(byte[] buffer) => Write(buffer, 0, buffer.Length);
        public virtual void Write(byte[] buffer, int offset, int length) => BaseStream.Write(buffer, offset, length);
        public virtual void Flush() => BaseStream.Flush();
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

    public class FileInputStream : InputStream
    {
        public FileInputStream(string name) : base(Open(name))
        {
        }

        public FileInputStream(File file) : this(file.Path)
        {
        }

        private static Stream Open(string name)
        {
            if (!System.IO.File.Exists(name))
            {
                throw new FileNotFoundException(name + " (No such file or directory)");
            }
            return System.IO.File.OpenRead(name);
        }
    }

    public class FileOutputStream : OutputStream
    {
        public FileOutputStream(string name) : this(name, false)
        {
        }

        public FileOutputStream(string name, bool append) : base(new FileStream(name, append ? FileMode.Append : FileMode.Create, FileAccess.Write))
        {
        }

        public FileOutputStream(File file) : this(file.Path, false)
        {
        }

        public FileOutputStream(File file, bool append) : this(file.Path, append)
        {
        }
    }

    public class BufferedInputStream : InputStream
    {
        public BufferedInputStream(Stream stream) : this(stream, 8192)
        {
        }

        public BufferedInputStream(Stream stream, int size) : base(new BufferedStream(stream, size))
        {
        }
    }
}
