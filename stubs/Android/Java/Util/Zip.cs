// Stand-in for java.util.zip (Mono.Android): ZipOutputStream writes a real zip archive through
// System.IO.Compression; the target is a System.IO.Stream as Xamarin binds OutputStream parameters.
using System;
using System.IO;
using System.IO.Compression;

namespace Java.Util.Zip
{
    public class ZipException : Java.IO.IOException
    {
        public ZipException(string message) : base(message)
        {
        }
    }

    public class ZipEntry : Java.Lang.Object
    {
        public ZipEntry(string name)
        {
            Name = name ?? throw new ArgumentNullException(nameof(name));
        }

        public string Name { get; }
        public long Time { get; set; } = -1;

        public override string ToString() => Name;
    }

    public class ZipOutputStream : Java.Lang.Object
    {
        private readonly ZipArchive _archive;
        private Stream _entry;
        private bool _closed;

        public ZipOutputStream(Stream stream)
        {
            _archive = new ZipArchive(stream, ZipArchiveMode.Create, false);
        }

        public void PutNextEntry(ZipEntry entry)
        {
            if (_closed)
            {
                throw new Java.IO.IOException("Stream closed");
            }
            CloseEntry();
            // A name already written is not refused here, unlike java.util.zip, whose putNextEntry
            // throws ZipException for a duplicate entry.
            ZipArchiveEntry created = _archive.CreateEntry(entry.Name, CompressionLevel.Optimal);
            if (entry.Time > 0)
            {
                created.LastWriteTime = DateTimeOffset.FromUnixTimeMilliseconds(entry.Time);
            }
            _entry = created.Open();
        }

        public void Write(byte[] buffer, int offset, int count)
        {
            if (_entry == null)
            {
                throw new ZipException("no current ZIP entry");
            }
            _entry.Write(buffer, offset, count);
        }

        public void Flush() => _entry?.Flush();

        public void CloseEntry()
        {
            _entry?.Dispose();
            _entry = null;
        }

        public void Close()
        {
            if (_closed)
            {
                return;
            }
            CloseEntry();
            _archive.Dispose();
            _closed = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Close();
            }
            base.Dispose(disposing);
        }
    }
}
