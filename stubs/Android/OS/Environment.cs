// Stand-in for android.os.Environment (Mono.Android): the device storage lives under the folder named by
// the ANDROID_STORAGE setting (default ./android-storage); external storage is its "external" folder.
// Folders are created on demand.
using System.IO;

namespace Android.OS
{
    public static class Environment
    {
        public const string DirectoryDownloads = "Download";

        public static string StorageRoot
        {
            get
            {
                string root = System.Environment.GetEnvironmentVariable("ANDROID_STORAGE");
                return Path.GetFullPath(string.IsNullOrEmpty(root) ? "android-storage" : root);
            }
        }

        public static Java.IO.File ExternalStorageDirectory => Folder("external");

        public static Java.IO.File GetExternalStoragePublicDirectory(string type)
        {
            return Folder("external", type ?? "");
        }

        internal static Java.IO.File Folder(params string[] parts)
        {
            string path = StorageRoot;
            foreach (string part in parts)
            {
                path = Path.Combine(path, part);
            }
            path = Path.TrimEndingDirectorySeparator(path);
            Directory.CreateDirectory(path);
            return new Java.IO.File(path);
        }
    }
}
