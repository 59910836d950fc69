// Stand-in for java.io.File (Mono.Android): a path name whose operations act on the real file system.
using System;
using System.IO;
using System.Linq;

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        public File(string pathname)
        {
            Path = pathname ?? throw new ArgumentNullException(nameof(pathname));
        }

        public string Path { get; }
        public string AbsolutePath => System.IO.Path.GetFullPath(Path);
        /// <summary>
        /// Resolved from the absolute path, so a bare name such as "a" has the working directory as
        /// its parent, whereas java.io.File gives null there.
        /// </summary>
        public string Parent => System.IO.Path.GetDirectoryName(System.IO.Path.TrimEndingDirectorySeparator(AbsolutePath));
        public File ParentFile => Parent == null ? null : new File(Parent);
        public bool IsDirectory => Directory.Exists(Path);
        public bool IsFile => System.IO.File.Exists(Path);

        public bool Exists() => IsFile || IsDirectory;

        /// <summary>
        /// The argument is ignored and nothing changes; only existence is reported, whereas Java's
        /// setReadable changes the permission.
        /// </summary>
        public bool SetReadable(bool readable) => Exists();

        public bool Mkdir()
        {
            if (Exists() || ParentFile == null || !ParentFile.IsDirectory)
            {
                return false;
            }
            return Try(() => Directory.CreateDirectory(Path));
        }

        public bool Mkdirs()
        {
            return !Exists() && Try(() => Directory.CreateDirectory(Path));
        }

        public bool Delete()
        {
            if (IsDirectory)
            {
                return !Directory.EnumerateFileSystemEntries(Path).Any() && Try(() => Directory.Delete(Path));
            }
            return IsFile && Try(() => System.IO.File.Delete(Path));
        }

        public bool RenameTo(File dest)
        {
            // As rename(2): a file replaces a file of the new name; a folder moves only to a free name.
            if (dest == null || dest.IsDirectory || (IsDirectory && dest.Exists()))
            {
                return false;
            }
            if (IsDirectory)
            {
                return Try(() => Directory.Move(Path, dest.Path));
            }
            return IsFile && Try(() => System.IO.File.Move(Path, dest.Path, true));
        }

        public File[] ListFiles()
        {
            return IsDirectory ? Directory.EnumerateFileSystemEntries(Path).Select(p => new File(p)).ToArray() : null;
        }

        public override string ToString() => Path;

        public override bool Equals(object obj) => obj is File f && f.AbsolutePath == AbsolutePath;

        public override int GetHashCode() => AbsolutePath.GetHashCode();

        private static bool Try(Action action)
        {
            try
            {
                action();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
